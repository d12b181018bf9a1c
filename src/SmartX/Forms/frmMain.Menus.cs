/*
 * Routes the main form's menu and toolbar commands: chart tool enabling, file dialogs, print and
 * export for the active chart, help and about, colour styles, the workspace menu, sound playback,
 * trading panels and desktop tabs. A style command writes a style name into settings and calls
 * UpdateStyle, which reads it back, sets the palette and menu check, then recolours the control
 * tree. Each desktop tab page is expected to hold a DockPanel as its first control; AddNewTab
 * builds pages that way, and OpenUrl, Float_replace and DeleteTab cast to it. Workspace menu items
 * carry their workspace name in Tag, and clicking one loads that name.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using SmartX.Controls;
using SmartX.Controls.BranoRel;
using SmartX.Forms.Helpers;
using PelraTro;
using PelraTro.Lang;
using Nevron.UI.WinForm.Controls;
using PelviZa;
using SmartX.Controls.TableControl;
using SmartX.Common;
using SmartX.Controls.Docking;
using SmartAssembly.Attributes;
using SmartX.Properties;

namespace SmartX.Forms
{
    partial class frmMain : TerminalForm
    {
        /// <summary>
        /// Turns every item of both chart toolbars and every Chart menu item on or off, except the
        /// create command and separators, which keep their state whatever enable is. The work runs
        /// inside lock (locker), so it is serialized with other code that takes the same lock.
        /// </summary>
        internal void SetControlsEnabled(bool enable)
        {
            lock (locker)
            {
                //Tools. Главное меню
                for (int i = 0; i < m_ToolsChart.Items.Count; i++)
                {
                    m_ToolsChart.Items[i].Enabled = enable;
                }

                for (int i = 0; i < m_ToolsChartObjects.Items.Count; i++)
                {
                    m_ToolsChartObjects.Items[i].Enabled = enable;
                }

                //Chart
                for (int i = 0; i < mnuChart.DropDownItems.Count; i++)
                {
                    var menuItem = mnuChart.DropDownItems[i];

                    if (menuItem != mnuChartCreate && !(menuItem is ToolStripSeparator))
                    {
                        menuItem.Enabled = enable;
                    }
                }
            }
        }

        /// <summary>
        /// Shows a modal open dialog and returns the chosen path, or null on cancel. A null or
        /// empty filter falls back to the .icx chart filter, and an empty directory leaves the
        /// start folder to the dialog. CheckFileExists means only existing files can be returned.
        /// </summary>
        private static string OpenDialog(string filter, string directory)
        {
            var myStream = new OpenFileDialog
                {
                    Filter = string.IsNullOrEmpty(filter) ? "Stock Chart Files|*.icx" : filter,
                    Title = "Open",
                    CheckFileExists = true
                };


            if (!string.IsNullOrEmpty(directory))
            {
                myStream.InitialDirectory = directory;
            }

            if (myStream.ShowDialog() == DialogResult.OK)
            {
                return myStream.FileName;
            }

            return null;
        }

        /// <summary>
        /// Works like OpenDialog but for saving: it always starts on the desktop, does not require
        /// the file to exist, and returns the chosen path or null on cancel.
        /// </summary>
        private static string SaveDialog(string filter)
        {
            var myStream = new SaveFileDialog
                {
                    Filter = string.IsNullOrEmpty(filter) ? "Stock Chart Files|*.icx" : filter,
                    Title = "Save",
                    CheckFileExists = false,
                    InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)
                };


            if (myStream.ShowDialog() == DialogResult.OK)
            {
                return myStream.FileName;
            }

            return null;
        }


        #region Общие методы

        #region Обработка событий приложения

        #region --- Обработчики событий кнопок пунктов главного меню ---

        #region ...Пункт меню Файл... 

        #region +++ Подпункт меню Выход +++

        /// <summary>
        /// Goes through Form.Close, so the form's closing events run as for any other close.
        /// </summary>
        private void mnuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region +++ Подпункт меню Печать +++

        /// <summary>
        /// The print, image, export and Excel handlers below do nothing when no chart is active.
        /// Otherwise they pass the work to activeChart.
        /// </summary>
        private void mnuFilePrint_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;

            activeChart.PrintChart();
        }

        #endregion

        #region +++ Подпункт меню Сохранить рисунок +++

        private void mnuFileSaveImage_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;

            activeChart.SaveChartImage();
        }

        /// <summary>
        /// Toolbar print button; it behaves the same as the File &gt; Print menu item.
        /// </summary>
        private void cmdPrintChart_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;

            activeChart.PrintChart();
        }

        #endregion

        #region +++ Подпункт меню Экспорт +++

        private void mnuFileExport_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;

            activeChart.ExportToExcel();
        }

        #endregion

        #endregion

        #region ...Пункт меню Вид...

        #region +++ Подпункт меню Excel +++

        /// <summary>
        /// The View &gt; Excel item does the same as File &gt; Export.
        /// </summary>
        private void mnuExcel_Click(object sender, EventArgs e)
        {
            if (activeChart == null)
                return;

            activeChart.ExportToExcel();
        }

        #endregion

        #endregion

        #region ... Пункт меню Справка ...

        #region +++ Подпункт меню Справка +++

        private void mnuContents_Click(object sender, EventArgs e)
        {
            DisplayHelp();
        }
        /// <summary>
        /// Opens the user manual through the shell: the Russian address when LanguageId is 0, and
        /// the English one for any other id. UseShellExecute lets the URL open in the default
        /// handler instead of being started as a program.
        /// </summary>
        private static void DisplayHelp()
        {
            Process.Start(new ProcessStartInfo(LangLoader.LanguageId == 0 ? WhiteLabel.UserManualRUS_URL : WhiteLabel.UserManualENG_URL) { UseShellExecute = true });
        }

        #endregion

        #region +++ Подпункт меню О программе +++

        /// <summary>
        /// The about dialog is modal and owned by the main form.
        /// </summary>
        private void mnuAbout_Click(object sender, EventArgs e)
        {
            (new FrmHelp()).ShowDialog(this);
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Each style handler stores one of four names and calls UpdateStyle without applying the
        /// palette. A name must match a case in UpdateStyle and SetStyleMenuCheck, or it is treated
        /// as Office2007Silver.
        /// </summary>
        private void mnuAppOffice2007_Click(object sender, EventArgs e)
        {
            SmartX.Properties.Settings.Default.Style = "Office2007Blue";
            UpdateStyle();
        }

        private void mnuAppOfficeSilver_Click(object sender, EventArgs e)
        {
            SmartX.Properties.Settings.Default.Style = "Office2007Silver";
            UpdateStyle();
        }

        private void mnuVista_Click(object sender, EventArgs e)
        {
            SmartX.Properties.Settings.Default.Style = "WindowsVista";
            UpdateStyle();
        }


        private void longhornToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SmartX.Properties.Settings.Default.Style = "Longhorn";
            UpdateStyle();
        }

        #endregion

        #endregion

        /// <summary>
        /// Searches every tab's DockPanel for a ctlWeb whose Title equals title. On the first match
        /// it reloads that control from its own stored Url, not from the url argument, activates it
        /// and returns. Otherwise it creates a ctlWeb and shows it as a document in the selected
        /// tab. Example: calling with ("a", "News") and then ("b", "News") reloads "a" the second
        /// time.
        /// </summary>
        public void OpenUrl(string url, string title)
        {
            for (int i = 0; i < DockTabControl.TabPages.Count; i++)
            {
                // The cast relies on the first control of every page being its DockPanel.
                DockPanel m_DockManager = (DockPanel)DockTabControl.TabPages[i].Controls[0];
                foreach (IDockContent content in m_DockManager.Contents)
                {
                    if (!(content is ctlWeb))
                        continue;
                    if (((ctlWeb)content).Title != title)
                        continue;
                    ((ctlWeb)content).WebBrowser1.Navigate(((ctlWeb)content).Url);
                    content.DockHandler.Activate();
                    return;
                }
            }
            var ctl_web = new ctlWeb(url, title, this) { Text = title };
            int index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            DockPanel dockManager = (DockPanel)DockTabControl.TabPages[index].Controls[0];
            ctl_web.Show(dockManager, DockState.Document);
        }

        /// <summary>
        /// Toolbar counterparts of the File menu workspace items, passing the same argument pairs.
        /// </summary>
        private void cmdLoadWorkspace_Click(object sender, EventArgs e)
        {
            LoadWorkspace(false, false);
        }

        private void cmdSaveWorkspace_Click(object sender, EventArgs e)
        {

            SaveWorkspace(true, false);
        }

        /// <summary>
        /// Refreshes only the style check marks. It loads the saved style into the style field
        /// (Office2007Silver when empty), clears all four checks and checks the matching item. Any
        /// unknown name checks Silver.
        /// </summary>
        private void SetStyleMenuCheck()
        {
            style = SmartX.Properties.Settings.Default.Style;

            if (string.IsNullOrEmpty(style))
            {
                style = "Office2007Silver";
            }

            mnuOfficeBlue.Checked = false;
            mnuLonghornBlack.Checked = false;
            mnuWindowsVista.Checked = false;
            mnuOfficeSilver.Checked = false;

            switch (style)
            {
                case "Office2007Blue":
                    mnuOfficeBlue.Checked = true;
                    break;
                case "WindowsVista":
                    mnuWindowsVista.Checked = true;
                    break;
                case "Longhorn":
                    mnuLonghornBlack.Checked = true;
                    break;
                default:
                    mnuOfficeSilver.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Applies the saved style. The name picks the colour scheme, the Nevron frame and the menu
        /// check, and an empty or unknown name, such as "Foo", gets the Silver scheme and frame.
        /// The scheme is always set on the palette, but ApplyPalette runs only when IsApplyPallete
        /// is true. The style menu handlers pass false. Recolouring and repainting follow in every
        /// case.
        /// </summary>
        public void UpdateStyle(bool IsApplyPallete = false)
        {
            style = SmartX.Properties.Settings.Default.Style;

            if (string.IsNullOrEmpty(style))
            {
                style = "Office2007Silver";
            }

            mnuOfficeBlue.Checked = false;
            mnuLonghornBlack.Checked = false;
            mnuWindowsVista.Checked = false;
            mnuOfficeSilver.Checked = false;
            switch (style)
            {
                case "Office2007Blue":
                    CurrentColorScheme = ColorScheme.Office2007Blue;
                    NUIManager.SetPredefinedFrame(PredefinedFrame.Office2007Blue);
                    mnuOfficeBlue.Checked = true;
                    break;
                case "WindowsVista":
                    CurrentColorScheme = ColorScheme.WindowsVista;
                    NUIManager.SetPredefinedFrame(PredefinedFrame.WindowsVista);
                    mnuWindowsVista.Checked = true;
                    break;
                case "Longhorn":
                    CurrentColorScheme = ColorScheme.Longhorn;
                    NUIManager.SetPredefinedFrame(PredefinedFrame.Longhorn);
                    mnuLonghornBlack.Checked = true;
                    break;
                default:
                    CurrentColorScheme = ColorScheme.Office2007Silver;
                    NUIManager.SetPredefinedFrame(PredefinedFrame.Office2007Silver);
                    mnuOfficeSilver.Checked = true;
                    break;
            }

            // This is set before SetForeColors, which reads ControlText from this same palette.
            NUIManager.Palette.Scheme = CurrentColorScheme;
            if (IsApplyPallete)
            {
                NUIManager.ApplyPalette();
            }

            //Устанавливаем цвет всех контролов, присутствующих на форме.

            SetForeColors(this);
            Invalidate();
        }

        /// <summary>
        /// Walks the control tree depth first from entryControl and gives every child the palette's
        /// ControlText colour. Each call also sets the form's own ForeColor again. The items of a
        /// MenuStrip are passed on to SetMenuItemForeColor.
        /// </summary>
        private void SetForeColors(Control entryControl)
        {
            ForeColor = NUIManager.Palette.ControlText;

            foreach (Control control in entryControl.Controls)
            {
                control.ForeColor = NUIManager.Palette.ControlText;
                SetForeColors(control);
            }

            if (entryControl is MenuStrip)
            {
                foreach (var m in ((MenuStrip)entryControl).Items)
                {
                    // An item that is not a drop-down item becomes null here, and
                    // SetMenuItemForeColor returns at once for null.
                    SetMenuItemForeColor(m as ToolStripDropDownItem);
                }
            }
        }

        /// <summary>
        /// Colours a menu item and all its sub-items, recursing through DropDownItems. An item with
        /// sub-items also gets its owner's renderer for the drop-down, so submenus are drawn like
        /// the strip they hang from.
        /// </summary>
        private static void SetMenuItemForeColor(ToolStripDropDownItem entryItem)
        {
            if (entryItem == null) return;

            entryItem.ForeColor = NUIManager.Palette.ControlText;
            if (entryItem.HasDropDownItems)
                entryItem.DropDown.Renderer = entryItem.Owner.Renderer;

            foreach (var item in entryItem.DropDownItems)
                SetMenuItemForeColor(item as ToolStripDropDownItem);
        }

        /// <summary>
        /// A null or empty status shows no alert. Anything else becomes an info alert with an empty
        /// third argument.
        /// </summary>
        public void ShowStatus(string status)
        {
            if (string.IsNullOrEmpty(status))
            {
                return;
            }

            ShowAlertMessage(status, OutputIcon.Info, "");
        }


        #region Рабочие области
        private void mnuFileLoadWorkspace_Click(object sender, EventArgs e)
        {
            LoadWorkspace(false, false);
        }


        /// <summary>
        /// Rebuilds the Workspaces submenu from the saved list, with one item per name held in both
        /// Text and Tag. A null list leaves the existing items untouched. Duplicate names give
        /// duplicate items. Layout is suspended during the rebuild.
        /// </summary>
        private void UpdateWorkspacesCommand()
        {
            if (SmartX.Properties.Settings.Default.Workspaces == null) return;
            SuspendLayout();
            mnuFileWorkspaces.DropDownItems.Clear();
            foreach (string workspace in SmartX.Properties.Settings.Default.Workspaces)
            {
                ToolStripMenuItem item = new ToolStripMenuItem { Text = workspace, Tag = workspace };
                item.Click += OnWorkspaceButtonClick;
               
                mnuFileWorkspaces.DropDownItems.Add(item);
            }
            ResumeLayout(true);
        }
        /// <summary>
        /// Loads the workspace named in the clicked item's Tag. A sender that is not a menu item,
        /// or whose Tag is not a string, is ignored.
        /// </summary>
        private void OnWorkspaceButtonClick(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem == null) return;

            var name = menuItem.Tag as string;
            if (name == null) return;

                       LoadWorkspace(name, false);

        }

        private void mnuFileSaveWorkspace_Click(object sender, EventArgs e)
        {
            SaveWorkspace(true, false);
        }

       
        #endregion

        /// <summary>
        /// Waits while the worker is still playing an earlier message, pumping application events
        /// so the UI keeps running, then hands text to the worker. Any exception, including one
        /// from RunWorkerAsync, is swallowed, so that text is simply not played.
        /// </summary>
        public void Speak(string text)
        {
            try
            {
                while (BackgroundWorker1.IsBusy)
                {
                    Program.LetApplicationDoAllEvents();
                }

                BackgroundWorker1.RunWorkerAsync(text);
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Runs on the worker and splits the argument on commas. Each plain part plays
        /// Res\&lt;part&gt;.wav under the startup path. A part containing "[" loses its first and
        /// last character. If what remains has more than one character and the previous part was
        /// not "symbol", "news alert" or "trade alert", multiple.wav plays once; otherwise one wav
        /// plays per character. Example: "symbol,[AB]" plays symbol, A, B, while "price,[AB]" plays
        /// price, then multiple.
        /// </summary>
        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            //ищем в массиве что передали и Синтезируем речь сообщения
            if (e.Argument != null)
            {
                var arr_Text = e.Argument.ToString()?.Split(',');
                var cur_Text = "";
                if (arr_Text != null)
                    foreach (string cur in arr_Text)
                    {
                        //спецсимвол обозначеющий перевод строки
                        var new_Text = cur;
                        if (new_Text.IndexOf("[", StringComparison.Ordinal) != -1)
                        {
                            new_Text = new_Text.Substring(1, new_Text.Length - 2);

                            //если это група букв или цифр
                            if (new_Text.Length > 1 && cur_Text != "symbol" && cur_Text != "news alert" && cur_Text != "trade alert")
                            {
                                UnmanagedMethods.PlaySound(Application.StartupPath + "\\Res\\" + "multiple.wav");
                            }
                            else
                            {
                                //если это буква или цифра или строка, как новость
                                foreach (char ch in new_Text)
                                    UnmanagedMethods.PlaySound(Application.StartupPath + "\\Res\\" + ch.ToString() + ".wav");
                            }
                        }
                        else
                        {
                            // The previous-part test compares against the stripped text, so "[7]"
                            // is remembered as "7".
                            UnmanagedMethods.PlaySound(Application.StartupPath + "\\Res\\" + new_Text + ".wav");
                        }

                        //хранитель предыдущей группы
                        cur_Text = new_Text;
                    }

            }
        }

        /// <summary>
        /// Chooses the trading panel type from TrPanelType. "Big", empty or null gives
        /// frmTradingPanel, "Pro" gives CtlTradingPanel and "Easy" gives CtlTradingPanelLite. If
        /// the current panel is already that type, the method returns before reapplying TopMost.
        /// When the panel changes, an old panel that is a Form is closed, the new one is assigned,
        /// and then the old one is disposed. Any other setting value keeps the current panel and
        /// only reapplies TopMost.
        /// </summary>
        public void SetTradingPanel()
        {
            Form temp = null;

            switch (Properties.Settings.Default.TrPanelType)
            {
                case "Big":
                case "":
                case null:
                    if (TradingPanel is frmTradingPanel)
                    {
                        return;
                    }

                    if (TradingPanel is Form form3)
                    {
                        temp = form3;
                        temp.Close();
                    }

                    TradingPanel = new frmTradingPanel();

                    temp?.Dispose();
                    break;

                case "Pro":
                    // The Lite test makes a CtlTradingPanelLite panel get replaced, even if it
                    // also passes the CtlTradingPanel test.
                    if (TradingPanel is CtlTradingPanel && !(TradingPanel is CtlTradingPanelLite))
                    {
                        return;
                    }

                    if (TradingPanel is Form form2)
                    {
                        temp = form2;
                        temp.Close();
                    }

                    TradingPanel = new CtlTradingPanel();

                    temp?.Dispose();
                    break;

                case "Easy":
                    if (TradingPanel is CtlTradingPanelLite)
                    {
                        return;
                    }

                    if (TradingPanel is Form form1)
                    {
                        temp = form1;
                        temp.Close();
                    }

                    TradingPanel = new CtlTradingPanelLite();

                    temp?.Dispose();
                    break;
            }

            ((Form)TradingPanel).TopMost = Properties.Settings.Default.TrPanelTopMost;
        }

        /// <summary>
        /// Creates a new stop panel on every call and applies the same TopMost setting as the
        /// trading panel.
        /// </summary>
        public void SetTradingStopPanel()
        {
             TradingStopPanel = new frmTradingStopPanel();
            ((Form)TradingStopPanel).TopMost = Properties.Settings.Default.TrPanelTopMost;
        }

        /// <summary>
        /// When the panel is a Form that is hidden, it is shown either at the saved location (when
        /// TradingPanelPosition is on) or at the mouse. A minimized panel is restored, and the
        /// panel is then activated. UpdateSymbols runs even when the panel is not a Form, so
        /// TradingPanel must already be assigned.
        /// </summary>
        public void InitTradingPanel()
        {
            if (TradingPanel as Form is Form form)
            {
                if (!form.Visible)
                {
                    if (SmartX.Properties.Settings.Default.TradingPanelPosition)
                    {
                        form.Location = GetTradingPanelLocation();
                        form.Show();
                    }
                    else
                    {
                        DialogFormHelper.ShowFormOnMousePosition(form, this);
                    }
                }

                if (form.WindowState == FormWindowState.Minimized)
                {
                    form.WindowState = FormWindowState.Normal;
                }

                form.Activate();
            }

            TradingPanel.UpdateSymbols();
        }

        /// <summary>
        /// Same steps as InitTradingPanel for the stop panel. Both panels share the saved location,
        /// so they open at the same point.
        /// </summary>
        public void InitTradingStopPanel()
        {
            if (TradingStopPanel as Form is Form form)
            {
                if (!form.Visible)
                {
                    if (SmartX.Properties.Settings.Default.TradingPanelPosition)
                    {
                        form.Location = GetTradingPanelLocation();
                        form.Show();
                    }
                    else
                    {
                        DialogFormHelper.ShowFormOnMousePosition(form, this);
                    }
                }

                if (form.WindowState == FormWindowState.Minimized)
                {
                    form.WindowState = FormWindowState.Normal;
                }

                form.Activate();
            }

            TradingStopPanel.UpdateSymbols();
        }
     
        /// <summary>
        /// Returns the saved panel location, unless it lies outside the union of all screens (edges
        /// count as inside). In that case it returns a point 25 px right of and below the primary
        /// screen's top-left. Example: a saved point of (5000,100) on a single 1920x1080 screen at
        /// the origin gives (25,25).
        /// </summary>
        internal static Point GetTradingPanelLocation()
        {
            var maxBounds = GetMaxScreenBounds();
            var point = SmartX.Properties.Settings.Default.TrPanelLocation;

            if (point.X < maxBounds.Left || point.Y < maxBounds.Top || point.X > maxBounds.Right || point.Y > maxBounds.Bottom)
            {
                point = new Point(Screen.PrimaryScreen.Bounds.Left + 25, Screen.PrimaryScreen.Bounds.Top + 25);
            }
            return point;
        }

        /// <summary>
        /// Starts from (0,0)-(1024,768), so the result always covers at least that area, then
        /// widens it to each screen's bounds. Example: a 1920x1080 primary at the origin plus a
        /// 1280x1024 screen at (-1280,0) gives Rectangle(-1280,0,3200,1080).
        /// </summary>
        private static Rectangle GetMaxScreenBounds()
        {
            var left = 0;
            var right = 1024;
            var top = 0;
            var bottom = 768;

            foreach (Screen screen in Screen.AllScreens)
            {
                Rectangle bounds = screen.Bounds;
                left = Math.Min(left, bounds.Left);
                right = Math.Max(right, bounds.Right);
                top = Math.Min(top, bounds.Top);
                bottom = Math.Max(bottom, bounds.Bottom);
            }

            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Opens the existing trading panel. It does not create one.
        /// </summary>
        private void mnuAddOrder_Click(object sender, EventArgs e)
        {
            InitTradingPanel();
        }

        #region ... Перестановка окон ...

        /// <summary>
        /// Moves a floating content to the DockPanel of tab dock_index and keeps it floating. The
        /// first pass, over all tabs, finds the float window whose Tag equals the Tag of the
        /// content's parent form and records its position (200,200 when none matches). After the
        /// panel is reassigned and the state set to Float, a second pass sizes the matching windows
        /// to the content plus 10 wide and 32 high, placed at the recorded position. Example: a
        /// 300x200 content at (50,80) gets a 310x232 window at (50,80).
        /// </summary>
        public void Float_replace(IDockContent content, int dock_index)
        {
            int f_top = 200;
            int f_left = 200;
            for (int i = 0; i < DockTabControl.TabPages.Count; i++)
            {
                DockPanel m_DockManager = (DockPanel)DockTabControl.TabPages[i].Controls[0];
                foreach (FloatWindow content_float in m_DockManager.FloatWindows)
                {
                    Form cont_form = ((Form)content).ParentForm;
                    if (cont_form == null) continue;
                    // Tags are compared as objects, by reference.
                    if (cont_form.Tag == content_float.Tag)
                    {
                        f_top = content_float.Top;
                        f_left = content_float.Left;
                    }
                }
            }
            DockPanel dockManager = (DockPanel)DockTabControl.TabPages[dock_index].Controls[0];
            content.DockHandler.DockPanel = dockManager;

            // The size is read before the state change, so it reflects the content as it was.
            int __height = ((Form)content).Height + 32;
            int __width = ((Form)content).Width + 10;
            content.DockHandler.DockState = DockState.Float;
            for (int i = 0; i < DockTabControl.TabPages.Count; i++)
            {
                DockPanel m_DockManager = (DockPanel)DockTabControl.TabPages[i].Controls[0];
                foreach (FloatWindow content_float in m_DockManager.FloatWindows)
                {
                    Form cont_form = ((Form)content).ParentForm;
                    if (cont_form == null) continue;
                    if (cont_form.Tag == content_float.Tag)
                    {
                        content_float.Width = __width;
                        content_float.Height = __height;
                        content_float.Top = f_top;
                        content_float.Left = f_left;
                    }
                }
            }
            content.DockHandler.Activate();
        }
        #endregion

        #region ... Обработчики событий вкладок рабочих столов ...

        /// <summary>
        /// Tab-menu save; unlike the File and toolbar save commands, it passes true as the second
        /// argument.
        /// </summary>
        public void SaveTab(object sender, EventArgs e)
        {
            SaveWorkspace(true, true);
        }
        /// <summary>
        /// Refuses to delete the only tab. After confirmation, it walks the tab's contents from
        /// last to first. Floating windows move to another tab, ctlData, iqMessages and logView are
        /// detached, and everything else is closed. Each later page's DockPanel and text then shift
        /// one page left. Example: with tabs A,B,C, deleting B moves C's panel into page 1, removes
        /// B's panel from index 0, and drops the now empty last page, leaving A,C.
        /// </summary>
        public void DeleteTab(object sender, EventArgs e)
        {
            int selected_index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            DockPanel m_DockManager = (DockPanel)DockTabControl.TabPages[selected_index].Controls[0];
            if (DockTabControl.TabPages.Count == 1)
            {
                UnmanagedMethods.ShowMessage("Нельзя удалить единственный рабочий стол", "Ошибка",
                                                 MessageBoxButtons.OK,
                                                 MessageBoxIcon.Error);
                return;
            }
            if (UnmanagedMethods.ShowMessage(L.T("Удалить рабочий стол") + "'" + DockTabControl.TabPages[selected_index].Text + "' ?", "Внимание",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question) == DialogResult.OK)
            {

                for (int i = m_DockManager.Contents.Count - 1; i >= 0; i--)
                {
                    //находим все float-окна и перемещаем в нулевую вкладку рабочего стола
                    IDockContent content = m_DockManager.Contents[i];
                    if (m_DockManager.Contents[i].DockHandler.DockState == DockState.Float)
                    {
                        // Floating windows go to tab 0, or to tab 1 when tab 0 is being deleted;
                        // after the shift that tab becomes tab 0.
                        int index = selected_index == 0 ? 1 : 0;
                        Float_replace(content, index);
                        // If entries still remain past i after the move, i is raised so the loop's
                        // decrement lands on i again and that position is checked once more.
                        if (m_DockManager.Contents.Count > 0 && m_DockManager.Contents.Count > i + 1)
                        {
                            i++;
                        }
                    }
                    else if (content == ctlData)
                    {
                        ctlData.DockPanel = null;
                    }
                    else if (content == iqMessages)
                    {
                        iqMessages.DockPanel = null;
                    }
                    else if (content == logView)
                    {
                        logView.DockPanel = null;
                    }

                    else
                    {
                        content.DockHandler.Close();
                    }
                }
                for (int i = selected_index; i < DockTabControl.TabPages.Count - 1; i++)
                {
                    m_DockManager = (DockPanel)DockTabControl.TabPages[i + 1].Controls[0];
                    // Adding the panel to page i takes it out of page i+1. Only the deleted page
                    // keeps its own panel at index 0 beside the new one.
                    DockTabControl.TabPages[i].Controls.Add(m_DockManager);
                    DockTabControl.TabPages[i].Text = DockTabControl.TabPages[i + 1].Text;
                }
                DockTabControl.TabPages[selected_index].Controls.RemoveAt(0);
                DockTabControl.TabPages.RemoveAt(DockTabControl.TabPages.Count - 1);
                DockTabControl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Asks for a new name of up to 20 characters in a dialog at the mouse. OK applies it and
        /// cancel changes nothing. Any exception shows an error and restores the old text. The
        /// dialog is disposed afterwards.
        /// </summary>
        public void RenameTab(object sender, EventArgs e)
        {
            int selected_index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab);
            var rename_form = new frmStringValue();
            var old_text = DockTabControl.TabPages[selected_index].Text;

            rename_form.Value = DockTabControl.TabPages[selected_index].Text;
            try
            {
                rename_form.Value = DockTabControl.TabPages[selected_index].Text;
                rename_form.npd_value.MaxLength = 20;
                if (DialogFormHelper.ShowDialogOnMousePosition(rename_form, this) == DialogResult.OK)
                    DockTabControl.TabPages[selected_index].Text = rename_form.Value;
            }
            catch
            {
                UnmanagedMethods.ShowMessage(L.T("Введенное имя не может быть использовано"), L.T("Ошибка"),
                                                   MessageBoxButtons.OK, MessageBoxIcon.Error);

                DockTabControl.TabPages[selected_index].Text = old_text;
            }

            DockTabControl.TabPages[selected_index].Update();
            rename_form.Dispose();
        }
        /// <summary>
        /// Stops with a message once maxTabsCount is reached. A new page goes at the end when there
        /// is at most one tab, otherwise right after the selected tab. Example: with 3 tabs and tab
        /// 0 selected, it goes at index 1. Only a menu item tagged "Add" or "mnu_add" names it
        /// "Рабочий стол N", with N as the current count plus one. Any other sender leaves the name
        /// empty.
        /// </summary>
        public void AddNewTab(object sender, EventArgs e)
        {
            var name = "";
            if (DockTabControl.TabPages.Count == maxTabsCount)
            {
                UnmanagedMethods.ShowMessage(L.T("Достигнуто максимальное количество рабочих столов"),
                                                 L.T("Внимание"),
                                                 MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }
            var index = DockTabControl.TabPages.Count;
            if (DockTabControl.TabPages.Count > 1)
            {
                index = DockTabControl.TabPages.IndexOf(DockTabControl.SelectedTab) + 1;
            }

            if (sender != null)
            {
                var item = sender as ToolStripMenuItem;
                if (item != null)
                {
                    if (item.Tag.ToString() == "Add" || item.Tag.ToString() == "mnu_add")
                        name = L.T("Рабочий стол") + " " + (DockTabControl.TabPages.Count + 1).ToString();
                    DockTabControl.SelectedIndex = index;
                }

            }
            var tab_page_ctl = new NTabPage();
            tab_page_ctl.Text = name;
            tab_page_ctl.MouseClick += DockTabControl_MouseClick;
            // Each new tab gets its own DockPanel, named by its insertion index, with the same
            // content-change handler as the others. The panel is in the page before the page joins
            // the tab control, because selecting the new page (the index set above) runs the
            // tab-change handler, which reads every page's panel.
            var m_DockManager = new DockPanel { ActiveAutoHideContent = null, DocumentStyle = DocumentStyle.DockingWindow, Dock = DockStyle.Fill, Location = new Point(4, 2), Margin = new Padding(0), Name = "m_DockManager" + index.ToString(), TabIndex = index };
            m_DockManager.ActiveContentChanged += m_DockManager_ActiveContentChanged;
            tab_page_ctl.Controls.Add(m_DockManager);
            DockTabControl.TabPages.Insert(index, tab_page_ctl);
            // With a second desktop there is one to delete again (new and loaded workspaces turn it off).
            mnuToolBarsTabDel.Enabled = DockTabControl.TabPages.Count > 1;

        }
        #endregion
    }
}
