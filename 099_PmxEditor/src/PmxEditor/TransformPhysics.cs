/*
 * Connects a model's rigid bodies, joints and soft bodies to a physics engine instance held in
 * Physics. SetObject serializes the whole model into one byte buffer, loads it into the engine,
 * and caches per-body and per-joint load-time transforms, body groupings, soft-body offset slots
 * and pin-vertex data. Each frame a caller pushes bone poses into the bodies with
 * SetBodyTransform, advances the engine with Step, and pulls results back into bones, body and
 * joint lists, or soft-body vertex offsets. Soft bodies exchange data both ways: pinned vertex
 * positions are transformed and sent in, and node positions and normals come back out. Most
 * methods read the arrays that SetObject builds, so SetObject or UpdateObject must run first, and
 * ReconstructPhysics swaps in a fresh engine without reloading objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SlimDX;
using SlimDX.Direct3D9;
using System.IO;
using PmxLib;
using PmxPhysicsClass;

namespace PmxEditor
{
    /// <summary>
    /// MMDのワールド系の物理演算処理
    /// </summary>
    internal class TransformPhysics : IDisposable
    {
        /// <summary>
        /// Engine instance that every body, joint and soft-body transform goes through, addressed
        /// by the same indices as the model lists; it is replaced by ReconstructPhysics and set to
        /// null by Dispose.
        /// </summary>
        public PmxPhysics Physics { get; private set; }
        /// <summary>
        /// Model last passed to SetObject; its BodyList, JointList and SoftBodyList positions are
        /// the indices used for every engine call.
        /// </summary>
        public PmxS m_pmx = null;
        /// <summary>
        /// Indices of bodies whose Mode is anything but Static, so DynamicWithBone bodies are
        /// listed here as well as in m_fitBoneBody.
        /// </summary>
        private int[] m_dynamicBody;
        private int[] m_staticBody;
        /// <summary>
        /// Identity table 0..bodyCount-1, letting the all-body branches share loop code with the
        /// filtered index arrays.
        /// </summary>
        private int[] m_allBody;
        /// <summary>
        /// Indices of DynamicWithBone bodies, walked by FitBodyToBone.
        /// </summary>
        private int[] m_fitBoneBody;

        /// <summary>
        /// Each body's transform as read back from the engine right after loading and before any
        /// stepping; SetBodyTransform multiplies it by the bone matrix to place the body.
        /// </summary>
        private Matrix[] m_initBodyTransform = null;
        /// <summary>
        /// Inverses of m_initBodyTransform, used by UpdateBoneTransform to turn a simulated body
        /// matrix back into a bone matrix.
        /// </summary>
        private Matrix[] m_initBodyTransformInv = null;
        /// <summary>
        /// Joint transforms read back from the engine right after loading, one per joint index.
        /// </summary>
        private Matrix[] m_initJointTransform = null;
        /// <summary>
        /// Per-joint rest distance and lock flag from CreateBodyDiffer, consumed by PullFarBodys;
        /// shares its indices with JointList.
        /// </summary>
        private BodyDiffer[] m_initBodyDiffer = null;

        /// <summary>
        /// Direction and strength are stored apart; SetGravity multiplies both by GravityBaseScale
        /// before sending the vector to the engine.
        /// </summary>
        public Vector3 GravityDir { get; private set; }
        public float GravityStrength { get; private set; }
        /// <summary>
        /// Distinct in-range bone indices that at least one body refers to, in the key order of the
        /// dictionary that SetObject builds.
        /// </summary>
        public int[] PhysicsBoneIndices { get; private set; }

        public bool InnerLock { get; set; }
        public bool EnableBoneFit { get; set; }

        /// <summary>
        /// Position and normal offset arrays come from the same call, so they have matching slot
        /// order, and SoftBodyOffsetTable maps a vertex index to a slot valid in both.
        /// </summary>
        public VertexOffsetData[] SoftBodyPositionOffset { get; private set; }
        public VertexOffsetData[] SoftBodyNormalOffset { get; private set; }
        public Dictionary<int, int> SoftBodyOffsetTable { get; private set; }
        /// <summary>
        /// Per-soft-body reusable buffer of node index, position and normal;
        /// UpdateSoftBodyPositions only reallocates it when the engine's node count changes.
        /// </summary>
        private VertexIndexPositionNormal[][] m_sbodyPosNormals;

        /// <summary>
        /// PinOfsetの対象となっている頂点情報
        /// </summary>
        public PinVertexData[] PinVertexDatas { get; private set; }

        /// <summary>
        /// PinOfset対象頂点の頂点モーフなしの座標
        /// </summary>
        public List<PmxVertex> PinVertexPositionList { get; private set; }
        /// <summary>
        /// PinOfset対象頂点の変換後座標
        /// </summary>
        public List<PmxVertex> PinVertexTransPositionList { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TransformPhysics()
            : this(null)
        {
            // The chained constructor already created a new engine; these empty collections let
            // callers iterate offsets, pins and bone indices before SetObject has run.
            this.PhysicsBoneIndices = new int[0];
            this.SoftBodyPositionOffset = new VertexOffsetData[0];
            this.SoftBodyNormalOffset = new VertexOffsetData[0];
            this.SoftBodyOffsetTable = new Dictionary<int, int>();
            this.PinVertexDatas = new PinVertexData[0];
            this.m_sbodyPosNormals = new VertexIndexPositionNormal[0][];
        }

        public float WithBoneCf = 0.1f;
        /// <summary>
        /// Per-axis multiplier in SetGravity: the defaults of strength 9.81 along (0,-1,0) send (0,
        /// -98.1, 0) to the engine.
        /// </summary>
        public float GravityBaseScale = 10;
        /// <summary>
        /// Extra separation beyond a joint's rest distance that PullFarBodys tolerates before it
        /// moves body B back.
        /// </summary>
        public float FarDistance = 2f;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="physics">nullなら新規に作成する</param>
        public TransformPhysics(PmxPhysics physics)
        {
            // Defaults are stored first; only the new-engine path sends them, since a supplied
            // engine does not get SetGravity here.
            this.GravityDir = new Vector3(0, -1, 0);
            this.GravityStrength = 9.81f;
            this.InnerLock = true;
            this.EnableBoneFit = true;
  
            if (physics == null)
            {
                this.ReconstructPhysics();
            }
            else
            {
                this.Physics = physics;
            }
        }
        /// <summary>
        /// Disposes the current engine before creating the next, so only one instance is held, then
        /// re-sends the stored gravity. Objects are not reloaded here; call SetObject or
        /// UpdateObject afterwards.
        /// </summary>
        public void ReconstructPhysics()
        {
            this.Dispose();
            int x = -262243776;
            this.Physics = new PmxPhysics(x);
            this.SetGravity();

        }

        /// <summary>
        /// Only the engine is cleared; the cached index arrays and transforms still describe the
        /// previously loaded model.
        /// </summary>
        public void ClearObjects()
        {
            this.Physics.ClearObjects();
        }

        /// <summary>
        /// Buffer layout is an int32 body count followed by the body records, an int32 joint count
        /// and the joint records, then an int32 soft-body count and the soft-body records. Record i
        /// becomes engine index i, which is why every later lookup uses model list indices
        /// directly.
        /// </summary>
        public void SetObject(PmxS pmx)
        {
            this.m_pmx = pmx;

            List<int> dynamicBody = new List<int>();
            List<int> staticBody = new List<int>();
            List<int> fitBoneBody = new List<int>();

            int bodyCount = this.m_pmx.BodyList.Count;
            int jointCount = this.m_pmx.JointList.Count;
            int sbodyCount = this.m_pmx.SoftBodyList.Count;
            // Used only as a set, so a bone shared by several bodies appears once in
            // PhysicsBoneIndices.
            Dictionary<int, int> boneIndexDic = new Dictionary<int, int>();
            this.m_allBody = new int[bodyCount];
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] head = BitConverter.GetBytes(bodyCount);
                ms.Write(head, 0, head.Length);

                for (int i = 0; i < bodyCount; i++)
                {
                    PmxBody body = this.m_pmx.BodyList[i];
                    // Anything not Static, including DynamicWithBone, counts as dynamic;
                    // DynamicWithBone is additionally recorded for bone fitting.
                    if (body.Mode == PmxBody.ModeType.Static)
                    {
                        staticBody.Add(i);
                    }
                    else
                    {
                        dynamicBody.Add(i);
                    }
                    if (body.Mode == PmxBody.ModeType.DynamicWithBone)
                    {
                        fitBoneBody.Add(i);
                    }
                    this.WriteBody(ms, body);

                    this.m_allBody[i] = i;

                    // Out-of-range bone indices such as -1 are left out of PhysicsBoneIndices.
                    if (CP.InRange(this.m_pmx.BoneList, body.Bone) && !boneIndexDic.ContainsKey(body.Bone))
                    {
                        boneIndexDic.Add(body.Bone, 0);
                    }
                }
                head = BitConverter.GetBytes(jointCount);
                ms.Write(head, 0, head.Length);
                for (int i = 0; i < jointCount; i++)
                {
                    PmxJoint j = this.m_pmx.JointList[i];
                    // A joint whose BodyA or BodyB is outside BodyList is still written, as a
                    // clone pointing both ends at body 0, so the model's joint keeps its values
                    // and one record per joint keeps joint indices aligned with the engine.
                    if (!CP.InRange(this.m_pmx.BodyList, j.BodyA) || !CP.InRange(this.m_pmx.BodyList, j.BodyB))
                    {
                        j = j.Clone();
                        j.BodyA = 0;
                        j.BodyB = 0;
                    }
                    this.WriteJoint(ms, j);
                }

                head = BitConverter.GetBytes(sbodyCount);
                ms.Write(head, 0, head.Length);
                for (int i = 0; i < sbodyCount; i++)
                {
                    // Besides writing, this replaces the soft body's VertexIndices in the model
                    // with the node-to-vertex order that UpdateSoftBodyPositions later relies on.
                    this.WriteSoftBody(ms, this.m_pmx, i);
                }

                // With nothing to load, SetObjects is not called and the engine keeps whatever
                // objects it already had.
                if (bodyCount + jointCount + sbodyCount > 0)
                {
                    this.Physics.SetObjects(ms.ToArray());
                }
            }

            this.m_initBodyTransform = new Matrix[bodyCount];
            this.m_initBodyTransformInv = new Matrix[bodyCount];
            // Reads each body back before any Step, so these matrices are the load-time poses
            // later used as rest poses relative to bones.
            for (int i = 0; i < bodyCount; i++)
            {
                float[] bf = this.Physics.GetData1(i);
                this.m_initBodyTransform[i] = BufferToMatrix(bf);
                this.m_initBodyTransformInv[i] = Matrix.Invert(this.m_initBodyTransform[i]);
            }

            this.m_initJointTransform = new Matrix[jointCount];
            for (int i = 0; i < jointCount; i++)
            {
                float[] bf = this.Physics.GetData2(i);
                this.m_initJointTransform[i] = BufferToMatrix(bf);
            }

            this.m_dynamicBody = dynamicBody.ToArray();
            this.m_staticBody = staticBody.ToArray();
            this.m_fitBoneBody = fitBoneBody.ToArray();

            this.PhysicsBoneIndices = new int[boneIndexDic.Keys.Count];
            boneIndexDic.Keys.CopyTo(this.PhysicsBoneIndices, 0);

            // Built from the model's stored positions, not from engine read-backs.
            this.m_initBodyDiffer = CreateBodyDiffer(this.m_pmx);

            this.SoftBodyPositionOffset = VertexOffsetData.CreateSoftBodyVertexOffsets(pmx);
            this.SoftBodyNormalOffset = VertexOffsetData.CreateSoftBodyVertexOffsets(pmx);
            this.SoftBodyOffsetTable = new Dictionary<int, int>(this.SoftBodyPositionOffset.Length);
            for (int i = 0; i < this.SoftBodyPositionOffset.Length; i++)
            {
                // Dictionary.Add throws if two offset entries share a vertex index.
                this.SoftBodyOffsetTable.Add(this.SoftBodyPositionOffset[i].Index, i);
            }
            // Start empty; the first UpdateSoftBodyPositions call for each soft body sizes its
            // buffer.
            m_sbodyPosNormals = new VertexIndexPositionNormal[pmx.SoftBodyList.Count][];
            for (int i = 0; i < m_sbodyPosNormals.Length; i++)
            {
                m_sbodyPosNormals[i] = new VertexIndexPositionNormal[0];
            }
            
            this.PinVertexDatas = CollectPinVertex(this.m_pmx);

            // Two clones per pinned vertex: PinVertexPositionList keeps the untransformed source
            // and PinVertexTransPositionList receives TransformPosition output, both parallel to
            // PinVertexDatas.
            this.PinVertexPositionList = new List<PmxVertex>(this.PinVertexDatas.Length);
            this.PinVertexTransPositionList = new List<PmxVertex>(this.PinVertexDatas.Length);
            for (int i = 0; i < this.PinVertexDatas.Length; i++)
            {
                int vIndex = this.PinVertexDatas[i].VertexIndex;
                PmxVertex v = this.m_pmx.VertexList[vIndex];
                this.PinVertexPositionList.Add(v.Clone());
                this.PinVertexTransPositionList.Add(v.Clone());
            }

            // One step right after loading; its result is ignored.
            this.Step(1);
        }

        /// <summary>
        /// Field order here must match what the engine reads: group, pass-group flag bits, box
        /// type, size, position, rotation quaternion, mass, then damping, restitution and friction
        /// packed as one Vector4, and the mode byte last.
        /// </summary>
        public void WriteBody(Stream s, PmxBody body)
        {
            PmxStreamHelper.WriteElement_Int32(s, body.Group, 1, true);
            PmxStreamHelper.WriteElement_Int32(s, body.PassGroup.ToFlagBits(), 2, false);
            s.WriteByte((byte)body.BoxType);
            V3_BytesConvert.ToStream(s, body.BoxSize);
            V3_BytesConvert.ToStream(s, body.Position);
            // Rotation holds X as pitch, Y as yaw and Z as roll, so it is passed to
            // RotationYawPitchRoll as (Y, X, Z); the quaternion is written in X, Y, Z, W order.
            var q = Quaternion.RotationYawPitchRoll(body.Rotation.Y, body.Rotation.X, body.Rotation.Z);
            V4_BytesConvert.ToStream(s, new Vector4(q.X, q.Y, q.Z, q.W));
            PmxStreamHelper.WriteElement_Float(s, body.Mass);
            V4_BytesConvert.ToStream(s, new Vector4(body.PositionDamping, body.RotationDamping, body.Restitution, body.Friction));
            s.WriteByte((byte)body.Mode);
        }
        /// <summary>
        /// Same record convention as WriteBody: kind, both body indices, position, rotation as
        /// quaternion, then the move and angle limits and the move and rotate spring constants, in
        /// that fixed order.
        /// </summary>
        public void WriteJoint(Stream s, PmxJoint j)
        {
            PmxStreamHelper.WriteElement_Int32(s, (int)j.Kind, 1, true);
            PmxStreamHelper.WriteElement_Int32(s, j.BodyA, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, j.BodyB, 4, true);
            V3_BytesConvert.ToStream(s, j.Position);
            var q = Quaternion.RotationYawPitchRoll(j.Rotation.Y, j.Rotation.X, j.Rotation.Z);
            V4_BytesConvert.ToStream(s, new Vector4(q.X, q.Y, q.Z, q.W));
            V3_BytesConvert.ToStream(s, j.Limit_MoveLow);
            V3_BytesConvert.ToStream(s, j.Limit_MoveHigh);
            V3_BytesConvert.ToStream(s, j.Limit_AngleLow);
            V3_BytesConvert.ToStream(s, j.Limit_AngleHigh);
            V3_BytesConvert.ToStream(s, j.SpConst_Move);
            V3_BytesConvert.ToStream(s, j.SpConst_Rotate);
        }
        /// <summary>
        /// Returns without writing anything when SafeGet yields null for sx; otherwise writes
        /// shape, group and flags, the numeric configuration and material values in fixed order,
        /// then nodes, links, anchors and pins.
        /// </summary>
        public void WriteSoftBody(Stream s, PmxS pmx, int sx)
        {
            PmxSoftBody sb = pmx.SoftBodyList.SafeGet(sx);
            if (sb == null) return;

            PmxStreamHelper.WriteElement_Int32(s, (int)sb.Shape, 1, true);
            PmxStreamHelper.WriteElement_Int32(s, sb.Group, 1, true);
            PmxStreamHelper.WriteElement_Int32(s, sb.PassGroup.ToFlagBits(), 2, false);
            PmxStreamHelper.WriteElement_Int32(s, sb.IsGenerateBendingLinks ? 1 : 0, 1, true);
            PmxStreamHelper.WriteElement_Int32(s, sb.IsGenerateClusters ? 1 : 0, 1, true);
            PmxStreamHelper.WriteElement_Int32(s, sb.IsRandomizeConstraints ? 1 : 0, 1, true);
            PmxStreamHelper.WriteElement_Int32(s, sb.BendingLinkDistance, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, sb.ClusterCount, 4, true);
            PmxStreamHelper.WriteElement_Float(s, sb.TotalMass);
            PmxStreamHelper.WriteElement_Float(s, sb.Margin);
            PmxStreamHelper.WriteElement_Int32(s, sb.Config.AeroModel, 4, true);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.VCF);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.DP);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.DG);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.LF);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.PR);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.VC);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.DF);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.MT);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.CHR);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.KHR);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.SHR);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.AHR);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.SRHR_CL);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.SKHR_CL);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.SSHR_CL);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.SR_SPLT_CL);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.SK_SPLT_CL);
            PmxStreamHelper.WriteElement_Float(s, sb.Config.SS_SPLT_CL);
            PmxStreamHelper.WriteElement_Int32(s, sb.Config.V_IT, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, sb.Config.P_IT, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, sb.Config.D_IT, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, sb.Config.C_IT, 4, true);
            PmxStreamHelper.WriteElement_Float(s, sb.MaterialConfig.LST);
            PmxStreamHelper.WriteElement_Float(s, sb.MaterialConfig.AST);
            PmxStreamHelper.WriteElement_Float(s, sb.MaterialConfig.VST);

            List<Vector3> softPos;
            List<int> codnetion;

            //誤差を計算しつついい感じに頂点情報を生成する
            int[] vIndices;
            // The call fills vIndices, softPos and codnetion; vIndices is stored on the soft body
            // so engine node i lines up with sb.VertexIndices[i].
            CE.CreateSoftBodyPhysicsVertex(pmx, sx, out vIndices, out softPos, out codnetion, true);
            sb.VertexIndices = vIndices;

            // The count written is the number of floats, three per node: 10 nodes write 30
            // followed by 10 XYZ triples.
            PmxStreamHelper.WriteElement_Int32(s, softPos.Count * 3, 4, true);
            for (int i = 0; i < softPos.Count; i++)
            {
                V3_BytesConvert.ToStream(s, softPos[i]);
            }
            PmxStreamHelper.WriteElement_Int32(s, codnetion.Count, 4, true);
            for (int i = 0; i < codnetion.Count; i++)
            {
                PmxStreamHelper.WriteElement_Int32(s, codnetion[i], 4, true);
            }

            // Anchors with a negative NodeIndex are removed from a copy, so the model's anchor
            // list is left as is; each remaining anchor is written as a body index and node index
            // pair.
            var bodyAs = sb.BodyAnchorList.CloneList();
            for (int i = bodyAs.Count - 1; i >= 0; i--)
            {
                if (bodyAs[i].NodeIndex < 0)
                {
                    bodyAs.RemoveAt(i);
                }
            }
            PmxStreamHelper.WriteElement_Int32(s, bodyAs.Count, 4, true);
            for (int i = 0; i < bodyAs.Count; i++)
            {
                PmxStreamHelper.WriteElement_Int32(s, bodyAs[i].Body, 4, true);
                PmxStreamHelper.WriteElement_Int32(s, bodyAs[i].NodeIndex, 4, true);
            }

            // Pins are filtered the same way on a copy, and only their node indices are written;
            // their positions are sent later by SendPinVertexPositions.
            var pins = sb.VertexPinList.CloneList();
            for (int i = pins.Count - 1; i >= 0; i--)
            {
                if (pins[i].NodeIndex < 0)
                {
                    pins.RemoveAt(i);
                }
            }
            PmxStreamHelper.WriteElement_Int32(s, pins.Count, 4, true);
            for (int i = 0; i < pins.Count; i++)
            {
                PmxStreamHelper.WriteElement_Int32(s, pins[i].NodeIndex, 4, true);
            }
        }
        #region Structures

        /// <summary>
        /// Per-joint data for PullFarBodys: the rest length through the joint and whether the joint
        /// allows no translation.
        /// </summary>
        private struct BodyDiffer
        {
            public float Distance;
            public bool IsLock;
        }
        /// <summary>
        /// Produces one entry per joint. Distance is the sum of each body's distance to the joint
        /// point: bodies at (0,0,0) and (0,2,0) with the joint at (0,1,0) give 1 + 1 = 2. IsLock is
        /// true for P2P, ConeTwist and Hinge, for both 6DOF kinds when all six move limits are
        /// zero, and for Slider when its X move limits are zero. Joints with a missing body, and
        /// kinds not listed, keep Distance 0 and IsLock false, so PullFarBodys skips them.
        /// </summary>
        private static BodyDiffer[] CreateBodyDiffer(PmxS pmx)
        {
            int cnt = pmx.JointList.Count;
            BodyDiffer[] diffs = new BodyDiffer[cnt];
            for (int i = 0; i < cnt; i++)
            {
                PmxJoint j = pmx.JointList[i];
                PmxBody a = pmx.BodyList.SafeGet(j.BodyA);
                PmxBody b = pmx.BodyList.SafeGet(j.BodyB);

                if (a != null && b != null)
                {
                    Vector3 d1 = a.Position - j.Position;
                    Vector3 d2 = b.Position - j.Position;
                    diffs[i].Distance = d1.Length() + d2.Length();

                    switch (j.Kind)
                    {
                        case PmxJoint.JointKind.Sp6DOF:
                        case PmxJoint.JointKind.G6DOF:
                            if (j.Limit_MoveHigh.X == 0 && j.Limit_MoveLow.X == 0 &&
                            j.Limit_MoveHigh.Y == 0 && j.Limit_MoveLow.Y == 0 &&
                            j.Limit_MoveHigh.Z == 0 && j.Limit_MoveLow.Z == 0)
                            {
                                diffs[i].IsLock = true;
                            }
                            else
                            {
                                diffs[i].IsLock = false;
                            }
                            break;
                        case PmxJoint.JointKind.P2P:
                            diffs[i].IsLock = true;
                            break;
                        case PmxJoint.JointKind.ConeTwist:
                            diffs[i].IsLock = true;
                            break;
                        case PmxJoint.JointKind.Slider:
                            if (j.Limit_MoveHigh.X == 0 && j.Limit_MoveLow.X == 0)
                            {
                                diffs[i].IsLock = true;
                            }
                            else
                            {
                                diffs[i].IsLock = false;
                            }
                            break;
                        case PmxJoint.JointKind.Hinge:
                            diffs[i].IsLock = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            return diffs;
        }

        #endregion

        #region データ操作

        /// <summary>
        /// 物理オブジェクトを新規作成する
        /// </summary>
        public void UpdateObject()
        {
            // Re-serializes and reloads the same model, picking up edits made to it since; does
            // nothing before the first SetObject.
            if (this.m_pmx != null)
            {
                this.SetObject(this.m_pmx);
            }
        }

        public void SetGravity()
        {
            this.SetGravity(this.GravityDir, this.GravityStrength);
        }
        /// <summary>
        /// Stores the unscaled values and sends direction times strength times GravityBaseScale per
        /// axis.
        /// </summary>
        public void SetGravity(Vector3 dir, float str)
        {
            this.GravityStrength = str;
            this.GravityDir = dir;
            float x = dir.X * str * GravityBaseScale;
            float y = dir.Y * str * GravityBaseScale;
            float z = dir.Z * str * GravityBaseScale;
            this.Physics.SetGravity(x, y, z);
        }
        /// <summary>
        /// Any exception thrown by the engine is caught and reported as false, the same value
        /// returned when the engine itself returns false.
        /// </summary>
        public bool Step(int frame)
        {
            try
            {
                return this.Physics.Step(frame);
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// SlimDX's Matrix.ToArray yields 16 floats row by row, the same order BufferToMatrix
        /// reads, so the two round-trip.
        /// </summary>
        public static float[] MatrixToBuffer(ref Matrix m)
        {
            return m.ToArray();
        }
        /// <summary>
        /// Needs at least 16 floats; row i takes buf[4i]..buf[4i+3], so the translation lands in
        /// M41..M43, which the other methods read as a position.
        /// </summary>
        public static Matrix BufferToMatrix(float[] buf)
        {
            Matrix m = new Matrix();
            m.set_Rows(0, new Vector4(buf[0], buf[1], buf[2], buf[3]));
            m.set_Rows(1, new Vector4(buf[4], buf[5], buf[6], buf[7]));
            m.set_Rows(2, new Vector4(buf[8], buf[9], buf[10], buf[11]));
            m.set_Rows(3, new Vector4(buf[12], buf[13], buf[14], buf[15]));
            return m;
        }

        /// <summary>
        /// Bodyを初期状態に戻す
        /// </summary>
        public void ResetObjectTransform()
        {
            // Writes each body's load-time transform back, then zeroes forces and velocities and
            // normalizes joints; requires SetObject to have filled m_initBodyTransform.
            int cnt = this.m_initBodyTransform.Length;
            for (int i = 0; i < cnt; i++)
            {
                this.Physics.SetData1(MatrixToBuffer(ref this.m_initBodyTransform[i]), i);
            }
            this.ClearBodyForces();
            this.Physics.NormalizeJoint();
        }
        /// <summary>
        /// 指定したBodyの力と速度を0にする
        /// </summary>
        /// <param name="index"></param>
        public void ClearBodyForce(int index)
        {
            this.Physics.SetData1C(index, true);
        }
        /// <summary>
        /// すべてのBodyの力と速度を0にする
        /// </summary>
        public void ClearBodyForces()
        {
            // Iterates the model's current body count, not the count that was loaded.
            for (int i = 0; i < this.m_pmx.BodyList.Count; i++)
            {
                this.ClearBodyForce(i);
            }
        }

        /// <summary>
        /// Boneの状態に合わせてBodyを移動させる
        /// </summary>
        /// <param name="trans"></param>
        public void SetBodyTransform(TransformModel trans, bool onlyStatic)
        {
            // Each body is placed at its load-time transform multiplied by its bone's matrix; in
            // SlimDX's row-vector order this applies the rest pose first and the bone's motion
            // after it. A body with a negative bone index follows bone 0, so trans must contain at
            // least one bone.
            int cnt;
            int[] bs = null;
            if (onlyStatic)
            {
                cnt = this.m_staticBody.Length;
                bs = this.m_staticBody;
            }
            else
            {
                cnt = this.m_allBody.Length;
                bs = this.m_allBody;
            }
            for (int i = 0; i < cnt; i++)
            {
                int bx = bs[i];
                PmxBody body = this.m_pmx.BodyList[bx];
                int bix = body.Bone;
                if (body.Bone < 0)
                {
                    bix = 0;
                }

                Matrix m = trans[bix].TransformMatrix;
                Matrix m2 = this.m_initBodyTransform[bx] * m;
                this.Physics.SetData1(MatrixToBuffer(ref m2), bx);
            }
        }
        /// <summary>
        /// Boneの状態に物理演算を適用(Physical)
        /// </summary>
        /// <param name="trans"></param>
        public void UpdateBoneTransform(TransformModel trans, bool onlyDynamic)
        {
            int cnt;
            int[] bs = null;
            if (onlyDynamic)
            {
                cnt = this.m_dynamicBody.Length;
                bs = this.m_dynamicBody;
            }
            else
            {
                cnt = this.m_allBody.Length;
                bs = this.m_allBody;
            }
            for (int i = 0; i < cnt; i++)
            {
                int bx = bs[i];
                int bix = this.m_pmx.BodyList[bx].Bone;
                if (trans.Transform.InRange(bix))
                {
                    Matrix m = BufferToMatrix(this.Physics.GetData1(bx));
                    trans.Transform[bix].TransformMatrix = this.m_initBodyTransformInv[bx] * m;
                }
            }
        }

        /// <summary>
        /// 物理演算剛体を対応するボーンに合わせる
        /// </summary>
        /// <param name="model"></param>
        public void FitBodyToBone(TransformModel model)
        {
            int cnt = this.m_fitBoneBody.Length;
            for (int i = 0; i < cnt;i++ )
            {
                int bodIx = this.m_fitBoneBody[i];
                int boneIx = this.m_pmx.BodyList[bodIx].Bone;
                if (boneIx >= 0)
                {
                    //親子関係を再計算
                    var b = model.Transform[boneIx];
                    b.ReParameter_LocalFromTransform();
                    var local = b.LocalMatrix;
                    if (b.Parent != null)
                    {
                        // Multiplying by the parent's inverse makes the matrix relative to the
                        // parent, so overwriting the translation row below sets the offset from
                        // the parent rather than a world position.
                        local = local * Matrix.Invert(b.Parent.LocalMatrix);
                    }
                    local.M41 = b.InitialOffset.X;
                    local.M42 = b.InitialOffset.Y;
                    local.M43 = b.InitialOffset.Z;
                    if (b.Parent != null)
                    {
                        // The parent matrix is applied again after the translation is replaced,
                        // returning the bone to the same space it was read from.
                        b.LocalMatrix = local * b.Parent.LocalMatrix;
                    }
                    else
                    {
                        b.LocalMatrix = local;
                    }
                    b.UpdateTransformMatrix();
                }
            }
        }

        /// <summary>
        /// 距離拘束が利いていないぽいので少し伸びた状態で拘束する（再配置で距離を近づける
        /// </summary>
        public void PullFarBodys()
        {
            if (this.m_initBodyDiffer == null) return;
            Matrix[] bodys = this.GetBodyTransform();
            for (int i = 0; i < this.m_initBodyDiffer.Length; i++)
            {
                var a = this.m_initBodyDiffer[i];
                if (a.IsLock)
                {
                    PmxJoint j = this.m_pmx.JointList[i];
                    if (bodys.InRange(j.BodyA) && bodys.InRange(j.BodyB))
                    {
                        Vector3 v1 = new Vector3(bodys[j.BodyA].M41, bodys[j.BodyA].M42, bodys[j.BodyA].M43);
                        Vector3 v2 = new Vector3(bodys[j.BodyB].M41, bodys[j.BodyB].M42, bodys[j.BodyB].M43);
                        float dist = Vector3.Distance(v1, v2);
                        float diff = dist - a.Distance;
                        if (diff > FarDistance)
                        {
                            // v1 - v2 points from B toward A, so adding the scaled vector to B
                            // shortens the gap.
                            var v12 = v1 - v2;
                            v12.Normalize();
                            var mov = v12 * diff;

                            bodys[j.BodyB].M41 += mov.X;
                            bodys[j.BodyB].M42 += mov.Y;
                            bodys[j.BodyB].M43 += mov.Z;
                            this.SetBodyTransform(j.BodyB, bodys[j.BodyB]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bodyの位置を取得する
        /// </summary>
        public void GetBodyTransform(Matrix[] trans)
        {
            // The caller's array must have at least as many entries as bodies loaded by SetObject.
            int cnt = this.m_allBody.Length;
            for (int i = 0; i < cnt; i++)
            {
                int ix = this.m_allBody[i];
                trans[ix] = BufferToMatrix(this.Physics.GetData1(ix));
            }
        }
        /// <summary>
        /// Bodyの位置を取得する
        /// </summary>
        public Matrix[] GetBodyTransform()
        {
            Matrix[] trans = new Matrix[this.m_allBody.Length];
            this.GetBodyTransform(trans);
            return trans;
        }
        /// <summary>
        /// 指定したBodyの位置を取得する
        /// </summary>
        public Matrix GetBodyTransform(int index)
        {
            // The index goes straight to the engine without a range check here.
            return BufferToMatrix(this.Physics.GetData1(index));
        }
        /// <summary>
        /// 指定したBodyの位置を変更する
        /// </summary>
        /// <param name="index"></param>
        /// <param name="m"></param>
        public void SetBodyTransform(int index, Matrix m)
        {
            this.Physics.SetData1(MatrixToBuffer(ref m), index);
        }
        /// <summary>
        /// 指定したBodyの位置を衝突判定に干渉しない方法で変更する
        /// </summary>
        /// <param name="index"></param>
        /// <param name="m"></param>
        public void SetBodyTransformNC(int index, Matrix m)
        {
            this.Physics.SetData1b(MatrixToBuffer(ref m), index);
        }
        /// <summary>
        /// 指定したBodyに力積を加える
        /// </summary>
        /// <param name="index"></param>
        /// <param name="im">力積 ローカルで指定したなら原点が根元</param>
        /// <param name="tq">トルクカ</param>
        public void ApplyBodyImpulse(int index, bool lcoal, ref Vector3 im, ref Vector3 tq)
        {
            // The flag is passed through to the engine together with the impulse and torque
            // components.
            this.Physics.SetData6(index, lcoal, im.X, im.Y, im.Z, tq.X, tq.Y, tq.Z);
        }

        /// <summary>
        /// Jointの位置を取得する
        /// </summary>
        public Matrix GetJointTransform(int index)
        {
            return BufferToMatrix(this.Physics.GetData2(index));
        }
        /// <summary>
        /// Jointの位置を取得する
        /// </summary>
        public Matrix[] GetJointTransform()
        {
            // Uses the model's current joint count, which must not exceed the number of joints
            // loaded.
            int cnt = this.m_pmx.JointList.Count;
            Matrix[] trans = new Matrix[cnt];
            for (int i = 0; i < cnt; i++)
            {
                trans[i] = GetJointTransform(i);
            }
            return trans;
        }
        /// <summary>
        /// この前の状態に戻す（正規化）
        /// </summary>
        public void NormalizeJoint()
        {
            this.Physics.NormalizeJoint();
        }

        /// <summary>
        /// Bodyの状態を変形処理に書き出す
        /// </summary>
        /// <param name="bodyList"></param>
        public void TransformBodyPose(List<PmxBody> bodyList)
        {
            // Stops at the shorter of the loaded body count and bodyList, so a list of a different
            // length is written only partially.
            int max = Math.Min(this.m_allBody.Length, bodyList.Count);
            for (int i = 0; i < max; i++)
            {
                Matrix trans = this.GetBodyTransform(i);
                
                //剛体の座標を更新
                bodyList[i].Position = new Vector3(trans.M41, trans.M42, trans.M43);
                // Rotation is converted to ZXY Euler angles and then passed through
                // CMath.NormalizeValue; joint rotations below are written without that step.
                bodyList[i].Rotation = CMath.NormalizeValue(CMath.MatrixToEuler_ZXY0(ref trans));
            }
        }

        /// <summary>
        /// JointのPositionとRotationの値を物理演算の結果に合わせて修正する
        /// </summary>
        /// <param name="jointList"></param>
        public void TransformJointPose(List<PmxJoint> jointList)
        {
            // Walks the full jointList, so every entry needs a matching loaded joint.
            for (int i = 0; i < jointList.Count; i++)
            {
                Matrix trans = this.GetJointTransform(i);
                jointList[i].Position = new Vector3(trans.M41, trans.M42, trans.M43);
                jointList[i].Rotation = CMath.MatrixToEuler_ZXY0(ref trans);
            }
        }

        /// <summary>
        /// 指定した柔体の位置情報を更新する
        /// </summary>
        /// <param name="index"></param>
        public VertexIndexPositionNormal[] UpdateSoftBodyPositions(int index)
        {
            if (!CP.InRange(this.m_pmx.SoftBodyList, index)) return null;
            PmxSoftBody sbody = this.m_pmx.SoftBodyList[index];
            float[] data = this.Physics.GetData4(index);
            float[] normal = this.Physics.GetData5(index);
            int cnt = data.Length / 3;
            if (m_sbodyPosNormals[index].Length != cnt)
            {
                m_sbodyPosNormals[index] = new VertexIndexPositionNormal[cnt];
            }
            int ax = 0;
            for (int i = 0; i < data.Length; i += 3)
            {
                if (CP.InRange(sbody.VertexIndices, ax))
                {
                    m_sbodyPosNormals[index][ax].Index = sbody.VertexIndices[ax];
                }
                m_sbodyPosNormals[index][ax].Position.X = data[i];
                m_sbodyPosNormals[index][ax].Position.Y = data[i + 1];
                m_sbodyPosNormals[index][ax].Position.Z = data[i + 2];

                m_sbodyPosNormals[index][ax].Normal.X = normal[i];
                m_sbodyPosNormals[index][ax].Normal.Y = normal[i + 1];
                m_sbodyPosNormals[index][ax].Normal.Z = normal[i + 2];
                ax++;
            }
            return m_sbodyPosNormals[index];
        }

        /// <summary>
        /// Copies each soft-body node's simulated position and normal into the offset slot of its
        /// vertex; nodes whose vertex has no entry in SoftBodyOffsetTable are ignored, and the
        /// stored values are the engine's absolute results.
        /// </summary>
        public void UpdateSoftBodyOffset()
        {
            for (int i = 0; i < this.m_pmx.SoftBodyList.Count; i++)
            {
                var vpns = UpdateSoftBodyPositions(i);
                if (vpns != null)
                {
                    for (int j = 0; j < vpns.Length; j++)
                    {
                        if (this.SoftBodyOffsetTable.ContainsKey(vpns[j].Index))
                        {
                            int ox = this.SoftBodyOffsetTable[vpns[j].Index];
                            this.SoftBodyPositionOffset[ox].Offset = vpns[j].Position;
                            this.SoftBodyNormalOffset[ox].Offset = vpns[j].Normal;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One entry per pinned vertex; a vertex pinned in several soft bodies or to several nodes
        /// keeps every soft-body and node pair in NodeIndexList.
        /// </summary>
        public class PinVertexData
        {
            public struct SoftBodyNodeIndex
            {
                public int SoftBodyIndex;
                public int NodeIndex;
                public SoftBodyNodeIndex(int sx, int nx)
                {
                    this.SoftBodyIndex = sx;
                    this.NodeIndex = nx;
                }
            }
            public int VertexIndex;
            public Vector3 Position;
            public List<SoftBodyNodeIndex> NodeIndexList { get; private set; }
            public PinVertexData()
            {
                this.NodeIndexList = new List<SoftBodyNodeIndex>();
            }
        }
        /// <summary>
        /// Merges pins by vertex index across all soft bodies. A new entry is created only for an
        /// in-range vertex with a non-negative node index; once an entry exists, further pins for
        /// that vertex are appended to it. Output order follows the dictionary's values.
        /// </summary>
        public static PinVertexData[] CollectPinVertex(PmxS pmx)
        {
            Dictionary<int, PinVertexData> pvd = new Dictionary<int, PinVertexData>(pmx.VertexList.Count);
            for (int i = 0; i < pmx.SoftBodyList.Count; i++)
            {
                PmxSoftBody sb = pmx.SoftBodyList[i];
                for (int j = 0; j < sb.VertexPinList.Count; j++)
                {
                    PmxSoftBody.VertexPin vp = sb.VertexPinList[j];
                    if (pvd.ContainsKey(vp.Vertex))
                    {
                        pvd[vp.Vertex].NodeIndexList.Add(new PinVertexData.SoftBodyNodeIndex(i, vp.NodeIndex));
                    }
                    else if (pmx.VertexList.InRange(vp.Vertex) && vp.NodeIndex >= 0)
                    {
                        PinVertexData p = new PinVertexData();
                        p.VertexIndex = vp.Vertex;
                        p.NodeIndexList.Add(new PinVertexData.SoftBodyNodeIndex(i, vp.NodeIndex));
                        pvd.Add(vp.Vertex, p);
                    }
                }
            }
            return pvd.Values.ToArray();
        }
        /// <summary>
        /// Transforms the untransformed pin vertex copies by the current bone pose into the
        /// transformed list, copies the positions into PinVertexDatas, and sends them unless send
        /// is false. Returns at once when there are no pins.
        /// </summary>
        public void TransformPinVertexPositions(TransformModel trans, bool send = true)
        {
            if (this.PinVertexDatas.Length == 0) return;

            trans.TransformPosition(this.PinVertexTransPositionList, this.PinVertexPositionList, false);
            int max = Math.Min(this.PinVertexTransPositionList.Count, this.PinVertexDatas.Length);
            for (int i = 0; i < max; i++)
            {
                this.PinVertexDatas[i].Position = this.PinVertexTransPositionList[i].Position;
            }

            if (send)
            {
                this.SendPinVertexPositions();
            }
        }

        /// <summary>
        /// For each anchor marked IsNear with a valid body, a Static body's current origin is
        /// written to the anchored node with SetData4b, while any other body's index is passed with
        /// SetData5.
        /// </summary>
        public void NearSoftBodyAnchors(TransformModel trans)
        {
            for (int i = 0; i < m_pmx.SoftBodyList.Count; i++)
            {
                foreach (PmxSoftBody.BodyAnchor ba in m_pmx.SoftBodyList[i].BodyAnchorList)
                {
                    if (ba.IsNear && this.m_pmx.BodyList.InRange(ba.Body))
                    {
                        if (this.m_pmx.BodyList[ba.Body].Mode == PmxBody.ModeType.Static)
                        {
                            Matrix m = this.GetBodyTransform(ba.Body);
                            this.Physics.SetData4b(i, ba.NodeIndex, m.M41, m.M42, m.M43, true);
                        }
                        else
                        {
                            this.Physics.SetData5(i, ba.NodeIndex, ba.Body);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends each pin's stored Position to every node it is pinned to, so a vertex pinned to
        /// three nodes sends the same position three times.
        /// </summary>
        public void SendPinVertexPositions()
        {
            for (int i = 0; i < this.PinVertexDatas.Length; i++)
            {
                var vertex = this.PinVertexDatas[i];
                foreach (PinVertexData.SoftBodyNodeIndex sni in vertex.NodeIndexList)
                {
                    this.Physics.SetData4(sni.SoftBodyIndex, sni.NodeIndex, vertex.Position.X, vertex.Position.Y, vertex.Position.Z);
                }
            }
        }
        #endregion

        /// <summary>
        /// Releases the engine and clears Physics, ignoring any exception thrown while disposing
        /// it; once Physics is null, further calls do nothing. ReconstructPhysics also calls this
        /// before creating a new engine.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this.Physics != null)
                {
                    this.Physics.Dispose();
                    this.Physics = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
