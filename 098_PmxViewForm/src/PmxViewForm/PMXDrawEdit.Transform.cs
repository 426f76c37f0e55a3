/*
 * Applies an in-progress edit to the selected vertices, bones, rigid bodies, joints and anchor
 * vertices of m_pmx. Each result is written from start values captured in m_seq, not from current
 * values, so a call with a larger delta replaces the previous one instead of stacking on it. Each
 * Seq method calls a helper for every kind whose captured index array is non-empty, collects the
 * helpers' bool results in an UpdatedEventArgs, and calls UpdateModel_Group when update is true.
 * With EnableMirrorSequence set, a second capture, m_seqMirror, receives an X-mirrored delta;
 * anchor helpers mirror through the anchor manager instead.
 */
using SlimDX;

namespace PmxViewForm
{
    /// <summary>
    /// 編集処理上きる所
    /// </summary>
    internal partial class PMXDrawEdit : PMXDraw
    {
#region シーケンス


        /// <summary>
        /// UB位置移動用
        /// </summary>
        /// <param name="origin">ブレンド原点位置</param>
        /// <param name="weight">ブレンド量</param>
        public void BeginSeq_UbMove(ref Vector3 origin, float weight)
        {
            // m_seq is built from the origin exactly as given. Because origin is a ref parameter,
            // the caller's vector comes back with X negated whenever mirroring is on: for example,
            // (1,2,3) returns as (-1,2,3) after m_seqMirror has been built from it.
            m_seq.CreateUbMove(ref origin, weight);
            if (EnableMirrorSequence)
            {
                origin.X = -origin.X;
                m_seqMirror.CreateUbMove(ref origin, weight);
            }
        }

        /// <summary>
        /// シーケンス終了
        /// </summary>
        public void EndSeq()
        {
            // Only m_seq receives ClearFlag; m_seqMirror is not touched by this call.
            m_seq.ClearFlag();
        }

        /// <summary>
        /// 選択頂点の中央を返す
        /// </summary>
        public Vector3 GetSeqSelectedCenter()
        {
            // The result comes from m_seq alone; the mirror capture does not affect it.
            return m_seq.GetSeqSelectedCenter();
        }

        /// <summary>
        /// 選択頂点の重心を返す
        /// </summary>
        public Vector3 GetSeqSelectedCenter_Gravity()
        {
            // Also delegated to m_seq; which points count toward the gravity center is decided
            // there.
            return m_seq.GetSeqSelectedCenter_Gravity();
        }

        /// <summary>
        /// 選択UVの中央を返す
        /// </summary>
        public Vector2 GetSeqSelectedCenter_UV()
        {
            // UV counterpart of the center query, again read from m_seq only.
            return m_seq.GetSeqSelectedCenter_UV();
        }

        /// <summary>
        /// シーケンス移動
        /// </summary>
        public PMXDraw.UpdatedEventArgs SeqTranslatePosition(ref Vector3 offset, bool update)
        {
            // The mirror side uses a copy with X negated, while offset itself reaches the main
            // helpers unchanged. So offset (1,2,3) moves the main selection by (1,2,3) and the
            // mirror selection by (-1,2,3).
            Vector3 ofs = offset;
            ofs.X = -ofs.X;

            PMXDraw.UpdatedEventArgs args = new PMXDraw.UpdatedEventArgs();
            // Each kind runs only when its captured index array has entries; these Length checks
            // expect the arrays to be non-null. A kind that is skipped leaves its args field at
            // its default value.
            if (m_seq.VertexIndices.Length > 0)
                args.Vertex = TranslateVertex(ref offset);

            if (m_seq.BoneIndices.Length > 0)
                args.Bone = TranslateBone(ref offset);

            if (m_seq.BodyIndices.Length > 0)
                args.Body = TranslateBody(ref offset);

            if (m_seq.JointIndices.Length > 0)
                args.Joint = TranslateJoint(ref offset);

            // There is no anchor _Mirror call below, because TranslateAnchorVertex moves the
            // mirror anchors itself from the mirror arrays held in m_seq.
            if (m_seq.AnchorVertexIndices.Length > 0)
                args.Anchor = TranslateAnchorVertex(ref offset);

            // The mirror helpers return nothing, so their work is not recorded in args and never
            // raises SequenceFlags.
            if (EnableMirrorSequence)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                    TranslateVertex_Mirror(ref ofs);

                if (m_seqMirror.BoneIndices.Length > 0)
                    TranslateBone_Mirror(ref ofs);

                if (m_seqMirror.BodyIndices.Length > 0)
                    TranslateBody_Mirror(ref ofs);

                if (m_seqMirror.JointIndices.Length > 0)
                    TranslateJoint_Mirror(ref ofs);
            }
            // With update false the model data is already changed, but UpdateModel_Group is left
            // to the caller, which can pass the returned args to it later.
            if (update)
                UpdateModel_Group(args);
            return args;
        }

        /// <summary>
        /// シーケンスで回転する
        /// </summary>
        public PMXDraw.UpdatedEventArgs SeqRotatePosition(ref Matrix r, bool update)
        {
            // Vertices, bones, bodies and joints all get m, the result of passing r through
            // SequenceOrigin.GetTransformWithOrigin, rather than r itself.
            Matrix m = SequenceOrigin.GetTransformWithOrigin(ref r);
            PMXDraw.UpdatedEventArgs args = new PMXDraw.UpdatedEventArgs();
            if (m_seq.VertexIndices.Length > 0)
                args.Vertex = RotateVertex(ref m);

            if (m_seq.BoneIndices.Length > 0)
                args.Bone = RotateBone(ref m);

            if (m_seq.BodyIndices.Length > 0)
                args.Body = RotateBody(ref m);

            if (m_seq.JointIndices.Length > 0)
                args.Joint = RotateJoint(ref m);

            // Anchors receive both the origin-wrapped m and the raw r. RotateAnchorVertex negates
            // its matrix's off-axis elements in place when a mirror table exists, so it receives
            // a copy of r.
            if (m_seq.AnchorVertexIndices.Length > 0)
            {
                Matrix ra = r;
                args.Anchor = RotateAnchorVertex(ref m, ref ra);
            }

            if (EnableMirrorSequence)
            {
                // Negating exactly the elements that have one index equal to 1 (M12, M13, M14,
                // M21, M31, M41) is conjugation by the X reflection diag(-1,1,1,1), which gives
                // the mirror image of the transform across X = 0. In SlimDX's row-vector layout, a
                // rotation about Y by θ has M13 = -sinθ and M31 = sinθ; flipping both yields a
                // rotation by -θ, while a rotation about X comes out unchanged.
                Matrix rm = r;
                rm.M12 = -rm.M12;
                rm.M13 = -rm.M13;
                rm.M14 = -rm.M14;
                rm.M21 = -rm.M21;
                rm.M31 = -rm.M31;
                rm.M41 = -rm.M41;
                // The mirrored matrix is wrapped by GetTransformWithOrigin_Mirror, the mirror
                // counterpart of the origin call that produced m.
                Matrix mm = SequenceOrigin.GetTransformWithOrigin_Mirror(ref rm);
                if (m_seqMirror.VertexIndices.Length > 0)
                    RotateVertex_Mirror(ref mm);

                if (m_seqMirror.BoneIndices.Length > 0)
                    RotateBone_Mirror(ref mm);

                if (m_seqMirror.BodyIndices.Length > 0)
                    RotateBody_Mirror(ref mm);

                if (m_seqMirror.JointIndices.Length > 0)
                    RotateJoint_Mirror(ref mm);
            }
            if (update)
                UpdateModel_Group(args);
            return args;
        }

        /// <summary>
        /// シーケンスで拡大縮小する
        /// </summary>
        public PMXDraw.UpdatedEventArgs SeqScalingPosition(ref Matrix s, bool update)
        {
            // Same shape as SeqRotatePosition: s is wrapped by the origin call for the main
            // selection and reflected across X for the mirror side.
            Matrix m = SequenceOrigin.GetTransformWithOrigin(ref s);
            PMXDraw.UpdatedEventArgs args = new PMXDraw.UpdatedEventArgs();
            if (m_seq.VertexIndices.Length > 0)
                args.Vertex = ScalingVertex(ref m);

            if (m_seq.BoneIndices.Length > 0)
                args.Bone = ScalingBone(ref m);

            if (m_seq.BodyIndices.Length > 0)
                args.Body = ScalingBody(ref m);

            if (m_seq.JointIndices.Length > 0)
                args.Joint = ScalingJoint(ref m);

            // ScalingAnchorVertex flips its matrix in place like the rotation path, so it gets a
            // copy of s.
            if (m_seq.AnchorVertexIndices.Length > 0)
            {
                Matrix sa = s;
                args.Anchor = ScalingAnchorVertex(ref m, ref sa);
            }

            if (EnableMirrorSequence)
            {
                // For a diagonal scale such as diag(2,1,1,1), every negated element is zero, so sm
                // equals s. The flip changes only translation or off-diagonal terms.
                Matrix sm = s;
                sm.M12 = -sm.M12;
                sm.M13 = -sm.M13;
                sm.M14 = -sm.M14;
                sm.M21 = -sm.M21;
                sm.M31 = -sm.M31;
                sm.M41 = -sm.M41;
                Matrix mm = SequenceOrigin.GetTransformWithOrigin_Mirror(ref sm);
                if (m_seqMirror.VertexIndices.Length > 0)
                    ScalingVertex_Mirror(ref mm);

                if (m_seqMirror.BoneIndices.Length > 0)
                    ScalingBone_Mirror(ref mm);

                if (m_seqMirror.BodyIndices.Length > 0)
                    ScalingBody_Mirror(ref mm);

                if (m_seqMirror.JointIndices.Length > 0)
                    ScalingJoint_Mirror(ref mm);
            }
            if (update)
                UpdateModel_Group(args);
            return args;
        }

        /// <summary>
        /// シーケンスで回転する　法線回転用
        /// </summary>
        public PMXDraw.UpdatedEventArgs SeqRotateNormal(ref Matrix r, bool update)
        {
            // Normals are directions, so r is used as given with no origin wrapping, and only
            // vertex normals are touched; bones, bodies, joints and anchors are left alone.
            PMXDraw.UpdatedEventArgs args = new PMXDraw.UpdatedEventArgs();

            if (m_seq.VertexIndices.Length > 0)
                args.Vertex = RotateNormal(ref r);

            if (EnableMirrorSequence)
            {
                // M41 is not flipped here. RotateNormal uses TransformNormal, which reads only the
                // upper 3x3, so the translation row has no effect on the result either way.
                Matrix sm = r;
                sm.M12 = -sm.M12;
                sm.M13 = -sm.M13;
                sm.M14 = -sm.M14;
                sm.M21 = -sm.M21;
                sm.M31 = -sm.M31;
                if (m_seqMirror.VertexIndices.Length > 0)
                    RotateNormal_Mirror(ref sm);
            }
            if (update)
                UpdateModel_Group(args);
            return args;
        }

        /// <summary>
        /// N軸移動
        /// </summary>
        /// <param name="dv">移動量</param>
        public PMXDraw.UpdatedEventArgs SeqMoveNAxis(float dv, bool fix, bool update)
        {
            // The fix flag goes unchanged to each kind's N-axis helper. Unlike the translate path,
            // dv also reaches the mirror helpers with no sign change, and anchors are not moved.
            PMXDraw.UpdatedEventArgs args = new PMXDraw.UpdatedEventArgs();

            if (m_seq.VertexIndices.Length > 0)
                args.Vertex = NAxisTranslateVertex(dv, fix);

            if (m_seq.BoneIndices.Length > 0)
                args.Bone = NAxisTranslateBone(dv, fix);

            if (m_seq.BodyIndices.Length > 0)
                args.Body = NAxisTranslateBody(dv, fix);

            if (m_seq.JointIndices.Length > 0)
                args.Joint = NAxisTranslateJoint(dv, fix);

            if (EnableMirrorSequence)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                    NAxisTranslateVertex_Mirror(dv, fix);

                if (m_seqMirror.BoneIndices.Length > 0)
                    NAxisTranslateBone_Mirror(dv, fix);

                if (m_seqMirror.BodyIndices.Length > 0)
                    NAxisTranslateBody_Mirror(dv, fix);

                if (m_seqMirror.JointIndices.Length > 0)
                    NAxisTranslateJoint_Mirror(dv, fix);
            }

            if (update)
                UpdateModel_Group(args);
            return args;
        }

        /// <summary>
        /// シーケンスでUV移動
        /// </summary>
        public PMXDraw.UpdatedEventArgs SeqMoveUV(Vector2 dv, bool update)
        {
            // dv is applied unchanged to both sides; only the 3D offsets in this file are
            // X-negated for the mirror.
            PMXDraw.UpdatedEventArgs args = new PMXDraw.UpdatedEventArgs();
            if (m_seq.VertexIndices.Length > 0)
                args.Vertex = TranslateUV(dv);

            if (EnableMirrorSequence)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                    TranslateUV_Mirror(dv);
            }
            if (update)
                UpdateModel_Group(args);
            return args;
        }

        /// <summary>
        /// シーケンスで回転
        /// </summary>
        public PMXDraw.UpdatedEventArgs SeqRotateUV(float r, Vector2 org, bool update)
        {
            // r and org reach the mirror side exactly as they reach the main selection.
            PMXDraw.UpdatedEventArgs args = new PMXDraw.UpdatedEventArgs();
            if (m_seq.VertexIndices.Length > 0)
                args.Vertex = RotateUV(r, org);

            if (EnableMirrorSequence)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                    RotateUV_Mirror(r, org);
            }
            if (update)
                UpdateModel_Group(args);
            return args;
        }

        /// <summary>
        /// シーケンスでUV拡大縮小
        /// </summary>
        public PMXDraw.UpdatedEventArgs SeqScalingUV(Vector2 s, Vector2 org, bool update)
        {
            // The scale factor and pivot are shared by both sides without any flip.
            PMXDraw.UpdatedEventArgs args = new PMXDraw.UpdatedEventArgs();
            if (m_seq.VertexIndices.Length > 0)
                args.Vertex = ScalingUV(s, org);

            if (EnableMirrorSequence)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                    ScalingUV_Mirror(s, org);
            }
            if (update)
                UpdateModel_Group(args);
            return args;
        }

        /// <summary>
        /// UBパレット位置操作用
        /// </summary>
        public PMXDraw.UpdatedEventArgs SeqUbMovePosition(Vector3 offset, bool update)
        {
            // offset is taken by value, so unlike BeginSeq_UbMove this leaves the caller's vector
            // alone. The mirror side gets a copy with X negated, so (0.5,0,0) becomes (-0.5,0,0).
            // Anchor vertices are not moved by this path.
            Vector3 ofs = offset;
            ofs.X = -ofs.X;
            PMXDraw.UpdatedEventArgs args = new PMXDraw.UpdatedEventArgs();
            if (m_seq.VertexIndices.Length > 0)
                args.Vertex = UbMoveVertex(ref offset);

            if (m_seq.BoneIndices.Length > 0)
                args.Bone = UbMoveBone(ref offset);

            if (m_seq.BodyIndices.Length > 0)
                args.Body = UbMoveBody(ref offset);

            if (m_seq.JointIndices.Length > 0)
                args.Joint = UbMoveJoint(ref offset);

            if (EnableMirrorSequence)
            {
                if (m_seqMirror.VertexIndices.Length > 0)
                    UbMoveVertex_Mirror(ref ofs);

                if (m_seqMirror.BoneIndices.Length > 0)
                    UbMoveBone_Mirror(ref ofs);

                if (m_seqMirror.BodyIndices.Length > 0)
                    UbMoveBody_Mirror(ref ofs);

                if (m_seqMirror.JointIndices.Length > 0)
                    UbMoveJoint_Mirror(ref ofs);
            }
            if (update)
                UpdateModel_Group(args);
            return args;
        }


        #endregion
        #region 移動処理

        /// <summary>
        /// 頂点を相対移動
        /// </summary>
        /// <param name="beginPos">基準頂点座標</param>
        /// <param name="index">頂点番号</param>
        public void TranslateVertex(ref Vector3 dv, Vector3[] beginPos, int[] index)
        {
            // Writes beginPos[i] + dv to vertex index[i], so beginPos must run parallel to index
            // and be at least as long. Because the start position is used, the result depends only
            // on the current dv, not on earlier calls.
            for (int i = 0; i < index.Length; i++)
            {
                m_pmx.VertexList[index[i]].Position = beginPos[i] + dv;
            }
        }
        /// <summary>
        /// Returns false without moving anything if the vertex capture was not begun. A zero offset
        /// still returns true, so args.Vertex reports the kind as handled, but SequenceFlags.Vertex
        /// is raised only for a non-zero offset.
        /// </summary>
        public bool TranslateVertex(ref Vector3 dv)
        {
            if (!m_seq.BeginVertex) return false;
            TranslateVertex(ref dv, m_seq.VertexPosition, m_seq.VertexIndices);
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0)
                SequenceFlags.Vertex = true;
            return true;
        }
        /// <summary>
        /// Mirror variant: the same absolute write from m_seqMirror's arrays, with no return value
        /// and no flag change.
        /// </summary>
        public void TranslateVertex_Mirror(ref Vector3 dv)
        {
            if (!m_seqMirror.BeginVertex) return;
            TranslateVertex(ref dv, m_seqMirror.VertexPosition, m_seqMirror.VertexIndices);
        }

        /// <summary>
        /// ボーンを移動
        /// </summary>
        /// <param name="beginPos">基準座標</param>
        /// <param name="index">ボーン番号</param>
        public void TranslateBone(ref Vector3 dv, Vector3[] beginPos, int[] index)
        {
            // The same absolute write as for vertices, here on BoneList positions only.
            for (int i = 0; i < index.Length; i++)
            {
                m_pmx.BoneList[index[i]].Position = beginPos[i] + dv;
            }
        }
        /// <summary>
        /// Follows the vertex pattern: a begin check, the write, and the Bone flag raised only for
        /// a non-zero offset.
        /// </summary>
        public bool TranslateBone(ref Vector3 dv)
        {
            if (!m_seq.BeginBone) return false;
            TranslateBone(ref dv, m_seq.BonePosition, m_seq.BoneIndices);
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0)
                SequenceFlags.Bone = true;
            return true;
        }
        public void TranslateBone_Mirror(ref Vector3 dv)
        {
            if (!m_seqMirror.BeginBone) return;
            TranslateBone(ref dv, m_seqMirror.BonePosition, m_seqMirror.BoneIndices);
        }

        /// <summary>
        /// 剛体を移動
        /// </summary>
        /// <param name="index">剛体インデックス</param>
        public void TranslateBody(ref Vector3 dv, Vector3[] beginPos, int[] index)
        {
            // Only the body position moves; rotation and size keep their current values.
            for (int i = 0; i < index.Length; i++)
            {
                m_pmx.BodyList[index[i]].Position = beginPos[i] + dv;
            }
        }
        public bool TranslateBody(ref Vector3 dv)
        {
            if (!m_seq.BeginBody) return false;
            TranslateBody(ref dv, m_seq.BodyPosition, m_seq.BodyIndices);
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0)
                SequenceFlags.Body = true;
            return true;
        }
        public void TranslateBody_Mirror(ref Vector3 dv)
        {
            if (!m_seqMirror.BeginBody) return;
            TranslateBody(ref dv, m_seqMirror.BodyPosition, m_seqMirror.BodyIndices);
        }

        /// <summary>
        /// ジョイントを移動
        /// </summary>
        /// <param name="index">ジョイントのインデックス</param>
        public void TranslateJoint(ref Vector3 dv, Vector3[] beginPos, int[] index)
        {
            // Only joint positions move; joint rotations are not touched by translation.
            for (int i = 0; i < index.Length; i++)
            {
                m_pmx.JointList[index[i]].Position = beginPos[i] + dv;
            }
        }
        public bool TranslateJoint(ref Vector3 dv)
        {
            if (!m_seq.BeginJoint) return false;
            TranslateJoint(ref dv, m_seq.JointPosition, m_seq.JointIndices);
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0)
                SequenceFlags.Joint = true;
            return true;
        }
        public void TranslateJoint_Mirror(ref Vector3 dv)
        {
            if (!m_seqMirror.BeginJoint) return;
            TranslateJoint(ref dv, m_seqMirror.JointPosition, m_seqMirror.JointIndices);
        }

        // アンカー頂点移動
        public void TranslateAnchorVertex(ref SlimDX.Vector3 dv,
            Vector3[] beginPos, int[] index,
            Vector3[] beginPos_m, int[] index_m)
        {
            // FromAnchorVertexIndex splits each combined index into anchor, the entry in
            // AnchorList, and num, the slot in that anchor's Position array.
            int anchor, num;

            // アンカー頂点を移動
            for (int i=0;i<index.Length;i++)
            {
                // Negative entries are skipped, so index can hold placeholders while staying
                // parallel to beginPos.
                if(index[i] < 0) continue;
                PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(index[i], out anchor, out num);
                m_pmx.Skeleton.AnchorManager.AnchorList[anchor].Position[num] = beginPos[i] + dv;
                // UpdatePosition runs after each single write, so an anchor with several selected
                // slots is updated once per slot.
                m_pmx.Skeleton.AnchorManager.AnchorList[anchor].UpdatePosition();
            }
            // アンカーミラー頂点移動
            if (m_pmx.Skeleton.AnchorManager.MirrorVertexTable.Keys.Count > 0)
            {
                // The mirror pass runs only when MirrorVertexTable has keys, regardless of
                // EnableMirrorSequence. The offset is X-negated, so (1,0,0) moves the mirror
                // anchors by (-1,0,0).
                Vector3 vec = dv;
                vec.X = -vec.X;
                for (int i = 0; i < index_m.Length; i++)
                {
                    if (index_m[i] < 0) continue;
                    PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(index_m[i], out anchor, out num);
                    m_pmx.Skeleton.AnchorManager.AnchorList[anchor].Position[num] = beginPos_m[i] + vec;
                    m_pmx.Skeleton.AnchorManager.AnchorList[anchor].UpdatePosition();
                }
            }
        }
        /// <summary>
        /// Both the selected and the mirror anchor arrays come from m_seq; m_seqMirror plays no
        /// part for anchors.
        /// </summary>
        public bool TranslateAnchorVertex(ref Vector3 dv)
        {
            if (!m_seq.BeginAnchorVertex) return false;
            TranslateAnchorVertex(ref dv,
                m_seq.AnchorVertexPosition, m_seq.AnchorVertexIndices,
                m_seq.MirrorAnchorVertexPosition, m_seq.MirrorAnchorVertexIndices);
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0)
                SequenceFlags.AnchorVertex = true;
            return true;
        }

        #endregion
        #region 回転処理

        /// <summary>
        /// 頂点を変換
        /// </summary>
        /// <param name="beginPos">基準頂点座標</param>
        /// <param name="beginNorm">基準頂点法線座標</param>
        /// <param name="index">頂点番号</param>
        public void RotateVertex(ref Matrix m, Vector3[] beginPos, Vector3[] beginNorm, int[] index)
        {
            // Each selected vertex gets both a new position and a new normal, each computed from
            // its captured start value.
            for (int i = 0; i < index.Length; i++)
            {
                int vi = index[i];
                // TransformCoordinate applies the full matrix, translation included, and divides
                // by w. TransformNormal uses only the 3x3 part, so any translation in m moves
                // positions but not normals.
                Vector3.TransformCoordinate(ref beginPos[i], ref m, out m_pmx.VertexList[vi].Position);
                Vector3.TransformNormal(ref beginNorm[i], ref m, out m_pmx.VertexList[vi].Normal);
            }
        }
        public bool RotateVertex(ref Matrix m)
        {
            if (!m_seq.BeginVertex) return false;
            RotateVertex(ref m, m_seq.VertexPosition, m_seq.VertexNormal, m_seq.VertexIndices);
            // The test is an exact comparison with Identity, so even a tiny non-zero angle marks
            // the vertices as changed.
            if (m != Matrix.Identity)
                SequenceFlags.Vertex = true;
            return true;
        }
        public void RotateVertex_Mirror(ref Matrix m)
        {
            if (!m_seqMirror.BeginVertex) return;
            RotateVertex(ref m, m_seqMirror.VertexPosition, m_seqMirror.VertexNormal, m_seqMirror.VertexIndices);
        }

        /// <summary>
        /// ボーンを回転
        /// </summary>
        /// <param name="beginPos">基準座標</param>
        /// <param name="index">ボーン番号</param>
        public void RotateBone(ref Matrix m, Vector3[] beginPos, int[] index)
        {
            // Bones carry only a position here, so the transform is applied to the point and no
            // orientation is stored.
            for (int i = 0; i < index.Length; i++)
            {
                Vector3.TransformCoordinate(ref beginPos[i], ref m, out m_pmx.BoneList[index[i]].Position);
            }
        }
        public bool RotateBone(ref Matrix m)
        {
            if (!m_seq.BeginBone) return false;
            RotateBone(ref m, m_seq.BonePosition, m_seq.BoneIndices);
            if (m != Matrix.Identity)
                SequenceFlags.Bone = true;
            return true;
        }
        public void RotateBone_Mirror(ref Matrix m)
        {
            if (!m_seqMirror.BeginBone) return;
            RotateBone(ref m, m_seqMirror.BonePosition, m_seqMirror.BoneIndices);
        }

        /// <summary>
        /// 剛体を回転
        /// </summary>
        /// <param name="index">剛体インデックス</param>
        public void RotateBody(ref Matrix m, Vector3[] beginPos, Matrix[] beginRot, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                PmxLib.PmxBody body = m_pmx.BodyList[index[i]];
                Vector3.TransformCoordinate(ref beginPos[i], ref m, out body.Position);
                // The start orientation is multiplied by m in row-vector order, so the body
                // applies its own start rotation first and then m. The product is converted back
                // to Euler angles in ZXY order, which is the form the body stores.
                Matrix bm = beginRot[i] * m;
                body.Rotation = PmxLib.CMath.MatrixToEuler_ZXY(ref bm);
            }
        }
        public bool RotateBody(ref Matrix m)
        {
            if (!m_seq.BeginBody) return false;
            RotateBody(ref m, m_seq.BodyPosition, m_seq.BodyRotation, m_seq.BodyIndices);
            if (m != Matrix.Identity)
                SequenceFlags.Body = true;
            return true;
        }
        public void RotateBody_Mirror(ref Matrix m)
        {
            if (!m_seqMirror.BeginBody) return;
            RotateBody(ref m, m_seqMirror.BodyPosition, m_seqMirror.BodyRotation, m_seqMirror.BodyIndices);
        }

        /// <summary>
        /// ジョイントを回転
        /// </summary>
        /// <param name="index">ジョイントのインデックス</param>
        public void RotateJoint(ref Matrix m, Vector3[] beginPos, Matrix[] beginRot, int[] index)
        {
            for (int i = 0; i < index.Length; i++)
            {
                PmxLib.PmxJoint joint = m_pmx.JointList[index[i]];
                Vector3.TransformCoordinate(ref beginPos[i], ref m, out joint.Position);
                // Same composition as for bodies: the start rotation is applied first, then m, and
                // the result is stored as ZXY Euler angles.
                Matrix jm = beginRot[i] * m;
                joint.Rotation = PmxLib.CMath.MatrixToEuler_ZXY(ref jm);
            }
        }
        public bool RotateJoint(ref Matrix m)
        {
            if (!m_seq.BeginJoint) return false;
            RotateJoint(ref m, m_seq.JointPosition, m_seq.JointRotation, m_seq.JointIndices);
            if (m != Matrix.Identity)
                SequenceFlags.Joint = true;
            return true;
        }
        public void RotateJoint_Mirror(ref Matrix m)
        {
            if (!m_seqMirror.BeginJoint) return;
            RotateJoint(ref m, m_seqMirror.JointPosition, m_seqMirror.JointRotation, m_seqMirror.JointIndices);
        }

        // アンカー頂点を回転させる
        public void RotateAnchorVertex(ref SlimDX.Matrix m, ref SlimDX.Matrix rm,
            Vector3[] beginPos, int[] index,
            Vector3[] beginPos_m, int[] index_m)
        {
            // The main pass uses m as the caller built it; the mirror pass derives its own matrix
            // from rm.
            int anchor, num;
            // アンカー頂点を移動
            for (int i = 0; i < index.Length; i++)
            {
                if (index[i] < 0) continue;
                PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(index[i], out anchor, out num);
                m_pmx.Skeleton.AnchorManager.AnchorList[anchor].Position[num]
                    = Vector3.TransformCoordinate(beginPos[i], m);
                m_pmx.Skeleton.AnchorManager.AnchorList[anchor].UpdatePosition();
            }
            // アンカーミラー頂点移動
            if (m_pmx.Skeleton.AnchorManager.MirrorVertexTable.Keys.Count > 0)
            {
                // This is the same X-reflection flip used in SeqRotatePosition, applied once
                // before the loop. It is then wrapped by GetTransformWithOrigin_Mirror, as the
                // mirror selections are in the Seq methods.
                rm.M12 = -rm.M12;
                rm.M13 = -rm.M13;
                rm.M14 = -rm.M14;
                rm.M21 = -rm.M21;
                rm.M31 = -rm.M31;
                rm.M41 = -rm.M41;
                Matrix mm = SequenceOrigin.GetTransformWithOrigin_Mirror(ref rm);
                for (int i = 0; i < index_m.Length; i++)
                {
                    if (index_m[i] < 0) continue;
                    PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(index_m[i], out anchor, out num);
                    m_pmx.Skeleton.AnchorManager.AnchorList[anchor].Position[num]
                        = Vector3.TransformCoordinate(beginPos_m[i], mm);
                    m_pmx.Skeleton.AnchorManager.AnchorList[anchor].UpdatePosition();
                }
            }
        }
        /// <summary>
        /// r is forwarded by ref and may come back flipped when mirror anchors exist; the flag
        /// depends only on m.
        /// </summary>
        public bool RotateAnchorVertex(ref Matrix m, ref Matrix r)
        {
            if (!m_seq.BeginAnchorVertex) return false;
            RotateAnchorVertex(ref m, ref r,
                m_seq.AnchorVertexPosition, m_seq.AnchorVertexIndices,
                m_seq.MirrorAnchorVertexPosition, m_seq.MirrorAnchorVertexIndices);
            if (m != Matrix.Identity)
                SequenceFlags.AnchorVertex = true;
            return true;
        }

        #endregion
        #region 拡大処理

        /// <summary>
        /// 頂点を変換
        /// </summary>
        /// <param name="beginPos">基準頂点座標</param>
        /// <param name="index">頂点番号</param>
        public void ScalingVertex(ref Matrix m, SlimDX.Vector3[] beginPos, int[] index)
        {
            // Only positions change; vertex normals keep their current values under scaling.
            for (int i = 0; i < index.Length; i++)
            {
                Vector3.TransformCoordinate(ref beginPos[i], ref m, out m_pmx.VertexList[index[i]].Position);
            }
        }
        public bool ScalingVertex(ref Matrix m)
        {
            if (!m_seq.BeginVertex) return false;
            ScalingVertex(ref m, m_seq.VertexPosition, m_seq.VertexIndices);
            if (m != Matrix.Identity)
                SequenceFlags.Vertex = true;
            return true;
        }
        public void ScalingVertex_Mirror(ref Matrix m)
        {
            if (!m_seqMirror.BeginVertex) return;
            ScalingVertex(ref m, m_seqMirror.VertexPosition, m_seqMirror.VertexIndices);
        }

        /// <summary>
        /// ボーンをを拡大縮小
        /// </summary>
        /// <param name="beginPos">基準座標</param>
        /// <param name="index">ボーン番号</param>
        public void ScalingBone(ref Matrix m, Vector3[] beginPos, int[] index)
        {
            // Bones have only a position, so scaling reuses the rotation helper: both simply push
            // each start position through m.
            RotateBone(ref m, beginPos, index);
        }
        public bool ScalingBone(ref Matrix m)
        {
            if (!m_seq.BeginBone) return false;
            ScalingBone(ref m, m_seq.BonePosition, m_seq.BoneIndices);
            if (m != Matrix.Identity)
                SequenceFlags.Bone = true;
            return true;
        }
        public void ScalingBone_Mirror(ref Matrix m)
        {
            if (!m_seqMirror.BeginBone) return;
            ScalingBone(ref m, m_seqMirror.BonePosition, m_seqMirror.BoneIndices);
        }

        /// <summary>
        /// 剛体を拡大縮小
        /// </summary>
        /// <param name="beginSize">基準剛体サイズ</param>
        /// <param name="index">剛体インデックス</param>
        public void ScalingBody(ref Matrix m, Vector3[] beginPos, Vector3[] beginSize, int[] index)
        {
            // sm starts as identity and leaves box sizes unchanged unless m's three diagonal
            // entries are exactly equal. For example, a diagonal of 2,2,2 sets sm.M11 = 2 and
            // turns size (1,0.5,3) into (2,1,6), while a diagonal of 2,1,1 keeps sm as identity,
            // so the body moves but keeps size (1,0.5,3).
            Matrix sm = Matrix.Identity;
            if (m.M11 == m.M22 && m.M22 == m.M33)
            {
                sm.M11 = m.M11;
            }

            for (int i = 0; i < index.Length; i++)
            {
                // The position uses the full m, so non-uniform scaling still moves the body even
                // when its size is kept.
                Vector3.TransformCoordinate(ref beginPos[i], ref m, out m_pmx.BodyList[index[i]].Position);
                // Each size component is placed in X, sent through sm, and read back from X. With
                // sm.M11 = k and the other rows identity, w stays 1, so the result is component *
                // k.
                Vector3 bv1 = new Vector3(beginSize[i].X, 0, 0);
                Vector3 bv2 = new Vector3(beginSize[i].Y, 0, 0);
                Vector3 bv3 = new Vector3(beginSize[i].Z, 0, 0);
                Vector3 sv = new Vector3(
                    Vector3.TransformCoordinate(bv1, sm).X,
                    Vector3.TransformCoordinate(bv2, sm).X,
                    Vector3.TransformCoordinate(bv3, sm).X);
                // BoxSize is rewritten for every selected body from its captured start size, even
                // when sm is identity.
                m_pmx.BodyList[index[i]].BoxSize = sv;
            }
        }
        public bool ScalingBody(ref Matrix m)
        {
            if (!m_seq.BeginBody) return false;
            ScalingBody(ref m, m_seq.BodyPosition, m_seq.BodySize, m_seq.BodyIndices);
            if (m != Matrix.Identity)
                SequenceFlags.Body = true;
            return true;
        }
        public void ScalingBody_Mirror(ref Matrix m)
        {
            if (!m_seqMirror.BeginBody) return;
            ScalingBody(ref m, m_seqMirror.BodyPosition, m_seqMirror.BodySize, m_seqMirror.BodyIndices);
        }

        /// <summary>
        /// ジョイントを拡大縮小
        /// </summary>
        /// <param name="index">ジョイントのインデックス</param>
        public void ScalingJoint(ref Matrix m, Vector3[] beginPos, int[] index)
        {
            // Only joint positions are scaled; joint rotations are left as they are.
            for (int i = 0; i < index.Length; i++)
            {
                Vector3.TransformCoordinate(ref beginPos[i], ref m, out m_pmx.JointList[index[i]].Position);
            }
        }
        public bool ScalingJoint(ref Matrix m)
        {
            if (!m_seq.BeginJoint) return false;
            ScalingJoint(ref m, m_seq.JointPosition, m_seq.JointIndices);
            if (m != Matrix.Identity)
                SequenceFlags.Joint = true;
            return true;
        }
        public void ScalingJoint_Mirror(ref Matrix m)
        {
            if (!m_seqMirror.BeginJoint) return;
            ScalingJoint(ref m, m_seqMirror.JointPosition, m_seqMirror.JointIndices);
        }

        // アンカー頂点を拡大縮小
        public void ScalingAnchorVertex(ref SlimDX.Matrix m, ref SlimDX.Matrix sm,
            Vector3[] beginPos, int[] index,
            Vector3[] beginPos_m, int[] index_m)
        {
            // Same two-pass shape as RotateAnchorVertex: the main anchors use m, and when
            // MirrorVertexTable has keys, sm is flipped in place and wrapped by
            // GetTransformWithOrigin_Mirror for the mirror anchors.
            int anchor, num;
            // アンカー頂点を移動
            for (int i = 0; i < index.Length; i++)
            {
                if (index[i] < 0) continue;
                PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(index[i], out anchor, out num);
                Vector3 v = Vector3.TransformCoordinate(beginPos[i], m);
                m_pmx.Skeleton.AnchorManager.AnchorList[anchor].Position[num] = v;
                m_pmx.Skeleton.AnchorManager.AnchorList[anchor].UpdatePosition();
            }
            // アンカーミラー頂点移動
            if (m_pmx.Skeleton.AnchorManager.MirrorVertexTable.Keys.Count > 0)
            {
                sm.M12 = -sm.M12;
                sm.M13 = -sm.M13;
                sm.M14 = -sm.M14;
                sm.M21 = -sm.M21;
                sm.M31 = -sm.M31;
                sm.M41 = -sm.M41;
                Matrix mm = SequenceOrigin.GetTransformWithOrigin_Mirror(ref sm);
                for (int i = 0; i < index_m.Length; i++)
                {
                    if (index_m[i] < 0) continue;
                    PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(index_m[i], out anchor, out num);
                    Vector3 v = Vector3.TransformCoordinate(beginPos_m[i], mm);
                    m_pmx.Skeleton.AnchorManager.AnchorList[anchor].Position[num] = v;
                    m_pmx.Skeleton.AnchorManager.AnchorList[anchor].UpdatePosition();
                }
            }
        }
        /// <summary>
        /// sm is forwarded by ref and can come back flipped, which is why SeqScalingPosition passes
        /// a copy.
        /// </summary>
        public bool ScalingAnchorVertex(ref Matrix m, ref Matrix sm)
        {
            if (!m_seq.BeginAnchorVertex) return false;
            ScalingAnchorVertex(ref m, ref sm,
                m_seq.AnchorVertexPosition, m_seq.AnchorVertexIndices,
                m_seq.MirrorAnchorVertexPosition, m_seq.MirrorAnchorVertexIndices);
            if (m != Matrix.Identity)
                SequenceFlags.AnchorVertex = true;
            return true;
        }

        #endregion
        #region 法線回転処理
        /// <summary>
        /// 法線を変換
        /// </summary>
        /// <param name="beginNorm">基準頂点法線座標</param>
        /// <param name="index">頂点番号</param>
        public void RotateNormal(ref Matrix m, Vector3[] beginNorm, int[] index)
        {
            // Writes only Normal, so vertex positions stay exactly where they are.
            for (int i = 0; i < index.Length; i++)
            {
                Vector3.TransformNormal(ref beginNorm[i], ref m, out m_pmx.VertexList[index[i]].Normal);
            }
        }

        /// <summary>
        /// Returns false if the vertex capture was not begun; the Vertex flag is raised for any r
        /// that is not exactly identity.
        /// </summary>
        public bool RotateNormal(ref Matrix m)
        {
            if (!m_seq.BeginVertex) return false;
            RotateNormal(ref m, m_seq.VertexNormal, m_seq.VertexIndices);
            if (m != Matrix.Identity)
                SequenceFlags.Vertex = true;
            return true;
        }
        /// <summary>
        /// Mirror variant reading m_seqMirror's normals, with no return value and no flag change.
        /// </summary>
        public void RotateNormal_Mirror(ref Matrix m)
        {
            if (!m_seqMirror.BeginVertex) return;
            RotateNormal(ref m, m_seqMirror.VertexNormal, m_seqMirror.VertexIndices);
        }

        #endregion
        #region N軸移動

        /// <summary>
        /// 頂点を移動
        /// </summary>
        /// <param name="dv">移動量</param>
        /// <param name="beginPos">基準頂点座標</param>
        /// <param name="beginNorm">基準頂点法線座標</param>
        /// <param name="index">頂点番号</param>
        public void NAxisTranslateVertex(float dv, Vector3[] beginPos, Vector3[] beginNorm, int[] index)
        {
            // Each vertex moves along its own captured normal, position = start + dv * normal. For
            // example, start (0,1,0) with normal (0,0,1) and dv 0.5 gives (0,1,0.5). The normal is
            // used as stored, so its length scales the distance moved.
            for (int i = 0; i < index.Length; i++)
            {
                int vi = index[i];
                m_pmx.VertexList[vi].Position = beginPos[i] + dv * beginNorm[i];
            }
        }

        /// <summary>
        /// 頂点を移動
        /// </summary>
        /// <param name="dv">移動量</param>
        /// <param name="beginPos">基準頂点座標</param>
        /// <param name="dir">移動方向</param>
        /// <param name="index">頂点番号</param>
        public void NAxisTranslateVertexFix(float dv, Vector3[] beginPos, ref Vector3 dir, int[] index)
        {
            // Every vertex moves along one shared dir instead of its own normal; with dir (1,0,0)
            // and dv 2, each selected vertex ends up 2 units along X from its start.
            for (int i = 0; i < index.Length; i++)
            {
                int vi = index[i];
                m_pmx.VertexList[vi].Position = beginPos[i] + dv * dir;
            }
        }

        #endregion
    }
}
