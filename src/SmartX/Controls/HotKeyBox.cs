/*
 * A text box that captures one key combination, shows it as text such as "Ctrl + Shift + 5", and
 * stores the raw value, modifiers included, in Key. Each box joins a shared static list from
 * construction until disposal. A key already held by any listed box is refused, so live boxes
 * never share a combination. Key presses reach SetKey through ProcessCmdKey, and assigning HotKey
 * sends its key through the same path.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;
using SmartX.Common;

namespace SmartX.Controls
{
    internal class HotKeyBox : NTextBox
    {
        /// <summary>
        /// Every live box across all windows; OtherBoxesHasKey reads it to refuse duplicates.
        /// </summary>
        private static readonly List<HotKeyBox> s_Boxes = new();

        private SmartX.Common.HotKeyEvent m_HotKey;

        public SmartX.Common.HotKeyEvent HotKey
        {
            get => m_HotKey;
            set
            {
                if (value == null)
                    return;
                m_HotKey = value;
                // A hot key without a key clears the box (as Back does), so a key typed and then
                // cancelled does not stay in it when the window loads the hot keys again.
                SetKey(m_HotKey.Key == Keys.None ? Keys.Back : m_HotKey.Key);
            }
        }

        public Keys Key { get; set; }

        public HotKeyBox()
        {
            s_Boxes.Add(this);
        }

        /// <summary>
        /// Exact combinations refused as hot keys, compared with the modifier bits included, so
        /// Shift + Delete does not match this set.
        /// </summary>
        private static readonly HashSet<Keys> s_RestrictedKeys = new()
        {
            Keys.None,
            // disallow system and application shortcuts
            Keys.Alt | Keys.F4,
            Keys.Control | Keys.N,
            Keys.Control | Keys.O,
            Keys.Control | Keys.P,
            Keys.Control | Keys.S,
            Keys.Control | Keys.Q,
            Keys.Control | Keys.C,
            Keys.Control | Keys.V,
            Keys.Control | Keys.X,
            Keys.Control | Keys.T,
            Keys.Control | Keys.F4,
            // disallow common keys
            Keys.Delete,
            Keys.Insert,
            Keys.Home,
            Keys.PageDown,
            Keys.PageUp,
            Keys.End
        };

        private bool SetKey(Keys keyData)
        {
            // Pressing the combination already held returns early, which also keeps
            // OtherBoxesHasKey from matching this box's own key.
            if (keyData == Key)
                return true;

            // Refused keys leave Text and Key unchanged, except Back and Delete, which clear the
            // box; returning false reports the key as not handled here.
            if ((int)keyData < 26
                || s_RestrictedKeys.Contains(keyData)
                || OtherBoxesHasKey(keyData))
            {
                if (keyData == Keys.Back || keyData == Keys.Delete)
                {
                    Text = "";
                    Key = Keys.None;
                    return true;
                }
                else
                    return false;
            }
            string keyText = "";
            Keys key = keyData;
            if ((key & Keys.Alt) == Keys.Alt)
                return false;
            if (key == Keys.Tab)
                return false;
            if ((key & Keys.Control) == Keys.Control)
            {
                key ^= Keys.Control;
                keyText += "Ctrl + ";
            }

            if ((key & Keys.Shift) == Keys.Shift)
            {
                key ^= Keys.Shift;
                keyText += "Shift + ";
            }

            // After Ctrl and Shift are stripped, a low code left over, such as the Shift key
            // itself pressed with Ctrl, clears the box instead of storing a modifier alone.
            if ((int)key < 26)
            {
                Text = "";
                Key = Keys.None;
                return true;
            }

            // Digit keys D0 to D9 have the codes of '0' to '9' and are named "D0" to "D9", so
            // Substring keeps only the digit: Ctrl + D5 shows "Ctrl + 5".
            if ((int)key >= '0' && (int)key <= '9')
            {
                Text = keyText + key.ToString().Substring(1, 1);
                Key = keyData;
                return true;
            }
            else
            {
                // Other names appear as the enum gives them, with NumPad shortened, so NumPad3
                // shows "Num3".
                Text = keyText + key.ToString().Replace("NumPad", "Num");
                Key = keyData;
                return true;
            }
        }

        private static bool OtherBoxesHasKey(Keys keyData)
        {
            foreach (var box in s_Boxes)
            {
                if (box.Key == keyData)
                    return true;
            }
            return false;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return SetKey(keyData);
        }

        protected override void Dispose(bool disposing)
        {
            // Leaving the list lets another box take the key this box held.
            s_Boxes.Remove(this);
            base.Dispose(disposing);
        }
    }
}
