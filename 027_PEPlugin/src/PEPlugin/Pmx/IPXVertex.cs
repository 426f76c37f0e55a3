using System;
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// 頂点
	/// <para>Bone1..4 with Weight1..4 give the deform; SDEF and QDEF select those deform
	/// kinds, and SDEF_C/R0/R1 are the SDEF parameters.</para>
	/// </summary>
	public interface IPXVertex : ICloneable {
		V3 Position { get; set; }
		V3 Normal { get; set; }
		V2 UV { get; set; }
		V4 UVA1 { get; set; }
		V4 UVA2 { get; set; }
		V4 UVA3 { get; set; }
		V4 UVA4 { get; set; }

		IPXBone Bone1 { get; set; }
		IPXBone Bone2 { get; set; }
		IPXBone Bone3 { get; set; }
		IPXBone Bone4 { get; set; }
		float Weight1 { get; set; }
		float Weight2 { get; set; }
		float Weight3 { get; set; }
		float Weight4 { get; set; }

		bool SDEF { get; set; }
		V3 SDEF_C { get; set; }
		V3 SDEF_R0 { get; set; }
		V3 SDEF_R1 { get; set; }
		bool QDEF { get; set; }

		float EdgeScale { get; set; }
	}
}
