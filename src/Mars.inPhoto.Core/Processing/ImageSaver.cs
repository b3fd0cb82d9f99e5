/*
 * Saves a captured image to the user's picture folder, optionally after a save dialog. First it
 * ensures the configured folder and prefix are valid, then writes the image to a temp file with
 * the configured compression and EXIF tags. Next it builds a unique destination name and lets the
 * user pick the final path on the UI thread. Finally it moves the temp file to a .jpg beside
 * itself, converts it to the destination format and moves the result into place. Encoding errors
 * are stored by the temp file and rethrown only when it is moved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Exceptions;
using Mars.Common.Options;
using Mars.Common.Tools;
using Mars.inPhoto.Core.Options;
using Mars.inPhoto.Core.Properties;
using Mars.inPhoto.Core.Services;
namespace Mars.inPhoto.Core.Processing
{
    /// <summary>
    /// Save imges
    /// </summary>
    internal class ImageSaver : IImageSaver, IService
    {
        /// <summary>
        /// Invoked on every CheckPath call, so each save gets the options service the factory
        /// returns at that moment.
        /// </summary>
        private readonly Func<IOptionsService> optionsServiceFactory;
        private readonly IMessagingService messaging;
        private readonly IScheduler uiScheduler;
        public ImageSaver(Func<IOptionsService> optionsServiceFactory, IMessagingService messaging, IScheduler uiScheduler)
        {
            this.optionsServiceFactory = optionsServiceFactory;
            this.messaging = messaging;
            this.uiScheduler = uiScheduler;
        }
        /// <summary>
        /// Wraps any failure to create a directory in a localized message formatted with the
        /// offending path.
        /// </summary>
        internal class CreateDirException : MarsException
        {
            private CreateDirException(string message, Exception inner)
                :
                    base(message, inner)
            { }
            public static CreateDirException Create(string path, Exception inner)
            {
                var message = string.Format(Resources.SaveFileError, path)
                ;
                return new CreateDirException(message, inner);
            }
        }
        /// <summary>
        /// Turns any exception from Directory.CreateDirectory into a CreateDirException, so callers
        /// see which path failed.
        /// </summary>
        private static void SafeCreateDirectory(string path)
        {
            try
            {
                Directory.CreateDirectory(path);

            }
            catch (Exception e)
            {
                throw CreateDirException.Create(path, e);
            }
        }
        /// <summary>
        /// Returns false only when the user cancels the options dialog. The settings are reread on
        /// each pass, so edits made in the dialog are checked again. An empty folder passes,
        /// because IndexOfAny on an empty string returns -1, and Save then falls back to My
        /// Pictures.
        /// </summary>
        private bool CheckPath()
        {
            var optionsService = optionsServiceFactory();
            // Limits the dialog to the file options page, where the folder and prefix are edited.
            optionsService.OnlyPages(p => p is FileOptionsPage);
            while (
                Settings.Default.ImageFolder.IndexOfAny(Path.GetInvalidPathChars()) >= 0 ||
                Settings.Default.ImagePrefix.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                )
            {
                if (optionsService.Show() == false)
                    return false;
            }
            return true;
        }
        public void Save(Image image, IEnumerable<PropertyItem> propertyItems)
        {
            if (!CheckPath())
                return;
            // The image is encoded before any path or dialog work, and failures are held until
            // Move.
            var tempImage = new TempImage();
            tempImage.Save(image, propertyItems);
            var fileName = FileNameGenerator.Generate(DestinationFormatInfo.ImageFormat);
            var dir = Settings.Default.ImageFolder;
            if (string.IsNullOrEmpty(dir))
                dir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (!Directory.Exists(dir))
                SafeCreateDirectory(dir);
            var fullFileName = Path.Combine(dir, fileName);
            // The generator may return a different name depending on the overwrite setting, so the
            // folder and file name are split again from its result.
            fullFileName = FileNameGenerator.GetNewFileName(
                fullFileName, Settings.Default.OverwriteExistingImage
                );
            dir = Path.GetDirectoryName(fullFileName);
            fileName = Path.GetFileName(fullFileName);
            if (Settings.Default.AskBeforeSave)
            {
                // The dialog's InitialDirectory should point at an existing folder.
                if (!Directory.Exists(dir))
                    SafeCreateDirectory(dir);
                // On OK this lambda replaces the captured fullFileName, and the later steps use
                // that path.
                Func<bool> showSaveDialog = () =>
                {
                    var ext = "*" + DestinationFormatInfo.Extension;
                    using (SaveFileDialog saveDialog = new SaveFileDialog())
                    {
                        saveDialog.InitialDirectory = dir;
                        saveDialog.FileName = fileName;
                        saveDialog.OverwritePrompt = true;
                        saveDialog.CheckPathExists = true;
                        // For an Extension of ".png", ext is "*.png", DefaultExt becomes "png" and
                        // Filter becomes "*.png|*.png".
                        saveDialog.DefaultExt = ext.Remove(0, 2);
                        saveDialog.Filter = ext + "|" + ext;

                        var result = saveDialog.ShowDialog() == DialogResult.OK;
                        if (result)
                            fullFileName = saveDialog.FileName;
                        return result;
                    }
                };
                // Runs the dialog on the UI scheduler and blocks this thread until it closes.
                bool isOk = Observable.Start(showSaveDialog, uiScheduler).First();
                if (!isOk)
                {
                    // On cancel the temp file is discarded and nothing is written.
                    tempImage.Dispose();
                    return;
                }
            }
            // Recomputed because the dialog may have chosen another folder.
            dir = Path.GetDirectoryName(fullFileName);
            if (!Directory.Exists(dir))
                SafeCreateDirectory(dir);
            var jpgFileName = Path.ChangeExtension(tempImage.Path, "jpg");//converted beside the temp image, not over a jpg of the same name
            try
            {
                tempImage.Move(jpgFileName);
            }
            catch (ArgumentOutOfRangeException)//if image size limit is too low
            {
                // Nothing is saved; the user is told to raise the limit.
                messaging.Error(Resources.ImageSizeLimitTooLow);
                tempImage.Dispose();
                return;
            }
            // Convert takes the jpg path and returns the path of the converted file.
            var convertedFileName = new ImageFormatConverter(DestinationFormatInfo).Convert(jpgFileName);
            // Forces the destination extension, so a name typed with another extension in the
            // dialog is changed. The existing file is deleted first because File.Move does not
            // overwrite.
            fullFileName = Path.ChangeExtension(fullFileName, DestinationFormatInfo.Extension);
            IOUtils.TryDeleteFile(fullFileName);
            File.Move(convertedFileName, fullFileName);
        }
        /// <summary>
        /// Temp file holding the encoded image until it is moved and converted.
        /// </summary>
        class TempImage : TempFile
        {
            /// <summary>
            /// Set when encoding fails, and rethrown by Move.
            /// </summary>
            private Exception error;
            public void Save(Image image, IEnumerable<PropertyItem> properties)
            {
                var strategy = GetCompressionStrategy();
                try
                {
                    strategy.Execute(image);
                    // Materialized once, because the tags are used both by SetPropertyItem and by
                    // the resolution step.
                    var propertyList = properties.ToList();
                    try
                    {
                        propertyList.ForEach(image.SetPropertyItem);
                        if (Settings.Default.SetImageResolution)
                            Exif.SetImageResolution(image, propertyList, Settings.Default.ImageResolution);
                    }
                    catch (NotSupportedException)//Mono's GDI+ keeps no tags on a picture made in memory
                    {
                    }
                    image.Save(this.Path, strategy.Encoder, strategy.EncoderParams);

                }
                catch (Exception e)
                {
                    error = e;
                }
            }

            public void Move(string fileName)
            {
                if (error != null)
                    throw error;
                // File.Move fails when the target exists, so a leftover file is removed first.
                if (File.Exists(fileName))
                {
                    IOUtils.TryDeleteFile(fileName);
                }
                File.Move(this.Path, fileName);
            }
        }
        private static IImageCompressionStrategy GetCompressionStrategy()
        {
            IImageCompressionStrategy strategy;
            if (Settings.Default.LimitImageSize)
            {
                // For example, a limit of 500 gives 512,000 bytes, which the adaptive strategy
                // aims to stay under.
                var limit = Settings.Default.ImageSizeLimit * 1024L;//in bytes
                strategy = new AdaptiveImageCompressionStrategy(
                    Settings.Default.MaxImageCompression,
                    Settings.Default.ImageCompression, limit);
            }
            else
            {
                strategy = new ConstImageCompressionStrategy(
                    Settings.Default.ImageCompression);
            }
            return strategy;
        }
        /// <summary>
        /// Looked up from the DestinationFormat setting on every access rather than cached.
        /// </summary>
        private static ImageFormatConverter.ImageFormatInfo DestinationFormatInfo
        {
            get
            {
                return ImageFormatConverter.Infos[Settings.Default.DestinationFormat];
            }
        }
    }
}
