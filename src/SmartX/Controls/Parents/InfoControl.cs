using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SmartX.Common;
using SmartX.Controls.Docking;

namespace SmartX.Controls.Parents
{
    /// <summary>
    /// Base of every dock window of the terminal. It is told of connects and disconnects, gets
    /// the GUI timer tick while connected, keeps its title in the current language and saves
    /// its own data into the workspace.
    /// </summary>
    public class InfoControl : DockContent
    {
        private static readonly List<InfoControl> instances = new List<InfoControl>();
        private static bool timerHooked;
        private bool wasConnected;
        private bool connected;

        public InfoControl()
        {
            lock (instances)
                instances.Add(this);
            L.CultureChanged += L_CultureChanged;
        }

        /// <summary>
        /// Tells every live window that the connection came up or went down. A window hears
        /// OnConnected(reconnect), reconnect being true when it was connected before.
        /// </summary>
        public static void ConnectionState(bool isConnected)
        {
            HookTimer();
            foreach (InfoControl control in LiveInstances())
            {
                if (isConnected)
                    control.Connect();
                else
                    control.Disconnect();
            }
        }

        private static InfoControl[] LiveInstances()
        {
            lock (instances)
                return instances.Where(c => !c.IsDisposed).ToArray();
        }

        /// <summary>
        /// The main window's timer event fires only while connected; every live window gets
        /// OnTimer from it.
        /// </summary>
        private static void HookTimer()
        {
            if (timerHooked || Program.MainForm == null)
                return;
            timerHooked = true;
            Program.MainForm.OnUpdTimerTick += (sender, e) =>
            {
                foreach (InfoControl control in LiveInstances())
                {
                    if (control.connected)
                        control.OnTimer();
                }
            };
        }

        private void Connect()
        {
            bool reconnect = wasConnected;
            wasConnected = true;
            connected = true;
            OnConnected(reconnect);
        }

        private void Disconnect()
        {
            if (!connected)
                return;
            connected = false;
            OnDisconnected();
        }

        /// <summary>
        /// A window made while already connected starts as if the connection just came up.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            ControlExt.LetLowLabelsDraw(this);
            base.OnLoad(e);
            if (!connected && Program.DataManager != null && Program.DataManager.Connected)
            {
                HookTimer();
                Connect();
            }
        }

        protected virtual void OnConnected(bool reconnect)
        {
        }

        protected virtual void OnDisconnected()
        {
        }

        /// <summary>
        /// Called on the GUI timer while connected: apply what arrived since the last tick.
        /// </summary>
        protected virtual void OnTimer()
        {
        }

        /// <summary>
        /// Called once when the window is disposed: release subscriptions and handlers.
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// Prepares a window made outside the terminal (a plug-in) before it is shown.
        /// </summary>
        public virtual bool Initialize()
        {
            return true;
        }

        public virtual string GetTitle()
        {
            return Text;
        }

        public void UpdateTitle()
        {
            Text = GetTitle();
        }

        protected virtual void OnCultureChanged()
        {
            UpdateTitle();
        }

        private void L_CultureChanged(object sender, EventArgs e)
        {
            if (!IsDisposed)
                OnCultureChanged();
        }

        /// <summary>
        /// A click on the tab's icon switches a window that can follow the selected symbol or
        /// account between following it and keeping its own; its icon shows which.
        /// </summary>
        protected internal override void OnTabIconClick(EventArgs e)
        {
            base.OnTabIconClick(e);
            (this as INotifyableControl)?.SwitchState();
        }

        public override void SaveTemplate(XmlNodeManager nodemanager)
        {
            OnSaveTemplate(nodemanager);
        }

        public override void LoadTemplate(XmlNodeManager nodemanager)
        {
            OnLoadTemplate(nodemanager);
        }

        /// <summary>
        /// Writes the window's kind ("ContentType") and data into its workspace node.
        /// </summary>
        protected virtual void OnSaveTemplate(XmlNodeManager nodemanager)
        {
        }

        protected virtual void OnLoadTemplate(XmlNodeManager nodemanager)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                bool removed;
                lock (instances)
                    removed = instances.Remove(this);
                if (removed)
                {
                    L.CultureChanged -= L_CultureChanged;
                    OnDispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
