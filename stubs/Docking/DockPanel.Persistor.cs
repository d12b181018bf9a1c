// Stand-in for the docking engine (DockPanel, DockContent and their parts) that the terminal's dock windows live in.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SmartX.Common;
using SmartX.Controls.Docking.Helpers;

namespace SmartX.Controls.Docking
{
    /// <summary>
    /// Saving one panel's layout to XML and rebuilding it: the same elements the workspace file
    /// holds per desktop (Contents, Panes, DockWindows, FloatWindows), each content adding its own
    /// data to its node through SaveTemplate.
    /// </summary>
    public partial class DockPanel
    {
        private const string ConfigFileVersion = "2.0";
        private static readonly string[] CompatibleConfigFileVersions = { "1.0" };

        public void SaveAsXml(string fileName)
        {
            SaveAsXml(fileName, Encoding.Unicode);
        }

        public void SaveAsXml(string fileName, Encoding encoding)
        {
            using (var stream = new FileStream(fileName, FileMode.Create))
                SaveAsXml(stream, encoding);
        }

        public void SaveAsXml(Stream stream, Encoding encoding)
        {
            XmlDocument doc = SaveToXmlDocument();
            using (var writer = new XmlTextWriter(stream, encoding) { Formatting = Formatting.Indented })
            {
                doc.Save(writer);
                writer.Flush();
            }
        }

        internal XmlDocument SaveToXmlDocument()
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
            var root = new XmlNodeManager(doc.CreateElement("DockPanel"), this);
            doc.AppendChild(root.XmlNode);
            root.SetAttribute("FormatVersion", ConfigFileVersion);
            root.SetAttribute("DockLeftPortion", DockLeftPortion);
            root.SetAttribute("DockRightPortion", DockRightPortion);
            root.SetAttribute("DockTopPortion", DockTopPortion);
            root.SetAttribute("DockBottomPortion", DockBottomPortion);
            root.SetAttribute("ActiveDocumentPane", Panes.IndexOf(ActiveDocumentPane));
            root.SetAttribute("ActivePane", Panes.IndexOf(ActivePane));

            XmlNodeManager contentsNM = root.CreateChild("Contents");
            contentsNM.SetAttribute("Count", Contents.Count);
            foreach (IDockContent content in Contents)
            {
                XmlNodeManager contentNM = contentsNM.CreateChild("Content");
                contentNM.SetAttribute("ID", Contents.IndexOf(content));
                contentNM.SetAttribute("AutoHidePortion", content.DockHandler.AutoHidePortion);
                contentNM.SetAttribute("IsHidden", content.DockHandler.IsHidden);
                contentNM.SetAttribute("IsFloat", content.DockHandler.IsFloat);
                content.SaveTemplate(contentNM);
            }

            XmlNodeManager panesNM = root.CreateChild("Panes");
            panesNM.SetAttribute("Count", Panes.Count);
            foreach (DockPane pane in Panes)
            {
                XmlNodeManager paneNM = panesNM.CreateChild("Pane");
                paneNM.SetAttribute("ID", Panes.IndexOf(pane));
                paneNM.SetAttribute("DockState", (int)pane.DockState);
                paneNM.SetAttribute("ActiveContent", Contents.IndexOf(pane.ActiveContent));
                XmlNodeManager paneContentsNM = paneNM.CreateChild("Contents");
                paneContentsNM.SetAttribute("Count", pane.Contents.Count);
                foreach (IDockContent content in pane.Contents)
                {
                    XmlNodeManager contentNM = paneContentsNM.CreateChild("Content");
                    contentNM.SetAttribute("ID", pane.Contents.IndexOf(content));
                    contentNM.SetAttribute("RefID", Contents.IndexOf(content));
                }
            }

            XmlNodeManager dockWindowsNM = root.CreateChild("DockWindows");
            int id = 0;
            foreach (DockWindow window in DockWindows)
            {
                XmlNodeManager windowNM = dockWindowsNM.CreateChild("DockWindow");
                windowNM.SetAttribute("ID", id++);
                windowNM.SetAttribute("DockState", (int)window.DockState);
                windowNM.SetAttribute("ZOrderIndex", Controls.IndexOf(window));
                SaveNestedPanes(windowNM, window.NestedPanes);
            }

            var rectConverter = new RectangleConverter();
            XmlNodeManager floatWindowsNM = root.CreateChild("FloatWindows");
            floatWindowsNM.SetAttribute("Count", FloatWindows.Count);
            foreach (FloatWindow window in FloatWindows)
            {
                XmlNodeManager windowNM = floatWindowsNM.CreateChild("FloatWindow");
                windowNM.SetAttribute("ID", FloatWindows.IndexOf(window));
                Rectangle rect = window.WindowState == FormWindowState.Normal ? window.Bounds : window.RestoreBounds;
                windowNM.SetAttribute("Bounds", rectConverter.ConvertToInvariantString(rect));
                windowNM.SetAttribute("ZOrderIndex", FloatWindows.IndexOf(window));
                SaveNestedPanes(windowNM, window.NestedPanes);
            }
            return doc;
        }

        private void SaveNestedPanes(XmlNodeManager windowNM, NestedPaneCollection nestedPanes)
        {
            XmlNodeManager nestedNM = windowNM.CreateChild("NestedPanes");
            nestedNM.SetAttribute("Count", nestedPanes.Count);
            foreach (DockPane pane in nestedPanes)
            {
                XmlNodeManager paneNM = nestedNM.CreateChild("Pane");
                paneNM.SetAttribute("ID", nestedPanes.IndexOf(pane));
                paneNM.SetAttribute("RefID", Panes.IndexOf(pane));
                NestedDockingStatus status = pane.NestedDockingStatus;
                paneNM.SetAttribute("PrevPane", Panes.IndexOf(status.PreviousPane));
                paneNM.SetAttribute("Alignment", (int)status.Alignment);
                paneNM.SetAttribute("Proportion", status.Proportion);
            }
        }

        /// <summary>
        /// Rebuilds the layout saved by SaveAsXml (or the first desktop of a workspace file);
        /// deserializeContent makes each content from its node. An empty name loads the default
        /// workspace.
        /// </summary>
        public void LoadFromXml(string fileName, DeserializeDockContent deserializeContent)
        {
            // An empty name reads the embedded default workspace here, while the library opens the
            // named file as given, so an empty name fails there.
            byte[] data = string.IsNullOrEmpty(fileName) ? Properties.Resources.defaultWorkspace : File.ReadAllBytes(fileName);
            using (var stream = new MemoryStream(data))
                LoadFromXml(stream, deserializeContent);
        }

        public void LoadFromXml(Stream stream, DeserializeDockContent deserializeContent)
        {
            // Nothing here checks whether the panel already holds contents, unlike the library,
            // which throws InvalidOperationException when loading into a panel that has any.
            var doc = new XmlDocument();
            doc.Load(stream);
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "DockPanel")
                throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);
            var root = new XmlNodeManager(doc.DocumentElement, this);
            string version = root.GetAttributeString("FormatVersion", "");
            if (version != ConfigFileVersion && !CompatibleConfigFileVersions.Contains(version))
                throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidFormatVersion);

            XmlNodeManager contentsNM = null, panesNM = null, dockWindowsNM = null, floatWindowsNM = null;
            foreach (XmlNodeManager child in root.Childs)
            {
                switch (child.XmlNode.Name)
                {
                    case "Contents": contentsNM = child; break;
                    case "Panes": panesNM = child; break;
                    case "DockWindows": dockWindowsNM = child; break;
                    case "FloatWindows": floatWindowsNM = child; break;
                }
                if (floatWindowsNM != null)
                    break;
            }
            if (contentsNM == null || panesNM == null || dockWindowsNM == null || floatWindowsNM == null)
                throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

            SuspendLayout(true);
            try
            {
                DockLeftPortion = root.GetAttributeDouble("DockLeftPortion", DockLeftPortion);
                DockRightPortion = root.GetAttributeDouble("DockRightPortion", DockRightPortion);
                DockTopPortion = root.GetAttributeDouble("DockTopPortion", DockTopPortion);
                DockBottomPortion = root.GetAttributeDouble("DockBottomPortion", DockBottomPortion);

                // Contents, in file order: the saved IDs index this list.
                var contents = new List<IDockContent>();
                var hidden = new List<bool>();
                foreach (XmlNodeManager contentNM in contentsNM.Childs)
                {
                    if (contentNM.XmlNode.Name != "Content")
                        throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);
                    IDockContent content = deserializeContent(contentNM) ?? new DummyContent();
                    content.DockHandler.DockPanel = this;
                    content.DockHandler.AutoHidePortion = contentNM.GetAttributeDouble("AutoHidePortion", 0.25);
                    content.DockHandler.IsHidden = true;
                    content.DockHandler.IsFloat = contentNM.GetAttributeBoolean("IsFloat", false);
                    contents.Add(content);
                    hidden.Add(contentNM.GetAttributeBoolean("IsHidden", false));
                }
                Func<int, IDockContent> contentAt = i => i >= 0 && i < contents.Count ? contents[i] : null;

                // Panes: the first content makes the pane, the others join it.
                var panes = new List<DockPane>();
                var activeContents = new List<int>();
                foreach (XmlNodeManager paneNM in panesNM.Childs)
                {
                    var state = (DockState)paneNM.GetAttributeInt32("DockState", (int)DockState.Document);
                    activeContents.Add(paneNM.GetAttributeInt32("ActiveContent", -1));
                    DockPane pane = null;
                    XmlNodeManager paneContentsNM = paneNM.Childs.FirstOrDefault();
                    if (paneContentsNM != null)
                    {
                        foreach (XmlNodeManager refNM in paneContentsNM.Childs)
                        {
                            IDockContent content = contentAt(refNM.GetAttributeInt32("RefID", -1));
                            if (content == null)
                                continue;
                            if (pane == null)
                                pane = DockPaneFactory.CreateDockPane(content, state, false);
                            else if (pane.DockState == DockState.Float)
                                content.DockHandler.FloatPane = pane;
                            else
                                content.DockHandler.PanelPane = pane;
                        }
                    }
                    panes.Add(pane);
                }
                Func<int, DockPane> paneAt = i => i >= 0 && i < panes.Count ? panes[i] : null;

                // Docked windows: panes in their saved order and places; then the saved z-order.
                var zOrders = new List<KeyValuePair<int, DockWindow>>();
                foreach (XmlNodeManager windowNM in dockWindowsNM.Childs)
                {
                    DockWindow window = DockWindows[(DockState)windowNM.GetAttributeInt32("DockState", 0)];
                    zOrders.Add(new KeyValuePair<int, DockWindow>(windowNM.GetAttributeInt32("ZOrderIndex", 0), window));
                    RestoreNestedPanes(windowNM, window, paneAt, null);
                }
                foreach (var pair in zOrders.OrderByDescending(p => p.Key))
                    pair.Value.BringToFront();

                // Floating windows: the first pane makes the window at its saved bounds.
                var rectConverter = new RectangleConverter();
                foreach (XmlNodeManager windowNM in floatWindowsNM.Childs)
                {
                    var bounds = (Rectangle)rectConverter.ConvertFromInvariantString(windowNM.GetAttributeString("Bounds", "0, 0, 0, 0"));
                    RestoreNestedPanes(windowNM, null, paneAt, bounds);
                }

                for (int i = 0; i < contents.Count; i++)
                    if (contents[i].DockHandler.Pane != null)
                        contents[i].DockHandler.IsHidden = hidden[i];
                for (int i = 0; i < panes.Count; i++)
                    if (panes[i] != null && !panes[i].IsDisposed)
                        panes[i].ActiveContent = contentAt(activeContents[i]);

                foreach (IDockContent content in contents)
                    if (content is DummyContent)
                        content.DockHandler.Form.Close();
            }
            finally
            {
                ResumeLayout(true, true);
            }

            DockPane activeDocumentPane = null;
            DockPane activePane = null;
            var all = Panes.ToList();
            int index = root.GetAttributeInt32("ActiveDocumentPane", -1);
            if (index >= 0 && index < all.Count) activeDocumentPane = all[index];
            index = root.GetAttributeInt32("ActivePane", -1);
            if (index >= 0 && index < all.Count) activePane = all[index];
            if (activeDocumentPane != null) activeDocumentPane.Activate();
            if (activePane != null) activePane.Activate();
        }

        private void RestoreNestedPanes(XmlNodeManager windowNM, DockWindow dockWindow, Func<int, DockPane> paneAt, Rectangle? floatBounds)
        {
            XmlNodeManager nestedNM = windowNM.Childs.FirstOrDefault();
            if (nestedNM == null || (nestedNM.XmlNode.Name != "NestedPanes" && nestedNM.XmlNode.Name != "DockList"))
                throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);
            INestedPanesContainer container = dockWindow;
            foreach (XmlNodeManager paneNM in nestedNM.Childs)
            {
                DockPane pane = paneAt(paneNM.GetAttributeInt32("RefID", -1));
                if (pane == null || pane.IsDisposed)
                    continue;
                DockPane prev = paneAt(paneNM.GetAttributeInt32("PrevPane", -1));
                var alignment = (DockAlignment)new EnumConverter(typeof(DockAlignment)).ConvertFrom(paneNM.GetAttributeString("Alignment", "0"));
                double proportion = paneNM.GetAttributeDouble("Proportion", 0.5);
                if (container == null)
                {
                    if (pane.DockState != DockState.Float)
                        continue;
                    container = FloatWindowFactory.CreateFloatWindow(this, pane, floatBounds ?? Rectangle.Empty);
                    continue;
                }
                if ((container.DockState == DockState.Float) != pane.IsFloat)
                    continue;
                // Re-added in the saved order, so the layout follows the file.
                if (pane.NestedPanesContainer == container)
                    container.NestedPanes.MoveToEnd(pane);
                pane.DockTo(container, prev, alignment, proportion);
            }
        }
    }
}
