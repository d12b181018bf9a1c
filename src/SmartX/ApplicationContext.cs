/*
 * Runs the application around one main form and drives it with a single UI-thread timer whose
 * ticks call the form's tick handler.
 */
using SmartX.Forms;
using System;
using System.Windows.Forms;

namespace SmartX
{


    class ApplicationContext : System.Windows.Forms.ApplicationContext
    {
        public readonly System.Windows.Forms.Timer guiTimer;
        public frmMain Mainform { get; }

        public ApplicationContext (frmMain form):base(form)
        {
            Mainform= form;
            // Clamps the configured period to 30–200 ms, so a setting of 10 gives 30 and 500 gives
            // 200.
            int interval = Math.Max(30, SmartX.Properties.Settings.Default.GlobalTimerMinPeriodMs);
            interval=Math.Min(interval, 200);
            guiTimer = new System.Windows.Forms.Timer();
            guiTimer.Tick += new EventHandler(Mainform.OnMainTimerTick);
            guiTimer.Interval = interval;
            guiTimer.Enabled = true;
        }
    }
}
