namespace PmxViewForm
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using SlimDX;
    using PmxEditor;
    using PmxLib;

    /// <summary>スケルトン編集用ウィンドウ。</summary>
    internal partial class PmxSkeletonView : Form
    {
        #region メニュー処理

        /// <summary>アンドゥ処理。</summary>
        /// <param name="buf">アンドゥバッファ。</param>
        private void UndoProc(LegacyUndoBuffer buf)
        {
            try
            {
                switch (buf.Type)
                {
                    case LegacyUndoType.SkeletonInit:
                        if (Pmx.Skeleton != null)
                        {
                            this.UpdateAnchorList();

                            PmxDraw.Option_Anchor.Enable = true;
                            PmxDraw.EnableSelect_Anchor = true;
                            this.UpdateBoneBox();
                        }

                        this.RefferParameter();
                        break;

                    case LegacyUndoType.AnchorSetParam:
                    case LegacyUndoType.AnchorSetParam_Vertex:
                        {
                            Anchor ac = buf.Data as Anchor;
                            if (ac != null)
                            {
                                this.SetCtrl_Anchor(ac);

                                if (m_acToNodeTable != null && m_acToNodeTable.ContainsKey(buf.Index))
                                {
                                    this.UpdateAnchorNodeImage(buf.Index);
                                    this.SetNodeName_AnchorList(m_acToNodeTable[buf.Index], ac, buf.Index);
                                }
                            }
                        }
                        break;

                    case LegacyUndoType.AnchorSetParam_Mirror:
                        {
                            object[] data = buf.Data as object[];
                            if (data == null)
                            {
                                Anchor ac = buf.Data as Anchor;
                                if (ac != null)
                                {
                                    this.SetCtrl_Anchor(ac);

                                    if (m_acToNodeTable != null && m_acToNodeTable.ContainsKey(buf.Index))
                                    {
                                        this.UpdateAnchorNodeImage(buf.Index);
                                        this.SetNodeName_AnchorList(m_acToNodeTable[buf.Index], ac, buf.Index);
                                    }
                                }
                            }
                            else
                            {
                                int ix1 = (int)data[0];
                                int ix2 = (int)data[1];
                                Anchor ac1 = (Anchor)data[2];
                                Anchor ac2 = (Anchor)data[3];

                                if (ac1 != null)
                                {
                                    this.SetCtrl_Anchor(ac1);

                                    if (m_acToNodeTable != null && m_acToNodeTable.ContainsKey(ix1))
                                    {
                                        this.SetNodeName_AnchorList(m_acToNodeTable[ix1], ac1, ix1);
                                    }
                                }

                                if (ac2 != null && m_acToNodeTable != null && m_acToNodeTable.ContainsKey(ix2))
                                {
                                    this.SetNodeName_AnchorList(m_acToNodeTable[ix2], ac2, ix2);
                                }
                            }
                        }
                        break;

                    case LegacyUndoType.AnchorSetParam_Bone:
                        this.UpdateAnchorList();

                        if (m_acToNodeTable.ContainsKey(buf.Index))
                        {
                            tvBoneAnchor.SelectedNode = m_acToNodeTable[buf.Index];
                        }

                        break;

                    case LegacyUndoType.AnchorAdd:
                        this.UpdateAnchorList();
                        break;

                    case LegacyUndoType.AnchorRemove:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        #region[アンドウ・リドゥメニュー]

        /// <summary>「再読込」メニューが選択された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Update_Click(object sender, EventArgs e)
        {
            try
            {
                this.RefferParameter();
                this.UpdateAnchorList();
                this.UpdateBoneBox();
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>「アンドゥ」メニューが選択された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Undo_Click(object sender, EventArgs e)
        {
            try
            {
                if (UndoManager != null)
                {
                    UndoManager.Undo();
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>「リドゥ」メニューが選択された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Redo_Click(object sender, EventArgs e)
        {
            try
            {
                if (UndoManager != null)
                {
                    UndoManager.Redo();
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }
        #endregion


        #region ファイルドロップ

        /// <summary>ドラッグ中</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // ファイルがドラッグされている場合は、ドラッグされたデータを受け入れる
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>ドロップ</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string fpath = ((string[])e.Data.GetData(DataFormats.FileDrop, false))[0];
                string ext = Path.GetExtension(fpath).ToLower();

                if (ext == ".psk")
                {
                    if (Pmx.Skeleton != null && Pmx.Skeleton.AnchorManager.AnchorCount > 0)
                    {
                        if (MessageBox.Show("既存のアンカーは初期化されます.よろしいですか？", "確認",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                        {
                            return;
                        }
                    }

                    LegacyUndoBuffer ubuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.Skeleton, 0, true);
                    if (LoadSkeleton(fpath, false))
                    {
                        m_pksPath = fpath;
                        UndoManager.SetUndo(ubuf);
                    }
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }
        #endregion

        /// <summary>画面が有効になるときに発生する。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Activated(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (!base.Visible)
                {
                    return;
                }

                this.RefferParameter();

                if (m_editFlag) // 編集時のみ
                {
                    this.UpdateAnchorList();
                    this.UpdateBoneBox();
                    m_editFlag = false;
                }
                else
                {
                    if (Pmx.Skeleton != null)
                    {
                        bool upd = false;

                        if (Pmx.Skeleton.AnchorManager.AnchorList.Count > 0 && !pnlBase.Enabled)
                        {
                            upd = true;
                        }
                        else if (m_acToNodeTable.Keys.Count != Pmx.Skeleton.AnchorManager.AnchorList.Count)
                        {
                            upd = true;
                        }

                        if (upd)
                        {
                            this.UpdateAnchorList();
                            this.UpdateBoneBox();
                        }
                    }
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>表示状態が変化したときに発生する。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (!base.Visible)
                {
                    return;
                }

                this.RefferParameter();
                this.UpdateAnchorList();
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>[表示]チェックボックスが変更された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbAnchorVisible_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                PmxDraw.Option_Anchor.Enable = tbAnchorVisible.Checked;
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>[選択]チェックボックスが変更された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbAnchorSelect_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                PmxDraw.EnableSelect_Anchor = tbAnchorSelect.Checked;
                PmxDraw.UpdateDraw();
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>アンカーリストを更新する。</summary>
        private void UpdateAnchorList()
        {
            if (PmxDraw == null || Pmx.Skeleton == null)
            {
                tvBoneAnchor.Nodes.Clear();
                return;
            }

            m_nodeToBoneTable.Clear();
            m_boneToNodeTable.Clear();

            m_rootNode = NodeSelector.CreateBoneTreeNode(Pmx, m_nodeToBoneTable, m_boneToNodeTable); // ルートノードを作成
            tvBoneAnchor.Nodes.Clear();
            tvBoneAnchor.Nodes.Add(m_rootNode);

            foreach (TreeNode child in m_rootNode.Nodes)
            {
                child.ContextMenuStrip = cmBone;
            }

            if (this.MenuItem_ColorIcon.Checked)
            {
                UpdateAnchorNodeImage(-1);
            }

            m_nullNode = new TreeNode("[未参照]");
            m_nullNode.SelectedImageIndex = m_nullNode.ImageIndex = 0;

            if (Pmx.Skeleton != null)
            {
                List<Anchor> anchorList = Pmx.Skeleton.AnchorManager.AnchorList;
                m_nodeToAnchorTable.Clear();
                m_acToNodeTable.Clear();

                this.tvBoneAnchor.BeginUpdate();
                for (int i = 0; i < anchorList.Count; i++)
                {
                    Anchor ac = anchorList[i];
                    TreeNode node = new TreeNode(ac.Name);
                    node.Checked = ac.Enable;
                    SetNodeName_AnchorList(node, ac, i);

                    node.ContextMenuStrip = cmAnchorNode;

                    int bix = ac.Bone;

                    // ボーンに接続されていない
                    if (!Pmx.BoneList.InRange(bix) || !CP.InRange(0, m_rootNode.Nodes.Count - 1, bix))
                    {
                        if (Pmx.Skeleton.AnchorManager.IsChildAnchor(i) && m_acToNodeTable.ContainsKey(ac.ParentAnchor))
                        {
                            m_acToNodeTable[ac.ParentAnchor].Nodes.Add(node);
                        }
                        else
                        {
                            m_nullNode.Nodes.Add(node);
                        }
                    }
                    // ボーンの子になる
                    else
                    {
                        m_rootNode.Nodes[bix].Nodes.Add(node);
                    }

                    m_nodeToAnchorTable.Add(node, i);
                    m_acToNodeTable.Add(i, node);
                }

                this.tvBoneAnchor.EndUpdate();
            }

            // 未参照
            if (m_nullNode.Nodes.Count > 0)
            {
                tvBoneAnchor.Nodes.Add(m_nullNode);
            }

            tvBoneAnchor.ExpandAll();
        }

        /// <summary>ノードの名前を設定する。</summary>
        /// <param name="node"></param>
        /// <param name="ac"></param>
        /// <param name="index"></param>
        private void SetNodeName_AnchorList(TreeNode node, Anchor ac, int index)
        {
            string weight = "";
            switch (ac.WeightMode)
            {
                case PmxVertex.DeformType.BDEF1: weight = "B1"; break;
                case PmxVertex.DeformType.BDEF2: weight = "B2"; break;
                case PmxVertex.DeformType.BDEF4: weight = "B4"; break;
                case PmxVertex.DeformType.SDEF: weight = "SD"; break;
                case PmxVertex.DeformType.QDEF: weight = "QD"; break;
            }

            string guide = "";
            switch (ac.GuideType)
            {
                case AnchorGuideType.Off: guide = "無"; break;
                case AnchorGuideType.Axis: guide = "軸"; break;
                case AnchorGuideType.Distance: guide = "距離"; break;
            }

            string mirror = "";
            if (Pmx.Skeleton.AnchorManager.IsChildAnchor(index))
            {
                mirror = "[C] ";
            }
            else if (ac.IsMirror)
            {
                mirror = "[M] ";
            }

            string ene = "";
            if (!ac.EnableWeight)
            {
                ene = "(ウェイト無効)";
            }

            node.Text = mirror + ac.Name + " [" + weight + "] " + guide + " " + ene;

            if (this.MenuItem_ColorIcon.Checked)
            {
                node.SelectedImageIndex = node.ImageIndex = m_acImageIndex + index;
            }
            else
            {
                node.SelectedImageIndex = node.ImageIndex = m_acImageIndex - 1;
            }
        }

        /// <summary>ウェイトモードからコンボボックスのインデックスを返す。</summary>
        /// <param name="dt"></param>
        /// <returns></returns>
		private static int GetWeightModeIndex(PmxVertex.DeformType dt)
        {
            int ret = -1;
            switch (dt)
            {
                case PmxVertex.DeformType.BDEF1: ret = 0; break;
                case PmxVertex.DeformType.BDEF2: ret = 1; break;
                case PmxVertex.DeformType.BDEF4: ret = 2; break;
                case PmxVertex.DeformType.SDEF: ret = 3; break;
                case PmxVertex.DeformType.QDEF: ret = 4; break;
            }
            return ret;
        }

        /// <summary>現在選択中のアンカーを取得する。</summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        private Anchor GetNodeSelectedAnchor(out int ix)
        {
            ix = -1;

            if (PmxDraw == null || Pmx.Skeleton == null)
            {
                return null;
            }

            TreeNode node = tvBoneAnchor.SelectedNode;
            if (node == null || !m_nodeToAnchorTable.ContainsKey(node))
            {
                return null;
            }

            ix = m_nodeToAnchorTable[node];
            return Pmx.Skeleton.AnchorManager.AnchorList[m_nodeToAnchorTable[node]];
        }

        /// <summary>アンカーパラメータをコントロールに格納する。</summary>
        /// <param name="ac"></param>
        private void SetCtrl_Anchor(Anchor ac)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }

                m_initFlag = true;

                this.chkEditFix.Checked = ac.EditFix;
                this.pictColor.BackColor = ac.Color.ToColor();

                string mirt = "-";
                int mirac;
                Anchor mirAc = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out mirac);
                if (mirAc != null)
                {
                    mirt = (ac.IsMirror ? "← " : "→ ") + mirAc.Name;
                }

                this.lblMirrorAnchor.Text = mirt;

                if (ac.EditFix || ac.IsMirror)
                {
                    this.grpVertex.Enabled = false;
                }
                else
                {
                    this.grpVertex.Enabled = true;
                }

                bool enableBone = !Pmx.Skeleton.AnchorManager.IsChildAnchor(ac);

                this.lblBone.Enabled = enableBone;
                this.cmbBone.Enabled = enableBone;
                this.btnSetBone.Enabled = enableBone;
                this.lblWeightMode.Enabled = enableBone;
                this.cmbWeightMode.Enabled = enableBone;
                this.lblWeightGuide.Enabled = enableBone;
                this.cmbWeightGuide.Enabled = enableBone;
                this.grpMask.Enabled = enableBone;

                this.txtAnchorName.Text = ac.Name;

                bool is4Vertex = false;     // 頂点数4か？
                bool isFixR = false;        // 半径固定か？
                float rad = 0;

                
                string atype = "-";    // アンカー形状
                switch (ac.Shape)
                {
                    case AnchorShape.Box: atype = "箱"; is4Vertex = true; break;
                    case AnchorShape.Sphere: atype = "球"; break;
                    case AnchorShape.Cylinder: atype = "円筒"; break;
                    case AnchorShape.Capsule: atype = "カプセル"; break;
                }

                if (ac is IRAnchor)
                {
                    isFixR = (ac as IRAnchor).FixR;
                    rad = (ac as IRAnchor).R;
                }

                this.lblAnchorType.Text = atype;

                if (CP.InRange(0, this.cmbBone.Items.Count - 1, ac.Bone))
                {
                    this.cmbBone.SelectedIndex = ac.Bone;
                }
                else
                {
                    this.cmbBone.SelectedIndex = -1;
                }

                this.chkEnableWeight.Checked = ac.EnableWeight;
                this.cmbWeightMode.SelectedIndex = GetWeightModeIndex(ac.WeightMode);
                this.cmbWeightGuide.SelectedIndex = (int)ac.GuideType;

                // 頂点インデックス
                int vcount = ac.Position.Length - (isFixR ? 1 : 0);
                cmbVertexIndex.Items.Clear();
                for (int i = 0; i < vcount; i++)
                {
                    cmbVertexIndex.Items.Add((i + 1).ToString());
                }

                cmbVertexIndex.SelectedIndex = -1;

                // 頂点座標
                this.txtVertex_PosX.Text = "-";
                this.txtVertex_PosY.Text = "-";
                this.txtVertex_PosZ.Text = "-";

                // シェイプ
                this.chkFixR.Enabled = !is4Vertex;
                this.lblVertex_R.Enabled = !is4Vertex & isFixR;
                this.txtVertex_R.Enabled = !is4Vertex & isFixR;
                this.chkFixR.Checked = !is4Vertex && !isFixR;
                this.txtVertex_R.Text = rad.ToString();
                this.btnVertex_S3.Enabled = is4Vertex;
                this.btnVertex_S4.Enabled = is4Vertex;
                this.btnVertex_S5.Enabled = is4Vertex;
                this.btnVertex_S6.Enabled = is4Vertex;
                this.btnVertex_S2.Enabled = !isFixR;

                // マスク
                this.txtMaskMaterial.Text = ac.MaskMaterialList.Count > 0 ? CE.NumToSeparateText(ac.MaskMaterialList) : "";
                this.txtMaskVertex.Text = ac.MaskVertexList.Count > 0 ? CE.NumToSeparateText(ac.MaskVertexList) : "";
                this.txtExceptMaterial.Text = ac.ExceptMaterialList.Count > 0 ? CE.NumToSeparateText(ac.ExceptMaterialList) : "";
                this.txtExceptVertex.Text = ac.ExceptVertexList.Count > 0 ? CE.NumToSeparateText(ac.ExceptVertexList) : "";
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>TreeView のアンカー選択時</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvBoneAnchor_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node != null && m_nodeToAnchorTable.ContainsKey(e.Node))
                {
                    pnlCtrl.Enabled = true;

                    int ix = m_nodeToAnchorTable[e.Node];
                    Anchor ac = Pmx.Skeleton.AnchorManager.AnchorList[ix];
                    this.SetCtrl_Anchor(ac);

                    // ビュー上で選択
                    if (m_anchorToViewSelect)
                    {
                        int cnt = ac.Position.Length;

                        if (ac is IRAnchor && (ac as IRAnchor).FixR)
                        {
                            cnt--;
                        }

                        PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex,
                            WeightAnchorManager.ToAnchorVertexIndices(ix, cnt), true);
                    }

                    // 連動
                    if(Pmx.Skeleton.AnchorManager.IsChildAnchor(ac))
                    {
                        Anchor pac = Pmx.Skeleton.AnchorManager.AnchorList.SafeGet(ac.ParentAnchor);
                        if(pac != null)
                        {
                            ac = pac;
                        }
                    }

                    if (MenuItem_SyncSelectBone.Checked && Pmx.BoneList.InRange(ac.Bone))
                    {
                        PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Bone, ac.Bone, true);
                    }

                    if (MenuItem_SyncSelectVertex.Checked)
                    {
                        WeightAnchorManager.VertexAnchorData[] vad =
                            Pmx.Skeleton.AnchorManager.CreateVertexAnchorData(Pmx, new int[] { ix }, true);

                        if (vad.Length == 0)
                        {
                            PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, -1, true);
                        }
                        else
                        {
                            int[] indices = new int[vad.Length];
                            for (int i = 0; i < vad.Length; i++)
                            {
                                indices[i] = vad[i].Index;
                            }

                            PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, indices, true);
                        }
                    }

                    // マスク選択と連動
                    if (MenuItem_AutoMaskSelect.Checked)
                    {
                        PmxViewSelector vs = this.ParentView.SelectView;

                        // 材質マスクの適用
                        if (ac.MaskMaterialList.Count > 0 || ac.ExceptMaterialList.Count > 0)
                        {
                            if (vs.ShowState != PmxViewSelector.VertexShowType.Material)
                            {
                                vs.ShowState = PmxViewSelector.VertexShowType.Material;
                            }

                            vs.EnableSelectParts = true;

                            Dictionary<int, int> mskTbl = null;
                            if (ac.MaskMaterialList.Count > 0)
                            {
                                mskTbl = ac.MaskMaterialList.ListToTable();
                            }
                            else
                            {
                                mskTbl = new Dictionary<int,int>(Pmx.MaterialList.Count);
                                for (int i = 0; i < Pmx.MaterialList.Count; i++)
                                {
                                    mskTbl.Add(i, 0);
                                }
                            }

                            foreach (int i in ac.ExceptMaterialList)
                            {
                                if (mskTbl.ContainsKey(i))
                                {
                                    mskTbl.Remove(i);
                                }
                            }

                            vs.SetShowState(PmxViewSelector.VertexShowType.Material, mskTbl.Keys.ToArray(), true);
                        }
                        else
                        {
                            if (vs.ShowState == PmxViewSelector.VertexShowType.Material && vs.EnableSelectParts)
                            {
                                int[] selIx = Enumerable.Range(0, Pmx.MaterialList.Count).ToArray();
                                vs.SetShowState(PmxViewSelector.VertexShowType.Material, selIx, true);
                            }
                        }

                        // 頂点マスクの適用
                        if (ac.MaskVertexList.Count > 0 || ac.ExceptVertexList.Count > 0)
                        {
                            Dictionary<int, int> mskTbl = null;
                            if (ac.MaskVertexList.Count > 0)
                            {
                                mskTbl = ac.MaskVertexList.ListToTable();
                            }
                            else
                            {
                                mskTbl = new Dictionary<int, int>(Pmx.VertexList.Count);
                                for (int i = 0; i < Pmx.VertexList.Count; i++)
                                {
                                    mskTbl.Add(i, 0);
                                }
                            }

                            foreach (int i in ac.ExceptVertexList)
                            {
                                if (mskTbl.ContainsKey(i))
                                {
                                    mskTbl.Remove(i);
                                }
                            }

                            PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, mskTbl.Keys.ToArray(), true);
                        }
                        else
                        {
                            PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, -1, true);
                        }
                    }

                    PmxDraw.UpdateDraw();

                    if (PmxDraw.EnableHandleEdit)
                    {
                        PmxDraw.ShowHandle(true);
                    }
                }
                else if (e.Node != null && m_nodeToBoneTable.ContainsKey(e.Node))
                {
                    pnlCtrl.Enabled = false;
                    pictColor.BackColor = SystemColors.Control;

                    if (MenuItem_SyncSelectBone.Checked)
                    {
                        PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Bone, m_nodeToBoneTable[e.Node], true);
                        PmxDraw.UpdateDraw();

                        if (PmxDraw.EnableHandleEdit)
                        {
                            PmxDraw.ShowHandle(true);
                        }
                    }
                }
                else
                {
                    pnlCtrl.Enabled = false;
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>頂点インデックスが変更された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbVertexIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }

                int vert = cmbVertexIndex.SelectedIndex;
                if (vert < 0)
                {
                    return;
                }

                int ix;
                Anchor ac = this.GetNodeSelectedAnchor(out ix);
                if (ac == null)
                {
                    return;
                }

                if (ac.Position.InRange(vert))
                {
                    txtVertex_PosX.Text = ac.Position[vert].X.ToString();
                    txtVertex_PosY.Text = ac.Position[vert].Y.ToString();
                    txtVertex_PosZ.Text = ac.Position[vert].Z.ToString();
                }

                PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.AnchorVertex,
                    WeightAnchorManager.ToAnchorVertexIndex(ix, vert), true);
                PmxDraw.UpdateDraw();

                if (PmxDraw.EnableHandleEdit)
                {
                    PmxDraw.ShowHandle(false);
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>アンカーのツリーノードが選択チェック変更された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvBoneAnchor_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }

                int refreshFlag = 0;
                foreach (TreeNode node in m_nodeToAnchorTable.Keys)
                {
                    int ix = m_nodeToAnchorTable[node];
                    Anchor ac = Pmx.Skeleton.AnchorManager.AnchorList[ix];
                    if (ac.Enable != node.Checked)
                    {
                        refreshFlag++;
                    }

                    ac.Enable = node.Checked;
                }

                if (refreshFlag > 0)
                {
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        #endregion

        #region[アンカー編集]

        /// <summary>アンカー編集中チェックボックスが変更された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkEditFix_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }

                int ix;
                Anchor ac = this.GetNodeSelectedAnchor(out ix);
                if (ac == null)
                {
                    return;
                }

                if (ac.EditFix == chkEditFix.Checked)
                {
                    return;
                }

                bool isMirror = Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ac);

                if (isMirror)
                {
                    UndoManager.SetUndo(LegacyUndoType.AnchorSetParam_Mirror, ix);
                }
                else
                {
                    UndoManager.SetUndo(LegacyUndoType.AnchorSetParam, ix);
                }

                ac.EditFix = chkEditFix.Checked;
                if (isMirror)
                {
                    int mix;
                    Anchor mac = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out mix);
                    if (mac != null)
                    {
                        mac.EditFix = ac.EditFix;
                    }
                }

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                if (m_acToNodeTable.ContainsKey(ix))
                {
                    this.tvBoneAnchor.SelectedNode = null;
                    this.tvBoneAnchor.SelectedNode = this.m_acToNodeTable[ix];
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>ピクチャボックスがクリックされた。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_pictColor_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }

                int ix;
                Anchor ac = this.GetNodeSelectedAnchor(out ix);
                if (ac == null)
                {
                    return;
                }

                LegacyUndoBuffer ubuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.AnchorSetParam, ix, true);

                Color c = ac.Color.ToColor();
                ColorDlg.Color = c;
                ColorDlg.FullOpen = true;                

                if (ColorDlg.ShowDialog(this) == DialogResult.OK)
                {
                    ac.Color = new Color4(ColorDlg.Color);

                    UndoManager.SetUndo(ubuf);
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                    this.UpdateAnchorNodeImage(ix);

                    tvBoneAnchor.SelectedNode = null;
                    tvBoneAnchor.SelectedNode = m_acToNodeTable[ix];
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>アンカーラインの色を更新する。</summary>
        /// <param name="ac"></param>
        private void UpdateAnchorLineColor(Anchor ac)
        {
            switch (ac.WeightMode)
            {
                case PmxVertex.DeformType.BDEF1:
                    ac.LineColor = new Color4(PmxDraw.Option_Anchor.LineColor_BDEF1);
                    break;
                case PmxVertex.DeformType.BDEF2:
                    ac.LineColor = new Color4(PmxDraw.Option_Anchor.LineColor_BDEF2);
                    break;
                case PmxVertex.DeformType.BDEF4:
                    ac.LineColor = new Color4(PmxDraw.Option_Anchor.LineColor_BDEF4);
                    break;
                case PmxVertex.DeformType.SDEF:
                    ac.LineColor = new Color4(PmxDraw.Option_Anchor.LineColor_SDEF);
                    break;
            }
        }

        /// <summary>ウェイト有効チェックが変更された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkEnableWeight_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }

                if (cmbWeightMode.SelectedIndex < 0)
                {
                    return;
                }

                int ix;
                Anchor ac = this.GetNodeSelectedAnchor(out ix);
                if (ac == null)
                {
                    return;
                }

                UndoManager.SetUndo(LegacyUndoType.AnchorSetParam, ix);
                ac.EnableWeight = chkEnableWeight.Checked;

                TreeNode node = tvBoneAnchor.SelectedNode;
                if (node != null)
                {
                    SetNodeName_AnchorList(node, ac, ix);
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>ウェイトモードが変更された。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbWeightMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }

                if (cmbWeightMode.SelectedIndex < 0)
                {
                    return;
                }

                int ix;
                Anchor ac = this.GetNodeSelectedAnchor(out ix);
                if (ac == null)
                {
                    return;
                }

                bool isMirrorEdit = Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ac) && MenuItem_MirrorEditSync.Checked;

                LegacyUndoBuffer ubuf = null;
                if (isMirrorEdit)
                {
                    ubuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.AnchorSetParam_Mirror, ix, true);
                }
                else
                {
                    ubuf = UndoManager.ConvertUndoBuffer(LegacyUndoType.AnchorSetParam, ix, true);
                }

                PmxVertex.DeformType dt = (PmxVertex.DeformType)cmbWeightMode.SelectedIndex;
                if (ac.WeightMode != dt)
                {
                    UndoManager.SetUndo(ubuf);
                    ac.WeightMode = dt;

                    int mix;
                    Anchor mac = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out mix);
                    if (isMirrorEdit)
                    {
                        mac.WeightMode = dt;
                    }

                    UpdateAnchorLineColor(ac);
                    if (isMirrorEdit)
                    {
                        mac.LineColor = ac.LineColor;
                    }

                    TreeNode node = tvBoneAnchor.SelectedNode;
                    if (node != null)
                    {
                        SetNodeName_AnchorList(node, ac, ix);

                        if (isMirrorEdit && m_acToNodeTable.ContainsKey(mix))
                        {
                            TreeNode mnd = m_acToNodeTable[mix];
                            SetNodeName_AnchorList(mnd, mac, mix);
                        }
                    }

                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }

        /// <summary>「ボーン設定」ボタンがクリックされた。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetBone_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag)
                {
                    return;
                }

                if (PmxDraw == null || Pmx.Skeleton == null)
                {
                    return;
                }

                int ix;
                Anchor ac = this.GetNodeSelectedAnchor(out ix);
                if (ac == null)
                {
                    return;
                }

                int bix = this.cmbBone.SelectedIndex;
                if (!Pmx.BoneList.InRange(bix))
                {
                    return;
                }

                if (ac.Bone == bix)
                {
                    return;
                }

                UndoManager.SetUndo(LegacyUndoType.AnchorSetParam_Bone, ix);
                ac.Bone = bix;

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                UpdateAnchorList();
                if (m_acToNodeTable.ContainsKey(ix))
                {
                    tvBoneAnchor.SelectedNode = m_acToNodeTable[ix];
                }
            }
            catch (Exception)
            {
#if DEBUG
                throw;
#endif
            }
        }
        #endregion // アンカー編集
    }
}
