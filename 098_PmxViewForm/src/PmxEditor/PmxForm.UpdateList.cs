/*
 * Fills the editor form's controls from the loaded PMX model and wires list selection to the
 * detail panels and the 3D view. The UpdateList_* methods rebuild each list box from a model list
 * through PmxListFormat formatters, and most of them share UpdateList_BaseData. The SetCtrl_*
 * methods copy one element's fields into text boxes and labels. SetEvent_ListSelect attaches
 * handlers built by ListSelected, which share one path: read the model list, validate the selected
 * index, fill the detail controls, then push the selection to PmxView.PmxDraw and redraw. While
 * controls are being filled programmatically, m_initFlag is true, and a finally block clears it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX.Direct3D9;

using PmxLib;
using PmxViewForm;
using PEPlugin;
using PEPlugin.SDX;


using Label = System.Windows.Forms.Label;
using ListBox = System.Windows.Forms.ListBox;
using Panel = System.Windows.Forms.Panel;
using Task = System.Threading.Tasks.Task;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace PmxEditor
{
    internal partial class PmxForm : Form,
        PEPlugin.Pmx.IPXPmxConnector,
        PEPlugin.Pmd.IPEPmdConnector,
        PEPlugin.Form.IPEFormConnector
    {
        #region リスト初期化
        /// <summary>
        /// Rebuilds every header field, info field and list from m_pmx, for example after a model
        /// has been loaded or replaced.
        /// </summary>
        private void UpdateList_All()
        {
            // Each parallel lambda only posts its method to the form's message loop through
            // BeginInvoke, so the control work itself runs later on the UI thread. The order in
            // which the eleven delegates are posted is not fixed, so no refresh method here should
            // rely on another having run first.
            Parallel.Invoke(
                 () => { this.BeginInvoke((System.Action)SetCtrl_Header); } ,
                 () => { this.BeginInvoke((System.Action)SetCtrl_ModelInfo); } ,
                 () => { this.BeginInvoke((System.Action)UpdateList_Vertex); } ,
                 () => { this.BeginInvoke((System.Action)UpdateList_Face); },
                 () => { this.BeginInvoke((System.Action)UpdateList_Material); },
                 () => { this.BeginInvoke((System.Action)UpdateList_Bone); },
                 () => { this.BeginInvoke((System.Action)UpdateList_Morph); },
                 () => { this.BeginInvoke((System.Action)UpdateList_Node); },
                 () => { this.BeginInvoke((System.Action)UpdateList_Body); },
                 () => { this.BeginInvoke((System.Action)UpdateList_Joint); },
                 () => { this.BeginInvoke((System.Action)UpdateList_SoftBody); });
        }
        /// <summary>
        /// 「ヘッダ」のコントロールを初期化
        /// </summary>
        private void SetCtrl_Header()
        { SetCtrl_Header(m_pmx.Header); }
        /// <summary>
        /// Shows the PMX version, text encoding and additional-UV count from the header in the
        /// header controls.
        /// </summary>
        private void SetCtrl_Header(PmxHeader header)
        {
            try
            {
                // The flag stays raised while the combo boxes are set, and the finally block
                // lowers it even when an exception is swallowed.
                m_initFlag = true;
                // The "#0.00" format always shows two decimals, so a version of 2.1 displays as
                // "2.10". This label reads m_pmx.Header, while the fields below come from the
                // header argument.
                lblInfo_PmxVer.Text = m_pmx.Header.Ver.ToString("#0.00");
                // The combo box indices follow a fixed order: UTF-16 is item 0 and UTF-8 is item
                // 1. Any other encoding sets the index to -1, which clears the selection.
                if (header.ElementFormat.StringEnc == PmxElementFormat.StringEncType.utf16)
                    cmbInfo_TextEnc.SelectedIndex = 0;
                else if (header.ElementFormat.StringEnc == PmxElementFormat.StringEncType.utf8)
                    cmbInfo_TextEnc.SelectedIndex = 1;
                else
                    cmbInfo_TextEnc.SelectedIndex = -1;

                // The UVA count is used directly as the combo box index, so a count of 2 selects
                // the third item. A count below zero or past the last item clears the selection.
                int ix = header.ElementFormat.UVACount;
                if (0 <= ix && ix < cmbInfo_UVA_Count.Items.Count)
                    cmbInfo_UVA_Count.SelectedIndex = ix;
                else
                    cmbInfo_UVA_Count.SelectedIndex = -1;
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }

        }

        /// <summary>
        /// 「モデル情報」のコントロールを初期化
        /// </summary>
        private void SetCtrl_ModelInfo()
        {
            SetCtrl_ModelInfo(m_pmx.ModelInfo);
        }
        /// <summary>
        /// The jeModelInfo switch decides whether the Japanese or the English name and comment are
        /// shown. Both fields always come from the same language.
        /// </summary>
        private void SetCtrl_ModelInfo(PmxModelInfo info)
        {
            try
            {
                m_initFlag = true;

                bool jp = jeModelInfo.IsJP;
                txtInfo_ModelName.Text = jp ? info.ModelName : info.ModelNameE;
                txtInfo_Comment.Text = jp ? info.Comment : info.CommentE;

            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// 「頂点」リストボックスのアイテムを初期化
        /// </summary>
        private void UpdateList_Vertex()
        {
            try
            {
                m_initFlag = true;
                // The count label is set before the list is cleared, so it already shows the new
                // total if adding items fails partway through.
                int count = m_pmx.VertexList.Count;
                lblVertex_Count.Text = count.ToString();

                // Items are added one at a time without BeginUpdate, unlike in
                // UpdateList_BaseData.
                lstVertex.Items.Clear();
                for (int i = 0; i < count; i++)
                {
                    lstVertex.Items.Add(PmxListFormat.Vertex(m_pmx.VertexList[i], i));
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// 「面」リストボックスのアイテムを初期化
        /// </summary>
        private void UpdateList_Face()
        {
            try
            {
                m_initFlag = true;

                // FaceList is a flat list of vertex indices with three entries per triangle.
                // Integer division drops any trailing entries, so 10 entries give 3 faces and
                // entry 9 is never listed.
                int count = m_pmx.FaceList.Count / 3;
                lblFace_Count.Text = count.ToString();

                lstFace.Items.Clear();
                for (int i = 0; i < count; i++)
                {
                    // Triangle i occupies entries 3i to 3i+2. For example, face 2 reads entries 6,
                    // 7 and 8.
                    int cur = i * 3;
                    lstFace.Items.Add(
                        PmxListFormat.Face(
                            m_pmx.FaceList[cur], 
                            m_pmx.FaceList[cur + 1], 
                            m_pmx.FaceList[cur + 2], 
                            i));
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// 「モーフ項目」リストボックスのアイテムを初期化
        /// </summary>
        private void UpdateList_MorphOffset(PmxMorph m, bool sel = false)
        {
            // Lists the offsets of morph m using the formatter that matches its kind. When sel is
            // true, the first offset is selected afterwards.
            try
            {
                m_initFlag = true;

                int count = m.OffsetList.Count;
                lblMorphOffset_Count.Text = count.ToString();

                lstMorphOffset.Items.Clear();
                // Each kind passes the model list that its offsets are shown against. Bone offsets
                // get BoneList, impulse offsets get BodyList, material offsets get MaterialList,
                // and group and flip offsets both get MorphList. A kind not named here leaves the
                // list empty while the count label still shows OffsetList.Count.
                switch (m.Kind)
                {
                    case PmxMorph.OffsetKind.Vertex:
                        for (int i = 0; i < count; i++)
                            lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Vertex(m.OffsetList[i], i));
                        break;
                    case PmxMorph.OffsetKind.Bone:
                        for (int i = 0; i < count; i++)
                            lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Bone(m.OffsetList[i], m_pmx.BoneList, i));
                        break;
                    case PmxMorph.OffsetKind.Impulse:
                        for (int i = 0; i < count; i++)
                            lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Impulse(m.OffsetList[i], m_pmx.BodyList, i));
                        break;
                    case PmxMorph.OffsetKind.Material:
                        for (int i = 0; i < count; i++)
                            lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Material(m.OffsetList[i], m_pmx.MaterialList, i));
                        break;
                    case PmxMorph.OffsetKind.Group:
                    case PmxMorph.OffsetKind.Flip:
                        for (int i = 0; i < count; i++)
                            lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_Group(m.OffsetList[i], m_pmx.MorphList, i));
                        break;
                    case PmxMorph.OffsetKind.UV:
                        for (int i = 0; i < count; i++)
                            lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_UV(m.OffsetList[i], i));
                        break;
                    case PmxMorph.OffsetKind.UVA1:
                    case PmxMorph.OffsetKind.UVA2:
                    case PmxMorph.OffsetKind.UVA3:
                    case PmxMorph.OffsetKind.UVA4:
                        for (int i = 0; i < count; i++)
                            lstMorphOffset.Items.Add(PmxListFormat.MorphOffset_UVA(m.OffsetList[i], i));
                        break;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
                // The first item is selected only after m_initFlag has been cleared, so the
                // selection change it raises is handled like a user selection. Its own try block
                // keeps a failure in that handler from escaping the finally.
                if (sel && lstMorphOffset.Items.Count > 0)
                {
                    try
                    {
                        lstMorphOffset.SelectedIndex = 0;
                    }
                    catch (Exception ex)
                    { }
                }
            }
        }
        /// <summary>
        /// Shared refresh for one model list. It sets the optional count label, clears the list
        /// box, and adds one string per element, built by format from the element and its index.
        /// The IK link and anchor-body lists pass a null label.
        /// </summary>
        private void UpdateList_BaseData<T>(List<T> list, ListBox lst_ctrl, Label lbl_count, Func<T, int, string> format)
        {
            try
            {
                m_initFlag = true;
                int count = list.Count;
                if (lbl_count != null)
                    lbl_count.Text = count.ToString();

                // The list is cleared before BeginUpdate, so the empty list may repaint once
                // before the new items arrive.
                lst_ctrl.Items.Clear();

                // BeginUpdate suspends repainting while items are added. The EndUpdate in finally
                // resumes it even when formatting throws, and the items added up to that point
                // stay in the list.
                lst_ctrl.BeginUpdate();
                for (int i = 0; i < count; i++)
                    lst_ctrl.Items.Add(format(list[i], i));
            }
            catch (Exception)
            {
            }
            finally
            {
                lst_ctrl.EndUpdate();
                m_initFlag = false;
            }
        }
        private void UpdateList_Material()
        {
            UpdateList_BaseData(Pmx.MaterialList, lstMaterial, lblMaterial_Count,
                (PmxMaterial m, int ix) => PmxListFormat.NXName(m, ix));
        }

        private void UpdateList_Bone()
        {
            // Bone colors are recalculated before the list is rebuilt, and only while
            // m_boneColorIcon is set.
            if (m_boneColorIcon)
                BoneColorManagerS.Class.UpdateColor(Pmx, true);

            UpdateList_BaseData(Pmx.BoneList, lstBone, lblBone_Count,
                (PmxBone b, int ix) => PmxListFormat.NXName(b, ix));

            // The bone combo boxes for display nodes are refreshed after the list, from the same
            // BoneList.
            UpdateCtrl_cmbNodeBone();
        }
        private void UpdateList_IKLink(PmxBone b)
        {
            // Each IK link is formatted together with the model's bone list. The list has no count
            // label.
            UpdateList_BaseData(b.IK.LinkList, lstIKLink, null,
                (PmxIK.IKLink link, int ix) => PmxListFormat.IKLink(link, Pmx.BoneList, ix));
        }

        private void UpdateList_Morph()
        {
            UpdateList_BaseData(Pmx.MorphList, lstMorph, lblMorph_Count,
                (PmxMorph m, int ix) => PmxListFormat.Morph(m, ix));
            
            // As with bones, the morph combo boxes for display nodes are refreshed after the list
            // has been rebuilt.
            UpdateCtrl_cmbNodeMorph();
        }
        private void UpdateList_Node()
        {
            UpdateList_BaseData(Pmx.NodeList, lstNode, lblNode_Count,
                (PmxNode n, int ix) => PmxListFormat.Node(n, ix));
        }
        private void UpdateList_NodeElement(PmxNode n)
        {
            // Node elements are formatted with both the bone list and the morph list.
            UpdateList_BaseData(n.ElementList, lstNodeElement, lblNodeElement_Count,
                (PmxNode.NodeElement el, int ix) => PmxListFormat.NodeElement(el, Pmx.BoneList, Pmx.MorphList, ix));
        }

        private void UpdateList_Body()
        {
            UpdateList_BaseData(Pmx.BodyList, lstBody, lblBody_Count,
                (PmxBody b, int ix) => PmxListFormat.Body(b, Pmx.BoneList, ix));
        }

        private void UpdateList_Joint()
        {
            UpdateList_BaseData(Pmx.JointList, lstJoint, lblJoint_Count,
                (PmxJoint j, int ix) => PmxListFormat.Joint(j, Pmx.BodyList, ix));
        }

        private void UpdateList_SoftBody()
        {
            UpdateList_BaseData(Pmx.SoftBodyList, lstSoftBody, lblSoftBody_Count,
                (PmxSoftBody s, int ix) => PmxListFormat.SoftBody(s, Pmx.MaterialList, ix));
        }
        private void UpdateList_SoftBody_AnchorBody(PmxSoftBody sbody)
        {
            UpdateList_BaseData(sbody.BodyAnchorList, lstSoftBody_AnchorBody, null,
                (PmxSoftBody.BodyAnchor ac, int ix) => PmxListFormat.SoftBody_AnchorBody(ac, Pmx.BodyList, ix));
        }
        #endregion

        private void SetEvent_ListSelect()
        {
            // viewProc builds a view-selection action for one object type. The optional ixProc
            // converts list indices before they are passed to PmxDraw.SetSelectedIndices. For
            // example, faces use ToPmdFaceIndices, while other types pass null and send the
            // indices unchanged.
            Func<PmxViewForm.PMXDraw.SelectObjectType, Func<int[], int[]>, Action<int[]>> viewProc
                = (objType, ixProc) =>
                {
                    return (ix) =>
                    {
                        try
                        {
                            // m_listUpdateFlag is false while the view selection is being set, and
                            // the finally block restores it even when SetSelectedIndices throws.
                            m_listUpdateFlag = false;

                            if (ixProc != null)
                                ix = ixProc(ix);

                            PmxView.PmxDraw.SetSelectedIndices(objType, ix, true);
                        }
                        finally
                        {
                            m_listUpdateFlag = true;
                        }
                    };
                };

            //「頂点」
            lstVertex.SelectionChanged +=
                this.ListSelected(
                  lstVertex, txtVertex_Jump,
                  () => m_pmx.VertexList,
                  SetCtrl_Vertex,
                  viewProc(PmxViewForm.PMXDraw.SelectObjectType.Vertex, null));

            //「面」
            lstFace.SelectionChanged +=
                this.ListSelected(
                  lstFace, txtFace_Jump,
                  () => m_pmx.FaceList,
                  SetCtrl_Face,
                  viewProc(PmxViewForm.PMXDraw.SelectObjectType.Face, ToPmdFaceIndices));

            //「材質」
            lstMaterial.SelectedIndexChanged +=
                this.ListSelected(
                lstMaterial, txtMaterial_Jump,
                () => m_pmx.MaterialList,
                SetCtrl_Material);

            //「ボーン」
            lstBone.SelectedIndexChanged +=
                this.ListSelected(
                  lstBone, txtBone_Jump,
                  () =>
                  {
                      // Part of listProc, so it runs on every selection change. It enables the IK
                      // link panel only when exactly one bone is selected.
                      pnlIKLink.Enabled = (lstBone.SelectedItems.Count == 1);
                      return m_pmx.BoneList;
                  },
                  SetCtrl_Bone,
                  viewProc(PmxViewForm.PMXDraw.SelectObjectType.Bone, null));

            //「IKリンク」
            lstIKLink.SelectedIndexChanged +=
                this.ListSelected(
                  lstIKLink, null,
                  () =>
                  {
                      // The IK link list depends on the bone selection. If no valid bone is
                      // selected, null is returned and the handler stops before touching any
                      // control.
                      if (!PmxLib.CP.InRange(m_pmx.BoneList, lstBone.SelectedIndex))
                          return null;
                      return m_pmx.BoneList[lstBone.SelectedIndex].IK.LinkList;
                  },
                  SetCtrl_IKLink);

            //モーフ
            lstMorph.SelectedIndexChanged +=
                this.ListSelected(
                  lstMorph, txtMorph_Jump,
                  () =>
                  {
                      // The morph index and offset controls are enabled only for a single
                      // selection, the same way the IK panel is for bones.
                      bool flag = lstMorph.SelectedItems.Count == 1;
                      pnlMorph_Index.Enabled = flag;
                      grpMorph_Offset.Enabled = flag;
                      return m_pmx.MorphList;
                  },
                  SetCtrl_Morph);

            // This second handler, attached after the ListSelected one, passes the selected morph
            // to the morph edit view. Unlike ListSelected, it does not check m_listEventSkip, and
            // it swallows any exception, including one caused by a null PmxView.
            lstMorph.SelectedIndexChanged += (sender1, e1) =>
                {
                    try
                    {
                        int ix = lstMorph.SelectedIndex;
                        // With no selection, SelectedIndex is -1, and the edit view keeps its
                        // previous morph.
                        if (ix < 0)
                            return;

                        PmxView.MorphEditView.SelectedMorphIndex = ix;
                    }catch(Exception ex)
                    {}
                };

            //モーフ項目
            lstMorphOffset.SelectionChanged +=
                   this.ListSelected(
                        lstMorphOffset, txtMorphOffset_Jump,
                        () =>
                        {
                            // Offsets belong to the selected morph, so if no valid morph index is
                            // selected, the handler returns without doing anything.
                            if (!PmxLib.CP.InRange(m_pmx.MorphList, lstMorph.SelectedIndex))
                                return null;
                            return m_pmx.MorphList[lstMorph.SelectedIndex].OffsetList;
                        },
                        (PmxBaseMorph m, int ix) => SetCtrl_MorphOffset(m, ix));

            //表示
            lstNode.SelectedIndexChanged +=
                this.ListSelected(
                    lstNode, txtNode_Jump,
                    () => m_pmx.NodeList,
                    SetCtrl_Node);

            // The proc is null here, so selecting a node element only updates the jump text box
            // and shows no detail panel.
            lstNodeElement.SelectedIndexChanged +=
                this.ListSelected(
                   lstNodeElement, txtNodeElement_Jump,
                   () =>
                   {
                       if (!PmxLib.CP.InRange(m_pmx.NodeList, lstNode.SelectedIndex))
                           return null;
                       return m_pmx.NodeList[lstNode.SelectedIndex].ElementList;
                   },
                   null);

            //剛体
            lstBody.SelectedIndexChanged +=
                this.ListSelected(
                    lstBody, txtBody_Jump,
                    () => m_pmx.BodyList,
                    SetCtrl_Body,
                    viewProc(PmxViewForm.PMXDraw.SelectObjectType.Body, null));

            //ジョイント
            lstJoint.SelectedIndexChanged +=
                this.ListSelected(
                    lstJoint, txtJoint_Jump,
                    () => m_pmx.JointList,
                    SetCtrl_Joint,
                    viewProc(PmxViewForm.PMXDraw.SelectObjectType.Joint, null));


            //ソフトボディ
            lstSoftBody.SelectedIndexChanged +=
                this.ListSelected(
                  lstSoftBody, txtSoftBody_Jump,
                  () => m_pmx.SoftBodyList,
                  SetCtrl_SoftBody);
            //結合剛体のリスト
            lstSoftBody_AnchorBody.SelectedIndexChanged +=
                this.ListSelected(
                    lstSoftBody_AnchorBody, null,
                    () =>
                    {
                        // Anchor bodies come from the selected soft body, and an invalid soft body
                        // index stops the handler.
                        if (!PmxLib.CP.InRange(m_pmx.SoftBodyList, lstSoftBody.SelectedIndex))
                            return null;
                        return m_pmx.SoftBodyList[lstSoftBody.SelectedIndex].BodyAnchorList;
                    },
                    SetCtrl_SoftBody_AchorBody);

        }

        /// <summary>
        /// Builds a handler for WPF list boxes (SelectionChanged). The WinForms overload below
        /// follows the same steps and differs only in how it reads multiple selections.
        /// </summary>
        private SelectionChangedEventHandler ListSelected<T>(System.Windows.Controls.ListBox lstCtrl, System.Windows.Forms.TextBox txtIndex, Func<List<T>> listProc, Action<T, int> proc, Action<int[]> viewSelect = null)
        {
            return (sender, e) =>
            {

                try
                {
                    // While m_listEventSkip is set, selection changes are ignored completely: no
                    // detail controls are filled and the view is not updated.
                    if (m_listEventSkip)
                        return;

                    List<T> list = listProc();
                    if (list == null)
                        return;

                    // SelectedIndex is -1 when nothing is selected, and InRange rejects it. An
                    // index past the end of the model list is rejected as well.
                    int ix = lstCtrl.SelectedIndex;
                    if (!CP.InRange(list, ix))
                        return;

                    // The jump box shows the index only for a single selection. For several
                    // selected items it shows "-".
                    if (txtIndex != null)
                        txtIndex.Text = lstCtrl.SelectedItems.Count == 1 ? ix.ToString() : "-";

                    // Only the element at SelectedIndex is passed to proc, even when more items
                    // are selected.
                    T itm = list[ix];
                    if (proc != null)
                        proc(itm, ix);
                    // The 3D view is updated only while m_viewUpdateFlag is set, a view action was
                    // supplied and PmxView exists. Material, morph, node and soft body lists
                    // supply no view action.
                    if (m_viewUpdateFlag && viewSelect != null && PmxView != null)
                    {
                        if (lstCtrl.SelectedItems.Count == 1)
                            viewSelect(new int[] { lstCtrl.SelectedIndex });
                        else
                        {
                            // With several items selected, the indices are collected by
                            // GetSelectedIndices and passed to the view together.
                            int[] selInds = GetSelectedIndices(lstCtrl, true);
                            viewSelect(selInds);
                        }

                        PmxView.PmxDraw.UpdateDraw();
                    }
                }
                catch (Exception)
                {
                    return;
                }
            };
        }

        private EventHandler ListSelected<T>(ListBox lstCtrl, System.Windows.Forms.TextBox txtIndex, Func<List<T>> listProc, Action<T, int> proc, Action<int[]> viewSelect = null)
        {
            return (sender, e) =>
            {

                try
                {
                    if (m_listEventSkip)
                        return;

                    List<T> list = listProc();
                    if (list == null)
                        return;

                    int ix = lstCtrl.SelectedIndex;
                    if (!CP.InRange(list, ix))
                        return;

                    if (txtIndex != null)
                        txtIndex.Text = lstCtrl.SelectedItems.Count == 1 ? ix.ToString() : "-";

                    T itm = list[ix];
                    if (proc != null)
                        proc(itm, ix);
                    if (m_viewUpdateFlag && viewSelect != null && PmxView != null)
                    {
                        // With a single selection, the index array holds just SelectedIndex.
                        // Otherwise, all selected indices are copied into a new array.
                        if (lstCtrl.SelectedIndices.Count == 1)
                            viewSelect(new int[] { lstCtrl.SelectedIndex });
                        else
                        {
                            int[] selInds = new int[lstCtrl.SelectedIndices.Count];
                            lstCtrl.SelectedIndices.CopyTo(selInds, 0);
                            viewSelect(selInds);
                        }

                        PmxView.PmxDraw.UpdateDraw();
                    }
                }
                catch (Exception)
                {
                    return;
                }

            };
        }
        #region 「リストボックス」の選択変更イベント

        /// <summary>
        /// 「頂点」リストボックスの選択変更
        /// </summary>
        private void SetCtrl_Vertex(PmxVertex v, int ix)
        {
            try
            {
                m_initFlag = true;
                txtVertex_PosX.Text = v.Position.X.ToString();
                txtVertex_PosY.Text = v.Position.Y.ToString();
                txtVertex_PosZ.Text = v.Position.Z.ToString();

                txtVertex_NormalX.Text = v.Normal.X.ToString();
                txtVertex_NormalY.Text = v.Normal.Y.ToString();
                txtVertex_NormalZ.Text = v.Normal.Z.ToString();

                txtVertex_UV_X.Text = v.UV.X.ToString();
                txtVertex_UV_Y.Text = v.UV.Y.ToString();


                SlimDX.Vector4 uva = SlimDX.Vector4.Zero;
                // The UVA combo box chooses which additional UV slot to show. If the slot is not
                // in v.UVA, for example with index -1, the four fields show zeros.
                if (CP.InRange(v.UVA, cmbVertex_UVA.SelectedIndex))
                    uva = v.UVA[cmbVertex_UVA.SelectedIndex];
                txtVertex_UVA_X.Text = uva.X.ToString();
                txtVertex_UVA_Y.Text = uva.Y.ToString();
                txtVertex_UVA_Z.Text = uva.Z.ToString();
                txtVertex_UVA_W.Text = uva.W.ToString();

                // The deform type's enum value is used directly as the combo box index.
                cmbVertex_Deform.SelectedIndex = (int)v.Deform;

                // All four weight slots are shown whatever the deform type, so unused slots show
                // their stored values.
                txtVertex_WeightBone0.Text = v.Weight[0].Bone.ToString();
                txtVertex_WeightBone1.Text = v.Weight[1].Bone.ToString();
                txtVertex_WeightBone2.Text = v.Weight[2].Bone.ToString();
                txtVertex_WeightBone3.Text = v.Weight[3].Bone.ToString();

                txtVertex_Weight0.Text = v.Weight[0].Value.ToString();
                txtVertex_Weight1.Text = v.Weight[1].Value.ToString();
                txtVertex_Weight2.Text = v.Weight[2].Value.ToString();
                txtVertex_Weight3.Text = v.Weight[3].Value.ToString();

                {
                    // CP.SafeGet looks up each weight's bone, and a null result shows "-" instead
                    // of a name.
                    PmxBone b = CP.SafeGet(m_pmx.BoneList, v.Weight[0].Bone);
                    lblVertex_WeightBoneName0.Text = b != null ? b.Name : "-";
                    b = CP.SafeGet(m_pmx.BoneList, v.Weight[1].Bone);
                    lblVertex_WeightBoneName1.Text = b != null ? b.Name : "-";
                    b = CP.SafeGet(m_pmx.BoneList, v.Weight[2].Bone);
                    lblVertex_WeightBoneName2.Text = b != null ? b.Name : "-";
                    b = CP.SafeGet(m_pmx.BoneList, v.Weight[3].Bone);
                    lblVertex_WeightBoneName3.Text = b != null ? b.Name : "-";
                }

                txtVertex_SDEF_C_X.Text = v.C0.X.ToString();
                txtVertex_SDEF_C_Y.Text = v.C0.Y.ToString();
                txtVertex_SDEF_C_Z.Text = v.C0.Z.ToString();

                txtVertex_SDEF_R0_X.Text = v.R0.X.ToString();
                txtVertex_SDEF_R0_Y.Text = v.R0.Y.ToString();
                txtVertex_SDEF_R0_Z.Text = v.R0.Z.ToString();

                txtVertex_SDEF_R1_X.Text = v.R1.X.ToString();
                txtVertex_SDEF_R1_Y.Text = v.R1.Y.ToString();
                txtVertex_SDEF_R1_Z.Text = v.R1.Z.ToString();

                txtVertex_EdgeScale.Text = v.EdgeScale.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }


        }

        /// <summary>
        /// 「面」リストボックスの選択変更
        /// </summary>
        private void SetCtrl_Face(int v, int ix)
        {
            if (m_pmx == null)
                return;

            try
            {
                m_initFlag = true;
                // The v argument is ignored. The three vertex indices are read again from
                // FaceList, starting at ix*3, so face 4 reads entries 12, 13 and 14.
                int v0 = m_pmx.FaceList[ix * 3];
                int v1 = m_pmx.FaceList[ix * 3 + 1];
                int v2 = m_pmx.FaceList[ix * 3 + 2];

                txtFace_V0.Text = v0.ToString();
                txtFace_V1.Text = v1.ToString();
                txtFace_V2.Text = v2.ToString();

                // The label first shows a zero normal, and it stays that way unless all three
                // vertex indices are inside VertexList.
                lblFace_FaceNormal.Text = "(0, 0, 0)";
                if (CP.InRange(m_pmx.VertexList, v0) && CP.InRange(m_pmx.VertexList, v1) && CP.InRange(m_pmx.VertexList, v2))
                {
                    // The positions are passed to CMath.GetFaceNormal by reference, in the face's
                    // own order v0, v1, v2.
                    SlimDX.Vector3 normal = CMath.GetFaceNormal(ref m_pmx.VertexList[v0].Position, ref m_pmx.VertexList[v1].Position, ref m_pmx.VertexList[v2].Position);
                    lblFace_FaceNormal.Text = "(" + normal.X.ToString() + ", " + normal.Y.ToString() + ", " + normal.Z.ToString() + " )";
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }


        }

        #endregion

        private void SetCtrl_MaterialColor(PmxMaterial m)
        {
            // Diffuse is converted directly, while specular and ambient are first wrapped in a new
            // Color4. ToColorSafe turns each one into the color shown as the picture box
            // background.
            pictMaterial_Dif.BackColor = ExColor4.ToColorSafe(m.Diffuse);
            pictMaterial_Spe.BackColor = ExColor4.ToColorSafe(new SlimDX.Color4(m.Specular));
            pictMaterial_Amb.BackColor = ExColor4.ToColorSafe(new SlimDX.Color4(m.Ambient));
        }
    }
}
