/*
 * Window modes a command line can ask for; UnSpecified is the default value.
 */
namespace Mars.inPhoto.Core.CommandLine
{
    public enum WindowMode
    {
        UnSpecified,
        Compact,
        Window
    }
}
