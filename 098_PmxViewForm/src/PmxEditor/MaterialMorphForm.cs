/*
 * Edits one material morph offset. Set fills a combo box with the operation and puts every
 * component of the colors, edge size, texture, sphere and toon values in its own text box. Get
 * reads them back into a MorphData, starting from the data last passed to Set and overwriting each
 * field through Val, so a box whose text is not a number leaves that field as Set gave it. Set
 * should therefore be called before the dialog is shown, and Get after it closes.
 */
using System;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor.Dialog
{
    /// <summary>
    /// 材質モーフのオフセット(演算と各値)の編集ダイアログ
    /// </summary>
    public partial class MaterialMorphForm : Form
    {
        // Set された値。数値にならない欄はこの値のまま返す
        PmxMaterialMorph.MorphData m_data;

        public MaterialMorphForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 演算と各値を表示
        /// </summary>
        public void Set(PmxMaterialMorph.OpType op, PmxMaterialMorph.MorphData data)
        {
            m_data = data;
            // The combo items must follow the numeric order of OpType, because the enum is cast to
            // an index here and that index is cast back to OpType in Get.
            cmbOp.SelectedIndex = (int)op;

            txtDif_R.Text = data.Diffuse.X.ToString();
            txtDif_G.Text = data.Diffuse.Y.ToString();
            txtDif_B.Text = data.Diffuse.Z.ToString();
            txtDif_A.Text = data.Diffuse.W.ToString();

            txtSpe_R.Text = data.Specular.X.ToString();
            txtSpe_G.Text = data.Specular.Y.ToString();
            txtSpe_B.Text = data.Specular.Z.ToString();
            // The fourth Specular component goes to the power box, while Ambient below fills only
            // three boxes, X to Z.
            txtSpe_Pw.Text = data.Specular.W.ToString();

            txtAmb_R.Text = data.Ambient.X.ToString();
            txtAmb_G.Text = data.Ambient.Y.ToString();
            txtAmb_B.Text = data.Ambient.Z.ToString();

            txtEdgeCol_R.Text = data.EdgeColor.X.ToString();
            txtEdgeCol_G.Text = data.EdgeColor.Y.ToString();
            txtEdgeCol_B.Text = data.EdgeColor.Z.ToString();
            txtEdgeCol_A.Text = data.EdgeColor.W.ToString();
            txtEdgeSize.Text = data.EdgeSize.ToString();

            txtTex_R.Text = data.Tex.X.ToString();
            txtTex_G.Text = data.Tex.Y.ToString();
            txtTex_B.Text = data.Tex.Z.ToString();
            txtTex_A.Text = data.Tex.W.ToString();

            txtSph_R.Text = data.Sphere.X.ToString();
            txtSph_G.Text = data.Sphere.Y.ToString();
            txtSph_B.Text = data.Sphere.Z.ToString();
            txtSph_A.Text = data.Sphere.W.ToString();

            txtToon_R.Text = data.Toon.X.ToString();
            txtToon_G.Text = data.Toon.Y.ToString();
            txtToon_B.Text = data.Toon.Z.ToString();
            txtToon_A.Text = data.Toon.W.ToString();
        }

        /// <summary>
        /// 入力された演算と各値
        /// </summary>
        public PmxMaterialMorph.MorphData Get(out PmxMaterialMorph.OpType op)
        {
            op = (PmxMaterialMorph.OpType)cmbOp.SelectedIndex;
            // Starting from the stored data is what lets an unparsable box fall back to the value
            // Set showed.
            PmxMaterialMorph.MorphData d = m_data;

            // For example, if Diffuse.X was 0.5 and the red box now reads "abc" or is empty, Val
            // returns 0.5; if it reads "0.8", Diffuse.X becomes 0.8.
            d.Diffuse.X = Val(txtDif_R, d.Diffuse.X);
            d.Diffuse.Y = Val(txtDif_G, d.Diffuse.Y);
            d.Diffuse.Z = Val(txtDif_B, d.Diffuse.Z);
            d.Diffuse.W = Val(txtDif_A, d.Diffuse.W);

            d.Specular.X = Val(txtSpe_R, d.Specular.X);
            d.Specular.Y = Val(txtSpe_G, d.Specular.Y);
            d.Specular.Z = Val(txtSpe_B, d.Specular.Z);
            d.Specular.W = Val(txtSpe_Pw, d.Specular.W);

            d.Ambient.X = Val(txtAmb_R, d.Ambient.X);
            d.Ambient.Y = Val(txtAmb_G, d.Ambient.Y);
            d.Ambient.Z = Val(txtAmb_B, d.Ambient.Z);

            d.EdgeColor.X = Val(txtEdgeCol_R, d.EdgeColor.X);
            d.EdgeColor.Y = Val(txtEdgeCol_G, d.EdgeColor.Y);
            d.EdgeColor.Z = Val(txtEdgeCol_B, d.EdgeColor.Z);
            d.EdgeColor.W = Val(txtEdgeCol_A, d.EdgeColor.W);
            d.EdgeSize = Val(txtEdgeSize, d.EdgeSize);

            d.Tex.X = Val(txtTex_R, d.Tex.X);
            d.Tex.Y = Val(txtTex_G, d.Tex.Y);
            d.Tex.Z = Val(txtTex_B, d.Tex.Z);
            d.Tex.W = Val(txtTex_A, d.Tex.W);

            d.Sphere.X = Val(txtSph_R, d.Sphere.X);
            d.Sphere.Y = Val(txtSph_G, d.Sphere.Y);
            d.Sphere.Z = Val(txtSph_B, d.Sphere.Z);
            d.Sphere.W = Val(txtSph_A, d.Sphere.W);

            d.Toon.X = Val(txtToon_R, d.Toon.X);
            d.Toon.Y = Val(txtToon_G, d.Toon.Y);
            d.Toon.Z = Val(txtToon_B, d.Toon.Z);
            d.Toon.W = Val(txtToon_A, d.Toon.W);
            return d;
        }

        // 欄の数値。数値にならなければ def
        static float Val(TextBox t, float def)
        {
            float v;
            // A failed parse still sets v, to 0, which is why the result picks def instead of v.
            return float.TryParse(t.Text, out v) ? v : def;
        }
    }
}
