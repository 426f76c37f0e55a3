/*
 * Maps a PEPlugin BodyMode to an integer code counting from 1: Static 1, Dynamic 2,
 * DynamicWithBone 3.
 */
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.SDX;


static class BodyModeExtensions
{
    /// <summary>
    /// [拡張メソッド] BodyModeをIndex変換
    /// </summary>
    /// <param name="Mode"></param>
    /// <returns></returns>
    public static int ToInt(this BodyMode Mode)
    {
        switch (Mode)
        {
            case BodyMode.Static: return 1;
            case BodyMode.Dynamic: return 2;
            case BodyMode.DynamicWithBone: return 3;
            // Other values yield 0, not -1 as in the kind maps.
            default: return 0;
        }
    }
}
