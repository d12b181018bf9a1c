/*
 * Holds the fixed product name, owner details and web addresses as static read-only values that
 * the rest of the program reads from one place.
 */
using System;

namespace SmartX.Properties
{
    /// <summary>
    /// ProductName also names the per-user folder under local application data where PlugInManager
    /// keeps its plug-in, replacement and temp folders.
    /// </summary>
    sealed class WhiteLabel
    {
        // White Label
        static public readonly String ProductName = "SmartX";
        static public readonly String Plugin_Info_Owner = "Example Brokerage";
        static public readonly String Plugin_Info_URL= "http://broker.example/";
        static public readonly String UserManualRUS_URL = "https://broker.example/software/smartx-user-manual.pdf";
        static public readonly String UserManualENG_URL = "https://broker.example/software/smartx-user-manual.pdf";
        static public readonly String About_Company = "АО \"Пример Брокер\"";
        static public readonly String About_Company_URL = "http://broker.example/";
        static public readonly String About_Mfe_URL = "http://www.modulusfe.com";
        static public readonly String Update_URL = "http://smartxupdate.broker.example/sx6/";
        static public readonly String Update64_URL = "http://smartxupdate.broker.example/sx6/x64/";
        /// <summary>
        /// PlugInManager appends "x64/" or "x86/" directly to this value, or to the debug plug-in
        /// URL when debug paths are on, so both must end with a slash.
        /// </summary>
        static public readonly String Update_Plugin_URL = "http://smartxupdate.broker.example/plugins6/";
        static public readonly String DebugUpdate_URL = "http://smartxupdate.broker.example/debug/sx6/";
        static public readonly String DebugUpdate64_URL = "http://smartxupdate.broker.example/debug/sx6/x64/";
        static public readonly String DebugUpdate_Plugin_URL = "http://smartxupdate.broker.example/debug/plugins6/";

        static public readonly bool Show_IQMessage = true;

        static public readonly String Risk_URL = "https://www.broker.example/disclosure/financial-instruments-risks/";
    }
}
