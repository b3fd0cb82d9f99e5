/*
 * Detects a face on a background worker every FaceTrackingSpeed-th frame and publishes the latest
 * result. Process counts frames and starts the worker with a clone of the source when it is idle.
 * On completion the worker's result replaces Result, which Process copies into the context.
 * Resetting or restarting the camera clears Result and cancels pending work, so stale detections
 * are dropped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using ImageProcessorModule;
using Mars.Common;
using Mars.inPhoto.Core.Processing;
namespace Mars.inPhoto.Core.Processors
{
    public class FaceDetectionResult
    {
        /// <summary>
        /// Copied from the native processor's NotFit flag; the drawing processor uses it to choose
        /// a red or a green border.
        /// </summary>
        internal bool NotFit { get; set; }
        public bool IsFaceDetected { get; set; }
        public Rectangle Crop { get; set; }
        public Rectangle Face { get; set; }
        /// <summary>
        /// Makes a copy, so later changes made through the context do not reach the shared Result.
        /// </summary>
        public FaceDetectionResult Clone()
        {
            return new FaceDetectionResult
            {
                NotFit = NotFit,
                IsFaceDetected = IsFaceDetected,
                Crop = Crop,
                Face = Face,
            };
        }
    }
    public class FaceDetectionProcessor : ProcessorBase, IDisposable
    {
        private bool disposed;
        private readonly BackgroundWorker worker = new BackgroundWorker();
        private long framesCounter;
        /// <summary>
        /// Sentinel passed to the native processor. Any other face rectangle means a face was
        /// found.
        /// </summary>
        private static readonly Rectangle defaultFaceRect = new Rectangle(1, 1, 1, 1);
        public FaceDetectionProcessor()
        {
            worker.RunWorkerCompleted += RunWorkerCompleted;
            worker.DoWork += DoWork;
            worker.WorkerSupportsCancellation = true;
        }
        [CanBeNull]
        protected FaceDetectionResult Result { get; set; }
        public int FaceTrackingSpeed { get; set; }
        /// <summary>
        /// A detection still running sees CancellationPending and discards its result instead of
        /// restoring it.
        /// </summary>
        public void ResetResult()
        {
            worker.CancelAsync();
            Result = null;
        }
        private static void DoWork(object sender, DoWorkEventArgs args)
        {
            // Receives a clone made by DetectFace, which this handler owns and disposes in
            // finally.
            var frame = args.Argument as Bitmap;
            if (frame == null)
                throw new ArgumentException("frame as Bitmap == null");
            try
            {
                var result = new FaceDetectionResult();
                using (var processor = new ImageProcessor(frame, defaultFaceRect))
                {
                    result.IsFaceDetected = processor.FaceRectangle != defaultFaceRect;
                    result.NotFit = processor.NotFit;
                    result.Crop = processor.CropRectangle;
                    result.Face = processor.FaceRectangle;
                }
                // Checked after detection, so a reset during the slow native call drops the
                // result.
                if (((BackgroundWorker)sender).CancellationPending)
                {
                    args.Cancel = true;
                }
                else
                {
                    args.Result = result;
                }
            }
            finally
            {
                frame.Dispose();
            }
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            // Cleared first, so an error or a cancellation leaves no result.
            Result = null;

            var error = args.Error;
            // Errors from a corrupted or deleted image are ignored; any other error is rethrown.
            if (error != null)
                if (error is InvalidOperationException || //Image is corrupted or has been deleted
                    error is SEHException ||//Image is corrupted
                    error is FileNotFoundException)//file has been deleted
                    return;
                else
                    throw error;
            if (args.Cancelled)
                return;
            Result = args.Result as FaceDetectionResult;
        }
        internal override void CameraPlayingStarted()
        {
            base.CameraPlayingStarted();
            Result = null;
            // Restarting the count makes the first detection happen after FaceTrackingSpeed
            // frames.
            framesCounter = 0;
        }
        public override void Process(ProcessorContext context)
        {
            lock (SyncRoot)
            {
                DetectFace(context);
                var result = Result;//the worker may clear it meanwhile
                if (result != null)
                {
                    context.FaceDetectionResult = result.Clone();
                }
            }
        }
        protected void DetectFace(ProcessorContext context)
        {
            framesCounter++;
            // Zero disables tracking. With a speed of 5, frames 5, 10 and 15 start detection, but
            // only while the worker is idle.
            if (!worker.IsBusy && FaceTrackingSpeed > 0 && framesCounter % FaceTrackingSpeed == 0)
            {
                worker.RunWorkerAsync(context.Source.Clone());
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup runs only when disposing is true; from the finalizer only the flag is
        /// set.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing && worker != null)
                {
                    worker.RunWorkerCompleted -= RunWorkerCompleted;
                    worker.DoWork -= DoWork;
                    worker.Dispose();
                }
                this.disposed = true;
            }
        }

        ~FaceDetectionProcessor()
        {
            Dispose(false);
        }
    }
}
