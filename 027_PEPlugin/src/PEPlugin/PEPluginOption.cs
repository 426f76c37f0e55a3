namespace PEPlugin {
	/// <summary>
	/// プラグインの起動オプション
	/// <para>Values are fixed by the constructor; the host reads them when it builds the
	/// plugin menu and when it starts up.</para>
	/// </summary>
	public class PEPluginOption : IPEPluginOption {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="bootup">boot時実行</param>
		/// <param name="registerMenu">プラグインメニューへの登録</param>
		/// <param name="registerMenuText">メニュー登録名</param>
		public PEPluginOption(bool bootup, bool registerMenu, string registerMenuText) {
			Bootup = bootup;
			RegisterMenu = registerMenu;
			RegisterMenuText = registerMenuText;
		}

		public bool Bootup { get; private set; }
		public bool RegisterMenu { get; private set; }
		public string RegisterMenuText { get; private set; }
	}
}
