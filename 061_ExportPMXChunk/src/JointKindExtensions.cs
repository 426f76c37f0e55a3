/*
 * Maps a PEPlugin JointKind to an integer code 0 to 5 in the order ConeTwist, G6DOF, Hinge, P2P,
 * Slider, Sp6DOF.
 */
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;


static class JointKindExtensions
{
    /// <summary>
    /// [拡張メソッド] JointKindをIndex変換
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static int ToInt(this JointKind Kind)
    {
        switch (Kind)
        {
            case JointKind.ConeTwist: return 0;
            case JointKind.G6DOF: return 1;
            case JointKind.Hinge: return 2;
            case JointKind.P2P: return 3;
            case JointKind.Slider: return 4;
            case JointKind.Sp6DOF: return 5;
            // Any other kind yields -1, outside the 0 to 5 range.
            default: return -1;
        }
    }
}
