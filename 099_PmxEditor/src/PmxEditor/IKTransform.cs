using System;
using System.Collections.Generic;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// IK solver of one IK bone (cyclic coordinate descent over its links, as the bone's PMX IK
    /// data says: target bone, loop count, limit angle per step, links with optional angle limits).
    /// The solution is written to each link's IKRotation, which UpdateLocalMatrix applies after the
    /// link's own rotation.
    /// </summary>
    internal class IKTransform
    {
        private TransformBoneData[] m_bones;
        private int m_index;

        /// <summary>
        /// When false, Transform does nothing.
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// True when every link is driven by a physics body; TransformBoneData then skips the IK
        /// while physics runs.
        /// </summary>
        public bool IsPhysicsAllLink { get; set; }

        /// <summary>
        /// bones is the whole bone array of the model and index the IK bone in it. The link bones
        /// are marked as IK links here.
        /// </summary>
        public IKTransform(TransformBoneData[] bones, int index)
        {
            m_bones = bones;
            m_index = index;
            Enable = true;
            IsPhysicsAllLink = false;

            PmxIK ik = bones[index].Bone.IK;
            if (ik != null)
            {
                foreach (var link in ik.LinkList)
                {
                    if (bones.InRange(link.Bone)) bones[link.Bone].IsIKLink = true;
                }
            }
        }

        public void ClearRef()
        {
            m_bones = null;
        }

        /// <summary>
        /// Turns the links so that the target bone moves onto the IK bone. The IK bone, the target
        /// and the links must already hold this frame's LocalMatrix.
        /// </summary>
        public void Transform()
        {
            if (!Enable || m_bones == null) return;
            TransformBoneData me = m_bones[m_index];
            PmxIK ik = me.Bone.IK;
            if (ik == null || !m_bones.InRange(ik.Target)) return;
            TransformBoneData target = m_bones[ik.Target];

            // The target and its ancestors, child first; after a link turns, the bones from that
            // link down to the target are rebuilt in parent-first order.
            var chain = new List<TransformBoneData>();
            for (var b = target; b != null; b = b.Parent) chain.Add(b);

            Vector3 goal = me.GetTransformedBonePosition();
            for (int loop = 0; loop < ik.LoopCount; loop++)
            {
                for (int k = 0; k < ik.LinkList.Count; k++)
                {
                    PmxIK.IKLink lk = ik.LinkList[k];
                    if (!m_bones.InRange(lk.Bone)) continue;
                    TransformBoneData link = m_bones[lk.Bone];
                    if (link == target) continue;

                    // Target and goal seen from the link, in the link's own frame.
                    Matrix inv = Matrix.Invert(link.LocalMatrix);
                    Vector3 t = Vector3.TransformCoordinate(target.GetTransformedBonePosition(), inv);
                    Vector3 g = Vector3.TransformCoordinate(goal, inv);
                    if (t == Vector3.Zero || g == Vector3.Zero) continue;
                    t.Normalize();
                    g.Normalize();

                    // atan2 of sine and cosine keeps small angles exact, where acos of a dot
                    // near 1 loses them to float rounding.
                    Vector3 axis = Vector3.Cross(t, g);
                    float angle = (float)Math.Atan2(axis.Length(), Vector3.Dot(t, g));
                    if (angle < 1e-6f || axis == Vector3.Zero) continue;
                    if (angle > ik.Angle) angle = ik.Angle;
                    axis.Normalize();

                    // The turn happens in the link's frame, before its rotation r: the new total
                    // rotation is delta * r * IK, so the new IK rotation is r^-1 * delta * r * IK.
                    Quaternion delta = Quaternion.RotationAxis(axis, angle);
                    Quaternion r = link.LocalRotationForIKLink;
                    Quaternion total = delta * r * link.IKRotation;
                    total.Normalize();

                    if (lk.IsLimit)
                    {
                        // The limits are Euler angles of the total rotation, in the order of
                        // RotationYawPitchRoll (Z, then X, then Y).
                        Matrix m = Matrix.RotationQuaternion(total);
                        Vector3 e = CMath.MatrixToEuler_ZXY0(ref m);
                        e.X = Math.Max(lk.Low.X, Math.Min(lk.High.X, e.X));
                        e.Y = Math.Max(lk.Low.Y, Math.Min(lk.High.Y, e.Y));
                        e.Z = Math.Max(lk.Low.Z, Math.Min(lk.High.Z, e.Z));
                        total = Quaternion.RotationYawPitchRoll(e.Y, e.X, e.Z);
                    }

                    link.IKRotation = Quaternion.Invert(r) * total;
                    link.IKRotation.Normalize();

                    int pos = chain.IndexOf(link);
                    if (pos < 0)
                    {
                        link.UpdateLocalMatrix_IKLink();
                        continue;
                    }
                    for (int i = pos; i >= 0; i--)
                    {
                        if (chain[i].IsIKLink) chain[i].UpdateLocalMatrix_IKLink();
                        else chain[i].UpdateLocalMatrix(false);
                    }
                }

                if (Vector3.DistanceSquared(target.GetTransformedBonePosition(), goal) < 1e-10f) break;
            }
        }
    }
}
