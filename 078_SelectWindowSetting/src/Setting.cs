using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using IOPath = System.IO.Path;
using IOFile = System.IO.File;
using PEPluginV = PEPlugin.View;
using PEPluginSDX = PEPlugin.SDX;
using PEPluginPmd = PEPlugin.Pmd;
using PEPluginPmx = PEPlugin.Pmx;
using SlimDX;

namespace SelectWindowSetting
{
    /// <summary>
    /// 設定クラス。
    /// </summary>
    public class Setting
    {
        #region [Window Section.]

        /// <summary>
        /// ウィンドウクラス。
        /// </summary>
        public class Window
        {
            /// <summary>
            /// 名前。
            /// </summary>
            public string Name;

            /// <summary>
            /// PMD表示ウィンドウ。
            /// </summary>
            public State PMDView;

            /// <summary>
            /// PMD副表示ウィンドウ。
            /// </summary>
            public State PMDSubView;

            /// <summary>
            /// 変形ビューウィンドウ。
            /// </summary>
            public State TransformView;

            /// <summary>
            /// フォームウィンドウ。
            /// </summary>
            public State Form;

            /// <summary>
            /// 拡張編集ウィンドウ。
            /// </summary>
            public State ExtensionEditer;

            /// <summary>
            /// 材質追加･編集ウィンドウ。
            /// </summary>
            public State ObjectSelect;

            /// <summary>
            /// ボーン･頂点リストウィンドウ。
            /// </summary>
            public State PartsSelect;

            /// <summary>
            /// 頂点検索ウィンドウ。
            /// </summary>
            public State VertexEdit;

            /// <summary>
            /// 頂点移動ウィンドウ。
            /// </summary>
            public State VertexGuide;

            /// <summary>
            /// 頂点ウェイト入力ウィンドウ。
            /// </summary>
            public State WeightEdit;

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            public Window()
            {
                // Name starts as an empty string rather than null, so a new layout always has a
                // name that can be shown or written out without a null check.
                Name = "";
                // Every window slot is filled with its own State instance. A freshly built Window
                // therefore never holds a null entry, and each window's settings can be changed
                // without touching the others.
                PMDView = new State();
                PMDSubView = new State();
                TransformView = new State();
                Form = new State();
                ExtensionEditer = new State();
                ObjectSelect = new State();
                PartsSelect = new State();
                VertexEdit = new State();
                VertexGuide = new State();
                WeightEdit = new State();
            }
        }

        #endregion

        #region [State Section.]

        /// <summary>
        /// ウィンドウの状態クラス。
        /// </summary>
        public class State
        {
            /// <summary>
            /// 詳細。
            /// </summary>
            public ViewSetting Setting;

            /// <summary>
            /// 状態。
            /// </summary>
            public FormWindowState WindowState;

            /// <summary>
            /// 位置。
            /// </summary>
            public Point Location;

            /// <summary>
            /// サイズ。
            /// </summary>
            public Size Size;

            /// <summary>
            /// 表示フラグ。
            /// </summary>
            public bool Visible;

            /// <summary>
            /// 初期化。
            /// </summary>
            public State()
            {
                // Setting is created here so that a new State always carries view options. The
                // ViewSetting fields keep their default values: false flags, zero sizes, zero
                // colours and the first enum members.
                Setting = new ViewSetting();
                // A new State describes a normal window that is hidden, at the origin and of zero
                // size. Values such as Size 0x0 are placeholders and only mean something once real
                // window data is copied in.
                WindowState = FormWindowState.Normal;
                Location = new Point();
                Size = new Size();
                // Windows start out hidden, so a layout that never records a window leaves it
                // invisible rather than showing it at a zero size.
                Visible = false;
            }
        }

        /// <summary>
        /// 表示ウィンドウの詳細クラス。
        /// </summary>
        public class ViewSetting
        {
            /// <summary>
            /// アンチエイリアシングタイプ。
            /// </summary>
            public PEPluginV.AntiAliasingType AAType;

            /// <summary>
            /// アンビエント光。
            /// </summary>
            public Color4 AmbientColor;

            /// <summary>
            /// 背景色。
            /// </summary>
            public Color4 BackColor;

            /// <summary>
            /// 色加算フラグ。
            /// </summary>
            public bool ColorBlending;

            /// <summary>
            /// 輪郭線描画フラグ。
            /// </summary>
            public bool Edge;

            /// <summary>
            /// 輪郭線描画サイズ。
            /// </summary>
            public float EdgeSize;

            /// <summary>
            /// 材質描画モード。
            /// </summary>
            public PEPluginV.FillMode FillMode;

            /// <summary>
            /// 接続点描画サイズ。
            /// </summary>
            public float JointPointSize;

            /// <summary>
            /// 環境光。
            /// </summary>
            public Color4 LightColor;

            /// <summary>
            /// 照明方向。
            /// </summary>
            public PEPluginSDX.V3 LightDirection;

            /// <summary>
            /// モデルサイズ。
            /// </summary>
            public float ModelSize;

            /// <summary>
            /// 非ウェイト点描画色。
            /// </summary>
            public Color4 NonWeightingVertexColor;

            /// <summary>
            /// 法線描画色。
            /// </summary>
            public Color4 NormalColor;

            /// <summary>
            /// 法線描画サイズ。
            /// </summary>
            public float NormalLength;

            /// <summary>
            /// ウェイト対象表示フラグ。
            /// </summary>
            public bool OnlyWeighting;

            /// <summary>
            /// 透視投射行列類係数。
            /// </summary>
            public float Perspective;

            /// <summary>
            /// 選択中の法線描画色。
            /// </summary>
            public Color4 SelectedNormalColor;

            /// <summary>
            /// 表示されているタブページのインデックス。
            /// </summary>
            public int SelectedTabPage;

            /// <summary>
            /// 選択中の頂点点描画色。
            /// </summary>
            public Color4 SelectedVertexPointColor;

            /// <summary>
            /// 材質の色調(MMD描画色)設定(トゥーン)。
            /// </summary>
            public PEPluginV.ToonType ToonType;

            /// <summary>
            /// 頂点点描画色。
            /// </summary>
            public Color4 VertexPointColor;

            /// <summary>
            /// 頂点点描画サイズ。
            /// </summary>
            public float VertexPointSize;

            /// <summary>
            /// 材質描画フラグ。
            /// </summary>
            public bool Visible_Body;

            /// <summary>
            /// ボーン描画フラグ。
            /// </summary>
            public bool Visible_Bone;

            /// <summary>
            /// 接続点表示フラグ。
            /// </summary>
            public bool Visible_Joint;

            /// <summary>
            /// 法線表示フラグ。
            /// </summary>
            public bool Visible_Normal;

            /// <summary>
            /// 選択中の面描画フラグ。
            /// </summary>
            public bool Visible_SelectedFace;

            /// <summary>
            /// 選択中の法線描画フラグ。
            /// </summary>
            public bool Visible_SelectedNormal;

            /// <summary>
            /// 選択中の頂点点描画フラグ。
            /// </summary>
            public bool Visible_SelectedVertex;

            /// <summary>
            /// 等面体描画フラグ。
            /// </summary>
            public bool Visible_SolidBody;

            /// <summary>
            /// ウェイト付与面外頂点描画フラグ。
            /// </summary>
            public bool Visible_UnvisibleVertex;

            /// <summary>
            /// 頂点点描画フラグ。
            /// </summary>
            public bool Visible_Vertex;

            /// <summary>
            /// ウェイト面表示。
            /// </summary>
            public bool Visible_WeightMap;

            /// <summary>
            /// 位置。
            /// </summary>
            public Point Location;

            /// <summary>
            /// サイズ。
            /// </summary>
            public Size Size;

            /// <summary>
            /// 表示フラグ。
            /// </summary>
            public bool Visible;
        }

        #endregion
    }
}
