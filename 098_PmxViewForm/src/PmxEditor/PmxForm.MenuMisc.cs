/*
 * Menu handlers and control setup for the editor form. They cover bone list checks and icon modes,
 * bone reordering by deformation level, adding a root parent bone, merging same-name morphs,
 * normalizing the expression list, the model archive, the info/check panel, launching another
 * instance and opening folders, and finally the InitializeCtrl wiring. Editing handlers usually
 * capture undo through UndoManager before they change m_pmx, then refresh lists with UpdateList_*
 * and the view. Archive entries live in the static PmxStoreForm.PmxArchives list, and
 * CompressArchives runs after each push or selection. Most handlers catch exceptions and pass them
 * to Log.HandleException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using SlimDX;
using PEPlugin;
using PEPlugin.View;
using PmxLib;
using System.Windows.Media;

namespace PmxEditor
{
    internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        /// <summary>
        /// Turning the check off restores the default colour of the three bone reference labels.
        /// Turning it on re-applies the current bone list selection, but only while the bone tab is
        /// showing, so the bone page is redrawn with the check in effect.
        /// </summary>
        private void MenuItem_Bone_OrderCheck_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!MenuItem_Bone_OrderCheck.Checked)
                {
                    // Colours set while the check was on would otherwise stay on the labels after
                    // it is cleared.
                    lblBone_Parent.ForeColor = SystemColors.ControlText;
                    lblBone_ToBone.ForeColor = SystemColors.ControlText;
                    lblBone_AppendParentName.ForeColor = SystemColors.ControlText;
                }
                else if(tabPmxData.SelectedIndex == (int)TabPage.Bone)
                {
                    ReSelectListCtrl(lstBone, null);
                }
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        /// <summary>
        /// This item and the weight item act as a radio pair: each sets m_boneColorIcon, checks
        /// itself, unchecks the other and rebuilds the bone list.
        /// </summary>
        private void MenuItem_Bone_ListIcon_Attr_Click(object sender, EventArgs e)
        {
            try
            {
                m_boneColorIcon = false;
                MenuItem_Bone_ListIcon_Attr.Checked = true;
                MenuItem_Bone_ListIcon_Weight.Checked = false;
                UpdateList_Bone();
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        private void MenuItem_Bone_ListIcon_Weight_Click(object sender, EventArgs e)
        {
            try
            {
                m_boneColorIcon = true;
                MenuItem_Bone_ListIcon_Attr.Checked = false;
                MenuItem_Bone_ListIcon_Weight.Checked = true;
                UpdateList_Bone();
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        /// <summary>
        /// Rebuilds the bone order so every bone can share one deformation level. The new order is
        /// TransformModel.OrderA followed by OrderB. The list is only rewritten if that combined
        /// order has exactly as many bones as the model. Each bone's Level is then set to 0.
        /// </summary>
        private void MenuItem_Bone_LebelSort_Click(object sender, EventArgs e)
        {
            try
            {
                // With zero or one bone there is nothing to reorder.
                if (m_pmx.BoneList.Count <= 1) return;
                // The dictionary serves only as a set of distinct Level values; its stored values
                // are always 0. For example, levels {0, 0, 1} give two keys, so the sort proceeds,
                // while {2, 2} gives one key and stops with a warning.
                var dic = new Dictionary<int, int>(m_pmx.BoneList.Count);
                for (int i = 0; i < m_pmx.BoneList.Count; i++)
                {
                    int key = m_pmx.BoneList[i].Level;
                    if (!dic.ContainsKey(key)) dic.Add(key, 0);
                }
                if (dic.Keys.Count <= 1)
                {
                    System.Windows.Forms.MessageBox.Show("全てのボーンは同一の変形階層になっています.",
                        "確認", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                if (System.Windows.Forms.MessageBox.Show("同一の変形階層となるようボーンの順序を入れ替えます.よろしいですか？",
                        "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                var trans = new TransformModel(m_pmx);
                var boneList = new List<PmxBone>(m_pmx.BoneList.Count);
                for (int i = 0; i < trans.OrderA.Length; i++) boneList.Add(trans.OrderA[i].Bone);
                for (int i = 0; i < trans.OrderB.Length; i++) boneList.Add(trans.OrderB[i].Bone);
                // A count mismatch means the two orders did not cover the bone list one to one, so
                // the model is left untouched.
                if (boneList.Count != m_pmx.BoneList.Count)
                {
                    System.Windows.Forms.MessageBox.Show("変換に失敗しました.",
                        "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }

                // A full-model undo is recorded before the bone list is cleared and refilled.
                UndoManager.SetUndo(LegacyUndoType.All, 0);
                // The clear-and-refill runs inside EditWithRefIndex with ObjectType.Bone rather
                // than acting on m_pmx.BoneList directly.
                m_pmx.EditWithRefIndex(pmx =>
                {
                    pmx.BoneList.Clear();
                    for (int i = 0; i < boneList.Count; i++)
                    {
                        boneList[i].Level = 0;
                        pmx.BoneList.Add(boneList[i]);
                    }
                }, PmxObjectIndexManager.ObjectType.Bone);

                UpdateList_All();
                UpdateView(false);
                System.Windows.Forms.MessageBox.Show("変換しました.", "結果");
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        /// <summary>
        /// Inserts a root bone named parentName at index 0 after a yes/no prompt. A different
        /// prompt is used when index 0 already holds a bone of that name. Every other bone whose
        /// Parent is -1 is then attached to it.
        /// </summary>
        public void MenuItem_Bone_AddParent_Click(object sender, EventArgs e)
        {
            try
            {
                string parentName = "全ての親";
                string tmpMes1 = "既に作成されていますがさらに追加しますか？";
                string tmpMes2 = "全ての親ボーンを追加しますか？";
                if (m_pmx.BoneList.Count > 0 && m_pmx.BoneList[0].Name == parentName)
                {
                    if (System.Windows.Forms.MessageBox.Show(tmpMes1,
                        "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                }
                else
                {
                    if (System.Windows.Forms.MessageBox.Show(tmpMes2,
                        "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                }
                var bone = new PmxBone();
                bone.Name = parentName;
                bone.Parent = -1;
                bone.SetFlag(PmxBone.BoneFlags.ToBone, true);
                // Because the new bone is inserted at index 0, To_Bone 1 points at the bone that
                // follows it, which was the first bone before insertion.
                bone.To_Bone = 1;
                bone.SetFlag(PmxBone.BoneFlags.Translation, true);
                if (!PmxEdit.InsertBone(m_pmx, bone, 0, UndoManager))
                {
                    System.Windows.Forms.MessageBox.Show("失敗しました.",
                        "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }

                int count = m_pmx.BoneList.Count;
                // The loop starts at 1 to skip the new bone, whose Parent must stay -1.
                for (int i = 1; i < count; i++)
                {
                    if (m_pmx.BoneList[i].Parent == -1) m_pmx.BoneList[i].Parent = 0;
                }
                UpdateList_Bone();
                lstBone.SelectedIndex = 0;
                UpdateView_Bone(false);
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        /// <summary>
        /// Finds morphs whose names repeat and joins each later duplicate into the first morph with
        /// that name. For names [a, b, a, a], checkDic maps a to 0 and b to 1, and removeIndexList
        /// is [2, 3]. The joins are then (0, 3) followed by (0, 2).
        /// </summary>
        public void MenuItem_Skin_Merge_Click(object sender, EventArgs e)
        {
            try
            {
                var checkDic = new Dictionary<string, int>();
                var removeIndexList = new List<int>();
                int max = m_pmx.MorphList.Count;
                for (int i = 0; i < max; i++)
                {
                    string key = m_pmx.MorphList[i].Name;
                    if (!checkDic.ContainsKey(key)) checkDic.Add(key, i);
                    else removeIndexList.Add(i);
                }
                max = removeIndexList.Count;
                // No duplicates means no prompt and no undo entry.
                if (max <= 0) return;
                if (System.Windows.Forms.MessageBox.Show(
                        "同名モーフが " + (max + 1).ToString() + " 個確認されました.マージしますか？(結合対象は同一種類のみ)",
                        "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                // The node list and morph list are captured together as one group buffer, so a
                // single undo restores both.
                var undomodel = UndoManager.ConvertUndoBuffer(LegacyUndoType.NodeList, -1, true);
                var mat = UndoManager.ConvertUndoBuffer(LegacyUndoType.MorphList, -1, true);
                UndoManager.SetUndo(UndoManager.CreateGroupBuffer(undomodel, mat));

                // Walks from the highest index down. If a join removes the later morph, the
                // indices still pending are all lower and the kept first index is lower still, so
                // none of them shift.
                for (int i = max - 1; i >= 0; i--)
                {
                    int ind = removeIndexList[i];
                    string key = m_pmx.MorphList[ind].Name;
                    int mind = checkDic[key];
                    CE.JoinMorph(m_pmx, new int[2] { mind, ind }, true);
                }
                UpdateList_Morph();
                ReSelectListCtrl(lstNode, null);
                RegisterViewUpdate();
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        /// <summary>
        /// The undo buffer is taken before NormalizeExpList runs, but it is registered only when
        /// the call reports removed or added entries. A run with nothing to fix leaves no undo
        /// step.
        /// </summary>
        public void MenuItem_NormalizeExpression_Click(object sender, EventArgs e)
        {
            try
            {
                if (!DlgProc.AskYN("表情枠の正規化を行いますか？(頂点モーフのみ対象)")) return;
                var ubuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.ExpList, -1, true);

                // 変換
                int remove, push;
                PmxConvert.NormalizeExpList(m_pmx, out remove, out push);

                string mes = "";
                if (remove == 0 && push == 0) mes = "修正項目はありませんでした.";
                else
                {
                    UndoManager.SetUndo(ubuf);
                    mes = "不要項目を " + remove.ToString() + " 件, 不足項目を " + push.ToString() + " 件修正しました.";
                }
                System.Windows.Forms.MessageBox.Show(mes, "結果", System.Windows.Forms.MessageBoxButtons.OK);

                ReSelectListCtrl(lstNode, () => { UpdateList_Node(); });
                UpdateCtrl_cmbNodeMorph();
                RegisterViewUpdate();
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        private void MenuItem_Archive_Select_Click(object sender, EventArgs e)
        {
            try
            {
                SelectFromArchive();
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }
        /// <summary>
        /// The store dialog's CopyMemoryHandler adds the event's model to the edit view as a
        /// StoreHistory snapshot labelled as coming from the archive. Errors inside the handler are
        /// logged and do not reach the dialog.
        /// </summary>
        private PmxStoreForm BuildPmxStoreForm()
        {
            var psform = new PmxStoreForm(PmxStoreForm.PmxArchives, PmxView.PmxDraw.Manager);
            psform.CopyMemoryHandler += (sender, e) =>
            {
                try
                {
                    PmxView.EditView.AddPmxSnapshot(e.Pmx, PmxSnapshot.RootAttribute.StoreHistory, "アーカイブ");
                }
                catch (Exception ex) { Log.HandleException(ex); }
            };
            return psform;
        }

        /// <summary>
        /// Opens the archive dialog and applies the chosen entry. In MorphEdit mode the entry is
        /// loaded as a shape into the morph editor. Otherwise the current model is archived first,
        /// then either replaced (with a full undo) or joined with the entry, and the view is reset.
        /// TransformSync mode has to be ended through WarningEndExEdit before the dialog opens.
        /// </summary>
        public void SelectFromArchive()
        {
            if (PmxView.ExEditState == PmxViewForm.PMXView.ExEditMode.TransformSync)
            {
                if (!PmxView.WarningEndExEdit(null)) return;
            }

            using (var saveForm = BuildPmxStoreForm())
            {
                if (saveForm.ShowDialog(this) != DialogResult.OK) return;
                // A negative index means nothing was selected; an empty archive list is also
                // rejected before the list is indexed.
                if (saveForm.SelectedPmx < 0) return;
                if (PmxStoreForm.PmxArchives.Count <= 0) return;
                var sel = PmxStoreForm.PmxArchives[saveForm.SelectedPmx];

                if (PmxView.ExEditState == PmxViewForm.PMXView.ExEditMode.MorphEdit)
                {
                    PmxView.MorphEditView.LoadShape(sel.GetPmx(), true);
                }
                else
                {
                    // The current model is pushed after sel has been taken, so appending to
                    // PmxArchives does not change which entry was picked, and the pre-change model
                    // stays selectable later.
                    PushArchive_CurrentPmx();

                    if (!saveForm.JoinPmx)
                    {
                        UndoManager.SetUndo(LegacyUndoType.All, -1);
                        m_pmx.FromPmxS(sel.GetPmx());  // ModelInfoは変わる可能性がある
                        // With ResetPath checked, the model takes the archived entry's path;
                        // otherwise FilePath keeps its current value.
                        if (MenuItem_Archive_ResetPath.Checked) m_pmx.FilePath = sel.Path;
                    }
                    else
                    {
                        var join = CE.JoinPmxModel(m_pmx, sel.GetPmx());
                        m_pmx.FromPmxS(join);
                    }
                    // FirstOpenFlag is set before SetPMX, and ResetCamera follows, so the replaced
                    // or joined model is drawn as a freshly opened one.
                    PmxView.PmxDraw.FirstOpenFlag = true;
                    PmxView.PmxDraw.SetPMX(m_pmx);
                    PmxView.PmxDraw.ResetCamera();
                    PmxView.PmxDraw.UpdateDraw();
                    UpdateList_All();
                }
                // Runs after every confirmed selection, in both the morph-edit branch and the
                // replace/join branch.
                PmxStoreForm.CompressArchives();
            }
        }

        private void MenuItem_Archive_Push_Click(object sender, EventArgs e)
        {
            try
            {
                PushArchive_CurrentPmx();
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }
        /// <summary>
        /// Appends m_pmx.Clone() rather than m_pmx itself, then runs CompressArchives on the shared
        /// list.
        /// </summary>
        public void PushArchive_CurrentPmx()
        {
            PmxStoreForm.PmxArchives.Add(new PmxStoreForm.PMXStoreInfo(m_pmx.Clone()));
            PmxStoreForm.CompressArchives();
        }

        private void MenuItem_TagEdit_Click(object sender, EventArgs e)
        {
            TagEdit.Visible = !TagEdit.Visible;
        }

        private void MenuItem_NameEdit_Click(object sender, EventArgs e)
        {
            try
            {
                NameEdit.Visible = true;
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        /// <summary>
        /// Builds a three-flag filter from InfoView's checkboxes and produces the analysis text.
        /// When at least one checker plugin is loaded and it returns non-empty text, that text is
        /// appended under a separator line.
        /// </summary>
        private void Event_InfoView_ProcClick(object sender, EventArgs e)
        {
            try
            {
                var typeDic = new PmxAnalyzeText.MsgFilter
                {
                    F0 = InfoView.Checked_FilterType0,
                    F1 = InfoView.Checked_FilterType1,
                    F2 = InfoView.Checked_FilterType2,
                };
                string mes = PmxAnalyzeText.InfoText(m_pmx, typeDic);
                if (PluginManager.CheckerPluginCount > 0)
                {
                    // pluginから追加情報の取得
                    string imes = PluginManager.CheckPmx(this.Pmx, typeDic.F0, typeDic.F1, typeDic.F2);
                    if (!string.IsNullOrEmpty(imes)) { mes += System.Environment.NewLine + "====================" + System.Environment.NewLine + "■追加検証" + System.Environment.NewLine + imes; }
                }
                InfoView.SetStateMessage(mes);
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        private void MenuItem_PmxInfo_Click(object sender, EventArgs e)
        {
            try
            {
                InfoView.Visible = !InfoView.Visible;
                // The refresh is gated on the form's own Visible, so while the form is shown it
                // runs both when InfoView is shown and when it is hidden.
                if (this.Visible) Event_InfoView_ProcClick(sender, e);
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        /// <summary>
        /// Starts another process of the same executable, passing the model's file path as its
        /// argument. An unsaved model asks first and passes an empty string. A model with edits
        /// warns that the saved file may differ from the current state.
        /// </summary>
        private void MenuItem_DuplicateOpen_Click(object sender, EventArgs e)
        {
            try
            {
                Action<string> act = (path) =>
                {
                    Process.Start(Application.ExecutablePath, path);
                };

                if (string.IsNullOrEmpty(m_pmx.FilePath))
                {
                    if (System.Windows.Forms.MessageBox.Show("未保存の状態です.初期状態で別窓を開きますか？",
                        "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        act("");
                }
                else
                {
                    if (IsEditValue)
                    {
                        if (System.Windows.Forms.MessageBox.Show("保存されたファイルデータを開きます." + System.Environment.NewLine +
                            "現在の編集状態と異なるかもしれませんがよろしいですか？",
                            "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            act(m_pmx.FilePath);
                    }
                    else
                    {
                        act(m_pmx.FilePath);
                    }
                }
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        private void MenuItem_Folder_Root_Click(object sender, EventArgs e)
        {
            try
            {
                // The folder is handed to Process.Start only if it exists; otherwise the click
                // does nothing.
                if (Directory.Exists(CommonPath.RootFolder)) Process.Start(CommonPath.RootFolder);
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        private void MenuItem_Folder_Plugin_Click(object sender, EventArgs e)
        {
            try
            {
                if (Directory.Exists(CommonPath.PluginFolder)) Process.Start(CommonPath.PluginFolder);
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        private void MenuItem_Folder_ShowReadme_Click(object sender, EventArgs e)
        {
            try
            {
                // The readme is looked for directly under RootFolder, and the user gets a warning
                // if it is absent.
                string path = CommonPath.RootFolder + "\\readme.txt";
                if (File.Exists(path)) Process.Start(path);
                else System.Windows.Forms.MessageBox.Show("ファイルが見付かりませんでした.",
                        "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (Exception ex) { Log.HandleException(ex); }
        }

        /// <summary>
        /// These three properties return the WPF ListBox held by each host control, so the code
        /// below can treat them as ListBoxes.
        /// </summary>
        private System.Windows.Controls.ListBox lstVertex { get { return lstVertexHost.ListBox; } }
        private System.Windows.Controls.ListBox lstFace { get { return lstFaceHost.ListBox; } }
        private System.Windows.Controls.ListBox lstMorphOffset { get { return lstMorphOffsetHost.ListBox; } }

        public Dictionary<TextBox, TabPage> TextTabTable { get; private set; }
        public Dictionary<TextBox, int> NoChangedEventTextCtrlTable { get; private set; }
        public Dictionary<TextBox, TabPage> IKTextTabTable { get; private set; }
        public Dictionary<Control, TabPage> CtrlToTabTable { get; private set; }
        public List<PmxMorph.OffsetKind> MorphKindToList { get; private set; }
        public List<int> MaskedNodeMorphList { get; private set; }
        public List<int> MaskedNodeBoneList { get; private set; }

        public System.Drawing.Size FormStartSize { get { return m_formStSize; } }
        public System.Drawing.Size FormMinimumSize { get { return m_formMinSize; } }
        
        /// <summary>
        /// Label jumping is on whenever the disabling menu item is unchecked.
        /// </summary>
        public bool EnableLabelJump { get { return !MenuItem_UnenableJump.Checked; } }

        /// <summary>
        /// Sets up the form's controls and event wiring. The three hosted list boxes get Extended
        /// selection mode, and the morph-kind and masked node lists are created as empty lists. The
        /// many SetEvent_* helpers are called next, then the menu, label and combo handlers are
        /// attached.
        /// </summary>
        private void InitializeCtrl()
        {
            InitializeSoftBodyCtrl();
            InitializeJointExplain();
            lstVertex.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            lstFace.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            lstMorphOffset.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            InitializeTextTabTable();

            MorphKindToList = new List<PmxMorph.OffsetKind>();
            MaskedNodeMorphList = new List<int>();
            MaskedNodeBoneList = new List<int>();

            InitializeJumpCtrl();
            InitializeBodyCtrlColor();
            InitializeVectorCopy();

            SetEvent_EnableSetCtrl();
            SetEvent_ListSelect();
            SetEvent_ListRightClick();
            SetEvent_JECtrl();
            SetEvent_TextLabelName();
            SetEvent_TabCtrl();
            SetEvent_Color();
            SetEvent_OwnerDraw();
            SetEvent_EditCtrl();
            SetEvent_NodeElementCtrl();

            MenuItem_MultiSelectFromView.Click += MultiSelectList;
            // Event_SaveVersion produces one handler per save version, so each menu item is bound
            // to its own PmxSaveVersion value.
            MenuItem_SaveVersion_Auto.Click += Event_SaveVersion(PmxSaveVersion.Auto);
            MenuItem_SaveVersion_20.Click += Event_SaveVersion(PmxSaveVersion.Ver20);
            MenuItem_SaveVersion_21.Click += Event_SaveVersion(PmxSaveVersion.Ver21);
            MenuItem_Save_AutoSelectUVA.CheckedChanged += (sender, e) =>
            {
                try
                {
                    // The value is written to a static on PmxLib.Pmx, so it applies to every save
                    // and not only to this model.
                    PmxLib.Pmx.AutoSelect_UVACount = MenuItem_Save_AutoSelectUVA.Checked;
                }
                catch (Exception ex) { Log.HandleException(ex); }
            };
            // Double-clicking the version label reports the version that RequireVersion computes
            // for the current model; its four out flags are ignored. A result of 2.1 shows as
            // "PMX2.1" through the "0.0" format.
            lblInfo_PmxVerText.DoubleClick += (sender, e) =>
            {
                try
                {
                    bool ex, et, utv, sdef;
                    float ver = m_pmx.RequireVersion(out ex, out et, out utv, out sdef);
                    System.Windows.Forms.MessageBox.Show("保存時(自動選択の場合)は \"PMX" + ver.ToString("0.0") + "\" で保存されます.",
                        "報告", System.Windows.Forms.MessageBoxButtons.OK);
                }
                catch (Exception ex) { Log.HandleException(ex); }
            };
            InitializeTextCopy();
            // The list getter is a lambda, so each UVA change reads m_pmx.VertexList at that
            // moment and still sees the current list after the model's contents are replaced.
            cmbVertex_UVA.SelectedIndexChanged += SetCtrlEvent_ListPage<PmxVertex>(lstVertex, () => { return m_pmx.VertexList; }, SetCtrl_Vertex);
            InitializeMultiUpdate();
        }
    }

}
