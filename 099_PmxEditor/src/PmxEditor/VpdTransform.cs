/*
 * Moves poses between a PMX model's live state and Vpd pose data: bone rotation and translation
 * come from TransformModel by index, and morph weights come from the MorphValues array kept here.
 * Name-to-index tables for bones and morphs are built once in the constructor, so SetVpd matches
 * Vpd entries by name while GetVpd reads by index. GetTransformedBoneIndex and
 * GetTransformedMorphIndex find the entries that differ from rest, and their results can be passed
 * to GetVpd to export only those.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// 姿勢操作クラス・ボーンとモーフのVPDをbuffer取得する
    /// </summary>
    class VpdTransform
    {
        #region プロパティ
        public float[] MorphValues { get; private set; }
        public void SetMorphValues( float[] v )
        {
            // Copies only the overlap: with 10 morphs and a 3-element array only weights 0 to 2
            // change, and extra input is ignored.
            for ( int z = Math.Min( v.Length, MorphValues.Length ), i = 0; i < z; i++ )
                MorphValues[i] = v[i];
        }
        #endregion


        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="transModel"></param>
        public VpdTransform( PmxS pmx, TransformModel transModel )
        {
            m_pmx = pmx;
            m_transModel = transModel;

            // The tables are not rebuilt later, so they reflect the model's bones and morphs as
            // they are at construction.
            CreateIndexTable();
        }

        /// <summary>
        /// ボーンとモーフのテーブル初期化
        /// </summary>
        void CreateIndexTable()
        {
            //ボーン番号テーブル
            m_bxTable = new Dictionary<string, int>();

            // Covers only bones that also have a transform slot; empty names and repeats are
            // skipped, so for two bones with the same name at 3 and 7 the name maps to 3.
            for ( int z = Math.Min( m_pmx.BoneList.Count, m_transModel.Transform.Length ), i = 0; i < z; i++ )
            {
                string n = m_pmx.BoneList[i].Name;
                if ( n == "" || m_bxTable.ContainsKey( n ) )
                    continue;
                m_bxTable.Add( n, i );
            }

            //モーフ番号テーブル
            m_mxTable = CP.ListToTable( m_pmx.MorphList, ix => m_pmx.MorphList[ix].Name );

            //モーフデータ
            MorphValues = new float[m_pmx.MorphList.Count];
        }


        /// <summary>
        /// 現在の姿勢によるのVPDを取得
        /// </summary>
        /// <param name="mx"></param>
        /// <returns></returns>
        public Vpd GetVpd( int[] bx = null, int[] mx = null)
        {
            if ( bx == null )
                bx = Enumerable.Range( 0, Math.Min( m_pmx.BoneList.Count, m_transModel.Transform.Length ) ).ToArray();
            if ( mx == null )
                mx = Enumerable.Range( 0, m_pmx.MorphList.Count ).ToArray();

            Vpd vpd = new Vpd();

            vpd.ModelName = m_pmx.ModelInfo.ModelName;

            for ( int i = 0; i < bx.Length; i++ )
            {
                // Bone indices are used without a range check, so they must be valid for both
                // BoneList and the transform model.
                int ix = bx[i];
                Vpd.PoseData pd = new Vpd.PoseData();
                pd.BoneName = m_pmx.BoneList[ix].Name;
                pd.Rotation = m_transModel[ix].Rotation;
                pd.Translation = m_transModel[ix].Translation;
                vpd.PoseList.Add( pd );
            }

            for ( int i = 0; i < mx.Length; i++ )
            {
                int ix = mx[i];
                // Morph indices out of range for the list or for the weight array are skipped
                // rather than failing.
                if ( !CP.InRange( m_pmx.MorphList, ix ) || !CP.InRange( MorphValues, ix ) )
                    continue;

                Vpd.MorphData md = new Vpd.MorphData();
                md.MorphName = m_pmx.MorphList[ix].Name;
                md.Value = MorphValues[ix];
                vpd.MorphList.Add( md );
            }

            return vpd;
        }

        /// <summary>
        /// 現在変更されているボーンを取得
        /// </summary>
        /// <returns></returns>
        public int[] GetTransformedBoneIndex()
        {
            List<int> bx = new List<int>( m_transModel.Transform.Length );

            Vector3 v0 = Vector3.Zero;
            for ( int i = 0; i < m_transModel.Transform.Length; i++ )
            {
                // A bone counts as changed unless its rotation is exactly identity and its
                // translation exactly zero; the comparisons are exact, so even a tiny drift counts
                // as changed.
                if ( m_transModel[i].Rotation == Quaternion.Identity
                    && m_transModel[i].Translation == v0 )
                    continue;
                bx.Add( i );
            }

            return bx.ToArray();
        }

        /// <summary>
        /// 現在変更されているモーフ番号を取得
        /// </summary>
        /// <returns></returns>
        public int[] GetTransformedMorphIndex()
        {
            List<int> mx = new List<int>( MorphValues.Length );
            for ( int i = 0; i < MorphValues.Length; i++ )
            {
                // Any exactly non-zero weight counts, negative ones included.
                if ( MorphValues[i] != 0 )
                    mx.Add( i );
            }
            return mx.ToArray();
        }

        
        /// <summary>
        /// 姿勢データをセット
        /// </summary>
        /// <param name="vpd"></param>
        public void SetVpd( Vpd vpd, float[] mv = null )
        {
            //ボーンデータ
            for ( int i = 0; i < vpd.PoseList.Count; i++ )
            {
                Vpd.PoseData pd = vpd.PoseList[i];
                // Names not in the table are skipped, and a bone name shared by several bones
                // always lands on the first bone that used it.
                if ( !m_bxTable.ContainsKey( pd.BoneName ) )
                    continue;

                int no = m_bxTable[pd.BoneName];
                m_transModel[no].Rotation = pd.Rotation;
                m_transModel[no].Translation = pd.Translation;
            }

            //モーフデータ
            for ( int i = 0; i < vpd.MorphList.Count; i++ )
            {
                Vpd.MorphData md = vpd.MorphList[i];
                if ( !m_mxTable.ContainsKey( md.MorphName ) )
                    continue;

                int no = m_mxTable[md.MorphName];
                if ( !CP.InRange( MorphValues, no ) )
                    continue;

                MorphValues[no] = md.Value;
            }

            //両方持つ場合同時に設定しなおである
            if ( mv != null )
            {
                // mv receives all current weights, not just those the Vpd set, up to the shorter
                // of the two lengths.
                for ( int z = Math.Min( MorphValues.Length, mv.Length ), i = 0; i < z; i++ )
                    mv[i] = MorphValues[i];
            }
        }

        #region 内部変数
        //扱うデータ
        PmxS m_pmx;
        TransformModel m_transModel;
        
        //テーブル
        Dictionary<string, int> m_bxTable;
        Dictionary<string, int> m_mxTable;
        #endregion
    }
}
