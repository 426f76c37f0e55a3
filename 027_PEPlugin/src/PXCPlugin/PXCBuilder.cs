/*
 * Creates empty or partly filled PMX model elements for plugin code through the IPXPmxBuilder
 * interface: vertices, faces, materials, bones, IK links, morphs and their offsets, display nodes
 * and items, bodies, joints, soft bodies and anchors. Every factory method first checks Enable and
 * returns null while it is false; otherwise it constructs the matching PXC object. Enable starts
 * false and is switched on by PXCBridge.BuilderInitialize once the host accepts the handshake, so
 * callers reach this class through PXCBridge.Builder. Overloads that take arguments only copy them
 * into the new object's properties. Nothing is added to a model, so the caller must insert the
 * result itself.
 */
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PXCPlugin.Pmx;

namespace PXCPlugin
{
    /// <summary>
    /// The class is internal, so plugins see it only as IPXPmxBuilder, and PXCBridge casts back to
    /// this type to reach Enable.
    /// </summary>
    internal class PXCBuilder : IPXPmxBuilder
    {
        //==============================================================
        #region メンバ
        //==============================================================

        public bool Enable
        {
            // Enable is the gate checked by every factory method. The setter is public so
            // PXCBridge can turn it on, and setting it back to false makes all factories return
            // null again.
            get;
            set;
        }


        //==============================================================
        #endregion
        //==============================================================


        public PXCBuilder()
        {
            // A new instance builds nothing until Enable is set, so no object can be created
            // before the handshake in PXCBridge.BuilderInitialize has succeeded.
            Enable = false;
        }


        //==============================================================
        #region public メソッド
        //==============================================================

        public PEPlugin.Pmx.IPXPmx Pmx()
        {
            // Callers must check for null, because a disabled builder returns null here instead of
            // throwing; the same holds for every method below.
            if (!Enable)
            {
                return null;
            }
            return new PXCPmx();
        }


        public PEPlugin.Pmx.IPXVertex Vertex()
        {
            if (!Enable)
            {
                return null;
            }
            // The object is returned detached, and placing it in a model's vertex list is left to
            // the caller.
            return new PXCVertex();
        }


        public PEPlugin.Pmx.IPXFace Face()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCFace();
        }


        public PEPlugin.Pmx.IPXMaterial Material()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCMaterial();
        }


        public PEPlugin.Pmx.IPXBone Bone()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCBone();
        }


        public PEPlugin.Pmx.IPXIKLink IKLink()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCIKLink();
        }


        public PEPlugin.Pmx.IPXIKLink IKLink(PEPlugin.Pmx.IPXBone bone)
        {
            if (!Enable)
            {
                return null;
            }
            // Only Bone is assigned; IsLimit, Low and High keep whatever values a new PXCIKLink
            // has.
            PEPlugin.Pmx.IPXIKLink ret = new PXCIKLink();
            ret.Bone = bone;
            return ret;
        }


        public PEPlugin.Pmx.IPXIKLink IKLink(PEPlugin.Pmx.IPXBone bone, PEPlugin.SDX.V3 low, PEPlugin.SDX.V3 high)
        {
            if (!Enable)
            {
                return null;
            }
            PEPlugin.Pmx.IPXIKLink ret = new PXCIKLink();
            ret.Bone = bone;
            // IsLimit is set to true whenever bounds are supplied, so low and high take effect
            // without a separate call. For example, IKLink(b, lo, hi) yields a link with Bone b,
            // IsLimit true, Low lo and High hi.
            ret.IsLimit = true;
            ret.Low = low;
            ret.High = high;
            return ret;
        }


        public PEPlugin.Pmx.IPXMorph Morph()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCMorph();
        }


        public PEPlugin.Pmx.IPXVertexMorphOffset VertexMorphOffset()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCVertexMorphOffset();
        }


        public PEPlugin.Pmx.IPXVertexMorphOffset VertexMorphOffset(PEPlugin.Pmx.IPXVertex vertex, PEPlugin.SDX.V3 offset)
        {
            if (!Enable)
            {
                return null;
            }
            PEPlugin.Pmx.IPXVertexMorphOffset ret = new PXCVertexMorphOffset();
            // The two arguments are assigned to the matching properties and nothing else; vertex
            // is not checked for null or for membership in any model.
            ret.Vertex = vertex;
            ret.Offset = offset;
            return ret;
        }


        public PEPlugin.Pmx.IPXUVMorphOffset UVMorphOffset()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCUVMorphOffset();
        }


        public PEPlugin.Pmx.IPXUVMorphOffset UVMorphOffset(PEPlugin.Pmx.IPXVertex vertex, PEPlugin.SDX.V4 offset)
        {
            if (!Enable)
            {
                return null;
            }
            // Works like the vertex overload, but the offset is a V4 instead of a V3.
            PEPlugin.Pmx.IPXUVMorphOffset ret = new PXCUVMorphOffset();
            ret.Vertex = vertex;
            ret.Offset = offset;
            return ret;
        }


        public PEPlugin.Pmx.IPXBoneMorphOffset BoneMorphOffset()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCBoneMorphOffset();
        }


        public PEPlugin.Pmx.IPXBoneMorphOffset BoneMorphOffset(PEPlugin.Pmx.IPXBone bone, PEPlugin.SDX.V3 translation, PEPlugin.SDX.Q rotation)
        {
            if (!Enable)
            {
                return null;
            }
            PEPlugin.Pmx.IPXBoneMorphOffset ret = new PXCBoneMorphOffset();
            // Bone, translation and rotation are assigned as given; the quaternion is not
            // normalized here.
            ret.Bone = bone;
            ret.Translation = translation;
            ret.Rotation = rotation;
            return ret;
        }


        public PEPlugin.Pmx.IPXMaterialMorphOffset MaterialMorphOffset()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCMaterialMorphOffset();
        }


        public PEPlugin.Pmx.IPXGroupMorphOffset GroupMorphOffset()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCGroupMorphOffset();
        }


        public PEPlugin.Pmx.IPXGroupMorphOffset GroupMorphOffset(PEPlugin.Pmx.IPXMorph morph, float ratio)
        {
            if (!Enable)
            {
                return null;
            }
            PEPlugin.Pmx.IPXGroupMorphOffset ret = new PXCGroupMorphOffset();
            // ratio is stored unchanged, with no range check at this point.
            ret.Morph = morph;
            ret.Ratio = ratio;
            return ret;
        }


        public PEPlugin.Pmx.IPXImpulseMorphOffset ImpulseMorphOffset()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCImpulseMorphOffset();
        }


        public PEPlugin.Pmx.IPXImpulseMorphOffset ImpulseMorphOffset(PEPlugin.Pmx.IPXBody body, bool local, PEPlugin.SDX.V3 velocity, PEPlugin.SDX.V3 torque)
        {
            if (!Enable)
            {
                return null;
            }
            PEPlugin.Pmx.IPXImpulseMorphOffset ret = new PXCImpulseMorphOffset();
            // All four arguments are assigned, including the local flag, and body is not checked
            // for null.
            ret.Body = body;
            ret.Local = local;
            ret.Velocity = velocity;
            ret.Torque = torque;
            return ret;
        }


        public PEPlugin.Pmx.IPXNode Node()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCNode();
        }


        public PEPlugin.Pmx.IPXBoneNodeItem BoneNodeItem()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCBoneNodeItem();
        }


        public PEPlugin.Pmx.IPXBoneNodeItem BoneNodeItem(PEPlugin.Pmx.IPXBone bone)
        {
            if (!Enable)
            {
                return null;
            }
            PEPlugin.Pmx.IPXBoneNodeItem ret = new PXCBoneNodeItem();
            // Only Bone is set on the new display item.
            ret.Bone = bone;
            return ret;
        }


        public PEPlugin.Pmx.IPXMorphNodeItem MorphNodeItem()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCMorphNodeItem();
        }


        public PEPlugin.Pmx.IPXMorphNodeItem MorphNodeItem(PEPlugin.Pmx.IPXMorph morph)
        {
            if (!Enable)
            {
                return null;
            }
            PEPlugin.Pmx.IPXMorphNodeItem ret = new PXCMorphNodeItem();
            // Only Morph is set on the new display item.
            ret.Morph = morph;
            return ret;
        }


        public PEPlugin.Pmx.IPXBody Body()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCBody();
        }


        public PEPlugin.Pmx.IPXJoint Joint()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCJoint();
        }


        public PEPlugin.Pmx.IPXSoftBody SoftBody()
        {
            if (!Enable)
            {
                return null;
            }
            // The soft body and anchor factories have no argument overloads and return bare
            // objects when enabled.
            return new PXCSoftBody();
        }


        public PEPlugin.Pmx.IPXSoftBodyAnchor SoftBodyAnchor()
        {
            if (!Enable)
            {
                return null;
            }
            return new PXCSoftBodyAnchor();
        }


        //==============================================================
        #endregion
        //==============================================================
    }
}
