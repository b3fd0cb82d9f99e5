using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler recognises this attribute by its full name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace inPhoto.Tests
{
    internal static class WinFormsFirst
    {
        /// <summary>
        /// Mono's Windows Forms must start (it loads GTK+ 2 for the desktop colours) before OpenCV loads GTK+ 3,
        /// as it does in the program; the other order aborts the process.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize()
        {
            // Constructing one control starts Windows Forms; the instance itself is not needed.
            new Control().Dispose();
        }
    }
}
