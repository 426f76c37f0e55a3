/*
 * Turns a PMX material's Toon file name into a shared-toon index by exact string match: toon01.bmp
 * gives 0, toon10.bmp gives 9.
 */
using PEPlugin.Pmx;

/// <summary>
/// Pmx用のMaterialの拡張メソッドを格納したクラス
/// </summary>
static class IPXMaterialExtensions
{
    /// <summary>
    /// [拡張メソッド] Pmx用のMatetialをToonIndexに変換
    /// </summary>
    /// <param name="Material"></param>
    /// <returns></returns>
    public static int ToonIndex(this IPXMaterial Material)
    {
        int ret = -1;
        // Matching is exact and case-sensitive, so a path or other casing falls to -1.
        switch (Material.Toon)
        {
            case "toon01.bmp": ret = 0; break;
            case "toon02.bmp": ret = 1; break;
            case "toon03.bmp": ret = 2; break;
            case "toon04.bmp": ret = 3; break;
            case "toon05.bmp": ret = 4; break;
            case "toon06.bmp": ret = 5; break;
            case "toon07.bmp": ret = 6; break;
            case "toon08.bmp": ret = 7; break;
            case "toon09.bmp": ret = 8; break;
            case "toon10.bmp": ret = 9; break;

            // -1 is the value CheckToonIndex answers with false rather than an exception.
            default: ret = -1; break;
        }
        return ret;
    }
}
