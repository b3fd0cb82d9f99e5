/*
 * Identifies a camera by its display name and its ID.
 */
namespace Mars.inPhoto.Core
{
    public interface ICameraInfo
    {
        string Name { get; }

        string ID { get; }
    }
}
