/*
 * Adds four bone morphs to the model open in the PMX editor host. Each morph turns the left and
 * right shoulder or arm bones 100 degrees about the Z axis, in opposite directions, so a morph
 * slider can swing the arms between two stances. Run fills the host fields, looks up the four
 * bones by name, builds the offsets and appends the morphs; Update then pushes the edited PMX back
 * and refreshes the host's lists and view. Any failure inside Run, including a missing bone, is
 * caught and shown in a warning box. The angle, lookup and material helpers all read the PMX
 * field, so they only work after Run has set it.
 */
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using P = PEPlugin;
using SlimDX;

namespace CreateT2AMorph
{
    public class CSScriptClass : PEPluginClass
    {
        /// <summary>
        /// Set at the start of each Run call and null until then.
        /// </summary>
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public IPEXPmd pex;
        public IPXPmx PMX;
        public IPEPmd PMD;
        public IPEFormConnector Form;
        public IPEPMDViewConnector PMDView;


        /// <summary>
        /// Name prefixes indexed by the type argument of GetShoulderAngle and GetArmAngle: 0
        /// selects "左" and 1 selects "右".
        /// </summary>
        private string[] LR = new string[] { "左", "右" };
        

        public CSScriptClass()
            : base()
        {
            // The last argument is the menu text the host shows for this plugin.
            m_option = new PEPluginOption(false, true, "[MORPH] Tスタンス→Aスタンスへの変形ヘルパーボーンモーフ作成");

        }


        
        public override void Run(IPERunArgs args)
        {
            try
            {
                this.host = args.Host;
                this.builder = this.host.Builder;
                this.bd = this.host.Builder.SC;
                this.connect = this.host.Connector;
                this.pex = this.connect.Pmd.GetCurrentStateEx();
                this.PMD = this.connect.Pmd.GetCurrentState();
                this.PMX = this.connect.Pmx.GetCurrentState();
                this.Form = this.connect.Form;
                this.PMDView = this.connect.View.PMDView;


                // The "+" and "-" morphs of one bone pair rotate in opposite directions, so at
                // equal weights one cancels the other.
                string SHO_PNAME = "T2A_SHO+";
                string ARM_PNAME = "T2A_ARM+";
                string SHO_NNAME = "T2A_SHO-";
                string ARM_NNAME = "T2A_ARM-";

                IPXMorph ShoP = builder.Pmx.Morph();
                IPXMorph ArmP = builder.Pmx.Morph();
                IPXMorph ShoN = builder.Pmx.Morph();
                IPXMorph ArmN = builder.Pmx.Morph();

                ShoP.Name = SHO_PNAME;
                ArmP.Name = ARM_PNAME;

                ShoP.Kind = MorphKind.Bone;
                ArmP.Kind = MorphKind.Bone;

                ShoN.Name = SHO_NNAME;
                ArmN.Name = ARM_NNAME;

                ShoN.Kind = MorphKind.Bone;
                ArmN.Kind = MorphKind.Bone;

                string ShoR = "右肩";
                string ArmR = "右腕";
                string ShoL = "左肩";
                string ArmL = "左腕";

                // Passing 1 makes GetBoneIndex throw when a name is missing. That stops Run before
                // any morph is added, and control ends in the catch below.
                IPXBone RightShoulder = PMX.Bone[GetBoneIndex(ShoR, 1)];
                IPXBone RightArm = PMX.Bone[GetBoneIndex(ArmR, 1)];
                IPXBone LeftShoulder = PMX.Bone[GetBoneIndex(ShoL, 1)];
                IPXBone LeftArm = PMX.Bone[GetBoneIndex(ArmL, 1)];

                // Eight offsets: a to d belong to the "+" morphs and e to h to the "-" morphs, so
                // each bone gets one offset per morph.
                IPXBoneMorphOffset a = builder.Pmx.BoneMorphOffset();
                IPXBoneMorphOffset b = builder.Pmx.BoneMorphOffset();
                IPXBoneMorphOffset c = builder.Pmx.BoneMorphOffset();
                IPXBoneMorphOffset d = builder.Pmx.BoneMorphOffset();
                IPXBoneMorphOffset e = builder.Pmx.BoneMorphOffset();
                IPXBoneMorphOffset f = builder.Pmx.BoneMorphOffset();
                IPXBoneMorphOffset g = builder.Pmx.BoneMorphOffset();
                IPXBoneMorphOffset h = builder.Pmx.BoneMorphOffset();

                a.Bone = RightShoulder;
                b.Bone = RightArm;
                c.Bone = LeftShoulder;
                d.Bone = LeftArm;

                e.Bone = RightShoulder;
                f.Bone = RightArm;
                g.Bone = LeftShoulder;
                h.Bone = LeftArm;

                // In the "+" morphs the right-side bones get -100 degrees and the left-side bones
                // +100 degrees; the "-" morphs flip every sign. 100.0f uses the float Deg2Rad,
                // giving about 1.7453 radians.
                c.Rotation = (Q)SlimDX.Quaternion.RotationAxis(Vector3.UnitZ, 100.0f.Deg2Rad());
                a.Rotation = (Q)SlimDX.Quaternion.RotationAxis(Vector3.UnitZ, -100.0f.Deg2Rad());
                d.Rotation = (Q)SlimDX.Quaternion.RotationAxis(Vector3.UnitZ, 100.0f.Deg2Rad());
                b.Rotation = (Q)SlimDX.Quaternion.RotationAxis(Vector3.UnitZ, -100.0f.Deg2Rad());
                
                h.Rotation = (Q)SlimDX.Quaternion.RotationAxis(Vector3.UnitZ, -100.0f.Deg2Rad());
                e.Rotation = (Q)SlimDX.Quaternion.RotationAxis(Vector3.UnitZ, 100.0f.Deg2Rad());
                
                g.Rotation = (Q)SlimDX.Quaternion.RotationAxis(Vector3.UnitZ, -100.0f.Deg2Rad());
                f.Rotation = (Q)SlimDX.Quaternion.RotationAxis(Vector3.UnitZ, 100.0f.Deg2Rad());
               

                // Each morph holds one right and one left offset, so a single slider moves both
                // sides together.
                ShoP.Offsets.Add(a); ShoP.Offsets.Add(c);
                ArmP.Offsets.Add(b); ArmP.Offsets.Add(d);

                ShoN.Offsets.Add(e); ShoN.Offsets.Add(g);
                ArmN.Offsets.Add(f); ArmN.Offsets.Add(h);

                PMX.Morph.Add(ShoP); PMX.Morph.Add(ArmP); PMX.Morph.Add(ShoN); PMX.Morph.Add(ArmN);


                // The morphs added above reach the host through this call.
                Update();

            
                
                
                MessageBox.Show("Tスタンス→Aスタンスの為のボーンモーフ（T2A_SHO/T2A_ARM）を作成しました。"+Environment.NewLine+
                                  "0-100度で動作しますのでモーフスライダーで操作して下さい。"+Environment.NewLine+
                                  "また、ここで作成したモーフは作業完了後削除して下さい。"                 
                 
                 );

                

            }
            catch (Exception e)
            {
                // Shows the exception text, for example "右肩 Bone Not Found." when that bone is
                // absent.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Sends this.PMX to the host first, then refreshes every list in the form, and finally
        /// reloads and redraws the model view.
        /// </summary>
        public void Update()
        {
            this.connect.Pmx.Update(this.PMX);
            this.connect.Form.UpdateList(UpdateObject.All);
            this.connect.View.PMDView.UpdateModel();
            this.connect.View.PMDView.UpdateView();
        }

        /// <summary>
        /// Returns the unsigned angle in degrees as the arccos of the dot product of the two
        /// normalized vectors. For example, (1,0,0) and (0,1,0) give 90.
        /// </summary>
        public double Angle(V3 Vector1, V3 Vector2)
        {
            Vector1.Normalize();
            Vector2.Normalize();

            double inner = Vector2.X * Vector1.X + Vector2.Y * Vector1.Y + Vector2.Z * Vector1.Z;
            return Math.Acos(inner) * 180 / System.Math.PI;
        }

        /// <summary>
        /// Works like Angle with the second vector fixed to the X unit axis; AngleY and AngleZ do
        /// the same for the Y and Z axes.
        /// </summary>
        public double AngleX(V3 Vector)
        {
            Vector.Normalize();

            double inner = SlimDX.Vector3.UnitX.X * Vector.X + SlimDX.Vector3.UnitX.Y * Vector.Y + SlimDX.Vector3.UnitX.Z * Vector.Z;
            return Math.Acos(inner) * 180 / System.Math.PI;
        }

        public double AngleY(V3 Vector)
        {
            Vector.Normalize();

            double inner = SlimDX.Vector3.UnitY.X * Vector.X + SlimDX.Vector3.UnitY.Y * Vector.Y + SlimDX.Vector3.UnitY.Z * Vector.Z;
            return Math.Acos(inner) * 180 / System.Math.PI;
        }

        public double AngleZ(V3 Vector)
        {
            Vector.Normalize();

            double inner = SlimDX.Vector3.UnitZ.X * Vector.X + SlimDX.Vector3.UnitZ.Y * Vector.Y + SlimDX.Vector3.UnitZ.Z * Vector.Z;
            return Math.Acos(inner) * 180 / System.Math.PI;
        }

        /// <summary>
        /// Linear search by exact name that returns the first match. With e == 0 a missing name
        /// gives -1; any other e makes it throw instead, which callers that index PMX.Bone directly
        /// rely on.
        /// </summary>
        public int GetBoneIndex(string Name, int e = 0)
        {
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Name == Name)
                    return i;
            }
            if (e == 0)
                return -1;

            throw new System.Exception(Name + " Bone Not Found.");
        }

        /// <summary>
        /// Gives a sign for Angle from the Z part of the cross product: -1 when it is zero or
        /// positive, and 1 when it is negative. For example, (1,0,0)×(0,1,0) = (0,0,1), so the
        /// result is -1.
        /// </summary>
        public int AngleType(V3 Vector1, V3 Vector2)
        {
            V3 cross = Vector3.Cross(Vector1, Vector2);
            cross.Normalize();
            if (cross.Z >= 0) return -1;
            else return 1;
        }

        /// <summary>
        /// Signed angle in degrees between the shoulder-to-arm vector and a reference axis, which
        /// is +X for type 0 and -X for type 1. Type must be 0 or 1 because it indexes LR.
        /// </summary>
        public float GetShoulderAngle(int type = 0)//左右判定
        {
            string ShoName = LR[type] + "肩";
            string ArmName = LR[type] + "腕";

            IPXBone Shoulder = this.PMX.Bone[GetBoneIndex(ShoName, 1)];
            IPXBone Arm = this.PMX.Bone[GetBoneIndex(ArmName, 1)];

            if (type == 0)//左右判定
            {
                V3 LRV = new V3(1.0f, 0.0f, 0.0f);
                V3 RV = Arm.Position - Shoulder.Position;
                return (float)(Angle(LRV, RV) * AngleType(LRV, RV));
            }
            else
            {
                V3 LRV = new V3(-1.0f, 0.0f, 0.0f);
                V3 LV = Arm.Position - Shoulder.Position;
                return (float)(Angle(LRV, LV) * AngleType(LRV, LV));
            }
        }

        /// <summary>
        /// Signed angle in degrees at the arm joint, between the shoulder-to-arm and arm-to-elbow
        /// directions. Both branches compute the same value.
        /// </summary>
        public float GetArmAngle(int type = 0)//左右判定
        {
            string ShoName = LR[type] + "肩";
            string ArmName = LR[type] + "腕";
            string HijiName = LR[type] + "ひじ";

            IPXBone Shoulder = this.PMX.Bone[GetBoneIndex(ShoName, 1)];
            IPXBone Arm = this.PMX.Bone[GetBoneIndex(ArmName, 1)];
            IPXBone Hiji = this.PMX.Bone[GetBoneIndex(HijiName, 1)];

            V3 Shou_ArmV = Arm.Position - Shoulder.Position;
            V3 ArmHiji = Hiji.Position - Arm.Position;
            Shou_ArmV.Normalize();
            ArmHiji.Normalize();

            if (type == 0)//左右判定
            {


                return (float)(Angle(Shou_ArmV, ArmHiji) * AngleType(Shou_ArmV, ArmHiji));
            }
            else
            {
                return (float)(Angle(Shou_ArmV, ArmHiji) * AngleType(Shou_ArmV, ArmHiji));
            }
        }
       
        /// <summary>
        /// Copies a material together with fresh copies of all the vertices its faces use, appends
        /// "+" to both names, adds the copy and its vertices to PMX, and returns the copy. Faces of
        /// the copy point only at cloned vertices, so the source material's faces are not changed.
        /// </summary>
        public IPXMaterial CloneMaterial(IPXMaterial Material)
        {
            IPXMaterial m = (IPXMaterial)Material.Clone();
            m.Name += "+";
            m.NameE += "+";
            // The clone starts without faces; they are rebuilt below from the cloned vertices.
            m.Faces.Clear();

            // VertexList holds each used vertex once, and VertexClone maps each one to its copy,
            // so a vertex shared by several faces is cloned only once.
            List<IPXVertex> VertexList = GetVertexList(Material);
            Dictionary<IPXVertex, IPXVertex> VertexClone = GetCloneVertexs(VertexList);
            for (int i = 0; i < VertexList.Count; i++)
            {
                this.PMX.Vertex.Add(VertexClone[VertexList[i]]);
            }

            for (int i = 0; i < Material.Faces.Count; i++)
            {
                IPXFace face = builder.Pmx.Face();
                face.Vertex1 = VertexClone[Material.Faces[i].Vertex1];
                face.Vertex2 = VertexClone[Material.Faces[i].Vertex2];
                face.Vertex3 = VertexClone[Material.Faces[i].Vertex3];
                m.Faces.Add(face);

            }
            // For each vertex morph that moves an original vertex, adds an offset with the same
            // displacement for its clone. The loop reads Count on each pass, so the offsets
            // appended here are visited too; they point at clones, which are not in VertexList, so
            // they are skipped.
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                IPXMorph Morph = PMX.Morph[i];
                if (Morph.IsVertex)
                {
                    for (int j = 0; j < Morph.Offsets.Count; j++)
                    {


                        IPXVertexMorphOffset temp = (IPXVertexMorphOffset)Morph.Offsets[j];
                        IPXVertexMorphOffset Offsets = builder.Pmx.VertexMorphOffset();
                        if (GetVertexIndex(temp.Vertex, VertexList) >= 0)
                        {
                            Offsets.Offset = temp.Offset;
                            Offsets.Vertex = VertexClone[temp.Vertex];
                            Morph.Offsets.Add(Offsets);
                        }
                    }
                }
            }
            PMX.Material.Add(m);
            return m;
        }

        /// <summary>
        /// Collects the three vertices of each face and drops repeats with Distinct. A material
        /// without faces gives an empty list.
        /// </summary>
        public List<IPXVertex> GetVertexList(IPXMaterial MAterial)
        {
            List<P.Pmx.IPXVertex> tempList = new List<P.Pmx.IPXVertex>();
            for (int i = 0; i < MAterial.Faces.Count; i++)
            {
                tempList.Add(MAterial.Faces[i].Vertex1);
                tempList.Add(MAterial.Faces[i].Vertex2);
                tempList.Add(MAterial.Faces[i].Vertex3);
            }
            return tempList.Distinct().ToList();
        }

        /// <summary>
        /// Maps each vertex to a clone made through ICloneable. Dictionary.Add throws on a repeated
        /// vertex, so the list must contain no duplicates, which GetVertexList ensures.
        /// </summary>
        public Dictionary<IPXVertex, IPXVertex> GetCloneVertexs(List<IPXVertex> VertexList)
        {
            Dictionary<IPXVertex, IPXVertex> dic = new Dictionary<P.Pmx.IPXVertex, P.Pmx.IPXVertex>();
            for (int i = 0; i < VertexList.Count; i++)
            {
                IPXVertex Key = VertexList[i];
                IPXVertex Val = (IPXVertex)((ICloneable)VertexList[i]).Clone();
                dic.Add(Key, Val);
            }
            return dic;
        }
       
        /// <summary>
        /// Works like GetBoneIndex but over morph names: it returns -1 when e is 0 and the name is
        /// missing, and throws otherwise.
        /// </summary>
        public int GetMorphIndex(string MorphName, int e = 0)
        {
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                if (PMX.Morph[i].Name == MorphName)
                    return i;
            }
            if (e == 0)
                return -1;

            throw new System.Exception(MorphName + "ボーンが存在しません。");
        }

        /// <summary>
        /// Returns the position of the vertex in the list, compared by reference because == on an
        /// interface type compares references, or -1 when it is absent.
        /// </summary>
        public int GetVertexIndex(IPXVertex Vertex, List<IPXVertex> VLIST)
        {
            for (int i = 0; i < VLIST.Count; i++)
            {
                if (VLIST[i] == Vertex)
                    return i;
            }
            return -1;
        }

    }
}
