using System;
using SlimDX;

namespace PEPlugin.Vme
{
    /// <summary>
    /// Translation, rotation and scale of a bone at one frame of a run.
    /// </summary>
    internal class PEVmeBoneResult : IPEVmeBoneResult
    {
        public PEVmeBoneResult()
        {
            Clear();
        }

        public Vector3 T { get; private set; }
        public Vector3 Translation { get { return T; } }
        public Quaternion R { get; private set; }
        public Quaternion Rotation { get { return R; } }
        public Vector3 S { get; private set; }
        public Vector3 Scale { get { return S; } }

        public void Set(PEVmeBone bone)
        {
            T = bone.BoneState.InnerT.PV;
            R = bone.BoneState.InnerR.PV;
            S = bone.BoneState.InnerS.PV;
        }

        /// <summary>
        /// No translation, no rotation, scale 1.
        /// </summary>
        public void Clear()
        {
            T = Vector3.Zero;
            R = Quaternion.Identity;
            S = new Vector3(1f, 1f, 1f);
        }

        public PEVmeBoneResult Clone()
        {
            return new PEVmeBoneResult() { T = T, R = R, S = S };
        }
    }
}
