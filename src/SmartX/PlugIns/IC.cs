/*
 * Discovers, installs, removes and creates plug-in types, and provides the base class for dockable
 * plug-ins. The static constructor of PlugInManager first applies pending deletions and
 * replacements and empties the temp folder. UpdateLoads then scans the user folder (and the
 * application folder in debug mode), loads each assembly and records every browsable plug-in type.
 * GetCommands turns these records into menu items, and clicking one creates, initializes and shows
 * an instance. Downloaded zip packages go straight into the user folder, or into a replacement
 * folder that is moved in on the next start when their files already exist. DockablePlugIn links
 * each control to an optional service id and reacts when the data manager's subscriptions change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using SmartX.Common;
using SmartX.Controls;
using SmartX.Controls.Docking;
using SmartX.Controls.Parents;
using SmartAssembly.Attributes;

namespace SmartX.PlugIns
{
  /// <summary>
  /// Стыкуемый контрол плагин
  /// </summary>
  [DoNotObfuscateType]
  [DoNotObfuscateControlFlow]
  public abstract class DockablePlugIn : InfoControl, IDockablePlugIn
  {
    // полностью реализован на уровне хелпера InfoControl

    private readonly Int32 _ServiceId;
    /// <summary>
    /// Starts true, so the first check reports a change only when the required service turns out to
    /// be missing.
    /// </summary>
    private Boolean _ServiceOK = true;

    protected DockablePlugIn()
    {
      // The id comes from ServiceIdAttribute, and 0 means no service is needed. Only a nonzero id
      // subscribes to the data manager event, and Dispose unsubscribes under the same condition.
      _ServiceId = PlugInManager.GetServiceId(GetType());
      if (_ServiceId != 0)
        Program.dataManagerInternal.ServiceSubscriptionsChanged += OnDataManagerServiceSubscriptionsChanged;
    }

    /// <summary>
    /// Подключен ли объект к необходимому сервису
    /// </summary>
    public Boolean ServiceSubscribed { get { return _ServiceId == 0 || _ServiceOK; } }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Runs the subscription check as soon as the control loads, so the state is known without
      // waiting for the data manager to raise its event.
      OnDataManagerServiceSubscriptionsChanged(this, e);
    }

    private void OnDataManagerServiceSubscriptionsChanged(Object sender, EventArgs e)
    {
      if (_ServiceId == 0)
        return;
      Boolean result = Program.dataManagerInternal.CheckServiceId(_ServiceId);
      // Only a real change is passed on; notifications that repeat the stored state are ignored.
      if (result == _ServiceOK)
        return;
      _ServiceOK = result;
      // The service name is the plug-in's DisplayNameAttribute or its type name, and each
      // notification carries a new token object.
      OnServiceSubscriptionChanged(new ServiceSubscriptionEventArgs(_ServiceId, PlugInManager.GetDisplayName(GetType()), result, new Object()));
    }

    /// <summary>
    /// Обработка изменения состояния подписки на сервис 
    /// </summary>
    /// <param name="e">Параметры события</param>
    protected virtual void OnServiceSubscriptionChanged(ServiceSubscriptionEventArgs e)
    {
      // The default handler only reacts when this control's own service is lost, by alerting the
      // user; subclasses override it to respond themselves.
      if (_ServiceId == e.Id && !e.Subscribed)
        Program.ShowAlertMessage(String.Format("Расширение '{0}' не обрабатывает изменения состояния подписки", Text), OutputIcon.Report);
    }

    private Boolean m_Initialized = false;

    public Boolean Initialized
    {
      get
      {
        return m_Initialized;
      }
    }

    public sealed override bool Initialize()
    {
      // Once initialization has succeeded, further calls return true without running OnInitialize
      // again.
      if (m_Initialized)
        return true;

      try
      {
        String message = "";
        // If OnInitialize throws, m_Initialized keeps its false value, so a later call to
        // Initialize tries again.
        m_Initialized = this.OnInitialize(out message);
        // A failure with an empty message is silent; the caller only sees false.
        if (!m_Initialized && !String.IsNullOrEmpty(message))
          Program.ShowAlertMessage(L.T("Инициализация объекта не произошла по причине:\r\n") + message, OutputIcon.Warning);
        return m_Initialized;
      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(L.T("Инициализация объекта не произошла по причине:\r\n") + exc.Message, OutputIcon.Warning);
      }
      return false;
    }

    /// <summary>
    /// Вызывается при сохранении чарта в шаблон окружения
    /// </summary>
    /// <param name="manager"></param>
    protected sealed override void OnSaveTemplate(XmlNodeManager manager)
    {
      // These attributes are written before the subclass hook runs. NativeType is the type's
      // FullName, the same key that CreateInstanceFromName searches for.
      manager.SetAttribute("ContentType", "PlugIn");
      manager.SetAttribute("NativeType", GetType().FullName);

      try
      {
        // Exceptions from the subclass are shown to the user rather than rethrown, so the
        // attributes above are still kept in the template.
        OnSavingTemplate(manager);
      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(L.T("Сохранение объекта вызвало ошибку:\r\n") + exc.Message, OutputIcon.Warning);
      }
    }

    /// <summary>
    /// Вызывается при загрузке чарта из окружения 
    /// </summary>
    /// <param name="manager"></param>
    protected sealed override void OnLoadTemplate(XmlNodeManager manager)
    {
      try
      {
        OnLoadingTemplate(manager);
      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(L.T("Загрузка объекта вызвала ошибку:\r\n") + exc.Message, OutputIcon.Warning);
      }
    }

    /// <summary>
    /// Функция инициализации чарта. 
    /// </summary>
    /// <param name="message">Сообщение об ошибке</param>
    /// <returns>функция возвращает false, если инициализация не выполнена, например, по причине невозможности загрузки данных</returns>
    protected virtual Boolean OnInitialize(out String message)
    {
      message = "";
      return true;
    }

    /// <summary>
    /// Вызывается при сохранении чарта в шаблон окружения
    /// </summary>
    /// <param name="manager"></param>
    protected virtual void OnSavingTemplate(XmlNodeManager manager) { }

    /// <summary>
    /// Вызывается при загрузке чарта из окружения 
    /// </summary>
    /// <param name="manager"></param>
    protected virtual void OnLoadingTemplate(XmlNodeManager manager) { }

    /// <summary>
    /// Предпочитаемый размер окна при первом открытии
    /// </summary>
    public virtual Size PrefferedSize
    {
      // Default size of 600 by 400 for subclasses that do not override it.
      get { return new Size(600, 400); }
    }

    protected void RequestServiceSubscription()
    {
    }

    protected sealed override void Dispose(Boolean disposing)
    {
      base.Dispose(disposing);
      // Removing the handler stops the data manager's event from holding a reference to the
      // disposed control.
      if (disposing && _ServiceId != 0)
        Program.dataManagerInternal.ServiceSubscriptionsChanged -= OnDataManagerServiceSubscriptionsChanged;
    }
  }

  internal static class PlugInManager
  {  
    public enum InstallResult { OK, NeedRestart, NotPerformed, MsiOnly, Failed }

    private sealed class PlugInDescr
    {
      public Type type;
      public String fileName;
      public String displayName;
      public String description;
      public Version version; 
    }

    /// <summary>
    /// One record per discovered plug-in type, with no duplicates by type. GetCommands replaces it
    /// with a copy sorted by display name.
    /// </summary>
    private static List<PlugInDescr> m_LoadedTypes = new List<PlugInDescr>();
    /// <summary>
    /// Keyed by full file path. An entry is added as soon as the assembly loads, even if the file
    /// holds no plug-in types, so LoadPath skips the file later and AssemblyResolve can return the
    /// assembly.
    /// </summary>
    private static readonly Dictionary<String, System.Reflection.Assembly> m_LoadedFiles = new Dictionary<string, System.Reflection.Assembly>();
    /// <summary>
    /// Files removed in this session. LoadPath never reloads them, and RemoveFile treats them as
    /// already done.
    /// </summary>
    private static readonly HashSet<String> m_IgnoredFiles = new HashSet<string>();
    private static readonly String m_AppPath;
    private static readonly String m_UsrPath;
    private static readonly String m_RplPath;
    private static readonly String m_TmpPath;
    private static readonly String m_WebUrl;
    /// <summary>
    /// Suffix "64" in a 64-bit process and empty otherwise; it picks the plug-in folder name and
    /// the web index file.
    /// </summary>
    static readonly string bit_str = (Environment.Is64BitProcess) ? "64" : "";

    public static String PlugInAppPath { get { return m_AppPath; } }
    public static String PlugInUserPath { get { return m_UsrPath; } }
    public static String WebUrl { get { return m_WebUrl; } }

    static PlugInManager()
    {
      String userDir = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Properties.WhiteLabel.ProductName);
      // For example, a 64-bit process gets LocalApplicationData\<ProductName>\plugins64\ with a
      // trailing separator, which later string concatenations depend on.
      m_UsrPath = Path.Combine(userDir, "plugins" + bit_str) + Path.DirectorySeparatorChar;
      m_RplPath = Path.Combine(userDir, "toreplace") + Path.DirectorySeparatorChar;
      m_TmpPath = Path.Combine(userDir, "temp") + Path.DirectorySeparatorChar;
      m_AppPath = Path.Combine(Application.StartupPath, "plugins" + bit_str) + Path.DirectorySeparatorChar;
      // Lets plug-in assemblies loaded with LoadFile find each other as dependencies among the
      // assemblies already loaded.
      AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

      m_WebUrl = Properties.Settings.Default.UseDebugPluginPath ? Properties.WhiteLabel.DebugUpdate_Plugin_URL : Properties.WhiteLabel.Update_Plugin_URL;
      // The platform folder is appended straight onto the configured base URL.
      m_WebUrl += Environment.Is64BitProcess ? "x64/" : "x86/";

    
      // This order matters. Files queued for deletion are removed first, then staged replacements
      // are moved into the plug-in folder, all before any assembly there is loaded.
      RemoveFiles();
      CopyFiles(m_RplPath, m_UsrPath);
      ClearFolder(m_TmpPath);
    }

    internal static void UpdateLoads()
    {
      LoadPath(m_UsrPath);

      if (Properties.Settings.Default.UseDebugPluginPath)
        LoadPath(m_AppPath);
    }

    private static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
    {
      String name = args.Name;
      Match match = Regex.Match(name, ".*, Version");
      if (match.Success)
        name = match.Value;

      // Returns the first loaded assembly whose FullName contains the shortened name. Returning
      // null lets the runtime report the failure.
      foreach (var assembly in m_LoadedFiles.Values)
        if (assembly.FullName.Contains(name))
          return assembly;

      return null;
    }

    private static void RemoveFiles()
    {
      if (!string.IsNullOrEmpty(Properties.Settings.Default.RemovePluinsPath))
      {
        // The setting holds full paths separated by ";", built up by RemoveFile.
        var removeFiles = Properties.Settings.Default.RemovePluinsPath.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
        if (removeFiles != null && removeFiles.Length > 0)
        {
          foreach (var file in removeFiles)
          {
            try
            {
              if (File.Exists(file))
                File.Delete(file);
            }
            catch (Exception e)
            {
              Program.ShowAlertMessage(e.Message, OutputIcon.Warning);
            }
          }
        }
        // The list is cleared even if some deletions failed, so failed entries are not retried on
        // the next start.
        Properties.Settings.Default.RemovePluinsPath = "";
        Properties.Settings.Default.Save();
      }
    }
    private static void CopyFiles(String sourceDir, String targetDir)
    {
      if (!Directory.Exists(sourceDir)) 
        return;

      try
      {
        Directory.CreateDirectory(targetDir);
        foreach (var fileName in Directory.GetFiles(sourceDir))
        {
          // Each file is moved by copy then delete, overwriting any file of the same name in the
          // target. Subfolders are merged recursively.
          File.Copy(fileName, Path.Combine(targetDir, Path.GetFileName(fileName)), true);
          File.Delete(fileName);
        }

        foreach (var directory in Directory.GetDirectories(sourceDir))
          CopyFiles(directory, Path.Combine(targetDir, Path.GetFileName(directory)));
        
        // Non-recursive delete, so it succeeds only once the folder is empty. Any exception
        // silently ends the move and leaves the rest in place.
        Directory.Delete(sourceDir);
      }
      catch { }
    }
    private static void ClearFolder(String dir)
    {
      if (!Directory.Exists(dir)) 
        return;

         try
         {
           foreach (var fileName in Directory.GetFiles(dir)) File.Delete(fileName);
           foreach (var folder in Directory.GetDirectories(dir)) ClearFolder(folder); 
           // As in CopyFiles, a failure stops the cleanup without a message.
           Directory.Delete(dir);
         }
         catch { }
    }

    private static void LoadPath(String path)
    {
      try
      {
        if (!Directory.Exists(path)) return;

        // The query is lazy. GetTypesFromFile loads each assembly and records it in m_LoadedFiles
        // only while the foreach below enumerates it. Files already loaded or ignored are never
        // loaded again.
        var files =  from filename in Directory.GetFiles(path)
                     where filename.EndsWith(".dll") || filename.EndsWith(".exe")
                     where !m_LoadedFiles.ContainsKey(filename)
                     where !m_IgnoredFiles.Contains(filename)
                     from type in GetTypesFromFile(filename)
                     let x = new { filename, type}
                     where IsBrowsable(x.type)
                     where IsPlugIn(x.type)
                     where m_LoadedTypes.Count(pd => pd.type == x.type) < 1
                     select new KeyValuePair<String, Type>(x.filename, x.type);

        // A file whose load failed is not recorded, so the next UpdateLoads tries it again.
        foreach (var file in files)
        {
          Type type = file.Value;
          PlugInDescr pd = new PlugInDescr
          {
            type = type,
            fileName = file.Key,
            displayName = GetDisplayName(type),
            description = GetDescription(type),
            version = GetVersion(type)
          };
          m_LoadedTypes.Add(pd);
        }

      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(exc.Message, OutputIcon.Warning);
      }
    }

    internal static Boolean IsLoaded(String filename)
    {
      return m_LoadedFiles.ContainsKey(filename);
    }

    internal static Boolean IsIgnored(String filename)
    {
      return m_IgnoredFiles.Contains(filename);
    }

    internal static Int32 CompareVersion(String filename, Version version)
    {
      // The file's FileVersion string is parsed. The result is positive when the file is newer
      // than version, 0 when equal, and negative when older.
      Version fileVer = new Version(FileVersionInfo.GetVersionInfo(filename).FileVersion);
      return fileVer.CompareTo(version);
    }

    internal static Boolean RemoveFile(String filename)
    {
      // A file removed earlier counts as a success at once.
      if (m_IgnoredFiles.Contains(filename))
        return true;

      List<PlugInDescr> toremove = new List<PlugInDescr>();

      foreach (PlugInDescr pd in m_LoadedTypes)
        if (pd.fileName.Equals(filename))
        {
          if (pd.type.IsSubclassOf(typeof(WindowPlugIn)))
          {
            // A window plug-in that refuses to close aborts the removal before any setting or list
            // is changed. Contents closed earlier in the loop stay closed.
            if (!WindowPlugIn.CloseWindows(pd.type))
              return false;
          }
          else
            Program.MainForm.CloseContents(pd.type);

          toremove.Add(pd);
        }

      // The path is queued in settings. RemoveFiles deletes it on the next start, because the
      // assembly stays loaded in this process.
      String removed = Properties.Settings.Default.RemovePluinsPath;
      if (String.IsNullOrEmpty(removed))
        removed = filename;
      else
        removed = removed + ";" + filename;
      Properties.Settings.Default.RemovePluinsPath = removed;
      Properties.Settings.Default.Save();

      foreach (PlugInDescr pd in toremove)
        m_LoadedTypes.Remove(pd);
      m_LoadedFiles.Remove(filename);
      // Marking the file ignored stops UpdateLoads from loading it again during this session.
      m_IgnoredFiles.Add(filename);
      Program.MainForm.TryInvoke(new Action<bool>(Program.MainForm.UpdatePlugInButtons), true);
      return true;
    }

    internal static ToolStripMenuItem[] GetCommands()
    {
      // The array is sized before sorting; sorting does not change the count.
      ToolStripMenuItem[] commands = new ToolStripMenuItem[m_LoadedTypes.Count];
      m_LoadedTypes = (from o in m_LoadedTypes orderby o.displayName select o).ToList();
      int i = -1;
      foreach (PlugInDescr pd in m_LoadedTypes)
      {
        ToolStripMenuItem mi = new ToolStripMenuItem();
        mi.Text = pd.displayName;
        mi.ToolTipText = pd.description;
        // The record is kept in Tag so that CreateInstanceFromCommand knows which type to create.
        mi.Tag = pd;
        mi.Click += CreateInstanceFromCommand;
        commands[++i] = mi;
      }
      return commands;
    }

    private static void CreateInstanceFromCommand(object sender, EventArgs e)
    {
      try
      {
        var tsi = sender as ToolStripMenuItem;
        if (tsi == null) return;
        // Needs the public parameterless constructor of the recorded type.
        IPlugIn plugin = Activator.CreateInstance((tsi.Tag as PlugInDescr).type) as IPlugIn;

        if (plugin.Initialize())
        {
          if (plugin is WindowPlugIn)
          {
            (plugin as WindowPlugIn).Show();
          }
          else if (plugin is InfoControl)
          {
            // A non-window plug-in floats in the dock panel of the selected tab, which must be the
            // first control on that tab page.
            int index = Program.MainForm.DockTabControl.TabPages.IndexOf(Program.MainForm.DockTabControl.SelectedTab);
            DockPanel dockpanel = (DockPanel)Program.MainForm.DockTabControl.TabPages[index].Controls[0];
            (plugin as InfoControl).Show(dockpanel, DockState.Float);
          }
        }
        else
          plugin.Dispose();
      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(exc.Message, OutputIcon.Warning);
      }
    }

    internal static IPlugIn CreateInstanceFromName(String typename)
    {
      try
      {
        // Matches on FullName and returns null for an unknown name. Creation errors are shown and
        // also give null.
        PlugInDescr descr = m_LoadedTypes.FirstOrDefault(pd => pd.type.FullName == typename);
        if (descr == null) return null;
        return Activator.CreateInstance(descr.type) as IPlugIn;
      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(exc.Message, OutputIcon.Warning);
        return null;
      }
    }

    private static IEnumerable<Type> GetTypesFromFile(String filename)
    {
      try
      {
        System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFile(filename);
        // Registered only after a successful load, so a file that fails to load gives no types and
        // is not recorded.
        m_LoadedFiles.Add(filename, asm);
        return GetSuccesfullyLoadedTypes(asm);
      }
      catch
      {
        return Type.EmptyTypes;
      }
    }

    [DebuggerNonUserCode]
    public static IEnumerable<Type> GetSuccesfullyLoadedTypes(System.Reflection.Assembly assembly)
    {
      try
      {
        return assembly.GetTypes();
      }
      catch (System.Reflection.ReflectionTypeLoadException ex)
      {
        // When some types fail to load, the types that did load are still returned; the failed
        // slots are null and are filtered out.
        return ex.Types.Where(t => t != null);
      }
    }

    internal static Boolean IsPlugIn(Type t)
    {
      try
      {
        if (t.IsSubclassOf(typeof(WindowPlugIn)))
          return true;

        if (t.IsSubclassOf(typeof(DockablePlugIn)))
          return true;

        // A type counts as a plug-in if it derives from WindowPlugIn or DockablePlugIn, or
        // implements ITablePlugIn. Any reflection exception counts as not a plug-in.
        foreach (Type i in t.GetInterfaces())
          if (i == typeof(ITablePlugIn))
            return true;

        return false;
      }
      catch
      {
        return false;
      }
    }

    internal static Boolean IsBrowsable(Type t)
    {
      object[] attrs = t.GetCustomAttributes(typeof(System.ComponentModel.BrowsableAttribute), false);
      // A type with no BrowsableAttribute is browsable; with exactly one, its Browsable value
      // decides.
      return attrs == null || attrs.Length != 1 || (attrs[0] as System.ComponentModel.BrowsableAttribute).Browsable;
    }

    internal static String GetDisplayName(Type t)
    {
      object[] attrs = t.GetCustomAttributes(typeof(System.ComponentModel.DisplayNameAttribute), false);
      // Falls back to the type name when the attribute is missing; GetDescription does the same.
      if (attrs != null && attrs.Length == 1)
        return (attrs[0] as System.ComponentModel.DisplayNameAttribute).DisplayName;
      else
        return t.Name;
    }

    internal static String GetDescription(Type t)
    {
      object[] attrs = t.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
      if (attrs != null && attrs.Length == 1)
        return (attrs[0] as System.ComponentModel.DescriptionAttribute).Description;
      else
        return t.Name;
    }

    private static Version GetVersion(Type t)
    {
      return t.Assembly.GetName().Version;
    }

    internal static void ReadWeb()
    {
      // For example, a 64-bit process reads ".../x64/index64.xml" under the plug-in URL.
      String url = m_WebUrl + "index" + bit_str + ".xml";
      System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
      // With no resolver, the document cannot fetch external entities or DTDs while loading.
      doc.XmlResolver = null;
      doc.Load(url);
      // Only the first child of the document's top-level node at index 1 is processed as a plug-in
      // entry.
      InstallPlugIn(doc.ChildNodes[1].ChildNodes[0]);
    }

    internal static InstallResult InstallPlugIn(System.Xml.XmlNode xml)
    {
      InstallResult result = InstallResult.NotPerformed;

      try
      {
        foreach (System.Xml.XmlNode packagesNode in xml.ChildNodes)
          if (packagesNode.Name == "Packages")
            foreach (System.Xml.XmlNode packNode in packagesNode.ChildNodes)
              switch (packNode.Name)
              {
                case "Zip":
                  // A zip result always replaces the current result, so the last zip package
                  // decides when several are listed.
                  result = InstallZip(packNode);
                  break;
                case "Msi":
                  InstallMsi(packNode);
                  // Msi and Exe packages only raise NotPerformed to MsiOnly and never override a
                  // zip result. Their own failures are shown but do not change the result.
                  if (result == InstallResult.NotPerformed)
                    result = InstallResult.MsiOnly;
                  break;
                case "Exe":
                  InstallExe(packNode);
                  if (result == InstallResult.NotPerformed)
                    result = InstallResult.MsiOnly;
                  break;
              }

        return result;
      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(exc.Message, OutputIcon.Warning);
        return InstallResult.Failed;
      }
    }

    private static void InstallMsi(System.Xml.XmlNode packNode)
    {
      String name = packNode.InnerText;

      // The extension is added when missing, so both "name" and "name.msi" download "name.msi"
      // into the temp folder.
      if (!name.EndsWith(".msi"))
        name = name + ".msi";

      String url = m_WebUrl + name;
      String path = m_TmpPath + name;

      try
      {
        if (!Directory.Exists(m_TmpPath))
          Directory.CreateDirectory(m_TmpPath);

        using (System.Net.WebClient wc = new System.Net.WebClient())
          wc.DownloadFile(url, path);

        if (File.Exists(path))
        {
          Process process = Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = path, UseShellExecute = true });
          // Blocks the calling thread until the installer exits, then deletes the downloaded file.
          process.WaitForExit();
          File.Delete(path);
        }
      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(exc.Message, OutputIcon.Warning);
      }
    }

    private static void InstallExe(System.Xml.XmlNode packNode)
    {
      String name = packNode.InnerText;

      if (!name.EndsWith(".exe"))
        name = name + ".exe";

      String url = m_WebUrl + name;
      String path = m_TmpPath + name;

      try
      {
        if (!Directory.Exists(m_TmpPath))
          Directory.CreateDirectory(m_TmpPath);

        using (System.Net.WebClient wc = new System.Net.WebClient())
          wc.DownloadFile(url, path);

        if (File.Exists(path))
        {
          Process process = Process.Start(new System.Diagnostics.ProcessStartInfo
          {
            FileName = path,
            UseShellExecute = true,
          });
          
          process.WaitForExit();
          File.Delete(path);
        }
      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(exc.Message, OutputIcon.Warning);
      }
    }
    
    private static InstallResult InstallZip(System.Xml.XmlNode packNode)
    {
      String name = packNode.InnerText;
      // Makes code-page encodings available, which .NET Core and later do not provide by default.
      System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

      if (!name.EndsWith(".zip"))
        name = name + ".zip";

      String url = m_WebUrl + name;
      String path = m_TmpPath + name;
      Ionic.Zip.ZipFile zipfile = null;
      
      try
      {
        if (!Directory.Exists(m_TmpPath))
          Directory.CreateDirectory(m_TmpPath);

        using (System.Net.WebClient wc = new System.Net.WebClient())
          wc.DownloadFile(url, path);

        if (File.Exists(path))
        {
          zipfile = new Ionic.Zip.ZipFile(path);
          Boolean notlocked = true;

          foreach (Ionic.Zip.ZipEntry en in zipfile)
          {
            // If any entry already exists in the user folder, that file may be held by a loaded
            // assembly, so the whole package goes to the replacement folder instead.
            if (File.Exists(m_UsrPath + en.FileName))
            {
              notlocked = false;
              break;
            }
          }

          InstallResult result = InstallResult.Failed;
          if (notlocked)
          {
            zipfile.ExtractAll(m_UsrPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
            result = InstallResult.OK;
          }
          else
          {
            // The static constructor moves these files into the user folder on the next start,
            // hence NeedRestart.
            zipfile.ExtractAll(m_RplPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
            result = InstallResult.NeedRestart;
          }

          // Set to null after disposal so the finally block does not dispose it a second time.
          zipfile.Dispose();
          zipfile = null;
          File.Delete(path);
          return result;
        }
      }
      catch (Exception exc)
      {
        Program.ShowAlertMessage(exc.Message, OutputIcon.Warning);
      }
      finally
      {
        if (zipfile != null)
          zipfile.Dispose();
      }

      // Reached when the download fails or leaves no file.
      return InstallResult.Failed;
    }

    internal static Int32 GetServiceId(Type t)
    {
      var attrs = t.GetCustomAttributes(typeof(ServiceIdAttribute), false);
      // Only the first ServiceIdAttribute counts, and 0 stands for no attribute. An explicit id of
      // 0 therefore means no service is required.
      if (attrs != null && attrs.Length != 0)
        return ((ServiceIdAttribute)attrs[0]).Id;
      return 0;
    }
  }
  
  /// <summary>
  /// Атрибут, позволяющий подписаться на сервис пользователя
  /// </summary>
  public sealed class ServiceIdAttribute : Attribute
  {
    private readonly Int32 _Id;

    /// <summary>
    /// Код опции  сервиса пользователя
    /// </summary>
    public Int32 Id { get { return _Id; } }

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="id">Код опции  сервиса пользователя</param>
    public ServiceIdAttribute(Int32 id)
    {
      _Id = id;
    }
  }

  /// <summary>
  /// Содержит данные об изменении подписки на необходимый объекту сервис
  /// </summary>
  public sealed class ServiceSubscriptionEventArgs : EventArgs
  {
    /// <summary>
    /// Код опции  сервиса пользователя
    /// </summary>
    public Int32 Id { get; private set; }
    /// <summary>
    /// Подключен ли объект к сервису
    /// </summary>
    public Boolean Subscribed { get; private set; }
    /// <summary>
    /// Параметр (токен)
    /// </summary>
    public Object Token { get; private set; }
    /// <summary>
    /// Имя сервиса
    /// </summary>
    public String ServiceName { get; private set; }

    /// <summary>
    /// Конструктор 
    /// </summary>
    /// <param name="id">Код опции  сервиса пользователя</param>
    /// <param name="name">Имя сервиса</param>
    /// <param name="subscribed">Подключен ли объект к сервису</param>
    /// <param name="token">Параметр (токен)</param>
    public ServiceSubscriptionEventArgs(Int32 id, String name, Boolean subscribed, Object token)
    {
      Id = id;
      Subscribed = subscribed;
      ServiceName = name;
      // DockablePlugIn passes a new object each time, so no two notifications share a token.
      Token = token;
    }
  }
}
