/*
 * Wraps a PEJoint for use through IPEXJoint. Name, position, rotation, the move and angle limits
 * and the two spring constants all forward to the IPEJoint implementation of the same object, so
 * both interfaces read and write one set of values. The two bodies the joint links are held here
 * as PEXBody references. The PEXJoint copy constructor and both Clone methods copy these
 * references, so a copy links the same body objects as its source.
 */
using System;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PEXJointクラス
    /// </summary>
    class PEXJoint : PEJoint, IPEXJoint
    {
        /// <summary>
        /// First and second bodies joined. Both stay null until set through IPEXJoint or copied
        /// from another PEXJoint, because the PEJoint copy constructor leaves them unset.
        /// </summary>
        private PEXBody m_bodyA;
        private PEXBody m_bodyB;

        /// <summary>
        /// PEXJointクラス デフォルトコンストラクタ
        /// </summary>
        public PEXJoint() :
            base()
        {

        }

        /// <summary>
        /// PEXJointクラス コピーコンストラクタ 
        /// </summary>
        public PEXJoint(PEJoint j)
            : base(j)
        {
        }

        /// <summary>
        /// PEXJointクラス コピーコンストラクタ
        /// </summary>
        public PEXJoint(PEXJoint j)
            : base(j)
        {
            // Both body links are copied as references, not cloned.
            m_bodyA = j.m_bodyA;
            m_bodyB = j.m_bodyB;
        }

        //------------------------
        #region IPEXJointメンバ

        string IPEXJoint.Name
        {
            get
            {
                // Forwards to IPEJoint; going through IPEXJoint here would call this property
                // again.
                return ((IPEJoint)this).Name;
            }
            set
            {
                ((IPEJoint)this).Name = value;
            }
        }

        IPEXBody IPEXJoint.BodyA
        {
            get
            {
                return this.m_bodyA;
            }
            set
            {
                // The cast accepts null or a PEXBody; any other IPEXBody implementation throws
                // InvalidCastException and the link is left unchanged.
                this.m_bodyA = (PEXBody)value;
            }
        }

        IPEXBody IPEXJoint.BodyB
        {
            get
            {
                return this.m_bodyB;
            }
            set
            {
                // Same rule as BodyA.
                this.m_bodyB = (PEXBody)value;
            }
        }

        IPEVector3 IPEXJoint.Position
        {
            get
            {
                return ((IPEJoint)this).Position;
            }
            set
            {
                ((IPEJoint)this).Position = value;
            }
        }

        IPEVector3 IPEXJoint.Rotation
        {
            get
            {
                return ((IPEJoint)this).Rotation;
            }
            set
            {
                ((IPEJoint)this).Rotation = value;
            }
        }

        IPEVector3 IPEXJoint.Limit_MoveLow
        {
            get
            {
                return ((IPEJoint)this).Limit_MoveLow;
            }
            set
            {
                ((IPEJoint)this).Limit_MoveLow = value;
            }
        }

        IPEVector3 IPEXJoint.Limit_MoveHigh
        {
            get
            {
                return ((IPEJoint)this).Limit_MoveHigh;
            }
            set
            {
                ((IPEJoint)this).Limit_MoveHigh = value;
            }
        }

        IPEVector3 IPEXJoint.Limit_AngleLow
        {
            get
            {
                return ((IPEJoint)this).Limit_AngleLow;
            }
            set
            {
                ((IPEJoint)this).Limit_AngleLow = value;
            }
        }

        IPEVector3 IPEXJoint.Limit_AngleHigh
        {
            get
            {
                return ((IPEJoint)this).Limit_AngleHigh;
            }
            set
            {
                ((IPEJoint)this).Limit_AngleHigh = value;
            }
        }

        IPEVector3 IPEXJoint.SpringConst_Move
        {
            get { return ((IPEJoint)this).SpringConst_Move; }
            set { ((IPEJoint)this).SpringConst_Move = value; }
        }

        IPEVector3 IPEXJoint.SpringConst_Rotate
        {
            get { return ((IPEJoint)this).SpringConst_Rotate; }
            set { ((IPEJoint)this).SpringConst_Rotate = value; }
        }

        #endregion

        #region ICloneableメンバ

        /// <summary>
        /// Both Clone methods use the PEXJoint copy constructor, so the bodies come across by
        /// reference.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return new PEXJoint(this);
        }
        
        public PEXJoint Clone()
        {
            return new PEXJoint(this);
        }

        #endregion
    }
}
