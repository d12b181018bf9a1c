/*
 * Drives the running terminal through its menus and checks four areas: desktop tabs, workspace
 * files, the colour style, the language and the log window. Each test clicks a menu item by name,
 * waits with t.Until for the interface to reach the expected state, and reads or changes controls
 * inside t.Ui. Every test acts on one terminal instance shared by the test collection. For that
 * reason, tests that add desktops or change the last workspace, style or language undo those
 * changes in a finally block, so later tests find the terminal as before. Helpers find open forms
 * by type name, walk control trees and fill in the file dialogs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Properties;
using Xunit;

namespace SmartX.Tests
{
    /// <summary>J4 desktops, J5 workspaces, J6 style and language, J7 the log window.</summary>
    [Collection(TerminalCollection.Name)]
    public class WindowTests
    {
        /// <summary>
        /// The terminal handed in by the collection, so every test in the class acts on the same
        /// instance.
        /// </summary>
        private readonly Terminal t;

        public WindowTests(Terminal terminal) { t = terminal; }

        private NTabControl Tabs => t.Main.DockTabControl;

        /// <summary>
        /// Each desktop tab holds its dock panel as its first control; the cast throws if a tab's
        /// first control is anything else.
        /// </summary>
        private DockPanel PanelOf(int tab) => (DockPanel)Tabs.TabPages[tab].Controls[0];

        private Form OpenForm(string typeName)
        {
            // Forms are matched by type name, so dialogs can be found without referencing their
            // types; if several match, the first visible one in open-forms order is returned.
            t.Until(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == typeName && f.Visible), typeName);
            return t.Ui(() => Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == typeName && f.Visible));
        }

        [Fact]
        public void Desktops_AddGivesItsOwnPanelAndSelectsIt_FloatingWindowsFollow_RenameAndDelete()
        {
            // Selecting the first desktop makes both quotes windows open on panel 0.
            t.Ui(() => Tabs.SelectedIndex = 0);
            var count = t.Ui(() => Tabs.TabPages.Count);
            t.Click("mnuQuotes");
            t.Until(() => PanelOf(0).Contents.Any(c => c.DockHandler.DockState == DockState.Float), "a floating quotes window");
            // The last floating content is taken to be the quotes window just opened.
            var quotes = t.Ui(() => PanelOf(0).Contents.Last(c => c.DockHandler.DockState == DockState.Float));
            t.Click("mnuQuotes");
            t.Until(() => PanelOf(0).Contents.Count(c => c.DockHandler.DockState == DockState.Float) == 2, "a second floating quotes window");
            var second = t.Ui(() => PanelOf(0).Contents.Last(c => c.DockHandler.DockState == DockState.Float));
            // Each floating window keeps its own place and size when it follows the desktop.
            Func<System.Drawing.Rectangle[]> places = () => t.Ui(() => new[] { quotes, second }.Select(c => ((Form)c).ParentForm.Bounds).ToArray());
            // The two windows must start at different bounds, otherwise the later equality check
            // could not show that each kept its own.
            var placed = places();
            Assert.NotEqual(placed[0], placed[1]);

            // Adding a desktop is expected to append one tab, select it, and carry the floating
            // windows over to the new tab's panel.
            t.Click("mnuToolBarsTabAdd");
            t.Until(() => Tabs.TabPages.Count == count + 1, "the new desktop");
            t.Ui(() =>
            {
                var added = Tabs.SelectedIndex;
                Assert.Equal(count, added);
                // Default names count tabs from 1, so with count = 1 the new tab is index 1, named
                // "Рабочий стол 2".
                Assert.Equal("Рабочий стол " + (count + 1), Tabs.TabPages[added].Text);
                Assert.NotSame(PanelOf(0), PanelOf(added));
                Assert.Same(PanelOf(added), quotes.DockHandler.DockPanel);
                // Going back to desktop 0 must pull the floating window back, and the new desktop
                // is reselected so the rename and delete below act on it.
                Tabs.SelectedIndex = 0;
                Assert.Same(PanelOf(0), quotes.DockHandler.DockPanel);
                Tabs.SelectedIndex = added;
            });
            Assert.Equal(placed, places());
            // The window is 10 x 32 px larger than its content, as the terminal sizes it; a click on the "x" of its
            // title strip closes it.
            var frame = t.Ui(() => ((Form)second).ParentForm);
            t.Ui(() =>
            {
                Assert.Equal(new System.Drawing.Size(10, 32), frame.Size - ((Form)second).Size);
                // The close "x" is drawn on the strip rather than being a control of its own, so a
                // click is sent at a point on the strip.
                var strip = All(frame).Single(c => c.GetType().Name == "PaneStrip");
                // The message parameter holds y in the high word and x in the low word: for a
                // 200-px strip, x = 189 and y = 11, giving 11 × 65536 + 189 = 721085, 11 px in
                // from the right edge.
                var x = (IntPtr)((11 << 16) | (strip.Width - 11));
                // WndProc is protected, so reflection delivers the raw mouse messages; wParam 1
                // marks the left button as held.
                var wndProc = typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                foreach (var message in new[] { 0x201, 0x202 }) // left button down and up
                    wndProc.Invoke(strip, new object[] { Message.Create(strip.Handle, message, (IntPtr)1, x) });
            });
            // Both the frame and the content's own form must be disposed for the window to count
            // as closed.
            t.Until(() => frame.IsDisposed && second.DockHandler.Form.IsDisposed, "the closed floating window");

            t.Click("mnuToolBarsTabRename");
            // Rename opens a string-value dialog; its text box is filled and OK pressed on the UI
            // thread.
            var rename = OpenForm("frmStringValue");
            t.Ui(() =>
            {
                Terminal.Get<NTextBox>(rename, "npd_value").Text = "Акции";
                Terminal.Get<NButton>(rename, "btnOK").PerformClick();
            });
            t.Until(() => Tabs.TabPages[count].Text == "Акции", "the renamed desktop");

            t.Click("mnuToolBarsTabDel");
            // CloseMessageBox answers the confirmation and gives back its text; Cancel must leave
            // the tab count unchanged.
            Assert.Equal("Удалить рабочий стол'Акции' ?", t.CloseMessageBox(DialogResult.Cancel));
            Assert.Equal(count + 1, t.Ui(() => Tabs.TabPages.Count));
            t.Click("mnuToolBarsTabDel");
            t.CloseMessageBox(DialogResult.OK);
            t.Until(() => Tabs.TabPages.Count == count, "the deleted desktop");
            // After the delete, selection falls back to the first desktop and the first quotes
            // window has followed it there; closing it leaves panel 0 as the test found it.
            t.Ui(() =>
            {
                Assert.Equal(0, Tabs.SelectedIndex);
                Assert.Same(PanelOf(0), quotes.DockHandler.DockPanel);
                quotes.DockHandler.Close();
            });
        }

        /// <summary>Types the file name into the open or save dialog and presses its button.</summary>
        private void FileDialog(string title, string file)
        {
            t.Until(() => Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.Text == title), "the " + title + " dialog");
            t.Ui(() =>
            {
                // The editable combo box is the file-name field; the button is matched by the
                // dialog caption with "&" removed, so "&Save" matches "Save".
                var all = All(Application.OpenForms.Cast<Form>().First(f => f.Visible && f.Text == title)).ToList();
                all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                all.OfType<Button>().First(b => b.Text.Replace("&", "") == title).PerformClick();
            });
        }

        /// <summary>
        /// Yields each child, then that child's descendants, recursively, so every nested control
        /// is reached.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>A window that objects to a mass close, with the reason given (empty: none).</summary>
        internal sealed class Objecting : DockContent
        {
            /// <summary>
            /// Mass close always cancels and reports this reason, so each such window shows up in
            /// the closing dialog.
            /// </summary>
            public string Reason;
            public override void AskForClose(BeforeCloseEventArgs e)
            {
                e.Cancel = true;
                e.Message = Reason;
            }
        }

        [Fact]
        public void Workspace_SaveAsSaveNewAndLoad_RoundTripTheDesktopsAndWindows()
        {
            var file = Path.Combine(Terminal.Home, "round-trip.workspace");
            // The last-workspace setting is stored so the finally block can put it back after Save
            // as and New change it.
            var last = Settings.Default.LastWorkspace;
            try
            {
                t.Click("mnuToolBarsTabAdd");
                // At least two desktops, since an earlier test may already have left more than
                // one.
                t.Until(() => Tabs.TabPages.Count >= 2, "a second desktop");
                // Tab names and per-desktop window counts are captured to compare against the
                // workspace after loading.
                var desktops = t.Ui(() => Enumerable.Range(0, Tabs.TabPages.Count).Select(i => Tabs.TabPages[i].Text).ToList());
                var windows = t.Ui(() => Enumerable.Range(0, Tabs.TabPages.Count).Select(i => PanelOf(i).Contents.Count).ToList());
                // File > Save as, naming the file in the save dialog; File > Save then writes to it again.
                t.Click("mnuFileSaveAs");
                FileDialog("Save", file);
                t.Until(() => File.Exists(file), "the workspace file");
                Assert.Equal(file, Settings.Default.LastWorkspace);
                // Deleting the file lets the next wait prove that File > Save writes to the same
                // path again.
                File.Delete(file);
                t.Click("mnuFileSave");
                t.Until(() => File.Exists(file), "the workspace saved again");
                Assert.Contains("SmartX " , t.Ui(() => t.Main.Text));
                // The main window title carries the program name and ends with the saved path.
                Assert.EndsWith(file, t.Ui(() => t.Main.Text));

                // Two windows object to closing: File > New lists one group each; Cancel keeps everything, OK closes anyway.
                var objecting = t.Ui(() => new[] { "Есть несохраненные линии", "" }.Select(reason =>
                {
                    // Both windows share a title, one with a reason and one with an empty reason,
                    // to test how an empty reason is listed.
                    var window = new Objecting { Text = "График SBER", Reason = reason };
                    window.Show(PanelOf(Tabs.SelectedIndex));
                    return window;
                }).ToList());
                // Cancel comes first, so the OK pass still finds both objecting windows open.
                foreach (var answer in new[] { "btnCancel", "btnOk" })
                {
                    t.Click("mnuNewWorkspace");
                    var dialog = OpenForm("frmAskForClosing");
                    t.Ui(() =>
                    {
                        var list = Terminal.Get<ListView>(dialog, "nListView1");
                        Assert.Equal(new[] { "График SBER", "График SBER" }, list.Groups.Cast<ListViewGroup>().Select(g => g.Header));
                        // An empty reason is shown as "Описание отсутствует" rather than as a
                        // blank row.
                        Assert.Equal(new[] { "Есть несохраненные линии", "Описание отсутствует" },
                            list.Groups.Cast<ListViewGroup>().Select(g => g.Items.Cast<ListViewItem>().Single().Text));
                        Terminal.Get<NButton>(dialog, answer).PerformClick();
                    });
                    t.Until(() => !dialog.Visible, "the confirmation to close");
                    if (answer == "btnCancel")
                        Assert.Equal(desktops.Count, t.Ui(() => Tabs.TabPages.Count));
                }
                // After OK, the new workspace has a single desktop holding only the data window,
                // and no last workspace is set.
                t.Until(() => Tabs.TabPages.Count == 1, "the new workspace");
                Assert.All(objecting, w => Assert.True(t.Ui(() => w.IsDisposed || !w.Visible)));
                t.Ui(() =>
                {
                    Assert.Equal("Рабочий стол 1", Tabs.TabPages[0].Text);
                    Assert.Equal(new[] { "ctlData" }, PanelOf(0).Contents.Select(c => c.GetType().Name));
                    Assert.Null(Settings.Default.LastWorkspace);
                });

                // File > Load, choosing the file in the open dialog.
                t.Click("mnuFileLoad");
                FileDialog("Open", file);
                // Loading must restore the tab count; the names and window counts are then
                // compared with those captured before saving.
                t.Until(() => Tabs.TabPages.Count == desktops.Count, "the loaded desktops");
                t.Ui(() =>
                {
                    Assert.Equal(desktops, Enumerable.Range(0, Tabs.TabPages.Count).Select(i => Tabs.TabPages[i].Text));
                    Assert.Equal(windows, Enumerable.Range(0, Tabs.TabPages.Count).Select(i => PanelOf(i).Contents.Count));
                });
            }
            finally
            {
                // Deletes from the last tab downward until one remains, confirming each delete and
                // pausing briefly between them.
                while (t.Ui(() => Tabs.TabPages.Count) > 1)
                {
                    t.Ui(() => Tabs.SelectedIndex = Tabs.TabPages.Count - 1);
                    t.Click("mnuToolBarsTabDel");
                    t.CloseMessageBox(DialogResult.OK);
                    Thread.Sleep(100);
                }
                Settings.Default.LastWorkspace = last;
            }
        }

        [Fact]
        public void Style_EachMenuItemSetsTheSchemeAndChecksItself()
        {
            var before = Settings.Default.Style;
            try
            {
                // Each entry pairs a menu item with the Style setting string it stores and the
                // palette scheme it should apply.
                foreach (var (item, style, scheme) in new[]
                {
                    ("mnuLonghornBlack", "Longhorn", ColorScheme.Longhorn), ("mnuOfficeBlue", "Office2007Blue", ColorScheme.Office2007Blue),
                    ("mnuWindowsVista", "WindowsVista", ColorScheme.WindowsVista), ("mnuOfficeSilver", "Office2007Silver", ColorScheme.Office2007Silver)
                })
                {
                    t.Click(item);
                    t.Until(() => Settings.Default.Style == style, style);
                    t.Ui(() =>
                    {
                        Assert.True(Terminal.Get<ToolStripMenuItem>(t.Main, item).Checked, item);
                        // Exactly one of the four style items may be checked at a time.
                        Assert.Equal(1, new[] { "mnuLonghornBlack", "mnuOfficeBlue", "mnuWindowsVista", "mnuOfficeSilver" }
                            .Count(i => Terminal.Get<ToolStripMenuItem>(t.Main, i).Checked));
                        Assert.Equal(scheme, NUIManager.Palette.Scheme);
                    // The windows take the scheme's colours at once.
                    Assert.Equal(scheme, SmartX.Common.ColorThemeManager.CurrentColorScheme);
                    // The Black style's tables have dark cells (the dark scheme goes by several names in the code).
                    Assert.Equal(scheme == ColorScheme.Longhorn, SmartX.Common.ColorThemeManager.BackColor.GetBrightness() < 0.5f);
                        // The menu's text colour must follow the palette's control text colour.
                        Assert.Equal(NUIManager.Palette.ControlText, t.Main.m_MainMenu.Items[0].ForeColor);
                    });
                }
            }
            finally
            {
                Settings.Default.Style = before;
                // UpdateStyle is called after restoring the setting so the restored style is
                // actually applied to the windows.
                t.Ui(() => t.Main.UpdateStyle());
            }
        }

        [Fact]
        public void Language_TheShippedEnglishRelabelsTheMenu_RussianBringsItBack()
        {
            // The program reads the *.lng files beside it; the test host runs from elsewhere, so they are
            // read from the build output the program's files are copied to.
            if (PelraTro.Lang.LangLoader.LanguagesCount == 0)
                PelraTro.Lang.LangLoader.LoadLangDictionary(AppDomain.CurrentDomain.BaseDirectory);
            // Single asserts that exactly one language file was loaded; it must be English with id
            // 1.
            var english = PelraTro.Lang.LangLoader.Languages.Single();
            Assert.Equal((1, "en-US", "English"), (english.LangId, english.Culture, english.DisplayName));
            // The languages menu is fetched up front so the finally block can click its first
            // item, which is expected to restore Russian with LangId 0.
            var languages = t.Ui(() => Terminal.Get<ToolStripMenuItem>(t.Main, "mnuSwithCulture"));
            try
            {
                t.Post(() => L.SetLanguage(english.LangId));
                // The switch is confirmed by waiting for the first menu caption to read "File".
                t.Until(() => t.Main.m_MainMenu.Items[0].Text == "File", "the English menu");
                Assert.Equal(new[] { "File", "View", "Account", "Chart", "Settings", "Plug-ins", "Help" },
                    t.Ui(() => t.Main.m_MainMenu.Items.Cast<ToolStripItem>().Take(7).Select(i => i.Text)));
                Assert.Equal(1, Settings.Default.LangId);
                // The quotes window's title and the log window's column headers too.
                Assert.Equal("Quotes", t.Ui(() => t.Main.QuoteTable.Text));
                Assert.Equal(new[] { "Time", "Message" }, t.Ui(() => Terminal.Get<ctlLogView>(t.Main, "logView").OutputWindow1.m_ListAlerts.Columns
                    .Cast<ColumnHeader>().Select(c => c.Text)));
            }
            finally
            {
                t.Post(() => languages.DropDownItems[0].PerformClick());
                t.Until(() => t.Main.m_MainMenu.Items[0].Text == "Файл", "the Russian menu");
                Assert.Equal(0, Settings.Default.LangId);
            }
        }

        [Fact]
        public void LogWindow_AddsARowWithIconAndTime_AlsoFromAnotherThread()
        {
            var list = t.Ui(() => Terminal.Get<ctlLogView>(t.Main, "logView").OutputWindow1.m_ListAlerts);
            // Existing lines are counted so the two new rows can be found by skipping past them.
            var before = t.LogLines().Count;
            // One message is sent from the UI thread with an empty time, the other from a worker
            // thread with an explicit time.
            t.Ui(() => t.Main.ShowAlertMessage("первое", OutputIcon.Warning, ""));
            var worker = new Thread(() => Program.ShowAlertMessage("второе", OutputIcon.Info, "12:34:56"));
            worker.Start();
            // Join makes sure the worker's call has returned before the wait for rows begins.
            worker.Join();
            t.Until(() => t.LogLines().Count == before + 2, "two rows");
            Assert.Equal(new[] { "первое", "второе" }, t.LogLines().Skip(before));
            t.Ui(() =>
            {
                // Rows are ordered by the time stored in their Tag, so the check does not depend
                // on the list's display order.
                var rows = list.Items.Cast<ListViewItem>().OrderBy(i => (DateTime)i.Tag).Skip(before).ToList();
                Assert.Equal((int)OutputIcon.Warning, rows[0].ImageIndex);
                // An empty time argument must give a row stamped with the current time in the form
                // hh:mm:ss.
                Assert.Matches(@"^\d\d:\d\d:\d\d$", rows[0].Text);
                Assert.Equal((int)OutputIcon.Info, rows[1].ImageIndex);
                Assert.Equal("12:34:56", rows[1].Text);
            });
        }
    }
}
