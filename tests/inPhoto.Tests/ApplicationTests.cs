/*
 * xUnit tests of start-up, command-line parsing, UI scheduling and single-instance hand-over; the
 * assembly attribute makes them run one at a time. Messages records each shown message and gives
 * fixed dialog answers, and Handler keeps the last command line received. The start-up test runs
 * inPhoto.exe in its own AppDomain, where MainWindowProbe reads the main window and passes its
 * findings back through AppDomain data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Mars.inPhoto.Core.CommandLine;
using Mars.inPhoto.Core.Messaging;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace inPhoto.Tests
{
    public class ApplicationTests
    {
        internal class Messages : IMessagingService
        {
            public readonly List<string> Shown = new List<string>();
            public void Info(string message) => this.Shown.Add(message);
            public void Error(string message) => this.Shown.Add(message);
            public void Warn(string message) => this.Shown.Add(message);
            public void Exclamation(string message) => this.Shown.Add(message);
            /// <summary>
            /// The dialogs answer yes to questions and warnings and no to errors and input, without
            /// showing anything.
            /// </summary>
            public bool QuestionDialog(string message) => true;
            public bool ErrorDialog(string message) => false;
            public bool WarnDialog(string message) => true;
            public bool InputDialog(string title, string description, out string input) { input = null; return false; }
            public bool NumberInputDialog(string title, string description, int minValue, int maxValue, ref int value) => false;
        }

        private class Handler : ICommandLineMessageHandler
        {
            public CommandLineMessage Received;
            public void Handle(CommandLineMessage message) => this.Received = message;
        }

        [Fact]
        public void ProgramStartsToItsMainWindowInDemoModeAndFileExitEndsIt()
        {
            // the program runs as a user starts it: inPhoto.exe is the entry assembly of its own domain
            var dir = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
            var config = Path.Combine(Path.GetTempPath(), "inPhoto.exe.config"); // no setting hides demo mode
            // The key is inserted as the first appSettings entry by replacing the opening tag, so
            // the shipped config must hold a literal <appSettings> tag or nothing is added.
            File.WriteAllText(config, File.ReadAllText(Path.Combine(dir, "inPhoto.exe.config")).Replace("<appSettings>", "<appSettings><add key=\"TxtRes.DemoMode\" value=\"\" />"));
            // ApplicationBase is the program's folder, so its assemblies resolve there, while the
            // config comes from the temp copy.
            var domain = AppDomain.CreateDomain("inPhoto", null, new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = config });
            // Installed before ExecuteAssembly, which runs the program's entry point on this
            // thread and returns only when that entry point does.
            domain.DoCallBack(MainWindowProbe.Install);
            domain.ExecuteAssembly(Path.Combine(dir, "inPhoto.exe"), new string[0]);

            // The probe stored these values with SetData inside the program's domain, and GetData
            // reads them back across the boundary.
            Assert.Equal("inPhoto ID - Demo mode", domain.GetData("title"));
            Assert.Equal("File View Camera Live View Admin", domain.GetData("menus"));
        }

        /// <summary>
        /// Reads the main window once it shows "No camera", then runs File > Exit.
        /// </summary>
        private static class MainWindowProbe
        {
            public static void Install()
            {
                // Idle fires each time the message loop runs out of work, so Check keeps polling
                // until the window is ready.
                Application.Idle += Check;
            }

            private static void Check(object sender, EventArgs e)
            {
                var form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                // Returns while there is no MainForm yet (form is null, so the whole expression is
                // null) or while the first status item is not the no-camera text; Single throws if
                // the form has no status strip or several.
                if (form?.Controls.OfType<StatusStrip>().Single().Items[0].Text != Mars.inPhoto.Core.Properties.Resources.Status_NoCamera)
                {
                    return;
                }

                Application.Idle -= Check;
                var menus = form.MainMenu.Items.Cast<ToolStripItem>().Take(5).Select(i => i.Text);
                AppDomain.CurrentDomain.SetData("title", form.Text);
                AppDomain.CurrentDomain.SetData("menus", string.Join(" ", menus));
                ((ToolStripMenuItem)form.MainMenu.Items[0]).DropDownItems.Cast<ToolStripItem>().Last().PerformClick();
            }
        }

        [Fact]
        public void CommandLineSetsTheParametersByNameIgnoringCase()
        {
            var messages = new Messages();
            // Upper-case /TWAIN checks that names ignore case, and the quoted profile must come
            // back without its quotes.
            var service = new CommandLineService(new[] { "/TWAIN", "/profile:\"Studio A\"", "/windowmode:compact", "/capture" }, messages);

            Assert.Empty(messages.Shown);
            Assert.True(service.Parameters.Twain);
            Assert.True(service.Parameters.Capture);
            Assert.Equal("Studio A", service.Parameters.Profile);
            Assert.Equal(WindowMode.Compact, service.Parameters.WindowMode);
        }

        [Theory]
        [InlineData("twain")]
        [InlineData("/unknown")]
        [InlineData("/windowmode:huge")]
        public void InvalidCommandLineWarnsAndTheProgramStillStarts(string arg)
        {
            var messages = new Messages();
            var service = new CommandLineService(new[] { arg }, messages);

            Assert.Equal(new[] { Mars.inPhoto.Core.Properties.Resources.InvalidCommandLine }, messages.Shown);
            Assert.Equal(WindowMode.UnSpecified, service.Parameters.WindowMode);
        }

        [Fact]
        public void UIWorkDelayedFromAnotherThreadRunsBeforeTheWindowHasAHandle()
        {
            using (var control = new Control())
            using (var ran = new ManualResetEventSlim())
            {
                // The control has no handle yet and Schedule is called on a pool thread; Wait
                // covers only the scheduling, so the 50 ms work runs later and ran.Wait allows 5 s
                // for it.
                Task.Run(() => new Mars.inPhoto.Core.Concurrency.ControlScheduler(control).Schedule(TimeSpan.FromMilliseconds(50), ran.Set)).Wait();

                Assert.True(ran.Wait(TimeSpan.FromSeconds(5)));
            }
        }

        [Fact]
        public void SecondStartHandsItsCommandLineToTheRunningInstance()
        {
            var running = new Handler();
            // A fresh GUID per run keeps this product name from meeting another running instance
            // or an earlier run.
            var product = "inPhoto Test " + Guid.NewGuid().ToString("N");
            var first = new InphotoMessenger(product, running);
            Assert.False(first.IsSecondaryInstance());
            var second = new InphotoMessenger(product, new Handler());
            // sent while the running instance does not listen yet: the second start tries again
            var sent = Task.Run(() => second.SendCommandLine(new CommandLineParameters { Profile = "Studio", WindowMode = WindowMode.Window }));
            Thread.Sleep(700);
            first.Start();
            try
            {
                Assert.True(second.IsSecondaryInstance());
                sent.Wait();

                var watch = Stopwatch.StartNew();
                // Pumps messages on this thread until the handler has a command line or 10 s pass;
                // if none arrived, Received stays null and the next line throws.
                while (running.Received == null && watch.ElapsedMilliseconds < 10000)
                {
                    Application.DoEvents();
                }

                Assert.Equal("Studio", running.Received.CmdLine.Profile);
                Assert.Equal(WindowMode.Window, running.Received.CmdLine.WindowMode);
            }
            finally
            {
                // Stop runs even when an assertion fails, so the listener does not outlive the
                // test.
                first.Stop();
            }
        }
    }
}
