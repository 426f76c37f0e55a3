/*
 * Holds an editable PMX model as linked object graphs and converts it to and from the binary PMX
 * 2.0 and 2.1 layout. Loading reads every section in file order. A reference that points into a
 * later section, or into the section being read, is kept as an index placeholder and resolved once
 * all lists exist. Saving first prunes dangling references, chooses the version and the extra-UV
 * count, then writes each reference as a position looked up in the per-list object-to-position
 * tables. Those tables must therefore be rebuilt after any list change. The copy constructor
 * repoints cloned items at their counterparts by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using SlimDX;
using PEPlugin.SDX;
using PEPlugin.Pmx;
using PmxLib;

namespace PXCPlugin.Pmx
{
    /// <summary>
    /// Every list is exposed twice: as a concrete List through the PX-prefixed properties and as
    /// IList through the explicit IPXPmx members. Both return the same instance, so an edit through
    /// either view is seen by the other and by the tables built from it.
    /// </summary>
    sealed class PXCPmx : IPXPmx, ICloneable
    {
        /// <summary>
        /// Root and expression node names: FromStream compares a loaded system frame's name against
        /// these to pick the root and expression nodes, and InitializeSystemNode assigns them. A
        /// loaded system frame with any other name stays an ordinary entry of PXNode.
        /// </summary>
        const string RootNodeName = "Root";
        const string ExpNodeName = "表情";
        /// <summary>
        /// Four-byte signature, trailing space included. ToStream writes it first and FromStream
        /// compares the first four bytes against it exactly.
        /// </summary>
        const string PmxKey = "PMX ";
        /// <summary>
        /// The five tables below match the list contents only at the moment CreateRefIndexTable or
        /// the copy constructor built them. Any later add, remove or reorder makes their positions
        /// stale, and an item added afterwards is simply absent, which Normalize and SafeGetIndex
        /// then treat as a missing reference.
        /// </summary>
        Dictionary<IPXVertex, int> m_vxTable;           //頂点→インデックス 参照テーブル
        Dictionary<IPXMaterial, int> m_mtxTable;        //材質→インデックス 参照テーブル
        Dictionary<IPXBone, int> m_bxTable;             //ボーン→インデックス 参照テーブル
        Dictionary<IPXMorph, int> m_mxTable;            //モーフ→インデックス 参照テーブル
        Dictionary<IPXBody, int> m_bdxTable;            //剛体→インデックス 参照テーブル
        /// <summary>
        /// Built on first use by SystemToonTable and shared by every instance of the class.
        /// </summary>
        static Dictionary<string, int> m_systemToonTable;

        /// <summary>
        /// Creates an empty model. The node objects and lists must exist before Clear runs, because
        /// Clear refills them and InitializeSystemNode renames the two system nodes and puts them
        /// into PXNode.
        /// </summary>
        public PXCPmx()
        {
            PXHeader = new PXCHeader();
            PXModelInfo = new PXCModelInfo();

            PXVertex = new List<IPXVertex>();
            PXMaterial = new List<IPXMaterial>();
            PXBone = new List<IPXBone>();
            PXMorph = new List<IPXMorph>();
            PXRootNode = new PXCNode();
            // Both system nodes are flagged as system frames, so ToStream writes a non-zero system
            // byte for them and FromStream can recognise them again by flag and name.
            PXRootNode.IsSystem = true;
            PXExpressionNode = new PXCNode();
            PXExpressionNode.IsSystem = true;
            PXNode = new List<IPXNode>();
            PXBody = new List<IPXBody>();
            PXJoint = new List<IPXJoint>();
            PXSoftBody = new List<IPXSoftBody>();

            Primitive = null;

            (this as IPXPmx).Clear();
        }

        /// <summary>
        /// The tables are built from the source lists before anything is cloned, so they map each
        /// source object to its position. Every loop below looks a reference up by that source
        /// object and replaces it with the item at the same position in this model's lists. A
        /// reference to an object that is not in the matching source list is left as it was.
        /// </summary>
        public PXCPmx(PXCPmx pmx)
        {
            m_vxTable = CP.ListToTable<IPXVertex>(pmx.PXVertex);
            m_mtxTable = CP.ListToTable<IPXMaterial>(pmx.PXMaterial);
            m_bxTable = CP.ListToTable<IPXBone>(pmx.PXBone);
            m_mxTable = CP.ListToTable<IPXMorph>(pmx.PXMorph);
            m_bdxTable = CP.ListToTable<IPXBody>(pmx.PXBody);

            PXHeader = pmx.PXHeader.Clone();
            PXModelInfo = pmx.PXModelInfo.Clone();

            PXVertex = CP.CloneList<IPXVertex>(pmx.PXVertex);
            PXMaterial = CP.CloneList<IPXMaterial>(pmx.PXMaterial);
            PXBone = CP.CloneList<IPXBone>(pmx.PXBone);
            PXMorph = CP.CloneList<IPXMorph>(pmx.PXMorph);
            PXNode = CP.CloneList<IPXNode>(pmx.PXNode);
            // When the source's root node is also one of its frames, the root here is the new
            // frame at that same position, so PXRootNode and its PXNode entry stay a single
            // object. For example, a root at position 0 of the source frames becomes PXNode[0]
            // here. Otherwise a separate clone is made.
            int rootIndex = pmx.PXNode.IndexOf(pmx.PXRootNode);
            PXRootNode = rootIndex >= 0 ? PXNode[rootIndex] as PXCNode : pmx.PXRootNode.Clone();
            int expIndex = pmx.PXNode.IndexOf(pmx.PXExpressionNode);
            PXExpressionNode = expIndex >= 0 ? PXNode[expIndex] as PXCNode : pmx.PXExpressionNode.Clone();
            PXBody = CP.CloneList<IPXBody>(pmx.PXBody);
            PXJoint = CP.CloneList<IPXJoint>(pmx.PXJoint);
            PXSoftBody = CP.CloneList<IPXSoftBody>(pmx.PXSoftBody);

            for (int i = 0; i < PXVertex.Count; i++)
            {
                IPXVertex pv = PXVertex[i];
                // A skin bone of a cloned vertex is remapped by source position. If the vertex
                // pointed at the source's bone at position 3, it now points at PXBone[3] of this
                // model. A null slot stays null.
                if (pv.Bone1 != null && m_bxTable.ContainsKey(pv.Bone1))
                {
                    pv.Bone1 = PXBone[m_bxTable[pv.Bone1]];
                }
                if (pv.Bone2 != null && m_bxTable.ContainsKey(pv.Bone2))
                {
                    pv.Bone2 = PXBone[m_bxTable[pv.Bone2]];
                }
                if (pv.Bone3 != null && m_bxTable.ContainsKey(pv.Bone3))
                {
                    pv.Bone3 = PXBone[m_bxTable[pv.Bone3]];
                }
                if (pv.Bone4 != null && m_bxTable.ContainsKey(pv.Bone4))
                {
                    pv.Bone4 = PXBone[m_bxTable[pv.Bone4]];
                }
            }

            for (int i = 0; i < PXMaterial.Count; i++)
            {
                IPXMaterial pm = PXMaterial[i];
                // Faces are reached only through their material, so the three corners of each face
                // are remapped here. The faces then point at this model's vertices rather than the
                // source's.
                for (int j = 0; j < pm.Faces.Count; j++)
                {
                    IPXFace pf = pm.Faces[j];
                    if (pf.Vertex1 != null && m_vxTable.ContainsKey(pf.Vertex1))
                    {
                        pf.Vertex1 = PXVertex[m_vxTable[pf.Vertex1]];
                    }
                    if (pf.Vertex2 != null && m_vxTable.ContainsKey(pf.Vertex2))
                    {
                        pf.Vertex2 = PXVertex[m_vxTable[pf.Vertex2]];
                    }
                    if (pf.Vertex3 != null && m_vxTable.ContainsKey(pf.Vertex3))
                    {
                        pf.Vertex3 = PXVertex[m_vxTable[pf.Vertex3]];
                    }
                }
            }

            for (int i = 0; i < PXBone.Count; i++)
            {
                IPXBone pb = PXBone[i];
                // The parent, the tail bone and the append parent are remapped independently. A
                // bone with no parent keeps null, since the null test runs before the table
                // lookup.
                if (pb.Parent != null && m_bxTable.ContainsKey(pb.Parent))
                {
                    pb.Parent = PXBone[m_bxTable[pb.Parent]];
                }
                if (pb.ToBone != null && m_bxTable.ContainsKey(pb.ToBone))
                {
                    pb.ToBone = PXBone[m_bxTable[pb.ToBone]];
                }
                if (pb.AppendParent != null && m_bxTable.ContainsKey(pb.AppendParent))
                {
                    pb.AppendParent = PXBone[m_bxTable[pb.AppendParent]];
                }
                // IK
                {
                    // Every bone is expected to carry an IK object, even when IsIK is false. Its
                    // target and its link bones are remapped whatever the flag says.
                    IPXIK pik = pb.IK;
                    if (pik.Target != null && m_bxTable.ContainsKey(pik.Target))
                    {
                        pik.Target = PXBone[m_bxTable[pik.Target]];
                    }
                    for (int j = 0; j < pik.Links.Count; j++)
                    {
                        IPXIKLink plk = pik.Links[j];
                        if (plk.Bone != null && m_bxTable.ContainsKey(plk.Bone))
                        {
                            plk.Bone = PXBone[m_bxTable[plk.Bone]];
                        }
                    }
                }
            }

            for (int i = 0; i < PXMorph.Count; i++)
            {
                IPXMorph pm = PXMorph[i];
                // The morph's kind flags decide which offset interface each entry is read as. Only
                // the first matching branch runs, and a kind without a branch here keeps its
                // offsets exactly as cloned.
                if (pm.IsGroup)
                {
                    for (int j = 0; j < pm.Offsets.Count; j++)
                    {
                        // Group offsets point at other morphs, so they are remapped through the
                        // morph table. Morph positions are the same in the source and here because
                        // the morph list is cloned in order.
                        var poff = pm.Offsets[j] as IPXGroupMorphOffset;
                        if (poff.Morph != null && m_mxTable.ContainsKey(poff.Morph))
                        {
                            poff.Morph = PXMorph[m_mxTable[poff.Morph]];
                        }
                    }
                }
                else if (pm.IsVertex)
                {
                    for (int j = 0; j < pm.Offsets.Count; j++)
                    {
                        var poff = pm.Offsets[j] as IPXVertexMorphOffset;
                        if (poff.Vertex != null && m_vxTable.ContainsKey(poff.Vertex))
                        {
                            poff.Vertex = PXVertex[m_vxTable[poff.Vertex]];
                        }
                    }
                }
                else if (pm.IsBone)
                {
                    for (int j = 0; j < pm.Offsets.Count; j++)
                    {
                        var poff = pm.Offsets[j] as IPXBoneMorphOffset;
                        if (poff.Bone != null && m_bxTable.ContainsKey(poff.Bone))
                        {
                            poff.Bone = PXBone[m_bxTable[poff.Bone]];
                        }
                    }
                }
                else if (pm.IsMaterial)
                {
                    for (int j = 0; j < pm.Offsets.Count; j++)
                    {
                        var poff = pm.Offsets[j] as IPXMaterialMorphOffset;
                        if (poff.Material != null && m_mtxTable.ContainsKey(poff.Material))
                        {
                            poff.Material = PXMaterial[m_mtxTable[poff.Material]];
                        }
                    }
                }
                else if (pm.IsUV)
                {
                    for (int j = 0; j < pm.Offsets.Count; j++)
                    {
                        var poff = pm.Offsets[j] as IPXUVMorphOffset;
                        if (poff.Vertex != null && m_vxTable.ContainsKey(poff.Vertex))
                        {
                            poff.Vertex = PXVertex[m_vxTable[poff.Vertex]];
                        }
                    }
                }
                else if (pm.IsImpulse)
                {
                    for (int j = 0; j < pm.Offsets.Count; j++)
                    {
                        var poff = pm.Offsets[j] as IPXImpulseMorphOffset;
                        // Impulse offsets point at rigid bodies, so they go through the body table
                        // built from the source's body list.
                        if (poff.Body != null && m_bdxTable.ContainsKey(poff.Body))
                        {
                            poff.Body = PXBody[m_bdxTable[poff.Body]];
                        }
                    }
                }
            }

            // Shared by the root, expression and ordinary frames. The root and expression nodes
            // are the matching PXNode entries when the source shares them, so such frames are
            // visited twice; the second visit finds nothing left to remap.
            Action<IPXNode> updateNode = delegate(IPXNode node)
            {
                // A frame item is either a bone item or a morph item. Its single target is
                // remapped through the bone or the morph table.
                for (int i = 0; i < node.Items.Count; i++)
                {
                    if (node.Items[i].IsBone)
                    {
                        IPXBoneNodeItem item = node.Items[i].BoneItem;
                        if (item.Bone != null && m_bxTable.ContainsKey(item.Bone))
                        {
                            item.Bone = PXBone[m_bxTable[item.Bone]];
                        }
                    }
                    else if (node.Items[i].IsMorph)
                    {
                        IPXMorphNodeItem item = node.Items[i].MorphItem;
                        if (item.Morph != null && m_mxTable.ContainsKey(item.Morph))
                        {
                            item.Morph = PXMorph[m_mxTable[item.Morph]];
                        }
                    }
                }
            };
            updateNode(PXRootNode);
            updateNode(PXExpressionNode);
            for (int i = 0; i < PXNode.Count; i++)
            {
                updateNode(PXNode[i]);
            }

            for (int i = 0; i < PXBody.Count; i++)
            {
                IPXBody pb = PXBody[i];
                // A rigid body follows its bone. The joints and soft-body anchors below then
                // follow bodies through the body table.
                if (pb.Bone != null && m_bxTable.ContainsKey(pb.Bone))
                {
                    pb.Bone = PXBone[m_bxTable[pb.Bone]];
                }
            }

            for (int i = 0; i < PXJoint.Count; i++)
            {
                IPXJoint pj = PXJoint[i];
                if (pj.BodyA != null && m_bdxTable.ContainsKey(pj.BodyA)) 
                {
                    pj.BodyA = PXBody[m_bdxTable[pj.BodyA]];
                }
                if (pj.BodyB != null && m_bdxTable.ContainsKey(pj.BodyB))
                {
                    pj.BodyB = PXBody[m_bdxTable[pj.BodyB]];
                }
            }

            for (int i = 0; i < PXSoftBody.Count; i++)
            {
                IPXSoftBody psb = PXSoftBody[i];
                // A soft body refers to a material, to bodies and vertices through its anchors,
                // and directly to vertices through its pins. Each of these is remapped through the
                // matching table.
                if (psb.Material != null && m_mtxTable.ContainsKey(psb.Material))
                {
                    psb.Material = PXMaterial[m_mtxTable[psb.Material]];
                }
                for (int j = 0; j < psb.Anchors.Count; j++)
                {
                    IPXSoftBodyAnchor psa = psb.Anchors[j];
                    if (psa.Body != null && m_bdxTable.ContainsKey(psa.Body))
                    {
                        psa.Body = PXBody[m_bdxTable[psa.Body]];
                    }
                    if (psa.Vertex != null && m_vxTable.ContainsKey(psa.Vertex))
                    {
                        psa.Vertex = PXVertex[m_vxTable[psa.Vertex]];
                    }
                }
                for (int j = 0; j < psb.Pins.Count; j++)
                {
                    // Pins are bare vertex references held in a list, so each one is replaced in
                    // place at index j rather than through a field.
                    IPXVertex pv = psb.Pins[j];
                    if (pv != null && m_vxTable.ContainsKey(pv))
                    {
                        psb.Pins[j] = PXVertex[m_vxTable[pv]];
                    }
                }
            }

            // Replaces the source-keyed tables used above with tables built from this model's own
            // lists. Later saving and normalising must look up this model's objects, not the
            // source's.
            CreateRefIndexTable();
        }

        /// <summary>
        /// Resets to an empty model that still has one bone and the two system frames.
        /// InitializeBone must run before InitializeSystemNode, because the root frame's only item
        /// refers to PXBone[0].
        /// </summary>
        void IPXPmx.Clear()
        {
            PXHeader.Clear();
            PXModelInfo.Clear();
            PXVertex.Clear();
            PXMaterial.Clear();
            InitializeBone();
            PXMorph.Clear();
            PXBody.Clear();
            PXJoint.Clear();
            PXSoftBody.Clear();
            InitializeSystemNode();

            (this as IPXPmx).FilePath = "";
        }

        /// <summary>
        /// Leaves exactly one translatable bone without a parent. This guarantees that PXBone[0]
        /// exists for the root frame, and for vertices that FromStream finds with no usable bone.
        /// </summary>
        public void InitializeBone()
        {
            PXBone.Clear();

            IPXBone cb = new PXCBone();
            cb.Name = "センター";
            cb.NameE = "center";
            cb.Parent = null;
            cb.IsTranslation = true;
            PXBone.Add(cb);
        }

        /// <summary>
        /// Renames the two system nodes and sets their English names. The root keeps a single item
        /// pointing at PXBone[0] and the expression frame is emptied. Throws if PXBone is empty, so
        /// it needs at least one bone.
        /// </summary>
        public void InitializeSystemNode()
        {
            IPXPmx pmx = this;
            pmx.RootNode.Name = RootNodeName;
            pmx.RootNode.NameE = RootNodeName;
            pmx.RootNode.Items.Clear();
            var root_item = new PXCBoneNodeItem();
            root_item.Bone = PXBone[0];
            pmx.RootNode.Items.Add(root_item);

            pmx.ExpressionNode.Name = ExpNodeName;
            pmx.ExpressionNode.NameE = "Exp";
            pmx.ExpressionNode.Items.Clear();

            // PXNode is rebuilt with only these two nodes, root first and expression second. Any
            // ordinary frames are dropped, and the two lead the frame list that ToStream writes.
            pmx.Node.Clear();
            pmx.Node.Add(pmx.RootNode);
            pmx.Node.Add(pmx.ExpressionNode);
        }

        /// <summary>
        /// Rebuilds the object-to-position lookups for the five lists that other items refer to.
        /// Joints, soft bodies and frames get no table, because nothing in the model refers to
        /// them.
        /// </summary>
        public void CreateRefIndexTable()
        {
            m_vxTable = CP.ListToTable(PXVertex);
            m_mtxTable = CP.ListToTable(PXMaterial);
            m_bxTable = CP.ListToTable(PXBone);
            m_mxTable = CP.ListToTable(PXMorph);
            m_bdxTable = CP.ListToTable(PXBody);
        }

        /// <summary>
        /// Returns the position of obj, or -1 when obj is null or not in the table. The null test
        /// comes first because Dictionary.ContainsKey throws on a null key. ToStream writes -1 as
        /// the signed "no reference" index; for example, a bone without a parent writes parent -1.
        /// </summary>
        private int SafeGetIndex<T>(Dictionary<T, int> table, T obj)
        {
            if (obj == null || !table.ContainsKey(obj))
                return -1;
            return table[obj];
        }

        public PXCHeader PXHeader
        {
            get;
            private set;
        }

        IPXHeader IPXPmx.Header { get { return PXHeader; } }

        public PXCModelInfo PXModelInfo
        {
            get;
            private set;
        }

        IPXModelInfo IPXPmx.ModelInfo { get { return PXModelInfo; } }

        public List<IPXVertex> PXVertex
        {
            get;
            private set;
        }

        IList<IPXVertex> IPXPmx.Vertex { get { return PXVertex; } }

        public List<IPXMaterial> PXMaterial
        {
            get;
            private set;
        }

        IList<IPXMaterial> IPXPmx.Material { get { return PXMaterial; } }

        public List<IPXBone> PXBone
        {
            get;
            private set;
        }

        IList<IPXBone> IPXPmx.Bone { get { return PXBone; } }

        public List<IPXMorph> PXMorph
        {
            get;
            private set;
        }

        IList<IPXMorph> IPXPmx.Morph { get { return PXMorph; } }

        /// <summary>
        /// The root and expression nodes are held apart from PXNode, yet InitializeSystemNode and
        /// FromStream make them the same objects as PXNode entries. Passes that visit both may
        /// therefore see a frame twice.
        /// </summary>
        public PXCNode PXRootNode
        {
            get;
            private set;
        }
        IPXNode IPXPmx.RootNode { get { return PXRootNode; } }

        public PXCNode PXExpressionNode
        {
            get;
            private set;
        }
        IPXNode IPXPmx.ExpressionNode { get { return PXExpressionNode; } }

        public List<IPXNode> PXNode
        {
            get;
            private set;
        }

        IList<IPXNode> IPXPmx.Node { get { return PXNode; } }

        public List<IPXBody> PXBody
        {
            get;
            private set;
        }

        IList<IPXBody> IPXPmx.Body { get { return PXBody; } }

        public List<IPXJoint> PXJoint
        {
            get;
            private set;
        }

        IList<IPXJoint> IPXPmx.Joint { get { return PXJoint; } }

        public List<IPXSoftBody> PXSoftBody
        {
            get;
            private set;
        }

        IList<IPXSoftBody> IPXPmx.SoftBody { get { return PXSoftBody; } }

        /// <summary>
        /// Removes references that no longer resolve, with update choosing which kinds are checked.
        /// When createTable is true, all tables are rebuilt first, so "resolves" means "is in the
        /// current lists". The only callers here are IPXPmx.Normalize and ToStream, and both pass
        /// true with All.
        /// </summary>
        private void Normalize(bool createTable, PmxUpdateObject update)
        {
            if (update == PmxUpdateObject.None)
                return;
            if (createTable)
                CreateRefIndexTable();

            // Face pruning runs for All, Vertex or Face, because those are the updates that can
            // leave a corner pointing at a vertex that is gone.
            if (update == PmxUpdateObject.All || update == PmxUpdateObject.Vertex || update == PmxUpdateObject.Face)
            {
                for (int i = 0; i < PXMaterial.Count; i++)
                {
                    IPXMaterial pm = PXMaterial[i];
                    // Faces are walked from the end so that RemoveAt does not shift items still to
                    // be visited. A face is dropped when any corner is null or no longer in the
                    // vertex list.
                    for (int j = pm.Faces.Count - 1; j >= 0; j--)
                    {
                        IPXFace pf = pm.Faces[j];
                        if (pf.Vertex1 == null || pf.Vertex2 == null || pf.Vertex3 == null ||
                            (!m_vxTable.ContainsKey(pf.Vertex1) || !m_vxTable.ContainsKey(pf.Vertex2) || !m_vxTable.ContainsKey(pf.Vertex3)))
                        {
                            pm.Faces.RemoveAt(j);
                        }
                    }
                }
            }

            if (update == PmxUpdateObject.All || update == PmxUpdateObject.Bone)
            {
                for (int i = PXBone.Count - 1; i >= 0; i--)
                {
                    IPXBone pb = PXBone[i];
                    // An IK bone whose target is gone stops being an IK bone but keeps its links.
                    // Otherwise, only the links whose bone is gone are removed.
                    if (pb.IsIK)
                    {
                        if (pb.IK.Target == null || !m_bxTable.ContainsKey(pb.IK.Target))
                        {
                            pb.IsIK = false;
                        }
                        else
                        {
                            // Links are walked backwards for the same reason as faces: removal
                            // then keeps the positions of the links not yet checked.
                            for(int j = pb.IK.Links.Count - 1; j >= 0; j--)
                            {
                                if(pb.IK.Links[j].Bone == null || !m_bxTable.ContainsKey(pb.IK.Links[j].Bone))
                                {
                                    pb.IK.Links.RemoveAt(j);
                                }
                            }
                        }
                    }
                }
            }

            // Morph offsets are pruned when vertices, bones or the morphs themselves may have
            // changed.
            if (update == PmxUpdateObject.All || update == PmxUpdateObject.Vertex || update == PmxUpdateObject.Bone || update == PmxUpdateObject.Morph)
            {
                // Morphs emptied by this pruning are collected here and removed after the scan. A
                // morph that had no offsets to begin with is kept, because the emptiness check
                // sits inside the Count > 0 test.
                List<int> removeIndex = new List<int>();
                for (int i = 0; i < PXMorph.Count; i++)
                {
                    IPXMorph pm = PXMorph[i];
                    if (pm.IsGroup)
                    {
                        if (pm.Offsets.Count > 0)
                        {
                            for (int j = pm.Offsets.Count - 1; j >= 0; j--)
                            {
                                var poff = pm.Offsets[j] as IPXGroupMorphOffset;
                                // An entry that is not of the expected offset type is skipped
                                // rather than removed.
                                if (poff != null)
                                {
                                    if (poff.Morph == null || !m_mxTable.ContainsKey(poff.Morph))
                                    {
                                        pm.Offsets.RemoveAt(j);
                                    }
                                }
                            }
                            if (pm.Offsets.Count <= 0)
                            {
                                removeIndex.Add(i);
                            }
                        }
                    }
                    else if (pm.IsVertex)
                    {
                        if (pm.Offsets.Count > 0)
                        {
                            for (int j = pm.Offsets.Count - 1; j >= 0; j--)
                            {
                                var poff = pm.Offsets[j] as IPXVertexMorphOffset;
                                if (poff != null)
                                {
                                    if (poff.Vertex == null || !m_vxTable.ContainsKey(poff.Vertex))
                                    {
                                        pm.Offsets.RemoveAt(j);
                                    }
                                }
                            }
                            if (pm.Offsets.Count <= 0)
                            {
                                removeIndex.Add(i);
                            }
                        }
                    }
                    else if (pm.IsBone)
                    {
                        if (pm.Offsets.Count > 0)
                        {
                            for (int j = pm.Offsets.Count - 1; j >= 0; j--)
                            {
                                var poff = pm.Offsets[j] as IPXBoneMorphOffset;
                                if (poff != null)
                                {
                                    if (poff.Bone == null || !m_bxTable.ContainsKey(poff.Bone))
                                    {
                                        pm.Offsets.RemoveAt(j);
                                    }
                                }
                            }
                            if (pm.Offsets.Count <= 0)
                            {
                                removeIndex.Add(i);
                            }
                        }
                    }
                    else if (pm.IsMaterial)
                    {
                        if (pm.Offsets.Count > 0)
                        {
                            for (int j = pm.Offsets.Count - 1; j >= 0; j--)
                            {
                                var poff = pm.Offsets[j] as IPXMaterialMorphOffset;
                            }
                            if (pm.Offsets.Count <= 0)
                            {
                                removeIndex.Add(i);
                            }
                        }
                    }
                    else if (pm.IsUV)
                    {
                        if (pm.Offsets.Count > 0)
                        {
                            for (int j = pm.Offsets.Count - 1; j >= 0; j--)
                            {
                                var poff = pm.Offsets[j] as IPXUVMorphOffset;
                                if (poff != null)
                                {
                                    if (poff.Vertex == null || !m_vxTable.ContainsKey(poff.Vertex))
                                    {
                                        pm.Offsets.RemoveAt(j);
                                    }
                                }
                            }
                            if (pm.Offsets.Count <= 0)
                            {
                                removeIndex.Add(i);
                            }
                        }
                    }
                }
                // removeIndex is filled in ascending order, so removal runs from its end. Removing
                // positions 5 and then 2 keeps 2 pointing at the intended morph. The morph table
                // is then rebuilt, so the frame pass below drops items for the removed morphs and
                // keeps valid positions for the rest.
                if (removeIndex.Count > 0)
                {
                    for (int i = removeIndex.Count - 1; i >= 0; i--)
                    {
                        PXMorph.RemoveAt(removeIndex[i]);
                    }
                    m_mxTable = CP.ListToTable(PXMorph);
                }
            }
            // Frame items are checked after the morph list has settled. A frame item pointing at a
            // morph removed above is therefore caught here as well.
            if (update == PmxUpdateObject.All || update == PmxUpdateObject.Bone || update == PmxUpdateObject.Morph || update == PmxUpdateObject.Nodes)
            {
                // Items are walked from the end and removed when their bone or morph is null or
                // missing from the current tables. An item that is neither a bone nor a morph item
                // is kept.
                Action<IPXNode> procNode = delegate(IPXNode node)
                {
                    for (int i = node.Items.Count - 1; i >= 0; i--)
                    {
                        IPXNodeItem ni = node.Items[i];
                        bool remove = false;
                        if (ni.IsBone)
                        {
                            if (ni.BoneItem.Bone == null || !m_bxTable.ContainsKey(ni.BoneItem.Bone))
                            {
                                remove = true;
                            }
                        }
                        else if (ni.IsMorph)
                        {
                            if (ni.MorphItem.Morph == null || !m_mxTable.ContainsKey(ni.MorphItem.Morph))
                            {
                                remove = true;
                            }
                        }

                        if (remove)
                            node.Items.RemoveAt(i);
                    }
                };
                // The root and expression nodes are also processed on their own, so a system node
                // that is not in PXNode is still cleaned. When it is in PXNode, the second visit
                // finds nothing more to remove.
                if (PXRootNode != null)
                    procNode(PXRootNode);
                if (PXExpressionNode != null)
                    procNode(PXExpressionNode);
                for (int i = 0; i < PXNode.Count; i++)
                    procNode(PXNode[i]);
            }

            if (update == PmxUpdateObject.All || update == PmxUpdateObject.SoftBody)
            {
                // Only pins are pruned here. Anchors and the soft body's material reference stay
                // as they are.
                for (int i = PXSoftBody.Count - 1; i >= 0; i--)
                {
                    IPXSoftBody psb = PXSoftBody[i];
                    for (int j = psb.Pins.Count - 1; j >= 0; j--)
                    {
                        if (psb.Pins[j] == null || !m_vxTable.ContainsKey(psb.Pins[j]))
                        {
                            psb.Pins.RemoveAt(j);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Public entry point. It always rebuilds the tables and checks every kind of reference.
        /// </summary>
        void IPXPmx.Normalize()
        {
            Normalize(true, PmxUpdateObject.All);
        }

        public IPXPrimitiveBuilder Primitive { get; private set; }

        string IPXPmx.FilePath { get; set; }

        void IPXPmx.FromFile(string path)
        {
            // Opens the file read-only and loads it through FromStream.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                try
                {
                    (this as IPXPmx).FromStream(fs);
                }
                catch
                {
                    // If loading throws, the user is asked whether to continue. Answering Yes
                    // keeps whatever was loaded up to the failure and still records path as
                    // FilePath. Any other answer rethrows the exception that loading raised.
                    if (System.Windows.Forms.MessageBox.Show("読み込み中にエラーが発生しました.無視して継続しますか？",
                        "確認", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                    {
                        throw;
                    }
                }
            }
            (this as IPXPmx).FilePath = path;
        }

        void IPXPmx.ToFile(string path)
        {
            // FileMode.Create creates the file or truncates an existing one before ToStream writes
            // to it.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    (this as IPXPmx).ToStream(fs);
                }
                catch
                {
                    // Any failure while writing is rethrown as a new generic exception. FilePath
                    // is updated only when writing succeeds.
                    throw new Exception("保存中にエラーが発生しました.");
                }
            }
            (this as IPXPmx).FilePath = path;
        }

        /// <summary>
        /// Reads the sections in file order: header, model info, vertices, face indices, textures,
        /// materials, bones, morphs, frames, bodies, joints and, for 2.1, soft bodies. Each list is
        /// cleared just before it is refilled. A failure part-way therefore leaves the earlier
        /// sections replaced and the later ones still holding the previous model.
        /// </summary>
        void IPXPmx.FromStream(Stream s)
        {
            IPXPmx pmx = this;

            byte[] buf = new byte[4];
            s.Read(buf, 0, buf.Length);
            // A stream whose first four bytes differ from the signature is rejected before the
            // header is cleared.
            if (Encoding.ASCII.GetString(buf).Equals(PmxKey))
            {
                PXHeader.Clear();
                pmx.Header.Version = s.ReadElement_Float();
            }
            else
            {
                throw new Exception("ファイル形式が異なります.");
            }

            // Only versions from 2.0 to 2.1 inclusive are accepted, so a file claiming 1.0 or 2.2
            // throws here.
            if (pmx.Header.Version < 2.0f || 2.1f < pmx.Header.Version)
            {
                throw new Exception("未対応のverです.");
            }

            int vertexSize = 0;
            int materialSize = 0;
            int boneSize = 0;
            int morphSize = 0;
            int bodySize = 0;

            int textureSize = 0;
            int strEncode = 0;
            int uvaCount = 0;

            // The globals block is prefixed by a one-byte count. At least eight entries are
            // required, and entries after the eighth are read but ignored.
            int num = s.ReadElement_Int32(1, true);
            if (num < 8)
            {
                throw new Exception("ファイル形式が異なります.");
            }

            buf = new byte[num];
            s.Read(buf, 0, buf.Length);
            // Byte 0 selects the string encoding for every ReadString below, and byte 1 the number
            // of extra UV vectors per vertex. Bytes 2 to 7 give the index widths for vertices,
            // textures, materials, bones, morphs and bodies.
            strEncode = pmx.Header.StringEncode = buf[0];
            uvaCount = pmx.Header.UVACount = buf[1];
            vertexSize = buf[2];
            textureSize = buf[3];
            materialSize = buf[4];
            boneSize = buf[5];
            morphSize = buf[6];
            bodySize = buf[7];

            pmx.ModelInfo.ModelName = s.ReadString(strEncode);
            pmx.ModelInfo.ModelNameE = s.ReadString(strEncode);
            pmx.ModelInfo.Comment = s.ReadString(strEncode);
            pmx.ModelInfo.CommentE = s.ReadString(strEncode);

            // Placeholders for bone, morph and body references. Vertices and bones can point at
            // bones not yet read, group morphs at morphs not yet read, and impulse morphs at
            // bodies that come after the morph section. Each placeholder carries only the raw
            // index until the resolution region at the end replaces it.
            Func<IPXBone> readBone = delegate()
            {
                return new PXCBoneIndex() { Index = s.ReadElement_Int32(boneSize, true) };
            };

            Func<IPXMorph> readMorph = delegate()
            {
                return new PXCMorphIndex() { Index = s.ReadElement_Int32(morphSize, true) };
            };

            Func<IPXBody> readBody = delegate()
            {
                return new PXCBodyIndex() { Index = s.ReadElement_Int32(bodySize, true) };
            };

            // Each list's capacity is taken from a count that ReadCount has checked. A corrupt,
            // huge count is therefore rejected before any large allocation.
            num = ReadCount(s);
            PXVertex.Clear();
            PXVertex.Capacity = num;
            for (int i = 0; i < num; i++)
            {
                IPXVertex v = new PXCVertex();
                v.Position = s.ReadElement_Vector3();
                v.Normal = s.ReadElement_Vector3();
                v.UV = s.ReadElement_Vector2();
                // Extra UV vectors are stored in order. A UVA count of 2 reads UVA1 and UVA2 and
                // leaves UVA3 and UVA4 as a new vertex starts them.
                if (uvaCount > 0)
                {
                    v.UVA1 = s.ReadElement_Vector4();
                }
                if (uvaCount > 1)
                {
                    v.UVA2 = s.ReadElement_Vector4();
                }
                if (uvaCount > 2)
                {
                    v.UVA3 = s.ReadElement_Vector4();
                }
                if (uvaCount > 3)
                {
                    v.UVA4 = s.ReadElement_Vector4();
                }

                // The deform type byte decides how many bone indices and weights follow. Types 1
                // and 3 store only the first weight and derive the second: a stored 0.3 gives
                // Weight2 = 0.7. Types 2 and 4 share the four-bone layout, and 4 only adds the
                // QDEF flag.
                int bdtype = s.ReadElement_Int32(1, true);
                v.SDEF = false;
                v.QDEF = false;
                switch (bdtype)
                {
                    case 0:
                        v.Bone1 = readBone();
                        v.Weight1 = 1.0f;
                        break;
                    case 1:
                        v.Bone1 = readBone();
                        v.Bone2 = readBone();
                        v.Weight1 = s.ReadElement_Float();
                        v.Weight2 = 1.0f - v.Weight1;
                        break;
                    case 4:
                    case 2:
                        v.Bone1 = readBone();
                        v.Bone2 = readBone();
                        v.Bone3 = readBone();
                        v.Bone4 = readBone();
                        v.Weight1 = s.ReadElement_Float();
                        v.Weight2 = s.ReadElement_Float();
                        v.Weight3 = s.ReadElement_Float();
                        v.Weight4 = s.ReadElement_Float();
                        if (bdtype == 4)
                        {
                            v.QDEF = true;
                        }
                        break;
                    case 3:
                        v.Bone1 = readBone();
                        v.Bone2 = readBone();
                        v.Weight1 = s.ReadElement_Float();
                        v.Weight2 = 1.0f - v.Weight1;
                        // SDEF vertices carry three extra vectors after the weight. ToStream
                        // writes them in the same order.
                        v.SDEF_C = s.ReadElement_Vector3();
                        v.SDEF_R0 = s.ReadElement_Vector3();
                        v.SDEF_R1 = s.ReadElement_Vector3();
                        v.SDEF = true;
                        break;
                }

                v.EdgeScale = s.ReadElement_Float();

                PXVertex.Add(v);
            }

            // All face corner indices come as one flat list, read with the unsigned vertex width.
            // The materials later take their faces from this list in order, each consuming its own
            // count.
            num = ReadCount(s);
            List<int> facelist = new List<int>(num);
            for (int i = 0; i < num; i++)
            {
                int fi = s.ReadElement_Int32(vertexSize, false);
                facelist.Add(fi);
            }
            // Running position into facelist, shared by all materials and advanced by one per
            // corner as faces are built.
            int findex = 0;


            num = ReadCount(s);
            string[] texs = new string[num];
            for (int i = 0; i < num; i++)
            {
                texs[i] = s.ReadString(strEncode);
            }
            // Key list of the shared toon table in insertion order: position 0 is toon0.bmp, and
            // position n is "toon" followed by n as two digits and ".bmp". Shared toon numbers
            // read below are shifted by one to index it.
            string[] toonTableUser = System.Linq.Enumerable.ToArray(SystemToonTable.Keys);

            num = ReadCount(s);
            PXMaterial.Clear();
            PXMaterial.Capacity = num;
            for (int i = 0; i < num; i++)
            {
                IPXMaterial pm = new PXCMaterial();
                pm.Name = s.ReadString(strEncode);
                pm.NameE = s.ReadString(strEncode);
                pm.Diffuse = s.ReadElement_Vector4();
                pm.Specular = s.ReadElement_Vector3();
                pm.Power = s.ReadElement_Float();
                pm.Ambient = s.ReadElement_Vector3();
                // Material flags, from the lowest bit: both-sided drawing, shadow, self-shadow
                // map, self-shadow, edge, vertex colour, then point and line drawing. If both of
                // the last two are set, point wins.
                int bitFlag = s.ReadElement_Int32(1, true);
                pm.BothDraw = (bitFlag & 0x01) > 0;
                pm.Shadow = (bitFlag & 0x02) > 0;
                pm.SelfShadowMap = (bitFlag & 0x04) > 0;
                pm.SelfShadow = (bitFlag & 0x08) > 0;
                pm.Edge = (bitFlag & 0x10) > 0;
                pm.VertexColor = (bitFlag & 0x20) > 0;
                bool bg1 = (bitFlag & 0x40) > 0;
                bool bg2 = (bitFlag & 0x80) > 0;
                pm.PrimitiveType = PrimitiveType.Tri;
                if (bg1)
                    pm.PrimitiveType = PrimitiveType.Point;
                else if (bg2)
                    pm.PrimitiveType = PrimitiveType.Line;
                pm.EdgeColor = s.ReadElement_Vector4();
                pm.EdgeSize = s.ReadElement_Float();

                // Texture and sphere references are positions in texs. A null result from SafeGet
                // is stored as an empty string, which is also how ToStream recognises "no
                // texture".
                pm.Tex = texs.SafeGet(s.ReadElement_Int32(textureSize, true));
                if (pm.Tex == null)
                    pm.Tex = "";

                pm.Sphere = texs.SafeGet(s.ReadElement_Int32(textureSize, true));
                if (pm.Sphere == null)
                    pm.Sphere = "";
                // A single byte carries the sphere mode and is cast straight to SphereType.
                pm.SphereMode = (SphereType)s.ReadElement_Int32(1, true);
                bitFlag = s.ReadElement_Int32(1, true);
                // Flag 0 means the toon is an entry of texs; otherwise a one-byte shared toon
                // number follows. That number is shifted by one to index toonTableUser: 0 gives
                // toon01.bmp and 9 gives toon10.bmp, while any negative value gives toon0.bmp.
                if (bitFlag == 0)
                {
                    pm.Toon = texs.SafeGet(s.ReadElement_Int32(textureSize, true));
                }
                else
                {
                    int tti = s.ReadElement_Int32(1, true);
                    if (tti < 0)
                        tti = 0;
                    else
                        tti++;
                    pm.Toon = toonTableUser.SafeGet(tti);
                }
                if (pm.Toon == null)
                    pm.Toon = "";

                pm.Memo = s.ReadString(strEncode);
                // fn is the material's number of corner indices, so the material takes fn / 3
                // faces from facelist. With fn = 6 and findex at 9, the faces use indices 9 to 14
                // and findex ends at 15.
                int fn = s.ReadElement_Int32(4, true);
                for (int j = 0; j < fn / 3; j++)
                {
                    IPXFace pf = new PXCFace();
                    pf.Vertex1 = pmx.Vertex.SafeGet(facelist.SafeGetV(findex));
                    findex++;
                    pf.Vertex2 = pmx.Vertex.SafeGet(facelist.SafeGetV(findex));
                    findex++;
                    pf.Vertex3 = pmx.Vertex.SafeGet(facelist.SafeGetV(findex));
                    findex++;
                    pm.Faces.Add(pf);
                }
                PXMaterial.Add(pm);
            }

            num = ReadCount(s);
            PXBone.Clear();
            PXBone.Capacity = num;
            for (int i = 0; i < num; i++)
            {
                IPXBone pb = new PXCBone();
                pb.Name = s.ReadString(strEncode);
                pb.NameE = s.ReadString(strEncode);
                pb.Position = s.ReadElement_Vector3();

                // The parent is a placeholder because it may be any bone, including one later in
                // the list.
                pb.Parent = readBone();
                pb.Level = s.ReadElement_Int32(4, true);
                // Bone flags take two bytes. Bit 0x0001 chooses the tail form: a bone index when
                // set, an offset vector when clear. The other bits decide which optional blocks
                // follow, so those blocks must be read in exactly this order.
                int bitFlag = s.ReadElement_Int32(2, false);
                bool bgt = (bitFlag & 0x0001) > 0;
                pb.IsRotation = (bitFlag & 0x0002) > 0;
                pb.IsTranslation = (bitFlag & 0x0004) > 0;
                pb.Visible = (bitFlag & 0x0008) > 0;
                pb.Controllable = (bitFlag & 0x0010) > 0;
                pb.IsIK = (bitFlag & 0x0020) > 0;
                pb.IsAppendLocal = (bitFlag & 0x0080) > 0;
                pb.IsAppendRotation = (bitFlag & 0x0100) > 0;
                pb.IsAppendTranslation = (bitFlag & 0x0200) > 0;
                pb.IsFixAxis = (bitFlag & 0x0400) > 0;
                pb.IsLocalFrame = (bitFlag & 0x0800) > 0;
                pb.IsAfterPhysics = (bitFlag & 0x1000) > 0;
                pb.IsExternal = (bitFlag & 0x2000) > 0;
                if (bgt)
                {
                    pb.ToBone = readBone();
                }
                else
                {
                    pb.ToOffset = s.ReadElement_Vector3();
                }

                // An append block is present when either append bit is set. This matches ToStream,
                // which writes it under the same condition.
                if (pb.IsAppendRotation || pb.IsAppendTranslation)
                {
                    pb.AppendParent = readBone();
                    pb.AppendRatio = s.ReadElement_Float();
                }

                if (pb.IsFixAxis)
                {
                    pb.FixAxis = s.ReadElement_Vector3();
                }

                if (pb.IsLocalFrame)
                {
                    // The local frame is stored as X and Z axis vectors and handed to the bone
                    // through SetLocalAxis.
                    Vector3 local_x = s.ReadElement_Vector3();
                    Vector3 local_z = s.ReadElement_Vector3();
                    pb.SetLocalAxis(local_x, local_z);
                }

                if (pb.IsExternal)
                {
                    pb.ExternalKey = s.ReadElement_Int32(4, true);
                }

                // The IK block holds a target, a loop count, an angle and a counted list of links.
                // Each link has a limit range that is present only when its flag byte is non-zero.
                if (pb.IsIK)
                {
                    pb.IK.Target = readBone();
                    pb.IK.LoopCount = s.ReadElement_Int32(4, true);
                    pb.IK.Angle = s.ReadElement_Float();
                    int lkn = ReadCount(s);
                    for (int j = 0; j < lkn; j++)
                    {
                        IPXIKLink lk = new PXCIKLink();
                        lk.Bone = readBone();
                        lk.IsLimit = s.ReadByte() != 0;
                        if (lk.IsLimit)
                        {
                            lk.Low = s.ReadElement_Vector3();
                            lk.High = s.ReadElement_Vector3();
                        }
                        pb.IK.Links.Add(lk);
                    }
                }

                PXBone.Add(pb);
            }

            num = ReadCount(s);
            PXMorph.Clear();
            PXMorph.Capacity = num;
            for (int i = 0; i < num; i++)
            {
                IPXMorph pm = new PXCMorph();
                pm.Name = s.ReadString(strEncode);
                pm.NameE = s.ReadString(strEncode);
                // Panel and kind are one byte each. The kind selects the offset layout that is
                // read for every entry of this morph.
                pm.Panel = s.ReadElement_Int32(1, true);
                pm.Kind = (MorphKind)s.ReadElement_Int32(1, true);
                int offn = ReadCount(s);
                for (int j = 0; j < offn; j++)
                {
                    IPXMorphOffset poff = null;
                    // Group and flip share one layout, as do plain UV and the four extra-UV kinds.
                    // Vertex, bone and material targets are looked up at once, because those lists
                    // are already complete.
                    switch (pm.Kind)
                    {
                        case MorphKind.Group:
                        case MorphKind.Flip:
                            {
                                poff = new PXCGroupMorphOffset();
                                (poff as IPXGroupMorphOffset).Morph = readMorph();
                                (poff as IPXGroupMorphOffset).Ratio = s.ReadElement_Float();
                            }
                            break;
                        case MorphKind.Vertex:
                            {
                                poff = new PXCVertexMorphOffset();
                                (poff as IPXVertexMorphOffset).Vertex = PXVertex.SafeGet(s.ReadElement_Int32(vertexSize, false));
                                (poff as IPXVertexMorphOffset).Offset = s.ReadElement_Vector3();
                            }
                            break;
                        case MorphKind.Bone:
                            {
                                poff = new PXCBoneMorphOffset();
                                (poff as IPXBoneMorphOffset).Bone = PXBone.SafeGet(s.ReadElement_Int32(boneSize, true));
                                (poff as IPXBoneMorphOffset).Translation = s.ReadElement_Vector3();
                                (poff as IPXBoneMorphOffset).Rotation.FromV4(s.ReadElement_Vector4());
                            }
                            break;
                        case MorphKind.Impulse:
                            {
                                poff = new PXCImpulseMorphOffset();
                                (poff as IPXImpulseMorphOffset).Body = readBody();
                                (poff as IPXImpulseMorphOffset).Local = s.ReadByte() != 0;
                                (poff as IPXImpulseMorphOffset).Velocity = s.ReadElement_Vector3();
                                (poff as IPXImpulseMorphOffset).Torque = s.ReadElement_Vector3();
                            }
                            break;
                        case MorphKind.Material:
                            {
                                poff = new PXCMaterialMorphOffset();
                                (poff as IPXMaterialMorphOffset).Material = PXMaterial.SafeGet(s.ReadElement_Int32(materialSize, true));
                                (poff as IPXMaterialMorphOffset).Op = s.ReadElement_Int32(1, true);
                                (poff as IPXMaterialMorphOffset).Diffuse = s.ReadElement_Vector4();
                                (poff as IPXMaterialMorphOffset).Specular = s.ReadElement_Vector3();
                                (poff as IPXMaterialMorphOffset).Power = s.ReadElement_Float();
                                (poff as IPXMaterialMorphOffset).Ambient = s.ReadElement_Vector3();
                                (poff as IPXMaterialMorphOffset).EdgeColor = s.ReadElement_Vector4();
                                (poff as IPXMaterialMorphOffset).EdgeSize = s.ReadElement_Float();
                                (poff as IPXMaterialMorphOffset).Tex = s.ReadElement_Vector4();
                                (poff as IPXMaterialMorphOffset).Sphere = s.ReadElement_Vector4();
                                (poff as IPXMaterialMorphOffset).Toon = s.ReadElement_Vector4();
                            }
                            break;
                        case MorphKind.UV:
                        case MorphKind.UVA1:
                        case MorphKind.UVA2:
                        case MorphKind.UVA3:
                        case MorphKind.UVA4:
                            {
                                poff = new PXCUVMorphOffset();
                                (poff as IPXUVMorphOffset).Vertex = PXVertex.SafeGet(s.ReadElement_Int32(vertexSize, false));
                                (poff as IPXUVMorphOffset).Offset = s.ReadElement_Vector4();
                            }
                            break;
                    }

                    // A kind without a case above leaves poff null, and no offset is added for
                    // that entry.
                    if (poff != null)
                    {
                        pm.Offsets.Add(poff);
                    }

                }
                PXMorph.Add(pm);
            }

            num = ReadCount(s);
            PXNode.Clear();
            PXNode.Capacity = num;
            for (int i = 0; i < num; i++)
            {
                IPXNode pn = new PXCNode();
                pn.Name = s.ReadString(strEncode);
                pn.NameE = s.ReadString(strEncode);
                (pn as PXCNode).IsSystem = s.ReadByte() != 0;
                // A system frame named like the root or expression frame becomes PXRootNode or
                // PXExpressionNode. That is the same object added to PXNode, so the two views stay
                // shared. If no such frame is present, the previous root and expression nodes are
                // kept, although they are no longer in PXNode.
                if ((pn as PXCNode).IsSystem)
                {
                    if (pn.Name == RootNodeName)
                    {
                        PXRootNode = pn as PXCNode;
                    }
                    else if (pn.Name == ExpNodeName)
                    {
                        PXExpressionNode = pn as PXCNode;
                    }
                }
                int itemn = ReadCount(s);
                for (int j = 0; j < itemn; j++)
                {
                    IPXNodeItem ni = null;
                    // An item type byte of 0 is a bone item, and any other value a morph item.
                    // Both lists are complete by now, so targets are looked up directly.
                    if (s.ReadByte() == 0)
                    {
                        ni = new PXCBoneNodeItem();
                        (ni as IPXBoneNodeItem).Bone = PXBone.SafeGet(s.ReadElement_Int32(boneSize, true));
                    }
                    else
                    {
                        ni = new PXCMorphNodeItem();
                        (ni as IPXMorphNodeItem).Morph = PXMorph.SafeGet(s.ReadElement_Int32(morphSize, true));
                    }
                    pn.Items.Add(ni);
                }
                PXNode.Add(pn);
            }

            num = ReadCount(s);
            PXBody.Clear();
            PXBody.Capacity = num;
            for (int i = 0; i < num; i++)
            {
                IPXBody pm = new PXCBody();
                pm.Name = s.ReadString(strEncode);
                pm.NameE = s.ReadString(strEncode);
                int boneIndex = s.ReadElement_Int32(boneSize, true);
                pm.Bone = PXBone.SafeGet(boneIndex);
                pm.Group = s.ReadElement_Int32(1, true);
                // The pass group is a 16-bit mask converted to flags and copied into the body's
                // existing array. That array must be at least as long as the converted one.
                bool[] passGroup = PXCBody.FromFlagBits((ushort)s.ReadElement_Int32(2, false));
                Array.Copy(passGroup, pm.PassGroup, passGroup.Length);
                pm.BoxKind = (PEPlugin.Pmd.BodyBoxKind)s.ReadElement_Int32(1, true);
                pm.BoxSize = s.ReadElement_Vector3();
                pm.Position = s.ReadElement_Vector3();
                pm.Rotation = s.ReadElement_Vector3();
                pm.Mass = s.ReadElement_Float();
                // Damping, restitution and friction are packed as one four-float vector in the
                // order X to W. ToStream packs them in the same order.
                Vector4 dampTemp = s.ReadElement_Vector4();
                pm.PositionDamping = dampTemp.X;
                pm.RotationDamping = dampTemp.Y;
                pm.Restitution = dampTemp.Z;
                pm.Friction = dampTemp.W;
                pm.Mode = (PEPlugin.Pmd.BodyMode)s.ReadElement_Int32(1, true);
                PXBody.Add(pm);
            }

            num = ReadCount(s);
            PXJoint.Clear();
            PXJoint.Capacity = num;
            for (int i = 0; i < num; i++)
            {
                IPXJoint pj = new PXCJoint();
                pj.Name = s.ReadString(strEncode);
                pj.NameE = s.ReadString(strEncode);
                pj.Kind = (JointKind)s.ReadElement_Int32(1, true);
                // Bodies are complete before joints, so both joint ends are looked up directly.
                pj.BodyA = PXBody.SafeGet(s.ReadElement_Int32(bodySize, true));
                pj.BodyB = PXBody.SafeGet(s.ReadElement_Int32(bodySize, true));
                pj.Position = s.ReadElement_Vector3();
                pj.Rotation = s.ReadElement_Vector3();
                pj.Limit_MoveLow = s.ReadElement_Vector3();
                pj.Limit_MoveHigh = s.ReadElement_Vector3();
                pj.Limit_AngleLow = s.ReadElement_Vector3();
                pj.Limit_AngleHigh = s.ReadElement_Vector3();
                pj.SpringConst_Move = s.ReadElement_Vector3();
                pj.SpringConst_Rotate = s.ReadElement_Vector3();
                PXJoint.Add(pj);
            }

            // Soft bodies exist only in 2.1 files. For a 2.0 file, PXSoftBody is neither cleared
            // nor read here.
            if (pmx.Header.Version >= 2.1f)//Ver2.1
            {
                num = ReadCount(s);
                PXSoftBody.Clear();
                PXSoftBody.Capacity = num;
                for (int i = 0; i < num; i++)
                {
                    IPXSoftBody psb = new PXCSoftBody();
                    psb.Name = s.ReadString(strEncode);
                    psb.NameE = s.ReadString(strEncode);
                    psb.Shape = (SoftBodyShape)s.ReadElement_Int32(1, true);
                    psb.Material = PXMaterial.SafeGet(s.ReadElement_Int32(materialSize, true));
                    psb.Group = s.ReadElement_Int32(1, true);
                    bool[] passGroup = PXCBody.FromFlagBits((ushort)s.ReadElement_Int32(2, false));
                    Array.Copy(passGroup, psb.PassGroup, passGroup.Length);
                    // One unsigned byte of flags: bending links, clusters and randomised
                    // constraints, from the lowest bit.
                    int bitFlag = s.ReadElement_Int32(1, false);
                    psb.GenerateBendingLinks = (bitFlag & 0x01) > 0;
                    psb.GenerateClusters = (bitFlag & 0x02) > 0;
                    psb.RandomizeConstraints = (bitFlag & 0x04) > 0;
                    psb.BendingLinkDistance = s.ReadElement_Int32(4, true);
                    psb.ClusterCount = s.ReadElement_Int32(4, true);
                    psb.TotalMass = s.ReadElement_Float();
                    psb.Margin = s.ReadElement_Float();
                    psb.AeroModel = s.ReadElement_Int32(4, true);
                    psb.VCF = s.ReadElement_Float();
                    psb.DP = s.ReadElement_Float();
                    psb.DG = s.ReadElement_Float();
                    psb.LF = s.ReadElement_Float();
                    psb.PR = s.ReadElement_Float();
                    psb.VC = s.ReadElement_Float();
                    psb.DF = s.ReadElement_Float();
                    psb.MT = s.ReadElement_Float();
                    psb.CHR = s.ReadElement_Float();
                    psb.KHR = s.ReadElement_Float();
                    psb.SHR = s.ReadElement_Float();
                    psb.AHR = s.ReadElement_Float();
                    psb.SRHR_CL = s.ReadElement_Float();
                    psb.SKHR_CL = s.ReadElement_Float();
                    psb.SSHR_CL = s.ReadElement_Float();
                    psb.SR_SPLT_CL = s.ReadElement_Float();
                    psb.SK_SPLT_CL = s.ReadElement_Float();
                    psb.SS_SPLT_CL = s.ReadElement_Float();
                    psb.V_IT = s.ReadElement_Int32(4, true);
                    psb.P_IT = s.ReadElement_Int32(4, true);
                    psb.D_IT = s.ReadElement_Int32(4, true);
                    psb.C_IT = s.ReadElement_Int32(4, true);
                    psb.LST = s.ReadElement_Float();
                    psb.AST = s.ReadElement_Float();
                    psb.VST = s.ReadElement_Float();
                    num = ReadCount(s);
                    for (int j = 0; j < num; j++)
                    {
                        IPXSoftBodyAnchor psba = new PXCSoftBodyAnchor();
                        // An anchor ties a body to a vertex. Both are looked up directly, since
                        // bodies and vertices are complete.
                        psba.Body = PXBody.SafeGet(s.ReadElement_Int32(bodySize, true));
                        psba.Vertex = PXVertex.SafeGet(s.ReadElement_Int32(vertexSize, false));
                        psba.Near = s.ReadByte() != 0;
                        psb.Anchors.Add(psba);
                    }
                    num = ReadCount(s);
                    for (int j = 0; j < num; j++)
                    {
                        // A pin whose index does not resolve to a vertex is dropped, so the pin
                        // list can end up shorter than the stored count.
                        IPXVertex pv = PXVertex.SafeGet(s.ReadElement_Int32(vertexSize, false));
                        if (pv != null)
                        {
                            psb.Pins.Add(pv);
                        }
                    }
                    PXSoftBody.Add(psb);
                }
            }

            #region データ参照正常化
            // Resolution region: each placeholder is replaced by the list entry at its stored
            // index, or by whatever SafeGet returns for an index that does not resolve.
            foreach (IPXVertex pv in pmx.Vertex)
            {
                if (pv.Bone1 != null)
                {
                    pv.Bone1 = pmx.Bone.SafeGet((pv.Bone1 as PXCBoneIndex).Index);
                }
                if (pv.Bone2 != null)
                {
                    pv.Bone2 = pmx.Bone.SafeGet((pv.Bone2 as PXCBoneIndex).Index);
                }
                if (pv.Bone3 != null)
                {
                    pv.Bone3 = pmx.Bone.SafeGet((pv.Bone3 as PXCBoneIndex).Index);
                }
                if (pv.Bone4 != null)
                {
                    pv.Bone4 = pmx.Bone.SafeGet((pv.Bone4 as PXCBoneIndex).Index);
                }
                // A vertex left with no resolvable bone at all falls back to bone 0. For example,
                // a single-bone vertex whose index is past the end of the bone list is bound to
                // the first bone.
                if (pv.Bone1 == null && pv.Bone2 == null && pv.Bone3 == null && pv.Bone4 == null)
                {
                    pv.Bone1 = pmx.Bone.SafeGet(0);
                }
            }

            // Bone references are resolved only now, when the whole bone list exists. This lets a
            // parent, tail, append parent or IK bone point forward.
            foreach (IPXBone pb in pmx.Bone)
            {
                if (pb.Parent != null)
                {
                    pb.Parent = pmx.Bone.SafeGet((pb.Parent as PXCBoneIndex).Index);
                }
                if (pb.ToBone != null)
                {
                    pb.ToBone = pmx.Bone.SafeGet((pb.ToBone as PXCBoneIndex).Index);
                }
                if (pb.AppendParent != null)
                {
                    pb.AppendParent = pmx.Bone.SafeGet((pb.AppendParent as PXCBoneIndex).Index);
                }

                if (pb.IK.Target != null)
                {
                    pb.IK.Target = pmx.Bone.SafeGet((pb.IK.Target as PXCBoneIndex).Index);
                }
                foreach (IPXIKLink lk in pb.IK.Links)
                {
                    if (lk.Bone != null)
                    {
                        lk.Bone = pmx.Bone.SafeGet((lk.Bone as PXCBoneIndex).Index);
                    }
                }
            }

            // Only group, flip and impulse offsets hold placeholders; the other kinds were
            // resolved when they were read.
            foreach (IPXMorph pm in pmx.Morph)
            {
                foreach (IPXMorphOffset poff in pm.Offsets)
                {
                    switch (pm.Kind)
                    {
                        case MorphKind.Group:
                        case MorphKind.Flip:
                            {
                                IPXGroupMorphOffset goff = poff as IPXGroupMorphOffset;
                                if (goff.Morph != null)
                                {
                                    goff.Morph = pmx.Morph.SafeGet((goff.Morph as PXCMorphIndex).Index);
                                }
                            }
                            break;
                        //Ver 2.1
                        case MorphKind.Impulse:
                            {
                                IPXImpulseMorphOffset ioff = poff as IPXImpulseMorphOffset;
                                if (ioff.Body != null)
                                {
                                    ioff.Body = pmx.Body.SafeGet((ioff.Body as PXCBodyIndex).Index);
                                }
                            }
                            break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Writes the model in file order after three preparation steps that change the model
        /// itself. Normalize rebuilds the tables and removes dangling references, NormalizeVersion
        /// sets the version from the features in use, and NormalizeUVACount sets the extra-UV
        /// count. Every index written afterwards comes from the rebuilt tables.
        /// </summary>
        void IPXPmx.ToStream(Stream s)
        {
            IPXPmx pmx = this;
            Normalize(true, PmxUpdateObject.All);
            NormalizeVersion();
            NormalizeUVACount();

            // Vertex indices are written unsigned and the others signed, so 200 vertices fit one
            // byte while 200 bones need two. The signed widths leave room for -1 as a missing
            // reference.
            int vertexSize = GetUnsignedBufSize(pmx.Vertex.Count);
            int materialSize = GetSignedBufSize(pmx.Material.Count);
            int boneSize = GetSignedBufSize(pmx.Bone.Count);
            int morphSize = GetSignedBufSize(pmx.Morph.Count);
            int bodySize = GetSignedBufSize(pmx.Body.Count);

            // Each distinct non-empty Tex, Sphere or non-shared Toon path gets the next position,
            // in first-seen order. A first material with Tex a.png and Toon toon01.bmp adds only
            // a.png as 0. A second with Tex b.png and Toon c.bmp then adds b.png as 1 and c.bmp as
            // 2.
            Dictionary<string, int> textureTable = new Dictionary<string, int>();
            foreach (var m in pmx.Material)
            {
                if (!string.IsNullOrEmpty(m.Tex) && !textureTable.ContainsKey(m.Tex))
                {
                    textureTable.Add(m.Tex, textureTable.Keys.Count);
                }
                if (!string.IsNullOrEmpty(m.Sphere) && !textureTable.ContainsKey(m.Sphere))
                {
                    textureTable.Add(m.Sphere, textureTable.Keys.Count);
                }
                // Shared toons are left out of the texture list, because they are written as a
                // shared toon number instead of a texture position.
                if (!string.IsNullOrEmpty(m.Toon) && !textureTable.ContainsKey(m.Toon) && !SystemToonTable.ContainsKey(m.Toon))
                {
                    textureTable.Add(m.Toon, textureTable.Keys.Count);
                }
            }
            int textureSize = GetSignedBufSize(textureTable.Keys.Count);

            byte[] buf = Encoding.ASCII.GetBytes(PmxKey);
            s.Write(buf, 0, buf.Length);
            buf = BitConverter.GetBytes(pmx.Header.Version);
            s.Write(buf, 0, buf.Length);
            // The eight global bytes mirror what FromStream reads: encoding, UVA count, then the
            // vertex, texture, material, bone, morph and body index widths. They are preceded by
            // their count as one byte.
            buf = new byte[8];
            for (int i = 0; i < buf.Length; i++)
            {
                buf[i] = 0;
            }
            buf[0] = (byte)pmx.Header.StringEncode;
            buf[1] = (byte)pmx.Header.UVACount;
            buf[2] = (byte)vertexSize;
            buf[3] = (byte)textureSize;
            buf[4] = (byte)materialSize;
            buf[5] = (byte)boneSize;
            buf[6] = (byte)morphSize;
            buf[7] = (byte)bodySize;
            s.WriteElement_Int32(buf.Length, 1, true);
            s.Write(buf, 0, buf.Length);

            int strEncode = pmx.Header.StringEncode;
            s.WriteString(pmx.ModelInfo.ModelName, strEncode);
            s.WriteString(pmx.ModelInfo.ModelNameE, strEncode);
            s.WriteString(pmx.ModelInfo.Comment, strEncode);
            s.WriteString(pmx.ModelInfo.CommentE, strEncode);

            s.WriteElement_Int32(pmx.Vertex.Count, 4, true);
            foreach (IPXVertex pv in pmx.Vertex)
            {
                s.WriteElement_Vector3(pv.Position);
                s.WriteElement_Vector3(pv.Normal);
                s.WriteElement_Vector2(pv.UV);
                // UVACount has just been set by NormalizeUVACount, so every vertex writes the same
                // number of extra vectors that FromStream will expect.
                if (pmx.Header.UVACount > 0)
                {
                    s.WriteElement_Vector4(pv.UVA1);
                }
                if (pmx.Header.UVACount > 1)
                {
                    s.WriteElement_Vector4(pv.UVA2);
                }
                if (pmx.Header.UVACount > 2)
                {
                    s.WriteElement_Vector4(pv.UVA3);
                }
                if (pmx.Header.UVACount > 3)
                {
                    s.WriteElement_Vector4(pv.UVA4);
                }

                // The deform type is picked in order. SDEF comes first, then QDEF. Next is one
                // bone, when bones 2 to 4 are all null or their weights all zero. Then two bones,
                // on the same test for bones 3 and 4. Otherwise four. For example, Bone1 and Bone2
                // set with Weight2 0.4, and Bone3 and Bone4 null, gives type 1.
                int bdiType = 0;
                if (pv.SDEF)
                    bdiType = 3;
                else if (pv.QDEF)
                    bdiType = 4;
                else if ((pv.Bone2 == null && pv.Bone3 == null && pv.Bone4 == null) ||
                    (pv.Weight2 == 0f && pv.Weight3 == 0f && pv.Weight4 == 0f))
                    bdiType = 0;
                else if ((pv.Bone3 == null && pv.Bone4 == null) ||
                    (pv.Weight3 == 0f && pv.Weight4 == 0f))
                    bdiType = 1;
                else
                    bdiType = 2;
                s.WriteByte((byte)bdiType);

                // Missing bones give -1. Only when every slot that the type uses is missing are
                // they all written as 0, so a vertex with just some slots missing keeps -1 in
                // those slots.
                int bt1 = SafeGetIndex(m_bxTable, pv.Bone1);
                int bt2 = SafeGetIndex(m_bxTable, pv.Bone2);
                int bt3 = SafeGetIndex(m_bxTable, pv.Bone3);
                int bt4 = SafeGetIndex(m_bxTable, pv.Bone4);

                switch (bdiType)
                {
                    case 0:
                        {
                            if (bt1 < 0)
                                bt1 = 0;
                            s.WriteElement_Int32(bt1, boneSize, true);
                        }
                        break;
                    case 1:
                        {
                            if (bt1 < 0 && bt2 < 0)
                            {
                                bt1 = 0;
                                bt2 = 0;
                            }
                            s.WriteElement_Int32(bt1, boneSize, true);
                            s.WriteElement_Int32(bt2, boneSize, true);
                            // Two-bone types store only the first weight, and FromStream derives
                            // the second as one minus it. A Weight2 that does not complement
                            // Weight1 is therefore not preserved.
                            s.WriteElement_Float(pv.Weight1);
                        }
                        break;
                    case 4:
                    case 2:
                        {
                            if (bt1 < 0 && bt2 < 0 && bt3 < 0 && bt4 < 0)
                            {
                                bt1 = 0;
                                bt2 = 0;
                                bt3 = 0;
                                bt4 = 0;
                            }
                            s.WriteElement_Int32(bt1, boneSize, true);
                            s.WriteElement_Int32(bt2, boneSize, true);
                            s.WriteElement_Int32(bt3, boneSize, true);
                            s.WriteElement_Int32(bt4, boneSize, true);
                            s.WriteElement_Float(pv.Weight1);
                            s.WriteElement_Float(pv.Weight2);
                            s.WriteElement_Float(pv.Weight3);
                            s.WriteElement_Float(pv.Weight4);
                        }
                        break;
                    case 3:
                        {
                            if (bt1 < 0 && bt2 < 0)
                            {
                                bt1 = 0;
                                bt2 = 0;
                            }

                            s.WriteElement_Int32(bt1, boneSize, true);
                            s.WriteElement_Int32(bt2, boneSize, true);
                            s.WriteElement_Float(pv.Weight1);
                            s.WriteElement_Vector3(pv.SDEF_C);
                            s.WriteElement_Vector3(pv.SDEF_R0);
                            s.WriteElement_Vector3(pv.SDEF_R1);
                        }
                        break;
                }

                s.WriteElement_Float(pv.EdgeScale);

            }

            // Faces are flattened into one index list in material order, and faceDic records how
            // many indices each material added. That count, always a multiple of three, is written
            // with the material. Normalize has already removed faces with a null corner, which
            // matters because ContainsKey throws on a null key.
            List<int> facelist = new List<int>(pmx.Vertex.Count * 3);
            Dictionary<IPXMaterial, int> faceDic = new Dictionary<IPXMaterial, int>(pmx.Material.Count);
            foreach (IPXMaterial pm in pmx.Material)
            {
                int fn = 0;
                foreach (IPXFace pf in pm.Faces)
                {
                    if (m_vxTable.ContainsKey(pf.Vertex1) &&
                        m_vxTable.ContainsKey(pf.Vertex2) &&
                        m_vxTable.ContainsKey(pf.Vertex3))
                    {
                        facelist.Add(m_vxTable[pf.Vertex1]);
                        facelist.Add(m_vxTable[pf.Vertex2]);
                        facelist.Add(m_vxTable[pf.Vertex3]);
                        fn += 3;
                    }
                }
                faceDic.Add(pm, fn);
            }
            s.WriteElement_Int32(facelist.Count, 4, true);
            for (int i = 0; i < facelist.Count; i++)
            {
                // Corner indices use the unsigned vertex width chosen from the vertex count,
                // matching FromStream's unsigned read.
                s.WriteElement_Int32(facelist[i], vertexSize, false);
            }

            string[] texs = textureTable.Keys.ToArray();
            s.WriteElement_Int32(texs.Length, 4, true);
            for (int i = 0; i < texs.Length; i++)
            {
                s.WriteString(texs[i], strEncode);
            }
            s.WriteElement_Int32(pmx.Material.Count, 4, true);
            foreach (IPXMaterial pm in pmx.Material)
            {
                s.WriteString(pm.Name, strEncode);
                s.WriteString(pm.NameE, strEncode);

                s.WriteElement_Vector4(pm.Diffuse);
                s.WriteElement_Vector3(pm.Specular);
                s.WriteElement_Float(pm.Power);
                s.WriteElement_Vector3(pm.Ambient);

                // The flag byte uses the same bit layout that FromStream decodes. A Tri material
                // sets neither of the two top bits.
                int bf = 0;
                if (pm.BothDraw)
                    bf |= 0x01;
                if (pm.Shadow)
                    bf |= 0x02;
                if (pm.SelfShadowMap)
                    bf |= 0x04;
                if (pm.SelfShadow)
                    bf |= 0x08;
                if (pm.Edge)
                    bf |= 0x10;
                if (pm.VertexColor)
                    bf |= 0x20;
                if (pm.PrimitiveType == PrimitiveType.Point)
                    bf |= 0x40;
                else if (pm.PrimitiveType == PrimitiveType.Line)
                    bf |= 0x80;

                s.WriteByte((byte)bf);

                s.WriteElement_Vector4(pm.EdgeColor);

                s.WriteElement_Float(pm.EdgeSize);
                // An empty Tex or Sphere is absent from the table and writes -1.
                s.WriteElement_Int32(SafeGetIndex(textureTable, pm.Tex), textureSize, true);
                s.WriteElement_Int32(SafeGetIndex(textureTable, pm.Sphere), textureSize, true);
                s.WriteByte((byte)pm.SphereMode);
                // An empty toon writes flag 0 and index -1. A shared toon writes flag 1 and its
                // table value as a byte: toon01.bmp writes 0, and toon0.bmp writes -1 as 255,
                // which FromStream's signed one-byte read turns back into toon0.bmp. Any other
                // path writes flag 0 and its texture position.
                if (string.IsNullOrEmpty(pm.Toon))
                {
                    s.WriteByte(0);
                    s.WriteElement_Int32(-1, textureSize, true);
                }
                else if (SystemToonTable.ContainsKey(pm.Toon))
                {
                    s.WriteByte(1);
                    s.WriteByte((byte)(SystemToonTable.ContainsKey(pm.Toon) ? SystemToonTable[pm.Toon] : 0));
                }
                else
                {
                    s.WriteByte(0);
                    if (textureTable.ContainsKey(pm.Toon))
                    {
                        s.WriteElement_Int32(textureTable[pm.Toon], textureSize, true);
                    }
                    else
                    {
                        s.WriteElement_Int32(-1, textureSize, true);
                    }
                }

                s.WriteString(pm.Memo, strEncode);
                // The corner-index count comes from faceDic. It tells FromStream how many entries
                // of the flat index list belong to this material.
                s.WriteElement_Int32(faceDic[pm], 4, true);
            }

            s.WriteElement_Int32(pmx.Bone.Count, 4, true);
            foreach (IPXBone pb in pmx.Bone)
            {
                s.WriteString(pb.Name, strEncode);
                s.WriteString(pb.NameE, strEncode);
                s.WriteElement_Vector3(pb.Position);
                s.WriteElement_Int32(SafeGetIndex(m_bxTable, pb.Parent), boneSize, true);
                s.WriteElement_Int32(pb.Level, 4, true);

                int bf = 0;

                // The index form is used when the tail bone is in the list or the offset is zero.
                // A bone with neither a tail bone nor an offset therefore writes tail index -1;
                // otherwise the offset vector is written.
                int toBone = SafeGetIndex(m_bxTable, pb.ToBone);
                bool bdt = toBone >= 0 || Vector3.Zero.Equals(pb.ToOffset);
                if (bdt)
                    bf |= 0x0001;

                if (pb.IsRotation)
                    bf |= 0x0002;
                if (pb.IsTranslation)
                    bf |= 0x0004;
                if (pb.Visible)
                    bf |= 0x0008;
                if (pb.Controllable)
                    bf |= 0x0010;
                if (pb.IsIK)
                    bf |= 0x0020;
                // The local-append bit is set only when there is an append parent object as well
                // as the flag.
                if (pb.IsAppendLocal && pb.AppendParent != null)
                    bf |= 0x0080;
                if (pb.IsAppendRotation)
                    bf |= 0x0100;
                if (pb.IsAppendTranslation)
                    bf |= 0x0200;
                if (pb.IsFixAxis)
                    bf |= 0x0400;
                if (pb.IsLocalFrame)
                    bf |= 0x0800;
                if (pb.IsAfterPhysics)
                    bf |= 0x1000;
                if (pb.IsExternal)
                    bf |= 0x2000;
                s.WriteElement_Int32(bf, 2, false);

                if (bdt)
                {
                    s.WriteElement_Int32(toBone, boneSize, true);
                }
                else
                {
                    s.WriteElement_Vector3(pb.ToOffset);
                }

                if (pb.IsAppendRotation || pb.IsAppendTranslation)
                {
                    int apBone = SafeGetIndex(m_bxTable, pb.AppendParent);
                    // When the append parent is missing, -1 is written so the fields promised by
                    // the 0x0100/0x0200 bits are still present.
                    if (apBone >= 0)
                    {
                        s.WriteElement_Int32(apBone, boneSize, true);
                        s.WriteElement_Float(pb.AppendRatio);
                    }
                    else
                    {
                        s.WriteElement_Int32(-1, boneSize, true);
                        s.WriteElement_Float(pb.AppendRatio);
                    }
                }

                if (pb.IsFixAxis)
                {
                    s.WriteElement_Vector3(pb.FixAxis);
                }

                // The bone must be a PXCBone here. Its local axes are normalised in place before
                // being written, so saving changes them on the model.
                if (pb.IsLocalFrame)
                {
                    (pb as PXCBone).NormalizeLocal();
                    s.WriteElement_Vector3((pb as PXCBone).LocalX);
                    s.WriteElement_Vector3((pb as PXCBone).LocalZ);
                }

                if (pb.IsExternal)
                {
                    s.WriteElement_Int32(pb.ExternalKey, 4, true);
                }

                if (pb.IsIK)
                {
                    // IK data uses the same layout that FromStream reads. A link bone that
                    // Normalize kept is always in the table, so its index is non-negative.
                    s.WriteElement_Int32(SafeGetIndex(m_bxTable, pb.IK.Target), boneSize, true);
                    s.WriteElement_Int32(pb.IK.LoopCount, 4, true);
                    s.WriteElement_Float(pb.IK.Angle);
                    s.WriteElement_Int32(pb.IK.Links.Count, 4, true);
                    foreach (IPXIKLink lk in pb.IK.Links)
                    {
                        s.WriteElement_Int32(SafeGetIndex(m_bxTable, lk.Bone), boneSize, true);

                        s.WriteByte((byte)(lk.IsLimit ? 1 : 0));
                        if (lk.IsLimit)
                        {
                            s.WriteElement_Vector3(lk.Low);
                            s.WriteElement_Vector3(lk.High);
                        }
                    }
                }
            }

            // Files below 2.1 leave impulse morphs out of the count. NormalizeVersion has already
            // chosen 2.1 whenever an impulse morph exists.
            if (pmx.Header.Version >= 2.1f)
            {
                s.WriteElement_Int32(pmx.Morph.Count, 4, true);
            }
            else
            {
                int count = pmx.Morph.Where(mp => mp.IsImpulse).Count();
                s.WriteElement_Int32(pmx.Morph.Count - count, 4, true);
            }
            foreach (IPXMorph pm in pmx.Morph)
            {
                s.WriteString(pm.Name, strEncode);
                s.WriteString(pm.NameE, strEncode);
                s.WriteElement_Int32(pm.Panel, 1, true);
                MorphKind mk = pm.Kind;
                // Below 2.1, flip morphs are written with the group kind code. Their offset layout
                // is the same as a group's.
                if (pmx.Header.Version < 2.1f && pm.Kind == MorphKind.Flip)
                {
                    mk = MorphKind.Group;
                }
                s.WriteElement_Int32((int)mk, 1, true);
                s.WriteElement_Int32(pm.Offsets.Count, 4, true);
                // Offsets are written in the layout that the kind selects, each reference as a
                // table position. The vertex and UV offsets use the unsigned vertex width.
                foreach (IPXMorphOffset poff in pm.Offsets)
                {
                    MorphKind pmk = pm.Kind;
                    switch (pmk)
                    {
                        case MorphKind.Group:
                        case MorphKind.Flip:
                            {
                                IPXGroupMorphOffset goff = (poff as IPXGroupMorphOffset);
                                s.WriteElement_Int32(SafeGetIndex(m_mxTable, goff.Morph), morphSize, true);
                                s.WriteElement_Float(goff.Ratio);
                            }
                            break;
                        case MorphKind.Vertex:
                            {
                                IPXVertexMorphOffset voff = (poff as IPXVertexMorphOffset);
                                s.WriteElement_Int32(SafeGetIndex(m_vxTable, voff.Vertex), vertexSize, false);
                                s.WriteElement_Vector3(voff.Offset);
                            }
                            break;
                        case MorphKind.Bone:
                            {
                                IPXBoneMorphOffset boff = (poff as IPXBoneMorphOffset);
                                s.WriteElement_Int32(SafeGetIndex(m_bxTable, boff.Bone), boneSize, true);
                                s.WriteElement_Vector3(boff.Translation);
                                s.WriteElement_Vector4(boff.Rotation.ToV4());
                            }
                            break;
                        case MorphKind.Impulse:
                            {
                                // Impulse offset data is written only for 2.1, matching the
                                // version check used for the morph count.
                                if (pmx.Header.Version >= 2.1f)
                                {
                                    IPXImpulseMorphOffset ioff = (poff as IPXImpulseMorphOffset);
                                    s.WriteElement_Int32(SafeGetIndex(m_bdxTable, ioff.Body), bodySize, true);
                                    s.WriteByte((byte)(ioff.Local ? 1 : 0));
                                    s.WriteElement_Vector3(ioff.Velocity);
                                    s.WriteElement_Vector3(ioff.Torque);
                                }
                            }
                            break;
                        case MorphKind.Material:
                            {
                                IPXMaterialMorphOffset moff = (poff as IPXMaterialMorphOffset);
                                s.WriteElement_Int32(SafeGetIndex(m_mtxTable, moff.Material), materialSize, true);
                                s.WriteByte((byte)moff.Op);
                                s.WriteElement_Vector4(moff.Diffuse);
                                s.WriteElement_Vector4(new V4(moff.Specular, moff.Power));
                                s.WriteElement_Vector3(moff.Ambient);
                                s.WriteElement_Vector4(moff.EdgeColor);
                                s.WriteElement_Float(moff.EdgeSize);
                                s.WriteElement_Vector4(moff.Tex);
                                s.WriteElement_Vector4(moff.Sphere);
                                s.WriteElement_Vector4(moff.Toon);
                            }
                            break;
                        case MorphKind.UV:
                        case MorphKind.UVA1:
                        case MorphKind.UVA2:
                        case MorphKind.UVA3:
                        case MorphKind.UVA4:
                            {
                                IPXUVMorphOffset uoff = (poff as IPXUVMorphOffset);
                                s.WriteElement_Int32(SafeGetIndex(m_vxTable, uoff.Vertex), vertexSize, false);
                                s.WriteElement_Vector4(uoff.Offset);
                            }
                            break;
                    }
                }
            }

            // The frame count includes the root and expression nodes when they are entries of
            // PXNode. They are written like any other frame, with their system byte set.
            s.WriteElement_Int32(pmx.Node.Count, 4, true);
            foreach (IPXNode pn in pmx.Node)
            {
                s.WriteString(pn.Name, strEncode);
                s.WriteString(pn.NameE, strEncode);
                s.WriteByte((byte)((pn as PXCNode).IsSystem ? 1 : 0));

                s.WriteElement_Int32(pn.Items.Count, 4, true);
                foreach (IPXNodeItem ni in pn.Items)
                {
                    // The item type byte is 0 for a bone item and 1 for any other item; FromStream
                    // reads any non-zero value back as a morph item.
                    s.WriteByte((byte)(ni.IsBone ? 0 : 1));
                    if (ni.IsBone)
                    {
                        s.WriteElement_Int32(SafeGetIndex(m_bxTable, ni.BoneItem.Bone), boneSize, true);
                    }
                    else
                    {
                        s.WriteElement_Int32(SafeGetIndex(m_mxTable, ni.MorphItem.Morph), morphSize, true);
                    }
                }
            }

            s.WriteElement_Int32(pmx.Body.Count, 4, true);
            foreach (IPXBody pb in pmx.Body)
            {
                s.WriteString(pb.Name, strEncode);
                s.WriteString(pb.NameE, strEncode);
                s.WriteElement_Int32(SafeGetIndex(m_bxTable, pb.Bone), boneSize, true);
                s.WriteElement_Int32(pb.Group, 1, true);
                // The pass group flags are packed back into a 16-bit mask, the inverse of
                // FromStream's conversion.
                s.WriteElement_Int32(PXCBody.ToFlagBits(pb.PassGroup), 2, false);
                s.WriteByte((byte)pb.BoxKind);
                s.WriteElement_Vector3(pb.BoxSize);
                s.WriteElement_Vector3(pb.Position);
                s.WriteElement_Vector3(pb.Rotation);
                s.WriteElement_Float(pb.Mass);
                // Damping, restitution and friction go out as one four-float vector in the same X
                // to W order that FromStream unpacks.
                s.WriteElement_Vector4(new Vector4(pb.PositionDamping, pb.RotationDamping, pb.Restitution, pb.Friction));
                s.WriteByte((byte)pb.Mode);
            }

            s.WriteElement_Int32(pmx.Joint.Count, 4, true);
            foreach (IPXJoint pj in pmx.Joint)
            {
                s.WriteString(pj.Name, strEncode);
                s.WriteString(pj.NameE, strEncode);
                JointKind jk = pj.Kind;
                // Below 2.1, only the Sp6DOF joint kind is written; any other kind is written as
                // Sp6DOF.
                if (pmx.Header.Version < 2.1f)
                {
                    if (pj.Kind != JointKind.Sp6DOF)
                    {
                        jk = JointKind.Sp6DOF;
                    }
                }
                s.WriteByte((byte)jk);
                // Joint ends are written as body positions, or -1 when a body is not in the table.
                s.WriteElement_Int32(SafeGetIndex(m_bdxTable, pj.BodyA), bodySize, true);
                s.WriteElement_Int32(SafeGetIndex(m_bdxTable, pj.BodyB), bodySize, true);
                s.WriteElement_Vector3(pj.Position);
                s.WriteElement_Vector3(pj.Rotation);
                s.WriteElement_Vector3(pj.Limit_MoveLow);
                s.WriteElement_Vector3(pj.Limit_MoveHigh);
                s.WriteElement_Vector3(pj.Limit_AngleLow);
                s.WriteElement_Vector3(pj.Limit_AngleHigh);
                s.WriteElement_Vector3(pj.SpringConst_Move);
                s.WriteElement_Vector3(pj.SpringConst_Rotate);
            }

            // Soft bodies are written only for 2.1, matching the condition under which FromStream
            // reads them.
            if (pmx.Header.Version >= 2.1f)
            {
                s.WriteElement_Int32(pmx.SoftBody.Count, 4, true);
                foreach (IPXSoftBody psb in pmx.SoftBody)
                {
                    s.WriteString(psb.Name, strEncode);
                    s.WriteString(psb.NameE, strEncode);
                    s.WriteElement_Int32((int)psb.Shape, 1, true);
                    s.WriteElement_Int32(SafeGetIndex(m_mtxTable, psb.Material), materialSize, true);
                    s.WriteElement_Int32(psb.Group, 1, true);
                    s.WriteElement_Int32(PXCBody.ToFlagBits(psb.PassGroup), 2, false);

                    int bf = 0;
                    if (psb.GenerateBendingLinks)
                        bf |= 0x01;
                    if (psb.GenerateClusters)
                        bf |= 0x02;
                    if (psb.RandomizeConstraints)
                        bf |= 0x04;
                    s.WriteElement_Int32(bf, 1, false);
                    s.WriteElement_Int32(psb.BendingLinkDistance, 4, true);
                    s.WriteElement_Int32(psb.ClusterCount, 4, true);
                    s.WriteElement_Float(psb.TotalMass);
                    s.WriteElement_Float(psb.Margin);
                    s.WriteElement_Int32(psb.AeroModel, 4, true);
                    s.WriteElement_Float(psb.VCF);
                    s.WriteElement_Float(psb.DP);
                    s.WriteElement_Float(psb.DG);
                    s.WriteElement_Float(psb.LF);
                    s.WriteElement_Float(psb.PR);
                    s.WriteElement_Float(psb.VC);
                    s.WriteElement_Float(psb.DF);
                    s.WriteElement_Float(psb.MT);
                    s.WriteElement_Float(psb.CHR);
                    s.WriteElement_Float(psb.KHR);
                    s.WriteElement_Float(psb.SHR);
                    s.WriteElement_Float(psb.AHR);
                    s.WriteElement_Float(psb.SRHR_CL);
                    s.WriteElement_Float(psb.SKHR_CL);
                    s.WriteElement_Float(psb.SSHR_CL);
                    s.WriteElement_Float(psb.SR_SPLT_CL);
                    s.WriteElement_Float(psb.SK_SPLT_CL);
                    s.WriteElement_Float(psb.SS_SPLT_CL);
                    s.WriteElement_Int32(psb.V_IT, 4, true);
                    s.WriteElement_Int32(psb.P_IT, 4, true);
                    s.WriteElement_Int32(psb.D_IT, 4, true);
                    s.WriteElement_Int32(psb.C_IT, 4, true);
                    s.WriteElement_Float(psb.LST);
                    s.WriteElement_Float(psb.AST);
                    s.WriteElement_Float(psb.VST);
                    s.WriteElement_Int32(psb.Anchors.Count, 4, true);
                    foreach (IPXSoftBodyAnchor psba in psb.Anchors)
                    {
                        s.WriteElement_Int32(SafeGetIndex(m_bdxTable, psba.Body), bodySize, true);
                        s.WriteElement_Int32(SafeGetIndex(m_vxTable, psba.Vertex), vertexSize, false);
                        // Near is written as a one-byte integer and read back by FromStream as
                        // ReadByte() != 0.
                        s.WriteElement_Int32(psba.Near ? 1 : 0, 1, true);
                    }
                    s.WriteElement_Int32(psb.Pins.Count, 4, true);
                    foreach (IPXVertex pv in psb.Pins)
                    {
                        // Pins that Normalize kept are all in the vertex table, so each writes a
                        // valid unsigned index.
                        s.WriteElement_Int32(SafeGetIndex(m_vxTable, pv), vertexSize, false);
                    }
                }
            }
        }




        /// <summary>
        /// Width in bytes for indices stored unsigned: a count of 255 fits one byte, 256 needs two,
        /// and 65536 needs four.
        /// </summary>
        private static int GetUnsignedBufSize(int count)
        {
            int size = 0;
            if (count < 256)
                size = 1;
            else if (count < 65536)
                size = 2;
            else
                size = 4;
            return size;
        }
        /// <summary>
        /// Width for signed indices: counts up to 127 fit one byte, 128 to 32767 need two, and
        /// larger counts need four. The spare range keeps -1 representable.
        /// </summary>
        private static int GetSignedBufSize(int count)
        {
            int size = 0;
            if (count < 128)
                size = 1;
            else if (count < 32768)
                size = 2;
            else
                size = 4;
            return size;
        }

        /// <summary>
        /// Reads a four-byte element count and rejects negative values. On a seekable stream it
        /// also rejects a count larger than the bytes left, such as 20 when 10 remain, so a corrupt
        /// count fails before any list is sized.
        /// </summary>
        private static int ReadCount(Stream s)
        {
            int count = s.ReadElement_Int32(4, true);
            if (count < 0 || (s.CanSeek && count > s.Length - s.Position))
            {
                throw new Exception("ファイル形式が異なります.");
            }
            return count;
        }

        /// <summary>
        /// Maps each shared toon file name to the number written for it: toon0.bmp to -1, and
        /// toon01.bmp to toon10.bmp to 0 through 9. FromStream indexes the key list by position,
        /// and ToStream uses the values.
        /// </summary>
        public static Dictionary<string, int> SystemToonTable
        {
            get
            {
                if (m_systemToonTable == null)
                {
                    m_systemToonTable = new Dictionary<string, int>();
                    m_systemToonTable.Add("toon0.bmp", -1);
                    for (int i = 0; i < 10; i++)
                    {
                        m_systemToonTable.Add("toon" + (i + 1).ToString("00") + ".bmp", i);
                    }
                }
                return m_systemToonTable;
            }
        }

        /// <summary>
        /// Sets the version to 2.1 when any 2.1-only feature is present: a QDEF vertex, a flip or
        /// impulse morph, a joint kind other than Sp6DOF, or any soft body. Otherwise it sets 2.0,
        /// so the version read from a file is not kept on saving.
        /// </summary>
        private void NormalizeVersion()
        {
            IPXPmx pmx = this;

            Func<bool> isQdef = delegate()
            {
                bool isQ = false;
                for (int i = 0; i < pmx.Vertex.Count; i++)
                {
                    if (pmx.Vertex[i].QDEF)
                    {
                        isQ = true;
                        break;
                    }
                }
                return isQ;
            };

            Func<bool> isValid21 = delegate()
            {
                bool isv21 = false;
                for (int i = 0; i < pmx.Morph.Count; i++)
                {
                    IPXMorph pm = pmx.Morph[i];
                    if (pm.IsFlip || pm.IsImpulse)
                    {
                        isv21 = true;
                        break;
                    }
                }
                return isv21;
            };

            Func<bool> isJointSpring = delegate()
            {
                bool isJS = false;
                for (int i = 0; i < pmx.Joint.Count; i++)
                {
                    if (pmx.Joint[i].Kind != JointKind.Sp6DOF)
                    {
                        isJS = true;
                        break;
                    }
                }
                return isJS;
            };

            Func<bool> isValidSoftBody = delegate()
            {
                return pmx.SoftBody.Count > 0;
            };

            // The checks short-circuit, so once one feature is found, the remaining lists are not
            // scanned.
            if (isQdef() || isValid21() || isJointSpring() || isValidSoftBody())
            {
                pmx.Header.Version = 2.1f;
            }
            else
            {
                pmx.Header.Version = 2.0f;
            }
        }

        /// <summary>
        /// Sets the UVA count to the highest extra-UV slot that holds a non-zero component on any
        /// vertex; every lower slot is written too. If some vertex has UVA3 = (0, 0, 0.5, 0) and no
        /// vertex uses UVA4, the count is 3 and UVA1 to UVA3 are written for every vertex.
        /// </summary>
        public void NormalizeUVACount()
        {
            IPXPmx pmx = this;

            // With no vertices, no extra UV vectors are written, so the count is 0.
            if (pmx.Vertex.Count <= 0)
            {
                pmx.Header.UVACount = 0;
                return;
            }

            // chkzero returns true when any component's magnitude exceeds 1e-12, so values below
            // that count as zero.
            Func<Vector4, bool> chkzero = delegate(Vector4 v)
            {
                return Math.Abs(v.X) > 1e-12f
                    || Math.Abs(v.Y) > 1e-12f
                    || Math.Abs(v.Z) > 1e-12f
                    || Math.Abs(v.W) > 1e-12f;
            };

            int maxCount = 0;
            foreach (IPXVertex pv in pmx.Vertex)
            {
                if (chkzero(pv.UVA1) && maxCount < 1) 
                    maxCount = 1;
                if (chkzero(pv.UVA2) && maxCount < 2) 
                    maxCount = 2;
                if (chkzero(pv.UVA3) && maxCount < 3) 
                    maxCount = 3;
                if (chkzero(pv.UVA4) && maxCount < 4) 
                    maxCount = 4;
            }

            pmx.Header.UVACount = maxCount;
        }

        /// <summary>
        /// Both clone entry points build a new model through the copy constructor.
        /// </summary>
        object ICloneable.Clone()
        {
            return new PXCPmx(this);
        }

        public PXCPmx Clone()
        {
            return new PXCPmx(this);
        }
    }
}
