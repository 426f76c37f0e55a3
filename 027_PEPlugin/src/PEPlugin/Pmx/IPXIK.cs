using System.Collections.Generic;


namespace PEPlugin.Pmx {
	/// <summary>
	/// IK
	/// </summary>
	public interface IPXIK {
		IPXBone Target { get; set; }
		int LoopCount { get; set; }
		/// <summary>
		/// Limit angle per step, in radians.
		/// </summary>
		float Angle { get; set; }
		IList<IPXIKLink> Links { get; }
	}
}
