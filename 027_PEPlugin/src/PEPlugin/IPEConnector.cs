using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;


namespace PEPlugin {
	/// <summary>
	/// プラグイン用接続クラス
	/// <para>Gives a plugin the host's model (Pmx, Pmd), its main form, its views and the
	/// plugin system.</para>
	/// </summary>
	public interface IPEConnector {
		IPEFormConnector Form { get; }
		IPEPmdConnector Pmd { get; }
		IPXPmxConnector Pmx { get; }
		IPEViewConnector View { get; }
		IPESystemConnector System { get; }
	}
}
