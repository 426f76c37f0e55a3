using System;
using PEPlugin;
using PEPlugin.Pmd;

namespace MirrorCopyBody
{
/// <summary>
/// 2D Vector operation
/// </summary>
public class Vector2
{
    public readonly PEPlugin.SDX.V2 Zero = new PEPlugin.SDX.V2(0.0f, 0.0f);
    public readonly PEPlugin.SDX.V2 One = new PEPlugin.SDX.V2(1f, 1f);
    public readonly PEPlugin.SDX.V2 UnitY = new PEPlugin.SDX.V2(0f, 1f);
    public readonly PEPlugin.SDX.V2 UnitX = new PEPlugin.SDX.V2(1f, 0f);
    /// <summary>
    /// 2D Vector operation
    /// </summary>
    public Vector2()
    {

    }
    /// <summary>
    /// 2次元ベクトルの内積を取得
    /// </summary>
    /// <param name="V1">V1</param>
    /// <param name="V2">V2</param>
    /// <returns>2次元ベクトルの内積</returns>
    public float GetInnerProduct2D(PEPlugin.SDX.V2 V1, PEPlugin.SDX.V2 V2)
    {
        // This is not normalized, so the result is a cosine only when both inputs have length 1.
        return V1.X * V2.X + V1.Y * V2.Y;
    }

    /// <summary>
    /// 2Dの点の中間値を取得
    /// </summary>
    /// <param name="From">始点</param>
    /// <param name="To">終点</param>
    /// <returns>2Dの点の中間値</returns>
    public PEPlugin.SDX.V2 MiddlePoint(PEPlugin.SDX.V2 From, PEPlugin.SDX.V2 To)
    {
        // Componentwise average in float; (0,0) and (3,1) give (1.5, 0.5).
        return new PEPlugin.SDX.V2(
            ((From.X + To.X) / 2),
            ((From.Y + To.Y) / 2));
    }

}
/// <summary>
/// 3D Vecotr operation
/// </summary>
public class Vector3
{
    /// <summary>
    /// These are instance fields, not static ones, so an instance is needed to read them and each
    /// instance holds its own copies.
    /// </summary>
    public readonly  PEPlugin.SDX.V3 Zero = new PEPlugin.SDX.V3(0f, 0f, 0f);
    public readonly  PEPlugin.SDX.V3 One = new PEPlugin.SDX.V3(1f, 1f, 1f);
    public readonly  PEPlugin.SDX.V3 Down = new PEPlugin.SDX.V3(0f, -1f, 0f);
    public readonly  PEPlugin.SDX.V3 Up = new PEPlugin.SDX.V3(0f, 1f, 0f);
    public readonly  PEPlugin.SDX.V3 Left = new PEPlugin.SDX.V3(-1f, 0f, 0f);
    public readonly  PEPlugin.SDX.V3 Right = new PEPlugin.SDX.V3(1f, 0f, 0f);
    /// <summary>
    /// Forward points along −Z, so it is the opposite of UnitZ and Backward.
    /// </summary>
    public readonly  PEPlugin.SDX.V3 Forward = new PEPlugin.SDX.V3(0f, 0f, -1f);
    public readonly  PEPlugin.SDX.V3 Backward = new PEPlugin.SDX.V3(0f, 0f, 1f);
    public readonly  PEPlugin.SDX.V3 UnitZ = new PEPlugin.SDX.V3(0.0f, 0.0f, 1.0f);
    public readonly  PEPlugin.SDX.V3 UnitY = new PEPlugin.SDX.V3(0.0f, 1.0f, 0.0f);
    public readonly  PEPlugin.SDX.V3 UnitX = new PEPlugin.SDX.V3(1.0f, 0.0f, 0.0f);

    /// <summary>
    /// 3D Vecotr operation
    /// </summary>
    public Vector3()
    {
    }

    /// <summary>
    /// Deg2Rad IN(V3)
    /// </summary>
    /// <param name="Degree">Degree</param>
    /// <returns>Radian</returns>
    public PEPlugin.SDX.V3 Deg2Rad(PEPlugin.SDX.V3 Degree)
    {
        // Each component is converted on its own and cast to float; 90 degrees on every axis gives
        // about (1.5708, 1.5708, 1.5708).
        PEPlugin.SDX.V3 returnValue = new PEPlugin.SDX.V3(
            (float)_Deg2Rad(Degree.X),
            (float)_Deg2Rad(Degree.Y),
            (float)_Deg2Rad(Degree.Z));
        return returnValue;
    }
    /// <summary>
    /// Rad2Deg IN(V3)
    /// </summary>
    /// <param name="Radian">Radian</param>
    /// <returns>Degree</returns>
    public PEPlugin.SDX.V3 Rad2Deg(PEPlugin.SDX.V3 Radian)
    {
        PEPlugin.SDX.V3 returnValue = new PEPlugin.SDX.V3(
            (float)_Rad2Deg(Radian.X),
            (float)_Rad2Deg(Radian.Y),
            (float)_Rad2Deg(Radian.Z));
        return returnValue;
    }
    /// <summary>
    /// Angle
    /// </summary>
    /// <param name="Vector">Vector</param>
    /// <returns>Angle Vector</returns>
    public PEPlugin.SDX.V3 Angle(PEPlugin.SDX.V3 Vector)
    {
        // Each component is the angle between the vector and one axis, converted back to radians,
        // so each lies in 0..π; for example, (1,0,0) gives (0, π/2, π/2).
        PEPlugin.SDX.V3 AngleVector = new PEPlugin.SDX.V3(
            (_Deg2Rad(_AngleX(Vector))),
            (_Deg2Rad(_AngleY(Vector))),
            (_Deg2Rad(_AngleZ(Vector))));
        return AngleVector;
    }
    /// <summary>
    /// Deg2Rad(Double)
    /// </summary>
    /// <param name="degree">Degree</param>
    /// <returns>Radian</returns>
    public float Deg2Rad(double degree)
    {
        return _Deg2Rad(degree);
    }
    /// <summary>
    /// Rad2Deg(Float)
    /// </summary>
    /// <param name="radian">Radian</param>
    /// <returns>Degree</returns>
    public double Rad2Deg(float radian)
    {
        return _Rad2Deg(radian);
    }

    /// <summary>
    /// Angle X
    /// </summary>
    /// <param name="Vector">Vector</param>
    /// <returns>Angle</returns>
    private double _AngleX(PEPlugin.SDX.V3 Vector)
    {
        Vector.Normalize();
        // Acos of the dot product with a unit axis gives the angle to the X axis in degrees, from
        // 0 to 180; the vector is normalized first so the dot product is the cosine.
        return ((System.Math.Acos(UnitX.X * Vector.X + UnitX.Y * Vector.Y + UnitX.Z * Vector.Z) * 180.0) / System.Math.PI);
    }
    /// <summary>
    /// Angle Y
    /// </summary>
    /// <param name="Vector">Vector</param>
    /// <returns>Angle</returns>
    private double _AngleY(PEPlugin.SDX.V3 Vector)
    {
        Vector.Normalize(); return ((System.Math.Acos(UnitY.X * Vector.X + UnitY.Y * Vector.Y + UnitY.Z * Vector.Z) * 180.0) / System.Math.PI);
    }
    /// <summary>
    /// Angle Z
    /// </summary>
    /// <param name="Vector">Vector</param>
    /// <returns>Angle</returns>
    private double _AngleZ(PEPlugin.SDX.V3 Vector)
    {
        Vector.Normalize(); return ((System.Math.Acos(UnitZ.X * Vector.X + UnitZ.Y * Vector.Y + UnitZ.Z * Vector.Z) * 180.0) / System.Math.PI);
    }
    /// <summary>
    /// 3次元ベクトルの内積を取得
    /// </summary>
    /// <param name="V1">V1</param>
    /// <param name="V2">V2</param>
    /// <returns>3次元ベクトルの内積</returns>
    public float GetInnerProduct3D(PEPlugin.SDX.V3 V1, PEPlugin.SDX.V3 V2)
    {
        return V1.X * V2.X + V1.Y * V2.Y + V1.Z * V2.Z;
    }

    /// <summary>
    /// Deg(Double)→Rad(Float)
    /// </summary>
    /// <param name="degree">Degree</param>
    /// <returns>Radian</returns>
    private float _Deg2Rad(double degree)
    {
        // The result is narrowed to float; for example, 180 degrees gives π ≈ 3.1415927f.
        return (float)(degree * Math.PI / 180.0);
    }

    /// <summary>
    /// Rad(Float)→Deg(Double)
    /// </summary>
    /// <param name="radian">Radian</param>
    /// <returns>Degree</returns>
    private double _Rad2Deg(float radian)
    {
        // Multiplying by 180.0 widens the float radian to double before the division, so only the
        // input carries float precision.
        return (double)(radian * 180.0 / Math.PI);
    }
    /// <summary>
    /// Get angle between two points
    /// </summary>
    /// <param name="FromPosition">From</param>
    /// <param name="ToPosition">To</param>
    /// <returns>Angle</returns>
    public PEPlugin.SDX.V3 GetRotation(PEPlugin.SDX.V3 FromPosition, PEPlugin.SDX.V3 ToPosition)
    {

        PEPlugin.SDX.V3 retData = new PEPlugin.SDX.V3();
        PEPlugin.SDX.V3 Distance = ToPosition - FromPosition;
        PEPlugin.SDX.V3 TmpAngle = new PEPlugin.SDX.V3();
        //Normalize it.
        Distance.Normalize();
        // TmpAngle.X is the angle to the X axis and TmpAngle.Z the angle to the Z axis; the
        // rotation below is built from these two only.
        TmpAngle = Angle(Distance);

        //Z −> X
        retData.Y = 0f;
        if (Distance.X < 0)
        {
            // Only when both X and Y are negative is the sign of the Z-axis term flipped; every
            // other quadrant uses 90° minus the angle to Z.
            if (Distance.Y < 0)
            {
                retData.X = TmpAngle.Z - Deg2Rad(90.0);
            }
            else
            {
                retData.X = Deg2Rad(90.0) - TmpAngle.Z;
            }
        }
        else
        {//X >= 0
            // A direction of (0,0,1) has an angle of 0 to Z, so X becomes π/2; a direction of
            // (1,0,0) has an angle of π/2 to Z, so X becomes 0.
            retData.X = Deg2Rad(90.0) - TmpAngle.Z;
        }

        //X −> Z
        if (Distance.Y < 0)
        {
            // For a direction of (1,0,0), the angle to X is 0, Y is not negative, so Z becomes 0 −
            // π/2 = −π/2; a negative Y flips this to +π/2.
            retData.Z = Deg2Rad(90.0) - TmpAngle.X;
        }
        else
        {//Y >= 0
            retData.Z = TmpAngle.X - Deg2Rad(90.0);
        }

        return retData;
    }
    /// <summary>
    /// Middle point
    /// </summary>
    /// <param name="From">From</param>
    /// <param name="To">To</param>
    /// <returns>middle point</returns>
    public PEPlugin.SDX.V3 MiddlePoint(PEPlugin.SDX.V3 From, PEPlugin.SDX.V3 To)
    {
        // Componentwise average; (0,0,0) and (2,4,6) give (1,2,3).
        return (From + To) / 2.0f;
    }
    /// <summary>
    /// Calculate a vector length.
    /// </summary>
    /// <param name="From">Position</param>
    /// <param name="To">Position</param>
    /// <returns>Length</returns>
    public float Length(PEPlugin.SDX.V3 From, PEPlugin.SDX.V3 To)
    {
        // The order of subtraction does not matter because only the length is returned; (0,0,0)
        // and (3,4,0) give 5.
        PEPlugin.SDX.V3 Vector = From - To;
        return Vector.Length();
    }
}
/// <summary>
/// 4D Vector operation
/// </summary>
public class Vector4
{
    public readonly PEPlugin.SDX.V4 Zero = new PEPlugin.SDX.V4(0f, 0f, 0f, 0f);
    public readonly PEPlugin.SDX.V4 One = new PEPlugin.SDX.V4(1f, 1f, 1f, 1f);
    public readonly PEPlugin.SDX.V4 UnitW = new PEPlugin.SDX.V4(0.0f, 0.0f, 0.0f, 1.0f);
    public readonly PEPlugin.SDX.V4 UnitZ = new PEPlugin.SDX.V4(0.0f, 0.0f, 1.0f, 0.0f);
    public readonly PEPlugin.SDX.V4 UnitY = new PEPlugin.SDX.V4(0.0f, 1.0f, 0.0f, 0.0f);
    public readonly PEPlugin.SDX.V4 UnitX = new PEPlugin.SDX.V4(1.0f, 0.0f, 0.0f, 0.0f);
    /// <summary>
    /// 4D Vector operation
    /// </summary>
    public Vector4()
    {

    }
}
}
