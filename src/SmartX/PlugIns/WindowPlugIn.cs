/*
 * Base form for window plug-ins. Each instance adds itself to the static _Windows registry when
 * constructed and removes itself in Dispose. Static methods use that registry to ask every live
 * window whether the program may exit, or to close all windows of one type. Each window answers
 * through a BeforeApplicationExit override that may set Cancel and Message. Like TablePlugIn, it
 * tracks service subscriptions and initializes once. On disposal it also cancels the data-manager
 * feeds that match the subscriber interfaces it implements.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SmartX.Controls;
using SmartX.Forms;
using SmartX.Controls.Parents;
using SmartX.Common;
using System.Linq;
using PelviZa;

namespace SmartX.PlugIns
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [SmartAssembly.Attributes.DoNotObfuscateControlFlow]
    public class WindowPlugIn : TerminalForm, IPlugIn
    {
        /// <summary>
        /// Filled in by a window's BeforeApplicationExit override. Setting Cancel vetoes the exit
        /// or close, and Message travels back to the caller together with the args that vetoed.
        /// </summary>
        public class BeforeApplicationExitEventArgs : EventArgs
        {
            private readonly WindowPlugIn window;
            public bool Cancel { get; set; }
            public String Message { get; set; }
            public WindowPlugIn Window { get { return window; } }

            internal BeforeApplicationExitEventArgs(WindowPlugIn window) { this.window = window; }
        }

        /// <summary>
        /// All live plug-in windows. Every add, remove and scan locks on the list itself.
        /// </summary>
        private static readonly List<WindowPlugIn> _Windows = new List<WindowPlugIn>();

        /// <summary>
        /// Asks every window without stopping at the first veto, so the caller receives all
        /// objections. It returns true only when none cancel, and args holds only the cancelling
        /// entries. Example: with three windows where the second cancels, the result is false and
        /// args holds one entry.
        /// </summary>
        public static Boolean AskForApplicationExit(out List<BeforeApplicationExitEventArgs> args)
        {
            Boolean result = true;
            args = new List<BeforeApplicationExitEventArgs>();
            lock (_Windows)
            {
                foreach (var window in _Windows)
                {
                    var arg = new BeforeApplicationExitEventArgs(window);
                    window.AskForBeforeApplicationExit(arg);
                    if (arg.Cancel)
                    {
                        args.Add(arg);
                        result = false;
                    }
                }
            }
            return result;
        }

        public WindowPlugIn()
        {
            lock (_Windows)
            {
                // Registration here is undone only in Dispose.
                _Windows.Add(this);
            }
            _ServiceId = PlugInManager.GetServiceId(this.GetType());
            if (_ServiceId != 0)
            {
                SmartX.Program.dataManagerInternal.ServiceSubscriptionsChanged += new EventHandler(OnDataManagerServiceSubscriptionsChanged);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OnDataManagerServiceSubscriptionsChanged(this, e);
        }

        private void OnDataManagerServiceSubscriptionsChanged(Object sender, EventArgs e)
        {
            if (_ServiceId != 0)
            {
                bool subscribed = Program.dataManagerInternal.CheckServiceId(_ServiceId);
                // Same transition rule as the table plug-in: only a change of state calls
                // OnServiceSubscriptionChanged.
                if (subscribed != _ServiceOK)
                {
                    _ServiceOK = subscribed;
                    OnServiceSubscriptionChanged(new ServiceSubscriptionEventArgs(_ServiceId, PlugInManager.GetDisplayName(this.GetType()), subscribed, new object()));
                }
            }
        }

        // Return true if all windows closing else false
        internal static Boolean CloseWindows(Type pluginType)
        {
            lock (_Windows)
            {
                try
                {
                    WindowPlugIn plugin = null;
                    // Re-queries after each close because Close disposes the window and removes it
                    // from _Windows. A window that stays in the list after Close counts as a
                    // veto.
                    while ((plugin = (from window in _Windows where window.GetType() == pluginType select window).FirstOrDefault()) != null)
                    {
                        var arg = new BeforeApplicationExitEventArgs(plugin);
                        plugin.AskForBeforeApplicationExit(arg);
                        if (arg.Cancel)
                        {
                            return false;
                        }
                        else
                        {
                            plugin.Close();
                            if (_Windows.Contains(plugin))
                            {
                                return false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Program.ShowAlertMessage(e.Message, OutputIcon.Warning);
                }
            }
            return true;
        }

        private bool m_Initialized;

        #region IPlugIn Members

        public bool Initialized
        {
            get { return m_Initialized; }
        }

        /// <summary>
        /// Once initialization has succeeded, later calls return true at once; a failure is not
        /// latched, so the next call retries.
        /// </summary>
        public bool Initialize()
        {
            if (m_Initialized)
                return true;

            try
            {
                string message = "";
                m_Initialized = OnInitialize(out message);
                if (!m_Initialized && !String.IsNullOrEmpty(message))
                    SmartX.Program.ShowAlertMessage("Инициализация объекта не произошла по причине:\r\n" + message, OutputIcon.Warning);

                return m_Initialized;
            }
            catch (Exception e)
            {
                SmartX.Program.ShowAlertMessage("Инициализация объекта не произошла по причине:\r\n" + e.Message, OutputIcon.Warning);
            }

            return false;
        }

        private readonly Int32 _ServiceId;
        /// <summary>
        /// Starts true, so only a missing service triggers the first notification.
        /// </summary>
        private bool _ServiceOK = true;
        public bool ServiceSubscribed
        {
            get
            {
                return _ServiceId == 0 || _ServiceOK;
            }
        }
        #endregion

        protected virtual bool OnInitialize(out string message)
        {
            message = "";
            return true;
        }


        /// <summary>
        /// Hook for derived cleanup. It runs last in Dispose, for both disposing values, and its
        /// exceptions become alerts.
        /// </summary>
        protected virtual void OnDispose(bool disposing) { }

        /// <summary>
        /// The default leaves Cancel false, so a window that does not override this never blocks
        /// closing.
        /// </summary>
        protected virtual void BeforeApplicationExit(BeforeApplicationExitEventArgs e) { }

        protected virtual void OnServiceSubscriptionChanged(ServiceSubscriptionEventArgs e)
        {
            if (_ServiceId == e.Id && !e.Subscribed)
            {
                SmartX.Program.ShowAlertMessage("Расширение '" + this.Text + "' не обрабатывает изменения состояния подписки", OutputIcon.Report);
            }
        }

        /// <summary>
        /// Catches exceptions so that one failing window does not stop the others from being asked.
        /// A throwing override counts as no veto unless it set Cancel before throwing.
        /// </summary>
        private void AskForBeforeApplicationExit(BeforeApplicationExitEventArgs e)
        {
            try
            {
                BeforeApplicationExit(e);
            }
            catch (Exception ex)
            {
                SmartX.Program.ShowAlertMessage(L.T("При запросе выхода из программы возникло исключение:\r\n") + ex.Message, OutputIcon.Warning);
            }
        }
        #region IPlugIn Members
        protected void RequestServiceSubscription()
        {
        }
        #endregion


        /// <summary>
        /// Removes the window from the registry before base disposal, so the Contains check in
        /// CloseWindows after Close sees it gone. Feed cleanup runs only when disposing and while
        /// Program.DataManager exists. OnDispose always runs last.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
        {
            lock (_Windows)
            {
                _Windows.Remove(this);
            }

            base.Dispose(disposing);

            if(disposing && SmartX.Program.DataManager != null)
            {
                if (_ServiceId != 0)
                {
                    SmartX.Program.dataManagerInternal.ServiceSubscriptionsChanged -= new EventHandler(OnDataManagerServiceSubscriptionsChanged);
                }

                try
                {
                    // Each subscriber interface this window implements has its feeds cancelled. An
                    // exception here is shown as an alert and does not prevent OnDispose.
                    if (this is ITicksSubscriber)
                        SmartX.Program.DataManager.UnsubscribeAllTicks((ITicksSubscriber)this);

                    if (this is ITicksSubscriber)
                        SmartX.Program.DataManager.UnsubscribeAllTicks((ITicksSubscriber)this);

                    if (this is IQuotesSubscriber)
                        SmartX.Program.DataManager.UnsubscribeAllQuotes((IQuotesSubscriber)this);

                    if (this is IDomSnapshoptSubscriber)
                        SmartX.Program.DataManager.UnsubscribeAllSnapshots((IDomSnapshoptSubscriber)this);
                    
                    if (this is IDomSnapshoptSubscriber)
                        SmartX.Program.DataManager.UnsubscribeAllSnapshots((IDomSnapshoptSubscriber)this);
                }
                catch (Exception e)
                {
                    SmartX.Program.ShowAlertMessage(L.T("При освобождении экземпляра возникло исключение:\r\n") + e.Message, OutputIcon.Warning);
                }
            }


            try
            {
                OnDispose(disposing);
            }
            catch (Exception e)
            {
                SmartX.Program.ShowAlertMessage(L.T("При освобождении экземпляра возникло исключение:\r\n") + e.Message, OutputIcon.Warning);
            }
        }
    }
}
