/*
 * The members the program needs of the camera settings window: its form events, its position and
 * visibility, the camera it edits, and whether its controls are locked.
 */
namespace Mars.inPhoto.Ps.Gui
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Mars.inPhoto.Ps.Camera;

    /// <summary>
    /// The camera settings window.
    /// </summary>
    public interface ICameraSettingsForm
    {
        event FormClosedEventHandler FormClosed;

        event EventHandler Disposed;

        event KeyEventHandler CmdKey;

        Point Location { get; set; }

        bool Visible { get; set; }

        void SetCamera(AbstractCamera camera);

        void SetLocked(bool locked);

        void Show();

        void Close();
    }
}
