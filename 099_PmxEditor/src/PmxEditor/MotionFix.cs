/*
 * Captures the posed state of a model once per animation frame and later writes a chosen frame's
 * snapshot back into the live model and physics. CreateFrameMotion walks frames 0 through
 * LastFrame, calls the caller's callback for each frame, and immediately copies the bone matrices
 * and any soft-body vertex offsets into a MotionFixData record. UpdateFixMotion and
 * UpdateFixSoftBody clamp a requested frame into the recorded range and copy that record's
 * matrices or vertex offsets back. MotionFix owns the per-frame array; each MotionFixData owns its
 * own matrix and vertex buffers.
 */
namespace PmxEditor
{
    using System;
    using PmxLib;
    using SlimDX;

    class MotionFix
    {
        /// <summary>
        /// One snapshot per frame, indexed by frame number; stays null until Initialize or
        /// CreateFrameMotion runs.
        /// </summary>
        public MotionFixData[] FrameMotion;

        public MotionFix()
        {
        }

        public void Initialize(int count)
        {
            // Replaces any earlier recording; every entry is null until SetCurTransformState fills
            // it.
            this.FrameMotion = new MotionFixData[count];
        }

        public void SetCurTransformState(int index, TransformModel trans, TransformPhysics physics = null)
        {
            var data = new MotionFixData(trans.Transform.Length, trans);
            if (physics != null)
            {
                // When the physics carries both soft-body offset arrays, a fresh record with a
                // vertex buffer sized to the position offsets replaces the one above, so
                // SetTransform also captures vertices; otherwise only bone matrices are stored.
                if (physics.SoftBodyPositionOffset != null
                    && physics.SoftBodyPositionOffset.Length >= 0
                    && physics.SoftBodyNormalOffset != null)
                {
                    data = new MotionFixData(trans.Transform.Length);
                    data.CreateSoftBodyData(physics.SoftBodyPositionOffset.Length);
                }
            }

            data.SetTransform(trans, physics);
            FrameMotion[index] = data;
        }

        public void CreateFrameMotion(VmdModelMotion motion, Func<int, TransformPhysics> transProc)
        {
            // Frames are inclusive of LastFrame, so a LastFrame of 100 yields 101 snapshots.
            int count = motion.LastFrame + 1;
            Initialize(count);
            for (int i = 0; i < count; i++)
            {
                // The callback runs before the snapshot, so whatever state it leaves in
                // motion.TransformModel is what gets recorded for frame i.
                TransformPhysics physics = transProc.Invoke(i);
                SetCurTransformState(i, motion.TransformModel, physics);
            }
        }

        public void UpdateFixMotion(VmdModelMotion motion, int frameIndex)
        {
            if (this.FrameMotion.Length == 0) return;
            // Out-of-range frames clamp to the ends; with 101 records, frame 150 reads record 100
            // and frame -3 reads record 0.
            frameIndex = (frameIndex > this.FrameMotion.Length - 1) ? this.FrameMotion.Length - 1 : frameIndex;
            frameIndex = (frameIndex < 0) ? 0 : frameIndex;
            MotionFixData data = this.FrameMotion[frameIndex];
            // The loop bound comes from the bone list, while each record's arrays were sized from
            // trans.Transform.Length at capture time.
            for (int j = 0; j < motion.Pmx.BoneList.Count; j++)
            {
                motion.TransformModel[j].TransformMatrix = data.TransformMatrix[j];
                motion.TransformModel[j].LocalMatrix = data.LocalMatrix[j];
            }
        }

        public void UpdateFixSoftBody(TransformPhysics physics, int frameIndex)
        {
            if (this.FrameMotion.Length == 0) return;
            // Nothing is written back when the live physics has no soft-body offsets to receive
            // the data.
            if (physics.SoftBodyPositionOffset == null
                || physics.SoftBodyPositionOffset.Length == 0
                || physics.SoftBodyNormalOffset == null)
            { return; }

            frameIndex = (frameIndex > this.FrameMotion.Length - 1) ? this.FrameMotion.Length - 1 : frameIndex;
            frameIndex = (frameIndex < 0) ? 0 : frameIndex;
            MotionFixData data = this.FrameMotion[frameIndex];
            // Frames captured without soft-body data leave the physics offsets untouched.
            if (data.SoftBodyVertex == null || data.SoftBodyVertex.Length == 0) return;
            // Copies only as many vertices as both buffers hold.
            int pCount = Math.Min(data.SoftBodyVertex.Length, physics.SoftBodyPositionOffset.Length);
            for (int j = 0; j < pCount; j++)
            {
                physics.SoftBodyPositionOffset[j].Index = data.SoftBodyVertex[j].Index;
                physics.SoftBodyPositionOffset[j].Offset = data.SoftBodyVertex[j].Position;
                physics.SoftBodyNormalOffset[j].Offset = data.SoftBodyVertex[j].Normal;
            }
        }
    }

    class MotionFixData
    {
        public Matrix[] TransformMatrix;
        public Matrix[] LocalMatrix;
        public VertexIndexPositionNormal[] SoftBodyVertex;

        /// <summary>
        /// Allocates only the matrix arrays; soft-body storage is added separately through
        /// CreateSoftBodyData.
        /// </summary>
        public MotionFixData(int size)
        {
            Create(size);
        }

        /// <summary>
        /// SoftBodyVertex is still null here, so SetTransform stores only bone matrices and skips
        /// the physics part.
        /// </summary>
        public MotionFixData(int size, TransformModel trans, TransformPhysics physics = null)
        {
            Create(size);
            SetTransform(trans, physics);
        }

        private void Create(int size)
        {
            this.TransformMatrix = new Matrix[size];
            this.LocalMatrix = new Matrix[size];
        }

        public void CreateSoftBodyData(int count)
        {
            this.SoftBodyVertex = new VertexIndexPositionNormal[count];
        }

        public void SetTransform(TransformModel trans, TransformPhysics physics = null)
        {
            // Copies as many bones as the arrays were sized for in Create, not as many as trans
            // may hold.
            int count = this.TransformMatrix.Length;
            for (int j = 0; j < count; j++)
            {
                this.TransformMatrix[j] = trans[j].TransformMatrix;
                this.LocalMatrix[j] = trans[j].LocalMatrix;
            }

            // Vertex data is copied only after CreateSoftBodyData has allocated the buffer.
            if (physics != null && this.SoftBodyVertex != null)
            {
                int pCount = Math.Min(this.SoftBodyVertex.Length, physics.SoftBodyPositionOffset.Length);
                for (int j = 0; j < pCount; j++)
                {
                    this.SoftBodyVertex[j].Index = physics.SoftBodyPositionOffset[j].Index;
                    this.SoftBodyVertex[j].Position = physics.SoftBodyPositionOffset[j].Offset;
                    this.SoftBodyVertex[j].Normal = physics.SoftBodyNormalOffset[j].Offset;
                }
            }
        }
    }
}
