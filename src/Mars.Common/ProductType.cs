namespace Mars.Common
{
    public enum ProductType
    {
        ID,
        Capture
    }
}
