/*
 * Implements the anchor editing actions of the skeleton view. Six buttons select groups of an
 * anchor's vertices. Other actions add, duplicate, remove or re-parent anchors, and convert an
 * anchor between cube, sphere, cylinder and capsule shapes. A typical edit first checks that
 * PmxDraw and Pmx.Skeleton exist and records an undo entry. It then changes AnchorList inside
 * Pmx.EditWithRefIndex for ObjectType.Anchor, redraws with UpdateModel_Group(Anchor = true), and
 * rebuilds the tree with UpdateAnchorList. Finally it reselects a node through m_acToNodeTable,
 * which is only valid after that rebuild. The PosToShape_* helpers compute region points from the
 * current anchor's positions, and ChangeAnchorShape swaps in a new anchor, plus its mirror with
 * X-negated points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Diagnostics;
using System.Windows.Forms;
using PmxEditor;
using PmxLib;
using SlimDX;

namespace PmxViewForm
{
    internal partial class PmxSkeletonView : Form
    {
        /// <summary>
        /// Wires six buttons to handlers built by one factory; each handler chooses a subset of the
        /// selected anchor's vertex indices from its own index n (0–5) and the anchor's shape.
        /// Exceptions during wiring are only written to debug output.
        /// </summary>
        private void InitializeVSButtonEvent()
        {
            try
            {
                // [頂点選択] 頂点選択ボタン
                Func<int, EventHandler> createHandler = ((int n) =>
                {
                    return (EventHandler)((object sender, EventArgs e) =>
                    {
                        try
                        {
                            if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                                return;
                            int ax;
                            // ax receives the list index of the anchor behind the selected tree
                            // node; it is needed below to look up that anchor's vertex indices.
                            Anchor ac = this.GetNodeSelectedAnchor(out ax);
                            if (ac == null)
                                return;
                            // For a mirror node, both the anchor and ax are replaced by the
                            // counterpart that GetMirrorAnchor returns, so the vertex selection is
                            // made on that anchor; with no counterpart nothing happens.
                            if (ac.IsMirror)
                            {
                                ac = this.Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out ax);
                                if (ac == null)
                                    return;
                            }
                            // FixR is only read from anchors implementing IRAnchor; when true, the
                            // n == 1 button selects nothing for sphere, cylinder and capsule
                            // anchors.
                            bool fixr = false;
                            if(ac is IRAnchor)
                                 fixr= (ac as IRAnchor).FixR;
                            // The cube cases below read eight entries, 0–3 and 4–7, so a cube's
                            // index array must hold at least eight values.
                            int[] acVert = this.Pmx.Skeleton.AnchorManager.GetAnchorVertexIndices(ax);
                            int[] vx = null;
                            switch (ac.Shape)
                            {
                                case AnchorShape.Cube:
                                    // Face table: n=0 uses 0–3, n=1 uses 4–7, n=2 uses 2,3,6,7,
                                    // n=3 uses 0,1,4,5, n=4 uses 1,2,5,6, n=5 uses 0,3,4,7. For
                                    // example, the third button (n=2) selects acVert[2],
                                    // acVert[3], acVert[6] and acVert[7].
                                    switch (n)
                                    {
                                        case 0: // 前面
                                            vx = new int[] { acVert[0], acVert[1], acVert[2], acVert[3] };
                                            break;
                                        case 1: // 後面
                                            vx = new int[] { acVert[4], acVert[5], acVert[6], acVert[7] };
                                            break;
                                        case 2: // 上面
                                            vx = new int[] { acVert[2], acVert[3], acVert[6], acVert[7] };
                                            break;
                                        case 3: // 下面
                                            vx = new int[] { acVert[0], acVert[1], acVert[4], acVert[5] };
                                            break;
                                        case 4: // 右面
                                            vx = new int[] { acVert[1], acVert[2], acVert[5], acVert[6] };
                                            break;
                                        case 5: // 左面
                                            vx = new int[] { acVert[0], acVert[3], acVert[4], acVert[7] };
                                            break;
                                    }
                                    break;
                                case AnchorShape.Sphere:
                                    // For a sphere, n=0 selects acVert[0], and n=1 selects
                                    // acVert[1] only when FixR is false; buttons three to six
                                    // leave vx null.
                                    if (n == 0 || (n == 1 && !fixr))
                                    {
                                        vx = new int[] { acVert[n] };
                                    }
                                    break;
                                case AnchorShape.Cylinder:
                                case AnchorShape.Capsule:
                                    // For a cylinder or capsule, n=0 selects the two points
                                    // acVert[0] and acVert[1] together, and n=1 selects acVert[2]
                                    // unless FixR is set.
                                    if (n == 0)
                                    {
                                        vx = new int[] { acVert[0], acVert[1] };
                                    }
                                    else if (n == 1 && !fixr)
                                    {
                                        vx = new int[] { acVert[2] };
                                    }
                                    break;
                            }

                            // A button that has no meaning for the current shape ends here with vx
                            // null; an empty array is passed instead so SetSelectedIndices never
                            // receives null.
                            if (vx == null)
                                vx = new int[0];

                            this.PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, vx, true);
                            // The edit handle appears only if handle editing is enabled and at
                            // least one vertex was chosen; otherwise it is hidden.
                            if (this.PmxDraw.EnableHandleEdit && vx.Length != 0)
                                this.PmxDraw.ShowHandle(false);
                            else
                                this.PmxDraw.HideHandle(false);
                            this.PmxDraw.UpdateDraw();
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged to debug output only, so a failing click leaves
                            // the form running without a message.
                            Debug.Write(ex);
                        }
                    });
                });

                // Buttons S1 to S6 map to n = 0 to 5 in order.
                this.btnVertex_S1.Click += createHandler(0);
                this.btnVertex_S2.Click += createHandler(1);
                this.btnVertex_S3.Click += createHandler(2);
                this.btnVertex_S4.Click += createHandler(3);
                this.btnVertex_S5.Click += createHandler(4);
                this.btnVertex_S6.Click += createHandler(5);
            }
            catch (Exception ex)
            {
                Debug.Write(ex);
            }
        }


        // アンカー追加
        private void AddAnchor(Anchor[] ac)
        {
            // Appends the given anchors to the end of AnchorList after recording one undo entry
            // for the whole list, refreshes drawing and the tree, and then selects the node of the
            // last anchor in the list. With several anchors, only the last one is selected.
            if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                return;

            this.UndoManager.SetUndo(LegacyUndoType.AnchorList, -1);
            this.Pmx.EditWithRefIndex((PmxS pmx) =>
            {
                Pmx.Skeleton.AnchorManager.AnchorList.AddRange(ac);
            }, PmxObjectIndexManager.ObjectType.Anchor);

            this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
            this.UpdateAnchorList();

            // AddRange appended at the end, so the last added anchor is at AnchorCount - 1; for
            // example, five existing anchors plus one new one gives index 5. The key check skips
            // selection if the rebuilt table has no node for it.
            int axNewAnchor = this.Pmx.Skeleton.AnchorManager.AnchorCount - 1;
            if (m_acToNodeTable.ContainsKey(axNewAnchor))
                this.tvBoneAnchor.SelectedNode = m_acToNodeTable[axNewAnchor];
        }

        // アンカー削除
        private void RemoveAnchor(int ax)
        {
            // Removes the anchor at ax together with its child anchors. If the anchor is a mirror,
            // it only unlinks its owner. If the anchor owns a mirror, that mirror and the mirror's
            // children are removed too. Out-of-range ax does nothing.
            if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                return;
            if (!CP.InRange<Anchor>(this.Pmx.Skeleton.AnchorManager.AnchorList, ax))
                return;

            List<Anchor> acList = this.Pmx.Skeleton.AnchorManager.AnchorList;

            // The bone index is read before removal because the anchor is gone afterwards. It is
            // later used directly as an index into m_rootNode.Nodes to reselect the bone's node.
            int tempSelectBoneIndex = this.Pmx.Skeleton.AnchorManager.AnchorList[ax].Bone;
            // ミラーも編集対象に入れる。
            Anchor ac = acList[ax];

            this.UndoManager.SetUndo(LegacyUndoType.AnchorList, -1);

            // The mirror lookup and child indices are taken before the edit, while the indices
            // still describe the unchanged list.
            Anchor ac_m = this.Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out int ix_m);

            int[] childs = this.Pmx.Skeleton.AnchorManager.GetChildAnchorIndices(ax);
            
            this.Pmx.EditWithRefIndex((PmxS pmx) =>
            {
                List<int> ixs = new List<int>();
                ixs.Add(ax);
                // Here ac is the mirror and ac_m the anchor it belongs to; clearing
                // ac_m.MirrorAnchor leaves the owner without a mirror link once ac is removed.
                if (ac.IsMirror && ac_m != null)
                {
                    // ミラーアンカーを削除する場合
                    // 本体の参照を削除
                    ac_m.MirrorAnchor = -1;
                }
                else if (this.Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(ac))
                {
                    // ミラーを持っているアンカーを削除する場合
                    // ミラーアンカーのインデックスと子アンカーのインデックスを削除
                    ixs.Add(ix_m);
                    // The mirror's own children are gathered as well, so they are not left
                    // pointing at a removed parent.
                    int[] childs_m = this.Pmx.Skeleton.AnchorManager.GetChildAnchorIndices(ix_m);
                    if (childs_m != null && childs_m.Length != 0)
                        ixs.AddRange(childs_m);
                }

                if (childs != null && childs.Length != 0)
                    ixs.AddRange(childs);

                // Removal runs from the highest index down so that each RemoveAt leaves lower,
                // still-pending indices in place. For example, ixs {7, 2, 5} sorts to {2, 5, 7}
                // and is removed as 7, then 5, then 2.
                ixs.Sort();
                for (int i = ixs.Count - 1; i >= 0; i--)
                    acList.RemoveAt(ixs[i]);
            }, PmxObjectIndexManager.ObjectType.Anchor);

            this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
            this.UpdateAnchorList();

            // The saved bone index is range-checked against the rebuilt root's child count before
            // it is used to select a node.
            if (CP.InRange(0, this.m_rootNode.Nodes.Count - 1, tempSelectBoneIndex))
                this.tvBoneAnchor.SelectedNode = this.m_rootNode.Nodes[tempSelectBoneIndex];
        }

        // アンカー削除
        public void RemoveAnchors(int[] axs, bool updateList = true)
        {
            // Removes a set of anchors plus every child anchor and, for non-mirror anchors, their
            // mirror and the mirror's children, all in one EditWithRefIndex call. Setting
            // updateList to false skips the tree rebuild so a caller can do it once later.
            if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                return;

            if (axs == null || axs.Length == 0)
                return;

            WeightAnchorManager m = this.Pmx.Skeleton.AnchorManager;
            // The dictionary serves as an index set. Dictionary.Add throws ArgumentException if
            // axs contains the same index twice.
            Dictionary<int, int> axLIst = new Dictionary<int, int>(axs.Length);

            for (int i = 0; i < axs.Length; i++)
                axLIst.Add(axs[i], 0);

            // 子を調べる
            Dictionary<int, int> cList = new Dictionary<int, int>();
            foreach (int ax in axLIst.Keys)
            {
                // Indices for which SafeGet gives no anchor are skipped, so they contribute
                // neither children nor mirrors.
                Anchor ac = m.AnchorList.SafeGet(ax);
                if (ac == null)
                    continue;

                // 子アンカー
                // リストに入れる
                int[] childs = null;
                childs = this.Pmx.Skeleton.AnchorManager.GetChildAnchorIndices(ax);
                for (int i = 0; i < childs.Length; i++)
                {
                    if (!cList.ContainsKey(childs[i]))
                        cList.Add(childs[i], 0);
                }

                // ミラーアンカー & ミラーアンカーの子アンカー
                if (!ac.IsMirror && this.Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out int ax_m) != null)
                {
                    // 自身のミラーアンカーをリストに加える
                    if(!cList.ContainsKey(ax_m))
                        cList.Add(ax_m, 0);
                    
                    // もしミラーアンカーが選ばれていなかった場合
                    // ミラーアンカーの子アンカー群

                    // リストに入れる
                    childs = this.Pmx.Skeleton.AnchorManager.GetChildAnchorIndices(ax_m);
                    for (int i = 0; i < childs.Length; i++)
                    {
                        if (!cList.ContainsKey(childs[i]))
                            cList.Add(childs[i], 0);
                    } 
                }
            }

            // axLIstにcListの内のaxLIstに登録されていないインデックスを追加する
            foreach (int cx in cList.Keys)
            {
                if (!axLIst.ContainsKey(cx))
                    axLIst.Add(cx, 0);
            }

            List<int> axList = new List<int>(axLIst.Keys);
            // The comparer y - x sorts in descending order; for example {3, 9, 4} becomes {9, 4,
            // 3}, so each RemoveAt leaves the remaining lower indices valid.
            axList.Sort((int x, int y) => { return y - x; });   // 降順に

            this.Pmx.EditWithRefIndex((PmxS pmx) =>
            {
                for (int i = 0; i < axList.Count; i++)
                {
                    int ax = axList[i];
                    Anchor ac = m.AnchorList.SafeGet(ax);
                    if (ac == null)
                        continue;

                    // Before a mirror is removed, its owner's object reference and its
                    // MirrorAnchor index are both reset so the owner keeps no link to the removed
                    // mirror.
                    if(ac.IsMirror && ac.RefMirrorAnchor != null)
                    {
                        ac.RefMirrorAnchor.RefMirrorAnchor = null;
                        ac.RefMirrorAnchor.MirrorAnchor = -1;
                    }

                    // 削除
                    this.Pmx.Skeleton.AnchorManager.AnchorList.RemoveAt(ax);
                }
            }, PmxObjectIndexManager.ObjectType.Anchor);

            this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });

            if (updateList)
                this.UpdateAnchorList();
        }

        /// <summary>
        /// Inserts ac directly after its parent at px + 1 under an AnchorList undo entry, refreshes
        /// the view, and selects the inserted node. ToChildAnchor builds such anchors.
        /// </summary>
        private void AddChildAnchor(int px, Anchor ac)
        {
            if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                return;

            this.UndoManager.SetUndo(LegacyUndoType.AnchorList, -1);
            // ParentAnchor is saved before the insertion and written back after it, so whatever
            // the edit does to anchor indices, the new anchor keeps the parent index it had on
            // entry.
            int oldpx = ac.ParentAnchor;   // 元々の親アンカー

            Pmx.EditWithRefIndex((PmxS pmx) => { pmx.Skeleton.AnchorManager.AnchorList.Insert(px + 1, ac); }, PmxObjectIndexManager.ObjectType.Anchor);
            // 親アンカーの更新
            ac.ParentAnchor = oldpx;

            this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
            this.UpdateAnchorList();

            if (m_acToNodeTable.ContainsKey(px + 1))
                this.tvBoneAnchor.SelectedNode = m_acToNodeTable[px + 1];
        }

        // 選択中のノードの骨インデックス値を取得する
        private int GetBoneIndexFromActiveNode()
        {
            // Returns the selected anchor's Bone when an anchor node is selected. Otherwise it
            // returns the bone mapped to the selected node in m_nodeToBoneTable, or -1 when
            // neither applies. Callers range-check the result.
            int ax;
            Anchor ac = this.GetNodeSelectedAnchor(out ax);
            if (ac == null)
            {
                TreeNode node = this.tvBoneAnchor.SelectedNode;
                if(node != null && this.m_nodeToBoneTable.ContainsKey(node))
                    return (this.m_nodeToBoneTable[node]);
            }
            else
                return ac.Bone;
            return -1;
        }

        // アンカー追加・変更用のセットアップ
        private bool SetAnchorPara(Anchor ac, AnchorShape shape, int bx, string boneName,bool sizeZero = false)
        {
            // Fills a new anchor from bone bx: a generated name, the bone, BDEF2 weighting, a
            // region sized from the bone vector, and a colour. Returns false for an invalid bone,
            // or for a zero bone vector when sizeZero is false.
            if (!CP.InRange<PmxBone>(this.Pmx.BoneList, bx))
                return false;
            ac.Name = PmxEditor.CE.GetNewAnchorNameFromBone(this.Pmx.Skeleton.AnchorManager.AnchorList, boneName);
            ac.Bone = bx;
            ac.WeightMode = PmxVertex.DeformType.BDEF2;
            // ボーンのインデックスから、ボーンベクトルを取得
            Vector3 popPos = this.Pmx.BoneList[bx].Position;
            Vector3 pos = popPos;
            float xscale = 1;
            // ボーンベクトル
            Vector3 boneDirVec = PmxEditor.CE.GetBoneToAxisWithTwist(this.Pmx.BoneList, bx);
            // Worked case: bone at the origin with vector (0,10,0) gives an offset of (0,1,0), an
            // end point pos = (0,11,0) and a start point popPos = (0,-1,0). The extended vector is
            // (0,12,0) and xscale = 12 × 0.25 = 3, so the region reaches 10% past each bone end.
            if (boneDirVec != SlimDX.Vector3.Zero)
            {
                // 1割にしてボーン終端から離す
                Vector3 distOfWorking = boneDirVec * 0.1f;

                // 始点を終端に
                pos += boneDirVec;
                // 始点を始点から終端と反対方向に
                popPos -= distOfWorking;
                // 終点を終端から終端方向に
                pos += distOfWorking;

                // とりあえずxscaleはボーンベクトルの4分の1
                boneDirVec *= 1.2f;
                xscale = boneDirVec.Length() * 0.25f;
            }
            else
            {
                // With sizeZero true, a zero-length bone gets a unit-Y direction while popPos and
                // pos both stay at the bone position and xscale stays 1.
                if (!sizeZero)
                    return false;
                // ボーンベクトルが0の場合上方向
                boneDirVec = Vector3.UnitY;
            }

            Vector3[] tempPos = null;
            switch (shape)
            {
                case AnchorShape.Cube:
                    // キューブの場合
                    CubeAnchor tempAC = (ac as CubeAnchor);
                    if (tempAC != null)
                    {
                        // The cube region comes from CubeAnchor.GetPosFromAxis using the extended
                        // bone vector, the start point popPos and xscale as the width.
                        tempPos = CubeAnchor.GetPosFromAxis(boneDirVec, popPos, xscale);
                        tempAC.SetRegion(tempPos);
                    }
                    break;
                case AnchorShape.Sphere:
                    // ボールの場合
                    SphereAnchor tempAC2 = (ac as SphereAnchor);
                    if (tempAC2 != null)
                    {
                        tempPos = new Vector3[2];
                        // The sphere is centred between popPos and pos, with both region points at
                        // the centre and a radius of half the direction length. In the example
                        // above, that gives centre (0,5,0) and radius 6; for a zero bone, the
                        // radius is 0.5.
                        tempPos[0] = (popPos + pos) * 0.5f;
                        tempPos[1] = tempPos[0];
                        tempAC2.SetRegion(tempPos);
                        tempAC2.SetR(boneDirVec.Length() * 0.5f);
                    }
                    break;
                case AnchorShape.Cylinder:
                    // シリンダーの場合
                    CylinderAnchor tempAC3 = (ac as CylinderAnchor);
                    if (tempAC3 != null)
                    {
                        // Cylinder and capsule use the axis popPos→pos, a third point equal to
                        // pos, and xscale as the radius (3 in the example above).
                        tempPos = new Vector3[3];
                        tempPos[0] = popPos;
                        tempPos[1] = pos;
                        tempPos[2] = tempPos[1];
                        tempAC3.SetRegion(tempPos);
                        tempAC3.SetR(xscale);
                    }
                    break;
                case AnchorShape.Capsule:
                    // カプセルの場合
                    CapsuleAnchor tempAC4 = (ac as CapsuleAnchor);
                    if (tempAC4 != null)
                    {
                        tempPos = new Vector3[3];
                        tempPos[0] = popPos;
                        tempPos[1] = pos;
                        tempPos[2] = tempPos[1];
                        tempAC4.SetRegion(tempPos);
                        tempAC4.SetR(xscale);
                    }
                    break;
            }

            // 色
            var col = PEPlugin.SDX.V3.Rand(0f, 1f);
            ac.Color = new Color4(col.X, col.Y, col.Z);

            this.PmxDraw.Option_Anchor.SetDefaultLineColor(ac);

            return true;
        }

        // 新規アンカーを作る　引数形状
        private EventHandler Event_AddAnchor_Click(AnchorShape shape)
        {
            // Returns a click handler that creates an anchor of the given shape for the bone of
            // the selected node and appends it with AddAnchor. sizeZero is true, so a zero-length
            // bone still yields an anchor oriented along +Y.
            return (EventHandler)((object sender, EventArgs e) =>
            {
                try
                {
                    if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                        return;

                    // ターゲットのボーン番号を取得
                    int bx = this.GetBoneIndexFromActiveNode();
                    if (!CP.InRange<PmxBone>(this.Pmx.BoneList, bx))
                        return;

                    Anchor ac = null;
                    switch (shape)
                    {
                        case AnchorShape.Cube:
                            ac = new CubeAnchor(this.Pmx);
                            break;
                        case AnchorShape.Sphere:
                            ac = new SphereAnchor(this.Pmx);
                            break;
                        case AnchorShape.Cylinder:
                            ac = new CylinderAnchor(this.Pmx);
                            break;
                        case AnchorShape.Capsule:
                            ac = new CapsuleAnchor(this.Pmx);
                            break;
                    }

                    // An AnchorShape value without a case here (such as None) leaves ac null and
                    // the click does nothing.
                    if (ac == null)
                        return;

                    // ボーンの位置と選択したボーンからアンカーの形を決める。
                    // サイズが無限小だった場合 追加しない
                    if (this.SetAnchorPara(ac, shape, bx, PmxDraw.Pmx.BoneList[bx].Name,true))
                    {
                        // 追加
                        this.AddAnchor(new Anchor[] { ac });
                    }
                }
                catch (Exception ex)
                {
                    Debug.Write(ex);
                }
            });
        }

        // アンカー複製
        private void Event_DupliAnchor_Click(object sender, EventArgs e)
        {
            // Duplicates the selected non-mirror anchor as a clone named with "+" appended,
            // inserted right after it. If the anchor has a mirror and the user agrees, the mirror
            // is duplicated as well, and the two copies are linked to each other.
            try
            {
                if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                    return;

                Anchor ac = this.GetNodeSelectedAnchor(out int ax);
                if (ac == null)
                    return;

                // ミラー側で選んでいたらそれは複製しない
                // 選ばれている方だけ動作
                if (ac.IsMirror)
                {
                    MessageBox.Show("ミラーアンカーは複製できません.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                bool mirror = false;
                Anchor ac_m = this.Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out int ix_m);
                if (!(ac_m is null) 
                     && MessageBox.Show("ミラー側も複製しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    mirror = true;
                }
               

                Anchor dupli = (Anchor)ac.Clone();
                dupli.Name = dupli.Name + "+";
                Anchor dupli_m = null;
                if (mirror)
                {
                    dupli_m = (Anchor)ac_m.Clone();
                    dupli_m.Name = dupli_m.Name + "+";
                }

                this.UndoManager.SetUndo(LegacyUndoType.AnchorList, -1);
                Pmx.EditWithRefIndex((PmxS pmx) => 
                {
                    if (!mirror)
                    {
                        // 複製側ミラーではない場合
                        // 新規アンカー側のみ変更 & 挿入
                        if (this.Pmx.Skeleton.AnchorManager.IsChildAnchor(dupli))
                        {
                            dupli.RefParentAnchor = this.Pmx.Skeleton.AnchorManager.AnchorList.SafeGet(dupli.ParentAnchor);
                        }
                        Pmx.Skeleton.AnchorManager.AnchorList.Insert(ax + 1, dupli);
                    }
                    else
                    {
                        // 複製側にミラーが存在する場合
                        // 新規アンカー&新規ミラー側を変更 & 挿入
                        dupli.RefMirrorAnchor = dupli_m;    // ミラーアンカーの参照を渡
                        dupli_m.RefMirrorAnchor = dupli;    // 参照元に新規のミラーへの参照を渡

                        // 位置関係もできるだけ再現する
                        if (ax < ix_m)
                        {
                            Pmx.Skeleton.AnchorManager.AnchorList.Insert(ix_m + 1, dupli_m);    // ミラーアンカーを挿入
                            Pmx.Skeleton.AnchorManager.AnchorList.Insert(ax + 1, dupli);        // 選択されているアンカーを挿入
                        }
                        else
                        {
                            Pmx.Skeleton.AnchorManager.AnchorList.Insert(ax + 1, dupli);        // 選択されているアンカーを挿入
                            Pmx.Skeleton.AnchorManager.AnchorList.Insert(ix_m + 1, dupli_m);    // ミラーアンカーを挿入
                        }
                    }
                }, PmxObjectIndexManager.ObjectType.Anchor);

                this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
                this.UpdateAnchorList();

                // 複製したノードの位置にフォーカス & 選択設定
                if(m_acToNodeTable.ContainsKey(ax + 1))
                    this.tvBoneAnchor.SelectedNode = m_acToNodeTable[ax + 1];
            }
            catch (Exception ex)
            {
                Debug.Write(ex);
            }
        }

        // アンカー削除
        private void Event_RemoveAnchor_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletes the selected anchor through RemoveAnchor, which also does the null and
                // range checks and takes care of mirrors and children.
                Anchor ac = this.GetNodeSelectedAnchor(out int ax);
                if (ac == null)
                    return;

                RemoveAnchor(ax);

            }
            catch (Exception ex)
            {
                Debug.Write(ex);
            }
        }

        // アンカーの形状を変更する
        private void ChangeAnchorShape(Anchor ac, int ax, AnchorShape shape, Vector3[] pos)
        {
            // Replaces the anchor at ax with a new anchor of the target shape, taking the common
            // values from ac and the region from pos. If ac has a mirror counterpart, that is
            // replaced too, using the same points with X negated. Replacement uses RemoveAt and
            // Insert at the same index, so list length and the indices of other anchors stay
            // unchanged.
            if (ac == null || pos == null)
                return;

            Anchor ac_new = null;
            Anchor ac_m = this.Pmx.Skeleton.AnchorManager.GetMirrorAnchor(ac, out int ac_m_i);
            Anchor ac_m_new = null;
            switch (shape)
            {
                case AnchorShape.Cube:
                    ac_new = new CubeAnchor(ac.Pmx);
                    if (ac_m != null)
                        ac_m_new = new CubeAnchor(ac.Pmx);
                    break;
                case AnchorShape.Sphere:
                    ac_new = new SphereAnchor(ac.Pmx);
                    if (ac_m != null)
                        ac_m_new = new SphereAnchor(ac.Pmx);
                    break;
                case AnchorShape.Cylinder:
                    ac_new = new CylinderAnchor(ac.Pmx);
                    if (ac_m != null)
                        ac_m_new = new CylinderAnchor(ac.Pmx);
                    break;
                case AnchorShape.Capsule:
                    ac_new = new CapsuleAnchor(ac.Pmx);
                    if (ac_m != null)
                        ac_m_new = new CapsuleAnchor(ac.Pmx);
                    break;
            }
            if (ac_new == null)
                return;

            // The undo entry covers both anchors when a mirror exists; otherwise only the anchor
            // at ax.
            this.UndoManager.SetUndo(ac_m == null ? LegacyUndoType.Anchor : LegacyUndoType.AnchorWithMirror, ax);
            ac_new.FromAnchor(ac);     // 共通値のコピー
            ac_new.SetRegion(pos); // 領域のコピー
            if (ac_m != null)
            {
                ac_m_new.FromAnchor(ac_m);  // 共通値のコピー
                // The mirror gets its own copy of the points, so negating X does not change the
                // array handed to ac_new; for example, (1,2,3) becomes (-1,2,3).
                Vector3[] pos_m = CP.CloneArray_ValueType<Vector3>(pos);
                for (int i = 0; i < pos_m.Length; i++)
                    pos_m[i].X = -pos_m[i].X;
                ac_m_new.SetRegion(pos_m); // 領域のコピー
            }
            this.Pmx.Skeleton.AnchorManager.AnchorList.RemoveAt(ax);
            this.Pmx.Skeleton.AnchorManager.AnchorList.Insert(ax, ac_new);
            if (ac_m != null)
            {
                this.Pmx.Skeleton.AnchorManager.AnchorList.RemoveAt(ac_m_i);
                this.Pmx.Skeleton.AnchorManager.AnchorList.Insert(ac_m_i, ac_m_new);
            }
            this.PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Anchor = true });
            this.UpdateAnchorList();

            if (this.m_acToNodeTable.ContainsKey(ax))
                this.tvBoneAnchor.SelectedNode = this.m_acToNodeTable[ax];
        }

        // [Cube] 形状を選択した場合
        private SlimDX.Vector3[] PosToShape_Cube(Anchor ac)
        {
            // Computes cube region points from a non-cube anchor; r is the IRAnchor radius or 0.
            // Returns null for None or an existing cube.
            Vector3[] pos = null;
            float r = 0;
            if (ac is IRAnchor)
                r = (ac as IRAnchor).R;
            switch (ac.Shape)
            {
                case AnchorShape.None:
                case AnchorShape.Cube:
                    return null;
                case AnchorShape.Sphere:
                    // ボールからキューブに
                    // 順 W D H
                    pos = CubeAnchor.GetPosFromAxis(Vector3.UnitY * r * 2, ac.Position[0] - Vector3.UnitY * r, r);
                    break;
                case AnchorShape.Cylinder:
                case AnchorShape.Capsule:
                    // シリンダー・カプセルからキューブに
                    // 順 W D H
                    pos = CubeAnchor.GetPosFromAxis((ac.Position[1] - ac.Position[0]), ac.Position[0], r);
                    break;
            }
            return pos;
        }

        // [Cube] 形状を変更するイベント
        private void Event_ChangeAnchorShape_Cube(object sender, EventArgs e)
        {
            try
            {
                // Converts the selected anchor to a cube; already-cube anchors and shapes with no
                // conversion (null points) are left unchanged.
                if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                    return;

                Anchor ac = this.GetNodeSelectedAnchor(out int ax);
                if (ac == null)
                    return;

                if (ac.Shape == AnchorShape.Cube)
                    return;

                Vector3[] pos = PosToShape_Cube(ac);
                    
                if(pos != null) 
                    this.ChangeAnchorShape(ac, ax, AnchorShape.Cube, pos);
            }
            catch (Exception ex)
            {
                Debug.Write(ex);
            }
        }

        // [Sphere] 形状を選択した場合
        private SlimDX.Vector3[] PosToShape_Sphere(Anchor ac)
        {
            // Computes sphere region points: the first point is the centre and the second lies on
            // the intended radius. Returns null for None or an existing sphere.
            Vector3[] pos = null;
            float r = 0;
            if (ac is IRAnchor)
                r = (ac as IRAnchor).R;
            switch (ac.Shape) {
                case AnchorShape.None:
                case AnchorShape.Sphere:
                    return null;
                case AnchorShape.Cube:
                    // キューブから外接するボールに
                    PEPlugin.SDX.V3 cp0 = new PEPlugin.SDX.V3(float.MinValue, float.MinValue, float.MinValue);
                    PEPlugin.SDX.V3 cp1 = new PEPlugin.SDX.V3(float.MaxValue, float.MaxValue, float.MaxValue);
                    for (int i = 0; i < ac.Position.Length; i++)
                    {
                        cp0 = PEPlugin.SDX.V3.Max(cp0, ac.Position[i]);
                        cp1 = PEPlugin.SDX.V3.Min(cp1, ac.Position[i]);
                    }

                    // 外接するボールの半径
                    float maxlength = float.MinValue;
                    // The radius is half the largest box extent. For example, a box from (0,0,0)
                    // to (2,4,1) gives centre (1,2,0.5), extent 4 and radius point (1,4,0.5).
                    maxlength = Math.Max(maxlength, Math.Abs((cp0.X - cp1.X)));
                    maxlength = Math.Max(maxlength, Math.Abs((cp0.Y - cp1.Y)));
                    maxlength = Math.Max(maxlength, Math.Abs((cp0.Z - cp1.Z)));

                    pos = new Vector3[2];
                    pos[0] = (cp0 + cp1) * 0.5f;
                    pos[1] = pos[0] + Vector3.UnitY * maxlength * 0.5f;
                    break;
                case AnchorShape.Cylinder:
                    // シリンダーから内接するボールに
                    pos = new Vector3[2];
                    // The midpoint of the axis becomes the centre, and Position[1] the radius
                    // point, so the radius is half the axis length.
                    pos[0] = (ac.Position[0] + ac.Position[1]) * 0.5f;
                    pos[1] = ac.Position[1];
                    break;
                case AnchorShape.Capsule:
                    // カプセルから内接するボールに
                    pos = new Vector3[2];
                    pos[0] = (ac.Position[0] + ac.Position[1]) * 0.5f;
                    // The radius point is Position[0] pushed r further along the axis. For
                    // example, P0=(0,4,0), P1=(0,0,0) and r=1 give centre (0,2,0) and point
                    // (0,5,0), so the radius is 3.
                    Vector3 toAxis = ac.Position[0] - ac.Position[1];
                    Vector3 norm = toAxis;
                    norm.Normalize();
                    pos[1] = pos[0] + 0.5f * toAxis + r * norm;
                    break;
            }
            return pos;
        }

        // [Sphere] 形状を変更するイベント
        private void Event_ChangeAnchorShape_Sphere(object sender, EventArgs e)
        {
            try
            {
                if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                    return;

                Anchor ac = this.GetNodeSelectedAnchor(out int ax);
                if (ac == null)
                    return;

                if (ac.Shape == AnchorShape.Sphere)
                    return;

                Vector3[] pos = PosToShape_Sphere(ac);
                if (pos != null)
                    this.ChangeAnchorShape(ac, ax, AnchorShape.Sphere, pos);
            }
            catch (Exception ex)
            {
                Debug.Write(ex);
            }
        }

        // [Cylinder / Capsule] 形状を選択した場合 共通で変換先
        private SlimDX.Vector3[] PosToShape_CylinderCapsule(Anchor ac)
        {
            // Computes the three points shared by cylinder and capsule. Only None returns null; a
            // cylinder or capsule source is copied unchanged, so switching between those two keeps
            // the geometry.
            Vector3[] pos = null;
            float r = 0;
            if (ac is IRAnchor)
                r = (ac as IRAnchor).R;
            switch (ac.Shape)
            {
                case AnchorShape.None:
                    return null;
                case AnchorShape.Cube:
                    //0 = p0, 1 = p1, 2 = p2, 3 = p3
                    //4 = p4, 5 = p5, 6 = p6, 7 = p7
                    // キューブからシリンダーに 中心の四角形から中心間 と　外側の四角形から面までの構成にする
                    Vector3 v = Vector3.Zero;
                    Vector3 v2 = Vector3.Zero;
                    // v and v2 average corners 0–3 and 4–7, and maxLen is the farthest corner from
                    // v2. For a square of side 2 with corners 0–3 at z=0 and corners 4–7 at z=4,
                    // v=(0,0,0), v2=(0,0,4) and maxLen≈1.414, so pos[2]≈(0,0,2.586).
                    for (int i = 0; i < 4; i++)
                    {
                        v += ac.Position[i];
                        v2 += ac.Position[4 + i];
                    }
                    v *= 0.25f;
                    v2 *= 0.25f;

                    float maxLen = float.MinValue;
                    for (int i = 0; i < 4; i++)
                        maxLen = Math.Max(maxLen, Vector3.Distance(v2, ac.Position[4 + i]));

                    pos = new Vector3[3];
                    pos[0] = v;
                    pos[1] = v2;
                    Vector3 work = v - v2;
                    work.Normalize();
                    pos[2] = v2 + maxLen * work;
                    break;
                case AnchorShape.Sphere:

                    //ボールからCCに
                    pos = new Vector3[3];
                    // The sphere becomes an axis from centre - rY to centre + rY, with the third
                    // point a further r above the top end.
                    pos[0] = ac.Position[0] - Vector3.UnitY * r;
                    pos[1] = ac.Position[0] + Vector3.UnitY * r;
                    pos[2] = pos[1] + Vector3.UnitY * r;
                    break;
                case AnchorShape.Cylinder:
                case AnchorShape.Capsule:
                    // CCからCCに
                    pos = new Vector3[3];
                    pos[0] = ac.Position[0];
                    pos[1] = ac.Position[1];
                    pos[2] = ac.Position[2];
                    break;
            }
            return pos;
        }

        // [Cylinder] 形状を変更するイベント
        private void Event_ChangeAnchorShape_Cylinder(object sender, EventArgs e)
        {
            try
            {
                // Converts the selected anchor to a cylinder unless it already is one. A capsule
                // source keeps its three points.
                if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                    return;

                Anchor ac = this.GetNodeSelectedAnchor(out int ax);
                if (ac == null)
                    return;

                if (ac.Shape == AnchorShape.Cylinder)
                    return;

                Vector3[] pos = PosToShape_CylinderCapsule(ac);
                if (pos != null)
                    this.ChangeAnchorShape(ac, ax, AnchorShape.Cylinder, pos);
            }
            catch (Exception ex)
            {
                Debug.Write(ex);
            }
        }

        // [Capsule] 形状を変更するイベント
        private void Event_ChangeAnchorShape_Capsule(object sender, EventArgs e)
        {
            try
            {
                // Converts the selected anchor to a capsule using the same point computation as
                // for cylinders.
                if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                    return;

                Anchor ac = this.GetNodeSelectedAnchor(out int ax);
                if (ac == null)
                    return;

                if (ac.Shape == AnchorShape.Capsule)
                    return;

                Vector3[] pos = PosToShape_CylinderCapsule(ac);
                if (pos != null)
                    this.ChangeAnchorShape(ac, ax, AnchorShape.Capsule, pos);
            }
            catch (Exception ex)
            {
                Debug.Write(ex);
            }
        }

        // 子アンカーの作成用
        private Anchor ToChildAnchor(int ax, AnchorShape shape)
        {
            // Builds, without inserting, a child anchor of the given shape from the anchor at ax.
            // The clone gets ax as its parent, a fresh name, no bone, no mirror links, EditFix
            // off, and empty mask and exclusion lists. Returns null if the view, the anchor or the
            // shape conversion is unavailable.
            if (this.PmxDraw == null || this.Pmx.Skeleton == null)
                return null;

            Anchor ac = this.Pmx.Skeleton.AnchorManager.AnchorList.SafeGet(ax);
            if (ac == null)
                return null;

            Anchor child = (Anchor)ac.Clone();
            child.ParentAnchor = ax;
            child.Name = CE.GetNewAnchorName(this.Pmx.Skeleton.AnchorManager.AnchorList, child.Name, true);
            child.Bone = -1;
            child.IsMirror = false;
            child.MirrorAnchor = -1;
            child.EditFix = false;
            child.MaskMaterialList.Clear();
            child.MaskVertexList.Clear();

            child.ExceptMaterialList.Clear();
            child.ExceptVertexList.Clear();

            // 形状の検査と変更
            if (child.Shape != shape)
            {
                Vector3[] pos = null;
                Anchor new_ac = null;
                switch (shape)
                {
                    case AnchorShape.Cube:
                        pos = this.PosToShape_Cube(child);
                        if (pos != null)
                            new_ac = new CubeAnchor(ac.Pmx);
                        break;
                    case AnchorShape.Sphere:
                        pos = this.PosToShape_Sphere(child);
                        if (pos != null)
                            new_ac = new SphereAnchor(ac.Pmx);
                        break;
                    case AnchorShape.Cylinder:
                        pos = this.PosToShape_CylinderCapsule(child);
                        if (pos != null)
                            new_ac = new CylinderAnchor(ac.Pmx);
                        break;
                    case AnchorShape.Capsule:
                        pos = this.PosToShape_CylinderCapsule(child);
                        if (pos != null)
                            new_ac = new CapsuleAnchor(ac.Pmx);
                        break;
                }

                // 変換
                if (pos != null && new_ac != null)
                {
                    // FromAnchor runs on the already-reset clone, so the converted anchor takes
                    // its common values after the resets above.
                    new_ac.FromAnchor(child);
                    new_ac.SetRegion(pos);
                    child = new_ac;
                }
                else
                    return null;
            }

            return child;
        }  
    }
}
