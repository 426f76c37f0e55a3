/*
 * Builds the camera's key list from a VMD and turns the pose at a frame into eye, target and up
 * vectors for rendering. SetVmd empties the list and seeds it with a default key at frame 0. It
 * then adds each VMD camera record with its frame scaled by m_fps / m_baseFrameCount, normalizes
 * the list, and records the last scaled frame. GetCameraState asks VmdCameraKeyList for all four
 * channels and converts the rotation and distance into view vectors.
 */
using System;
using System.Linq;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// カメラモーション管理クラス
    /// </summary>
    class VmdCameraMotion : VmdMotionFrameBase
    {
        #region member
        /// <summary>
        /// カメラ情報
        /// </summary>
        private VmdCameraKeyList CameraKey;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VmdCameraMotion()
        {
            // Clear runs Initialize and then SetVmd on an empty Vmd, so a new object starts with
            // only the default frame-0 key.
            Clear();
        }

        #region Clear
        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            CameraKey = new VmdCameraKeyList();
            m_existMotions = false;
        }

        /// <summary>
        /// モーションデータ初期化
        /// </summary>
        public void Clear()
        {
            Initialize();
            // SetVmd calls Initialize again itself. Clear's own call is followed by a second fresh
            // list.
            SetVmd(new Vmd());
        }
        #endregion

        #region Load

        /// <summary>
        /// モーションを読み込んで反映
        /// </summary>
        /// <param name="vmd">モーション</param>
        public override void SetVmd(PmxLib.Vmd vmd)
        {
            m_existMotions = false;

            // This is integer division. If m_fps were 60 and m_baseFrameCount 30, m would be 2,
            // and VMD frame 15 would be stored as frame 30.
            int m = m_fps / m_baseFrameCount;
            Initialize();

            // セットアップ
            {
                // The setup key gives frames before the first VMD key a value. A VMD record at
                // frame 0 replaces it through the FindFrameIndex and RemoveAt check below.
                VmdCameraKey ckey = new VmdCameraKey();
                ckey.FrameIndex = 0;
                CameraKey.Add(ckey);
            }

            int last = 0;

            // 各フレームを作成
            #region CameraKey

            int count = vmd.CameraList.Count;
            for (int i = 0; i < count; i++)
            {
                VmdCameraKey ckey = VmdCameraKey.FromVmdCamera(vmd.CameraList[i]);
                ckey.FrameIndex *= m;

                // When a key already exists at the same scaled frame, it is removed first. A later
                // record at that frame therefore wins over an earlier one.
                int ix = CameraKey.FindFrameIndex(ckey.FrameIndex);
                if (ix >= 0)
                {
                    CameraKey.RemoveAt(ix);
                }
                CameraKey.Add(ckey);

                last = Math.Max(last, ckey.FrameIndex);
            }
            // Only real VMD records set m_existMotions. The setup key alone leaves it false.
            if (count > 0)
            {
                m_existMotions = true;
            }
            #endregion

            // Normalize runs once, after every key is added, before m_lastFrame is set and the
            // base class is told.
            CameraKey.Normalize();
            m_lastFrame = last;

            base.SetVmd(vmd);
        }
        #endregion

        /// <summary>
        /// カメラ情報を取得
        /// </summary>
        /// <param name="frameIndex">フレーム数</param>
        /// <param name="pos">カメラ位置</param>
        /// <param name="target">カメラの視線先</param>
        /// <param name="up">カメラの上向きベクトル</param>
        /// <param name="angle">視野角</param>
        public void GetCameraState(int frameIndex, out Vector3 pos, out Vector3 target, out Vector3 up, out float angle)
        {
            float dist;
            Vector3 cpos, crot;
            CameraKey.GetPose(frameIndex, out dist, out cpos, out crot, out angle);

            // All three angles are negated before building the yaw/pitch/roll matrix, which maps X
            // to pitch, Y to yaw and Z to roll.
            Matrix rmrix = Matrix.RotationYawPitchRoll(-crot.Y, -crot.X, -crot.Z);
            Vector3 v = Vector3.TransformNormal(Vector3.UnitZ, rmrix);
            // The eye is offset along the rotated +Z axis by the distance. Example with zero
            // rotation and distance -35: v is (0, 0, 1), so pos = cpos + (0, 0, -35).
            pos = cpos + dist * v;
            // With a negative distance the eye looks back at the stored position. Otherwise the
            // target is one unit ahead of the eye along v; at distance 0 this means pos = cpos and
            // target = cpos + v.
            if (dist < 0)
            {
                target = cpos;
            }
            else
            {
                target = pos + v;
            }
            up = Vector3.TransformNormal(Vector3.UnitY, rmrix);
        }
    }
}
