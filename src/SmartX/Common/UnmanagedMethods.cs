using System;
using System.IO;
using System.Media;
using System.Windows.Forms;

namespace SmartX.Common
{
    /// <summary>
    /// Message boxes and sounds for any thread, through the managed Windows Forms and
    /// System.Media calls.
    /// </summary>
    public static class UnmanagedMethods
    {
        public static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return ShowMessage(null, text, caption, buttons, icon);
        }

        /// <summary>
        /// A call from a worker thread is shown on the main window's thread and waits for the
        /// answer there, so the box is modal to the terminal like one shown from the UI thread.
        /// </summary>
        public static DialogResult ShowMessage(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Control ui = owner as Control ?? Program.MainForm;
            if (ui != null && !ui.IsDisposed && ui.IsHandleCreated && ui.InvokeRequired)
                return (DialogResult)ui.Invoke(new Func<DialogResult>(() => ShowMessage(owner, text, caption, buttons, icon)));
            return owner == null
                ? MessageBox.Show(text, caption, buttons, icon)
                : MessageBox.Show(owner, text, caption, buttons, icon);
        }

        /// <summary>
        /// Plays a wave file without waiting for it to end. An empty or missing path, or a
        /// machine without sound, plays nothing.
        /// </summary>
        public static void PlaySound(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path))
                return;
            try
            {
                new SoundPlayer(path).Play();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceWarning(e.Message);
            }
        }
    }
}
