/*
 * Client-side handle for a model shown in the host's view, identified by an ID the host assigns.
 * Every operation is a command sent through the plugin connector, via Connect or
 * PmxLib.CP.ConnectArr, as a command number followed by the ID and any arguments. Vectors,
 * quaternions and matrices are cast to SlimDX types and sent as byte arrays. Generate uploads a
 * serialized PMX model and wraps the returned ID. Release tells the host to free the model and
 * clears ID and Connector, after which the Enable guard makes every other member return null,
 * false or -1 without contacting the host.
 */
namespace PXCPlugin.UIModel
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Linq;

    using PEPlugin;
    using Pmx = PEPlugin.Pmx;
    using SDX = PEPlugin.SDX;
    using PXCPlugin.Event;

    /// <summary>
    /// PXUIModel
    /// </summary>
    internal class PXUIModel : IPXUIModel
    {
        /// <summary>
        /// Connector
        /// </summary>
        public IPXCPluginConnector Connector { get; private set; }

        /// <summary>
        /// PXUIModelID
        /// </summary>
        public uint ID { get; private set; }

        /// <summary>
        /// Set by CreateEventListener and read by Release and ReleaseEventListener. It stays null
        /// until a listener has been created.
        /// </summary>
        public PXEventConnector EventConnector { get; private set; }

        /// <summary>
        /// ID && Connectorが有効性を判断
        /// </summary>
        private bool Enable
        {
            // This becomes false after Release, which zeroes ID and clears Connector. The
            // constructor rejects both of those values, so an instance is enabled from
            // construction until it is released.
            get { return this.ID != 0 && this.Connector != null; }
        }

        #region 生成と解放
        /// <summary>
        /// 新しいオブジェクトを作成
        /// </summary>
        /// <param name="c"></param>
        /// <param name="pmx"></param>
        /// <param name="name"></param>
        /// <param name="m">描画位置情報</param>
        /// <param name="visible">成功した場合の表示状態</param>
        /// <param name="transform">変形処理を行う</param>
        /// <returns>失敗した場合はnullを返す</returns>
        public static IPXUIModel Generate(IPXCPluginConnector c, Pmx.IPXPmx pmx, string name, SDX.M m = null, bool visible = false, bool transform = false)
        {
            // The whole model is serialized into memory and sent as one byte array, together with
            // its file path and the given name.
            using (MemoryStream ms = new MemoryStream())
            {
                pmx.ToStream(ms);
                ms.Flush();
                // A null m is replaced by a default-constructed SDX.M before it is converted to
                // bytes. The host's reply is cast to uint. A zero ID makes the constructor throw,
                // so a failed creation shows up as an exception from Generate.
                uint id = (uint)PmxLib.CP.ConnectArr(c, 1250, ms.ToArray(), pmx.FilePath, name, 
                    PmxLib.BitConverterAp.GetBytes((SlimDX.Matrix)(m == null ? new SDX.M() : m)).ToArray(),
                    visible, transform);
                return new PXUIModel(c, id);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="c"></param>
        /// <param name="id"></param>
        public PXUIModel(IPXCPluginConnector c, uint id)
        {
            // These checks set up the Enable invariant: every constructed instance starts with a
            // non-zero ID and a connector.
            if (id == 0 || c == null)
            {
                throw new Exception("");
            }
            this.Connector = c;
            this.ID = id;
            // No listener is linked yet; CreateEventListener sets this.
            this.EventConnector = null;
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        public void Release()
        {
            // The listener is detached first, while the ID is still valid, and only then is the
            // host told to free the model.
            if (this.EventConnector != null)
            {
                this.EventConnector.RemoveUIModelListener(this);
            }
            // Unlike the other members, Release does not check Enable. It reaches
            // Connector.Connect directly, so it needs an instance that has not been released
            // already.
            this.Connector.Connect(1251, this.ID);
            this.Connector = null;
            // Clearing Connector and zeroing ID turns Enable false for every later call.
            this.ID = 0;
        }

        /// <summary>
        /// 指定プラグインコネクタが解放される場合に、解放を自動化
        /// </summary>
        /// <param name="plugin"></param>
        public void SetAutoRelease(IPXCPlugin plugin)
        {
            if (!this.Enable) return;
            PmxLib.CP.ConnectArr(this.Connector, 1280, this.ID, plugin);
        }
        #endregion

        #region UIModel設定項目
        /// <summary>
        /// UIModel名
        /// </summary>
        public string Name
        {
            get
            {
                // A disabled instance returns null without querying the host.
                if (!this.Enable) return null;
                return (string)this.Connector.Connect(1257, this.ID);
            }
        }

        /// <summary>
        /// Visibleフラグ
        /// </summary>
        public bool Visible
        {
            get
            {
                // In each getter and setter pair of these settings, the write command is one below
                // the read command: here 1253 reads and 1252 writes.
                if (!this.Enable) return false;
                return (bool)this.Connector.Connect(1253, this.ID);
            }
            set
            {
                if (!this.Enable) return;
                PmxLib.CP.ConnectArr(this.Connector, 1252, this.ID, value);
            }
        }
        
        /// <summary>
        /// 描画モード
        /// </summary>
        public int DrawMode
        {
            get
            {
                // A disabled instance returns -1 without querying the host, where the boolean
                // settings return false.
                if (!this.Enable) return -1;
                return (int)this.Connector.Connect(1286, this.ID);
            }
            set
            {
                if (!this.Enable) return;
                PmxLib.CP.ConnectArr(this.Connector, 1285, this.ID, value);
            }
        }

        /// <summary>
        /// ライティング設定
        /// </summary>
        public bool Light
        {
            get
            {
                if (!this.Enable) return false;
                return (bool)this.Connector.Connect(1265, this.ID);
            }
            set
            {
                if (!this.Enable) return;
                PmxLib.CP.ConnectArr(this.Connector, 1264, this.ID, value);
            }
        }

        /// <summary>
        /// デプス設定
        /// </summary>
        public bool Depth
        {
            get
            {
                if (!this.Enable) return false;
                return (bool)this.Connector.Connect(1272, this.ID);
            }
            set
            {
                if (!this.Enable) return;
                PmxLib.CP.ConnectArr(this.Connector, 1271, this.ID, value);
            }
        }

        /// <summary>
        /// 最前面設定
        /// </summary>
        public bool TopMost
        {
            get
            {
                if (!this.Enable) return false;
                return (bool)this.Connector.Connect(1274, this.ID);
            }
            set
            {
                if (!this.Enable) return;
                PmxLib.CP.ConnectArr(this.Connector, 1273, this.ID, value);
            }
        }

        /// <summary>
        /// 画面サイズ固定
        /// </summary>
        public bool FixedDrawScale
        {
            get
            {
                if (!this.Enable) return false;
                return (bool)this.Connector.Connect(1288, this.ID);
            }
            set
            {
                if (!this.Enable) return;
                PmxLib.CP.ConnectArr(this.Connector, 1287, this.ID, value);
            }
        }
        #endregion

        #region 形状操作
        /// <summary>
        /// 位置姿勢情報を指定
        /// </summary>
        /// <param name="m"></param>
        public void SetWorld(SDX.M m)
        {
            if (!this.Enable) return;
            // The matrix is cast to SlimDX.Matrix and flattened to bytes. GetWorld reverses this
            // with BitConverterAp.ToMatrix at offset 0.
            PmxLib.CP.ConnectArr(this.Connector, 1254,
                this.ID, PmxLib.BitConverterAp.GetBytes((SlimDX.Matrix)m).ToArray());
        }

        /// <summary>
        /// 位置姿勢情報を取得
        /// </summary>
        /// <returns></returns>
        public SDX.M GetWorld()
        {
            if (!this.Enable) return null;
            // The reply is cast straight to byte[], so a reply that is not an array throws
            // InvalidCastException here. The GetTransformed methods use as instead and return
            // null.
            return (SDX.M)PmxLib.BitConverterAp.ToMatrix((byte[])this.Connector.Connect(1255, this.ID), 0);
        }

        /// <summary>
        /// 個別ボーン変形
        /// </summary>
        /// <param name="bx">ボーンインデックス</param>
        /// <param name="scale">拡大縮小情報</param>
        /// <param name="rotate">回転情報</param>
        /// <param name="translate">移動情報</param>
        public void SetBone(int bx, SDX.V3 scale, SDX.Q rotate, SDX.V3 translate)
        {
            if (!this.Enable) return;
            // Sends scale, rotation and translation in a single command. SetBoneScale,
            // SetBoneRotate and SetBoneTranslate each send one of these parts with its own command
            // number.
            PmxLib.CP.ConnectArr(this.Connector, 1256,
                this.ID, bx, 
                PmxLib.BitConverterAp.GetBytes((SlimDX.Vector3)scale).ToArray(), 
                PmxLib.BitConverterAp.GetBytes((SlimDX.Quaternion)rotate).ToArray(),
                PmxLib.BitConverterAp.GetBytes((SlimDX.Vector3)translate).ToArray());
        }

        /// <summary>
        /// 個別ボーン変形の拡大縮小情報設定
        /// </summary>
        /// <param name="bx">ボーンインデックス</param>
        /// <param name="scale">拡大縮小情報</param>
        public void SetBoneScale(int bx, SDX.V3 scale)
        {
            if (!this.Enable) return;
            PmxLib.CP.ConnectArr(this.Connector, 1282, 
                this.ID, bx, 
                PmxLib.BitConverterAp.GetBytes((SlimDX.Vector3)scale).ToArray()
                );
        }


        /// <summary>
        /// 個別ボーン変形の回転情報設定
        /// </summary>
        /// <param name="bx">ボーンインデックス</param>
        /// <param name="rotate"></param>
        public void SetBoneRotate(int bx, SDX.Q rotate)
        {
            if (!this.Enable) return;
            PmxLib.CP.ConnectArr(this.Connector, 1283, 
                this.ID, bx, 
                PmxLib.BitConverterAp.GetBytes((SlimDX.Quaternion)rotate).ToArray()
                );
        }

        /// <summary>
        /// 個別ボーン変形の移動情報設定
        /// </summary>
        /// <param name="bx">ボーンインデックス</param>
        /// <param name="translate"></param>
        public void SetBoneTranslate(int bx, SDX.V3 translate)
        {
            if (!this.Enable) return;
            PmxLib.CP.ConnectArr(this.Connector, 1284, 
                this.ID, bx, 
                PmxLib.BitConverterAp.GetBytes((SlimDX.Vector3)translate).ToArray()
                );
        }

        /// <summary>
        /// 個別ボーン変形をリセット
        /// </summary>
        public void ResetBone()
        {
            if (!this.Enable) return;
            this.Connector.Connect(1258, this.ID);
        }

        /// <summary>
        /// 個別モーフ変形
        /// </summary>
        /// <param name="mx">モーフインデックス</param>
        /// <param name="val">変形比率</param>
        public void SetMorph(int mx, float val)
        {
            if (!this.Enable) return;
            // val is passed through as a float with no range check on this side.
            PmxLib.CP.ConnectArr(this.Connector, 1259, this.ID, mx, val);
        }

        /// <summary>
        /// 個別モーフ変形をリセット
        /// </summary>
        public void ResetMorph()
        {
            if (!this.Enable) return;
            this.Connector.Connect(1260, this.ID);
        }

        /// <summary>
        /// 内部処理を更新
        /// 変形操作が完了した後でイベント登録をした場合は必ず呼び出して下さい。
        /// 更新処理を行わないと、値の取得ができません。
        /// </summary>
        public void UpdateTransform()
        {
            if (!this.Enable) return;
            this.Connector.Connect(1261, this.ID);
        }

        /// <summary>
        /// 変形後の頂点座標を取得
        /// </summary>
        /// <param name="vx">頂点インデックス</param>
        /// <returns></returns>
        public SDX.V3 GetTransformedVertexPosition(int vx)
        {
            if (!this.Enable) return null;
            // The as cast yields null for any reply that is not a byte array, and that case
            // returns null instead of throwing. A valid reply is read as a Vector3 starting at
            // offset 0.
            byte[] v = PmxLib.CP.ConnectArr(this.Connector, 1266, this.ID, vx) as byte[];
            if (v == null) return null;
            return new SDX.V3(PmxLib.BitConverterAp.ToVector3(v, 0));
        }

        /// <summary>
        /// 変形後の頂点法線を取得
        /// </summary>
        /// <param name="vx">頂点インデックス</param>
        /// <returns></returns>
        public SDX.V3 GetTransformedVertexNormal(int vx)
        {
            if (!this.Enable) return null;
            byte[] v = PmxLib.CP.ConnectArr(this.Connector, 1267, this.ID, vx) as byte[];
            if (v == null) return null;
            return new SDX.V3(PmxLib.BitConverterAp.ToVector3(v, 0));
        }

        /// <summary>
        /// 変形後のボーン座標を取得
        /// </summary>
        /// <param name="bx"></param>
        /// <returns></returns>
        public SDX.V3 GetTransformedBonePosition(int bx)
        {
            if (!this.Enable) return null;
            byte[] v = PmxLib.CP.ConnectArr(this.Connector, 1268, this.ID, bx) as byte[];
            if (v == null) return null;
            return new SDX.V3(PmxLib.BitConverterAp.ToVector3(v, 0));
        }

        /// <summary>
        /// 変形後のボーンマトリクスを取得
        /// </summary>
        /// <param name="bx"></param>
        /// <returns></returns>
        public SDX.M GetTransformedBoneMatrix(int bx)
        {
            if (!this.Enable) return null;
            // Same pattern as the position getters, except the bytes are read as a matrix at
            // offset 0.
            byte[] v = PmxLib.CP.ConnectArr(this.Connector, 1269, this.ID, bx) as byte[];
            if (v == null) return null;
            return new SDX.M(PmxLib.BitConverterAp.ToMatrix(v, 0));
        }

        /// <summary>
        /// ビルボード設定
        /// </summary>
        /// <param name="type">0:無し 1:Z軸(原点から) 2:Z軸(カメラから) 3:完全ビルボード(原点から) 4:完全ビルボード(カメラから)</param>
        public void SetBillboard(int type)
        {
            if (!this.Enable) return;
            PmxLib.CP.ConnectArr(this.Connector, 1270, 
                this.ID, type);
        }
        #endregion

        #region マテリアル設定
        /// <summary>
        /// マテリアルカラー変更
        /// </summary>
        /// <param name="mx">マテリアルインデックス</param>
        /// <param name="type">0:全体 1:ディフューズ 2:アンビエント 3:スペキュラ 4:エミッション</param>
        /// <param name="col">カラー情報</param>
        public void UpdateMaterialColor(int mx, int type, SDX.V4 col)
        {
            if (!this.Enable) return;
            // The colour is sent as a SlimDX.Vector4 byte array, and type selects which colour
            // channel it replaces.
            PmxLib.CP.ConnectArr(this.Connector, 1275, 
                this.ID, mx, type, 
                PmxLib.BitConverterAp.GetBytes((SlimDX.Vector4)col).ToArray());
        }

        /// <summary>
        /// エッジ情報変更
        /// </summary>
        /// <param name="mx"></param>
        /// <param name="edge">エッジ使用</param>
        /// <param name="size">エッジサイズ</param>
        public void UpdateMaterialEdge(int mx, bool edge, float size)
        {
            if (!this.Enable) return;
            PmxLib.CP.ConnectArr(this.Connector, 1276, 
                this.ID, mx, edge, size);
        }

        /// <summary>
        /// マテリアル表示情報を変更
        /// </summary>
        /// <param name="mx">マテリアルインデックス</param>
        /// <param name="type">0:全体 1:ディフューズテクスチャ 2:ガンマ補正 3:テクスチャ 4:スフィア 5:トゥーン 6:法線テクスチャ</param>
        /// <param name="flag">有効か無効</param>
        public void UpdateMaterialFlags(int mx, int type, bool flag)
        {
            if (!this.Enable) return;
            PmxLib.CP.ConnectArr(this.Connector, 1281, 
                this.ID ,mx, type, flag);
        }

        /// <summary>
        /// テクスチャを設定/更新
        /// </summary>
        /// <param name="mx">マテリアルインデックス</param>
        /// <param name="bmp">更新するテクスチャ&サイズ(Format32bppArgbのみ対応)</param>
        /// <param name="mipmap">mipmapレベル</param>
        public void SetBitmapTexture(int mx, Bitmap bmp, int mipmap = 1)
        {
            if (!this.Enable) return;
            // The format check runs after Enable, so a disabled instance ignores even a wrong
            // format. A null bmp throws NullReferenceException at this line.
            if (bmp.PixelFormat != PixelFormat.Format32bppArgb)
            {
                throw new Exception("PixelFormat Error.");
            }
            // The width, height and mipmap level are sent first. UpdateBitmapTexture then sends
            // the pixels, and by its own summary it only rewrites a buffer of matching size, so
            // this order is needed.
            PmxLib.CP.ConnectArr(this.Connector, 1277, 
                this.ID, mx, bmp.Width, bmp.Height, mipmap);
            this.UpdateBitmapTexture(mx, bmp);
        }

        /// <summary>
        /// バッファの書き換えのみ
        /// サイズは同じでなければならない
        /// </summary>
        /// <param name="mx"></param>
        /// <param name="bmp"></param>
        public void UpdateBitmapTexture(int mx, Bitmap bmp)
        {
            if (!this.Enable) return;
            if (bmp.PixelFormat != PixelFormat.Format32bppArgb)
            {
                throw new Exception("PixelFormat Error.");
            }
            // Four bytes per pixel in Format32bppArgb. For example, a 256 x 128 bitmap gives 256 *
            // 128 * 4 = 131072 bytes.
            int size = bmp.Width * bmp.Height * 4;
            byte[] data = new byte[size];
            BitmapData bmpdata = bmp.LockBits(
                new Rectangle(0, 0, bmp.Width, bmp.Height),
                ImageLockMode.ReadOnly,
                PixelFormat.Format32bppArgb
            );

            // A single copy from Scan0 takes size bytes in a row, treating the locked rows as
            // contiguous at width * 4 bytes each.
            Marshal.Copy(bmpdata.Scan0, data, 0, size);
            // The pixels are already in data, so the bitmap is unlocked before the host call.
            bmp.UnlockBits(bmpdata);
            PmxLib.CP.ConnectArr(this.Connector, 1278, 
                this.ID, mx, data);
        }
        #endregion
 

        /// <summary>
        /// PXUIModelイベントリスナーの作成
        /// </summary>
        /// <param name="c"></param>
        /// <param name="materials"></param>
        /// <returns></returns>
        public IPXUIModelEventListener CreateEventListener(IPXEventConnector c, params int[] materials)
        {
            // Replaces any connector stored earlier. If c is not a PXEventConnector, the cast
            // gives null and the next line throws NullReferenceException.
            this.EventConnector = c as PXEventConnector;
            return this.EventConnector.CreateUIModelListener(this, materials);
        }

        /// <summary>
        /// イベントリスナーの解放
        /// </summary>
        /// <param name="listener"></param>
        public void ReleaseEventListener(IPXUIModelEventListener listener)
        {
            // Does nothing if no listener was ever created through CreateEventListener.
            if (listener == null || this.EventConnector == null) return;
            // A listener of any other type becomes null through the as cast before it is passed
            // on.
            this.EventConnector.RemoveUIModelListener(listener as PXUIModelEventListener);
        }
        
    }
}
