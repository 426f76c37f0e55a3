using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;
using CommonLib;
using CommonLib.Data;
using CommonLib.Index;

namespace PmxEditor
{
	/// <summary>
	/// Holds one model together with the index table built from it. Every editing method below is
	/// static and takes the model as its first argument, so callers may edit a PmxS other than the
	/// one held here, and those calls never touch this instance's state.
	/// </summary>
	internal class PmxEdit
	{
		/// <summary>
		/// The model this instance works on. It is replaced only through SetPmx, which rebuilds
		/// ObjectIndexManager at the same time so the two stay paired.
		/// </summary>
		public PmxS Pmx
		{
			get;
			private set;
		}

		/// <summary>
		/// Index-to-reference table for Pmx, built by UpdatePmxTable. None of the static methods in
		/// this class refresh it, so after editing the model, call UpdatePmxTable to bring the
		/// table up to date with the new positions.
		/// </summary>
		public PmxObjectIndexManager ObjectIndexManager
		{
			get;
			private set;
		}

		/// <summary>
		/// Delegates to SetPmx, so construction and later replacement of the model go through the
		/// same path and build the table the same way.
		/// </summary>
		public PmxEdit(PmxS pmx)
		{
			SetPmx(pmx);
		}

		public void SetPmx(PmxS pmx)
		{
			this.Pmx = pmx;
			// A fresh manager is created before any table is built, so no entries left over from a
			// previous model can survive into the new one.
			this.ObjectIndexManager = new PmxObjectIndexManager();

			// The table is built for every object type at once, so Pmx and ObjectIndexManager are
			// consistent as soon as SetPmx returns.
			this.UpdatePmxTable(PmxObjectIndexManager.ObjectType.All);
		}

		/// <summary>
		/// Rebuilds the index-to-reference table of the current Pmx for the given object type,
		/// which defaults to All. Call it after edits that add, remove or reorder objects, so that
		/// lookups by index match the positions in the lists again.
		/// </summary>
		public void UpdatePmxTable( PmxObjectIndexManager.ObjectType obj = PmxObjectIndexManager.ObjectType.All)
		{
			ObjectIndexManager.CreateTable_IxToRef(this.Pmx, obj);
		}




		#region Edit

		/// <summary>
		/// Copies the whole of src into the existing pmx object through FromPmxS, passing false as
		/// the second argument. pmx keeps its identity, so anything holding that reference sees the
		/// new content without being handed a new object.
		/// </summary>
		public static void UpdateAll(PmxS pmx, PmxS src)
		{
			pmx.FromPmxS(src, false);
		}

		/// <summary>
		/// Overwrites the existing header object in place with FromHeader instead of assigning a
		/// new header, so other references to pmx.Header stay valid and see the change.
		/// </summary>
		public static void UpdateHeader(PmxS pmx, PmxHeader header)
		{
			pmx.Header.FromHeader(header);
		}

		/// <summary>
		/// Copies only the two name strings and the two comment strings. Any other members of
		/// pmx.ModelInfo are left as they were, unlike UpdateItem_ModelInfo with the ModelInfo key,
		/// which calls FromModelInfo.
		/// </summary>
		public static void UpdateModelInfo(PmxS pmx, PmxModelInfo info)
		{
			pmx.ModelInfo.ModelName = info.ModelName;
			pmx.ModelInfo.ModelNameE = info.ModelNameE;
			pmx.ModelInfo.Comment = info.Comment;
			pmx.ModelInfo.CommentE = info.CommentE;
		}

		/// <summary>
		/// Replaces the content of pmx.VertexList while keeping the same List instance, so code
		/// holding that list sees the new vertices. AddRange stores the given items as they are and
		/// does not clone them, so the caller's objects become part of the model.
		/// </summary>
		public static void UpdateVertexList(PmxS pmx, List<PmxVertex> list)
		{
			pmx.VertexList.Clear();
			// Capacity is set after Clear, when Count is 0, so any count is accepted. It sizes the
			// backing array to exactly list.Count before AddRange fills it.
			pmx.VertexList.Capacity = list.Count;
			pmx.VertexList.AddRange(list);
		}

		/// <summary>
		/// Same replace-in-place pattern for the face list, which holds vertex indices three per
		/// triangle, as the UpdateItem_Face list overload reads them. Nothing checks that those
		/// indices fit the current VertexList.
		/// </summary>
		public static void UpdateFaceList(PmxS pmx, List<int> list)
		{
			pmx.FaceList.Clear();
			pmx.FaceList.Capacity = list.Count;
			pmx.FaceList.AddRange(list);
		}

		/// <summary>
		/// Replaces the materials in place. FaceList is left as it is, so material face counts and
		/// the face list are not reconciled here.
		/// </summary>
		public static void UpdateMaterialList(PmxS pmx, List<PmxMaterial> list)
		{
			pmx.MaterialList.Clear();
			pmx.MaterialList.Capacity = list.Count;
			pmx.MaterialList.AddRange(list);
		}

		/// <summary>
		/// Replaces the bones in place. Unlike InsertBone and RemoveBones, no bone index held by
		/// vertices, morphs, bodies or other bones is adjusted.
		/// </summary>
		public static void UpdateBoneList(PmxS pmx, List<PmxBone> list)
		{
			pmx.BoneList.Clear();
			pmx.BoneList.Capacity = list.Count;
			pmx.BoneList.AddRange(list);
		}

		/// <summary>
		/// Replaces the morphs in place, without touching morph indices held by node elements or
		/// group morph offsets.
		/// </summary>
		public static void UpdateMorphList(PmxS pmx, List<PmxMorph> list)
		{
			pmx.MorphList.Clear();
			pmx.MorphList.Capacity = list.Count;
			pmx.MorphList.AddRange(list);
		}

		/// <summary>
		/// Replaces the display nodes in place, including system nodes, which the node methods
		/// below otherwise refuse to remove or swap.
		/// </summary>
		public static void UpdateNodeList(PmxS pmx, List<PmxNode> list)
		{
			pmx.NodeList.Clear();
			pmx.NodeList.Capacity = list.Count;
			pmx.NodeList.AddRange(list);
		}

		/// <summary>
		/// Replaces the rigid bodies in place. Joint BodyA and BodyB indices are left untouched.
		/// </summary>
		public static void UpdateBodyList(PmxS pmx, List<PmxBody> list)
		{
			pmx.BodyList.Clear();
			pmx.BodyList.Capacity = list.Count;
			pmx.BodyList.AddRange(list);
		}

		/// <summary>
		/// Replaces the joints in place with the same Clear, Capacity and AddRange steps; no other
		/// list is adjusted.
		/// </summary>
		public static void UpdateJointList(PmxS pmx, List<PmxJoint> list)
		{
			pmx.JointList.Clear();
			pmx.JointList.Capacity = list.Count;
			pmx.JointList.AddRange(list);
		}

		/// <summary>
		/// Replaces the soft bodies in place with the same Clear, Capacity and AddRange steps.
		/// </summary>
		public static void UpdateSoftBodyList(PmxS pmx, List<PmxSoftBody> list)
		{
			pmx.SoftBodyList.Clear();
			pmx.SoftBodyList.Capacity = list.Count;
			pmx.SoftBodyList.AddRange(list);
		}

		/// <summary>
		/// Replaces the anchors held by the skeleton's anchor manager. When the model has no
		/// Skeleton, the call changes nothing and gives no sign of it.
		/// </summary>
		public static void UpdateAnchorList(PmxS pmx, List<Anchor> list, bool mirror = true)
		{
			if (pmx.Skeleton != null)
			{
				pmx.Skeleton.AnchorManager.AnchorList.Clear();
				pmx.Skeleton.AnchorManager.AnchorList.Capacity = list.Count;
				pmx.Skeleton.AnchorManager.AnchorList.AddRange(list);
			}
		}

		/// <summary>
		/// Same as the List overload but accepts any sequence. No capacity is preset because an
		/// IEnumerable's count is not known without enumerating it.
		/// </summary>
		public static void UpdateAnchorList(PmxS pmx, IEnumerable<Anchor> list)
		{
			if (pmx.Skeleton != null)
			{
				pmx.Skeleton.AnchorManager.AnchorList.Clear();
				pmx.Skeleton.AnchorManager.AnchorList.AddRange(list);
			}
		}

		#endregion

		#region CommonEdit

		/// <summary>
		/// At least two indices are needed to join anything. With one or none, false is returned
		/// before any undo entry is made or the model is touched.
		/// </summary>
		public static bool JoinMaterials(PmxS pmx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			if (ix.Length <= 1) return false;

			// An undo entry of type All is recorded before the join, so the whole change can be
			// reverted as one step.
			if(m != null) m.SetUndo(LegacyUndoType.All, 0);

			CE.JoinMaterials(pmx, ix);

			// updateProc runs only after the model has changed, so the caller can refresh views.
			// It is skipped when null, and the same pattern closes every editing method below.
			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// Merges materials that CE.JoinSameMaterials treats as the same, passing col through
		/// unchanged. It returns false when that call reports zero or fewer merges, and true
		/// otherwise.
		/// </summary>
		public static bool JoinSameMaterial(PmxS pmx, float col, bool msg = true, LegacyUndoManager m = null, Action updateProc = null)
		{
			LegacyUndoBuffer bufOld = null;
			// The undo entry is set before the merge is tried, so it is present even when nothing
			// merges and the method returns false.
			if (m != null) m.SetUndo(LegacyUndoType.All, 0);

			if (CE.JoinSameMaterials(pmx, col) <= 0)
			{
				// The exclamation dialog appears only when msg is true, so a caller without a UI
				// can pass false and rely on the return value alone.
				if(msg) System.Windows.Forms.MessageBox.Show("同一材質は見付かりませんでした.",
					"結果", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				return false;
			}
			if (m != null && bufOld != null) m.SetUndo(bufOld);

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// An empty selection returns false before any undo entry is made. Otherwise the deletion
		/// runs and the method returns true.
		/// </summary>
		public static bool RemoveMaterials(PmxS pmx, int[] ix, bool msg = true, LegacyUndoManager m = null, Action updateProc = null)
		{
			if (ix.Length == 0) return false;

			if (m != null) m.SetUndo(LegacyUndoType.All, -1);

			int moCount;
			// moCount comes back as an out value and is only used to decide whether to show the
			// dialog below.
			CE.RemoveParts(pmx, ix, out moCount);

			// The count dialog appears only when msg is set and moCount is positive. With zero,
			// the deletion finishes silently.
			if (msg && moCount > 0)
			{
				System.Windows.Forms.MessageBox.Show(
					moCount.ToString() + " 件のモーフも削除されました.",
					"結果", System.Windows.Forms.MessageBoxButtons.OK);
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 材質のindex変更
		/// </summary>
		/// <param name="ix1">変更する材質index(下限)</param>
		/// <param name="ix2">変更する材質index(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapMaterial(PmxS pmx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Both positions must lie inside MaterialList. Any out-of-range index returns false
			// before undo data is taken. Passing the same index twice passes these checks.
			if (!CP.InRange(pmx.MaterialList, ix1)) return false;
			if (!CP.InRange(pmx.MaterialList, ix2)) return false;

			// Four snapshots form one undo group: the RemapMaterial and FacePart data and the two
			// Material entries at ix1 and ix2. A single undo step therefore restores all of them
			// together.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapMaterial, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.FacePart, 0, true);
				var m3 = m.ConvertUndoBuffer(LegacyUndoType.Material, ix1, true);
				var m4 = m.ConvertUndoBuffer(LegacyUndoType.Material, ix2, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2, m3, m4));
			}

			// The swap itself, including any face or reference changes, happens inside this call.
			// The code here only guards the indices and records undo.
			CE.SwapMaterial(pmx, ix1, ix2);

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 材質の移動
		/// </summary>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns>選択の位置</returns>
		public static int SwapRangeMaterial(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Moves the selected materials up or down, with edge passed through to IndexRemap. It
			// returns the new selection position from IndexRemap, or -1 for an empty selection.
			if (ix.Length == 0) return -1;

			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(pmx.MaterialList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(pmx.MaterialList.Count, ix, out ret, edge);
			// A negative ret means IndexRemap could not move the selection. It is returned as is,
			// and the model and the undo history are left untouched.
			if (ret < 0) return ret;//失敗

			// The undo group holds the remap and face data plus the index map itself. All are
			// taken before any of the reorder steps below.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapMaterial, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.FacePart, 0, true);
				var m3 = m.CreateIndexMapBuffer(LegacyUndoType.MaterialIndexMap, map);

				m.SetUndo(m.CreateGroupBuffer(m1, m2, m3));
			}

			//材質indexの振り替え
			MaterialIndexAdjust.RemapMaterialIndex(pmx, map);

			//材質の面を取得取り出し可能な形で面頂点リストから取得
			var faceList = CE.CreateMaterialFaces(pmx);

			//材質の面の振替え
			IndexRemap.RemapListObject(faceList, map);

			//面頂点リストに取り出し
			pmx.FaceList.Clear();
			// The rebuilt FaceList is the concatenation of the per-material face lists in their
			// new order. Faces are collected per material, reordered with the same map as the
			// materials, and written back before MaterialList itself is reordered. Because one map
			// drives all three steps, the face blocks and their materials stay paired.
			for (int i = 0; i < faceList.Count; i++)
			{
				pmx.FaceList.AddRange(faceList[i]);
			}

			//材質の振替え
			IndexRemap.RemapListObject(pmx.MaterialList, map);

			// Runs after material references, the face list and the material list have all been
			// updated.
			if (updateProc != null) updateProc();

			return ret;
		}

		/// <summary>
		/// Appends a copy of each selected material, with "+" added to its name, plus copies of its
		/// faces. With vertex set, the faces get freshly cloned vertices. With vertex and morph
		/// both set, material, vertex and UV morphs that touch the duplicated parts are copied as
		/// well. An empty selection does nothing.
		/// </summary>
		public static void DuplicateMaterialParts(PmxS pmx, int[] mtx, bool vertex, bool morph, LegacyUndoManager manager = null)
		{
			if (mtx.Length == 0) return;

			LegacyUndoBuffer buffer = null;

			// Maps an old material index to the index of its copy. Example: with 5 materials,
			// duplicating material 2 records 2 → 5. A repeated index in mtx makes Dictionary.Add
			// throw.
			Dictionary<int, int> refMt = new Dictionary<int, int>(pmx.MaterialList.Count);//材質index 旧 新
			// Maps an old vertex index to the index of its clone. It is shared across all selected
			// materials, so a vertex used by two of them is cloned only once and both copies reuse
			// the clone.
			Dictionary<int, int> refVt = new Dictionary<int, int>(pmx.VertexList.Count);//頂点index 旧 新

			// Undo data for the material and face lists is grouped before any change. The vertex
			// list joins only when vertices will be cloned, and the morph list joins later, once
			// it is known that a morph was copied.
			if (manager != null)
			{
				buffer = manager.ConvertUndoBuffer(LegacyUndoType.MaterialList, 0, true);
				buffer = manager.CreateGroupBuffer(buffer, manager.ConvertUndoBuffer(LegacyUndoType.FaceList, 0, true));
			}

			if (vertex && manager != null)
			{
				buffer = manager.CreateGroupBuffer(buffer, manager.ConvertUndoBuffer(LegacyUndoType.VertexList, 0, true));
			}

			//選択された材質を参照する面から新規の面を作成
			//材質は面が変更された材質のみ新規に作成
			//頂点は参照された頂点は全地複製
			for (int m = 0; m < mtx.Length; m++)
			{
				int mx = mtx[m];

				//材料
				PmxMaterial mt =
					pmx.MaterialList.SafeGet(mx);
				// Indices for which SafeGet yields null, and materials whose FaceCount is zero or
				// less, are skipped without creating a copy or a map entry.
				if (mt == null || mt.FaceCount <= 0) continue;

				//材質
				PmxMaterial mt2 = mt.Clone();
				mt2.Name += "+";
				// Recorded before the Add, so the key maps to the position the copy is about to
				// take, which is the current count.
				refMt.Add(mx, pmx.MaterialList.Count);//材質index旧 - 新
				pmx.MaterialList.Add(mt2);

				//材質を参照する面index
				var ixs = CE.GetFaceIndex_Material(pmx.MaterialList, mx);

				// 同時に複製されない場合は変更がぶれるので vertex 優先
				if (vertex)
				{
					//面index
					for (int i = 0; i < ixs.Count; i++)
					{
						//頂点index
						int vx = pmx.FaceList[ixs[i]];

						//頂点
						var vert = pmx.VertexList.SafeGet(vx);
						if (vert != null)
						{
							if (!refVt.ContainsKey(vx))
							{
								// On the first use of a vertex, the clone's index is the current
								// vertex count. The face slot is written before the clone is
								// appended, and both refer to that same position. Example: with
								// 100 vertices, faces using 10, 11, 12, 10 append 100, 101, 102
								// and then reuse 100.
								int ix = pmx.VertexList.Count;
								pmx.FaceList.Add(ix);
								refVt.Add(vx, ix);//頂点index旧 - 新
								pmx.VertexList.Add(vert.Clone());
							}
							else
							{
								// Later uses of an already cloned vertex point at the same clone,
								// so shared corners stay shared in the copy.
								pmx.FaceList.Add(refVt[vx]);
							}
						}
						else
						{
							// A face slot whose vertex cannot be fetched is written as -1, so the
							// copy keeps the same number of face slots as the source.
							pmx.FaceList.Add(-1);//不正
						}
					}
				}
				else
				{
					// Without vertex copying, the new faces reuse the original vertex indices, so
					// the copied material shares its vertices with the source.
					for (int i = 0; i < ixs.Count; i++)
					{
						// ixs is used as positions in FaceList. Appending at the end never moves
						// the positions it names, so reading and adding in the same loop is
						// consistent.
						pmx.FaceList.Add(pmx.FaceList[ixs[i]]);
					}
				}
			}

			//さらに形状モーフを作成
			if (vertex & morph)
			{
				// The morph-list snapshot is taken before any morph is cloned. It joins the undo
				// group only if moCount ends up positive.
				var buf_mo = manager != null ? manager.ConvertUndoBuffer(LegacyUndoType.MorphList, 0, true) : null;

				int moCount = 0;

				// The loop bound is read on every pass, so morphs appended inside this loop are
				// also visited.
				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					var mrp = pmx.MorphList[i];
					// A material morph is copied when at least one of its offsets targets a
					// duplicated material. The copy keeps only those offsets, retargeted through
					// refMt. Example: offsets for materials 2 and 4 with refMt {2 → 5} yield a
					// copy holding one offset for material 5.
					if (mrp.IsMaterial)
					{
						bool isCopy = false;
						foreach (var src in mrp.OffsetList)
						{
							if (refMt.ContainsKey(src.BaseIndex))
							{
								isCopy = true;
								break;
							}
						}

						if (isCopy)
						{
							var mrp2 = mrp.Clone();
							mrp2.Name += "+";

							// Walking backwards lets RemoveAt drop an offset without skipping the
							// one after it.
							for (int j = mrp2.OffsetList.Count - 1; j >= 0; j--)
							{
								var mtf = mrp2.OffsetList[j];
								if (refMt.ContainsKey(mtf.BaseIndex))
								{
									mtf.BaseIndex = refMt[mtf.BaseIndex];
								}
								else
								{
									mrp2.OffsetList.RemoveAt(j);
								}
							}
							pmx.MorphList.Add(mrp2);
							moCount++;
						}
					}
					else if (mrp.IsVertex || mrp.IsUV)
					{
						// Vertex and UV morphs use the same filter and retargeting, with refVt in
						// place of refMt. Only their offsets that name a cloned vertex are kept in
						// the copy.
						bool isCopy = false;
						foreach (var src in mrp.OffsetList)
						{
							if (refVt.ContainsKey(src.BaseIndex))
							{
								isCopy = true;
								break;
							}
						}

						if (isCopy)
						{
							var mrp2 = mrp.Clone();
							mrp2.Name += "+";

							for (int j = mrp2.OffsetList.Count - 1; j >= 0; j--)
							{
								var vtf = mrp2.OffsetList[j];
								if (refVt.ContainsKey(vtf.BaseIndex))
								{
									vtf.BaseIndex = refVt[vtf.BaseIndex];
								}
								else
								{
									mrp2.OffsetList.RemoveAt(j);
								}
							}

							pmx.MorphList.Add(mrp2);
							moCount++;
						}
					}
				}

				// When no morph was copied, the morph snapshot is not added, so the undo entry
				// covers only the lists that changed.
				if (moCount > 0 && manager != null)
				{
					buffer = manager.CreateGroupBuffer(buffer, buf_mo);
				}
			}

			// The undo group is registered once, after every change, and holds all snapshots
			// gathered above.
			if (manager != null && buffer != null)
				manager.SetUndo(buffer);
		}

		#endregion

		#region Bone
		/// <summary>
		/// ボーン挿入
		/// </summary>
		/// <param name="bone"></param>
		/// <param name="index">挿入index</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool InsertBone(PmxS pmx, PmxBone bone, int index, LegacyUndoManager m = null, Action updateProc = null)
		{
			// A null bone returns false before undo data is taken. index goes straight to
			// List.Insert, which throws ArgumentOutOfRangeException when it is negative or larger
			// than the bone count.
			if (bone == null) return false;

			// The bone remap data and the whole bone list form one undo group. The index
			// adjustment below is skipped for an empty bone list, where no stored bone index can
			// exist yet.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapBone, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.BoneList, 0, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			//挿入indexが自分より下位のボーンのindexを調整
			if(pmx.BoneList.Count > 0) 
				BoneIndexAdjust.AutoAdjustBoneIndex(pmx, BoneEditType.Add, index);

			//挿入
			pmx.BoneList.Insert(index, bone);



			// Stored bone indices are adjusted before the new bone takes the slot. The IK kinds
			// are recomputed once it is in place, so they see the final list.
			pmx.UpdateBoneIKKind();
			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 複数ボーン削除
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="transWeight"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool RemoveBones(PmxS pmx, int[] ix, bool transWeight = true, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns false for an empty selection or a model without bones. Otherwise every step
			// below runs and true is returned.
			if (ix.Length == 0) return false;
			if (pmx.BoneList.Count <= 0) return false;

			// Undo buffers are collected in this order: node list, bone remap data, one snapshot
			// per bone morph that will lose offsets, and finally the bone list. They are
			// registered as one group.
			List<LegacyUndoBuffer> bufs = null;

			if (m != null)
			{
				bufs = new List<LegacyUndoBuffer>();
				bufs.Add(m.ConvertUndoBuffer(LegacyUndoType.NodeList, 0, true));
				bufs.Add(m.ConvertUndoBuffer(LegacyUndoType.RemapBone, 0, true));
			}

			//ボーンindexの後ろから削除を行うため、ソートする
			ix = CP.SortIndexForRemove(ix);

			//削除処理
			//削除は、後ろから行わなければ機能しない

			//削除indexからテーブル作成
			//削除数初期化、削除index と 削除offset の テーブル
			Dictionary<int, int> delTable = new Dictionary<int, int>(ix.Length);
			// Used as a lookup of deleted bone indices while scanning bone morphs. A repeated
			// index in ix makes Dictionary.Add throw.
			for (int j = 0; j < ix.Length; j++)
			{
				delTable.Add(ix[j], j);
			}



			//モーフは削除に合わせて手動で減らす
			Dictionary<int, int> refMo = new Dictionary<int, int>();//モーフindex, 削除数
			// Bone morph offsets that point at a deleted bone are removed here by hand. refMo only
			// records which morphs were already snapshotted, so each morph gets one undo snapshot
			// no matter how many offsets it loses.
			for (int i = 0; i < pmx.MorphList.Count; i++)
			{
				// ボーンモーフのみ処理
				PmxMorph mo = pmx.MorphList[i];
				if (mo.Kind != PmxMorph.OffsetKind.Bone) continue;

				//ボーンモーフ
				for (int j = mo.OffsetList.Count - 1; j >= 0; j--)
				{
					// The cast relies on every offset of a Bone-kind morph being a PmxBoneMorph.
					PmxBoneMorph bmrp = mo.OffsetList[j] as PmxBoneMorph;
					if (delTable.ContainsKey(bmrp.Index))
					{
						if (!refMo.ContainsKey(i))
						{
							refMo.Add(i, 0);
							if (bufs != null) bufs.Add(m.ConvertUndoBuffer(LegacyUndoType.Morph, i, true));
						}

						mo.OffsetList.RemoveAt(j);
					}
				}
			}


			//Undo
			if (m != null)
			{
				// The morph snapshots were taken above, before their first offset was removed.
				bufs.Add(m.ConvertUndoBuffer(LegacyUndoType.BoneList, 0, true));

				// The group is registered before the bone list changes, so undo covers the nodes,
				// remap data, morphs and bones touched below.
				m.SetUndo(m.CreateGroupBuffer(bufs.ToArray()));
			}


			//----ボーン変更前にテーブルを作成する
			//ボーンに別ボーン参照がある
			//頂点 WEIGHT BDEFに参照
			//IK target bone, IK link 
			//ボーン 付与親


			//ウエイト再計算のために、
			//ボーンウエイトに指定されたボーンに対して
			//そのウエイトを割振れるボーンを取っておく
			//参照されたボーンのうち削除対象の最も近い上位のボーンについて扱う

			Dictionary<PmxBone, PmxBone > mapTable = new Dictionary<PmxBone, PmxBone>();


			//削除と数値によるインデックスの調整
			pmx.EditWithRefIndex((pmxEv) =>
				{
					//ウエイトの振替作業
					if (transWeight)
					{
						// 削除ボーンを削除後に残すボーンを再マップし、残らないボーンを -1 にする
						var map = Enumerable.Range(0, pmxEv.BoneList.Count).ToArray();
						// map starts as the identity over the current bone positions, and every
						// deleted position is set to -1, so the search below can tell surviving
						// bones from deleted ones. Example: 6 bones with 3 and 4 deleted give map
						// [0, 1, 2, -1, -1, 5].
						for (int j = 0; j < ix.Length; j++)
						{
							map[ix[j]] = -1;
						}

						// 降順に処理
						for (int j = 0; j < ix.Length; j++)
						{
							// For each deleted bone, the nearest surviving bone with a lower index
							// becomes its heir. Continuing the example, bone 4 steps down past the
							// -1 at 3 to bone 2, and bone 3 steps to bone 2, so mapTable holds 4 →
							// 2 and 3 → 2.
							int delIndex = ix[j];
							PmxBone delBone = null;

							// 削除対象が見つからないのは削除済み
							if (!pmxEv.ObjectIndexManager.IxBoneTable.ContainsKey(delIndex))
							{
								// If IxBoneTable has no entry for a deleted index, the whole loop
								// ends, so deleted bones later in ix get no heir.
								break;
							}

							delBone = pmxEv.ObjectIndexManager.IxBoneTable[delIndex];

							// 残る上位ボーンを検索
							do
							{
								// The do-while steps at least once, so a bone is never its own
								// heir. Deleting bone 0 leaves delIndex at -1.
								delIndex--;
							}
							while (delIndex >= 0 && map[delIndex] < 0);

							// 上位ボーンを登録
							if (pmxEv.ObjectIndexManager.IxBoneTable.ContainsKey(delIndex))
							{
								// If IxBoneTable has no entry for the final index, such as -1, the
								// deleted bone maps to null, and the reassignments below set those
								// references to null.
								mapTable.Add(delBone, pmxEv.ObjectIndexManager.IxBoneTable[delIndex]);
							}
							else
							{
								mapTable.Add(delBone, null);
							}
						}


						// ボーンを置き換える
						foreach (var vt in pmxEv.VertexList)
						{
							// Each weight slot whose RefBone is a deleted bone is pointed at that
							// bone's heir, so the weight moves to the nearest surviving bone below
							// it in the list.
							for (int i = 0; i < vt.Weight.Length; i++)
							{
								if (vt.Weight[i].RefBone != null && mapTable.ContainsKey(vt.Weight[i].RefBone))
								{
									vt.Weight[i].RefBone = mapTable[vt.Weight[i].RefBone];
								}
							}
						}

						foreach (var b in pmxEv.BoneList)
						{
							// Children of a deleted bone are re-parented to that bone's heir.
							if (b.RefParent != null && mapTable.ContainsKey(b.RefParent))
							{
								b.RefParent = mapTable[b.RefParent];
							}

							// An append parent that is being deleted is replaced by its own append
							// parent, but only when that one survives. Otherwise RefAddParent is
							// left as it was.
							if (b.RefAddParent != null && b.RefAddParent.RefAddParent != null &&
								mapTable.ContainsKey(b.RefAddParent) && !mapTable.ContainsKey(b.RefAddParent.RefAddParent))
							{
								b.RefAddParent = b.RefAddParent.RefAddParent;
							}
						}
					}

					//ボーンの削除
					for (int j = 0; j < ix.Length; j++)
					{
						// Removal follows the order of ix, with positions taken from the list
						// before deletion. That keeps later positions valid only when ix runs from
						// highest to lowest.
						pmxEv.BoneList.RemoveAt(ix[j]);
					}
				}, PmxObjectIndexManager.ObjectType.Bone);


			//IK.Linkが無効参照の場合は削除
			for (int i = 0; i < pmx.BoneList.Count; i++)
			{
				// IK links whose bone index is negative after the edit are dropped. The loop walks
				// backwards so that removals do not skip entries.
				var b = pmx.BoneList[i];
				if (b.GetFlag(PmxBone.BoneFlags.IK))
				{
					for (int j = b.IK.LinkList.Count - 1; j >= 0; j--)
					{
						if (b.IK.LinkList[j].Bone < 0)
							b.IK.LinkList.RemoveAt(j);
					}
				}
			}

			// 作業ボーンも無い
			if (pmx.BoneList.Count <= 0) pmx.InitializeBone();

			// ウエイトを正規化する
			for (int i = 0; i < pmx.VertexList.Count; i++)
			{
				// The weights of every vertex are normalised after the reassignments above, since
				// slots may now point at a different bone or at none.
				pmx.VertexList[i].NormalizeWeight(false);
			}

			//ノードの削除
			for (int i = 0; i < pmx.NodeList.Count; i++)
			{
				// Bone elements whose index is negative after the edit are removed from every
				// node, walking backwards.
				var n = pmx.NodeList[i];
				for (int j = n.ElementList.Count - 1; j >= 0; j--)
				{
					if (n.ElementList[j].ElementType == PmxNode.ElementType.Bone && n.ElementList[j].Index < 0)
						n.ElementList.RemoveAt(j);
				}
			}

			// If the root node ends up empty while bones remain, bone 0 is added to it, so the
			// root is not left empty in that case.
			if (pmx.RootNode != null && pmx.RootNode.ElementList.Count <= 0 && pmx.BoneList.Count > 0)
				pmx.RootNode.ElementList.Add(new PmxNode.NodeElement() { Index = 0, ElementType = PmxNode.ElementType.Bone });

			// IK kinds are recomputed once, after links, bones and nodes are final.
			pmx.UpdateBoneIKKind();
			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ボーン変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix1">変更するボーンindex(下限)</param>
		/// <param name="ix2">変更するボーンindex(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapBone(PmxS pmx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Both indices must lie inside BoneList. Out-of-range input returns false before undo
			// data is taken.
			if (!CP.InRange(pmx.BoneList, ix1)) return false;
			if (!CP.InRange(pmx.BoneList, ix2)) return false;

			// One undo group holds the bone remap data and both bone entries.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapBone, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.Bone, ix1, true);
				var m3 = m.ConvertUndoBuffer(LegacyUndoType.Bone, ix2, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2, m3));
			}

			//ボーンのindex変更に合わせて各ボーンindexの変更
			BoneIndexAdjust.AutoAdjustBoneIndex_Swap(pmx, ix1, ix2);

			//変更
			var bone = pmx.BoneList[ix1];
			// Stored references are adjusted first, while ix1 and ix2 still name the bones at
			// their old positions. The list entries trade places only after that.
			pmx.BoneList[ix1] = pmx.BoneList[ix2];
			pmx.BoneList[ix2] = bone;


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ボーンの移動
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns>選択の位置</returns>
		public static int SwapRangeBone(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Moves the selected bones up or down, with edge passed through to IndexRemap. It
			// returns the new selection position, or -1 for an empty selection.
			if (ix.Length == 0) return -1;

			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(pmx.BoneList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(pmx.BoneList.Count, ix, out ret, edge);
			// A negative ret means the selection could not move. It is returned before any undo
			// entry is made or any change.
			if (ret < 0) return ret;//失敗

			// The undo group holds the bone remap data and the index map used for the move.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapBone, 0, true);
				var m2 = m.CreateIndexMapBuffer(LegacyUndoType.BoneIndexMap, map);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			// Stored bone indices are remapped first, then the list is reordered with the same
			// map, so references and positions change together.
			BoneIndexAdjust.RemapBoneIndex(pmx, map);


			//置き換え
			IndexRemap.RemapListObject(pmx.BoneList, map);

			if (updateProc != null) updateProc();

			return ret;
		}

		/// <summary>
		/// ボーンの設定をPMDの種類に合う様に設定
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="kind"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SetFromPmdBoneKind(PmxS pmx, int[] ix, PMD_Bone.KindType kind, LegacyUndoManager m = null, Action updateProc = null)
		{
			// An empty selection returns false.
			if (ix.Length == 0) return false;

			// With an undo manager, each in-range bone gets its own snapshot: a single snapshot is
			// stored alone and several are grouped. If no index is in range, false is returned
			// with no change. Without a manager, out-of-range indices are skipped and true is
			// returned.
			if (m != null)
			{
				List<LegacyUndoBuffer> bufs = new List<LegacyUndoBuffer>();
				for (int i = 0; i < ix.Length; i++)
				{
					if (pmx.BoneList.InRange(ix[i]))
						bufs.Add(m.ConvertUndoBuffer(LegacyUndoType.Bone, ix[i], true));
				}

				if (bufs.Count <= 0) return false;
				else if (bufs.Count == 1) m.SetUndo(bufs[0]);
				else m.SetUndo(m.CreateGroupBuffer(bufs.ToArray()));
			}

			for (int i = 0; i < ix.Length; i++)
			{
				if (pmx.BoneList.InRange(ix[i]))
				{
					var b = pmx.BoneList[ix[i]];
					// Applies the settings of the given kind to the bone. The two trailing
					// arguments are passed as 0.
					PmxConvert.SetPmxBoneFromKind(b, kind, 0, 0);

					//ねじるボーンの場合は軸に制限をかける
					if(PmxConvert.GetNearPmdBoneKind(b) == PMD_Bone.KindType.Twist && b.GetFlag(PmxBone.BoneFlags.IsBoneOffset) && pmx.BoneList.InRange(b.To_Bone))
					{
						// For a twist-type bone whose offset points at another bone, the axis
						// becomes the unit vector toward that target. Example: a bone at (0, 1, 0)
						// and a target at (0, 1, 2) give (0, 0, 2), which normalises to (0, 0, 1).
						b.Axis = pmx.BoneList[b.To_Bone].Position - b.Position;
						b.Axis.Normalize();
					}
				}
			}



			// IK kinds are refreshed because the flags of the edited bones may have changed.
			pmx.UpdateBoneIKKind();
			if (updateProc != null) updateProc();

			return true;
		}

		#endregion

		#region Bone IK

		/// <summary>
		/// IKLink削除
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="boneIx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		public static bool RemoveIKLinks(PmxS pmx, int boneIx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The owning bone must be in range and the selection non-empty. Otherwise false is
			// returned before undo.
			if (!CP.InRange(pmx.BoneList, boneIx)) return false;
			if (ix.Length == 0) return false;

			// One Bone snapshot of the IK owner covers every removed link, since the links live
			// inside that bone.
			if (m != null) m.SetUndo(LegacyUndoType.Bone, boneIx);

			var bone = pmx.BoneList[boneIx];
			ix = CP.SortIndexForRemove(ix);

			for(int i = 0; i < ix.Length; i++)
			{
				// Indices that fail CP.InRange are skipped. Removal by position keeps later
				// targets valid only when ix runs from highest to lowest.
				if (CP.InRange(bone.IK.LinkList, ix[i]))
					bone.IK.LinkList.RemoveAt(ix[i]);
			}

			// IK kinds are refreshed since the link list changed.
			pmx.UpdateBoneIKKind();
			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// IKLink変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="boneIx"></param>
		/// <param name="ix1">変更するIKLinkindex(下限)</param>
		/// <param name="ix2">変更するIKLinkindex(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapIKLink(PmxS pmx, int boneIx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The owning bone must be in range before its link list can be read.
			if (!CP.InRange(pmx.BoneList, boneIx)) return false;
			var bone = pmx.BoneList[boneIx];

			// Both link positions must be in range. Otherwise false is returned before undo.
			if (!CP.InRange(bone.IK.LinkList, ix1)) return false;
			if (!CP.InRange(bone.IK.LinkList, ix2)) return false;

			// The undo entry is the whole owning bone, which contains the link list being
			// reordered.
			if (m != null) m.SetUndo(LegacyUndoType.Bone, boneIx);

			//入替
			var l = bone.IK.LinkList[ix1];
			bone.IK.LinkList[ix1] = bone.IK.LinkList[ix2];
			bone.IK.LinkList[ix2] = l;

			// The IK kind data is recomputed after the two links trade places.
			pmx.UpdateBoneIKKind();
			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// IKLinkを移動する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="boneIx"></param>
		/// <param name="ix"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static int SwapRangeIKLink(PmxS pmx, int boneIx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns -1 when the owning bone is out of range or the selection is empty.
			if (!CP.InRange(pmx.BoneList, boneIx)) return -1;
			var bone = pmx.BoneList[boneIx];

			if (ix.Length == 0) return -1;

			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(bone.IK.LinkList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(bone.IK.LinkList.Count, ix, out ret, edge);
			// A negative ret from IndexRemap means no move. It is returned before undo.
			if (ret < 0) return ret;//失敗

			if (m != null)
			{
				// Only the owning bone is snapshotted, since only its link list changes order.
				m.SetUndo(LegacyUndoType.Bone, boneIx);
			}


			//置き換え
			IndexRemap.RemapListObject(bone.IK.LinkList, map);

			if (updateProc != null) updateProc();

			return ret;
		}

		/// <summary>
		/// IKリンク一括追加
		/// 指定のボーンをIKLinkに指定されていなく、ボーンにも指定されていないなら追加
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="boneIx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool AddIKLinkFromIndex(PmxS pmx, int boneIx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The owning bone must be in range and the selection non-empty.
			if (!CP.InRange(pmx.BoneList, boneIx)) return false;
			if (ix.Length == 0) return false;

			if (m != null) m.SetUndo(LegacyUndoType.Bone, boneIx);

			var bone = pmx.BoneList[boneIx];
			// A bone without the IK flag returns false, and no links are added to it.
			if (bone.GetFlag(PmxBone.BoneFlags.IK) == false) return false;


			//既に登録してあるボーンindex
			var tb = CP.ListToTable(bone.IK.LinkList,
				(index) => { return bone.IK.LinkList[index].Bone; });

			//登録処理
			for (int i = 0; i < ix.Length; i++)
			{
				// Bones that are already linked are skipped. Each newly added bone goes into tb at
				// once, so a bone repeated in ix is added only once.
				if (!tb.ContainsKey(ix[i]))
				{
					var lk = new PmxIK.IKLink();
					lk.Bone = ix[i];
					
					bone.IK.LinkList.Add(lk);
					tb.Add(ix[i], 0);
				}

			}

			//適当に並べる
			bone.IK.LinkList.Sort((l, r) => { return r.Bone - l.Bone; });



			// The sort comparator r.Bone - l.Bone orders links by descending bone index, including
			// links that existed before. Example: bones 3, 7, 5 become 7, 5, 3.
			pmx.UpdateBoneIKKind();

			pmx.UpdateBoneIKKind();
			if (updateProc != null) updateProc();

			return true;
		}

		#endregion

		#region Morph

		/// <summary>
		/// モーフ挿入
		/// </summary>
		/// <param name="morph"></param>
		/// <param name="index">挿入index</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool InsertMorph(PmxS pmx, PmxMorph morph, int index, LegacyUndoManager m = null, Action updateProc = null)
		{
			// A null morph returns false before undo. index goes to List.Insert and must be
			// between 0 and the morph count.
			if (morph == null) return false;

			// The morph remap data and the whole morph list form one undo group.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapMorph, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.MorphList, 0, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			//変更時にindexが指定された区間が挿入indexを跨いだ場合は後のindexを修正します
			pmx.EditWithRefIndex((pmxEv) =>
			{
				//挿入
				pmxEv.MorphList.Insert(index, morph);

			}, PmxObjectIndexManager.ObjectType.Morph);



			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 指定モーフをグループ、フリップモーフとして統合
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="flip"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns>追加されたか</returns>
		public static bool JoinToGroupMorph(PmxS pmx, int[] ix, bool flip = false, LegacyUndoManager m = null, Action updateProc = null)
		{
			// An empty selection returns false.
			if (ix.Length == 0) return false;

			// Collects valid indices. A flip morph accepts every in-range index, while a group
			// morph skips morphs that are groups themselves. Out-of-range indices are dropped
			// silently.
			List<int> jx = new List<int>(ix.Length);//グループとして登録するｍindex
			for (int i = 0; i < ix.Length; i++)
			{
				if (pmx.MorphList.InRange(ix[i]))
				{
					var mo = pmx.MorphList[ix[i]];
					if (flip)
					{
						jx.Add(ix[i]);
					}
					else
					{
						if (!mo.IsGroup)
							jx.Add(ix[i]);
					}
				}
			}
			// When nothing valid remains, false is returned before a morph is created or undo is
			// recorded.
			if (jx.Count <= 0) return false;


			//新規モーフ作成
			PmxMorph nwMorph = new PmxMorph();
			nwMorph.Name = CE.GetNewMorphName(pmx.MorphList);
			// The flip flag alone chooses between the Flip and Group kinds.
			nwMorph.Kind = flip ? PmxMorph.OffsetKind.Flip : PmxMorph.OffsetKind.Group;
			//選択されたindexから追加
			for (int i = 0; i < jx.Count; i++)
			{
				// Each member enters with ratio 1, in the order it was selected.
				nwMorph.OffsetList.Add(new PmxGroupMorph() { Index = jx[i], Ratio = 1f});
			}

			// The whole morph list is snapshotted, with index -1, just before the new morph is
			// appended. Appending at the end leaves existing morph indices where they are.
			if (m != null)
			{
				m.SetUndo(LegacyUndoType.MorphList, -1);
			}

			//追加
			pmx.MorphList.Add(nwMorph);


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 指定されたモーフをモーフに対する参照を持つモーフに統合する
		/// 手動追加モーフはエディットボックスが存在しないのに値が影響する
		/// 処理しないモーフはエディットボックカラ追加すればいい
		/// 
		/// 処理モーフ
		/// 頂点ｍｗｵｒｐｈ
		/// ボーンモーフ
		/// グループモーフ フリップモーフ
		/// 材質モーフ
		/// 
		/// 処理しないモーフ
		/// uvモーフ(表情モーフの値がuvをチェックして強調表示に影響するかチェックできない)
		/// インパルスモーフ(表情モーフの値がインパルスの値を保持してしないのでチェックできない)
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="add">加算モーフにするか</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns>一体でも追加されたか</returns>
		public static int JoinMorph(PmxS pmx, int[] ix, bool add = true, LegacyUndoManager m = null, Action updateProc = null)
		{
			// An empty selection returns 0 before any undo entry.
			if (ix.Length == 0) return 0;

			// The node and morph lists are snapshotted together, since the join may change both.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.NodeList, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.MorphList, 0, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			// The count from CE.JoinMorph is returned unchanged. Undo has already been recorded
			// whatever that count is.
			int count = CE.JoinMorph(pmx, ix, add);

			if (updateProc != null) updateProc();

			return count;
		}

		/// <summary>
		/// モーフを複製する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="index"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool DuplicateMorph(PmxS pmx, int index, LegacyUndoManager m = null, Action updateProc = null)
		{
			// An out-of-range source index returns false before undo.
			if (!pmx.MorphList.InRange(index)) return false;

			// The node and morph lists are snapshotted because both the morph list and the node
			// elements change.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.NodeList, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.MorphList, 0, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			//新規モーフ作成(多重参照回避用クローン)
			PmxMorph mrp = new PmxMorph(pmx.MorphList[index], false);
			//オフセットも修正する
			//パネル、オフセットのサイズは確定

			//グループ系は参照を設定
			if (mrp.IsGroup || mrp.IsFlip)
			{
				// For group and flip copies, each offset's RefMorph is set from its numeric Index
				// against the list as it is before the insertion. Offsets whose Index is out of
				// range keep their previous RefMorph.
				PmxGroupMorph gsrc;

				for (int i = 0; i < mrp.OffsetList.Count; i++)
				{
					gsrc = mrp.OffsetList[i] as PmxGroupMorph;
					if (gsrc == null)continue;

					// Offsets that are not PmxGroupMorph are passed over by the continue above.
					var ix3 = gsrc.Index;
					if (pmx.MorphList.InRange(ix3))
					{
						gsrc.RefMorph = pmx.MorphList[ix3];
					}
				}
			}

			//index指定のリファレンスを調整
			pmx.EditWithRefIndex((pmxEv) =>
			{
				//挿入
				pmxEv.MorphList.Insert(index + 1, mrp);

			}, PmxObjectIndexManager.ObjectType.Morph);

			//ノードから参照されているモーフを調整
			for (int i = 0; i < pmx.NodeList.Count; i++)
			{
				// Each node gets a copy of every element that points at the source morph, placed
				// right after it and pointing at index + 1. Example: for index 3, elements [morph
				// 3, bone 0] become [morph 3, morph 4, bone 0].
				var nd = pmx.NodeList[i];
				int c = 0;

				var ls = new List<PmxNode.NodeElement>();
				for (int j = 0; j < nd.ElementList.Count; j++)
				{
					ls.Add(nd.ElementList[j]);

					//複製元の直後に複製先を追加
					var pre = nd.ElementList[j];
					if (pre.ElementType == PmxNode.ElementType.Morph && pre.Index == index)
					{
						var ne = new PmxNode.NodeElement(nd.ElementList[j]);
						ne.Index = index + 1;//複製したので参照先index法をシフト

						ls.Add(ne);
						c++;
					}
				}

				// A node's element list is replaced only when at least one copy was added, so
				// other nodes keep their original list object.
				if(c > 0)
				{
					nd.ElementList.Clear();
					nd.ElementList.AddRange(ls);
				}


			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 複数モーフを複製する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool DuplicateMorph(PmxS pmx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Unlike the single-index overload, this one registers undo only after all changes,
			// and it appends every copy at the end instead of next to its source.
			LegacyUndoBuffer buffer = null;
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.NodeList, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.MorphList, 0, true);

				buffer = m.CreateGroupBuffer(m1, m2);
			}

			//見変更部分(追加する部分)のインデックスの開始地点
			int nxIndex = pmx.MorphList.Count;

			// Maps a source morph index to the index of its copy. nxIndex starts at the current
			// count and grows with each copy. Example: 10 morphs and ix [2, 7] give 2 → 10 and 7 →
			// 11. A repeated index in ix makes Dictionary.Add throw.
			Dictionary<int, int> mpTable = new Dictionary<int, int>(pmx.MorphList.Count);

			//モーフ複製をリストに追加する
			pmx.EditWithRefIndex((pmxEv) =>
			{
				for (int i = 0; i < ix.Length; i++)
				{
					int mx = ix[i];

					var mrp = pmx.MorphList.SafeGet(mx);
					// Indices for which SafeGet yields null are skipped and use up no new index.
					if (mrp == null) continue;

					//複製モーフ
					mpTable.Add(mx, nxIndex++);
					// The copy is built from the source morph with false as the second constructor
					// argument, the same call the single-index overload uses.
					pmxEv.MorphList.Add(new PmxMorph(mrp, false));
				}

			}, PmxObjectIndexManager.ObjectType.Morph);


			//モーフ表示枠
			foreach (var n in pmx.NodeList)
			{
				//要素は途中で追加されるので、開始時の要素数まで処理する
				for (int i = 0, lim = n.ElementList.Count; i < lim; i++)
				{
					// A node element that points at a copied morph gets a matching element for the
					// copy, appended at the end of the same node.
					var ne = n.ElementList[i];
					if (ne.ElementType == PmxNode.ElementType.Morph && mpTable.ContainsKey(ne.Index))
					{
						n.ElementList.Add(new PmxNode.NodeElement()
						{
							ElementType = PmxNode.ElementType.Morph,
							Index = mpTable[ne.Index]
						});
					}
				}
			}

			// The undo group is set only when a manager was supplied. It holds snapshots taken
			// before the duplication.
			if (buffer != null) m.SetUndo(buffer);

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 複数モーフを削除する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool RemoveMorphs(PmxS pmx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			// An empty selection returns false before undo.
			if (ix.Length == 0) return false;

			// The node and morph lists are snapshotted, since morph elements in nodes may be
			// removed too.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.NodeList, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.MorphList, 0, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			ix = CP.SortIndexForRemove(ix);
			pmx.EditWithRefIndex((pmxEv) =>
			{
				//開始時の削除位置からindexを減らしたので特別な変更は不要
				//参照先が指定どおり
				//削除するindex より後の参照をデクリメント
				for (int i = 0; i < ix.Length; i++)
				{
					// Removal follows the order of ix, which keeps later positions valid only when
					// ix runs from highest to lowest.
					pmxEv.MorphList.RemoveAt(ix[i]);
				}
			}, PmxObjectIndexManager.ObjectType.Morph);

			//ノード
			for (int i = 0; i < pmx.NodeList.Count; i++)
			{
				// Morph elements whose index is negative after the removal are dropped from every
				// node, walking backwards so no entry is skipped.
				var nd = pmx.NodeList[i];
				for (int j = nd.ElementList.Count - 1; j >= 0; j--)
				{
					if (nd.ElementList[j].ElementType == PmxNode.ElementType.Morph && nd.ElementList[j].Index < 0)
						nd.ElementList.RemoveAt(j);
				}
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// モーフの前後変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix1">変更するモーフindex(下限)</param>
		/// <param name="ix2">変更するモーフindex(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapMorph(PmxS pmx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Both indices must lie inside MorphList. Otherwise false is returned before undo.
			if (!CP.InRange(pmx.MorphList, ix1)) return false;
			if (!CP.InRange(pmx.MorphList, ix2)) return false;

			// One group holds the morph remap data and both morph entries.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapMorph, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.Morph, ix1, true);
				var m3 = m.ConvertUndoBuffer(LegacyUndoType.Morph, ix2, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2, m3));
			}

			//変更に合わせて各indexの変更
			MorphIndexAdjust.AutoAdjustMorphIndex_Swap(pmx, ix1, ix2);

			//変更
			var mo = pmx.MorphList[ix1];
			// Stored morph indices were swapped by the adjust call before this, while the
			// positions still named the original morphs.
			pmx.MorphList[ix1] = pmx.MorphList[ix2];
			pmx.MorphList[ix2] = mo;


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// モーフを移動する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns>選択の位置 失敗は-1</returns>
		public static int SwapRangeMorph(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns -1 for an empty selection.
			if (ix.Length == 0) return -1;

			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(pmx.MorphList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(pmx.MorphList.Count, ix, out ret, edge);
			// A negative ret means no move. It is returned before undo.
			if (ret < 0) return ret;//失敗

			// The undo group holds the morph remap data and the index map of the move.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapMorph, 0, true);
				var m2 = m.CreateIndexMapBuffer(LegacyUndoType.MorphIndexMap, map);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			// Stored morph indices are remapped with the map before the list itself is reordered
			// with it.
			MorphIndexAdjust.RemapMorphIndex(pmx, map);

			//置き換え
			IndexRemap.RemapListObject(pmx.MorphList, map);

			if (updateProc != null) updateProc();

			return ret;
		}

		#endregion

		#region Morph Offset

		//オフセット

		/// <summary>
		/// モーフのオフセット追加
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="morphIx"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool AddMorphOffsets(PmxS pmx, int morphIx, LegacyUndoManager m = null, Action updateProc = null)
		{
			// An out-of-range morph returns false before undo.
			if (!pmx.MorphList.InRange(morphIx)) return false;

			if (m != null)
				m.SetUndo(LegacyUndoType.Morph, morphIx);

			var mrp = pmx.MorphList[morphIx];
			// Appends one default offset whose type matches the morph kind. Vertex and UV get
			// index 0 and a zero offset, bone and impulse get index 0 with cleared values, group
			// and flip get index 0 and ratio 1, and material gets cleared data with index -1. A
			// kind with no case adds nothing, yet undo is still recorded and true returned.
			switch (mrp.Kind)
			{
				case PmxMorph.OffsetKind.Group:
				case PmxMorph.OffsetKind.Flip:
					//グループモーフ
					var gm = new PmxGroupMorph() { Index = 0, Ratio = 1f};
					mrp.OffsetList.Add(gm);
					break;
				case PmxMorph.OffsetKind.Vertex:
					//頂点モーフ
					var vm = new PmxVertexMorph()
					{
						Index = 0,
						Offset = SlimDX.Vector3.Zero
					};
					mrp.OffsetList.Add(vm);
					break;
				case PmxMorph.OffsetKind.Bone:
					//ボーンモーフ
					var bm = new PmxBoneMorph()
					{
						Index = 0,
					};
					bm.Clear();//クリア
					mrp.OffsetList.Add(bm);
					break;
				case PmxMorph.OffsetKind.Impulse:
					//インパルスモーフ
					var im = new PmxImpulseMorph()
					{
						Index = 0,
					};
					im.Clear();
					mrp.OffsetList.Add(im);
					break;
				case PmxMorph.OffsetKind.UVA0:
				case PmxMorph.OffsetKind.UVA1:
				case PmxMorph.OffsetKind.UVA2:
				case PmxMorph.OffsetKind.UVA3:
				case PmxMorph.OffsetKind.UVA4:
					//uvモーフ
					var um = new PmxUVMorph()
					{
						Index = 0,
						Offset = SlimDX.Vector4.Zero
					};
					mrp.OffsetList.Add(um);
					break;
				case PmxMorph.OffsetKind.Material:
					//材質モーフ
					var mm = new PmxMaterialMorph();
					mm.ClearData();
					mm.Index = -1;

					mrp.OffsetList.Add(mm);
					break;
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// モーフのオフセット複製
		/// ローカルのみ変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="morphIx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool DuplicateMorphOffsets(PmxS pmx, int morphIx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The morph must be in range and the selection non-empty.
			if (!pmx.MorphList.InRange(morphIx)) return false;
			if (ix.Length == 0) return false;

			if (m != null)
				m.SetUndo(LegacyUndoType.Morph, morphIx);

			var mrp = pmx.MorphList[morphIx];

			ix = CP.SortIndexForRemove(ix);

			// Each clone is inserted right after its source. When ix runs from highest to lowest,
			// an insertion never shifts an index still to be handled. Example: offsets a b c d
			// with ix [3, 1] give a b b' c d d'.
			for (int i = 0; i < ix.Length; i++)
			{
				if (mrp.OffsetList.InRange(ix[i]))
				{
					//clone設定
					mrp.OffsetList.Insert(ix[i] + 1, mrp.OffsetList[ix[i]].Clone());
				}
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// モーフのオフセット複数削除
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="morphIx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool RemoveMorphOffsets(PmxS pmx, int morphIx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The morph must be in range and the selection non-empty.
			if (!pmx.MorphList.InRange(morphIx)) return false;
			if (ix.Length == 0) return false;

			if(m != null) m.SetUndo(LegacyUndoType.Morph, morphIx);

			var mrp = pmx.MorphList[morphIx];

			ix = CP.SortIndexForRemove(ix);
			for (int i = 0; i < ix.Length; i++)
			{
				// Positions outside the offset list are skipped. Removal keeps later targets valid
				// only when ix runs from highest to lowest.
				if (mrp.OffsetList.InRange(ix[i]))
				{
					mrp.OffsetList.RemoveAt(ix[i]);
				}
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// モーフのオフセットの変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="morphIx"></param>
		/// <param name="ix1">変更するモーフオフセットindex(下限)</param>
		/// <param name="ix2">変更するモーフオフセットindex(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapMorphOffset(PmxS pmx, int morphIx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The owning morph must be in range before its offsets are read.
			if (!pmx.MorphList.InRange(morphIx)) return false;
			var mrp = pmx.MorphList[morphIx];

			if (!mrp.OffsetList.InRange(ix1)) return false;
			if (!mrp.OffsetList.InRange(ix2)) return false;


			// One Morph snapshot covers the swap, since both offsets belong to the same morph.
			if(m != null) m.SetUndo(LegacyUndoType.Morph, morphIx);


			//変更
			var of = mrp.OffsetList[ix1];
			mrp.OffsetList[ix1] = mrp.OffsetList[ix2];
			mrp.OffsetList[ix2] = of;


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// モーフのオフセットを移動する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="morphIx"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static int SwapRangeMorphOffset(PmxS pmx, int morphIx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns -1 when the morph is out of range or the selection is empty.
			if (!pmx.MorphList.InRange(morphIx)) return -1;
			var mrp = pmx.MorphList[morphIx];

			if (ix.Length == 0) return -1;

			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(mrp.OffsetList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(mrp.OffsetList.Count, ix, out ret, edge);
			// A negative ret from IndexRemap means no move, and nothing is recorded.
			if (ret < 0) return ret;//失敗

			if (m != null)
			{
				// Only the owning morph is snapshotted, because only its offset order changes.
				m.SetUndo(LegacyUndoType.Morph, morphIx);
			}


			//置き換え
			IndexRemap.RemapListObject(mrp.OffsetList, map);

			if (updateProc != null) updateProc();

			return ret;
		}

		/// <summary>
		/// モーフのオフセット一括追加
		/// 指定のindexを種類に応じたオフセットとして追加
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="morphIx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool AddMorphOffsetFromIndex(PmxS pmx, int morphIx, int[] ix, int kind, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The morph must be in range and the selection non-empty.
			if (!pmx.MorphList.InRange(morphIx)) return false;
			if (ix.Length == 0) return false;

			var mrp = pmx.MorphList[morphIx];

			if (m != null)
				m.SetUndo(LegacyUndoType.Morph, morphIx);


			// kind is a plain int: 0 vertex, 1 UV, 2 bone, 3 group, 4 material, 5 impulse. It is
			// not compared with the morph's own Kind. Any other value adds nothing while undo is
			// still recorded and true returned. Each index in ix becomes one offset with zero or
			// default data, and duplicates are not filtered.
			switch (kind)
			{
				case 0:
					// 変形方法 - 頂点
					for (int i = 0; i < ix.Length; i++)
					{
						mrp.OffsetList.Add(new PmxVertexMorph()
						{
							Index = ix[i],
							Offset = SlimDX.Vector3.Zero
						});
					}
					break;
				case 1:
					//UVモーフ
					for (int i = 0; i < ix.Length; i++)
					{
						mrp.OffsetList.Add(new PmxUVMorph()
						{
							Index = ix[i],
							Offset = SlimDX.Vector4.Zero
						});
					}
					break;
				case 2:
					//ボーンモーフ
					for (int i = 0; i < ix.Length; i++)
					{
						mrp.OffsetList.Add(new PmxBoneMorph()
						{
							Index = ix[i]
						});
					}
					break;
				case 3:
					//グループモーフ
					for (int i = 0; i < ix.Length; i++)
					{
						mrp.OffsetList.Add(new PmxGroupMorph()
						{
							Index = ix[i],
							Ratio = 1f
						});
					}
					break;
				case 4:
					//材質モーフ
					for (int i = 0; i < ix.Length; i++)
					{
						mrp.OffsetList.Add(new PmxMaterialMorph()
						{
							Index = ix[i]
						});
					}
					break;
				case 5:
					//インパルスモーフ
					for (int i = 0; i < ix.Length; i++)
					{
						mrp.OffsetList.Add(new PmxImpulseMorph()
						{
							Index = ix[i]
						});
					}
					break;
			}

			if (updateProc != null) updateProc();

			return true;
		}


		#endregion

		#region Node

		/// <summary>
		/// ノード挿入
		/// </summary>
		/// <param name="node"></param>
		/// <param name="index">挿入index</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool InsertNode(PmxS pmx, PmxNode node, int index, LegacyUndoManager m = null, Action updateProc = null)
		{
			// A null node returns false. index goes straight to List.Insert and must be between 0
			// and the node count.
			if (node == null) return false;

			// The whole node list is snapshotted, with index -1.
			if (m != null) m.SetUndo(LegacyUndoType.NodeList, -1);

			pmx.NodeList.Insert(index, node);

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ノード削除
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="system">システム項目も削除するか</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool RemoveNodes(PmxS pmx, int[] ix, bool system = false, LegacyUndoManager m = null, Action updateProc = null)
		{
			// An empty selection returns false before undo.
			if (ix.Length == 0) return false;

			if (m != null)
				m.SetUndo(LegacyUndoType.NodeList, -1);

			ix = CP.SortIndexForRemove(ix);

			//システム項目は指定がない場合は削除しない
			for (int i = 0; i < ix.Length; i++)
			{
				// System nodes survive unless system is true. Positions in ix are not
				// range-checked, and removal keeps later targets valid only when ix runs from
				// highest to lowest.
				if (system || pmx.NodeList[ix[i]].SystemNode == false)
				{
					pmx.NodeList.RemoveAt(ix[i]);
				}
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ノード変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix1">変更する要素index(下限)</param>
		/// <param name="ix2">変更する要素index(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapNode(PmxS pmx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Both positions must lie inside NodeList.
			if (!pmx.NodeList.InRange(ix1)) return false;
			if (!pmx.NodeList.InRange(ix2)) return false;

			//システム項目は入れ替えない
			if (pmx.NodeList[ix1].SystemNode) return false;
			// Neither node may be a system node, so system nodes keep their positions.
			if (pmx.NodeList[ix2].SystemNode) return false;

			// Only the two node entries are snapshotted. No stored index is adjusted here, because
			// this method changes only the order of NodeList.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.Node, ix1, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.Node, ix2, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			//変更
			var nd = pmx.NodeList[ix1];
			pmx.NodeList[ix1] = pmx.NodeList[ix2];
			pmx.NodeList[ix2] = nd;


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 複数ノードを上げ下げする
		/// システム項目は対象としない
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns>選択の位置</returns>
		public static int SwapRangeNode(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns -1 for an empty selection.
			if (ix.Length == 0) return -1;

			//システム項目は動かせないので入れ替え項目を確認
			for (int i = 0; i < ix.Length; i++)
			{
				// A selected system node, or a system node next to a selected one in the move
				// direction, cancels the move with -1. Example: moving node 2 up when node 1 is a
				// system node returns -1.
				if( pmx.NodeList[ix[i]].SystemNode) return -1;

				//位置調整後の項目と隣接を確認
				var ix2 = up ? ix[i] - 1 : ix[i] + 1;
				if (pmx.NodeList.InRange(ix2))
				{
					if (pmx.NodeList[ix2].SystemNode) return -1;
				}
			}

			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(pmx.NodeList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(pmx.NodeList.Count, ix, out ret, edge);
			// A negative ret from IndexRemap means no move, and nothing has been changed.
			if (ret < 0) return ret;//失敗

			//ルートと表情のノードは固定
			List<int> lmap = new List<int>(map);
			// The values 0 and 1 are taken out of map and put back at its front, so the first two
			// slots hold 0 and 1 whatever IndexRemap produced. List.Remove drops only the first
			// occurrence. Example: [1, 0, 2] becomes [0, 1, 2], and [0, 1, 3, 2] stays as it is.
			lmap.Remove(0);
			lmap.Remove(1);
			lmap.Insert(0, 1);
			lmap.Insert(0, 0);
			map = lmap.ToArray();
			// The returned selection position is raised to at least 2, so it never lands on the
			// first two slots.
			if (ret < 2) ret = 2;


			// Only the index map is stored for undo, wrapped in a group of one.
			if (m != null)
			{
				var m2 = m.CreateIndexMapBuffer(LegacyUndoType.NodeIndexMap, map);

				m.SetUndo(m.CreateGroupBuffer(m2));
			}

			//置き換え
			IndexRemap.RemapListObject(pmx.NodeList, map);

			if (updateProc != null) updateProc();

			return ret;
		}

		/// <summary>
		/// ノード要素の追加
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="nodeIx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool AddNodeElements(PmxS pmx, int nodeIx, int[] ix, PmxNode.ElementType elType, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The node must be in range and the selection non-empty.
			if (!pmx.NodeList.InRange(nodeIx)) return false;
			if (ix.Length == 0) return false;

			var nd = pmx.NodeList[nodeIx];

			//既に登録してあるindex(テーブル),追加する要素index
			Dictionary<int, int> rfel;
			// Only bone and morph elements can be added. Any other element type returns false.
			if (elType == PmxNode.ElementType.Bone)
			{
				rfel = CEnum.EnumTable_BoneIndices(pmx);
			}
			else if (elType == PmxNode.ElementType.Morph)
			{
				rfel = CEnum.EnumTable_MorphIndices(pmx);
			}
			else return false;

			List<int> f = new List<int>(ix.Length);
			for (int i = 0; i < ix.Length; i++)
			{
				// Indices found as keys in rfel are left out of f. The rest are added in the order
				// given.
				if (!rfel.ContainsKey(ix[i])) f.Add(ix[i]);
			}
			// When every index is filtered out, false is returned before undo is recorded.
			if (f.Count <= 0) return false;


			//Undo
			if (m != null)
				m.SetUndo(LegacyUndoType.Node, nodeIx);


			// New elements are appended at the end of the node's element list.
			for (int i = 0; i < f.Count; i++)
			{
				nd.ElementList.Add(new PmxNode.NodeElement()
				{
					ElementType = elType,
					Index = f[i]
				});
			}


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ノード要素の削除
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="nodeIx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool RemoveNodeElements(PmxS pmx, int nodeIx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The node must be in range and the selection non-empty.
			if (!pmx.NodeList.InRange(nodeIx)) return false;
			if (ix.Length == 0) return false;

			if (m != null) m.SetUndo(LegacyUndoType.Node, nodeIx);

			var nd = pmx.NodeList[nodeIx];

			ix = CP.SortIndexForRemove(ix);
			for (int i = 0; i < ix.Length; i++)
			{
				// Positions outside the element list are skipped. Removal keeps later targets
				// valid only when ix runs from highest to lowest.
				if (nd.ElementList.InRange(ix[i]))
				{
					nd.ElementList.RemoveAt(ix[i]);
				}
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ノード要素の変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="nodeIx"></param>
		/// <param name="ix1">変更するノード要素index(下限)</param>
		/// <param name="ix2">変更するノード要素index(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapNodeElement(PmxS pmx, int nodeIx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The node must be in range before its elements are read.
			if (!pmx.NodeList.InRange(nodeIx)) return false;
			var nd = pmx.NodeList[nodeIx];

			if (!nd.ElementList.InRange(ix1)) return false;
			if (!nd.ElementList.InRange(ix2)) return false;

			// One Node snapshot covers both elements, since they belong to the same node.
			if (m != null) m.SetUndo(LegacyUndoType.Node, nodeIx);

			//入替
			var mp = nd.ElementList[ix1];
			nd.ElementList[ix1] = nd.ElementList[ix2];
			nd.ElementList[ix2] = mp;

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ノードの要素を移動する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="nodeIx"></param>
		/// <param name="ix"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns>選択位置</returns>
		public static int SwapRangeNodeElement(PmxS pmx, int nodeIx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns -1 for an empty selection or an out-of-range node.
			if (ix.Length == 0) return -1;

			if (!pmx.NodeList.InRange(nodeIx)) return -1;
			var nd = pmx.NodeList[nodeIx];


			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(nd.ElementList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(nd.ElementList.Count, ix, out ret, edge);
			// A negative ret from IndexRemap means no move, and nothing is recorded.
			if (ret < 0) return ret;//失敗

			// Only the owning node is snapshotted, because only its element order changes.
			if (m != null) m.SetUndo(LegacyUndoType.Node, nodeIx);

			//置き換え
			IndexRemap.RemapListObject(nd.ElementList, map);

			if (updateProc != null) updateProc();

			return ret;
		}
		#endregion

		#region Body

		/// <summary>
		/// 剛体挿入
		/// </summary>
		/// <param name="body"></param>
		/// <param name="index">挿入index</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool InsertBody(PmxS pmx, PmxBody body, int index, LegacyUndoManager m = null, Action updateProc = null)
		{
			// A null body returns false before undo. index goes to List.Insert and must be between
			// 0 and the body count.
			if (body == null) return false;

			// The body remap data and the whole body list form one undo group.
			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapBody, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.BodyList, 0, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			//変更時にindexが指定された区間が挿入indexを跨いだ場合は後のindexを修正します
			pmx.EditWithRefIndex((pmxEv) =>
			{
				//挿入
				pmxEv.BodyList.Insert(index, body);

			}, PmxObjectIndexManager.ObjectType.Body);



			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 剛体複数削除
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool RemoveBodys(PmxS pmx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			// An empty selection returns false before undo.
			if (ix.Length == 0) return false;

			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapBody, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.BodyList, 0, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			// Removal inside the edit follows the order of ix, which keeps later positions valid
			// only when ix runs from highest to lowest.
			ix = CP.SortIndexForRemove(ix);
			pmx.EditWithRefIndex((pmxEv) =>
			{
				//開始時の削除位置からindexを減らしたので特別な変更は不要
				//参照先が指定どおりなら
				//削除するindex より後の参照をデクリメント

				for (int i = 0; i < ix.Length; i++)
				{
					pmxEv.BodyList.RemoveAt(ix[i]);
				}

			}, PmxObjectIndexManager.ObjectType.Body);


			// Runs after the bodies are removed and the edit has finished.
			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 剛体の変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix1">変更する剛体index(下限)</param>
		/// <param name="ix2">変更する剛体index(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapBody(PmxS pmx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Both indices must lie inside BodyList. Otherwise false is returned before undo.
			if (!CP.InRange(pmx.BodyList, ix1)) return false;
			if (!CP.InRange(pmx.BodyList, ix2)) return false;

			if (m != null)
			{
				// This undo group records the body remap table, as SwapRangeBody does.
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapBody, 0, true);
				var m2 = m.ConvertUndoBuffer(LegacyUndoType.Body, ix1, true);
				var m3 = m.ConvertUndoBuffer(LegacyUndoType.Body, ix2, true);

				m.SetUndo(m.CreateGroupBuffer(m1, m2, m3));
			}

			//変更に合わせて各剛体indexの変更
			BodyIndexAdjust.AutoAdjustBodyIndex_Swap(pmx, ix1, ix2);

			//変更
			var sb = pmx.BodyList[ix1];
			// Stored body indices were swapped by the adjust call before this, while the positions
			// still named the original bodies.
			pmx.BodyList[ix1] = pmx.BodyList[ix2];
			pmx.BodyList[ix2] = sb;


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 剛体を移動する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns>選択の位置</returns>
		public static int SwapRangeBody(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns -1 for an empty selection.
			if (ix.Length == 0) return -1;

			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(pmx.BodyList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(pmx.BodyList.Count, ix, out ret, edge);
			// A negative ret from IndexRemap means no move, and nothing is recorded.
			if (ret < 0) return ret;//失敗

			if (m != null)
			{
				var m1 = m.ConvertUndoBuffer(LegacyUndoType.RemapBody, 0, true);
				var m2 = m.CreateIndexMapBuffer(LegacyUndoType.BodyIndexMap, map);

				m.SetUndo(m.CreateGroupBuffer(m1, m2));
			}

			// Stored body indices are remapped first. The list is reordered next with the same
			// map, so references and positions change together.
			BodyIndexAdjust.RemapBodyIndex(pmx, map);

			//置き換え
			IndexRemap.RemapListObject(pmx.BodyList, map);

			if (updateProc != null) updateProc();

			return ret;
		}

		#endregion

		#region Joint

		/// <summary>
		/// 連結挿入
		/// </summary>
		/// <param name="joint"></param>
		/// <param name="index">挿入index</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool InsertJoint(PmxS pmx, PmxJoint joint, int index, LegacyUndoManager m = null, Action updateProc = null)
		{
			// A null joint returns false. index goes to List.Insert and must be between 0 and the
			// joint count.
			if (joint == null) return false;

			// The whole joint list is snapshotted, even for one inserted joint.
			if(m != null) m.SetUndo(LegacyUndoType.JointList, 0);

			pmx.JointList.Insert(index, joint);

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 連結複数削除
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool RemoveJoints(PmxS pmx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			if (ix.Length == 0) return false;

			// The whole joint list is snapshotted before removal.
			if (m != null) m.SetUndo(LegacyUndoType.JointList, 0);

			ix = CP.SortIndexForRemove(ix);
			for (int j = 0; j < ix.Length; j++)
			{
				// Positions are not range-checked here. RemoveAt throws
				// ArgumentOutOfRangeException for an index outside the list, and removal keeps
				// later targets valid only when ix runs from highest to lowest.
				pmx.JointList.RemoveAt(ix[j]);
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ジョイント群の変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix1">変更するジョイント群index(下限)</param>
		/// <param name="ix2">変更するジョイント群index(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapJoint(PmxS pmx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Both indices must lie inside JointList.
			if (!CP.InRange(pmx.JointList, ix1)) return false;
			if (!CP.InRange(pmx.JointList, ix2)) return false;

			// The whole joint list is snapshotted, although only two entries trade places.
			if (m != null) m.SetUndo(LegacyUndoType.JointList, 0);

			var jt = pmx.JointList[ix1];
			pmx.JointList[ix1] = pmx.JointList[ix2];
			pmx.JointList[ix2] = jt;


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// 連結を移動する
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static int SwapRangeJoint(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns -1 for an empty selection.
			if (ix.Length == 0) return -1;

			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(pmx.JointList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(pmx.JointList.Count, ix, out ret, edge);
			if (ret < 0) return ret;//失敗

			if (m != null)
			{
				// Only the index map is stored for undo. No stored joint index is remapped.
				var m2 = m.CreateIndexMapBuffer(LegacyUndoType.JointIndexMap, map);

				m.SetUndo(m.CreateGroupBuffer(m2));
			}

			//置き換え
			IndexRemap.RemapListObject(pmx.JointList, map);

			if (updateProc != null) updateProc();

			return ret;
		}

		#endregion

		#region Soft body

		/// <summary>
		/// ソフトボディ挿入
		/// </summary>
		/// <param name="sbody"></param>
		/// <param name="index">挿入index</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool InsertSoftBody(PmxS pmx, PmxSoftBody sbody, int index, LegacyUndoManager m = null, Action updateProc = null)
		{
			// A null soft body returns false. index goes to List.Insert and must be between 0 and
			// the soft body count.
			if (sbody == null) return false;

			// The whole soft body list is snapshotted.
			if (m != null) m.SetUndo(LegacyUndoType.SoftBodyList, 0);

			pmx.SoftBodyList.Insert(index, sbody);

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ソフトボディ複数削除
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool RemoveSoftBodys(PmxS pmx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			if (ix.Length == 0) return false;

			if (m != null)
			{
				m.SetUndo(LegacyUndoType.SoftBodyList, 0);
			}

			//削除は後ろから
			ix = CP.SortIndexForRemove(ix);
			// Positions are not range-checked. RemoveAt throws ArgumentOutOfRangeException for an
			// index outside the list, and removal keeps later targets valid only when ix runs from
			// highest to lowest.
			for (int j = 0; j < ix.Length; j++)
			{
				pmx.SoftBodyList.RemoveAt(ix[j]);
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ソフトボディの変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="ix1">変更するソフトボディindex(下限)</param>
		/// <param name="ix2">変更するソフトボディindex(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapSoftBody(PmxS pmx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Both indices must lie inside SoftBodyList.
			if (!CP.InRange(pmx.SoftBodyList, ix1)) return false;
			if (!CP.InRange(pmx.SoftBodyList, ix2)) return false;

			if (m != null)
			{
				// The whole soft body list is snapshotted for the swap.
				m.SetUndo(LegacyUndoType.SoftBodyList, 0);
			}

			var sb = pmx.SoftBodyList[ix1];
			pmx.SoftBodyList[ix1] = pmx.SoftBodyList[ix2];
			pmx.SoftBodyList[ix2] = sb;


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ソフトボディの移動
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static int SwapRangeSoftBody(PmxS pmx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns -1 for an empty selection.
			if (ix.Length == 0) return -1;

			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(pmx.SoftBodyList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(pmx.SoftBodyList.Count, ix, out ret, edge);
			if (ret < 0) return ret;//失敗

			if (m != null)
			{
				// Only the index map is stored for undo, wrapped in a group of one.
				var m2 = m.CreateIndexMapBuffer(LegacyUndoType.SoftBodyIndexMap, map);

				m.SetUndo(m.CreateGroupBuffer(m2));
			}

			//置き換え
			IndexRemap.RemapListObject(pmx.SoftBodyList, map);

			if (updateProc != null) updateProc();

			return ret;
		}

		/// <summary>
		/// ソフトボディのbody anchorの追加処理
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="sbodyIx"></param>
		/// <param name="ac"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool AddSoftBody_AnchorBody(PmxS pmx, int sbodyIx, PmxSoftBody.BodyAnchor[] ac, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The soft body must be in range and at least one anchor must be given.
			if (!pmx.SoftBodyList.InRange(sbodyIx)) return false;
			if (ac.Length == 0) return false;

			var sb = pmx.SoftBodyList[sbodyIx];

			if (m != null) m.SetUndo(LegacyUndoType.SoftBody, sbodyIx);

			for (int i = 0; i < ac.Length; i++)
			{
				// Anchors are appended as given, with no check for duplicates or for the indices
				// they hold.
				sb.BodyAnchorList.Add(ac[i]);
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ソフトボディのbody anchorの削除処理
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="sbodyIx"></param>
		/// <param name="ix"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool RemoveSoftBody_AnchorBody(PmxS pmx, int sbodyIx, int[] ix, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The soft body must be in range and the selection non-empty.
			if (!pmx.SoftBodyList.InRange(sbodyIx)) return false;
			if (ix.Length == 0) return false;

			if (m != null) m.SetUndo(LegacyUndoType.SoftBody, sbodyIx);

			var sb = pmx.SoftBodyList[sbodyIx];

			ix = CP.SortIndexForRemove(ix);
			for (int i = 0; i < ix.Length; i++)
			{
				// Positions outside the anchor list are skipped. Removal keeps later targets valid
				// only when ix runs from highest to lowest.
				if (sb.BodyAnchorList.InRange(ix[i]))
				{
					sb.BodyAnchorList.RemoveAt(ix[i]);
				}
			}

			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ソフトボディのｂodyanchorの変更
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="sbodyIx"></param>
		/// <param name="ix1">変更するanchor要素index(下限)</param>
		/// <param name="ix2">変更するanchor要素index(上限)</param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static bool SwapSoftBody_AnchorBody(PmxS pmx, int sbodyIx, int ix1, int ix2, LegacyUndoManager m = null, Action updateProc = null)
		{
			// The soft body must be in range before its anchors are read.
			if (!pmx.SoftBodyList.InRange(sbodyIx)) return false;

			var sb = pmx.SoftBodyList[sbodyIx];
			if (!sb.BodyAnchorList.InRange(ix1)) return false;
			if (!sb.BodyAnchorList.InRange(ix2)) return false;

			// One SoftBody snapshot covers both anchors.
			if (m != null) m.SetUndo(LegacyUndoType.SoftBody, sbodyIx);

			//変更
			var sbc = sb.BodyAnchorList[ix1];
			sb.BodyAnchorList[ix1] = sb.BodyAnchorList[ix2];
			sb.BodyAnchorList[ix2] = sbc;


			if (updateProc != null) updateProc();

			return true;
		}

		/// <summary>
		/// ソフトボディのbohyanchroの移動
		/// </summary>
		/// <param name="pmx"></param>
		/// <param name="sbodyIx"></param>
		/// <param name="ix"></param>
		/// <param name="up"></param>
		/// <param name="m"></param>
		/// <param name="updateProc"></param>
		/// <returns></returns>
		public static int SwapRangeSoftBody_AnchorBody(PmxS pmx, int sbodyIx, int[] ix, bool up, bool edge, LegacyUndoManager m = null, Action updateProc = null)
		{
			// Returns -1 for an empty selection or an out-of-range soft body.
			if (ix.Length == 0) return -1;

			if (!pmx.SoftBodyList.InRange(sbodyIx)) return -1;
			var sb = pmx.SoftBodyList[sbodyIx];


			int[] map = null;
			int ret = -1;

			//現在の選択を移動する
			if (up) map = CommonLib.Index.IndexRemap.Up(sb.BodyAnchorList.Count, ix, out ret, edge);
			else map = CommonLib.Index.IndexRemap.Down(sb.BodyAnchorList.Count, ix, out ret, edge);
			if (ret < 0) return ret;//失敗

			if (m != null)
			{
				// Only the owning soft body is snapshotted, because only its anchor order changes.
				m.SetUndo(LegacyUndoType.SoftBody, sbodyIx);
			}

			//置き換え
			IndexRemap.RemapListObject(sb.BodyAnchorList, map);

			if (updateProc != null) updateProc();

			return ret;
		}

		#endregion

		#region Diff

		/// <summary>
		/// Copies the header member selected by item from src to dst. Keys that are not header keys
		/// fall through the switch and leave dst unchanged.
		/// </summary>
		public static void UpdateItem_Header(PmxEditItem item, PmxHeader src, PmxHeader dst)
		{
			switch (item)
			{
				case PmxEditItem.Header:
					// The Header key copies everything through FromHeader. The keys below copy one
					// member each.
					dst.FromHeader(src);//Header
					break;
				case PmxEditItem.Header_Ver:
					dst.Ver = src.Ver;//Header.Ver
					break;
				case PmxEditItem.Header_Enc:
					// Only the string encoding and the additional UV count inside ElementFormat
					// have their own keys.
					dst.ElementFormat.StringEnc = src.ElementFormat.StringEnc;//Header. 文字エンコード方式
					break;
				case PmxEditItem.Header_UVACount:
					dst.ElementFormat.UVACount = src.ElementFormat.UVACount;//Header. 追加UV数
					break;
			}
		}

		/// <summary>
		/// Copies the model info member selected by item. ModelInfo copies the whole object, and
		/// the other keys copy one string each.
		/// </summary>
		public static void UpdateItem_ModelInfo(PmxEditItem item, PmxModelInfo src, PmxModelInfo dst)
		{
			switch (item)
			{
				case PmxEditItem.ModelInfo:
					dst.FromModelInfo(src);//ModelInfo
					break;
				case PmxEditItem.ModelInfo_Name:
					dst.ModelName = src.ModelName;//ModelInfo. モデル名
					break;
				case PmxEditItem.ModelInfo_NameE:
					dst.ModelNameE = src.ModelNameE;//ModelInfo. モデル名(英)
					break;
				case PmxEditItem.ModelInfo_Comment:
					dst.Comment = src.Comment;//ModelInfo. モデル説明文
					break;
				case PmxEditItem.ModelInfo_CommentE:
					dst.CommentE = src.CommentE;//ModelInfo. モデル説明文(英)
					break;
			}
		}

		/// <summary>
		/// Copies the vertex member selected by item. Each vector has one key for the whole value
		/// and one per component, so a component edit leaves the other components of dst as they
		/// were.
		/// </summary>
		public static void UpdateItem_Vertex(PmxEditItem item, PmxVertex src, PmxVertex dst)
		{
			switch (item)
			{
				case PmxEditItem.Vertex:
					dst.FromPmxVertex(src);//Vertex
					break;
				case PmxEditItem.Vertex_Position:
					// Assigns the whole position vector. The _X, _Y and _Z keys below change a
					// single component.
					dst.Position = src.Position;//Vertex.座標
					break;
				case PmxEditItem.Vertex_Position_X:
					dst.Position.X = src.Position.X;//Vertex.座標.X
					break;
				case PmxEditItem.Vertex_Position_Y:
					dst.Position.Y = src.Position.Y;//Vertex.座標.Y
					break;
				case PmxEditItem.Vertex_Position_Z:
					dst.Position.Z = src.Position.Z;//Vertex.座標.Z
					break;
				case PmxEditItem.Vertex_Normal:
					dst.Normal = src.Normal;//Vertex.法線方向
					break;
				case PmxEditItem.Vertex_Normal_X:
					dst.Normal.X = src.Normal.X;//Vertex.法線方向.X
					break;
				case PmxEditItem.Vertex_Normal_Y:
					dst.Normal.Y = src.Normal.Y;//Vertex.法線方向.Y
					break;
				case PmxEditItem.Vertex_Normal_Z:
					dst.Normal.Z = src.Normal.Z;//Vertex.法線方向.Z
					break;
				case PmxEditItem.Vertex_UV:
					dst.UV = src.UV;//Vertex.UV
					break;
				case PmxEditItem.Vertex_UV_X:
					dst.UV.X = src.UV.X;//Vertex.UV.X
					break;
				case PmxEditItem.Vertex_UV_Y:
					dst.UV.Y = src.UV.Y;//Vertex.UV.Y
					break;
				case PmxEditItem.Vertex_UVA:
					// All four additional UV entries are copied, whatever UVACount the header
					// holds.
					for (int uv = 0; uv < 4; uv++)
						dst.UVA[uv] = src.UVA[uv];//Vertex.追加UV
					break;
				case PmxEditItem.Vertex_UVA1:
					dst.UVA[0] = src.UVA[0];//Vertex.追加UV1
					break;
				case PmxEditItem.Vertex_UVA1_X:
					dst.UVA[0].X = src.UVA[0].X;//Vertex.追加UV1.X
					break;
				case PmxEditItem.Vertex_UVA1_Y:
					dst.UVA[0].Y = src.UVA[0].Y;//Vertex.追加UV1.Y
					break;
				case PmxEditItem.Vertex_UVA1_Z:
					dst.UVA[0].Z = src.UVA[0].Z;//Vertex.追加UV1.Z
					break;
				case PmxEditItem.Vertex_UVA1_W:
					dst.UVA[0].W = src.UVA[0].W;//Vertex.追加UV1.W
					break;


				case PmxEditItem.Vertex_UVA2:
					dst.UVA[1] = src.UVA[1];//Vertex.追加UV2
					break;
				case PmxEditItem.Vertex_UVA2_X:
					dst.UVA[1].X = src.UVA[1].X;//Vertex.追加UV2.X
					break;
				case PmxEditItem.Vertex_UVA2_Y:
					dst.UVA[1].Y = src.UVA[1].Y;//Vertex.追加UV2.Y
					break;
				case PmxEditItem.Vertex_UVA2_Z:
					dst.UVA[1].Z = src.UVA[1].Z;//Vertex.追加UV2.Z
					break;
				case PmxEditItem.Vertex_UVA2_W:
					dst.UVA[1].W = src.UVA[1].W;//Vertex.追加UV2.W
					break;

				case PmxEditItem.Vertex_UVA3:
					dst.UVA[2] = src.UVA[2];//Vertex.追加UV3
					break;
				case PmxEditItem.Vertex_UVA3_X:
					dst.UVA[2].X = src.UVA[2].X;//Vertex.追加UV3.X
					break;
				case PmxEditItem.Vertex_UVA3_Y:
					dst.UVA[2].Y = src.UVA[2].Y;//Vertex.追加UV3.Y
					break;
				case PmxEditItem.Vertex_UVA3_Z:
					dst.UVA[2].Z = src.UVA[2].Z;//Vertex.追加UV3.Z
					break;
				case PmxEditItem.Vertex_UVA3_W:
					dst.UVA[2].W = src.UVA[2].W;//Vertex.追加UV3.W
					break;

				case PmxEditItem.Vertex_UVA4:
					dst.UVA[3] = src.UVA[3];//Vertex.追加UV4
					break;
				case PmxEditItem.Vertex_UVA4_X:
					dst.UVA[3].X = src.UVA[3].X;//Vertex.追加UV4.X
					break;
				case PmxEditItem.Vertex_UVA4_Y:
					dst.UVA[3].Y = src.UVA[3].Y;//Vertex.追加UV4.Y
					break;
				case PmxEditItem.Vertex_UVA4_Z:
					dst.UVA[3].Z = src.UVA[3].Z;//Vertex.追加UV4.Z
					break;
				case PmxEditItem.Vertex_UVA4_W:
					dst.UVA[3].W = src.UVA[3].W;//Vertex.追加UV4.W
					break;
				case PmxEditItem.Vertex_DeformType:
					dst.Deform = src.Deform;//Vertex.ウエイト変形方式
					break;
				case PmxEditItem.Vertex_Weight:
					// All four weight slots are copied whole, bone and value together. The
					// per-slot keys below copy one slot, or only its Bone or Value.
					for (int w = 0; w < 4; w++)
						dst.Weight[w] = src.Weight[w];//Vertex.ウエイト
					break;
				case PmxEditItem.Vertex_Weight0:
					dst.Weight[0] = src.Weight[0];//Vertex.ウエイト0
					break;
				case PmxEditItem.Vertex_Weight0_Bone:
					dst.Weight[0].Bone = src.Weight[0].Bone;//Vertex.ウエイト0.参照Bone
					break;
				case PmxEditItem.Vertex_Weight0_Value:
					dst.Weight[0].Value = src.Weight[0].Value;//Vertex.ウエイト0.値
					break;

				case PmxEditItem.Vertex_Weight1:
					dst.Weight[1] = src.Weight[1];//Vertex.ウエイト1
					break;
				case PmxEditItem.Vertex_Weight1_Bone:
					dst.Weight[1].Bone = src.Weight[1].Bone;//Vertex.ウエイト1.参照Bone
					break;
				case PmxEditItem.Vertex_Weight1_Value:
					dst.Weight[1].Value = src.Weight[1].Value;//Vertex.ウエイト1.値
					break;

				case PmxEditItem.Vertex_Weight2:
					dst.Weight[2] = src.Weight[2];//Vertex.ウエイト2
					break;
				case PmxEditItem.Vertex_Weight2_Bone:
					dst.Weight[2].Bone = src.Weight[2].Bone;//Vertex.ウエイト2.参照Bone
					break;
				case PmxEditItem.Vertex_Weight2_Value:
					dst.Weight[2].Value = src.Weight[2].Value;//Vertex.ウエイト2.値
					break;

				case PmxEditItem.Vertex_Weight3:
					dst.Weight[3] = src.Weight[3];//Vertex.ウエイト3
					break;
				case PmxEditItem.Vertex_Weight3_Bone:
					dst.Weight[3].Bone = src.Weight[3].Bone;//Vertex.ウエイト3.参照Bone
					break;
				case PmxEditItem.Vertex_Weight3_Value:
					dst.Weight[3].Value = src.Weight[3].Value;//Vertex.ウエイト3.値
					break;

				case PmxEditItem.Vertex_EdgeScale:
					dst.EdgeScale = src.EdgeScale;//Vertex.エッジ倍率
					break;

				case PmxEditItem.Vertex_SDEF_C:
					dst.C0 = src.C0;//Vertex.SDEF.C成分
					break;
				case PmxEditItem.Vertex_SDEF_C_X:
					dst.C0.X = src.C0.X;//Vertex.SDEF.C成分.X
					break;
				case PmxEditItem.Vertex_SDEF_C_Y:
					dst.C0.Y = src.C0.Y;//Vertex.SDEF.C成分.Y
					break;
				case PmxEditItem.Vertex_SDEF_C_Z:
					dst.C0.Z = src.C0.Z;//Vertex.SDEF.C成分.Z
					break;

				case PmxEditItem.Vertex_SDEF_R0:
					dst.R0 = src.R0;//Vertex.SDEF.R0成分
					break;
				case PmxEditItem.Vertex_SDEF_R0_X:
					dst.R0.X = src.R0.X;//Vertex.SDEF.R0成分.X
					break;
				case PmxEditItem.Vertex_SDEF_R0_Y:
					dst.R0.Y = src.R0.Y;//Vertex.SDEF.R0成分.Y
					break;
				case PmxEditItem.Vertex_SDEF_R0_Z:
					dst.R0.Z = src.R0.Z;//Vertex.SDEF.R0成分.Z
					break;

				case PmxEditItem.Vertex_SDEF_R1:
					dst.R1 = src.R1;//Vertex.SDEF.R1成分
					break;
				case PmxEditItem.Vertex_SDEF_R1_X:
					dst.R1.X = src.R1.X;//Vertex.SDEF.R1成分.X
					break;
				case PmxEditItem.Vertex_SDEF_R1_Y:
					dst.R1.Y = src.R1.Y;//Vertex.SDEF.R1成分.Y
					break;
				case PmxEditItem.Vertex_SDEF_R1_Z:
					dst.R1.Z = src.R1.Z;//Vertex.SDEF.R1成分.Z
					break;
			}
		}

		/// <summary>
		/// Applies a face edit to three separate vertex indices passed by ref. The Face key copies
		/// all three, and Face_V0 to Face_V2 copy one.
		/// </summary>
		public static void UpdateItem_Face(PmxEditItem item, int src_v0, int src_v1, int src_v2, ref int dst_v0, ref int dst_v1, ref int dst_v2)
		{
			switch (item)
			{
				case PmxEditItem.Face:
					dst_v0 = src_v0; dst_v1 = src_v1; dst_v2 = src_v2;//Face
					break;
				case PmxEditItem.Face_V0:
					dst_v0 = src_v0;//Face.頂点0
					break;
				case PmxEditItem.Face_V1:
					dst_v1 = src_v1;//Face.頂点1
					break;
				case PmxEditItem.Face_V2:
					dst_v2 = src_v2;//Face.頂点2
					break;
			}
		}
		/// <summary>
		/// ListのFaseへ直接始動で代入
		/// </summary>
		/// <param name="item"></param>
		/// <param name="src_v0"></param>
		/// <param name="src_v1"></param>
		/// <param name="src_v2"></param>
		/// <param name="faceList"></param>
		/// <param name="fx"></param>
		public static void UpdateItem_Face(PmxEditItem item, int src_v0, int src_v1, int src_v2, List<int> faceList, int fx)
		{
			// Writes straight into a flat face list, where fx is the slot of the triangle's first
			// vertex. Example: fx = 6 writes slots 6, 7 and 8 for Face, or only slot 7 for
			// Face_V1. The List indexer throws ArgumentOutOfRangeException when fx + 2 is past the
			// end.
			switch (item)
			{
				case PmxEditItem.Face:
					faceList[fx] = src_v0;
					faceList[fx + 1] = src_v1;
					faceList[fx + 2] = src_v2;
					break;
				case PmxEditItem.Face_V0:
					faceList[fx] = src_v0;
					break;
				case PmxEditItem.Face_V1:
					faceList[fx + 1] = src_v1;
					break;
				case PmxEditItem.Face_V2:
					faceList[fx + 2] = src_v2;
					break;
			}
		}

		/// <summary>
		/// src-to-dstのプロパティを転送する
		/// </summary>
		/// <param name="item"></param>
		/// <param name="src"></param>
		/// <param name="dst"></param>
		public static void UpdateItem_Material(PmxEditItem item, PmxMaterial src, PmxMaterial dst)
		{
			// Copies the material member selected by item. Colour members have a whole-value key
			// and per-channel keys.
			switch (item)
			{
				case PmxEditItem.Material:
					dst.FromPmxMaterial(src, false);
					break;
				case PmxEditItem.Material_Name:
					dst.Name = src.Name;
					break;
				case PmxEditItem.Material_NameE:
					dst.NameE = src.NameE;
					break;
				case PmxEditItem.Material_Diffuse:
					// Copies the RGB channels of Diffuse and keeps dst's own alpha. Example: src
					// (0.2, 0.4, 0.6, 1.0) with dst alpha 0.5 gives (0.2, 0.4, 0.6, 0.5).
					dst.Diffuse = new SlimDX.Color4(new SlimDX.Vector4(src.Diffuse.ToVector3(), dst.Diffuse.Alpha));
					break;
				case PmxEditItem.Material_Diffuse_R:
					dst.Diffuse.Red = src.Diffuse.Red;
					break;
				case PmxEditItem.Material_Diffuse_G:
					dst.Diffuse.Green = src.Diffuse.Green;
					break;
				case PmxEditItem.Material_Diffuse_B:
					dst.Diffuse.Blue = src.Diffuse.Blue;
					break;
				case PmxEditItem.Material_Diffuse_A:
					dst.Diffuse.Alpha = src.Diffuse.Alpha;
					break;
				case PmxEditItem.Material_Specular:
					dst.Specular = src.Specular;
					break;
				case PmxEditItem.Material_Specular_R:
					dst.Specular.Red = src.Specular.Red;
					break;
				case PmxEditItem.Material_Specular_G:
					dst.Specular.Green = src.Specular.Green;
					break;
				case PmxEditItem.Material_Specular_B:
					dst.Specular.Blue = src.Specular.Blue;
					break;
				case PmxEditItem.Material_Specular_Power:
					dst.Power = src.Power;
					break;
				case PmxEditItem.Material_Ambient:
					dst.Ambient = src.Ambient;
					break;
				case PmxEditItem.Material_Ambient_R:
					dst.Ambient.Red = src.Ambient.Red;
					break;
				case PmxEditItem.Material_Ambient_G:
					dst.Ambient.Green = src.Ambient.Green;
					break;
				case PmxEditItem.Material_Ambient_B:
					dst.Ambient.Blue = src.Ambient.Blue;
					break;
				case PmxEditItem.Material_DiffuseAmbient:
					dst.Ambient = src.Ambient;
					// The combined key copies Ambient whole and Diffuse RGB, again keeping dst's
					// diffuse alpha.
					dst.Diffuse = new SlimDX.Color4(new SlimDX.Vector4(src.Diffuse.ToVector3(), dst.Diffuse.Alpha));
					break;
				case PmxEditItem.Material_Flags_DrawBoth:
					// Each flag key copies the one flag named in its SetFlag call and leaves dst's
					// other flags alone.
					dst.SetFlag(PmxMaterial.MaterialFlags.IsDraw, src.GetFlag(PmxMaterial.MaterialFlags.IsDraw));
					break;
				case PmxEditItem.Material_Flags_Shadow:
					dst.SetFlag(PmxMaterial.MaterialFlags.IsShadow, src.GetFlag(PmxMaterial.MaterialFlags.IsShadow));
					break;
				case PmxEditItem.Material_Flags_SelfShadowMap:
					dst.SetFlag(PmxMaterial.MaterialFlags.IsSelfShadowMap, src.GetFlag(PmxMaterial.MaterialFlags.IsSelfShadowMap));
					break;
				case PmxEditItem.Material_Flags_SelfShadow:
					dst.SetFlag(PmxMaterial.MaterialFlags.IsSelfShadow, src.GetFlag(PmxMaterial.MaterialFlags.IsSelfShadow));
					break;
				case PmxEditItem.Material_Flags_VertexColor:
					dst.SetFlag(PmxMaterial.MaterialFlags.IsExclusive, src.GetFlag(PmxMaterial.MaterialFlags.IsExclusive));
					break;
				case PmxEditItem.Material_Flags_ExDraw:
					dst.SetFlag(PmxMaterial.MaterialFlags.IsDrawPoint, src.GetFlag(PmxMaterial.MaterialFlags.IsDrawPoint));
					// ExDraw copies two flags together, IsDrawPoint and IsDrawLine.
					dst.SetFlag(PmxMaterial.MaterialFlags.IsDrawLine, src.GetFlag(PmxMaterial.MaterialFlags.IsDrawLine));
					break;
				case PmxEditItem.Material_Flags_Edge:
					dst.SetFlag(PmxMaterial.MaterialFlags.IsEdge, src.GetFlag(PmxMaterial.MaterialFlags.IsEdge));
					break;
				case PmxEditItem.Material_EdgeSize:
					dst.EdgeSize = src.EdgeSize;
					break;
				case PmxEditItem.Material_EdgeColor:
					dst.EdgeColor = src.EdgeColor;
					break;
				case PmxEditItem.Material_EdgeColor_R:
					dst.EdgeColor.Red = src.EdgeColor.Red;
					break;
				case PmxEditItem.Material_EdgeColor_G:
					dst.EdgeColor.Green = src.EdgeColor.Green;
					break;
				case PmxEditItem.Material_EdgeColor_B:
					dst.EdgeColor.Blue = src.EdgeColor.Blue;
					break;
				case PmxEditItem.Material_EdgeColor_A:
					dst.EdgeColor.Alpha = src.EdgeColor.Alpha;
					break;
				case PmxEditItem.Material_FaceCount:
					dst.FaceCount = src.FaceCount;
					break;
				case PmxEditItem.Material_Tex:
					dst.Tex = src.Tex;
					break;
				case PmxEditItem.Material_Sphere:
					dst.Sphere = src.Sphere;
					break;
				case PmxEditItem.Material_SphereMode:
					dst.SphereMode = src.SphereMode;
					break;
				case PmxEditItem.Material_Toon:
					dst.Toon = src.Toon;
					break;
				case PmxEditItem.Material_Memo:
					dst.Memo = src.Memo;
					break;
			}
		}

		/// <summary>
		/// Copies the bone member selected by item. Every key not listed here falls to the default
		/// branch, which passes it to UpdateItem_IK.
		/// </summary>
		public static void UpdateItem_Bone(PmxEditItem item, PmxBone src, PmxBone dst)
		{
			switch (item)
			{
				case PmxEditItem.Bone:
					// The Bone key copies everything through FromPmxBone, with false as the second
					// argument.
					dst.FromPmxBone(src, false);
					break;
				case PmxEditItem.Bone_Name:
					dst.Name = src.Name;
					break;
				case PmxEditItem.Bone_NameE:
					dst.NameE = src.NameE;
					break;
				case PmxEditItem.Bone_Flags_ToBone:
					dst.SetFlag(PmxBone.BoneFlags.IsBoneOffset, src.GetFlag(PmxBone.BoneFlags.IsBoneOffset));
					break;
				case PmxEditItem.Bone_Flags_Rotation:
					dst.SetFlag(PmxBone.BoneFlags.IsRotatable, src.GetFlag(PmxBone.BoneFlags.IsRotatable));
					break;
				case PmxEditItem.Bone_Flags_Translation:
					dst.SetFlag(PmxBone.BoneFlags.IsMovable, src.GetFlag(PmxBone.BoneFlags.IsMovable));
					break;
				case PmxEditItem.Bone_Flags_Visible:
					dst.SetFlag(PmxBone.BoneFlags.IsVisible, src.GetFlag(PmxBone.BoneFlags.IsVisible));
					break;
				case PmxEditItem.Bone_Flags_Enable:
					dst.SetFlag(PmxBone.BoneFlags.IsControllable, src.GetFlag(PmxBone.BoneFlags.IsControllable));
					break;
				case PmxEditItem.Bone_Flags_IK:
					dst.SetFlag(PmxBone.BoneFlags.IK, src.GetFlag(PmxBone.BoneFlags.IK));
					break;
				case PmxEditItem.Bone_Flags_AppendLocal:
					dst.SetFlag(PmxBone.BoneFlags.IsLocalAddition, src.GetFlag(PmxBone.BoneFlags.IsLocalAddition));
					break;
				case PmxEditItem.Bone_Flags_AppendRotation:
					dst.SetFlag(PmxBone.BoneFlags.AddRotation, src.GetFlag(PmxBone.BoneFlags.AddRotation));
					break;
				case PmxEditItem.Bone_Flags_AppendTranslation:
					dst.SetFlag(PmxBone.BoneFlags.AddMovement, src.GetFlag(PmxBone.BoneFlags.AddMovement));
					break;
				case PmxEditItem.Bone_Flags_FixAxis:
					dst.SetFlag(PmxBone.BoneFlags.IsAxisFixed, src.GetFlag(PmxBone.BoneFlags.IsAxisFixed));
					break;
				case PmxEditItem.Bone_Flags_LocalFrame:
					dst.SetFlag(PmxBone.BoneFlags.IsLocalAxis, src.GetFlag(PmxBone.BoneFlags.IsLocalAxis));
					break;
				case PmxEditItem.Bone_Flags_AfterPhysics:
					dst.SetFlag(PmxBone.BoneFlags.IsAfterPhysics, src.GetFlag(PmxBone.BoneFlags.IsAfterPhysics));
					break;
				case PmxEditItem.Bone_Flags_ExtParent:
					dst.SetFlag(PmxBone.BoneFlags.IsExternalParent, src.GetFlag(PmxBone.BoneFlags.IsExternalParent));
					break;
				case PmxEditItem.Bone_Parent:
					dst.Parent = src.Parent;
					break;
				case PmxEditItem.Bone_To_Bone:
					dst.To_Bone = src.To_Bone;
					break;
				case PmxEditItem.Bone_To_Offset:
					dst.To_Offset = src.To_Offset;
					break;
				case PmxEditItem.Bone_To_Offset_X:
					dst.To_Offset.X = src.To_Offset.X;
					break;
				case PmxEditItem.Bone_To_Offset_Y:
					dst.To_Offset.Y = src.To_Offset.Y;
					break;
				case PmxEditItem.Bone_To_Offset_Z:
					dst.To_Offset.Z = src.To_Offset.Z;
					break;
				case PmxEditItem.Bone_Position:
					dst.Position = src.Position;
					break;
				case PmxEditItem.Bone_Position_X:
					dst.Position.X = src.Position.X;
					break;
				case PmxEditItem.Bone_Position_Y:
					dst.Position.Y = src.Position.Y;
					break;
				case PmxEditItem.Bone_Position_Z:
					dst.Position.Z = src.Position.Z;
					break;
				case PmxEditItem.Bone_Level:
					dst.Level = src.Level;
					break;
				case PmxEditItem.Bone_AppendParent:
					dst.AddParent = src.AddParent;
					break;
				case PmxEditItem.Bone_AppendRatio:
					dst.AddRatio = src.AddRatio;
					break;
				case PmxEditItem.Bone_Axis:
					dst.Axis = src.Axis;
					break;
				case PmxEditItem.Bone_Axis_X:
					dst.Axis.X = src.Axis.X;
					break;
				case PmxEditItem.Bone_Axis_Y:
					dst.Axis.Y = src.Axis.Y;
					break;
				case PmxEditItem.Bone_Axis_Z:
					dst.Axis.Z = src.Axis.Z;
					break;
				case PmxEditItem.Bone_LocalX:
					dst.LocalX = src.LocalX;
					break;
				case PmxEditItem.Bone_LocalX_X:
					dst.LocalX.X = src.LocalX.X;
					break;
				case PmxEditItem.Bone_LocalX_Y:
					dst.LocalX.Y = src.LocalX.Y;
					break;
				case PmxEditItem.Bone_LocalX_Z:
					dst.LocalX.Z = src.LocalX.Z;
					break;
				case PmxEditItem.Bone_LocalZ:
					dst.LocalZ = src.LocalZ;
					break;
				case PmxEditItem.Bone_LocalZ_X:
					dst.LocalZ.X = src.LocalZ.X;
					break;
				case PmxEditItem.Bone_LocalZ_Y:
					dst.LocalZ.Y = src.LocalZ.Y;
					break;
				case PmxEditItem.Bone_LocalZ_Z:
					dst.LocalZ.Z = src.LocalZ.Z;
					break;
				case PmxEditItem.Bone_ExtKey:
					dst.ExtKey = src.ExtKey;
					break;
				default:
					// Delegating the default lets IK keys be applied through the bone. A key that
					// matches neither switch leaves dst unchanged.
					UpdateItem_IK(item, src.IK, dst.IK);
					break;
			}
		}

		/// <summary>
		/// Copies the IK member selected by item.
		/// </summary>
		public static void UpdateItem_IK(PmxEditItem item, PmxIK src, PmxIK dst)
		{
			switch (item)
			{
				case PmxEditItem.IK:
					dst.FromPmxIK(src);//IK
					break;
				case PmxEditItem.IK_Target:
					dst.Target = src.Target;//IK.Bone
					break;
				case PmxEditItem.IK_LoopCount:
					dst.LoopCount = src.LoopCount;//IK.LoopCount
					break;
				case PmxEditItem.IK_Angle:
					dst.Angle = src.Angle;//IK.LimitRadian
					break;
				case PmxEditItem.IK_Link:
					{
						// Only the first min(source count, destination count) links are replaced
						// with clones. Extra destination links stay and extra source links are
						// ignored. Example: 3 source links and 5 destination links replace the
						// first 3 and keep the last 2.
						int c = Math.Min(src.LinkList.Count, dst.LinkList.Count);
						for (int i = 0; i < c; i++)
							dst.LinkList[i] = src.LinkList[i].Clone();
					}
					break;
			}
		}

		/// <summary>
		/// Copies the IK link member selected by item.
		/// </summary>
		public static void UpdateItem_IKLink(PmxEditItem item, PmxIK.IKLink src, PmxIK.IKLink dst)
		{
			switch (item)
			{
				case PmxEditItem.IKLink:
					dst.FromIKLink(src);//IK.Link
					break;
				case PmxEditItem.IKLink_Bone:
					dst.Bone = src.Bone;//IK.Link.Bone
					break;
				case PmxEditItem.IKLink_IsLimit:
					dst.IsLimit = src.IsLimit;//IK.Link.IsLimit
					break;
				case PmxEditItem.IKLink_Low:
					dst.Low = src.Low;//IK.Link.Limit.Low
					break;
				// The per-axis keys copy both the low and the high limit for that axis. The _Low_
				// and _High_ keys below copy one side only.
				case PmxEditItem.IKLink_X:
					dst.Low.X = src.Low.X;
					dst.High.X = src.High.X;
					break;
				case PmxEditItem.IKLink_Y:
					dst.Low.Y = src.Low.Y;
					dst.High.Y = src.High.Y;
					break;
				case PmxEditItem.IKLink_Z:
					dst.Low.Z = src.Low.Z;
					dst.High.Z = src.High.Z;
					break;
				case PmxEditItem.IKLink_Low_X:
					dst.Low.X = src.Low.X;//IK.Link.Limit.Low.X
					break;
				case PmxEditItem.IKLink_Low_Y:
					dst.Low.Y = src.Low.Y;//IK.Link.Limit.Low.Y
					break;
				case PmxEditItem.IKLink_Low_Z:
					dst.Low.Z = src.Low.Z;//IK.Link.Limit.Low.Z
					break;
				case PmxEditItem.IKLink_High:
					dst.High = src.High;//IK.Link.Limit.High
					break;
				case PmxEditItem.IKLink_High_X:
					dst.High.X = src.High.X;//IK.Link.Limit.High.X
					break;
				case PmxEditItem.IKLink_High_Y:
					dst.High.Y = src.High.Y;//IK.Link.Limit.High.Y
					break;
				case PmxEditItem.IKLink_High_Z:
					dst.High.Z = src.High.Z;//IK.Link.Limit.High.Z
					break;
			}
		}

		/// <summary>
		/// Copies the morph member selected by item.
		/// </summary>
		public static void UpdateItem_Morph(PmxEditItem item, PmxMorph src, PmxMorph dst)
		{
			switch (item)
			{
				case PmxEditItem.Morph:
					dst.FromPmxMorph(src, false);
					break;
				case PmxEditItem.Morph_Name:
					dst.Name = src.Name;
					break;
				case PmxEditItem.Morph_NameE:
					dst.NameE = src.NameE;
					break;
				case PmxEditItem.Morph_Panel:
					dst.Panel = src.Panel;
					break;
				case PmxEditItem.Morph_Kind:
					dst.Kind = src.Kind;
					break;
				case PmxEditItem.Morph_Offset:
					{
						// Only the first min(source count, destination count) offsets are replaced
						// with clones, so the destination keeps its own length.
						int c = Math.Min(src.OffsetList.Count, dst.OffsetList.Count);
						for (int i = 0; i < c; i++)
							dst.OffsetList[i] = src.OffsetList[i].Clone();
					}
					break;
			}
		}
		/// <summary>
		/// Copies the base offset fields shared by every morph offset type.
		/// </summary>
		public static void UpdateItem_BaseMorph(PmxEditItem item, PmxBaseMorph src, PmxBaseMorph dst)
		{
			switch (item)
			{
				case PmxEditItem.BaseMorph:
					dst.FromPmxBaseMorph(src);//Morph.Offset
					break;
				case PmxEditItem.BaseMorph_BaseIndex:
					dst.BaseIndex = src.BaseIndex;//Morph.Offset.BaseIndex
					break;
			}
		}
		/// <summary>
		/// BaseMorphをキャストせずにｋindで処理
		/// </summary>
		/// <param name="item"></param>
		/// <param name="src"></param>
		/// <param name="dst"></param>
		/// <param name="kind">キャストするタイプ</param>
		public static void UpdateItem_MorphOffset(PmxEditItem item, PmxMorph.OffsetKind kind, PmxBaseMorph src, PmxBaseMorph dst)
		{
			// Dispatches on kind and casts both offsets with as. kind must match the actual offset
			// type, because the handlers dereference both arguments.
			switch (kind)
			{
				case PmxMorph.OffsetKind.Group:
				case PmxMorph.OffsetKind.Flip:
					// Group and flip offsets share the PmxGroupMorph type and its handler.
					UpdateItem_GroupMorph(item, src as PmxGroupMorph, dst as PmxGroupMorph);
					break;
				case PmxMorph.OffsetKind.Vertex:
					UpdateItem_VertexMorph(item, src as PmxVertexMorph, dst as PmxVertexMorph);
					break;
				case PmxMorph.OffsetKind.Bone:
					UpdateItem_BoneMorph(item, src as PmxBoneMorph, dst as PmxBoneMorph);
					break;
				case PmxMorph.OffsetKind.Impulse:
					UpdateItem_ImpulseMorph(item, src as PmxImpulseMorph, dst as PmxImpulseMorph);
					break;
				case PmxMorph.OffsetKind.Material:
					UpdateItem_MaterialMorph(item, src as PmxMaterialMorph, dst as PmxMaterialMorph);
					break;
				case PmxMorph.OffsetKind.UVA0:
				case PmxMorph.OffsetKind.UVA1:
				case PmxMorph.OffsetKind.UVA2:
				case PmxMorph.OffsetKind.UVA3:
				case PmxMorph.OffsetKind.UVA4:
					UpdateItem_UVMorph(item, src as PmxUVMorph, dst as PmxUVMorph);
					break;
			}
		}

		/// <summary>
		/// Copies the vertex-morph offset member selected by item.
		/// </summary>
		public static void UpdateItem_VertexMorph(PmxEditItem item, PmxVertexMorph src, PmxVertexMorph dst)
		{
			switch (item)
			{
				case PmxEditItem.VertexMorph:
					dst.FromPmxVertexMorph(src);//Morph.Vertex
					break;
				case PmxEditItem.VertexMorph_Index:
					dst.Index = src.Index;//Morph.Vertex.Index
					break;
				case PmxEditItem.VertexMorph_Offset:
					dst.Offset = src.Offset;//Morph.Vertex.Offset
					break;
				case PmxEditItem.VertexMorph_Offset_X:
					dst.Offset.X = src.Offset.X;//Morph.Vertex.Offset.X
					break;
				case PmxEditItem.VertexMorph_Offset_Y:
					dst.Offset.Y = src.Offset.Y;//Morph.Vertex.Offset.Y
					break;
				case PmxEditItem.VertexMorph_Offset_Z:
					dst.Offset.Z = src.Offset.Z;//Morph.Vertex.Offset.Z
					break;
			}
		}

		/// <summary>
		/// Copies the UV-morph offset member selected by item. The offset is four components wide.
		/// </summary>
		public static void UpdateItem_UVMorph(PmxEditItem item, PmxUVMorph src, PmxUVMorph dst)
		{
			switch (item)
			{
				case PmxEditItem.UVMorph:
					dst.FromPmxUVMorph(src);//Morph.UV
					break;
				case PmxEditItem.UVMorph_Index:
					dst.Index = src.Index;//Morph.UV.Index
					break;
				case PmxEditItem.UVMorph_Offset:
					dst.Offset = src.Offset;//Morph.UV.Offset
					break;
				case PmxEditItem.UVMorph_Offset_X:
					dst.Offset.X = src.Offset.X;//Morph.UV.Offset.X
					break;
				case PmxEditItem.UVMorph_Offset_Y:
					dst.Offset.Y = src.Offset.Y;//Morph.UV.Offset.Y
					break;
				case PmxEditItem.UVMorph_Offset_Z:
					dst.Offset.Z = src.Offset.Z;//Morph.UV.Offset.Z
					break;
				case PmxEditItem.UVMorph_Offset_W:
					dst.Offset.W = src.Offset.W;//Morph.UV.Offset.W
					break;
			}
		}

		/// <summary>
		/// Copies the bone-morph offset member selected by item.
		/// </summary>
		public static void UpdateItem_BoneMorph(PmxEditItem item, PmxBoneMorph src, PmxBoneMorph dst)
		{
			switch (item)
			{
				case PmxEditItem.BoneMorph:
					dst.FromPmxBoneMorph(src);//Morph.Bone
					break;
				case PmxEditItem.BoneMorph_Index:
					dst.Index = src.Index;//Morph.Bone.Index
					break;
				case PmxEditItem.BoneMorph_Translation:
					dst.Translation = src.Translation;//Morph.Bone.Translation
					break;
				case PmxEditItem.BoneMorph_Translation_X:
					dst.Translation.X = src.Translation.X;//Morph.Bone.Translation.X
					break;
				case PmxEditItem.BoneMorph_Translation_Y:
					dst.Translation.Y = src.Translation.Y;//Morph.Bone.Translation.Y
					break;
				case PmxEditItem.BoneMorph_Translation_Z:
					dst.Translation.Z = src.Translation.Z;//Morph.Bone.Translation.Z
					break;
				case PmxEditItem.BoneMorph_Rotaion:
				case PmxEditItem.BoneMorph_Rotaion_X:
				case PmxEditItem.BoneMorph_Rotaion_Y:
				case PmxEditItem.BoneMorph_Rotaion_Z:
					// The whole-rotation key and each of the three component keys all copy the
					// whole Rotaion value.
					dst.Rotaion = src.Rotaion;//Morph.Bone.Rotaion
					break;
			}
		}

		/// <summary>
		/// Impulse offsets reuse the bone-morph keys. The translation keys map to Velocity and the
		/// rotation keys to Torque, and ImpulseMorph_Local is the one impulse-only key.
		/// </summary>
		public static void UpdateItem_ImpulseMorph(PmxEditItem item, PmxImpulseMorph src, PmxImpulseMorph dst)
		{
			switch (item)
			{
				// The BoneMorph key copies the whole impulse offset through FromPmxImpulseMorph.
				case PmxEditItem.BoneMorph:
					dst.FromPmxImpulseMorph(src);//Morph.Bone
					break;
				case PmxEditItem.BoneMorph_Index:
					dst.Index = src.Index;//Morph.Bone.Index
					break;
				case PmxEditItem.ImpulseMorph_Local:
					dst.Local = src.Local;//Morph.Impulse.Local
					break;
				case PmxEditItem.BoneMorph_Translation:
					dst.Velocity = src.Velocity;//Morph.Bone.Translation
					break;
				case PmxEditItem.BoneMorph_Translation_X:
					dst.Velocity.X = src.Velocity.X;//Morph.Bone.Translation.X
					break;
				case PmxEditItem.BoneMorph_Translation_Y:
					dst.Velocity.Y = src.Velocity.Y;//Morph.Bone.Translation.Y
					break;
				case PmxEditItem.BoneMorph_Translation_Z:
					dst.Velocity.Z = src.Velocity.Z;//Morph.Bone.Translation.Z
					break;
				case PmxEditItem.BoneMorph_Rotaion:
					dst.Torque = src.Torque;//Morph.Bone.Rotaion
					break;
				case PmxEditItem.BoneMorph_Rotaion_X:
					dst.Torque.X = src.Torque.X;//Morph.Bone.Rotaion.X
					break;
				case PmxEditItem.BoneMorph_Rotaion_Y:
					dst.Torque.Y = src.Torque.Y;//Morph.Bone.Rotaion.Y
					break;
				case PmxEditItem.BoneMorph_Rotaion_Z:
					dst.Torque.Z = src.Torque.Z;//Morph.Bone.Rotaion.Z
					break;
			}
		}

		/// <summary>
		/// Copies the material-morph offset member selected by item. The colour and texture data
		/// are four-component vectors, addressed as X to W under R, G, B and A keys.
		/// </summary>
		public static void UpdateItem_MaterialMorph(PmxEditItem item, PmxMaterialMorph src, PmxMaterialMorph dst)
		{
			switch (item)
			{
				case PmxEditItem.MaterialMorph:
					dst.FromPmxMaterialMorph(src);//Morph.Material
					break;
				case PmxEditItem.MaterialMorph_Index:
					dst.Index = src.Index;//Morph.Material.Index
					break;
				case PmxEditItem.MaterialMorph_Op:
					dst.Op = src.Op;//Morph.Material.Op
					break;
				case PmxEditItem.MaterialMorph_Diffuse:
					dst.Data.Diffuse = src.Data.Diffuse;//Morph.Mat.Data.Diffuse
					break;
				case PmxEditItem.MaterialMorph_Diffuse_R:
					dst.Data.Diffuse.X = src.Data.Diffuse.X;//Morph.Mat.Data.Diffuse.X
					break;
				case PmxEditItem.MaterialMorph_Diffuse_G:
					dst.Data.Diffuse.Y = src.Data.Diffuse.Y;//Morph.Mat.Data.Diffuse.Y
					break;
				case PmxEditItem.MaterialMorph_Diffuse_B:
					dst.Data.Diffuse.Z = src.Data.Diffuse.Z;//Morph.Mat.Data.Diffuse.Z
					break;
				case PmxEditItem.MaterialMorph_Diffuse_A:
					dst.Data.Diffuse.W = src.Data.Diffuse.W;//Morph.Mat.Data.Diffuse.W
					break;
				case PmxEditItem.MaterialMorph_Specular:
					dst.Data.Specular = src.Data.Specular;//Morph.Mat.Data.Specular
					break;
				case PmxEditItem.MaterialMorph_Specular_R:
					dst.Data.Specular.X = src.Data.Specular.X;//Morph.Mat.Data.Specular.X
					break;
				case PmxEditItem.MaterialMorph_Specular_G:
					dst.Data.Specular.Y = src.Data.Specular.Y;//Morph.Mat.Data.Specular.Y
					break;
				case PmxEditItem.MaterialMorph_Specular_B:
					dst.Data.Specular.Z = src.Data.Specular.Z;//Morph.Mat.Data.Specular.Z
					break;
				case PmxEditItem.MaterialMorph_Specular_Power:
					// The specular power key maps to the W component of Data.Specular.
					dst.Data.Specular.W = src.Data.Specular.W;//Morph.Mat.Data.Specular.W
					break;
				case PmxEditItem.MaterialMorph_Ambient:
					dst.Data.Ambient = src.Data.Ambient;//Morph.Mat.Data.Ambient
					break;
				case PmxEditItem.MaterialMorph_Ambient_R:
					dst.Data.Ambient.X = src.Data.Ambient.X;//Morph.Mat.Data.Ambient.X
					break;
				case PmxEditItem.MaterialMorph_Ambient_G:
					dst.Data.Ambient.Y = src.Data.Ambient.Y;//Morph.Mat.Data.Ambient.Y
					break;
				case PmxEditItem.MaterialMorph_Ambient_B:
					dst.Data.Ambient.Z = src.Data.Ambient.Z;//Morph.Mat.Data.Ambient.Z
					break;
				case PmxEditItem.MaterialMorph_EdgeSize:
					dst.Data.EdgeSize = src.Data.EdgeSize;//Morph.Mat.Data.EdgeSize
					break;
				case PmxEditItem.MaterialMorph_EdgeColor:
					dst.Data.EdgeColor = src.Data.EdgeColor;//Morph.Mat.Data.EdgeColor
					break;
				case PmxEditItem.MaterialMorph_EdgeColor_R:
					dst.Data.EdgeColor.X = src.Data.EdgeColor.X;//Morph.Mat.Data.EdgeColor.X
					break;
				case PmxEditItem.MaterialMorph_EdgeColor_G:
					dst.Data.EdgeColor.Y = src.Data.EdgeColor.Y;//Morph.Mat.Data.EdgeColor.Y
					break;
				case PmxEditItem.MaterialMorph_EdgeColor_B:
					dst.Data.EdgeColor.Z = src.Data.EdgeColor.Z;//Morph.Mat.Data.EdgeColor.Z
					break;
				case PmxEditItem.MaterialMorph_EdgeColor_A:
					dst.Data.EdgeColor.W = src.Data.EdgeColor.W;//Morph.Mat.Data.EdgeColor.W
					break;
				case PmxEditItem.MaterialMorph_Tex:
					dst.Data.Tex = src.Data.Tex;//Morph.Mat.Data.Tex
					break;
				case PmxEditItem.MaterialMorph_Tex_R:
					dst.Data.Tex.X = src.Data.Tex.X;//Morph.Mat.Data.Tex.X
					break;
				case PmxEditItem.MaterialMorph_Tex_G:
					dst.Data.Tex.Y = src.Data.Tex.Y;//Morph.Mat.Data.Tex.Y
					break;

				case PmxEditItem.MaterialMorph_Tex_B:
					dst.Data.Tex.Z = src.Data.Tex.Z;//Morph.Mat.Data.Tex.Z
					break;
				case PmxEditItem.MaterialMorph_Tex_A:
					dst.Data.Tex.W = src.Data.Tex.W;//Morph.Mat.Data.Tex.W
					break;
				case PmxEditItem.MaterialMorph_Sphere:
					dst.Data.Sphere = src.Data.Sphere;//Morph.Mat.Data.Sphere
					break;
				case PmxEditItem.MaterialMorph_Sphere_R:
					dst.Data.Sphere.X = src.Data.Sphere.X;//Morph.Mat.Data.Sphere.X
					break;
				case PmxEditItem.MaterialMorph_Sphere_G:
					dst.Data.Sphere.Y = src.Data.Sphere.Y;//Morph.Mat.Data.Sphere.Y
					break;
				case PmxEditItem.MaterialMorph_Sphere_B:
					dst.Data.Sphere.Z = src.Data.Sphere.Z;//Morph.Mat.Data.Sphere.Z
					break;
				case PmxEditItem.MaterialMorph_Sphere_A:
					dst.Data.Sphere.W = src.Data.Sphere.W;//Morph.Mat.Data.Sphere.W
					break;
				case PmxEditItem.MaterialMorph_Toon:
					dst.Data.Toon = src.Data.Toon;//Morph.Mat.Data.Toon
					break;
				case PmxEditItem.MaterialMorph_Toon_R:
					dst.Data.Toon.X = src.Data.Toon.X;//Morph.Mat.Data.Toon.X
					break;
				case PmxEditItem.MaterialMorph_Toon_G:
					dst.Data.Toon.Y = src.Data.Toon.Y;//Morph.Mat.Data.Toon.Y
					break;
				case PmxEditItem.MaterialMorph_Toon_B:
					dst.Data.Toon.Z = src.Data.Toon.Z;//Morph.Mat.Data.Toon.Z
					break;
				case PmxEditItem.MaterialMorph_Toon_A:
					dst.Data.Toon.W = src.Data.Toon.W;//Morph.Mat.Data.Toon.W
					break;
			}
		}

		/// <summary>
		/// Copies the group-morph offset member selected by item: the whole offset, its index or
		/// its ratio.
		/// </summary>
		public static void UpdateItem_GroupMorph(PmxEditItem item, PmxGroupMorph src, PmxGroupMorph dst)
		{
			switch (item)
			{
				case PmxEditItem.GroupMorph:
					dst.FromPmxGroupMorph(src);//Morph.Group
					break;
				case PmxEditItem.GroupMorph_Index:
					dst.Index = src.Index;//Morph.Group.Index
					break;
				case PmxEditItem.GroupMorph_Ratio:
					dst.Ratio = src.Ratio;//Morph.Group.Ratio
					break;
			}
		}

		/// <summary>
		/// Copies the display-node member selected by item. A system destination node is never
		/// changed by this method.
		/// </summary>
		public static void UpdateItem_Node(PmxEditItem item, PmxNode src, PmxNode dst)
		{
			// The early return applies to every key, including a plain name change.
			if (dst.SystemNode) return;

			switch (item)
			{
				case PmxEditItem.Node:
					dst.FromPmxNode(src, false);
					break;
				case PmxEditItem.Node_Name:
					dst.Name = src.Name;
					break;
				case PmxEditItem.Node_NameE:
					dst.NameE = src.NameE;
					break;
				case PmxEditItem.Node_SystemNode:
					dst.SystemNode = src.SystemNode;
					break;
				case PmxEditItem.Node_Element:
					{
						// Only the first min(source count, destination count) elements are
						// replaced with clones. The destination's extra elements stay.
						int c = Math.Min(src.ElementList.Count, dst.ElementList.Count);
						for (int i = 0; i < c; i++)
							dst.ElementList[i] = src.ElementList[i].Clone();
					}
					break;
			}
		}

		/// <summary>
		/// Copies the node element member selected by item: the whole element, its type or its
		/// index.
		/// </summary>
		public static void UpdateItem_NodeElement(PmxEditItem item, PmxNode.NodeElement src, PmxNode.NodeElement dst)
		{
			switch (item)
			{
				case PmxEditItem.NodeElement:
					dst.FromNodeElement(src);//Node.NodeElement
					break;
				case PmxEditItem.NodeElement_ElementType:
					dst.ElementType = src.ElementType;//Node.NodeElement.ElementType
					break;
				case PmxEditItem.NodeElement_Index:
					dst.Index = src.Index;//Node.NodeElement.Index
					break;


			}
		}

		/// <summary>
		/// Copies the rigid body member selected by item.
		/// </summary>
		public static void UpdateItem_Body(PmxEditItem item, PmxBody src, PmxBody dst)
		{
			switch (item)
			{
				case PmxEditItem.Body:
					dst.FromPmxBody(src, false);
					break;
				case PmxEditItem.Body_Name:
					dst.Name = src.Name;//Body
					break;
				case PmxEditItem.Body_NameE:
					dst.NameE = src.NameE;//Body
					break;
				case PmxEditItem.Body_Mode:
					dst.Mode = src.Mode;//Body
					break;
				case PmxEditItem.Body_Bone:
					dst.Bone = src.Bone;//Body
					break;
				case PmxEditItem.Body_Group:
					dst.Group = src.Group;//Body
					break;
				case PmxEditItem.Body_PassGroup:
					// Copies all pass-group flags through FromFlagBits. The 16 keys below copy one
					// flag each.
					dst.PassGroup.FromFlagBits(src.PassGroup.Flags);//Body
					break;
				case PmxEditItem.Body_PassGroup_1:
					// Key numbers are one-based and array slots zero-based: PassGroup_1 is
					// Flags[0] and PassGroup_16 is Flags[15].
					dst.PassGroup.Flags[0] = src.PassGroup.Flags[0];//Body
					break;
				case PmxEditItem.Body_PassGroup_2:
					dst.PassGroup.Flags[1] = src.PassGroup.Flags[1];//Body
					break;
				case PmxEditItem.Body_PassGroup_3:
					dst.PassGroup.Flags[2] = src.PassGroup.Flags[2];//Body
					break;
				case PmxEditItem.Body_PassGroup_4:
					dst.PassGroup.Flags[3] = src.PassGroup.Flags[3];//Body
					break;
				case PmxEditItem.Body_PassGroup_5:
					dst.PassGroup.Flags[4] = src.PassGroup.Flags[4];//Body
					break;
				case PmxEditItem.Body_PassGroup_6:
					dst.PassGroup.Flags[5] = src.PassGroup.Flags[5];//Body
					break;
				case PmxEditItem.Body_PassGroup_7:
					dst.PassGroup.Flags[6] = src.PassGroup.Flags[6];//Body
					break;
				case PmxEditItem.Body_PassGroup_8:
					dst.PassGroup.Flags[7] = src.PassGroup.Flags[7];//Body
					break;
				case PmxEditItem.Body_PassGroup_9:
					dst.PassGroup.Flags[8] = src.PassGroup.Flags[8];//Body
					break;
				case PmxEditItem.Body_PassGroup_10:
					dst.PassGroup.Flags[9] = src.PassGroup.Flags[9];//Body
					break;
				case PmxEditItem.Body_PassGroup_11:
					dst.PassGroup.Flags[10] = src.PassGroup.Flags[10];//Body
					break;
				case PmxEditItem.Body_PassGroup_12:
					dst.PassGroup.Flags[11] = src.PassGroup.Flags[11];//Body
					break;
				case PmxEditItem.Body_PassGroup_13:
					dst.PassGroup.Flags[12] = src.PassGroup.Flags[12];//Body
					break;
				case PmxEditItem.Body_PassGroup_14:
					dst.PassGroup.Flags[13] = src.PassGroup.Flags[13];//Body
					break;
				case PmxEditItem.Body_PassGroup_15:
					dst.PassGroup.Flags[14] = src.PassGroup.Flags[14];//Body
					break;
				case PmxEditItem.Body_PassGroup_16:
					dst.PassGroup.Flags[15] = src.PassGroup.Flags[15];//Body
					break;
				case PmxEditItem.Body_BoxType:
					dst.BoxType = src.BoxType;//Body
					break;
				case PmxEditItem.Body_BoxSize:
					dst.BoxSize = src.BoxSize;//Body
					break;
				case PmxEditItem.Body_BoxSize_X:
					dst.BoxSize.X = src.BoxSize.X;//Body
					break;
				case PmxEditItem.Body_BoxSize_Y:
					dst.BoxSize.Y = src.BoxSize.Y;//Body
					break;
				case PmxEditItem.Body_BoxSize_Z:
					dst.BoxSize.Z = src.BoxSize.Z;//Body
					break;
				case PmxEditItem.Body_Position:
					dst.Position = src.Position;//Body
					break;
				case PmxEditItem.Body_Position_X:
					dst.Position.X = src.Position.X;//Body
					break;
				case PmxEditItem.Body_Position_Y:
					dst.Position.Y = src.Position.Y;//Body
					break;
				case PmxEditItem.Body_Position_Z:
					dst.Position.Z = src.Position.Z;//Body
					break;
				case PmxEditItem.Body_Rotation:
					dst.Rotation = src.Rotation;//Body
					break;
				case PmxEditItem.Body_Rotation_X:
					dst.Rotation.X = src.Rotation.X;//Body
					break;
				case PmxEditItem.Body_Rotation_Y:
					dst.Rotation.Y = src.Rotation.Y;//Body
					break;
				case PmxEditItem.Body_Rotation_Z:
					dst.Rotation.Z = src.Rotation.Z;//Body
					break;
				case PmxEditItem.Body_Mass:
					dst.Mass = src.Mass;//Body
					break;
				case PmxEditItem.Body_PositionDamping:
					dst.PositionDamping = src.PositionDamping;//Body
					break;
				case PmxEditItem.Body_RotationDamping:
					dst.RotationDamping = src.RotationDamping;//Body
					break;
				case PmxEditItem.Body_Restitution:
					dst.Restitution = src.Restitution;//Body
					break;
				case PmxEditItem.Body_Friction:
					dst.Friction = src.Friction;//Body
					break;
			}
		}

		/// <summary>
		/// Copies the joint member selected by item.
		/// </summary>
		public static void UpdateItem_Joint(PmxEditItem item, PmxJoint src, PmxJoint dst)
		{
			switch (item)
			{
				case PmxEditItem.Joint:
					dst.FromPmxJoint(src, false);//Joint
					break;
				case PmxEditItem.Joint_Name:
					dst.Name = src.Name;//Joint
					break;
				case PmxEditItem.Joint_NameE:
					dst.NameE = src.NameE;//Joint
					break;
				case PmxEditItem.Joint_Kind:
					dst.Kind = src.Kind;//Joint
					break;
				case PmxEditItem.Joint_BodyA:
					dst.BodyA = src.BodyA;//Joint
					break;
				case PmxEditItem.Joint_BodyB:
					dst.BodyB = src.BodyB;//Joint
					break;
				case PmxEditItem.Joint_Position:
					dst.Position = src.Position;//Joint
					break;
				case PmxEditItem.Joint_Position_X:
					dst.Position.X = src.Position.X;//Joint
					break;
				case PmxEditItem.Joint_Position_Y:
					dst.Position.Y = src.Position.Y;//Joint
					break;
				case PmxEditItem.Joint_Position_Z:
					dst.Position.Z = src.Position.Z;//Joint
					break;
				case PmxEditItem.Joint_Rotation:
					dst.Rotation = src.Rotation;//Joint
					break;
				case PmxEditItem.Joint_Rotation_X:
					dst.Rotation.X = src.Rotation.X;//Joint
					break;
				case PmxEditItem.Joint_Rotation_Y:
					dst.Rotation.Y = src.Rotation.Y;//Joint
					break;
				case PmxEditItem.Joint_Rotation_Z:
					dst.Rotation.Z = src.Rotation.Z;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveX:
					// The per-axis limit keys copy the low and the high bound together. The _Low
					// and _High keys below copy one side.
					dst.Limit_MoveLow.X = src.Limit_MoveLow.X;//Joint
					dst.Limit_MoveHigh.X = src.Limit_MoveHigh.X;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveY:
					dst.Limit_MoveLow.Y = src.Limit_MoveLow.Y;//Joint
					dst.Limit_MoveHigh.Y = src.Limit_MoveHigh.Y;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveZ:
					dst.Limit_MoveLow.Z = src.Limit_MoveLow.Z;//Joint
					dst.Limit_MoveHigh.Z = src.Limit_MoveHigh.Z;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveLow:
					dst.Limit_MoveLow = src.Limit_MoveLow;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveLow_X:
					dst.Limit_MoveLow.X = src.Limit_MoveLow.X;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveLow_Y:
					dst.Limit_MoveLow.Y = src.Limit_MoveLow.Y;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveLow_Z:
					dst.Limit_MoveLow.Z = src.Limit_MoveLow.Z;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveHigh:
					dst.Limit_MoveHigh = src.Limit_MoveHigh;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveHigh_X:
					dst.Limit_MoveHigh.X = src.Limit_MoveHigh.X;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveHigh_Y:
					dst.Limit_MoveHigh.Y = src.Limit_MoveHigh.Y;//Joint
					break;
				case PmxEditItem.Joint_Limit_MoveHigh_Z:
					dst.Limit_MoveHigh.Z = src.Limit_MoveHigh.Z;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleX:
					dst.Limit_AngleLow.X = src.Limit_AngleLow.X;//Joint
					dst.Limit_AngleHigh.X = src.Limit_AngleHigh.X;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleY:
					dst.Limit_AngleLow.Y = src.Limit_AngleLow.Y;//Joint
					dst.Limit_AngleHigh.Y = src.Limit_AngleHigh.Y;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleZ:
					dst.Limit_AngleLow.Z = src.Limit_AngleLow.Z;//Joint
					dst.Limit_AngleHigh.Z = src.Limit_AngleHigh.Z;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleLow:
					dst.Limit_AngleLow = src.Limit_AngleLow;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleLow_X:
					dst.Limit_AngleLow.X = src.Limit_AngleLow.X;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleLow_Y:
					dst.Limit_AngleLow.Y = src.Limit_AngleLow.Y;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleLow_Z:
					dst.Limit_AngleLow.Z = src.Limit_AngleLow.Z;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleHigh:
					dst.Limit_AngleHigh = src.Limit_AngleHigh;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleHigh_X:
					dst.Limit_AngleHigh.X = src.Limit_AngleHigh.X;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleHigh_Y:
					dst.Limit_AngleHigh.Y = src.Limit_AngleHigh.Y;//Joint
					break;
				case PmxEditItem.Joint_Limit_AngleHigh_Z:
					dst.Limit_AngleHigh.Z = src.Limit_AngleHigh.Z;//Joint
					break;
				case PmxEditItem.Joint_SpConst_Move:
					dst.SpConst_Move = src.SpConst_Move;//Joint
					break;
				case PmxEditItem.Joint_SpConst_Move_X:
					dst.SpConst_Move.X = src.SpConst_Move.X;//Joint
					break;
				case PmxEditItem.Joint_SpConst_Move_Y:
					dst.SpConst_Move.Y = src.SpConst_Move.Y;//Joint
					break;
				case PmxEditItem.Joint_SpConst_Move_Z:
					dst.SpConst_Move.Z = src.SpConst_Move.Z;//Joint
					break;
				case PmxEditItem.Joint_SpConst_Rotate:
					dst.SpConst_Rotate = src.SpConst_Rotate;//Joint
					break;
				case PmxEditItem.Joint_SpConst_Rotate_X:
					dst.SpConst_Rotate.X = src.SpConst_Rotate.X;//Joint
					break;
				case PmxEditItem.Joint_SpConst_Rotate_Y:
					dst.SpConst_Rotate.Y = src.SpConst_Rotate.Y;//Joint
					break;
				case PmxEditItem.Joint_SpConst_Rotate_Z:
					dst.SpConst_Rotate.Z = src.SpConst_Rotate.Z;//Joint
					break;


			}
		}

		/// <summary>
		/// Copies the soft body member selected by item.
		/// </summary>
		public static void UpdateItem_SoftBody(PmxEditItem item, PmxSoftBody src, PmxSoftBody dst)
		{
			switch (item)
			{
				case PmxEditItem.SoftBody:
					dst.FromPmxSoftBody(src, false);//SoftBody
					break;
				case PmxEditItem.SoftBody_Name:
					dst.Name = src.Name;//SoftBody
					break;
				case PmxEditItem.SoftBody_NameE:
					dst.NameE = src.NameE;//SoftBody
					break;
				case PmxEditItem.SoftBody_Shape:
					dst.Shape = src.Shape;//SoftBody
					break;
				case PmxEditItem.SoftBody_Material:
					dst.Material = src.Material;//SoftBody
					break;
				case PmxEditItem.SoftBody_TotalMass:
					dst.TotalMass = src.TotalMass;//SoftBody
					break;
				case PmxEditItem.SoftBody_Margin:
					dst.Margin = src.Margin;//SoftBody
					break;
				case PmxEditItem.SoftBody_Group:
					dst.Group = src.Group;//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup:
					// Copies all pass-group flags. The 16 keys below map one-based key numbers to
					// the zero-based slots 0 to 15.
					dst.PassGroup.FromFlagBits(src.PassGroup.Flags);//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_1:
					dst.PassGroup.Flags[0] = src.PassGroup.Flags[0];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_2:
					dst.PassGroup.Flags[1] = src.PassGroup.Flags[1];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_3:
					dst.PassGroup.Flags[2] = src.PassGroup.Flags[2];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_4:
					dst.PassGroup.Flags[3] = src.PassGroup.Flags[3];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_5:
					dst.PassGroup.Flags[4] = src.PassGroup.Flags[4];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_6:
					dst.PassGroup.Flags[5] = src.PassGroup.Flags[5];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_7:
					dst.PassGroup.Flags[6] = src.PassGroup.Flags[6];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_8:
					dst.PassGroup.Flags[7] = src.PassGroup.Flags[7];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_9:
					dst.PassGroup.Flags[8] = src.PassGroup.Flags[8];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_10:
					dst.PassGroup.Flags[9] = src.PassGroup.Flags[9];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_11:
					dst.PassGroup.Flags[10] = src.PassGroup.Flags[10];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_12:
					dst.PassGroup.Flags[11] = src.PassGroup.Flags[11];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_13:
					dst.PassGroup.Flags[12] = src.PassGroup.Flags[12];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_14:
					dst.PassGroup.Flags[13] = src.PassGroup.Flags[13];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_15:
					dst.PassGroup.Flags[14] = src.PassGroup.Flags[14];//SoftBody
					break;
				case PmxEditItem.SoftBody_PassGroup_16:
					dst.PassGroup.Flags[15] = src.PassGroup.Flags[15];//SoftBody
					break;
				case PmxEditItem.SoftBody_IsGenerateBendingLinks:
					dst.IsGenerateBendingLinks = src.IsGenerateBendingLinks;//SoftBody
					break;
				case PmxEditItem.SoftBody_IsGenerateClusters:
					dst.IsGenerateClusters = src.IsGenerateClusters;//SoftBody
					break;
				case PmxEditItem.SoftBody_IsRandomizeConstraints:
					dst.IsRandomizeConstraints = src.IsRandomizeConstraints;//SoftBody
					break;
				case PmxEditItem.SoftBody_BendingLinkDistance:
					dst.BendingLinkDistance = src.BendingLinkDistance;//SoftBody
					break;
				case PmxEditItem.SoftBody_ClusterCount:
					dst.ClusterCount = src.ClusterCount;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_Aero:
					// Each Config and MaterialConfig key copies one named field, leaving the rest
					// of dst's configuration as it was.
					dst.Config.AeroModel = src.Config.AeroModel;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_VCF:
					dst.Config.VCF = src.Config.VCF;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_DP:
					dst.Config.DP = src.Config.DP;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_DG:
					dst.Config.DG = src.Config.DG;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_LF:
					dst.Config.LF = src.Config.LF;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_PR:
					dst.Config.PR = src.Config.PR;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_VC:
					dst.Config.VC = src.Config.VC;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_DF:
					dst.Config.DF = src.Config.DF;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_MT:
					dst.Config.MT = src.Config.MT;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_CHR:
					dst.Config.CHR = src.Config.CHR;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_KHR:
					dst.Config.KHR = src.Config.KHR;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_SHR:
					dst.Config.SHR = src.Config.SHR;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_AHR:
					dst.Config.AHR = src.Config.AHR;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_SRHR_CL:
					dst.Config.SRHR_CL = src.Config.SRHR_CL;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_SKHR_CL:
					dst.Config.SKHR_CL = src.Config.SKHR_CL;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_SSHR_CL:
					dst.Config.SSHR_CL = src.Config.SSHR_CL;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_SR_SPLT_CL:
					dst.Config.SR_SPLT_CL = src.Config.SR_SPLT_CL;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_SK_SPLT_CL:
					dst.Config.SK_SPLT_CL = src.Config.SK_SPLT_CL;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_SS_SPLT_CL:
					dst.Config.SS_SPLT_CL = src.Config.SS_SPLT_CL;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_V_IT:
					dst.Config.V_IT = src.Config.V_IT;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_P_IT:
					dst.Config.P_IT = src.Config.P_IT;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_D_IT:
					dst.Config.D_IT = src.Config.D_IT;//SoftBody
					break;
				case PmxEditItem.SoftBody_Config_C_IT:
					dst.Config.C_IT = src.Config.C_IT;//SoftBody
					break;
				case PmxEditItem.SoftBody_MaterialConfig_LST:
					dst.MaterialConfig.LST = src.MaterialConfig.LST;//SoftBody
					break;
				case PmxEditItem.SoftBody_MaterialConfig_AST:
					dst.MaterialConfig.AST = src.MaterialConfig.AST;//SoftBody
					break;
				case PmxEditItem.SoftBody_MaterialConfig_VST:
					dst.MaterialConfig.VST = src.MaterialConfig.VST;//SoftBody
					break;
			}
		}

		#endregion
	}
}
