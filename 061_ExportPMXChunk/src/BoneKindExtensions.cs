/*
 * Converts a PEPlugin BoneKind into an integer code from 0 to 9, following the order of the case
 * list below.
 */
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;


static class BoneKindExtensions
{
    /// <summary>
    /// [拡張メソッド] BoneKindをIndex変換
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static int ToInt(this BoneKind Kind)
    {
        switch (Kind)
        {
            case BoneKind.Rotate: return 0;
            case BoneKind.RotateMove: return 1;
            case BoneKind.IK: return 2;
            // Unknown still gets its own code, 3, rather than the fallback.
            case BoneKind.Unknown: return 3;
            case BoneKind.IKChild: return 4;
            case BoneKind.RotateChild: return 5;
            case BoneKind.IKTarget: return 6;
            case BoneKind.Invisible: return 7;
            case BoneKind.Twist: return 8;
            case BoneKind.RotateRatio: return 9;
            // Values outside the ten listed kinds yield -1.
            default: return -1;
        }
    }
}
