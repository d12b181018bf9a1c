/*
 * While registered, replaces the captions of standard message-box buttons with the texts in the
 * static fields. An Application.Idle handler looks for open forms whose type is nested in
 * MessageBox and skips those already marked through Tag. It marks each new one and passes every
 * button caption, with its ampersands removed, through Translate. Register and Unregister only add
 * or remove that handler, and each does nothing when called twice in a row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SmartX.Common
{
    /// <summary>
    /// Gives the buttons of the standard message boxes the texts set here (the program sets the
    /// Russian ones) while registered. The message box here is a managed form: on each idle pass
    /// an open message box gets its buttons renamed.
    /// </summary>
    public static class MessageBoxManager
    {
        /// <summary>
        /// These texts can be changed at any time; a box that was already renamed keeps the texts
        /// it got. The "&amp;" marks the mnemonic letter.
        /// </summary>
        public static string OK = "&OK";
        public static string Cancel = "&Cancel";
        public static string Abort = "&Abort";
        public static string Retry = "&Retry";
        public static string Ignore = "&Ignore";
        public static string Yes = "&Yes";
        public static string No = "&No";

        /// <summary>
        /// Keeps Register and Unregister from adding or removing the idle handler more than once.
        /// </summary>
        private static bool registered;
        /// <summary>
        /// Stored in the Tag of a renamed box and compared by reference, so later idle passes leave
        /// that box alone.
        /// </summary>
        private static readonly object renamedMark = new object();

        public static void Register()
        {
            if (registered)
                return;
            registered = true;
            Application.Idle += OnIdle;
        }

        public static void Unregister()
        {
            if (!registered)
                return;
            registered = false;
            Application.Idle -= OnIdle;
        }

        private static void OnIdle(object sender, EventArgs e)
        {
            var boxes = new List<Form>();
            foreach (Form form in Application.OpenForms)
                if (form.GetType().DeclaringType == typeof(MessageBox) && form.Tag != renamedMark)
                    boxes.Add(form);
            foreach (Form box in boxes)
            {
                box.Tag = renamedMark;
                foreach (Control control in box.Controls)
                {
                    var button = control as Button;
                    if (button == null)
                        continue;
                    // Stripping "&" lets "&Yes" and "Yes" both match. A caption that is not one of
                    // the seven known ones gives null and is left as it is.
                    string text = Translate(button.Text.Replace("&", ""));
                    if (text != null)
                        button.Text = text;
                }
            }
        }

        private static string Translate(string text)
        {
            switch (text)
            {
                case "OK": return OK;
                case "Cancel": return Cancel;
                case "Abort": return Abort;
                case "Retry": return Retry;
                case "Ignore": return Ignore;
                case "Yes": return Yes;
                case "No": return No;
                default: return null;
            }
        }
    }
}
