/*
 * Holds the list of weight anchors for a model and turns them into vertex bone weights, along with
 * helpers for mirror pairs, parent/child anchor links and an encoded anchor-vertex index (anchor
 * times 10 plus position slot). WeightToVertex is the main path.
 * CreateVertexAnchorDataForWeightSet builds, for each model vertex, the set of anchor indices
 * covering it. The vertices then pass through successive filters (single anchor, a rigid BDEF1
 * anchor, all anchors guided, no anchor guided, mixed ray/plane guides), and each filter writes
 * Deform and Weight entries on the PmxVertex. Vertices marked for SDEF are handed to CE.SetSDEF,
 * and then the weights of every vertex in the model are normalized. Mirror links live in each
 * anchor's MirrorAnchor index and in MirrorVertexTable, which only the copy constructor and
 * UpdateMirrorVertexTable fill, so the table stays as it was after links change until that method
 * runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// 自動ウェイト用アンカーを管理するクラス
    /// </summary>
    internal class WeightAnchorManager : ICloneable, IEnumerable<Anchor>
    {
        /// <summary>
        /// 選択順序の係数
        /// </summary>
        public const int SelectedOrderUnit = 10;

        /// <summary>
        /// 自動ウェイトアンカー一覧
        /// </summary>
        public List<Anchor> AnchorList { get; private set; }

        /// <summary>
        /// Returns the anchor at index through SafeGet; callers of SafeGet in this class test the
        /// result for null, so treat null as "no anchor at that index".
        /// </summary>
        public Anchor this[int index]
        {
            get { return AnchorList.SafeGet(index); }
        }

        /// <summary>
        /// Count of AnchorList, which is also the exclusive upper bound for valid anchor indices
        /// and the capacity hint for per-vertex anchor tables.
        /// </summary>
        public int AnchorCount
        {
            get { return AnchorList.Count; }
        }

        /// <summary>
        /// ミラー対応する頂点を記憶
        /// </summary>
        public Dictionary<int, int> MirrorVertexTable { get; private set; }

        /// <summary>
        /// Packs an anchor index and a position slot into one int as anchor * 10 + vertex: anchor
        /// 3, slot 2 gives 32. FromAnchorVertexIndex reverses this only while vertex stays within
        /// 0..9 and both values are non-negative, because a slot of 10 or more spills into the
        /// anchor part.
        /// </summary>
        public static int ToAnchorVertexIndex(int anchor, int vertex)
        {
            return anchor * SelectedOrderUnit + vertex;
        }

        /// <summary>
        /// Builds the encoded indices for slots 0 through count-1 of one anchor: anchor 2 with
        /// count 3 yields {20, 21, 22}. A count of 0 gives an empty array, and a negative count
        /// makes the array allocation throw.
        /// </summary>
        public static int[] ToAnchorVertexIndices(int anchor, int count)
        {
            var ret = new int[count];
            for (int vx = 0; vx < count; vx++)
				ret[vx] = ToAnchorVertexIndex(anchor, vx);
            return ret;
        }

        /// <summary>
        /// Encoded indices for every Position entry of anchor ax, or an empty array when ax is
        /// outside AnchorList, so callers can iterate the result without their own range check.
        /// </summary>
        public int[] GetAnchorVertexIndices(int ax)
        {
            if (AnchorList.InRange(ax) == false)
                return new int[0];
            return ToAnchorVertexIndices(ax, AnchorList[ax].Position.Length);
        }

        /// <summary>
        /// Splits an encoded index with integer division and remainder by 10, so 32 gives anchor 3
        /// and vertex 2. For negative input C# truncates toward zero, so -3 gives anchor 0 and
        /// vertex -3.
        /// </summary>
        public static void FromAnchorVertexIndex(int vx, out int anchor, out int vertex)
        {
            anchor = vx / SelectedOrderUnit;
            vertex = vx % SelectedOrderUnit;
        }

        /// <summary>
        /// Starts with no anchors and an empty mirror table.
        /// </summary>
        public WeightAnchorManager()
        {
            AnchorList = new List<Anchor>();
            MirrorVertexTable = new Dictionary<int, int>();
        }

        /// <summary>
        /// Copies the anchors through CP.CloneList and rebuilds the mirror dictionary entry by
        /// entry, so adding or removing entries in the copy's table does not touch manager's table.
        /// </summary>
        public WeightAnchorManager(WeightAnchorManager manager)
        {
            AnchorList = CP.CloneList(manager.AnchorList);
            MirrorVertexTable = new Dictionary<int, int>(manager.MirrorVertexTable.Keys.Count);
            foreach (int v in manager.MirrorVertexTable.Keys)
            {
                MirrorVertexTable.Add(v, manager.MirrorVertexTable[v]);
            }
        }

        /// <summary>
        /// すべてのアンカーにpmx情報を設定する
        /// </summary>
        /// <param name="pmx"></param>
        public void SetAnchorPmx(PmxS pmx)
        {
            // Hands the same model to every anchor currently in the list; anchors added afterwards
            // are not covered until this runs again.
            foreach (var ac in AnchorList)
            {
                ac.SetPmx(pmx);
            }
        }

        /// <summary>
        /// Sums Position lengths over all anchors and skips anchors whose Position is null, so two
        /// anchors with 3 and 4 positions give 7. CreateMirrorVertexIndexTable uses this as its
        /// capacity hint.
        /// </summary>
        public int GetAnchorVertexCount()
        {
            int num = 0;
            for (int i = 0; i < AnchorList.Count; i++)
            {
                if (AnchorList[i].Position != null)
                    num += AnchorList[i].Position.Length;
            }
            return num;
        }

        /// <summary>
        /// miirorAnchorが有効か？
        /// </summary>
        /// <param name="ac"></param>
        /// <returns></returns>
        public bool ContainsMirrorAnchor(Anchor ac)
        {
            // True only when the anchor's MirrorAnchor is a valid index into this list, so -1 or
            // an index past the end counts as having no mirror.
            if (AnchorList.InRange(ac.MirrorAnchor))
                return true;
            return false;
        }

        /// <summary>
        /// Overload that discards the mirror index.
        /// </summary>
        public Anchor GetMirrorAnchor(Anchor ac)
        {
            int ix_m ;
            return GetMirrorAnchor(ac, out ix_m);
        }

        /// <summary>
        /// Returns the partner named by ac.MirrorAnchor and its index in ix_m. ix_m stays -1 and
        /// null is returned when ac is null or the stored index is out of range.
        /// </summary>
        public Anchor GetMirrorAnchor(Anchor ac, out int ix_m)
        {
            ix_m = -1;

            if (ac == null) 
                return null;

            Anchor ret = null;
            if (AnchorList.InRange(ac.MirrorAnchor))
            {
                ix_m = ac.MirrorAnchor;
                ret = AnchorList[ix_m];
            }
            return ret;
        }

        /// <summary>
        /// 対応するミラーアンカーを作成する
        /// </summary>
        /// <param name="ax"></param>
        /// <returns>失敗した場合はnull</returns>
        public Anchor ToMirrorAnchor(int ax)
        {
            // Builds the mirrored anchor from a clone and returns it without inserting it into
            // AnchorList. The source anchor's MirrorAnchor is left unchanged, so the caller adds
            // the result and links the source side if both directions are wanted. Null comes back
            // for an out-of-range ax or an anchor that is already a mirror.
            var src_ac = AnchorList.SafeGet(ax);
            if (src_ac == null)
                return null;

            // すでにミラー側のアンカーのためコピー不能
            if (src_ac.IsMirror)
                return null;

            // コピー作成
            var ac = (Anchor)((ICloneable)src_ac).Clone();
            // 名前を反転
            ac.Name = CE.CreateMirrorName(ac.Name, true);

            // Bone lookups use the model held by the source anchor, not a model passed in.
            PmxS pmx = src_ac.Pmx;

            // 参照ボーンを反転
            if (pmx.BoneList.InRange(src_ac.Bone))
            {
                // The mirrored bone is taken only when both the source bone and the bone found by
                // name are valid indices; otherwise the clone keeps the source anchor's bone.
                int ix_m = CE.GetMirrorBoneFromName(pmx.BoneList, src_ac.Bone);
                if (pmx.BoneList.InRange(ix_m))
                {
                    ac.Bone = ix_m;
                }
            }

            // 対象領域情報を反転する
            var positions = src_ac.Position.CloneArray_ValueType();
            // Reflects each region point across the YZ plane by negating X, so a point at (1.5, 2,
            // 0) becomes (-1.5, 2, 0).
            for (int i = 0; i < positions.Length; i++)
                positions[i].X = -positions[i].X;

            // The reflected region is set first. MirrorAnchor then points back at the source index
            // ax, so MirrorTo and UpdateMirrorVertexTable can find the pair later.
            ac.SetRegion(positions, true);
            ac.IsMirror = true;
            ac.MirrorAnchor = ax;
            return ac;
        }

        /// <summary>
        /// 入力のアンカーのミラー設定を削除する
        /// </summary>
        /// <param name="ax_m"></param>
        public void MirrorTo(int ax_m)
        {
            // Unlinks a mirror pair. It acts only on an in-range anchor whose IsMirror is set;
            // non-mirror anchors and out-of-range indices are left untouched.
            Anchor ac = null;
            if (AnchorList.InRange(ax_m) == false)
                return;
            ac = AnchorList[ax_m];
            if (ac.IsMirror == false)
                return;

            // The partner's link is reset only while the stored index is still valid. The mirror
            // anchor itself is always reset, so afterwards it neither points at a partner nor
            // counts as a mirror.
            if (AnchorList.InRange(ac.MirrorAnchor))
            {
                AnchorList[ac.MirrorAnchor].MirrorAnchor = -1;
            }

            ac.MirrorAnchor = -1;
            ac.IsMirror = false;
        }

        /// <summary>
        /// MirorVertexTableを更新する
        /// </summary>
        public void UpdateMirrorVertexTable()
        {
            // Rebuilt from nothing on each call, so entries for removed or unlinked anchors
            // disappear. With no anchors the table stays empty.
            MirrorVertexTable.Clear();
            if (AnchorList.Count <= 0)
                return;

            // done_table records anchor indices already handled as either side of a pair. Pair (A,
            // B) is processed once from A and skipped when the loop reaches B.
            var done_table = new Dictionary<int, int>(AnchorList.Count);
            for (int i = 0; i < AnchorList.Count; i++)
            {
                // 反転対象のほうがすでに計算済みの場合はスキップ
                if (done_table.ContainsKey(i))
                    continue;

                var ac = AnchorList[i];
                var ac_m = AnchorList.SafeGet(ac.MirrorAnchor);
                if (ac_m == null)
                    continue;
                // Vertices are paired slot by slot in both directions: anchors 1 and 4 with two
                // positions each give 10<->40 and 11<->41. A pair whose position counts differ
                // adds no entries but is still marked done. The ContainsKey checks keep the first
                // mapping when an index is already present, so Add never meets a duplicate key.
                var vo = ToAnchorVertexIndices(i, ac.Position.Length);
                var vm = ToAnchorVertexIndices(ac.MirrorAnchor, ac_m.Position.Length);
                if (vo.Length == vm.Length)
                {
                    for (int j = 0; j < vo.Length; j++)
                    {
                        if (MirrorVertexTable.ContainsKey(vo[j]) == false)
                            MirrorVertexTable.Add(vo[j], vm[j]);
                        if (MirrorVertexTable.ContainsKey(vm[j]) == false)
                            MirrorVertexTable.Add(vm[j], vo[j]);
                    }
                }
                if (done_table.ContainsKey(i) == false)
                    done_table.Add(i, 0);
                if (done_table.ContainsKey(ac.MirrorAnchor) == false)
                    done_table.Add(ac.MirrorAnchor, 0);
            }
        }

        /// <summary>
        /// アンカー中の対応する反転側の頂点を取得する
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, int> CreateMirrorVertexIndexTable()
        {
            // Maps only from each anchor with a resolvable MirrorAnchor to its partner, keyed by
            // encoded index. Anchors without a partner get no entries here, and the reverse
            // direction appears only when the partner itself points back.
            var ret = new Dictionary<int, int>(GetAnchorVertexCount());
            // atable is keyed by anchor object and is read below as that anchor's position in the
            // list.
            var atable = PmxLib.CP.ListToTable<Anchor>(AnchorList); // アンカー->インデックステーブル作成

            for (int i = 0; i < AnchorList.Count; i++)
            {
                var ax_mirror = AnchorList[i].MirrorAnchor;
                var acm = AnchorList.SafeGet(ax_mirror);

                // Anchors whose MirrorAnchor does not resolve are skipped, so the code below runs
                // only for a partner the list holds.
                if (acm == null)
                    continue;

                if (acm == null || atable.ContainsKey(acm) == false)
                {
                    // 対応アンカーがない場合
                    for (int j = 0; j < acm.Position.Length; j++)
                        ret.Add(ToAnchorVertexIndex(i, j), -1);
                }
                else
                {
                    // 対応アンカーがある場合
                    int ix_mirror = atable[acm];

                    // The slot count comes from the partner anchor. With anchor 2 mirrored to
                    // anchor 5, which holds three positions, the entries are 20->50, 21->51 and
                    // 22->52. Dictionary.Add throws on an existing key, which here requires
                    // encoded indices to collide, meaning a partner with ten or more positions.
                    for (int j = 0; j < acm.Position.Length; j++)
                        ret.Add(ToAnchorVertexIndex(i, j), ToAnchorVertexIndex(ix_mirror, j));
                }
            }

            return ret;
        }

        #region 自動ウェイト
        /// <summary>
        /// ウェイト値を0,1に制限する
        /// </summary>
        private float weightLimit(float v)
        {
            // Clamps to the range 0..1, so -0.2 becomes 0, 1.3 becomes 1 and 0.4 is unchanged.
            v = v < 0 ? 0 : v;
            v = v > 1 ? 1 : v;
            return v;
        }

        /// <summary>
        /// アンカーの位置に基づき、頂点にウェイト値を設定する
        /// </summary>
        public void WeightToVertex(PmxS pmx, int[] ax)
        {
            // A null result (model without skeleton) or an empty result leaves the model
            // unchanged. Each entry's Index is a model vertex, and its AnchorTable keys are anchor
            // indices that are looked up in AnchorList below.
            VertexAnchorData[] vaData = CreateVertexAnchorDataForWeightSet(pmx, ax);
            if (vaData == null || vaData.Length == 0)
                return;

            // 所属アンカーが一つだけの場合はドドリー処理
            var multipleList = new List<VertexAnchorData>(vaData.Length);
            for (int vx = 0; vx < vaData.Length; vx++)
            {
                var vad = vaData[vx];
                // Vertices without anchors are left as they are. A vertex with exactly one anchor
                // gets that anchor's bone at full BDEF1 weight right here, and the rest go on to
                // the multi-anchor stages.
                if (vad.AnchorTable.Keys.Count <= 0)
                    continue;

                if (vad.AnchorTable.Keys.Count > 1)
                {
                    multipleList.Add(vad);
                }
                else
                {
                    // With a single key, ToArray()[0] is that anchor index.
                    var ac = AnchorList.SafeGet(vad.AnchorTable.Keys.ToArray()[0]);
                    if (ac == null)
                        continue;

                    var v = pmx.VertexList.SafeGet(vad.Index);
                    if (v == null)
                        continue;
                    v.ClearWeight();
                    v.Deform = PmxVertex.DeformType.BDEF1;
                    v.Weight[0].Bone = ac.Bone;
                    v.Weight[0].Value = 1.0f;
                }
            }

            // 剛体をふくむ頂点はドドリーにしてしまう
            var rigidList = new List<VertexAnchorData>(multipleList.Count);
            var bdefsList = new List<int>();
            for (int cx = 0; cx < multipleList.Count; cx++)
            {
                var vad = multipleList[cx];
                bool rigid = false;
                Anchor acFix = null;
                // The first anchor, in key enumeration order, whose WeightMode is BDEF1 wins, and
                // the vertex is bound fully to its bone. Vertices with no such anchor move on
                // through rigidList.
                foreach (var ax2 in vad.AnchorTable.Keys)
                {
                    var ac = AnchorList.SafeGet(ax2);
                    if (ac != null)
                    {
                        if (ac.WeightMode == PmxVertex.DeformType.BDEF1)
                        {
                            rigid = true;
                            acFix = ac;
                            break;
                        }
                    }
                }
                if (rigid == false)
                {
                    rigidList.Add(vad); // 通常パターンへ
                }
                else
                {
                    var v = pmx.VertexList.SafeGet(vad.Index);
                    if (v == null)
                        continue;

                    // ここに入るのはADD.rigidの場合のみ
                    v.ClearWeight();
                    v.Deform = PmxVertex.DeformType.BDEF1;
                    v.Weight[0].Bone = acFix.Bone;
                    v.Weight[0].Value = 1.0f;
                }
            }
            multipleList.Clear();
            multipleList = null; 

            var normalList = new List<VertexAnchorData>(rigidList.Count);
            var bdef4List = new List<int>(pmx.VertexList.Count);

            for (int rx = 0; rx < rigidList.Count; rx++)
            {
                var vad = rigidList[rx];
                // noGuide is set when any resolved anchor has GuideType None, and such vertices go
                // to normalList. Only vertices whose resolved anchors are all guided are weighted
                // in this loop.
                bool noGuide = false;
                var acList = new List<Anchor>(vad.AnchorTable.Keys.Count);
                foreach (var ax2 in vad.AnchorTable.Keys)
                {
                    var ac = AnchorList.SafeGet(ax2);
                    if (ac != null)
                    {
                        acList.Add(ac);
                        if (ac.GuideType == AnchorGuideType.None)
                            noGuide = true;
                    }
                }
                if (noGuide)
                {
                    normalList.Add(vad);
                }
                else
                {
                    var v = pmx.VertexList.SafeGet(vad.Index);
                    if (v == null)
                        continue;

                    v.ClearWeight();
                    // GetDeformType derives the type from the anchors' WeightMode values, and that
                    // type selects the case below.
                    var dt = vad.GetDeformType(pmx);

                    // updateAnchor refreshes the guide parameters of all anchors, then links
                    // anchor 0 to anchor 1 and every other anchor to anchor 0 as its near guide.
                    // Any exception becomes false, and the vertex then keeps the weights cleared
                    // above while its index is added to bdefsList.
                    Func<bool> updateAnchor = () =>
                    {
                        bool res = true;
                        try
                        {
                            for (int ix = 0; ix < acList.Count; ix++)
                                acList[ix].UpdateGuideParameter();
                            if (acList.Count >= 2)
                            {
                                acList[0].SetNearGuideAnchor(acList[1]);
                                for (int ix = 1; ix < acList.Count; ix++)
                                    acList[ix].SetNearGuideAnchor(acList[0]);
                            }
                        }
                        catch
                        {
                            res = false;
                        }
                        return res;
                    };
                    // Returns guide values in anchor order when there are at most count of them.
                    // With more, they are sorted ascending and only the smallest count values are
                    // kept. acList is reordered the same way, so the values line up with acList indices.
                    Func<int, List<float>> calcWeight = (count) =>
                    {
                        var calcList = new List<float>(acList.Count);
                        for (int ix = 0; ix < acList.Count; ix++)
                            calcList.Add(acList[ix].CalcWeightGuideValue(v.Position));
                        if (calcList.Count <= count)
                            return calcList;
                        // Worked example with count 2 and guide values [5, 1, 3]. OrderBy, which
                        // keeps ties in their original order, gives order [1, 2, 0]. acList
                        // becomes [a1, a2, a0], and calcList becomes [1, 3, 5] and is trimmed to
                        // [1, 3], so a1 and a2 receive the weights.
                        var order = Enumerable.Range(0, calcList.Count).OrderBy(ix => calcList[ix]).ToList();
                        var sortedAc = order.Select(ix => acList[ix]).ToList();
                        calcList = order.Select(ix => calcList[ix]).ToList();
                        acList.Clear();
                        acList.AddRange(sortedAc);
                        for (int ix = calcList.Count - 1; ix >= count; ix--)
                            calcList.RemoveAt(ix);
                        return calcList;
                    };

                    switch (dt)
                    {
                        case PmxVertex.DeformType.BDEF1:
                            {
                                // continue inside this switch continues the outer for loop, so a
                                // vertex with no resolved anchor keeps its cleared weights.
                                if (acList.Count < 1)
                                    continue;
                                v.Deform = PmxVertex.DeformType.BDEF1;
                                v.Weight[0].Bone = acList[0].Bone;
                                v.Weight[0].Value = 1.0f;
                                break;
                            }
                        case PmxVertex.DeformType.BDEF2:
                        case PmxVertex.DeformType.SDEF:
                            // Fewer than two resolved anchors skips the vertex, leaving the
                            // weights cleared by ClearWeight.
                            if (acList.Count < 2)
                                continue;
                            if (updateAnchor())
                            {
                                // calcWeight may reorder acList, so the bones are read after it to
                                // stay aligned with wl.
                                var wl = calcWeight(2);

                                v.Deform = PmxVertex.DeformType.BDEF2;
                                v.Weight[0].Bone = acList[0].Bone;
                                v.Weight[1].Bone = acList[1].Bone;

                                // Each weight is its guide value over the pair's sum, so values 1
                                // and 3 give 0.25 and 0.75. A zero sum splits 0.5/0.5. Ratios
                                // outside 0..1 occur when the two values differ in sign and are
                                // clamped by weightLimit.
                                float wv0v1 = wl[0] + wl[1];
                                if (wv0v1 == 0)
                                {
                                    v.Weight[0].Value = 0.5f;
                                    v.Weight[1].Value = 0.5f;
                                }
                                else
                                {
                                    v.Weight[0].Value = weightLimit(wl[0] / wv0v1);
                                    v.Weight[1].Value = weightLimit(wl[1] / wv0v1);
                                }

                                // ウェイト値が正常に計算出来たらSDEFに格上げ
                                if (dt == PmxVertex.DeformType.SDEF)
                                {
                                    v.Deform = PmxVertex.DeformType.SDEF;
                                    v.SDEF = true; // SDEF上書きを許可

                                    // SDEF値の再計算 これも正常終了で
                                    bool failed = true;
                                    // SDEF parameters are computed only when both anchors use an
                                    // Axis guide and both bones exist. r0 comes from anchor 1
                                    // evaluated at bone 0's position and twist axis, and c0 from
                                    // anchor 0 at bone 1's. Both guide lookups and
                                    // NormalizeSDEF_C0 must succeed for the vertex to count as
                                    // done.
                                    if (acList[0].GuideType == AnchorGuideType.Axis && acList[1].GuideType == AnchorGuideType.Axis)
                                    {
                                        var b0 = pmx.BoneList.SafeGet(acList[0].Bone);
                                        var b1 = pmx.BoneList.SafeGet(acList[1].Bone);

                                        Vector3 c0 = Vector3.Zero;
                                        Vector3 r0 = Vector3.Zero;
                                        if (b0 != null && b1 != null)
                                        {
                                            var ax0 = CE.GetBoneToAxisWithTwist(pmx.BoneList, acList[0].Bone);
                                            var ax1 = CE.GetBoneToAxisWithTwist(pmx.BoneList, acList[1].Bone);

                                            if (acList[1].GetSDEFGuidePos(b0.Position, ax0, out r0) &&
                                                acList[0].GetSDEFGuidePos(b1.Position, ax1, out c0))
                                            {
                                                failed = false;
                                                v.SetSDEF_RV(r0, c0);

                                                // 正規化に失敗した場合は、
                                                // SDEFの黙殺が困る!?ので、置き換えない。
                                                if (v.NormalizeSDEF_C0(pmx.BoneList) == false)
                                                    failed = true;
                                            }
                                        }
                                    }
                                    // On success the vertex is finished and the loop moves on. On
                                    // any failure its index goes to bdef4List, which is later
                                    // passed to CE.SetSDEF together with the SDEF vertices of the
                                    // ray/plane pass.
                                    if (failed == false)
                                        continue;

                                    bdef4List.Add(vad.Index);
                                }
                            }
                            else
                            {
                                bdefsList.Add(vad.Index);
                            }
                            break;
                        case PmxVertex.DeformType.BDEF4:
                        case PmxVertex.DeformType.QDEF:
                            // BDEF4 and QDEF use the same refresh-and-rank path but keep up to
                            // four anchors, and dt itself is written as the deform type.
                            if (updateAnchor())
                            {
                                var wl = calcWeight(4);
                                v.Deform = dt;

                                // All weight slots are zeroed first, so slots beyond the used
                                // count hold bone 0 at weight 0.
                                for (int k = 0; k < v.Weight.Length; k++)
                                {
                                    v.Weight[k].Bone = 0;
                                    v.Weight[k].Value = 0.0f;
                                }

                                // count is bounded by four, by the number of kept guide values and
                                // by the anchor list. Three anchors give count 3, and six anchors
                                // keep the four with the smallest guide values. Guide values 2, 2
                                // and 4 give weights 0.25, 0.25 and 0.5. A zero sum gives a third
                                // each for up to three slots and a quarter each for four.
                                int count = Math.Min(Math.Min(4, wl.Count), acList.Count);
                                float vsum = 0;
                                for (int k = 0; k < count; k++)
                                {
                                    v.Weight[k].Bone = acList[k].Bone;
                                    vsum += wl[k];
                                }
                                if (vsum == 0)
                                {
                                    float div = 0.25f;
                                    if (count <= 3)
                                        div = 0.33333333f;

                                    for (int k = 0; k < count; k++)
                                        v.Weight[k].Value = div;
                                }
                                else
                                {
                                    for (int k = 0; k < count; k++)
                                        v.Weight[k].Value = weightLimit(wl[k] / vsum);
                                }
                            }
                            else
                            {
                                bdefsList.Add(vad.Index);
                            }
                            break;
                    }
                }
            }

            rigidList.Clear();
            rigidList = null;

            var guideList = new List<VertexAnchorData>(normalList.Count);
            for (int nx = 0; nx < normalList.Count; nx++)
            {
                var vad = normalList[nx];
                // A vertex that has reached normalList already has at least one unguided anchor.
                // If it also has a guided one, it goes on to the ray/plane pass; vertices with no
                // guided anchor are split evenly below.
                bool guide = false;
                var acList = new List<Anchor>(vad.AnchorTable.Keys.Count);
                foreach (var ax2 in vad.AnchorTable.Keys)
                {
                    var ac = AnchorList.SafeGet(ax2);
                    if (ac != null)
                    {
                        acList.Add(ac);
                        if (ac.GuideType != AnchorGuideType.None)
                            guide = true;
                    }
                }
                if (guide)
                {
                    guideList.Add(vad);
                }
                else
                {
                    var v = pmx.VertexList.SafeGet(vad.Index);
                    if (v == null)
                        continue;

                    v.ClearWeight();
                    var dt = vad.GetDeformType(pmx);

                    // ガイド設定が一つも無い場合は、等分割
                    if ((dt == PmxVertex.DeformType.QDEF || dt == PmxVertex.DeformType.BDEF4) && acList.Count > 2)
                    {
                        // With three anchors each gets a third, and slot 3 is bone 0 at weight 0.
                        // With four or more, only the first four anchors in acList get 0.25 each
                        // and any further anchors are dropped.
                        v.Deform = dt;
                        if (acList.Count == 3)
                        {
                            v.Weight[0].Bone = acList[0].Bone;
                            v.Weight[1].Bone = acList[1].Bone;
                            v.Weight[2].Bone = acList[2].Bone;
                            v.Weight[3].Bone = 0;
                            float div = 0.33333333f;
                            for (int k = 0; k < 3; k++)
                                v.Weight[k].Value = div;
                            v.Weight[3].Value = 0.0f;
                        }
                        else
                        {
                            for (int k = 0; k < 4; k++)
                            {
                                v.Weight[k].Bone = acList[k].Bone;
                                v.Weight[k].Value = 0.25f;
                            }
                        }
                    }
                    else if (acList.Count >= 2)
                    {
                        // Two or more anchors that did not qualify above get an equal BDEF2 split
                        // between the first two. A vertex with fewer than two resolved anchors
                        // keeps its cleared weights.
                        v.Deform = PmxVertex.DeformType.BDEF2;
                        v.Weight[0].Bone = acList[0].Bone;
                        v.Weight[1].Bone = acList[1].Bone;
                        v.Weight[0].Value = 0.5f;
                        v.Weight[1].Value = 0.5f;
                    }
                }
            }

            // データ入出力時に参照できるように一貫して保持しておく
            var guideParameterTable = new Dictionary<int, float[]>(AnchorList.Count);
            // Both tables are keyed by the plane anchor index and hold one slot per anchor,
            // indexed by the ray anchor. For every vertex sharing that pair, guideParameterTable
            // keeps the running maximum of the guide value and guideMaxTable the running minimum.
            var guideMaxTable = new Dictionary<int, float[]>(AnchorList.Count);

            normalList.Clear();
            normalList = null;

            var linearList = new List<VertexAnchorData>(guideList.Count);

            // ガイド軸、ガイド平面を考慮
            for (int gx = 0; gx < guideList.Count; gx++)
            {
                var vad = guideList[gx];

                int count = 0;
                int ix_plane = -1;
                int ix_ray = -1;
                foreach (var ax2 in vad.AnchorTable.Keys)
                {
                    var ac = AnchorList.SafeGet(ax2);
                    if (ac == null)
                        continue;
                    // The first guided anchor met in key order becomes the ray, and the first
                    // other anchor, guided or not, becomes the plane; the scan stops once both
                    // roles are filled. Vertices lacking either role leave this pass with their
                    // weights untouched.
                    if (ac.GuideType != AnchorGuideType.None && ix_ray < 0)
                    {
                        // レイガイド検索
                        ix_ray = ax2;
                        count++;
                    }
                    else if(ix_plane < 0)
                    {
                        ix_plane = ax2;
                        count++;
                    }

                    if (count >= 2)
                        break;
                }
                if (ix_plane < 0 || ix_ray < 0)
                    continue;

                var v = pmx.VertexList.SafeGet(vad.Index);
                if (v == null)
                    continue;

                var ac_ray = AnchorList[ix_ray];
                var ac_plane = AnchorList[ix_plane];

                float[] gpTable;
                float[] mxTable;
                if (guideParameterTable.ContainsKey(ix_plane))
                {
                    gpTable = guideParameterTable[ix_plane];
                }
                else
                {
                    // A plane's tables are allocated on first use and filled with float.MinValue
                    // and float.MaxValue, so the first Max and Min calls take the vertex's value
                    // directly.
                    gpTable = new float[AnchorList.Count];
                    guideParameterTable.Add(ix_plane, gpTable);
                    for (int ix = 0; ix < gpTable.Length; ix++)
                        gpTable[ix] = float.MinValue;
                }
                if(guideMaxTable.ContainsKey(ix_plane))
                {
                    mxTable = guideMaxTable[ix_plane];
                }
                else
                {
                    mxTable = new float[AnchorList.Count];
                    guideMaxTable.Add(ix_plane, mxTable);
                    for (int ix = 0; ix < mxTable.Length; ix++)
                        mxTable[ix] = float.MaxValue;
                }

                // The ray is linked to the plane anchor before evaluation. The value is kept in
                // TestValue because the next loop needs each vertex's value together with the
                // final extremes of its pair.
                ac_ray.UpdateGuideParameter();
                ac_ray.SetNearGuideAnchor(ac_plane);

                vad.TestValue = ac_ray.CalcWeightGuideValue(v.Position);
                gpTable[ix_ray] = Math.Max(gpTable[ix_ray], vad.TestValue); // 最大値を取得
                mxTable[ix_ray] = Math.Min(mxTable[ix_ray], vad.TestValue); // 最小値を取得(注意)
                linearList.Add(vad);
            }

            // 遷移の設定、処理を行う
            for (int lx = 0; lx < linearList.Count; lx++)
            {
                // Repeats the same ray/plane selection as the previous loop so each vertex finds
                // the tables filled for its own pair. This relies on AnchorTable staying unchanged
                // between the two loops.
                var vad = linearList[lx];

                int count = 0;
                int ix_plane = -1;
                int ix_ray = -1;
                foreach (var ax2 in vad.AnchorTable.Keys)
                {
                    var ac = AnchorList.SafeGet(ax2);
                    if (ac == null)
                        continue;
                    if (ac.GuideType != AnchorGuideType.None && ix_ray < 0)
                    {
                        // レイガイド検索
                        ix_ray = ax2;
                        count++;
                    }
                    else if (ix_plane < 0)
                    {
                        ix_plane = ax2;
                        count++;
                    }

                    if (count >= 2)
                        break;
                }
                if (ix_plane < 0 || ix_ray < 0)
                    continue;

                // Every vertex here passed the null check in the previous loop with the same
                // Index, so v is present.
                var v = pmx.VertexList.SafeGet(vad.Index);
                v.ClearWeight();

                // 遷移設定
                float[] gpTable = guideParameterTable[ix_plane];
                float[] mxTable = guideMaxTable[ix_plane];


                float maxV = gpTable[ix_ray]; // この頂点の最遠点(比較値)
                float minV = mxTable[ix_ray]; // この面の最遠点(比較値)

                // If both bounds are still at their sentinels, no value was recorded for this
                // pair, and the vertex keeps its cleared weights.
                if (maxV != float.MinValue && minV != float.MaxValue)
                {
                    v.Deform = PmxVertex.DeformType.BDEF2;
                    v.Weight[0].Bone = AnchorList[ix_ray].Bone;
                    v.Weight[1].Bone = AnchorList[ix_plane].Bone;

                    // minV はマイナス側の分と考える 
                    if ((maxV - minV) == 0)
                    {
                        v.Weight[0].Value = v.Weight[1].Value = 0.5f;
                    }
                    else
                    {
                        // The plane weight falls linearly from 1 at the pair's smallest guide
                        // value to 0 at its largest. With min 2, max 6 and TestValue 3, the plane
                        // gets 0.75 and the ray 0.25. Equal extremes, as when only one vertex uses
                        // the pair, give 0.5 each above.
                        v.Weight[1].Value = weightLimit((maxV - vad.TestValue) / (maxV - minV)); // plane側のウェイト
                        v.Weight[0].Value = (1 - v.Weight[1].Value); // ray側のウェイト
                    }

                    // ウェイト値が正常に計算出来たらSDEFに格上げ
                    if (AnchorList[ix_ray].WeightMode == PmxVertex.DeformType.SDEF)
                    {
                        // Only the deform type is switched here; the SDEF parameters for these
                        // vertices are filled later through bdef4List and CE.SetSDEF.
                        v.Deform = PmxVertex.DeformType.SDEF;
                        bdef4List.Add(vad.Index);
                    }
                }
            }

            if (bdef4List.Count > 0)
            {
                // The collected indices are sorted ascending before being handed to CE.SetSDEF in
                // one call.
                bdef4List.Sort();
                CE.SetSDEF(pmx, bdef4List.ToArray());
            }

            // 正規化
            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                // Normalization runs over every vertex of the model, including vertices no anchor
                // touched, not only the ones weighted above.
                pmx.VertexList[i].NormalizeWeight(false);
            }
        }

        /// <summary>
        /// Builds per-vertex anchor sets from the model's skeleton anchor manager for the anchors
        /// listed in ax. It applies neither the EnableWeight filter nor the extension to other
        /// anchors found in CreateVertexAnchorDataForWeightSet. With req true the result holds only
        /// vertices with at least one anchor, so array position no longer equals vertex index and
        /// Index must be used.
        /// </summary>
        public VertexAnchorData[] CreateVertexAnchorData(PmxS pmx, int[] ax, bool req = true)
        {
            var ret = new VertexAnchorData[pmx.VertexList.Count];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = new VertexAnchorData(pmx.Skeleton.AnchorManager.AnchorCount);
                ret[i].Index = i;
            }

            var tables = CE.GetMaterialToVertexIndexTables(pmx);

            for (int i = 0; i < ax.Length; i++)
            {
                var ac = pmx.Skeleton.AnchorManager.AnchorList.SafeGet(ax[i]);
                if (ac == null)
                    continue;

                // アンカー-頂点テーブル取得
                Dictionary<int, int> dic = null;
                bool isChildAnchor = false;
                // A child anchor is evaluated against its parent's masking table and recorded
                // under the parent's index, so a vertex covered by both parent and child ends up
                // with a single key for the parent. A child whose parent does not resolve is
                // skipped.
                if (pmx.Skeleton.AnchorManager.IsChildAnchor(ac))
                {
                    // アンカーがサブアンカーの場合
                    var parentAnchor = pmx.Skeleton.AnchorManager.AnchorList.SafeGet(ac.ParentAnchor);
                    if (parentAnchor == null)
                        continue;
                    dic = parentAnchor.GetMaskingVertexTable(tables);
                    isChildAnchor = true;
                }
                else
                {
                    // ルートアンカーの場合
                    dic = ac.GetMaskingVertexTable(tables);
                }
                // UpdateVertexState receives the masking table before VertexList is enumerated;
                // keep that order when changing this loop.
                ac.UpdateVertexState(dic);

                // セットされている頂点ごと
                foreach (var vx in ac.VertexList)
                {
                    // A vertex counts only if it is also in the masking table and is a valid model
                    // vertex index. The value 0 stored in AnchorTable is a placeholder; only the
                    // key is read.
                    if (dic.ContainsKey(vx) == false)
                        continue;
                    if (ret.InRange(vx) == false)
                        continue;

                    int ax_temp = ax[i];
                    if (isChildAnchor)
                    {
                        // &データも保持する前提
                        ax_temp = ac.ParentAnchor;
                    }

                    if (ret[vx].AnchorTable.ContainsKey(ax_temp) == false)
                        ret[vx].AnchorTable.Add(ax_temp, 0);
                }
            }

            // 実際にきちんと全部計算するものと、リクエストだけのリストを返すようにする
            if (req)
            {
                var reqList = new List<VertexAnchorData>(ret.Length);

                 
                for (int k = 0; k < ret.Length; k++)
                {
                    if (ret[k].AnchorTable.Keys.Count > 0)
                        reqList.Add(ret[k]);
                }
                ret = reqList.ToArray();
            }

            // 同じボーンを操作するアンカーが複数ある場合、そのアンカーのみが割り当て済みであれば
            // 同じ意味を持つアンカーを判別するため、結合してしまう
            // 割り当て済み頂点-アンカー情報構造に上記情報が残っているため、
            // 同じボーンを持つアンカーのみ上記判定を受ける。
            var sameBoneAnchorIndices = GetSameBoneAnchorTable(pmx);
            // For each vertex, anchors that share a bone with another of its anchors are reduced
            // to one, using the grouping from GetSameBoneAnchorTable.
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i].RemoveDupliAnchor(sameBoneAnchorIndices);
            }

            return ret;
        }

        /// <summary>
        /// Works like CreateVertexAnchorData, with three differences. Anchors with EnableWeight off
        /// are ignored, null is returned without a skeleton, and anchors not listed in ax are added
        /// to vertices the listed anchors already cover. For example, with ax = {2}, anchor 2
        /// covering vertex 5 and anchor 7 covering vertices 5 and 6, vertex 5 gets {2, 7} and
        /// vertex 6 stays empty.
        /// </summary>
        public VertexAnchorData[] CreateVertexAnchorDataForWeightSet(PmxS pmx, int[] ax, bool req = true)
        {
            if (pmx.Skeleton == null)
                return null;

            var anchors = pmx.Skeleton.AnchorManager;

            var ret = new VertexAnchorData[pmx.VertexList.Count];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = new VertexAnchorData(anchors.AnchorCount);
                ret[i].Index = i;
            }

            var tables = CE.GetMaterialToVertexIndexTables(pmx);

            for (int i = 0; i < ax.Length; i++)
            {
                var ac = anchors.AnchorList.SafeGet(ax[i]);
                if (ac == null)
                    continue;
                if (ac.EnableWeight == false)
                    continue;

                // アンカー-頂点テーブル取得
                Dictionary<int, int> dic = null;
                bool isChildAnchor = false;
                if (pmx.Skeleton.AnchorManager.IsChildAnchor(ac))
                {
                    // アンカーがサブアンカーの場合
                    var parentAnchor = anchors.AnchorList.SafeGet(ac.ParentAnchor);
                    if (parentAnchor == null)
                        continue;
                    dic = parentAnchor.GetMaskingVertexTable(tables);
                    isChildAnchor = true;
                }
                else
                {
                    // ルートアンカーの場合
                    dic = ac.GetMaskingVertexTable(tables);
                }
                ac.UpdateVertexState(dic);

                // セットされている頂点ごと
                foreach (var vx in ac.VertexList)
                {
                    if (dic.ContainsKey(vx) == false)
                        continue;
                    if (ret.InRange(vx) == false)
                        continue;

                    int ax_temp = ax[i];
                    if (isChildAnchor)
                    {
                        // &データも保持する前提
                        ax_temp = ac.ParentAnchor;
                    }

                    if (ret[vx].AnchorTable.ContainsKey(ax_temp) == false)
                        ret[vx].AnchorTable.Add(ax_temp, 0);
                }
            }

            // setTable marks the requested anchors and reqTable the vertices they reached.
            // reqTable is fixed before the next loop, so anchors added there cannot widen the
            // vertex set.
            var setTable = CP.ArrayToTable(ax);
            var reqTable = new Dictionary<int, int>(ret.Length);
            for (int i = 0; i < ret.Length; i++)
            {
                if (ret[i].AnchorTable.Keys.Count > 0)
                {
                    reqTable.Add(i, 0);
                }
            }

            // テーブルに無い対象のアンカーは、ひたすら頂点に対して残りのアンカーを紐付けしていくだけ
            for(int i=0;i<anchors.AnchorList.Count;i++)
            {
                if(setTable.ContainsKey(i)==false)
                {
                    var ac = anchors.AnchorList.SafeGet(i);
                    if (ac == null)
                        continue;
                    if (ac.EnableWeight == false)
                        continue;

                    // アンカー-頂点テーブル取得
                    Dictionary<int, int> dic = null;
                    bool isChildAnchor = false;
                    if (anchors.IsChildAnchor(ac))
                    {
                        // アンカーがサブアンカーの場合
                        var parentAnchor = anchors.AnchorList.SafeGet(ac.ParentAnchor);
                        if (parentAnchor == null)
                            continue;
                        dic = parentAnchor.GetMaskingVertexTable(tables);
                        isChildAnchor = true;
                    }
                    else
                    {
                        // ルートアンカーの場合
                        dic = ac.GetMaskingVertexTable(tables);
                    }
                    ac.UpdateVertexState(dic);

                    // セットされている頂点ごと
                    foreach (var vx in ac.VertexList)
                    {
                        // Vertices not reached by a requested anchor are skipped, so this pass
                        // only adds neighbouring anchors to existing sets.
                        if (reqTable.ContainsKey(vx) == false)
                            continue;
                        if (dic.ContainsKey(vx) == false)
                            continue;
                        if (ret.InRange(vx) == false)
                            continue;

                        int ax_temp = i;
                        if (isChildAnchor)
                        {
                            // &データも保持する前提
                            ax_temp = ac.ParentAnchor;
                        }

                        if (ret[vx].AnchorTable.ContainsKey(ax_temp) == false)
                            ret[vx].AnchorTable.Add(ax_temp, 0);
                    }
                }
            }

            // 実際にきちんと全部計算するものと、リクエストだけのリストを返すようにする
            if (req)
            {
                // After filtering, only vertices with at least one anchor remain, and
                // WeightToVertex reads Index from each entry rather than relying on its array
                // position.
                var reqList = new List<VertexAnchorData>(ret.Length);


                for (int k = 0; k < ret.Length; k++)
                {
                    if (ret[k].AnchorTable.Keys.Count > 0)
                        reqList.Add(ret[k]);
                }
                ret = reqList.ToArray();
            }

            // 同じボーンを操作するアンカーが複数ある場合、そのアンカーのみが割り当て済みであれば
            // 同じ意味を持つアンカーを判別するため、結合してしまう
            // 割り当て済み頂点-アンカー情報構造に上記情報が残っているため、
            // 同じボーンを持つアンカーのみ上記判定を受ける。
            var sameBoneAnchorIndices = GetSameBoneAnchorTable(pmx);
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i].RemoveDupliAnchor(sameBoneAnchorIndices);
            }

            return ret;
        }


        /// <summary>
        /// ソート気分で同じボーンを操作するアンカーの列挙
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, int>[] GetSameBoneAnchorTable(PmxS pmx)
        {
            // Returns, for each bone driven by two or more anchors, a table from anchor index to
            // its order among them: anchors 1 and 4 both on bone 3 give {1: 0, 4: 1}. Anchors
            // whose bone index is out of range are left out. A model without a skeleton yields
            // null, which RemoveDupliAnchor treats as nothing to merge.
            if (pmx.Skeleton == null)
                return null;

            var dupliDic = new Dictionary<int, int>[pmx.BoneList.Count];
            for (int i = 0; i < dupliDic.Length; i++)
            {
                dupliDic[i] = new Dictionary<int, int>();
            }

            var anchorList = pmx.Skeleton.AnchorManager.AnchorList;
            for (int i = 0; i < anchorList.Count; i++)
            {
                int ix_bone = anchorList[i].Bone;
                if (dupliDic.InRange(ix_bone))
                    dupliDic[ix_bone].Add(i, dupliDic[ix_bone].Keys.Count);
            }

            var queryDic = new List<Dictionary<int, int>>(pmx.BoneList.Count);
            for (int i = 0; i < dupliDic.Length; i++)
            {
                if (dupliDic[i].Keys.Count > 1)
                    queryDic.Add(dupliDic[i]);
            }
            return queryDic.ToArray();
        }

        /// <summary>
        /// Per-vertex working record for WeightToVertex. It holds the model vertex index and the
        /// anchor indices covering that vertex as AnchorTable keys; values added in this file are
        /// always 0. TestValue carries the ray guide value between the two ray/plane passes.
        /// </summary>
        public class VertexAnchorData
        {
            public int Index; // 対象頂点
            public float[] Values; // ガイドごとの戻り値を登録する
            public float TestValue; // テスト用の保持
            public Dictionary<int, int> AnchorTable { get; private set; }
            public VertexAnchorData(int cap)
            {
                AnchorTable = new Dictionary<int, int>(cap);
            }

            /// <summary>
            /// Sizes Values to the current number of anchors in AnchorTable; anchors added later
            /// are not reflected.
            /// </summary>
            public void InitValue()
            {
                Values = new float[AnchorTable.Keys.Count];
            }

            public void RemoveDupliAnchor(Dictionary<int, int>[] dupliTable)
            {
                // With zero or one anchor, or no same-bone groups, there is nothing to merge.
                if (AnchorTable.Keys.Count <= 1)
                    return;
                if (dupliTable == null || dupliTable.Length == 0)
                    return;

                for (int i = 0; i < dupliTable.Length; i++)
                {
                    var dupliIndices = dupliTable[i];
                    var sameBoneList = new List<int>();
                    // Matching keys are gathered before removal because removing from a Dictionary
                    // while enumerating its Keys throws InvalidOperationException. Everything
                    // after the first match is removed, so for anchors {1, 4, 6} where 1 and 4
                    // share a bone, whichever of 1 and 4 is enumerated first stays.
                    foreach (var ax in AnchorTable.Keys)
                    {
                        if (dupliIndices.ContainsKey(ax))
                            sameBoneList.Add(ax);
                    }
                    if (sameBoneList.Count > 1)
                    {
                        for (int j = sameBoneList.Count - 1; j >= 1; j--)
                        {
                            AnchorTable.Remove(sameBoneList[j]);
                        }
                    }
                }
            }


            /// <summary>
            /// 所属するアンカーからウェイトタイプを計算する
            /// </summary>
            /// <returns></returns>
            public PmxVertex.DeformType GetDeformType(PmxS pmx)
            {
                // Decides in priority order. No resolvable anchor or a single one gives BDEF1, and
                // exactly two anchors that are both SDEF give SDEF. Otherwise any BDEF1 anchor
                // gives BDEF1, all-QDEF gives QDEF, and two anchors give BDEF2, so SDEF with BDEF4
                // yields BDEF2.
                if (AnchorTable.Keys.Count <= 0)
                    return PmxVertex.DeformType.BDEF1;

                var list = pmx.Skeleton.AnchorManager.AnchorList;
                var acList = new List<Anchor>(AnchorTable.Keys.Count);
                
                bool allSDEF = true;
                foreach (var ax in AnchorTable.Keys)
                {
                    var ac = list.SafeGet(ax);
                    if (ac != null)
                    {
                        acList.Add(ac);
                        if (ac.WeightMode != PmxVertex.DeformType.SDEF)
                            allSDEF = false; // 一つでも外れたらだめってことで
                    }
                }
                if (acList.Count <= 1)
                    return PmxVertex.DeformType.BDEF1;


                if (acList.Count == 2 && allSDEF)
                        return PmxVertex.DeformType.SDEF;

                bool allQDEF = true;
                // 一つでもBDEF1が混じっていたら
                for (int i = 0; i < acList.Count; i++)
                {
                    if (acList[i].WeightMode == PmxVertex.DeformType.BDEF1)
                        return PmxVertex.DeformType.BDEF1;

                    allQDEF = allQDEF && acList[i].WeightMode == PmxVertex.DeformType.QDEF;
                }
                if (allQDEF)
                    return PmxVertex.DeformType.QDEF;

                if (acList.Count <= 2)
                {
                    bool noRigid = false;
                    for (int i = 0; i < acList.Count; i++)
                    {
                        if (acList[i].WeightMode == PmxVertex.DeformType.BDEF1)
                            noRigid = true;
                    }
                    if (noRigid)
                        return PmxVertex.DeformType.BDEF1;

                    return PmxVertex.DeformType.BDEF2;
                }

                // BDEF1のカウント
                int count = 0;
                // For three or more anchors, any BDEF2 or SDEF anchor lowers the result to BDEF2,
                // otherwise BDEF4. So {BDEF4, QDEF, BDEF4} gives BDEF4 and {SDEF, SDEF, SDEF}
                // gives BDEF2.
                int count2 = 0;
                for (int i = 0; i < acList.Count; i++)
                {
                    if (acList[i].WeightMode == PmxVertex.DeformType.BDEF1)
                        count++;
                    else if(acList[i].WeightMode == PmxVertex.DeformType.BDEF2 || 
                        acList[i].WeightMode == PmxVertex.DeformType.SDEF)
                        count2++;
                }
                if (count > 0)
                    return PmxVertex.DeformType.BDEF1;
                if(count2 > 0)
                    return PmxVertex.DeformType.BDEF2;
              

                return PmxVertex.DeformType.BDEF4;
            }

        }

        /// <summary>
        /// 自動ウェイト用アンカーのなかで、ac状のアンカーを列挙する
        /// </summary>
        public System.Collections.Generic.IEnumerable<int> EnumChildAnchorIndices(int ix)
        {
            // Lazy iterator: the range check and scan run only when enumerated, so changes to
            // AnchorList made before enumeration are seen, and an out-of-range ix yields nothing.
            if (AnchorList.InRange(ix) == false)
                yield break;

            for (int i = 0; i < AnchorList.Count; i++)
            {
                if (AnchorList[i].ParentAnchor == ix)
                    yield return i;
            }
        }

        /// <summary>
        /// ixがサブアンカーかどうか
        /// </summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        public bool IsChildAnchor(int ix)
        {
            // False for an index outside the list.
            var ac = AnchorList.SafeGet(ix);
            if (ac == null)
                return false;
            return IsChildAnchor(ac);
        }

        /// <summary>
        /// サブアンカーかどうか
        /// </summary>
        /// <param name="ac"></param>
        /// <returns></returns>
        public bool IsChildAnchor(Anchor ac)
        {
            // An anchor is a child when its ParentAnchor is a valid index in this list; -1 or an
            // index past the end means it is a root.
            int pax = ac.ParentAnchor;
            if (AnchorList.InRange(pax))
                return true;

            return false;
        }


        /// <summary>
        /// ax状のアンカーを列挙する
        /// </summary>
        /// <param name="ix"></param>
        /// <returns></returns>
        public int[] GetChildAnchorIndices(int ix)
        {
            // Materializes the child indices, so the returned array is not affected by later list
            // changes.
            return EnumChildAnchorIndices(ix).ToArray();
        }
        #endregion


        public WeightAnchorManager Clone()
        {
            // Both Clone methods go through the copy constructor.
            return new WeightAnchorManager(this);
        }

        object ICloneable.Clone()
        {
            return new WeightAnchorManager(this);
        }

        public IEnumerator<Anchor> GetEnumerator()
        {
            // Enumerates AnchorList directly, so adding or removing anchors during enumeration
            // throws, as with any List<T>.
            return AnchorList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
