using System;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Bone key of a motion: bone name, translation, rotation and one interpolation curve per
    /// translation axis and for the rotation.
    /// </summary>
    public class VmdMotion : VmdFrameBase
    {
        public class MotionIPL
        {
            public VmdIplData MoveX = new VmdIplData();
            public VmdIplData MoveY = new VmdIplData();
            public VmdIplData MoveZ = new VmdIplData();
            public VmdIplData Rotate = new VmdIplData();
        }

        public string Name = "";
        public Vector3 Position = new Vector3(0f, 0f, 0f);
        public Quaternion Rotate = new Quaternion(0f, 0f, 0f, 1f);
        public MotionIPL IPL = new MotionIPL();
        /// <summary>
        /// Physics is switched off for the bone from this key on.
        /// </summary>
        public bool PhysicsOff;
    }
}
