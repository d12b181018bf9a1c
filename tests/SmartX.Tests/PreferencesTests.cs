/*
 * Drives the Preferences window of the running terminal as a user would and checks what its OK and
 * Cancel leave behind. Open clicks a Settings menu item and waits for the visible window, the
 * control changes run on the UI thread through t.Ui, and Press posts a button click and waits for
 * the window to go. Checks then read Settings.Default, ColorThemeManager, HotKeyHandler, the risk
 * manager, the saved user.config and static fields of other controls. State takes a string
 * snapshot of all of these, which Cancel compares whole and OK tests use to restore in finally,
 * since every test in the collection shares the one terminal and its saved settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;
using SmartX.Common.DataManager;
using SmartX.Common.RiskManager;
using SmartX.Controls;
using SmartX.Controls.TableControl;
using SmartX.Controls.TableControl.TableControl.Common;
using SmartX.Forms;
using SmartX.Properties;
using Xunit;

namespace SmartX.Tests
{
    /// <summary>J24: the Preferences window, opened from the Settings menu.</summary>
    [Collection(TerminalCollection.Name)]
    public class PreferencesTests
    {
        /// <summary>
        /// The shared terminal: every click, UI-thread call and wait of these tests goes through
        /// it.
        /// </summary>
        private readonly Terminal t;

        public PreferencesTests(Terminal terminal) { t = terminal; }

        /// <summary>Opens Preferences from the Settings menu item and waits for it.</summary>
        private FrmPreferences Open(string menuItem)
        {
            // The menu item also picks the tab the window opens on, which several tests check
            // through SelectedIndex.
            t.Click(menuItem);
            t.Until(() => Application.OpenForms.OfType<FrmPreferences>().Any(f => f.Visible), "the Preferences window");
            // Only a visible instance counts, because the window object is kept on the main form
            // between openings (see the last test); Single throws if two are shown.
            return t.Ui(() => Application.OpenForms.OfType<FrmPreferences>().Single(f => f.Visible));
        }

        private void Press(FrmPreferences form, string button)
        {
            // Posted rather than run with t.Ui, so the test thread is not held while OK's handler
            // runs or shows a message box; the wait needs the window both hidden and no longer
            // modal, so that the dialog has finished and not only been hidden.
            t.Post(() => Terminal.Get<NButton>(form, button).PerformClick());
            t.Until(() => !form.Visible && !form.Modal, "the Preferences window to close");
        }

        /// <summary>
        /// NListBox items are reachable only by index, so this turns them into a sequence LINQ can
        /// filter and project.
        /// </summary>
        private static IEnumerable<NListBoxItem> Items(NListBox list) => Enumerable.Range(0, list.Items.Count).Select(i => list.Items[i]);

        /// <summary>
        /// Finds a control of the window by its name and type.
        /// </summary>
        private static T C<T>(FrmPreferences form, string name) => Terminal.Get<T>(form, name);

        /// <summary>What a user would lose or keep: every setting, the theme colours and the hot keys.</summary>
        private static Dictionary<string, string> State()
        {
            // Every setting as text under its own name, so Assert.Equal on two snapshots compares
            // them all and before["TableFont"] can be parsed back; the "colour " and "key "
            // prefixes keep theme colours and hot keys from clashing with setting names.
            var state = Settings.Default.Properties.Cast<System.Configuration.SettingsProperty>()
                .ToDictionary(p => p.Name, p => Convert.ToString(Settings.Default[p.Name]));
            foreach (var p in typeof(ColorThemeManager).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(Color)))
                state["colour " + p.Name] = p.GetValue(null).ToString();
            foreach (var k in HotKeyHandler.Instance.HotKeys)
                state["key " + k.Name] = k.Key.ToString();
            return state;
        }

        /// <summary>A key as the user presses it in a hot key box.</summary>
        private static void PressKey(HotKeyBox box, Keys key)
        {
            var msg = new Message();
            // Calls the box's non-public ProcessCmdKey with an empty message and the key data, the
            // path a real keystroke takes, so no keyboard focus is needed.
            typeof(HotKeyBox).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { msg, key });
        }

        [Fact]
        public void Preferences_LoadsTheSettings_OkSavesAndAppliesThem()
        {
            // Taken before anything is changed, so finally can put back the values the tests
            // found.
            var before = State();
            var bid = ColorThemeManager.BidColor;
            // The window clamps the font to 5..14 when it loads: 20 is shown as 14, which the
            // first check expects.
            Settings.Default.TableFont = 20;
            var form = Open("mnuSettingsDesign");
            const Keys moveKey = Keys.Control | Keys.Shift | Keys.D7;
            try
            {
                t.Ui(() =>
                {
                    // The design menu item opens the third tab, index 2.
                    Assert.Equal(2, C<NTabControl>(form, "prefernceTabs").SelectedIndex);
                    Assert.Equal(14, C<NumericUpDown>(form, "npdTableFont").Value);
                    Assert.Equal(bid, C<NColorButton>(form, "clrBid").Color);
                    C<NumericUpDown>(form, "npdTableFont").Value = 12;
                    C<NColorButton>(form, "clrBid").Color = Color.FromArgb(10, 20, 30);
                    C<TextBox>(form, "txtVolume").Text = "7";
                    var move = form.Controls.Find("Move", true).OfType<HotKeyBox>().Single();
                    PressKey(move, moveKey);
                    // The box shows the chord as modifiers and key joined by " + ", with D7
                    // written as 7.
                    Assert.Equal("Ctrl + Shift + 7", move.Text);
                });
                Press(form, "btnOk");

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(12, Settings.Default.TableFont);
                Assert.Equal(7, Settings.Default.MinDisplayVolume);
                Assert.Equal(Color.FromArgb(10, 20, 30), ColorThemeManager.BidColor);
                Assert.Equal(moveKey, HotKeyHandler.Instance.HotKeys.Single(k => k.Name == "Move").Key);
                // The saved string is what the next start reads the hot keys from.
                var saved = PelraTro.Serialization.Serializer.DeserializeFromString<List<HotKeyEvent>>(Settings.Default.HotKeysString, new[] { typeof(HotKeyEvent) }, out _);
                Assert.Equal(moveKey, saved.Single(k => k.Name == "Move").Key);
                // Exactly one user.config must exist under the terminal's home; the regexes check
                // that OK saved to disk and not just in memory.
                var file = File.ReadAllText(Directory.GetFiles(Terminal.Home, "user.config", SearchOption.AllDirectories).Single());
                Assert.Matches(new Regex("name=\"TableFont\"[^>]*>\\s*<value>12</value>"), file);
                Assert.Matches(new Regex("name=\"MinDisplayVolume\"[^>]*>\\s*<value>7</value>"), file);
                // Colours are read back from the file at the next start: the chosen one, and one left at its default.
                Assert.Matches(new Regex("name=\"BidColor\"[^>]*>\\s*<value>10, 20, 30</value>"), file);
                // A colour left at its default must still be written, by name, so the next start
                // reads every colour from the file.
                Assert.Matches(new Regex("name=\"HighColor\"[^>]*>\\s*<value>Green</value>"), file);
            }
            finally
            {
                // Puts back what the test changed and saves, so later tests and the next start see
                // the earlier font, volume, colour and hot keys.
                ColorThemeManager.BidColor = bid;
                HotKeyHandler.Instance.HotKeys.Single(k => k.Name == "Move").Key = Keys.None;
                Settings.Default.TableFont = int.Parse(before["TableFont"]);
                Settings.Default.MinDisplayVolume = int.Parse(before["MinDisplayVolume"]);
                Settings.Default.HotKeysString = before["HotKeysString"];
                Settings.Default.Save();
            }
        }

        [Fact]
        public void TradingOrderBookAndSoundTabs_OkAppliesThePanelTypeOneClickVariantLotsAndDealSound()
        {
            var before = State();
            var form = Open("mnuSettingsTrade");
            try
            {
                t.Ui(() =>
                {
                    // The trade menu item opens tab index 4.
                    Assert.Equal(4, C<NTabControl>(form, "prefernceTabs").SelectedIndex);
                    C<RadioButton>(form, "rbnTrPanelProfi").Checked = true;
                    C<NumericUpDown>(form, "npd5Lot").Value = 3;
                    C<CheckBox>(form, "cbxOneClickTrading").Checked = true;
                    C<RadioButton>(form, "rbtVariantB").Checked = true;
                    // Flipped from the current value, so the test checks a change whichever way
                    // the sound was set; the check below compares against the flipped snapshot.
                    C<CheckBox>(form, "cbxDealSound").Checked = !Settings.Default.PlayDealSound;
                });
                Press(form, "btnOk");
                t.Ui(() =>
                {
                    Assert.Equal("Pro", Settings.Default.TrPanelType);
                    Assert.IsType<CtlTradingPanel>(t.Main.TradingPanel);
                    Assert.Equal(3, Settings.Default.Lot5);
                    // These read static fields of the order book and portfolio calculator, where
                    // OK hands the choices on.
                    Assert.True(Terminal.Get<bool>(typeof(ctlBidAskQueue), "AllowOneClickTrading"));
                    Assert.True(Terminal.Get<bool>(typeof(ctlBidAskQueue), "OneClickTradingTypeB"));
                    Assert.Equal(before["PlayDealSound"] != "True", Terminal.Get<bool>(typeof(SmartX.Common.PortfolioCalculator.PortfolioCalculator), "PlayDealSound"));
                });
            }
            finally
            {
                // Set back the way they were set: in Preferences, then OK.
                form = Open("mnuSettingsTrade");
                t.Ui(() =>
                {
                    // Restored through the window, so the same code path that applied them also
                    // undoes them; "Pro" maps to the Profi button, "Easy" to Easy, and anything
                    // else to the third one.
                    C<RadioButton>(form, before["TrPanelType"] == "Pro" ? "rbnTrPanelProfi" : before["TrPanelType"] == "Easy" ? "rbnTrPanelEasy" : "rbnTrPanelLooser").Checked = true;
                    C<NumericUpDown>(form, "npd5Lot").Value = int.Parse(before["Lot5"]);
                    C<RadioButton>(form, before["OneClickTradingTypeB"] == "True" ? "rbtVariantB" : "rbtVariantA").Checked = true;
                    C<CheckBox>(form, "cbxOneClickTrading").Checked = before["AllowOneClickTrading"] == "True";
                    C<CheckBox>(form, "cbxDealSound").Checked = before["PlayDealSound"] == "True";
                });
                Press(form, "btnOk");
            }
        }

        [Fact]
        public void Ok_WithLettersInTheMinimumVolume_IsRefusedWithItsMessageAndTheWindowStays()
        {
            var volume = Settings.Default.MinDisplayVolume;
            var form = Open("mnuSettingsDesign");
            // The second character is the letter O, not a zero, so the field fails its digit
            // check.
            t.Ui(() => C<TextBox>(form, "txtVolume").Text = "1O");
            // Posted because the error box blocks the UI thread until CloseMessageBox answers it.
            t.Post(() => C<NButton>(form, "btnOk").PerformClick());
            Assert.Equal("Ошибка: поле 'Мин. отображаемый объем' содержит недопустимые символы!", t.CloseMessageBox());
            // The refusal keeps the window open and leaves the saved minimum volume as it was.
            Assert.True(t.Ui(() => form.Visible));
            Assert.Equal(volume, Settings.Default.MinDisplayVolume);
            Press(form, "btnCancel");
        }

        [Fact]
        public void Cancel_LeavesEverySettingUnchanged_AndTheWindowShowsTheSavedValuesAgain()
        {
            var before = State();
            var form = Open("mnuSettingsCommon");
            t.Ui(() =>
            {
                // One change of each kind: a number, a colour, text, a hot key, a check box and a
                // list tick.
                C<NumericUpDown>(form, "npdTableFont").Value = 6;
                C<NColorButton>(form, "clrAsk").Color = Color.FromArgb(1, 2, 3);
                C<TextBox>(form, "txtVolume").Text = "99";
                PressKey(form.Controls.Find("Reverse", true).OfType<HotKeyBox>().Single(), Keys.Control | Keys.Shift | Keys.D8);
                C<CheckBox>(form, "cbConfimOrders").Checked = !Settings.Default.ConfimOrders;
                C<NListBox>(form, "lbxChartOrders").Items[0].Checked = !C<NListBox>(form, "lbxChartOrders").Items[0].Checked;
            });
            Press(form, "btnCancel");
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            // Comparing whole snapshots proves Cancel kept every setting, colour and hot key, not
            // only the ones changed here.
            Assert.Equal(before, State());

            form = Open("mnuSettingsCommon");
            t.Ui(() =>
            {
                // Reopening must show the saved values again, with the font clamped to 5..14: a
                // saved 20 shows 14, a saved 3 shows 5.
                Assert.Equal(Math.Max(5, Math.Min(14, Settings.Default.TableFont)), C<NumericUpDown>(form, "npdTableFont").Value);
                Assert.Equal(Settings.Default.MinDisplayVolume.ToString(), C<TextBox>(form, "txtVolume").Text);
                // The key pressed before Cancel is gone from the box.
                Assert.Equal("", form.Controls.Find("Reverse", true).OfType<HotKeyBox>().Single().Text);
            });
            Press(form, "btnCancel");
        }

        [Fact]
        public void ChartAccountFilters_TickOnlyTheSavedKeys_AndSaveAStarOnlyWhenAllAreTicked()
        {
            // The account lists are filled from the connected data manager, so the test connects
            // first and needs two accounts.
            t.Connect();
            var keys = t.Ui(() => Program.DataManager.GetAccounts().Where(a => !a.IsToBeHidden()).Select(a => a.key).ToList());
            Assert.True(keys.Count >= 2);
            var saved = new[] { Settings.Default.ChartOrderPortfolios, Settings.Default.ChartTradesPortfolios, Settings.Default.ChartPosPortfolios };
            // A saved key that is only the beginning of an account's key ticks nothing.
            Settings.Default.ChartOrderPortfolios = keys[0].Substring(0, keys[0].Length - 1);
            Settings.Default.ChartTradesPortfolios = keys[1];
            // A star ticks every account.
            Settings.Default.ChartPosPortfolios = "*";
            try
            {
                var form = Open("mnuSettingsChart");
                t.Ui(() =>
                {
                    bool[] Ticks(string list) => Items(C<NListBox>(form, list)).Select(i => i.Checked).ToArray();
                    Assert.DoesNotContain(true, Ticks("lbxChartOrders"));
                    // Only the second account, whose key was saved whole, is ticked.
                    Assert.Equal(keys.Select((k, i) => i == 1).ToArray(), Ticks("lbxChartTrades"));
                    Assert.DoesNotContain(false, Ticks("lbxChartPositions"));
                    C<NListBox>(form, "lbxChartOrders").Items[0].Checked = true;
                    foreach (var item in Items(C<NListBox>(form, "lbxChartTrades"))) item.Checked = true;
                });
                Press(form, "btnOk");
                // One ticked account saves its key; a list with all ticked saves a star instead of
                // the keys.
                Assert.Equal(keys[0], Settings.Default.ChartOrderPortfolios);
                Assert.Equal("*", Settings.Default.ChartTradesPortfolios);
                Assert.Equal("*", Settings.Default.ChartPosPortfolios);
            }
            finally
            {
                Settings.Default.ChartOrderPortfolios = saved[0];
                Settings.Default.ChartTradesPortfolios = saved[1];
                Settings.Default.ChartPosPortfolios = saved[2];
                Settings.Default.Save();
            }
        }

        [Fact]
        public void RisksTab_AddAndRemoveATicker_ReachTheRiskManagerAndItsSavedText()
        {
            t.Connect();
            // The ticker comes from the quotes table.
            var quotes = t.Ui(() => Terminal.Get<ctlData>(t.Main, "ctlData"));
            // The risk tab offers tickers from the quotes table, so GAZP is added if missing and
            // removed again in finally, leaving the table as found.
            var watched = t.Ui(() => quotes.GetWatchedSymbols().Contains("GAZP"));
            if (!watched) t.Ui(() => quotes.AddL1Watch("GAZP"));
            try
            {
            var form = Open("mnuSettingsRisks");
            var grid = t.Ui(() => C<DataGridView>(form, "dtgRiskSettings"));
            var rows = t.Ui(() => grid.Rows.Count);
            t.Post(() => C<NButton>(form, "btnAddRisk").PerformClick());
            t.Until(() => Application.OpenForms.OfType<frmChoise>().Any(f => f.Visible), "the ticker choice");
            t.Ui(() =>
            {
                var choice = Application.OpenForms.OfType<frmChoise>().Single(f => f.Visible);
                var list = Terminal.Get<NListBox>(choice, "nListBox1");
                // Ticking GAZP and setting DialogResult ends the modal choice as OK would.
                Items(list).Single(i => ((PelteTra.Security)i.Tag).code == "GAZP").Checked = true;
                choice.DialogResult = DialogResult.OK;
            });
            t.Until(() => grid.Rows.Count == rows + 1, "the new risk row");
            // A decimal typed into a cell is kept, with either separator key.
            var gazp = t.Ui(() =>
            {
                var row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((RiskSettings)r.DataBoundItem).Symbol == "GAZP");
                grid.CurrentCell = row.Cells[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Slippage").Index];
                grid.BeginEdit(true);
                return (RiskSettings)row.DataBoundItem;
            });
            // A point 5 pixels inside the slippage cell, in screen coordinates, where xdotool
            // types real keystrokes.
            var cell = t.Ui(() => grid.PointToScreen(grid.GetCellDisplayRectangle(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex, false).Location + new Size(5, 5)));
            // "0,5" is typed with a comma and must be stored as 0.5.
            Terminal.Xdotool($"mousemove --sync {cell.X} {cell.Y} sleep 0.3 type --delay 50 0,5");
            Terminal.Xdotool("sleep 0.3 key Return");
            t.Until(() => gazp.Slippage == 0.5, "the slippage 0.5");
            // A value still being typed when OK is pressed is kept too.
            t.Ui(() => grid.BeginEdit(true));
            // Ctrl+A selects the cell text, and "0.7" is typed with a dot and not committed with
            // Return, so OK itself must take the value from the open editor.
            Terminal.Xdotool($"mousemove --sync {cell.X} {cell.Y} sleep 0.3 key ctrl+a type --delay 50 0.7");
            t.Until(() => t.Ui(() => grid.EditingControl?.Text) == "0.7", "the typed 0.7");
            Press(form, "btnOk");
            Assert.Equal(0.7, t.Ui(() => Program.DataManager.RskManager.GetRiskSettings().Single(r => r.Symbol == "GAZP").Slippage));
            Assert.Contains("GAZP", Settings.Default.RiskManagment);

            form = Open("mnuSettingsRisks");
            t.Ui(() =>
            {
                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().Single(r => ((RiskSettings)r.DataBoundItem).Symbol == "GAZP").Selected = true;
            });
            t.Post(() => C<NButton>(form, "btnRemoveRisk").PerformClick());
            // Removing asks for confirmation; Yes is what lets the row go.
            Assert.Contains(" из риск-менеджмента?", t.CloseMessageBox(DialogResult.Yes));
            t.Until(() => grid.Rows.Count == rows, "the row to go");
            Press(form, "btnOk");
            Assert.DoesNotContain(t.Ui(() => Program.DataManager.RskManager.GetRiskSettings().ToList()), r => r.Symbol == "GAZP");
            Assert.DoesNotContain("GAZP", Settings.Default.RiskManagment);
            }
            finally
            {
                if (!watched) t.Ui(() => quotes.RemoveL1Watch("GAZP"));
            }
        }

        [Fact]
        public void ConnectionsGrid_AddMakesADefaultServer_BlankNameOrServerAndAWrongPortAreRefused()
        {
            // The server count before the test; after Cancel it must be the same, so the added row
            // is not kept.
            var servers = Program.ConnectionInfos.Count;
            var form = Open("mnuSettingsConnection");
            var grid = t.Ui(() => C<DataGridView>(form, "nDataGridConnections"));
            t.Ui(() =>
            {
                Assert.Equal(1, C<NTabControl>(form, "prefernceTabs").SelectedIndex);
                var rows = grid.Rows.Count;
                C<NButton>(form, "nButtonAddConnection").PerformClick();
                Assert.Equal(rows + 1, grid.Rows.Count);
                var row = grid.Rows[rows];
                // A new row has the name "NewConnection", the server "Server" and port "8443" in
                // columns 0, 2 and 3.
                Assert.Equal(new object[] { "NewConnection", "Server", "8443" }, new[] { 0, 2, 3 }.Select(c => row.Cells[c].Value));

                bool Edit(int column, string text)
                {
                    // Sets the text through the editing control and marks the cell dirty, so
                    // EndEdit runs the grid's validation; it returns false when the value is
                    // refused, and CancelEdit then drops the text so the next edit starts from the
                    // stored value.
                    grid.CurrentCell = row.Cells[column];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = text;
                    grid.NotifyCurrentCellDirty(true);
                    var accepted = grid.EndEdit();
                    if (!accepted) grid.CancelEdit();
                    return accepted;
                }
                // A blank name, an empty server, letters in the port and a negative port are each
                // refused; 9443 is accepted and stored as text.
                Assert.False(Edit(0, " "));
                Assert.False(Edit(2, ""));
                Assert.False(Edit(3, "84a3"));
                Assert.False(Edit(3, "-1"));
                Assert.True(Edit(3, "9443"));
                Assert.Equal("9443", row.Cells[3].Value);
            });
            Press(form, "btnCancel");
            Assert.Equal(servers, Program.ConnectionInfos.Count);
        }

        [Fact]
        public void ShowDialog_OnATabOutOfRange_OpensTheFirstTab()
        {
            Open("mnuSettingsSounds");
            // The window is a field of the main form, the same instance each opening.
            var form = Terminal.Get<FrmPreferences>(t.Main, "frmPreferences");
            // The sounds item opens tab index 9.
            Assert.Equal(9, t.Ui(() => C<NTabControl>(form, "prefernceTabs").SelectedIndex));
            Press(form, "btnCancel");
            foreach (var tab in new[] { 10, -1 })
            {
                // Posted because showDialog blocks; both 10, past the last tab, and -1 open tab 0.
                t.Post(() => form.showDialog(tab, t.Main));
                t.Until(() => form.Visible, "the Preferences window");
                Assert.Equal(0, t.Ui(() => C<NTabControl>(form, "prefernceTabs").SelectedIndex));
                Press(form, "btnCancel");
            }
        }
    }
}
