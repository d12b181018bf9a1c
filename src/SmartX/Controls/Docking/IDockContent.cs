/*
 * Contract for dockable content: exposes its DockContentHandler, reacts to activation and
 * deactivation, and saves or loads its template.
 */
using System;
using SmartX.Common;

namespace SmartX.Controls.Docking
{
    public interface IDockContent
    {
        DockContentHandler DockHandler { get; }

        void OnActivated(EventArgs e);
        void OnDeactivate(EventArgs e);
        void SaveTemplate(XmlNodeManager nodemanager);
        void LoadTemplate(XmlNodeManager nodemanager);
    }
}
