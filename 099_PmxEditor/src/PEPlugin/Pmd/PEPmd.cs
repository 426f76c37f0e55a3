using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// The editor's PMX model seen as a PMD model, with parts referring to each other by index.
    /// The elements are PMX objects (PEVertex, PEBone, ...) so the PMX data the PMD form has no
    /// place for travels with them. IK holds one entry per IK bone, Expression the vertex morphs,
    /// FrameExpression the expression indices of the expression frame, FrameBone the other frames.
    /// </summary>
    internal class PEPmd : IPEPmd
    {
        private List<IPEVertex> m_vertex = new List<IPEVertex>();
        private List<int> m_face = new List<int>();
        private List<IPEMaterial> m_material = new List<IPEMaterial>();
        private List<IPEBone> m_bone = new List<IPEBone>();
        private List<IPEIK> m_ik = new List<IPEIK>();
        private List<IPEExpression> m_expression = new List<IPEExpression>();
        private List<int> m_frameExpression = new List<int>();
        private List<IPEFrameBone> m_frameBone = new List<IPEFrameBone>();
        private string[] m_toonName = new string[SystemToon.ToonCount];
        private List<IPEBody> m_body = new List<IPEBody>();
        private List<IPEJoint> m_joint = new List<IPEJoint>();

        /// <summary>
        /// An empty model with the default toon names.
        /// </summary>
        public PEPmd()
        {
            Header = new PEHeader();
            for (int i = 0; i < m_toonName.Length; i++)
            {
                m_toonName[i] = PmxEditor.PMD_ToonName.GetDefaultToonName(i);
            }
        }

        /// <summary>
        /// Reads pmx; the elements are copies, so pmx is not changed by edits made here.
        /// </summary>
        public PEPmd(PmxLib.Pmx pmx)
            : this()
        {
            Header.ModelName = pmx.ModelInfo.ModelName;
            Header.ModelNameE = pmx.ModelInfo.ModelNameE;
            Header.Comment = pmx.ModelInfo.Comment;
            Header.CommentE = pmx.ModelInfo.CommentE;

            foreach (var v in pmx.VertexList)
            {
                m_vertex.Add(new PEVertex(v));
            }
            m_face.AddRange(pmx.FaceList);

            var toon = new SystemToon().GetToonInfo(pmx.MaterialList);
            for (int i = 0; i < m_toonName.Length; i++)
            {
                m_toonName[i] = toon.ToonNames[i];
            }
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                IPEMaterial m = new PEMaterial(pmx.MaterialList[i]);
                m.Toon = toon.MaterialToon[i];
                m_material.Add(m);
            }

            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                var b = pmx.BoneList[i];
                m_bone.Add(new PEBone(b));
                if (b.GetFlag(PmxBone.BoneFlags.IK))
                {
                    IPEIK ik = new PEIK(b.IK);
                    ik.IK = i;
                    m_ik.Add(ik);
                }
            }
            // As in a PMD file, an IK-link or IK-target bone's IK parent is the IK bone listing it.
            foreach (var ik in m_ik)
            {
                foreach (int i in ik.Links.Concat(new[] { ik.Target }))
                {
                    if (CP.InRange(m_bone, i) && (m_bone[i].Kind == BoneKind.IKChild || m_bone[i].Kind == BoneKind.IKTarget))
                    {
                        m_bone[i].IKParent = ik.IK;
                    }
                }
            }

            // PMX morph index -> expression index, for the expression frame.
            var expTable = new Dictionary<int, int>();
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                var m = pmx.MorphList[i];
                if (m.IsVertex)
                {
                    expTable.Add(i, m_expression.Count);
                    m_expression.Add(new PEExpression(m));
                }
            }
            foreach (var n in pmx.NodeList)
            {
                if (n == pmx.ExpNode)
                {
                    foreach (var e in n.ElementList)
                    {
                        if (e.ElementType == PmxNode.ElementType.Morph && expTable.ContainsKey(e.Index))
                        {
                            m_frameExpression.Add(expTable[e.Index]);
                        }
                    }
                }
                else if (!n.SystemNode)
                {
                    m_frameBone.Add(new PEFrameNode(n));
                }
            }

            foreach (var b in pmx.BodyList)
            {
                m_body.Add(new PEBody(b));
            }
            foreach (var j in pmx.JointList)
            {
                m_joint.Add(new PEJoint(j));
            }
        }

        public IPEHeader Header { get; set; }
        public IList<IPEVertex> Vertex { get { return m_vertex; } }
        public IList<int> Face { get { return m_face; } }
        public IList<IPEMaterial> Material { get { return m_material; } }
        public IList<IPEBone> Bone { get { return m_bone; } }
        public IList<IPEIK> IK { get { return m_ik; } }
        public IList<IPEExpression> Expression { get { return m_expression; } }
        public IList<int> FrameExpression { get { return m_frameExpression; } }
        public IList<IPEFrameBone> FrameBone { get { return m_frameBone; } }
        public string[] ToonName { get { return m_toonName; } }
        public IList<IPEBody> Body { get { return m_body; } }
        public IList<IPEJoint> Joint { get { return m_joint; } }

        /// <summary>
        /// Builds a PMX model from this one. Bones get the IK flag exactly for the IK entries; the
        /// expressions become vertex morphs in order; the frames are the two system frames
        /// (expression frame from FrameExpression) followed by FrameBone.
        /// </summary>
        private PmxEditor.PmxS ToPmx()
        {
            var pmx = new PmxEditor.PmxS();
            pmx.ModelInfo.ModelName = Header.ModelName;
            pmx.ModelInfo.ModelNameE = Header.ModelNameE;
            pmx.ModelInfo.Comment = Header.Comment;
            pmx.ModelInfo.CommentE = Header.CommentE;

            foreach (var v in m_vertex)
            {
                pmx.VertexList.Add(ToPmxVertex(v));
            }
            pmx.FaceList.AddRange(m_face);
            foreach (var m in m_material)
            {
                pmx.MaterialList.Add(ToPmxMaterial(m));
            }
            foreach (var b in m_bone)
            {
                var pb = ToPmxBone(b);
                pb.SetFlag(PmxBone.BoneFlags.IK, false);
                pmx.BoneList.Add(pb);
            }
            foreach (var ik in m_ik)
            {
                if (CP.InRange(pmx.BoneList, ik.IK))
                {
                    var bone = pmx.BoneList[ik.IK];
                    bone.SetFlag(PmxBone.BoneFlags.IK, true);
                    bone.IK.FromPmxIK(ToPmxIK(ik));
                }
            }
            foreach (var e in m_expression)
            {
                pmx.MorphList.Add(ToPmxMorph(e));
            }
            pmx.InitializeSystemNode();
            foreach (int e in m_frameExpression)
            {
                pmx.ExpNode.ElementList.Add(PmxNode.NodeElement.MorphElement(e));
            }
            foreach (var f in m_frameBone)
            {
                pmx.NodeList.Add(ToPmxNode(f));
            }
            foreach (var b in m_body)
            {
                pmx.BodyList.Add(ToPmxBody(b));
            }
            foreach (var j in m_joint)
            {
                pmx.JointList.Add(ToPmxJoint(j));
            }
            pmx.UpdateBoneIKKind();
            return pmx;
        }

        // Each element is brought up to date from its plugin-side values and copied, so the PMX
        // model never shares an object with this one.
        private static PmxVertex ToPmxVertex(IPEVertex v)
        {
            var pv = v as PEVertex;
            pv.WriteBase();
            return new PmxVertex(pv);
        }

        private PmxMaterial ToPmxMaterial(IPEMaterial m)
        {
            var pm = m as PEMaterial;
            pm.WriteBase();
            var ret = new PmxMaterial(pm, true);
            ret.Toon = (0 <= m.Toon && m.Toon < m_toonName.Length) ? m_toonName[m.Toon] : "";
            return ret;
        }

        private static PmxBone ToPmxBone(IPEBone b)
        {
            var pb = b as PEBone;
            pb.WriteBase();
            return new PmxBone(pb, true);
        }

        private static PmxIK ToPmxIK(IPEIK ik)
        {
            var pk = ik as PEIK;
            pk.WriteBase();
            return pk;
        }

        private static PmxMorph ToPmxMorph(IPEExpression e)
        {
            var pe = e as PEExpression;
            pe.WriteBase();
            return new PmxMorph(pe, true);
        }

        private static PmxNode ToPmxNode(IPEFrameBone f)
        {
            var pf = f as PEFrameNode;
            pf.WriteBase();
            return new PmxNode(pf, true);
        }

        private static PmxBody ToPmxBody(IPEBody b)
        {
            var pb = b as PEBody;
            pb.WriteBase();
            return new PmxBody(pb, true);
        }

        private static PmxJoint ToPmxJoint(IPEJoint j)
        {
            var pj = j as PEJoint;
            pj.WriteBase();
            return new PmxJoint(pj, true);
        }

        /// <summary>
        /// The model in the PMD file form.
        /// </summary>
        public PmxEditor.MMD_Pmd ToPmd()
        {
            return PmxEditor.PmxConvert.PmxToPmd(ToPmx());
        }

        /// <summary>
        /// Writes this model into pmx. All replaces the whole model (see UpdateAll); otherwise only
        /// the given indices (all of them for -1) of the named part are replaced. Faces, frames
        /// and the header are always replaced whole; IK entries rewrite the IK of the bones they
        /// name; expression i replaces the i-th vertex morph of pmx.
        /// </summary>
        public void UpdatePmx(PmxEditor.PmxS pmx, UpdateObject obj, int[] indices)
        {
            var src = ToPmx();
            bool all = indices == null || (indices.Length == 1 && indices[0] == -1);
            if (obj == UpdateObject.All)
            {
                UpdateAll(pmx, src);
                return;
            }

            switch (obj)
            {
                case UpdateObject.Header:
                    pmx.ModelInfo.FromModelInfo(src.ModelInfo);
                    break;
                case UpdateObject.Vertices:
                    CopyList(pmx.VertexList, src.VertexList, all, indices);
                    break;
                case UpdateObject.Faces:
                    pmx.FaceList.Clear();
                    pmx.FaceList.AddRange(src.FaceList);
                    break;
                case UpdateObject.Materials:
                case UpdateObject.SurfaceOfMaterial:
                    CopyList(pmx.MaterialList, src.MaterialList, all, indices);
                    break;
                case UpdateObject.Bones:
                    CopyList(pmx.BoneList, src.BoneList, all, indices);
                    pmx.UpdateBoneIKKind();
                    break;
                case UpdateObject.IKs:
                    for (int i = 0; i < m_ik.Count; i++)
                    {
                        if (!all && Array.IndexOf(indices, i) < 0)
                        {
                            continue;
                        }
                        int b = m_ik[i].IK;
                        if (CP.InRange(pmx.BoneList, b) && CP.InRange(src.BoneList, b))
                        {
                            pmx.BoneList[b].SetFlag(PmxBone.BoneFlags.IK, true);
                            pmx.BoneList[b].IK.FromPmxIK(src.BoneList[b].IK);
                        }
                    }
                    pmx.UpdateBoneIKKind();
                    break;
                case UpdateObject.Morphs:
                case UpdateObject.FrameExpressions:
                    {
                        var vertexMorphs = new List<int>();
                        for (int i = 0; i < pmx.MorphList.Count; i++)
                        {
                            if (pmx.MorphList[i].IsVertex)
                            {
                                vertexMorphs.Add(i);
                            }
                        }
                        for (int i = 0; i < src.MorphList.Count; i++)
                        {
                            if ((all || Array.IndexOf(indices, i) >= 0) && i < vertexMorphs.Count)
                            {
                                pmx.MorphList[vertexMorphs[i]] = src.MorphList[i].Clone();
                            }
                        }
                    }
                    break;
                case UpdateObject.BoneGroups:
                case UpdateObject.BoneGroupBoneList:
                case UpdateObject.FrameBones:
                    {
                        var sys = pmx.NodeList.Where(n => n.SystemNode).ToList();
                        pmx.NodeList.Clear();
                        pmx.NodeList.AddRange(sys);
                        pmx.NodeList.AddRange(src.NodeList.Where(n => !n.SystemNode).Select(n => n.Clone()));
                        pmx.UpdateSystemNode();
                    }
                    break;
                case UpdateObject.RigidBodies:
                    CopyList(pmx.BodyList, src.BodyList, all, indices);
                    break;
                case UpdateObject.Joints:
                    CopyList(pmx.JointList, src.JointList, all, indices);
                    break;
            }
        }

        /// <summary>
        /// Replaces the whole model by src, keeping what the PMD form has no place for: the header,
        /// the morphs of other kinds than vertex (and their place in the expression frame), the
        /// root frame and the soft bodies. Expression i takes the place of the i-th vertex morph;
        /// expressions beyond the vertex morphs are added at the end, vertex morphs beyond the
        /// expressions are dropped. Group offsets and frame entries follow the morphs.
        /// </summary>
        private void UpdateAll(PmxEditor.PmxS pmx, PmxEditor.PmxS src)
        {
            pmx.ModelInfo.FromModelInfo(src.ModelInfo);
            Replace(pmx.VertexList, src.VertexList);
            pmx.FaceList.Clear();
            pmx.FaceList.AddRange(src.FaceList);
            Replace(pmx.MaterialList, src.MaterialList);
            Replace(pmx.BoneList, src.BoneList);
            Replace(pmx.BodyList, src.BodyList);
            Replace(pmx.JointList, src.JointList);

            // old morph index -> new morph index (-1 for a dropped vertex morph)
            var morphs = new List<PmxMorph>();
            var oldToNew = new int[pmx.MorphList.Count];
            int exp = 0;
            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                var m = pmx.MorphList[i];
                if (!m.IsVertex)
                {
                    oldToNew[i] = morphs.Count;
                    morphs.Add(m);
                }
                else if (exp < src.MorphList.Count)
                {
                    oldToNew[i] = morphs.Count;
                    morphs.Add(src.MorphList[exp++]);
                }
                else
                {
                    oldToNew[i] = -1;
                }
            }
            // expression index -> new morph index
            var expToNew = new int[src.MorphList.Count];
            for (int i = 0, e = 0; i < pmx.MorphList.Count; i++)
            {
                if (pmx.MorphList[i].IsVertex && oldToNew[i] >= 0)
                {
                    expToNew[e++] = oldToNew[i];
                }
            }
            for (; exp < src.MorphList.Count; exp++)
            {
                expToNew[exp] = morphs.Count;
                morphs.Add(src.MorphList[exp]);
            }
            foreach (var m in morphs)
            {
                if (m.IsGroup || m.IsFlip)
                {
                    foreach (var o in m.OffsetList)
                    {
                        o.BaseIndex = CP.InRange(oldToNew, o.BaseIndex) ? oldToNew[o.BaseIndex] : -1;
                    }
                }
            }

            var expNode = new PmxNode() { Name = "表情", NameE = "Exp", SystemNode = true };
            foreach (int e in m_frameExpression)
            {
                if (CP.InRange(expToNew, e))
                {
                    expNode.ElementList.Add(PmxNode.NodeElement.MorphElement(expToNew[e]));
                }
            }
            if (pmx.ExpNode != null)
            {
                foreach (var el in pmx.ExpNode.ElementList)
                {
                    if (el.ElementType == PmxNode.ElementType.Morph && CP.InRange(pmx.MorphList, el.Index) && !pmx.MorphList[el.Index].IsVertex)
                    {
                        expNode.ElementList.Add(PmxNode.NodeElement.MorphElement(oldToNew[el.Index]));
                    }
                }
                expNode.Name = pmx.ExpNode.Name;
                expNode.NameE = pmx.ExpNode.NameE;
            }
            var root = pmx.RootNode ?? src.RootNode;
            pmx.MorphList.Clear();
            pmx.MorphList.AddRange(morphs);
            pmx.NodeList.Clear();
            pmx.NodeList.Add(root);
            pmx.NodeList.Add(expNode);
            pmx.NodeList.AddRange(src.NodeList.Where(n => !n.SystemNode));
            pmx.UpdateSystemNode();
            pmx.UpdateBoneIKKind();
        }

        private static void Replace<T>(List<T> dst, List<T> src)
        {
            dst.Clear();
            dst.AddRange(src);
        }

        /// <summary>
        /// all: dst becomes copies of src. Otherwise the listed indices present in both lists are
        /// replaced by copies.
        /// </summary>
        private static void CopyList<T>(List<T> dst, List<T> src, bool all, int[] indices) where T : ICloneable
        {
            if (all)
            {
                dst.Clear();
                foreach (var x in src)
                {
                    dst.Add((T)x.Clone());
                }
                return;
            }
            foreach (int i in indices)
            {
                if (CP.InRange(dst, i) && CP.InRange(src, i))
                {
                    dst[i] = (T)src[i].Clone();
                }
            }
        }
    }
}
