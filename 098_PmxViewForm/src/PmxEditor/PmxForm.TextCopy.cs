/*
 * Refreshes the three texture preview panes for a material, wires main-menu and list context-menu
 * items that turn model objects into CSV text and read such text back into the model, and sets up
 * undo handling. Each menu click runs a handler built by a small factory, which reads the
 * clipboard or a Shift_JIS file through a dialog and then calls PmxTextConvert. Every import
 * records an undo snapshot before UpdateToPmx changes m_pmx, then rebuilds the affected lists,
 * moves the selection and redraws. The handlers reach UndoManager only when clicked, so
 * InitializeUndo must have run before any import or paste item is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

using PmxLib;
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;
using PEPlugin.Form;

namespace PmxEditor
{
    partial class PmxForm : Form, IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, IPEFormConnector
    {
        /// <summary>
        /// テクスチャ関係のビューを更新する
        /// </summary>
        /// <param name="mx">材質番号</param>
        public void SetMaterial_TexView(int mx)
        {
            // A negative index clears all three panes whether or not they are visible and returns,
            // so callers can pass -1 when no material is selected.
            if (mx < 0)
            {//無効化
                TexView.SetTex(null, null);
                TexSphView.SetTex(null, null);
                TexToonView.SetTex(null, null);
                return;
            }
            // Only visible panes are refreshed. A hidden pane keeps its last texture until it is
            // shown and this method is called again.
            if (TexView.Visible)
            {//通常テクスチャ
                Texture tex = null;
                string texPath = null;
                // A null info entry for index mx leaves tex and texPath null, so the pane shows
                // empty rather than failing.
                SDXLib.TextureManager.TextureInfo texInfo = PmxView.PmxDraw.PmxModel.TexInfos[mx];
                if (texInfo != null)
                {
                    tex = texInfo.Texture;
                    texPath = texInfo.Path;
                }
                TexView.SetTex(tex, texPath);
            }
            if (TexSphView.Visible)
            {//スフィアテクスチャ
                Texture tex = null;
                string texPath = null;
                SDXLib.TextureManager.TextureInfo texInfo = PmxView.PmxDraw.PmxModel.SphInfos[mx];
                if (texInfo != null)
                {
                    tex = texInfo.Texture;
                    texPath = texInfo.Path;
                }
                TexSphView.SetTex(tex, texPath);
            }
            if (TexToonView.Visible)
            {//トゥーンテクスチャ
                Texture tex = null;
                string texPath = null;
                SDXLib.TextureManager.TextureInfo texInfo = PmxView.PmxDraw.PmxModel.ToonInfos[mx];
                if (texInfo != null)
                {
                    tex = texInfo.Texture;
                    texPath = texInfo.Path;
                }
                TexToonView.SetTex(tex, texPath);
                // The edit and change buttons follow the material's Toon setting in
                // Pmx.MaterialList, not the loaded texture. A system toon turns both off and any
                // other toon turns both on.
                if (PmxLib.SystemToon.IsSystemToon(Pmx.MaterialList[mx].Toon))
                {//システム
                    TexToonView.EnableEditTex = false;
                    TexToonView.EnableChangeTex = false;
                }
                else
                {
                    TexToonView.EnableEditTex = true;
                    TexToonView.EnableChangeTex = true;
                }
            }
        }

        #region テキストコピー

        /// <summary>
        /// テキストデータコピー用イベント関連の初期化
        /// </summary>
        private void InitializeTextCopy()
        {//全体
            // One factory builds both the file and clipboard handlers. Its bool picks the
            // clipboard (true) or a CSV file dialog (false).
            MenuItem_TextSave.Click += TextCopyEvent_SaveAll(false);
            MenuItem_TextLoad.Click += TextCopyEvent_LoadAll(false);
            MenuItem_TextSaveClip.Click += TextCopyEvent_SaveAll(true);
            MenuItem_TextLoadClip.Click += TextCopyEvent_LoadAll(true);
            //材質
            CMenuItem_Material_Copy.Click += (sender, e) =>
                {
                    // Errors in these material copy and paste handlers are swallowed with no
                    // message, unlike the save and load handlers below, which show a warning box.
                    try
                    {
                        int ctrx = lstMaterial.SelectedIndex;
                        if (ctrx < 0)
                            return;
                        // This item and CopyWithoutName differ only in the second ToText argument,
                        // true here and false there.
                        Clipboard.SetText(PmxMaterialText.ToText(m_pmx.MaterialList[ctrx],true));
                    }
                    catch (Exception)
                    { }
                };
            CMenuItem_Material_CopyWithoutName.Click += (sender, e) =>
            {
                try
                {
                    int ctrx = lstMaterial.SelectedIndex;
                    if (ctrx < 0)
                        return;
                    Clipboard.SetText(PmxMaterialText.ToText(m_pmx.MaterialList[ctrx], false));
                }
                catch (Exception)
                { }
            };
            CMenuItem_Material_Paste.Click += (sender, e) =>
                {
                    try
                    {
                        // A primary selection must exist, but the paste is applied to every
                        // selected material. ctrx is kept only to restore the selection
                        // afterwards.
                        int ctrx = lstMaterial.SelectedIndex;
                        if (ctrx < 0)
                            return;
                        string line = Clipboard.GetText();
                        // Clipboard text that IsMaterialText rejects is ignored silently and
                        // nothing changes.
                        if (!PmxMaterialText.IsMaterialText(line))
                            return;
                        List<LegacyUndoBuffer> bufs = new List<LegacyUndoBuffer>();
                        int cnt = lstMaterial.SelectedIndices.Count;
                        for (int i = 0; i < cnt; i++)
                        {
                            int ix = lstMaterial.SelectedIndices[i];
                            // FromText works on a copy, so a null result leaves that material
                            // untouched and adds no undo entry for it.
                            var m = new PmxLib.PmxMaterial(m_pmx.MaterialList[ix]);
                            m = PmxMaterialText.FromText(m, line);
                            if (m != null)
                            {
                                // The undo buffer for ix is built before the list slot is replaced
                                // on the next line, so it holds the material as it was before the
                                // paste.
                                bufs.Add(UndoManager.ConvertUndoBuffer(LegacyUndoType.Material, ix,true));
                                m_pmx.MaterialList[ix] = m;
                            }
                        }
                        // All changed materials go into one undo step, so a single undo reverts
                        // the whole multi-selection paste. If nothing parsed, no undo is recorded
                        // and nothing is refreshed.
                        if (bufs.Count > 0)
                        {
                            UndoManager.SetUndo(bufs.ToArray());
                            UpdateList_Material();
                            // Setting the index to -1 first makes the next assignment a real
                            // change even when ctrx was already selected, so the detail panes
                            // reload the pasted values.
                            lstMaterial.SelectedIndex = -1;
                            lstMaterial.SelectedIndex = ctrx;
                            UpdateView(false);
                        }
                    }
                    catch (Exception)
                    { }
                };
            // Builds one handler per material field. The copied text is the header row, a newline,
            // then that one field's row for the primary selected material; for example, Diffuse
            // yields the header line followed by the diffuse line.
            Func<PmxMaterialText.MaterialType, EventHandler> matcopy = (type) =>
                {
                    return new EventHandler((sender, e) =>
                        {
                            try
                            {
                                int ctrx = lstMaterial.SelectedIndex;
                                if (ctrx < 0)
                                    return;
                                var m = m_pmx.MaterialList[ctrx];
                                string text = PmxMaterialText.ToText(PmxMaterialText.MaterialType.Header, m);
                                text += Environment.NewLine;
                                text += PmxMaterialText.ToText(type, m);
                                Clipboard.SetText(text);
                            }
                            catch (Exception)
                            { }
                        });
                };
            CMenuItem_Material_Copy_Name.Click += matcopy(PmxMaterialText.MaterialType.Name);
            CMenuItem_Material_Copy_NameE.Click += matcopy(PmxMaterialText.MaterialType.NameE);
            CMenuItem_Material_Copy_Diffuse.Click += matcopy(PmxMaterialText.MaterialType.Diffuse);
            CMenuItem_Material_Copy_Specular.Click += matcopy(PmxMaterialText.MaterialType.Specular);
            CMenuItem_Material_Copy_Ambient.Click += matcopy(PmxMaterialText.MaterialType.Ambient);
            CMenuItem_Material_Copy_Flag.Click += matcopy(PmxMaterialText.MaterialType.Flag);
            CMenuItem_Material_Copy_Edge.Click += matcopy(PmxMaterialText.MaterialType.Edge);
            CMenuItem_Material_Copy_Texture.Click += matcopy(PmxMaterialText.MaterialType.Texture);
            CMenuItem_Material_Copy_Sphere.Click += matcopy(PmxMaterialText.MaterialType.Sphere);
            CMenuItem_Material_Copy_Toon.Click += matcopy(PmxMaterialText.MaterialType.Toon);
            CMenuItem_Material_Copy_Memo.Click += matcopy(PmxMaterialText.MaterialType.Memo);
            //頂点
            CMenuItem_Vertex_SaveClip.Click += TextCopyEvent_CMenuSave(lstVertex, PmxLib.PmxObjectType.Vertex, true);
            CMenuItem_Vertex_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstVertex, TextCopy_UpdateVertexs, true);
            CMenuItem_Vertex_Save.Click += TextCopyEvent_CMenuSave(lstVertex, PmxLib.PmxObjectType.Vertex, false);
            CMenuItem_Vertex_Load.Click += TextCopyEvent_CMenuLoadClip(lstVertex, TextCopy_UpdateVertexs, false);
            //材質
            CMenuItem_Material_SaveClip.Click += TextCopyEvent_CMenuSave_Material(lstMaterial, PmxLib.PmxObjectType.Material, true);
            CMenuItem_Material_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstMaterial, TextCopy_UpdateMaterials, true);
            CMenuItem_Material_Save.Click += TextCopyEvent_CMenuSave_Material(lstMaterial, PmxLib.PmxObjectType.Material, false);
            CMenuItem_Material_Load.Click += TextCopyEvent_CMenuLoadClip(lstMaterial, TextCopy_UpdateMaterials, false);
            //ボーン
            CMenuItem_Bone_SaveClip.Click += TextCopyEvent_CMenuSave(lstBone, PmxLib.PmxObjectType.Bone, true);
            CMenuItem_Bone_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstBone, TextCopy_UpdateBones, true);
            CMenuItem_Bone_Save.Click += TextCopyEvent_CMenuSave(lstBone, PmxLib.PmxObjectType.Bone, false);
            CMenuItem_Bone_Load.Click += TextCopyEvent_CMenuLoadClip(lstBone, TextCopy_UpdateBones, false);
            //モーフ
            CMenuItem_Morph_SaveClip.Click += TextCopyEvent_CMenuSave(lstMorph, PmxLib.PmxObjectType.Morph, true);
            CMenuItem_Morph_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstMorph, TextCopy_UpdateMorphs, true);
            CMenuItem_Morph_Save.Click += TextCopyEvent_CMenuSave(lstMorph, PmxLib.PmxObjectType.Morph, false);
            CMenuItem_Morph_Load.Click += TextCopyEvent_CMenuLoadClip(lstMorph, TextCopy_UpdateMorphs, false);
            //表示枠
            CMenuItem_Node_SaveClip.Click += TextCopyEvent_CMenuSave(lstNode, PmxLib.PmxObjectType.Node, true);
            CMenuItem_Node_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstNode, TextCopy_UpdateNodes, true);
            CMenuItem_Node_Save.Click += TextCopyEvent_CMenuSave(lstNode, PmxLib.PmxObjectType.Node, false);
            CMenuItem_Node_Load.Click += TextCopyEvent_CMenuLoadClip(lstNode, TextCopy_UpdateNodes, false);
            //剛体
            CMenuItem_Body_SaveClip.Click += TextCopyEvent_CMenuSave(lstBody, PmxLib.PmxObjectType.Body, true);
            CMenuItem_Body_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstBody, TextCopy_UpdateBodys, true);
            CMenuItem_Body_Save.Click += TextCopyEvent_CMenuSave(lstBody, PmxLib.PmxObjectType.Body, false);
            CMenuItem_Body_Load.Click += TextCopyEvent_CMenuLoadClip(lstBody, TextCopy_UpdateBodys, false);
            //ジョイント
            CMenuItem_Joint_SaveClip.Click += TextCopyEvent_CMenuSave(lstJoint, PmxLib.PmxObjectType.Joint, true);
            CMenuItem_Joint_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstJoint, TextCopy_UpdateJoints, true);
            CMenuItem_Joint_Save.Click += TextCopyEvent_CMenuSave(lstJoint, PmxLib.PmxObjectType.Joint, false);
            CMenuItem_Joint_Load.Click += TextCopyEvent_CMenuLoadClip(lstJoint, TextCopy_UpdateJoints, false);
            //ソフトボディ
            CMenuItem_SoftBody_SaveClip.Click += TextCopyEvent_CMenuSave(lstSoftBody, PmxLib.PmxObjectType.SoftBody, true);
            CMenuItem_SoftBody_LoadClip.Click += TextCopyEvent_CMenuLoadClip(lstSoftBody, TextCopy_UpdateSoftBodys, true);
            CMenuItem_SoftBody_Save.Click += TextCopyEvent_CMenuSave(lstSoftBody, PmxLib.PmxObjectType.SoftBody, false);
            CMenuItem_SoftBody_Load.Click += TextCopyEvent_CMenuLoadClip(lstSoftBody, TextCopy_UpdateSoftBodys, false);
        }

        /// <summary>
        /// Writes every object in the model as text, one line per entry, each ended by AppendLine.
        /// Any exception, including one from the dialog or the file write, shows the warning and
        /// drops the save.
        /// </summary>
        private EventHandler TextCopyEvent_SaveAll(bool clip = true)
        {
            return new EventHandler((sender, e) =>
                {
                    try
                    {
                        var lines = PmxTextConvert.ToLineList(PmxLib.PmxObjectType.All, m_pmx);
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < lines.Count; i++)
                            sb.AppendLine(lines[i]);
                        if (clip)
                        {
                            Clipboard.SetText(sb.ToString());
                        }
                        else
                        {//ファイル保存
                            using (SaveFileDialog sfd = new SaveFileDialog())
                            {
                                SetDlgInitialDirectory(sfd, Pmx.FilePath);
                                sfd.Filter = "csvファイル (*.csv)|*.csv|すべてのファイル (*.*)|*.*";
                                sfd.AddExtension = true;
                                if (sfd.ShowDialog(this) == DialogResult.OK)
                                {
                                    // Shift_JIS is used here and in every read below, so files
                                    // written by these handlers are read back with the same
                                    // encoding.
                                    File.WriteAllText(sfd.FileName, sb.ToString(), Encoding.GetEncoding("shift_jis"));
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("保存に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                });
        }
        /// <summary>
        /// Replaces model data from the clipboard or a CSV file as one undoable step. An empty
        /// clipboard returns before anything changes.
        /// </summary>
        private EventHandler TextCopyEvent_LoadAll(bool clip = true)
        {
            return new EventHandler((sender, e) =>
            {
                try
                {
                    string[] lines = null;
                    if (clip)
                    {//クリップボードから読む
                        string line = Clipboard.GetText();
                        if (string.IsNullOrEmpty(line))
                            return;
                        // The split uses only Environment.NewLine and keeps empty entries, so text
                        // ending in a newline gives a final empty string that is passed on to
                        // UpdateToPmx.
                        lines = line.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    }
                    else
                    {//ファイルから読む
                        using (OpenFileDialog ofd = new OpenFileDialog())
                        {
                            SetDlgInitialDirectory(ofd, m_pmx.FilePath);
                            ofd.Filter = "csvファイル (*.csv)|*.csv|すべてのファイル (*.*)|*.*";
                            ofd.AddExtension = true;
                            if (ofd.ShowDialog(this) == DialogResult.OK)
                            {
                                lines = File.ReadAllLines(ofd.FileName, Encoding.GetEncoding("shift_jis"));
                            }
                        }
                    }
                    // A cancelled dialog leaves lines null, so the handler returns before any undo
                    // entry is made.
                    if (lines == null || lines.Length == 0)
                        return;
                    // The whole-model snapshot is taken before UpdateToPmx changes m_pmx, so one
                    // undo restores the state from before the import.
                    UndoManager.SetUndo(LegacyUndoType.All, 0);

                    // The import and the list and view refresh all run inside OutMsgForm.ShowProc
                    // as one procedure.
                    OutMsgForm.ShowProc(this, () =>
                        {
                            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.All);
                            UpdateList_All();
                            UpdateView(false);
                        });
                }
                catch (Exception)
                {
                    MessageBox.Show("保存に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            });
        }

        /// <summary>
        /// Imports the given paths in order into m_pmx. It skips entries that are empty, missing,
        /// rejected by CExt.IsCSVPath, or have no lines.
        /// </summary>
        private void LoadFromCSV(string[] path)
        {//外部からファイルを読み込む
            if (path.Length == 0)
                return;
            OutMsgForm.ShowProc(this, () =>
            {
                // One whole-model snapshot is taken before any file is applied. It is recorded
                // only if at least one file was imported, so three dropped CSV files make one undo
                // step, and with none imported nothing is recorded or redrawn.
                var bufAll = UndoManager.ConvertUndoBuffer(LegacyUndoType.All, 0, true);
                int undocnt = 0;
                for (int pi = 0; pi < path.Length; pi++)
                {
                    var p = path[pi];
                    if (string.IsNullOrEmpty(p) || !File.Exists(p) || !PmxLib.CExt.IsCSVPath(p))
                        continue;
                    var lines = File.ReadAllLines(p, Encoding.GetEncoding("shift_jis"));
                    if (lines == null || lines.Length == 0)
                        continue;
                    PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.All);
                    undocnt++;
                }
                if (undocnt <= 0)
                    return;
                UndoManager.SetUndo(bufAll);
                UpdateList_All();
                UpdateView(false);
            });
        }

        /// <summary>
        /// The default row source for most kinds calls ToLineList with only the selected indices.
        /// </summary>
        private EventHandler TextCopyEvent_CMenuSave(object ltsCtrl, PmxLib.PmxObjectType obj, bool clip = true)
        {
            return TextCopyEvent_CMenuSave(ltsCtrl, obj, ((ixs) =>
            {
                return PmxTextConvert.ToLineList(obj, m_pmx, ixs, true);
            }), clip);
        }
        private EventHandler TextCopyEvent_CMenuSave_Material(object ltsCtrl, PmxLib.PmxObjectType obj, bool clip = true)
        {
            return TextCopyEvent_CMenuSave(ltsCtrl, obj, ((ixs) =>
            {
                return PmxTextConvert.ToLineList(obj, m_pmx, ixs, true, null, CMenuItem_Material_SaveWithFace.Checked);
            }), clip);
        }
        /// <summary>
        /// ltsCtrl may be a WinForms or a WPF ListBox. Any other type, or an empty selection, makes
        /// the click do nothing. lineListProc supplies the rows, so selection handling and output
        /// are shared by every kind.
        /// </summary>
        private EventHandler TextCopyEvent_CMenuSave(object ltsCtrl, PmxLib.PmxObjectType obj, Func<int[], List<string>> lineListProc, bool clip = true)
        {
            return new EventHandler((sender, e) =>
            {
                try
                {
                    int[] ixs = null;
                    if (ltsCtrl is ListBox)
                    {
                        ixs = GetSelectedIndices((ListBox)ltsCtrl);
                    }
                    else if (ltsCtrl is System.Windows.Controls.ListBox)
                    {
                        ixs = GetSelectedIndices((System.Windows.Controls.ListBox)ltsCtrl);
                    }
                    else
                    {
                        return;
                    }
                    if (ixs == null || ixs.Length == 0)
                        return;
                    var lines = lineListProc(ixs);
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < lines.Count; i++)
                        sb.AppendLine(lines[i]);
                    if (clip)
                    {
                        Clipboard.SetText(sb.ToString());
                    }
                    else
                    {//ファイル保存
                        using (SaveFileDialog sfd = new SaveFileDialog())
                        {
                            SetDlgInitialDirectory(sfd, Pmx.FilePath);
                            sfd.Filter = "csvファイル (*.csv)|*.csv|すべてのファイル (*.*)|*.*";
                            sfd.AddExtension = true;
                            if (sfd.ShowDialog(this) == DialogResult.OK)
                            {
                                File.WriteAllText(sfd.FileName, sb.ToString(), Encoding.GetEncoding("shift_jis"));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("保存に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            });
        }
        /// <summary>
        /// The handler does nothing if m_pmx is null. addProc records undo and refreshes the UI,
        /// and any exception it throws is caught here and shown as the add/update failure message.
        /// </summary>
        private EventHandler TextCopyEvent_CMenuLoadClip(object ltsCtrl, Action<string[]> addProc, bool clip = true)
        {
            return new EventHandler((sender, e) =>
            {
                try
                {
                    if (m_pmx == null)
                        return;
                    string[] lines = null;
                    if (clip)
                    {//クリップボードから読む
                        // Empty clipboard text still splits into one empty string, so lines has
                        // length 1 and addProc is called with [""].
                        lines = Clipboard.GetText().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    }
                    else
                    {//ファイルから読む
                        using (OpenFileDialog ofd = new OpenFileDialog())
                        {
                            SetDlgInitialDirectory(ofd, m_pmx.FilePath);
                            ofd.Filter = "csvファイル (*.csv)|*.csv|すべてのファイル (*.*)|*.*";
                            ofd.AddExtension = true;
                            if (ofd.ShowDialog(this) == DialogResult.OK)
                            {
                                lines = File.ReadAllLines(ofd.FileName, Encoding.GetEncoding("shift_jis"));
                            }
                        }
                    }
                    if (lines != null && lines.Length != 0)
                        addProc(lines);
                }
                catch (Exception)
                {
                    MessageBox.Show("追加／更新に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            });
        }

        /// <summary>
        /// 頂点追加/更新
        /// </summary>
        /// <param name="lines"></param>
        private void TextCopy_UpdateVertexs(string[] lines)
        {
            // Every TextCopy_Update method keeps the same order: record undo for the affected
            // list, apply the lines, rebuild the lists, select the last row, redraw. The undo must
            // come first because it copies the list before UpdateToPmx changes it.
            UndoManager.SetUndo(LegacyUndoType.VertexList, 0);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.Vertex);
            UpdateList_Vertex();
            // The last row is selected to show the newest entry. With an empty list, Count - 1 is
            // -1, which clears the selection.
            lstVertex.SelectedIndex = lstVertex.Items.Count - 1;
            UpdateView_Vertex(false);
        }

        /// <summary>
        /// 材質追加/更新
        /// </summary>
        /// <param name="lines"></param>
        private void TextCopy_UpdateMaterials(string[] lines)
        {
            // The material list and face list are copied together in one undo step, and both lists
            // are rebuilt after the import.
            UndoManager.SetUndo(new LegacyUndoBuffer[] { UndoManager.ConvertUndoBuffer(LegacyUndoType.MaterialList, 0, true), UndoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, 0, true) });
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.Material);
            UpdateList_Material();
            UpdateList_Face();
            lstMaterial.SelectedIndex = lstMaterial.Items.Count - 1;
            UpdateView(false);
        }

        /// <summary>
        /// ボーン追加/更新
        /// </summary>
        /// <param name="lines"></param>
        private void TextCopy_UpdateBones(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.BoneList, 0);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.Bone);
            // Bone order is normalized and IK kinds are recomputed before the list is rebuilt, so
            // the list and the selected last row reflect the final order.
            PmxConvert.NormalizeBoneOrder(m_pmx.BoneList);
            m_pmx.UpdateBoneIKKind();
            UpdateList_Bone();
            lstBone.SelectedIndex = lstBone.Items.Count - 1;
            UpdateView_Bone(false);
        }

        /// <summary>
        /// モーフ追加/更新
        /// </summary>
        /// <param name="lines"></param>
        private void TextCopy_UpdateMorphs(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.MorphList, 0);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.Morph);
            UpdateList_Morph();
            lstMorph.SelectedIndex = lstMorph.Items.Count - 1;
            // Morph and node imports call RegisterViewUpdate rather than UpdateView directly.
            RegisterViewUpdate();
        }

        /// <summary>
        /// 表示枠追加/更新
        /// </summary>
        /// <param name="lines"></param>
        private void TextCopy_UpdateNodes(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.NodeList, 0);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.Node);
            // UpdateSystemNode runs on the imported nodes, and the bone and morph combo boxes for
            // nodes are refreshed with the node list.
            m_pmx.UpdateSystemNode();
            UpdateList_Node();
            UpdateCtrl_cmbNodeBone();
            UpdateCtrl_cmbNodeMorph();
            lstNode.SelectedIndex = lstNode.Items.Count - 1;
            RegisterViewUpdate();
        }

        /// <summary>
        /// 剛体追加/更新
        /// </summary>
        /// <param name="lines"></param>
        private void TextCopy_UpdateBodys(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.BodyList, 0);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.Body);
            UpdateList_Body();
            // The joint list is rebuilt together with the body list after a body import.
            UpdateList_Joint();
            lstBody.SelectedIndex = lstBody.Items.Count - 1;
            UpdateView(false);
        }

        /// <summary>
        /// ジョイント追加/更新
        /// </summary>
        /// <param name="lines"></param>
        private void TextCopy_UpdateJoints(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.JointList, 0);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.Joint);
            UpdateList_Joint();
            lstJoint.SelectedIndex = lstJoint.Items.Count - 1;
            UpdateView(false);
        }

        /// <summary>
        /// ソフトボディ追加/更新
        /// </summary>
        /// <param name="lines"></param>
        private void TextCopy_UpdateSoftBodys(string[] lines)
        {
            UndoManager.SetUndo(LegacyUndoType.SoftBodyList, 0);
            PmxTextConvert.UpdateToPmx(m_pmx, lines, PmxLib.PmxObjectType.SoftBody);
            UpdateList_SoftBody();
            lstSoftBody.SelectedIndex = lstSoftBody.Items.Count - 1;
            UpdateView(false);
        }

        #endregion

        #region アンドゥ／リドゥ

        /// <summary>
        /// アンドゥ処理マネージャ
        /// </summary>
        public LegacyUndoManager UndoManager { get; private set; }

        /// <summary>
        /// 保存時のアンドゥ数
        /// </summary>
        public int UndoCountOnSave { get; set; }

        /// <summary>
        /// アンドゥマネージャーを初期化
        /// </summary>
        private void InitializeUndo()
        {
            // The manager is built from Pmx and takes its size limits from UndoMaxCount and
            // UndoCutDownCount. UndoCountOnSave starts again at 0 with each new manager.
            UndoManager = new LegacyUndoManager(Pmx);
            UndoCountOnSave = 0;
            UndoManager.MaxUndoSize = UndoMaxCount;
            UndoManager.CutDownSize = UndoCutDownCount;
            //---------
            UndoManager.UndoChanged += (sender, e) =>
            {
                // The Undo item is enabled only while undo steps exist, and the title's edit mark
                // is refreshed on every undo-stack change.
                MenuItem_Undo.Enabled = UndoManager.UndoCount > 0;

                SetFormText_EditSymbol();
            };
            UndoManager.RedoChanged += (sender, e) =>
            {
                MenuItem_Redo.Enabled = UndoManager.RedoCount > 0;
            };
            // Undo and redo both go to the same UndoProc with the buffer the event carries, so one
            // routine applies a buffer in either direction.
            UndoManager.UndoProc += (sender, e) =>
            {
                UndoProc(e.Undo);
            };
            UndoManager.RedoProc += (sender, e) =>
            {
                UndoProc(e.Redo);
            };
        }
        /// <summary>
        /// アンドゥ処理
        /// </summary>
        /// <param name="buf"></param>
        private void UndoProc(LegacyUndoBuffer buf)
        {
            // Forwards to the three-argument overload with true and null.
            UndoProc(buf, true, null);
        }
        #endregion

        #region ビュー更新

        /// <summary>
        /// ビュー更新関係の初期化
        /// </summary>
        private void InitializeUpdate()
        {
            SetEvent_CtrlUpdate();
        }

        #endregion
    }
}
