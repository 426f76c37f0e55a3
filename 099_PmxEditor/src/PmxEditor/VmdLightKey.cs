/*
 * Holds light key frames (color and direction) and resolves the light at any frame. VmdLightKey
 * converts to and from the PmxLib VmdLight record, but only the frame, color and direction are
 * carried across, so its two curves keep their constructor instances. VmdLightKeyList uses the
 * same four-way lookup as the camera list: exact key, past the last key, no earlier key, or a
 * blend between the two surrounding keys. The flags on the private GetLight decide which of the
 * two channels are filled.
 */
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// 照明キー情報
    /// </summary>
    class VmdLightKey : VmdFrameKey
    {
        /// <summary>
        /// RGB
        /// </summary>
        public Color3 Color;
        /// <summary>
        /// 方向XYZ
        /// </summary>
        public Vector3 Direction;
        /// <summary>
        /// 色の補間
        /// </summary>
        public VmdCustomIpl IplCol;
        /// <summary>
        /// 方向の補間
        /// </summary>
        public VmdCustomIpl IplDir;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VmdLightKey()
            : base()
        {
            // A new key is black with a zero direction. VmdLightMotion.SetVmd uses this as its
            // frame-0 setup key.
            Color = new Color3(0, 0, 0);
            Direction = new Vector3(0, 0, 0);
            IplCol = new VmdCustomIpl();
            IplDir = new VmdCustomIpl();
        }

        /// <summary>
        /// VMDから初期化
        /// </summary>
        /// <param name="light"></param>
        /// <returns></returns>
        public static VmdLightKey FromVmdLight(VmdLight light)
        {
            // Only the frame, color and direction are read from the VMD record. IplCol and IplDir
            // stay as the fresh instances from the constructor.
            VmdLightKey key = new VmdLightKey();

            key.FrameIndex = light.FrameIndex;
            key.Color = light.Color;
            key.Direction = light.Direction;

            return key;
        }
        
        /// <summary>
        /// VMD形式に変換
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static VmdLight ToVmdLight(VmdLightKey key)
        {
            // The curves are not written out; the record gets only the frame, color and direction.
            VmdLight light = new VmdLight();

            light.FrameIndex = key.FrameIndex;
            light.Color = key.Color;
            light.Direction = key.Direction;

            return light;
        }
    }

    /// <summary>
    /// 照明キーリスト
    /// </summary>
    class VmdLightKeyList : VmdKeyList<VmdLightKey>
    {
        /// <summary>
        /// インデックスを指定してキーを取得
        /// </summary>
        /// <param name="ix">添え字番号</param>
        /// <returns>キー</returns>
        public override VmdLightKey Get(int ix)
        {
            return base.Get(ix);
        }

        /// <summary>
        /// 指定するflameIndexの色を取得
        /// </summary>
        /// <param name="frameIndex"></param>
        /// <returns></returns>
        public Color3 GetLightColor(int frameIndex)
        {
            // Only the color flag is set, so the direction is never interpolated here.
            return GetLight(frameIndex, true, false).Color;
        }

        /// <summary>
        /// 指定するflameIndexの方向を取得
        /// </summary>
        /// <param name="frameIndex"></param>
        /// <returns></returns>
        public Vector3 GetLightDirection(int frameIndex)
        {
            return GetLight(frameIndex, false, true).Direction;
        }

        /// <summary>
        /// 指定するflameIndexの色、方向を取得
        /// </summary>
        /// <param name="frameIndex"></param>
        /// <param name="col"></param>
        /// <param name="dir"></param>
        public void GetLight(int frameIndex, out Color3 col, out Vector3 dir)
        {
            VmdLight light = GetLight(frameIndex, true, true);
            col = light.Color;
            dir = light.Direction;
        }

        /// <summary>
        /// 指定するflameIndexの色、方向を取得
        /// </summary>
        /// <param name="frameIndex"></param>
        /// <param name="col">色を取得するか</param>
        /// <param name="dir">方向を取得するか</param>
        private VmdLight GetLight(int frameIndex, bool col, bool dir)
        {
            // Channels whose flag is false keep whatever a new VmdLight holds.
            VmdLight light = new VmdLight();
            int count = m_keyList.Count;
            VmdLightKey cur = null;
            int ix = FindFrameIndex(frameIndex);
            if (ix >= 0)
            {
                cur = m_keyList[ix];
                if (col)
                {
                    light.Color = cur.Color;
                }
                if (dir)
                {
                    light.Direction = cur.Direction;
                }
            }
            else
            {
                // As in the camera list, a negative result from FindFrameIndex is complemented to
                // get the index of the first key after the frame.
                int ix2 = ~ix;
                if (ix2 >= count)
                {
                    // Past the last key, its values are held.
                    cur = m_keyList[count - 1];
                    if (col)
                    {
                        light.Color = cur.Color;
                    }
                    if (dir)
                    {
                        light.Direction = cur.Direction;
                    }
                }
                else if (m_keyList[ix2].PreFrameIndex == -1 || ix2 <= 0)
                {
                    // 前がない場合

                    cur = m_keyList[ix2];
                    // When there is no earlier key, or PreFrameIndex is -1, the following key's
                    // values are used unblended.
                    if (col)
                    {
                        light.Color = cur.Color;
                    }
                    if (dir)
                    {
                        light.Direction = cur.Direction;
                    }
                }
                else
                {
                    VmdLightKey pre = m_keyList[ix2 - 1];
                    VmdLightKey key = m_keyList[ix2];

                    // One blend factor is computed from where the frame sits between the two keys,
                    // then reshaped by the later key's curves.
                    float cf = VmdCustomIpl.GetIplCf_Frame(frameIndex, pre.FrameIndex, key.FrameIndex);

                    if (col)
                    {
                        // The three color components are blended separately but all through the
                        // same IplCol curve.
                        light.Color.Red = VmdCustomIpl.GetIplValue(pre.Color.Red, key.Color.Red, key.IplCol.GetCf(cf));
                        light.Color.Green = VmdCustomIpl.GetIplValue(pre.Color.Green, key.Color.Green, key.IplCol.GetCf(cf));
                        light.Color.Blue = VmdCustomIpl.GetIplValue(pre.Color.Blue, key.Color.Blue, key.IplCol.GetCf(cf));
                    }
                    if (dir)
                    {
                        // The direction is blended as a whole vector through the vector overload
                        // with IplDir.
                        light.Direction = VmdCustomIpl.GetIplValue(pre.Direction, key.Direction, key.IplDir.GetCf(cf));
                    }
                }
            }

            return light;
        }
    }
}
