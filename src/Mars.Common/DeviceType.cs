namespace Mars.Common
{
    public enum DeviceType
    {
        Printer
    }
}
