using SlimDX;

namespace PEPlugin.Vmd
{
    /// <summary>
    /// Bone pose at one frame: translation T and rotation R. They are fields so that a pose can
    /// be filled through out parameters.
    /// </summary>
    public class PEVmdBonePose
    {
        public Vector3 T;
        public Quaternion R;
    }
}
