/*
 * Adds an extra bone chain to a PMX model through the editor plugin host so that a leg-end bone
 * can rotate on its own. Run caches host handles in the public fields, calls CreateAutoToe, then
 * pushes the edited PMX back with Update. CreateAutoToe works once for the "左" prefix and once for
 * "右". Each pass clones existing bones, rewires parents, IK links and append rotation, inserts the
 * clones into PMX.Bone, and lists two of them in the "ＩＫ" display frame. The remaining helpers are
 * reusable: name-to-index lookups that return -1 or throw, tail and axis setters, axis-to-angle
 * math, append settings and display-frame edits.
 */
namespace AutoToe{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using PEPlugin;
	using PEPlugin.Pmd;
	using PEPlugin.Pmx;
	using PEPlugin.Form;
	using PEPlugin.View;
	
	using PE = PEPlugin.SDX;//旧名
	
	public class CSScriptClass : PEPluginClass
	{
		public CSScriptClass() : base()
		{
			// The third argument carries the same label text as Name and Description.
			m_option = new PEPluginOption(false, true, "[BONE] 自動つま先機能用ボーン作成");
		}
		
		#region 変数宣言
		public IPEPluginHost host;                //ホストインスタンスへの参照。
		public IPEBuilder builder;                //プラグインビルダへの参照。
		public IPEShortBuilder bd;                //プラグインビルダへの参照。
		public IPEConnector connect;              //コネクタへの参照。
		public IPEXPmd pex;                   //現在開いているモデルへの参照(拡張)。
		/// <summary>
		/// Run fills these fields, and every helper below reads or edits PMX through them. Edits to
		/// PMX reach the editor only when Update passes it to connect.Pmx.Update.
		/// </summary>
		public IPXPmx PMX;
		public IPEPmd PMD;
		public IPEFormConnector Form;
		public IPXPmxViewConnector PMXView;
		public IPEPMDViewConnector PMDView;
		
		#endregion
		#region Properties
		public override string Name
		{
			get{ return "自動つま先機能用ボーン作成"; }
		}
		
		public override string Version
		{
			get{ return "1.0.0"; }
		}
		
		public override string Description
		{
			get{ return "自動つま先機能用ボーン作成"; }
		} 
		#endregion
		
		
		public override void Run(IPERunArgs args)
		{
			try{
				// The references are reloaded on every run, so each run starts from the model
				// state the host holds at that moment.
				host = args.Host;
				builder = host.Builder;
				bd = host.Builder.SC;
				connect = host.Connector;
				pex = connect.Pmd.GetCurrentStateEx();
				PMD = connect.Pmd.GetCurrentState();
				PMX = connect.Pmx.GetCurrentState();
				Form = connect.Form;
				PMDView = connect.View.PMDView;
				
				CreateAutoToe();
				// The first Update sends the new bones to the editor before the dialog opens. The
				// second refreshes everything again after the dialog closes.
				Update();
				
				MessageBox.Show("自動つま先機能用のボーンを作成しました。各ボーンの調整をお願いします。");
				
				Update();
			}
			catch(Exception e){
				// Any throw inside CreateAutoToe jumps here and skips both Update calls. Edits
				// already made to PMX in this run are therefore not pushed to the host.
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}//Run
		
		private void CreateAutoToe(){
			//表示枠
			string BoneFrame = "ＩＫ";
			//左右
			string[] leftright = {"左", "右"};
			//素体名
			string parts = "足";
			string parts1 = "ひざ";
			string parts2 = "足首";
			//IK名
			string IK = "足ＩＫ";
			string IKBase = "足ＩＫBase";
			//ボーン名
			string BoneName1 = "足A+";
			string BoneName2 = "ひざA+";
			string BoneName3 = "足ATgt";
			string BoneName4 = "足AIK";
			string BoneName5 = "足腹";
			string BoneName6 = "足先EX";
			
			// Every created or looked-up name is the side prefix joined to a base name, for
			// example "左" + "足AIK" gives "左足AIK".
			for(int i=0; i<leftright.Length; i++){
				//名前の重複確認
				if(GetBoneIndex(leftright[i]+BoneName4) > 0){
					throw new Exception("既にボーンが存在します。");
				}
				if(GetBoneIndex(leftright[i]+BoneName5) > 0){
					throw new Exception("既にボーンが存在します。");
				}
				if(GetBoneIndex(leftright[i]+BoneName1) > 0){
					throw new Exception("既にボーンが存在します。");
				}
				if(GetBoneIndex(leftright[i]+BoneName2) > 0){
					throw new Exception("既にボーンが存在します。");
				}
				if(GetBoneIndex(leftright[i]+BoneName3) > 0){
					throw new Exception("既にボーンが存在します。");
				}
				
				
				//ボーンクローン
				IPXBone Bone0 = (IPXBone)PMX.Bone[GetBoneIndex(leftright[i]+parts, -1)].Clone();
				IPXBone Bone1 = (IPXBone)PMX.Bone[GetBoneIndex(leftright[i]+parts1, -1)].Clone();
				IPXBone Bone2 = (IPXBone)PMX.Bone[GetBoneIndex(leftright[i]+parts2, -1)].Clone();
				IPXBone Bone3 = (IPXBone)PMX.Bone[GetBoneIndex(leftright[i]+parts2, -1)].Clone();
				IPXBone Bone4 = PMX.Bone[GetBoneIndex(leftright[i]+IK, -1)];
				IPXBone Bone5 = (IPXBone)PMX.Bone[GetBoneIndex(leftright[i]+BoneName6, -1)].Clone();
				IPXBone Bone6 = PMX.Bone[GetBoneIndex(leftright[i]+BoneName6, -1)];
				IPXBone Bone7 = (IPXBone)PMX.Bone[GetBoneIndex(leftright[i]+IK, -1)].Clone();
				
				//名前変更
				Bone0.Name = leftright[i] + BoneName1;
				Bone1.Name = leftright[i] + BoneName2;
				Bone2.Name = leftright[i] + BoneName3;
				Bone3.Name = leftright[i] + BoneName4;
				Bone5.Name = leftright[i] + BoneName5;
				
				//ボーンプロパティ変更
				SetToBone(Bone0, Bone1);
				
				Bone1.Parent = Bone0;
				SetToBone(Bone1, Bone2);
				
				Bone2.Parent = Bone1;
				SetNullToBone(Bone2);
				// Only the height changes: X and Z keep the cloned position and Y becomes 0.1.
				// Bone3, Bone5 and Bone6 get the same treatment below.
				Bone2.Position = new PE.V3(Bone2.Position.X, 0.100f, Bone2.Position.Z);
				
				Bone3.Parent = Bone7;
				Bone3.Level = Bone4.Level;
				SetNullToBone(Bone3);
				// Bone3 becomes an IK bone aiming Bone2, using the original IK bone's angle and
				// loop count. Links are appended in call order: Bone1 first, then Bone0.
				AddIK(Bone3, Bone2, Bone4.IK.Angle, Bone4.IK.LoopCount);
				// The Bone1 link allows only X rotation, between -60° and -0.5° converted to
				// radians; Y and Z are pinned at zero by equal bounds.
				AddIKLinkLimit(Bone3, Bone1,
				               new PE.V3(PE.Q.D2R(-0.5f), 0.000f, 0.000f),
				               new PE.V3(PE.Q.D2R(-60.0f), 0.000f, 0.000f)
				              );
				AddIKLink(Bone3, Bone0);
				Bone3.Position = new PE.V3(Bone3.Position.X, 0.100f, Bone3.Position.Z);
				
				Bone5.Position = new PE.V3(Bone5.Position.X, 0.100f, Bone5.Position.Z);
				Bone5.Parent = Bone7;
				Bone5.Level = Bone4.Level;
				SetNullToBone(Bone5);
				// Bone5 takes 0.4 of Bone1's rotation, so Bone1 turning -30° rotates Bone5 by
				// -12°.
				SetAppendRotation(Bone5, Bone1, 0.4f);
				
				Bone6.Position = new PE.V3(Bone6.Position.X, 0.100f, Bone6.Position.Z);
				// A ratio of -1.0 gives Bone6 the inverse of Bone5's rotation.
				SetAppendRotation(Bone6, Bone5, -1.0f);

				// Bone7 is a non-IK copy of the original IK bone. It sits under that bone's old
				// parent and has its tail at the original. It keeps this temporary name until the
				// end of the pass.
				Bone7.Name = "new"+leftright[i] + IK;
				Bone7.IsIK = false;
				SetToBone(Bone7, Bone4);
				Bone7.Parent = Bone4.Parent;
				Bone7.Level = Bone4.Level;
				
				// Moving Bone7 now carries Bone3 and Bone5, and the original IK bone follows
				// Bone5's appended rotation.
				Bone4.Parent = Bone5;
				
				
				// The clones are not in PMX.Bone yet, and the clone of this bone was renamed, so
				// this lookup returns the original bone.
				IPXBone IK2Bone = PMX.Bone[GetBoneIndex(leftright[i] + parts, -1)];
				
				// Each insert goes directly before the target's current index, which keeps call
				// order. If the target is at 10, Bone0 lands at 10, then Bone1 at 11, then Bone2
				// at 12, and the target ends at 13.
				UpperInsertBone(Bone0, IK2Bone);
				UpperInsertBone(Bone1, IK2Bone);
				UpperInsertBone(Bone2, IK2Bone);
				UpperInsertBone(Bone7, Bone4);
				UpperInsertBone(Bone3, Bone4);
				UpperInsertBone(Bone5, Bone4);
				
				
				// After this step the new bone carries the IK name the model already used, and the
				// original is renamed with the "Base" suffix.
				Bone7.Name = leftright[i] + IK;
				Bone4.Name = leftright[i] + IKBase;
				// The "ＩＫ" frame must already exist, otherwise this throws after the bones have
				// been inserted.
				AddBoneFrameItem(BoneFrame, Bone7);
				AddBoneFrameItem(BoneFrame, Bone5);
			}
		}
		
		/// <summary>
		/// Pushes PMX to the host, then refreshes the editor lists, the model view and the
		/// viewport.
		/// </summary>
		public void Update(){
			connect.Pmx.Update(PMX);
			connect.Form.UpdateList(PEPlugin.Pmd.UpdateObject.All);
			connect.View.PMDView.UpdateModel();
			connect.View.PMDView.UpdateView();
		}
		/// <summary>
		/// Does a linear scan that returns the first exact name match. With e left at 0 a miss
		/// returns -1; any other value of e makes a miss throw.
		/// </summary>
		public int GetBoneIndex(String BoneName, int e = 0){
			for(int i=0; i<PMX.Bone.Count; i++){
				if(PMX.Bone[i].Name == BoneName){
					return i;
				}
			}
			if(e == 0){
				return -1;
			}else{
				throw new Exception(BoneName+"ボーンが存在しません。");
			}
		}
		/// <summary>
		/// Puts Bone at the target's current index, which moves the target one slot later.
		/// LowerInsertBone puts Bone just after the target instead.
		/// </summary>
		public void UpperInsertBone(IPXBone Bone, IPXBone TargetBone){
			PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone), Bone);
		}
		public void LowerInsertBone(IPXBone Bone, IPXBone TargetBone){
			PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone)+1, Bone);
		}
		/// <summary>
		/// The rename happens only when the source name exists and the new name is not yet used;
		/// both failures throw.
		/// </summary>
		public void RenameBone(String BoneName, String ToName){
			int BoneIndex = GetBoneIndex(BoneName);
			int ToBoneIndex = GetBoneIndex(ToName);
			if(BoneIndex >= 0){
				if(ToBoneIndex == -1){
					IPXBone Bone = PMX.Bone[BoneIndex];
					Bone.Name = ToName;
				}else{
					throw new Exception(ToName+"と同一名称のボーンがあるので名前の変更は行いません。");
				}
			}else{
				throw new Exception(BoneName+"が存在しません。");
			}
		}
		//ローカル軸の設定ボーン
		public void SetLocalAxis(IPXBone Bone){
			// The local Z axis points toward the tail bone, and (0,0,1) is passed as the X hint.
			// The else branch uses ToOffset as the direction, because the position terms cancel.
			if(Bone.ToBone != null){
				IPXBone ToBone = Bone.ToBone;
				float X = ToBone.Position.X - Bone.Position.X;
				float Y = ToBone.Position.Y - Bone.Position.Y;
				float Z = ToBone.Position.Z - Bone.Position.Z;
				float L = (float)Math.Sqrt(X*X + Y*Y + Z*Z);
				PE.V3 AxisZ = new PE.V3(X/L, Y/L, Z/L);
				PE.V3 AxisX = new PE.V3(0.000f, 0.000f, 1.000f);
				Bone.SetLocalAxis(AxisZ, AxisX);
				Bone.IsLocalFrame = true;
			}else{
				float X = Bone.ToOffset.X + Bone.Position.X - Bone.Position.X;
				float Y = Bone.ToOffset.Y + Bone.Position.Y - Bone.Position.Y;
				float Z = Bone.ToOffset.Z + Bone.Position.Z - Bone.Position.Z;
				float L = (float)Math.Sqrt(X*X + Y*Y + Z*Z);
				PE.V3 AxisZ = new PE.V3(X/L, Y/L, Z/L);
				PE.V3 AxisX = new PE.V3(0.000f, 0.000f, 1.000f);
				Bone.SetLocalAxis(AxisZ, AxisX);
				Bone.IsLocalFrame = true;
			}
		}
		public void SetFixAxis(IPXBone Bone, String type = "GX"){
			// IsFixAxis is set before the switch. An unknown type returns with the flag already
			// set and FixAxis left as it was.
			Bone.IsFixAxis = true;
			PE.V3 X, Y, Z;
			switch(type){
				case "GX":
					Bone.FixAxis = new PE.V3(1.000f, 0.000f, 0.000f);
					break;
				case "GY":
					Bone.FixAxis = new PE.V3(0.000f, 1.000f, 0.000f);
					break;
				case "GZ":
					Bone.FixAxis = new PE.V3(0.000f, 0.000f, 1.000f);
					break;
				case "LX":
					// The L* cases copy one axis from the bone's stored local frame. The G* cases
					// use world axes.
					Bone.GetLocalAxis(out X, out Y, out Z);
					Bone.FixAxis = X;
					break;
				case "LY":
					Bone.GetLocalAxis(out X, out Y, out Z);
					Bone.FixAxis = Y;
					break;
				case "LZ":
					Bone.GetLocalAxis(out X, out Y, out Z);
					Bone.FixAxis = Z;
					break;
				default:
					return;
			}
		}
		/// <summary>
		/// Returns the unit direction from the bone to its tail point in x, and the constant
		/// (0,0,1) in z.
		/// </summary>
		public void GetLocalAxis(IPXBone Bone, out PE.V3 x, out PE.V3 z){
			PE.V3 ToPosition;
			if(IsToBone(Bone)){
				ToPosition = Bone.ToBone.Position;
			}else{
				GetTargetBonePosition(Bone, out ToPosition);
			}
			float X = ToPosition.X - Bone.Position.X;
			float Y = ToPosition.Y - Bone.Position.Y;
			float Z = ToPosition.Z - Bone.Position.Z;
			float L = (float)Math.Sqrt(X*X + Y*Y + Z*Z);
			x = new PE.V3(X/L, Y/L, Z/L);//Z軸
			z = new PE.V3(0.000f, 0.000f, 1.000f);//X軸
		}
		public void SetLocalAxis4MMDEx(IPXBone Bone){
			if(Bone.IsLocalFrame){
				//ローカル軸を取得
				PE.V3 x, y, z;
				Bone.GetLocalAxis(out x, out y, out z);
				// Reapplies the bone's current frame with the third axis negated as the second
				// argument. Bones without a local frame are left untouched.
				Bone.SetLocalAxis(x, -z);
			}
		}
		/// <summary>
		/// Gives the bone's tail point: the ToBone position when IsToBone holds, otherwise Position
		/// plus ToOffset.
		/// </summary>
		public void GetTargetBonePosition(IPXBone Bone, out PE.V3 p){
			PE.V3 Position = Bone.Position;
			if(IsToBone(Bone)){
				p = Bone.ToBone.Position;
			}else{
				PE.V3 ToOffset = Bone.ToOffset;
				p = new PE.V3(Position.X+ToOffset.X, Position.Y+ToOffset.Y, Position.Z+ToOffset.Z);
			}
		}
		/// <summary>
		/// Returns true only when ToBone is set and ToOffset is exactly zero. A bone with both set
		/// is treated as offset-based.
		/// </summary>
		public bool IsToBone(IPXBone Bone){
			if(Bone.ToBone == null){
				return false;
			}
			if(Bone.ToOffset.X == 0.0f && Bone.ToOffset.Y == 0.0f && Bone.ToOffset.Z == 0.0f){
				return true;
			}else{
				return false;
			}
		}
		/// <summary>
		/// The three tail setters keep ToBone and ToOffset exclusive: linking a bone zeroes the
		/// offset, and setting an offset clears the bone.
		/// </summary>
		public void SetToBone(IPXBone Bone, IPXBone ToBone){
			Bone.ToBone = ToBone;
			Bone.ToOffset = new PE.V3(0.0f, 0.0f, 0.0f);
		}
		public void SetNullToBone(IPXBone Bone){
			Bone.ToBone = null;
			Bone.ToOffset = new PE.V3(0.0f, 0.0f, 0.0f);
		}
		public void SetToOffset(IPXBone Bone, PE.V3 Offset){
			Bone.ToBone = null;
			Bone.ToOffset = Offset;
		}
		
		/// <summary>
		/// Both names get a "+" suffix, so cloning "A" yields "A+".
		/// </summary>
		public IPXBone CloneBone(IPXBone BaseBone){
			IPXBone Bone = (IPXBone)BaseBone.Clone();
			Bone.Name = BaseBone.Name + "+";
			Bone.NameE = BaseBone.NameE + "+";
			return Bone;
		}
		/// <summary>
		/// The defaults apply only when the caller omits the values; CreateAutoToe passes the
		/// original IK bone's own values.
		/// </summary>
		public void AddIK(IPXBone Bone, IPXBone TargetBone, float Angle = 1.000f, int LoopCount = 20){
			Bone.IsIK = true;
			Bone.IK.Angle = Angle;
			Bone.IK.LoopCount = LoopCount;
			Bone.IK.Target = TargetBone;
		}
		/// <summary>
		/// Each link is appended to the end, so call order sets link order.
		/// </summary>
		public void AddIKLink(IPXBone Bone, IPXBone LinkBone){
			IPXIKLink Link = PEStaticBuilder.Pmx.IKLink();
			Link.Bone = LinkBone;
			Bone.IK.Links.Add(Link);
		}
		public void AddIKLinkLimit(IPXBone Bone, IPXBone LinkBone, PE.V3 LimitHigh, PE.V3 LimitLow){
			IPXIKLink Link = PEStaticBuilder.Pmx.IKLink();
			Link.Bone = LinkBone;
			Link.IsLimit = true;
			Link.High = LimitHigh;
			Link.Low = LimitLow;
			Bone.IK.Links.Add(Link);
		}
		//表示枠関係
		public void AddBoneFrame(String Frame){
			// Adding a frame that already exists throws instead of creating a duplicate.
			int FrameIndex = GetFrameIndex(Frame);
			if(FrameIndex == -1){
				IPXNode Node = PEStaticBuilder.Pmx.Node();
				Node.Name = Frame;
				PMX.Node.Add(Node);
			}else{
				throw new Exception(Frame+"は既に存在します。");
			}
		}
		public void DelBoneFrame(String Frame){
			// Passing 1 makes a missing frame throw rather than index with -1.
			int FrameIndex = GetFrameIndex(Frame, 1);
			IPXNode Node = PMX.Node[FrameIndex];
			PMX.Node.Remove(Node);
		}
		public void ClearBoneFrame(String Frame){
			int FrameIndex = GetFrameIndex(Frame, 1);
			IPXNode Node = PMX.Node[FrameIndex];
			// The items are emptied before the node is removed, so the frame is gone in both
			// cases.
			Node.Items.Clear();
			PMX.Node.Remove(Node);
		}
		public void AddBoneFrameItem(String Frame, String BoneName){
			int FrameIndex = GetFrameIndex(Frame);
			if(FrameIndex >= 0){
				int BoneIndex = GetBoneIndex(BoneName);
				if(BoneIndex >= 0){
					IPXNode Node = PMX.Node[FrameIndex];
					IPXBoneNodeItem Item = PEStaticBuilder.Pmx.BoneNodeItem();
					Item.Bone = PMX.Bone[BoneIndex];
					Node.Items.Add(Item);
				}else{
					throw new Exception(BoneName+"が存在しません。");
				}
			}else{
				throw new Exception(Frame+"が存在しません。");
			}
		}
		/// <summary>
		/// Unlike the name overload, this one does not check that Bone is in PMX.Bone.
		/// </summary>
		public void AddBoneFrameItem(String Frame, IPXBone Bone){
			int FrameIndex = GetFrameIndex(Frame);
			if(FrameIndex >= 0){
				IPXNode Node = PMX.Node[FrameIndex];
				IPXBoneNodeItem Item = PEStaticBuilder.Pmx.BoneNodeItem();
				Item.Bone = Bone;
				Node.Items.Add(Item);
			}else{
				throw new Exception(Frame+"が存在しません。");
			}
		}
		public int GetFrameIndex(String Frame, int e = 0){
			for(int i=0; i<PMX.Node.Count; i++){
				if(PMX.Node[i].Name == Frame){
					return i;
				}
			}
			if(e == 0){
				return -1;
			}else{
				throw new Exception(Frame+"表示枠が存在しません。");
			}
		}
		/// <summary>
		/// The bone must exist in the model before the frame's items are scanned by bone name. A
		/// miss returns -1, or throws when e is nonzero.
		/// </summary>
		public int GetBoneFrameItemIndex(String Frame, String BoneName, int e = 0){
			int FrameIndex = GetFrameIndex(Frame);
			if(FrameIndex >= 0){
				IPXNode Node = PMX.Node[FrameIndex];
				
				int BoneIndex = GetBoneIndex(BoneName);
				if(BoneIndex >= 0){
					for(int i=0; i<Node.Items.Count; i++){
						if(Node.Items[i].BoneItem.Bone.Name == BoneName){
							return i;
						}
					}
				}
				if(e == 0){
					return -1;
				}else{
					throw new Exception(BoneName+"が存在しません。");
				}
			}else{
				if(e == 0){
					return -1;
				}else{
					throw new Exception(Frame+"が存在しません。");
				}
			}
		}
		//付与親の設定
		public void SetAppend(IPXBone Bone, IPXBone AppendBone, float Ratio){
			// The ratio scales what is inherited: 0.5 gives half of the parent's change, and a
			// negative ratio reverses it.
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = true;
			Bone.IsAppendTranslation = true;
		}
		public void SetNullAppend(IPXBone Bone){
			Bone.AppendParent = null;
			Bone.AppendRatio = 0.0f;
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
		//軸獲得
		public void GetBoneAxis(IPXBone Bone, out PE.V3 x, out PE.V3 y, out PE.V3 z){
			// The axes are computed on a clone, so the caller's bone keeps its own local frame. A
			// zero-length direction throws in both branches.
			IPXBone tmpBone = (IPXBone)Bone.Clone();
			if(tmpBone.ToBone != null){
				IPXBone ToBone = tmpBone.ToBone;
				float X = ToBone.Position.X - tmpBone.Position.X;
				float Y = ToBone.Position.Y - tmpBone.Position.Y;
				float Z = ToBone.Position.Z - tmpBone.Position.Z;
				if(X == 0.0f && Y == 0.0f && Z == 0.0f){
					throw new Exception("ボーンに向きがありません。");
				}
				float L = (float)Math.Sqrt(X*X + Y*Y + Z*Z);
				PE.V3 AxisZ = new PE.V3(X/L, Y/L, Z/L);
				PE.V3 AxisX = new PE.V3(0.000f, 0.000f, 1.000f);
				tmpBone.SetLocalAxis(AxisZ, AxisX);
				tmpBone.GetLocalAxis(out x, out y, out z);
			}else{
				if(tmpBone.ToOffset.X != 0.0f || tmpBone.ToOffset.Y != 0.0f || tmpBone.ToOffset.Z != 0.0f){
					float X = tmpBone.ToOffset.X + tmpBone.Position.X - tmpBone.Position.X;
					float Y = tmpBone.ToOffset.Y + tmpBone.Position.Y - tmpBone.Position.Y;
					float Z = tmpBone.ToOffset.Z + tmpBone.Position.Z - tmpBone.Position.Z;
					float L = (float)Math.Sqrt(X*X + Y*Y + Z*Z);
					PE.V3 AxisZ = new PE.V3(X/L, Y/L, Z/L);
					PE.V3 AxisX = new PE.V3(0.000f, 0.000f, 1.000f);
					tmpBone.SetLocalAxis(AxisZ, AxisX);
					tmpBone.GetLocalAxis(out x, out y, out z);
				}else{
					throw new Exception("ボーンに向きがありません。");
				}
			}
		}
		public PE.V3 GetBoneAngle(IPXBone Bone){
			PE.V3 X, Y, Z;
			GetBoneAxis(Bone, out X, out Y, out Z);
			return GetAngle(X, Y, Z);
		}
		public PE.V3 GetAngle(PE.V3 x, PE.V3 y, PE.V3 z){
			double rx;
			// ry is the heading of z in the XZ plane and rx comes from z's vertical part. For
			// z=(1,0,0), ry=π/2 and rx=0.
			double ry = Math.Atan2(z.X, z.Z);
			rx = Math.Asin(-z.Y);
			double rz;
			// When cos(rx) is 0, z points straight up or down. Heading then comes from x, and roll
			// is fixed at 0.
			if(Math.Cos(rx) != 0.0f){
				rz = Math.Atan2(x.Y, y.Y);
			}else{
				ry = Math.Atan2(x.Z, x.X);
				rx = Math.Asin(-z.Y);
				rz = 0.0f;
			}
			return new PE.V3((float)rx, (float)ry, (float)rz);
		}
		public PE.V3 BoneAngleToJointAngle(IPXBone Bone){
			PE.V3 X, Y, Z;
			GetBoneAxis(Bone, out X, out Y, out Z);
			// Rotates the X and Y axes 90° about Z before the angles are extracted.
			// Vector3.Transform returns a Vector4, hence Vector4ToV3.
			SlimDX.Matrix AxisQ = SlimDX.Matrix.RotationAxis((SlimDX.Vector3)Z, PE.Q.D2R(90.0f));
			X = Vector4ToV3(SlimDX.Vector3.Transform((SlimDX.Vector3)X, AxisQ));
			Y = Vector4ToV3(SlimDX.Vector3.Transform((SlimDX.Vector3)Y, AxisQ));
			return GetAngle(X, Y, Z);
		}
		public PE.V3 Vector4ToV3(SlimDX.Vector4 V){
			return new PE.V3(V.X, V.Y, V.Z);
		}
		public PE.V3 Vector3ToV3(SlimDX.Vector3 V){
			return new PE.V3(V.X, V.Y, V.Z);
		}
		
		public bool BoneNameCheck(IPXBone Bone){
			System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
			// Counts the name's bytes in Shift_JIS and accepts fewer than 16. For example "左足AIK"
			// is 2+2+1+1+1 = 7 bytes, so it passes.
			if(sjisEnc.GetByteCount(Bone.Name) < 16){
				return true;
			}else{
				return false;
			}
		}
	}//PEPluginClass
}//namespace
