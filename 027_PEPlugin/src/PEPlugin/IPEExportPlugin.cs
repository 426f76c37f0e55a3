using PEPlugin.Pmx;


namespace PEPlugin {
	/// <summary>
	/// エクスポートプラグイン I/F
	/// <para>The host lists it in the save dialog under Caption for files ending in Ext.</para>
	/// </summary>
	public interface IPEExportPlugin {
		string Ext { get; }
		string Caption { get; }

		void Export(IPXPmx pmx, string path, IPERunArgs args);
	}
}
