/*
 * Converts a PmxS model into Direct3D 9 resources and draws it. InitializePMX builds one vertex
 * buffer plus, per material, an index buffer, a primitive type and count, a Direct3D material and
 * texture infos. UpdateModel rebuilds chosen parts after edits. Draw is called directly or from
 * the manager's Draw event, sets the world transform, then walks the materials, setting texture,
 * material and culling before drawing each one. Materials whose texture is named screen.bmp sample
 * a render-target texture that ScreenTextureManager fills through DrawScreen. The order is
 * constructor, then InitializePMX before any Draw or UpdateModel, and Dispose last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PmxLib;
using SDXLib;
using SlimDX;
using SlimDX.Direct3D9;
using SDX = SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// PMXモデル
    /// PMX描画に特化し、必要最低限の情報を保持する
    /// </summary>
    internal class PmxModel : IDisposable
    {
        #region メンバ変数
        /// <summary>
        /// DirectXデバイス本体
        /// </summary>
        protected D3DManager m_manager;

        /// <summary>
        /// 座標バッファ
        /// </summary>
        protected VertexBuffer m_vb;
        /// <summary>
        /// マテリアル描画用インデックスバッファ
        /// </summary>
        protected IndexBuffer[] m_ibs;
        /// <summary>
        /// マテリアル保持
        /// </summary>
        protected Material[] m_materials;

        /// <summary>
        /// モデル表示可否
        /// </summary>
        public bool Enable;
        /// <summary>
        /// マテリアル描画可否
        /// </summary>
        public bool[] EnableParts;

        /// <summary>
        /// スクリーンテクスチャの使用フラグ
        /// </summary>
        protected bool[] m_screenTexFlags;

        /// <summary>
        /// 同じディレクトリのマネージャ
        /// </summary>
        TextureManager m_texManager;
        #endregion

        #region プロパティ
        /// <summary>
        /// PMXモデル
        /// </summary>
        public PmxS Pmx { get; protected set; }

        /// <summary>
        /// DirectXデバイス本体
        /// </summary>
        public D3DManager D3DManager { get { return m_manager; } }

        /// <summary>
        /// 座標バッファ
        /// </summary>
        public VertexBuffer VertexBuffer { get { return m_vb; } }
        /// <summary>
        /// マテリアル描画用インデックスバッファ
        /// </summary>
        public IndexBuffer[] IndexBuffers { get { return m_ibs; } }
        /// <summary>
        /// インデックスバッファのサイズ
        /// </summary>
        public int[] IndexBufferSize { get; protected set; }
        /// <summary>
        /// 描画形式
        /// </summary>
        public PrimitiveType[] PrimitiveTypes { get; protected set; }

        /// <summary>
        /// マテリアル保持
        /// </summary>
        public Material[] Materials { get { return m_materials; } }

        /// <summary>
        /// 非選択マテリアルの値
        /// </summary>
        public Color4 NonMaterialColor { get; set; }

        /// <summary>
        /// Builds the flat material used when IsNonMaterialDraw is on. Diffuse and ambient both
        /// take NonMaterialColor, so the whole part draws in one colour regardless of its own
        /// material.
        /// </summary>
        Material GetNonMaterial()
        {
            // Filled by the chained assignment below, so Ambient gets the same value as Diffuse.
            Color4 c;
            return new Material
            {
                Diffuse = c = NonMaterialColor,
                Ambient = c
            };
        }

        /// <summary>
        /// 非選択マテリアルを描画
        /// </summary>
        public bool IsNonMaterialDraw { get; set; }

        /// <summary>
        /// カリング
        /// </summary>
        public Cull Culling { get; set; }
        /// <summary>
        /// 反転カリング
        /// </summary>
        public Cull CullingRev
        {
            // Mirrors Culling. Clockwise and counterclockwise swap, and any other mode, such as
            // None, gives None.
            get
            {
                if (Culling == Cull.Clockwise) { return Cull.Counterclockwise; }
                if (Culling == Cull.Counterclockwise) { return Cull.Clockwise; }
                return Cull.None;
            }
        }

        /// <summary>
        /// テクスチャの情報
        /// </summary>
        public TextureManager.TextureInfo[] TexInfos { get; private set; }
        /// <summary>
        /// 球マップの情報
        /// </summary>
        public TextureManager.TextureInfo[] SphInfos { get; private set; }
        /// <summary>
        /// Toonシェーダの情報
        /// </summary>
        public TextureManager.TextureInfo[] ToonInfos { get; private set; }

        /// <summary>
        /// システムToonフォルダ
        /// </summary>
        public string SystemToonFolder { get; set; }

        /// <summary>
        /// 全マテリアルの描画設定を変更
        /// </summary>
        public void SetAllEnableParts(bool flag)
        {
            // Throws if called before InitializePMX, because EnableParts stays null until then.
            int count = EnableParts.Length;
            for (int i = 0; i < count; i++) { EnableParts[i] = flag; }
        }

        /// <summary>
        /// Toon適用時に環境光を加味しない
        /// </summary>
        public bool FlatLighting { get; set; }

        /// <summary>
        /// スクリーンテクスチャのマネージャ
        /// </summary>
        public ScreenTextureManager ScreenTexture { get; private set; }
        /// <summary>
        /// スクリーンテクスチャを使用したマテリアルか
        /// </summary>
        public bool IsScreenTexMaterial(int mx)
        {
            // Indices outside the flags array, such as -1 or indices before InitializePMX, report
            // false instead of throwing.
            return m_screenTexFlags.InRange(mx) && m_screenTexFlags[mx];
        }

        /// <summary>
        /// スクリーンテクスチャを初期化
        /// </summary>
        protected void InitializeScreenTexture()
        {
            // Needs Pmx to be set, so it only runs from InitializePMX and UpdateModel_Material.
            int mc = Pmx.MaterialList.Count;
            m_screenTexFlags = new bool[mc];
            bool use = false;
            for (int i = 0; i < mc; i++)
            {
                // Each material's Tex is passed to ToLower inside IsScreenTexture, so a material
                // with a null Tex would throw here.
                m_screenTexFlags[i] = ScreenTextureManager.IsScreenTexture(Pmx.MaterialList[i].Tex);
                if (m_screenTexFlags[i]) { use = true; }
            }
            // One 512x512 render buffer is shared by all flagged materials. When no material needs
            // it, the buffer is released so its memory is not held. DrawScreen resizes it later to
            // match the source surface.
            if (use)
            {
                ScreenTexture.Initialize(512, 512);
                ScreenTexture.Enable = true;
            }
            else
            {
                ScreenTexture.ReleaseBuffer();
                ScreenTexture.Enable = false;
            }
        }

        /// <summary>
        /// テクスチャを自身のディレクトリから取得
        /// </summary>
        public bool IsLocalTextureLoad { get; set; }
        #endregion

        #region 自身の行列情報に関わるもの
        /// <summary>
        /// WorldMatrixプロパティの代入用メソッド
        /// </summary>
        public void UpdateWorldMatrix()
        {
            // DirectX multiplies row vectors, so the leftmost factor applies first: scale, move
            // RotateOrg to the origin, apply RotateMatrix and then the yaw/pitch/roll from Rotate
            // (Y is yaw, X is pitch, Z is roll), move back, and finally offset by Position. For
            // example, with RotateOrg (0,10,0) the model turns about the point (0,10,0), not its
            // own origin. Nothing calls this automatically, so callers must run it after changing
            // Parameter.
            WorldMatrix =
                SDX.Matrix.Scaling(Parameter.Scale) *
                SDX.Matrix.Translation(-Parameter.RotateOrg) *
                Parameter.RotateMatrix *
                SDX.Matrix.RotationYawPitchRoll(
                    Parameter.Rotate.Y,
                    Parameter.Rotate.X,
                    Parameter.Rotate.Z) *
                SDX.Matrix.Translation(Parameter.RotateOrg) *
                SDX.Matrix.Translation(Parameter.Position);
        }
        /// <summary>
        /// 描画処理を挟む
        /// </summary>
        public event EventHandler DrawBegin;
        /// <summary>
        /// Raises DrawBegin when anyone is subscribed. Draw raises the event inline, not through
        /// this method.
        /// </summary>
        protected void OnDrawBegin()
        {
            if (DrawBegin != null) { DrawBegin(this, EventArgs.Empty); }
        }
        /// <summary>
        /// 描画処理を挟む
        /// </summary>
        public event EventHandler DrawEnd;
        /// <summary>
        /// Raises DrawEnd when anyone is subscribed. Draw raises the event inline, not through this
        /// method.
        /// </summary>
        protected void OnDrawEnd()
        {
            if (DrawEnd != null) { DrawEnd(this, EventArgs.Empty); }
        }
        /// <summary>
        /// マテリアルの変更量を消去
        /// </summary>
        public void ClearMaterialOffset()
        {
            // Resets the morph offsets on every PMX material. InitializePMX calls this so a
            // freshly loaded model starts without leftover material morphs.
            int count = Pmx.MaterialList.Count;
            for (int i = 0; i < count; i++) { Pmx.MaterialList[i].ClearOffset(); }             
        }
        /// <summary>
        /// マテリアルの変更量を設定
        /// </summary>
        public void SetMaterialOffset(PmxMaterialMorph.MorphData[] mul, PmxMaterialMorph.MorphData[] add)
        {
            // Pairs materials with morph entries by index, up to the shortest of the three
            // lengths. With 10 materials and 8-entry arrays, materials 8 and 9 keep whatever
            // offsets they already had.
            int count = Pmx.MaterialList.Count;
            count = Math.Min(count, mul.Length);
            count = Math.Min(count, add.Length);
            for (int i = 0; i < count; i++)
            {
                Pmx.MaterialList[i].OffsetMul = mul[i];
                Pmx.MaterialList[i].OffsetAdd = add[i];
            }
        }
        #endregion

        #region 座標変換行列、行列操作用インスタンス

        /// <summary>
        /// 描画座標変換を固定するか
        /// </summary>
        public bool FixedWorldTransform = true;
        /// <summary>
        /// 描画座標の保存用
        /// </summary>
        protected SlimDX.Matrix m_oldWorld = SlimDX.Matrix.Identity;
        /// <summary>
        /// マテリアルごとにカリングを設定するか
        /// </summary>
        public bool IsShadeCulling = true;
        #endregion

        #region パラメータテーブル用クラス
        /// <summary>
        /// ViewParameterクラス
        /// 
        /// PMXモデルの移動、回転、スケールの情報を
        /// 保持する
        /// </summary>
        public class ViewParameter
        {
            /// <summary>
            /// 座標オフセット
            /// </summary>
            public Vector3 Position = Vector3.Zero;
            /// <summary>
            /// 回転、拡大の中心座標オフセット
            /// </summary>
            public Vector3 RotateOrg = Vector3.Zero;
            /// <summary>
            /// 回転オフセット
            /// </summary>
            public Vector3 Rotate = Vector3.Zero;
            /// <summary>
            /// 回転量行列
            /// </summary>
            public Matrix RotateMatrix = Matrix.Identity;
            /// <summary>
            /// 拡大率
            /// </summary>
            public Vector3 Scale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        /// <summary>
        /// 行列情報
        /// </summary>
        public ViewParameter Parameter;
        /// <summary>
        /// ワールド行列
        /// </summary>
        public Matrix WorldMatrix;
        #endregion

        #region 基本情報：初期化、描画
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">Direct3D管理クラス</param>
        public PmxModel(D3DManager manager, bool reg)
        {
            // While the library reports locked, the constructor returns at once and leaves
            // m_manager, Parameter and ScreenTexture null. Any later call that touches them would
            // then fail.
            if (PmxEditorLibClass.IsLocked()) { return; }
            m_manager = manager;
            // InitializeState subscribes Draw to m_manager, so m_manager must be assigned first.
            InitializeState(reg);
            ScreenTexture = new ScreenTextureManager(manager);
            // An empty flag array keeps IsScreenTexMaterial returning false before any model is
            // loaded.
            m_screenTexFlags = new bool[0];
            IsLocalTextureLoad = false;
        }
        /// <summary>
        /// ステータスを初期化
        /// </summary>
        /// <param name="reg">描画処理にメソッドを挟み込むか</param>
        protected void InitializeState(bool reg)
        {
            // Resets the placement to identity: zero position and rotation, scale 1. WorldMatrix
            // is also identity until UpdateWorldMatrix runs.
            Parameter = new ViewParameter();
            WorldMatrix = SDX.Matrix.Identity;
            Culling = Cull.Counterclockwise;
            // SlimDX Color4 takes alpha first, the same order ChangeMaterialColorType uses. So
            // this is opaque with red 0.1, green 0.1 and blue 0.15.
            NonMaterialColor = new Color4(1.0f, 0.1f, 0.1f, 0.15f);
            IsNonMaterialDraw = false;
            if (reg)
            {
                try
                {
                    // Removing before adding keeps the handler subscribed once, even if
                    // InitializeState runs again with reg true, so a frame never draws the model
                    // twice.
                    m_manager.Draw -= new EventHandler<SDXLib.D3DManager.RenderEventArgs>(
                    Draw);
                }
                catch { }
                m_manager.Draw += new EventHandler<SDXLib.D3DManager.RenderEventArgs>(
                    Draw);
            }
            FlatLighting = false;
        }
        /// <summary>
        /// PMXデータから構築
        /// </summary>
        /// <param name="pmx">PMXデータ</param>
        public virtual void InitializePMX(PmxS pmx)
        {
            // Pmx must be set before the buffers are built, because CreateTriIndexBuffer and the
            // other builders read Pmx.FaceList and Pmx.VertexList directly.
            Pmx = pmx;

            // Frees the previous model's vertex and index buffers before the fields are
            // overwritten. Otherwise the old device resources would never be disposed.
            DisposeBuffer();
            m_vb = CreateVertexBuffer(Pmx.VertexList);
            int mc = Pmx.MaterialList.Count;
            m_ibs = new IndexBuffer[mc];
            IndexBufferSize = new int[mc];
            PrimitiveTypes = new PrimitiveType[mc];
            m_materials = new Material[mc];

            // All texture info arrays are indexed by material and sized to the material count.
            // UpdateModel_Material later writes into these same arrays.
            TexInfos = new TextureManager.TextureInfo[mc];
            SphInfos = new TextureManager.TextureInfo[mc];
            ToonInfos = new TextureManager.TextureInfo[mc];
            EnableParts = new bool[mc];

            // With at most 65535 vertices, every valid index fits in a ushort, so 16-bit index
            // buffers are used. At 65536 vertices or more, every material switches to 32-bit
            // indices.
            bool bit16 = Pmx.VertexList.Count <= 0xFFFF;
            // PMX stores every material's face indices back to back in FaceList. offset is the
            // start of the current material's run: with FaceCounts 30 and 60, the second material
            // reads FaceList[30..89].
            int offset = 0;
            for (int i = 0; i < mc; i++)
            {
                int count = Pmx.MaterialList[i].FaceCount;
                // A material without faces gets no index buffer and is switched off, and Draw
                // skips it because its buffer is null. Its Material entry keeps the default value.
                if (count <= 0)
                {
                    m_ibs[i] = null;
                    TexInfos[i] = null;
                    EnableParts[i] = false;
                    continue;
                }
                int c;
                PrimitiveType pt;
                m_ibs[i] = CreateIndexBuffer(Pmx.MaterialList[i],
                    offset, count, bit16, out c, out pt);
                // Holds the primitive count passed to DrawIndexedPrimitives, not a byte size:
                // triangles, lines or points, depending on PrimitiveTypes[i].
                IndexBufferSize[i] = c;
                PrimitiveTypes[i] = pt;

                CreateMaterial(Pmx.MaterialList[i],
                    out m_materials[i],
                    out TexInfos[i],
                    out SphInfos[i],
                    out ToonInfos[i]);

                EnableParts[i] = true;
                offset += count;
            }
            ClearMaterialOffset();
            // Runs after the material loop, because it decides from the loaded materials whether
            // the screen render buffer is needed.
            InitializeScreenTexture();
            Enable = true;
        }
        /// <summary>
        /// 頂点バッファを作成
        /// </summary>
        protected virtual VertexBuffer CreateVertexBuffer(List<PmxVertex> vertexList)
        {
            // Each PMX vertex is converted to the position/normal/texcoord layout that Draw
            // declares through VertexFormat and the stream stride.
            int vc = vertexList.Count;
            VertexBuffer v = null;

            SDXLib.CustomVertex.PositionNormalTextured[] va =
                new SDXLib.CustomVertex.PositionNormalTextured[vc];
            for (int i = 0; i < vc; i++)
            {
                va[i] = DXPmxConvert.Convert_DXVertex(vertexList[i]);
            }
            // With zero vertices no buffer is created and null is returned, so m_vb is null for an
            // empty model.
            if (vc > 0)
            {
                // Pool.Managed keeps a system-memory copy that Direct3D 9 restores on its own
                // after a device reset.
                v = new VertexBuffer(
                    m_manager.Direct3DDevice,
                    SDXLib.CustomVertex.PositionNormalTextured.StrideSize * vc,
                    0,
                    SDXLib.CustomVertex.PositionNormalTextured.Format,
                    Pool.Managed);
                SDXLib.BufferProc.SetVertexData(v, va);
            }

            return v;
        }
        /// <summary>
        /// インデックスバッファの作成
        /// </summary>
        /// <param name="m">マテリアルデータ</param>
        /// <param name="st">面の開始位置</param>
        /// <param name="len">面のサイズ</param>
        /// <param name="bit16">16bitかどうか</param>
        /// <param name="count">インデックス数</param>
        /// <param name="pt">描画形式</param>
        /// <returns>インデックスバッファ</returns>
        protected IndexBuffer CreateIndexBuffer(PmxMaterial m,
            int st, int len, bool bit16, out int count, out PrimitiveType pt)
        {
            IndexBuffer ib = null;
            count = 0;
            // The Point flag is checked before Line, so a material with both flags draws as
            // points. Without either flag it draws as a triangle list.
            if (m.GetFlag(PmxMaterial.MaterialFlags.Point))
            {
                ib = CreatePointIndexBuffer(st, len, m.ExDraw, bit16, out count);
                pt = PrimitiveType.PointList;
            }

            else if (m.GetFlag(PmxMaterial.MaterialFlags.Line))
            {
                ib = CreateLineIndexBuffer(st, len, m.ExDraw, bit16, out count);
                pt = PrimitiveType.LineList;
            }
            else
            {
                ib = CreateTriIndexBuffer(st, len, bit16, out count);
                pt = PrimitiveType.TriangleList;
            }
            return ib;
        }
        /// <summary>
        /// インデックスバッファの作成
        /// </summary>
        /// <param name="st">面の開始位置</param>
        /// <param name="len">面のサイズ</param>
        /// <param name="bit16">16bitかどうか</param>
        /// <param name="count">インデックス数</param>
        /// <returns>インデックスバッファ</returns>
        protected IndexBuffer CreateTriIndexBuffer(int st, int len, bool bit16, out int count)
        {
            IndexBuffer ib = null;
            count = 0;
            // Both branches copy the material's slice of FaceList as is. They differ only in
            // element width: 2 bytes in the 16-bit case, 4 bytes in the 32-bit case.
            if (len <= 0) { return null; }
            if (bit16)
            {
                ushort[] ia = new ushort[len];
                // The cast truncates, which is harmless because bit16 is only set when every
                // vertex index is at most 0xFFFF.
                for (int i = 0; i < len; i++) { ia[i] = (ushort)Pmx.FaceList[i + st]; }
                const int
                    size = sizeof(ushort);
                ib = new IndexBuffer(
                    m_manager.Direct3DDevice,
                    len * size,
                    0,
                    Pool.Managed,
                    bit16);
                SDXLib.BufferProc.SetIndexData(ib, ia);
            }
            else
            {
                int[] ia = new int[len];
                for (int i = 0; i < len; i++) { ia[i] = Pmx.FaceList[i + st]; }
                const int
                    size = sizeof(int);
                ib = new IndexBuffer(
                    m_manager.Direct3DDevice,
                    len * size,
                    0,
                    Pool.Managed,
                    bit16);
                SDXLib.BufferProc.SetIndexData(ib, ia);
            }
            // FaceList holds three indices per triangle, so len 300 gives 100 primitives.
            count = len / 3;
            return ib;
        }
        /// <summary>
        /// インデックスバッファの作成
        /// </summary>
        /// <param name="st">面の開始位置</param>
        /// <param name="len">面のサイズ</param>
        /// <param name="mode">拡張描画形式</param>
        /// <param name="bit16">16bitかどうか</param>
        /// <param name="count">インデックス数</param>
        /// <returns>インデックスバッファ</returns>
        protected IndexBuffer CreatePointIndexBuffer(int st, int len, PmxMaterial.ExDrawMode mode,
            bool bit16, out int count)
        {
            IndexBuffer ib = null;
            count = 0;
            if (len <= 0) { return null; }

            // Returns true for corners to skip. In Off mode only the first corner of each triangle
            // (index % 3 == 0) is kept. In FaceVertex mode the first two corners are kept. Any
            // other mode skips nothing, so every corner becomes a point.
            Func<int, bool> enabledPointFunc = delegate(int index)
            {
                bool flag = false;
                if (mode == PmxMaterial.ExDrawMode.Off)
                {
                    flag = (index % 3) != 0;
                }
                else if (mode == PmxMaterial.ExDrawMode.FaceVertex)
                {
                    flag = (index % 3) == 2;
                }
                return flag;
            };

            if (bit16)
            {
                List<ushort> list = new List<ushort>(len);
                for (int i = 0; i < len; i++)
                {
                    if (enabledPointFunc(i)) { continue; }
                    int val = Pmx.FaceList[i + st];
                    // Indices outside the vertex list are dropped, so the point count can be
                    // smaller than the kept corners.
                    if (Pmx.VertexList.InRange(val)) { list.Add((ushort)val); }
                }
                const int
                    size = sizeof(ushort);
                ib = new IndexBuffer(
                    m_manager.Direct3DDevice,
                    list.Count * size,
                    0,
                    Pool.Managed,
                    bit16);
                SDXLib.BufferProc.SetIndexData(ib, list.ToArray());
                // Points are one index each, so the primitive count equals the list length.
                count = list.Count;
            }
            else
            {
                List<int> list = new List<int>(len);
                for (int i = 0; i < len; i++)
                {
                    if (enabledPointFunc(i)) { continue; }
                    int val = Pmx.FaceList[i + st];
                    if (Pmx.VertexList.InRange(val)) { list.Add(val); }
                }
                const int
                    size = sizeof(int);
                ib = new IndexBuffer(
                    m_manager.Direct3DDevice,
                    list.Count * size,
                    0,
                    Pool.Managed,
                    bit16);
                SDXLib.BufferProc.SetIndexData(ib, list.ToArray());
                count = list.Count;
            }
            return ib;
        }
        /// <summary>
        /// インデックスバッファの作成
        /// </summary>
        /// <param name="st">面の開始位置</param>
        /// <param name="len">面のサイズ</param>
        /// <param name="mode">拡張描画形式</param>
        /// <param name="bit16">16bitかどうか</param>
        /// <param name="count">インデックス数</param>
        /// <returns>インデックスバッファ</returns>
        protected IndexBuffer CreateLineIndexBuffer(int st, int len, PmxMaterial.ExDrawMode mode,
            bool bit16, out int count)
        {
            IndexBuffer ib = null;
            count = 0;
            if (len <= 0) { return null; }

            // Appends one edge as two indices, but only when both ends refer to existing vertices.
            // Otherwise the edge is dropped and false is returned, which callers ignore.
            Func<List<ushort>, int, int, bool> addFunc =
                delegate(List<ushort> list, int index1, int index2)
            {
                int val1 = Pmx.FaceList[index1];
                if (!Pmx.VertexList.InRange(val1)) { return false; }
                int val2 = Pmx.FaceList[index2];
                if (!Pmx.VertexList.InRange(val2)) { return false; }
                list.Add((ushort)val1);
                list.Add((ushort)val2);
                return true;
            };
            // Same as addFunc, but it keeps full int indices for the 32-bit buffer.
            Func<List<int>, int, int, bool> addFunc32 =
                delegate(List<int> list, int index1, int index2)
            {
                int val1 = Pmx.FaceList[index1];
                if (!Pmx.VertexList.InRange(val1)) { return false; }
                int val2 = Pmx.FaceList[index2];
                if (!Pmx.VertexList.InRange(val2)) { return false; }
                list.Add(val1);
                list.Add(val2);
                return true;
            };


            if (bit16)
            {
                List<ushort> list = new List<ushort>(len);
                // Edges per triangle depend on the mode: Off draws the first edge only, FaceVertex
                // the first two, and Circuit all three, closing back to the first corner. Any
                // other mode adds no edges, which leaves an empty list.
                if (mode == PmxMaterial.ExDrawMode.Off)
                {
                    for (int i = 0; i < len; i += 3)
                    {
                        int cst = i + st;
                        addFunc(list, cst, cst + 1);
                    }
                }
                else if (mode == PmxMaterial.ExDrawMode.FaceVertex)
                {
                    for (int i = 0; i < len; i += 3)
                    {
                        int cst = i + st;
                        addFunc(list, cst, cst + 1);
                        addFunc(list, cst + 1, cst + 2);
                    }
                }
                else if (mode == PmxMaterial.ExDrawMode.Circuit)
                {
                    for (int i = 0; i < len; i += 3)
                    {
                        int cst = i + st;
                        addFunc(list, cst, cst + 1);
                        addFunc(list, cst + 1, cst + 2);
                        addFunc(list, cst + 2, cst);
                    }
                }
                const int
                    size = sizeof(ushort);
                ib = new IndexBuffer(
                    m_manager.Direct3DDevice,
                    list.Count * size,
                    0,
                    Pool.Managed,
                    bit16);
                SDXLib.BufferProc.SetIndexData(ib, list.ToArray());
                // Two indices make one line, so 12 kept indices give 6 lines.
                count = list.Count / 2;
            }
            else
            {
                List<int> list = new List<int>(len);
                if (mode == PmxMaterial.ExDrawMode.Off)
                {
                    for (int i = 0; i < len; i += 3)
                    {
                        int cst = i + st;
                        addFunc32(list, cst, cst + 1);
                    }
                }
                else if (mode == PmxMaterial.ExDrawMode.FaceVertex)
                {
                    for (int i = 0; i < len; i += 3)
                    {
                        int cst = i + st;
                        addFunc32(list, cst, cst + 1);
                        addFunc32(list, cst + 1, cst + 2);
                    }
                }
                else if (mode == PmxMaterial.ExDrawMode.Circuit)
                {
                    for (int i = 0; i < len; i += 3)
                    {
                        int cst = i + st;
                        addFunc32(list, cst, cst + 1);
                        addFunc32(list, cst + 1, cst + 2);
                        addFunc32(list, cst + 2, cst);
                    }
                }
                const int
                    size = sizeof(int);
                ib = new IndexBuffer(
                    m_manager.Direct3DDevice,
                    list.Count * size,
                    0,
                    Pool.Managed,
                    bit16);
                SDXLib.BufferProc.SetIndexData(ib, list.ToArray());
                count = list.Count / 2;
            }
            return ib;
        }
        /// <summary>
        /// マテリアルの作成
        /// </summary>
        /// <param name="m">マテリアルデータ</param>
        /// <param name="material">DirectXマテリアル</param>
        /// <param name="tex">テクスチャ</param>
        /// <param name="sph">スフィアマップ</param>
        /// <param name="toon">トゥーン</param>
        protected void CreateMaterial(PmxMaterial m,
            out Material material, out TextureManager.TextureInfo tex,
            out TextureManager.TextureInfo sph, out TextureManager.TextureInfo toon)
        {
            int zwrite;
            string blend;
            // The z-write and blend outputs of the conversion are not used by this class.
            material = DXPmxConvert.Convert_DXMaterial(m, out zwrite, out blend);
            // Relative texture names resolve against the PMX file's folder. A model without a file
            // path leaves them relative to the process working directory.
            string pmxFolder = String.IsNullOrEmpty(Pmx.FilePath) ? ("") :
                System.IO.Path.GetDirectoryName(Pmx.FilePath);

            TextureManager manager = m_manager.TextureManager;
            // With IsLocalTextureLoad on, textures load through a private TextureManager created
            // on first use and kept until Dispose. Otherwise they come from the device manager's
            // shared one.
            if (IsLocalTextureLoad)
            {
                //自分のフォルダから読むインスタンスを生成
                if (m_texManager == null) { m_texManager = new TextureManager(m_manager); }
                manager = m_texManager;
            }

            tex = null;
            if (!String.IsNullOrEmpty(m.Tex))
            {
                string texpath = GetTexturePath(m.Tex, pmxFolder);
                tex = manager.LoadTexture(texpath);
            }
            sph = null;
            if (!String.IsNullOrEmpty(m.Sphere))
            {
                string texpath = GetTexturePath(m.Sphere, pmxFolder);
                sph = manager.LoadTexture(texpath);
            }
            toon = null;
            if (!String.IsNullOrEmpty(m.Toon))
            {
                // System toon names load from SystemToonFolder instead of the model folder.
                // pmxFolder is reassigned here, but nothing reads it after the toon.
                if (SystemToon.IsSystemToon(m.Toon))
                {
                    pmxFolder = SystemToonFolder;
                }
                string texpath = GetTexturePath(m.Toon, pmxFolder);
                toon = manager.LoadTexture(texpath);
            }
        }
        /// <summary>
        /// 頂点情報とインデックス情報、マテリアル情報を更新
        /// </summary>
        /// <param name="update">更新対象</param>
        /// <param name="index">マテリアルインデックス</param>
        public virtual void UpdateModel(UpdateType update, int index = -1)
        {
            // An index of -1 means every material for the Face and Material steps. MaterialAll and
            // Frame always rebuild all materials, whatever index is given.
            switch (update)
            {
                // Vertices are rebuilt before faces and materials, matching the order
                // InitializePMX uses.
                case UpdateType.All:
                    UpdateModel_Vertex();
                    UpdateModel_Face(index);
                    UpdateModel_Material(index);
                    break;
                case UpdateType.Vertex:
                    UpdateModel_Vertex();
                    break;
                case UpdateType.Face:
                    UpdateModel_Face(index);
                    break;
                case UpdateType.Material:
                    UpdateModel_Material(index);
                    break;
                case UpdateType.MaterialAll:
                case UpdateType.Frame:
                    UpdateModel_Material(-1);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 頂点情報を更新
        /// </summary>
        private void UpdateModel_Vertex()
        {
            // Disposes the old buffer before replacing it, so the device resource is not leaked
            // when the vertex list changes.
            Release_VertexBuffer();
            m_vb = CreateVertexBuffer(Pmx.VertexList);

        }
        /// <summary>
        /// 面情報を更新
        /// </summary>
        private void UpdateModel_Face(int index)
        {
            // Every material's index buffer is rebuilt from the current FaceList, regardless of
            // the index argument. The arrays are reallocated to the current material count.
            Release_IndexBuffer();
            int mc = Pmx.MaterialList.Count;
            m_ibs = new IndexBuffer[mc];
            IndexBufferSize = new int[mc];
            PrimitiveTypes = new PrimitiveType[mc];

            // The index width is decided again, because vertex edits may have pushed the count
            // past 0xFFFF.
            bool bit16 = Pmx.VertexList.Count <= 0xFFFF;
            int offset = 0;
            for (int i = 0; i < mc; i++)
            {
                int count = Pmx.MaterialList[i].FaceCount;
                if (count <= 0)
                {
                    m_ibs[i] = null;
                    continue;
                }
                int c;
                PrimitiveType pt;
                m_ibs[i] = CreateIndexBuffer(Pmx.MaterialList[i],
                    offset, count, bit16, out c, out pt);
                IndexBufferSize[i] = c;
                PrimitiveTypes[i] = pt;

                offset += count;
            }
        }
        /// <summary>
        /// マテリアル情報を更新
        /// </summary>
        protected virtual void UpdateModel_Material(int index)
        {
            // A negative index rebuilds every material with faces and clears the texture infos of
            // empty ones. A non-negative index rebuilds only that material. It writes into arrays
            // sized by InitializePMX, so the material count must not have grown since then.
            if (index < 0)
            {
                int mc = Pmx.MaterialList.Count;
                int offset = 0;
                for (int i = 0; i < mc; i++)
                {
                    int count = Pmx.MaterialList[i].FaceCount;
                    if (count <= 0)
                    {
                        TexInfos[i] = null;
                        SphInfos[i] = null;
                        ToonInfos[i] = null;
                    }
                    else
                    {
                        CreateMaterial(Pmx.MaterialList[i],
                            out m_materials[i],
                            out TexInfos[i],
                            out SphInfos[i],
                            out ToonInfos[i]);
                        offset += count;
                    }
                }
            }
            else
            {
                CreateMaterial(Pmx.MaterialList[index],
                    out m_materials[index],
                    out TexInfos[index],
                    out SphInfos[index],
                    out ToonInfos[index]);
            }
            // Re-checks the screen texture flags, because a rebuilt material may have gained or
            // lost the screen.bmp texture.
            InitializeScreenTexture();
        }
        /// <summary>
        /// テクスチャ情報からToonシェーダの色情報を取得
        /// </summary>
        /// <param name="tex">トゥーンシェーダ</param>
        /// <returns>最下端の色</returns>
        public static Vector4 GetToonColor(Texture tex)
        {
            // Samples one pixel from the toon texture and returns white when that is impossible: a
            // texture shorter than 2 rows, or any exception from the lock or read.
            Surface surface = null;
            Vector4 ret = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
            try
            {
                surface = tex.GetSurfaceLevel(0);
                if (surface.Description.Height < 2) { return ret; }
                // Reads column 0 of the second-to-last row, a 1x1 rectangle.
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
                    0, surface.Description.Height - 2, 1, 1);
                int[] arr = tex.LockRectangle(0, rect, LockFlags.NoDirtyUpdate).Data.ReadRange<int>(1);
                if (arr.Length != 0)
                {
                    System.Drawing.Color col = System.Drawing.Color.FromArgb(arr[0]);
                    // The ARGB channels are scaled from 0..255 to 0..1. For example, 0xFF808080
                    // gives about (0.502, 0.502, 0.502, 1.0).
                    ret = new Vector4(col.R, col.G, col.B, col.A) / 255.0f;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The unlock and surface disposal run on every path, including the early return
                // for short textures.
                tex.UnlockRectangle(0);
                if (surface != null)
                {
                    surface.Dispose();
                    surface = null;
                }
            }

            return ret;
        }
        /// <summary>
        /// テクスチャのパスを取得
        /// </summary>
        /// <param name="texFile">テクスチャファイル名</param>
        /// <param name="folderPath">フォルダパス</param>
        /// <returns>テクスチャへのパス</returns>
        private string GetTexturePath(string texFile, string folderPath)
        {
            // A rooted name is used as is, a relative one is joined to the folder with a
            // backslash, and with no folder the name stays as given. For example, tex\a.png under
            // C:\m becomes C:\m\tex\a.png.
            string texpath = "";
            if (System.IO.Path.IsPathRooted(texFile))
            {
                texpath = texFile;
            }
            else if (folderPath != "")
            {
                texpath = folderPath + "\\" + texFile;
            }
            else { texpath = texFile; }
            return texpath;
        }
        /// <summary>
        /// 色の配置方法の変更
        /// </summary>
        /// <param name="colorType">色の配置方法</param>
        public virtual void ChangeMaterialColorType(MaterialColorType colorType)
        {
            // Only the Direct3D materials change. The PMX data is read but not modified, and
            // rebuilding a material through UpdateModel restores its converted colours.
            if (Pmx == null) { return; }
            // The loops index Pmx.MaterialList with the Direct3D material count, so both lists
            // must have the same length.
            int count = m_materials.Length;
            switch (colorType)
            {
                case MaterialColorType.Toon:
                    for (int i = 0; i < count; i++)
                    {
                        PmxMaterial mate = Pmx.MaterialList[i];
                        // Toon mode averages diffuse and ambient into the new diffuse and keeps
                        // the diffuse alpha. For example, diffuse red 0.8 and ambient red 0.4 give
                        // diffuse red 0.6.
                        Color4 diffuse = new Color4(
                            mate.Diffuse.Alpha,
                            (mate.Diffuse.Red + mate.Ambient.Red) * 0.5f,
                            (mate.Diffuse.Green + mate.Ambient.Green) * 0.5f,
                            (mate.Diffuse.Blue + mate.Ambient.Blue) * 0.5f);
                        const float
                            offset = 0.75f;
                        // Ambient becomes 0.75 times the averaged diffuse, so red 0.6 above
                        // becomes 0.45. The three-argument constructor leaves alpha at its
                        // default.
                        Color4 ambient = new Color4(
                            diffuse.Red * offset,
                            diffuse.Green * offset,
                            diffuse.Blue * offset);
                        m_materials[i].Diffuse = diffuse;
                        m_materials[i].Ambient = ambient;
                    }
                    break;
                case MaterialColorType.Shade:
                    for (int i = 0; i < count; i++)
                    {
                        PmxMaterial mate = Pmx.MaterialList[i];
                        // Shade mode copies the PMX colours back unchanged and turns FlatLighting
                        // off.
                        m_materials[i].Diffuse = mate.Diffuse;
                        m_materials[i].Ambient = new Color4(mate.Ambient);
                        FlatLighting = false;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 描画時の MaterialDrawMode == Point 用設定
        /// </summary>
        /// <param name="d">Direct3Dデバイス本体</param>
        /// <param name="mx">マテリアルインデックス</param>
        public void SetPointSize(Device d, int mx)
        {
            // An out-of-range index, such as the -1 Draw passes in non-material mode, resets the
            // point size to 1. For an in-range material that is not a point list, the render state
            // is left as it was.
            if (!PrimitiveTypes.InRange(mx))
            {
                d.SetRenderState(RenderState.PointSize, 1);
                return;
            }
            if (PrimitiveTypes[mx] == PrimitiveType.PointList)
            {
                // Point materials reuse their PMX edge size as the point size in pixels.
                d.SetRenderState(RenderState.PointSize, Pmx.MaterialList[mx].EdgeSize);
            }
        }
        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベントデータ</param>
        public virtual void Draw(object sender, SDXLib.D3DManager.RenderEventArgs e)
        {
            // Handler that InitializeState subscribes to the manager's Draw event when reg is
            // true.
            Draw();
        }
        /// <summary>
        /// 描画
        /// </summary>
        public virtual void Draw()
        {
            // Nothing is drawn until InitializePMX has run, or while the model is disabled.
            if ((Pmx == null) ||
                (!Enable)) { return; }
            if (DrawBegin != null) { DrawBegin(this, EventArgs.Empty); }
            // Any exception in this block ends the draw silently. The steps after it are then
            // skipped, including restoring the cull mode and world transform and raising DrawEnd.
            try
            {
                //Direct3Dデバイス本体
                Device device = m_manager.Direct3DDevice;
                device.SetRenderState(RenderState.NormalizeNormals, true);

                //変換行列設定
                m_oldWorld = device.GetTransform(TransformState.World);
                SlimDX.Matrix world = WorldMatrix;
                // When FixedWorldTransform is false, the model's own transform is applied first
                // and then the caller's existing world transform, for example a parent placement.
                if (!FixedWorldTransform) { world *= m_oldWorld; }
                device.SetTransform(TransformState.World, world);

                //座標と色群から描画を行う
                device.SetStreamSource(0, m_vb, 0, SDXLib.CustomVertex.PositionNormalTextured.StrideSize);
                device.VertexFormat = SDXLib.CustomVertex.PositionNormalTextured.Format;
                int vsize = Pmx.VertexList.Count;

                //カリング
                Cull cull = m_manager.Direct3DDevice.GetRenderState<Cull>(RenderState.CullMode);

                int mc = m_materials.Length;
                for (int i = 0; i < mc; i++)
                {
                    // Materials without faces have no index buffer and are skipped. So are parts
                    // switched off through EnableParts.
                    if (m_ibs[i] == null) { continue; }
                    if (!EnableParts[i]) { continue; }

                    device.Indices = m_ibs[i];
                    // Non-material mode draws every enabled part in the flat colour, including
                    // transparent ones. It skips texture setup and culling changes, and point
                    // lists get point size 1.
                    if (IsNonMaterialDraw)
                    {
                        device.Material = GetNonMaterial();
                        if (PrimitiveTypes[i] == PrimitiveType.PointList)
                        {
                            SetPointSize(device, -1);
                        }
                    }
                    else
                    {
                        // In normal mode, a material with zero or negative diffuse alpha is
                        // skipped entirely.
                        if (m_materials[i].Diffuse.Alpha <= 0.0f) { continue; }
                        //テクスチャ設定
                        if (m_screenTexFlags[i] && ScreenTexture.Enable)
                        {
                            device.SetTexture(0, ScreenTexture.ScreenTexture);
                        }
                        else if (TexInfos[i] != null && TexInfos[i].Texture != null)
                        {
                            device.SetTexture(0, TexInfos[i].Texture);
                        }
                        else { device.SetTexture(0, null); }
                        //マテリアル設定
                        device.Material = m_materials[i];
                        //面の裏表設定
                        if (IsShadeCulling)
                        {
                            if (Pmx.MaterialList[i].GetFlag(PmxMaterial.MaterialFlags.Shadow))
                            {
                                device.SetRenderState(RenderState.CullMode, Cull.None);
                            }
                            else
                            {
                                device.SetRenderState(RenderState.CullMode, Cull.Counterclockwise);
                            }
                        }
                        SetPointSize(device, i);
                    }
                    // Each buffer's indices refer to the whole vertex buffer, so the base vertex
                    // is 0 and the vertex range spans all vertices.
                    device.DrawIndexedPrimitives(PrimitiveTypes[i],
                        0, 0, vsize, 0, IndexBufferSize[i]);
                }

                //カリング
                m_manager.Direct3DDevice.SetRenderState(RenderState.CullMode, cull);

                //初期化処理
                device.SetTransform(TransformState.World, m_oldWorld);
                if (DrawEnd != null) { DrawEnd(this, EventArgs.Empty); }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region PMXデータ破棄
        /// <summary>
        /// 破棄処理
        /// </summary>
        public virtual void Dispose()
        {
            // Errors during cleanup are swallowed so Dispose never throws. The shared texture
            // manager belongs to m_manager and is not disposed here.
            try
            {
                DisposeBuffer();
                if (m_texManager != null)
                {
                    m_texManager.Dispose();
                    m_texManager = null;
                }
                ScreenTexture.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Frees the vertex buffer and every index buffer, leaving m_vb and m_ibs null until the
        /// buffers are rebuilt.
        /// </summary>
        public void DisposeBuffer()
        {
            Release_VertexBuffer();
            Release_IndexBuffer();
        }
        /// <summary>
        /// 座標バッファ破棄
        /// </summary>
        void Release_VertexBuffer()
        {
            // The field is set to null after disposal, so calling this twice is harmless.
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }
        }
        /// <summary>
        /// 面バッファ破棄
        /// </summary>
        void Release_IndexBuffer()
        {
            if (m_ibs != null)
            {
                int c = m_ibs.Length;
                for (int i = 0; i < c; i++)
                {
                    if (m_ibs[i] != null)
                    {
                        m_ibs[i].Dispose();
                        m_ibs[i] = null;
                    }
                }
                // Nulling the array, not just its entries, makes the next Release_IndexBuffer a
                // no-op until buffers are built again.
                m_ibs = null;
            }
        }
        #endregion

        #region 各種フラグの列挙
        /// <summary>
        /// マテリアル色の適用方法
        /// </summary>
        public enum MaterialColorType
        {
            /// <summary>
            /// Diffuseとアンビエントを近づける
            /// </summary>
            Toon,
            /// <summary>
            /// 通常の色割り当て
            /// </summary>
            Shade,

            // Other names callers use: the plain (diffuse / texture) colours and the ambient-mixed
            // ones.
            Diffuse = Shade,
            /// <summary>
            /// Aliases share the numeric value of Shade or Toon, so a switch cannot have separate
            /// cases for them. ChangeMaterialColorType treats Texture and Diffuse exactly like
            /// Shade, and Ambient like Toon.
            /// </summary>
            Texture = Shade,
            Ambient = Toon,
        }
        /// <summary>
        /// 更新対象
        /// </summary>
        public enum UpdateType
        {
            /// <summary>
            /// 全て
            /// </summary>
            All,
            /// <summary>
            /// 座標
            /// </summary>
            Vertex,
            /// <summary>
            /// 面
            /// </summary>
            Face,
            /// <summary>
            /// マテリアル
            /// </summary>
            Material,
            /// <summary>
            /// Every material, whatever the index.
            /// </summary>
            MaterialAll,
            /// <summary>
            /// Used after a material colour changed for the next drawn frame; rebuilds every
            /// material like MaterialAll.
            /// </summary>
            Frame,
        }
        #endregion
    }

    #region スクリーンテクスチャ
    /// <summary>
    /// Owns one render buffer whose texture stands in for screen.bmp materials. It registers the
    /// buffer with the device manager's RestoreManager, and DrawScreen copies a rendered surface
    /// into it.
    /// </summary>
    internal class ScreenTextureManager : IDisposable
    {
        /// <summary>
        /// PmxModel sets this together with creating or releasing the buffer. DrawScreen does
        /// nothing while it is false.
        /// </summary>
        public bool Enable { get; set; }
        public D3DManager Manager { get; private set; }
        public Texture ScreenTexture
        {
            get
            {
                // Null when no buffer exists, which Draw guards against by checking Enable as
                // well.
                if (ScreenBuffer != null) { return ScreenBuffer.TargetTex; }
                return null;
            }
        }
        public RenderBuffer ScreenBuffer { get; private set; }
        System.Drawing.Size m_texSize;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">デバイス管理クラス</param>
        public ScreenTextureManager(D3DManager manager)
        {
            Manager = manager;
            ScreenBuffer = null;
            Enable = false;
        }
        /// <summary>
        /// バッファ解放
        /// </summary>
        public void ReleaseBuffer()
        {
            if (ScreenBuffer != null)
            {
                // The buffer is unregistered from RestoreManager before disposal, so it is no
                // longer listed there once disposed.
                Manager.RestoreManager.RemoveRenderBuffer(ScreenBuffer);
                ScreenBuffer.Dispose();
                ScreenBuffer = null;
            }
        }
        /// <summary>
        /// スクリーンテクスチャか
        /// </summary>
        /// <param name="tex">テクスチャファイル名</param>
        /// <returns>スクリーンテクスチャ名かどうか</returns>
        public static bool IsScreenTexture(string tex)
        {
            // The match is case-insensitive on the whole name, so Screen.BMP matches but a name
            // with a folder in front does not. tex must not be null.
            return tex.ToLower() == "screen.bmp";
        }
        /// <summary>
        /// 必要か
        /// </summary>
        /// <param name="arr">モデル群</param>
        /// <returns>スクリーンテクスチャが必要か</returns>
        public bool IsRequire(params PmxS[] arr)
        {
            // Returns true as soon as any material of any given model uses the screen texture.
            // With no models it returns false.
            foreach (var a in arr)
            {
                foreach (var m in a.MaterialList)
                {
                    if (IsScreenTexture(m.Tex)) { return true; }
                }
            }
            return false;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
        public void Initialize(int w = 512, int h = 512)
        {
            // Any existing buffer is released first, so calling Initialize again replaces the
            // buffer instead of leaking it.
            ReleaseBuffer();
            m_texSize = new System.Drawing.Size(w, h);
            ScreenBuffer = new RenderBuffer(Manager.Direct3DDevice, m_texSize);
            // Registering with RestoreManager hands the buffer to the manager's restore handling,
            // for example around device resets.
            Manager.RestoreManager.AppendRenderBuffer(ScreenBuffer, null);
        }
        /// <summary>
        /// 画面描画の内容を転送
        /// </summary>
        /// <param name="target">転送元</param>
        public void DrawScreen(Surface target)
        {
            if (!Enable || ScreenBuffer == null) { return; }
            // When the source size differs from the buffer, for example after a window resize, the
            // buffer is recreated at the source size before the copy.
            if (target.Description.Width != m_texSize.Width ||
                target.Description.Height != m_texSize.Height)
            {
                Initialize(target.Description.Width, target.Description.Height);
            }
            // StretchRectangle with no filtering copies the surface into the render target. The
            // sizes now match, so no scaling takes place.
            Manager.Direct3DDevice.StretchRectangle(target, ScreenBuffer.Target,
                TextureFilter.None);
        }
        /// <summary>
        /// 解放
        /// </summary>
        public void Dispose() { ReleaseBuffer(); }
    }
    #endregion
}
