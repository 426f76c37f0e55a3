/*
 * Applies interactive edits to the loaded model and switches the view into and out of an extension
 * editing mode. Each translate, rotate, scale and weighted-move routine rebuilds positions or UVs
 * from the values stored in m_seq when the drag began. The dragged amount therefore acts as a
 * total offset from that start, not as a step. Every edit has a _Mirror twin that does the same
 * work on m_seqMirror's elements, reflecting axes in X where an axis is used. Mirror-object
 * creation records undo buffers before each list change and commits them together. The
 * extension-mode members save the selection and visibility options on entry, set them for the
 * chosen mode, and put them back on exit.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using DD = System.Diagnostics.Debug;
using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
    /// <summary>
    /// モデル編集対応の描画画面
    /// </summary>
    internal partial class PMXDrawEdit : PMXDraw
    {
        #region 移動

        /// <summary>
        /// 設定された編集ツールを使って頂点を移動する
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="fix"></param>
        /// <returns></returns>
        public bool NAxisTranslateVertex(float dv, bool fix)
        {
            // Nothing is moved unless a vertex drag has been started in m_seq. The false result
            // tells the caller that this edit did not apply.
            if (!m_seq.BeginVertex) return false;

            // With fix set, the vertices move along the fixed axis FixNAxis. Otherwise each vertex
            // moves along its own stored normal from m_seq.VertexNormal.
            if (fix)
            {
                // The axis goes to a ref parameter, so it is copied into a local first. The callee
                // then gets a variable it can write to.
                var fn = this.FixNAxis;
                this.NAxisTranslateVertexFix(dv, m_seq.VertexPosition, ref fn, m_seq.VertexIndices);
            }
            else
                this.NAxisTranslateVertex(dv, m_seq.VertexPosition, m_seq.VertexNormal, m_seq.VertexIndices);

            // The vertex change flag is raised only for a real displacement. A drag that returns
            // to zero leaves the flag as it was.
            if (dv != 0)
                this.SequenceFlags.Vertex = true;

            return true;
        }
        /// <summary>
        /// 設定された編集ツールを使って頂点を移動する(ミラー用)
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="fix"></param>
        public void NAxisTranslateVertex_Mirror(float dv, bool fix)
        {
            // Mirror twins return nothing and never touch SequenceFlags. Change tracking is left
            // to the primary call on m_seq.
            if (!m_seqMirror.BeginVertex) return;

            if (fix)
            {
                var fn = this.FixNAxis;
                // Negating X reflects the fixed axis across the YZ plane. Mirrored elements
                // therefore move as the mirror image of the primary ones: an axis of (1,0,0)
                // becomes (-1,0,0).
                fn.X = -fn.X;
                this.NAxisTranslateVertexFix(dv, m_seqMirror.VertexPosition, ref fn, m_seqMirror.VertexIndices);
            }
            else
                this.NAxisTranslateVertex(dv, m_seqMirror.VertexPosition, m_seqMirror.VertexNormal, m_seqMirror.VertexIndices);
        }
        /// <summary>
        /// 設定された編集ツールを使ってボーンを移動する
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="fix"></param>
        /// <returns></returns>
        public bool NAxisTranslateBone(float dv, bool fix)
        {
            if (!m_seq.BeginBone) return false;

            // Bones only support movement along the fixed axis. Without fix the call does nothing
            // and returns false, unlike the vertex version, which can use normals.
            if (!fix) return false;

            var iar = m_seq.BoneIndices;
            // BonePosition is indexed by position in the array (ari), not by bone index. It must
            // stay parallel to BoneIndices, as captured at drag start.
            for (int ari = 0; ari < iar.Length; ++ari)
            {
                int index = iar[ari];
                var posOrg = m_seq.BonePosition[ari];

                // The new position comes from the start position, so repeated calls during one
                // drag do not build up. With a start of (0,1,0), axis (0,0,1) and dv = 2, the bone
                // lands at (0,1,2) however many times this runs.
                m_pmx.BoneList[index].Position = posOrg + dv * this.FixNAxis;
            }

            if (dv != 0)
                this.SequenceFlags.Bone = true;

            return true;
        }
        public void NAxisTranslateBone_Mirror(float dv, bool fix)
        {
            if (!m_seqMirror.BeginBone) return;

            if (!fix) return;

            var iar = m_seqMirror.BoneIndices;
            var fn = this.FixNAxis;
            // The mirrored axis is built once, outside the loop. Every mirrored bone shares the
            // same reflected direction.
            fn.X = -fn.X;
            for (int ari = 0; ari < iar.Length; ++ari)
            {
                int index = iar[ari];
                var posOrg = m_seqMirror.BonePosition[ari];

                m_pmx.BoneList[index].Position = posOrg + dv * fn;
            }
        }
        /// <summary>
        /// 設定された編集ツールを使って剛体を移動する
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="fix"></param>
        /// <returns></returns>
        public bool NAxisTranslateBody(float dv, bool fix)
        {
            if (!m_seq.BeginBody) return false;

            // Bodies, like bones, move only along the fixed axis. The call returns false when fix
            // is off.
            if (!fix) return false;

            var iar = m_seq.BodyIndices;
            for (int ari = 0; ari < iar.Length; ++ari)
            {
                int index = iar[ari];
                var posOrg = m_seq.BodyPosition[ari];

                // The body is placed at its drag-start position plus dv along FixNAxis.
                // BodyPosition and BodyIndices are paired by array slot.
                m_pmx.BodyList[index].Position = posOrg + dv * this.FixNAxis;
            }

            if (dv != 0)
                this.SequenceFlags.Body = true;

            return true;
        }
        public void NAxisTranslateBody_Mirror(float dv, bool fix)
        {
            if (!m_seqMirror.BeginBody) return;

            if (!fix) return;

            var iar = m_seqMirror.BodyIndices;
            var fn = this.FixNAxis;
            fn.X = -fn.X;
            for (int ari = 0; ari < iar.Length; ++ari)
            {
                int index = iar[ari];
                var posOrg = m_seqMirror.BodyPosition[ari];

                m_pmx.BodyList[index].Position = posOrg + dv * fn;
            }
        }
        /// <summary>
        /// 設定された編集ツールを使ってジョイントを移動する
        /// </summary>
        /// <param name="dv"></param>
        /// <param name="fix"></param>
        /// <returns></returns>
        public bool NAxisTranslateJoint(float dv, bool fix)
        {
            if (!m_seq.BeginJoint) return false;

            // Joints follow the same fixed-axis-only rule as bones and bodies.
            if (!fix) return false;

            var iar = m_seq.JointIndices;
            for (int ari = 0; ari < iar.Length; ++ari)
            {
                int index = iar[ari];
                var posOrg = m_seq.JointPosition[ari];

                // The joint is placed relative to its stored start position, so dv is the total
                // offset since the drag began.
                m_pmx.JointList[index].Position = posOrg + dv * this.FixNAxis;
            }

            if (dv != 0)
                this.SequenceFlags.Joint = true;

            return true;
        }
        public void NAxisTranslateJoint_Mirror(float dv, bool fix)
        {
            if (!m_seqMirror.BeginJoint) return;

            if (!fix) return;

            var iar = m_seqMirror.JointIndices;
            var fn = this.FixNAxis;
            fn.X = -fn.X;
            for (int ari = 0; ari < iar.Length; ++ari)
            {
                int index = iar[ari];
                var posOrg = m_seqMirror.JointPosition[ari];

                m_pmx.JointList[index].Position = posOrg + dv * fn;
            }
        }

        /// <summary>
        /// UVを平行移動させる。
        /// </summary>
        /// <param name="dv"></param>
        public void TranslateUV(Vector2 dv, Vector2[] begin, int[] index)
        {
            // UVRangeExpand lowers the allowed floor from 0 to -1. The ceiling stays at 1 in both
            // cases.
            float min = UVRangeExpand ? -1f : 0f;
            // The loop count comes from index, so begin must have at least as many entries.
            // begin[i] is the start UV of the vertex at index[i].
            int count = index.Length;

            float[] xp = new float[count];
            float[] yp = new float[count];
            // These track the largest (mx, my) and smallest (ux, uy) results over the whole group.
            // The wrap step below uses them to decide whether to shift everything back into range.
            float mx = float.MinValue;
            float ux = float.MaxValue;
            float my = float.MinValue;
            float uy = float.MaxValue;

            for (int i = 0; i < count; i++)
            {
                xp[i] = begin[i].X + dv.X;
                yp[i] = begin[i].Y + dv.Y;
                // Without UVLoop each coordinate is clamped into [min, 1] one by one. Points
                // pressed against an edge can then collapse together, while the others keep
                // moving.
                if (!UVLoop)
                {
                    xp[i] = Math.Max(xp[i], min);
                    xp[i] = Math.Min(xp[i], 1f);
                    yp[i] = Math.Max(yp[i], min);
                    yp[i] = Math.Min(yp[i], 1f);
                }
                mx = Math.Max(mx, xp[i]);
                ux = Math.Min(ux, xp[i]);
                my = Math.Max(my, yp[i]);
                uy = Math.Min(uy, yp[i]);
            }

            // The wrap shifts the whole group by exactly one unit, not each point alone, so the
            // points keep their layout relative to each other. With UVLoop on, begin x values 0.8
            // and 0.2 with dv.X = 0.3 give 1.1 and 0.5. mx = 1.1 > 1, so both drop by 1 to 0.1 and
            // -0.5. With clamping on, mx cannot exceed 1 and this branch never fires.
            if (0 < dv.X)
            {
                if (1f < mx)
                {
                    for (int i = 0; i < count; i++)
                        xp[i]--;
                }
            }

            // This mirrors the rightward case. When moving left takes the smallest x below the
            // floor, every x rises by one. With min = 0, x values -0.2 and 0.4 become 0.8 and 1.4.
            if (dv.X < 0)
            {
                if (ux < min)
                {
                    for (int i = 0; i < count; i++)
                        xp[i]++;
                }
            }

            // The wrap checks only the direction the group is moving, so a leftover overshoot on
            // the opposite side is left unchanged.
            if (0 < dv.Y)
            {
                if (1f < my)
                {
                    for (int i = 0; i < count; i++)
                        yp[i]--;
                }
            }

            if (dv.Y < 0)
            {
                if (uy < min)
                {
                    for (int i = 0; i < count; i++)
                        yp[i]++;
                }
            }

            // Results are written back through SetCurUV by vertex index only after every new value
            // is known. The wrap decision can then see the whole group.
            for (int i = 0; i < count; i++)
            {
                int vi = index[i];
                SetCurUV(vi, new Vector2(xp[i], yp[i]));
            }
        }
        public bool TranslateUV(Vector2 dv)
        {
            // UV translation needs the same vertex drag state as vertex movement. It reads the
            // start UVs saved in m_seq.VertexUV.
            if (!m_seq.BeginVertex) return false;

            TranslateUV(dv, m_seq.VertexUV, m_seq.VertexIndices);

            // A zero offset on both axes leaves the vertex change flag untouched.
            if (dv.X != 0 || dv.Y != 0)
                this.SequenceFlags.Vertex = true;

            return true;
        }
        public void TranslateUV_Mirror(Vector2 dv)
        {
            // The mirror UV edit applies the same dv unchanged. Only 3D axes are reflected, never
            // UV offsets.
            if (!m_seqMirror.BeginVertex) return;

            TranslateUV(dv, m_seqMirror.VertexUV, m_seqMirror.VertexIndices);
        }

        /// <summary>
        /// UVを回転させる
        /// </summary>
        /// <param name="r"></param>
        /// <param name="org"></param>
        public void RotateUV(float r, Vector2 org, Vector2[] begin, int[] index)
        {
            // The range rules match TranslateUV: the floor depends on UVRangeExpand, the ceiling
            // is 1, and clamping is skipped under UVLoop.
            float min = UVRangeExpand ? -1f : 0f;
            int count = index.Length;

            float[] xp = new float[count];
            float[] yp = new float[count];
            float mx = float.MinValue;
            float ux = float.MaxValue;
            float my = float.MinValue;
            float uy = float.MaxValue;
            // Cosine and sine are computed once for the whole group, since every point turns by
            // the same angle r in radians.
            var c = (float)Math.Cos(r);
            var s = (float)Math.Sin(r);

            for (int i = 0; i < count; i++)
            {
                // Each point is moved so that org becomes the origin, rotated, then moved back.
                // With r = π/2 and org (0.5,0.5), the point (1,0.5) gives xo = 0.5 and yo = 0. It
                // lands at (0.5, 1.0).
                var xo = begin[i].X - org.X;
                var yo = begin[i].Y - org.Y;
                xp[i] = xo * c - yo * s + org.X;
                yp[i] = xo * s + yo * c + org.Y;

                // Rotation clamps each coordinate separately. A point rotated past an edge is
                // squashed onto it instead of wrapped.
                if (!UVLoop)
                {
                    xp[i] = Math.Max(xp[i], min);
                    xp[i] = Math.Min(xp[i], 1f);
                    yp[i] = Math.Max(yp[i], min);
                    yp[i] = Math.Min(yp[i], 1f);
                }
                mx = Math.Max(mx, xp[i]);
                ux = Math.Min(ux, xp[i]);
                my = Math.Max(my, yp[i]);
                uy = Math.Min(uy, yp[i]);
            }

            // Rotated UVs are written back by vertex index from the start values. Repeated calls
            // with a growing r give one total rotation, not a stacked one.
            for (int i = 0; i < count; i++)
            {
                int vi = index[i];
                SetCurUV(vi, new Vector2(xp[i], yp[i]));
            }
        }
        public bool RotateUV(float r, Vector2 org)
        {
            if (!m_seq.BeginVertex) return false;

            RotateUV(r, org, m_seq.VertexUV, m_seq.VertexIndices);

            // The vertex change flag is raised only for a non-zero angle.
            if (r != 0)
                this.SequenceFlags.Vertex = true;

            return true;
        }
        public void RotateUV_Mirror(float r, Vector2 org)
        {
            if (!m_seqMirror.BeginVertex) return;

            RotateUV(r, org, m_seqMirror.VertexUV, m_seqMirror.VertexIndices);
        }

        /// <summary>
        /// UVを拡大縮小する
        /// </summary>
        /// <param name="s"></param>
        /// <param name="org"></param>
        public void ScalingUV(Vector2 s, Vector2 org, Vector2[] begin, int[] index)
        {
            // Scaling keeps the same range rules as translation and rotation.
            float min = UVRangeExpand ? -1f : 0f;
            int count = index.Length;

            float[] xp = new float[count];
            float[] yp = new float[count];
            float mx = float.MinValue;
            float ux = float.MaxValue;
            float my = float.MinValue;
            float uy = float.MaxValue;

            for (int i = 0; i < count; i++)
            {
                // Each axis scales on its own around org. With s = (2,2) and org (0.5,0.5), the
                // point (0.75,0.5) moves to (1.0,0.5), and (0.9,0.5) moves to (1.3,0.5). Without
                // UVLoop, 1.3 is clamped to 1.
                xp[i] = (begin[i].X - org.X) * s.X + org.X;
                yp[i] = (begin[i].Y - org.Y) * s.Y + org.Y;

                if (!UVLoop)
                {
                    xp[i] = Math.Max(xp[i], min);
                    xp[i] = Math.Min(xp[i], 1f);
                    yp[i] = Math.Max(yp[i], min);
                    yp[i] = Math.Min(yp[i], 1f);
                }
                mx = Math.Max(mx, xp[i]);
                ux = Math.Min(ux, xp[i]);
                my = Math.Max(my, yp[i]);
                uy = Math.Min(uy, yp[i]);
            }

            // New UVs replace current ones by vertex index, computed from the drag-start values
            // held in begin.
            for (int i = 0; i < count; i++)
            {
                int vi = index[i];
                SetCurUV(vi, new Vector2(xp[i], yp[i]));
            }
        }
        public bool ScalingUV(Vector2 s, Vector2 org)
        {
            if (!m_seq.BeginVertex) return false;

            ScalingUV(s, org, m_seq.VertexUV, m_seq.VertexIndices);

            // Scaling counts as a change only when a factor differs from 1, so a unit scale leaves
            // the flag alone.
            if (s.X != 1 || s.Y != 1)
                this.SequenceFlags.Vertex = true;

            return true;
        }
        public void ScalingUV_Mirror(Vector2 s, Vector2 org)
        {
            if (!m_seqMirror.BeginVertex) return;

            ScalingUV(s, org, m_seqMirror.VertexUV, m_seqMirror.VertexIndices);
        }

        /// <summary>
        /// 頂点移動
        /// </summary>
        /// <param name="dv"></param>
        public void UbMoveVertex(ref Vector3 dv, Vector3[] beginPos, int[] index, float[] cf)
        {
            // Each vertex moves by dv scaled by its own weight cf[i]. With dv = (2,0,0) and cf[i]
            // = 0.5, the vertex ends at its start position plus (1,0,0). beginPos, index and cf
            // are paired by array slot and must have at least index.Length entries.
            for (int i = 0; i < index.Length; i++)
                m_pmx.VertexList[index[i]].Position = beginPos[i] + dv * cf[i];
        }
        public bool UbMoveVertex(ref Vector3 dv)
        {
            // The weights come from m_seq.UbMoveCf_Vertex, which belongs to the same drag state as
            // the stored start positions.
            if (!m_seq.BeginVertex) return false;

            UbMoveVertex(ref dv, m_seq.VertexPosition, m_seq.VertexIndices, m_seq.UbMoveCf_Vertex);

            // Any non-zero component of dv counts as a change.
            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0)
                this.SequenceFlags.Vertex = true;

            return true;
        }
        public void UbMoveVertex_Mirror(ref Vector3 dv)
        {
            if (!m_seqMirror.BeginVertex) return;

            // The mirror move uses dv unchanged, with no X reflection. Only the weights and
            // elements come from m_seqMirror.
            UbMoveVertex(ref dv, m_seqMirror.VertexPosition, m_seqMirror.VertexIndices, m_seqMirror.UbMoveCf_Vertex);
        }

        /// <summary>
        /// ボーン移動
        /// </summary>
        /// <param name="dv"></param>
        public void UbMoveBone(ref Vector3 dv, Vector3[] beginPos, int[] index, float[] cf)
        {
            // Bones use the same weighted rule as vertices: start position plus dv times that
            // bone's weight.
            for (int i = 0; i < index.Length; i++)
                m_pmx.BoneList[index[i]].Position = beginPos[i] + dv * cf[i];
        }
        public bool UbMoveBone(ref Vector3 dv)
        {
            if (!m_seq.BeginBone) return false;

            // The bone weights are taken from m_seq.UbMoveCf_Bone. They pair by array slot with
            // BonePosition and BoneIndices.
            UbMoveBone(ref dv, m_seq.BonePosition, m_seq.BoneIndices, m_seq.UbMoveCf_Bone);

            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0)
                this.SequenceFlags.Bone = true;

            return true;
        }
        public void UbMoveBone_Mirror(ref Vector3 dv)
        {
            if (!m_seqMirror.BeginBone) return;

            UbMoveBone(ref dv, m_seqMirror.BonePosition, m_seqMirror.BoneIndices, m_seqMirror.UbMoveCf_Bone);
        }

        /// <summary>
        /// 剛体移動
        /// </summary>
        /// <param name="dv"></param>
        public void UbMoveBody(ref Vector3 dv, Vector3[] beginPos, int[] index, float[] cf)
        {
            // Bodies are placed at start position plus the weighted dv, one weight per array slot.
            for (int i = 0; i < index.Length; i++)
                m_pmx.BodyList[index[i]].Position = beginPos[i] + dv * cf[i];
        }
        public bool UbMoveBody(ref Vector3 dv)
        {
            if (!m_seq.BeginBody) return false;

            UbMoveBody(ref dv, m_seq.BodyPosition, m_seq.BodyIndices, m_seq.UbMoveCf_Body);

            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0)
                this.SequenceFlags.Body = true;

            return true;
        }
        public void UbMoveBody_Mirror(ref Vector3 dv)
        {
            if (!m_seqMirror.BeginBody) return;

            UbMoveBody(ref dv, m_seqMirror.BodyPosition, m_seqMirror.BodyIndices, m_seqMirror.UbMoveCf_Body);
        }

        /// <summary>
        /// ジョイント移動
        /// </summary>
        /// <param name="dv"></param>
        public void UbMoveJoint(ref Vector3 dv, Vector3[] beginPos, int[] index, float[] cf)
        {
            // Joints are placed at start position plus the weighted dv, one weight per array slot.
            for (int i = 0; i < index.Length; i++)
                m_pmx.JointList[index[i]].Position = beginPos[i] + dv * cf[i];
        }
        public bool UbMoveJoint(ref Vector3 dv)
        {
            if (!m_seq.BeginJoint) return false;

            UbMoveJoint(ref dv, m_seq.JointPosition, m_seq.JointIndices, m_seq.UbMoveCf_Joint);

            if (dv.X != 0 || dv.Y != 0 || dv.Z != 0)
                this.SequenceFlags.Joint = true;

            return true;
        }
        public void UbMoveJoint_Mirror(ref Vector3 dv)
        {
            if (!m_seqMirror.BeginJoint) return;

            UbMoveJoint(ref dv, m_seqMirror.JointPosition, m_seqMirror.JointIndices, m_seqMirror.UbMoveCf_Joint);
        }

        #endregion

        /// <summary>
        /// ミラーモデル作成
        /// </summary>
        public void CreateSelectedMirrorObject()
        {
            // Undo buffers from every stage are collected here and committed as one SetUndo call
            // at the end. The whole mirror operation can then be undone as one step.
            var bufList = new List<LegacyUndoBuffer>();

            // These tables map each source object to its mirror copy. Later stages use them to
            // link new vertices to mirrored bones and new joints to mirrored bodies.
            Dictionary<PmxVertex, PmxVertex> mvTable = null;
            Dictionary<PmxBone, PmxBone> mbTable = null;
            Dictionary<PmxBody, PmxBody> mbdTable = null;

            // All changes run inside EditWithRefIndex with the Material object type, so index
            // references are handled around the edit.
            m_pmx.EditWithRefIndex(pmx =>
            {
                if (this.EnableSelect_Bone)
                {
                    var bary = GetSelectedIndices(SelectObjectType.Bone, true);
                    if (bary.Length != 0)
                    {
                        // Each undo buffer is created before the CE call that changes its list.
                        // The order is snapshot first, then edit.
                        bufList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneList, -1, true));
                        mbTable = CE.AddMirrorBone(pmx, bary);
                    }
                }
                // If no bones were mirrored, the bone table is built from pairs that already exist
                // in the model. Entries with a negative mirror index are skipped, so bones without
                // a partner are left out.
                if (mbTable == null)
                {
                    var miarray = CE.GetMirrorBoneIndex(pmx.BoneList, 0);
                    mbTable = new Dictionary<PmxBone, PmxBone>();
                    for (int i = 0; i < miarray.Length; i++)
                        if (miarray[i] >= 0)
                            mbTable.Add(pmx.BoneList[i], pmx.BoneList[miarray[i]]);
                }

                // Bones are handled before vertices and bodies on purpose. Both of those stages
                // take mbTable to find each copy's mirrored bone.
                if (this.EnableSelect_Vertex)
                {
                    var vary = GetSelectedIndices(SelectObjectType.Vertex, true);
                    if (vary.Length != 0)
                    {
                        bufList.Add(
                        m_undoManager.CreateGroupBuffer(
                        m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexList, -1, true),
                        m_undoManager.ConvertUndoBuffer(LegacyUndoType.MorphList, -1, true)));

                        // The vertex, morph and later face buffers are grouped so each pair or
                        // triple undoes together.
                        mvTable = CE.AddMirrorVertex(pmx, vary, mbTable, true);
                    }
                    // Face mirroring sits inside the vertex block and needs mvTable. Faces are
                    // copied only when vertices were mirrored in the same call, since new faces
                    // must point at the new vertices.
                    if (this.EnableSelect_Face)
                    {
                        vary = GetSelectedIndices(SelectObjectType.Face, true);
                        if (vary.Length != 0 && mvTable != null)
                        {
                            bufList.Add(m_undoManager.CreateGroupBuffer(m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, -1, true),
                                m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialList, -1, true),
                                m_undoManager.ConvertUndoBuffer(LegacyUndoType.FacePart, -1, true)));

                            // Material faces are prepared before the selected faces are listed.
                            // The faces are then normalised after the mirrored ones are added.
                            pmx.CreateMaterialFace();
                            var arr = CE.EnumSelectedMaterialFaces(pmx, vary);
                            CE.AddMirrorFace(pmx, mvTable, arr);

                            pmx.NormalizeFace(null);
                        }
                    }
                }
                if (this.EnableSelect_Body)
                {
                    var bary = GetSelectedIndices(SelectObjectType.Body, true);
                    if (bary.Length != 0)
                    {
                        bufList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyList, -1, true));
                        mbdTable = CE.AddMirrorBody(pmx, mbTable, bary);
                    }
                }
                if (this.EnableSelect_Joint)
                {
                    var bary = GetSelectedIndices(SelectObjectType.Joint, true);
                    if (bary.Length != 0)
                    {
                        bufList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.JointList, -1, true));

                        // Joints need a body mapping. When no bodies were mirrored in this call,
                        // it is built from pairs that already exist, in the same way as the bone
                        // fallback.
                        if (mbdTable == null)
                        {
                            var miarray = CE.GetMirrorBodyIndex(pmx.BodyList, 0);
                            mbdTable = new Dictionary<PmxBody, PmxBody>();
                            for (int i = 0; i < miarray.Length; i++)
                                if (miarray[i] >= 0)
                                    mbdTable.Add(pmx.BodyList[i], pmx.BodyList[miarray[i]]);
                        }

                        CE.AddMirrorJoint(pmx, mbdTable, bary);
                    }
                }
            }, PmxEditor.PmxObjectIndexManager.ObjectType.Material);

            // When nothing was selected or enabled, no undo entry is made and bone IK kinds are
            // not recomputed.
            if (bufList.Count > 0)
            {
                // Bone IK kinds are refreshed after all lists have changed, before the undo entry
                // is stored.
                m_pmx.UpdateBoneIKKind();
                m_undoManager.SetUndo(bufList.ToArray());
            }
        }

        /// <summary>
        /// ボーンモーフ追加
        /// </summary>
        /// <param name="m"></param>
        public void AddBoneMorph(PmxMorph m)
        {
            // Without an undo manager or a morph, the call returns quietly and the model is not
            // touched.
            if (m_undoManager == null || m == null)
                return;

            // The morph list is recorded for undo before the new morph is added, so undo removes
            // it.
            m_undoManager.SetUndo(LegacyUndoType.MorphList, -1);

            Pmx.MorphList.Add(m);

            UpdateModel();

            // Both the morph and frame-node views are flagged for update after the morph list
            // grows.
            SetUpdateTypeFlag(UpdateType.Morph, true);
            SetUpdateTypeFlag(UpdateType.FrameNode, true);
        }

        public void Dispose()
        {
            // The base object is disposed first, then the context menu. The field is set to null
            // so a second call skips it.
            base.Dispose();

            if (HandleContextMenu != null)
            {
                HandleContextMenu.Dispose();
                HandleContextMenu = null;
            }
        }

        #region VCursor

        /// <summary>
        /// VCursorの有効フラグ
        /// </summary>
        public bool EnableVCursor { get; set; }
        /// <summary>
        /// VCursorの設置する基準点
        /// </summary>
        public Vector3 VCursorOrigin { get; set; }
        /// <summary>
        /// VCursorの設置位置
        /// </summary>
        public Vector3 VCursorLocation { get; private set; }

        /// <summary>
        /// VCursorの設置位置を計算する
        /// </summary>
        /// <param name="draw"></param>
        /// <param name="p"></param>
        /// <param name="org">基準位置</param>
        /// <param name="pos"></param>
        public static void CalcVCursorLocation(PMXDraw draw, Point p, ref Vector3 org, out Vector3 pos)
        {
            // In multi-render mode the camera of the view being edited is used. That view is also
            // made the current camera target as a side effect. Otherwise the single camera is
            // used.
            CameraControler cc = null;
            if (draw.Manager.IsMultiRender)
            {
                draw.MultiCameraTarget = draw.MultiEditTarget;
                cc = draw.CameraPara[draw.MultiEditTarget].CC;
            }
            else
                cc = draw.CC;

            // The cursor is placed where the ray through the screen point meets a plane built from
            // the camera and org. It therefore keeps the depth of the reference point.
            Plane plane = CE.GetImageScreenPlane(cc, org);
            Vector3 spos, sdir;
            CE.GetScreenZRayPosition(draw.Manager.Direct3DDevice, p, out spos, out sdir);
            // If the ray and plane do not meet, the result falls back to the world origin instead
            // of staying undefined.
            if (!CE.GetOnImagScreenPoint(spos, sdir, plane, out pos))
                pos = Vector3.Zero;
        }
        /// <summary>
        /// This instance wrapper copies org into a local, because the static version takes it by
        /// ref.
        /// </summary>
        protected Vector3 CalcVCursorLocation(Point p, Vector3 org)
        {
            Vector3 pos;
            CalcVCursorLocation(this, p, ref org, out pos);
            return pos;
        }

        private void SetVCursorLocation(Point p, bool force = false)
        {
            // The force flag lets callers set the location even while the cursor is disabled.
            if (!force && !this.EnableVCursor) return;

            VCursorLocation = CalcVCursorLocation(p, VCursorOrigin);

            // The event fires after every recompute, even if the location did not change.
            if(VCursorLocationChanged != null)
                VCursorLocationChanged.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// VCursor設置位置が変更された時に発生。
        /// </summary>
        public event EventHandler VCursorLocationChanged;

        #endregion

        #region 拡張編集

        #region ExtensionEdit

        /// <summary>
        /// 拡張モード編集に入れるかどうかのフラグ
        /// </summary>
        public bool EnableExtensionEdit
        {
            // The getter reports the stored flag, so it reads true as soon as the setter stores
            // it, even while Begin or End is still running.
            get { return m_enableExtension; }
            // The setter acts only on a real change, so setting the same value twice does not save
            // or restore state twice.
            private set
            {
                bool check = m_enableExtension != value;
                // The flag is stored before BeginExtensionEdit runs. The mode setup inside it then
                // sees extension editing as on and applies its options.
                m_enableExtension = value;

                if (check)
                {
                    if (m_enableExtension)
                    {
                        this.BeginExtensionEdit();
                    }
                    else
                    {
                        this.EndExtensionEdit();
                    }

                    // The view is redrawn and listeners are told only after the mode has been
                    // entered or left.
                    this.UpdateDraw();

                    if (this.EnableExtensionEditChanged != null)
                        this.EnableExtensionEditChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// The event is private, so only code inside this class can subscribe to it.
        /// </summary>
        private event EventHandler EnableExtensionEditChanged;

        /// <summary>
        /// Slots 0 to 4 hold the vertex, face, bone, body and joint selection flags.
        /// RestorePreSelectEnable reads them back in the same order.
        /// </summary>
        private void StorePreSelectEnable()
        {
            this.m_preSelectEnable[0] = this.EnableSelect_Vertex;
            this.m_preSelectEnable[1] = this.EnableSelect_Face;
            this.m_preSelectEnable[2] = this.EnableSelect_Bone;
            this.m_preSelectEnable[3] = this.EnableSelect_Body;
            this.m_preSelectEnable[4] = this.EnableSelect_Joint;
        }
        private void RestorePreSelectEnable()
        {
            this.EnableSelect_Vertex = this.m_preSelectEnable[0];
            this.EnableSelect_Face = this.m_preSelectEnable[1];
            this.EnableSelect_Bone = this.m_preSelectEnable[2];
            this.EnableSelect_Body = this.m_preSelectEnable[3];
            this.EnableSelect_Joint = this.m_preSelectEnable[4];
        }

        /// <summary>
        /// 拡張モード編集の開始
        /// </summary>
        public void BeginExtensionEdit()
        {
            // The current selection mode is saved for EndExtensionEdit. Point selection is then
            // forced while the mode is active.
            this.m_preMode = SelectMode;
            this.SelectMode = SelectModeType.Point;

            this.EnableSelectObject = false;
            this.HandleObject.Enable = false;

            // Slots 5 to 7 of m_preVisible hold vertex and body display options. Slot 8 holds the
            // handle-edit flag. EndExtensionEdit restores all four.
            this.m_preVisible[5] = this.Option_VertexEf.EnableVertex;
            this.m_preVisible[6] = this.Option_Body.Enable;
            this.m_preVisible[7] = this.Option_Body.EnableSolid;

            this.StorePreSelectEnable();
            // Selection flags are saved before the selection is cleared, so the restore on exit
            // returns the same enabled types.
            this.ClearSelected();

            // モード移動時の変形クリア
            m_preVisible[8] = this.EnableHandleEdit;
            // Handle editing is turned off while extension editing is active. Its earlier state is
            // kept in slot 8.
            EnableHandleEdit = false;

            // Assigning the mode to itself runs ChangeExtensionMode again. No data is cleared,
            // since the mode is unchanged, but the selection and display options for the current
            // mode are now applied.
            this.ExtensionMode = this.ExtensionMode;
        }

        /// <summary>
        /// 拡張モード編集の終了
        /// </summary>
        public void EndExtensionEdit()
        {
            // Edit data for the active mode is cleared first. The saved options are then put back.
            this.ClearExtensionEdit(this.m_extensionMode);

            this.EnableSelectObject = true;
            this.SelectMode = this.m_preMode;

            this.Option_VertexEf.EnableVertex = this.m_preVisible[5];
            this.Option_Body.Enable = this.m_preVisible[6];
            this.Option_Body.EnableSolid = this.m_preVisible[7];

            this.RestorePreSelectEnable();

            EnableHandleEdit = m_preVisible[8];
        }

        /// <summary>
        /// 拡張編集のモード情報
        /// </summary>
        public ExtensionModeType ExtensionMode
        {
            get { return m_extensionMode; }
            set { this.ChangeExtensionMode(value); }
        }

        /// <summary>
        /// 編集モード変更
        /// </summary>
        /// <param name="mode"></param>
        public void ChangeExtensionMode(ExtensionModeType mode)
        {
            // Data for the old mode is cleared only when the mode really changes. Choosing the
            // current mode keeps its work.
            if (m_extensionMode != mode)
                ClearExtensionEdit(m_extensionMode);

            m_extensionMode = mode;

            // The new mode is stored even while extension editing is off. The selection and
            // display options are applied only when it is on, for example on the later
            // BeginExtensionEdit call.
            if (!this.EnableExtensionEdit) return;

            // Every flag starts false, so any type a case does not name is turned off. sface is
            // set by no case, so face selection stays disabled in all of these modes.
            var svert = false;
            var sface = false;
            var sbone = false;
            var sbody = false;
            var sjoint = false;

            var ef = false;
            var bd = false;
            var bdsl = false;

            switch (m_extensionMode)
            {
                case ExtensionModeType.VertexFace:
                    svert = true;
                    ef = true;
                    break;
                case ExtensionModeType.Vertex:
                    svert = true;
                    ef = true;
                    break;
                case ExtensionModeType.Face:
                    svert = true;
                    ef = true;
                    break;

                case ExtensionModeType.BoneSeries:
                    sbone = true;
                    break;
                case ExtensionModeType.Bone:
                    sbone = true;
                    break;
                case ExtensionModeType.BoneRelation:
                    sbone = true;
                    break;
                case ExtensionModeType.BoneType:
                    sbone = true;
                    break;
                
                case ExtensionModeType.BodyJoint:
                    sjoint = true;
                    sbody = true;
                    bd = true;
                    break;
                case ExtensionModeType.Body:
                    sbody = true;
                    bd = true;
                    break;
                case ExtensionModeType.BodyToBone:
                    sbone = true;
                    sbody = true;
                    break;
                case ExtensionModeType.BodyMode:
                    sbody = true;
                    bd = true;
                    break;
                case ExtensionModeType.BodyKind:
                    sbody = true;
                    break;
                case ExtensionModeType.BodyGroup:
                    sbody = true;
                    break;
                
                case ExtensionModeType.Joint:
                    sjoint = true;
                    bdsl = true;
                    break;
                case ExtensionModeType.JointToBody:
                    sbody = true;
                    sjoint = true;

                    // JointToBody clears its own body list, edit index and selection each time it
                    // is chosen, even if it was already active.
                    ClearExtensionEdit(m_extensionMode);
                    break;
            }

            this.EnableSelect_Vertex = svert;
            this.EnableSelect_Face = sface;
            this.EnableSelect_Bone = sbone;
            this.EnableSelect_Body = sbody;
            this.EnableSelect_Joint = sjoint;
            this.Option_VertexEf.EnableVertex = ef;
            this.Option_Body.Enable = bd;
            // Solid body drawing follows body selection. The Joint mode turns it on as well
            // through bdsl.
            this.Option_Body.EnableSolid = sbody || bdsl;

            this.UpdateDraw();

            if (ExtensionModeChanged != null)
                ExtensionModeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 編集モード変更時に発生
        /// </summary>
        public event EventHandler ExtensionModeChanged;

        /// <summary>
        /// 編集対象マテリアルのインデックス
        /// </summary>
        public int ExtensionEdit_MaterialIndex { get; set; }
        /// <summary>
        /// 編集対象のボーン種別値
        /// </summary>
        public int ExtensionEdit_BoneType { get; set; }
        /// <summary>
        /// 編集対象の剛体物理モード値
        /// </summary>
        public int ExtensionEdit_BodyMode { get; set; }
        /// <summary>
        /// 編集対象の剛体種別値
        /// </summary>
        public int ExtensionEdit_BodyKind { get; set; }
        /// <summary>
        /// 編集対象の剛体グループ値
        /// </summary>
        public int ExtensionEdit_BodyGroup { get; set; }
        /// <summary>
        /// 編集対象の剛体サイズ値
        /// </summary>
        public Vector3 ExtensionEdit_BodySize { get; set; }
        /// <summary>
        /// 編集モードで面作成を有効にするかどうかのフラグ
        /// </summary>
        public bool ExtensionEdit_RunCreateFace { get; set; }
        /// <summary>
        /// 編集モードでの選択ボーンインデックス
        /// </summary>
        public int ExtensionEdit_SelectedBone { get; private set; }
        /// <summary>
        /// 編集モードで選択ボーンが変更された時に発生
        /// </summary>
        public event EventHandler ExtensionEdit_SelectBoneChanged;
        /// <summary>
        /// 編集面/頂点が変化した時に発生
        /// </summary>
        public event EventHandler<ExtensionEditEventArgs> ExtensionEdit_EditFaceVertexChanged;
        /// <summary>
        /// 編集モードでボーン直列情報が変化した時に発生
        /// </summary>
        public event EventHandler<ExtensionEditEventArgs> ExtensionEdit_EditBoneSeriesChanged;

        /// <summary>
        /// 拡張編集モードの情報を消去する。
        /// </summary>
        /// <param name="mode"></param>
        private void ClearExtensionEdit(ExtensionModeType mode)
        {
            // Only the modes listed keep per-mode data. Modes not named here just have their
            // selection cleared.
            switch (mode)
            {
                case ExtensionModeType.VertexFace:
                case ExtensionModeType.Face:
                    ExtensionEdit_ClearFaceVertex();
                    break;
                case ExtensionModeType.BoneSeries:
                case ExtensionModeType.BoneRelation:
                    // The bone-series modes are reset through ExtensionEdit_SetBoneSeries with no
                    // arguments.
                    ExtensionEdit_SetBoneSeries();
                    break;
                case ExtensionModeType.BodyJoint:
                    // The three body-related modes reset the shared m_exPara state the same way:
                    // no edit index, and an empty body list.
                    m_exPara.EditIndex = -1;
                    m_exPara.BodyList.Clear();
                    break;
                case ExtensionModeType.BodyToBone:
                    m_exPara.EditIndex = -1;
                    m_exPara.BodyList.Clear();
                    break;
                case ExtensionModeType.JointToBody:
                    m_exPara.EditIndex = -1;
                    m_exPara.BodyList.Clear();
                    break;
            }
            // The selection is cleared for every mode, listed or not, so no selection carries over
            // between modes.
            this.ClearSelected();
        }

        #endregion

        #endregion
    }
}
