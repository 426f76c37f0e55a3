/*
 * Holds camera key frames and answers what the camera looks like at any frame. VmdCameraKey stores
 * one key: distance, position, rotation, view angle, and a separate interpolation curve for each
 * of these channels. It converts to and from the PmxLib VmdCamera record. VmdCameraKeyList looks
 * up the requested frame with FindFrameIndex and then picks one of four cases: an exact key, a
 * frame past the last key, a frame with no usable earlier key, or a frame between two keys. In the
 * last case each requested channel is blended with the later key's curve. The public accessors
 * pass flags so that only the channels they return are computed.
 */
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// カメラのキー情報1つ分を取りまとめるクラス
    /// </summary>
    class VmdCameraKey : VmdFrameKey
    {
        /// <summary>
        /// カメラまでの距離
        /// </summary>
        public float Distance;
        /// <summary>
        /// 位置情報
        /// </summary>
        public SlimDX.Vector3 Position;
        /// <summary>
        /// 回転情報
        /// </summary>
        public SlimDX.Vector3 Rotate;
        /// <summary>
        /// 視野角
        /// </summary>
        public float Angle;
        /// <summary>
        /// 位置のX補間
        /// </summary>
        public VmdCustomIpl IplX;
        /// <summary>
        /// 位置のY補間
        /// </summary>
        public VmdCustomIpl IplY;
        /// <summary>
        /// 位置のZ補間
        /// </summary>
        public VmdCustomIpl IplZ;
        /// <summary>
        /// 回転の回転軸補間
        /// </summary>
        public VmdCustomIpl IplR;
        /// <summary>
        /// 距離の補間
        /// </summary>
        public VmdCustomIpl IplDist;
        /// <summary>
        /// 視野角の補間
        /// </summary>
        public VmdCustomIpl IplAngle;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VmdCameraKey()
            : base()
        {
            // These values are what a key gets when nothing overwrites them, for example the
            // frame-0 setup key that VmdCameraMotion.SetVmd adds. With Distance -35, which is
            // below zero, GetCameraState takes Position as the look-at target and places the eye
            // 35 units back along the view axis.
            Position = new SlimDX.Vector3(0.0f, 10.0f, 0.0f);
            Rotate = new SlimDX.Vector3(0.0f, 0.0f, 0.0f);
            Distance = -35;
            Angle = 45;
            // Each channel gets its own curve instance. FromVmdCamera fills these existing objects
            // through FromIplData, so they must already be created here.
            IplX = new VmdCustomIpl();
            IplY = new VmdCustomIpl();
            IplZ = new VmdCustomIpl();
            IplR = new VmdCustomIpl();
            IplDist = new VmdCustomIpl();
            IplAngle = new VmdCustomIpl();
        }

        /// <summary>
        /// VmdCameraで初期化
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        public static VmdCameraKey FromVmdCamera(VmdCamera camera)
        {
            VmdCameraKey key = new VmdCameraKey();

            // FrameIndex is copied unscaled; VmdCameraMotion.SetVmd multiplies it by its
            // frame-rate factor after this call returns.
            key.FrameIndex = camera.FrameIndex;
            key.Distance = camera.Distance;
            key.Position = camera.Position;
            key.Rotate = camera.Rotate;
            key.Angle = camera.Angle;

            // Each curve is loaded into the instance made by the constructor, one VMD
            // interpolation block per channel: MoveX, MoveY, MoveZ, Rotate, Distance and Angle.
            key.IplX.FromIplData(camera.IPL.MoveX);
            key.IplY.FromIplData(camera.IPL.MoveY);
            key.IplZ.FromIplData(camera.IPL.MoveZ);
            key.IplR.FromIplData(camera.IPL.Rotate);
            key.IplDist.FromIplData(camera.IPL.Distance);
            key.IplAngle.FromIplData(camera.IPL.Angle);

            return key;
        }

        /// <summary>
        /// VMD形式に変換
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static VmdCamera ToVmdCamera(VmdCameraKey key)
        {
            // Mirrors FromVmdCamera. The same scalar fields are written to a new record, and each
            // curve is turned back into its IPL block.
            VmdCamera camera = new VmdCamera();

            camera.FrameIndex = key.FrameIndex;
            camera.Distance = key.Distance;
            camera.Position = key.Position;
            camera.Rotate = key.Rotate;
            camera.Angle = key.Angle;

            camera.IPL.MoveX = key.IplX.ToIplData();
            camera.IPL.MoveY = key.IplY.ToIplData();
            camera.IPL.MoveZ = key.IplZ.ToIplData();
            camera.IPL.Rotate = key.IplR.ToIplData();
            camera.IPL.Distance = key.IplDist.ToIplData();
            camera.IPL.Angle = key.IplAngle.ToIplData();

            return camera;
        }
    }

    /// <summary>
    /// カメラのキー情報を保持するクラス
    /// </summary>
    class VmdCameraKeyList : VmdKeyList<VmdCameraKey>
    {
        /// <summary>
        /// 指定の添え字のキー情報を取得
        /// </summary>
        /// <param name="ix">添え字番号</param>
        /// <returns>カメラキー
        /// もし、添え字が範囲外であればnull</returns>
        public override VmdCameraKey Get(int ix)
        {
            return base.Get(ix);
        }

        /// <summary>
        /// 指定フレームの位置を取得
        /// </summary>
        /// <param name="frameIndex">フレーム数</param>
        /// <returns>カメラ位置</returns>
        public SlimDX.Vector3 GetPosition(int frameIndex)
        {
            // Only posFlag is set, so the other channels are never interpolated. Their fields keep
            // the placeholder values built in GetPose.
            return GetPose(frameIndex, false, true, false, false).Position;
        }

        /// <summary>
        /// 指定フレームの回転を取得
        /// </summary>
        /// <param name="frameIndex">フレーム数</param>
        /// <returns>カメラ回転</returns>
        public SlimDX.Vector3 GetRotate(int frameIndex)
        {
            return GetPose(frameIndex, false, false, true, false).Rotate;
        }

        /// <summary>
        /// 指定フレームの情報を取得
        /// </summary>
        /// <param name="frameIndex">フレーム数</param>
        public void GetPose(int frameIndex, out float d,  out SlimDX.Vector3 pos, out SlimDX.Vector3 r, out float ang)
        {
            // All four flags are set, so every channel is resolved for the frame.
            Pose res = GetPose(frameIndex, true, true, true, true);
            d = res.Distance;
            pos = res.Position;
            r = res.Rotate;
            ang = res.Angle;
        }

        /// <summary>
        /// 指定フレームの情報を取得
        /// </summary>
        /// <param name="frameIndex">フレーム数</param>
        /// <param name="distFlag">距離を取得するか</param>
        /// <param name="posFlag">位置を取得するか</param>
        /// <param name="rFlag">回転を取得するか</param>
        /// <param name="angFlag">アングルを取得するか</param>
        /// <returns></returns>
        private Pose GetPose(int frameIndex, bool distFlag, bool posFlag, bool rFlag, bool angFlag)
        {
            VmdCameraKey cur = null;
            // These placeholders (distance 0, zero vectors, angle 45) are returned for any channel
            // whose flag is false. They differ from the VmdCameraKey constructor defaults.
            Pose pose = new Pose(0.0f, new SlimDX.Vector3(0, 0, 0), new SlimDX.Vector3(0, 0, 0), 45.0f);

            int count = m_keyList.Count;
            // A non-negative result is an exact key index. A negative result is used below as the
            // bitwise complement of the insertion point.
            int ix = this.FindFrameIndex(frameIndex);

            // The query frame has its own key, so its values are used directly with no
            // interpolation.
            if (ix >= 0)
            {
                cur = m_keyList[ix];

                if (distFlag)
                {
                    pose.Distance = cur.Distance;
                }
                if (posFlag)
                {
                    pose.Position = cur.Position;
                }
                if (rFlag)
                {
                    pose.Rotate = cur.Rotate;
                }
                if (angFlag)
                {
                    pose.Angle = cur.Angle;
                }
            }
            else
            {
                // ix2 is the index of the first key after the query frame. Example: with keys at
                // frames 0, 10 and 30, a query for frame 20 gives ix2 = 2, so it lies between keys
                // 1 and 2.
                int ix2 = ~ix;
                // The query lies beyond every key. The last key's values are held. With the
                // example keys, frame 40 gives ix2 = 3, which equals count.
                if (ix2 >= count)
                {
                    cur = m_keyList[count - 1];

                    if (distFlag)
                    {
                        pose.Distance = cur.Distance;
                    }
                    if (posFlag)
                    {
                        pose.Position = cur.Position;
                    }
                    if (rFlag)
                    {
                        pose.Rotate = cur.Rotate;
                    }
                    if (angFlag)
                    {
                        pose.Angle = cur.Angle;
                    }
                }
                else if (m_keyList[ix2].PreFrameIndex == -1 || ix2 <= 0)
                {
                    // 前がない場合

                    cur = m_keyList[ix2];

                    // The values of the key after the query frame are held unchanged. A
                    // PreFrameIndex of -1 on that key is treated the same as having no earlier key
                    // in the list.
                    if (distFlag)
                    {
                        pose.Distance = cur.Distance;
                    }
                    if (posFlag)
                    {
                        pose.Position = cur.Position;
                    }
                    if (rFlag)
                    {
                        pose.Rotate = cur.Rotate;
                    }
                    if (angFlag)
                    {
                        pose.Angle = cur.Angle;
                    }
                }
                else
                {
                    // pre and key bracket the query frame. In the 0/10/30 example, pre is the
                    // frame-10 key and key is the frame-30 key.
                    VmdCameraKey pre = m_keyList[ix2 - 1];
                    VmdCameraKey key = m_keyList[ix2];

                    // cf is computed once from the query frame's place between the two key frames.
                    // Each channel then reshapes it with the later key's curve through GetCf, so
                    // the curves stored on a key govern the segment that ends at that key.
                    float cf = VmdCustomIpl.GetIplCf_Frame(frameIndex, pre.FrameIndex, key.FrameIndex);

                    if (distFlag)
                    {
                        pose.Distance = VmdCustomIpl.GetIplValue(pre.Distance, key.Distance, key.IplDist.GetCf(cf));
                    }

                    if (distFlag)
                    {
                        pose.Distance = VmdCustomIpl.GetIplValue(pre.Distance, key.Distance, key.IplDist.GetCf(cf));
                    }
                    if (posFlag)
                    {
                        // Each axis is blended on its own with its own curve: X with IplX, Y with
                        // IplY, Z with IplZ.
                        pose.Position.X = VmdCustomIpl.GetIplValue(pre.Position.X, key.Position.X, key.IplX.GetCf(cf));
                        pose.Position.Y = VmdCustomIpl.GetIplValue(pre.Position.Y, key.Position.Y, key.IplY.GetCf(cf));
                        pose.Position.Z = VmdCustomIpl.GetIplValue(pre.Position.Z, key.Position.Z, key.IplZ.GetCf(cf));
                    }
                    if (rFlag)
                    {
                        // All three rotation components share the single IplR curve and are
                        // blended through the vector overload of GetIplValue.
                        pose.Rotate = VmdCustomIpl.GetIplValue(pre.Rotate, key.Rotate, key.IplR.GetCf(cf));
                    }
                    if (angFlag)
                    {
                        pose.Angle = VmdCustomIpl.GetIplValue(pre.Angle, key.Angle, key.IplAngle.GetCf(cf));
                    }
                }
            }

            return pose;
        }

        /// <summary>
        /// カメラ情報を各フレームにおけるパラメータに変換したもの
        /// </summary>
        private struct Pose
        {
            public float Distance;
            public SlimDX.Vector3 Position;
            public SlimDX.Vector3 Rotate;
            public float Angle;

            public Pose(float d, SlimDX.Vector3 pos, SlimDX.Vector3 r, float ang)
            {
                Distance = d;
                Position = pos;
                Rotate = r;
                Angle = ang;
            }
        }
    }
}
