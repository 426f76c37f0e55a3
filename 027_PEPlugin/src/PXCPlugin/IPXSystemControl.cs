/*
 * Controls other plugins and shared data. PE and C plugins are each counted, found by menu text as
 * int index arrays with contains defaulting to true, described and run by index, and C plugin info
 * can also come from an IPXCPlugin instance. Shared data sits under a string key as an int, string
 * or byte array, is read back with an optional clear flag, and is removed by key.
 */
namespace PXCPlugin
{
    public interface IPXSystemControl
    {
        #region Plugin Control
        int PEPluginCount { get; }

        int[] FindPEPlugins(string menuText, bool contains = true);

        PXPluginInfo GetPEPluginInfo(int n);

        void RunPEPlugin(int n);


        int CPluginCount { get; }

        int[] FindCPlugins(string menuText, bool contains = true);

        PXPluginInfo GetCPluginInfo(int n);

        PXPluginInfo GetCPluginInfo(IPXCPlugin plugin);

        void RunCPlugin(int n);
        #endregion

        #region Share Control
        bool SetShareData(string key, int data);
        bool SetShareData(string key, string data);
        bool SetShareData(string key, byte[] data);

        /// <summary>
        /// The int result is nullable, so callers must handle null.
        /// </summary>
        int? GetShareValue(string key, bool clear = false);
        string GetShareText(string key, bool clear = false);
        byte[] GetShareBuffer(string key, bool clear = false);

        bool RemoveShareData(string key);
        #endregion
    }
}
