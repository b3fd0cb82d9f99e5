/*
 * Shows a track bar between minus and plus buttons that set the camera's zoom, and reloads the bar
 * whenever the controller reports a camera property change. Every change goes through SetZoom,
 * which clamps the new step and sends it to the current camera. The bar takes the camera's value
 * back only in LoadZoom, which runs on the given scheduler.
 */
namespace Mars.inPhoto.Ps.Gui
{
    using System;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Windows.Forms;
    using Camera;
    using Core;

    /// <summary>
    /// The bar under the live view that zooms the camera.
    /// </summary>
    [ServiceMeta(RegisterSelf = true, PropertiesAutowired = false)]
    public class ZoomControl : UserControl, IService
    {
        private readonly ApplicationController applicationController;
        private readonly TrackBar tbZoom = new TrackBar { Dock = DockStyle.Fill, AutoSize = false, TickStyle = TickStyle.None };

        public ZoomControl(ApplicationController applicationController, IScheduler scheduler)
        {
            this.applicationController = applicationController;

            var btnZoomOut = new Button { Text = "-", Dock = DockStyle.Left, Width = 30 };
            var btnZoomIn = new Button { Text = "+", Dock = DockStyle.Right, Width = 30 };
            btnZoomOut.Click += (s, e) => this.DecreaseZoom();
            btnZoomIn.Click += (s, e) => this.IncreaseZoom();
            // The bar's value is sent only when the mouse or a key is released, not on each scroll
            // step, so a drag sends one zoom request.
            this.tbZoom.MouseUp += (s, e) => this.SetZoom(zoom => this.tbZoom.Value);
            this.tbZoom.KeyUp += (s, e) => this.SetZoom(zoom => this.tbZoom.Value);

            this.Controls.AddRange(new Control[] { this.tbZoom, btnZoomOut, btnZoomIn });
            this.Height = 30;

            applicationController.CameraPropertyChanged
                .ObserveOn(scheduler)
                .Subscribe(_ => this.LoadZoom());
        }

        public void IncreaseZoom()
        {
            this.SetZoom(zoom => zoom + 1);
        }

        public void DecreaseZoom()
        {
            this.SetZoom(zoom => zoom - 1);
        }

        public void MinimizeZoom()
        {
            this.SetZoom(zoom => 0);
        }

        public void MaximizeZoom()
        {
            this.SetZoom(zoom => int.MaxValue);
        }

        private void SetZoom(Func<int, int> change)
        {
            var camera = this.applicationController.Camera;
            if (camera != null)
            {
                var parameters = camera.ParametersData;
                // Clamped to 0..MaxZoom: with MaxZoom 10 and Zoom_Gui 10, IncreaseZoom asks for 11
                // and sends 10, and DecreaseZoom at 0 sends 0; with no camera nothing happens.
                camera.SetParam(ParametersData.ParametersId.Zoom, Math.Max(0, Math.Min(change(parameters.Zoom_Gui), parameters.MaxZoom)));
            }
        }

        private void LoadZoom()
        {
            var camera = this.applicationController.Camera;
            if (camera != null)
            {
                // Maximum is set before Value, because a TrackBar throws
                // ArgumentOutOfRangeException for a value above its current maximum.
                this.tbZoom.Maximum = camera.ParametersData.MaxZoom;
                this.tbZoom.Value = camera.ParametersData.Zoom_Gui;
            }
        }
    }
}
