namespace PEPlugin {
	/// <summary>
	/// プラグインクラス実装基底クラス
	/// <para>Derived classes set m_option in their constructor and override Run; the host
	/// reads Option for the menu entry and the boot-time run.</para>
	/// </summary>
	public class PEPluginClass : IPEPlugin {
		/// <summary>
		/// 起動オプション
		/// <para>Until a derived class replaces it, the plugin registers in the menu under
		/// its Name and is not run at boot.</para>
		/// </summary>
		protected IPEPluginOption m_option;

		public PEPluginClass() {
			m_option = new PEPluginOption(false, true, "");
		}

		/// <summary>
		/// プラグインの名前
		/// </summary>
		public virtual string Name { get { return "PEPluginClass"; } }
		/// <summary>
		/// プラグインのバージョン
		/// </summary>
		public virtual string Version { get { return "0.0"; } }
		/// <summary>
		/// プラグインの説明
		/// </summary>
		public virtual string Description { get { return ""; } }

		/// <summary>
		/// 起動オプション
		/// </summary>
		public IPEPluginOption Option { get { return m_option; } }

		/// <summary>
		/// エントリポイント
		/// <para>The base does nothing; the host's builders are reachable through
		/// args.Host.Builder and PEStaticBuilder.</para>
		/// </summary>
		public virtual void Run(IPERunArgs args) { }

		/// <summary>
		/// 開放
		/// </summary>
		public virtual void Dispose() { }
	}
}
