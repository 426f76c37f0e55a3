/*
 * Keeps a PMX model in two forms: the flat lists of the PmxS base class, and lists of linked
 * objects exposed through IPXPmx, where vertices, faces, bones, morphs, display nodes, bodies,
 * joints and soft bodies refer to each other by object. UpdateFromBase builds the object lists
 * from the base lists and then resolves their references. ConvertToBase goes the other way and
 * writes all of the model or chosen items back, turning object references into indices through the
 * five object-to-index tables. Loading calls UpdateFromBase after the base has read its data,
 * saving calls ConvertToBase before the base writes, and Clone deep-copies the object lists and
 * re-points every reference into the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using System.IO;

namespace PEPlugin.Pmx
{
	/// <summary>
	/// The base PmxS data and the PX lists are kept in step only by explicit calls to
	/// UpdateFromBase and ConvertToBase; edits to the PX lists reach the base lists only when
	/// ConvertToBase runs.
	/// </summary>
	internal class PXPmx : PmxEditor.PmxS, IPXPmx, ICloneable
	{
		/// <summary>
		/// Each table maps an object to its position in the matching PX list, so
		/// PXBone[m_bxTable[b]] returns b's counterpart. CreateRefIndexTable rebuilds them, and
		/// ConvertToBase and Normalize read them. The default constructor leaves them null, and the
		/// copy constructor first fills them from the source model.
		/// </summary>
		private Dictionary<IPXVertex, int> m_vxTable;
		private Dictionary<IPXMaterial, int> m_mtxTable;
		private Dictionary<IPXBone, int> m_bxTable;
		private Dictionary<IPXMorph, int> m_mxTable;
		private Dictionary<IPXBody, int> m_bdxTable;

		/// <summary>
		/// Creates an empty object model with no lists copied from any base data; the reference
		/// tables stay null until CreateRefIndexTable or ConvertToBase runs.
		/// </summary>
		public PXPmx()
		{
			PXHeader = new PXHeader();
			PXModelInfo = new PXModelInfo();
			PXVertex = new List<IPXVertex>();
			PXMaterial = new List<IPXMaterial>();
			PXBone = new List<IPXBone>();
			PXMorph = new List<IPXMorph>();
			PXRootNode = new PXNode();
			PXExpressionNode = new PXNode();
			PXNode = new List<IPXNode>();
			PXBody = new List<IPXBody>();
			PXJoint = new List<IPXJoint>();
			PXSoftBody = new List<IPXSoftBody>();
			Primitive = new PXPrimitiveBuilder(this);
		}

		/// <summary>
		/// The base constructor copies the PmxS data. The PX lists start empty and are filled only
		/// by the UpdateFromBase call at the end.
		/// </summary>
		public PXPmx(PmxEditor.PmxS pmx)
			: base(pmx, false)
		{
			PXHeader = new PXHeader();
			PXModelInfo = new PXModelInfo();
			PXVertex = new List<IPXVertex>();
			PXMaterial = new List<IPXMaterial>();
			PXBone = new List<IPXBone>();
			PXMorph = new List<IPXMorph>();
			PXRootNode = new PXNode();
			PXExpressionNode = new PXNode();
			PXNode = new List<IPXNode>();
			PXBody = new List<IPXBody>();
			PXJoint = new List<IPXJoint>();
			PXSoftBody = new List<IPXSoftBody>();
			Primitive = new PXPrimitiveBuilder(this);

			// Without this call the PX lists would stay empty even though the base lists hold the
			// model.
			UpdateFromBase();
		}

		/// <summary>
		/// Deep copy: clones each element, then walks every cross-reference and swaps an object of
		/// the source model for the clone at the same index. A reference that is not found in the
		/// source tables is left pointing at its original object.
		/// </summary>
		public PXPmx(PXPmx pmx)
			: base(pmx, false)
		{
			// テーブル取得
			m_vxTable = CP.ListToTable<IPXVertex>(pmx.PXVertex);
			m_mtxTable = CP.ListToTable<IPXMaterial>(pmx.PXMaterial);
			m_bxTable = CP.ListToTable<IPXBone>(pmx.PXBone);
			m_mxTable = CP.ListToTable<IPXMorph>(pmx.PXMorph);
			m_bdxTable = CP.ListToTable<IPXBody>(pmx.PXBody);

			// 複製
			PXHeader = pmx.PXHeader.Clone();
			PXModelInfo = pmx.PXModelInfo.Clone();
			// The remap below assumes that each cloned list holds the clone of source element i at
			// position i.
			PXVertex = CP.CloneList<IPXVertex>(pmx.PXVertex);
			PXMaterial = CP.CloneList<IPXMaterial>(pmx.PXMaterial);
			PXBone = CP.CloneList<IPXBone>(pmx.PXBone);
			PXMorph = CP.CloneList<IPXMorph>(pmx.PXMorph);
			PXRootNode = pmx.PXRootNode.Clone();
			PXExpressionNode = pmx.PXExpressionNode.Clone();
			PXNode = CP.CloneList<IPXNode>(pmx.PXNode);
			PXBody = CP.CloneList<IPXBody>(pmx.PXBody);
			PXJoint = CP.CloneList<IPXJoint>(pmx.PXJoint);
			PXSoftBody = CP.CloneList<IPXSoftBody>(pmx.PXSoftBody);
			Primitive = new PXPrimitiveBuilder(this);

			// 参照を修正する
			// 頂点
			for (int i = 0; i < PXVertex.Count; i++)
			{
				var vx = PXVertex[i];

				// Up to four bone weights per vertex; an empty slot stays null.
				if (vx.Bone1 != null && m_bxTable.ContainsKey(vx.Bone1)) vx.Bone1 = PXBone[m_bxTable[vx.Bone1]];
				if (vx.Bone2 != null && m_bxTable.ContainsKey(vx.Bone2)) vx.Bone2 = PXBone[m_bxTable[vx.Bone2]];
				if (vx.Bone3 != null && m_bxTable.ContainsKey(vx.Bone3)) vx.Bone3 = PXBone[m_bxTable[vx.Bone3]];
				if (vx.Bone4 != null && m_bxTable.ContainsKey(vx.Bone4)) vx.Bone4 = PXBone[m_bxTable[vx.Bone4]];
			}

			// 材質
			for (int i = 0; i < PXMaterial.Count; i++)
			{
				var mat = PXMaterial[i];

				for (int j = 0; j < mat.Faces.Count; j++)
				{
					// The face object is changed in place, so this relies on the cloned material
					// owning its own face objects.
					var f = mat.Faces[j];
					if (f.Vertex1 != null && m_vxTable.ContainsKey(f.Vertex1)) f.Vertex1 = PXVertex[m_vxTable[f.Vertex1]];
					if (f.Vertex2 != null && m_vxTable.ContainsKey(f.Vertex2)) f.Vertex2 = PXVertex[m_vxTable[f.Vertex2]];
					if (f.Vertex3 != null && m_vxTable.ContainsKey(f.Vertex3)) f.Vertex3 = PXVertex[m_vxTable[f.Vertex3]];
				}
			}

			// ボーン
			for (int i = 0; i < PXBone.Count; i++)
			{
				var bone = PXBone[i];

				if (bone.Parent != null && m_bxTable.ContainsKey(bone.Parent)) bone.Parent = PXBone[m_bxTable[bone.Parent]];
				if (bone.ToBone != null && m_bxTable.ContainsKey(bone.ToBone)) bone.ToBone = PXBone[m_bxTable[bone.ToBone]];
				if (bone.AppendParent != null && m_bxTable.ContainsKey(bone.AppendParent)) bone.AppendParent = PXBone[m_bxTable[bone.AppendParent]];

				// The IK target and every link bone are remapped, whether or not the bone is
				// flagged as IK.
				var ik = bone.IK;
				if (ik.Target != null && m_bxTable.ContainsKey(ik.Target)) ik.Target = PXBone[m_bxTable[ik.Target]];
				for (int j = 0; j < ik.Links.Count; j++)
				{
					var l = ik.Links[j];
					if (l.Bone != null && m_bxTable.ContainsKey(l.Bone)) l.Bone = PXBone[m_bxTable[l.Bone]];
				}
			}

			// モーフ
			for (int i = 0; i < PXMorph.Count; i++)
			{
				var m = PXMorph[i];

				// The morph kind decides which offset interface the offsets are cast to and which
				// table resolves their target. Material morph offsets point at materials and UV
				// offsets at vertices.
				if (m.IsGroup)
				{
					for (int j = 0; j < m.Offsets.Count; j++)
					{
						var o = m.Offsets[j] as IPXGroupMorphOffset;
						if (o.Morph != null && m_mxTable.ContainsKey(o.Morph)) o.Morph = PXMorph[m_mxTable[o.Morph]];
					}
				}
				else if (m.IsVertex)
				{
					for (int j = 0; j < m.Offsets.Count; j++)
					{
						var o = m.Offsets[j] as IPXVertexMorphOffset;
						if (o.Vertex != null && m_vxTable.ContainsKey(o.Vertex)) o.Vertex = PXVertex[m_vxTable[o.Vertex]];
					}
				}
				else if (m.IsBone)
				{
					for (int j = 0; j < m.Offsets.Count; j++)
					{
						var o = m.Offsets[j] as IPXBoneMorphOffset;
						if (o.Bone != null && m_bxTable.ContainsKey(o.Bone)) o.Bone = PXBone[m_bxTable[o.Bone]];
					}
				}
				else if (m.IsMaterial)
				{
					for (int j = 0; j < m.Offsets.Count; j++)
					{
						var o = m.Offsets[j] as IPXMaterialMorphOffset;
						if (o.Material != null && m_mtxTable.ContainsKey(o.Material)) o.Material = PXMaterial[m_mtxTable[o.Material]];
					}
				}
				else if (m.IsUV)
				{
					for (int j = 0; j < m.Offsets.Count; j++)
					{
						var o = m.Offsets[j] as IPXUVMorphOffset;
						if (o.Vertex != null && m_vxTable.ContainsKey(o.Vertex)) o.Vertex = PXVertex[m_vxTable[o.Vertex]];
					}
				}
			}

			// 表示枠
			Action<IPXNode> fixNode = (node) =>
			{
				for (int j = 0; j < node.Items.Count; j++)
				{
					if (node.Items[j].IsBone)
					{
						var b = node.Items[j].BoneItem;
						if (b.Bone != null && m_bxTable.ContainsKey(b.Bone)) b.Bone = PXBone[m_bxTable[b.Bone]];
					}
					else if (node.Items[j].IsMorph)
					{
						var m = node.Items[j].MorphItem;
						if (m.Morph != null && m_mxTable.ContainsKey(m.Morph)) m.Morph = PXMorph[m_mxTable[m.Morph]];
					}
				}
			};
			fixNode(PXRootNode);
			fixNode(PXExpressionNode);
			// The root and expression nodes are kept apart from the list of ordinary nodes, so all
			// three are fixed.
			for (int i = 0; i < PXNode.Count; i++) fixNode(PXNode[i]);

			// 剛体
			for (int i = 0; i < PXBody.Count; i++)
			{
				var b = PXBody[i];
				if (b.Bone != null && m_bxTable.ContainsKey(b.Bone)) b.Bone = PXBone[m_bxTable[b.Bone]];
			}

			// 関節
			for (int i = 0; i < PXJoint.Count; i++)
			{
				var j = PXJoint[i];
				// Joints refer to bodies, so they use the body table; bodies were remapped to
				// their bones just above.
				if (j.BodyA != null && m_bdxTable.ContainsKey(j.BodyA)) j.BodyA = PXBody[m_bdxTable[j.BodyA]];
				if (j.BodyB != null && m_bdxTable.ContainsKey(j.BodyB)) j.BodyB = PXBody[m_bdxTable[j.BodyB]];
			}

			// ソフトボディ
			for (int i = 0; i < PXSoftBody.Count; i++)
			{
				var sb = PXSoftBody[i];
				if (sb.Material != null && m_mtxTable.ContainsKey(sb.Material)) sb.Material = PXMaterial[m_mtxTable[sb.Material]];
				for (int j = 0; j < sb.Anchors.Count; j++)
				{
					var a = sb.Anchors[j];
					if (a.Body != null && m_bdxTable.ContainsKey(a.Body)) a.Body = PXBody[m_bdxTable[a.Body]];
					if (a.Vertex != null && m_vxTable.ContainsKey(a.Vertex)) a.Vertex = PXVertex[m_vxTable[a.Vertex]];
				}
				for (int j = 0; j < sb.Pins.Count; j++)
				{
					var p = sb.Pins[j];
					// A pin is the vertex itself, not a wrapper around it, so the list slot is
					// replaced instead of a property.
					if (p != null && m_vxTable.ContainsKey(p)) sb.Pins[j] = PXVertex[m_vxTable[p]];
				}
			}

			// Swaps the source-based tables for ones that index this clone's own objects, which
			// later calls to ConvertToBase and Normalize expect.
			CreateRefIndexTable();
		}

		/// <summary>
		/// Rebuilds every PX object from the base lists in two passes: first one wrapper per base
		/// item, in base order, then a pass that lets each wrapper resolve its index references
		/// against the full lists. The order matters because an item can refer to one later in its
		/// list, such as a bone whose parent comes after it.
		/// </summary>
		public void UpdateFromBase()
		{
			// ヘッダ
			PXHeader = new PXHeader(base.Header);
			PXModelInfo = new PXModelInfo(base.ModelInfo);

			// 頂点
			PXVertex.Clear();
			PXVertex.Capacity = base.VertexList.Count;
			for (int i = 0; i < base.VertexList.Count; i++) PXVertex.Add(new PXVertex(base.VertexList[i]));

			// 材質
			PXMaterial.Clear();
			PXMaterial.Capacity = base.MaterialList.Count;
			for (int i = 0; i < base.MaterialList.Count; i++) PXMaterial.Add(new PXMaterial(base.MaterialList[i]));

			// ボーン
			PXBone.Clear();
			PXBone.Capacity = base.BoneList.Count;
			for (int i = 0; i < base.BoneList.Count; i++) PXBone.Add(new PXBone(base.BoneList[i]));

			// モーフ
			PXMorph.Clear();
			PXMorph.Capacity = base.MorphList.Count;
			for (int i = 0; i < base.MorphList.Count; i++) PXMorph.Add(new PXMorph(base.MorphList[i]));

			// 表示枠
			PXRootNode = new PXNode(base.RootNode);
			PXExpressionNode = new PXNode(base.ExpNode);
			PXNode.Clear();
			PXNode.Capacity = base.NodeList.Count - 1;
			for (int i = 0; i < base.NodeList.Count; i++)
			{
				// Nodes flagged SystemNode are left out here because they are already wrapped as
				// PXRootNode and PXExpressionNode above.
				if (!base.NodeList[i].SystemNode) PXNode.Add(new PXNode(base.NodeList[i]));
			}

			// 剛体
			PXBody.Clear();
			PXBody.Capacity = base.BodyList.Count;
			for (int i = 0; i < base.BodyList.Count; i++) PXBody.Add(new PXBody(base.BodyList[i]));

			// 関節
			PXJoint.Clear();
			PXJoint.Capacity = base.JointList.Count;
			for (int i = 0; i < base.JointList.Count; i++) PXJoint.Add(new PXJoint(base.JointList[i]));

			// ソフトボディ
			PXSoftBody.Clear();
			PXSoftBody.Capacity = base.SoftBodyList.Count;
			for (int i = 0; i < base.SoftBodyList.Count; i++) PXSoftBody.Add(new PXSoftBody(base.SoftBodyList[i]));

			// 参照を修正する
			for (int i = 0; i < PXVertex.Count; i++) (PXVertex[i] as PXVertex).UpdateFromBase(this);
			for (int i = 0; i < PXMaterial.Count; i++) (PXMaterial[i] as PXMaterial).UpdateFromBase();
			for (int i = 0; i < PXBone.Count; i++) (PXBone[i] as PXBone).UpdateFromBase(this);
			for (int i = 0; i < PXMorph.Count; i++) (PXMorph[i] as PXMorph).UpdateFromBase(this);
			PXRootNode.UpdateFromBase(this);
			PXExpressionNode.UpdateFromBase(this);
			for (int i = 0; i < PXNode.Count; i++) (PXNode[i] as PXNode).UpdateFromBase(this);
			for (int i = 0; i < PXBody.Count; i++) (PXBody[i] as PXBody).UpdateFromBase(this);
			for (int i = 0; i < PXJoint.Count; i++) (PXJoint[i] as PXJoint).UpdateFromBase(this);
			for (int i = 0; i < PXSoftBody.Count; i++) (PXSoftBody[i] as PXSoftBody).UpdateFromBase(this);

			// FaceList is one flat array of vertex indices with the materials' faces in material
			// order; each material takes FaceCount / 3 triangles from the running start. With
			// FaceCount values 6 and 3, the first material uses entries 0 to 5 as two faces and
			// the second uses entries 6 to 8 as one.
			int start = 0;
			for (int i = 0; i < PXMaterial.Count; i++)
			{
				var mat = PXMaterial[i] as PXMaterial;
				int count = mat.FaceCount / 3;
				mat.PXFaces.Clear();
				mat.PXFaces.Capacity = count;
				for (int j = 0; j < count; j++)
				{
					IPXFace f = new PXFace();
					f.Vertex1 = PXVertex[base.FaceList[start++]];
					f.Vertex2 = PXVertex[base.FaceList[start++]];
					f.Vertex3 = PXVertex[base.FaceList[start++]];
					mat.PXFaces.Add(f);
				}
			}
		}

		/// <summary>
		/// Writes PX data back into the base lists. update picks one section or All, and ix lists
		/// indices into that section's list; ix set to a single -1 means every item. Sections
		/// handled item by item convert only the listed indices in place, while All or -1 rebuilds
		/// the whole base list.
		/// </summary>
		public void ConvertToBase(PmxUpdateObject update, int[] ix = null, bool normalize = false)
		{
			if (update == PmxUpdateObject.None) return;
			// Any update other than All needs a non-empty ix, including sections such as Header
			// and ModelInfo that never read it.
			if (update != PmxUpdateObject.All && (ix == null || ix.Length == 0)) return;

			// テーブルが最新なこと
			CreateRefIndexTable();

			// 正規化
			if (normalize)
			{
				// Normalize can delete morphs and their references, so the tables are built again
				// afterwards so that indices match the trimmed lists.
				Normalize(false, update);
				CreateRefIndexTable();
			}

			// 全部？
			bool all = false;
			// For example, ix = { -1 } with update Bone sets all, and ix is then replaced by
			// 0..PXBone.Count-1 in the bone section.
			if (ix != null && ix.Length == 1 && ix[0] == -1) all = true;
			if (update == PmxUpdateObject.All) all = true;

			// ヘッダ
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Header)
				base.Header.FromHeader(PXHeader);

			// モデル情報
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.ModelInfo)
			{
				base.ModelInfo.ModelName = PXModelInfo.ModelName;
				base.ModelInfo.ModelNameE = PXModelInfo.ModelNameE;
				base.ModelInfo.Comment = PXModelInfo.Comment;
				base.ModelInfo.CommentE = PXModelInfo.CommentE;
			}

			// 頂点
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Vertex)
			{
				// Each wrapper first turns its references into indices through the tables, then
				// the base item is created or updated from it.
				if (all) ix = Enumerable.Range(0, PXVertex.Count).ToArray();
				for (int i = 0; i < ix.Length; i++)
					(PXVertex[ix[i]] as PXVertex).ConvertToBase(m_bxTable);

				if (all)
				{
					base.VertexList.Clear();
					base.VertexList.Capacity = PXVertex.Count;
					for (int i = 0; i < PXVertex.Count; i++)
						base.VertexList.Add(new PmxVertex(PXVertex[i] as PXVertex));
				}
				else
				{
					// The partial path writes into existing base slots, so each index in ix must
					// already exist in the base list; no items are added or removed.
					for (int i = 0; i < ix.Length; i++)
						base.VertexList[ix[i]].FromPmxVertex(PXVertex[ix[i]] as PXVertex);
				}
			}

			// 面
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Face)
			{
				// Faces are always rebuilt in full, whatever ix holds, and each material's
				// FaceCount is rewritten to match.
				base.FaceList.Clear();
				for (int i = 0; i < PXMaterial.Count; i++)
				{
					var mat = PXMaterial[i] as PXMaterial;
					int count = 0;
					foreach (var f in mat.PXFaces)
					{
						// A face with any corner whose vertex is not in this model is left out
						// whole, and FaceCount counts only what was written, so it stays a
						// multiple of 3.
						if (m_vxTable.ContainsKey(f.Vertex1) && m_vxTable.ContainsKey(f.Vertex2) && m_vxTable.ContainsKey(f.Vertex3))
						{
							base.FaceList.Add(m_vxTable[f.Vertex1]);
							base.FaceList.Add(m_vxTable[f.Vertex2]);
							base.FaceList.Add(m_vxTable[f.Vertex3]);
							count += 3;
						}
					}
					// Only faces that were written are counted; a material whose faces were all
					// skipped gets 0.
					mat.FaceCount = count;
				}
			}

			// 材質
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Material)
			{
				if (all) ix = Enumerable.Range(0, PXMaterial.Count).ToArray();
				for (int i = 0; i < ix.Length; i++)
					(PXMaterial[ix[i]] as PXMaterial).ConvertToBase();

				if (all)
				{
					base.MaterialList.Clear();
					base.MaterialList.Capacity = PXMaterial.Count;
					for (int i = 0; i < PXMaterial.Count; i++)
						base.MaterialList.Add(new PmxMaterial(PXMaterial[i] as PXMaterial, false));
				}
				else
				{
					for (int i = 0; i < ix.Length; i++)
						base.MaterialList[ix[i]].FromPmxMaterial(PXMaterial[ix[i]] as PXMaterial, false);
				}
			}

			// ボーン
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Bone)
			{
				if (all) ix = Enumerable.Range(0, PXBone.Count).ToArray();
				for (int i = 0; i < ix.Length; i++)
					(PXBone[ix[i]] as PXBone).ConvertToBase(m_bxTable);

				if (all)
				{
					base.BoneList.Clear();
					base.BoneList.Capacity = PXBone.Count;
					for (int i = 0; i < PXBone.Count; i++)
						base.BoneList.Add(new PmxBone(PXBone[i] as PXBone, false));
				}
				else
				{
					for (int i = 0; i < ix.Length; i++)
						base.BoneList[ix[i]].FromPmxBone(PXBone[ix[i]] as PXBone, false);
				}
			}

			// モーフ
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Morph)
			{
				if (all) ix = Enumerable.Range(0, PXMorph.Count).ToArray();
				for (int i = 0; i < ix.Length; i++)
					(PXMorph[ix[i]] as PXMorph).ConvertToBase(m_vxTable, m_bxTable, m_mxTable, m_bdxTable, m_mtxTable);

				if (all)
				{
					base.MorphList.Clear();
					base.MorphList.Capacity = PXMorph.Count;
					for (int i = 0; i < PXMorph.Count; i++)
						base.MorphList.Add(new PmxMorph(PXMorph[i] as PXMorph, false));
				}
				else
				{
					for (int i = 0; i < ix.Length; i++)
						base.MorphList[ix[i]].FromPmxMorph(PXMorph[ix[i]] as PXMorph, false);
				}
			}

			// 表示枠
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Nodes)
			{
				// Nodes are always rebuilt in full as well; ix is not used for them.
				if (PXRootNode != null) PXRootNode.ConvertToBase(m_bxTable, m_mxTable);
				if (PXExpressionNode != null) PXExpressionNode.ConvertToBase(m_bxTable, m_mxTable);
				for (int i = 0; i < PXNode.Count; i++) (PXNode[i] as PXNode).ConvertToBase(m_bxTable, m_mxTable);

				base.NodeList.Clear();
				base.NodeList.Capacity = PXNode.Count + 2;
				// If either system node is missing, the base creates its own default pair in place
				// of both.
				if (PXRootNode == null || PXExpressionNode == null)
				{
					base.InitializeSystemNode();
				}
				else
				{
					// The root and expression nodes always take slots 0 and 1, with their names
					// and SystemNode flags set here, and ordinary nodes follow from slot 2.
					base.NodeList.Add(new PmxNode(PXRootNode, false));
					base.NodeList.Add(new PmxNode(PXExpressionNode, false));
					base.NodeList[0].Name = "Root";
					base.NodeList[0].SystemNode = true;
					base.NodeList[1].Name = "表情";
					base.NodeList[1].SystemNode = true;
					base.UpdateSystemNode();
				}

				for (int i = 0; i < PXNode.Count; i++)
					base.NodeList.Add(new PmxNode(PXNode[i] as PXNode, false));
			}

			// 剛体
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Body)
			{
				if (all) ix = Enumerable.Range(0, PXBody.Count).ToArray();
				for (int i = 0; i < ix.Length; i++)
					(PXBody[ix[i]] as PXBody).ConvertToBase(m_bxTable);

				if (all)
				{
					base.BodyList.Clear();
					base.BodyList.Capacity = PXBody.Count;
					for (int i = 0; i < PXBody.Count; i++)
						base.BodyList.Add(new PmxBody(PXBody[i] as PXBody, false));
				}
				else
				{
					for (int i = 0; i < ix.Length; i++)
						base.BodyList[ix[i]].FromPmxBody(PXBody[ix[i]] as PXBody, false);
				}
			}

			// 関節
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Joint)
			{
				if (all) ix = Enumerable.Range(0, PXJoint.Count).ToArray();
				for (int i = 0; i < ix.Length; i++)
					(PXJoint[ix[i]] as PXJoint).ConvertToBase(m_bdxTable);

				if (all)
				{
					base.JointList.Clear();
					base.JointList.Capacity = PXJoint.Count;
					for (int i = 0; i < PXJoint.Count; i++)
						base.JointList.Add(new PmxJoint(PXJoint[i] as PXJoint, false));
				}
				else
				{
					for (int i = 0; i < ix.Length; i++)
						base.JointList[ix[i]].FromPmxJoint(PXJoint[ix[i]] as PXJoint, false);
				}
			}

			// ソフトボディ
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.SoftBody)
			{
				if (all) ix = Enumerable.Range(0, PXSoftBody.Count).ToArray();
				// Soft bodies resolve vertices, materials and bodies, so they get all three
				// tables.
				for (int i = 0; i < ix.Length; i++)
					(PXSoftBody[ix[i]] as PXSoftBody).ConvertToBase(m_vxTable, m_mtxTable, m_bdxTable);

				if (all)
				{
					base.SoftBodyList.Clear();
					base.SoftBodyList.Capacity = PXSoftBody.Count;
					for (int i = 0; i < PXSoftBody.Count; i++)
						base.SoftBodyList.Add(new PmxSoftBody(PXSoftBody[i] as PXSoftBody, false));
				}
				else
				{
					for (int i = 0; i < ix.Length; i++)
						base.SoftBodyList[ix[i]].FromPmxSoftBody(PXSoftBody[ix[i]] as PXSoftBody, false);
				}
			}
		}

		/// <summary>
		/// Must run after any change to the PX lists and before any lookup, or an index can point
		/// at the wrong item.
		/// </summary>
		public void CreateRefIndexTable()
		{
			m_vxTable = CP.ListToTable<IPXVertex>(PXVertex);
			m_mtxTable = CP.ListToTable<IPXMaterial>(PXMaterial);
			m_bxTable = CP.ListToTable<IPXBone>(PXBone);
			m_mxTable = CP.ListToTable<IPXMorph>(PXMorph);
			m_bdxTable = CP.ListToTable<IPXBody>(PXBody);
		}

		/// <summary>
		/// Each public list has an explicit IPXPmx twin that returns the same instance, so edits
		/// made through the interface change these lists directly. The setters are private; from
		/// outside, only the list contents can change.
		/// </summary>
		public PXHeader PXHeader { get; private set; }
		IPXHeader IPXPmx.Header { get { return PXHeader; } }

		public PXModelInfo PXModelInfo { get; private set; }
		IPXModelInfo IPXPmx.ModelInfo { get { return PXModelInfo; } }

		public List<IPXVertex> PXVertex { get; private set; }
		IList<IPXVertex> IPXPmx.Vertex { get { return PXVertex; } }

		public List<IPXMaterial> PXMaterial { get; private set; }
		IList<IPXMaterial> IPXPmx.Material { get { return PXMaterial; } }

		public List<IPXBone> PXBone { get; private set; }
		IList<IPXBone> IPXPmx.Bone { get { return PXBone; } }

		public List<IPXMorph> PXMorph { get; private set; }
		IList<IPXMorph> IPXPmx.Morph { get { return PXMorph; } }

		public PXNode PXRootNode { get; private set; }
		IPXNode IPXPmx.RootNode { get { return PXRootNode; } }
		public PXNode PXExpressionNode { get; private set; }
		IPXNode IPXPmx.ExpressionNode { get { return PXExpressionNode; } }
		public List<IPXNode> PXNode { get; private set; }
		IList<IPXNode> IPXPmx.Node { get { return PXNode; } }

		public List<IPXBody> PXBody { get; private set; }
		IList<IPXBody> IPXPmx.Body { get { return PXBody; } }

		public List<IPXJoint> PXJoint { get; private set; }
		IList<IPXJoint> IPXPmx.Joint { get { return PXJoint; } }

		public List<IPXSoftBody> PXSoftBody { get; private set; }
		IList<IPXSoftBody> IPXPmx.SoftBody { get { return PXSoftBody; } }

		/// <summary>
		/// Drops references to objects that are not in this model, limited to the sections that
		/// update touches. It removes faces, IK links, morph offsets, display items and pins, and
		/// it also removes any morph that becomes empty. Vertices, bones and bodies are never
		/// removed here, so their tables stay valid throughout.
		/// </summary>
		private void Normalize(bool createTable, PmxUpdateObject update)
		{
			if (update == PmxUpdateObject.None) return;
			if (createTable) CreateRefIndexTable();

			// 材質 (参照不正な面を削除)
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Vertex || update == PmxUpdateObject.Face)
			{
				for (int i = 0; i < PXMaterial.Count; i++)
				{
					var mat = PXMaterial[i];

					// Walking backward lets RemoveAt run without shifting the indices still to be
					// visited.
					for (int j = mat.Faces.Count - 1; j >= 0; j--)
					{
						var f = mat.Faces[j];
						if (f.Vertex1 == null || f.Vertex2 == null || f.Vertex3 == null ||
							!m_vxTable.ContainsKey(f.Vertex1) || !m_vxTable.ContainsKey(f.Vertex2) || !m_vxTable.ContainsKey(f.Vertex3))
							mat.Faces.RemoveAt(j);
					}
				}
			}

			// ボーン (IKの参照不正を削除、参照不正なIKならIKをやめる)
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Bone)
			{
				for (int i = PXBone.Count - 1; i >= 0; i--)
				{
					var bone = PXBone[i];
					if (bone.IsIK)
					{
						// An IK bone whose target is missing or outside the model loses its IK
						// flag; its links are left as they are and not checked.
						if (bone.IK.Target == null || !m_bxTable.ContainsKey(bone.IK.Target))
						{
							bone.IsIK = false;
							continue;
						}
						for (int j = bone.IK.Links.Count - 1; j >= 0; j--)
						{
							// A link with no bone, or a bone not in this model, is removed.
							if (bone.IK.Links[j].Bone == null || !m_bxTable.ContainsKey(bone.IK.Links[j].Bone))
								bone.IK.Links.RemoveAt(j);
						}
					}
				}
			}

			// モーフ (オフセットを所有していない or 不正なオフセットを削除)
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Morph || update == PmxUpdateObject.Bone ||
				update == PmxUpdateObject.Vertex)
			{
				// Indices of emptied morphs are collected first and deleted only after the scan,
				// so the loop's own index stays valid. Material morphs are not checked.
				var removeIndices = new List<int>();
				for (int i = 0; i < PXMorph.Count; i++)
				{
					var m = PXMorph[i];

					if (m.IsGroup)
					{
						// A morph that is empty before the scan is kept; only a morph emptied by
						// this pass is removed.
						if (m.Offsets.Count <= 0) continue;
						for (int j = m.Offsets.Count - 1; j >= 0; j--)
						{
							var o = m.Offsets[j] as IPXGroupMorphOffset;
							if (o != null)
							{
								if (o.Morph == null || !m_mxTable.ContainsKey(o.Morph))
									m.Offsets.RemoveAt(j);
							}
						}
						if (m.Offsets.Count <= 0) removeIndices.Add(i);
					}
					else if (m.IsVertex)
					{
						if (m.Offsets.Count <= 0) continue;
						for (int j = m.Offsets.Count - 1; j >= 0; j--)
						{
							var o = m.Offsets[j] as IPXVertexMorphOffset;
							if (o != null)
							{
								if (o.Vertex == null || !m_vxTable.ContainsKey(o.Vertex))
									m.Offsets.RemoveAt(j);
							}
						}
						if (m.Offsets.Count <= 0) removeIndices.Add(i);
					}
					else if (m.IsBone)
					{
						if (m.Offsets.Count <= 0) continue;
						for (int j = m.Offsets.Count - 1; j >= 0; j--)
						{
							var o = m.Offsets[j] as IPXBoneMorphOffset;
							if (o != null)
							{
								if (o.Bone == null || !m_bxTable.ContainsKey(o.Bone))
									m.Offsets.RemoveAt(j);
							}
						}
						if (m.Offsets.Count <= 0) removeIndices.Add(i);
					}
					else if (m.IsMaterial)
					{
					}
					else if (m.IsUV)
					{
						if (m.Offsets.Count <= 0) continue;
						for (int j = m.Offsets.Count - 1; j >= 0; j--)
						{
							var o = m.Offsets[j] as IPXUVMorphOffset;
							if (o != null)
							{
								if (o.Vertex == null || !m_vxTable.ContainsKey(o.Vertex))
									m.Offsets.RemoveAt(j);
							}
						}
						if (m.Offsets.Count <= 0) removeIndices.Add(i);
					}
				}
				if (removeIndices.Count > 0)
				{
					for (int i = removeIndices.Count - 1; i >= 0; i--)
						PXMorph.RemoveAt(removeIndices[i]);
					// The morph table must be rebuilt before the display node step below, which
					// looks up morphs, because removing morphs shifts every later index.
					m_mxTable = CP.ListToTable<IPXMorph>(PXMorph);
				}
			}

			// 表示枠 (参照不正な表示枠要素を削除)
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.Bone ||
				update == PmxUpdateObject.Morph || update == PmxUpdateObject.Nodes)
			{
				// An item that is neither a bone item nor a morph item is never removed.
				Action<IPXNode> removeInvalid = (node) =>
				{
					for (int i = node.Items.Count - 1; i >= 0; i--)
					{
						var n = node.Items[i];
						bool rem = false;
						if (n.IsBone)
						{
							if (n.BoneItem.Bone == null || !m_bxTable.ContainsKey(n.BoneItem.Bone)) rem = true;
						}
						else if (n.IsMorph)
						{
							if (n.MorphItem.Morph == null || !m_mxTable.ContainsKey(n.MorphItem.Morph)) rem = true;
						}
						if (rem) node.Items.RemoveAt(i);
					}
				};
				if (PXRootNode != null) removeInvalid(PXRootNode);
				if (PXExpressionNode != null) removeInvalid(PXExpressionNode);
				for (int i = 0; i < PXNode.Count; i++) removeInvalid(PXNode[i]);
			}

			// ソフトボディ(参照不正なピンを削除)
			if (update == PmxUpdateObject.All || update == PmxUpdateObject.SoftBody)
			{
				// Only pins are checked; soft body anchors and materials are left unchanged.
				for (int i = PXSoftBody.Count - 1; i >= 0; i--)
				{
					var sb = PXSoftBody[i];
					for (int j = sb.Pins.Count - 1; j >= 0; j--)
					{
						if (sb.Pins[j] == null || !m_vxTable.ContainsKey(sb.Pins[j]))
							sb.Pins.RemoveAt(j);
					}
				}
			}
		}
		/// <summary>
		/// The interface version always rebuilds the tables and checks every section.
		/// </summary>
		void IPXPmx.Normalize()
		{
			Normalize(true, PmxUpdateObject.All);
		}

		public IPXPrimitiveBuilder Primitive { get; private set; }


		/// <summary>
		/// Resets the base model and then refreshes the PX lists from it, so the two views stay in
		/// step.
		/// </summary>
		void IPXPmx.Clear()
		{
			base.Initialize();
			UpdateFromBase();
		}

		string IPXPmx.FilePath
		{
			get { return base.FilePath; }
			set { base.FilePath = value; }
		}

		/// <summary>
		/// The base parses the file, then the PX lists are rebuilt from it; PX objects held before
		/// the call are no longer part of the model.
		/// </summary>
		void IPXPmx.FromFile(string path)
		{
			base.FromFile(path);
			UpdateFromBase();
		}

		/// <summary>
		/// Converts the whole model without normalizing, so faces whose corners are outside the
		/// model are still dropped, but other invalid references reach the base unchanged.
		/// </summary>
		void IPXPmx.ToFile(string path)
		{
			ConvertToBase(PmxUpdateObject.All, null, false);
			base.ToFile(path);
		}

		/// <summary>
		/// Same sequence as FromFile, reading from a stream instead of a path.
		/// </summary>
		void IPXPmx.FromStream(Stream s)
		{
			FromStreamEx(s, null);
			UpdateFromBase();
		}

		void IPXPmx.ToStream(Stream s)
		{
			ConvertToBase(PmxUpdateObject.All, null, false);
			ToStreamEx(s, null);
		}

		/// <summary>
		/// Both Clone methods use the copy constructor, so the copy shares no PX objects with this
		/// model.
		/// </summary>
		object ICloneable.Clone()
		{
			return new PXPmx(this);
		}
		public PXPmx Clone()
		{
			return new PXPmx(this);
		}
	}
}
