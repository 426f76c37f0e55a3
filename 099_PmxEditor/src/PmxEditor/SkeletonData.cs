/*
 * Holds a model's bones, bone morphs, rigid bodies and joints as CSV text lines, plus anchors as
 * serializable records. SetData_All and SetData_Anchor capture these from a model, and LoadToPmx,
 * LoadStructureToPmx and LoadAnchorToPmx write them back into a model. Anchors refer to their
 * parent anchor, mirror anchor, bone and materials by name rather than by index. On load these
 * names are matched against the target model, so a missing name becomes -1 or is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using SlimDX;

using PE = PEPlugin;
using PmxL = PmxLib;

namespace PmxEditor
{
	/// <summary>
	/// ボーンモーフ/剛体/Joint/アンカーの登録のためのクラス。
	/// </summary>
	[Serializable]
	public class SkeletonData
	{
		public float Version { get; set; }
		public float PmxVersion { get; set; }

		public string[] BoneText, BoneMorphText, BodyText, JointText;

		#region アンカー用
		public AnchorData[] Anchor;
		#endregion

		public SkeletonData()
		{
			Version = 1.0f;
			PmxVersion = 2.1f;

			BoneText = null;
			BoneMorphText = null;
			BodyText = null;
			JointText = null;
			Anchor = null;
		}

		/// <summary>
		/// Unlike IsEmpty, this is true even when Anchor is a zero-length array, as long as it is
		/// non-null and all four text blocks are null or empty.
		/// </summary>
		internal bool IsOnlyAnchor
		{
			get { return ((this.Anchor != null) && ((BoneText == null || BoneText.Length == 0) && (BoneMorphText == null || BoneMorphText.Length == 0) && (BodyText == null || BodyText.Length == 0) && (JointText == null || JointText.Length == 0))); }
		}

		internal bool IsEmpty
		{
			get { return ((Anchor == null || Anchor.Length == 0) && (BoneText == null || BoneText.Length == 0) && (BoneMorphText == null || BoneMorphText.Length == 0) && (BodyText == null || BodyText.Length == 0) && (JointText == null || JointText.Length == 0)); }
		}

		#region Anchor

		/// <summary>
		/// A skeleton is created if the model has none. With clearAnchor false, the new anchors are
		/// appended after the existing ones. Clearing happens before the empty check, so a default
		/// call with no stored anchors still removes the model's anchors.
		/// </summary>
		internal void LoadAnchorToPmx(PmxS pmx, bool clearAnchor = true)
		{
			if (pmx.Skeleton == null) pmx.InitializeSkeleton();
			var am = pmx.Skeleton.AnchorManager;
			if (clearAnchor)
			{
				am.AnchorList.Clear();
			}
			if (Anchor == null || Anchor.Length == 0) return;

			var MaterialIndexDic = PmxL.CP.ListToTable(pmx.MaterialList, i => pmx.MaterialList[i].Name);
			var BoneIndexDic = PmxL.CP.ListToTable(pmx.BoneList, i => pmx.BoneList[i].Name);
			int start = am.AnchorList.Count;
			for (int i = 0; i < Anchor.Length; i++) am.AnchorList.Add(Anchor[i].CreateAnchor(pmx, MaterialIndexDic, BoneIndexDic));

			// Anchors were appended after any kept ones, so the writes below are offset by the
			// number of kept anchors and address only the new ones.
			var IndexTable = PmxL.CP.ListToTable(am.AnchorList, i => am.AnchorList[i].Name);
			// Names resolve against the whole list, including kept anchors, so a new anchor can
			// point to an existing one. An empty or unknown name gives -1.
			for (int i = 0; i < Anchor.Length; i++)
			{
				string pa = Anchor[i].ParentAnchor;
				if (!String.IsNullOrEmpty(pa) && IndexTable.ContainsKey(pa)) am[start + i].ParentAnchor = IndexTable[pa];
				else am[start + i].ParentAnchor = -1;

				string ma = Anchor[i].MirrorAnchor;
				if (!String.IsNullOrEmpty(ma) && IndexTable.ContainsKey(ma)) am[start + i].MirrorAnchor = IndexTable[ma];
				else am[start + i].MirrorAnchor = -1;
			}
		}
		#endregion

		/// <summary>
		/// Applies each non-empty block in the order bones, morphs, bodies, joints, without
		/// clearing any list, and leaves anchors untouched.
		/// </summary>
		internal void LoadStructureToPmx(PmxS pmx)
		{
			if (BoneText != null && BoneText.Length > 0) PmxTextConvert.UpdateToPmx(pmx, BoneText, PmxL.PmxObjectType.Bone);
		
			if (BoneMorphText != null && BoneMorphText.Length > 0) PmxTextConvert.UpdateToPmx(pmx, BoneMorphText, PmxL.PmxObjectType.Morph);

			if (BodyText != null && BodyText.Length > 0) PmxTextConvert.UpdateToPmx(pmx, BodyText, PmxL.PmxObjectType.Body);

			if (JointText != null && JointText.Length > 0) PmxTextConvert.UpdateToPmx(pmx, JointText, PmxL.PmxObjectType.Joint);
		}

		
		/// <summary>
		/// Each line is re-split on every enumeration, and only lines whose first field maps to
		/// Bone yield a name.
		/// </summary>
		internal IEnumerable<string> GetBoneNames()
		{
			if(BoneText != null)
			foreach (var t in BoneText) 
			{
				var cmd = CE.SplitCSV(t);
				if (cmd == null || cmd.Length < 1 || PmxTextConvert.Key.GetKeyObject(cmd[0]) != PmxL.PmxObjectType.Bone) continue;
				yield return PmxTextConvert.GetName(cmd);
			}
		}

		/// <summary>
		/// BoneMorphText mixes morph header lines with their offset lines, and only lines whose key
		/// maps to Morph yield a name.
		/// </summary>
		internal IEnumerable<string> GetBoneMorphNames()
		{
			if(BoneMorphText != null)
			foreach (var t in BoneMorphText)
			{
				var cmd = CE.SplitCSV(t);
				if (cmd == null || cmd.Length < 1 || PmxTextConvert.Key.GetKeyObject(cmd[0]) != PmxL.PmxObjectType.Morph) continue;
				yield return PmxTextConvert.GetName(cmd);
			}
		}

		internal IEnumerable<string> GetBodyNames()
		{
			if(BodyText != null)
			foreach (var t in BodyText)
			{
				var cmd = CE.SplitCSV(t);
				if (cmd == null || cmd.Length < 1 || PmxTextConvert.Key.GetKeyObject(cmd[0]) != PmxL.PmxObjectType.Body) continue;
				yield return PmxTextConvert.GetName(cmd);
			}
		}

		internal IEnumerable<string> GetJointNames()
		{
			if(JointText != null)
			foreach (var t in JointText)
			{
				var cmd = CE.SplitCSV(t);
				if (cmd == null || cmd.Length < 1 || PmxTextConvert.Key.GetKeyObject(cmd[0]) != PmxL.PmxObjectType.Joint) continue;
				yield return PmxTextConvert.GetName(cmd);
			}
		}

		internal IEnumerable<string> GetAnchorNames()
		{
			if(Anchor != null)
			foreach (var t in Anchor)
			{
				yield return t.Name;
			}
		}

		/// <summary>
		/// パラメータに従ってボーンなどを読みこみます。既存データにあったら置き換えです。
		/// </summary>
		internal void LoadToPmx(PmxS pmx, SkeletonLoadParameter para)
		{
			if (BoneText != null && BoneText.Length > 0 && para.LoadBone )
			{
				if (para.ClearBone) pmx.BoneList.Clear();
				PmxTextConvert.UpdateToPmx(pmx, BoneText, PmxL.PmxObjectType.Bone);
				// These two calls run only after the bone list was replaced wholesale. SDEF data
				// and every vertex's weights are normalized against the new bones.
				if (para.ClearBone)
				{
					pmx.NormalizeVertex_SDEF_C0();
					for (int i = 0; i < pmx.VertexList.Count; i++) pmx.VertexList[i].NormalizeWeight(false);
				}
			}
		
			if (BoneMorphText != null && BoneMorphText.Length > 0 && para.LoadBoneMorph) PmxTextConvert.UpdateToPmx(pmx, BoneMorphText, PmxL.PmxObjectType.Morph);

			if (BodyText != null && BodyText.Length > 0 && para.LoadBody)
			{
				if(para.ClearBody) pmx.BodyList.Clear();
				PmxTextConvert.UpdateToPmx(pmx, BodyText, PmxL.PmxObjectType.Body);
			}

			if (JointText != null && JointText.Length > 0 && para.LoadJoint)
			{
				if (para.ClearJoint) pmx.JointList.Clear();
				PmxTextConvert.UpdateToPmx(pmx, JointText, PmxL.PmxObjectType.Joint);
			}

			if (Anchor != null && Anchor.Length > 0 && para.LoadAnchor)
			{
				LoadAnchorToPmx(pmx, para.ClearAnchor);
			}
			
		}

		/// <summary>
		/// With no skeleton this returns before touching anything, so PmxVersion and Anchor keep
		/// their old values. Otherwise only PmxVersion and Anchor are replaced, and the text blocks
		/// are kept.
		/// </summary>
		internal void SetData_Anchor(PmxS pmx)
		{
			if (pmx.Skeleton == null) return;
			PmxVersion = pmx.Header.Ver;

			Anchor = null;
			if (pmx.Skeleton != null && pmx.Skeleton.AnchorManager.AnchorCount > 0)
			{
				Anchor = new AnchorData[pmx.Skeleton.AnchorManager.AnchorCount];
				for (int i = 0; i < Anchor.Length; i++) Anchor[i] = new AnchorData(pmx, i);
			}
		}

		internal void SetData_All(PmxS pmx)
		{
			PmxVersion = pmx.Header.Ver;

			// Each block is reset to null and stays null when the model list is empty or the
			// converter returns no lines, which keeps IsEmpty and IsOnlyAnchor accurate.
			BoneText = null;
			if (pmx.BoneList.Count > 0)
			{
				var br = PmxTextConvert.ToLineList(PmxL.PmxObjectType.Bone, pmx, null, false, null, true);
				if (br.Count > 0) BoneText = br.ToArray();
			}

			BoneMorphText = null;
			if (pmx.MorphList.Count > 0)
			{
				var mr = new List<string>();
				// Only bone morphs are exported. Each morph's header line goes just before its
				// offset lines, and a morph with no offset lines is left out entirely.
				for (int i = 0; i < pmx.MorphList.Count; i++)
				{
					var m = pmx.MorphList[i];
					if (!m.IsBone) continue;
					var br = PmxTextConvert.ToLineList(PmxL.PmxObjectType.BoneMorph, pmx, null, false, m, true);
					if (br.Count > 0)
					{
						mr.Add(PmxTextConvert.MorphToText(m));
						mr.AddRange(br);
					}
				}
				if (mr.Count > 0) BoneMorphText = mr.ToArray();
			}

			BodyText = null;
			if (pmx.BodyList.Count > 0)
			{
				var br = PmxTextConvert.ToLineList(PmxL.PmxObjectType.Body, pmx, null, false, null, true);
				if (br.Count > 0) BodyText = br.ToArray();
			}

			JointText = null;
			if (pmx.JointList.Count > 0)
			{
				var br = PmxTextConvert.ToLineList(PmxL.PmxObjectType.Joint, pmx, null, false, null, true);
				if (br.Count > 0) JointText = br.ToArray();
			}

			#region アンカー
			// Unlike SetData_Anchor, Anchor is reset to null here even when the model has no
			// skeleton.
			Anchor = null;
			if (pmx.Skeleton != null && pmx.Skeleton.AnchorManager.AnchorCount > 0)
			{
				Anchor = new AnchorData[pmx.Skeleton.AnchorManager.AnchorCount];
				for (int i = 0; i < Anchor.Length; i++) Anchor[i] = new AnchorData(pmx, i);
			}
			#endregion
		}
	}


	/// <summary>
	/// アンカーのデータ
	/// </summary>
	[Serializable]
	public class AnchorData
	{
		public string Name { get; set; }
		public string ParentAnchor { get; set; }
		public int Shape { get; set; }
		public Vector3[] Position { get; set; }
		public string Bone { get; set; }
		public Color4 Color { get; set; }
		public bool EnableWeight { get; set; }
		public int WeightMode { get; set; }
		public bool IsMirror { get; set; }
		public string MirrorAnchor { get; set; }
		public int GuideType { get; set; }
		public bool Visible { get; set; }
		public string MaskVertex { get; set; }
		public string ExceptVertex { get; set; }
		public string[] MaskMaterials { get; set; }
		public string[] ExceptMaterials { get; set; }

		/// <summary>
		/// Only EnableWeight and Visible get defaults. Strings and arrays stay null until
		/// StoreAnchor or a deserializer fills them.
		/// </summary>
		public AnchorData()
		{
			EnableWeight = true;
			Visible = true;
		}
		internal AnchorData(PmxS pmx, int ax)
			: this()
		{
			StoreAnchor(pmx, ax);
		}

		/// <summary>
		/// If ax is out of range, SafeGet yields null and every field keeps its previous value.
		/// </summary>
		internal void StoreAnchor(PmxS pmx, int ax)
		{
			var anc = PmxL.CP.SafeGet(pmx.Skeleton.AnchorManager.AnchorList, ax);
			if (anc == null) return;
			Name = anc.Name;
			// A parent index outside the anchor list, such as -1, is stored as an empty name.
			var pa = PmxL.CP.SafeGet(pmx.Skeleton.AnchorManager.AnchorList, anc.ParentAnchor);
			if (pa != null) ParentAnchor = pa.Name;
			else ParentAnchor = "";

			Shape = (int)anc.Shape;

			Position = PmxL.CP.CloneArray_ValueType(anc.Position);

			Bone = PmxL.CP.InRange(pmx.BoneList, anc.Bone) ? pmx.BoneList[anc.Bone].Name : "";
			Color = anc.Color;
			EnableWeight = anc.EnableWeight;
			WeightMode = (int)anc.WeightMode;
			IsMirror = anc.IsMirror;
			int _rfx;
			// The mirror partner is looked up through the anchor manager, and its out value is not
			// used.
			var man = pmx.Skeleton.AnchorManager.GetMirrorAnchor(anc, out _rfx);
			if (man != null) MirrorAnchor = man.Name;
			else MirrorAnchor = "";

			GuideType = (int)anc.GuideType;
			Visible = anc.Enable;

			// Vertex indices are kept as separated text, with an empty string when the list is
			// empty.
			MaskVertex = (anc.MaskVertexList.Count <= 0) ? "" : CE.NumToSeparateText(anc.MaskVertexList);
			ExceptVertex = (anc.ExceptVertexList.Count <= 0) ? "" : CE.NumToSeparateText(anc.ExceptVertexList);

			// A material index outside the model's list is stored as an empty name, which
			// CreateAnchor later skips.
			MaskMaterials = new string[anc.MaskMaterialList.Count];
			for (int mx = 0; mx < MaskMaterials.Length; mx++)
			{
				int id = anc.MaskMaterialList[mx];
				MaskMaterials[mx] = PmxL.CP.InRange(pmx.MaterialList, id) ? pmx.MaterialList[id].Name : "";
			}

			ExceptMaterials = new string[anc.ExceptMaterialList.Count];
			for (int mx = 0; mx < ExceptMaterials.Length; mx++)
			{
				int id = anc.ExceptMaterialList[mx];
				ExceptMaterials[mx] = PmxL.CP.InRange(pmx.MaterialList, id) ? pmx.MaterialList[id].Name : "";
			}
		}

		/// <summary>
		/// The subclass is chosen by Shape, and an unknown shape returns null before any field is
		/// set. ParentAnchor and MirrorAnchor are not applied here, because LoadAnchorToPmx
		/// resolves them once all anchors exist.
		/// </summary>
		internal Anchor CreateAnchor(PmxS pmx, Dictionary<string, int> mxTable, Dictionary<string, int> bxTable)
		{
			Anchor anc = null;

			switch (Shape)
			{
				case (int)AnchorShape.Cube:
					anc = new CubeAnchor(pmx, Position, null);
					break;
				case (int)AnchorShape.Sphere:
					anc = new SphereAnchor(pmx, Position);
					break;
				case (int)AnchorShape.Cylinder:
					anc = new CylinderAnchor(pmx, Position);
					break;
				case (int)AnchorShape.Capsule:
					anc = new CapsuleAnchor(pmx, Position);
					break;
				default:
					return null;
			}

			if (anc is IRAnchor) (anc as IRAnchor).FixR = true;
			anc.Name = Name;
			// A bone name missing from the target model leaves the anchor unbound with -1.
			anc.Bone = bxTable.ContainsKey(Bone) ? bxTable[Bone] : -1;
			anc.Color = Color;
			anc.EnableWeight = EnableWeight;
			anc.WeightMode = (PmxL.PmxVertex.DeformType)WeightMode;
			anc.IsMirror = IsMirror;
			anc.GuideType = (AnchorGuideType)GuideType;
			anc.Enable = Visible;

			// A parse failure in either vertex text is swallowed, so the anchor is still created.
			if (!String.IsNullOrEmpty(MaskVertex)) try { anc.MaskVertexList.AddRange(CE.SeparateTextToNum(MaskVertex)); } catch { }
			if (!String.IsNullOrEmpty(ExceptVertex)) try { anc.ExceptVertexList.AddRange(CE.SeparateTextToNum(ExceptVertex)); } catch { }

			// Empty or unknown material names are skipped. The resulting index list can therefore
			// be shorter than the stored name array, for example three names of which one is
			// missing give two indices.
			for (int i = 0; i < MaskMaterials.Length; i++)
			{
				string mn = MaskMaterials[i];
				if (!String.IsNullOrEmpty(mn))
				{
					if (mxTable.ContainsKey(mn)) anc.MaskMaterialList.Add(mxTable[mn]);
				}
			}

			for (int i = 0; i < ExceptMaterials.Length; i++)
			{
				string mn = ExceptMaterials[i];
				if (!String.IsNullOrEmpty(mn))
				{
					if (mxTable.ContainsKey(mn)) anc.ExceptMaterialList.Add(mxTable[mn]);
				}
			}


			return anc;
		}
	}
}
