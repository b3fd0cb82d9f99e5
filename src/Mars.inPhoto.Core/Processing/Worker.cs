/*
 * Runs pictures through a list of processors, choosing them by mode. A live view frame gets a copy
 * processed in Preview mode, handed to NextFrame and then disposed. A captured picture is
 * processed in Capturing mode and, if image processing is enabled, cropped, possibly through a
 * window on the UI thread. It is then processed in CapturingPostProcess mode and given to the
 * destination. syncRoot guards the processor list and each processing pass, and it is exposed
 * through SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reactive.Concurrency;
using ImageProcessorModule;
using Mars.Common.Logging;
using Mars.inPhoto.Core.Concurrency;
using Mars.inPhoto.Core.Properties;
namespace Mars.inPhoto.Core.Processing
{
    /// <summary>
    /// Runs live view frames and captured pictures through the processors
    /// </summary>
    public class Worker
    {
        private readonly object syncRoot = new object();
        private readonly List<ProcessorBase> processors = new List<ProcessorBase>();
        private readonly Func<ImageProcessorForm> processorFormFactory;
        private readonly IScheduler uiScheduler;
        public Worker(Func<ImageProcessorForm> processorFormFactory, IScheduler uiScheduler)
        {
            this.processorFormFactory = processorFormFactory;
            this.uiScheduler = uiScheduler;
        }
        /// <summary>
        /// Raised with each processed live view frame
        /// </summary>
        public event WorkerResultHandler NextFrame;
        public object SyncRoot
        {
            get { return syncRoot; }
        }
        public void AddProcessor(ProcessorBase processor)
        {
            lock (syncRoot)
                processors.Add(processor);
        }
        public void CameraPlayingStarted()
        {
            lock (syncRoot)
                processors.ForEach(p => p.CameraPlayingStarted());
        }
        public void ProcessPreview(Bitmap frame)
        {
            // Processors work on Preview, a copy, while Source keeps the original frame.
            var context = new ProcessorContext { Source = frame, Preview = new Bitmap(frame) };
            lock (syncRoot)
                Process(context, ProcessorMode.Preview);
            // NextFrame runs outside the lock and the frame is disposed right after it, so a
            // handler must copy the bitmap if it needs to keep it.
            NextFrame?.Invoke(context.Preview);
            context.Preview.Dispose();
        }
        /// <summary>
        /// Processes a captured picture and gives the result to the destination
        /// </summary>
        public CaptureResult ProcessCapture(Bitmap image, PropertyItem[] propertyItems, ICaptureDestination destination)
        {
            ProcessorContext context = null;
            try
            {
                context = new ProcessorContext { Source = image, Preview = new Bitmap(image), PropertyItems = propertyItems };
                lock (syncRoot)
                    Process(context, ProcessorMode.Capturing);
                // Cropping runs outside the lock, so live view frames can still be processed while
                // the crop window is open. A declined crop fails the capture.
                if (Settings.Default.EnableImageProcessing && !Crop(context))
                {
                    context.Preview.Dispose();
                    return CaptureResult.Fail;
                }
                lock (syncRoot)
                    Process(context, ProcessorMode.CapturingPostProcess);
                // On success, Preview is not disposed here; the destination receives it inside the
                // context.
                destination.Receive(context);
                return CaptureResult.Success;
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                // The null-conditional calls cover a failure that happens before the context or
                // its Preview exists.
                context?.Preview?.Dispose();
                return CaptureResult.Fail;
            }
        }
        private void Process(ProcessorContext context, ProcessorMode mode)
        {
            foreach (var processor in processors)
            {
                // Mode is a flags value: a processor runs when any of its mode bits matches the
                // current pass.
                if (!processor.IsEnabled || (processor.Mode & mode) == ProcessorMode.None)
                    continue;
                var preview = context.Preview;
                processor.Process(context);
                // A processor that replaces Preview leaves the old bitmap to this loop, which
                // disposes it. A processor that edits in place keeps the same object, and nothing
                // is freed.
                if (context.Preview != preview)
                    preview.Dispose();
            }
        }
        /// <summary>
        /// Crops the picture to the frame around the face, through the processing window when the mode asks
        /// </summary>
        private bool Crop(ProcessorContext context)
        {
            var picture = context.Preview;
            var defaultFace = ImageProcessor.GetDefaultFaceRectangle(picture.Size);
            Rectangle crop;
            bool necessary;
            using (var processor = new ImageProcessor(picture, defaultFace))
            {
                crop = processor.CropRectangle;
                // A crop counts as necessary when the processor reports NotFit, or when its
                // FaceRectangle still equals the default rectangle passed in.
                necessary = processor.NotFit || processor.FaceRectangle == defaultFace;
            }
            var mode = (ImageProcessorMode)Settings.Default.ProcessingWindowMode;
            // && binds tighter than ||, so the window opens for Always, or for Necessary when the
            // crop is necessary.
            if (mode == ImageProcessorMode.Always || mode == ImageProcessorMode.Necessary && necessary)
            {
                Rectangle? selected = null;
                uiScheduler.ScheduleAndWait(() =>
                {
                    using (var form = processorFormFactory())
                        selected = form.SelectCrop(picture, crop);
                });
                // A null selection from the window abandons the capture. Preview still holds the
                // uncropped picture, and the caller disposes it.
                if (selected == null)
                    return false;
                crop = selected.Value;
            }
            // Drawing at (-X, -Y) moves the crop's corner to the origin. For example, crop (100,
            // 50, 400, 500) gives a 400x500 bitmap starting at picture pixel (100, 50). Any area
            // outside the picture stays white.
            context.Preview = new Bitmap(crop.Width, crop.Height);
            using (var graphics = Graphics.FromImage(context.Preview))
            {
                graphics.Clear(Color.White);
                graphics.DrawImage(picture, new Rectangle(-crop.X, -crop.Y, picture.Width, picture.Height));
            }
            // The uncropped picture is disposed only after drawing, because the new Preview is
            // copied from it.
            picture.Dispose();
            return true;
        }
    }
}
