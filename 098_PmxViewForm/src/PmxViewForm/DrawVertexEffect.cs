/*
 * Draws a model's vertices, normals, bone-weight colours and per-face index images through one
 * Direct3D 9 effect, and reads GPU results back so screen points can be mapped to vertex and face
 * indices. SetPMX builds the vertex buffers and data textures from the model and a
 * TransformedVertexTexture. Draw then pushes effect parameters, optionally runs a culling
 * pre-pass, writes projected positions into m_projTex and, when asked, draws points, lines and
 * index images. Per-vertex Masked/Selected state lives in Flags and reaches the shader through
 * UpdateFlags and m_flagTex. Picking locks system-memory copies that Draw fills, decoding numbers
 * with IxToV4/V4ToIx, so those methods return nothing until Draw has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxEditor;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using PmxLib;
using Color = System.Drawing.Color;

namespace PmxViewForm
{
    /// <summary>
    /// Manager, Pmx, Enable and SetPMX(pmx) are not declared here and come from DrawOption. This
    /// class adds the GPU buffers, the effect and the flag state on top of them, and releases all
    /// of them in Dispose.
    /// </summary>
    class DrawVertexEffect : DrawOption, IDisposable
    {
        /// <summary>
        /// Supplies EnableParts, the per-material on/off array passed to the vertex and face colour
        /// draws, and DrawEffect_ModelZ for the depth pre-pass.
        /// </summary>
        public PmxModelEf ModelEf { get; private set; }

        #region 頂点バッファ

        /// <summary>座標・uv・インデックス</summary>
        DataTextureVertexBuffer m_vb;
        /// <summary>法線・法線方向用UV・インデックス</summary>
        DataTextureVertexBuffer m_vbNormal;
        /// <summary>スキンデフォーム加重値・影響ボーン番号</summary>
        public DataBufferTexture m_weightTex;

        /// <summary>頂点フラグ(Mask用)を格納するテクスチャ</summary>
        DataBufferTexture m_flagTex;
        /// <summary>(view) 一時バッファ用</summary>
        DataTexture m_viewTex;
        /// <summary>各種頂点参照用テクスチャ</summary>
        DataTexture m_zCullingTex;
        /// <summary>投影空間上の頂点座標を格納するテクスチャ</summary>
        DataTextureDual m_projTex;
        /// <summary>スクリーン上の頂点座標を格納するテクスチャ</summary>
        DataTexture m_screenTex;

        /// <summary>取得した投影空間上の頂点座標</summary>
        public DataTextureDual.Float4x2[] m_projBuf;
        /// <summary>取得したスクリーン上の頂点座標</summary>
        Vector4[] m_screenPos;

        /// <summary>透視射影後初期化用</summary>
        MultiRenderBuffer m_zBuf;
        /// <summary>頂点番号取得用</summary>
        MultiRenderBuffer m_indexBuf;
        
        /// <summary>頂点番号>スクリーン変換>テクスチャ取得用</summary>
        RenderBuffer[] m_indexSysBuf;

        #endregion

        #region Effect及びハンドル

        /// <summary>
        /// A single effect serves every pass in Draw and GetVertexPositions; each pass switches its
        /// Technique instead of using a separate effect.
        /// </summary>
        Effect m_ef;
        /// <summary>
        /// Parameter handles are looked up once by name in InitializeEffect and reused every frame,
        /// so renaming a parameter in the effect means changing the matching string there too.
        /// </summary>
        EffectHandle m_ehPNTex;
        EffectHandle m_ehZPlot;
        EffectHandle m_ehVxTex;
        EffectHandle m_ehFlagTex;
        EffectHandle m_ehCullTex;
        EffectHandle m_ehProjTex;
        EffectHandle m_ehWeightTex;
        EffectHandle m_ehWVP;
        EffectHandle m_ehWorld;
        EffectHandle m_ehView;
        EffectHandle m_ehProjection;
        EffectHandle m_ehViewport;
        EffectHandle m_ehPNTexOffset;
        EffectHandle m_ehVertexCulling;
        EffectHandle m_ehProjTexOffset;
        EffectHandle m_ehEnableSelect;
        EffectHandle m_ehVertexColor;
        EffectHandle m_ehSVertexColor;
        EffectHandle m_ehVertexVisible;
        EffectHandle m_ehSVertexVisible;
        EffectHandle m_ehZPlotOffset;
        EffectHandle m_ehVxPixelOffset;
        EffectHandle m_ehNormalLength;
        EffectHandle m_ehNormalColor;
        EffectHandle m_ehSNormalColor;
        EffectHandle m_ehNormalVisible;
        EffectHandle m_ehSNormalVisible;

        EffectHandle m_ehEnableWeight;
        EffectHandle m_ehWeightBone;
        EffectHandle m_ehWeightColorHigh;
        EffectHandle m_ehWeightColorLow;
        EffectHandle m_ehWeightColorNone;
        EffectHandle m_ehWeightColorOver;

        #endregion

        


        #region エフェクトのテクニック名

        /// <summary>
        /// These strings are assigned to Effect.Technique, so each one must match a technique name
        /// in the VertexEf resource.
        /// </summary>
        const string tecView = "ef_view";
        const string tecZCull_Zplot = "ef_zcull_zplot";
        const string tecZCull_Vx = "ef_zcull_vx";
        const string tecProjm = "efm_proj";//マトリックス, 左手系カメラ
        const string tecProj1 = "ef1_proj";//頂点1, 先に処理する
        const string tecProj2 = "ef2_proj";//頂点2, 後に処理する
        const string tecScreen = "ef_screen";
        const string tecDrawVertex = "ef_draw_vertex";
        const string tecDrawVertexIndex = "ef_draw_vertex_index";
        const string tecVxCol = "ef_vxcol";
        const string tecDrawNormal = "ef_draw_normal";
        const string tecFaceCol = "ef_face";

        #endregion
        

        #region フラグ管理とイベント, 枚数取得など

        /// <summary>各頂点の表示・選択フラグ</summary>
        public VertexFlag[] Flags;
        /// <summary>フラグバッファ</summary>
        Vector4[] m_flagsBuf;
        /// <summary>
        /// These counts are recomputed only by UpdateSelectedCount and UpdateVisibleCount, so code
        /// that writes Flags directly must call those methods to keep the counts right.
        /// </summary>
        public int SelectedCount { get; private set; }
        public int VisibleCount { get; private set; }

        /// <summary>
        /// マスクフラグを設定する.
        /// </summary>
        /// <param name="vx">インデックスの配列, nullの場合は全体を変更</param>
        /// <param name="flag">設定値</param>
        /// <param name="clear">すべて現在の逆フラグにしてからflagで設定</param>
        public void SetMasked(int[] vx, bool flag = false, bool clear = true)
        {
            // With no list, every vertex gets flag; with the default false this unmasks the whole
            // model.
            if (vx == null)
            {
                for (int i = 0; i < Flags.Length; i++)
                    Flags[i].Masked = flag;
            }
            else
            {
                // With the defaults (flag false, clear true), SetMasked(new[]{2,5}) first masks
                // every vertex and then unmasks 2 and 5, leaving only those two visible.
                if (clear)
                    for (int i = 0; i < Flags.Length; i++)
                        Flags[i].Masked = (!flag);
                foreach (var v in vx)
                {
                    // Indices that fail InRange are skipped, so a list built for a larger model
                    // only affects the indices that still exist.
                    if(Flags.InRange(v))
                        Flags[v].Masked = flag;
                }
            }
            // Only the visible count is refreshed, because masking leaves Selected untouched.
            UpdateVisibleCount();
        }
        /// <summary>
        /// 選択フラグを設定する.
        /// </summary>
        /// <param name="vx">インデックスの配列, nullの場合は全体を変更</param>
        /// <param name="flag">設定値</param>
        /// <param name="clear">すべて現在の逆フラグにしてからflagで設定</param>
        public void SetSelected(int[] vx, bool flag = true, bool clear = true)
        {
            // A null list sets every flag to flag. With vx given and clear set, every vertex
            // first gets the opposite value.
            if (vx == null)
            {
                for (int i = 0; i < Flags.Length; i++)
                    Flags[i].Selected = flag;
            }
            else
            {
                // SetSelected(new[]{3}) with the defaults deselects everything and then selects
                // vertex 3; pass clear false to add to the current selection instead.
                if (clear)
                    for (int i = 0; i < Flags.Length; i++)
                        Flags[i].Selected = (!flag);
                foreach (var v in vx)
                {
                    if (Flags.InRange(v))
                        Flags[v].Selected = flag;
                }
            }
            // Only SelectedCount can change here, so only it is recounted.
            UpdateSelectedCount();
        }

        /// <summary>
        /// 選択数を更新する
        /// </summary>
        public void UpdateSelectedCount()
        {
            // This is a full recount over Flags, so code that toggles many flags should call it
            // once afterwards.
            SelectedCount = 0;
            for (int i = 0; i < Flags.Length; i++)
            {
                if (Flags[i].Selected)
                    SelectedCount++;
            }
        }

        /// <summary>
        /// 可視数を更新する
        /// </summary>
        public void UpdateVisibleCount()
        {
            // Visible means not masked; Selected plays no part, so a masked vertex can still count
            // toward SelectedCount.
            VisibleCount = 0;
            for (int i = 0; i < Flags.Length; i++)
            {
                if (!Flags[i].Masked)
                    VisibleCount++;
            }
        }

        /// <summary>
        /// 選択フラグが立っている(選択中の)インデックスの列挙子
        /// </summary>
        /// <param name="flag">trueならフラグが立っているもの、falseならフラグが立っていないもの</param>
        public IEnumerable<int> EnumSelected(bool flag=true)
        {
            // This lazy iterator reads the Flags field on each step, so if SetPMX replaces or
            // resizes Flags during enumeration, the results come from the new array.
            for (int i = 0; i < Flags.Length; i++)
            {
                if (Flags[i].Selected == flag)
                    yield return i;
            }
        }

        /// <summary>
        /// 可視状態のインデックスの列挙子
        /// </summary>
        /// <param name="flag">trueなら可視状態のもの、falseなら非可視のもの</param>
        public IEnumerable<int> EnumVisible(bool flag = true)
        {
            // flag true yields unmasked indices and false yields masked ones; this is EnumMasked
            // with the sense inverted.
            for (int i = 0; i < Flags.Length; i++)
            {
                if (Flags[i].Masked == !flag)
                    yield return i;
            }
        }

        /// <summary>
        /// マスクビットが立っているインデックスの列挙子
        /// </summary>
        /// <param name="flag">trueならマスクビットが立っているもの、falseならマスクビットが立っていないもの</param>
        public IEnumerable<int> EnumMasked(bool flag = true)
        {
            for (int i = 0; i < Flags.Length; i++)
            {
                if (Flags[i].Masked == flag)
                    yield return i;
            }
        }

        #endregion

        #region Get, Set

        /// <summary>
        /// Set only through SetPMX. Draw returns early when its PNBuffer is null, and every buffer
        /// build reads its PosNormalUV UV layout.
        /// </summary>
        public TransformedVertexTexture TransformedTexture { get; private set; }
        /// <summary>
        /// Turning this on rebuilds the culling buffers at once, which needs a model; with no model
        /// nothing is built, and SetPMX builds them later. Turning it off frees them.
        /// </summary>
        public bool VertexCulling
        {
            get { return m_vertexCulling; }
            set
            {
                m_vertexCulling = value;
                if (value)
                {
                    CreateVertexCullingBuf();
                }
                else
                    ReleaseVertexCullingBuf();
            }
        }
        private bool m_vertexCulling;

        /// <summary>
        /// Chooses between the two culling pre-passes in Draw: the per-triangle index image (true)
        /// or the depth image (false). A change rebuilds buffers only while culling is on.
        /// CreateVertexCullingBuf can force this back to false when the model or texture is
        /// missing.
        /// </summary>
        public bool FaceBaseCulling
        {
            get { return m_faceBaseCulling; }
            set
            {
                m_faceBaseCulling = value;
                if (VertexCulling)
                    CreateVertexCullingBuf();
            }
        }
        private bool m_faceBaseCulling = true;

        /// <summary>
        /// Builds or frees the face-index buffers that Draw renders into and GetFaceIndex reads.
        /// </summary>
        public bool FaceColorDraw
        {
            get { return m_faceColorDraw; }
            set
            {
                m_faceColorDraw = value;
                if (value)
                {
                    CreateFaceColorBuf();
                }
                else
                    ReleaseFaceColorBuf();
            }
        }
        private bool m_faceColorDraw;
        /// <summary>
        /// When true, Draw turns culling off for the face-index pass, so back faces also get a face
        /// number written.
        /// </summary>
        public bool FaceColorDraw_Both { get; set; }

        /// <summary>
        /// Each of these Enable setters raises its event on every assignment, even when the value
        /// does not change.
        /// </summary>
        public bool EnableVertex
        {
            get { return m_enableVertex; }
            set { m_enableVertex = value; if (EnableVertexChanged != null)EnableVertexChanged(this, EventArgs.Empty); }
        }
        bool m_enableVertex;
        public event EventHandler EnableVertexChanged;
        public bool EnableSelectedVertex
        {
            get { return m_enableSelectedVertex; }
            set { m_enableSelectedVertex = value; if (EnableSelectedVertexChanged != null)EnableSelectedVertexChanged(this, EventArgs.Empty); }
        }
        bool m_enableSelectedVertex;
        public event EventHandler EnableSelectedVertexChanged;

        public bool EnableVertexIndex
        {
            get { return m_enableVertexIndex; }
            set { m_enableVertexIndex = value; if (EnableVertexIndexChanged != null)EnableVertexIndexChanged(this, EventArgs.Empty); }
        }
        bool m_enableVertexIndex;
        public event EventHandler EnableVertexIndexChanged;
        public bool EnableNormal
        {
            get { return m_enableNormal; }
            set { m_enableNormal = value; if (EnableNormalChanged != null)EnableNormalChanged(this, EventArgs.Empty); }
        }
        bool m_enableNormal;
        public event EventHandler EnableNormalChanged;
        public bool EnableSelectedNormal
        {
            get { return m_enableSelectedNormal; }
            set { m_enableSelectedNormal = value; if (EnableSelectedNormalChanged != null)EnableSelectedNormalChanged(this, EventArgs.Empty); }
        }
        bool m_enableSelectedNormal;
        public event EventHandler EnableSelectedNormalChanged;

        /// <summary>
        /// The weight texture is built and filled before the event fires, so handlers see current
        /// data.
        /// </summary>
        public bool EnableBoneWeight
        {
            get{return m_enableBoneWeight;}
            set
            {
                m_enableBoneWeight = value;
                if (value)
                {
                    CreateWeightBuf();
                    UpdateWeight();
                }
                else
                    ReleaseWeightBuf();
                if (EnableBoneWeightChanged != null) EnableBoneWeightChanged(this, EventArgs.Empty);
            }
        }
        bool m_enableBoneWeight;
        public event EventHandler EnableBoneWeightChanged;

        /// <summary>
        /// Device point size for the vertex and index passes; the selected-over-weight pass uses
        /// this value plus 2.
        /// </summary>
        public float PointSize { get; set; }
        public Color VertexColor { get; set; }
        public Color SelectedVertexColor { get; set; }

        /// <summary>
        /// Sent to the effect as an int, alongside the weight texture and the four weight colours.
        /// </summary>
        public int WeightBone { get; set; }
        public Color WeightColorHigh { get; set; }
        public Color WeightColorLow { get; set; }
        public Color WeightColorNone { get; set; }
        public bool WeightColorOver { get; set; }

        public float NormalLength { get; set; }
        public Color NormalColor { get; set; }
        public Color SelectedNormalColor { get; set; }

        /// <summary>
        /// These shared defaults are read once by the constructor, so changing them affects only
        /// instances created afterwards.
        /// </summary>
        public static float DefaultPointSize = 3f;
        public static Color DefaultVertexColor = Color.GreenYellow;
        public static Color DefaultSelectedVertexColor = Color.FromArgb(255, 150, 0);
        public static float DefaultNormalLength = 0.2f;
        public static Color DefaultNormalColor = Color.LightGray;
        public static Color DefaultSelectedNormalColor = Color.FromArgb(255, 255, 128);
        public static Color DefaultWeightColorHigh = Color.Red;
        public static Color DefaultWeightColorLow = Color.Blue;
        public static Color DefaultWeightColorNone = Color.Black;

        #endregion

        #region OnDirty

        /// <summary>
        /// The constructor loads the effect and creates the index render buffer, but model buffers
        /// wait for SetPMX.
        /// </summary>
        public DrawVertexEffect(D3DManager manager, PmxModelEf modelEf)
            : base(manager)
        {
            this.ModelEf = modelEf;

            this.Enable = true;

            // Backing fields are written directly, so no change event fires and no buffers are
            // built before a model exists.
            m_enableVertex = false;
            m_enableSelectedVertex = false;
            m_enableNormal = false;
            m_enableSelectedNormal = false;
            // The vertex-index image is on by default, so Draw prepares point-picking data unless
            // this is switched off.
            m_enableVertexIndex = true;

            this.PointSize = DefaultPointSize;
            this.VertexColor = DefaultVertexColor;
            this.SelectedVertexColor = DefaultSelectedVertexColor;
            this.VisibleCount = 0;
            this.SelectedCount = 0;
            this.NormalLength = DefaultNormalLength;
            this.NormalColor = DefaultNormalColor;
            this.SelectedNormalColor = DefaultSelectedNormalColor;

            m_enableBoneWeight = false;

            this.WeightColorHigh = DefaultWeightColorHigh;
            this.WeightColorLow = DefaultWeightColorLow;
            this.WeightColorNone = DefaultWeightColorNone;
            this.WeightColorOver = false;
            
            // Both colour buffers live as long as this object; their Dispose frees only GPU data,
            // so later CreateBuffer calls can refill them.
            m_vxBuf = new VxColorBuffer();
            m_faceBuf = new FaceColorBuffer();
            m_faceColorDraw = false;
            this.FaceColorDraw_Both = false;

            // Created once here and freed only in Dispose; GetVertexIndices and GetVertexPositions
            // use it without a null check.
            this.m_indexBuf = new MultiRenderBuffer(Manager, Format.A32B32G32R32F, true);

            InitializeEffect();
        }
        /// <summary>
        /// 参照するpmxデータを再セットした場合に使う(編集中など).
        /// </summary>
        public void UpdatePmx()
        {
            // Re-runs SetPMX with the current model and texture and resetFlags false, so every
            // buffer is rebuilt while the Flags entries survive.
            if (this.Pmx == null)
                return;
            SetPMX(this.Pmx, this.TransformedTexture, false);
        }
        /// <summary>
        /// 参照するpmxデータをセットする.
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="tex">参照する変換済み座標を格納したテクスチャ</param>
        public void SetPMX(PmxS pmx, TransformedVertexTexture tex, bool resetFlags = false)
        {
            // base.SetPMX runs first so that Pmx is already the new model when the buffer code
            // below reads Pmx.VertexList.
            base.SetPMX(pmx);
            this.TransformedTexture = tex;

            // Flags is created when null, or when a reset is requested and the vertex count
            // differs. Otherwise its size is later matched to the vertex count, and existing
            // entries are kept where the indices still match.
            if (this.Flags == null || (resetFlags && this.Flags.Length != pmx.VertexList.Count))
                this.Flags = new VertexFlag[pmx.VertexList.Count];

            // A reset clears both flags on every entry; the array was sized to the vertex count
            // above unless it already matched.
            if (resetFlags)
            {
                for (int i = 0; i < this.Flags.Length; i++)
                {
                    this.Flags[i].Masked = false;
                    this.Flags[i].Selected = false;
                }
            }
            else if (this.Flags.Length != pmx.VertexList.Count)
            {
                // Resizing keeps the first min(old, new) entries: going from 100 to 120 vertices
                // keeps 0..99 and adds 20 cleared entries, while going to 80 drops entries 80..99.
                VertexFlag[] temp = this.Flags.CloneArray_ValueType();
                this.Flags = new VertexFlag[pmx.VertexList.Count];
                int end = Math.Min(this.Flags.Length, temp.Length);
                for (int i = 0; i < end; i++)
                    this.Flags[i] = temp[i];
            }

            // The counts are recomputed because the flag array may have been replaced, cleared or
            // trimmed.
            UpdateVisibleCount();
            UpdateSelectedCount();

            // m_projBuf must match the vertex count because GetProjectedVertex fills it in place
            // and returns it.
            if (this.m_projBuf == null || m_projBuf.Length != pmx.VertexList.Count)
                m_projBuf = new DataTextureDual.Float4x2[pmx.VertexList.Count];

            // CreateBuffer must come first: CreateVertexCullingBuf calls CreateVertex, which reads
            // m_flagTex, and m_flagTex is made in CreateBuffer.
            CreateBuffer();
            if(VertexCulling)
                CreateVertexCullingBuf();
            if (FaceColorDraw)
                CreateFaceColorBuf();
            if (this.EnableBoneWeight)
            {
                CreateWeightBuf();
                UpdateWeight();
            }
        }

        /// <summary>
        /// エフェクトに渡す頂点座標やuvの配列系を作る
        /// </summary>
        /// <param name="index">trueの場合はインデックスbufkも追加する</param>
        private VertexLayout[] CreateVertex(Vector3[] pos, bool index = false)
        {
            // Each entry's UV packs two lookups: XY is the vertex's UV position in the PosNormalUV
            // texture and ZW is its UV position in the flag texture.
            var flagUV = this.m_flagTex.GetUVPositions(false);
            var pnUV = this.TransformedTexture.PosNormalUV.GetUVPositions();

            // The result is cut to the shortest of the three sources, so a texture smaller than
            // the position array drops the trailing vertices.
            int end = Math.Min(pos.Length, Math.Min(pnUV.Length, flagUV.Length));
            var temp = new VertexLayout[end];
            for (int i = 0; i < end; i++)
            {
                temp[i].Position = pos[i];
                temp[i].UV = new Vector4(pnUV[i].X, pnUV[i].Y, flagUV[i].X, flagUV[i].Y);
            }
            // Vx holds i+1 encoded by IxToV4, which keeps 0 free to mean no vertex; for example
            // vertex 0 gets (1,0,0,0) and vertex 999 gets (0,1,0,0).
            if (index)
            {
                for (int i = 0; i < end; i++)
                    temp[i].Vx = IxToV4(i + 1);
            }
            return temp;
        }
        private VertexLayout[] CreateNormal()
        {
            // Builds a line list with two entries per vertex. Both entries share the vertex's UVs
            // and a zero Position, and they differ only in Vx.X, 0 for one end and 1 for the
            // other. For 3 vertices this gives 6 entries, and Draw renders 6/2 = 3 lines.
            var flagUV = this.m_flagTex.GetUVPositions(false);
            var pnUV = this.TransformedTexture.PosNormalUV.GetUVPositions();

            // Unlike CreateVertex, no position array limits the length here; only the two UV
            // arrays do.
            int end = Math.Min(pnUV.Length, flagUV.Length);
            var temp = new VertexLayout[end * 2];
            for(int i=0,j=0;i<end;i++,j+=2)
            {
                temp[j].Position = temp[j + 1].Position = Vector3.Zero;
                temp[j].UV = temp[j + 1].UV = new Vector4(pnUV[i].X, pnUV[i].Y, flagUV[i].X, flagUV[i].Y);
                temp[j].Vx = new Vector4(0, 0, 0, 0);
                temp[j + 1].Vx = new Vector4(1, 0, 0, 0);
            }

            return temp;
        }

        #region 各種頂点バッファ

        /// <summary>
        /// 各頂点の表示情報を格納するバッファやテクスチャを作る
        /// </summary>
        private void CreateVertexCullingBuf()
        {
            // Releasing first means repeated calls, as the VertexCulling and FaceBaseCulling
            // setters make, replace the previous buffers instead of stacking new ones on them.
            ReleaseVertexCullingBuf();
            if (this.Pmx == null)
                return;

            var d = Manager.Direct3DDevice;
            int count = Pmx.VertexList.Count;
            if (count <= 0)
                return;

            // This vertex buffer is shared by m_zCullingTex and, on the depth path, by m_viewTex.
            var vb = new DataTextureVertexBuffer(d, count, VertexLayout.StrideSize, VertexLayout.Declaration(d));
            m_zCullingTex = new DataTexture(d, count, vb, true);
            m_zCullingTex.RegisterBuffer(this.Manager);
            m_zCullingTex.BufCopyAtDraw = false;

            // Positions come from the cull texture itself, and CreateVertex is called without
            // index, so the loop below writes each Vx as i+1.
            var pos = m_zCullingTex.GetVertexPositions();
            var temp = CreateVertex(pos);
            for (int i = 0; i < temp.Length; i++)
                temp[i].Vx = IxToV4(i + 1);
            m_zCullingTex.SetVertexData<VertexLayout>(temp);

            // Face-based culling needs both model and texture; without them the depth path is
            // used. The backing field is written so the setter does not call back into this
            // method.
            if (this.Pmx == null || this.TransformedTexture == null)
                m_faceBaseCulling = false;

            // On the face path, the per-triangle index model and its float render target are built
            // and the method returns, so m_zBuf and m_viewTex stay null and Draw takes its face
            // branch.
            if (FaceBaseCulling)
            {
                m_vxBuf.CreateBuffer(Manager.Direct3DDevice, this.Pmx, this.TransformedTexture);
                m_vxRenderBuf = new MultiRenderBuffer(Manager, Format.A32B32G32R32F, true);
                return;
            }

            // On the depth path, a one-channel float target holds depth, and m_viewTex is used by
            // Draw to measure the model's view-space depth range.
            this.m_zBuf = new MultiRenderBuffer(Manager, Format.R32F, true);

            m_viewTex = new DataTexture(d, count, vb, false);
            m_viewTex.RegisterBuffer(Manager);
        }

        private void ReleaseVertexCullingBuf()
        {
            if (m_zBuf != null)
            {
                Manager.RestoreManager.RemoveMultiRenderBuffer(m_zBuf);
                m_zBuf.Dispose();
                m_zBuf = null;
            }
            if (m_zCullingTex != null)
            {
                m_zCullingTex.UnRegisterBuffer(Manager);
                m_zCullingTex.Dispose();
                m_zCullingTex = null;
            }
            if (m_viewTex != null)
            {
                m_viewTex.UnRegisterBuffer(Manager);
                m_viewTex.Dispose();
                m_viewTex = null;
            }
            // m_vxBuf is created in the constructor, so it is never null here. Its Dispose only
            // frees GPU data, which lets a later CreateVertexCullingBuf refill it.
            m_vxBuf.Dispose();
            if (m_vxRenderBuf != null)
            {
                Manager.RestoreManager.RemoveMultiRenderBuffer(m_vxRenderBuf);
                m_vxRenderBuf.Dispose();
                m_vxRenderBuf = null;
            }
        }

        private void CreateBuffer()
        {
            // Positions and UVs come from TransformedTexture.PosNormalUV, so SetPMX must have set
            // the texture before this runs.
            ReleaseBuffer();
            if (this.Pmx == null)
                return;

            var d = Manager.Direct3DDevice;
            int count = Pmx.VertexList.Count;
            if (count <= 0)
                return;

            // m_flagTex is made first because CreateVertex reads its UV layout for the ZW half of
            // each UV.
            m_flagTex = new DataBufferTexture(d, count, 1);
            var uva = m_flagTex.GetUVPositions(false);

            var pos = TransformedTexture.PosNormalUV.GetVertexPositions();//--頂点座標
            // This is the main point buffer, with Vx set to each vertex's 1-based encoded index
            // for the index pass.
            var temp = CreateVertex(pos, true);
            m_vb = new DataTextureVertexBuffer(d, count, VertexLayout.StrideSize, VertexLayout.Declaration(d));
            m_vb.SetVertexData<VertexLayout>(temp);

            // m_projTex leaves BufCopyAtDraw off and is read back explicitly in GetProjectedVertex
            // through CopyToDataBuffer. m_screenTex turns it on and is read straight after its
            // draw in GetVertexPositions.
            m_projTex = new DataTextureDual(d, count, m_vb, false);
            m_projTex.RegisterBuffer(Manager);
            m_projTex.BufCopyAtDraw = false;

            m_screenTex = new DataTexture(d, count, m_vb, false);
            m_screenTex.RegisterBuffer(Manager);
            m_screenTex.BufCopyAtDraw = true;

            // The normal buffer holds two entries per vertex, so it is sized from the array length
            // rather than from count.
            var normal = CreateNormal();
            m_vbNormal = new DataTextureVertexBuffer(d, normal.Length, VertexLayout.StrideSize, VertexLayout.Declaration(d));
            m_vbNormal.SetVertexData<VertexLayout>(normal);
        }
        /// <summary>
        /// This frees only what CreateBuffer made; the culling, face and weight buffers have their
        /// own release methods. Each field is nulled after Dispose, so a repeated call does
        /// nothing.
        /// </summary>
        public void ReleaseBuffer()
        {
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }
            if (m_vbNormal != null)
            {
                m_vbNormal.Dispose();
                m_vbNormal = null;
            }
            if (m_flagTex != null)
            {
                m_flagTex.Dispose();
                m_flagTex = null;
            }
            if(m_screenTex != null)
            {
                m_screenTex.UnRegisterBuffer(Manager);
                m_screenTex.Dispose();
                m_screenTex = null;
            }
            if (m_projTex != null)
            {
                m_projTex.UnRegisterBuffer(Manager);
                m_projTex.Dispose();
                m_projTex = null;
            }
        }

        /// <summary>
        /// 参照モデルにアクセサリを追加した場合など
        /// </summary>
        public void UpdateFaceColorBuf()
        {
            // This rebuilds from the current Pmx only while face drawing is on; otherwise the next
            // enable builds the buffer fresh.
            if (FaceColorDraw)
                CreateFaceColorBuf();
        }
        private void CreateFaceColorBuf()
        {
            ReleaseFaceColorBuf();
            if (this.Pmx == null || this.TransformedTexture == null)
                return;

            if (Pmx.VertexList.Count <= 0)
                return;

            m_faceBuf.CreateBuffer(Manager.Direct3DDevice, this.Pmx, this.TransformedTexture);
            // A four-channel 32-bit float target lets each channel hold an IxToV4 part below 1000
            // exactly.
            m_faceRenderBuf = new MultiRenderBuffer(Manager, Format.A32B32G32R32F, true);
        }
        private void ReleaseFaceColorBuf()
        {
            m_faceBuf.Dispose();
            if (m_faceRenderBuf != null)
            {
                Manager.RestoreManager.RemoveMultiRenderBuffer(m_faceRenderBuf);
                m_faceRenderBuf.Dispose();
                m_faceRenderBuf = null;
            }
        }



        private void CreateWeightBuf()
        {
            // The texture is created with 2 where the flag texture uses 1. UpdateWeight writes one
            // Float4x2 entry, two float4 values, per vertex into it.
            ReleaseWeightBuf();
            if (this.Pmx == null || this.TransformedTexture == null)
                return;

            var d = Manager.Direct3DDevice;
            int count = Pmx.VertexList.Count;
            if (count <= 0)
                return;

            m_weightTex = new DataBufferTexture(d, count, 2);
        }
        /// <summary>
        /// スキンデフォームのデータを更新して実際に作る(OnDirty)
        /// </summary>
        public void UpdateWeight()
        {
            // The texture is recreated when the vertex count has changed since it was built. If
            // creation finds no texture source or no vertices, the method gives up.
            if (this.Pmx == null)
                return;

            if (this.m_weightTex == null || m_weightTex.DataCount != Pmx.VertexList.Count)
            {
                CreateWeightBuf();
                if (m_weightTex == null)
                    return;
            }

            // F1 holds the four bone indices as floats and F2 the four weights, slot by slot. For
            // example, a vertex with 0.7 on bone 3 in slot 0 and 0.3 on bone 8 in slot 1 gives
            // F1=(3,8,..) and F2=(0.7,0.3,..).
            var weightBuf = new DataTextureDual.Float4x2[m_weightTex.DataCount];
            for (int i = 0; i < weightBuf.Length; i++)
            {
                var vx = this.Pmx.VertexList[i];
                weightBuf[i].F1.X = vx.Weight[0].Bone;
                weightBuf[i].F1.Y = vx.Weight[1].Bone;
                weightBuf[i].F1.Z = vx.Weight[2].Bone;
                weightBuf[i].F1.W = vx.Weight[3].Bone;
                weightBuf[i].F2.X = vx.Weight[0].Value;
                weightBuf[i].F2.Y = vx.Weight[1].Value;
                weightBuf[i].F2.Z = vx.Weight[2].Value;
                weightBuf[i].F2.W = vx.Weight[3].Value;
            }

            m_weightTex.SetData(weightBuf, null);
        }
        private void ReleaseWeightBuf()
        {
            if (m_weightTex != null)
            {
                m_weightTex.Dispose();
                m_weightTex = null;
            }
        }

        /// <summary>
        /// フラグを更新する
        /// </summary>
        public void UpdateFlags()
        {
            // Nothing happens until CreateBuffer has made m_flagTex.
            if (m_flagTex == null)
                return;

            // The staging array is reused across frames and reallocated only when the texture's
            // data count changes.
            if (m_flagsBuf == null || m_flagsBuf.Length != m_flagTex.DataCount)
                m_flagsBuf = new Vector4[m_flagTex.DataCount];
            

            // X=1 means masked and Y=1 means selected; Z and W stay 0. Only min(Flags.Length,
            // buffer length) entries are written, so entries past Flags keep their earlier values.
            for (int i = 0, end = Math.Min(Flags.Length, m_flagsBuf.Length); i < end; i++)
            {
                m_flagsBuf[i].X = (Flags[i].Masked ? 1 : 0);
                m_flagsBuf[i].Y = (Flags[i].Selected ? 1 : 0);
            }

            m_flagTex.SetData(m_flagsBuf);
        }

        #endregion

        #region Effect,EffectHandle系

        private void InitializeEffect()
        {
            // Any previous effect and handles are released first, so this method can be called
            // again.
            ReleaseEffect();
            var d = Manager.Direct3DDevice;
            // The effect is compiled from an embedded resource with validation skipped. It is
            // registered with RestoreManager here and removed again in ReleaseEffect.
            m_ef = Effect.FromMemory(d, PmxEditorLib.Properties.Resources.VertexEf, ShaderFlags.SkipValidation);
            Manager.RestoreManager.AppendEffect(m_ef);

            // Passing null as the parent looks up top-level parameters by name.
            m_ehPNTex = m_ef.GetParameter(null, "PNTex");
            m_ehZPlot = m_ef.GetParameter(null, "ZPlot");
            m_ehVxTex = m_ef.GetParameter(null, "VxTex");
            m_ehFlagTex = m_ef.GetParameter(null, "FlagTex");
            m_ehCullTex = m_ef.GetParameter(null, "CullTex");
            m_ehProjTex = m_ef.GetParameter(null, "ProjTex");

            m_ehWeightTex = m_ef.GetParameter(null, "WeightTex");

            m_ehWVP = m_ef.GetParameter(null, "WVP");
            m_ehWorld = m_ef.GetParameter(null, "World");
            m_ehView = m_ef.GetParameter(null, "View");
            m_ehProjection = m_ef.GetParameter(null, "Projection");
            m_ehViewport = m_ef.GetParameter(null, "Viewport");
            m_ehPNTexOffset = m_ef.GetParameter(null, "PNTexOffset");

            m_ehVertexCulling = m_ef.GetParameter(null, "VertexCulling");
            m_ehProjTexOffset = m_ef.GetParameter(null, "ProjTexOffset");
            m_ehEnableSelect = m_ef.GetParameter(null, "EnableSelect");
            m_ehVertexColor = m_ef.GetParameter(null, "VertexColor");
            m_ehSVertexColor = m_ef.GetParameter(null, "SVertexColor");
            m_ehVertexVisible = m_ef.GetParameter(null, "VertexVisible");
            m_ehSVertexVisible = m_ef.GetParameter(null, "SVertexVisible");
            m_ehZPlotOffset = m_ef.GetParameter(null, "ZPlotOffset");
            m_ehVxPixelOffset = m_ef.GetParameter(null, "VxPixelOffset");
            m_ehNormalLength = m_ef.GetParameter(null, "NormalLength");
            m_ehNormalColor = m_ef.GetParameter(null, "NormalColor");
            m_ehSNormalColor = m_ef.GetParameter(null, "SNormalColor");
            m_ehNormalVisible = m_ef.GetParameter(null, "NormalVisible");
            m_ehSNormalVisible = m_ef.GetParameter(null, "SNormalVisible");

            m_ehEnableWeight = m_ef.GetParameter(null, "EnableWeight");
            m_ehWeightBone = m_ef.GetParameter(null, "WeightBone");
            m_ehWeightColorHigh = m_ef.GetParameter(null, "WeightColorHigh");
            m_ehWeightColorLow = m_ef.GetParameter(null, "WeightColorLow");
            m_ehWeightColorNone = m_ef.GetParameter(null, "WeightColorNone");
            m_ehWeightColorOver = m_ef.GetParameter(null, "WeightColorOver");
        }

        private void UpdateGeometryParameter()
        {
            var d = Manager.Direct3DDevice;
            // This reads whatever transforms are on the device at call time. In Draw's depth path,
            // the second upload through setPmxParameter happens after the projection swap, so the
            // cull pass uses the tightened projection.
            var w = d.GetTransform(TransformState.World);
            var v = d.GetTransform(TransformState.View);
            var p = d.GetTransform(TransformState.Projection);
            m_ef.SetValue<Matrix>(m_ehWorld, w);
            m_ef.SetValue<Matrix>(m_ehView, v);
            m_ef.SetValue<Matrix>(m_ehProjection, p);
            // Row-vector order as Direct3D uses it: world first, then view, then projection.
            m_ef.SetValue<Matrix>(m_ehWVP, w * v * p);
        }
        private void UpdateEffectParameterPre()
        {
            // Only the position/normal texture is bound here, ahead of the culling passes, before
            // the full parameter set is pushed.
            if (this.TransformedTexture.PNBuffer != null)
                m_ef.SetTexture(m_ehPNTex, TransformedTexture.PNBuffer.TargetTex);
        }
        private void UpdateEffectParameter( bool updateFlags = true)
        {
            // Culling textures are bound only while culling is on. The cull texture is set to null
            // when its buffer is missing, so no earlier texture stays bound to CullTex.
            if (this.VertexCulling)
            {
                if (m_zBuf != null)
                {
                    var zbuf = m_zBuf.GetBuffer(Manager);
                    m_ef.SetTexture(m_ehZPlot, zbuf.TargetTex);
                }
                if (m_zCullingTex != null)
                    m_ef.SetTexture(m_ehCullTex, m_zCullingTex.Buffer.TargetTex);
                else
                    m_ef.SetTexture(m_ehCullTex,(BaseTexture)null);

                if (this.m_vxRenderBuf != null)
                {
                    var vx = m_vxRenderBuf.GetBuffer(Manager);
                    m_ef.SetTexture(m_ehVxTex, vx.TargetTex);
                    if (m_ehVxPixelOffset != null)
                    {
                        // This is half a texel in UV units; for an 800x600 target it is (0.000625,
                        // 0.000833), which addresses pixel centres.
                        var temp = new Vector2(0.5f / vx.TexSize.Width, 0.5f / vx.TexSize.Height);
                        m_ef.SetValue<Vector2>(m_ehVxPixelOffset, temp);
                    }
                }
            }

            // updateFlags defaults to true, so every Draw uploads Flags to the flag texture before
            // binding it.
            if (updateFlags)
                UpdateFlags();
            m_ef.SetTexture(m_ehFlagTex, m_flagTex.Buffer);
            m_ef.SetTexture(m_ehProjTex, m_projTex.Buffer.TargetTex);
            if (this.TransformedTexture.PosNormalUV != null)
                m_ef.SetValue<float>(m_ehPNTexOffset, this.TransformedTexture.PosNormalUV.UnitOffset);

            m_ef.SetValue<bool>(m_ehVertexCulling, this.VertexCulling);
            m_ef.SetValue<float>(m_ehProjTexOffset, this.m_projTex.UnitOffset);
            // Selection data is needed if either selected vertices or selected normals are shown.
            m_ef.SetValue<bool>(m_ehEnableSelect, this.EnableSelectedVertex || EnableSelectedNormal);
            m_ef.SetValue<Color4>(m_ehVertexColor, new Color4(this.VertexColor));
            m_ef.SetValue<Color4>(m_ehSVertexColor, new Color4(this.SelectedVertexColor));
            m_ef.SetValue<bool>(m_ehVertexVisible, this.EnableVertex);
            m_ef.SetValue<bool>(m_ehSVertexVisible, this.EnableSelectedVertex);
            m_ef.SetValue<float>(m_ehNormalLength, this.NormalLength);
            m_ef.SetValue<Color4>(m_ehNormalColor, new Color4(this.NormalColor));
            m_ef.SetValue<Color4>(m_ehSNormalColor, new Color4(this.SelectedNormalColor));
            m_ef.SetValue<bool>(m_ehNormalVisible, this.EnableNormal);
            m_ef.SetValue<bool>(m_ehSNormalVisible, this.EnableSelectedNormal);

            m_ef.SetValue<bool>(m_ehEnableWeight, this.EnableBoneWeight);
            // Weight parameters are pushed only when weights are enabled; when they are off,
            // EnableWeight is false and the other weight values keep what was last set.
            if (this.EnableBoneWeight)
            {
                if (this.m_weightTex != null)
                    m_ef.SetTexture(m_ehWeightTex, m_weightTex.Buffer);
                m_ef.SetValue<int>(m_ehWeightBone, this.WeightBone);
                m_ef.SetValue<Color4>(m_ehWeightColorHigh, new Color4(this.WeightColorHigh));
                m_ef.SetValue<Color4>(m_ehWeightColorLow, new Color4(this.WeightColorLow));
                m_ef.SetValue<Color4>(m_ehWeightColorNone, new Color4(this.WeightColorNone));
                m_ef.SetValue<bool>(m_ehWeightColorOver, this.WeightColorOver);
            }
        }

        private void ReleaseEffect()
        {
            // Handles are disposed before the effect they belong to; the effect itself is then
            // removed from RestoreManager and disposed.
            if (m_ehPNTex != null) { m_ehPNTex.Dispose(); m_ehPNTex = null; }
            if (m_ehZPlot != null) { m_ehZPlot.Dispose(); m_ehZPlot = null; }
            if (m_ehVxTex != null) { m_ehVxTex.Dispose(); m_ehVxTex = null; }
            if (m_ehFlagTex != null) { m_ehFlagTex.Dispose(); m_ehFlagTex = null; }
            if (m_ehCullTex != null) { m_ehCullTex.Dispose(); m_ehCullTex = null; }
            if (m_ehProjTex != null) { m_ehProjTex.Dispose(); m_ehProjTex = null; }
            if (m_ehWVP != null) { m_ehWVP.Dispose(); m_ehWVP = null; }
            if (m_ehPNTexOffset != null) { m_ehPNTexOffset.Dispose(); m_ehPNTexOffset = null; }
            if (m_ehVertexCulling != null) { m_ehVertexCulling.Dispose(); m_ehVertexCulling = null; }
            if (m_ehProjTexOffset != null) { m_ehProjTexOffset.Dispose(); m_ehProjTexOffset = null; }
            if (m_ehVertexColor != null) { m_ehVertexColor.Dispose(); m_ehVertexColor = null; }
            if (m_ehSVertexColor != null) { m_ehSVertexColor.Dispose(); m_ehSVertexColor = null; }
            if (m_ehVertexVisible != null) { m_ehVertexVisible.Dispose(); m_ehVertexVisible = null; }
            if (m_ehSVertexVisible != null) { m_ehSVertexVisible.Dispose(); m_ehSVertexVisible = null; }
            if (m_ehZPlotOffset != null) { m_ehZPlotOffset.Dispose(); m_ehZPlotOffset = null; }
            if (m_ehVxPixelOffset != null) { m_ehVxPixelOffset.Dispose(); m_ehVxPixelOffset = null; }
            if (m_ehNormalLength != null) { m_ehNormalLength.Dispose(); m_ehNormalLength = null; }
            if (m_ehNormalColor != null) { m_ehNormalColor.Dispose(); m_ehNormalColor = null; }
            if (m_ehSNormalColor != null) { m_ehSNormalColor.Dispose(); m_ehSNormalColor = null; }
            if (m_ehNormalVisible != null) { m_ehNormalVisible.Dispose(); m_ehNormalVisible = null; }
            if (m_ehSNormalVisible != null) { m_ehSNormalVisible.Dispose(); m_ehSNormalVisible = null; }
            if (m_ehEnableWeight != null) { m_ehEnableWeight.Dispose(); m_ehEnableWeight = null; }
            if (m_ehWeightBone != null) { m_ehWeightBone.Dispose(); m_ehWeightBone = null; }
            if (m_ehWeightColorHigh != null) { m_ehWeightColorHigh.Dispose(); m_ehWeightColorHigh = null; }
            if (m_ehWeightColorLow != null) { m_ehWeightColorLow.Dispose(); m_ehWeightColorLow = null; }
            if (m_ehWeightColorNone != null) { m_ehWeightColorNone.Dispose(); m_ehWeightColorNone = null; }
            if (m_ehWeightColorOver != null) { m_ehWeightColorOver.Dispose(); m_ehWeightColorOver = null; }


            if (m_ef != null)
            {
                Manager.RestoreManager.RemoveEffect(m_ef);
                m_ef.Dispose();
                m_ef = null;
            }
        }

        #endregion

        #endregion

        #region Draw

        /// <summary>可視状態のみ描画する</summary>
        /// <param name="drawScreen">trueの場合、実際に頂点・法線を描画</param>
        public void Draw(bool drawScreen = true)
        {
            
            // One try block covers the whole frame: on a failure the effect is ended, and the
            // finally block always resets the render target.
            try
            {
                if (!Enable)
                    return;

                // Without the position/normal buffer there is nothing for the passes to sample.
                if (this.TransformedTexture.PNBuffer == null)
                    return;

                bool setPara = false;
                var d = Manager.Direct3DDevice;

                // Multisampling is off for the off-screen data passes and is restored before the
                // visible passes.
                bool multiSample = d.GetRenderState<bool>(RenderState.MultisampleAntialias);
                d.SetRenderState(RenderState.MultisampleAntialias, false);

                UpdateEffectParameterPre();

                // setPmxParameter pushes geometry and all effect parameters at most once per Draw,
                // guarded by setPara, so whichever path needs them first triggers the upload.
                Action setPmxParameter = new Action(
                    () =>
                    {
                        if (setPara)
                            return;

                        UpdateGeometryParameter();
                        UpdateEffectParameter();
                        setPara = true;
                    });


                if (VertexCulling)
                {
                    UpdateGeometryParameter();
                    // On the face path, the per-triangle index image is rendered first. The target
                    // is then reset and the cull texture is drawn with a technique that reads that
                    // image.
                    if (FaceBaseCulling && m_vxBuf != null)
                    {
                        var renderBuf = m_vxRenderBuf.GetBuffer(Manager);
                        Manager.ChangeRenderTarget(renderBuf);
                        m_vxBuf.Draw(d, m_ef, () => m_ef.Technique = tecVxCol, ModelEf.EnableParts, true);
                        Manager.ResetRenderTarget();

                        setPmxParameter();
                        m_ef.Technique = tecZCull_Vx;
                        m_zCullingTex.Draw(d, m_ef, true);
                    }

                    else if (m_zBuf != null)
                    {
                        // On the depth path, the first step draws every vertex's view-space depth
                        // and reads it back to find the model's depth span.
                        m_ef.Technique = tecView;
                        m_viewTex.Draw(d, m_ef, true);//viewzテクスチャ取得
                        var viewz = m_viewTex.GetData();
                        float ymin = float.MaxValue;
                        float ymax = float.MinValue;
                        for (int i = 0; i < viewz.Length; i++)
                        {
                            ymin = Math.Min(ymin, viewz[i].Z);
                            ymax = Math.Max(ymax, viewz[i].Z);
                        }
                        // The span is widened by 10% at each end, so depths 10..50 become 9..55;
                        // the result is then clamped inside the camera's near and far planes.
                        ymin *= 0.9f;
                        ymax *= 1.1f;

                        //---projection行列を直接いじる
                        var cam = Manager.Camera;
                        // A projection narrowed to that span spreads the depth image's precision
                        // over the model alone; the old projection is kept to restore afterwards.
                        cam.GetProjectionMatrix(out var p, cam.FOV, cam.AspectRatio, Math.Max(ymin, cam.ZNearPlane), Math.Min(ymax, cam.ZFarPlane));
                        var oldp = d.GetTransform(TransformState.Projection);
                        d.SetTransform(TransformState.Projection, p);

                        //---zテクスチャ作成
                        var zbuf = m_zBuf.GetBuffer(Manager);//zテクスチャbuf取得
                        // This is a half-texel offset for the depth image, computed the same way
                        // as VxPixelOffset.
                        m_ef.SetValue<Vector2>(m_ehZPlotOffset, new Vector2(0.5f / zbuf.TexSize.Width, 0.5f / zbuf.TexSize.Height));//zテクスチャのオフセット座標設定
                        m_zBuf.SetRenderTarget(Manager);
                        // The target is cleared to 1, so pixels the model does not cover read as
                        // the farthest depth.
                        d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, new Color4(1, 1, 1, 1), 1, 0);

                        
                        //---pmx描画
                        bool zEnable = d.GetRenderState<bool>(RenderState.ZEnable);
                        // DrawEffect_ModelZ renders the model into the depth target. ZEnable is
                        // saved around it and restored after the target is reset.
                        ModelEf.DrawEffect_ModelZ(false);
                        Manager.ResetRenderTarget();
                        d.SetRenderState(RenderState.ZEnable, zEnable);

                        //---本描画
                        setPmxParameter();

                        //---cullテクスチャ作成
                        m_ef.Technique = tecZCull_Zplot;
                        // The cull texture is drawn while the narrowed projection is still set,
                        // since setPmxParameter above took it into WVP. The old projection returns
                        // only afterwards.
                        m_zCullingTex.Draw(d, m_ef, true);

                        d.SetTransform(TransformState.Projection, oldp);
                    }
                }

                // Projected positions are written on every Draw, culling or not, through three
                // technique setters handed to m_projTex.Draw, and the render target is reset right
                // after.
                setPmxParameter();
                m_projTex.Draw(d, m_ef, () => m_ef.Technique = tecProjm, () => m_ef.Technique = tecProj1, () => m_ef.Technique = tecProj2, true);
                Manager.ResetRenderTarget();

                //--------------

                d.SetRenderState(RenderState.MultisampleAntialias, multiSample);

                // With drawScreen false, Draw stops here; GetVertexPositions uses this to refresh
                // parameters and projected data without drawing anything visible.
                if (!drawScreen)
                    return;

                //----------------------------------

                Action drawPrimitive = new Action(
                    () =>
                    {
                        // Runs every pass of the current technique over all points in m_vb.
                        int count = m_ef.Begin();
                        for (int i = 0; i < count; i++)
                        {
                            m_ef.BeginPass(i);
                            d.DrawPrimitives(PrimitiveType.PointList, 0, m_vb.Count);
                            m_ef.EndPass();
                        }
                        m_ef.End();
                    });


                // Points are drawn with depth testing off, so vertices behind surfaces are not
                // hidden by depth. ZEnable is restored afterwards.
                if (EnableVertex || EnableSelectedVertex)
                {
                    m_vb.Set(d);
                    m_ef.Technique = tecDrawVertex;

                    bool zEnable = d.GetRenderState<bool>(RenderState.ZEnable);
                    d.SetRenderState(RenderState.ZEnable, false);

                    // When weight colouring is drawn over the top and selected vertices are shown,
                    // a first pass draws points 2 pixels larger with weight, plain-vertex
                    // visibility and the over flag switched off. The parameters are then restored
                    // for the normal pass drawn over it.
                    if (EnableBoneWeight && WeightColorOver && EnableSelectedVertex)
                    {
                        m_ef.SetValue<bool>(m_ehEnableWeight, false);
                        m_ef.SetValue<bool>(m_ehVertexVisible, false);
                        m_ef.SetValue<bool>(m_ehWeightColorOver, false);
                        d.SetRenderState(RenderState.PointSize, this.PointSize + 2);
                        drawPrimitive();
                        m_ef.SetValue<bool>(m_ehEnableWeight, this.EnableBoneWeight);
                        m_ef.SetValue<bool>(m_ehVertexVisible, this.EnableVertex);
                        m_ef.SetValue<bool>(m_ehWeightColorOver, this.WeightColorOver);
                    }

                    d.SetRenderState(RenderState.PointSize, this.PointSize);
                    drawPrimitive();

                    d.SetRenderState(RenderState.ZEnable, zEnable);

                }

                if (EnableVertexIndex)
                {
                    // The index image is cleared to 0, which decodes to 0, and after the -1 in the
                    // picking code that means no vertex.
                    int index = m_indexBuf.SetRenderTarget(Manager);
                    d.Clear(ClearFlags.Target, new Color4(0, 0, 0, 0), 1, 0);

                    m_vb.Set(d);
                    m_ef.Technique = tecDrawVertexIndex;
                    d.SetRenderState(RenderState.PointSize, this.PointSize);
                    bool zEnable = d.GetRenderState<bool>(RenderState.ZEnable);
                    // Depth testing and alpha blending are off, so each point writes its encoded
                    // index unchanged; blending would mix the stored numbers.
                    d.SetRenderState(RenderState.ZEnable, false);
                    bool alphaBlend = d.GetRenderState<bool>(RenderState.AlphaBlendEnable);
                    d.SetRenderState(RenderState.AlphaBlendEnable, false);
                    drawPrimitive();
                    d.SetRenderState(RenderState.ZEnable, zEnable);
                    d.SetRenderState(RenderState.AlphaBlendEnable, alphaBlend);
                    Manager.ResetRenderTarget();

                    // The image is copied into a system-memory buffer of the same slot, so
                    // GetVertexIndices_VertexIndex can lock it and read it on the CPU.
                    UpdateIndexSysBuffer();
                    if (m_indexBuf != null && m_indexBuf.Buffer != null && m_indexSysBuf != null
                        && m_indexBuf.Buffer.InRange(index) && m_indexSysBuf.InRange(index))
                    {
                        d.GetRenderTargetData(m_indexBuf.Buffer[index].Target, m_indexSysBuf[index].Target);
                    }
                }

                if (EnableNormal || EnableSelectedNormal)
                {
                    // Normals are drawn as a line list over the two-entries-per-vertex buffer,
                    // again without depth testing.
                    m_vbNormal.Set(d);
                    m_ef.Technique = tecDrawNormal;

                    bool zEnable = d.GetRenderState<bool>(RenderState.ZEnable);
                    d.SetRenderState(RenderState.ZEnable, false);

                    int c = m_ef.Begin();
                    for (int i = 0; i < c; i++)
                    {
                        m_ef.BeginPass(i);
                        d.DrawPrimitives(PrimitiveType.LineList, 0, m_vbNormal.Count / 2);
                        m_ef.EndPass();
                    }
                    m_ef.End();

                    d.SetRenderState(RenderState.ZEnable, zEnable);
                }

                if (FaceColorDraw)
                {
                    int index = m_faceRenderBuf.SetRenderTarget(Manager);
                    // The cull mode is saved and forced to None only when both sides are wanted;
                    // otherwise this initial value is never applied.
                    Cull cull = Cull.Counterclockwise;
                    if (FaceColorDraw_Both)
                    {
                        cull = d.GetRenderState<Cull>(RenderState.CullMode);
                        d.SetRenderState(RenderState.CullMode, Cull.None);
                    }
                    m_faceBuf.Draw(d, m_ef, () => m_ef.Technique = tecFaceCol, ModelEf.EnableParts);
                    if (FaceColorDraw_Both)
                        d.SetRenderState(RenderState.CullMode, cull);
                    
                    // The face image is copied to system memory before the render target is reset,
                    // for later reads by GetFaceIndex.
                    UpdateFaceSysBuffer();
                    if (m_faceRenderBuf != null && m_faceRenderBuf.Buffer != null && m_faceSysBuf != null
                        && m_faceRenderBuf.Buffer.InRange(index) && m_faceSysBuf.InRange(index))
                    {
                        d.GetRenderTargetData(m_faceRenderBuf.Buffer[index].Target, m_faceSysBuf[index].Target);
                    }
                    Manager.ResetRenderTarget();
                }

            }
            catch (Exception)
            {
                // On failure the effect is ended; the exception is not rethrown.
                m_ef.End();
            }
            finally
            {
                Manager.ResetRenderTarget();
            }
        }

        /// <summary>
        /// 使用しているバッファとエフェクトをすべて解放する.
        /// </summary>
        public void Dispose()
        {
            // Every buffer group is released, then the effect, then the index render buffer made
            // in the constructor. Each release nulls its fields, so a second Dispose finds nothing
            // left to free.
            ReleaseBuffer();
            ReleaseIndexSysBuffer();
            ReleaseVertexCullingBuf();
            ReleaseFaceColorBuf();
            ReleaseFaceSysBuffer();
            ReleaseWeightBuf();
            ReleaseEffect();
            if (m_indexBuf != null)
            {
                Manager.RestoreManager.RemoveMultiRenderBuffer(m_indexBuf);
                m_indexBuf.Dispose();
                m_indexBuf = null;
            }
        }

        #region 番号と色の変換

        /// <summary>
        /// 番号を3桁ずつに分けてVector4(下位桁から順にX,Y,Z,W)に格納する.
        /// </summary>
        public static Vector4 IxToV4(int vx)
        {
            // Splits a non-negative number into base-1000 digits with the lowest in X; 1234567
            // gives W=0, Z=1, Y=234 and X=567. Each part stays below 1000, so a float holds it
            // exactly.
            int sum = 0;
            int w = vx / 1000000000;
            sum += w * 1000000000;
            int z = (vx - sum) / 1000000;
            sum += z * 1000000;
            int y = (vx - sum) / 1000;
            sum += y * 1000;
            return new Vector4(vx - sum, y, z, w);
        }

        /// <summary>
        /// <see cref="IxToV4"/>で格納した値から番号を復元する.
        /// </summary>
        public static int V4ToIx(Vector4 v)
        {
            // Each term is rounded to absorb small float error: (567,234,1,0) gives
            // 567+234000+1000000 = 1234567. A cleared pixel (0,0,0,0) gives 0.
            return (int)Math.Round(v.X) + (int)Math.Round(v.Y * 1000f) + (int)Math.Round(v.Z * 1e6f) + (int)Math.Round(v.W * 1e9f);
        }

        #endregion

        #region 面色面番号
        /// <summary>テクスチャに頂点番号を描き込んだもの</summary>
        MultiRenderBuffer m_vxRenderBuf;
        /// <summary>面色を描き込んだもの</summary>
        MultiRenderBuffer m_faceRenderBuf;

        /// <summary>面情報カラー取得用</summary>
        RenderBuffer[] m_faceSysBuf;

        /// <summary>
        /// m_vxBuf holds the per-triangle model used by face-based culling; m_faceBuf holds the
        /// per-face model used for face picking.
        /// </summary>
        VxColorBuffer m_vxBuf;
        FaceColorBuffer m_faceBuf;

        #region 面番号取得

        /// <summary>
        /// The system-memory copies are recreated when their count, or any slot's size, differs
        /// from the render buffer's; otherwise they are reused frame to frame.
        /// </summary>
        private void UpdateFaceSysBuffer()
        {
            if (m_faceRenderBuf == null || m_faceRenderBuf.Buffer == null)
                return;

            bool create = false;
            if (m_faceSysBuf == null || m_faceSysBuf.Length != m_faceRenderBuf.Buffer.Length)
                create = true;
            else if (m_faceSysBuf.Length == m_faceRenderBuf.Buffer.Length)
            {
                for (int i = 0; i < m_faceSysBuf.Length; i++)
                {
                    if (m_faceSysBuf[i].TexSize != m_faceRenderBuf.Buffer[i].TexSize)
                    {
                        create = true;
                        break;
                    }
                }
            }

            if (create)
            {
                ReleaseFaceSysBuffer();
                var d = Manager.Direct3DDevice;
                m_faceSysBuf = new RenderBuffer[m_faceRenderBuf.Buffer.Length];
                for (int i = 0; i < m_faceSysBuf.Length; i++)
                {
                    m_faceSysBuf[i] = new RenderBuffer();
                    // Each copy matches its source's size and format, which GetRenderTargetData
                    // requires.
                    m_faceSysBuf[i].CreateSystemBuffer(d, m_faceRenderBuf.Buffer[i].TexSize, m_faceRenderBuf.Buffer[i].Format);
                }
            }
        }

        private void ReleaseFaceSysBuffer()
        {
            if (m_faceSysBuf != null)
            {
                for (int i = 0; i < m_faceSysBuf.Length; i++)
                {
                    if (m_faceSysBuf[i] != null)
                    {
                        m_faceSysBuf[i].Dispose();
                        m_faceSysBuf[i] = null;
                    }
                }
                m_faceSysBuf = null;
            }
        }

        /// <summary>
        /// 指定した座標の面番号を取得する.
        /// </summary>
        public int GetFaceIndex(System.Drawing.Point p)
        {
            // Reads the single pixel under p from the face image and decodes it.
            var rect = new System.Drawing.Rectangle(p.X, p.Y, 1, 1);

            if (this.Pmx == null || m_faceSysBuf == null)
                return -1;

            // A 1x1 rectangle starting left of or above the image returns -1 before anything is
            // locked.
            if (rect.Left < 0 || rect.Top < 0)
            {
                //座標とサイズが指定できないのは一点巡覧の時のみ
                if (rect.Width * rect.Height <= 1)
                    return -1;
            }

            // The slot read is Manager.MultiRenderTarget + 1; the method returns -1 if that slot
            // does not exist.
            int mrt = this.Manager.MultiRenderTarget + 1;
            if (!m_faceSysBuf.InRange(mrt))
                return -1;
            var buf = m_faceSysBuf[mrt];
            int width = buf.TexSize.Width;
            int height = buf.TexSize.Height;
            if (rect.Right > width || rect.Bottom > height)
            {
                if (rect.Width * rect.Height <= 1)
                    return -1;
            }

            int result = -1;
            try
            {
                var data = buf.TargetTex.LockRectangle(0, rect, LockFlags.None).Data.ReadRange<Vector4>(rect.Width * rect.Height);
                foreach (var v in data)
                {
                    // The decoded value minus 1 is a FaceList position, the first corner of a
                    // triangle, because FaceColorBuffer encoded offsetFace+i+1. The 0 of an empty
                    // pixel becomes -1 and is rejected.
                    int resultcandidate = V4ToIx(v) - 1;
                    if (this.Pmx.FaceList.InRange(resultcandidate))
                    {
                        result = resultcandidate;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                buf.TargetTex.UnlockRectangle(0);
            }
            return result;
        }

        #endregion

        #endregion

        #region インデックス取得

        /// <summary>
        /// Uses the same count-and-size check as UpdateFaceSysBuffer, applied to the vertex-index
        /// image.
        /// </summary>
        private void UpdateIndexSysBuffer()
        {
            if (m_indexBuf == null || m_indexBuf.Buffer == null)
                return;
            
            bool create = false;
            if(m_indexSysBuf == null || m_indexSysBuf.Length != m_indexBuf.Buffer.Length)
                create = true;
            else if (m_indexSysBuf.Length == m_indexBuf.Buffer.Length)
            {
                for (int i = 0; i < m_indexSysBuf.Length; i++)
                {
                    if(m_indexSysBuf[i].TexSize != m_indexBuf.Buffer[i].TexSize)
                    {
                        create = true;
                        break;
                    }
                }
            }

            if (create)
            {                
                ReleaseIndexSysBuffer();
                var d = Manager.Direct3DDevice;
                m_indexSysBuf = new RenderBuffer[m_indexBuf.Buffer.Length];
                for (int i = 0; i < m_indexSysBuf.Length; i++)
                {
                    m_indexSysBuf[i] = new RenderBuffer();
                    // Each copy takes its source's size and format so the copy in Draw can
                    // succeed.
                    m_indexSysBuf[i].CreateSystemBuffer(d, m_indexBuf.Buffer[i].TexSize, m_indexBuf.Buffer[i].Format);
                }
            }
        }

        private void ReleaseIndexSysBuffer()
        {
            if(m_indexSysBuf != null)
            {
                for (int i = 0; i < m_indexSysBuf.Length; i++)
                {
                    if (m_indexSysBuf[i] != null)
                    {
                        m_indexSysBuf[i].Dispose();
                        m_indexSysBuf[i] = null;
                    }
                }
                m_indexSysBuf = null;
            }
        }

        /// <summary>
        /// 取得した投影空間上の頂点座標のバッファを返す.
        /// </summary>
        /// <param name="update">trueの場合，取得処理をしてからバッファを返す(エフェクトにより参照モデルの変換が修正されてた場合等)</param>
        public DataTextureDual.Float4x2[] GetProjectedVertex(bool update = true)
        {
            // Returns the shared m_projBuf itself, so callers see its contents change on the next
            // update.
            if (m_projTex == null)
                return null;

            if (update)
            {
                // CopyToDataBuffer must run before GetData because m_projTex has BufCopyAtDraw
                // off.
                m_projTex.CopyToDataBuffer(Manager.Direct3DDevice);
                m_projTex.GetData(m_projBuf);
            }

            return m_projBuf;
        }


        #region 頂点座標取得, 頂点番号取得

        /// <summary>
        /// スクリーン上の頂点座標を取得する.
        /// </summary>
        /// <param name="update">trueの場合、投影空間上の頂点座標を取得し直してから処理する</param>
        public VertexIndexPosition[] GetVertexPositions(bool update = true)
        {
            // No model, missing buffers or zero vertices all return an empty array.
            var empty = new VertexIndexPosition[0];

            if (this.Pmx == null)
                return empty;

            if (update)
                GetProjectedVertex(true);

            int vertexCount = Pmx.VertexList.Count;
            if (m_projBuf == null || m_screenTex == null || vertexCount == 0)
                return empty;

            // The index buffer's size in pixels is passed as the viewport, so the screen positions
            // come out in the same pixel space as the index image.
            var buf = m_indexBuf.GetBuffer(Manager);
            var d = Manager.Direct3DDevice;

            // Draw(false) pushes parameters and refreshes projected positions without drawing to
            // the screen.
            Draw(false);

            m_ef.SetValue<Vector2>(m_ehViewport, new Vector2(buf.TexSize.Width, buf.TexSize.Height));
            m_ef.Technique = tecScreen;
            m_screenTex.Draw(d, m_ef, true);//スクリーンに頂点描画

            Manager.ResetRenderTarget();

            if (this.m_screenPos == null || m_screenPos.Length != m_screenTex.DataCount)
                m_screenPos = new Vector4[m_screenTex.DataCount];

            this.m_screenTex.GetData(m_screenPos);

            var result = new List<VertexIndexPosition>(Pmx.VertexList.Count);
            for (int i = 0; i < m_screenPos.Length; i++)
            {
                // A W of 0 is treated as no result for that vertex; only entries with nonzero W
                // are returned, each with its original index.
                if (m_screenPos[i].W != 0)
                {
                    VertexIndexPosition v = new VertexIndexPosition();
                    v.Index = i;
                    v.Position.X = m_screenPos[i].X;
                    v.Position.Y = m_screenPos[i].Y;
                    v.Position.Z = m_screenPos[i].Z;
                    result.Add(v);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// インデックスのテクスチャを参照して重複を排除した頂点インデックスを返す(頂点インデックス出し方法1)
        /// </summary>
        /// <param name="rect">スクリーン座標(valueはPanelのサイズに等しい)</param>
        public int[] GetVertexIndices_VertexIndex(System.Drawing.Rectangle rect)
        {
            // This works from the system-memory copy made by Draw while EnableVertexIndex is on,
            // and returns an empty array before that copy exists.
            if (this.Pmx == null || this.Pmx.VertexList.Count == 0 || m_indexSysBuf == null)
                return new int[0];

            // A 1x1 rectangle starting left of or above the image returns empty; larger rectangles
            // go on to the lock.
            if (rect.Left < 0 || rect.Top < 0)
            {
                //座標とサイズが指定できないのは一点巡覧の時のみ
                if (rect.Width * rect.Height <= 1)
                    return new int[0];
            }

            int mrt = this.Manager.MultiRenderTarget + 1;
            if (!m_indexSysBuf.InRange(mrt))
                return new int[0];
            var buf = m_indexSysBuf[mrt];
            int width = buf.TexSize.Width;
            int height = buf.TexSize.Height;
            if (rect.Right > width || rect.Bottom > height)
            {
                if (rect.Width * rect.Height <= 1)
                    return new int[0];
            }
            // Dictionary keys serve as a set, so a vertex covering many pixels is reported once.
            var map = new Dictionary<int,int>(Pmx.VertexList.Count);
            bool locked = false;

            try
            {
                // locked records a successful lock, so the finally block unlocks only in that
                // case.
                var dr = buf.TargetTex.LockRectangle(0, rect, LockFlags.None);
                locked = true;
                var data = new List<Vector4>(rect.Width * rect.Height);
                for (int row = 0; row < rect.Height; row++)
                {
                    // Rows are read one at a time at Pitch strides, because a locked row can be
                    // wider than rect.Width × 16 bytes.
                    dr.Data.Position = (long)row * dr.Pitch;
                    data.AddRange(dr.Data.ReadRange<Vector4>(rect.Width));
                }

                foreach (var v in data)
                {
                    // A pixel value of 0 decodes to -1 and fails InRange, and so does any value
                    // past the vertex count.
                    int ix = V4ToIx(v) - 1;
                    if (this.Pmx.VertexList.InRange(ix) && !map.ContainsKey(ix))
                        map.Add(ix, 0);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (locked)
                    buf.TargetTex.UnlockRectangle(0);
            }

            return map.Keys.ToArray();
        }

        /// <summary>
        /// スクリーンに投影された頂点座標に対し指定の矩形内部の頂点について重複を排除したインデックスを返す(頂点インデックス出し方法2)
        /// </summary>
        /// <param name="rect">スクリーン座標(valueはPanelのサイズに等しい)</param>
        /// <param name="pos">頂点座標</param>
        /// <param name="z">trueならスクリーンに映っている頂点のみ(ビュー変換座標のzが0を下回る場合を除外)</param>
        public int[] GetVertexIndices(System.Drawing.Rectangle rect, VertexIndexPosition[] pos, bool z = true)
        {
            // rect is clamped to the index image; (-10,-10,50,50) on an 800x600 image becomes
            // (0,0,40,40).
            var buf = m_indexBuf.GetBuffer(Manager);
            int width = buf.TexSize.Width;
            int height = buf.TexSize.Height;
            int left = Math.Max(rect.X, 0);
            int top = Math.Max(rect.Y, 0);
            int right = Math.Min(rect.Right, width);
            int bottom = Math.Min(rect.Bottom, height);
            var indexList = new System.Collections.Generic.List<int>(pos.Length);
            var rect2 = new System.Drawing.Rectangle(left, top, right - left, bottom - top);

            // With z true, only entries whose Z lies between 0 and 1 inclusive are tested.
            if (z)
            {
                for (int i = 0; i < pos.Length; i++)
                {
                    if (0 <= pos[i].Position.Z && pos[i].Position.Z <= 1)
                        TestVertex(i);
                }
            }
            else
            {
                for (int i = 0; i < pos.Length; i++)
                    TestVertex(i);
            }

            void TestVertex(int i)
            {
                // Rounds to the nearest pixel by adding 0.5 and truncating, so 10.4 gives 10 and
                // 10.6 gives 11. Contains includes the left and top edges and excludes the right
                // and bottom ones. The stored Index is returned, in the order of pos.
                int x = (int)(pos[i].Position.X + 0.5f);
                int y = (int)(pos[i].Position.Y + 0.5f);
                if (rect2.Contains(x, y))
                    indexList.Add(pos[i].Index);
            }

            return indexList.ToArray();
        }

        #endregion

        #endregion

        #endregion

        #region 構造体

        public enum DrawMode
        {
            /// <summary>通常色</summary>
            Normal,
            /// <summary>変形の影響によって色変更</summary>
            Weight
        }

        /// <summary>頂点のフラグ管理用</summary>
        public struct VertexFlag
        {
            /// <summary>
            /// Masked vertices count as not visible; Selected is independent of it, and UpdateFlags
            /// sends both to the shader as 1/0 floats.
            /// </summary>
            public bool Masked;
            public bool Selected;
            public VertexFlag(bool m, bool s)
            {
                this.Masked = m;
                this.Selected = s;
            }
        }
        
        /// <summary>頂点バッファのレイアウト(座標, UV, インデックス用Vx)</summary>
        internal struct VertexLayout
        {
            /// <summary>
            /// The field order and sizes must match Elements below: 12+16+16 gives a 44-byte
            /// stride.
            /// </summary>
            public Vector3 Position;//12
            public Vector4 UV;//16
            public Vector4 Vx;//16
            /// <summary>
            /// Builds the declaration once per type: POSITION as float3, then TEXCOORD0 and
            /// TEXCOORD1 as float4. Offsets are accumulated, so StrideSize equals the final offset.
            /// </summary>
            static VertexLayout()
            {
                var vxl = new List<VertexElement>();
                int offset = 0;
                vxl.Add(new VertexElement(0, (short)offset, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0));//座標
                offset += Vector3.SizeInBytes;
                vxl.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0));//uv
                offset += Vector4.SizeInBytes;
                vxl.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 1));//vx
                offset += Vector4.SizeInBytes;
                vxl.Add(VertexElement.VertexDeclarationEnd);

                Elements = vxl.ToArray();
                StrideSize = offset;
            }
            /// <summary>頂点バッファ1つ分当たりのバイト数</summary>
            public static int StrideSize { get; private set; }
            /// <summary>頂点宣言配列</summary>
            public static VertexElement[] Elements { get; private set; }
            /// <summary>頂点宣言作成</summary>
            public static VertexDeclaration Declaration(Device d)
            {
                // Each call creates a new VertexDeclaration that the caller owns and must dispose.
                return new VertexDeclaration(d, Elements);
            }
        }

        /// <summary>VxColor用の頂点レイアウト</summary>
        internal struct VxColorLayout
        {
            /// <summary>
            /// Six fields give 12+16×5 = 92 bytes. Weight holds a one-hot corner marker, and
            /// Index1..3 hold the triangle's three encoded vertex indices.
            /// </summary>
            public Vector3 Position;//12
            public Vector4 UV;//16
            public Vector4 Weight;//16, UVA[0]
            public Vector4 Index1;//16, UVA[1]
            public Vector4 Index2;//16, UVA[2]
            public Vector4 Index3;//16, UVA[3]
            /// <summary>
            /// Same scheme as VertexLayout, with TEXCOORD1 to TEXCOORD4 for the marker and the
            /// three indices.
            /// </summary>
            static VxColorLayout()
            {
                var vxl = new List<VertexElement>();
                int offset = 0;
                vxl.Add(new VertexElement(0, (short)offset, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0));//座標
                offset += Vector3.SizeInBytes;
                vxl.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0));//uv
                offset += Vector4.SizeInBytes;
                vxl.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 1));//weight係数
                offset += Vector4.SizeInBytes;
                vxl.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 2));//index1
                offset += Vector4.SizeInBytes;
                vxl.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 3));//index2
                offset += Vector4.SizeInBytes;
                vxl.Add(new VertexElement(0, (short)offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 4));//index3
                offset += Vector4.SizeInBytes;
                vxl.Add(VertexElement.VertexDeclarationEnd);

                Elements = vxl.ToArray();
                StrideSize = offset;
            }
            /// <summary>頂点バッファ1つ分当たりのバイト数</summary>
            public static int StrideSize { get; private set; }
            /// <summary>頂点宣言配列</summary>
            public static VertexElement[] Elements { get; private set; }
            /// <summary>頂点宣言作成</summary>
            public static VertexDeclaration Declaration(Device d)
            {
                return new VertexDeclaration(d, Elements);
            }
            /// <summary>VxColor用の頂点バッファとインデックスバッファを作る.</summary>
            /// <param name="vc">出力. 頂点バッファ内の頂点数</param>
            /// <param name="fcs">出力. ibsの三角形数</param>
            /// <param name="both">出力. 材質ごとの両面描画フラグ</param>
            public static void CreateBuffer(Device d, PmxS org, TransformedVertexTexture tex,
                out VertexBuffer vb, out IndexBuffer[] ibs, out int vc, out int[] fcs, out bool[] both)
            {
                // The output arrays are allocated before the early return, one slot per dummy
                // material, so callers always get arrays even when vb stays null.
                vb = null;
                vc = 0;
                var pmx = CreateVertexColorModel(org);
                ibs = new IndexBuffer[pmx.MaterialList.Count];
                fcs = new int[ibs.Length];
                both = new bool[ibs.Length];


                if (pmx.VertexList.Count <= 0 || pmx.MaterialList.Count <= 0)
                    return;

                // UVs come from the original vertex through VertexMorphIndex, so each unshared
                // corner still samples its source vertex's texture data.
                var uv = tex.PosNormalUV.GetUVPositions();
                int vxCount = pmx.VertexList.Count;
                var vxBuf = new VxColorLayout[vxCount];
                for (int i = 0; i < vxCount; i++)
                {
                    var vx = pmx.VertexList[i];
                    int ix = vx.VertexMorphIndex;
                    vxBuf[i] = new VxColorLayout()
                    {
                        Position = vx.Position,
                        UV = new Vector4(uv[ix].X, uv[ix].Y, 0, 0),
                        Weight = vx.UVA[0],
                        Index1 = vx.UVA[1],
                        Index2 = vx.UVA[2],
                        Index3 = vx.UVA[3]
                    };
                }
                vb = new VertexBuffer(d, StrideSize * vxCount, Usage.None, VertexFormat.None, Pool.Managed);
                BufferProc.SetVertexData(vb, vxBuf);
                vc = vxCount;
                int face = 0;
                // face walks the dummy FaceList. Materials with no faces add nothing to that list,
                // so skipping them keeps the running offset right.
                for (int m = 0; m < ibs.Length; m++)
                {
                    var mat = pmx.MaterialList[m];
                    if (mat.FaceCount <= 0)
                    {
                        ibs[m] = null;
                        fcs[m] = 0;
                        continue;
                    }
                    var faceList = new int[mat.FaceCount];
                    for (int i = 0; i < faceList.Length; i++)
                        faceList[i] = pmx.FaceList[i + face];

                    // Four bytes per index with 16-bit indices off, so vertex numbers above 65535
                    // still fit.
                    ibs[m] = new IndexBuffer(d, mat.FaceCount * 4, Usage.None, Pool.Managed, false);
                    BufferProc.SetIndexData(ibs[m], faceList);
                    // This is the triangle count for DrawIndexedPrimitives. The double-sided flag
                    // is read from the original material at the same position, which lines up
                    // because the dummy model has one material per original material.
                    fcs[m] = faceList.Length / 3;
                    both[m] = org.MaterialList[m].GetFlag(PmxMaterial.MaterialFlags.DrawBoth);
                    face += mat.FaceCount;
                }
            }
            /// <summary>CreateBufferで作った頂点、インデックスバッファを解放する</summary>
            public static void ReleaseBuffer(VertexBuffer vb, IndexBuffer[] ibs)
            {
                if (vb != null)
                    vb.Dispose();
                if (ibs != null)
                {
                    for (int i = 0; i < ibs.Length; i++)
                    {
                        if (ibs[i] != null)
                        {
                            ibs[i].Dispose();
                            ibs[i] = null;
                        }
                    }
                }
            }
            /// <summary>
            /// 頂点番号色描画・インデックス取得・面色描画用に使う ダミーのPmxモデルを作る.
            /// </summary>
            static PmxS CreateVertexColorModel(PmxS org)
            {
                // Unshares vertices: each triangle gets three fresh vertices, so per-triangle data
                // can be attached to its corners.
                PmxS pmx = new PmxS();
                // Four extra vector slots per vertex: the corner marker plus the three encoded
                // indices.
                pmx.Header.ElementFormat.UVACount = 4;//--このpmxのみ追加

                int offsetFace = 0;
                foreach (var mat in org.MaterialList)
                {
                    // Empty, point-drawn and line-drawn materials become empty placeholders so
                    // material positions still match the original; their faces are still counted
                    // in offsetFace.
                    if (mat.FaceCount <= 0 || mat.GetFlag(PmxMaterial.MaterialFlags.PointDraw) || mat.GetFlag(PmxMaterial.MaterialFlags.LineDraw))
                    {
                        pmx.MaterialList.Add(new PmxMaterial() { FaceCount = 0 });
                        offsetFace += mat.FaceCount;
                        continue;
                    }
                    int add = 0;
                    for (int i = 0; i < mat.FaceCount; i += 3)
                    {
                        int a = org.FaceList[offsetFace + i + 0];
                        int b = org.FaceList[offsetFace + i + 1];
                        int c = org.FaceList[offsetFace + i + 2];
                        var vxa = org.VertexList.SafeGet(a);
                        var vxb = org.VertexList.SafeGet(b);
                        var vxc = org.VertexList.SafeGet(c);
                        // A triangle with any missing vertex is dropped, and add does not grow, so
                        // the new material's FaceCount counts only the corners kept.
                        if (vxa == null || vxb == null || vxc == null)
                            continue;

                        var vx0 = new PmxVertex()
                        {
                            Position = vxa.Position,
                            VertexMorphIndex = a
                        };
                        var vx1 = new PmxVertex()
                        {
                            Position = vxb.Position,
                            VertexMorphIndex = b
                        };
                        var vx2 = new PmxVertex()
                        {
                            Position = vxc.Position,
                            VertexMorphIndex = c
                        };

                        // Across the rasterised triangle these markers blend into per-pixel corner
                        // weights, while every corner carries the same three indices.
                        vx0.UVA[0] = new Vector4(1, 0, 0, 0);
                        vx1.UVA[0] = new Vector4(0, 1, 0, 0);
                        vx2.UVA[0] = new Vector4(0, 0, 1, 0);

                        // For triangle (4,7,9), all three corners store IxToV4(5), IxToV4(8) and
                        // IxToV4(10) in UVA[1..3].
                        vx0.UVA[1] = vx1.UVA[1] = vx2.UVA[1] = IxToV4(a + 1);
                        vx0.UVA[2] = vx1.UVA[2] = vx2.UVA[2] = IxToV4(b + 1);
                        vx0.UVA[3] = vx1.UVA[3] = vx2.UVA[3] = IxToV4(c + 1);


                        // The new indices point at the three vertices about to be appended, so
                        // each triangle's FaceList entries are consecutive.
                        int offsetVxa = pmx.VertexList.Count;
                        pmx.FaceList.Add(offsetVxa);
                        pmx.FaceList.Add(offsetVxa + 1);
                        pmx.FaceList.Add(offsetVxa + 2);

                        pmx.VertexList.Add(vx0);
                        pmx.VertexList.Add(vx1);
                        pmx.VertexList.Add(vx2);


                        add += 3;
                    }

                    offsetFace += mat.FaceCount;
                    var material = new PmxMaterial();
                    material.Flags = mat.Flags;//---両面フラグ
                    material.FaceCount = add;
                    pmx.MaterialList.Add(material);
                }

                return pmx;
            }
        }
        /// <summary>
        /// 指定した頂点, 参照モデル姿勢をテクスチャに描き込む.
        /// </summary>
        public class VxColorBuffer : IDisposable
        {
            /// <summary>頂点位置, uv, uvA</summary>
            VertexBuffer m_vb;
            /// <summary>材質ごとの面情報</summary>
            IndexBuffer[] m_ibs;
            /// <summary>
            /// The declaration comes from VxColorLayout.Declaration and is disposed in
            /// ReleaseBuffer.
            /// </summary>
            VertexDeclaration m_decl;
            /// <summary>頂点バッファ内のデータ個数</summary>
            int m_vc;
            /// <summary>
            /// Triangle count per material, and whether that material draws both sides.
            /// </summary>
            int[] m_fcs;
            bool[] m_both;

            public VxColorBuffer() { }
            public VxColorBuffer(Device d, PmxS pmx, TransformedVertexTexture tex)
            {
                CreateBuffer(d, pmx, tex);
            }
            /// <summary>
            /// Releasing first means refilling an existing instance frees its old buffers.
            /// </summary>
            public void CreateBuffer(Device d, PmxS pmx, TransformedVertexTexture tex)
            {
                ReleaseBuffer();
                VxColorLayout.CreateBuffer(d, pmx, tex, out m_vb, out m_ibs, out m_vc, out m_fcs, out m_both);
                m_decl = VxColorLayout.Declaration(d);
            }
            public void ReleaseBuffer()
            {
                VxColorLayout.ReleaseBuffer(m_vb, m_ibs);
                m_vb = null;
                m_ibs = null;
                if (m_decl != null)
                {
                    m_decl.Dispose();
                    m_decl = null;
                }
            }

            /// <summary>
            /// Does nothing until the buffers exist, or when flags is null. flags chooses which
            /// materials draw, by position, up to the shorter of flags and the index buffers.
            /// </summary>
            public void Draw(Device d, Effect ef, System.Action tec, bool[] flags, bool clear = true)
            {
                if (m_vb == null || m_ibs == null || m_ibs.Length == 0 || m_vc <= 0 || flags == null)
                    return;
                // Clears colour to 0 and depth to 1, so uncovered pixels decode as no index.
                if(clear)
                    d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, new Color4(0, 0, 0, 0), 1, 0);

                bool m_zEnable = d.GetRenderState<bool>(RenderState.ZEnable);
                // Depth testing is on so the nearest triangle's values win; alpha blending is off
                // so the encoded numbers are written unchanged.
                d.SetRenderState(RenderState.ZEnable, true);
                bool m_alphaBlend = d.GetRenderState<bool>(RenderState.AlphaBlendEnable);
                d.SetRenderState(RenderState.AlphaBlendEnable, false);
                var m_cull = d.GetRenderState<Cull>(RenderState.CullMode);

                d.SetStreamSource(0, m_vb, 0, VxColorLayout.StrideSize);
                d.VertexDeclaration = m_decl;
                // tec sets the technique and must run before ef.Begin.
                if (tec != null)
                    tec();
                ef.Begin();

                for (int i = 0, end=Math.Min(flags.Length, m_ibs.Length); i< end; i++)
                {
                    if (m_ibs[i] != null && flags[i] && m_fcs[i] > 0)
                    {
                        d.Indices = m_ibs[i];
                        // Double-sided materials draw with culling off, and the saved mode is put
                        // back before the next material.
                        if (m_both[i])
                            d.SetRenderState(RenderState.CullMode, Cull.None);
                        // Only pass 0 of the technique is used.
                        ef.BeginPass(0);
                        d.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, m_vc, 0, m_fcs[i]);
                        ef.EndPass();
                        if (m_both[i])
                            d.SetRenderState(RenderState.CullMode, m_cull);
                    }
                }

                ef.End();

                // Cull mode needs no restore here, since each material restores its own.
                d.SetRenderState(RenderState.ZEnable, m_zEnable);
                d.SetRenderState(RenderState.AlphaBlendEnable, m_alphaBlend);
            }

            public void Dispose()
            {
                ReleaseBuffer();
            }
        }

        /// <summary>
        /// 面に属する頂点に対し面番号に対応する色で面を描画、この色を読むと面番号が取得できる.
        /// </summary>
        public class FaceColorBuffer : System.IDisposable
        {
            
            /// <summary>頂点位置, uv, uvA</summary>
            VertexBuffer m_vb;
            /// <summary>材質ごとの面情報</summary>
            IndexBuffer[] m_ibs;
            /// <summary>
            /// The declaration comes from VertexLayout.Declaration and is disposed in
            /// ReleaseBuffer.
            /// </summary>
            VertexDeclaration m_decl;
            /// <summary>頂点バッファ内のデータ個数</summary>
            int m_vc;
            int[] m_fcs;
            bool[] m_both;

            public FaceColorBuffer() { }
            public FaceColorBuffer(Device d, PmxS pmx, TransformedVertexTexture tex)
            {
                CreateBuffer(d, pmx, tex);
            }
            /// <summary>
            /// Uses the same unsharing as CreateVertexColorModel, but keeps every material, point
            /// and line ones included, and each corner carries one number: offsetFace+i+1.
            /// </summary>
            public void CreateBuffer(Device d, PmxS org, TransformedVertexTexture tex)
            {
                ReleaseBuffer();
                m_vb = null;
                m_vc = 0;

                PmxS pmx = new PmxS();

                pmx.Header.ElementFormat.UVACount = 1;
                // Capacity is the original FaceList count, since the new model gets one vertex per
                // original index.
                pmx.VertexList.Capacity = org.FaceList.Count;
                pmx.FaceList.Capacity = org.FaceList.Count;
                int offsetFace = 0;
                foreach (var mat in org.MaterialList)
                {
                    int add = 0;
                    for (int i = 0; i < mat.FaceCount; i += 3)
                    {
                        int a = org.FaceList[offsetFace + i + 0];
                        int b = org.FaceList[offsetFace + i + 1];
                        int c = org.FaceList[offsetFace + i + 2];
                        var vxa = org.VertexList.SafeGet(a);
                        var vxb = org.VertexList.SafeGet(b);
                        var vxc = org.VertexList.SafeGet(c);
                        if (vxa == null || vxb == null || vxc == null)
                            continue;

                        var vx0 = new PmxVertex()
                        {
                            Position = vxa.Position,
                            VertexMorphIndex = a
                        };
                        var vx1 = new PmxVertex()
                        {
                            Position = vxb.Position,
                            VertexMorphIndex = b
                        };
                        var vx2 = new PmxVertex()
                        {
                            Position = vxc.Position,
                            VertexMorphIndex = c
                        };

                        // In a material starting at FaceList position 30, the second triangle has
                        // i=3 and stores 34; GetFaceIndex subtracts 1 and returns 33, the position
                        // of that triangle's first index.
                        vx0.UVA[0] = vx1.UVA[0] = vx2.UVA[0] = DrawVertexEffect.IxToV4(offsetFace + i + 1);
                        int offsetVxa = pmx.VertexList.Count;
                        pmx.FaceList.Add(offsetVxa);
                        pmx.FaceList.Add(offsetVxa + 1);
                        pmx.FaceList.Add(offsetVxa + 2);

                        pmx.VertexList.Add(vx0);
                        pmx.VertexList.Add(vx1);
                        pmx.VertexList.Add(vx2);

                        add += 3;
                    }

                    offsetFace += mat.FaceCount;
                    var material = new PmxMaterial();
                    material.FaceCount = add;
                    pmx.MaterialList.Add(material);
                }

                // The arrays are sized before the empty-model return, as in
                // VxColorLayout.CreateBuffer.
                m_ibs = new IndexBuffer[pmx.MaterialList.Count];
                m_fcs = new int[m_ibs.Length];
                m_both = new bool[m_ibs.Length];

                if (pmx.VertexList.Count <= 0 || pmx.MaterialList.Count <= 0)
                    return;

                
                var uv = tex.PosNormalUV.GetUVPositions();
                int vxCount = pmx.VertexList.Count;
                var vxBuf = new VertexLayout[vxCount];
                for (int i = 0; i < vxCount; i++)
                {
                    var vx = pmx.VertexList[i];
                    int ix = vx.VertexMorphIndex;
                    // Vx takes the face number, and UV looks up the source vertex through
                    // VertexMorphIndex.
                    vxBuf[i] = new VertexLayout()
                    {
                        Position = vx.Position,
                        UV = new Vector4(uv[ix].X, uv[ix].Y, 0, 0),
                        Vx = vx.UVA[0]
                    };
                }
                m_vb = new VertexBuffer(d, VertexLayout.StrideSize * vxCount, Usage.None, VertexFormat.None, Pool.Managed);
                BufferProc.SetVertexData(m_vb, vxBuf);
                m_vc = vxCount;
                // offsetFace is reused from here as the running position in the dummy FaceList.
                offsetFace = 0;
                for (int m = 0; m < m_ibs.Length; m++)
                {
                    var mat = pmx.MaterialList[m];
                    if (mat.FaceCount <= 0)
                    {
                        m_ibs[m] = null;
                        m_fcs[m] = 0;
                        m_both[m] = false;
                        continue;
                    }
                    var faceList = new int[mat.FaceCount];
                    for (int i = 0; i < faceList.Length; i++)
                        faceList[i] = pmx.FaceList[i + offsetFace];

                    // 32-bit indices, four bytes each.
                    m_ibs[m] = new IndexBuffer(d, mat.FaceCount * 4, Usage.None, Pool.Managed, false);
                    BufferProc.SetIndexData(m_ibs[m], faceList);
                    m_fcs[m] = faceList.Length / 3;
                    m_both[m] = org.MaterialList[m].GetFlag(PmxMaterial.MaterialFlags.DrawBoth);
                    offsetFace += mat.FaceCount;
                }

                // The declaration is made last, so an empty model leaves m_decl null, and Draw
                // returns early on the null m_vb anyway.
                m_decl = VertexLayout.Declaration(d);
            }
            /// <summary>
            /// Frees the vertex and index buffers and the declaration, and nulls each one, so
            /// repeated calls do nothing.
            /// </summary>
            public void ReleaseBuffer()
            {
                if (m_vb != null)
                    m_vb.Dispose();
                if (m_ibs != null)
                {
                    for (int i = 0; i < m_ibs.Length; i++)
                    {
                        if (m_ibs[i] != null)
                        {
                            m_ibs[i].Dispose();
                            m_ibs[i] = null;
                        }
                    }
                }
                m_vb = null;
                m_ibs = null;
                if (m_decl != null)
                {
                    m_decl.Dispose();
                    m_decl = null;
                }
            }

            /// <summary>
            /// Uses the same state handling as VxColorBuffer.Draw, but with VertexLayout's stride
            /// and declaration.
            /// </summary>
            public void Draw(Device d, Effect ef, System.Action tec, bool[] flags, bool clear = true)
            {
                if (m_vb == null || m_ibs == null || m_ibs.Length == 0 || m_vc <= 0 || flags == null)
                    return;
                if(clear)
                    d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, new Color4(0, 0, 0, 0), 1, 0);

                bool m_zEnable = d.GetRenderState<bool>(RenderState.ZEnable);
                d.SetRenderState(RenderState.ZEnable, true);
                bool m_alphaBlend = d.GetRenderState<bool>(RenderState.AlphaBlendEnable);
                d.SetRenderState(RenderState.AlphaBlendEnable, false);
                var m_cull = d.GetRenderState<Cull>(RenderState.CullMode);

                d.SetStreamSource(0, m_vb, 0, VertexLayout.StrideSize);
                d.VertexDeclaration = m_decl;
                if (tec != null)
                    tec();
                ef.Begin();

                for (int i = 0, end = Math.Min(flags.Length, m_ibs.Length); i < end; i++)
                {
                    if (m_ibs[i] != null && flags[i] && m_fcs[i] > 0)
                    {
                        d.Indices = m_ibs[i];
                        if (m_both[i])
                            d.SetRenderState(RenderState.CullMode, Cull.None);
                        ef.BeginPass(0);
                        d.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, m_vc, 0, m_fcs[i]);
                        ef.EndPass();
                        if (m_both[i])
                            d.SetRenderState(RenderState.CullMode, m_cull);
                    }
                }

                ef.End();

                d.SetRenderState(RenderState.ZEnable, m_zEnable);
                d.SetRenderState(RenderState.AlphaBlendEnable, m_alphaBlend);
            }

            public void Dispose()
            {
                ReleaseBuffer();
            }
        }

        #endregion
    }
}
