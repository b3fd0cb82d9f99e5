/*
 * Shows a modal error box saying a file could not be deleted, with the given file name placed into
 * the localized message template.
 */
namespace Mars.inPhoto.Core.Processing
{
    using System.Windows.Forms;

    using global::Mars.inPhoto.Core.Properties;

    internal static class Errors
    {
        internal static void ShowCannotDeleteFile(string fileName)
        {
            string message = string.Format(Resources.Common_CannotDeleteFileError, fileName);

            MessageBox.Show(
                message, Resources.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
}
