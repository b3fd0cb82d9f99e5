/*
 * Runs the picture-folder camera end to end. Each test points INPHOTO_CAMERAS at its own temp
 * folder and writes image files into it. CameraList then offers those files as cameras, and an
 * ApplicationController built by Connect attaches to one of them. The stub error handler, status
 * service and live-view container are wired into every controller, so a test can read back what
 * the controller reported. The constructor and Dispose bracket each test, so every test starts
 * with an empty folder and no saved camera parameters.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;
using Autofac;
using Mars.inPhoto.Core;
using Mars.inPhoto.Core.Processing;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.UI;
using Mars.inPhoto.Ps;
using Mars.inPhoto.Ps.Camera;
using Mars.inPhoto.Ps.Gui;
using Xunit;
using Id = Mars.inPhoto.Ps.Camera.ParametersData.ParametersId;

namespace inPhoto.Tests
{
    /// <summary>
    /// The cameras are the pictures in the folder that INPHOTO_CAMERAS names; tests that set it share this collection.
    /// </summary>
    [Collection("INPHOTO_CAMERAS")]
    public class CameraTests : IDisposable
    {
        /// <summary>
        /// Named with a new GUID, so separate runs, or files left over from an earlier run, do not
        /// share pictures. xUnit builds a new instance for each test, so each test also gets its
        /// own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "inphoto-cameras-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Connect's factory hands this same instance to every controller, so assertions can read
        /// the error that a controller passed on.
        /// </summary>
        private readonly ErrorHandler errors = new ErrorHandler();
        private readonly Status status = new Status();

        public CameraTests()
        {
            Directory.CreateDirectory(this.folder);
            // The variable is process-wide, which is why the class sits in the INPHOTO_CAMERAS
            // collection: xUnit runs the tests of one collection one at a time, so no two tests
            // point it at different folders at once.
            Environment.SetEnvironmentVariable("INPHOTO_CAMERAS", this.folder);
            // Without this, values saved by an earlier test (such as the zoom of 7 set in the
            // parameters test) would be handed to the next camera connected.
            Mars.inPhoto.Ps.Gui.Properties.Settings.Default.CameraParameters = string.Empty;
        }

        public void Dispose()
        {
            // Cleared before the folder goes, so nothing after this test keeps looking at a
            // deleted path; the recursive delete also removes every picture the test added.
            Environment.SetEnvironmentVariable("INPHOTO_CAMERAS", null);
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Stores the error, runs WhileShown to stand for work done while the error is on screen,
        /// then sets Closed so a test can wait until handling is over. NeedsReconnect and Message
        /// return fixed values; the status assertion later looks for that message.
        /// </summary>
        private class ErrorHandler : ICameraErrorHandler
        {
            public CameraError Error;
            /// <summary>
            /// A no-op by default; the reconnect test swaps in code that brings the camera back
            /// during handling.
            /// </summary>
            public Action WhileShown = () => { };
            public readonly ManualResetEventSlim Closed = new ManualResetEventSlim();
            public bool NeedsReconnect => true;
            public string Message => "camera lost";

            /// <summary>
            /// The isManualExpositionSupported callback is not called here.
            /// </summary>
            public void HandleError(CameraError error, Func<bool> isManualExpositionSupported)
            {
                this.Error = error;
                this.WhileShown();
                this.Closed.Set();
            }
        }

        /// <summary>
        /// Keeps only the latest text passed to Update.
        /// </summary>
        private class Status : IStatusService
        {
            public string Text;
            public void Update(string status) => this.Text = status;
        }

        /// <summary>
        /// Supplies a fixed 320 by 240 live-view size and an empty preview frame size.
        /// </summary>
        private class LiveView : IPreviewContainer
        {
            public Size PreviewFrameSize => Size.Empty;
            public Size LiveViewSize => new Size(320, 240);
        }

        /// <summary>
        /// Every picture is an 800 by 600 blank bitmap; the name passed in, extension included,
        /// becomes the file name in the cameras folder.
        /// </summary>
        private void AddPicture(string name, ImageFormat format)
        {
            using (var picture = new Bitmap(800, 600))
            {
                picture.Save(Path.Combine(this.folder, name), format);
            }
        }

        private ApplicationController Connect(string name, Action<ApplicationController> beforeConnecting = null)
        {
            // Scheduler.Immediate makes work scheduled through the worker run synchronously on the
            // calling thread. The error-handler factory returns the shared stub each time, and the
            // live-view container is built only when first asked for.
            var controller = new ApplicationController(new Worker(() => null, Scheduler.Immediate), () => this.errors, new Lazy<IPreviewContainer>(() => new LiveView()))
            {
                StatusService = this.status
            };
            // Runs after construction but before ConnectCamera, so subscriptions and worker setup
            // are in place before the camera connects.
            beforeConnecting?.Invoke(controller);
            // Single throws when no camera, or more than one, has the name, so a missing picture
            // fails the test here.
            controller.ConnectCamera(new CameraList().Get().Single(c => c.Name == name));
            return controller;
        }

        [Fact]
        public void CameraListListsThePicturesAndFindsOneAddedWhileRunning()
        {
            this.AddPicture("b.jpg", ImageFormat.Jpeg);
            this.AddPicture("a.png", ImageFormat.Png);
            // Not an image; the name assertions below show it is left out of the list.
            File.WriteAllText(Path.Combine(this.folder, "notes.txt"), "not a camera");
            var list = new CameraList();
            // Both tasks subscribe before the new picture is written, so the first notifications
            // are not missed.
            var found = list.CameraFound.FirstAsync().ToTask();
            var ready = list.CameraReady.FirstAsync().ToTask();

            // Names drop the extension and come back sorted: a.png lists before b.jpg even though
            // b.jpg was written first. IDs keep the full file name.
            Assert.Equal(new[] { "a", "b" }, list.Get().Select(c => c.Name));
            Assert.Equal(new[] { "a.png", "b.jpg" }, list.Get().Select(c => c.ID));

            this.AddPicture("c.bmp", ImageFormat.Bmp);

            // The new file is picked up asynchronously, so the test waits up to ten seconds for
            // CameraReady, then expects CameraFound to have produced true.
            Assert.True(ready.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(found.Result);
            Assert.Contains("c", list.Get().Select(c => c.Name));
        }

        [Fact]
        public void TextsShownMapToTheCameraValues()
        {
            var parameters = new ParametersData();

            // Each assertion pins one text-to-code or code-to-text mapping. A code with no text
            // gives null, and a text the list does not know throws ArgumentException.
            Assert.Equal(0x05, parameters.ToCamera(Id.Resolution, "Medium 2"));
            Assert.Equal(0x05, parameters.ToCamera(Id.ImageQuality, "Superfine"));
            Assert.Equal(0xF8, parameters.ToCamera(Id.FlashComp, "-1"));
            Assert.Equal(0x01, parameters.ToCamera(Id.FlashBounce, "On"));
            Assert.Equal("400", parameters.ISOSpeedList.GetText(0x58));
            Assert.Null(parameters.ResolutionList.GetText(0x07));
            Assert.Throws<ArgumentException>(() => parameters.ToCamera(Id.WhiteBalance, "Sunset"));
        }

        [Fact]
        public void SettingsWindowSetsTheCameraAndShotsTakeTheResolution()
        {
            this.AddPicture("a.png", ImageFormat.Png);
            var controller = this.Connect("a");
            var camera = controller.Camera;

            using (var form = new CameraSettingsFormId())
            {
                form.SetCamera(camera);
                // Find with true searches nested controls too; Single also asserts there is
                // exactly one control with that name.
                var resolution = (ComboBox)form.Controls.Find("cbResolution", true).Single();
                var quality = (ComboBox)form.Controls.Find("cbImageQuality", true).Single();

                // Choosing an item changes the camera's parameters right away, with no separate
                // apply step.
                resolution.SelectedItem = "Medium 2";
                Assert.Equal(0x05, camera.ParametersData.Resolution_Camera);
                quality.SelectedItem = "Superfine";
                Assert.Equal("Superfine", camera.ParametersData.ImageQuality_Gui);

                // no Superfine at the large sizes: the window falls back to Fine
                resolution.SelectedItem = "Large";
                // Choosing Large moves the quality down to Fine and takes Superfine out of the
                // list.
                Assert.Equal("Fine", camera.ParametersData.ImageQuality_Gui);
                Assert.DoesNotContain("Superfine", quality.Items.Cast<string>());
            }

            // The resolution is set straight on the camera this time; from the 800 by 600 picture,
            // the test expects a 480 by 360 shot.
            camera.SetParam(Id.Resolution, "Medium 2");
            using (var shot = camera.Capture(out _))
            {
                Assert.Equal(new Size(480, 360), shot.Size);
            }

            // unlocking leaves flash compensation off for a camera without manual exposure; a camera gone takes no input
            camera.ParametersData.IsManualExpositionSupported = false;
            // Both window kinds are attached to the same camera, so the second assertion block
            // covers both.
            using (var id = new CameraSettingsFormId())
            using (var implus = new CameraSettingsFormImplus())
            {
                id.SetCamera(camera);
                implus.SetCamera(camera);
                // Locking and then unlocking must not re-enable flash compensation, because manual
                // exposure was marked unsupported above.
                implus.SetLocked(true);
                implus.SetLocked(false);
                Assert.False(implus.Controls.Find("cbFlashComp", true).Single().Enabled);

                // After Stop, both windows get a new selection; the test passes only if neither
                // throws.
                controller.Stop();
                foreach (var form in new Form[] { id, implus })
                {
                    ((ComboBox)form.Controls.Find("cbResolution", true).Single()).SelectedItem = "Large";
                }
            }
        }

        [Fact]
        public void PreviewStartsOnceForACameraConnectedAfterOneThatLeftBeforeItsFirstFrame()
        {
            this.AddPicture("a.png", ImageFormat.Png);
            this.AddPicture("b.png", ImageFormat.Png);
            // Incremented with Interlocked because the PreviewStarted notification may arrive on
            // another thread.
            var starts = 0;
            var controller = this.Connect("a", c =>
            {
                // The worker is configured, the counter subscribed and the controller paused
                // before the first camera connects. The controller is then stopped before any
                // frame arrives.
                c.ConfigureWorker();
                c.PreviewStarted.Subscribe(_ => Interlocked.Increment(ref starts));
                c.Pause();
            });
            controller.Stop();
            controller.Resume();
            // Subscribed before camera b connects, so its first preview start is caught.
            var started = controller.PreviewStarted.FirstAsync().ToTask();

            controller.ConnectCamera(new CameraList().Get().Single(c => c.Name == "b"));

            Assert.True(started.Wait(TimeSpan.FromSeconds(10)));
            // A short grace period lets a second, unwanted start show up before the count is
            // checked.
            Thread.Sleep(200);
            Assert.Equal(1, starts);
            controller.Stop();
        }

        [Fact]
        public void ParametersChosenAreTakenByTheNextCameraAndFromProfiles()
        {
            this.AddPicture("a.png", ImageFormat.Png);
            this.AddPicture("b.png", ImageFormat.Png);
            var first = this.Connect("a");
            // Zoom and flash mode are chosen on the first camera, which is then stopped before the
            // second connects.
            first.Camera.SetParam(Id.Zoom, 7);
            first.Camera.SetParam(Id.FlashMode, "Off");
            first.Stop();

            var second = this.Connect("b");

            // The second camera takes on both values, and its ID is the full file name.
            Assert.Equal(7, second.Camera.ParametersData.Zoom_Gui);
            Assert.Equal("Off", second.Camera.ParametersData.FlashMode_Gui);
            Assert.Equal("b.png", second.CurrentCameraID);

            // a profile applied hands its camera values to the camera connected
            Mars.inPhoto.Ps.Gui.Properties.Settings.Default.CameraParameters = "Zoom=2;FlashMode=2";
            // The profile's camera values come from the CameraParameters setting written just
            // above; with FlashMode=2, the test expects the second camera's flash mode text to be
            // On.
            CoreModuleAppSettings.OnProfileChanged("Studio");
            Assert.Equal(2, second.Camera.ParametersData.Zoom_Gui);
            Assert.Equal("On", second.Camera.ParametersData.FlashMode_Gui);
            second.Stop();
        }

        [Fact]
        public void RemovedPictureFailsTheCameraAndEndsInTheErrorHandler()
        {
            this.AddPicture("a.png", ImageFormat.Png);
            var controller = this.Connect("a");
            // Subscribed before the picture is deleted; Where lets through only the first
            // disconnected value.
            var disconnected = controller.CameraConnected.Where(connected => !connected).FirstAsync().ToTask();
            AbstractCamera released = null;
            // Records the camera that raised Disposed, to confirm that the lost camera is
            // released.
            controller.Camera.Disposed += (s, e) => released = (AbstractCamera)s;

            // Removing the picture is what makes the connected camera fail.
            File.Delete(Path.Combine(this.folder, "a.png"));

            Assert.True(disconnected.Wait(TimeSpan.FromSeconds(10)));
            // The handler received a fatal error, and the status shows the handler's Message.
            Assert.Equal(CameraError.FatalError, this.errors.Error);
            Assert.Equal("camera lost", this.status.Text);
            Assert.False(controller.IsCameraConnected);
            Assert.True(SpinWait.SpinUntil(() => released != null, TimeSpan.FromSeconds(5))); // its own handler comes after the controller's
        }

        [Fact]
        public void ACameraThatConnectsWhileTheErrorIsShownStaysConnected()
        {
            this.AddPicture("a.png", ImageFormat.Png);
            var controller = this.Connect("a");
            var disconnected = controller.CameraConnected.Where(connected => !connected).FirstAsync().ToTask();
            var settingsWindow = new CameraSettingsFormId();
            settingsWindow.SetCamera(controller.Camera);
            // Runs inside HandleError: it restores the picture and reconnects before handling
            // returns.
            this.errors.WhileShown = () =>
            {
                this.AddPicture("a.png", ImageFormat.Png);
                // Single works here because the folder again holds exactly one picture.
                controller.ConnectCamera(new CameraList().Get().Single());
                settingsWindow.SetCamera(controller.Camera); // as the main window shows it again
            };

            File.Delete(Path.Combine(this.folder, "a.png"));

            try
            {
                Assert.True(this.errors.Closed.Wait(TimeSpan.FromSeconds(10)));
                // No disconnected value may arrive within a second; the camera connected during
                // error handling must stay connected.
                Assert.False(disconnected.Wait(TimeSpan.FromSeconds(1)));
                Assert.True(controller.IsCameraConnected);

                // the settings window open meanwhile sets the new camera
                ((ComboBox)settingsWindow.Controls.Find("cbResolution", true).Single()).SelectedItem = "Medium 2";
                Assert.Equal(0x05, controller.Camera.ParametersData.Resolution_Camera);
            }
            finally
            {
                // Done in finally so the window and controller are cleaned up even when an
                // assertion fails.
                settingsWindow.Dispose();
                controller.Stop();
            }
        }

        [Fact]
        public void SettingsWindowClosedBeforeTheProgramEndsIsNotDisposedAgain()
        {
            this.AddPicture("a.png", ImageFormat.Png);
            var controller = this.Connect("a");
            var builder = new ContainerBuilder();
            // Builds the GUI module from an application-information record so the container can
            // produce settings forms.
            builder.RegisterModule(new PsGuiModule(new ApplicationInformation("inPhoto ID", Mars.Common.DeviceType.Printer, Mars.Common.ProductType.ID, 0, new Mars.Common.Profiles.ModuleAppSettings[0])));
            var container = builder.Build();
            // The container's Func creates settings forms on demand; the window is shown and
            // closed before the container is disposed.
            var settingsWindow = new CameraSettingsUI(controller, container.Resolve<Func<ICameraSettingsForm>>(), null);
            settingsWindow.Show();
            settingsWindow.Close();

            // Record.Exception returns null when nothing is thrown, so disposing the container
            // must not fail on the window already closed.
            Assert.Null(Record.Exception(() => container.Dispose())); // as the program ends
            controller.Stop();
        }
    }
}
