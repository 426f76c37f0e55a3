/*
 * Validates integers, throwing FormatException on bad values and returning true otherwise;
 * CheckToonIndex also returns false for -1.
 */
using System;
/// <summary>
/// int32の拡張メソッドを格納したクラス
/// </summary>
static class Int32Extensions
{
    /// <summary>
    /// [拡張メソッド] LoopCountをチェックをして、あれば例外を投げる
    /// </summary>
    /// <param name="Value"></param>
    /// <returns>正常終了したら「true」</returns>
    public static bool CheckLoopCount(this int Value)
    {
        // Zero and negatives throw, so the smallest accepted count is 1.
        if (Value > 0)
        {
            return true;
        }
        else
        {
            throw new System.FormatException("LoopCountは0よりも大きい値を指定してください。");
        }
    }

    /// <summary>
    /// [拡張メソッド] Boolのチェックをして、あれば例外を投げる
    /// </summary>
    /// <param name="Value"></param>
    /// <returns>正常終了したら「true」</returns>
    public static bool CheckBool(this int Value)
    {
        // Any other integer, such as 2, throws.
        if( Value == 0 || Value == 1 ){
            return true;
        }
        else
        {
            throw new System.FormatException("値は0か1です。");
        }
    }

    /// <summary>
    /// [拡張メソッド] ToonIndexのチェック
    /// </summary>
    /// <param name="Value">int</param>
    /// <returns></returns>
    public static bool CheckToonIndex(this int Value)
    {
        // 0 to 9 matches the range ToonIndex returns for toon01.bmp to toon10.bmp.
        if (Value >=0 && Value < 10)
        {
            return true;
        }
        else if (Value == -1)
        {
            // -1, the no-shared-toon marker, is accepted but reported as false.
            return false;
        }
        else
        {
            throw new System.FormatException("値は0～9です。");
        }
    }
}
