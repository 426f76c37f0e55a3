using System.Collections.Generic;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PEXFrameBoneクラス
    /// </summary>
    class PEXFrameBone : PEFrameNode, IPEXFrameBone
    {
        /// <summary>
        /// Bones of this frame node. The PEXFrameBone copy constructor copies the source's list; the others start it empty.
        /// </summary>
        private List<IPEXBone> m_boneList;
        /// <summary>
        /// PEXFrameBoneクラス デフォルトコンストラクタ
        /// </summary>
        public PEXFrameBone()
            : base()
        {
            m_boneList = new List<IPEXBone>();
        }

        /// <summary>
        /// PEXFrameBoneクラス コピーコンストラクタ
        /// </summary>
        public PEXFrameBone(PEFrameNode fb)
            : base(fb)
        {
            m_boneList = new List<IPEXBone>();
        }

        /// <summary>
        /// PEXFrameBoneクラス コピーコンストラクタ 
        /// </summary>
        public PEXFrameBone(PEXFrameBone fb)
            : base(fb)
        {
            // The source's bone list is copied into a new list, so an instance made by Clone()
            // holds the same bones.
            m_boneList = new List<IPEXBone>(fb.m_boneList);
        }

        //--------------------
        #region IPEXFrameメンバ

        string IPEXFrameBone.Name
        {
            get
            {
                // Name and NameE read and write the base IPEFrameBone values rather than separate
                // copies.
                return ((IPEFrameBone)this).Name;
            }
            set
            {
                ((IPEFrameBone)this).Name = value;
            }
        }

        string IPEXFrameBone.NameE
        {
            get
            {
                return ((IPEFrameBone)this).NameE;
            }
            set
            {
                ((IPEFrameBone)this).NameE = value;
            }
        }

        IList<IPEXBone> IPEXFrameBone.Bones
        {
            // Hands out the live list, so callers add and remove bones through it directly.
            get { return m_boneList; }
        }

        #endregion

        #region ICloneableメンバ

        object System.ICloneable.Clone()
        {
            return new PEXFrameBone(this);
        }

        // 新規追加
        public PEXFrameBone Clone()
        {
            return new PEXFrameBone(this);
        }

        #endregion
    }
}
