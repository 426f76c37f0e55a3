/*
 * Keeps one shared record of copied list indices together with the kind of item they refer to, and
 * also puts them on the system clipboard as comma-joined text. Copy stores its own copy of the
 * array in State before it touches the clipboard, so the in-app copy still works when the
 * clipboard call fails. IsCopy and GetIndices read that State back when pasting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PmxEditor
{
    static class PmxIndexCopy
    {
        /// <summary>
        /// インデックスをコピー
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="ix"></param>
        public static void Copy( PmxIndexKind kind, int[] ix )
        {
            State.Kind = kind;
            // SetIndices copies the array, so later changes to the caller's array do not reach
            // State; a null array throws here.
            State.SetIndices( ix );

            try
            {
                // For example {3,5,9} becomes "3,5,9"; clipboard errors are swallowed.
                Clipboard.SetText( IxToStr( ix ) );
            }
            catch { }
        }

        /// <summary>
        /// インデックスをコピー
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="lstCtrl"></param>
        public static void Copy( PmxIndexKind kind, ListBox lstCtrl )
        {
            int[] indices = new int[lstCtrl.SelectedIndices.Count];
            // An empty selection gives an empty array, which IsCopy with c0 then reports as no
            // copy.
            lstCtrl.SelectedIndices.CopyTo( indices, 0 );
            Copy( kind, indices );
        }

        static string IxToStr( int[] ix )
        {
            return string.Join( ",", ix );
        }

        /// <summary>
        /// コピーされたデータが指定種類かどうか
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static bool IsCopy( PmxIndexKind kind, bool c0 = true )
        {
            // With c0 the kind must match and at least one index must be held: a stored kind K
            // with zero indices returns false for (K, true) but true for (K, false).
            bool b = State.Kind == kind;
            if ( c0 && b )
                b = State.GetIndices().Length > 0;
            return b;
        }

        /// <summary>
        /// インデックスを取り出す
        /// </summary>
        /// <returns></returns>
        public static int[] GetIndices()
        {
            return State.GetIndices();
        }

        /// <summary>
        /// 現在の内容
        /// </summary>
        public static PmxIndexData State { get; private set; }

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static PmxIndexCopy()
        {
            State = new PmxIndexData();
        }
    }

    /// <summary>
    /// インデックスの集合
    /// </summary>
    class PmxIndexData : ICloneable
    {
        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PmxIndexData( this );
        }

        public PmxIndexData Clone()
        {
            return new PmxIndexData( this );
        }

        #endregion


        public PmxIndexKind Kind { get; set; }

        int[] m_ix;

        public PmxIndexData()
        {
            m_ix = new int[0];
        }

        public PmxIndexData( PmxIndexData d )
        {
            this.Kind = d.Kind;
            this.SetIndices( d.GetIndices() );
        }

        public PmxIndexData( PmxIndexKind kind, int[] ix )
        {
            this.Kind = kind;
            // Keeps the passed array itself, which may be null; GetIndices then returns an empty
            // array.
            m_ix = ix;
        }

        public int[] GetIndices()
        {
            // Returns the stored array, not a copy, so writing into the result changes the held
            // indices.
            if ( m_ix == null )
                return new int[0];
            else
                return m_ix;
        }

        public void SetIndices( int[] ix )
        {
            m_ix = new int[ix.Length];
            Array.Copy( ix, m_ix, ix.Length );
        }
    }
}
