/*
 * Base class for camera lists. Subclasses enumerate cameras in Get and publish through the
 * protected cameraFound and cameraReady subjects, which observers see as read-only streams.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Subjects;
using Mars.inPhoto.Core.Processing;

namespace Mars.inPhoto.Core
{
    public abstract class CameraListBase : ICameraList
    {
        protected readonly Subject<bool> cameraFound = new Subject<bool>();
        public IObservable<bool> CameraFound { get { return cameraFound; } }

        protected readonly Subject<Unit> cameraReady = new Subject<Unit>();
        public IObservable<Unit> CameraReady { get { return cameraReady; } }

        public abstract ReadOnlyCollection<ICameraInfo> Get();
    }
}
