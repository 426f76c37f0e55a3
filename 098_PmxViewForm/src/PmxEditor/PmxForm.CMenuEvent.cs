/*
 * Connects the form's context-menu items and list-editor button events for morphs, morph offsets,
 * display frames, frame elements, rigid bodies, joints, soft bodies and soft-body anchors to the
 * model-editing routines, and lazily builds the UI model that plugin drawing uses. Each
 * SetCMenuEvent_ method builds EventHandler instances and attaches the same instance to a menu
 * item and, where one exists, to the matching led* control event, so both entry points run
 * identical code. Handlers read the selection from the lst* list boxes, check it against the lists
 * in m_pmx, then delegate to insert, remove, swap, join or index-copy routines; each click lambda
 * written here discards any exception. Child handlers resolve their selection under the selected
 * parent row in lstMorph, lstNode or lstSoftBody. Index-copy handlers move index arrays through
 * PmxIndexCopy, tagged with a PmxIndexKind that the paste side checks before use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PmxLib;

namespace PmxEditor
{
    // PMXLib を使用したPMXエディタ
    /// <summary>
    /// PMXエディタのメイン画面
    /// </summary>
    internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        /// <summary>
        /// Connector created in InitializeCPluginConnector; the private setter keeps replacement
        /// inside this class, and its Event is routed to CPluginConnector_Event.
        /// </summary>
        public PXCPlugin.PXCPluginConnector CPluginConnector
        {
            get;
            private set;
        }
        /// <summary>
        /// Both the UIModel getter and Event_DrawUIModel dereference this, so it must be assigned
        /// before UIModel is first read or the first draw event fires.
        /// </summary>
        public PXCPlugin.Event.PXEventManager PluginEvent
        {
            get;
            private set;
        }

        /// <summary>
        /// Lazily created on first read, so the draw hook and the point-to-material callback are
        /// registered only once the UI model is actually used.
        /// </summary>
        public PmxViewForm.UIModelManager UIModel
        {
            get
            {
                // The null check makes creation, the DrawUIModel subscription and the callback
                // registration happen once; without it every read would add another
                // Event_DrawUIModel handler and draw the UI model repeatedly.
                if (this.m_uiModel == null)
                {
                    // Built over PmxView.PmxDraw.Manager, so PmxView and its PmxDraw must already
                    // exist when this getter first runs.
                    this.m_uiModel = new PmxViewForm.UIModelManager(this.PmxView.PmxDraw.Manager);
                    // From here on, each DrawUIModel raise calls back into Event_DrawUIModel,
                    // which reads this property again but finds the field already set.
                    PmxView.PmxDraw.DrawUIModel += this.Event_DrawUIModel;

                    // Lets the plugin event manager turn a screen point into a material key
                    // through the UI model; the delegate reads the m_uiModel field at call time,
                    // not a copy taken now.
                    this.PluginEvent.SetPosToUIModelKeyProc(delegate(Point pos)
                    {
                        return m_uiModel.GetUIModelMaterialKey(pos);
                    });
                }
                return this.m_uiModel;
            }
        }


        // プラグインイベントの設定
        #region Plugin UIModel Event

        private void Event_DrawUIModel(object sender, EventArgs e)
        {
            try
            {
                // Goes through the property rather than the field, so the UI model is created if
                // needed; the flag from UIModelEventEnable is passed on, and an exception during
                // drawing is caught here instead of leaving the draw event.
                this.UIModel.DrawUIModel(this.PluginEvent.UIModelEventEnable());
            }
            catch (Exception) { }
        }

        #endregion

        #region InitializeCPluginConnector

        /// <summary>
        /// Creates the plugin connector and subscribes before anything can raise its Event, so no
        /// event is lost between construction and subscription.
        /// </summary>
        private void InitializeCPluginConnector()
        {
            // A second call would assign a fresh connector; the earlier instance keeps its own
            // subscription to CPluginConnector_Event.
            this.CPluginConnector = new PXCPlugin.PXCPluginConnector();
            this.CPluginConnector.Event += this.CPluginConnector_Event;
        }

        #endregion


        #region SetCMenuEvent_Morph

        /// <summary>
        /// Wires the morph list's menu and editor buttons; creation goes through one menu item per
        /// morph kind instead of the generic add button.
        /// </summary>
        private void SetCMenuEvent_Morph()
        {
            // Disabled because no handler here is attached to ledMorph.Event_Add; new morphs come
            // only from the kind-specific create items below.
            ledMorph.btnAdd.Enabled = false;
            // 頂点モーフ作成
            this.CMenuItem_Morph_Cerate_VertexUV.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // Index -1 is the value this handler uses for a new vertex/UV morph, while
                        // the update handler below passes the selected morph's index.
                        this.EditVertexMorph(-1);
                    }
                    catch (Exception) { }
                });
            this.CMenuItem_Morph_Update.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // SelectedIndex is -1 with no selection; that and any index outside
                        // MorphList stop at the InRange check before MorphList is indexed.
                        int index = this.lstMorph.SelectedIndex;
                        if (!CP.InRange(this.m_pmx.MorphList, index))
                            return;

                        var morph = this.m_pmx.MorphList[index];
                        // Only vertex and UV morphs are routed to EditVertexMorph; selecting a
                        // bone, group or other kind makes Update do nothing.
                        if (morph.IsVertex || morph.IsUV)
                        {
                            EditVertexMorph(index);
                        }
                    }
                    catch (Exception) { }
                }
            );

            // ボーンモーフ作成
            this.CMenuItem_Morph_Cerate_Bone.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {

                        // The name comes from CE.GetNewMorphName over the current list, and
                        // inserting at MorphList.Count appends the morph after every existing one.
                        var new_morph = new PmxMorph() { Kind = PmxMorph.OffsetKind.Bone, Name = CE.GetNewMorphName(m_pmx.MorphList) };

                        this.InsertMorph(new_morph, this.m_pmx.MorphList.Count);
                    }
                    catch (Exception) { }
                });

            // インパルスモーフ作成
            this.CMenuItem_Morph_Cerate_Impulse.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // Same append-at-end path as the bone morph; only Kind differs, so an
                        // impulse morph starts with no offsets and a generated name.
                        var new_morph = new PmxMorph() { Kind = PmxMorph.OffsetKind.Impulse, Name = CE.GetNewMorphName(m_pmx.MorphList) };
                        this.InsertMorph(new_morph, this.m_pmx.MorphList.Count);
                    }
                    catch (Exception) { }
                });

            // グループモーフ作成
            this.CMenuItem_Morph_Cerate_Group.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // Group morph created empty; its member morphs are added later through the
                        // offset list or JoinToGroup.
                        var new_morph = new PmxMorph() { Kind = PmxMorph.OffsetKind.Group, Name = CE.GetNewMorphName(m_pmx.MorphList) };
                        this.InsertMorph(new_morph, this.m_pmx.MorphList.Count);
                    }
                    catch (Exception) { }
                });

            // フリップモーフ作成
            this.CMenuItem_Morph_Cerate_Flip.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // Flip morph appended the same way; members are added through JoinToFlip
                        // or from copied morph indices.
                        var new_morph = new PmxMorph() { Kind = PmxMorph.OffsetKind.Flip, Name = CE.GetNewMorphName(m_pmx.MorphList) };
                        this.InsertMorph(new_morph, this.m_pmx.MorphList.Count);
                    }
                    catch (Exception) { }
                });

            // 材質モーフ作成
            this.CMenuItem_Morph_Cerate_Material.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // Material morph appended at the end with a generated name; its offsets
                        // are added afterwards through the offset menu.
                        var new_morph = new PmxMorph() { Kind = PmxMorph.OffsetKind.Material, Name = CE.GetNewMorphName(m_pmx.MorphList) };
                        this.InsertMorph(new_morph, this.m_pmx.MorphList.Count);
                    }
                    catch (Exception) { }
                });

            // モーフをグループに追加
            this.CMenuItem_Morph_JoinToGroup.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // With no morph selected the array is empty and the handler returns before
                        // JoinToGroupMorph runs.
                        int[] indices = GetSelectedIndices(this.lstMorph, true);
                        if (indices.Length == 0)
                            return;

                        // Passing false selects the group variant; the JoinToFlip handler below
                        // differs only by passing true.
                        this.JoinToGroupMorph(indices, false);
                    }
                    catch (Exception) { }
                });
            // モーフをフリップに追加
            this.CMenuItem_Morph_JoinToFlip.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        int[] indices = GetSelectedIndices(this.lstMorph, true);
                        if (indices.Length == 0)
                            return;

                        // Same selection rules as JoinToGroup; true makes JoinToGroupMorph take
                        // its flip path.
                        this.JoinToGroupMorph(indices, true);
                    }
                    catch (Exception) { }
                });
            // モーフを結合
            this.CMenuItem_Morph_Join.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        int[] indices = GetSelectedIndices(this.lstMorph, true);
                        // Joining needs at least two morphs, so a selection of zero or one returns
                        // without change.
                        if (indices.Length <= 1)
                            return;

                        // The two join items share selection rules and differ only in the flag
                        // passed here: true for this item, false for Join2.
                        this.JoinMorph(indices, true);
                    }
                    catch (Exception) { }
                }
            );
            this.CMenuItem_Morph_Join2.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        int[] indices = GetSelectedIndices(this.lstMorph, true);
                        if (indices.Length <= 1)
                            return;

                        // Same as the first join item except the second argument is false.
                        this.JoinMorph(indices, false);
                    }
                    catch (Exception) { }
                }
            );

            // モーフを複製
            this.CMenuItem_Morph_Duplicate.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        int[] indices = GetSelectedIndices(this.lstMorph, true);
                        if (indices.Length == 0)
                            return;

                        // Duplicates every selected morph in one call; an empty selection has
                        // returned already.
                        this.DuplicateMorph(indices);
                    }
                    catch (Exception) { }
                });

            // モーフを削除
            EventHandler remove = this.CMenuRemoveProc(this.lstMorph, this.RemoveMorphs);
            // One handler instance built by CMenuRemoveProc from lstMorph and RemoveMorphs serves
            // both the menu item and the editor's delete button.
            this.CMenuItem_Morph_Remove.Click += remove;
            ledMorph.Event_Delete += remove;

            // モーフを上へ
            EventHandler up =
                this.CMenuSwapRangeProc
                    (this.lstMorph, this.SwapMorph, this.SwapRangeMorph, true, false);
            // In CMenuSwapRangeProc the first flag is true for the up and top handlers and false
            // for down and bottom; the second is true only for top and bottom, so this pair (true,
            // false) is the one-step move up.
            this.CMenuItem_Morph_Up.Click += up;
            ledMorph.Event_Up += up;

            // Flags (true, true) make this the move-to-top handler, attached to the editor's top
            // button only; there is no menu item for it.
            ledMorph.Event_Top +=
                this.CMenuSwapRangeProc
                    (this.lstMorph, this.SwapMorph, this.SwapRangeMorph, true, true);

            // モーフを下へ
            EventHandler down =
                this.CMenuSwapRangeProc
                    (this.lstMorph, this.SwapMorph, this.SwapRangeMorph, false, false);
            // Flags (false, false): the one-step move down, shared by the menu item and the
            // editor's down button.
            this.CMenuItem_Morph_Down.Click += down;
            ledMorph.Event_Down += down;

            // Flags (false, true): the move-to-bottom handler, attached to the editor's bottom
            // button only.
            ledMorph.Event_Bottom +=
                this.CMenuSwapRangeProc
                (this.lstMorph, this.SwapMorph, this.SwapRangeMorph, false, true);

            // モーフのINDEXをIndexCopyへ
            this.CMenuItem_Morph_IndexCopy.Click +=
                this.CMenuItemIndexCopyProc(this.lstMorph, PmxIndexKind.Morph);
            // すべてを選択
            this.CMenuItem_Morph_SelectAll.Click += this.CMenuSelectAllProc(this.lstMorph);
            // Name editing reuses the shared CMenuNameEdit factory, told which object type to edit
            // through ObjectType.Morph.
            this.CMenuItem_Morph_NameEdit.Click += this.CMenuNameEdit(PmxViewForm.NameEditView.ObjectType.Morph);
        }

        #endregion


        #region SetCMenuEvent_MorphOffset

        /// <summary>
        /// Wires the offset list shown for the selected morph; every handler first reads lstMorph,
        /// so offset rows are always resolved against that parent.
        /// </summary>
        private void SetCMenuEvent_MorphOffset()
        {
            // モーフオフセット追加
            EventHandler add = new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // Offsets belong to a morph, so with nothing selected in lstMorph (index
                        // -1) the handler returns.
                        int morph_index = this.lstMorph.SelectedIndex;

                        if (morph_index < 0)
                            return;

                        // Adds offsets to the selected morph; nothing from lstMorphOffset is read
                        // for this action.
                        this.AddMorphOffsets(morph_index);
                    }
                    catch (Exception) { }

                }
            );
            // Same instance for the menu item and the editor's add button, so both follow the same
            // morph-selection check.
            this.CMenuItem_MorphOffset_Add.Click += add;
            ledMorphOffset.Event_Add += add;

            // モーフオフセットを複製
            this.CMenuItem_MorphOffset_Duplicate.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {

                        int morph_index = this.lstMorph.SelectedIndex;

                        if (morph_index < 0)
                            return;

                        // Indices are rows of lstMorphOffset, meaning positions inside the
                        // selected morph's OffsetList, not model-wide indices.
                        int[] target_indices = GetSelectedIndices(this.lstMorphOffset, true);

                        if (target_indices.Length == 0)
                            return;

                        // Both the parent morph index and the selected offset rows are passed, so
                        // the copies are made within that one morph.
                        this.DuplicateMorphOffsets(morph_index, target_indices);
                    }
                    catch (Exception) { }
                });


            // モーフオフセットを削除
            EventHandler remove = new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // Requires a selected morph; the offset rows below are interpreted inside
                        // it.
                        int morph_index = this.lstMorph.SelectedIndex;
                        if (morph_index < 0)
                            return;

                        int[] indices = GetSelectedIndices(this.lstMorphOffset, true);
                        if (indices.Length == 0)
                            return;

                        // Removes the selected rows from the selected morph only; other morphs'
                        // offsets are not touched by this call.
                        this.RemoveMorphOffsets(morph_index, indices);
                    }
                    catch (Exception) { }
                }
            );
            // Shared by the menu item and the editor's delete button.
            this.CMenuItem_MorphOffset_Remove.Click += remove;
            ledMorphOffset.Event_Delete += remove;

            // モーフオフセットのINDEXをIndexCopyへ
            this.CMenuItem_MorphOffset_IndexCopy.Click += new EventHandler(
                    (sender, e) =>
                    {
                        try
                        {
                            int morph_index = this.lstMorph.SelectedIndex;

                            // Unlike the add and remove handlers, the upper bound is checked here
                            // too, because MorphList is indexed directly below.
                            if (!CP.InRange(this.m_pmx.MorphList, morph_index))
                                return;

                            int[] indices = GetSelectedIndices(this.lstMorphOffset, true);
                            if (indices.Length == 0)
                                return;

                            var morph = this.m_pmx.MorphList[morph_index];

                            // Rows outside OffsetList are skipped, so the list can end shorter
                            // than the selection; for rows {0, 5} on a morph with 3 offsets it
                            // holds one BaseIndex.
                            var copy_list = new List<int>(indices.Length);

                            for (int i = 0; i < indices.Length; i++)
                            {
                                if (CP.InRange(morph.OffsetList, indices[i]))
                                {
                                    // BaseIndex is what is copied, so the clipboard receives the
                                    // indices the offsets point at, not the offset row positions.
                                    copy_list.Add(morph.OffsetList[indices[i]].BaseIndex);
                                }
                            }
                            // The morph kind picks the clipboard kind: vertex and UV give Vertex,
                            // bone gives Bone, impulse gives Rigid, group and flip give Morph,
                            // material gives Material; a morph matching none of these copies
                            // nothing.
                            if (morph.IsVertex || morph.IsUV)
                            {
                                PmxIndexCopy.Copy(PmxIndexKind.Vertex, copy_list.ToArray());
                            }
                            else if (morph.IsBone)
                            {
                                PmxIndexCopy.Copy(PmxIndexKind.Bone, copy_list.ToArray());
                            }
                            else if (morph.IsImpulse)
                            {
                                PmxIndexCopy.Copy(PmxIndexKind.Rigid, copy_list.ToArray());
                            }
                            else if (morph.IsGroup || morph.IsFlip)
                            {
                                PmxIndexCopy.Copy(PmxIndexKind.Morph, copy_list.ToArray());
                            }
                            else if (morph.IsMaterial)
                            {
                                PmxIndexCopy.Copy(PmxIndexKind.Material, copy_list.ToArray());
                            }
                        }
                        catch (Exception) { }
                    }
                );


            // Reverse of IndexCopy: turns indices on the clipboard into new offsets of the
            // selected morph when the clipboard kind matches the morph kind.
            this.CMenuItem_MorphOffset_AddFromIndex.Click += new EventHandler(
                    (sender, e) =>
                    {
                        try
                        {

                            int morph_index = this.lstMorph.SelectedIndex;

                            // The selected morph must exist, because MorphList is indexed next.
                            if (!CP.InRange(this.m_pmx.MorphList, morph_index))
                                return;

                            var morph = this.m_pmx.MorphList[morph_index];

                            // Each branch accepts only the matching clipboard kind and passes its
                            // own integer as the third argument: 0 for vertex, 1 for UV, 2 for
                            // bone, 5 for impulse, 3 for group and flip, 4 for material.
                            if (morph.IsVertex)
                            {
                                // When IsCopy reports no matching content, the branch ends and the
                                // morph is left unchanged.
                                if (PmxIndexCopy.IsCopy(PmxIndexKind.Vertex, true))
                                {
                                    this.AddMorphOffsetFromIndex(morph_index, PmxIndexCopy.GetIndices(), 0);
                                }
                            }
                            else if (morph.IsUV)
                            {
                                // UV morphs also take Vertex indices, like vertex morphs, but pass
                                // 1 instead of 0.
                                if (PmxIndexCopy.IsCopy(PmxIndexKind.Vertex, true))
                                {
                                    this.AddMorphOffsetFromIndex(morph_index, PmxIndexCopy.GetIndices(), 1);
                                }
                            }
                            else if (morph.IsBone)
                            {
                                if (PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true))
                                {
                                    this.AddMorphOffsetFromIndex(morph_index, PmxIndexCopy.GetIndices(), 2);
                                }
                            }
                            else if (morph.IsImpulse)
                            {
                                // Impulse morphs take Rigid indices, matching the Rigid kind used
                                // when copying from an impulse morph.
                                if (PmxIndexCopy.IsCopy(PmxIndexKind.Rigid, true))
                                {
                                    this.AddMorphOffsetFromIndex(morph_index, PmxIndexCopy.GetIndices(), 5);
                                }
                            }
                            else if (morph.IsGroup || morph.IsFlip)
                            {
                                // Group and flip morphs share the Morph clipboard kind, so indices
                                // copied from either kind can be pasted into the other.
                                if (PmxIndexCopy.IsCopy(PmxIndexKind.Morph, true))
                                {
                                    this.AddMorphOffsetFromIndex(morph_index, PmxIndexCopy.GetIndices(), 3);
                                }
                            }
                            else if (morph.IsMaterial)
                            {
                                if (PmxIndexCopy.IsCopy(PmxIndexKind.Material, true))
                                {
                                    this.AddMorphOffsetFromIndex(morph_index, PmxIndexCopy.GetIndices(), 4);
                                }
                            }
                        }
                        catch (Exception) { }
                    });

            // モーフオフセットを上へ
            EventHandler up = this.CMenuSwapRangeProc
                (this.lstMorph, this.lstMorphOffset, this.SwapMorphOffset, this.SwapRangeMorphOffset, true, false);
            // The two-list form takes lstMorph as the parent and lstMorphOffset as the moved list,
            // with the same direction and to-end flags as the morph list.
            this.CMenuItem_MorphOffset_Up.Click += up;
            ledMorphOffset.Event_Up += up;

            // Moves the selected offsets to the top of the selected morph's list; attached to the
            // editor button only.
            ledMorphOffset.Event_Top += this.CMenuSwapRangeProc
                (this.lstMorph, this.lstMorphOffset, this.SwapMorphOffset, this.SwapRangeMorphOffset, true, true);

            // モーフオフセットを下へ
            EventHandler down =
                this.CMenuSwapRangeProc
                    (this.lstMorph, this.lstMorphOffset,
                        this.SwapMorphOffset, this.SwapRangeMorphOffset, false, false);
            // One-step move down, shared by the menu item and the editor's down button.
            this.CMenuItem_MorphOffset_Down.Click += down;
            ledMorphOffset.Event_Down += down;

            // Move-to-bottom for offsets, attached to the editor's bottom button only.
            ledMorphOffset.Event_Bottom +=
                this.CMenuSwapRangeProc
                    (this.lstMorph, this.lstMorphOffset,
                        this.SwapMorphOffset, this.SwapRangeMorphOffset, false, true);

            // すべてを選択
            this.CMenuItem_MorphOffset_SelectAll.Click += this.CMenuSelectAllProc(this.lstMorphOffset);
        }

        #endregion


        #region SetCMenuEvent_Node

        /// <summary>
        /// Wires the display-frame list; unlike morphs, frames are added through the generic add
        /// button and menu item.
        /// </summary>
        private void SetCMenuEvent_Node()
        {
            // 表示枠追加
            EventHandler add = new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        PmxLib.PmxNode new_node = new PmxLib.PmxNode();
                        // Every new frame gets this same fixed name rather than a generated unique
                        // one, so adding several frames gives them identical names.
                        new_node.Name = "新規";
                        // Inserting at NodeList.Count appends the frame after every existing one.
                        this.InsertNode(new_node, this.m_pmx.NodeList.Count);
                    }
                    catch (Exception) { }
                });
            // Same instance for the menu item and the editor's add button.
            this.CMenuItem_Node_Add.Click += add;
            ledNode.Event_Add += add;
            // 表示枠削除
            EventHandler remove = this.CMenuRemoveProc(this.lstNode, this.RemoveNodes);
            // Removal goes through CMenuRemoveProc with lstNode and RemoveNodes, shared with the
            // editor's delete button.
            this.CMenuItem_Node_Remove.Click += remove;
            ledNode.Event_Delete += remove;

            // 表示枠上
            EventHandler up = this.CMenuSwapRangeProc
                    (lstNode, SwapNode, SwapRangeNode, true, false);
            // Flags (true, false): one-step move up; the direction and to-end flags follow the
            // same pattern as the other lists.
            this.CMenuItem_Node_Up.Click += up;
            ledNode.Event_Up += up;

            // Move-to-top for frames, attached to the editor's top button only.
            ledNode.Event_Top += this.CMenuSwapRangeProc
                    (lstNode, this.SwapNode, this.SwapRangeNode, true, true);

            // 表示枠下
            EventHandler down = this.CMenuSwapRangeProc
                    (lstNode, this.SwapNode, this.SwapRangeNode, false, false);
            // One-step move down, shared by the menu item and the editor's down button.
            this.CMenuItem_Node_Down.Click += down;
            ledNode.Event_Down += down;

            // Move-to-bottom for frames, attached to the editor's bottom button only.
            ledNode.Event_Bottom += this.CMenuSwapRangeProc
                (lstNode, SwapNode, SwapRangeNode, false, true);

            // すべてを選択
            this.CMenuItem_Node_SelectAll.Click += this.CMenuSelectAllProc(this.lstNode);

            // Name editing for frames through the shared factory, with ObjectType.Node.
            this.CMenuItem_Node_NameEdit.Click += this.CMenuNameEdit(PmxViewForm.NameEditView.ObjectType.Node);
        }
        #endregion


        #region SetCMenuEvent_NodeElement

        /// <summary>
        /// Wires the element list of the selected frame; elements enter only through AddFromIndex,
        /// so the editor's add button is disabled.
        /// </summary>
        private void SetCMenuEvent_NodeElement()
        {
            // No handler is attached to ledNodeElement.Event_Add, so the button is turned off
            // instead of doing nothing.
            ledNodeElement.btnAdd.Enabled = false;

            // 表示要素削除
            EventHandler remove = this.CMenuRemoveProc(this.lstNode, this.lstNodeElement, this.RemoveNodeElements);
            // The three-argument CMenuRemoveProc takes the parent lstNode and child
            // lstNodeElement, so removal applies to elements of the selected frame.
            this.CMenuItem_NodeElement_Remove.Click += remove;
            ledNodeElement.Event_Delete += remove;

            // 表示要素のINDEXをIndexCopyへ
            this.CMenuItem_NodeElement_IndexCopy.Click += new EventHandler(
                    (sender, e) =>
                    {
                        try
                        {
                            int node_index = this.lstNode.SelectedIndex;

                            // The frame index must be within NodeList, because NodeList is indexed
                            // directly below.
                            if (!CP.InRange(this.m_pmx.NodeList, node_index))
                                return;

                            int[] indices = GetSelectedIndices(this.lstNodeElement, true);
                            if (indices.Length == 0)
                                return;

                            var node = this.m_pmx.NodeList[node_index];

                            // Elements are split by type; an element that is neither bone nor
                            // morph is counted in neither list.
                            var copy_bone_list = new List<int>(indices.Length);
                            var copy_morph_list = new List<int>(indices.Length);

                            for (int i = 0; i < indices.Length; i++)
                            {
                                // Rows outside ElementList are skipped rather than ending the
                                // loop.
                                if (CP.InRange(node.ElementList, indices[i]))
                                {
                                    var elem = node.ElementList[indices[i]];
                                    if (elem.ElementType == PmxNode.ElementType.Bone)
                                    {
                                        copy_bone_list.Add(elem.Index);
                                    }
                                    else if (elem.ElementType == PmxNode.ElementType.Morph)
                                    {
                                        copy_morph_list.Add(elem.Index);
                                    }
                                }
                            }
                            // If no selected row yields a bone or morph index, the clipboard is
                            // left as it was.
                            if (copy_bone_list.Count <= 0 && copy_morph_list.Count <= 0)
                                return;

                            // Only one kind can be copied: the larger group wins and a tie goes to
                            // bones, so 2 bones and 3 morphs copy the 3 morph indices and drop the
                            // bones.
                            if (copy_bone_list.Count >= copy_morph_list.Count)
                            {
                                PmxIndexCopy.Copy(PmxIndexKind.Bone, copy_bone_list.ToArray());
                            }
                            else
                            {
                                PmxIndexCopy.Copy(PmxIndexKind.Morph, copy_morph_list.ToArray());
                            }
                        }
                        catch (Exception) { }
                    }
                );
        
            // Reverse of IndexCopy: adds the clipboard indices to the selected frame as bone or
            // morph elements.
            this.CMenuItem_NodeElement_AddFromIndex.Click += new EventHandler(
                    (sender, e) =>
                    {
                        try
                        {

                            int node_index = this.lstNode.SelectedIndex;

                            if (!CP.InRange(this.m_pmx.NodeList, node_index))
                                return;

                            var node = this.m_pmx.NodeList[node_index];

                            // Bone content is checked before morph content, so the Morph branch
                            // runs only when IsCopy reports no bone indices.
                            if (PmxIndexCopy.IsCopy(PmxIndexKind.Bone, true))
                            {
                                // Bone indices are not added when the selected frame is
                                // m_pmx.ExpNode; morph indices below have no such check and can be
                                // added to any frame.
                                if (this.m_pmx.ExpNode != node)
                                {
                                    this.AddNodeElements(node_index, PmxIndexCopy.GetIndices(), PmxNode.ElementType.Bone);
                                }
                            }
                            else if (PmxIndexCopy.IsCopy(PmxIndexKind.Morph, true))
                            {
                                this.AddNodeElements(node_index, PmxIndexCopy.GetIndices(), PmxNode.ElementType.Morph);
                            }
                        }
                        catch (Exception) { }
                    });

            // 表示要素を上へ
            EventHandler up = this.CMenuSwapRangeProc
                (this.lstNode, this.lstNodeElement, this.SwapNodeElement, this.SwapRangeNodeElement, true, false);
            // Moves use lstNode as parent and lstNodeElement as child, with the same flag pattern
            // as the other lists.
            this.CMenuItem_NodeElement_Up.Click += up;
            ledNodeElement.Event_Up += up;

            // Move-to-top for elements, attached to the editor's top button only.
            ledNodeElement.Event_Top += this.CMenuSwapRangeProc(this.lstNode, this.lstNodeElement,
                                                this.SwapNodeElement, this.SwapRangeNodeElement, true, true);

            // 表示要素を下へ
            EventHandler down = this.CMenuSwapRangeProc
                (this.lstNode, this.lstNodeElement, this.SwapNodeElement, this.SwapRangeNodeElement, false, false);
            // One-step move down, shared by the menu item and the editor's down button.
            this.CMenuItem_NodeElement_Down.Click += down;
            ledNodeElement.Event_Down += down;

            // Move-to-bottom for elements, attached to the editor's bottom button only.
            ledNodeElement.Event_Bottom += this.CMenuSwapRangeProc
                (this.lstNode, this.lstNodeElement,
                this.SwapNodeElement, this.SwapRangeNodeElement, false, true);

            // すべてを選択
            this.CMenuItem_NodeElement_SelectAll.Click += this.CMenuSelectAllProc(this.lstNodeElement);
        }
        #endregion


        #region SetCMenuEvent_Body

        /// <summary>
        /// Wires the rigid-body list, with separate append and insert-at-selection add actions plus
        /// renaming bodies after their bones.
        /// </summary>
        private void SetCMenuEvent_Body()
        {
            // 剛体を追加
            EventHandler addtail = new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        PmxLib.PmxBody new_body = new PmxLib.PmxBody();
                        // The name is generated by CE.GetNewBodyName from the current list before
                        // the body is inserted.
                        new_body.Name = CE.GetNewBodyName(this.m_pmx.BodyList);
                        this.InsertBody(new_body, this.m_pmx.BodyList.Count);
                    }
                    catch (Exception) { }
                }
            );
            // Append-at-end is the action shared with the editor's add button; the
            // insert-at-selection item below is menu-only.
            this.CMenuItem_Body_AddTail.Click += addtail;
            ledBody.Event_Add += addtail;

            // 剛体追加 Insert
            this.CMenuItem_Body_Add.Click += new EventHandler(
                    (sender, e) =>
                    {
                        try
                        {
                            // With no selection the index -1 becomes BodyList.Count, so this item
                            // falls back to appending; otherwise the body goes in at the selected
                            // position.
                            int index = this.lstBody.SelectedIndex;
                            if (index < 0) index = this.m_pmx.BodyList.Count;

                            PmxLib.PmxBody new_body = new PmxLib.PmxBody();
                            new_body.Name = CE.GetNewBodyName(this.m_pmx.BodyList);
                            this.InsertBody(new_body, index);
                        }
                        catch (Exception) { }
                    }
                );

            // 剛体を削除
            EventHandler remove = this.CMenuRemoveProc(this.lstBody, this.RemoveBodys);
            // Removal built from lstBody and RemoveBodys, shared by the menu item and the editor's
            // delete button.
            this.CMenuItem_Body_Remove.Click += remove;
            ledBody.Event_Delete += remove;

            // 剛体を上へ
            EventHandler up = this.CMenuSwapRangeProc
                    (lstBody, this.SwapBody, this.SwapRangeBody, true, false);
            // Flags (true, false): one-step move up, shared by the menu item and the editor's up
            // button.
            this.CMenuItem_Body_Up.Click += up;
            ledBody.Event_Up += up;
            // Flags (true, true): move-to-top for bodies, attached to the editor's top button
            // only.
            ledBody.Event_Top += this.CMenuSwapRangeProc
                    (lstBody, this.SwapBody, this.SwapRangeBody, true, true);

            // 剛体を下へ
            EventHandler down = this.CMenuSwapRangeProc
                    (lstBody, this.SwapBody, this.SwapRangeBody, false, false);

            // One-step move down, shared by the menu item and the editor's down button.
            this.CMenuItem_Body_Down.Click += down;
            ledBody.Event_Down += down;

            // Move-to-bottom for bodies, attached to the editor's bottom button only.
            ledBody.Event_Bottom += this.CMenuSwapRangeProc
                (this.lstBody, this.SwapBody, this.SwapRangeBody, false, true);

            // すべてを選択
            this.CMenuItem_Body_SelectAll.Click += this.CMenuSelectAllProc(lstBody);

            // Indexコピー
            this.CMenuItem_Body_IndexCopy.Click +=
                this.CMenuItemIndexCopyProc(this.lstBody, PmxIndexKind.Rigid);

            // 名前を同じボーン名で設定
            this.CMenuItem_Body_SetNameFromBone.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        // Returns when no body is selected, before the undo buffer is built.
                        int[] indices = GetSelectedIndices(this.lstBody, true);
                        if (indices.Length == 0)
                            return;

                        // Counts bodies whose name actually changes; it decides whether an undo
                        // entry is recorded and the list refreshed.
                        int enable = 0;

                        // For Undo
                        var undo_buffer = UndoManager.ConvertUndoBuffer(LegacyUndoType.BodyList, 0, true);
                        // The buffer is taken before the loop so it holds the names as they were
                        // before renaming; it is registered only when at least one name changed.
                        for (int i = 0; i < indices.Length; i++)
                        {
                            // A body that CP.SafeGet does not return is skipped and the remaining
                            // selection is still processed.
                            var body = CP.SafeGet(this.m_pmx.BodyList, indices[i]);
                            if (body == null)
                                continue;

                            // The body's Bone field indexes BoneList; a body whose bone lookup
                            // returns null keeps its name.
                            var bone = CP.SafeGet(this.m_pmx.BoneList, body.Bone);
                            if (bone == null)
                                continue;

                            // Names that already match are not counted, so a selection that is
                            // already in sync records no undo entry and does no refresh.
                            if (body.Name == bone.Name)
                                continue;

                            body.Name = bone.Name;
                            ++enable;
                        }

                        if (enable <= 0)
                            return;

                        // Reached only when enable is at least 1, so every recorded entry covers a
                        // real change.
                        UndoManager.SetUndo(undo_buffer);

                        // The list is rebuilt through UpdateList_Body inside ReSelectListCtrl so
                        // the new names show in lstBody.
                        ReSelectListCtrl(lstBody, () => { this.UpdateList_Body(); });
                    }
                    catch (Exception) { }
                }
            );
            this.CMenuItem_Body_NameEdit.Click += this.CMenuNameEdit(PmxViewForm.NameEditView.ObjectType.Body);
        }
        #endregion


        #region SetCMenuEvent_Joint

        /// <summary>
        /// Wires the joint list the same way as bodies, with renaming taken from each joint's
        /// BodyB.
        /// </summary>
        private void SetCMenuEvent_Joint()
        {
            // ジョイントを追加
            EventHandler addtail = new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        PmxLib.PmxJoint new_joint = new PmxLib.PmxJoint();
                        // The name is generated by CE.GetNewJointName from the current list before
                        // inserting.
                        new_joint.Name = CE.GetNewJointName(this.m_pmx.JointList);
                        this.InsertJoint(new_joint, this.m_pmx.JointList.Count);
                    }
                    catch (Exception) { }
                }
            );
            // Append-at-end is the action shared with the editor's add button.
            this.CMenuItem_Joint_AddTail.Click += addtail;
            ledJoint.Event_Add += addtail;

            // ジョイント追加 Insert
            this.CMenuItem_Joint_Add.Click += new EventHandler(
                    (sender, e) =>
                    {
                        try
                        {
                            int index = this.lstJoint.SelectedIndex;
                            // With no selection, -1 becomes JointList.Count, so the joint is
                            // appended; otherwise it goes in at the selected position.
                            if (index < 0) index = this.m_pmx.JointList.Count;

                            PmxLib.PmxJoint new_joint = new PmxLib.PmxJoint();
                            new_joint.Name = CE.GetNewJointName(this.m_pmx.JointList);
                            this.InsertJoint(new_joint, index);
                        }
                        catch (Exception) { }
                    }
                );

            // ジョイントを削除
            EventHandler remove = this.CMenuRemoveProc(this.lstJoint, this.RemoveJoints);
            // Removal built from lstJoint and RemoveJoints, shared by the menu item and the
            // editor's delete button.
            this.CMenuItem_Joint_Remove.Click += remove;
            ledJoint.Event_Delete += remove;

            // ジョイントを上へ
            EventHandler up = this.CMenuSwapRangeProc
                    (lstJoint, SwapJoint, SwapRangeJoint, true, false);
            // Flags (true, false): one-step move up, shared by the menu item and the editor's up
            // button.
            this.CMenuItem_Joint_Up.Click += up;
            ledJoint.Event_Up += up;

            // Move-to-top for joints, attached to the editor's top button only.
            ledJoint.Event_Top += this.CMenuSwapRangeProc
                    (this.lstJoint, this.SwapJoint, this.SwapRangeJoint, true, true);

            // ジョイントを下へ
            EventHandler down = this.CMenuSwapRangeProc
                    (lstJoint, this.SwapJoint, this.SwapRangeJoint, false, false);
            // One-step move down, shared by the menu item and the editor's down button.
            this.CMenuItem_Joint_Down.Click += down;
            ledJoint.Event_Down += down;

            // Move-to-bottom for joints, attached to the editor's bottom button only.
            ledJoint.Event_Bottom += this.CMenuSwapRangeProc
                (lstJoint, this.SwapJoint, this.SwapRangeJoint, false, true);

            // すべてを選択
            this.CMenuItem_Joint_SelectAll.Click += this.CMenuSelectAllProc(this.lstJoint);

            // 名前を剛体Bの名前で設定
            this.CMenuItem_Joint_SetNameFromBody.Click += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        int[] indices = GetSelectedIndices(this.lstJoint, true);
                        if (indices.Length == 0)
                            return;

                        // Counts joints actually renamed; zero means no undo entry and no list
                        // refresh.
                        int enable = 0;

                        // For Undo
                        var undo_buffer = UndoManager.ConvertUndoBuffer(LegacyUndoType.JointList, 0, true);
                        // The undo buffer was captured above, before any name changes, so it holds
                        // the names from before renaming.
                        for (int i = 0; i < indices.Length; i++)
                        {
                            var joint = CP.SafeGet(this.m_pmx.JointList, indices[i]);
                            if (joint == null)
                                continue;

                            // The name comes from BodyB; BodyA is not consulted, and a joint whose
                            // BodyB lookup returns null keeps its name.
                            var body = CP.SafeGet(this.m_pmx.BodyList, joint.BodyB);
                            if (body == null)
                                continue;

                            // Joints already named like their BodyB are skipped and not counted.
                            if (joint.Name == body.Name)
                                continue;

                            joint.Name = body.Name;
                            ++enable;
                        }

                        if (enable <= 0)
                            return;

                        // Recorded only after at least one rename, matching the body handler.
                        UndoManager.SetUndo(undo_buffer);

                        // Rebuilds lstJoint through UpdateList_Joint inside ReSelectListCtrl so
                        // the new names appear.
                        ReSelectListCtrl(lstJoint, () => { this.UpdateList_Joint(); });
                    }
                    catch (Exception) { }
                }
            );

            this.CMenuItem_Joint_NameEdit.Click += this.CMenuNameEdit(PmxViewForm.NameEditView.ObjectType.Joint);
        }
        #endregion



        #region SetCMenuEvent_SoftBody

        /// <summary>
        /// Wires the soft-body list with append, insert-at-selection, remove, move, select-all and
        /// name editing.
        /// </summary>
        private void SetCMenuEvent_SoftBody()
        {
            // ソフトボディを追加
            EventHandler addtail = new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        var new_softbody = new PmxLib.PmxSoftBody();
                        // The name comes from CE.GetNewSoftBodyName over the current list;
                        // inserting at Count appends.
                        new_softbody.Name = CE.GetNewSoftBodyName(this.m_pmx.SoftBodyList);
                        this.InsertSoftBody(new_softbody, this.m_pmx.SoftBodyList.Count);
                    }
                    catch (Exception) { }
                }
            );
            // Append is the action shared with the editor's add button; the insert item below is
            // menu-only.
            this.CMenuItem_SoftBody_AddTail.Click += addtail;
            ledSoftBody.Event_Add += addtail;

            // ソフトボディを1つ挿入
            this.CMenuItem_SoftBody_Add.Click += new EventHandler(
                    (sender, e) =>
                    {
                        try
                        {
                            // insert at current selection
                            int index = this.lstSoftBody.SelectedIndex;
                            // With no selection, -1 becomes SoftBodyList.Count, so insertion falls
                            // back to appending.
                            if (index < 0) index = this.m_pmx.SoftBodyList.Count;

                            var new_softbody = new PmxLib.PmxSoftBody();
                            new_softbody.Name = CE.GetNewSoftBodyName(this.m_pmx.SoftBodyList);
                            this.InsertSoftBody(new_softbody, index);
                        }
                        catch (Exception) { }
                    }
                );

            // ソフトボディを削除
            EventHandler remove = this.CMenuRemoveProc(this.lstSoftBody, this.RemoveSoftBodys);
            // Removal built from lstSoftBody and RemoveSoftBodys, shared with the editor's delete
            // button.
            this.CMenuItem_SoftBody_Remove.Click += remove;
            ledSoftBody.Event_Delete += remove;

            // ソフトボディを上へ
            EventHandler up = this.CMenuSwapRangeProc
                    (this.lstSoftBody, this.SwapSoftBody, this.SwapRangeSoftBody, true, false);
            // Flags (true, false): one-step move up, shared by the menu item and the editor's up
            // button.
            this.CMenuItem_SoftBody_Up.Click += up;
            ledSoftBody.Event_Up += up;

            // Move-to-top for soft bodies, attached to the editor's top button only.
            ledSoftBody.Event_Top += this.CMenuSwapRangeProc
                    (this.lstSoftBody, this.SwapSoftBody, this.SwapRangeSoftBody, true, true);

            // ソフトボディを下へ
            EventHandler down = this.CMenuSwapRangeProc
                    (this.lstSoftBody, this.SwapSoftBody, this.SwapRangeSoftBody, false, false);
            // One-step move down, shared by the menu item and the editor's down button.
            this.CMenuItem_SoftBody_Down.Click += down;
            ledSoftBody.Event_Down += down;

            // Move-to-bottom for soft bodies, attached to the editor's bottom button only.
            ledSoftBody.Event_Bottom += this.CMenuSwapRangeProc
                (this.lstSoftBody, this.SwapSoftBody, this.SwapRangeSoftBody, false, true);

            // すべてを選択
            this.CMenuItem_SoftBody_SelectAll.Click += this.CMenuSelectAllProc(this.lstSoftBody);

            // 名前編集
            this.CMenuItem_SoftBody_NameEdit.Click += this.CMenuNameEdit(PmxViewForm.NameEditView.ObjectType.SoftBody);
        }
        #endregion


        #region SetCMenuEvent_SoftBodyAnchor

        /// <summary>
        /// Anchor rows are resolved under the selected soft body; only menu items are wired here,
        /// with no editor buttons, no add action and no top or bottom moves.
        /// </summary>
        private void SetCMenuEvent_SoftBodyAnchor()
        {
            // アンカーリングを削除
            this.CMenuItem_SoftBodyAnchor_Remove.Click +=
                this.CMenuRemoveProc(this.lstSoftBody, this.lstSoftBody_AnchorBody, this.RemoveSoftBody_AnchorBody);

            // アンカーリングを上へ
            this.CMenuItem_SoftBodyAnchor_Up.Click
                += this.CMenuSwapRangeProc(this.lstSoftBody, this.lstSoftBody_AnchorBody,
                                                this.SwapSoftBody_AnchorBody, this.SwapRangeSoftBody_AnchorBody, true, false);

            // アンカーリングを下へ
            this.CMenuItem_SoftBodyAnchor_Down.Click
                += this.CMenuSwapRangeProc(this.lstSoftBody, this.lstSoftBody_AnchorBody,
                                                this.SwapSoftBody_AnchorBody, this.SwapRangeSoftBody_AnchorBody, false, false);

            // アンカーリングをすべて選択
            this.CMenuItem_SoftBodyAnchor_SelectAll.Click += this.CMenuSelectAllProc(this.lstSoftBody_AnchorBody);
        }
        #endregion

    }
}
