/*
 * Dialog for a fatal error that offers to send an error report, to reconnect (closing with
 * DialogResult.Retry) or to close, plus a Details button that expands the window with a text
 * report from the help service.
 */
using System;
using System.Windows.Forms;
using Mars.inPhoto.Core.Services;

namespace Mars.inPhoto.Ps.Gui
{
  public class FatalErrorDialog : Form
  {
      const int ExtendedHeight = 450;
      readonly IHelpService helpService;
      readonly int initialHeight;

      private System.ComponentModel.IContainer components;
      private Button btnSendReport;
      private GroupBox groupBox1;
      private Label label1;
      private Button btnClose;
      private Button btnReconnect;
      private Button btnDetails;
      private TextBox txtDetails;

      public FatalErrorDialog()
      {
          InitializeComponent();
      }

      public FatalErrorDialog(IHelpService helpService) : this()
      {
          this.helpService = helpService;

          // Recorded after InitializeComponent has applied the designed size; the Details toggle
          // restores this height.
          initialHeight = Height;
      }

      void BtnSendReportClick(object sender, EventArgs e)
      {
          helpService.SendErrorReport();
          Close();
      }

      void BtnReconnectClick(object sender, EventArgs e)
      {
          // Retry tells the caller to reconnect; the other buttons close without setting a result.
          DialogResult = DialogResult.Retry;
          Close();
      }

      void BtnCloseClick(object sender, EventArgs e)
      {
          Close();
      }

      void BtnDetailsClick(object sender, EventArgs e)
      {
          // The report is built only on the first expansion, while the box is still empty, and is
          // kept afterwards.
          if (txtDetails.Text == "")
          {
              txtDetails.Text = helpService.CreateErrorReport().GetTextReport();
          }

          // Toggles the size: a designed height of, say, 300 grows to 450, and the next click goes
          // back to 300.
          Height = Height < ExtendedHeight ? ExtendedHeight : initialHeight;
      }

      protected override void Dispose(bool disposing)
      {
          if (disposing && components != null)
          {
              components.Dispose();
          }
          base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FatalErrorDialog));
          this.btnSendReport = new Button();
          this.groupBox1 = new GroupBox();
          this.label1 = new Label();
          this.btnClose = new Button();
          this.btnReconnect = new Button();
          this.btnDetails = new Button();
          this.txtDetails = new TextBox();
          this.groupBox1.SuspendLayout();
          this.SuspendLayout();
          // 
          // btnSendReport
          // 
          resources.ApplyResources(this.btnSendReport, "btnSendReport");
          this.btnSendReport.Name = "btnSendReport";
          this.btnSendReport.UseVisualStyleBackColor = true;
          this.btnSendReport.Click += new EventHandler(this.BtnSendReportClick);
          // 
          // groupBox1
          // 
          resources.ApplyResources(this.groupBox1, "groupBox1");
          this.groupBox1.Controls.Add(this.label1);
          this.groupBox1.Name = "groupBox1";
          this.groupBox1.TabStop = false;
          // 
          // label1
          // 
          resources.ApplyResources(this.label1, "label1");
          this.label1.Name = "label1";
          // 
          // btnClose
          // 
          resources.ApplyResources(this.btnClose, "btnClose");
          this.btnClose.Name = "btnClose";
          this.btnClose.UseVisualStyleBackColor = true;
          this.btnClose.Click += new EventHandler(this.BtnCloseClick);
          // 
          // btnReconnect
          // 
          resources.ApplyResources(this.btnReconnect, "btnReconnect");
          this.btnReconnect.Name = "btnReconnect";
          this.btnReconnect.UseVisualStyleBackColor = true;
          this.btnReconnect.Click += new EventHandler(this.BtnReconnectClick);
          // 
          // btnDetails
          // 
          resources.ApplyResources(this.btnDetails, "btnDetails");
          this.btnDetails.Name = "btnDetails";
          this.btnDetails.UseVisualStyleBackColor = true;
          this.btnDetails.Click += new EventHandler(this.BtnDetailsClick);
          // 
          // txtDetails
          // 
          resources.ApplyResources(this.txtDetails, "txtDetails");
          this.txtDetails.Name = "txtDetails";
          // 
          // FatalErrorDialog
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = AutoScaleMode.Font;
          this.Controls.Add(this.txtDetails);
          this.Controls.Add(this.btnDetails);
          this.Controls.Add(this.btnReconnect);
          this.Controls.Add(this.btnClose);
          this.Controls.Add(this.groupBox1);
          this.Controls.Add(this.btnSendReport);
          this.FormBorderStyle = FormBorderStyle.FixedDialog;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "FatalErrorDialog";
          this.groupBox1.ResumeLayout(false);
          this.ResumeLayout(false);
          this.PerformLayout();
      }
  }
}
