using System;
using System.Collections.Generic;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// Display and IK on/off key of a model motion, with the IK bones given by bone index. The
    /// motion file names the IK bones; FromVmdVisibleIK turns the names into indices.
    /// </summary>
    class VmdVisibleIKKey : VmdFrameKey
    {
        public class IK
        {
            /// <summary>
            /// Index of the IK bone, or -1 when the model has no bone of that name.
            /// </summary>
            public int IKBoneIndex = -1;
            public bool Enable = true;
        }

        public bool Visible = true;
        public IK[] IKEnable = new IK[0];

        /// <summary>
        /// Key from a motion file entry. boneNameTable maps bone name to index; names it lacks
        /// give index -1, so every entry of the file is kept.
        /// </summary>
        public static VmdVisibleIKKey FromVmdVisibleIK(VmdVisibleIK vik, Dictionary<string, int> boneNameTable)
        {
            var key = new VmdVisibleIKKey();
            key.FrameIndex = vik.FrameIndex;
            key.Visible = vik.Visible;
            key.IKEnable = new IK[vik.IKList.Count];
            for (int i = 0; i < vik.IKList.Count; i++)
            {
                var ik = new IK();
                int bx;
                ik.IKBoneIndex = boneNameTable.TryGetValue(vik.IKList[i].IKName, out bx) ? bx : -1;
                ik.Enable = vik.IKList[i].Enable;
                key.IKEnable[i] = ik;
            }
            return key;
        }
    }
}
