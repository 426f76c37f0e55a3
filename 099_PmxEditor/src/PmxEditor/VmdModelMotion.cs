/*
 * Maps a VMD's bone, morph and visible/IK records onto the key lists of a PMX model and applies
 * the result to its transform objects. Bone and morph records are matched to model indices through
 * name tables; names the model lacks are skipped. SetVmd seeds a frame-0 key in every list, adds
 * the records with frames scaled by m_fps / m_baseFrameCount, and normalizes the lists. When
 * PreLoad is set, it also precomputes per-frame bone matrices and morph values in
 * MotionPreLoadManager. UpdateBoneState writes each bone's local transform for a frame, either
 * from that cache or by evaluating the keys. TransformBone then asks TransformModel to transform
 * bones, with an optional physics callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// PMX用VMD読込/補間クラス
    /// </summary>
    class VmdModelMotion : VmdMotionFrameBase
    {
        #region protected member
        /// <summary>
        /// モデル
        /// </summary>
        private Pmx m_pmx;
        /// <summary>
        /// モデルの座標変換クラス
        /// </summary>
        private TransformModel m_transModel;
        /// <summary>
        /// ボーンモーション
        /// </summary>
        public VmdBoneKeyList[] BoneKeys;
        /// <summary>
        /// 表情モーション
        /// </summary>
        public VmdMorphKeyList[] MorphKeys;
        /// <summary>
        /// IKモーション
        /// </summary>
        public VmdVisibleIKKeyList VisibleIKKeys;
        /// <summary>
        /// ボーン名リスト
        /// </summary>
        private Dictionary<string, int> m_boneNameTable;
        /// <summary>
        /// 表情名リスト
        /// </summary>
        private Dictionary<string, int> m_morphNameTable;
        /// <summary>
        /// モーフィング実行クラス
        /// </summary>
        private TransformMorphing m_morph;
        /// <summary>
        /// ボーン座標先読みマネージャ
        /// </summary>
        private MotionPreLoadManager m_preLoadManager;
        /// <summary>
        /// 座標行列先読みするか
        /// </summary>
        public bool PreLoad;
        #endregion

        #region property
        /// <summary>
        /// モデルデータ取得
        /// </summary>
        public Pmx Pmx { get { return m_pmx; } }
        /// <summary>
        /// モデル変換クラス取得
        /// </summary>
        public TransformModel TransformModel { get { return m_transModel; } }
        /// <summary>
        /// モーフィング実行クラス取得
        /// </summary>
        public TransformMorphing Morph { get { return m_morph; } }
        /// <summary>
        /// ボーン座標先読みマネージャ取得
        /// </summary>
        private MotionPreLoadManager PreLoadManager
        {
            // The manager is created lazily on first access, so code that only checks
            // m_preLoadManager does not create it.
            get
            {
                if (m_preLoadManager == null)
                {
                    m_preLoadManager = new MotionPreLoadManager();
                }
                return m_preLoadManager;
            }
            set
            {
                m_preLoadManager = value;
            }
        }
        #endregion

        #region method

        #region ///// constructor
        public VmdModelMotion(PmxLib.Pmx pmx)
        {
            Initialize(pmx);
        }

        public VmdModelMotion(TransformModel trans, TransformMorphing morph)
        {
            Initialize(trans, morph);
        }
        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="pmx">モデルデータ</param>
        public void Initialize(PmxLib.Pmx pmx)
        {
            // The TransformModel and TransformMorphing created here both come from the same Pmx
            // that the key lists and name tables are built from.
            m_pmx = pmx;
            m_transModel = new TransformModel(m_pmx);
            InitializeKeys();
            InitializeNameTable();
            m_morph = new TransformMorphing(m_pmx);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="trans">モデル座標変換クラス</param>
        /// <param name="morph">モーフィング実行クラス</param>
        public void Initialize(TransformModel trans, TransformMorphing morph)
        {
            m_transModel = trans;
            m_morph = morph;
            // The model is taken from morph.Pmx, not from trans.
            UpdatePmx(morph.Pmx);
        }

        /// <summary>
        /// モデルデータを更新して初期化
        /// </summary>
        /// <param name="pmx"></param>
        public void UpdatePmx(PmxLib.Pmx pmx)
        {
            // Only the key lists and name tables are rebuilt here; m_transModel and m_morph stay
            // as they are.
            m_pmx = pmx;
            InitializeKeys();
            InitializeNameTable();
        }

        #region ///// inner method
        /// <summary>
        /// モーションデータ初期化
        /// </summary>
        private void InitializeKeys()
        {
            // With no model, the arrays from any earlier call are left in place.
            if (m_pmx == null) return;

            int boneCount = m_pmx.BoneList.Count;
            
            // BoneKeys[i] belongs to BoneList[i], and MorphKeys[i] to MorphList[i]. The name
            // tables and UpdateBoneState rely on this index match.
            BoneKeys = new VmdBoneKeyList[boneCount];
            for (int i = 0; i < boneCount; i++)
            {
                BoneKeys[i] = new VmdBoneKeyList();
            }

            int exCount = m_pmx.MorphList.Count;
            MorphKeys = new VmdMorphKeyList[exCount];
            for (int i = 0; i < exCount; i++)
            {
                MorphKeys[i] = new VmdMorphKeyList();
            }

            VisibleIKKeys = new VmdVisibleIKKeyList();
            m_existMotions = false;
        }

        /// <summary>
        /// ボーン名、表情名テーブル初期化
        /// </summary>
        private void InitializeNameTable()
        {
            if (m_pmx == null) return;

            // ボーン名
            m_boneNameTable = new Dictionary<string, int>();
            int boneCount = m_pmx.BoneList.Count;
            for (int i = 0; i < boneCount; i++)
            {
                string key = m_pmx.BoneList[i].Name;
                // When two bones share a name, only the first index is stored, so VMD records for
                // that name always go to the first bone.
                if (!m_boneNameTable.ContainsKey(key))
                {
                    m_boneNameTable.Add(key, i);
                }
            }

            // 表情名
            m_morphNameTable = new Dictionary<string, int>();
            int morphCount = m_pmx.MorphList.Count;
            for (int i = 0; i < morphCount; i++)
            {
                string key = m_pmx.MorphList[i].Name;
                if (!m_morphNameTable.ContainsKey(key))
                {
                    m_morphNameTable.Add(m_pmx.MorphList[i].Name, i);
                }
            }
        }
        #endregion

        #region ///// Load, Clear
        /// <summary>
        /// モーションデータ初期化
        /// </summary>
        public void Clear()
        {
            InitializeKeys();
            // The manager is cleared only if it already exists, so Clear does not create one
            // through the lazy getter.
            if (m_preLoadManager != null)
            {
                PreLoadManager.Clear();
            }

            // SetVmd runs InitializeKeys again and seeds the frame-0 keys.
            SetVmd(new Vmd());
        }
        #endregion

        #endregion

        #region ///// Load Vmd

        /// <summary>
        /// ボーンリスト、表情リスト用のモーションを読み込んで反映
        /// </summary>
        /// <param name="vmd">モーション</param>
        public override void SetVmd(PmxLib.Vmd vmd)
        {
            m_existMotions = false;

            // Integer division. If m_fps were 60 and m_baseFrameCount 30, every VMD frame would be
            // doubled.
            int m = m_fps / m_baseFrameCount;
            InitializeKeys();

            // セットアップ
            #region bone
            int keyCount = BoneKeys.Length;
            // Every bone gets a default key at frame 0, so it has a pose even without VMD records.
            // A VMD record at frame 0 replaces it.
            for (int i = 0; i < keyCount; i++)
            {
                VmdBoneKey key = new VmdBoneKey();
                key.FrameIndex = 0;
                BoneKeys[i].Add(key);
            }
            #endregion

            #region ex
            keyCount = MorphKeys.Length;
            for (int i = 0; i < keyCount; i++)
            {
                VmdMorphKey key = new VmdMorphKey();
                key.FrameIndex = 0;
                key.Value = 0.0f;
                MorphKeys[i].Add(key);
            }
            #endregion

            #region IK
            {
                // The frame-0 IK key makes the model visible and has one entry per IK bone from
                // EnumIKBone. Each entry is enabled only when that bone's name is in the name
                // table; otherwise it gets IKBoneIndex -1 and is disabled.
                VmdVisibleIKKey ikKey = new VmdVisibleIKKey();
                // 先頭角のイベントの登録
                ikKey.FrameIndex = 0;
                ikKey.Visible = true;
                TransformBoneData[] ikBoneData = TransformModel.EnumIKBone();
                ikKey.IKEnable = new VmdVisibleIKKey.IK[ikBoneData.Length];
                for (int i = 0; i < ikBoneData.Length; i++)
                {
                    string ikName = ikBoneData[i].Bone.Name;
                    ikKey.IKEnable[i] = new VmdVisibleIKKey.IK();
                    // ボーン情報の更新
                    if (m_boneNameTable.ContainsKey(ikName))
                    {
                        ikKey.IKEnable[i].IKBoneIndex = m_boneNameTable[ikName];
                        ikKey.IKEnable[i].Enable = true;
                    }
                    else
                    {
                        ikKey.IKEnable[i].IKBoneIndex = -1;
                        ikKey.IKEnable[i].Enable = false;
                    }
                }
                VisibleIKKeys.Add(ikKey);
            }
            #endregion

            int last = 0;

            #region bone frame
            keyCount = vmd.MotionList.Count;
            for (int i = 0; i < keyCount; i++)
            {
                VmdMotion m1 = vmd.MotionList[i];
                string key = m1.Name;
                // Name matching is an exact dictionary lookup on the record name.
                if (!m_boneNameTable.ContainsKey(key)) continue; // ボーン名が無い場合スキップ

                int ix = m_boneNameTable[key];
                VmdBoneKey vkey = VmdBoneKey.FromVmdMotion(m1);
                vkey.FrameIndex *= m;

                VmdBoneKeyList vkeyList = BoneKeys[ix];
                // A key already at this scaled frame in that bone's list is removed, so the last
                // record for a bone and frame wins.
                int vk = vkeyList.FindFrameIndex(vkey.FrameIndex);
                if (vk >= 0)
                {
                    vkeyList.RemoveAt(vk);
                }
                BoneKeys[ix].Add(vkey);

                last = Math.Max(last, vkey.FrameIndex);
            }
            // keyCount counts VMD records, so this becomes true even when every bone name was
            // skipped.
            if (keyCount > 0)
            {
                m_existMotions = true;
            }
            #endregion

            #region ex frame
            keyCount = vmd.MorphList.Count;
            for (int i = 0; i < keyCount; i++)
            {
                VmdMorph ex1 = vmd.MorphList[i];
                string key = ex1.Name;
                if (!m_morphNameTable.ContainsKey(key)) continue; // 表情が無い場合スキップ

                int ix = m_morphNameTable[key];
                VmdMorphKey vkey = VmdMorphKey.FromVmdMorph(ex1);
                vkey.FrameIndex *= m;

                VmdMorphKeyList vkeyList = MorphKeys[ix];
                int vk = vkeyList.FindFrameIndex(vkey.FrameIndex);
                if (vk >= 0)
                {
                    vkeyList.RemoveAt(vk);
                }
                vkeyList.Add(vkey);

                last = Math.Max(last, vkey.FrameIndex);
            }
            if (keyCount > 0)
            {
                m_existMotions = true;
            }
            #endregion

            #region visible, IK Enable frame
            keyCount = vmd.VisibleIKList.Count;
            for (int i = 0; i < keyCount; i++)
            {
                // The name table is passed so that IK bone names in the record can be resolved to
                // model bone indices.
                VmdVisibleIKKey ikKey = VmdVisibleIKKey.FromVmdVisibleIK(vmd.VisibleIKList[i], m_boneNameTable);
                ikKey.FrameIndex *= m;

                VmdVisibleIKKeyList vkeyList = VisibleIKKeys;

                int vk = vkeyList.FindFrameIndex(ikKey.FrameIndex);
                if (vk >= 0)
                {
                    vkeyList.RemoveAt(vk);
                }
                vkeyList.Add(ikKey);

                // Visible/IK records extend the last frame but do not set m_existMotions.
                last = Math.Max(last, ikKey.FrameIndex);
            }
            #endregion

            #region normalize
            int boneCount = BoneKeys.Length;
            for (int i = 0; i < boneCount; i++)
            {
                BoneKeys[i].Normalize();
            }

            int exCount = MorphKeys.Length;
            for (int i = 0; i < exCount; i++)
            {
                MorphKeys[i].Normalize();
            }

            VisibleIKKeys.Normalize();

            m_lastFrame = last;

            // The cache covers frames 0 to m_lastFrame and is built only while PreLoad is true
            // during SetVmd.
            if (PreLoad)
            {
                PreLoadManager.LoadMotionFrames(BoneKeys, MorphKeys, m_lastFrame);
            }
            #endregion

            // The base class is called last, after m_lastFrame and the key lists are final.
            base.SetVmd(vmd);
        }

        /// <summary>
        /// VMDのキーがPMXに無い場合
        /// </summary>
        /// <param name="vmd"></param>
        /// <returns></returns>
        public bool ContainsOtherModelKeys(Vmd vmd)
        {
            // Returns true when any bone or morph record names something the model lacks. Each
            // break leaves only its own loop; the morph loop still runs but cannot set res back to
            // false.
            bool res = false;
            int boneCount = vmd.MotionList.Count;
            for (int i = 0; i < boneCount; i++)
            {
                if (!m_boneNameTable.ContainsKey(vmd.MotionList[i].Name))
                {
                    res = true;
                    break;
                }
            }

            int exCount = vmd.MorphList.Count;
            for (int i = 0; i < exCount; i++)
            {
                if (!m_morphNameTable.ContainsKey(vmd.MorphList[i].Name))
                {
                    res = true;
                    break;
                }
            }

            return res;
        }
        #endregion

        #region ///// Update
        /// <summary>
        /// 特定のフレームにおけるボーンの座標情報を作成
        /// </summary>
        /// <param name="frameIndex">フレーム番号</param>
        /// <param name="extTable">ボーン姿勢補間させないテーブル(key:ボーンインデックス,value:除外フラグ(0:無効,0以外：有効))</param>
        public void UpdateBoneState(int frameIndex, Dictionary<int, int> extTable = null)
        {
            int boneCount = BoneKeys.Length;

            if (PreLoad)
            {
                // GetPoseMatrix clamps the frame to the cached range, so frames past the end
                // repeat the last cached pose.
                Matrix[] m = PreLoadManager.GetPoseMatrix(frameIndex);
                for (int i = 0; i < boneCount; i++)
                {
                    // In this branch a bone listed in extTable is skipped whatever its value.
                    if (extTable == null || !extTable.ContainsKey(i))
                    {
                        m_transModel[i].TransformMatrix = m[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < boneCount; i++)
                {
                    // In this branch a listed bone is skipped only when its value is 0; any other
                    // value still updates it.
                    if (extTable == null || !extTable.ContainsKey(i) || extTable[i] != 0)
                    {
                        Vector3 pos;
                        Quaternion quat;
                        this.BoneKeys[i].GetPose(frameIndex, out pos, out quat);

                        m_transModel[i].SetTransform(ref pos, ref quat);
                    }
                }
            }

            // Bone morphs are applied after the key poses have been written, so they act on the
            // posed transform.
            if (m_morph.IsTransformedBone)
            {
                m_morph.UpdateBone(m_transModel.Transform);
            }
        }

        /// <summary>
        /// 特定のフレームにおけるボーンの座標情報を作成
        /// </summary>
        /// <param name="frameIndex">フレーム番号</param>
        /// <param name="physics">物理関係(剛体/ジョイントおよびその他)の更新関数</param>
        public void TransformBone(int frameIndex, Action physics = null)
        {
            UpdateBoneState(frameIndex, null);
            // UpdateBoneState must run first so that TransformBone works from this frame's local
            // transforms.
            m_transModel.TransformBone(true, physics);
        }

        /// <summary>
        /// 特定のフレームにおける表情値一覧を取得
        /// </summary>
        /// <param name="frameIndex">フレーム番号</param>
        /// <returns>表情値一覧</returns>
        public float[] GetMorphState(int frameIndex)
        {
            int exCount = MorphKeys.Length;
            float[] ret = new float[exCount];
            for (int i = 0; i < exCount; i++)
            {
                // Values always come from the key lists, even when PreLoad is on.
                ret[i] = MorphKeys[i].GetMorphValue(frameIndex);
            }

            return ret;
        }

        /// <summary>
        /// 特定のフレームにおけるIKEnable状態を更新
        /// </summary>
        /// <param name="frameIndex">フレーム番号</param>
        public bool UpdateIKEnable(int frameIndex)
        {
            // Only IK entries whose enable state differs from the current bone data are written.
            // The result is true when at least one changed.
            VmdVisibleIKKey state = VisibleIKKeys.GetState(frameIndex);
            bool res = false;
            for (int i = 0; i < state.IKEnable.Length; i++)
            {
                VmdVisibleIKKey.IK IK = state.IKEnable[i];
                TransformBoneData tb = this.TransformModel.GetTransformBoneData(IK.IKBoneIndex);
                if (tb != null && tb.IK.Enable != IK.Enable)
                {
                    tb.IK.Enable = IK.Enable;
                    res = true;
                }
            }

            return res;
        }
        #endregion

        #region ///// get vertex
        /// <summary>
        /// 指定フレーム時点での変形後の頂点座標を取得
        /// </summary>
        /// <param name="vertexList">元となる頂点リスト</param>
        /// <returns>変形後の頂点座標</returns>
        public List<PmxVertex> GetSkinTransformedVertex(List<PmxVertex> vertexList)
        {
            // The list returned by CP.CloneList is passed to UpdateVertex as both arguments and
            // then returned. vertexList itself is not handed to the morph.
            List<PmxVertex> backup = CP.CloneList(vertexList);
            m_morph.UpdateVertex(backup, backup, false);

            return backup;
        }
        #endregion

        #region PreLoadMotion
 
        /// <summary>
        /// ボーン/表情のモーションフレームバッファ管理クラス
        /// </summary>
        public class MotionPreLoadManager
        {
            /// <summary>
            /// 各フレーム別行列値格納リスト
            /// </summary>
            private PoseOnFrame[] m_poseFrames;

            /// <summary>
            /// Holds the morph values for each frame, indexed the same way as m_poseFrames.
            /// </summary>
            private MorphOnFrame[] m_exFrames;

            public int BoneCount { get; private set; }
            public int MorphCount { get; private set; }
            public int FrameCount { get; private set; }

            /// <summary>
            /// Counts drop to 0 and both arrays become empty.
            /// </summary>
            public void Clear()
            {
                FrameCount = 0;
                BoneCount = 0;
                MorphCount = 0;
                m_poseFrames = new PoseOnFrame[0];
                m_exFrames = new MorphOnFrame[0];
            }

            /// <summary>
            /// ボーン/表情のモーションを読み込み、各フレームの値を作成
            /// </summary>
            /// <param name="boneKeys">ボーンキー</param>
            /// <param name="exKeys">表情キー</param>
            /// <param name="lastFrame">終了フレーム</param>
            public void LoadMotionFrames(VmdBoneKeyList[] boneKeys, VmdMorphKeyList[] exKeys, int lastFrame)
            {
                // Frames 0 to lastFrame inclusive are cached, so lastFrame 0 gives one frame.
                // Memory grows as frameCount times the bone count in matrices.
                int frameCount = lastFrame + 1;

                m_poseFrames = new PoseOnFrame[frameCount];
                m_exFrames = new MorphOnFrame[frameCount];

                this.FrameCount = frameCount;
                this.BoneCount = boneKeys.Length;
                MorphCount = exKeys.Length;

                for (int i = 0; i < frameCount; i++)
                {
                    m_poseFrames[i] = new PoseOnFrame(BoneCount);
                    m_poseFrames[i].LoadPose(i, boneKeys);
                    m_exFrames[i] = new MorphOnFrame(MorphCount);
                    m_exFrames[i].LoadValue(i, exKeys);
                }
            }

            /// <summary>
            /// 指定のフレームの行列を取得
            /// </summary>
            /// <param name="frameIndex">フレーム番号</param>
            /// <returns>行列バッファ</returns>
            public Matrix[] GetPoseMatrix(int frameIndex)
            {
                // Out-of-range frames are clamped. With FrameCount 100, frame -3 reads frame 0 and
                // frame 250 reads frame 99.
                if (frameIndex < 0)
                {
                    frameIndex = 0;
                }
                if (FrameCount <= frameIndex)
                {
                    frameIndex = FrameCount - 1;
                }
                
                return m_poseFrames[frameIndex].PoseMatrix;
            }

            /// <summary>
            /// Uses the same clamping as GetPoseMatrix, applied to the morph cache.
            /// </summary>
            public float[] GetExpressionValue(int frameIndex)
            {
                if (frameIndex < 0)
                {
                    frameIndex = 0;
                }
                if (FrameCount <= frameIndex)
                {
                    frameIndex = FrameCount - 1;
                }
                
                return m_exFrames[frameIndex].Value;
            }

            /// <summary>
            /// 指定フレームのボーンポーズ
            /// </summary>
            public struct PoseOnFrame
            {
                /// <summary>
                /// ボーンポーズ
                /// </summary>
                public Matrix[] PoseMatrix;

                /// <summary>
                /// コンストラクタ
                /// </summary>
                /// <param name="boneCount"></param>
                public PoseOnFrame(int boneCount)
                {
                    // Every entry starts as identity, so bones beyond the length of boneKeys keep
                    // an identity pose.
                    PoseMatrix = new Matrix[boneCount];
                    for (int i = 0; i < boneCount; i++)
                    {
                        PoseMatrix[i] = Matrix.Identity;
                    }
                }

                /// <summary>
                /// ボーンポーズ作成
                /// </summary>
                /// <param name="index"></param>
                /// <param name="boneKeys"></param>
                public void LoadPose(int index, VmdBoneKeyList[] boneKeys)
                {
                    // Only bones present in both arrays are evaluated.
                    int loopLen = Math.Min(PoseMatrix.Length, boneKeys.Length);
                    for (int i = 0; i < loopLen; i++)
                    {
                        Vector3 pos;
                        Quaternion quat;
                        boneKeys[i].GetPose(index, out pos, out quat);

                        // The rotation is applied first and then the translation, giving the
                        // bone's local matrix for this frame.
                        PoseMatrix[i] = Matrix.RotationQuaternion(quat) * Matrix.Translation(pos);
                    }
                }
            }

            public struct MorphOnFrame
            {
                public float[] Value;

                public MorphOnFrame(int exCount)
                {
                    Value = new float[exCount];
                }

                public void LoadValue(int index, VmdMorphKeyList[] exKeys)
                {
                    // Only morphs present in both arrays are filled; the rest keep the 0 from the
                    // new array.
                    int loopLen = Math.Min(Value.Length, exKeys.Length);
                    for (int i = 0; i < loopLen; i++)
                    {
                        Value[i] = exKeys[i].GetMorphValue(index);
                    }
                }
            }
        }
        #endregion
    }
}
