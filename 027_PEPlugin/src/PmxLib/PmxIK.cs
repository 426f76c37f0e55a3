/*
 * Holds a bone's IK settings and moves them through a stream. FromStreamEx reads the target index,
 * loop count, angle and a 4-byte link count, then that many links. Each link is a bone index and a
 * limit flag, followed by the low and high vectors only when the flag is set. ToStreamEx writes
 * the same layout from the current list, so the written count always matches LinkList. None of the
 * Ref fields are stored.
 */
using System.Collections.Generic;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// IK settings: target bone, loop count, angle limit per step (radians) and the link bones,
    /// each optionally limited to an angle range.
    /// </summary>
    public class PmxIK
    {
        /// <summary>
        /// Low and High carry meaning only while IsLimit is true.
        /// </summary>
        public class IKLink : System.ICloneable
        {
            public int Bone;
            public bool IsLimit;
            public Vector3 Low;
            public Vector3 High;
            public PmxBone RefBone;

            /// <summary>
            /// Low and High are left as zero vectors.
            /// </summary>
            public IKLink()
            {
                Bone = -1;
                IsLimit = false;
            }

            public IKLink(IKLink lk)
            {
                FromIKLink(lk);
            }

            /// <summary>
            /// Every field is copied by value except RefBone, which stays shared with lk.
            /// </summary>
            public void FromIKLink(IKLink lk)
            {
                Bone = lk.Bone;
                IsLimit = lk.IsLimit;
                Low = lk.Low;
                High = lk.High;
                RefBone = lk.RefBone;
            }

            public IKLink Clone()
            {
                return new IKLink(this);
            }

            object System.ICloneable.Clone()
            {
                return Clone();
            }

            internal void FromStreamEx(Stream s, PmxElementFormat f)
            {
                Bone = s.ReadElement_Int32(f.BoneSize, true);
                IsLimit = PmxStreamHelper.ReadElement_Bool(s);
                // Limits exist in the stream only after a true flag; otherwise both are zeroed, so
                // no values from a reused link remain.
                if (IsLimit)
                {
                    Low = s.ReadElement_Vector3();
                    High = s.ReadElement_Vector3();
                }
                else
                {
                    Low = Vector3.Zero;
                    High = Vector3.Zero;
                }
            }

            internal void ToStreamEx(Stream s, PmxElementFormat f)
            {
                s.WriteElement_Int32(Bone, f.BoneSize, true);
                PmxStreamHelper.WriteElement_Bool(s, IsLimit);
                // Without a limit, Low and High are not written, so whatever they hold is lost on
                // reload.
                if (IsLimit)
                {
                    s.WriteElement_Vector3(Low);
                    s.WriteElement_Vector3(High);
                }
            }
        }

        public int Target;
        public int LoopCount;
        public float Angle;
        /// <summary>
        /// Initialized here because Clear calls LinkList.Clear() and needs a list to exist.
        /// </summary>
        public List<IKLink> LinkList = new List<IKLink>();
        public PmxBone RefTarget;

        public PmxIK()
        {
            Clear();
        }

        /// <summary>
        /// Clear is not run here, because FromPmxIK sets every field.
        /// </summary>
        public PmxIK(PmxIK ik)
        {
            FromPmxIK(ik);
        }

        void Clear()
        {
            Target = -1;
            LoopCount = 0;
            Angle = 0f;
            LinkList.Clear();
            RefTarget = null;
        }

        /// <summary>
        /// Copies ik with copies of its links.
        /// </summary>
        public void FromPmxIK(PmxIK ik)
        {
            Target = ik.Target;
            LoopCount = ik.LoopCount;
            Angle = ik.Angle;
            RefTarget = ik.RefTarget;
            // Cloned links in a new list, so editing a link of the copy leaves ik untouched,
            // although each link's RefBone is still shared.
            var list = new List<IKLink>(ik.LinkList.Count);
            foreach (var lk in ik.LinkList)
            {
                list.Add(lk.Clone());
            }
            LinkList = list;
        }

        internal void FromStreamEx(Stream s, PmxElementFormat f)
        {
            Target = s.ReadElement_Int32(f.BoneSize, true);
            LoopCount = s.ReadElement_Int32(4, true);
            Angle = s.ReadElement_Float();
            // The count is a signed 4-byte value; a negative one makes the List constructor throw.
            int n = s.ReadElement_Int32(4, true);
            LinkList = new List<IKLink>(n);
            for (int i = 0; i < n; i++)
            {
                var lk = new IKLink();
                lk.FromStreamEx(s, f);
                LinkList.Add(lk);
            }
        }

        internal void ToStreamEx(Stream s, PmxElementFormat f)
        {
            s.WriteElement_Int32(Target, f.BoneSize, true);
            s.WriteElement_Int32(LoopCount, 4, true);
            s.WriteElement_Float(Angle);
            s.WriteElement_Int32(LinkList.Count, 4, true);
            foreach (var lk in LinkList)
            {
                lk.ToStreamEx(s, f);
            }
        }
    }
}
