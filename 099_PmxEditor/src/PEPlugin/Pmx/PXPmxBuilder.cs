/*
 * Factory that plugins use to create model parts without seeing the internal classes. Each method
 * calls one constructor and returns the result through its plugin interface. Nothing made here
 * belongs to a model until a plugin adds it to that model's lists. The overloads that take bones,
 * vertices, morphs or bodies store those objects as given.
 */
using System;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// Creates the parts of a PMX model for plugins (IPEBuilder.Pmx).
    /// </summary>
    internal class PXPmxBuilder : IPXPmxBuilder
    {
        public IPXPmx Pmx() { return new PXPmx(); }
        public IPXVertex Vertex() { return new PXVertex(); }
        public IPXFace Face() { return new PXFace(); }
        public IPXMaterial Material() { return new PXMaterial(); }
        public IPXBone Bone() { return new PXBone(); }
        /// <summary>
        /// The first two overloads leave IsLimit false with fresh Low and High vectors. The third
        /// sets IsLimit true and stores the given low and high vectors directly.
        /// </summary>
        public IPXIKLink IKLink() { return new PXIKLink(); }
        public IPXIKLink IKLink(IPXBone bone) { return new PXIKLink(bone); }
        public IPXIKLink IKLink(IPXBone bone, V3 low, V3 high) { return new PXIKLink(bone, low, high); }
        public IPXMorph Morph() { return new PXMorph(); }
        public IPXVertexMorphOffset VertexMorphOffset() { return new PXVertexMorphOffset(); }
        public IPXVertexMorphOffset VertexMorphOffset(IPXVertex vertex, V3 offset) { return new PXVertexMorphOffset(vertex, offset); }
        public IPXUVMorphOffset UVMorphOffset() { return new PXUVMorphOffset(); }
        public IPXUVMorphOffset UVMorphOffset(IPXVertex vertex, V4 offset) { return new PXUVMorphOffset(vertex, offset); }
        public IPXBoneMorphOffset BoneMorphOffset() { return new PXBoneMorphOffset(); }
        public IPXBoneMorphOffset BoneMorphOffset(IPXBone bone, V3 translation, Q rotation) { return new PXBoneMorphOffset(bone, translation, rotation); }
        /// <summary>
        /// There is no overload taking values; the offset starts from MorphData cleared for
        /// multiplying, with no material.
        /// </summary>
        public IPXMaterialMorphOffset MaterialMorphOffset() { return new PXMaterialMorphOffset(); }
        public IPXGroupMorphOffset GroupMorphOffset() { return new PXGroupMorphOffset(); }
        public IPXGroupMorphOffset GroupMorphOffset(IPXMorph morph, float ratio) { return new PXGroupMorphOffset(morph, ratio); }
        public IPXImpulseMorphOffset ImpulseMorphOffset() { return new PXImpulseMorphOffset(); }
        /// <summary>
        /// Stores the given velocity and torque vectors directly rather than copying them.
        /// </summary>
        public IPXImpulseMorphOffset ImpulseMorphOffset(IPXBody body, bool local, V3 velocity, V3 torque) { return new PXImpulseMorphOffset(body, local, velocity, torque); }
        public IPXNode Node() { return new PXNode(); }
        public IPXBoneNodeItem BoneNodeItem() { return new PXBoneNodeItem(); }
        public IPXBoneNodeItem BoneNodeItem(IPXBone bone) { return new PXBoneNodeItem(bone); }
        public IPXMorphNodeItem MorphNodeItem() { return new PXMorphNodeItem(); }
        /// <summary>
        /// The morph is stored as given and is not checked against any model.
        /// </summary>
        public IPXMorphNodeItem MorphNodeItem(IPXMorph morph) { return new PXMorphNodeItem(morph); }
        public IPXBody Body() { return new PXBody(); }
        public IPXJoint Joint() { return new PXJoint(); }
        public IPXSoftBody SoftBody() { return new PXSoftBody(); }
        public IPXSoftBodyAnchor SoftBodyAnchor() { return new PXSoftBodyAnchor(); }
    }
}
