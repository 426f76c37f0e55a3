/*
 * Keeps undo and redo history for bone rotation, translation and scale and for morph weights.
 * Because each SetUndo_* call comes after the change, m_state holds the values as they stood at
 * the last record. SetUndo_Item builds the undo entry from m_state for the affected indices,
 * pushes it, and then refreshes m_state from the live model. On undo or redo, a buffer captures
 * the live values for the same indices as its opposite buffer, then writes its stored values into
 * both the model and m_state. The AfterUndo and AfterRedo handlers then refresh the transform.
 * SetPmx must run for each model before any recording, so that m_state is sized to its bones and
 * morphs.
 */
using System;
using System.Linq;
using CommonLib.Manager;
using SlimDX;

namespace PmxViewForm
{
    /// <summary>
    /// トランスフォーム(ボーン変形/モーフ値)のアンドゥ管理.
    /// SetUndo_* は変更の後に呼ばれるので、直前に記録した状態を控えておき、そこから戻し用のバッファを作る.
    /// </summary>
    internal class TransformUndoManager : UndoManager<TransformUndoManager.TransUndoBuffer>
    {
        /// <summary>
        /// Labels what kind of change an entry records. The shown code only stores this value and
        /// carries it into the redo capture; it never branches on it.
        /// </summary>
        public enum UndoItemType
        {
            Undefined,
            Bone,
            BoneRotation,
            BoneTranslation,
            BoneScale,
            BoneReset,
            Morph,
            MorphReset,
            Changed,
            ChangedMorphs,
            ChangedBones,
            Reset,
        }

        /// <summary>
        /// 記録したボーン/モーフの値
        /// </summary>
        public class UndoItem
        {
            public UndoItemType ItemType { get; private set; }
            /// <summary>
            /// Parallel arrays: Rotations[i], Translations[i] and Scales[i] belong to bone
            /// Bones[i], and MorphRatios[i] belongs to morph Morphs[i].
            /// </summary>
            public int[] Bones;
            public Quaternion[] Rotations;
            public Vector3[] Translations;
            public Vector3[] Scales;
            public int[] Morphs;
            public float[] MorphRatios;

            /// <summary>
            /// Both index arrays must be non-null. An empty array gives zero-length value arrays,
            /// so a bone-only entry carries no morph data.
            /// </summary>
            public UndoItem(UndoItemType type, int[] bones, int[] morphs)
            {
                this.ItemType = type;
                this.Bones = bones;
                this.Morphs = morphs;
                this.Rotations = new Quaternion[bones.Length];
                this.Translations = new Vector3[bones.Length];
                this.Scales = new Vector3[bones.Length];
                this.MorphRatios = new float[morphs.Length];
            }
        }

        /// <summary>
        /// アンドゥバッファ
        /// </summary>
        public class TransUndoBuffer : IUndoBuffer
        {
            /// <summary>
            /// Lets the buffer call back into the manager's capture and apply steps when it is
            /// undone or redone.
            /// </summary>
            TransformUndoManager m_owner;

            public UndoItem Item { get; private set; }
            object IUndoBuffer.Item { get { return this.Item; } }
            public IUndoBuffer Next { get; set; }

            public TransUndoBuffer(TransformUndoManager owner, UndoItem item)
            {
                m_owner = owner;
                this.Item = item;
            }

            /// <summary>
            /// 現在の値を控えたバッファを返し、記録した値をモデルへ戻す
            /// </summary>
            public IUndoBuffer GetRedoBuffer(bool callUndo)
            {
                // The live values must be captured before Apply overwrites them, otherwise the
                // redo entry would only repeat the restored values. For example, if bone 2 is at Q
                // and the entry holds the identity, the redo entry keeps Q and the model returns
                // to the identity.
                var redo = new TransUndoBuffer(m_owner, m_owner.CaptureCurrent(this.Item.ItemType, this.Item.Bones, this.Item.Morphs));
                m_owner.Apply(this.Item);
                return redo;
            }
        }

        PMXDrawTransform m_draw;
        /// <summary> 最後に記録した状態 </summary>
        PMXDrawTransform.BackupParameter m_state = new PMXDrawTransform.BackupParameter(0, 0);

        public TransformUndoManager(PMXDrawTransform draw)
        {
            m_draw = draw;
            // Apply only sets per-bone and per-morph values, so the whole transform is recomputed
            // once the undo or redo finishes.
            this.AfterUndo += (sender, e) => m_draw.UpdateTransform();
            this.AfterRedo += (sender, e) => m_draw.UpdateTransform();
        }

        /// <summary>
        /// 新しいモデル(初期状態)で履歴を初期化
        /// </summary>
        public void SetPmx(PmxEditor.PmxS pmx)
        {
            // The history is dropped because its indices refer to the previous model. m_state is
            // then rebuilt with one slot per bone and per morph of the new model.
            this.Clear();
            m_state = new PMXDrawTransform.BackupParameter(pmx.BoneList.Count, pmx.MorphList.Count);
        }

        /// <summary>
        /// The single-item recorders cover one index. For example, SetUndo_BoneRotation(5) saves
        /// and refreshes only bone 5's values, and no morph values.
        /// </summary>
        public void SetUndo_Bone(int index) { SetUndo_Item(UndoItemType.Bone, new int[] { index }, new int[0]); }
        public void SetUndo_BoneRotation(int index) { SetUndo_Item(UndoItemType.BoneRotation, new int[] { index }, new int[0]); }
        public void SetUndo_BoneTranslation(int index) { SetUndo_Item(UndoItemType.BoneTranslation, new int[] { index }, new int[0]); }
        public void SetUndo_BoneScale(int index) { SetUndo_Item(UndoItemType.BoneScale, new int[] { index }, new int[0]); }
        /// <summary>
        /// The reset and bulk recorders cover every bone, every morph, or both, as returned by
        /// AllBones and AllMorphs.
        /// </summary>
        public void SetUndo_BoneReset() { SetUndo_Item(UndoItemType.BoneReset, AllBones(), new int[0]); }
        public void SetUndo_ChangedBones() { SetUndo_Item(UndoItemType.ChangedBones, AllBones(), new int[0]); }
        public void SetUndo_Morph(int index) { SetUndo_Item(UndoItemType.Morph, new int[0], new int[] { index }); }
        public void SetUndo_MorphReset() { SetUndo_Item(UndoItemType.MorphReset, new int[0], AllMorphs()); }
        public void SetUndo_ChangedMorphs() { SetUndo_Item(UndoItemType.ChangedMorphs, new int[0], AllMorphs()); }
        public void SetUndo_Reset() { SetUndo_Item(UndoItemType.Reset, AllBones(), AllMorphs()); }
        public void SetUndo_Changed() { SetUndo_Item(UndoItemType.Changed, AllBones(), AllMorphs()); }

        /// <summary>
        /// The index lists come from m_state's sizes, so with 3 bones this returns [0, 1, 2].
        /// </summary>
        int[] AllBones() { return Enumerable.Range(0, m_state.Rotations.Length).ToArray(); }
        int[] AllMorphs() { return Enumerable.Range(0, m_state.MorphRatios.Length).ToArray(); }

        /// <summary>
        /// 控えていた値で戻し用バッファを積み、控えを現在の値に更新
        /// </summary>
        void SetUndo_Item(UndoItemType type, int[] bones, int[] morphs)
        {
            var item = new UndoItem(type, bones, morphs);
            for (int i = 0; i < bones.Length; i++)
            {
                // Reads the previous values from m_state rather than from the model, because the
                // model already holds the new ones. For example, if bone 2 was the identity and is
                // now rotated to Q, the entry stores the identity.
                item.Rotations[i] = m_state.Rotations[bones[i]];
                item.Translations[i] = m_state.Translations[bones[i]];
                item.Scales[i] = m_state.Scales[bones[i]];
            }
            for (int i = 0; i < morphs.Length; i++)
            {
                item.MorphRatios[i] = m_state.MorphRatios[morphs[i]];
            }
            this.SetUndo(new TransUndoBuffer(this, item));
            // Runs after the push, so m_state now holds Q for bone 2. Without this step, the next
            // record for that bone would reuse the stale identity value.
            Store(CaptureCurrent(type, bones, morphs));
        }

        /// <summary>
        /// モデルの現在値を取得
        /// </summary>
        UndoItem CaptureCurrent(UndoItemType type, int[] bones, int[] morphs)
        {
            var item = new UndoItem(type, bones, morphs);
            for (int i = 0; i < bones.Length; i++)
            {
                // Reads the live transform of each listed bone. Morph weights are read from
                // MorphRate by the same index.
                var t = m_draw.TransformModel[bones[i]];
                item.Rotations[i] = t.Rotation;
                item.Translations[i] = t.Translation;
                item.Scales[i] = t.Scale;
            }
            for (int i = 0; i < morphs.Length; i++)
            {
                item.MorphRatios[i] = m_draw.MorphRate[morphs[i]];
            }
            return item;
        }

        /// <summary>
        /// Writes only the listed indices into m_state and leaves every other bone and morph
        /// untouched.
        /// </summary>
        void Store(UndoItem item)
        {
            for (int i = 0; i < item.Bones.Length; i++)
            {
                m_state.Rotations[item.Bones[i]] = item.Rotations[i];
                m_state.Translations[item.Bones[i]] = item.Translations[i];
                m_state.Scales[item.Bones[i]] = item.Scales[i];
            }
            for (int i = 0; i < item.Morphs.Length; i++)
            {
                m_state.MorphRatios[item.Morphs[i]] = item.MorphRatios[i];
            }
        }

        /// <summary>
        /// 記録した値をモデルへ戻す
        /// </summary>
        void Apply(UndoItem item)
        {
            // m_state is updated first, so that after an undo the next SetUndo_* call treats the
            // restored values as the starting point.
            Store(item);
            for (int i = 0; i < item.Bones.Length; i++)
            {
                int ix = item.Bones[i];
                m_draw.TransformRotate(item.Rotations[i], ix);
                m_draw.TransformTranslate(item.Translations[i], ix);
                m_draw.TransformScale(item.Scales[i], ix);
                // A bone whose restored values exactly equal the rest pose (identity rotation,
                // zero translation, unit scale) is removed from the transformed-bone set. Any
                // other values add it to the set.
                if (item.Rotations[i] == Quaternion.Identity && item.Translations[i] == Vector3.Zero && item.Scales[i] == new Vector3(1, 1, 1))
                {
                    m_draw.RemoveTransformedBone(ix);
                }
                else
                {
                    m_draw.AddTransformedBone(ix);
                }
            }
            for (int i = 0; i < item.Morphs.Length; i++)
            {
                m_draw.MorphRate[item.Morphs[i]] = item.MorphRatios[i];
            }
            // The morph table is rebuilt only when the entry touched morphs, so bone-only entries
            // skip this step.
            if (item.Morphs.Length > 0)
            {
                m_draw.UpdateTransformedMorphTable();
            }
        }
    }
}
