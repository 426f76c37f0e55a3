sealed partial class Form1
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.cbBrow1 = new System.Windows.Forms.CheckBox();
        this.cbBrow2 = new System.Windows.Forms.CheckBox();
        this.cbBrow3 = new System.Windows.Forms.CheckBox();
        this.cbBrow4 = new System.Windows.Forms.CheckBox();
        this.cbBrow5 = new System.Windows.Forms.CheckBox();
        this.btnOk = new System.Windows.Forms.Button();
        this.lblBrow = new System.Windows.Forms.Label();
        this.lblMouth = new System.Windows.Forms.Label();
        this.cbMou1 = new System.Windows.Forms.CheckBox();
        this.cbMou2 = new System.Windows.Forms.CheckBox();
        this.cbMou3 = new System.Windows.Forms.CheckBox();
        this.cbMou5 = new System.Windows.Forms.CheckBox();
        this.cbMou4 = new System.Windows.Forms.CheckBox();
        this.cbMou8 = new System.Windows.Forms.CheckBox();
        this.cbMou9 = new System.Windows.Forms.CheckBox();
        this.cbMou10 = new System.Windows.Forms.CheckBox();
        this.cbMou11 = new System.Windows.Forms.CheckBox();
        this.cbMou12 = new System.Windows.Forms.CheckBox();
        this.cbMou13 = new System.Windows.Forms.CheckBox();
        this.cbMou14 = new System.Windows.Forms.CheckBox();
        this.cbMou15 = new System.Windows.Forms.CheckBox();
        this.cbMou16 = new System.Windows.Forms.CheckBox();
        this.cbMou17 = new System.Windows.Forms.CheckBox();
        this.cbMou18 = new System.Windows.Forms.CheckBox();
        this.cbMou19 = new System.Windows.Forms.CheckBox();
        this.cbMou20 = new System.Windows.Forms.CheckBox();
        this.cbMou21 = new System.Windows.Forms.CheckBox();
        this.cbMou22 = new System.Windows.Forms.CheckBox();
        this.cbMou23 = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        // 
        // cbBrow1
        // 
        this.cbBrow1.AutoSize = true;
        this.cbBrow1.Location = new System.Drawing.Point(17, 34);
        this.cbBrow1.Name = "cbBrow1";
        this.cbBrow1.Size = new System.Drawing.Size(76, 16);
        this.cbBrow1.TabIndex = 0;
        this.cbBrow1.Tag = "row";
        this.cbBrow1.Text = "Row(怒り)";
        this.cbBrow1.UseVisualStyleBackColor = true;
        // 
        // cbBrow2
        // 
        this.cbBrow2.AutoSize = true;
        this.cbBrow2.Location = new System.Drawing.Point(17, 56);
        this.cbBrow2.Name = "cbBrow2";
        this.cbBrow2.Size = new System.Drawing.Size(62, 16);
        this.cbBrow2.TabIndex = 0;
        this.cbBrow2.Tag = "small";
        this.cbBrow2.Text = "Small";
        this.cbBrow2.UseVisualStyleBackColor = true;
        // 
        // cbBrow3
        // 
        this.cbBrow3.AutoSize = true;
        this.cbBrow3.Location = new System.Drawing.Point(17, 78);
        this.cbBrow3.Name = "cbBrow3";
        this.cbBrow3.Size = new System.Drawing.Size(56, 16);
        this.cbBrow3.TabIndex = 0;
        this.cbBrow3.Tag = "rebound";
        this.cbBrow3.Text = "Bound";
        this.cbBrow3.UseVisualStyleBackColor = true;
        // 
        // cbBrow4
        // 
        this.cbBrow4.AutoSize = true;
        this.cbBrow4.Location = new System.Drawing.Point(17, 100);
        this.cbBrow4.Name = "cbBrow4";
        this.cbBrow4.Size = new System.Drawing.Size(63, 16);
        this.cbBrow4.TabIndex = 0;
        this.cbBrow4.Tag = "middle";
        this.cbBrow4.Text = "Middle";
        this.cbBrow4.UseVisualStyleBackColor = true;
        // 
        // cbBrow5
        // 
        this.cbBrow5.AutoSize = true;
        this.cbBrow5.Location = new System.Drawing.Point(17, 122);
        this.cbBrow5.Name = "cbBrow5";
        this.cbBrow5.Size = new System.Drawing.Size(46, 16);
        this.cbBrow5.TabIndex = 0;
        this.cbBrow5.Tag = "up";
        this.cbBrow5.Text = "上";
        this.cbBrow5.UseVisualStyleBackColor = true;
        // 
        // btnOk
        // 
        this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.btnOk.Location = new System.Drawing.Point(294, 349);
        this.btnOk.Name = "btnOk";
        this.btnOk.Size = new System.Drawing.Size(85, 41);
        this.btnOk.TabIndex = 1;
        this.btnOk.Text = "OK";
        this.btnOk.UseVisualStyleBackColor = true;
        // 
        // lblBrow
        // 
        this.lblBrow.AutoSize = true;
        this.lblBrow.Location = new System.Drawing.Point(15, 11);
        this.lblBrow.Name = "lblBrow";
        this.lblBrow.Size = new System.Drawing.Size(49, 12);
        this.lblBrow.TabIndex = 2;
        this.lblBrow.Text = "眉モーフ";
        // 
        // lblMouth
        // 
        this.lblMouth.AutoSize = true;
        this.lblMouth.Location = new System.Drawing.Point(109, 11);
        this.lblMouth.Name = "lblMouth";
        this.lblMouth.Size = new System.Drawing.Size(77, 12);
        this.lblMouth.TabIndex = 2;
        this.lblMouth.Text = "口／目モーフ";
        // 
        // cbMou1
        // 
        this.cbMou1.AutoSize = true;
        this.cbMou1.Location = new System.Drawing.Point(111, 122);
        this.cbMou1.Name = "cbMou1";
        this.cbMou1.Size = new System.Drawing.Size(65, 16);
        this.cbMou1.TabIndex = 0;
        this.cbMou1.Tag = "over";
        this.cbMou1.Text = "Over呼び";
        this.cbMou1.UseVisualStyleBackColor = true;
        // 
        // cbMou2
        // 
        this.cbMou2.AutoSize = true;
        this.cbMou2.Location = new System.Drawing.Point(111, 34);
        this.cbMou2.Name = "cbMou2";
        this.cbMou2.Size = new System.Drawing.Size(73, 16);
        this.cbMou2.TabIndex = 0;
        this.cbMou2.Tag = "a";
        this.cbMou2.Text = "あ(上下)";
        this.cbMou2.UseVisualStyleBackColor = true;
        // 
        // cbMou3
        // 
        this.cbMou3.AutoSize = true;
        this.cbMou3.Location = new System.Drawing.Point(111, 56);
        this.cbMou3.Name = "cbMou3";
        this.cbMou3.Size = new System.Drawing.Size(82, 16);
        this.cbMou3.TabIndex = 0;
        this.cbMou3.Tag = "i";
        this.cbMou3.Text = "い(両横釣)";
        this.cbMou3.UseVisualStyleBackColor = true;
        // 
        // cbMou5
        // 
        this.cbMou5.AutoSize = true;
        this.cbMou5.Location = new System.Drawing.Point(111, 100);
        this.cbMou5.Name = "cbMou5";
        this.cbMou5.Size = new System.Drawing.Size(79, 16);
        this.cbMou5.TabIndex = 0;
        this.cbMou5.Tag = "o";
        this.cbMou5.Text = "お(上モグ)";
        this.cbMou5.UseVisualStyleBackColor = true;
        // 
        // cbMou4
        // 
        this.cbMou4.AutoSize = true;
        this.cbMou4.Location = new System.Drawing.Point(111, 78);
        this.cbMou4.Name = "cbMou4";
        this.cbMou4.Size = new System.Drawing.Size(85, 16);
        this.cbMou4.TabIndex = 0;
        this.cbMou4.Tag = "u";
        this.cbMou4.Text = "う(下尖り)";
        this.cbMou4.UseVisualStyleBackColor = true;
        // 
        // cbMou8
        // 
        this.cbMou8.AutoSize = true;
        this.cbMou8.Location = new System.Drawing.Point(294, 57);
        this.cbMou8.Name = "cbMou8";
        this.cbMou8.Size = new System.Drawing.Size(106, 16);
        this.cbMou8.TabIndex = 4;
        this.cbMou8.Tag = "figure";
        this.cbMou8.Text = "それ以外の￥記号";
        this.cbMou8.UseVisualStyleBackColor = true;
        // 
        // cbMou9
        // 
        this.cbMou9.AutoSize = true;
        this.cbMou9.Location = new System.Drawing.Point(294, 11);
        this.cbMou9.Name = "cbMou9";
        this.cbMou9.Size = new System.Drawing.Size(58, 16);
        this.cbMou9.TabIndex = 3;
        this.cbMou9.Tag = "shadow";
        this.cbMou9.Text = "頭上影";
        this.cbMou9.UseVisualStyleBackColor = true;
        // 
        // cbMou10
        // 
        this.cbMou10.AutoSize = true;
        this.cbMou10.Location = new System.Drawing.Point(294, 35);
        this.cbMou10.Name = "cbMou10";
        this.cbMou10.Size = new System.Drawing.Size(58, 16);
        this.cbMou10.TabIndex = 3;
        this.cbMou10.Tag = "dot";
        this.cbMou10.Text = "点口や";
        this.cbMou10.UseVisualStyleBackColor = true;
        // 
        // cbMou11
        // 
        this.cbMou11.AutoSize = true;
        this.cbMou11.Location = new System.Drawing.Point(18, 144);
        this.cbMou11.Name = "cbMou11";
        this.cbMou11.Size = new System.Drawing.Size(45, 16);
        this.cbMou11.TabIndex = 0;
        this.cbMou11.Tag = "under";
        this.cbMou11.Text = "Under";
        this.cbMou11.UseVisualStyleBackColor = true;
        // 
        // cbMou12
        // 
        this.cbMou12.AutoSize = true;
        this.cbMou12.Location = new System.Drawing.Point(18, 166);
        this.cbMou12.Name = "cbMou12";
        this.cbMou12.Size = new System.Drawing.Size(55, 16);
        this.cbMou12.TabIndex = 0;
        this.cbMou12.Tag = "rise";
        this.cbMou12.Text = "Rise呼び";
        this.cbMou12.UseVisualStyleBackColor = true;
        // 
        // cbMou13
        // 
        this.cbMou13.AutoSize = true;
        this.cbMou13.Location = new System.Drawing.Point(294, 81);
        this.cbMou13.Name = "cbMou13";
        this.cbMou13.Size = new System.Drawing.Size(61, 16);
        this.cbMou13.TabIndex = 6;
        this.cbMou13.Tag = "wide";
        this.cbMou13.Text = "wide呼び";
        this.cbMou13.UseVisualStyleBackColor = true;
        // 
        // cbMou14
        // 
        this.cbMou14.AutoSize = true;
        this.cbMou14.Location = new System.Drawing.Point(294, 103);
        this.cbMou14.Name = "cbMou14";
        this.cbMou14.Size = new System.Drawing.Size(81, 16);
        this.cbMou14.TabIndex = 7;
        this.cbMou14.Tag = "rtrap";
        this.cbMou14.Text = "Rearranged";
        this.cbMou14.UseVisualStyleBackColor = true;
        // 
        // cbMou15
        // 
        this.cbMou15.AutoSize = true;
        this.cbMou15.Location = new System.Drawing.Point(294, 125);
        this.cbMou15.Name = "cbMou15";
        this.cbMou15.Size = new System.Drawing.Size(48, 16);
        this.cbMou15.TabIndex = 8;
        this.cbMou15.Tag = "scrub";
        this.cbMou15.Text = "Scrub";
        this.cbMou15.UseVisualStyleBackColor = true;
        // 
        // cbMou16
        // 
        this.cbMou16.AutoSize = true;
        this.cbMou16.Location = new System.Drawing.Point(294, 147);
        this.cbMou16.Name = "cbMou16";
        this.cbMou16.Size = new System.Drawing.Size(148, 16);
        this.cbMou16.TabIndex = 9;
        this.cbMou16.Tag = "UpdateWave";
        this.cbMou16.Text = "UpdateWave（更新波）";
        this.cbMou16.UseVisualStyleBackColor = true;
        // 
        // cbMou17
        // 
        this.cbMou17.AutoSize = true;
        this.cbMou17.Location = new System.Drawing.Point(294, 168);
        this.cbMou17.Name = "cbMou17";
        this.cbMou17.Size = new System.Drawing.Size(84, 16);
        this.cbMou17.TabIndex = 10;
        this.cbMou17.Tag = "ShHappy";
        this.cbMou17.Text = "ShHappy(夏)";
        this.cbMou17.UseVisualStyleBackColor = true;
        // 
        // cbMou18
        // 
        this.cbMou18.AutoSize = true;
        this.cbMou18.Location = new System.Drawing.Point(294, 190);
        this.cbMou18.Name = "cbMou18";
        this.cbMou18.Size = new System.Drawing.Size(30, 16);
        this.cbMou18.TabIndex = 11;
        this.cbMou18.Tag = "ka";
        this.cbMou18.Text = "Ka";
        this.cbMou18.UseVisualStyleBackColor = true;
        // 
        // cbMou19
        // 
        this.cbMou19.AutoSize = true;
        this.cbMou19.Location = new System.Drawing.Point(294, 212);
        this.cbMou19.Name = "cbMou19";
        this.cbMou19.Size = new System.Drawing.Size(114, 16);
        this.cbMou19.TabIndex = 12;
        this.cbMou19.Tag = "EyeRound";
        this.cbMou19.Text = "EyeRound（丸目）";
        this.cbMou19.UseVisualStyleBackColor = true;
        // 
        // cbMou20
        // 
        this.cbMou20.AutoSize = true;
        this.cbMou20.Location = new System.Drawing.Point(294, 234);
        this.cbMou20.Name = "cbMou20";
        this.cbMou20.Size = new System.Drawing.Size(128, 16);
        this.cbMou20.TabIndex = 13;
        this.cbMou20.Tag = "HappyEye";
        this.cbMou20.Text = "HappyEye（笑い目）";
        this.cbMou20.UseVisualStyleBackColor = true;
        // 
        // cbMou21
        // 
        this.cbMou21.AutoSize = true;
        this.cbMou21.Location = new System.Drawing.Point(294, 256);
        this.cbMou21.Name = "cbMou21";
        this.cbMou21.Size = new System.Drawing.Size(61, 16);
        this.cbMou21.TabIndex = 14;
        this.cbMou21.Tag = "Light";
        this.cbMou21.Text = "Light呼び";
        this.cbMou21.UseVisualStyleBackColor = true;
        // 
        // cbMou22
        // 
        this.cbMou22.AutoSize = true;
        this.cbMou22.Location = new System.Drawing.Point(294, 279);
        this.cbMou22.Name = "cbMou22";
        this.cbMou22.Size = new System.Drawing.Size(84, 16);
        this.cbMou22.TabIndex = 15;
        this.cbMou22.Tag = "_omega";
        this.cbMou22.Text = "_omega（Ω）";
        this.cbMou22.UseVisualStyleBackColor = true;
        // 
        // cbMou23
        // 
        this.cbMou23.AutoSize = true;
        this.cbMou23.Location = new System.Drawing.Point(294, 301);
        this.cbMou23.Name = "cbMou23";
        this.cbMou23.Size = new System.Drawing.Size(103, 16);
        this.cbMou23.TabIndex = 16;
        this.cbMou23.Tag = "NoisyWide";
        this.cbMou23.Text = "NoisyWide呼び";
        this.cbMou23.UseVisualStyleBackColor = true;
        // 
        // Form1
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(407, 401);
        this.ControlBox = false;
        this.Controls.Add(this.cbMou23);
        this.Controls.Add(this.cbMou22);
        this.Controls.Add(this.cbMou21);
        this.Controls.Add(this.cbMou20);
        this.Controls.Add(this.cbMou19);
        this.Controls.Add(this.cbMou18);
        this.Controls.Add(this.cbMou17);
        this.Controls.Add(this.cbMou16);
        this.Controls.Add(this.cbMou15);
        this.Controls.Add(this.cbMou14);
        this.Controls.Add(this.cbMou13);
        this.Controls.Add(this.cbMou10);
        this.Controls.Add(this.cbMou9);
        this.Controls.Add(this.cbMou8);
        this.Controls.Add(this.lblMouth);
        this.Controls.Add(this.lblBrow);
        this.Controls.Add(this.btnOk);
        this.Controls.Add(this.cbMou5);
        this.Controls.Add(this.cbMou4);
        this.Controls.Add(this.cbMou3);
        this.Controls.Add(this.cbMou2);
        this.Controls.Add(this.cbMou1);
        this.Controls.Add(this.cbMou11);
        this.Controls.Add(this.cbMou12);
        this.Controls.Add(this.cbBrow5);
        this.Controls.Add(this.cbBrow4);
        this.Controls.Add(this.cbBrow3);
        this.Controls.Add(this.cbBrow2);
        this.Controls.Add(this.cbBrow1);
        this.Font = new System.Drawing.Font("ＭＳ Ｐゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Location = new System.Drawing.Point(256, 256);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "Form1";
        this.Text = "モーフ出力設定";
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    internal System.Windows.Forms.CheckBox cbBrow1;
    internal System.Windows.Forms.CheckBox cbBrow2;
    internal System.Windows.Forms.CheckBox cbBrow3;
    internal System.Windows.Forms.CheckBox cbBrow4;
    internal System.Windows.Forms.CheckBox cbBrow5;
    internal System.Windows.Forms.Button btnOk;
    internal System.Windows.Forms.Label lblBrow;
    internal System.Windows.Forms.Label lblMouth;
    internal System.Windows.Forms.CheckBox cbMou1;
    internal System.Windows.Forms.CheckBox cbMou2;
    internal System.Windows.Forms.CheckBox cbMou3;
    internal System.Windows.Forms.CheckBox cbMou5;
    internal System.Windows.Forms.CheckBox cbMou4;
    internal System.Windows.Forms.CheckBox cbMou8;
    internal System.Windows.Forms.CheckBox cbMou9;
    internal System.Windows.Forms.CheckBox cbMou10;
    internal System.Windows.Forms.CheckBox cbMou11;
    internal System.Windows.Forms.CheckBox cbMou12;
    internal System.Windows.Forms.CheckBox cbMou13;
    internal System.Windows.Forms.CheckBox cbMou14;
    internal System.Windows.Forms.CheckBox cbMou15;
    internal System.Windows.Forms.CheckBox cbMou16;
    internal System.Windows.Forms.CheckBox cbMou17;
    internal System.Windows.Forms.CheckBox cbMou18;
    internal System.Windows.Forms.CheckBox cbMou19;
    internal System.Windows.Forms.CheckBox cbMou20;
    internal System.Windows.Forms.CheckBox cbMou21;
    internal System.Windows.Forms.CheckBox cbMou22;
    internal System.Windows.Forms.CheckBox cbMou23;
}
