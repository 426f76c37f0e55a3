/*
 * Handles the skeleton view's menus, toolbar buttons and shortcut keys that edit anchors. These
 * handlers add child anchors and anchors built from selected bones, create and convert mirror
 * anchors, and initialize, release, load or save the skeleton as a .psk file. Other handlers write
 * bone weights from anchors, change anchor weight modes and select or show anchors and bones. Most
 * handlers first check that PmxDraw and Pmx.Skeleton exist, then record an undo step through
 * UndoManager, change the AnchorManager, and finish by refreshing the draw state and the anchor
 * tree. They share m_pksPath (the last .psk path), m_initFlag and the tables that map tree nodes
 * to anchor and bone indices; many handlers end in an empty catch, so failures leave no message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxEditor;
using PmxLib;
using System.Windows.Forms;
using System.IO;
using SlimDX;
namespace PmxViewForm
{
    partial class PmxSkeletonView : Form
    {
        // =========================================================================
        /// <summary>
        /// 追加アンカー時イベント処理.
        /// </summary>
        private EventHandler Event_AddChildAnchor_Click(AnchorShape shape)
        {
            // Returns a new closure for each call, so every menu item keeps its own captured
            // shape.
            return (sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null)
                    {
                        return;
                    }

                    int idx;
                    // idx receives the AnchorManager index of the anchor whose tree node is
                    // selected; a null anchor means no anchor node is selected.
                    var parentAnchor = this.GetNodeSelectedAnchor(out idx);
                    if (parentAnchor == null)
                    {
                        return;
                    }
                    // A selected child anchor cannot become a parent, so this handler only adds
                    // children under top-level anchors.
                    if (Pmx.Skeleton.AnchorManager.IsChildAnchor(idx))
                    {
                        return;
                    }

                    // ToChildAnchor builds a new anchor of the given shape for parent index idx; a
                    // null result means nothing is added.
                    var childAnchor = this.ToChildAnchor(idx, shape);

                    if (childAnchor == null)
                    {
                        return;
                    }

                    // AddChildAnchor inserts the built child under parent index idx.
                    this.AddChildAnchor(idx, childAnchor);
                }
                catch (Exception)
                {
                }
            };
        }


        // =====================================================================
        /// <summary>
        /// ミラーアンカーラベルクリックイベント.
        /// </summary>
        private void lblMirrorAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }

                int am;
                // Only the anchor is used here; the index written to am is not read.
                var anchor = this.GetNodeSelectedAnchor(out am);

                if (anchor == null)
                {
                    return;
                }

                int aidx;
                // GetMirrorAnchor returns the paired mirror (or original) of the selected anchor
                // and writes its list index to aidx; null means the anchor has no pair.
                var ax = this.Pmx.Skeleton.AnchorManager.GetMirrorAnchor(anchor, out aidx);
                if (ax == null)
                {
                    return;
                }

                // The pair is selected in the tree only when it has a node in m_acToNodeTable;
                // otherwise the selection stays as it was.
                if (m_acToNodeTable.ContainsKey(aidx))
                {
                    tvBoneAnchor.SelectedNode = m_acToNodeTable[aidx];
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// スケルトンの初期化.
        /// </summary>
        private void MenuItem_InitializeAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                // Confirmation is asked only when a skeleton already exists; with no skeleton the
                // initialization runs straight away.
                if (Pmx.Skeleton != null)
                {
                    var resul = MessageBox.Show("アンカーを初期化します.よろしいですか?",
                        "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (resul != System.Windows.Forms.DialogResult.Yes)
                    {
                        return;
                    }
                }

                // The whole model is snapshotted for undo before InitializeSkeleton replaces the
                // anchors.
                UndoManager.SetUndo(LegacyUndoType.All, 0);

                Pmx.InitializeSkeleton();

                // Anchor display and anchor selection are switched on so the new skeleton is
                // visible and editable at once.
                PmxDraw.Option_Anchor.Enable = true;
                PmxDraw.EnableSelect_Anchor = true;
                PmxDraw.UpdateModel();
                RefferParameter();
                UpdateAnchorList();
                UpdateBoneBox();
                // After the list is rebuilt, the root node is selected if UpdateAnchorList left
                // one.
                if (m_rootNode != null)
                {
                    tvBoneAnchor.SelectedNode = m_rootNode;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// スケルトンの解放.
        /// </summary>
        private void MenuItem_ReleaseAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }
                var resul = MessageBox.Show("アンカーデータを全て破棄します.よろしいですか?",
                    "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (resul != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                UndoManager.SetUndo(LegacyUndoType.All, 0);

                // The anchor-vertex selection is cleared (index -1) before ReleaseSkeleton runs,
                // so the draw state keeps no selected anchor vertices once the anchors are
                // released.
                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.AnchorVertex, -1, true);
                Pmx.ReleaseSkeleton();

                PmxDraw.UpdateModel();
                RefferParameter();
            }
            catch (Exception)
            {
            }
        }


        // =====================================================================
        /// <summary>
        /// スケルトンを読み込む.
        /// </summary>
        public bool LoadSkeleton(string path, bool onlyAnchor = true)
        {
            // FromFile reads into Pmx.Skeleton, so an empty skeleton is created first when none
            // exists.
            if (Pmx.Skeleton == null)
            {
                Pmx.InitializeSkeleton();
            }

            // Event_SelectLoadSkeleton is passed as a callback so the user can choose what to load
            // from the file data; a false result shows a warning and stops before any view
            // refresh.
            if (!PmxSkeleton.FromFile(path, Pmx, onlyAnchor, Event_SelectLoadSkeleton))
            {
                MessageBox.Show("スケルトンデータの読み込みに失敗しました.",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Each anchor in the manager after loading gets the default line color from the anchor
            // draw options.
            for (int i = 0; i < Pmx.Skeleton.AnchorManager.AnchorCount; i++)
            {
                PmxDraw.Option_Anchor.SetDefaultLineColor(Pmx.Skeleton.AnchorManager[i]);
            }

            PmxDraw.Option_Anchor.Enable = true;
            PmxDraw.EnableSelect_Anchor = true;
            PmxDraw.UpdateModel();
            // Besides UpdateModel, every update-type flag is set so the next draw rebuilds all
            // parts of the view.
            PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.All, true);
            RefferParameter();
            UpdateAnchorList();
            UpdateBoneBox();

            return true;
        }

        private SkeletonLoadParameter Event_SelectLoadSkeleton(SkeletonData data)
        {
            // Yields the dialog's parameter on OK, a parameter with Cancel set on Cancel, and null
            // for any other dialog result or when an exception is caught.
            SkeletonLoadParameter parameter = null;
            try
            {
                using (var view = new SkeletonLoadSelectView(Pmx, data))
                {
                    var resut = view.ShowDialog(this);
                    if (resut == System.Windows.Forms.DialogResult.OK)
                    {
                        parameter = view.GetLoadParameter();
                    }
                    else if (resut == System.Windows.Forms.DialogResult.Cancel)
                    {
                        parameter = new SkeletonLoadParameter()
                        {
                            Cancel = true,
                        };
                    }
                }
            }
            catch (Exception)
            {
            }
            return parameter;
        }

        // =====================================================================
        /// <summary>
        /// スケルトンの選択読み込み.
        /// </summary>
        private void MenuItem_LoadSkeleton_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null)
                {
                    return;
                }

                var path = "";
                // m_initFlag is raised while the file dialog is open and restored to its earlier
                // value in finally, even if the dialog throws.
                var flag = m_initFlag;
                try
                {
                    m_initFlag = true;
                    using (var dialog = new OpenFileDialog())
                    {
                        dialog.FileName = path;
                        dialog.Filter = "PSKファイル (*.psk)|*.psk|すべてのファイル (*.*)|*.*";
                        dialog.AddExtension = true;
                        // The dialog starts from the last used .psk path; with none, it uses the
                        // model's path with the extension changed, e.g. "model.pmx" becomes
                        // "model.psk", and stores it in m_pksPath even if the dialog is then
                        // cancelled.
                        if (string.IsNullOrEmpty(m_pksPath))
                        {
                            if (!string.IsNullOrEmpty(this.Pmx.FilePath))
                            {
                                m_pksPath = System.IO.Path.ChangeExtension(Pmx.FilePath, ".psk");
                                dialog.FileName = m_pksPath;
                            }
                        }
                        else
                        {
                            dialog.FileName = m_pksPath;
                        }

                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            path = dialog.FileName;
                        }
                        else
                        {
                            // A cancelled dialog leaves path empty, which skips the load below.
                            path = "";
                        }
                    }
                }
                finally
                {
                    m_initFlag = flag;
                }

                if (!string.IsNullOrEmpty(path))
                {
                    // The undo buffer is captured before loading but registered only after
                    // LoadSkeleton succeeds, so a failed load adds no undo step.
                    var undo = UndoManager.ConvertUndoBuffer(LegacyUndoType.All, 0, true);
                    // onlyAnchor is false here, unlike the default of LoadSkeleton.
                    if (this.LoadSkeleton(path, false))
                    {
                        // The path is remembered only on success, so the next load or save dialog
                        // starts from it.
                        m_pksPath = path;
                        UndoManager.SetUndo(undo);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// スケルトンを保存.
        /// </summary>
        private void Event_SaveSkeleton(bool all)
        {
            if (PmxDraw == null || Pmx.Skeleton == null)
            {
                return;
            }

            // アンカー名チェック
            var aclist = Pmx.Skeleton.AnchorManager.AnchorList;
            // Checks names before any dialog opens: empty names are counted, and every repeat
            // after a name's first use is collected. Example: names A, B, A, A, "" give
            // noNameCount 1 and dupeNameList [A, A].
            var dupeNameList = new List<string>(aclist.Count);
            int noNameCount = 0;
            var acTable = new Dictionary<string, int>(aclist.Count);
            for (int i = 0; i < aclist.Count; i++)
            {
                var aname = aclist[i].Name;
                if (string.IsNullOrEmpty(aname))
                {
                    noNameCount++;
                }
                else
                {
                    if (acTable.ContainsKey(aname))
                    {
                        dupeNameList.Add(aname);
                    }
                    else
                    {
                        // Only the first anchor with a given name is stored in acTable; later ones
                        // count as duplicates.
                        acTable.Add(aname, i);
                    }
                }
            }

            var msg = "";
            // Unnamed and duplicate reports are joined by a newline when both occur.
            if (noNameCount > 0)
            {
                msg = "■名称未設定のアンカーが " + noNameCount + " 件あります.";
            }

            if (dupeNameList.Count > 0)
            {
                if (msg.Length > 0)
                {
                    msg += Environment.NewLine;
                }
                msg += "■次のアンカー名が重複しています(" + string.Join(",", dupeNameList) + ").";
            }

            // Any naming problem shows an error and ends the save without opening the save dialog.
            if (msg.Length > 0)
            {
                msg = "アンカー名の修正を行ってください." + Environment.NewLine + msg;
                MessageBox.Show(msg, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = "PSKファイル (*.psk)|*.psk|すべてのファイル (*.*)|*.*";
                dialog.AddExtension = true;
                // The default file name follows the same rule as in loading: last .psk path, else
                // the model path with a .psk extension.
                if (string.IsNullOrEmpty(m_pksPath))
                {
                    if (!string.IsNullOrEmpty(this.Pmx.FilePath))
                    {
                        m_pksPath = System.IO.Path.ChangeExtension(Pmx.FilePath, ".psk");
                        dialog.FileName = m_pksPath;
                    }
                }
                else
                {
                    dialog.FileName = m_pksPath;
                }


                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only a save with all set warns when the chosen file equals the .psk path
                    // beside the model, which the message says automatic saving may overwrite; the
                    // check is an exact string comparison.
                    if (all)
                    {
                        var defaultPath = Path.ChangeExtension(Pmx.FilePath, ".psk");
                        if (dialog.FileName == defaultPath)
                        {
                            msg = "標準のアンカースケルトンと同じ保存先になっていますが"
                                + Environment.NewLine + "よろしいですか？"
                                + Environment.NewLine + Environment.NewLine + "※自動保存により上書きされる可能性があります.";
                            if (MessageBox.Show(msg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                                 != DialogResult.Yes)
                            {
                                return;
                            }
                        }
                    }
                    // The file is written with the all flag, and m_pksPath is updated only after
                    // ToFile returns; exceptions go to the calling menu handler.
                    PmxSkeleton.ToFile(dialog.FileName, Pmx, all);
                    m_pksPath = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// 現在の設定を外部ファイルに保存.
        /// </summary>
        private void MenuItem_SaveSkeleton_Click(object sender, EventArgs e)
        {
            try
            {
                // Saves with all set to false; any exception from naming checks, the dialog or
                // writing ends in the failure message below.
                this.Event_SaveSkeleton(false);
            }
            catch (Exception)
            {
                MessageBox.Show("スケルトンデータの保存に失敗しました.",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 現在の設定を外部ファイルに保存.
        /// </summary>
        private void MenuItem_SaveSkeletonAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as the plain save, but with all set to true, which also enables the
                // default-path warning.
                this.Event_SaveSkeleton(true);
            }
            catch (Exception)
            {
                MessageBox.Show("スケルトンデータの保存に失敗しました.",
                    "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        // =====================================================================
        /// <summary>
        /// 選択されたボーンに関連するアンカーの一覧を取得.
        /// </summary>
        private int[] GetAnchorFromBone(int[] bx)
        {
            // A null or empty bone list gives an empty array rather than null.
            if (bx == null || bx.Length == 0)
            {
                return new int[0]; ;
            }

            // The table is only queried with ContainsKey for a bone index in the loop below.
            var bTable = CP.ArrayToTable(bx);

            var anchorManager = Pmx.Skeleton.AnchorManager;
            var count = anchorManager.AnchorCount;
            var anchors = new List<int>(count);
            // The scan runs in list order, so the returned anchor indices are ascending.
            for (int i = 0; i < count; i++)
            {
                var ax = anchorManager.AnchorList[i];
                if (ax == null)
                {
                    continue;
                }
                var bidx = -1;
                // A child anchor is matched by its parent's bone, not its own; e.g. a child whose
                // parent sits on bone 5 is returned when bone 5 is selected.
                if (anchorManager.IsChildAnchor(i))
                {
                    bidx = anchorManager.AnchorList[ax.ParentAnchor].Bone;
                }
                else
                {
                    bidx = ax.Bone;
                }

                if (bTable.ContainsKey(bidx))
                {
                    anchors.Add(i);
                }
            }

            return anchors.ToArray();
        }
        private void InitializeWeightSetEvent()
        {
            // Builds a click handler from a function that picks anchor indices and a message
            // prefix naming that choice for the confirmation text.
            Func<Func<int[]>, string, EventHandler> func = (axProc, msg) =>
            {
                return (sender, e) =>
                {
                    try
                    {
                        if (PmxDraw == null || Pmx.Skeleton == null)
                        {
                            return;
                        }

                        var axs = axProc();
                        // No anchors to use (a null from the bone-based picker or an empty array)
                        // ends the click silently, before the confirmation.
                        if (axs == null || axs.Length == 0)
                        {
                            return;
                        }

                        var resul = MessageBox.Show(msg + "ボーンウェイト値を設定します.よろしいですか？",
                            "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (resul != System.Windows.Forms.DialogResult.Yes)
                        {
                            return;
                        }

                        // The vertex list is snapshotted for undo because WeightToVertex writes
                        // weights into the model's vertices.
                        UndoManager.SetUndo(LegacyUndoType.VertexList, 0);
                        Pmx.Skeleton.AnchorManager.WeightToVertex(Pmx, axs);
                        // Only the weight part of the view is refreshed.
                        PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Weight = true });
                        MessageBox.Show("更新しました.", "結果", MessageBoxButtons.OK);

                    }
                    catch (Exception)
                    {
                        MessageBox.Show("失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                };
            };

            // Uses every anchor index from 0 to AnchorCount-1, hidden ones included; the same
            // handler serves both the menu item and the toolbar button.
            var allEvent = func(() => Enumerable.Range(0, Pmx.Skeleton.AnchorManager.AnchorCount).ToArray(), "全てのアンカーに対して");
            MenuItem_SetWeight_AllAnchor.Click += allEvent;
            tbSetWeight_All.Click += allEvent;

            // Picks only anchors whose Enable flag is set, the flag that the
            // selected-anchors-visible handler below sets together with the tree checkboxes.
            var visibleEvent = func(() =>
            {
                var count = Pmx.Skeleton.AnchorManager.AnchorCount;
                var visibleList = new List<int>(count);
                for (int i = 0; i < count; i++)
                {
                    if (Pmx.Skeleton.AnchorManager.AnchorList[i].Enable)
                    {
                        visibleList.Add(i);
                    }
                }
                return visibleList.ToArray();
            }, "表示状態のアンカーに対して");

            MenuItem_SetWeight_Anchor.Click += visibleEvent;
            tbSetWeight_Visible.Click += visibleEvent;

            // Picks the anchors tied to the selected bones through GetAnchorFromBone; with no
            // selected bone the picker returns null.
            MenuItem_SetWeight_Bone.Click += func(() =>
            {
                var bones = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (bones == null || bones.Length == 0)
                {
                    return null;
                }
                return GetAnchorFromBone(bones);
            }, "選択ボーン対象のアンカーに対して");

        }

        private void PmxSkeletonView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Every shortcut here needs Ctrl held; other keys pass through.
                if (e.Control)
                {
                    switch (e.KeyCode)
                    {
                        // Ctrl+NumPad1 to Ctrl+NumPad6 click the matching vertex buttons, and only
                        // when those buttons are enabled.
                        case Keys.NumPad1:
                            // 頂点追加                            
                            if (this.btnVertex_S1.Enabled)
                            {
                                this.btnVertex_S1.PerformClick();
                            }
                            break;

                        case Keys.NumPad2:
                            // 頂点移動
                            if (this.btnVertex_S2.Enabled)
                            {
                                this.btnVertex_S2.PerformClick();
                            }
                            break;
                        case Keys.NumPad3:
                            // 頂点回転
                            if (this.btnVertex_S3.Enabled)
                            {
                                this.btnVertex_S3.PerformClick();
                            }
                            break;
                        case Keys.NumPad4:
                            // 頂点修正
                            if (this.btnVertex_S4.Enabled)
                            {
                                this.btnVertex_S4.PerformClick();
                            }
                            break;
                        case Keys.NumPad5:
                            // 頂点子
                            if (this.btnVertex_S5.Enabled)
                            {
                                this.btnVertex_S5.PerformClick();
                            }
                            break;
                        case Keys.NumPad6:
                            // 頂点複製
                            if (this.btnVertex_S6.Enabled)
                            {
                                this.btnVertex_S6.PerformClick();
                            }
                            break;
                        // Ctrl+[ and Ctrl+] click the node move-up and move-down context items.
                        case Keys.OemOpenBrackets:
                            // [
                            CMenuItem_Node_Up.PerformClick();
                            break;
                        case Keys.OemCloseBrackets:
                            // ]
                            CMenuItem_Node_Down.PerformClick();
                            break;
                        // Ctrl+M and Ctrl+D click the add-mirror and remove-anchor context items.
                        case Keys.M:
                            // ミラー化
                            CMenuItem_Anchor_AddMirror.PerformClick();
                            break;
                        case Keys.D:
                            // アンカー削除
                            CMenuItem_Node_RemoveAnchor.PerformClick();
                            break;
                        // Ctrl+R toggles the fix checkbox only while it is enabled.
                        case Keys.R:
                            // アンカー固定
                            if (this.chkFixR.Enabled)
                            {
                                this.chkFixR.Checked = !this.chkFixR.Checked;
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void InitializeMenuEvent()
        {
            // One bone-based add handler per anchor shape.
            MenuItem_AddAnchor_Cube.Click += this.Event_AddAnchorFromBone_Click(AnchorShape.Cube);
            MenuItem_AddAnchor_Sphere.Click += this.Event_AddAnchorFromBone_Click(AnchorShape.Sphere);
            MenuItem_AddAnchor_Cylinder.Click += this.Event_AddAnchorFromBone_Click(AnchorShape.Cylinder);
            MenuItem_AddAnchor_Capsule.Click += this.Event_AddAnchorFromBone_Click(AnchorShape.Capsule);

            MenuItem_Anchor_AddMirror.Click += (sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null)
                    {
                        return;
                    }
                    var anchors = PmxDraw.GetSelectedAnchorIndices(true);
                    if (anchors == null || anchors.Length == 0)
                    {
                        return;
                    }

                    // Selected indices are sorted ascending; the reverse insertion loop below
                    // depends on that order.
                    var aList = new List<int>(anchors);
                    aList.Sort();
                    anchors = aList.ToArray();

                    var anchorManager = Pmx.Skeleton.AnchorManager;
                    var orgIdxList = new List<int>(anchors.Length);
                    var mirrorList = new List<Anchor>(anchors.Length);
                    var chkList = anchorManager.AnchorList.CloneList();
                    for (int i = 0; i < anchors.Length; i++)
                    {
                        // Skips indices with no anchor, anchors that are mirrors, child anchors
                        // and anchors that already have a mirror.
                        var ax = anchorManager.AnchorList.SafeGet(anchors[i]);
                        if (ax == null)
                        {
                            continue;
                        }
                        if (ax.IsMirror)
                        {
                            continue;
                        }
                        if (anchorManager.IsChildAnchor(anchors[i]))
                        {
                            continue;
                        }
                        int idx;
                        if (anchorManager.GetMirrorAnchor(ax, out idx) != null)
                        {
                            continue;
                        }
                        // ToMirrorAnchor only builds the mirror; it is inserted into the list
                        // later, after confirmation.
                        var mirrorAx = anchorManager.ToMirrorAnchor(anchors[i]);
                        if (mirrorAx != null)
                        {
                            mirrorList.Add(mirrorAx);
                            orgIdxList.Add(anchors[i]);
                            chkList.Add(mirrorAx);
                        }
                    }
                    // Nothing that can be mirrored gives an information message and no undo step.
                    if (mirrorList.Count <= 0)
                    {
                        MessageBox.Show("ミラー化可能な選択対象はありませんでした.",
                            "結果", MessageBoxButtons.OK);
                        return;
                    }
                    if (MessageBox.Show("選択対象をミラー化しますか？",
                        "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }

                    // The undo step is recorded only after the user confirms.
                    UndoManager.SetUndo(LegacyUndoType.AnchorAdd, -1);

                    Pmx.EditWithRefIndex((pmx) =>
                    {
                        // Pairs are linked both ways while orgIdxList still points at the
                        // originals, before any insertion shifts indices.
                        for (int i = 0; i < mirrorList.Count; i++)
                        {
                            var orgAx = anchorManager[orgIdxList[i]];

                            mirrorList[i].RefMirrorAnchor = orgAx;
                            orgAx.RefMirrorAnchor = mirrorList[i];
                        }
                        // Inserting from the highest original index down keeps lower positions
                        // valid and puts each mirror right after its original. Example: originals
                        // 2 and 5 insert at 6, then at 3, leaving mirrors at 3 and 7.
                        for (int i = mirrorList.Count - 1; i >= 0; i--)
                        {
                            anchorManager.AnchorList.Insert(orgIdxList[i] + 1, mirrorList[i]);
                        }
                    }, PmxObjectIndexManager.ObjectType.Anchor);

                    // Refreshes anchor drawing and rebuilds the tree for the new indices.
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                    UpdateAnchorList();
                }
                catch (Exception)
                {
                }
            };

            MenuItem_Anchor_MirrorTo.Click += (sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null)
                    {
                        return;
                    }
                    var anchors = PmxDraw.GetSelectedAnchorIndices(true);
                    if (anchors == null || anchors.Length == 0)
                    {
                        return;
                    }

                    var aList = new List<int>(anchors);
                    aList.Sort();
                    anchors = aList.ToArray();

                    var anchorManager = Pmx.Skeleton.AnchorManager;
                    // Used as a set of mirror-anchor indices: a selected original is replaced by
                    // its mirror's index, so selecting both halves of a pair gives one entry.
                    var axTable = new Dictionary<int, int>(anchors.Length);
                    for (int i = 0; i < anchors.Length; i++)
                    {
                        var axIdx = anchors[i];
                        var ax = anchorManager.AnchorList.SafeGet(axIdx);
                        if (ax == null)
                        {
                            continue;
                        }
                        if (!ax.IsMirror)
                        {
                            // オリジナルの場合
                            int idx;
                            // An original without a mirror has nothing to convert and is skipped.
                            if (anchorManager.GetMirrorAnchor(ax, out idx) == null)
                            {
                                continue;
                            }
                            axIdx = idx;
                        }
                        if (!axTable.ContainsKey(axIdx))
                        {
                            axTable.Add(axIdx, 0);
                        }
                    }
                    // No convertible anchor ends the click before the confirmation.
                    if (axTable.Keys.Count <= 0)
                    {
                        return;
                    }

                    if (MessageBox.Show("選択対象を通常アンカーへ変換しますか？(再ミラー化はできません).",
                        "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }

                    UndoManager.SetUndo(LegacyUndoType.AnchorAdd, -1);

                    // MirrorTo is called once for each collected mirror index.
                    foreach (var axIdx in axTable.Keys)
                    {
                        anchorManager.MirrorTo(axIdx);
                    }

                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                    UpdateAnchorList();
                }
                catch (Exception)
                {
                }
            };

            MenuItem_Anchor_SelectedVisible.Click += (sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null)
                    {
                        return;
                    }
                    var anchors = PmxDraw.GetSelectedAnchorIndices(true);
                    if (anchors == null || anchors.Length == 0)
                    {
                        return;
                    }

                    // Every anchor becomes enabled if it is selected and disabled if not, and its
                    // tree checkbox is set to match.
                    var axTable = CP.ArrayToTable(anchors);
                    try
                    {
                        // m_initFlag is raised while the checkboxes are set and reset to false in
                        // finally, not to its earlier value.
                        this.m_initFlag = true;
                        for (int i = 0; i < Pmx.Skeleton.AnchorManager.AnchorCount; i++)
                        {
                            var ax = Pmx.Skeleton.AnchorManager.AnchorList[i];
                            if (axTable.ContainsKey(i))
                            {
                                ax.Enable = true;
                            }
                            else
                            {
                                ax.Enable = false;
                            }
                            if (this.m_acToNodeTable.ContainsKey(i))
                            {
                                m_acToNodeTable[i].Checked = ax.Enable;
                            }
                        }
                    }
                    finally
                    {
                        this.m_initFlag = false;
                    }

                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                }
                catch (Exception)
                {
                }
            };

            // These two convert conditionally: B2S turns anchors in Bdef2 mode into Sdef, S2B
            // turns Sdef into Bdef2; anchors in other modes are left alone.
            MenuItem_WeightMode_B2S.Click += this.Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.Sdef, true, PmxVertex.DeformType.Bdef2);
            MenuItem_WeightMode_S2B.Click += this.Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.Bdef2, true, PmxVertex.DeformType.Sdef);
            // These set the given mode on every selected anchor, whatever its current mode.
            MenuItem_WeightMode_ToB1.Click += this.Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.Bdef1);
            MenuItem_WeightMode_ToB2.Click += this.Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.Bdef2);
            MenuItem_WeightMode_ToB4.Click += this.Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.Bdef4);
            MenuItem_WeightMode_ToQ.Click += this.Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.Qdef);
            MenuItem_WeightMode_ToS.Click += this.Event_Anchor_ChangeWeightMode_Click(PmxVertex.DeformType.Sdef);
            MenuItem_Anchor_Weight_Enable.Click += this.Event_Anchor_Weight_Enable_Click(true);
            MenuItem_Anchor_Weight_Disable.Click += this.Event_Anchor_Weight_Enable_Click(false);

            MenuItem_Guide_Axis.Click += this.Event_Anchor_ChangeGuide_Click(AnchorGuideType.Axis);
            MenuItem_Guide_Distance.Click += this.Event_Anchor_ChangeGuide_Click(AnchorGuideType.Distance);
            MenuItem_Guide_None.Click += this.Event_Anchor_ChangeGuide_Click(AnchorGuideType.None);

            // The four flags pick which masks are cleared; the All item passes true for all four.
            MenuItem_Anchor_ClearMask_All.Click += this.Event_Anchor_ClearMask_Click(true, true, true, true);
            MenuItem_Anchor_ClearMask_Material.Click += this.Event_Anchor_ClearMask_Click(true, false, false, false);
            MenuItem_Anchor_ClearMask_MaterialEx.Click += this.Event_Anchor_ClearMask_Click(false, true, false, false);
            MenuItem_Anchor_ClearMask_Vertex.Click += this.Event_Anchor_ClearMask_Click(false, false, true, false);
            MenuItem_Anchor_ClearMask_VertexEx.Click += this.Event_Anchor_ClearMask_Click(false, false, false, true);

            MenuItem_Anchor_FixPos.Click += this.Event_Anchor_FixPos_Click(true);
            MenuItem_Anchor_FixPosCancel.Click += this.Event_Anchor_FixPos_Click(false);

            // Collects the bone indices of checked bone nodes and makes them the bone selection in
            // ParentView's draw object; with nothing checked, the selection is left unchanged.
            MenuItem_SelectCheckedBone.Click += (sender, e) =>
            {
                try
                {
                    var indices = new List<int>();
                    foreach (var n in this.m_nodeToBoneTable.Keys)
                    {
                        if (n.Checked)
                        {
                            indices.Add(this.m_nodeToBoneTable[n]);
                        }
                    }
                    if (indices.Count > 0)
                    {
                        this.ParentView.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, indices.ToArray(), true);
                        this.ParentView.PmxDraw.UpdateDraw();
                    }
                }
                catch (Exception)
                {
                }
                return;
            };

            // Expands each checked anchor into its vertex indices and selects them as anchor
            // vertices in this view's draw object, then redraws ParentView's.
            MenuItem_SelectCheckedAnchor.Click += (sender, e) =>
            {
                try
                {
                    var indices = new List<int>();
                    foreach (var n in this.m_nodeToAnchorTable.Keys)
                    {
                        if (n.Checked)
                        {
                            indices.Add(this.m_nodeToAnchorTable[n]);
                        }
                    }
                    if (indices.Count > 0)
                    {
                        var indices2 = new List<int>();
                        for (int i = 0; i < indices.Count; i++)
                        {
                            indices2.AddRange(Pmx.Skeleton.AnchorManager.GetAnchorVertexIndices(indices[i]));
                        }
                        this.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, indices2.ToArray(), true);
                        this.ParentView.PmxDraw.UpdateDraw();
                    }
                }
                catch (Exception)
                {
                }
                return;
            };
        }

        /// <summary>
        /// ボーン右クリックメニューからのアンカー追加.
        /// </summary>
        private EventHandler Event_AddAnchorFromBone_Click(AnchorShape shape)
        {
            return (sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null)
                    {
                        return;
                    }
                    int[] bones = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                    if (bones == null || bones.Length == 0)
                    {
                        return;
                    }

                    // 選択されたボーンを全て対象とする
                    var anchors = new List<Anchor>(bones.Length);
                    // flag is the inverse of the non-size menu check and is passed to
                    // SetAnchorPara for every new anchor.
                    var flag = !this.MenuItem_AddAnchor_NonSize.Checked;
                    for (int i = 0; i < bones.Length; i++)
                    {
                        Anchor ax = null;
                        // AnchorShape.None or an unknown shape builds no anchor, so that bone adds
                        // nothing.
                        switch (shape)
                        {
                            case AnchorShape.Cube:
                                ax = new CubeAnchor(this.Pmx);
                                break;
                            case AnchorShape.Sphere:
                                ax = new SphereAnchor(this.Pmx);
                                break;
                            case AnchorShape.Cylinder:
                                ax = new CylinderAnchor(this.Pmx);
                                break;
                            case AnchorShape.Capsule:
                                ax = new CapsuleAnchor(this.Pmx);
                                break;
                            case AnchorShape.None:
                            default:
                                break;
                        }

                        if (ax != null)
                        {
                            // A bone index that SafeGet cannot resolve is skipped, as is any
                            // anchor that SetAnchorPara rejects.
                            var bo = Pmx.BoneList.SafeGet(bones[i]);
                            if (bo != null)
                            {
                                if (this.SetAnchorPara(ax, shape, bones[i], bo.Name, flag))
                                {
                                    anchors.Add(ax);
                                }
                            }
                        }
                    }
                    if (anchors.Count > 0)
                    {
                        // All accepted anchors are added in one AddAnchor call.
                        this.AddAnchor(anchors.ToArray());
                    }
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>
        /// ウェイト型変更イベント.
        /// </summary>
        private EventHandler Event_Anchor_ChangeWeightMode_Click(
            PmxVertex.DeformType deform,
            bool bs = false,
            PmxVertex.DeformType bsd = PmxVertex.DeformType.Bdef2)
        {
            return (sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null)
                    {
                        return;
                    }
                    int[] anchors = PmxDraw.GetSelectedAnchorIndices(true);
                    if (anchors == null || anchors.Length == 0)
                    {
                        return;
                    }
                    // The undo step is recorded before checking modes, so it is taken even when no
                    // selected anchor matches.
                    UndoManager.SetUndo(LegacyUndoType.AnchorAdd, -1);

                    // The mirror-sync menu state is read once for the whole click.
                    var mirror = this.MenuItem_MirrorEditSync.Checked;
                    for (int i = 0; i < anchors.Length; i++)
                    {
                        var ax = Pmx.Skeleton.AnchorManager.AnchorList.SafeGet(anchors[i]);
                        if (ax != null)
                        {
                            var flag = false;
                            // With bs set, only anchors whose current mode equals bsd change; e.g.
                            // for B2S an anchor in Bdef2 becomes Sdef while one in Bdef4 stays.
                            if (bs)
                            {
                                if (ax.WeightMode == bsd)
                                {
                                    flag = true;
                                }
                            }
                            else
                            {
                                flag = true;
                            }
                            if (flag)
                            {
                                ax.WeightMode = deform;
                                this.UpdateAnchorLineColor(ax);
                                // With mirror sync checked, the paired anchor gets the same mode
                                // and line color even if it was not selected.
                                if (Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ax) && mirror)
                                {
                                    int am;
                                    var max = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ax, out am);
                                    if (max != null)
                                    {
                                        max.WeightMode = deform;
                                        this.UpdateAnchorLineColor(max);
                                    }
                                }
                            }
                        }
                    }
                    // Anchor drawing and the tree are refreshed once after all changes.
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                    this.UpdateAnchorList();
                }
                catch (Exception)
                {
                }
            };
        }
    }
}
