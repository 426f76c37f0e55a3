/*
 * Loads and caches textures for the Direct3D9 device, and also keeps a named table of render
 * textures and a helper that draws a texture as a quad through an effect. File textures are held
 * twice: in m_pathTable, keyed by full path, for lookup, and in m_infoList for access by index.
 * The add and remove paths update both. LoadTexture resolves relative names against FolderPath,
 * returns the cached entry for a repeated path, and otherwise loads the file into the managed
 * pool. Reload re-reads entries in place, so the TextureInfo objects held by callers stay valid
 * after EnableMipmap changes. TextureCopy needs its buffers and effect set up before DrawTexture
 * can draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// 各テクスチャの管理
    /// </summary>
    class TextureManager : IDisposable
    {
        /// <summary>
        /// 管理する各テクスチャの情報
        /// </summary>
        internal class TextureInfo
        {
            public Texture Texture;
            public string Path;
        }

        /// <summary>
        /// Supplies the device through Direct3DDevice each time a texture is loaded or reloaded.
        /// </summary>
        private D3DManager m_manager;

        /// <summary>
        /// テクスチャのファイル存在フォルダ
        /// </summary>
        public string FolderPath { get; set; }


        /// <summary>
        /// 情報取得用
        /// 
        /// 情報
        /// </summary>
        private Dictionary<string, TextureInfo> m_pathTable;
        /// <summary>
        /// 列挙用
        /// 
        /// 情報
        /// </summary>
        private List<TextureInfo> m_infoList;

        /// <summary>
        /// テクスチャ読込時にミップマップを使用する場合 true.
        /// </summary>
        public bool EnableMipmap { get; set; }

        #region 初期化

        public TextureManager(D3DManager manager)
        {
            m_manager = manager;
            m_pathTable = new Dictionary<string, TextureInfo>();
            m_infoList = new List<TextureInfo>();

            // 一般的なマッピング
            EnableMipmap = false;
        }

        /// <summary>
        /// Indices follow load order; removing an entry shifts later indices down by one.
        /// </summary>
        public TextureInfo GetTextureInfo(int i)
        {
            if (m_infoList != null && 0 <= i && i < m_infoList.Count)
                return m_infoList[i];

            return null;
        }

        /// <summary>
        /// 読み込んでいるすべてのテクスチャ情報を削除
        /// </summary>
        public void Clear()
        {
            Release();
            m_pathTable.Clear();    // 情報取得用テーブルを消去
            m_infoList.Clear();     // 列挙用リストを消去
        }

        /// <summary>
        /// Disposes the textures but keeps the entries, so after Release alone both tables hold
        /// infos with a null Texture; Clear empties them afterwards.
        /// </summary>
        private void Release()
        {
            int count = m_infoList.Count;
            for (int i = 0; i < count; i++)
            {
                TextureInfo info = m_infoList[i];
                if (info.Texture != null)
                {
                    info.Texture.Dispose();     // テクスチャ情報解放
                    info.Texture = null;
                }
            }
        }
        #endregion

        #region テクスチャ読込

        /// <summary>
        /// Width and height 0 take the image's own size. With mipmap true, level count 0 asks for a
        /// full mip chain and sampler 0 gets anisotropy 2; with false, a single level is loaded
        /// with anisotropy 1. The sampler setting is device state, so it also affects later
        /// drawing.
        /// </summary>
        private static Texture LoadTextureFromFile(Device d, string path, bool mipmap)
        {
            if (mipmap)
            {
                d.SetSamplerState(0, SamplerState.MaxAnisotropy, 2);
                return Texture.FromFile(d, path, 0, 0, 0, Usage.None, Format.A8R8G8B8, Pool.Managed,
                    Filter.Default, Filter.Default, 0);
            }
            else
            {
                d.SetSamplerState(0, SamplerState.MaxAnisotropy, 1);
                return Texture.FromFile(d, path, 0, 0, 1, Usage.None, Format.A8R8G8B8, Pool.Managed,
                    Filter.Default, Filter.Default, 0);
            }
        }

        /// <summary>
        /// テクスチャの再読み込み .
        /// フォルダパス指定と、ミップマップの有無の切替に使う .
        /// </summary>
        public void Reload()
        {
            // Reload(path) changes only the Texture field of the stored info and not the
            // dictionary, so enumerating the keys stays valid.
            foreach (string path in m_pathTable.Keys)
                Reload(path);
        }
        /// <summary>
        /// テクスチャのみ再読み込み
        /// </summary>
        /// <param name="path"></param>
        public void Reload(string path)
        {
            if (m_pathTable.ContainsKey(path))
            {
                TextureInfo info = m_pathTable[path];
                if (info.Texture != null)
                {
                    info.Texture.Dispose();
                    info.Texture = null;
                }
                // The old texture is disposed before loading, so if the load throws, the entry is
                // left with a null Texture.
                info.Texture = LoadTextureFromFile(m_manager.Direct3DDevice, info.Path, EnableMipmap);
            }
        }
        /// <summary>
        /// テクスチャのみ再読み込み
        /// </summary>
        /// <param name="info"></param>
        public void Reload(TextureInfo info)
        {
            // IndexOf compares references, so only infos still held in this manager's list are
            // reloaded; a removed or foreign info is ignored.
            if (m_infoList.IndexOf(info) >= 0)
            {
                if (info.Texture != null)
                {
                    info.Texture.Dispose();
                    info.Texture = null;
                }
                info.Texture = LoadTextureFromFile(m_manager.Direct3DDevice, info.Path, EnableMipmap);
            }
        }

        /// <summary>
        /// テクスチャの読み込み
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public TextureInfo LoadTexture(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;

            // Example: with FolderPath "m" and path "a.png", the key becomes "m\a.png". The same
            // file spelled another way gets a separate entry, because the dictionary compares
            // strings exactly.
            if (Path.IsPathRooted(path) == false)
                path = FolderPath + "\\" + path; // 相対パスならフォルダパスを付加する

            // The cache is checked before File.Exists, so a loaded entry is still returned after
            // its file has been deleted.
            if (m_pathTable.ContainsKey(path)) // 同じテクスチャパスを登録しているなら、登録済みの情報を返す
                return m_pathTable[path];
            if (File.Exists(path) == false)
                return null;

            Texture tex = LoadTextureFromFile(m_manager.Direct3DDevice, path, EnableMipmap);
            if (tex == null)
                return null;

            TextureInfo info = new TextureInfo();
            info.Path = path;
            info.Texture = tex;

            m_pathTable.Add(path, info);
            m_infoList.Add(info);

            return info;
        }
        public void Remove(TextureInfo info)
        {
            // Looks the path up in the table, disposes the passed info's texture, and removes from
            // the list whichever info the table holds for that path.
            if (m_pathTable.ContainsKey(info.Path))
            {
                if (info.Texture != null)
                {
                    info.Texture.Dispose();
                    info.Texture = null;
                }
                m_infoList.Remove(m_pathTable[info.Path]);
                m_pathTable.Remove(info.Path);
            }
        }
        /// <summary>
        /// Texture しかわからないものを参照したい場合、こちらのメソッドで消す
        /// </summary>
        /// <param name="tex"></param>
        public void Remove(Texture tex)
        {
            // Linear search by reference that acts only on the first info holding tex.
            if (tex == null)
                return;
            int count = m_infoList.Count;
            for (int i = 0; i < count; i++)
            {
                if (m_infoList[i].Texture == tex)
                {
                    string path = m_infoList[i].Path;
                    m_infoList.RemoveAt(i);
                    if (m_pathTable.ContainsKey(path) == false)
                        break;

                    if (tex != null)
                    {
                        tex.Dispose();
                        tex = null;
                    }
                    m_pathTable.Remove(path);
                    return;
                }
            }
        }
        #endregion

        #region テクスチャ作成

        // テクスチャ作成
        public static Texture CreateFromBitmap(Device d, Bitmap bmp)
        {
            Texture ret = null;
            using (MemoryStream stream = new MemoryStream())
            {
                // Round-trips the bitmap through an in-memory BMP so Texture.FromMemory can decode
                // it, at the bitmap's width and height, with one level and no filtering.
                bmp.Save(stream, ImageFormat.Bmp);
                ret = Texture.FromMemory(d, stream.ToArray(), bmp.Width, bmp.Height, 1,
                    Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.None, Filter.None, 0);
            }
            return ret;
        }
        #endregion

        #region Management Render Textures (MR_)

        /// <summary>
        /// Created lazily by InitRegTexTable and set back to null by MR_Clear. Every MR_ method
        /// that reads it either goes through MR_Contains first or checks it for null.
        /// </summary>
        private Dictionary<string, Texture> m_regTexTable;

        private void InitRegTexTable()
        {
            if (m_regTexTable == null)
                m_regTexTable = new Dictionary<string, Texture>();
        }
        public bool MR_Contains(string name)
        {
            InitRegTexTable();
            return (m_regTexTable.ContainsKey(name));
        }
        /// <summary>
        /// The table later disposes tex in MR_Release or MR_Clear. With swap true, an existing
        /// texture under the name is disposed and replaced; otherwise the call returns false and
        /// leaves the table unchanged.
        /// </summary>
        public bool MR_Register(string name, Texture tex, bool swap = false)
        {
            if (MR_Contains(name))
            {
                if (swap)
                    MR_Release(name);
                else
                    return false;
            }
            m_regTexTable.Add(name, tex);
            return true;
        }
        public bool MR_Release(string name)
        {
            if (MR_Contains(name))
            {
                Texture tmp = m_regTexTable[name];
                if (tmp != null)
                    tmp.Dispose();
                m_regTexTable.Remove(name);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the stored texture itself, which the table still disposes later; returns null
        /// for an unknown name.
        /// </summary>
        public Texture MR_LoadTexture(string name)
        {
            if (MR_Contains(name))
                return m_regTexTable[name];
            return null;
        }
        public void MR_Clear()
        {
            if (m_regTexTable == null)
                return;
            foreach (string key in m_regTexTable.Keys)
            {
                Texture tmp = m_regTexTable[key];
                if (tmp != null)
                    tmp.Dispose();
            }
            m_regTexTable.Clear();
            m_regTexTable = null;
        }
        /// <summary>
        /// Reverse lookup by reference; the first matching name is returned, or null if there is
        /// none or the table was never created.
        /// </summary>
        public string MR_FindName(Texture tex)
        {
            if (m_regTexTable == null)
                return null;
            foreach (string key in m_regTexTable.Keys)
                if (m_regTexTable[key] == tex)
                    return key;
            return null;
        }

        #endregion

        /// <summary>
        /// Releases the file textures first, then the render-texture table.
        /// </summary>
        public void Dispose()
        {
            Clear();
            MR_Clear();
        }
    }

    /// <summary>
    /// テクスチャコピー用
    /// </summary>
    class TextureCopy : IDisposable
    {
        // 基本情報
        public VertexBuffer VB;
        public IndexBuffer IB;

        /// <summary>
        /// Four vertices and two triangles make up the single quad built in InitializeBuffer.
        /// </summary>
        public const int VertexCount = 4;
        public const int FaceCount = 2;

        public SlimDX.Direct3D9.Effect CopyEffect;
        // ハンドル
        private EffectHandle m_viewortHandle;
        private EffectHandle m_srcTexHandle;
        private EffectHandle m_tecHandle;

        #region エフェクト読込

        public void LoadEffect(Device d, byte[] data)
        {
            if (CopyEffect != null)
            {
                CopyEffect.Dispose();
                CopyEffect = null;
            }

            // Validation is skipped at compile time. The previous effect has already been
            // disposed, so if ef is null, CopyEffect stays null and SetBuffer and DrawTexture do
            // nothing.
            SlimDX.Direct3D9.Effect ef = SlimDX.Direct3D9.Effect.FromMemory(d, data, ShaderFlags.SkipValidation);
            if (ef == null)
                return;

            // ハンドルを保持しておき、毎フレーム名前で参照しなくて済むようにする
            m_viewortHandle     = ef.GetParameter(null, "ViewportSize");
            m_srcTexHandle      = ef.GetParameter(null, "SrcTex");
            m_tecHandle         = ef.GetTechnique("TexCopy");

            CopyEffect = ef;
        }
        #endregion

        /// <summary>
        /// With init or efLoad false, InitializeBuffer or LoadEffect must be called before drawing;
        /// DrawTexture returns early while no effect is loaded.
        /// </summary>
        public TextureCopy(Device d, bool init = true, bool efLoad = true)
        {
            if (init)
                InitializeBuffer(d);
            if (efLoad)
                LoadEffect(d, PmxEditorLib.Properties.Resources.texCopy2);
        }

        #region バッファ初期化

        /// <summary>
        /// バッファー初期化
        /// </summary>
        /// <param name="d"></param>
        public void InitializeBuffer(Device d)
        {
            ReleaseBuffer();

            // 頂点作成
            CustomVertex.PositionTextured[] vert = new CustomVertex.PositionTextured[VertexCount];

            // Positions span -1..1; the corner (-1, 1) maps to UV (0, 0) and (1, -1) to UV (1, 1),
            // so the top of the image lies at +y.
            vert[0] = new CustomVertex.PositionTextured(-1, 1, 0, 0, 0);
            vert[1] = new CustomVertex.PositionTextured(1, 1, 0, 1, 0);
            vert[2] = new CustomVertex.PositionTextured(-1, -1, 0, 0, 1);
            vert[3] = new CustomVertex.PositionTextured(1, -1, 0, 1, 1);

            VB = new VertexBuffer(d, CustomVertex.PositionTextured.StrideSize * vert.Length,
                Usage.None, CustomVertex.PositionTextured.Format, Pool.Managed);
            BufferProc.SetVertexData(VB, vert);

            // インデックス作成
            short[] idx = new short[]
            {
                0, 1, 2, 1, 3, 2
            };
            // Indices 0,1,2 and 1,3,2 split the quad into two triangles with the same winding;
            // true selects 16-bit indices to match the short array.
            IB = new IndexBuffer(d, sizeof(short) * idx.Length, Usage.None, Pool.Managed, true);
            BufferProc.SetIndexData(IB, idx);
        }

        public void ReleaseBuffer()
        {
            if (VB != null)
            {
                VB.Dispose();
                VB = null;
            }
            if (IB != null)
            {
                IB.Dispose();
                IB = null;
            }
        }
        #endregion

        public void SetBuffer()
        {
            if (CopyEffect == null)
                return;
            // The device is taken from the effect, so nothing is bound until LoadEffect has
            // succeeded.
            Device d = CopyEffect.Device;

            d.SetStreamSource(0, VB, 0, CustomVertex.PositionTextured.StrideSize);
            d.VertexFormat = CustomVertex.PositionTextured.Format;
            d.Indices = IB;
        }

        // テクスチャの描画
        public void DrawTexture(Texture tex)
        {
            if (CopyEffect == null)
                return;

            Device d = CopyEffect.Device;
            SlimDX.Direct3D9.Effect ef = CopyEffect;

            // Exceptions from setup or drawing are caught and ignored, and the finally block still
            // calls EndPass and End.
            try
            {
                ef.SetTexture(m_srcTexHandle, tex);
                // Sends the current viewport size in pixels to the effect's ViewportSize
                // parameter; a 640×480 viewport gives (640, 480).
                ef.SetValue(m_viewortHandle, new SlimDX.Vector2(d.Viewport.Width, d.Viewport.Height));

                d.SetStreamSource(0, VB, 0, CustomVertex.PositionTextured.StrideSize);
                d.VertexFormat = CustomVertex.PositionTextured.Format;
                d.Indices = IB;

                ef.Technique = m_tecHandle;
                ef.Begin(FX.None);

                ef.BeginPass(0);
                {
                    // Draws FaceCount = 2 triangles over VertexCount = 4 vertices from index 0,
                    // covering the whole quad.
                    d.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, VertexCount, 0, FaceCount);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ef.EndPass();
                ef.End();
            }
        }

        public void Dispose()
        {
            // Frees the effect and then the vertex and index buffers, nulling each so that a
            // second call does nothing.
            if (CopyEffect != null)
            {
                CopyEffect.Dispose();
                CopyEffect = null;
            }
            ReleaseBuffer();
        }
    }
}
