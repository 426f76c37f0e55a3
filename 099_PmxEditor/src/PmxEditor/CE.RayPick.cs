/*
 * Adds model-editing helpers for a PMX model: it builds rigid bodies and joints for selected
 * bones, picks triangles by casting a ray from a screen point, and projects positions to the
 * screen. It also pairs left/right bodies and joints for mirror copies, and edits vertices and
 * faces by merging, removing, splitting shared vertices, resetting normals and setting decal UVs.
 * Screen picking runs from GetScreenToWorldMatrix through GetScreenZRay into the GetRayCrossFace
 * overloads, which return the FaceList index of a triangle's first corner. The device-free
 * projection overloads share static state that BeginProjected must set first. Vertex edits on PmxS
 * make their changes between UpdateRef/CreateMaterialFace and NormalizeFromRef/ClearMaterialFace.
 */
using System;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using PmxLib;
using PEPlugin.SDX;
using System.Drawing.Imaging;

namespace PmxEditor
{
    /// <summary>コード拡張</summary>
    static partial class CE
    {
        /// <summary>
        /// Adds bodies for the bones through AddBaseBody, then one joint per listed bone, and links
        /// each joint to the new bodies of its bone and that bone's parent. The new bodies are
        /// taken to be the entries from the old BodyList count to the end.
        /// </summary>
        public static void AddBaseBodyWithJoint(Pmx pmx, int[] boneIndex, PmxBody.ModeType mode, float r, bool uvFlag)
        {
            int oldCount = pmx.BodyList.Count;
            AddBaseBody(pmx, boneIndex, mode, r, uvFlag);
            int addCount = pmx.BodyList.Count - oldCount;
            // Nothing was added, so no joints are created either.
            if (addCount <= 0)
                return;

            // Maps each bone to the first new body that references it, so later bodies on the same
            // bone are not used for linking. Bodies whose Bone is out of range are skipped.
            Dictionary<int, int> newBoneDic = new Dictionary<int, int>(addCount);
            for (int i = oldCount; i < pmx.BodyList.Count; i++)
            {
                int boneIx = pmx.BodyList[i].Bone;
                if (pmx.BoneList.InRange(boneIx) == false)
                    continue;
                if (newBoneDic.ContainsKey(boneIx) == false)
                    newBoneDic.Add(boneIx, i);
            }

            Dictionary<int, int> newJointBoneDic
                = new Dictionary<int, int>(boneIndex.Length);
            // A joint is created for every valid listed bone, even one that got no new body; such
            // joints get no BodyA/BodyB assignment here.
            for (int i = 0; i < boneIndex.Length; i++)
            {
                int boneIx = boneIndex[i];
                PmxBone bone = pmx.BoneList.SafeGet(boneIx);
                if (bone == null)
                    continue;
                // With uvFlag set, bones without the Visible flag get no joint.
                if (uvFlag == true && bone.GetFlag(PmxBone.BoneFlags.Visible) == false)
                    continue;

                PmxJoint joint = new PmxJoint();
                joint.Name = bone.Name;
                joint.Position = bone.Position;
                // The limits are symmetric on all three axes: high is (a,a,a) and low is its
                // negation.
                float angle = Q.DegToRad(10f);
                joint.Limit_AngleHigh = new Vector3(angle, angle, angle);
                joint.Limit_AngleLow = -joint.Limit_AngleHigh;

                // A bone listed twice adds two joints, but only the first joint's index is kept
                // for linking.
                if (newJointBoneDic.ContainsKey(boneIx) == false)
                    newJointBoneDic.Add(boneIx, pmx.JointList.Count);
                pmx.JointList.Add(joint);
            }

            // BodyA is the parent's body and BodyB the bone's own body. The link needs both the
            // bone and its parent to have new bodies and the bone to have a joint. Example: bone 4
            // got body 10, and bone 5 (parent 4) got body 11, so bone 5's joint gets BodyA=10 and
            // BodyB=11.
            foreach (int bix in newBoneDic.Keys)
            {
                PmxBone bone = pmx.BoneList.SafeGet(bix);
                if (bone == null)
                    continue;
                if (pmx.BoneList.InRange(bone.Parent) == false)
                    continue;
                if (newBoneDic.ContainsKey(bone.Parent) == false)
                    continue;
                if (newJointBoneDic.ContainsKey(bix) == false)
                    continue;
                PmxJoint joint = pmx.JointList[newJointBoneDic[bix]];
                joint.BodyA = newBoneDic[bone.Parent];
                joint.BodyB = newBoneDic[bix];
            }
        }

        /// <summary>
        /// 指定したボーンリストを、親子の分離で分割する。
        /// </summary>
        public static List<int>[] SeparateSeriesBone(Pmx pmx, int[] boneIndex)
        {
            // Sorting a copy leaves the caller's array alone and processes lower indices first, so
            // a parent with a smaller index than its child is recorded before the child.
            List<int> ix = new List<int>(boneIndex);
            ix.Sort();
            // Maps each selected bone to its series number, not to its parent.
            Dictionary<int, int> childParent = new Dictionary<int, int>();
            int seriesCount = 0;
            for (int i = 0; i < ix.Count; i++)
            {
                int boneIx = ix[i];
                // Skips indices that appear more than once in the input.
                if (childParent.ContainsKey(boneIx))
                    continue;
                if (pmx.BoneList.InRange(boneIx) == false)
                    continue;
                PmxBone bone = pmx.BoneList[boneIx];
                // A bone whose parent index is out of range, such as a root, is placed in no
                // series.
                if (pmx.BoneList.InRange(bone.Parent) == false)
                    continue;
                // A bone joins its parent's series only when the parent was also selected and
                // recorded earlier; otherwise it starts a new series. Example: 5's parent is 4,
                // and 4's parent 3 is unselected; selection {4,5} puts 4 in series 0 and 5 joins
                // series 0.
                if (childParent.ContainsKey(bone.Parent))
                    childParent.Add(boneIx, childParent[bone.Parent]);
                else
                    childParent.Add(boneIx, seriesCount++);
            }
            // One list per series. The order inside a list follows the enumeration of childParent,
            // not a sort.
            List<int>[] bs = new List<int>[seriesCount];
            for (int i = 0; i < seriesCount; i++)
                bs[i] = new List<int>();
            foreach(int key in childParent.Keys)
                bs[childParent[key]].Add(key);
            return bs;
        }

        #region レイピック(メッシュ関連)

        /// <summary>
        /// 指定した座標へのレイを飛ばし、最初に当たった面Indexを取得する。
        /// 当たった面なしの場合はマイナスが返る。
        /// ※ビルボード関係なし。リストにある面全て対象
        /// </summary>
        /// <param name="pmx">モデル</param>
        /// <param name="org">レイ開始点</param>
        /// <param name="dir">レイ進行方向ベクトル</param>
        public static int GetRayCrossFace(Pmx pmx, Vector3 org, Vector3 dir)
        {
            // Same search with the distance discarded.
            float d;
            return GetRayCrossFace(pmx, org, dir, out d);
        }

        /// <summary>
        /// 指定した座標へのレイを飛ばし、最初に当たった面Indexを取得する。
        /// 当たった面なしの場合はマイナスが返る。
        /// ※ビルボード関係なし。リストにある面全て対象
        /// </summary>
        /// <param name="pmx">モデル</param>
        /// <param name="org">レイ開始点</param>
        /// <param name="dir">レイ進行方向ベクトル</param>
        /// <param name="dist">面までの距離</param>
        public static int GetRayCrossFace(Pmx pmx, Vector3 org, Vector3 dir, out float dist)
        {
            // min stays float.MaxValue when nothing is hit, and that value is what dist receives.
            float min = float.MaxValue;
            int ret = -1;
            // Walks the whole FaceList three entries at a time, each triple being one triangle, so
            // its length is expected to be a multiple of three.
            for (int i = 0; i < pmx.FaceList.Count; i += 3)
            {
                Vector3 v0 = pmx.VertexList[pmx.FaceList[i]].Position;
                Vector3 v1 = pmx.VertexList[pmx.FaceList[i + 1]].Position;
                Vector3 v2 = pmx.VertexList[pmx.FaceList[i + 2]].Position;
                Vector3 rc = CMath.GetTriangleIntersect(ref org, ref dir, ref v0, ref v1, ref v2);
                // A negative X from GetTriangleIntersect marks no hit; otherwise X is the ray
                // parameter and is compared as the distance.
                if (rc.X < 0f)
                    continue;//hitなし
                // Only a strictly nearer hit replaces the best one, so on equal distance the
                // earlier triangle wins.
                if (rc.X >= min)
                    continue;
                min = rc.X;
                // The result is the FaceList position of the triangle's first corner, not the
                // triangle number; the fourth triangle yields 9.
                ret = i;
            }
            dist = min;
            return ret;
        }

        /// <summary>
        /// 指定した座標へのレイを飛ばし、最初に当たった面Indexを取得する。
        /// 当たった面なしの場合はマイナスが返る。
        /// </summary>
        /// <param name="pmx">モデル</param>
        /// <param name="org">レイ開始点</param>
        /// <param name="dir">レイ進行方向ベクトル</param>
        /// <param name="faces">判定する面のリスト。nullの場合、全ての面を対象とする</param>
        /// <param name="front">表面のみをヒット判定対象とする場合はtrue</param>
        /// <returns>当たった面のインデックス</returns>
        public static int GetRayCrossFace(Pmx pmx, Vector3 org, Vector3 dir, int[] faces, bool front)
        {
            float min = float.MaxValue;
            int ret = -1;
            // A null list becomes 0..Count-1, so every FaceList entry is tested.
            if (faces == null)
            {
                faces = new int[pmx.FaceList.Count];
                for (int i = 0; i < pmx.FaceList.Count; i++)
                    faces[i] = i;
            }
            // faces holds FaceList positions read in triples; each triple must name one triangle's
            // three corners in order.
            for (int i = 0; i < faces.Length; i += 3)
            {
                Vector3 v0 = pmx.VertexList[pmx.FaceList[faces[i]]].Position;
                Vector3 v1 = pmx.VertexList[pmx.FaceList[faces[i + 1]]].Position;
                Vector3 v2 = pmx.VertexList[pmx.FaceList[faces[i + 2]]].Position;
                Vector3 rc = CMath.GetTriangleIntersect(ref org, ref dir, ref v0, ref v1, ref v2);
                if (rc.X < 0f)
                    continue;//hitなし
                if (rc.X >= min)
                    continue;
                // The facing test sits after the distance test but before min is updated, so a
                // nearer back-facing triangle never hides a farther front-facing one.
                if (front == true)
                {
                    Vector3 nor = CMath.GetFaceNormal(ref v0, ref v1, ref v2);
                    // A non-negative dot means the normal points along the ray or the ray grazes
                    // the plane; both cases are skipped.
                    if (Vector3.Dot(nor, dir) >= 0f)
                        continue;
                }
                min = rc.X;
                // Returns the value from faces, which is the FaceList position, not the loop
                // counter.
                ret = faces[i];
            }
            return ret;
        }

        /// <summary>
        /// 指定した座標へのレイを飛ばし、最初に当たった面Indexを取得する。
        /// 当たった面なしの場合はマイナスが返る。
        /// </summary>
        /// <param name="pmx">モデル</param>
        /// <param name="org">レイ開始点</param>
        /// <param name="dir">レイ進行方向ベクトル</param>
        /// <param name="faces">判定する面のリスト。nullの場合、全ての面を対象とする</param>
        /// <param name="front">表面のみをヒット判定対象とする場合はtrue</param>
        /// <param name="pos">当たった場所の座標</param>
        /// <returns>当たった面のインデックス</returns>
        public static int GetRayCrossFacePoint(Pmx pmx, Vector3 org, Vector3 dir, int[] faces, bool front, out Vector3 pos, Vector3[] vp = null)
        {
            float min = float.MaxValue;
            int ret = -1;
            pos = Vector3.Zero;
            if (faces == null)
            {
                faces = new int[pmx.FaceList.Count];
                for (int i = 0; i < pmx.FaceList.Count; i++)
                    faces[i] = i;
            }
            for (int i = 0; i < faces.Length; i += 3)
            {
                int v0ix = pmx.FaceList[faces[i]];
                int v1ix = pmx.FaceList[faces[i + 1]];
                int v2ix = pmx.FaceList[faces[i + 2]];
                // When vp is given, it replaces VertexList positions and is indexed by vertex
                // index, so it must cover every vertex index the faces reference.
                Vector3 v0 = vp == null ? pmx.VertexList[v0ix].Position : vp[v0ix];
                Vector3 v1 = vp == null ? pmx.VertexList[v1ix].Position : vp[v1ix];
                Vector3 v2 = vp == null ? pmx.VertexList[v2ix].Position : vp[v2ix];
                Vector3 rc = CMath.GetTriangleIntersect(ref org, ref dir, ref v0, ref v1, ref v2);
                if (rc.X < 0f)
                    continue;//hitなし
                if (rc.X >= min)
                    continue;
                if (front == true)
                {
                    Vector3 nor = CMath.GetFaceNormal(ref v0, ref v1, ref v2);
                    if (Vector3.Dot(nor, dir) >= 0f)
                        continue;
                }
                min = rc.X;
                ret = faces[i];
                // The hit point is org + dir * t in the same space as the vertices; pos stays zero
                // when nothing is hit.
                pos = org + dir * min;
            }
            return ret;
        }

        /// <summary>
        /// スクリーン座標->ワールド座標への変換行列を返す
        /// </summary>
        public static Matrix GetScreenToWorldMatrix(Device d)
        {
            Matrix view = d.GetTransform(TransformState.View);
            Matrix proj = d.GetTransform(TransformState.Projection);
            // Row-vector order of world, view, projection, then viewport, so the inverse maps
            // screen x, y and depth z back to model space before the world transform.
            Matrix wvp = d.GetTransform(TransformState.World) * view * proj;
            Matrix vm = CMath.CreateViewportMatrix(d.Viewport.Width, d.Viewport.Height);
            return Matrix.Invert(wvp * vm);
        }

        /// <summary>
        /// スクリーン座標をZ=0面/Z=1面に射影したワールド座標でのベクトルへ変換する。
        /// </summary>
        /// <param name="d">Device</param>
        /// <param name="pos">スクリーン座標</param>
        public static Vector3 ScreenToWorld(Device d, System.Drawing.Point pos)
        {
            Matrix m = GetScreenToWorldMatrix(d);
            // Depth 0 is the near plane, so the result is the point under the pixel on the near
            // plane.
            return Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, 0), m);
        }

        /// <summary>
        /// スクリーン座標をZ=0面/Z=1面に射影したワールド座標でのベクトルへ変換する。
        /// </summary>
        /// <param name="d">Device</param>
        /// <param name="pos">スクリーン座標</param>
        public static void GetScreenZRay(Device d, System.Drawing.Point pos, out Vector3 org, out Vector3 dir)
        {
            Matrix m = GetScreenToWorldMatrix(d);
            org = Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, 0), m);
            // Points from the near-plane point to the far-plane point (depth 1) under the same
            // pixel. It is normalized so the hit values from GetRayCrossFace are lengths.
            dir = Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, 1), m) - org;
            dir.Normalize();
        }

        /// <summary>
        /// 画面座標からZ=0面へのレイとZ=1面へのレイを算出します。
        /// </summary>
        /// <param name="d">Device</param>
        /// <param name="pos">画面座標</param>
        /// <param name="from">Z=0面へのレイ</param>
        /// <param name="to">Z=1面へのレイ</param>
        public static void GetScreenZRayPosition(Device d, System.Drawing.Point pos, out Vector3 from, out Vector3 to)
        {
            Matrix m = GetScreenToWorldMatrix(d);
            from = Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, 0), m);
            // These endpoints are left unnormalized, so they can serve as a segment for
            // GetOnImagScreenPoint.
            to = Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, 1), m);
        }

        #endregion

        /// <summary>
        /// 面の削除(削除後はマテリアル閉めが必要)
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="faces"></param>
        public static void RemoveFaces(Pmx pmx, int[] faces)
        {
            // After the range loop, ixCount holds the entry count of the last material, which
            // bounds that material since it has no next start.
            int ixCount = 0;
            int matCount = pmx.MaterialList.Count;
            int[] start = new int[matCount];

            // rmList gathers the FaceList positions to delete, and rmChk keeps them unique.
            List<int> rmList = new List<int>(faces.Length);
            Dictionary<int, int> rmChk = new Dictionary<int, int>(faces.Length);
            for (int i = 0; i < faces.Length; i++)
            {
                int ix = faces[i];
                if (rmChk.ContainsKey(ix))
                    continue;

                // Any given position expands to its whole triangle: 7 gives six=6, so 6, 7 and 8
                // are all removed.
                int six = (ix / 3) * 3;
                if (rmChk.ContainsKey(six) == false)
                {
                    rmList.Add(six);
                    rmChk.Add(six, 0);
                }
                if (rmChk.ContainsKey(six + 1) == false)
                {
                    rmList.Add(six + 1);
                    rmChk.Add(six + 1, 0);
                }
                if (rmChk.ContainsKey(six + 2) == false)
                {
                    rmList.Add(six + 2);
                    rmChk.Add(six + 2, 0);
                }
            }
            // Descending order means removing the highest position first, which keeps every
            // pending lower position valid.
            rmList.Sort(delegate(int x, int y) { return y - x; });

            for (int i = 0; i < rmList.Count; i++)
            {
                #region マテリアル範囲調査

                // Ranges are recomputed for each removal, because decrementing one material's
                // FaceCount shifts the start of every later material.
                ixCount = 0;
                for (int j = 0; j < matCount; j++)
                {
                    int s;
                    GetFaceRange_Material(pmx.MaterialList, j, out s, out ixCount);
                    start[j] = s;
                }
                #endregion

                int ix = rmList[i];
                int findMat = -1;

                // Position ix belongs to material j when start[j] <= ix < start[j+1]; the last
                // material is checked below with its own count.
                for (int j = 0; j < start.Length - 1; j++)
                {
                    if (start[j] <= ix && ix < start[j + 1])
                    {
                        findMat = j;
                        break;
                    }
                }
                int lastIx = start.Length - 1;
                if (start[lastIx] <= ix && ix < start[lastIx] + ixCount)
                    findMat = lastIx;


                // A position outside every material range stays in FaceList.
                if (findMat >= 0)
                {
                    // FaceCount is decremented once per removed entry, so it is treated as a count
                    // of index entries, three per triangle.
                    pmx.MaterialList[findMat].FaceCount--;
                    pmx.FaceList.RemoveAt(ix);
                }
            }
        }

        /// <summary>
        /// Sets the UVs of the given vertices by projecting them to the screen and mapping their
        /// screen bounding box linearly. The left/top edge maps to st and the right/bottom edge
        /// maps to ed.
        /// </summary>
        public static void DecalUVMapping(Pmx pmx, int[] vertexIndices, Matrix wvp, Viewport vp, Vector2 st, Vector2 ed)
        {
            int count = vertexIndices.Length;
            Vector3[] p = new Vector3[count];
            float minX = float.MaxValue, maxX = float.MinValue,
                minY = float.MaxValue, maxY = float.MinValue;
            for (int i = 0; i < count; i++)
            {
                int ix = vertexIndices[i];
                p[i] = Vector3.Project(pmx.VertexList[ix].Position, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp);
                minX = Math.Min(minX, p[i].X);
                maxX = Math.Max(maxX, p[i].X);
                minY = Math.Min(minY, p[i].Y);
                maxY = Math.Max(maxY, p[i].Y);
            }
            // True only when vertexIndices is empty.
            if (minX == float.MaxValue || maxX == float.MinValue || minY == float.MaxValue || maxY == float.MinValue)
                return;
            float xd = 1f / (maxX - minX);
            float yd = 1f / (maxY - minY);
            for (int i = 0; i < count; i++)
            {
                float x = p[i].X;
                float px = x - minX;
                // Linear blend between st.X and ed.X. Example: minX=100, maxX=300, st.X=0, ed.X=1
                // and x=150 give (150*0 + 50*1)/200 = 0.25.
                float u = ((maxX - x) * st.X + px * ed.X) * xd;
                float y = p[i].Y;
                float py = y - minY;
                // Screen Y grows downward, so the topmost vertex receives st.Y.
                float v =((maxY - y) * st.Y + py * ed.Y) * yd;

                int ix = vertexIndices[i];
                pmx.VertexList[ix].UV.X = u;
                pmx.VertexList[ix].UV.Y = v;
            }
        }

        #region 射影

        /// <summary>
        /// Combines the device's current world, view and projection transforms and delegates to the
        /// ref overload.
        /// </summary>
        public static Vector3[] GetProjectedPosition(Vector3[] pos, Device d)
        {
            Matrix view = d.GetTransform(TransformState.View);
            Matrix proj = d.GetTransform(TransformState.Projection);
            Matrix wvp = d.GetTransform(TransformState.World) * view * proj;
            Viewport vp = d.Viewport;
            return GetProjectedPosition(pos, ref wvp, ref vp);
        }

        /// <summary>
        /// Each output keeps its input index. X and Y are in viewport pixels, and Z is depth mapped
        /// into MinZ..MaxZ.
        /// </summary>
        public static Vector3[] GetProjectedPosition(Vector3[] pos, ref Matrix wvp, ref Viewport vp)
        {
            Vector3[] rp = new Vector3[pos.Length];
            for (int i = 0; i < pos.Length; i++)
                Vector3.Project(ref pos[i], vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, ref wvp, out rp[i]);
            return rp;
        }

        /// <summary>
        /// Cached matrix and viewport are shared by the overloads that take no device or matrix;
        /// only BeginProjected sets them.
        /// </summary>
        public static Matrix DeviceProjectedMatrix { get; private set; }
        public static Viewport DeviceViewport { get; private set; }

        /// <summary>
        /// Call this after the camera or viewport changes and before the cached overloads;
        /// otherwise they project with stale or default values.
        /// </summary>
        public static void BeginProjected(Device d)
        {
            Matrix view = d.GetTransform(TransformState.View);
            Matrix proj = d.GetTransform(TransformState.Projection);
            DeviceProjectedMatrix = d.GetTransform(TransformState.World) * view * proj;
            DeviceViewport = d.Viewport;
        }

        public static Vector3[] GetProjectedPosition(Vector3[] pos)
        {
            Vector3[] rp = new Vector3[pos.Length];
            for (int i = 0; i < pos.Length; i++)
                rp[i] = Vector3.Project(pos[i],
                    DeviceViewport.X, DeviceViewport.Y, DeviceViewport.Width, DeviceViewport.Height,
                    DeviceViewport.MinZ, DeviceViewport.MaxZ, DeviceProjectedMatrix);
            return rp;
        }

        public static Vector3 GetProjectedPosition(Vector3 pos)
        {
            return Vector3.Project(pos,
                DeviceViewport.X, DeviceViewport.Y, DeviceViewport.Width, DeviceViewport.Height,
                DeviceViewport.MinZ, DeviceViewport.MaxZ, DeviceProjectedMatrix);
        }

        /// <summary>
        /// Multiplies in world, view, projection order before projecting a single point.
        /// </summary>
        public static Vector3 GetProjectedPosition(Vector3 pos, Matrix world, Matrix view, Matrix pj, Viewport vp)
        {
            Matrix wvp = world * view * pj;
            return Vector3.Project(pos, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp);
        }

        /// <summary>
        /// スクリーン座標(cx,cy)に最も近い座標のインデックスを返す。
        /// </summary>
        public static int GetMostNearIndex(Vector3[] pos, float cx, float cy, Func<int, bool> func = null)
        {
            // Returns -1 when pos is empty or func rejects every index.
            int ret = -1;
            float min = float.MaxValue;
            for (int i = 0; i < pos.Length; i++)
            {
                // func receives the index, not the position.
                if (func != null && func.Invoke(i) == false)
                    continue;
                // Only X and Y are compared, so depth has no effect on the choice.
                float vx = pos[i].X - cx;
                float vy = pos[i].Y - cy;
                // Squared distance keeps the same ordering without a square root. The strict
                // comparison lets the earlier index win ties.
                float dist = vx * vx + vy * vy;
                if (dist < min)
                {
                    min = dist;
                    ret = i;
                }
            }
            return ret;
        }


        #endregion

        #region ボディ反転コピー用

        /// <summary>
        /// Finds each body's partner by swapped name first. If that fails and range &gt; 0, it
        /// takes the nearest body to the X-mirrored position within range; -1 remains when neither
        /// finds one.
        /// </summary>
        public static int[] GetMirrorBodyIndex(List<PmxBody> bodyList, float range)
        {
            int[] rt = new int[bodyList.Count];
            for (int i = 0; i < bodyList.Count; i++)
            {
                rt[i] = -1;
                rt[i] = CE.GetMirrorBody(bodyList, i);
                if (rt[i] < 0 && range > 0)
                {
                    Vector3 pos = bodyList[i].Position;
                    // Mirrors across the X=0 plane: a body at (3,5,1) looks for a partner near
                    // (-3,5,1).
                    pos.X = -pos.X;
                    // The body's own index is excluded, so a body on the center line cannot match
                    // itself.
                    rt[i] = CE.GetNearBody(bodyList, pos, i, range);
                }
            }
            return rt;
        }

        public static int GetMirrorBody(List<PmxBody> bodyList, int index)
        {
            int ret = -1;
            PmxBody m = bodyList[index];
            string str = "";
            char[] name = m.Name.ToCharArray();
            if (name.Length == 0)
                return ret;
            // The first character takes priority over the last: "左腕" becomes "右腕". A name with 左
            // or 右 only at the end has its last character swapped, and a name with neither gives
            // -1.
            if (name[0] == '左')
                name[0] = '右';
            else if (name[0] == '右')
                name[0] = '左';
            else if (name[name.Length - 1] == '左')
                name[name.Length - 1] = '右';
            else if (name[name.Length - 1] == '右')
                name[name.Length - 1] = '左';
            else
                return ret;
            str = new string(name);
            int cnt = bodyList.Count;
            // Takes the first exact match in list order and returns -1 if the swapped name is
            // absent.
            for (int i = 0; i < cnt; i++)
            {
                if (bodyList[i].Name == str)
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// 指定した座標のボディのインデックスを検索します
        /// </summary>
        /// <param name="exIndex">除外するBodyIndex</param>
        /// <param name="maxRange">距離検索時の最大値</param>
        /// <returns>見つからない場合はマイナスを返す</returns>
        public static int GetNearBody(List<PmxBody> bodyList, Vector3 pos, int exIndex, float maxRange)
        {
            int ret = -1;
            float min = float.MaxValue;//最小値
            // The range is compared squared: maxRange 0.5 gives 0.25.
            float max2 = maxRange * maxRange;
            for (int i = 0; i < bodyList.Count; i++)
            {
                if (i == exIndex)
                    continue;
                PmxBody b = bodyList[i];
                Vector3 p = b.Position;
                float vx = p.X - pos.X;
                float vy = p.Y - pos.Y;
                float vz = p.Z - pos.Z;
                float len = vx * vx + vy * vy + vz * vz;
                // A body exactly maxRange away is excluded. On ties the earlier index is kept.
                if (len < max2 && len < min)
                {
                    ret = i;
                    min = len;
                }
            }
            return ret;
        }

        #endregion

        #region JOINT反転コピー用

        /// <summary>
        /// Joints are matched by mirrored position only; with range &lt;= 0 every entry stays -1.
        /// </summary>
        public static int[] GetMirrorJointIndex(List<PmxJoint> jointList, float range)
        {
            int[] rt = new int[jointList.Count];
            for (int i = 0; i < jointList.Count; i++)
            {
                rt[i] = -1;
                if (range > 0)
                {
                    Vector3 pos = jointList[i].Position;
                    pos.X = -pos.X;
                    rt[i] = CE.GetNearJoint(jointList, pos, i, range);
                }
            }
            return rt;
        }

        /// <summary>
        /// 指定した座標のジョイントのインデックスを検索します
        /// </summary>
        /// <param name="exIndex">除外するJointIndex</param>
        /// <param name="maxRange">距離検索時の最大値</param>
        /// <returns>見つからない場合はマイナスを返す</returns>
        public static int GetNearJoint(List<PmxJoint> jointList, Vector3 pos, int exIndex, float maxRange)
        {
            int ret = -1;
            float min = float.MaxValue;//最小値
            float max2 = maxRange * maxRange;
            for (int i = 0; i < jointList.Count; i++)
            {
                if (i == exIndex)
                    continue;
                PmxJoint b = jointList[i];
                Vector3 p = b.Position;
                float vx = p.X - pos.X;
                float vy = p.Y - pos.Y;
                float vz = p.Z - pos.Z;
                float len = vx * vx + vy * vy + vz * vz;
                // Same rule as GetNearBody: strictly inside the range, nearest wins, and the
                // earlier index wins ties.
                if (len < max2 && len < min)
                {
                    ret = i;
                    min = len;
                }
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// DXから画像を読み込み、Bitmapで返す
        /// </summary>
        public static Bitmap LoadBitmapFromDX(Device d, string path)
        {
            // Loads the file as a texture on the device, copies it to a Bitmap, then releases the
            // texture.
            Texture tex = Texture.FromFile(d, path);
            Bitmap bmp = LoadBitmapFromTexture(tex);
            if (tex != null)
                tex.Dispose();
            return bmp;
        }

        /// <summary>
        /// TextureからBitmapを出力
        /// </summary>
        public static Bitmap LoadBitmapFromTexture(Texture tex)
        {
            // Only the top mip level is converted.
            Surface sur = tex.GetSurfaceLevel(0);
            // The surface is encoded as BMP into a memory stream and decoded by GDI+.
            System.IO.Stream stream = Surface.ToStream(sur, ImageFileFormat.Bmp);
            Bitmap pic = (Bitmap)Image.FromStream(stream);
            // Redraws into a fresh Bitmap of the same size and pixel format, because an image from
            // Image.FromStream needs its stream kept open; the copy lets pic and stream be
            // disposed.
            Bitmap bitmap = new Bitmap(pic.Width, pic.Height, pic.PixelFormat);
            using (Graphics graph = Graphics.FromImage(bitmap))
                graph.DrawImage(pic, 0, 0, pic.Width, pic.Height);
            pic.Dispose();
            stream.Dispose();
            sur.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Merges the vertices in ix into ix[0], placed at their centroid. Faces are retargeted,
        /// the other vertices are removed, and the merged vertex's new index is returned; fewer
        /// than two indices return -1.
        /// </summary>
        public static int JoinVertex(PmxS pmx, int[] ix, bool avgNormal)
        {
            if (ix.Length <= 1)
                return -1;
            PmxVertex min = pmx.VertexList[ix[0]];
            // The centroid sums every position and divides by the count: (0,0,0), (2,0,0) and
            // (4,3,0) give (2,1,0).
            Vector3 pos = new Vector3(min.Position.X, min.Position.Y, min.Position.Z);   //重心を出すのに使用
            if (avgNormal)
                AverageNormals(pmx.VertexList, ix);

            // Keyed by vertex object and excludes ix[0], so faces already using the kept vertex
            // stay as they are. A repeated entry after the first would make Add throw.
            Dictionary<PmxVertex, int> chk = new Dictionary<PmxVertex, int>(ix.Length);//削除対象判別用

            for (int i = 1; i < ix.Length; i++)
            {
                chk.Add(pmx.VertexList[ix[i]], i);
                pos += pmx.VertexList[ix[i]].Position;
            }
            pos /= ix.Length;   //重心
            min.Position = pos;

            #region 面の更新・削除

            // UpdateRef runs before faces or vertices change, and NormalizeFromRef(true) runs
            // after removal. The face edits in between assign PmxVertex objects, not indices.
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            pmx.CreateMaterialFace();
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                for (int j = pmx.MaterialList[i].FaceList.Count - 1; j >= 0; j--)
                {
                    PmxFace face = pmx.MaterialList[i].FaceList[j];
                    // Counts the corners that pointed at vertices being merged away.
                    int fcnt = 0; //削除フラグ
                    if (chk.ContainsKey(face.V0) == true)
                    {
                        face.V0 = min;
                        fcnt++;
                    }
                    if (chk.ContainsKey(face.V1) == true)
                    {
                        face.V1 = min;
                        fcnt++;
                    }
                    if (chk.ContainsKey(face.V2) == true)
                    {
                        face.V2 = min;
                        fcnt++;
                    }
                    // Only a face whose three corners were all replaced is removed. The backward
                    // loop keeps RemoveAt from skipping entries.
                    if (fcnt == 3)
                        pmx.MaterialList[i].FaceList.RemoveAt(j);
                }
            }

            #endregion

            // Removes from the end of ix and skips ix[0]; earlier positions stay valid only when
            // ix is ascending.
            for (int i = ix.Length - 1; i >= 1; i--)
                pmx.VertexList.RemoveAt(ix[i]);
            pmx.NormalizeFromRef(true);
            pmx.ClearMaterialFace();
            // IndexOf finds the kept vertex after removals have shifted it.
            return pmx.VertexList.IndexOf(min);
        }

        /// <summary>
        /// Groups vertices lying within distance d of a seed and merges each group like JoinVertex.
        /// Returns the total number of vertices in all groups, seeds included, or 0 when none form.
        /// </summary>
        public static int JoinNearVertex(PmxS pmx, int[] ix, float d, bool avgNormal)
        {
            if (ix.Length <= 1)
                return 0;

            List<List<int>> nIx = new List<List<int>>(ix.Length);
            Dictionary<int, int> dic = new Dictionary<int, int>(ix.Length);

            //移動量以下に近い頂点を全てリストアップ
            float movelengthsq = d * d;
            // Greedy grouping in ix order: each unclaimed vertex seeds a group and claims the
            // unclaimed vertices closer than d to that seed itself. Example: X positions 0, 0.5
            // and 1.2 with d=1 group 0 with 0.5 (0.25 < 1) but not 1.2 (1.44), and 1.2 alone forms
            // no group, so 2 is returned.
            for (int i = 0; i < ix.Length; i++)
            {
                int ix1 = ix[i];
                if (dic.ContainsKey(ix1) == false)
                {
                    // The seed is marked before the inner scan, so it never lands in its own list,
                    // and a repeated index is skipped.
                    dic.Add(ix1, 0);
                    List<int> l = new List<int>(ix.Length);
                    Vector3 pos = pmx.VertexList[ix1].Position;
                    for (int j = 0; j < ix.Length; j++)
                    {
                        int ix2 = ix[j];
                        if (dic.ContainsKey(ix2) == false)
                        {
                            Vector3 vd = pmx.VertexList[ix2].Position;
                            vd -= pos;
                            if (vd.X * vd.X + vd.Y * vd.Y + vd.Z * vd.Z < movelengthsq)
                            {
                                l.Add(ix2);
                                dic.Add(ix2, 0);
                            }
                        }
                    }
                    if (l.Count > 0)
                    {
                        // The seed goes first so it becomes the kept vertex of the group.
                        l.Insert(0, ix1);
                        nIx.Add(l);
                    }
                }
            }

            if (nIx.Count <= 0)
                return 0;
            int c = 0;
            List<int> rm = new List<int>(ix.Length);
            // The per-material face lists are built once and shared by every group.
            pmx.CreateMaterialFace();
            for (int i = 0; i < nIx.Count; i++)
            {
                c += nIx[i].Count;
                ix = nIx[i].ToArray();

                PmxVertex min = pmx.VertexList[ix[0]];
                if (avgNormal)
                    AverageNormals(pmx.VertexList, ix);

                Vector3 pos = new Vector3(min.Position.X, min.Position.Y, min.Position.Z);   //重心を出すのに使用
                Dictionary<PmxVertex, int> chk = new Dictionary<PmxVertex, int>(ix.Length);//削除対象判別用
                for (int j = 1; j < ix.Length; j++)
                {
                    chk.Add(pmx.VertexList[ix[j]], j);
                    pos += pmx.VertexList[ix[j]].Position;
                }
                pos /= ix.Length;   //重心
                min.Position = pos;

                // Faces are only retargeted here; collapsed faces are removed after all groups are
                // done.
                for (int j = 0; j < pmx.MaterialList.Count; j++)
                {
                    for (int k = pmx.MaterialList[j].FaceList.Count - 1; k >= 0; k--)
                    {
                        PmxFace f = pmx.MaterialList[j].FaceList[k];
                        if (chk.ContainsKey(f.V0) == true)
                            f.V0 = min;
                        if (chk.ContainsKey(f.V1) == true)
                            f.V1 = min;
                        if (chk.ContainsKey(f.V2) == true)
                            f.V2 = min;
                    }
                }

                // Indices to delete are gathered from every group and removed together at the end.
                for (int j = ix.Length - 1; j >= 1; j--)
                    rm.Add(ix[j]);
            }

            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                for (int j = pmx.MaterialList[i].FaceList.Count - 1; j >= 0; j--)
                {
                    PmxFace f = pmx.MaterialList[i].FaceList[j];
                    // Removes faces whose three corners are now the same vertex; a face with only
                    // two equal corners stays.
                    if (f.V0 == f.V1 && f.V1 == f.V2)
                        pmx.MaterialList[i].FaceList.RemoveAt(j);
                }
            }

            // An ascending sort followed by removal from the end keeps the pending positions
            // valid.
            rm.Sort();
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            for (int i = rm.Count - 1; i >= 0; i--)
                pmx.VertexList.RemoveAt(rm[i]);
            pmx.NormalizeFromRef(true);
            pmx.ClearMaterialFace();
            return c;
        }

        /// <summary>
        /// 指定した頂点をまとめて削除(Index確認済み)
        /// </summary>
        public static void RemoveVertex(PmxS pmx, int[] ix)
        {
            // Vertices are removed in the order of the returned array, with the same reference
            // bracketing as JoinVertex.
            ix = CP.SortIndexForRemove(ix);
            pmx.CreateMaterialFace();
            pmx.UpdateRef(PmxObjectIndexManager.ObjectType.All);
            for (int i = 0; i < ix.Length; i++)
                pmx.VertexList.RemoveAt(ix[i]);
            pmx.NormalizeFromRef(true);
            pmx.ClearMaterialFace();
        }

        /// <summary>
        /// Gives selected face corners (FaceList positions) their own vertices where a vertex is
        /// also used elsewhere. Copies are appended to VertexList, and vertex and UV morph offsets
        /// are duplicated onto them. Fewer than three positions do nothing.
        /// </summary>
        public static void SeparateShareVertex(PmxS pmx, int[] faceIx, bool onlyOutline)
        {
            if (faceIx.Length < 3)
                return;

            // Add throws if faceIx repeats a position.
            Dictionary<int, int> selectDic = new Dictionary<int, int>(faceIx.Length);
            for (int i = 0; i < faceIx.Length; i++)
                selectDic.Add(faceIx[i], 0);
            // remDic collects every vertex referenced by an unselected FaceList entry.
            Dictionary<int, int> remDic
                = new Dictionary<int, int>(pmx.FaceList.Count);
            for (int i = 0; i < pmx.FaceList.Count; i++)
            {
                if (selectDic.ContainsKey(i) == true)
                    continue;
                int vix = pmx.FaceList[i];
                if (remDic.ContainsKey(vix) == false)
                    remDic.Add(vix, 0);
            }

            Dictionary<int, List<int>> dverDic
                = new Dictionary<int, List<int>>(faceIx.Length);
            for (int i = 0; i < faceIx.Length; i++)
            {
                int vix = pmx.FaceList[faceIx[i]];
                // Each selected entry that uses a shared vertex gets its own copy, except with
                // onlyOutline, where selected entries using the same vertex share one copy.
                // dverDic records every copy so that morphs can follow.
                if (remDic.ContainsKey(vix) == true)
                {
                    if (onlyOutline == true && dverDic.ContainsKey(vix) == true)
                    {
                        pmx.FaceList[faceIx[i]] = dverDic[vix][0];
                        continue;
                    }
                    // The copy takes the next index, equal to the old vertex count.
                    PmxVertex newVert = new PmxVertex(pmx.VertexList[vix]);
                    pmx.VertexList.Add(newVert);
                    int newVix = pmx.VertexList.Count - 1;
                    pmx.FaceList[faceIx[i]] = newVix;

                    if (dverDic.ContainsKey(vix) == true)
                    {
                        dverDic[vix].Add(newVix);
                    }
                    else
                    {
                        List<int> newVerList = new List<int>();
                        newVerList.Add(newVix);
                        dverDic.Add(vix, newVerList);
                    }
                }
                // Without onlyOutline, the first selected corner using a vertex keeps it and
                // registers it, so later selected corners using it are copied too. Example: vertex
                // 5 used by three selected corners only; false leaves one with 5 and gives two
                // copies, while true leaves all three on 5.
                if (onlyOutline == false && remDic.ContainsKey(vix) == false)
                    remDic.Add(vix, 0);
            }

            #region モーフの複製

            for (int i = 0; i < pmx.MorphList.Count; i++)
            {
                PmxMorph m = pmx.MorphList[i];
                if (m.IsVertex == true)
                {
                    // OffsetList grows during the loop. Appended offsets carry copy indices at or
                    // above the original vertex count, which are never keys of dverDic, so they
                    // are visited without being copied again.
                    for (int j = 0; j < m.OffsetList.Count; j++)
                    {
                        PmxVertexMorph mf = m.OffsetList[j] as PmxVertexMorph;
                        int vix = mf.Index;
                        if (dverDic.ContainsKey(vix) == true)
                        {
                            List<int> dverlist = dverDic[vix];
                            for (int k = 0; k < dverlist.Count; k++)
                            {
                                // Each vertex copy gets its own offset with the same values and
                                // the copy's index.
                                PmxVertexMorph newMorph = new PmxVertexMorph(mf);
                                newMorph.Index = dverlist[k];
                                m.OffsetList.Add(newMorph);
                            }
                        }
                    }
                }
                else if (m.IsUV == true)
                {
                    for (int j = 0; j < m.OffsetList.Count; j++)
                    {
                        PmxUVMorph mf = m.OffsetList[j] as PmxUVMorph;
                        int vix = mf.Index;
                        if (dverDic.ContainsKey(vix) == true)
                        {
                            List<int> dverlist = dverDic[vix];
                            for (int k = 0; k < dverlist.Count; k++)
                            {
                                PmxUVMorph newMorph = new PmxUVMorph(mf);
                                newMorph.Index = dverlist[k];
                                m.OffsetList.Add(newMorph);
                            }
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// 指定した面の頂点を、面に垂直な法線をセットする。
        /// 末尾の余りは無視。
        /// </summary>
        public static void SetVertexNormal_FaceNormal(Pmx pmx, int[] faceIx)
        {
            // Fewer than three positions do nothing.
            if (faceIx.Length < 3)
                return;

            // Each triple of positions is one triangle's corners.
            for (int i = 0; i < faceIx.Length; i += 3)
            {
                int v0ix = pmx.FaceList[faceIx[i]];
                int v1ix = pmx.FaceList[faceIx[i + 1]];
                int v2ix = pmx.FaceList[faceIx[i + 2]];

                PmxVertex v0 = pmx.VertexList[v0ix];
                PmxVertex v1 = pmx.VertexList[v1ix];
                PmxVertex v2 = pmx.VertexList[v2ix];

                Vector3 v0p = v0.Position;
                Vector3 v1p = v1.Position;
                Vector3 v2p = v2.Position;

                // The normal is the cross product of edges v0→v1 and v0→v2, so winding order sets
                // its direction. A vertex in several listed triangles keeps the normal of the last
                // one processed.
                Vector3 cross = Vector3.Cross(v1p - v0p, v2p - v0p);
                cross.Normalize();
                Vector3 nor = cross;
                v0.Normal = nor;
                v1.Normal = nor;
                v2.Normal = nor;
            }
        }

        #region 画面上キー移動

        /// <summary>
        /// from and to are segment endpoints, such as those from GetScreenZRayPosition; point
        /// receives the crossing with the plane, and false means the segment does not cross it.
        /// </summary>
        public static bool GetOnImagScreenPoint(Vector3 from, Vector3 to, Plane plane, out Vector3 point)
        {
            return Plane.Intersects(plane, from, to, out point);
        }

        #endregion
    }
}
