/*
 * Holds the pose state of one PmxBone and turns its parameters into matrices and back again. Each
 * frame the Reset methods clear this state and SetTransform stores rotation, translation and
 * scale. UpdateLocalMatrix then combines those values with the morph offsets, the rotation and
 * translation inherited from AddParent, the IK rotation, InitialOffset and the Parent's
 * LocalMatrix, and it can also run the attached IK. UpdateTransformMatrix puts the bone's
 * rest-position offset in front of LocalMatrix. The ReParameter methods walk the same steps in
 * reverse to recover Rotation, Translation and Scale from a matrix. Parents and add parents must
 * be updated before the bones that read them.
 */
using System;
using PmxLib;
using PEPlugin.SDX;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// ボーン毎に3D計算用のパラメータを持たせる
    /// </summary>
    internal class TransformBoneData
    {
        /// <summary>
        /// Set only in the constructor and cleared by ClearRef; the constructor reads
        /// Bone.Position, so it needs a non-null bone.
        /// </summary>
        public PmxBone Bone { get; private set; }	// 参照
        public TransformBoneData Parent { get; set; }	// 参照
        /// <summary>
        /// The bone whose rotation or translation this bone inherits when IsRotateAdd or
        /// IsTranslateAdd is set; UpdateLocalMatrix and ReParameter_FromLocal_Add read its current
        /// values, so it must already be updated.
        /// </summary>
        public TransformBoneData AddParent { get; set; }	// 参照
        /// <summary>
        /// Run from UpdateLocalMatrix only when IsIK is true and this is non-null.
        /// </summary>
        public IKTransform IK { get; set; }				// 参照

        // Transform
        public Matrix TransformMatrix;

        // Local
        public Matrix LocalMatrix;
        public Quaternion LocalRotation;
        /// <summary>
        /// Rotation and translation after the morph and add steps but before IKRotation, cached by
        /// UpdateLocalMatrix so UpdateLocalMatrix_IKLink can rebuild the matrix when only
        /// IKRotation changes.
        /// </summary>
        public Quaternion LocalRotationForIKLink;
        public Vector3 LocalTranslationForIKLink;
        /// <summary>
        /// The bone's own scale, rotation and translation before InitialOffset and the parent are
        /// applied; ReParameter_FromBoneMatrix decomposes it.
        /// </summary>
        public Matrix BoneMatrix;
        public Matrix ABoneMatrix;

        public Quaternion Rotation;
        public Vector3 Translation;
        public Vector3 Scale;
        public Vector3 LocalScale;

        // IK
        public Quaternion IKRotation;

        // IK & LocalAdd & AddLocal  
        public Quaternion AddRotation;
        public Vector3 AddTranslation;

        // Morph
        public Quaternion MorphRotation;
        public Vector3 MorphTranslation;

        /// <summary>
        /// Added to the translation after BoneMatrix is taken and before the parent's matrix is
        /// applied; ReParameter_FromLocal subtracts it again.
        /// </summary>
        public Vector3 InitialOffset;

        /// <summary>
        /// For a bone at (0,10,0), BoneOffsetMatrix translates by (0,-10,0) and BoneOffsetInvMatrix
        /// translates by (0,10,0).
        /// </summary>
        public Matrix BoneOffsetMatrix;
        public Matrix BoneOffsetInvMatrix;

        public bool IsIK;
        public bool IsIKLink;
        public bool IsAddLocal;
        public bool IsRotateAdd;
        public bool IsTranslateAdd;
        /// <summary>
        /// Weight of the inherited rotation and translation: 1 uses them whole, while 0.5 slerps
        /// halfway from identity and halves the translation.
        /// </summary>
        public float AddRatio;

        public bool PhysicsIKSkip;
        /// <summary>
        /// True once UpdateLocalRotation has cached LocalRotation; none of the Reset methods here
        /// clears it.
        /// </summary>
        public bool LocalRotationFlag;

        /// <summary>
        /// The comparison with 1 is exact, so a component of 0.9999 already counts as scaled.
        /// </summary>
        public bool IsLocalScaling
        {
            get { return LocalScale.X != 1.0f || LocalScale.Y != 1.0f || LocalScale.Z != 1.0f; }
        }

        public bool IsScaling
        {
            get { return Scale.X != 1.0f || Scale.Y != 1.0f || Scale.Z != 1.0f; }
        }

        // <summary>
        // 各変形にとって直接関係のない項目をクリアする
        // 変形のために必要だったり、初期化注意のものは残しておく
        // </summary>
        public void ClearRef()
        {
            // Drops the bone and IK references; the matrices, the flags and the Parent and
            // AddParent links stay.
            Bone = null;
            if (IK != null) IK.ClearRef();
        }

        public TransformBoneData(PmxBone bone)
        {
            this.Bone = null;
            this.Bone = bone;
            this.BoneOffsetMatrix = Matrix.Translation(-Bone.Position);
            this.BoneOffsetInvMatrix = Matrix.Translation(Bone.Position);

            this.IsIK = false;
            this.IsIKLink = false;
            this.IsAddLocal = false;
            this.IsRotateAdd = false;
            this.IsTranslateAdd = false;
            this.PhysicsIKSkip = false;
            this.LocalRotationFlag = false;
            this.InitialOffset = Vector3.Zero;

            this.Parent = null;
            this.AddParent = null;
            this.AddRatio = 1.0f;
            // Reset(true) also clears IKRotation, so a new bone starts with an identity pose, unit
            // scale and no morph.
            Reset(true);
        }

        // <summary>
        // LocalMatrix、IKRotation、AddRotationを初期化
        // 毎フレーム初期化要
        // </summary>
        public void ResetTransform(bool link)
        {
            this.TransformMatrix = Matrix.Identity;
            this.LocalMatrix = Matrix.Identity;
            this.LocalRotation = Quaternion.Identity;
            this.LocalRotationForIKLink = Quaternion.Identity;
            this.LocalTranslationForIKLink = Vector3.Zero;
            this.LocalScale = new Vector3(1.0f, 1.0f, 1.0f);
            this.BoneMatrix = Matrix.Identity;
            this.ABoneMatrix = Matrix.Identity;
            // With link false, the IK rotation from the previous pass survives while everything
            // else returns to identity.
            if (link) this.IKRotation = Quaternion.Identity;
            this.AddRotation = Quaternion.Identity;
            this.AddTranslation = Vector3.Zero;
        }

        // <summary>
        // MorphRotation、MorphTranslationを初期化
        // </summary>
        public void ResetMorph()
        {
            this.MorphRotation = Quaternion.Identity;
            this.MorphTranslation = Vector3.Zero;
        }

        public void ResetParameter()
        {
            this.Rotation = Quaternion.Identity;
            this.Translation = Vector3.Zero;
            this.Scale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        // <summary>
        // Rotation、LocalMatrix、IKRotation、AddRotationを初期化
        // 毎フレーム初期化要
        // </summary>
        public void Reset(bool link)
        {
            ResetParameter();
            ResetMorph();
            ResetTransform(link);
        }

        public void UpdateTransformMatrix()
        {
            // In row-vector order a vertex is first moved by minus the rest position and then by
            // LocalMatrix, so with an identity LocalMatrix a vertex at (0,10,0) maps to the
            // origin.
            Matrix.Multiply(ref this.BoneOffsetMatrix, ref this.LocalMatrix, out this.TransformMatrix);
        }

        public void SetTransform(ref Vector3 v, ref Quaternion q)
        {
            Rotation = q;
            Translation = v;
        }

        public void SetTransform(ref Vector3 s, ref Vector3 v, ref Quaternion q)
        {
            Scale = s;
            Rotation = q;
            Translation = v;
        }

        /// <summary>
        /// ボーン位置を行列に反映する。
        /// LocalMatrixの内容を更新する。
        /// ローカルモーションの計算時に適宜呼ぶ。
        /// </summary>
        public void UpdateLocalMatrix(bool ik = true)
        {
            // Morph rotation and translation are folded into the bone's own values before anything
            // is inherited.
            Quaternion r = Rotation * MorphRotation;
            Vector3 t = Translation + MorphTranslation;

            // ボーンフラグで場合分けしたほうが負荷が減る。
            // 付与親が回転付与
            if (IsRotateAdd && AddParent != null)
            {
                Quaternion qTemp = Quaternion.Identity;
                if (IsAddLocal)
                {
                    // A local add takes the rotation from the add parent's full LocalMatrix, which
                    // already includes its parents. Otherwise it uses the add parent's AddRotation
                    // when that parent also inherits, which chains the inheritance, or else its
                    // own rotation with morph.
                    Quaternion.RotationMatrix(ref AddParent.LocalMatrix, out qTemp);
                }
                else if (AddParent.IsRotateAdd) qTemp = AddParent.AddRotation;
                else qTemp = AddParent.Rotation * AddParent.MorphRotation;

                // The add parent's IK rotation is included only for a non-local add; in the local
                // case the IK rotation is already part of its LocalMatrix.
                if (AddParent.IsIKLink && !IsAddLocal) qTemp = qTemp * AddParent.IKRotation;
                if (AddRatio != 1.0f) qTemp = Quaternion.Slerp(Quaternion.Identity, qTemp, AddRatio);

                r = qTemp * r;

                // Holds the combined result including this bone's own rotation, which is what a
                // bone inheriting from this one reads.
                AddRotation = r;
            }

            // 付与親が移動付与
            if (IsTranslateAdd && AddParent != null)
            {
                Vector3 vTemp = Vector3.Zero;
                if (IsAddLocal)
                {
                    // The local add translation is the add parent's matrix translation minus its
                    // rest position; this reads AddParent.Bone, so that reference must still be
                    // set.
                    vTemp.X = AddParent.LocalMatrix.M41 - AddParent.Bone.Position.X;
                    vTemp.Y = AddParent.LocalMatrix.M42 - AddParent.Bone.Position.Y;
                    vTemp.Z = AddParent.LocalMatrix.M43 - AddParent.Bone.Position.Z;
                }
                else if (AddParent.IsTranslateAdd) vTemp = AddParent.AddTranslation;
                else vTemp = AddParent.Translation + AddParent.MorphTranslation;

                // For example, with AddRatio 0.5 an inherited move of (2,0,0) adds (1,0,0).
                if (AddRatio != 1.0f) vTemp *= AddRatio;

                t = vTemp + t;

                AddTranslation = t;
            }

            // IKLink
            if (IsIKLink)
            {
                LocalRotationForIKLink = r;
                LocalTranslationForIKLink = t;
                // The IK rotation is applied after the inherited rotation.
                r = r * IKRotation;
            }

            Matrix.RotationQuaternion(ref r, out LocalMatrix);

            // ローカル移動ボーンの親ボーンにスケールがあるとズームしてしまうので
            if (Scale.X != 1 || Scale.Y != 1 || Scale.Z != 1)
            {
                // Scaling rows 1 to 3 is the same as putting a scale matrix in front of the
                // rotation, so scale acts in the bone's own axes before rotation and translation.
                LocalMatrix.M11 *= Scale.X; LocalMatrix.M12 *= Scale.X; LocalMatrix.M13 *= Scale.X;
                LocalMatrix.M21 *= Scale.Y; LocalMatrix.M22 *= Scale.Y; LocalMatrix.M23 *= Scale.Y;
                LocalMatrix.M31 *= Scale.Z; LocalMatrix.M32 *= Scale.Z; LocalMatrix.M33 *= Scale.Z;
            }

            LocalMatrix.M41 += t.X;
            LocalMatrix.M42 += t.Y;
            LocalMatrix.M43 += t.Z;

            // Snapshot taken before InitialOffset and the parent are applied.
            BoneMatrix = LocalMatrix;

            LocalMatrix.M41 += InitialOffset.X;
            LocalMatrix.M42 += InitialOffset.Y;
            LocalMatrix.M43 += InitialOffset.Z;

            if (Parent != null)
            {
                V3.Mul(ref Parent.LocalScale, ref Scale, out LocalScale);
                // Parent.LocalMatrix must already hold this frame's values, so parents are updated
                // before children; LocalScale is set from Parent.LocalScale and Scale, and without
                // a parent it is Scale itself.
                LocalMatrix *= Parent.LocalMatrix;
            }
            else LocalScale = Scale;

            if (ik && IsIK && IK != null)
            {
                // IK runs unless PhysicsIKSkip is set and IK.IsPhysicsAllLink is also true.
                if (!PhysicsIKSkip || !IK.IsPhysicsAllLink) IK.Transform();
            }
        }

        /// <summary>
        /// Rebuilds LocalMatrix from the cached values after IKRotation changes, skipping morph and
        /// inheritance. It updates neither LocalScale nor AddRotation and does not run IK, and it
        /// relies on UpdateLocalMatrix having filled the cache this frame.
        /// </summary>
        public void UpdateLocalMatrix_IKLink()
        {
            Quaternion r = LocalRotationForIKLink * IKRotation;	// 処理軽減のため回転値を先に算出

            LocalMatrix = Matrix.RotationQuaternion(r);

            // ローカル移動ボーンの親ボーンにスケールがあるとズームしてしまうので
            if (Scale.X != 1 || Scale.Y != 1 || Scale.Z != 1)
            {
                LocalMatrix.M11 *= Scale.X; LocalMatrix.M12 *= Scale.X; LocalMatrix.M13 *= Scale.X;
                LocalMatrix.M21 *= Scale.Y; LocalMatrix.M22 *= Scale.Y; LocalMatrix.M23 *= Scale.Y;
                LocalMatrix.M31 *= Scale.Z; LocalMatrix.M32 *= Scale.Z; LocalMatrix.M33 *= Scale.Z;
            }

            LocalMatrix.M41 += LocalTranslationForIKLink.X;
            LocalMatrix.M42 += LocalTranslationForIKLink.Y;
            LocalMatrix.M43 += LocalTranslationForIKLink.Z;

            BoneMatrix = LocalMatrix;

            LocalMatrix.M41 += InitialOffset.X;
            LocalMatrix.M42 += InitialOffset.Y;
            LocalMatrix.M43 += InitialOffset.Z;

            if (Parent != null) LocalMatrix *= Parent.LocalMatrix;
        }

        public void UpdateLocalRotation()
        {
            if (!LocalRotationFlag)
            {
                // Computed once; later calls return early until LocalRotationFlag is cleared.
                Quaternion.RotationMatrix(ref LocalMatrix, out LocalRotation);
                LocalRotation.Normalize();
                LocalRotationFlag = true;
            }
        }

        public void GetLocalFromTransform(ref Matrix trans, out Matrix m)
        {
            // Undoes UpdateTransformMatrix: BoneOffsetInvMatrix times BoneOffsetMatrix times
            // LocalMatrix leaves LocalMatrix.
            m = BoneOffsetInvMatrix * trans;
        }

        public void ReParameter_LocalFromTransform()
        {
            GetLocalFromTransform(ref TransformMatrix, out LocalMatrix);
        }

        /// <summary>
        /// Reverses UpdateLocalMatrix step by step: strip the parent, then InitialOffset,
        /// decompose, remove IKRotation, then remove the morph.
        /// </summary>
        public void ReParameter_FromLocal()
        {
            // Requires the parent's LocalMatrix to be current and invertible.
            if (Parent != null) LocalMatrix = LocalMatrix * Matrix.Invert(Parent.LocalMatrix);

            LocalMatrix.M41 -= InitialOffset.X;
            LocalMatrix.M42 -= InitialOffset.Y;
            LocalMatrix.M43 -= InitialOffset.Z;

            BoneMatrix = LocalMatrix;

            Quaternion r;
            Vector3 t;
            M.SubSRT(ref LocalMatrix, out Scale, out r, out t);
            if (IsIKLink) r = r * Quaternion.Invert(IKRotation);

            // AddTranslation and AddRotation take the combined values here; Rotation and
            // Translation still contain the inherited part until ReParameter_FromLocal_Add removes
            // it.
            if (IsTranslateAdd && AddParent != null) AddTranslation = t;
            else AddTranslation = Vector3.Zero;
            if (IsRotateAdd && AddParent != null) AddRotation = r;
            else AddRotation = Quaternion.Identity;

            // 子から求めた場合、Bone位置がずれると付与回転がずれてしまうので注意。			
            Rotation = r * Quaternion.Invert(MorphRotation);

            Translation = t - MorphTranslation;
        }

        /// <summary>
        /// Works on the values left by ReParameter_FromLocal and needs AddParent already recovered,
        /// because it recomputes the inherited part exactly as UpdateLocalMatrix does.
        /// </summary>
        public void ReParameter_FromLocal_Add()
        {
            if (IsTranslateAdd && AddParent != null)
            {
                Vector3 vTemp = Vector3.Zero;
                if (IsAddLocal)
                {
                    vTemp.X = AddParent.LocalMatrix.M41 - AddParent.Bone.Position.X;
                    vTemp.Y = AddParent.LocalMatrix.M42 - AddParent.Bone.Position.Y;
                    vTemp.Z = AddParent.LocalMatrix.M43 - AddParent.Bone.Position.Z;
                }
                else if (AddParent.IsTranslateAdd) vTemp = AddParent.AddTranslation;
                else vTemp = AddParent.Translation + AddParent.MorphTranslation;

                if (AddRatio != 1.0f) vTemp *= AddRatio;

                // Inverts t = vTemp + own: with AddTranslation (3,0,0) and an inherited (1,0,0),
                // the own translation becomes (2,0,0) before the morph is removed.
                Vector3 t = AddTranslation - vTemp;

                Translation = t - MorphTranslation;
            }

            // 付与親が回転付与
            if (IsRotateAdd && AddParent != null)
            {
                Quaternion qTemp = Quaternion.Identity;
                if (IsAddLocal)
                {
                    qTemp = Quaternion.RotationMatrix(AddParent.LocalMatrix);
                }
                else if (AddParent.IsRotateAdd) qTemp = AddParent.AddRotation;
                else qTemp = AddParent.Rotation * AddParent.MorphRotation;

                if (AddParent.IsIKLink && !IsAddLocal) qTemp = qTemp * AddParent.IKRotation;
                if (AddRatio != 1.0f) qTemp = Quaternion.Slerp(Quaternion.Identity, qTemp, AddRatio);

                // Inverts r = qTemp * own by multiplying by the inverse on the left, then removes
                // the morph rotation on the right, where the forward order put it.
                Quaternion r = Quaternion.Invert(qTemp) * AddRotation;

                Rotation = r * Quaternion.Invert(MorphRotation);
            }
        }

        public void ReParameter_FromBoneMatrix()
        {
            // Overwrites Scale, Rotation and Translation straight from BoneMatrix, without
            // removing any morph, add or IK step.
            M.SubSRT(ref BoneMatrix, out Scale, out Rotation, out Translation);
        }

        public Vector3 GetTransformedBonePosition()
        {
            // The translation row of LocalMatrix, which after UpdateLocalMatrix includes
            // InitialOffset and the parent chain.
            return new Vector3(LocalMatrix.M41, LocalMatrix.M42, LocalMatrix.M43);
        }
    }    
}
