/*
 * Sets which context-menu items are enabled just before each list's menu opens, based on how many
 * rows are selected and on the model data behind them. ListSelected_ProcSelector splits one
 * selection into four cases: always, none, one and many. SetMenuEnableAtListSelected applies the
 * common up/down/remove/add rules through it. InitializeCMenu usually subscribes two Opening
 * handlers per menu, a generic one and a list-specific one, and then calls the matching
 * SetCMenuEvent method. Opening handlers run in the order they are subscribed, so the second can
 * override items the first set. Some handlers read the selection of a parent list and the state of
 * PmxIndexCopy.
 */
using System;
using System.Windows.Forms;
using PmxLib;
using SlimDX;
using System.Xml.Serialization;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;

namespace PmxEditor
{
    partial class PmxForm : IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        /// <summary>
        /// リストビューのプロシージャ判断用メソッド
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pre"></param>
        /// <param name="non"></param>
        /// <param name="uni"></param>
        /// <param name="multi"></param>
        public static void ListSelected_ProcSelector(dynamic list, Action pre, Action non, Action<int> uni, Action multi)
        {
            // The list is dynamic, so any control that has SelectedIndex and SelectedItems works
            // here. A null list runs none of the callbacks.
            if (list == null)
                return;

            int ix = list.SelectedIndex;
            // pre runs before the branch in every case, so it can reset items that non, uni or
            // multi then adjust. Each callback may be null and is simply skipped.
            if (pre != null)
                pre();

            if (ix < 0)
            {
                if (non != null) non();
            }
            else
            {
                // A non-negative index with more than one selected item goes to multi, which gets
                // no index. Callers read the selection themselves.
                if (list.SelectedItems.Count == 1)
                {
                    if (uni != null) uni(ix);
                }
                else
                {
                    if (multi != null) multi();
                }
            }
        }

        /// <summary>
        /// リストビューの選択位置によってコンテキストメニューの有効化をいじるメソッド
        /// </summary>
        /// <param name="list"></param>
        /// <param name="up"></param>
        /// <param name="down"></param>
        /// <param name="remove"></param>
        /// <param name="add"></param>
        public static void SetMenuEnableAtListSelected(dynamic list, ToolStripMenuItem up, ToolStripMenuItem down, ToolStripMenuItem remove, ToolStripMenuItem add)
        {
            // For example, with one row selected, all four items are enabled. With no rows, only
            // add stays enabled. With several rows, add is disabled and remove enabled, while up
            // and down keep whatever state they already had. A null item is left alone.
            PmxForm.ListSelected_ProcSelector(list,
                null,
                (Action)(() =>
                {
                    if (up != null)
                        up.Enabled = false;
                    if (down != null)
                        down.Enabled = false;
                    if (remove != null)
                        remove.Enabled = false;
                    if (add != null)
                        add.Enabled = true;
                }),
                (Action<int>)((sx) =>
                {
                    if (up != null)
                        up.Enabled = true;
                    if (down != null)
                        down.Enabled = true;
                    if (remove != null)
                        remove.Enabled = true;
                    if (add != null)
                        add.Enabled = true;
                }),
                (Action)(() =>
                {
                    if (add != null)
                        add.Enabled = false;
                    if (remove != null)
                        remove.Enabled = true;

                }));
        }

        /// <summary>
        /// コンテキストメニューの初期化
        /// </summary>
        void InitializeCMenu()
        {
            // materialコンテキストメニュー
            contextMaterial.Opening += CMenuOpeningProc(lstMaterial, CMenuItem_Material_Up, CMenuItem_Material_Down, CMenuItem_Material_Remove, null);
            // The material list has no add item in the generic handler. Connect is offered only
            // for a multi-selection, and the two copy items only when not multi-selected.
            contextMaterial.Opening += CMenuOpeningProc(lstMaterial, () =>
            {
                CMenuItem_MaterialConnect.Enabled = false;
                CMenuItem_Material_Copy.Enabled = true;
                CMenuItem_Material_Copy_Node.Enabled = true;
            }, null, null, () =>
            {
                CMenuItem_MaterialConnect.Enabled = true;
                CMenuItem_Material_Copy.Enabled = false;
                CMenuItem_Material_Copy_Node.Enabled = false;
 
            });
            SetCMenuEvent_Material();

            // boneコンテキストメニュー
            contextBone.Opening += CMenuOpeningProc(lstBone, CMenuItem_BoneUp, CMenuItem_BoneDown, CMenuItem_BoneRemove, CMenuItem_Bone_AddNode);
            // pre enables every bone item. non disables them all, and multi disables only the
            // weight-color item.
            contextBone.Opening += CMenuOpeningProc(lstBone, () =>
            {
                CMenuItem_Bone_IndexCopy.Enabled = true;
                CMenuItem_Bone_SetFromPmdKind.Enabled = true;
                CMenuItem_Bone_WeightBoneCol.Enabled = true;

                CMenuItem_BoneAdd.Enabled = true;
                CMenuItem_BoneAddCopy.Enabled = true;
                CMenuItem_BoneAddCopy2.Enabled = true;
                CMenuItem_BoneAddLink.Enabled = true;
            }, () =>
            {
                CMenuItem_BoneAdd.Enabled = false;
                CMenuItem_BoneAddCopy.Enabled = false;
                CMenuItem_BoneAddCopy2.Enabled = false;
                CMenuItem_BoneAddLink.Enabled = false;

                CMenuItem_Bone_IndexCopy.Enabled = false;
                CMenuItem_Bone_SetFromPmdKind.Enabled = false;
                CMenuItem_Bone_WeightBoneCol.Enabled = false;    
            }, null, () =>
            {
                 CMenuItem_Bone_WeightBoneCol.Enabled = false;
            });
            SetCMenuEvent_Bone();

            // ikLinkコンテキストメニュー
            contextIKLink.Opening += CMenuOpeningProc(lstIKLink, CMenuItem_IKLink_Up, CMenuItem_IKLink_Down, CMenuItem_IKLink_Remove, null);
            // The IK-link menu looks at the selected bone in the bone list, not the IK-link list,
            // because the links belong to that bone. The item is disabled first and is enabled
            // only for an in-range IK bone while a bone index is copied.
            contextIKLink.Opening += (sender, e) =>
            {
                try
                {
                    CMenuItem_IKLink_AddFromIndex.Enabled = false;
                    var ix0 = lstBone.SelectedIndex;
                    if (!CP.InRange(((Pmx)m_pmx).BoneList, ix0))
                        return;
                    var bone = ((Pmx)m_pmx).BoneList[ix0];
                    if (!bone.GetFlag(PmxBone.BoneFlags.IK))
                        return;

                    CMenuItem_IKLink_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true);
                }
                catch (Exception ex)
                {
                }
            };
            SetCMenuEvent_IKLink();

            // morphコンテキストメニュー
            contextMorph.Opening += CMenuOpeningProc(lstMorph, CMenuItem_Morph_Up, CMenuItem_Morph_Down, CMenuItem_Morph_Remove, CMenuItem_Morph_Cerate);

            // pre disables the items that only a single selection or a multi-selection may turn
            // back on. Creating a vertex/UV morph is blocked while the view is in morph-edit mode.
            contextMorph.Opening += CMenuOpeningProc(lstMorph, () =>
            {
                // 特殊処理
                CMenuItem_Morph_Update.Enabled = false;
                CMenuItem_Morph_Duplicate.Enabled = false;
                CMenuItem_Morph_JoinToGroup.Enabled = false;
                CMenuItem_Morph_Join.Enabled = false;
                CMenuItem_Morph_Join2.Enabled = false;

                CMenuItem_Morph_Cerate_VertexUV.Enabled = true;
                if (PmxView != null && PmxView.ExEditState == PmxViewForm.PMXView.ExEditMode.MorphEdit)
                    CMenuItem_Morph_Cerate_VertexUV.Enabled = false;

                CMenuItem_Morph_IndexCopy.Enabled = true;
            }, () =>
            {
                CMenuItem_Morph_IndexCopy.Enabled = false;
            }, ix =>
            {
                // いつもの処理
                CMenuItem_Morph_Duplicate.Enabled = true;
                // A single selection can always be duplicated. An in-range morph that is not a
                // group can be joined into a group.
                if (CP.InRange(((Pmx)m_pmx).MorphList, ix))
                {
                    var morph = ((Pmx)m_pmx).MorphList[ix];
                    if (morph.IsVertex || morph.IsUV)
                    {
                        // Updating a vertex or UV morph is not offered while morph editing is
                        // active. PmxView is read here with the same null check used in pre.
                        if (PmxView == null || PmxView.ExEditState != PmxViewForm.PMXView.ExEditMode.MorphEdit)
                            CMenuItem_Morph_Update.Enabled = true;
                    }
                    if (!morph.IsGroup)
                        CMenuItem_Morph_JoinToGroup.Enabled = true;
                }
            }, () =>
            {
                // Join and Join2 need every in-range selected morph to share one Kind. JoinToGroup
                // needs at least two non-group morphs. For example, if three morphs are selected
                // and one differs in Kind, suc becomes false and the Join items stay disabled. If
                // two of the three are not groups, gCount reaches 2 and JoinToGroup is enabled.
                // Out-of-range indices are ignored in both counts.
                bool suc = true;
                int gCount = 0;
                PmxMorph.OffsetKind? kind = null;
                foreach (int ix in lstMorph.SelectedIndices)
                {
                    if (CP.InRange(((Pmx)m_pmx).MorphList, ix))
                    {
                        var morph = ((Pmx)m_pmx).MorphList[ix];
                        // 全ての要素が捌く対象のタイプであることを確認
                        if (kind == null)
                            kind = morph.Kind;
                        else if (kind != morph.Kind)
                            suc = false;
                        
                        // グループでないオブジェクトの数を数える
                        if (!morph.IsGroup)
                            gCount++;
                    }
                }

                if (suc)
                {
                    CMenuItem_Morph_Join.Enabled = true;
                    CMenuItem_Morph_Join2.Enabled = true;
                }

                if (gCount >= 2)
                    CMenuItem_Morph_JoinToGroup.Enabled = true;

                CMenuItem_Morph_Duplicate.Enabled = true;

            });
            SetCMenuEvent_Morph();

            // morphOffsetコンテキストメニュー
            contextMorphOffset.Opening += CMenuOpeningProc(lstMorphOffset, CMenuItem_MorphOffset_Up, CMenuItem_MorphOffset_Down, CMenuItem_MorphOffset_Remove, null);
            // The source of the offsets is the morph selected in the morph list. Group and flip
            // morphs take a copied morph index, bone morphs a bone index, impulse morphs a
            // rigid-body index, and material morphs a material index. Any other kind leaves the
            // item disabled.
            contextMorphOffset.Opening += (sender, e) =>
                {
                    try
                    {
                        CMenuItem_MorphOffset_AddFromIndex.Enabled = false;
                        var ix0 = lstMorph.SelectedIndex;
                        // Only a negative index is checked before indexing MorphList. Any
                        // exception from the lookup lands in the empty catch, and the item stays
                        // disabled.
                        if (ix0 < 0) return;
                        var morph = ((Pmx)m_pmx).MorphList[ix0];
                        if (morph.IsGroup || morph.IsFlip)
                            CMenuItem_MorphOffset_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Morph, true);
                        else if (morph.IsBone)
                            CMenuItem_MorphOffset_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true);
                        else if (morph.IsImpulse)
                            CMenuItem_MorphOffset_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.RigidBody, true);
                        else if (morph.IsMaterial)
                            CMenuItem_MorphOffset_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Material, true);
                    }
                    catch (Exception ex)
                    {
                    }
                };
            SetCMenuEvent_MorphOffset();

            // nodeコンテキストメニュー
            contextNode.Opening += CMenuOpeningProc(lstNode, null, CMenuItem_Node_Down, null, CMenuItem_Node_Add);
            // The generic node handler passes null for up and remove, so this handler decides
            // those two. pre disables both, and a single or multi selection may turn them back on.
            contextNode.Opening += CMenuOpeningProc(lstNode, () =>
            {
                // 特殊処理
                CMenuItem_Node_Remove.Enabled = false;
                CMenuItem_Node_Up.Enabled = false;
            }, null, ix =>
            {
                // いつもの処理
                if (CP.InRange(((Pmx)m_pmx).NodeList, ix))
                {
                    // A system node can neither move down nor be removed.
                    if (((Pmx)m_pmx).NodeList[ix].SystemNode)
                        CMenuItem_Node_Down.Enabled = false;
                    else
                        CMenuItem_Node_Remove.Enabled = true;
                }
                // Up needs a previous node that is not a system node. For example, with ix = 1 and
                // node 0 a system node, Up stays disabled. With ix = 0, the range check fails.
                if (CP.InRange(((Pmx)m_pmx).NodeList, ix - 1)) // indexが0の場合はskip 
                    if (!((Pmx)m_pmx).NodeList[ix - 1].SystemNode)
                        CMenuItem_Node_Up.Enabled = true;
            }, () =>
            {
                CMenuItem_Node_Up.Enabled = true;
                CMenuItem_Node_Down.Enabled = true;
                CMenuItem_Node_Remove.Enabled = true;
                // Everything starts enabled, and any in-range system node in the multi-selection
                // disables up, down and remove together. The loop stops at the first one.
                foreach (int ix in lstNode.SelectedIndices)
                {
                    if (!CP.InRange(((Pmx)m_pmx).NodeList, ix)) continue;

                    if (((Pmx)m_pmx).NodeList[ix].SystemNode)
                    {
                        CMenuItem_Node_Up.Enabled = false;
                        CMenuItem_Node_Down.Enabled = false;
                        CMenuItem_Node_Remove.Enabled = false;
                        break;
                    }
                }
            });
            SetCMenuEvent_Node();

            // nodeElmコンテキストメニュー
            contextNodeElement.Opening += CMenuOpeningProc(lstNodeElement, CMenuItem_NodeElement_Up, CMenuItem_NodeElement_Down, CMenuItem_NodeElement_Remove, null);
            // Whether elements can be added from a copied index depends on the node selected in
            // the node list. A copied bone index takes priority over a morph index. Otherwise the
            // item follows whether a morph index is copied.
            contextNodeElement.Opening += (sender, e) =>
                {
                    try
                    {
                        CMenuItem_NodeElement_AddFromIndex.Enabled = false;
                        var ix0 = lstNode.SelectedIndex;
                        if (ix0 < 0) return;
                        if (!CP.InRange(((Pmx)m_pmx).NodeList, ix0))
                            return;
                        var node = ((Pmx)m_pmx).NodeList[ix0];
                        if (PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true))
                        {
                            // 表情枠にはボーンを入れられない
                            if (((Pmx)m_pmx).ExpNode == node)
                                CMenuItem_NodeElement_AddFromIndex.Enabled = false;
                            else
                                CMenuItem_NodeElement_AddFromIndex.Enabled = true;
                        }
                        else
                            CMenuItem_NodeElement_AddFromIndex.Enabled = PmxIndexCopy.IsCopy(PmxIndexKind.Morph, true);
                    }
                    catch (Exception ex)
                    {
                    }
                };
            SetCMenuEvent_NodeElement();

            // bodyコンテキストメニュー
            contextBody.Opening += CMenuOpeningProc(lstBody, CMenuItem_Body_Up, CMenuItem_Body_Down, CMenuItem_Body_Remove, CMenuItem_Body_Add);
            // Add-to-end stays disabled for a multi-selection and is enabled in every other case.
            // The joint and soft-body menus below follow the same rule.
            contextBody.Opening += CMenuOpeningProc(lstBody, () =>
            {
                // 特殊処理
                CMenuItem_Body_AddTail.Enabled = true; // 最後尾に追加
            }, null, null, () =>
            {
                CMenuItem_Body_AddTail.Enabled = false; 

            });
            SetCMenuEvent_Body();

            // jointコンテキストメニュー
            contextJoint.Opening += CMenuOpeningProc(lstJoint, CMenuItem_Joint_Up, CMenuItem_Joint_Down, CMenuItem_Joint_Remove, CMenuItem_Joint_Add);
            contextJoint.Opening += CMenuOpeningProc(lstJoint, () =>
            {
                // 特殊処理
                CMenuItem_Joint_AddTail.Enabled = true; // 最後尾に追加
            }, null, null, () =>
            {
                CMenuItem_Joint_AddTail.Enabled = false;
            });
            SetCMenuEvent_Joint();

            // softBodyコンテキストメニュー
            contextSoftBody.Opening += CMenuOpeningProc(lstSoftBody, CMenuItem_SoftBody_Up, CMenuItem_SoftBody_Down, CMenuItem_SoftBody_Remove, CMenuItem_SoftBody_Add);
            contextSoftBody.Opening += CMenuOpeningProc(lstSoftBody, () =>
            {
                // 特殊処理
                CMenuItem_SoftBody_AddTail.Enabled = true; // 最後尾に追加
            }, null, null, () =>
            {
                CMenuItem_SoftBody_AddTail.Enabled = false;
            });
            SetCMenuEvent_SoftBody();

            // softBodyAnchorコンテキストメニュー
            contextSoftBodyAnchor.Opening += CMenuOpeningProc(lstSoftBody_AnchorBody, CMenuItem_SoftBodyAnchor_Up, CMenuItem_SoftBodyAnchor_Down, CMenuItem_SoftBodyAnchor_Remove, null);
            SetCMenuEvent_SoftBodyAnchor();

        }
    }
}
