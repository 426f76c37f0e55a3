/*
 * Holds the bone display's settings and per-bone state: colors, marker size, rest and deformed
 * positions, and the selection and transform tables. Visibility lookups are keyed by each bone's
 * CID through the DrawOptionVisible base. The constructor starts every array empty and builds the
 * marker textures. The device reset events release and recreate the sprite and line around a
 * reset, while the textures are kept.
 */
using System;
using System.Collections.Generic;

using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using System.Drawing.Drawing2D;

using PmxEditor;
using PmxLib;
using SDXLib;

namespace PmxViewForm
{
    /// <summary>
    /// ボーン表示処理
    /// </summary>
    internal partial class DrawBone : DrawOptionVisible, IDisposable
    {
        /// <summary>
        /// ボーンの基本色
        /// </summary>
        public Color NormalColor = DefaultNormalColor;

        /// <summary>
        /// IKの接続ボーンの表示色
        /// </summary>
        public Color IKColor = DefaultIKColor;

        /// <summary>
        /// 選択色
        /// </summary>
        public Color SelectColor = DefaultSelectColor;

        /// <summary>
        /// モーフィング色
        /// </summary>
        public Color TransformColor = DefaultTransformColor;

        /// <summary>
        /// 非表示色
        /// </summary>
        public Color UnvisibleColor = DefaultUnvisibleColor;

        /// <summary>
        /// 操作できないボーンも表示するかどうか
        /// </summary>
        public bool ShowUnVisibleBone;

        /// <summary>
        /// Marker texture sets, one per BoneTypeKind, built by InitializeImag and released by
        /// Dispose.
        /// </summary>
        private TextureSet m_rotate;
        private TextureSet m_move;
        private TextureSet m_twist;
        private TextureSet m_IK;
        private TextureSet m_IKChild;
        private TextureSet m_unvisible;

        /// <summary>
        /// 選択されているボーンのテーブル
        /// </summary>
        private Dictionary<int, int> m_selectedTable;

        /// <summary>
        /// The marker size is set before InitializeImag, which reads it. Every array starts with
        /// length zero, so drawing and picking find no bones until SetPMX runs.
        /// </summary>
        public DrawBone(D3DManager manager)
            : base(manager)
        {
            m_boneRectSize = new Size(10, 10);
            BonePositions = new Vector3[0];
            ToOffsets = new Vector3[0];
            IsToOffsets = new bool[0];
            CurrentPositions = new Vector3[0];
            CurrentToOffsets = new Vector3[0];
            TransformedIndexTable = new Dictionary<int, int>();
            InitializeImag();
            SelectedIndices = new int[0];
            m_selectedTable = new Dictionary<int, int>();
            manager.ResetUnload += new EventHandler(Event_ResetUnload);
            manager.ResetLoad += new EventHandler(Event_ResetLoad);
        }

        /// <summary>
        /// Releases the sprite and line before the device resets; Draw returns early while they are
        /// null.
        /// </summary>
        private void Event_ResetUnload(object sender, EventArgs e)
        {
            if (m_sprite != null)
            {
                m_sprite.Dispose();
                m_sprite = null;
            }
            if(m_line != null)
            {
                m_line.Dispose();
                m_line = null;
            }
        }

        /// <summary>
        /// Recreates the sprite and line once the device is back, so Draw resumes.
        /// </summary>
        private void Event_ResetLoad(object sender, EventArgs e)
        {
            m_sprite = new Sprite(Manager.Direct3DDevice);
            m_line = new Line(Manager.Direct3DDevice);
            m_line.Antialias = true;
        }

        /// <summary>
        /// ボーンの基になる四角のサイズ
        /// </summary>
        public Size BoneRectSize
        {
            get { return m_boneRectSize; }
        }
        private Size m_boneRectSize;
        /// <summary>
        /// ボーンの位置
        /// </summary>
        public Vector3[] BonePositions { get; private set; }
        /// <summary>
        /// 何に接続するかを表す位置
        /// </summary>
        public Vector3[] ToOffsets { get; private set; }
        /// <summary>
        /// 何かに接続するかどうか
        /// false は表示位置からの相対位置
        /// </summary>
        public bool[] IsToOffsets { get; private set; }
        /// <summary>
        /// 変形された位置
        /// </summary>
        public Vector3[] CurrentPositions { get; private set; }
        /// <summary>
        /// 変形された相対位置
        /// </summary>
        public Vector3[] CurrentToOffsets { get; private set; }
        /// <summary>
        /// ボーンの種類
        /// </summary>
        public BoneTypeKind[] BoneType { get; private set; }
        /// <summary>
        /// 選択されているボーン
        /// </summary>
        public int[] SelectedIndices { get; private set; }
        /// <summary>
        /// 選択されているボーンを指定する
        /// </summary>
        /// <param name="indices"></param>
        public void SetSelectedBone(int[] indices)
        {
            // The array is copied so later changes by the caller do not alter the selection. The
            // dictionary serves as a set for fast lookups while drawing; duplicates collapse and
            // the value is always 0.
            SelectedIndices = (int[])indices.Clone();
            m_selectedTable.Clear();
            for (int i = 0; i < SelectedIndices.Length; i++)
            {
                if (m_selectedTable.ContainsKey(SelectedIndices[i]) == false )
                {
                    m_selectedTable.Add(SelectedIndices[i], 0);
                }
            }
        }
        /// <summary>
        /// 設定された変形フラグ
        /// </summary>
        public bool IsTransformSet { get; set; }

        /// <summary>
        /// 変形されたボーンのインデックスリスト
        /// </summary>
        public Dictionary<int, int> TransformedIndexTable { get; private set; }
        /// <summary>
        /// シーンにセットされているボーンの表示フラグと
        /// ボーンの表示フラグを参照して、表示されているかを返す
        /// </summary>
        public bool GetBoneVisible(int ix)
        {
            // False when no model is loaded or the index lies outside the bone list; otherwise the
            // base visibility of the bone's CID decides.
            if (Pmx == null)
            {
                return false;
            }
            var boneList = Pmx.BoneList;

            return boneList.InRange(ix) && GetVisible(boneList[ix].CID);
        }
        /// <summary>
        /// ボーンの表示フラグをセットする
        /// </summary>
        public void SetBoneVisible(int ix, bool v)
        {
            if (Pmx == null)
            {
                return;
            }
            var boneList = Pmx.BoneList;

            // Indices outside the bone list are ignored.
            if (boneList.InRange(ix))
            {
                SetVisible(boneList[ix].CID, v);
            }
        }

        /// <summary>
        /// 表示されているかどうかで対象だけを返す
        /// </summary>
        public IEnumerable<int> EnumBoneVisible(bool flag=true)
        {
            // Lazy: each bone is tested only as the sequence is enumerated. Passing false yields
            // the hidden bones instead.
            if (Pmx == null)
            {
                yield break;
            }

            int count = Pmx.BoneList.Count;
            for (int i = 0; i < count; i++)
            {
                if (GetBoneVisible(i) == flag)
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// 作成したリソースを破棄する
        /// </summary>
        public void Dispose()
        {
            // Each resource is released once and nulled, so a second call does nothing; any
            // exception during release is swallowed. InitializeImag also calls this before
            // building new resources.
            try
            {
                if (m_rotate != null)
                {
                    m_rotate.Dispose();
                    m_rotate = null;
                }
                if (m_move != null)
                {
                    m_move.Dispose();
                    m_move = null;
                }
                if (m_twist != null)
                {
                    m_twist.Dispose();
                    m_twist = null;
                }
                if (m_IK != null)
                {
                    m_IK.Dispose();
                    m_IK = null;
                }
                if (m_IKChild != null)
                {
                    m_IKChild.Dispose();
                    m_IKChild = null;
                }
                if (m_unvisible != null)
                {
                    m_unvisible.Dispose();
                    m_unvisible = null;
                }
                if (m_sprite != null)
                {
                    m_sprite.Dispose();
                    m_sprite = null;
                }
                if (m_line != null)
                {
                    m_line.Dispose();
                    m_line = null;
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
