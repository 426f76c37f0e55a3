/*
 * Works on the model currently open in the host editor, mostly on bone orientation: bone
 * direction, local axes, axis limits and angles between vectors. Initialize snapshots the host's
 * current model state into the fields, callers edit PMX through the helpers, and Update pushes PMX
 * back and refreshes the host's lists and view. Edits made to PMX are not seen by the host until
 * Update runs.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.View;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using SlimDX;
using SD = System.Diagnostics;

namespace AddPMXPlugin{
	public class Bone{
		private IPERunArgs args;
		public IPEPluginHost host;
		public IPEBuilder builder;
		public IPEShortBuilder bd;
		public IPEConnector connect;
		public IPEXPmd pex;
		public IPXPmx PMX;
		public IPEPmd PMD;
		public IPEFormConnector Form;
		public IPEPMDViewConnector PMDView;

		public Bone(IPERunArgs args){
			this.args = args;
			this.host = args.Host;
			this.Initialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(){
			// Takes fresh snapshots from the connector, so running it again discards unsaved edits
			// held in PMX.
			this.builder = this.host.Builder;
			this.bd = this.host.Builder.SC;
			this.connect = this.host.Connector;
			this.pex = this.connect.Pmd.GetCurrentStateEx();
			this.PMD = this.connect.Pmd.GetCurrentState();
			this.PMX = this.connect.Pmx.GetCurrentState();
			this.Form = this.connect.Form;
			this.PMDView = this.connect.View.PMDView;
		}

		/// <summary>
		/// モデルの更新
		/// </summary>
		public void Update(){
			// The model is written back first, so the list and view refreshes that follow show the
			// edited data.
			this.connect.Pmx.Update(this.PMX);
			this.connect.Form.UpdateList(UpdateObject.All);
			this.connect.View.PMDView.UpdateModel();
			this.connect.View.PMDView.UpdateView();
		}

		/// <summary>
		/// ボーンのインデックスの取得
		/// </summary>
		/// <param name="BoneName">取得したいボーン名</param>
		/// <param name="e">0で取得できない時はエラー(デフォルトではエラーを出さない)</param>
		/// <returns>-1が帰ってきた場合は、取得できなかった。</returns>
		public int GetBoneIndex(string BoneName,int e=0){
			// Linear search that returns the first bone whose name matches exactly, so with
			// duplicate names later bones are never found.
			for(int i=0;i<this.PMX.Bone.Count;++i){
				if(this.PMX.Bone[i].Name==BoneName){

					return i;
				}
			}
			if(e==0){
				return -1;
			}else{
				throw new Exception(BoneName+"ボーンが存在しません。");
			}
		}

		/// <summary>
		/// ローカル軸の設定
		/// </summary>
		/// <param name="Bone">対象のボーン</param>
		public void SetLocalAxis(IPXBone Bone){
			V3 x, y, z;
			this.GetLocalAxis(Bone, out x, out y, out z);
			Bone.SetLocalAxis(x, z);
			Bone.IsLocalFrame=true;
		}
		/// <summary>
		/// ローカル軸の取得
		/// </summary>
		/// <param name="Bone">対象のボーン</param>
		/// <param name="x">参照渡し、ローカル軸x</param>
		/// <param name="y">参照渡し、ローカル軸y</param>
		/// <param name="z">参照渡し、ローカル軸z</param>
		public void GetLocalAxis(IPXBone Bone, out V3 x, out V3 y, out V3 z){
			V3 v = (V3)Vector3.Zero;
			// A target bone counts only when the offset is zero (see IsToBone); otherwise the
			// offset vector itself is the direction.
			if(this.IsToBone(Bone)){
				v=Bone.ToBone.Position-Bone.Position;
			}else{
				v=Bone.ToOffset;
			}

			if(v!=Vector3.Zero){
				V3 X = (V3)Vector3.UnitX;
				V3 Y = (V3)Vector3.UnitY;
				V3 Z = (V3)Vector3.UnitZ;
				v.Normalize();

				// Exact equality after normalizing, so only a direction of exactly +Z or -Z takes
				// these branches; Y stays UnitY in both.
				if(v==Vector3.UnitZ){
					X = (V3)Vector3.UnitZ;
					Z = (V3)(-Vector3.UnitX);
				}else if(v==-Vector3.UnitZ){
					X = (V3)(-Vector3.UnitZ);
					Z = (V3)(Vector3.UnitX);
				}else{
					Q q = Q.Dir(v, Vector3.UnitZ, Vector3.UnitX, Vector3.UnitZ);
					Matrix q2=q.ToMatrix();
					// Rows of the rotation matrix are taken as the X, Y and Z axes.
					X = new V3(q2.M11,q2.M12,q2.M13);
					Y = new V3(q2.M21,q2.M22,q2.M23);
					Z = new V3(q2.M31,q2.M32,q2.M33);
				}




				X.Normalize();
				Y.Normalize();
				Z.Normalize();


				x=X;
				y=Y;
				z=Z;
			}else{
				// A bone with no target bone and a zero offset has no direction, so no axes can be
				// derived.
				throw new Exception(Bone.Name+"に向きがありません。");
			}
		}
		/// <summary>
		/// ローカル軸の設定(MMD用)
		/// </summary>
		/// <param name="Bone">対象のボーン</param>
		public void SetLocalAxis4MMD(IPXBone Bone){
			V3 x, y, z;
			Bone.GetLocalAxis(out x, out y, out z);
			// Keeps the current X axis and writes back the negated Z axis.
			Bone.SetLocalAxis(x, (V3)(-z));
		}

		/// <summary>
		/// 先へのボーンがあるかどうかの判別
		/// </summary>
		/// <param name="Bone">対象のボーン</param>
		/// <returns></returns>
		public bool IsToBone(IPXBone Bone){
			// A bone with a target bone but a non-zero offset is reported as having no target
			// bone.
			if(Bone.ToBone==null){
				return false;
			}else{
				if(Bone.ToOffset==Vector3.Zero){
					return true;
				}else{
					return false;
				}
			}
		}
		/// <summary>
		/// 先へのボーンがあるかどうかの判別
		/// </summary>
		/// <param name="Bone">対象のボーン</param>
		/// <returns></returns>
		public bool IsNullToBone(IPXBone Bone){
			// True only when the bone has neither a target bone nor an offset.
			if(Bone.ToBone==null&&Bone.ToOffset==Vector3.Zero){
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// 先のボーンの座標の取得
		/// </summary>
		/// <param name="Bone">対象のボーン</param>
		/// <param name="p">先のボーンの座標</param>
		public void GetTargetBonePosition(IPXBone Bone, out V3 p){
			V3 p1=Bone.Position;
			if(this.IsToBone(Bone)){
				p= Bone.ToBone.Position;
				return;
			}
			// Example: position (1,2,3) with offset (0,1,0) gives (1,3,3); with a zero offset the
			// bone's own position is returned.
			V3 p2=Bone.ToOffset;
			p=new V3(p1.X+p2.X,p1.Y+p2.Y,p1.Z+p2.Z);
			return;
		}

		/// <summary>
		/// ボーンの軸制限の設定を行う
		/// </summary>
		/// <param name="Bone">対象のボーン</param>
		/// <param name="type">どこ軸に制限を掛けるか?(デフォルト:GX)(GX:絶対空間X軸,LX:ローカル空間X軸,NO:制限なし)</param>
		public void SetFixAxis(IPXBone Bone,string type="GX"){
			// Set before the switch, so an unrecognised type returns with FixAxis left as it was.
			Bone.IsFixAxis=true;
			switch(type){
				default:
					return;
				case "GX":
					Bone.FixAxis=(V3)Vector3.UnitX;
					break;
				case "GY":
					Bone.FixAxis=(V3)Vector3.UnitY;
					break;
				case "GZ":
					Bone.FixAxis=(V3)Vector3.UnitZ;
					break;
				case "LX":
					V3 x,y,z;
					// Local cases derive axes from the bone direction and throw when the bone has
					// none.
					this.GetLocalAxis(Bone,out x,out y,out z);
					Bone.FixAxis=x;
					break;
				case "LY":
					GetLocalAxis(Bone,out x,out y,out z);
					Bone.FixAxis=y;
					break;
				case "LZ":
					GetLocalAxis(Bone,out x,out y,out z);
					Bone.FixAxis=z;
					break;
				case "NO":
					Bone.FixAxis = (V3)Vector3.Zero;
					Bone.IsFixAxis=false;
					return;//返す。
			}
		}

		/// <summary>
		/// 角度の取得
		/// </summary>
		/// <param name="Vector1"></param>
		/// <param name="Vector2"></param>
		/// <returns></returns>
		public double Angle(V3 Vector1,V3 Vector2){
			Vector1.Normalize();
			Vector2.Normalize();
			// The dot product is clamped to [-1,1] so rounding cannot push Acos out of range; e.g.
			// (1,0,0) and (0,1,0) give 90 degrees.
			return Math.Acos(Math.Max(-1.0,Math.Min(1.0,(double)(Vector2.X*Vector1.X+Vector2.Y*Vector1.Y+Vector2.Z*Vector1.Z))))*180/Math.PI;
		}

		public int AngleType(V3 Vector1,V3 Vector2){
			// Sign of the cross product's Z decides the result; e.g. X then Y gives +Z and returns
			// -1.
			V3 z=(V3)Vector3.Cross(Vector1,Vector2);
			z.Normalize();
			if(z.Z>=0){
				return -1;
			}else{
				return 1;
			}
		}

		public double AngleX(V3 Vector){
			Vector.Normalize();
			// Angle in degrees between the vector and the X axis; e.g. (0,1,0) gives 90.
			return Math.Acos(Vector3.UnitX.X*Vector.X+Vector3.UnitX.Y*Vector.Y+Vector3.UnitX.Z*Vector.Z)*180/Math.PI;
		}

		public double AngleY(V3 Vector){
			Vector.Normalize();
			return Math.Acos(Vector3.UnitY.X*Vector.X+Vector3.UnitY.Y*Vector.Y+Vector3.UnitY.Z*Vector.Z)*180/Math.PI;
		}

		public double AngleZ(V3 Vector){
			Vector.Normalize();
			return Math.Acos(Vector3.UnitZ.X*Vector.X+Vector3.UnitZ.Y*Vector.Y+Vector3.UnitZ.Z*Vector.Z)*180/Math.PI;
		}
	}
}
