/*
 * Finds, loads and unloads C# plugins, and supplies the remoting objects passed to them.
 * CPluginInfo.FindPlugins scans a folder for DLLs. FindPlugin reads each DLL's class list through
 * a temporary AppDomain, then creates one plugin instance per class, either in its own AppDomain
 * or in the current one. Dispose raises Released, disposes the plugin and unloads its AppDomain
 * unless it is the current one. PXCPluginConnector turns each typed plugin request into a numbered
 * Connect call that raises its Event, and returns whatever Data the handlers leave in the event
 * args.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PmxLib;
using PEPlugin;
using PEPlugin.Info;
using PEPlugin.SDX;
using System.IO;
using PEPlugin.View;
using PEPlugin.Pmx;
using System.Reflection;

namespace PXCPlugin
{
    class CPluginInfo : PluginInfoBase, IDisposable
    {
        private const string RegisterDomain = "CPluginRegisterDomain";
        private const string RegisterClass = "PXCPlugin.Register";

        private const string DomainBase = "CPluginDomain";

        public AppDomain AppDomain { get; private set; }
        public IPXCPlugin Module { get; private set; }
        public event EventHandler Released;

        private CPluginInfo(string path, string cls, string subFolder = "") : base(path, cls, subFolder)
        {
        }

        /// <summary>
        /// Returns an empty array for an empty path; null when PXCPlugin.Register cannot be created
        /// or lists no classes; the loaded plugins on success; and an empty array after any later
        /// failure, which is also shown to the user.
        /// </summary>
        public static CPluginInfo[] FindPlugin(string dllPath, string pluginFolder, bool exDomain = false)
        {
            if (string.IsNullOrEmpty(dllPath))
            {
                return new CPluginInfo[0];
            }

            List<CPluginInfo> infoList = new List<CPluginInfo>();
            AppDomain domain = null;
            try
            {
                // The Register instance is needed only for its class names, so it lives in a
                // throwaway domain that is unloaded right after.
                domain = AppDomain.CreateDomain(RegisterDomain);
                domain.InitializeLifetimeService();

                RegisterBase reg = null;
                string[] clss = null;
                try
                {
                    reg = (RegisterBase)domain.CreateInstanceFromAndUnwrap(dllPath, RegisterClass);
                }
                catch
                {
                    // 該当するDLLにネームスペース PXCPlugin のクラス Register が存在しない場合は
                    // C#プログラムではないので読み込まない
                    AppDomain.Unload(domain);
                    return null;
                }
                clss = reg.ClassNames;
                AppDomain.Unload(domain);
                // Cleared so the outer catch does not try to unload a domain that is already
                // unloaded.
                domain = null;

                if (clss == null || clss.Length == 0)
                {
                    return null;
                }

                // サブフォルダ
                string subf = Path.GetDirectoryName(dllPath);
                // Strips the plugin folder prefix to leave the relative subfolder; e.g. folder
                // plugins and DLL plugins\tools\a.dll give tools, and a DLL directly in plugins
                // gives an empty string.
                subf = subf.Replace(pluginFolder + "\\", "");
                subf = subf.Replace(pluginFolder, "");

                foreach (string cls in clss)
                {
                    CPluginInfo info = new CPluginInfo(dllPath, cls, subf);
                    if (exDomain)
                    {
                        // With exDomain each class gets its own new domain, named with
                        // CPluginID.GetID(), so it can be unloaded on its own.
                        info.AppDomain = AppDomain.CreateDomain(DomainBase + CPluginID.GetID().ToString());
                    }
                    else
                    {
                        info.AppDomain = AppDomain.CurrentDomain;
                    }
                    info.AppDomain.InitializeLifetimeService();
                    // Module is a proxy when the domain is separate; a failure here sends every
                    // class already loaded from this DLL to Dispose in the catch.
                    info.Module = (IPXCPlugin)info.AppDomain.CreateInstanceFromAndUnwrap(dllPath, cls);
                    infoList.Add(info);
                }
            }
            catch (Exception ex)
            {
                string msg = Path.GetFileName(dllPath) + " の読み込みに失敗しました." + Environment.NewLine + Environment.NewLine;
                if (ex is ReflectionTypeLoadException)
                {
                    foreach (Exception f in (ex as ReflectionTypeLoadException).LoaderExceptions)
                    {
                        msg += f.Message + Environment.NewLine;
                    }
                }
                else
                {
                    msg += ex.Message;
                }
                MessageBox.Show(msg, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (domain != null)
                {
                    AppDomain.Unload(domain);
                }
                foreach (CPluginInfo info in infoList)
                {
                    info.Dispose();
                }
                infoList.Clear();
            }
            return infoList.ToArray();
        }

        public static CPluginInfo[] FindPlugins(string pluginFolder, Dictionary<string, int> extPathTable, bool exDomain = false)
        {
            List<CPluginInfo> pluginList = new List<CPluginInfo>();
            // Searches all subfolders; sorting makes the load order follow the path order.
            string[] dllpaths = Directory.GetFiles(pluginFolder, "*.dll", SearchOption.AllDirectories);
            if (dllpaths.Length > 0)
            {
                List<string> list = new List<string>(dllpaths);
                list.Sort();
                dllpaths = list.ToArray();
            }
            for (int i = 0; i < dllpaths.Length; i++)
            {
                // Paths present as keys in extPathTable are skipped; a null table skips nothing.
                if (extPathTable == null || !extPathTable.ContainsKey(dllpaths[i]))
                {
                    var infos = FindPlugin(dllpaths[i], pluginFolder, exDomain);
                    if (infos != null)
                    {
                        pluginList.AddRange(infos);
                    }
                }
            }
            return pluginList.ToArray();
        }

        /// <summary>
        /// Wraps a module built in process; with no AppDomain set, Dispose only disposes the
        /// module.
        /// </summary>
        public static CPluginInfo CreateFromInnerProc(IPXCPlugin module, string className)
        {
            CPluginInfo info = new CPluginInfo("", className, "");
            info.Module = module;
            return info;
        }

        public void Dispose()
        {
            // 解放通知
            if (Released != null)
            {
                // Released is raised before the module is disposed, so handlers still see a live
                // Module.
                Released(this, EventArgs.Empty);
            }
            if (this.Module != null)
            {
                this.Module.Dispose();
                this.Module = null;
            }
            if (this.AppDomain != null)
            {
                // The current domain is never unloaded, because plugins loaded without exDomain
                // share it with the host.
                if (this.AppDomain != AppDomain.CurrentDomain)
                {
                    AppDomain.Unload(this.AppDomain);
                }
                this.AppDomain = null;
            }
        }
    }

    class PXCPluginRunArgs : MarshalByRefObject, IPXCPluginRunArgs
    {
        public string ModulePath
        { 
            get; set; 
        }

        public IPXCPluginConnector Connector { get; set; }

        public override object InitializeLifetimeService()
        {
            System.Runtime.Remoting.Lifetime.ILease lease =
                (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                // A zero initial lease time makes the remoting lease infinite, so a plugin in
                // another AppDomain can keep using this object without its lease expiring.
                lease.InitialLeaseTime = TimeSpan.Zero;
            }

            return lease;
        }
    }

    class PXCPluginConnectorEventArgs : EventArgs
    {
        public int ID { get; set; }
        public object Data { get; set; }
    }

    class PXCPluginConnector : MarshalByRefObject, IPXCPluginConnector, IPXConnector
    {
        public event EventHandler<PXCPluginConnectorEventArgs> Event;

        public override object InitializeLifetimeService()
        {
            System.Runtime.Remoting.Lifetime.ILease lease =
                (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                // Same infinite lease as PXCPluginRunArgs, which keeps this connector reachable
                // from plugin domains.
                lease.InitialLeaseTime = TimeSpan.Zero;
            }

            return lease;
        }

        public PXCPluginConnector()
        {
        }

        public object Connect(int n, object d)
        {
            var arg = new PXCPluginConnectorEventArgs() { ID = n, Data = d };
            // At least one handler must be attached before calling; handlers may replace arg.Data,
            // and that value becomes the reply.
            Event(null, arg);
            return arg.Data;
        }

        #region プラグイン間通信プロトコル

        public object OnEvent(PXCPluginConnectorID id, object data)
        {
            // The typed methods below all pass through here; each getter casts the reply to int[],
            // so a handler must leave an int[] or null in Data.
            return Connect((int)id, data);
        }

        public int[] GetSelectedVertexIndices()
        {
            return (int[])OnEvent(PXCPluginConnectorID.GetSelectedVertexIndices, null);
        }

        public void SetSelectedVertexIndices(int[] indices)
        {
            // The setters ignore the reply.
            OnEvent(PXCPluginConnectorID.SetSelectedVertexIndices, indices);
        }

        public int[] GetSelectedFaceIndices()
        {
            return (int[])OnEvent(PXCPluginConnectorID.GetSelectedFaceIndices, null);
        }

        public void SetSelectedFaceIndices(int[] indices)
        {
            OnEvent(PXCPluginConnectorID.SetSelectedFaceIndices, indices);
        }

        public int[] GetSelectedBoneIndices()
        {
            return (int[])OnEvent(PXCPluginConnectorID.GetSelectedBoneIndices, null);
        }

        public void SetSelectedBoneIndices(int[] indices)
        {
            OnEvent(PXCPluginConnectorID.SetSelectedBoneIndices, indices);
        }

        public int[] GetSelectedBodyIndices()
        {
            return (int[])OnEvent(PXCPluginConnectorID.GetSelectedBodyIndices, null);
        }

        public void SetSelectedBodyIndices(int[] indices)
        {
            OnEvent(PXCPluginConnectorID.SetSelectedBodyIndices, indices);
        }

        public int[] GetSelectedJointIndices()
        {
            return (int[])OnEvent(PXCPluginConnectorID.GetSelectedJointIndices, null);
        }

        public void SetSelectedJointIndices(int[] indices)
        {
            OnEvent(PXCPluginConnectorID.SetSelectedJointIndices, indices);
        }

        public int[] GetVisibleMaterialIndices()
        {
            return (int[])OnEvent(PXCPluginConnectorID.GetVisibleMaterialIndices, null);
        }

        #endregion
    }
}
