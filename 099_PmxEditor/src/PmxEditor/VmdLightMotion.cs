/*
 * Builds the light's key list from a VMD and returns the light color and direction at a frame.
 * SetVmd follows the same steps as the camera motion: a fresh list, a default frame-0 key, VMD
 * records added with scaled frames where same-frame duplicates are replaced, then Normalize, then
 * the last frame is stored. SetInitializeLight swaps in a list with a single given key instead.
 */
using System;
using System.Linq;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// 照明モーション管理クラス
    /// </summary>
    class VmdLightMotion : VmdMotionFrameBase
    {
        #region member
        /// <summary>
        /// キーフレーム
        /// </summary>
        private VmdLightKeyList LightKey;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VmdLightMotion()
        {
            // Clear goes straight to SetVmd with an empty Vmd, and SetVmd runs Initialize itself.
            Clear();
        }

        #region Clear
        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            LightKey = new VmdLightKeyList();
            m_existMotions = false;
        }

        /// <summary>
        /// モーションデータ初期化
        /// </summary>
        public void Clear()
        {
            SetVmd(new Vmd());
        }

        /// <summary>
        /// ライトの色を変更（モーション作成時に利用）
        /// </summary>
        /// <param name="col"></param>
        /// <param name="dir"></param>
        public void SetInitializeLight(Color3 col, Vector3 dir)
        {
            // This replaces the whole key list with one frame-0 key and sets m_lastFrame to 0. It
            // does not change m_existMotions and does not call base.SetVmd.
            LightKey = new VmdLightKeyList();
            VmdLightKey key = new VmdLightKey();
            key.Color = col;
            key.Direction = dir;
            key.FrameIndex = 0;

            LightKey.Add(key);

            m_lastFrame = 0;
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

            // Integer frame-scale factor, the same one the camera motion uses. Every VMD frame is
            // multiplied by it.
            int m = m_fps / m_baseFrameCount;
            Initialize();

            // セットアップ
            {
                // The setup key is black with a zero direction. A VMD record at frame 0 replaces
                // it.
                VmdLightKey lkey = new VmdLightKey();
                lkey.FrameIndex = 0;
                LightKey.Add(lkey);
            }

            int last = 0;

            // LightKey
            int count = vmd.LightList.Count;
            for (int i = 0; i < count; i++)
            {
                VmdLightKey lkey = VmdLightKey.FromVmdLight(vmd.LightList[i]);
                lkey.FrameIndex *= m;

                // A record whose scaled frame already has a key replaces that key, so the last
                // record for a frame wins.
                int ix = LightKey.FindFrameIndex(lkey.FrameIndex);
                if (ix >= 0)
                {
                    LightKey.RemoveAt(ix);
                }
                LightKey.Add(lkey);

                last = Math.Max(last, lkey.FrameIndex);
            }
            // m_existMotions depends only on the VMD holding light records, not on the setup key.
            if (count > 0)
            {
                m_existMotions = true;
            }

            LightKey.Normalize();
            m_lastFrame = last;

            base.SetVmd(vmd);
        }
        #endregion

        /// <summary>
        /// 照明情報を取得
        /// </summary>
        /// <param name="frameIndex"></param>
        /// <param name="col"></param>
        /// <param name="dir"></param>
        public void GetLightState(int frameIndex, out Color3 col, out Vector3 dir)
        {
            // All lookup and blending is done in VmdLightKeyList.GetLight with both channels
            // requested.
            LightKey.GetLight(frameIndex, out col, out dir);
        }
    }
}
