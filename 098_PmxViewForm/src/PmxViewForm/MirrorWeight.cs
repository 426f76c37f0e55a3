/*
 * Sets each target vertex's weights from the opposite side of the model. For each target it finds
 * the effectCount nearest non-target vertices to its X-mirrored position, averages their weights
 * with bones swapped for their mirror bones, and keeps the largest entries that fit the vertex's
 * weight slots. WeightLoop is raised before each vertex and can cancel the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxEditor;
using PmxLib;
using SlimDX;

namespace PmxViewForm
{
    /// <summary>
    /// 鏡像ウェイト処理: 対象頂点のX反転位置に近い頂点のウェイトを、左右反転したボーンで設定する
    /// </summary>
    internal class MirrorWeight
    {
        public class WeightLoopEventArgs : EventArgs
        {
            public int LoopIndex { get; set; }
            public int MaxCount { get; set; }
            public bool Cancel { get; set; }
        }

        public event EventHandler<WeightLoopEventArgs> WeightLoop;
        public event EventHandler<WeightLoopEventArgs> WeightLoopEnd;

        PmxS m_pmx;

        public MirrorWeight(PmxS pmx)
        {
            m_pmx = pmx;
        }

        /// <summary>
        /// 指定頂点から左(X&gt;0)/右(X&lt;0)半分の頂点を返す
        /// </summary>
        public static int[] GetHalfModel_VertexIndex(PmxS pmx, int[] indices, bool left)
        {
            // Vertices with X exactly 0 fall in neither half.
            return indices.Where(i => left ? pmx.VertexList[i].Position.X > 0f : pmx.VertexList[i].Position.X < 0f).ToArray();
        }

        /// <summary>
        /// 鏡像ウェイトの設定
        /// </summary>
        /// <param name="vertexIndex">設定対象の頂点</param>
        /// <param name="effectCount">参照する近似頂点数</param>
        public void Weighting(int[] vertexIndex, int effectCount)
        {
            var vlist = m_pmx.VertexList;
            // The bone mirror table is built here with a tolerance of 0.
            int[] mirrorBone = CE.GetMirrorBoneIndex(m_pmx.BoneList, 0f);
            var target = new HashSet<int>(vertexIndex);
            // Sources exclude every target, so no target copies from another target.
            int[] source = Enumerable.Range(0, vlist.Count).Where(i => !target.Contains(i)).ToArray();

            var e = new WeightLoopEventArgs { MaxCount = vertexIndex.Length };
            for (int i = 0; i < vertexIndex.Length; i++)
            {
                e.LoopIndex = i;
                if (WeightLoop != null) WeightLoop(this, e);
                // Cancelling returns without raising WeightLoopEnd, and vertices already processed
                // keep their new weights.
                if (e.Cancel) return;

                PmxVertex v = vlist[vertexIndex[i]];
                Vector3 pos = v.Position;
                pos.X = -pos.X;
                // With effectCount 0 or no source vertices, near is empty and the vertex keeps its
                // weights.
                int[] near = source.OrderBy(k => Vector3.DistanceSquared(vlist[k].Position, pos)).Take(effectCount).ToArray();
                if (near.Length == 0) continue;

                // 近似頂点のウェイトを平均し、ボーンを左右反転する
                var sum = new Dictionary<int, float>();
                foreach (int k in near)
                {
                    foreach (var w in vlist[k].EnumWeights())
                    {
                        // Bones without a mirror (-1) keep their own index.
                        int b = (mirrorBone[w.Bone] >= 0) ? mirrorBone[w.Bone] : w.Bone;
                        float val;
                        sum.TryGetValue(b, out val);
                        // Each contribution is divided by the neighbour count, giving an average:
                        // bone A at 1.0 and 0.5 over two neighbours sums to 0.75.
                        sum[b] = val + w.Value / near.Length;
                    }
                }
                // Only as many bones as the vertex has weight slots are kept, largest first;
                // NormalizeWeight then rescales them.
                var top = sum.OrderByDescending(p => p.Value).Take(v.Weight.Length).ToArray();
                v.ClearWeight();
                for (int j = 0; j < top.Length; j++)
                {
                    v.Weight[j].Bone = top[j].Key;
                    v.Weight[j].Value = top[j].Value;
                }
                v.NormalizeWeight(true);
            }
            e.LoopIndex = e.MaxCount;
            if (WeightLoopEnd != null) WeightLoopEnd(this, e);
        }
    }
}
