/*
 * Saves and restores a multi-tab docking workspace as XML. Each page of the main form's tab
 * control holds a DockPanel. The saver walks every tab's contents, panes, docked windows and
 * floating windows into one document, and the loader rebuilds them in the same panels. Saving
 * builds the tree in SaveToXmlDocument and writes it through SaveAsXml. Loading reads a file or an
 * embedded default into memory, checks the root and format version, creates the extra tabs, parses
 * each tab's sections into the private structs, then replays them onto that tab's DockPanel.
 * References between sections are positions in the panel's Contents and Panes lists, so the loader
 * recreates contents and panes in saved order before docking them.
 */
using SmartX.Controls.Docking;
using SmartX.Controls.Docking.Helpers;
using SmartX.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace SmartX.Common
{
    /// <summary>
    /// Holds no state of its own; every method reads or changes the live tab control and docking
    /// panels reached through Program.MainForm.
    /// </summary>
    internal static class LoadAndSaveWorkspace
    {
        #region Load and Save Tools

        /// <summary>
        /// Written into the FormatVersion attribute on save and accepted as-is by
        /// IsFormatVersionValid on load.
        /// </summary>
        private const string ConfigFileVersion = "2.0";
        
        /// <summary>
        /// Older FormatVersion values that IsFormatVersionValid also accepts; a file whose version
        /// is neither one of these nor ConfigFileVersion is rejected with an ArgumentException.
        /// </summary>
        private static string[] CompatibleConfigFileVersions = new string [] { "1.0" };
    

        /// <summary>
        /// Forwards to the two-argument overload with Encoding.Unicode.
        /// </summary>
        public static void SaveAsXml(string fileName)
        {
            SaveAsXml(fileName, Encoding.Unicode);
        }

        /// <summary>
        /// Builds the workspace document. On failure it stores the exception message in message,
        /// traces it and returns null; otherwise message stays "OK". The root element is attached
        /// only inside the tab-strip branch, so when the tab control's first child isn't a tab
        /// strip the returned document has no root element.
        /// </summary>
        private static XmlDocument SaveToXmlDocument(out string message)
        {
            var doc = new XmlDocument();

            message = "OK";

            // Root attributes describe the first tab's panel; the same per-tab values are repeated
            // in each ContentsTabs element below, and on load those override the root's.
            DockPanel dpScreen = ((DockPanel)Program.MainForm.DockTabControl.TabPages[0].Controls[0]);
            
            try
            {
                var root = new XmlNodeManager(doc.CreateElement("DockPanel"), dpScreen);
                root.SetAttribute("FormatVersion", ConfigFileVersion);
                root.SetAttribute("AssemblyVersion", frmMain.Version);
                root.SetAttribute("FormatVersion", ConfigFileVersion);
                root.SetAttribute("DockLeftPortion", dpScreen.DockLeftPortion);
                root.SetAttribute("DockRightPortion", dpScreen.DockRightPortion);
                root.SetAttribute("DockTopPortion", dpScreen.DockTopPortion);
                root.SetAttribute("DockBottomPortion", dpScreen.DockBottomPortion);
                // IndexOf yields -1 when there is no active document pane, and the loader skips
                // activation for -1.
                root.SetAttribute("ActiveDocumentPane", dpScreen.Panes.IndexOf(dpScreen.ActiveDocumentPane));
                root.SetAttribute("CountTab", Program.MainForm.DockTabControl.TabPages.Count);
                root.SetAttribute("ActivePane", dpScreen.Panes.IndexOf(dpScreen.ActivePane));
                // Saved as a position in TabPages; the loader selects TabPages[ActiveTab] only
                // after every tab has been rebuilt.
                root.SetAttribute("ActiveTab", Program.MainForm.DockTabControl.TabPages.IndexOf(Program.MainForm.DockTabControl.SelectedTab));

                // Tabs are walked in the strip's order rather than TabPages order, and the inner
                // loop maps each strip tab to its page by comparing Text.
                Nevron.UI.WinForm.Controls.NTabStrip ts = Program.MainForm.DockTabControl.Controls[0] as Nevron.UI.WinForm.Controls.NTabStrip;

                if (ts != null )
                {
                    for (int k = 0; k < ts.Tabs.Count; k++)
                    {
                        // The first page with equal Text wins. If no page matches, dpScreen keeps
                        // the panel from the previous pass (the first tab's panel on the first
                        // pass), so that tab's sections describe another tab.
                        for (int r = 0; r < Program.MainForm.DockTabControl.TabPages.Count; r++) 
                        { 
                            if (ts.Tabs[k].Text == Program.MainForm.DockTabControl.TabPages[r].Text)
                            {
                                dpScreen = (DockPanel)Program.MainForm.DockTabControl.TabPages[r].Controls[0];
                                break;
                            }

                        }

                        // ContentsTabs opens each tab's group of sections. On load, its Index
                        // selects the target tab and its portions and active-pane indices override
                        // the values inherited from the root or from the previous tab.
                        XmlNodeManager tabContentsTabsNM = new XmlNodeManager(doc.CreateElement("ContentsTabs"), dpScreen);
                        tabContentsTabsNM.SetAttribute("Index", k);
                        tabContentsTabsNM.SetAttribute("Name",ts.Tabs[k].Text);
                        tabContentsTabsNM.SetAttribute("DockLeftPortion", dpScreen.DockLeftPortion);
                        tabContentsTabsNM.SetAttribute("DockRightPortion", dpScreen.DockRightPortion);
                        tabContentsTabsNM.SetAttribute("DockTopPortion", dpScreen.DockTopPortion);
                        tabContentsTabsNM.SetAttribute("DockBottomPortion", dpScreen.DockBottomPortion);
                        tabContentsTabsNM.SetAttribute("ActiveDocumentPane", dpScreen.Panes.IndexOf(dpScreen.ActiveDocumentPane));
                        tabContentsTabsNM.SetAttribute("CountTab", Program.MainForm.DockTabControl.TabPages.Count);
                        tabContentsTabsNM.SetAttribute("ActivePane", dpScreen.Panes.IndexOf(dpScreen.ActivePane));

                        XmlNodeManager contentsNM = new XmlNodeManager(doc.CreateElement("Contents"), dpScreen);
                        int countContents = dpScreen.Contents.Count;
                        // A tab with no contents contributes only its ContentsTabs element. The
                        // loader then meets the next ContentsTabs before any FloatWindows, so only
                        // that tab's name and panel settings are read and nothing is docked on it.
                        if (countContents < 1)
                        {
                            root.XmlNode.AppendChild(tabContentsTabsNM.XmlNode);
                            continue;
                        }

                        contentsNM.SetAttribute("Count", countContents);
                        // A content's ID is its position in dpScreen.Contents; the pane entries
                        // below refer back to contents by this position.
                        foreach (IDockContent content in dpScreen.Contents)
                        {
                            XmlNodeManager contentNM = new XmlNodeManager(doc.CreateElement("Content"), dpScreen);
                            contentNM.SetAttribute("ID", dpScreen.Contents.IndexOf(content));
                            contentNM.SetAttribute("AutoHidePortion", content.DockHandler.AutoHidePortion);
                            contentNM.SetAttribute("IsHidden", content.DockHandler.IsHidden);
                            contentNM.SetAttribute("IsFloat", content.DockHandler.IsFloat);
                            
                            // Lets the content write its own settings into its node; the loader
                            // hands this same node to the deserialize callback.
                            content.SaveTemplate(contentNM);
                            
                            contentsNM.XmlNode.AppendChild(contentNM.XmlNode);
                        }
                        

                        XmlNodeManager panesNM = new XmlNodeManager(doc.CreateElement("Panes"), dpScreen);
                        panesNM.SetAttribute("Count", dpScreen.Panes.Count);
                        // Pane IDs are positions in dpScreen.Panes, and LoadPanes requires them to
                        // run 0,1,2,... in document order.
                        foreach (DockPane pane in dpScreen.Panes)
                        {
                            XmlNodeManager paneNM = new XmlNodeManager(doc.CreateElement("Pane"), dpScreen);
                            paneNM.SetAttribute("ID", dpScreen.Panes.IndexOf(pane));
                            paneNM.SetAttribute("DockState", (int)pane.DockState);
                            // Stored as a position in the panel's Contents, not in the pane's,
                            // because the loader looks it up in dockPanel.Contents.
                            paneNM.SetAttribute("ActiveContent", dpScreen.Contents.IndexOf(pane.ActiveContent));

                            // Each Pane element gets exactly one child, this Contents list,
                            // because LoadPanes reads it through FirstChild.
                            XmlNode xmlPaneContents = doc.CreateElement("Contents");
                            XmlNodeManager paneContentsNM = new XmlNodeManager(xmlPaneContents, dpScreen);
                            paneContentsNM.SetAttribute("Count", pane.Contents.Count);
                            foreach (IDockContent content in pane.Contents)
                            {
                                XmlNodeManager contentNM = new XmlNodeManager(doc.CreateElement("Content"), dpScreen);
                                contentNM.SetAttribute("ID", pane.Contents.IndexOf(content));
                                // RefID links the pane entry to the panel-wide Contents list. A
                                // value of -1 means the content wasn't found there, and the Error
                                // attribute records its type and text for diagnosis.
                                int refID = dpScreen.Contents.IndexOf(content);
                                contentNM.SetAttribute("RefID", refID);
                                if (refID < 0)
                                {
                                    string error = content == null ? "null" : content.GetType().Name + "[" + ((DockContent)content).Text + "]";
                                    contentNM.SetAttribute("Error", error);
                                }
                                xmlPaneContents.AppendChild(contentNM.XmlNode);
                            }

                            paneNM.XmlNode.AppendChild(xmlPaneContents);
                            panesNM.XmlNode.AppendChild(paneNM.XmlNode);
                        }

                        XmlNodeManager dockWindowsNM = new XmlNodeManager(doc.CreateElement("DockWindows"), dpScreen);
                        // Starts at -1 so the pre-increment numbers dock windows 0,1,2,..., the
                        // sequence LoadDockWindows checks.
                        int dockWindowCount = -1;
                        foreach (DockWindow dockWindow in dpScreen.DockWindows)
                        {
                            XmlNodeManager dockWindowNM = new XmlNodeManager(doc.CreateElement("DockWindow"), dpScreen);
                            dockWindowNM.SetAttribute("ID", ++dockWindowCount);
                            dockWindowNM.SetAttribute("DockState", (int)dockWindow.DockState);
                            // Position among the panel's child controls; the loader raises windows
                            // in descending order of this value to rebuild their stacking.
                            dockWindowNM.SetAttribute("ZOrderIndex", dpScreen.Controls.IndexOf(dockWindow));

                            XmlNodeManager nestedPanesNM = new XmlNodeManager(doc.CreateElement("NestedPanes"), dpScreen);

                            nestedPanesNM.SetAttribute("Count", dockWindow.NestedPanes.Count);
                            foreach (DockPane pane in dockWindow.NestedPanes)
                            {
                                XmlNodeManager nestedPaneNM = new XmlNodeManager(doc.CreateElement("Pane"), dpScreen);
                                nestedPaneNM.SetAttribute("ID", dockWindow.NestedPanes.IndexOf(pane));
                                // RefID is the pane's position in dpScreen.Panes, which the loader
                                // uses to find the recreated pane. A PrevPane of -1 makes the
                                // loader use the dock window's default previous pane.
                                nestedPaneNM.SetAttribute("RefID", dpScreen.Panes.IndexOf(pane));

                                NestedDockingStatus nds = pane.NestedDockingStatus;
                                nestedPaneNM.SetAttribute("PrevPane", dpScreen.Panes.IndexOf(nds.PreviousPane));
                                nestedPaneNM.SetAttribute("Alignment", (int)nds.Alignment);
                                nestedPaneNM.SetAttribute("Proportion", nds.Proportion);

                                nestedPanesNM.XmlNode.AppendChild(nestedPaneNM.XmlNode);
                            }
                            dockWindowNM.XmlNode.AppendChild(nestedPanesNM.XmlNode);

                            dockWindowsNM.XmlNode.AppendChild(dockWindowNM.XmlNode);
                        }

                        // Bounds are written with the invariant-culture converter so
                        // LoadFloatWindows can parse them the same way whatever the current
                        // culture.
                        RectangleConverter rectConverter = new RectangleConverter();

                        XmlNodeManager floatWindowsNM = new XmlNodeManager(doc.CreateElement("FloatWindows"), dpScreen);
                        floatWindowsNM.SetAttribute("Count", dpScreen.FloatWindows.Count);
                        foreach (FloatWindow floatWindow in dpScreen.FloatWindows)
                        {
                            XmlNodeManager floatWindowNM = new XmlNodeManager(doc.CreateElement("FloatWindow"), dpScreen);
                            floatWindowNM.SetAttribute("ID", dpScreen.FloatWindows.IndexOf(floatWindow));
                            // A minimized or maximized float window saves its RestoreBounds, so
                            // reloading recreates it at its normal-size rectangle.
                            Rectangle rect = floatWindow.WindowState == FormWindowState.Normal ? floatWindow.Bounds : floatWindow.RestoreBounds;
                            floatWindowNM.SetAttribute("Bounds", rectConverter.ConvertToInvariantString(rect));
                            // Z-order of a float window is its position in the panel's
                            // FloatWindows list.
                            floatWindowNM.SetAttribute("ZOrderIndex", floatWindow.DockPanel.FloatWindows.IndexOf(floatWindow));

                            XmlNodeManager nestedPanesNM = new XmlNodeManager(doc.CreateElement("NestedPanes"), dpScreen);

                            nestedPanesNM.SetAttribute("Count", floatWindow.NestedPanes.Count);
                            foreach (DockPane pane in floatWindow.NestedPanes)
                            {
                                XmlNodeManager nestedPaneNM = new XmlNodeManager(doc.CreateElement("Pane"), dpScreen);
                                nestedPaneNM.SetAttribute("ID", floatWindow.NestedPanes.IndexOf(pane));
                                nestedPaneNM.SetAttribute("RefID", dpScreen.Panes.IndexOf(pane));

                                NestedDockingStatus nds = pane.NestedDockingStatus;
                                nestedPaneNM.SetAttribute("PrevPane", dpScreen.Panes.IndexOf(nds.PreviousPane));
                                nestedPaneNM.SetAttribute("Alignment", (int)nds.Alignment);
                                nestedPaneNM.SetAttribute("Proportion", nds.Proportion);

                                nestedPanesNM.XmlNode.AppendChild(nestedPaneNM.XmlNode);
                            }
                            floatWindowNM.XmlNode.AppendChild(nestedPanesNM.XmlNode);

                            floatWindowsNM.XmlNode.AppendChild(floatWindowNM.XmlNode);
                        }

                        // Sections follow the tab's ContentsTabs in this fixed order. The loader
                        // depends on FloatWindows coming last, because reading it starts the
                        // restore for that tab.
                        root.XmlNode.AppendChild(tabContentsTabsNM.XmlNode);
                        root.XmlNode.AppendChild(contentsNM.XmlNode);
                        root.XmlNode.AppendChild(panesNM.XmlNode);
                        root.XmlNode.AppendChild(dockWindowsNM.XmlNode);
                        root.XmlNode.AppendChild(floatWindowsNM.XmlNode);
                        

                    }

                    doc.AppendChild(root.XmlNode);
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                System.Diagnostics.Trace.TraceError(ex.Message + "\r\n" + ex.StackTrace);
                return null;
            }

            return doc;
        }

        /// <summary>
        /// Writes the document from SaveToXmlDocument to fileName, replacing any existing file
        /// through FileMode.Create. Failures are shown in message boxes instead of being thrown. A
        /// null document shows the builder's message, denied access names the file, and any other
        /// exception shows a general error.
        /// </summary>
        public static void SaveAsXml(string fileName, Encoding encoding)
        {
            try
            {
                string msg = "";
                XmlDocument saveTo = SaveToXmlDocument(out msg);
                if (saveTo != null)
                {
                    // The finally closes the stream even when Save throws; that exception then
                    // reaches the outer handlers.
                    var fs = new FileStream(fileName, FileMode.Create);
                    try
                    {
                        saveTo.Save(fs);
                        fs.Flush();

                    }
                    finally
                    {
                        fs.Close();
                    }
                }
                else 
                {
                   // Shown only when the builder left a non-empty message.
                   if (!string.IsNullOrEmpty(msg))
                       UnmanagedMethods.ShowMessage(msg, L.T("Ошибка при сохранении рабочего простанства!"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (UnauthorizedAccessException)
            {
                UnmanagedMethods.ShowMessage(L.T("Невозможно сохранить рабочее пространство в ") + fileName + L.T("!\r\nОтказано в доступе."), L.T("Ошибка"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                UnmanagedMethods.ShowMessage(L.T("Рабочее пространство не было сохранено из-за ошибки."), L.T("Ошибка"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Accepts exactly ConfigFileVersion or a listed compatible version. The comparison is
        /// ordinal and case-sensitive, so "2.0" passes while "2.00" or an empty string fail.
        /// </summary>
        private static bool IsFormatVersionValid(string formatVersion)
        {
            if (formatVersion == ConfigFileVersion)
                return true;

            foreach (string old_version in CompatibleConfigFileVersions)
            {
                if (old_version == formatVersion)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Loads from fileName, or from the embedded defaultWorkspace resource when fileName is
        /// null or empty. The bytes are copied into a MemoryStream, so parsing doesn't keep the
        /// file open. Errors while reading the file propagate. Any exception from parsing or
        /// restoring, including the format ArgumentExceptions, is traced and leaves the result
        /// false.
        /// </summary>
        public static bool LoadFromXml(string fileName, DeserializeDockContent deserializeContent)
        {
            bool result = false;
            byte[] data;
            if (string.IsNullOrEmpty(fileName))
                data = Properties.Resources.defaultWorkspace;
            else
                data = File.ReadAllBytes(fileName);
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(data, 0, data.Length);
                // Rewinds after writing; otherwise XmlDocument.Load would start at the end of the
                // stream and find no data.
                stream.Position = 0;
                try
                {
                    result = LoadFromXml(stream, deserializeContent);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.Message + "\r\n" + ex.StackTrace);
                }
                finally
                {
                    stream.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Always closes the stream after loading; see the three-argument overload.
        /// </summary>
        public static bool LoadFromXml(Stream stream, DeserializeDockContent deserializeContent)
        {
            return LoadFromXml(stream, deserializeContent, true);
        }

        /// <summary>
        /// Parses the workspace and rebuilds every saved tab. It returns false only when the XML
        /// can't be parsed, after showing a message. Format problems throw ArgumentException, while
        /// most failures during a tab's replay are traced or swallowed so the rest of the workspace
        /// still loads. It ends by selecting the saved active tab and returning true.
        /// </summary>
        public static bool LoadFromXml(Stream stream, DeserializeDockContent deserializeContent, bool closeStream)
        {
            XmlDocument doc = new XmlDocument();
            
            try
            {
                doc.Load(stream);
                
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.Message + "\r\n" + ex.StackTrace);
                UnmanagedMethods.ShowMessage(L.T("Данный файл не может быть загружен или не является рабочим пространством"), L.T("Ошибка"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Rejects only when both tests fail: a root named DockPanel passes whatever its
            // children, and so does any root with four or more children.
            if (!doc.DocumentElement.Name.Equals("DockPanel") && doc.DocumentElement.ChildNodes.Count < 4)
                throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);



            DockPanel dockPanel = ((DockPanel)Program.MainForm.DockTabControl.TabPages[0].Controls[0]);
            XmlNodeManager root = new XmlNodeManager(doc.DocumentElement, dockPanel);
            // A missing FormatVersion reads as an empty string, which IsFormatVersionValid
            // rejects.
            if (!IsFormatVersionValid(root.GetAttributeString("FormatVersion", "")))
                throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidFormatVersion);

            // CountTab defaults to 1, meaning the first tab only. The loop adds CountTab-1 new
            // tabs, so a file saved with three tabs adds two.
            int countTab = root.GetAttributeInt32("CountTab", 1);
            
            for (int i = 1; i < countTab; i++) 
                   Program.MainForm.AddNewTab(null,null);




            // Starts from the first tab. ContentsTabs sections switch the target panel by index,
            // and the saved active tab is selected only at the end.
            Program.MainForm.DockTabControl.SelectedIndex = 0;




            // Root values seed the defaults. Each ContentsTabs overrides them, and a value missing
            // from one tab's section keeps the previous tab's value instead of resetting.
            DockPanelStruct dps = new DockPanelStruct();
            dps.DockLeftPortion = root.GetAttributeDouble("DockLeftPortion", 0.0);
            dps.DockRightPortion = root.GetAttributeDouble("DockRightPortion", 0.0);
            dps.DockTopPortion = root.GetAttributeDouble("DockTopPortion", 0.0);
            dps.DockBottomPortion = root.GetAttributeDouble("DockBottomPortion", 0.0);
            dps.IndexActiveDocumentPane = root.GetAttributeInt32("ActiveDocumentPane", 0);
            dps.IndexActivePane = root.GetAttributeInt32("ActivePane", 0);
            int indexActiveTab = root.GetAttributeInt32("ActiveTab", 0);

            // These arrays collect one tab's sections and are cleared at each ContentsTabs; a tab
            // is replayed only when all four are non-null.
            ContentStruct[] contents = null;
            PaneStruct[] panes = null;
            DockWindowStruct[] dockWindows = null;
            FloatWindowStruct[] floatWindows = null;
            
            int countTabView = 0;
            string strTabName = L.T("Рабочий стол");
            // Until the first ContentsTabs, tab 0 is the target and gets the default name.
            dockPanel = ((DockPanel)Program.MainForm.DockTabControl.TabPages[countTabView].Controls[0]);
            Program.MainForm.DockTabControl.TabPages[countTabView].Text = strTabName;

            // Contents, Panes and DockWindows use continue to move on to the next element.
            // FloatWindows and unknown element names use break, leaving the switch and reaching
            // the restore code below, which throws if any of the four arrays is still null.
            foreach (XmlNodeManager nodeManager in root.Childs)
            {

                switch (nodeManager.XmlNode.Name)
                {
                case "ContentsTabs":
                    {
                        contents = null;
                        panes = null;
                        dockWindows = null;
                        floatWindows = null;


                        countTabView = LoadContentsTabs(nodeManager);
                        // The saved Index picks the target tab by position in TabPages,
                        // independent of the order in which sections appear.
                        dockPanel = ((DockPanel)Program.MainForm.DockTabControl.TabPages[countTabView].Controls[0]);


                        
                        // Without a Name attribute the tab gets the default name followed by its
                        // index, for example the default name plus " 2" for index 2.
                        strTabName = nodeManager.GetAttributeString("Name", L.T("Рабочий стол") + " " + countTabView.ToString());
                        Program.MainForm.DockTabControl.TabPages[countTabView].Text = strTabName; 

                        // Missing per-tab values fall back to the current dps fields, which hold
                        // the root's values or the previous tab's.
                        dps.DockLeftPortion = nodeManager.GetAttributeDouble("DockLeftPortion", dps.DockLeftPortion);
                        dps.DockRightPortion = nodeManager.GetAttributeDouble("DockRightPortion", dps.DockRightPortion);
                        dps.DockTopPortion = nodeManager.GetAttributeDouble("DockTopPortion", dps.DockTopPortion);
                        dps.DockBottomPortion = nodeManager.GetAttributeDouble("DockBottomPortion", dps.DockBottomPortion);
                        dps.IndexActiveDocumentPane = nodeManager.GetAttributeInt32("ActiveDocumentPane", dps.IndexActiveDocumentPane);
                        dps.IndexActivePane = nodeManager.GetAttributeInt32("ActivePane", dps.IndexActivePane);
                       
                        continue;
                    }
                case "Contents":
                     {
                        contents = LoadContents(nodeManager);
                        continue;
                    }
                case "Panes":
                    {
                        panes = LoadPanes(nodeManager);
                        continue;
                    }
                case "DockWindows":
                    {
                        // Takes the current tab's panel because the result array is sized by that
                        // panel's DockWindows count.
                        dockWindows = LoadDockWindows(nodeManager, dockPanel);
                        continue;
                    }
                case "FloatWindows":
                    {
                        floatWindows = LoadFloatWindows(nodeManager);
                        // A break rather than continue: FloatWindows closes a tab's group, so
                        // control leaves the switch and restores this tab.
                        break;
                    }
                default: 
                    break;

                }

                // An unknown element reaching this point throws unless all four sections of the
                // current tab are already loaded.
                if (contents == null || panes == null || dockWindows == null || floatWindows == null)
                    throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidFormatVersion);


                // The whole XML is already in doc, so closing here doesn't affect the tabs still
                // to be read.
                if (closeStream)
                    stream.Close();

                try
                {
                    // Layout stays suspended for the whole replay and is resumed after the
                    // placeholder cleanup at the end of this pass.
                    dockPanel.SuspendLayout(true);
                    // Load DockPanel configuration
                    dockPanel.DockLeftPortion = dps.DockLeftPortion;
                    dockPanel.DockRightPortion = dps.DockRightPortion;
                    dockPanel.DockTopPortion = dps.DockTopPortion;
                    dockPanel.DockBottomPortion = dps.DockBottomPortion;

                    // Restore zorder of dock windows
                    try
                    {
                        // Selection by repeated maximum: each pass picks the largest saved
                        // ZOrderIndex below the previous pick and brings that window to front.
                        // Windows are therefore raised in descending order, and the smallest index
                        // ends frontmost, as index 0 is in a Controls collection. Saved indices
                        // 3,1,2 are raised in the order 3,2,1. If a pass finds no candidate,
                        // indexDockWindow stays -1 and the empty catch abandons the rest of this
                        // step.
                        int prevMaxDockWindowZOrder = int.MaxValue;
                        for (int i = 0; i < dockWindows.Length; i++)
                        {
                            // Find next max ZOrder
                            int currMaxDockWindowZOrder = -1;
                            int indexDockWindow = -1;
                            for (int j = 0; j < dockWindows.Length; j++)
                            {
                                if (dockWindows[j].ZOrderIndex > currMaxDockWindowZOrder && dockWindows[j].ZOrderIndex < prevMaxDockWindowZOrder)
                                {
                                    currMaxDockWindowZOrder = dockWindows[j].ZOrderIndex;
                                    indexDockWindow = j;
                                }
                            }
                            // Looked up by DockState, so each saved entry maps to the live dock
                            // window for that state.
                            dockPanel.DockWindows[dockWindows[indexDockWindow].DockState].BringToFront();
                            prevMaxDockWindowZOrder = currMaxDockWindowZOrder;
                        }
                    }
                    catch
                    {
                    }

                    // Create deserialized dummy contents.
                    try
                    {
                        for (int i = 0; i < contents.Length; i++)
                        {
                            // The callback gets the content's own node as written by SaveTemplate.
                            // A null result is replaced by a DummyContent so every saved content
                            // still gets an entry in the panel.
                            IDockContent content = deserializeContent(contents[i].NodeManager);

                            if (content == null)
                                content = new DummyContent();

                            content.DockHandler.DockPanel = dockPanel;
                            content.DockHandler.AutoHidePortion = contents[i].AutoHidePortion;
                            // Every content starts hidden; the saved IsHidden is applied later,
                            // after panes and z-order are rebuilt.
                            content.DockHandler.IsHidden = true;
                            content.DockHandler.IsFloat = contents[i].IsFloat;
                        }
                    }
                    catch
                    {
                    }

                    // Restore panes
                    try
                    {
                        // The first content of a saved pane creates it with the saved DockState,
                        // and the rest join it through FloatPane or PanelPane depending on whether
                        // that state is Float. Panes are created in saved order, which later steps
                        // rely on when they index dockPanel.Panes by saved pane ID.
                        for (int i = 0; i < panes.Length; i++)
                        {
                            DockPane pane = null;

                            for (int j = 0; j < panes[i].IndexContents.Length; j++)
                            {
                                IDockContent content = dockPanel.Contents[panes[i].IndexContents[j]];
                                if (content == null)
                                {
                                    content = new DummyContent();
                                    content.DockHandler.DockPanel = dockPanel;
                                    content.DockHandler.IsHidden = true;
                                }

                                if (j == 0)
                                    pane = dockPanel.DockPaneFactory.CreateDockPane(content, panes[i].DockState, false);
                                else if (panes[i].DockState == DockState.Float)
                                    content.DockHandler.FloatPane = pane;
                                else
                                    content.DockHandler.PanelPane = pane;
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Restore nested panes
                    try
                    {
                        // Each saved nested pane is docked into the live dock window for its saved
                        // DockState, next to prevPane with the saved alignment and proportion. A
                        // PrevPane of -1 uses the window's default previous pane, and entries
                        // whose pane index is past the current Panes count are skipped.
                        for (int nDockWindows = 0; nDockWindows < dockWindows.Length; nDockWindows++)
                        {
                            for (int nPanes = 0; nPanes < dockWindows[nDockWindows].NestedPanes.Length; nPanes++)
                            {
                                DockWindow dockWindow = dockPanel.DockWindows[dockWindows[nDockWindows].DockState];
                                int indexPane = dockWindows[nDockWindows].NestedPanes[nPanes].IndexPane;
                                if (indexPane < dockPanel.Panes.Count)
                                {
                                    DockPane pane = dockPanel.Panes[indexPane];
                                    int indexPrevPane = dockWindows[nDockWindows].NestedPanes[nPanes].IndexPrevPane;
                                    DockPane prevPane = (indexPrevPane == -1) ? dockWindow.NestedPanes.GetDefaultPreviousPane(pane) : dockPanel.Panes[indexPrevPane];
                                    DockAlignment alignment = dockWindows[nDockWindows].NestedPanes[nPanes].Alignment;
                                    double proportion = dockWindows[nDockWindows].NestedPanes[nPanes].Proportion;
                                    pane.DockTo(dockWindow, prevPane, alignment, proportion);
                                    // A pane whose saved state matches this window takes the
                                    // window's z-order for the content sort below; other panes
                                    // keep the -1 set by LoadPanes.
                                    if (panes[indexPane].DockState == dockWindow.DockState)
                                        panes[indexPane].ZOrderIndex = dockWindows[nDockWindows].ZOrderIndex;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Restore float windows
                    try 
                    {
                        // The first nested pane creates the float window at the saved bounds.
                        // Later panes dock into it relative to prevPane, with -1 meaning no
                        // previous pane.
                        for (int nWindows = 0; nWindows < floatWindows.Length; nWindows++)
                        {
                            FloatWindow floatWindow = null;
                            for (int nPanes = 0; nPanes < floatWindows[nWindows].NestedPanes.Length; nPanes++)
                            {
                                int indexPane = floatWindows[nWindows].NestedPanes[nPanes].IndexPane;
                                DockPane pane = dockPanel.Panes[indexPane];
                                if (nPanes == 0)
                                    floatWindow = dockPanel.FloatWindowFactory.CreateFloatWindow(dockPanel, pane, floatWindows[nWindows].Bounds);
                                else
                                {
                                    int indexPrevPane = floatWindows[nWindows].NestedPanes[nPanes].IndexPrevPane;
                                    DockPane prevPane = indexPrevPane == -1 ? null : dockPanel.Panes[indexPrevPane];
                                    DockAlignment alignment = floatWindows[nWindows].NestedPanes[nPanes].Alignment;
                                    double proportion = floatWindows[nWindows].NestedPanes[nPanes].Proportion;
                                    pane.DockTo(floatWindow, prevPane, alignment, proportion);
                                }
                                // Same z-order hand-off as for dock windows, using the float
                                // window's saved position in FloatWindows.
                                if (panes[indexPane].DockState == floatWindow.DockState)
                                    panes[indexPane].ZOrderIndex = floatWindows[nWindows].ZOrderIndex;
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Sort restored contents by ZOrder.
                    var index = new int[contents.Length];
                    // Orders content positions by their pane's z-order, ascending, with an
                    // exchange sort; contents without a pane count as 0. It relies on the live
                    // Panes order matching the saved pane array. Contents 0,1,2 in panes with
                    // z-orders 2,-1,0 give index = 1,2,0.
                    if (contents.Length > 0)
                    {
                        for (int i = 0; i < index.Length; i++)
                            index[i] = i;

                        for (int i = 0; i < contents.Length - 1; i++)
                        {
                            for (int j = i + 1; j < contents.Length; j++)
                            {
                                DockPane pane1 = dockPanel.Contents[index[i]].DockHandler.Pane;
                                int zOrder1 = pane1 == null ? 0 : panes[dockPanel.Panes.IndexOf(pane1)].ZOrderIndex;
                                DockPane pane2 = dockPanel.Contents[index[j]].DockHandler.Pane;
                                int zOrder2 = pane2 == null ? 0 : panes[dockPanel.Panes.IndexOf(pane2)].ZOrderIndex;
                                if (zOrder1 > zOrder2)
                                {
                                    int temp = index[i];
                                    index[i] = index[j];
                                    index[j] = temp;
                                }
                            }
                        }
                    }
                    // Restore contents
                    for (int i = 0; i < contents.Length; i++)
                    {
                        // Visibility is applied in z-order, contents in non-document panes first
                        // and document contents in the next loop. Contents that ended up with no
                        // pane keep the hidden state set earlier.
                        IDockContent content = dockPanel.Contents[index[i]];
                        if (content.DockHandler.Pane != null && content.DockHandler.Pane.DockState != DockState.Document)
                            content.DockHandler.IsHidden = contents[index[i]].IsHidden;
                    }
                    for (int i = 0; i < contents.Length; i++)
                    {
                        IDockContent content = dockPanel.Contents[index[i]];
                        if (content.DockHandler.Pane != null && content.DockHandler.Pane.DockState == DockState.Document)
                            content.DockHandler.IsHidden = contents[index[i]].IsHidden;
                    }

                    // Set active content
                    for (int i = 0; i < panes.Length; i++)
                        dockPanel.Panes[i].ActiveContent = panes[i].IndexActiveContent == -1 ? null : dockPanel.Contents[panes[i].IndexActiveContent];
                }
                catch (Exception ex)
                {
                    // Any failure above ends this tab's replay here, but activation, placeholder
                    // cleanup and ResumeLayout still run.
                    System.Diagnostics.Trace.TraceError(ex.Message + "\r\n" + ex.StackTrace);
                }


                // Set Documnet/Pane activation
                try
                {
                    // The document pane is activated first and the active pane second, each in its
                    // own try, so the active pane is still activated if the first step fails.
                    if (dps.IndexActiveDocumentPane != -1)
                        dockPanel.Panes[dps.IndexActiveDocumentPane].Activate();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.Message + "\r\n" + ex.StackTrace);
                }

                try
                {
                    if (dps.IndexActivePane != -1)
                        dockPanel.Panes[dps.IndexActivePane].Activate();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.Message + "\r\n" + ex.StackTrace);
                }

                // Clean up dummy contents
                try
                {
                    // Removes the placeholders made for contents the callback couldn't create. It
                    // walks backward so that, if closing a placeholder drops it from Contents, no
                    // entry not yet visited is shifted.
                    for (int i = dockPanel.Contents.Count - 1; i >= 0; i--)
                    {
                        if (dockPanel.Contents[i] is DummyContent)
                            dockPanel.Contents[i].DockHandler.Form.Close();
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.Message + "\r\n" + ex.StackTrace);
                }

                // Balances the SuspendLayout at the start of this tab's replay.
                dockPanel.ResumeLayout(true, true);
            }

            // Runs once, after every tab has been rebuilt.
            Program.MainForm.DockTabControl.SelectedTab = Program.MainForm.DockTabControl.TabPages[indexActiveTab];
            return true;
        }

        /// <summary>
        /// Returns the target tab's position, or 0 when the Index attribute is absent.
        /// </summary>
        private static int LoadContentsTabs(XmlNodeManager xmlIn)
        {
            return xmlIn.GetAttributeInt32("Index", 0);
        }

        /// <summary>
        /// Reads one ContentStruct per child and ignores the Count attribute. It returns null when
        /// there are no children, which makes the loader's null check throw for that tab, and it
        /// throws for any child not named Content. Assigning through contents[index] works because
        /// an array element of struct type is a variable; a List&lt;ContentStruct&gt; would need a
        /// copy and a reassignment.
        /// </summary>
        private static ContentStruct[] LoadContents(XmlNodeManager xmlIn)
        {
            if (!xmlIn.Childs.Any())
                return null;

            var contents = new ContentStruct[xmlIn.Childs.Count()];
            // Starts at -1 so the pre-increment fills slots 0,1,2,...
            int index = -1;
            foreach (XmlNodeManager contentNM in xmlIn.Childs)
            {
                if (contentNM.XmlNode.Name != "Content")
                    throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

                index++;
                contents[index].NodeManager = contentNM;
                contents[index].AutoHidePortion = contentNM.GetAttributeDouble("AutoHidePortion", 0.0);
                contents[index].IsHidden = contentNM.GetAttributeBoolean("IsHidden", false);
                contents[index].IsFloat = contentNM.GetAttributeBoolean("IsFloat", false);
            }

            return contents;
        }

        /// <summary>
        /// Sizes the result by the Count attribute, then requires children named Pane whose IDs run
        /// 0,1,2,... in document order. A gap throws ArgumentException, and more children than
        /// Count overrun the array. Count 0 returns an empty array, which the loader accepts.
        /// </summary>
        private static PaneStruct[] LoadPanes(XmlNodeManager xmlIn)
        {
            int countPanes = xmlIn.GetAttributeInt32("Count", 0);
            var panes = new PaneStruct[countPanes];
            if (countPanes < 1)
                return panes;

            int index = -1;
            foreach (XmlNodeManager paneNM in xmlIn.Childs)
            {
                int id = paneNM.GetAttributeInt32("ID", -1);
                if (paneNM.XmlNode.Name != "Pane" || id != ++index)
                    throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

                panes[index].DockState = (DockState)paneNM.GetAttributeInt32("DockState", 0);
                panes[index].IndexActiveContent = paneNM.GetAttributeInt32("ActiveContent", 0);
                // -1 marks a pane no window has claimed yet; the nested-pane steps replace it with
                // the owning window's z-order.
                panes[index].ZOrderIndex = -1;

                // The pane's content list is read from its first child, matching the single
                // Contents child the saver writes; the parent's Tag is passed on to the new
                // manager.
                XmlNodeManager paneContentsNM = new XmlNodeManager(paneNM.XmlNode.FirstChild, xmlIn.Tag);
                int countContents = paneContentsNM.GetAttributeInt32("Count", 0);
                panes[index].IndexContents = new int[countContents];
                if (countContents < 1)
                    continue;

                int contentIndex = -1;
                foreach (XmlNodeManager contentNM in paneContentsNM.Childs)
                {
                    int contentId = contentNM.GetAttributeInt32("ID", -1);
                    if (contentNM.XmlNode.Name != "Content" || contentId != ++contentIndex)
                        throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

                    // Stores RefIDs, which are positions in the panel-wide Contents list, not IDs
                    // within the pane.
                    panes[index].IndexContents[contentIndex] = contentNM.GetAttributeInt32("RefID", 0);
                }
            }

            return panes;
        }

        /// <summary>
        /// Sized by the live panel's DockWindows count, not by the file, so the file may hold at
        /// most that many DockWindow elements. Slots the file doesn't fill keep default values with
        /// a null NestedPanes array.
        /// </summary>
        private static DockWindowStruct[] LoadDockWindows(XmlNodeManager xmlIn, DockPanel dockPanel)
        {
            var dockWindows = new DockWindowStruct[dockPanel.DockWindows.Count];
            int index = -1;
            foreach (XmlNodeManager dockWindowNM in xmlIn.Childs)
            {
                int id = dockWindowNM.GetAttributeInt32("ID", -1);
                if (dockWindowNM.XmlNode.Name != "DockWindow" || id != ++index)
                    throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

                dockWindows[index].DockState = (DockState)dockWindowNM.GetAttributeInt32("DockState", 0);
                dockWindows[index].ZOrderIndex = dockWindowNM.GetAttributeInt32("ZOrderIndex", 0);

                XmlNodeManager nestedPanesNM = new XmlNodeManager(dockWindowNM.XmlNode.FirstChild, xmlIn.Tag);
                // Either name is accepted for the nested-pane list; the saver writes NestedPanes.
                if (nestedPanesNM.XmlNode.Name != "DockList" && nestedPanesNM.XmlNode.Name != "NestedPanes")
                    throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

                int countPanes = nestedPanesNM.GetAttributeInt32("Count", 0);
                dockWindows[index].NestedPanes = new NestedPane[countPanes];
                if (countPanes < 1)
                    continue;

                int paneIndex = -1;
                foreach (XmlNodeManager nestedPaneNM in nestedPanesNM.Childs)
                {
                    int paneId = nestedPaneNM.GetAttributeInt32("ID", -1);
                    if (nestedPaneNM.XmlNode.Name != "Pane" || paneId != ++paneIndex)
                        throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

                    dockWindows[index].NestedPanes[paneIndex].IndexPane = nestedPaneNM.GetAttributeInt32("RefID", 0);
                    // PrevPane defaults to 0 when absent, which selects the first pane rather than
                    // the default previous pane that -1 would give.
                    dockWindows[index].NestedPanes[paneIndex].IndexPrevPane = nestedPaneNM.GetAttributeInt32("PrevPane", 0);
                    dockWindows[index].NestedPanes[paneIndex].Alignment = (DockAlignment)nestedPaneNM.GetAttributeInt32("Alignment", 0);
                    dockWindows[index].NestedPanes[paneIndex].Proportion = nestedPaneNM.GetAttributeDouble("Proportion", 0.0);
                }
            }

            return dockWindows;
        }

        /// <summary>
        /// Same layout as LoadDockWindows, but sized by the Count attribute, and with Bounds and
        /// Alignment parsed from text.
        /// </summary>
        private static FloatWindowStruct[] LoadFloatWindows(XmlNodeManager xmlIn)
        {
            EnumConverter dockAlignmentConverter = new EnumConverter(typeof(DockAlignment));
            RectangleConverter rectConverter = new RectangleConverter();

            int countFloatWindows = xmlIn.GetAttributeInt32("Count", 0);
            var floatWindows = new FloatWindowStruct[countFloatWindows];
            if (countFloatWindows < 1)
                return floatWindows;

            int index = -1;
            foreach (XmlNodeManager floatWindowNM in xmlIn.Childs)
            {
                int id = floatWindowNM.GetAttributeInt32("ID", -1);
                if (floatWindowNM.XmlNode.Name != "FloatWindow" || id != ++index)
                    throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

                // Parsed with the invariant culture, the counterpart of ConvertToInvariantString
                // in the saver.
                floatWindows[index].Bounds = (Rectangle)rectConverter.ConvertFromInvariantString(floatWindowNM.GetAttributeString("Bounds", ""));
                floatWindows[index].ZOrderIndex = floatWindowNM.GetAttributeInt32("ZOrderIndex", 0);

                XmlNodeManager nestedPanesNM = new XmlNodeManager(floatWindowNM.XmlNode.FirstChild, xmlIn.Tag);
                if (nestedPanesNM.XmlNode.Name != "DockList" && nestedPanesNM.XmlNode.Name != "NestedPanes")
                    throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

                int countPanes = nestedPanesNM.GetAttributeInt32("Count", 0);
                floatWindows[index].NestedPanes = new NestedPane[countPanes];
                if (countPanes < 1)
                    continue;

                int paneIndex = -1;
                foreach (XmlNodeManager nestedPaneNM in nestedPanesNM.Childs)
                {
                    int paneId = nestedPaneNM.GetAttributeInt32("ID", -1);
                    if (nestedPaneNM.XmlNode.Name != "Pane" || paneId != ++paneIndex)
                        throw new ArgumentException(Strings.DockPanel_LoadFromXml_InvalidXmlFormat);

                    floatWindows[index].NestedPanes[paneIndex].IndexPane = nestedPaneNM.GetAttributeInt32("RefID", 0);
                    floatWindows[index].NestedPanes[paneIndex].IndexPrevPane = nestedPaneNM.GetAttributeInt32("PrevPane", 0);
                    // Alignment goes through EnumConverter from its text, which accepts the
                    // numeric value the saver writes as well as an enum name; dock windows read
                    // the same attribute as an integer instead.
                    floatWindows[index].NestedPanes[paneIndex].Alignment = (DockAlignment)dockAlignmentConverter.ConvertFrom(nestedPaneNM.GetAttributeString("Alignment", ""));
                    floatWindows[index].NestedPanes[paneIndex].Proportion = nestedPaneNM.GetAttributeDouble("Proportion", 0.0);
                }
            }

            return floatWindows;
        }

        #endregion

        #region Nested type: DockPanelStruct

        /// <summary>
        /// Panel-wide values read from the root and from each ContentsTabs: the four docking
        /// portions, plus the saved positions in Panes of the active document pane and the active
        /// pane, where -1 means none.
        /// </summary>
        private struct DockPanelStruct
        {
            private double m_dockBottomPortion;
            private double m_dockLeftPortion;
            private double m_dockRightPortion;
            private double m_dockTopPortion;
            private int m_indexActiveDocumentPane;
            private int m_indexActivePane;

            public double DockLeftPortion
            {
                get { return m_dockLeftPortion; }
                set { m_dockLeftPortion = value; }
            }

            public double DockRightPortion
            {
                get { return m_dockRightPortion; }
                set { m_dockRightPortion = value; }
            }

            public double DockTopPortion
            {
                get { return m_dockTopPortion; }
                set { m_dockTopPortion = value; }
            }

            public double DockBottomPortion
            {
                get { return m_dockBottomPortion; }
                set { m_dockBottomPortion = value; }
            }

            public int IndexActiveDocumentPane
            {
                get { return m_indexActiveDocumentPane; }
                set { m_indexActiveDocumentPane = value; }
            }

            public int IndexActivePane
            {
                get { return m_indexActivePane; }
                set { m_indexActivePane = value; }
            }
        }

        #endregion

        #region Nested type: DockWindowStruct

        /// <summary>
        /// One saved docked window: the DockState that selects the live window, its saved position
        /// among the panel's controls, and the panes nested in it.
        /// </summary>
        private struct DockWindowStruct
        {
            private DockState m_dockState;
            private NestedPane[] m_nestedPanes;
            private int m_zOrderIndex;

            public DockState DockState
            {
                get { return m_dockState; }
                set { m_dockState = value; }
            }

            public int ZOrderIndex
            {
                get { return m_zOrderIndex; }
                set { m_zOrderIndex = value; }
            }

            public NestedPane[] NestedPanes
            {
                get { return m_nestedPanes; }
                set { m_nestedPanes = value; }
            }
        }

        #endregion

        #region Nested type: FloatWindowStruct

        /// <summary>
        /// One saved floating window: its normal bounds, its position in the panel's FloatWindows,
        /// and its nested panes, the first of which creates the window.
        /// </summary>
        private struct FloatWindowStruct
        {
            private Rectangle m_bounds;
            private NestedPane[] m_nestedPanes;
            private int m_zOrderIndex;

            public Rectangle Bounds
            {
                get { return m_bounds; }
                set { m_bounds = value; }
            }

            public int ZOrderIndex
            {
                get { return m_zOrderIndex; }
                set { m_zOrderIndex = value; }
            }

            public NestedPane[] NestedPanes
            {
                get { return m_nestedPanes; }
                set { m_nestedPanes = value; }
            }
        }

        #endregion

        #region Nested type: ContentStruct

        /// <summary>
        /// One saved content's docking flags, plus the XML node handed to the deserialize callback.
        /// </summary>
        private struct ContentStruct
        {
            private double m_autoHidePortion;
            private bool m_isHidden;
            private bool m_isFloat;

            private XmlNodeManager m_nodemanager;

            public XmlNodeManager NodeManager
            {
                get { return m_nodemanager; }
                set { m_nodemanager = value; }
            }

            public double AutoHidePortion
            {
                get { return m_autoHidePortion; }
                set { m_autoHidePortion = value; }
            }

            public bool IsHidden
            {
                get { return m_isHidden; }
                set { m_isHidden = value; }
            }

            public bool IsFloat
            {
                get { return m_isFloat; }
                set { m_isFloat = value; }
            }

        }

        #endregion

        #region Nested type: PaneStruct

        /// <summary>
        /// One saved pane: its DockState, its active content and its member contents, the last two
        /// as positions in the panel's Contents.
        /// </summary>
        private struct PaneStruct
        {
            private int[] m_indexContents;
            private int m_indexActiveContent;
            private DockState m_dockState;
            /// <summary>
            /// -1 until a dock or float window claims the pane; used to order contents before
            /// visibility is restored.
            /// </summary>
            private int m_zOrderIndex;

            public DockState DockState
            {
                get { return m_dockState; }
                set { m_dockState = value; }
            }

            public int IndexActiveContent
            {
                get { return m_indexActiveContent; }
                set { m_indexActiveContent = value; }
            }

            public int[] IndexContents
            {
                get { return m_indexContents; }
                set { m_indexContents = value; }
            }
            public int ZOrderIndex
            {
                get{return m_zOrderIndex;}
                set{m_zOrderIndex = value;}
            }
        }

        #endregion

        #region Nested type: NestedPane

        /// <summary>
        /// One pane's place inside a dock or float window: the pane as a position in Panes, the
        /// pane it is docked against (-1 for none), and the alignment and proportion of the split.
        /// </summary>
        private struct NestedPane
        {
            private DockAlignment m_alignment;
            private int m_indexPane;
            private int m_indexPrevPane;
            private double m_proportion;

            public int IndexPane
            {
                get { return m_indexPane; }
                set { m_indexPane = value; }
            }

            public int IndexPrevPane
            {
                get { return m_indexPrevPane; }
                set { m_indexPrevPane = value; }
            }

            public DockAlignment Alignment
            {
                get { return m_alignment; }
                set { m_alignment = value; }
            }

            public double Proportion
            {
                get { return m_proportion; }
                set { m_proportion = value; }
            }
        }

        #endregion

    }
}
