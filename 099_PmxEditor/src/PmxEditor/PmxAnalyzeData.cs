/*
 * Runs a fixed set of consistency checks over a PMX model and keeps the results as read-only
 * properties. Model-level problems become flags, vertex and face problems become counts, and
 * problems with materials, bones, morphs, display nodes, rigid bodies, joints and soft bodies
 * become index arrays. The constructor and Update run every check in one pass, section by section.
 * Each section fills local lists and copies them into the properties at its end. The model is kept
 * in AnalyzePmx, so calling Update with no argument re-checks the same model after edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMX = PmxEditor.PmxS;
using PmxLib;
using System.IO;
namespace PmxEditor
{
    /// <summary>
    /// 内部用
    /// </summary>
    class PmxAnalyzeData
    {
        public PMX AnalyzePmx
        {
            get;
            private set;
        }

        /// <summary>
        /// 追加UV数が範囲外(0～4以外)である場合にtrue
        /// </summary>
        public bool BadUVACount
        {
            get;
            private set;
        }

        /// <summary>
        /// モデル名が空である場合にtrue
        /// </summary>
        public bool ModelNameEmpty
        {
            get;
            private set;
        }

        /// <summary>
        /// モデルコメントが空の場合にtrue
        /// </summary>
        public bool CommentEmpty
        {
            get;
            private set;
        }

        /// <summary>
        /// 無効法線を参照している頂点の数
        /// </summary>
        public int InvalidNormalCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 無効なウェイトを持つ頂点の数(範囲外ボーン参照)
        /// </summary>
        public int InvalidWeightCount
        {
            get;
            private set;
        }

        /// <summary>
        /// SDEFのパラメータが空であり、SDEFの恩恵を受けない頂点の数
        /// </summary>
        public int SDEFEmptyCount
        {
            get;
            private set;
        }

        /// <summary>
        /// SDEFをサポートしないソフトなどでパラメータが計算がおかしなことになる頂点の数
        /// </summary>
        public int SDEFBadBoneRefferCount
        {
            get;
            private set;
        }

        /// <summary>
        /// どの面からも参照されない頂点の数
        /// </summary>
        public int NonRefFaceVertexCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 範囲外の頂点を参照する面の数
        /// </summary>
        public int BadRefFaceCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 面の法線が逆向きである可能性の高い面の数
        /// </summary>
        public int BadFaceCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 重複面である可能性の高い面の数
        /// </summary>
        public int DupliFaceCount
        {
            get;
            private set;
        }

        /// <summary>
        /// 材質名が設定されていない材質のインデックス
        /// </summary>
        public int[] NameEmptyMaterials
        {
            get;
            private set;
        }

        /// <summary>
        /// 材質名が重複している材質のインデックス
        /// </summary>
        public int[] NameDupliMaterials
        {
            get;
            private set;
        }

        /// <summary>
        /// 面が設定されていない材質のインデックス
        /// </summary>
        public int[] NonFaceMaterials
        {
            get;
            private set;
        }
        
        /// <summary>
        /// テクスチャが存在しない材質のインデックス
        /// </summary>
        public int[] NonExistTexMaterials
        {
            get;
            private set;
        }
        
        /// <summary>
        /// スフィアテクスチャが存在しない材質のインデックス
        /// </summary>
        public int[] NonExistSphereTexMaterials
        {
            get;
            private set;
        }
        
        /// <summary>
        /// ToonTextureが存在しない材質のインデックス
        /// </summary>
        public int[] NonExistToonTexMaterials
        {
            get;
            private set;
        }

        /// <summary>
        /// スフィアテクスチャはあるがモードがNoneの材質のインデックス
        /// </summary>
        public int[] NoneSphereModeMaterials
        {
            get;
            private set;
        }

        /// <summary>
        /// すべての材質の面数の合計
        /// </summary>
        public int MaterialSumFaceCount
        {
            get;
            private set;
        }

        /// <summary>
        /// すべての材質の面数の合計が、モデルの面数と不一致な場合にtrue
        /// </summary>
        public bool InvalidMaterialSumFace
        {
            get;
            private set;
        }

        /// <summary>
        /// PMXファイルのボーン数が0の場合にtrue
        /// </summary>
        public bool ZeroBone
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が設定されていないボーンのインデックス
        /// </summary>
        public int[] NameEmptyBones
        {
            get;
            private set;
        }
        /// <summary>
        /// 名前の重複しているボーンのインデックス
        /// </summary>
        public int[] NameDupliBones
        {
            get;
            private set;
        }

        /// <summary>
        /// 不正な変形レベルのボーンのインデックス
        /// </summary>
        public int[] IllegalRefferBones
        {
            get;
            private set;
        }

        /// <summary>
        /// ボーン階層が不正(子が親より手前にある)となっているボーンのインデックス
        /// </summary>
        public int[] IllegalOrderBones
        {
            get;
            private set;
        }

        /// <summary>
        /// ボーン親参照が存在しないボーンのインデックス
        /// </summary>
        public int[] NullParentBones
        {
            get;
            private set;
        }

        /// <summary>
        /// 付与親が不正な状態になってるボーンのインデックス
        /// </summary>
        public int[] IllegalOrderAppendBones
        {
            get;
            private set;
        }

        /// <summary>
        /// 付与親参照が存在しないボーンのインデックス
        /// </summary>
        public int[] NullParentAppendBones
        {
            get;
            private set;
        }

        /// <summary>
        /// 接続先参照が存在しないボーンのインデックス
        /// </summary>
        public int[] NullToBones
        {
            get;
            private set;
        }

        /// <summary>
        /// 付与親参照が設定されていないボーンのインデックス
        /// </summary>
        public int[] NullAppendParentBones
        {
            get;
            private set;
        }

        /// <summary>
        /// IkTarget参照が存在しないボーンのインデックス
        /// </summary>
        public int[] NullIKTargetBones
        {
            get;
            private set;
        }

        /// <summary>
        /// Ikリンク参照が存在しないボーンのインデックス
        /// </summary>
        public int[] NullIKLinkBones
        {
            get;
            private set;
        }


        /// <summary>
        /// 名前が設定されていないモーフのインデックス
        /// </summary>
        public int[] NameEmptyMorphs
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が重複しているモーフのインデックス
        /// </summary>
        public int[] NameDupliMorphs
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 参照インデックスが現存しないモーフのインデックス
        /// </summary>
        public int[] IllegalRefferMorphs
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が設定されていないノードのインデックス
        /// </summary>
        public int[] NameEmptyNodes
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が重複しているノードのインデックス
        /// </summary>
        public int[] NameDupliNodes
        {
            get;
            private set;
        }

        /// <summary>
        /// ノードに登録されないボーンのインデックス
        /// </summary>
        public int[] UnregisterNodeBones
        {
            get;
            private set;
        }

        /// <summary>
        /// ノードに登録されないモーフのインデックス
        /// </summary>
        public int[] UnregisterNodeMorphs
        {
            get;
            private set;
        }

        /// <summary>
        /// ノードに重複して登録されるボーンのインデックス
        /// </summary>
        public int[] DupliRegisterNodeBones
        {
            get;
            private set;
        }

        /// <summary>
        /// ノードに重複して登録されるモーフのインデックス
        /// </summary>
        public int[] DupliRegisterNodeMorphs
        {
            get;
            private set;
        }

        /// <summary>
        /// ボーン参照が無いノードのインデックス
        /// </summary>
        public int[] NullRefferNodeBones
        {
            get;
            private set;
        }

        /// <summary>
        /// モーフ参照が無いノードのインデックス
        /// </summary>
        public int[] NullRefferNodeMorphs
        {
            get;
            private set;
        }

        /// <summary>
        /// 表情ノードにモーフ以外の要素が含まれている場合にtrue
        /// </summary>
        public bool ContainBoneExpNode
        {
            get;
            private set;
        }

        /// <summary>
        /// ルートノード、もしくは表情ノードがない場合にtrue
        /// </summary>
        public bool IllegalSystemNode
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が設定されていない剛体のインデックス
        /// </summary>
        public int[] NameEmptyBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が重複している剛体のインデックス
        /// </summary>
        public int[] NameDupliBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// 参照ボーンが存在しない剛体のインデックス
        /// </summary>
        public int[] NullRefferBoneBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が設定されていないジョイントのインデックス
        /// </summary>
        public int[] NameEmptyJoints
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が重複しているジョイントのインデックス
        /// </summary>
        public int[] NameDupliJoints
        {
            get;
            private set;
        }

        /// <summary>
        /// 参照剛体Aが存在しないジョイントのインデックス
        /// </summary>
        public int[] NullRefferBodyAJoints
        {
            get;
            private set;
        }

        /// <summary>
        /// 参照剛体Bが存在しないジョイントのインデックス
        /// </summary>
        public int[] NullRefferBodyBJoints
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が設定されていないソフトボディのインデックス
        /// </summary>
        public int[] NameEmptySoftBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// 名前が重複しているソフトボディのインデックス
        /// </summary>
        public int[] NameDupliSoftBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// 参照材質が存在しないソフトボディのインデックス
        /// </summary>
        public int[] NullRefferMaterialSoftBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// 参照剛体が存在しないソフトボディのインデックス
        /// </summary>
        public int[] NullRefferBodySoftBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// 参照頂点番号が存在しないソフトボディのインデックス
        /// </summary>
        public int[] NullRefferVertexSoftBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// 重複参照頂点を持つソフトボディのインデックス
        /// </summary>
        public int[] DupliRefferVertexSoftBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// 参照面不一致ソフトボディのインデックス
        /// </summary>
        public int[] BadFaceMaterialRefferSoftBodys
        {
            get;
            private set;
        }

        /// <summary>
        /// Runs the full analysis at once; passing null here leaves every result at its default.
        /// </summary>
        public PmxAnalyzeData(PMX pmx)
        {
            Update(pmx);
        }

        /// <summary>
        /// A null argument re-analyzes the stored model. If no model was ever stored, the method
        /// returns and every result keeps its default of false, zero or a null array, so callers
        /// must handle null arrays in that case.
        /// </summary>
        public void Update(PMX pmx = null)
        {
            if (pmx != null)
                AnalyzePmx = pmx;
            if (AnalyzePmx == null)
                return;

            var pmx2 = AnalyzePmx;

            // Only 0 to 4 additional UV sets are accepted; a count of 5 or -1, for example, sets
            // the flag.
            this.BadUVACount = pmx2.Header.ElementFormat.UVACount < 0 || 4 < pmx2.Header.ElementFormat.UVACount;
            this.ModelNameEmpty = string.IsNullOrEmpty(pmx2.ModelInfo.ModelName);
            this.CommentEmpty = string.IsNullOrEmpty(pmx2.ModelInfo.Comment);


            //頂点
            {
                this.InvalidNormalCount = CE.CheckInvalidVertexNormal(pmx2.VertexList).Count;

                // These counters are reset because Update can run again on the same instance; the
                // other results are simply replaced.
                this.InvalidWeightCount = 0;
                this.SDEFEmptyCount = 0;
                for (int i = 0; i < pmx2.VertexList.Count; i++)
                {
                    var vert = pmx2.VertexList[i];
                    var wType = vert.Deform;
                    // Deform types without a case below get no weight check. Each vertex adds at
                    // most one to InvalidWeightCount, however many of its bone references fail.
                    switch (wType)
                    {
                        case PmxVertex.DeformType.BDEF1:
                            if (!CP.InRange(pmx2.BoneList, vert.Weight[0].Bone))
                                InvalidWeightCount++;
                            break;
                        case PmxVertex.DeformType.BDEF2:
                            // The second bone is checked only when the first passes, which keeps
                            // the count at one per vertex.
                            if (!CP.InRange(pmx2.BoneList, vert.Weight[0].Bone))
                                InvalidWeightCount++;
                            else
                                if (!CP.InRange(pmx2.BoneList, vert.Weight[1].Bone))
                                    InvalidWeightCount++;
                            break;
                        case PmxVertex.DeformType.BDEF4:
                            // Every entry of Weight is checked, and the loop stops at the first
                            // failing one.
                            for (int j = 0; j < vert.Weight.Length; j++)
                            {
                                if (!CP.InRange(pmx2.BoneList, vert.Weight[j].Bone))
                                {
                                    InvalidWeightCount++;
                                    break;
                                }
                            }
                            break;
                        case PmxVertex.DeformType.SDEF:
                            if (!CP.InRange(pmx2.BoneList, vert.Weight[0].Bone))
                                InvalidWeightCount++;
                            else
                                if (!CP.InRange(pmx2.BoneList, vert.Weight[1].Bone))
                                    InvalidWeightCount++;

                            // An SDEF vertex whose C0, R0 and R1 are all exactly zero counts as
                            // empty, so one vertex can add to both counters.
                            if (vert.C0 == SlimDX.Vector3.Zero && vert.R0 == SlimDX.Vector3.Zero && vert.R1 == SlimDX.Vector3.Zero)
                                SDEFEmptyCount++;
                            break;
                    }

                }

                // These two counts come from CE calls made after the weight loop; only the sizes
                // of their results are kept.
                this.NonRefFaceVertexCount = CE.GetNonRefferFaceVertex(pmx2).Length;
                this.SDEFBadBoneRefferCount = CE.GetSDEFVertex_BadBoneReffer(pmx2).Count;
            }

            //面
            {
                // null is passed as the second argument to both CE calls, and only the lengths of
                // their results are stored.
                this.BadFaceCount = CE.GetBadFaceIndices(pmx2, null).Length;
                this.DupliFaceCount = CE.GetDuplicateFaceIndices(pmx2, null).Length;
                
                this.BadRefFaceCount = 0;
                // Each entry of FaceList is tested against VertexList on its own, so this counts
                // failing entries of FaceList.
                for (int i = 0; i < pmx2.FaceList.Count; i++)
                {
                    if (!CP.InRange(pmx2.VertexList, pmx2.FaceList[i]))
                        BadRefFaceCount++;
                }
            }

            //材質
            {
                var nameEmpty = new List<int>();
                var faceEmpty = new List<int>();
                var nonTex = new List<int>();
                var nonSph = new List<int>();
                var nonToon = new List<int>();
                var noneSphTex = new List<int>();
                var dupli = new List<int>();
                this.MaterialSumFaceCount = 0;

                // The table is indexed by name, and its entry is compared with the loop index. A
                // material is listed as a duplicate when the entry for its name is a different
                // index, so the material whose own index is stored is never listed, and three
                // equal names yield two entries. Empty names are skipped here because the
                // empty-name list reports them. Every later section uses the same rule.
                var table = CP.ListToTable(pmx2.MaterialList, x => pmx2.MaterialList[x].Name);
                // Texture paths are resolved against the model's folder. When FilePath is empty
                // the prefix is empty too, and File.Exists resolves the name against the process's
                // current directory.
                string texFolder = string.IsNullOrEmpty(pmx2.FilePath) ? "" : Path.GetDirectoryName(pmx2.FilePath) + @"\";
                for (int i = 0; i < pmx2.MaterialList.Count; i++)
                {
                    var mat = pmx2.MaterialList[i];
                    // This sum is compared against the model's face count after the loop.
                    MaterialSumFaceCount += mat.FaceCount;

                    if (string.IsNullOrEmpty(mat.Name))
                        nameEmpty.Add(i);

                    if (!string.IsNullOrEmpty(mat.Name) && table.ContainsKey(mat.Name) && table[mat.Name] != i)
                        dupli.Add(i);

                    // A zero or negative face count both mark the material as having no faces.
                    if (mat.FaceCount <= 0)
                        faceEmpty.Add(i);

                    if (!string.IsNullOrEmpty(mat.Tex) && !File.Exists(texFolder + mat.Tex))
                        nonTex.Add(i);

                    // The sphere mode is checked only when a sphere file name is set, so a None
                    // mode with no sphere file is not listed.
                    if (!string.IsNullOrEmpty(mat.Sphere))
                    {
                        if (!File.Exists(texFolder + mat.Sphere))
                            nonSph.Add(i);
                        if (mat.SphereMode == PmxMaterial.SphereModeType.None)
                            noneSphTex.Add(i);
                    }

                    // Toon names accepted by SystemToon.IsSystemToon are not looked up on disk.
                    if (!string.IsNullOrEmpty(mat.Toon) && !SystemToon.IsSystemToon(mat.Toon) && !File.Exists(texFolder + mat.Toon))
                        nonToon.Add(i);
                }

                // The material sum is compared with the raw number of entries in FaceList, so both
                // must count the same unit for the flag to stay false.
                this.InvalidMaterialSumFace = MaterialSumFaceCount != pmx2.FaceList.Count;
                this.NameEmptyMaterials = nameEmpty.ToArray();
                this.NameDupliMaterials = dupli.ToArray();
                this.NonFaceMaterials = faceEmpty.ToArray();
                this.NonExistTexMaterials = nonTex.ToArray();
                this.NonExistSphereTexMaterials = nonSph.ToArray();
                this.NonExistToonTexMaterials = nonToon.ToArray();
                this.NoneSphereModeMaterials = noneSphTex.ToArray();

                // ToArray has already copied the lists, so clearing them does not touch the stored
                // results.
                nameEmpty.Clear();
                dupli.Clear();
            }

            //ボーン
            {
                var nameEmpty = new List<int>();
                var illegalOrder = new List<int>();
                var parentNull = new List<int>();
                var illegalOrderAppend = new List<int>();
                var parentAppendNull = new List<int>();
                var toNull = new List<int>();
                var appendParentNull = new List<int>();
                var ikTargetNull = new List<int>();
                var ikLinkNull = new List<int>();
                var dupli = new List<int>();
                var table = CP.ListToTable(pmx2.BoneList, x => pmx2.BoneList[x].Name);
                for (int i = 0; i < pmx2.BoneList.Count; i++)
                {
                    var bone = pmx2.BoneList[i];

                    if (string.IsNullOrEmpty(bone.Name))
                        nameEmpty.Add(i);

                    if (!string.IsNullOrEmpty(bone.Name) && table.ContainsKey(bone.Name) && table[bone.Name] != i)
                        dupli.Add(i);

                    // A parent of -1 means no parent and is not checked. A parent that fails
                    // CP.InRange, or that equals the bone itself, goes to NullParentBones and
                    // skips the order check.
                    if (bone.Parent != -1)
                    {
                        if (!CP.InRange(pmx2.BoneList, bone.Parent) || bone.Parent == i)
                        {
                            parentNull.Add(i);
                        }
                        else
                        {
                            var parent = pmx2.BoneList[bone.Parent];
                            bool parentIkLink = parent.GetFlag(PmxBone.BoneFlags.IKLink);
                            // A bone that is not an IK link under an IK-link parent is always
                            // listed. When both flags match, the parent must not have a higher
                            // Level, and at equal Level must not have a larger index. For example,
                            // bone 3 whose parent is bone 5 on the same Level is listed, while
                            // bone 5 under bone 3 passes. An IK-link child under a non-IK-link
                            // parent gets no order check.
                            bool boneIkLink = bone.GetFlag(PmxBone.BoneFlags.IKLink);
                            if (parentIkLink && !boneIkLink) //IKリンクが親となっているのにそれが一般ボーンのはずはない。
                                illegalOrder.Add(i);
                            else if (parentIkLink == boneIkLink) //どちらもIK下であるか、ともにIK下でないのならば順番を見る。
                            {
                                if (parent.Level > bone.Level) //レベルで見る。親のレベルが子を越えるようであればおかしい。
                                    illegalOrder.Add(i);
                                else if (parent.Level == bone.Level) //レベルが同じならば順番で見る。親のほうが後ろに来ているようであればおかしい。
                                    if (bone.Parent > i)
                                        illegalOrder.Add(i);
                            }
                        }
                    }

                    // The append parent goes through the same self, range and order rules as the
                    // ordinary parent, but its results go to the append lists.
                    if (bone.AddParent != -1) //付与親は設定されてない場合もあるので不具合とは言い難い
                    {
                        if (!CP.InRange(pmx2.BoneList, bone.AddParent) || bone.AddParent == i)
                        {
                            parentAppendNull.Add(i);
                        }
                        else
                        {
                            var parent = pmx2.BoneList[bone.AddParent];
                            bool parentIkLink = parent.GetFlag(PmxBone.BoneFlags.IKLink);
                            bool boneIkLink = bone.GetFlag(PmxBone.BoneFlags.IKLink);
                            if (parentIkLink && !boneIkLink) //IKリンクが親となっているのにそれが一般ボーンのはずはない。
                                illegalOrderAppend.Add(i);
                            else if (parentIkLink == boneIkLink) //どちらもIK下であるか、ともにIK下でないのならば順番を見る。
                            {
                                if (parent.Level > bone.Level) //レベルで見る。親のレベルが子を越えるようであればおかしい。
                                    illegalOrderAppend.Add(i);
                                else if (parent.Level == bone.Level) //レベルが同じならば順番で見る。親のほうが後ろに来ているようであればおかしい。
                                    if (bone.AddParent > i)
                                        illegalOrderAppend.Add(i);
                            }
                        }
                    }

                    if (bone.GetFlag(PmxBone.BoneFlags.Connected))
                    {
                        // A To_Bone of -1 is allowed; only other values that fail CP.InRange are
                        // listed.
                        if (bone.To_Bone != -1 && !CP.InRange(pmx2.BoneList, bone.To_Bone))
                            toNull.Add(i);
                    }
                    if (bone.GetFlag(PmxBone.BoneFlags.AppendRotate) || bone.GetFlag(PmxBone.BoneFlags.AppendMove))
                    {
                        // Unlike the check above, an AddParent of -1 is not skipped here, so any
                        // bone with an append flag is tested whatever AddParent holds.
                        if (!CP.InRange(pmx2.BoneList, bone.AddParent))
                            appendParentNull.Add(i);
                    }
                    if (bone.GetFlag(PmxBone.BoneFlags.HasIK))
                    {
                        // A bone flagged HasIK whose IK is null is not checked. The link loop
                        // stops at the first failing link, so a bone appears at most once in
                        // NullIKLinkBones. The target check is separate, so one bone can appear in
                        // both lists.
                        if (bone.IK != null)
                        {
                            if (!CP.InRange(pmx2.BoneList, bone.IK.Target))
                                ikTargetNull.Add(i);
                            for (int j = 0; j < bone.IK.LinkList.Count; j++)
                            {
                                if (!CP.InRange(pmx2.BoneList, bone.IK.LinkList[j].Bone))
                                {
                                    ikLinkNull.Add(i);
                                    break;
                                }
                            }
                        }
                    }
                }

                this.ZeroBone = pmx2.BoneList.Count == 0;
                // This list comes from CE.GetIllegalBoneReffer over the bone list, not from the
                // loop above.
                this.IllegalRefferBones = CE.GetIllegalBoneReffer(pmx2.BoneList).ToArray();
                this.NameEmptyBones = nameEmpty.ToArray();
                this.NameDupliBones = dupli.ToArray();
                this.IllegalOrderBones = illegalOrder.ToArray();
                this.NullParentBones = parentNull.ToArray();
                this.IllegalOrderAppendBones = illegalOrderAppend.ToArray();
                this.NullParentAppendBones = parentAppendNull.ToArray();
                this.NullToBones = toNull.ToArray();
                this.NullAppendParentBones = appendParentNull.ToArray();
                this.NullIKTargetBones = ikTargetNull.ToArray();
                this.NullIKLinkBones = ikLinkNull.ToArray();

                nameEmpty.Clear();
                dupli.Clear();
            }

            //モーフ
            {
                var nameEmpty = new List<int>();
                var illegalReffer = new List<int>();
                var dupli = new List<int>();
                var table = CP.ListToTable(pmx2.MorphList, x => pmx2.MorphList[x].Name);
                for (int i = 0; i < pmx2.MorphList.Count; i++)
                {
                    var morph = pmx2.MorphList[i];

                    if (string.IsNullOrEmpty(morph.Name))
                        nameEmpty.Add(i);

                    if (!string.IsNullOrEmpty(morph.Name) && table.ContainsKey(morph.Name) && table[morph.Name] != i)
                        dupli.Add(i);

                    // The morph's type flags decide which list each BaseIndex is tested against,
                    // and the first matching flag wins. Vertex and UV morphs use VertexList, bone
                    // morphs BoneList, impulse morphs BodyList, material morphs MaterialList with
                    // -1 accepted, and group and flip morphs MorphList. Each failing branch
                    // breaks, so a morph is listed at most once, and a morph with none of these
                    // flags gets no check.
                    for (int j = 0; j < morph.OffsetList.Count; j++)
                    {
                        int refInd = morph.OffsetList[j].BaseIndex;
                        if (morph.IsVertex || morph.IsUV)
                        {
                            if (!CP.InRange(pmx2.VertexList, refInd))
                            {
                                illegalReffer.Add(i);
                                break;
                            }
                        }
                        else if (morph.IsBone)
                        {
                            if (!CP.InRange(pmx2.BoneList, refInd))
                            {
                                illegalReffer.Add(i);
                                break;
                            }
                        }
                        else if (morph.IsImpulse)
                        {
                            if (!CP.InRange(pmx2.BodyList, refInd))
                            {
                                illegalReffer.Add(i);
                                break;
                            }
                        }
                        else if (morph.IsMaterial)
                        {
                            if (refInd != -1 && !CP.InRange(pmx2.MaterialList, refInd))
                            {
                                illegalReffer.Add(i);
                                break;
                            }
                        }
                        else if (morph.IsGroup || morph.IsFlip)
                        {
                            if (!CP.InRange(pmx2.MorphList, refInd))
                            {
                                illegalReffer.Add(i);
                                break;
                            }
                        }

                    }

                }

                this.NameEmptyMorphs = nameEmpty.ToArray();
                this.NameDupliMorphs = dupli.ToArray();
                this.IllegalRefferMorphs = illegalReffer.ToArray();

                nameEmpty.Clear();
            }

            //ノード
            {
                var unregBones = new List<int>();
                var unregMorphs = new List<int>();
                var nameEmpty = new List<int>();
                var dupreBones = new List<int>();
                var dupreMorphs = new List<int>();
                var nullBones = new List<int>();
                var nullMorphs = new List<int>();
                var dupli = new List<int>();
                // regBones and regMorphs map a bone or morph index to the first node that
                // registers it; any later registration of the same index counts as a duplicate.
                var regBones = new Dictionary<int, int>();
                var regMorphs = new Dictionary<int, int>();

                var table = CP.ListToTable(pmx2.NodeList, x => pmx2.NodeList[x].Name);

                for (int i = 0; i < pmx2.NodeList.Count; i++)
                {
                    var node = pmx2.NodeList[i];

                    if (string.IsNullOrEmpty(node.Name))
                        nameEmpty.Add(i);

                    if (!string.IsNullOrEmpty(node.Name) && table.ContainsKey(node.Name) && table[node.Name] != i)
                        dupli.Add(i);

                    for (int j = 0; j < node.ElementList.Count; j++)
                    {
                        var elem = node.ElementList[j];

                        if (elem.ElementType == PmxNode.ElementType.Bone)
                        {
                            // Duplicates are recorded by element index, not node index, once for
                            // each extra registration, so a bone registered in three places
                            // appears twice. Indices enter the tables before any range check, so
                            // out-of-range ones are registered as well.
                            if (!regBones.ContainsKey(elem.Index))
                                regBones.Add(elem.Index, i);
                            else
                                dupreBones.Add(elem.Index);
                        }
                        else if (elem.ElementType == PmxNode.ElementType.Morph)
                        {
                            if (!regMorphs.ContainsKey(elem.Index))
                                regMorphs.Add(elem.Index, i);
                            else
                                dupreMorphs.Add(elem.Index);
                        }
                    }

                    // This second pass checks references. Its break leaves the whole element loop,
                    // so a node is listed at most once, and elements after its first bad one are
                    // not checked. For example, a node with a bad bone followed by a bad morph
                    // appears only in NullRefferNodeBones.
                    for (int j = 0; j < node.ElementList.Count; j++)
                    {
                        var elem = node.ElementList[j];

                        if (elem.ElementType == PmxNode.ElementType.Bone)
                        {
                            if (!CP.InRange(pmx2.BoneList, elem.Index))
                            {
                                nullBones.Add(i); break;
                            }
                        }
                        else if (elem.ElementType == PmxNode.ElementType.Morph)
                        {
                            if (!CP.InRange(pmx2.MorphList, elem.Index))
                            {
                                nullMorphs.Add(i); break;
                            }
                        }
                    }
                }

                // Only bones carrying DispFrameControlled must be registered in a node, while
                // every morph must be.
                for (int i = 0; i < pmx2.BoneList.Count; i++)
                {
                    if (pmx2.BoneList[i].GetFlag(PmxBone.BoneFlags.DispFrameControlled) && !regBones.ContainsKey(i))
                        unregBones.Add(i);
                }

                for (int i = 0; i < pmx2.MorphList.Count; i++)
                {
                    if (!regMorphs.ContainsKey(i))
                        unregMorphs.Add(i);
                }

                this.NameEmptyNodes = nameEmpty.ToArray();
                this.NameDupliNodes = dupli.ToArray();
                this.UnregisterNodeBones = unregBones.ToArray();
                this.UnregisterNodeMorphs = unregMorphs.ToArray();
                this.DupliRegisterNodeBones = dupreBones.ToArray();
                this.DupliRegisterNodeMorphs = dupreMorphs.ToArray();
                this.NullRefferNodeBones = nullBones.ToArray();
                this.NullRefferNodeMorphs = nullMorphs.ToArray();

                ContainBoneExpNode = false;
                // When there is no ExpNode the flag stays false, and the missing node is reported
                // through IllegalSystemNode instead.
                if (pmx2.ExpNode != null)
                {
                    for (int i = 0; i < pmx2.ExpNode.ElementList.Count; i++)
                    {
                        if (pmx2.ExpNode.ElementList[i].ElementType != PmxLib.PmxNode.ElementType.Morph)
                        {
                            ContainBoneExpNode = true;
                            break;
                        }
                    }
                }

                // Both the root node and the expression node must exist for this flag to be false.
                IllegalSystemNode = pmx2.RootNode == null || pmx2.ExpNode == null;
            }


            //剛体
            {
                var nameEmpty = new List<int>();
                var nullBone = new List<int>();
                var dupli = new List<int>();
                var table = CP.ListToTable(pmx2.BodyList, x => pmx2.BodyList[x].Name);
                for (int i = 0; i < pmx2.BodyList.Count; i++)
                {
                    var body = pmx2.BodyList[i];

                    if (string.IsNullOrEmpty(body.Name))
                        nameEmpty.Add(i);

                    if (!string.IsNullOrEmpty(body.Name) && table.ContainsKey(body.Name) && table[body.Name] != i)
                        dupli.Add(i);

                    // A Bone of -1 is accepted, so a body tied to no bone is not listed.
                    if (body.Bone != -1 && !CP.InRange(pmx2.BoneList, body.Bone))
                        nullBone.Add(i);
                }

                this.NameEmptyBodys = nameEmpty.ToArray();
                this.NameDupliBodys = dupli.ToArray();
                this.NullRefferBoneBodys = nullBone.ToArray();
            }


            //ジョイント
            {
                var nameEmpty = new List<int>();
                var nullBodyA = new List<int>();
                var nullBodyB = new List<int>();
                var dupli = new List<int>();
                var table = CP.ListToTable(pmx2.JointList, x => pmx2.JointList[x].Name);

                for (int i = 0; i < pmx2.JointList.Count; i++)
                {
                    var joint = pmx2.JointList[i];

                    if (string.IsNullOrEmpty(joint.Name))
                        nameEmpty.Add(i);

                    if (!string.IsNullOrEmpty(joint.Name) && table.ContainsKey(joint.Name) && table[joint.Name] != i)
                        dupli.Add(i);

                    // Both body references are tested, with no exception made for -1.
                    if (!CP.InRange(pmx2.BodyList, joint.BodyA))
                        nullBodyA.Add(i);
                    if (!CP.InRange(pmx2.BodyList, joint.BodyB))
                        nullBodyB.Add(i);
                }

                this.NameEmptyJoints = nameEmpty.ToArray();
                this.NameDupliJoints = dupli.ToArray();
                this.NullRefferBodyAJoints = nullBodyA.ToArray();
                this.NullRefferBodyBJoints = nullBodyB.ToArray();
            }

            //ソフトボディ
            {
                var nameEmpty = new List<int>();
                var nullMaterial = new List<int>();
                var nullBody = new List<int>();
                var nullVertex = new List<int>();
                var dupliVertex = new List<int>();
                var badFaceMaterial = new List<int>();
                var dupli = new List<int>();

                var table = CP.ListToTable(pmx2.SoftBodyList, x => pmx2.SoftBodyList[x].Name);

                for (int i = 0; i < pmx2.SoftBodyList.Count; i++)
                {
                    var soft = pmx2.SoftBodyList[i];

                    if (string.IsNullOrEmpty(soft.Name))
                        nameEmpty.Add(i);
                    
                    if (!string.IsNullOrEmpty(soft.Name) && table.ContainsKey(soft.Name) && table[soft.Name] != i)
                        dupli.Add(i);

                    Dictionary<int, int> matVertTable = null;
                    // A Material of -1 skips the material check and leaves matVertTable null,
                    // which turns off the face-material checks below. A material that fails
                    // CP.InRange is still passed to CE.GetMaterialToVertexIndexTable.
                    if (soft.Material != -1)
                    {
                        if (!CP.InRange(pmx2.MaterialList, soft.Material))
                            nullMaterial.Add(i);
                        matVertTable = CE.GetMaterialToVertexIndexTable(pmx2, new int[] { soft.Material });
                    }


                    bool nvex = false, badmt = false;
                    // vert collects the distinct non-negative anchor vertices so the pin loop can
                    // spot pins placed on an anchor vertex.
                    Dictionary<int, int> vert = new Dictionary<int, int>(pmx2.VertexList.Count);
                    foreach (var a in soft.BodyAnchorList)
                    {
                        if (a.Vertex >= 0 && !vert.ContainsKey(a.Vertex))
                            vert.Add(a.Vertex, 0);

                        // In the anchor loop this check has no badmt guard, so one soft body is
                        // added once for each anchor missing from the material's vertex table. The
                        // pin loop adds it only if no anchor already did.
                        if (matVertTable != null && a.Vertex >= 0 && !matVertTable.ContainsKey(a.Vertex))
                        {
                            badFaceMaterial.Add(i);
                            badmt = true;
                        }


                        // nullBody and nullVertex gain an entry for each failing anchor, so the
                        // same soft-body index can appear several times.
                        if (!CP.InRange(pmx2.BodyList, a.Body))
                            nullBody.Add(i);
                        if (!CP.InRange(pmx2.VertexList, a.Vertex))
                        {
                            nullVertex.Add(i);
                            nvex = true;
                        }

                    }
                    foreach (var a in soft.VertexPinList)
                    {
                        // Each pin that sits on an anchor vertex adds the soft body once more.
                        if (a.Vertex >= 0 && vert.ContainsKey(a.Vertex))
                            dupliVertex.Add(i);

                        if (!badmt && matVertTable != null && a.Vertex >= 0 && !matVertTable.ContainsKey(a.Vertex))
                        {
                            badFaceMaterial.Add(i);
                            badmt = true;
                        }

                        // Pins are range-checked only when no anchor failed. nvex is not set here,
                        // so each failing pin adds another entry.
                        if (!nvex && !CP.InRange(pmx2.VertexList, a.Vertex))
                            nullVertex.Add(i);
                    }
                }


                this.NameEmptySoftBodys = nameEmpty.ToArray();
                this.NameDupliSoftBodys = dupli.ToArray();
                this.NullRefferMaterialSoftBodys = nullMaterial.ToArray();
                this.NullRefferBodySoftBodys = nullBody.ToArray();
                this.NullRefferVertexSoftBodys = nullVertex.ToArray();
                this.DupliRefferVertexSoftBodys = dupliVertex.ToArray();
                this.BadFaceMaterialRefferSoftBodys = badFaceMaterial.ToArray();
            }

        }
    }
}
