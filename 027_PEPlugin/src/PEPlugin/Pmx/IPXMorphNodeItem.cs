namespace PEPlugin.Pmx {
	/// <summary>
	/// 表示枠要素 (モーフ)
	/// </summary>
	public interface IPXMorphNodeItem : IPXNodeItem {
		IPXMorph Morph { get; set; }
	}
}
