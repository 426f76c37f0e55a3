/*
 * Draws the anchors of the current model's skeleton as translucent solid meshes, outline
 * wireframes and coloured points at their vertices, and finds anchors and anchor vertices for ray
 * and rectangle picking. SetPMX calls Initialize, which sizes SolidObject, SolidPmx, Visible, m_vb
 * and the line models to the anchor count. UpdateAnchorModel then fills each slot from a shape
 * template loaded on demand and fitted to the anchor's positions and radius. Selection arrives as
 * anchor-vertex indices: SetSelectedVertexIndex turns them into anchor and position numbers, sets
 * PositionSelected flags, rebuilds the point buffers and recolours the touched anchors. Draw
 * renders solids, then outlines, then points. CalcVertexPosition projects the pickable vertices to
 * screen space, and GetIndices_HighLevel filters those projections by a rectangle clipped to the
 * back buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
    /// <summary>
    /// The arrays here are indexed by anchor number, in step with
    /// Pmx.Skeleton.AnchorManager.AnchorList. Only Initialize resizes all of them together, while
    /// CreateVertexBuffer resizes m_vb alone when the counts differ.
    /// </summary>
    class DrawAnchor : DrawOption, IDisposable
    {
        /// <summary>
        /// Holds one line model per anchor, at the same index as the anchor. Initialize creates a
        /// placeholder cube in each slot, and UpdateAnchorModel disposes that placeholder and puts
        /// the shape's real outline in its place.
        /// </summary>
        LineModelsDrawManager m_lineManager;

        /// <summary>
        /// 選択されているアンカー頂点のインデックス
        /// 変形に注意する必要はない
        /// アンカーリストに含まれるアンカーの番号、ではなく、頂点の番号
        /// </summary>
        public int[] SelectedVertexIndices { get; private set; }

        /// <summary>
        /// 選択されているアンカーの外形線の色
        /// </summary>
        public Color SelectedLineColor { get; set; }

        /// <summary>
        /// 頂点の色
        /// </summary>
        public Color VertexColor { get; set; }

        /// <summary>
        /// 選択されている頂点の色
        /// </summary>
        public Color SelectedVertexColor { get; set; }

        /// <summary>
        /// アンカー頂点のサイズ
        /// </summary>
        public float PointSize = 10;

        /// <summary>
        /// 選択されているアンカーのアルファ値
        /// </summary>
        public float SelectedAlpha { get; set; }

        /// <summary>
        /// アンカーが表示されているかどうかのフラグリスト
        /// </summary>
        public bool[] Visible { get; private set; }

        /// <summary>
        /// アンカー頂点を表示するならtrue
        /// </summary>
        public bool ShowVertex { get; set; }

        /// <summary>
        /// アンカーの外観を表すPMXモデル
        /// </summary>
        public PmxModel[] SolidObject { get; private set; }

        /// <summary>
        /// アンカーの外観を表すPMXのデータ
        /// </summary>
        public PmxS[] SolidPmx { get; private set; }

        /// <summary>
        /// 形状モードによる外形線の色
        /// </summary>
        public Color LineColor_BDEF1;
        public Color LineColor_BDEF2;
        public Color LineColor_BDEF4;
        public Color LineColor_SDEF;
        public Color LineColor_QDEF;

        public static Color DefaultLineColor_BDEF1 = Color.FromArgb(230, 255, 0);
        public static Color DefaultLineColor_BDEF2 = Color.FromArgb(0, 155, 8);
        public static Color DefaultLineColor_BDEF4 = Color.FromArgb(128, 0, 255);
        public static Color DefaultLineColor_SDEF = Color.FromArgb(38, 153, 255);
        public static Color DefaultLineColor_QDEF = Color.FromArgb(255, 128, 128);

        /// <summary>
        /// 形状モードに対応する外形線色を得る
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public Color GetLineColorFromMode(PmxVertex.DeformType dt)
        {
            // White is the result for any deform type that the switch does not list.
            Color ret = Color.White;
            switch (dt)
            {
                case PmxVertex.DeformType.BDEF1:
                    ret = LineColor_BDEF1;
                    break;
                case PmxVertex.DeformType.BDEF2:
                    ret = LineColor_BDEF2;
                    break;
                case PmxVertex.DeformType.BDEF4:
                    ret = LineColor_BDEF4;
                    break;
                case PmxVertex.DeformType.SDEF:
                    ret = LineColor_SDEF;
                    break;
                case PmxVertex.DeformType.QDEF:
                    ret = LineColor_QDEF;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// アンカーに形状モード色を適用する
        /// </summary>
        /// <param name="ac"></param>
        public void SetDefaultLineColor(Anchor ac)
        {
            // The colour comes from the anchor's WeightMode. It shows on screen once
            // UpdateAnchorModel rebuilds the outline, or once UpdateAnchor_Selected resets the
            // anchor to its unselected colour.
            ac.LineColor = GetLineColorFromMode(ac.WeightMode);
        }

        /// <summary>
        /// アンカーの外観形状のPMXモデルを得る（箱）
        /// </summary>
        private PmxS BoxPmx
        {
            get
            {
                // The template mesh is read from the embedded resource on first access only and
                // cached in m_boxPmx after that. UpdateAnchorModel builds a new PmxS from it
                // before it edits any vertices.
                if (m_boxPmx == null)
                {
                    m_boxPmx = new PmxS();
                    using (MemoryStream ms = new MemoryStream(PmxEditorCore.Properties.Resources.box1))
                    {
                        m_boxPmx.FromStreamEx(ms, null);
                    }
                }
                return m_boxPmx;
            }
        }
        private PmxS m_boxPmx;

        /// <summary>
        /// アンカーの外観形状のPMXモデルを得る（球）
        /// </summary>
        private PmxS SpherePmx
        {
            get
            {
                // This uses the same load-once cache as BoxPmx, but reads the sphere resource.
                if (m_spherePmx == null)
                {
                    m_spherePmx = new PmxS();
                    using (MemoryStream ms = new MemoryStream(PmxEditorCore.Properties.Resources.sphere1))
                    {
                        m_spherePmx.FromStreamEx(ms, null);
                    }
                }
                return m_spherePmx;
            }
        }
        private PmxS m_spherePmx;

        /// <summary>
        /// アンカーの外観形状のPMXモデルを得る（円柱）
        /// </summary>
        private PmxS CylinderPmx
        {
            get
            {
                // This uses the same load-once cache as BoxPmx, but reads the cylinder resource.
                if (m_cylinderPmx == null)
                {
                    m_cylinderPmx = new PmxS();
                    using (MemoryStream ms = new MemoryStream(PmxEditorCore.Properties.Resources.cylinder1))
                    {
                        m_cylinderPmx.FromStreamEx(ms, null);
                    }
                }
                return m_cylinderPmx;
            }
        }
        private PmxS m_cylinderPmx;

        /// <summary>
        /// アンカーの外観形状のPMXモデル得る（カプセル）
        /// </summary>
        private PmxS CapsulePmx
        {
            get
            {
                // This uses the same load-once cache as BoxPmx, but reads the capsule resource.
                if (m_capsulePmx == null)
                {
                    m_capsulePmx = new PmxS();
                    using (MemoryStream ms = new MemoryStream(PmxEditorCore.Properties.Resources.capsule1))
                    {
                        m_capsulePmx.FromStreamEx(ms, null);
                    }
                }
                return m_capsulePmx;
            }
        }
        private PmxS m_capsulePmx;

        /// <summary>
        /// ソリッドモデルのアルファ値
        /// </summary>
        public float SolidAlphaRate;

        /// <summary>
        /// 選択されたソリッドモデルのアルファ値
        /// </summary>
        public float SelectedSolidAlphaRate;

        /// <summary>
        /// Holds one point-list buffer per anchor. An entry is null for an anchor that is fixed,
        /// mirrored or has no enabled positions, and DrawVertex skips those entries.
        /// </summary>
        private VertexBuffer[] m_vb;

        /// <summary>
        /// Every per-anchor array starts empty, so Draw, picking and projection loop zero times
        /// until SetPMX supplies a model.
        /// </summary>
        public DrawAnchor(D3DManager manager)
            : base(manager)
        {
            m_lineManager = new LineModelsDrawManager(manager, false);
            SolidPmx = new PmxS[0];
            SolidObject = new PmxModel[0];
            Visible = new bool[0];
            m_vb = new VertexBuffer[0];

            InitializeColor();

            SelectedVertexIndices = new int[0];

            ShowVertex = true;
        }

        private void InitializeColor()
        {
            // ItemColor_Anchor keeps scalar settings in the red channel. The point size is used as
            // the raw value 0–255, and the two alpha rates are divided by 255, so a red value of
            // 128 gives an alpha of about 0.502.
            PointSize = ItemColor_Anchor.Col[0].R;
            SolidAlphaRate = ItemColor_Anchor.Col[1].R / 255.0f;
            SelectedSolidAlphaRate = ItemColor_Anchor.Col[2].R / 255.0f;
            VertexColor = ItemColor_Anchor.Col[3];
            SelectedVertexColor = ItemColor_Anchor.Col[4];
            SelectedLineColor = ItemColor_Anchor.Col[5];
            LineColor_BDEF1 = ItemColor_Anchor.Col[6];
            LineColor_BDEF2 = ItemColor_Anchor.Col[7];
            LineColor_BDEF4 = ItemColor_Anchor.Col[8];
            LineColor_SDEF = ItemColor_Anchor.Col[9];
            LineColor_QDEF = ItemColor_Anchor.Col[10];
        }

        /// <summary>
        /// Releases every line model, solid model and vertex buffer and leaves all per-anchor
        /// arrays empty. SelectedVertexIndices is kept, so a later Initialize can apply it again.
        /// </summary>
        public void Clear()
        {
            m_lineManager.Clear();
            for (int i = 0; i < SolidObject.Length; i++)
            {
                if (SolidObject[i] != null)
                {
                    SolidObject[i].Dispose();
                    SolidObject[i] = null;
                }
            }
            SolidObject = new PmxModelEf[0];
            SolidPmx = new PmxS[0];
            Visible = new bool[0];
            ReleaseVertexBuffer();
            // With m_vb empty, the next CreateVertexBuffer call on a model that has anchors sees a
            // length mismatch and rebuilds every buffer.
            m_vb = new VertexBuffer[0];
        }

        /// <summary>
        /// Disposes the buffers but keeps the array length. Callers that need a different size
        /// assign a new array afterwards.
        /// </summary>
        private void ReleaseVertexBuffer()
        {
            if (m_vb == null) return;
            for(int i=0; i<m_vb.Length; i++)
            {
                if (m_vb[i] != null)
                {
                    m_vb[i].Dispose();
                    m_vb[i] = null;
                }
            }
        }

        public override void SetPMX(PmxS pmx)
        {
            base.SetPMX(pmx);
            // Rebuilding right after the base call sizes every per-anchor array to the newly set
            // model's anchor count.
            Initialize(); // CreateAnchorモデル作成
        }

        /// <summary>
        /// PMXを再構築し、アンカーそれぞれのアンカーモデルを作成する
        /// </summary>
        public void Initialize()
        {
            // Old outlines and solids are released before the arrays are replaced. If there is no
            // skeleton or no anchors, the arrays stay empty and nothing is drawn.
            m_lineManager.Clear();
            for (int i = 0; i < SolidObject.Length; i++)
            {
                if (SolidObject[i] != null)
                {
                    SolidObject[i].Dispose();
                    SolidObject[i] = null;
                }
            }

            int num;
            num = 0;
            SolidObject = new PmxModel[num];
            SolidPmx = new PmxS[num];
            Visible = new bool[num];

            if (Pmx == null || Pmx.Skeleton == null) return;
            num = Pmx.Skeleton.AnchorManager.AnchorList.Count;
            if (num <= 0) return;

            // 各変数のnumを作成
            SolidObject = new PmxModel[num];
            SolidPmx = new PmxS[num];
            Visible = new bool[num];
            // Every entry starts true, and UpdateAnchorModel then replaces it with the anchor's
            // own Enable flag.
            for (int i = 0; i < Visible.Length; i++) Visible[i] = true;
            ReleaseVertexBuffer();
            m_vb = new VertexBuffer[num];

            // 外形線作成
            for (int i = 0; i < num; i++)
            {
                // A placeholder is needed so that m_lineManager[i] exists when UpdateAnchorModel
                // disposes and replaces it. It stays disabled until Draw copies the Visible flags
                // into the line models.
                m_lineManager.CreateCube();
                m_lineManager[i].Enable = false;
            }
            for (int i = 0; i < num; i++)
            {
                UpdateAnchorModel(i);
            }
            // Reapplying the stored selection restores the selected colours and alpha on the
            // rebuilt models. Indices that point past the new anchor list fail the range checks
            // and are ignored.
            SetSelectedVertexIndex(SelectedVertexIndices);
        }

        /// <summary>
        /// Builds the solid mesh and outline for anchor ix, stores them at index ix and rebuilds
        /// that anchor's point buffer. It needs the arrays already sized by Initialize, because it
        /// writes SolidPmx[ix] and SolidObject[ix] without a range check.
        /// </summary>
        private void UpdateAnchorModel(int ix)
        {
            if (Pmx == null || Pmx.Skeleton == null) return;
            if (!CP.InRange(Pmx.Skeleton.AnchorManager.AnchorList, ix)) return;
            Anchor ac = Pmx.Skeleton.AnchorManager.AnchorList[ix];
            PmxModel solidMdl = new PmxModel(Manager, false);
            var col = ac.Color;
            var ltCol = ac.LineColor.ToColor();
            PmxS solidPmx = null;
            switch (ac.Shape)
            {
                case AnchorShape.Cube:
                    {
                        // The cube is not built with a transform. The copied template's vertices
                        // and faces are overwritten with the anchor's own corners and faces, up to
                        // the shorter length in each pair, so the mesh follows whatever corners
                        // the anchor stores.
                        solidPmx = new PmxS(BoxPmx, false);
                        var cube = ac as CubeAnchor;
                        int slen = Math.Min(cube.Position.Length, solidPmx.VertexList.Count);
                        for (int i = 0; i < slen; i++)
                        {
                            solidPmx.VertexList[i].Position = cube.Position[i];
                        }
                        slen = Math.Min(cube.Faces.Length, solidPmx.FaceList.Count);
                        for (int i = 0; i < slen; i++)
                        {
                            solidPmx.FaceList[i] = cube.Faces[i];
                        }
                        // The outline is built straight from the corner positions in the anchor's
                        // line colour. The old line model is disposed before its slot is reused.
                        LineCube ltCube = new LineCube(Manager.Direct3DDevice, cube.Position, ltCol);
                        m_lineManager[ix].Dispose();
                        m_lineManager[ix] = (PrimitiveLineModel)ltCube;
                        break;
                    }
                case AnchorShape.Sphere:
                    {
                        solidPmx = new PmxS(SpherePmx, false);
                        var sph = ac as SphereAnchor;
                        // 位置と回転からスケール、回転、移動を求める
                        var d = sph.Position[0] - sph.Position[1];
                        d.Normalize();
                        PEPlugin.SDX.Q q = new PEPlugin.SDX.Q();
                        q.FromMonoDirection(d, Vector3.UnitY);
                        // In SlimDX's row-vector order the template is scaled first, then rotated,
                        // then moved to the centre. For example, with R = 2 a template vertex at
                        // (0,1,0) becomes (0,2,0), is turned by q, and is then offset by
                        // Position[0].
                        Matrix mat = Matrix.Scaling(new Vector3(sph.R, sph.R, sph.R)) * Matrix.RotationQuaternion(q) * Matrix.Translation(ac.Position[0]);
                        for (int i = 0; i < solidPmx.VertexList.Count; i++)
                        {
                            solidPmx.VertexList[i].Position = Vector3.TransformCoordinate(solidPmx.VertexList[i].Position, mat);
                            // TransformNormal ignores the translation part of mat, so the normals
                            // are only scaled and rotated.
                            solidPmx.VertexList[i].Normal = Vector3.TransformNormal(solidPmx.VertexList[i].Normal, mat);
                        }
                        var ltSph = new LineSphere(m_lineManager.Manager.Direct3DDevice);
                        // The outline sphere uses the same centre, radius and rotation as the
                        // solid, so the two line up.
                        ltSph.CreateSphere(sph.R, 32, 32, 4, 4, sph.Position[0], q, ltCol);
                        m_lineManager[ix].Dispose();
                        m_lineManager[ix] = (PrimitiveLineModel)ltSph;
                        break;
                    }
                case AnchorShape.Cylinder:
                    {
                        solidPmx = new PmxS(CylinderPmx, false);
                        var cyl = ac as CylinderAnchor;
                        // 位置と回転からスケール、回転、移動を求める
                        var d = cyl.Position[0] - cyl.Position[1];
                        float dlen = d.Length();
                        d.Normalize();
                        var center = 0.5f * (cyl.Position[0] + cyl.Position[1]);
                        PEPlugin.SDX.Q q = new PEPlugin.SDX.Q();
                        q.FromMonoDirection(d, Vector3.UnitY);
                        // モデルの円柱PMXは半径1、高さ1の円柱のため、各次元ごとにスケールをかける
                        Matrix mat = Matrix.Scaling(new Vector3(cyl.R, dlen, cyl.R)) * Matrix.RotationQuaternion(q) * Matrix.Translation(center);
                        for (int i = 0; i < solidPmx.VertexList.Count; i++)
                        {
                            solidPmx.VertexList[i].Position = Vector3.TransformCoordinate(solidPmx.VertexList[i].Position, mat);
                            solidPmx.VertexList[i].Normal = Vector3.TransformNormal(solidPmx.VertexList[i].Normal, mat);
                        }
                        var ltCyl = new LineCylinder(m_lineManager.Manager.Direct3DDevice);
                        // The outline cylinder takes the same radius, length, centre and rotation
                        // as the solid.
                        ltCyl.CreateCylinder(cyl.R, dlen, 32, 8, center, q, ltCol);
                        m_lineManager[ix].Dispose();
                        m_lineManager[ix] = (PrimitiveLineModel)ltCyl;
                        break;
                    }
                case AnchorShape.Capsule:
                    {
                        solidPmx = new PmxS(CapsulePmx, false);
                        var cap = ac as CapsuleAnchor;
                        // 位置と回転からスケール、回転、移動を求める
                        var d = cap.Position[0] - cap.Position[1];
                        float dlen = d.Length();
                        d.Normalize();
                        var center = 0.5f * (cap.Position[0] + cap.Position[1]);
                        PEPlugin.SDX.Q q = new PEPlugin.SDX.Q();
                        q.FromMonoDirection(d, Vector3.UnitY);
                        // モデルのカプセルPMXは上半分は(0,0.5)-(0,1.0)、下半分は(0,0)-(0,0.5)の部分に置かれる。
                        float dsub = dlen * 0.5f;
                        Matrix mat = Matrix.Scaling(new Vector3(cap.R, cap.R, cap.R));
                        // Each vertex is moved 0.5 toward the origin, scaled by R uniformly so the
                        // rounded ends keep their shape, and then pushed out by dsub along Y. With
                        // R = 1 and dlen = 4 (dsub = 2), a vertex at y = 1 goes to 0.5, stays 0.5
                        // and ends at 2.5, while one at y = -1 ends at -2.5.
                        for (int i = 0; i < solidPmx.VertexList.Count; i++)
                        {
                            Vector3 v = solidPmx.VertexList[i].Position;
                            // Vertices with Y exactly 0 take the lower branch.
                            if (v.Y > 0)
                            {
                                v.Y -= 0.5f;
                                v = Vector3.TransformCoordinate(v, mat);
                                v.Y += dsub;
                            }
                            else
                            {
                                v.Y += 0.5f;
                                v = Vector3.TransformCoordinate(v, mat);
                                v.Y -= dsub;
                            }
                            solidPmx.VertexList[i].Position = v;
                        }
                        // Rotation and centring happen in a second pass, after the per-half shift.
                        // The first pass leaves the normals untouched, so here they only need
                        // rotating.
                        Matrix rotMat = Matrix.RotationQuaternion(q);
                        for (int i = 0; i < solidPmx.VertexList.Count; i++)
                        {
                            solidPmx.VertexList[i].Position = Vector3.TransformCoordinate(solidPmx.VertexList[i].Position, rotMat) + center;
                            solidPmx.VertexList[i].Normal = Vector3.TransformNormal(solidPmx.VertexList[i].Normal, rotMat);
                        }
                        var ltCap = new LineCapsule(m_lineManager.Manager.Direct3DDevice);
                        // The outline capsule takes the same radius, length, centre and rotation
                        // as the solid.
                        ltCap.CreateCapsule(cap.R, dlen, 32, 32, 4, 4, center, q, ltCol);
                        m_lineManager[ix].Dispose();
                        m_lineManager[ix] = (PrimitiveLineModel)ltCap;
                        break;
                    }
                default:
                    break;
            }
            // The solid starts with the unselected alpha, SolidAlphaRate. DrawBoth renders back
            // faces too, so the far side of the translucent shell shows through the near side.
            solidPmx.MaterialList[0].Diffuse = new PEPlugin.SDX.V4(col.Red, col.Green, col.Blue, SolidAlphaRate);
            solidPmx.MaterialList[0].Ambient = new PEPlugin.SDX.V3(col.Red, col.Green, col.Blue);
            solidPmx.MaterialList[0].SetFlag(PmxMaterial.MaterialFlags.DrawBoth, true);
            solidMdl.InitializePMX(solidPmx);
            solidMdl.FixedWorldTransform = false;
            // Visible follows the anchor's Enable flag each time the model is rebuilt.
            if (CP.InRange(Visible, ix)) Visible[ix] = ac.Enable;
            SolidPmx[ix] = solidPmx;
            SolidObject[ix] = solidMdl;
            // If the anchor count no longer matches m_vb, this call rebuilds every buffer rather
            // than only slot ix.
            CreateVertexBuffer(ix);
        }

        /// <summary>
        /// アンカーの選択状態を変更する
        /// 外観を変更する
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="selected"></param>
        private void UpdateAnchor_Selected(int ix, bool selected)
        {
            // Selected anchors get SelectedLineColor and SelectedSolidAlphaRate, and unselected
            // ones return to their own LineColor and SolidAlphaRate. Callers check Pmx and
            // Skeleton before calling.
            if(!CP.InRange(Pmx.Skeleton.AnchorManager.AnchorList, ix)) return;
            Anchor ac = Pmx.Skeleton.AnchorManager.AnchorList[ix];
            if(CP.InRange(m_lineManager.ModelList, ix))
                m_lineManager[ix].UpdateColor(selected ? SelectedLineColor : ac.LineColor.ToColor());
            if (CP.InRange(SolidPmx, ix))
            {
                SolidPmx[ix].MaterialList[0].Diffuse.Alpha = selected ? SelectedSolidAlphaRate : SolidAlphaRate;
                // Reloading the materials passes the alpha just changed in SolidPmx on to the
                // drawn SolidObject.
                SolidObject[ix].UpdateModel(PmxModel.UpdateType.MaterialAll, 0);
            }
        }

        /// <summary>
        /// 選択状態のアンカー頂点を指定
        /// </summary>
        /// <param name="vx"></param>
        public void SetSelectedVertexIndex(int[] vx)
        {
            // 値のチェック
            if (Pmx == null || Pmx.Skeleton == null || vx == null) return;
            // The indices are stored before the empty-list check, so Initialize can apply them
            // again once anchors exist.
            SelectedVertexIndices = vx;
            var acList = Pmx.Skeleton.AnchorManager.AnchorList;
            if (acList.Count <= 0) return;

            // 全部選択を解除
            for (int i = 0; i < acList.Count; i++)
            {
                // Every flag is cleared and every anchor is reverted first, so any anchor absent
                // from vx ends up unselected.
                for (int j = 0; j < acList[i].PositionSelected.Length; j++)
                {
                    acList[i].PositionSelected[j] = false;
                }
                UpdateAnchor_Selected(i, false); // 外見を未選択に
            }

            // 選択されたアンカーの番号リスト
            Dictionary<int, int> selectedAnchors = new Dictionary<int, int>(acList.Count);

            // 選択アンカー頂点にフラグを建てる
            for (int i = 0; i < vx.Length; i++)
            {
                int ix1, ix2;
                // The index is split into an anchor number ix1 and a position number ix2. An ix1
                // outside the list is skipped, but a valid ix1 still marks its anchor selected
                // even when ix2 is out of range.
                WeightAnchorManager.FromAnchorVertexIndex(vx[i], out ix1, out ix2);
                if(CP.InRange(acList, ix1))
                {
                    if (!selectedAnchors.ContainsKey(ix1))
                        selectedAnchors.Add(ix1, 0);
                    if (CP.InRange(acList[ix1].PositionSelected, ix2))
                    {
                        acList[ix1].PositionSelected[ix2] = true;
                    }
                }
            }

            // 頂点バッファを再作成
            UpdateVertexBuffer();

            // 外見を選択状態に
            foreach (int i in selectedAnchors.Keys)
            {
                UpdateAnchor_Selected(i, true);
            }
        }

        /// <summary>
        /// 全てのアンカー頂点のインデックス（変形に注意する必要はない）
        /// アンカーリストに含まれるアンカーの番号、ではなく、頂点の番号
        /// </summary>
        /// <returns></returns>
        public int[] GetAllVertexIndices(bool visible = true)
        {
            // Encodes each anchor and position pair with ToAnchorVertexIndex, the same encoding
            // that FromAnchorVertexIndex splits. With visible true, anchors whose Enable is false
            // are skipped. Unlike CalcVertexPosition, this includes fixed and mirrored anchors and
            // disabled positions.
            if (Pmx == null || Pmx.Skeleton == null) return new int[0];
            var acList = Pmx.Skeleton.AnchorManager.AnchorList;
            if (acList.Count <= 0) return new int[0];

            var ret = new List<int>(acList.Count * 8);
            for (int i = 0; i < acList.Count; i++)
            {
                if (visible && !acList[i].Enable) continue;
                for (int j = 0; j < acList[i].Position.Length; j++)
                {
                    ret.Add(WeightAnchorManager.ToAnchorVertexIndex(i, j));
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// アンカー頂点数を得る
        /// </summary>
        /// <returns></returns>
        public int GetAnchorVertexCount()
        {
            // -1 marks that no model is loaded, which keeps it apart from a model that has zero
            // anchor vertices.
            if (Pmx == null || Pmx.Skeleton == null) return -1;
            return Pmx.Skeleton.AnchorManager.GetAnchorVertexCount();
        }

        /// <summary>
        /// アンカー頂点のワールド（モデルの構造的な基底）の位置を得る
        /// vxは、アンカーリストに含まれるアンカーの番号、ではなく、頂点の番号
        /// </summary>
        /// <param name="vx"></param>
        /// <returns></returns>
        public Vector3 GetAnchorVertexPosition(int vx)
        {
            // Zero is returned when there is no model or either index is out of range, so a caller
            // cannot tell those cases from a vertex that really sits at the origin.
            Vector3 ret = Vector3.Zero;
            if (Pmx == null || Pmx.Skeleton == null) return ret;
            int ix1, ix2;
            WeightAnchorManager.FromAnchorVertexIndex(vx, out ix1, out ix2);
            var acList = Pmx.Skeleton.AnchorManager.AnchorList;
            if(CP.InRange(acList, ix1) && CP.InRange(acList[ix1].Position, ix2))
            {
                ret = acList[ix1].Position[ix2];
            }
            return ret;
        }

        /// <summary>
        /// 頂点バッファを最新の状態にする。
        /// しばらく表示していなかった場合などに用いる
        /// </summary>
        public void UpdateVertexBuffer()
        {
            CreateVertexBuffer();
        }

        /// <summary>
        /// 頂点バッファを再作成する
        /// vx<0 の時  すべての頂点を再作成
        /// </summary>
        /// <param name="vx">更新するバッファ番号</param>
        private void CreateVertexBuffer(int vx = -1)
        {
            // With vx below 0, every buffer is released and rebuilt. Otherwise only slot vx is
            // released and rebuilt, and an index outside m_vb returns at once.
            if (Pmx == null || Pmx.Skeleton == null) return;

            // 値のチェック
            if(vx < 0)
            {
                ReleaseVertexBuffer();
            }
            else
            {
                if (!CP.InRange(m_vb, vx)) return;
                if (m_vb[vx] != null)
                {
                    m_vb[vx].Dispose();
                    m_vb[vx] = null;
                }
            }
            var acList = Pmx.Skeleton.AnchorManager.AnchorList;
            // With no anchors, the method returns after the release and leaves any existing slots
            // null.
            if (acList.Count <= 0) return;
            // A count mismatch forces a full rebuild. For example, if m_vb has 3 slots and the
            // list has 4 anchors, a call with vx = 2 rebuilds all four.
            if (acList.Count != m_vb.Length)
            {
                // アンカー数に変化があった場合、
                // 再構築を強制的に行う
                vx = -1;
                ReleaseVertexBuffer();
                m_vb = new VertexBuffer[acList.Count];
            }
            // An index past the anchor list is ignored once the array matches the list.
            if (vx >= 0 && !CP.InRange(acList, vx)) return;

            // 描画用のパラメータ取得
            int col = VertexColor.ToArgb();
            int s_col = SelectedVertexColor.ToArgb();

            // 頂点バッファを作る。対象にならないアンカーはNull
            Func<int, VertexBuffer> createVB = index =>
                {
                    if (!CP.InRange(acList, index)) return null;
                    var ac = acList[index];
                    // 対象にならない条件
                    if (ac.EditFix || ac.IsMirror) return null;
                    // Anchorの頂点をならべる
                    var vxList = new List<CustomVertex.PositionColored>(8);
                    for (int j = 0; j < ac.Position.Length; j++)
                    {
                        // Only enabled positions are added. DrawVertex draws
                        // GetEnablePositionCount points from this buffer, so the two counts have
                        // to agree.
                        if (ac.PositionEnable[j])
                        {
                            vxList.Add(new CustomVertex.PositionColored(ac.Position[j].X, ac.Position[j].Y, ac.Position[j].Z, ac.PositionSelected[j] ? s_col : col));
                        }
                    }
                    if (vxList.Count <= 0) return null;
                    // それらしい VB をReturn
                    VertexBuffer vb = new VertexBuffer(Manager.Direct3DDevice, CustomVertex.PositionColored.StrideSize * vxList.Count,
                        Usage.None, CustomVertex.PositionColored.Format, Pool.Managed);
                    BufferProc.SetVertexData(vb, vxList.ToArray());
                    return vb;
                };

            if (vx < 0)
            {
                // すべて作成
                for (int i = 0; i < m_vb.Length; i++)
                {
                    m_vb[i] = createVB(i);
                }
            }
            else
            {
                // 指定された番号だけ作成
                m_vb[vx] = createVB(vx);
            }
        }

        /// <summary>
        /// アンカー頂点を適切に表示
        /// </summary>
        private void DrawVertex()
        {
            // ColorVertex, ZEnable and Lighting are saved here and restored after the points are
            // drawn.
            if (Pmx == null || Pmx.Skeleton == null || m_vb == null) return;
            try
            {
                Device dev = Manager.Direct3DDevice;
                var colorVertex = dev.GetRenderState<bool>(RenderState.ColorVertex);
                var zenable = dev.GetRenderState<bool>(RenderState.ZEnable);
                var lighting = dev.GetRenderState<bool>(RenderState.Lighting);
                // Clearing the depth buffer to 1.0 lets the points depth-test only against each
                // other, so they draw in front of the solids and outlines already on screen.
                dev.Clear(ClearFlags.ZBuffer, Color.Black.ToArgb(), 1.0f, 0);
                dev.SetRenderState(RenderState.ZEnable, true);
                dev.SetRenderState(RenderState.ColorVertex, true);
                dev.SetRenderState(RenderState.Lighting, false);
                dev.SetRenderState(RenderState.PointSize, PointSize);
                dev.SetTexture(0, null);

                for (int i = 0; i < Visible.Length; i++)
                {
                    // Hidden anchors and anchors with no buffer are skipped.
                    if (!Visible[i] || m_vb[i] == null) continue;
                    dev.SetStreamSource(0, m_vb[i], 0, CustomVertex.PositionColored.StrideSize);
                    dev.VertexFormat = CustomVertex.PositionColored.Format;
                    dev.DrawPrimitives(PrimitiveType.PointList, 0, Pmx.Skeleton.AnchorManager.AnchorList[i].GetEnablePositionCount());
                }

                dev.SetRenderState(RenderState.ZEnable, zenable);
                dev.SetRenderState(RenderState.ColorVertex, colorVertex);
                dev.SetRenderState(RenderState.Lighting, lighting);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// アンカーモデルを描画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            // The drawing order is solids, then outlines, then points, and each later pass appears
            // over the earlier ones.
            if (!Enable) return;
            try
            {
                // The world transform is saved here and restored after the solids and again at the
                // end, so later drawing sees the transform as it was before.
                var worldMatrix = Manager.Direct3DDevice.GetTransform(TransformState.World);

                // ソリッドモデルの描画
                Manager.SetZEnableState(false);
                Manager.SetAmbientState(Color.White);
                var lightColor = Manager.GetLightColor();
                Manager.SetLightColor(new Color4(Color.Black));
                int len = SolidObject.Length;
                for (int i = 0; i < len; i++)
                {
                    if (Visible[i])
                        SolidObject[i].Draw(this, e);
                }
                Manager.Direct3DDevice.SetTransform(TransformState.World, worldMatrix);
                Manager.ResetZEnableState();
                Manager.ResetAmbientState();
                Manager.SetLightColor(lightColor);

                // Copying Visible into the line models every frame means hiding an anchor hides
                // its outline as well as its solid.
                len = Visible.Length;
                for (int i = 0; i < len; i++)
                    m_lineManager[i].Enable = Visible[i];
                m_lineManager.Draw(sender, e);

                // アンカー頂点を描画
                if (ShowVertex)
                    DrawVertex();

                Manager.Direct3DDevice.SetTransform(TransformState.World, worldMatrix);
            }
            catch (Exception ex)//例外が起こっていると表示されない
            {
            }
        }

        /// <summary>
        /// 当たり判定を得る
        /// -1で、当たったアンカーIndexは"Pmx.Skeleton.AnchorManager.AnchorList"に対する参照
        /// </summary>
        /// <param name="org"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public int GetRayCrossAnchor(Vector3 org, Vector3 dir)
        {
            // Only visible solid meshes are tested, and a negative result from GetRayCrossFace
            // counts as a miss. Among the hits, the anchor with the smallest dir0 wins. The
            // comparison is strict, so on a tie the lower index is kept.
            float dir0;
            float minLen = float.MaxValue;
            int ret = -1;
            for (int i = 0; i < SolidPmx.Length; i++)
            {
                if (!Visible[i]) continue;
                if (CE.GetRayCrossFace(SolidPmx[i], org, dir, out dir0) < 0) continue;
                if (dir0 < minLen)
                {
                    minLen = dir0;
                    ret = i;
                }
            }
            return ret;
        }

        /// <summary>
        /// ビューポート取得
        /// </summary>
        /// <param name="wvp"></param>
        /// <param name="vp"></param>
        public void GetDeviceParameter(out Matrix wvp, out Viewport vp)
        {
            // The combined matrix is multiplied in world, view, projection order, following
            // SlimDX's row-vector convention, which is the form Vector3.Project expects.
            var dev = Manager.Direct3DDevice;
            vp = dev.Viewport;
            var proj = dev.GetTransform(TransformState.Projection);
            var view = dev.GetTransform(TransformState.View);
            var world = dev.GetTransform(TransformState.World);
            wvp = world * view * proj;
        }

        /// <summary>
        /// 現在の表示位置情報を得る
        /// 見えていないアンカー・アンカー頂点は含まない
        /// </summary>
        /// <returns></returns>
        public VertexIndexPosition[] CalcVertexPosition()
        {
            // When drawing is disabled the result is empty, so rectangle selection finds no anchor
            // vertices.
            if (Pmx == null || Pmx.Skeleton == null || !Enable)
                return new VertexIndexPosition[] { };
            Viewport vp;
            Matrix wvp;
            GetDeviceParameter(out wvp, out vp);
            return CalcVertexPosition(ref wvp, ref vp);
        }

        /// <summary>
        /// 現在の表示位置情報を得る
        /// 見えていないアンカー・アンカー頂点は含まない
        /// </summary>
        /// <returns></returns>
        public VertexIndexPosition[] CalcVertexPosition(ref Matrix wvp, ref Viewport vp)
        {
            if (Pmx == null || Pmx.Skeleton == null || !Enable)
                return new VertexIndexPosition[] { };
            var acList = Pmx.Skeleton.AnchorManager.AnchorList;
            var ret = new List<VertexIndexPosition>(acList.Count * 8);
            for (int i = 0; i < acList.Count; i++)
            {
                // 対象にならない条件
                if (!Visible[i] || acList[i].EditFix || acList[i].IsMirror) continue;
                // Pos[index] の Projection座標 を求める
                for (int j = 0; j < acList[i].Position.Length; j++)
                {
                    if (acList[i].PositionEnable[j])
                    {
                        // The projection gives pixel coordinates inside the viewport plus a depth
                        // between MinZ and MaxZ. GetIndices_HighLevel later uses that depth to
                        // drop off-range points.
                        Vector3 v = Vector3.Project(acList[i].Position[j],
                            vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp);
                        ret.Add(new VertexIndexPosition(
                            WeightAnchorManager.ToAnchorVertexIndex(i, j), v, 0));
                    }
                }
            }
            return ret.ToArray();
        }

        /// <summary>
        /// 矩形選択時処理。DrawingSelectionから読まれる
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public int[] GetIndices_HighLevel(Rectangle rect, VertexIndexPosition[] pos)
        {
            if (Pmx == null || Pmx.Skeleton == null || !Enable)
                return new int[] { };
            // 領域修正
            int maxW = Manager.PresentParameters.BackBufferWidth;
            int maxH = Manager.PresentParameters.BackBufferHeight;
            int beginW = Math.Max(rect.X, 0);
            int beginH = Math.Max(rect.Y, 0);
            int endW = Math.Min(rect.Right, maxW);
            int endH = Math.Min(rect.Bottom, maxH);
            var ret = new List<int>(pos.Length);
            Rectangle calcRect = new Rectangle(beginW, beginH, endW - beginW, endH - beginH);

            for(int i=0; i<pos.Length; i++)
            {
                // Points outside the 0–1 depth range, in front of the near plane or past the far
                // plane, are skipped.
                if (pos[i].Position.Z < 0 || 1 < pos[i].Position.Z) continue;
                // Adding 0.5 and truncating rounds to the nearest pixel, so 12.6 becomes 13.
                // Negative values truncate toward zero, so -0.7 becomes 0 and can still fall
                // inside a rectangle that starts at 0.
                int x = (int)(pos[i].Position.X + 0.5f);
                int y = (int)(pos[i].Position.Y + 0.5f);
                // Rectangle.Contains excludes the right and bottom edges, so a point exactly on
                // endW or endH is not selected.
                if (!calcRect.Contains(x, y)) continue;
                ret.Add(pos[i].Index);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Releases the point buffers, the line models and the solid models. m_lineManager is set
        /// to null so a second Dispose call skips it.
        /// </summary>
        public void Dispose()
        {
            ReleaseVertexBuffer();
            if (m_lineManager != null)
            {
                m_lineManager.Dispose();
                m_lineManager = null;
            }
            for (int i = 0, len = SolidObject.Length; i < len; i++)
            {
                if (SolidObject[i] != null)
                {
                    SolidObject[i].Dispose();
                    SolidObject[i] = null;
                }
            }
        }
    }
}
