/*
 * Exercises the photo pipeline through its public types: crop-frame geometry and face detection in
 * ImageProcessor, file naming and size limits in ImageSaver, format conversion and tag restore,
 * the Worker's preview and capture paths, exposure marking, adaptive compression and the TWAIN
 * hand-off file. Most tests first write the process-wide CoreSettings.Default or call
 * ResetSettings, and the outcome depends on that shared state rather than on anything passed in.
 * Blank and IsWhite build all-white pictures and test pixels, so any drawing shows up as a
 * non-white pixel.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using ImageProcessorModule;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.CaptureDestinations;
using Mars.inPhoto.Core.Processing;
using Mars.inPhoto.Core.Processors;
using Xunit;
using CoreSettings = Mars.inPhoto.Core.Properties.Settings;
using ImageFormatConverter = Mars.inPhoto.Core.Processing.ImageFormatConverter;

namespace inPhoto.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which matters here because every
    /// test reads or writes the same global settings.
    /// </summary>
    [Collection("Pipeline settings")]
    public class PipelineTests
    {
        /// <summary>
        /// Keeps the reference to the preview handed over at the end of a capture so a test can
        /// inspect the delivered picture; it stays null if nothing is delivered.
        /// </summary>
        private class Destination : ICaptureDestination
        {
            public Bitmap Received;
            public void Receive(ProcessorContext context) => this.Received = context.Preview;
        }

        /// <summary>
        /// Options service that shows no pages and whose Show returns false; ImageSaver gets it
        /// through a factory.
        /// </summary>
        private class NoOptions : Mars.inPhoto.Core.Options.IOptionsService
        {
            public void IncludePage(Mars.Common.Options.IOptionPage page) { }
            public void ExcludePages(Predicate<Mars.Common.Options.IOptionPage> predicate) { }
            public void OnlyPages(Predicate<Mars.Common.Options.IOptionPage> predicate) { }
            public bool Show() => false;
        }

        /// <summary>
        /// The Graphics is disposed before the bitmap is returned, so the caller owns a finished
        /// white picture.
        /// </summary>
        private static Bitmap Blank(int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
                graphics.Clear(Color.White);
            return bitmap;
        }

        /// <summary>
        /// Compares only red, green and blue, so alpha is ignored.
        /// </summary>
        private static bool IsWhite(Color c) => c.R == 255 && c.G == 255 && c.B == 255;

        [Fact]
        public void CropFrameFollowsTheSettingsAndDoesNotFitWhenItLeavesThePicture()
        {
            // Restores the defaults because other tests change them. Worked: the face is 80 high,
            // which is 40 % of a 200-high frame, so the frame at 3:4 is 150 wide; face centre x
            // 140 minus 75 gives 65, and face centre y 140 minus 40 % of 200 gives 60.
            new IDImageProcessing().ResetSettings(); // 3:4, face 40 % high, centre at 50 % / 40 %
            var face = new Rectangle(100, 100, 80, 80);
            using (var picture = Blank(300, 300))
            using (var processor = new ImageProcessor(picture, face))
            {
                Assert.Equal(face, processor.FaceRectangle);
                Assert.Equal(new Rectangle(65, 60, 150, 200), processor.CropRectangle);
                Assert.False(processor.NotFit);
            }

            // The same frame reaches x 215 and y 260, past a 200 by 200 picture, so NotFit is set
            // but the frame is not clipped.
            using (var picture = Blank(200, 200))
            using (var processor = new ImageProcessor(picture, face))
            {
                Assert.True(processor.NotFit);
                Assert.Equal(new Rectangle(65, 60, 150, 200), processor.CropRectangle); // the capture fills the rest white

                // The detection result is built by hand from the processor's rectangles so
                // FaceDrawingProcessor runs alone; it draws into the Preview bitmap itself, which
                // is why the same picture is read back.
                var detection = new FaceDetectionResult { IsFaceDetected = true, NotFit = true, Crop = processor.CropRectangle, Face = face };
                new FaceDrawingProcessor().Process(new ProcessorContext { Preview = picture, FaceDetectionResult = detection });
                Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(63, 150).ToArgb()); // the live view draws it inside the picture
            }
        }

        [Fact]
        public void FaceIsFoundInTheHeadAndTheIdFrameFitsAroundIt()
        {
            new IDImageProcessing().ResetSettings();
            // face.jpg is read from the folder of the test assembly, so it must be copied beside
            // the built tests; an empty rectangle makes the processor find the face itself.
            using (var picture = new Bitmap(Path.Combine(Path.GetDirectoryName(typeof(PipelineTests).Assembly.Location), "face.jpg")))
            using (var processor = new ImageProcessor(picture, Rectangle.Empty))
            {
                // Detection is approximate, so the test only requires a face inside the head area
                // with a plausible width.
                Assert.True(new Rectangle(25, 5, 105, 115).Contains(processor.FaceRectangle));
                Assert.InRange(processor.FaceRectangle.Width, 40, 105);
                Assert.False(processor.NotFit);
            }
        }

        [Fact]
        public void CaptureToFileNamesThePictureFromPrefixAndCounterAndKeepsAnExistingName()
        {
            // A fresh folder per run keeps earlier files from changing the names chosen.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var settings = CoreSettings.Default;
            settings.ImageFolder = folder;
            settings.ImagePrefix = "id";
            settings.ImageCounter = 7;
            settings.UseImageCounter = true;
            // No prompt and no overwrite: the second save without the counter finds id.jpg taken
            // and becomes "id (1).jpg".
            settings.AskBeforeSave = settings.OverwriteExistingImage = settings.LimitImageSize = false;
            settings.DestinationFormat = 2; // .jpg
            var messages = new ApplicationTests.Messages();
            // ImmediateScheduler runs scheduled work on the calling thread, so each Save has
            // finished when it returns.
            var saver = new ImageSaver(() => new NoOptions(), messages, ImmediateScheduler.Instance);

            // PropertyItem has no public constructor, so an uninitialised one is created and
            // filled; Len must match the two bytes of Value.
            var maker = (PropertyItem)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            maker.Id = 0x010F; // the camera's EXIF tags come along; Mono keeps none on a picture made in memory
            maker.Type = 2;
            maker.Value = new byte[] { 67, 0 };
            maker.Len = 2;
            saver.Save(Blank(30, 40), new[] { maker });
            // Only the counter-named save advances the counter, so it ends at 8 after starting at
            // 7.
            settings.UseImageCounter = false;
            saver.Save(Blank(30, 40), new PropertyItem[0]);
            saver.Save(Blank(30, 40), new PropertyItem[0]);

            // a .png beside the id.jpg of the same name leaves that alone, and so does a picture over the size limit
            settings.DestinationFormat = 3;
            settings.LimitImageSize = true;
            // A limit of zero makes this save fail with ImageSizeLimitTooLow, the only message
            // expected, and it leaves no file.
            settings.ImageSizeLimit = 0;
            saver.Save(Blank(30, 40), new PropertyItem[0]);
            settings.LimitImageSize = false;
            saver.Save(Blank(30, 40), new PropertyItem[0]);
            settings.DestinationFormat = 2;

            Assert.Equal(new[] { Mars.inPhoto.Core.Properties.Resources.ImageSizeLimitTooLow }, messages.Shown);
            Assert.Equal(8, settings.ImageCounter);
            // Ordinal order puts space before '.', and '.' before '0': "id (1).jpg", "id.jpg",
            // "id.png", "id0007.jpg".
            Assert.Equal(new[] { "id (1).jpg", "id.jpg", "id.png", "id0007.jpg" }, Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            // RawFormat shows the JPEG encoder was used, not only the extension.
            using (var saved = Image.FromFile(Path.Combine(folder, "id0007.jpg")))
                Assert.Equal(ImageFormat.Jpeg, saved.RawFormat);
        }

        [Fact]
        public void ConversionLeavesAPictureOfItsTypeInOtherLettersAndAFailedTagRestoreKeepsThePicture()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The upper-case extension must count as already being the target type: Convert
            // returns the same path and the file remains.
            var upper = Path.Combine(folder, "id.JPG");
            Blank(30, 40).Save(upper, ImageFormat.Jpeg);
            Assert.Equal(upper, new ImageFormatConverter(ImageFormatConverter.Infos[2]).Convert(upper));
            Assert.True(File.Exists(upper));

            var tagged = Path.Combine(folder, "tagged.tif");
            Blank(30, 40).Save(tagged, ImageFormat.Tiff);
            var tags = new ExifTagsContainer();
            tags.LoadTags(tagged);
            var icon = Path.Combine(folder, "id.ico");
            // The icon is written through Icon.Save because GDI+ has no ICO encoder for a Bitmap.
            using (var stream = File.Create(icon))
                Icon.FromHandle(Blank(16, 16).GetHicon()).Save(stream);
            var length = new FileInfo(icon).Length;
            // RestoreTags must throw, and the unchanged length shows the icon was not replaced or
            // truncated.
            Assert.Throws<ArgumentException>(() => tags.RestoreTags(icon)); // no encoder: every save fails, the last one too
            Assert.Equal(length, new FileInfo(icon).Length);
        }

        [Fact]
        public void CaptureWithoutAFaceIsCroppedToTheLargestFrameInTheMiddle()
        {
            new IDImageProcessing().ResetSettings();
            CoreSettings.Default.EnableImageProcessing = true;
            // Processing is on but the window is never shown, so the form factory can return null.
            CoreSettings.Default.ProcessingWindowMode = (int)ImageProcessorMode.Never;
            var destination = new Destination();

            var result = new Worker(() => null, ImmediateScheduler.Instance).ProcessCapture(Blank(400, 300), new PropertyItem[0], destination);

            Assert.Equal(CaptureResult.Success, result);
            // Worked: the largest 3:4 frame in 400 by 300 is 300 high and 300 times 3 / 4 = 225
            // wide, centred with no face.
            Assert.Equal(new Size(225, 300), destination.Received.Size);
        }

        [Fact]
        public void CancelInTheProcessingWindowDropsTheCapture()
        {
            CoreSettings.Default.EnableImageProcessing = true;
            // Always shows the window; the factory closes it as soon as it is shown, which the
            // worker reports as Fail with nothing delivered.
            CoreSettings.Default.ProcessingWindowMode = (int)ImageProcessorMode.Always;
            var destination = new Destination();
            Func<ImageProcessorForm> cancelling = () =>
            {
                var form = new ImageProcessorForm();
                form.Shown += (s, e) => form.Close();
                return form;
            };

            var result = new Worker(cancelling, ImmediateScheduler.Instance).ProcessCapture(Blank(400, 300), new PropertyItem[0], destination);

            Assert.Equal(CaptureResult.Fail, result);
            Assert.Null(destination.Received);
        }

        [Fact]
        public void WorkerRunsEachProcessorOnlyInItsModes()
        {
            // Processing off, so only the processors added here run, each when its mode matches
            // the path.
            CoreSettings.Default.EnableImageProcessing = false;
            var worker = new Worker(() => null, ImmediateScheduler.Instance);
            worker.AddProcessor(new RotateProcessor { Mode = ProcessorMode.Preview | ProcessorMode.Capturing, RotateFlip = Rotation.Rotate90 });
            worker.AddProcessor(new ExposureControlProcessor { Mode = ProcessorMode.Preview });
            worker.AddProcessor(new DemoTextProcessor { Mode = ProcessorMode.CapturingPostProcess, Text = "DEMO" });
            worker.AddProcessor(new ExposureControlProcessor { Mode = ProcessorMode.Capturing, IsEnabled = false });
            Bitmap preview = null;
            // A clone is kept so the frame can be inspected after the call.
            worker.NextFrame += frame => preview = (Bitmap)frame.Clone();
            var destination = new Destination();

            worker.ProcessPreview(Blank(200, 100));
            worker.ProcessCapture(Blank(200, 100), new PropertyItem[0], destination);

            // Rotate90 turns 200 by 100 into 100 by 200 on both paths. Preview corners are marked
            // by exposure control and carry no demo text; the disabled capture exposure processor
            // leaves the capture corner white, and only the post-process text makes pixels
            // non-white.
            Assert.Equal(new Size(100, 200), preview.Size);
            Assert.False(IsWhite(preview.GetPixel(0, 0)) || IsWhite(preview.GetPixel(50, 100))); // marked over-exposed, no text
            Bitmap captured = destination.Received;
            Assert.Equal(new Size(100, 200), captured.Size);
            Assert.True(IsWhite(captured.GetPixel(0, 0)));
            bool hasText = false;
            for (int x = 0; x < captured.Width; x++)
                for (int y = 0; y < captured.Height; y++)
                    hasText |= !IsWhite(captured.GetPixel(x, y));
            Assert.True(hasText);
        }

        [Fact]
        public void ExposureControlMarksOnlyInsideTheFaceOrTheCropWhileAFaceIsFound()
        {
            // The face lies inside the crop: (25,25) is in the face, (15,15) only in the crop, and
            // (5,5) in neither.
            var detection = new FaceDetectionResult { IsFaceDetected = true, Face = new Rectangle(20, 20, 10, 10), Crop = new Rectangle(10, 10, 30, 30) };
            Func<bool, Bitmap> mark = clipToFace =>
            {
                // ZebraClipToFaceRect is a global setting, so it is written before each run.
                CoreSettings.Default.ZebraClipToFaceRect = clipToFace;
                var context = new ProcessorContext { Preview = Blank(50, 50), FaceDetectionResult = detection };
                new ExposureControlProcessor().Process(context);
                return context.Preview;
            };

            Bitmap face = mark(true), crop = mark(false);

            Assert.False(IsWhite(face.GetPixel(25, 25)));
            Assert.True(IsWhite(face.GetPixel(15, 15)));
            Assert.False(IsWhite(crop.GetPixel(15, 15)));
            Assert.True(IsWhite(crop.GetPixel(5, 5)));
        }

        [Fact]
        public void AdaptiveCompressionCompressesMoreUntilThePictureFitsAndFailsBeyondTheMaximum()
        {
            // A fixed seed makes the noise, and so the encoded sizes, repeat; noise keeps sizes
            // sensitive to the compression setting.
            var random = new Random(1);
            using (var noise = new Bitmap(200, 200, PixelFormat.Format24bppRgb))
            {
                for (int x = 0; x < 200; x++)
                    for (int y = 0; y < 200; y++)
                        noise.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                long best, worst;
                using (var stream = new MemoryStream())
                {
                    // The stream at 0 gives best and the one at 90 gives worst; the later range
                    // check needs worst to be no larger than the midpoint.
                    var strategy = new ConstImageCompressionStrategy(0);
                    noise.Save(stream, strategy.Encoder, strategy.EncoderParams);
                    best = stream.Length;
                    // Emptying the stream lets the second size be measured alone.
                    stream.SetLength(0);
                    strategy = new ConstImageCompressionStrategy(90);
                    noise.Save(stream, strategy.Encoder, strategy.EncoderParams);
                    worst = stream.Length;
                }

                // The midpoint limit lies between the two sizes, so the strategy must find a
                // setting whose output fits it.
                var adaptive = new AdaptiveImageCompressionStrategy(90, 0, (int)(best + worst) / 2);
                adaptive.Execute(noise);
                using (var stream = new MemoryStream())
                {
                    noise.Save(stream, adaptive.Encoder, adaptive.EncoderParams);
                    Assert.InRange(stream.Length, worst, (best + worst) / 2);
                }

                // Worst minus one cannot be met even at 90, so Execute must throw.
                Assert.Throws<ArgumentOutOfRangeException>(() => new AdaptiveImageCompressionStrategy(90, 0, (int)worst - 1).Execute(noise));
            }
        }

        [Fact]
        public void CaptureToTwainWritesWidthHeightBitsAndTheRowsAndSignalsTheTransfer()
        {
            // The semaphore starts at 0 with a maximum of 1, so WaitOne(0) succeeds only if
            // Receive released it.
            using (var transfer = new System.Threading.Semaphore(0, 1, "inPhoto.Twain.Transfer"))
            using (var picture = Blank(3, 2))
            {
                picture.SetPixel(0, 0, Color.FromArgb(10, 20, 30));
                new TwainCaptureDestination().Receive(new ProcessorContext { Preview = picture });
                Assert.True(transfer.WaitOne(0));
            }

            // Layout: width, height and bit depth as Int32, then pixel bytes in blue-green-red
            // order, top row first.
            var reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(Path.Combine(Mars.Common.AppInfo.TempDir, "twain"))));
            Assert.Equal(new[] { 3, 2, 24 }, new[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32() });
            // Pixel (0,0) set to 10,20,30 reads back as 30,20,10, followed by the white second
            // pixel.
            Assert.Equal(new byte[] { 30, 20, 10, 255, 255, 255 }, reader.ReadBytes(6));
            // Rows are unpadded: 2 rows of 3 pixels at 3 bytes give 18 bytes, and 12 remain after
            // the 6 read.
            Assert.Equal(2 * 3 * 3 - 6, reader.BaseStream.Length - reader.BaseStream.Position);
        }
    }
}
