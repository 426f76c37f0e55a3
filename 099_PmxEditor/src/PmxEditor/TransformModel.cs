/*
 * Builds a per-bone transform graph from a Pmx model and uses it to pose the skeleton. It then
 * carries that pose onto vertices, bone tip offsets, local axes, rigid bodies, joints and anchors.
 * InitializeTransformModel must run before anything else. It creates one TransformBoneData per
 * bone, links parents, append parents and IK, and splits the bones into OrderA (before physics)
 * and OrderB (after physics), each sorted by Level. TransformBone resets and evaluates OrderA,
 * runs an optional physics callback, then evaluates OrderB. The Transform*Pose and Position
 * methods then read each bone's TransformMatrix and write results into a target list, computed
 * from an unmodified source list with the same indexing. SDEF and QDEF vertices use their own
 * skinning paths; the batched QDEF pass caches one dual quaternion per bone.
 */
using SlimDX;
using PmxLib;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.SDX;

namespace PmxEditor
{
    /// <summary>
    /// ボーン変形、頂点変形を実装したモデル
    /// </summary>
    class TransformModel
    {
        /// <summary>
        /// ボーンのTransform
        /// </summary>
        public TransformBoneData[] Transform { get; private set; }

        /// <summary>
        /// Bones without the AfterPhysics flag, sorted by ascending Level; TransformBonePre
        /// evaluates them in this order.
        /// </summary>
        public TransformBoneData[] OrderA { get; private set; }
        /// <summary>
        /// Bones with the AfterPhysics flag, sorted by ascending Level; TransformBonePost evaluates
        /// them after the physics callback has run.
        /// </summary>
        public TransformBoneData[] OrderB { get; private set; }

        /// <summary>
        /// Indexes the array directly, so an out-of-range index throws IndexOutOfRangeException;
        /// GetTransformBoneData returns null in that case instead.
        /// </summary>
        public TransformBoneData this[int index] { get { return Transform[index]; } }

        /// <summary>
        /// SDEF頂点
        /// </summary>
        public SDEFVertexData[] SDEFVertex { get; private set; }
        /// <summary>
        /// 変更前頂点Index -> SDEFVertex Index
        /// </summary>
        public int[] SDEFVertexTable { get; private set; }

        /// <summary>
        /// SDEF変形頂点が存在するかどうか
        /// </summary>
        public bool IsSDEFVertex { get { return SDEFVertex.Length != 0; } }

        /// <summary>
        /// QDEF頂点
        /// </summary>
        public SDEFVertexData[] QDEFVertex { get; private set; }

        /// <summary>
        /// 変更前頂点Index -> QDEFVertex Index
        /// </summary>
        public int[] QDEFVertexTable { get; private set; }

        /// <summary>
        /// QDEF変形頂点が存在するかどうか
        /// </summary>
        public bool IsQDEFVertex { get { return QDEFVertex.Length != 0; } }

        #region 剛体等の基準ボーン変形設定
        /// <summary>
        /// Passed to every bone's ResetTransform at the start of TransformBonePre; the
        /// parameterless constructor sets it to true.
        /// </summary>
        public bool ResetIKLink { get; set; }
        #endregion

        /// <summary>
        /// モデルの変形設定
        /// </summary>
        public bool SkipPhysicsIK { get; set; }


        /// <summary>
        /// When true, SDEF skinning multiplies the vertex offset from C0 by the weight-blended
        /// scale of its two bones; the constructor sets it to false.
        /// </summary>
        public bool EnableSDEFScale { get; set; }

        public TransformModel()
        {
            // If the lock check returns true, nothing below runs: Transform, OrderA and OrderB
            // stay null and the three flags keep their false defaults. InitializeTransformModel
            // still replaces the arrays when the Pmx constructor calls it.
            if (PmxEditorLibClass.IsLocked()) return;
            Transform = new TransformBoneData[0];
            OrderA = new TransformBoneData[0];
            OrderB = new TransformBoneData[0];
            ResetIKLink = true;
            SkipPhysicsIK = true;
            EnableSDEFScale = false;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the flag defaults are set before the bone
        /// data is built.
        /// </summary>
        public TransformModel(Pmx pmx) : this()
        {
            InitializeTransformModel(pmx);
        }

        /// <summary>
        /// データの親参照をクリアし、解放しやすくする
        /// </summary>
        public void ClearRef()
        {
            // Walks Transform, so the array must have been assigned by the constructor or by
            // InitializeTransformModel.
            for (int i = 0; i < Transform.Length; i++ )
            {
                Transform[i].ClearRef();
            }
        }

        public TransformBoneData GetTransformBoneData(int index)
        {
            TransformBoneData ret = null;
            if (CP.InRange(Transform, index)) { ret = Transform[index]; }
            return ret;
        }

        /// <summary>
        /// Pairs a bone with its Level so the bones can be sorted by evaluation level without
        /// changing Transform, which stays in PMX bone index order.
        /// </summary>
        private class OrderSort
        {
            public TransformBoneData Data { get; set; }
            public int Lebel;
            public OrderSort(TransformBoneData d, int l) { Data = d; Lebel = l; }

            public static void Sort(List<OrderSort> list)
            {
                // The comparison x.Lebel - y.Lebel orders entries by ascending Level. For example,
                // Levels 2, 0, 1 come out as 0, 1, 2.
                list.SSort(delegate(OrderSort x, OrderSort y)
                {
                    return x.Lebel - y.Lebel;
                });
            }
        }

        /// <summary>
        /// ボーン変形のためにデータを再構築する
        /// </summary>
        /// <param name="pmx"></param>
        public void InitializeTransformModel(Pmx pmx)
        {
            // Creates all TransformBoneData objects first, so the second loop can link parents,
            // append parents and IK targets by index to any bone.
            int cnt = pmx.BoneList.Count;
            Transform = new TransformBoneData[cnt];
            List<OrderSort> order1 = new List<OrderSort>(cnt);
            List<OrderSort> order2 = new List<OrderSort>(cnt);
            Dictionary<int, int> regedBone;
            for (int i = 0; i < cnt; i++)
            {
                var bone = pmx.BoneList[i];
                Transform[i] = new TransformBoneData(bone);
                // Bones flagged AfterPhysics go into the post-physics order; all others go into
                // the pre-physics order.
                if (bone.GetFlag(PmxBone.BoneFlags.AfterPhysics))
                {
                    order2.Add(new OrderSort(Transform[i], bone.Level));
                }
                else
                {
                    order1.Add(new OrderSort(Transform[i], bone.Level));
                }
            }
            // IK影響ボーンを探す
            regedBone = new Dictionary<int, int>(pmx.BoneList.Count);
            foreach (var body in pmx.BodyList)
            {
                // Collects the indices of bones driven by at least one non-Static body. The
                // dictionary works as a set: its values are unused. The ContainsKey check stops
                // Add from throwing when two bodies share a bone.
                if (pmx.BoneList.InRange(body.Bone) && body.Mode != PmxBody.ModeType.Static && regedBone.ContainsKey(body.Bone) == false) regedBone.Add(body.Bone, 0);
            }
            for (int i = 0; i < cnt; i++)
            {
                PmxBone bone = pmx.BoneList[i];

                TransformBoneData me = Transform[i];

                // A valid parent gives an offset relative to the parent's rest position. For
                // example, a bone at (0,10,0) under a parent at (0,8,0) gets (0,2,0). Otherwise
                // the bone is a root and its offset is its absolute position.
                if (Transform.InRange(bone.Parent) && pmx.BoneList.InRange(bone.Parent))
                {
                    me.Parent = Transform[bone.Parent];
                    me.InitialOffset = bone.Position - pmx.BoneList[bone.Parent].Position;
                }
                else
                {
                    me.Parent = null;
                    me.InitialOffset = bone.Position;
                }

                me.IsAddLocal = bone.GetFlag(PmxBone.BoneFlags.AppendLocal);
                me.IsRotateAdd = bone.GetFlag(PmxBone.BoneFlags.AppendRotation);
                me.IsTranslateAdd = bone.GetFlag(PmxBone.BoneFlags.AppendTranslation);
                // 付与親作成
                if (me.IsRotateAdd || me.IsTranslateAdd)
                {
                    // An out-of-range append parent index leaves AddParent null, and AddRatio is
                    // not assigned in that case.
                    if (Transform.InRange(bone.AddParent))
                    {
                        me.AddParent = Transform[bone.AddParent];
                        me.AddRatio = bone.AddRatio;
                    }
                    else
                    {
                        me.AddParent = null;
                    }
                }

                // 最後にIKを処理
                if (bone.GetFlag(PmxBone.BoneFlags.IK))
                {
                    me.IsIK = true;
                    // The IK solver receives the whole Transform array plus this bone's index, so
                    // it can reach its target and link bones by index.
                    me.IK = new IKTransform(Transform, i);

                    if (bone.IK != null)
                    {
                        // IsPhysicsAllLink ends up true only when every IK link bone is in the
                        // physics set built above. An IK with an empty link list also gets true.
                        bool isPhysicsIKLink = true;
                        foreach (var link in bone.IK.LinkList)
                        {
                            if (regedBone.ContainsKey(link.Bone) == false)
                            {
                                isPhysicsIKLink = false;
                                break;
                            }
                        }
                        me.IK.IsPhysicsAllLink = isPhysicsIKLink;
                    }
                }
            }

            // 計算順序データを設定する
            if (order1.Count > 0) { OrderSort.Sort(order1); }
            // Both lists are sorted separately, so an AfterPhysics bone always runs after every
            // pre-physics bone, whatever its Level.
            if (order2.Count > 0) { OrderSort.Sort(order2); }

            OrderA = new TransformBoneData[order1.Count];

            for (int i = 0; i < order1.Count; i++)
            {
                OrderA[i] = order1[i].Data;
            }

            this.OrderB = new TransformBoneData[order2.Count];
            for (int i = 0; i < order2.Count; i++)
            {
                this.OrderB[i] = order2[i].Data;
            }

            // Builds the SDEF and QDEF vertex subsets and, for each one, a table from the original
            // vertex index to the position in that subset.
            SDEFVertex = SDEFVertexData.CreateSDEFVertex(pmx, PmxVertex.DeformType.SDEF);
            SDEFVertexTable = SDEFVertexData.CreateIndexConvertTable(pmx, SDEFVertex);
            QDEFVertex = SDEFVertexData.CreateSDEFVertex(pmx, PmxVertex.DeformType.QDEF);
            QDEFVertexTable = SDEFVertexData.CreateIndexConvertTable(pmx, QDEFVertex);
        }

        /// <summary>
        /// IKボーンだけを列挙する
        /// </summary>
        /// <returns></returns>
        public TransformBoneData[] EnumIKBone()
        {
            // Selects by the PMX IK flag on the source bone rather than by IsIK, and skips entries
            // whose Bone is null.
            var list = new List<TransformBoneData>();
            for (int i = 0; i < Transform.Length; i++)
            {
                PmxBone bone = this[i].Bone;
                if (bone != null && bone.GetFlag(PmxBone.BoneFlags.IK))
                {
                    list.Add(this[i]);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// ボーンを変形する
        /// </summary>
        public void TransformBonePre(bool isPhysics)
        {
            // Resets every bone, including the OrderB bones, because TransformBonePost does no
            // reset of its own and relies on this call having run first.
            for (int i = 0; i < Transform.Length; i++) Transform[i].ResetTransform(ResetIKLink);
            // The physics IK skip applies only when both SkipPhysicsIK and isPhysics are true.
            // Each bone's own PhysicsIKSkip is saved and restored around UpdateLocalMatrix, so the
            // override lasts only for this call.
            var skip = SkipPhysicsIK & isPhysics;
            for (int i = 0; i < OrderA.Length; i++)
            {
                var bakSkip = OrderA[i].PhysicsIKSkip;
                OrderA[i].PhysicsIKSkip = skip;
                OrderA[i].UpdateLocalMatrix(true);
                OrderA[i].PhysicsIKSkip = bakSkip;
            }
            // Runs as a separate pass so every OrderA local matrix is updated before any transform
            // matrix is built, in the same Level order.
            for (int i = 0; i < OrderA.Length; i++)
            {
                OrderA[i].UpdateTransformMatrix();
            }
        }

        public void TransformBonePost(bool isPhysics)
        {
            // Same save, override and restore of PhysicsIKSkip as in TransformBonePre, applied to
            // the after-physics bones.
            var skip = SkipPhysicsIK & isPhysics;
            for (int i = 0; i < OrderB.Length; i++)
            {
                var bakSkip = OrderB[i].PhysicsIKSkip;
                OrderB[i].PhysicsIKSkip = skip;
                OrderB[i].UpdateLocalMatrix(true);
                OrderB[i].PhysicsIKSkip = bakSkip;
            }
            for (int i = 0; i < OrderB.Length; i++)
            {
                OrderB[i].UpdateTransformMatrix();
            }
        }

        /// <summary>
        /// ボーンを変形する
        /// </summary>
        public void TransformBone(bool isPhysics = false, Action physics = null)
        {
            // The order matters: pre-physics bones, then the callback (which can read and change
            // their state), then the after-physics bones.
            TransformBonePre(isPhysics);

            // 物理演算用
            if (physics != null) physics();

            TransformBonePost(isPhysics);
        }

        /// <summary>
        /// The first two loops run the reverse of the evaluation order: OrderB from back to front,
        /// then OrderA from back to front.
        /// </summary>
        public void ReParameter_FromLocal()
        {
            for (int i = OrderB.Length - 1; i >= 0; i--)
            {
                OrderB[i].ReParameter_FromLocal();
            }
            for (int i = OrderA.Length - 1; i >= 0; i--)
            {
                OrderA[i].ReParameter_FromLocal();
            }
            // The append pass runs over OrderA, then OrderB, in evaluation order.
            for (int i = 0; i < OrderA.Length; i++)
            {
                OrderA[i].ReParameter_FromLocal_Add();
            }
            for (int i = 0; i < OrderB.Length; i++)
            {
                OrderB[i].ReParameter_FromLocal_Add();
            }
        }

        /// <summary>
        /// An out-of-range index is ignored. Otherwise only that bone is reset, and the whole
        /// skeleton is re-evaluated without physics.
        /// </summary>
        public void ResetTransform(int index)
        {
            if (Transform.InRange(index) == false) return;

            Transform[index].Reset(true);
            TransformBone(false);
        }

        /// <summary>
        /// すべてのボーンを戻してから変形する
        /// </summary>
        public void ResetTransform()
        {
            for (int i = 0; i < Transform.Length; i++) Transform[i].Reset(true);
            TransformBone(false);
        }

        /// <summary>
        /// ボーンの変形後の位置を格納する
        /// </summary>
        /// <param name="boneList"></param>
        public void TransformBonePosition(List<PmxBone> boneList)
        {
            // Copies only as many entries as both boneList and Transform hold, so extra entries on
            // either side are left untouched.
            int cnt = Math.Min(boneList.Count, Transform.Length);
            for (int i = 0; i < cnt; i++)
            {
                boneList[i].Position = Transform[i].GetTransformedBonePosition();
            }
        }

        /// <summary>
        /// 接続先の頂点を変形後に基づいて設定する
        /// </summary>
        /// <param name="boneList"></param>
        /// <param name="orgList"></param>
        public void TransformBoneTo(List<PmxBone> boneList, List<PmxBone> orgList)
        {
            int cnt = Math.Min(boneList.Count, Transform.Length);
            for (int i = 0; i < cnt; i++)
            {
                var org = orgList[i];
                // Bones whose tip points at another bone (ToBone) are skipped. The others get
                // their rest offset rotated by the bone matrix, with translation ignored because
                // TransformNormal is used.
                if (org.GetFlag(PmxBone.BoneFlags.ToBone)) continue;

                boneList[i].To_Offset = Vector3.TransformNormal(org.To_Offset, Transform[i].TransformMatrix);
            }
        }

        /// <summary>
        /// 軸制限がかかっている場合　ローカル軸を計算する
        /// </summary>
        /// <param name="boneList"></param>
        /// <param name="orgList"></param>
        public void TransformLocalFixAxis(List<PmxBone> boneList, List<PmxBone> orgList)
        {
            // The count here comes from orgList and Transform, so boneList must have at least as
            // many entries as orgList.
            int cnt = Math.Min(orgList.Count, Transform.Length);
            for (int i = 0; i < cnt; i++)
            {
                var bone = boneList[i];
                var org = orgList[i];

                // Rotates both stored local axes by the bone matrix, then renormalizes them
                // through NormalizeLocal so any bone scale does not change their length.
                if (org.GetFlag(PmxBone.BoneFlags.LocalFrame))
                {
                    bone.LocalX = Vector3.TransformNormal(org.LocalX, Transform[i].TransformMatrix);
                    bone.LocalZ = Vector3.TransformNormal(org.LocalZ, Transform[i].TransformMatrix);
                    bone.NormalizeLocal();
                }

                // The fixed axis is rotated the same way and normalized in place.
                if (org.GetFlag(PmxBone.BoneFlags.FixAxis))
                {
                    bone.Axis = Vector3.TransformNormal(org.Axis, Transform[i].TransformMatrix);
                    bone.Axis.Normalize();
                }
            }
        }

        /// <summary>
        /// 剛体変形
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="orgList"></param>
        public void TransformBodyPose(List<PmxBody> bodyList, List<PmxBody> orgList)
        {
            // With no bones there is nothing to follow. Otherwise bodyList and orgList are read at
            // the same index, so orgList must be at least as long.
            if (this.Transform.Length == 0) return;
            for (int i = 0; i < bodyList.Count; i++)
            {
                var itm = bodyList[i];
                var org = orgList[i];

                int boneIdx = itm.Bone;
                // A body whose bone index is out of range follows bone 0.
                if (Transform.InRange(boneIdx) == false) boneIdx = 0;

                var trbd = Transform[boneIdx];

                Vector3 pos;
                Vector3.TransformCoordinate(ref org.Position, ref trbd.TransformMatrix, out pos);
                itm.Position = pos;

                // Rebuilds the rest orientation from the Euler angles (Y as yaw, X as pitch, Z as
                // roll), applies the bone matrix, and converts the rotation part back to
                // normalized ZXY Euler angles.
                var rotm = Matrix.RotationYawPitchRoll(org.Rotation.Y, org.Rotation.X, org.Rotation.Z) * trbd.TransformMatrix;
                rotm = M.SubRotate(ref rotm);
                itm.Rotation = CMath.NormalizeValue(CMath.MatrixToEuler_ZXY0(ref rotm));

                // Scales the box per axis by the vector M.SubScale returns for the bone's
                // LocalMatrix. For example, BoxSize (1,2,1) with (2,1,1) gives (2,2,1).
                Vector3 boneScale = M.SubScale(ref trbd.LocalMatrix);
                Vector3 boxSize = new Vector3(org.BoxSize.X * boneScale.X,
                                              org.BoxSize.Y * boneScale.Y,
                                              org.BoxSize.Z * boneScale.Z);
                itm.BoxSize = boxSize;
            }
        }

        /// <summary>
        /// 連結変形
        /// </summary>
        /// <param name="jointList"></param>
        /// <param name="bodyList"></param>
        /// <param name="orgList"></param>
        public void TransformJointPose(List<PmxJoint> jointList, List<PmxBody> bodyList, List<PmxJoint> orgList)
        {
            // Each joint follows the bone of its BodyA only. A joint whose BodyA index is out of
            // range keeps its current position and rotation.
            if (this.Transform.Length == 0) return;
            for (int i = 0; i < jointList.Count; i++)
            {
                var itm = jointList[i];
                var org = orgList[i];

                if (bodyList.InRange(itm.BodyA))
                {
                    int boneIdx = bodyList[itm.BodyA].Bone;
                    // Same fallback as for bodies: an out-of-range bone index uses bone 0.
                    if (Transform.InRange(boneIdx) == false) boneIdx = 0;

                    var trbd = Transform[boneIdx];

                    Vector3 pos;
                    Vector3.TransformCoordinate(ref org.Position, ref trbd.TransformMatrix, out pos);
                    itm.Position = pos;

                    var rotm = Matrix.RotationYawPitchRoll(org.Rotation.Y, org.Rotation.X, org.Rotation.Z) * trbd.TransformMatrix;
                    rotm = M.SubRotate(ref rotm);
                    itm.Rotation = CMath.NormalizeValue(CMath.MatrixToEuler_ZXY0(ref rotm));
                }
            }
        }

        /// <summary>
        /// アンカー変形
        /// </summary>
        /// <param name="acList"></param>
        /// <param name="orgList"></param>
        public void TransformAnchorPosition(List<Anchor> acList, List<Anchor> orgList)
        {
            if (this.Transform.Length == 0) return;
            for (int i = 0; i < acList.Count; i++)
            {
                var itm = acList[i];
                var org = orgList[i];

                int bone = itm.Bone;
                // A child anchor follows its parent anchor's bone, but only when the model has a
                // Skeleton and the parent anchor entry is present in acList.
                if (itm.Pmx.Skeleton != null && itm.Pmx.Skeleton.AnchorManager.IsChildAnchor(itm) && acList.SafeGet(itm.ParentAnchor) != null)
                {
                    bone = acList[itm.ParentAnchor].Bone;
                }

                // Anchors whose bone index is out of range are left unchanged, and UpdatePosition
                // is not called for them.
                if (Transform.InRange(bone))
                {
                    var trbd = Transform[bone];
                    
                    int len = itm.Position.Length;
                    // For an IRAnchor with FixR set, the last position entry is excluded from the
                    // transform and keeps its current value.
                    if (itm is IRAnchor && ((IRAnchor)itm).FixR) len--;

                    for (int j = 0; j < len; j++ )
                    {
                        itm.Position[j] = Vector3.TransformCoordinate(org.Position[j], trbd.TransformMatrix);
                    }
                    itm.UpdatePosition();
                }
            }
        }

        // 頂点を変形する
        public void TransformPosition(List<PmxVertex> vertexList, List<PmxVertex> orgList, bool fastQdef = true)
        {
            int cnt = vertexList.Count;

            // Each iteration reads orgList[i] and writes only vertexList[i], so the two lists must
            // be index-aligned and orgList at least as long.
            Parallel.For(0, cnt, i =>
            {
                var vertex = orgList[i];

                var p = vertex.Position;
                var n = vertex.Normal;
                TransformBoneData mb = null;
                TransformBoneData mb2 = null;
                TransformBoneData mb3 = null;
                TransformBoneData mb4 = null;
                switch (vertex.Deform)
                {
                    case PmxVertex.DeformType.BDEF1:
                        // Weight bone indices are used directly, so an out-of-range index throws
                        // inside the parallel loop.
                        mb = Transform[vertex.Weight[0].Bone];
                        Vector3.TransformCoordinate(ref vertex.Position, ref mb.TransformMatrix, out p);
                        Vector3.TransformNormal(ref vertex.Normal, ref mb.TransformMatrix, out n);
                        break;

                    case PmxVertex.DeformType.BDEF2:
                        mb = Transform[vertex.Weight[0].Bone];
                        mb2 = Transform[vertex.Weight[1].Bone];
                        // Blends the two bone matrices linearly before transforming. For example,
                        // weights 0.7 and 0.3 give 0.7·A + 0.3·B.
                        var m0 = vertex.Weight[0].Value * mb.TransformMatrix + vertex.Weight[1].Value * mb2.TransformMatrix;
                        Vector3.TransformCoordinate(ref vertex.Position, ref m0, out p);
                        Vector3.TransformNormal(ref vertex.Normal, ref m0, out n);
                        break;

                    case PmxVertex.DeformType.BDEF4:
                        mb = Transform[vertex.Weight[0].Bone];
                        mb2 = Transform[vertex.Weight[1].Bone];
                        mb3 = Transform[vertex.Weight[2].Bone];
                        mb4 = Transform[vertex.Weight[3].Bone];
                        var m = vertex.Weight[0].Value * mb.TransformMatrix + vertex.Weight[1].Value * mb2.TransformMatrix + vertex.Weight[2].Value * mb3.TransformMatrix + vertex.Weight[3].Value * mb4.TransformMatrix;
                        Vector3.TransformCoordinate(ref vertex.Position, ref m, out p);
                        Vector3.TransformNormal(ref vertex.Normal, ref m, out n);
                        break;

                    case PmxVertex.DeformType.SDEF:
                        TransformPosition_SDEF(vertex, EnableSDEFScale, out p, out n);
                        break;

                    // On the fast path, p and n keep the rest values copied at the start of the
                    // iteration; the batched pass after the loop overwrites these vertices.
                    case PmxVertex.DeformType.QDEF:
                        if (fastQdef == false) TransformPosition_QDEF(vertex, out p, out n);
                        break;
                }

                // Renormalizes the normal because a blended or scaled matrix changes its length.
                n.Normalize();

                vertexList[i].Position = p;
                vertexList[i].Normal = n;
            });

            // Runs the batched QDEF pass on the source vertices, then copies each result back to
            // its original vertex index.
            if (QDEFVertex.Length != 0)
            {
                if (fastQdef == true)
                {
                    TransformPosition_QDEF(orgList);

                    for (int i = 0; i < QDEFVertex.Length; i++)
                    {
                        int index = QDEFVertex[i].Index;
                        vertexList[index].Position = QDEFVertex[i].Position;
                        vertexList[index].Normal = QDEFVertex[i].Normal;
                    }
                }
            }
        }

        // 2つのTransformMatrixの重み付き合成
        private static void MatrixWeightAdd(ref Matrix m0, ref Matrix m1, float w0, float w1, out Matrix m)
        {
            // Computes w0·m0 + w1·m1 entry by entry over all sixteen elements, giving the same
            // result as the operator form used for BDEF2.
            m.M11 = w0 * m0.M11 + w1 * m1.M11;
            m.M12 = w0 * m0.M12 + w1 * m1.M12;
            m.M13 = w0 * m0.M13 + w1 * m1.M13;
            m.M14 = w0 * m0.M14 + w1 * m1.M14;

            m.M21 = w0 * m0.M21 + w1 * m1.M21;
            m.M22 = w0 * m0.M22 + w1 * m1.M22;
            m.M23 = w0 * m0.M23 + w1 * m1.M23;
            m.M24 = w0 * m0.M24 + w1 * m1.M24;

            m.M31 = w0 * m0.M31 + w1 * m1.M31;
            m.M32 = w0 * m0.M32 + w1 * m1.M32;
            m.M33 = w0 * m0.M33 + w1 * m1.M33;
            m.M34 = w0 * m0.M34 + w1 * m1.M34;

            m.M41 = w0 * m0.M41 + w1 * m1.M41;
            m.M42 = w0 * m0.M42 + w1 * m1.M42;
            m.M43 = w0 * m0.M43 + w1 * m1.M43;
            m.M44 = w0 * m0.M44 + w1 * m1.M44;
        }

        /// <summary>
        /// SDEFの変形
        /// </summary>
        /// <param name="vertex"></param>
        /// <param name="scale"></param>
        /// <param name="p"></param>
        /// <param name="n"></param>
        public void TransformPosition_SDEF(PmxVertex vertex, bool scale, out Vector3 p, out Vector3 n)
        {
            // SDEF uses only the first two weights. The result is the blended rotation applied to
            // (Position - C0), plus C0 moved by the weight-blended matrix, plus RW moved by the
            // difference of the two bone matrices.
            var mb0 = Transform[vertex.Weight[0].Bone];
            var mb1 = Transform[vertex.Weight[1].Bone];

            var w0 = vertex.Weight[0].Value;
            var w1 = vertex.Weight[1].Value;

            Matrix mD;
            Matrix.Subtract(ref mb0.TransformMatrix, ref mb1.TransformMatrix, out mD);
            Vector3 R0;
            Vector3.TransformNormal(ref vertex.RW, ref mD, out R0);

            Matrix m0;
            MatrixWeightAdd(ref mb0.TransformMatrix, ref mb1.TransformMatrix, w0, w1, out m0);
            Vector3 c0;
            Vector3.TransformCoordinate(ref vertex.C0, ref m0, out c0);

            // The batch overload clears each bone's LocalRotationFlag before calling this, and
            // UpdateLocalRotation runs on each call before LocalRotation is read.
            mb0.UpdateLocalRotation();
            mb1.UpdateLocalRotation();
            Quaternion Rate;
            // Slerps from bone 0's rotation toward bone 1's by w1. For example, w1 = 0 gives bone
            // 0's rotation and w1 = 1 gives bone 1's.
            Quaternion.Slerp(ref mb0.LocalRotation, ref mb1.LocalRotation, w1, out Rate);
            Matrix mr;
            Matrix.RotationQuaternion(ref Rate, out mr);

            Vector3 v0 = vertex.Position - vertex.C0;

            if (scale == true)
            {
                var sc0 = M.SubScale(ref mb0.TransformMatrix);
                var sc1 = M.SubScale(ref mb1.TransformMatrix);

                v0 = V3.Mul(v0, w0 * sc0 + w1 * sc1);
            }

            Vector3.TransformNormal(ref v0, ref mr, out p);
            p = p + c0 + R0;

            // The normal is only rotated, not normalized. TransformPosition normalizes it
            // afterwards, but the batch SDEF overload stores it as is.
            Vector3.TransformNormal(ref vertex.Normal, ref mr, out n);
        }

        /// <summary>
        /// SDEFの変形 MMDの仕様に挙動を合わせるため全ボーンを変形する
        /// </summary>
        /// <param name="vertexList"></param>
        public void TransformPosition_SDEF(List<PmxVertex> vertexList)
        {
            // SDEF頂点変形前にすべてのローカル回転をリセットしておく
            for (int i = 0; i < Transform.Length; i++) Transform[i].LocalRotationFlag = false;

            // Writes the results into SDEFVertex entries, not into the vertex list, reading each
            // source vertex through its stored Index.
            for (int i = 0; i < SDEFVertex.Length; i++)
            {
                TransformPosition_SDEF(vertexList[SDEFVertex[i].Index], EnableSDEFScale,
                    out SDEFVertex[i].Position, out SDEFVertex[i].Normal);
            }
        }

        /// <summary>
        /// 双四元数による変形
        /// </summary>
        /// <param name="vertex"></param>
        /// <param name="p"></param>
        /// <param name="n"></param>
        public void TransformPosition_QDEF(PmxVertex vertex, out Vector3 p, out Vector3 n)
        {
            // A slot with zero weight or an out-of-range bone stays Zero, so it adds nothing to
            // the blend.
            DualQuaternion[] dqs = new DualQuaternion[4];
            Vector3[] scales = new Vector3[4];
            bool isScale = false;

            for(int i = 0; i < 4; i++)
            {
                dqs[i] = DualQuaternion.Zero;
                if (vertex.Weight[i].Value != 0)
                {
                    int bone = vertex.Weight[i].Bone;
                    if (Transform.InRange(bone))
                    {
                        dqs[i] = DualQuaternion.FromMatrix(ref Transform[bone].TransformMatrix, out scales[i]);
                        var sc = scales[i] - new Vector3(1.0f, 1.0f, 1.0f);
                        // Marks the vertex for scaling if any bone's scale differs from 1 by more
                        // than 1e-05 on any axis.
                        if (Math.Abs(sc.X) > 1e-05f || Math.Abs(sc.Y) > 1e-05f || Math.Abs(sc.Z) > 1e-05f)
                        {
                            isScale = true;
                        }
                    }
                }
            }

            // q and -q describe the same rotation, so each slot is flipped into bone 0's
            // hemisphere before summing. Without this, two equal rotations with opposite signs at
            // weights 0.5 and 0.5 would cancel to zero.
            if (Quaternion.Dot(dqs[0].Q1, dqs[1].Q1) < 0) dqs[1] = -1.0f * dqs[1];
            if (Quaternion.Dot(dqs[0].Q1, dqs[2].Q1) < 0) dqs[2] = -1.0f * dqs[2];
            if (Quaternion.Dot(dqs[0].Q1, dqs[3].Q1) < 0) dqs[3] = -1.0f * dqs[3];

            var ans = DualQuaternion.Zero;
            int boneCnt = 0;

            for (int i = 0; i < 4; i++)
            {
                ans += vertex.Weight[i].Value * dqs[i];
                boneCnt++;
            }

            // ToMatrix divides by the squared length of the summed rotation part, so the non-unit
            // blend still yields a rotation and translation.
            Matrix m = ans.ToMatrix();
            if (isScale)
            {
                var scRt = Vector3.Zero;
                for (int i = 0; i < 4; i++)
                {
                    scRt += vertex.Weight[i].Value * scales[i];
                }
                // The blended scale multiplies on the left, so with row vectors it is applied to
                // the vertex before the dual-quaternion rotation and translation.
                m = Matrix.Scaling(scRt) * m;
            }

            p = Vector3.TransformCoordinate(vertex.Position, m);
            n = Vector3.TransformNormal(vertex.Normal, m);
            n.Normalize();
        }

        /// <summary>
        /// 双四元数による変形を行う頂点列をまとめて処理する
        /// </summary>
        /// <param name="vertexList"></param>
        public void TransformPosition_QDEF(List<PmxVertex> vertexList)
        {
            // Each bone's dual quaternion and scale are extracted once per call and cached by bone
            // index for all later QDEF vertices.
            if (QDEFVertex.Length == 0) return;

            var eBone = new Dictionary<int, DualQuaternion>(Transform.Length);
            var eBoneScale = new Dictionary<int, Vector3>(Transform.Length);
            Vector3[] scales = new Vector3[4];
            // Shared by the whole batch: once any cached bone shows a scale, every later vertex
            // also gets the scale step.
            bool isScale = false;

            for (int j = 0; j < QDEFVertex.Length; j++)
            {
                int i = QDEFVertex[j].Index;
                var vertex = vertexList[i];
                DualQuaternion[] dqs = new DualQuaternion[4];

                for (int k = 0; k < 4; k++)
                {
                    dqs[k] = DualQuaternion.Zero;
                    if (vertex.Weight[k].Value != 0)
                    {
                        int bone = vertex.Weight[k].Bone;
                        if (Transform.InRange(bone))
                        {
                            DualQuaternion dqs_bone;
                            if (eBone.ContainsKey(bone))
                            {
                                dqs_bone = eBone[bone];
                                // A zero-weight slot can still hold a scale from an earlier
                                // vertex, but the weighted sum multiplies it by zero.
                                scales[k] = eBoneScale[bone];
                            }
                            else
                            {
                                dqs_bone = DualQuaternion.FromMatrix(ref Transform[bone].TransformMatrix, out scales[k]);
                                eBone.Add(bone, dqs_bone);
                                eBoneScale.Add(bone, scales[k]);

                                var sc = scales[k] - new Vector3(1.0f, 1.0f, 1.0f);
                                if (Math.Abs(sc.X) > 1e-05f || Math.Abs(sc.Y) > 1e-05f || Math.Abs(sc.Z) > 1e-05f)
                                {
                                    isScale = true;
                                }
                            }
                            dqs[k] = dqs_bone;
                        }
                    }
                }

                // Same hemisphere alignment against slot 0 as in the single-vertex version.
                if (Quaternion.Dot(dqs[0].Q1, dqs[1].Q1) < 0) dqs[1] = -1.0f * dqs[1];
                if (Quaternion.Dot(dqs[0].Q1, dqs[2].Q1) < 0) dqs[2] = -1.0f * dqs[2];
                if (Quaternion.Dot(dqs[0].Q1, dqs[3].Q1) < 0) dqs[3] = -1.0f * dqs[3];

                var ans = DualQuaternion.Zero;
                int boneCnt = 0;

                for (int k = 0; k < 4; k++)
                {
                    ans += vertex.Weight[k].Value * dqs[k];
                    boneCnt++;
                }

                if (boneCnt > 0)
                {
                    Matrix m = ans.ToMatrix();
                    if (isScale)
                    {
                        var scRt = Vector3.Zero;
                        for (int k = 0; k < 4; k++)
                        {
                            scRt += vertex.Weight[k].Value * scales[k];
                        }
                        m = Matrix.Scaling(scRt) * m;
                    }

                    // Results go into the QDEFVertex entry; TransformPosition copies them to the
                    // vertex list.
                    QDEFVertex[j].Position = Vector3.TransformCoordinate(vertex.Position, m);
                    QDEFVertex[j].Normal = Vector3.TransformNormal(vertex.Normal, m);
                    QDEFVertex[j].Normal.Normalize();
                }
            }
        }

        /// <summary>
        /// ボーン変形行列配列を得る
        /// </summary>
        /// <returns></returns>
        public Matrix[] GetTransformMatrix()
        {
            // Matrix is a struct, so the returned array holds copies that later bone updates do
            // not change.
            Matrix[] matrixBuffer = new Matrix[this.Transform.Length];
            for (int i = 0; i < this.Transform.Length; i++)
            {
                matrixBuffer[i] = Transform[i].TransformMatrix;
            }
            return matrixBuffer;
        }

        #region クォータニオン演算系

        /// <summary>
        /// Q1 holds the rotation and Q2 the dual part that encodes translation. Weighted sums of
        /// these values let QDEF blend rigid transforms.
        /// </summary>
        public struct DualQuaternion
        {
            public Quaternion Q1;
            public Quaternion Q2;

            private static DualQuaternion DQZero;
            private static DualQuaternion DQIdentity;

            /// <summary>
            /// DQZero is all zeros, since the explicit W assignments match the struct default.
            /// DQIdentity sets both parts to the identity quaternion.
            /// </summary>
            static DualQuaternion()
            {
                DQZero = new DualQuaternion();
                DQZero.Q1.W = 0;
                DQZero.Q2.W = 0;

                DQIdentity = new DualQuaternion();
                DQIdentity.Q1 = Quaternion.Identity;
                DQIdentity.Q2 = Quaternion.Identity;
            }

            public DualQuaternion(Quaternion q1, Quaternion q2) { this.Q1 = q1; this.Q2 = q2; }

            public static DualQuaternion Zero { get { return DQZero; } }
            public static DualQuaternion Identity { get { return DQIdentity; } }

            /// <summary>
            /// Fills Q1 with the rotation output of M.SubSRT and sets Q2 = 0.5·(0,t)·Q1, with t as
            /// a pure quaternion. It returns the scale output of M.SubSRT.
            /// </summary>
            public Vector3 FromMatrix(ref Matrix m)
            {
                Vector3 s;
                Vector3 t;
                M.SubSRT(ref m, out s, out this.Q1, out t);

                Q2.W = -0.5f * (t.X * Q1.X + t.Y * Q1.Y + t.Z * Q1.Z);
                Q2.X = 0.5f * (t.X * Q1.W + t.Y * Q1.Z - t.Z * Q1.Y);
                Q2.Y = 0.5f * (-t.X * Q1.Z + t.Y * Q1.W + t.Z * Q1.X);
                Q2.Z = 0.5f * (t.X * Q1.Y - t.Y * Q1.X + t.Z * Q1.W);

                return s;
            }

            /// <summary>
            /// dq is a local copy of the static Zero, so the instance call fills only that copy and
            /// leaves DQZero unchanged.
            /// </summary>
            public static DualQuaternion FromMatrix(ref Matrix m, out Vector3 scale)
            {
                DualQuaternion dq = DualQuaternion.Zero;
                scale = dq.FromMatrix(ref m);
                return dq;
            }

            public Matrix ToMatrix()
            {
                // The upper 3×3 is the rotation matrix of Q1 without normalization. The M41 to M43
                // terms give the translation from the products of Q2 and Q1.
                Matrix m = Matrix.Identity;

                Vector4 lensq = new Vector4(Q1.W, Q1.X, Q1.Y, Q1.Z);

                m.M11 = Q1.W * Q1.W + Q1.X * Q1.X - Q1.Y * Q1.Y - Q1.Z * Q1.Z;
                m.M12 = 2.0f * Q1.X * Q1.Y + 2.0f * Q1.W * Q1.Z;
                m.M13 = 2.0f * Q1.X * Q1.Z - 2.0f * Q1.W * Q1.Y;

                m.M21 = 2.0f * Q1.X * Q1.Y - 2.0f * Q1.W * Q1.Z;
                m.M22 = Q1.W * Q1.W + Q1.Y * Q1.Y - Q1.X * Q1.X - Q1.Z * Q1.Z;
                m.M23 = 2.0f * Q1.Y * Q1.Z + 2.0f * Q1.W * Q1.X;

                m.M31 = 2.0f * Q1.X * Q1.Z + 2.0f * Q1.W * Q1.Y;
                m.M32 = 2.0f * Q1.Y * Q1.Z - 2.0f * Q1.W * Q1.X;
                m.M33 = Q1.W * Q1.W + Q1.Z * Q1.Z - Q1.X * Q1.X - Q1.Y * Q1.Y;

                m.M41 = -2.0f * Q2.W * Q1.X + 2.0f * Q1.W * Q2.X - 2.0f * Q2.Y * Q1.Z + 2.0f * Q1.Y * Q2.Z;
                m.M42 = -2.0f * Q2.W * Q1.Y + 2.0f * Q1.Z * Q2.X - 2.0f * Q2.Z * Q1.X + 2.0f * Q1.W * Q2.Y;
                m.M43 = -2.0f * Q2.W * Q1.Z + 2.0f * Q1.X * Q2.Y + 2.0f * Q2.Z * Q1.W - 2.0f * Q1.Y * Q2.X;

                // Divides the whole matrix by |Q1|² when it is nonzero, then restores the last
                // column, which that scaling also touched.
                float a = Vector4.Dot(lensq, lensq);
                if (a != 0.0f)
                {
                    float invLenSq = (float)(1.0f / a);
                    m *= invLenSq;
                }
                m.M14 = 0.0f;
                m.M24 = 0.0f;
                m.M34 = 0.0f;
                m.M44 = 1.0f;

                return m;
            }

            /// <summary>
            /// Component-wise sum of both parts; QDEF blending relies on this together with scalar
            /// multiplication.
            /// </summary>
            public static DualQuaternion operator +(DualQuaternion dq1, DualQuaternion dq2)
            {
                return new DualQuaternion(dq1.Q1 + dq2.Q1, dq1.Q2 + dq2.Q2);
            }

            public static DualQuaternion operator -(DualQuaternion dq1, DualQuaternion dq2)
            {
                return new DualQuaternion(dq1.Q1 - dq2.Q1, dq1.Q2 - dq2.Q2);
            }

            /// <summary>
            /// dq is passed by value, so scaling it here does not change the caller's value.
            /// </summary>
            public static DualQuaternion operator *(float s, DualQuaternion dq)
            {
                dq.Q1 *= s;
                dq.Q2 *= s;
                return dq;
            }

            public static DualQuaternion operator *(DualQuaternion dq, float s)
            {
                return s * dq;
            }
        }

        #endregion
    }

}
