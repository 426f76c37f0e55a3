/*
 * Adds two bone morphs, A2T and T2A, to the model open in the PMX editor. Each morph rotates the
 * shoulder, arm and elbow bones on both sides. Run fills the fields with host connectors and model
 * state, rejects any other host, builds both morphs and then calls Update so the editor shows
 * them. Each builder gets every bone's local frame from GetLocalAxis, which aims the frame along
 * the bone's tail, and passes pairs of frames to Q.Dir to get the rotation stored for each bone.
 * The lookup and add helpers throw with a message when an item is missing, of the wrong kind or
 * already present, and Run shows any exception as a warning box.
 */
using System;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.SDX;
using PEPlugin.Form;
using PEPlugin.View;

using SlimDX;

namespace BONETEST
{
	/// <summary>
	/// Plugin class whose Run is the entry point; every helper reads fields that Run sets, so none
	/// of them works before Run has filled them.
	/// </summary>
	public class CSScriptClass : PEPluginClass
	{
		/// <summary>
		/// Set at the start of each Run; PMX is the model state that the morph builders add to and
		/// that Update hands back to the host.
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

		public CSScriptClass()
			:base()
		{
			m_option = new PEPluginOption(false, true, "[MORPH] A→T T→Aへのボーンモーフ作成");
		}

		public override string Name { get { return "[MORPH] A→T T→Aへのボーンモーフ作成"; } }
		public override string Version { get { return "1.0.0"; } }
		public override string Description { get { return "これはPMDEプラグインでのボーン操作サンプルプロジェクトです。"; } }

		public override void Run(IPERunArgs args)
		{
			try
			{
				this.host = args.Host;
				this.builder = host.Builder;
				this.bd = host.Builder.SC;
				this.connect = host.Connector;
				// The PMD and PMX states are both fetched before the host check, so a failure here
				// also ends in the warning box.
				pex = connect.Pmd.GetCurrentStateEx();
				PMD = connect.Pmd.GetCurrentState();
				PMX = connect.Pmx.GetCurrentState();
				Form = connect.Form;
				PMDView = connect.View.PMDView;

				//バージョンチェック
				CheckVersion(args, 0);

				// Neither builder changes any bone, so both measure the same bone directions; A2T
				// is appended before T2A.
				CreateTBoneMorph();
				CreateABoneMorph();

				// Without this call the new morphs exist only in PMX and the editor does not show
				// them.
				Update();

				MessageBox.Show("Aスタンス⇔Tスタンスモーフを作成しました。");
			}
			catch (Exception e)
			{
				// Any exception, including a missing or directionless bone, ends the run here,
				// before Update, so the host model stays as it was.
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

		}


		/// <summary>
		/// TスタンスのボーンモーフをA->Tへ変換する
		/// </summary>
		private void CreateTBoneMorph()
		{
			//ボーンの取得
			IPXBone R1 = PMX.Bone[GetBoneIndex("右ひじ", 1)];
			IPXBone R2 = PMX.Bone[GetBoneIndex("右腕", 1)];
			IPXBone R3 = PMX.Bone[GetBoneIndex("右肩", 1)];
			V3 R3X, R3Y, R3Z;
			GetLocalAxis(R3, out R3X, out R3Y, out R3Z);
			V3 R2X, R2Y, R2Z;
			GetLocalAxis(R2, out R2X, out R2Y, out R2Z);
			V3 R1X, R1Y, R1Z;
			GetLocalAxis(R1, out R1X, out R1Y, out R1Z);
			// The shoulder rotation is computed against a fixed frame of −X with Z. The arm is
			// computed against the shoulder's frame and the elbow against the arm's, so each
			// offset depends only on its own bone and the bone before it in the chain.
			Q r1 = Q.Dir(-Vector3.UnitX, Vector3.UnitZ, R3X, R3Z);
			Q r2 = Q.Dir(R3X, R3Z, R2X, R2Z);
			Q r3 = Q.Dir(R2X, R2Z, R1X, R1Z);
			// The created expression is cast to IPXMorph so its kind, panel and offsets can be
			// set.
			IPXMorph RM = (IPXMorph)builder.CreateExpression();
			RM.Name = "A2T";
			RM.NameE = "A2T";
			RM.Kind = MorphKind.Bone;
			RM.Panel = 4;
			IPXBoneMorphOffset offset1 = builder.Pmx.BoneMorphOffset();
			offset1.Bone = R3;
			offset1.Rotation = r1;
			// Every offset has zero translation, so the morph only rotates.
			offset1.Translation = Vector3.Zero;
			RM.Offsets.Add(offset1);
			IPXBoneMorphOffset offset2 = builder.Pmx.BoneMorphOffset();
			offset2.Bone = R2;
			offset2.Rotation = r2;
			offset2.Translation = Vector3.Zero;
			RM.Offsets.Add(offset2);
			IPXBoneMorphOffset offset3 = builder.Pmx.BoneMorphOffset();
			offset3.Bone = R1;
			offset3.Rotation = r3;
			offset3.Translation = Vector3.Zero;
			RM.Offsets.Add(offset3);

			//ボーンの取得
			IPXBone L1 = PMX.Bone[GetBoneIndex("左ひじ", 1)];
			IPXBone L2 = PMX.Bone[GetBoneIndex("左腕", 1)];
			IPXBone L3 = PMX.Bone[GetBoneIndex("左肩", 1)];
			// The right-side axis variables are reused for the left chain; their earlier values
			// were already consumed by r1 to r3.
			GetLocalAxis(L3, out R3X, out R3Y, out R3Z);
			GetLocalAxis(L2, out R2X, out R2Y, out R2Z);
			GetLocalAxis(L1, out R1X, out R1Y, out R1Z);
			// The left shoulder uses +X where the right shoulder uses −X, mirroring the fixed
			// frame.
			Q l1 = Q.Dir(Vector3.UnitX, Vector3.UnitZ, R3X, R3Z);
			Q l2 = Q.Dir(R3X, R3Z, R2X, R2Z);
			Q l3 = Q.Dir(R2X, R2Z, R1X, R1Z);
			IPXBoneMorphOffset offset4 = builder.Pmx.BoneMorphOffset();
			offset4.Bone = L3;
			offset4.Rotation = l1;
			offset4.Translation = Vector3.Zero;
			RM.Offsets.Add(offset4);
			IPXBoneMorphOffset offset5 = builder.Pmx.BoneMorphOffset();
			offset5.Bone = L2;
			offset5.Rotation = l2;
			offset5.Translation = Vector3.Zero;
			RM.Offsets.Add(offset5);
			IPXBoneMorphOffset offset6 = builder.Pmx.BoneMorphOffset();
			offset6.Bone = L1;
			offset6.Rotation = l3;
			offset6.Translation = Vector3.Zero;
			RM.Offsets.Add(offset6);

			PMX.Morph.Add(RM);
		}

		/// <summary>
		/// AスタンスのボーンモーフをT->Aへ変換する
		/// </summary>
		private void CreateABoneMorph()
		{
			//ボーンの取得
			IPXBone R1 = PMX.Bone[GetBoneIndex("右ひじ", 1)];
			IPXBone R2 = PMX.Bone[GetBoneIndex("右腕", 1)];
			IPXBone R3 = PMX.Bone[GetBoneIndex("右肩", 1)];
			V3 R3X, R3Y, R3Z;
			GetLocalAxis(R3, out R3X, out R3Y, out R3Z);
			V3 R2X, R2Y, R2Z;
			GetLocalAxis(R2, out R2X, out R2Y, out R2Z);
			V3 R1X, R1Y, R1Z;
			GetLocalAxis(R1, out R1X, out R1Y, out R1Z);
			// Each Q.Dir call swaps its two frame pairs compared with the matching call in
			// CreateTBoneMorph, so each T2A offset pairs with the same bones as A2T but in the
			// reverse direction.
			Q r1 = Q.Dir(R3X, R3Z, -Vector3.UnitX, Vector3.UnitZ);
			Q r2 = Q.Dir(R2X, R2Z, R3X, R3Z);
			Q r3 = Q.Dir(R1X, R1Z, R2X, R2Z);
			IPXMorph RM = (IPXMorph)builder.CreateExpression();
			RM.Name = "T2A";
			RM.NameE = "T2A";
			RM.Kind = MorphKind.Bone;
			RM.Panel = 4;
			IPXBoneMorphOffset offset1 = builder.Pmx.BoneMorphOffset();
			offset1.Bone = R3;
			offset1.Rotation = r1;
			offset1.Translation = Vector3.Zero;
			RM.Offsets.Add(offset1);
			IPXBoneMorphOffset offset2 = builder.Pmx.BoneMorphOffset();
			offset2.Bone = R2;
			offset2.Rotation = r2;
			offset2.Translation = Vector3.Zero;
			RM.Offsets.Add(offset2);
			IPXBoneMorphOffset offset3 = builder.Pmx.BoneMorphOffset();
			offset3.Bone = R1;
			offset3.Rotation = r3;
			offset3.Translation = Vector3.Zero;
			RM.Offsets.Add(offset3);

			//ボーンの取得
			IPXBone L1 = PMX.Bone[GetBoneIndex("左ひじ", 1)];
			IPXBone L2 = PMX.Bone[GetBoneIndex("左腕", 1)];
			IPXBone L3 = PMX.Bone[GetBoneIndex("左肩", 1)];
			GetLocalAxis(L3, out R3X, out R3Y, out R3Z);
			GetLocalAxis(L2, out R2X, out R2Y, out R2Z);
			GetLocalAxis(L1, out R1X, out R1Y, out R1Z);
			// Same swap for the left side, with the +X reference frame now given second.
			Q l1 = Q.Dir(R3X, R3Z, Vector3.UnitX, Vector3.UnitZ);
			Q l2 = Q.Dir(R2X, R2Z, R3X, R3Z);
			Q l3 = Q.Dir(R1X, R1Z, R2X, R2Z);
			IPXBoneMorphOffset offset4 = builder.Pmx.BoneMorphOffset();
			offset4.Bone = L3;
			offset4.Rotation = l1;
			offset4.Translation = Vector3.Zero;
			RM.Offsets.Add(offset4);
			IPXBoneMorphOffset offset5 = builder.Pmx.BoneMorphOffset();
			offset5.Bone = L2;
			offset5.Rotation = l2;
			offset5.Translation = Vector3.Zero;
			RM.Offsets.Add(offset5);
			IPXBoneMorphOffset offset6 = builder.Pmx.BoneMorphOffset();
			offset6.Bone = L1;
			offset6.Rotation = l3;
			offset6.Translation = Vector3.Zero;
			RM.Offsets.Add(offset6);

			PMX.Morph.Add(RM);
		}

		private void Update()
		{
			// The model is pushed first so that the bone list refresh and the redraw that follow
			// read the new morphs.
			connect.Pmx.Update(PMX);
			//グリッドの更新
			connect.Form.UpdateList(UpdateObject.Bone);
			//Viewの再描画
			connect.View.PMDView.UpdateModel();
			connect.View.PMDView.UpdateView();
		}

		/// <summary>
		/// バージョンチェック
		/// </summary>
		/// <param name="args">実行引数</param>
		/// <param name="version">0:pmx,1:pmd</param>
		private void CheckVersion(IPERunArgs args,int version=0)
		{
			// 0 requires the PMX editor host and 1 the PMD editor host; any other value throws
			// even if the host is valid.
			switch (version)
			{
				case 0:
					if (args.Host.Name != "PmxEditor_PluginHost") { throw new Exception("PMXE専用です。"); }
					break;
				case 1:
					if (args.Host.Name != "PMDEditor_PluginHost") { throw new Exception("PMDE専用です。"); }
					break;
				default:
					throw new Exception("Versionの判別が不能です。");
			}


		}

		/// <summary>
		/// ローカル軸の取得
		/// Bone.Directionにすると、子がない場合にZ軸方向に伸びた状態のローカル軸が取得されるので使用禁止。
		/// </summary>
		/// <param name="Bone"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		private void GetLocalAxis(IPXBone Bone, out V3 x, out V3 y, out V3 z)
		{
			V3 dir = new V3();
			// The tail bone's position is used only when IsToBone is true; otherwise the bone's
			// offset vector is used.
			if (IsToBone(Bone)) { dir = Bone.ToBone.Position - Bone.Position; }
			else { dir = Bone.ToOffset; }

			// A zero vector, such as a tail bone at the same position or a zero offset with no
			// tail bone, has no direction and throws below.
			if (dir != Vector3.Zero)
			{
				V3 axisX = new V3(1F, 0F, 0F);
				V3 axisY = new V3(0F, 1F, 0F);
				V3 axisZ = new V3(0F, 0F, 1F);
				dir.Normalize();
				// The comparison is exact, so only an exactly axial direction takes this branch.
				// For example, a direction of (0,0,5) normalizes to (0,0,1), which gives
				// X=(0,0,1), Y=(0,1,0) and Z=(−1,0,0). A nearly axial direction falls to the
				// general case.
				if (dir == Vector3.UnitZ)
				{
					axisX = new V3(0F, 0F, 1F);
					axisZ = new V3(-1F, 0F, 0F);
				}
				else if (dir == -Vector3.UnitZ)
				{
					axisX = new V3(0F, 0F, -1F);
					axisZ = new V3(1F, 0F, 0F);
				}
				else
				{
					// The first three rows of the matrix built from the Q.Dir result become the X,
					// Y and Z axes.
					Matrix mat = Q.Dir(dir, new V3(0, 0, 1), new V3(1, 0, 0), new V3(0, 0, 1)).ToMatrix();
					axisX = new V3(mat.M11, mat.M12, mat.M13);
					axisY = new V3(mat.M21, mat.M22, mat.M23);
					axisZ = new V3(mat.M31, mat.M32, mat.M33);
				}
				// The rows are normalized again so that later Q.Dir calls receive unit axes.
				axisX.Normalize();
				axisY.Normalize();
				axisZ.Normalize();
				x = axisX;
				y = axisY;
				z = axisZ;

			}
			else
			{
				throw new Exception(Bone.Name + "に向きがありません。");
			}
		}

		/// <summary>
		/// BoneがToBoneかどうか
		/// </summary>
		/// <param name="Bone">判定するボーン</param>
		/// <returns></returns>
		private bool IsToBone(IPXBone Bone)
		{
			if (Bone.ToBone == null) { return false; }
			// A tail bone counts only when the offset is exactly zero; a bone with both a tail
			// bone and a nonzero offset uses the offset.
			if (Bone.ToOffset.X == 0 && Bone.ToOffset.Y == 0 && Bone.ToOffset.Z == 0) { return true; }
			return false;
		}

		/// <summary>
		/// 名前からIndexの取得
		/// </summary>
		/// <param name="BoneName">ボーン名</param>
		/// <returns>-1:存在しない</returns>
		private int GetBoneIndex(string BoneName,int e=0)
		{
			// This is a linear search by name, so with duplicate names the first match wins.
			for (int i = 0; i < PMX.Bone.Count; i += 1)
			{
				if (PMX.Bone[i].Name == BoneName) return i;
			}
			// With e equal to 0 a miss returns −1; any other e throws, which is how the morph
			// builders fail on a missing arm bone.
			if (e == 0) { return -1; }
			else { throw new Exception(BoneName + "ボーンが存在しません。"); }
		}

		/// <summary>
		/// 名前からIndexの取得
		/// </summary>
		/// <param name="MorphName">モーフ名</param>
		/// <returns>-1:存在しない</returns>
		private int GetMorphIndex(string MorphName, int e = 0)
		{
			// Same lookup over morphs: the first name match wins, and e selects between returning
			// −1 and throwing.
			for (int i = 0; i < PMX.Morph.Count; i += 1)
			{
				if (PMX.Morph[i].Name == MorphName) return i;
			}
			if (e == 0) { return -1; }
			else { throw new Exception(MorphName + " 表情が存在しません。"); }
		}

		/// <summary>
		/// モーフを追加する
		/// </summary>
		/// <param name="MorphName">モーフ名</param>
		/// <param name="MorphNameE">モーフ名（英名）</param>
		/// <param name="kind">モーフの種類</param>
		/// <param name="panel">モーフパネル</param>
		/// <param name="position">挿入位置</param>
		private void AddMorph(string MorphName, string MorphNameE, MorphKind kind ,int panel, int position)
		{
			// The new morph is inserted only when no morph already has this name; otherwise the
			// method throws.
			int Index = GetMorphIndex(MorphName);
			if (Index == -1)
			{
				IPXMorph NewMorph = PEStaticBuilder.Pmx.Morph();
				NewMorph.Name = MorphName;
				NewMorph.NameE = MorphNameE;
				NewMorph.Kind = kind;
				NewMorph.Panel = panel;
				// The morph is inserted at the given position rather than appended, so existing
				// morphs at and after that index move down by one.
				PMX.Morph.Insert(position,NewMorph);
			}
			else
			{
				throw new Exception(MorphName + "が既に存在します。");
			}
		}

		/// <summary>
		/// ボーンモーフを追加する
		/// </summary>
		/// <param name="MorphName">モーフ名</param>
		/// <param name="MorphNameE">モーフ名（英名）</param>
		/// <param name="panel">モーフパネル</param>
		/// <param name="position">挿入位置</param>
		private void AddBoneMorph(string MorphName, string MorphNameE, int panel, int position)
		{
			// Fixes the kind to Bone so that AddBoneMorphItem will later accept this morph.
			AddMorph(MorphName, MorphNameE, MorphKind.Bone, panel, position);
		}

		/// <summary>
		/// 指定したボーンモーフに項目を追加
		/// </summary>
		/// <param name="MorphName">モーフ名称</param>
		/// <param name="BoneName">ボーン名称</param>
		/// <param name="rotation">回転値</param>
		/// <param name="translation">移動値</param>
		private void AddBoneMorphItem(string MorphName, string BoneName, Q rotation, V3 translation)
		{
			// The morph and the bone are both resolved by name, then the morph's kind is checked.
			// Each failure throws its own message, and nothing is added unless all three checks
			// pass.
			int Index = GetMorphIndex(MorphName);
			if (Index >= 0)
			{
				int BoneIndex = GetBoneIndex(BoneName);
				if (BoneIndex >= 0)
				{
					IPXMorph aMorph = PMX.Morph[Index];
					if (aMorph.Kind == MorphKind.Bone)
					{
						IPXBoneMorphOffset newBone = PEStaticBuilder.Pmx.BoneMorphOffset();
						newBone.Bone = PMX.Bone[BoneIndex];
						newBone.Rotation = rotation;
						newBone.Translation = translation;
						aMorph.Offsets.Add(newBone);
					}
					else { throw new Exception("モーフの種類が間違っています。"); }
				}
				else { throw new Exception(BoneName + "が存在しません。"); }
			}
			else {throw new Exception(MorphName + "が存在しません。"); }
		}

		/// <summary>
		/// 指定したボーンモーフに項目を追加
		/// </summary>
		/// <param name="Morph">モーフ</param>
		/// <param name="Bone">ボーン</param>
		/// <param name="rotation">回転値</param>
		/// <param name="translation">移動値</param>
		private void AddBoneMorphItem(IPXMorph Morph, IPXBone Bone, Q rotation, V3 translation)
		{
			// The bone is checked only by name, so an object whose name matches a bone in the
			// model passes. The given object is stored, not the one found by the search.
			int BoneIndex = GetBoneIndex(Bone.Name);
			if (BoneIndex >= 0)
			{
				if (Morph.Kind == MorphKind.Bone)
				{
					IPXBoneMorphOffset newBone = PEStaticBuilder.Pmx.BoneMorphOffset();
					newBone.Bone = Bone;
					newBone.Rotation = rotation;
					newBone.Translation = translation;
					Morph.Offsets.Add(newBone);
				}
				else { throw new Exception("モーフの種類が間違っています。"); }
			}
			else { throw new Exception(Bone.Name + "が存在しません。"); }
		}
	}
}
