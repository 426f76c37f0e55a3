using PEPlugin.SDX;

/// <summary>
/// V4に関数を追加する
/// </summary>
static class V4Extensions
{
    /// <summary>
    /// [拡張メソッド] V4をスペース区切りのstringに
    /// </summary>
    /// <param name="Value">V</param>
    /// <returns>string</returns>
    public static string V4toString(this V4 Value)
    {
        // Order is R G B A, always space-separated, and culture-dependent like V3toString.
        return Value.R + " " + Value.G + " " + Value.B + " " + Value.A;
    }
}
