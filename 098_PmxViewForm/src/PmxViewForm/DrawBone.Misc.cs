/*
 * Loads a model into the bone display, runs the per-frame draw and picks bones in screen space.
 * SetPMX fills the rest-position, end-point and draw-kind arrays from the model's bone list, one
 * entry per bone. Draw projects CurrentPositions once and passes the result to DrawBoneLine and
 * then DrawBoneImag, so markers appear over the lines. GetIndexList uses the same projection to
 * find bones whose markers overlap a rectangle. It can reduce the result to a single bone, so that
 * repeated picks cycle through overlapping bones.
 */
using PmxLib;
using PmxEditor;
using SlimDX;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PmxViewForm
{
    /// <summary>
    /// ボーン表示処理
    /// </summary>
    internal partial class DrawBone
    {
        /// <summary>
        /// Replaces every per-bone array with new ones sized to the model's bone count.
        /// </summary>
        public override void SetPMX(PmxEditor.PmxS pmx)
        {
            base.SetPMX(pmx);
            int count = pmx.BoneList.Count;
            BonePositions = new Vector3[count];
            ToOffsets = new Vector3[count];
            IsToOffsets = new bool[count];
            for (int i = 0; i < count; i++)
            {
                var b = pmx.BoneList[i];
                BonePositions[i] = b.Position;
                // ToOffsets stores the absolute end point (the bone position plus its relative
                // To_Offset), so it can be projected directly.
                ToOffsets[i] = b.Position + b.To_Offset;
                // A bone without the ToBone flag points at a coordinate rather than at another
                // bone.
                IsToOffsets[i] = !b.GetFlag(PmxBone.BoneFlags.ToBone);
            }
            CurrentPositions = new Vector3[BonePositions.Length];
            CurrentToOffsets = new Vector3[BonePositions.Length];

            // Runs before GetBoneDrawType is applied to each bone in the loop below.
            pmx.UpdateBoneIKKind();

            BoneType = new BoneTypeKind[pmx.BoneList.Count];
            for (int i = 0; i < BoneType.Length; i++)
            {
                BoneType[i] = GetBoneDrawType(pmx.BoneList[i]);
            }

            // CIDs are normalized before every bone's CID is handed to UpdateVisible.
            PmxIDObject.NormalizeCID(pmx.BoneList);
            UpdateVisible(pmx.BoneList.Select(b => b.CID), -1, true);
        }

        /// <summary>
        /// Does nothing until a model is loaded, the sprite and line exist and drawing is enabled.
        /// The sprite and line are null between the device reset unload and load events.
        /// </summary>
        protected override void Draw(object sender, SDXLib.D3DManager.RenderEventArgs e)
        {
            if (Pmx == null)
            {
                return;
            }
            if (m_sprite == null)
            {
                return;
            }
            if (m_line == null)
            {
                return;
            }
            if (Enable == false)
            {
                return;
            }
            try
            {
                if (IsTransformSet == false)
                {
                    // Without transform matrices, the rest pose is drawn.
                    Array.Copy(BonePositions, CurrentPositions
                        , Math.Min(BonePositions.Length, CurrentPositions.Length));
                }

                //2D座標変換を済ませる
                Vector3[] pos = CE.GetProjectedPosition(CurrentPositions, Manager.Direct3DDevice);

                //線を表示
                DrawBoneLine(pos, m_selectedTable, TransformedIndexTable);

                //図形を表示
                DrawBoneImag(pos, m_selectedTable, TransformedIndexTable);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 表示位置上のボーン一覧を返す
        /// rectとボーンが重なっているかで判断する
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public List<int> GetIndexList(Rectangle rect, bool mono, int curIndex, bool unvisible)
        {
            //奥行き外も対象にすると、表示ボーンと非表示ボーンの図形が被って
            //選択時のインデックスがバグる
            Vector3[] pos = CE.GetProjectedPosition(CurrentPositions, Manager.Direct3DDevice);
            // Picking projects CurrentPositions, so it matches the last drawn pose, and it always
            // applies the depth filter.
            return GetIndexList(pos, rect, mono, curIndex, unvisible, true);
        }

        /// <summary>
        /// 図形と交差する項目のインデックスを返す
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="rect"></param>
        /// <param name="mono"></param>
        /// <param name="curIndex"></param>
        /// <param name="unvisible"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public List<int> GetIndexList(Vector3[] pos, Rectangle rect, bool mono, int curIndex, bool unvisible, bool z = true)
        {
            //画面外にある点は無視
            int w = Manager.Direct3DDevice.Viewport.Width;
            int h = Manager.Direct3DDevice.Viewport.Height;

            // The rectangle is widened by half a marker on each side, so a bone counts when its
            // marker overlaps, not only its center; the result is then clamped to the viewport.
            // With a 10-pixel marker, a 1×1 pick at (100,100) covers (95,95) to (106,106).
            int boxWidth = m_boneRectSize.Width / 2;

            int left = Math.Max(rect.X - boxWidth, 0);
            int top = Math.Max(rect.Y - boxWidth, 0);
            int right = Math.Min(rect.Right + boxWidth, w);
            int bottom = Math.Min(rect.Bottom + boxWidth, h);

            int boneCount = pos.Length;
            List<int> indexList = new List<int>(boneCount);

            //rectに含まれる項目だけ選択する
            Rectangle rect2 = new Rectangle(left, top
                , right - left, bottom - top);

            // Tracks the nearest candidate for mono mode by squared distance from the rectangle
            // center; -1 means no candidate was found.
            float dist = float.MaxValue;
            int nearIndex = -1;
            Vector2 center = new Vector2((rect.Left + rect.Right) / 2f
                , (rect.Top + rect.Bottom) / 2f);

            if (z)
            {
                for (int i = 0; i < boneCount; i++)
                {
                    //深度の外は表示対象外
                    if (pos[i].Z < 0 || 1 < pos[i].Z)
                    {
                        continue;
                    }
                    action(i);
                }
            }
            else
            {
                for (int i = 0; i < boneCount; i++)
                {
                    action(i);
                }
            }

            // Without unvisible, bones lacking the Visible flag are removed; walking backward
            // keeps RemoveAt from shifting entries that have not been checked yet.
            if(unvisible == false)
            {
                boneCount = indexList.Count;
                for (int i = boneCount - 1; i >= 0; i--)
                {
                    if (Pmx.BoneList[indexList[i]].GetFlag(PmxBone.BoneFlags.Visible) == false)
                    {
                        indexList.RemoveAt(i);
                    }
                }
            }

            //選択中の注目Betが対象に入っているかを調べる
            if (mono && indexList.Count > 1 && indexList.Count > 1)
            {
                //注目ボーンが候補に入っていない
                if (indexList.Contains(curIndex) == false)
                {
                    // The current bone is not under the rectangle, so the nearest candidate is
                    // returned instead, or an empty list if there is none.
                    indexList.Clear();
                    if (nearIndex >= 0)
                    {
                        indexList.Add(nearIndex);
                    }
                }
                //候補に入っている
                else
                {
                    // The current bone is under the rectangle, so the next candidate in ascending
                    // index order is returned, wrapping to the first. With candidates 3, 7, 12 and
                    // current 7, the result is 12; with current 12, it is 3.
                    int l = indexList.IndexOf(curIndex);
                    int targetIndex = -1;
                    if (l + 1 < indexList.Count)
                    {
                        targetIndex = indexList[l + 1];
                    }
                    else
                    {
                        targetIndex = indexList[0];
                    }
                    indexList.Clear();
                    indexList.Add(targetIndex);
                }
            }
            return indexList;

            // Local function used by both loops. It captures rect2, center, indexList, dist and
            // nearIndex, so its updates are visible after the loops.
            void action(int i)
            {
                if (GetBoneVisible(i) == false)
                {
                    return;
                }

                // Positions are rounded to the nearest pixel before the containment test.
                int x = (int)(pos[i].X + 0.5f);
                int y = (int)(pos[i].Y + 0.5f);
                //指定の区域外は除外
                if (rect2.Contains(x, y))
                {
                    indexList.Add(i);

                    //単一インデックス取得モードの時
                    if (mono == true)
                    {
                        float l = Vector2.DistanceSquared(center, new Vector2(pos[i].X, pos[i].Y));
                        if (l < dist && (unvisible || Pmx.BoneList[i].GetFlag(PmxBone.BoneFlags.Visible)))
                        {
                            nearIndex = i;
                            dist = l;
                        }
                    }
                }
            }
        }
    }
}
