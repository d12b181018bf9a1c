using System;
using System.Drawing;

namespace SmartX.PlugIns
{
    /// <summary>
    /// An object a plug-in assembly adds to the terminal (a window, a dock window or a table). The
    /// Plug-ins menu and the workspace loader create it by its parameterless constructor, call
    /// Initialize and show it when that succeeds, otherwise dispose it.
    /// </summary>
    public interface IPlugIn : IDisposable
    {
        /// <summary>Prepares the object; false when it can't work (the reason goes to the log).</summary>
        bool Initialize();

        bool Initialized { get; }

        /// <summary>Whether the user is subscribed to the service the plug-in needs (always, when it needs none).</summary>
        bool ServiceSubscribed { get; }
    }

    /// <summary>A plug-in shown as a dock window of the selected desktop.</summary>
    public interface IDockablePlugIn : IPlugIn
    {
        /// <summary>Size of the window when it first opens floating.</summary>
        Size PrefferedSize { get; }
    }

    /// <summary>A plug-in shown as a table (TablePlugIn&lt;T&gt;); the loader recognises table plug-ins by it.</summary>
    public interface ITablePlugIn : IPlugIn
    {
        Size PrefferedSize { get; }
    }
}
