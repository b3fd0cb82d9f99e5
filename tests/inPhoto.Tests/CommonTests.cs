/*
 * Covers shared UI and infrastructure pieces. MenuItemAdapter builds both tool strip and context
 * menus, and CommandsPanel stacks buttons whose visibility follows a setting. LiveViewSurface fits
 * frames and disposes the one it replaces. ErrorReport gathers product, system, config and log
 * details, and Updater performs a version check limited, at start, by a last-check time in the
 * application's registry key.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Controls;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.Common.Updates;
using Mars.inPhoto.Core.Controls;
using Xunit;

namespace inPhoto.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// A one-setting class, defaulting to True, that a command button's visibility is bound to.
        /// </summary>
        public sealed class ButtonSettings : ApplicationSettingsBase
        {
            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool ShowFirst
            {
                get { return (bool)this["ShowFirst"]; }
                set { this["ShowFirst"] = value; }
            }
        }

        [Fact]
        public void MenuItemsAddedLaterReachTheMenuStripAndTheContextMenuClicksTheSameItem()
        {
            object sender = null;
            // The click callback records its sender, so the test can tell which menu object
            // reports a click.
            var timer2 = new MenuItemAdapter("2 sec", onClick: (s, e) => sender = s) { Tag = 2 };
            var menu = new MenuItemAdapter("Timer") { Items = { timer2 } };
            // The strip is built before Off and the separator are added; calling GetToolStripItem
            // again must bring them into that same strip object.
            var strip = (ToolStripMenuItem)menu.GetToolStripItem();

            menu.Items.Insert(0, new MenuItemAdapter("Off"));
            menu.Items.Add(new MenuItemSeparator());
            menu.GetToolStripItem();
            // A separator's Text is null, hence the ?? "" when comparing.
            Assert.Equal(new[] { "Off", "2 sec", "" }, strip.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text ?? ""));
            Assert.IsType<ToolStripSeparator>(strip.DropDownItems[2]);

            var contextItem = menu.GetMenuItem();
            // In the context menu the separator appears as an item whose text is a dash.
            Assert.Equal("-", contextItem.MenuItems[2].Text);
            timer2.Checked = true;
            // Checking the adapter must show on the context menu item built from it.
            Assert.True(contextItem.MenuItems[1].Checked);
            contextItem.MenuItems[1].PerformClick();
            // A click from the context menu must pass the adapter's tool strip item as sender, so
            // one handler serves both menus.
            Assert.Same(timer2, menu.Items.Find(c => c.GetToolStripItem() == sender));
        }

        [Fact]
        public void CommandButtonsFollowTheirSettingAndStackFromTheTop()
        {
            var settings = new ButtonSettings();
            using (var form = new Form())
            {
                var panel = new CommandsPanel { Dock = DockStyle.Fill, Parent = form };
                CommandLink first = null, second = null;
                // The callback binds Visible to ShowFirst and repositions the panel whenever that
                // visibility changes.
                panel.AddPanelButton("First", null, b =>
                {
                    first = b;
                    b.AddBinding(c => c.Visible, settings, s => s.ShowFirst);
                    b.VisibleChanged += (s, e) => panel.RepositionButtons();
                });
                panel.AddPanelButton("Second", null, b => second = b);
                var top = first.Top;
                Assert.True(second.Top > top);

                // Hiding First must move Second up to the top First held.
                settings.ShowFirst = false;
                Assert.False(first.Shown);
                Assert.Equal(top, second.Top);

                // With Second hidden while First comes back, showing Second afterwards must
                // restore the original order.
                panel.HideButtons(new[] { second });
                settings.ShowFirst = true;
                panel.ShowButtons(new[] { second });
                Assert.Equal(top, first.Top);
                Assert.True(second.Top > top);
            }
        }

        [Fact]
        public void LiveViewFitsTheFrameKeepingItsProportionsAndDisposesThePreviousOne()
        {
            using (var surface = new LiveViewSurface { Size = new Size(800, 400) })
            {
                var first = new Bitmap(400, 300);
                surface.Image = first;
                // A 400 by 300 frame in an 800 by 400 surface is limited by height: the scale is
                // 400/300, so the width is 533, centred at (800 − 533) / 2 = 133.
                Assert.Equal(new Rectangle(133, 0, 533, 400), surface.GetPictureBounds());

                surface.Image = new Bitmap(400, 300);
                // Reading Width from a disposed Bitmap throws ArgumentException, which shows that
                // the surface disposed the first image.
                Assert.Throws<ArgumentException>(() => first.Width);
            }
        }

        [Fact]
        public void ErrorReportHoldsTheProductTheSystemTheConfigFilesAndTheLogTail()
        {
            Log.Init();
            for (var i = 0; i <= ErrorReport.LogLines; i++)
            {
                Log.Info("report line " + i + ";");
            }

            var config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration/>");
            var text = new ErrorReport("inPhoto ID", "DEMO ", null, new[] { config }, null, false).GetTextReport();
            // The file is deleted after the report is built; the report must already hold both its
            // path and its content.
            File.Delete(config);

            Assert.Contains("Product: inPhoto ID", text);
            Assert.Contains("Version: " + AppInfo.Version, text);
            Assert.Contains("Serial number: DEMO", text);
            Assert.Contains("Runtime: ", text);
            Assert.Contains(config, text);
            Assert.Contains("<configuration/>", text);
            Assert.Contains("report line " + ErrorReport.LogLines + ";", text);
            Assert.DoesNotContain("report line 0;", text);
        }

        [Fact]
        public void UpdateCheckAnswersFromTheMenuButSpeaksAtStartOnlyOfANewerVersionOnceADay()
        {
            var versionFile = Path.GetTempFileName();
            // Clearing the last-check time lets the first check at start go ahead.
            ForgetLastCheck();

            try
            {
                // The file has a comment line and then the running version: the menu check reports
                // the latest version, and the check at start stays silent.
                File.WriteAllText(versionFile, "# update server\n" + AppInfo.Version + "\n");
                Assert.Contains("latest version", Updater.GetUpdateMessage(false, versionFile));
                Assert.Null(Updater.GetUpdateMessage(true, versionFile));

                File.WriteAllText(versionFile, "99.1.0");
                // A newer version is found, but the check at start stays silent because a check
                // was recorded moments ago; the menu check reports it, and the check at start does
                // too once the record is cleared.
                Assert.Null(Updater.GetUpdateMessage(true, versionFile));
                Assert.Contains("99.1.0", Updater.GetUpdateMessage(false, versionFile));
                ForgetLastCheck();
                Assert.Contains("99.1.0", Updater.GetUpdateMessage(true, versionFile));

                ForgetLastCheck();
                // A missing version file gives no message at start, while the menu check reports
                // that it cannot check.
                Assert.Null(Updater.GetUpdateMessage(true, versionFile + ".missing"));
                Assert.StartsWith("Cannot check", Updater.GetUpdateMessage(false, versionFile + ".missing"));
            }
            finally
            {
                File.Delete(versionFile);
                ForgetLastCheck();
            }
        }

        private static void ForgetLastCheck()
        {
            using (var key = AppInfo.OpenAppRegKey())
            {
                // Passing false means no exception is thrown when the value is absent.
                key.DeleteValue("LastUpdateCheck", false);
            }
        }
    }
}
