/*
 * Saves and restores a PmxS model's skeleton data, either only the weight anchors or the full set,
 * to a stream or to a file. ToStream serializes a SkeletonData into memory and writes a length
 * prefix followed by those bytes; FromStream reads the prefix, collects that many bytes and
 * deserializes them. Both load paths treat empty data as success with nothing loaded, return false
 * when the data they need is absent, and otherwise load into the model. PmxSkeleton itself holds
 * only an anchor manager, which cloning copies through the manager's own Clone.
 */
using System;

using PmxLib;
using System.IO;

using CommonLib.Serialize;
using System.Windows.Forms;

namespace PmxEditor
{
    /// <summary>
    /// Holds per-model skeleton state; at present that is only the anchor manager.
    /// </summary>
    class PmxSkeleton : ICloneable
    {
        //==================================================================
        /// <summary>ウェイト重心/中心アンカー管理系</summary>
        public WeightAnchorManager AnchorManager
        {
            get;
            private set;
        }

        //==================================================================
        #region コンストラクタ系

        public PmxSkeleton()
        {
            AnchorManager = new WeightAnchorManager();
        }

        public PmxSkeleton(PmxSkeleton sk)
        {
            FromPmxSkeleton(sk);
        }

        /// <summary>
        /// Takes a clone of sk's anchor manager instead of sharing its reference; a null sk throws.
        /// </summary>
        public void FromPmxSkeleton(PmxSkeleton sk)
        {
            AnchorManager = sk.AnchorManager.Clone();
        }

        #endregion

        //==================================================================
        #region データ入力出力系

        public static void ToStream(Stream s, PmxS pmx, bool anchor = true)
        {
            // Here anchor=true means anchors only, while ToFile uses all=false for the same
            // choice, so both default to saving anchors only.
            var dt = new SkeletonData();
            if (anchor)
            {
                dt.SetData_Anchor(pmx);
            }
            else
            {
                dt.SetData_All(pmx);
            }

            using(var ms = new MemoryStream())
            {
                SerializeHelper.BinSerialize<SkeletonData>(ms, dt);
                // The prefix written next holds exactly the number of serialized bytes, which
                // FromStream uses to know how much to read.
                int ct = (int)ms.Length;

                PmxStreamHelper.WriteElement_Int32(s, ct, 4, true);
                s.Write(ms.ToArray(), 0, ct);
            }
        }

        public static bool FromStream(Stream s, PmxS pmx, bool anchor = true)
        {
            SkeletonData dt = null;
            int ct = PmxStreamHelper.ReadElement_Int32(s, 4, true);

            using(var ms = new MemoryStream())
            {
                // Reads one byte at a time and stops at end of stream, so a truncated stream hands
                // the deserializer fewer bytes than the prefix promised.
                for(int i=0; i<ct; i++)
                {
                    int val = s.ReadByte();
                    if (val < 0) { break; }

                    ms.WriteByte((byte)val);
                }

                ms.Position = 0;
                dt = SerializeHelper.BinDeserialize<SkeletonData>(ms);
            }

            // A null or empty result counts as success, and the model is left untouched.
            if (dt == null || dt.IsEmpty)
            {
                return true;
            }

            //読み込み
            if (anchor || dt.IsOnlyAnchor)
            {
                //アンカーにしか対応してない
                if (dt == null || dt.Anchor == null || dt.Anchor.Length == 0) { return false; }
                // Data stored as anchor-only is loaded this way even when the caller asked for a
                // full load.
                dt.LoadAnchorToPmx(pmx, true);
            }
            else
            {
                //完全フォーマット
                if (dt == null) { return false; }
                // The default parameter loads bones, bone morphs, bodies, joints and anchors,
                // clearing only the existing anchors first.
                dt.LoadToPmx(pmx, new SkeletonLoadParameter());
            }

            // Re-links the model's anchor manager to the newly loaded model.
            if(pmx.Skeleton != null)
            {
                pmx.Skeleton.AnchorManager.SetAnchorPmx(pmx);
            }

            return true;
        }

        public static void ToFile(string path, PmxS pmx, bool all = false)
        {
            var dt = new SkeletonData();
            if (all)
            {
                dt.SetData_All(pmx);
            }
            else
            {
                dt.SetData_Anchor(pmx);
            }

            //シリアライズで保存
            SerializeHelper.Serialize<SkeletonData>(path, dt);
        }

        public static bool FromFile(string path, PmxS pmx, bool onlyAnchor = true, Func<SkeletonData, SkeletonLoadParameter> loadProc = null)
        {
            SkeletonData dt = null;
            //パスでデシリアライズ
            dt = SerializeHelper.DeSerialize<SkeletonData>(path);

            // Unlike FromStream, a null result is not success here; it falls through and returns
            // false in either branch.
            if (dt != null && dt.IsEmpty)
            {
                return true;
            }

            //読み込み
            if (onlyAnchor || (dt != null && dt.IsOnlyAnchor))
            {
                //アンカーにしか対応してない
                if(dt == null || dt.Anchor == null || dt.Anchor.Length == 0) { return false; }
                dt.LoadAnchorToPmx(pmx, true);
            }
            else
            {
                //完全フォーマット
                if (dt == null) { return false; }
                SkeletonLoadParameter param = null;
                if(loadProc == null)
                {
                    param = new SkeletonLoadParameter();
                }
                else
                {
                    // Lets the caller pick load options after seeing the deserialized data;
                    // setting Cancel returns true without loading anything.
                    param = loadProc(dt);
                    if (param.Cancel) { return true; }
                }
                dt.LoadToPmx(pmx, param);
            }

            return true;
        }

        #endregion


        #region ICloneable メンバー

        /// <summary>
        /// クローン
        /// </summary>
        /// <returns></returns>
        public PmxSkeleton Clone()
        {
            // Both Clone methods build the copy through the copy constructor.
            return new PmxSkeleton(this);
        }

        object ICloneable.Clone()
        {
            return new PmxSkeleton(this);
        }

        #endregion

    }

    /// <summary>
    /// Options for a full skeleton load; the defaults load every part and clear only the existing
    /// anchors.
    /// </summary>
    class SkeletonLoadParameter
    {
        public bool LoadBone = true;
        public bool LoadBoneMorph = true;
        public bool LoadBody = true;
        public bool LoadJoint = true;

        public bool LoadAnchor = true;

        public bool ClearBone = false;
        public bool ClearBody = false;
        public bool ClearJoint = false;
        public bool ClearAnchor = true;

        /// <summary>
        /// Only FromFile checks this flag, after loadProc returns.
        /// </summary>
        public bool Cancel = false;
    }
}
