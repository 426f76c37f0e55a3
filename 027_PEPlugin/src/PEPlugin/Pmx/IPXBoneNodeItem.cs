namespace PEPlugin.Pmx {
	/// <summary>
	/// 表示枠要素 (ボーン)
	/// </summary>
	public interface IPXBoneNodeItem : IPXNodeItem {
		IPXBone Bone { get; set; }
	}
}
