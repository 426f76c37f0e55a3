/*
 * Captures the begin state of the selected model objects (vertices, bones, rigid bodies, joints
 * and weight anchor vertices) so an edit sequence can work from fixed starting values.
 * BeginSelected, CreateMirror or CreateMirrorRegion first fill the index arrays, then ReadBegin
 * reads the current model values for those indices into arrays that run parallel to them.
 * ReadBegin also sets the Begin* flags and resets the pull coefficients to 1. CreateUbMove can
 * later replace those coefficients using distance from an origin. The center methods derive a
 * pivot from the stored begin positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
    /// <summary>
    /// 編集シーケンス情報
    /// </summary>
    class EditSequenceParameter
    {
        /// <summary>
        /// Element k of VertexPosition, VertexNormal, VertexUV and UbMoveCf_Vertex belongs to
        /// VertexIndices[k]; bones, bodies and joints follow the same pattern.
        /// </summary>
        public int[] VertexIndices { get; private set; }
        public Vector3[] VertexPosition { get; private set; }
        public Vector3[] VertexNormal { get; private set; }
        public Vector2[] VertexUV { get; private set; }

        public int[] BoneIndices { get; private set; }
        public Vector3[] BonePosition { get; private set; }

        public int[] BodyIndices { get; private set; }
        public Vector3[] BodyPosition { get; private set; }
        /// <summary>
        /// Holds rotation matrices built by RotationMatrix from each body's Euler angles, not the
        /// angles themselves.
        /// </summary>
        public Matrix[] BodyRotation { get; private set; }
        public Vector3[] BodySize { get; private set; }

        public int[] JointIndices { get; private set; }
        public Vector3[] JointPosition { get; private set; }
        public Matrix[] JointRotation { get; private set; }

        /// <summary>アンカー頂点 (WeightAnchorManager.ToAnchorVertexIndex の値)</summary>
        public int[] AnchorVertexIndices { get; private set; }
        public Vector3[] AnchorVertexPosition { get; private set; }
        /// <summary>AnchorVertexIndices の鏡像側アンカー頂点, 無い場合は-1</summary>
        public int[] MirrorAnchorVertexIndices { get; private set; }
        /// <summary>
        /// Entries whose mirror index is -1 hold Vector3.Zero, because AnchorVertexPos returns Zero
        /// for negative indices.
        /// </summary>
        public Vector3[] MirrorAnchorVertexPosition { get; private set; }

        /// <summary>
        /// ReadBegin sets each flag to true when its index array is non-empty; ClearFlag resets
        /// them without touching the stored values.
        /// </summary>
        public bool BeginVertex { get; private set; }
        public bool BeginBone { get; private set; }
        public bool BeginBody { get; private set; }
        public bool BeginJoint { get; private set; }
        public bool BeginAnchorVertex { get; private set; }

        /// <summary>ひっぱり移動の移動率</summary>
        public float[] UbMoveCf_Vertex { get; private set; }
        /// <summary>
        /// These arrays run parallel to the position arrays of the same kind; no coefficient array
        /// exists for anchor vertices.
        /// </summary>
        public float[] UbMoveCf_Bone { get; private set; }
        public float[] UbMoveCf_Body { get; private set; }
        public float[] UbMoveCf_Joint { get; private set; }

        /// <summary>
        /// Every index array starts empty, so the ReadBegin(null) call below never runs a lambda
        /// that would dereference the missing model.
        /// </summary>
        public EditSequenceParameter()
        {
            this.VertexIndices = new int[0];
            this.BoneIndices = new int[0];
            this.BodyIndices = new int[0];
            this.JointIndices = new int[0];
            this.AnchorVertexIndices = new int[0];
            this.MirrorAnchorVertexIndices = new int[0];
            // With empty indices, every begin array comes out empty and every flag false.
            this.ReadBegin(null);
        }

        /// <summary>
        /// 選択されているオブジェクトでシーケンスを開始する
        /// </summary>
        /// <param name="active">trueなら選択可能な種類のみ</param>
        public void BeginSelected(PMXDraw draw, bool active)
        {
            // buf.Anchor holds anchor vertex indices in the encoded form that
            // FromAnchorVertexIndex decodes.
            var buf = SelectedObjectBuffer.CreateSelected(draw, active);
            this.VertexIndices = buf.Vertex;
            this.BoneIndices = buf.Bone;
            this.BodyIndices = buf.Body;
            this.JointIndices = buf.Joint;

            // Only anchor vertices of enabled anchors that are not fixed for editing take part.
            var skeleton = draw.Pmx.Skeleton;
            var anchors = new List<int>();
            var mirrors = new List<int>();
            if (skeleton != null)
            {
                var am = skeleton.AnchorManager;
                // Each entry is decoded into an anchor index ax and a position index ix; entries
                // whose anchor is null, disabled or marked EditFix are dropped.
                foreach (int vx in buf.Anchor)
                {
                    int ax, ix;
                    WeightAnchorManager.FromAnchorVertexIndex(vx, out ax, out ix);
                    var a = am.AnchorList.SafeGet(ax);
                    if (a != null && a.Enable && !a.EditFix) anchors.Add(vx);
                }
                foreach (int vx in anchors)
                {
                    int mx;
                    // 鏡像側も選択されている場合はその項目に任せる
                    if (!am.MirrorVertexTable.TryGetValue(vx, out mx) || anchors.Contains(mx)) mx = -1;
                    // mirrors gets exactly one entry per kept anchor, so MirrorAnchorVertexIndices
                    // stays parallel to AnchorVertexIndices.
                    mirrors.Add(mx);
                }
            }
            // With no skeleton, both anchor arrays end up empty.
            this.AnchorVertexIndices = anchors.ToArray();
            this.MirrorAnchorVertexIndices = mirrors.ToArray();

            // This must come after the index arrays are assigned, because ReadBegin reads the
            // model only at those indices.
            this.ReadBegin(draw);
        }

        /// <summary>
        /// Indices の現在値を開始値として読み込む
        /// </summary>
        void ReadBegin(PMXDraw draw)
        {
            // pmx is null only when draw is null, which is allowed only while every index array is
            // empty; otherwise the lambdas would throw on the null model.
            PmxS pmx = draw != null ? draw.Pmx : null;
            // When draw is a PMXDrawEdit, UVs come from GetCurUV(i); otherwise they come from the
            // vertex's stored UV.
            var edit = draw as PMXDrawEdit;
            this.VertexPosition = this.VertexIndices.Select(i => pmx.VertexList[i].Position).ToArray();
            this.VertexNormal = this.VertexIndices.Select(i => pmx.VertexList[i].Normal).ToArray();
            this.VertexUV = this.VertexIndices.Select(i => edit != null ? edit.GetCurUV(i) : pmx.VertexList[i].UV).ToArray();

            this.BonePosition = this.BoneIndices.Select(i => pmx.BoneList[i].Position).ToArray();

            this.BodyPosition = this.BodyIndices.Select(i => pmx.BodyList[i].Position).ToArray();
            this.BodyRotation = this.BodyIndices.Select(i => RotationMatrix(pmx.BodyList[i].Rotation)).ToArray();
            this.BodySize = this.BodyIndices.Select(i => pmx.BodyList[i].BoxSize).ToArray();

            this.JointPosition = this.JointIndices.Select(i => pmx.JointList[i].Position).ToArray();
            this.JointRotation = this.JointIndices.Select(i => RotationMatrix(pmx.JointList[i].Rotation)).ToArray();

            // Mirror entries of -1 go through AnchorVertexPos and give Zero.
            this.AnchorVertexPosition = this.AnchorVertexIndices.Select(vx => AnchorVertexPos(pmx, vx)).ToArray();
            this.MirrorAnchorVertexPosition = this.MirrorAnchorVertexIndices.Select(vx => AnchorVertexPos(pmx, vx)).ToArray();

            this.BeginVertex = this.VertexIndices.Length > 0;
            this.BeginBone = this.BoneIndices.Length > 0;
            this.BeginBody = this.BodyIndices.Length > 0;
            this.BeginJoint = this.JointIndices.Length > 0;
            this.BeginAnchorVertex = this.AnchorVertexIndices.Length > 0;

            // Without CreateUbMove every object follows the pull in full.
            this.UbMoveCf_Vertex = this.VertexIndices.Select(i => 1f).ToArray();
            this.UbMoveCf_Bone = this.BoneIndices.Select(i => 1f).ToArray();
            this.UbMoveCf_Body = this.BodyIndices.Select(i => 1f).ToArray();
            this.UbMoveCf_Joint = this.JointIndices.Select(i => 1f).ToArray();
        }

        /// <summary>
        /// ZXYのオイラー角から回転行列を作成する
        /// </summary>
        static Matrix RotationMatrix(Vector3 r)
        {
            // Passes Y as yaw, X as pitch and Z as roll, so each vector component is the angle
            // about the axis of the same name.
            return Matrix.RotationYawPitchRoll(r.Y, r.X, r.Z);
        }

        /// <summary>
        /// A negative index gives Zero. Otherwise the anchor list is indexed directly, so
        /// pmx.Skeleton must exist and the decoded indices must be in range.
        /// </summary>
        static Vector3 AnchorVertexPos(PmxS pmx, int vx)
        {
            if (vx < 0) return Vector3.Zero;
            int ax, ix;
            WeightAnchorManager.FromAnchorVertexIndex(vx, out ax, out ix);
            return pmx.Skeleton.AnchorManager.AnchorList[ax].Position[ix];
        }

        /// <summary>
        /// 更新フラグ(Begin*)を解除する
        /// </summary>
        public void ClearFlag()
        {
            // Only the flags are cleared; the indices and begin values stay, so the sequence can
            // still be read.
            this.BeginVertex = false;
            this.BeginBone = false;
            this.BeginBody = false;
            this.BeginJoint = false;
            this.BeginAnchorVertex = false;
        }

        /// <summary>
        /// ひっぱり移動の移動率を作成する
        /// </summary>
        /// <param name="origin">ブレンド原点位置</param>
        /// <param name="weight">ブレンド量</param>
        public void CreateUbMove(ref Vector3 origin, float weight)
        {
            // The ref parameter is copied to a local because C# lambdas cannot capture ref
            // parameters.
            Vector3 o = origin;
            float max = 0f;
            // max is the farthest begin distance from the origin over vertices, bones, bodies and
            // joints; anchor positions take no part.
            foreach (var p in this.VertexPosition.Concat(this.BonePosition).Concat(this.BodyPosition).Concat(this.JointPosition))
                max = Math.Max(max, (p - o).Length());

            // Coefficient = max(0, 1 - weight * d / max). With max = 10 and weight = 0.5, an
            // object at d = 4 gets 0.8 and the farthest gets 0.5; with weight = 1 the farthest
            // gets 0. When max is 0, for example when everything sits at the origin, every
            // coefficient is 1.
            Func<Vector3, float> cf = p => max <= 0f ? 1f : Math.Max(0f, 1f - weight * (p - o).Length() / max);
            this.UbMoveCf_Vertex = this.VertexPosition.Select(cf).ToArray();
            this.UbMoveCf_Bone = this.BonePosition.Select(cf).ToArray();
            this.UbMoveCf_Body = this.BodyPosition.Select(cf).ToArray();
            this.UbMoveCf_Joint = this.JointPosition.Select(cf).ToArray();
        }

        /// <summary>
        /// Unlike CreateUbMove, this includes anchor positions; mirror anchor positions are left
        /// out.
        /// </summary>
        IEnumerable<Vector3> EnumPositions()
        {
            return this.VertexPosition.Concat(this.BonePosition).Concat(this.BodyPosition)
                .Concat(this.JointPosition).Concat(this.AnchorVertexPosition);
        }

        /// <summary>
        /// 選択オブジェクトの中央(外接箱の中心), 無い場合は原点
        /// </summary>
        public Vector3 GetSeqSelectedCenter()
        {
            // Takes the center of the bounding box: X values 1, 2 and 5 give (1 + 5) / 2 = 3
            // whatever lies between.
            var pos = this.EnumPositions().ToArray();
            if (pos.Length == 0) return Vector3.Zero;
            return new Vector3(
                (pos.Min(p => p.X) + pos.Max(p => p.X)) * 0.5f,
                (pos.Min(p => p.Y) + pos.Max(p => p.Y)) * 0.5f,
                (pos.Min(p => p.Z) + pos.Max(p => p.Z)) * 0.5f);
        }

        /// <summary>
        /// 選択オブジェクトの重心, 無い場合は原点
        /// </summary>
        public Vector3 GetSeqSelectedCenter_Gravity()
        {
            // Takes the plain mean instead: the same X values 1, 2 and 5 give 8 / 3 ≈ 2.67.
            var pos = this.EnumPositions().ToArray();
            if (pos.Length == 0) return Vector3.Zero;
            Vector3 sum = Vector3.Zero;
            foreach (var p in pos) sum += p;
            return sum / pos.Length;
        }

        /// <summary>
        /// 選択UVの中央(外接矩形の中心), 無い場合は原点
        /// </summary>
        public Vector2 GetSeqSelectedCenter_UV()
        {
            // Only the vertex begin UVs count here.
            if (this.VertexUV.Length == 0) return Vector2.Zero;
            var uv = this.VertexUV;
            return new Vector2(
                (uv.Min(p => p.X) + uv.Max(p => p.X)) * 0.5f,
                (uv.Min(p => p.Y) + uv.Max(p => p.Y)) * 0.5f);
        }

        /// <summary>
        /// 鏡像インデックスから対称側のシーケンスを作成する (鏡像関係が無い場合はnull)
        /// </summary>
        public static EditSequenceParameter CreateMirror(PMXDrawEdit draw, EditSequenceParameter seq, MirrorIndexManager mirror)
        {
            // The returned sequence holds no anchor vertices, because its anchor arrays keep the
            // constructor's empty values.
            if (!mirror.Created) return null;
            var ret = new EditSequenceParameter();
            // Each selected index is looked up in the manager's table, so the tables must cover
            // the current model's element counts.
            ret.VertexIndices = MirrorIndices(seq.VertexIndices, mirror.Vertex);
            ret.BoneIndices = MirrorIndices(seq.BoneIndices, mirror.Bone);
            ret.BodyIndices = MirrorIndices(seq.BodyIndices, mirror.Body);
            ret.JointIndices = MirrorIndices(seq.JointIndices, mirror.Joint);
            ret.ReadBegin(draw);
            return ret;
        }

        /// <summary>
        /// 選択インデックスの鏡像側 (鏡像無し・選択済みを除く, 重複無し)
        /// </summary>
        static int[] MirrorIndices(int[] selected, int[] table)
        {
            // Duplicates and already-selected targets are dropped, and the order of first
            // appearance is kept. For example, selected {0,1,2} with table[0]=3, table[1]=2 and
            // table[2]=-1 yields [3]: 2 is already selected and -1 has no mirror.
            var sel = new HashSet<int>(selected);
            var ret = new List<int>();
            foreach (int i in selected)
            {
                int m = table[i];
                if (m >= 0 && !sel.Contains(m) && !ret.Contains(m)) ret.Add(m);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// 範囲ミラー: 選択オブジェクトをX反転した位置から range 以内にあるオブジェクトで対称側のシーケンスを作成する
        /// </summary>
        /// <param name="onlyVisible">表示されているもののみ対象</param>
        public static EditSequenceParameter CreateMirrorRegion(PMXDrawEdit draw, EditSequenceParameter seq, float range, bool onlyVisible)
        {
            // Uses the begin positions stored in seq, not the model's current ones; for each kind,
            // the result excludes objects seq already holds.
            var pmx = draw.Pmx;
            var ret = new EditSequenceParameter();
            // With onlyVisible set, vertices count only when their Option_VertexEf flag is not
            // Masked; the other kinds use the draw's visibility getters.
            ret.VertexIndices = RegionIndices(seq.VertexPosition, seq.VertexIndices,
                pmx.VertexList.Select(v => v.Position), range,
                i => !onlyVisible || !draw.Option_VertexEf.Flags[i].Masked);
            ret.BoneIndices = RegionIndices(seq.BonePosition, seq.BoneIndices,
                pmx.BoneList.Select(b => b.Position), range,
                i => !onlyVisible || draw.Option_Bone.GetBoneVisible(i));
            ret.BodyIndices = RegionIndices(seq.BodyPosition, seq.BodyIndices,
                pmx.BodyList.Select(b => b.Position), range,
                i => !onlyVisible || draw.Option_Body.GetBodyVisible(i));
            ret.JointIndices = RegionIndices(seq.JointPosition, seq.JointIndices,
                pmx.JointList.Select(j => j.Position), range,
                i => !onlyVisible || draw.Option_Joint.GetJointVisible(i));
            ret.ReadBegin(draw);
            return ret;
        }

        /// <summary>
        /// X反転した開始位置から range 以内のオブジェクト (選択済みを除く, 昇順)
        /// </summary>
        static int[] RegionIndices(Vector3[] selectedPos, int[] selected, IEnumerable<Vector3> all, float range, Func<int, bool> enable)
        {
            // Indices returned by the finder are positions in the all list, which is built from
            // the model list in order, so they are model indices.
            var finder = new CE.FindNearVertex(all.ToList());
            var sel = new HashSet<int>(selected);
            var ret = new SortedSet<int>();
            // The range is squared here so it can be compared with the squared distances the
            // finder reports.
            float r2 = range * range;
            foreach (var sp in selectedPos)
            {
                var p = sp;
                // Reflects the begin position across X = 0 before searching near it.
                p.X = -p.X;
                foreach (var d in finder.GetNearIndexList(p, range))
                {
                    // GetNearIndexList gives squared distances in Position.X.
                    if (d.Index >= 0 && d.Position.X <= r2 && !sel.Contains(d.Index) && enable(d.Index))
                        ret.Add(d.Index);
                }
            }
            // The SortedSet removes repeats and orders the result: hits 7, 3 and 7 give [3, 7].
            return ret.ToArray();
        }

        /// <summary>
        /// 固定した対称側シーケンスの開始値を現在の値で更新する
        /// </summary>
        public static void UpdateMirrorRegionSequence(PMXDrawEdit draw, EditSequenceParameter seq)
        {
            // Re-reads begin values for the same indices, which also sets the flags again for
            // non-empty kinds and resets the coefficients to 1.
            seq.ReadBegin(draw);
        }
    }
}
