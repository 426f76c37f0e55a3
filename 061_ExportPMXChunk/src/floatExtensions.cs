using System;


/// <summary>
/// floatの拡張メソッドがあるクラス
/// </summary>
static class floatExtensions
{
    /// <summary>
    /// [拡張メソッド] Angleのチェック
    /// </summary>
    /// <param name="Value"></param>
    /// <returns></returns>
    public static bool CheckAngle(this float Value)
    {
        // Zero and negative angles throw, and NaN fails the comparison and throws as well.
        if (Value > 0)
        {
            return true;
        }
        else
        {
            throw new System.FormatException("Angleの値は0よりも大きい値を指定してください。");
        }
    }
}
