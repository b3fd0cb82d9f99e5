/*
 * Event data that carries one ImageProcessor, fixed at construction and readable by handlers.
 */
using System;

namespace ImageProcessorModule
{
    public class ImageProcessorEventArgs : EventArgs
    {
        private ImageProcessor imageProcessor;

        public ImageProcessor ImageProcessor
        {
            get { return imageProcessor; }
            // Only this class assigns it, so handlers cannot replace the processor; a null
            // argument is stored as is.
            private set { imageProcessor = value; }
        }

        public ImageProcessorEventArgs(ImageProcessor imageProcessor)
        {
            this.ImageProcessor = imageProcessor;
        }
    }
}
