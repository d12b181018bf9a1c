using System;
using System.Runtime.InteropServices;
using uno;
using unoidl.com.sun.star.beans;
using unoidl.com.sun.star.sheet;
using System.Diagnostics;

namespace SmartX.Common
{
	/// <summary>
	/// Описание для коммандного выполнения OpenOffice.
	/// Каждый экземпляр класса содержит ссылку на объект API office и spreadSheetDockoment.
	/// В случае если в конструкторе будет указано существующее имя файла будет открыт файл
	/// в переменном spreadSheetDoc будет ссылка на открытый файл.
	/// В остальных случаях spreadSheetDoc равна null.
    /// Для инициации работы OpenOffice достаточно проинициализировать
    /// экземпляр класса OOInstance и все будет работать.
	/// </summary>
    public class OOInstance
    {
        /// <summary>
        /// Set only by code outside this class; nothing here assigns it.
        /// </summary>
        public OOSheetHelperClass SpreadSheetHelper = null;
        public XSpreadsheet OOWorkingSpreadSheet = null;
        public const bool showOOCalc = true;
        private unoidl.com.sun.star.lang.XMultiServiceFactory HnMultiServiceFactory;
        private unoidl.com.sun.star.uno.XComponentContext HnComponentContext;

        #region User32 members
        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        #endregion

        private unoidl.com.sun.star.frame.XComponentLoader HnComponentLoader;

        public unoidl.com.sun.star.frame.XComponentLoader ComponentLoader
        {
            get 
            {
                return HnComponentLoader;
            }
        }

        /// <summary>
        /// Order matters. connect() must run before the office windows are minimized or the Desktop
        /// service is created, because both rely on the office process and the service factory it
        /// sets up.
        /// </summary>
        public OOInstance(bool show)
        {
            HnMultiServiceFactory = connect();

            if (!show)
            {
                // This looks up every running "soffice.bin" process, not only the one this
                // instance connected to. Hiding therefore minimizes every office window that has a
                // main window.
                Process[] oooffice = Process.GetProcessesByName("soffice.bin");
                foreach (Process p in oooffice)
                {
                    IntPtr hWnd = p.MainWindowHandle;

                    // A process that has no main window reports a zero handle. Those processes are
                    // skipped.
                    if (!hWnd.Equals(IntPtr.Zero))
                    {
                        // The asynchronous call posts the request and returns, so a window that is
                        // not responding cannot block this constructor.
                        ShowWindowAsync(hWnd,SW_SHOWMINIMIZED);
                    }
                }
            }

            // The component loader is created from the factory returned by connect(). Every
            // document load goes through ComponentLoader.
            HnComponentLoader = (unoidl.com.sun.star.frame.XComponentLoader)HnMultiServiceFactory.createInstance("com.sun.star.frame.Desktop");
        }

        private unoidl.com.sun.star.lang.XMultiServiceFactory connect()
        {
            try
            {
                // Bootstrap starts an office process, or attaches to one, and returns its
                // component context. The service manager is taken from that context.
                HnComponentContext = uno.util.Bootstrap.bootstrap();
            }
            catch
            {
                // A bootstrap failure is passed on to the caller, so its cause is not hidden behind
                // a null service factory.
                throw;
            }
            return (unoidl.com.sun.star.lang.XMultiServiceFactory)HnComponentContext.getServiceManager();
        }
    }

    /// <summary>
    /// Holds one spreadsheet document, opened or created once during construction.
    /// </summary>
    public class OOSheetHelperClass : OOInstance
    {
        public const bool showSpreadSheet = true;
        private XSpreadsheetDocument SpreadSheetDoc;

        /// <summary>
        /// The document opened or created by the constructor.
        /// </summary>
        public XSpreadsheetDocument Document => SpreadSheetDoc;

        /// <summary>
        /// The base constructor runs first, so ComponentLoader is ready before
        /// GetSpreadSheetDocument uses it.
        /// </summary>
        public OOSheetHelperClass(string FileName, bool showBoot, bool spreadSheetVisible)
            : base(showBoot)
        {
            SpreadSheetDoc = GetSpreadSheetDocument(FileName, spreadSheetVisible);
        }

        /// <param name="SpreadSheetFileName">имя файла OOCalc. Если не задано - создается новая книга</param>
        /// <param name="makeVisible">Делать ООС видимым или нет</param>
        private XSpreadsheetDocument GetSpreadSheetDocument(string SpreadSheetFileName, bool makeVisible)
        {
            string LoadingFileName;

            // A null or empty file name makes the office factory create a new, empty Calc workbook
            // instead of opening a file.
            if (string.IsNullOrEmpty(SpreadSheetFileName))
            {
                LoadingFileName = "private:factory/scalc";
            }
            else
            {
                LoadingFileName = SpreadSheetFileName;
            }

            PropertyValue[] propertyValues = new PropertyValue[1];

            PropertyValue property = new PropertyValue();
            property.Name = "Hidden";
            property.Value = new uno.Any(!makeVisible);

            propertyValues[0] = property;

            // The "_blank" target opens the document in a new frame, so an already open window is
            // never replaced.
            return (XSpreadsheetDocument)ComponentLoader.loadComponentFromURL(LoadingFileName, "_blank", 0, propertyValues);
        }
    }
}
