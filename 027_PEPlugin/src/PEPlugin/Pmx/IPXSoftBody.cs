/*
 * Describes a PMX soft body. It holds its shape, a material object, its collision group, options
 * and physics settings, and two lists: anchors that tie it to rigid bodies and pinned vertex
 * objects.
 */
using System;
using System.Collections.Generic;


namespace PEPlugin.Pmx {
	/// <summary>
	/// ソフトボディ
	/// <para>The short upper-case members are the physics engine's soft body settings,
	/// named as there.</para>
	/// </summary>
	public interface IPXSoftBody : ICloneable {
		string Name { get; set; }
		string NameE { get; set; }
		SoftBodyShape Shape { get; set; }
		IPXMaterial Material { get; set; }

		int Group { get; set; }
		/// <summary>
		/// PassGroup has only a getter, so its flags are set inside the array it returns.
		/// </summary>
		bool[] PassGroup { get; }

		bool GenerateBendingLinks { get; set; }
		bool GenerateClusters { get; set; }
		bool RandomizeConstraints { get; set; }
		int BendingLinkDistance { get; set; }
		int ClusterCount { get; set; }
		float TotalMass { get; set; }
		float Margin { get; set; }
		int AeroModel { get; set; }

		float VCF { get; set; }
		float DP { get; set; }
		float DG { get; set; }
		float LF { get; set; }
		float PR { get; set; }
		float VC { get; set; }
		float DF { get; set; }
		float MT { get; set; }
		float CHR { get; set; }
		float KHR { get; set; }
		float SHR { get; set; }
		float AHR { get; set; }
		float SRHR_CL { get; set; }
		float SKHR_CL { get; set; }
		float SSHR_CL { get; set; }
		float SR_SPLT_CL { get; set; }
		float SK_SPLT_CL { get; set; }
		float SS_SPLT_CL { get; set; }
		/// <summary>
		/// V_IT through C_IT are the only integer settings in this block; all the others here are
		/// floats.
		/// </summary>
		int V_IT { get; set; }
		int P_IT { get; set; }
		int D_IT { get; set; }
		int C_IT { get; set; }
		float LST { get; set; }
		float AST { get; set; }
		float VST { get; set; }

		/// <summary>
		/// Anchors and Pins have only getters and are edited in place; each anchor pairs a rigid
		/// body object with a vertex object.
		/// </summary>
		IList<IPXSoftBodyAnchor> Anchors { get; }
		IList<IPXVertex> Pins { get; }
	}
}
