/*
 * Plain data holders for vertex morph editing. VertexMorph groups a list of VertexMorphOffset
 * entries with an index, a PMX morph kind and an affect weight. Each VertexMorphOffset pairs a
 * vertex index with a V3 displacement. MorphIndexs pairs an index and a name with a PMX morph
 * object and its own affect weight. None of these classes checks its values or keeps them
 * consistent with one another, and every field is read and written through a plain property.
 */
using System;
using System.Collections.Generic;
using PEPlugin.SDX;

namespace MorphCalc
{
	#region VertexMorph
    /// <summary>
    /// 頂点モーフ
    /// </summary>
    public class VertexMorph
    {
        // PMXのVertexMorph用プライベート変数
        private int _Index;
        private PEPlugin.Pmx.MorphKind _Kind;
        private List<VertexMorphOffset> _Offset;
        /// <summary>
        /// There is no range check, so any float, including zero or a negative value, is stored as
        /// given.
        /// </summary>
        private float _affect;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VertexMorph()
        {
            // The offset list starts empty rather than null, so callers can add to Offset right
            // after construction, though the setter can later replace it with any list.
            _Offset = new List<VertexMorphOffset>();
        }

        /// <summary>
        /// インデックス
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// PMX頂点モーフのVertexMorphOffsetsプロパティ
        /// </summary>
        public List<VertexMorphOffset> Offset
        {
            // The getter returns the list itself, so changes made through it alter this morph's
            // offsets directly.
            get { return _Offset; }
            set { _Offset = value; }
        }

        /// <summary>
        ///影響
        /// </summary>
        public float affect
        {
            get { return _affect; }
            set { _affect = value; }

        }

        /// <summary>
        /// PMX頂点モーフのKindプロパティ
        /// </summary>
		public PEPlugin.Pmx.MorphKind Kind
        {
            get { return _Kind; }
            set { _Kind = value; }
        }
    }
    #endregion
	#region VertexMorphOffset
    /// <summary>
    /// 頂点モーフのオフセット
    /// </summary>
    public class VertexMorphOffset
    {
        // 頂点モーフのオフセット用プライベート変数
        private int _VertexIndex;
        private V3 _Offset;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VertexMorphOffset()
        {
            // Each offset starts from a default-constructed V3 until a value is assigned.
            _Offset = new V3();
        }

        /// <summary>
        /// 頂点インデックス
        /// </summary>
        public int VertexIndex
        {
            get { return _VertexIndex; }
            set { _VertexIndex = value; }
        }

        /// <summary>
        /// PMX頂点モーフのオフセット値
        /// </summary>
        public V3 Offset
        {
            get { return _Offset; }
            set { _Offset = value; }
        }
    }
    #endregion
    #region MorphIndexes
    /// <summary>
    /// モーフ参照
    /// </summary>
    public class MorphIndexs
    {
        public void MorphIndex()
        {
        }

        private int _Index;
        private string _Name;
        /// <summary>
        /// Index and Name are stored separately from this morph reference, and this class does not
        /// keep them matched to it.
        /// </summary>
        private PEPlugin.Pmx.IPXMorph _Morph;
        private float _Affect;

        /// <summary>
        /// インデックス
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// モーフ
        /// </summary>
        public PEPlugin.Pmx.IPXMorph Morph
        {
            get { return _Morph; }
            set { _Morph = value; }
        }

        /// <summary>
        /// 影響
        /// </summary>
        public float affect
        {
            get { return _Affect; }
            set { _Affect = value; }
        }
    }
    #endregion
}
