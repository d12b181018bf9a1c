/*
 * Base table control for plug-ins. It adds one-shot initialization, tracking of the plug-in's
 * service subscription, and template save/load hooks whose exceptions become warning alerts. A
 * service id of 0 means no service is needed: no handler is attached and ServiceSubscribed is
 * always true. Otherwise the data manager's ServiceSubscriptionsChanged handler is attached in the
 * constructor, checked once in OnLoad, and detached in Dispose. Derived classes customise
 * behaviour through OnInitialize, OnSavingTemplate, OnLoadingTemplate and
 * OnServiceSubscriptionChanged, because the public entry points are sealed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


using SmartX.Controls;
using SmartX.Controls.TableControl;
using TableControl = SmartX.Controls.TableControl.TableControl;
using SmartX.Controls.Parents;
using SmartX.Common;

namespace SmartX.PlugIns
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [SmartAssembly.Attributes.DoNotObfuscateControlFlow]
    public abstract class TablePlugIn<T> : TableControl<T>, IPlugIn, ITablePlugIn
        where T : TableControl.Common.ColumnInfo
    {
        private bool m_Initialized;
        private readonly Int32 _ServiceId;
        /// <summary>
        /// Starts true, so the first check raises OnServiceSubscriptionChanged only if the service
        /// is reported missing.
        /// </summary>
        private bool _ServiceOK = true;

        /// <summary>
        /// Конструктор для плагина (инициализация только на основе типа плагина)
        /// </summary>
        protected TablePlugIn()
        {
            _ServiceId = PlugInManager.GetServiceId(this.GetType());
            if (_ServiceId != 0)
            {
                SmartX.Program.dataManagerInternal.ServiceSubscriptionsChanged += new EventHandler(OnDataManagerServiceSubscriptionsChanged);
            }
        }

        /// <summary>
        /// Конструктор для плагина (инициализация только на основе типа плагина)
        /// </summary>
        /// <param name="columns">Колонки для отображения данных</param>
        protected TablePlugIn(TableControl.Common.ColumnInfo columns)
            : base(columns)
        {
            _ServiceId = PlugInManager.GetServiceId(this.GetType());
            if (_ServiceId != 0)
            {
                SmartX.Program.dataManagerInternal.ServiceSubscriptionsChanged += new EventHandler(OnDataManagerServiceSubscriptionsChanged);
            }
        }

        /// <summary>
        /// Критерии отображения расширения
        /// </summary>
        public bool ServiceSubscribed
        {
            get
            {
                return _ServiceId == 0 || _ServiceOK;
            }
        }

        /// <summary>
        /// Ссылка на инициализацию
        /// </summary>
        public bool Initialized
        {
            get { return m_Initialized; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs the check once at load, so a service that is already missing is reported
            // without waiting for a change event.
            OnDataManagerServiceSubscriptionsChanged(this, e);
        }

        private void OnDataManagerServiceSubscriptionsChanged(Object sender, EventArgs e)
        {
            if (_ServiceId != 0)
            {
                bool subscribed = Program.dataManagerInternal.CheckServiceId(_ServiceId);
                // Only transitions notify. With _ServiceOK true and CheckServiceId false, the flag
                // becomes false and one notification fires; a repeated false does nothing until
                // the service returns.
                if (subscribed != _ServiceOK)
                {
                    _ServiceOK = subscribed;
                    OnServiceSubscriptionChanged(new ServiceSubscriptionEventArgs(_ServiceId, PlugInManager.GetDisplayName(this.GetType()), subscribed, new object()));
                }
            }
        }

        /// <summary>
        /// By default only a loss of this plug-in's own service is reported, as an alert saying the
        /// extension does not handle the change. Overrides can react instead.
        /// </summary>
        protected virtual void OnServiceSubscriptionChanged(ServiceSubscriptionEventArgs e)
        {
            if (_ServiceId == e.Id && !e.Subscribed)
            {
                SmartX.Program.ShowAlertMessage("Расширение '" + this.Text + "' не обрабатывает изменения состояния подписки", OutputIcon.Report);
            }
        }

        /// <summary>
        /// Инициализация плагина
        /// </summary>
        /// <returns>true - инициализация прошла успешно, false - фатальная ошибка</returns>
        public sealed override bool Initialize()
        {
            // Once initialization has succeeded, later calls return true at once. A failure is not
            // latched, so a later call retries OnInitialize.
            if (m_Initialized)
                return true;            

            try
            {
                string message = "";
                m_Initialized = OnInitialize(out message);
                // A false result with an empty message fails without any alert; a thrown exception
                // always shows its message and yields false.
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


        /// <summary>
        /// Sealed so that derived classes extend saving only through OnSavingTemplate. The base
        /// attributes, ContentType and NativeType (the full type name) are written before that
        /// call, and any exception it throws becomes an alert instead of stopping the caller.
        /// </summary>
        protected override sealed void OnSaveTemplate(Common.XmlNodeManager manager)
        {
            base.OnSaveTemplate(manager);

            manager.SetAttribute("ContentType", "PlugIn");
            manager.SetAttribute("NativeType", this.GetType().FullName);

            try
            {
                OnSavingTemplate(manager);
            }
            catch (Exception e)
            {
                SmartX.Program.ShowAlertMessage("Сохранение объекта вызвало ошибку:\r\n" + e.Message, OutputIcon.Warning);
            }
        }

        /// <summary>
        /// Mirrors saving: base attributes load first, then OnLoadingTemplate, whose exceptions
        /// become alerts.
        /// </summary>
        protected override sealed void OnLoadTemplate(Common.XmlNodeManager manager)
        {
            base.OnLoadTemplate(manager);
            try
            {
                OnLoadingTemplate(manager);
            }
            catch (Exception e)
            {
                SmartX.Program.ShowAlertMessage("Загрузка объекта вызвала ошибку:\r\n" + e.Message, OutputIcon.Warning);
            }
        }


        protected virtual bool OnInitialize(out string message)
        {
            message = "";
            return true;
        }

        protected virtual void OnSavingTemplate(Common.XmlNodeManager manager)
        {
        }

        protected virtual void OnLoadingTemplate(Common.XmlNodeManager manager)
        {
        }

        public virtual System.Drawing.Size PrefferedSize
        {
            get
            {
                // Default size for hosts that ask for one; derived plug-ins may override it.
                return new Size(600, 400);
            }
        }

        #region IPlugIn Members

        protected void RequestServiceSubscription()
        {
            //Подписка не реализована
        }

        #endregion


        protected override sealed void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Detaching with a new delegate works because delegates compare equal by target and
            // method.
            if ((disposing) && (_ServiceId != 0))
            {
                SmartX.Program.dataManagerInternal.ServiceSubscriptionsChanged -= new EventHandler(OnDataManagerServiceSubscriptionsChanged);
            }
        }

    }
}
