/*
 * Holds a local frame as three axis vectors, which start as the world X, Y and Z axes. SetAxisXY,
 * SetAxisYZ and SetAxisZX build a perpendicular frame from two given directions using cross
 * products. RotateAxis turns the frame by a matrix, and each of these ends with Normalize.
 * GetFrameRotation packs the axes into the rows of a matrix. The CalsRotateState methods pass two
 * axes and the matching world axes to PEPlugin.SDX.Q.Dir and return the result as a quaternion.
 */
using System;

namespace PmxEditor
{
    /// <summary>
    /// ローカル座標系情報
    /// </summary>
    class FrameAxis
    {
        SlimDX.Vector3 m_x;
        SlimDX.Vector3 m_y;
        SlimDX.Vector3 m_z;

        public SlimDX.Vector3 X
        {
            get
            {
                return m_x;
            }
        }
        public SlimDX.Vector3 Y
        {
            get
            {
                return m_y;
            }
        }
        public SlimDX.Vector3 Z
        {
            get
            {
                return m_z;
            }
        }

        /// <summary>
        /// 座標系情報を初期化する
        /// </summary>
        public FrameAxis()
        {
            Clear();
        }
        public void Clear()
        {
            m_x = SlimDX.Vector3.UnitX;
            m_y = SlimDX.Vector3.UnitY;
            m_z = SlimDX.Vector3.UnitZ;
        }
        public void Normalize()
        {
            // Falls back to the identity frame only when all three axes are zero; otherwise each
            // axis is scaled to unit length.
            if (m_x == SlimDX.Vector3.Zero && m_y == SlimDX.Vector3.Zero && m_z == SlimDX.Vector3.Zero)
            {
                Clear();
                return;
            }
            m_x.Normalize();
            m_y.Normalize();
            m_z.Normalize();
        }
        public void SetAxis(ref SlimDX.Vector3 x, ref SlimDX.Vector3 y, ref SlimDX.Vector3 z)
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }

        /// <summary>
        /// XY座標系
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SetAxisXY(ref SlimDX.Vector3 x, ref SlimDX.Vector3 y, bool rev = false)
        {
            // 外積を取ってさらに求めた軸でZ軸を決定する
            SlimDX.Vector3 z;
            // The third axis comes from the two inputs, and then one input is rebuilt from it so
            // all three are perpendicular. Without rev, x is kept and y is replaced; with rev, y
            // is kept and x is replaced. Example: x (1,0,0) and y (1,1,0) give z (0,0,1) and y'
            // (0,1,0); with rev, x' is (1,-1,0) before normalizing.
            SlimDX.Vector3.Cross(ref x, ref y, out z);
            if (rev)
            {
                SlimDX.Vector3 tx;
                SlimDX.Vector3.Cross(ref y, ref z, out tx);
                SetAxis(ref tx, ref y, ref z);
            }
            else
            {
                SlimDX.Vector3 ty;
                SlimDX.Vector3.Cross(ref z, ref x, out ty);
                SetAxis(ref x, ref ty, ref z);
            }
            Normalize();
        }
        /// <summary>
        /// YZ座標系
        /// </summary>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public void SetAxisYZ(ref SlimDX.Vector3 y, ref SlimDX.Vector3 z, bool rev = false)
        {
            SlimDX.Vector3 x;
            // Same scheme for Y and Z: x = y × z. Without rev, y is kept and z is rebuilt as x ×
            // y; with rev, z is kept and y is rebuilt as z × x.
            SlimDX.Vector3.Cross(ref y, ref z, out x);
            if (rev)
            {
                SlimDX.Vector3 ty;
                SlimDX.Vector3.Cross(ref z, ref x, out ty);
                SetAxis(ref x, ref ty, ref z);
            }
            else
            {
                SlimDX.Vector3 tz;
                SlimDX.Vector3.Cross(ref x, ref y, out tz);
                SetAxis(ref x, ref y, ref tz);
            }
            Normalize();
        }
        /// <summary>
        /// ZX座標系
        /// </summary>
        /// <param name="z"></param>
        /// <param name="x"></param>
        public void SetAxisZX(ref SlimDX.Vector3 z, ref SlimDX.Vector3 x, bool rev = false)
        {
            SlimDX.Vector3 y;
            // Same scheme for Z and X: y = z × x. Without rev, z is kept and x is rebuilt as y ×
            // z; with rev, x is kept and z is rebuilt as x × y.
            SlimDX.Vector3.Cross(ref z, ref x, out y);
            if (rev)
            {
                SlimDX.Vector3 tz;
                SlimDX.Vector3.Cross(ref x, ref y, out tz);
                SetAxis(ref x, ref y, ref tz);
            }
            else
            {
                SlimDX.Vector3 tx;
                SlimDX.Vector3.Cross(ref y, ref z, out tx);
                SetAxis(ref tx, ref y, ref z);
            }
            Normalize();
        }

        /// <summary>
        /// 回転した場合の座標系を求める
        /// </summary>
        /// <param name="rm"></param>
        /// <returns></returns>
        public void RotateAxis(ref SlimDX.Matrix rm)
        {
            SlimDX.Vector3 tx;
            // TransformNormal ignores the matrix's translation, so only its rotation and scale
            // affect the axes; the Normalize call afterwards removes any scale.
            SlimDX.Vector3.TransformNormal(ref m_x, ref rm, out tx);

            SlimDX.Vector3 ty;
            SlimDX.Vector3.TransformNormal(ref m_y, ref rm, out ty);

            SlimDX.Vector3 tz;
            SlimDX.Vector3.TransformNormal(ref m_z, ref rm, out tz);

            SetAxis(ref tx, ref ty, ref tz);
            Normalize();
        }

        /// <summary>
        /// XY座標に対する回転情報を求める
        /// </summary>
        /// <returns></returns>
        public SlimDX.Quaternion CalsRotateStateXY()
        {
            SlimDX.Quaternion q1 = PEPlugin.SDX.Q.Dir(m_x, m_y, SlimDX.Vector3.UnitX, SlimDX.Vector3.UnitY).ToQuaternion();
            return q1;
        }
        /// <summary>
        /// YZ座標に対する回転情報を求める
        /// </summary>
        /// <returns></returns>
        public SlimDX.Quaternion CalsRotateStateYZ()
        {
            SlimDX.Quaternion q1 = PEPlugin.SDX.Q.Dir(m_y, m_z, SlimDX.Vector3.UnitY, SlimDX.Vector3.UnitZ).ToQuaternion();
            return q1;
        }
        /// <summary>
        /// ZX座標に対する回転情報を求める
        /// </summary>
        /// <returns></returns>
        public SlimDX.Quaternion CalsRotateStateZX()
        {
            SlimDX.Quaternion q1 = PEPlugin.SDX.Q.Dir(m_z, m_x, SlimDX.Vector3.UnitZ, SlimDX.Vector3.UnitX).ToQuaternion();
            return q1;
        }

        public void GetFrameRotation(out SlimDX.Matrix vm)
        {
            // SlimDX multiplies row vectors by matrices, so a local vector (a, b, c) times this
            // matrix gives a·X + b·Y + c·Z, its direction in the parent frame. The fourth row and
            // column stay as in the identity.
            vm = SlimDX.Matrix.Identity;
            vm.set_Rows(0, new SlimDX.Vector4(m_x, 0f));
            vm.set_Rows(1, new SlimDX.Vector4(m_y, 0f));
            vm.set_Rows(2, new SlimDX.Vector4(m_z, 0f));
        }
    }
}
