/*
 * Links a rigid body object to one vertex object of a soft body.
 */
namespace PEPlugin.Pmx {
	/// <summary>
	/// ソフトボディのアンカー剛体
	/// </summary>
	public interface IPXSoftBodyAnchor {
		IPXBody Body { get; set; }
		IPXVertex Vertex { get; set; }
		bool Near { get; set; }
	}
}
