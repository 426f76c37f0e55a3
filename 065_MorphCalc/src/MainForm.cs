/*
 * Lists the morphs of the PMX model open in the host editor across five tabs and builds new vertex
 * morphs from the user's picks. These are sums or differences of two morphs, X/Y/Z splits,
 * weighted blends, copies without the vertices selected in the view, and splits at a coordinate.
 * SetHostArgs must run first, because InitializeValue stores the host, builders, connectors and
 * current model in fields that every method shares. Each run handler re-reads the model, appends
 * its morphs to PMX.Morph, sends the model back through UpdateModel and rebuilds its tab in
 * finally. List rows serve directly as PMX.Morph indices.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.SDX;

namespace MorphCalc
{
    /// <summary>
    /// メインフォーム
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        #region 宣言

        #region （共通部分）
        /// <summary>
        /// Run arguments from the host. InitializeValue reads args.Host, so SetHostArgs must store
        /// this before any refresh, including one from a tab click; otherwise a
        /// NullReferenceException follows.
        /// </summary>
        private IPERunArgs args;
        #endregion

        #region 上段（ListBoxA/ListBoxB）
        //頂点モーフリストとその情報を格納する変数
        private System.Windows.Forms.ListBox listBoxA;
        //頂点モーフリストとその情報を格納する変数
        private System.Windows.Forms.ListBox listBoxB;
        #endregion

        #region 中段（RadioButton）
        //足すを選択するラジオボタンを格納する変数
        private System.Windows.Forms.RadioButton PlusRadio;
        //引くを選択するラジオボタンを格納する変数
        private System.Windows.Forms.RadioButton MinusRadio;
        #endregion

        #region パーツ（各種パーツ格納用）
        //コンポーネントの管理と格納用
        private System.ComponentModel.IContainer components = null;
        //グループボックスを格納する変数
        private System.Windows.Forms.GroupBox groupBox1;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label1;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label2;
        //ボタンを格納する変数
        private System.Windows.Forms.Button calcexec;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label3;
        //タブコントロール用（ブラウザなどのタブメニューの入れ物）
        private System.Windows.Forms.TabControl tabControl1;
        //タブ画面１の変数
        private System.Windows.Forms.TabPage tabPage1;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label5;
        //ボタンを格納する変数
        private System.Windows.Forms.Button calcexec1;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label4;
        //頂点モーフリストを格納する変数
        private System.Windows.Forms.ListBox listBox1A;
        //タブ画面２の変数
        private System.Windows.Forms.TabPage tabPage2;
        //タブ画面３の変数
        private System.Windows.Forms.TabPage tabPage3;
        //パネルを格納する変数
        private System.Windows.Forms.Panel panel1;
        //ボタンを格納する変数
        private System.Windows.Forms.Button calxexec3;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label6;
        //テキストボックスを格納する変数
        private System.Windows.Forms.TextBox BlendMorphName;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label7;
        //タブ画面４の変数
        private System.Windows.Forms.TabPage tabPage4;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label8;
        //頂点モーフリストを格納する変数
        private System.Windows.Forms.ListBox listBox4A;
        //ボタンを格納する変数
        private System.Windows.Forms.Button calxexec4;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label9;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label11;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label10;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label12;
        //テキストボックスを格納する変数
        private System.Windows.Forms.TextBox suffix;
        //タブ画面５の変数
        private System.Windows.Forms.TabPage tabPage5;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label13;
        //頂点モーフリストを格納する変数
        private System.Windows.Forms.ListBox listBox5A;
        //ボタンを格納する変数
        private System.Windows.Forms.Button calcexec5A;
        //ボタンを格納する変数
        private System.Windows.Forms.Button calcexec5B;
        //ボタンを格納する変数
        private System.Windows.Forms.Button calcexec5C;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label17;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label16;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label15;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label14;
        //数値入力を格納する変数
        private System.Windows.Forms.NumericUpDown SepZ;
        //数値入力を格納する変数
        private System.Windows.Forms.NumericUpDown SepX;
        //数値入力を格納する変数
        private System.Windows.Forms.NumericUpDown SepY;
        //ラベルを格納する変数
        private System.Windows.Forms.Label label18;
        #endregion

        #region Pmx編集用変数
        /// <summary>
        /// ホスト(args.Host)
        /// </summary>
        public IPEPluginHost host = null;
        /// <summary>
        /// ビルダー(host.Builder)
        /// </summary>
        public IPEBuilder builder;
        /// <summary>
        /// ショートビルダー(host.Builder.SC)
        /// </summary>
        public IPEShortBuilder bd;
        /// <summary>
        /// コネクター(host.Connector)
        /// </summary>
        public IPEConnector connect;
        /// <summary>
        /// PXモデル(host.Connector.Pmx.GetCurrentState())
        /// </summary>
        public IPXPmx PMX;
        /// <summary>
        /// フォームコネクター(host.Connector.Form)
        /// </summary>
        public PEPlugin.Form.IPEFormConnector Form;
        /// <summary>
        /// 表示処理コネクター(host.Connector.View.PmxView)
        /// </summary>
        public IPXPmxViewConnector PMXView;
        /// <summary>
        /// 表示処理コネクター(host.Connector.View.PMDView)
        /// </summary>
        public IPEPMDViewConnector PMDView;
        #endregion

        #endregion

        #region コンポーネント管理
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, when disposing is true.
            // InitializeComponent never assigns components, so it stays null and this branch is
            // skipped.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form disposal also releases the child controls, including the rows that
            // InitializedTabPage3 last placed in panel1.
            base.Dispose(disposing);
        }
        #endregion

        #region Windows フォーム デザイナで生成されたコード


        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            listBoxA = new ListBox();
            listBoxB = new ListBox();
            PlusRadio = new RadioButton();
            MinusRadio = new RadioButton();
            groupBox1 = new GroupBox();
            label1 = new Label();
            label2 = new Label();
            calcexec = new Button();
            label3 = new Label();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            label5 = new Label();
            calcexec1 = new Button();
            label4 = new Label();
            listBox1A = new ListBox();
            tabPage2 = new TabPage();
            label12 = new Label();
            suffix = new TextBox();
            tabPage3 = new TabPage();
            label7 = new Label();
            label6 = new Label();
            BlendMorphName = new TextBox();
            calxexec3 = new Button();
            panel1 = new Panel();
            label11 = new Label();
            label10 = new Label();
            tabPage4 = new TabPage();
            label9 = new Label();
            calxexec4 = new Button();
            label8 = new Label();
            listBox4A = new ListBox();
            tabPage5 = new TabPage();
            label18 = new Label();
            SepZ = new NumericUpDown();
            SepX = new NumericUpDown();
            SepY = new NumericUpDown();
            label17 = new Label();
            label16 = new Label();
            label15 = new Label();
            label14 = new Label();
            calcexec5A = new Button();
            calcexec5B = new Button();
            calcexec5C = new Button();
            label13 = new Label();
            listBox5A = new ListBox();
            groupBox1.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            tabPage3.SuspendLayout();
            panel1.SuspendLayout();
            tabPage4.SuspendLayout();
            tabPage5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(SepZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(SepX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(SepY)).BeginInit();
            SuspendLayout();
            // 
            // listBoxA
            // 
            listBoxA.FormattingEnabled = true;
            listBoxA.ImeMode = System.Windows.Forms.ImeMode.Off;
            listBoxA.ItemHeight = 16;
            listBoxA.Location = new System.Drawing.Point(16, 43);
            listBoxA.Name = "listBoxA";
            listBoxA.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            listBoxA.Size = new System.Drawing.Size(166, 468);
            listBoxA.TabIndex = 0;
            // 
            // listBoxB
            // 
            listBoxB.FormattingEnabled = true;
            listBoxB.ItemHeight = 16;
            listBoxB.Location = new System.Drawing.Point(305, 43);
            listBoxB.Name = "listBoxB";
            listBoxB.Size = new System.Drawing.Size(169, 468);
            listBoxB.TabIndex = 1;
            // 
            // PlusRadio
            // 
            PlusRadio.AutoSize = true;
            PlusRadio.Checked = true;
            PlusRadio.Location = new System.Drawing.Point(13, 32);
            PlusRadio.Name = "PlusRadio";
            PlusRadio.Size = new System.Drawing.Size(45, 16);
            PlusRadio.TabIndex = 2;
            PlusRadio.TabStop = true;
            PlusRadio.Text = "足す";
            PlusRadio.UseVisualStyleBackColor = true;
            // 
            // MinusRadio
            // 
            MinusRadio.AutoSize = true;
            MinusRadio.Location = new System.Drawing.Point(13, 54);
            MinusRadio.Name = "MinusRadio";
            MinusRadio.Size = new System.Drawing.Size(41, 16);
            MinusRadio.TabIndex = 3;
            MinusRadio.Text = "引く";
            MinusRadio.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(MinusRadio);
            groupBox1.Controls.Add(PlusRadio);
            groupBox1.Location = new System.Drawing.Point(188, 43);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(111, 112);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            groupBox1.Text = "演算方法";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(16, 16);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(115, 16);
            label1.TabIndex = 5;
            label1.Text = "基準頂点モーフ";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(303, 16);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(115, 16);
            label2.TabIndex = 6;
            label2.Text = "差分頂点モーフ";
            // 
            // calcexec
            // 
            calcexec.Location = new System.Drawing.Point(492, 439);
            calcexec.Name = "calcexec";
            calcexec.Size = new System.Drawing.Size(212, 72);
            calcexec.TabIndex = 7;
            calcexec.Text = "実行";
            calcexec.UseVisualStyleBackColor = true;
            calcexec.Click += new System.EventHandler(calcexec_Click);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            label3.Location = new System.Drawing.Point(489, 43);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(394, 189);
            label3.TabIndex = 8;
            label3.Text = "基準頂点モーフと差分頂点モーフを選択し、\r\n演算方法にチェックを入れ、実行ボタンを押すと\r\n頂点モーフAと頂点モーフBのオフセット値を\r\n演算方法に合わせて計算します。\r\n\r\nまた、基準頂点モーフは複数選択できます。\r\n\r\n※注意\r\n頂点番号を元に比較し計算しています。\r\n";
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Controls.Add(tabPage4);
            tabControl1.Controls.Add(tabPage5);
            tabControl1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            tabControl1.Location = new System.Drawing.Point(12, 12);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(978, 563);
            tabControl1.TabIndex = 9;
            tabControl1.Click += new System.EventHandler(tabControl1_Click);
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(label5);
            tabPage1.Controls.Add(calcexec1);
            tabPage1.Controls.Add(label4);
            tabPage1.Controls.Add(listBox1A);
            tabPage1.Location = new System.Drawing.Point(4, 26);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(3);
            tabPage1.Size = new System.Drawing.Size(970, 533);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "頂点モーフの軸成分分解";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            label5.Location = new System.Drawing.Point(347, 43);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(553, 21);
            label5.TabIndex = 9;
            label5.Text = "基準頂点モーフをX/Y/Zの各成分に分解したモーフを作成します。\r\n";
            // 
            // calcexec1
            // 
            calcexec1.Location = new System.Drawing.Point(350, 455);
            calcexec1.Name = "calcexec1";
            calcexec1.Size = new System.Drawing.Size(212, 72);
            calcexec1.TabIndex = 8;
            calcexec1.Text = "実行";
            calcexec1.UseVisualStyleBackColor = true;
            calcexec1.Click += new System.EventHandler(calcexec1_Click);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(16, 16);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(115, 16);
            label4.TabIndex = 6;
            label4.Text = "基準頂点モーフ";
            // 
            // listBox1A
            // 
            listBox1A.FormattingEnabled = true;
            listBox1A.ImeMode = System.Windows.Forms.ImeMode.Off;
            listBox1A.ItemHeight = 16;
            listBox1A.Location = new System.Drawing.Point(16, 43);
            listBox1A.Name = "listBox1A";
            listBox1A.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            listBox1A.Size = new System.Drawing.Size(328, 484);
            listBox1A.TabIndex = 1;
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(label12);
            tabPage2.Controls.Add(suffix);
            tabPage2.Controls.Add(label1);
            tabPage2.Controls.Add(label3);
            tabPage2.Controls.Add(listBoxA);
            tabPage2.Controls.Add(calcexec);
            tabPage2.Controls.Add(listBoxB);
            tabPage2.Controls.Add(label2);
            tabPage2.Controls.Add(groupBox1);
            tabPage2.Location = new System.Drawing.Point(4, 26);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(970, 533);
            tabPage2.TabIndex = 3;
            tabPage2.Text = "頂点モーフの一括結合";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(489, 364);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(445, 32);
            label12.TabIndex = 12;
            label12.Text = "追加文字列\r\n（作成されるモーフの後ろに追加する文字列を入力してください。）";
            // 
            // suffix
            // 
            suffix.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            suffix.Location = new System.Drawing.Point(492, 399);
            suffix.Name = "suffix";
            suffix.Size = new System.Drawing.Size(327, 26);
            suffix.TabIndex = 11;
            // 
            // tabPage3
            // 
            tabPage3.AutoScroll = true;
            tabPage3.Controls.Add(label7);
            tabPage3.Controls.Add(label6);
            tabPage3.Controls.Add(BlendMorphName);
            tabPage3.Controls.Add(calxexec3);
            tabPage3.Controls.Add(panel1);
            tabPage3.Location = new System.Drawing.Point(4, 26);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new System.Windows.Forms.Padding(3);
            tabPage3.Size = new System.Drawing.Size(970, 533);
            tabPage3.TabIndex = 4;
            tabPage3.Text = "モーフブレンドした頂点モーフの作成";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            label7.Location = new System.Drawing.Point(472, 6);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(406, 63);
            label7.TabIndex = 11;
            label7.Text = "☆注意☆\r\n対象頂点数が多くなるとかなり重たくなりますので\r\n気をつけてください。";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            label6.Location = new System.Drawing.Point(475, 397);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(245, 24);
            label6.TabIndex = 10;
            label6.Text = "新しく作成されるモーフ名";
            // 
            // BlendMorphName
            // 
            BlendMorphName.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            BlendMorphName.Location = new System.Drawing.Point(475, 424);
            BlendMorphName.MaxLength = 255;
            BlendMorphName.Name = "BlendMorphName";
            BlendMorphName.Size = new System.Drawing.Size(485, 28);
            BlendMorphName.TabIndex = 9;
            // 
            // calxexec3
            // 
            calxexec3.Location = new System.Drawing.Point(475, 458);
            calxexec3.Name = "calxexec3";
            calxexec3.Size = new System.Drawing.Size(212, 72);
            calxexec3.TabIndex = 8;
            calxexec3.Text = "実行";
            calxexec3.UseVisualStyleBackColor = true;
            calxexec3.Click += new System.EventHandler(calxexec3_Click);
            // 
            // panel1
            // 
            panel1.AutoScroll = true;
            panel1.Controls.Add(label11);
            panel1.Controls.Add(label10);
            panel1.Location = new System.Drawing.Point(6, 6);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(460, 525);
            panel1.TabIndex = 2;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(100, 6);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(47, 16);
            label11.TabIndex = 1;
            label11.Text = "モーフ";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(20, 6);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(76, 16);
            label10.TabIndex = 0;
            label10.Text = "影響比率";
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(label9);
            tabPage4.Controls.Add(calxexec4);
            tabPage4.Controls.Add(label8);
            tabPage4.Controls.Add(listBox4A);
            tabPage4.Location = new System.Drawing.Point(4, 26);
            tabPage4.Name = "tabPage4";
            tabPage4.Padding = new System.Windows.Forms.Padding(3);
            tabPage4.Size = new System.Drawing.Size(970, 533);
            tabPage4.TabIndex = 5;
            tabPage4.Text = "選択モーフから選択頂点を除外したモーフ作成";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            label9.Location = new System.Drawing.Point(349, 45);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(541, 105);
            label9.TabIndex = 12;
            label9.Text = "PMXViewで選択した頂点を選択頂点モーフから除外したモーフを\r\n作成します。\r\n追加作成されたモーフの後ろに「（除」という文字が追記されます。\r\n\r\n☆複数選択可";
            // 
            // calxexec4
            // 
            calxexec4.Location = new System.Drawing.Point(349, 458);
            calxexec4.Name = "calxexec4";
            calxexec4.Size = new System.Drawing.Size(212, 72);
            calxexec4.TabIndex = 9;
            calxexec4.Text = "実行";
            calxexec4.UseVisualStyleBackColor = true;
            calxexec4.Click += new System.EventHandler(calxexec4_Click);
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(16, 18);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(115, 16);
            label8.TabIndex = 8;
            label8.Text = "選択頂点モーフ";
            // 
            // listBox4A
            // 
            listBox4A.FormattingEnabled = true;
            listBox4A.ImeMode = System.Windows.Forms.ImeMode.Off;
            listBox4A.ItemHeight = 16;
            listBox4A.Location = new System.Drawing.Point(16, 45);
            listBox4A.Name = "listBox4A";
            listBox4A.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            listBox4A.Size = new System.Drawing.Size(327, 484);
            listBox4A.TabIndex = 7;
            // 
            // tabPage5
            // 
            tabPage5.Controls.Add(label18);
            tabPage5.Controls.Add(SepZ);
            tabPage5.Controls.Add(SepX);
            tabPage5.Controls.Add(SepY);
            tabPage5.Controls.Add(label17);
            tabPage5.Controls.Add(label16);
            tabPage5.Controls.Add(label15);
            tabPage5.Controls.Add(label14);
            tabPage5.Controls.Add(calcexec5A);
            tabPage5.Controls.Add(calcexec5B);
            tabPage5.Controls.Add(calcexec5C);
            tabPage5.Controls.Add(label13);
            tabPage5.Controls.Add(listBox5A);
            tabPage5.Location = new System.Drawing.Point(4, 26);
            tabPage5.Name = "tabPage5";
            tabPage5.Padding = new System.Windows.Forms.Padding(3);
            tabPage5.Size = new System.Drawing.Size(970, 533);
            tabPage5.TabIndex = 6;
            tabPage5.Text = "頂点モーフを座標で分割";
            tabPage5.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            label18.Location = new System.Drawing.Point(293, 106);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(553, 126);
            label18.TabIndex = 23;
            label18.Text = "左右分割は分割基準位置の「X」を元に頂点モーフを分割します。\r\n上下分割は分割基準位置の「Y」を元に頂点モーフを分割します。\r\n前後分割は分割基準位置の「Z」を元に頂点モーフを分割します。\r\n\r\n☆複数選択可\r\n\r\n";
            // 
            // SepZ
            // 
            SepZ.DecimalPlaces = 5;
            SepZ.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            SepZ.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            SepZ.Location = new System.Drawing.Point(729, 67);
            SepZ.Maximum = new decimal(new int[] { 1410065408, 2, 0, 0 });
            SepZ.Minimum = new decimal(new int[] { 1410065408, 2, 0, -2147483648 });
            SepZ.Name = "SepZ";
            SepZ.Size = new System.Drawing.Size(212, 26);
            SepZ.TabIndex = 22;
            SepZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // SepX
            // 
            SepX.DecimalPlaces = 5;
            SepX.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            SepX.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            SepX.Location = new System.Drawing.Point(296, 67);
            SepX.Maximum = new decimal(new int[] { 1410065408, 2, 0, 0 });
            SepX.Minimum = new decimal(new int[] { 1410065408, 2, 0, -2147483648 });
            SepX.Name = "SepX";
            SepX.Size = new System.Drawing.Size(212, 26);
            SepX.TabIndex = 20;
            SepX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // SepY
            // 
            SepY.DecimalPlaces = 5;
            SepY.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            SepY.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            SepY.Location = new System.Drawing.Point(511, 67);
            SepY.Maximum = new decimal(new int[] { 1410065408, 2, 0, 0 });
            SepY.Minimum = new decimal(new int[] { 1410065408, 2, 0, -2147483648 });
            SepY.Name = "SepY";
            SepY.Size = new System.Drawing.Size(212, 26);
            SepY.TabIndex = 21;
            SepY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(293, 19);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(110, 16);
            label17.TabIndex = 19;
            label17.Text = "分割基準位置";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(729, 48);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(18, 16);
            label16.TabIndex = 18;
            label16.Text = "Z";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(511, 48);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(18, 16);
            label15.TabIndex = 17;
            label15.Text = "Y";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(293, 48);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(19, 16);
            label14.TabIndex = 14;
            label14.Text = "X";
            // 
            // calcexec5A
            // 
            calcexec5A.Location = new System.Drawing.Point(296, 286);
            calcexec5A.Name = "calcexec5A";
            calcexec5A.Size = new System.Drawing.Size(212, 72);
            calcexec5A.TabIndex = 12;
            calcexec5A.Text = "左右分割";
            calcexec5A.UseVisualStyleBackColor = true;
            calcexec5A.Click += new System.EventHandler(calcexec5A_Click);
            // 
            // calcexec5B
            // 
            calcexec5B.Location = new System.Drawing.Point(296, 364);
            calcexec5B.Name = "calcexec5B";
            calcexec5B.Size = new System.Drawing.Size(212, 72);
            calcexec5B.TabIndex = 11;
            calcexec5B.Text = "上下分割";
            calcexec5B.UseVisualStyleBackColor = true;
            calcexec5B.Click += new System.EventHandler(calcexec5B_Click);
            // 
            // calcexec5C
            // 
            calcexec5C.Location = new System.Drawing.Point(296, 442);
            calcexec5C.Name = "calcexec5C";
            calcexec5C.Size = new System.Drawing.Size(212, 72);
            calcexec5C.TabIndex = 10;
            calcexec5C.Text = "前後分割";
            calcexec5C.UseVisualStyleBackColor = true;
            calcexec5C.Click += new System.EventHandler(calcexec5C_Click);
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(17, 19);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(115, 16);
            label13.TabIndex = 7;
            label13.Text = "基準頂点モーフ";
            // 
            // listBox5A
            // 
            listBox5A.FormattingEnabled = true;
            listBox5A.ImeMode = System.Windows.Forms.ImeMode.Off;
            listBox5A.ItemHeight = 16;
            listBox5A.Location = new System.Drawing.Point(17, 46);
            listBox5A.Name = "listBox5A";
            listBox5A.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            listBox5A.Size = new System.Drawing.Size(262, 468);
            listBox5A.TabIndex = 6;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1002, 587);
            Controls.Add(tabControl1);
            Name = "MainForm";
            Text = "MainForm";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(MainForm_FormClosing);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            tabPage4.ResumeLayout(false);
            tabPage4.PerformLayout();
            tabPage5.ResumeLayout(false);
            tabPage5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(SepZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(SepX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(SepY)).EndInit();
            ResumeLayout(false);

        }

        #endregion

        #region 初期化
        //IPERunArgs構造体(IPEPlugin.Run())から引数を
        //(IPEPluginHost::RunArgs)から代入
        public void SetHostArgs(IPERunArgs args)
        {
            // Stored first because InitializeValue dereferences args.Host straight away.
            this.args = args;
            // Fills every list box. The blend panel on the third tab is built only when a tab
            // header is clicked, so until then it holds just the designer's two header labels.
            InitializeValue();
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public MainForm()
        {
            // Only the controls are built here; host, PMX and the other model fields stay null
            // until SetHostArgs is called.
            InitializeComponent();
        }
        #endregion

        #region コントロールのイベント
        /// <summary>
        /// A user close, such as the title-bar X, is cancelled and the form is hidden, so the same
        /// instance and its fields survive and the form can be shown again. Closes for other
        /// reasons, such as an application or Windows shutdown, go through normally.
        /// </summary>
        private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            //×が押された時の処理
            if (e.CloseReason == CloseReason.UserClosing)
            {
                //閉じれないようにする
                e.Cancel = true;
                //非表示
                this.Visible = false;
            }
        }
        #endregion

        #region メソッド

        #region 初期化用

        #region 値の取得
        /// <summary>
        /// Refreshes every shared model field from the host and replaces PMX with the current
        /// state, then rebuilds the five list boxes from it. Tab clicks and the first two run
        /// handlers call it, so any list selection is cleared afterwards.
        /// </summary>
        private void InitializeValue()
        {
            //データ取得
            host = args.Host;
            // builder supplies the blank vertex offsets used when two morphs are summed or
            // subtracted and when morphs are blended.
            builder = host.Builder;
            // bd supplies the new empty morph that the blend tab fills.
            bd = host.Builder.SC;
            connect = host.Connector;
            Form = connect.Form;
            // The handlers edit the model object held here and hand it back with
            // connect.Pmx.Update in UpdateModel. Each handler also calls GetCurrentState itself
            // before it works.
            PMX = connect.Pmx.GetCurrentState();
            // PmxView provides the indices of the vertices selected in the view, which the
            // exclusion tab uses.
            PMXView = connect.View.PmxView;
            // PMDView is used by UpdateModel to redraw the model after the update.
            PMDView = connect.View.PMDView;

            //TabPage2
            InitializeListBoxA();
            //TabPage2
            InitializeListBoxB();
            //TabPage1
            InitializeListBox1A();
            //TabPage4
            InitializeListBox4A();
            //TabPage5
            InitializeListBox5A();
        }
        #endregion

        #region コントロール情報初期化
        /// <summary>
        /// Rows are built from PMX.Morph in index order, so row n is morph n. Handlers index
        /// PMX.Morph with SelectedIndices directly, which is why every change to the morph list is
        /// followed by a rebuild. BeginUpdate and EndUpdate hold repainting until all rows are
        /// added.
        /// </summary>
        private void InitializeListBoxA()
        {
            //記述開始宣言
            listBoxA.BeginUpdate();

            //データを全て削除
            listBoxA.Items.Clear();

            //全モーフを追加
            for (int i = 0; i < PMX.Morph.Count(); i++)
            {
                // Row text is the kind's enum name, a colon and the morph name; for example, a
                // vertex morph named smile shows as "Vertex:smile".
                listBoxA.Items.Add(PMX.Morph[i].Kind.ToString() + ":" + PMX.Morph[i].Name);
            }
            //記述終了宣言
            listBoxA.EndUpdate();
        }

        /// <summary>
        /// Same rebuild for the second list of the combine tab. Its single selection is the morph
        /// added to or subtracted from each base morph.
        /// </summary>
        private void InitializeListBoxB()
        {
            //記述開始宣言
            listBoxB.BeginUpdate();

            //データを全て削除
            listBoxB.Items.Clear();

            //全モーフを追加
            for (int i = 0; i < PMX.Morph.Count(); i++)
            {
                // Same row format as the base list, so both lists share their indices with
                // PMX.Morph.
                listBoxB.Items.Add(PMX.Morph[i].Kind.ToString() + ":" + PMX.Morph[i].Name);
            }
            //記述終了宣言
            listBoxB.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the axis-split list; multi-select lets one run split several morphs.
        /// </summary>
        private void InitializeListBox1A()
        {
            //記述開始宣言
            listBox1A.BeginUpdate();

            //データを全て削除
            listBox1A.Items.Clear();

            //全モーフを追加
            for (int i = 0; i < PMX.Morph.Count(); i++)
            {
                // The row index equals the PMX.Morph index that calcexec1_Click reads.
                listBox1A.Items.Add(PMX.Morph[i].Kind.ToString() + ":" + PMX.Morph[i].Name);
            }
            //記述終了宣言
            listBox1A.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the exclusion-tab list with the same mapping from row index to morph.
        /// </summary>
        private void InitializeListBox4A()
        {
            //記述開始宣言
            listBox4A.BeginUpdate();

            //データを全て削除
            listBox4A.Items.Clear();

            //全モーフを追加
            for (int i = 0; i < PMX.Morph.Count(); i++)
            {
                // The kind prefix shows which rows are not vertex morphs, which the exclusion run
                // rejects with an exception.
                listBox4A.Items.Add(PMX.Morph[i].Kind.ToString() + ":" + PMX.Morph[i].Name);
            }
            //記述終了宣言
            listBox4A.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the coordinate-split list, which all three split buttons share.
        /// </summary>
        private void InitializeListBox5A()
        {
            //記述開始宣言
            listBox5A.BeginUpdate();

            //データを全て削除
            listBox5A.Items.Clear();

            //全モーフを追加
            for (int i = 0; i < PMX.Morph.Count(); i++)
            {
                // Same row format; index n is PMX.Morph[n] when the split handlers read it.
                listBox5A.Items.Add(PMX.Morph[i].Kind.ToString() + ":" + PMX.Morph[i].Name);
            }
            //記述終了宣言
            listBox5A.EndUpdate();
        }
        #endregion

        #endregion

        #region Pmx系機能

        #region 共通
        /// <summary>
        /// PMX情報をホスト側モデルに反映する
        /// </summary>
        public void UpdateModel()
        {
            //PMXモデルを更新
            connect.Pmx.Update(PMX);
            //フォーム更新
            Form.UpdateList(PEPlugin.Pmd.UpdateObject.All);
            //モデルビュー更新
            PMDView.UpdateModel();
            //ビュー更新
            PMDView.UpdateView();
        }

        #region モーフの演算系
        /// <summary>
        /// 頂点モーフにベクトル値を加算する
        /// </summary>
        /// <param name="Morph">加算する頂点モーフ</param>
        /// <param name="Vector">ベクトル値</param>
        /// <returns>加算された頂点モーフ</returns>
        public IPXMorph AddVertexMorph(IPXMorph Morph, V3 Vector)
        {
            // Builds a new morph instead of changing the argument. The morph is cloned for its
            // name, kind and panel and its offsets are cleared. Each source offset is then cloned
            // and shifted by Vector; for example, offset (1, 2, 0) with Vector (0, 0.5, 0) becomes
            // (1, 2.5, 0). A morph with no offsets returns an empty clone.
            if (Morph.IsVertex)
            {
                //モーフをクローン
                IPXMorph r = (IPXMorph)Morph.Clone();
                //モーフを初期化
                r.Offsets.Clear();
                //モーフの演算処理
                for (int loop = 0; loop < Morph.Offsets.Count(); loop++)
                {
                    //モーフをクローン
                    IPXVertexMorphOffset vm = (IPXVertexMorphOffset)Morph.Offsets[loop].Clone();
                    //モーフへの加算
                    vm.Offset = vm.Offset + Vector;
                    //モーフを割り当て
                    r.Offsets.Add(vm);
                }
                //変換後のモーフを返す
                return r;
            }
            else
            {
                // Any non-vertex morph ends here, so callers get an exception rather than a
                // partial result.
                throw new Exception("頂点モーフではありません。");
            }
        }

        /// <summary>
        /// 頂点モーフにベクトル値を減算する
        /// </summary>
        /// <param name="Morph">減算する頂点モーフ</param>
        /// <param name="Vector">ベクトル値</param>
        /// <returns>減算された頂点モーフ</returns>
        public IPXMorph SubVertexMorph(IPXMorph Morph, V3 Vector)
        {
            // Same clone-then-rebuild pattern as the vector addition, but Vector is subtracted
            // from every offset: (1, 2, 0) minus (0, 0.5, 0) gives (1, 1.5, 0). The offsets of the
            // source morph are left untouched.
            if (Morph.IsVertex)
            {
                //モーフをクローン
                IPXMorph r = (IPXMorph)Morph.Clone();
                //モーフを初期化
                r.Offsets.Clear();
                //モーフの演算処理
                for (int loop = 0; loop < Morph.Offsets.Count(); loop++)
                {
                    //モーフをクローン
                    IPXVertexMorphOffset vm = (IPXVertexMorphOffset)Morph.Offsets[loop].Clone();
                    //モーフへの減算
                    vm.Offset = vm.Offset - Vector;
                    //モーフを割り当て
                    r.Offsets.Add(vm);
                }
                //変換後のモーフを返す
                return r;
            }
            else
            {
                // Same failure rule as the other single-morph operations.
                throw new Exception("頂点モーフではありません。");
            }
        }

        /// <summary>
        /// 頂点モーフにベクトル値を乗算する
        /// </summary>
        /// <param name="Morph">乗算する頂点モーフ</param>
        /// <param name="Vector">ベクトル値</param>
        /// <returns>乗算された頂点モーフ</returns>
        public IPXMorph MulVertexMorph(IPXMorph Morph, V3 Vector)
        {
            // Each offset is multiplied by Vector one component at a time, which the axis-split
            // tab relies on. For example, (2, 3, 4) times (1, 0, 0) gives (2, 0, 0), keeping only
            // the X part.
            if (Morph.IsVertex)
            {
                //モーフをクローン
                IPXMorph r = (IPXMorph)Morph.Clone();
                //モーフを初期化
                r.Offsets.Clear();
                //モーフの演算処理
                for (int loop = 0; loop < Morph.Offsets.Count(); loop++)
                {
                    //モーフをクローン
                    IPXVertexMorphOffset vm = (IPXVertexMorphOffset)Morph.Offsets[loop].Clone();
                    //モーフへの乗算
                    vm.Offset = vm.Offset * Vector;
                    //モーフを割り当て
                    r.Offsets.Add(vm);
                }
                //変換後のモーフを返す
                return r;
            }
            else
            {
                throw new Exception("頂点モーフではありません。");
            }
        }

        /// <summary>
        /// 頂点モーフに値を乗算する
        /// </summary>
        /// <param name="Morph">乗算する頂点モーフ</param>
        /// <param name="value">値</param>
        /// <returns>乗算された頂点モーフ</returns>
        public IPXMorph MulVertexMorph(IPXMorph Morph, float value)
        {
            // Scales every offset by one factor; for example, (2, -1, 0) times 0.5 gives (1, -0.5,
            // 0). A factor of 0 keeps every vertex entry, each with a zero offset.
            if (Morph.IsVertex)
            {
                //モーフをクローン
                IPXMorph r = (IPXMorph)Morph.Clone();
                //モーフを初期化
                r.Offsets.Clear();
                //モーフの演算処理
                for (int loop = 0; loop < Morph.Offsets.Count(); loop++)
                {
                    //モーフをクローン
                    IPXVertexMorphOffset vm = (IPXVertexMorphOffset)Morph.Offsets[loop].Clone();
                    //モーフへの乗算
                    vm.Offset = vm.Offset * value;
                    //モーフを割り当て
                    r.Offsets.Add(vm);
                }
                //変換後のモーフを返す
                return r;
            }
            else
            {
                throw new Exception("頂点モーフではありません。");
            }
        }

        /// <summary>
        /// 頂点モーフにベクトル値を除算する
        /// </summary>
        /// <param name="Morph">除算する頂点モーフ</param>
        /// <param name="Vector">ベクトル値</param>
        /// <returns>除算された頂点モーフ</returns>
        public IPXMorph DivVertexMorph(IPXMorph Morph, V3 Vector)
        {
            // Divides per component with plain float division. A zero component in Vector gives
            // infinity, or NaN for 0/0, on that axis instead of an exception: (1, 0, 2) divided by
            // (2, 0, 1) gives (0.5, NaN, 2).
            if (Morph.IsVertex)
            {
                //モーフをクローン
                IPXMorph r = (IPXMorph)Morph.Clone();
                //モーフを初期化
                r.Offsets.Clear();
                //モーフの演算処理
                for (int loop = 0; loop < Morph.Offsets.Count(); loop++)
                {
                    //モーフをクローン
                    IPXVertexMorphOffset vm = (IPXVertexMorphOffset)Morph.Offsets[loop].Clone();
                    //モーフへの除算
                    vm.Offset = new V3(vm.Offset.X / Vector.X, vm.Offset.Y / Vector.Y, vm.Offset.Z / Vector.Z);
                    //モーフを割り当て
                    r.Offsets.Add(vm);
                }
                //変換後のモーフを返す
                return r;
            }
            else
            {
                throw new Exception("頂点モーフではありません。");
            }
        }

        /// <summary>
        /// 頂点モーフに値を除算する
        /// </summary>
        /// <param name="Morph">除算する頂点モーフ</param>
        /// <param name="value">値</param>
        /// <returns>除算された頂点モーフ</returns>
        public IPXMorph DivVertexMorph(IPXMorph Morph, float value)
        {
            // Divides every offset by one value; for example, (4, 2, 0) divided by 2 gives (2, 1,
            // 0).
            if (Morph.IsVertex)
            {
                //モーフをクローン
                IPXMorph r = (IPXMorph)Morph.Clone();
                //モーフを初期化
                r.Offsets.Clear();
                //モーフの演算処理
                for (int loop = 0; loop < Morph.Offsets.Count(); loop++)
                {
                    //モーフをクローン
                    IPXVertexMorphOffset vm = (IPXVertexMorphOffset)Morph.Offsets[loop].Clone();
                    //モーフへの除算
                    vm.Offset = vm.Offset / value;
                    //モーフを割り当て
                    r.Offsets.Add(vm);
                }
                //変換後のモーフを返す
                return r;
            }
            else
            {
                throw new Exception("頂点モーフではありません。");
            }
        }

        /// <summary>
        /// 頂点モーフに頂点モーフを加算する
        /// </summary>
        /// <param name="MorphA">加算する頂点モーフ</param>
        /// <param name="MorphB">頂点モーフ</param>
        /// <returns>加算された頂点モーフ</returns>
        public IPXMorph AddVertexMorph(IPXMorph MorphA, IPXMorph MorphB)
        {
            // Combines two vertex morphs over the union of their vertices. Each vertex touched by
            // either morph gets the sum of all of A's offsets for it plus all of B's. Example: A
            // has v5 (1,0,0) and B has v5 (0,1,0) and v7 (0,0,2); the result is v5 (1,1,0) and v7
            // (0,0,2), with A's vertices listed first.
            if (MorphA.IsVertex && MorphB.IsVertex)
            {
                #region Intで新しい順番を作る
                // Vertices are gathered as model indices so that Distinct can collapse repeats;
                // A's come first, then B's.
                List<int> AllIndexs = new List<int>();
                for (int i = 0; i < MorphA.Offsets.Count(); i++)
                {
                    IPXVertexMorphOffset vmA = (IPXVertexMorphOffset)MorphA.Offsets[i];
                    // IndexOf looks up the offset's vertex object in the model's vertex list; a
                    // vertex not in that list gives -1.
                    AllIndexs.Add(PMX.Vertex.IndexOf(vmA.Vertex));
                }
                for (int i = 0; i < MorphB.Offsets.Count(); i++)
                {
                    IPXVertexMorphOffset vmB = (IPXVertexMorphOffset)MorphB.Offsets[i];
                    AllIndexs.Add(PMX.Vertex.IndexOf(vmB.Vertex));
                }
                // Distinct keeps the first occurrence of each index in order, so each vertex
                // yields exactly one offset in the result.
                AllIndexs = AllIndexs.Distinct().ToList();
                #endregion

                #region 演算し、モーフとして出力
                // The result is cloned from A, so it carries A's name, kind and panel; the caller
                // appends a suffix to the name.
                IPXMorph r = (IPXMorph)MorphA.Clone();
                // Cleared so that only the offsets rebuilt below remain on the result.
                r.Offsets.Clear();

                // For each vertex both morphs are scanned in full, so the cost grows with the
                // vertex count times the two offset counts.
                for (int i = 0; i < AllIndexs.Count; i++)
                {
                    // A fresh offset from the host builder, so the result shares no offset object
                    // with A or B.
                    IPXVertexMorphOffset vmr = (IPXVertexMorphOffset)builder.CreateExpressionOffset();
                    vmr.Vertex = PMX.Vertex[AllIndexs[i]];
                    // Starting at zero means a vertex present in only one morph gets that morph's
                    // value unchanged.
                    vmr.Offset = new V3(0f, 0f, 0f);
                    for (int loopA = 0; loopA < MorphA.Offsets.Count(); loopA++)
                    {
                        IPXVertexMorphOffset vmA = (IPXVertexMorphOffset)MorphA.Offsets[loopA];
                        // Vertices are matched by object reference. If A lists the same vertex
                        // twice, both of its offsets are added.
                        if (vmA.Vertex == vmr.Vertex)
                        {
                            vmr.Offset += vmA.Offset;
                        }
                    }
                    for (int loopB = 0; loopB < MorphB.Offsets.Count(); loopB++)
                    {
                        IPXVertexMorphOffset vmB = (IPXVertexMorphOffset)MorphB.Offsets[loopB];
                        if (vmB.Vertex == vmr.Vertex)
                        {
                            // B's offset is added on top of A's for the same vertex.
                            vmr.Offset += vmB.Offset;
                        }
                    }
                    // One entry per distinct vertex, in the order built above.
                    r.Offsets.Add(vmr);
                }
                #endregion

                return r;
            }
            else
            {
                // Thrown when either argument is not a vertex morph; nothing is built.
                throw new Exception("頂点モーフではありません。");
            }
        }

        /// <summary>
        /// 頂点モーフから頂点モーフを減算する
        /// </summary>
        /// <param name="MorphA">減算する頂点モーフ</param>
        /// <param name="MorphB">頂点モーフ</param>
        /// <returns>減算された頂点モーフ</returns>
        public IPXMorph SubVertexMorph(IPXMorph MorphA, IPXMorph MorphB)
        {
            // Same union-of-vertices rebuild as the addition of two morphs, but B's offsets are
            // subtracted. Example: A has v5 (1,0,0) and B has v5 (0,1,0) and v7 (0,0,2); the
            // result is v5 (1,-1,0) and v7 (0,0,-2). A vertex found only in B therefore gets its
            // offset negated.
            if (MorphA.IsVertex && MorphB.IsVertex)
            {
                #region Intで新しい順番を作る
                List<int> AllIndexs = new List<int>();
                for (int i = 0; i < MorphA.Offsets.Count(); i++)
                {
                    IPXVertexMorphOffset vmA = (IPXVertexMorphOffset)MorphA.Offsets[i];
                    AllIndexs.Add(PMX.Vertex.IndexOf(vmA.Vertex));
                }
                for (int i = 0; i < MorphB.Offsets.Count(); i++)
                {
                    IPXVertexMorphOffset vmB = (IPXVertexMorphOffset)MorphB.Offsets[i];
                    AllIndexs.Add(PMX.Vertex.IndexOf(vmB.Vertex));
                }
                // Collapses repeats so that each vertex appears once, in first-seen order.
                AllIndexs = AllIndexs.Distinct().ToList();
                #endregion

                #region 演算し、モーフとして出力
                // The name, kind and panel come from A; the caller appends the suffix.
                IPXMorph r = (IPXMorph)MorphA.Clone();
                r.Offsets.Clear();

                for (int i = 0; i < AllIndexs.Count; i++)
                {
                    IPXVertexMorphOffset vmr = (IPXVertexMorphOffset)builder.CreateExpressionOffset();
                    vmr.Vertex = PMX.Vertex[AllIndexs[i]];
                    // The zero start is what turns vertices found only in B into pure negatives.
                    vmr.Offset = new V3(0f, 0f, 0f);
                    for (int loopA = 0; loopA < MorphA.Offsets.Count(); loopA++)
                    {
                        IPXVertexMorphOffset vmA = (IPXVertexMorphOffset)MorphA.Offsets[loopA];
                        if (vmA.Vertex == vmr.Vertex)
                        {
                            vmr.Offset += vmA.Offset;
                        }
                    }
                    for (int loopB = 0; loopB < MorphB.Offsets.Count(); loopB++)
                    {
                        IPXVertexMorphOffset vmB = (IPXVertexMorphOffset)MorphB.Offsets[loopB];
                        if (vmB.Vertex == vmr.Vertex)
                        {
                            // Subtracts every B offset for this vertex, including repeats.
                            vmr.Offset -= vmB.Offset;
                        }
                    }
                    r.Offsets.Add(vmr);
                }
                #endregion

                return r;
            }
            else
            {
                // Thrown when either argument is not a vertex morph.
                throw new Exception("頂点モーフではありません。");
            }
        }
        #endregion

        /// <summary>
        /// 頂点モーフが全く同位置の頂点の情報を持っているか調べる（ループの関係上、片方に含まれていればtrueを返す仕様）
        /// </summary>
        /// <param name="MorphA">比較する頂点モーフA</param>
        /// <param name="MorphB">比較する頂点モーフB</param>
        /// <returns>頂点モーフAがあるBにあればtrue</returns>
        public bool SameIndexVertexMorph(IPXMorph MorphA, IPXMorph MorphB)
        {
            // Returns true only when both are vertex morphs with the same offset count and
            // IndexCheck, a clone of A, ends up empty. An A offset is removed from the clone
            // whenever its vertex also appears in B. Every other path reaches the final false.
            if (MorphA.IsVertex && MorphB.IsVertex)
            {
                // Morphs with different offset counts are rejected without scanning.
                if (MorphA.Offsets.Count == MorphB.Offsets.Count)
                {
                    //比較処理用
                    IPXMorph IndexCheck = (IPXMorph)MorphA.Clone();

                    for (int i = 0; i < MorphA.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset VMOa = (IPXVertexMorphOffset)MorphA.Offsets[i];
                        for (int j = 0; j < MorphB.Offsets.Count(); j++)
                        {
                            IPXVertexMorphOffset VMOb = (IPXVertexMorphOffset)MorphB.Offsets[j];
                            // Compares vertices by reference. Several matches in B each call
                            // Remove for the same A offset.
                            if (VMOa.Vertex == VMOb.Vertex)
                            {
                                IndexCheck.Offsets.Remove(VMOa);
                            }
                        }
                    }
                    // Empty means every A offset was matched and removed.
                    if (IndexCheck.Offsets.Count == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #region 表情共通

        /// <summary>
        /// 親が複製モーフの表情を作成する
        /// </summary>
        /// <param name="MorphName">複製元のモーフ名</param>
        public void AddCloneMorph(string MorphName)
        {
            //親モーフ（モーフA）を作成
            string BaseMorph = "+" + MorphName;
            //演算モーフ（モーフB）を作成
            int MorphAIndex = GetMorphIndex(MorphName, 0);
            //あればモーフ設定に飛ぶ
            if (MorphAIndex >= 0)
            {
                //パネルを判断
                int PNumb = PMX.Morph[MorphAIndex].Panel;
                //親モーフを作成
                AddGroupMorph(BaseMorph, "", PNumb, MorphAIndex);
                //親モーフに子モーフを追加
                AddGroupMorphItem(BaseMorph, MorphName, 1f);
            }
        }

        /// <summary>
        /// 親に参照先のモーフを持つモーフを作成する（割合値は正式な値になるので、作ったあとは各自で数値調整を行う）
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="Effect">割合</param>
        public void AddPositiveMorph(string MorphName, float Effect = 0.5f)
        {
            //親モーフを作成
            string BaseMorph = MorphName + "+";

            //演算モーフを作成
            int MorphAIndex = GetMorphIndex(MorphName, 1);

            //パネルを判断
            int PNumb = PMX.Morph[MorphAIndex].Panel;

            //親モーフを作成
            AddGroupMorph(BaseMorph, "", PNumb, MorphAIndex);
            //親モーフに子モーフを追加
            AddGroupMorphItem(BaseMorph, MorphName, Effect);
        }

        /// <summary>
        /// 親に参照先から引いたモーフを持つモーフを作成する（割合値は正式な値になるので、作ったあとは各自で数値調整を行う）
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="Effect">割合</param>
        public void AddNegativeMorph(string MorphName, float Effect = -0.5f)
        {
            //親モーフを作成
            string BaseMorph = MorphName + "-";

            //演算モーフを作成
            int MorphAIndex = GetMorphIndex(MorphName, 1);

            //パネルを判断
            int PNumb = PMX.Morph[MorphAIndex].Panel;

            //親モーフを作成
            AddGroupMorph(BaseMorph, "", PNumb, MorphAIndex);
            //親モーフに子モーフを追加
            AddGroupMorphItem(BaseMorph, MorphName, Effect);
        }

        /// <summary>
        /// 表情を作成する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="MorphNameE">モーフ名（英語）</param>
        /// <param name="kind">モーフの種類</param>
        /// <param name="panel">モーフのパネル</param>
        /// <param name="position">モーフ配置場所</param>
        public void AddMorph(string MorphName, string MorphNameE, MorphKind kind, int panel, int position)
        {
            //モーフを指定してモーフ番号を取得
            int i = GetMorphIndex(MorphName, 0);
            //-1は無し
            if (i == -1)
            {
                // Reached only when GetMorphIndex found no morph of that name; the new morph
                // starts with no offsets.
                IPXMorph r = PEStaticBuilder.Pmx.Morph();
                r.Name = MorphName;                                     //モーフ名を取得
                r.NameE = MorphNameE;                                   //モーフ名（英語）を取得
                r.Kind = kind;                                          //モーフ種類を取得
                r.Panel = panel;                                        //モーフパネルの割り当て
                // Insert puts the morph at position and shifts the morph there, and all after it,
                // down by one. AddCloneMorph passes the source morph's index, so "+name" lands
                // directly above the source.
                PMX.Morph.Insert(position, r);                          //該当位置に作成する
            }
            else
            {
                // Names must be unique for this helper; an existing name throws before anything is
                // inserted.
                throw new Exception(MorphName + "が既に存在します。");
            }
        }

        /// <summary>
        /// モーフを左右に分割する
        /// </summary>
        /// <param name="MorphName">頂点モーフ</param>
        public void CreateHalfMorph(string MorphName)
        {
            // Splits by the sign of each vertex's X position: X > 0 goes to the L copy, and X ≤ 0,
            // 0 included, goes to the R copy. Example: vertices at X 1.5, 0 and -1.5 go to L, R
            // and R. The original morph stays in place.
            int index = GetMorphIndex(MorphName, 0);
            if (index >= 0)
            {
                IPXMorph orgMorph = PMX.Morph[index];
                // Both halves start as clones of the original for kind and panel. Their names get
                // R or L appended and their offsets are cleared.
                IPXMorph rMorph = (IPXMorph)PMX.Morph[index].Clone();
                IPXMorph lMorph = (IPXMorph)PMX.Morph[index].Clone();
                rMorph.Name += "R";
                rMorph.Offsets.Clear();
                lMorph.Name += "L";
                lMorph.Offsets.Clear();
                // The kind is checked only after both clones are made; a non-vertex morph throws
                // and nothing is inserted.
                if (orgMorph.Kind == MorphKind.Vertex)
                {
                    for (int i = 0; i < orgMorph.Offsets.Count; i++)
                    {
                        //頂点モーフのオフセットを取得
                        IPXVertexMorphOffset VerMorph = (IPXVertexMorphOffset)orgMorph.Offsets[i];
                        //X値が0より大きければL、それ以外ならRに割り当て処理
                        if (VerMorph.Vertex.Position.X > 0f)
                        {
                            // The offset object from the original is added as it is, without
                            // cloning.
                            lMorph.Offsets.Add(VerMorph);
                        }
                        else
                        {
                            rMorph.Offsets.Add(VerMorph);
                        }
                    }
                    // Each insert goes at the original's current index. With the original at 10, R
                    // goes to 10 and the original moves to 11. L then goes to 11, giving the order
                    // R, L, original.
                    UpperInsertMorph(rMorph, orgMorph);
                    UpperInsertMorph(lMorph, orgMorph);

                    // Registers by name with errorFlag 1; GetMorphIndex returns the first morph in
                    // the list that has the name.
                    AddMorphFrameItem(rMorph.Name);
                    AddMorphFrameItem(lMorph.Name);
                }
                else
                {
                    throw new Exception("この処理は頂点モーフ用です。");
                }
            }
            else
            {
                // Thrown when no morph has the given name.
                throw new Exception(MorphName + "が存在しません。");
            }
        }

        /// <summary>
        /// 表情をコピーする
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        public void CloneMorph(string MorphName)
        {
            // The copy is named "+" plus the original name and inserted at the original's index.
            // This pushes the original down one, so the copy sits directly above it.
            int index = GetMorphIndex(MorphName, 0);
            if (index >= 0)
            {
                IPXMorph Morph = (IPXMorph)PMX.Morph[index].Clone();
                Morph.Name = "+" + Morph.Name;
                PMX.Morph.Insert(index, Morph);
            }
            else
            {
                throw new Exception(MorphName + "が存在しません。");
            }
        }

        /// <summary>
        /// 表情をコピーする
        /// </summary>
        /// <param name="Morph">モーフ名</param>
        public void CloneMorph(IPXMorph Morph)
        {
            // The position comes from the first morph in PMX whose name equals Morph.Name, while
            // the content is cloned from the argument itself. A name not present in the model
            // throws.
            int index = GetMorphIndex(Morph.Name, 0);
            if (index >= 0)
            {
                IPXMorph r = (IPXMorph)Morph.Clone();
                r.Name = "+" + r.Name;
                PMX.Morph.Insert(index, r);
            }
            else
            {
                throw new Exception(Morph.Name + "が存在しません。");
            }
        }

        #endregion

        #region ボーンモーフ
        /// <summary>
        /// ボーンモーフを作成する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="MorphNameE">モーフ名（英語）</param>
        /// <param name="panel">パネル</param>
        /// <param name="position">場所</param>
        public void AddBoneMorph(string MorphName, string MorphNameE, int panel, int position)
        {
            // Creates an empty bone morph; AddMorph throws if the name already exists.
            AddMorph(MorphName, MorphNameE, MorphKind.Bone, panel, position);
        }

        /// <summary>
        /// ボーンモーフにボーンモーフを追加する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="BoneName">ボーン名</param>    
        /// <param name="rotation">回転</param>
        /// <param name="translation">移動</param>
        public void AddBoneMorphItem(string MorphName, string BoneName, Q rotation, V3 translation)
        {
            // Both the morph and the bone must exist, and the morph must be a bone morph. Each
            // missing piece throws its own message before anything is added.
            int morphIdx = GetMorphIndex(MorphName, 0);
            if (morphIdx >= 0)
            {
                int boneIdx = GetBoneIndex(BoneName, 0);
                if (boneIdx >= 0)
                {
                    IPXMorph morph = PMX.Morph[morphIdx];
                    if (morph.Kind == MorphKind.Bone)
                    {
                        // One bone offset is appended on each call; calling twice with the same
                        // bone adds two entries.
                        IPXBoneMorphOffset bmo = PEStaticBuilder.Pmx.BoneMorphOffset();
                        bmo.Bone = PMX.Bone[boneIdx];               //ボーン割り当て
                        bmo.Rotation = rotation;                    //回転値を代入
                        bmo.Translation = translation;              //移動値を代入
                        morph.Offsets.Add(bmo);
                    }
                    else
                    {
                        throw new Exception("モーフの種類が間違っています。");
                    }
                }
                else
                {
                    throw new Exception(BoneName + "が存在しません。");
                }
            }
            else
            {
                throw new Exception(MorphName + "が存在しません。");
            }
        }
        #endregion

        #region グループモーフ
        /// <summary>
        /// グループモーフを作成する
        /// </summary>
        /// <param name="GroupMorphName">グループモーフ名</param>
        /// <param name="GroupMorphNameE">モーフ名（英語）</param>
        /// <param name="panel">モーフパネル</param>
        /// <param name="position">モーフの場所</param>
        public void AddGroupMorph(string GroupMorphName, string GroupMorphNameE, int panel, int position)
        {
            // Creates an empty group morph through AddMorph, with the same duplicate-name rule.
            AddMorph(GroupMorphName, GroupMorphNameE, MorphKind.Group, panel, position);
        }

        /// <summary>
        /// グループモーフにグループモーフを追加する
        /// </summary>
        /// <param name="GroupMorphName">グループモーフ名</param>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="ratio">割合</param>
        public void AddGroupMorphItem(string GroupMorphName, string MorphName, float ratio = 1f)
        {
            // Both names must resolve and the target must be a group morph. The child is
            // referenced by the morph object found at that moment.
            int gmIdx = GetMorphIndex(GroupMorphName, 0);
            if (gmIdx >= 0)
            {
                int mdx = GetMorphIndex(MorphName, 0);
                if (mdx >= 0)
                {
                    IPXMorph gmorph = PMX.Morph[gmIdx];
                    if (gmorph.Kind == MorphKind.Group)
                    {
                        IPXGroupMorphOffset gm = PEStaticBuilder.Pmx.GroupMorphOffset();
                        gm.Morph = PMX.Morph[mdx];
                        // A ratio of 1 applies the child fully; AddPositiveMorph and
                        // AddNegativeMorph pass 0.5 and -0.5 by default.
                        gm.Ratio = ratio;
                        gmorph.Offsets.Add(gm);
                    }
                    else
                    {
                        throw new Exception("モーフの種類が間違っています。");
                    }
                }
                else
                {
                    throw new Exception(MorphName + "が存在しません。");
                }
            }
            else
            {
                throw new Exception(GroupMorphName + "が存在しません。");
            }
        }
        #endregion

        #region 表情枠
        /// <summary>
        /// 表情枠に表情を登録する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        public void AddMorphFrameItem(string MorphName)
        {
            // errorFlag 1 makes a missing name throw here instead of indexing with -1.
            int MorphIdx = GetMorphIndex(MorphName, 1);
            IPXNodeItem r = PEStaticBuilder.Pmx.MorphNodeItem(PMX.Morph[MorphIdx]);
            // Appended at the end of the expression frame, so the entry appears last there.
            PMX.ExpressionNode.Items.Add(r);
        }

        /// <summary>
        /// 表情枠に表情を登録する
        /// </summary>
        /// <param name="Morph">モーフ</param>
        public void AddMorphFrameItem(IPXMorph Morph)
        {
            // No lookup is done; the given morph object is wrapped as it is.
            IPXNodeItem r = PEStaticBuilder.Pmx.MorphNodeItem(Morph);
            PMX.ExpressionNode.Items.Add(r);
        }

        /// <summary>
        /// 表情枠から表情の登録を削除する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        public void DelMorphFrameItem(string MorphName)
        {
            for (int i = 0; i < PMX.ExpressionNode.Items.Count; i++)
            {
                // Compares by name, so any frame item whose morph has this name matches.
                if (PMX.ExpressionNode.Items[i].MorphItem.Morph.Name == MorphName)
                {
                    PMX.ExpressionNode.Items.Remove(PMX.ExpressionNode.Items[i]);
                }
            }
        }

        /// <summary>
        /// 表情枠から表情の登録を削除する
        /// </summary>
        /// <param name="Morph">モーフ</param>
        public void DelMorphFrameItem(IPXMorph Morph)
        {
            for (int i = 0; i < PMX.ExpressionNode.Items.Count; i++)
            {
                // Compares the morph by reference, so only that exact object matches.
                if (PMX.ExpressionNode.Items[i].MorphItem.Morph == Morph)
                {
                    PMX.ExpressionNode.Items.Remove(PMX.ExpressionNode.Items[i]);
                }
            }
        }
        #endregion

        #region その他機能
        /// <summary>
        /// モーフ名から配列番号を取得する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="errorFlag">エラー処理（0はなしで-1を返し/1はエラー処理を行う）</param>
        /// <returns>モーフの配列番号</returns>
        public int GetMorphIndex(string MorphName, int errorFlag = 0)
        {
            // Linear search in list order; with duplicate names, the lowest index wins.
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                if (PMX.Morph[i].Name == MorphName)
                {
                    return i;
                }
            }
            // Only 0 returns -1; any other errorFlag value throws.
            if (errorFlag == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(MorphName + " 表情が存在しません。");
            }
        }

        /// <summary>
        /// モーフ名から表情枠の配列番号を取得する
        /// </summary>
        /// <param name="MorphName">モーフ名</param>
        /// <param name="errorFlag">エラー処理（0はなしで-1を返し/1はエラー処理を行う）</param>
        /// <returns>表情枠の配列番号</returns>
        public int GetMorphItemIndex(string MorphName, int errorFlag = 0)
        {
            // The morph is resolved with errorFlag 1 first, so a missing morph throws whatever
            // errorFlag is. errorFlag only governs a morph that exists but has no frame entry.
            IPXMorph tmpMorph = PMX.Morph[GetMorphIndex(MorphName, 1)];
            IPXNode node = PMX.ExpressionNode;

            for (int i = 0; i < node.Items.Count; i++)
            {
                // IsMorph is checked before MorphItem is read because the frame can hold items
                // that are not morphs.
                if (node.Items[i].IsMorph)
                {
                    if (node.Items[i].MorphItem.Morph == tmpMorph)
                    {
                        return i;
                    }
                }
            }
            if (errorFlag == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(MorphName + " 表情が存在しません。");
            }
        }

        /// <summary>
        /// 材質名から配列番号を取得する
        /// </summary>
        /// <param name="MaterialName">材質名</param>
        /// <param name="errorFlag">エラー処理（0はなしで-1を返し/1はエラー処理を行う）</param>
        /// <returns>材質の配列番号</returns>
        public int GetMaterialIndex(string MaterialName, int errorFlag = 0)
        {
            // Same first-match search over materials.
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                if (PMX.Material[i].Name == MaterialName)
                {
                    return i;
                }
            }
            if (errorFlag == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(MaterialName + "材質が存在しません。");
            }
        }

        /// <summary>
        /// ボーン名から配列番号を取得する
        /// </summary>
        /// <param name="BoneName">ボーン名</param>
        /// <param name="errorFlag">エラー処理（0はなしで-1を返し/1はエラー処理を行う）</param>
        /// <returns>ボーンの配列番号</returns>
        public int GetBoneIndex(string BoneName, int errorFlag = 0)
        {
            // Same first-match search over bones. AddBoneMorphItem calls it with errorFlag 0 so
            // that it can throw its own message.
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Name == BoneName)
                {
                    return i;
                }
            }
            if (errorFlag == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(BoneName + "ボーンが存在しません。");
            }
        }

        /// <summary>
        /// 頂点から配列番号を取得する
        /// </summary>
        /// <param name="Vertex">頂点</param>
        /// <param name="errorFlag">エラー処理（0はなしで-1を返し/1はエラー処理を行う）</param>
        /// <returns>頂点の配列番号</returns>
        public int GetVertexIndex(IPXVertex Vertex, int errorFlag = 0)
        {
            // Compares vertex objects by reference, so only the model's own vertex objects are
            // found.
            for (int i = 0; i < PMX.Vertex.Count; i++)
            {
                if (PMX.Vertex[i] == Vertex)
                {
                    return i;
                }
            }
            if (errorFlag == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception("頂点が存在しません。");
            }
        }

        /// <summary>
        /// モーフを任意の場所（1つ目の要素）に挿入する
        /// </summary>
        /// <param name="MorphItem">モーフ</param>
        /// <param name="TargetMorphItem">基準となるモーフ</param>
        public void UpperInsertMorph(IPXMorph MorphItem, IPXMorph TargetMorphItem)
        {
            // Inserting at the target's index places MorphItem just above the target and shifts
            // the target down one. With the target at 4, the new morph takes 4 and the target
            // moves to 5.
            int idx = PMX.Morph.IndexOf(TargetMorphItem);
            PMX.Morph.Insert(idx, MorphItem);
        }

        /// <summary>
        /// モーフを任意の場所に挿入する（2つ目の要素）
        /// </summary>
        /// <param name="MorphItem">モーフ</param>
        /// <param name="TargetMorphItem">基準となるモーフ</param>
        public void LowerInsertMorph(IPXMorph MorphItem, IPXMorph TargetMorphItem)
        {
            // One past the target's index places MorphItem just below it; with the target at 4,
            // the new morph goes to 5.
            int idx = PMX.Morph.IndexOf(TargetMorphItem) + 1;
            PMX.Morph.Insert(idx, MorphItem);
        }

        /// <summary>
        /// モーフ名が登録できるかどうか調べる（PMXEditorはmorph-16bytes数さえ守れば、登録OK）
        /// </summary>
        /// <param name="Morph">モーフ</param>
        /// <returns>16byteであればtrue</returns>
        public bool MorphNameCheck(IPXMorph Morph)
        {
            // The length is measured in Shift_JIS bytes: half-width ASCII takes 1 byte, full-width
            // kana and kanji take 2.
            Encoding cs = Encoding.GetEncoding("Shift_JIS");
            // The limit is strictly less than 16 bytes. Seven full-width characters (14 bytes)
            // pass; eight (16 bytes) fail, as do sixteen ASCII characters.
            if (cs.GetByteCount(Morph.Name) < 16)
            {
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        #endregion

        #region イベント（実行系）
        /// <summary>
        /// TabPage2：結合のみ
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void calcexec_Click(object sender, EventArgs e)
        {
            // Any exception, whether from a check here or from the morph arithmetic, becomes a
            // message box, and finally always rebuilds the lists.
            try
            {
                // Re-read so that edits made in the editor since the last refresh are used. The
                // list rows are still taken as indices into this new state.
                PMX = connect.Pmx.GetCurrentState();
                //１つ目のモーフが選択しなかった場合のエラー処理
                if (listBoxA.SelectedIndices.Count == 0)
                {
                    // The base list allows many selections, but at least one is needed.
                    throw new Exception("モーフが選択されていません。");
                }

                //２つ目のモーフが選択しなかった場合のエラー処理
                if (listBoxB.SelectedIndex == -1)
                {
                    // The difference list is single-select, so SelectedIndex is either its one
                    // choice or -1.
                    throw new Exception("モーフが選択されていません。");
                }

                //複数同時実行可能にする
                for (int i = 0; i < listBoxA.SelectedIndices.Count; i++)
                {
                    // Checked on each pass. The two radio buttons share a group box and PlusRadio
                    // starts checked, so one of the first two branches normally runs.
                    if (MinusRadio.Checked)
                    {
                        //モーフを引く処理
                        IPXMorph NewMorpha = SubVertexMorph(PMX.Morph[listBoxA.SelectedIndices[i]], PMX.Morph[listBoxB.SelectedIndex]);
                        // Each result keeps its base morph's name plus the suffix; with an empty
                        // suffix, the new morph has the same name as its base.
                        NewMorpha.Name += suffix.Text;
                        // Appending at the end leaves existing indices unchanged, so the remaining
                        // SelectedIndices still point at the same morphs while the loop runs.
                        PMX.Morph.Add(NewMorpha);
                    }
                    else if (PlusRadio.Checked)
                    {
                        //モーフを足す処理
                        IPXMorph NewMorphp = AddVertexMorph(PMX.Morph[listBoxA.SelectedIndices[i]], PMX.Morph[listBoxB.SelectedIndex]);

                        // The same suffix rule applies to sums.
                        NewMorphp.Name += suffix.Text;
                        PMX.Morph.Add(NewMorphp);

                    }
                    else
                    {
                        //どちらもチェックがなければエラー
                        throw new Exception("演算方法にチェックを入れてください。");
                    }
                }


                //機能終了
                UpdateModel();
                // Shown only after UpdateModel has sent the model to the host.
                MessageBox.Show("モーフを結合いたしました。");
            }
            catch (Exception error)
            {
                // On failure UpdateModel is skipped, so connect.Pmx.Update is not called for this
                // run.
                MessageBox.Show(error.Message);
            }
            finally
            {
                // Rebuilds from the host state so that rows line up with the new morph list;
                // selections are cleared.
                InitializeValue();
            }
        }

        /// <summary>
        /// TabPage1：頂点モーフの軸成分分解
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void calcexec1_Click(object sender, EventArgs e)
        {
            // Same structure as the combine handler: checks, work, UpdateModel, and a rebuild in
            // finally.
            try
            {
                // Fresh state, so the selected rows index the current morph list.
                PMX = connect.Pmx.GetCurrentState();
                //１つ目のモーフが選択しなかった場合のエラー処理
                if (listBox1A.SelectedIndices.Count == 0)
                {
                    // At least one morph must be selected.
                    throw new Exception("モーフが選択されていません。");
                }

                // Each selected morph yields three new morphs at the end of the list, holding its
                // X, Y and Z parts. Example: offset (0.2, -0.1, 0.3) gives (0.2, 0, 0), (0, -0.1,
                // 0) and (0, 0, 0.3), and their sum is the original.
                for (int i = 0; i < listBox1A.SelectedIndices.Count; i++)
                {
                    // A non-vertex selection throws here. Morphs appended for earlier selections
                    // are then not sent, because UpdateModel is skipped.
                    IPXMorph NewMorphX = MulVertexMorph(PMX.Morph[listBox1A.SelectedIndices[i]], new V3(1f, 0f, 0f));
                    // The axis letter is appended, so smile gives smileX.
                    NewMorphX.Name += "X";
                    PMX.Morph.Add(NewMorphX);

                    IPXMorph NewMorphY = MulVertexMorph(PMX.Morph[listBox1A.SelectedIndices[i]], new V3(0f, 1f, 0f));
                    // The Y part gets a trailing Y.
                    NewMorphY.Name += "Y";
                    PMX.Morph.Add(NewMorphY);

                    IPXMorph NewMorphZ = MulVertexMorph(PMX.Morph[listBox1A.SelectedIndices[i]], new V3(0f, 0f, 1f));
                    // The Z part gets a trailing Z.
                    NewMorphZ.Name += "Z";
                    PMX.Morph.Add(NewMorphZ);
                }

                //機能終了
                UpdateModel();
                MessageBox.Show("モーフを軸成分に分解しました。");
            }
            catch (Exception error)
            {
                // The error text goes to a message box and the lists are rebuilt below.
                MessageBox.Show(error.Message);
            }
            finally
            {
                InitializeValue();
            }
        }

        /// <summary>
        /// タブクリック時処理
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void tabControl1_Click(object sender, EventArgs e)
        {
            //各データ更新
            InitializeValue();
            // InitializeValue has already refreshed PMX and the lists. The per-tab calls then
            // rebuild each tab from that state, and only the third-tab call builds the blend
            // panel. The Click event fires on clicks on the tab headers.
            InitializedTabPage1();
            InitializedTabPage2();
            InitializedTabPage3();
            InitializedTabPage4();
            InitializedTabPage5();
        }

        /// <summary>
        /// TabPage1：リスト初期化
        /// </summary>
        private void InitializedTabPage1()
        {
            // Rebuilds the axis-split list.
            InitializeListBox1A();
        }

        /// <summary>
        /// TabPage2：リスト初期化
        /// </summary>
        private void InitializedTabPage2()
        {
            // The combine tab has two lists, and both are rebuilt.
            InitializeListBoxA();
            InitializeListBoxB();
        }

        /// <summary>
        /// TabPage3：表情ブレンド
        /// </summary>
        private void InitializedTabPage3()
        {
            // Clearing removes the old controls from the panel, and they are disposed afterwards.
            Control[] oldControls = new Control[panel1.Controls.Count];
            // The array snapshot lets each old control be disposed without walking panel1.Controls
            // while it changes. On the first call, the designer's two header labels are among
            // them.
            panel1.Controls.CopyTo(oldControls, 0);
            panel1.Controls.Clear();
            foreach (Control oldControl in oldControls)
            {
                // Releases the rows from the previous build once they are out of the panel.
                oldControl.Dispose();
            }
            // Fresh state, so there is one row per current morph.
            PMX = connect.Pmx.GetCurrentState();
            //モーフを全て表示させる
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                //モーフ文字
                Label no = new Label();
                // A header pair is created on every pass at the same fixed points, (100, 6) and
                // (20, 6), above the rows.
                no.Name = "モーフ";
                no.Size = new System.Drawing.Size(47, 16);
                no.Location = new System.Drawing.Point(100, 6);
                no.Text = "モーフ";

                //影響度
                Label of = new Label();
                of.Name = "影響";
                of.Size = new System.Drawing.Size(76, 16);
                of.Location = new System.Drawing.Point(20, 6);
                of.Text = "影響";
                //Label（モーフ名側）
                Label ML = new Label();
                // Rows start at y = 30 and step 24 pixels, so morph 0 sits at 30 and morph 2 at
                // 78. The panel's AutoScroll lets long lists scroll.
                ML.Name = "MorphLabel_" + i.ToString();
                ML.Location = new System.Drawing.Point(100, 30 + 24 * i);
                ML.Size = new System.Drawing.Size(250, 20);
                ML.Text = PMX.Morph[i].Name;

                //影響比率の入力
                NumericUpDown T = new NumericUpDown();
                // The weight box sits on the same row height as its name label.
                T.Location = new System.Drawing.Point(8, 30 + 24 * i);
                T.Size = new System.Drawing.Size(88, 20);
                // The "Morph_" plus index name is how calxexec3_Click maps a weight box back to
                // PMX.Morph, so row indices must match the morph list when the run happens.
                T.Name = "Morph_" + i.ToString();
                // Weights range from -100 to 100 in steps of 0.1, shown with two decimals, and a
                // new box starts at 0.
                T.Increment = 0.1M;
                T.Maximum = 100M;
                T.Minimum = -100M;
                T.DecimalPlaces = 2;
                T.TextAlign = HorizontalAlignment.Right;

                //頂点モーフの場合
                if (PMX.Morph[i].IsVertex)
                {
                    // Only vertex-morph rows are editable. Disabled rows keep 0, and the handler's
                    // IsVertex test also skips them.
                    T.Enabled = true;
                }
                else
                {
                    T.Enabled = false;
                }

                //パネルに表情を表示させる
                panel1.Controls.Add(no);
                panel1.Controls.Add(of);
                panel1.Controls.Add(ML);
                panel1.Controls.Add(T);
            }

            // Placeholder text; if the user leaves it, the blend morph gets this text as its name.
            BlendMorphName.Text = "作成されるモーフの名前を入力してください。";
        }

        /// <summary>
        /// TabPage4：除外
        /// </summary>
        private void InitializedTabPage4()
        {
            InitializeListBox4A();
        }

        /// <summary>
        /// TabPage5：座標分割
        /// </summary>
        private void InitializedTabPage5()
        {
            InitializeListBox5A();
        }

        /// <summary>
        /// TabPage3：表情演算
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void calxexec3_Click(object sender, EventArgs e)
        {
            // Whatever happens, finally rebuilds the panel.
            try
            {
                // Fresh state, so the weight-box indices are matched against the current morph
                // list.
                PMX = connect.Pmx.GetCurrentState();

                //影響比率が0以外の頂点モーフを格納する
                List<VertexMorph> VertexMorphs = new List<VertexMorph>();

                //値が入っているパネルがあれば取得
                for (int loop1 = 0; loop1 < panel1.Controls.Count; loop1++)
                {
                    // For every panel control, each index up to the control count is tried against
                    // the control's name. The && stops PMX.Morph from being indexed unless the
                    // name matched.
                    for (int loop2 = 0; loop2 < panel1.Controls.Count; loop2++)
                    {
                        // The box name must match the index, and the morph at that index must be a
                        // vertex morph.
                        if (panel1.Controls[loop1].Name == "Morph_" + loop2.ToString() && PMX.Morph[loop2].IsVertex)
                        {
                            // Converted to vertex indices and plain offsets so that the
                            // accumulation can address array slots directly.
                            VertexMorph VMAdd = VM2VM(PMX.Morph[loop2]);
                            // The weight comes from the box's displayed text; for example, "0.50"
                            // gives 0.5.
                            VMAdd.affect = float.Parse(panel1.Controls[loop1].Text);
                            // Zero weights are dropped, so a run with every box at 0 ends at the
                            // exception below.
                            if (!VMAdd.affect.Equals(0f))
                            {
                                VertexMorphs.Add(VMAdd);
                            }
                        }
                    }
                }
                if (VertexMorphs.Count == 0)
                {
                    throw new Exception("モーフが選択されていません。");
                }

                //新規頂点情報を作る
                IPXVertexMorphOffset[] OPs = new IPXVertexMorphOffset[PMX.Vertex.Count];
                for (int loop1 = 0; loop1 < PMX.Vertex.Count; loop1++)
                {
                    IPXVertexMorphOffset Offset = (IPXVertexMorphOffset)builder.CreateExpressionOffset();
                    Offset.Vertex = PMX.Vertex[loop1];
                    Offset.Offset = new V3(0f, 0f, 0f);
                    OPs[loop1] = Offset;
                }

                // For each weighted morph and each of its offsets, the vertex slot becomes its
                // previous value plus the offset times the weight on each axis. Example: A moves
                // v3 by (1, 0, 0) at weight 0.5 and B moves v3 by (0, 2, 0) at weight -1, so v3
                // ends at (0.5, -2, 0).
                for (int loop1 = 0; loop1 < VertexMorphs.Count; loop1++)
                {
                    for (int loop2 = 0; loop2 < VertexMorphs[loop1].Offset.Count; loop2++)
                    {
                        // A new offset object replaces the slot each time, built from the slot's
                        // current value.
                        IPXVertexMorphOffset Offset = (IPXVertexMorphOffset)builder.CreateExpressionOffset();
                        // VertexIndex is the model index found by VM2VM. It picks both the vertex
                        // and the accumulator slot.
                        int vIndex = VertexMorphs[loop1].Offset[loop2].VertexIndex;
                        Offset.Vertex = PMX.Vertex[vIndex];
                        Offset.Offset = OPs[vIndex].Offset + VertexMorphs[loop1].Offset[loop2].Offset * new V3(VertexMorphs[loop1].affect, VertexMorphs[loop1].affect, VertexMorphs[loop1].affect);
                        OPs[vIndex] = Offset;
                    }
                }

                //モーフを作る
                IPXMorph BlendMorph = (IPXMorph)bd.Expression();
                BlendMorph.Name = BlendMorphName.Text;
                // Every blend gets the fixed panel value 4.
                BlendMorph.Panel = 4;
                BlendMorph.Kind = MorphKind.Vertex;
                // Walks all vertices in model order, so the result's offsets are in vertex-index
                // order.
                for (int loop = 0; loop < OPs.Length; loop++)
                {
                    // Only nonzero totals are kept. Contributions that cancel exactly, such as
                    // (1,0,0) at weight 1 plus (1,0,0) at weight -1, leave the vertex out.
                    if (OPs[loop].Offset.Length() != 0f)
                    {
                        IPXMorphOffset morph = OPs[loop];
                        BlendMorph.Offsets.Add(morph);
                    }
                }

                // The blend is appended at the end of the morph list.
                PMX.Morph.Add(BlendMorph);

                //機能終了
                UpdateModel();
                MessageBox.Show("モーフを追加しました。");
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
            finally
            {
                // Rebuilt even after a failure, so all weights return to 0 and the name box to its
                // placeholder.
                InitializedTabPage3();
            }
        }

        /// <summary>
        /// VertexMorphに変換(検索しやすいように)
        /// </summary>
        /// <param name="Morph">モーフ</param>
        /// <returns>変換された頂点モーフ</returns>
        public VertexMorph VM2VM(IPXMorph Morph)
        {
            // Converts to a VertexMorph holding the morph's model index and, for each offset, the
            // vertex's model index and its offset, so that the blend can index arrays directly.
            VertexMorph r = new VertexMorph();
            List<VertexMorphOffset> offsets = new List<VertexMorphOffset>();
            // A null morph throws. A non-vertex morph returns r with an empty offset list and with
            // Index and Kind left at their defaults.
            if (Morph != null)
            {
                if (Morph.IsVertex)
                {
                    // IndexOf gives -1 for a morph that is not in PMX.Morph.
                    r.Index = PMX.Morph.IndexOf(Morph);
                    r.Kind = MorphKind.Vertex;
                    for (int i = 0; i < Morph.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset ReadOffset = (IPXVertexMorphOffset)Morph.Offsets[i];
                        VertexMorphOffset offset = new VertexMorphOffset();
                        // Gives -1 for a vertex that is not in the model.
                        offset.VertexIndex = PMX.Vertex.IndexOf(ReadOffset.Vertex);
                        offset.Offset = ReadOffset.Offset;
                        offsets.Add(offset);
                    }
                }
                // The list is set even when empty, so callers can always read Offset.
                r.Offset = offsets;
                return r;
            }
            else
            {
                throw new Exception("頂点モーフではありません。");
            }
        }


        /// <summary>
        /// TabPage4：除外
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void calxexec4_Click(object sender, EventArgs e)
        {
            try
            {
                PMX = connect.Pmx.GetCurrentState();

                //PMXViewで選択されている頂点のindexを調べる
                int[] SelectedIndex;
                // The values are positions in PMX.Vertex of the vertices selected in the PMX view
                // at click time.
                SelectedIndex = PMXView.GetSelectedVertexIndices();

                //頂点が選択されなかった場合のエラー処理
                if (SelectedIndex.Length == 0)
                {
                    // Checked before the morph selection, so when neither is chosen this is the
                    // message shown.
                    throw new Exception("頂点が選択されていません。");
                }

                if (listBox4A.SelectedIndices.Count == 0)
                {
                    // At least one morph must be selected in the list.
                    throw new Exception("モーフが選択されていません。");
                }

                //複数同時実行可能にする
                for (int i = 0; i < listBox4A.SelectedIndices.Count; i++)
                {
                    // Cloned so that the source morph stays as it is.
                    IPXMorph NewMorph = (IPXMorph)PMX.Morph[listBox4A.SelectedIndices[i]].Clone();
                    // For example, smile becomes "smile)除".
                    NewMorph.Name += ")除";

                    //頂点モーフの場合のみ実施する
                    if (NewMorph.IsVertex)
                    {

                        //選択頂点以外のオフセットを集める
                        IList<IPXVertexMorphOffset> newOffsets = new List<IPXVertexMorphOffset>();
                        // Keeps the offsets whose vertex is not selected, in their original order.
                        // Example: offsets on v1, v2 and v3 with v2 selected leave v1 and v3.
                        for (int loop1 = 0; loop1 < NewMorph.Offsets.Count; loop1++)
                        {
                            IPXVertexMorphOffset OffsetVi = (IPXVertexMorphOffset)NewMorph.Offsets[loop1];
                            bool flag = false;
                            for (int loop2 = 0; loop2 < SelectedIndex.Length; loop2++)
                            {
                                // Compares by reference against the model's vertex at each
                                // selected index. The scan does not stop early, so the cost is
                                // offsets times selected vertices.
                                if (PMX.Vertex[SelectedIndex[loop2]] == OffsetVi.Vertex)
                                {
                                    flag = true;
                                }
                            }
                            if (!flag)
                            {
                                newOffsets.Add(OffsetVi);
                            }
                        }

                        //モーフを初期化
                        NewMorph.Offsets.Clear();

                        //モーフの再構築作業
                        for (int loop = 0; loop < newOffsets.Count; loop++)
                        {
                            // The filtered list is re-added after the clear, so the kept offsets
                            // keep their original order.
                            NewMorph.Offsets.Add(newOffsets[loop]);
                        }

                        //新しく作ったモーフをPMXに登録する
                        PMX.Morph.Add(NewMorph);

                    }
                    else
                    {
                        // A non-vertex selection throws. Clones already added for earlier
                        // selections are not sent, because UpdateModel is skipped.
                        throw new Exception("頂点モーフではありません。");
                    }

                }

                //機能終了
                UpdateModel();
                MessageBox.Show("モーフから選択頂点を除外しました。");
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
            finally
            {
                // Rebuilds the exclusion list so that rows match the enlarged morph list.
                InitializedTabPage4();
            }
        }

        /// <summary>
        /// TabPage5：左右分割
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void calcexec5A_Click(object sender, EventArgs e)
        {
            try
            {
                // Fresh state, so the selected rows index the current morph list.
                PMX = connect.Pmx.GetCurrentState();

                //左右の境
                float Cut = float.Parse(SepX.Text);

                //１つ目のモーフが選択しなかった場合のエラー処理
                if (listBox5A.SelectedIndices.Count == 0)
                {
                    // At least one morph must be selected.
                    throw new Exception("モーフが選択されていません。");
                }

                //複数同時実行可能にする
                for (int i = 0; i < listBox5A.SelectedIndices.Count; i++)
                {
                    // The selected morph is cloned, and the two halves are cloned from that copy
                    // with their offsets cleared. The source morph in the model is left unchanged.
                    IPXMorph BaseMorph = (IPXMorph)PMX.Morph[listBox5A.SelectedIndices[i]].Clone();
                    IPXMorph NewMorphL = (IPXMorph)BaseMorph.Clone();
                    NewMorphL.Offsets.Clear();
                    // For example, smile becomes smileL and smileR.
                    NewMorphL.Name += "L";

                    IPXMorph NewMorphR = (IPXMorph)BaseMorph.Clone();
                    NewMorphR.Offsets.Clear();
                    NewMorphR.Name += "R";

                    // The kind is checked after the clones are built; a non-vertex morph throws.
                    if (BaseMorph.IsVertex)
                    {
                        for (int loop = 0; loop < BaseMorph.Offsets.Count; loop++)
                        {
                            //頂点モーフのオフセットを取得
                            IPXVertexMorphOffset VerMorph = (IPXVertexMorphOffset)BaseMorph.Offsets[loop];
                            //X値が境より大きければL、それ以外ならRに割り当て処理
                            if (VerMorph.Vertex.Position.X > Cut)
                            {
                                // Strictly greater goes to L; equal or smaller goes to R. With
                                // SepX at 0, X 0.3 goes to L while X 0 and X -0.3 go to R. The
                                // vertex's base position decides, not its morphed position.
                                NewMorphL.Offsets.Add(VerMorph);
                            }
                            else
                            {
                                NewMorphR.Offsets.Add(VerMorph);
                            }
                        }
                        // L and then R are appended at the end. A morph whose offsets all fall on
                        // one side still yields an empty second morph.
                        PMX.Morph.Add(NewMorphL);
                        PMX.Morph.Add(NewMorphR);
                    }
                    else
                    {
                        throw new Exception("頂点モーフではありません。");
                    }
                }
                //機能終了
                UpdateModel();
                MessageBox.Show("モーフを分割しました。");
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
            finally
                {
                // Rebuilds the split list so that rows match the new morph list.
                InitializedTabPage5();
            }
        }

        /// <summary>
        /// TabPage5：上下分割
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void calcexec5B_Click(object sender, EventArgs e)
        {
            try
            {
                PMX = connect.Pmx.GetCurrentState();

                //上下の境
                float Cut = float.Parse(SepY.Text);

                //１つ目のモーフが選択しなかった場合のエラー処理
                if (listBox5A.SelectedIndices.Count == 0)
                {
                    throw new Exception("モーフが選択されていません。");
                }

                //複数同時実行可能にする
                for (int i = 0; i < listBox5A.SelectedIndices.Count; i++)
                {
                    // Same cloning as the left/right split; the L and R variables hold the upper
                    // and lower halves here.
                    IPXMorph BaseMorph = (IPXMorph)PMX.Morph[listBox5A.SelectedIndices[i]].Clone();
                    IPXMorph NewMorphL = (IPXMorph)BaseMorph.Clone();
                    NewMorphL.Offsets.Clear();
                    // For example, smile becomes smileU and smileD.
                    NewMorphL.Name += "U";

                    IPXMorph NewMorphR = (IPXMorph)BaseMorph.Clone();
                    NewMorphR.Offsets.Clear();
                    NewMorphR.Name += "D";

                    if (BaseMorph.IsVertex)
                    {
                        for (int loop = 0; loop < BaseMorph.Offsets.Count; loop++)
                        {
                            //頂点モーフのオフセットを取得
                            IPXVertexMorphOffset VerMorph = (IPXVertexMorphOffset)BaseMorph.Offsets[loop];
                            //Y値が境より大きければU、それ以外ならDに割り当て処理
                            if (VerMorph.Vertex.Position.Y > Cut)
                            {
                                // Strictly greater Y goes to U; with SepY at 10, Y 12 goes to U
                                // and Y 10 goes to D.
                                NewMorphL.Offsets.Add(VerMorph);
                            }
                            else
                            {
                                NewMorphR.Offsets.Add(VerMorph);
                            }
                        }
                        // U and then D are appended at the end of the list.
                        PMX.Morph.Add(NewMorphL);
                        PMX.Morph.Add(NewMorphR);
                    }
                    else
                    {
                        throw new Exception("頂点モーフではありません。");
                    }
                }
                //機能終了
                UpdateModel();
                MessageBox.Show("モーフを分割しました。");
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
            finally
                {
                InitializedTabPage5();
            }
        }

        /// <summary>
        /// TabPage5：前後分割
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        private void calcexec5C_Click(object sender, EventArgs e)
        {
            try
            {
                PMX = connect.Pmx.GetCurrentState();

                //前後の境
                float Cut = float.Parse(SepZ.Text);

                //１つ目のモーフが選択しなかった場合のエラー処理
                if (listBox5A.SelectedIndices.Count == 0)
                {
                    throw new Exception("モーフが選択されていません。");
                }

                //複数同時実行可能にする
                for (int i = 0; i < listBox5A.SelectedIndices.Count; i++)
                {
                    // Same cloning as the other splits; here the two halves are front and back.
                    IPXMorph BaseMorph = (IPXMorph)PMX.Morph[listBox5A.SelectedIndices[i]].Clone();
                    IPXMorph NewMorphL = (IPXMorph)BaseMorph.Clone();
                    NewMorphL.Offsets.Clear();
                    // For example, smile becomes smileF and smileB.
                    NewMorphL.Name += "F";

                    IPXMorph NewMorphR = (IPXMorph)BaseMorph.Clone();
                    NewMorphR.Offsets.Clear();
                    NewMorphR.Name += "B";

                    if (BaseMorph.IsVertex)
                    {
                        for (int loop = 0; loop < BaseMorph.Offsets.Count; loop++)
                        {
                            //頂点モーフのオフセットを取得
                            IPXVertexMorphOffset VerMorph = (IPXVertexMorphOffset)BaseMorph.Offsets[loop];
                            //Z値が境より大きければF、それ以外ならBに割り当て処理
                            if (VerMorph.Vertex.Position.Z > Cut)
                            {
                                // Strictly greater Z goes to F; with SepZ at -1, Z 0 goes to F
                                // while Z -1 and Z -3 go to B.
                                NewMorphL.Offsets.Add(VerMorph);
                            }
                            else
                            {
                                NewMorphR.Offsets.Add(VerMorph);
                            }
                        }
                        // F and then B are appended at the end of the list.
                        PMX.Morph.Add(NewMorphL);
                        PMX.Morph.Add(NewMorphR);
                    }
                    else
                    {
                        throw new Exception("頂点モーフではありません。");
                    }
                }
                //機能終了
                UpdateModel();
                MessageBox.Show("モーフを分割しました。");
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
            finally
                {
                // Rebuilds the split list so that rows match the new morph list.
                InitializedTabPage5();
            }
        }
        #endregion
        #endregion
    }
}
