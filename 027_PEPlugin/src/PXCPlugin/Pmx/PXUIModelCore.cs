/*
 * Provides three placeholder types that satisfy the PEPlugin bone, morph and rigid-body interfaces
 * but carry only an integer Index. Each one inherits that Index from the shared PXCIndexObject
 * base and implements its interface and ICloneable explicitly, with every such member throwing
 * NotSupportedException. An instance can therefore be passed anywhere an IPXBone, IPXMorph or
 * IPXBody is required, but any call through those interfaces fails at run time. The only value
 * that can be read or written is Index, through the class type or a PXCIndexObject reference.
 */
using System;
using System.Collections.Generic;

// Additional

using SlimDX;
using SlimDX.Direct3D9;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Vmd;


using PXCPlugin.Event;

namespace PXCPlugin.Pmx
{
    #region extension class
    // PXCIndexObject

    class PXCIndexObject
    {
        /// <summary>
        /// The only state shared by the three placeholder types; it starts at 0 and nothing here
        /// checks its range.
        /// </summary>
        public int Index { get; set; }
    }
    /// <summary>
    /// Placeholder for IPXBone whose interface members are explicit, so they are hidden on a
    /// PXCBoneIndex reference and only Index and the constructor are visible; casting to IPXBone
    /// and touching any member throws.
    /// </summary>
    sealed class PXCBoneIndex : PXCIndexObject, IPXBone, ICloneable
    {
        /// <summary>
        /// Leaves Index at 0; the caller sets it after construction.
        /// </summary>
        public PXCBoneIndex()
        {

        }

        #region not supported

        /// <summary>
        /// Every IPXBone getter and setter below throws NotSupportedException, so neither reading
        /// nor assigning any property through the interface ever succeeds.
        /// </summary>
        string IPXBone.Name
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        string IPXBone.NameE
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PEPlugin.SDX.V3 IPXBone.Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        IPXBone IPXBone.Parent
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        IPXBone IPXBone.ToBone
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PEPlugin.SDX.V3 IPXBone.ToOffset
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsRotation
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsTranslation
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.Visible
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.Controllable
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsAppendLocal
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsAppendRotation
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsAppendTranslation
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsFixAxis
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsLocalFrame
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsAfterPhysics
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsExternal
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Methods behave the same way as the properties: the call throws before doing anything.
        /// </summary>
        void IPXBone.SetPMDBoneKind(PEPlugin.Pmd.BoneKind kind)
        {
            throw new NotSupportedException();
        }

        int IPXBone.Level
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        IPXBone IPXBone.AppendParent
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        float IPXBone.AppendRatio
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PEPlugin.SDX.V3 IPXBone.FixAxis
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        void IPXBone.SetLocalAxis(PEPlugin.SDX.V3 x, PEPlugin.SDX.V3 z)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Because the method throws before assigning x, y or z, the caller never receives values
        /// in its out variables.
        /// </summary>
        void IPXBone.GetLocalAxis(out PEPlugin.SDX.V3 x, out PEPlugin.SDX.V3 y, out PEPlugin.SDX.V3 z)
        {
            throw new NotSupportedException();
        }

        int IPXBone.ExternalKey
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        bool IPXBone.IsIK
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The interface exposes IK only as a getter, so there is no setter here, and the getter
        /// throws.
        /// </summary>
        IPXIK IPXBone.IK
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Cloning through ICloneable throws too, so a copy can only be made by building a new
        /// instance and copying Index.
        /// </summary>
        object ICloneable.Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
    /// <summary>
    /// Placeholder for IPXMorph built on the same pattern: only Index is usable, and every explicit
    /// interface member throws NotSupportedException.
    /// </summary>
    sealed class PXCMorphIndex : PXCIndexObject, IPXMorph, ICloneable
    {
        /// <summary>
        /// Index starts at 0 until the caller assigns it.
        /// </summary>
        public PXCMorphIndex()
        {

        }

        #region not supported
        string IPXMorph.Name
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        string IPXMorph.NameE
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        int IPXMorph.Panel
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PEPlugin.Pmx.MorphKind IPXMorph.Kind
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// IsVertex and the other Is* flags below are read-only on the interface, and each getter
        /// throws instead of reporting a morph type.
        /// </summary>
        bool IPXMorph.IsVertex
        {
            get { throw new NotSupportedException(); }
        }

        bool IPXMorph.IsUV
        {
            get { throw new NotSupportedException(); }
        }

        bool IPXMorph.IsBone
        {
            get { throw new NotSupportedException(); }
        }

        bool IPXMorph.IsMaterial
        {
            get { throw new NotSupportedException(); }
        }

        bool IPXMorph.IsGroup
        {
            get { throw new NotSupportedException(); }
        }

        bool IPXMorph.IsFlip
        {
            get { throw new NotSupportedException(); }
        }

        bool IPXMorph.IsImpulse
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Throws on access, so there is no offset list to enumerate or modify.
        /// </summary>
        System.Collections.Generic.IList<IPXMorphOffset> IPXMorph.Offsets
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Cloning through ICloneable is refused as well.
        /// </summary>
        object ICloneable.Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
    /// <summary>
    /// Placeholder for IPXBody: it holds just the inherited Index, and every explicit rigid-body
    /// member throws NotSupportedException.
    /// </summary>
    sealed class PXCBodyIndex : PXCIndexObject, IPXBody, ICloneable
    {
        /// <summary>
        /// Index starts at 0; set it after construction.
        /// </summary>
        public PXCBodyIndex()
        {

        }

        #region not supported

        string IPXBody.Name
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        string IPXBody.NameE
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PEPlugin.Pmd.BodyMode IPXBody.Mode
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        IPXBone IPXBody.Bone
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        int IPXBody.Group
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// PassGroup is get-only on the interface, and this getter throws instead of returning an
        /// array.
        /// </summary>
        bool[] IPXBody.PassGroup
        {
            get { throw new NotSupportedException(); }
        }

        PEPlugin.Pmd.BodyBoxKind IPXBody.BoxKind
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PEPlugin.SDX.V3 IPXBody.BoxSize
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PEPlugin.SDX.V3 IPXBody.Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        PEPlugin.SDX.V3 IPXBody.Rotation
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        float IPXBody.Mass
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        float IPXBody.PositionDamping
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        float IPXBody.RotationDamping
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        float IPXBody.Restitution
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        float IPXBody.Friction
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Cloning through ICloneable throws, like every other IPXBody member here.
        /// </summary>
        object ICloneable.Clone()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
    #endregion
}
