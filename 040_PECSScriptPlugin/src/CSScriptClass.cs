/*
 * Splits a PMX model into a physics skeleton and a display skeleton in the editor. Run removes
 * hidden, unreferenced tip bones, makes sure a 全ての親 root exists and rebinds vertex weights, then
 * commits the model and fetches it again. A second fetch supplies the vertices, materials and
 * morph offsets, and its bones are appended with a "0001" prefix, each following the matching
 * original bone at ratio 1. Control bones and display frames are added, and the model is committed
 * again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace PECSScriptPlugin
{
	public class CSScriptClass : PEPlugin.PEPluginClass
	{
		public CSScriptClass()
		{
			this.m_option = new PEPlugin.PEPluginOption(false,true,"物理分離");
		}

		public override void Run(IPERunArgs args)
		{
			try{
				bool isAfterPhy;

				// Cancel returns before anything is changed. No sets isAfterPhy, which later marks
				// every copied bone IsAfterPhysics. Yes leaves that flag untouched.
				DialogResult res=MessageBox.Show("IK/キーフレームを優先しますか？\r\n「はい」にした場合sm21952566の7:45～で紹介されている特殊挙動に\r\n「いいえ」にした場合緑茶Pのスクリプト同様物理優先になります","質問",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
				if(res==DialogResult.Cancel){
					return;
				}else{
					isAfterPhy=res==DialogResult.No;
				}

				IPEPluginHost host=args.Host;
				IPEBuilder builder=host.Builder;
				IPXPmxBuilder b=builder.Pmx;
				IPEConnector Connect=host.Connector;

				host.Connector.Form.PmxFormActivate=true;
				IPXPmx pmx=Connect.Pmx.GetCurrentState();

				int maxLevel=0;
				HashSet<IPXBone> parents=new HashSet<IPXBone>();
				HashSet<IPXBone> hiddenBones=new HashSet<IPXBone>();

				// Records the deepest Level and every bone used as a parent, append parent, IK
				// target or IK link. It also collects hidden bones whose names end in 先 but not
				// つま先.
				foreach(IPXBone bone in pmx.Bone){
					if(bone.Level>maxLevel)
						maxLevel=bone.Level;
					if(bone.Parent!=null)
						parents.Add(bone.Parent);
					if(bone.AppendParent!=null)
						parents.Add(bone.AppendParent);
					if(bone.IK!=null){
						parents.Add(bone.IK.Target);
						foreach(IPXIKLink link in bone.IK.Links)
							parents.Add(link.Bone);
					}
					if(!bone.Visible && bone.Name.EndsWith("先") && !bone.Name.EndsWith("つま先")){
						hiddenBones.Add(bone);
					}
				}
				// A candidate stays marked for removal only if no bone references it.
				foreach(IPXBone bone in parents){
					hiddenBones.Remove(bone);
				}

				// Tails that point at a removed bone become offsets. For example, a bone at
				// (0,10,0) aimed at a tip at (0,12,0) gets ToOffset (0,2,0).
				foreach(IPXBone bone in pmx.Bone){
					if(hiddenBones.Contains(bone.ToBone) && bone.ToBone!=null){
						bone.ToOffset=bone.ToBone.Position-bone.Position;
						bone.ToBone=null;
					}
				}
				foreach(IPXBone bone in hiddenBones){
					pmx.Bone.Remove(bone);
				}

				IPXBone parent, newRoot;

				int RootID=-1;
				int UpperBody=1;

				// The loop scans backwards, so when names repeat, the lowest index wins. UpperBody
				// stays 1 if no 上半身 is found.
				for(int i=pmx.Bone.Count-1;i>=0;i--){
					if(pmx.Bone[i].Name=="全ての親"){
						RootID=i;
					}else if(pmx.Bone[i].Name=="上半身"){
						UpperBody=i;
					}
				}
				// The new root goes in at index 0 and becomes the parent of every parentless bone.
				// This shifts the upper-body index up by one.
				if(RootID<0){
					IPXNode center=b.Node();
					center.Name="センター";
					center.Items.Add(b.BoneNodeItem(pmx.Bone[0]));
					pmx.Node.Insert(0,center);

					newRoot=b.Bone();
					newRoot.Name="全ての親";
					newRoot.IsTranslation=true;
					newRoot.ToBone=pmx.Bone[0];

					foreach(IPXBone bone in pmx.Bone){
						if(bone.Parent==null)
							bone.Parent=newRoot;
					}

					pmx.Bone.Insert(0,newRoot);
					RootID=0;
					UpperBody++;
				}

				// Removed bones keep their Parent links. Each weight therefore climbs to the first
				// ancestor that was not removed.
				foreach(IPXVertex v in pmx.Vertex){
					if(hiddenBones.Contains(v.Bone1)){
						parent=v.Bone1.Parent;
						while(hiddenBones.Contains(parent))
							parent=parent.Parent;
						v.Bone1=parent;
					}
					if(hiddenBones.Contains(v.Bone2)){
						parent=v.Bone2.Parent;
						while(hiddenBones.Contains(parent))
							parent=parent.Parent;
						v.Bone2=parent;
					}
					if(hiddenBones.Contains(v.Bone3)){
						parent=v.Bone3.Parent;
						while(hiddenBones.Contains(parent))
							parent=parent.Parent;
						v.Bone3=parent;
					}
					if(hiddenBones.Contains(v.Bone4)){
						parent=v.Bone4.Parent;
						while(hiddenBones.Contains(parent))
							parent=parent.Parent;
						v.Bone4=parent;
					}
				}

				// モデル更新
				Connect.Pmx.Update(pmx);
				Connect.Form.UpdateList(UpdateObject.All);
				Connect.View.PMDView.UpdateModel();
				Connect.View.PMDView.UpdateView();

				// モデルデータを再取得
				pmx = Connect.Pmx.GetCurrentState();

				// The mesh, materials and ordinary morph offsets in pmx are replaced with anim's.
				// Bone and group morphs keep pmx's offsets.
				IPXPmx anim=Connect.Pmx.GetCurrentState();
				pmx.Vertex.Clear();
				pmx.Material.Clear();
				foreach(IPXVertex v in anim.Vertex){
					pmx.Vertex.Add(v);
				}
				foreach(IPXMaterial v in anim.Material){
					pmx.Material.Add(v);
				}

				for(int i=0;i<anim.Morph.Count;i++){
					if(!pmx.Morph[i].IsBone && !pmx.Morph[i].IsGroup){
						pmx.Morph[i].Offsets.Clear();
						for(int j=0;j<anim.Morph[i].Offsets.Count;j++){
							pmx.Morph[i].Offsets.Add(anim.Morph[i].Offsets[j]);
						}
					}
				}

				// Copy i follows original bone i. Its level is pushed past every original level,
				// so with maxLevel 2, a level 0 bone becomes 3. The copy takes translation and
				// rotation only as far as the original allows, and IK is turned off.
				for(int i=0;i<anim.Bone.Count;i++){
					anim.Bone[i].Name="0001"+anim.Bone[i].Name;
					anim.Bone[i].Level+=maxLevel+1;
					anim.Bone[i].AppendParent=pmx.Bone[i];
					anim.Bone[i].AppendRatio=1;
					anim.Bone[i].IsAppendTranslation=pmx.Bone[i].IsTranslation;
					anim.Bone[i].IsAppendRotation=pmx.Bone[i].IsRotation;
					if(isAfterPhy)
						anim.Bone[i].IsAfterPhysics=true;
					anim.Bone[i].IsIK=false;
					pmx.Bone.Add(anim.Bone[i]);
				}

				// RootID holds for both lists because no bones were inserted before the copies
				// were appended. The original root gets a suffix, and the copy becomes an
				// unappended 全ての親 at level 0.
				IPXBone BoneNewRoot=pmx.Bone[RootID];
				IPXBone BoneParentRoot=anim.Bone[RootID];
				BoneNewRoot.Name=BoneNewRoot.Name+"（物）";
				BoneParentRoot.Name="全ての親";
				BoneParentRoot.Level=0;
				BoneParentRoot.IsAppendTranslation=false;
				BoneParentRoot.IsAppendRotation=false;

				newRoot=b.Bone();
				newRoot.Name="操作中心";
				newRoot.IsTranslation=true;
				pmx.Bone.Insert(0,newRoot);

				// This bone is placed at the copied upper body's position, one level deeper. It is
				// inserted after 操作中心 at index 1.
				IPXBone adjust=b.Bone();
				adjust.Name="エッジ調整";
				adjust.IsTranslation=true;
				adjust.Parent=anim.Bone[UpperBody];
				adjust.Position=adjust.Parent.Position.Clone();
				adjust.Level=adjust.Parent.Level+1;
				pmx.Bone.Insert(1,adjust);

				IPXNode BoneObj=b.Node();
				BoneObj.Name="Obj0001";
				pmx.Node.Add(BoneObj);
				// Starting from 1 leaves out the copied root, which gets its own frame below.
				for(int i=1;i<anim.Bone.Count;++i){
					BoneObj.Items.Add(b.BoneNodeItem(anim.Bone[i]));
				}

				IPXNode node=b.Node();
				IPXNode anim_node=b.Node();
				node.Name="全ての親（物理）";
				anim_node.Name="全ての親（みかけ）";
				node.Items.Add(b.BoneNodeItem(BoneNewRoot));
				anim_node.Items.Add(b.BoneNodeItem(BoneParentRoot));
				pmx.Node.Insert(0,node);
				pmx.Node.Insert(1,anim_node);

				// The root frame's first entry now points at 操作中心, which is bone 0.
				pmx.RootNode.Items[0].BoneItem.Bone=pmx.Bone[0];

				// モデル更新
				Connect.Pmx.Update(pmx);
				Connect.Form.UpdateList(UpdateObject.All);
				Connect.View.PMDView.UpdateModel();
				Connect.View.PMDView.UpdateView();
			}catch(Exception e){
				MessageBox.Show(e.Message,"エラー",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Linear search that returns the first bone with an exactly matching name, or null.
		/// </summary>
		private IPXBone SearchBone(IPXPmx pmx, string name)
		{
			foreach (IPXBone bone in pmx.Bone)
				if (bone.Name == name)
					return bone;
			return null;
		}

	}
}
