/*
 * Builds a three-bone IK rig for each local axis of the bone selected in the editor form, so the
 * selected bone's rotation can be read back as separate turns about its own X, Y and Z axes. Run
 * derives the bone's local axes from its tail direction, then creates per axis an IK bone, a
 * rotating bone locked to that axis and a hidden target bone. It inserts all nine bones right
 * after the selected bone and pushes the changed model back to the editor. The remaining methods
 * are shared helpers for names, tails, local and fixed axes, IK links, display frames and append
 * settings, all working on the fields Run fills.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PEPlugin.View;
using SlimDX;
using ipe = PEPlugin.PEStaticBuilder;

namespace CreateAxisComponentIKType2
{
	public class CSScriptClass : PEPluginClass
	{
		/// <summary>
		/// These connectors and model states are filled at the start of Run; every helper reads PMX
		/// or builder through them, so a helper called before Run finds them null.
		/// </summary>
		public IPEPluginHost host;
		public IPEBuilder builder;
		public IPEShortBuilder bd;
		public IPEConnector connect;
		public IPEXPmd pex;
		public IPXPmx PMX;
		public IPEPmd PMD;
		public IPEFormConnector Form;
		public IPXPmxViewConnector PMXView;
		public IPEPMDViewConnector PMDView;
		
		public CSScriptClass() : base()
		{
			// Registers the command under the menu text shown; no model work happens until Run.
			m_option = new PEPluginOption(false, true, "[BONE] XYZ軸成分分解IKの作成(Local)");
		}
		
		public override void Run(IPERunArgs args)
		{
			try {
				host = args.Host;
				builder = host.Builder;
				bd = host.Builder.SC;
				connect = host.Connector;
				pex = connect.Pmd.GetCurrentStateEx();
				PMD = connect.Pmd.GetCurrentState();
				PMX = connect.Pmx.GetCurrentState();
				Form = connect.Form;
				PMDView = connect.View.PMDView;
				// A negative selected index means no bone is picked in the form list, so only a
				// prompt is shown.
				if(Form.SelectedBoneIndex >= 0){
					IPXBone Bone = PMX.Bone[Form.SelectedBoneIndex];
					V3 X, Y, Z;
					// Throws when the bone has no tail direction; the catch below turns that into
					// a warning box and no bones are created.
					GetLocalAxis(Bone, out X, out Y, out Z);
					float min = Q.DegToRad(-179);
					float max = Q.DegToRad(179);

					int ikLoop = 3;
					float ikAngle = 3;
		
					// The X group works like this: xik is a child of Bone, xplus is a sibling of
					// Bone that can only turn about X, and xtg rides on xplus, so the IK turns
					// xplus about X to bring xtg toward xik and xplus ends up holding only the X
					// part of Bone's rotation.
					IPXBone xik = (IPXBone)builder.SC.Bone();
					IPXBone xplus = (IPXBone)builder.SC.Bone();
					IPXBone xtg = (IPXBone)builder.SC.Bone();

					xik.Name = Bone.Name + "xIK";
					// The offset is one unit along local Z, which is perpendicular to X, so a turn
					// about X actually moves the target; at zero offset the IK would have nothing
					// to solve.
					xik.Position = Bone.Position + Z;
					xik.Parent = Bone;
					xik.IsRotation = true;
					xik.IsTranslation = true;
					xik.Level = Bone.Level;
					
					xplus.Name = Bone.Name + "x+";
					xplus.Position = Bone.Position;
					// Parenting to Bone's parent, not Bone, keeps xplus free of Bone's own
					// rotation so it only follows the IK result.
					xplus.Parent = Bone.Parent;
					xplus.IsTranslation = false;
					xplus.IsRotation = true;
					xplus.Level = Bone.Level;
					xplus.ToBone = xtg;
					xplus.IsFixAxis = true;
					xplus.FixAxis = X;
					
					xtg.Name = Bone.Name + "xTgt";
					xtg.Position = Bone.Position + Z;
					xtg.Parent = xplus;
					xtg.IsRotation = true;
					xtg.IsTranslation = false;
					xtg.Level = Bone.Level;
					xtg.Visible = false;
					xtg.Controllable = false;

					AddIK(xik, xtg, ikAngle, ikLoop);
					AddIKLink(xik, xplus);

					IPXBone yik = (IPXBone)builder.SC.Bone();
					IPXBone yplus = (IPXBone)builder.SC.Bone();
					IPXBone ytg = (IPXBone)builder.SC.Bone();

					yik.Name = Bone.Name + "yIK";
					// The Y chain uses an offset along local X and the Z chain one along local Y,
					// each again perpendicular to the axis its rotating bone is locked to.
					yik.Position = Bone.Position + X;
					yik.Parent = Bone;
					yik.IsRotation = true;
					yik.IsTranslation = true;
					yik.Level = Bone.Level;
					
					yplus.Name = Bone.Name + "y+";
					yplus.Position = Bone.Position;
					yplus.Parent = Bone.Parent;
					yplus.IsTranslation = false;
					yplus.IsRotation = true;
					yplus.Level = Bone.Level;
					yplus.ToBone = ytg;
					yplus.IsFixAxis = true;
					yplus.FixAxis = Y;
					
					ytg.Name = Bone.Name + "yTgt";
					ytg.Position = Bone.Position + X;
					ytg.Parent = yplus;
					ytg.IsRotation = true;
					ytg.IsTranslation = false;
					ytg.Level = Bone.Level;
					ytg.Visible = false;
					ytg.Controllable = false;

					AddIK(yik, ytg, ikAngle, ikLoop);
					AddIKLink(yik, yplus);

					IPXBone zik = (IPXBone)builder.SC.Bone();
					IPXBone zplus = (IPXBone)builder.SC.Bone();
					IPXBone ztg = (IPXBone)builder.SC.Bone();

					zik.Name = Bone.Name + "zIK";
					zik.Position = Bone.Position + Y;
					zik.Parent = Bone;
					zik.IsRotation = true;
					zik.IsTranslation = true;
					zik.Level = Bone.Level;
					
					zplus.Name = Bone.Name + "z+";
					zplus.Position = Bone.Position;
					zplus.Parent = Bone.Parent;
					zplus.IsTranslation = false;
					zplus.IsRotation = true;
					zplus.Level = Bone.Level;
					zplus.ToBone = ztg;
					zplus.IsFixAxis = true;
					zplus.FixAxis = Z;
					
					ztg.Name = Bone.Name + "zTgt";
					ztg.Position = Bone.Position + Y;
					ztg.Parent = zplus;
					ztg.IsRotation = true;
					ztg.IsTranslation = false;
					ztg.Level = Bone.Level;
					ztg.Visible = false;
					ztg.Controllable = false;
					
					AddIK(zik, ztg, ikAngle, ikLoop);
					AddIKLink(zik, zplus);

					// Each insert goes directly after Bone and pushes earlier ones down, so the
					// final order after Bone is zplus, ztg, zik, yplus, ytg, yik, xplus, xtg, xik;
					// within each group the rotating bone comes before its target and IK bone.
					LowerInsertBone(xik, Bone);
					LowerInsertBone(xtg, Bone);
					LowerInsertBone(xplus, Bone);

					LowerInsertBone(yik, Bone);
					LowerInsertBone(ytg, Bone);
					LowerInsertBone(yplus, Bone);

					LowerInsertBone(zik, Bone);
					LowerInsertBone(ztg, Bone);
					LowerInsertBone(zplus, Bone);
					// Called once after all inserts so the editor list and view see the finished
					// rig.
					Update();
					MessageBox.Show(Bone.Name + "のX/Y/Z軸成分IKを作成しました。");

				}else{
					MessageBox.Show("フォームのリストからボーンを選択して下さい。");
				}
			}catch(Exception e){
				MessageBox.Show(e.Message, "エラー",
		                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		/// <summary>
		/// Returns a new bone at the tail position named after Bone; the bone is not added to the
		/// model.
		/// </summary>
		public IPXBone GetTargetBone(IPXBone Bone){
			IPXBone bone;
			if(IsToBone(Bone)){
				bone = (IPXBone)builder.SC.Bone();
				bone.Name = Bone.Name + "先";
				bone.Position = Bone.ToBone.Position;
				return bone;
			}else{
				bone = (IPXBone)builder.SC.Bone();
				bone.Name = Bone.Name + "先";
				bone.Position = Bone.Position + Bone.ToOffset;
				return bone;
			}
		}
		/// <summary>
		/// Axes come from the normalized tail vector; for a tail of (0,0,5) the vector equals
		/// UnitZ, giving x=(0,0,1), y=(0,1,0), z=(-1,0,0). Other directions use the rows of the
		/// rotation matrix from Q.Dir. The UnitZ checks use exact equality, so a nearly vertical
		/// tail takes the matrix branch.
		/// </summary>
		public void GetLocalAxis(IPXBone Bone, out V3 x, out V3 y, out V3 z) {
			V3 v = (V3)Vector3.Zero;
			if(IsToBone(Bone))
				v = Bone.ToBone.Position - Bone.Position;
			else
				v = Bone.ToOffset.Clone();
			if((Vector3)v != Vector3.Zero){
				V3 xx = new V3(1, 0, 0);
				V3 yy = new V3(0, 1, 0);
				V3 zz = new V3(0, 0, 1);
				v.Normalize();
				if((Vector3)v == Vector3.UnitZ){
					xx = new V3(0, 0, 1);
					zz = new V3(-1, 0, 0);
				}else if((Vector3)v == -Vector3.UnitZ){
					xx = new V3(0, 0, -1);
					zz = new V3(1, 0, 0);
				}else{
					Q q = Q.Dir((Vector3)v, (Vector3)new V3(0, 0, 1), (Vector3)new V3(1, 0, 0), (Vector3)new V3(0, 0, 1));
					Matrix m = q.ToMatrix();
					xx = new V3(m.M11, m.M12, m.M13);
					yy = new V3(m.M21, m.M22, m.M23);
					zz = new V3(m.M31, m.M32, m.M33);
				}
				xx.Normalize();
				yy.Normalize();
				zz.Normalize();
				x = xx;
				y = yy;
				z = zz;
			}else{
				throw new Exception(Bone.Name + "に向きがありません。");
			}
		}
		/// <summary>
		/// Writes PMX back first, then refreshes the form's bone list and the view, so the list and
		/// view show the updated state.
		/// </summary>
		public void Update(){
			connect.Pmx.Update(PMX);
			connect.Form.UpdateList(UpdateObject.Bone);
			connect.View.PMDView.UpdateModel();
			connect.View.PMDView.UpdateView();
		}
		/// <summary>
		/// Returns the first bone whose name matches exactly; a nonzero kill throws instead of
		/// returning -1.
		/// </summary>
		public int GetBoneIndex(string BoneName, int kill = 0){
			for(int i = 0; i < PMX.Bone.Count; i++){
				if(PMX.Bone[i].Name == BoneName) return i;
			}
			if(kill == 0)
				return -1;
			else
				throw new Exception(BoneName + "ボーンが存在しません。");
		}

		public void UpperInsertBone(IPXBone Bone, IPXBone TargetBone){
			// The new bone takes TargetBone's index, so TargetBone and everything after it move
			// down by one.
			PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone), Bone);
		}
		public void LowerInsertBone(IPXBone Bone, IPXBone TargetBone){
			PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone) + 1, Bone);
		}
		/// <summary>
		/// Both lookups run first, so renaming a bone to its own name finds ToName and throws the
		/// duplicate-name error.
		/// </summary>
		public void RenameBone(string BoneName, string ToName){
			int n = GetBoneIndex(BoneName);
			int t = GetBoneIndex(ToName);
			if(n >= 0){
				if(t == -1){
					IPXBone Bone = PMX.Bone[n];
					Bone.Name = ToName;
				}else{
					throw new Exception(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
				}
			}else{
				throw new Exception(BoneName + "が存在しません。");
			}
		}
		/// <summary>
		/// Sets the local X axis to the unit tail direction and hands SetLocalAxis (0,0,1) as the
		/// second axis.
		/// </summary>
		public void SetLocalAxis(IPXBone Bone){
			if(Bone.ToBone != null){
				IPXBone toBone = Bone.ToBone;
				float toX = toBone.Position.X - Bone.Position.X;
				float toY = toBone.Position.Y - Bone.Position.Y;
				float toZ = toBone.Position.Z - Bone.Position.Z;
				float le = (float)Math.Sqrt(toX * toX + toY * toY + toZ * toZ);
				V3 x = new V3(toX / le, toY / le, toZ / le);
				V3 z = new V3(0, 0, 1);
				Bone.SetLocalAxis(x, z);
				Bone.IsLocalFrame = true;
			}else{
				float toX = Bone.ToOffset.X + Bone.Position.X - Bone.Position.X;
				float toY = Bone.ToOffset.Y + Bone.Position.Y - Bone.Position.Y;
				float toZ = Bone.ToOffset.Z + Bone.Position.Z - Bone.Position.Z;
				float le = (float)Math.Sqrt(toX * toX + toY * toY + toZ * toZ);
				V3 x = new V3(toX / le, toY / le, toZ / le);
				V3 z = new V3(0, 0, 1);
				Bone.SetLocalAxis(x, z);
				Bone.IsLocalFrame = true;
			}
		}
		/// <summary>
		/// IsFixAxis is set before the switch, so an unknown type string leaves the flag on with
		/// FixAxis unchanged. L types copy one of the bone's stored local axes.
		/// </summary>
		public void SetFixAxis(IPXBone Bone, string type = "GX"){
			Bone.IsFixAxis = true;
			switch(type){
				case "GX":Bone.FixAxis = new V3(1, 0, 0);return;
				case "GY":Bone.FixAxis = new V3(0, 1, 0);return;
				case "GZ":Bone.FixAxis = new V3(0, 0, 1);return;
				case "LX":V3 x, y, z;Bone.GetLocalAxis(out x, out y, out z);Bone.FixAxis = x;return;
				case "LY":V3 x2, y2, z2;Bone.GetLocalAxis(out x2, out y2, out z2);Bone.FixAxis = y2;return;
				case "LZ":V3 x3, y3, z3;Bone.GetLocalAxis(out x3, out y3, out z3);Bone.FixAxis = z3;return;
			}
		}
		/// <summary>
		/// Same tail-based X axis as SetLocalAxis, but returned instead of stored on the bone.
		/// </summary>
		public void GetLocalAxis(IPXBone Bone, out V3 x, out V3 z) {
			V3 pos;
			if(IsToBone(Bone))
				pos = Bone.ToBone.Position;
			else
				GetTargetBonePosition(Bone, out pos);
			float toX = pos.X - Bone.Position.X;
			float toY = pos.Y - Bone.Position.Y;
			float toZ = pos.Z - Bone.Position.Z;
			float le = (float)Math.Sqrt(toX * toX + toY * toY + toZ * toZ);
			x = new V3(toX / le, toY / le, toZ / le);
			z = new V3(0, 0, 1);
		}
		/// <summary>
		/// Only bones already using a local frame are changed; the first axis is kept and the
		/// negated third output becomes the second axis.
		/// </summary>
		public void SetLocalAxis4MMDEx(IPXBone Bone){
			if(Bone.IsLocalFrame == true){
				V3 x, z, z2;
				Bone.GetLocalAxis(out x, out z, out z2);
				Bone.SetLocalAxis(x, -z2);
			}
		}
		public void GetTargetBonePosition(IPXBone Bone, out V3 p){
			V3 pos = Bone.Position;
			if(IsToBone(Bone)){
				p = Bone.ToBone.Position;
			}else{
				V3 offset = Bone.ToOffset;
				p = new V3(pos.X + offset.X, pos.Y + offset.Y, pos.Z + offset.Z);
			}
		}
		/// <summary>
		/// True only when a tail bone is set and the offset is exactly zero; a bone with both a
		/// tail bone and a nonzero offset counts as offset-based here.
		/// </summary>
		public bool IsToBone(IPXBone Bone){
			if(Bone.ToBone == null)
				return false;
			if(Bone.ToOffset.X == 0.0f && Bone.ToOffset.Y == 0.0f && Bone.ToOffset.Z == 0.0f)
				return true;
			return false;
		}
		/// <summary>
		/// Clearing the offset keeps IsToBone true for this bone.
		/// </summary>
		public void SetToBone(IPXBone Bone, IPXBone ToBone){
			Bone.ToBone = ToBone;
			Bone.ToOffset = new V3(0, 0, 0);
		}
		public void SetNullToBone(IPXBone Bone){
			Bone.ToBone = null;
			Bone.ToOffset = new V3(0, 0, 0);
		}
		public void SetToOffset(IPXBone Bone, V3 Offset){
			Bone.ToBone = null;
			Bone.ToOffset = Offset;
		}
		/// <summary>
		/// The copy comes from ICloneable and gets "+" appended to both names.
		/// </summary>
		public IPXBone CloneBone(IPXBone BaseBone){
			IPXBone CBone = (IPXBone)((ICloneable)BaseBone).Clone();
			
			CBone.Name = BaseBone.Name + "+";
			CBone.NameE = BaseBone.NameE + "+";
			return CBone;
		}
		/// <summary>
		/// Run passes its own angle and loop count; these defaults apply only when callers omit
		/// them.
		/// </summary>
		public void AddIK(IPXBone Bone, IPXBone TargetBone, float Angle = 1.0f, int LoopCount = 20){
			Bone.IsIK = true;
			Bone.IK.Angle = Angle;
			Bone.IK.LoopCount = LoopCount;
			Bone.IK.Target = TargetBone;
		}
		public void AddIKLink(IPXBone Bone, IPXBone LinkBone){
			IPXIKLink link = ipe.Pmx.IKLink();
			link.Bone = LinkBone;
			Bone.IK.Links.Add(link);
		}
		/// <summary>
		/// Marks the link as limited and stores High and Low as given, without checking that Low is
		/// below High.
		/// </summary>
		public void AddIKLinkLimit(IPXBone Bone, IPXBone LinkBone, V3 LimitHigh, V3 LimitLow){
			IPXIKLink link = ipe.Pmx.IKLink();
			link.Bone = LinkBone;
			link.IsLimit = true;
			link.High = LimitHigh;
			link.Low = LimitLow;
			Bone.IK.Links.Add(link);
		}
		/// <summary>
		/// Frame names must be unique; an existing name throws rather than adding a second frame.
		/// </summary>
		public void AddBoneFrame(string Frame){
			int n = GetFrameIndex(Frame);
			if(n == -1){
				IPXNode node = ipe.Pmx.Node();
				node.Name = Frame;
				PMX.Node.Add(node);
			}else{
				throw new Exception(Frame + "は既に存在します。");
			}
		}
		public void DelBoneFrame(string Frame){
			// kill=1 makes a missing frame throw before the index is used.
			int n = GetFrameIndex(Frame, 1);
			IPXNode node = PMX.Node[n];
			PMX.Node.Remove(node);
		}
		public void ClearBoneFrame(string Frame){
			int n = GetFrameIndex(Frame, 1);
			IPXNode node = PMX.Node[n];
			node.Items.Clear();
			PMX.Node.Remove(node);
		}
		public void AddBoneFrameItem(string Frame, string BoneName){
			int n = GetFrameIndex(Frame);
			if(n >= 0){
				int b = GetBoneIndex(BoneName);
				if(b >= 0){
					IPXNode node = PMX.Node[n];
					IPXBoneNodeItem item = ipe.Pmx.BoneNodeItem();
					item.Bone = PMX.Bone[b];
					node.Items.Add(item);
				}else{
					throw new Exception(BoneName + "が存在しません。");
				}
			}else{
				throw new Exception(Frame + "が存在しません。");
			}
		}
		public int GetFrameIndex(string Frame, int kill = 0){
			for(int i = 0; i < PMX.Node.Count; i++){
				if(PMX.Node[i].Name == Frame) return i;
			}
			if(kill == 0) 
				return -1;
			else
				throw new Exception(Frame + "表示枠が存在しません。");
		}
		/// <summary>
		/// Items are matched by their bone's name; a missing frame or bone, or a bone not in the
		/// frame, returns -1 or throws with kill nonzero.
		/// </summary>
		public int GetBoneFrameItemIndex(string Frame, string BoneName, int kill = 0){
			int f = GetFrameIndex(Frame);
			if(f >= 0){
				IPXNode node = PMX.Node[f];
				int b = GetBoneIndex(BoneName);
				if(b >= 0){
					
					for(int i = 0; i < node.Items.Count; i++){
						if(node.Items[i].BoneItem.Bone.Name == BoneName)return i;
					}
				}
				if(kill == 0) 
					return -1;
				else
					throw new Exception(BoneName + "が存在しません。");
			}else{
				if(kill == 0) 
					return -1;
				else
					throw new Exception(Frame + "が存在しません。");
			}
		}
		/// <summary>
		/// Turns on both rotation and translation append at the given ratio; the two methods below
		/// enable only one of them.
		/// </summary>
		public void SetAppend(IPXBone Bone, IPXBone AppendBone, float Ratio){
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = true;
			Bone.IsAppendTranslation = true;
		}
		/// <summary>
		/// Detaches the append source and resets the ratio to zero with both append flags off.
		/// </summary>
		public void SetNullAppend(IPXBone Bone){
			Bone.AppendParent = null;
			Bone.AppendRatio = 0f;
			Bone.IsAppendRotation = false;
			Bone.IsAppendTranslation = false;
		}
		public void SetAppendRotation(IPXBone Bone, IPXBone AppendBone, float Ratio){
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = true;
			Bone.IsAppendTranslation = false;
		}
		public void SetAppendTranslation(IPXBone Bone, IPXBone AppendBone, float Ratio){
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = false;
			Bone.IsAppendTranslation = true;
		}
	}
}
