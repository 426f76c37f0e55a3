/*
 * Turns the vertices of a material or of a vertex morph into individually driven bones, and builds
 * four mouth bones from the "あ" and "い" vertex morphs, working on the shared PMX model. In the
 * vertex-to-bone paths, each vertex gets one bone parented to a given bone, keyed by the English
 * name "VERTEX_<index>", rigged only to that bone, and listed in a new bone morph whose name ends
 * in "_BONE". In the mouth paths, the two morphs' offsets are split into up/down and right/left
 * groups, four bones are placed around the vertex that moves up the most, and each involved vertex
 * is reweighted between 頭 and those bones according to how far it moves in the morph. The lookup
 * helpers scan the PMX collections linearly and either return -1 or throw, depending on a flag
 * argument; the mirror helpers match positions with X negated, using exact float equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;

using System.Runtime.InteropServices;

using SlimDX;

namespace UnvisibleMaterialMorph
{
    public partial class Lib
    {
        //=====================================================
        //メソッド

        /// <summary>
        /// 与えられたマテリアルの頂点を体幹ボーン間に出現させます。
        /// モーフの頂点はモーフボーンウェイトで動かします。
        /// その際与えられたマテリアルの頂点には他にウェイトがつかないと変になります。
        /// </summary>
        /// <param name="Material">マテリアル</param>
        /// <param name="ParentBone">親とするボーン</param>
        public void MaterilaVertex2Bone(IPXMaterial Material, IPXBone ParentBone)
        {
            // Bones made in the loop are collected here and appended to PMX.Bone only after the
            // loop, so the lookups inside the loop see only bones that existed before the call.
            List<IPXBone> CreateBoneList = new List<IPXBone>();
            List<IPXVertex> MaterialVertexList = GetMaterialVertexList(Material);

            // The new bone morph goes on panel 0 and is named after the material, e.g. material
            // "eye" gives morph "eye_BONE".
            IPXMorph BoneMorph = PEStaticBuilder.Pmx.Morph();
            BoneMorph.Name = Material.Name + "_BONE";
            BoneMorph.Panel =0;
            BoneMorph.Kind = MorphKind.BoneMorph;
            // A non-negative index means a morph with this name is already present; the exception
            // is raised before anything is added to the model.
            if(GetMorphIndex(BoneMorph.Name) >= 0)
            {
                throw new Exception("既に[" + BoneMorph.Name + "]モーフが存在します。");
            }
            // The morph is added before its offsets are filled; offsets appended below go into
            // this same morph object, which is already in the model.
            PMX.Morph.Add(BoneMorph);
            for (int i=0;i<MaterialVertexList.Count;i++)
            {
                // The Japanese bone name starts from the material name and receives a side prefix
                // and the loop position below.
                string BoneName = Material.Name;
                IPXVertex vertex = MaterialVertexList[i];
                IPXBone bone = PEStaticBuilder.Pmx.Bone();
                IPXBoneMorphOffset BoneMorphOffset = PEStaticBuilder.Pmx.BoneMorphOffset();

                // The English bone name uses the vertex's index in the model, not its position in
                // the material list.
                int VertexIndex = GetVertexIndex(vertex);


                // Side is taken from the rest position: X > 0 gives "左_" and X <= 0, including
                // exactly 0, gives "右_"; e.g. vertex X = 0.5 at loop position 3 of material "eye"
                // becomes "左_eye_3".
                if (vertex.Position.X > 0)
                {
                    BoneName = "左_" + BoneName;
                }
                else
                {
                    BoneName = "右_" + BoneName;
                }
                string BonePropaty_t;
                string BonePropaty_u;


                // Example: "右_eye_7" as the Japanese name and, for model vertex 1024,
                // "VERTEX_1024" as the English name.
                BonePropaty_t = BoneName + "_" + i.ToString();
                BonePropaty_u = "VERTEX_" + VertexIndex.ToString();
                // Throwing here leaves the morph added above and the rewired weights of earlier
                // vertices in the model.
                if (GetBoneIndex(BonePropaty_t) >= 0)
                {
                    throw new Exception("既に[" + BonePropaty_t + "]ボーンが存在します。");
                }
                // An existing bone with the same "VERTEX_" English name is reused, so a vertex
                // converted in an earlier run keeps its bone and the new morph also points to it.
                int index = GetBoneIndexE(BonePropaty_u);
                if (index == -1)
                {
                    bone.NameE = BonePropaty_u;
                    bone.Name = BonePropaty_t;
                    bone.Parent = ParentBone;
                    // The bone sits exactly on the vertex and its tail offset is the normal scaled
                    // by 1/20, e.g. normal (0,0,1) gives (0,0,0.05).
                    bone.Position = vertex.Position;
                    bone.IsLocalFrame = true;
                    SetRT(bone);
                    SetToOffset(bone, vertex.Normal / 20);
                    SetLocalAxis(bone);
                    SetLocalAxis4MMDEx(bone);

                    CreateBoneList.Add(bone);
                }
                else
                {
                    bone = PMX.Bone[index];
                }

                // The vertex is bound to its bone alone with full weight and the other three slots
                // are cleared, which is why the material's vertices must not need other weights.
                vertex.Bone1 = bone;
                vertex.Bone2 = null;
                vertex.Bone3 = null;
                vertex.Bone4 = null;
                vertex.Weight1 = 1;
                vertex.Weight2 = 0;
                vertex.Weight3 = 0;
                vertex.Weight4 = 0;

                // A zero translation only records the bone in the morph; the morph moves nothing
                // until its offsets are edited.
                BoneMorphOffset.Bone = bone;
                BoneMorphOffset.Translation = new V3(0, 0, 0);
                BoneMorph.Offsets.Add(BoneMorphOffset);
            }

            // Appending here, after the loop, keeps the bone indices seen by the lookups inside
            // the loop unchanged.
            for(int i=0;i<CreateBoneList.Count;i++)
            {
                PMX.Bone.Add(CreateBoneList[i]);
            }
        }

        /// <summary>
        /// For each bone in the list whose name does not start with 右, looks for bones at the
        /// X-mirrored position and, if exactly one is found, renames it to this bone's name with
        /// the side character swapped; e.g. 左_eye_3 at (0.5,1,2) with a single bone at (-0.5,1,2)
        /// renames that bone to 右_eye_3.
        /// </summary>
        public void ChangeMirrorBone(List<IPXBone> BoneList)
        {
            for (int i = 0; i < BoneList.Count; i++)
            {
                IPXBone here = BoneList[i];
                // A bone lying on X = 0 mirrors onto its own position, so when it is the only
                // match it is renamed with its own swapped name.
                if (!RightBone(here))
                {
                    List<IPXBone> there = GetMirrorBone(here);
                    if (there.Count == 1)
                    {
                        // The renamed bone is found again by name, so when several bones share
                        // that name the one at the lowest index gets the new name.
                        PMX.Bone[GetBoneIndex(there[0].Name)].Name = GenerateMirrorBoneName(here);
                    }
                }
            }
        }


        /// <summary>
        /// Works like MaterilaVertex2Bone but takes its vertices from the offsets of a vertex morph
        /// and copies each vertex offset into the bone morph as a translation, so the bone morph
        /// moves the same vertices by the same amounts; the new morph takes the source morph's
        /// panel.
        /// </summary>
        public void VertexMorph2BoneMorph(IPXMorph Morph, IPXBone ParentBone)
        {
            List<IPXBone> CreateBoneList = new List<IPXBone>();

            IPXMorph BoneMorph = PEStaticBuilder.Pmx.Morph();
            BoneMorph.Name = Morph.Name + "_BONE";
            BoneMorph.Panel = Morph.Panel;
            BoneMorph.Kind = MorphKind.BoneMorph;
            if (GetMorphIndex(BoneMorph.Name) >= 0)
            {
                throw new Exception("既に[" + BoneMorph.Name + "]モーフが存在します。");
            }

            PMX.Morph.Add(BoneMorph);

            // Names here carry no side prefix, e.g. morph "あ" gives bones "あ_0", "あ_1" and morph
            // "あ_BONE".
            string BoneName = Morph.Name;
            for (int i = 0; i < Morph.Offsets.Count; i++)
            {
                // The explicit cast throws InvalidCastException if the morph holds offsets that
                // are not vertex offsets.
                IPXVertexMorphOffset VertexMorphOffset = (IPXVertexMorphOffset)Morph.Offsets[i];
                IPXVertex Vertex = VertexMorphOffset.Vertex;

                IPXBone bone = PEStaticBuilder.Pmx.Bone();
                IPXBoneMorphOffset BoneMorphOffset = PEStaticBuilder.Pmx.BoneMorphOffset();
                int VertexIndex = GetVertexIndex(Vertex);

                string BonePropaty_t;
                string BonePropaty_u;


                BonePropaty_t = BoneName + "_" + i.ToString();
                BonePropaty_u = "VERTEX_" + VertexIndex.ToString();
                // Throwing here leaves the new morph and the weights of vertices handled earlier
                // in the model.
                if (GetBoneIndex(BonePropaty_t) >= 0)
                {
                    throw new Exception("既に[" + BonePropaty_t + "]ボーンが存在します。");
                }
                // A vertex already turned into a bone, in this run or an earlier one, reuses that
                // bone through its "VERTEX_<index>" English name.
                int index = GetBoneIndexE(BonePropaty_u);
                if (index == -1)
                {
                    bone.NameE = BonePropaty_u;
                    bone.Name = BonePropaty_t;
                    bone.Parent = ParentBone;
                    bone.Position = Vertex.Position;
                    bone.IsLocalFrame = true;
                    SetRT(bone);
                    SetToOffset(bone, Vertex.Normal / 20);
                    SetLocalAxis(bone);
                    SetLocalAxis4MMDEx(bone);
                    CreateBoneList.Add(bone);
                }
                else
                {
                    bone = PMX.Bone[index];
                }

                // Each vertex in the morph gets full weight on its one bone, replacing any weights
                // it had before.
                Vertex.Bone1 = bone;
                Vertex.Bone2 = null;
                Vertex.Bone3 = null;
                Vertex.Bone4 = null;
                Vertex.Weight1 = 1;
                Vertex.Weight2 = 0;
                Vertex.Weight3 = 0;
                Vertex.Weight4 = 0;

                BoneMorphOffset.Bone = bone;
                // The vertex offset is copied component by component, e.g. offset (0,-0.1,0)
                // becomes bone translation (0,-0.1,0).
                BoneMorphOffset.Translation = new V3(VertexMorphOffset.Offset.X, VertexMorphOffset.Offset.Y, VertexMorphOffset.Offset.Z);
                BoneMorph.Offsets.Add(BoneMorphOffset);
            }

            for (int i = 0; i < CreateBoneList.Count; i++)
            {
                PMX.Bone.Add(CreateBoneList[i]);
            }
        }

        /// <summary>
        /// Finds a vertex by reference in the vertexs list; e = 0 returns -1 when nothing matches,
        /// and any other value throws instead.
        /// </summary>
        public int GetVertexIndex(IPXVertex Vertex, int e = 0)
        {
            for (int i = 0; i < PMX.Vertex.Count; i++)
            {
                if (vertexs[i] == Vertex)
                {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            throw new Exception("頂点が存在しません。");
        }

        /// <summary>
        /// Keeps the order of the input list and puts -1 for each vertex that is not found, since
        /// the lookup is called with its default flag.
        /// </summary>
        public List<int> GetVertexIndexList(List<IPXVertex> VertexList)
        {
            List<int> indecies = new List<int>();
            for (int i = 0; i < VertexList.Count; i++)
            {
                indecies.Add(GetVertexIndex(VertexList[i]));
            }
            return indecies;

        }


        /// <summary>
        /// True only when the name begins with 右; a name with 右 later on, such as "x右", gives
        /// false.
        /// </summary>
        public bool RightBone(IPXBone Bone)
        {
            if (Bone.Name.IndexOf("右") == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the name begins with 左.
        /// </summary>
        public bool LeftBone(IPXBone Bone)
        {
            if (Bone.Name.IndexOf("左") == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Swaps only the first character between 右 and 左, e.g. "右_eye_3" becomes "左_eye_3"; names
        /// that start with neither are returned unchanged.
        /// </summary>
        public string GenerateMirrorBoneName(IPXBone Bone)
        {
            int index = Bone.Name.IndexOf("右");
            string BoneName = Bone.Name;

            if (index == 0)
            {
                BoneName = "左" + BoneName.Substring(1);
                return BoneName;
            }

            index = Bone.Name.IndexOf("左");

            if (index == 0)
            {
                BoneName = "右" + BoneName.Substring(1);
                return BoneName;
            }

            return BoneName;
        }

        /// <summary>
        /// Collects every bone whose position equals this bone's position with X negated; the
        /// comparison is exact, so positions that differ by rounding do not match.
        /// </summary>
        public List<IPXBone> GetMirrorBone(IPXBone Bone)
        {
            List<IPXBone> MirrorBone = new List<IPXBone>();
            // For a bone on X = 0 the mirrored point is its own position, so the bone itself
            // appears in the result.
            V3 PosV3 = new V3(-Bone.Position.X, Bone.Position.Y, Bone.Position.Z);
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                V3 Pos = PMX.Bone[i].Position;
                if (PosV3.X == Pos.X && PosV3.Y == Pos.Y && PosV3.Z == Pos.Z)
                {
                    MirrorBone.Add(PMX.Bone[i]);
                }
            }


            return MirrorBone;
        }

        /// <summary>
        /// Same mirror test as GetMirrorBone, applied to vertices and returning their indices in
        /// PMX.Vertex.
        /// </summary>
        public List<int> GetMirrorVertex(IPXVertex Vertex)
        {
            List<int> MirrorVertexIndeies = new List<int>();
            V3 PosV3 = new V3(-Vertex.Position.X, Vertex.Position.Y, Vertex.Position.Z);
            for (int i = 0; i < PMX.Vertex.Count; i++)
            {
                V3 Pos = PMX.Vertex[i].Position;
                if (PosV3.X == Pos.X && PosV3.Y == Pos.Y && PosV3.Z == Pos.Z)
                {
                    MirrorVertexIndeies.Add(i);
                }
            }


            return MirrorVertexIndeies;
        }

        /// <summary>
        /// Looks up a rigid body by English name and returns the lowest matching index; e = 0
        /// returns -1 on a miss and any other value throws.
        /// </summary>
        public int GetBodyIndexE(string BodyNameE, int e = 0)
        {
            for (int i = 0; i < PMX.Body.Count; i++)
            {
                if ((PMX.Body[i].NameE == BodyNameE))
                {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            throw new Exception(BodyNameE + "ボーンが存在しません。");
        }

        /// <summary>
        /// Same as GetBodyIndexE but matches the Japanese name.
        /// </summary>
        public int GetBodyIndex(string BodyName, int e = 0)
        {
            for (int i = 0; i < PMX.Body.Count; i++)
            {
                if ((PMX.Body[i].Name == BodyName))
                {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            throw new Exception(BodyName + "剛体が存在しません。");
        }

        /// <summary>
        /// Returns the lowest index whose English name matches; the vertex-to-bone methods use it
        /// to find earlier "VERTEX_&lt;index&gt;" bones.
        /// </summary>
        public int GetBoneIndexE(string BoneNameE, int e = 0)
        {
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if ((PMX.Bone[i].NameE == BoneNameE))
                {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            throw new Exception(BoneNameE + "ボーンが存在しません。");
        }

        /// <summary>
        /// Returns the first offset whose vertex is this vertex by reference, or null when the
        /// morph has none for it; a morph of any other kind throws.
        /// </summary>
        public IPXVertexMorphOffset GetVertexMorphOffset(IPXMorph Morph, IPXVertex Vertex)
        {
            if (Morph.Kind == MorphKind.VertexMorph)
            {
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset VertexMorphOffset = (IPXVertexMorphOffset)Morph.Offsets[i];

                    if (Vertex == VertexMorphOffset.Vertex)
                    {
                        return VertexMorphOffset;
                    }
                }
                return null;
            }
            else
            {
                throw new Exception("頂点モーフではありません。");
            }

        }

        /// <summary>
        /// Returns the largest offset length in a vertex morph, or 0 when the morph has no offsets;
        /// a morph of any other kind throws.
        /// </summary>
        public float GetMaxOffsetLength(IPXMorph Morph)
        {
            float MaxOffsetLength = 0;

            if (Morph.Kind == MorphKind.VertexMorph)
            {
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset VertexMorphOffset = (IPXVertexMorphOffset)Morph.Offsets[i];
                    float u = GetOffsetLength(VertexMorphOffset);
                    if (u > MaxOffsetLength)
                    {
                        MaxOffsetLength = u;
                    }
                }


                return MaxOffsetLength;
            }
            else
            {
                throw new Exception("頂点モーフではありません。");
            }

        }

        /// <summary>
        /// Euclidean length of the offset, e.g. (0.003,0.004,0) gives 0.005.
        /// </summary>
        public float GetOffsetLength(IPXVertexMorphOffset MorphOffset)
        {
            V3 Vect = new V3(MorphOffset.Offset.X, MorphOffset.Offset.Y, MorphOffset.Offset.Z);
            return Vect.Length();
        }


        /// <summary>
        /// 与えられたマテリアルにくちを作成します。くちを作るのに必要な
        /// モーフの条件(名前と個数)が満たされている場合はうまくいきます。
        /// 条件が満たされていないと多分変になります。
        /// </summary>
        /// <param name="MaterialIndecies">与えられたマテリアル番号(くちマテリアル)</param>
        public void Create4VectorLengthMouthBone(int[] MaterialIndecies)
        {
            //====================================================
            // 作成予定のボーン名
            string head_name = "頭";
            // 頭 and 首 are the bones that the reweighted mouth vertices are bound to in slots 1 and
            // 2.
            string neck_name = "首";


            //=============くち==============
            string mouth_mouth_n_name = "あ";
            string mouth_mouth_l_name = "い";
            string mouth_mouth_sa_n_name = "上唇";
            string mouth_mouth_sa_s_name = "下唇";
            string mouth_mouth_kutikadowagin_name = "右口角";
            string mouth_mouth_kutikadohidarin_name = "左口角";
            string face_name = "顔";

        

            //=============目==============
            string mouth_eye_r_name = "右目";
            string mouth_eye_l_name = "左目";
            string mouth_eyebrow_r_name = "右眉";
            string mouth_eyebrow_l_name = "左眉";
          


            //以下はくちのボーンが作られてない(つまりくち特有の)場合に限り処理をする。
            if (GetBoneIndex(mouth_mouth_kutikadowagin_name) == -1
               || GetBoneIndex(mouth_mouth_kutikadohidarin_name) == -1
               )
            {



                // Reached when 右口角 or 左口角 is missing; if only one of them is missing, all four
                // bones are still created, alongside the existing one.
                IPXMorph mouth_mouth_n;
                IPXMorph mouth_mouth_l;
                mouth_mouth_n = PMX.Morph[GetMorphIndex(mouth_mouth_n_name, -1)];
                mouth_mouth_l = PMX.Morph[GetMorphIndex(mouth_mouth_l_name, -1)];
                List<IPXVertex> MouthVertexIndex = new List<IPXVertex>();
                // Gathers the vertices of the chosen materials; only morph offsets on these
                // vertices are used below.
                for (int i = 0; i < MaterialIndecies.Length; i++)
                {
                    IPXMaterial m = PMX.Material[MaterialIndecies[i]];
                    List<IPXVertex> MaterialVertex = GetMaterialVertexList(m);
                    for (int j = 0; j < MaterialVertex.Count; j++)
                    {

                        MouthVertexIndex.Add(MaterialVertex[j]);
                    }
                }

                MouthVertexIndex.Distinct();

                //目

                IPXBone mouth_eye_r = PMX.Bone[GetBoneIndex(mouth_eye_r_name, 1)];
                IPXBone mouth_eye_l = PMX.Bone[GetBoneIndex(mouth_eye_l_name, 1)];

                List<IPXVertex> mouth_eye_r_vertex = GetWeightBoneVertexList(mouth_eye_r);
                List<IPXVertex> mouth_eye_l_vertex = GetWeightBoneVertexList(mouth_eye_l);

                List<IPXVertex> mouth_eyebrow_vertex = new List<IPXVertex>();
                List<IPXVertex> uLippSizeVertex = new List<IPXVertex>();



                if (GetBoneIndex(mouth_eyebrow_r_name) > 0)
                {
                    GetWeightBoneVertexList(PMX.Bone[GetBoneIndex(mouth_eyebrow_r_name)]);
                }
                if (GetBoneIndex(mouth_eyebrow_l_name) > 0)
                {
                    GetWeightBoneVertexList(PMX.Bone[GetBoneIndex(mouth_eyebrow_l_name)]);
                }



                List<IPXVertex> mouth_UpLippVertex = new List<IPXVertex>();
                // Clones of the two morphs, with their offsets cleared, act as containers for
                // subsets of the original offsets; they keep the vertex-morph kind, so
                // GetVertexMorphOffset and GetMaxOffsetLength accept them.
                IPXMorph mouth_mouth_n_plus = (IPXMorph)mouth_mouth_n.Clone();
                IPXMorph mouth_mouth_n_minus = (IPXMorph)mouth_mouth_n.Clone();
                mouth_mouth_n_plus.Offsets.Clear();
                mouth_mouth_n_minus.Offsets.Clear();
                IPXMorph mouth_mouth_l_plus = (IPXMorph)mouth_mouth_l.Clone(); ;
                IPXMorph mouth_mouth_l_minus = (IPXMorph)mouth_mouth_l.Clone();
                mouth_mouth_l_plus.Offsets.Clear();
                mouth_mouth_l_minus.Offsets.Clear();
                IPXBone head_bone = PMX.Bone[GetBoneIndex(head_name, -1)];
                IPXBone neck_bone = PMX.Bone[GetBoneIndex(neck_name, -1)];

                // The four new bones are all parented to 頭; their positions are set once the
                // anchor vertex is known.
                IPXBone mouth_mouth_sa_n = (IPXBone)builder.CreateBone();
                IPXBone mouth_mouth_sa_s = (IPXBone)builder.CreateBone();
                IPXBone mouth_mouth_kutikadowagin = (IPXBone)builder.CreateBone();
                IPXBone mouth_mouth_kutikadohidarin = (IPXBone)builder.CreateBone();

                mouth_mouth_sa_n.Name = mouth_mouth_sa_n_name;
                mouth_mouth_sa_s.Name = mouth_mouth_sa_s_name;
                mouth_mouth_kutikadowagin.Name = mouth_mouth_kutikadowagin_name;
                mouth_mouth_kutikadohidarin.Name = mouth_mouth_kutikadohidarin_name;
                mouth_mouth_sa_n.Parent = head_bone;
                mouth_mouth_sa_s.Parent = head_bone;
                mouth_mouth_kutikadowagin.Parent = head_bone;
                mouth_mouth_kutikadohidarin.Parent = head_bone;


                SetRT(mouth_mouth_sa_n);
                SetRT(mouth_mouth_sa_s);
                SetRT(mouth_mouth_kutikadowagin);
                SetRT(mouth_mouth_kutikadohidarin);

                LowerInsertBone(mouth_mouth_sa_n, head_bone);
                LowerInsertBone(mouth_mouth_sa_s, head_bone);
                LowerInsertBone(mouth_mouth_kutikadowagin, head_bone);
                LowerInsertBone(mouth_mouth_kutikadohidarin, head_bone);

                // The anchor starts as the vertex of the first あ offset, even outside the mouth
                // materials, so a position exists when nothing moves up by more than 0.01; with no
                // offsets at all it stays null and the position lines below throw.
                IPXVertex ue_uue = null;
                float ue_uue_y = 0;


                //うえくちの必要なボーンプロパティを指定

                if (mouth_mouth_n.Kind == MorphKind.VertexMorph)
                {
                    // Splits あ by vertical movement: Y > 0.01 goes to the upper group and tracks
                    // the highest mover as anchor, Y < -0.01 goes to the lower group, and anything
                    // in between goes to neither, e.g. 0.05 is upper, 0.005 is neither, and -0.02
                    // is lower.
                    for (int i = 0; i < mouth_mouth_n.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset MorphOffset = (IPXVertexMorphOffset)mouth_mouth_n.Offsets[i];

                        if (i == 0)
                        {
                            ue_uue = MorphOffset.Vertex;
                        }

                        if (CheckVertexList(MouthVertexIndex, MorphOffset.Vertex))
                        {
                            // Every mouth vertex in あ is recorded here, including ones too small
                            // to join either group; those get their vertical slot cleared later.
                            mouth_UpLippVertex.Add(MorphOffset.Vertex);
                            // A Y between 0 and 0.01 passes this test but fails the inner one, and
                            // the else branch is then skipped, so it joins neither group.
                            if (MorphOffset.Offset.Y > 0)
                            {
                                if (MorphOffset.Offset.Y > 0.01f)
                                {
                                    if (MorphOffset.Offset.Y > ue_uue_y)
                                    {
                                        ue_uue_y = MorphOffset.Offset.Y;
                                        ue_uue = MorphOffset.Vertex;
                                    }
                                    mouth_mouth_n_plus.Offsets.Add(MorphOffset);

                                }
                            }
                            else if (MorphOffset.Offset.Y < -0.01f)
                            {
                                mouth_mouth_n_minus.Offsets.Add(MorphOffset);
                            }
                        }

                    }
                }

                if (mouth_mouth_l.Kind == MorphKind.VertexMorph)
                {
                    // Splits い by the vertex's rest X rather than by its offset: X > 0 goes to the
                    // 左口角 group and X <= 0 to the 右口角 group, and only offsets longer than 0.008
                    // are kept, e.g. length 0.01 at X = 0.2 goes to the 左口角 group.
                    for (int i = 0; i < mouth_mouth_l.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset MorphOffset = (IPXVertexMorphOffset)mouth_mouth_l.Offsets[i];
                        if (CheckVertexList(MouthVertexIndex, MorphOffset.Vertex))
                        {
                            uLippSizeVertex.Add(MorphOffset.Vertex);
                            if (MorphOffset.Vertex.Position.X > 0)
                            {
                                if (GetOffsetLength(MorphOffset) > 0.008f)
                                {
                                    mouth_mouth_l_minus.Offsets.Add(MorphOffset);

                                }
                            }
                            else
                            {
                                if (GetOffsetLength(MorphOffset) > 0.008f)
                                {
                                    mouth_mouth_l_plus.Offsets.Add(MorphOffset);
                                }
                            }

                        }
                    }

                }

                // Union of the vertices found in both morphs; a vertex in both appears twice, and
                // the loop below writes the same weights to it again.
                List<IPXVertex> AssociatedVertex = new List<IPXVertex>();
                for (int i = 0; i < mouth_UpLippVertex.Count; i++)
                {
                    AssociatedVertex.Add(mouth_UpLippVertex[i]);
                }
                for (int i = 0; i < uLippSizeVertex.Count; i++)
                {
                    AssociatedVertex.Add(uLippSizeVertex[i]);
                }

                AssociatedVertex.Distinct();


                // The lips sit 0.2 above and below the anchor and the corners sit at X = ∓0.3, all
                // at the anchor's depth; anchor (0.01,17.5,-0.8) gives 上唇 (0,17.7,-0.8) and 右口角
                // (-0.3,17.5,-0.8).
                mouth_mouth_sa_n.Position = new V3(0, (ue_uue.Position.Y + 0.2f), ue_uue.Position.Z);
                mouth_mouth_sa_s.Position = new V3(0, (ue_uue.Position.Y - 0.2f), ue_uue.Position.Z);
                mouth_mouth_kutikadowagin.Position = new V3(-0.3f, ue_uue.Position.Y, ue_uue.Position.Z);
                mouth_mouth_kutikadohidarin.Position = new V3(0.3f, ue_uue.Position.Y, ue_uue.Position.Z);

                GetMorphVertexList(mouth_mouth_n_plus);
                GetMorphVertexList(mouth_mouth_n_minus);


                // The longest offset on each side of い serves as the divisor for that side's
                // corner weights below.
                float tate_y_length = GetMaxOffsetLength(mouth_mouth_l_plus);
                float yoko_y_length = GetMaxOffsetLength(mouth_mouth_l_minus);

                // These extremes from the upper and lower groups of あ serve as divisors for the
                // vertical weights below.
                float tate_star_y_length = GetMaxYMorpfOffset(mouth_mouth_n_plus);
                float tate_end_y_length = GetMinYMorpfOffset(mouth_mouth_n_minus);

                // Each involved vertex gets head weight in slot 1, neck in slot 2 with weight 0,
                // one lip bone in slot 3, and one corner bone in slot 4; the upper group wins over
                // the lower, and the right side wins over the left.
                for (int i = 0; i < AssociatedVertex.Count; i++)
                {
                    IPXVertexMorphOffset mouth_mouth_n_plus_MorphOffset = GetVertexMorphOffset(mouth_mouth_n_plus, AssociatedVertex[i]);
                    IPXVertexMorphOffset mouth_mouth_n_minus_MorphOffset = GetVertexMorphOffset(mouth_mouth_n_minus, AssociatedVertex[i]);
                    IPXVertexMorphOffset mouth_mouth_l_plus_MorphOffset = GetVertexMorphOffset(mouth_mouth_l_plus, AssociatedVertex[i]);
                    IPXVertexMorphOffset mouth_mouth_l_minus_MorphOffset = GetVertexMorphOffset(mouth_mouth_l_minus, AssociatedVertex[i]);

                    //tate

                    if (mouth_mouth_n_plus_MorphOffset != null)
                    {
                        // The vertical weight is the vertex's Y offset over the divisor, halved,
                        // e.g. 0.03 over 0.06 gives 0.25 on 上唇.
                        AssociatedVertex[i].Bone3 = mouth_mouth_sa_n;
                        AssociatedVertex[i].Weight3 = mouth_mouth_n_plus_MorphOffset.Offset.Y / tate_star_y_length / 2;
                    }
                    else if (mouth_mouth_n_minus_MorphOffset != null)
                    {
                        AssociatedVertex[i].Bone3 = mouth_mouth_sa_s;
                        AssociatedVertex[i].Weight3 = mouth_mouth_n_minus_MorphOffset.Offset.Y / tate_end_y_length / 2;
                    }
                    else
                    {
                        AssociatedVertex[i].Bone3 = null;
                        AssociatedVertex[i].Weight3 = 0;
                    }

                    //yoko
                    if (mouth_mouth_l_plus_MorphOffset != null)
                    {
                        // The corner weight is inverted: (max length - this length) / max / 2, so
                        // the vertex that moves most gets 0 and one that barely moves gets nearly
                        // 0.5; e.g. max 0.04 and length 0.01 give 0.375.
                        AssociatedVertex[i].Bone4 = mouth_mouth_kutikadowagin;
                        AssociatedVertex[i].Weight4 = (tate_y_length - GetOffsetLength(mouth_mouth_l_plus_MorphOffset)) / tate_y_length / 2;
                    }
                    else if (mouth_mouth_l_minus_MorphOffset != null)
                    {
                        AssociatedVertex[i].Bone4 = mouth_mouth_kutikadohidarin;
                        AssociatedVertex[i].Weight4 = (yoko_y_length - GetOffsetLength(mouth_mouth_l_minus_MorphOffset)) / yoko_y_length / 2;
                    }
                    else
                    {
                        AssociatedVertex[i].Bone4 = null;
                        AssociatedVertex[i].Weight4 = 0;
                    }
                    // The head takes the remainder so the four weights sum to 1, e.g. 0.25 and
                    // 0.375 leave 0.375 on 頭.
                    AssociatedVertex[i].Bone1 = head_bone;
                    AssociatedVertex[i].Weight1 = 1 - AssociatedVertex[i].Weight3 - AssociatedVertex[i].Weight4;
                    AssociatedVertex[i].Bone2 = neck_bone;
                    AssociatedVertex[i].Weight2 = 0;

                }



                // The four new bones are listed under the 顔 display frame.
                AddBoneFrame(face_name);
                AddBoneFrameItem(face_name, mouth_mouth_sa_n.Name);
                AddBoneFrameItem(face_name, mouth_mouth_sa_s.Name);
                AddBoneFrameItem(face_name, mouth_mouth_kutikadowagin.Name);
                AddBoneFrameItem(face_name, mouth_mouth_kutikadohidarin.Name);


            }
            else
            {
                // Thrown when both corner bones already exist; nothing has been changed by then.
                throw new Exception("既にボーンが存在します。");
            }
        }


        /// <summary>
        /// Follows the same steps as Create4VectorLengthMouthBone, except that い is split by the
        /// sign of each offset's X and the corner weight grows with the vertex's X offset instead
        /// of shrinking with its length.
        /// </summary>
        public void Create4LengthMouthBone(int[] MaterialIndecies)
        {
            //====================================================
            // 作成予定のボーン名
            string head_name = "頭";
            string neck_name = "首";


            //=============くち==============
            string mouth_mouth_n_name = "あ";
            string mouth_mouth_l_name = "い";
            string mouth_mouth_sa_n_name = "上唇";
            string mouth_mouth_sa_s_name = "下唇";
            string mouth_mouth_kutikadowagin_name = "右口角";
            string mouth_mouth_kutikadohidarin_name = "左口角";
            string face_name = "顔";

            //=============目==============
            string mouth_eye_r_name = "右目";
            string mouth_eye_l_name = "左目";
            string mouth_eyebrow_r_name = "右眉";
            string mouth_eyebrow_l_name = "左眉";

            //以下はくちのボーンが作られてない(つまりくち特有の)場合に限り処理をする。
            if (GetBoneIndex(mouth_mouth_kutikadowagin_name) == -1
               || GetBoneIndex(mouth_mouth_kutikadohidarin_name) == -1
               )
            {



                // Both morphs あ and い are needed; the offsets of あ are split by Y and those of い
                // by X below.
                IPXMorph mouth_mouth_n;
                IPXMorph mouth_mouth_l;
                mouth_mouth_n = PMX.Morph[GetMorphIndex(mouth_mouth_n_name, -1)];
                mouth_mouth_l = PMX.Morph[GetMorphIndex(mouth_mouth_l_name, -1)];
                // Only morph offsets on the vertices of these materials are used.
                List<IPXVertex> MouthVertexIndex = new List<IPXVertex>();
                for (int i = 0; i < MaterialIndecies.Length; i++)
                {
                    IPXMaterial m = PMX.Material[MaterialIndecies[i]];
                    List<IPXVertex> MaterialVertex = GetMaterialVertexList(m);
                    for (int j = 0; j < MaterialVertex.Count; j++)
                    {

                        MouthVertexIndex.Add(MaterialVertex[j]);
                    }
                }

                MouthVertexIndex.Distinct();

                //目

                IPXBone mouth_eye_r = PMX.Bone[GetBoneIndex(mouth_eye_r_name, 1)];
                IPXBone mouth_eye_l = PMX.Bone[GetBoneIndex(mouth_eye_l_name, 1)];

                List<IPXVertex> mouth_eye_r_vertex = GetWeightBoneVertexList(mouth_eye_r);
                List<IPXVertex> mouth_eye_l_vertex = GetWeightBoneVertexList(mouth_eye_l);

                List<IPXVertex> mouth_eyebrow_vertex = new List<IPXVertex>();
                List<IPXVertex> uLippSizeVertex = new List<IPXVertex>();



                if (GetBoneIndex(mouth_eyebrow_r_name) > 0)
                {
                    GetWeightBoneVertexList(PMX.Bone[GetBoneIndex(mouth_eyebrow_r_name)]);
                }
                if (GetBoneIndex(mouth_eyebrow_l_name) > 0)
                {
                    GetWeightBoneVertexList(PMX.Bone[GetBoneIndex(mouth_eyebrow_l_name)]);
                }



                List<IPXVertex> mouth_UpLippVertex = new List<IPXVertex>();
                // Empty clones of the morphs collect the split offsets and keep the vertex-morph
                // kind, so the offset lookups accept them.
                IPXMorph mouth_mouth_n_plus = (IPXMorph)mouth_mouth_n.Clone();
                IPXMorph mouth_mouth_n_minus = (IPXMorph)mouth_mouth_n.Clone();
                mouth_mouth_n_plus.Offsets.Clear();
                mouth_mouth_n_minus.Offsets.Clear();
                IPXMorph mouth_mouth_l_plus = (IPXMorph)mouth_mouth_l.Clone(); ;
                IPXMorph mouth_mouth_l_minus = (IPXMorph)mouth_mouth_l.Clone();
                mouth_mouth_l_plus.Offsets.Clear();
                mouth_mouth_l_minus.Offsets.Clear();
                IPXBone head_bone = PMX.Bone[GetBoneIndex(head_name, -1)];
                IPXBone neck_bone = PMX.Bone[GetBoneIndex(neck_name, -1)];

                // All four new bones hang under 頭.
                IPXBone mouth_mouth_sa_n = (IPXBone)builder.CreateBone();
                IPXBone mouth_mouth_sa_s = (IPXBone)builder.CreateBone();
                IPXBone mouth_mouth_kutikadowagin = (IPXBone)builder.CreateBone();
                IPXBone mouth_mouth_kutikadohidarin = (IPXBone)builder.CreateBone();

                mouth_mouth_sa_n.Name = mouth_mouth_sa_n_name;
                mouth_mouth_sa_s.Name = mouth_mouth_sa_s_name;
                mouth_mouth_kutikadowagin.Name = mouth_mouth_kutikadowagin_name;
                mouth_mouth_kutikadohidarin.Name = mouth_mouth_kutikadohidarin_name;
                mouth_mouth_sa_n.Parent = head_bone;
                mouth_mouth_sa_s.Parent = head_bone;
                mouth_mouth_kutikadowagin.Parent = head_bone;
                mouth_mouth_kutikadohidarin.Parent = head_bone;


                SetRT(mouth_mouth_sa_n);
                SetRT(mouth_mouth_sa_s);
                SetRT(mouth_mouth_kutikadowagin);
                SetRT(mouth_mouth_kutikadohidarin);

                LowerInsertBone(mouth_mouth_sa_n, head_bone);
                LowerInsertBone(mouth_mouth_sa_s, head_bone);
                LowerInsertBone(mouth_mouth_kutikadowagin, head_bone);
                LowerInsertBone(mouth_mouth_kutikadohidarin, head_bone);

                // If あ has no offsets, the anchor stays null and the position lines below throw.
                IPXVertex ue_uue = null;
                float ue_uue_y = 0;


                //うえくちの必要なボーンプロパティを指定

                if (mouth_mouth_n.Kind == MorphKind.VertexMorph)
                {
                    // The same split as in the other method: Y above 0.01 is upper, below -0.01 is
                    // lower, and values in between join neither group.
                    for (int i = 0; i < mouth_mouth_n.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset MorphOffset = (IPXVertexMorphOffset)mouth_mouth_n.Offsets[i];

                        if (i == 0)
                        {
                            ue_uue = MorphOffset.Vertex;
                        }

                        if (CheckVertexList(MouthVertexIndex, MorphOffset.Vertex))
                        {
                            mouth_UpLippVertex.Add(MorphOffset.Vertex);
                            if (MorphOffset.Offset.Y > 0)
                            {
                                if (MorphOffset.Offset.Y > 0.01f)
                                {
                                    if (MorphOffset.Offset.Y > ue_uue_y)
                                    {
                                        ue_uue_y = MorphOffset.Offset.Y;
                                        ue_uue = MorphOffset.Vertex;
                                    }
                                    mouth_mouth_n_plus.Offsets.Add(MorphOffset);

                                }
                            }
                            else if (MorphOffset.Offset.Y < -0.01f)
                            {
                                mouth_mouth_n_minus.Offsets.Add(MorphOffset);
                            }
                        }

                    }
                }

                if (mouth_mouth_l.Kind == MorphKind.VertexMorph)
                {
                    // Splits い by offset X: X > 0.01 goes to the 左口角 group and X < -0.01 to the
                    // 右口角 group, e.g. 0.03 is left, -0.02 is right, and 0.005 is neither.
                    for (int i = 0; i < mouth_mouth_l.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset MorphOffset = (IPXVertexMorphOffset)mouth_mouth_l.Offsets[i];
                        if (CheckVertexList(MouthVertexIndex, MorphOffset.Vertex))
                        {
                            uLippSizeVertex.Add(MorphOffset.Vertex);
                            if (MorphOffset.Offset.X > 0)
                            {
                                if (MorphOffset.Offset.X > 0.01f)
                                {
                                    mouth_mouth_l_minus.Offsets.Add(MorphOffset);

                                }
                            }
                            else
                            {
                                if (MorphOffset.Offset.X < -0.01f)
                                {
                                    mouth_mouth_l_plus.Offsets.Add(MorphOffset);
                                }
                            }

                        }
                    }

                }

                // A vertex found in both morphs is listed twice and gets the same weights written
                // twice.
                List<IPXVertex> AssociatedVertex = new List<IPXVertex>();
                for (int i = 0; i < mouth_UpLippVertex.Count; i++)
                {
                    AssociatedVertex.Add(mouth_UpLippVertex[i]);
                }
                for (int i = 0; i < uLippSizeVertex.Count; i++)
                {
                    AssociatedVertex.Add(uLippSizeVertex[i]);
                }

                AssociatedVertex.Distinct();


                // Same bone placement as the other method: ±0.2 in Y for the lips and ∓0.3 in X
                // for the corners, all at the anchor's depth.
                mouth_mouth_sa_n.Position = new V3(0, (ue_uue.Position.Y + 0.2f), ue_uue.Position.Z);
                mouth_mouth_sa_s.Position = new V3(0, (ue_uue.Position.Y - 0.2f), ue_uue.Position.Z);
                mouth_mouth_kutikadowagin.Position = new V3(-0.3f, ue_uue.Position.Y, ue_uue.Position.Z);
                mouth_mouth_kutikadohidarin.Position = new V3(0.3f, ue_uue.Position.Y, ue_uue.Position.Z);

                GetMorphVertexList(mouth_mouth_n_plus);
                GetMorphVertexList(mouth_mouth_n_minus);


                // These X extremes of each side's offsets serve as divisors for the corner weights
                // below.
                float tate_y_length = GetMinXMorpfOffset(mouth_mouth_l_plus);
                float yoko_y_length = GetMaxXMorpfOffset(mouth_mouth_l_minus);

                float tate_star_y_length = GetMaxYMorpfOffset(mouth_mouth_n_plus);
                float tate_end_y_length = GetMinYMorpfOffset(mouth_mouth_n_minus);

                // Slot layout matches the other method: 頭 holds the remainder, 首 has zero weight,
                // a lip bone is in slot 3 and a corner bone in slot 4.
                for (int i = 0; i < AssociatedVertex.Count; i++)
                {
                    IPXVertexMorphOffset mouth_mouth_n_plus_MorphOffset = GetVertexMorphOffset(mouth_mouth_n_plus, AssociatedVertex[i]);
                    IPXVertexMorphOffset mouth_mouth_n_minus_MorphOffset = GetVertexMorphOffset(mouth_mouth_n_minus, AssociatedVertex[i]);
                    IPXVertexMorphOffset mouth_mouth_l_plus_MorphOffset = GetVertexMorphOffset(mouth_mouth_l_plus, AssociatedVertex[i]);
                    IPXVertexMorphOffset mouth_mouth_l_minus_MorphOffset = GetVertexMorphOffset(mouth_mouth_l_minus, AssociatedVertex[i]);

                    //tate

                    if (mouth_mouth_n_plus_MorphOffset != null)
                    {
                        // Example: Y offset 0.02 with divisor 0.04 gives weight 0.25 on 上唇.
                        AssociatedVertex[i].Bone3 = mouth_mouth_sa_n;
                        AssociatedVertex[i].Weight3 = mouth_mouth_n_plus_MorphOffset.Offset.Y / tate_star_y_length / 2;
                    }
                    else if (mouth_mouth_n_minus_MorphOffset != null)
                    {
                        AssociatedVertex[i].Bone3 = mouth_mouth_sa_s;
                        AssociatedVertex[i].Weight3 = mouth_mouth_n_minus_MorphOffset.Offset.Y / tate_end_y_length / 2;
                    }
                    else
                    {
                        AssociatedVertex[i].Bone3 = null;
                        AssociatedVertex[i].Weight3 = 0;
                    }

                    //yoko
                    if (mouth_mouth_l_plus_MorphOffset != null)
                    {
                        // The corner weight is the X offset over the side's divisor, halved, so
                        // larger sideways motion gives more weight; e.g. -0.02 over -0.04 gives
                        // 0.25 on 右口角.
                        AssociatedVertex[i].Bone4 = mouth_mouth_kutikadowagin;
                        AssociatedVertex[i].Weight4 = (mouth_mouth_l_plus_MorphOffset.Offset.X / tate_y_length) / 2;
                    }
                    else if (mouth_mouth_l_minus_MorphOffset != null)
                    {
                        AssociatedVertex[i].Bone4 = mouth_mouth_kutikadohidarin;
                        AssociatedVertex[i].Weight4 = (mouth_mouth_l_minus_MorphOffset.Offset.X / yoko_y_length) / 2;
                    }
                    else
                    {
                        AssociatedVertex[i].Bone4 = null;
                        AssociatedVertex[i].Weight4 = 0;
                    }
                    // The head weight is 1 minus the lip and corner weights, keeping the total at
                    // 1.
                    AssociatedVertex[i].Bone1 = head_bone;
                    AssociatedVertex[i].Weight1 = 1 - AssociatedVertex[i].Weight3 - AssociatedVertex[i].Weight4;
                    AssociatedVertex[i].Bone2 = neck_bone;
                    AssociatedVertex[i].Weight2 = 0;

                }



                // The new bones are added to the 顔 display frame by name.
                AddBoneFrame(face_name);
                AddBoneFrameItem(face_name, mouth_mouth_sa_n.Name);
                AddBoneFrameItem(face_name, mouth_mouth_sa_s.Name);
                AddBoneFrameItem(face_name, mouth_mouth_kutikadowagin.Name);
                AddBoneFrameItem(face_name, mouth_mouth_kutikadohidarin.Name);


            }
            else
            {
                // Raised only when both corner bones already exist, before any change is made.
                throw new Exception("既にボーンが存在します。");
            }

        }



        /// <summary>
        /// Collects vertices that reference the bone in any of the four slots, without looking at
        /// the weights; a vertex that uses the bone in two slots is added twice, and a slot with
        /// weight 0 still counts.
        /// </summary>
        public List<IPXVertex> GetWeightBoneVertexList(IPXBone Bone)
        {
            List<IPXVertex> WeightBoneVertex = new List<IPXVertex>();
            for (int i = 0; i < vertexs.Count; i++)
            {
                if (vertexs[i].Bone1 == Bone)
                {
                    WeightBoneVertex.Add(vertexs[i]);
                }
                if (vertexs[i].Bone2 == Bone)
                {
                    WeightBoneVertex.Add(vertexs[i]);
                }
                if (vertexs[i].Bone3 == Bone)
                {
                    WeightBoneVertex.Add(vertexs[i]);
                }
                if (vertexs[i].Bone4 == Bone)
                {
                    WeightBoneVertex.Add(vertexs[i]);
                }
            }


            return WeightBoneVertex;
        }

    }
}
