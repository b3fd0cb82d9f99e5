/*
 * Shows the about form modally with the logo icon given at construction, and disposes of the form
 * once the dialog closes.
 */
namespace Mars.inPhoto.Core.Services
{
    using System.Drawing;

    using global::Mars.inPhoto.Core.Controls;

    public class AboutService : IAboutService
    {
        private readonly Icon logo;

        public AboutService(Icon logo)
        {
            this.logo = logo;
        }

        public void Show()
        {
            using (var aboutForm = new AboutForm(this.logo))
            {
                aboutForm.ShowDialog();
            }
        }
    }
}
