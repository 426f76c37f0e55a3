/*
 * Editing helpers for a PEPlugin host's PMX model. They create, clone and reverse joints between
 * rigid bodies, reweight selected vertices, and look up bones, morphs, materials and display
 * frames by name. They also edit bone tails, append settings, local and fixed axes, morphs and
 * frame items. The constructor takes one model snapshot from the host connector, and every method
 * reads and edits that same PMX object, taking selections from the PMD view. Only the two weight
 * changers call Update themselves, so after any other edit the caller must call Update to push the
 * model back to the editor and refresh its lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;
using PEPlugin.View;
using UnvisibleMaterialMorph;

namespace CreateJoint
{
    public class Lib
    {
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        /// <summary>
        /// The model snapshot that every method reads and edits. It is taken once in the
        /// constructor, so edits made in the editor after that are not seen here.
        /// </summary>
        public IPXPmx PMX;
        public IPEXPmd pex;
        public IPEFormConnector Form;
        public IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;
        
        private Vector4 Vector4; 
        private Vector3 Vector3; 
        private Vector2 Vector2; 
        private IList<IPXVertex> vertexs;
        private IList<IPXMaterial> materials;
        private IList<IPXBone> bones;
        private IList<IPXMorph> morphs;
        private IList<IPXNode> nodes;
        private IList<IPXBody> bodys;
        private IList<IPXJoint> joints;
        
        /// <summary>
        /// Reads the host, builders and connectors from the run arguments. It also fetches the
        /// current PMD and PMX states, which makes the snapshot fixed from this point.
        /// </summary>
        public Lib(PEPlugin.IPERunArgs args)
        {
            host = args.Host;
            builder = host.Builder;
            bd = host.Builder.SC; // shortBuilder
            connect = host.Connector;
            this.pex = connect.Pmd.GetCurrentStateEx(); // PMDPluginExオブジェクトの取得
            this.PMX = connect.Pmx.GetCurrentState();
            this.Form = connect.Form;
            this.PMDView = connect.View.PMDView;
            this.Vector2 = new Vector2();
            this.Vector3 = new Vector3();
            this.Vector4 = new Vector4();
        }

        /// <summary>
        /// PmxModelを変更した時の更新処理（ dll →ppx へ同期命令)
        /// </summary>
        public void Update()
        {
            // Hands the edited snapshot back to the host; edits made to PMX stay local to this
            // object until this runs.
            connect.Pmx.Update(PMX); //追加したモーフなどを更新に反映させる
            // Refreshes every list in the editor form, so added or renamed joints, bones and
            // morphs show up after the model is pushed.
            connect.Form.UpdateList((PEPlugin.Pmd.UpdateObject)PmxUpdateObject.All);
        }
        
        public void CreateJointFromView()
        {
            // Exactly two bodies must be selected; one or three or more selected bodies end in the
            // exception below.
            if(PMDView.GetSelectedBodyIndices().Length == 2){
                int[] index = PMDView.GetSelectedBodyIndices();
                // The first selected index becomes body A and the second becomes body B, so the
                // selection order decides the joint's direction.
                IPXBody Abody = PMX.Body[index[0]];
                IPXBody Bbody = PMX.Body[index[1]];
                PEPlugin.SDX.V3 v = (Abody.Position + Bbody.Position)/2;
                // The joint is named after body A; CreateJoint adds the "_J" suffix and resolves
                // name clashes.
                string jointName = Abody.Name;
                // Rotation, both limit pairs and both spring constants all start at zero, so the
                // new joint is fully locked until edited.
                PEPlugin.SDX.V3 Rotation       = new PEPlugin.SDX.V3(0,0,0);
                PEPlugin.SDX.V3 Limit_AngleHigh = new PEPlugin.SDX.V3(0,0,0);
                PEPlugin.SDX.V3 Limit_AngleLow  = new PEPlugin.SDX.V3(0,0,0);
                PEPlugin.SDX.V3 Limit_MoveHigh  = new PEPlugin.SDX.V3(0,0,0);
                PEPlugin.SDX.V3 Limit_MoveLow   = new PEPlugin.SDX.V3(0,0,0);
                PEPlugin.SDX.V3 SpringConst_Move = new PEPlugin.SDX.V3(0,0,0);
                PEPlugin.SDX.V3 SpringConst_Rotate = new PEPlugin.SDX.V3(0,0,0);
                IPXJoint newJoint = CreateJoint(jointName,Abody,Bbody,v,Rotation,Limit_AngleHigh,Limit_AngleLow,Limit_MoveHigh,Limit_MoveLow,SpringConst_Move,SpringConst_Rotate);
                // The joint is appended at the end of the joint list; Update is not called here.
                PMX.Joint.Add(newJoint);
            } else {
                throw new Exception("剛体が２つ選択されていません。");
            }
        }
        
        /// <summary>
        /// Builds a spring 6DOF joint between two bodies but does not add it to the model. The
        /// Position argument is not read; the joint is placed at the midpoint of the two bodies'
        /// positions. For example, bodies at (0,10,0) and (0,12,0) give (0,11,0).
        /// </summary>
        public IPXJoint CreateJoint(string JointName,IPXBody BodyA,IPXBody BodyB,
        PEPlugin.SDX.V3 Position ,PEPlugin.SDX.V3 Rotation ,PEPlugin.SDX.V3 Limit_AngleHigh ,PEPlugin.SDX.V3 Limit_AngleLow ,PEPlugin.SDX.V3 Limit_MoveHigh ,PEPlugin.SDX.V3 Limit_MoveLow ,PEPlugin.SDX.V3 SpringConst_Move ,PEPlugin.SDX.V3 SpringConst_Rotate)
        {
            IPXJoint j = builder.Pmx.Joint();
            j.Position = (BodyA.Position+BodyB.Position)/2;
            j.Rotation = Rotation;
            // Names are compared exactly against existing joint names. For example, body "Arm"
            // gives "Arm_J", and if "Arm_J" is taken the loop tries "Arm_J+", "Arm_J++",
            // "Arm_J+++" and "Arm_J++++" in turn.
            string name = JointName+"_J";
            if (GetJointIndex(name,0) == -1 ) {
                j.Name = name;
            } else {
                // At most four "+" marks are tried; the first unused candidate becomes the name
                // and the loop stops.
                for(int i = 0;i < 4;i++) {
                    name += "+";
                    if(GetJointIndex(name,0) == -1) {
                        j.Name = name;
                        break;
                    }
                }
                // If the name is still empty after the loop, the last candidate with four "+"
                // marks is used even though it clashes, and a message asks the user to rename it
                // after creation.
                if(j.Name == ""){
                    j.Name = name;
                    MessageBox.Show(j.Name+"は名称が被っていますので作成後修正して下さい。");
                }
            }
            j.BodyA = BodyA;
            j.BodyB = BodyB;
            j.Limit_AngleHigh = Limit_AngleHigh;
            j.Limit_AngleLow = Limit_AngleLow;
            j.Limit_MoveHigh = Limit_MoveHigh;
            j.Limit_MoveLow = Limit_MoveLow;
            j.SpringConst_Move = SpringConst_Move;
            j.SpringConst_Rotate = SpringConst_Rotate;
            // The joint kind is always set to spring 6DOF, whatever the other arguments are.
            j.Kind = JointKind.SPRING6DOF;
            return j;
        }
        
        /// <summary>
        /// 選択したジョイントの角度をボディーの回転の半分にする。
        /// </summary>
        public void RotateJoint()
        {
            // Works on every selected joint and throws when none is selected.
            if(PMDView.GetSelectedJointIndices().Length > 0) {
                int[] jointIndex = PMDView.GetSelectedJointIndices();
                for(int i = 0;i < jointIndex.Length;i++) {
                    IPXJoint j = PMX.Joint[jointIndex[i]];
                    // Joints missing either body are skipped without notice.
                    if(j.BodyA != null && j.BodyB != null ){
                        // Each axis is averaged on its own through GetBodyAngleAve, so the joint's
                        // rotation lies between the two bodies' rotations axis by axis.
                        j.Rotation.X = GetBodyAngleAve(j.BodyA.Rotation.X,j.BodyB.Rotation.X);
                        j.Rotation.Y = GetBodyAngleAve(j.BodyA.Rotation.Y,j.BodyB.Rotation.Y);
                        j.Rotation.Z = GetBodyAngleAve(j.BodyA.Rotation.Z,j.BodyB.Rotation.Z);
                    }
                }
            } else {
                throw new Exception("Jointが選択されていません。");
            }
        }
        
        /// <summary>
        /// Takes two angles in radians and converts them to degrees before averaging, then converts
        /// the mean back to radians.
        /// </summary>
        public float GetBodyAngleAve (float AngleA,float AngleB) {
            if(AngleA < -0.000001 && AngleB > 0.000001 && AngleB - AngleA > Math.PI) {
                // When the two lie more than 180 degrees apart, on both sides of the ±180 seam,
                // one angle is shifted by 360 degrees before averaging, so the mean lands at the
                // seam and not near zero. Example: A = -170°, B = 170° gives (-170 + (170 - 360))
                // / 2 = -180°; A = 170°, B = -170° gives (170 + 190) / 2 = 180°. Angles within
                // 0.000001 rad of zero count as neither sign.
                return PEPlugin.SDX.Q.D2R(((PEPlugin.SDX.Q.R2D(AngleA)+(PEPlugin.SDX.Q.R2D(AngleB) - 360)) / 2));
            } else if (AngleA > 0.000001 && AngleB < -0.000001 && AngleA - AngleB > Math.PI) {
                return PEPlugin.SDX.Q.D2R((( PEPlugin.SDX.Q.R2D(AngleA) + (PEPlugin.SDX.Q.R2D(AngleB)+360)) / 2));
            }
            // Otherwise (same sign, one near zero, or at most 180 degrees apart) the plain mean is
            // used. Example: 30° and 50° give 40°; 3° and -3° give 0°.
            return PEPlugin.SDX.Q.D2R((PEPlugin.SDX.Q.R2D(AngleA) + PEPlugin.SDX.Q.R2D(AngleB)) / 2);
        }
        
        /// <summary>
        /// Returns the index of the first joint whose name matches exactly. When no joint matches,
        /// it returns -1 if e is 0 and throws for any other value of e.
        /// </summary>
        public int GetJointIndex(string JointName,int e = 0)
        {
            for(int i = 0;i < PMX.Joint.Count;i++){
                if(PMX.Joint[i].Name == JointName) {
                    return i;
                }
            }
            if (e == 0) {
                return -1;
            } else {
                throw new Exception("Joint:"+JointName+"が存在しません。");
            }
        }
        
        /// <summary>
        /// Each selected joint is cloned, the clone's Japanese and English names get a "+" suffix,
        /// and the clone is appended at the end of the joint list. The names are not checked for
        /// clashes.
        /// </summary>
        public void CloneJoint()
        {
            if(PMDView.GetSelectedJointIndices().Length > 0) {
                int[] jointIndex = PMDView.GetSelectedJointIndices();
                for(int i = 0;i < jointIndex.Length;i++) {
                    IPXJoint j = PMX.Joint[jointIndex[i]];
                    IPXJoint newJoint = (IPXJoint)((System.ICloneable)j).Clone();
                    newJoint.Name = j.Name + "+";
                    newJoint.NameE = j.NameE + "+";
                    PMX.Joint.Add(newJoint);
                }
            } else {
                throw new Exception("Jointが選択されていません。");
            }
        }
        
        /// <summary>
        /// Each selected joint gets a clone with a "-" suffix on both names and body A and body B
        /// swapped. Its angle limits are reset to 90 and -90 on every axis, and its move limits and
        /// both spring constants are reset to zero, whatever the source joint held. Throws when no
        /// joint is selected.
        /// </summary>
        public void AddReverseJoint()
        {
            if(PMDView.GetSelectedJointIndices().Length > 0) {
                int[] jointIndex = PMDView.GetSelectedJointIndices();
                for(int i = 0;i < jointIndex.Length;i++) {
                    IPXJoint j = PMX.Joint[jointIndex[i]];
                    IPXJoint newJoint = (IPXJoint)((System.ICloneable)j).Clone();
                    newJoint.Name = j.Name + "-";
                    newJoint.NameE  = j.NameE + "-";
                    newJoint.BodyA = j.BodyB;
                    newJoint.BodyB = j.BodyA;
                    newJoint.Limit_AngleHigh = new PEPlugin.SDX.V3(90,90,90);
                    newJoint.Limit_AngleLow = new PEPlugin.SDX.V3(-90,-90,-90);
                    newJoint.Limit_MoveHigh = new PEPlugin.SDX.V3(0,0,0);
                    newJoint.Limit_MoveLow = new PEPlugin.SDX.V3(0,0,0);
                    newJoint.SpringConst_Move = new PEPlugin.SDX.V3(0,0,0);
                    newJoint.SpringConst_Rotate = new PEPlugin.SDX.V3(0,0,0);
                    // Clones are appended at the end, so the reverse joints follow all existing
                    // joints rather than their sources.
                    PMX.Joint.Add(newJoint);
                }
            } else {
                throw new Exception("Jointが選択されていません。");
            }
        }
        
        /// <summary>
        /// Binds every selected vertex fully to one bone: weight 1 on slot one, while slots two to
        /// four get a null bone and zero weight. The model is then pushed with Update. Throws when
        /// no vertex is selected.
        /// </summary>
        public void ChangeWeight4BDEF1(IPXBone WeightBone)
        {
            if(PMDView.GetSelectedVertexIndices().Length > 0) {
                int[] vertexIndex = PMDView.GetSelectedVertexIndices();
                for(int i = 0;i < vertexIndex.Length;i++) {
                    IPXVertex v = PMX.Vertex[vertexIndex[i]];
                    v.Bone1 = WeightBone;
                    v.Weight1 = 1.0f;
                    v.Bone2 = null;
                    v.Weight2 = 0;
                    v.Bone3 = null;
                    v.Weight3 = 0;
                    v.Bone4 = null;
                    v.Weight4 = 0;
                }
                Update();
            } else {
                throw new Exception("頂点が選択されていません。");
            }
        }
        
        /// <summary>
        /// Sets every selected vertex to two bones with the given weights, then clears slots three
        /// and four. The weights are stored as given with no check that they sum to 1. The model is
        /// then pushed with Update.
        /// </summary>
        public void ChangeWeight4BDEF2(IPXBone WeightBone,float Weight, IPXBone WeightBone2, float Weight2)
        {
            if(PMDView.GetSelectedVertexIndices().Length > 0) {
                int[] vertexIndex = PMDView.GetSelectedVertexIndices();
                for(int i = 0;i < vertexIndex.Length;i++) {
                    IPXVertex v = PMX.Vertex[vertexIndex[i]];
                    v.Bone1 = WeightBone;
                    v.Weight1 = Weight;
                    v.Bone2 = WeightBone2;
                    v.Weight2 = Weight2;
                    v.Bone3 = null;
                    v.Weight3 = 0;
                    v.Bone4 = null;
                    v.Weight4 = 0;
                }
                Update();
            } else {
                throw new Exception("頂点が選択されていません。");
            }
        }
        
        /// <summary>
        /// Maps each offset of a vertex morph to the vertex index it points at, by comparing vertex
        /// references against the whole vertex list. The cost grows with offsets times vertices.
        /// The result follows the offset order, so a vertex listed twice in the offsets appears
        /// twice. Throws for a morph that is not a vertex morph.
        /// </summary>
        public List<int> GetVertexIndexList(IPXMorph Morph)
        {
            List<int> l = new List<int>();
            if(Morph.IsVertex)
            {
                for(int i = 0;i < Morph.Offsets.Count;i++)
                {
                    IPXVertexMorphOffset offset = (IPXVertexMorphOffset)Morph.Offsets[i];
                    for(int j = 0;j < PMX.Vertex.Count;j++)
                    {
                        if(offset.Vertex == PMX.Vertex[j])
                        {
                            l.Add(j);
                        }
                    }
                }
                return l;
            }
            else
            {
                throw new Exception(Morph.Name+"は頂点モーフではありません。");
            }
        }
        
        /// <summary>
        /// Concatenates the faces of all materials in material order, so faces keep the draw order
        /// they have in the model.
        /// </summary>
        public List<IPXFace> GetFaceList()
        {
            List<IPXFace> l = new List<IPXFace>();
            for(int i = 0;i < PMX.Material.Count;i++)
            {
                for(int j = 0;j < PMX.Material[i].Faces.Count;j++)
                {
                    l.Add(PMX.Material[i].Faces[j]);
                }
            }
            return l;
        }
        
        /// <summary>
        /// Returns the vertices of a vertex morph's offsets in offset order, without resolving them
        /// to indices. Throws for a morph that is not a vertex morph.
        /// </summary>
        public List<IPXVertex> GetMorphVertexList(IPXMorph Morph)
        {
            List<IPXVertex> l = new List<IPXVertex>();
            if(Morph.IsVertex)
            {
                for(int j = 0;j < Morph.Offsets.Count;j++)
                {
                    IPXVertexMorphOffset offset = (IPXVertexMorphOffset)Morph.Offsets[j];
                    l.Add(offset.Vertex);
                }
                return l;
            }
            else
            {
                throw new Exception(Morph.Name+"は頂点モーフではありません。");
            }
        }

        /// <param name="MaterialName">材質名</param>
        /// <returns>材質インデックス</returns>
        public int GetMaterialIndex(string MaterialName,int e= 0)
        {
            for(int i = 0;i < PMX.Material.Count;i++){
                if(PMX.Material[i].Name == MaterialName) {
                    return i;
                }
            }
            if (e == 0) {
                return -1;
            } else {
                throw new Exception(MaterialName+"材質が存在しません。");
            }
        }
        
        /// <param name="BoneName">ボーン名</param>
        /// <param name="e">例外を出すか</param>
        /// <returns>ボーンインデックス</returns>
        public int GetBoneIndex(string BoneName,int e = 0)
        {
            for(int i = 0;i < PMX.Bone.Count;i++){
                if(PMX.Bone[i].Name == BoneName) {
                    return i;
                }
            }
            if (e == 0) {
                return -1;
            } else {
                throw new Exception(BoneName+"ボーンが存在しません。");
            }
        }
        
        /// <summary>
        /// Returns the index of the first morph whose name matches exactly. When none matches, it
        /// returns -1 if e is 0 and throws otherwise.
        /// </summary>
        public int GetMorphIndex(string MorphName,int e = 0)
        {
            for(int i = 0;i < PMX.Morph.Count;i++){
                if(PMX.Morph[i].Name == MorphName) {
                    return i;
                }
            }
            if (e == 0) {
                return -1;
            } else {
                throw new Exception(MorphName+"表情が存在しません。");
            }
        }
        
        /// <summary>
        /// Returns the index of the first display frame whose name matches exactly. When none
        /// matches, it returns -1 if e is 0 and throws otherwise.
        /// </summary>
        public int GetFrameIndex(string Frame,int e = 0)
        {
            for(int i = 0;i < PMX.Node.Count;i++){
                if(PMX.Node[i].Name == Frame) {
                    return i;
                }
            }
            if (e == 0) {
                return -1;
            } else {
                throw new Exception(Frame+"表示枠が存在しません。");
            }
        }
        
        /// <summary>
        /// Finds the position of a bone's item inside a display frame by comparing each item's bone
        /// name. A message is shown when the frame or the bone is missing from the model. It
        /// returns -1 without a message when both exist but the bone is not in the frame.
        /// </summary>
        public int GetBoneFrameItemIndex(string Frame,string BoneName)
        {
            int i = GetFrameIndex(Frame,0);
            if( i >= 0 ) {
                IPXNode f = PMX.Node[i];
                int j = GetBoneIndex(BoneName,0);
                if( j >= 0) {
                    for( int k = 0;k < f.Items.Count;k++) {
                        if (f.Items[k].BoneItem.Bone.Name == BoneName) {
                            return k;
                        }
                    }
                    return -1;
                } else {
                    MessageBox.Show(BoneName+"が存在しません。");
                    return -1;
                }
            } else {
                MessageBox.Show(Frame + "が存在しません。");
                return -1;
            }
        }
        
        /// <summary>
        /// True only when the bone's tail points at a bone and its offset is exactly zero. A bone
        /// with a tail bone and a nonzero offset counts as offset-based.
        /// </summary>
        public bool IsToBone(IPXBone Bone)
        {
            if(Bone.ToBone == null) {
                return false;
            } else {
                if (Bone.ToOffset.X == 0 && Bone.ToOffset.Y == 0 && Bone.ToOffset.Z == 0) {
                    return true;
                }
                return false;
            }
        }
        
        /// <summary>
        /// The offset is zeroed together with setting the tail bone, so IsToBone reports true
        /// afterwards.
        /// </summary>
        public void SetToBone(IPXBone Bone,IPXBone ToBone)
        {
            Bone.ToBone = ToBone;
            Bone.ToOffset = new PEPlugin.SDX.V3(0,0,0);
        }
        
        public void SetNullToBone(IPXBone Bone)
        {
            Bone.ToBone = null;
            Bone.ToOffset = new PEPlugin.SDX.V3(0,0,0);
        }
        
        /// <summary>
        /// Clears the tail bone so the tail comes from the offset alone, as IsToBone and
        /// GetTargetBonePosition expect.
        /// </summary>
        public void SetToOffset(IPXBone Bone,PEPlugin.SDX.V3 Offset)
        {
            Bone.ToBone = null;
            Bone.ToOffset = Offset;
        }
        
        /// <summary>
        /// Hides the bone and also makes it not controllable, so it can neither be seen nor picked.
        /// </summary>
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
        /// Enables both translation and rotation; SetRotation below turns translation off and
        /// leaves rotation on.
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
        /// Looks up both bones by name and sets an append of the chosen kind: 0 appends both
        /// rotation and translation, 1 rotation only, 2 translation only. Any other type, or a
        /// missing bone, changes nothing and gives no message.
        /// </summary>
        public void AddAppendByName(string BoneName,string appendBoneName,float ratio,int AppendType)
        {
            int i = GetBoneIndex(BoneName,0);
            if(i>=0) {
                IPXBone Bone = PMX.Bone[i];
                int j = GetBoneIndex(appendBoneName,0);
                if(j>=0) {
                    IPXBone appendBone = PMX.Bone[j];
                    switch (AppendType) {
                            case 0:
                                SetAppend(Bone,appendBone,ratio)  ;
                                break;
                            case 1 :
                                SetAppendRotation(Bone,appendBone,ratio)  ;
                                break;
                            case 2 :
                                SetAppendTranslation(Bone,appendBone,ratio)  ;
                                break;
                            default:
                                break;
                        }
                }
            }
        }
        
        /// <summary>
        /// Points the bone's append at AppendBone with the given ratio and enables both rotation
        /// and translation append; the two variants below enable only one of them.
        /// </summary>
        public void SetAppend(IPXBone Bone,IPXBone AppendBone,float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }
        
        /// <summary>
        /// Undoes an append: no parent, ratio zero and both append flags off.
        /// </summary>
        public void SetNullAppend(IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = false;
        }
        
        public void SetAppendRotation(IPXBone Bone,IPXBone AppendBone,float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }
        
        public void SetAppendTranslation(IPXBone Bone,IPXBone AppendBone,float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
        }
        
        /// <summary>
        /// Builds an unattached, hidden but controllable, rotation-only bone at the tail of the
        /// named bone and returns it without adding it to the model. The caller inserts it, for
        /// example with LowerInsertBone. Throws when BoneName does not exist.
        /// </summary>
        public IPXBone CreateTargetBone(string BoneName,string TargetBoneName)
        {
            int i = GetBoneIndex(BoneName,1);
            IPXBone Bone = PMX.Bone[i];
            IPXBone newBone = (IPXBone)((System.ICloneable)Bone).Clone();
            PEPlugin.SDX.V3 p = Bone.Position;
            // o is the tail offset. For example, a bone at (1,2,0) with ToOffset (0,1,0) and no
            // tail bone gives o = (0,1,0), and the new bone lands at (1,3,0).
            PEPlugin.SDX.V3 o = Bone.ToBone != null ? Bone.ToBone.Position - p : PMX.Bone[i].ToOffset;
            newBone.Name = TargetBoneName;
            // The new bone is parented to the source bone and copies its level, so it moves with
            // the source.
            newBone.Parent = Bone;
            // The new bone is placed at the source bone's tail: position plus ToOffset, or the
            // tail bone's position when the source bone points at one.
            newBone.Position.X = p.X + o.X;
            newBone.Position.Y = p.Y + o.Y;
            newBone.Position.Z = p.Z + o.Z;
            // The clone starts from a copy of the source's settings, so these lines reset its
            // tail, visibility, IK, axis, append and physics flags to fixed values.
            newBone.ToBone = null;
            newBone.ToOffset = new PEPlugin.SDX.V3(0,0,0);
            newBone.Visible = false;
            newBone.Controllable = true;
            newBone.IsRotation = true;
            newBone.IsTranslation = false;
            newBone.Level = Bone.Level;
            newBone.IsLocalFrame = false;
            newBone.IsIK = false;
            newBone.IsFixAxis = false;
            newBone.IsAppendRotation = false;
            newBone.IsAppendTranslation = false;
            newBone.IsAfterPhysics = false;
            return newBone;
            
        }
        
        public void RemoveTargetBone(string BoneName)
        {
        }
        
        /// <summary>
        /// Both lookups run before any change. The rename is refused when any bone already has the
        /// target name, including the bone itself, so renaming a bone to its own name shows the
        /// clash message.
        /// </summary>
        public void RenameBone(string BoneName,string ToName)
        {
            int i = GetBoneIndex(BoneName,0);
            int j = GetBoneIndex(ToName,0);
            if ( i >= 0 ) {
                if ( j == -1 ) {
                    IPXBone b = PMX.Bone[i];
                    b.Name = ToName;
                } else {
                    MessageBox.Show(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
                }
            } else {
                MessageBox.Show(BoneName + "が存在しません。");
            }
        }
        
        /// <summary>
        /// Same clash check as RenameBone, but for a bone object that does not have to be in the
        /// model yet, such as one from CreateTargetBone.
        /// </summary>
        public void SetName(IPXBone Bone,string ToName)
        {
            int i = GetBoneIndex(ToName,0);
            if( i == -1 ) {
                Bone.Name = ToName;
            } else {
                MessageBox.Show(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
            }
        }
        
        /// <summary>
        /// Sets the bone's local X axis to the unit vector toward its tail, taken from the tail
        /// bone when there is one and from ToOffset otherwise, and turns on its local frame. For
        /// example, a bone at (0,0,0) with its tail at (3,4,0) gets X = (0.6,0.8,0). The Z unit
        /// vector is passed as the second vector.
        /// </summary>
        public void SetLocalAxis(IPXBone Bone)
        {
            if(Bone.ToBone != null) {
                IPXBone tbone = Bone.ToBone;
                float sx = tbone.Position.X - Bone.Position.X;
                float sy = tbone.Position.Y - Bone.Position.Y;
                float sz = tbone.Position.Z - Bone.Position.Z;
                float s = (float)System.Math.Sqrt(sx * sx + sy * sy + sz * sz);
                PEPlugin.SDX.V3 v = new PEPlugin.SDX.V3(sx / s,sy / s,sz / s);
                PEPlugin.SDX.V3 c = Vector3.UnitZ;
                Bone.SetLocalAxis(v,c);
                Bone.IsLocalFrame = true;
            } else {
                float sx = Bone.ToOffset.X;
                float sy = Bone.ToOffset.Y;
                float sz = Bone.ToOffset.Z;
                float s = (float)System.Math.Sqrt(sx * sx + sy * sy + sz * sz);
                PEPlugin.SDX.V3 v = new PEPlugin.SDX.V3(sx / s,sy / s,sz / s);
                PEPlugin.SDX.V3 c = Vector3.UnitZ;
                Bone.SetLocalAxis(v,c);
                Bone.IsLocalFrame = true;
            }
        }
        
        /// <summary>
        /// Computes, but does not store, the same axes as SetLocalAxis: the unit vector from the
        /// bone to its tail in x, and the Z unit vector in z.
        /// </summary>
        public void GetLocalAxis(IPXBone Bone,out PEPlugin.SDX.V3 x, out PEPlugin.SDX.V3 z )
        {
            PEPlugin.SDX.V3 t;
            // This uses the tail bone only when IsToBone is true. A bone with both a tail bone and
            // a nonzero offset falls to GetTargetBonePosition, which then uses the offset.
            if(IsToBone(Bone))
            {
                t = Bone.ToBone.Position;
            }
            else
            {
                GetTargetBonePosition(Bone,out t);
            }
            float sx = t.X - Bone.Position.X;
            float sy = t.Y - Bone.Position.Y;
            float sz = t.Z - Bone.Position.Z;
            float s = (float)System.Math.Sqrt(sx * sx + sy * sy + sz * sz);
            x = new PEPlugin.SDX.V3(sx / s,sy / s,sz / s);
            z = Vector3.UnitZ;
        }
        
        /// <summary>
        /// Only bones whose local frame is on are changed. The current axes are read from the bone
        /// and set again with the negated Z axis as the second vector.
        /// </summary>
        public void SetLocalAxis4MMDEx(IPXBone Bone)
        {
            if(Bone.IsLocalFrame)
            {
                PEPlugin.SDX.V3 x,y,z;
                Bone.GetLocalAxis(out x,out y,out z);
                Bone.SetLocalAxis(x,-z);
            }
        }
        
        /// <summary>
        /// Returns the tail position: the tail bone's position when IsToBone is true, otherwise the
        /// bone's position plus ToOffset. For example, a bone at (0,5,0) with offset (0,-1,0) gives
        /// (0,4,0).
        /// </summary>
        public void GetTargetBonePosition(IPXBone Bone, out PEPlugin.SDX.V3 p)
        {
            PEPlugin.SDX.V3 s = Bone.Position;
            if(IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
            }
            else
            {
                PEPlugin.SDX.V3 o = Bone.ToOffset;
                p = new PEPlugin.SDX.V3(s.X + o.X,s.Y + o.Y,s.Z + o.Z);
            }
            
        }
        
        /// <summary>
        /// Resolves the bone by name and applies SetFixAxis; a missing bone only shows a message.
        /// </summary>
        public void ChangeFixAxis(string BoneName,string type)
        {
            int i = GetBoneIndex(BoneName,0);
            if( i >= 0 ) {
                IPXBone Bone = PMX.Bone[i];
                SetFixAxis(Bone,type);
            } else {
                MessageBox.Show(BoneName + "が存在しません。");
            }
        }
        
        /// <summary>
        /// "GX", "GY" and "GZ" fix the axis to a global unit axis. "LX", "LY" and "LZ" copy one of
        /// the bone's current local axes.
        /// </summary>
        public void SetFixAxis(IPXBone Bone,string type)
        {
            // The fixed axis flag is turned on before the type is checked, so an unknown type
            // string leaves the flag on and the previous FixAxis value in place.
            Bone.IsFixAxis = true;
            switch (type) {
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
                    PEPlugin.SDX.V3 x,y,z;
                    Bone.GetLocalAxis(out x,out y,out z);
                    Bone.FixAxis = x;
                    break;
                case "LY":
                    Bone.GetLocalAxis(out x,out y,out z);
                    Bone.FixAxis = y;
                    break;
                case "LZ":
                    Bone.GetLocalAxis(out x,out y,out z);
                    Bone.FixAxis = z;
                    break;
                default:
                    break;
            }

        }
        
        /// <summary>
        /// Creates an empty morph of the given kind and panel and inserts it at the given list
        /// position. Nothing is created when a morph with that name already exists; a message is
        /// shown instead. The position must be a valid insert index for the morph list.
        /// </summary>
        public void AddMorph(string MorphName,string MorphNameE,MorphKind kind, int panel, int position)
        {
            int i = GetMorphIndex(MorphName,0);
            if ( i == -1 ) {
                IPXMorph m = PEStaticBuilder.Pmx.Morph();
                m.Name = MorphName;
                m.NameE = MorphNameE;
                m.Kind = kind;
                m.Panel = panel;
                PMX.Morph.Insert(position, m);
            } else {
                MessageBox.Show(MorphName+"が既に存在します。");
            }
        }
        
        /// <summary>
        /// Splits a vertex morph into two halves by the X sign of each offset's vertex. Vertices
        /// with X greater than 0 go to the "L" morph, and those with X at or below 0, including the
        /// center line, go to the "R" morph.
        /// </summary>
        public void CreateHalfMorph(string MorphName)
        {
            int i = GetMorphIndex(MorphName,0);
            if (i >= 0) {
                IPXMorph targetMorph = PMX.Morph[i];
                // The two copies keep the source's kind, panel and other settings, and only their
                // offset lists are emptied and refilled below.
                IPXMorph newRMorph = (IPXMorph)((System.ICloneable)PMX.Morph[i]).Clone();
                IPXMorph newLMorph = (IPXMorph)((System.ICloneable)PMX.Morph[i]).Clone();
                newRMorph.Name = MorphName+"R";
                newRMorph.Offsets.Clear();
                newLMorph.Name = MorphName+"L";
                newLMorph.Offsets.Clear();
                if (targetMorph.Kind == MorphKind.Vertex) {
                    for(int j = 0;j < targetMorph.Offsets.Count;j++) {
                        IPXVertexMorphOffset offset = (IPXVertexMorphOffset)targetMorph.Offsets[j];
                        if (offset.Vertex.Position.X > 0) {
                            newLMorph.Offsets.Add((IPXMorphOffset)offset);
                        } else {
                            newRMorph.Offsets.Add((IPXMorphOffset)offset);
                        }
                    }
                    // Both inserts use index i+1, so the later "L" insert pushes "R" down. The
                    // final order is the original, then "L", then "R".
                    PMX.Morph.Insert(i+1,newRMorph);
                    PMX.Morph.Insert(i+1,newLMorph);
                    // Both halves are also appended to the expression frame, "R" first; non-vertex
                    // morphs reach neither insert nor frame, only the message.
                    AddMorphFrameItem(newRMorph.Name);
                    AddMorphFrameItem(newLMorph.Name);
                } else {
                    MessageBox.Show("この処理は頂点モーフ用です。");
                }
            } else {
                MessageBox.Show(MorphName+"が存在しません。");
            }
        }
        
        /// <summary>
        /// The copy gets a "+" prefix and is inserted at the source's index, so it sits just before
        /// the source, which moves down one place. The new name is not checked for clashes.
        /// </summary>
        public void CloneMorph(string MorphName)
        {
            int i = GetMorphIndex(MorphName,0);
            if (i >= 0) {
                IPXMorph newMorph = (IPXMorph)((System.ICloneable)PMX.Morph[i]).Clone();
                newMorph.Name = "+" + newMorph.Name;
                PMX.Morph.Insert(i,newMorph);
            } else {
                MessageBox.Show(MorphName+"が存在しません。");
            }
        }
        
        public void AddBoneMorph(string name, string nameE, int panel, int position)
        {
            AddMorph(name,nameE,MorphKind.Bone,panel,position);
        }
        
        /// <summary>
        /// Adds one bone offset with the given rotation and translation to an existing bone morph.
        /// A missing morph, a missing bone or a morph of another kind only shows a message.
        /// </summary>
        public void AddBoneMorphItem(string MorphName, string BoneName, PEPlugin.SDX.Q rotation, PEPlugin.SDX.V3 translation)
        {
            int i = GetMorphIndex(MorphName,0);
            if( i >= 0 ) {
                int j = GetBoneIndex(BoneName,0);
                if( j >= 0 ) {
                    IPXMorph Morph = PMX.Morph[i];
                    if(Morph.Kind == MorphKind.Bone) {
                        IPXBoneMorphOffset offset = PEStaticBuilder.Pmx.BoneMorphOffset();
                        offset.Bone = PMX.Bone[j];
                        offset.Rotation = rotation;
                        offset.Translation = translation;
                        Morph.Offsets.Add((IPXMorphOffset)offset);
                    } else {
                        MessageBox.Show("モーフの種類が間違っています。");
                    }
                } else {
                    MessageBox.Show(BoneName+"が存在しません。");
                }
            } else {
                MessageBox.Show(MorphName+"が存在しません。");
            }
        }
        
        public void AddGroupMorph(string GroupMorphName ,string GroupMorphNameE, int panel,int position)
        {
            AddMorph(GroupMorphName,GroupMorphNameE,MorphKind.Group,panel,position);
        }
        
        /// <summary>
        /// Adds one child morph with a ratio to an existing group morph. Returns true only when the
        /// item was added; a missing morph or a wrong kind shows a message and returns false.
        /// </summary>
        public bool AddGroupMorphItem(string GroupMorphName, string MorphName,float ratio)
        {
            int i = GetMorphIndex(GroupMorphName,0);
            if( i >= 0 ) {
                int j = GetMorphIndex(MorphName,0);
                if( j >= 0 ) {
                    IPXMorph gMorph = PMX.Morph[i];
                    if(gMorph.Kind == MorphKind.Group) {
                        IPXGroupMorphOffset offset = PEStaticBuilder.Pmx.GroupMorphOffset();
                        offset.Morph = PMX.Morph[j];
                        offset.Ratio = ratio;
                        gMorph.Offsets.Add((IPXMorphOffset)offset);
                        return true;
                    } else {
                        MessageBox.Show("モーフの種類が間違っています。");
                    }
                } else {
                    MessageBox.Show(MorphName+"が存在しません。");
                }
            } else {
                MessageBox.Show(GroupMorphName + "が存在しません。");
            }
            return false;
        }
        
        /// <summary>
        /// Appends the named morph to the expression frame. A missing morph is ignored, and a morph
        /// already in the frame is added again.
        /// </summary>
        public void AddMorphFrameItem(string MorphName)
        {
            int i = GetMorphIndex(MorphName,0);
            if( i >= 0 ){
                IPXNodeItem FrameItem = PEStaticBuilder.Pmx.MorphNodeItem(PMX.Morph[i]);
                PMX.ExpressionNode.Items.Add(FrameItem);
            }
        }
        
        /// <summary>
        /// Removes expression frame items whose morph name matches exactly.
        /// </summary>
        public void DelMorphFrameItem(string MorphName)
        {
            for( int i = 0;i < PMX.ExpressionNode.Items.Count;i++)
            {
                if( PMX.ExpressionNode.Items[i].MorphItem.Morph.Name == MorphName ) {
                    PMX.ExpressionNode.Items.Remove(PMX.ExpressionNode.Items[i]);
                }
            }
        }
        
        /// <summary>
        /// Appends an empty display frame with the given name unless a frame with that name exists,
        /// in which case nothing happens.
        /// </summary>
        public void AddBoneFrame(string Frame)
        {
            int i = GetFrameIndex(Frame,0);
            if( i == -1 ) {
                IPXNode n = PEStaticBuilder.Pmx.Node();
                n.Name = Frame;
                PMX.Node.Add(n);
            }
        }

        public void DelBoneFrame(string Frame)
        {
            int i = GetFrameIndex(Frame,0);
            if (i >= 0) {
                IPXNode n = PMX.Node[i];
                PMX.Node.Remove(n);
            }
        }
        
        /// <summary>
        /// Empties the frame's items and then removes the frame itself; returns false when no frame
        /// has that name.
        /// </summary>
        public bool ClearBoneFrame(string Frame)
        {
            int i = GetFrameIndex(Frame,0);
            if (i >= 0) {
                IPXNode n = PMX.Node[i];
                n.Items.Clear();
                PMX.Node.Remove(n);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Appends the bone at the end of the frame's items, even when the bone is already in that
        /// frame.
        /// </summary>
        public void AddBoneFrameItem(string Frame,string BoneName)
        {
            int i = GetFrameIndex(Frame,0);
            if( i >= 0 ) {
                int j = GetBoneIndex(BoneName,0);
                if( j >= 0 ) {
                    IPXNode n = PMX.Node[i];
                    IPXBoneNodeItem bName = PEStaticBuilder.Pmx.BoneNodeItem();
                    bName.Bone = PMX.Bone[j];
                    n.Items.Add((IPXNodeItem)bName);
                } else {
                    MessageBox.Show(BoneName + "が存在しません。");
                }
            } else {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }
        
        
        /// <summary>
        /// Inserts at the target's current index, which places the bone just before the target and
        /// pushes the target down one place.
        /// </summary>
        public void UpperInsertBone(IPXBone Bone,IPXBone TargetBone)
        {
            int i = PMX.Bone.IndexOf(TargetBone);
            PMX.Bone.Insert(i,Bone);
        }
        
        public void LowerInsertBone(IPXBone Bone,IPXBone TargetBone)
        {
            // IndexOf plus one places the bone just after the target. A target missing from the
            // list gives -1 + 1 = 0, so the bone goes to the front.
            int i = PMX.Bone.IndexOf(TargetBone) + 1;
            PMX.Bone.Insert(i,Bone);
        }
        
        public void UpperInsertMorph(IPXMorph MorphItem,IPXMorph TargetMorphItem)
        {
            // Same placement rule as the bone inserts: before the target here, after it in
            // LowerInsertMorph.
            int i = PMX.Morph.IndexOf(TargetMorphItem);
            PMX.Morph.Insert(i,MorphItem);
        }
        
        public void LowerInsertMorph(IPXMorph MorphItem,IPXMorph TargetMorphItem)
        {
            int i = PMX.Morph.IndexOf(TargetMorphItem) + 1;
            PMX.Morph.Insert(i,MorphItem);
        }
        
        public void UpperInsertBoneFrameItem(string Frame,IPXBone Bone,IPXBone TargetBone)
        {
            int i = GetFrameIndex(Frame,0);
            if( i >=0 ) {
                // Both bones are checked by name against the model, not by reference; when either
                // is missing, nothing is inserted and no message appears.
                if( GetBoneIndex(Bone.Name,0) >= 0 && GetBoneIndex(TargetBone.Name,0) >= 0) {
                    IPXNode n = PMX.Node[i];
                    IPXBoneNodeItem bName = PEStaticBuilder.Pmx.BoneNodeItem();
                    bName.Bone = Bone;
                    // The new item goes before the target's item. If the target is not in the
                    // frame the index is -1, and the item goes to the front, as in the lower insert.
                    n.Items.Insert(Math.Max(GetBoneFrameItemIndex(Frame,TargetBone.Name),0),(IPXNodeItem)bName);
                }
            } else {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }
        
        /// <summary>
        /// Inserts a new item for Bone right after the target's item in the frame. If the target is
        /// not in the frame, the index is -1 + 1 = 0 and the item goes to the front.
        /// </summary>
        public void LowerInsertBoneFrameItem(string Frame,IPXBone Bone,IPXBone TargetBone)
        {
            int i = GetFrameIndex(Frame,0);
            if( i >=0 ) {
                if( GetBoneIndex(Bone.Name,0) >= 0 && GetBoneIndex(TargetBone.Name,0) >= 0) {
                    IPXNode n = PMX.Node[i];
                    IPXBoneNodeItem bName = PEStaticBuilder.Pmx.BoneNodeItem();
                    bName.Bone = Bone;
                    n.Items.Insert(GetBoneFrameItemIndex(Frame,TargetBone.Name) + 1,(IPXNodeItem)bName);
                }
            } else {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }
        
        /// <summary>
        /// Removes the first item in the frame that belongs to the named bone. A missing frame is
        /// ignored, and a missing bone only gets the message from GetBoneFrameItemIndex.
        /// </summary>
        public void DelBoneFrameItem(string Frame,string BoneName)
        {
            int i = GetFrameIndex(Frame,0);
            if( i >= 0 ) {
                int j = GetBoneFrameItemIndex(Frame,BoneName);
                if( j >= 0 ) {
                    IPXNode n = PMX.Node[i];
                    n.Items.Remove(PMX.Node[i].Items[j]);
                }
            }
        }
        
        /// <summary>
        /// Creates a group morph named MorphName + "+" that drives the original at ratio 0.5.
        /// Inserting it at the original's index places it just before the original in the same
        /// panel.
        /// </summary>
        public void AddPositiveMorph(string MorphName)
        {
            string name = MorphName + "+"; // 名称を設定
            int i = GetMorphIndex(MorphName,0); // 登録もとのインデックスを取得
            if( i >= 0 ) {
                int p = PMX.Morph[i].Panel; // パネルを取得
                // If a morph with the "+" name already exists, AddMorph only shows a message, and
                // the next line still adds the item to that existing morph when it is a group
                // morph.
                AddGroupMorph(name,"",p,i); // +表情を追加
                AddGroupMorphItem(name,MorphName,0.5f); // +表情に元の表情を組込む
            }
        }
        
        /// <summary>
        /// Mirror of AddPositiveMorph: MorphName + "-" drives the original at ratio -0.5, which
        /// plays it at half strength in the opposite direction.
        /// </summary>
        public void AddNegativeMorph(string MorphName)
        {
            string name = MorphName + "-"; // 名称を設定
            int i = GetMorphIndex(MorphName,0); // 登録もとのインデックスを取得
            if( i >= 0) {
                int p = PMX.Morph[i].Panel; // パネルを取得
                AddGroupMorph(name,"",p,i); // -表情を追加
                AddGroupMorphItem(name,MorphName,-0.5f); // -表情に元の表情を組込む
            }
        }
    }
}
