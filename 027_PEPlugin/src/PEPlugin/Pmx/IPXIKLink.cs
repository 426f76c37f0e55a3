using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// IKリンク
	/// </summary>
	public interface IPXIKLink {
		IPXBone Bone { get; set; }
		/// <summary>
		/// When set, the link's rotation is limited to Low..High (radians).
		/// </summary>
		bool IsLimit { get; set; }
		V3 Low { get; set; }
		V3 High { get; set; }
	}
}
