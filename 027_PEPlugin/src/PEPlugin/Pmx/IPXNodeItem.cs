namespace PEPlugin.Pmx {
	/// <summary>
	/// 表示枠要素
	/// <para>Either a bone item or a morph item; BoneItem / MorphItem give the item as that
	/// kind.</para>
	/// </summary>
	public interface IPXNodeItem {
		bool IsBone { get; }
		bool IsMorph { get; }
		IPXBoneNodeItem BoneItem { get; }
		IPXMorphNodeItem MorphItem { get; }
	}
}
