/*
 * Wizard page where the user types the new profile's name. Each edit is checked by the file-name
 * validator, which writes the accepted name into the shared ProfileCreationData and tells the
 * wizard whether it may go on.
 */
namespace Mars.inPhoto.Core.Profiles.Wizard
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using global::Mars.Common;
    using global::Mars.Common.Tools;
    using global::Mars.Common.Wizard;
    using global::Mars.inPhoto.Core.Properties;

    internal class ChooseProfileNamePage : WizardPageBase
    {
        private IContainer components;

        private Label label1;
        private ErrorProvider errorProvider;
        private TextBox txtProfileName;

        public ChooseProfileNamePage()
        {
            this.InitializeComponent();

            this.Title = Resources.ChooseProfileNamePage_Title;
            this.Description = Resources.ChooseProfileNamePage_Description;
            this.txtProfileName.TextChanged += this.OnProfileNameTextChanged;
        }

        /// <summary>
        /// On invalid text, the error icon lists the disallowed characters, Data.Name is cleared so
        /// an earlier valid name is not kept, and the page reports not ready. On valid text, the
        /// error is cleared by passing null and the name is copied. Data must be assigned before
        /// the first edit.
        /// </summary>
        private void OnProfileNameTextChanged(object sender, EventArgs e)
        {
            var validator = new FileNameValidator();
            if (!validator.ValidateFileName(this.txtProfileName.Text))
            {
                string errorMessage = string.Format(Resources.ProfileNameHasInvalidChars, validator.InvalidFileNameChars);
                this.errorProvider.SetError(this.txtProfileName, errorMessage);

                this.Data.Name = "";
                this.OnReady(false);                
            }
            else
            {
                this.errorProvider.SetError(this.txtProfileName, null);

                this.Data.Name = this.txtProfileName.Text;
                this.OnReady(true);
            }
        }

        internal ProfileCreationData Data { get; set; }

        #region Windows Forms Designer generated code

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseProfileNamePage));
            this.label1 = new Label();
            this.txtProfileName = new TextBox();
            this.errorProvider = new ErrorProvider(this.components);
            ((ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtProfileName
            // 
            resources.ApplyResources(this.txtProfileName, "txtProfileName");
            this.txtProfileName.Name = "txtProfileName";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // ChooseProfileNamePage
            // 
            this.Controls.Add(this.txtProfileName);
            this.Controls.Add(this.label1);
            this.Name = "ChooseProfileNamePage";
            resources.ApplyResources(this, "$this");
            ((ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
