/*
 * Wraps a PMX editor plugin session so that its commands can select, clone, reweight and
 * reorganise the bones, bodies, joints, vertices, morphs and display frames of the model being
 * edited. The constructor reads the host's current PMX state once, and nearly every method then
 * looks items up by name or by view selection and edits that PMX object in place. Apart from the
 * two weight-changing methods, the editing methods never push their changes back, so the caller
 * must call Update after them to send PMX to the editor and refresh the form list and the view.
 * The name lookups return the first match or -1, and the higher-level helpers build on them: morph
 * cloning goes through the group-morph helpers, and the target-bone commands go through the ToBone
 * and ToOffset setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.View;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.Form;
using PEPlugin.SDX;


namespace CloneMorph
{
    public class Lib
    {
        // 引数
        public IPEPluginHost host;
        /// <summary>
        /// Builder services from the host; bd is its short builder and supplies the VMD object
        /// created in the constructor.
        /// </summary>
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        /// <summary>
        /// Entry point for the PMD, PMX, form and view connectors read in the constructor and used
        /// again by Update.
        /// </summary>
        public IPEConnector connect;
        // PMX CONNECTOR
        public IPEXPmd pex;
        /// <summary>
        /// PMX is the model object that all edits go to; Update hands this same object back to the
        /// editor.
        /// </summary>
        public IPXPmx PMX;
        /// <summary>
        /// Form supplies the list selections (expression, bone, body, joint index), each of which
        /// is -1 or below when nothing is chosen.
        /// </summary>
        public IPEFormConnector Form;
        /// <summary>
        /// Two view connectors are kept; most methods read and set selections through PMDView, but
        /// the weight-changing methods read vertex selection through PMXView.
        /// </summary>
        public IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;
        public IPEVmd VMD;
        /// <summary>
        /// Cached references to PMX's collections, read once in the constructor; they would not
        /// follow a later reassignment of the public PMX field.
        /// </summary>
        IList<IPXVertex> vertexs;
        IList<IPXMaterial> materials;
        IList<IPXBone> bones;
        IList<IPXMorph> morphs;
        IList<IPXNode> nodes;
        IList<IPXBody> bodys;
        IList<IPXJoint> joints;

        /// <summary>
        /// Captures every host service and the current model state at construction, so a Lib
        /// reflects the model as it was when the plugin was run.
        /// </summary>
        public Lib(IPERunArgs args)
        {
            // 引数
            host = args.Host;
            builder = host.Builder;
            bd = host.Builder.SC;
            connect = host.Connector;
            // Reads both the extended PMD state and the PMX state; later edits go through PMX
            // only.
            pex = connect.Pmd.GetCurrentStateEx();
            PMX = connect.Pmx.GetCurrentState();
            // Creates a fresh VMD object that ChangeVMDMorphName loads files into.
            VMD = bd.Vmd();
            Form = connect.Form;
            PMDView = connect.View.PMDView;
            PMXView = connect.View.PmxView;

            // These lists are the model's own collections, so anything added to PMX.Bone and the
            // others during a run shows up through them too.
            vertexs = PMX.Vertex;
            materials = PMX.Material;
            bones = PMX.Bone;
            morphs = PMX.Morph;
            nodes = PMX.Node;
            bodys = PMX.Body;
            joints = PMX.Joint;
        }

        private Vector4 Vector4 = new Vector4();

        /// <summary>
        /// Because this field has the same name as its type, Vector3.UnitX/UnitY/UnitZ later in the
        /// class resolve to the type's static members, not to this instance.
        /// </summary>
        private Vector3 Vector3 = new Vector3();
 
        private Vector2 Vector2 = new Vector2();

        //================================


        public void Update()
        {
            // Writes PMX back to the editor first, so the list and view refreshes that follow show
            // the edited model.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }
        /// <summary>
        /// Loads VMDfile into the shared VMD object and shows a message box that lists every morph
        /// name in the motion, one per line.
        /// </summary>
        public void ChangeVMDMorphName(string VMDfile,string FromName,string ToName)
        {
            VMD.FromFile(VMDfile);
            VMD.GetBoneNames();
            string[] Morphs = VMD.GetMorphNames();
            string Moprhes = "";
            for (int i = 0; i < Morphs.Length; i++)
            {
                // Builds the list by plain concatenation with a newline after each name, so the
                // text ends with a trailing line break.
                Moprhes = Moprhes + Morphs[i] + System.Environment.NewLine;
            }
            PEStaticBuilder.SC.VmdMorphKey();
            MessageBox.Show(Moprhes);

        }
        //選択したボーンとひもづく先ボーンボーンを作成する
        public void CreateTargetBoneFromForm()
        {
            // Reads the view's bone selection; with nothing selected it throws rather than showing
            // a message, unlike the form-based selectors.
            if(PMDView.GetSelectedBoneIndices().Length > 0)
            {
                int[] BoneIndices = PMDView.GetSelectedBoneIndices();

                for (int i = 0; i < BoneIndices.Length; i++)
                {
                    IPXBone Bone = PMX.Bone[BoneIndices[i]];
                    // IsToBone is true only when the bone already points at a target bone with a
                    // zero offset, so those bones are reported and skipped.
                    if (IsToBone(Bone))
                    {
                        MessageBox.Show(Bone.Name + "は相対表示ではありません。");
                    }
                    else
                    {
                        // CreateTargetBone looks the bone up by name, so when two bones share a
                        // name the new target is built from the first of them.
                        IPXBone ToBone = CreateTargetBone(Bone.Name, Bone.Name + "先");
                        // Points the source bone at the new bone and zeroes its offset before the
                        // new bone is appended to the end of the bone list.
                        SetToBone(Bone, ToBone);
                        PMX.Bone.Add(ToBone);
                        MessageBox.Show(ToBone.Name + "を作成し、" + Bone.Name + "の表示先を変更しました。");
                    }
                }
            }
            else
            { throw new Exception("Boneが選択されていません。"); }
        }
        //作成した先ボーンと対象ボーンのひもづきを削除する
        public void RemoveTargetBoneFromForm()
        {
            if (PMDView.GetSelectedBoneIndices().Length > 0)
            {
                int[] BoneIndices = PMDView.GetSelectedBoneIndices();

                for (int i = 0; i < BoneIndices.Length; i++)
                {
                    IPXBone Bone = PMX.Bone[BoneIndices[i]];
                    // Only bones that display toward a target bone are candidates; bones that use
                    // an offset are reported.
                    if (IsToBone(Bone))
                    {
                        IPXBone ToBone = Bone.ToBone;
                        // A target bone is removed only if its name ends with the suffix that
                        // CreateTargetBoneFromForm appends, so ordinary target bones are left
                        // alone.
                        if (ToBone.Name.EndsWith("先"))
                        {
                            // Turns the target into an equivalent offset, e.g. bone at (0,10,0)
                            // and target at (0,12,0) give (0,2,0), so the bone keeps pointing the
                            // same way after the target bone is removed.
                            V3 ToOffset = ToBone.Position - Bone.Position;
                            SetToOffset(Bone, ToOffset);
                            PMX.Bone.Remove(ToBone);
                            MessageBox.Show(ToBone.Name + "を削除し、" + Bone.Name + "の表示先を変更しました。");
                        }
                        else
                        {
                            MessageBox.Show(ToBone.Name + "が「～先」でないため実行しません。");
                        }
                    }
                    else
                    {
                        MessageBox.Show(Bone.Name + "は相対表示です。");
                    }
                }
            }
            else
            { throw new Exception("Boneが選択されていません。"); }
        }



        /// <summary>
        /// Replaces the view's vertex selection with every vertex that uses a third or fourth
        /// weight slot, i.e. any vertex with a nonzero Weight3 or Weight4.
        /// </summary>
        public void SelectBDEF4Vertex()
        {
            List<int> BDEF4Vertex = new List<int>();

            for (int i = 0; i < vertexs.Count; i++)
            {
                IPXVertex Vertex = vertexs[i];

                if (Vertex.Weight3 != 0 || Vertex.Weight4 != 0)
                {
                    BDEF4Vertex.Add(i);
                }
            }
            PMDView.SetSelectedVertexIndices(BDEF4Vertex.ToArray());
            PMDView.UpdateView();

        }
        /// <summary>
        /// Replaces the view's vertex selection with every vertex whose SDEF flag is set.
        /// </summary>
        public void SelectSDEFVertex()
        {
            List<int> SDEFVertex = new List<int>();

            for (int i = 0; i < vertexs.Count; i++)
            {
                IPXVertex Vertex = vertexs[i];

                if (Vertex.SDEF)
                {
                    SDEFVertex.Add(i);
                }
            }
            PMDView.SetSelectedVertexIndices(SDEFVertex.ToArray());
            PMDView.UpdateView();

        }
        //頂点のウェイト対象ボーンリスト
        public List<int> GetWeightBoneIndexList()
        {
            List<int> WeightBoneIndex = new List<int>();
            List<IPXBone> WeightBones = new List<IPXBone>();
            
            for(int i = 0;i < PMX.Vertex.Count;i++)
            {
                // Each index comes from a name lookup, so a vertex bone whose name is not in
                // PMX.Bone contributes -1, which then sorts to the front.
                List<int> IndexList = GetVertexWeightBoneList(PMX.Vertex[i]);
                for(int j = 0;j < IndexList.Count;j++)
                {
                    WeightBoneIndex.Add(IndexList[j]);
                }
            }
            List<int> DedupList = WeightBoneIndex.Distinct().ToList();
            DedupList.Sort();
            return DedupList;
        }
        public void SelectNoWeightVertex()
        {
            PMDView.SetSelectedVertexIndices(GetVertexNoWeightVertexList().ToArray());
            PMDView.UpdateView();
            
        }
        public List<int> GetVertexNoWeightVertexList()
        {
            List<int> IndexList = new List<int>();
            for (int i = 0; i < PMX.Vertex.Count; i++)
            {
                IPXVertex Vertex = PMX.Vertex[i];
            }


            return IndexList;
        }

        /// <summary>
        /// Returns the bone index of each of the four weight slots whose weight is nonzero, in slot
        /// order; a slot with weight 0 is skipped even if a bone is set.
        /// </summary>
        public List<int> GetVertexWeightBoneList(IPXVertex Vertex)
        {
            List<int> BoneIndexList = new List<int>();
            if (Vertex.Weight1 !=0)
            {
                // Indices are found by bone name, so duplicate names map to the first bone with
                // that name.
                BoneIndexList.Add(GetBoneIndex(Vertex.Bone1.Name));
            }
            if (Vertex.Weight2 != 0)
            {
                BoneIndexList.Add(GetBoneIndex(Vertex.Bone2.Name));
            }
            if (Vertex.Weight3 != 0)
            {
                BoneIndexList.Add(GetBoneIndex(Vertex.Bone3.Name));
            }
            if (Vertex.Weight4 != 0)
            {
                BoneIndexList.Add(GetBoneIndex(Vertex.Bone4.Name));
            }
            return BoneIndexList;
            
        }
        //選択表情の左右分割を作成
        public void CreateHalfMorphFromForm()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                IPXMorph Morph = PMX.Morph[Form.SelectedExpressionIndex];
                CreateHalfMorph(Morph.Name);
            }
            else
            {
                MessageBox.Show("モーフが選択されていません。");
            }
            
        }
        /// <summary>
        /// Copies the form's bone selection into the 3D view as a single-item selection.
        /// </summary>
        public void SelectBoneFromForm()
        {
            if (Form.SelectedBoneIndex >= 0)
            {
                int[] BoneIndices = new int[] { Form.SelectedBoneIndex };
                PMDView.SetSelectedBoneIndices(BoneIndices);
                PMDView.UpdateView();
            }
            else
            {
                MessageBox.Show("Boneが選択されていません。");
            }

        }
        //選択剛体表示
        public void SelectBodyFromForm()
        {
            if (Form.SelectedBodyIndex >= 0)
            {
                int[] BodyIndices = new int[] { Form.SelectedBodyIndex };
                PMDView.SetSelectedBodyIndices(BodyIndices);
                PMDView.UpdateView();
            }
            else
            {
                MessageBox.Show("剛体が選択されていません。");
            }

        }
        //選択ジョイント表示
        public void SelectJointFromForm()
        {
            if (Form.SelectedJointIndex >= 0)
            {
                int[] JointIndices = new int[] { Form.SelectedJointIndex };
                PMDView.SetSelectedJointIndices(JointIndices);
                PMDView.UpdateView();
            }
            else
            {
                MessageBox.Show("Jointが選択されていません。");
            }

        }
        /// <summary>
        /// Wraps the selected morph in a new group morph; group morphs are refused here because the
        /// clone is itself a group of the original.
        /// </summary>
        public void CreateCloneMorphFromForm()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                if(PMX.Morph[Form.SelectedExpressionIndex].IsGroup)
                {
                    MessageBox.Show("選択したモーフはグループモーフです。");
                }
                else
                {
                    IPXMorph Morph = PMX.Morph[Form.SelectedExpressionIndex];
                    AddCloneMorph(Morph.Name);
                }
            }
            else
            {
                MessageBox.Show("モーフが選択されていません。");
            }

        }
        /// <summary>
        /// Adds a negative and a positive half-strength group morph for the selected morph. The
        /// negative one is inserted first, so the final order is Name-, Name+, Name (see
        /// AddNegativeMorph).
        /// </summary>
        public void CreateNegaPosiMorphFromForm()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                if (PMX.Morph[Form.SelectedExpressionIndex].IsGroup)
                {
                    MessageBox.Show("選択したモーフはグループモーフです。");
                }
                else
                {
                    IPXMorph Morph = PMX.Morph[Form.SelectedExpressionIndex];
                    AddNegativeMorph(Morph.Name);
                    AddPositiveMorph(Morph.Name);
                }

            }
            else
            {
                MessageBox.Show("モーフが選択されていません。");
            }

        }
        /// <summary>
        /// Selects the vertices that the form's selected morph moves; GetVertexIndexList throws for
        /// a morph that is not a vertex morph, and that exception is not caught here.
        /// </summary>
        public void SelectVertexFromVertexMorph()
        {
            if (Form.SelectedExpressionIndex >= 0)
            {
                PMDView.SetSelectedVertexIndices(GetVertexIndexList(PMX.Morph[Form.SelectedExpressionIndex]).ToArray());
                PMDView.UpdateView();
            }
            else
            {
                MessageBox.Show("モーフが選択されていません。");
            }
        }
        /// <summary>
        /// Appends a copy of each selected bone at the end of the list, with "+" added to both
        /// names; the copy's settings come from Clone.
        /// </summary>
        public void CloneBone()
        {
            if (PMDView.GetSelectedBoneIndices().Length > 0)
            {
                int[] BoneIndices = PMDView.GetSelectedBoneIndices();

                for (int i = 0; i < BoneIndices.Length; i++)
                {
                    IPXBone Bone = PMX.Bone[BoneIndices[i]];
                    IPXBone NewBone = (IPXBone)Bone.Clone();
                    NewBone.Name = Bone.Name + "+";
                    NewBone.NameE = Bone.NameE + "+";
                    PMX.Bone.Add(NewBone);
                }
            }
            else
            { throw new Exception("Boneが選択されていません。"); }
        }
        /// <summary>
        /// Same clone-and-append pattern as CloneBone, applied to the selected rigid bodies.
        /// </summary>
        public void CloneBody()
        {
            if (PMDView.GetSelectedBodyIndices().Length > 0)
            {
                int[] BodyIndices = PMDView.GetSelectedBodyIndices();

                for (int i = 0; i < BodyIndices.Length; i++)
                {
                    IPXBody Body = PMX.Body[BodyIndices[i]];
                    IPXBody NewBody = (IPXBody)Body.Clone();
                    NewBody.Name = Body.Name + "+";
                    NewBody.NameE = Body.NameE + "+";
                    PMX.Body.Add(NewBody);
                }
            }
            else
            { throw new Exception("剛体が選択されていません。"); }
        }
        /// <summary>
        /// Same clone-and-append pattern as CloneBone, applied to the selected joints.
        /// </summary>
        public void CloneJoint()
        {
            if (PMDView.GetSelectedJointIndices().Length > 0)
            {
                int[] JointIndices = PMDView.GetSelectedJointIndices();

                for (int i = 0; i < JointIndices.Length; i++)
                {
                    IPXJoint Joint = PMX.Joint[JointIndices[i]];
                    IPXJoint NewJoint = (IPXJoint)Joint.Clone();
                    NewJoint.Name = Joint.Name + "+";
                    NewJoint.NameE = Joint.NameE + "+";
                    PMX.Joint.Add(NewJoint);
                }
            }
            else
            { throw new Exception("Jointが選択されていません。"); }
        }
        //選択Jointの逆移動回転のJointを作成
        public void AddReverseJoint()
        {
            if (PMDView.GetSelectedJointIndices().Length > 0)
            {
                int[] JointIndices = PMDView.GetSelectedJointIndices();

                for (int i = 0; i < JointIndices.Length; i++)
                {
                    IPXJoint Joint = PMX.Joint[JointIndices[i]];
                    IPXJoint NewJoint = (IPXJoint)Joint.Clone();
                    NewJoint.Name = Joint.Name + "-";
                    NewJoint.NameE = Joint.NameE + "-";
                    // Swaps the two bodies, then mirrors each limit range by negating it and
                    // swapping its ends. For example, an angle range of low -10, high 30 becomes
                    // low -30, high 10.
                    NewJoint.BodyA = Joint.BodyB;
                    NewJoint.BodyB = Joint.BodyA;
                    NewJoint.Limit_AngleHigh = -Joint.Limit_AngleLow;
                    NewJoint.Limit_AngleLow = -Joint.Limit_AngleHigh;
                    NewJoint.Limit_MoveHigh = -Joint.Limit_MoveLow;
                    NewJoint.Limit_MoveLow = -Joint.Limit_MoveHigh;
                    // The reversed joint carries no spring force; both spring constants are
                    // zeroed.
                    NewJoint.SpringConst_Move = new V3(0, 0, 0);
                    NewJoint.SpringConst_Rotate = new V3(0, 0, 0);

                    PMX.Joint.Add(NewJoint);
                }
            }
            else
            { throw new Exception("Jointが選択されていません。"); }
        }
        /// <summary>
        /// Lighter variant of AddReverseJoint: it only swaps BodyA and BodyB, keeping the cloned
        /// limits and springs unchanged.
        /// </summary>
        public void AddReverseJoint2()
        {
            if (PMDView.GetSelectedJointIndices().Length > 0)
            {
                int[] JointIndices = PMDView.GetSelectedJointIndices();

                for (int i = 0; i < JointIndices.Length; i++)
                {
                    IPXJoint Joint = PMX.Joint[JointIndices[i]];
                    IPXJoint NewJoint = (IPXJoint)Joint.Clone();
                    NewJoint.Name = Joint.Name + "-";
                    NewJoint.NameE = Joint.NameE + "-";
                    NewJoint.BodyA = Joint.BodyB;
                    NewJoint.BodyB = Joint.BodyA;
                    PMX.Joint.Add(NewJoint);
                }
            }
            else
            { throw new Exception("Jointが選択されていません。"); }
        }

        /// <summary>
        /// Makes every vertex selected in the PMX view follow WeightBone alone with weight 1,
        /// clearing the other three slots, then calls Update itself.
        /// </summary>
        public void ChangeWeight4BDEF1(IPXBone WeightBone)
        {
            // Selection comes from PMXView here, not PMDView as in the other commands.
            if (PMXView.GetSelectedVertexIndices().Length > 0)
            {
                int[] VertexIndices = PMXView.GetSelectedVertexIndices();
                for (int i = 0; i < VertexIndices.Length; i++)
                {
                    IPXVertex Vertex = PMX.Vertex[VertexIndices[i]];
                    Vertex.Bone1 = WeightBone;
                    Vertex.Weight1 = 1;
                    Vertex.Bone2 = null;
                    Vertex.Weight2 = 0;
                    Vertex.Bone3 = null;
                    Vertex.Weight3 = 0;
                    Vertex.Bone4 = null;
                    Vertex.Weight4 = 0;
                }
                Update();
                return;
            }
            throw new Exception("頂点が選択されていません。");
        }
        /// <summary>
        /// Gives each selected vertex two bones with the weights exactly as passed (e.g. 0.7 and
        /// 0.3); nothing normalises them, so the caller supplies weights that suit the model.
        /// </summary>
        public void ChangeWeight4BDEF2(IPXBone WeightBone,float Weight, IPXBone WeightBone2, float Weight2)
        {
            if (PMXView.GetSelectedVertexIndices().Length > 0)
            {
                int[] VertexIndices = PMXView.GetSelectedVertexIndices();
                for (int i = 0; i < VertexIndices.Length; i++)
                {
                    IPXVertex Vertex = PMX.Vertex[VertexIndices[i]];
                    Vertex.Bone1 = WeightBone;
                    Vertex.Weight1 = Weight;
                    Vertex.Bone2 = WeightBone2;
                    Vertex.Weight2 = Weight2;
                    Vertex.Bone3 = null;
                    Vertex.Weight3 = 0;
                    Vertex.Bone4 = null;
                    Vertex.Weight4 = 0;
                }
                Update();
                return;
            }
            throw new Exception("頂点が選択されていません。");
        }

        /// <summary>
        /// Maps each offset of a vertex morph back to its vertex index by comparing the objects
        /// against every model vertex, so the cost grows with offsets times vertices.
        /// </summary>
        public List<int> GetVertexIndexList(IPXMorph Morph)
        {
            List<int> Vertex = new List<int>();
            if (Morph.IsVertex)
            {
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset SearchVertex = (IPXVertexMorphOffset)Morph.Offsets[i];
                    for (int j = 0; j < PMX.Vertex.Count; j++)
                    {
                        // Matching is by object reference, not by position; a vertex listed in two
                        // offsets appears twice in the result.
                        if (SearchVertex.Vertex == PMX.Vertex[j])
                        {
                            Vertex.Add(j);
                        }
                    }
                }
                return Vertex;
            }
            else
            {
                throw new Exception(Morph.Name + "は頂点モーフではありません。");
            }
        }
        /// <summary>
        /// Flattens the faces of all materials into one list in material order.
        /// </summary>
        public List<IPXFace> GetFaceList()
        {
            List<IPXFace> Faces = new List<IPXFace>();
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                for (int j = 0; j < PMX.Material[i].Faces.Count; j++)
                {
                    Faces.Add(PMX.Material[i].Faces[j]);
                }
            }
            return Faces;
        }
        /// <summary>
        /// Returns the offset vertices themselves, in offset order, instead of their indices; it
        /// throws for a morph that is not a vertex morph.
        /// </summary>
        public List<IPXVertex> GetMorphVertexList(IPXMorph Morph)
        {
            List<IPXVertex> Vertex = new List<IPXVertex>();
            if (Morph.IsVertex)
            {
                for (int i = 0; i < Morph.Offsets.Count; i++)
                {
                    IPXVertexMorphOffset SearchVertex = (IPXVertexMorphOffset)Morph.Offsets[i];
                    Vertex.Add(SearchVertex.Vertex);
                }
                return Vertex;
            }
            else
            {
                throw new Exception(Morph.Name + "は頂点モーフではありません。");
            }
        }

        /// <summary>
        /// Linear search by exact name that returns the first match. When nothing matches, e == 0
        /// returns -1 and any other e throws. The three lookups below follow the same rule.
        /// </summary>
        public int GetMaterialIndex(string MaterialName , int e = 0)
        {
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                if (PMX.Material[i].Name == MaterialName)
                {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(MaterialName + "材質が存在しません。");
            }
        }
        /// <summary>
        /// Most callers use the default e = 0 and test for -1; CreateTargetBone passes 1 so that a
        /// missing bone raises an exception.
        /// </summary>
        public int GetBoneIndex(string BoneName, int e = 0)
        {
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Name == BoneName)
                {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(BoneName + "ボーンが存在しません。");
            }
        }
        public int GetMorphIndex(string MorphName, int e = 0)
        {
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                if (PMX.Morph[i].Name == MorphName)
                {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(MorphName + "表情が存在しません。");
            }
        }
        /// <summary>
        /// Looks up a display frame (node) by name.
        /// </summary>
        public int GetFrameIndex(string Frame, int e = 0)
        {
            for(int i = 0; i < PMX.Node.Count; i++)
            {
                if (PMX.Node[i].Name == Frame)
                {
                    return i;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(Frame + "表示枠が存在しません。");
            }
        }
        /// <summary>
        /// Returns the position of BoneName's item inside the frame, or -1. Only a missing frame or
        /// a missing bone shows a message; a bone that exists but is not in the frame returns -1
        /// silently.
        /// </summary>
        public int GetBoneFrameItemIndex(string Frame, string BoneName)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex >= 0)
            {
                IPXNode Node = PMX.Node[FrameIndex];
                int BoneIndex = GetBoneIndex(BoneName);
                if (BoneIndex >= 0)
                {
                    for (int i = 0; i < Node.Items.Count; i++)
                    {
                        // Reads each item as a bone item, so the frame is expected to contain only
                        // bone entries.
                        if (Node.Items[i].BoneItem.Bone.Name == BoneName)
                        {
                            return i;
                        }
                    }
                    return -1;
                }
                else
                {
                    MessageBox.Show(BoneName + "が存在しません。");
                    return -1;
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
                return -1;
            }
        }


        /// <summary>
        /// True only when the bone has a target bone and its offset is exactly zero; a bone with a
        /// target and a nonzero offset counts as false.
        /// </summary>
        public bool IsToBone(IPXBone Bone)
        {
            if(Bone.ToBone == null)
            {
                return false;
            }
            else
            {
                // The non-short-circuit & still evaluates all three comparisons; the result is the
                // same as with &&.
                if((Bone.ToOffset.X==0)&(Bone.ToOffset.Y == 0)&(Bone.ToOffset.Z==0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Each of the three setters below leaves the bone with either a target bone or an offset,
        /// and clears the other.
        /// </summary>
        public void SetToBone(IPXBone Bone, IPXBone ToBone)
        {
            Bone.ToBone = ToBone;
            Bone.ToOffset = new V3(0f,0f,0f);
        }
        public void SetNullToBone(IPXBone Bone)
        {
            Bone.ToBone = null;
            Bone.ToOffset = new V3(0f,0f,0f);
        }
        public void SetToOffset(IPXBone Bone , V3 Offset)
        {
            Bone.ToBone = null;
            Bone.ToOffset = Offset;
        }
        public void SetUnseen(IPXBone Bone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
        }
        public void SetSeen(IPXBone Bone)
        {
            Bone.Visible = true;
            Bone.Controllable = true;

        }
        /// <summary>
        /// Sets the bone to both translatable and rotatable; SetRotation below turns translation
        /// off and keeps rotation.
        /// </summary>
        public void SetTranslation(IPXBone Bone)
        {
            Bone.IsTranslation = true;
            Bone.IsRotation = true;
        }
        public void SetRotation(IPXBone Bone)
        {
            Bone.IsTranslation = false;
            Bone.IsRotation = true;
        }
        /// <summary>
        /// Resolves both bones by name and applies the chosen grant kind. If either name is
        /// missing, or AppendType is not 0, 1 or 2, nothing happens and no message is shown.
        /// </summary>
        public void AddAppendByName(string BoneName , string appendBoneName , float ratio , int AppendType )
        // AppendType 0 = 回転+移動付与 1 = 回転付与 2 = 移動付与
        {
            int BoneIndex = GetBoneIndex(BoneName);
            if (BoneIndex >= 0)
            {
                IPXBone Bone = PMX.Bone[BoneIndex];
                int AppendBoneIndex = GetBoneIndex(appendBoneName);
                if (AppendBoneIndex >= 0)
                {
                    IPXBone AppendBone = PMX.Bone[AppendBoneIndex];
                    switch (AppendType)
                    {
                        case 0:
                            SetAppend(Bone, AppendBone, ratio);
                            break;
                        case 1:
                            SetAppendRotation(Bone, AppendBone, ratio);
                            break;
                        case 2:
                            SetAppendTranslation(Bone, AppendBone, ratio);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// The four append setters differ only in which of the rotation and translation flags they
        /// set; SetNullAppend also clears the parent and sets the ratio to 0.
        /// </summary>
        public void SetAppend(IPXBone Bone , IPXBone AppendBone  , float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }
        public void SetNullAppend(IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0f;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = false;
        }
        public void SetAppendRotation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }
        public void SetAppendTranslation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
        }
        /// <summary>
        /// Builds an unattached bone at the point the source bone currently displays toward:
        /// position plus ToOffset. For example, (0,10,0) plus (0,2,0) gives (0,12,0). The new bone
        /// is parented to the source and not yet added to the model.
        /// </summary>
        public IPXBone CreateTargetBone(string BoneName, string TargetBoneName)
        {
            int BoneIndex = GetBoneIndex(BoneName , 1);
            IPXBone Bone = PMX.Bone[BoneIndex];
            IPXBone NewBone = (IPXBone)Bone.Clone();
            V3 P = Bone.Position;
            V3 P2 = PMX.Bone[BoneIndex].ToOffset; 
            NewBone.Name = TargetBoneName;
            NewBone.Parent = Bone;

            // Only ToOffset is added, so for a source bone that shows toward a target bone (offset
            // zero) the new bone lands on the source's own position.
            NewBone.Position.X = P.X + P2.X;
            NewBone.Position.Y = P.Y + P2.Y;
            NewBone.Position.Z = P.Z + P2.Z;

            NewBone.ToBone = null;
            NewBone.ToOffset = new V3(0, 0, 0);

            // The target is hidden but still controllable, rotation-only, on the source's deform
            // level, and has IK, fixed axis, local axis, grant and after-physics turned off.
            NewBone.Visible = false;
            NewBone.Controllable = true;
            NewBone.IsRotation = true;
            NewBone.IsTranslation = false;
            NewBone.Level = Bone.Level;  // 変形階層　元ボーンと一緒 

            NewBone.IsLocalFrame = false;
            NewBone.IsIK = false;
            NewBone.IsFixAxis = false;
            NewBone.IsAppendRotation = false;
            NewBone.IsAppendTranslation = false;
            NewBone.IsAfterPhysics = false;

            return NewBone;
        }
        public void RemoveTargetBone(string BoneName)
        {

        }
        /// <summary>
        /// Renames only when the source exists and no bone already has ToName; renaming a bone to
        /// its own current name therefore shows the duplicate-name message.
        /// </summary>
        public void RenameBone(string BoneName, string ToName)
        {
            int BoneIndex = GetBoneIndex(BoneName);
            int ToBoneIndex = GetBoneIndex(ToName);
            if(BoneIndex >= 0)
            {
                if (ToBoneIndex == -1)
                {
                    IPXBone Bone = PMX.Bone[BoneIndex];
                    Bone.Name = ToName;
                }
                else
                {
                    MessageBox.Show(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
                }
            }
            else
            {
                MessageBox.Show(BoneName + "が存在しません。");
            }
        }
        /// <summary>
        /// Same duplicate-name guard as RenameBone, applied to a bone object the caller already
        /// holds.
        /// </summary>
        public void SetName(IPXBone Bone , string ToName)
        {
            int BoneIndex = GetBoneIndex(ToName);
            if (BoneIndex == -1)
            {
                Bone.Name = ToName;
            }
            else
            {
                MessageBox.Show(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
            }
        }
        /// <summary>
        /// Points the bone's local X axis along the unit vector toward its target bone, or along
        /// ToOffset when it has none, and uses global Z as the second axis. The direction is
        /// divided by its length, so the target must differ from the bone's position (or the offset
        /// must be nonzero) for the axis to be finite.
        /// </summary>
        public void SetLocalAxis(IPXBone Bone)
        {
            if(Bone.ToBone != null)
            {
                IPXBone ToBone = Bone.ToBone;
                float X = ToBone.Position.X - Bone.Position.X;
                float Y = ToBone.Position.Y - Bone.Position.Y;
                float Z = ToBone.Position.Z - Bone.Position.Z;
                float Length = (float)Math.Sqrt(X * X + Y * Y + Z * Z);
                // Normalising example: a difference of (3,0,4) has length 5 and gives the
                // direction (0.6,0,0.8).
                V3 Direction = new V3(X / Length, Y / Length, Z / Length);
                V3 Up = Vector3.UnitZ;

                Bone.SetLocalAxis(Direction, Up);
                Bone.IsLocalFrame = true;
            }
            else
            {
                float X = Bone.ToOffset.X;
                float Y = Bone.ToOffset.Y;
                float Z = Bone.ToOffset.Z;
                float Length = (float)Math.Sqrt(X * X + Y * Y + Z * Z);
                V3 Direction = new V3(X / Length, Y / Length, Z / Length);
                V3 Up = Vector3.UnitZ;

                Bone.SetLocalAxis(Direction, Up);
                Bone.IsLocalFrame = true;
            }
        }
        /// <summary>
        /// Computes the same direction as SetLocalAxis without changing the bone. It uses the
        /// target bone's position only when IsToBone holds; otherwise it uses Position + ToOffset
        /// from GetTargetBonePosition.
        /// </summary>
        public void GetLocalAxis(IPXBone Bone, out V3 x, out V3 z)
        {
            V3 P;
            if (IsToBone(Bone))
            {
                P = Bone.ToBone.Position;
            }
            else
            {
                GetTargetBonePosition(Bone, out P);
            }

            float X = P.X - Bone.Position.X;
            float Y = P.Y - Bone.Position.Y;
            float Z = P.Z - Bone.Position.Z;
            float Length = (float)Math.Sqrt(X * X + Y * Y + Z * Z);
            x = new V3(X / Length, Y / Length, Z / Length);
            // z is always global Z and is not made orthogonal to x here.
            z = Vector3.UnitZ;
        }

        /// <summary>
        /// For a bone that already has a local axis, sets it again from its current X axis with the
        /// negated Z axis as the second vector; other bones are left unchanged.
        /// </summary>
        public void SetLocalAxis4MMDEx(IPXBone Bone)
        {
            V3 x = default(V3);
            V3 y = default(V3);
            V3 z = default(V3);
            if (Bone.IsLocalFrame)
            {
                Bone.GetLocalAxis(out x, out y, out z);
                Bone.SetLocalAxis(x, -z);
            }
        }


        /// <summary>
        /// Gives the display end point: the target bone's position when IsToBone holds, otherwise
        /// the bone's position plus its offset, e.g. (1,2,0) + (0,3,0) = (1,5,0).
        /// </summary>
        public void GetTargetBonePosition(IPXBone Bone, out V3 p)
        {
            V3 P = Bone.Position;
            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
            }
            else
            {
                V3 ToOffset = Bone.ToOffset;
                p = new V3(P.X + ToOffset.X, P.Y + ToOffset.Y, P.Z + ToOffset.Z);
            }
        }
        /// <summary>
        /// Looks the bone up by name and applies SetFixAxis to it, or shows a message if it is
        /// missing.
        /// </summary>
        public void ChangeFixAxis(string BoneName , string type)
        {
            int BoneIndex = GetBoneIndex(BoneName);
            if(BoneIndex >= 0)
            {
                IPXBone Bone = PMX.Bone[BoneIndex];
                SetFixAxis(Bone,type);
            }
            else
            {
                MessageBox.Show(BoneName + "が存在しません。");
            }
        }
        /// <summary>
        /// type is matched case-sensitively: G* picks a global unit axis, and L* picks the matching
        /// axis of the bone's current local frame. Any other string still sets IsFixAxis but leaves
        /// FixAxis unchanged.
        /// </summary>
        public void SetFixAxis(IPXBone Bone , string type)
        {
            V3 xX = default(V3), xY = default(V3), xZ = default(V3);
            Bone.IsFixAxis = true;
            switch (type)
            {
                case "GX":
                    Bone.FixAxis = Vector3.UnitX;
                    break;
                case "GY":
                    Bone.FixAxis = Vector3.UnitY;
                    break;
                case "GZ":
                    Bone.FixAxis = Vector3.UnitZ;
                    break;
                case "LX":
                    Bone.GetLocalAxis(out xX, out xY, out xZ);
                    Bone.FixAxis = xX;
                    break;
                case "LY":
                    Bone.GetLocalAxis(out xX, out xY, out xZ);
                    Bone.FixAxis = xY;
                    break;
                case "LZ":
                    Bone.GetLocalAxis(out xX, out xY, out xZ);
                    Bone.FixAxis = xZ;
                    break;
            }
        }
        /// <summary>
        /// Creates an empty morph of the given kind and panel and inserts it at list index
        /// position, so the morphs from position onward shift down by one. If the name already
        /// exists it only shows a message.
        /// </summary>
        public void AddMorph(string MorphName, string MorphNameE ,MorphKind kind, int panel, int position)

        {
            int MorphIndex = GetMorphIndex(MorphName);
            if (MorphIndex == -1)
            {
                IPXMorph Morph = PEStaticBuilder.Pmx.Morph();
                Morph.Name = MorphName;
                Morph.NameE = MorphNameE;
                Morph.Kind = kind;
                Morph.Panel = panel;

                PMX.Morph.Insert(position, Morph);
            }
            else
            {
                MessageBox.Show(MorphName + "が既に存在します。");
            }
        }
        /// <summary>
        /// Splits a vertex morph by the X coordinate of each vertex's base position. X &gt; 0 goes
        /// to the "L" copy and X &lt;= 0, including vertices on the centre line, goes to the "R"
        /// copy.
        /// </summary>
        public void CreateHalfMorph(string MorphName)
        {
            int MorphIndex = GetMorphIndex(MorphName);
            if (MorphIndex >= 0)
            {
                IPXMorph Morph = PMX.Morph[MorphIndex];
                // Both halves start as clones of the source and their offsets are cleared, so they
                // keep its other settings while getting only their own side's offsets.
                IPXMorph MorphR = (IPXMorph)PMX.Morph[MorphIndex].Clone();
                IPXMorph MorphL = (IPXMorph)PMX.Morph[MorphIndex].Clone();
                MorphR.Name = MorphName + "R";
                MorphR.Offsets.Clear();
                MorphL.Name = MorphName + "L";
                MorphL.Offsets.Clear();
                if(Morph.Kind == MorphKind.Vertex)
                {
                    for (var i = 0; i < Morph.Offsets.Count; i++)
                    {
                        IPXVertexMorphOffset Vertex = (IPXVertexMorphOffset)Morph.Offsets[i];
                        if (Vertex.Vertex.Position.X > 0)
                        {
                            // The original offset objects are added to the halves, not copies of
                            // them.
                            MorphL.Offsets.Add(Vertex);
                        }
                        else
                        {
                            MorphR.Offsets.Add(Vertex);
                        }
                    }
                    // Both inserts use the same index, so L ends up directly after the source and
                    // R after L. For example, a source at 5 gives L at 6 and R at 7.
                    PMX.Morph.Insert(MorphIndex + 1, MorphR);
                    PMX.Morph.Insert(MorphIndex + 1, MorphL);
                    // The halves are added to the expression frame by name; if an earlier morph
                    // already has that name, GetMorphIndex finds that one instead.
                    AddMorphFrameItem(MorphR.Name);
                    AddMorphFrameItem(MorphL.Name);
                    MessageBox.Show(MorphR.Name + "/" + MorphL.Name + "を作成しました。");
                }
                else
                {
                    MessageBox.Show("この処理は頂点モーフ用です。");
                }
            }
            else
            {
                MessageBox.Show(MorphName + "が存在しません。");
            }

        }
        /// <summary>
        /// Inserts a full clone named "+" + name at the source's index, so the clone comes first
        /// and the source moves down by one.
        /// </summary>
        public void CloneMorph(string MorphName)
        {
            int MorphIndex = GetMorphIndex(MorphName);
            if (MorphIndex >= 0)
            {
                IPXMorph NewMorph = (IPXMorph)PMX.Morph[MorphIndex].Clone();
                NewMorph.Name = "+" + NewMorph.Name;

                PMX.Morph.Insert(MorphIndex, NewMorph);
            }
            else
            {
                MessageBox.Show(MorphName + "が存在しません。");
            }

        }
        /// <summary>
        /// Creates an empty bone morph; its offsets are added one by one with AddBoneMorphItem.
        /// </summary>
        public void AddBoneMorph(string name, string nameE , int panel, int position)
        {
            AddMorph(name, nameE, MorphKind.Bone, panel, position);
        }
        /// <summary>
        /// Appends one bone offset (rotation and translation) to a bone morph; every lookup failure
        /// or a morph of the wrong kind ends with a message and no change.
        /// </summary>
        public void AddBoneMorphItem(string MorphName , string BoneName , Q rotation , V3 translation)
        {
            int MorphIndex = GetMorphIndex(MorphName);
            if (MorphIndex >= 0)
            {
                int BoneIndex = GetBoneIndex(BoneName);
                if (BoneIndex >= 0)
                {
                    IPXMorph Morph = PMX.Morph[MorphIndex];
                    if (Morph.Kind == MorphKind.Bone)
                    {
                        IPXBoneMorphOffset BoneMorph = PEStaticBuilder.Pmx.BoneMorphOffset();
                        BoneMorph.Bone = PMX.Bone[BoneIndex];
                        BoneMorph.Rotation = rotation;
                        BoneMorph.Translation = translation;
                        Morph.Offsets.Add(BoneMorph);
                    }
                    else
                    {
                        MessageBox.Show("モーフの種類が間違っています。");
                    }
                }
                else
                {
                    MessageBox.Show(BoneName + "が存在しません。");
                }
            }
            else
            {
                MessageBox.Show(MorphName + "が存在しません。");
            }

        }
        public void AddGroupMorph(string GroupMorphName , string GroupMorphNameE , int panel, int position)
        {
            AddMorph(GroupMorphName, GroupMorphNameE, MorphKind.Group, panel, position);
        }
        /// <summary>
        /// Appends a reference to MorphName with the given ratio to a group morph. It returns true
        /// only when the item was added; every failure path shows a message and returns false.
        /// </summary>
        public bool AddGroupMorphItem(string GroupMorphName, string MorphName, float ratio)
        {
            int GroupMorphIndex = GetMorphIndex(GroupMorphName);
            if (GroupMorphIndex >= 0)
            {
                int MorphIndex = GetMorphIndex(MorphName);
                if (MorphIndex >= 0)
                {
                    IPXMorph GroupMorph = PMX.Morph[GroupMorphIndex];
                    if (GroupMorph.Kind == MorphKind.Group)
                    {
                        IPXGroupMorphOffset GroupMorphItem = PEStaticBuilder.Pmx.GroupMorphOffset();
                        GroupMorphItem.Morph = PMX.Morph[MorphIndex];
                        GroupMorphItem.Ratio = ratio;
                        GroupMorph.Offsets.Add(GroupMorphItem);
                        return true;
                    }
                    else
                    {
                        MessageBox.Show("モーフの種類が間違っています。");
                    }
                }
                    else
                    {
                        MessageBox.Show(MorphName + "が存在しません。");
                    }
            }
            else
            {
                MessageBox.Show(GroupMorphName + "が存在しません。");
            }
            return false;
        }
        /// <summary>
        /// Adds the morph to the end of the model's expression frame; it does not check whether the
        /// morph is already listed there.
        /// </summary>
        public void AddMorphFrameItem(string MorphName)
        {
            int MorphIndex = GetMorphIndex(MorphName);
            if (MorphIndex >= 0)
            {
                IPXNodeItem MorphItem = PEStaticBuilder.Pmx.MorphNodeItem(PMX.Morph[MorphIndex]);
                PMX.ExpressionNode.Items.Add(MorphItem);
            }
        }
        /// <summary>
        /// Removes expression-frame entries whose morph has this name, scanning the items by index
        /// while removing them.
        /// </summary>
        public void DelMorphFrameItem(string MorphName)
        {
            for (int i = 0; i < PMX.ExpressionNode.Items.Count; i++)
            {
                if (PMX.ExpressionNode.Items[i].MorphItem.Morph.Name == MorphName)
                {
                    PMX.ExpressionNode.Items.Remove(PMX.ExpressionNode.Items[i]);
                }
            }
        }
        /// <summary>
        /// Appends a new empty display frame only if no frame has this name yet.
        /// </summary>
        public void AddBoneFrame(string Frame)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex == -1)
            {
                IPXNode NewFrame = PEStaticBuilder.Pmx.Node();
                NewFrame.Name = Frame;
                PMX.Node.Add(NewFrame);
            }
        }
        public void DelBoneFrame(string Frame)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex >= 0)
            {
                IPXNode NewFrame = PMX.Node[FrameIndex];

                PMX.Node.Remove(NewFrame);
            }
        }
        /// <summary>
        /// Empties the frame's items and removes the frame, returning whether a frame with that
        /// name was found.
        /// </summary>
        public bool ClearBoneFrame(string Frame)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex >= 0)
            {
                IPXNode NewFrame = PMX.Node[FrameIndex];
                NewFrame.Items.Clear();
                PMX.Node.Remove(NewFrame);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Appends a bone entry to the end of the named frame; a missing frame or bone only
        /// produces a message.
        /// </summary>
        public void AddBoneFrameItem(string Frame , string BoneName)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex >= 0)
            {
                int BoneIndex = GetBoneIndex(BoneName);
                if(BoneIndex >= 0)
                {
                    IPXNode NewFrame = PMX.Node[FrameIndex];
                    IPXBoneNodeItem NewItem = PEStaticBuilder.Pmx.BoneNodeItem();
                    NewItem.Bone = PMX.Bone[BoneIndex];
                    NewFrame.Items.Add(NewItem);
                }
                else
                {
                    MessageBox.Show(BoneName + "が存在しません。");
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }
        /// <summary>
        /// Inserts Bone directly before TargetBone in the bone list, so TargetBone and the bones
        /// after it shift down by one.
        /// </summary>
        public void UpperInsertBone(IPXBone Bone,IPXBone TargetBone) 
        {
            int i = PMX.Bone.IndexOf(TargetBone);
            PMX.Bone.Insert(i, Bone);
        }
        /// <summary>
        /// Inserts after TargetBone; if TargetBone is not in the list, IndexOf gives -1 and the
        /// bone goes to index 0.
        /// </summary>
        public void LowerInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            int i = PMX.Bone.IndexOf(TargetBone) + 1;
            PMX.Bone.Insert(i, Bone);
        }
        public void UpperInsertMorph(IPXMorph MorphItem, IPXMorph TargetMorphItem)
        {
            int i = PMX.Morph.IndexOf(TargetMorphItem);
            PMX.Morph.Insert(i, MorphItem);
        }
        public void LowerInsertMorph(IPXMorph MorphItem, IPXMorph TargetMorphItem)
        {
            int i = PMX.Morph.IndexOf(TargetMorphItem) + 1;
            PMX.Morph.Insert(i, MorphItem);
        }
        /// <summary>
        /// Both bones must exist by name. The new entry goes before the target's entry, and
        /// Math.Max sends it to the top of the frame when the target is not in that frame.
        /// </summary>
        public void UpperInsertBoneFrameItem(string Frame,IPXBone Bone,IPXBone TargetBone)
        {
            int i = GetFrameIndex(Frame);
            if(i >= 0)
            {
                if((GetBoneIndex(Bone.Name) >= 0)&(GetBoneIndex(TargetBone.Name) >= 0))
                {
                    IPXNode NewFrame = PMX.Node[i];
                    IPXBoneNodeItem NewBone = PEStaticBuilder.Pmx.BoneNodeItem();
                    NewBone.Bone = Bone;
                    NewFrame.Items.Insert(Math.Max(GetBoneFrameItemIndex(Frame, TargetBone.Name), 0),NewBone);
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }
        public void LowerInsertBoneFrameItem(string Frame, IPXBone Bone, IPXBone TargetBone)
        {
            int i = GetFrameIndex(Frame);
            if (i >= 0)
            {
                if ((GetBoneIndex(Bone.Name) >= 0) & (GetBoneIndex(TargetBone.Name) >= 0))
                {
                    IPXNode NewFrame = PMX.Node[i];
                    IPXBoneNodeItem NewBone = PEStaticBuilder.Pmx.BoneNodeItem();
                    NewBone.Bone = Bone;
                    // If the target is not in the frame, -1 + 1 puts the new entry at the top as
                    // well.
                    NewFrame.Items.Insert(GetBoneFrameItemIndex(Frame, TargetBone.Name) + 1, NewBone);
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }

        /// <summary>
        /// Removes the first entry in the frame that refers to BoneName; if there is no such entry,
        /// nothing changes.
        /// </summary>
        public void DelBoneFrameItem(string Frame, string BoneName)
        {
            int FrameIndex = GetFrameIndex(Frame);
            if (FrameIndex >= 0)
            {
                int ItemIndex = GetBoneFrameItemIndex(Frame, BoneName);
                if (ItemIndex >= 0)
                {
                    IPXNode NewFrame = PMX.Node[FrameIndex];
                    NewFrame.Items.Remove(PMX.Node[FrameIndex].Items[ItemIndex]);
                }
            }
        }
        /// <summary>
        /// Makes a group morph "+" + name that contains only the source at ratio 1, placed just
        /// before the source on the same panel.
        /// </summary>
        public void AddCloneMorph(string MorphName)
        {
            string NewMorphName = "+" + MorphName;
            int MorphIndex = GetMorphIndex(MorphName);
            if (MorphIndex >= 0)
            {
                int panel = PMX.Morph[MorphIndex].Panel;
            
                // Inserting at the source's index pushes the source down by one, but
                // AddGroupMorphItem finds it again by name, so the shift does not matter.
                AddGroupMorph(NewMorphName,"",panel, MorphIndex);
                // If "+" + name already existed, AddMorph added nothing and this item goes into
                // that existing morph when it is a group morph.
                AddGroupMorphItem(NewMorphName, MorphName, 1);
            }

        }
        /// <summary>
        /// Creates "Name+" as a group morph that applies the source at ratio 0.5, placed just
        /// before the source.
        /// </summary>
        public void AddPositiveMorph(string MorphName)
        {
            string NewMorphName = MorphName + "+";
            int MorphIndex = GetMorphIndex(MorphName);
            if (MorphIndex >= 0)
            {
                int panel = PMX.Morph[MorphIndex].Panel;
                AddGroupMorph(NewMorphName, "", panel, MorphIndex);
                AddGroupMorphItem(NewMorphName, MorphName, 0.5f);
            }

        }
        /// <summary>
        /// Creates "Name-" with ratio -0.5 before the source. In CreateNegaPosiMorphFromForm this
        /// runs first: a source at 4 moves to 5, then AddPositiveMorph inserts at 5, giving Name-,
        /// Name+, Name at 4, 5, 6.
        /// </summary>
        public void AddNegativeMorph(string MorphName)
        {
            string NewMorphName = MorphName + "-";
            int MorphIndex = GetMorphIndex(MorphName);
            if (MorphIndex >= 0)
            {
                int panel = PMX.Morph[MorphIndex].Panel;
                AddGroupMorph(NewMorphName, "", panel, MorphIndex);
                AddGroupMorphItem(NewMorphName, MorphName, -0.5f);
            }

        }
    }
}
