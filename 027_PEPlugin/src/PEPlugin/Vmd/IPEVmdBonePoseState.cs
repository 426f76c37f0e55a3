namespace PEPlugin.Vmd
{
    /// <summary>
    /// The keys of one bone, sampled to a pose per frame.
    /// </summary>
    public interface IPEVmdBonePoseState
    {
        void Clear();
        void FromVmd(IPEVmd vmd, int boneIndex);
        void FromPoseArray(PEVmdBonePose[] arr);
        PEVmdBonePose[] ToPoseArray();
        IPEVmdBoneKey[] ToBoneKeyArray(int boneIndex, int startOffset = 0);
        /// <summary>
        /// Last keyed frame, or -1 when there are no keys.
        /// </summary>
        int GetLastFrame();
        PEVmdBonePose GetPose(int frame);
    }
}
