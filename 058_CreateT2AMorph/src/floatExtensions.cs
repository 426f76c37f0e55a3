/*
 * Degree and radian conversions as extension methods on float, the type of the angle literals used
 * in CSScriptClass.
 */
using System;

static class floatExtensions
{
    /// <summary>
    /// 度数法から弧度法に変換します
    /// </summary>
    /// <param name="degree">度数法で表された角度</param>
    /// <returns>弧度法に変換した角度</returns>
    public static float Deg2Rad(this float degree)
    {
        return (float)(degree * System.Math.PI / 180);
    }

    /// <summary>
    /// 弧度法から度数法に変換します
    /// </summary>
    /// <param name="radian">弧度法で表された角度</param>
    /// <returns>度数法に変換した角度</returns>
    public static float Rad2Deg(this float radian)
    {
        // Rounds away from zero at the fourth decimal, then rounds to one decimal. For example,
        // 0.5 rad is 28.64789 degrees; the ceiling gives 28.6479 and the result is 28.6.
        if (radian < 0)
            return (float)System.Math.Round(System.Math.Floor(10000 * (radian * 180 / System.Math.PI)) / 10000, 1 );
 
        return (float)System.Math.Round(System.Math.Ceiling(10000 * (radian * 180 / System.Math.PI)) / 10000, 1);
    }
}
