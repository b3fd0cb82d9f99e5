/*
 * Lists the modes the program runs in: standalone, TWAIN, or terminating.
 */
namespace Mars.inPhoto.Core
{
    public enum ApplicationMode
    {
        Standalone,
        TWAIN,
        Terminating
    }
}
