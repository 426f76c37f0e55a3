using System;
using System.Collections.Generic;
using PXCPlugin;

namespace PEPlugin
{
    /// <summary>
    /// The plugin system as plugins reach it: where PEPlugin.dll, SlimDX.dll and the plugin folder
    /// are, objects shared between plugins under a key, and requests about the registered plugins.
    /// The requests are raised as events; the plugin manager answers them by filling in the
    /// event arguments.
    /// </summary>
    internal class PESystemConnector : IPESystemConnector
    {
        /// <summary>
        /// Arguments of the plugin requests: the search text and mode, the found indices, the
        /// plugin number, the answer object, and for C plugins the module path and run args.
        /// </summary>
        public class PluginEventArgs : EventArgs
        {
            public string MenuText { get; set; }
            public bool ContainsText { get; set; }
            public int[] FindPlugins { get; set; }
            public int Num { get; set; }
            public object PluginObject { get; set; }
            public string Path { get; set; }
            public IPXCPluginRunArgs Args { get; set; }
        }

        private Dictionary<string, object> m_share = new Dictionary<string, object>();

        public PESystemConnector()
        {
            SDXAssemblyPath = "";
            AssemblyPath = "";
            PluginFolder = "";
        }

        public int RegisteredPluginCount { get; set; }
        public int RegisteredCPluginCount { get; set; }
        public string SDXAssemblyPath { get; set; }
        public Version PluginVersion { get; set; }
        public string AssemblyPath { get; set; }
        public string PluginFolder { get; set; }

        public event EventHandler<PluginEventArgs> Event_FindPlugins;
        public event EventHandler<PluginEventArgs> Event_GetPluginInfo;
        public event EventHandler<PluginEventArgs> Event_RunPlugin;
        public event EventHandler<PluginEventArgs> Event_GetCPluginInfo;
        public event EventHandler<PluginEventArgs> Event_RunCPlugin;
        public event EventHandler<PluginEventArgs> Event_GetCPluginRunArgsClone;

        string IPESystemConnector.PEPluginAssemblyPath
        {
            get { return AssemblyPath; }
        }

        string IPESystemConnector.SlimDXAssemblyPath
        {
            get { return SDXAssemblyPath; }
        }

        string IPESystemConnector.DefaultPluginFolderPath
        {
            get { return PluginFolder; }
        }

        /// <summary>
        /// New run args for the C plugin at path; null when nobody answers.
        /// </summary>
        public IPXCPluginRunArgs GetCPluginRunArgsClone(string path)
        {
            var e = new PluginEventArgs() { Path = path };
            if (Event_GetCPluginRunArgsClone != null)
            {
                Event_GetCPluginRunArgsClone(this, e);
            }
            return e.Args;
        }

        /// <summary>
        /// Stores obj under key, replacing what was there. Returns false for a null key.
        /// </summary>
        public bool SetShareObject(string key, object obj)
        {
            if (key == null)
            {
                return false;
            }
            m_share[key] = obj;
            return true;
        }

        /// <summary>
        /// The object stored under key, or null; with remove the key is dropped as well.
        /// </summary>
        public object GetShareObject(string key, bool remove)
        {
            object obj;
            if (key == null || !m_share.TryGetValue(key, out obj))
            {
                return null;
            }
            if (remove)
            {
                m_share.Remove(key);
            }
            return obj;
        }

        /// <summary>
        /// Drops key; false when it was not stored.
        /// </summary>
        public bool RemoveShareObject(string key)
        {
            return key != null && m_share.Remove(key);
        }
    }
}
