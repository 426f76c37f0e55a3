/*
 * Averages the normals of the selected vertices with those of coincident vertices in the current
 * PMX model, then pushes the edited model back to the editor. Run fills the shared host, connector
 * and model fields first, and every helper reads or writes the model through the PMX field, so the
 * helpers only work after that setup. For each selected vertex, GetSameVertexList finds the
 * vertices within a distance whose normals do not face away, GetVertexList and AverageNormal turn
 * that group into one mean normal, and Update refreshes the model, lists and view. The remaining
 * bone, IK, display-frame and append helpers, together with the axis-to-angle math, edit or read
 * the same PMX object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.Form;
using PEPlugin.SDX;
using SDX = PEPlugin.SDX;
using SlimDX;

namespace AverageVertexNormal
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false , true , "[VERTEX] 近傍頂点の法線平均（鋭角位置のみ）");
        }

        public override string Name
        {
            get { return "AverageVertexNormal"; }
        }
        public override string Version
        {
            get { return "1.0.0"; }
        }
        public override string Description
        {
            get { return "選択した頂点の近傍頂点の法線平均化"; }
        }

        /// <summary>
        /// These fields are filled at the start of Run and are shared by every helper below; PMX is
        /// the model object that all edits go to until Update hands it back.
        /// </summary>
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public PEPlugin.Pmd.IPEXPmd pex;
        public IPXPmx PMX;
        public PEPlugin.Pmd.IPEPmd PMD;
        public IPEFormConnector Form;
        public IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;

        public override void Run(IPERunArgs args)
        {
            try
            {
                host = args.Host;
                builder = host.Builder;
                bd = host.Builder.SC;
                connect = host.Connector;
                pex = connect.Pmd.GetCurrentStateEx();
                PMD = connect.Pmd.GetCurrentState();
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                PMDView = connect.View.PMDView;

                // The selection comes from the PMD view, but its indices are used directly as
                // indices into PMX.Vertex.
                List<int> SelectedVertexList = PMDView.GetSelectedVertexIndices().ToList();
                // This tolerance replaces GetSameVertexList's default of 0.0001, so any vertex
                // within 0.01 units of a selected one counts as coincident.
                float noise = 0.01f;
                // The new normals are all computed from the old ones first and assigned after, so
                // the order of the selection does not matter.
                List<V3> NormalList = new List<V3>();
                for (int i = 0; i < SelectedVertexList.Count()  ; i++)
                {
                    List<int> SameVertexList = GetSameVertexList(PMX.Vertex[SelectedVertexList[i]], noise);
                    // The group always contains the selected vertex itself, because its distance
                    // to itself is 0 and the dot product of its normal with itself is never
                    // negative, so a count of 1 means no other vertex matched and the normal stays
                    // as it was.
                    if (SameVertexList.Count > 1)
                    {
                        NormalList.Add(AverageNormal(GetVertexList(SameVertexList)));
                    }
                    else
                    {
                        NormalList.Add(PMX.Vertex[SelectedVertexList[i]].Normal);
                    }
                }
                for (int i = 0; i < SelectedVertexList.Count(); i++)
                {
                    // The second loop writes back by position, so NormalList[i] belongs to
                    // SelectedVertexList[i]. If an exception is thrown earlier, the catch below
                    // shows its message and Update is never reached.
                    PMX.Vertex[SelectedVertexList[i]].Normal = NormalList[i];
                }
                Update();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        public void Update()
        {
            // The edited PMX is committed to the connector first, so that the form list and the
            // view refresh afterwards from the updated state.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(PEPlugin.Pmd.UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }

        /// <summary>
        /// This is a linear scan over all vertices, so Run costs one full pass per selected vertex.
        /// A vertex matches when its distance is at most noise and the dot product of its normal
        /// with the given normal is at least 0. This keeps vertices whose normals differ by up to
        /// 90 degrees and leaves out those that face further away.
        /// </summary>
        public List<int> GetSameVertexList(IPXVertex Vertex, float noise = 0.0001f)
        {
            List<int> L = new List<int>();

            for (int i = 0; i < PMX.Vertex.Count(); i++)
            {
                if ((PMX.Vertex[i].Position - Vertex.Position).Length() <= noise && SlimDX.Vector3.Dot((SlimDX.Vector3)Vertex.Normal , (SlimDX.Vector3)PMX.Vertex[i].Normal)>=0)
                {
                    L.Add(i);
                }
            }
            return L;
        }

        /// <summary>
        /// Each element of VertexList is added once for every selected index it differs from. For
        /// example, VertexList {4} with SelectedVertexList {4, 7} gives {4}, because it differs
        /// from 7 only.
        /// </summary>
        public List<int> GetEnableVertexList(List<int> VertexList, List<int> SelectedVertexList)
        {
            List<int> EnableVertexList = new List<int>();

            for (int i = 0; i < VertexList.Count(); i++)
            {
                for (int j = 0; j < SelectedVertexList.Count(); j++)
                {
                    if (VertexList[i] != SelectedVertexList[j])
                    {
                        EnableVertexList.Add(VertexList[i]);
                    }
                }
            }
            return EnableVertexList;
        }

        public List<IPXVertex> GetVertexList(List<int> VertexList)
        {
            List<IPXVertex> L = new List<IPXVertex>();

            for (int i = 0; i < VertexList.Count(); i++)
            {
                L.Add(PMX.Vertex[VertexList[i]]);
            }
            return L;
        }

        /// <summary>
        /// The sum is divided by the count without normalizing, so the result can be shorter than
        /// unit length. For example, (1,0,0) and (0,1,0) give (0.5,0.5,0), whose length is about
        /// 0.707. An empty list would divide by zero.
        /// </summary>
        public V3 AverageNormal(List<IPXVertex> VertexList)
        {
            V3 normal = new V3(0, 0, 0);
            for (int i = 0; i < VertexList.Count; i++)
            {
                normal += VertexList[i].Normal;
            }
            return normal / VertexList.Count();
        }

        /// <summary>
        /// Writes the same normal to every listed vertex and does not call Update, so the caller
        /// must commit.
        /// </summary>
        public void ChangeNormal(List<int> VertexList, V3 normal)
        {
            for (int i = 0; i < VertexList.Count(); i++)
            {
                PMX.Vertex[VertexList[i]].Normal = normal;
            }
        }

        /// <summary>
        /// Returns the first bone whose name matches exactly, so if names repeat, the lowest index
        /// wins. When no bone matches, e == 0 returns -1 and any other value throws.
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

        /// <summary>
        /// Upper inserts the bone at the target's index, which places it before the target; Lower
        /// inserts it after the target. Both look the target up by reference.
        /// </summary>
        public void UpperInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone), Bone);
        }
        public void LowerInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone) + 1, Bone);
        }
        /// <summary>
        /// The rename is refused whenever a bone already has ToName, including when ToName equals
        /// BoneName, because then ToIndex is found and the method throws.
        /// </summary>
        public void RenameBone(string BoneName, string ToName)
        {
            int BoneIndex = GetBoneIndex(BoneName, 0);
            int ToIndex = GetBoneIndex(ToName, 0);
            if (BoneIndex >= 0)
            {
                if (ToIndex == -1)
                {
                    IPXBone bone = PMX.Bone[BoneIndex];
                    bone.Name = ToName;
                }
                else
                {
                    throw new Exception(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
                }
            }
            else
            {
                throw new Exception(BoneName + "が存在しません。");
            }
        }

        /// <summary>
        /// The local X axis is the unit direction from the bone to its ToBone, or along ToOffset
        /// when there is no ToBone. Z is passed in as (0,0,1), and IsLocalFrame is turned on so the
        /// axis takes effect.
        /// </summary>
        public void SetLocalAxis(IPXBone Bone)
        {
            if (Bone.ToBone != null)
            {
                IPXBone ToBone = Bone.ToBone;
                float Xf = ToBone.Position.X - Bone.Position.X;
                float Yf = ToBone.Position.Y - Bone.Position.Y;
                float Zf = ToBone.Position.Z - Bone.Position.Z;
                float Lengthf = (float)Math.Sqrt(Xf * Xf + Yf * Yf + Zf * Zf);
                V3 x = new V3(Xf / Lengthf, Yf / Lengthf, Zf / Lengthf);
                V3 z = new V3(0, 0, 1);
                Bone.SetLocalAxis(x, z);
                Bone.IsLocalFrame = true;
            }
            else
            {
                float Xf = Bone.ToOffset.X + Bone.Position.X - Bone.Position.X;
                float Yf = Bone.ToOffset.Y + Bone.Position.Y - Bone.Position.Y;
                float Zf = Bone.ToOffset.Z + Bone.Position.Z - Bone.Position.Z;
                float Lengthf = (float)Math.Sqrt(Xf * Xf + Yf * Yf + Zf * Zf);
                V3 x = new V3(Xf / Lengthf, Yf / Lengthf, Zf / Lengthf);
                V3 z = new V3(0, 0, 1);
                Bone.SetLocalAxis(x, z);
                Bone.IsLocalFrame = true;
            }
        }
        /// <summary>
        /// GX, GY and GZ set the global unit axes. LX, LY and LZ copy one of the bone's current
        /// local axes, so its local frame should be set first. For any other type, IsFixAxis is
        /// still set but FixAxis is left unchanged.
        /// </summary>
        public void SetFixAxis(IPXBone Bone, string type = "GX")
        {
            Bone.IsFixAxis = true;
            switch (type)
            {
                case "GX":
                    Bone.FixAxis = new V3(1, 0, 0);
                    break;
                case "GY":
                    Bone.FixAxis = new V3(0, 1, 0);
                    break;
                case "GZ":
                    Bone.FixAxis = new V3(0, 0, 1);
                    break;
                case "LX":
                    V3 lx, ly, lz;
                    Bone.GetLocalAxis(out lx, out ly, out lz);
                    Bone.FixAxis = lx;
                    break;
                case "LY":
                    V3 lx2, ly2, lz2;
                    Bone.GetLocalAxis(out lx2, out ly2, out lz2);
                    Bone.FixAxis = ly2;
                    break;
                case "LZ":
                    V3 lx3, ly3, lz3;
                    Bone.GetLocalAxis(out lx3, out ly3, out lz3);
                    Bone.FixAxis = lz3;
                    break;
            }
        }

        /// <summary>
        /// Returns the same X direction that SetLocalAxis would compute, but without modifying the
        /// bone. For example, a bone at (0,0,0) whose target is (0,2,0) gives x = (0,1,0) and z =
        /// (0,0,1).
        /// </summary>
        public void GetLocalAxis(IPXBone Bone, out V3 x, out V3 z)
        {
            V3 p;
            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
            }
            else
            {
                GetTargetBonePosition(Bone, out p);
            }
            float Xf = p.X - Bone.Position.X;
            float Yf = p.Y - Bone.Position.Y;
            float Zf = p.Z - Bone.Position.Z;
            float Lengthf = (float)Math.Sqrt(Xf * Xf + Yf * Yf + Zf * Zf);
            x = new V3(Xf / Lengthf, Yf / Lengthf, Zf / Lengthf);
            z = new V3(0, 0, 1);
        }

        /// <summary>
        /// Keeps X and negates the local Z, and does nothing when the bone has no local frame.
        /// Applying it twice restores the original axes.
        /// </summary>
        public void SetLocalAxis4MMDEx(IPXBone Bone)
        {
            if (Bone.IsLocalFrame)
            {
                V3 x, y, z;
                Bone.GetLocalAxis(out x, out y, out z);
                Bone.SetLocalAxis(x, -z);
            }
        }

        /// <summary>
        /// Because IsToBone needs a zero offset, a bone that has both a ToBone and a nonzero
        /// ToOffset takes the offset branch. For example, position (1,2,3) with offset (0,1,0)
        /// gives p = (1,3,3).
        /// </summary>
        public void GetTargetBonePosition(IPXBone Bone, out V3 p)
        {
            V3 BonePos = Bone.Position;

            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
            }
            else
            {
                V3 BoneOffset = Bone.ToOffset;
                p = new V3(BonePos.X + BoneOffset.X, BonePos.Y + BoneOffset.Y, BonePos.Z + BoneOffset.Z);
            }
        }

        /// <summary>
        /// A bone counts as pointing at another bone only when ToBone is set and every component of
        /// ToOffset is exactly zero.
        /// </summary>
        public bool IsToBone(IPXBone Bone)
        {
            if (Bone.ToBone != null)
            {
                if (Bone.ToOffset.X == 0 && Bone.ToOffset.Y == 0 && Bone.ToOffset.Z == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// These three setters always write ToBone and ToOffset together, so IsToBone sees a
        /// consistent pair: a bone target with a zero offset, no target at all, or an offset alone.
        /// </summary>
        public void SetToBone(IPXBone Bone, IPXBone ToBone)
        {
            Bone.ToBone = ToBone;
            Bone.ToOffset = new V3(0, 0, 0);
        }

        public void SetNullToBone(IPXBone Bone)
        {
            Bone.ToBone = null;
            Bone.ToOffset = new V3(0, 0, 0);
        }

        public void SetToOffset(IPXBone Bone, V3 Offset)
        {
            Bone.ToBone = null;
            Bone.ToOffset = Offset;
        }

        /// <summary>
        /// The clone gets "+" appended to both names, and it is not added to PMX.Bone; the caller
        /// must insert it, for example with UpperInsertBone or LowerInsertBone.
        /// </summary>
        public IPXBone CloneBone(IPXBone BaseBone)
        {
            IPXBone Bone = (IPXBone)BaseBone.Clone();
            Bone.Name = BaseBone.Name + "+";
            Bone.NameE = BaseBone.NameE + "+";
            return Bone;
        }

        /// <summary>
        /// Turns the bone into an IK bone with the given target. It defaults to an angle of 1.0 and
        /// 20 loops, and leaves the existing links unchanged.
        /// </summary>
        public void AddIK(IPXBone Bone, IPXBone TargetBone, float Angle = 1.0f, int LoopCount = 20)
        {
            Bone.IsIK = true;
            Bone.IK.Angle = Angle;
            Bone.IK.LoopCount = LoopCount;
            Bone.IK.Target = TargetBone;
        }

        /// <summary>
        /// Links are appended, so their order in the chain follows the order of the calls.
        /// </summary>
        public void AddIKLink(IPXBone Bone, IPXBone LinkBone)
        {
            IPXIKLink IKLink = PEStaticBuilder.Pmx.IKLink();
            IKLink.Bone = LinkBone;
            Bone.IK.Links.Add(IKLink);
        }
        /// <summary>
        /// Same as AddIKLink, but marks the link as limited using the given High and Low values.
        /// </summary>
        public void AddIKLinkLimit(IPXBone Bone, IPXBone LinkBone, V3 LimitHigh, V3 LimitLow)
        {
            IPXIKLink IKLink = PEStaticBuilder.Pmx.IKLink();
            IKLink.Bone = LinkBone;
            IKLink.IsLimit = true;
            IKLink.High = LimitHigh;
            IKLink.Low = LimitLow;
            Bone.IK.Links.Add(IKLink);
        }

        /// <summary>
        /// Refuses to add a frame if one with the same name already exists, and throws in that
        /// case.
        /// </summary>
        public void AddBoneFrame(string Frame)
        {
            int ind = GetFrameIndex(Frame, 0);
            if (ind == -1)
            {
                IPXNode Node = PEStaticBuilder.Pmx.Node();
                Node.Name = Frame;
                PMX.Node.Add(Node);
            }
            else
            {
                throw new Exception(Frame + "は既に存在します。");
            }
        }
        /// <summary>
        /// Passing 1 makes GetFrameIndex throw when the frame is missing, so the removal only runs
        /// on a frame that exists.
        /// </summary>
        public void DelBoneFrame(string Frame)
        {
            int ind = GetFrameIndex(Frame, 1);
            IPXNode Node = PMX.Node[ind];
            PMX.Node.Remove(Node);
        }

        /// <summary>
        /// Empties the frame's item list before removing the frame from the model.
        /// </summary>
        public void ClearBoneFrame(string Frame)
        {
            int ind = GetFrameIndex(Frame, 1);

            IPXNode Node = PMX.Node[ind];
            Node.Items.Clear();
            PMX.Node.Remove(Node);
        }

        /// <summary>
        /// Both the frame and the bone must exist, otherwise the method throws. It does not check
        /// for an existing entry, so calling it twice adds the bone to the frame twice.
        /// </summary>
        public void AddBoneFrameItem(string Frame, string BoneName)
        {
            int FrameIndex = GetFrameIndex(Frame, 0);
            if (FrameIndex >= 0)
            {
                int BoneIndex = GetBoneIndex(BoneName, 0);
                if (BoneIndex >= 0)
                {
                    IPXNode Node = PMX.Node[FrameIndex];
                    IPXBoneNodeItem NodeItem = PEStaticBuilder.Pmx.BoneNodeItem();
                    NodeItem.Bone = PMX.Bone[BoneIndex];
                    Node.Items.Add(NodeItem);
                }
                else
                {
                    throw new Exception(BoneName + "が存在しません。");
                }
            }
            else
            {
                throw new Exception(Frame + "が存在しません。");
            }
        }

        public int GetFrameIndex(string Frame, int e = 0)
        {
            for (int i = 0; i < PMX.Node.Count; i++)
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
        /// Items are matched by their bone's name. When the frame is missing, or the bone is
        /// missing or not in the frame, the result is -1 if e == 0 and an exception otherwise.
        /// </summary>
        public int GetBoneFrameItemIndex(string Frame, string BoneName, int e = 0)
        {
            int FrameIndex = GetFrameIndex(Frame, 0);
            if (FrameIndex >= 0)
            {
                IPXNode Node = PMX.Node[FrameIndex];
                int BoneIndex = GetBoneIndex(BoneName, 0);
                if (BoneIndex >= 0)
                {
                    for (int i = 0; i < Node.Items.Count; i++)
                    {
                        if (Node.Items[i].BoneItem.Bone.Name == BoneName)
                        {
                            return i;
                        }
                    }
                }
                if (e == 0)
                {
                    return -1;
                }
                else
                {
                    throw new Exception(BoneName + "が存在しません。");
                }
            }
            else
            {
                if (e == 0)
                {
                    return -1;
                }
                else
                {
                    throw new Exception(Frame + "が存在しません。");
                }
            }
        }

        /// <summary>
        /// Sets the append parent and ratio, then chooses rotation, translation or both through the
        /// two flags. SetNullAppend clears the parent and sets the ratio to 0.
        /// </summary>
        public void SetAppend(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }

        public void SetNullAppend(IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0;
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
        /// The work is done on a clone, so the caller's bone keeps its own local-axis settings. The
        /// clone's axes are set from its direction, with Z passed as (0,0,1), and the library's
        /// GetLocalAxis then returns all three axes.
        /// </summary>
        public void GetBoneAxis(IPXBone Bone, out V3 x, out V3 y, out V3 z)
        {
            IPXBone NewBone = (IPXBone)Bone.Clone();

            if (NewBone.ToBone != null)
            {
                IPXBone ToBone = NewBone.ToBone;
                float Xf = ToBone.Position.X - NewBone.Position.X;
                float Yf = ToBone.Position.Y - NewBone.Position.Y;
                float Zf = ToBone.Position.Z - NewBone.Position.Z;
                // If the two positions coincide, the bone has no direction, so it throws as below.
                if (Xf == 0 && Yf == 0 && Zf == 0)
                {
                    throw new Exception("ボーンに向きがありません。");
                }
                float Lengthf = (float)Math.Sqrt(Xf * Xf + Yf * Yf + Zf * Zf);
                V3 newx = new V3(Xf / Lengthf, Yf / Lengthf, Zf / Lengthf);
                V3 newz = new V3(0, 0, 1);
                NewBone.SetLocalAxis(newx, newz);
                NewBone.GetLocalAxis(out x, out y, out z);
            }
            else
            {
                // A missing ToBone together with a zero offset means the bone has no direction, so
                // the method throws.
                if (NewBone.ToOffset.X == 0 && NewBone.ToOffset.Y == 0 && NewBone.ToOffset.Z == 0)
                {
                    throw new Exception("ボーンに向きがありません。");
                }
                else
                {
                    float Xf = NewBone.ToOffset.X + NewBone.Position.X - NewBone.Position.X;
                    float Yf = NewBone.ToOffset.Y + NewBone.Position.Y - NewBone.Position.Y;
                    float Zf = NewBone.ToOffset.Z + NewBone.Position.Z - NewBone.Position.Z;
                    float Lengthf = (float)Math.Sqrt(Xf * Xf + Yf * Yf + Zf * Zf);
                    V3 newx = new V3(Xf / Lengthf, Yf / Lengthf, Zf / Lengthf);
                    V3 newz = new V3(0, 0, 1);
                    NewBone.SetLocalAxis(newx, newz);
                    NewBone.GetLocalAxis(out x, out y, out z);
                }
            }
        }

        /// <summary>
        /// Combines GetBoneAxis and GetAngle, so it throws under the same conditions as
        /// GetBoneAxis.
        /// </summary>
        public V3 GetBoneAngle(IPXBone Bone)
        {
            V3 x, y, z;
            GetBoneAxis(Bone, out x, out y, out z);
            return GetAngle(x, y, z);
        }

        /// <summary>
        /// Extracts rotation angles in radians from three axes as ry = atan2(z.X, z.Z), rx =
        /// asin(-z.Y) and rz = atan2(x.Y, y.Y). For example, the identity axes give (0,0,0), and z
        /// = (1,0,0) gives ry = π/2.
        /// </summary>
        public V3 GetAngle(V3 x, V3 y, V3 z)
        {
            double rx, ry, rz;

            ry = Math.Atan2(z.X, z.Z);
            rx = Math.Asin(-z.Y);
            if (Math.Cos(rx) != 0)
            {
                rz = Math.Atan2(x.Y, y.Y);
            }
            else
            {
                ry = Math.Atan2(x.Z, x.X);
                rx = Math.Asin(-z.Y);
                rz = 0.0;
            }
            V3 angle = new V3((float)rx, (float)ry, (float)rz);
            return angle;
        }

        public V3 BoneAngleToJointAngle(IPXBone Bone)
        {
            V3 x, y, z;
            GetBoneAxis(Bone, out x, out y, out z);
            //一度 joint ワールド座標系における ボーンの回転角度ベクトルを求める。

            Matrix m = Matrix.RotationAxis((Vector3)z, SDX.Q.D2R(90));
            // X and Y are rotated about the bone's own Z axis, and Z stays as it is.
            // Vector3.Transform with a Matrix returns a Vector4 in SlimDX, so Vector4ToV3 drops
            // the W component.
            x = Vector4ToV3(Vector3.Transform((Vector3)x, m));
            y = Vector4ToV3(Vector3.Transform((Vector3)y, m));

            return GetAngle(x, y, z);
        }

        public V3 Vector4ToV3(Vector4 V)
        {
            return new V3(V.X,V.Y,V.Z);
        }
        public V3 Vector3ToV3(Vector3 V)
        {
            return new V3(V.X, V.Y, V.Z);
        }

        /// <summary>
        /// A name passes when its Shift_JIS encoding is shorter than 16 bytes. For example, 15
        /// ASCII letters pass, while 8 characters of two bytes each make 16 bytes and fail.
        /// </summary>
        public bool BoneNameCheck(IPXBone Bone)
        {
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
            if (enc.GetByteCount(Bone.Name) < 16)
            {
                return true;
            }
            return false;
        }
    }
}
