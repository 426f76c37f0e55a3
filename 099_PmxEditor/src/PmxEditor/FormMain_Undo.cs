/*
 * Snapshots the integer indices that model elements use to refer to bones, morphs and bodies, so
 * those references can be written back later. Each buffer class copies, in list order, the index
 * fields of every element that points at one kind of item, such as vertex weights, IK links,
 * joints or display node entries. Its static ResetIndex then walks the model's lists in the same
 * order and assigns the saved values back. Nothing but an element's position in its list pairs a
 * saved entry with a model element, so a restore assumes the lists still hold the same elements in
 * the same order. Every buffer and nested type is marked Serializable, so whole snapshots can be
 * serialized.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

using PmxLib;
using PEPlugin.Pmd;
using PEPlugin.Pmx;


namespace PmxEditor
{
    /// <summary>
    /// Holds every bone index found in the model: bone parent, tail, append parent and IK fields,
    /// vertex weight bones, bone morph offsets, bone entries in display nodes, rigid body bones and
    /// skeleton anchor bones.
    /// </summary>
    [Serializable]
    class PmxRemapBoneUndoBuffer
    {
        /// <summary>
        /// Keeps the bone-index fields of one bone, stored at that bone's position in BoneList.
        /// </summary>
        [Serializable]
        internal class Bone
        {
            /// <summary>
            /// Holds the bone of each IK link in LinkList order, or null when the bone has no IK at
            /// capture.
            /// </summary>
            public int[] Links;
            /// <summary>
            /// The -1 initializers on these fields are replaced by the constructor, which sets
            /// Target back to -1 itself when there is no IK.
            /// </summary>
            public int Parent = -1;
            public int To = -1;
            public int AppendParent = -1;
            public int Target = -1;
            /// <summary>
            /// Copies Parent, To_Bone and AddParent directly, then reads the IK target and each
            /// link's bone when an IK block exists.
            /// </summary>
            public Bone(PmxLib.PmxBone bone)
            {
                this.Parent = bone.Parent;
                this.To = bone.To_Bone;
                this.AppendParent = bone.AddParent;
                if (bone.IK != null)
                {
                    this.Target = (bone.IK as PmxLib.PmxBoneIK).Target;
                    this.Links = new int[(bone.IK as PmxLib.PmxBoneIK).LinkList.Count];
                    for (int i = 0; i < this.Links.Length; i++)
                        this.Links[i] = (bone.IK as PmxLib.PmxBoneIK).LinkList[i].Bone;
                }
                else
                {
                    this.Target = -1;
                    this.Links = null;
                }
            }
            /// <summary>
            /// Writes the saved indices back onto the bone. IK links are restored only up to the
            /// shorter of the current LinkList and the saved array: with 5 current links and 3
            /// saved, links 0 to 2 are written and links 3 and 4 keep their values.
            /// </summary>
            public void ResetIndex(PmxLib.PmxBone bone)
            {
                bone.Parent = this.Parent;
                bone.To_Bone = this.To;
                bone.AddParent = this.AppendParent;
                if (bone.IK != null)
                {
                    (bone.IK as PmxLib.PmxBoneIK).Target = this.Target;
                    int length = Math.Min((bone.IK as PmxLib.PmxBoneIK).LinkList.Count, this.Links.Length);
                    for (int i = 0; i < length; i++)
                        (bone.IK as PmxLib.PmxBoneIK).LinkList[i].Bone = this.Links[i];
                }
            }
        }
        /// <summary>
        /// Keeps a vertex's deform type and its weight bone/value pairs, in the order of the
        /// vertex's Weight array.
        /// </summary>
        [Serializable]
        internal class Vertex
        {
            public int Deform;
            public int[] WeightBone;
            public float[] WeightValue;
            public Vertex(PmxLib.PmxVertex vertex)
            {
                // The deform enum is stored as its int value and cast back to DeformType on
                // restore.
                this.Deform = (int)vertex.Deform;
                this.WeightBone = new int[vertex.Weight.Length];
                this.WeightValue = new float[vertex.Weight.Length];
                for (int i = 0; i < vertex.Weight.Length; i++)
                {
                    this.WeightBone[i] = vertex.Weight[i].Bone;
                    this.WeightValue[i] = vertex.Weight[i].Value;
                }
            }
            /// <summary>
            /// Restores the deform type and the weight pairs. With 4 saved weights and a vertex
            /// that now has 2, only weights 0 and 1 are written.
            /// </summary>
            public void ResetIndex(PmxLib.PmxVertex vertex)
            {
                // Exits before touching Deform when either array is null. The constructor always
                // allocates both arrays, so this guard only matters for objects whose arrays were
                // changed after construction.
                if (this.WeightBone == null || this.WeightValue == null)
                    return;
                vertex.Deform = (PmxLib.PmxVertex.DeformType)this.Deform;
                int length = Math.Min(this.WeightBone.Length, vertex.Weight.Length);
                for (int i = 0; i < length; i++)
                {
                    vertex.Weight[i].Bone = this.WeightBone[i];
                    vertex.Weight[i].Value = this.WeightValue[i];
                }
            }
        }
        /// <summary>
        /// Keeps the target bone index of each offset in a bone morph.
        /// </summary>
        [Serializable]
        internal class Morph
        {
            public int[] Bones;
            public Morph(PmxLib.PmxMorph morph)
            {
                // Only bone morphs carry bone indices. Other kinds store null so that ResetIndex
                // skips them.
                if (morph.IsBone)
                {
                    this.Bones = new int[morph.OffsetList.Count];
                    for (int i = 0; i < this.Bones.Length; i++)
                        this.Bones[i] = (morph.OffsetList[i] as PmxLib.PmxBoneMorph).Index;
                }
                else
                    this.Bones = null;
            }
            /// <summary>
            /// Skips a morph that has nothing saved or is no longer of Bone kind, so the offsets
            /// are cast to PmxBoneMorph only when the morph still holds bone offsets.
            /// </summary>
            public void ResetIndex(PmxLib.PmxMorph morph)
            {
                if (this.Bones == null || morph.Kind != PmxLib.PmxMorph.OffsetKind.Bone)
                    return;
                int length = Math.Min(this.Bones.Length, morph.OffsetList.Count);
                for (int i = 0; i < length; i++)
                    (morph.OffsetList[i] as PmxLib.PmxBoneMorph).Index = this.Bones[i];
            }
        }
        /// <summary>
        /// Keeps one slot per display node element. Bone entries hold their index and all other
        /// entries hold -1, so the slots stay aligned with ElementList positions.
        /// </summary>
        [Serializable]
        internal class Node
        {
            public int[] Bones;
            public Node(PmxLib.PmxNode node)
            {
                int count = node.ElementList.Count;
                this.Bones = new int[count];
                for (int i = 0; i < count; i++)
                {
                    if (node.ElementList[i].ElementType == PmxLib.PmxNode.ElementType.Bone)
                        this.Bones[i] = node.ElementList[i].Index;
                    else
                        this.Bones[i] = -1;
                }
            }
            /// <summary>
            /// Writes back only the non-negative slots, so non-bone elements in the node keep their
            /// current Index.
            /// </summary>
            public void ResetIndex(PmxLib.PmxNode node)
            {
                if (this.Bones == null)
                    return;
                int length = Math.Min(this.Bones.Length, node.ElementList.Count);
                for (int i = 0; i < length; i++)
                {
                    if (this.Bones[i] >= 0)
                        node.ElementList[i].Index = this.Bones[i];
                }
            }
        }
        /// <summary>
        /// Keeps the bone index that one rigid body is attached to.
        /// </summary>
        [Serializable]
        internal class Body
        {
            public int Bone;
            public Body(PmxLib.PmxBody body)
            {
                this.Bone = body.Bone;
            }
            public void ResetIndex(PmxLib.PmxBody body)
            {
                body.Bone = this.Bone;
            }
        }
        /// <summary>
        /// Keeps the bone index of one skeleton anchor.
        /// </summary>
        [Serializable]
        internal class AnchorBone
        {
            public int Bone;
            public AnchorBone(Anchor anchor)
            {
                this.Bone = anchor.Bone;
            }
            public void ResetIndex(Anchor anchor)
            {
                anchor.Bone = this.Bone;
            }
        }
        /// <summary>
        /// Each array runs parallel to the matching model list at capture time: entry i belongs to
        /// list element i.
        /// </summary>
        public Bone[] Bones;
        public Vertex[] Vertexs;
        public Morph[] Morphs;
        public Node[] Nodes;
        public Body[] Bodys;
        public AnchorBone[] Anchors;
        /// <summary>
        /// Builds one entry for every element of the bone, vertex, morph, display node and body
        /// lists, in list order.
        /// </summary>
        public PmxRemapBoneUndoBuffer(PmxS pmx)
        {
            int count;
            count = pmx.BoneList.Count;
            this.Bones = new Bone[count];
            for (int i = 0; i < count; i++)
                this.Bones[i] = new Bone(pmx.BoneList[i]);

            count = pmx.VertexList.Count;
            this.Vertexs = new Vertex[count];
            for (int i = 0; i < count; i++)
                this.Vertexs[i] = new Vertex(pmx.VertexList[i]);

            count = pmx.MorphList.Count;
            this.Morphs = new Morph[count];
            for (int i = 0; i < count; i++)
                this.Morphs[i] = new Morph(pmx.MorphList[i]);

            count = pmx.NodeList.Count;
            this.Nodes = new Node[count];
            for (int i = 0; i < count; i++)
                this.Nodes[i] = new Node(pmx.NodeList[i]);

            count = pmx.BodyList.Count;
            this.Bodys = new Body[count];
            for (int i = 0; i < count; i++)
                this.Bodys[i] = new Body(pmx.BodyList[i]);

            // Starts as an empty array so Anchors is never null, even when the model has no
            // Skeleton.
            this.Anchors = new AnchorBone[0];
            if (pmx.Skeleton != null)
            {
                count = pmx.Skeleton.AnchorManager.AnchorList.Count;
                this.Anchors = new AnchorBone[count];
                for (int i = 0; i < count; i++)
                    this.Anchors[i] = new AnchorBone(pmx.Skeleton.AnchorManager.AnchorList[i]);
            }
        }

        /// <summary>
        /// Restores every section, each clamped to the shorter of the saved and current counts. For
        /// example, 10 saved bones against 8 current bones restores bones 0 to 7 and ignores the
        /// last two entries. Elements added after the snapshot keep their values.
        /// </summary>
        public static void ResetIndex(PmxRemapBoneUndoBuffer buf, PmxS pmx)
        {
            int length;
            length = Math.Min(buf.Bones.Length, pmx.BoneList.Count);
            for (int i = 0; i < length; i++)
                buf.Bones[i].ResetIndex(pmx.BoneList[i]);

            length = Math.Min(buf.Vertexs.Length, pmx.VertexList.Count);
            for (int i = 0; i < length; i++)
                buf.Vertexs[i].ResetIndex(pmx.VertexList[i]);

            length = Math.Min(buf.Morphs.Length, pmx.MorphList.Count);
            for (int i = 0; i < length; i++)
                buf.Morphs[i].ResetIndex(pmx.MorphList[i]);

            length = Math.Min(buf.Nodes.Length, pmx.NodeList.Count);
            for (int i = 0; i < length; i++)
                buf.Nodes[i].ResetIndex(pmx.NodeList[i]);

            length = Math.Min(buf.Bodys.Length, pmx.BodyList.Count);
            for (int i = 0; i < length; i++)
                buf.Bodys[i].ResetIndex(pmx.BodyList[i]);

            // Anchors are restored only when the model has a Skeleton at restore time.
            if (pmx.Skeleton != null)
            {
                length = Math.Min(buf.Anchors.Length, pmx.Skeleton.AnchorManager.AnchorList.Count);
                for (int i = 0; i < length; i++)
                    buf.Anchors[i].ResetIndex(pmx.Skeleton.AnchorManager.AnchorList[i]);
            }
        }
    }

    /// <summary>
    /// Holds every morph index found in the model: the target morphs of group and flip morph
    /// offsets, and morph entries in display nodes.
    /// </summary>
    [Serializable]
    class PmxRemapMorphUndoBuffer
    {
        [Serializable]
        internal class Morph
        {
            public int[] Groups;
            public Morph(PmxLib.PmxMorph morph)
            {
                // Group and flip morphs both store their offsets as PmxGroupMorph, so both kinds
                // are captured here. Every other kind stores null.
                if (morph.IsGroup || morph.IsFlip)
                {
                    this.Groups = new int[morph.OffsetList.Count];
                    for (int i = 0; i < this.Groups.Length; i++)
                        this.Groups[i] = (morph.OffsetList[i] as PmxLib.PmxGroupMorph).Index;
                }
                else
                    this.Groups = null;
            }
            /// <summary>
            /// Checks the morph's kind again before casting, because the morph at this position may
            /// have changed kind since capture.
            /// </summary>
            public void ResetIndex(PmxLib.PmxMorph morph)
            {
                if (this.Groups == null)
                    return;
                if (morph.IsGroup || morph.IsFlip)
                {
                    int length = Math.Min(this.Groups.Length, morph.OffsetList.Count);
                    for (int i = 0; i < length; i++)
                        (morph.OffsetList[i] as PmxLib.PmxGroupMorph).Index = this.Groups[i];
                }
            }
        }
        /// <summary>
        /// Keeps one slot per display node element. Morph entries hold their index and other
        /// entries hold -1, the reverse of the bone buffer's Node.
        /// </summary>
        [Serializable]
        internal class Node
        {
            public int[] Morphs;
            public Node(PmxLib.PmxNode node)
            {
                int count = node.ElementList.Count;
                this.Morphs = new int[count];
                for (int i = 0; i < count; i++)
                {
                    if (node.ElementList[i].ElementType == PmxLib.PmxNode.ElementType.Morph)
                        this.Morphs[i] = node.ElementList[i].Index;
                    else
                        this.Morphs[i] = -1;
                }
            }
            /// <summary>
            /// Writes back only the non-negative slots, so bone entries in the node keep their
            /// current Index.
            /// </summary>
            public void ResetIndex(PmxLib.PmxNode node)
            {
                if (this.Morphs == null)
                    return;
                int length = Math.Min(this.Morphs.Length, node.ElementList.Count);
                for (int i = 0; i < length; i++)
                {
                    if (this.Morphs[i] >= 0)
                        node.ElementList[i].Index = this.Morphs[i];
                }
            }
        }

        public Morph[] Morphs;
        public Node[] Nodes;
        public PmxRemapMorphUndoBuffer(PmxS pmx)
        {
            int count;
            count = pmx.MorphList.Count;
            this.Morphs = new Morph[count];
            for (int i = 0; i < count; i++)
                this.Morphs[i] = new Morph(pmx.MorphList[i]);

            count = pmx.NodeList.Count;
            this.Nodes = new Node[count];
            for (int i = 0; i < count; i++)
                this.Nodes[i] = new Node(pmx.NodeList[i]);
        }

        public static void ResetIndex(PmxRemapMorphUndoBuffer buf, PmxS pmx)
        {
            int length;
            length = Math.Min(buf.Morphs.Length, pmx.MorphList.Count);
            for (int i = 0; i < length; i++)
                buf.Morphs[i].ResetIndex(pmx.MorphList[i]);

            length = Math.Min(buf.Nodes.Length, pmx.NodeList.Count);
            for (int i = 0; i < length; i++)
                buf.Nodes[i].ResetIndex(pmx.NodeList[i]);
        }
    }

    /// <summary>
    /// Holds every rigid body index found in the model: joint endpoints, impulse morph offsets and
    /// the body anchors of soft bodies.
    /// </summary>
    [Serializable]
    class PmxRemapBodyUndoBuffer
    {
        [Serializable]
        internal class Joint
        {
            /// <summary>
            /// Keeps the indices of the two bodies a joint connects.
            /// </summary>
            public int BodyA;
            public int BodyB;
            public Joint(PmxLib.PmxJoint joint)
            {
                this.BodyA = joint.BodyA;
                this.BodyB = joint.BodyB;
            }
            public void ResetIndex(PmxLib.PmxJoint joint)
            {
                joint.BodyA = this.BodyA;
                joint.BodyB = this.BodyB;
            }
        }
        [Serializable]
        internal class Morph
        {
            /// <summary>
            /// Keeps the target body of each impulse offset, or null when the morph is not an
            /// impulse morph.
            /// </summary>
            public int[] Impulses;
            public Morph(PmxLib.PmxMorph morph)
            {
                if (morph.IsImpulse)
                {
                    this.Impulses = new int[morph.OffsetList.Count];
                    for (int i = 0; i < this.Impulses.Length; i++)
                        this.Impulses[i] = (morph.OffsetList[i] as PmxLib.PmxImpulseMorph).Index;
                }
                else
                    this.Impulses = null;
            }
            /// <summary>
            /// Returns unless something was saved and the morph is still of Impulse kind. Only then
            /// are the offsets cast to PmxImpulseMorph.
            /// </summary>
            public void ResetIndex(PmxLib.PmxMorph morph)
            {
                if (this.Impulses == null || morph.Kind != PmxLib.PmxMorph.OffsetKind.Impulse)
                    return;
                if (morph.IsImpulse)
                {
                    int length = Math.Min(this.Impulses.Length, morph.OffsetList.Count);
                    for (int i = 0; i < length; i++)
                        (morph.OffsetList[i] as PmxLib.PmxImpulseMorph).Index = this.Impulses[i];
                }
            }
        }
        [Serializable]
        internal class SoftBody
        {
            public int[] Bodys;
            /// <summary>
            /// Keeps the body index of each entry in BodyAnchorList, in list order.
            /// </summary>
            public SoftBody(PmxLib.PmxSoftBody sbody)
            {
                this.Bodys = new int[sbody.BodyAnchorList.Count];
                for (int i = 0; i < this.Bodys.Length; i++)
                    this.Bodys[i] = sbody.BodyAnchorList[i].Body;
            }
            /// <summary>
            /// Clamps to the shorter list, so anchors added since capture keep their current body.
            /// </summary>
            public void ResetIndex(PmxLib.PmxSoftBody sbody)
            {
                int length = Math.Min(sbody.BodyAnchorList.Count, this.Bodys.Length);
                for (int i = 0; i < length; i++)
                    sbody.BodyAnchorList[i].Body = this.Bodys[i];
            }
        }

        public Joint[] Joints;
        public Morph[] Morphs;
        public SoftBody[] SoftBodys;
        /// <summary>
        /// Captures joints, morphs and soft bodies in list order, one entry per element.
        /// </summary>
        public PmxRemapBodyUndoBuffer(PmxS pmx)
        {
            int count;
            count = pmx.JointList.Count;
            this.Joints = new Joint[count];
            for (int i = 0; i < count; i++)
                this.Joints[i] = new Joint(pmx.JointList[i]);

            count = pmx.MorphList.Count;
            this.Morphs = new Morph[count];
            for (int i = 0; i < count; i++)
                this.Morphs[i] = new Morph(pmx.MorphList[i]);

            count = pmx.SoftBodyList.Count;
            this.SoftBodys = new SoftBody[count];
            for (int i = 0; i < count; i++)
                this.SoftBodys[i] = new SoftBody(pmx.SoftBodyList[i]);
        }

        /// <summary>
        /// The joint and morph loops run over the saved array length and use it to index the
        /// model's lists. They therefore expect JointList and MorphList to hold at least as many
        /// elements as at capture. Soft bodies are clamped to the shorter count.
        /// </summary>
        public static void ResetIndex(PmxRemapBodyUndoBuffer buf, PmxS pmx)
        {
            int length;
            length = buf.Joints.Length;
            for (int i = 0; i < length; i++)
                buf.Joints[i].ResetIndex(pmx.JointList[i]);

            length = buf.Morphs.Length;
            for (int i = 0; i < length; i++)
                buf.Morphs[i].ResetIndex(pmx.MorphList[i]);

            length = Math.Min(buf.SoftBodys.Length, pmx.SoftBodyList.Count);
            for (int i = 0; i < length; i++)
                buf.SoftBodys[i].ResetIndex(pmx.SoftBodyList[i]);
        }
    }
}
