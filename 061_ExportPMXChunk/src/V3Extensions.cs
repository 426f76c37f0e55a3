using PEPlugin.SDX;

/// <summary>
/// V3に関数を追加する
/// </summary>
static class V3Extensions
{
    /// <summary>
    /// [拡張メソッド] V3をスペース区切りのstringに
    /// </summary>
    /// <param name="Value">V</param>
    /// <param name="Sep">区切り文字</param>
    /// <returns>string</returns>
    public static string V3toString(this V3 Value, string Sep = " ")
    {
        // Each component is formatted with the current culture, so the decimal mark may be a
        // comma; with Sep = "," that could make the output ambiguous.
        return Value.X + Sep + Value.Y + Sep + Value.Z;
    }
}
