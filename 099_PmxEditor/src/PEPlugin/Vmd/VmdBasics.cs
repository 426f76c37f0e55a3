/*
 * Wraps the VMD motion records read through PmxLib (bone motion, morph, camera, light, self-shadow
 * and IK visibility) as plugin key objects, and samples bone keys into per-frame poses. Each key
 * class reads a PmxLib record with FromVmdKey, builds a new record with ToVmdKey, and clones
 * itself through a copy constructor that takes the plugin interface. Bone and morph indices are
 * not read from or written to the records, and IK visibility keys turn IK names into bone indices
 * and back through dictionaries the caller passes in. PEVmdBonePoseState collects the keys of
 * chosen bones from an IPEVmd into VmdBoneKeyList objects, then expands them into one pose or one
 * bone key per frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using PEPlugin.Vmd;
namespace PEPlugin.Vmd
{
    /// <summary>
    /// Bone motion key holding a move value, a rotation and four interpolation curves, plus the
    /// physics-off flag and the bone index.
    /// </summary>
    internal class PEVmdBoneKey : PEVmdFrameKey, IPEVmdBoneKey
    {
        /// <summary>
        /// Fields start with constructed objects, so a key made by the parameterless constructor
        /// never returns null from Translation or Rotation.
        /// </summary>
        V3 m_trans = new V3();
        Q m_rot = new Q();
        /// <summary>
        /// One curve each for X, Y and Z movement and one for rotation; the conversions pair them
        /// with IPL.MoveX, MoveY, MoveZ and Rotate.
        /// </summary>
        PEVmdIPL m_iplX = new PEVmdIPL();
        PEVmdIPL m_iplY = new PEVmdIPL();
        PEVmdIPL m_iplZ = new PEVmdIPL();
        PEVmdIPL m_iplR = new PEVmdIPL();


        #region ctor
        public PEVmdBoneKey() { }
        /// <summary>
        /// The cast selects the interface overload below; without it this constructor would call
        /// itself.
        /// </summary>
        public PEVmdBoneKey(PEVmdBoneKey key)
            : this((IPEVmdBoneKey)key) { }
        /// <summary>
        /// Builds new V3 and Q objects from the source's values and takes clones of its curves, so
        /// later assignments on the source's properties do not replace this key's objects.
        /// </summary>
        public PEVmdBoneKey(IPEVmdBoneKey key)
        {
            this.FrameIndex = key.FrameIndex;
            this.BoneIndex = key.BoneIndex;
            this.Translation = new V3(key.Translation);
            this.Rotation = new Q(key.Rotation);
            // Clone returns object, which is cast here and again by the IplX setter, so the
            // source's curve clones must be PEVmdIPL instances or an InvalidCastException is
            // thrown.
            this.IplX = (IPEVmdIPL)key.IplX.Clone();
            this.IplY = (IPEVmdIPL)key.IplY.Clone();
            this.IplZ = (IPEVmdIPL)key.IplZ.Clone();
            this.IplR = (IPEVmdIPL)key.IplR.Clone();
            this.PhysicsOff = key.PhysicsOff;
        }
        public PEVmdBoneKey(PmxLib.VmdMotion key)
        {
            FromVmdKey(key);
        }
        /// <summary>
        /// BoneIndex is left untouched because VmdMotion is not given an index here; a key made by
        /// the VmdMotion constructor keeps BoneIndex 0 until the caller sets it.
        /// </summary>
        public void FromVmdKey(PmxLib.VmdMotion key)
        {
            this.FrameIndex = key.FrameIndex;
            // Position and Rotate are assigned as they are, while ToVmdKey passes its values
            // through new V3 and new Q.
            this.m_trans = key.Position;
            this.m_rot = key.Rotate;
            this.m_iplX = new PEVmdIPL(key.IPL.MoveX);
            this.m_iplY = new PEVmdIPL(key.IPL.MoveY);
            this.m_iplZ = new PEVmdIPL(key.IPL.MoveZ);
            this.m_iplR = new PEVmdIPL(key.IPL.Rotate);
            this.PhysicsOff = key.PhysicsOff;
        }
        /// <summary>
        /// Builds a new VmdMotion with new V3, Q and curve records; no bone index is written, so
        /// the caller must attach the bone identity to the returned record.
        /// </summary>
        public PmxLib.VmdMotion ToVmdKey()
        {
            PmxLib.VmdMotion key = new PmxLib.VmdMotion();
            key.FrameIndex = this.FrameIndex;
            key.Position = new V3(this.m_trans);
            key.Rotate = new Q(this.m_rot);
            key.IPL.MoveX = this.m_iplX.ToVmdIpl();
            key.IPL.MoveY = this.m_iplY.ToVmdIpl();
            key.IPL.MoveZ = this.m_iplZ.ToVmdIpl();
            key.IPL.Rotate = this.m_iplR.ToVmdIpl();
            key.PhysicsOff = this.PhysicsOff;

            return key;
        }
        #endregion

        #region IPEVmdBoneKey メンバ

        /// <summary>
        /// ボーンのインデックス
        /// </summary>
        public int BoneIndex { get; set; }

        /// <summary>
        /// 移動
        /// </summary>
        public IPEVector3 Translation
        {
            get
            {
                return this.m_trans;
            }
            set
            {
                // The setter casts, so any IPEVector3 that is not a V3 throws
                // InvalidCastException; the rotation and curve setters below follow the same rule
                // with Q and PEVmdIPL.
                this.m_trans = (V3)value;
            }
        }
        /// <summary>
        /// 回転
        /// </summary>
        public IPEQuaternion Rotation
        {
            get { return this.m_rot; }
            set { this.m_rot = (Q)value; }
        }
        /// <summary>
        /// X軸移動補完曲線
        /// </summary>
        public IPEVmdIPL IplX
        {
            get { return this.m_iplX; }
            set { this.m_iplX = (PEVmdIPL)value; }
        }
        /// <summary>
        /// Y軸移動補完曲線
        /// </summary>
        public IPEVmdIPL IplY
        {
            get { return this.m_iplY; }
            set { this.m_iplY = (PEVmdIPL)value; }
        }
        /// <summary>
        /// Z軸移動補完曲線
        /// </summary>
        public IPEVmdIPL IplZ
        {
            get { return this.m_iplZ; }
            set { this.m_iplZ = (PEVmdIPL)value; }
        }
        /// <summary>
        /// 軸回転補完曲線
        /// </summary>
        public IPEVmdIPL IplR
        {
            get { return this.m_iplR; }
            set { this.m_iplR = (PEVmdIPL)value; }
        }
        /// <summary>
        /// 物理演算による回転を加算しない
        /// </summary>
        public bool PhysicsOff { get; set; }

        #endregion

        #region IPEVmdKey メンバ

        /// <summary>
        /// フレーム番号
        /// </summary>
        public new int FrameIndex { get { return base.FrameIndex; } set { base.FrameIndex = value; } }

        #endregion

        #region IComparable<IPEVmdBoneKey> メンバ

        /// <summary>
        /// フレーム番号の比較
        /// </summary>
        /// <param name="other"></param>
        /// <returns>thisのフレーム番号がotherより遅い場合、1
        /// thisのフレーム番号がotherより早い場合、-1
        /// 同じ場合、0
        /// otherがnullの場合、1</returns>
        public new int CompareTo(IPEVmdBoneKey other)
        {
            return base.CompareTo(other);
        }

        #endregion

        #region ICloneable メンバ
        /// <summary>
        /// Explicit implementation returns a new key built by the copy constructor; the public
        /// Clone below only casts this result to the concrete type.
        /// </summary>
        object ICloneable.Clone()
        {
            return new PEVmdBoneKey(this);
        }
        /// <summary>
        /// 複製
        /// </summary>
        /// <returns></returns>
        public PEVmdBoneKey Clone()
        {
            return (PEVmdBoneKey)((ICloneable)this).Clone();
        }
        #endregion
    }


    /// <summary>
    /// Morph key: a frame, a morph index and a weight value.
    /// </summary>
    internal class PEVmdMorphKey : PEVmdFrameKey, IPEVmdMorphKey
    {
        #region ctor
        public PEVmdMorphKey() { }
        public PEVmdMorphKey(PEVmdMorphKey key)
            : this((IPEVmdMorphKey)key) { }
        /// <summary>
        /// Copies frame, index and value; all three are value types, so nothing is shared with the
        /// source.
        /// </summary>
        public PEVmdMorphKey(IPEVmdMorphKey key)
        {
            this.FrameIndex = key.FrameIndex;
            this.MorphIndex = key.MorphIndex;
            this.Value = key.Value;
        }
        public PEVmdMorphKey(PmxLib.VmdMorph key)
        {
            FromVmdKey(key);
        }
        /// <summary>
        /// Only frame and value come from the record; MorphIndex keeps its current value, 0 for a
        /// newly built key, and must be set by the caller.
        /// </summary>
        public void FromVmdKey(PmxLib.VmdMorph key)
        {
            this.FrameIndex = key.FrameIndex;
            this.Value = key.Value;
        }
        /// <summary>
        /// The returned VmdMorph gets frame and value only; the morph index is not written into it.
        /// </summary>
        public PmxLib.VmdMorph ToVmdKey()
        {
            PmxLib.VmdMorph key = new PmxLib.VmdMorph();
            key.FrameIndex = this.FrameIndex;
            key.Value = this.Value;
            return key;
        }
        #endregion

        #region IPEVmdMorphKey メンバ

        /// <summary>
        /// モーフのインデックス
        /// </summary>
        public int MorphIndex { get; set; }

        /// <summary>
        /// 影響度
        /// </summary>
        public float Value { get; set; }
        #endregion

        #region IPEVmdKey メンバ

        /// <summary>
        /// フレーム番号
        /// </summary>
        public new int FrameIndex { get { return base.FrameIndex; } set { base.FrameIndex = value; } }

        #endregion

        #region IComparable<IPEVmdMorphKey> メンバ

        /// <summary>
        /// フレーム番号の比較
        /// </summary>
        /// <param name="other"></param>
        /// <returns>thisのフレーム番号がotherより遅い場合、1
        /// thisのフレーム番号がotherより早い場合、-1
        /// 同じ場合、0
        /// otherがnullの場合、1</returns>
        public new int CompareTo(IPEVmdMorphKey other)
        {
            return base.CompareTo(other);
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PEVmdMorphKey(this);
        }
        /// <summary>
        /// 複製
        /// </summary>
        /// <returns></returns>
        public PEVmdMorphKey Clone()
        {
            return (PEVmdMorphKey)((ICloneable)this).Clone();
        }
        #endregion
    }


    /// <summary>
    /// Camera key: distance, position, angle in degrees, field of view, projection mode and six
    /// interpolation curves.
    /// </summary>
    internal class PEVmdCameraKey : PEVmdFrameKey, IPEVmdCameraKey
    {
        V3 m_pos = new V3();
        V3 m_rot = new V3();
        PEVmdIPL m_iplX = new PEVmdIPL();
        PEVmdIPL m_iplY = new PEVmdIPL();
        PEVmdIPL m_iplZ = new PEVmdIPL();
        PEVmdIPL m_iplR = new PEVmdIPL();
        /// <summary>
        /// Besides the X, Y, Z and rotation curves, the camera has curves for distance and for
        /// field of view, paired with IPL.Distance and IPL.Angle.
        /// </summary>
        PEVmdIPL m_iplD = new PEVmdIPL();
        PEVmdIPL m_iplFOV = new PEVmdIPL();

        #region ctor
        public PEVmdCameraKey() { }
        public PEVmdCameraKey(PEVmdCameraKey key)
            : this((IPEVmdCameraKey)key) { }
        /// <summary>
        /// Builds new V3 objects for position and angle and clones all six curves; each clone must
        /// be a PEVmdIPL because the setters cast.
        /// </summary>
        public PEVmdCameraKey(IPEVmdCameraKey key)
        {
            this.FrameIndex = key.FrameIndex;
            this.Distance = key.Distance;
            this.Position = new V3(key.Position);
            this.Angle = new V3(key.Angle);
            this.FOV = key.FOV;
            this.IsPers = key.IsPers;
            this.IplX = (IPEVmdIPL)key.IplX.Clone();
            this.IplY = (IPEVmdIPL)key.IplY.Clone();
            this.IplZ = (IPEVmdIPL)key.IplZ.Clone();
            this.IplR = (IPEVmdIPL)key.IplR.Clone();
            this.IplD = (IPEVmdIPL)key.IplD.Clone();
            this.IplFOV = (IPEVmdIPL)key.IplFOV.Clone();
        }
        /// <summary>
        /// Calls the base constructor with the record and then still sets every field, FrameIndex
        /// included, through FromVmdKey.
        /// </summary>
        public PEVmdCameraKey(PmxLib.VmdCamera key)
            : base(key)
        {
            FromVmdKey(key);
        }
        public void FromVmdKey(PmxLib.VmdCamera key)
        {
            this.FrameIndex = key.FrameIndex;
            this.Distance = key.Distance;
            this.m_pos = key.Position;
            this.m_rot = key.Rotate;
            // The cast to int drops any fractional part of the record's angle, so a value such as
            // 30.7 comes back as 30 and ToVmdKey writes 30.
            this.FOV = (int)key.Angle;
            // Pers 0 means perspective: Pers 0 gives IsPers true, and any other value, 1 or 2
            // alike, gives false.
            this.IsPers = key.Pers == 0;
            this.m_iplX = new PEVmdIPL(key.IPL.MoveX);
            this.m_iplY = new PEVmdIPL(key.IPL.MoveY);
            this.m_iplZ = new PEVmdIPL(key.IPL.MoveZ);
            this.m_iplR = new PEVmdIPL(key.IPL.Rotate);
            this.m_iplD = new PEVmdIPL(key.IPL.Distance);
            this.m_iplFOV = new PEVmdIPL(key.IPL.Angle);
        }
        /// <summary>
        /// Builds a new VmdCamera with new V3 objects and new curve records from this key's fields.
        /// </summary>
        public PmxLib.VmdCamera ToVmdKey()
        {
            PmxLib.VmdCamera key = new PmxLib.VmdCamera();
            key.FrameIndex = this.FrameIndex;
            key.Distance = this.Distance;
            key.Position = new V3(this.m_pos);
            key.Rotate = new V3(this.m_rot);
            key.Angle = this.FOV;
            // Writes only 0 or 1, so a record read with Pers 2 comes back out with Pers 1.
            key.Pers = (byte)(this.IsPers ? 0 : 1);
            key.IPL.MoveX = this.m_iplX.ToVmdIpl();
            key.IPL.MoveY = this.m_iplY.ToVmdIpl();
            key.IPL.MoveZ = this.m_iplZ.ToVmdIpl();
            key.IPL.Rotate = this.m_iplR.ToVmdIpl();
            key.IPL.Distance = this.m_iplD.ToVmdIpl();
            key.IPL.Angle = this.m_iplFOV.ToVmdIpl();

            return key;
        }
        #endregion

        #region IPEVmdCameraKey メンバ

        /// <summary>
        /// 距離
        /// </summary>
        public float Distance { get; set; }

        /// <summary>
        /// 位置(座標)
        /// </summary>
        public IPEVector3 Position
        {
            get { return this.m_pos; }
            set { this.m_pos = (V3)value; }
        }
        /// <summary>
        /// 角度(度数法)
        /// </summary>
        public IPEVector3 Angle
        {
            get { return this.m_rot; }
            set { this.m_rot = (V3)value; }
        }
        /// <summary>
        /// 視野角
        /// </summary>
        public int FOV { get; set; }
        /// <summary>
        /// 透視投射(false:平行投射)
        /// </summary>
        public bool IsPers { get; set; }
        /// <summary>
        /// X移動補間曲線
        /// </summary>
        public IPEVmdIPL IplX { get { return this.m_iplX; } set { this.m_iplX = (PEVmdIPL)value; } }
        /// <summary>
        /// Y移動補間曲線
        /// </summary>
        public IPEVmdIPL IplY { get { return this.m_iplY; } set { this.m_iplY = (PEVmdIPL)value; } }
        /// <summary>
        /// Z移動補間曲線
        /// </summary>
        public IPEVmdIPL IplZ { get { return this.m_iplZ; } set { this.m_iplZ = (PEVmdIPL)value; } }
        /// <summary>
        /// 角度補間曲線
        /// </summary>
        public IPEVmdIPL IplR { get { return this.m_iplR; } set { this.m_iplR = (PEVmdIPL)value; } }
        /// <summary>
        /// 距離補間曲線
        /// </summary>
        public IPEVmdIPL IplD { get { return this.m_iplD; } set { this.m_iplD = (PEVmdIPL)value; } }
        /// <summary>
        /// 視野角補間曲線
        /// </summary>
        public IPEVmdIPL IplFOV { get { return this.m_iplFOV; } set { this.m_iplFOV = (PEVmdIPL)value; } }

        #endregion

        #region IPEVmdKey メンバ

        /// <summary>
        /// フレーム番号
        /// </summary>
        public new int FrameIndex { get { return base.FrameIndex; } set { base.FrameIndex = value; } }

        #endregion

        #region IComparable<IPEVmdCameraKey> メンバ

        /// <summary>
        /// フレーム番号の比較
        /// </summary>
        /// <param name="other"></param>
        /// <returns>thisのフレーム番号がotherより遅い場合、1
        /// thisのフレーム番号がotherより早い場合、-1
        /// 同じ場合、0
        /// otherがnullの場合、1</returns>
        public new int CompareTo(IPEVmdCameraKey other)
        {
            return base.CompareTo(other);
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PEVmdCameraKey(this);
        }
        /// <summary>
        /// 複製
        /// </summary>
        /// <returns></returns>
        public PEVmdCameraKey Clone()
        {
            return (PEVmdCameraKey)((ICloneable)this).Clone();
        }
        #endregion
    }


    /// <summary>
    /// Light key: a colour and a direction per frame.
    /// </summary>
    internal class PEVmdLightKey : PEVmdFrameKey, IPEVmdLightKey
    {
        V3 m_col = new V3();
        V3 m_dir = new V3();

        #region ctor
        public PEVmdLightKey() { }
        public PEVmdLightKey(PEVmdLightKey key)
            : this((IPEVmdLightKey)key) { }
        /// <summary>
        /// Builds new V3 objects from the source's colour and direction.
        /// </summary>
        public PEVmdLightKey(IPEVmdLightKey key)
        {
            this.FrameIndex = key.FrameIndex;
            this.Color = new V3(key.Color);
            this.Direction = new V3(key.Direction);
        }
        public PEVmdLightKey(PmxLib.VmdLight key)
        {
            FromVmdKey(key);
        }
        /// <summary>
        /// Color and Direction from the record are assigned as they are, while ToVmdKey passes them
        /// through new V3.
        /// </summary>
        public void FromVmdKey(PmxLib.VmdLight key)
        {
            this.FrameIndex = key.FrameIndex;
            this.m_col = key.Color;
            this.m_dir = key.Direction;
        }
        /// <summary>
        /// Returns a new VmdLight whose colour and direction are new V3 objects built from this
        /// key's fields.
        /// </summary>
        public PmxLib.VmdLight ToVmdKey()
        {
            PmxLib.VmdLight key = new PmxLib.VmdLight();
            key.FrameIndex = this.FrameIndex;
            key.Color = new V3(this.m_col);
            key.Direction = new V3(this.m_dir);

            return key;
        }
        #endregion

        #region IPEVmdLightKey メンバ

        /// <summary>
        /// 色
        /// </summary>
        public IPEVector3 Color
        {
            get
            {
                return this.m_col;
            }
            set
            {
                this.m_col = (V3)value;
            }
        }
        /// <summary>
        /// 方向
        /// </summary>
        public IPEVector3 Direction
        {
            get
            {
                return this.m_dir;
            }
            set
            {
                this.m_dir = (V3)value;
            }
        }

        #endregion

        #region IPEVmdKey メンバ

        /// <summary>
        /// フレーム番号
        /// </summary>
        public new int FrameIndex { get { return base.FrameIndex; } set { base.FrameIndex = value; } }

        #endregion

        #region IComparable<IPEVmdLightKey> メンバ

        /// <summary>
        /// フレーム番号の比較
        /// </summary>
        /// <param name="other"></param>
        /// <returns>thisのフレーム番号がotherより遅い場合、1
        /// thisのフレーム番号がotherより早い場合、-1
        /// 同じ場合、0
        /// otherがnullの場合、1</returns>
        public new int CompareTo(IPEVmdLightKey other)
        {
            return base.CompareTo(other);
        }

        #endregion

        #region ICloneable メンバ
        object ICloneable.Clone()
        {
            return new PEVmdLightKey(this);
        }
        /// <summary>
        /// 複製
        /// </summary>
        /// <returns></returns>
        public PEVmdLightKey Clone()
        {
            return (PEVmdLightKey)((ICloneable)this).Clone();
        }
        #endregion
    }


    /// <summary>
    /// Self-shadow key: a frame, a shadow mode and a distance, all copied field by field in every
    /// direction.
    /// </summary>
    internal class PEVmdSelfShadowKey : PEVmdFrameKey, IPEVmdSelfShadowKey
    {
        #region ctor
        public PEVmdSelfShadowKey() { }
        public PEVmdSelfShadowKey(PEVmdSelfShadowKey key)
            : this((IPEVmdSelfShadowKey)key) { }
        public PEVmdSelfShadowKey(IPEVmdSelfShadowKey key)
        {
            this.FrameIndex = key.FrameIndex;
            this.Mode = key.Mode;
            this.Distance = key.Distance;
        }
        public PEVmdSelfShadowKey(PmxLib.VmdSelfShadow key)
        {
            FromVmdKey(key);
        }
        /// <summary>
        /// The same three fields as the copy constructor, taken straight from the record; Mode is
        /// not range-checked.
        /// </summary>
        public void FromVmdKey(PmxLib.VmdSelfShadow key)
        {
            this.FrameIndex = key.FrameIndex;
            this.Mode = key.Mode;
            this.Distance = key.Distance;
        }
        public PmxLib.VmdSelfShadow ToVmdKey()
        {
            PmxLib.VmdSelfShadow key = new PmxLib.VmdSelfShadow();
            key.FrameIndex = this.FrameIndex;
            key.Mode = this.Mode;
            key.Distance = this.Distance;

            return key;
        }
        #endregion


        #region IPEVmdShadowKey メンバ

        /// <summary>
        /// 設定モード(0:影無し 1〜: 影有りモード 1,2 は意味が同じ...らしい)
        /// </summary>
        public int Mode { get; set; }

        /// <summary>
        /// 範囲
        /// </summary>
        public float Distance { get; set; }

        #endregion

        #region IPEVmdKey メンバ

        /// <summary>
        /// フレーム番号
        /// </summary>
        public new int FrameIndex { get { return base.FrameIndex; } set { base.FrameIndex = value; } }

        #endregion

        #region IComparable<IPEVmdSelfShadowKey> メンバ

        /// <summary>フレーム番号の比較
        ///</summary>
        ///<param name="other"></param>
        ///<returns>thisのフレーム番号がotherより遅い場合、1
        /// thisのフレーム番号がotherより早い場合、-1
        /// 同じ場合、0
        /// otherがnullの場合、1</returns>
        public new int CompareTo(IPEVmdSelfShadowKey other)
        {
            return base.CompareTo(other);
        }

        #endregion

        #region ICloneable メンバ
        object ICloneable.Clone()
        {
            return new PEVmdSelfShadowKey(this);
        }
        /// <summary>
        /// 複製
        /// </summary>
        /// <returns></returns>
        public PEVmdSelfShadowKey Clone()
        {
            return (PEVmdSelfShadowKey)((ICloneable)this).Clone();
        }
        #endregion
    }


    /// <summary>
    /// One IK bone's on/off state inside a visibility key.
    /// </summary>
    internal class PEVmdIKEnable : IPEVmdIKEnable
    {
        #region ctor
        /// <summary>
        /// IKBoneIndex -1 marks a bone that is not resolved; FromVmdKey of the visibility key uses
        /// the same value for names missing from its table.
        /// </summary>
        public PEVmdIKEnable()
        {
            this.IKBoneIndex = -1;
            this.Enable = true;
        }

        public PEVmdIKEnable(PEVmdIKEnable vik)
        {
            this.IKBoneIndex = vik.IKBoneIndex;
            this.Enable = vik.Enable;
        }
        #endregion

        #region IPEVmdIKEnable メンバ

        /// <summary>
        /// IKボーンのインデックス
        /// </summary>
        public int IKBoneIndex { get; set; }

        /// <summary>
        /// IKオン(true)/オフ(false)
        /// </summary>
        public bool Enable { get; set; }

        #endregion

        #region ICloneable メンバ
        object ICloneable.Clone()
        {
            return new PEVmdIKEnable(this);
        }
        #endregion
    }
    /// <summary>
    /// Visibility key holding the model's display flag and an array of IK states for one frame.
    /// </summary>
    internal class PEVmdVisibleIKKey : PEVmdFrameKey, IPEVmdVisibleIKKey
    {
        /// <summary>
        /// Never null for keys built by the shown constructors; the parameterless one starts with
        /// an empty array.
        /// </summary>
        PEVmdIKEnable[] m_ik;
        #region ctor
        public PEVmdVisibleIKKey()
        {
            this.m_ik = new PEVmdIKEnable[0];
        }
        public PEVmdVisibleIKKey(PEVmdVisibleIKKey key)
            : this((IPEVmdVisibleIKKey)key) { }
        /// <summary>
        /// Only a PEVmdVisibleIKKey source works here: the as cast gives null for other
        /// implementations and reading m_ik then throws NullReferenceException.
        /// </summary>
        public PEVmdVisibleIKKey(IPEVmdVisibleIKKey key)
        {
            this.FrameIndex = key.FrameIndex;
            this.Visible = key.Visible;
            this.m_ik = PmxLib.CP.CloneArray<PEVmdIKEnable>((key as PEVmdVisibleIKKey).m_ik);
        }
        public PEVmdVisibleIKKey(PmxLib.VmdVisibleIK key, Dictionary<string, int> bnTale)
        {
            FromVmdKey(key, bnTale);
        }
        /// <summary>
        /// Each record entry becomes one state in the same order, so the array length always equals
        /// IKList.Count even when names are unknown.
        /// </summary>
        public void FromVmdKey(PmxLib.VmdVisibleIK key, Dictionary<string, int> bnTale)
        {
            FrameIndex = key.FrameIndex;
            this.Visible = key.Visible;
            this.m_ik = new PEVmdIKEnable[key.IKList.Count];
            for (int i = 0; i < key.IKList.Count; i++)
            {
                this.m_ik[i] = new PEVmdIKEnable();
                string name = key.IKList[i].IKName; // IKの名前からインデックスを参照
                // Looks the IK name up in the name to bone index table; a name that is not present
                // keeps index -1 rather than failing.
                if (bnTale.ContainsKey(name))
                {
                    this.m_ik[i].IKBoneIndex = bnTale[name];
                }
                else
                {
                    this.m_ik[i].IKBoneIndex = -1;
                }
                this.m_ik[i].Enable = key.IKList[i].Enable;
            }
        }
        /// <summary>
        /// Inverse of FromVmdKey: the bone index to name table turns each state back into an IK
        /// entry by name.
        /// </summary>
        public PmxLib.VmdVisibleIK ToVmdKey(Dictionary<int, string> bxTale)
        {
            PmxLib.VmdVisibleIK key = new PmxLib.VmdVisibleIK();
            key.FrameIndex = this.FrameIndex;
            key.Visible = this.Visible;
            // Clear runs before entries are added, so the record's list holds only this key's
            // states; Capacity is sized for the case where every index resolves.
            key.IKList.Clear();
            key.IKList.Capacity = this.m_ik.Length;
            for (int i = 0; i < this.m_ik.Length; i++)
            {
                int boneIndex = this.m_ik[i].IKBoneIndex;
                // States whose index is missing from the table, including -1, are dropped, e.g.
                // indices {3, -1} with table {3: "a"} give a single entry named "a".
                if (bxTale.ContainsKey(boneIndex))
                {
                    key.IKList.Add(
                        new PmxLib.VmdVisibleIK.IK()
                        {
                            IKName = bxTale[boneIndex],
                            Enable = this.m_ik[i].Enable,
                        });
                }
            }

            return key;
        }
        #endregion

        #region IPEVmdVisibleIKKey メンバ

        /// <summary>
        /// フレーム番号
        /// </summary>
        public new int FrameIndex { get { return base.FrameIndex; } set { base.FrameIndex = value; } }    

        /// <summary>
        /// 表示
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// IKの状態
        /// </summary>
        public IPEVmdIKEnable[] IK { get { return this.m_ik; } }

        /// <summary>
        /// Replaces the whole IK array instead of editing entries, and IK then returns the new
        /// array.
        /// </summary>
        public void SetIK(int[] indices, bool[] enable)
        {
            // Extra entries in the longer array are ignored, e.g. three indices with two flags
            // give two states and the third index is skipped.
            int count = Math.Min(indices.Length, enable.Length);
            this.m_ik = new PEVmdIKEnable[count];
            for (int i = 0; i < count; i++)
            {
                this.m_ik[i] = new PEVmdIKEnable()
                {
                    IKBoneIndex = indices[i],
                    Enable = enable[i],
                };
            }
        }

        #endregion

        #region IComparable<IPEVmdVisibleIKKey> メンバ

        /// <summary>
        /// フレーム番号の比較
        /// </summary>
        /// <param name="other"></param>
        /// <returns>thisのフレーム番号がotherより遅い場合、1
        /// thisのフレーム番号がotherより早い場合、-1
        /// 同じ場合、0
        /// otherがnullの場合、1</returns>
        public new int CompareTo(IPEVmdVisibleIKKey other)
        {
            return base.CompareTo(other);
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PEVmdVisibleIKKey(this);
        }
        /// <summary>
        /// 複製
        /// </summary>
        /// <returns></returns>
        public PEVmdVisibleIKKey Clone()
        {
            return (PEVmdVisibleIKKey)((ICloneable)this).Clone();
        }
        #endregion
    }

    /// <summary>
    /// Holds the keys of one bone as a VmdBoneKeyList and expands them into one pose per frame.
    /// </summary>
    internal class PEVmdBonePoseState : IPEVmdBonePoseState
    {
        #region プロパティ
        /// <summary>
        /// The private setter lets Clear, FromVmd and FromPoseArray swap in a different list
        /// object, so a reference taken earlier can go stale.
        /// </summary>
        public PmxEditor.VmdBoneKeyList BoneKeyList { get; private set; }
        #endregion
        #region ctor

        public PEVmdBonePoseState()
        {
            this.BoneKeyList = new PmxEditor.VmdBoneKeyList();
        }
        /// <summary>
        /// BoneKeyList comes only from FromVmd here, since the parameterless constructor is not
        /// chained.
        /// </summary>
        public PEVmdBonePoseState(IPEVmd vmd, int boneIndex)
        {
            this.FromVmd(vmd, boneIndex);
        }
        #endregion

        #region クラスメソッド
        /// <summary>
        /// Builds one state per requested bone in one pass over vmd.Bone; the result has the same
        /// order as boneIndices, and bones without keys get empty lists.
        /// </summary>
        public static IPEVmdBonePoseState[] CreateVmdBonePoseState(IPEVmd vmd, params int[] boneIndices)
        {
            int n = boneIndices.Length;
            // An empty index list gives null, not an empty array, so callers must test for null.
            if (n <= 0) return null;
            var bi2idx = new Dictionary<int, int>(n);
            // Maps bone index to result slot; Dictionary.Add throws ArgumentException when the
            // same bone index is passed twice.
            for (int i = 0; i < n; i++) bi2idx.Add(boneIndices[i], i);

            var arr = new IPEVmdBonePoseState[n];
            for (int i = 0; i < n; i++) arr[i] = new PEVmdBonePoseState();

            // Keys of bones that were not asked for are skipped.
            for (int i = 0; i < vmd.Bone.Count; i++)
            {
                var bkey = vmd.Bone[i];
                if (bi2idx.ContainsKey(bkey.BoneIndex))
                {
                    var kl = ((PEVmdBonePoseState)arr[bi2idx[bkey.BoneIndex]]).BoneKeyList;
                    // A key already stored for this frame is removed first, so when vmd.Bone has
                    // two keys for the same bone and frame the later one wins.
                    var x = kl.FindFrameIndex(bkey.FrameIndex);
                    if (x >= 0) kl.RemoveAt(x); // 必ずユニーク

                    // Only frame, translation and rotation are taken into the list; the bone key's
                    // interpolation curves and physics flag are not.
                    var newKa = new PmxEditor.VmdBoneKey();
                    newKa.FrameIndex = bkey.FrameIndex;
                    newKa.Position = new V3(bkey.Translation);
                    newKa.Rotate = new Q(bkey.Rotation);

                    kl.Add(newKa);
                }
            }
            // Normalize runs once per list after every key has been added rather than after each
            // insertion.
            for (int i = 0; i < arr.Length; i++) ((PEVmdBonePoseState)arr[i]).BoneKeyList.Normalize();

            return arr;
        }
        #endregion

        #region インスタンスメソッド
        /// <summary>
        /// Runs the class method for a single bone and takes its list; with one index the result is
        /// never null, so the early return only guards the shape of the call.
        /// </summary>
        public void FromVmd(IPEVmd vmd, int boneIndex)
        {
            var arr = CreateVmdBonePoseState(vmd, new[] { boneIndex });
            if (arr == null || arr.Length == 0) return;
            this.BoneKeyList = ((PEVmdBonePoseState)arr[0]).BoneKeyList;
        }
        /// <summary>
        /// Clears first, then makes array element i the key for frame i, so an array of n poses
        /// gives frames 0 to n-1 and an empty array gives an empty list.
        /// </summary>
        public void FromPoseArray(PEVmdBonePose[] arr)
        {
            this.Clear();
            for (int i = 0; i < arr.Length; i++)
            {
                // The pose's T and R are assigned as they are, while ToBoneKeyArray builds new V3
                // and Q objects from them.
                this.BoneKeyList.Add(new PmxEditor.VmdBoneKey() { FrameIndex = i, Position = arr[i].T, Rotate = arr[i].R });
            }
            this.BoneKeyList.Normalize();
        }
        /// <summary>
        /// One pose per frame from 0 to the last key frame; keys at frames 0 and 10 give 11 poses,
        /// and an empty list gives an empty array.
        /// </summary>
        public PEVmdBonePose[] ToPoseArray()
        {
            // GetLastFrame returns -1 for an empty list, so nf is 0 and no pose is sampled.
            var nf = this.GetLastFrame() + 1;
            var arr = new PEVmdBonePose[nf];
            for (int i = 0; i < nf; i++) arr[i] = this.GetPose(i);
            return arr;
        }
        /// <summary>
        /// Gives a key for every frame rather than only at the stored frames; with startOffset 100
        /// and a last frame of 2, keys go to frames 100, 101 and 102.
        /// </summary>
        public IPEVmdBoneKey[] ToBoneKeyArray(int boneIndex, int startOffset = 0)
        {
            var nf = this.GetLastFrame() + 1;
            var arr = new IPEVmdBoneKey[nf];
            for (int i = 0; i < nf; i++)
            {
                // Each frame is sampled through GetPose, and its T and R are put into new V3 and Q
                // objects for the key.
                var pose = this.GetPose(i);
                arr[i] = new PEVmdBoneKey()
                {
                    BoneIndex = boneIndex,
                    FrameIndex = startOffset + i,
                    Translation = new V3(pose.T),
                    Rotation = new Q(pose.R)
                };
            }
            return arr;
        }
        /// <summary>
        /// Swaps in a new empty list instead of clearing the old one, so a list reference taken
        /// earlier keeps its keys.
        /// </summary>
        public void Clear()
        {
            this.BoneKeyList = new PmxEditor.VmdBoneKeyList();
        }
        /// <summary>
        /// Scans every key instead of reading the last one, so the result holds whatever order the
        /// list is in; -1 means no keys.
        /// </summary>
        public int GetLastFrame()
        {
            var last = -1;
            for (int i = 0; i < this.BoneKeyList.Count; i++)
            {
                last = Math.Max(last, this.BoneKeyList[i].FrameIndex);
            }
            return last;
        }
        /// <summary>
        /// A new pose is filled through the list's GetPose, with its T and R fields passed as out
        /// arguments.
        /// </summary>
        public PEVmdBonePose GetPose(int frame)
        {
            var pose = new PEVmdBonePose();
            this.BoneKeyList.GetPose(frame, out pose.T, out pose.R); // T, Rただのエイリアス
            return pose;
        }
        #endregion
    }

}
