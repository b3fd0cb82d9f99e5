/*
 * Builds and shows a modal options dialog from the option pages. On every show, pages come fresh
 * from the factory, plus any added by IncludePage. They are filtered by OnlyPages and ExcludePages
 * and sorted by Index. The dialog loads every page from the settings and switches pages through a
 * list. It blocks OK while any page reports an error. On OK it saves all pages and both settings
 * stores, then shows the pages' restart notes together.
 */
namespace Mars.inPhoto.Core.Options
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Reactive.Concurrency;
    using System.Windows.Forms;
    using Mars.Common.Options;
    using Mars.inPhoto.Core.Concurrency;
    using Mars.inPhoto.Core.Properties;

    /// <summary>
    /// The options dialog over the registered option pages.
    /// </summary>
    public class OptionsService : IOptionsService
    {
        private readonly Func<IEnumerable<IOptionPage>> pagesFactory;
        private readonly IScheduler uiScheduler;
        /// <summary>
        /// Pages added here are appended to the factory's pages each time the dialog is built, and
        /// they pass through the same filters.
        /// </summary>
        private readonly List<IOptionPage> includedPages = new List<IOptionPage>();
        private readonly List<Predicate<IOptionPage>> excluded = new List<Predicate<IOptionPage>>();
        /// <summary>
        /// Only one OnlyPages filter is kept, and a later call replaces the earlier one.
        /// ExcludePages filters add up, and a page matching any of them is removed.
        /// </summary>
        private Predicate<IOptionPage> only = p => true;

        public OptionsService(Func<IEnumerable<IOptionPage>> pagesFactory, IScheduler uiScheduler)
        {
            this.pagesFactory = pagesFactory;
            this.uiScheduler = uiScheduler;
        }

        public void IncludePage(IOptionPage page)
        {
            includedPages.Add(page);
        }

        public void ExcludePages(Predicate<IOptionPage> predicate)
        {
            excluded.Add(predicate);
        }

        public void OnlyPages(Predicate<IOptionPage> predicate)
        {
            only = predicate;
        }

        public bool Show()
        {
            var result = false;
            // result is read after ScheduleAndWait returns, so the value set inside the lambda, on
            // the UI scheduler, is what Show returns.
            uiScheduler.ScheduleAndWait(() => result = ShowDialog());
            return result;
        }

        internal IOptionPage[] GetPages()
        {
            // The factory is called anew on each show, so each dialog works with whatever page
            // objects the factory returns at that moment.
            return pagesFactory().Concat(includedPages)
                .Where(p => only(p) && !excluded.Any(e => e(p)))
                .OrderBy(p => p.Index)
                .ToArray();
        }

        private bool ShowDialog()
        {
            var pages = GetPages();
            // Max throws on an empty list, so at least one page must pass the filters. The host
            // takes the largest width and the largest height separately; for example, pages of
            // 392x345 and 300x400 give a 392x400 host.
            var pageSize = new Size(pages.Max(p => p.Control.Width), pages.Max(p => p.Control.Height));
            var list = new ListBox { Location = new Point(12, 12), Size = new Size(140, pageSize.Height), IntegralHeight = false };
            var host = new Panel { Location = new Point(160, 12), Size = pageSize };
            // Buttons sit 20 pixels below the host. OK and Cancel are aligned to the host's right
            // edge with 6 pixels between them: 156 = 75 + 6 + 75.
            var top = pageSize.Height + 20;
            var right = host.Right;
            var reset = new Button { Text = "Reset", Location = new Point(12, top), Size = new Size(75, 23) };
            var ok = new Button { Text = "OK", Location = new Point(right - 156, top), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Location = new Point(right - 75, top), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            using (var form = new Form
            {
                Text = Resources.Main_MenuOptions.TrimEnd('.'),
                ClientSize = new Size(right + 12, top + 35),
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterParent,
                AcceptButton = ok,
                CancelButton = cancel
            })
            {
                form.Controls.AddRange(new Control[] { list, host, reset, ok, cancel });
                foreach (var page in pages)
                {
                    page.LoadFromSettings();
                    // Each page is placed at the host's top-left corner and hidden; the list
                    // selection then makes exactly one page visible.
                    page.Control.Location = Point.Empty;
                    page.Control.Visible = false;
                    host.Controls.Add(page.Control);
                    list.Items.Add(page.Caption);
                }

                list.SelectedIndexChanged += (s, e) =>
                {
                    for (var i = 0; i < pages.Length; i++)
                    {
                        pages[i].Control.Visible = i == list.SelectedIndex;
                    }
                };
                // Setting index 0 raises SelectedIndexChanged, which shows the first page. This
                // only works because the handler is attached above.
                list.SelectedIndex = 0;
                // Reset acts only on the visible page and only on its controls, so Cancel still
                // discards it.
                reset.Click += (s, e) => pages[list.SelectedIndex].Reset();
                form.FormClosing += (s, e) =>
                {
                    // Only an OK close is validated; Cancel or the window's close box closes
                    // without checks.
                    if (form.DialogResult != DialogResult.OK)
                    {
                        return;
                    }

                    // The first page with an error, in Index order, is selected and its error is
                    // shown. Setting e.Cancel keeps the dialog open for correction.
                    var wrong = pages.FirstOrDefault(p => !string.IsNullOrEmpty(p.ErrorText));
                    if (wrong != null)
                    {
                        list.SelectedIndex = Array.IndexOf(pages, wrong);
                        MessageBox.Show(form, wrong.ErrorText, Resources.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                    }
                };

                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                foreach (var page in pages)
                {
                    page.SaveToSettings();
                }

                // Settings are persisted only after every page has written its values. Both the
                // core Settings and the ImageProcessorModule settings are saved.
                Settings.Default.Save();
                ImageProcessorModule.Properties.Settings.Default.Save();

                // Restart notes from all pages are joined one per line, and empty notes are
                // dropped; with no notes, no message box appears.
                var restart = string.Join(Environment.NewLine, pages.Select(p => p.ApplyAfterRestartText).Where(t => !string.IsNullOrEmpty(t)));
                if (restart.Length > 0)
                {
                    MessageBox.Show(form, restart, Resources.Common_Info, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                return true;
            }
        }
    }
}
