/*
 * Puts a right-aligned bold clock of the server time in a tool strip and refreshes it on every
 * tick of the main form's update timer. Between fresh server timestamps it advances the last one
 * with a stopwatch. Hovering shows bytes sent, bytes received and ping. Dispose unsubscribes from
 * the timer event.
 */
using SmartX.Common;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace SmartX.Controls
{
    class ServerTimeMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// _SavedServerTime is the newest server timestamp seen, and the stopwatch counts from when
        /// it arrived. _CurrentTime holds the shown time as HHmmss so the text is rewritten only
        /// when it changes.
        /// </summary>
        DateTime _SavedServerTime;
        int _CurrentTime;
        Stopwatch _Stopwatch;
        public ServerTimeMenuItem()
        {
            _Stopwatch = new Stopwatch();
            _SavedServerTime = new DateTime();
            _CurrentTime = 0;
            this.Text = "";
            this.Name = "ServerTime";
            this.Font = new Font(this.Font, FontStyle.Bold);
            this.Alignment = ToolStripItemAlignment.Right;
            //При каждом Тике обновляем время соединения
            Program.MainForm.OnUpdTimerTick += UpdateTime;
        }

        protected override void OnMouseHover(EventArgs e)
        {
            var deta = Program.MainForm.connectionInfo.RefreshConnectionInfo();

            string ping;
            if (!Program.DataManager.Connected)
                ping = L.T("Не подключено");
            else
                ping = deta.ping_ms == 0 ? deta.ping_ms.ToString() : deta.ping_ms.ToString("#.####") + " ms";
            var tip = L.T("Передано") + ": " + GetBytesString(deta.bytes_sent) + "\r\n" + L.T("Принято") + ": " + GetBytesString(deta.bytes_received) + 
                "\r\nPING: " + ping;
            base.ToolTipText = tip;
            base.OnMouseHover(e);
        }

        /// <summary>
        /// The limits are strict: 1024 bytes shows as "1024" plus the bytes unit, and 1536 shows as
        /// "1.5" plus the kilobyte unit.
        /// </summary>
        static string GetBytesString(ulong bytes)
        {
            if (bytes > (1024 * 1024))
                return (bytes / (1024 * 1024.0)).ToString("#.##") + L.T(" Мб");
            if (bytes > (1024))
                return (bytes / 1024.0).ToString("#.##") + L.T(" Кб");
            return bytes.ToString() + L.T(" б");
        }

        protected override void Dispose(bool disposing)
        {
            Program.MainForm.OnUpdTimerTick -= UpdateTime;
            base.Dispose(disposing);
        }

        public void UpdateTime(object sender, EventArgs e)
        {
            // After a disconnect the placeholder is written once, and _CurrentTime is reset so the
            // first connected tick redraws the clock.
            if (!Program.dataManagerInternal.Connected)
            { //Соединение было разорвано
                if (_CurrentTime > 0)
                {
                    _CurrentTime = 0;
                    this.Text = "--:--:--";
                }
                return;
            }
            DateTime dt = Program.dataManagerInternal.GetInfo(true).server_time;
            if (dt == default(DateTime))
            {//Нет данных
                dt = DateTime.Now;//Будет использовать клиентское время
            }
            else
            { //Есть данные о времени сервера
                // Only a strictly newer server time restarts the stopwatch. A repeated or older
                // value keeps extrapolating from the saved one.
                if (dt > _SavedServerTime)
                {
                    _SavedServerTime = dt;
                    _Stopwatch.Restart();
                }
                dt = _SavedServerTime.Add(_Stopwatch.Elapsed);
            }
            // 13:05:09 packs to 130509, so the text and image change only when the displayed
            // second changes.
            int packedTime = dt.Hour * 10000 + dt.Minute * 100 + dt.Second;
            if (packedTime != _CurrentTime)
            {
                _CurrentTime = packedTime;
                this.Text = dt.ToString("HH:mm:ss");
                this.Image = global::SmartX.Properties.Resources.circle_green;
            }
        }

    }
}
