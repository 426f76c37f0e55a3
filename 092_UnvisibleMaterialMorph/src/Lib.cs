/*
 * Adds bone rigs and morphs to the model held by the PMX editor plugin host, working on the PMX
 * captured when Lib is constructed. Each Create, Foot and Set method looks up bones by name,
 * usually with a Side prefix, and edits PMX through helper methods of this partial class. Most
 * rigs clone existing bones into "+" copies that carry IK or cancel rotations, then feed the
 * originals through SetAppendRotation. Some methods depend on others: FootIKBone has to run before
 * FootIKCancelBone, and CreateWireIKBone before CreateWireLineIKBone, for the same Side. Update
 * pushes PMX back to the editor once the edits are done.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;
using PEPlugin.SDX;
using PEPlugin.View;
using PEPlugin.Vmd;
using SlimDX;

namespace UnvisibleMaterialMorph
{
    public partial class Lib
    {
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        /// <summary>
        /// The pex, PMD and PMX states are all read once in the constructor, and nothing here reads
        /// them again; every edit in this class goes to the PMX object.
        /// </summary>
        public IPEXPmd pex;
        public IPXPmx PMX;
        public IPEPmd PMD;
		
		public IPEFormConnector Form;
		public IPXPmxViewConnector PMXView;
		public IPEPMDViewConnector PMDView;
		
		public IPEVmd VMD;
		
        /// <summary>
        /// Holds five labels indexed 0 to 4, with the system-reserved label first and then brow,
        /// eye, mouth and other.
        /// </summary>
        public string[] Panel = {"システム予約", "眉(左下)", "目(左上)", "口(右上)", "その他(右下)"};
		
		Vector4 Vector4;
		Vector3 Vector3;
		Vector2 Vector2;
		
		/// <summary>
		/// These point at the lists of the PMX read at construction, so if the public PMX field is
		/// reassigned later they still refer to the old model's lists.
		/// </summary>
		IList<IPXVertex> vertexs;
		IList<IPXMaterial> materials;
		IList<IPXBone> bones;
		IList<IPXMorph> morphs;
		IList<IPXNode> nodes;
		IList<IPXBody> bodys;
		IList<IPXJoint> joints;
		
		/// <summary>
		/// Everything is captured once from args.Host. The builder, the connector, the model states
		/// and the views are taken here and never re-read, so later edits made in the editor itself
		/// are not seen by this instance.
		/// </summary>
		public Lib(IPERunArgs args)
        {
        	this.Vector2 = new Vector2();
			this.Vector3 = new Vector3();
			this.Vector4 = new Vector4();
        	
            this.host = args.Host;
			this.builder = host.Builder;
			this.bd = host.Builder.SC;
			
			this.connect = host.Connector;
			// pex, PMD and PMX are each fetched from the connector as the current state at
			// construction time.
			this.pex = connect.Pmd.GetCurrentStateEx();
			this.PMD = connect.Pmd.GetCurrentState();
			this.PMX = connect.Pmx.GetCurrentState();
			this.VMD = bd.Vmd();

			this.Form = connect.Form;
			this.PMDView = connect.View.PMDView;
			this.PMXView = connect.View.PmxView;
			
			// Caching these lists only saves repeating PMX.Vertex and the like; the methods below
			// still go through PMX.Bone directly.
			vertexs = PMX.Vertex;
			materials = PMX.Material;
			bones = PMX.Bone;
			morphs = PMX.Morph;
			nodes = PMX.Node;
			bodys = PMX.Body;
			joints = PMX.Joint;
        }
		
		/// <summary>
		/// None of the create methods calls this, so the caller must call it after the edits for
		/// them to reach the editor. PMX is pushed first, then the form list is refreshed, and then
		/// the PMD view updates its model before it redraws.
		/// </summary>
		public void Update()
        {
			connect.Pmx.Update(PMX);
			connect.Form.UpdateList(UpdateObject.All);
			connect.View.PMDView.UpdateModel();
			connect.View.PMDView.UpdateView();
        }
        
        /// <summary>
        /// Makes a material morph that hides one material. It creates a morph named after the
        /// material, finds it again by that name, attaches a single offset for the material, and
        /// registers the morph in a display frame.
        /// </summary>
        public void CreateUnVisibleMorph(IPXMaterial Material)
		{
			string MaterialName = Material.Name;
			// The morph takes the material's own name, and GetMorphIndex in the next line finds it
			// by that name to attach the offset.
			AddMorph(MaterialName, "", MorphKind.Material, 4, 0);
			IPXMorph MaterialMorph = PMX.Morph[GetMorphIndex(MaterialName, 1)];
			IPXMaterialMorphOffset offset = PEStaticBuilder.Pmx.MaterialMorphOffset();
			offset.Material = Material;
			// Every factor is zero. With Op 0, which PMX treats as multiply, a full weight turns
			// diffuse alpha 1.0 into 1.0 × 0 = 0, so the material vanishes, and at weight 0 it
			// stays unchanged.
			offset.Diffuse = new V4(000f, 000f, 000f, 000f);
			offset.Ambient = new V3(0f, 0f, 0f);
			offset.EdgeColor = new V4(0f, 0f, 0f, 0f);
			offset.EdgeSize = 0f;
			offset.Op = 0;
			offset.Power = 0f;
			offset.Specular = new V3(0f, 0f, 0f);
			offset.Sphere = new V4(0f, 0f, 0f, 0f);
			offset.Tex = new V4(0f, 0f, 0f, 0f);
			offset.Toon = new V4(0f, 0f, 0f, 0f);
			MaterialMorph.Offsets.Add(offset);
			AddMorphFrameItem(MaterialName);
		}
		
		/// <summary>
		/// Builds an IK rig for each of the Side's wire1 and wire2 bones. It needs the launcher "+"
		/// bone that CreateWireIKBone names launcherBoneName + "+", and it needs "体+", which is
		/// looked up here, not created. This method has no try/catch, so an exception from any
		/// lookup propagates to the caller.
		/// </summary>
		public void CreateWireLineIKBone(string Side = "左")
		{
			string IKFrame = "IK";
			
			string launcherBoneName = Side + "ワイヤーランチャ";
			string launcherTipBoneName = Side + "ワイヤー先";
			
			string wire1BoneName = Side + "wire1";
			string wire1TipBoneName = Side + "ワイヤー1先";

			string wire2BoneName = Side + "wire2";
			string wire2TipBoneName = Side + "ワイヤー2先";
			
			string podBoneName    = "ポッド";
			string plusPodBoneName    = "ポッド+";

			string bodyBoneName    = "体";
			string plusBodyBoneName    = "体+";

			IPXBone podBone         = PMX.Bone[GetBoneIndex(podBoneName   , 1)];
			IPXBone plusPodBone         = PMX.Bone[GetBoneIndex(plusPodBoneName   , 1)];

			IPXBone bodyBone         = PMX.Bone[GetBoneIndex(bodyBoneName   , 1)];
			IPXBone plusBodyBone         = PMX.Bone[GetBoneIndex(plusBodyBoneName   , 1)];
			
			IPXBone launcherBone = PMX.Bone[GetBoneIndex(launcherBoneName, 1)];
			IPXBone launcherTipBone = PMX.Bone[GetBoneIndex(launcherTipBoneName, 1)];
			
			// These lookups rely on the bones that CreateWireIKBone builds for the same Side, so
			// that method has to run first.
			IPXBone plusLauncherBone = PMX.Bone[GetBoneIndex(launcherBoneName + "+", 1)];
			IPXBone plusLauncherTipBone = PMX.Bone[GetBoneIndex(launcherTipBoneName + "+", 1)];

			IPXBone wire1Bone = PMX.Bone[GetBoneIndex(wire1BoneName, 1)];
			IPXBone wire1TipBone = PMX.Bone[GetBoneIndex(wire1TipBoneName, 1)];

			// Four clones come from two bones. The first two become the "+" wire chain, and the
			// last two, both cloned from the tip, become the IK parent and the IK target.
			IPXBone plusWire1Bone = (IPXBone)wire1Bone.Clone();
			IPXBone plusWire1TipBone = (IPXBone)wire1TipBone.Clone();
			IPXBone plusWire1PlusBone = (IPXBone)wire1TipBone.Clone();
			IPXBone plusWire1PlusTipBone = (IPXBone)wire1TipBone.Clone();

			IPXBone wire2Bone = PMX.Bone[GetBoneIndex(wire2BoneName, 1)];
			IPXBone wire2TipBone = PMX.Bone[GetBoneIndex(wire2TipBoneName, 1)];

			IPXBone plusWire2Bone = (IPXBone)wire2Bone.Clone();
			IPXBone plusWire2TipBone = (IPXBone)wire2TipBone.Clone();
			IPXBone plusWire2PlusBone = (IPXBone)wire2TipBone.Clone();
			IPXBone plusWire2PlusTipBone = (IPXBone)wire2TipBone.Clone();

			plusWire1PlusBone.Name = wire1BoneName + "IK親";
			plusWire1PlusTipBone.Name = wire1BoneName + "IK";

			plusWire1Bone.Name += "+";
			plusWire1TipBone.Name += "+";

			// The IK pair hangs off "体+", while the "+" wire chain hangs off the launcher's "+"
			// bone, so the IK target moves with the body and not with the launcher.
			plusWire1PlusBone.Parent = plusBodyBone;
			plusWire1PlusTipBone.Parent = plusWire1PlusBone;

			plusWire1Bone.Parent = plusLauncherBone;
			plusWire1TipBone.Parent = plusWire1Bone;
			
			SetNullToBone(plusWire1PlusBone);
			SetNullToBone(plusWire1PlusTipBone);

			SetNullToBone(plusWire1Bone);
			SetNullToBone(plusWire1TipBone);

			// Both IK bones shift by the same amount, so they stay together. For example, a tip at
			// (1, 2, 3) puts both of them at (1, 2, -27).
			plusWire1PlusBone.Position += new V3(0, 0, -30);
			plusWire1PlusTipBone.Position += new V3(0, 0, -30);
			plusWire1PlusBone.Visible = true;
			plusWire1PlusBone.Controllable = true;
			plusWire1PlusTipBone.Visible = true;
			plusWire1PlusTipBone.Controllable = true;
			// The original wire bone is passed together with its "+" copy at rate +1, the same
			// argument order that FootIKBone uses for each original and its "+" clone.
			SetAppendRotation(wire1Bone, plusWire1Bone, +1);
			// The IK target is the new IK bone, the bone it drives is the "+" tip, and the call
			// passes 1f and 10.
			AddIK(plusWire1PlusTipBone, plusWire1TipBone, 1f, 10);
			// This limits the "+" wire link to ±89 on the first axis, ±5 on the second and ±20 on
			// the third.
			AddIKLinkLimit(plusWire1PlusTipBone, plusWire1Bone, new V3(-89f, -5f, -20f), new V3(+89f, 5f, 20f));
			// All four new bones are placed by UpperInsertBone with the original wire1 bone as the
			// anchor.
			UpperInsertBone(plusWire1PlusBone, wire1Bone);
			UpperInsertBone(plusWire1PlusTipBone, wire1Bone);
			UpperInsertBone(plusWire1Bone, wire1Bone);
			UpperInsertBone(plusWire1TipBone, wire1Bone);
			
			// Only the IK target goes into the "IK" frame; the IK parent and the "+" chain stay
			// out of it.
			AddBoneFrameItem(IKFrame, plusWire1PlusTipBone.Name);

			// This block repeats the wire1 steps for wire2, with the same offsets, limits and
			// frame.
			plusWire2PlusBone.Name = wire2BoneName + "IK親";
			plusWire2PlusTipBone.Name = wire2BoneName + "IK";

			plusWire2Bone.Name += "+";
			plusWire2TipBone.Name += "+";

			plusWire2PlusBone.Parent = plusBodyBone;
			plusWire2PlusTipBone.Parent = plusWire2PlusBone;

			plusWire2Bone.Parent = plusLauncherBone;
			plusWire2TipBone.Parent = plusWire2Bone;
			
			SetNullToBone(plusWire2PlusBone);
			SetNullToBone(plusWire2PlusTipBone);

			SetNullToBone(plusWire2Bone);
			SetNullToBone(plusWire2TipBone);

			plusWire2PlusBone.Position += new V3(0, 0, -30);
			plusWire2PlusTipBone.Position += new V3(0, 0, -30);
			plusWire2PlusBone.Visible = true;
			plusWire2PlusBone.Controllable = true;
			plusWire2PlusTipBone.Visible = true;
			plusWire2PlusTipBone.Controllable = true;
			SetAppendRotation(wire2Bone, plusWire2Bone, +1);
			AddIK(plusWire2PlusTipBone, plusWire2TipBone, 1f, 10);
			AddIKLinkLimit(plusWire2PlusTipBone, plusWire2Bone, new V3(-89f, -5f, -20f), new V3(+89f, 5f, 20f));
			UpperInsertBone(plusWire2PlusBone, wire2Bone);
			UpperInsertBone(plusWire2PlusTipBone, wire2Bone);
			UpperInsertBone(plusWire2Bone, wire2Bone);
			UpperInsertBone(plusWire2TipBone, wire2Bone);
			
			AddBoneFrameItem(IKFrame, plusWire2PlusTipBone.Name);
		}
		
		/// <summary>
		/// Builds an IK rig for the Side's wire launcher and puts the wire1 bone under the new IK
		/// parent. If anything in the try throws, a message box appears in place of an error, and
		/// steps done before the throw stay in effect.
		/// </summary>
		public void CreateWireIKBone(string Side = "左")
		{
			try
			{
			
			string IKFrame = "IK";
			
			string launcherBoneName = Side + "ワイヤーランチャ";
			string launcherTipBoneName = Side + "ワイヤー先";
			
			string wire1BoneName = Side + "wire1";
			string wire1TipBoneName = Side + "ワイヤー1先";

			string wire2BoneName = Side + "wire2";
			string wire2TipBoneName = Side + "ワイヤー2先";
			
			
			string podBoneName         = "ポッド";
			string plusPodBoneName    = "ポッド+";

			string bodyBoneName         = "体";
			string plusBodyBoneName    = "体+";

			IPXBone podBone         = PMX.Bone[GetBoneIndex(podBoneName   , 1)];
			IPXBone plusPodBone         = PMX.Bone[GetBoneIndex(plusPodBoneName   , 1)];

			IPXBone bodyBone         = PMX.Bone[GetBoneIndex(bodyBoneName   , 1)];
			IPXBone plusBodyBone         = PMX.Bone[GetBoneIndex(plusBodyBoneName   , 1)];
			
			IPXBone launcherBone = PMX.Bone[GetBoneIndex(launcherBoneName, 1)];
			IPXBone launcherTipBone = PMX.Bone[GetBoneIndex(launcherTipBoneName, 1)];
			
			IPXBone wireBone = PMX.Bone[GetBoneIndex(wire1BoneName, 1)];
			
			// The launcher and its tip become the "+" chain, and two more clones of the tip become
			// the IK parent and the IK target.
			IPXBone plusLauncherBone = (IPXBone)launcherBone.Clone();
			IPXBone plusLauncherTipBone = (IPXBone)launcherTipBone.Clone();
			IPXBone plusLauncherPlusBone = (IPXBone)launcherTipBone.Clone();
			IPXBone plusLauncherPlusTipBone = (IPXBone)launcherTipBone.Clone();

			plusLauncherPlusBone.Name = launcherBoneName + "IK親";
			plusLauncherPlusTipBone.Name = launcherBoneName + "IK";

			plusLauncherBone.Name += "+";
			plusLauncherTipBone.Name += "+";

			// The IK pair hangs under "体+" and the "+" launcher chain under "ポッド+"; both of these
			// are looked up, not created, here.
			plusLauncherPlusBone.Parent = plusBodyBone;
			plusLauncherPlusTipBone.Parent = plusLauncherPlusBone;

			plusLauncherBone.Parent = plusPodBone;
			plusLauncherTipBone.Parent = plusLauncherBone;
			
			SetNullToBone(plusLauncherPlusBone);
			SetNullToBone(plusLauncherPlusTipBone);

			SetNullToBone(plusLauncherBone);
			SetNullToBone(plusLauncherTipBone);
			
			// Both IK bones start at the wire1 bone's position, so the IK target sits on the
			// wire's root.
			plusLauncherPlusBone.Position = wireBone.Position;
			plusLauncherPlusTipBone.Position = wireBone.Position;
			
			SetRT(plusLauncherPlusBone);
			
			plusLauncherPlusBone.Visible = true;
			plusLauncherPlusBone.Controllable = true;
			plusLauncherPlusTipBone.Visible = true;
			plusLauncherPlusTipBone.Controllable = true;
			// The original launcher is passed together with its "+" copy at rate +1, and the IK
			// limit that follows applies to the "+" launcher.
			SetAppendRotation(launcherBone, plusLauncherBone, +1);
			AddIK(plusLauncherPlusTipBone, plusLauncherTipBone, 1f, 10);
			AddIKLinkLimit(plusLauncherPlusTipBone, plusLauncherBone, new V3(-89f, -5f, -20f), new V3(+89f, 5f, 20f));
			
			// From this line on, wire1 moves with the IK parent, and CreateWireLineIKBone later
			// looks up the launcher "+" bone built here.
			wireBone.Parent=plusLauncherPlusBone;
			
			UpperInsertBone(plusLauncherPlusBone, launcherBone);
			UpperInsertBone(plusLauncherPlusTipBone, launcherBone);
			UpperInsertBone(plusLauncherBone, launcherBone);
			UpperInsertBone(plusLauncherTipBone, launcherBone);
			
			AddBoneFrameItem(IKFrame, plusLauncherPlusTipBone.Name);
			}
			catch
			{
				// The message says that the launcher processing is skipped.
				MessageBox.Show("ワイヤーランチャーに関する処理は行いません。");
			}
		}
		
		/// <summary>
		/// Adds rotation-cancel bones between each knee and its wheel axis for the Side's front and
		/// rear legs. It looks up the "+" foot and knee bones by the names FootIKBone gives them,
		/// so FootIKBone must run first for the same Side.
		/// </summary>
		public void FootIKCancelBone(string Side = "左")
		{
			string bodyBoneName = "体";
			string plusBodyBoneName = "体+";

			string footBoneName = Side + "前足";
			string kneeBoneName = Side + "前膝";
			
			string wheelAxisBoneName = Side + "前車軸";
			string wheelAxisTipBoneName = Side + "前車軸先";
			
			string rearFootBoneName = Side + "後足";
			string rearKneeBoneName = Side + "後膝";
			
			string rearWheelAxisBoneName = Side + "後車軸";
			string rearWheelAxisTipBoneName = Side + "後車軸先";

			IPXBone bodyBone = PMX.Bone[GetBoneIndex(bodyBoneName, 1)];
			IPXBone plusBodyBone = PMX.Bone[GetBoneIndex(plusBodyBoneName, 1)];
			
			IPXBone footBone = PMX.Bone[GetBoneIndex(footBoneName, 1)];
			IPXBone kneeBone = PMX.Bone[GetBoneIndex(kneeBoneName, 1)];
			
			IPXBone wheelAxisBone = PMX.Bone[GetBoneIndex(wheelAxisBoneName, 1)];
			IPXBone wheelAxisTipBone = PMX.Bone[GetBoneIndex(wheelAxisTipBoneName, 1)];
			
			IPXBone rearFootBone = PMX.Bone[GetBoneIndex(rearFootBoneName, 1)];
			IPXBone rearKneeBone = PMX.Bone[GetBoneIndex(rearKneeBoneName, 1)];
			
			IPXBone rearWheelAxisBone = PMX.Bone[GetBoneIndex(rearWheelAxisBoneName, 1)];
			IPXBone rearWheelAxisTipBone = PMX.Bone[GetBoneIndex(rearWheelAxisTipBoneName, 1)];
			
			IPXBone plusFootBone = PMX.Bone[GetBoneIndex(footBoneName + "+", 1)];
			IPXBone plusKneeBone = PMX.Bone[GetBoneIndex(kneeBoneName + "+", 1)];
			
			IPXBone plusWheelAxisBone = PMX.Bone[GetBoneIndex(wheelAxisBoneName + "+", 1)];
			IPXBone plusWheelAxisTipBone = PMX.Bone[GetBoneIndex(wheelAxisTipBoneName + "+", 1)];
			
			IPXBone plusRearFootBone = PMX.Bone[GetBoneIndex(rearFootBoneName + "+", 1)];
			IPXBone plusRearKneeBone = PMX.Bone[GetBoneIndex(rearKneeBoneName + "+", 1)];
			
			IPXBone plusRearWheelAxisBone = PMX.Bone[GetBoneIndex(rearWheelAxisBoneName + "+", 1)];
			IPXBone plusRearWheelAxisTipBone = PMX.Bone[GetBoneIndex(rearWheelAxisTipBoneName + "+", 1)];
			
			// Each leg gets three clones of its wheel axis bone, one each to cancel the rotation
			// of "体+", the "+" foot and the "+" knee.
			IPXBone frontCancelWheelAxisBone = (IPXBone)wheelAxisBone.Clone();
			IPXBone frontCancelPlusFootBone = (IPXBone)wheelAxisBone.Clone();
			IPXBone frontCancelPlusKneeBone = (IPXBone)wheelAxisBone.Clone();
			
			IPXBone rearCancelWheelAxisBone = (IPXBone)rearWheelAxisBone.Clone();
			IPXBone rearCancelPlusRearFootBone = (IPXBone)rearWheelAxisBone.Clone();
			IPXBone rearCancelPlusRearKneeBone = (IPXBone)rearWheelAxisBone.Clone();
			
			// A rate of -1 makes each cancel bone take the negative of its source. For example, a
			// 10-degree turn of "体+" becomes -10 on the body cancel bone.
			SetAppendRotation(frontCancelWheelAxisBone, plusBodyBone, -1);
			SetAppendRotation(frontCancelPlusFootBone, plusFootBone, -1);
			SetAppendRotation(frontCancelPlusKneeBone, plusKneeBone, -1);
			
			SetAppendRotation(rearCancelWheelAxisBone, plusBodyBone, -1);
			SetAppendRotation(rearCancelPlusRearFootBone, plusRearFootBone, -1);
			SetAppendRotation(rearCancelPlusRearKneeBone, plusRearKneeBone, -1);
			
			// The names come from the source bones, for example the "+" foot name plus "Cancel",
			// and "体+" plus "FrontCancel" or "RearCancel" for the two legs.
			frontCancelPlusFootBone.Name = plusFootBone.Name + "Cancel";
			frontCancelPlusKneeBone.Name = plusKneeBone.Name + "Cancel";
			
			frontCancelWheelAxisBone.Name = plusBodyBone.Name + "FrontCancel";
			rearCancelPlusRearFootBone.Name = plusRearFootBone.Name + "Cancel";
			rearCancelPlusRearKneeBone.Name = plusRearKneeBone.Name + "Cancel";
			
			rearCancelWheelAxisBone.Name = plusBodyBone.Name + "RearCancel";
			
			// The chain runs knee → foot cancel → knee cancel → body cancel → wheel axis, so the
			// wheel axis inherits all three negated rotations in turn.
			frontCancelPlusFootBone.Parent = kneeBone;
			frontCancelPlusKneeBone.Parent = frontCancelPlusFootBone;
			frontCancelWheelAxisBone.Parent = frontCancelPlusKneeBone;
			wheelAxisBone.Parent = frontCancelWheelAxisBone;
			
			rearCancelPlusRearFootBone.Parent = rearKneeBone;
			rearCancelPlusRearKneeBone.Parent = rearCancelPlusRearFootBone;
			rearCancelWheelAxisBone.Parent = rearCancelPlusRearKneeBone;
			rearWheelAxisBone.Parent = rearCancelWheelAxisBone;
			
			SetNullToBone(frontCancelPlusFootBone);
			SetNullToBone(frontCancelPlusKneeBone);
			SetNullToBone(frontCancelWheelAxisBone);
			
			SetNullToBone(rearCancelPlusRearFootBone);
			SetNullToBone(rearCancelPlusRearKneeBone);
			SetNullToBone(rearCancelWheelAxisBone);
			
			// The cancel bones are placed with the wheel axis as the anchor.
			UpperInsertBone(frontCancelPlusFootBone, wheelAxisBone);
			UpperInsertBone(frontCancelPlusKneeBone, wheelAxisBone);
			UpperInsertBone(frontCancelWheelAxisBone, wheelAxisBone);

			UpperInsertBone(rearCancelPlusRearFootBone, rearWheelAxisBone);
			UpperInsertBone(rearCancelPlusRearKneeBone, rearWheelAxisBone);
			UpperInsertBone(rearCancelWheelAxisBone, rearWheelAxisBone);
		}
		
		/// <summary>
		/// Rebuilds the Side's front and rear leg IK. Each leg gets a "+" chain under "体+" that the
		/// IK solves on, and the original bones follow that chain through append rotation. The
		/// existing foot and toe IK bones are replaced by clones that are re-leveled and re-linked,
		/// and all four IK bones are then listed in a frame named Side + "足IK".
		/// </summary>
		public void FootIKBone(string Side = "左")
		{
			string footIKBoneName = Side + "足IK";
			string bodyBoneName = "体";
			string plusBodyBoneName = "体+";
			
			string footBoneName = Side + "前足";
			string kneeBoneName = Side + "前膝";
			
			string wheelAxisBoneName = Side + "前車軸";
			string wheelAxisTipBoneName = Side + "前車軸先";
			
			string footIKBoneName2 = Side + "前足IK";
			string footIKTipBoneName2 = Side + "前足IK先";
			
			string toeIKBoneName2 = Side + "前爪先IK";
			string toeIKTipBoneName2 = Side + "前爪先IK先";
			
			
			string rearFootBoneName = Side + "後足";
			string rearKneeBoneName = Side + "後膝";
			
			string rearWheelAxisBoneName = Side + "後車軸";
			string rearWheelAxisTipBoneName = Side + "後車軸先";
			
			string rearFootIKBoneName2 = Side + "後足IK";
			string rearFootIKTipBoneName2 = Side + "後足IK先";
			
			string rearToeIKBoneName2 = Side + "後爪先IK";
			string rearToeIKTipBoneName2 = Side + "後爪先IK先";
			
			// The frame name made here is the one the four AddBoneFrameItem calls at the end use.
			AddBoneFrame(footIKBoneName);
			
			IPXBone bodyBone = PMX.Bone[GetBoneIndex(bodyBoneName, 1)];
			IPXBone plusBodyBone = PMX.Bone[GetBoneIndex(plusBodyBoneName, 1)];
			
			IPXBone footBone = PMX.Bone[GetBoneIndex(footBoneName, 1)];
			IPXBone kneeBone = PMX.Bone[GetBoneIndex(kneeBoneName, 1)];
			
			IPXBone wheelAxisBone = PMX.Bone[GetBoneIndex(wheelAxisBoneName, 1)];
			IPXBone wheelAxisTipBone = PMX.Bone[GetBoneIndex(wheelAxisTipBoneName, 1)];
			
			IPXBone footIKBone2 = PMX.Bone[GetBoneIndex(footIKBoneName2, 1)];
			IPXBone footIKTipBone2 = PMX.Bone[GetBoneIndex(footIKTipBoneName2, 1)];
			// The IK bones are cloned so that the copies can be placed by UpperInsertBone while
			// the originals are removed below.
			IPXBone footIKBone = (IPXBone)footIKBone2.Clone();
			IPXBone footIKTipBone = (IPXBone)footIKTipBone2.Clone();
			IPXBone toeIKBone2 = PMX.Bone[GetBoneIndex(toeIKBoneName2, 1)];
			IPXBone toeIKTipBone2 = PMX.Bone[GetBoneIndex(toeIKTipBoneName2, 1)];
			IPXBone toeIKBone = (IPXBone)toeIKBone2.Clone();
			IPXBone toeIKTipBone = (IPXBone)toeIKTipBone2.Clone();
			
			// The "+" chain is foot → knee → wheel axis → wheel axis tip, each cloned and renamed
			// with "+".
			IPXBone plusFootBone = (IPXBone)footBone.Clone();
			IPXBone plusKneeBone = (IPXBone)kneeBone.Clone();
			IPXBone plusWheelAxisBone = (IPXBone)wheelAxisBone.Clone();
			IPXBone plusWheelAxisTipBone = (IPXBone)wheelAxisTipBone.Clone();
			
			plusFootBone.Name += "+";
			plusKneeBone.Name += "+";
			plusWheelAxisBone.Name += "+";
			plusWheelAxisTipBone.Name += "+";
			
			// The chain root hangs under "体+", so the chain follows the body.
			plusFootBone.Parent = plusBodyBone;
			plusKneeBone.Parent = plusFootBone;
			plusWheelAxisBone.Parent = plusKneeBone;
			plusWheelAxisTipBone.Parent = plusWheelAxisBone;
			
			SetNullToBone(plusFootBone);
			SetNullToBone(plusKneeBone);
			SetNullToBone(plusWheelAxisBone);
			SetNullToBone(plusWheelAxisTipBone);
			
			// Each original bone is paired with its "+" clone at rate +1, so the originals follow
			// the chain that the IK drives.
			SetAppendRotation(footBone, plusFootBone, +1);
			SetAppendRotation(kneeBone, plusKneeBone, +1);
			SetAppendRotation(wheelAxisBone, plusWheelAxisBone, +1);
			SetAppendRotation(wheelAxisTipBone, plusWheelAxisTipBone, +1);
			
			// All eight new bones are placed with the foot bone as the anchor.
			UpperInsertBone(footIKBone, footBone);
			UpperInsertBone(footIKTipBone, footBone);
			UpperInsertBone(toeIKBone, footBone);
			UpperInsertBone(toeIKTipBone, footBone);
			
			UpperInsertBone(plusFootBone, footBone);
			UpperInsertBone(plusKneeBone, footBone);
			UpperInsertBone(plusWheelAxisBone, footBone);
			UpperInsertBone(plusWheelAxisTipBone, footBone);
			
			// The originals are removed only after their clones were placed, so each IK bone
			// appears once under the same name.
			PMX.Bone.Remove(footIKBone2);
			PMX.Bone.Remove(footIKTipBone2);
			PMX.Bone.Remove(toeIKBone2);
			PMX.Bone.Remove(toeIKTipBone2);
			
			// The IK clones take the foot's Level so that they sit at the same level as the leg.
			footIKBone.Level = footBone.Level;
			footIKTipBone.Level = footBone.Level;
			toeIKBone.Level = footBone.Level;
			toeIKTipBone.Level = footBone.Level;

			// Both tips and the toe IK hang off the foot IK, so moving the foot IK carries the toe
			// IK with it.
			toeIKBone.Parent = footIKBone;
			footIKTipBone.Parent = footIKBone;
			toeIKTipBone.Parent = toeIKBone;
			
			SetToBone(footIKBone, footIKTipBone);
			SetToBone(toeIKBone, toeIKTipBone);
			
			// The foot IK drives the "+" wheel axis with 2f and 20. The link list that AddIK
			// leaves is then cleared and rebuilt as knee+ followed by foot+.
			AddIK(footIKBone, plusWheelAxisBone, 2f, 20);
			footIKBone.IK.Links.Clear();
			AddIKLink(footIKBone, plusKneeBone);
			AddIKLink(footIKBone, plusFootBone);
			
			// The toe IK drives the "+" wheel axis tip with 4f and 3, and its only link is the "+"
			// wheel axis.
			AddIK(toeIKBone, plusWheelAxisTipBone, 4f, 3);
			toeIKBone.IK.Links.Clear();
			AddIKLink(toeIKBone, plusWheelAxisBone);
			

			// This block repeats the front-leg steps for the rear leg, with the same parameters.
			IPXBone rearFootBone = PMX.Bone[GetBoneIndex(rearFootBoneName, 1)];
			IPXBone rearKneeBone = PMX.Bone[GetBoneIndex(rearKneeBoneName, 1)];
			
			IPXBone rearWheelAxisBone = PMX.Bone[GetBoneIndex(rearWheelAxisBoneName, 1)];
			IPXBone rearWheelAxisTipBone = PMX.Bone[GetBoneIndex(rearWheelAxisTipBoneName, 1)];
			
			IPXBone rearFootIKBone2 = PMX.Bone[GetBoneIndex(rearFootIKBoneName2, 1)];
			IPXBone rearFootIKTipBone2 = PMX.Bone[GetBoneIndex(rearFootIKTipBoneName2, 1)];
			IPXBone rearFootIKBone = (IPXBone)rearFootIKBone2.Clone();
			IPXBone rearFootIKTipBone = (IPXBone)rearFootIKTipBone2.Clone();
			IPXBone rearToeIKBone2 = PMX.Bone[GetBoneIndex(rearToeIKBoneName2, 1)];
			IPXBone rearToeIKTipBone2 = PMX.Bone[GetBoneIndex(rearToeIKTipBoneName2, 1)];
			IPXBone rearToeIKBone = (IPXBone)rearToeIKBone2.Clone();
			IPXBone rearToeIKTipBone = (IPXBone)rearToeIKTipBone2.Clone();
			
			IPXBone plusRearFootBone = (IPXBone)rearFootBone.Clone();
			IPXBone plusRearKneeBone = (IPXBone)rearKneeBone.Clone();
			IPXBone plusRearWheelAxisBone = (IPXBone)rearWheelAxisBone.Clone();
			IPXBone plusRearWheelAxisTipBone = (IPXBone)rearWheelAxisTipBone.Clone();
			
			plusRearFootBone.Name += "+";
			plusRearKneeBone.Name += "+";
			plusRearWheelAxisBone.Name += "+";
			plusRearWheelAxisTipBone.Name += "+";
			
			plusRearFootBone.Parent = plusBodyBone;
			plusRearKneeBone.Parent = plusRearFootBone;
			plusRearWheelAxisBone.Parent = plusRearKneeBone;
			plusRearWheelAxisTipBone.Parent = plusRearWheelAxisBone;
			
			SetNullToBone(plusRearFootBone);
			SetNullToBone(plusRearKneeBone);
			SetNullToBone(plusRearWheelAxisBone);
			SetNullToBone(plusRearWheelAxisTipBone);
			
			SetAppendRotation(rearFootBone, plusRearFootBone, +1);
			SetAppendRotation(rearKneeBone, plusRearKneeBone, +1);
			SetAppendRotation(rearWheelAxisBone, plusRearWheelAxisBone, +1);
			SetAppendRotation(rearWheelAxisTipBone, plusRearWheelAxisTipBone, +1);

			UpperInsertBone(rearFootIKBone, rearFootBone);
			UpperInsertBone(rearFootIKTipBone, rearFootBone);
			UpperInsertBone(rearToeIKBone, rearFootBone);
			UpperInsertBone(rearToeIKTipBone, rearFootBone);
			
			UpperInsertBone(plusRearFootBone, rearFootBone);
			UpperInsertBone(plusRearKneeBone, rearFootBone);
			UpperInsertBone(plusRearWheelAxisBone, rearFootBone);
			UpperInsertBone(plusRearWheelAxisTipBone, rearFootBone);
			
			PMX.Bone.Remove(rearFootIKBone2);
			PMX.Bone.Remove(rearFootIKTipBone2);
			PMX.Bone.Remove(rearToeIKBone2);
			PMX.Bone.Remove(rearToeIKTipBone2);
			
			rearFootIKBone.Level = rearFootBone.Level;
			rearFootIKTipBone.Level = rearFootBone.Level;
			rearToeIKBone.Level = rearFootBone.Level;
			rearToeIKTipBone.Level = rearFootBone.Level;
			
			rearToeIKBone.Parent = rearFootIKBone;
			rearFootIKTipBone.Parent = rearFootIKBone;
			rearToeIKTipBone.Parent = rearToeIKBone;
			
			SetToBone(rearFootIKBone, rearFootIKTipBone);
			SetToBone(rearToeIKBone, rearToeIKTipBone);
			
			AddIK(rearFootIKBone, plusRearWheelAxisBone, 2f, 20);
			rearFootIKBone.IK.Links.Clear();
			AddIKLink(rearFootIKBone, plusRearKneeBone);
			AddIKLink(rearFootIKBone, plusRearFootBone);
			
			AddIK(rearToeIKBone, plusRearWheelAxisTipBone, 4f, 3);
			rearToeIKBone.IK.Links.Clear();
			AddIKLink(rearToeIKBone, plusRearWheelAxisBone);
			
			AddBoneFrameItem(footIKBoneName, footIKBone.Name);
			AddBoneFrameItem(footIKBoneName, toeIKBone.Name);
			AddBoneFrameItem(footIKBoneName, rearFootIKBone.Name);
			AddBoneFrameItem(footIKBoneName, rearToeIKBone.Name);
		}
		
		/// <summary>
		/// Adds a bone morph that rotates the "ハッチ" bone. The GetBoneIndex call before AddBoneMorph
		/// means that if the lookup throws, no morph is added and the message appears.
		/// </summary>
		public void CreateHatchBoneMorph()
		{
			try
			{
			string MorphName = "ハッチ";
			string BoneName = "ハッチ";
			GetBoneIndex(BoneName, 1);

			AddBoneMorph(MorphName, "", 4, 0);
			// The morph rotates by (60, 0, 0) and does not move the bone.
			AddBoneMorphItem(MorphName, BoneName, new Q(60, 0, 0), new V3(0, 0, 0));
			AddMorphFrameItem(MorphName);
			}
			catch
			{
				MessageBox.Show("ハッチモーフは作成されません。");
			}
		}
		
		/// <summary>
		/// The morph and the bone share the name Side + "手首". There is no try/catch here, so a
		/// failure propagates to the caller.
		/// </summary>
		public void CreateWristBoneMorph(string Side = "左")
		{
			string MorphName = Side + "手首";
			string BoneName = Side + "手首";
			
			AddBoneMorph(MorphName, "", 4, 0);
			// The morph moves the wrist by -5 along the third axis and does not rotate it.
			AddBoneMorphItem(MorphName, BoneName, new Q(0, 0, 0), new V3(0, 0, -5));
			AddMorphFrameItem(MorphName);
		}
		
		/// <summary>
		/// Adds a bone morph for six door bones. All six lookups run before AddBoneMorph, so a
		/// throw from any of them leaves no morph behind.
		/// </summary>
		public void CreateBackDoorMorph()
		{
			try
			{
			string MorphName = "後扉";
			string Bone1 = "上扉1";
			string Bone2 = "上扉2";
			string Bone3 = "左後扉1";
			string Bone4 = "左後扉2";
			string Bone5 = "右後扉1";
			string Bone6 = "右後扉2";
			
			GetBoneIndex(Bone1, 1);
			GetBoneIndex(Bone2, 1);
			GetBoneIndex(Bone3, 1);
			GetBoneIndex(Bone4, 1);
			GetBoneIndex(Bone5, 1);
			GetBoneIndex(Bone6, 1);

			AddBoneMorph(MorphName, "", 4, 0);
			// 上扉1 only moves, by 1.5 on the second axis, and 上扉2 only rotates, by -15 on the
			// first.
			AddBoneMorphItem(MorphName, Bone1, new Q(00, 0, 0), new V3(0, 1.5f, 00));
			AddBoneMorphItem(MorphName, Bone2, new Q(-15, 0, 0), new V3(0, 0, 0));
			// Each left and right pair gets equal and opposite values, ±32 for the "1" doors and
			// ±48 for the "2" doors.
			AddBoneMorphItem(MorphName, Bone3, new Q(00, 32, 0), new V3(0, 0, 00));
			AddBoneMorphItem(MorphName, Bone4, new Q(00, 48, 0), new V3(0, 0, 00));
			AddBoneMorphItem(MorphName, Bone5, new Q(00, -32, 0), new V3(0, 0, 00));
			AddBoneMorphItem(MorphName, Bone6, new Q(00, -48, 0), new V3(0, 0, 00));
			AddMorphFrameItem(MorphName);
			}
			catch
			{
				MessageBox.Show("後扉モーフは作成されません。");
			}
		}
		
		/// <summary>
		/// Adds a Side + "手首回転" bone that passes its rotation to the wrist, and lists it in the
		/// frame named Side + "腕IK".
		/// </summary>
		public void CreateWristRotation(string Side = "左")
		{
			string IKBoneName = Side + "腕IK";
			
			string Bone1Name = Side + "手首";
			string Bone2Name = Side + "ひじ";


			IPXBone Bone1 = PMX.Bone[GetBoneIndex(Bone1Name, 1)];
			IPXBone Bone2 = PMX.Bone[GetBoneIndex(Bone2Name, 1)];
			// The clone takes the wrist's position and then the name suffix "回転".
			IPXBone Bone4 = (IPXBone)Bone1.Clone();
			Bone4.Name += "回転";
			SetNullToBone(Bone4);
			// The new bone is restricted to the axis named "GZ".
			SetFixAxis(Bone4, "GZ");
			// The new bone is placed with the elbow as the anchor.
			LowerInsertBone(Bone4, Bone2);
			// The wrist is the receiver and the new bone the source, at rate 10f, ten times the ±1
			// rates used elsewhere in this class.
			SetAppendRotation(Bone1, Bone4, 10f);
			AddBoneFrameItem(IKBoneName, Bone4.Name);
		}
		
		/// <summary>
		/// Runs SetLocalAxis on ten bones. Because "中目" has no Side prefix, calling this for both
		/// sides processes that bone twice.
		/// </summary>
		public void SetLocalAxisAll(string Side = "左")
		{
			string Bone2Name         = Side + "ひじ";
            string Bone3Name         = Side + "腕";

            string Bone5Name         = Side + "親指"; //1~2
            string Bone6Name         = Side + "中指";
			string Bone7Name         = Side + "小指";

			string Bone10Name         = "中目";
            string Bone11Name         = Side + "目";
			
			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone10Name, 1)]);
			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone11Name, 1)]);
			
			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone2Name, 1)]);
			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone3Name, 1)]);

			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone5Name + "1", 1)]);
			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone5Name + "2", 1)]);

			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone6Name + "1", 1)]);
			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone6Name + "2", 1)]);
			
			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone7Name + "1", 1)]);
			SetLocalAxis(PMX.Bone[GetBoneIndex(Bone7Name + "2", 1)]);
            
            // for mmdex
            if(Side == "左")
            {
                // Only the default left prefix reaches this block, which passes nine of the ten
                // bones, all except "中目", to SetLocalAxis4MMDEx.
                SetLocalAxis4MMDEx(PMX.Bone[GetBoneIndex(Bone11Name, 1)]);
                
                SetLocalAxis4MMDEx(PMX.Bone[GetBoneIndex(Bone2Name, 1)]);
                SetLocalAxis4MMDEx(PMX.Bone[GetBoneIndex(Bone3Name, 1)]);

                SetLocalAxis4MMDEx(PMX.Bone[GetBoneIndex(Bone5Name + "1", 1)]);
                SetLocalAxis4MMDEx(PMX.Bone[GetBoneIndex(Bone5Name + "2", 1)]);

                SetLocalAxis4MMDEx(PMX.Bone[GetBoneIndex(Bone6Name + "1", 1)]);
                SetLocalAxis4MMDEx(PMX.Bone[GetBoneIndex(Bone6Name + "2", 1)]);
                
                SetLocalAxis4MMDEx(PMX.Bone[GetBoneIndex(Bone7Name + "1", 1)]);
                SetLocalAxis4MMDEx(PMX.Bone[GetBoneIndex(Bone7Name + "2", 1)]);
            }
		}
	}
}
