/*
 * Keyframe containers for bone, morph and IK-visibility tracks and the interpolation used to
 * evaluate them at any frame. VmdKeyList keeps keys in a list, records for each key the frame of
 * the key before it, and finds a frame by binary search over FrameIndex. The bone and morph lists
 * interpolate between the surrounding keys with the later key's curve, while the IK list holds the
 * earlier key's state. VmdCustomIpl converts the 0–127 control points of a VMD curve to a 0–1
 * Bezier, or to linear when both points lie on the diagonal.
 */
using PmxLib;
using SlimDX;
using System;
using System.Collections.Generic;

namespace PmxEditor
{
    class VmdFrameKey : VmdFrameBase
    {
        /// <summary>
        /// -1 marks a key with no key before it in its list.
        /// </summary>
        public int PreFrameIndex = -1;
    }

    abstract class VmdKeyList<T> where T : VmdFrameKey, new()
    {
        protected List<T> m_keyList;

        public T this[int ix]
        {
            get { return this.Get(ix); }
        }

        public VmdKeyList()
        {
            this.m_keyList = new List<T>();
        }

        public int Count
        {
            get
            {
                return this.m_keyList.Count;
            }
        }

        public virtual T Get(int ix)
        {
            return this.m_keyList[ix];
        }

        public virtual void Add(T key)
        {
            // Add assumes keys arrive in ascending frame order, since PreFrameIndex is taken from
            // whichever key precedes it in the list; otherwise call Normalize afterwards.
            this.m_keyList.Add(key);
            int ix = this.m_keyList.Count - 1;
            this.SetPreFrameIndex(ix);
        }

        public virtual void Insert(int ix, T key)
        {
            // The inserted key and the key now following it get their PreFrameIndex refreshed.
            this.m_keyList.Insert(ix, key);
            this.SetPreFrameIndex(ix);
            if (ix + 1 < this.m_keyList.Count)
                this.SetPreFrameIndex(ix + 1);
        }

        protected void SetPreFrameIndex(int ix)
        {
            // Reads the neighbour's FrameIndex, so it is only meaningful once the list is in frame
            // order.
            int preIx = ix - 1;
            if (preIx >= 0)
                this.m_keyList[ix].PreFrameIndex = this.m_keyList[preIx].FrameIndex;
            else
                this.m_keyList[ix].PreFrameIndex = -1;
        }

        public virtual void RemoveAt(int ix)
        {
            this.m_keyList.RemoveAt(ix);
            // The key that moved into slot ix now follows a different key and needs its
            // PreFrameIndex refreshed; nothing is done when the last key was removed.
            if (this.m_keyList.Count > 0 && this.m_keyList.Count > ix)
                this.SetPreFrameIndex(ix);
        }

        public void Normalize()
        {
            // Sorts by frame, then rebuilds every PreFrameIndex in one pass, so the list becomes
            // ready for FindFrameIndex.
            this.m_keyList.Sort(VmdFrameBase.Compare);
            for (int i = 0; i < this.m_keyList.Count; i++)
                this.SetPreFrameIndex(i);
        }

        public int FindFrameIndex(int frameIndex)
        {
            // A throwaway key carries the frame to search for; the list must be sorted, and with
            // duplicate frames any matching index may be returned.
            T key = new T();
            key.FrameIndex = frameIndex;
            // A hit returns the key's index; a miss returns the bitwise complement of the index of
            // the first key with a larger frame.
            return this.m_keyList.BinarySearch(key, new Find());
        }

        class Find : IComparer<T>
        {
            public int Compare(T x, T y)
            {
                // Subtraction orders keys by ascending frame number.
                return x.FrameIndex - y.FrameIndex;
            }
        }
    }

    class VmdCustomIpl : XYBezier
    {
        private LinearInterpolation m_linear;

        public bool IsLinear { get; private set; }

        public VmdCustomIpl()
        {
            this.IsLinear = true;
            this.m_linear = new LinearInterpolation();
        }

        public void FromIplData(VmdIplData ipl)
        {
            // Control points on the diagonal make the curve a straight line, so the cheaper linear
            // evaluator is used instead of the Bezier.
            if (ipl.P1.X == ipl.P1.Y && ipl.P2.X == ipl.P2.Y)
            {
                this.IsLinear = true;
                this.m_linear = new LinearInterpolation();
            }
            else
            {
                this.IsLinear = false;
                this.m_linear = null;
                // VMD control points range 0–127 and are scaled to 0–1; for example 64 becomes
                // about 0.504.
                double d = 1.0 / 127.0;
                this.SetPoint(
                    (double)ipl.P1.X * d,
                    (double)ipl.P1.Y * d,
                    (double)ipl.P2.X * d,
                    (double)ipl.P2.Y * d);
            }
        }

        public VmdIplData ToIplData()
        {
            var ipl = new VmdIplData();
            // Linear curves return a default VmdIplData without writing any control points.
            if (this.IsLinear == false)
            {
                double d = 127.0;
                // The cast truncates rather than rounds when scaling back to 0–127.
                ipl.P1.X = (int)(this.X1 * d);
                ipl.P1.Y = (int)(this.Y1 * d);
                ipl.P2.X = (int)(this.X2 * d);
                ipl.P2.Y = (int)(this.Y2 * d);
            }
            return ipl;
        }

        public float GetCf(float iplCf)
        {
            // Uses the linear evaluator only while one exists, otherwise evaluates the Bezier set
            // in FromIplData.
            if (this.IsLinear && this.m_linear != null)
                return (float)this.m_linear.Get(iplCf);
            else
                return (float)(this.GetY((double)iplCf));
        }

        public static float GetIplValue(float v1, float v2, float cf)
        {
            // Plain lerp: v1 10, v2 20 and cf 0.25 give 12.5.
            return (v2 - v1) * cf + v1;
        }

        public static Vector3 GetIplValue(Vector3 v1, Vector3 v2, float cf)
        {
            return (v2 - v1) * cf + v1;
        }

        public static Quaternion GetIplValue(Quaternion q1, Quaternion q2, float cf)
        {
            // Rotations blend along the sphere with Slerp rather than component-wise.
            return Quaternion.Slerp(q1, q2, cf);
        }

        public static float GetIplCf_Frame(int frameIndex, int st, int ed)
        {
            // Fraction of the way through a segment: frame 15 between keys at 10 and 20 gives 0.5.
            return (float)(frameIndex - st) / (float)(ed - st);
        }
    }

    class VmdBoneKey : VmdFrameKey
    {
        public Vector3 Position;
        public Quaternion Rotate;
        public VmdCustomIpl IplX;
        public VmdCustomIpl IplY;
        public VmdCustomIpl IplZ;
        public VmdCustomIpl IplR;

        public VmdBoneKey()
        {
            this.Position = Vector3.Zero;
            this.Rotate = Quaternion.Identity;
            this.IplX = new VmdCustomIpl();
            this.IplY = new VmdCustomIpl();
            this.IplZ = new VmdCustomIpl();
            this.IplR = new VmdCustomIpl();
        }

        public static VmdBoneKey FromVmdMotion(VmdMotion motion)
        {
            var key = new VmdBoneKey
            {
                Position = motion.Position,
                Rotate = motion.Rotate,
                FrameIndex = motion.FrameIndex
            };
            // Each translation axis and the rotation keep their own curve, so the axes can ease
            // differently.
            key.IplX.FromIplData(motion.IPL.MoveX);
            key.IplY.FromIplData(motion.IPL.MoveY);
            key.IplZ.FromIplData(motion.IPL.MoveZ);
            key.IplR.FromIplData(motion.IPL.Rotate);
            return key;
        }

        public static VmdMotion ToVmdMotion(VmdBoneKey key)
        {
            var motion = new VmdMotion
            {
                Position = key.Position,
                Rotate = key.Rotate,
            };
            motion.FrameIndex = key.FrameIndex;
            motion.IPL.MoveX = key.IplX.ToIplData();
            motion.IPL.MoveY = key.IplY.ToIplData();
            motion.IPL.MoveZ = key.IplZ.ToIplData();
            motion.IPL.Rotate = key.IplR.ToIplData();
            return motion;
        }
    }

    class VmdBoneKeyList : VmdKeyList<VmdBoneKey>
    {
        /// <summary>
        /// Carries the result of GetPose; channels not requested keep the zero and identity
        /// defaults.
        /// </summary>
        struct Pose
        {
            public Vector3 Translate;
            public Quaternion Rotate;
            public Pose(Vector3 pos,Quaternion q) {
                this.Translate = pos;
                this.Rotate = q;
            }
        }
        public override VmdBoneKey Get(int ix)
        {
            return base.Get(ix);
        }

        public Vector3 GetTranslate(int frameIndex)
        {
            var pose = this.GetPose(frameIndex, true, false);
            return pose.Translate;
        }

        public Quaternion GetRotate(int frameIndex)
        {
            var pose = this.GetPose(frameIndex, false, true);
            return pose.Rotate;
        }

        public void GetPose(int frameIndex,out Vector3 trans,out Quaternion rot)
        {
            var pose = this.GetPose(frameIndex, true, true);
            trans = pose.Translate;
            rot = pose.Rotate;
        }

        /// <summary>
        /// posFlag and qFlag pick which channels to evaluate, so the single-channel wrappers skip
        /// the unneeded interpolation; an empty list returns zero translation and identity
        /// rotation.
        /// </summary>
        private Pose GetPose(int frameIndex,bool posFlag,bool qFlag)
        {
            var pose = new Pose(Vector3.Zero,Quaternion.Identity);
            int iMax = this.m_keyList.Count;
            if (iMax <= 0) return pose;
            int find = FindFrameIndex(frameIndex);
            if (find >= 0)
            {
                if (posFlag) pose.Translate = this.m_keyList[find].Position;
                if (qFlag) pose.Rotate = this.m_keyList[find].Rotate;
            }
            else
            {
                // ix is the index of the first key after frameIndex.
                int ix = ~find; //最後に検索された要素インデックス
                // Past the last key the pose holds at the last key's values.
                if (ix >= iMax)
                {
                    if (posFlag) pose.Translate = this.m_keyList[iMax - 1].Position;
                    if (qFlag) pose.Rotate = this.m_keyList[iMax - 1].Rotate;
                }
                else if (ix <= 0)
                {
                    // Before the first key the pose holds at the first key's values.
                    if (posFlag) pose.Translate = this.m_keyList[0].Position;
                    if (qFlag) pose.Rotate = this.m_keyList[0].Rotate;
                }
                else
                {
                    // A key without a recorded predecessor is used as is, with no blending.
                    if (this.m_keyList[ix].PreFrameIndex < 0)
                    {
                        if (posFlag) pose.Translate = this.m_keyList[ix].Position;
                        if (qFlag) pose.Rotate = this.m_keyList[ix].Rotate;
                    }
                    else
                    {
                        // The segment uses the later key's curves; keys at 0 and 10 queried at
                        // frame 5 give a fraction of 0.5, which each curve of key2 reshapes before
                        // the lerp or Slerp.
                        VmdBoneKey key1 = this.m_keyList[ix - 1];
                        VmdBoneKey key2 = this.m_keyList[ix];
                        float iplIndex = VmdCustomIpl.GetIplCf_Frame(frameIndex, key1.FrameIndex, key2.FrameIndex);
                        if (posFlag)
                        {
                            pose.Translate.X = VmdCustomIpl.GetIplValue(key1.Position.X, key2.Position.X, key2.IplX.GetCf(iplIndex));
                            pose.Translate.Y = VmdCustomIpl.GetIplValue(key1.Position.Y, key2.Position.Y, key2.IplY.GetCf(iplIndex));
                            pose.Translate.Z = VmdCustomIpl.GetIplValue(key1.Position.Z, key2.Position.Z, key2.IplZ.GetCf(iplIndex));
                        }
                        if (qFlag)
                            pose.Rotate = VmdCustomIpl.GetIplValue(key1.Rotate, key2.Rotate, key2.IplR.GetCf(iplIndex));
                    }
                }
            }
            return pose;
        }
    }

    class VmdMorphKey : VmdFrameKey
    {
        public float Value;
        public VmdCustomIpl IplV;

        public VmdMorphKey()
        {
            this.Value = 0;
            this.IplV = new VmdCustomIpl();
        }
        public static VmdMorphKey FromVmdMorph(VmdMorph morph)
        {
            // VMD morph records carry no curve here, so each key gets a fresh curve, which starts
            // out linear.
            return new VmdMorphKey
            {
                Value = morph.Value,
                FrameIndex = morph.FrameIndex,
                IplV = new VmdCustomIpl(),
            };
        }

        public static VmdMorph ToVmdMorph(VmdMorphKey key)
        {
            // Only the value and frame are written out; IplV is not stored in the VmdMorph.
            var morph = new VmdMorph
            {
                Value = key.Value,
            };
            morph.FrameIndex = key.FrameIndex;
            return morph;
        }
    }

    class VmdMorphKeyList : VmdKeyList<VmdMorphKey>
    {
        public override VmdMorphKey Get(int ix)
        {
            return base.Get(ix);
        }

        public float GetMorphValue(int frameIndex)
        {
            // An empty list yields 0.
            float value = 0;
            int iMax = this.m_keyList.Count;
            if (iMax <= 0) return value;
            int find = FindFrameIndex(frameIndex);
            if (find >= 0)
            {
                value = this.m_keyList[find].Value;
            }
            else
            {
                int ix = ~find; //最後に検索された要素インデックス
                if (ix >= iMax)
                {
                    // Past the last key the value holds at the last key's value.
                    value = this.m_keyList[iMax - 1].Value;
                }
                else if (this.m_keyList[ix].PreFrameIndex == -1 || ix <= 0)
                {
                    // This branch also covers frames before the first key, where ix is 0,
                    // returning the first key's value.
                    value = this.m_keyList[ix].Value;
                }
                else
                {
                    VmdMorphKey key1 = this.m_keyList[ix - 1];
                    VmdMorphKey key2 = this.m_keyList[ix];
                    float iplIndex = VmdCustomIpl.GetIplCf_Frame(frameIndex, key1.FrameIndex, key2.FrameIndex);
                    // Blends with the later key's curve; values 0 and 1 at frames 0 and 10 give
                    // the curve value at fraction 0.5 for frame 5.
                    value = VmdCustomIpl.GetIplValue(key1.Value, key2.Value, key2.IplV.GetCf(iplIndex));
                }
            }
            return value;
        }
    }

    class VmdVisibleIKKeyList : VmdKeyList<VmdVisibleIKKey>
    {
        public override VmdVisibleIKKey Get(int ix)
        {
            return base.Get(ix);
        }
        /// <summary>
        /// Step evaluation: returns a key itself rather than a blend, and null when the list is
        /// empty.
        /// </summary>
        public VmdVisibleIKKey GetState(int frameIndex)
        {
            VmdVisibleIKKey state = null;
            int iMax = this.m_keyList.Count;
            if (iMax <= 0) return state;
            int find = FindFrameIndex(frameIndex);
            if (find >= 0)
            {
                state = this.m_keyList[find];
            }
            else
            {
                int ix = ~find; //最後に検索された要素インデックス
                if (ix >= iMax)
                {
                    // Past the last key the last state stays in force.
                    state = this.m_keyList[iMax - 1];
                }
                else if (this.m_keyList[ix].PreFrameIndex == -1 || ix <= 0)
                {
                    state = this.m_keyList[ix];
                }
                else
                {
                    // Between keys the earlier key's state holds until the next key's frame is
                    // reached.
                    state = this.m_keyList[ix - 1];
                }
            }
            return state;
        }
    }

    class VmdMotionFrameBase
    {
        /// <summary>
        /// 基準FPSの1秒のフレーム数
        /// </summary>
        protected int m_baseFrameCount = 30;
        /// <summary>
        /// Playback rate, distinct from the base frame count above; nothing here converts between
        /// them.
        /// </summary>
        protected int m_fps = 60;
        public int FPS { get { return m_fps; } set { m_fps = value; } }

        /// <summary>
        /// Read-only here, set only by derived types; MotionFix.CreateFrameMotion records frames 0
        /// through this value.
        /// </summary>
        protected int m_lastFrame;
        public int LastFrame { get { return m_lastFrame; } }

        protected Vmd m_vmd;
        public Vmd Vmd { get { return m_vmd; } }
        public virtual void SetVmd(Vmd vmd)
        {
            this.m_vmd = vmd;
        }

        /// <summary>
        /// Also set only by derived types; exposed read-only through ExistMotions.
        /// </summary>
        protected bool m_existMotions;
        public bool ExistMotions { get { return m_existMotions; } }
    }
}
