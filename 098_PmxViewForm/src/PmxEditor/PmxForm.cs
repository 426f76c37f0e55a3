/*
 * Declares the state of a Windows Forms model editor that holds one loaded PMX model (`m_pmx`) and
 * implements three plugin connector interfaces, so a single form instance serves as the host those
 * interfaces expose. The fields fall into three groups. The first is editor state: a command table
 * mapping names to functions over string arrays, undo limits and a lock flag, references to helper
 * windows, and skip flags for list events. The second is the fixed and minimum form sizes. The
 * third is a large set of controls arranged as tab pages per element kind (vertex, face, material,
 * bone, morph, display node, rigid body, joint, soft body), each with a list, per-field editors
 * and a context menu. Because the class is partial, all of these fields are shared by every part
 * of `PmxForm`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Xml.XPath;
using PmxLib;
using PmxViewForm;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using SlimDX;

namespace PmxEditor {
    /// <summary>フォーム</summary>
    internal partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector {

        #region 定義
        /// <summary>モデル描画ロジック</summary>
        private UIModelManager m_uiModel;

        /// <summary>コマンド用関数テーブル。名称-アクション。</summary>
        private Dictionary<string, Func<string[], object>> m_cmdTable;

        /// <summary>フォーム名</summary>
        const string DefaultFormText = "Pmx編集";

        /// <summary>読込モデルデータ</summary>
        private PmxS m_pmx;

        /// <summary>フォーム立ち上げ時、GCをおこなうなら</summary>
        private bool m_onClearGC;
        #endregion


        /// <summary>
        /// Starting size of the form. Because the field is `readonly`, it can only be assigned in a
        /// field initializer or a constructor. `Size` is a value type, so later code reads a stored
        /// copy that cannot be reassigned through this field.
        /// </summary>
        private readonly Size m_formStSize;
        /// <summary>
        /// Minimum size of the form. Like `m_formStSize`, it is `readonly`, so its value is fixed
        /// once construction ends. Any `MinimumSize` assignment that uses it sees the value set in
        /// the constructor.
        /// </summary>
        private readonly Size m_formMinSize;

        /// <summary>Undoバッファ処理停止フラグ</summary>
        private bool m_lockUndo;

        /// <summary>Undoバッファ最大数</summary>
        const int UndoMaxCount = 512;

        /// <summary>UndoバッファCut時の残数</summary>
        const int UndoCutDownCount = 256;

        /// <summary>Undo表示フォーム</summary>
        private UndoBufferForm m_undoBufferView = null;

        /// <summary>情報表示フォーム</summary>
        private StateView m_scKeyView = null;

        /// <summary>情報表示フォーム</summary>
        private StateView m_infoView = null;

        /// <summary>SoftBody設定フォーム</summary>
        SoftBodyConfig sbConfig;

        /// <summary>タグ編集フォーム</summary>
        private TagEditForm m_tagEdit = null;

        /// <summary>名称編集フォーム</summary>
        private NameEditView m_nameEdit = null;

        /// <summary>同時選択時の限定編集処理を無視する</summary>
        private FollowCtrl m_followCtrl;

        /// <summary>色見本アイコン 枠線有無</summary>
        private bool m_boneColorIcon;

        /// <summary>初期読込フラグ</summary>
        private bool m_initFlag = false;

        /// <summary>リスト選択時処理スキップフラグ。リスト変更時に立てる。</summary>
        private bool m_listEventSkip;

        /// <summary>
        /// Explanatory text box for the joint tab. It sits outside the controls region beside
        /// `btnJoint_Explain`, but it is still an ordinary `TextBox` field shared by the whole
        /// partial class.
        /// </summary>
        private TextBox txtJointExplain;

        #region コントロール
        /// <summary>
        /// `IContainer` collects `IComponent` instances such as menus, so that disposing the
        /// container disposes every component added to it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The main menu strip, typed as `ExtMenuStrip` rather than a plain `MenuStrip`. The File,
        /// Edit and View items declared next are its top-level entries.
        /// </summary>
        private ExtMenuStrip menuStrip1;
        private ToolStripMenuItem MenuItem_File;
        private ToolStripMenuItem MenuItem_Edit;
        private ToolStripMenuItem MenuItem_View;
        /// <summary>
        /// The tab control that holds one page per element kind of the PMX model. The page fields
        /// below are its children.
        /// </summary>
        private TabControl tabPmxData;
        /// <summary>
        /// The tab pages are declared with the fully qualified `System.Windows.Forms.TabPage`. This
        /// keeps each reference pointing at the WinForms type even if another imported namespace
        /// (`PEPlugin.Form`, `PmxViewForm`, …) defines a type with the same simple name.
        /// </summary>
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.TabPage tabPage9;
        private System.Windows.Forms.TabPage tabPage10;
        /// <summary>
        /// `ElementHost` comes from `System.Windows.Forms.Integration` and is the WinForms control
        /// that embeds a WPF element. Three such hosts are declared (`elementHost1` to
        /// `elementHost3`), each paired with a `ListCtrl`: vertex, face and morph offset.
        /// </summary>
        private ElementHost elementHost1;
        /// <summary>
        /// The vertex list is a `ListCtrl` placed next to an `ElementHost`, whereas material, bone,
        /// morph, node, body, joint and soft body use plain `ListBox` fields. The kinds with
        /// potentially very many rows are the ones given the hosted control.
        /// </summary>
        private ListCtrl lstVertexHost;
        private Label lblVertex_Count;
        /// <summary>
        /// Each element list has a count label and an `ETextBox` jump field beside it. Eleven jump
        /// fields are declared: vertex, face, material, bone, morph, morph offset, node, node
        /// element, body, joint and soft body.
        /// </summary>
        private ETextBox txtVertex_Jump;
        private Label lblVertex_Position;
        /// <summary>
        /// Vector values are edited as three separate `TextBox` fields per axis rather than one
        /// control. The X, Z, Y declaration order has no effect, because code refers to these
        /// fields by name.
        /// </summary>
        private TextBox txtVertex_PosX;
        private TextBox txtVertex_PosZ;
        private TextBox txtVertex_PosY;
        /// <summary>
        /// The vertex normal is edited through three text boxes, matching the three-component
        /// normal that every PMX vertex stores.
        /// </summary>
        private TextBox txtVertex_NormalZ;
        private TextBox txtVertex_NormalY;
        private TextBox txtVertex_NormalX;
        private Label lblVertex_Normal;
        /// <summary>
        /// A PMX vertex has one two-component base UV, so only X and Y boxes exist here. This
        /// differs from the four-component additional UVs below.
        /// </summary>
        private TextBox txtVertex_UV_Y;
        private TextBox txtVertex_UV_X;
        private Label lblVertex_UV;
        /// <summary>
        /// PMX additional UVs are four-component vectors, which is why W, Z, Y and X boxes exist.
        /// Only one set of four boxes plus one combo box (`cmbVertex_UVA`) is declared, even though
        /// a model may carry up to four additional UV sets.
        /// </summary>
        private TextBox txtVertex_UVA_W;
        private TextBox txtVertex_UVA_Z;
        private TextBox txtVertex_UVA_Y;
        private TextBox txtVertex_UVA_X;
        private ComboBox cmbVertex_UVA;
        /// <summary>
        /// Per-vertex edge scale: a single float in the PMX vertex record that scales the material
        /// edge width at that vertex.
        /// </summary>
        private TextBox txtVertex_EdgeScale;
        private Label label1;
        /// <summary>
        /// Selects the vertex deform type. PMX defines BDEF1, BDEF2, BDEF4 and SDEF, and version
        /// 2.1 adds QDEF. Each type uses a different number of the bone/weight pairs below.
        /// </summary>
        private ComboBox cmbVertex_Deform;
        /// <summary>
        /// Bone index and weight boxes numbered 0–3 give four pairs, the most any PMX deform type
        /// uses (BDEF4/QDEF). BDEF1 uses one pair, and BDEF2 and SDEF use two.
        /// </summary>
        private TextBox txtVertex_Weight3;
        private TextBox txtVertex_WeightBone3;
        private TextBox txtVertex_Weight2;
        private TextBox txtVertex_WeightBone2;
        private TextBox txtVertex_Weight1;
        private TextBox txtVertex_WeightBone1;
        private TextBox txtVertex_Weight0;
        private TextBox txtVertex_WeightBone0;
        private GroupBox grpVertex_Weight;
        /// <summary>
        /// Button inside the weight group box, declared next to the bone/weight pairs it belongs
        /// with.
        /// </summary>
        private Button btnVertex_NormalizeWeight;
        private Label label3;
        private Label label2;
        private Label lblVertex_SDEF_R1;
        private Label lblVertex_SDEF_R0;
        private Label lblVertex_SDEF_C0;
        private Label label5;
        private Label label4;
        /// <summary>
        /// SDEF vertices store three extra vectors: C, R0 and R1. Each is edited as X/Y/Z boxes,
        /// giving nine boxes (`txtVertex_SDEF_C_X` … `txtVertex_SDEF_R1_Z`). They are grouped in
        /// `pnlVertex_SDEF`, a panel that can be handled as one unit.
        /// </summary>
        private TextBox txtVertex_SDEF_R1_X;
        private TextBox txtVertex_SDEF_R0_X;
        private TextBox txtVertex_SDEF_C_X;
        private GroupBox grpVertex_UV;
        private GroupBox grpVertex_Common;
        private GroupBox grpVertex_Edge;
        /// <summary>
        /// Label pair for the PMX format version read from the file header; PMX uses 2.0 and 2.1.
        /// </summary>
        private Label lblInfo_PmxVer;
        private Label lblInfo_PmxVerText;
        private ETextBox txtFace_Jump;
        private Label lblFace_Count;
        private ElementHost elementHost2;
        private ListCtrl lstFaceHost;
        /// <summary>
        /// The PMX header stores how many additional UV sets every vertex carries, which can be 0
        /// to 4. That count decides how many four-component UVs each vertex record holds.
        /// </summary>
        private ComboBox cmbInfo_UVA_Count;
        private Label label10;
        private TextBox txtInfo_Comment;
        private TextBox txtInfo_ModelName;
        private Label label11;
        private Label label12;
        private Panel pnlVertex_SDEF;
        /// <summary>
        /// PMX faces are triangles, so one face is exactly three vertex indices, V0, V1 and V2.
        /// Winding order matters for which side is the front.
        /// </summary>
        private TextBox txtFace_V2;
        private TextBox txtFace_V1;
        private TextBox txtFace_V0;
        private Label lblFace_Vertex;
        private GroupBox grpFaceProc;
        /// <summary>
        /// Face processing buttons: normalize, and reverse. Reversing a triangle swaps its winding,
        /// which flips the face normal shown by `lblFace_FaceNormal`.
        /// </summary>
        private Button btnFace_Normalize;
        private Button btnFace_Reverse;
        private Label lblFace_FaceNormal;
        private Label lblFace_Normal;
        /// <summary>
        /// Material list. Material order in PMX is significant, because each material owns the next
        /// run of faces in the face list.
        /// </summary>
        private ListBox lstMaterial;
        private ETextBox txtMaterial_Jump;
        private Label lblMaterial_Count;
        private ListBox lstBone;
        private ETextBox txtBone_Jump;
        private Label lblBone_Count;
        private ListBox lstMorph;
        private ETextBox txtMorph_Jump;
        private Label lblMorph_Count;
        private ListBox lstBody;
        private ETextBox txtBody_Jump;
        private Label lblBody_Count;
        private ListBox lstJoint;
        private ETextBox txtJoint_Jump;
        private Label lblJoint_Count;
        private Label label13;
        private GroupBox grpInfo;
        private Label label14;
        /// <summary>
        /// The PMX header stores a text encoding flag, either UTF-16 or UTF-8. It decides how every
        /// name and comment string in the file is encoded when written.
        /// </summary>
        private ComboBox cmbInfo_TextEnc;
        private TextBox txtMaterial_Name;
        private Label label15;
        private GroupBox groupBox1;
        /// <summary>
        /// Colour preview boxes for diffuse, specular and ambient. Each sits beside the numeric
        /// text boxes of its colour.
        /// </summary>
        private PictureBox pictMaterial_Dif;
        private Label lblMaterial_DifLabel;
        private Label lblMaterial_SpeLabel;
        private PictureBox pictMaterial_Spe;
        private Label lblMaterial_AmbLabel;
        private PictureBox pictMaterial_Amb;
        /// <summary>
        /// Specular power, the exponent that sits alongside the specular RGB in a PMX material.
        /// </summary>
        private TextBox txtMaterial_Spe_Pw;
        /// <summary>
        /// PMX material colours are stored as four components for diffuse (RGBA) and three for
        /// specular and ambient (RGB). This gives eleven text boxes including the specular power.
        /// </summary>
        private TextBox txtMaterial_Dif_A;
        private TextBox txtMaterial_Amb_B;
        private TextBox txtMaterial_Spe_B;
        private TextBox txtMaterial_Dif_B;
        private TextBox txtMaterial_Amb_G;
        private TextBox txtMaterial_Spe_G;
        private TextBox txtMaterial_Dif_G;
        private TextBox txtMaterial_Amb_R;
        private TextBox txtMaterial_Spe_R;
        private TextBox txtMaterial_Dif_R;
        private Label label20;
        private Label label19;
        /// <summary>
        /// Check box declared between the diffuse and ambient colour fields. Its name ties the two
        /// colours together.
        /// </summary>
        private CheckBox chkMaterial_SyncDiffAmb;
        private GroupBox groupBox2;
        /// <summary>
        /// Edge settings: an enable check, RGBA colour boxes including `txtMaterial_EdgeCol_A`
        /// further down, a preview box and a size box. The PMX material stores an edge colour of
        /// four floats and an edge size of one float.
        /// </summary>
        private CheckBox chkMaterial_Edge;
        private TextBox txtMaterial_EdgeCol_B;
        private TextBox txtMaterial_EdgeSize;
        private PictureBox pictMaterial_EdgeCol;
        private TextBox txtMaterial_EdgeCol_R;
        private TextBox txtMaterial_EdgeCol_G;
        private Label label22;
        private GroupBox groupBox3;
        /// <summary>
        /// Material draw flag check boxes. PMX packs these into one flags byte: both-side draw,
        /// ground shadow, drawing into the self-shadow map and receiving self-shadow. Version 2.1
        /// adds the vertex colour flag (`chkMaterial_Flag_VertexColor`).
        /// </summary>
        private CheckBox chkMaterial_Flag_BothDraw;
        private GroupBox groupBox4;
        private CheckBox chkMaterial_Flag_Shadow;
        private CheckBox chkMaterial_Flag_Self;
        private CheckBox chkMaterial_Flag_SelfMap;
        /// <summary>
        /// Preview boxes for the toon, sphere and normal texture, each paired with a text box for
        /// the texture path.
        /// </summary>
        private PictureBox pictToon;
        private PictureBox pictSph;
        private PictureBox pictTex;
        private TextBox txtMaterial_Toon;
        private TextBox txtMaterial_Sph;
        private Label label25;
        private TextBox txtMaterial_Tex;
        private Label label24;
        private Label label23;
        /// <summary>
        /// PMX lets a material use either a texture-table toon or one of ten shared toon textures
        /// selected by index. This combo box sits beside the toon path box for that choice.
        /// </summary>
        private ComboBox cmbMaterial_SysToon;
        /// <summary>
        /// Shows the material's face count. In PMX, a material stores the number of face indices it
        /// consumes, which is three per triangle.
        /// </summary>
        private Label lblMaterial_FaceCount;
        private Label label26;
        private GroupBox groupBox18;
        /// <summary>
        /// Rigid body position, rotation and size. Each is a three-component vector in the PMX
        /// rigid body record, so nine boxes are declared.
        /// </summary>
        private TextBox txtBody_RotZ;
        private TextBox txtBody_PosZ;
        private TextBox txtBody_RotX;
        private TextBox txtBody_Size3;
        private TextBox txtBody_Size2;
        private TextBox txtBody_Size1;
        private Label label114;
        private TextBox txtBody_PosX;
        private TextBox txtBody_RotY;
        private Label label111;
        private Label label113;
        private TextBox txtBody_PosY;
        /// <summary>
        /// The three size labels are separate fields. In PMX, the size vector's meaning depends on
        /// the shape: only the first value (radius) counts for a sphere, three half-extents for a
        /// box, and radius and height for a capsule.
        /// </summary>
        private Label lblBody_SizeName3;
        private Label lblBody_SizeName2;
        private Label label112;
        private Label lblBody_SizeName1;
        private Label label110;
        private Label lblBody_Rotation;
        private Label lblBody_Position;
        private Label label109;
        private GroupBox groupBox17;
        /// <summary>
        /// Three shape radio buttons, matching the three PMX rigid body shapes: sphere, box and
        /// capsule.
        /// </summary>
        private RadioButton rdBody2_Capsule;
        private RadioButton rdBody2_Box;
        private RadioButton rdBody2_Sphere;
        private Panel pnlBody_BodyType;
        /// <summary>
        /// Three picture boxes for the body mode, one for each physics mode radio button.
        /// </summary>
        private PictureBox pictBodyMode3;
        private PictureBox pictBodyMode2;
        private PictureBox pictBodyMode1;
        /// <summary>
        /// Physics mode radio buttons. PMX has three modes: follow bone, physics only, and physics
        /// aligned to the bone position. The third radio (`rdBody1_CalcWithBone`) is declared
        /// further down.
        /// </summary>
        private RadioButton rdBody1_Bone;
        private RadioButton rdBody1_Calc;
        private GroupBox groupBox16;
        private Label label108;
        private Label label107;
        private Label label106;
        private Label label105;
        private Label label104;
        /// <summary>
        /// Physical parameters stored per rigid body in PMX: mass, movement damping, rotation
        /// damping, restitution and friction. Each is a single float.
        /// </summary>
        private TextBox txtBody_Friction;
        private TextBox txtBody_Restitution;
        private TextBox txtBody_RotationDamping;
        private TextBox txtBody_PositionDamping;
        private TextBox txtBody_Mass;
        private GroupBox groupBox15;
        /// <summary>
        /// Sixteen group labels (`lblBodyG1`–`lblBodyG16`), one for each of the 16 PMX collision
        /// groups.
        /// </summary>
        private Label lblBodyG16;
        private Label lblBodyG8;
        private Label lblBodyG15;
        private Label lblBodyG7;
        private Label lblBodyG14;
        private Label lblBodyG6;
        private Label lblBodyG13;
        private Label lblBodyG5;
        private Label lblBodyG12;
        private Label lblBodyG4;
        private Label lblBodyG11;
        private Label lblBodyG3;
        private Label lblBodyG10;
        private Label lblBodyG2;
        private Label lblBodyG9;
        private Label lblBodyG1;
        /// <summary>
        /// Sixteen pass-group check boxes. PMX stores a rigid body's non-collision groups as a
        /// 16-bit mask, one bit per group, so box N corresponds to group N. `txtBody_PassGroups`
        /// further down is a text form of the same set.
        /// </summary>
        private CheckBox chkBody_PassGroup16;
        private CheckBox chkBody_PassGroup8;
        private CheckBox chkBody_PassGroup15;
        private CheckBox chkBody_PassGroup7;
        private CheckBox chkBody_PassGroup14;
        private CheckBox chkBody_PassGroup6;
        private CheckBox chkBody_PassGroup13;
        private CheckBox chkBody_PassGroup5;
        private CheckBox chkBody_PassGroup12;
        private CheckBox chkBody_PassGroup4;
        private CheckBox chkBody_PassGroup11;
        private CheckBox chkBody_PassGroup3;
        private CheckBox chkBody_PassGroup10;
        private CheckBox chkBody_PassGroup2;
        private CheckBox chkBody_PassGroup9;
        private CheckBox chkBody_PassGroup1;
        /// <summary>
        /// The bone a rigid body is attached to. It is an index into the bone list, and PMX allows
        /// -1 for "none".
        /// </summary>
        private ComboBox cmbBody_Bone;
        private ComboBox cmbBody_Group;
        private Label label85;
        private Label lblBody_Bone;
        private TextBox txtBody_Name;
        private Label label103;
        private Label label82;
        /// <summary>
        /// Joint tab button declared beside the joint's position and rotation editors.
        /// </summary>
        private Button btnJoint_SetBonePos;
        /// <summary>
        /// PMX joints store lower and upper limits for movement and rotation on each axis. That
        /// gives twelve limit boxes (Mov/Rot × X/Y/Z × L/H), where L is the lower bound and H is
        /// the upper bound.
        /// </summary>
        private GroupBox grpJoint_Limit;
        private TextBox txtJoint_Limit_RotZ_H;
        private TextBox txtJoint_Limit_MovZ_H;
        private TextBox txtJoint_Limit_RotY_H;
        private TextBox txtJoint_Limit_MovY_H;
        private TextBox txtJoint_Limit_RotX_H;
        private TextBox txtJoint_Limit_MovX_H;
        private TextBox txtJoint_Limit_RotZ_L;
        private TextBox txtJoint_Limit_MovZ_L;
        private Label label143;
        private Label label133;
        private TextBox txtJoint_Limit_RotY_L;
        private TextBox txtJoint_Limit_MovY_L;
        private Label label142;
        private Label label126;
        private TextBox txtJoint_Limit_RotX_L;
        private Label label141;
        private TextBox txtJoint_Limit_MovX_L;
        private Label lblJoint_Limit_RotZ;
        private Label label134;
        private Label lblJoint_Limit_MovZ;
        private Label lblJoint_Limit_RotY;
        private Label lblJoint_Limit_Rot;
        private Label lblJoint_Limit_MovY;
        private Label lblJoint_Limit_RotX;
        private Label lblJoint_Limit_Mov;
        private Label lblJoint_Limit_MovX;
        private GroupBox grpJoint_Sp;
        /// <summary>
        /// Spring constants: movement X/Y/Z and rotation X/Y/Z, six values in the PMX joint record.
        /// </summary>
        private TextBox txtJoint_Cf_RotZ;
        private TextBox txtJoint_Cf_MovZ;
        private TextBox txtJoint_Cf_RotX;
        private Label lblJoint_SpCf_RotZ;
        private TextBox txtJoint_Cf_MovX;
        private TextBox txtJoint_Cf_RotY;
        private Label lblJoint_SpCf_MovZ;
        private Label lblJoint_SpCf_RotY;
        private TextBox txtJoint_Cf_MovY;
        private Label lblJoint_SpCf_RotX;
        private Label lblJoint_SpCf_MovY;
        private Label lblJoint_SpCf_Rot;
        private Label lblJoint_SpCf_Mov;
        private Label lblJoint_SpCf_MovX;
        /// <summary>
        /// Joint position and rotation, three components each. A joint's frame is defined in model
        /// space rather than relative to a body.
        /// </summary>
        private GroupBox grpJoint_PosRot;
        private TextBox txtJoint_RotZ;
        private TextBox txtJoint_PosZ;
        private TextBox txtJoint_RotX;
        private Label label122;
        private TextBox txtJoint_PosX;
        private TextBox txtJoint_RotY;
        private Label label123;
        private Label label124;
        private TextBox txtJoint_PosY;
        private Label label127;
        private Label label129;
        private Label lblJoint_Rotation;
        private Label lblJoint_Position;
        private Label label132;
        private ComboBox cmbJoint_Bone;
        /// <summary>
        /// A PMX joint links two rigid bodies by index, body A and body B. These combo boxes
        /// therefore depend on the current rigid body list.
        /// </summary>
        private ComboBox cmbJoint_BodyB;
        private ComboBox cmbJoint_BodyA;
        private Label lblJoint_BodyB;
        private Label lblJoint_BodyA;
        private TextBox txtJoint_Name;
        private Label label120;
        private Label label16;
        private TextBox txtMaterial_Memo;
        private GroupBox groupBox5;
        /// <summary>
        /// Bone editor group: name, flags, position, tail and inheritance fields.
        /// </summary>
        private TextBox txtBone_Name;
        private Label label17;
        /// <summary>
        /// Bone flag check boxes for operable (enable), visible, translatable and rotatable. Each
        /// maps to a bit in the PMX bone flags.
        /// </summary>
        private CheckBox chkBone_Flag_Enable;
        private CheckBox chkBone_Flag_Visible;
        private CheckBox chkBone_Flag_Trans;
        private CheckBox chkBone_Flag_Rot;
        private Label label32;
        /// <summary>
        /// Append (inheritance) options: rotation and/or translation. An append parent and a ratio
        /// are also set; PMX stores these only when one of the two flags is on.
        /// </summary>
        private CheckBox chkBone_AppendRot;
        private CheckBox chkBone_AppendTrans;
        private TextBox txtBone_PosZ;
        private TextBox txtBone_AppendRatio;
        private TextBox txtBone_PosY;
        private Label lblBone_AppendRatio;
        private TextBox txtBone_PosX;
        private Label label30;
        private Label label29;
        private Label lblBone_Position;
        /// <summary>
        /// PMX bones give their tail either as another bone's index or as an offset vector. The two
        /// radio buttons reflect that one flag chooses between `txtBone_ToBone` and
        /// `txtBone_ToOffsetX/Y/Z`.
        /// </summary>
        private GroupBox grpBone_To;
        private RadioButton rdBone_ToOffset;
        private RadioButton rdBone_ToBone;
        private Label lblBone_AppendParent;
        private TextBox txtBone_ToBone;
        private TextBox txtBone_Parent;
        private TextBox txtBone_AppendParent;
        /// <summary>
        /// Fixed axis: when the flag is set, the PMX bone record carries one direction vector,
        /// edited in `txtBone_AxisX/Y/Z`.
        /// </summary>
        private CheckBox chkBone_Axis;
        private TextBox txtBone_LocalZ_Z;
        private TextBox txtBone_LocalX_Z;
        private TextBox txtBone_LocalZ_Y;
        private TextBox txtBone_LocalX_Y;
        private Label lblBone_LocalZ;
        private Label lblBone_LocalX;
        private TextBox txtBone_LocalZ_X;
        private TextBox txtBone_LocalX_X;
        /// <summary>
        /// Local axis: when the flag is set, the PMX bone record carries X and Z axis vectors,
        /// edited as six boxes (`txtBone_LocalX_*` and `txtBone_LocalZ_*`).
        /// </summary>
        private CheckBox chkBone_Local;
        private TextBox txtBone_ToOffsetX;
        private TextBox txtBone_ToOffsetZ;
        private TextBox txtBone_ToOffsetY;
        private TextBox txtBone_AxisZ;
        private TextBox txtBone_AxisY;
        private TextBox txtBone_AxisX;
        /// <summary>
        /// Deform level (hierarchy), an integer in the PMX bone record. It is used together with
        /// the after-physics flag below to order bone deformation.
        /// </summary>
        private TextBox txtBone_Level;
        /// <summary>
        /// After-physics deform flag. Bones with this bit set deform after the physics step instead
        /// of before it.
        /// </summary>
        private CheckBox chkBone_AfterPhysics;
        private Label label34;
        /// <summary>
        /// IK settings group: target bone, loop count, per-iteration angle limit and the link list.
        /// PMX stores these only for bones whose IK flag (`chkBone_Flag_IK`) is set.
        /// </summary>
        private GroupBox grpBone_IK;
        private Label label35;
        private TextBox txtIK_Target;
        private TextBox txtIK_LimitOnce;
        private Label label50;
        private TextBox txtIK_Loop;
        private Label label49;
        private CheckBox chkBone_Flag_IK;
        /// <summary>
        /// IK link list. Each PMX link is a bone index with optional angle limits, and link order
        /// is part of the data.
        /// </summary>
        private ListBox lstIKLink;
        private Label label36;
        /// <summary>
        /// Per-link angle limit switch plus six boxes for the lower (L) and upper (H) bounds of X,
        /// Y and Z. PMX stores both bound vectors only when a link's limit flag is on.
        /// </summary>
        private CheckBox chkIK_Limit;
        private Label lblIK_LimitZ;
        private Label lblIK_LimitY;
        private Label lblIK_LimitX;
        private TextBox txtIK_Limit_ZH;
        private TextBox txtIK_Limit_ZL;
        private TextBox txtIK_Limit_YH;
        private TextBox txtIK_Limit_YL;
        private TextBox txtIK_Limit_XH;
        private TextBox txtIK_Limit_XL;
        /// <summary>
        /// External parent key. When the bone's external parent flag is set, PMX stores an integer
        /// key in the bone record.
        /// </summary>
        private TextBox txtBone_ExtKey;
        private CheckBox chkBone_ExtKey;
        private Label lblBone_ExtKey;
        private Label lblIK_Target;
        private Label lblBone_ToBone;
        private Label lblBone_Parent;
        private Label lblBone_AppendParentName;
        /// <summary>
        /// Morph panel. PMX assigns each morph to a control panel: eyebrow, eye, mouth or other,
        /// plus a system value.
        /// </summary>
        private ComboBox cmbMorph_Panel;
        private TextBox txtMorph_Name;
        private Label label46;
        private Label label45;
        /// <summary>
        /// Morph offset list. It uses the third `ElementHost`/`ListCtrl` pair, like vertices and
        /// faces.
        /// </summary>
        private Label lblMorphOffset_Count;
        private ETextBox txtMorphOffset_Jump;
        private ElementHost elementHost3;
        private ListCtrl lstMorphOffsetHost;
        private Label label48;
        private GroupBox grpMorph_Offset;
        /// <summary>
        /// One shared set of offset boxes is declared — four T components, three R components, a
        /// ratio and an index — instead of a separate set for each morph kind.
        /// </summary>
        private TextBox txtMorph_TW;
        private TextBox txtMorph_TZ;
        private TextBox txtMorph_TY;
        private TextBox txtMorph_TX;
        private Label label51;
        private Label lblMorph_Index;
        private Label lblMorph_T;
        private Label label53;
        private TextBox txtMorph_RZ;
        private Label lblMorph_G;
        private Label lblMorph_R;
        private TextBox txtMorph_RY;
        private TextBox txtMorph_Ratio;
        private TextBox txtMorph_RX;
        /// <summary>
        /// Split container on the display node tab. It holds the node list and the node element
        /// list side by side.
        /// </summary>
        private SplitContainer splitContainer1;
        /// <summary>
        /// Display frames (nodes) and their elements. A PMX display frame holds an ordered list of
        /// entries, each one either a bone or a morph.
        /// </summary>
        private ListBox lstNode;
        private Label lblNode_Count;
        private ETextBox txtNode_Jump;
        private ListBox lstNodeElement;
        private Label lblNodeElement_Count;
        private ETextBox txtNodeElement_Jump;
        private Label label59;
        private TextBox txtNode_Name;
        private Label label60;
        private Label label61;
        private Panel panel3;
        private Panel panel2;
        private Label label63;
        /// <summary>
        /// Morph mask options on the node tab: a check box and a combo box each for kind and panel.
        /// </summary>
        private GroupBox grpNode_MorphMask;
        private CheckBox chkNodeMorph_Kind;
        private Label lblNode_AddBone;
        private GroupBox grpNode_BoneMask;
        private CheckBox chkNodeBone_Disable;
        private CheckBox chkNodeBone_Invisible;
        /// <summary>
        /// Combo boxes and add buttons for adding a morph or a bone to the selected display frame.
        /// </summary>
        private ComboBox cmbNode_Morph;
        private Button btnNode_AddMorph;
        private ComboBox cmbNode_Bone;
        private Button btnNode_AddBone;
        private ComboBox cmbNodeMorph_Panel;
        private ComboBox cmbNodeMorph_Kind;
        private CheckBox chkNodeMorph_Panel;
        private RadioButton rdBody1_CalcWithBone;
        /// <summary>
        /// Joint type. PMX 2.0 has only the spring 6DOF joint. Version 2.1 adds 6DOF,
        /// point-to-point, cone-twist, slider and hinge.
        /// </summary>
        private ComboBox cmbJoint_Mode;
        private Label label64;
        private Label label70;
        private Label label69;
        private Label label67;
        private Label label68;
        private Label label66;
        private Label label65;
        private Label label72;
        private Label label71;
        private Label label78;
        private Label label77;
        private Label label76;
        /// <summary>
        /// Eight `JESelect` fields are declared: model info, material, bone, morph, node, body,
        /// joint and the soft body one further down. That is one per tab whose element carries a
        /// name.
        /// </summary>
        private JESelect jeModelInfo;
        private JESelect jeMaterialName;
        private JESelect jeBoneName;
        private JESelect jeMorphName;
        private JESelect jeNodeName;
        private JESelect jeBodyName;
        private JESelect jeJointName;
        private TextBox txtMorph_Index;
        private Label label33;
        private Label label31;
        private Label label28;
        private Label label18;
        private TextBox txtVertex_SDEF_R1_Z;
        private TextBox txtVertex_SDEF_R0_Z;
        private TextBox txtVertex_SDEF_R1_Y;
        private TextBox txtVertex_SDEF_R0_Y;
        private TextBox txtVertex_SDEF_C_Z;
        private TextBox txtVertex_SDEF_C_Y;
        /// <summary>
        /// Morph kind combo box and button, declared next to the morph kind label.
        /// </summary>
        private Button btnMorph_KindTo;
        private ComboBox cmbMorph_KindTo;
        private Label label42;
        private Label label41;
        private Label label40;
        /// <summary>
        /// Undo/Redo menu items and the undo buffer manager item. They share the undo limits and
        /// lock flag declared at the top of the class.
        /// </summary>
        private ToolStripMenuItem MenuItem_Redo;
        private ToolStripMenuItem MenuItem_Undo;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_UndoBufManage;
        private ToolStripMenuItem MenuItem_View_ShowView;
        private ToolStripSeparator toolStripMenuItem24;
        /// <summary>
        /// "Top most" menu item of the View menu.
        /// </summary>
        private ToolStripMenuItem MenuItem_TopMost;
        /// <summary>
        /// File menu items for new, open, save and save as.
        /// </summary>
        private ToolStripMenuItem MenuItem_New;
        private ToolStripMenuItem MenuItem_Open;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem MenuItem_SaveAs;
        private ToolStripMenuItem MenuItem_Save;
        private ToolStripMenuItem MenuItem_Info;
        private ToolStripMenuItem MenuItem_Version;
        /// <summary>
        /// Menu item with J and E children, matching the `je` selectors above.
        /// </summary>
        private ToolStripMenuItem MenuItem_ChangeJE;
        private ToolStripMenuItem MenuItem_ChangeJE_J;
        private ToolStripMenuItem MenuItem_ChangeJE_E;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem3;
        /// <summary>
        /// Thirteen `ContextMenuStrip` fields are declared, one per list: material, bone, IK link,
        /// node element, node, morph, body, joint, morph offset, vertex, soft body, soft body
        /// anchor and soft body preset.
        /// </summary>
        private ContextMenuStrip contextMaterial;
        private ToolStripMenuItem CMenuItem_MaterialConnect;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem CMenuItem_Material_Up;
        private ToolStripMenuItem CMenuItem_Material_Down;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem CMenuItem_Material_Remove;
        private ToolStripSeparator toolStripMenuItem46;
        /// <summary>
        /// Material copy submenu. Separate items copy node, the three colours, edge, toon, texture,
        /// sphere, flag, memo and names, so one part of a material can be copied without the rest.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Material_Copy;
        private ToolStripMenuItem CMenuItem_Material_Copy_Node;
        private ToolStripMenuItem CMenuItem_Material_Copy_Diffuse;
        private ToolStripMenuItem CMenuItem_Material_Copy_Specular;
        private ToolStripMenuItem CMenuItem_Material_Copy_Ambient;
        private ToolStripSeparator toolStripMenuItem19;
        private ToolStripMenuItem CMenuItem_Material_Copy_Edge;
        private ToolStripMenuItem CMenuItem_Material_Copy_Toon;
        private ToolStripMenuItem CMenuItem_Material_Copy_Texture;
        private ToolStripMenuItem CMenuItem_Material_Copy_Sphere;
        private ToolStripMenuItem CMenuItem_Material_Paste;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem CMenuItem_Material_Copy_Memo;
        /// <summary>
        /// Bone list context menu: add, copy, link, remove, reorder, save/load to file and
        /// clipboard, select all and name edit.
        /// </summary>
        private ContextMenuStrip contextBone;
        private ToolStripMenuItem CMenuItem_Bone_AddNode;
        private ToolStripMenuItem CMenuItem_BoneAddTail;
        private ToolStripMenuItem CMenuItem_BoneAdd;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem CMenuItem_BoneAddCopy;
        private ToolStripMenuItem CMenuItem_BoneAddCopy2;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem CMenuItem_BoneAddLink;
        private ToolStripMenuItem CMenuItem_BoneRemove;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem CMenuItem_BoneUp;
        private ToolStripMenuItem CMenuItem_BoneDown;
        private ToolStripSeparator toolStripMenuItem43;
        private ToolStripMenuItem CMenuItem_Bone_Save;
        private ToolStripMenuItem CMenuItem_Bone_Load;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem CMenuItem_Bone_SaveClip;
        private ToolStripMenuItem CMenuItem_Bone_LoadClip;
        /// <summary>
        /// IK link context menu. It offers remove, up, down, add from index and select all, because
        /// link order is part of the IK data.
        /// </summary>
        private ContextMenuStrip contextIKLink;
        private ToolStripMenuItem CMenuItem_IKLink_Remove;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem CMenuItem_IKLink_Up;
        private ToolStripMenuItem CMenuItem_IKLink_Down;
        private ContextMenuStrip contextNodeElement;
        private ToolStripMenuItem CMenuItem_NodeElement_Remove;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem CMenuItem_NodeElement_Up;
        private ToolStripMenuItem CMenuItem_NodeElement_Down;
        private ContextMenuStrip contextNode;
        private ToolStripMenuItem CMenuItem_Node_Add;
        private ToolStripMenuItem CMenuItem_Node_Remove;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem CMenuItem_Node_Up;
        private ToolStripMenuItem CMenuItem_Node_Down;
        private ToolStripMenuItem CMenuItem_Node_Save;
        private ToolStripMenuItem CMenuItem_Node_Load;
        private ToolStripSeparator toolStripMenuItem30;
        private ToolStripMenuItem CMenuItem_Node_SaveClip;
        private ToolStripMenuItem CMenuItem_Node_LoadClip;
        private ContextMenuStrip contextMorph;
        /// <summary>
        /// The spelling `Cerate` is used consistently across the morph create items
        /// (`CMenuItem_Morph_Cerate_*`), so any new create item should use the same spelling to
        /// match.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Morph_Cerate;
        private ToolStripMenuItem CMenuItem_Morph_Update;
        private ToolStripMenuItem CMenuItem_Morph_Duplicate;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripMenuItem CMenuItem_Morph_Join;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem CMenuItem_Morph_Remove;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem CMenuItem_Morph_Up;
        private ToolStripMenuItem CMenuItem_Morph_Down;
        private ContextMenuStrip contextBody;
        private ToolStripMenuItem CMenuItem_Body_Add;
        private ToolStripMenuItem CMenuItem_Body_AddTail;
        private ToolStripSeparator toolStripMenuItem26;
        private ToolStripMenuItem CMenuItem_Body_Remove;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem CMenuItem_Body_Up;
        private ToolStripMenuItem CMenuItem_Body_Down;
        private ToolStripSeparator toolStripMenuItem34;
        private ToolStripMenuItem CMenuItem_Body_Save;
        private ToolStripMenuItem CMenuItem_Body_Load;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem CMenuItem_Body_SaveClip;
        private ToolStripMenuItem CMenuItem_Body_LoadClip;
        private ContextMenuStrip contextJoint;
        private ToolStripMenuItem CMenuItem_Joint_Add;
        private ToolStripMenuItem CMenuItem_Joint_AddTail;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem CMenuItem_Joint_Remove;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem CMenuItem_Joint_Up;
        private ToolStripMenuItem CMenuItem_Joint_Down;
        private ToolStripSeparator toolStripMenuItem37;
        private ToolStripMenuItem CMenuItem_Joint_Save;
        private ToolStripMenuItem CMenuItem_Joint_Load;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem CMenuItem_Joint_SaveClip;
        private ToolStripMenuItem CMenuItem_Joint_LoadClip;
        /// <summary>
        /// Morph create submenu items are declared for vertex/UV, bone, group and, further down,
        /// material, flip and impulse morphs.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Material_Copy_Flag;
        private ToolStripMenuItem CMenuItem_Morph_Cerate_VertexUV;
        private ToolStripMenuItem CMenuItem_Morph_Cerate_Bone;
        private ToolStripMenuItem CMenuItem_Morph_Cerate_Group;
        private ContextMenuStrip contextMorphOffset;
        private ToolStripMenuItem CMenuItem_MorphOffset_Remove;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem CMenuItem_MorphOffset_Up;
        private ToolStripMenuItem CMenuItem_MorphOffset_Down;
        private ToolStripMenuItem CMenuItem_Morph_JoinToGroup;
        /// <summary>
        /// Index copy menu items exist for bone, morph, material, morph offset, node element and
        /// body. An add-from-index item exists for IK links, morph offsets and node elements.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Bone_IndexCopy;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem CMenuItem_Morph_IndexCopy;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripMenuItem CMenuItem_IKLink_AddFromIndex;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem CMenuItem_MorphOffset_AddFromIndex;
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem CMenuItem_NodeElement_AddFromIndex;
        private Label lblIK_Link;
        /// <summary>
        /// The update list menu item.
        /// </summary>
        private ToolStripMenuItem MenuItem_UpdateList;
        /// <summary>
        /// Vertex menu items for repairing bones, repairing invalid normals, normalizing,
        /// normalizing weight sums, normalizing SDEF C, converting bad SDEF and selecting
        /// non-referenced faces.
        /// </summary>
        private ToolStripMenuItem MenuItem_Vertex;
        private ToolStripMenuItem MenuItem_VertexRepairBone;
        private ToolStripMenuItem MenuItem_VertexRepairInvalidNormal;
        private ToolStripMenuItem MenuItem_Face;
        private ToolStripMenuItem MenuItem_Material;
        /// <summary>
        /// Material join menu items: mono, same, and same with the `C` suffix.
        /// </summary>
        private ToolStripMenuItem MenuItem_Material_JoinMono;
        private ToolStripSeparator toolStripMenuItem51;
        private ToolStripMenuItem MenuItem_Material_JoinSame;
        private ToolStripMenuItem MenuItem_Material_JoinSameC;
        private ToolStripSeparator toolStripMenuItem52;
        private ToolStripMenuItem MenuItem_Material_ShowTexture;
        private ToolStripMenuItem MenuItem_Material_ShowSphereTexture;
        private ToolStripSeparator toolStripMenuItem53;
        /// <summary>
        /// Material menu item for watching the texture file, in the same block as the show texture,
        /// sphere and toon items.
        /// </summary>
        private ToolStripMenuItem MenuItem_Material_WatchTexFile;
        private ToolStripMenuItem MenuItem_Bone;
        private ToolStripMenuItem MenuItem_Bone_Merge;
        private ToolStripMenuItem MenuItem_Bone_UnvisibleSet;
        private ToolStripMenuItem MenuItem_Bone_ToOffset;
        private ToolStripSeparator toolStripMenuItem39;
        private ToolStripMenuItem MenuItem_Bone_AddParent;
        private ToolStripMenuItem MenuItem_Morph;
        /// <summary>
        /// Morph menu items for merging and for normalizing expressions.
        /// </summary>
        private ToolStripMenuItem MenuItem_Skin_Merge;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripMenuItem MenuItem_NormalizeExpression;
        private ToolStripMenuItem CMenuItem_Bone_SetFromPmdKind;
        private ToolStripSeparator toolStripMenuItem22;
        private ToolStripSeparator toolStripMenuItem28;
        /// <summary>
        /// File menu import and export items, plus plugin items that relate to the plugin connector
        /// interfaces the form implements.
        /// </summary>
        private ToolStripMenuItem MenuItem_Import;
        private ToolStripSeparator toolStripMenuItem32;
        private ToolStripMenuItem MenuItem_RunPlugin;
        private ToolStripMenuItem MenuItem_Plugin;
        private ToolStripMenuItem MenuItem_Material_ShowToonTexture;
        private ToolStripSeparator toolStripMenuItem31;
        /// <summary>
        /// Archive menu items: select, push, auto push, reset path and open init.
        /// </summary>
        private ToolStripMenuItem MenuItem_Archive;
        private ToolStripMenuItem MenuItem_Archive_Select;
        private ToolStripMenuItem MenuItem_Archive_Push;
        private ToolStripSeparator toolStripMenuItem49;
        private ToolStripMenuItem MenuItem_Archive_AutoPush;
        private ToolStripMenuItem MenuItem_Archive_ResetPath;
        private ToolStripMenuItem MenuItem_Export;
        private ToolStripSeparator toolStripMenuItem35;
        private ToolStripMenuItem MenuItem_NameEdit;
        private ToolStripSeparator toolStripMenuItem40;
        /// <summary>
        /// Sphere mode. PMX stores it as a byte: none, multiply, add, or, in 2.1, sub-texture
        /// (which uses additional UV1).
        /// </summary>
        private ComboBox cmbMaterial_SphMode;
        private ToolStripMenuItem CMenuItem_Material_SelectAll;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripMenuItem CMenuItem_IKLink_SelectAll;
        private ToolStripSeparator toolStripMenuItem41;
        private ToolStripMenuItem CMenuItem_Bone_SelectAll;
        private ToolStripSeparator toolStripMenuItem29;
        private ToolStripMenuItem CMenuItem_MorphOffset_SelectAll;
        private ToolStripSeparator toolStripMenuItem47;
        private ToolStripSeparator toolStripMenuItem44;
        private ToolStripMenuItem CMenuItem_Morph_SelectAll;
        private ToolStripMenuItem CMenuItem_Node_SelectAll;
        private ToolStripSeparator toolStripMenuItem50;
        private ToolStripMenuItem CMenuItem_NodeElement_SelectAll;
        private ToolStripSeparator toolStripMenuItem56;
        private ToolStripMenuItem CMenuItem_Body_SelectAll;
        private ToolStripSeparator toolStripMenuItem58;
        private ToolStripMenuItem CMenuItem_Joint_SelectAll;
        private ToolStripSeparator toolStripMenuItem60;
        private Label lblMorph_Kind;
        private Panel panel1;
        private CheckBox chkFace_NormalReverse;
        private Label label21;
        private TextBox txtMaterial_EdgeCol_A;
        private Label label43;
        private Panel pnlNode_AddBone;
        private ToolStripMenuItem CMenuItem_Morph_Join2;
        private ToolStripSeparator toolStripMenuItem25;
        private ToolStripMenuItem MenuItem_PmxInfo;
        private ToolStripMenuItem CMenuItem_Material_Copy_Name;
        private ToolStripMenuItem CMenuItem_Material_Copy_NameE;
        private ToolStripSeparator toolStripMenuItem42;
        private Button btnMorph_EditMaterial;
        private Label lblMorph_M;
        private ToolStripSeparator toolStripMenuItem45;
        private ToolStripMenuItem CMenuItem_Material_IndexCopy;
        private ToolStripMenuItem CMenuItem_Morph_Cerate_Material;
        private ToolStripSeparator toolStripMenuItem18;
        private ToolStripSeparator toolStripMenuItem48;
        private ToolStripSeparator toolStripMenuItem54;
        /// <summary>
        /// Text in/out menu items for save and load to a file or the clipboard, the same save/load
        /// pattern the per-list context menus use.
        /// </summary>
        private ToolStripMenuItem MenuItem_TextInOut;
        private ToolStripMenuItem MenuItem_TextSave;
        private ToolStripMenuItem MenuItem_TextLoad;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem MenuItem_TextSaveClip;
        private ToolStripMenuItem MenuItem_TextLoadClip;
        private ToolStripSeparator toolStripMenuItem36;
        private ToolStripMenuItem CMenuItem_Material_Save;
        private ToolStripMenuItem CMenuItem_Material_Load;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem CMenuItem_Material_SaveClip;
        private ToolStripMenuItem CMenuItem_Material_LoadClip;
        private ToolStripSeparator toolStripMenuItem55;
        private ToolStripMenuItem CMenuItem_Material_SaveWithFace;
        private ToolStripSeparator toolStripMenuItem57;
        private ToolStripMenuItem CMenuItem_Morph_Save;
        private ToolStripMenuItem CMenuItem_Morph_Load;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem CMenuItem_Morph_SaveClip;
        private ToolStripMenuItem CMenuItem_Morph_LoadClip;
        private ToolStripSeparator toolStripMenuItem59;
        /// <summary>
        /// Vertex menu item for normalizing the SDEF C value.
        /// </summary>
        private ToolStripMenuItem MenuItem_Vertex_NormalizeSDEF_C;
        private ToolStripMenuItem MenuItem_Archive_OpenInit;
        private ToolStripSeparator toolStripMenuItem61;
        private Panel pnlIKLink;
        private Panel pnlMorph_Index;
        /// <summary>
        /// Menu item for multi-select from the view.
        /// </summary>
        private ToolStripMenuItem MenuItem_MultiSelectFromView;
        private ToolStripSeparator toolStripMenuItem62;
        private ToolStripMenuItem MenuItem_Vertex_Normalize;
        private ToolStripMenuItem MenuItem_Bone_ConvertToOffset;
        private ToolStripMenuItem MenuItem_Vertex_Normalize_WeightSum;
        private ToolStripSeparator toolStripMenuItem63;
        private ToolStripMenuItem MenuItem_Vertex_SelectNonRefFace;
        private ToolStripMenuItem CMenuItem_Material_CopyWithoutName;
        /// <summary>
        /// Vertex context menu. It offers only save/load to a file or the clipboard, with no add or
        /// remove items.
        /// </summary>
        private ContextMenuStrip contextVertex;
        private ToolStripMenuItem CMenuItem_Vertex_Save;
        private ToolStripMenuItem CMenuItem_Vertex_Load;
        private ToolStripSeparator toolStripSeparator22;
        private ToolStripMenuItem CMenuItem_Vertex_SaveClip;
        private ToolStripMenuItem CMenuItem_Vertex_LoadClip;
        private ToolStripMenuItem MenuItem_Bone_LebelSort;
        private ToolStripSeparator toolStripMenuItem64;
        private ToolStripMenuItem CMenuItem_MorphOffset_Duplicate;
        private ToolStripSeparator toolStripMenuItem66;
        private Button btnBone_SetAxisTo;
        private Button btnBone_SetToFromParent;
        private Button btnBone_SetLocalTo;
        private ToolStripMenuItem MenuItem_AutoAnchorLoadSave;
        private ToolStripSeparator toolStripMenuItem67;
        private ToolStripMenuItem MenuItem_Vertex_BadSDEF_To;
        /// <summary>
        /// Vertex colour flag, a material flag bit introduced in PMX 2.1.
        /// </summary>
        private CheckBox chkMaterial_Flag_VertexColor;
        /// <summary>
        /// Combo box for the extended draw flags, declared next to the vertex colour check box.
        /// </summary>
        private ComboBox cmbMaterial_Flag_ExDraw;
        /// <summary>
        /// Flip morph items. Flip and impulse morph kinds exist only in PMX 2.1.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Morph_JoinToFlip;
        private ToolStripMenuItem CMenuItem_Morph_Cerate_Flip;
        private ToolStripMenuItem CMenuItem_MorphOffset_IndexCopy;
        private ToolStripMenuItem CMenuItem_NodeElement_IndexCopy;
        private ToolStripSeparator toolStripMenuItem33;
        /// <summary>
        /// Joint buttons for initializing the parameters and the limits, placed beside the joint
        /// parameter groups.
        /// </summary>
        private Button btnJoint_InitPara;
        private Button btnJoint_InitLimit;
        /// <summary>
        /// Soft body tab, the one `TabPage` field declared apart from the others. Soft bodies exist
        /// only in PMX 2.1.
        /// </summary>
        private System.Windows.Forms.TabPage tabPage11;
        private Label label6;
        private JESelect jeSoftBodyName;
        private GroupBox groupBox6;
        private Label lblSoftBodyG16;
        private Label lblSoftBodyG8;
        private Label lblSoftBodyG15;
        private Label lblSoftBodyG7;
        /// <summary>
        /// Soft body pass groups are given a text box plus sixteen check boxes
        /// (`chkSoftBody_PassGroup1`–`16`), the same arrangement rigid bodies use with
        /// `txtBody_PassGroups`.
        /// </summary>
        private TextBox txtSoftBody_PassGroups;
        private Label lblSoftBodyG14;
        private Label lblSoftBodyG6;
        private Label lblSoftBodyG13;
        private Label lblSoftBodyG5;
        private Label lblSoftBodyG12;
        private Label lblSoftBodyG4;
        private Label lblSoftBodyG11;
        private Label lblSoftBodyG3;
        private Label lblSoftBodyG10;
        private Label lblSoftBodyG2;
        private Label lblSoftBodyG9;
        private Label lblSoftBodyG1;
        private CheckBox chkSoftBody_PassGroup16;
        private CheckBox chkSoftBody_PassGroup8;
        private CheckBox chkSoftBody_PassGroup15;
        private CheckBox chkSoftBody_PassGroup7;
        private CheckBox chkSoftBody_PassGroup14;
        private CheckBox chkSoftBody_PassGroup6;
        private CheckBox chkSoftBody_PassGroup13;
        private CheckBox chkSoftBody_PassGroup5;
        private CheckBox chkSoftBody_PassGroup12;
        private CheckBox chkSoftBody_PassGroup4;
        private CheckBox chkSoftBody_PassGroup11;
        private CheckBox chkSoftBody_PassGroup3;
        private CheckBox chkSoftBody_PassGroup10;
        private CheckBox chkSoftBody_PassGroup2;
        private CheckBox chkSoftBody_PassGroup9;
        private CheckBox chkSoftBody_PassGroup1;
        /// <summary>
        /// A PMX soft body references a material by index, along with a collision group and a
        /// 16-bit non-collision mask like a rigid body.
        /// </summary>
        private ComboBox cmbSoftBody_Material;
        private ComboBox cmbSoftBody_Group;
        private Label label75;
        private TextBox txtSoftBody_Mass;
        private Label lblSoftBody_Material;
        private TextBox txtSoftBody_Name;
        private Label label80;
        private ListBox lstSoftBody;
        private Label lblSoftBody_Count;
        private ETextBox txtSoftBody_Jump;
        private Label label8;
        private TextBox txtSoftBody_Margin;
        private ContextMenuStrip contextSoftBody;
        private ToolStripMenuItem CMenuItem_SoftBody_Add;
        private ToolStripMenuItem CMenuItem_SoftBody_AddTail;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem CMenuItem_SoftBody_Remove;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem CMenuItem_SoftBody_Up;
        private ToolStripMenuItem CMenuItem_SoftBody_Down;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem CMenuItem_SoftBody_SelectAll;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripMenuItem CMenuItem_SoftBody_Save;
        private ToolStripMenuItem CMenuItem_SoftBody_Load;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripMenuItem CMenuItem_SoftBody_SaveClip;
        private ToolStripMenuItem CMenuItem_SoftBody_LoadClip;
        /// <summary>
        /// Nine `ListEditCtrl` fields, one each for material, bone, morph, node, body, joint, soft
        /// body, morph offset and node element.
        /// </summary>
        private PmxEditorLib.Ctrl.ListEditCtrl ledMaterial;
        private PmxEditorLib.Ctrl.ListEditCtrl ledBone;
        private PmxEditorLib.Ctrl.ListEditCtrl ledMorph;
        private PmxEditorLib.Ctrl.ListEditCtrl ledNode;
        private PmxEditorLib.Ctrl.ListEditCtrl ledBody;
        private PmxEditorLib.Ctrl.ListEditCtrl ledJoint;
        private PmxEditorLib.Ctrl.ListEditCtrl ledSoftBody;
        private PmxEditorLib.Ctrl.ListEditCtrl ledMorphOffset;
        private ToolStripMenuItem CMenuItem_MorphOffset_Add;
        private PmxEditorLib.Ctrl.ListEditCtrl ledNodeElement;
        /// <summary>
        /// Soft body shape. PMX 2.1 defines triangle mesh and rope shapes.
        /// </summary>
        private ComboBox cmbSoftBody_Shape;
        private Label label27;
        private GroupBox groupBox7;
        /// <summary>
        /// Anchor rigid bodies. Each PMX 2.1 anchor is a rigid body index, a vertex index and a
        /// near-mode flag, edited through the list, combo box, vertex box and
        /// `chkSoftBody_AnchorBodyNear`.
        /// </summary>
        private ListBox lstSoftBody_AnchorBody;
        private ComboBox cmbSoftBody_AnchorBody;
        private Label label37;
        private TextBox txtSoftBody_AnchorBody_Vertex;
        private Label label38;
        private GroupBox groupBox8;
        /// <summary>
        /// Pin vertices. PMX 2.1 stores soft body pinned vertices as a list of vertex indices,
        /// entered here as text, with buttons to add, select and initialize them.
        /// </summary>
        private TextBox txtSoftBody_PinVertex;
        private Button btnSoftBody_ShowConfigPanel;
        /// <summary>
        /// Preset combo box for soft body settings, with its own context menu for reload, copy and
        /// open.
        /// </summary>
        private ComboBox cmbSoftBody_Preset;
        private Label lblSoftBody_Preset;
        private Button btnSoftBody_SetSelectedVertex;
        private Button btnSoftBody_AddAnchorBody;
        private Button btnSoftBody_AddSelectedPinVertex;
        private TextBox txtBody_PassGroups;
        private Button btnSoftBody_SelectPinVertex;
        private ContextMenuStrip contextSoftBodyAnchor;
        private ToolStripMenuItem CMenuItem_SoftBodyAnchor_Remove;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripMenuItem CMenuItem_SoftBodyAnchor_Up;
        private ToolStripMenuItem CMenuItem_SoftBodyAnchor_Down;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripMenuItem CMenuItem_SoftBodyAnchor_SelectAll;
        private CheckBox chkSoftBody_MaterialSelector;
        private Button btnSoftBody_UpdateAnchorBody;
        private Button btnSoftBody_InitPinVertex;
        private Button btnIK_LimitClear;
        private CheckBox chkSoftBody_AnchorBodyNear;
        /// <summary>
        /// Five multi-list select toggles: vertex, face, bone, body and joint.
        /// </summary>
        private ToolStripMenuItem MenuItem_EnableMultiListSelect;
        private ToolStripMenuItem MenuItem_EnableMultiListSelect_Vertex;
        private ToolStripMenuItem MenuItem_EnableMultiListSelect_Face;
        private ToolStripSeparator toolStripMenuItem69;
        private ToolStripMenuItem MenuItem_EnableMultiListSelect_Bone;
        private ToolStripMenuItem MenuItem_EnableMultiListSelect_Body;
        private ToolStripMenuItem MenuItem_EnableMultiListSelect_Joint;
        private ContextMenuStrip contextSoftBodyPreset;
        private ToolStripMenuItem CMenuItem_SoftBodyPreset_Reload;
        private ToolStripMenuItem CMenuItem_SoftBodyPreset_Copy;
        private ToolStripSeparator toolStripMenuItem70;
        private ToolStripMenuItem CMenuItem_SoftBodyPreset_Open;
        /// <summary>
        /// Save version choices: auto, 2.0 and 2.1. Saving as 2.0 cannot represent 2.1-only data
        /// such as soft bodies, QDEF, or the extra joint and morph kinds.
        /// </summary>
        private ToolStripMenuItem MenuItem_AtSave;
        private ToolStripMenuItem MenuItem_SaveVersion;
        private ToolStripMenuItem MenuItem_SaveVersion_Auto;
        private ToolStripSeparator toolStripMenuItem68;
        private ToolStripMenuItem MenuItem_SaveVersion_20;
        private ToolStripMenuItem MenuItem_SaveVersion_21;
        /// <summary>
        /// Save option that auto-selects the UVA count.
        /// </summary>
        private ToolStripMenuItem MenuItem_Save_AutoSelectUVA;
        /// <summary>
        /// Joint axis direction combo box and an explain button. The button goes with the
        /// `txtJointExplain` box declared above the controls region.
        /// </summary>
        private Label lblJoint_AxisDir;
        private ComboBox cmbJoint_AxisDir;
        private Button btnJoint_Explain;
        /// <summary>
        /// Impulse morph create item, a morph kind that exists only in PMX 2.1.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Morph_Cerate_Impulse;
        private ToolStripSeparator toolStripMenuItem72;
        private ToolStripMenuItem CMenuItem_Body_IndexCopy;
        /// <summary>
        /// Material duplicate items: material only, with faces, with vertices and faces, or parts.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Material_Duplicate;
        private ToolStripMenuItem CMenuItem_Material_Duplicate_Face;
        private ToolStripMenuItem CMenuItem_Material_Duplicate_VertexFace;
        private ToolStripSeparator toolStripMenuItem73;
        private ToolStripMenuItem CMenuItem_Material_Duplicate_Parts;
        private ToolStripSeparator toolStripMenuItem71;
        private ToolStripMenuItem MenuItem_DuplicateOpen;
        private ToolStripSeparator toolStripMenuItem74;
        private CheckBox chkMorph_Local;
        /// <summary>
        /// Material select mask menu item.
        /// </summary>
        private ToolStripMenuItem MenuItem_Material_SelectMask;
        private ToolStripSeparator toolStripMenuItem75;
        private ToolStripMenuItem MenuItem_Bone_OrderCheck;
        private ToolStripSeparator toolStripMenuItem76;
        private CheckBox chkBone_AppendLocal;
        /// <summary>
        /// Context items that name a body from its bone and a joint from its bodies, using the same
        /// index relations as `cmbBody_Bone` and `cmbJoint_BodyA/B`.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Body_SetNameFromBone;
        private ToolStripSeparator toolStripMenuItem77;
        private ToolStripSeparator toolStripMenuItem79;
        private ToolStripMenuItem CMenuItem_Joint_SetNameFromBody;
        private ToolStripSeparator toolStripMenuItem78;
        private ToolStripMenuItem MenuItem_Material_ColorLimit;
        /// <summary>
        /// Face button declared alongside the face normal labels.
        /// </summary>
        private Button btnFace_NormalVCopy;
        /// <summary>
        /// Tag edit menu item, matching the `m_tagEdit` form reference held by the class.
        /// </summary>
        private ToolStripMenuItem MenuItem_TagEdit;
        private CheckBox chkVertex_SDEF_Visible;
        /// <summary>
        /// Panel grouping the four weight bone name labels, 0–3, one for each bone/weight pair.
        /// </summary>
        private Panel pnlVertex_BonePara;
        private Label lblVertex_WeightBoneName3;
        private Label lblVertex_WeightBoneName2;
        private Label lblVertex_WeightBoneName1;
        private Label lblVertex_WeightBoneName0;
        private ToolStripMenuItem MenuItem_List;
        private ToolStripSeparator toolStripMenuItem80;
        private ToolStripSeparator toolStripMenuItem20;
        /// <summary>
        /// List menu items for re-jump and for disabling jump.
        /// </summary>
        private ToolStripMenuItem MenuItem_ReJump;
        private ToolStripSeparator toolStripMenuItem81;
        private ToolStripMenuItem MenuItem_UnenableJump;
        /// <summary>
        /// Child window control items (follow, limit) that go with the `m_followCtrl` field.
        /// </summary>
        private ToolStripMenuItem MenuItem_ChildCtrl;
        private ToolStripMenuItem MenuItem_FollowChild;
        private ToolStripMenuItem MenuItem_LimitChild;
        /// <summary>
        /// Seven find text boxes: bone, material, morph, node, body, joint and soft body. Vertex,
        /// face and morph offset lists have none.
        /// </summary>
        private TextBox txtBone_Find;
        private TextBox txtMaterial_Find;
        private TextBox txtMorph_Find;
        private TextBox txtNode_Find;
        private TextBox txtBody_Find;
        private TextBox txtJoint_Find;
        private TextBox txtSoftBody_Find;
        /// <summary>
        /// Folder menu items: root, plugin and show readme.
        /// </summary>
        private ToolStripMenuItem MenuItem_Folder;
        private ToolStripMenuItem MenuItem_Folder_Root;
        private ToolStripMenuItem MenuItem_Folder_Plugin;
        private ToolStripSeparator toolStripMenuItem38;
        private ToolStripMenuItem MenuItem_Folder_ShowReadme;
        /// <summary>
        /// Select view items in the material, bone, body and joint context menus.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Material_SelectView;
        private ToolStripMenuItem CMenuItem_Bone_SelectView;
        private ToolStripMenuItem CMenuItem_Body_SelectView;
        private ToolStripSeparator toolStripMenuItem65;
        private ToolStripMenuItem CMenuItem_Joint_SelectView;
        /// <summary>
        /// Bone list icon options (attribute, weight) and the weight bone colour item. They sit
        /// alongside the `m_boneColorIcon` flag for icon frames.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Bone_WeightBoneCol;
        private ToolStripMenuItem MenuItem_Bone_ListIcon;
        private ToolStripMenuItem MenuItem_Bone_ListIcon_Attr;
        private ToolStripMenuItem MenuItem_Bone_ListIcon_Weight;
        /// <summary>
        /// Shortcut key view menu item, matching the `m_scKeyView` state view reference.
        /// </summary>
        private ToolStripMenuItem MenuItem_ShortcutKeyView;
        private ToolStripSeparator toolStripMenuItem83;
        /// <summary>
        /// Name edit context items for material, bone, morph, node, body, joint and soft body. They
        /// go with the `m_nameEdit` view reference and the `MenuItem_NameEdit` menu entry.
        /// </summary>
        private ToolStripMenuItem CMenuItem_Material_NameEdit;
        private ToolStripMenuItem CMenuItem_Bone_NameEdit;
        private ToolStripMenuItem CMenuItem_Morph_NameEdit;
        private ToolStripSeparator toolStripMenuItem84;
        private ToolStripMenuItem CMenuItem_Node_NameEdit;
        private ToolStripMenuItem CMenuItem_Body_NameEdit;
        private ToolStripMenuItem CMenuItem_Joint_NameEdit;
        private ToolStripSeparator toolStripMenuItem85;
        /// <summary>
        /// Soft body name edit item, the last of the seven per-list name edit entries.
        /// </summary>
        private ToolStripMenuItem CMenuItem_SoftBody_NameEdit;
        #endregion
    }
}
