/*
 * Wraps the host connection as two typed proxies. In both, each member turns into a single
 * Connector.Connect call with a PROT_ command, and the reply is cast to the expected type.
 * PXSystemControl counts, finds, describes and runs PE and PXC plugins, and it sets and reads
 * key-based data shared between plugins. PXViewControl reads and writes camera, cursor, axis and
 * visibility state. Vectors and matrices cross the boundary as byte arrays, encoded and decoded
 * with BitConverterAp. Neither class keeps any state besides the connector, so every read asks the
 * host again.
 */
using System;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.Drawing;

using System.Runtime.Remoting.Lifetime;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;

using PmxLib;

using PXCPlugin.UIModel;

namespace PXCPlugin
{
    internal class PXSystemControl : IPXSystemControl
    {
        public IPXCPluginConnector Connector { get; private set; }

        public PXSystemControl(IPXCPluginConnector c)
        {
            Connector = c;
        }

        #region Access Implement

        /// <summary>
        /// Fetched from the host on every access; nothing is cached.
        /// </summary>
        public int PEPluginCount { get { return (int)Connector.Connect((int)port.CL_PXCMDARG.PROT_PEPluginCount, null); } }
        /// <summary>
        /// The search text and the contains flag are packed by CP.ConnectArr, and the reply is cast
        /// straight to int[].
        /// </summary>
        public int[] FindPEPlugins(string menuText, bool contains = true)
        {
            return (int[])PmxLib.CP.ConnectArr(
                Connector,
                (int)port.CL_PXCMDARG.PROT_FindPEPlugins, //FindPEPluginsはこっち（リストの順序と合わせるため）
                menuText, contains);
        }

        /// <summary>
        /// Fields are read by fixed position 0 to 5, so a shorter array throws; any element that is
        /// not a string becomes null through the as cast.
        /// </summary>
        private PXPluginInfo data_info(object[] data)
        {
            PXPluginInfo info = new PXPluginInfo();
            info.Name = data[0] as string;
            info.MenuText = data[1] as string;
            info.Version = data[2] as string;
            info.Description = data[3] as string;
            info.AssemblyPath = data[4] as string;
            info.ClassName = data[5] as string;

            return info;
        }

        public PXPluginInfo GetPEPluginInfo(int n)
        {
            // The reply must be an object[]; anything else makes the cast throw before data_info
            // runs.
            object[] data = (object[])Connector.Connect((int)port.CL_PXCMDARG.PROT_GetPEPluginInfo, n);
            return data_info(data);
        }

        public void RunPEPlugin(int n)
        {
            // The call returns nothing back to the caller.
            Connector.Connect((int)port.CL_PXCMDARG.PROT_RunPEPlugin, n);
        }

        public int CPluginCount { get { return (int)Connector.Connect((int)port.CL_PXCMDARG.PROT_CPluginCount, null); } }
        public int[] FindCPlugins(string menuText, bool contains = true)
        {
            return (int[])PmxLib.CP.ConnectArr(
                Connector,
                (int)port.CL_PXCMDARG.PROT_FindPXCPlugins, //FindCPluginsはこっち
                menuText, contains);
        }

        public PXPluginInfo GetCPluginInfo(int n)
        {
            object[] data = (object[])Connector.Connect((int)port.CL_PXCMDARG.PROT_GetPXCPluginInfo, n);
            return data_info(data);
        }

        public PXPluginInfo GetCPluginInfo(IPXCPlugin plugin)
        {
            // The plugin object itself is sent, so the host looks it up by instance rather than by
            // index.
            object[] data = (object[])Connector.Connect((int)port.CL_PXCMDARG.PROT_GetTargetPluginInfo, plugin);
            return data_info(data);
        }

        public void RunCPlugin(int n)
        {
            Connector.Connect((int)port.CL_PXCMDARG.PROT_RunPXCPlugin, n);
        }
        #endregion

        #region Data Share Implement
        /// <summary>
        /// PXC,PEプラグイン間でデータを共有
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="data">Int32値</param>
        /// <returns>設定成功可否</returns>
        public bool SetShareData(string key, Int32 data)
        {
            // Key and value travel as one two-element array; the host's reply is unboxed to bool.
            return (bool)Connector.Connect((int)port.CL_PXCMDARG.PROT_SetShareData, new object[] { key, data });
        }

        /// <summary>
        /// PXC,PEプラグイン間でデータを共有
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="data">テキスト文字列</param>
        /// <returns>設定成功可否</returns>
        public bool SetShareData(string key, string data)
        {
            return (bool)Connector.Connect((int)port.CL_PXCMDARG.PROT_SetShareDataString,
                new object[] { key, data });
        }

        /// <summary>
        /// PXC,PEプラグイン間でデータを共有
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="data">バイト列データ、参照渡し(シリアライズはcmdarg分のみです)</param>
        /// <returns>設定成功可否</returns>
        public bool SetShareData(string key, byte[] data)
        {
            return (bool)Connector.Connect((int)port.CL_PXCMDARG.PROT_SetShareDataBuffer,
                new object[] { key, data });
        }

        /// <summary>
        /// PXC,PEプラグイン間で共有しているデータを取得
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="clear">取得したら消去</param>
        /// <returns>データ、なければnull</returns>
        public Int32? GetShareValue(string key, bool clear = false)
        {
            // A null reply means no value is stored under the key; any other reply must be a boxed
            // Int32.
            object o = Connector.Connect((int)port.CL_PXCMDARG.PROT_GetShareDataValue, new object[] { key, clear });
            if (o == null)
                return null;
            else
                return (Int32)o;
        }

        /// <summary>
        /// PXC,PEプラグイン間で共有しているデータを取得
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="clear">取得したら消去</param>
        /// <returns>データ、なければnull</returns>
        public string GetShareText(string key, bool clear = false)
        {
            object o = Connector.Connect((int)port.CL_PXCMDARG.PROT_GetShareDataString, new object[] { key, clear });
            string ret = null;
            if (o != null)
            {
                // ToString turns any non-null reply into text, even one that is not a string.
                ret = o.ToString();
            }
            return ret;
        }

        /// <summary>
        /// PXC,PEプラグイン間で共有しているデータを取得
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="clear">取得したら消去</param>
        /// <returns>データ、なければnull</returns>
        public byte[] GetShareBuffer(string key, bool clear = false)
        {
            object o = Connector.Connect((int)port.CL_PXCMDARG.PROT_GetShareDataBuffer, new object[] { key, clear });
            // The clone gives the caller its own copy of the bytes.
            byte[] b = o as byte[];
            if (o != null)
            {
                b = (byte[])b.Clone();
            }
            return b;
        }

        /// <summary>
        /// PXC,PEプラグイン間で共有しているデータを削除
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>成功失敗</returns>
        public bool RemoveShareData(string key)
        {
            // Unlike the setters, the key is sent on its own, not wrapped in an array.
            return (bool)Connector.Connect((int)port.CL_PXCMDARG.PROT_RemoveShareData, key);
        }

        #endregion

    }

    internal class PXViewControl : IPXViewControl
    {
        public IPXCPluginConnector Connector { get; private set; }

        public PXViewControl(IPXCPluginConnector c)
        {
            Connector = c;
        }

        /// <summary>
        /// View更新
        /// </summary>
        public void UpdateView()
        {
            // Sent with no payload; the reply is ignored.
            Connector.Connect((int)port.CL_PXCMDARG.PROT_UpdateView, null);
        }

        /// <summary>
        /// ビュー描画領域
        /// </summary>
        public Size ClientSize { 
            // The reply is unboxed to Size, so the host must return a Size value.
            get { return (Size)Connector.Connect((int)port.CL_PXCMDARG.PROT_ViewClientSize, null); }
        }

        /// <summary>
        /// 描画エリアのスクリーン座標位置
        /// </summary>
        public Point ScreenPosition
        {
            get { return (Point)Connector.Connect((int)port.CL_PXCMDARG.PROT_ViewSuerfacePosition, null); }
        }

        /// <summary>
        /// 視点行列
        /// </summary>
        public PEPlugin.SDX.M ViewMatrix
        {
            get
            {
                // The matrix arrives as raw bytes, is decoded from offset 0, and is wrapped in the
                // plugin matrix type.
                byte[] b = (byte[])Connector.Connect((int)port.CL_PXCMDARG.PROT_ViewMatrix, null);
                return new PEPlugin.SDX.M(BitConverterAp.ToMatrix(b, 0));
            }
        }

        /// <summary>
        /// 射影
        /// </summary>
        public PEPlugin.SDX.M ProjectionMatrix
        {
            get
            {
                byte[] b = (byte[])Connector.Connect((int)port.CL_PXCMDARG.PROT_ProjectionMatrix, null);
                return new PEPlugin.SDX.M(BitConverterAp.ToMatrix(b, 0));
            }
        }
        
        /// <summary>
        /// ビューポート
        /// </summary>
        public Size Viewport
        {
            get { return (Size)Connector.Connect((int)port.CL_PXCMDARG.PROT_Viewport, null); }
        }

        /// <summary>
        /// カメラ回転中心
        /// </summary>
        public V3 CameraRotateCenter
        {
            get {
                byte[] b = (byte[])Connector.Connect((int)port.CL_PXCMDARG.PROT_CameraRotateCenter, null);
                return new PEPlugin.SDX.V3(BitConverterAp.ToVector3(b, 0));
            }
            set {
                // Setting uses its own command; the vector is encoded to bytes and collected into
                // an array before sending.
                Connector.Connect((int)port.CL_PXCMDARG.PROT_SetCameraRotateCenter, BitConverterAp.GetBytes(value).ToArray());
            }
        }
        
        /// <summary>
        /// カメラ中心（平行移動部分）
        /// </summary>
        public PEPlugin.SDX.V3 CameraTarget
        {
            get {
                byte[] b = (byte[])Connector.Connect((int)port.CL_PXCMDARG.PROT_CameraTarget, null);
                return new PEPlugin.SDX.V3(BitConverterAp.ToVector3(b, 0));
            }
        }
        
        /// <summary>
        /// カメラ座標
        /// </summary>
        public PEPlugin.SDX.V3 CameraPosition
        {
            get
            {
                byte[] b = (byte[])Connector.Connect((int)port.CL_PXCMDARG.PROT_CameraPosition, null);
                return new PEPlugin.SDX.V3(BitConverterAp.ToVector3(b, 0));
            }
        }

        /// <summary>
        /// カメラの上方向
        /// </summary>
        public PEPlugin.SDX.V3 CameraUpVector
        {
            get
            {
                byte[] b = (byte[])Connector.Connect((int)port.CL_PXCMDARG.PROT_CameraUpvector, null);
                return new PEPlugin.SDX.V3(BitConverterAp.ToVector3(b, 0));
            }
        }

        /// <summary>
        /// カメラのパラメータを一括で指定
        /// </summary>
        /// <param name="target">看視点</param>
        /// <param name="pos">視点位置</param>
        /// <param name="up">上方向</param>
        public  void SetCameraParameter(V3 target, V3 pos, V3 up)
        {
            // All three vectors go in one command, in the order target, position, up.
            PmxLib.CP.ConnectArr(Connector,
                (int)port.CL_PXCMDARG.PROT_CameraParameterSet,
                BitConverterAp.GetBytes(target).ToArray(),
                BitConverterAp.GetBytes(pos).ToArray(),
                BitConverterAp.GetBytes(up).ToArray());
        }

        /// <summary>
        /// 仮想カーソル位置
        /// </summary>
        public V3 VCursorPosition
        {
            get
            {
                byte[] b = (byte[])Connector.Connect((int)port.CL_PXCMDARG.PROT_VCursorPosition, null);
                return new PEPlugin.SDX.V3(BitConverterAp.ToVector3(b, 0));
            }
            set
            {
                Connector.Connect((int)port.CL_PXCMDARG.PROT_SetVCursorPosition, BitConverterAp.GetBytes(value).ToArray());
            }
        }

        /// <summary>
        /// 画面向っている方向ベクトル
        /// [0]:横 [1]:縦 [2]:奥行
        /// </summary>
        public PEPlugin.SDX.V3[] ViewAxis{
            get { 
                // Axis computation is delegated to PXCBridge with this connector.
                return PXCBridge.GetViewAxis(Connector);
            }
        }

        /// <summary>
        /// Aボーン表示
        /// </summary>
        public bool EnableVAxis
        {
            get {
                // The reply is unboxed to bool.
                return (bool)Connector.Connect((int)port.CL_PXCMDARG.PROT_VAxisVisible, null);
            }
            set {
                Connector.Connect((int)port.CL_PXCMDARG.PROT_SetVAxisVisible, value);
            }
        }

        public void GetVAxis(out V3 x, out V3 y, out V3 z) {
            // The reply holds three byte arrays in x, y, z order, each decoded from offset 0.
            object[] obj = (object[])Connector.Connect((int)port.CL_PXCMDARG.PROT_GetVAxis, null);
            x = BitConverterAp.ToVector3((byte[])obj[0], 0);
            y = BitConverterAp.ToVector3((byte[])obj[1], 0);
            z = BitConverterAp.ToVector3((byte[])obj[2], 0);

        }

        public void SetVAxis(V3 x, V3 y, V3 z) {
            // Sent in the same x, y, z order that GetVAxis reads back.
            PmxLib.CP.ConnectArr(Connector,
                (int)port.CL_PXCMDARG.PROT_SetVAxis,
                BitConverterAp.GetBytes(x).ToArray(),
                BitConverterAp.GetBytes(y).ToArray(),
                BitConverterAp.GetBytes(z).ToArray());
        }
        
        /// <summary>
        /// Aボーン表示位置
        /// </summary>
        public V3 VAxisOrigin
        {
            get {
                byte[] b = (byte[])Connector.Connect((int)port.CL_PXCMDARG.PROT_VAxisOrigin, null);
                return new PEPlugin.SDX.V3(BitConverterAp.ToVector3(b, 0));
            }
            set {
                Connector.Connect((int)port.CL_PXCMDARG.PROT_SetVAxisOrigin, BitConverterAp.GetBytes(value).ToArray());
            }
        }

        /// <summary>
        /// Bodyボーン表示状況
        /// [索引]と[Index]で指定するボーン(特殊ボーンは1000～1007のINDEXを加算されてます)
        /// </summary>
        public bool[] GetBodyVisibles(){
            // The host's array is returned as received.
            return (bool[])Connector.Connect((int)port.CL_PXCMDARG.PROT_BodyVisibles, null);
        }

        /// <summary>
        /// Bodyボーン非表示情報を指定
        /// 指定形式はGetで得られる形式と同じです
        /// bool型の配列で指定ボーンだけ非表示に
        /// </summary>
        /// <param name="v"></param>
        public void SetBodyVisibles(bool[] v){
            // The array is handed to the host as given; its format must match what GetBodyVisibles
            // returns.
            Connector.Connect((int)port.CL_PXCMDARG.PROT_SetBodyVisibles, v);
        }

        /// <summary>
        /// Jointボーン表示状況
        /// 配列順はIPXPmxに格納されている配列と同じ
        /// </summary>
        public bool[] GetJointVisibles(){
            return (bool[])Connector.Connect((int)port.CL_PXCMDARG.PROT_JointVisibles, null);
        }

        /// <summary>
        /// Jointボーン非表示情報を指定
        /// 指定形式はGetで得られる形式と同じです
        /// bool型の配列で指定ボーンだけ非表示に
        /// </summary>
        /// <param name="v"></param>
        public void SetJointVisibles(bool[] v){
            // Same format as GetJointVisibles, one entry per joint in model order.
            Connector.Connect((int)port.CL_PXCMDARG.PROT_SetJointVisibles, v);
        }
    }
}
