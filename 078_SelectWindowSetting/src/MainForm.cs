/*
 * Stores and restores five named snapshots of the host editor's window layout and view render
 * settings, through a small tool form with one row per slot. The host passes its run arguments
 * through SetHostArgs, and InitializeValue takes the connector and the plugin folder from them.
 * The form's Load handler repeats that step and then fills each slot's name box from its saved
 * file. A save button copies the current state of the main form, the main view, the sub view, the
 * transform view and six helper windows into a Window object and serializes it to XML under that
 * slot's fixed file name. An apply button deserializes the file and writes the values back:
 * visibility first, then positions, sizes and render options, refreshing the views between passes
 * and at the end. Failures in save, apply and load are caught and shown as a warning box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.View;
using SlimDX;
using System.Xml.Serialization;
using System.Xml;
using static SelectWindowSetting.Setting;

namespace SelectWindowSetting
{
    /// <summary>
    /// メインのフォーム
    /// </summary>
    public class MainForm : Form
    {
        #region 変数
        /// <summary>
        /// Designerが使用する変数
        /// </summary>
        private System.ComponentModel.IContainer components;
       
        /// <summary>
        /// 設定１適用ボタン
        /// </summary>
        private Button ApplySetting1;
        /// <summary>
        /// 設定１名前テキストボックス
        /// </summary>
        private TextBox SettingName1;
        /// <summary>
        /// 設定１保存ボタン
        /// </summary>
        private Button SaveWindowSetting1;
        /// <summary>
        /// 設定１ラベル
        /// </summary>
        private Label label1;
        /// <summary>
        /// 設定２ラベル
        /// </summary>
        private Label label2;
        /// <summary>
        /// 設定２保存ボタン
        /// </summary>
        private Button SaveWindowSetting2;
        /// <summary>
        /// 設定２名前テキストボックス
        /// </summary>
        private TextBox SettingName2;
        /// <summary>
        /// 設定２適用ボタン
        /// </summary>
        private Button ApplySetting2;
        /// <summary>
        /// 設定３ラベル
        /// </summary>
        private Label label3;
        /// <summary>
        /// 設定３保存ボタン
        /// </summary>
        private Button SaveWindowSetting3;
        /// <summary>
        /// 設定３名前テキストボックス
        /// </summary>
        private TextBox SettingName3;
        /// <summary>
        /// 設定３適用ボタン
        /// </summary>
        private Button ApplySetting3;
        /// <summary>
        /// 設定４ラベル
        /// </summary>
        private Label label4;
        /// <summary>
        /// 設定４保存ボタン
        /// </summary>
        private Button SaveWindowSetting4;
        /// <summary>
        /// 設定４テキストボックス
        /// </summary>
        private TextBox SettingName4;
        /// <summary>
        /// 設定４適用ボタン
        /// </summary>
        private Button ApplySetting4;
        /// <summary>
        /// 設定５ラベル
        /// </summary>
        private Label label5;
        /// <summary>
        /// 設定５保存ボタン
        /// </summary>
        private Button SaveWindowSetting5;
        /// <summary>
        /// 設定５名前テキストボックス
        /// </summary>
        private TextBox SettingName5;
        /// <summary>
        /// 設定５適用ボタン
        /// </summary>
        private Button ApplySetting5;
        /// <summary>
        /// 保存ボタンのパネル
        /// </summary>
        private Panel panel1;
        /// <summary>
        /// パネル上の設定名ラベル
        /// </summary>
        private Label label6;
        /// <summary>
        /// 最前面ボタン
        /// </summary>
        private Button ChangeTop;
        /// <summary>
        /// 半透明化ボタン
        /// </summary>
        private Button bVis;
        /// <summary>
        /// プラグインのホスト引数
        /// </summary>
        private IPERunArgs args;
        /// <summary>
        /// プラグインホスト
        /// </summary>
        private IPEPluginHost host;
        /// <summary>
        /// コネクト
        /// </summary>
        private IPEConnector connect;
        /// <summary>
        /// デフォルトの名前（設定１）
        /// </summary>
        private string DefaultName1 = "設定１";
        /// <summary>
        /// デフォルトの名前（設定２）
        /// </summary>
        private string DefaultName2 = "設定２";
        /// <summary>
        /// デフォルトの名前（設定３）
        /// </summary>
        private string DefaultName3 = "設定３";
        /// <summary>
        /// デフォルトの名前（設定４）
        /// </summary>
        private string DefaultName4 = "設定４";
        /// <summary>
        /// デフォルトの名前（設定５）
        /// </summary>
        private string DefaultName5 = "設定５";
        /// <summary>
        /// 設定保存フォルダ
        /// </summary>
        private string SettingFolder;
        /// <summary>
        /// 設定ファイル名１
        /// </summary>
        private string SettingFileName1 = "windowsettings1.xml";
        /// <summary>
        /// 設定ファイル名２
        /// </summary>
        private string SettingFileName2 = "windowsettings2.xml";
        /// <summary>
        /// 設定ファイル名３
        /// </summary>
        private string SettingFileName3 = "windowsettings3.xml";
        /// <summary>
        /// 設定ファイル名４
        /// </summary>
        private string SettingFileName4 = "windowsettings4.xml";
        /// <summary>
        /// 設定ファイル名５
        /// </summary>
        private string SettingFileName5 = "windowsettings5.xml";
        #endregion

        #region メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainForm()
        {
            // Only builds the controls. The connector and the settings folder stay unset until
            // SetHostArgs or the Load handler runs InitializeValue, so SaveSetting, ApplySetting
            // and LoadSetting all depend on one of those having run first.
            InitializeComponent();
        }

        /// <summary>
        /// ホスト引数を設定して初期化
        /// </summary>
        /// <param name="args">プラグインのホスト引数</param>
        public void SetHostArgs(IPERunArgs args)
        {
            // The args must be stored before InitializeValue, because it reads Host from this
            // field. If args is null, InitializeValue throws here and the exception is not caught,
            // whereas the same failure during Load is caught and shown in a message box.
            this.args = args;
            InitializeValue();
        }

        /// <summary>
        /// 各変数を解放
        /// </summary>
        /// <param name="disposing">マネージリソースも解放するならtrue</param>
        protected override void Dispose(bool disposing)
        {
            // The null check covers the case where no designer container exists. base.Dispose then
            // releases the form and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// 各コントロールの初期化
        /// </summary>
        private void InitializeComponent()
        {
            this.ApplySetting1 = new System.Windows.Forms.Button();
            this.SettingName1 = new System.Windows.Forms.TextBox();
            this.SaveWindowSetting1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SaveWindowSetting2 = new System.Windows.Forms.Button();
            this.SettingName2 = new System.Windows.Forms.TextBox();
            this.ApplySetting2 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.SaveWindowSetting3 = new System.Windows.Forms.Button();
            this.SettingName3 = new System.Windows.Forms.TextBox();
            this.ApplySetting3 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.SaveWindowSetting4 = new System.Windows.Forms.Button();
            this.SettingName4 = new System.Windows.Forms.TextBox();
            this.ApplySetting4 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.SaveWindowSetting5 = new System.Windows.Forms.Button();
            this.SettingName5 = new System.Windows.Forms.TextBox();
            this.ApplySetting5 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.ChangeTop = new System.Windows.Forms.Button();
            this.bVis = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ApplySetting1
            // 
            this.ApplySetting1.Location = new System.Drawing.Point(187, 17);
            this.ApplySetting1.Name = "ApplySetting1";
            this.ApplySetting1.Size = new System.Drawing.Size(75, 23);
            this.ApplySetting1.TabIndex = 0;
            this.ApplySetting1.Text = "適用";
            this.ApplySetting1.UseVisualStyleBackColor = true;
            this.ApplySetting1.Click += new System.EventHandler(this.ApplySetting1_Click);
            // 
            // SettingName1
            // 
            this.SettingName1.Location = new System.Drawing.Point(36, 19);
            this.SettingName1.Name = "SettingName1";
            this.SettingName1.Size = new System.Drawing.Size(145, 19);
            this.SettingName1.TabIndex = 1;
            this.SettingName1.Text = "設定１";
            // 
            // SaveWindowSetting1
            // 
            this.SaveWindowSetting1.Location = new System.Drawing.Point(268, 17);
            this.SaveWindowSetting1.Name = "SaveWindowSetting1";
            this.SaveWindowSetting1.Size = new System.Drawing.Size(75, 23);
            this.SaveWindowSetting1.TabIndex = 2;
            this.SaveWindowSetting1.Text = "保存";
            this.SaveWindowSetting1.UseVisualStyleBackColor = true;
            this.SaveWindowSetting1.Click += new System.EventHandler(this.SaveWindowSetting1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "2";
            // 
            // SaveWindowSetting2
            // 
            this.SaveWindowSetting2.Location = new System.Drawing.Point(268, 42);
            this.SaveWindowSetting2.Name = "SaveWindowSetting2";
            this.SaveWindowSetting2.Size = new System.Drawing.Size(75, 23);
            this.SaveWindowSetting2.TabIndex = 6;
            this.SaveWindowSetting2.Text = "保存";
            this.SaveWindowSetting2.UseVisualStyleBackColor = true;
            this.SaveWindowSetting2.Click += new System.EventHandler(this.SaveWindowSetting2_Click);
            // 
            // SettingName2
            // 
            this.SettingName2.Location = new System.Drawing.Point(36, 44);
            this.SettingName2.Name = "SettingName2";
            this.SettingName2.Size = new System.Drawing.Size(145, 19);
            this.SettingName2.TabIndex = 5;
            this.SettingName2.Text = "設定２";
            // 
            // ApplySetting2
            // 
            this.ApplySetting2.Location = new System.Drawing.Point(187, 42);
            this.ApplySetting2.Name = "ApplySetting2";
            this.ApplySetting2.Size = new System.Drawing.Size(75, 23);
            this.ApplySetting2.TabIndex = 4;
            this.ApplySetting2.Text = "適用";
            this.ApplySetting2.UseVisualStyleBackColor = true;
            this.ApplySetting2.Click += new System.EventHandler(this.ApplySetting2_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 11;
            this.label3.Text = "3";
            // 
            // SaveWindowSetting3
            // 
            this.SaveWindowSetting3.Location = new System.Drawing.Point(268, 67);
            this.SaveWindowSetting3.Name = "SaveWindowSetting3";
            this.SaveWindowSetting3.Size = new System.Drawing.Size(75, 23);
            this.SaveWindowSetting3.TabIndex = 10;
            this.SaveWindowSetting3.Text = "保存";
            this.SaveWindowSetting3.UseVisualStyleBackColor = true;
            this.SaveWindowSetting3.Click += new System.EventHandler(this.SaveWindowSetting3_Click);
            // 
            // SettingName3
            // 
            this.SettingName3.Location = new System.Drawing.Point(36, 69);
            this.SettingName3.Name = "SettingName3";
            this.SettingName3.Size = new System.Drawing.Size(145, 19);
            this.SettingName3.TabIndex = 9;
            this.SettingName3.Text = "設定３";
            // 
            // ApplySetting3
            // 
            this.ApplySetting3.Location = new System.Drawing.Point(187, 67);
            this.ApplySetting3.Name = "ApplySetting3";
            this.ApplySetting3.Size = new System.Drawing.Size(75, 23);
            this.ApplySetting3.TabIndex = 8;
            this.ApplySetting3.Text = "適用";
            this.ApplySetting3.UseVisualStyleBackColor = true;
            this.ApplySetting3.Click += new System.EventHandler(this.ApplySetting3_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 97);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 12);
            this.label4.TabIndex = 15;
            this.label4.Text = "4";
            // 
            // SaveWindowSetting4
            // 
            this.SaveWindowSetting4.Location = new System.Drawing.Point(268, 92);
            this.SaveWindowSetting4.Name = "SaveWindowSetting4";
            this.SaveWindowSetting4.Size = new System.Drawing.Size(75, 23);
            this.SaveWindowSetting4.TabIndex = 14;
            this.SaveWindowSetting4.Text = "保存";
            this.SaveWindowSetting4.UseVisualStyleBackColor = true;
            this.SaveWindowSetting4.Click += new System.EventHandler(this.SaveWindowSetting4_Click);
            // 
            // SettingName4
            // 
            this.SettingName4.Location = new System.Drawing.Point(36, 94);
            this.SettingName4.Name = "SettingName4";
            this.SettingName4.Size = new System.Drawing.Size(145, 19);
            this.SettingName4.TabIndex = 13;
            this.SettingName4.Text = "設定４";
            // 
            // ApplySetting4
            // 
            this.ApplySetting4.Location = new System.Drawing.Point(187, 92);
            this.ApplySetting4.Name = "ApplySetting4";
            this.ApplySetting4.Size = new System.Drawing.Size(75, 23);
            this.ApplySetting4.TabIndex = 12;
            this.ApplySetting4.Text = "適用";
            this.ApplySetting4.UseVisualStyleBackColor = true;
            this.ApplySetting4.Click += new System.EventHandler(this.ApplySetting4_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 122);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(11, 12);
            this.label5.TabIndex = 19;
            this.label5.Text = "5";
            // 
            // SaveWindowSetting5
            // 
            this.SaveWindowSetting5.Location = new System.Drawing.Point(268, 117);
            this.SaveWindowSetting5.Name = "SaveWindowSetting5";
            this.SaveWindowSetting5.Size = new System.Drawing.Size(75, 23);
            this.SaveWindowSetting5.TabIndex = 18;
            this.SaveWindowSetting5.Text = "保存";
            this.SaveWindowSetting5.UseVisualStyleBackColor = true;
            this.SaveWindowSetting5.Click += new System.EventHandler(this.SaveWindowSetting5_Click);
            // 
            // SettingName5
            // 
            this.SettingName5.Location = new System.Drawing.Point(36, 119);
            this.SettingName5.Name = "SettingName5";
            this.SettingName5.Size = new System.Drawing.Size(145, 19);
            this.SettingName5.TabIndex = 17;
            this.SettingName5.Text = "設定５";
            // 
            // ApplySetting5
            // 
            this.ApplySetting5.Location = new System.Drawing.Point(187, 117);
            this.ApplySetting5.Name = "ApplySetting5";
            this.ApplySetting5.Size = new System.Drawing.Size(75, 23);
            this.ApplySetting5.TabIndex = 16;
            this.ApplySetting5.Text = "適用";
            this.ApplySetting5.UseVisualStyleBackColor = true;
            this.ApplySetting5.Click += new System.EventHandler(this.ApplySetting5_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.SettingName1);
            this.panel1.Controls.Add(this.ApplySetting1);
            this.panel1.Controls.Add(this.SaveWindowSetting1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.ApplySetting2);
            this.panel1.Controls.Add(this.SettingName2);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.SaveWindowSetting2);
            this.panel1.Controls.Add(this.SaveWindowSetting5);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.SettingName5);
            this.panel1.Controls.Add(this.ApplySetting3);
            this.panel1.Controls.Add(this.ApplySetting5);
            this.panel1.Controls.Add(this.SettingName3);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.SaveWindowSetting3);
            this.panel1.Controls.Add(this.SaveWindowSetting4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.SettingName4);
            this.panel1.Controls.Add(this.ApplySetting4);
            this.panel1.Location = new System.Drawing.Point(12, 34);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(357, 156);
            this.panel1.TabIndex = 25;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(34, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 26;
            this.label6.Text = "設定名";
            // 
            // ChangeTop
            // 
            this.ChangeTop.Location = new System.Drawing.Point(199, 5);
            this.ChangeTop.Name = "ChangeTop";
            this.ChangeTop.Size = new System.Drawing.Size(75, 23);
            this.ChangeTop.TabIndex = 26;
            this.ChangeTop.Text = "最前面";
            this.ChangeTop.UseVisualStyleBackColor = true;
            this.ChangeTop.Click += new System.EventHandler(this.ChangeTop_Click);
            // 
            // bVis
            // 
            this.bVis.Location = new System.Drawing.Point(280, 5);
            this.bVis.Name = "bVis";
            this.bVis.Size = new System.Drawing.Size(75, 23);
            this.bVis.TabIndex = 27;
            this.bVis.Text = "半透明化";
            this.bVis.UseVisualStyleBackColor = true;
            this.bVis.Click += new System.EventHandler(this.bVis_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 203);
            this.Controls.Add(this.bVis);
            this.Controls.Add(this.ChangeTop);
            this.Controls.Add(this.panel1);
            this.Name = "MainForm";
            this.Opacity = 0.7D;
            this.Text = "SelectWindowSetting";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        //-------
        // 処理 
        //-------
        /// <summary>
        /// メインフォームのクローズを無視
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {           
            // ×とAlt+F4は無視  
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only user-initiated closes are cancelled, so the form instance survives with its
                // slot names and toggle states intact. Closes for any other reason, such as
                // shutdown or the owner closing, pass through and the form really closes.
                e.Cancel = true;
                // Hiding takes the place of the cancelled close, so the window disappears from
                // view while the object stays usable.
                this.Visible = false;
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void InitializeValue()
        {
            // Both connect and SettingFolder are read by every save, apply and load path. If args
            // or its Host is null here, the dereference throws a NullReferenceException.
            host = args.Host;
            connect = host.Connector;
            // Setting files sit directly in this folder. For example, with a folder F and slot 3,
            // the path built later is F\windowsettings3.xml.
            SettingFolder = connect.System.DefaultPluginFolderPath;
        }
        /// <summary>
        /// 保存した設定１を適用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplySetting1_Click(object sender, EventArgs e)
        {
            // Each apply button differs only in the file name it passes. Slot 1 therefore always
            // reads windowsettings1.xml, whatever name is currently typed in its box.
            ApplySetting(SettingFileName1);
        }
        /// <summary>
        /// 現在のウィンドウ状態を設定１へ保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveWindowSetting1_Click(object sender, EventArgs e)
        {
            string savename;
            // Only an empty box falls back to the default name. A name made only of spaces has a
            // nonzero length, so it is kept and saved exactly as typed.
            if (SettingName1.Text.Length == 0)
            {
                savename = DefaultName1;
            }
            else
            {
                savename = SettingName1.Text;
            }
            // The chosen name goes into the XML together with the captured state, which is how
            // LoadSetting restores the box text on the next start. The file name stays fixed, so
            // saving again overwrites the previous snapshot for this slot.
            SaveSetting(SettingFileName1, savename);
        }
        /// <summary>
        /// 保存した設定２を適用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplySetting2_Click(object sender, EventArgs e)
        {
            // Reads windowsettings2.xml regardless of the text in SettingName2.
            ApplySetting(SettingFileName2);
        }
        /// <summary>
        /// 現在のウィンドウ状態を設定２へ保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveWindowSetting2_Click(object sender, EventArgs e)
        {
            string savename;
            if (SettingName2.Text.Length == 0)
            {
                // As in slot 1, only an empty box is replaced by the default name.
                savename = DefaultName2;
            }
            else
            {
                savename = SettingName2.Text;
            }
            // Overwrites windowsettings2.xml with the current layout under the chosen name.
            SaveSetting(SettingFileName2, savename);
        }
        /// <summary>
        /// 保存した設定３を適用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplySetting3_Click(object sender, EventArgs e)
        {
            // Reads windowsettings3.xml regardless of the text in SettingName3.
            ApplySetting(SettingFileName3);
        }
        /// <summary>
        /// 現在のウィンドウ状態を設定３へ保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveWindowSetting3_Click(object sender, EventArgs e)
        {
            string savename;
            // Same empty-only fallback as the other slots; whitespace counts as a name.
            if (SettingName3.Text.Length == 0)
            {
                savename = DefaultName3;
            }
            else
            {
                savename = SettingName3.Text;
            }
            // Overwrites windowsettings3.xml; the other four slot files are not touched.
            SaveSetting(SettingFileName3, savename);
        }
        /// <summary>
        /// 保存した設定４を適用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplySetting4_Click(object sender, EventArgs e)
        {
            // Reads windowsettings4.xml regardless of the text in SettingName4.
            ApplySetting(SettingFileName4);
        }
        /// <summary>
        /// 現在のウィンドウ状態を設定４へ保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveWindowSetting4_Click(object sender, EventArgs e)
        {
            string savename;
            // An empty box saves under DefaultName4; anything else is stored verbatim.
            if (SettingName4.Text.Length == 0)
            {
                savename = DefaultName4;
            }
            else
            {
                savename = SettingName4.Text;
            }
            // Overwrites windowsettings4.xml with the current layout.
            SaveSetting(SettingFileName4, savename);
        }
        /// <summary>
        /// 保存した設定５を適用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplySetting5_Click(object sender, EventArgs e)
        {
            // Reads windowsettings5.xml regardless of the text in SettingName5.
            ApplySetting(SettingFileName5);
        }
        /// <summary>
        /// 現在のウィンドウ状態を設定５へ保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveWindowSetting5_Click(object sender, EventArgs e)
        {
            string savename;
            // An empty box saves under DefaultName5; anything else is stored verbatim.
            if (SettingName5.Text.Length == 0)
            {
                savename = DefaultName5;
            }
            else
            {
                savename = SettingName5.Text;
            }
            // Overwrites windowsettings5.xml with the current layout.
            SaveSetting(SettingFileName5, savename);
        }
        #endregion

        #region 変換メソッド
        /// <summary>
        /// System.DrawingのColorをSlimDXのColorへ変える関数
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private SlimDX.Color4 ColorToColor4(Color c)
        {
            // Color4 built from a Drawing Color holds alpha, red, green and blue as floats scaled
            // to 0 through 1. For example, a channel of 255 becomes 1.0 and 128 becomes about
            // 0.502.
            return new Color4(c);
        }

        /// <summary>
        /// SlimDXのColor4をSystem.DrawingのColorへ変える関数
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private Color Color4ToColor(SlimDX.Color4 c)
        {
            // This is the inverse of ColorToColor4, mapping the 0 to 1 channels back to 0 to 255,
            // so a channel stored as 1.0 comes back as 255.
            return c.ToColor();
        }
        #endregion

        /// <summary>
        /// 設定を上書きする関数
        /// </summary>
        /// <param name="SettingFileName"></param>
        /// <param name="Name"></param>
        private void SaveSetting(string SettingFileName,string Name)
        {
            // The whole layout is captured into a fresh Window before the disk is touched. A
            // failure while reading any host property therefore leaves the slot's existing file
            // unchanged. Any exception, including the generic one Save throws, ends up in the
            // warning box, and the method returns normally.
            try
            {
                #region 変数宣言
                // A new Window per save keeps nothing from an earlier snapshot in this one. Its
                // nested members are assigned into directly below, so they must already exist once
                // the constructor returns, or these assignments throw.
                Window SaveWindowSetting = new Window();              
                // The name stored here is what LoadSetting later shows in the slot's box.
                SaveWindowSetting.Name = Name;

                // Only the main form's position is captured, not its size or window state.
                SaveWindowSetting.Form.Location = connect.Form.Location;

                //DisplayToolの設定
                SaveWindowSetting.PMDView.WindowState = connect.View.PMDView.WindowState;
                // WindowState, Location and Size are read in the same order in which ApplySetting
                // later writes them back.
                SaveWindowSetting.PMDView.Location = connect.View.PMDView.Location;
                SaveWindowSetting.PMDView.Size = connect.View.PMDView.Size;
                SaveWindowSetting.PMDView.Visible = connect.View.PMDView.Visible;
                // The view and its settings window are separate host windows, each with its own
                // visibility and location. They are stored apart, in PMDView and in
                // PMDView.Setting.
                SaveWindowSetting.PMDView.Setting.Visible = connect.View.PMDViewSetting.Visible;
                SaveWindowSetting.PMDView.Setting.Location = connect.View.PMDViewSetting.Location;
                SaveWindowSetting.PMDView.Setting.AAType = connect.View.PMDViewSetting.AAType;
                // Each color is converted with ColorToColor4 before storage and turned back with
                // ToColor in ApplySetting; every color property below follows the same pair.
                SaveWindowSetting.PMDView.Setting.AmbientColor = ColorToColor4(connect.View.PMDViewSetting.AmbientColor);
                SaveWindowSetting.PMDView.Setting.BackColor = ColorToColor4(connect.View.PMDViewSetting.BackColor);
                SaveWindowSetting.PMDView.Setting.ColorBlending = connect.View.PMDViewSetting.ColorBlending;
                SaveWindowSetting.PMDView.Setting.Edge = connect.View.PMDViewSetting.Edge;
                SaveWindowSetting.PMDView.Setting.EdgeSize = connect.View.PMDViewSetting.EdgeSize;
                SaveWindowSetting.PMDView.Setting.FillMode = connect.View.PMDViewSetting.FillMode;
                SaveWindowSetting.PMDView.Setting.JointPointSize = connect.View.PMDViewSetting.JointPointSize;
                SaveWindowSetting.PMDView.Setting.LightColor = ColorToColor4(connect.View.PMDViewSetting.LightColor);
                // LightDirection is cast before it is stored, while ApplySetting assigns the
                // stored value back without a cast.
                SaveWindowSetting.PMDView.Setting.LightDirection = (V3)connect.View.PMDViewSetting.LightDirection;
                SaveWindowSetting.PMDView.Setting.ModelSize = connect.View.PMDViewSetting.ModelSize;
                SaveWindowSetting.PMDView.Setting.NonWeightingVertexColor = ColorToColor4(connect.View.PMDViewSetting.NonWeightingVertexColor);
                SaveWindowSetting.PMDView.Setting.NormalColor = ColorToColor4(connect.View.PMDViewSetting.NormalColor);
                SaveWindowSetting.PMDView.Setting.NormalLength = connect.View.PMDViewSetting.NormalLength;
                SaveWindowSetting.PMDView.Setting.OnlyWeighting = connect.View.PMDViewSetting.OnlyWeighting;
                SaveWindowSetting.PMDView.Setting.Perspective = connect.View.PMDViewSetting.Perspective;
                SaveWindowSetting.PMDView.Setting.SelectedNormalColor = ColorToColor4(connect.View.PMDViewSetting.SelectedNormalColor);
                SaveWindowSetting.PMDView.Setting.SelectedTabPage = connect.View.PMDViewSetting.SelectedTabPage;
                SaveWindowSetting.PMDView.Setting.SelectedVertexPointColor = ColorToColor4(connect.View.PMDViewSetting.SelectedVertexPointColor);
                SaveWindowSetting.PMDView.Setting.ToonType = connect.View.PMDViewSetting.ToonType;
                SaveWindowSetting.PMDView.Setting.VertexPointColor = ColorToColor4(connect.View.PMDViewSetting.VertexPointColor);
                SaveWindowSetting.PMDView.Setting.VertexPointSize = connect.View.PMDViewSetting.VertexPointSize;
                // The Visible_ flags are copied one to one with no checks, and they are restored
                // the same way.
                SaveWindowSetting.PMDView.Setting.Visible_Body = connect.View.PMDViewSetting.Visible_Body;
                SaveWindowSetting.PMDView.Setting.Visible_Bone = connect.View.PMDViewSetting.Visible_Bone;
                SaveWindowSetting.PMDView.Setting.Visible_Joint = connect.View.PMDViewSetting.Visible_Joint;
                SaveWindowSetting.PMDView.Setting.Visible_Normal = connect.View.PMDViewSetting.Visible_Normal;
                SaveWindowSetting.PMDView.Setting.Visible_SelectedFace = connect.View.PMDViewSetting.Visible_SelectedFace;
                SaveWindowSetting.PMDView.Setting.Visible_SelectedNormal = connect.View.PMDViewSetting.Visible_SelectedNormal;
                SaveWindowSetting.PMDView.Setting.Visible_SelectedVertex = connect.View.PMDViewSetting.Visible_SelectedVertex;
                SaveWindowSetting.PMDView.Setting.Visible_SolidBody = connect.View.PMDViewSetting.Visible_SolidBody;
                SaveWindowSetting.PMDView.Setting.Visible_UnvisibleVertex = connect.View.PMDViewSetting.Visible_UnvisibleVertex;
                SaveWindowSetting.PMDView.Setting.Visible_Vertex = connect.View.PMDViewSetting.Visible_Vertex;
                SaveWindowSetting.PMDView.Setting.Visible_WeightMap = connect.View.PMDViewSetting.Visible_WeightMap;     
     
                // The sub view and its settings are reached through PMDViewHelper rather than
                // directly through View. The captured properties mirror the main view block above.
                SaveWindowSetting.PMDSubView.WindowState = connect.View.PMDViewHelper.SubView.WindowState;
                SaveWindowSetting.PMDSubView.Location = connect.View.PMDViewHelper.SubView.Location;
                SaveWindowSetting.PMDSubView.Size = connect.View.PMDViewHelper.SubView.Size;
                SaveWindowSetting.PMDSubView.Visible = connect.View.PMDViewHelper.SubView.Visible;
                SaveWindowSetting.PMDSubView.Setting.Visible = connect.View.PMDViewHelper.SubViewSetting.Visible;
                SaveWindowSetting.PMDSubView.Setting.Location = connect.View.PMDViewHelper.SubViewSetting.Location;
                SaveWindowSetting.PMDSubView.Setting.AAType = connect.View.PMDViewHelper.SubViewSetting.AAType;
                SaveWindowSetting.PMDSubView.Setting.AmbientColor = ColorToColor4(connect.View.PMDViewHelper.SubViewSetting.AmbientColor);
                SaveWindowSetting.PMDSubView.Setting.BackColor = ColorToColor4(connect.View.PMDViewHelper.SubViewSetting.BackColor);
                SaveWindowSetting.PMDSubView.Setting.ColorBlending = connect.View.PMDViewHelper.SubViewSetting.ColorBlending;
                SaveWindowSetting.PMDSubView.Setting.Edge = connect.View.PMDViewHelper.SubViewSetting.Edge;
                SaveWindowSetting.PMDSubView.Setting.EdgeSize = connect.View.PMDViewHelper.SubViewSetting.EdgeSize;
                SaveWindowSetting.PMDSubView.Setting.FillMode = connect.View.PMDViewHelper.SubViewSetting.FillMode;
                SaveWindowSetting.PMDSubView.Setting.JointPointSize = connect.View.PMDViewHelper.SubViewSetting.JointPointSize;
                SaveWindowSetting.PMDSubView.Setting.LightColor = ColorToColor4(connect.View.PMDViewHelper.SubViewSetting.LightColor);
                // Same cast as for the main view's LightDirection.
                SaveWindowSetting.PMDSubView.Setting.LightDirection = (V3)connect.View.PMDViewHelper.SubViewSetting.LightDirection;
                SaveWindowSetting.PMDSubView.Setting.ModelSize = connect.View.PMDViewHelper.SubViewSetting.ModelSize;
                SaveWindowSetting.PMDSubView.Setting.NonWeightingVertexColor = ColorToColor4(connect.View.PMDViewHelper.SubViewSetting.NonWeightingVertexColor);
                SaveWindowSetting.PMDSubView.Setting.NormalColor = ColorToColor4(connect.View.PMDViewHelper.SubViewSetting.NormalColor);
                SaveWindowSetting.PMDSubView.Setting.NormalLength = connect.View.PMDViewHelper.SubViewSetting.NormalLength;
                SaveWindowSetting.PMDSubView.Setting.OnlyWeighting = connect.View.PMDViewHelper.SubViewSetting.OnlyWeighting;
                SaveWindowSetting.PMDSubView.Setting.Perspective = connect.View.PMDViewHelper.SubViewSetting.Perspective;
                SaveWindowSetting.PMDSubView.Setting.SelectedNormalColor = ColorToColor4(connect.View.PMDViewHelper.SubViewSetting.SelectedNormalColor);
                SaveWindowSetting.PMDSubView.Setting.SelectedTabPage = connect.View.PMDViewHelper.SubViewSetting.SelectedTabPage;
                SaveWindowSetting.PMDSubView.Setting.SelectedVertexPointColor = ColorToColor4(connect.View.PMDViewHelper.SubViewSetting.SelectedVertexPointColor);
                SaveWindowSetting.PMDSubView.Setting.ToonType = connect.View.PMDViewHelper.SubViewSetting.ToonType;
                SaveWindowSetting.PMDSubView.Setting.VertexPointColor = ColorToColor4(connect.View.PMDViewHelper.SubViewSetting.VertexPointColor);
                SaveWindowSetting.PMDSubView.Setting.VertexPointSize = connect.View.PMDViewHelper.SubViewSetting.VertexPointSize;
                SaveWindowSetting.PMDSubView.Setting.Visible_Body = connect.View.PMDViewHelper.SubViewSetting.Visible_Body;
                SaveWindowSetting.PMDSubView.Setting.Visible_Bone = connect.View.PMDViewHelper.SubViewSetting.Visible_Bone;
                SaveWindowSetting.PMDSubView.Setting.Visible_Joint = connect.View.PMDViewHelper.SubViewSetting.Visible_Joint;
                SaveWindowSetting.PMDSubView.Setting.Visible_Normal = connect.View.PMDViewHelper.SubViewSetting.Visible_Normal;
                SaveWindowSetting.PMDSubView.Setting.Visible_SelectedFace = connect.View.PMDViewHelper.SubViewSetting.Visible_SelectedFace;
                SaveWindowSetting.PMDSubView.Setting.Visible_SelectedNormal = connect.View.PMDViewHelper.SubViewSetting.Visible_SelectedNormal;
                SaveWindowSetting.PMDSubView.Setting.Visible_SelectedVertex = connect.View.PMDViewHelper.SubViewSetting.Visible_SelectedVertex;
                SaveWindowSetting.PMDSubView.Setting.Visible_SolidBody = connect.View.PMDViewHelper.SubViewSetting.Visible_SolidBody;
                SaveWindowSetting.PMDSubView.Setting.Visible_UnvisibleVertex = connect.View.PMDViewHelper.SubViewSetting.Visible_UnvisibleVertex;
                SaveWindowSetting.PMDSubView.Setting.Visible_Vertex = connect.View.PMDViewHelper.SubViewSetting.Visible_Vertex;
                SaveWindowSetting.PMDSubView.Setting.Visible_WeightMap = connect.View.PMDViewHelper.SubViewSetting.Visible_WeightMap;

                // The transform view has its own settings object at View.TransformViewSetting; the
                // property list matches the two view blocks above.
                SaveWindowSetting.TransformView.WindowState = connect.View.TransformView.WindowState;
                SaveWindowSetting.TransformView.Location = connect.View.TransformView.Location;
                SaveWindowSetting.TransformView.Size = connect.View.TransformView.Size;
                SaveWindowSetting.TransformView.Visible = connect.View.TransformView.Visible;
                SaveWindowSetting.TransformView.Setting.Visible = connect.View.TransformViewSetting.Visible;
                SaveWindowSetting.TransformView.Setting.Location = connect.View.TransformViewSetting.Location;
                SaveWindowSetting.TransformView.Setting.AAType = connect.View.TransformViewSetting.AAType;
                SaveWindowSetting.TransformView.Setting.AmbientColor = ColorToColor4(connect.View.TransformViewSetting.AmbientColor);
                SaveWindowSetting.TransformView.Setting.BackColor = ColorToColor4(connect.View.TransformViewSetting.BackColor);
                SaveWindowSetting.TransformView.Setting.ColorBlending = connect.View.TransformViewSetting.ColorBlending;
                SaveWindowSetting.TransformView.Setting.Edge = connect.View.TransformViewSetting.Edge;
                SaveWindowSetting.TransformView.Setting.EdgeSize = connect.View.TransformViewSetting.EdgeSize;
                SaveWindowSetting.TransformView.Setting.FillMode = connect.View.TransformViewSetting.FillMode;
                SaveWindowSetting.TransformView.Setting.JointPointSize = connect.View.TransformViewSetting.JointPointSize;
                SaveWindowSetting.TransformView.Setting.LightColor = ColorToColor4(connect.View.TransformViewSetting.LightColor);
                SaveWindowSetting.TransformView.Setting.LightDirection = (V3)connect.View.TransformViewSetting.LightDirection;
                SaveWindowSetting.TransformView.Setting.ModelSize = connect.View.TransformViewSetting.ModelSize;
                SaveWindowSetting.TransformView.Setting.NonWeightingVertexColor = ColorToColor4(connect.View.TransformViewSetting.NonWeightingVertexColor);
                SaveWindowSetting.TransformView.Setting.NormalColor = ColorToColor4(connect.View.TransformViewSetting.NormalColor);
                SaveWindowSetting.TransformView.Setting.NormalLength = connect.View.TransformViewSetting.NormalLength;
                SaveWindowSetting.TransformView.Setting.OnlyWeighting = connect.View.TransformViewSetting.OnlyWeighting;
                SaveWindowSetting.TransformView.Setting.Perspective = connect.View.TransformViewSetting.Perspective;
                SaveWindowSetting.TransformView.Setting.SelectedNormalColor = ColorToColor4(connect.View.TransformViewSetting.SelectedNormalColor);
                SaveWindowSetting.TransformView.Setting.SelectedTabPage = connect.View.TransformViewSetting.SelectedTabPage;
                SaveWindowSetting.TransformView.Setting.SelectedVertexPointColor = ColorToColor4(connect.View.TransformViewSetting.SelectedVertexPointColor);
                SaveWindowSetting.TransformView.Setting.ToonType = connect.View.TransformViewSetting.ToonType;
                SaveWindowSetting.TransformView.Setting.VertexPointColor = ColorToColor4(connect.View.TransformViewSetting.VertexPointColor);
                SaveWindowSetting.TransformView.Setting.VertexPointSize = connect.View.TransformViewSetting.VertexPointSize;
                SaveWindowSetting.TransformView.Setting.Visible_Body = connect.View.TransformViewSetting.Visible_Body;
                SaveWindowSetting.TransformView.Setting.Visible_Bone = connect.View.TransformViewSetting.Visible_Bone;
                SaveWindowSetting.TransformView.Setting.Visible_Joint = connect.View.TransformViewSetting.Visible_Joint;
                SaveWindowSetting.TransformView.Setting.Visible_Normal = connect.View.TransformViewSetting.Visible_Normal;
                SaveWindowSetting.TransformView.Setting.Visible_SelectedFace = connect.View.TransformViewSetting.Visible_SelectedFace;
                SaveWindowSetting.TransformView.Setting.Visible_SelectedNormal = connect.View.TransformViewSetting.Visible_SelectedNormal;
                SaveWindowSetting.TransformView.Setting.Visible_SelectedVertex = connect.View.TransformViewSetting.Visible_SelectedVertex;
                SaveWindowSetting.TransformView.Setting.Visible_SolidBody = connect.View.TransformViewSetting.Visible_SolidBody;
                SaveWindowSetting.TransformView.Setting.Visible_UnvisibleVertex = connect.View.TransformViewSetting.Visible_UnvisibleVertex;
                SaveWindowSetting.TransformView.Setting.Visible_Vertex = connect.View.TransformViewSetting.Visible_Vertex;
                SaveWindowSetting.TransformView.Setting.Visible_WeightMap = connect.View.TransformViewSetting.Visible_WeightMap;

               
                // The six helper windows keep only location and visibility; their sizes are not
                // part of the snapshot.
                SaveWindowSetting.ExtensionEditer.Location = connect.View.PMDViewHelper.ExtensionEdit.Location;
                SaveWindowSetting.ExtensionEditer.Visible = connect.View.PMDViewHelper.ExtensionEdit.Visible;
                SaveWindowSetting.ObjectSelect.Location = connect.View.PMDViewHelper.ObjectSelect.Location;
                SaveWindowSetting.ObjectSelect.Visible = connect.View.PMDViewHelper.ObjectSelect.Visible;
                SaveWindowSetting.PartsSelect.Location = connect.View.PMDViewHelper.PartsSelect.Location;
                SaveWindowSetting.PartsSelect.Visible = connect.View.PMDViewHelper.PartsSelect.Visible;
                SaveWindowSetting.VertexEdit.Location = connect.View.PMDViewHelper.VertexEdit.Location;
                SaveWindowSetting.VertexEdit.Visible = connect.View.PMDViewHelper.VertexEdit.Visible;
                SaveWindowSetting.VertexGuide.Location = connect.View.PMDViewHelper.VertexGuide.Location;
                SaveWindowSetting.VertexGuide.Visible = connect.View.PMDViewHelper.VertexGuide.Visible;
                SaveWindowSetting.WeightEdit.Location = connect.View.PMDViewHelper.WeightEdit.Location;
                SaveWindowSetting.WeightEdit.Visible = connect.View.PMDViewHelper.WeightEdit.Visible;

                // The target path is fixed per slot. The user-entered name never reaches the file
                // system, so any text is accepted as a name.
                string filepath = SettingFolder + @"\" + SettingFileName;
                #endregion
                // Save replaces the file rather than appending to it. If Save fails, only its
                // generic message reaches the warning box.
                Save(filepath, SaveWindowSetting);
            }
            catch (Exception ex)
            {
                // The warning box is the only report of a failed save. If the failure happened
                // before Save opened the file, the slot's previous file stays as it was.
                System.Windows.Forms.MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 設定を適用する
        /// </summary>
        /// <param name="SettingFileName"></param>
        private void ApplySetting(string SettingFileName)
        {
            // A snapshot is applied in three passes. First the visibility of every window is set,
            // with a refresh of each view. Then the main form position and the view states, sizes,
            // locations and render options are written. Finally all three views are refreshed. If
            // Restore throws, nothing has changed yet; an exception partway through leaves the
            // earlier assignments in effect.
            try
            {
                string filepath = SettingFolder + @"\" + SettingFileName;
                // Restore throws for a missing or malformed file. A slot that was never saved
                // therefore gives the generic load-failure warning and leaves every window
                // unchanged.
                Window RestoreWindowSetting = Restore(filepath);

                //先にVisibleを実行しないとPositionがずれる場合がある
                connect.View.PMDView.Visible = RestoreWindowSetting.PMDView.Visible;
                connect.View.PMDViewSetting.Visible = RestoreWindowSetting.PMDView.Setting.Visible;
                connect.View.PMDViewHelper.ExtensionEdit.Visible = RestoreWindowSetting.ExtensionEditer.Visible;
                connect.View.PMDViewHelper.ObjectSelect.Visible = RestoreWindowSetting.ObjectSelect.Visible;
                connect.View.PMDViewHelper.PartsSelect.Visible = RestoreWindowSetting.PartsSelect.Visible;
                connect.View.PMDViewHelper.VertexEdit.Visible = RestoreWindowSetting.VertexEdit.Visible;
                connect.View.PMDViewHelper.VertexGuide.Visible = RestoreWindowSetting.VertexGuide.Visible;
                connect.View.PMDViewHelper.WeightEdit.Visible = RestoreWindowSetting.WeightEdit.Visible;
                // The main view is refreshed only after its own visibility and all six helper
                // windows' visibility are set. Positions and render options are written
                // afterwards, because per the note further down the refresh can reset some of
                // them.
                connect.View.PMDView.UpdateView();

                // The sub view, and then the transform view, get the same visibility-then-refresh
                // step. All three views are thus in their saved visible state before any position
                // is applied.
                connect.View.PMDViewHelper.SubView.Visible = RestoreWindowSetting.PMDSubView.Visible;
                connect.View.PMDViewHelper.SubViewSetting.Visible = RestoreWindowSetting.PMDSubView.Setting.Visible;
                connect.View.PMDViewHelper.SubView.UpdateView();

                connect.View.TransformView.Visible = RestoreWindowSetting.TransformView.Visible;
                connect.View.TransformViewSetting.Visible = RestoreWindowSetting.TransformView.Setting.Visible;
                connect.View.TransformView.UpdateView();

                //強制的に規定Close状態となる変数をアップデート後に再調整
                connect.Form.Location = RestoreWindowSetting.Form.Location;

                // Window state comes first, then location and size, in the same order SaveSetting
                // read them.
                connect.View.PMDView.WindowState = RestoreWindowSetting.PMDView.WindowState;
                connect.View.PMDView.Location = RestoreWindowSetting.PMDView.Location;
                connect.View.PMDView.Size = RestoreWindowSetting.PMDView.Size;

                // The settings window's location is restored here separately from the view's. Its
                // visibility was already set in the first pass.
                connect.View.PMDViewSetting.Location = RestoreWindowSetting.PMDView.Setting.Location;
                connect.View.PMDViewSetting.AAType = RestoreWindowSetting.PMDView.Setting.AAType;
                // Stored Color4 values are turned back into Drawing colors with ToColor, the
                // counterpart of ColorToColor4 used when saving.
                connect.View.PMDViewSetting.AmbientColor = RestoreWindowSetting.PMDView.Setting.AmbientColor.ToColor();
                connect.View.PMDViewSetting.BackColor = RestoreWindowSetting.PMDView.Setting.BackColor.ToColor();
                connect.View.PMDViewSetting.ColorBlending = RestoreWindowSetting.PMDView.Setting.ColorBlending;
                connect.View.PMDViewSetting.Edge = RestoreWindowSetting.PMDView.Setting.Edge;
                connect.View.PMDViewSetting.EdgeSize = RestoreWindowSetting.PMDView.Setting.EdgeSize;
                connect.View.PMDViewSetting.FillMode = RestoreWindowSetting.PMDView.Setting.FillMode;
                connect.View.PMDViewSetting.JointPointSize = RestoreWindowSetting.PMDView.Setting.JointPointSize;
                connect.View.PMDViewSetting.LightColor = RestoreWindowSetting.PMDView.Setting.LightColor.ToColor();
                // The stored direction is assigned without a cast, relying on its conversion to
                // the host's type.
                connect.View.PMDViewSetting.LightDirection = RestoreWindowSetting.PMDView.Setting.LightDirection;
                connect.View.PMDViewSetting.ModelSize = RestoreWindowSetting.PMDView.Setting.ModelSize;
                connect.View.PMDViewSetting.NonWeightingVertexColor = RestoreWindowSetting.PMDView.Setting.NonWeightingVertexColor.ToColor();
                connect.View.PMDViewSetting.NormalColor = RestoreWindowSetting.PMDView.Setting.NormalColor.ToColor();
                connect.View.PMDViewSetting.NormalLength = RestoreWindowSetting.PMDView.Setting.NormalLength;
                connect.View.PMDViewSetting.OnlyWeighting = RestoreWindowSetting.PMDView.Setting.OnlyWeighting;
                connect.View.PMDViewSetting.Perspective = RestoreWindowSetting.PMDView.Setting.Perspective;
                connect.View.PMDViewSetting.SelectedNormalColor = RestoreWindowSetting.PMDView.Setting.SelectedNormalColor.ToColor();
                connect.View.PMDViewSetting.SelectedTabPage = RestoreWindowSetting.PMDView.Setting.SelectedTabPage;
                connect.View.PMDViewSetting.SelectedVertexPointColor = RestoreWindowSetting.PMDView.Setting.SelectedVertexPointColor.ToColor();
                connect.View.PMDViewSetting.ToonType = RestoreWindowSetting.PMDView.Setting.ToonType;
                connect.View.PMDViewSetting.VertexPointColor = RestoreWindowSetting.PMDView.Setting.VertexPointColor.ToColor();
                connect.View.PMDViewSetting.VertexPointSize = RestoreWindowSetting.PMDView.Setting.VertexPointSize;
                connect.View.PMDViewSetting.Visible_Body = RestoreWindowSetting.PMDView.Setting.Visible_Body;
                connect.View.PMDViewSetting.Visible_Bone = RestoreWindowSetting.PMDView.Setting.Visible_Bone;
                connect.View.PMDViewSetting.Visible_Joint = RestoreWindowSetting.PMDView.Setting.Visible_Joint;
                connect.View.PMDViewSetting.Visible_Normal = RestoreWindowSetting.PMDView.Setting.Visible_Normal;
                connect.View.PMDViewSetting.Visible_SelectedFace = RestoreWindowSetting.PMDView.Setting.Visible_SelectedFace;
                connect.View.PMDViewSetting.Visible_SelectedNormal = RestoreWindowSetting.PMDView.Setting.Visible_SelectedNormal;
                connect.View.PMDViewSetting.Visible_SelectedVertex = RestoreWindowSetting.PMDView.Setting.Visible_SelectedVertex;
                connect.View.PMDViewSetting.Visible_SolidBody = RestoreWindowSetting.PMDView.Setting.Visible_SolidBody;
                connect.View.PMDViewSetting.Visible_UnvisibleVertex = RestoreWindowSetting.PMDView.Setting.Visible_UnvisibleVertex;
                connect.View.PMDViewSetting.Visible_Vertex = RestoreWindowSetting.PMDView.Setting.Visible_Vertex;
                connect.View.PMDViewSetting.Visible_WeightMap = RestoreWindowSetting.PMDView.Setting.Visible_WeightMap;  

                // Sub view bounds are written through PMDViewHelper, the same path SaveSetting
                // read them from.
                connect.View.PMDViewHelper.SubView.WindowState = RestoreWindowSetting.PMDSubView.WindowState;
                connect.View.PMDViewHelper.SubView.Location = RestoreWindowSetting.PMDSubView.Location;
                connect.View.PMDViewHelper.SubView.Size = RestoreWindowSetting.PMDSubView.Size;

                connect.View.PMDViewHelper.SubViewSetting.Location = RestoreWindowSetting.PMDSubView.Setting.Location;
                connect.View.PMDViewHelper.SubViewSetting.AAType = RestoreWindowSetting.PMDSubView.Setting.AAType;
                connect.View.PMDViewHelper.SubViewSetting.AmbientColor = RestoreWindowSetting.PMDSubView.Setting.AmbientColor.ToColor();
                connect.View.PMDViewHelper.SubViewSetting.BackColor = RestoreWindowSetting.PMDSubView.Setting.BackColor.ToColor();
                connect.View.PMDViewHelper.SubViewSetting.ColorBlending = RestoreWindowSetting.PMDSubView.Setting.ColorBlending;
                connect.View.PMDViewHelper.SubViewSetting.Edge = RestoreWindowSetting.PMDSubView.Setting.Edge;
                connect.View.PMDViewHelper.SubViewSetting.EdgeSize = RestoreWindowSetting.PMDSubView.Setting.EdgeSize;
                connect.View.PMDViewHelper.SubViewSetting.FillMode = RestoreWindowSetting.PMDSubView.Setting.FillMode;
                connect.View.PMDViewHelper.SubViewSetting.JointPointSize = RestoreWindowSetting.PMDSubView.Setting.JointPointSize;
                connect.View.PMDViewHelper.SubViewSetting.LightColor = RestoreWindowSetting.PMDSubView.Setting.LightColor.ToColor();
                connect.View.PMDViewHelper.SubViewSetting.LightDirection = RestoreWindowSetting.PMDSubView.Setting.LightDirection;
                connect.View.PMDViewHelper.SubViewSetting.ModelSize = RestoreWindowSetting.PMDSubView.Setting.ModelSize;
                connect.View.PMDViewHelper.SubViewSetting.NonWeightingVertexColor = RestoreWindowSetting.PMDSubView.Setting.NonWeightingVertexColor.ToColor();
                connect.View.PMDViewHelper.SubViewSetting.NormalColor = RestoreWindowSetting.PMDSubView.Setting.NormalColor.ToColor();
                connect.View.PMDViewHelper.SubViewSetting.NormalLength = RestoreWindowSetting.PMDSubView.Setting.NormalLength;
                connect.View.PMDViewHelper.SubViewSetting.OnlyWeighting = RestoreWindowSetting.PMDSubView.Setting.OnlyWeighting;
                connect.View.PMDViewHelper.SubViewSetting.Perspective = RestoreWindowSetting.PMDSubView.Setting.Perspective;
                connect.View.PMDViewHelper.SubViewSetting.SelectedNormalColor = RestoreWindowSetting.PMDSubView.Setting.SelectedNormalColor.ToColor();
                connect.View.PMDViewHelper.SubViewSetting.SelectedTabPage = RestoreWindowSetting.PMDSubView.Setting.SelectedTabPage;
                connect.View.PMDViewHelper.SubViewSetting.SelectedVertexPointColor = RestoreWindowSetting.PMDSubView.Setting.SelectedVertexPointColor.ToColor();
                connect.View.PMDViewHelper.SubViewSetting.ToonType = RestoreWindowSetting.PMDSubView.Setting.ToonType;
                connect.View.PMDViewHelper.SubViewSetting.VertexPointColor = RestoreWindowSetting.PMDSubView.Setting.VertexPointColor.ToColor();
                connect.View.PMDViewHelper.SubViewSetting.VertexPointSize = RestoreWindowSetting.PMDSubView.Setting.VertexPointSize;
                connect.View.PMDViewHelper.SubViewSetting.Visible_Body = RestoreWindowSetting.PMDSubView.Setting.Visible_Body;
                connect.View.PMDViewHelper.SubViewSetting.Visible_Bone = RestoreWindowSetting.PMDSubView.Setting.Visible_Bone;
                connect.View.PMDViewHelper.SubViewSetting.Visible_Joint = RestoreWindowSetting.PMDSubView.Setting.Visible_Joint;
                connect.View.PMDViewHelper.SubViewSetting.Visible_Normal = RestoreWindowSetting.PMDSubView.Setting.Visible_Normal;
                connect.View.PMDViewHelper.SubViewSetting.Visible_SelectedFace = RestoreWindowSetting.PMDSubView.Setting.Visible_SelectedFace;
                connect.View.PMDViewHelper.SubViewSetting.Visible_SelectedNormal = RestoreWindowSetting.PMDSubView.Setting.Visible_SelectedNormal;
                connect.View.PMDViewHelper.SubViewSetting.Visible_SelectedVertex = RestoreWindowSetting.PMDSubView.Setting.Visible_SelectedVertex;
                connect.View.PMDViewHelper.SubViewSetting.Visible_SolidBody = RestoreWindowSetting.PMDSubView.Setting.Visible_SolidBody;
                connect.View.PMDViewHelper.SubViewSetting.Visible_UnvisibleVertex = RestoreWindowSetting.PMDSubView.Setting.Visible_UnvisibleVertex;
                connect.View.PMDViewHelper.SubViewSetting.Visible_Vertex = RestoreWindowSetting.PMDSubView.Setting.Visible_Vertex;
                connect.View.PMDViewHelper.SubViewSetting.Visible_WeightMap = RestoreWindowSetting.PMDSubView.Setting.Visible_WeightMap;     

                
                // Transform view bounds and settings follow the same order as the main view block.
                connect.View.TransformView.WindowState = RestoreWindowSetting.TransformView.WindowState;
                connect.View.TransformView.Location = RestoreWindowSetting.TransformView.Location;
                connect.View.TransformView.Size = RestoreWindowSetting.TransformView.Size;

                connect.View.TransformViewSetting.Location = RestoreWindowSetting.TransformView.Setting.Location;
                connect.View.TransformViewSetting.AAType = RestoreWindowSetting.TransformView.Setting.AAType;
                connect.View.TransformViewSetting.AAType = RestoreWindowSetting.TransformView.Setting.AAType;
                connect.View.TransformViewSetting.AmbientColor = RestoreWindowSetting.TransformView.Setting.AmbientColor.ToColor();
                connect.View.TransformViewSetting.BackColor = RestoreWindowSetting.TransformView.Setting.BackColor.ToColor();
                connect.View.TransformViewSetting.ColorBlending = RestoreWindowSetting.TransformView.Setting.ColorBlending;
                connect.View.TransformViewSetting.Edge = RestoreWindowSetting.TransformView.Setting.Edge;
                connect.View.TransformViewSetting.EdgeSize = RestoreWindowSetting.TransformView.Setting.EdgeSize;
                connect.View.TransformViewSetting.FillMode = RestoreWindowSetting.TransformView.Setting.FillMode;
                connect.View.TransformViewSetting.JointPointSize = RestoreWindowSetting.TransformView.Setting.JointPointSize;
                connect.View.TransformViewSetting.LightColor = RestoreWindowSetting.TransformView.Setting.LightColor.ToColor();
                connect.View.TransformViewSetting.LightDirection = RestoreWindowSetting.TransformView.Setting.LightDirection;
                connect.View.TransformViewSetting.ModelSize = RestoreWindowSetting.TransformView.Setting.ModelSize;
                connect.View.TransformViewSetting.NonWeightingVertexColor = RestoreWindowSetting.TransformView.Setting.NonWeightingVertexColor.ToColor();
                connect.View.TransformViewSetting.NormalColor = RestoreWindowSetting.TransformView.Setting.NormalColor.ToColor();
                connect.View.TransformViewSetting.NormalLength = RestoreWindowSetting.TransformView.Setting.NormalLength;
                connect.View.TransformViewSetting.OnlyWeighting = RestoreWindowSetting.TransformView.Setting.OnlyWeighting;
                connect.View.TransformViewSetting.Perspective = RestoreWindowSetting.TransformView.Setting.Perspective;
                connect.View.TransformViewSetting.SelectedNormalColor = RestoreWindowSetting.TransformView.Setting.SelectedNormalColor.ToColor();
                connect.View.TransformViewSetting.SelectedTabPage = RestoreWindowSetting.TransformView.Setting.SelectedTabPage;
                connect.View.TransformViewSetting.SelectedVertexPointColor = RestoreWindowSetting.TransformView.Setting.SelectedVertexPointColor.ToColor();
                connect.View.TransformViewSetting.ToonType = RestoreWindowSetting.TransformView.Setting.ToonType;
                connect.View.TransformViewSetting.VertexPointColor = RestoreWindowSetting.TransformView.Setting.VertexPointColor.ToColor();
                connect.View.TransformViewSetting.VertexPointSize = RestoreWindowSetting.TransformView.Setting.VertexPointSize;
                connect.View.TransformViewSetting.Visible_Body = RestoreWindowSetting.TransformView.Setting.Visible_Body;
                connect.View.TransformViewSetting.Visible_Bone = RestoreWindowSetting.TransformView.Setting.Visible_Bone;
                connect.View.TransformViewSetting.Visible_Joint = RestoreWindowSetting.TransformView.Setting.Visible_Joint;
                connect.View.TransformViewSetting.Visible_Normal = RestoreWindowSetting.TransformView.Setting.Visible_Normal;
                connect.View.TransformViewSetting.Visible_SelectedFace = RestoreWindowSetting.TransformView.Setting.Visible_SelectedFace;
                connect.View.TransformViewSetting.Visible_SelectedNormal = RestoreWindowSetting.TransformView.Setting.Visible_SelectedNormal;
                connect.View.TransformViewSetting.Visible_SelectedVertex = RestoreWindowSetting.TransformView.Setting.Visible_SelectedVertex;
                connect.View.TransformViewSetting.Visible_SolidBody = RestoreWindowSetting.TransformView.Setting.Visible_SolidBody;
                connect.View.TransformViewSetting.Visible_UnvisibleVertex = RestoreWindowSetting.TransformView.Setting.Visible_UnvisibleVertex;
                connect.View.TransformViewSetting.Visible_Vertex = RestoreWindowSetting.TransformView.Setting.Visible_Vertex;
                connect.View.TransformViewSetting.Visible_WeightMap = RestoreWindowSetting.TransformView.Setting.Visible_WeightMap;

                
                // The helper windows get their locations last. Their visibility was set in the
                // first pass, before any view refresh.
                connect.View.PMDViewHelper.ExtensionEdit.Location = RestoreWindowSetting.ExtensionEditer.Location;
                connect.View.PMDViewHelper.ObjectSelect.Location = RestoreWindowSetting.ObjectSelect.Location;
                connect.View.PMDViewHelper.PartsSelect.Location = RestoreWindowSetting.PartsSelect.Location;
                connect.View.PMDViewHelper.VertexEdit.Location = RestoreWindowSetting.VertexEdit.Location;
                connect.View.PMDViewHelper.VertexGuide.Location = RestoreWindowSetting.VertexGuide.Location;
                connect.View.PMDViewHelper.WeightEdit.Location = RestoreWindowSetting.WeightEdit.Location;

                // This final refresh lets all three views pick up the options just assigned. The
                // transform view is refreshed first here, the reverse of the first pass.
                connect.View.TransformView.UpdateView();             
                connect.View.PMDView.UpdateView();
                connect.View.PMDViewHelper.SubView.UpdateView();
            }
            catch (Exception ex)
            {
                // Any exception, including the generic ones from Restore, stops the apply at that
                // point and is reported as a warning. Values already written stay in effect.
                System.Windows.Forms.MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 設定を読み込み、ボタンのテキストを更新
        /// </summary>
        private void LoadSetting()
        {
            // Each slot is read in its own try block, so a missing or broken file for one slot
            // only resets that box to its default, and the others still load. Every error is
            // handled the same silent way here, with no message to the user.
            try
            {
                string filepath = SettingFolder + @"\" + SettingFileName1;
                Window RestoreWindowSetting = Restore(filepath);
                // Only the stored name is used here; the rest of the snapshot is discarded until
                // the slot is applied.
                SettingName1.Text = RestoreWindowSetting.Name;
            }
            catch
            {
                // Any failure for slot 1 shows the default name, the same text the designer sets.
                SettingName1.Text = DefaultName1;
            }
            try
            {
                string filepath = SettingFolder + @"\" + SettingFileName2;
                Window RestoreWindowSetting = Restore(filepath);
                // Slot 2 is read independently of slot 1's outcome.
                SettingName2.Text = RestoreWindowSetting.Name;
            }
            catch
            {
                // Any failure for slot 2 resets the box to DefaultName2.
                SettingName2.Text = DefaultName2;
            }
            try
            {
                string filepath = SettingFolder + @"\" + SettingFileName3;
                Window RestoreWindowSetting = Restore(filepath);
                SettingName3.Text = RestoreWindowSetting.Name;
            }
            catch
            {
                // Any failure for slot 3 resets the box to DefaultName3.
                SettingName3.Text = DefaultName3;
            }
            try
            {
                string filepath = SettingFolder + @"\" + SettingFileName4;
                Window RestoreWindowSetting = Restore(filepath);
                SettingName4.Text = RestoreWindowSetting.Name;
            }
            catch
            {
                // Any failure for slot 4 resets the box to DefaultName4.
                SettingName4.Text = DefaultName4;
            }
            try
            {
                string filepath = SettingFolder + @"\" + SettingFileName5;
                Window RestoreWindowSetting = Restore(filepath);
                SettingName5.Text = RestoreWindowSetting.Name;
            }
            catch
            {
                // Any failure for slot 5 resets the box to DefaultName5.
                SettingName5.Text = DefaultName5;
            }
        }

        #region xmlシリアライズメソッド
        /// <summary>
        /// xmlにシリアライズして保存します
        /// </summary>
        /// <param name="FileName">xmlファイル名</param>
        /// <param name="Set">クラス</param>
        private void Save(string FileName, Window Set)
        {
            // Any failure here, such as a missing folder or denied access, is replaced by one
            // generic exception. Callers see only that message, not the cause.
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Window));
                // The false append flag truncates an existing snapshot instead of adding to it.
                // new UTF8Encoding(false) writes no byte order mark, matching the encoding Restore
                // reads with.
                System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(FileName, false, new UTF8Encoding(false));
                serializer.Serialize(streamWriter, Set);
                // Close flushes the buffered XML, so the file is complete only after this returns.
                streamWriter.Close();
            }
            catch
            {
                throw new Exception("設定を正常に保存できませんでした。");
            }
        }

        /// <summary>
        /// xmlから復元します
        /// </summary>
        /// <param name="FileName">xmlファイル名</param>
        private Window Restore(string FileName)
        {
            // Returns the deserialized snapshot or throws. The exception raised for a missing file
            // is itself caught by the outer catch. Callers therefore always receive the generic
            // load-failure message, whether the file is absent, unreadable or not valid XML for
            // Window.
            try
            {
                // File.Exists also returns false for an invalid path or one the process cannot
                // access, so those cases take the missing-file branch too.
                if (System.IO.File.Exists(FileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(Window));
                    System.IO.StreamReader st = new System.IO.StreamReader(FileName, new UTF8Encoding(false));
                    // Reading goes through XmlReader with DTD processing prohibited and no
                    // resolver. A file containing a DOCTYPE raises an exception, and no external
                    // resource is fetched; that exception becomes the generic message below.
                    Window RestoreWindow = (Window)serializer.Deserialize(XmlReader.Create(st, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
                    st.Close();

                    // The stream is closed before returning; the returned object does not depend
                    // on it.
                    return RestoreWindow;
                }
                else
                {
                    throw new Exception("設定ファイル(" + FileName + ")が見つかりません。");
                }
            }
            catch
            {
                // All failures end in this one message, and the inner exception is not attached.
                throw new Exception("設定を正常に読み込みできませんでした。");
            }
        }
        #endregion

        /// <summary>
        /// 初期処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // InitializeValue runs here again after SetHostArgs, and then the slot names are
            // filled in. If args was never set, InitializeValue throws, LoadSetting is skipped,
            // the designer defaults stay in the boxes, and the error is shown once as a warning.
            try
            {
                InitializeValue();
                // LoadSetting builds its paths from SettingFolder, which the call above has just
                // set, so these two calls must stay in this order.
                LoadSetting();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 最前面ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeTop_Click(object sender, EventArgs e)
        {
            // TopMost starts as true from InitializeComponent. The first click releases the form
            // from staying above other windows, and the next click restores that.
            if (this.TopMost)
            {
                this.TopMost = false;
            }
            else
            {
                this.TopMost = true;
            }
        }
        /// <summary>
        /// 半透明ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bVis_Click(object sender, EventArgs e)
        {
            // Opacity starts at 0.7, so the first click makes the form fully opaque and the next
            // returns it to 0.7. The 0.71 threshold sends any value above it, such as 1, to 0.7,
            // and any value at or below it to 1. The toggle therefore does not depend on Opacity
            // reading back as exactly 0.7.
            if (this.Opacity > 0.71)
            {
                this.Opacity = 0.7;
            }
            else
            {
                this.Opacity = 1;
            }
        }
    }
}
