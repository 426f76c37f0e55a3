/*
 * Defines weight anchors, which are shapes in model space that pick vertices of a PmxS model and
 * give guide values for weighting them. Anchor holds the shared settings (bone, colours, mirror
 * link, weight mode) and the mask and exclusion lists of vertex and material indices.
 * GetMaskingVertexTable turns those lists into a candidate set, and UpdateVertexState keeps each
 * candidate whose position IsContain accepts. CubeAnchor supplies the shape: eight corners and 36
 * face indices (12 triangles) go to SetRegion, which rebuilds the region, face origins and
 * normals, bounding range and guide faces. After Position is edited directly, UpdatePosition must
 * run so those derived values match the corners again.
 */
using System;
using System.Collections.Generic;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
	/// <summary>
	/// Vertex weight default anchor
	/// </summary>
	abstract class Anchor : IPmxObjectKey, ICloneable
	{
		public const int MaxPositionCount = 8;

		/// <summary>
		/// Set only by the constructors, FromAnchor and SetPmx. Every vertex and bone lookup in
		/// this file reads through it, so it must be set before UpdateVertexState,
		/// GetMaskingVertexTable or UpdateGuideParameter runs.
		/// </summary>
		public PmxS Pmx { get; private set; }

		public int ParentAnchor { get; set; }
		public Anchor RefParentAnchor { get; set; }

		public string Name { get; set; }

		public virtual AnchorShape Shape
		{
			get { return AnchorShape.None; }
		}

		/// <summary>
		/// Corner points of the shape. The base constructor leaves all three arrays empty, and
		/// CubeAnchor.SetRegion replaces them with eight entries.
		/// </summary>
		public Vector3[] Position { get; protected set; }
		public bool[] PositionSelected { get; protected set; }
		public bool[] PositionEnable { get; protected set; }
		public int Bone { get; set; }
		public PmxBone RefBone { get; set; }
		public Color4 Color { get; set; }
		public Color4 LineColor { get; set; }
		public List<int> VertexList { get; protected set; }
		public Dictionary<int,int> VertexTable { get; protected set; }
		public bool IsMirror { get; set; }
		public int MirrorAnchor { get; set; }
		public Anchor RefMirrorAnchor { get; set; }
		public bool Enable { get; set; }
		public bool EditFix { get; set; }
		public bool EnableWeight { get; set; }
		public PmxVertex.DeformType WeightMode { get; set; }
		public AnchorGuideType GuideType { get; set; }
		/// <summary>
		/// Mask lists name the vertices or materials to consider and Except lists remove them;
		/// GetMaskingVertexTable combines all four index lists. The Ref lists below start null and
		/// FromAnchor does not copy them.
		/// </summary>
		public List<int> MaskVertexList { get; protected set; }
		public List<int> ExceptVertexList { get; protected set; }
		public List<int> MaskMaterialList { get; protected set; }
		public List<int> ExceptMaterialList { get; protected set; }
		public List<PmxVertex> RefMaskVertexList { get; set; }
		public List<PmxVertex> RefExceptVertexList { get; set; }
		public List<PmxMaterial> RefMaskMaterialList { get; set; }
		public List<PmxMaterial> RefExceptMaterialList { get; set; }

		/// <summary>
		/// Runs only through Anchor(PmxS). The bone, parent and mirror indices start at -1,
		/// weighting is on with BDEF1, and the guide type is Axis.
		/// </summary>
		protected Anchor()
		{
			ParentAnchor = -1;
			Name = "";
			Bone = -1;
			Position = new Vector3[0];
			PositionSelected = new bool[0];
			PositionEnable = new bool[0];
			IsMirror = false;
			MirrorAnchor = -1;
			EnableWeight = true;
			WeightMode = PmxVertex.DeformType.BDEF1;
			GuideType = AnchorGuideType.Axis;
			MaskVertexList = new List<int>(0);
			ExceptVertexList = new List<int>(0);
			MaskMaterialList = new List<int>(0);
			ExceptMaterialList = new List<int>(0);
			RefMaskVertexList = null;
			RefExceptVertexList = null;
			RefMaskMaterialList = null;
			RefExceptMaterialList = null;
			Enable = true;
			EditFix = false;
		}

		/// <summary>
		/// VertexList and VertexTable are created here, so an anchor built this way can run
		/// UpdateVertexState at once.
		/// </summary>
		public Anchor(PmxS pmx) : this()
		{
			Pmx = pmx;
			VertexList = new List<int>();
			VertexTable = new Dictionary<int, int>();
		}

		/// <summary>
		/// Does not chain to the default constructor, so every field comes from FromAnchor and
		/// every Ref property stays null.
		/// </summary>
		public Anchor(Anchor ac)
		{
			FromAnchor(ac);
		}

		public void FromAnchor(Anchor ac)
		{
			Pmx = ac.Pmx;
			ParentAnchor = ac.ParentAnchor;
			Name = ac.Name;
			Position = CP.CloneArray_ValueType(ac.Position);
			PositionSelected = CP.CloneArray_ValueType(ac.PositionSelected);
			PositionEnable = CP.CloneArray_ValueType(ac.PositionEnable);
			Bone = ac.Bone;
			Color = ac.Color;
			LineColor = ac.LineColor;
			// When ac has no list, this anchor keeps whatever VertexList it already had.
			if (ac.VertexList != null)
			{
				VertexList = CP.CloneList_ValueType(ac.VertexList);
			}
			// VertexTable is rebuilt entry by entry into a new dictionary, so later edits to one
			// anchor's table do not reach the other.
			if (ac.VertexTable != null)
			{
				VertexTable = new Dictionary<int, int>(ac.VertexTable.Keys.Count);
				foreach (int key in ac.VertexTable.Keys)
				{
					VertexTable.Add(key, ac.VertexTable[key]);
				}
			}
			IsMirror = ac.IsMirror;
			MirrorAnchor = ac.MirrorAnchor;
			Enable = ac.Enable;
			EditFix = ac.EditFix;
			EnableWeight = ac.EnableWeight;
			WeightMode = ac.WeightMode;
			GuideType = ac.GuideType;
			MaskVertexList = CP.CloneList_ValueType(ac.MaskVertexList);
			ExceptVertexList = CP.CloneList_ValueType(ac.ExceptVertexList);
			MaskMaterialList = CP.CloneList_ValueType(ac.MaskMaterialList);
			ExceptMaterialList = CP.CloneList_ValueType(ac.ExceptMaterialList);
		}

		/// <summary>
		/// Set new pmx. It doesn't clone or refresh.
		/// </summary>
		/// <param name="pmx"></param>
		public void SetPmx(PmxS pmx)
		{
			// VertexList still holds indices from the old model until UpdateVertexState runs
			// against the new one.
			Pmx = pmx;
		}

		/// <summary>
		/// Set Cube region.
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="bkup">copy pos. if true</param>
		/// <returns></returns>
		public virtual bool SetRegion(Vector3[] pos, bool bkup=true)
		{
			// A plain Anchor has no shape, so it reports failure; CubeAnchor overrides this.
			return false;
		}

		/// <summary>
		/// Update parameter from Position. Call by MMDE and you edit Position!
		/// </summary>
		public virtual void UpdatePosition()
		{
			return;
		}

		/// <summary>
		/// If descendant class haven't correctly position list.
		/// </summary>
		/// <param name="p"></param>
		public virtual bool IsContain(Vector3 p)
		{
			// With no shape every point is outside, so UpdateVertexState on a plain Anchor leaves
			// VertexList empty.
			return false;
		}

		/// <summary>
		/// Update vertices of these anchor.Contain to VertexList
		/// </summary>
		/// <param name="maskTable">if null, fit MaskMaterialList, ExceptMaterialList, MaskVertexList and ExceptVertexList</param>
		public virtual void UpdateVertexState(Dictionary<int, int> maskTable = null)
		{
			// Refills VertexList in ascending index order: vertex i is kept when it is a key of
			// the mask table and IsContain accepts its position. Keys at or beyond the vertex
			// count are never visited, so stray mask indices have no effect here.
			int vxCount = Pmx.VertexList.Count;
			VertexList.Clear();
			VertexList.Capacity = vxCount;

			// A caller can pass a table it built earlier; otherwise the table is rebuilt from this
			// anchor's own lists.
			if (maskTable == null) maskTable = GetMaskingVertexTable();

			for (int i = 0; i < vxCount; i++)
			{
				if (!maskTable.ContainsKey(i)) continue;
				if (IsContain(Pmx.VertexList[i].Position)) VertexList.Add(i);
			}
		}

		/// <summary>
		/// Get vertex index table of these masking
		/// </summary>
		/// <param name="matToVxTable">if null, use CE.(Pmx)</param>
		/// <returns></returns>
		public Dictionary<int, int> GetMaskingVertexTable(Dictionary<int, int>[] matToVxTable = null)
		{
			// The candidate set is held as dictionary keys, and every value is 0. tmpt gathers the
			// vertices of the mask materials and texcept those of the excluded materials, and each
			// uses only the material indices that pass the range check.
			var maskTable = new Dictionary<int, int>(Pmx.VertexList.Count);
			if (matToVxTable == null) matToVxTable = CE.GetMaterialToVertexIndexTables(Pmx);
			Dictionary<int, int> tmpt = null;
			Dictionary<int, int> texcept = null;
		
			if (MaskMaterialList.Count > 0)
			{
				tmpt = new Dictionary<int, int>(Pmx.VertexList.Count);
				foreach (var mi in MaskMaterialList)
				{
					if (!CP.InRange(matToVxTable, mi)) continue;
					// Materials sharing a vertex, or a material listed twice, store each vertex
					// key only once.
					foreach (var key in matToVxTable[mi].Keys) tmpt[key] = 0;
				}
			}

			if (ExceptMaterialList.Count > 0)
			{
				texcept = new Dictionary<int, int>(Pmx.VertexList.Count);
				foreach (var ei in ExceptMaterialList)
				{
					if (!CP.InRange(matToVxTable, ei)) continue;
					foreach (var key in matToVxTable[ei].Keys) texcept[key] = 0;
				}
			}

			// With no mask of either kind, every vertex starts in the set. Example: 5 vertices, an
			// excluded material covering vertex 2 and ExceptVertexList {1,3} give {0,4}.
			if (MaskMaterialList.Count <= 0 && MaskVertexList.Count <= 0)
			{
				//マスク指定無し
				for (int i = 0; i < Pmx.VertexList.Count; i++) maskTable.Add(i, 0);
				if(texcept!=null) foreach (var key in texcept.Keys) maskTable.Remove(key);
				for (int i = 0; i < ExceptVertexList.Count; i++)
				{
					int vi = ExceptVertexList[i];
					maskTable.Remove(vi);
				}
			}
			else
			{
				//マスク指定有り
				if (tmpt != null)
				{
					foreach (var key in tmpt.Keys)
					{
						if (!maskTable.ContainsKey(key)) maskTable.Add(key, 0);
					}

					// Material exclusion is applied only inside this block, so when only
					// MaskVertexList is given, ExceptMaterialList has no effect.
					if(texcept!=null)
					{
						foreach (var key in texcept.Keys) maskTable.Remove(key);
					}
				}
				
				// Mask vertices are added after the material exclusion and can bring back a vertex
				// it removed, while ExceptVertexList runs last and always wins. Example: mask
				// materials {0,1,2}, excluded {2}, MaskVertexList {2,4}, ExceptVertexList {4} give
				// {0,1}, then {0,1,2,4}, then {0,1,2}.
				for (int i = 0; i < MaskVertexList.Count; i++)
				{
					int vi = MaskVertexList[i];
					if (!maskTable.ContainsKey(vi)) maskTable.Add(vi, 0);
				}

				for (int i = 0; i < ExceptVertexList.Count; i++)
				{
					int vi = ExceptVertexList[i];
					maskTable.Remove(vi);
				}
			}

			return maskTable;
		}

		public virtual int GetEnablePositionCount()
		{
			int cnt = 0;
			// Counts the flags set to true; CubeAnchor overrides this to return the array length
			// instead.
			for (int i = 0; i < PositionEnable.Length; i++)	if (PositionEnable[i]) cnt++;
			return cnt;
		}

		public virtual float CalcWeightGuideValue(Vector3 pos)
		{
			// -1 is the result for no value, which CubeAnchor also returns when it cannot compute
			// a guide value.
			return -1.0f;
		}

		public virtual Vector3 GetGuideOriginPos()
		{
			return Vector3.Zero;
		}

		public virtual void SetNearGuidePos(Vector3 p)
		{
			return;
		}

		public void SetNearGuideAnchor(Anchor ac)
		{
			// Steers this anchor's guide toward the other anchor's guide origin. For CubeAnchor
			// this selects whichever of its two guide faces lies closer.
			SetNearGuidePos(ac.GetGuideOriginPos());
		}

		public virtual void UpdateGuideParameter()
		{
			return;
		}

		public virtual bool GetSDEFGuidePos(Vector3 org, Vector3 axis, out Vector3 pos)
		{
			pos = Vector3.Zero;
			return false;
		}

		#region IPmxObjectKey

		PmxLib.PmxObjectType IPmxObjectKey.ObjectKey
		{
			get
			{
				return PmxLib.PmxObjectType.WEIGHT;
			}
		}

		#endregion

#region ICloneable

		/// <summary>
		/// Clone of the actual anchor type, through its ICloneable (null for a plain Anchor).
		/// </summary>
		public object Clone()
		{
			return ((ICloneable)this).Clone();
		}

		object ICloneable.Clone()
		{
			return null;
		}
#endregion
	}

	/// <summary>
	/// Cube shape weight anchor
	/// </summary>
	class CubeAnchor : Anchor, ICloneable
	{
		/// <summary>
		/// Chooses which of the two guide planes CalcWeightGuideValue and GetSDEFGuidePos use.
		/// </summary>
		public enum GuideFace
		{
			GuideFace1 = 0,
			GuideFace2 = 1,
		}

		/// <summary>
		/// FaceCount counts triangle vertex indices, not faces: its 36 indices make the 12
		/// triangles that UpdateFaceNormals and UpdateGuideFace read three at a time.
		/// </summary>
		public const int PositionCount = 8;
		public const int FaceCount = 36;

		public override AnchorShape Shape
		{
			get { return AnchorShape.Cube; }
		}

		/// <summary>
		/// Range of weighting. when pmx is updated, use SetRegion methodo.
		/// </summary>
		public CubeRegion Region { get; private set; }

		/// <summary>
		/// If not use, use null.
		/// </summary>
		public int[] Faces { get; private set; }

		/// <summary>
		/// One centre point and one normal per triangle, rebuilt by UpdateFaceNormals; they feed
		/// the Distance guide and the guide origin.
		/// </summary>
		Vector3[] m_faceOrigin;
		Vector3[] m_faceNormals;
		/// <summary>
		/// Triangle indices (0-11) hit by the guide ray, or -1 when there is none. A plane below is
		/// rebuilt only when its index is set, so otherwise it keeps its earlier value.
		/// </summary>
		int m_guideFaceIndex1;
		int m_guideFaceIndex2;

		/// <summary>
		/// Guide ray origin and unit direction. A zero direction switches off the axis guide and
		/// both guide faces.
		/// </summary>
		Vector3 m_guideDir;
		Vector3 m_guideOrg;
		Plane m_guidePlane1;
		Plane m_guidePlane2;
		public GuideFace SelectGuideFace { get; set; }

		/// <summary>
		/// Axis-aligned bounds of the corners, used by IsContain as a quick reject. m_rangeCf sets
		/// how far the guide spans reach in CalcWeightGuideValue.
		/// </summary>
		Vector3 m_rangeMax;
		Vector3 m_rangeMin;
		float m_rangeCf;

		public CubeAnchor(PmxS pmx) : base(pmx)
		{
			m_guideDir = Vector3.Zero;
		}

		public CubeAnchor(PmxS pmx, Vector3[] pos, int[] faces = null) : this(pmx)
		{
			// Throws unless pos holds eight points and faces is null or holds 36 indices, so a
			// cube built this way always has a region.
			if (!SetRegion(pos, faces)) throw new Exception("");
		}

		public CubeAnchor(CubeAnchor ac) : base(ac)
		{
			// Requires that the source already has a Region. The guide planes and ranges are
			// copied as values, so nothing needs recomputing.
			Region = ac.Region.Clone();
			if (ac.Faces != null)
			{
				Faces = CP.CloneArray_ValueType(ac.Faces);
			}
			if (ac.m_faceOrigin != null)
			{
				m_faceOrigin = CP.CloneArray_ValueType(ac.m_faceOrigin);
			}
			if (ac.m_faceNormals != null)
			{
				m_faceNormals = CP.CloneArray_ValueType(ac.m_faceNormals);
			}
			m_guideFaceIndex1 = ac.m_guideFaceIndex1;
			m_guideFaceIndex2 = ac.m_guideFaceIndex2;
			SelectGuideFace = ac.SelectGuideFace;
			m_guideDir = ac.m_guideDir;
			m_guideOrg = ac.m_guideOrg;
			m_guidePlane1 = ac.m_guidePlane1;
			m_guidePlane2 = ac.m_guidePlane2;
			m_rangeMax = ac.m_rangeMax;
			m_rangeMin = ac.m_rangeMin;
			m_rangeCf = ac.m_rangeCf;
		}

		/// <summary>
		/// Regist shape.
		/// </summary>
		/// <param name="pos">List of positions[CubeAnchor.PositionCount]</param>
		/// <param name="bkup">Clone pos, if true.</param>
		/// <returns>Fail, if pos is null</returns>
		public override bool SetRegion(Vector3[] pos, bool bkup=true)
		{
			// The cast selects the overload that takes a face array; null faces are then replaced
			// by CubeRegion.StandardFaces.
			return SetRegion(pos, (int[])null, bkup);
		}

		public bool SetRegion(Vector3[] pos, int[] faces = null, bool bkup=true)
		{
			// Invalid input is rejected before anything changes, so a failed call leaves the
			// previous shape in place.
			if (pos == null || pos.Length != PositionCount) return false;
			if (faces != null && faces.Length != FaceCount) return false;
			if (faces == null) faces = CubeRegion.StandardFaces();

			Region = new CubeRegion(pos, faces);
			
			// With bkup false, Position and Faces are not replaced. UpdatePosition relies on this
			// by passing those same arrays, so the derived data below still matches the corners.
			if (bkup)
			{
				Position = CP.CloneArray_ValueType(pos);
				Faces = CP.CloneArray_ValueType(faces);
			}

			// Every call resets the selection flags to false and the enable flags to true. Editing
			// corners through either UpdatePosition overload that takes a position therefore
			// clears the selection, which the parameterless UpdatePosition does not.
			PositionSelected = new bool[Position.Length];
			PositionEnable = new bool[Position.Length];
			for(int i=0;i<PositionEnable.Length;i++) PositionEnable[i] = true;

			// Derived data must be refreshed after every shape change. These three calls read
			// Position and Faces only, not each other's results.
			UpdateFaceNormals();
			UpdateRange();
			UpdateGuideFace();

			return true;
		}

		/// <summary>
		/// Edit vertices position value. We must already exist.
		/// </summary>
		/// <param name="pos">
		/// new position vertices
		/// </param>
		public void UpdatePosition(Vector3[] pos)
		{
			// Copies only the overlapping prefix. With 8 corners and a 3-element pos, only corners
			// 0-2 change, and extra entries in pos are ignored.
			for (int i = Math.Min(Position.Length, pos.Length), j = 0;j < i ;j++)
			{
				Position[j] = pos[j];
			}

			SetRegion(Position, Faces, false);
		}

		public void UpdatePosition(Vector3 pos, int ix)
		{
			// An out-of-range index leaves the shape unchanged and skips the rebuild.
			if (!CP.InRange(Position, ix)) return;
			Position[ix] = pos;
			SetRegion(Position, Faces, false);
		}

		void UpdateFaceNormals()
		{
			if (Position == null) return;
			// Triangle i uses Faces[3i], Faces[3i+1] and Faces[3i+2].
			int fCnt = 12;
			m_faceOrigin = new Vector3[fCnt];
			m_faceNormals = new Vector3[fCnt];
			for(int i=0,j=0;i<fCnt;i++,j+=3)
			{
				int p0 = Faces[j];
				int p1 = Faces[j + 1];
				int p2 = Faces[j + 2];
				m_faceOrigin[i] = CMath.GetFaceOrigin(ref Position[p0], ref Position[p1], ref Position[p2]);
				m_faceNormals[i] = CMath.GetFaceNormal(ref Position[p0], ref Position[p1], ref Position[p2]);
			}
		}

		void UpdateRange()
		{
			// Starts at the extreme float values so that the first corner sets both bounds.
			m_rangeMin.X = float.MaxValue;
			m_rangeMin.Y = float.MaxValue;
			m_rangeMin.Z = float.MaxValue;
			m_rangeMax.X = float.MinValue;
			m_rangeMax.Y = float.MinValue;
			m_rangeMax.Z = float.MinValue;

			for (int i = 0; i < Position.Length; i++)
			{
				if (m_rangeMin.X > Position[i].X) m_rangeMin.X = Position[i].X;
				if (m_rangeMin.Y > Position[i].Y) m_rangeMin.Y = Position[i].Y;
				if (m_rangeMin.Z > Position[i].Z) m_rangeMin.Z = Position[i].Z;
				if (m_rangeMax.X < Position[i].X) m_rangeMax.X = Position[i].X;
				if (m_rangeMax.Y < Position[i].Y) m_rangeMax.Y = Position[i].Y;
				if (m_rangeMax.Z < Position[i].Z) m_rangeMax.Z = Position[i].Z;
			}

			float lx = Math.Abs(m_rangeMax.X - m_rangeMin.X);
			float ly = Math.Abs(m_rangeMax.Y - m_rangeMin.Y);
			float lz = Math.Abs(m_rangeMax.Z - m_rangeMin.Z);

			float min = lx;
			if (min > ly) min = ly;
			if (min > lz) min = lz;

			// Ten times the shortest side of the bounding box. Example: sides of 2, 4 and 6 give
			// m_rangeCf = 20.
			m_rangeCf = min * 10.0f;
		}

		/// <summary>
		/// ウェイトガイドを行軸に設定する。
		/// </summary>
		/// <param name="org"></param>
		/// <param name="dir"></param>
		public void SetGuideAxis(Vector3 org, Vector3 dir)
		{
			m_guideOrg = org;
			m_guideDir = dir;
			// Normalising is skipped for the zero vector, which stays zero and keeps the guide
			// off.
			if (m_guideDir != Vector3.Zero) m_guideDir.Normalize();
			UpdateGuideFace();
		}

		public void UpdateGuideFace()
		{
			m_guideFaceIndex1 = -1;
			m_guideFaceIndex2 = -1;
			// Each triangle is tested against the guide ray and, failing that, the reversed ray.
			// The first two hits in triangle order become guide faces 1 and 2, and later hits are
			// dropped.
			if (m_guideDir == Vector3.Zero) return;

			var facelist = new List<int>();
			
			int faceLength = 12;
			for(int i=0,j=0;i<faceLength;i++,j+=3)
			{
				int p0 = Faces[j];
				int p1 = Faces[j + 1];
				int p2 = Faces[j + 2];
				if (CMath.GetTriangleIntersect(ref m_guideOrg, ref m_guideDir, ref Position[p0], ref Position[p1], ref Position[p2]).X > 0)
				{
					facelist.Add(i);
				}
				else
				{
					Vector3 revRay = -m_guideDir;
					if (CMath.GetTriangleIntersect(ref m_guideOrg, ref revRay, ref Position[p0], ref Position[p1], ref Position[p2]).X > 0)
					{
						facelist.Add(i);
					}
				}
			}

			if (facelist.Count > 0)
			{
				m_guideFaceIndex1 = facelist[0];
				int j = m_guideFaceIndex1 * 3;
				m_guidePlane1 = new Plane(Position[Faces[j]], Position[Faces[j + 1]], Position[Faces[j + 2]]);
			}
			if (facelist.Count > 1)
			{
				m_guideFaceIndex2 = facelist[1];
				int j = m_guideFaceIndex2 * 3;
				m_guidePlane2 = new Plane(Position[Faces[j]], Position[Faces[j + 1]], Position[Faces[j + 2]]);
			}
		}

		/// <summary>
		/// 方向と原点、比較判定で使用する太さを与えると8点の頂点座標を得る。
		/// </summary>
		/// <param name="axis">方向(N→W)</param>
		/// <param name="org">原点(Nマイナス方向へAxis/2移動した点)</param>
		/// <param name="width">太さ、X軸、Z軸方向に伸びる。</param>
		/// <returns>頂点リスト</returns>
		public static Vector3[] GetPosFromAxis(Vector3 axis, Vector3 org, float width)
		{
			// Builds the box in a local frame first: corners 0-3 sit at +y and 4-7 at -y, with
			// half-length |axis|/2 along y and half-width width along x and z. Example: axis
			// (0,4,0) and width 1 give y = 2 and x = z = 1, a 2 by 4 by 2 box.
			var pN = org;
			var pW = pN + axis;

			var dir = axis;
			dir.Normalize();
			var x = width;
			var y = axis.Length() * 0.5f;
			var z = width;

			var poss = new Vector3[8];
			poss[0] = new Vector3(-x, y, z);
			poss[1] = new Vector3(x, y, z);
			poss[2] = new Vector3(x, y, -z);
			poss[3] = new Vector3(-x, y, -z);
			poss[4] = new Vector3(-x, -y, z);
			poss[5] = new Vector3(x, -y, z);
			poss[6] = new Vector3(x, -y, -z);
			poss[7] = new Vector3(-x, -y, -z);

			var eqa = SlimDX.Matrix.RotationQuaternion(PEPlugin.SDX.Q.Dir(dir, SlimDX.Vector3.UnitZ, SlimDX.Vector3.UnitY, SlimDX.Vector3.UnitZ));
			// TransformNormal applies only the rotation, so the corners turn about the local
			// origin and are then moved to the midpoint of org and org+axis. For the example above
			// with org at zero, that midpoint is (0,2,0).
			var wcenter = (pN + pW)*0.5f;

			for (int i = 0; i < poss.Length; i++)
			{
				var wp = SlimDX.Vector3.TransformNormal(poss[i], eqa);
				poss[i] = wp + wcenter;
			}

			return poss;
		}

		public override void UpdateGuideParameter()
		{
			// Does nothing when Bone does not yield a bone. Otherwise the guide ray starts at the
			// bone's position and follows the first axis lookup, or the second one when the first
			// returns zero.
			var bo = CP.SafeGet(Pmx.BoneList, Bone);
			if (bo != null)
			{
				var axis = CE.GetBoneToAxisWithTwist(Pmx.BoneList, Bone);
				if (axis == Vector3.Zero) axis = CE.GetBoneFromParentAxis(Pmx.BoneList, Bone);
				axis.Normalize();
				SetGuideAxis(bo.Position, axis);
			}
		}

		/// <summary>
		/// If changed Position array and this value is the same, return the too. So you call it,if you finished setting new value to Position.
		/// </summary>
		public override void UpdatePosition()
		{
			// Rebuilds the derived data from Position and Faces in place; unlike SetRegion, it
			// keeps the selection and enable flags.
			Region = new CubeRegion(Position, Faces);
			UpdateFaceNormals();
			UpdateRange();
			UpdateGuideFace();
		}

		public override int GetEnablePositionCount()
		{
			// Counts every corner whatever its flag says; SetRegion sets them all true anyway.
			return PositionEnable.Length;
		}

		/// <summary>
		/// Get whether p is in this
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public override bool IsContain(Vector3 p)
		{
			// The bounding-box test cheaply rejects points outside the box before the CubeRegion
			// test. A point on the box boundary goes on to that test.
			if (p.X < m_rangeMin.X) return false;
			if (p.Y < m_rangeMin.Y) return false;
			if (p.Z < m_rangeMin.Z) return false;
			if (p.X > m_rangeMax.X) return false;
			if (p.Y > m_rangeMax.Y) return false;
			if (p.Z > m_rangeMax.Z) return false;

			return Region.IsContain(p);
		}

		/// <summary>
		/// Argument position in relative to the vertical axis, returns the distance from the axis.
		/// </summary>
		/// <param name="pos"></param>
		/// <returns></returns>
		public override float CalcWeightGuideValue(Vector3 pos)
		{
			// None gives 1. Axis gives the distance from pos to where a span along the guide
			// direction meets the selected guide plane. Distance gives the smallest distance to a
			// face plane. -1 means no value: Axis with no direction or no crossing, or any other
			// guide type.
			float ret = -1.0f;
			
			if (GuideType == AnchorGuideType.None)
			{
				ret = 1.0f;
			}
			else if (GuideType == AnchorGuideType.Axis && m_guideDir != Vector3.Zero)
			{
				var q = Vector3.Zero;
				var t = false;
				if (SelectGuideFace == GuideFace.GuideFace1)
				{
					// The forward span of length m_rangeCf is tried first, and the backward span
					// only when that fails, so points on either side of the plane get a value.
					// Example: pos 3 units before the plane along the guide direction, with
					// m_rangeCf 20, yields 3.
					if(Plane.Intersects(m_guidePlane1, pos, pos+m_guideDir*m_rangeCf, out q))
					{
						t = true;
					}
					else if (Plane.Intersects(m_guidePlane1, pos, pos - m_guideDir * m_rangeCf, out q))
					{
						t = true;
					}
				}
				else if (SelectGuideFace == GuideFace.GuideFace2)
				{
					if (Plane.Intersects(m_guidePlane2, pos, pos + m_guideDir * m_rangeCf, out q))
					{
						t = true;
					}
					else if (Plane.Intersects(m_guidePlane2, pos, pos - m_guideDir * m_rangeCf, out q))
					{
						t = true;
					}
				}
				
				if (t) ret = Vector3.Distance(pos, q);
			}
			else if (GuideType == AnchorGuideType.Distance)
			{
				ret = float.MaxValue;

				// Takes the absolute dot product of the offset from each face origin with that
				// face's normal and keeps the smallest; this is the distance to the face plane
				// when the normal has unit length.
				for (int i = 0; i < m_faceNormals.Length; i++)
				{
					float t = Vector3.Dot(pos - m_faceOrigin[i], m_faceNormals[i]);
					if (t < 0) t = -t;
					if (t < ret) ret = t;
				}
				
				// The start value survives only when no face gives a smaller value, and that case
				// also reports -1.
				if (ret == float.MaxValue) ret = -1.0f;
			}

			return ret;
		}

		public override Vector3 GetGuideOriginPos()
		{
			// With an axis guide that has a direction and at least one guide face, the origin lies
			// on the guide faces; otherwise it is the mean of the corners.
			if (GuideType == AnchorGuideType.Axis && m_guideDir != Vector3.Zero && (m_guideFaceIndex1 >= 0 || m_guideFaceIndex2 >= 0))
			{
				// At least one guide face exists here, so the missing one falls back to the other.
				if (m_guideFaceIndex1 < 0) return m_faceOrigin[m_guideFaceIndex2];
				if (m_guideFaceIndex2 < 0) return m_faceOrigin[m_guideFaceIndex1];
				// With both faces known, the origin is the midpoint of their two triangle centres.
				return 0.5f * (m_faceOrigin[m_guideFaceIndex1] + m_faceOrigin[m_guideFaceIndex2]);
			}
			else
			{
				Vector3 ret = Vector3.Zero;
				for(int i=0;i<Position.Length;i++) ret += Position[i];
				// Divides by the corner count, which is eight after a successful SetRegion.
				ret /= Position.Length;
				return ret;
			}
		}

		public override void SetNearGuidePos(Vector3 p)
		{
			// Both guide faces are needed; with one or none, SelectGuideFace is left unchanged.
			if (m_guideFaceIndex1 < 0 || m_guideFaceIndex2 < 0) return;
			var dist1 = Vector3.DistanceSquared(m_faceOrigin[m_guideFaceIndex1], p);
			var dist2 = Vector3.DistanceSquared(m_faceOrigin[m_guideFaceIndex2], p);
			// A tie selects face 1.
			if (dist1 <= dist2)
			{
				SelectGuideFace = GuideFace.GuideFace1;
			}
			else
			{
				SelectGuideFace = GuideFace.GuideFace2;
			}
		}

		/// <summary>
		/// Get SDEF guide position
		/// </summary>
		/// <param name="org">center position of bone</param>
		/// <param name="axis">direction of axis</param>
		/// <param name="pos">out guide position</param>
		/// <returns></returns>
		public override bool GetSDEFGuidePos(Vector3 org, Vector3 axis, out Vector3 pos)
		{
			// Uses the same two-direction plane test as the Axis guide, but along the caller's org
			// and axis without scaling, so the length of axis sets how far the spans reach. false
			// means neither span met the selected plane.
			pos = Vector3.Zero;
			var ret = false;

			if (SelectGuideFace == GuideFace.GuideFace1)
			{
				if (Plane.Intersects(m_guidePlane1, org, org + axis, out pos))
				{
					ret = true;
				}
				else if (Plane.Intersects(m_guidePlane1, org, org - axis, out pos))
				{
					ret = true;
				}
			}
			else if (SelectGuideFace == GuideFace.GuideFace2)
			{
				if (Plane.Intersects(m_guidePlane2, org, org + axis, out pos))
				{
					ret = true;
				}
				else if (Plane.Intersects(m_guidePlane2, org, org - axis, out pos))
				{
					ret = true;
				}
			}
			
			return ret;
		}

		#region ICloneable
		
		/// <summary>
		/// anchor is clone.
		/// </summary>
		/// <returns></returns>
		public CubeAnchor Clone()
		{
			// The explicit ICloneable.Clone below returns this copy as well, so the base
			// Anchor.Clone also yields a CubeAnchor.
			return new CubeAnchor(this);
		}
		
		object ICloneable.Clone()
		{
			return Clone();
		}
		
		#endregion
	}
}
