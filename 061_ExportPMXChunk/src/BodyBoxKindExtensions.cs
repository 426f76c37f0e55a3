/*
 * Maps each PEPlugin BodyBoxKind value to a fixed integer code: Sphere 0, Box 1, Capsule 2.
 */
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.SDX;


static class BodyBoxKindExtensions
{
    /// <summary>
    /// [拡張メソッド] BodyBoxKindをIndex変換
    /// </summary>
    /// <param name="Kind"></param>
    /// <returns></returns>
    public static int ToInt(this BodyBoxKind Kind)
    {
        switch (Kind)
        {
            case BodyBoxKind.Sphere: return 0;
            case BodyBoxKind.Box: return 1;
            case BodyBoxKind.Capsule: return 2;
            // Unmapped kinds yield -1, which no listed case returns.
            default: return -1;
        }
    }
}
