/*
 * Declares one factory interface that plugin code uses to create model, motion and math objects
 * without naming their concrete classes. The factories cover vectors, PMD model parts, the
 * X-prefixed counterparts, VMD motion data with its keys and pose states, and VME data. SC and Pmx
 * hand out two further builders.
 */
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vme;
using PEPlugin.Vmd;


namespace PEPlugin {
	/// <summary>
	/// IPE***Builder
	/// <para>PMDやVMDを構成するクラスのビルダーです。</para>
	/// </summary>
	public interface IPEBuilder {
		IPEShortBuilder SC { get; }
		IPXPmxBuilder Pmx { get; }

		/// <summary>
		/// Each vector type has two overloads: a parameterless one, and one that takes every
		/// component so the vector is created and filled in a single call.
		/// </summary>
		IPEVector4 CreateVector4();
		IPEVector4 CreateVector4(float x, float y, float z, float w);
		IPEVector3 CreateVector3();
		IPEVector3 CreateVector3(float x, float y, float z);
		IPEVector2 CreateVector2();
		IPEVector2 CreateVector2(float x, float y);
		IPEPmd CreatePmd();
		IPEPmd CreatePmd(string path);
		IPEHeader CreateHeader();
		IPEVertex CreateVertex();
		IPEMaterial CreateMaterial();
		IPEBone CreateBone();
		IPEIK CreateIK();
		IPEExpression CreateExpression();
		IPEExpressionOffset CreateExpressionOffset();
		IPEFrameBone CreateFrameBone();
		IPEBody CreateBody();
		IPEJoint CreateJoint();

		IPEXPmd CreateXPmd();
		IPEXPmd CreateXPmd(IPEPmd pmd);
		IPEXVertex CreateXVertex();
		IPEXFace CreateXFace();
		IPEXMaterial CreateXMaterial();
		IPEXBone CreateXBone();
		IPEXIK CreateXIK();
		IPEXExpression CreateXExpression();
		IPEXExpressionOffset CreateXExpressionOffset();
		IPEXFrameBone CreateXFrameBone();
		IPEXBody CreateXBody();
		IPEXJoint CreateXJoint();

		IPEVmd CreateVmd();
		IPEVmd CreateVmd(IPEPmd pmd);
		IPEVmd CreateVmd(string[] boneNames, string[] morphNames);
		IPEVmd CreateVmd(IPEPmd pmd, string vmdPath);
		IPEVmdIPL CreateVmdIPL();
		IPEVmdBoneKey CreateVmdBoneKey();
		IPEVmdMorphKey CreateVmdMorphKey();
		IPEVmdCameraKey CreateVmdBasCameraKey();
		IPEVmdLightKey CreateVmdLightKey();
		IPEVmdSelfShadowKey CreateVmdSelfShadowKey();
		IPEVmdBonePoseState CreateVmdBonePoseState();
		IPEVmdBonePoseState CreateVmdBonePoseState(IPEVmd vmd, int boneIndex);
		/// <summary>
		/// The params overload takes several bone indices in one call and returns an array of pose
		/// states for that motion.
		/// </summary>
		IPEVmdBonePoseState[] CreateVmdBonePoseState(IPEVmd vmd, params int[] boneIndices);

		IPEVme CreateVme();
		IPEVme CreateVme(IPEPmd pmd);
		IPEVmeGroup CreateVmeGroup();
		IPEVmePath CreateVmePath();
	}
}
