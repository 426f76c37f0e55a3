using PEPlugin.Pmx;


namespace PEPlugin {
	/// <summary>
	/// 静的ビルダー
	/// <para>The host stores its builders here when it starts, so that code without an
	/// IPERunArgs at hand can create model parts.</para>
	/// </summary>
	public static class PEStaticBuilder {
		public static IPEBuilder Builder { get; set; }
		public static IPEShortBuilder ShortBuilder { get; set; }
		/// <summary>
		/// ShortBuilder の短縮名
		/// </summary>
		public static IPEShortBuilder SC { get { return ShortBuilder; } }
		public static IPXPmxBuilder Pmx { get; set; }
	}
}
