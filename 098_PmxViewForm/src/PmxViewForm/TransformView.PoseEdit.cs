/*
 * Handles the pose-editing side of the transform view. Mouse drags and the numeric X/Y/Z boxes
 * move, rotate and scale the selected bone, and morph values are edited through the list, a text
 * box, a trackbar and step buttons. The file also covers resets, mirroring, copying morph weights
 * from the current motion frame, and windows for physics settings and the VMD list that are
 * created on first use. Bone edits generally call a TransDraw transform method, then
 * AddTransformedBone, then UpdateTransform, and then register undo through TransUndoManager. Morph
 * edits all end in UpdateMorphValue, and m_initFlag keeps the text box and trackbar from
 * re-triggering each other. Handlers swallow every exception.
 */
using System;




using System.Windows.Forms;

using PEPlugin;

using PEPlugin.View;

using System.IO;


using PEPlugin.Pmd;

using PEPlugin.Pmx;

using PEPlugin.Vmd;

using System.IO.MemoryMappedFiles;

using PmxLib;

namespace PmxViewForm {
    /// <summary>変形ビュー</summary>
    internal partial class TransformView : Form, IPETransformViewConnector {



        #region // プロパティ

        /// <summary>
        /// These can be read from outside but are set only inside the class; the editing code below
        /// reaches the model's transform and drawing state through TransDraw.
        /// </summary>
        public PMXView               PmxView    {get; private set;}
        public PMXDrawTransform      TransDraw  {get; private set;}
        public TransSendView         SendView   {get; private set;}
        public TransSlider           SliderView {get; private set;}
        public TransMorphSlider      MorphSliderView {get; private set;}
        public PmxLib.FormCloseHide  CloseHide  {get; private set;}
        public PmxViewSetting        SettingView {get; private set;}
        public PmxViewSelector       SelectView {get; private set;}
        #endregion


        #region // メンバ



        /// <summary>
        /// Built on first access around TransDraw.Physics and owned by this form. Its visibility is
        /// mirrored into the menu check so the menu reflects whether the window is shown.
        /// </summary>
        private PhysicsSetting PhysicsSetting {
            get {
                if (m_physicsSetting == null) {
                    m_physicsSetting = new PhysicsSetting(this.TransDraw.Physics);
                    m_physicsSetting.Owner = this;
                    m_physicsSetting.VisibleChanged += delegate(object sender, EventArgs e) {
                        try {
                            MenuItem_PhysicsSetting.Checked = m_physicsSetting.Visible;   // 物理演算設定の表示状態を記憶
                        } catch (Exception) {
                        }
                    };
                    // this.PhysicsSetting re-enters this getter, but m_physicsSetting is already
                    // assigned at that point, so the re-entry returns the new instance instead of
                    // creating another; the field must be set before this line.
                    m_followCtrl.CreateChild(this.PhysicsSetting);
                }
                return m_physicsSetting;
            }
        }
        public VmdListView VmdList {
            get {
                if (m_vmdList == null) {
                    InitializeVmdList();
                    m_followCtrl.CreateChild(this.VmdList);
                }
                return m_vmdList;
            }
        }
        #endregion

        #region ●操作イベント

        //============================================================
        //■【ボーン】
        //============================================================


        /// <summary>ボーン編集　半固定/全固定操作</summary>
        /// <remarks>
        /// マウスの縦方向の移動量に応じて、指定された軸方向にボーンを移動する。<br />
        /// </remarks>
        private void EditBone_Move_Drag(PmxEditor.DragEventManager.DragEventArgsF e, BoneEditAxis axis) {
            // A negative m_index means no bone is being dragged, so the drag changes nothing.
            if (this.m_index < 0) {
                return;
            }
            // Screen Y grows downward, so the sign is flipped to make an upward drag positive;
            // with the 0.2 factor, 10 pixels up gives 2.
            var volume = -e.GapOnceF.Y;
            volume *= 0.2f;
            // BoneEditAxis.All and any other value fall to default and translate nothing, yet the
            // bone is still marked and the transform still updated below.
            switch (axis) {
                case BoneEditAxis.X:
                    this.TransDraw.TransformTranslate(PMXDrawTransform.TransformAxis.X, volume, this.m_index);
                    break;
                case BoneEditAxis.Y:
                    this.TransDraw.TransformTranslate(PMXDrawTransform.TransformAxis.Y, volume, this.m_index);
                    break;
                case BoneEditAxis.Z:
                    this.TransDraw.TransformTranslate(PMXDrawTransform.TransformAxis.Z, volume, this.m_index);
                    break;
                default:
                    break;
            }
            // Drag moves register no undo entry here, unlike the numeric-box buttons further down.
            this.TransDraw.AddTransformedBone(this.m_index, 0);
            this.TransDraw.UpdateTransform();
        }

        /// <summary>ボーン編集　回転操作（単軸）</summary>
        private void EditBone_Rotate_Drag(PmxEditor.DragEventManager.DragEventArgsF e, BoneEditAxis axis) {
            if (this.m_index < 0) {
                return;
            }
            // マウスのドラッグ移動量からボーンを変形する角度を求める
            var volume = -e.GapOnceF.Y;
            // 4 per pixel, so 10 pixels up gives 40, and with Shift held it drops to 8.
            volume *= 4f;

            // Shiftキーを押していれば回転の変形量を抑える（お試し実装）
            if (e.Shift) {
                volume *= 0.2f;
            }
            // 変形
            switch (axis) {
                case BoneEditAxis.X:
                    this.TransDraw.TransformRotate(PMXDrawTransform.TransformAxis.X, volume, this.m_index);
                    break;
                case BoneEditAxis.Y:
                    this.TransDraw.TransformRotate(PMXDrawTransform.TransformAxis.Y, volume, this.m_index);
                    break;
                case BoneEditAxis.Z:
                    this.TransDraw.TransformRotate(PMXDrawTransform.TransformAxis.Z, volume, this.m_index);
                    break;
                default:
                    break;
            }
            this.TransDraw.AddTransformedBone(this.m_index, 0);
            this.TransDraw.UpdateTransform();
        }



        /// <summary>リセットボタンが押された　ボーン</summary>
        private void btnResetBone_Click(object sender, EventArgs e) {
            try {
                // Acts on the bone currently selected in TransDraw, not on m_index, which the drag
                // handlers use.
                var index = this.TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                if (index < 0) {
                    return;
                }
                this.TransDraw.ResetTransform(index);
                this.TransDraw.UpdateTransform();
                // The undo entry is recorded after the reset has been applied and the transform
                // updated.
                this.TransDraw.TransUndoManager.SetUndo_Bone(index);
            } catch (Exception) {
            }
        }
        /// <summary>ボーンリセット</summary>
        private void ResetBone() {
            // Passes -1 rather than a bone index. This helper records no undo itself, so each
            // caller adds its own entry (pose reset or full reset).
            this.TransDraw.ResetTransform(-1);
            this.TransDraw.UpdateTransform();
        }
        /// <summary>ポーズリセットボタンが押された</summary>
        private void MenuItem_InitializePose_Click(object sender, EventArgs e) {
            try {
                this.ResetBone();
                this.TransDraw.TransUndoManager.SetUndo_BoneReset();
            } catch (Exception) {
            }
        }

        /// <summary>ロック解除ボタンが押された</summary>
        private void btnUnlock_Click(object sender, EventArgs e) {
            // Re-enables both numeric groups, releases the value locks on both, and turns the
            // handle back on for the selected bone if there is one.
            this.grpRotate.Enabled = true;
            this.grpMove.Enabled = true;
            this.SetIValueLock(true, true);
            var index = this.TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
            if (index >= 0) {
                this.TransDraw.SetBoneHandle(index, true);
            }
        }


        //============================================================
        //■【モーフ】
        //============================================================


        private void UpdateMorphValue(float val) {
            // MorphRate is indexed by the list's selected index, so the list order must match
            // MorphRate order. No undo is recorded here; callers that need undo add it.
            var index = this.lstMorph.SelectedIndex;
            if (index < 0) {
                return;
            }
            this.TransDraw.MorphRate[index] = val;
            this.TransDraw.UpdateTransform();
        }

        /// <summary>
        /// モーフ数値　入力イベント
        /// </summary>
        private void txtMorphValue_KeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.KeyCode == Keys.Return) {
                    // Only Enter applies the value; text that fails to parse is ignored.
                    var val = 0f;
                    if (float.TryParse(this.txtMorphValue.Text, out val)) {
                        // テキストボックスに数値を入れたときプレビューも反映させる
                        var trkVoleme = (int)((val + 0.005f) * 100f);
                        trkVoleme = (trkVoleme < 0) ? 0 : trkVoleme;
                        trkVoleme = (trkVoleme > 100) ? 100 : trkVoleme;

                        // Setting the trackbar raises ValueChanged; the flag makes that handler
                        // return so it does not overwrite the typed text or the morph with
                        // trackbar/100.
                        this.m_initFlag = true;   // 下のイベント処理を抑制
                        this.trkMorphValue.Value = trkVoleme;
                        // The unclamped typed value is what reaches MorphRate, so 1.5 is applied
                        // as 1.5 even though the trackbar shows 100.
                        this.UpdateMorphValue(val);

                        // アンドゥ情報登録
                        var index0 = this.lstMorph.SelectedIndex;
                        if (index0 < 0) {
                            return;
                        }
                        // Undo is recorded only on this Enter path; trackbar-driven changes add no
                        // undo entry in this file.
                        this.TransDraw.TransUndoManager.SetUndo_Morph(index0);
                    }
                }
            } catch (Exception) {
            } finally {
                // Clears the suppression flag on every exit, including the early return and any
                // exception.
                this.m_initFlag = false;
            }
        }

        /// <summary>トラックバー　値変更</summary>
        private void trkMorphValue_ValueChanged(object sender, EventArgs e) {
            try {
                if (this.m_initFlag) {
                    return;
                }

                if (this.lstMorph.SelectedIndex < 0) {
                    return;
                }
                // Trackbar steps are hundredths: 46 becomes 0.46 and is shown as "0.46".
                var val = (float)this.trkMorphValue.Value / 100f;
                this.txtMorphValue.Text = val.ToString("0.00");
                this.UpdateMorphValue(val);
            } catch (Exception) {
            }
        }

        // 0ボタン
        private void btnMorphValue_0_Click(object sender, EventArgs e) {
            try {
                // Setting Value goes through trkMorphValue_ValueChanged, which updates the text
                // and the morph; if the value is already 0, no change event fires.
                this.trkMorphValue.Value = 0;
            } catch (Exception) {
            }
        }

        // 0.5ボタン
        private void btnMorphValue_05_Click(object sender, EventArgs e) {
            try {
                this.trkMorphValue.Value = 50;
            } catch (Exception) {
            }
        }

        // 1ボタン
        private void btnMorphValue_1_Click(object sender, EventArgs e) {
            try {
                this.trkMorphValue.Value = 100;
            } catch (Exception) {
            }
        }




        /// <summary>
        /// モーフの数値増減ボタンのマウスダウンイベント
        /// </summary>
        private void Event_btnMorphValue_Offset_MouseDown(object sender, MouseEventArgs e) {
            try {
                // The left button decreases and the right button increases; any other button does
                // nothing.
                var isPlus = true;
                if (e.Button == MouseButtons.Left) {
                    isPlus = false;
                } else if (e.Button == MouseButtons.Right) {
                    isPlus = true;
                } else {
                    return;
                }
                // The step is 10 trackbar units (0.10) by default, 20 with Shift and 5 with Ctrl;
                // Shift wins when both are held.
                var volume = 10;
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                    volume = 20;
                } else if ((Control.ModifierKeys & Keys.Control) == Keys.Control) {
                    volume = 5;
                }
                var trkVolume = this.trkMorphValue.Value;
                if (isPlus) {
                    trkVolume += volume;
                } else {
                    trkVolume -= volume;
                }
                // Clamped to the trackbar's own range: with a maximum of 100, 95 + 10 gives 100,
                // and with a minimum of 0, 3 − 5 gives 0.
                trkVolume = (trkVolume < this.trkMorphValue.Minimum) ? this.trkMorphValue.Minimum : trkVolume;
                trkVolume = (trkVolume > this.trkMorphValue.Maximum) ? this.trkMorphValue.Maximum : trkVolume;
                // The resulting ValueChanged event updates the text box and the morph weight.
                this.trkMorphValue.Value = trkVolume;
            } catch (Exception) {
            }
        }




        /// <summary>モーフリセット</summary>
        private void ResetMorph() {
            // Resets the morph weights; this helper records no undo itself, so callers add their
            // own entry.
            this.TransDraw.ResetMorph(false);
            this.TransDraw.UpdateTransform();

            // モーフリストのインデックス再選択（シャドーイング対応）
            var index0 = this.lstMorph.SelectedIndex;
            this.lstMorph.SelectedIndex = -1;
            this.lstMorph.SelectedIndex = index0;
        }
        /// <summary>モーフリセットボタンが押された</summary>
        private void MenuItem_InitializeMorph_Click(object sender, EventArgs e) {
            try {
                this.ResetMorph();
                this.TransDraw.TransUndoManager.SetUndo_MorphReset();
            } catch (Exception) {
            }
        }


        //============================================================
        //■　操作順変更禁止不可
        //============================================================


        /// <summary>リセット　メニューショットカット</summary>
        private void MenuItem_Initialize_Click(object sender, EventArgs e) {
            // Resets bones first, then morphs, and records one combined undo entry instead of
            // separate bone and morph entries.
            try {
                this.ResetBone();
                this.ResetMorph();
                this.TransDraw.TransUndoManager.SetUndo_Reset();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// ボーンの線対象設定
        /// </summary>
        private void Event_Mirror(object sender, EventArgs e) {
            try {
                // Mirrors the selected bone; MirrorTransform returns the index of another bone,
                // which is marked only when it is non-negative.
                var index = this.TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                if (index < 0) {
                    return;
                }
                var index1 = this.TransDraw.MirrorTransform(index);
                if (index1 >= 0) {
                    this.TransDraw.AddTransformedBone(index1, 0);
                }
                this.TransDraw.TransUndoManager.SetUndo_Bone(index1);
            } catch (Exception) {
            }
        }



        /// <summary>ボーン回転ボタンが押された</summary>
        private void btnIRotate_Click(object sender, EventArgs e) {
            try {
                var index = this.TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                if (index < 0) {
                    return;
                }
                // float.TryParse writes 0 on failure, so unparsable fields count as zero; when all
                // three are zero, nothing happens.
                var vec3 = new SlimDX.Vector3(0f, 0f, 0f);
                float.TryParse(this.txtIRotateX.Text, out vec3.X);
                float.TryParse(this.txtIRotateY.Text, out vec3.Y);
                float.TryParse(this.txtIRotateZ.Text, out vec3.Z);
                if (vec3.X == 0f && vec3.Y == 0f && vec3.Z == 0f) {
                    return;
                }

                // vec3 is adjusted in place by reference, so the zero checks below see the
                // adjusted components. Rotation passes 2f where translation passes 10f.
                PmxEditor.CE.OffsetValue_KeyState(ref vec3, -1f, 0.1f, 2f);

                // 回転…Z,X,Yの順
                if (vec3.Z != 0f) {
                    this.TransDraw.TransformRotate(PMXDrawTransform.TransformAxis.Z, vec3.Z, index);
                }
                if (vec3.X != 0f) {
                    this.TransDraw.TransformRotate(PMXDrawTransform.TransformAxis.X, vec3.X, index);
                }
                if (vec3.Y != 0f) {
                    this.TransDraw.TransformRotate(PMXDrawTransform.TransformAxis.Y, vec3.Y, index);
                }

                this.TransDraw.AddTransformedBone(index, 0);

                this.TransDraw.UpdateTransform();
                this.TransDraw.TransUndoManager.SetUndo_BoneRotation(index);
            } catch (Exception) {
            }
        }

        /// <summary>ボーン移動ボタンが押された</summary>
        private void btnIMove_Click(object sender, EventArgs e) {
            try {
                var index = this.TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                if (index < 0) {
                    return;
                }
                var vec3 = new SlimDX.Vector3(0f, 0f, 0f);
                float.TryParse(this.txtIMoveX.Text, out vec3.X);
                float.TryParse(this.txtIMoveY.Text, out vec3.Y);
                float.TryParse(this.txtIMoveZ.Text, out vec3.Z);
                if (vec3.X == 0f && vec3.Y == 0f && vec3.Z == 0f) {
                    return;
                }

                PmxEditor.CE.OffsetValue_KeyState(ref vec3, -1f, 0.1f, 10f);
                // Translation is applied per axis, and an axis whose value is zero is skipped.
                if (vec3.X != 0f) {
                    this.TransDraw.TransformTranslate(PMXDrawTransform.TransformAxis.X, vec3.X, index);
                }
                if (vec3.Y != 0f) {
                    this.TransDraw.TransformTranslate(PMXDrawTransform.TransformAxis.Y, vec3.Y, index);
                }
                if (vec3.Z != 0f) {
                    this.TransDraw.TransformTranslate(PMXDrawTransform.TransformAxis.Z, vec3.Z, index);
                }

                this.TransDraw.AddTransformedBone(index, 0);

                this.TransDraw.UpdateTransform();
                this.TransDraw.TransUndoManager.SetUndo_BoneTranslation(index);
            } catch (Exception) {
            }
        }

        // 回転ボタンが右クリックされたらXYZを0と表示
        private void btnIRotate_MouseDown(object sender, MouseEventArgs e) {
            try {
                // Only Ctrl+right-click clears the boxes; the displayed values are reset but
                // nothing is applied to the bone.
                if (e.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Control) == Keys.Control) {
                    this.txtIRotateX.Text = "0.00";
                    this.txtIRotateY.Text = "0.00";
                    this.txtIRotateZ.Text = "0.00";
                }
            } catch (Exception) {
            }
        }
        // 移動ボタンが右クリックされたらXYZを0と表示
        private void btnIMove_MouseDown(object sender, MouseEventArgs e) {
            try {
                if (e.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Control) == Keys.Control) {
                    this.txtIMoveX.Text = "0.00";
                    this.txtIMoveY.Text = "0.00";
                    this.txtIMoveZ.Text = "0.00";
                }
            } catch (Exception) {
            }
        }



        // スケールボタンが右クリックされたらXYZを1と表示
        private void btnIScale_MouseDown(object sender, MouseEventArgs e) {
            try {
                if (e.Button == MouseButtons.Right && (Control.ModifierKeys & Keys.Control) == Keys.Control) {
                    this.txtIScaleX.Text = "1.00";
                    this.txtIScaleY.Text = "1.00";
                    this.txtIScaleZ.Text = "1.00";
                }
            } catch (Exception) {
            }
        }

        /// <summary>ボーンスケールボタンが押された</summary>
        private void btnIScale_Click(object sender, EventArgs e) {
            try {
                var index = this.TransDraw.GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                if (index < 0) {
                    return;
                }
                // Starts at 1 per axis, but a field that fails to parse is set to 0 by TryParse
                // rather than left at 1.
                var vec3 = new SlimDX.Vector3(1f, 1f, 1f);
                float.TryParse(this.txtIScaleX.Text, out vec3.X);
                float.TryParse(this.txtIScaleY.Text, out vec3.Y);
                float.TryParse(this.txtIScaleZ.Text, out vec3.Z);
                // A scale of 1 on every axis leaves the bone unchanged, so the method returns
                // early.
                if (vec3.X == 1f && vec3.Y == 1f && vec3.Z == 1f) {
                    return;
                }

                // Ctrl押下中は設定値が１に近いものを１に丸める
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control) {
                    // With Ctrl held, values close to 1 are snapped to 1, using 0.1 as the
                    // closeness argument.
                    vec3.X = PmxEditor.CE.NearScaleOne(vec3.X, 0.1f);
                    vec3.Y = PmxEditor.CE.NearScaleOne(vec3.Y, 0.1f);
                    vec3.Z = PmxEditor.CE.NearScaleOne(vec3.Z, 0.1f);
                }

                // Shift押下中に逆数スケーリングをする
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                    if (vec3.X != 0f) {
                        vec3.X = 1f / vec3.X;
                    }
                    if (vec3.Y != 0f) {
                        vec3.Y = 1f / vec3.Y;
                    }
                    if (vec3.Z != 0f) {
                        vec3.Z = 1f / vec3.Z;
                    }
                }

                // XYZのスケールを求めて変形する
                this.TransDraw.TransformScale(vec3, index, this.chkScaleOffset.Checked);
                this.TransDraw.AddTransformedBone(index, 1);

                this.TransDraw.UpdateTransform();
                this.TransDraw.TransUndoManager.SetUndo_BoneScale(index);
            } catch (Exception) {
            }
        }

        /// <summary>ボーンスケールXコピーボタンが押された</summary>
        private void btnScaleXCopy_Click(object sender, EventArgs e) {
            try {
                var val = 1f;
                // A failed parse sets val to 0, so "0" is copied into Y and Z.
                float.TryParse(this.txtIScaleX.Text, out val);
                this.txtIScaleY.Text = val.ToString();
                this.txtIScaleZ.Text = val.ToString();
            } catch (Exception) {
            }
        }








        /// <summary>現在フレームのモーフをセットする</summary>
        private void btnSetMotionMorph_Click(object sender, EventArgs e) {
            try {
                // Takes the motion's morph weights at the current frame. Only the shorter of the
                // two lengths is copied, so a count mismatch cannot overrun either array, and
                // extra MorphRate entries keep their values.
                var morphs = this.TransDraw.Motion.GetMorphState(this.TransDraw.CurrentFrame);
                {
                    var l = Math.Min(morphs.Length, this.TransDraw.MorphRate.Length);
                    for (var i = 0; i < l; i++) {
                        this.TransDraw.MorphRate[i] = morphs[i];
                    }
                }
                this.TransDraw.UpdateTransform();

                // モーフリストのインデックス再選択（シャドーイング対応）
                var index0 = this.lstMorph.SelectedIndex;
                // Re-selects the same morph so selection handlers run and show the newly loaded
                // weight; this is skipped when nothing is selected.
                if (index0 >= 0) {
                    this.lstMorph.SelectedIndex = -1;
                    this.lstMorph.SelectedIndex = index0;
                }
            } catch (Exception) {
            }
        }
        #endregion

        /// <summary>
        /// VmdListを必要になったら初期化する
        /// </summary>
        private void InitializeVmdList() {
            // Any previous instance is disposed before a new one replaces it; in this file the
            // getter calls this method only when the field is null.
            if (m_vmdList != null) {
                m_vmdList.Dispose();
                m_vmdList = null;
            }
            m_vmdList = new VmdListView();
            m_vmdList.Owner = this;
            m_vmdList.VisibleChanged += delegate(object sender, EventArgs e) {
                try {
                    this.MenuItem_VmdList.Checked = m_vmdList.Visible;  // VMDリストの表示状態を記憶
                } catch (Exception) {
                }
            };
            // The file dialog opens in the folder of the currently loaded VMD when a path is set.
            m_vmdList.OpenDlgInitialize += delegate(object sender, VmdListView.OpenDlgInitializedEventArgs e) {
                try {
                    if (!string.IsNullOrEmpty(this.TransDraw.VmdPath)) {
                        e.Dialog.InitialDirectory = System.IO.Path.GetDirectoryName(this.TransDraw.VmdPath);
                    }
                } catch (Exception) {
                }
            };
            // Running an entry loads its VMD into TransDraw and rewinds to frame 0; entries with
            // no VMD are ignored.
            m_vmdList.Run += delegate(object sender, VmdListView.RunEventArgs e) {
                try {
                    if (e.Info.Vmd != null) {
                        this.TransDraw.SetVmd(e.Info.Vmd, e.Info.VmdPath, false);
                        this.TransDraw.CurrentFrame = 0;
                    }
                } catch (Exception) {
                }
            };
            // 最初のVMDを再生
            if (m_vmdList.VmdCount > 0) {
                m_vmdList.RunVmd(0);
            }
        }

        #region ●IテンプレVIEWの実装◎

        /// <summary>更新注文</summary>
        public void RegisterUpdate() {
            // Sets m_updateFlag only; no redraw happens in this call.
            this.m_updateFlag = true;
        }

        #endregion
        #region ■オプション操作バーの表示制御

        /// <summary>操作部分の表示</summary>
        public bool OptionVisible {
            // One setter shows or hides both the control panel and the operation toolbar and
            // updates the menu check, keeping all three in step; the getter reads vtCtrl alone.
            set {
                this.vtCtrl.Visible = value;
                this.tsOperate.Visible = value;
                this.MenuItem_OptionVisible.Checked = value;
            }
            get {
                return this.vtCtrl.Visible;
            }
        }

        #endregion


        /// <summary>
        /// The values are single bits, but the bone drag handlers switch only on X, Y and Z; All
        /// falls to their default case.
        /// </summary>
        enum BoneEditAxis {
            X = 0x01,
            Y = 0x02,
            Z = 0x04,
            All = 0x08,
        }

    }
}
