/*
 * Collects editor plugins of several kinds from a main folder plus optional extra folders, hooks
 * the plugin system's request events, builds menus for them and runs them on demand. The
 * constructor must run first: it creates the plugin host and the system connector. FindPlugins
 * then fills the plugin arrays, the import and export extension tables and the dialog filters.
 * RegisterMenu and SortMenu build the menu tree, and the run, lookup, import, export and check
 * methods use the arrays that FindPlugins filled. A C-plugin started by RunCPlugin(info, …) is
 * also kept in a field, so lookups by module can find it beside the registered ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PEPlugin;
using PEPlugin.Info;
using System.IO;
using PmxLib;
using System.Windows.Forms;
using PEPlugin.Pmx;
using PXCPlugin;

namespace PmxEditor
{
    /// <summary>
    /// プラグイン機能周りのクラス.
    /// </summary>
	internal class PluginManager : IDisposable
	{
		private ToolStripMenuItem m_parentMenu = null;

		/// <summary>
		/// Stays null when the constructor returns early on a locked library; the same happens to
		/// m_system.
		/// </summary>
		private PEPluginHost m_host = null;
		/// <summary>
		/// プラグインの管理用インターフェース.
		/// </summary>
		public PEPluginHost Host
		{
			get { return m_host; }
		}

		/// <summary>
		/// Holds main-folder plugins first, then extra-folder plugins in folder order. This array
		/// index is the plugin number used by RunPlugin, FindRegisteredPluginIndex and the system
		/// connector events.
		/// </summary>
		private PluginInfo<IPEPlugin>[] m_plugins = null;
        /// <summary>
        /// 読み込んだプラグインの数.
        /// </summary>
        public int PluginCount{
            get{
                if (m_plugins == null) return 0;
                return m_plugins.Length;
            }
        }
        /// <summary>
        /// Same ordering as m_plugins: main folder first, then extra folders. Its index is the
        /// C-plugin number used by RunCPlugin and the C-plugin events.
        /// </summary>
        private CPluginInfo[] m_cplugins = null;
        /// <summary>
        /// 読み込んだExtRun-Cプラグインの数.
        /// </summary>
        public int CPluginCount
        {
            get
            {
                if (m_cplugins == null) return 0;
                return m_cplugins.Length;
            }
        }
        /// <summary>
        /// The last C-plugin started by RunCPlugin(CPluginInfo, string). FindCPluginInfo and
        /// GetCPluginInfo(IPXCPlugin) check it after the registered array, until
        /// ReleaseExtRunCPlugin clears it.
        /// </summary>
        CPluginInfo m_ext_cplugin = null;
        /// <summary>
        /// 外部実行プラグインの破棄要請.
        /// </summary>
        public void ReleaseExtRunCPlugin()
        {
            m_ext_cplugin = null;
        }
        /// <summary>
        /// Cプラグイン用の接続.
        /// </summary>
        public IPXCPluginConnector m_cPluginConnector;
        /// <summary>
        /// インポートプラグインのテーブル.
        /// </summary>
		public Dictionary<string, List<PluginInfo<IPEImportPlugin>>> ImportTable { get; private set; }
        /// <summary>
        /// エクスポートプラグインのテーブル.
        /// </summary>
        public Dictionary<string, List<PluginInfo<IPEExportPlugin>>> ExportTable { get; private set; }
        /// <summary>
        /// プラグインが持つモデルファイル用の追加フィルタ.
        /// </summary>
        public string DlgFilter_Import { get; private set; }
        /// <summary>
        /// プラグインが持つモデルファイル用の追加フィルタ.
        /// </summary>
        public string DlgFilter_Export { get; private set; }

        /// <summary>
        /// チェッカープラグインの数.
        /// </summary>
        public int CheckerPluginCount
        {
            get
            {
                if (m_checkerInfos == null)
                    return 0;
                return m_checkerInfos.Length;
            }
        }
		/// <summary>
		/// FindPlugins sets this to null instead of an empty array, so CheckerPluginCount returns 0
		/// and CheckPmx returns null when no checker exists.
		/// </summary>
		public PluginInfo<IPECheckerPlugin>[] m_checkerInfos;

		private PESystemConnector m_system; //プラグインシステム用の接続
        /// <summary>
        /// プラグインシステム用の接続.
        /// </summary>
        public PESystemConnector SystemConnector
        {
            get { return m_system; }
        }

        public PluginManager(PluginBridge bridge)
        {
			// When the library reports itself locked, nothing is created: m_host, m_system and the
			// connectors stay null, and later calls that use them will not have them.
			if( PmxEditorLibClass.IsLocked())
				return;
            
            // The static builders below are taken from this host, so plugins that use
            // PEStaticBuilder share the host's builder objects.
            this.m_host = new PEPluginHost();

			PEPlugin.PEStaticBuilder.Builder = this.m_host.Builder;
			PEPlugin.PEStaticBuilder.ShortBuilder = this.m_host.Builder.SC;
			PEPlugin.PEStaticBuilder.Pmx = this.m_host.Builder.Pmx;

            this.m_system = new PESystemConnector(); //プラグインシステム用の接続
            // Only the referenced assembly named exactly "PEPlugin" supplies the version and file
            // location reported to plugins; if none matches, both stay unset.
            foreach (var item in System.Reflection.Assembly.GetExecutingAssembly().GetReferencedAssemblies())
            {
                if (item.Name == "PEPlugin")
                {
                    this.m_system.PluginVersion = item.Version;
                    this.m_system.AssemblyPath = System.Reflection.Assembly.Load(item).Location;
                }
            }
            // SlimDXAssemblyPath is static and is read only here, so it must be assigned before
            // the manager is built. A path that is null or missing on disk leaves the empty
            // string.
            this.m_system.SDXAssemblyPath = "";
            if (SlimDXAssemblyPath != null && File.Exists(SlimDXAssemblyPath))
            {
                this.m_system.SDXAssemblyPath = SlimDXAssemblyPath;
            }
            // These handlers let plugins list, inspect and start other registered plugins by
            // number. The numbers are checked against counts that FindPlugins sets later.
            this.m_system.Event_FindPlugins += this.Event_FindPlugins;
            this.m_system.Event_GetPluginInfo += this.Event_GetPluginInfo;
            this.m_system.Event_RunPlugin += this.Event_RunPlugin;

            // Bridges the editor's PMD, PMX, form and view connectors and this manager's system
            // connector into one connector, which is handed to the host.
            var connector = new PEConnector();
            connector.SetPmdConnector(bridge.PmdConnector);
            connector.SetPmxConnector(bridge.PmxConnector);
            connector.SetFormConnector(bridge.FormConnector);
            connector.SetViewConnector(bridge.ViewConnector);
            connector.SetSystemConnector(this.m_system);

            PEPlugin.Vme.PEVme.ViewConnector = connector.View.PMDView;

            this.m_host.SetConnector(connector);

            // Each run of a C-plugin, from a menu, by number or through the system events, passes
            // this same connector.
            this.m_cPluginConnector = bridge.CPluginConnector;

            this.m_system.Event_GetCPluginInfo += Event_GetCPluginInfo;
            this.m_system.Event_RunCPlugin += Event_RunCPlugin;

            // Builds fresh run arguments for the module path in e.Path. Any exception is
            // swallowed, which leaves e.Args as the caller set it.
            this.m_system.Event_GetCPluginRunArgsClone += (sender, e) => 
            {
                try 
                {
                    e.Args = new PXCPlugin.PXCPluginRunArgs()
                    {
                        ModulePath = e.Path,
                        Connector = this.m_cPluginConnector
                    };
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// フォルダからプラグイン検索.
        /// </summary>
        /// <param name="folder"></param>
        public void FindPlugins(string folder, string[] extFolders = null)
        {
            // Records only the main folder for plugins to read; extra folders are searched but not
            // recorded.
            this.m_system.PluginFolder = folder;

			this.m_plugins = PluginInfo<IPEPlugin>.FindPlugins(folder, typeof(IPEPlugin).FullName);

            if (extFolders != null)
            {
                List<PluginInfo<IPEPlugin>> ext = new List<PluginInfo<IPEPlugin>>();
                for (int i = 0; i < extFolders.Length; i++)
                { ext.AddRange(PluginInfo<IPEPlugin>.FindPlugins(extFolders[i], typeof(PEPlugin.IPEPlugin).FullName)); }
                if (ext.Count > 0)
                {
                    // The main-folder results are put in front, so their indices come before every
                    // extra-folder plugin. The array is replaced only when extra folders found
                    // something.
                    ext.InsertRange(0, this.m_plugins);
                    this.m_plugins = ext.ToArray();
                }
            }

			// The system event handlers bound plugin numbers against this count.
			this.m_system.RegisteredPluginCount = this.m_plugins.Length;

            // ext_str is shared with fill_filter: each loop sets it to the current plugin's
            // extension before calling fill_filter.
            string ext_str = "";
            string filter = "";

            // Removes '|' from both caption and extension, because '|' separates fields in a
            // dialog filter. For example, caption "Foo" with extension ".abc" appends "|Foo
            // (*.abc)|*.abc".
            Action<string> fill_filter = (cap_) =>
            {
                cap_ = cap_.Replace("|", "");
                ext_str = ext_str.Replace("|", "");
                filter += "|" + cap_ + " (*" + ext_str + ")|*" + ext_str;
            };


			var imports = PluginInfo<IPEImportPlugin>.FindPlugins(folder, typeof(IPEImportPlugin).FullName);

            if (extFolders != null)
            {
                List<PluginInfo<IPEImportPlugin>> ext = new List<PluginInfo<IPEImportPlugin>>();
                for (int i = 0; i < extFolders.Length; i++)
                    ext.AddRange(PluginInfo<IPEImportPlugin>.FindPlugins(extFolders[i], typeof(PEPlugin.IPEImportPlugin).FullName));
                if (ext.Count > 0)
                {
                    ext.InsertRange(0, imports);
                    imports = ext.ToArray();
                }
            }

            // Maps each lowercased extension to every import plugin that declares it, in search
            // order.
            this.ImportTable = new Dictionary<string, List<PluginInfo<IPEImportPlugin>>>(imports.Length);
            
			for (int i = 0; i < imports.Length; i++)
            {
				var plugin = imports[i];
                // Keys are lowercased here and the dictionary uses the default case-sensitive
                // comparer, so CanImportExt and ImportAtExt find a key only if given the same
                // lowercase text.
                ext_str = plugin.Module.Ext.ToLower();

                // A second plugin for a known extension joins that list but adds no filter entry;
                // ImportAtExt then asks the user to choose.
                if (this.ImportTable.ContainsKey(ext_str))
                {
                    this.ImportTable[ext_str].Add(plugin);
                }
                else
                {
					var li = new List<PluginInfo<IPEImportPlugin>>();
					li.Add(plugin);
                    this.ImportTable.Add(ext_str, li);
					// Only the first plugin for each extension adds a filter entry, so every
					// extension appears once in the dialog list.
					fill_filter(plugin.Module.Caption);
                }
            }
            // The plugin entries go between the built-in PMX/PMD/X/PSK entry and the final
            // all-files entry.
            if (string.IsNullOrEmpty(filter))
            { this.DlgFilter_Import = "PMX／PMD／X／PSK (*.pmx;*.pmd;*.x;*.psk)|*.pmx;*.pmd;*.x;*.psk|すべてのファイル (*.*)|*.*"; }
            else
            { this.DlgFilter_Import = "PMX／PMD／X／PSK (*.pmx;*.pmd;*.x;*.psk)|*.pmx;*.pmd;*.x;*.psk" + filter + "|すべてのファイル (*.*)|*.*"; }

            var exports = PluginInfo<IPEExportPlugin>.FindPlugins(folder, typeof(IPEExportPlugin).FullName);

            if (extFolders != null)
            {
                List<PluginInfo<IPEExportPlugin>> ext = new List<PluginInfo<IPEExportPlugin>>();
                for (int i = 0; i < extFolders.Length; i++)
                    ext.AddRange(PluginInfo<IPEExportPlugin>.FindPlugins(extFolders[i], typeof(PEPlugin.IPEExportPlugin).FullName));
                if (ext.Count > 0)
                {
                    ext.InsertRange(0, exports);
                    exports = ext.ToArray();
                }
            }

            this.ExportTable = new Dictionary<string, List<PluginInfo<IPEExportPlugin>>>(imports.Length);
            // Resets the filter so import entries do not leak into the export filter; ext_str is
            // again set for each export plugin before fill_filter runs.
            filter = "";
            for (int i = 0; i < exports.Length; i++)
            {
                var plugin = exports[i];
                ext_str = plugin.Module.Ext.ToLower();

                if (this.ExportTable.ContainsKey(ext_str))
                {
                    this.ExportTable[ext_str].Add(plugin);
                }
                else
                {
                    var li = new List<PluginInfo<IPEExportPlugin>>();
                    li.Add(plugin);
                    this.ExportTable.Add(ext_str, li);
                    fill_filter(plugin.Module.Caption);
                }
            }
            // Same layout as the import filter, but the built-in entry lists only PMX, PMD and X.
            if (string.IsNullOrEmpty(filter))
            { this.DlgFilter_Export = "PMX／PMD／X (*.pmx;*.pmd;*.x)|*.pmx;*.pmd;*.x|すべてのファイル (*.*)|*.*"; }
            else
            { this.DlgFilter_Export = "PMX／PMD／X (*.pmx;*.pmd;*.x)|*.pmx;*.pmd;*.x" + filter + "|すべてのファイル (*.*)|*.*"; }

			// Checker plugins follow the same order: main folder first, then extra folders.
			this.m_checkerInfos = PluginInfo<IPECheckerPlugin>.FindPlugins(folder, typeof(IPECheckerPlugin).FullName);
			
			if (extFolders != null)
			{
				List<PluginInfo<IPECheckerPlugin>> ext = new List<PluginInfo<IPECheckerPlugin>>();
				for (int i = 0; i < extFolders.Length; i++)
					ext.AddRange(PluginInfo<IPECheckerPlugin>.FindPlugins(extFolders[i], typeof(PEPlugin.IPECheckerPlugin).FullName));
				if (ext.Count > 0)
				{
					ext.InsertRange(0, this.m_checkerInfos);
					this.m_checkerInfos = ext.ToArray();
				}
			}
            
            if (this.m_checkerInfos.Length == 0)
                this.m_checkerInfos = null;

            // C-plugins are searched with the same two arguments for every folder and merged in
            // the same order as the other kinds.
            this.m_cplugins = CPluginInfo.FindPlugins(folder, null, false);
            if (extFolders != null)
            {
                List<CPluginInfo> ext = new List<CPluginInfo>();
                for (int i = 0; i < extFolders.Length; i++)
                { ext.AddRange(CPluginInfo.FindPlugins(extFolders[i], null, false)); }
                if (ext.Count > 0)
                {
                    ext.InsertRange(0, this.m_cplugins);
                    this.m_cplugins = ext.ToArray();
                }
            }
            
            // The C-plugin events bound their numbers against this count.
            this.m_system.RegisteredCPluginCount = this.m_cplugins.Length;
        }

        /// <summary>
        /// メニューを登録する.
        /// </summary>
        /// <param name="parentMenu"></param>
        public void RegisterMenu(ToolStripMenuItem parentMenu)
        {
            // This is the only place m_parentMenu is set.
            this.m_parentMenu = parentMenu;

            // Returns a map from each plugin to the menu its item belongs in, creating submenus
            // for subfolders. Null means no plugins, so no items are added.
            var menus_dic = CreateSubMenus(parentMenu, 0);
            if (menus_dic == null) return;
			
            if (this.m_plugins != null)
            {
                // Gives item names a running number; this count is separate from the C-plugin
                // count.
                int stCount = 0;
                foreach (var item in this.m_plugins)
                {
                    if (!menus_dic.ContainsKey(item))
                        continue;
                    
                    var module = item.Module;
                    // Plugins whose option does not ask for a menu entry get no item, even though
                    // they keep their place in m_plugins.
                    if (!module.Option.RegisterMenu)
                        continue;

                    // The option's menu text wins, and the module name is the fallback.
                    string text = "";
                    if (!string.IsNullOrEmpty(module.Option.RegisterMenuText))
                    { text = module.Option.RegisterMenuText; }
                    else
                    { text = module.Name; }
                    string dllPath = item.AssemblyPath;
                    ToolStripMenuItem tsmi = new ToolStripMenuItem();
                    tsmi.Name = "MenuItem_Plugin" + stCount.ToString(); stCount++;
                    tsmi.AutoSize = true;
                    tsmi.Text = text;
                    // module and dllPath are declared inside the loop, so each click handler runs
                    // its own plugin with bootUp false. Exceptions are shown in a message box
                    // instead of reaching the menu.
                    tsmi.Click += (sender, e) =>
                        {
                            try
                            {
                                module.Run(new PERunArgs(false, dllPath, this.m_host)); //ここでプラグインの処理に入る.
                            }
                            catch (Exception err) { MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
                        };
                    menus_dic[item].DropDownItems.Add(tsmi);
                }
            }

            if (this.m_cplugins != null)
            {
                int stCount = 0;
                foreach (var item in this.m_cplugins)
                {
                    // Both kinds share the one map from CreateSubMenus, which is keyed by the
                    // PluginInfoBase objects.
                    if (!menus_dic.ContainsKey(item))
                        continue;
                    
                    var module = item.Module;

                    // Uses the menu text or, if that is empty, the module name; a C-plugin with
                    // neither gets no menu item.
                    string menuText = module.MenuText;
                    if (string.IsNullOrEmpty(menuText))
                    {
                        menuText = item.Module.Name;
                        
                    }
                    if (string.IsNullOrEmpty(menuText))
                    { continue; }

                    string dllPath = item.AssemblyPath;
                    ToolStripMenuItem tsmi = new ToolStripMenuItem();
                    tsmi.Name = "MenuItem_CPlugin" + stCount.ToString(); stCount++;
                    tsmi.AutoSize = true;
                    tsmi.Text = menuText;
                    // Each click builds new run arguments holding this plugin's path and the
                    // shared C-plugin connector.
                    tsmi.Click += (sender, e) =>
                    {
                        try
                        {
                            var args = new PXCPlugin.PXCPluginRunArgs()
                            {
                                ModulePath = dllPath,
                                Connector = this.m_cPluginConnector
                            };
                            args.InitializeLifetimeService();
                            module.Run(args);    //ここでプラグインの処理に入る.
                        }
                        catch (Exception err) { MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
                    };
                    menus_dic[item].DropDownItems.Add(tsmi);
                }
            }
        }

		/// <summary>
		/// メニューをソート.
		/// </summary>
		/// <param name="menu"></param>
		public void SortMenu(ToolStripMenuItem menu)
		{
			// Stops the recursion at leaf items.
			if (menu.DropDownItems.Count <= 0)
				return;
			// Sorts every submenu first, so the whole tree ends up ordered.
			foreach (var item0 in menu.DropDownItems)
			{
				SortMenu(item0 as ToolStripMenuItem);
			}
			var arr = new ToolStripMenuItem[menu.DropDownItems.Count];
			menu.DropDownItems.CopyTo(arr, 0);
			// The items are copied out, sorted and put back, because the collection cannot be
			// sorted where it is.
			Array.Sort(arr, new ToolStripItemComparer());
			menu.DropDownItems.Clear();
			menu.DropDownItems.AddRange(arr);
		}
		/// <summary>
		/// Puts items that have submenus before plain items, then orders by text ignoring case. For
		/// example, leaf "b", submenu "Z" and leaf "a" sort to "Z", "a", "b".
		/// </summary>
		private class ToolStripItemComparer : System.Collections.IComparer
		{
			public int Compare(object x, object y)
			{
				var tx = (ToolStripMenuItem)x;
				var ty = (ToolStripMenuItem)y;
				if (tx.DropDownItems.Count > 0 && ty.DropDownItems.Count <= 0)
					return -1;
				if (tx.DropDownItems.Count <= 0 && ty.DropDownItems.Count > 0)
					return 1;
				return string.Compare(tx.Text, ty.Text, true);
			}
		}

		/// <summary>
		/// サブフォルダ名情報からサブメニューを作る.
		/// </summary>
		/// <param name="rootMenu"></param>
		/// <returns></returns>
		private Dictionary<PluginInfoBase, ToolStripMenuItem> CreateSubMenus(ToolStripMenuItem rootMenu, int stCount = 0)
        {
            //メニュー
            List<PluginInfoBase> infos = new List<PluginInfoBase>(this.m_plugins.Length + this.m_cplugins.Length);
            // Both kinds are gathered into one list, so plugins and C-plugins in the same
            // subfolder share one submenu.
            if (this.m_plugins != null)
            {
                infos.AddRange(this.m_plugins);
            }
            if (this.m_cplugins != null)
            {
                infos.AddRange(this.m_cplugins);
            }
            // The return value is null only when there are no plugins of either kind.
            if (infos.Count <= 0)
                return null;

            //登録メニュー列挙
            var dic = new Dictionary<PluginInfoBase, ToolStripMenuItem>();
            for (int i = 0; i < infos.Count; i++)
            {
                PluginInfoBase pi = infos[i];
                // An empty SubFolder places the plugin directly under the root menu.
                if (pi.SubFolder == "")
                {
                    dic.Add(pi, rootMenu);
                }
                else
                {
                    // Splits on backslashes and drops empty parts, so "Tools\\Mesh\\" puts the
                    // plugin under root > Tools > Mesh.
                    var subfolders = pi.SubFolder.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    ToolStripMenuItem parentSubMenuItem = rootMenu;
                    for (int p = 0; p < subfolders.Length; p++)
                    {
                        var text = subfolders[p];
                        // An existing item with exactly the same text is reused, so plugins from
                        // the same folder path meet in one submenu.
                        var child = this.ContainsMenuText(parentSubMenuItem, text);
                        
                        //テキストなければメニュー作る
                        if (child == null)
                        {
                            ToolStripMenuItem tsmi = new ToolStripMenuItem();
                            tsmi.Name = "MenuItem_Plugin_SubItems" + stCount.ToString(); stCount++;
                            tsmi.AutoSize = true;
                            tsmi.Text = text;
                            parentSubMenuItem.DropDownItems.Add(tsmi);

                            child = tsmi;
                        }

                        parentSubMenuItem = child;
                    }
                    // The deepest submenu of the path becomes this plugin's parent item.
                    dic.Add(pi, parentSubMenuItem);
                }
            }
            return dic;
        }
        private ToolStripMenuItem ContainsMenuText(ToolStripMenuItem menu, string text)
        {
            // Returns the first direct child whose text matches exactly, case included, or null;
            // deeper levels are not searched.
            int cnt = menu.DropDownItems.Count;
            for (int i = 0; i < cnt; i++)
            {
                if (menu.DropDownItems[i].Text == text)
                {
                    return (ToolStripMenuItem)menu.DropDownItems[i];
                }
            }
            return null;
        }

        /// <summary>
        /// ブートアップ設定のプラグインを実行.
        /// </summary>
        public void RunBootupPlugin()
        {
            // Runs each plugin whose option sets Bootup, in array order, each through RunPlugin
            // with bootUp true.
            if (this.m_plugins == null) return;
            for (int i = 0; i < this.m_plugins.Length; i++)
            {
                if (!this.m_plugins[i].Module.Option.Bootup)
                    continue;

                this.RunPlugin(i, true); //起動時実行フラグ=true
            }
        }

        /// <summary>
        /// n番のプラグインを実行.
        /// </summary>
        /// <param name="index"></param>
        public void RunPlugin(int index, bool bootUp)
        {
			// Returns quietly when nothing has been searched or the index is rejected. Exceptions
			// thrown by the plugin appear in a message box.
			if (this.m_plugins == null)
				return;
			try
			{
				if (!CP.InRange(this.m_plugins, index))
					return;
                this.m_plugins[index].Module.Run(new PERunArgs(bootUp, this.m_plugins[index].AssemblyPath, this.m_host)); //ここでプラグインの処理に入る.
            }
            catch (Exception err) { MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
        }
        /// <summary>
        /// アドレスでプラグインを実行.
        /// </summary>
        /// <param name="plugin"></param>
        public void RunPlugin(IPEPlugin plugin, string asmPath, bool bootUp)
        {
			try
			{
				// The caller supplies both the plugin object and its assembly path, so it can run
				// plugins that are not in m_plugins.
				plugin.Run(new PERunArgs(bootUp, asmPath, this.m_host));    //ここでプラグインの処理に入る.
			}
			catch (Exception err) { MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
        }
        /// <summary>
        /// 指定のプラグインインデックスを探索し配列にして返す.
        /// </summary>
        /// <param name="menuText"></param>
        /// <param name="cplugin">プラグインならtrue, 外部プロセスならfalse.</param>
        /// <param name="contains"></param>
        /// <returns></returns>
        public int[] FindRegisteredPluginIndex(string menuText, bool cplugin = false, bool contains = false)
        {
            List<int> indices = new List<int>();
            
            // The returned indices point into m_cplugins when cplugin is true and into m_plugins
            // otherwise.
            if (cplugin)
            {
                for (int i = 0; i < this.m_cplugins.Length; i++)
                {
                    if (contains)
                    {
                        // In contains mode a null or empty text adds every index; otherwise the
                        // text must occur as a substring, case-sensitive.
                        if (string.IsNullOrEmpty(menuText) || this.m_cplugins[i].Module.MenuText.Contains(menuText))
                            indices.Add(i);
                    }
                    else
                    {
                        if (this.m_cplugins[i].Module.MenuText == menuText)
                            indices.Add(i);
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.m_plugins.Length; i++)
                {
                    if (contains)
                    {
                        // Plugins are matched on their option's menu text, not on the module name
                        // that RegisterMenu falls back to.
                        if (string.IsNullOrEmpty(menuText) || this.m_plugins[i].Module.Option.RegisterMenuText.Contains(menuText))
                            indices.Add(i);
                    }
                    else
                    { 
                        if (this.m_plugins[i].Module.Option.RegisterMenuText == menuText)
                            indices.Add(i);
                    }
                }
            }

            return indices.ToArray();
        }
        private void Event_FindPlugins(object sender, PESystemConnector.PluginEventArgs e)
        {
            //Pythonが検索文字列にnullを渡すらしいので対応.
            try { 
            // The contains flag is passed as given by e.ContainsText. In contains mode, a null
            // or empty text matches every plugin.
            int[] pluginIndexs = this.FindRegisteredPluginIndex(e.MenuText, false, e.ContainsText);
            // An empty match list is reported to the caller as null, not as an empty array.
            if (pluginIndexs.Length != 0)
            {
                e.FindPlugins = pluginIndexs;
            }
            else
            {
                e.FindPlugins = null;
            }
            } catch { throw new Exception("登録プラグインの情報取得に失敗しました."); }
        }
        private void Event_GetPluginInfo(object sender, PESystemConnector.PluginEventArgs e)
        {
            int num = e.Num;
            // Plugin numbers are checked against the count set by FindPlugins; a false result from
            // CP.InRange raises the "does not exist" exception.
            if (CP.InRange(0, this.m_system.RegisteredPluginCount - 1, num) == false)
                throw new Exception("指定のプラグインは存在しません.");
            
            try
            {
                // Any failure while building the info is replaced by one generic exception for the
                // caller.
                e.PluginObject = new PERegisteredPluginInfo(this.m_plugins[num].Module, this.m_plugins[num].AssemblyPath, this.m_plugins[num].ClassName);
            }
            catch { throw new Exception("登録プラグインの情報取得に失敗しました."); }
        }
        private void Event_RunPlugin(object sender, PESystemConnector.PluginEventArgs e)
        {
            int num = e.Num;
            if (CP.InRange(0, this.m_system.RegisteredPluginCount - 1, num) == false)
                throw new Exception("指定のプラグインは存在しません.");
            // A plugin started through this event runs with bootUp false, and its errors are shown
            // in a message box instead of being returned to the caller.
            this.RunPlugin(num, false);
        }

        /// <summary>
        /// n番のプラグインを実行.
        /// </summary>
        /// <param name="index"></param>
        public void RunCPlugin(int index)
        {
            if (this.m_plugins == null) return;
            try
            {
                if (!CP.InRange(this.m_cplugins, index))
                    return;
                // Unlike RunCPlugin(CPluginInfo, string), this does not set m_ext_cplugin, so the
                // registered array is still where lookups find the plugin.
                var plugin = CP.SafeGet(this.m_cplugins, index);
                if (plugin == null)
                    return;
                plugin.Module.Run(new PXCPlugin.PXCPluginRunArgs()
                {
                    ModulePath = plugin.AssemblyPath,
                    Connector = this.m_cPluginConnector
                }); //ここでプラグインの処理に入る.
            }
            catch (Exception err) { MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
        }

        /// <summary>
        /// 指定のプラグイン情報でプラグインを実行.
        /// </summary>
        /// <param name="info"></param>
        public void RunCPlugin(CPluginInfo info, string asmPath)
        {
            try
            {
                // Storing info before Run lets GetCPluginInfo and FindCPluginInfo resolve this
                // module while it runs; the path comes from info.AssemblyPath.
                this.m_ext_cplugin = info;
                info.Module.Run(new PXCPlugin.PXCPluginRunArgs()
                {
                    ModulePath = info.AssemblyPath,
                    Connector = this.m_cPluginConnector
                });
            }
            catch (Exception err) { MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
        }

        public CPluginInfo RunInnerCPlugin(PXCPlugin.IPXCPlugin module, string name = "")
        {
            CPluginInfo info = null;
            try
            {
                // The created info is not stored in any field, so only the returned value refers
                // to it.
                info = CPluginInfo.CreateFromInnerProc(module, name);
                info.Module.Run(new PXCPlugin.PXCPluginRunArgs()
                {
                    ModulePath = info.AssemblyPath,
                    Connector = this.m_cPluginConnector
                });
            }
            catch (Exception err) { MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
            // Returns null if creation failed, and returns the info even when Run threw.
            return info;
        }

        void Event_GetCPluginInfo(object sender, PESystemConnector.PluginEventArgs e)
        {
            int num = e.Num;
            if (CP.InRange(0, this.m_system.RegisteredCPluginCount - 1, num) == false)
                throw new Exception("指定のプラグインは存在しません.");

            try
            {
                // C-plugin data is turned into the same info type that regular plugins use.
                var info = this.m_cplugins[num];
                var pluginInfo = new PERegisteredPluginInfo();
                pluginInfo.Name = info.Module.Name;
                pluginInfo.Version = info.Module.Version;
                pluginInfo.Description = info.Module.Description;
                // The option is built from the fixed values false and true plus the module's menu
                // text.
                pluginInfo.Option = new PEPlugin.PEPluginOption(false, true, info.Module.MenuText);
                pluginInfo.AssemblyPath = info.AssemblyPath;
                pluginInfo.ClassName = info.ClassName;

                e.PluginObject = pluginInfo;
            }
            catch { throw new Exception("登録プラグインの情報取得に失敗しました."); }
        }
        void Event_RunCPlugin(object sender, PESystemConnector.PluginEventArgs e)
        {
            int num = e.Num;
            if (CP.InRange(0, this.m_system.RegisteredCPluginCount - 1, num) == false)
                throw new Exception("指定のプラグインは存在しません.");
            this.RunCPlugin(num);
        }

        /// <summary>
        /// 与えられたpluginを出力しているものをすべて返す.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public IEnumerable<CPluginInfo> FindCPluginInfo(PXCPlugin.IPXCPlugin p)
        {
            // Matches by reference, registered entries first, then the external one; more than one
            // registered entry can share a module.
            if(this.m_cplugins != null)
                for (int i = 0; i < this.m_cplugins.Length; i++)
                {
                    if (this.m_cplugins[i].Module != p)
                        continue;
                    yield return this.m_cplugins[i];
                }
            // The external entry is still yielded when it also appears in m_cplugins.
            if (this.m_ext_cplugin != null && this.m_ext_cplugin.Module == p)
            {
                yield return this.m_ext_cplugin;
            }
        }

        /// <summary>
        /// 探索インデックスを明示して指定プラグインを取得.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public PluginInfo<IPEPlugin> GetPluginInfo(int index)
        {
            // Returns null for an index that is rejected, instead of throwing.
            if (!CP.InRange(this.m_plugins, index))
                return null;
            return this.m_plugins[index];
        }
        /// <summary>
        /// 探索インデックスを明示して指定プラグインを取得.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public CPluginInfo GetCPluginInfo(int index)
        {
            if (!CP.InRange(this.m_cplugins, index))
                return null;
            return this.m_cplugins[index];
        }
        /// <summary>
        /// プラグインの実体からインフォを取得.
        /// </summary>
        /// <param name="plugin"></param>
        /// <returns></returns>
        public CPluginInfo GetCPluginInfo(PXCPlugin.IPXCPlugin plugin)
        {
            // Returns the first registered match and falls back to the external entry; null means
            // neither matches.
            foreach (var item in this.m_cplugins)
            {
                if (item.Module == plugin)
                    return item;
            }
            if (this.m_ext_cplugin != null && this.m_ext_cplugin.Module == plugin)
                return this.m_ext_cplugin;
            return null;
        }

        /// <summary>
        /// 拡張子がエクスポート可能か.
        /// </summary>
        /// <param name="ext"></param>
        /// <returns></returns>
        public bool CanExportExt(string ext)
        {
            // The key must match the lowercased extension text used as the ExportTable key.
            return this.ExportTable.ContainsKey(ext);
        }
        /// <summary>
        /// 拡張子指定でエクスポート.
        /// </summary>
        /// <param name="ext"></param>
        /// <param name="pmx"></param>
        /// <param name="path"></param>
        public void ExportAtExt(string ext, IPXPmx pmx, string path)
        {
            if (!this.CanExportExt(ext))
                return;

            // A single plugin is used directly. With more than one, a selection dialog is shown;
            // cancelling it, or choosing the first row, uses the first plugin.
            PluginInfo<IPEExportPlugin> info = null;
            var pluginInfos = this.ExportTable[ext];
            if (pluginInfos.Count == 1)
            {
                info = pluginInfos[0];
            }
            else if (pluginInfos.Count > 1)
            {
                using (var s = new ImExportSelectForm())
                {
                    s.Initialize(pluginInfos);
                    // Index 0 is not taken from the dialog here, but the fallback below also
                    // selects pluginInfos[0].
                    if (s.ShowDialog() == DialogResult.OK && s.SelectedIndex > 0)
                    {
                        info = pluginInfos[s.SelectedIndex];
                    }
                }
                if (info == null)
                {
                    info = pluginInfos[0];
                }
            }

            if (info != null)
            {
                // Runs the export with bootUp false; exceptions from the plugin go to the caller,
                // unlike the run methods.
                info.Module.Export(pmx, path, new PERunArgs(false, info.AssemblyPath, this.m_host));
            }
        }
        /// <summary>
        /// 拡張子がインポート可能か.
        /// </summary>
        /// <param name="ext"></param>
        public bool CanImportExt(string ext)
        {
            return this.ImportTable.ContainsKey(ext);
        }
		/// <summary>
		/// 拡張子指定でインポート.
		/// </summary>
		/// <param name="ext"></param>
		/// <param name="path"></param>
		/// <returns></returns>
        public IPXPmx ImportAtExt(string ext, string path)
        {
            if (!this.CanImportExt(ext))
                return null;
            
            // Selection follows the same rules as ExportAtExt. The result is the model the plugin
            // returns, or null when no plugin is registered for the extension.
            PluginInfo<IPEImportPlugin> info=null;
            var pluginInfos = this.ImportTable[ext];
            if (pluginInfos.Count == 1)
            {
                info = pluginInfos[0];
            }
            else if (pluginInfos.Count > 1)
            {
                using (var s = new ImExportSelectForm())
                {
                    s.Initialize(pluginInfos);
                    if (s.ShowDialog() == DialogResult.OK && s.SelectedIndex > 0)
                    {
                        info = pluginInfos[s.SelectedIndex];
                    }
                }
                if (info == null)
                {
                    info = pluginInfos[0];
                }
            }

            if (info != null)
            {
                return info.Module.Import(path, new PERunArgs(false, info.AssemblyPath, this.m_host));
            }
            return null;
        }

		/// <summary>
		/// チェッカープラグインを実行する.
		/// </summary>
		/// <param name="pmx"></param>
		/// <returns></returns>
		public string CheckPmx(PmxS pmx, bool f0, bool f1, bool f2)
		{
			if (this.m_checkerInfos == null)
				return null;

			System.Text.StringBuilder stb = new System.Text.StringBuilder();
            // The checkers are given a PXPmx built over a new PmxS made from pmx, not pmx itself.
            IPXPmx ipmx = new PXPmx(new PmxS(pmx, false));
			lock (ipmx)
			{
				for (int i = 0; i < this.m_checkerInfos.Length; i++)
				{
					var checkInfo = this.m_checkerInfos[i];
					// A checker that returns null adds nothing.
					var results = checkInfo.Module.CheckPmx(ipmx);
					if (results == null)
						continue;
					foreach (var item in results)
					{
						try
						{
							//フィルタ.
							bool flag = false;
							// f0, f1 and f2 enable Error, Warning and Info results; an item that
							// matches an enabled type adds its text as one line.
							if (f0 && item.Filter == (int)PECheckResultType.Error)
								flag = true;
							else if (f1 && item.Filter == (int)PECheckResultType.Warning)
								flag = true;
							else if (f2 && item.Filter == (int)PECheckResultType.Info)
								flag = true;
							if (flag)
								stb.AppendLine(item.Text);
						}
						catch (Exception) { }
					}
				}
			}
			// Returns an empty string when checkers exist but no result passes the filter.
			return stb.ToString();
		}

		#region IDisposable メンバ
		/// <summary>
		/// DISPOSE.
		/// </summary>
		public void Dispose()
		{
			// C-plugin infos are disposed and the array is cleared; for regular plugins only their
			// modules are disposed, and the array is kept.
			for (int i = 0; i < this.m_cplugins.Length; i++)
				this.m_cplugins[i].Dispose();
			this.m_cplugins = null;
			for (int i = 0; i < this.m_plugins.Length; i++)
			{
				var item = this.m_plugins[i];
				if (item.Module != null)
					item.Module.Dispose();
			}
		}
		#endregion

        /// <summary>
        /// SlimDXのAssemblyパス.
        /// </summary>
        public static string SlimDXAssemblyPath { get; set; }
        /// <summary>
        /// グローバルで保持しておくマネージャのインスタンス.
        /// </summary>
        public static PluginManager PluginManagerS { get; set; }
	}
}
