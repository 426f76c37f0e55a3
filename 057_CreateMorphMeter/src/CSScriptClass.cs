/*
 * Adds a morph meter to the PMX model open in the editor. Each morph in the expression display
 * frame gets one row on a white backing panel, with a colored bar that grows across the row as
 * that morph is applied. Run creates the shared materials, a parent bone and the panel bones, then
 * calls CreateMorphModel for each expression item; that method adds vertices, faces and morph
 * offsets tied to the panel bone for the item's column. Update then sends the edited PMX back to
 * the editor. The other methods read the fields Run sets (builder, PMX, connect and the line
 * materials), so they are usable only after Run has set them. The remaining helpers compute bone
 * angles, find items by name, clone a material with its vertices and vertex-morph offsets, and
 * render text to a bitmap.
 */
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PEPlugin.View;
using System;
using System.Collections.Generic;
using System.Linq;
using EP = PEPlugin;
using SD = System.Drawing;
using SDX = SlimDX;
using SDXR = SlimDX.Result;
using SDXD3D = SlimDX.Direct3D9;
using SWF = System.Windows.Forms;
using PMXVTX = PEPlugin.Pmx.IPXVertex;
using PMXBON = PEPlugin.Pmx.IPXBone;
using PMXMAT = PEPlugin.Pmx.IPXMaterial;
using PMXJNT = PEPlugin.Pmx.IPXJoint;
using PMXFAC = PEPlugin.Pmx.IPXFace;
using PMXMOR = PEPlugin.Pmx.IPXMorph;
using PMXFRM = PEPlugin.Pmx.IPXNode;
using PMXMFR = PEPlugin.Pmx.IPXNode;
using PMXOV = PEPlugin.Pmx.IPXVertexMorphOffset;

namespace CreateMorphMeter
{
	/// <summary>
	/// Plugin entry class: the editor calls Run, and the public fields keep the host objects Run
	/// fetched so the other methods can reach them.
	/// </summary>
	public class CSScriptClass : PEPluginClass
	{
		/// <summary>
		/// Host objects fetched at the start of Run; PMX is the model object every method edits,
		/// and Update hands it to the editor.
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

		//選択タイプ
		public enum HAlign
		{
			left = 0,	//左寄せ
			center = 1, //中央寄せ
			right = 2   //右寄せ
		};

		/// <summary>
		/// Vertical counterpart of HAlign; both enums are used only to set locals in
		/// CreateTextTexture.
		/// </summary>
		public enum VAlign
		{
			top = 0,	//上寄せ
			center = 1, //中央寄せ
			bottom = 2  //下寄せ
		};

		/// <summary>
		/// Rows per panel: morphs 0–31 go on the first panel, 32–63 on the second, and so on. Run
		/// divides 256 by this to get the panel count, 8.
		/// </summary>
		private int PanelList = 32;
		/// <summary>
		/// Height of one meter row in model units; a panel is PanelList rows tall, 0.5 × 32 = 16.
		/// </summary>
		private float Height = 0.5f;
		/// <summary>
		/// Full length of a meter bar and width of a backing panel; a morph at weight 1 moves the
		/// bar's right edge this far in +X.
		/// </summary>
		private float Width = 5.0f;
		/// <summary>
		/// Horizontal step between panels: panel n (counting from 1) starts at x = 6n, so each
		/// 5-unit panel is followed by a 1-unit gap.
		/// </summary>
		private float PanelWidth = 6.0f;
		/// <summary>
		/// Left and right name prefixes for the angle helpers; their type argument picks index 0 or
		/// 1, and any other value throws IndexOutOfRangeException.
		/// </summary>
		private string[] LR = new string[] { "左", "右" };

		public CSScriptClass()
			: base()
		{
			m_option = new PEPluginOption(
				false, //ショートカット化の可否を指定。trueにするとショートカットが生成される。
				true, //独自タブにボタンを貼り付けるならtrue
				"[MORPH] モーフメータモデルの追加（表示パネル生成版）"//ツールタブ中のボタンに表示される文字列
			);
		}
		/// <summary>
		/// Shared divider materials; CreateMorphModel adds each row's strip to one of these, so
		/// they live in fields rather than as Run locals.
		/// </summary>
		private IPXMaterial BlackLineMaterial;
		private IPXMaterial RedLineMaterial;
		/// <summary>
		/// Builds the whole meter in one pass; any exception, including one from a host call, is
		/// shown in a message box instead of reaching the editor.
		/// </summary>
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

				// One display frame gathers the parent and panel bones so they can be picked from
				// the editor's frame list.
				string FrameName = "モーフパネル";
				var frame = builder.Pmx.Node();
				frame.Name = FrameName;
				PMX.Node.Add(frame);

				// Material0–3 take the bars of morphs whose Panel is 1 to 4 respectively;
				// CreateMorphModel adds all of their faces later.
				var Material0 = builder.Pmx.Material();
				var Material1 = builder.Pmx.Material();
				var Material2 = builder.Pmx.Material();
				var Material3 = builder.Pmx.Material();
				BlackLineMaterial = builder.Pmx.Material();
				RedLineMaterial = builder.Pmx.Material();

				//眉モーフ材質設定
				Material0.Name = "眉モーフチェック";
				Material0.NameE = "";
				Material0.Power = 110.000000f;
				Material0.Specular = new V3(1.00000f, 0.00000f, 0.00000f);
				Material0.VertexColor = false;
				Material0.Ambient = new V3(1f, 0f, 0f);
				// Half alpha keeps the bars see-through; the four category materials differ only
				// in name and color: red, green, blue and magenta.
				Material0.Diffuse = new V4(1f, 0f, 0f, 0.5f);
				Material0.BothDraw = true;
				Material0.Edge = true;
				Material0.EdgeColor = new V4(1f, 1f, 1f, 1f);
				Material0.EdgeSize = 1.000000f;
				Material0.SelfShadow = false;
				Material0.SelfShadowMap = false;
				Material0.Shadow = false;
				Material0.Faces.Clear();

				//目モーフ材質設定
				Material1.Name = "目モーフチェック";
				Material1.NameE = "";
				Material1.Power = 110.000000f;
				Material1.Specular = new V3(0.00000f, 1.00000f, 0.00000f);
				Material1.VertexColor = false;
				Material1.Ambient = new V3(0f, 1f, 0f);
				Material1.Diffuse = new V4(0f, 1f, 0f, 0.5f);
				Material1.BothDraw = true;
				Material1.Edge = true;
				Material1.EdgeColor = new V4(1f, 1f, 1f, 1f);
				Material1.EdgeSize = 1.000000f;
				Material1.SelfShadow = false;
				Material1.SelfShadowMap = false;
				Material1.Shadow = false;
				Material1.Faces.Clear();

				//口モーフ材質設定
				Material2.Name = "口モーフチェック";
				Material2.NameE = "";
				Material2.Power = 110.000000f;
				Material2.Specular = new V3(0.00000f, 0.00000f, 1.00000f);
				Material2.VertexColor = false;
				Material2.Ambient = new V3(0f, 0f, 1f);
				Material2.Diffuse = new V4(0f, 0f, 1f, 0.5f);
				Material2.BothDraw = true;
				Material2.Edge = true;
				Material2.EdgeColor = new V4(1f, 1f, 1f, 1f);
				Material2.EdgeSize = 1.000000f;
				Material2.SelfShadow = false;
				Material2.SelfShadowMap = false;
				Material2.Shadow = false;
				Material2.Faces.Clear();

				//その他モーフ材質設定
				Material3.Name = "その他モーフチェック";
				Material3.NameE = "";
				Material3.Power = 110.000000f;
				Material3.Specular = new V3(1.000000f, 0.000000f, 1.000000f);
				Material3.VertexColor = false;
				Material3.Ambient = new V3(1f, 0f, 1f);
				Material3.Diffuse = new V4(1f, 0f, 1f, 0.5f);
				Material3.BothDraw = true;
				Material3.Edge = true;
				Material3.EdgeColor = new V4(1f, 1f, 1f, 1f);
				Material3.EdgeSize = 1.000000f;
				Material3.SelfShadow = false;
				Material3.SelfShadowMap = false;
				Material3.Shadow = false;
				Material3.Faces.Clear();

				//Black
				BlackLineMaterial.Name = "黒線";
				BlackLineMaterial.NameE = "BlackLine";
				BlackLineMaterial.Power = 110.000000f;
				BlackLineMaterial.Specular = new V3(0.000000f, 0.000000f, 0.000000f);
				BlackLineMaterial.VertexColor = false;
				BlackLineMaterial.Ambient = new V3(0f, 0f, 0f);
				BlackLineMaterial.Diffuse = new V4(0f, 0f, 0f, 1f);
				BlackLineMaterial.BothDraw = true;
				BlackLineMaterial.Edge = true;
				BlackLineMaterial.EdgeColor = new V4(0f, 0f, 0f, 1f);
				BlackLineMaterial.EdgeSize = 1.000000f;
				BlackLineMaterial.SelfShadow = false;
				BlackLineMaterial.SelfShadowMap = false;
				BlackLineMaterial.Shadow = false;
				BlackLineMaterial.Faces.Clear();

				//赤
				RedLineMaterial.Name = "赤線";
				RedLineMaterial.NameE = "RedLine";
				RedLineMaterial.Power = 110.000000f;
				RedLineMaterial.Specular = new V3(1.000000f, 0.000000f, 0.000000f);
				RedLineMaterial.VertexColor = false;
				RedLineMaterial.Ambient = new V3(1f, 0f, 0f);
				RedLineMaterial.Diffuse = new V4(1f, 0f, 0f, 1f);
				RedLineMaterial.BothDraw = true;
				RedLineMaterial.Edge = true;
				RedLineMaterial.EdgeColor = new V4(1f, 0f, 0f, 1f);
				RedLineMaterial.EdgeSize = 1.000000f;
				RedLineMaterial.SelfShadow = false;
				RedLineMaterial.SelfShadowMap = false;
				RedLineMaterial.Shadow = false;
				RedLineMaterial.Faces.Clear();

				// These six are added before any panel material, so they come ahead of the eight
				// panels in the model's material list.
				PMX.Material.Add(Material0);
				PMX.Material.Add(Material1);
				PMX.Material.Add(Material2);
				PMX.Material.Add(Material3);
				PMX.Material.Add(BlackLineMaterial);
				PMX.Material.Add(RedLineMaterial);

				//親骨作成
				var panelBone = builder.Pmx.Bone();
				panelBone.Name = "MorphCheckPanel_Parent";
				panelBone.Position = new PEPlugin.SDX.V3(0, 0, 0);
				panelBone.Parent = null;
				panelBone.IsTranslation = true;
				panelBone.Visible = true;
				panelBone.Controllable = true;
				PMX.Bone.Add(panelBone);
				AddBoneFrameItem(frame, panelBone);

				// 256 / 32 is already integer division and gives 8, so Math.Floor changes nothing.
				// Eight panels of 32 rows give rows to at most 256 expression items.
				int PanelAll = (int)(Math.Floor((double)(256 / PanelList)));
				var BoneList = new List<IPXBone>();
				for (var i = 0; i < PanelAll; i++)
				{
					var bone = builder.Pmx.Bone();
					bone.Name = "MorphCheckPanel_" + (i).ToString();
					// Panel bone i sits at x = 6(i+1), the left edge of its panel; for example i =
					// 2 gives x = 18.
					bone.Position = new PEPlugin.SDX.V3(PanelWidth * (i+1), 0, 0);
					bone.Parent = panelBone;
					bone.IsTranslation = true;
					bone.Visible = true;
					bone.Controllable = true;
					PMX.Bone.Add(bone);
					AddBoneFrameItem(frame, bone);
					BoneList.Add(bone);

					//モーフパネル材質作成
					var panelMat = builder.Pmx.Material();
					var panelVertex0 = builder.Pmx.Vertex();
					var panelVertex1 = builder.Pmx.Vertex();
					var panelVertex2 = builder.Pmx.Vertex();
					var panelVertex3 = builder.Pmx.Vertex();
					var panelFace0 = builder.Pmx.Face();
					var panelFace1 = builder.Pmx.Face();
					float pI = (float)(i + 1);
					// The panel's lower-left corner is one row above y = 0, so its 16-unit height
					// spans y 0.5 to 16.5, the same range the rows cover in CreateMorphModel.
					var apos = new V3(PanelWidth * pI, Height, 0.0f);
					panelMat.Name = "モーフPanel_" + (i).ToString();
					panelMat.NameE = "";
					panelMat.Power = 110.000000f;
					panelMat.Specular = new V3(1.00000f, 1.00000f, 1.00000f);
					panelMat.VertexColor = false;
					panelMat.Ambient = new V3(1f, 1f, 1f);
					panelMat.Diffuse = new V4(1f, 1f, 1f, 1f);
					panelMat.BothDraw = true;
					panelMat.Edge = true;
					panelMat.EdgeColor = new V4(0f, 0f, 0f, 1f);
					panelMat.EdgeSize = 2f;
					panelMat.SelfShadow = false;
					panelMat.SelfShadowMap = false;
					panelMat.Shadow = false;
					panelMat.Faces.Clear();

					// z = 0.01 puts the panel just behind the bars and lines, which sit at z = 0,
					// seen along the −Z normal.
					panelVertex0.Position = new V3(0f, 0.0f, 0.01f) + apos;
					panelVertex1.Position = new V3(0f, (float)(Height * PanelList), 0.01f) + apos;
					panelVertex2.Position = new V3(Width, 0f, 0.01f) + apos;
					panelVertex3.Position = new V3(Width, (float)(Height * PanelList), 0.01f) + apos;
					panelVertex0.Normal = new V3(0f, 0f, -1f);
					panelVertex1.Normal = new V3(0f, 0f, -1f);
					panelVertex2.Normal = new V3(0f, 0f, -1f);
					panelVertex3.Normal = new V3(0f, 0f, -1f);
					panelVertex0.UV = new V2(0f, 1f);
					panelVertex1.UV = new V2(0f, 0f);
					panelVertex2.UV = new V2(1f, 1f);
					panelVertex3.UV = new V2(1f, 0f);
					// Full weight on the panel bone makes the panel move rigidly with it.
					panelVertex0.Bone1 = bone;
					panelVertex1.Bone1 = bone;
					panelVertex2.Bone1 = bone;
					panelVertex3.Bone1 = bone;
					panelVertex0.Weight1 = 1f;
					panelVertex1.Weight1 = 1f;
					panelVertex2.Weight1 = 1f;
					panelVertex3.Weight1 = 1f;
					panelVertex0.EdgeScale = 1f;
					panelVertex1.EdgeScale = 1f;
					panelVertex2.EdgeScale = 1f;
					panelVertex3.EdgeScale = 1f;

					PMX.Vertex.Add(panelVertex0);
					PMX.Vertex.Add(panelVertex1);
					PMX.Vertex.Add(panelVertex2);
					PMX.Vertex.Add(panelVertex3);

					// Two triangles, over corners 0-1-3 and 0-3-2, cover the rectangle; the bar
					// and line quads use the same winding.
					panelFace0.Vertex1 = panelVertex0;
					panelFace0.Vertex2 = panelVertex1;
					panelFace0.Vertex3 = panelVertex3;
					panelFace1.Vertex1 = panelVertex0;
					panelFace1.Vertex2 = panelVertex3;
					panelFace1.Vertex3 = panelVertex2;
					panelMat.Faces.Add(panelFace0);
					panelMat.Faces.Add(panelFace1);
					PMX.Material.Add(panelMat);
				}

				// Row order follows the items in the expression display frame, not the morph list.
				// A morph whose Panel is not 1 to 4 gets no bar but still keeps its row empty.
				// With more than 256 items, i / 32 reaches 8, BoneList indexing throws, and the
				// catch block reports it.
				for (var i = 0; i < PMX.ExpressionNode.Items.Count; i++)
				{
					var morph = PMX.ExpressionNode.Items[i].MorphItem.Morph;
					var Bone = BoneList[i / PanelList];
					switch (morph.Panel)
					{
						case 1:
							CreateMorphModel(i, Bone, morph, Material0);
							break;
						case 2:
							CreateMorphModel(i, Bone, morph, Material1);
							break;
						case 3:
							CreateMorphModel(i, Bone, morph, Material2);
							break;
						case 4:
							CreateMorphModel(i, Bone, morph, Material3);
							break;
					}
				}
				// This check runs after the bars are built and also counts the morphs
				// CreateMorphModel added for group morphs; when it throws, Update is skipped.
				if (PMX.Morph.Count >= 256){
					throw new Exception("モーフの上限を超えています。");
				}

				// Update runs only once every bar is built, so the editor gets the finished model
				// in a single refresh.
				Update();
				string msg = "モーフメーターモデルを追加しました。";
				msg += System.Environment.NewLine;
				msg += "適当に不要なパネルは移動して下さい。";
				msg += System.Environment.NewLine;
				System.Windows.Forms.MessageBox.Show(msg);

			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message, "エラー",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
			finally
			{
				// A forced collection runs after each Run, whether it succeeded or failed.
				System.GC.Collect();
			}
		}
		/// <summary>
		/// Sends the edited PMX to the editor, then refreshes the editor's lists and the model
		/// view; edits made to PMX reach the editor here.
		/// </summary>
		public void Update()
		{
			connect.Pmx.Update(PMX);
			connect.Form.UpdateList(UpdateObject.All);
			connect.View.PMDView.UpdateModel();
			connect.View.PMDView.UpdateView();
		}

		/// <summary>
		/// Adds one meter row for the expression item at Index on Bone's panel: a zero-width bar in
		/// Material, a divider strip, and offsets that make Morph widen the bar. A vertex morph
		/// moves the bar's right vertices directly, and a bone morph moves a new hidden bone those
		/// vertices follow. A group morph gains a new bone morph that does the same. A morph of
		/// none of these kinds gets a bar that stays at zero width.
		/// </summary>
		public void CreateMorphModel(int Index, IPXBone Bone,IPXMorph Morph,IPXMaterial Material){
			//メーターマテリアル作成
			var MTVertex0 = builder.Pmx.Vertex();
			var MTVertex1 = builder.Pmx.Vertex();
			var MTVertex2 = builder.Pmx.Vertex();
			var MTVertex3 = builder.Pmx.Vertex();
			// Index 35 gives panel 2 and row 35 % 32 = 3, so apos = (12, 0.5 × (32 − 3), 0) = (12,
			// 14.5, 0). Row 0 is the top row at y 16 and row 31 the bottom at y 0.5.
			int PanelNo = (Index / PanelList) + 1;
			var apos = new V3(PanelWidth * PanelNo, (float)(Height * ( PanelList - (Index % PanelList))), 0.0f);

			// Vertices 0 and 2 start on the same spot, as do 1 and 3, so the bar has zero width
			// until a morph pushes 2 and 3 to the right.
			MTVertex0.Position = new V3(0f, 0, 0f) + apos;
			MTVertex1.Position = new V3(0f, Height, 0f) + apos;
			MTVertex2.Position = new V3(0f, 0, 0f) + apos;
			MTVertex3.Position = new V3(0f, Height, 0f) + apos;
			MTVertex0.Normal = new V3(0f, 0f, -1f);
			MTVertex1.Normal = new V3(0f, 0f, -1f);
			MTVertex2.Normal = new V3(0f, 0f, -1f);
			MTVertex3.Normal = new V3(0f, 0f, -1f);
			MTVertex0.Bone1 = Bone;
			MTVertex1.Bone1 = Bone;
			MTVertex2.Bone1 = Bone;
			MTVertex3.Bone1 = Bone;
			MTVertex0.Weight1 = 1f;
			MTVertex1.Weight1 = 1f;
			MTVertex2.Weight1 = 1f;
			MTVertex3.Weight1 = 1f;
			MTVertex0.EdgeScale = 1f;
			MTVertex1.EdgeScale = 1f;
			MTVertex2.EdgeScale = 1f;
			MTVertex3.EdgeScale = 1f;

			PMX.Vertex.Add(MTVertex0);
			PMX.Vertex.Add(MTVertex1);
			PMX.Vertex.Add(MTVertex2);
			PMX.Vertex.Add(MTVertex3);

			var TestFace0 = builder.Pmx.Face();
			var TestFace1 = builder.Pmx.Face();
			TestFace0.Vertex1 = MTVertex0;
			TestFace0.Vertex2 = MTVertex1;
			TestFace0.Vertex3 = MTVertex3;
			TestFace1.Vertex1 = MTVertex0;
			TestFace1.Vertex2 = MTVertex3;
			TestFace1.Vertex3 = MTVertex2;
			Material.Faces.Add(TestFace0);
			Material.Faces.Add(TestFace1);

			//目盛ライン
			var BLV0 = builder.Pmx.Vertex();
			var BLV1 = builder.Pmx.Vertex();
			var BLV2 = builder.Pmx.Vertex();
			var BLV3 = builder.Pmx.Vertex();
			// A 0.05-unit strip along the top of the row, across the full 5-unit width, marks the
			// boundary between rows.
			BLV0.Position = new V3(0f, Height - 0.05f, 0f) + apos;
			BLV1.Position = new V3(0f, Height, 0f) + apos;
			BLV2.Position = new V3(Width, Height - 0.05f, 0f) + apos;
			BLV3.Position = new V3(Width, Height, 0f) + apos;
			BLV0.Normal = new V3(0f, 0f, -1f);
			BLV1.Normal = new V3(0f, 0f, -1f);
			BLV2.Normal = new V3(0f, 0f, -1f);
			BLV3.Normal = new V3(0f, 0f, -1f);
			BLV0.Bone1 = Bone;
			BLV1.Bone1 = Bone;
			BLV2.Bone1 = Bone;
			BLV3.Bone1 = Bone;
			BLV0.Weight1 = 1f;
			BLV1.Weight1 = 1f;
			BLV2.Weight1 = 1f;
			BLV3.Weight1 = 1f;
			BLV0.EdgeScale = 1f;
			BLV1.EdgeScale = 1f;
			BLV2.EdgeScale = 1f;
			BLV3.EdgeScale = 1f;

			PMX.Vertex.Add(BLV0);
			PMX.Vertex.Add(BLV1);
			PMX.Vertex.Add(BLV2);
			PMX.Vertex.Add(BLV3);

			var BLFace0 = builder.Pmx.Face();
			var BLFace1 = builder.Pmx.Face();
			BLFace0.Vertex1 = BLV0;
			BLFace0.Vertex2 = BLV1;
			BLFace0.Vertex3 = BLV3;
			BLFace1.Vertex1 = BLV0;
			BLFace1.Vertex2 = BLV3;
			BLFace1.Vertex3 = BLV2;
			// Rows 0, 8, 16 and so on get a red line and all others a black one, giving a marker
			// every eight morphs.
			if (Index % 8 == 0){
				RedLineMaterial.Faces.Add(BLFace0);
				RedLineMaterial.Faces.Add(BLFace1);
			}
			else{
				BlackLineMaterial.Faces.Add(BLFace0);
				BlackLineMaterial.Faces.Add(BLFace1);
			}


			// The offsets are appended to the existing morph, so applying it at weight w moves the
			// bar's right edge by 5w.
			if (Morph.IsVertex) {//頂点モーフ追加
				var Offset0 = builder.Pmx.VertexMorphOffset();
				var Offset1 = builder.Pmx.VertexMorphOffset();
				Offset0.Vertex = MTVertex2;
				Offset0.Offset = new V3(Width, 0, 0);
				Offset1.Vertex = MTVertex3;
				Offset1.Offset = new V3(Width, 0, 0);
				Morph.Offsets.Add(Offset0);
				Morph.Offsets.Add(Offset1);
			}
			if (Morph.IsBone){//ボーンモーフ追加
				// A bone morph does not move vertices directly, so the right edge is rebound to a
				// new bone at the bar's lower-left corner, and the morph translates that bone by
				// Width.
				var movebone = builder.Pmx.Bone();
				movebone.Name = "MorphCheckBone_" + Index.ToString();
				movebone.Position = MTVertex0.Position;
				movebone.Parent = Bone;
				movebone.IsTranslation = true;
				movebone.Visible = false;
				movebone.Controllable = false;
				PMX.Bone.Add(movebone);

				// Only vertices 2 and 3 follow the new bone; 0 and 1 stay on the panel bone, so
				// the bar's left edge stays fixed.
				MTVertex2.Bone1 = movebone;
				MTVertex3.Bone1 = movebone;

				var Offset0 = builder.Pmx.BoneMorphOffset();
				Offset0.Bone = movebone;
				Offset0.Translation = new V3(Width, 0, 0);
				Morph.Offsets.Add(Offset0);
			}
			if (Morph.IsGroup){//グループモーフ追加
				var movebone = builder.Pmx.Bone();
				movebone.Name = "MorphCheckBone_" + Index.ToString();
				movebone.Position = MTVertex0.Position;
				movebone.Parent = Bone;
				movebone.IsTranslation = true;
				movebone.Visible = false;
				movebone.Controllable = false;
				PMX.Bone.Add(movebone);

				MTVertex2.Bone1 = movebone;
				MTVertex3.Bone1 = movebone;

				// A new bone morph moves the bone, and the group morph includes it at ratio 1. It
				// has Panel 0 and is not in the expression frame, so it gets no bar of its own,
				// but each one adds one to PMX.Morph.Count, which Run checks afterward.
				var gruopmorph = builder.Pmx.Morph();
				gruopmorph.Name = movebone.Name + "_CheckGroupe";
				gruopmorph.Kind = MorphKind.Bone;
				gruopmorph.Panel = 0;
				PMX.Morph.Add(gruopmorph);
				var BoneMorph = builder.Pmx.BoneMorphOffset();
				BoneMorph.Bone = movebone;
				BoneMorph.Translation = new V3(Width, 0, 0);
				gruopmorph.Offsets.Add(BoneMorph);

				var Offset0 = builder.Pmx.GroupMorphOffset();
				Offset0.Morph = gruopmorph;
				Offset0.Ratio = 1.0f;
				Morph.Offsets.Add(Offset0);
			}
		}

		/// <summary>
		/// 二つのベクトルの角度を求める
		/// </summary>
		public double Angle(V3 Vector1, V3 Vector2)
		{
			// Both vectors are normalized so their dot product is the cosine of the angle between
			// them. Math.Acos returns NaN if rounding pushes the value past ±1, and the result is
			// converted to degrees.
			Vector1.Normalize();
			Vector2.Normalize();
			// ベクトルの内積を求める
			double innerProduct = Vector1.X * Vector2.X + Vector1.Y * Vector2.Y + Vector1.Z*Vector2.Z;
			var p = Math.Acos(innerProduct) * 180.0 / Math.PI;
			return p;
		}

		public double AngleX(V3 Vector)
		{
			Vector.Normalize();
			// The dot product with unit X reduces to the normalized X component, so the result is
			// the angle in degrees between Vector and +X; for example (1, 1, 0) gives 45.
			double innerProduct = SDX.Vector3.UnitX.X * Vector.X + SDX.Vector3.UnitX.Y * Vector.Y + SDX.Vector3.UnitX.Z * Vector.Z;
			var p = Math.Acos(innerProduct) * 180.0 / Math.PI;
			return p;
		}
		public double AngleY(V3 Vector)
		{
			Vector.Normalize();
			// Same as AngleX but against +Y: (0, 1, 0) gives 0 and (0, −1, 0) gives 180.
			double innerProduct = SDX.Vector3.UnitY.X * Vector.X + SDX.Vector3.UnitY.Y * Vector.Y + SDX.Vector3.UnitY.Z * Vector.Z;
			var p = Math.Acos(innerProduct) * 180.0 / Math.PI;
			return p;
		}
		public double AngleZ(V3 Vector)
		{
			Vector.Normalize();
			// Same again against +Z; any vector lying in the XY plane gives 90.
			double innerProduct = SDX.Vector3.UnitZ.X * Vector.X + SDX.Vector3.UnitZ.Y * Vector.Y + SDX.Vector3.UnitZ.Z * Vector.Z;
			var p = Math.Acos(innerProduct) * 180.0 / Math.PI;
			return p;
		}


		/// <summary>
		/// Bone検索
		/// </summary>
		public int GetBoneIndex(string Name, int e = 0)
		{
			// Linear scan that returns the first bone whose name matches exactly. With e = 0 a
			// miss returns −1; any other e turns the miss into an exception.
			for (var i = 0; i < PMX.Bone.Count; i++)
			{
				if (PMX.Bone[i].Name == Name)
				{
					return i;
				}
			}
			if (e == 0) return -1;
			throw new Exception(Name + " Bone Not Found.");
		}

		/// <summary>
		/// 肩の角度取得
		/// </summary>
		public float GetShoulderAngle(int type = 0){
			// type 0 builds the left-side shoulder and arm bone names, type 1 the right; passing e
			// = 1 to the lookups makes a missing bone throw instead of indexing with −1.
			var SN = LR[type] + "肩";
			var AN = LR[type] + "腕";

			var SBone = PMX.Bone[GetBoneIndex(SN, 1)];
			var ABone = PMX.Bone[GetBoneIndex(AN, 1)];
			var SPos = SBone.Position;
			var APos = ABone.Position;

			// Angle in degrees between the shoulder-to-arm vector and +X, in the range 0 to 180
			// whichever side is measured.
			var AVec = APos - SPos;
			var VecX = new V3(1, 0, 0);

			return (float)Angle(AVec, VecX);
		}

		public V3 Vector4ToV3(SlimDX.Vector4 Vector){
			// The W component is dropped.
			return new V3(Vector.X, Vector.Y, Vector.Z);
		}

		/// <summary>
		/// 腕の角度取得
		/// </summary>
		public float GetArmAngle(float SAngle, int type = 0)
		{
			var SN = LR[type] + "肩";
			var AN = LR[type] + "腕";
			var HN = LR[type] + "ひじ";
			var SBone = PMX.Bone[GetBoneIndex(SN, 1)];
			var ABone = PMX.Bone[GetBoneIndex(AN, 1)];
			var HBone = PMX.Bone[GetBoneIndex(HN, 1)];
			var APos = ABone.Position;
			var SPos = SBone.Position;
			var HPos = HBone.Position;
			// Angle between the shoulder segment (shoulder to arm) and the upper arm (arm to
			// elbow); 0 means the upper arm continues in the shoulder segment's direction.
			var AVec = APos - SPos;
			var HVec = HPos - APos;
			return (float)Angle(HVec, AVec);
		}

		public IPXMaterial CloneMaterial(IPXMaterial Material){
			// The clone keeps the source's settings and gets "+" appended to both names. Its face
			// list starts empty and is rebuilt below on cloned vertices, so the two materials
			// share no vertex.
			var ClMAT = (PMXMAT)Material.Clone();
			ClMAT.Name = ClMAT.Name + "+";
			ClMAT.NameE = ClMAT.NameE + "+";
			ClMAT.Faces.Clear();

			//追加対象の頂点を抽出してクローンと入れ替えて追加
			var VList = GetVertexList(Material);
			var ClVList = GetCloneVertexs(VList);
			for(var i = 0; i < VList.Count;i ++){
				PMX.Vertex.Add(ClVList[VList[i]]);
			}

			//面を入れ替えて追加
			for (var i = 0; i < Material.Faces.Count; i++){
				var Face = builder.Pmx.Face();
				Face.Vertex1 = ClVList[Material.Faces[i].Vertex1];
				Face.Vertex2 = ClVList[Material.Faces[i].Vertex2];
				Face.Vertex3 = ClVList[Material.Faces[i].Vertex3];
				ClMAT.Faces.Add(Face);
			}

			//モーフ中に対象の頂点が存在すればクローン材質にも適用できるように修正
			for (var i = 0; i < PMX.Morph.Count; i++){
				var PM = PMX.Morph[i];
				if (PM.IsVertex) {
					for (var j = 0; j < PM.Offsets.Count; j++){
						var PMO = (PMXOV)PM.Offsets[j];
						var newPmo = builder.Pmx.VertexMorphOffset();
						if (GetVertexIndex(PMO.Vertex, VList) >= 0) {
							newPmo.Offset = PMO.Offset;
							newPmo.Vertex = ClVList[PMO.Vertex];
							PM.Offsets.Add(newPmo);
						}
					}
				}
			}

			PMX.Material.Add(ClMAT);
			return ClMAT;
		}
		public List<IPXVertex> GetVertexList(IPXMaterial MAterial)
		{
			// Collects all three corners of every face, then Distinct keeps each vertex once, so a
			// vertex shared by many faces appears a single time.
			var VList = new List<PMXVTX>();
			for (var i = 0; i < MAterial.Faces.Count; i++)
			{
				VList.Add(MAterial.Faces[i].Vertex1);
				VList.Add(MAterial.Faces[i].Vertex2);
				VList.Add(MAterial.Faces[i].Vertex3);
			}

			return VList.Distinct().ToList();
		}
		public Dictionary<PMXVTX, PMXVTX> GetCloneVertexs(List<PMXVTX> VertexList)
		{
			// Maps each original vertex to a fresh clone. Dictionary.Add throws on a repeated
			// vertex, so the input must be distinct, as GetVertexList's result is.
			var Dic = new Dictionary<PMXVTX, PMXVTX>();
			for (var i = 0; i < VertexList.Count; i++)
			{
				PMXVTX Key = VertexList[i];
				PMXVTX Clone = (PMXVTX)VertexList[i].Clone();
				Dic.Add(Key, Clone);
			}
			return Dic;
		}
		/// <summary>
		/// Same lookup as GetBoneIndex, over morphs: the first exact name match, or −1 or an
		/// exception depending on e.
		/// </summary>
		public int GetMorphIndex(string MorphName, int e = 0)
		{
			for (var i = 0; i < PMX.Morph.Count; i++)
			{
				if (PMX.Morph[i].Name == MorphName)
				{
					return i;
				}
			}
			if (e == 0) return -1;
			throw new Exception(MorphName + "ボーンが存在しません。");
		}
		/// <summary>
		/// Reference-equality search returning the position or −1; CloneMaterial uses it only as a
		/// membership test.
		/// </summary>
		public int GetVertexIndex(PMXVTX Vertex, List<PMXVTX> VLIST)
		{
			for (var i = 0; i < VLIST.Count; i++)
			{
				if (VLIST[i] == Vertex)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Same lookup pattern, over display frames.
		/// </summary>
		public int GetFrameIndex(string Frame, int e = 0)
		{
			for (var i = 0; i < PMX.Node.Count; i++)
			{
				if (PMX.Node[i].Name == Frame)
				{
					return i;
				}
			}
			if (e == 0) return -1;
			throw new Exception(Frame + "表示枠が存在しません。");
		}

		public void AddBoneFrameItem(PMXFRM Frame, PMXBON Bone)
		{
			// Wraps the bone in a node item and appends it, so frame order follows call order.
			var Item = PEStaticBuilder.Pmx.BoneNodeItem();
			Item.Bone = Bone;
			Frame.Items.Add(Item);
		}

		//テキストからbitmap作成
		public System.Drawing.Bitmap CreateTextTexture(String Text, out System.Drawing.Size TexSize)
		{
			//テクスチャ設定
			HAlign align_h = HAlign.left;										//水平アラインメント
			VAlign align_v = VAlign.bottom;										//垂直アラインメント
			System.Drawing.SizeF spacing_character = new System.Drawing.SizeF(5.0F, 5.0F);	//文字列のスペース
			System.Drawing.Color back_color = System.Drawing.Color.FromArgb(0, 255, 255, 255);    //背景色＋アルファ値
			String string_fontname = "ＭＳ ゴシック";						//フォント指定
			float f_fontsize = 12.0F;											//フォントサイズ
			System.Drawing.PointF p_text = new System.Drawing.PointF(-94, -79);	//表示位置
			System.Drawing.Color color_font = System.Drawing.Color.FromArgb(255, 255, 255);	//フォント色
			System.Drawing.Color color_contour = System.Drawing.Color.FromArgb(0, 0, 0);      //縁取り色
			float f_width_contour = 6.0F;										//縁取り幅
			System.Drawing.Color color_shadow = System.Drawing.Color.FromArgb(0, 0, 100);     //影色
			float f_shadow_depth_x = 0.0F;										//影深度
			float f_shadow_depth_y = 0.0F;										//影深度
			System.Drawing.SizeF size_drawing = new System.Drawing.SizeF(1280.0F, 720.0F);		//表示領域
			System.Drawing.FontStyle f_style = System.Drawing.FontStyle.Regular;	//フォントスタイル
			f_style = f_style | System.Drawing.FontStyle.Bold;
			f_style = f_style | System.Drawing.FontStyle.Italic;
			f_style = f_style | System.Drawing.FontStyle.Underline;
			f_style = f_style | System.Drawing.FontStyle.Strikeout;
			// The em size is scaled from the 720-pixel area height: 720 × 12 / 200 = 43.2 pixels,
			// with bold, italic, underline and strikeout all set.
			float f_emsize = ((size_drawing.Height * f_fontsize) / 200.0F);
			System.Drawing.Font font = new System.Drawing.Font(string_fontname, f_emsize, f_style, System.Drawing.GraphicsUnit.Pixel);
			System.Drawing.StringFormat format = new System.Drawing.StringFormat();
			format.FormatFlags = format.FormatFlags & ~System.Drawing.StringFormatFlags.DirectionVertical;

			//テクスチャ初期化
			TexSize = new System.Drawing.Size(0, 0);

			// GDI＋ Graphicsの取得
			System.Drawing.Bitmap bmp_g = new System.Drawing.Bitmap(1024, 1024);
			// This 1024×1024 scratch bitmap only supplies a Graphics for measuring the text; the
			// output bitmap is sized from that measurement.
			System.Drawing.Graphics grph_g = System.Drawing.Graphics.FromImage(
				bmp_g as System.Drawing.Image);

			//textの描画サイズ取得
			System.Drawing.SizeF size_text = grph_g.MeasureString(Text, font, new System.Drawing.PointF(), format);

			//テクスチャサイズ取得
			TexSize.Width = (int)(size_text.Width + ((f_emsize * spacing_character.Width) / 50.0F));
			// Padding is 43.2 × 5 / 50 = 4.32 pixels in each direction, and the sum is truncated
			// to whole pixels.
			TexSize.Height = (int)(size_text.Height + ((f_emsize * spacing_character.Height) / 50.0F));

			// テクスチャの描画サイズ取得
			//描画用ビットマップの作成
			System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(
				TexSize.Width, TexSize.Height,
				System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			//Graphicsの取得
			System.Drawing.Graphics grph = System.Drawing.Graphics.FromImage(
				bmp as System.Drawing.Image);

			//描画位置指定
			System.Drawing.PointF point = new System.Drawing.PointF(
				f_emsize * spacing_character.Width / 100.0F,
				f_emsize * spacing_character.Height / 100.0F);

			//texture消去
			grph.Clear(back_color);

			//アンチエイリアスモードの設定
			grph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			grph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

			// 文字列の配置を設定
			format.Alignment = System.Drawing.StringAlignment.Near;		// 左詰め
			// This second assignment overrides the first, so the text is laid out with Far
			// alignment.
			format.Alignment = System.Drawing.StringAlignment.Far;     // 右詰め

			//文字列描画アラインメントがFarの場合に表示されないのを回避
			point.Y = TexSize.Height - point.Y;

			//path作成
			System.Drawing.Drawing2D.GraphicsPath path_g = new System.Drawing.Drawing2D.GraphicsPath();
			// The text becomes a path filled with the font color. Its origin is 2.16 pixels (43.2
			// × 5 / 100) in from the left and 2.16 up from the bottom edge.
			path_g.AddString(
					Text,										//文字列位置
					font.FontFamily,							//フォント名
					(int)font.Style,							//フォントスタイル
					f_emsize,									//文字列サイズ
					point,										//文字描画位置
					format);									//文字列描画フォーマット

			//フォント描画
			System.Drawing.Brush brush_font = new System.Drawing.SolidBrush(color_font);
			// The background was cleared to fully transparent white, so only the filled glyph path
			// is opaque.
			grph.FillPath(brush_font, path_g);

			// TexSize already holds this bitmap's size for the caller.
			return (bmp);//bitmap返し
		}
	}
}
