/*
 * These methods edit PMX model data. They scale every positional value, build a left-right
 * mirrored model, find mirror or nearest bones, and pick one bone per vertex by votes from the
 * faces around it. They also make mirror names and new unique names, detect parent-chain cycles,
 * and append one model onto a copy of another while shifting each cross-reference index. No state
 * is shared between calls; each method reads or writes only the lists and models passed to it.
 * Mirror lookups and mirrored names both rely on CreateMirrorName. The face-vote methods rely on
 * GetTriFaceIndex_VertexFragment and NearAtFaceVertexData to gather faces and count votes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using SlimDX;
using PEPlugin;
using PEPlugin.SDX;

namespace PmxEditor
{
    static partial class CE
    {
        #region モデル編集
        /// <summary>
        ///移動に関する数値をまとめてスケーリングする
        /// </summary>
        /// <param name="sx">X方向大きさ率</param>
        /// <param name="sy">Y方向大きさ率</param>
        /// <param name="sz">Z方向大きさ率</param>
        public static void ChangeModelSize(Pmx pmx, float sx, float sy, float sz, bool fixEdge)
        {
            // One factor per axis as the summary says; every position-like vector below is cast to
            // V3 and multiplied by this vector, while angles and normals are left alone.
            V3 scale = new V3(sx, sy, sz);

            //Vertex
            for (int vi = 0; vi < pmx.VertexList.Count; vi++)
            {
                var v = pmx.VertexList[vi];
                // Only the position changes; normals are direction vectors and are not rescaled
                // here.
                v.Position = (V3)v.Position * scale;
            }

            //Material Edgeの太さ
            if (!fixEdge)
            {
                // Edge thickness is a single number, so only the X factor is used: with sx = 2 an
                // edge size of 1.0 becomes 2.0 even if sy and sz differ. With fixEdge true the
                // edge sizes stay as they were.
                for (int i = 0; i < pmx.MaterialList.Count; ++i)
                {
                    pmx.MaterialList[i].EdgeSize *= sx;
                }
            }

            //Bone
            for (int bi = 0, biCount = pmx.BoneList.Count; bi < biCount; ++bi)
            {
                var b = pmx.BoneList[bi];
                // Position and To_Offset are scaled together so the tail offset keeps its
                // proportion to the scaled skeleton.
                b.Position = (V3)b.Position * scale;
                b.To_Offset = (V3)b.To_Offset * scale;
            }

            //Normalize SDEF
            for (int vi = 0; vi < pmx.VertexList.Count; vi++)
            {
                var v = pmx.VertexList[vi];
                // This pass must come after the bone loop, because NormalizeSDEF_C0 is handed the
                // bone list and so sees the already scaled bone positions. R0 and R1 are scaled
                // next, and only then is CalcSDEF_RW called, so its result is derived from the
                // final scaled values.
                if (v.Deform == PmxVertex.DeformType.SDEF)
                {
                    v.NormalizeSDEF_C0(pmx.BoneList);
                    v.R0 = (V3)v.R0 * scale;
                    v.R1 = (V3)v.R1 * scale;
                    v.CalcSDEF_RW();
                }
            }

            //Morph
            for (int mi = 0; mi < pmx.MorphList.Count; ++mi)
            {
                var m = pmx.MorphList[mi];
                for (int oi = 0; oi < m.OffsetList.Count; ++oi)
                {
                    // Only vertex offsets and bone translations carry lengths; every other morph
                    // kind falls to default and is left as is. Each offset is expected to be of
                    // the morph type that matches Kind, because the as cast is used without a
                    // check.
                    switch (m.Kind)
                    {
                        case PmxMorph.OffsetKind.Vertex:
                            {
                                var item = m.OffsetList[oi] as PmxVertexMorph;
                                item.Offset = (V3)item.Offset * scale;
                            }
                            break;
                        case PmxMorph.OffsetKind.Bone:
                            {
                                var item = m.OffsetList[oi] as PmxBoneMorph;
                                item.Translation = (V3)item.Translation * scale;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            //Body
            for (int bi = 0; bi < pmx.BodyList.Count; ++bi)
            {
                var b = pmx.BodyList[bi];
                // Body rotation is an angle and is not scaled; the box size is scaled with the
                // position so shapes grow with the mesh.
                b.Position = (V3)b.Position * scale;
                b.BoxSize = (V3)b.BoxSize * scale;
            }

            //Joint
            for (int ji = 0; ji < pmx.JointList.Count; ++ji)
            {
                var j = pmx.JointList[ji];
                // The move limits are lengths and scale with the model; the angle limits are not
                // touched.
                j.Position = (V3)j.Position * scale;
                j.Limit_MoveLow = (V3)j.Limit_MoveLow * scale;
                j.Limit_MoveHigh = (V3)j.Limit_MoveHigh * scale;
            }
        }
        /// <summary>
        /// Uniform overload: the same factor on all three axes, and edge size is scaled unless
        /// fixEdge is passed as true.
        /// </summary>
        public static void ChangeModelSize(Pmx pmx, float scale, bool fixEdge = false)
        {
            ChangeModelSize(pmx, scale, scale, scale, fixEdge);
        }
        /// <summary>
        /// ミラーモデルを作成する
        /// </summary>
        public static PmxS CreateMirrorModel(PmxS pmx)
        {
            // Every edit below is applied to newpmx, which is built from pmx, and newpmx is what
            // gets returned.
            PmxS newpmx = new PmxS(pmx, false);

            //頂点
            for (int i = 0; i < newpmx.VertexList.Count; ++i)
            {
                // Mirroring across the YZ plane negates only X, for positions and for normals
                // alike.
                newpmx.VertexList[i].Position.X = -newpmx.VertexList[i].Position.X;
                newpmx.VertexList[i].Normal.X = -newpmx.VertexList[i].Normal.X;
            }
            //面
            for (int i = 0; i < newpmx.FaceList.Count; i += 3)
            {
                // A reflection reverses the winding of each triangle, so the second and third
                // index of every triple are swapped to keep faces facing outward, e.g. (4, 5, 6)
                // becomes (4, 6, 5). FaceList is walked in steps of 3, so it is treated as whole
                // triangles.
                var tmp = newpmx.FaceList[i + 1];
                newpmx.FaceList[i + 1] = newpmx.FaceList[i + 2];
                newpmx.FaceList[i + 2] = tmp;
            }

            //ボーン
            for (int i = 0; i < newpmx.BoneList.Count; ++i)
            {
                var b = newpmx.BoneList[i];
                b.Position.X = -b.Position.X;
                b.To_Offset.X = -b.To_Offset.X;
                // With addNonLR false, names without 左 or 右 at either end keep their name instead
                // of getting an "M-" prefix.
                b.Name = CreateMirrorName(b.Name, false);
                if (b.IK != null)
                {
                    for (int ik = 0; ik < b.IK.LinkList.Count; ++ik)
                    {
                        var link = b.IK.LinkList[ik];
                        // The four values are saved first because each limit is written from the
                        // other one. Reflecting across the YZ plane flips the sign of rotations
                        // about Y and Z. Low and High are then swapped so Low stays at or below
                        // High: a Y range of [-10, 30] becomes [-30, 10]. The X limits stay as
                        // they are.
                        float tmp1 = link.High.Y;
                        float tmp2 = link.High.Z;
                        float tmp3 = link.Low.Y;
                        float tmp4 = link.Low.Z;
                        link.High.Y = -tmp3;
                        link.High.Z = -tmp4;
                        link.Low.Y = -tmp1;
                        link.Low.Z = -tmp2;
                    }
                }
            }

            //モーフ
            for (int mi = 0; mi < newpmx.MorphList.Count; ++mi)
            {
                var m = newpmx.MorphList[mi];
                //頂点モーフ
                if (m.Kind == PmxMorph.OffsetKind.Vertex)
                {
                    for (int oi = 0; oi < m.OffsetList.Count; ++oi)
                    {
                        var v = m.OffsetList[oi] as PmxVertexMorph;
                        // A vertex offset is a displacement, so only its X flips, just as for
                        // positions.
                        v.Offset.X = -v.Offset.X;
                    }
                }
                //ボーンモーフ
                else if (m.Kind == PmxMorph.OffsetKind.Bone)
                {
                    for (int oi = 0; oi < m.OffsetList.Count; ++oi)
                    {
                        var b = m.OffsetList[oi] as PmxBoneMorph;
                        // Only the translation X is negated here; other fields of the bone offset
                        // are left as they were.
                        b.Translation.X = -b.Translation.X;
                    }
                }
                //衝撃モーフ
                else if (m.Kind == PmxMorph.OffsetKind.Impulse)
                {
                    for (int oi = 0; oi < m.OffsetList.Count; ++oi)
                    {
                        var v = m.OffsetList[oi] as PmxImpulseMorph;
                        // Only the X component of the impulse velocity is negated.
                        v.Velocity.X = -v.Velocity.X;
                    }
                }
            }

            //剛体
            for (int i = 0; i < newpmx.BodyList.Count; ++i)
            {
                var b = newpmx.BodyList[i];
                b.Position.X = -b.Position.X;
                // Same reflection rule as for IK limits: rotation about Y and Z changes sign,
                // while rotation about X is kept.
                b.Rotation.Y = -b.Rotation.Y;
                b.Rotation.Z = -b.Rotation.Z;
                b.Name = CreateMirrorName(b.Name, false);
            }

            //Joint
            for (int i = 0; i < newpmx.JointList.Count; ++i)
            {
                var j = newpmx.JointList[i];
                j.Position.X = -j.Position.X;
                j.Rotation.Y = -j.Rotation.Y;
                j.Rotation.Z = -j.Rotation.Z;
                // Move limits on X are negated and swapped so the range stays ordered: [-1, 3]
                // becomes [-3, 1].
                float tmp1 = j.Limit_MoveLow.X;
                float tmp2 = j.Limit_MoveHigh.X;
                j.Limit_MoveLow.X = -tmp2;
                j.Limit_MoveHigh.X = -tmp1;

                // Angle limits about Y and Z follow the same negate-and-swap rule, e.g. a Z range
                // of [0, 45] becomes [-45, 0]; the X angle range is unchanged.
                float tmp3 = j.Limit_AngleLow.Y;
                float tmp4 = j.Limit_AngleLow.Z;
                float tmp5 = j.Limit_AngleHigh.Y;
                float tmp6 = j.Limit_AngleHigh.Z;
                j.Limit_AngleLow.Y = -tmp5;
                j.Limit_AngleLow.Z = -tmp6;
                j.Limit_AngleHigh.Y = -tmp3;
                j.Limit_AngleHigh.Z = -tmp4;
                j.Name = CreateMirrorName(j.Name, false);
            }
            return newpmx;
        }
        #endregion

        #region 共通
        /// <summary>
        /// 指定ボーンの子ボーン番号List を返す
        /// </summary>
        /// <param name="index">親ボーン番号</param>
        public static void GetChildBoneList(List<PmxBone> boneList, int index, List<int> childList)
        {
            // Gathers all descendants, not only direct children, by recursing depth-first into
            // each match. Bones 1 and 3 have parent 0 and bone 2 has parent 1, so index 0 yields
            // [1, 2, 3]. The Contains check doubles as a visited set, which ends the recursion on
            // parent cycles: with 0 and 1 parenting each other, index 0 yields [1, 0]. Each level
            // scans the whole list, so cost grows quickly with bone count.
            int cnt = boneList.Count;
            for (int i = 0; i < cnt; ++i)
            {
                if (boneList[i].Parent == index && !childList.Contains(i))
                {
                    childList.Add(i);
                    GetChildBoneList(boneList, i, childList);
                }
            }
        }
        /// <summary>
        /// 指定ボーンのミラーボーンを対称位置に設置する
        /// </summary>
        /// <param name="index">PmxModel 内のサーチ開始ボーン番号(これを中心にミラーボーンを探す)</param>
        /// <return>
        /// ミラーボーンが存在した時 = ミラーボーン番号,
        /// ミラーボーンが存在しなかった時 = -1
        /// </return>
        public static int SetBoneValue_MirrorPosition(List<PmxBone> boneList, int index)
        {
            //まずはミラー名でサーチ
            int mi = GetMirrorBoneFromName(boneList, index);
            // Only the name search is used here, with no distance fallback; -1 is passed straight
            // back and nothing is moved.
            if (mi < 0)
            {
                return mi;
            }
            //変更ボーンの座標
            boneList[mi].Position = boneList[index].Position;
            //ミラーボーンを対象位置に設置
            boneList[mi].Position.X = -(boneList[mi].Position.X);
            // The mirror bone takes the source position with X negated, e.g. (1.5, 10, 0) becomes
            // (-1.5, 10, 0); the source bone itself is not changed.
            return mi;
        }
        /// <summary>
        /// Bone1本ごとのミラーボーン番号を返す(なければ-1)
        /// </summary>
        public static int[] GetMirrorBoneIndex(List<PmxBone> boneList, float range)
        {
            // One entry per bone, in bone order; a bone that has neither a name match nor a near
            // match keeps -1.
            int[] indexArray = new int[boneList.Count];
            for (int i = 0; i < boneList.Count; ++i)
            {
                indexArray[i] = -1;
                //まずはミラー名でサーチ
                indexArray[i] = GetMirrorBoneFromName(boneList, i);
                //見つからなかった場合は距離でサーチ
                if (indexArray[i] < 0)
                {
                    //とりあえずX座標を反転させて検索
                    Vector3 ipos = boneList[i].Position;
                    // Fallback when no name matches: look for the bone nearest to the point
                    // reflected in X, skipping the bone itself, and only within range. The mapping
                    // need not be symmetric; bone a can map to b while b maps elsewhere.
                    ipos.X = -ipos.X;
                    indexArray[i] = GetNearBone(boneList, ipos, i, range);
                }
            }
            return indexArray;
        }
        /// <summary>
        /// 名前からミラーボーンを検索する
        /// </summary>
        public static int GetMirrorBoneFromName(List<PmxBone> boneList, int index)
        {
            int mi = -1;
            //ボーン名でサーチ
            string mname = CreateMirrorName(boneList[index].Name, false);
            int cnt = boneList.Count;
            for (int i = 0; i < cnt; i++)
            {
                // Linear scan that stops at the first exact match, so among duplicate names the
                // lowest index wins; -1 if none matches.
                if (boneList[i].Name == mname)
                {
                    mi = i;
                    break;
                }
            }
            return mi;
        }
        /// <summary>
        /// 指定座標から最も近いボーンを返す
        /// </summary>
        public static int GetNearBone(List<PmxBone> boneList, Vector3 pos, int exIndex)
        {
            // Distances are compared squared, which avoids square roots without changing the
            // order. Pass -1 as exIndex to consider every bone. Because of the strict <, the lower
            // index wins a tie. An empty list gives -1.
            int count = boneList.Count;
            float nearLen = float.MaxValue;
            int ni = -1;
            for (int i = 0; i < count; ++i)
            {
                if (i == exIndex)
                {
                    continue;
                }
                float len = Vector3.DistanceSquared(boneList[i].Position, pos);
                if (len < nearLen)
                {
                    ni = i;
                    nearLen = len;
                }
            }
            return ni;
        }
        /// <summary>
        /// 指定座標から最大範囲内で最も近いボーンを返す
        /// </summary>
        public static int GetNearBone(List<PmxBone> boneList, Vector3 pos, int exIndex, float maxRange)
        {
            int ni = -1;
            float nearLen = Single.MaxValue;
            // Squared range against squared distances with a strict <, so a bone at exactly
            // maxRange is rejected and a maxRange of 0 always gives -1.
            float maxRangeSq = maxRange * maxRange;
            for (int i = 0; i < boneList.Count; ++i)
            {
                if (i == exIndex)
                {
                    continue;
                }
                float len = Vector3.DistanceSquared(boneList[i].Position, pos);
                if (len < maxRangeSq && len < nearLen)
                {
                    ni = i;
                    nearLen = len;
                }
            }
            return ni;
        }
        /// <summary>
        /// 指定座標から最も近いボーンのインデックスを返す(指定座標位置との距離が最近傍であるインデックスを返す)
        /// </summary>
        public static int GetNearBone(List<PmxBone> boneList, Vector3 pos, int[] bx)
        {
            // Only bones listed in bx are candidates, and entries for which CP.InRange is false
            // are skipped.
            float nearLen = Single.MaxValue;
            int nearBone = -1;
            for (int i = 0; i < bx.Length; ++i)
            {
                if (CP.InRange(boneList, bx[i]))
                {
                    float len = Vector3.DistanceSquared(boneList[bx[i]].Position, pos);
                    if (len < nearLen)
                    {
                        // The result is the position i inside bx, not the bone number bx[i],
                        // unlike the other GetNearBone overloads; -1 when no valid entry exists.
                        nearBone = i;
                        nearLen = len;
                    }
                }
            }
            return nearBone;
        }
        public static int GetNearBoneAxis(BoneAxis[] arr, Vector3 pos)
        {
            float nearLen = Single.MaxValue;
            int nearBone = -1;
            for (int i = 0; i < arr.Length; ++i)
            {
                float dist = 0.0f;

                // Axis entries use the distance to the From-To segment, and the others the
                // distance to From alone. The squared test t * t < DistanceSq treats t as a length
                // along Dir. If Dir is the unit axis and DistanceSq its squared length, take From
                // (0,0,0), To (0,10,0), and pos (3,5,0): t = 5, so the perpendicular distance² is
                // 9. For pos (3,12,0), t = 12 fails the test, so the nearer endpoint is used:
                // min(153, 13) = 13.
                if (arr[i].IsAxis)
                {
                    float t;
                    Vector3 cross = CMath.GetLineCrossPoint(ref pos, ref arr[i].From, ref arr[i].Dir, out t);
                    if (0f <= t && t * t < arr[i].DistanceSq)
                    {
                        dist = Vector3.DistanceSquared(cross, pos);
                    }
                    else
                    {
                        float a = Vector3.DistanceSquared(arr[i].From, pos);
                        float b = Vector3.DistanceSquared(arr[i].To, pos);
                        dist = a < b ? a : b;
                    }
                }
                else
                {
                    dist = Vector3.DistanceSquared(arr[i].From, pos);
                }
                if (dist < nearLen)
                {
                    // This overload returns the BoneAxis.Bone value, not the array position; -1
                    // only when arr is empty.
                    nearBone = arr[i].Bone;
                    nearLen = dist;
                }
            }
            return nearBone;
        }
        /// <summary>
        /// Face単位で最も近いボーンを返す(頂点に同じ結果を与える)<br/>
        /// 戻り値の配列は vx と同じ順序
        /// </summary>
        /// <param name="weight">傾斜補正の強さ(大きい方が強くなる)</param>
        public static int[] GetNearBoneAtFace(Pmx pmx, int[] vx, int[] bx, float weight = 5.0f)
        {
            // One vote counter per requested vertex, keyed by vertex index. A duplicate in vx
            // makes Dictionary.Add throw.
            var dict = new Dictionary<int, NearAtFaceVertexData>(vx.Length);
            //各頂点が属しているFaceを配列の指定の位置から並べた配列
            for (int i = 0; i < vx.Length; ++i)
            {
                dict.Add(vx[i], new NearAtFaceVertexData(vx[i]));
            }
            // tri holds positions into FaceList, three per triangle, so each step of 3 below reads
            // one face and its vertex indices through FaceList.
            var tri = GetTriFaceIndex_VertexFragment(pmx, vx);
            float weightSq = weight * weight;
            for (int i = 0; i < tri.Length; i += 3)
            {
                //１つのFaceの３頂点を取得
                int iV1 = pmx.FaceList[tri[i]];
                int iV2 = pmx.FaceList[tri[i + 1]];
                int iV3 = pmx.FaceList[tri[i + 2]];

                //面の座標
                PmxVertex v1 = pmx.VertexList[iV1];
                PmxVertex v2 = pmx.VertexList[iV2];
                PmxVertex v3 = pmx.VertexList[iV3];
                Vector3 faceOrigin = CMath.GetFaceOrigin(ref v1.Position, ref v2.Position, ref v3.Position);
                Vector3 faceNormal = CMath.GetFaceNormal(ref v1.Position, ref v2.Position, ref v3.Position);

                float nearLen = Single.MaxValue;
                int nearBone = -1;

                for (int bi = 0; bi < bx.Length; ++bi)
                {
                    if (CP.InRange(pmx.BoneList, bx[bi]))
                    {
                        Vector3 bonePos = pmx.BoneList[bx[bi]].Position;
                        // Bones on the front side of the face (positive dot with the normal) have
                        // their squared distance multiplied by weight², which favors bones behind
                        // the surface. With weight 5 the factor is 25: a front bone at distance 1
                        // scores 25 and loses to a back bone at distance 4, which scores 16.
                        float len = Vector3.DistanceSquared(bonePos, faceOrigin);
                        Vector3 diff = bonePos - faceOrigin;
                        diff.Normalize();
                        if (Vector3.Dot(diff, faceNormal) > 0)
                        {
                            len *= weightSq;
                        }

                        if (len < nearLen)
                        {
                            // The stored value is the position bi inside bx, so the results of
                            // this method are positions in bx, not bone numbers. It stays -1 if no
                            // bx entry passes CP.InRange.
                            nearBone = bi;
                            nearLen = len;
                        }
                    }
                }

                //各値をセットする
                if (dict.ContainsKey(iV1))
                {
                    // Each face gives one vote to each of its three vertices that are in vx. Faces
                    // also touch vertices outside vx, and those are ignored. The vote can be -1
                    // when no bone qualified.
                    dict[iV1].IncrementBone(nearBone);
                }
                if (dict.ContainsKey(iV2))
                {
                    dict[iV2].IncrementBone(nearBone);
                }
                if (dict.ContainsKey(iV3))
                {
                    dict[iV3].IncrementBone(nearBone);
                }
            }

            //頂点単位の結果オブジェクト
            int[] result = new int[vx.Length];
            for (int i = 0; i < result.Length; ++i)
            {
                if (dict.ContainsKey(vx[i]))
                {
                    // A vertex gets the bone that won most votes across its faces, as decided by
                    // GetMaxCountBone. The result has the same order as vx, so neighboring
                    // vertices that share faces tend to get the same bone.
                    result[i] = dict[vx[i]].GetMaxCountBone();
                }
                else
                {
                    result[i] = -1;
                }
            }
            return result;
        }
        /// <summary>
        /// Face単位で最も近いボーンを返す(頂点に同じ結果を与える)<br/>
        /// 戻り値の配列は vx と同じ順序
        /// </summary>
        /// <param name="weight">傾斜補正の強さ(大きい方が強くなる)</param>
        public static int[] GetNearBoneAxisAtFace(Pmx pmx, int[] vx, BoneAxis[] arr, float weight = 5.0f)
        {
            // Same vote structure as GetNearBoneAtFace, but the candidates are bone axes and the
            // stored vote is BoneAxis.Bone rather than a position in an array.
            var dict = new Dictionary<int, NearAtFaceVertexData>(vx.Length);
            //各頂点が属しているFaceを配列の指定の位置から並べた配列
            for (int i = 0; i < vx.Length; ++i)
            {
                dict.Add(vx[i], new NearAtFaceVertexData(vx[i]));
            }
            var tri = GetTriFaceIndex_VertexFragment(pmx, vx);
            float weightSq = weight * weight;
            for (int i = 0; i < tri.Length; i += 3)
            {
                //１つのFaceの３頂点を取得
                int iV1 = pmx.FaceList[tri[i]];
                int iV2 = pmx.FaceList[tri[i + 1]];
                int iV3 = pmx.FaceList[tri[i + 2]];

                //面の座標
                PmxVertex v1 = pmx.VertexList[iV1];
                PmxVertex v2 = pmx.VertexList[iV2];
                PmxVertex v3 = pmx.VertexList[iV3];
                Vector3 faceOrigin = CMath.GetFaceOrigin(ref v1.Position, ref v2.Position, ref v3.Position);
                Vector3 faceNorm = CMath.GetFaceNormal(ref v1.Position, ref v2.Position, ref v3.Position);

                float nearLen = Single.MaxValue;
                int nearBone = -1;

                for (int i1 = 0; i1 < arr.Length; i1++)
                {
                    BoneAxis ba = arr[i1];
                    float dist = 0.0f;
                    var diff = Vector3.Zero;
                    if (ba.IsAxis)
                    {
                        float t;
                        // Same segment distance rule as GetNearBoneAxis, measured from the face
                        // center instead of a given point.
                        Vector3 cross = CMath.GetLineCrossPoint(ref faceOrigin, ref ba.From, ref ba.Dir, out t);
                        if (0f <= t && t * t < ba.DistanceSq)
                        {
                            dist = Vector3.DistanceSquared(faceOrigin, cross);
                        }
                        else
                        {
                            float a = Vector3.DistanceSquared(ba.From, faceOrigin);
                            float b = Vector3.DistanceSquared(ba.To, faceOrigin);
                            dist = a < b ? a : b;
                        }
                        // The side test always uses the direction toward the projected point
                        // cross, even when dist came from an endpoint.
                        diff = cross - faceOrigin;
                        diff.Normalize();
                    }
                    else
                    {
                        dist = Vector3.DistanceSquared(ba.From, faceOrigin);
                        // For a point entry the direction is toward From, matching the distance
                        // just taken.
                        diff = ba.From - faceOrigin;
                        diff.Normalize();
                    }

                    // Axes lying in front of the face are penalized by weight², just as bones are
                    // in GetNearBoneAtFace.
                    if (Vector3.Dot(diff, faceNorm) > 0)
                    {
                        dist *= weightSq;
                    }
                    if (dist < nearLen)
                    {
                        nearBone = ba.Bone;
                        nearLen = dist;
                    }
                }
                
                //各値をセットする
                if (dict.ContainsKey(iV1))
                {
                    // Votes are counted only for vertices in vx, one per face the vertex belongs
                    // to.
                    dict[iV1].IncrementBone(nearBone);
                }
                if (dict.ContainsKey(iV2))
                {
                    dict[iV2].IncrementBone(nearBone);
                }
                if (dict.ContainsKey(iV3))
                {
                    dict[iV3].IncrementBone(nearBone);
                }
            }

            //頂点単位の結果オブジェクト
            int[] result = new int[vx.Length];
            for (int i = 0; i < result.Length; ++i)
            {
                if (dict.ContainsKey(vx[i]))
                {
                    // The result is in vx order and holds bone numbers taken from BoneAxis.Bone.
                    result[i] = dict[vx[i]].GetMaxCountBone();
                }
                else
                {
                    result[i] = -1;
                }
            }
            return result;
        }

        #endregion

        #region 名称操作
        /// <summary>
        /// ミラー名を作成する
        /// </summary>
        /// <param name="name"></param>
        /// <param name="addNonLR">末尾が左右以外のとき改め名する</param>
        public static string CreateMirrorName(string name, bool addNonLR = true)
        {
            // A null or empty name gives "".
            string newName = "";
            if (!string.IsNullOrEmpty(name))
            {
                char[] cha = name.ToCharArray();
                // Only one character is swapped, and the first character is checked before the
                // last: "左腕" becomes "右腕", "腕左" becomes "腕右", and "左腕右" becomes "右腕右".
                if (cha[0] == '左')
                {
                    cha[0] = '右';
                }
                else if (cha[0] == '右')
                {
                    cha[0] = '左';
                }
                else if (cha[cha.Length - 1] == '左')
                {
                    cha[cha.Length - 1] = '右';
                }
                else if (cha[cha.Length - 1] == '右')
                {
                    cha[cha.Length - 1] = '左';
                }
                else
                {
                    // A name with 左 or 右 at neither end becomes "M-" + name when addNonLR is true,
                    // e.g. "センター" becomes "M-センター"; otherwise the name is returned unchanged.
                    if (addNonLR)
                    {
                        return "M-" + name;
                    }
                    else
                    {
                        return name;
                    }
                }
                newName = new string(cha);
            }
            return newName;
        }
        /// <summary>
        /// ボーンリストに不正な参照情報が含まれているかチェックする
        /// </summary>
        public static bool CheckIllegalBoneReffer(List<PmxBone> boneList)
        {
            // Each bone's parent chain is walked to see whether it leads back to the bone itself,
            // which includes a bone that is its own parent. A walk stops at a parent outside
            // 0..cnt-1. It also stops after more than cnt steps, which ends walks that fall into a
            // cycle not containing the starting bone. Example: 0→1→2→1: the walk from 0 never
            // returns to 0 and stops at the step limit, but the walk from 1 returns to 1, so the
            // result is true.
            int cnt = boneList.Count;
            for (int bi = 0; bi < cnt; ++bi)
            {
                var bone = boneList[bi];
                int pbi = bone.Parent;
                int loopCount = 0;
                while (true)
                {
                    if (pbi == bi)
                    {
                        return true;
                    }
                    else if (pbi < 0 || cnt <= pbi || loopCount > cnt)
                    {
                        break;
                    }
                    bone = boneList[pbi];
                    pbi = bone.Parent;
                    loopCount++;
                }
            }
            return false;
        }

        /// <summary>
        /// ボーンリストから不正な参照情報が含まれているボーンのインデックスリストを返す
        /// </summary>
        public static List<int> GetIllegalBoneReffer(List<PmxBone> boneList)
        {
            // Returns bones whose parent chain leads back to themselves. Because a walk stops as
            // soon as it reaches a bone already flagged, each cycle is reported once, by its
            // lowest index. For 1→2→3→1, bone 1 is flagged. The walk from 2 reaches 3 and then 1,
            // which is already flagged, and the walk from 3 reaches 1 directly, so neither is
            // added and the result is [1]. Self-parented bones are always reported.
            int cnt = boneList.Count;
            var resultList = new List<int>(cnt);
            var addedDict = new Dictionary<int, int>(cnt);
            int loopCount = 0;
            for (int bi = 0; bi < cnt; ++bi)
            {
                var bone = boneList[bi];
                loopCount = 0;
                do
                {
                    int pbi = bone.Parent;
                    // A walk that reaches an already flagged bone stops, so bones that lead into a
                    // reported cycle are not flagged themselves.
                    if (addedDict.ContainsKey(pbi) || addedDict.ContainsKey(bi))
                    {
                        break;
                    }
                    else if (pbi == bi)
                    {
                        if (addedDict.ContainsKey(bi))
                        {
                            break;
                        }
                        resultList.Add(bi);
                        addedDict.Add(bi, 0);
                        break;
                    }
                    else if (pbi < 0 || cnt <= pbi)
                    {
                        break;
                    }
                    bone = boneList[pbi];
                    loopCount++;
                } while (loopCount <= cnt);
            }
            return resultList;
        }
        /// <summary>
        /// Maps each non-empty NXName to the first index that has it; later duplicates are ignored.
        /// </summary>
        public static Dictionary<string, int> CreateNXNameTable<T>(List<T> list) where T : INXName
        {
            int count = list.Count;
            var result = new Dictionary<string, int>(count);
            for (int i = 0; i < list.Count; ++i)
            {
                var item = list[i];
                string name = item.NXName;
                if (name != "" && !result.ContainsKey(name))
                {
                    result.Add(name, i);
                }
            }
            return result;
        }
        /// <summary>
        /// 新規ボーンの名前を作成して返す(アルゴリズムを決め打ち)
        /// </summary>
        /// <remarks>
        /// 現在名称："新規ボーン" + ボーンメッシュの通し番号(一番低い番号から空いている番号を探す)
        /// </remarks>
        /// <param name="boneList">バリデート対象のボーンリスト</param>
        /// <returns>バリデートされたボーン名</returns>
        public static string GetNewBoneName(List<PmxBone> boneList)
        {
            // The dictionary is used only as a set of existing names; its values are never read.
            int cnt = boneList.Count;
            var nameDict = new Dictionary<string, int>(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                string name = boneList[i].Name;
                if (name != "" && !nameDict.ContainsKey(name))
                {
                    nameDict.Add(name, i);
                }
            }
            int iNum = 1;
            string src = "";
            while (true)
            {
                // Numbers are tried upward from 1, so the lowest free number is used: with 新規ボーン1
                // and 新規ボーン3 present, the result is 新規ボーン2.
                src = "新規ボーン" + iNum.ToString();
                if (!nameDict.ContainsKey(src))
                {
                    break;
                }
                iNum++;
            }

            return src;
        }

        /// <summary>
        /// 新規材質の名前を作成して返す(アルゴリズムを決め打ち)
        /// </summary>
        /// <remarks>
        /// 現在名称："新規材質" + 材質の通し番号(一番低い番号から空いている番号を探す)
        /// </remarks>
        /// <param name="materialList">バリデート対象の材質リスト</param>
        /// <returns>バリデートされた材質名</returns>
        public static string GetNewMaterialName(List<PmxMaterial> materialList)
        {
            int cnt = materialList.Count;
            var nameDict = new Dictionary<string, int>(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                string name = materialList[i].Name;
                if (name != "" && !nameDict.ContainsKey(name))
                {
                    nameDict.Add(name, i);
                }
            }
            int iNum = 1;
            string src = "";
            while (true)
            {
                // Same lowest-free-number search over material names: with no materials the result
                // is 新規材質1.
                src = "新規材質" + iNum.ToString();
                if (!nameDict.ContainsKey(src))
                {
                    break;
                }
                iNum++;
            }

            return src;
        }
        /// <summary>
        /// 新規モーフの名前を作成して返す(アルゴリズムを決め打ち)
        /// </summary>
        /// <remarks>
        /// 現在名称："新規モーフ" + モーフの通し番号(一番低い番号から空いている番号を探す)
        /// </remarks>
        /// <param name="morphList">バリデート対象のモーフリスト</param>
        /// <returns>バリデートされたモーフ名</returns>
        public static string GetNewMorphName(List<PmxMorph> morphList)
        {
            int cnt = morphList.Count;
            var nameDict = new Dictionary<string, int>(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                string name = morphList[i].Name;
                if (name != "" && !nameDict.ContainsKey(name))
                {
                    nameDict.Add(name, i);
                }
            }
            int iNum = 1;
            string src = "";
            while (true)
            {
                // Same lowest-free-number search over morph names.
                src = "新規モーフ" + iNum.ToString();
                if (!nameDict.ContainsKey(src))
                {
                    break;
                }
                iNum++;
            }

            return src;
        }
        /// <summary>
        /// 新規剛体の名前を作成して返す(アルゴリズムを決め打ち)
        /// </summary>
        /// <remarks>
        /// 現在名称："新規剛体" + 剛体の通し番号(一番低い番号から空いている番号を探す)
        /// </remarks>
        /// <param name="bodyList">バリデート対象の剛体リスト</param>
        /// <returns>バリデートされた剛体名</returns>
        public static string GetNewBodyName(List<PmxBody> bodyList)
        {
            int cnt = bodyList.Count;
            var nameDict = new Dictionary<string, int>(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                string name = bodyList[i].Name;
                if (name != "" && !nameDict.ContainsKey(name))
                {
                    nameDict.Add(name, i);
                }
            }
            int iNum = 1;
            string src = "";
            while (true)
            {
                // Same lowest-free-number search over body names.
                src = "新規剛体" + iNum.ToString();
                if (!nameDict.ContainsKey(src))
                {
                    break;
                }
                iNum++;
            }

            return src;
        }
        /// <summary>
        /// 新規Jointの名前を作成して返す(アルゴリズムを決め打ち)
        /// </summary>
        /// <remarks>
        /// 現在名称："新規Joint" + Jointの通し番号(一番低い番号から空いている番号を探す)
        /// </remarks>
        /// <param name="jointList">バリデート対象のJointリスト</param>
        /// <returns>バリデートされたJoint名</returns>
        public static string GetNewJointName(List<PmxJoint> jointList)
        {
            int cnt = jointList.Count;
            var nameDict = new Dictionary<string, int>(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                string name = jointList[i].Name;
                if (name != "" && !nameDict.ContainsKey(name))
                {
                    nameDict.Add(name, i);
                }
            }
            int iNum = 1;
            string src = "";
            while (true)
            {
                // Same lowest-free-number search over joint names.
                src = "新規Joint" + iNum.ToString();
                if (!nameDict.ContainsKey(src))
                {
                    break;
                }
                iNum++;
            }

            return src;
        }
        /// <summary>
        /// 新規SoftBodyの名前を作成して返す(アルゴリズムを決め打ち)
        /// </summary>
        /// <remarks>
        /// 現在名称："新規SoftBody" + SoftBodyの通し番号(一番低い番号から空いている番号を探す)
        /// </remarks>
        /// <param name="sbodyList">バリデート対象のSoftBodyリスト</param>
        /// <returns>バリデートされたSoftBody名</returns>
        public static string GetNewSoftBodyName(List<PmxSoftBody> sbodyList)
        {
            int cnt = sbodyList.Count;
            var nameDict = new Dictionary<string, int>(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                string name = sbodyList[i].Name;
                if (name != "" && !nameDict.ContainsKey(name))
                {
                    nameDict.Add(name, i);
                }
            }
            int iNum = 1;
            string src = "";
            while (true)
            {
                // Same lowest-free-number search over soft body names.
                src = "新規SoftBody" + iNum.ToString();
                if (!nameDict.ContainsKey(src))
                {
                    break;
                }
                iNum++;
            }

            return src;
        }
        /// <summary>
        /// 新規Anchorの名前を作成して返す(アルゴリズムを決め打ち)
        /// </summary>
        /// <remarks>
        /// 現在名称："新規アンカー" + Anchorの通し番号(一番低い番号から空いている番号を探す)
        /// </remarks>
        /// <param name="acList">バリデート対象のアンカーリスト</param>
        /// <param name="baseName">ベースとなる名前を指定する(nullの場合は"新規アンカー"をベースとして扱われる)</param>
        /// <returns>バリデートされたAnchor名</returns>
        public static string GetNewAnchorName(List<Anchor> acList, string baseName = null, bool tailNumCut = true)
        {
            int cnt = acList.Count;
            var nameDict = new Dictionary<string, int>(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                string name = acList[i].Name;
                if (name != "" && !nameDict.ContainsKey(name))
                {
                    nameDict.Add(name, i);
                }
            }
            // Without a base name the default prefix is used. Otherwise trailing digits are cut
            // when tailNumCut is true: "Anchor12" becomes "Anchor", then numbering starts at 1,
            // giving "Anchor1" unless it is taken. An all-digit base such as "123" is cut to "",
            // so the result is "1".
            if (baseName == null)
            {
                baseName = "新規アンカー";
            }
            else if (tailNumCut)
            {
                baseName = baseName.TrimEnd(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', });
            }
            int iNum = 1;
            string src = "";
            while (true)
            {
                src = baseName + iNum.ToString();
                if (!nameDict.ContainsKey(src))
                {
                    break;
                }
                iNum++;
            }

            return src;
        }
        /// <summary>
        /// 新規Anchorの名前を作成して返す(アルゴリズムを決め打ち)
        /// </summary>
        /// <remarks>
        /// 現在名称：[ボーン名] + "A" + Anchorの通し番号(一番低い番号から空いている番号を探す)
        /// </remarks>
        /// <param name="acList">バリデート対象のアンカーリスト</param>
        /// <param name="boneName">ベースとなるボーン名を指定する</param>
        /// <returns>バリデートされたAnchor名</returns>
        public static string GetNewAnchorNameFromBone(List<Anchor> acList, string boneName)
        {
            int cnt = acList.Count;
            var nameDict = new Dictionary<string, int>(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                string name = acList[i].Name;
                if (name != "" && !nameDict.ContainsKey(name))
                {
                    nameDict.Add(name, i);
                }
            }
            // The bone name plus "A" is the prefix, so bone "腕" gives "腕A1", or "腕A2" if "腕A1" is
            // taken. A null bone name gives the prefix "A".
            string baseName = boneName + "A";
            int iNum = 1;
            string src = "";
            while (true)
            {
                src = baseName + iNum.ToString();
                if (!nameDict.ContainsKey(src))
                {
                    break;
                }
                iNum++;
            }

            return src;
        }
        #endregion

        #region ユーティリティ
        /// <summary>
        /// 指定したモデルを結合する
        /// </summary>
        /// <param name="src">元モデル</param>
        /// <param name="join">結合モデル</param>
        /// <remarks>
        /// src でVertexIndexの型が指定リミットをオーバーしても何も通知されない
        /// </remarks>
        public static PmxS JoinPmxModel(PmxS src, PmxS join)
        {
            // Every append goes into pmx, which is built from src; src and join are read from.
            PmxS pmx = new PmxS(src, false);

            // These counts are taken before anything is appended, so each equals the size of the
            // src list and serves as the offset added to every index coming from join.
            int vcnt = pmx.VertexList.Count;
            int bcnt = pmx.BoneList.Count;
            int mcnt = pmx.MaterialList.Count;
            int morcnt = pmx.MorphList.Count;
            int bocnt = pmx.BodyList.Count;

            //Vertex
            int count = join.VertexList.Count;
            // Capacity is raised once so the loop's Add calls need not grow the list again.
            pmx.VertexList.Capacity = pmx.VertexList.Count + count;
            for (int i = 0; i < count; ++i)
            {
                PmxVertex v = new PmxVertex(join.VertexList[i]);
                for (int wi = 0; wi < v.Weight.Length; ++wi)
                {
                    // Negative bone indices mean no bone and are kept as they are; the others are
                    // shifted past the src bones.
                    if (v.Weight[wi].Bone >= 0)
                    {
                        v.Weight[wi].Bone += bcnt;
                    }
                }
                pmx.VertexList.Add(v);
            }
            //Face
            count = join.FaceList.Count;
            pmx.FaceList.Capacity = pmx.FaceList.Count + count;
            for (int i = 0; i < count; ++i)
            {
                // Face entries are vertex indices, so they are shifted by the src vertex count:
                // with 100 src vertices, a join face (0, 1, 2) becomes (100, 101, 102).
                pmx.FaceList.Add(join.FaceList[i] + vcnt);
            }

            //Material
            count = join.MaterialList.Count;
            pmx.MaterialList.Capacity = pmx.MaterialList.Count + count;
            for (int i = 0; i < count; ++i)
            {
                pmx.MaterialList.Add(new PmxMaterial(join.MaterialList[i], false));
            }

            //Bone
            count = join.BoneList.Count;
            pmx.BoneList.Capacity = pmx.BoneList.Count + count;
            for (int i = 0; i < count; ++i)
            {
                // Every bone reference (parent, tail bone, AddParent, IK target, and IK links) is
                // shifted by the src bone count. Values below zero are kept. This block expects
                // b.IK to be non-null, since it is used without a check.
                PmxBone b = new PmxBone(join.BoneList[i], false);
                if (b.Parent >= 0)
                {
                    b.Parent += bcnt;
                }
                if (b.To_Bone >= 0)
                {
                    b.To_Bone += bcnt;
                }
                if (b.AddParent >= 0)
                {
                    b.AddParent += bcnt;
                }
                if (b.IK.Target >= 0)
                {
                    b.IK.Target += bcnt;
                }
                for (int ii = 0; ii < b.IK.LinkList.Count; ++ii)
                {
                    if (b.IK.LinkList[ii].Bone >= 0)
                    {
                        b.IK.LinkList[ii].Bone += bcnt;
                    }
                }
                pmx.BoneList.Add(b);
            }

            //Morph
            count = join.MorphList.Count;
            pmx.MorphList.Capacity = pmx.MorphList.Count + count;
            if (count > 0)
            {
                //結合対象を一旦クローン
                var jlist = join.MorphList.CloneList();
                for (int i = 0; i < jlist.Count; ++i)
                {
                    for (int ii = 0; ii < jlist[i].OffsetList.Count; ++ii)
                    {
                        // Entries with BaseIndex below zero are left alone.
                        if(jlist[i].OffsetList[ii].BaseIndex >= 0)
                        {
                            // Each morph kind indexes a different list and gets that list's
                            // offset. Group and Comp point at morphs, and vertex and every UV kind
                            // point at vertices. Bone points at bones, Impulse at bodies, and
                            // Material at materials. Example: with 20 src morphs, a group entry
                            // that points at morph 3 becomes 23.
                            switch (jlist[i].Kind)
                            {
                                case PmxMorph.OffsetKind.Group:
                                case PmxMorph.OffsetKind.Comp:
                                    {
                                        (jlist[i].OffsetList[ii] as PmxGroupMorph).Index += morcnt;
                                    }
                                    break;
                                case PmxMorph.OffsetKind.Vertex:
                                    {
                                        (jlist[i].OffsetList[ii] as PmxVertexMorph).Index += vcnt;
                                    }
                                    break;
                                case PmxMorph.OffsetKind.Bone:
                                    {
                                        (jlist[i].OffsetList[ii] as PmxBoneMorph).Index += bcnt;
                                    }
                                    break;
                                case PmxMorph.OffsetKind.UV:
                                case PmxMorph.OffsetKind.AddUV1:
                                case PmxMorph.OffsetKind.AddUV2:
                                case PmxMorph.OffsetKind.AddUV3:
                                case PmxMorph.OffsetKind.AddUV4:
                                    {
                                        (jlist[i].OffsetList[ii] as PmxUVMorph).Index += vcnt;
                                    }
                                    break;
                                case PmxMorph.OffsetKind.Impulse:
                                    {
                                        (jlist[i].OffsetList[ii] as PmxImpulseMorph).Index += bocnt;
                                    }
                                    break;
                                case PmxMorph.OffsetKind.Material:
                                    {
                                        (jlist[i].OffsetList[ii] as PmxMaterialMorph).Index += mcnt;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                pmx.MorphList.AddRange(jlist);
            }

            //Node
            var dict = new Dictionary<string, int>(count);
            for (int i = 0; i < pmx.NodeList.Count; ++i)
            {
                string item = pmx.NodeList[i].Name;
                if (!dict.ContainsKey(item))
                {
                    dict.Add(item, i);
                }
            }
            for (int i = 0; i < join.NodeList.Count; ++i)
            {
                PmxNode item = join.NodeList[i];
                for (int j = 0; j < item.ElementList.Count; ++j)
                {
                    var e = item.ElementList[j];
                    // Only bone and morph elements are shifted; elements of other types keep their
                    // index.
                    if (e.Index >= 0)
                    {
                        if (e.ElementType == PmxNode.ElementType.Bone)
                        {
                            e.Index += bcnt;
                        }
                        else if (e.ElementType == PmxNode.ElementType.Morph)
                        {
                            e.Index += morcnt;
                        }
                    }
                }
                // A same-named node gets the join elements appended after its own, and otherwise
                // the join node is added as a new node.
                if (dict.ContainsKey(item.Name))
                {
                    int p = dict[item.Name];
                    for (int j = 0; j < item.ElementList.Count; ++j)
                    {
                        pmx.NodeList[p].ElementList.Add(item.ElementList[j]);
                    }
                }
                else
                {
                    pmx.NodeList.Add(item);
                }
            }

            //Body
            count = join.BodyList.Count;
            pmx.BodyList.Capacity = pmx.BodyList.Count + count;
            for (int i = 0; i < count; ++i)
            {
                PmxBody b = new PmxBody(join.BodyList[i], false);
                // A body's bone reference is shifted past the src bones; a negative value stays as
                // it is.
                if (b.Bone >= 0)
                {
                    b.Bone += bcnt;
                }
                pmx.BodyList.Add(b);
            }
            //Joint
            count = join.JointList.Count;
            pmx.JointList.Capacity = pmx.JointList.Count + count;
            for (int i = 0; i < count; ++i)
            {
                PmxJoint j = new PmxJoint(join.JointList[i], false);
                // Joints refer to bodies, so both ends are shifted by the src body count.
                if (j.BodyA >= 0)
                {
                    j.BodyA += bocnt;
                }
                if (j.BodyB >= 0)
                {
                    j.BodyB += bocnt;
                }
                pmx.JointList.Add(j);
            }

            //SoftBody
            count = join.SoftBodyList.Count;
            pmx.SoftBodyList.Capacity = pmx.SoftBodyList.Count + count;
            for (int i = 0; i < count; ++i)
            {
                PmxSoftBody b = new PmxSoftBody(join.SoftBodyList[i], false);
                // A soft body points at a material, at bodies and vertices through anchors, and at
                // vertices through pins. Each reference is shifted by the src count of its list,
                // and negatives stay as they are.
                if (b.Material >= 0)
                {
                    b.Material += mcnt;
                }
                foreach (var anchor in b.BodyAnchorList)
                {
                    if (anchor.Body >= 0)
                    {
                        anchor.Body += bocnt;
                    }
                    if (anchor.Vertex >= 0)
                    {
                        anchor.Vertex += vcnt;
                    }
                }
                foreach (var pin in b.VertexPinList)
                {
                    if (pin.Vertex >= 0)
                    {
                        pin.Vertex += vcnt;
                    }
                }
                pmx.SoftBodyList.Add(b);
            }
            return pmx;
        }
        #endregion
    }
}
