namespace PmxLib
{
    /// <summary>
    /// The IK settings held by a bone (PmxBone.IK).
    /// </summary>
    public class PmxBoneIK : PmxIK
    {
        public PmxBoneIK()
        {
        }

        internal PmxBoneIK(PmxIK ik)
            : base(ik)
        {
        }
    }
}
