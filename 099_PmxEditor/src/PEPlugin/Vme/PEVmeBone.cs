using System;
using SlimDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace PEPlugin.Vme
{
    /// <summary>
    /// A bone of the motion events. Translation, rotation and scale go to the skeleton. Its
    /// position is the initial position moved by the translation, or, for a bone tied to the
    /// skeleton (IsTransformed), the bone's place in the transformed skeleton; setting a position
    /// moves the translation by the difference, setting a direction sets the rotation.
    /// </summary>
    internal class PEVmeBone : PEVmeEventElement, IPEVmeBone
    {
        private Action m_updateTransform;
        private PmxEditor.TransformBoneData m_transform;
        private bool m_needTransform;

        public PEVmeBone(IPEVmeObject vme)
            : base(vme)
        {
            BoneState = new PEVmeBoneState(vme, Vector3.Zero);
            T = new PEVmeVectorValueEventOperator(this, s => ((PEVmeBoneState)s).InnerT);
            R = new PEVmeQuaternionValueEventOperator(this, s => ((PEVmeBoneState)s).InnerR);
            S = new PEVmeScalingEventOperator(this, s => ((PEVmeBoneState)s).InnerS);
            P = new PEVmePositionEventOperator(this, ApplyPosition, s => CurrentPosition((PEVmeBoneState)s));
            D = new PEVmeDirectionEventOperator(this, ApplyDirection);
        }

        /// <summary>
        /// One flag per bone of the model: whether the bone is tied to the skeleton transform.
        /// Every bone of a model is.
        /// </summary>
        public static bool[] GetNeedTransformFlags(IPEPmd pmd)
        {
            var flags = new bool[pmd.Bone.Count];
            for (int i = 0; i < flags.Length; i++) flags[i] = true;
            return flags;
        }

        public static bool[] GetNeedTransformFlags(IPXPmx pmx)
        {
            var flags = new bool[pmx.Bone.Count];
            for (int i = 0; i < flags.Length; i++) flags[i] = true;
            return flags;
        }

        /// <summary>
        /// Ties the bone to its skeleton data; update brings the whole skeleton up to date.
        /// </summary>
        public void SetTransform(bool needTransform, Action update, PmxEditor.TransformBoneData data)
        {
            m_needTransform = needTransform;
            m_updateTransform = update;
            m_transform = data;
        }

        public PEVmeBoneState BoneState { get; private set; }
        public override PEVmeEventState EventState { get { return BoneState; } }

        public bool IsTransformed
        {
            get { return m_needTransform && m_transform != null; }
        }

        public Vector3 InitialPosition
        {
            get { return BoneState.InnerP.InitialPosition; }
            set
            {
                BoneState.InnerP.InitialPosition = value;
                BoneState.InnerP.Clear();
            }
        }

        private Vector3 CurrentPosition(PEVmeBoneState bs)
        {
            if (IsTransformed)
            {
                return Vector3.TransformCoordinate(m_transform.Bone.Position, m_transform.BoneMatrix);
            }
            return bs.InnerP.InitialPosition + bs.InnerT.PV;
        }

        private void ApplyPosition(IPEVmeEventState s, Vector3 pos, OpType op)
        {
            var bs = (PEVmeBoneState)s;
            var cur = CurrentPosition(bs);
            var target = PEVmeVectorValue.Op(cur, pos, op);
            bs.InnerT.PV = bs.InnerT.PV + (target - cur);
            bs.InnerP.PV = target;
            if (IsTransformed && m_updateTransform != null)
            {
                m_updateTransform();
            }
        }

        private void ApplyDirection(IPEVmeEventState s, Quaternion q, OpType op)
        {
            var bs = (PEVmeBoneState)s;
            bs.InnerD.Set(q, op);
            bs.InnerR.PV = bs.InnerD.PV;
            if (IsTransformed && m_updateTransform != null)
            {
                m_updateTransform();
            }
        }

        public override void NextFrame()
        {
            base.NextFrame();
            BoneState.InnerP.PV = CurrentPosition(BoneState);
        }

        public IPEVmeBoneState ToBoneState(IPEVmeEventState state) { return (IPEVmeBoneState)state; }
        public IPEVmeBoneState ToBS(IPEVmeEventState state) { return (IPEVmeBoneState)state; }
        public IPEVmeBoneState BS { get { return BoneState; } }

        public IPEVmeVectorValueEventOperator T { get; private set; }
        public IPEVmeVectorValueEventOperator Translate { get { return T; } }
        public IPEVmeQuaternionValueEventOperator R { get; private set; }
        public IPEVmeQuaternionValueEventOperator Rotate { get { return R; } }
        public IPEVmePositionEventOperator P { get; private set; }
        public IPEVmePositionEventOperator Position { get { return P; } }
        public IPEVmeDirectionEventOperator D { get; private set; }
        public IPEVmeDirectionEventOperator Direction { get { return D; } }
        public IPEVmeScalingEventOperator S { get; private set; }
        public IPEVmeScalingEventOperator Scale { get { return S; } }
    }
}
