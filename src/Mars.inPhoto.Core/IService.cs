namespace Mars.inPhoto.Core
{
    /// <summary>
    /// Marks a class that the container registers by itself.
    /// </summary>
    public interface IService
    {
    }
}
