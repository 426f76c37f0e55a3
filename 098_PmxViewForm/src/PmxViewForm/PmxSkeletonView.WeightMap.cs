/*
 * Implements the anchor menu actions of the skeleton view form, and its disposal. Four factory
 * methods return event handlers that close over a flag or guide type, so one method can back
 * several menu items. Each of these handlers checks that a draw object and a skeleton exist,
 * records an undo point, edits anchors in the AnchorManager, then redraws anchors and refreshes
 * the anchor list or tree. The weight-map handler builds new anchors from vertex weights. It
 * counts usable weights, asks for confirmation, groups vertex positions per bone, and fits a box
 * or sphere around each group inside a progress dialog. It then replaces the whole anchor list,
 * and exceptions in every handler are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using PmxLib;
using PmxEditor;
using PEPlugin;
using PEPlugin.Pmx;
using SlimDX;
using PEPlugin.SDX;
using System.Xml.Serialization;

namespace PmxViewForm
{
    internal partial class PmxSkeletonView : Form
    {
        // 現在のアンカーに対しウェイト設定・解除を行う
        EventHandler Event_Anchor_Weight_Enable_Click(bool enable)
        {
            // The returned lambda captures enable, so the same factory yields separate handlers
            // for turning weight on and for turning it off.
            return ((sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null) { return; }
                    int[] indices = PmxDraw.GetSelectedAnchorIndices(true);
                    if (indices == null || indices.Length == 0) { return; }
                    // Undo is recorded once before the loop, so the whole batch of selected
                    // anchors is captured in one step; an empty selection returns above before
                    // anything is recorded.
                    UndoManager.SetUndo(PmxEditor.LegacyUndoType.AnchorList, -1);
                    // Read once per click; when checked, each edited anchor's mirror partner
                    // receives the same value.
                    bool isSync = MenuItem_MirrorEditSync.Checked;
                    for (int i = 0; i < indices.Length; i++)
                    {
                        // Indices that yield no anchor are skipped rather than aborting the rest
                        // of the selection.
                        var anchor = Pmx.Skeleton.AnchorManager.AnchorList.SafeGet(indices[i]);
                        if (anchor == null) { continue; }
                        anchor.EnableWeight = enable;

                        // ミラーアンカーの同期
                        if (Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(anchor) & isSync)
                        {
                            // The mirror index output is not used here; only the partner anchor is
                            // updated, and a null partner is ignored. If both partners are
                            // selected, each is simply set twice to the same value.
                            int _index;
                            var _anchor = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(anchor, out _index);
                            if (_anchor != null)
                            {
                                _anchor.EnableWeight = enable;
                            }
                        }
                    }

                    // 再描画
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                    // Rebuilds the anchor list after the redraw so it reflects the changed flags.
                    UpdateAnchorList();
                }
                catch (Exception)
                {
                    // Any exception ends the click silently, skipping the redraw and the list
                    // refresh.
                    return;
                }
            });
        }

        // 現在のアンカーのガイド表示タイプを変更する
        EventHandler Event_Anchor_ChangeGuide_Click(PmxEditor.AnchorGuideType guide)
        {
            // Same selection, undo and mirror flow as the weight toggle, but it assigns the
            // captured guide type instead.
            return ((sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null) { return; }
                    int[] indices = PmxDraw.GetSelectedAnchorIndices(true);
                    if (indices == null || indices.Length == 0) { return; }
                    UndoManager.SetUndo(PmxEditor.LegacyUndoType.AnchorList, -1);
                    bool isSync = MenuItem_MirrorEditSync.Checked;
                    for (int i = 0; i < indices.Length; i++)
                    {
                        var anchor = Pmx.Skeleton.AnchorManager.AnchorList.SafeGet(indices[i]);
                        if (anchor == null) { continue; }
                        anchor.GuideType = guide;

                        // ミラーアンカーの同期
                        if (Pmx.Skeleton.AnchorManager.ContainsMirrorAnchor(anchor) & isSync)
                        {
                            int _index;
                            var _anchor = Pmx.Skeleton.AnchorManager.GetMirrorAnchor(anchor, out _index);
                            if (_anchor != null)
                            {
                                _anchor.GuideType = guide;
                            }
                        }
                    }

                    // 再描画
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                    UpdateAnchorList();
                }
                catch (Exception)
                {
                    return;
                }
            });
        }

        // 全てのアンカーの位置固定状態を設定する
        EventHandler Event_Anchor_FixPos_Click(bool fix)
        {
            // Applies to every anchor in the manager, not just the selection, so no mirror sync is
            // needed.
            return ((sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null) { return; }
                    var anchors = Pmx.Skeleton.AnchorManager;
                    // With no anchors the handler returns before recording undo.
                    if (anchors.AnchorCount <= 0) { return; }

                    UndoManager.SetUndo(PmxEditor.LegacyUndoType.AnchorList, -1);
                    // Iterates up to AnchorCount and fetches through SafeGet, skipping null
                    // entries.
                    for (int i = 0; i < anchors.AnchorCount; i++)
                    {
                        var target = anchors.AnchorList.SafeGet(i);
                        if (target == null) { continue; }
                        target.EditFix = fix;
                    }

                    // 再描画
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                    UpdateAnchorList();
                }
                catch (Exception)
                {
                    return;
                }
            });
        }

        // 現在のアンカーのマスク設定をクリアする
        EventHandler Event_Anchor_ClearMask_Click(bool m, bool ex_m, bool v, bool ex_v)
        {
            // Each flag chooses one of four lists to empty; for example (true, false, false,
            // false) clears only the material mask list and leaves the vertex and except lists
            // intact.
            return ((sender, e) =>
            {
                try
                {
                    if (PmxDraw == null || Pmx.Skeleton == null) { return; }
                    int[] indices = PmxDraw.GetSelectedAnchorIndices(true);
                    if (indices == null || indices.Length == 0) { return; }
                    UndoManager.SetUndo(PmxEditor.LegacyUndoType.AnchorList, -1);
                    bool isSync = MenuItem_MirrorEditSync.Checked;
                    // Unlike the other selection handlers, this one does not touch mirror anchors.
                    for (int i = 0; i < indices.Length; i++)
                    {
                        var anchor = Pmx.Skeleton.AnchorManager.AnchorList.SafeGet(indices[i]);
                        if (anchor == null) { continue; }
                        if (m) { anchor.MaskMaterialList.Clear(); }
                        if (ex_m) { anchor.ExceptMaterialList.Clear(); }
                        if (v) { anchor.MaskVertexList.Clear(); }
                        if (ex_v) { anchor.ExceptVertexList.Clear(); }
                    }

                    // 再描画
                    PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                    // Setting the selected node to null and back makes the tree view raise its
                    // selection events again, which assigning the already selected node would not
                    // do, so the selection handler reloads with the cleared lists.
                    var node = tvBoneAnchor.SelectedNode;
                    tvBoneAnchor.SelectedNode = null;
                    tvBoneAnchor.SelectedNode = node;
                }
                catch (Exception)
                {
                    return;
                }
            });
        }

        /// <summary>
        /// Toggling the colour-icon option only rebuilds the anchor list; exceptions are swallowed.
        /// </summary>
        private void MenuItem_ColorIcon_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateAnchorList();
            }
            catch (Exception) { return; }
        }

        /// <summary>
        /// ウェイトマッピング解析による簡易アンカー作成
        /// </summary>
        private void MenuItem_WeightMapAnchorCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // Exits when no model is drawn or there is no skeleton.
                if (PmxDraw == null || Pmx.Skeleton == null) { return; }
                var anchorManager = Pmx.Skeleton.AnchorManager;

                // ウェイト設定されている頂点数をカウントする
                var pmx = Pmx;
                // count only tells whether any usable weight exists: it is compared with zero, and
                // later reused as the retry counter of the box fitting loop.
                int count = 0;
                for (int i = 0; i < pmx.VertexList.Count; i++)
                {
                    var item = pmx.VertexList[i];
                    // Weights are normalized in place while counting, before the confirmation
                    // dialog, so the vertices stay normalized even if the user then declines.
                    item.NormalizeWeight(false);
                    switch (item.Deform)
                    {
                        // BDEF1 counts any in-range bone without looking at the weight value,
                        // while the multi-bone types below also need a value greater than zero.
                        case PmxVertex.DeformType.BDEF1:
                            {
                                int b0 = item.Weight[0].Bone;
                                if (pmx.BoneList.InRange(b0)) { count++; }
                            }
                            break;
                        case PmxVertex.DeformType.BDEF4:
                        case PmxVertex.DeformType.QDEF:
                            // 4ボーンタイプのウェイト残量を確認する
                            {
                                int b0 = item.Weight[0].Bone;
                                if (pmx.BoneList.InRange(b0) && item.Weight[0].Value > 0) { count++; }
                                int b1 = item.Weight[1].Bone;
                                if (pmx.BoneList.InRange(b1) && item.Weight[1].Value > 0) { count++; }
                                int b2 = item.Weight[2].Bone;
                                if (pmx.BoneList.InRange(b2) && item.Weight[2].Value > 0) { count++; }
                                int b3 = item.Weight[3].Bone;
                                if (pmx.BoneList.InRange(b3) && item.Weight[3].Value > 0) { count++; }
                            }
                            break;
                        case PmxVertex.DeformType.BDEF2:
                        case PmxVertex.DeformType.SDEF:
                            // 2ボーンタイプのウェイト残量を確認する
                            {
                                int b0 = item.Weight[0].Bone;
                                if (pmx.BoneList.InRange(b0) && item.Weight[0].Value > 0) { count++; }
                                int b1 = item.Weight[1].Bone;
                                if (pmx.BoneList.InRange(b1) && item.Weight[1].Value > 0) { count++; }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Zero means no vertex references a valid bone with weight, so nothing is changed
                // and only a warning is shown.
                if (count <= 0)
                {
                    MessageBox.Show("アンカー作成に利用できるウェイト情報がありませんでした.",
                        "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // 確認ダイアログ
                string msgTxt = "";
                // When anchors already exist, the prompt warns that all of them will be reset;
                // otherwise it explains the operation and that it may take a long time.
                if (anchorManager.AnchorCount > 0)
                {
                    msgTxt = "既存アンカーは全て初期化されます.よろしいですか？";
                }
                else
                {
                    msgTxt =
                        "既存のウェイト分布から対象領域を取り囲むアンカーを作成します." + Environment.NewLine +
                        "よろしいですか？" + Environment.NewLine + Environment.NewLine +
                        "※作成したアンカーによるウェイト設定は同じ分布にはなりません." + Environment.NewLine +
                        "また処理に非常に時間がかかる場合があります.";
                }
                // Any answer but Yes returns before any anchor is touched.
                if (MessageBox.Show(msgTxt, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) { return; }

                // マッピング準備
                List<VertexIndexPosition>[] vpMap
                    = new List<VertexIndexPosition>[pmx.BoneList.Count];
                // appPos appends a vertex index and position to bone bx's list, creating the list
                // on first use. vpMap has one slot per bone, so bone indices outside that range
                // are dropped here; this is the only range check the BDEF1 case gets. The third
                // constructor argument is always zero.
                Action<int, int, Vector3> appPos = ((bx, vx, pos) =>
                {
                    if (!vpMap.InRange(bx)) { return; }
                    if (vpMap[bx] == null)
                    {
                        vpMap[bx] = new List<VertexIndexPosition>();
                    }
                    vpMap[bx].Add(new VertexIndexPosition(vx, pos, 0));
                });

                // 定形のアンカーを作成する
                OutMsgForm.ShowProc(this, () =>
                {
                    // マッピング
                    for (int i = 0; i < pmx.VertexList.Count; i++)
                    {
                        // Vertices are bucketed under every bone carrying a nonzero weight, so a
                        // vertex shared by two bones appears in both buckets, and a vertex naming
                        // the same bone twice is added twice to that bucket.
                        var item = pmx.VertexList[i];
                        switch (item.Deform)
                        {
                            case PmxVertex.DeformType.BDEF1:
                                {
                                    int b0 = item.Weight[0].Bone;
                                    appPos(b0, i, item.Position);
                                }
                                break;
                            case PmxVertex.DeformType.BDEF2:
                            case PmxVertex.DeformType.SDEF:
                                {
                                    int b0 = item.Weight[0].Bone;
                                    // The test here is != 0 while counting used > 0, so a negative
                                    // weight is mapped even though it was not counted.
                                    if (pmx.BoneList.InRange(b0) && item.Weight[0].Value != 0) { appPos(b0, i, item.Position); }
                                    int b1 = item.Weight[1].Bone;
                                    if (pmx.BoneList.InRange(b1) && item.Weight[1].Value != 0) { appPos(b1, i, item.Position); }
                                }
                                break;
                            case PmxVertex.DeformType.BDEF4:
                            case PmxVertex.DeformType.QDEF:
                                {
                                    int b0 = item.Weight[0].Bone;
                                    if (pmx.BoneList.InRange(b0) && item.Weight[0].Value != 0) { appPos(b0, i, item.Position); }
                                    int b1 = item.Weight[1].Bone;
                                    if (pmx.BoneList.InRange(b1) && item.Weight[1].Value != 0) { appPos(b1, i, item.Position); }
                                    int b2 = item.Weight[2].Bone;
                                    if (pmx.BoneList.InRange(b2) && item.Weight[2].Value != 0) { appPos(b2, i, item.Position); }
                                    int b3 = item.Weight[3].Bone;
                                    if (pmx.BoneList.InRange(b3) && item.Weight[3].Value != 0) { appPos(b3, i, item.Position); }
                                }
                                break;
                            default: break;
                        }
                    }

                    // ウェイトのあるボーンに対し定形のアンカーを作成する
                    var anchors = new Anchor[vpMap.Length];
                    // anchors is indexed by bone, so slot i stays null for bones without vertices
                    // and the final list keeps bone order.
                    for (int i = 0; i < anchors.Length; i++)
                    {
                        if (vpMap[i] != null && vpMap[i].Count > 0 && pmx.BoneList.SafeGet(i) != null)
                        {
                            Anchor anchor = null;
                            // A nonzero bone axis gives an oriented box; a zero axis falls back to
                            // a sphere.
                            var dir = CE.GetBoneToAxisWithTwist(Pmx.BoneList, i);
                            if (dir != Vector3.Zero)
                            {
                                anchor = new CubeAnchor(pmx);
                            }
                            else
                            {
                                anchor = new SphereAnchor(pmx);
                            }
                            // The name is derived from the bone name and checked against the
                            // anchor list as it is now, before that list is cleared at the end.
                            anchor.Name = CE.GetNewAnchorNameFromBone(Pmx.Skeleton.AnchorManager.AnchorList, pmx.BoneList[i].Name);
                            anchor.Bone = i;
                            anchor.WeightMode = PmxVertex.DeformType.BDEF2;
                            anchor.GuideType = PmxEditor.AnchorGuideType.Line;
                            // Each anchor gets a random RGB colour with components between 0 and
                            // 1; its line colour is then set to the default from the draw options.
                            var rand = V3.Rand(0, 1);
                            anchor.Color = new Color4(rand.X, rand.Y, rand.Z);
                            PmxDraw.Option_Anchor.SetDefaultLineColor(anchor);
                            anchors[i] = anchor;
                        }
                    }

                    // アンカー内に含まれる頂点を選択する
                    for (int i = 0; i < anchors.Length; i++)
                    {
                        // Second pass: fit each anchor's region to its bucket of vertex positions.
                        if (anchors[i] != null && pmx.BoneList.SafeGet(i) != null)
                        {
                            var anchor = anchors[i];
                            if (anchor != null)
                            {
                                // 頂点含有状態で色々対象を絞る
                                var vpList = vpMap[i];
                                if (anchor is CubeAnchor)
                                {
                                    var dirVec = CE.GetBoneToAxisWithTwist(Pmx.BoneList, i);
                                    var org = Pmx.BoneList[i].Position;

                                    // Builds an orthonormal frame whose main axis follows the
                                    // bone. The branch picks the dominant component and crosses it
                                    // with a unit axis that cannot be parallel to it. For example,
                                    // nz = (0,1,0) takes the y branch: nx = (0,1,0) × (0,0,1) =
                                    // (1,0,0), then nxyz = (1,0,0) × (0,1,0) = (0,0,1).
                                    var nz = dirVec; nz.Normalize();
                                    Vector3 nx, ny, nxyz;
                                    if (Math.Abs(nz.X) > Math.Abs(nz.Z) && Math.Abs(nz.X) > Math.Abs(nz.Y)) // x軸から軸を定義
                                    {
                                        nx = nz;
                                        nxyz = Vector3.Cross(nx, Vector3.UnitY); nxyz.Normalize();
                                        ny = Vector3.Cross(nxyz, nx); ny.Normalize();
                                    }
                                    else if (Math.Abs(nz.Y) > Math.Abs(nz.Z)) // y軸から軸を定義
                                    {
                                        ny = nz;
                                        nx = Vector3.Cross(ny, Vector3.UnitZ); nx.Normalize();
                                        nxyz = Vector3.Cross(nx, ny); nxyz.Normalize();
                                    }
                                    else // z軸から軸を定義
                                    {
                                        nxyz = nz;
                                        ny = Vector3.Cross(nxyz, Vector3.UnitX); ny.Normalize();
                                        nx = Vector3.Cross(ny, nxyz); nx.Normalize();
                                    }

                                    // min and max start at opposite extremes so the first vertex
                                    // sets both; the loop takes each vertex's coordinates relative
                                    // to the bone position in the local frame.
                                    var max = V3.MinValue; var min = V3.MaxValue;
                                    for (int j = 0; j < vpList.Count; j++)
                                    {
                                        var x = Vector3.Dot(nx, vpList[j].Position - org);
                                        var y = Vector3.Dot(ny, vpList[j].Position - org);
                                        var z = Vector3.Dot(nxyz, vpList[j].Position - org);
                                        max = V3.Max(max, new V3(x, y, z));
                                        min = V3.Min(min, new V3(x, y, z));
                                    }

                                    // Corners are the bone position plus the min or max extent
                                    // along each local axis. pos[0] to pos[3] lie at minimum y and
                                    // pos[4] to pos[7] at maximum y. Each group of four runs min x
                                    // min z, min x max z, max x max z, max x min z.
                                    var px = min.X * nx; var nx_ = max.X * nx;
                                    var py = min.Y * ny; var ny_ = max.Y * ny;
                                    var pz = min.Z * nxyz; var nz_ = max.Z * nxyz;
                                    Vector3[] pos = new Vector3[8];
                                    pos[0] = org + px + py + pz;
                                    pos[1] = org + px + py + nz_;
                                    pos[2] = org + nx_ + py + nz_;
                                    pos[3] = org + nx_ + py + pz;
                                    pos[4] = org + px + ny_ + pz;
                                    pos[5] = org + px + ny_ + nz_;
                                    pos[6] = org + nx_ + ny_ + nz_;
                                    pos[7] = org + nx_ + ny_ + pz;
                                    anchor.SetRegion(pos, true);

                                    // すべて内側にいるかを調査
                                    Func<bool> isFullSubset = (() =>
                                    {
                                        // Recomputes which vertices the current region holds and
                                        // reports whether every vertex of the bucket is among
                                        // them.
                                        anchor.UpdateVertexState();
                                        var audit_ = anchor.VertexList.ListToTable();
                                        for (int j = 0; j < vpList.Count; j++)
                                        {
                                            if (!audit_.ContainsKey(vpList[j].Index)) { return false; }
                                        }
                                        return true;
                                    });
                                    Func<float, Vector3[]> changeScale = ((offset) =>
                                    {
                                        // Always scales the original corners about their centroid,
                                        // so offset is an absolute ratio and does not compound
                                        // between attempts; with 1.05, a box 2 units wide becomes
                                        // 2.1 wide around the same center.
                                        var a = new Vector3[pos.Length];
                                        Vector3 center = Vector3.Zero;
                                        for (int j = 0; j < pos.Length; j++) { center += pos[j]; }
                                        center /= pos.Length;
                                        for (int j = 0; j < pos.Length; j++)
                                        {
                                            a[j] = (pos[j] - center) * offset + center;
                                        }
                                        return a;
                                    });

                                    // すべて含むまで調整を行う(最大10回)
                                    count = 0;
                                    // Up to ten growth steps of 5 percent, reaching 1.5 times the
                                    // fitted size. If the vertices still do not all fit, the last
                                    // enlarged region is kept without a further check.
                                    var changeRatio = 1.0f;
                                    while (count < 10)
                                    {
                                        if (isFullSubset()) { break; }
                                        changeRatio += 0.05f;
                                        anchor.SetRegion(changeScale(changeRatio), true);
                                        count++;
                                    }
                                }
                                else if (anchor is SphereAnchor)
                                {
                                    // The sphere uses the bucket's world-space bounding box. Its
                                    // center is the midpoint of min and max, and the second point
                                    // passed is the max corner, half a box diagonal away from that
                                    // center.
                                    V3 max = V3.MinValue; V3 min = V3.MaxValue;
                                    var list = vpMap[i];
                                    for (int j = 0; j < list.Count; j++)
                                    {
                                        max = V3.Max(max, (V3)list[j].Position); min = V3.Min(min, (V3)list[j].Position);
                                    }
                                    Vector3 center = 0.5f * (max + min);
                                    anchor.SetRegion(new Vector3[] { center, (Vector3)max }, true);
                                }

                                // 元のウェイト分布に含まれない頂点を除外リストに追加する
                                var audit = new Dictionary<int, int>();
                                // audit holds each bucket vertex index once, since the bucket can
                                // list the same vertex twice.
                                for (int j = 0; j < vpList.Count; j++)
                                {
                                    int index = vpList[j].Index;
                                    if (!audit.ContainsKey(index))
                                    {
                                        audit.Add(index, j);
                                    }
                                }
                                // Every vertex the region holds that the bone never weighted is
                                // added to ExceptVertexList, trimming the anchor's coverage toward
                                // the original weight distribution.
                                anchor.UpdateVertexState();
                                for (int j = 0; j < anchor.VertexList.Count; j++)
                                {
                                    int val = anchor.VertexList[j];
                                    if (!audit.ContainsKey(val))
                                    {
                                        anchor.ExceptVertexList.Add(val);
                                    }
                                }
                            }
                        }
                    }

                    // アンカー群を設定する
                    UndoManager.SetUndo(PmxEditor.LegacyUndoType.AnchorList, 0);
                    // Undo is recorded just before the old anchors are cleared; the new anchors
                    // are then added in bone order, skipping empty slots.
                    anchorManager.AnchorList.Clear();
                    for (int i = 0; i < anchors.Length; i++)
                    {
                        var item = anchors[i];
                        if (item != null)
                        {
                            anchorManager.AnchorList.Add(item);
                        }
                    }
                }, "出力中");

                // 再描画
                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Anchor = true });
                // The redraw and list refresh run after the progress dialog call returns.
                UpdateAnchorList();
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// ColorDlg and the image list are released whatever the value of disposing, and their
        /// fields are nulled so a repeated call skips them; designer components are disposed only
        /// when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (ColorDlg != null)
            {
                ColorDlg.Dispose();
                ColorDlg = null;
            }
            if (m_imagList != null)
            {
                // Images are cleared before the list itself is disposed.
                m_imagList.Images.Clear();
                m_imagList.Dispose();
                m_imagList = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
