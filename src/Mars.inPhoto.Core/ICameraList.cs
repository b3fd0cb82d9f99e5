/*
 * Reports the attached cameras and streams camera-found and camera-ready notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;

namespace Mars.inPhoto.Core
{
    public interface ICameraList
    {
        IObservable<bool> CameraFound { get; }

        IObservable<Unit> CameraReady { get; }

        ReadOnlyCollection<ICameraInfo> Get();
    }
}
