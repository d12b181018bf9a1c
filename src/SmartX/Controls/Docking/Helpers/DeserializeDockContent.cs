/*
 * Callback that rebuilds a dock content object from data read through an XmlNodeManager.
 */
using SmartX.Common;

namespace SmartX.Controls.Docking.Helpers
{
    public delegate IDockContent DeserializeDockContent(XmlNodeManager nodemanager);
}
