/*
 * Wizard page where the user ticks which kinds of settings a new profile holds. Each type checkbox
 * adds or removes its SettingsType in selectedTypes and keeps the "all" box in step, and the "all"
 * box sets every type box. Two flags stop these handlers from triggering each other. The page is
 * ready while at least one type is chosen, and the selection goes into the shared
 * ProfileCreationData on leaving.
 */
namespace Mars.inPhoto.Core.Profiles.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    using global::Mars.Common;
    using global::Mars.Common.Profiles;
    using global::Mars.Common.Tools;
    using global::Mars.Common.Wizard;
    using global::Mars.inPhoto.Core.Properties;

    internal class ChooseProfileTypePage : WizardPageBase
    {
        private Label label1;
        private CheckBox cbAll;
        private CheckBox cbApplication;
        private CheckBox cbImageCorrection;
        private CheckBox cbImageResizing;
        private CheckBox cbCropFrame;
        private CheckBox cbCamera;
        /// <summary>
        /// Set while the "all" box pushes its state to the type boxes, so their handlers do not
        /// recompute the "all" box midway.
        /// </summary>
        private bool inAllEvent;
        /// <summary>
        /// Set while a type box handler runs, so its update of the "all" box does not spread back
        /// to the other type boxes.
        /// </summary>
        private bool inTypeEvent;
        private readonly List<SettingsType> selectedTypes = new List<SettingsType>();

        public ChooseProfileTypePage()
        {
            this.InitializeComponent();

            this.Title = Resources.ChooseProfileTypePage_Title;
            this.Description = Resources.ChooseProfileTypePage_Discription;
            this.cbCamera.CheckedChanged += (s, e) => this.CheckedChanged(this.cbCamera, SettingsType.Camera);
            this.cbCropFrame.CheckedChanged += (s, e) => this.CheckedChanged(this.cbCropFrame, SettingsType.CropFrame);
            this.cbImageResizing.CheckedChanged += (s, e) => this.CheckedChanged(this.cbImageResizing, SettingsType.ImageResizing);
            this.cbImageCorrection.CheckedChanged += (s, e) => this.CheckedChanged(this.cbImageCorrection, SettingsType.ImageCorrection);
            this.cbApplication.CheckedChanged += (s, e) => this.CheckedChanged(this.cbApplication, SettingsType.Application);
            this.cbAll.CheckedChanged += (s, e) =>
            {
                // Example: with every box ticked, unticking Camera unticks the "all" box; this
                // early return leaves the other four ticked instead of clearing them all.
                if (this.inTypeEvent)
                {
                    return;
                }

                this.inAllEvent = true;

                // Setting Checked to the value a box already has raises no CheckedChanged, so
                // already ticked boxes are not added to selectedTypes a second time.
                new CheckBox[]
                    {
                        this.cbCamera,
                        this.cbCropFrame,
                        this.cbImageResizing,
                        this.cbImageCorrection,
                        this.cbApplication
                    }
                    .AsEnumerable()
                    .ForEach(cb => cb.Checked = this.cbAll.Checked);

                this.inAllEvent = false;
            };
        }

        private void CheckedChanged(CheckBox checkBox, SettingsType settingsType)
        {
            this.inTypeEvent = true;

            if (checkBox.Checked)
            {
                this.selectedTypes.Add(settingsType);
            }
            else
            {
                this.selectedTypes.Remove(settingsType);
            }

            if (!this.inAllEvent)
            {
                // The "all" box is ticked only when every SettingsType except Intel is in the
                // selection.
                var all = from SettingsType type in Enum.GetValues(typeof(SettingsType)) where type != SettingsType.Intel select type;

                this.cbAll.Checked = all.All(this.selectedTypes.Contains);
            }

            this.OnReady();

            this.inTypeEvent = false;
        }

        private void OnReady()
        {
            this.OnReady(this.selectedTypes.Count > 0);
        }

        internal ProfileCreationData Data { get; set; }

        /// <summary>
        /// Appends the selection to Data.SettingsTypes; Data must be assigned before the page is
        /// left.
        /// </summary>
        public override Page OnBeforeLeave()
        {
            this.Data.SettingsTypes.AddRange(this.selectedTypes);

            return base.OnBeforeLeave();
        }

        #region Windows Forms Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseProfileTypePage));
            this.label1 = new Label();
            this.cbCamera = new CheckBox();
            this.cbAll = new CheckBox();
            this.cbApplication = new CheckBox();
            this.cbImageCorrection = new CheckBox();
            this.cbImageResizing = new CheckBox();
            this.cbCropFrame = new CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbCamera
            // 
            resources.ApplyResources(this.cbCamera, "cbCamera");
            this.cbCamera.Name = "cbCamera";
            this.cbCamera.UseVisualStyleBackColor = true;
            // 
            // cbAll
            // 
            resources.ApplyResources(this.cbAll, "cbAll");
            this.cbAll.Name = "cbAll";
            this.cbAll.UseVisualStyleBackColor = true;
            // 
            // cbApplication
            // 
            resources.ApplyResources(this.cbApplication, "cbApplication");
            this.cbApplication.Name = "cbApplication";
            this.cbApplication.UseVisualStyleBackColor = true;
            // 
            // cbImageCorrection
            // 
            resources.ApplyResources(this.cbImageCorrection, "cbImageCorrection");
            this.cbImageCorrection.Name = "cbImageCorrection";
            this.cbImageCorrection.UseVisualStyleBackColor = true;
            // 
            // cbImageResizing
            // 
            resources.ApplyResources(this.cbImageResizing, "cbImageResizing");
            this.cbImageResizing.Name = "cbImageResizing";
            this.cbImageResizing.UseVisualStyleBackColor = true;
            // 
            // cbCropFrame
            // 
            resources.ApplyResources(this.cbCropFrame, "cbCropFrame");
            this.cbCropFrame.Name = "cbCropFrame";
            this.cbCropFrame.UseVisualStyleBackColor = true;
            // 
            // ChooseProfileTypePage
            // 
            this.Controls.Add(this.cbCropFrame);
            this.Controls.Add(this.cbImageResizing);
            this.Controls.Add(this.cbImageCorrection);
            this.Controls.Add(this.cbApplication);
            this.Controls.Add(this.cbAll);
            this.Controls.Add(this.cbCamera);
            this.Controls.Add(this.label1);
            this.Name = "ChooseProfileTypePage";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
