/*
 * Extends the index-based vertex, face, material, bone, IK and expression records with object
 * references to other elements, which PEXPmd fills in after it has built all elements. The IPEX
 * scalar properties forward to the base record's own interface implementation, while the
 * references live in fields of this layer. Every reference setter casts to the concrete PEX type,
 * so passing another implementation throws InvalidCastException. Constructors from a base record
 * start the references empty, and the vertex, bone and IK copy constructors keep pointing at the
 * same referenced elements.
 */
using System;
using System.Collections.Generic;
using PmxLib;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// Adds two weight bone references to the base vertex; they are kept apart from the base
    /// record's bone indices, so setting one does not update the other.
    /// </summary>
    internal class PEXVertex : PEVertex, IPEXVertex, ICloneable
    {
        PEXBone m_bone1;
        PEXBone m_bone2;

        public PEXVertex()
            : base()
        {
        }

        public PEXVertex( PEVertex v )
            : base( v )
        {
            // ボーン番号からボーンインスタンスを作れる人はPMD拡張クラスを知ってるからなぁ
            // この時点では参照を作らないようにする
            m_bone1 = null;
            m_bone2 = null;
        }

        /// <summary>
        /// Copies the bone references as they are, so both vertices point at the same bone objects.
        /// </summary>
        public PEXVertex( PEXVertex v )
            : base( v )
        {
            m_bone1 = v.m_bone1;
            m_bone2 = v.m_bone2;
        }

        // 座標
        IPEVector3 IPEXVertex.Position
        {
            set { ((IPEVertex)this).Position = value; }
            get { return ((IPEVertex)this).Position; }
        }
        // 法線
        IPEVector3 IPEXVertex.Normal
        {
            set { ((IPEVertex)this).Normal = value; }
            get { return ((IPEVertex)this).Normal; }
        }
        // UV座標
        IPEVector2 IPEXVertex.TextureUV
        {
            set { ((IPEVertex)this).TextureUV = value; }
            get { return ((IPEVertex)this).TextureUV; }
        }
        // ボーン1
        IPEXBone IPEXVertex.Bone1
        {
            // Setting a bone that is not a PEXBone throws InvalidCastException; null is accepted.
            set { m_bone1 = (PEXBone)value; }
            get { return m_bone1; }
        }
        // ボーン2
        IPEXBone IPEXVertex.Bone2
        {
            set { m_bone2 = (PEXBone)value; }
            get { return m_bone2; }
        }
        // ウェイト値（百分率）
        int IPEXVertex.Weight
        {
            set { ((IPEVertex)this).Weight = value; }
            get { return ((IPEVertex)this).Weight; }
        }
        // 輪郭線フラグ
        bool IPEXVertex.NonEdgeFlag
        {
            set { ((IPEVertex)this).NonEdgeFlag = value; }
            get { return ((IPEVertex)this).NonEdgeFlag; }
        }

        object ICloneable.Clone()
        {
            return new PEXVertex(this);
        }

        /// <summary>
        /// Public typed clone with the same result as the ICloneable version.
        /// </summary>
        public PEXVertex Clone()
        {
            return new PEXVertex(this);
        }
    }

    /// <summary>
    /// A triangle held as three vertex references, kept in the order they were given.
    /// </summary>
    internal class PEXFace : IPEXFace, ICloneable
    {
        private PEXVertex m_v1;
        private PEXVertex m_v2;
        private PEXVertex m_v3;

        public PEXFace()
        {
        }

        /// <summary>
        /// Unlike Clone, this constructor gives the copy its own vertex copies, so the face no
        /// longer shares vertices with the model's vertex list; an f with a null vertex throws
        /// NullReferenceException.
        /// </summary>
        public PEXFace( PEXFace f )
        {
            this.Vertex1 = (IPEXVertex)f.Vertex1.Clone();
            this.Vertex2 = (IPEXVertex)f.Vertex2.Clone();
            this.Vertex3 = (IPEXVertex)f.Vertex3.Clone();
        }

        // 三つの頂点
        public IPEXVertex Vertex1
        {
            set { m_v1 = (PEXVertex)value; }
            get { return m_v1; }
        }

        public IPEXVertex Vertex2
        {
            set { m_v2 = (PEXVertex)value; }
            get { return m_v2; }
        }

        public IPEXVertex Vertex3
        {
            set { m_v3 = (PEXVertex)value; }
            get { return m_v3; }
        }

        /// <summary>
        /// Shallow copy: the new face points at the same three vertices.
        /// </summary>
        public virtual object Clone()
        {
            var ret = new PEXFace();
            ret.Vertex1 = Vertex1;
            ret.Vertex2 = Vertex2;
            ret.Vertex3 = Vertex3;
            return ret;
        }
    }

    /// <summary>
    /// Gives a material its own list of faces; a material built from a base record starts with an
    /// empty list that PEXPmd fills.
    /// </summary>
    internal class PEXMaterial : PEMaterial, IPEXMaterial, ICloneable
    {
        private List<IPEXFace> m_faceList;

        public PEXMaterial()
            : base()
        {
            m_faceList = new List<IPEXFace>();
        }

        public PEXMaterial( PEMaterial m ) : base( m )
        {
            m_faceList = new List<IPEXFace>();
        }

        public PEXMaterial( PEXMaterial m )
            : base( m )
        {
            m_faceList = CP.CloneList<IPEXFace>(m.m_faceList);
        }

        // 材質名(pmd)
        string IPEXMaterial.Name
        {
            set { ((IPEMaterial)this).Name = value; }
            get { return ((IPEMaterial)this).Name; }
        }
        IPEVector4 IPEXMaterial.Diffuse
        {
            set { ((IPEMaterial)this).Diffuse = value; }
            get { return ((IPEMaterial)this).Diffuse; }
        }
        // ハイライト色
        IPEVector3 IPEXMaterial.Specular
        {
            set { ((IPEMaterial)this).Specular = value; }
            get { return ((IPEMaterial)this).Specular; }
        }
        // 環境光色
        IPEVector3 IPEXMaterial.Ambient
        {
            set { ((IPEMaterial)this).Ambient = value; }
            get { return ((IPEMaterial)this).Ambient; }
        }
        // ハイライト強度
        float IPEXMaterial.Shininess
        {
            set { ((IPEMaterial)this).Shininess = value; }
            get { return ((IPEMaterial)this).Shininess; }
        }
        int IPEXMaterial.Toon
        {
            set { ((IPEMaterial)this).Toon = value; }
            get { return ((IPEMaterial)this).Toon; }
        }
        // 輪郭線 true
        bool IPEXMaterial.Edge
        {
            set { ((IPEMaterial)this).Edge = value; }
            get { return ((IPEMaterial)this).Edge; }
        }
        // テクスチャファイル名
        string IPEXMaterial.TextureFileName
        {
            set { ((IPEMaterial)this).TextureFileName = value; }
            get { return ((IPEMaterial)this).TextureFileName; }
        }
        // スフィアファイル名
        string IPEXMaterial.SphereFileName
        {
            set { ((IPEMaterial)this).SphereFileName = value; }
            get { return ((IPEMaterial)this).SphereFileName; }
        }

        /// <summary>
        /// The property has no setter, but the returned list is live; PEXPmd and Normalize clear,
        /// add and remove faces through it.
        /// </summary>
        IList<IPEXFace> IPEXMaterial.Faces
        {
            get { return m_faceList; }
        }

        object System.ICloneable.Clone()
        {
            return new PEXMaterial(this);
        }

        public PEXMaterial Clone()
        {
            return new PEXMaterial(this);
        }
    }

    /// <summary>
    /// Adds parent, target, IK parent and rotation ratio as object fields next to the base record's
    /// index fields; PEXPmd stores the ratio here for rotation-linked bones in place of an IK
    /// parent.
    /// </summary>
    internal class PEXBone : PEBone, IPEXBone, ICloneable
    {
        // 親ボーン
        PEXBone m_parent;
        // 子ボーン
        PEXBone m_to;
        // 演算親ボーン
        PEXBone m_IKParent;
        // 回転連動の比率
        int m_ratio;

        public PEXBone()
            : base()
        {
        }

        /// <summary>
        /// References stay null and the ratio 0 until PEXPmd's second bone pass sets them.
        /// </summary>
        public PEXBone( PEBone b )
            : base( b )
        {
        }

        /// <summary>
        /// The copy links to the same parent, target and IK parent objects as b, not to copies of
        /// them.
        /// </summary>
        public PEXBone( PEXBone b )
            : base( b )
        {
            // ボーンがnullは本来ありえないので判定を付けない
            m_parent = b.m_parent;
            m_to = b.m_to;
            m_IKParent = b.m_IKParent;
            m_ratio = b.m_ratio;
        }

        string IPEXBone.Name
        {
            set { ((IPEBone)this).Name = value; }
            get { return ((IPEBone)this).Name; }
        }

        string IPEXBone.NameE
        {
            set { ((IPEBone)this).NameE = value; }
            get { return ((IPEBone)this).NameE; }
        }

        BoneKind IPEXBone.Kind
        {
            set { ((IPEBone)this).Kind = value; }
            get { return ((IPEBone)this).Kind; }
        }

        IPEVector3 IPEXBone.Position
        {
            set { ((IPEBone)this).Position = value; }
            get { return ((IPEBone)this).Position; }
        }

        IPEXBone IPEXBone.Parent
        {
            set { m_parent = (PEXBone)value; }
            get { return m_parent; }
        }

        IPEXBone IPEXBone.To
        {
            set { m_to = (PEXBone)value; }
            get { return m_to; }
        }

        IPEXBone IPEXBone.IKParent
        {
            set { m_IKParent = (PEXBone)value; }
            get { return m_IKParent; }
        }

        int IPEXBone.RotationRatio
        {
            set { m_ratio = value; }
            get { return m_ratio; }
        }

        object ICloneable.Clone()
        {
            return new PEXBone( this );
        }

        /// <summary>
        /// Hides the base class Clone, so a typed call on PEXBone returns the extended copy with
        /// its links.
        /// </summary>
        public new PEXBone Clone()
        {
            return new PEXBone( this );
        }
    }

    /// <summary>
    /// Holds the IK bone, the target bone and the link chain as bone references.
    /// </summary>
    internal class PEXIK : PEIK, IPEXIK, ICloneable
    {
        PEXBone m_ik;
        PEXBone m_target;
        List<IPEXBone> m_linkList;

        public PEXIK()
        {
            m_linkList = new List<IPEXBone>();
        }

        public PEXIK( PEIK ik )
            : base( ik )
        {
            m_linkList = new List<IPEXBone>();
        }

        /// <summary>
        /// The link list is new but holds the same bone objects, so adding or removing links on the
        /// copy leaves ik unchanged.
        /// </summary>
        public PEXIK( PEXIK ik )
            : base( ik )
        {
            m_ik = ik.m_ik;
            m_target = ik.m_target;
            m_linkList = new List<IPEXBone>();
            m_linkList.AddRange( ik.m_linkList );
        }

        IPEXBone IPEXIK.IK
        {
            set { m_ik = (PEXBone)value; }
            get { return m_ik; }
        }

        IPEXBone IPEXIK.Target
        {
            set { m_target = (PEXBone)value; }
            get { return m_target; }
        }

        /// <summary>
        /// The list itself is returned, and PEXPmd and Normalize edit it in place.
        /// </summary>
        IList<IPEXBone> IPEXIK.Links
        {
            get { return m_linkList; }
        }

        int IPEXIK.LoopCount
        {
            set { ((IPEIK)this).LoopCount = value; }
            get { return ((IPEIK)this).LoopCount; }
        }

        float IPEXIK.LimitOnce
        {
            set { ((IPEIK)this).LimitOnce = value; }
            get { return ((IPEIK)this).LimitOnce; }
        }

        object ICloneable.Clone()
        {
            return new PEXIK(this);
        }

        public new PEXIK Clone()
        {
            return new PEXIK(this);
        }
    }

    /// <summary>
    /// Holds an expression's offsets, each pointing at a vertex.
    /// </summary>
    internal class PEXExpression : PEExpression, IPEXExpression, ICloneable
    {
        private List<IPEXExpressionOffset> m_offsetList;

        public PEXExpression()
        {
            m_offsetList = new List<IPEXExpressionOffset>();
        }

        /// <summary>
        /// Offsets start empty; PEXPmd adds only those whose vertex index resolves.
        /// </summary>
        public PEXExpression( PEExpression ex )
            : base( ex )
        {
            m_offsetList = new List<IPEXExpressionOffset>();
        }

        public PEXExpression( PEXExpression ex )
            : base( ex )
        {
            m_offsetList = CP.CloneList<IPEXExpressionOffset>(ex.m_offsetList);
        }

        string IPEXExpression.Name
        {
            set { ((IPEExpression)this).Name = value; }
            get { return ((IPEExpression)this).Name; }
        }

        string IPEXExpression.NameE
        {
            set { ((IPEExpression)this).NameE = value; }
            get { return ((IPEExpression)this).NameE; }
        }

        ExpressionCategory IPEXExpression.Category
        {
            set { ((IPEExpression)this).Category = value; }
            get { return ((IPEExpression)this).Category; }
        }


        /// <summary>
        /// The live offset list; Normalize removes offsets whose vertex is missing, and Normalize2
        /// removes expressions left with none.
        /// </summary>
        IList<IPEXExpressionOffset> IPEXExpression.Offsets
        {
            get { return m_offsetList; }
        }

        object ICloneable.Clone()
        {
            return new PEXExpression(this);
        }

        public new PEXExpression Clone()
        {
            return new PEXExpression(this);
        }
    }

}
