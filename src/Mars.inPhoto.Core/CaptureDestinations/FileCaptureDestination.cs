/*
 * Saves a capture's preview image with its property items through an IImageSaver, and the factory
 * makes a fresh saver for every capture. Only ImageSaver.CreateDirException is caught: it is
 * logged with its full text and shown to the user as an error. Any other exception from saving
 * goes up to the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Mars.Common.Logging;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.Processing;

namespace Mars.inPhoto.Core.CaptureDestinations
{
    public class FileCaptureDestination : ICaptureDestination, IService
    {
        private readonly Func<IImageSaver> imageSaverFactory;
        private readonly IMessagingService messagingService;

        public FileCaptureDestination(Func<IImageSaver> imageSaverFactory, IMessagingService messagingService)
        {
            this.imageSaverFactory = imageSaverFactory;
            this.messagingService = messagingService;
        }

        public void Receive(ProcessorContext context)
        {
            try
            {
                SaveCapture(context.Preview, context.PropertyItems);
            }
            catch (ImageSaver.CreateDirException ex)
            {
                Log.Error(ex.ToString());
                messagingService.Error(ex.Message);
            }
        }

        private void SaveCapture(Image image, IEnumerable<PropertyItem> propertyItems)
        {
            var saver = imageSaverFactory();
            saver.Save(image, propertyItems);
        }
    }
}
