/*
 * Adapts a PowerShot SDK device to AbstractCamera. The constructor connects by ID and copies each
 * mapped device property into ParametersData. Later calls, apart from LiveViewSize and Release,
 * run through Call, which turns a PowerShotException into a logged fatal release and a default
 * result. SetParam writes a value, reads back what the device kept, and only then announces the
 * change.
 */
namespace Mars.inPhoto.Ps.Camera
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using Canon.PowerShot;
    using Mars.Common.Exceptions;
    using Mars.Common.Logging;

    /// <summary>
    /// A Canon PowerShot camera, through its SDK. A call that the camera does not answer releases it with a fatal error.
    /// </summary>
    public class PowerShotCamera : AbstractCamera
    {
        /// <summary>
        /// Maps each parameter ID the camera handles to its device property; SetParam with an ID
        /// not listed here throws KeyNotFoundException before it reaches the device.
        /// </summary>
        private static readonly Dictionary<ParametersData.ParametersId, DeviceProperty> Properties = new Dictionary<ParametersData.ParametersId, DeviceProperty>
        {
            { ParametersData.ParametersId.Zoom, DeviceProperty.Zoom },
            { ParametersData.ParametersId.Resolution, DeviceProperty.ImageSize },
            { ParametersData.ParametersId.ImageQuality, DeviceProperty.CompQuality },
            { ParametersData.ParametersId.WhiteBalance, DeviceProperty.WhiteBalance },
            { ParametersData.ParametersId.FlashMode, DeviceProperty.FlashMode },
            { ParametersData.ParametersId.RedEyeLamp, DeviceProperty.RedEyeLamp },
            { ParametersData.ParametersId.RedEyeCorrection, DeviceProperty.RedEyeCorrection },
            { ParametersData.ParametersId.FlashBounce, DeviceProperty.FlashBounce },
            { ParametersData.ParametersId.FlashPower, DeviceProperty.FlashPower },
            { ParametersData.ParametersId.ISO, DeviceProperty.Iso },
            { ParametersData.ParametersId.FlashComp, DeviceProperty.FlashComp }
        };

        private readonly PowerShotDevice device;

        /// <summary>
        /// Connects the camera of that ID and reads its parameters.
        /// </summary>
        /// <exception cref="MarsException">The camera does not answer.</exception>
        public PowerShotCamera(string id) : base(id)
        {
            try
            {
                this.device = PowerShotSdk.Connect(id);
                this.ParametersData.MaxZoom = PowerShotDevice.MaxZoom;
                this.ParametersData.IsManualExpositionSupported = this.device.ManualExposureSupported;
                foreach (var property in Properties)
                {
                    this.ParametersData.Values[property.Key] = this.device.GetProperty(property.Value);
                }
            }
            catch (PowerShotException ex)
            {
                // device is still null when Connect itself threw, so only a device that connected
                // but then failed a read is disposed.
                this.device?.Dispose();
                throw new MarsException(ex.Message, ex);
            }
        }

        public override Size LiveViewSize
        {
            get { return this.device.ViewFinderSize; }
        }

        public override int BatteryLevel
        {
            get { return this.Call(() => this.device.BatteryLevel); }
        }

        public override Bitmap GetLiveViewFrame()
        {
            return this.Call(this.device.GetViewFinderImage);
        }

        public override Bitmap Capture(out PropertyItem[] propertyItems)
        {
            // A lambda cannot assign an out parameter, so the items go through a local that starts
            // null; on failure the returned picture is null.
            PropertyItem[] items = null;
            var picture = this.Call(() => this.device.Release(out items));
            propertyItems = items;
            return picture;
        }

        public override void UpdateAeAf()
        {
            this.Call(() =>
            {
                this.device.DoAeAfAwb();
                return true;
            });
        }

        public override void SetParam(ParametersData.ParametersId id, int value)
        {
            var property = Properties[id];
            // done is false when the SDK call failed; by then the camera is already released and
            // no change is announced.
            var done = this.Call(() =>
            {
                this.device.SetProperty(property, value);
                // Stores the device's value rather than the requested one.
                this.ParametersData.Values[id] = this.device.GetProperty(property);
                return true;
            });

            if (done)
            {
                this.ParametersData.OnPropertyChangedByCamera();
            }
        }

        protected override void Release()
        {
            this.device.Dispose();
        }

        /// <summary>
        /// Callers must read the default result (null, false or 0) as failure, since by then the
        /// camera has been disposed with FatalError.
        /// </summary>
        private T Call<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (PowerShotException ex)
            {
                Log.ErrorFormat("Camera {0}: {1}", this.ID, ex.Message);
                this.Dispose(CameraError.FatalError);
                return default(T);
            }
        }
    }
}
