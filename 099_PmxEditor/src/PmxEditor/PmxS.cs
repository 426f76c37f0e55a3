/*
 * Extends the Pmx model with an optional skeleton object and an index manager, and adds helpers
 * that keep a model's cross-references consistent after editing. Loading checks the header version
 * and converts older files. When IDs are requested, it also reads an optional trailing skeleton
 * block, and saving appends that block under the same condition. Editing follows a cycle:
 * references are set from indices, the caller edits through references, and indices are then
 * rewritten from those references. NormalizeFromRef and NormalizeFace repair the flat face list
 * and every reference whose target has been removed, using per-material face lists as the working
 * copy of the geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using System.IO;
using System.Windows.Forms;

namespace PmxEditor
{
    ///PmxSteel
    ///Pmx+Skeleton
    ///あくまで方便です。
    ///Pmxファイルに標準でエンベッドされるクラスではありません。
    internal class PmxS : Pmx, ICloneable
    {
        /// <summary>
        /// Holds the object-to-index tables used by the reference helpers below. It is created only
        /// in the parameterless constructor and cleared whenever the model's contents are replaced.
        /// </summary>
        public PmxObjectIndexManager ObjectIndexManager
        {
            get;
            private set;
        }

        /// <summary>
        /// Null unless it was initialized, loaded from the trailing stream block, or taken from
        /// another model. Its anchors hold a link back to a model, which the methods below set or
        /// clear as the skeleton moves between models.
        /// </summary>
        public PmxSkeleton Skeleton
        {
            get;
            set;
        }

        /// <summary>
        /// Replaces any existing skeleton without detaching its anchors; ReleaseSkeleton is the
        /// method that does that detaching.
        /// </summary>
        public void InitializeSkeleton()
        {
            this.Skeleton = new PmxSkeleton();
        }
        public void ReleaseSkeleton()
        {
            if (this.Skeleton != null)
            {
                // Anchors are unbound from this model before the skeleton is dropped, so a
                // released skeleton no longer points back here.
                foreach (var v in this.Skeleton.AnchorManager)
                {
                    if (v != null)
                    {
                        v.SetPmx(null);
                    }
                }
                this.Skeleton = null;
            }
        }

        public PmxS()
        {
            // When the library reports itself locked, the constructor returns early and
            // ObjectIndexManager stays unset.
            if (PmxEditorLibClass.IsLocked())
            {
                return;
            }
            ObjectIndexManager = new PmxObjectIndexManager();
            this.Skeleton = null;
        }
        /// <summary>
        /// Chains to the parameterless constructor first so the index manager exists before
        /// FromPmxS clears its table. By default the source's skeleton object is shared rather than
        /// copied.
        /// </summary>
        public PmxS(PmxS pmx, bool skClone = false)
            : this()
        {
            this.FromPmxS(pmx, skClone);
        }
        /// <summary>
        /// Loads through the base FromFile only after the index manager has been created by the
        /// chained constructor.
        /// </summary>
        public PmxS(string path)
            : this()
        {
            base.FromFile(path);
        }
        /// <summary>
        /// Base data, index tables and skeleton are all reset. The skeleton's anchors are detached
        /// rather than left pointing at this model.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            this.ObjectIndexManager.ClearTable();
            this.ReleaseSkeleton();
        }

        /// <summary>
        /// With skClone true, the source skeleton is written to a memory stream and read back
        /// against this model, giving a separate copy built for this model. With false, the same
        /// skeleton object is shared and its anchors are not re-bound here, so they keep whatever
        /// model they referenced before.
        /// </summary>
        public void FromPmxS(PmxS pmx, bool skClone = false)
        {
            base.FromPmx(pmx);
            this.ObjectIndexManager.ClearTable();
            if (skClone == true)
            {
                using (var ms = new MemoryStream())
                {
                    PmxSkeleton.ToStream(ms, pmx, true);
                    // Rewinds so FromStream reads the block just written from its first byte.
                    ms.Position = 0;
                    PmxSkeleton.FromStream(ms, this, true);
                }
            }
            else
            {
                this.Skeleton = pmx.Skeleton;
            }
        }
        /// <summary>
        /// Copies plain model data while keeping this model's own skeleton, then points each of
        /// that skeleton's anchors at this model so they follow the new contents.
        /// </summary>
        public void FromPmx(Pmx pmx)
        {
            PmxSkeleton sleton = this.Skeleton;         // FromPmxのなかでskeletonがnullへ戻るので待避. 
            base.FromPmx(pmx);
            this.ObjectIndexManager.ClearTable();
            this.Skeleton = sleton;
            if (sleton != null)
            {
                foreach (var v in sleton.AnchorManager)
                {
                    if (v != null)
                    {
                        v.SetPmx(this);
                    }
                }
            }
        }

        /// <summary>
        /// A null format, or one without WithID, loads without looking for the trailing skeleton
        /// block.
        /// </summary>
        public override void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            bool idflag = false;
            if (f != null)
            {
                if (f.WithID == true)
                {
                    idflag = true;
                }
            }
            FromStream(s, idflag);
        }
        /// <summary>
        /// Reads the header only to check the version, then picks which parser reads the stream
        /// from its start.
        /// </summary>
        public override void FromStream(Stream s, bool id)
        {
            PmxHeader he = new PmxHeader();
            he.FromStreamEx(s, null);
            // A version of 1.0 or lower is treated as the older PMD layout. The stream is rewound,
            // parsed as PMD, converted, and copied in without cloning its skeleton. Nothing after
            // the model is read on this path.
            if (he.Ver <= 1.0f)
            {
                MMD_Pmd pmd = new MMD_Pmd();
                s.Seek(0, SeekOrigin.Begin);
                pmd.FromStreamEx(s, null);
                this.FromPmxS(PmxConvert.PmdToPmx(pmd), false);
                return;
            }
            // The header read above advanced the stream, so the full load must start again at
            // position 0.
            s.Position = 0;
            base.FromStream(s, id);
            // If the header is flagged as bad, the user is asked whether to continue; any answer
            // other than Yes aborts the load with a LoadException.
            if (this.Header.BadKey == true)
            {
                if (MessageBox.Show("不正なファイルの可能性があります. 継続しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                {
                    throw new PmxHeader.LoadException("");
                }
            }
            // Element-level load errors abort with a general exception, even after the user chose
            // to continue above.
            if (LoadErrCount > 0)
            {
                throw new Exception("");
            }
            // No bytes left means the file carries no skeleton block, and the load is complete.
            if (s.Position >= s.Length)
            {
                return;
            }
            // The skeleton block is looked for only when IDs are read, matching ToStream, which
            // writes it only when IDs are written. Any exception while reading it is caught and
            // discarded, so the model data already loaded is kept.
            if (id == true)
            {
                this.Skeleton = null;
                try
                {
                    PmxSkeleton.FromStream(s, this, true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Mirrors FromStreamEx: only a format with WithID set writes IDs and the skeleton block.
        /// </summary>
        public override void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            bool idflag = false;
            if (f != null)
            {
                if (f.WithID == true)
                {
                    idflag = true;
                }
            }
            ToStream(s, idflag);
        }
        public override void ToStream(Stream s, bool id)
        {
            base.ToStream(s, id);
            // The skeleton block follows the base data directly, so a reader reaches it only after
            // consuming the whole model, as FromStream does.
            if (this.Skeleton != null & id == true)
            {
                PmxSkeleton.ToStream(s, this, true);
            }
        }

        ///参照用インデックスを更新
        public void UpdateRef(PmxObjectIndexManager.ObjectType obj = PmxObjectIndexManager.ObjectType.All)
        {
            // Rebuilds the manager's tables from the current lists for the chosen object kinds,
            // then hands the model to the manager's UpdateRef. This is the first half of the
            // EditWithRefIndex cycle.
            ObjectIndexManager.ClearTable();
            ObjectIndexManager.CreateTable_IxToRef(this, obj);
            ObjectIndexManager.UpdateRef(this, obj);
        }
        ///参照用インデックス状態で編集
        ///セレクション解除すると即時反映も消えるので注意
        public void EditWithRefIndex(Action<PmxS> editProc, PmxObjectIndexManager.ObjectType obj = PmxObjectIndexManager.ObjectType.All)
        {
            PmxS.EditWithRefIndex(this, editProc, obj);
        }

        /// <summary>
        /// Runs an edit between two conversions: UpdateRef before it, then a fresh table build and
        /// UpdateIndex after it, so stored indices follow the edited references. The table is
        /// rebuilt after the edit because objects may have been added, removed or reordered. A null
        /// editProc still performs both conversions.
        /// </summary>
        public static void EditWithRefIndex(PmxS pmx, Action<PmxS> editProc, PmxObjectIndexManager.ObjectType obj = PmxObjectIndexManager.ObjectType.All)
        {
            pmx.UpdateRef(obj);
            if (editProc != null)
            {
                editProc(pmx);
            }
            pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, obj);
            pmx.ObjectIndexManager.UpdateIndex(pmx, obj);
        }

        public void CreateMaterialFace()
        {
            PmxS.CreateMaterialFace(this);
        }
        /// <summary>
        /// Splits the flat FaceList into per-material triangle lists in material order, with each
        /// triangle holding vertex objects rather than indices. Each material's FaceCount counts
        /// indices, three per triangle. Example: FaceCount values 6 and 3 give the first material
        /// triangles from indices 0–5 (two faces) and the second from indices 6–8 (one face).
        /// </summary>
        public static void CreateMaterialFace(PmxS pmx)
        {
            // With no materials there is nowhere to put faces, so nothing changes.
            if (pmx.MaterialList.Count <= 0)
            {
                return;
            }
            // An empty flat list leaves each material with an empty list rather than null, so
            // later code finds every list present.
            if (pmx.FaceList.Count <= 0)
            {
                foreach (var v in pmx.MaterialList)
                {
                    if (v.FaceList == null)
                    {
                        v.FaceList = new List<PmxFace>();
                    }
                    else
                    {
                        v.FaceList.Clear();
                    }
                }
                return;
            }
            // Running offset into the flat list. It advances by each material's FaceCount, so
            // materials consume consecutive slices.
            int i = 0;
            for (int mid = 0; mid < pmx.MaterialList.Count; mid++)
            {
                PmxMaterial mat = pmx.MaterialList[mid];
                // Used only as a capacity hint for the triangle list.
                int facetricount = mat.FaceCount / 3;
                if (mat.FaceList == null)
                {
                    mat.FaceList = new List<PmxFace>(facetricount);
                }
                else
                {
                    mat.FaceList.Clear();
                    mat.FaceList.Capacity = facetricount;
                }
                for (int fi = i; fi < (i + mat.FaceCount); fi += 3)
                {
                    PmxFace f = new PmxFace();
                    f.V0 = pmx.VertexList[pmx.FaceList[fi]];
                    f.V1 = pmx.VertexList[pmx.FaceList[fi + 1]];
                    f.V2 = pmx.VertexList[pmx.FaceList[fi + 2]];
                    mat.FaceList.Add(f);
                }
                i += mat.FaceCount;
            }
        }

        /// <summary>
        /// Dropping every material's face list makes the next NormalizeFace rebuild them all from
        /// the flat FaceList through CreateMaterialFace.
        /// </summary>
        public void ClearMaterialFace()
        {
            for (int mid = 0; mid < this.MaterialList.Count; mid++)
            {
                PmxMaterial mat = this.MaterialList[mid];
                if (mat.FaceList != null)
                {
                    mat.FaceList = null;
                }
            }
        }

        ///MaterialFaceListとFaceListとの整合性をとる
        public void NormalizeFace(Dictionary<PmxVertex,int> vxTable = null)
        {
            PmxS.NormalizeFace(this, vxTable);
        }
        /// <summary>
        /// Treats the per-material face lists as the source of truth and rebuilds the flat FaceList
        /// and each FaceCount from them. Faces whose vertex objects are no longer in the vertex
        /// table are dropped. Example: if a vertex was removed from VertexList, every triangle
        /// using it disappears, and a material that had 4 triangles and lost 1 ends with FaceCount
        /// 9.
        /// </summary>
        public static void NormalizeFace(PmxS pmx,Dictionary<PmxVertex, int> vxTable = null)
        {
            if (pmx.MaterialList.Count <= 0)
            {
                return;     // do nothing
            }
            // If any material lacks a face list, every list is rebuilt from the current flat list
            // first. This replaces the contents of the lists that did exist.
            bool anyNull = false;
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                if (pmx.MaterialList[i].FaceList == null)
                {
                    anyNull = true;
                    break;
                }
            }
            if (anyNull == true)
            {
                pmx.CreateMaterialFace();
            }
            // A supplied table is used only if its size matches VertexList; otherwise it is
            // rebuilt, mapping each vertex object to its current position. If the same vertex
            // object appears twice in VertexList, Add throws.
            if (vxTable == null || vxTable.Keys.Count != pmx.VertexList.Count)
            {
                vxTable = new Dictionary<PmxVertex, int>(pmx.VertexList.Count);
                for (int i = 0; i < pmx.VertexList.Count; i++)
                {
                    vxTable.Add(pmx.VertexList[i], i);
                }
            }
            int count = 0;
            for (int mid = 0; mid < pmx.MaterialList.Count; mid++)
            {
                PmxMaterial mat = pmx.MaterialList[mid];
                // Iterates backwards so RemoveAt does not shift faces that have not been checked
                // yet.
                for (int i = mat.FaceList.Count - 1; i >= 0; i--)
                {
                    if (((vxTable.ContainsKey(mat.FaceList[i].V0) == false)
                        || (vxTable.ContainsKey(mat.FaceList[i].V1) == false))
                        || (vxTable.ContainsKey(mat.FaceList[i].V2) == false))
                    {
                        mat.FaceList.RemoveAt(i);
                    }
                }
                // FaceCount stays an index count: three per remaining triangle.
                mat.FaceCount = mat.FaceList.Count * 3;
                count += mat.FaceList.Count;
            }
            // The flat list is rewritten in material order, which keeps each material's slice
            // contiguous as CreateMaterialFace expects.
            pmx.FaceList.Clear();
            pmx.FaceList.Capacity = count;
            for (int mat = 0; mat < pmx.MaterialList.Count; mat++)
            {
                PmxMaterial mate = pmx.MaterialList[mat];
                for (int fi = 0; fi < mate.FaceList.Count; fi++)
                {
                    pmx.FaceList.Add(vxTable[mate.FaceList[fi].V0]);
                    pmx.FaceList.Add(vxTable[mate.FaceList[fi].V1]);
                    pmx.FaceList.Add(vxTable[mate.FaceList[fi].V2]);
                }
            }
        }

        ///オブジェクトをreferenceから改変した時接続切れを起こすのでそれをもとに直す
        public void NormalizeFromRef(bool rv = false)
        {
            PmxS.NormalizeFromRef(this, rv);
        }
        /// <summary>
        /// Repairs a model after objects were removed or reordered through references. It rebuilds
        /// the index tables from the current lists, then checks every stored reference against
        /// them. A reference to an object no longer present is either cleared (set to null with
        /// index -1) or its owning entry is removed from the list. With rv true, materials and
        /// morphs left empty are removed as well. UpdateIndex at the end rewrites the numeric
        /// indices from the surviving references.
        /// </summary>
        public static void NormalizeFromRef(PmxS pmx, bool rv = false)
        {
            // それぞれ見て
            pmx.ObjectIndexManager.ClearTable();
            // Every later ContainsKey check tests membership in these tables, so the tables must
            // reflect the lists as they are now.
            pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.All);
            // 面
            pmx.NormalizeFace(pmx.ObjectIndexManager.VertexIxTable);
            // Materialのうち面数0は削除
            if (rv == true)
            {
                // Material removal runs after NormalizeFace, so FaceCount already reflects dropped
                // triangles. The material table is then rebuilt, so soft bodies and material
                // morphs below are checked against the surviving materials only.
                bool change = false;
                for (int i = pmx.MaterialList.Count - 1; i >= 0; i--)
                {
                    if (pmx.MaterialList[i].FaceCount <= 0)
                    {
                        pmx.MaterialList.RemoveAt(i);
                        change = true;
                    }
                }
                if (change == true)
                {
                    pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Material);
                }
            }

            // 頂点
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                PmxVertex vx = pmx.VertexList[i];
                // A weight whose bone is gone is cleared to no bone and zero value rather than
                // removed, so the weight array keeps its length.
                for (int j = 0; j < vx.Weight.Length; j++)
                {
                    if (vx.Weight[j].RefBone != null)
                    {
                        if (pmx.ObjectIndexManager.BoneIxTable.ContainsKey(vx.Weight[j].RefBone) == false)
                        {
                            vx.Weight[j].RefBone = null;
                            vx.Weight[j].Bone = -1;
                            vx.Weight[j].Value = 0.0f;
                        }
                    }
                }
            }

            // ボーン
            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                // RefParent, RefTo_Bone, RefAddParent and IK.RefTarget are set to null with index
                // -1 when their bone is missing. IK links are removed instead, including links
                // that have no bone at all; they are scanned backwards so removal does not skip
                // entries.
                PmxBone b = pmx.BoneList[i];
                // 参照切れ
                if (b.RefParent != null)
                {
                    if (pmx.ObjectIndexManager.BoneIxTable.ContainsKey(b.RefParent) == false)
                    {
                        b.RefParent = null;
                        b.Parent = -1;
                    }
                }
                if (b.RefTo_Bone != null)
                {
                    if (pmx.ObjectIndexManager.BoneIxTable.ContainsKey(b.RefTo_Bone) == false)
                    {
                        b.RefTo_Bone = null;
                        b.To_Bone = -1;
                    }
                }
                if (b.RefAddParent != null)
                {
                    if (pmx.ObjectIndexManager.BoneIxTable.ContainsKey(b.RefAddParent) == false)
                    {
                        b.RefAddParent = null;
                        b.AddParent = -1;
                    }
                }
                if (b.IK.RefTarget != null)
                {
                    if (pmx.ObjectIndexManager.BoneIxTable.ContainsKey(b.IK.RefTarget) == false)
                    {
                        b.IK.RefTarget = null;
                        b.IK.Target = -1;
                    }
                }
                for (int j = b.IK.LinkList.Count - 1; j >= 0; j--)
                {
                    PmxIK.IKLink l = b.IK.LinkList[j];
                    if (l.RefBone == null || pmx.ObjectIndexManager.BoneIxTable.ContainsKey(l.RefBone) == false)
                    {
                        b.IK.LinkList.RemoveAt(j);
                    }
                }
            }
            // 体
            for (int i = 0; i < pmx.BodyList.Count; i++)
            {
                // A body whose bone is gone keeps its place in the list; only its bone link is
                // cleared.
                PmxBody b = pmx.BodyList[i];
                if (b.RefBone != null)
                {
                    if (pmx.ObjectIndexManager.BoneIxTable.ContainsKey(b.RefBone) == false)
                    {
                        b.RefBone = null;
                        b.Bone = -1;
                    }
                }
            }
            // 体-体接合
            for (int i = 0; i < pmx.JointList.Count; i++)
            {
                // Joint ends are cleared when their body is missing, and the joint itself stays in
                // place.
                PmxJoint j = pmx.JointList[i];
                if (j.RefBodyA != null)
                {
                    if (pmx.ObjectIndexManager.BodyIxTable.ContainsKey(j.RefBodyA) == false)
                    {
                        j.RefBodyA = null;
                        j.BodyA = -1;
                    }
                }
                if (j.RefBodyB != null)
                {
                    if (pmx.ObjectIndexManager.BodyIxTable.ContainsKey(j.RefBodyB) == false)
                    {
                        j.RefBodyB = null;
                        j.BodyB = -1;
                    }
                }
            }
            // ソフトボディ
            for (int i = pmx.SoftBodyList.Count - 1; i >= 0; i--)
            {
                // Scanned backwards because whole soft bodies can be removed; one whose material
                // is gone is dropped and its anchors and pins are not examined.
                PmxSoftBody sp = pmx.SoftBodyList[i];
                if (sp.RefMaterial != null)
                {
                    if (pmx.ObjectIndexManager.MaterialIxTable.ContainsKey(sp.RefMaterial) == false)
                    {
                        pmx.SoftBodyList.RemoveAt(i);
                        continue;           // 以下の処理はいらない
                    }
                }
                // An anchor is removed if either its body or its vertex is missing. A null
                // reference on either side does not count as missing.
                for (int j = sp.BodyAnchorList.Count - 1; j >= 0; j--)
                {
                    PmxSoftBody.BodyAnchor a = sp.BodyAnchorList[j];
                    bool remove = false;
                    if (a.RefBody != null)
                    {
                        if (pmx.ObjectIndexManager.BodyIxTable.ContainsKey(a.RefBody) == false)
                        {
                            remove = true;
                        }
                    }
                    if (a.RefVertex != null)
                    {
                        if (pmx.ObjectIndexManager.VertexIxTable.ContainsKey(a.RefVertex) == false)
                        {
                            remove = true;
                        }
                    }
                    if (remove == true)
                    {
                        sp.BodyAnchorList.RemoveAt(j);
                    }
                }
                // Pins with a null vertex reference are kept; only pins pointing at a removed
                // vertex are dropped.
                for (int j = sp.VertexPinList.Count - 1; j >= 0; j--)
                {
                    PmxSoftBody.VertexPin vp = sp.VertexPinList[j];
                    if (vp.RefVertex != null)
                    {
                        if (pmx.ObjectIndexManager.VertexIxTable.ContainsKey(vp.RefVertex) == false)
                        {
                            sp.VertexPinList.RemoveAt(j);
                        }
                    }
                }
            }
            // モーフ
            bool morphRemove = false;
            // Unlike the bone and body links above, offsets with a null or missing target are
            // removed outright in every kind this switch handles. Kinds not listed in the switch
            // keep all their offsets in this pass.
            for (int i = pmx.MorphList.Count - 1; i >= 0; i--)
            {
                PmxMorph m = pmx.MorphList[i];
                switch (m.Kind)
                {
                    case PmxMorph.OffsetKind.Vertex:
                        for (int j = m.OffsetList.Count - 1; j >= 0; j--)
                        {
                            PmxVertexMorph vm = m.OffsetList[j] as PmxVertexMorph;
                            if (vm.RefVertex == null || pmx.ObjectIndexManager.VertexIxTable.ContainsKey(vm.RefVertex) == false)
                            {
                                m.OffsetList.RemoveAt(j);
                            }
                        }
                        break;
                    case PmxMorph.OffsetKind.UV:
                    case PmxMorph.OffsetKind.UV1:
                    case PmxMorph.OffsetKind.UV2:
                    case PmxMorph.OffsetKind.UV3:
                    case PmxMorph.OffsetKind.UV4:
                        for (int j = m.OffsetList.Count - 1; j >= 0; j--)
                        {
                            PmxUVMorph um = m.OffsetList[j] as PmxUVMorph;
                            if (um.RefVertex == null || pmx.ObjectIndexManager.VertexIxTable.ContainsKey(um.RefVertex) == false)
                            {
                                m.OffsetList.RemoveAt(j);
                            }
                        }
                        break;
                    case PmxMorph.OffsetKind.Bone:
                        for (int j = m.OffsetList.Count - 1; j >= 0; j--)
                        {
                            PmxBoneMorph bm = m.OffsetList[j] as PmxBoneMorph;
                            if (bm.RefBone == null || pmx.ObjectIndexManager.BoneIxTable.ContainsKey(bm.RefBone) == false)
                            {
                                m.OffsetList.RemoveAt(j);
                            }
                        }
                        break;
                    case PmxMorph.OffsetKind.Impulse:
                        for (int j = m.OffsetList.Count - 1; j >= 0; j--)
                        {
                            PmxImpulseMorph im = m.OffsetList[j] as PmxImpulseMorph;
                            if (im.RefBody == null || pmx.ObjectIndexManager.BodyIxTable.ContainsKey(im.RefBody) == false)
                            {
                                m.OffsetList.RemoveAt(j);
                            }
                        }
                        break;
                    case PmxMorph.OffsetKind.Material:
                        for (int j = m.OffsetList.Count - 1; j >= 0; j--)
                        {
                            PmxMaterialMorph mm = m.OffsetList[j] as PmxMaterialMorph;
                            if (mm.RefMaterial == null || pmx.ObjectIndexManager.MaterialIxTable.ContainsKey(mm.RefMaterial) == false)
                            {
                                // The all-material sentinel is never in the material table, so it
                                // is exempted and morphs applying to every material survive.
                                if (mm.RefMaterial != PmxMaterialMorph.RefAllMaterial)
                                {
                                    m.OffsetList.RemoveAt(j);
                                }
                            }
                        }
                        break;
                }
                // With rv set, a morph left without offsets is removed within this same backward
                // loop.
                if (rv == true)
                {
                    // 空になったならば削除
                    if (m.OffsetList.Count <= 0)
                    {
                        pmx.MorphList.RemoveAt(i);
                        morphRemove = true;
                    }
                }
            }
            // The morph table must reflect these removals before group morphs are checked, so
            // offsets pointing at morphs just deleted are caught.
            if (morphRemove == true)
            {
                pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Morph);
            }
            // グループもーふ
            morphRemove = false;
            for (int i = pmx.MorphList.Count - 1; i >= 0; i--)
            {
                PmxMorph m = pmx.MorphList[i];
                // Group and flip morphs are checked after the other morphs, so that a group
                // emptied by those removals can itself be removed when rv is set.
                if (m.IsGroup == true || m.IsFlip == true)
                {
                    for (int j = m.OffsetList.Count - 1; j >= 0; j--)
                    {
                        PmxGroupMorph gm = m.OffsetList[j] as PmxGroupMorph;
                        if (gm.RefMorph == null || pmx.ObjectIndexManager.MorphIxTable.ContainsKey(gm.RefMorph) == false)
                        {
                            m.OffsetList.RemoveAt(j);
                        }
                    }
                    if (rv == true)
                    {
                        if (m.OffsetList.Count <= 0)
                        {
                            pmx.MorphList.RemoveAt(i);
                            morphRemove = true;
                        }
                    }
                }
            }
            if (morphRemove == true)
            {
                pmx.ObjectIndexManager.CreateTable_IxToRef(pmx, PmxObjectIndexManager.ObjectType.Morph);
            }
            // ノード
            for (int ni = 0; ni < pmx.NodeList.Count; ni++)
            {
                PmxNode node = pmx.NodeList[ni];
                // Bone and morph elements that point at removed or null objects are dropped; other
                // element kinds are left untouched.
                for (int i = node.ElementList.Count - 1; i >= 0; i--)
                {
                    PmxNode.NodeElement ne = node.ElementList[i];
                    switch (ne.ElementType)
                    {
                        case PmxNode.ElementType.BONE:
                            if (ne.RefBone == null || pmx.ObjectIndexManager.BoneIxTable.ContainsKey(ne.RefBone) == false)
                            {
                                node.ElementList.RemoveAt(i);
                            }
                            break;
                        case PmxNode.ElementType.MORPH:
                            if (ne.RefMorph == null || pmx.ObjectIndexManager.MorphIxTable.ContainsKey(ne.RefMorph) == false)
                            {
                                node.ElementList.RemoveAt(i);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // ノードeleのカウントは０になってはいけない
            if (pmx.RootNode.ElementList.Count <= 0)
            {
                // The root node must keep at least one element, so a bone element with Index 0 and
                // no reference is added.
                pmx.RootNode.ElementList.Add(new PmxNode.NodeElement()
                {
                    ElementType = PmxNode.ElementType.BONE,
                    Index = 0,
                });
            }

            // update
            pmx.ObjectIndexManager.UpdateIndex(pmx, PmxObjectIndexManager.ObjectType.All);
        }

        /// <summary>
        /// Both clone methods copy the model data but share the source's skeleton object, because
        /// the copy constructor is called without skClone.
        /// </summary>
        object ICloneable.Clone()
        {
            return new PmxS(this);
        }
        public PmxS Clone()
        {
            return new PmxS(this);
        }
        /// <summary>
        /// Gives the copy its own skeleton clone and points each of that clone's anchors at the new
        /// model, so the anchors follow the copy rather than the source.
        /// </summary>
        public PmxS CloneWithSkeleton()
        {
            PmxS r = new PmxS(this);
            if (this.Skeleton != null)
            {
                r.Skeleton = this.Skeleton.Clone();
                foreach (var v in r.Skeleton.AnchorManager)
                {
                    if (v != null)
                    {
                        v.SetPmx(r);
                    }
                }
            }
            return r;
        }
    }
}
