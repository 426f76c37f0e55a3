using System;
using System.Collections.Generic;
using System.Linq;
using PEPlugin.Pmx;

//******************** IPXMaterialExtentions

/// <summary>
/// For IPXMaterial Extentions
/// </summary>
static class IPXMaterialExtensions
{
    /// <summary>
    /// Get Toon Texture Index from Toon Texture Name
    /// </summary>
    /// <param name="Material">Material Data</param>
    /// <returns>Toon Texture Index</returns>
    public static int ToonIndex(this IPXMaterial Material)
    {
        // Matching is exact and case-sensitive, so "Toon01.bmp" or a path gives -1. A null Toon
        // also falls to default. Indexes 0 to 9 are the range CheckToonIndex accepts.
        int result = -1;
        string ToonName = Material.Toon;
        switch (ToonName)
        {
            case "toon01.bmp":
                result = 0;
                break;
            case "toon02.bmp":
                result = 1;
                break;
            case "toon03.bmp":
                result = 2;
                break;
            case "toon04.bmp":
                result = 3;
                break;
            case "toon05.bmp":
                result = 4;
                break;
            case "toon06.bmp":
                result = 5;
                break;
            case "toon07.bmp":
                result = 6;
                break;
            case "toon08.bmp":
                result = 7;
                break;
            case "toon09.bmp":
                result = 8;
                break;
            case "toon10.bmp":
                result = 9;
                break;
            default:
                result = -1;
                break;
        }

        return result;
    }
}

//******************** StringExtentions

/// <summary>
/// For string Extentions
/// </summary>
static class StringExtensions
{
    /// <summary>
    /// String Length Check
    /// </summary>
    /// <param name="Value">Target String</param>
    /// <param name="Len">String Length</param>
    /// <returns>true or exception</returns>
    public static bool CheckString(this string Value, int Len = 128)
    {
        // Length equal to Len is rejected, so at most Len-1 characters pass, which is 127 by
        // default. A null Value throws NullReferenceException instead of FormatException.
        if (Value.Length >= Len)
        {
            throw new FormatException("文字列が長すぎます。");
        }

        return true;
    }


    /// <summary>
    /// String Length Check
    /// </summary>
    /// <param name="Value">Target String</param>
    /// <param name="Len">String Length</param>
    /// <returns>true or exception</returns>
    public static bool CheckStringLength(this string Value, int Len = 128)
    {
        // Same rule as CheckString: at most Len-1 characters, and null is not handled.
        if (Value.Length >= Len)
        {
            throw new FormatException("文字列が長すぎます。");
        }

        return true;
    }

    /// <summary>
    /// Escape String
    /// </summary>
    /// <param name="Value">String</param>
    /// <returns>After Escape String</returns>
    public static string EscapeString(this string Value)
    {
        // Embedded double quotes are removed rather than escaped, so the wrapped text can never
        // contain a quote. For example, a"b becomes "ab".
        return '"' + Value.Replace("\"", "") + '"';
    }

    /// <summary>
    /// Replace NewLine
    /// </summary>
    /// <param name="Value">target</param>
    /// <returns>After Replace String</returns>
    public static string ReplaceNewLine(this string Value)
    {
        // Only Environment.NewLine, which is CRLF on Windows, is replaced. A lone LF or CR stays
        // in the text.
        return Value.Replace(System.Environment.NewLine, "|");
    }

    /// <summary>
    /// Left Text
    /// </summary>
    /// <param name="Value">target</param>
    /// <param name="Len">Length</param>
    /// <returns>Left String</returns>
    public static string Left(this string Value, int Len)
    {
        // A negative Len throws even when Value is null. The null check comes afterwards and
        // returns "".
        if (Len < 0) throw new ArgumentException("長さは0以上です。");
        if (Value == null) return "";
        if (Value.Length <= Len) return Value;
        return Value.Substring(0, Len);
    }

    /// <summary>
    /// Replace Right/Left String String
    /// </summary>
    /// <param name="Value">Bone Japanese Name</param>
    /// <returns>After Replace String</returns>
    public static string RLReplace(this string Value)
    {
        // Only the first character is swapped. For example, 左腕 becomes 右腕, and a 左 or 右 elsewhere
        // in the name stays. Any other name is returned unchanged.
        if (Value.StartsWith("左"))
        {
            string NewName = "右";
            for (int i = 1; i < Value.Length; i++)
            {
                NewName += Value[i];
            }
            return NewName;
        }
        else if (Value.StartsWith("右"))
        {
            string NewName = "左";
            for (int i = 1; i < Value.Length; i++)
            {
                NewName += Value[i];
            }
            return NewName;
        }
        return Value;
    }

    /// <summary>
    /// Left,Right of Japanese String to Add _L_,_R_
    /// </summary>
    /// <param name="Value">Japanese Name</param>
    /// <returns>After Replace String</returns>
    public static string AddRL(this string Value)
    {
        // The prefix is removed and a suffix is appended. For example, 左腕 becomes 腕_L_. Names with
        // neither prefix are returned as they are.
        if (Value.StartsWith("左"))
        {
            string NewName = "";
            for (int i = 1; i < Value.Length; i++)
            {
                NewName += Value[i];
            }
            NewName += "_L_";
            return NewName;
        }
        else if (Value.StartsWith("右"))
        {
            string NewName = "";
            for (int i = 1; i < Value.Length; i++)
            {
                NewName += Value[i];
            }
            NewName += "_R_";
            return NewName;
        }
        return Value;
    }
}

//******************** Int32Extentions

/// <summary>
/// For int Extentions
/// </summary>
static class Int32Extensions
{
    /// <summary>
    /// Check LoopCount for System.Int32 Extentions
    /// </summary>
    /// <param name="Value">Target Value</param>
    /// <returns>true or exception</returns>
    public static bool CheckLoopCount(this Int32 Value)
    {
        // Zero and negative counts throw. The method only ever returns true.
        if (Value <= 0)
        {
            throw new FormatException("LoopCountは0よりも大きい値を指定してください。");
        }

        return true;
    }

    /// <summary>
    /// Check Value is Bool for System.Int32 Extentions
    /// </summary>
    /// <param name="Value">Target Value</param>
    /// <returns>true or exception</returns>
    public static bool CheckBool(this Int32 Value)
    {
        // Only 0 and 1 pass, matching the values that Bool2Int produces.
        if (Value != 0 && Value != 1)
        {
            throw new FormatException("値は0か1です。");
        }

        return true;
    }

    /// <summary>
    /// Check Value is Toon Index
    /// </summary>
    /// <param name="Value">Target Value</param>
    /// <returns>true or exception</returns>
    public static bool CheckToonIndex(this Int32 Value)
    {
        // -1 returns false rather than throwing, because it is the "no toon" value that ToonIndex
        // returns. Any other value outside 0 to 9 throws.
        if (Value >= 0 && Value < 10)
        {
            return true;
        }
        else if (Value == -1)
        {
            return false;
        }
        else
        {
            throw new FormatException("値は0～9です。");
        }
    }
}

//******************** floatExtentions

/// <summary>
/// For float Extentions
/// </summary>
static class floatExtensions
{
    /// <summary>
    /// Check Angle for float Extentions
    /// </summary>
    /// <param name="Value">Target Value</param>
    /// <returns>true or exception</returns>
    public static bool CheckAngle(this float Value)
    {
        // Written as !(Value > 0) so that NaN is rejected along with zero and negatives.
        if (!(Value > 0.0)) throw new FormatException("Angleの値は0よりも大きい値を指定してください。");
        return true;
    }
}

//******************** V3Extentions

static class V3Extensions
{
    /// <summary>
    /// 左右変換
    /// </summary>
    /// <param name="Value">変換する座標</param>
    /// <returns>変換された座標</returns>
    public static PEPlugin.SDX.V3 Right(this PEPlugin.SDX.V3 Value)
    {
        // Only Z changes sign, so calling this twice returns the original vector.
        return new PEPlugin.SDX.V3(Value.X, Value.Y, -Value.Z);
    }

    /// <summary>
    /// 左右変換
    /// </summary>
    /// <param name="Value">変換する座標</param>
    /// <returns>変換された座標</returns>
    public static PEPlugin.SDX.V3 Left(this PEPlugin.SDX.V3 Value)
    {
        return new PEPlugin.SDX.V3(Value.X, Value.Y, -Value.Z);
    }

    /// <summary>
    /// 左手系を右手系に変換する回転角度引数の変換
    /// </summary>
    /// <param name="value">変換する座標</param>
    /// <returns>変換された座標</returns>
    public static PEPlugin.SDX.V3 LRV3toRRV3(this PEPlugin.SDX.V3 value)
    {
        // This is the inverse of RRV3toLRV3: (a,b,c) maps to (-b,-c,a), and RRV3toLRV3 maps that
        // back to (a,b,c). Change both together.
        return new PEPlugin.SDX.V3(-value.Y, -value.Z, value.X);
    }

    /// <summary>
    ///  右手系を左手系に変換する回転角度引数の変換
    /// </summary>
    /// <param name="value">変換する座標</param>
    /// <returns>変換された座標</returns>
    public static PEPlugin.SDX.V3 RRV3toLRV3(this PEPlugin.SDX.V3 value)
    {
        return new PEPlugin.SDX.V3(value.Z, -value.X, -value.Y);
    }

    /// <summary>
    /// 左手系を右手系に変換する引数の変換
    /// </summary>
    /// <param name="value">変換する座標</param>
    /// <returns>変換された座標</returns>
    public static PEPlugin.SDX.V3 LV3toRV3(this PEPlugin.SDX.V3 value)
    {
        // This is the inverse of RV3toLV3: (a,b,c) maps to (b,c,-a) and back. Change both
        // together.
        return new PEPlugin.SDX.V3(value.Y, value.Z, -value.X);
    }

    /// <summary>
    /// 右手系を左手系に変換する引数の変換
    /// </summary>
    /// <param name="value">変換する座標</param>
    /// <returns>変換された座標</returns>
    public static PEPlugin.SDX.V3 RV3toLV3(this PEPlugin.SDX.V3 value)
    {
        return new PEPlugin.SDX.V3(-value.Z, value.X, value.Y);
    }

    /// <summary>
    /// V3 Convert to String
    /// </summary>
    /// <param name="Value">V3</param>
    /// <param name="Sep">Separator</param>
    /// <returns>"X" Sep "Y" Sep "Z"</returns>
    public static string V3toString(this PEPlugin.SDX.V3 Value, string Sep = " ")
    {
        // Each float is formatted with the current culture, so the decimal mark depends on the
        // machine's settings.
        return Value.X + Sep + Value.Y + Sep + Value.Z;
    }

    /// <summary>
    /// 度からラジアンへ変換
    /// </summary>
    /// <param name="degree">度</param>
    /// <returns>ラジアン</returns>
    public static float Deg2Rad(this double degree)
    {
        // The result is narrowed to float. For 180 degrees this gives 3.1415927f.
        return (float)((Math.PI * degree) / 180.0);
    }

    /// <summary>
    /// ラジアンから度へ変換
    /// </summary>
    /// <param name="radian">ラジアン</param>
    /// <returns>度</returns>
    public static double Rad2Deg(this float radian)
    {
        // Negative angles take Floor and the rest take Ceiling, so both signs are treated alike by
        // magnitude.
        if (radian < 0.0)
        {
            // 切り下げ
            return (Math.Round(Math.Floor(10000.0 * ((radian * 180.0) / Math.PI)) / 10000.0, 1));
        }
        // 切り上げ
        return (Math.Round(Math.Ceiling(10000.0 * ((radian * 180.0) / Math.PI)) / 10000.0, 1));
    }

    /// <summary>
    /// ラジアンから度へ変換
    /// </summary>
    /// <param name="radian">ラジアン</param>
    /// <returns>度</returns>
    public static PEPlugin.SDX.V3 Rad2Deg(this PEPlugin.SDX.V3 radian)
    {
        return new PEPlugin.SDX.V3((float)Rad2Deg(radian.X), (float)Rad2Deg(radian.Y), (float)Rad2Deg(radian.Z));
    }


    /// <summary>
    /// Change Position for ExportPMD
    /// </summary>
    /// <param name="Position">Position</param>
    /// <returns>ChagedPosition</returns>
    public static PEPlugin.SDX.V3 Position4ExportPMD(this PEPlugin.SDX.V3 Position)
    {
        // For PMD export the position gets its Z sign flipped through Right.
        return Position.Right();
    }

    /// <summary>
    /// Change Rotation for ExportPMD
    /// </summary>
    /// <param name="Rotation">Rotation</param>
    /// <returns>Rotation as it is</returns>
    public static PEPlugin.SDX.V3 Rotation4ExportPMD(this PEPlugin.SDX.V3 Rotation)
    {
        // Rotation is passed through unchanged, unlike Position4ExportPMD.
        return Rotation;
    }
}
//******************** V4Extentions

static class V4Extensions
{
    /// <summary>
    /// V4 Convert to String
    /// </summary>
    /// <param name="Value">V4(ARGBColor)</param>
    /// <returns>"R" " " "G" " " "B" " " "A"</returns>
    public static string V4toString(this PEPlugin.SDX.V4 Value)
    {
        // The output order is R G B A, separated by single spaces.
        return Value.R + " " + Value.G + " " + Value.B + " " + Value.A;
    }
}

//******************** boolExtentions

static class BoolExtensions
{
    /// <summary>
    /// Bool to Int(false 0 true 1)
    /// </summary>
    /// <param name="value">bool You Want to Write Int</param>
    /// <returns>value is true,return 1-> value is false,return 0</returns>
    public static int Bool2Int(this bool value)
    {
        if (value == true)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}

//******************** IPXPmxExtentions
/// <summary>
/// For IPXPmx Extentions
/// </summary>
static class IPXPmxExtensions
{
    /// <summary>
    /// Get Any Bone Index from Any Bone Name
    /// <param name="BoneName">BoneName</param>
    /// <returns>BoneIndex(If None Bone ,Return -1)</returns>
    /// </summary>
    public static int GetBoneIndex(this IPXPmx Pmx, string BoneName)
    {
        // Returns the first bone whose name matches exactly (ordinal comparison). Later bones with
        // the same name are never found.
        for (int i = 0; i < Pmx.Bone.Count; i++)
        {
            if (Pmx.Bone[i].Name == BoneName)
            {
                return i;
            }
        }
        return -1;
    }



    /// <summary>
    /// Get Morph Index from Name
    /// </summary>
    /// <param name="MorphName">Morph Japanese Name</param>
    /// <returns>MorphIndex(If None Morph ,return -1)</returns>
    public static int GetMorphIndex(this IPXPmx Pmx, string MorphName)
    {
        // First exact match wins, the same as GetBoneIndex. -1 means not found.
        for (int i = 0; i < Pmx.Morph.Count; i++)
        {
            if (Pmx.Morph[i].Name == MorphName)
            {
                return i;
            }
        }
        return -1;
    }
}


//******************** BoneKindExtentions

/// <summary>
/// For BoneKind Extentions
/// </summary>
static class BoneKindExtensions
{
    /// <summary>
    /// PMD BoneKind To Int
    /// </summary>
    /// <param name="Kind">BoneKind</param>
    /// <returns>BoneKind Number(If Unknown ,return -1)</returns>
    public static int ToInt(this PEPlugin.Pmd.BoneKind Kind)
    {
        // These numbers follow the enum order used for PMD bone kinds. Anything outside it returns
        // -1.
        switch (Kind)
        {
            case PEPlugin.Pmd.BoneKind.Rotation:
                return 0;
            case PEPlugin.Pmd.BoneKind.RotationMove:
                return 1;
            case PEPlugin.Pmd.BoneKind.IK:
                return 2;
            case PEPlugin.Pmd.BoneKind.Unknown:
                return 3;
            case PEPlugin.Pmd.BoneKind.RotationInfluence:
                return 4;
            case PEPlugin.Pmd.BoneKind.IKConnection:
                return 5;
            case PEPlugin.Pmd.BoneKind.Hidden:
                return 6;
            case PEPlugin.Pmd.BoneKind.TwistCancel:
                return 7;
            case PEPlugin.Pmd.BoneKind.RotActionLinked:
                return 8;
            case PEPlugin.Pmd.BoneKind.IKChild:
                return 9;
            default:
                return -1;
        }
    }
}
//******************** IPXBodyExtentions

/// <summary>
/// For IPXBody Extentions
/// </summary>
static class IPXBodyExtensions
{
    public static int Group4ExportPMD(this Int32 Group)
    {
        // The group is shifted down by one for PMD, so group 1 becomes 0.
        return Group - 1;
    }

    public static string Mask4ExportPMD(this bool[] Mask)
    {
        List<string> MaskList = new List<string>();
        // Each set flag is written as its index minus one, in the same shift as Group4ExportPMD.
        // For example, {false,true,true} gives "0|1".
        for (int i = 0; i < Mask.Length; i++)
        {
            if (Mask[i])
            {
                MaskList.Add((i - 1).ToString());
            }
        }
        // Values are joined with "|" and no trailing separator. If no flag is set, the result is
        // "".
        string Result = "";
        for (int j = 0; j < MaskList.Count; j++)
        {
            if (j != 0) Result += "|";
            Result += MaskList[j];
        }
        return Result;
    }
}

//******************** JointKindExtentions

static class JointKindExtensions
{
    /// <summary>
    /// Joint Type Kind To Int
    /// </summary>
    /// <param name="Kind">JointKind</param>
    /// <returns>JointKind Number(If Unknown ,return 0)</returns>
    public static int ToInt(this PEPlugin.Pmx.JointKind Kind)
    {
        // Unknown kinds map to 0, not -1 as with the other ToInt methods. Numbering starts at 1.
        switch (Kind)
        {
            case PEPlugin.Pmx.JointKind.SpringDof: return 1;
            case PEPlugin.Pmx.JointKind.SixDof: return 2;
            case PEPlugin.Pmx.JointKind.P2P: return 3;
            case PEPlugin.Pmx.JointKind.ConeTwist: return 4;
            case PEPlugin.Pmx.JointKind.Slider: return 5;
            case PEPlugin.Pmx.JointKind.Hinge: return 6;
            default: return 0;
        }

    }
}

//******************** BodyBoxKindExtentions

static class BodyBoxKindExtensions
{
    /// <summary>
    /// PMD BodyBoxKind To Int
    /// </summary>
    /// <param name="Kind">BodyBoxKind</param>
    /// <returns>BodyBoxKind Number(If Unknown ,return -1)</returns>
    public static int ToInt(this PEPlugin.Pmd.BodyBoxKind Kind)
    {
        // Unknown shapes return -1.
        switch (Kind)
        {
            case PEPlugin.Pmd.BodyBoxKind.Sphere:
                return 0;
            case PEPlugin.Pmd.BodyBoxKind.Box:
                return 1;
            case PEPlugin.Pmd.BodyBoxKind.Capsule:
                return 2;
            default:
                return -1;
        }
    }
}

//******************** BodyModeExtentions

static class BodyModeExtensions
{
    /// <summary>
    /// PMD BodyMode To Int
    /// </summary>
    /// <param name="Mode">BodyMode</param>
    /// <returns>BodyMode Number(If Unknown ,return 0)</returns>
    public static int ToInt(this PEPlugin.Pmd.BodyMode Mode)
    {
        // Unknown modes return 0, and the defined modes start at 1.
        switch (Mode)
        {
            case PEPlugin.Pmd.BodyMode.Static:
                return 1;
            case PEPlugin.Pmd.BodyMode.Dynamic:
                return 2;
            case PEPlugin.Pmd.BodyMode.DonotCalc:
                return 3;
            default:
                return 0;
        }
    }
}
