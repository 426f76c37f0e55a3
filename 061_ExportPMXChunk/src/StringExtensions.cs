using System;


/// <summary>
/// stringの拡張メソッド
/// </summary>
static class StringExtensions
{
    /// <summary>
    /// [拡張メソッド] 
    /// 渡された文字列のチェック
    /// </summary>
    /// <param name="Value">チェックするstring</param>
    /// <param name="Len">最大のLength</param>
    /// <returns>正常ならtrue</returns>
    public static bool CheckString(this string Value, int Len = 128)
    {
        // The limit is exclusive: with the default 128, a 127-character string passes and a
        // 128-character one throws. A null Value throws before any length check.
        if (Value.Length >= Len)
        {
            throw new System.FormatException("文字列が長すぎます。");
        }
        return true;
    }
    
    /// <summary>
    /// [拡張メソッド] 
    /// ""で囲んで、なかにある""は削除して返す
    /// </summary>
    /// <param name="Value">string</param>
    /// <returns>削除した文字列</returns>
    public static string EscapeString(this string Value)
    {
        // Inner quotes are dropped rather than escaped, so a"b becomes "ab" and the quoted text
        // never contains a quote of its own.
        return '"' + Value.Replace("\"", "") + '"';
    }

    /// <summary>
    /// [拡張メソッド] 
    /// 改行文字を'|'に
    /// </summary>
    /// <param name="Value">string</param>
    /// <returns>改行文字を置き換えた文字列</returns>
    public static string ReplaceNewLine(this string Value)
    {
        // Only the exact Environment.NewLine sequence is replaced, so on Windows a lone \n or \r
        // stays in the text.
        return Value.Replace(System.Environment.NewLine, "|");
    }

    /// <summary>
    /// [拡張メソッド] 
    /// stringを左から指定した長さにする
    /// </summary>
    /// <param name="Value">string</param>
    /// <param name="Len">長さ</param>
    /// <returns>整形した文字列</returns>
    public static string Left(this string Value, int Len)
    {
        // A negative length throws even when Value is null; after that check, null yields an empty
        // string.
        if (Len < 0)
        {
            throw new System.ArgumentException("長さは0以上です。");
        }
        if (Value == null)
        {
            return "";
        }
        if (Value.Length <= Len)
        {
            return Value;
        }
        else
        {
            return Value.Substring(0, Len);
        }
    }
}
