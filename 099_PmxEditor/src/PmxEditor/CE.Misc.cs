/*
 * Provides editing helpers for PMX model data and WinForms controls: left-right mirroring of rigid
 * bodies and joints, SDEF and QDEF deform setup for selected vertices, bone axis extraction,
 * axis-to-surface distance, soft body pin cleanup and mesh extraction, comma and CSV parsing, gzip
 * stream copying, and a nearest-point search. AddMirrorBody returns a map from each source body to
 * its mirror, and AddMirrorJoint uses that map to relink joint ends, so bodies are mirrored before
 * joints. SetSDEF groups vertices by their two weight bones and fits shared parameters for each
 * group. FindNearVertex sorts its point list along each axis once at construction and answers
 * box-limited nearest queries from those sorted lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using SlimDX;

using PmxLib;

namespace PmxEditor
{
    ///----------------------------------------------------------------------------------------------
    /// PmxEditorCommonLib
    static partial class CE
    {
        /// -------------------------------------------------------------------------------------
        /// 剛体のミラー
        public static Dictionary<PmxBody, PmxBody> AddMirrorBody(PmxS pmx, Dictionary<PmxBone, PmxBone> mbTable, params int[] bx)
        {
            // Clones each body at the given indices into its mirror across the X=0 plane and
            // appends the clones to the end of BodyList, so existing indices stay valid. Each
            // clone's RefBone is switched to the mirrored bone when mbTable maps it; otherwise it
            // keeps the source body's bone. The returned map goes from each source body to its
            // mirror. An empty index list returns an empty map and leaves the model unchanged, and
            // a repeated index makes Dictionary.Add throw on its second occurrence.
            Dictionary<PmxBody, PmxBody> table = new Dictionary<PmxBody, PmxBody>(bx.Length);
            if (bx.Length == 0) { return table; }

            for (int i = 0; i < bx.Length; i++)
            {
                PmxBody body = pmx.BodyList[bx[i]];
                PmxBody mbody = body.Clone();
                // 左右反転
                mbody.Position.X = -mbody.Position.X;
                // Mirroring across the YZ plane negates the X position and the Y and Z rotation
                // angles, while the X rotation keeps its sign; e.g. rotation (0.1, 0.3, -0.2)
                // becomes (0.1, -0.3, 0.2).
                mbody.Rotation.Y = -mbody.Rotation.Y;
                mbody.Rotation.Z = -mbody.Rotation.Z;
                mbody.Name = CreateMirrorName(mbody.Name, true);

                // ボーン参照はそのまま
                mbody.RefBone = body.RefBone;
                // ボーン参照置換
                if (mbTable != null && mbody.RefBone != null && mbTable.ContainsKey(mbody.RefBone))
                { mbody.RefBone = mbTable[mbody.RefBone]; }

                // 辞書に登録
                table.Add(body, mbody);
                // ミラー剛体を登録
                pmx.BodyList.Add(mbody);
            }
            return table;
        }
        /// <summary>
        /// Mirrors joints in the same way as bodies and appends them to JointList. When given the
        /// map from AddMirrorBody, each mirrored joint's body references are switched to the
        /// mirrored bodies, and references missing from the map stay on the source bodies. An empty
        /// index list returns without change.
        /// </summary>
        public static void AddMirrorJoint(Pmx pmx, Dictionary<PmxBody, PmxBody> mbTable, params int[] jx)
        {
            Dictionary<PmxJoint, PmxJoint> table = new Dictionary<PmxJoint, PmxJoint>(jx.Length);
            if (jx.Length == 0) { return; }

            for (int i = 0; i < jx.Length; i++)
            {
                PmxJoint joint = pmx.JointList[jx[i]];

                PmxJoint mjoint = joint.Clone();
                mjoint.Name = CreateMirrorName(mjoint.Name, true);
                // Position and rotation are mirrored as in AddMirrorBody: the X position and the Y
                // and Z rotation change sign.
                mjoint.Position.X = -mjoint.Position.X;
                mjoint.Rotation.Y = -mjoint.Rotation.Y;
                mjoint.Rotation.Z = -mjoint.Rotation.Z;

                // Negating a range reverses its order, so low and high trade places as they are
                // negated: a move range on X of [-2, 5] becomes [-5, 2]. The Y and Z move limits
                // and the X angle limit are left as they are.
                float x_l = mjoint.Limit_MoveLow.X;
                float x_h = mjoint.Limit_MoveHigh.X;
                mjoint.Limit_MoveLow.X = -x_h;
                mjoint.Limit_MoveHigh.X = -x_l;

                // Angle limits on Y and Z get the same swap-and-negate treatment, matching the
                // sign change of those rotation axes; e.g. a Y range of [-0.5, 1.2] becomes [-1.2,
                // 0.5].
                float y_l = mjoint.Limit_AngleLow.Y;
                float z_l = mjoint.Limit_AngleLow.Z;
                float y_h = mjoint.Limit_AngleHigh.Y;
                float z_h = mjoint.Limit_AngleHigh.Z;
                mjoint.Limit_AngleLow.Y = -y_h;
                mjoint.Limit_AngleLow.Z = -z_h;
                mjoint.Limit_AngleHigh.Y = -y_l;
                mjoint.Limit_AngleHigh.Z = -z_l;

                // ボディ参照はそのまま
                mjoint.RefBodyA = joint.RefBodyA;
                mjoint.RefBodyB = joint.RefBodyB;
                // 剛体参照置換
                if (mbTable != null)
                {
                    // Each end is substituted on its own, so a joint between a mirrored body and
                    // an unmirrored one links the mirror body to the same unmirrored body.
                    if (mjoint.RefBodyA != null && mbTable.ContainsKey(mjoint.RefBodyA)) { mjoint.RefBodyA = mbTable[mjoint.RefBodyA]; }
                    if (mjoint.RefBodyB != null && mbTable.ContainsKey(mjoint.RefBodyB)) { mjoint.RefBodyB = mbTable[mjoint.RefBodyB]; }
                }

                // ミラージョイントを登録
                pmx.JointList.Add(mjoint);
            }
        }

        /// -------------------------------------------------------------------------------------
        /// 文字列と数値列の入出力
        /** コンマで区切る */
        public static IEnumerable<int> SeparateTextToNum(string text)
        {
            // Walks one position past the end so the segment after the last comma is also emitted.
            // ix keeps the position of the previous comma, starting at -1, so each segment is the
            // text strictly between two separators. Because this is an iterator, a null text
            // throws only when enumeration starts.
            for (int pos = 0, ix = -1, c = text.Length; pos <= c; pos++)
            {
                if (pos < c && text[pos] != ',') { continue; }
                string val = text.SafeSubString(ix + 1, pos - ix - 1);
                ix = pos;
                // Blank segments from doubled or trailing commas are dropped, and segments that
                // fail int.TryParse are skipped without notice. TryParse's default style accepts
                // surrounding spaces, so "1, x,,3 " yields 1 and 3.
                if (val.Trim() == string.Empty) { continue; }
                int num;
                if (int.TryParse(val, out num))
                { yield return num; }
            }
        }
        /// 文字列と数値列の入出力
        /** コンマで区切る */
        public static string NumToSeparateText(IEnumerable<int> values)
        {
            // Produces the same text as the List overload, e.g. {1,2,3} gives "1,2,3" and an empty
            // sequence gives an empty string.
            return string.Join(",", values);
        }
        /// 文字列と数値列の入出力
        /** コンマで区切る */
        public static string NumToSeparateText(List<int> valLlist)
        {
            // Every value is followed by a comma, and the final comma is cut off by shortening the
            // builder; for an empty list nothing is trimmed, so the result is "".
            StringBuilder strb = new StringBuilder();
            for (int i = 0; i < valLlist.Count; i++)
            { strb.Append(valLlist[i].ToString() + ","); }
            if (strb.Length > 0) { strb.Length--; }
            return strb.ToString();
        }

        /// -------------------------------------------------------------------------------------
        // ベクトルからビュー平面上の軸を作る
        public static void CalcDirectionFrameAxis(Vector3 dir, out Vector3 w, out Vector3 h)
        {
            // Builds two vectors perpendicular to dir by crossing it with a world axis other than
            // the one it lies closest to, which keeps the cross product away from zero length. The
            // outputs are not normalized here; their length depends on dir's angle to the world
            // axis that is chosen.
            Vector3 nDir = dir; nDir.Normalize();
            Vector3 fw_Axi = Vector3.Zero;
            Vector3 fh_Axi = Vector3.Zero;
            float xd = Math.Abs(Vector3.Dot(Vector3.UnitX, nDir));
            float yd = Math.Abs(Vector3.Dot(Vector3.UnitY, nDir));
            float zd = Math.Abs(Vector3.Dot(Vector3.UnitZ, nDir));
            // For a direction mostly along X, e.g. (1,0,0): h = Z × X = (0,1,0) and w = X × h =
            // (0,0,1).
            if (xd > yd && xd > zd)
            {
                fh_Axi = Vector3.Cross(Vector3.UnitZ, nDir);
                fw_Axi = Vector3.Cross(nDir, fh_Axi);
            }
            else if (yd > xd && yd > zd)
            {
                // For a direction mostly along Y, e.g. (0,1,0): w = Y × Z = (1,0,0) and h = w × Y
                // = (0,0,1).
                fw_Axi = Vector3.Cross(nDir, Vector3.UnitZ);
                fh_Axi = Vector3.Cross(fw_Axi, nDir);
            }
            else
            {
                // Reached for Z-dominant directions and for ties between the largest components;
                // for (0,0,1): h = Z × X = (0,1,0) and w = h × Z = (1,0,0).
                fh_Axi = Vector3.Cross(nDir, Vector3.UnitX);
                fw_Axi = Vector3.Cross(fh_Axi, nDir);
            }
            w = fw_Axi;
            h = fh_Axi;
        }

        /// -------------------------------------------------------------------------------------
        // 選択頂点対を調べて、SDEF用情報を算出する
        public static void SetSDEF(Pmx pmx, int[] ix)
        {
            //ペア検索テーブル
            Dictionary<string, List<int>> table = new Dictionary<string, List<int>>(ix.Length);
            // Groups the selected vertices by their bone pair, then fits SDEF values from the line
            // through the two bones' positions. C0 is each vertex's foot on that line, and R0 and
            // R1 are the extreme projections of the whole group on it. Vertices that end up BDEF1
            // keep SDEF off and are left out of the grouping.
            for (int i = 0; i < ix.Length; i++)
            {
                PmxVertex v = pmx.VertexList[ix[i]];
                v.SDEF = false;
                v.NormalizeWeightOrder_BDEF2();
                v.UpdateDeformType();
                if (v.Deform != PmxVertex.DeformType.BDEF1)
                {
                    // ペア相手登録用情報生成
                    if (v.Weight[0].Bone > v.Weight[1].Bone)
                    { CP.Swap(ref v.Weight[0], ref v.Weight[1]); }
                    // The weights were swapped above so the lower bone index comes first, which
                    // makes bones 7 and 3 share the single key "3,7" whatever their order on the
                    // vertex.
                    v.SDEF = true;
                    // ペアを検索用文字列生成
                    string pair = v.Weight[0].Bone + "," + v.Weight[1].Bone;
                    // ペアを検索テーブルに登録
                    if (!table.ContainsKey(pair))
                    { table.Add(pair, new List<int>()); }
                    table[pair].Add(ix[i]);
                }
            }

            // ペア対象の頂点らしきオブジェクトを発見
            string[] strs = new string[table.Keys.Count];
            table.Keys.CopyTo(strs, 0);
            for (int i = 0; i < strs.Length; i++)
            {
                string pair = strs[i];
                string[] sepStr = pair.Split(',');
                int b0 = -1;
                int b1 = -1;
                // The bone indices are read back from the key text; only pairs whose two indices
                // are both non-negative are processed.
                int.TryParse(sepStr[0], out b0);
                // ペアの解析に成功している
                if (b0 >= 0)
                {
                    int.TryParse(sepStr[1], out b1);
                    if (b1 >= 0)
                    {
                        PmxBone p0 = pmx.BoneList[b0];
                        PmxBone p1 = pmx.BoneList[b1];
                        //p0,p1を結ぶベクトルに登録頂点を射影する
                        Vector3 p0org = p0.Position;
                        // p0dir is the unit direction from the first bone to the second, and each
                        // projection cd below is a signed distance along it, measured from the
                        // first bone.
                        Vector3 p0dir = p1.Position - p0org; p0dir.Normalize();
                        // 頂点射影用
                        float projMin = float.MaxValue;
                        float projMax = float.MinValue;
                        List<int> plist = table[pair];
                        for (int v = 0; v < plist.Count; v++)
                        {
                            PmxVertex vtx = pmx.VertexList[plist[v]];
                            Vector3 vv = vtx.Position;
                            vv -= p0org;
                            float cd = Vector3.Dot(p0dir, vv);
                            projMin = Math.Min(projMin, cd);
                            projMax = Math.Max(projMax, cd);
                            // C0 is set separately for each vertex to its closest point on the
                            // bone line, while R0 and R1 are shared by the whole group.
                            vtx.C0 = p0dir * cd + p0org;
                        }
                        //素直な解釈
                        float stdD = Vector3.Dot(p0dir, p0org);
                        // stdD is the projection of the first bone's position onto p0dir. The swap
                        // makes projMin hold whichever extreme lies nearer to stdD, so R0 comes
                        // from that extreme and R1 from the other.
                        if (Math.Abs(projMin - stdD) > Math.Abs(projMax - stdD))
                        {
                            CP.Swap(ref projMin, ref projMax);
                        }

                        //最遠点を登録
                        Vector3 p0p = p0dir * projMin + p0org;
                        Vector3 p1p = p0dir * projMax + p0org;
                        for (int v = 0; v < plist.Count; v++)
                        {
                            PmxVertex vtx = pmx.VertexList[plist[v]];
                            // Only vertices still flagged SDEF receive R0, R1 and CalcSDEF_RW,
                            // which is called after all three points are set; UpdateDeformType
                            // then runs for every vertex in the group.
                            if (vtx.SDEF)
                            {
                                vtx.R0 = p0p; vtx.R1 = p1p;
                                vtx.CalcSDEF_RW();
                            }
                            vtx.UpdateDeformType();
                        }
                    }
                }
            }
        }


        //!モードだけチェンジ
        public static void SetQDEF(Pmx pmx, int[] ix)
        {
            // Changes only the deform mode: vertices that are not BDEF1 become QDEF with the SDEF
            // flag cleared, while BDEF1 vertices keep the type that UpdateDeformType gave them.
            for (int i = 0; i < ix.Length; i++)
            {
                PmxVertex v = pmx.VertexList[ix[i]];
                v.NormalizeWeightOrder();
                v.UpdateDeformType();
                if (v.Deform != PmxVertex.DeformType.BDEF1)
                { v.Deform = PmxVertex.DeformType.QDEF; if (v.SDEF) { v.SDEF = false; } }
            }
        }

        /// -------------------------------------------------------------------------------------
        /// ボーン軸情報
        public class BoneAxis
        {
            /// <summary>
            /// Bone is the index passed to FromBone. From is the bone's position and To its end
            /// point. Dir is the unit direction between them and DistanceSq the squared length, and
            /// both mean something only when IsAxis is true.
            /// </summary>
            public int Bone;
            public Vector3 From;
            public Vector3 To;
            public Vector3 Dir;
            public float DistanceSq;
            public bool IsAxis;
            
            /// <summary>
            /// Returns null when SafeGet yields no bone for bx. With the ToBone flag the end point
            /// is the target bone's position, or zero when that index is out of range; otherwise it
            /// is the position plus To_Offset. A zero direction leaves IsAxis false and DistanceSq
            /// at 0.
            /// </summary>
            public static BoneAxis FromBone(List<PmxBone> boneList, int bx)
            {
                var bone = boneList.SafeGet(bx);
                if (bone == null) { return null; }
                var ba = new BoneAxis();
                ba.Bone = bx;
                ba.From = bone.Position;
                if (bone.GetFlag(PmxBone.BoneFlags.ToBone))
                {
                    if (boneList.InRange(bone.To_Bone))
                    {
                        ba.To = boneList[bone.To_Bone].Position;
                        ba.Dir = ba.To - ba.From;
                    }
                    else
                    {
                        ba.Dir = Vector3.Zero;
                        ba.To = Vector3.Zero;
                    }
                }
                else
                {
                    ba.Dir = bone.To_Offset;
                    ba.To = ba.From + ba.Dir;
                }
                // The check is made before normalizing, so an exactly zero direction is caught;
                // e.g. an offset of (0,2,0) gives Dir (0,1,0) and DistanceSq 4.
                if (ba.Dir == Vector3.Zero)
                {
                    ba.IsAxis = false;
                }
                else
                {
                    ba.IsAxis = true;
                    ba.Dir.Normalize();
                    ba.DistanceSq = Vector3.DistanceSquared(ba.From, ba.To);
                }
                return ba;
            }
            /// <summary>
            /// A null bx means every bone, in order. The result has one entry per requested index,
            /// with null where the index is out of range.
            /// </summary>
            public static BoneAxis[] FromPmx(Pmx pmx, int[] bx = null)
            {
                if (bx == null) { bx = Enumerable.Range(0, pmx.BoneList.Count).ToArray(); }

                var bax = new BoneAxis[bx.Length];
                for (int i = 0; i < bax.Length; i++)
                {
                    bax[i] = BoneAxis.FromBone(pmx.BoneList, bx[i]);
                }
                return bax;
            }
        }

        /// -------------------------------------------------------------------------------------
        // 軸から面までの最短距離を求める
        public static float CalcAxisToObjectDistance(Pmx pmx, Vector3 org, Vector3 dir)
        {
            // Returns the smallest distance from the axis segment to the centroids of all
            // triangles in the model. Only faces whose centroid projects between org and org +
            // dir, and whose normal does not face the axis, are counted. Returns 0 when no face
            // qualifies.
            Vector3 axi = dir; axi.Normalize();
            float maxL = dir.Length();

            List<float> lenList = new List<float>(pmx.VertexList.Count);
            // FaceList is read as flat triples of vertex indices, one triangle for each step of 3.
            for (int i = 0; i < pmx.FaceList.Count; i += 3)
            {
                Vector3 p0 = pmx.VertexList[pmx.FaceList[i]].Position;
                Vector3 p1 = pmx.VertexList[pmx.FaceList[i + 1]].Position;
                Vector3 p2 = pmx.VertexList[pmx.FaceList[i + 2]].Position;
                // 0.333f stands in for one third, so cp is close to the triangle's centroid.
                Vector3 cp = (p0 + p1 + p2) * 0.333f;
                float cd = Vector3.Dot(cp - org, axi);
                // Centroids that project behind org or past the segment's length are ignored; e.g.
                // with a dir of length 5, a centroid at cd 6 is skipped.
                if (cd < 0) { continue; }
                if (maxL < cd) { continue; }

                Vector3 rp = org + cd * axi;
                Vector3 rv = rp - cp;
                float rd = rv.Length();
                rv.Normalize();
                Vector3 nv = Vector3.Cross(p1 - p0, p2 - p0); nv.Normalize();
                // rv points from the centroid toward the axis. A dot product of 0.5 or more means
                // the face normal is within 60 degrees of that direction, and such faces are
                // dropped.
                if (Vector3.Dot(nv, rv) >= 0.5f) { continue; }
                lenList.Add(rd);
            }
            if (lenList.Count <= 0) { return 0; }
            // Sorting in ascending order puts the minimum at index 0.
            lenList.Sort();
            return lenList[0];
        }

        /// -------------------------------------------------------------------------------------
        // 参照されていないピン頂点を削除(面ソフトのみ対応)
        /** return 削除した数、-1は不正な引数
         */
        public static int RemoveNonRefferPinVertex(Pmx pmx, int sx)
        {
            // Returns -1 when the soft body index or its material index is out of range. Otherwise
            // it drops each pin whose vertex is not a key of the material's vertex table and
            // returns how many pins were dropped.
            var softBody = pmx.SoftBodyList.SafeGet(sx);
            if (softBody == null) { return -1; }
            if (!pmx.MaterialList.InRange(softBody.Material)) { return -1; }
            Dictionary<int, int> table = GetMaterialToVertexIndexTable(pmx, new int[]{softBody.Material});
            int count = 0;
            // Pins are sorted by vertex index, so the pins that remain end up in ascending vertex
            // order.
            softBody.VertexPinList.Sort((l, r) => { return l.Vertex - r.Vertex; });
            // Walking from the end means RemoveAt only shifts entries that have already been
            // visited.
            for (int i = softBody.VertexPinList.Count - 1; i >= 0 ; i-- )
            {
                var pin = softBody.VertexPinList[i];
                if (!table.ContainsKey(pin.Vertex))
                {
                    softBody.VertexPinList.RemoveAt(i);
                    count++;
                }
            }
            return count;
        }
        /// -------------------------------------------------------------------------------------
        // ソフトボディのピン頂点をリストに
        /** 返り値、ピン頂点を構成する頂点のリスト
         * vertexListは構成点のoutされた返り値の要素を参照するインデックスリスト
         * faceListはvertexListを参照する。
         */
        public static void CreateSoftBodyPhysicsVertex(Pmx pmx, int sx,
            out int[] vertexIndices, out List<Vector3> posList, out List<int> ixList, bool nodeVxSet = true)
        {
            //出力用
            Dictionary<int, int> vxTable = new Dictionary<int, int>(pmx.VertexList.Count);
            // Compacts the soft body's material faces into a separate mesh. vxTable maps each
            // original vertex index to its slot in posList, and ixList holds three slots for each
            // kept triangle.
            posList = new List<Vector3>(pmx.VertexList.Count);
            ixList = new List<int>(pmx.FaceList.Count);

            //ソフトボディを探す
            var softBody = pmx.SoftBodyList.SafeGet(sx);
            // When the soft body or its material is invalid, vertexIndices is empty, posList and
            // ixList stay empty, and no anchor or pin is updated.
            if (softBody == null || !pmx.MaterialList.InRange(softBody.Material)) { vertexIndices = new int[0]; return; }

            //記録(closure)
            //頂点をテーブルで重複チェックしながら追加して、追加分/既存分を参照するように面を登録
            System.Action<int, List<Vector3>, List<int>> v2Add = (vx, plist, ixlist) =>
            {
                // The first use of a vertex appends its position and records its slot, and later
                // uses reuse that slot, so shared vertices appear once; e.g. triangles (5,7,9) and
                // (7,9,11) give four positions and ixList 0,1,2,1,2,3.
                if (!vxTable.ContainsKey(vx)) { vxTable.Add(vx, plist.Count); plist.Add(pmx.VertexList[vx].Position); }
                ixlist.Add(vxTable[vx]);
            };

            //指定した材質用の面を取得
            List<int> fix = GetFaceIndex_Material(pmx.MaterialList, softBody.Material);
            // fix holds indices into FaceList, not vertex indices. A face is kept only when all
            // three entries are valid FaceList positions that point to valid vertices; other faces
            // are skipped whole, so ixList stays in triples.
            for (int i = 0; i < fix.Count; i += 3)
            {
                //該当材質面にインデックスが存在しない(!)
                int f0 = fix[i];
                int f1 = fix[i + 1];
                int f2 = fix[i + 2];
                if (!pmx.FaceList.InRange(f0) || !pmx.FaceList.InRange(f1) || !pmx.FaceList.InRange(f2)) { continue; }
                //頂点がパラメータの分を超えている
                int vx0 = pmx.FaceList[f0];
                int vx1 = pmx.FaceList[f1];
                int vx2 = pmx.FaceList[f2];
                if (!pmx.VertexList.InRange(vx0) || !pmx.VertexList.InRange(vx1) || !pmx.VertexList.InRange(vx2)) { continue; }

                //適切な状況のみ追加する
                v2Add(vx0, posList, ixList);
                v2Add(vx1, posList, ixList);
                v2Add(vx2, posList, ixList);
            }

            //戻り値は必要
            vertexIndices = vxTable.Keys.ToArray();

            //アンカー/ピンの参照を更新する
            if (nodeVxSet)
            {
                // With nodeVxSet, each anchor and pin gets the posList slot of its vertex, or -1
                // when that vertex is not on the soft body's kept faces.
                foreach (var ba in softBody.BodyAnchorList) { if (vxTable.ContainsKey(ba.Vertex)) { ba.NodeIndex = vxTable[ba.Vertex]; } else { ba.NodeIndex = -1; } }
                foreach (var vp in softBody.VertexPinList) { if (vxTable.ContainsKey(vp.Vertex)) { vp.NodeIndex = vxTable[vp.Vertex]; } else { vp.NodeIndex = -1; } }
            }
        }

        /// -------------------------------------------------------------------------------------
        // ドロップダウンのサイズを内包物にあわせる(自動でリストの幅が変わったらこのメソッドの呼び出しが必要)
        public static void AdjustDropWidth(this System.Windows.Forms.ComboBox ctrl)
        {
            // Measures every item with the control's font and sets the drop-down to the wider of
            // the control and the widest item plus 20. The foreach casts each item to string, so
            // an item that is not a string throws.
            int max = 0; 
            using (var g = ctrl.CreateGraphics())
            {
                foreach (string str in ctrl.Items)
                {
                    // サイズを取得して最大値を更新
                    max = (int)Math.Max(max, g.MeasureString(str, ctrl.Font).Width);
                }
            }
            max += 20; // ちゃんとスクロールバーが消せないじゃん

            // ドロップダウンサイズをドロップダウンメニューと比較して大きいときは更新
            if (ctrl.Width < max) { ctrl.DropDownWidth = max; }
            else { ctrl.DropDownWidth = ctrl.Width; }
        }

        /// <summary>
        /// Sets every item to the given checked state.
        /// </summary>
        public static void CheckedListBox_SetAllChecked(System.Windows.Forms.CheckedListBox cl, bool check)
        {
            var size = cl.Items.Count;
            for (int i = 0; i < size; i++ ) { cl.SetItemChecked(i, check); }
        }
        /// <summary>
        /// Toggles each item based on its current checked state.
        /// </summary>
        public static void CheckedListBox_ReverseAllChecked(System.Windows.Forms.CheckedListBox cl)
        {
            var size = cl.Items.Count;
            for (int i = 0; i < size; i++ ) { cl.SetItemChecked(i, !cl.GetItemChecked(i)); }
        }

        /// -------------------------------------------------------------------------------------
        // 位置座標を画面サイズから逸脱しないように制限
        public static System.Drawing.Point LimitPos_ScreenSize(System.Windows.Forms.Form f, System.Drawing.Point p, int margin_x = 10, int margin_y = 10)
        {
            // 現在のフォームがあるスクリーンのサイズ取得
            System.Drawing.Rectangle rect = System.Windows.Forms.Screen.GetBounds(f);
            // Clamps p so each coordinate lies between 0 and the size, minus the margin, of the
            // screen that contains f; e.g. a width of 1920 with a margin of 10 clamps X to
            // 0..1910.
            int size_x = rect.Width - margin_x;
            int size_y = rect.Height - margin_y;

            // 座標制限
            System.Drawing.Point pos = p;
            pos.X = pos.X < 0 ? 0 : pos.X; pos.X = pos.X > size_x ? size_x : pos.X;
            pos.Y = pos.Y < 0 ? 0 : pos.Y; pos.Y = pos.Y > size_y ? size_y : pos.Y;
            return pos;
        }
        /// -------------------------------------------------------------------------------------
        // ツールチップパラメータ設定
        public static void SetToolTipParam(System.Windows.Forms.ToolTip tip,
            bool always = true, int id_msec = 300, int pd_sec = 10)
        {
            // ShowAlways shows tips even when the form is not active. pd_sec is given in seconds
            // and multiplied by 1000 because AutoPopDelay takes milliseconds, so the default of 10
            // becomes 10000.
            tip.ShowAlways = always;
            tip.InitialDelay = id_msec;       //フォーカスを受け取るまでの待ち時間
            tip.AutoPopDelay = pd_sec * 1000; //非アクティブ後消えるまでの待ち時間
        }
        /// 座標補正シフト+コントロール値
        public static void OffsetValue_KeyState(ref Vector3 v, float cf_shift = 10.0f, float cf_ctrl = 0.1f, float cf_alt = -1.0f)
        {
            // Each held modifier multiplies v by its factor, and the factors combine. The defaults
            // give Shift ×10, Ctrl ×0.1 and Alt ×-1, so Shift+Ctrl leaves v unchanged and
            // Shift+Alt turns (1,0,0) into (-10,0,0).
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
            { v.X *= cf_shift; v.Y *= cf_shift; v.Z *= cf_shift; }
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control)
            { v.X *= cf_ctrl; v.Y *= cf_ctrl; v.Z *= cf_ctrl; }
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Alt) == System.Windows.Forms.Keys.Alt)
            { v.X *= cf_alt; v.Y *= cf_alt; v.Z *= cf_alt; }
        }
        /// -------------------------------------------------------------------------------------
        // 値を±1に近づけるように縮める
        /** 
         * scale : 縮小係数
         */
        public static float NearScaleOne(float val, float scale = 0.1f)
        {
            // The fixed points 1, -1 and 0 are returned unchanged; returning 0 here also keeps the
            // reciprocal branch below from dividing by zero.
            if (val == 1 || val == -1 || val == 0) { return val; }

            float rate = 0;
            // Above 1 only the excess is scaled: 3 with a scale of 0.1 gives 1.2, and below -1 the
            // same holds, so -3 gives -1.2.
            if (1 < val) { rate = (val - 1f) * scale + 1; }
            else if (val < -1) { float cx = val + 1.0f; rate = -1.0f + cx * scale; }
            else
            {
                // Values strictly between -1 and 1 are handled through their reciprocal, which
                // lies outside that range: 0.5 → 2 → 1.1 → about 0.909, and -0.5 → -2 → -1.1 →
                // about -0.909.
                float invScale = NearScaleOne(1f / val, scale);
                if (invScale != 0) { rate = 1f / invScale; }
            }
            return rate;
        }
        /// -------------------------------------------------------------------------------------
        // CSV仕様に則ったパーサ
        /** ;で始める行はコメント扱い をしている
         * 以下を返す場合がある
         * null -> 想定外な状況で解釈されなかった
         * string[0] -> CSV行だったがかくのが空だった
         */
        // http://www.atmarkit.co.jp/fdotnet/dotnettips/565csv/csv.html
        // 上記参考
        public static string[] SplitCSV(string line)
        {
            // 空の要素で始まる場合は処理しない
            if (string.IsNullOrEmpty(line)) { return null; }
            // コメント扱い
            if (line[0] == ';') { return null; }
            // CSV用のパターン
            Regex regex =
                new Regex("\\s*(\"(?:[^\"]|\"\")*\"|[^,]*)\\s*,", RegexOptions.Singleline);
            // regU strips a single quote at each end of a field, and regE then turns each doubled
            // quote into one.
            Regex regU =
                new Regex("^\"|\"$", RegexOptions.Singleline);
            Regex regE =
                new Regex("\"\"", RegexOptions.Singleline);
            // Appending a comma lets the pattern, which needs a comma after every field, also
            // match the last field; e.g. a,"b,c","d""e" yields a, b,c and d"e, and a,,b yields a,
            // an empty field and b.
            line += ",";
            var list = new List<string>();
            for (Match m = regex.Match(line); m.Success; m = m.NextMatch())
            {
                // Group 1 is either a quoted field, which may hold commas and doubled quotes, or a
                // run of characters without commas. Trimming happens before the quotes are
                // removed, so spaces inside the quotes are kept.
                string str = m.Groups[1].Value.Trim();
                str = regU.Replace(str, "");
                str = regE.Replace(str, "\"");
                list.Add(str);
            }
            return list.ToArray();
        }
        /// -------------------------------------------------------------------------------------
        // 簡易圧縮・解凍
        /// src : 圧縮前のストリーム
        /// dst : 圧縮後のストリーム
        public static void GZipCompress(
            System.IO.Stream src, System.IO.Stream dst,
            bool posReset = true)
        {
            // Copies src, from its start when posReset is set, through a GZipStream that leaves
            // dst open. The gzip data in dst is complete only once that stream is disposed, which
            // is why dst is rewound after the using block. posReset requires both streams to be
            // seekable.
            if (posReset) { src.Position = 0; }
            using (System.IO.Compression.GZipStream gz =
                new System.IO.Compression.GZipStream(dst, System.IO.Compression.CompressionMode.Compress, true))
            {
                src.CopyTo(gz);
            }
            if (posReset) { dst.Position = 0; } // gz.close()で勝手に進むので戻しておく
        }
        // 解凍 src -> dst
        public static void GZipDecompress(
            System.IO.Stream src, System.IO.Stream dst,
            bool posReset = true)
        {
            // Uses the same pattern in reverse: leaveOpen keeps src open after the GZipStream is
            // disposed, and dst is rewound so the caller can read the decompressed bytes from the
            // start.
            if (posReset) { src.Position = 0; }
            using (var gz = new System.IO.Compression.GZipStream(src, System.IO.Compression.CompressionMode.Decompress, true))
            {
                gz.CopyTo(dst);
            }
            if (posReset) { dst.Position = 0; } // gz.close()で勝手に進むので戻しておく
        }
    }

    internal static partial class CE
    {
        /// <summary>
        /// Counts how often each bone index is reported for one vertex Index and returns the most
        /// frequent one.
        /// </summary>
        private class NearAtFaceVertexData
        {
            private Dictionary<int, int> m_boneTable;
            public int Index { get; private set; }
            public NearAtFaceVertexData(int index) { Index = index; }
            public void IncrementBone(int bone)
            {
                // The table is created on first use, so an instance that was never incremented
                // reports -1 from GetMaxCountBone.
                if (m_boneTable == null) { m_boneTable = new Dictionary<int, int>(); }
                if (!m_boneTable.ContainsKey(bone)) { m_boneTable.Add(bone, 1); return; }
                m_boneTable[bone]++;
            }
            public int GetMaxCountBone()
            {
                if (m_boneTable == null) { return -1; }
                // The strict comparison keeps the first bone reached in dictionary enumeration
                // when counts are equal; e.g. counts {4:2, 9:3} return 9.
                int cnt = int.MinValue; int bix = -1;
                foreach (int ix in m_boneTable.Keys)
                { if (m_boneTable[ix] > cnt) { cnt = m_boneTable[ix]; bix = ix; } }
                return bix;
            }
        }

        //最近点を検索しやすくする構造
        internal class FindNearVertex
        {
            // 基礎データ
            private List<Vector3> m_posList;
            // 座標データX,Y,Z用順序リスト
            private List<FindPositionData> m_sortX;
            private List<FindPositionData> m_sortY;
            private List<FindPositionData> m_sortZ;
            public List<Vector3> PositionList { get { return m_posList; } }

            /// <summary>
            /// Keeps posList by reference and builds three index lists, sorted by X, Y and Z, only
            /// once. Positions changed afterwards are therefore not reflected in queries, and a
            /// null list leaves the sorted lists unset.
            /// </summary>
            public FindNearVertex(List<Vector3> posList)
            {
                m_posList = posList;
                InitilaizeSortList();
            }
            private void InitilaizeSortList()
            {
                if (m_posList == null) { return; }
                int count = m_posList.Count;
                m_sortX = new List<FindPositionData>(count);
                m_sortY = new List<FindPositionData>(count);
                m_sortZ = new List<FindPositionData>(count);
                for (int i = 0; i < count; i++)
                {
                    // Each axis list gets its own entry holding the original index and a copy of
                    // the Vector3 struct.
                    FindPositionData x = new FindPositionData(i, m_posList[i]);
                    m_sortX.Add(x);
                    FindPositionData y = new FindPositionData(i, m_posList[i]);
                    m_sortY.Add(y);
                    FindPositionData z = new FindPositionData(i, m_posList[i]);
                    m_sortZ.Add(z);
                }
                m_sortX.Sort(FindPositionData.SortProc_X);
                m_sortY.Sort(FindPositionData.SortProc_Y);
                m_sortZ.Sort(FindPositionData.SortProc_Z);
            }

            /// 最近点のインデックスを引っこ抜いて返す
            public int GetNearIndex(Vector3 p)
            {
                // Uses a search half-width of 1.0.
                return GetNearIndex(p, 1.0f);
            }
            public int GetNearIndex(Vector3 p, float range)
            {
                // An Index of -1 means nothing lay within range, because the result list always
                // holds at least the placeholder entry.
                return GetNearIndexList(p, range)[0].Index;
            }
            /// <summary>
            /// Finds points inside the axis-aligned cube of half-width range around p. Each sorted
            /// list gives an index range by binary search; the X range is then intersected with Y
            /// and then Z through dictionaries keyed by original index, and the points that remain
            /// are ordered by squared distance to p.
            /// </summary>
            public List<FindPositionData> GetNearIndexList(Vector3 p, float range)
            {
                int ix_x0; int ix_x1;
                int ix_y0; int ix_y1;
                int ix_z0; int ix_z1;
                List<FindPositionData> result = new List<FindPositionData>();
                // This placeholder is returned whenever no candidate is found, so callers can
                // always read element 0.
                result.Add(new FindPositionData(-1, default(Vector3)));
                // 範囲内のデータを配列ごとに検索し座標を登録
                Vector3 l = p; l.X -= range;
                Vector3 h = p; h.X += range;
                Vector3 lY = p; lY.Y -= range;
                Vector3 hY = p; hY.Y += range;
                Vector3 lZ = p; lZ.Z -= range;
                Vector3 hZ = p; hZ.Z += range;
                GetRangeIndex(new FindPositionData(-1, l), new FindPositionData(-1, h), this.m_sortX, new FindPositionData.CompareX(), out ix_x0, out ix_x1);
                GetRangeIndex(new FindPositionData(-1, lY), new FindPositionData(-1, hY), this.m_sortY, new FindPositionData.CompareY(), out ix_y0, out ix_y1);
                GetRangeIndex(new FindPositionData(-1, lZ), new FindPositionData(-1, hZ), this.m_sortZ, new FindPositionData.CompareZ(), out ix_z0, out ix_z1);
                // Each index pair is put in ascending order, and any pair that still falls outside
                // its list ends the search with the placeholder.
                if (ix_x0 > ix_x1) { int a = ix_x0; ix_x0 = ix_x1; ix_x1 = a; }
                if (ix_y0 > ix_y1) { int a = ix_y0; ix_y0 = ix_y1; ix_y1 = a; }
                if (ix_z0 > ix_z1) { int a = ix_z0; ix_z0 = ix_z1; ix_z1 = a; }
                if (ix_x0 < 0 || ix_x1 < 0 || ix_x1 >= m_sortX.Count) { return result; }
                if (ix_y0 < 0 || ix_y1 < 0 || ix_y1 >= m_sortY.Count) { return result; }
                if (ix_z0 < 0 || ix_z1 < 0 || ix_z1 >= m_sortZ.Count) { return result; }

                // X範囲内の rover.Index,ix を登録
                Dictionary<int, int> tableX = new Dictionary<int, int>(ix_x1 - ix_x0 + 1);
                for (int i = ix_x0; i <= ix_x1; i++)
                { tableX.Add(m_sortX[i].Index, i); }

                // X,Y範囲のテーブルからリストの順番を引っこ抜く
                Dictionary<int, int> tableXY = new Dictionary<int, int>(ix_y1 - ix_y0 + 1);
                for (int i = ix_y0; i <= ix_y1; i++)
                {
                    int ix = m_sortY[i].Index;
                    if (!tableX.ContainsKey(ix)) { continue; }
                    tableXY.Add(ix, i);
                }

                // Z範囲内で条件に合うものをリストにして返す
                List<FindPositionData> resultList = new List<FindPositionData>();
                for (int i = ix_z0; i <= ix_z1; i++)
                {
                    int ix = m_sortZ[i].Index;
                    if (tableXY.ContainsKey(ix))
                    { resultList.Add(m_sortZ[i]); }
                }
                int count = resultList.Count;
                if (count <= 0) { return result; }

                // 座標距離順にソート
                List<FindPositionData> sorted = new List<FindPositionData>(count);
                for (int i = 0; i < count; i++)
                {
                    var val = resultList[i];
                    float x = val.Position.X - p.X;
                    float y = val.Position.Y - p.Y;
                    float z = val.Position.Z - p.Z;
                    float d = x * x + y * y + z * z;
                    // The squared distance is stored in Position.X so that SortProc_X orders the
                    // entries nearest first. Returned entries therefore carry that distance rather
                    // than coordinates; e.g. a point offset (1,2,2) from p has X 9.
                    FindPositionData fpd =
                        new FindPositionData(val.Index, new SlimDX.Vector3(d, 0, 0));
                    sorted.Add(fpd);
                }
                sorted.Sort(FindPositionData.SortProc_X);
                return sorted;
            }
            /// 座標& {下限, 上限} -> 範囲内のインデックス (ix_l, ix_h)を求める, なかったら, (-1, -1)
            // 内部的にデータの順序関係が反転しないのを前提にして使用するので、データの整合性のない限り使用しないでください
            private void GetRangeIndex(
                FindPositionData dl, FindPositionData dh, List<FindPositionData> sortedList,
                IComparer<FindPositionData> cp,
                out int ix_l, out int ix_h)
            {
                // BinarySearch returns either a match's index or the bitwise complement of the
                // insertion point. ix_l is the first slot not below dl, and ix_h is the slot
                // before dh's slot; e.g. X values 0,1,2,3 with bounds 0.5 and 2.5 give 1 and 2.
                ix_l = sortedList.BinarySearch(dl, cp);
                if (ix_l < 0) { ix_l = ~ix_l; }
                ix_h = sortedList.BinarySearch(dh, cp);
                if (ix_h < 0) { ix_h = ~ix_h; }
                ix_h -= 1;
            }


            /// <summary>
            /// Pairs an original list index with a position. The sort procedures compare a single
            /// component and return only the sign of the difference.
            /// </summary>
            internal class FindPositionData : ICloneable
            {
                public int Index;
                public Vector3 Position;
                public FindPositionData() { }
                public FindPositionData(int index, Vector3 p) { Index = index; Position = p; }
                public static int SortProc_X(FindPositionData x, FindPositionData y)
                {
                    float v = x.Position.X - y.Position.X;
                    // Returns the sign of the difference, e.g. X 2.5 against 1.0 gives 1.
                    if (v != 0) { if (v > 0) { return 1; } else { return -1; } }
                    return 0;
                }
                public static int SortProc_Y(FindPositionData x, FindPositionData y)
                {
                    float v = x.Position.Y - y.Position.Y;
                    if (v != 0) { if (v > 0) { return 1; } else { return -1; } }
                    return 0;
                }
                public static int SortProc_Z(FindPositionData x, FindPositionData y)
                {
                    float v = x.Position.Z - y.Position.Z;
                    if (v != 0) { if (v > 0) { return 1; } else { return -1; } }
                    return 0;
                }
                /// <summary>
                /// Copies the index and position into a new instance.
                /// </summary>
                public object Clone() { return new FindPositionData(Index, Position); }

                /// <summary>
                /// These comparer wrappers let List.BinarySearch use the same ordering as the
                /// sorts, which GetRangeIndex relies on.
                /// </summary>
                internal class CompareX : IComparer<FindPositionData>
                {
                    public int Compare(FindPositionData x, FindPositionData y)
                    { return FindPositionData.SortProc_X(x, y); }
                }
                internal class CompareY : IComparer<FindPositionData>
                {
                    public int Compare(FindPositionData x, FindPositionData y)
                    { return FindPositionData.SortProc_Y(x, y); }
                }
                internal class CompareZ : IComparer<FindPositionData>
                {
                    public int Compare(FindPositionData x, FindPositionData y)
                    { return FindPositionData.SortProc_Z(x, y); }
                }
            }
        }
    }
}
