using System;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Camera key: distance from the target, target position, rotation (radians), view angle
    /// (degrees), projection and one interpolation curve per channel.
    /// </summary>
    public class VmdCamera : VmdFrameBase
    {
        public class CameraIPL
        {
            public VmdIplData MoveX = new VmdIplData();
            public VmdIplData MoveY = new VmdIplData();
            public VmdIplData MoveZ = new VmdIplData();
            public VmdIplData Rotate = new VmdIplData();
            public VmdIplData Distance = new VmdIplData();
            public VmdIplData Angle = new VmdIplData();
        }

        public float Distance;
        public Vector3 Position = new Vector3(0f, 0f, 0f);
        public Vector3 Rotate = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// View angle in degrees; the file holds it as a whole number.
        /// </summary>
        public float Angle;
        /// <summary>
        /// 0 = perspective, 1 = parallel projection.
        /// </summary>
        public byte Pers;
        public CameraIPL IPL = new CameraIPL();
    }
}
