/*
 * Reorders the current PMX model's bones so that each bone comes after its parent. Run reads the
 * model from the host connector and builds an index order: root bones first, then children grouped
 * by ascending parent index. It applies that order with OrderBone, moves any parent still found
 * after its child, and pushes the result back with Update. Parent names are resolved with
 * GetBoneIndex in throwing mode, so an unmatched name aborts the run and its message is shown in a
 * warning box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.SDX;

namespace SortBone
{
public class CSScriptClass :PEPluginClass
{
    //ここから基本ポインタ-------------------------------------------------------------
    
    //メインホスト
    public IPEPluginHost host;
    
    //メインビルダー
    public IPEBuilder builder;
    
    //メインビルダー（文字列）
    public IPEShortBuilder bd ;
    
    //コネクタ（一時展開領域↔ユーザーインターフェース）
    public IPEConnector connect;
    
    //StateEx PMD
    public PEPlugin.Pmd.IPEXPmd pex;
    //PMX
    public PEPlugin.Pmx.IPXPmx PMX;
    //PMD
    public PEPlugin.Pmd.IPEPmd PMD;
    //FormConnector
    public PEPlugin.Form.IPEFormConnector Form;
    
    //PMXビュアーI/F
    public PEPlugin.View.IPXPmxViewConnector PMXView;

    //PMDビュアーI/F
    public PEPlugin.View.IPEPMDViewConnector PMDView;

    //ここまで基本ポインタ-------------------------------------------------------------
    
   
    //コンストラクタ
    public CSScriptClass()
    {
        m_option = new PEPlugin.PEPluginOption(false, true, "[BONE] ボーンを親子順に並べ替え");
    }

    //PEditor上から動作命令を受けた時の動作ソースです。
    public override void Run(IPERunArgs args)
    {
        try{
            
            
            //ホスト取得
            host = args.Host;

            //ビルダー取得
            builder = host.Builder;

            //文字列を直接取り扱うビルダファクトリ
            bd = host.Builder.SC;

            //コネクタを取得 (選択状態やビューなどのUI要素に関わる処理をまとめたもの)
            connect = host.Connector;

            
            //PMDに関する基本処理
            pex = connect.Pmd.GetCurrentStateEx();
            PMD = connect.Pmd.GetCurrentState();
            
            //PMXに関する基本処理
            PMX = connect.Pmx.GetCurrentState();
            
            //フォームコネクタ（リストビューの更新で重要）　らしい
            Form = connect.Form;

            //Viewコネクタ取得（描画に影響を持つ処理に必要？）
            PMDView = connect.View.PMDView;
            PMXView = connect.View.PmxView;
            
            //■ここから本文処理-------------------------------------------------------------

			List<int> le = new List<int>();
			// Holds the new bone order as indices into the current bone list.
			List<int> order = new List<int>();
			// Collects each distinct parent index. GetBoneIndex throws here if a parent's name
			// matches no bone.
			for(int i=0;i<PMX.Bone.Count;i++){
				if(PMX.Bone[i].Parent!=null && !le.Contains(GetBoneIndex(PMX.Bone[i].Parent.Name,1))){
				  le.Add(GetBoneIndex(PMX.Bone[i].Parent.Name,1));
				}
			}
			// Sorting makes children be appended grouped by ascending parent index.
			le.Sort();
			for(int i=0;i<PMX.Bone.Count;i++){
				if(PMX.Bone[i].Parent==null && !order.Contains(i)){
				  order.Add(i);
				}
			}
			// Example: bones [C(parent B), A(root), B(parent A)] give le=[1,2], then order [1],
			// plus children of 1 gives [1,2], plus children of 2 gives [1,2,0], which is A, B, C.
			for(int i=0;i<le.Count();i++){
				for(int n=0;n<PMX.Bone.Count;n++){
					if(PMX.Bone[n].Parent!=null && GetBoneIndex(PMX.Bone[n].Parent.Name,1)==le[i]
					   && !order.Contains(n)){
						order.Add(n);
					}
				}
			}
			
			// Every bone is either a root or a child of some index in le, so order lists each
			// index once and its count equals the bone count that OrderBone requires.
			OrderBone(order);
			List<PEPlugin.Pmx.IPXBone> bn = (List<PEPlugin.Pmx.IPXBone>)PMX.Bone;
			// A parent found after its child is moved to the child's slot and that slot is checked
			// again, so the parent's own parent comes before it too. Because Parent.Name is
			// looked up again each pass, duplicate bone names resolve to the first match. In a
			// tree each bone moves at most once; the move count stops a parent loop.
			int moves=0;
			for(int i=0;i<PMX.Bone.Count;i++){
				if(PMX.Bone[i].Parent!=null && GetBoneIndex(PMX.Bone[i].Parent.Name,1)>i && moves++<PMX.Bone.Count){
					bn.Remove(PMX.Bone[i].Parent);
					bn.Insert(i,PMX.Bone[i].Parent);
					i--;
				}
			}
			// Writes the adjusted list back into the model slot by slot.
			for(int i=0;i<bn.Count;i++){
				PMX.Bone[i]=bn[i];
			}
			//■ここまで本文処理-------------------------------------------------------------
			Update();
		}catch(Exception ex){System.Windows.Forms.MessageBox.Show(ex.Message,"エラー",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);}
	}

	public List<int> GetBoneList(){
		List<int> list = new List<int>();
		for(int i=0;i<PMX.Bone.Count;i++){
			list.Add(i);
		}
		return list;
	}

	/// <summary>
	/// Sends the edited PMX to the host, refreshes all form lists, then redraws the PMD view model
	/// and view.
	/// </summary>
	public void Update(){
		connect.Pmx.Update(PMX);
		connect.Form.UpdateList(UpdateObject.All);
		connect.View.PMDView.UpdateModel();
		connect.View.PMDView.UpdateView();
	}
	//リスト順にボーンを並び替える
	public void OrderBone(List<int> BoneOrderList){
		// Throws unless the list has exactly one entry per bone.
		if(BoneOrderList.Count==PMX.Bone.Count){
			// The bones are gathered into a separate list first because writing in place would
			// overwrite bones that later indices still need to read.
			List<PEPlugin.Pmx.IPXBone> list = new List<PEPlugin.Pmx.IPXBone>(PMX.Bone.Count);
			for(int i=0;i<BoneOrderList.Count;i++){
				list.Add(PMX.Bone[BoneOrderList[i]]);
			}
			for(int i=0;i<list.Count;i++){
				PMX.Bone[i]=list[i];
			}
			return;
		}
		throw new Exception("並べ替えリストの数が不一致です。");
	}
	//特定のボーン名かを検索して配列位置を返す
	public int GetBoneIndex(string BoneName, int e=0){
		// Linear search that returns the first bone whose name matches. With e at 0 a missing name
		// gives -1, and any other e throws instead.
		for(int i=0;i<PMX.Bone.Count;i++){
			if(PMX.Bone[i].Name==BoneName){
				return i;
			}
		}
		if(e==0){
			return -1;
		}
		throw new Exception(BoneName+"ボーンが存在しません。");
	}
	//接続位置を特定して取得する
	public void GetTargetBonePosition(PEPlugin.Pmx.IPXBone Bone, out V3 p){
		V3 Pos = Bone.Position;
		if(IsToBone(Bone)==true){
			p = Bone.ToBone.Position;
		}else{
			V3 toOffset = Bone.ToOffset;
			p = new V3(Pos.X+toOffset.X,Pos.Y+toOffset.Y,Pos.Z+toOffset.Z);
		}
	}
	public void GetLocalAxis(PEPlugin.Pmx.IPXBone Bone, out V3 x, out V3 z){
		V3 Target;
		if(IsToBone(Bone)==true){
			Target = Bone.ToBone.Position;
		}else{
			GetTargetBonePosition(Bone,out Target);
		}
		float l = Target.X - Bone.Position.X;
		float m = Target.Y - Bone.Position.Y;
        float n = Target.Z - Bone.Position.Z;
		// Normalizes the bone-to-target vector, e.g. an offset of (3,4,0) has len 5, giving
		// x=(0.6,0.8,0). z is always the fixed unit Z axis.
		float len = (float)Math.Sqrt((double)(l*l+m*m+n*n));
		x = new V3(l/len,m/len,n/len);
		z = new V3(0.0f,0.0f,1.0f);
	}
	public bool IsToBone(PEPlugin.Pmx.IPXBone Bone){
		// True only when a ToBone is set and the offset is exactly zero.
		if(Bone.ToBone!=null && Bone.ToOffset.X==0.0f && Bone.ToOffset.Y==0.0f && Bone.ToOffset.Z==0.0f){
			return true;
		}
			return false;
	}
	public bool IsNullToBone(PEPlugin.Pmx.IPXBone Bone){
		// True only when there is no ToBone and the offset is also exactly zero.
		if(Bone.ToBone==null){
			if(Bone.ToOffset.X==0.0f && Bone.ToOffset.Y==0.0f && Bone.ToOffset.Z==0.0f){
				return true;
			}
			return false;
		}
			return false;
	}
}
}
