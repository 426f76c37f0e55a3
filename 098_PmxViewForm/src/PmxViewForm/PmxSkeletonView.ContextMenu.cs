  /*
   * Wires the context menus of the skeleton view's anchor tree, material labels, vertex labels and
   * bone tree to handlers that edit the anchors in Pmx.Skeleton.AnchorManager. Most handlers
   * follow one path: return unless PmxDraw and Pmx.Skeleton exist, resolve the anchor of the
   * selected tree node, record undo, change the anchor or the anchor list, call
   * PmxDraw.UpdateModel_Group with Anchor set, then refresh the tree or the anchor controls. The
   * shared tables m_nodeToAnchorTable and m_acToNodeTable map tree nodes to anchor list positions
   * and back, so after a reorder or insert UpdateAnchorList runs before any node is looked up by
   * position. Handlers that differ only by a flag are built from small factory lambdas that
   * capture that flag, and the Opening handlers enable or disable items to match the current
   * selection. Each call of InitializeCMenuEvent attaches every handler again.
   */
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;
  using PmxLib;
  using PmxEditor;
  using PMXDraw = PmxViewForm.PMXDraw;

  namespace PmxViewForm
  {
      internal partial class PmxSkeletonView : Form
      {
          #region initialize
          /// <summary>
          /// Only attaches delegates; nothing below runs until the user opens a menu or clicks an
          /// item.
          /// </summary>
          private void InitializeCMenuEvent()
          {
              #region Bone
              #region add anchor
              // Event_AddAnchor_Click is a factory that returns a handler bound to the given
              // shape, so each item gets its own delegate; the Bone menu and the Node menu share
              // the same factory and therefore the same add logic.
              CMenuItem_Bone_AddAnchor_Cube.Click     += Event_AddAnchor_Click(AnchorShape.Cube);
              CMenuItem_Bone_AddAnchor_Sphere.Click   += Event_AddAnchor_Click(AnchorShape.Sphere);
              CMenuItem_Bone_AddAnchor_Cylinder.Click += Event_AddAnchor_Click(AnchorShape.Cylinder);
              CMenuItem_Bone_AddAnchor_Capsule.Click  += Event_AddAnchor_Click(AnchorShape.Capsule);

              CMenuItem_Node_AddAnchor_Cube.Click     += Event_AddAnchor_Click(AnchorShape.Cube);
              CMenuItem_Node_AddAnchor_Sphere.Click   += Event_AddAnchor_Click(AnchorShape.Sphere);
              CMenuItem_Node_AddAnchor_Cylinder.Click += Event_AddAnchor_Click(AnchorShape.Cylinder);
              CMenuItem_Node_AddAnchor_Capsule.Click  += Event_AddAnchor_Click(AnchorShape.Capsule);
              #endregion

              CMenuItem_Node_DupliAnchor.Click += Event_DupliAnchor_Click;

              #region change shape
              // Shape changes use one fixed handler per shape instead of a factory; the anchor
              // node Opening handler disables the item for the shape the anchor already has.
              CMenuItem_Anchor_ChangeShape_Cube.Click     += Event_ChangeAnchorShape_Cube;
              CMenuItem_Anchor_ChangeShape_Sphere.Click   += Event_ChangeAnchorShape_Sphere;
              CMenuItem_Anchor_ChangeShape_Cylinder.Click += Event_ChangeAnchorShape_Cylinder;
              CMenuItem_Anchor_ChangeShape_Capsule.Click  += Event_ChangeAnchorShape_Capsule;
              #endregion

              #region add child anchor
              // Child anchors also come from a shape-bound factory; the Opening handler disables
              // this submenu when the selected anchor is itself a child.
              CMenuItem_Node_AddChildAnchor_Cube.Click     += Event_AddChildAnchor_Click(AnchorShape.Cube);
              CMenuItem_Node_AddChildAnchor_Sphere.Click   += Event_AddChildAnchor_Click(AnchorShape.Sphere);
              CMenuItem_Node_AddChildAnchor_Cylinder.Click += Event_AddChildAnchor_Click(AnchorShape.Cylinder);
              CMenuItem_Node_AddChildAnchor_Capsule.Click  += Event_AddChildAnchor_Click(AnchorShape.Capsule);
              #endregion

              CMenuItem_Node_RemoveAnchor.Click += Event_RemoveAnchor_Click;
              #endregion

              #region Node
              // A TreeView does not move its selection on a right-click, so the node under the
              // pointer is selected first; the Opening and item handlers below all work from
              // tvBoneAnchor.SelectedNode and would otherwise act on the previously selected node.
              // Clicking empty space leaves the selection as it was because GetNodeAt returns null
              // there.
              tvBoneAnchor.MouseDown += (sender, e) =>
              {
                  try
                  {
                      TreeView tv = sender as TreeView;
                      if (tv == null) return;

                      if (e.Button == System.Windows.Forms.MouseButtons.Right)
                      {
                          TreeNode node = tv.GetNodeAt(e.Location);
                          if (node != null)
                          {
                              tv.SelectedNode = node;
                          }
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Recomputes the enabled state of the anchor tree menu each time it opens, so the
              // items match the node chosen by the right-click above.
              cmAnchorNode.Opening += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;
                      TreeNode node = tvBoneAnchor.SelectedNode;

                      // With no selected node neither move item can act, so both are disabled and
                      // the rest of the menu is left as is.
                      if (node == null)
                      {
                          CMenuItem_Node_Up.Enabled = false;
                          CMenuItem_Node_Down.Enabled = false;
                          return;
                      }
                      CMenuItem_Node_Up.Enabled = true;
                      CMenuItem_Node_Down.Enabled = true;

                      // Moving is limited to sibling order: the first sibling cannot go up and the
                      // last cannot go down, since the move handlers swap with PrevNode or
                      // NextNode.
                      if (node.PrevNode == null)
                      {
                          CMenuItem_Node_Up.Enabled = false;
                      }
                      if (node.NextNode == null)
                      {
                          CMenuItem_Node_Down.Enabled = false;
                      }
                      // Only nodes that stand for an anchor are in m_nodeToAnchorTable; for any
                      // other node the shape, mirror and duplicate items keep their previous
                      // states.
                      if (m_nodeToAnchorTable.ContainsKey(node))
                      {
                          int index = m_nodeToAnchorTable[node];
                          Anchor ac = Pmx.Skeleton.AnchorManager[index];
                          if (ac != null)
                          {
                              // All four shape items start enabled and the switch turns off the
                              // one matching the current shape; for example a Sphere anchor offers
                              // Cube, Cylinder and Capsule.
                              CMenuItem_Anchor_ChangeShape_Cube.Enabled = true;
                              CMenuItem_Anchor_ChangeShape_Sphere.Enabled = true;
                              CMenuItem_Anchor_ChangeShape_Cylinder.Enabled = true;
                              CMenuItem_Anchor_ChangeShape_Capsule.Enabled = true;
                              
                              switch (ac.Shape)
                              {
                                  case AnchorShape.Cube:
                                      CMenuItem_Anchor_ChangeShape_Cube.Enabled = false;
                                      break;

                                  case AnchorShape.Sphere:
                                      CMenuItem_Anchor_ChangeShape_Sphere.Enabled = false;
                                      break;

                                  case AnchorShape.Cylinder:
                                      CMenuItem_Anchor_ChangeShape_Cylinder.Enabled = false;
                                      break;

                                  case AnchorShape.Capsule:
                                      CMenuItem_Anchor_ChangeShape_Capsule.Enabled = false;
                                      break;
                              }
                          }
                          // Add and add-child default to enabled and are turned off again only in
                          // the child branch below.
                          CMenuItem_Node_AddAnchor.Enabled = true;
                          CMenuItem_Node_AddChildAnchor.Enabled = true;

                          // Three exclusive cases, tested in this order: a mirror anchor may only
                          // be converted back with MirrorTo, so mirroring, shape change and
                          // duplication are off; a child anchor may change shape and be duplicated
                          // but cannot be mirrored or get siblings or children from this menu; any
                          // other anchor may be mirrored but has no mirror to convert. A mirror
                          // anchor that is also a child takes the mirror branch because IsMirror
                          // is tested first.
                          bool isChild = Pmx.Skeleton.AnchorManager.IsChildAnchor(index);
                          if (ac.IsMirror)
                          {
                              CMenuItem_Anchor_AddMirror.Enabled = false;
                              CMenuItem_Anchor_MirrorTo.Enabled = true;
                              CMenuItem_Anchor_ChangeShape.Enabled = false;
                              CMenuItem_Node_DupliAnchor.Enabled = false;
                          }
                          else if (isChild)
                          {
                              CMenuItem_Anchor_AddMirror.Enabled = false;
                              CMenuItem_Anchor_MirrorTo.Enabled = false;
                              CMenuItem_Anchor_ChangeShape.Enabled = true;
                              CMenuItem_Node_DupliAnchor.Enabled = true;
                              CMenuItem_Node_AddAnchor.Enabled = false;
                              CMenuItem_Node_AddChildAnchor.Enabled = false;
                          }
                          else
                          {
                              CMenuItem_Anchor_AddMirror.Enabled = true;
                              CMenuItem_Anchor_MirrorTo.Enabled = false;
                              CMenuItem_Anchor_ChangeShape.Enabled = true;
                              CMenuItem_Node_DupliAnchor.Enabled = true;                              
                          }
                      }                     
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Swaps the selected anchor with the anchor of the node just above it. Both nodes
              // must map to anchors; ix0 and ix1 are their positions in AnchorList, so the swap
              // happens in the list and the tree is refreshed from it afterwards.
              CMenuItem_Node_Up.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      TreeNode node = tvBoneAnchor.SelectedNode;
                      if (node != null && m_nodeToAnchorTable.ContainsKey(node)
                          && node.PrevNode != null && m_nodeToAnchorTable.ContainsKey(node.PrevNode))
                      {
                          int ix0 = m_nodeToAnchorTable[node];
                          int ix1 = m_nodeToAnchorTable[node.PrevNode];

                          // The whole anchor list is recorded for undo before the swap, since two
                          // positions change at once; the swap runs inside Pmx.EditWithRefIndex
                          // with ObjectType.Anchor, the wrapper this file uses for edits that
                          // reorder or insert anchors.
                          UndoManager.SetUndo(LegacyUndoType.AnchorList, -1);
                          Pmx.EditWithRefIndex((pmx) =>
                          {
                              List<Anchor> list = Pmx.Skeleton.AnchorManager.AnchorList;
                              // A three-step swap through a temporary; with ix0 = 3 and ix1 = 2
                              // the moved anchor ends at position 2 and its former neighbour at 3.
                              Anchor after = list[ix0];
                              list[ix0] = list[ix1];
                              list[ix1] = after;
                          }, PmxObjectIndexManager.ObjectType.Anchor);
                          // The model update runs first, then UpdateAnchorList refreshes the tree
                          // and the node tables from the new order.
                          PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                          UpdateAnchorList();

                          // After the swap position ix1 holds the anchor that was moved, so
                          // selecting the node for ix1 keeps the selection on it; the lookup comes
                          // after UpdateAnchorList so it reads the table as refreshed.
                          if (m_acToNodeTable.ContainsKey(ix1))
                          {
                              tvBoneAnchor.SelectedNode = m_acToNodeTable[ix1];
                          }
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Same steps as the Up handler but with the next sibling; ix1 is then the moved
              // anchor's new position, for example 2 moving down to 3.
              CMenuItem_Node_Down.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      TreeNode node = tvBoneAnchor.SelectedNode;
                      if (node != null && m_nodeToAnchorTable.ContainsKey(node)
                          && node.NextNode != null && m_nodeToAnchorTable.ContainsKey(node.NextNode))
                      {
                          int ix0 = m_nodeToAnchorTable[node];
                          int ix1 = m_nodeToAnchorTable[node.NextNode];

                          UndoManager.SetUndo(LegacyUndoType.AnchorList, -1);
                          Pmx.EditWithRefIndex((pmx) =>
                          {
                              List<Anchor> list = Pmx.Skeleton.AnchorManager.AnchorList;
                              Anchor after = list[ix0];
                              list[ix0] = list[ix1];
                              list[ix1] = after;
                          }, PmxObjectIndexManager.ObjectType.Anchor);

                          PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                          UpdateAnchorList();

                          if (m_acToNodeTable.ContainsKey(ix1))
                          {
                              tvBoneAnchor.SelectedNode = m_acToNodeTable[ix1];
                          }
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Creates a mirror of the selected anchor and inserts it right after the original.
              // The guards run in order: a mirror anchor, a child anchor, or an anchor that
              // already has a mirror is refused with a warning, and a null result from
              // ToMirrorAnchor is reported as a failure; none of these cases changes anything or
              // records undo.
              CMenuItem_Anchor_AddMirror.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      int index;
                      // GetNodeSelectedAnchor gives the anchor of the selected node and, through
                      // index, its AnchorList position; a null anchor ends the handler with no
                      // change.
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      if (ac.IsMirror)
                      {
                          MessageBox.Show("ミラーアンカーはミラー化できません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                          return;
                      }
                      if (Pmx.Skeleton.AnchorManager.IsChildAnchor(ac))
                      {
                          MessageBox.Show("子アンカーのミラー化はできません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                          return;
                      }

                      int mir_index;
                      Anchor mirror = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out mir_index);
                      if (mirror != null)
                      {
                          MessageBox.Show("既にミラーアンカーが存在します.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                          return;
                      }

                      mirror = Pmx.Skeleton.AnchorManager.ToMirrorAnchor(index);
                      if (mirror == null)
                      {
                          MessageBox.Show("ミラーアンカーの作成に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                          return;
                      }
                      // The proposed mirror name and the current anchor list go to
                      // CE.GetNewAnchorName, and the mirror takes the returned name before it is
                      // inserted.
                      mirror.Name = CE.GetNewAnchorName(Pmx.Skeleton.AnchorManager.AnchorList, mirror.Name, true);

                      // Undo is recorded only after every check has passed, so a refused request
                      // leaves no undo entry.
                      UndoManager.SetUndo(LegacyUndoType.AnchorList, -1);
                      Pmx.EditWithRefIndex((pmx) =>
                      {
                          // Both RefMirrorAnchor links are set inside the edit so the pair refers
                          // to each other; inserting at index + 1 puts the mirror directly below
                          // its source, so a source at 4 gives a mirror at 5 and every later
                          // anchor moves down one position.
                          mirror.RefMirrorAnchor = ac;
                          ac.RefMirrorAnchor = mirror;
                          Pmx.Skeleton.AnchorManager.AnchorList.Insert(index + 1, mirror);
                      }, PmxObjectIndexManager.ObjectType.Anchor);
                      PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

                      UpdateAnchorList();

                      // Selection moves to the new mirror at index + 1. Assigning null first makes
                      // the next assignment a real change, so the tree raises its selection events
                      // even if the node at that position was already selected.
                      if (m_acToNodeTable.ContainsKey(index + 1))
                      {
                          tvBoneAnchor.SelectedNode = null;
                          tvBoneAnchor.SelectedNode = m_acToNodeTable[index + 1];
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Converts a selected mirror anchor into a normal anchor after a Yes/No confirmation
              // whose text says it cannot be mirrored again; a non-mirror anchor gets a warning
              // and nothing changes.
              CMenuItem_Anchor_MirrorTo.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      if (!ac.IsMirror)
                      {
                          MessageBox.Show("ミラーアンカーではありません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                          return;
                      }
                      if (MessageBox.Show("通常アンカーへ変換しますか？(再ミラー化はできません).", "確認",
                          MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;

                      // Undo is recorded for this one index with LegacyUndoType.AnchorAdd before
                      // MirrorTo runs; this edit is not wrapped in EditWithRefIndex.
                      UndoManager.SetUndo(LegacyUndoType.AnchorAdd, index);
                      Pmx.Skeleton.AnchorManager.MirrorTo(index);

                      PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                      UpdateAnchorList();

                      // The converted anchor is reselected at the same index, with the same
                      // null-then-node assignment as in AddMirror.
                      if (m_acToNodeTable.ContainsKey(index))
                      {
                          tvBoneAnchor.SelectedNode = null;
                          tvBoneAnchor.SelectedNode = m_acToNodeTable[index];
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };
              #endregion

              #region Group
              // Factory: for true or false it returns a handler that sets Enable on every anchor
              // and copies the value into the matching tree node's checkbox. Each Invoke below
              // builds a separate delegate capturing its own check value.
              Func<bool, EventHandler> event_AllCheckAnchor = (check) => (sender, e) =>
              {                  
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;
                      try
                      {
                          // m_initFlag stays true while checkboxes are changed from code and is
                          // cleared in finally, so it cannot remain set if the loop throws;
                          // anything reading it during these Checked changes sees the flag raised.
                          m_initFlag = true;
                          for (int i = 0; i < Pmx.Skeleton.AnchorManager.AnchorCount; i++)
                          {
                              Anchor ac = Pmx.Skeleton.AnchorManager.AnchorList[i];
                              ac.Enable = check;
                              // Anchors without a node in m_acToNodeTable still get Enable
                              // changed; only the checkbox update is skipped.
                              if (m_acToNodeTable.ContainsKey(i))
                              {
                                  m_acToNodeTable[i].Checked = ac.Enable;
                              }
                          }
                      }
                      finally
                      {
                          m_initFlag = false;
                      }
                      // One model update after the loop covers all anchors instead of one per
                      // change.
                      PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                  }  
                  catch (Exception ex)
                  {
                  }
              };

              // The context menu items and the main menu items are built from the same factory, so
              // both show or hide all anchors the same way.
              CMenuItem_Anchor_AllVisible.Click += event_AllCheckAnchor.Invoke(true);
              CMenuItem_Anchor_AllUnvisible.Click += event_AllCheckAnchor.Invoke(false);
              MenuItem_Anchor_AllVisible.Click +=  event_AllCheckAnchor.Invoke(true);
              MenuItem_Anchor_AllUnvisible.Click += event_AllCheckAnchor.Invoke(false);

              // Shows only the selected anchor: position checkIndex gets Enable true and every
              // other anchor false. With five anchors and the third selected, positions 0, 1, 3
              // and 4 are hidden and 2 is shown. The loop reuses ac for each anchor in turn.
              CMenuItem_Anchor_OnlyVisible.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      int checkIndex;
                      Anchor ac = GetNodeSelectedAnchor(out checkIndex);
                      if (ac == null) return;

                      try
                      {
                          m_initFlag = true;

                          for (int i = 0; i < Pmx.Skeleton.AnchorManager.AnchorCount; i++)
                          {
                              ac = Pmx.Skeleton.AnchorManager.AnchorList[i];
                              if (i == checkIndex) ac.Enable = true;
                              else ac.Enable = false;

                              if (m_acToNodeTable.ContainsKey(i))
                              {
                                  m_acToNodeTable[i].Checked = ac.Enable;
                              }
                          }
                      }
                      finally
                      {
                          m_initFlag = false;
                      }
                      PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Selects the vertices that CreateVertexAnchorData returns for the selected anchor
              // alone; an empty result goes through SetSelectedIndex with -1 instead of an empty
              // array, and UpdateDraw then repaints.
              CMenuItem_Anchor_SelectVertex.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;
                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      WeightAnchorManager.VertexAnchorData[] list
                           = Pmx.Skeleton.AnchorManager.CreateVertexAnchorData(Pmx, new int[] { index }, true);

                      if (list.Length == 0)
                      {
                          PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, -1, true);
                      }
                      else
                      {
                          // Only the Index of each VertexAnchorData is needed for selection, so it
                          // is copied into a plain int array.
                          int[] sel_ix = new int[list.Length];
                          for (int i = 0; i < list.Length; i++)
                          {
                              sel_ix[i] = list[i].Index;
                          }
                          PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, sel_ix, true);
                      }
                      PmxDraw.UpdateDraw();
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Like SelectVertex but over many anchors: the selected anchor only has to exist,
              // and the vertex data is built from every anchor that is enabled and whose Bone
              // passes CP.InRange against Pmx.BoneList.
              CMenuItem_Anchor_SelectVertexAll.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      List<Anchor> ac_list = Pmx.Skeleton.AnchorManager.AnchorList;
                      // An empty anchor list ends here before the selection is touched.
                      if (ac_list.Count <= 0)
                      {
                          return;
                      }

                      // ac_ix holds positions in AnchorList, not anchor objects, with capacity for
                      // every anchor qualifying; anchors 0 and 2 enabled and 1 disabled give [0,
                      // 2] when both Bone values pass the check.
                      List<int> ac_ix = new List<int>(ac_list.Count);
                      for (int i = 0; i < ac_list.Count; i++)
                      {
                          if (ac_list[i].Enable && CP.InRange(Pmx.BoneList, ac_list[i].Bone))
                          {
                              ac_ix.Add(i);
                          }
                      }

                      WeightAnchorManager.VertexAnchorData[] list = Pmx.Skeleton.AnchorManager.CreateVertexAnchorData(Pmx, ac_ix.ToArray(), true);

                      if (list.Length == 0)
                      {
                          PmxDraw.SetSelectedIndex(PMXDraw.SelectObjectType.Vertex, -1, true);
                      }
                      else
                      {
                          int[] sel_ix = new int[list.Length];
                          for (int i = 0; i < list.Length; i++)
                          {
                              sel_ix[i] = list[i].Index;
                          }
                          PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, sel_ix, true);
                      }
                      PmxDraw.UpdateDraw();
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Set and add for both mask and exception materials take their indices from the
              // parts currently shown, so they are enabled only while the selector shows
              // materials; the handler rechecks the same rule. Show is enabled when the selected
              // anchor has any mask or exception material.
              cmMaterial.Opening += (sender, e) =>
              {
                  try
                  {
                      bool flag = true;
                      if (ParentView.SelectView.ShowState != PmxViewSelector.VertexShowType.Material)
                      {
                          flag = false;
                      }

                      CMenuItem_Material_Set.Enabled = flag;
                      CMenuItem_Material_Add.Enabled = flag;

                      CMenuItem_MaterialEx_Set.Enabled = flag;
                      CMenuItem_MaterialEx_Add.Enabled = flag;

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      if (ac.MaskMaterialList.Count > 0 || ac.ExceptMaterialList.Count > 0)
                      {
                          CMenuItem_Material_Show.Enabled = true;
                      }
                      else
                      {
                          CMenuItem_Material_Show.Enabled = false;
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Finds the control a context menu was opened on by going from the clicked item to
              // its owning ContextMenuStrip and reading SourceControl. The material and vertex
              // handlers compare the result with lblMaskMaterial or lblMaskVertex to choose the
              // mask list over the exception list, so one menu serves both labels. Any other
              // sender yields null, which equals neither label and selects the exception list.
              Func<object, Control> getCMenuSrcCtrl = (sender) =>
              {
                  if (sender == null) return null;
                  var tsmi = sender as ToolStripMenuItem;
                  if (tsmi == null) return null;
                  var ctms = tsmi.Owner as ContextMenuStrip;
                  if (ctms == null) return null;

                  return ctms.SourceControl;
              };

              // Factory for four handlers: set chooses between replacing the target list and
              // merging into it, visible chooses whether shown or hidden materials are taken.
              // Which list is the target, mask or exception, depends on the label that opened the
              // menu.
              Func<bool, bool, EventHandler> event_addMaterial = (set, visible) => (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      // With no materials there is nothing to add; the show-state check repeats
                      // the rule of the Opening handler.
                      if (Pmx.MaterialList.Count <= 0) return;

                      bool mask =  getCMenuSrcCtrl(sender) == lblMaskMaterial;

                      if (ParentView.SelectView.ShowState != PmxViewSelector.VertexShowType.Material)
                      {
                          return;
                      }

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      // Material indices are positions in PmxDraw.PmxModel.EnableParts. With
                      // EnableParts [true, false, true], visible gives [0, 2] and hidden gives
                      // [1].
                      List<int> list = new List<int>(Pmx.MaterialList.Count);
                      if (visible)
                      {
                          for (int i = 0; i < PmxDraw.PmxModel.EnableParts.Length; i++)
                          {
                              if (PmxDraw.PmxModel.EnableParts[i])
                              {
                                  list.Add(i);
                              }
                          }
                      }
                      else
                      {
                          for (int i = 0; i < PmxDraw.PmxModel.EnableParts.Length; i++)
                          {
                              if (!PmxDraw.PmxModel.EnableParts[i])
                              {
                                  list.Add(i);
                              }
                          }
                      }

                      // An empty result is refused with a warning before any undo is recorded.
                      if (list.Count <= 0)
                      {
                          MessageBox.Show("対象の材質がありません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                          return;
                      }

                      // Putting every material into the mask list asks for confirmation first; an
                      // exception list covering all materials is not confirmed.
                      if (mask && list.Count == Pmx.MaterialList.Count)
                      {
                          if (MessageBox.Show("全ての材質が対象となります.よろしいですか?", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                          {
                              return;
                          }
                      }

                      // Undo for the single anchor is recorded once, before either list changes.
                      UndoManager.SetUndo(LegacyUndoType.Anchor, index);
                      if (mask)
                      {
                          if (set)
                          {
                              ac.MaskMaterialList.Clear();
                              ac.MaskMaterialList.AddRange(list);
                          }
                          else
                          {
                              // Merge mode: the existing list becomes a table used for ContainsKey
                              // checks, so no index is added twice. Mask [2, 5] merged with [0, 2]
                              // adds only 0, and the Sort below gives [0, 2, 5].
                              Dictionary<int, int> ex_material_table = CP.ListToTable<int>(ac.MaskMaterialList);
                              for (int i = 0; i < list.Count; i++)
                              {
                                  if (!ex_material_table.ContainsKey(list[i]))
                                  {
                                      ac.MaskMaterialList.Add(list[i]);
                                  }
                              }
                          }
                          // Sorting after both set and merge keeps the list in ascending order.
                          ac.MaskMaterialList.Sort();
                      }
                      else
                      {
                          if (set)
                          {
                              ac.ExceptMaterialList.Clear();
                              ac.ExceptMaterialList.AddRange(list);
                          }
                          else
                          {
                              // The same duplicate-free merge, applied to the exception list.
                              Dictionary<int, int> ex_material_table = CP.ListToTable<int>(ac.ExceptMaterialList);
                              for (int i = 0; i < list.Count; i++)
                              {
                                  if (!ex_material_table.ContainsKey(list[i]))
                                  {
                                      ac.ExceptMaterialList.Add(list[i]);
                                  }
                              }
                          }
                          ac.ExceptMaterialList.Sort();
                      }

                      // After the model update SetCtrl_Anchor receives the edited anchor, as in
                      // every handler here that changes its mask or exception lists.
                      PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                      SetCtrl_Anchor(ac);
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Set replaces and Add merges; the first pair takes shown materials, the second pair
              // hidden ones.
              CMenuItem_Material_Set.Click += event_addMaterial.Invoke(true, true);
              CMenuItem_Material_Add.Click += event_addMaterial.Invoke(false, true);
              CMenuItem_MaterialEx_Set.Click += event_addMaterial.Invoke(true, false);
              CMenuItem_MaterialEx_Add.Click += event_addMaterial.Invoke(false, false);

              // Clears the mask or exception material list, chosen by the label the menu was
              // opened on; an already empty list returns early, so no undo entry is made for a
              // request that would change nothing.
              CMenuItem_Material_Clear.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      bool mask = getCMenuSrcCtrl(sender) == lblMaskMaterial;
                      if (mask)
                      {
                          if (ac.MaskMaterialList.Count <= 0) return;
                      }
                      else
                      {
                          if (ac.ExceptMaterialList.Count <= 0) return;
                      }

                      UndoManager.SetUndo(LegacyUndoType.Anchor, index);
                      if (mask)
                      {
                          ac.MaskMaterialList.Clear();
                      }
                      else
                      {
                          ac.ExceptMaterialList.Clear();
                      }

                      PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                      SetCtrl_Anchor(ac);
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Switches the selector to material view and shows the materials the anchor would
              // cover: the mask list, or all materials when the mask is empty, minus the exception
              // list. With four materials, an empty mask and exceptions [1, 3], materials 0 and 2
              // are shown.
              CMenuItem_Material_Show.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      if (ac.MaskMaterialList.Count > 0 || ac.ExceptMaterialList.Count > 0)
                      {
                          PmxViewSelector pvs = ParentView.SelectView;
                          if (pvs.ShowState != PmxViewSelector.VertexShowType.Material)
                          {
                              pvs.ShowState = PmxViewSelector.VertexShowType.Material;
                          }
                          pvs.EnableSelectParts = true;

                          Dictionary<int, int> mask_table = null;
                          if (ac.MaskMaterialList.Count > 0)
                          {
                              mask_table = CP.ListToTable(ac.MaskMaterialList);
                          }
                          else
                          {
                              // An empty mask stands for every material, so a table of all indices
                              // 0 to Count - 1 is built; only its keys are used.
                              mask_table = new Dictionary<int, int>(Pmx.MaterialList.Count);
                              for (int i = 0; i < Pmx.MaterialList.Count; i++)
                              {
                                  mask_table.Add(i, 0);
                              }
                          }

                          // Exceptions that are not in the table are skipped by the ContainsKey
                          // check.
                          foreach (int ix in ac.ExceptMaterialList)
                          {
                              if (mask_table.ContainsKey(ix))
                              {
                                  mask_table.Remove(ix);
                              }
                          }

                          pvs.SetShowState(PmxViewSelector.VertexShowType.Material, mask_table.Keys.ToArray(), true);
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };
              #endregion

              #region Vertex
              // Set and Add need a vertex selection in the view, so they are enabled only when at
              // least one vertex is selected; Select is enabled when the anchor has any mask or
              // exception vertex.
              cmVertex.Opening += (sender, e) =>
              {
                  try
                  {
                      bool selflag = PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) > 0;
                      CMenuItem_Vertex_Set.Enabled = selflag;
                      CMenuItem_Vertex_Add.Enabled = selflag;

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      if (ac.MaskVertexList.Count > 0 || ac.ExceptVertexList.Count > 0)
                      {
                          CMenuItem_Vertex_Select.Enabled = true;
                      }
                      else
                      {
                          CMenuItem_Vertex_Select.Enabled = false;
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Vertex counterpart of event_addMaterial: the source is the current vertex
              // selection instead of material parts, set again picks replace over merge, and the
              // label under the menu chooses mask or exception.
              Func<bool, EventHandler> event_addVertex = (set) => (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      bool mask = getCMenuSrcCtrl(sender) == lblMaskVertex;

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      // An empty selection returns before undo is recorded. Selecting every vertex
                      // for the mask asks for confirmation, while the same selection for the
                      // exception list does not.
                      int[] list = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                      if (list.Length == 0) return;

                      if (mask && list.Length == Pmx.VertexList.Count)
                      {
                          if (MessageBox.Show("全ての頂点が対象となります.よろしいですか?", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                          {
                              return;
                          }
                      }

                      UndoManager.SetUndo(LegacyUndoType.Anchor, index);
                      if (mask)
                      {
                          if (set)
                          {
                              ac.MaskVertexList.Clear();
                              ac.MaskVertexList.AddRange(list);
                          }
                          else
                          {
                              // Merge without duplicates and then sort, as in the material
                              // handler; mask [4, 9] with selection [9, 1] becomes [1, 4, 9].
                              Dictionary<int, int> ex_vertex_table = CP.ListToTable(ac.MaskVertexList);
                              for (int i = 0; i < list.Length; i++)
                              {
                                  if (!ex_vertex_table.ContainsKey(list[i]))
                                  {
                                      ac.MaskVertexList.Add(list[i]);
                                  }
                              }
                          }
                          ac.MaskVertexList.Sort();
                      }
                      else
                      {
                          if (set)
                          {
                              ac.ExceptVertexList.Clear();
                              ac.ExceptVertexList.AddRange(list);
                          }
                          else
                          {
                              Dictionary<int, int> ex_vertex_table = CP.ListToTable(ac.ExceptVertexList);
                              for (int i = 0; i < list.Length; i++)
                              {
                                  if (!ex_vertex_table.ContainsKey(list[i]))
                                  {
                                      ac.ExceptVertexList.Add(list[i]);
                                  }
                              }
                          }
                          ac.ExceptVertexList.Sort();
                      }

                      PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                      SetCtrl_Anchor(ac);
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Only the set or merge choice is bound here; mask or exception is decided at click
              // time from the source label.
              CMenuItem_Vertex_Set.Click += event_addVertex.Invoke(true);
              CMenuItem_Vertex_Add.Click += event_addVertex.Invoke(false);

              // Clears one vertex list with the same label rule and empty-list early return as the
              // material Clear handler.
              CMenuItem_Vertex_Clear.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      bool mask = getCMenuSrcCtrl(sender) == lblMaskVertex;
                      if (mask)
                      {
                          if (ac.MaskVertexList.Count <= 0) return;
                      }
                      else
                      {
                          if (ac.ExceptVertexList.Count <= 0) return;
                      }

                      UndoManager.SetUndo(LegacyUndoType.Anchor, index);
                      if (mask)
                      {
                          ac.MaskVertexList.Clear();
                      }
                      else
                      {
                          ac.ExceptVertexList.Clear();                          
                      }

                      PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                      SetCtrl_Anchor(ac);
                  }
                  catch (Exception ex)
                  {
                  }
              };

              // Selects the vertices the anchor would cover: the mask list, or all vertices when
              // the mask is empty, minus the exception list. With 100 vertices, no mask and
              // exceptions [0, 1], vertices 2 to 99 are handed to SetSelectedIndices and the view
              // is repainted.
              CMenuItem_Vertex_Select.Click += (sender, e) =>
              {
                  try
                  {
                      if (PmxDraw == null || Pmx.Skeleton == null) return;

                      int index;
                      Anchor ac = GetNodeSelectedAnchor(out index);
                      if (ac == null) return;

                      if (ac.MaskVertexList.Count > 0 || ac.ExceptVertexList.Count > 0)
                      {
                          Dictionary<int, int> mask_table = null;
                          if (ac.MaskVertexList.Count > 0)
                          {
                              mask_table = CP.ListToTable(ac.MaskVertexList);
                          }
                          else
                          {
                              mask_table = new Dictionary<int, int>(Pmx.VertexList.Count);
                              for (int i = 0; i < Pmx.VertexList.Count; i++)
                              {
                                  mask_table.Add(i, 0);
                              }
                          }

                          foreach (int ix in ac.ExceptVertexList)
                          {
                              if (mask_table.ContainsKey(ix))
                              {
                                  mask_table.Remove(ix);
                              }
                          }

                          PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex,
                              mask_table.Keys.ToArray(), true);

                          PmxDraw.UpdateDraw();
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };
              #endregion

              #region Bone
              // Checks or unchecks every bone node, taking the nodes from the keys of
              // m_nodeToBoneTable, so tree nodes not in that table are untouched. Unlike the
              // anchor loops, m_initFlag is not raised here, so any handler watching node checks
              // runs for every node.
              Func<bool, EventHandler> event_CheckAllBone = (flag) => (sender, e) =>
              {
                  try
                  {
                      foreach (TreeNode node in m_nodeToBoneTable.Keys)
                      {
                          node.Checked = flag;
                      }
                  }
                  catch (Exception ex)
                  {
                  }
              };

              CMenuItem_Bone_CheckAll.Click += event_CheckAllBone.Invoke(true);
              CMenuItem_Bone_NonCheckAll.Click += event_CheckAllBone.Invoke(false);
              #endregion
          }
          #endregion 
      }
  }
