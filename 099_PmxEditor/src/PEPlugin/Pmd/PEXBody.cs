/*
 * Wraps a PEBody so it can be used through IPEXBody. Every IPEXBody member except Bone is an
 * explicit implementation that casts this to IPEBody and reads or writes the same member there, so
 * both views share one set of values. Only the bone link is held in this class, as a PEXBone
 * object reference. Copies and clones carry that reference over unchanged, so the original and the
 * copy point at the same bone object.
 */
using System;
using PEPlugin.SDX;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// PEXBodyクラス
    /// </summary>
    class PEXBody : PEBody, IPEXBody
    {
        /// <summary>
        /// Bone this body is attached to. It stays null after the default constructor and after
        /// copying from a plain PEBody, and is set only through IPEXBody.Bone or the PEXBody copy
        /// constructor.
        /// </summary>
        private PEXBone m_bone;

        /// <summary>
        /// PEXBodyクラス デフォルトコンストラクタ
        /// </summary>
        public PEXBody() :
            base()
        {

        }

        /// <summary>
        /// PEXBodyクラス コピーコンストラクタ 
        /// </summary>
        public PEXBody(PEBody bd)
            : base(bd)
        {
        }

        /// <summary>
        /// PEXBodyクラス コピーコンストラクタ
        /// </summary>
        public PEXBody(PEXBody bd)
            : base(bd)
        {
            // Copies the reference, not the bone, so both bodies point at one PEXBone and a change
            // made to it through either body is seen by both.
            m_bone = bd.m_bone;
        }

        //--------------------
        #region IPEXBodyメンバ

        string IPEXBody.Name
        {
            get
            {
                // The cast to IPEBody resolves to that interface's implementation; going through
                // IPEXBody here would call this same property again. Every forwarding member below
                // follows this pattern.
                return ((IPEBody)this).Name;
            }
            set
            {
                ((IPEBody)this).Name = value;
            }
        }

        BodyMode IPEXBody.Mode
        {
            get
            {
                return ((IPEBody)this).Mode;
            }
            set
            {
                ((IPEBody)this).Mode = value;
            }
        }

        IPEXBone IPEXBody.Bone
        {
            get
            {
                return this.m_bone;
            }
            set
            {
                // Direct cast: null is stored as is, while any IPEXBone that is not a PEXBone
                // throws InvalidCastException and leaves the old bone in place.
                this.m_bone = (PEXBone)value;
            }
        }

        int IPEXBody.Group
        {
            get
            {
                return ((IPEBody)this).Group;
            }
            set
            {
                ((IPEBody)this).Group = value;
            }
        }

        bool[] IPEXBody.PassGroup
        {
            // Read-only here: there is no setter, so the whole array cannot be replaced through
            // IPEXBody.
            get { return ((IPEBody)this).PassGroup; }
        }

        BodyBoxKind IPEXBody.BoxKind
        {
            get
            {
                return ((IPEBody)this).BoxKind;
            }
            set
            {
                ((IPEBody)this).BoxKind = value;
            }
        }

        IPEVector3 IPEXBody.BoxSize
        {
            get
            {
                return ((IPEBody)this).BoxSize;
            }
            set
            {
                ((IPEBody)this).BoxSize = value;
            }
        }

        IPEVector3 IPEXBody.Position
        {
            get
            {
                return ((IPEBody)this).Position;
            }
            set
            {
                ((IPEBody)this).Position = value;
            }
        }

        IPEVector3 IPEXBody.Rotation
        {
            get
            {
                return ((IPEBody)this).Rotation;
            }
            set
            {
                ((IPEBody)this).Rotation = value;
            }
        }

        float IPEXBody.Mass
        {
            get
            {
                return ((IPEBody)this).Mass;
            }
            set
            {
                ((IPEBody)this).Mass = value;
            }
        }

        float IPEXBody.PositionDamping
        {
            get { return ((IPEBody)this).PositionDamping; }
            set { ((IPEBody)this).PositionDamping = value; }
        }

        float IPEXBody.RotationDamping
        {
            get { return ((IPEBody)this).RotationDamping; }
            set { ((IPEBody)this).RotationDamping = value; }
        }

        float IPEXBody.Restitution
        {
            get { return ((IPEBody)this).Restitution; }
            set { ((IPEBody)this).Restitution = value; }
        }

        float IPEXBody.Friction
        {
            get { return ((IPEBody)this).Friction; }
            set { ((IPEBody)this).Friction = value; }
        }

        #endregion

        #region ICloneableメンバ

        /// <summary>
        /// This explicit ICloneable member and the public Clone below both build through the
        /// PEXBody copy constructor, so a clone shares the bone reference.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return new PEXBody(this);
        }

        /// <summary>
        /// Typed overload, so callers get a PEXBody without casting.
        /// </summary>
        public PEXBody Clone()
        {
            return new PEXBody(this);
        }

        #endregion
    }
}
