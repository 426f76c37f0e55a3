using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PmxEditor
{
    internal class ViewToolCtrl : UserControl
    {
        #region Property

        public ToolStripButton TB_Bone { get { return tb1_Bone; } }
        public ToolStripButton TB_Vertex { get { return tb2_Vertex; } }
        public ToolStripButton TB_VertexS { get { return tb3_VertexS; } }
        public ToolStripButton TB_BoneI { get { return tb4_BoneI; } }
        public ToolStripButton TB_FaceS { get { return tb5_FaceS; } }
        public ToolStripButton TB_Normal { get { return tb6_Normal; } }
        public ToolStripButton TB_NormalS { get { return tb7_NormalS; } }
        public ToolStripButton TB_Body { get { return tb8_Body; } }
        public ToolStripButton TB_SolidBody { get { return tb9_SolidBody; } }
        public ToolStripButton TB_Joint { get { return tb10_Joint; } }
        public ToolStripButton TB_FrontVertex { get { return tb20_FrontVertex; } }
        public ToolStripButton TB_Weight { get { return tb11_Weight; } }
        public ToolStripButton TB_WeightOnly { get { return tb12_WeightOnly; } }
        public ToolStripButton TB_ColorType { get { return tb13_ColorType; } }
        public ToolStripButton TB_Edge { get { return tb15_Edge; } }
        public ToolStripButton TB_Axis { get { return tb19_Axis; } }

        public ToolStripDropDownButton TB_ShowMode { get { return tb14_ShowMode; } }
        public ToolStripMenuItem TB_Mode1_Solid { get { return MenuItem_Mode1_Solid; } }
        public ToolStripMenuItem TB_Mode2_Flat { get { return MenuItem_Mode2_Flat; } }
        public ToolStripMenuItem TB_Mode3_Wire { get { return MenuItem_Mode3_Wire; } }
        public ToolStripMenuItem TB_Mode4_EdgeWire { get { return MenuItem_Mode4_EdgeWire; } }
        public ToolStripMenuItem TB_Mode6_Weight { get { return MenuItem_Mode6_Weight; } }
        public ToolStripMenuItem TB_Mode6b_WeightType { get { return MenuItem_Mode6b_WeightType; } }
        public ToolStripMenuItem TB_Mode6c_WeightBone { get { return MenuItem_Mode6c_WeightBone; } }
        public ToolStripMenuItem TB_Mode7_UV { get { return MenuItem_Mode7_UV; } }
        public ToolStripMenuItem TB_Mode9_UVTex { get { return MenuItem_Mode9_UVTex; } }

        public ToolStripMenuItem TB_Mode8_UVA { get { return MenuItem_Mode8_UVA; } }
        public ToolStripMenuItem TB_Mode8_UVA1 { get { return MenuItem_Mode8_UVA1; } }
        public ToolStripMenuItem TB_Mode8_UVA2 { get { return MenuItem_Mode8_UVA2; } }
        public ToolStripMenuItem TB_Mode8_UVA3 { get { return MenuItem_Mode8_UVA3; } }
        public ToolStripMenuItem TB_Mode8_UVA4 { get { return MenuItem_Mode8_UVA4; } }
        public ToolStripMenuItem TB_Mode8_UVA_FixW1 { get { return MenuItem_Mode8_UVA_FixW1; } }

        public ToolStripButton TB_SelfShadow { get { return tb18_SelfShadow; } }
        public ToolStripButton TB_FloorShadow { get { return tb17_FloorShadow; } }
        public ToolStripButton TB_PerseOff { get { return tb16_PerseOff; } }
        public ToolStripButton TB_WirePlus { get { return tb20_WirePlus; } }

        #endregion

        #region Function

        public enum TB_ModeType
        {
            Mode1_Solid,
            Mode2_Flat,
            Mode3_Wire,
            Mode4_EdgeWire,
            Mode6_Weight,
            Mode6b_WeightType,
            Mode6c_WeightBone,
            Mode7_UV,
            Mode9_UVTex,
            Mode8_UVA1,
            Mode8_UVA2,
            Mode8_UVA3,
            Mode8_UVA4,
        }

        public void CheckMode(TB_ModeType mode)
        {
            TB_Mode1_Solid.Checked = false;
            TB_Mode2_Flat.Checked = false;
            TB_Mode3_Wire.Checked = false;
            TB_Mode4_EdgeWire.Checked = false;
            TB_Mode6_Weight.Checked = false;
            TB_Mode6b_WeightType.Checked = false;
            TB_Mode6c_WeightBone.Checked = false;
            TB_Mode7_UV.Checked = false;
            TB_Mode9_UVTex.Checked = false;

            TB_Mode8_UVA1.Checked = false;
            TB_Mode8_UVA2.Checked = false;
            TB_Mode8_UVA3.Checked = false;
            TB_Mode8_UVA4.Checked = false;
            
            switch (mode)
            {
                case TB_ModeType.Mode1_Solid: TB_Mode1_Solid.Checked = true; break;
                case TB_ModeType.Mode2_Flat: TB_Mode2_Flat.Checked = true; break;
                case TB_ModeType.Mode3_Wire: TB_Mode3_Wire.Checked = true; break;
                case TB_ModeType.Mode4_EdgeWire: TB_Mode4_EdgeWire.Checked = true; break;
                case TB_ModeType.Mode6_Weight: TB_Mode6_Weight.Checked = true; break;
                case TB_ModeType.Mode6b_WeightType: TB_Mode6b_WeightType.Checked = true; break;
                case TB_ModeType.Mode6c_WeightBone: TB_Mode6c_WeightBone.Checked = true; break;
                case TB_ModeType.Mode7_UV: TB_Mode7_UV.Checked = true; break;
                case TB_ModeType.Mode9_UVTex: TB_Mode9_UVTex.Checked = true; break;
                case TB_ModeType.Mode8_UVA1: TB_Mode8_UVA1.Checked = true; break;
                case TB_ModeType.Mode8_UVA2: TB_Mode8_UVA2.Checked = true; break;
                case TB_ModeType.Mode8_UVA3: TB_Mode8_UVA3.Checked = true; break;
                case TB_ModeType.Mode8_UVA4: TB_Mode8_UVA4.Checked = true; break;
            }
        }

        #endregion

        #region Init
        public ViewToolCtrl()
        {
            InitializeComponent();

            //高さを取る
            this.Height = toolStrip1.Height;
        }

        #endregion


        #region Disposeメソッド

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナでバインドされたコンポーネント
        /// </summary>
        private IContainer components;

        private System.Windows.Forms.ExtToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tb1_Bone;
        private System.Windows.Forms.ToolStripButton tb2_Vertex;
        private System.Windows.Forms.ToolStripButton tb3_VertexS;
        private System.Windows.Forms.ToolStripButton tb4_BoneI;
        private System.Windows.Forms.ToolStripButton tb5_FaceS;
        private System.Windows.Forms.ToolStripButton tb6_Normal;
        private System.Windows.Forms.ToolStripButton tb7_NormalS;
        private System.Windows.Forms.ToolStripButton tb8_Body;
        private System.Windows.Forms.ToolStripButton tb9_SolidBody;
        private System.Windows.Forms.ToolStripButton tb10_Joint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tb11_Weight;
        private System.Windows.Forms.ToolStripButton tb12_WeightOnly;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tb13_ColorType;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripDropDownButton tb14_ShowMode;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode1_Solid;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode2_Flat;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode3_Wire;
        private System.Windows.Forms.ToolStripButton tb15_Edge;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tb16_PerseOff;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode4_EdgeWire;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode6_Weight;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode7_UV;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode8_UVA;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode8_UVA1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode8_UVA2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode8_UVA3;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode8_UVA4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode8_UVA_FixW1;
        private System.Windows.Forms.ToolStripButton tb17_FloorShadow;
        private System.Windows.Forms.ToolStripButton tb18_SelfShadow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tb19_Axis;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode6b_WeightType;
        private System.Windows.Forms.ToolStripButton tb20_FrontVertex;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode9_UVTex;
        private System.Windows.Forms.ToolStripButton tb20_WirePlus;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Mode6c_WeightBone;

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewToolCtrl));
            this.toolStrip1 = new System.Windows.Forms.ExtToolStrip();
            this.tb1_Bone = new System.Windows.Forms.ToolStripButton();
            this.tb2_Vertex = new System.Windows.Forms.ToolStripButton();
            this.tb3_VertexS = new System.Windows.Forms.ToolStripButton();
            this.tb4_BoneI = new System.Windows.Forms.ToolStripButton();
            this.tb5_FaceS = new System.Windows.Forms.ToolStripButton();
            this.tb6_Normal = new System.Windows.Forms.ToolStripButton();
            this.tb7_NormalS = new System.Windows.Forms.ToolStripButton();
            this.tb8_Body = new System.Windows.Forms.ToolStripButton();
            this.tb9_SolidBody = new System.Windows.Forms.ToolStripButton();
            this.tb10_Joint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tb20_FrontVertex = new System.Windows.Forms.ToolStripButton();
            this.tb11_Weight = new System.Windows.Forms.ToolStripButton();
            this.tb12_WeightOnly = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tb19_Axis = new System.Windows.Forms.ToolStripButton();
            this.tb13_ColorType = new System.Windows.Forms.ToolStripButton();
            this.tb15_Edge = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tb14_ShowMode = new System.Windows.Forms.ToolStripDropDownButton();
            this.MenuItem_Mode1_Solid = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode2_Flat = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Mode3_Wire = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode4_EdgeWire = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Mode6_Weight = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode6c_WeightBone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode6b_WeightType = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Mode7_UV = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode9_UVTex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode8_UVA = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode8_UVA1 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode8_UVA2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode8_UVA3 = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Mode8_UVA4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Mode8_UVA_FixW1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tb20_WirePlus = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tb17_FloorShadow = new System.Windows.Forms.ToolStripButton();
            this.tb18_SelfShadow = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tb16_PerseOff = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tb1_Bone,
            this.tb2_Vertex,
            this.tb3_VertexS,
            this.tb4_BoneI,
            this.tb5_FaceS,
            this.tb6_Normal,
            this.tb7_NormalS,
            this.tb8_Body,
            this.tb9_SolidBody,
            this.tb10_Joint,
            this.toolStripSeparator1,
            this.tb20_FrontVertex,
            this.tb11_Weight,
            this.tb12_WeightOnly,
            this.toolStripSeparator2,
            this.tb19_Axis,
            this.tb13_ColorType,
            this.tb15_Edge,
            this.toolStripSeparator3,
            this.tb14_ShowMode,
            this.tb20_WirePlus,
            this.toolStripSeparator4,
            this.tb17_FloorShadow,
            this.tb18_SelfShadow,
            this.toolStripSeparator5,
            this.tb16_PerseOff,
            this.toolStripSeparator6});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(717, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tb1_Bone
            // 
            this.tb1_Bone.CheckOnClick = true;
            this.tb1_Bone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb1_Bone.Image = global::PmxEditorLib.Properties.Resources.ic01_bone;
            this.tb1_Bone.ImageTransparentColor = System.Drawing.Color.White;
            this.tb1_Bone.Name = "tb1_Bone";
            this.tb1_Bone.Size = new System.Drawing.Size(23, 22);
            this.tb1_Bone.Text = "ボーン";
            // 
            // tb2_Vertex
            // 
            this.tb2_Vertex.CheckOnClick = true;
            this.tb2_Vertex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb2_Vertex.Image = global::PmxEditorLib.Properties.Resources.ic02_vertex;
            this.tb2_Vertex.ImageTransparentColor = System.Drawing.Color.White;
            this.tb2_Vertex.Name = "tb2_Vertex";
            this.tb2_Vertex.Size = new System.Drawing.Size(23, 22);
            this.tb2_Vertex.Text = "頂点";
            // 
            // tb3_VertexS
            // 
            this.tb3_VertexS.CheckOnClick = true;
            this.tb3_VertexS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb3_VertexS.Image = global::PmxEditorLib.Properties.Resources.ic03_vertexS;
            this.tb3_VertexS.ImageTransparentColor = System.Drawing.Color.White;
            this.tb3_VertexS.Name = "tb3_VertexS";
            this.tb3_VertexS.Size = new System.Drawing.Size(23, 22);
            this.tb3_VertexS.Text = "選択頂点";
            // 
            // tb4_BoneI
            // 
            this.tb4_BoneI.CheckOnClick = true;
            this.tb4_BoneI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb4_BoneI.Image = global::PmxEditorLib.Properties.Resources.ic04_boneI;
            this.tb4_BoneI.ImageTransparentColor = System.Drawing.Color.White;
            this.tb4_BoneI.Name = "tb4_BoneI";
            this.tb4_BoneI.Size = new System.Drawing.Size(23, 22);
            this.tb4_BoneI.Text = "非表示ボーン";
            // 
            // tb5_FaceS
            // 
            this.tb5_FaceS.CheckOnClick = true;
            this.tb5_FaceS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb5_FaceS.Image = global::PmxEditorLib.Properties.Resources.ic05_faceS;
            this.tb5_FaceS.ImageTransparentColor = System.Drawing.Color.White;
            this.tb5_FaceS.Name = "tb5_FaceS";
            this.tb5_FaceS.Size = new System.Drawing.Size(23, 22);
            this.tb5_FaceS.Text = "選択面";
            // 
            // tb6_Normal
            // 
            this.tb6_Normal.CheckOnClick = true;
            this.tb6_Normal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb6_Normal.Image = global::PmxEditorLib.Properties.Resources.ic06_normal;
            this.tb6_Normal.ImageTransparentColor = System.Drawing.Color.White;
            this.tb6_Normal.Name = "tb6_Normal";
            this.tb6_Normal.Size = new System.Drawing.Size(23, 22);
            this.tb6_Normal.Text = "法線";
            // 
            // tb7_NormalS
            // 
            this.tb7_NormalS.CheckOnClick = true;
            this.tb7_NormalS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb7_NormalS.Image = global::PmxEditorLib.Properties.Resources.ic07_normalS;
            this.tb7_NormalS.ImageTransparentColor = System.Drawing.Color.White;
            this.tb7_NormalS.Name = "tb7_NormalS";
            this.tb7_NormalS.Size = new System.Drawing.Size(23, 22);
            this.tb7_NormalS.Text = "選択法線";
            // 
            // tb8_Body
            // 
            this.tb8_Body.CheckOnClick = true;
            this.tb8_Body.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb8_Body.Image = global::PmxEditorLib.Properties.Resources.ic08_body;
            this.tb8_Body.ImageTransparentColor = System.Drawing.Color.White;
            this.tb8_Body.Name = "tb8_Body";
            this.tb8_Body.Size = new System.Drawing.Size(23, 22);
            this.tb8_Body.Text = "剛体(線)";
            // 
            // tb9_SolidBody
            // 
            this.tb9_SolidBody.CheckOnClick = true;
            this.tb9_SolidBody.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb9_SolidBody.Image = global::PmxEditorLib.Properties.Resources.ic09_solidBody;
            this.tb9_SolidBody.ImageTransparentColor = System.Drawing.Color.White;
            this.tb9_SolidBody.Name = "tb9_SolidBody";
            this.tb9_SolidBody.Size = new System.Drawing.Size(23, 22);
            this.tb9_SolidBody.Text = "剛体(形)";
            // 
            // tb10_Joint
            // 
            this.tb10_Joint.CheckOnClick = true;
            this.tb10_Joint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb10_Joint.Image = global::PmxEditorLib.Properties.Resources.ic10_joint;
            this.tb10_Joint.ImageTransparentColor = System.Drawing.Color.White;
            this.tb10_Joint.Name = "tb10_Joint";
            this.tb10_Joint.Size = new System.Drawing.Size(23, 22);
            this.tb10_Joint.Text = "Joint";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tb20_FrontVertex
            // 
            this.tb20_FrontVertex.CheckOnClick = true;
            this.tb20_FrontVertex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tb20_FrontVertex.Image = ((System.Drawing.Image)(resources.GetObject("tb20_FrontVertex.Image")));
            this.tb20_FrontVertex.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tb20_FrontVertex.Name = "tb20_FrontVertex";
            this.tb20_FrontVertex.Size = new System.Drawing.Size(35, 22);
            this.tb20_FrontVertex.Text = "表頂";
            this.tb20_FrontVertex.ToolTipText = "正面側の頂点のみ";
            // 
            // tb11_Weight
            // 
            this.tb11_Weight.CheckOnClick = true;
            this.tb11_Weight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb11_Weight.Image = global::PmxEditorLib.Properties.Resources.ic11_weight;
            this.tb11_Weight.ImageTransparentColor = System.Drawing.Color.White;
            this.tb11_Weight.Name = "tb11_Weight";
            this.tb11_Weight.Size = new System.Drawing.Size(23, 22);
            this.tb11_Weight.Text = "ボーンウェイト表示";
            // 
            // tb12_WeightOnly
            // 
            this.tb12_WeightOnly.CheckOnClick = true;
            this.tb12_WeightOnly.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tb12_WeightOnly.Image = ((System.Drawing.Image)(resources.GetObject("tb12_WeightOnly.Image")));
            this.tb12_WeightOnly.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tb12_WeightOnly.Name = "tb12_WeightOnly";
            this.tb12_WeightOnly.Size = new System.Drawing.Size(23, 22);
            this.tb12_WeightOnly.Text = "ﾉﾐ";
            this.tb12_WeightOnly.ToolTipText = "影響頂点のみ";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tb19_Axis
            // 
            this.tb19_Axis.CheckOnClick = true;
            this.tb19_Axis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tb19_Axis.Image = ((System.Drawing.Image)(resources.GetObject("tb19_Axis.Image")));
            this.tb19_Axis.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tb19_Axis.Name = "tb19_Axis";
            this.tb19_Axis.Size = new System.Drawing.Size(23, 22);
            this.tb19_Axis.Text = "軸";
            this.tb19_Axis.ToolTipText = "軸平面";
            // 
            // tb13_ColorType
            // 
            this.tb13_ColorType.CheckOnClick = true;
            this.tb13_ColorType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tb13_ColorType.Image = global::PmxEditorLib.Properties.Resources.ic13_mmd;
            this.tb13_ColorType.ImageTransparentColor = System.Drawing.Color.White;
            this.tb13_ColorType.Name = "tb13_ColorType";
            this.tb13_ColorType.Size = new System.Drawing.Size(23, 22);
            this.tb13_ColorType.Text = "Toon適応";
            this.tb13_ColorType.ToolTipText = "Toon適応";
            // 
            // tb15_Edge
            // 
            this.tb15_Edge.CheckOnClick = true;
            this.tb15_Edge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tb15_Edge.Image = ((System.Drawing.Image)(resources.GetObject("tb15_Edge.Image")));
            this.tb15_Edge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tb15_Edge.Name = "tb15_Edge";
            this.tb15_Edge.Size = new System.Drawing.Size(35, 22);
            this.tb15_Edge.Text = "ｴｯｼﾞ";
            this.tb15_Edge.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tb15_Edge.ToolTipText = "エッジ表示";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tb14_ShowMode
            // 
            this.tb14_ShowMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tb14_ShowMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Mode1_Solid,
            this.MenuItem_Mode2_Flat,
            this.toolStripMenuItem1,
            this.MenuItem_Mode3_Wire,
            this.MenuItem_Mode4_EdgeWire,
            this.toolStripMenuItem2,
            this.MenuItem_Mode6_Weight,
            this.MenuItem_Mode6c_WeightBone,
            this.MenuItem_Mode6b_WeightType,
            this.toolStripMenuItem3,
            this.MenuItem_Mode7_UV,
            this.MenuItem_Mode9_UVTex,
            this.MenuItem_Mode8_UVA});
            this.tb14_ShowMode.Font = new System.Drawing.Font("メイリオ", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.tb14_ShowMode.Image = ((System.Drawing.Image)(resources.GetObject("tb14_ShowMode.Image")));
            this.tb14_ShowMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tb14_ShowMode.Name = "tb14_ShowMode";
            this.tb14_ShowMode.Size = new System.Drawing.Size(52, 22);
            this.tb14_ShowMode.Text = "mode";
            this.tb14_ShowMode.ToolTipText = "表示形式";
            // 
            // MenuItem_Mode1_Solid
            // 
            this.MenuItem_Mode1_Solid.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MenuItem_Mode1_Solid.Name = "MenuItem_Mode1_Solid";
            this.MenuItem_Mode1_Solid.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode1_Solid.Text = "通常(&N)";
            this.MenuItem_Mode1_Solid.ToolTipText = "通常表示";
            // 
            // MenuItem_Mode2_Flat
            // 
            this.MenuItem_Mode2_Flat.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MenuItem_Mode2_Flat.Name = "MenuItem_Mode2_Flat";
            this.MenuItem_Mode2_Flat.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode2_Flat.Text = "Flat(&F)";
            this.MenuItem_Mode2_Flat.ToolTipText = "フラット表示";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(160, 6);
            // 
            // MenuItem_Mode3_Wire
            // 
            this.MenuItem_Mode3_Wire.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MenuItem_Mode3_Wire.Name = "MenuItem_Mode3_Wire";
            this.MenuItem_Mode3_Wire.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode3_Wire.Text = "Wire(&W)";
            this.MenuItem_Mode3_Wire.ToolTipText = "ワイヤー表示";
            // 
            // MenuItem_Mode4_EdgeWire
            // 
            this.MenuItem_Mode4_EdgeWire.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MenuItem_Mode4_EdgeWire.Name = "MenuItem_Mode4_EdgeWire";
            this.MenuItem_Mode4_EdgeWire.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode4_EdgeWire.Text = "Wire(単色)(&E)";
            this.MenuItem_Mode4_EdgeWire.ToolTipText = "ワイヤー表示(輪郭のみ)";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(160, 6);
            // 
            // MenuItem_Mode6_Weight
            // 
            this.MenuItem_Mode6_Weight.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MenuItem_Mode6_Weight.Name = "MenuItem_Mode6_Weight";
            this.MenuItem_Mode6_Weight.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode6_Weight.Text = "Weight(&D)";
            this.MenuItem_Mode6_Weight.ToolTipText = "ウェイト表示";
            // 
            // MenuItem_Mode6c_WeightBone
            // 
            this.MenuItem_Mode6c_WeightBone.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MenuItem_Mode6c_WeightBone.Name = "MenuItem_Mode6c_WeightBone";
            this.MenuItem_Mode6c_WeightBone.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode6c_WeightBone.Text = "WeightBone(&B)";
            this.MenuItem_Mode6c_WeightBone.ToolTipText = "ウェイト表示(ボーン指定色)";
            // 
            // MenuItem_Mode6b_WeightType
            // 
            this.MenuItem_Mode6b_WeightType.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MenuItem_Mode6b_WeightType.Name = "MenuItem_Mode6b_WeightType";
            this.MenuItem_Mode6b_WeightType.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode6b_WeightType.Text = "WeightType(&T)";
            this.MenuItem_Mode6b_WeightType.ToolTipText = "ウェイトタイプ表示";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(160, 6);
            // 
            // MenuItem_Mode7_UV
            // 
            this.MenuItem_Mode7_UV.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MenuItem_Mode7_UV.Name = "MenuItem_Mode7_UV";
            this.MenuItem_Mode7_UV.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode7_UV.Text = "UV(&U)";
            this.MenuItem_Mode7_UV.ToolTipText = "UV表示";
            // 
            // MenuItem_Mode9_UVTex
            // 
            this.MenuItem_Mode9_UVTex.Name = "MenuItem_Mode9_UVTex";
            this.MenuItem_Mode9_UVTex.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode9_UVTex.Text = "UVTex(&X)";
            this.MenuItem_Mode9_UVTex.ToolTipText = "UVテクスチャ表示";
            // 
            // MenuItem_Mode8_UVA
            // 
            this.MenuItem_Mode8_UVA.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Mode8_UVA1,
            this.MenuItem_Mode8_UVA2,
            this.MenuItem_Mode8_UVA3,
            this.MenuItem_Mode8_UVA4,
            this.toolStripMenuItem6,
            this.MenuItem_Mode8_UVA_FixW1});
            this.MenuItem_Mode8_UVA.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MenuItem_Mode8_UVA.Name = "MenuItem_Mode8_UVA";
            this.MenuItem_Mode8_UVA.Size = new System.Drawing.Size(163, 22);
            this.MenuItem_Mode8_UVA.Text = "追加UV(&A)";
            this.MenuItem_Mode8_UVA.ToolTipText = "追加UV表示";
            // 
            // MenuItem_Mode8_UVA1
            // 
            this.MenuItem_Mode8_UVA1.Name = "MenuItem_Mode8_UVA1";
            this.MenuItem_Mode8_UVA1.Size = new System.Drawing.Size(164, 22);
            this.MenuItem_Mode8_UVA1.Text = "追加UV1(&1)";
            this.MenuItem_Mode8_UVA1.ToolTipText = "追加UV1表示";
            // 
            // MenuItem_Mode8_UVA2
            // 
            this.MenuItem_Mode8_UVA2.Name = "MenuItem_Mode8_UVA2";
            this.MenuItem_Mode8_UVA2.Size = new System.Drawing.Size(164, 22);
            this.MenuItem_Mode8_UVA2.Text = "追加UV2(&2)";
            this.MenuItem_Mode8_UVA2.ToolTipText = "追加UV2表示";
            // 
            // MenuItem_Mode8_UVA3
            // 
            this.MenuItem_Mode8_UVA3.Name = "MenuItem_Mode8_UVA3";
            this.MenuItem_Mode8_UVA3.Size = new System.Drawing.Size(164, 22);
            this.MenuItem_Mode8_UVA3.Text = "追加UV3(&3)";
            this.MenuItem_Mode8_UVA3.ToolTipText = "追加UV3表示";
            // 
            // MenuItem_Mode8_UVA4
            // 
            this.MenuItem_Mode8_UVA4.Name = "MenuItem_Mode8_UVA4";
            this.MenuItem_Mode8_UVA4.Size = new System.Drawing.Size(164, 22);
            this.MenuItem_Mode8_UVA4.Text = "追加UV4(&4)";
            this.MenuItem_Mode8_UVA4.ToolTipText = "追加UV4表示";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(161, 6);
            // 
            // MenuItem_Mode8_UVA_FixW1
            // 
            this.MenuItem_Mode8_UVA_FixW1.CheckOnClick = true;
            this.MenuItem_Mode8_UVA_FixW1.Name = "MenuItem_Mode8_UVA_FixW1";
            this.MenuItem_Mode8_UVA_FixW1.Size = new System.Drawing.Size(164, 22);
            this.MenuItem_Mode8_UVA_FixW1.Text = "/W値1.0固定(&F)";
            this.MenuItem_Mode8_UVA_FixW1.ToolTipText = "追加UVのW値を1.0固定";
            // 
            // tb20_WirePlus
            // 
            this.tb20_WirePlus.CheckOnClick = true;
            this.tb20_WirePlus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tb20_WirePlus.Image = ((System.Drawing.Image)(resources.GetObject("tb20_WirePlus.Image")));
            this.tb20_WirePlus.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tb20_WirePlus.Name = "tb20_WirePlus";
            this.tb20_WirePlus.Size = new System.Drawing.Size(43, 22);
            this.tb20_WirePlus.Text = "Wire+";
            this.tb20_WirePlus.ToolTipText = "ワイヤー追加表示";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tb17_FloorShadow
            // 
            this.tb17_FloorShadow.CheckOnClick = true;
            this.tb17_FloorShadow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tb17_FloorShadow.Image = ((System.Drawing.Image)(resources.GetObject("tb17_FloorShadow.Image")));
            this.tb17_FloorShadow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tb17_FloorShadow.Name = "tb17_FloorShadow";
            this.tb17_FloorShadow.Size = new System.Drawing.Size(23, 22);
            this.tb17_FloorShadow.Text = "影";
            this.tb17_FloorShadow.ToolTipText = "地面影";
            // 
            // tb18_SelfShadow
            // 
            this.tb18_SelfShadow.CheckOnClick = true;
            this.tb18_SelfShadow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tb18_SelfShadow.Image = ((System.Drawing.Image)(resources.GetObject("tb18_SelfShadow.Image")));
            this.tb18_SelfShadow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tb18_SelfShadow.Name = "tb18_SelfShadow";
            this.tb18_SelfShadow.Size = new System.Drawing.Size(29, 22);
            this.tb18_SelfShadow.Text = "S影";
            this.tb18_SelfShadow.ToolTipText = "セルフシャドウ";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // tb16_PerseOff
            // 
            this.tb16_PerseOff.CheckOnClick = true;
            this.tb16_PerseOff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tb16_PerseOff.Image = ((System.Drawing.Image)(resources.GetObject("tb16_PerseOff.Image")));
            this.tb16_PerseOff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tb16_PerseOff.Name = "tb16_PerseOff";
            this.tb16_PerseOff.Size = new System.Drawing.Size(23, 22);
            this.tb16_PerseOff.Text = "正";
            this.tb16_PerseOff.ToolTipText = "パースOFF";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // ViewToolCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.toolStrip1);
            this.Name = "ViewToolCtrl";
            this.Size = new System.Drawing.Size(717, 34);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
