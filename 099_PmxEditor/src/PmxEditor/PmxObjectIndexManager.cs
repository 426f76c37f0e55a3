/*
 * Keeps paired lookup tables between list positions and objects for the vertices, materials,
 * bones, morphs, bodies and skeleton anchors of a PmxS model. It uses them to keep each
 * cross-reference's integer index and its object reference field in step. CreateTable_IxToRef
 * fills the tables from the current order of the model's lists. UpdateRef then walks every linking
 * field and sets the object reference from the stored index. UpdateIndex goes the other way and
 * rewrites each index from the object reference. The tables are a snapshot of list order at the
 * last CreateTable_IxToRef call, so UpdateRef needs tables matching the order the indices were
 * written for, and UpdateIndex writes positions within that snapshot; the ObjectType argument
 * limits each pass to one kind of target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;

namespace PmxEditor
{
	/// <summary>
	/// PmxS配下のオブジェクトの参照情報をまとめて持つクラス
	/// </summary>
	class PmxObjectIndexManager
	{
		/// <summary>
		/// 添え字 : 参照オブジェクト
		/// </summary>
		public Dictionary<int, PmxVertex> IxVertexTable { get; private set; }

		/// <summary>
		/// 参照オブジェクト : 添え字
		/// </summary>
		public Dictionary<PmxVertex, int> VertexIxTable { get; private set; }

		/// <summary>
		/// 添え字 : 参照オブジェクト
		/// </summary>
		public Dictionary<int, PmxMaterial> IxMaterialTable { get; private set; }

		/// <summary>
		/// 参照オブジェクト : 添え字
		/// </summary>
		public Dictionary<PmxMaterial, int> MaterialIxTable { get; private set; }

		/// <summary>
		/// 添え字 : 参照オブジェクト
		/// </summary>
		public Dictionary<int, PmxBone> IxBoneTable { get; private set; }

		/// <summary>
		/// 参照オブジェクト : 添え字
		/// </summary>
		public Dictionary<PmxBone, int> BoneIxTable { get; private set; }

		/// <summary>
		/// 添え字 : 参照オブジェクト
		/// </summary>
		public Dictionary<int, PmxMorph> IxMorphTable { get; private set; }

		/// <summary>
		/// 参照オブジェクト : 添え字
		/// </summary>
		public Dictionary<PmxMorph, int> MorphIxTable { get; private set; }

		/// <summary>
		/// 添え字 : 参照オブジェクト
		/// </summary>
		public Dictionary<int, PmxBody> IxBodyTable { get; private set; }

		/// <summary>
		/// 参照オブジェクト : 添え字
		/// </summary>
		public Dictionary<PmxBody, int> BodyIxTable{ get; private set; }

		/// <summary>
		/// 添え字 : 参照オブジェクト
		/// </summary>
		public Dictionary<int, Anchor> IxAnchorTable { get; private set; }

		/// <summary>
		/// 参照オブジェクト : 添え字
		/// </summary>
		public Dictionary<Anchor, int> AnchorIxTable { get; private set; }
		
		/// <summary>
		/// コンストラクタ
		/// 
		/// 各テーブルは容量ゼロで格納される
		/// </summary>
		public PmxObjectIndexManager()
		{
			// Every table starts empty rather than null, so the properties are always usable. On a
			// manager built this way ContainsKey is always false, so UpdateRef would unlink every
			// resolvable reference (null reference, index -1).
			this.IxVertexTable = new Dictionary<int, PmxVertex>(0);
			this.VertexIxTable = new Dictionary<PmxVertex, int>(0);
			this.IxMaterialTable = new Dictionary<int, PmxMaterial>(0);
			this.MaterialIxTable = new Dictionary<PmxMaterial, int>(0);
			this.IxBoneTable = new Dictionary<int, PmxBone>(0);
			this.BoneIxTable = new Dictionary<PmxBone, int>(0);
			this.IxMorphTable = new Dictionary<int, PmxMorph>(0);
			this.MorphIxTable = new Dictionary<PmxMorph, int>(0);
			this.IxBodyTable = new Dictionary<int, PmxBody>(0);
			this.BodyIxTable = new Dictionary<PmxBody, int>(0);
			this.IxAnchorTable = new Dictionary<int, Anchor>(0);
			this.AnchorIxTable = new Dictionary<Anchor, int>(0);
		}


		/// <summary>
		/// コンストラクタ
		/// 参照テーブルと参照先情報の初期化
		/// </summary>
		/// <param name="pmx">この添え字を参照するPmxSオブジェクト</param>
		/// <param name="obj">初期化対象</param>
		public PmxObjectIndexManager(PmxS pmx, ObjectType obj = ObjectType.All) : this()
		{
			// The tables must be built before UpdateRef runs, because UpdateRef only reads them;
			// with the order swapped it would resolve against the empty tables from this() and
			// clear every link.
			CreateTable_IxToRef(pmx, obj);
			UpdateRef(pmx, obj);
		}
		
		/// <summary>
		/// Empties the dictionaries in place, so callers holding these instances see them cleared;
		/// CreateTable_IxToRef instead swaps in new dictionary instances.
		/// </summary>
		public void ClearTable()
		{
			IxVertexTable.Clear();
			VertexIxTable.Clear();
			IxMaterialTable.Clear();
			MaterialIxTable.Clear();
			IxBoneTable.Clear();
			BoneIxTable.Clear();
			IxMorphTable.Clear();
			MorphIxTable.Clear();
			IxBodyTable.Clear();
			BodyIxTable.Clear();
			IxAnchorTable.Clear();
			AnchorIxTable.Clear();
		}

		/// <summary>
		/// 添え字から参照オブジェクトへのテーブルを作成
		/// 何度も使用する場合はこのテーブルを何処かに保管しておく
		/// </summary>
		/// <param name="pmx">テーブルの元データ</param>
		/// <param name="obj">作成対象</param>
		public void CreateTable_IxToRef(PmxS pmx, ObjectType obj = ObjectType.All)
		{
			// Only the pair for the selected kind is rebuilt; the other tables keep whatever they
			// held before. ObjectType.None matches no branch, so nothing is rebuilt.
			if (obj == ObjectType.All || obj == ObjectType.Vertex)
			{
				// New dictionaries sized to the list replace the old ones instead of being
				// cleared, so a reference obtained earlier still holds the previous snapshot.
				IxVertexTable = new Dictionary<int, PmxVertex>(pmx.VertexList.Count);
				VertexIxTable = new Dictionary<PmxVertex, int>(pmx.VertexList.Count);
				for (int i = 0; i < pmx.VertexList.Count; i++)
				{
					IxVertexTable.Add(i, pmx.VertexList[i]);
					// For VertexList [A, B, C] this gives IxVertexTable {0:A, 1:B, 2:C} and
					// VertexIxTable {A:0, B:1, C:2}. Add throws if the list yields the same key
					// twice, so one object may occupy only one position.
					VertexIxTable.Add(pmx.VertexList[i], i);
				}
			}

			if (obj == ObjectType.All || obj == ObjectType.Material)
			{
				IxMaterialTable = new Dictionary<int, PmxMaterial>(pmx.MaterialList.Count);
				MaterialIxTable = new Dictionary<PmxMaterial, int>(pmx.MaterialList.Count);
				for (int i = 0; i < pmx.MaterialList.Count; i++)
				{
					IxMaterialTable.Add(i, pmx.MaterialList[i]);
					MaterialIxTable.Add(pmx.MaterialList[i], i);
				}
			}

			if (obj == ObjectType.All || obj == ObjectType.Bone)
			{
				IxBoneTable = new Dictionary<int, PmxBone>(pmx.BoneList.Count);
				BoneIxTable = new Dictionary<PmxBone, int>(pmx.BoneList.Count);
				for (int i = 0; i < pmx.BoneList.Count; i++)
				{
					IxBoneTable.Add(i, pmx.BoneList[i]);
					BoneIxTable.Add(pmx.BoneList[i], i);
				}
			}

			if (obj == ObjectType.All || obj == ObjectType.Morph)
			{
				IxMorphTable = new Dictionary<int, PmxMorph>(pmx.MorphList.Count);
				MorphIxTable = new Dictionary<PmxMorph, int>(pmx.MorphList.Count);
				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					IxMorphTable.Add(i, pmx.MorphList[i]);
					MorphIxTable.Add(pmx.MorphList[i], i);
				}
			}

			if (obj == ObjectType.All || obj == ObjectType.Body)
			{
				IxBodyTable = new Dictionary<int, PmxBody>(pmx.BodyList.Count);
				BodyIxTable = new Dictionary<PmxBody, int>(pmx.BodyList.Count);
				for (int i = 0; i < pmx.BodyList.Count; i++)
				{
					IxBodyTable.Add(i, pmx.BodyList[i]);
					BodyIxTable.Add(pmx.BodyList[i], i);
				}
			}

			// Anchor tables are built only when a skeleton exists; without one they keep their
			// previous content.
			if (pmx.Skeleton != null)
			{
				if (obj == ObjectType.All || obj == ObjectType.Anchor)
				{
					IxAnchorTable = new Dictionary<int, Anchor>(pmx.Skeleton.AnchorManager.AnchorList.Count);
					AnchorIxTable = new Dictionary<Anchor, int>(pmx.Skeleton.AnchorManager.AnchorList.Count);
					for (int i = 0; i < pmx.Skeleton.AnchorManager.AnchorList.Count; i++)
					{
						IxAnchorTable.Add(i, pmx.Skeleton.AnchorManager.AnchorList[i]);
						AnchorIxTable.Add(pmx.Skeleton.AnchorManager.AnchorList[i], i);
					}
				}
			}
		}


		/// <summary>
		/// PmxS配下のRef変数のみ更新する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="obj">更新対象</param>
		public void UpdateRef(PmxS pmx, ObjectType obj = ObjectType.All)
		{
			#region Vertex
			// The vertex pass resolves every index that points into VertexList: vertex and UV
			// morph offsets, soft body anchors and pins, and skeleton anchor mask and except
			// lists.
			if (obj == ObjectType.All || obj == ObjectType.Vertex)
			{
				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					// A morph with no offsets has nothing to resolve and is skipped.
					if (morph.OffsetList.Count <= 0) continue;

					if (morph.IsVertex)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							// This relies on every offset of a morph flagged as a vertex morph
							// being a PmxVertexMorph, since the result of the cast is dereferenced
							// without a check.
							PmxVertexMorph off = morph.OffsetList[j] as PmxVertexMorph;
							// Any index outside 0..VertexList.Count-1 is not a key. Example: with
							// 3 vertices, index 5 resolves to nothing, so the reference becomes
							// null and the index is reset to -1, keeping index and reference
							// consistent.
							if (IxVertexTable.ContainsKey(off.Index))
							{
								off.RefVertex = IxVertexTable[off.Index];
							}
							else
							{
								off.RefVertex = null;
								off.Index = -1;
							}
						}
					}

					if (morph.IsUV)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							PmxUVMorph off = morph.OffsetList[j] as PmxUVMorph;
							// Same rule as for vertex morph offsets: a missing vertex clears the
							// reference and sets the index to -1.
							if (IxVertexTable.ContainsKey(off.Index))
							{
								off.RefVertex = IxVertexTable[off.Index];
							}
							else
							{
								off.RefVertex = null;
								off.Index = -1;
							}
						}
					}
				}

				// Soft body anchors and pins reference vertices by index too. Here an unresolved
				// index only nulls the reference and keeps the stored Vertex value, unlike the
				// morph offsets above.
				for (int i = 0; i < pmx.SoftBodyList.Count; i++)
				{
					PmxSoftBody softbody = pmx.SoftBodyList[i];

					for (int j = 0; j < softbody.BodyAnchorList.Count; j++)
					{
						PmxSoftBody.BodyAnchor anchor = softbody.BodyAnchorList[j];
						if (IxVertexTable.ContainsKey(anchor.Vertex))
						{
							anchor.RefVertex = IxVertexTable[anchor.Vertex];
						}
						else
						{
							anchor.RefVertex = null;
						}
					}

					for (int j = 0; j < softbody.VertexPinList.Count; j++)
					{
						PmxSoftBody.VertexPin pin = softbody.VertexPinList[j];
						if (IxVertexTable.ContainsKey(pin.Vertex))
						{
							pin.RefVertex = IxVertexTable[pin.Vertex];
						}
						else
						{
							pin.RefVertex = null;
						}
					}
				}

				#region Skeleton
				if (pmx.Skeleton != null)
				{
					List<Anchor> list = pmx.Skeleton.AnchorManager.AnchorList;
					for (int i = 0; i < list.Count; i++)
					{
						Anchor anchor = list[i];
						
						// The reference list is rebuilt from scratch on every call. Indices that
						// are not in the table are dropped without a placeholder, so the list can
						// be shorter than MaskVertexList. Example: MaskVertexList [0, 7] with 3
						// vertices gives a single-entry list holding vertex 0.
						anchor.RefMaskVertexList = new List<PmxVertex>(anchor.MaskVertexList.Count);
						for (int j = 0; j < anchor.MaskVertexList.Count; j++)
						{
							if (IxVertexTable.ContainsKey(anchor.MaskVertexList[j]))
							{
								anchor.RefMaskVertexList.Add(IxVertexTable[anchor.MaskVertexList[j]]);
							}
						}

						// Except vertices follow the same rebuild-and-drop rule as the mask
						// vertices.
						anchor.RefExceptVertexList = new List<PmxVertex>(anchor.ExceptVertexList.Count);
						for (int j = 0; j < anchor.ExceptVertexList.Count; j++)
						{
							if (IxVertexTable.ContainsKey(anchor.ExceptVertexList[j]))
							{
								anchor.RefExceptVertexList.Add(IxVertexTable[anchor.ExceptVertexList[j]]);
							}
						}
					}
				}
				#endregion
			}
			#endregion

			#region Material
			// The material pass resolves material morph offsets, the soft body material and anchor
			// material masks.
			if (obj == ObjectType.All || obj == ObjectType.Material)
			{
				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					if (morph.OffsetList.Count <= 0) continue;

					if (morph.IsMaterial)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							PmxMaterialMorph off = morph.OffsetList[j] as PmxMaterialMorph;

							// The table lookup comes first. Table keys are only 0..Count-1, so an
							// index of -1 always falls through to the next branch.
							if (IxMaterialTable.ContainsKey(off.Index))
							{
								off.RefMaterial = IxMaterialTable[off.Index];
							}
							else if (off.Index == -1)
							{
								// For material morphs, index -1 means the offset applies to every
								// material, represented by the shared RefAllMaterial object rather
								// than by null.
								off.RefMaterial = PmxMaterialMorph.RefAllMaterial;
							}
							else
							{
								off.RefMaterial = null;
								// An unresolved material index is marked -2 so that it stays
								// distinguishable from -1, which means all materials.
								off.Index = -2;
							}
						}
					}
				}

				for (int i = 0; i < pmx.SoftBodyList.Count; i++)
				{
					PmxSoftBody softbody = pmx.SoftBodyList[i];

					// An unresolved soft body material nulls the reference but leaves the Material
					// index as stored.
					if (IxMaterialTable.ContainsKey(softbody.Material))
					{
						softbody.RefMaterial = IxMaterialTable[softbody.Material];
					}
					else
					{
						softbody.RefMaterial = null;
					}
				}

				#region Skeleton
				if (pmx.Skeleton != null)
				{
					List<Anchor> list = pmx.Skeleton.AnchorManager.AnchorList;
					for (int i = 0; i < list.Count; i++)
					{
						Anchor anchor = list[i];

						// Material masks are rebuilt the same way as the vertex masks: fresh list,
						// unknown indices dropped.
						anchor.RefMaskMaterialList = new List<PmxMaterial>(anchor.MaskMaterialList.Count);
						for (int j = 0; j < anchor.MaskMaterialList.Count; j++)
						{
							if (IxMaterialTable.ContainsKey(anchor.MaskMaterialList[j]))
							{
								anchor.RefMaskMaterialList.Add(IxMaterialTable[anchor.MaskMaterialList[j]]);
							}
						}

						anchor.RefExceptMaterialList = new List<PmxMaterial>(anchor.ExceptMaterialList.Count);
						for (int j = 0; j < anchor.ExceptMaterialList.Count; j++)
						{
							if (IxMaterialTable.ContainsKey(anchor.ExceptMaterialList[j]))
							{
								anchor.RefExceptMaterialList.Add(IxMaterialTable[anchor.ExceptMaterialList[j]]);
							}
						}
					}
				}
				#endregion
			}
			#endregion

			#region Bone
			// The bone pass resolves vertex weights, bone links (parent, tail, append parent, IK
			// target and IK links), bone morphs, bone display elements, rigid body bones and
			// anchor bones.
			if (obj == ObjectType.All || obj == ObjectType.Bone)
			{
				for (int i = 0; i < pmx.VertexList.Count; i++)
				{
					PmxVertex vertex = pmx.VertexList[i];
					// Every weight slot is processed, used or not. A slot holding -1 stays at -1
					// with a null reference.
					for (int j = 0; j < vertex.Weight.Length; j++)
					{
						if (IxBoneTable.ContainsKey(vertex.Weight[j].Bone))
						{
							vertex.Weight[j].RefBone = IxBoneTable[vertex.Weight[j].Bone];
						}
						else
						{
							vertex.Weight[j].RefBone = null;
							vertex.Weight[j].Bone = -1;
						}
					}
				}
				
				for (int i = 0; i < pmx.BoneList.Count; i++)
				{
					PmxBone bone = pmx.BoneList[i];

					// A parent of -1, or any index past the end of the bone list, yields no
					// parent, and the index is normalised to -1.
					if (IxBoneTable.ContainsKey(bone.Parent))
					{
						bone.RefParent = IxBoneTable[bone.Parent];
					}
					else
					{
						bone.RefParent = null;
						bone.Parent = -1;
					}

					if (IxBoneTable.ContainsKey(bone.To_Bone))
					{
						bone.RefTo_Bone = IxBoneTable[bone.To_Bone];
					}
					else
					{
						bone.RefTo_Bone = null;
						bone.To_Bone = -1;
					}

					if (IxBoneTable.ContainsKey(bone.AddParent))
					{
						bone.RefAddParent = IxBoneTable[bone.AddParent];
					}
					else
					{
						bone.RefAddParent = null;
						bone.AddParent = -1;
					}

					// IK is read for every bone, so each bone must carry a non-null IK object even
					// when it is not an IK bone; a target of -1 simply resolves to null.
					if (IxBoneTable.ContainsKey(bone.IK.Target))
					{
						bone.IK.RefTarget = IxBoneTable[bone.IK.Target];
					}
					else
					{
						bone.IK.RefTarget = null;
						bone.IK.Target = -1;
					}

					// Each IK link is resolved on its own; an unresolved link keeps its slot in
					// LinkList with a null bone and index -1.
					for (int j = 0; j < bone.IK.LinkList.Count; j++)
					{
						if (IxBoneTable.ContainsKey(bone.IK.LinkList[j].Bone))
						{
							bone.IK.LinkList[j].RefBone = IxBoneTable[bone.IK.LinkList[j].Bone];
						}
						else
						{
							bone.IK.LinkList[j].RefBone = null;
							bone.IK.LinkList[j].Bone = -1;
						}
					}
				}

				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					if (morph.OffsetList.Count <= 0) continue;

					if (morph.IsBone)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							// This relies on every offset of a bone morph being a PmxBoneMorph.
							PmxBoneMorph off = morph.OffsetList[j] as PmxBoneMorph;

							if (IxBoneTable.ContainsKey(off.Index))
							{
								off.RefBone = IxBoneTable[off.Index];
							}
							else
							{
								off.RefBone = null;
								off.Index = -1;
							}
						}
					}
				}

				for (int i = 0; i < pmx.NodeList.Count; i++)
				{
					PmxNode node = pmx.NodeList[i];

					for (int j = 0; j < node.ElementList.Count; j++)
					{
						PmxNode.NodeElement ele = node.ElementList[j];

						// Only bone entries of display nodes are resolved here; morph entries
						// share the same Index field and are handled in the morph pass.
						if (ele.ElementType == PmxNode.ElementType.Bone)
						{
							if (IxBoneTable.ContainsKey(ele.Index))
							{
								ele.RefBone = IxBoneTable[ele.Index];
							}
							else
							{
								ele.RefBone = null;
								ele.Index = -1;
							}
						}
					}
				}

				for (int i = 0; i < pmx.BodyList.Count; i++)
				{
					PmxBody body = pmx.BodyList[i];

					// A body whose bone index is out of range ends up unlinked, with Bone = -1.
					if (IxBoneTable.ContainsKey(body.Bone))
					{
						body.RefBone = IxBoneTable[body.Bone];
					}
					else
					{
						body.RefBone = null;
						body.Bone = -1;
					}
				}

				#region Skeleton
				if (pmx.Skeleton != null)
				{
					List<Anchor> list = pmx.Skeleton.AnchorManager.AnchorList;
					for (int i = 0; i < list.Count; i++)
					{
						Anchor anchor = list[i];
						// Unlike most links in this pass, an anchor whose bone cannot be resolved
						// keeps its Bone index; only the reference is nulled.
						if (IxBoneTable.ContainsKey(anchor.Bone))
						{
							anchor.RefBone = IxBoneTable[anchor.Bone];
						}
						else
						{
							anchor.RefBone = null;
						}
					}
				}
				#endregion
			}
			#endregion

			#region Morph
			// The morph pass resolves morph-to-morph links in group and flip morphs and the morph
			// entries of display nodes.
			if (obj == ObjectType.All || obj == ObjectType.Morph)
			{
				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					if (morph.OffsetList.Count <= 0) continue;

					// Group and flip morphs are both expected to hold PmxGroupMorph offsets, since
					// both use the same cast.
					if (morph.IsGroup || morph.IsFlip)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							PmxGroupMorph off = morph.OffsetList[j] as PmxGroupMorph;
							if (IxMorphTable.ContainsKey(off.Index))
							{
								off.RefMorph = IxMorphTable[off.Index];
							}
							else
							{
								off.RefMorph = null;
								off.Index = -1;
							}
						}
					}

				}

				for (int i = 0; i < pmx.NodeList.Count; i++)
				{
					PmxNode node = pmx.NodeList[i];

					for (int j = 0; j < node.ElementList.Count; j++)
					{
						PmxNode.NodeElement ele = node.ElementList[j];

						// Only morph entries are touched here, so bone entries resolved in the
						// bone pass are left as they are.
						if (ele.ElementType == PmxNode.ElementType.Morph)
						{
							if (IxMorphTable.ContainsKey(ele.Index))
							{
								ele.RefMorph = IxMorphTable[ele.Index];
							}
							else
							{
								ele.RefMorph = null;
								ele.Index = -1;
							}
						}
					}
				}
			}
			#endregion

			#region Body
			// The body pass resolves the two bodies of each joint, impulse morph offsets and soft
			// body anchor bodies.
			if (obj == ObjectType.All || obj == ObjectType.Body)
			{
				for (int i = 0; i < pmx.JointList.Count; i++)
				{
					PmxJoint joint = pmx.JointList[i];

					// Each joint end is resolved independently; a joint can end up with one body
					// linked and the other at -1.
					if (IxBodyTable.ContainsKey(joint.BodyA))
					{
						joint.RefBodyA = IxBodyTable[joint.BodyA];
					}
					else
					{
						joint.RefBodyA = null;
						joint.BodyA = -1;
					}

					if (IxBodyTable.ContainsKey(joint.BodyB))
					{
						joint.RefBodyB = IxBodyTable[joint.BodyB];
					}
					else
					{
						joint.RefBodyB = null;
						joint.BodyB = -1;
					}
				}

				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					if (morph.OffsetList.Count <= 0) continue;

					if (morph.IsImpulse)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							// This relies on every offset of an impulse morph being a
							// PmxImpulseMorph.
							PmxImpulseMorph off = morph.OffsetList[j] as PmxImpulseMorph;

							if (IxBodyTable.ContainsKey(off.Index))
							{
								off.RefBody = IxBodyTable[off.Index];
							}
							else
							{
								off.RefBody = null;
								off.Index = -1;
							}
						}
					}
				}

				for (int i = 0; i < pmx.SoftBodyList.Count; i++)
				{
					PmxSoftBody softbody = pmx.SoftBodyList[i];

					for (int j = 0; j < softbody.BodyAnchorList.Count; j++)
					{
						PmxSoftBody.BodyAnchor anchor = softbody.BodyAnchorList[j];
						// As with soft body vertices, an unresolved body nulls the reference but
						// leaves the Body index as stored.
						if (IxBodyTable.ContainsKey(anchor.Body))
						{
							anchor.RefBody = IxBodyTable[anchor.Body];
						}
						else
						{
							anchor.RefBody = null;
						}
					}
				}
			}
			#endregion

			// Anchor-to-anchor links run only with a skeleton present and only for All or Anchor.
			if (pmx.Skeleton != null)
			{
				if (obj == ObjectType.All || obj == ObjectType.Anchor)
				{
					List<Anchor> list = pmx.Skeleton.AnchorManager.AnchorList;
					for (int i = 0; i < list.Count; i++)
					{
						Anchor anchor = list[i];

						// Parent and mirror anchors that cannot be resolved get a null reference
						// while their stored indices are kept.
						if (IxAnchorTable.ContainsKey(anchor.ParentAnchor))
						{
							anchor.RefParentAnchor = IxAnchorTable[anchor.ParentAnchor];
						}
						else
						{
							anchor.RefParentAnchor = null;
						}

						if (IxAnchorTable.ContainsKey(anchor.MirrorAnchor))
						{
							anchor.RefMirrorAnchor = IxAnchorTable[anchor.MirrorAnchor];
						}
						else
						{
							anchor.RefMirrorAnchor = null;
						}
					}
				}
			}
		}


		/// <summary>
		/// PmxS配下のRef変数から添え字を更新する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="obj">添え字を更新するオブジェクト</param>
		public void UpdateIndex(PmxS pmx, ObjectType obj = ObjectType.All)
		{
			#region Vertex
			// The reverse direction: each object reference is looked up in VertexIxTable to get
			// its current position. Example: list [A, B, C], B deleted and tables rebuilt to {A:0,
			// C:1}; an offset referencing C gets index 1, and one still referencing B gets a null
			// reference and index -1.
			if (obj == ObjectType.All || obj == ObjectType.Vertex)
			{
				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					if (morph.OffsetList.Count <= 0) continue;

					if (morph.IsVertex)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							PmxVertexMorph off = morph.OffsetList[j] as PmxVertexMorph;
							// A null reference and a reference missing from the table are treated
							// alike: both end up unlinked with index -1.
							if (off.RefVertex != null && VertexIxTable.ContainsKey(off.RefVertex))
							{
								off.Index = VertexIxTable[off.RefVertex];
							}
							else
							{
								off.RefVertex = null;
								off.Index = -1;
							}
						}
					}

					if (morph.IsUV)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							PmxUVMorph off = morph.OffsetList[j] as PmxUVMorph;
							if (off.RefVertex != null && VertexIxTable.ContainsKey(off.RefVertex))
							{
								off.Index = VertexIxTable[off.RefVertex];
							}
							else
							{
								off.RefVertex = null;
								off.Index = -1;
							}
						}
					}
				}

				for (int i = 0; i < pmx.SoftBodyList.Count; i++)
				{
					PmxSoftBody softbody = pmx.SoftBodyList[i];

					for (int j = 0; j < softbody.BodyAnchorList.Count; j++)
					{
						PmxSoftBody.BodyAnchor anchor = softbody.BodyAnchorList[j];
						// Unlike UpdateRef, which keeps a soft body anchor's index when it cannot
						// be resolved, this pass resets the index to -1 as well.
						if (anchor.RefVertex != null && VertexIxTable.ContainsKey(anchor.RefVertex))
						{
							anchor.Vertex = VertexIxTable[anchor.RefVertex];
						}
						else
						{
							anchor.RefVertex = null;
							anchor.Vertex = -1;
						}
					}

					for (int j = 0; j < softbody.VertexPinList.Count; j++)
					{
						PmxSoftBody.VertexPin pin = softbody.VertexPinList[j];
						if (pin.RefVertex != null && VertexIxTable.ContainsKey(pin.RefVertex))
						{
							pin.Vertex = VertexIxTable[pin.RefVertex];
						}
						else
						{
							pin.RefVertex = null;
							pin.Vertex = -1;
						}
					}
				}

				#region Skeleton
				if (pmx.Skeleton != null)
				{
					List<Anchor> list = pmx.Skeleton.AnchorManager.AnchorList;
					for (int i = 0; i < list.Count; i++)
					{
						Anchor anchor = list[i];

						// If UpdateRef never built the reference list, the stored index list is
						// left untouched. Otherwise the index list is rebuilt entirely from the
						// references.
						if (anchor.RefMaskVertexList != null)
						{
							anchor.MaskVertexList.Clear();
							// Capacity is set after Clear because a capacity below the current
							// count would throw. References that are null or no longer in the
							// table are dropped, so the list can shrink.
							anchor.MaskVertexList.Capacity = anchor.RefMaskVertexList.Count;
							for (int j = 0; j < anchor.RefMaskVertexList.Count; j++)
							{
								if (anchor.RefMaskVertexList[j] != null && VertexIxTable.ContainsKey(anchor.RefMaskVertexList[j]))
								{
									anchor.MaskVertexList.Add(VertexIxTable[anchor.RefMaskVertexList[j]]);
								}
							}
						}

						// The except list is rebuilt under the same rule as the mask list.
						if (anchor.RefExceptVertexList != null)
						{
							anchor.ExceptVertexList.Clear();
							anchor.ExceptVertexList.Capacity = anchor.RefExceptVertexList.Count;
							for (int j = 0; j < anchor.RefExceptVertexList.Count; j++)
							{
								if (anchor.RefExceptVertexList[j] != null && VertexIxTable.ContainsKey(anchor.RefExceptVertexList[j]))
								{
									anchor.ExceptVertexList.Add(VertexIxTable[anchor.RefExceptVertexList[j]]);
								}
							}
						}
					}
				}
				#endregion
			}
			#endregion

			#region Material
			if (obj == ObjectType.All || obj == ObjectType.Material)
			{
				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					if (morph.OffsetList.Count <= 0) continue;

					if (morph.IsMaterial)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							PmxMaterialMorph off = morph.OffsetList[j] as PmxMaterialMorph;

							// A material found in the table gets its position. RefAllMaterial is
							// checked next, since it is not a list member, and maps back to -1.
							// Anything else is marked -2.
							if (off.RefMaterial != null && MaterialIxTable.ContainsKey(off.RefMaterial))
							{
								off.Index = MaterialIxTable[off.RefMaterial];
							}
							else if (off.RefMaterial != null && off.RefMaterial == PmxMaterialMorph.RefAllMaterial)
							{
								off.Index = -1;
							}
							else
							{
								off.RefMaterial = null;
								off.Index = -2;
							}
						}
					}
				}

				for (int i = 0; i < pmx.SoftBodyList.Count; i++)
				{
					PmxSoftBody softbody = pmx.SoftBodyList[i];

					if (softbody.RefMaterial != null && MaterialIxTable.ContainsKey(softbody.RefMaterial))
					{
						softbody.Material = MaterialIxTable[softbody.RefMaterial];
					}
					else
					{
						// A missing soft body material sets Material to -1 but leaves RefMaterial
						// untouched.
						softbody.Material = -1;
					}
				}

				#region Skeleton
				if (pmx.Skeleton != null)
				{
					List<Anchor> list = pmx.Skeleton.AnchorManager.AnchorList;
					for (int i = 0; i < list.Count; i++)
					{
						Anchor anchor = list[i];

						// Material masks are rebuilt from their reference lists, dropping entries
						// that are not in the current table; a null reference list leaves the
						// indices as they are.
						if (anchor.RefMaskMaterialList != null)
						{
							anchor.MaskMaterialList.Clear();
							anchor.MaskMaterialList.Capacity = anchor.RefMaskMaterialList.Count;
							for (int j = 0; j < anchor.RefMaskMaterialList.Count; j++)
							{
								if (anchor.RefMaskMaterialList[j] != null && MaterialIxTable.ContainsKey(anchor.RefMaskMaterialList[j]))
								{
									anchor.MaskMaterialList.Add(MaterialIxTable[anchor.RefMaskMaterialList[j]]);
								}
							}
						}

						if (anchor.RefExceptMaterialList != null)
						{
							anchor.ExceptMaterialList.Clear();
							anchor.ExceptMaterialList.Capacity = anchor.RefExceptMaterialList.Count;
							for (int j = 0; j < anchor.RefExceptMaterialList.Count; j++)
							{
								if (anchor.RefExceptMaterialList[j] != null && MaterialIxTable.ContainsKey(anchor.RefExceptMaterialList[j]))
								{
									anchor.ExceptMaterialList.Add(MaterialIxTable[anchor.RefExceptMaterialList[j]]);
								}
							}
						}
					}
				}
				#endregion
			}
			#endregion

			#region Bone
			// The bone pass mirrors the one in UpdateRef and writes current bone positions into
			// every bone-referencing index.
			if (obj == ObjectType.All || obj == ObjectType.Bone)
			{
				for (int i = 0; i < pmx.VertexList.Count; i++)
				{
					PmxVertex vertex = pmx.VertexList[i];
					for (int j = 0; j < vertex.Weight.Length; j++)
					{
						// A weight whose bone left the list is unlinked with index -1 rather than
						// keeping a stale position.
						if (vertex.Weight[j].RefBone != null && BoneIxTable.ContainsKey(vertex.Weight[j].RefBone))
						{
							vertex.Weight[j].Bone = BoneIxTable[vertex.Weight[j].RefBone];
						}
						else
						{
							vertex.Weight[j].RefBone = null;
							vertex.Weight[j].Bone = -1;
						}
					}
				}

				for (int i = 0; i < pmx.BoneList.Count; i++)
				{
					PmxBone bone = pmx.BoneList[i];

					// Each bone link is rewritten independently; a missing parent, tail, append
					// parent, IK target or link bone becomes -1 with a null reference.
					if (bone.RefParent != null && BoneIxTable.ContainsKey(bone.RefParent))
					{
						bone.Parent = BoneIxTable[bone.RefParent];
					}
					else
					{
						bone.RefParent = null;
						bone.Parent = -1;
					}

					if (bone.RefTo_Bone != null && BoneIxTable.ContainsKey(bone.RefTo_Bone))
					{
						bone.To_Bone = BoneIxTable[bone.RefTo_Bone];
					}
					else
					{
						bone.RefTo_Bone = null;
						bone.To_Bone = -1;
					}

					if (bone.RefAddParent != null && BoneIxTable.ContainsKey(bone.RefAddParent))
					{
						bone.AddParent = BoneIxTable[bone.RefAddParent];
					}
					else
					{
						bone.RefAddParent = null;
						bone.AddParent = -1;
					}

					// As in UpdateRef, IK must be non-null on every bone for this access to
					// succeed.
					if (bone.IK.RefTarget != null && BoneIxTable.ContainsKey(bone.IK.RefTarget))
					{
						bone.IK.Target = BoneIxTable[bone.IK.RefTarget];
					}
					else
					{
						bone.IK.RefTarget = null;
						bone.IK.Target = -1;
					}

					for (int j = 0; j < bone.IK.LinkList.Count; j++)
					{
						if (bone.IK.LinkList[j].RefBone != null && BoneIxTable.ContainsKey(bone.IK.LinkList[j].RefBone))
						{
							bone.IK.LinkList[j].Bone = BoneIxTable[bone.IK.LinkList[j].RefBone];
						}
						else
						{
							bone.IK.LinkList[j].RefBone = null;
							bone.IK.LinkList[j].Bone = -1;
						}
					}
				}

				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					if (morph.OffsetList.Count <= 0) continue;

					if (morph.IsBone)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							PmxBoneMorph off = morph.OffsetList[j] as PmxBoneMorph;

							// Bone morph offsets get the current bone position, or -1 with a null
							// reference if the bone is gone.
							if (off.RefBone != null && BoneIxTable.ContainsKey(off.RefBone))
							{
								off.Index = BoneIxTable[off.RefBone];
							}
							else
							{
								off.RefBone = null;
								off.Index = -1;
							}
						}
					}
				}

				for (int i = 0; i < pmx.NodeList.Count; i++)
				{
					PmxNode node = pmx.NodeList[i];

					for (int j = 0; j < node.ElementList.Count; j++)
					{
						PmxNode.NodeElement ele = node.ElementList[j];

						if (ele.ElementType == PmxNode.ElementType.Bone)
						{
							// Only bone display entries are rewritten here; morph entries are
							// handled in the morph pass below.
							if(ele.RefBone != null && BoneIxTable.ContainsKey(ele.RefBone))
							{
								ele.Index = BoneIxTable[ele.RefBone];
							}
							else
							{
								ele.RefBone = null;
								ele.Index = -1;
							}
						}
					}
				}

				for (int i = 0; i < pmx.BodyList.Count; i++)
				{
					PmxBody body = pmx.BodyList[i];

					// A rigid body whose bone is missing from the table is unlinked with Bone =
					// -1.
					if (body.RefBone != null && BoneIxTable.ContainsKey(body.RefBone))
					{
						body.Bone = BoneIxTable[body.RefBone];
					}
					else
					{
						body.RefBone = null;
						body.Bone = -1;
					}
				}

				#region Skeleton
				if (pmx.Skeleton != null)
				{
					List<Anchor> list = pmx.Skeleton.AnchorManager.AnchorList;
					for (int i = 0; i < list.Count; i++)
					{
						Anchor anchor = list[i];
						// Here an anchor's missing bone resets both reference and index, unlike
						// UpdateRef, which keeps the index.
						if (anchor.RefBone != null && BoneIxTable.ContainsKey(anchor.RefBone))
						{
							anchor.Bone = BoneIxTable[anchor.RefBone];
						}
						else
						{
							anchor.RefBone = null;
							anchor.Bone = -1;
						}
					}
				}
				#endregion
			}
			#endregion

			#region Morph
			// The morph pass rewrites group and flip morph targets and morph display entries from
			// their references.
			if (obj == ObjectType.All || obj == ObjectType.Morph)
			{
				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					if (morph.OffsetList.Count <= 0) continue;

					if (morph.IsGroup || morph.IsFlip)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							PmxGroupMorph off = morph.OffsetList[j] as PmxGroupMorph;

							// A group or flip offset whose target morph is not in the table is
							// unlinked with index -1.
							if (off.RefMorph != null && MorphIxTable.ContainsKey(off.RefMorph))
							{
								off.Index = MorphIxTable[off.RefMorph];
							}
							else
							{
								off.RefMorph = null;
								off.Index = -1;
							}
						}
					}

				}

				for (int i = 0; i < pmx.NodeList.Count; i++)
				{
					PmxNode node = pmx.NodeList[i];

					for (int j = 0; j < node.ElementList.Count; j++)
					{
						PmxNode.NodeElement ele = node.ElementList[j];

						if (ele.ElementType == PmxNode.ElementType.Morph)
						{
							if (ele.RefMorph != null && MorphIxTable.ContainsKey(ele.RefMorph))
							{
								ele.Index = MorphIxTable[ele.RefMorph];
							}
							else
							{
								ele.RefMorph = null;
								ele.Index = -1;
							}
						}
					}
				}
			}
			#endregion

			#region Body
			// The body pass rewrites joint ends, impulse morph targets and soft body anchor bodies
			// from their references.
			if (obj == ObjectType.All || obj == ObjectType.Body)
			{
				for (int i = 0; i < pmx.JointList.Count; i++)
				{
					PmxJoint joint = pmx.JointList[i];

					// Each joint end is rewritten independently from its reference.
					if (joint.RefBodyA != null && BodyIxTable.ContainsKey(joint.RefBodyA))
					{
						joint.BodyA = BodyIxTable[joint.RefBodyA];
					}
					else
					{
						joint.RefBodyA = null;
						joint.BodyA = -1;
					}

					if (joint.RefBodyB != null && BodyIxTable.ContainsKey(joint.RefBodyB))
					{
						joint.BodyB = BodyIxTable[joint.RefBodyB];
					}
					else
					{
						joint.RefBodyB = null;
						joint.BodyB = -1;
					}
				}

				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					PmxMorph morph = pmx.MorphList[i];
					if (morph.OffsetList.Count <= 0) continue;

					if (morph.IsImpulse)
					{
						for (int j = 0; j < morph.OffsetList.Count; j++)
						{
							PmxImpulseMorph off = morph.OffsetList[j] as PmxImpulseMorph;

							// An impulse offset whose body is not in the table is unlinked with
							// index -1.
							if (off.RefBody != null && BodyIxTable.ContainsKey(off.RefBody))
							{
								off.Index = BodyIxTable[off.RefBody];
							}
							else
							{
								off.RefBody = null;
								off.Index = -1;
							}
						}
					}
				}

				for (int i = 0; i < pmx.SoftBodyList.Count; i++)
				{
					PmxSoftBody softbody = pmx.SoftBodyList[i];

					for (int j = 0; j < softbody.BodyAnchorList.Count; j++)
					{
						PmxSoftBody.BodyAnchor anchor = softbody.BodyAnchorList[j];
						// A soft body anchor whose body is missing gets Body = -1 and a null
						// reference.
						if (anchor.RefBody != null && BodyIxTable.ContainsKey(anchor.RefBody))
						{
							anchor.Body = BodyIxTable[anchor.RefBody];
						}
						else
						{
							anchor.RefBody = null;
							anchor.Body = -1;
						}
					}
				}
			}
			#endregion

			if (pmx.Skeleton != null)
			{
				if (obj == ObjectType.All || obj == ObjectType.Anchor)
				{
					List<Anchor> list = pmx.Skeleton.AnchorManager.AnchorList;
					for (int i = 0; i < list.Count; i++)
					{
						Anchor anchor = list[i];

						// A missing parent or mirror anchor sets the index to -1 but leaves the
						// reference as it was.
						if (anchor.RefParentAnchor != null && AnchorIxTable.ContainsKey(anchor.RefParentAnchor))
						{
							anchor.ParentAnchor = AnchorIxTable[anchor.RefParentAnchor];
						}
						else
						{
							anchor.ParentAnchor = -1;
						}

						if (anchor.RefMirrorAnchor != null && AnchorIxTable.ContainsKey(anchor.RefMirrorAnchor))
						{
							anchor.MirrorAnchor = AnchorIxTable[anchor.RefMirrorAnchor];
						}
						else
						{
							anchor.MirrorAnchor = -1;
						}
					}
				}
			}
		}

		/// <summary>
		/// 添え字からRefを更新する
		/// </summary>
		/// <param name="pmx">更新対象Pmxオブジェクト</param>
		/// <param name="obj">対象オブジェクト</param>
		public static void UpdateObjectRef(PmxS pmx, ObjectType obj = ObjectType.All)
		{
			// The constructor already builds the tables and runs UpdateRef. The second pass finds
			// every index already normalised, so it leaves the same links, and the manager is
			// discarded afterwards.
			PmxObjectIndexManager index = new PmxObjectIndexManager(pmx, obj);
			index.UpdateRef(pmx, obj);
		}

		/// <summary>
		/// 参照クラス
		/// </summary>
		public enum ObjectType
		{
			/// <summary>
			/// None matches no branch in CreateTable_IxToRef, UpdateRef or UpdateIndex, so passing
			/// it does nothing.
			/// </summary>
			None,
			/// <summary>
			/// All selects every kind; each other value selects one kind of target table and the
			/// references that point into it.
			/// </summary>
			All,
			Vertex,
			Material,
			Bone,
			Morph,
			Body,
			/// <summary>
			/// Anchor has an effect only when the model has a skeleton.
			/// </summary>
			Anchor
		}
	}
}
