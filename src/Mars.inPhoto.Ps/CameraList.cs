/*
 * Lists the attached PowerShot cameras from the SDK's device IDs. It also turns each SDK
 * DeviceArrived event into a signal on the base class's cameraFound and then cameraReady streams.
 */
namespace Mars.inPhoto.Ps
{
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Reactive;
    using Canon.PowerShot;
    using Core;

    /// <summary>
    /// The PowerShot cameras attached; tells when one is plugged in.
    /// </summary>
    public class CameraList : CameraListBase
    {
        private readonly PowerShotSdk sdk = new PowerShotSdk();

        public CameraList()
        {
            this.sdk.DeviceArrived += (s, e) =>
            {
                this.cameraFound.OnNext(true);
                this.cameraReady.OnNext(Unit.Default);
            };
        }

        public override ReadOnlyCollection<ICameraInfo> Get()
        {
            return PowerShotSdk.GetDeviceIds().Select(id => (ICameraInfo)new CameraInfo(id)).ToList().AsReadOnly();
        }

        private class CameraInfo : CameraInfoBase
        {
            public CameraInfo(string id)
            {
                this.ID = id;
                // The display name is the ID without its extension, so an ID of studio.jpg is
                // named studio.
                this.Name = Path.GetFileNameWithoutExtension(id);
            }
        }
    }
}
