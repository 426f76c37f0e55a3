using System;
using PEPlugin.SDX;

static class V3Extensions
{
    /// <summary>
    /// 3Dベクトルを右座標系に切り替えます
    /// </summary>
    /// <param name="Value">左座標系のベクトル</param>
    /// <returns>右座標系に変換したベクトル</returns>
    public static V3 Right(this V3 Value)
    {
        // Only Z is negated, so applying this twice returns the original vector.
        return new V3(Value.X, Value.Y, -Value.Z);
    }

    /// <summary>
    /// 3Dベクトルを左座標系に切り替えます
    /// </summary>
    /// <param name="Value">右座標系のベクトル</param>
    /// <returns>左座標系に変換したベクトル</returns>
    public static V3 Left(this V3 Value)
    {
        // Same mapping as Right; negating Z is its own inverse, so one formula serves both
        // directions.
        return new V3(Value.X, Value.Y, -Value.Z);
    }

    /// <summary>
    /// 3Dベクトルを右座標系に切り替えます
    /// </summary>
    /// <param name="value">左座標系のベクトル</param>
    /// <returns>右座標系に切り替えた3Dベクトル</returns>
    public static V3 LRV3toRRV3(this V3 value)
    {
        // Axis permutation with sign flips; RRV3toLRV3 undoes it, e.g. (1,2,3) becomes (-2,-3,1)
        // and maps back to (1,2,3).
        return new V3(-value.Y, -value.Z, value.X);
    }

    /// <summary>
    /// 3D座標を左座標系に切り替えます
    /// </summary>
    /// <param name="value">右座標系のベクトル</param>
    /// <returns>左座標系に切り替えた3Dベクトル</returns>
    public static V3 RRV3toLRV3(this V3 value)
    {
        return new V3(value.Z, -value.X, -value.Y);
    }

   
    /// <summary>
    /// LVベクトルからRVベクトルに変換します
    /// </summary>
    /// <param name="value">LVベクトル</param>
    /// <returns>RVベクトル</returns>
    public static V3 LV3toRV3(this V3 value)
    {
        // Inverse pair with RV3toLV3: (1,2,3) becomes (2,3,-1) and maps back to (1,2,3).
        return new V3(value.Y, value.Z, -value.X);
    }

    /// <summary>
    /// RVベクトルからLVベクトルに変換します
    /// </summary>
    /// <param name="value">RVベクトル</param>
    /// <returns>LVベクトル</returns>
    public static V3 RV3toLV3(this V3 value)
    {
        return new V3(-value.Z, value.X, value.Y);
    }


    
    /// <summary>
    /// V3型の値 を string型 に変換します
    /// </summary>
    /// <param name="Value">V3型の値</param>
    /// <param name="Sep">変換後の区切り文字</param>
    /// <returns>変換した文字</returns>
    public static string V3toString(this V3 Value, string Sep = " ")
    {
        // Uses the current culture's number format, so the decimal separator may be a comma.
        return Value.X + Sep + Value.Y + Sep + Value.Z;
    }

    /// <summary>
    /// 度数法から弧度法に変換します
    /// </summary>
    /// <param name="degree">度数法で表された角度</param>
    /// <returns>弧度法に変換した角度</returns>
    public static float Deg2Rad(this double degree)
    {
        return (float)(degree * System.Math.PI / 180);
    }

    /// <summary>
    /// 弧度法から度数法に変換します
    /// </summary>
    /// <param name="radian">弧度法で表された角度</param>
    /// <returns>度数法に変換した角度</returns>
    public static double Rad2Deg(this float radian)
    {
        // Same floor/ceiling-then-round rule as the float overload, but returns double.
        if (radian < 0)
            return System.Math.Round(System.Math.Floor(10000 * (radian * 180 / System.Math.PI)) / 10000, 1);
 
        return System.Math.Round(System.Math.Ceiling(10000 * (radian * 180 / System.Math.PI)) / 10000, 1);
    }

    /// <summary>
    /// PMD出力用に座標軸を座標系の規格に合わせて出力するメソッドです。
    /// </summary>
    /// <param name="Position">X,Y,Z軸の3Dベクトル</param>
    /// <returns>X,Y,Z軸の3Dベクトルを返します</returns>
    public static V3 Position4ExportPMD(this V3 Position)
    {
        // Positions need the Z flip for PMD output, while rotations pass through unchanged.
        return Position.Right();
    }

    /// <summary>
    /// PMD出力用の角度をそのまま返します。
    /// </summary>
    /// <param name="Rotation">X,Y,Z軸の回転角度情報</param>
    /// <returns>X,Y,Z軸の回転角度情報を返します</returns>
    public static V3 Rotation4ExportPMD(this V3 Rotation)
    {
        return Rotation;
    }
}
