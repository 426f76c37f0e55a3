/*
 * Static helpers of the partial class CE for editing a PMX model: view helpers (a camera-facing
 * plane, eight-way drag snapping), mapping face index slots to material faces, bone edits, process
 * and path helpers, and material merging plus X mirroring. Edits that insert or remove bones or
 * materials run inside PmxS.EditWithRefIndex with the affected object type, and the code inside
 * rewires Ref* object references instead of raw indices. The mirror helpers chain together:
 * AddMirrorBone returns an original-to-copy bone map that AddMirrorVertex uses to retarget
 * weights, and the vertex map it returns feeds AddMirrorFace. JoinMaterials and JoinSameMaterials
 * wrap their work between CreateMaterialFace and ClearMaterialFace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using DropLib;

using PEPlugin;
using PEPlugin.SDX;
using PmxLib;
using SDXLib;
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxEditor
{
    static partial class CE
    {
        #region 面操作

        /// <summary>
        /// Builds a plane through p0 whose normal is the camera's imaginary Z axis, so points
        /// dragged on it stay at p0's depth in view; the X and Y axes from GetImaginaryAxis are not
        /// used.
        /// </summary>
        public static Plane GetImageScreenPlane(CameraControler cc, Vector3 p0)
        {
            Vector3 x, y, z;
            cc.GetImaginaryAxis(out x, out y, out z);
            return new Plane(p0, z);
        }

        /// <summary>
        /// Snaps p1 to the nearest of eight directions from p0 and returns the snapped point.
        /// </summary>
        public static Point GetFixDictionalPoint(Point p0, Point p1)
        {
            Point delta = new Point(p1.X - p0.X, p1.Y - p0.Y);
            // Atan2 gives -180..180 degrees; adding 180 and 22.5 and dividing by 45 yields sectors
            // 0..8, each centred on a direction. Both 0 and 8 mean left. For delta (10,0):
            // (0+180+22.5)/45 = 4.5, so zone 4 (right). For delta (10,-10): (-45+202.5)/45 = 3.5,
            // so zone 3 (up-right, since screen Y grows downward).
            int zone = (int)(((Math.Atan2(delta.Y, delta.X) * (180.0 / Math.PI)) + 180 + 22.5) / 45.0);
            int rx = 0, ry = 0;
            // Per-axis offset that keeps the drag length along a 45-degree diagonal: for delta
            // (10,-10) the length is about 14.14, giving diag 10, so zone 3 yields (+10,-10).
            int diag = (int)(Math.Sqrt((delta.X * delta.X) + (delta.Y * delta.Y)) / Math.Sqrt(2.0));
            switch (zone)
            {
                case 0:      // P0->P1=左
                case 8:
                    rx = delta.X;
                    break;
                case 1:     // P0->P1=左上
                    rx = -diag;
                    ry = -diag;
                    break;
                case 2:     // P0->P1=上
                    ry = delta.Y;
                    break;
                case 3:     // P0->P1=右上
                    rx = diag;
                    ry = -diag;
                    break;
                case 4:     // P0->P1=右
                    rx = delta.X;
                    break;
                case 5:     // P0->P1=右下
                    rx = diag;
                    ry = diag;
                    break;
                case 6:     // P0->P1=下
                    ry = delta.Y;
                    break;
                case 7:     // P0->P1=左下
                    rx = -diag;
                    ry = diag;
                    break;
            }
            // Straight directions keep only the matching component of the raw delta; diagonals use
            // diag on both axes.
            Point fixd = new Point(p0.X + rx, p0.Y + ry);
            return fixd;
        }

        /// <summary>
        /// 面頂点インデックス列から材質面を列挙する。
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="faces"></param>
        /// <returns></returns>
        public static PmxFace[] EnumSelectedMaterialFaces(Pmx pmx, int[] faces)
        {
            // Each face is identified by the first of every three entries in faces; mstArr[m]
            // holds the start of material m in the same index-slot units, built by summing
            // FaceCount, and GetMaterialIndex_FaceTable maps a slot to its material.
            int len = faces.Length / 3;
            PmxFace[] arr = new PmxFace[len];
            int[] mstArr = new int[pmx.MaterialList.Count];
            mstArr[0] = 0;
            for (int i = 0; i < pmx.MaterialList.Count - 1; i++)
            {
                mstArr[i + 1] = mstArr[i] + pmx.MaterialList[i].FaceCount;
            }
            int[] table = GetMaterialIndex_FaceTable(pmx);

            for (int i = 0; i < len; i++)
            {
                int fi = faces[i * 3];                        // 最初の頂点だけをたよりに面を特定する。
                int mi = table[fi];                                             // 材質番号。
                int rindex = fi - mstArr[mi];                                   // 選択材質使用面中での面頂点番号。
                // rindex is the slot offset inside the material, so dividing by 3 gives the face
                // position. Example: material 0 with FaceCount 30 and fi 36 in material 1 gives
                // rindex 6, face 2 of material 1.
                arr[i] = pmx.MaterialList[mi].FaceList[rindex / 3];
            }
            
            return arr;
        }

        #endregion


        #region ボーン操作

        /// <summary>
        /// ボーン選択SDEF頂点数を取得
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="boneIx"></param>
        /// <returns></returns>
        public static int GetSDEFVertexCount_BoneReffered(Pmx pmx, int[] boneIx)
        {
            int count = 0;

            // Counts weight entries, not vertices: an SDEF vertex with two non-zero weights on
            // selected bones adds 2. Empty selection returns 0 without scanning.
            if (boneIx.Length == 0)
            {
                return count;
            }

            // Used only through ContainsKey, as a set of the selected bone indices.
            var table = CP.ArrayToTable(boneIx);

            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                PmxVertex v = pmx.VertexList[i];
                if (v.Deform == PmxVertex.DeformType.SDEF)
                {
                    for (int j = 0; j < v.Weight.Length; j++)
                    {
                        if (v.Weight[j].Value != 0)
                        {
                            int bx = v.Weight[j].Bone;
                            // Out-of-range bone indices in a weight are ignored rather than
                            // counted.
                            if (CP.InRange(pmx.BoneList, bx))
                            {
                                if (table.ContainsKey(bx))
                                {
                                    count++;
                                }
                            }
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// 参照ボーンが無いSDEF頂点を取得。
        /// ボーンが削除されると起こり得る
        /// </summary>
        /// <param name="pmx"></param>
        /// <returns></returns>
        public static List<int> GetSDEFVertex_BadBoneReffer(Pmx pmx)
        {
            var ret = new List<int>(pmx.VertexList.Count);

            for (int i = 0; i < pmx.VertexList.Count; i++)
            {
                PmxVertex v = pmx.VertexList[i];
                if (v.Deform == PmxVertex.DeformType.SDEF)
                {
                    // Only the first two weight slots are checked, the two bones an SDEF vertex
                    // blends.
                    int bx0 = v.Weight[0].Bone;
                    int bx1 = v.Weight[1].Bone;
                    if (!CP.InRange<PmxBone>(pmx.BoneList, bx0))
                    {
                        ret.Add(i);
                    }
                    else if (!CP.InRange<PmxBone>(pmx.BoneList, bx1))
                    {
                        ret.Add(i);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// ボーンを複製
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="boneIx"></param>
        /// <param name="parent"></param>
        public static void DuplicateBone(PmxS pmx, int[] boneIx, bool parent = true)
        {
            if (boneIx.Length == 0) return;

            // Bones are handled as objects inside the edit; insertion at the end shifts indices,
            // so positions are looked up again with IndexOf.
            pmx.EditWithRefIndex((pe) =>
            {
                var oldBone = new PmxBone[boneIx.Length];
                var newBone = new PmxBone[boneIx.Length];

                // 複製ボーン生成
                for (int i = 0; i < boneIx.Length; i++)
                {
                    oldBone[i] = pmx.BoneList[boneIx[i]];
                    newBone[i] = oldBone[i].Clone();

                    // With parent true the copy ("-" suffix) is placed above the original: the
                    // original's parent becomes the copy and the copy's tail points at the
                    // original. Otherwise the copy ("+" suffix) hangs under the original and takes
                    // over the original's tail if it uses a tail bone.
                    if (parent)
                    {
                        // 親を複製。元ボーンを子とした関係になる
                        newBone[i].Name += "-";
                        oldBone[i].RefParent = newBone[i];
                        newBone[i].SetFlag(PmxBone.BoneFlags.ToBone, true); //#DefaultFlag ToBone
                        newBone[i].RefTo_Bone = oldBone[i];
                    }
                    else
                    {
                        // 子を複製。元ボーンを親とした関係になる。
                        newBone[i].Name += "+";
                        newBone[i].RefParent = oldBone[i];
                        if (oldBone[i].GetFlag(PmxBone.BoneFlags.ToBone))
                        {
                            oldBone[i].RefTo_Bone = newBone[i];
                        }
                    }
                }

                // 参照付け替え
                for (int i = 0; i < pmx.BoneList.Count; i++)
                {
                    // Relinking runs before the copies join BoneList, so the copies' own links to
                    // the originals are never rewritten: in parent mode bones whose tail pointed
                    // at an original move to its copy, in child mode children of an original move
                    // under its copy.
                    var bone = pmx.BoneList[i];
                    for (int j = 0; j < oldBone.Length; j++)
                    {
                        if (parent)
                        {
                            if (bone.GetFlag(PmxBone.BoneFlags.ToBone) && bone.RefTo_Bone == oldBone[j])
                            {
                                bone.RefTo_Bone = newBone[j];
                            }
                        }
                        else
                        {
                            if (bone.RefParent == oldBone[j])
                            {
                                bone.RefParent = newBone[j];
                            }
                        }
                    }
                }

                // 複製ボーンをリストに追加
                for (int i = 0; i < oldBone.Length; i++)
                {
                    int ix = pmx.BoneList.IndexOf(oldBone[i]);
                    // A parent copy goes right before its original and a child copy right after
                    // it, keeping parents ahead of children in list order.
                    if (!parent) ix++;
                    pmx.BoneList.Insert(ix, newBone[i]);
                }
            }, PmxObjectIndexManager.ObjectType.Bone);

        }

        /// <summary>
        /// 選択ボーンとその親ボーンの中間に新規ボーンを生成。
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="boneIx"></param>
        public static void CreateInterBone(PmxS pmx, int[] boneIx)
        {
            if (boneIx.Length == 0) return;

            // 生成に関わるボーンインデクスの辞書
            var ixTable = new Dictionary<int, int>(boneIx.Length);
            // Dictionary.Add throws on a repeated index, so boneIx is expected to hold each bone
            // once.
            Array.ForEach(boneIx, bx => ixTable.Add(bx, 0));

            // ( 被親ボーン、親ボーン )
            var cpTable = new Dictionary<int, int>(boneIx.Length);
            
            // 選択ボーンの中で親ボーンも選択されている(内部ボーン)ものがインタボ生成対象
            for (int i = 0; i < boneIx.Length; i++)
            {
                int cx = boneIx[i];
                int px = pmx.BoneList[cx].Parent;
                // Only bones whose parent is also selected get an intermediate bone; a parent
                // index outside the selection, whatever its value, skips the bone.
                if (ixTable.ContainsKey(px) && !cpTable.ContainsKey(cx))
                {
                    cpTable.Add(cx, px);
                }
            }

            // インタボ生成対象を新規作成
            int cnt = cpTable.Keys.Count;
            // cpTable holds indices taken before any insertion, and they are only read before the
            // insert loop shifts the list.
            if (cnt <= 0) return;


            pmx.EditWithRefIndex((pe) =>
            {
                var bxChiArr = new PmxBone[cnt];
                var bxParArr = new PmxBone[cnt];
                var bxInterArr = new PmxBone[cnt];
                int cc = 0;

                // 生成のための生成
                foreach (var cx in cpTable.Keys)
                {
                    // The new bone is a clone of the child, so it keeps the child's settings
                    // except for name, English name, position and links set below.
                    if (cc >= cnt) break;

                    PmxBone bxChi = pmx.BoneList[cx];
                    PmxBone bxPar = pmx.BoneList[cpTable[cx]];

                    if (bxChi != null && bxPar != null)
                    {
                        PmxBone bxInter = bxChi.Clone();
                        bxInter.Name = bxPar.Name + "-" + bxChi.Name;
                        bxInter.NameE = "";
                        // Midpoint of parent and child: parent at (0,10,0) and child at (0,14,0)
                        // give (0,12,0).
                        bxInter.Position = (bxPar.Position + bxChi.Position) * 0.5f;

                        // 親付け替え。
                        bxChi.RefParent = bxInter;

                        // ポインタ付け替え。
                        bxInter.RefTo_Bone = bxChi;

                        // Interの親を親ボーンにする
                        bxInter.RefParent = bxPar;
                        // Only a parent tail that pointed at this child is redirected to the new
                        // bone; a parent tail pointing elsewhere is left alone.
                        if (bxPar.RefTo_Bone == bxChi)  // 親ボーンのポインタを付け替える
                        {
                            bxPar.RefTo_Bone = bxInter;
                        }

                        // 表示状態で無い場合は親のフラグをコピー
                        if (!bxChi.GetFlag(PmxBone.BoneFlags.Visible))        // #DefaultFlag Visible
                        {
                            // A hidden child would make the clone hidden too, so in that case the
                            // whole flag set is taken from the parent.
                            bxInter.Flags = bxPar.Flags;
                        }

                        // 生成リストに追加
                        bxChiArr[cc] = bxChi;
                        bxParArr[cc] = bxPar;
                        bxInterArr[cc] = bxInter;
                        cc++;
                    }
                }
                // cnt is reduced to the number actually built, so the insert loop skips unused
                // array slots.
                cnt = cc;

                // 挿入
                for (int i = 0; i < cnt; i++)
                {
                    // Each new bone is inserted just before its child, which puts it after its
                    // parent as long as the parent precedes the child.
                    int ix = pmx.BoneList.IndexOf(bxChiArr[i]);
                    pmx.BoneList.Insert(ix, bxInterArr[i]);
                }
            }, PmxObjectIndexManager.ObjectType.Bone);
        }

        /// <summary>
        /// 付与親をつなげたボーンを生成
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="boneIx"></param>
        public static void LinkOpBone(PmxS pmx, int[] boneIx)
        {
            if (boneIx.Length == 0) return;

            pmx.EditWithRefIndex((px) =>
            {
                var opdest = new List<PmxBone>();
                var opsrc = new List<PmxBone>();

                for (int i = 0; i < boneIx.Length; i++)
                {
                    var dest = pmx.BoneList[boneIx[i]];
                    // Bones that already have an append rotation or translation flag are skipped.
                    if (!dest.GetFlag(PmxBone.BoneFlags.AppendRotation) && !dest.GetFlag(PmxBone.BoneFlags.AppendTranslation))
                    {
                        bool destRot = dest.GetFlag(PmxBone.BoneFlags.Rotation);
                        bool destMove = dest.GetFlag(PmxBone.BoneFlags.Translation);
                        // Only bones that can rotate or move get a source bone, and it copies just
                        // those two flags; every other flag is whatever a new PmxBone starts with.
                        if (destRot || destMove)
                        {
                            // 付与親元ボーンが追加対象
                            var src = new PmxBone();
                            // The source shares the target's parent and position, so it sits in
                            // the same place in the hierarchy.
                            src.Name = dest.Name + "_op";
                            src.RefParent = dest.RefParent;
                            src.Position = dest.Position;
                            src.SetFlag(PmxBone.BoneFlags.Rotation, destRot);
                            src.SetFlag(PmxBone.BoneFlags.Translation, destMove);

                            dest.SetFlag(PmxBone.BoneFlags.AppendRotation, destRot);
                            dest.SetFlag(PmxBone.BoneFlags.AppendTranslation, destMove);
                            // The target now follows the source's rotation and/or translation
                            // through the append link, matching the flags that were set.
                            dest.RefAddParent = src;

                            opsrc.Add(src);
                            opdest.Add(dest);
                        }
                    }
                }

                for (int i = 0; i < opsrc.Count; i++)
                {
                    // Each source is inserted right before its target so the append parent comes
                    // earlier in the list.
                    int ix = pmx.BoneList.IndexOf(opdest[i]);
                    pmx.BoneList.Insert(ix, opsrc[i]);
                }
            }, PmxObjectIndexManager.ObjectType.Bone);

        }

        /// <summary>
        /// ボーンの向きからローカル座標系を設定する。
        /// 設定したボーン数を返す。
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="boneIx"></param>
        public static int SetBoneLocalAxis(Pmx pmx, int[] boneIx)
        {
            if (boneIx.Length == 0) return 0;

            // bone to_Offsetがローカル軸になるように。
            Func<PmxBone, int, bool> calc = (bone, ix) =>
            {
                // The direction is the vector to the tail bone when the ToBone flag is set and the
                // target is valid and not the bone itself; otherwise it stays zero. Without the
                // flag, To_Offset is used.
                Vector3 to = Vector3.Zero;
                bool set = false;
                if (bone.GetFlag(PmxBone.BoneFlags.ToBone))
                {
                    if (CP.InRange(pmx.BoneList, bone.To_Bone) && bone.To_Bone != ix)
                    {
                        to = pmx.BoneList[bone.To_Bone].Position - bone.Position;
                    }
                }
                else
                {
                    to = bone.To_Offset;
                }

                // A zero direction sets nothing and the bone is not counted.
                if (to != Vector3.Zero)
                {
                    to.Normalize();
                    // Directions exactly along +Z or -Z get fixed axes here instead of going
                    // through Q.Dir, whose arguments include UnitZ; e.g. +Z gives LocalX = +Z and
                    // LocalZ = -X. The test is exact equality, so a direction only near Z takes
                    // the general branch.
                    if (to == Vector3.UnitZ)
                    {
                        bone.LocalX = Vector3.UnitZ;
                        bone.LocalZ = -Vector3.UnitX;
                        set = true;
                    }
                    else if (to == -Vector3.UnitZ)
                    {
                        bone.LocalX = -Vector3.UnitZ;
                        bone.LocalZ = Vector3.UnitX;
                        set = true;
                    }
                    else
                    {
                        // The quaternion from Q.Dir turns the unit X and Z axes into the bone's
                        // local X and Z.
                        Matrix m = Matrix.RotationQuaternion((Quaternion)Q.Dir(to, Vector3.UnitZ, Vector3.UnitX, Vector3.UnitZ));
                        bone.LocalX = Vector3.TransformNormal(Vector3.UnitX, m);
                        bone.LocalZ = Vector3.TransformNormal(Vector3.UnitZ, m);
                        set = true;
                    }
                    // Every non-zero direction reaches here with set true, so the count equals the
                    // bones with a usable direction.
                    if (set)
                    {
                        // 単位化
                        bone.NormalizeLocal();
                        bone.SetFlag(PmxBone.BoneFlags.LocalFrame, true);             // #DefaultFlag LocalFrame
                    }
                }
                return set;
            };

            int cc = 0;
            for (int i = 0; i < boneIx.Length; i++)
            {
                int bx = boneIx[i];
                // Indices outside BoneList are skipped and not counted.
                if (CP.InRange(pmx.BoneList, bx))
                {
                    if (calc(pmx.BoneList[bx], bx)) cc++;
                }
            }

            return cc;
        }

        /// <summary>
        /// ローカル座標系クリア
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="boneIx"></param>
        public static int ResetBoneLocalAxis(Pmx pmx, int[] boneIx)
        {
            if (boneIx.Length == 0) return 0;

            int cc = 0;
            for (int i = 0; i < boneIx.Length; i++)
            {
                int bx = boneIx[i];
                if (CP.InRange(pmx.BoneList, bx))
                {
                    var bone = pmx.BoneList[bx];
                    // Every in-range index is counted, including repeats and bones that had no
                    // local frame.
                    bone.SetFlag(PmxBone.BoneFlags.LocalFrame, false);          // #DefaultFlag LocalFrame
                    bone.ClearLocal();
                    cc++;
                }
            }
            return cc;
        }

        /// <summary>
        /// 軸固定チェック設定&反映
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="boneIx"></param>
        public static int SetBoneFixAxis(Pmx pmx, int[] boneIx)
        {
            if (boneIx.Length == 0) return 0;

            int cc = 0;
            for (int i = 0; i < boneIx.Length; i++)
            {
                int bx = boneIx[i];
                if (CP.InRange(pmx.BoneList, bx))
                {
                    var bone = pmx.BoneList[bx];
                    // GetBoneToAxis falls back to To_Offset when the tail bone index is invalid.
                    var axis = GetBoneToAxis(pmx.BoneList, bx);
                    // The zero check keeps Normalize from being called on a zero-length vector.
                    if (axis != Vector3.Zero)
                    {
                        axis.Normalize();
                    }
                    // A zero axis is still stored, the fixed-axis flag still set and the bone
                    // still counted.
                    bone.Axis = axis;
                    bone.SetFlag(PmxBone.BoneFlags.FixAxis, true);          // #DefaultFlag 軸固定
                    cc++;
                }
            }
            return cc;
        }

        /// <summary>
        /// ボーン軸ベクトルを返す 
        /// </summary>
        /// <param name="boneList"></param>
        /// <param name="bx"></param>
        /// <returns></returns>
        public static Vector3 GetBoneToAxis(List<PmxBone> boneList, int bx)
        {
            // Returns zero for an out-of-range bx. With the ToBone flag and a valid target it
            // returns target minus own position; with the flag but an invalid target it falls back
            // to To_Offset.
            Vector3 to = Vector3.Zero;
            if (CP.InRange(boneList, bx))
            {
                var bone = boneList[bx];
                if (bone.GetFlag(PmxBone.BoneFlags.ToBone) && CP.InRange(boneList, bone.To_Bone))
                {
                    to = boneList[bone.To_Bone].Position - bone.Position;
                }
                else
                {
                    to = bone.To_Offset;
                }
            }
            return to;
        }
        

        /// <summary>
        /// ひねりボーン関連計算で使われる軸の計算。
        /// ボーン軸ベクトルがゼロだった場合は、軸設定ベクトルから参照する。
        /// </summary>
        /// <param name="boneList"></param>
        /// <param name="bx"></param>
        /// <returns></returns>
        public static Vector3 GetBoneToAxisWithTwist(List<PmxBone> boneList, int bx)
        {
            Vector3 to = Vector3.Zero;
            if (CP.InRange(boneList, bx))
            {
                var bone = boneList[bx];
                if (bone.GetFlag(PmxBone.BoneFlags.ToBone) && CP.InRange(boneList, bone.To_Bone))
                {
                    to = boneList[bone.To_Bone].Position - bone.Position;
                }
                else
                {
                    to = bone.To_Offset;
                }
                // Only when the direction is zero and the bone has the fixed-axis flag is the
                // stored Axis used instead.
                if (to == Vector3.Zero)
                {
                    if (bone.GetFlag(PmxBone.BoneFlags.FixAxis))
                    {
                        to = bone.Axis;
                    }
                }
            }
            return to;
        }

        /// <summary>
        /// 親ボーンからこのボーンへのベクトルを返す
        /// </summary>
        /// <param name="boneList"></param>
        /// <param name="bx"></param>
        /// <returns></returns>
        public static Vector3 GetBoneFromParentAxis(List<PmxBone> boneList, int bx)
        {
            // Zero when bx or its parent is out of range; parent at (0,10,0) and bone at (0,14,0)
            // give (0,4,0).
            Vector3 fm = Vector3.Zero;
            if (CP.InRange(boneList, bx))
            {
                var bone = boneList[bx];
                if (CP.InRange(boneList, bone.Parent))
                {
                    fm = bone.Position - boneList[bone.Parent].Position;
                }
            }
            return fm;
        }

        /// <summary>
        /// ボーンbxの付与親と付与親の付与親・・・を含む配列を返す。
        /// </summary>
        /// <param name="boneList"></param>
        /// <param name="bx"></param>
        /// <returns></returns>
        public static int[] GetAppendParentSeries(List<PmxBone> boneList, int bx)
        {
            // A missing bone gives an empty array.
            var bone = boneList.SafeGet(bx);
            if (bone == null) return new int[] { };

            var map = new Dictionary<int, int>();
            PmxBone next = null;
            do
            {
                // The walk stops at the first bone with neither append flag, so a chain can
                // include a final parent that itself appends nothing.
                if (!bone.GetFlag(PmxBone.BoneFlags.AppendRotation) && !bone.GetFlag(PmxBone.BoneFlags.AppendTranslation)) break;       // #DefaultFlag 付与ビット
                next = boneList.SafeGet(bone.AddParent);
                // Stops on a missing append parent or one already seen, so a cycle ends the walk.
                // In a loop bx->a->bx, a and then bx are recorded before a repeats, so bx appears
                // only when the chain loops back to it.
                if (next == null || map.ContainsKey(bone.AddParent)) break;
                map.Add(bone.AddParent, 0);
                bone = next;
            } while (bone != null);

            // Only the keys are used, as the set of bones reached.
            return map.Keys.ToArray();
        }

        /// <summary>
        /// Returns whether the bone at px is ordered before cx. A missing index on either side
        /// counts as ordered.
        /// </summary>
        public static bool IsCorrectOrderBone(List<PmxBone> boneList, int px, int cx)
        {
            var pb = boneList.SafeGet(px);
            if (pb == null) return true;
            var cb = boneList.SafeGet(cx);
            if (cb == null) return true;

            bool pd = pb.GetFlag(PmxBone.BoneFlags.AfterPhysics);
            bool cd = cb.GetFlag(PmxBone.BoneFlags.AfterPhysics);

            // After-physics status decides first: an after-physics px with a before-physics cx is
            // out of order, the reverse is in order.
            if (pd && !cd) return false;
            if (!pd & cd) return true;

            // Within the same physics group the lower Level goes first, then the lower list index;
            // px 3 and cx 5 at equal level give true, and equal indices give false.
            if (pb.Level > cb.Level) return false;
            if (pb.Level < cb.Level) return true;
            if (px >= cx) return false;
            if (px < cx) return true;

            return false;
        }

        
        #endregion


        #region OS操作

        public static string GetPathNameFromRoot(string path, string root)
        {
            string fn = System.IO.Path.GetFileName(path);
            // A relative path returns just its file name.
            if (System.IO.Path.IsPathRooted(path))
            {
                // When root occurs in path, every occurrence of root plus a backslash is removed.
                // Contains and Replace match anywhere in the string, not only as a prefix.
                // Example: root C:\model and path C:\model\tex\a.png give tex\a.png.
                if (path.Contains(root))
                {
                    fn = path.Replace(root + "\\", "");
                }
            }
            return fn;
        }

        /// <summary>
        /// Returns the first running process whose ProcessName equals appName exactly, or null if
        /// none matches.
        /// </summary>
        public static System.Diagnostics.Process FindProcess(string appName)
        {
            // プロセス一覧を取得
            var ps = System.Diagnostics.Process.GetProcesses();
            foreach (var p in ps)
            {
                if (p.ProcessName == appName)
                {
                    return p;
                }
            }
            return null;
        }

        public static void DropFileToProcess(System.Diagnostics.Process p, string path)
        {
            // FileDrop delivers path to the process's main window; the handle is cast to int for
            // Drop.
            var d = new FileDrop(4561659);
            d.Drop((int)p.MainWindowHandle, path);
        }
        #endregion


        #region PMX-S拡張操作

        public static void JoinMaterials(PmxS pmx, int[] mx)
        {
            // Fewer than two materials leave the model unchanged.
            if (mx.Length <= 1) return;

            var joinList = new List<int>(mx);
            // After sorting, the lowest index is the one kept, and the others' faces are appended
            // in index order.
            joinList.Sort();

            // FaceList must be built before faces are moved; ClearMaterialFace at the end releases
            // it.
            pmx.CreateMaterialFace();       // マテリアル、面相互参照を構成

            var m = pmx.MaterialList[joinList[0]];
            for (int i = 1; i < joinList.Count; i++)
            {
                var m2 = pmx.MaterialList[joinList[i]];
                m.FaceList.AddRange(m2.FaceList);
            }
            pmx.EditWithRefIndex((pmxEv) =>
            {
                // Removing from the highest index down keeps the lower indices still to be removed
                // valid. The faces were copied first, so nothing is lost.
                for (int i = joinList.Count - 1; i >= 1; i--)
                {
                    pmx.MaterialList.RemoveAt(joinList[i]);
                }
            }, PmxObjectIndexManager.ObjectType.Material);

            // Called after the removal, while the material face lists still hold the merged faces.
            pmx.NormalizeFace(null);

            pmx.ClearMaterialFace();
        }

        /// <summary>
        /// Merges every material into the first earlier one that matches it and returns the number
        /// of materials merged.
        /// </summary>
        public static int JoinSameMaterials(PmxS pmx, float col)
        {
            pmx.CreateMaterialFace();       // マテリアル、面相互参照を構成

            int cc = 0;

            // Each colour channel must differ by strictly less than d: with col 0.01, red 0.500
            // and 0.505 match. With col 0 no colours match, so nothing is merged.
            Func<Color3, Color3, float, bool> sameCol3 = (c0, c1, d) =>
                Math.Abs(c0.Red - c1.Red) < d &&
                Math.Abs(c0.Green - c1.Green) < d &&
                Math.Abs(c0.Blue - c1.Blue) < d;
            Func<Color4, Color4, float, bool> sameCol4 = (c0, c1, d) =>
                Math.Abs(c0.Red - c1.Red) < d &&
                Math.Abs(c0.Green - c1.Green) < d &&
                Math.Abs(c0.Blue - c1.Blue) < d &&
                Math.Abs(c0.Alpha - c1.Alpha) < d;

            pmx.EditWithRefIndex((pmxEv) =>
            {
                for (int i0 = 0; i0 < pmx.MaterialList.Count; i0++)
                {
                    var joinList = new List<int>(pmx.MaterialList.Count);

                    var m = pmx.MaterialList[i0];
                    for (int i1 = i0 + 1; i1 < pmx.MaterialList.Count; i1++)
                    {
                        var m2 = pmx.MaterialList[i1];

                        // Besides the colour tolerance, power, edge size, flags, toon, textures
                        // and memo must be exactly equal.
                        if (sameCol4(m.Diffuse, m2.Diffuse, col)
                            && sameCol3(m.Specular, m2.Specular, col)
                            && sameCol3(m.Ambient, m2.Ambient, col)
                            && m.Power == m2.Power
                            && m.EdgeSize == m2.EdgeSize
                            && sameCol4(m.EdgeColor, m2.EdgeColor, col)
                            && m.Flags == m2.Flags
                            && m.Toon == m2.Toon
                            && m.Tex == m2.Tex
                            && m.Sphere == m2.Sphere
                            && m.Memo == m2.Memo
                            )
                        {
                            joinList.Add(i1);
                            cc++;
                        }
                    }

                    // Matches are only searched after i0, so faces always move toward the earlier
                    // material.
                    for (int i = 0; i < joinList.Count; i++)
                    {
                        var m2 = pmx.MaterialList[joinList[i]];
                        m.FaceList.AddRange(m2.FaceList);
                    }
                    // Removing from the back keeps the collected indices valid. Count shrinks
                    // before i0 advances, so merged materials are not visited again.
                    for (int i = joinList.Count - 1; i >= 0; i--)
                    {
                        pmx.MaterialList.RemoveAt(joinList[i]);
                    }
                }
            }, PmxObjectIndexManager.ObjectType.Material);

            pmx.NormalizeFace(null);

            pmx.ClearMaterialFace();

            return cc;
        }

        /// <summary>
        /// 指定した頂点を極性反転したコピーを生成する。
        /// 戻り値は 反転元頂点Ix→反転先頂点Ixの関係を返す。
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="vx"></param>
        /// <param name="mbTable"></param>
        /// <param name="morph"></param>
        /// <returns></returns>
        public static Dictionary<PmxVertex, PmxVertex> AddMirrorVertex(Pmx pmx, int[] vx, Dictionary<PmxBone, PmxBone> mbTable, bool morph = true)
        {
            // 反転元頂点Ix→反転先頂点Ixの関係を返す
            var ret = new Dictionary<PmxVertex, PmxVertex>(vx.Length);

            // The map is keyed by vertex object; a repeated index in vx makes ret.Add throw after
            // that vertex's first copy is already in VertexList.
            if (vx.Length == 0) return ret;

            for (int i = 0; i < vx.Length; i++)
            {
                PmxVertex v0 = pmx.VertexList[vx[i]];
                PmxVertex v1 = v0.Clone();
                // Mirroring across the YZ plane negates only the X of position and normal.
                v1.Position.X = -v1.Position.X;
                v1.Normal.X = -v1.Normal.X;
                // Each weight bone with a mirror in mbTable is swapped for it; bones without one,
                // such as centre bones, stay as they are.
                for (int j = 0; j < v0.Weight.Length; j++)
                {
                    PmxBone b0 = v0.Weight[j].RefBone;
                    if (b0 != null && mbTable.ContainsKey(b0))
                    {
                        v1.Weight[j].RefBone = mbTable[b0];
                    }
                    else
                    {
                        v1.Weight[j].RefBone = b0;
                    }
                }
                if (v1.SDEF)
                {
                    // The SDEF R0 and R1 points are mirrored from the original, then weights, C0
                    // and the derived RW values are recomputed for the copy.
                    v1.R0.X = -v0.R0.X;
                    v1.R1.X = -v0.R1.X;
                    v1.NormalizeWeight(false);
                    v1.NormalizeSDEF_C0(pmx.BoneList);
                    v1.CalcSDEF_RW();
                }
                ret.Add(v0, v1);
                // Copies are appended at the end of VertexList, so existing vertex indices do not
                // shift.
                pmx.VertexList.Add(v1);
            }

            if (morph)
            {
                for (int i = 0; i < pmx.MorphList.Count; i++)
                {
                    var m = pmx.MorphList[i];
                    if (m.IsVertex)
                    {
                        // New offsets go into a separate list and are added after the scan, so the
                        // loop never reads the entries it creates.
                        List<PmxVertexMorph> offset = new List<PmxVertexMorph>();
                        for (int j = 0; j < m.OffsetList.Count; j++)
                        {
                            var v0 = m.OffsetList[j] as PmxVertexMorph;
                            if (ret.ContainsKey(v0.RefVertex))
                            {
                                var v1 = new PmxVertexMorph(v0);
                                v1.RefVertex = ret[v0.RefVertex];
                                // Vertex morph offsets get X negated like the positions; UV morph
                                // offsets below are copied unchanged.
                                v1.Offset.X = -v1.Offset.X;
                                offset.Add(v1);
                            }
                        }
                        m.OffsetList.AddRange(offset);
                    }
                    else if (m.IsUV)
                    {
                        List<PmxUVMorph> offset = new List<PmxUVMorph>();
                        for (int j = 0; j < m.OffsetList.Count; j++)
                        {
                            var v0 = m.OffsetList[j] as PmxUVMorph;
                            if (ret.ContainsKey(v0.RefVertex))
                            {
                                var v1 = new PmxUVMorph(v0);
                                v1.RefVertex = ret[v0.RefVertex];
                                offset.Add(v1);
                            }
                        }
                        m.OffsetList.AddRange(offset);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 指定した三角形の極性反転したコピーを生成する。
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="mvTable"></param>
        /// <param name="arr">面リスト</param>
        public static void AddMirrorFace(Pmx pmx, Dictionary<PmxVertex, PmxVertex> mvTable, PmxFace[] arr)
        {
            if (arr.Length < 0) return;

            // Used as a set of the faces to mirror, looked up by face object.
            var arrIxTable = CP.ArrayToTable(arr);

            // マテリアル間を走査して三角形インデックスを法線反転して登録
            for (int i = 0; i < pmx.MaterialList.Count; i++)
            {
                var m = pmx.MaterialList[i];
                // New faces are new objects not in arrIxTable, so although FaceList grows during
                // this loop they are never mirrored again.
                for (int j = 0; j < m.FaceList.Count; j++)
                {
                    if (arrIxTable.ContainsKey(m.FaceList[j]))
                    {
                        PmxFace f0 = m.FaceList[j];
                        PmxFace f1 = new PmxFace();
                        // Swapping V1 and V2 reverses the winding, which keeps the face facing
                        // outward after the X flip.
                        f1.V0 = f0.V0;
                        f1.V1 = f0.V2;
                        f1.V2 = f0.V1;

                        // Vertices without an entry in mvTable keep the original vertex, so the
                        // mirrored face can share vertices with the original.
                        if (mvTable != null)
                        {
                            if (mvTable.ContainsKey(f1.V0)) f1.V0 = mvTable[f1.V0];
                            if (mvTable.ContainsKey(f1.V1)) f1.V1 = mvTable[f1.V1];
                            if (mvTable.ContainsKey(f1.V2)) f1.V2 = mvTable[f1.V2];
                        }

                        // The mirrored face is added to the same material as its source.
                        m.FaceList.Add(f1);
                    }
                }
            }
        }

        /// <summary>
        /// 指定ボーンをX反転した複製を末尾に追加登録する。
        /// 複製ボーンの参照先は、対応する複製ボーンがあればそれに付け替える。
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="bx"></param>
        /// <returns></returns>
        public static Dictionary<PmxBone, PmxBone> AddMirrorBone(Pmx pmx, int[] bx)
        {
            // ( 元ボーン, 反転ボーン ) の関係を戻す。
            var ret = new Dictionary<PmxBone, PmxBone>(bx.Length);

            if (bx.Length == 0) return ret;

            // org keeps the copies in selection order so the second pass can rewire them after
            // they are all in ret.
            var org = new List<PmxBone>(bx.Length);
            var tbl = new Dictionary<int, int>();

            // The list length before appending; copy i lands at index mx + i.
            int mx = pmx.BoneList.Count;
            // 元ボーンの参照を残すリストを用意してからボーンを追加する
            for (int i = 0; i < bx.Length; i++)
            {
                PmxBone bone = pmx.BoneList[bx[i]];
                PmxBone mirror = bone.Clone();
                mirror.Position.X = -(mirror.Position.X);
                mirror.To_Offset.X = -(mirror.To_Offset.X);
                // Names the copy with CreateMirrorName; position and tail offset have their X
                // negated.
                mirror.Name = CreateMirrorName(mirror.Name, true);
                // Links are first copied straight from the original so the next pass can look each
                // one up in ret.
                mirror.RefParent = bone.RefParent;
                mirror.RefTo_Bone = bone.RefTo_Bone;
                mirror.RefAddParent = bone.RefAddParent;

                mirror.IK.RefTarget = bone.IK.RefTarget;
                for (int j = 0; j < mirror.IK.LinkList.Count; j++)
                {
                    mirror.IK.LinkList[j].RefBone = bone.IK.LinkList[j].RefBone;
                }

                org.Add(mirror);
                ret.Add(bone, mirror);
                // tbl maps each original bone index to its copy's index, e.g. with 50 bones the
                // second selected bone's copy gets 51.
                pmx.BoneList.Add(mirror);

                // 付与親インデックス対応付け登録
                tbl.Add(bx[i], mx + i);
            }

            // オブジェクトの参照先を対象物同士に付け替え
            for (int i = 0; i < org.Count; i++)
            {
                PmxBone bone = org[i];
                // A parent that was also mirrored is swapped for its mirror; otherwise the copy
                // keeps the original's parent.
                if (bone.RefParent != null && ret.ContainsKey(bone.RefParent)) bone.RefParent = ret[bone.RefParent];
                // A tail bone or append parent that was not mirrored is cleared, not left pointing
                // at the other side.
                if (bone.RefTo_Bone != null)
                {
                    if (ret.ContainsKey(bone.RefTo_Bone))
                        bone.RefTo_Bone = ret[bone.RefTo_Bone];
                    else
                        bone.RefTo_Bone = (PmxBone)null;
                }
                if (bone.RefAddParent != null)
                {
                    if (ret.ContainsKey(bone.RefAddParent))
                        bone.RefAddParent = ret[bone.RefAddParent];
                    else
                        bone.RefAddParent = (PmxBone)null;
                }

                // IK系の参照も更新
                if (bone.IK != null)
                {
                    // IK target and link bones are swapped for mirrors where one exists and left
                    // unchanged otherwise.
                    if (bone.IK.RefTarget != null && ret.ContainsKey(bone.IK.RefTarget))
                    {
                        bone.IK.RefTarget = ret[bone.IK.RefTarget];
                    }
                    for (int j = 0; j < bone.IK.LinkList.Count; j++)
                    {
                        PmxIK.IKLink link = bone.IK.LinkList[j];
                        if (link.RefBone != null && ret.ContainsKey(link.RefBone))
                        {
                            link.RefBone = ret[link.RefBone];
                        }
                        if (link.IsLimit)
                        {
                            // 角度制限反転
                            float tmp = link.Low.Y;
                            // Y and Z limits are negated and swapped so Low stays below High:
                            // Low.Y -10 and High.Y 30 become -30 and 10. X limits are unchanged.
                            float tmp2 = link.High.Y;
                            link.Low.Y = -tmp2;
                            link.High.Y = -tmp;
                            float tmp3 = link.Low.Z;
                            float tmp4 = link.High.Z;
                            link.Low.Z = -tmp4;
                            link.High.Z = -tmp3;
                        }
                    }
                }
            }

            // 左右対称ボーンのミラーインデックスを取得
            var mirrorBoneIxArr = GetMirrorBoneIndex(pmx.BoneList, 0.0f);

            // 付与親インデックスが捕捉したものと一致する場合は、付与親フラグとインデックスを入れる
            for (int i = 0; i < pmx.BoneList.Count; i++)
            {
                var bone = pmx.BoneList[i];

                // 付与親インデックス
                int ix = bone.AddParent;
                // Finds bones whose append parent index is one of the originally selected bones.
                if (tbl.ContainsKey(ix))
                {
                    // 捕捉している情報に合致する場合は、左右対称を付与親とする。
                    var mb = pmx.BoneList.SafeGet(mirrorBoneIxArr[i]);
                    // The bone matched as the mirror of such a bone, if any, gets the same append
                    // flags and uses the copy of that append parent.
                    if (mb != null)
                    {
                        mb.SetFlag(PmxBone.BoneFlags.AppendLocal, bone.GetFlag(PmxBone.BoneFlags.AppendLocal));
                        mb.SetFlag(PmxBone.BoneFlags.AppendRotation, bone.GetFlag(PmxBone.BoneFlags.AppendRotation));
                        mb.SetFlag(PmxBone.BoneFlags.AppendTranslation, bone.GetFlag(PmxBone.BoneFlags.AppendTranslation));
                        // tbl turns the original append parent index into the index of its copy,
                        // and the reference is set from the same index.
                        mb.AddParent = tbl[ix];
                        mb.RefAddParent = pmx.BoneList[mb.AddParent];
                    }
                }
            }

            return ret;
        }
        #endregion
    }
}
