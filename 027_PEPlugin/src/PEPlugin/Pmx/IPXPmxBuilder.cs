/*
 * Factory for every PMX part type and for the model itself. Each part has a method without
 * arguments that returns an empty object. Some parts also have overloads that set references and
 * values when the object is created.
 */
using PEPlugin.SDX;


namespace PEPlugin.Pmx {
	/// <summary>
	/// PMXを構成するクラスのビルダー
	/// <para>The overloads with arguments fill in the new object's references and values.</para>
	/// </summary>
	public interface IPXPmxBuilder {
		IPXPmx Pmx();
		IPXVertex Vertex();
		IPXFace Face();
		IPXMaterial Material();
		IPXBone Bone();
		IPXIKLink IKLink();
		IPXIKLink IKLink(IPXBone bone);
		/// <summary>
		/// A link with its rotation limited to low..high.
		/// </summary>
		IPXIKLink IKLink(IPXBone bone, V3 low, V3 high);
		IPXMorph Morph();
		/// <summary>
		/// Each morph offset type has its own method, and the argument overloads take what that
		/// type holds, for example a vertex and a V3 for vertex offsets or a vertex and a V4 for UV
		/// offsets.
		/// </summary>
		IPXVertexMorphOffset VertexMorphOffset();
		IPXVertexMorphOffset VertexMorphOffset(IPXVertex vertex, V3 offset);
		IPXUVMorphOffset UVMorphOffset();
		IPXUVMorphOffset UVMorphOffset(IPXVertex vertex, V4 offset);
		IPXBoneMorphOffset BoneMorphOffset();
		IPXBoneMorphOffset BoneMorphOffset(IPXBone bone, V3 translation, Q rotation);
		/// <summary>
		/// MaterialMorphOffset has no argument overload, so its many values are set after it is
		/// created.
		/// </summary>
		IPXMaterialMorphOffset MaterialMorphOffset();
		IPXGroupMorphOffset GroupMorphOffset();
		IPXGroupMorphOffset GroupMorphOffset(IPXMorph morph, float ratio);
		IPXImpulseMorphOffset ImpulseMorphOffset();
		IPXImpulseMorphOffset ImpulseMorphOffset(IPXBody body, bool local, V3 velocity, V3 torque);
		/// <summary>
		/// Node makes a frame, and BoneNodeItem and MorphNodeItem make the entries for its Items
		/// list.
		/// </summary>
		IPXNode Node();
		IPXBoneNodeItem BoneNodeItem();
		IPXBoneNodeItem BoneNodeItem(IPXBone bone);
		IPXMorphNodeItem MorphNodeItem();
		IPXMorphNodeItem MorphNodeItem(IPXMorph morph);
		/// <summary>
		/// Bodies, joints, soft bodies and soft body anchors have only methods without arguments
		/// here.
		/// </summary>
		IPXBody Body();
		IPXJoint Joint();
		IPXSoftBody SoftBody();
		IPXSoftBodyAnchor SoftBodyAnchor();
	}
}
