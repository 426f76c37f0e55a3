using PEPlugin.Pmx;


namespace PEPlugin {
	/// <summary>
	/// インポートプラグイン I/F
	/// <para>The host lists it in the open dialog under Caption for files ending in Ext.</para>
	/// </summary>
	public interface IPEImportPlugin {
		string Ext { get; }
		string Caption { get; }

		IPXPmx Import(string path, IPERunArgs args);
	}
}
