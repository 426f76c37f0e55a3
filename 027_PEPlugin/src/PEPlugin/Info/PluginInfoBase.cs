namespace PEPlugin.Info {
	/// <summary>
	/// プラグイン情報の基底
	/// <para>Where a plugin class was found: its assembly, its full class name and the
	/// folder below the plugin folder that the host uses as the menu path.</para>
	/// </summary>
	public class PluginInfoBase {
		/// <param name="path">DLLのあるパス</param>
		/// <param name="cls">名前空間.クラス名</param>
		/// <param name="subFolder">プラグインフォルダから相対的な位置</param>
		public PluginInfoBase(string path, string cls, string subFolder) {
			AssemblyPath = path;
			ClassName = cls;
			SubFolder = subFolder;
		}

		public string AssemblyPath { get; private set; }
		public string ClassName { get; private set; }
		public string SubFolder { get; private set; }
	}
}
