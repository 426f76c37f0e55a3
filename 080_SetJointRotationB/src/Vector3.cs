/*
 * Provides per-instance V3 direction constants and helpers that turn PMX bone and point positions
 * into rotation angles. Degree and radian conversions all go through the private _Deg2Rad and
 * _Rad2Deg, and Angle and GetRotation use them to report axis angles in radians. GetBoneAngle and
 * BoneAngleToJointAngle clone a bone and aim its local Z axis along the bone direction. They then
 * read back its local frame through the PMX bone API, turn the X and Y axes about that Z axis with
 * SlimDX, and extract Euler-style angles. Every member is an instance member, so callers create a
 * Vector3 object first, and no field changes after construction.
 */
using System;
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using SlimDX;

namespace SetJointRotationB
{
    public class Vector3
    {
        /// <summary>
        /// Zero Vector3(0f, 0f, 0f)
        /// </summary>
        public readonly V3 Zero = new V3(0f, 0f, 0f);
        /// <summary>
        /// One Vector3 (1f, 1f, 1f)
        /// </summary>
        public readonly V3 One = new V3(1f, 1f, 1f);
        /// <summary>
        /// Shortcut for writing Vector3(0, -1, 0).
        /// </summary>
        public readonly V3 Down = new V3(0f, -1f, 0f);
        /// <summary>
        /// Shortcut for writing Vector3(0, 1, 0)
        /// </summary>
        public readonly V3 Up = new V3(0f, 1f, 0f);
        /// <summary>
        /// Shortcut for writing Vector3(-1, 0, 0).
        /// </summary>
        public readonly V3 Left = new V3(-1f, 0f, 0f);
        /// <summary>
        /// Shortcut for writing Vector3(1, 0, 0)
        /// </summary>
        public readonly V3 Right = new V3(1f, 0f, 0f);
        /// <summary>
        /// Shortcut for writing Vector3(0, 0, -1).
        /// </summary>
        public readonly V3 Forward = new V3(0f, 0f, -1f);
        /// <summary>
        /// Shortcut for writing Vector3(0, 0, 1).
        /// </summary>
        public readonly V3 Backward = new V3(0f, 0f, 1f);
        /// <summary>
        /// Z Vector3(0, 0, 1) (Read Only)
        /// </summary>
        public readonly V3 UnitZ = new V3(0f, 0f, 1f);
        /// <summary>
        /// Y Vector3(0, 1, 0) (Read Only)
        /// </summary>
        public readonly V3 UnitY = new V3(0f, 1f, 0f);
        /// <summary>
        /// X Vector3(1, 0, 0) (Read Only)
        /// </summary>
        public readonly V3 UnitX = new V3(1f, 0f, 0f);

        /// <summary>
        /// 度をラジアンに変換
        /// </summary>
        /// <param name="Degree">[度]</param>
        /// <returns>[ラジアン]</returns>
        public V3 Deg2Rad(V3 Degree)
        {
            // Converts each component on its own via _Deg2Rad; e.g. (180, 90, 0) becomes about
            // (3.1416, 1.5708, 0).
            var tmp = new V3((float)_Deg2Rad(Degree.X), (float)_Deg2Rad(Degree.Y), (float)_Deg2Rad(Degree.Z));
            return tmp;
        }

        /// <summary>
        /// ラジアンを度に変換
        /// </summary>
        /// <param name="Radian">[ラジアン]</param>
        /// <returns>[度]</returns>
        public V3 Rad2Deg(V3 Radian)
        {
            // Per-component inverse of Deg2Rad(V3): _Rad2Deg works in double, and each result is
            // narrowed back to float for V3.
            var tmp = new V3((float)_Rad2Deg(Radian.X), (float)_Rad2Deg(Radian.Y), (float)_Rad2Deg(Radian.Z));
            return tmp;
        }

        /// <summary>
        /// X,Y,Z軸それぞれからの角度を求める
        /// </summary>
        /// <param name="Vector">[ベクトル]</param>
        /// <returns>[X,Y,Z軸の角度／ラジアン単位]</returns>
        public V3 Angle(V3 Vector)
        {
            // The _Angle helpers return degrees, so each result is converted back to radians here;
            // e.g. (1, 1, 0) gives 45°, 45° and 90°, i.e. about (0.785, 0.785, 1.571).
            var tmp = new V3(_Deg2Rad(_AngleX(Vector)), _Deg2Rad(_AngleY(Vector)), _Deg2Rad(_AngleZ(Vector)));
            return tmp;
        }

        /// <summary>
        /// X軸からの角度[度]求める
        /// </summary>
        /// <param name="Vector">[ベクトル]</param>
        /// <returns>[角度／度単位]</returns>
        private double _AngleX(V3 Vector)
        {
            // Normalizing first makes the dot product below equal the cosine of the angle to the
            // axis, so Acos yields a value in [0, 180] degrees after scaling.
            Vector.Normalize();
            return System.Math.Acos(UnitX.X * Vector.X + UnitX.Y * Vector.Y + UnitX.Z * Vector.Z) * 180.0 / System.Math.PI;
        }

        /// <summary>
        /// Y軸からの角度[度]求める
        /// </summary>
        /// <param name="Vector">[ベクトル]</param>
        /// <returns>[角度／度単位]</returns>
        private double _AngleY(V3 Vector)
        {
            // Same as _AngleX but dotted with UnitY, so only the Y component of the normalized
            // vector affects the result.
            Vector.Normalize();
            return System.Math.Acos(UnitY.X * Vector.X + UnitY.Y * Vector.Y + UnitY.Z * Vector.Z) * 180.0 / System.Math.PI;
        }

        /// <summary>
        /// Z軸からの角度[度]求める
        /// </summary>
        /// <param name="Vector">[ベクトル]</param>
        /// <returns>[角度／度単位]</returns>
        private double _AngleZ(V3 Vector)
        {
            // Same pattern against UnitZ; a vector along -Z gives 180 degrees and one along +Z
            // gives 0.
            Vector.Normalize();
            return System.Math.Acos(UnitZ.X * Vector.X + UnitZ.Y * Vector.Y + UnitZ.Z * Vector.Z) * 180.0 / System.Math.PI;
        }

        /// <summary>
        /// 度をラジアンに変換
        /// </summary>
        /// <param name="degree">[度]</param>
        /// <returns>[ラジアン]</returns>
        public float Deg2Rad(double degree)
        {
            // Public entry point for a single value; Angle and GetRotation use the same private
            // conversion.
            return _Deg2Rad(degree);
        }

        /// <summary>
        /// ラジアンを度に変換
        /// </summary>
        /// <param name="radian">[ラジアン]</param>
        /// <returns>[度]</returns>
        public double Rad2Deg(float radian)
        {
            return _Rad2Deg(radian);
        }

        /// <summary>
        /// 度をラジアンに変換
        /// </summary>
        /// <param name="degree">[度]</param>
        /// <returns>[ラジアン]</returns>
        private float _Deg2Rad(double degree)
        {
            // Computed in double and then narrowed to float, so e.g. 90.0 yields about 1.5707964f.
            return (float)(degree * System.Math.PI / 180.0);
        }

        /// <summary>
        /// ラジアンを度に変換
        /// </summary>
        /// <param name="radian">[ラジアン]</param>
        /// <returns>[度]</returns>
        private double _Rad2Deg(float radian)
        {
            // The float radian is widened to double before scaling, e.g. 3.1415927f gives about
            // 180.000005.
            return radian * 180.0 / System.Math.PI;
        }

        /// <summary>
        /// ボーンの回転量(ラジアン)を取得する
        /// </summary>
        /// <param name="Bone">[対象ボーン]</param>
        /// <returns>[回転量(ラジアン)]</returns>
        public V3 GetBoneAngle(IPXBone Bone)
        {
            //同じボーンから複製
            var Clon = (IPXBone)Bone.Clone();

            // Working on a clone lets SetLocalAxis below change the axes without touching the
            // caller's bone; NewLocalAxisZ becomes the unit bone direction, and CalcLocalAxisX is
            // UnitZ in both branches.
            V3 NewLocalAxisZ, CalcLocalAxisX;
            if (Clon.ToBone != null)
            {
                var ToBone = Clon.ToBone;

                // With a tail bone, the direction is the tail position minus this bone's position;
                // if both coincide, the bone has no direction and an exception is thrown.
                float X = ToBone.Position.X - Clon.Position.X, Y = ToBone.Position.Y - Clon.Position.Y, Z = ToBone.Position.Z - Clon.Position.Z;
                if (X == 0.0 && Y == 0.0 && Z == 0.0)
                {
                    throw new Exception(Clon.Name + "の向きが存在しません。");
                }
                // Dividing by the length gives a unit direction; e.g. a tail offset of (0, 3, 4)
                // has length 5 and gives direction (0, 0.6, 0.8).
                float Length = (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);
                NewLocalAxisZ = new V3(X / Length, Y / Length, Z / Length);
                CalcLocalAxisX = this.UnitZ;
            }
            else
            {
                // Without a tail bone, the direction is the tail offset; adding and then
                // subtracting Position cancels out apart from float rounding, so this is in effect
                // ToOffset.
                float ToX = Clon.ToOffset.X + Clon.Position.X - Clon.Position.X, ToY = Clon.ToOffset.Y + Clon.Position.Y - Clon.Position.Y, ToZ = Clon.ToOffset.Z + Clon.Position.Z - Clon.Position.Z;
                // A zero offset is rejected with the same exception as a tail bone placed at the
                // bone's own position.
                if (ToX == 0.0 && ToY == 0.0 && ToZ == 0.0)
                {
                    throw new Exception(Clon.Name + "の向きが存在しません。");
                }
                float Length = (float)System.Math.Sqrt(ToX * ToX + ToY * ToY + ToZ * ToZ);
                NewLocalAxisZ = new V3(ToX / Length, ToY / Length, ToZ / Length);
                CalcLocalAxisX = this.UnitZ;
            }

            // The local frame is set from the direction and UnitZ and then read back, so all three
            // axes come from the PMX bone API rather than from this method.
            Clon.SetLocalAxis(NewLocalAxisZ, CalcLocalAxisX);
            V3 LocalAxisX, LocalAxisY, LocalAxisZ;
            Clon.GetLocalAxis(out LocalAxisX, out LocalAxisY, out LocalAxisZ);

            // Both the X and Y axes are turned about the bone direction by the angle Q.D2R(90f);
            // SlimDX's Vector3.Transform yields a Vector4, so Vector4ToV3 drops its W.
            SlimDX.Matrix matrix = SlimDX.Matrix.RotationAxis((SlimDX.Vector3)LocalAxisZ, Q.D2R(90f));
            LocalAxisX = Vector4ToV3(SlimDX.Vector3.Transform((SlimDX.Vector3)LocalAxisX, matrix));
            LocalAxisY = Vector4ToV3(SlimDX.Vector3.Transform((SlimDX.Vector3)LocalAxisY, matrix));

            double X_1, Y_1, Z_1;
            // Z_1 is the heading of the direction in the XZ plane and X_1 is its pitch; e.g.
            // direction (0, 0.6, 0.8) gives Z_1 = atan2(0, 0.8) = 0 and X_1 = asin(-0.6) ≈
            // -0.6435.
            Z_1 = System.Math.Atan2(LocalAxisZ.X, LocalAxisZ.Z);
            X_1 = System.Math.Asin(-LocalAxisZ.Y);

            // When cos(X_1) is nonzero, the roll comes from the Y components of the turned X and Y
            // axes; otherwise the direction is vertical, the heading is taken from the X axis and
            // the roll is fixed at 0.
            if (System.Math.Cos(X_1) != 0)
            {
                Y_1 = System.Math.Atan2(LocalAxisX.Y, LocalAxisY.Y);
            }
            else
            {
                Z_1 = System.Math.Atan2(LocalAxisX.Z, LocalAxisX.X);
                X_1 = System.Math.Asin(-LocalAxisZ.Y);
                Y_1 = 0;
            }

            // The components are reordered: the pitch X_1 goes to X, the heading Z_1 to Y and the
            // roll Y_1 to Z.
            return new V3((float)X_1, (float)Z_1, (float)Y_1);
        }

        /// <summary>
        /// ボーンの回転量(ラジアン)をジョイントに使える値に変換する
        /// </summary>
        /// <param name="Bone">[対象ボーン]</param>
        /// <returns>[回転量(ラジアン)]</returns>
        public V3 BoneAngleToJointAngle(IPXBone Bone)
        {
            //同じボーンから複製
            var Clon = (IPXBone)Bone.Clone();

            // Everything from here to the return repeats GetBoneAngle step for step, so both
            // methods return the same V3 for the same bone, and a change made to one is not
            // reflected in the other.
            V3 NewLocalAxisZ, CalcLocalAxisX;
            if (Clon.ToBone != null)
            {
                var ToBone = Clon.ToBone;

                float X = ToBone.Position.X - Clon.Position.X, Y = ToBone.Position.Y - Clon.Position.Y, Z = ToBone.Position.Z - Clon.Position.Z;
                if (X == 0.0 && Y == 0.0 && Z == 0.0)
                {
                    throw new Exception(Clon.Name + "の向きが存在しません。");
                }
                float Length = (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);
                NewLocalAxisZ = new V3(X / Length, Y / Length, Z / Length);
                CalcLocalAxisX = this.UnitZ;
            }
            else
            {
                float ToX = Clon.ToOffset.X + Clon.Position.X - Clon.Position.X, ToY = Clon.ToOffset.Y + Clon.Position.Y - Clon.Position.Y, ToZ = Clon.ToOffset.Z + Clon.Position.Z - Clon.Position.Z;
                if (ToX == 0.0 && ToY == 0.0 && ToZ == 0.0)
                {
                    throw new Exception(Clon.Name + "の向きが存在しません。");
                }
                float Length = (float)System.Math.Sqrt(ToX * ToX + ToY * ToY + ToZ * ToZ);
                NewLocalAxisZ = new V3(ToX / Length, ToY / Length, ToZ / Length);
                CalcLocalAxisX = this.UnitZ;
            }

            Clon.SetLocalAxis(NewLocalAxisZ, CalcLocalAxisX);
            V3 LocalAxisX, LocalAxisY, LocalAxisZ;
            Clon.GetLocalAxis(out LocalAxisX, out LocalAxisY, out LocalAxisZ);

            SlimDX.Matrix matrix = SlimDX.Matrix.RotationAxis((SlimDX.Vector3)LocalAxisZ, Q.D2R(90f));
            LocalAxisX = Vector4ToV3(SlimDX.Vector3.Transform((SlimDX.Vector3)LocalAxisX, matrix));
            LocalAxisY = Vector4ToV3(SlimDX.Vector3.Transform((SlimDX.Vector3)LocalAxisY, matrix));

            double X_1, Y_1, Z_1;
            Z_1 = System.Math.Atan2(LocalAxisZ.X, LocalAxisZ.Z);
            X_1 = System.Math.Asin(-LocalAxisZ.Y);

            if (System.Math.Cos(X_1) != 0)
            {
                Y_1 = System.Math.Atan2(LocalAxisX.Y, LocalAxisY.Y);
            }
            else
            {
                Z_1 = System.Math.Atan2(LocalAxisX.Z, LocalAxisX.X);
                X_1 = System.Math.Asin(-LocalAxisZ.Y);
                Y_1 = 0;
            }

            // Same axis reordering as GetBoneAngle: pitch, heading, then roll.
            return new V3((float)X_1, (float)Z_1, (float)Y_1);
        }

        /// <summary>
        /// Keeps X, Y and Z and discards W; used on the results of SlimDX Vector3.Transform.
        /// </summary>
        public V3 Vector4ToV3(SlimDX.Vector4 V)
        {
            return new V3(V.X, V.Y, V.Z);
        }

        public V3 Vector3ToV3(SlimDX.Vector3 V)
        {
            return new V3(V.X, V.Y, V.Z);
        }

        /// <summary>
        /// 始点から終点へ向かうベクトルのできる角度
        /// </summary>
        /// <param name="FromPosition">[始点]</param>
        /// <param name="ToPosition">[終点]</param>
        public V3 GetRotation(V3 FromPosition, V3 ToPosition)
        {
            // Only the direction of this difference is used, since it is normalized before the
            // axis angles are taken.
            V3 subPosition = ToPosition - FromPosition;
            
            V3 Rotation = new V3();
            V3 Vector = new V3();

            subPosition.Normalize();
            // Vector holds the radian angles between the direction and the X, Y and Z axes, each
            // in [0, π]; Rotation.Y stays 0 for every input.
            Vector = Angle(subPosition);
            Rotation.Y = 0;

            // Rotation.X is π/2 minus the Z-axis angle, except when both X and Y are negative,
            // where the sign flips; e.g. direction (0, 0, 1) has a Z-axis angle of 0 and gives
            // Rotation.X = π/2.
            if (subPosition.X < 0)
            {
                if (subPosition.Y < 0)
                {
                    Rotation.X = Vector.Z - Deg2Rad(90.0);
                }
                else
                {
                    Rotation.X = Deg2Rad(90.0) - Vector.Z;
                }
            }
            else
            {
                Rotation.X = Deg2Rad(90.0) - Vector.Z;
            }


            // Rotation.Z depends only on the sign of Y; e.g. direction (1, 0, 0) has an X-axis
            // angle of 0 and Y is not negative, so Rotation.Z = 0 - π/2 = -π/2.
            if (subPosition.Y < 0)
            {
                Rotation.Z = Deg2Rad(90.0) - Vector.X;
            }
            else
            {
                Rotation.Z = Vector.X - Deg2Rad(90.0);
            }

            return Rotation;
        }

        /// <summary>
        /// 中間点を求める
        /// </summary>
        /// <param name="From">[始点]</param>
        /// <param name="To">[終点]</param>
        /// <returns>[中間点]</returns>
        public V3 MiddlePoint(V3 From, V3 To)
        {
            // Component-wise average; e.g. (0, 0, 0) and (2, 4, 6) give (1, 2, 3).
            return (From + To) / 2;
        }

        /// <summary>
        /// 始点から終点の距離を求める
        /// </summary>
        /// <param name="From">[始点]</param>
        /// <param name="To">[終点]</param>
        /// <returns>[始点から終点の距離]</returns>
        public float Length(V3 From, V3 To)
        {
            // The order of subtraction does not affect the length, so Length(a, b) equals
            // Length(b, a).
            var tmp = From - To;
            return tmp.Length();
        }
    }
}
