/*
 * Edits the PMX model that is open in the editor: it builds joints, bodies and bones from
 * vertices, materials and faces, rigs mouth, eyelid and brow bones from vertex morphs, adds IK
 * rigs for brows, eyelids, tongue and feet, and reorders morphs and display frames. The
 * constructor takes a snapshot of the host state, and every later method changes that one PMX
 * object in memory. Most methods find bones, morphs, bodies, joints and frames by name through
 * linear scans that return the first match. New items are placed next to existing ones by list
 * position, so the order of calls decides where they land. The editor sees none of the changes
 * until Update hands PMX back and refreshes the lists and the 3D view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Form;
using PEPlugin.View;
using PEPlugin.Vmd;
using PEPlugin.SDX;
using SlimDX;

namespace SetJointRotationB
{
	/// <summary>
	/// Holds the connectors and the working PMX for one plugin run; one instance is built from the
	/// run arguments and then shared by the editing methods.
	/// </summary>
	public class Lib
	{
		/// <summary>
		/// Host handed in by the run arguments; builder, bd and connect are all reached from it in
		/// the constructor.
		/// </summary>
		public IPEPluginHost host;
		public IPEBuilder builder;
		public IPEShortBuilder bd;
		public IPEConnector connect;
		/// <summary>
		/// PMD-side extended state, read once at construction; the methods shown here work on PMX
		/// instead.
		/// </summary>
		public IPEXPmd pex;
		/// <summary>
		/// The working model; every edit below changes this object, and Update pushes it back to
		/// the editor.
		/// </summary>
		public IPXPmx PMX;
		public IPEFormConnector Form;
		public IPXPmxViewConnector PMXView;
		public IPEPMDViewConnector PMDView;
		/// <summary>
		/// Empty motion object made through the short builder; ChangeVMDMorphName loads a file into
		/// it.
		/// </summary>
		public IPEVmd VMD;

		/// <summary>
		/// Default-valued instances set in the constructor; calls written as Vector3.GetRotation,
		/// MiddlePoint, GetBoneAngle, BoneAngleToJointAngle, Deg2Rad and UnitZ go through the
		/// Vector3 name.
		/// </summary>
		private Vector4 Vector4;
		private Vector3 Vector3;
		private Vector2 Vector2;

		/// <summary>
		/// Filled once in the constructor from PMX; GetVertexIndex, GetWeightBoneVertexList,
		/// SetRTIK, CheckIK, the Select methods and ClearMorphFrame read these lists, while most
		/// other methods index PMX directly.
		/// </summary>
		private IList<IPXVertex> vertexs;
		private IList<IPXMaterial> materials;
		private IList<IPXBone> bones;
		private IList<IPXMorph> morphs;
		private IList<IPXNode> nodes;
		private IList<IPXBody> bodys;
		private IList<IPXJoint> joints;

		/// <summary>
		/// Labels for a morph's Panel number 0 to 4, the same range the panel-ordering methods pass
		/// to GetPanelMorphList.
		/// </summary>
		public string[] Panel = new string[] { "システム予約", "眉(左下)", "目(左上)", "口(右上)", "その他(右下)" };
		public Lib( PEPlugin.IPERunArgs args )
		{
			this.Vector2 = new Vector2();
			this.Vector3 = new Vector3();
			this.Vector4 = new Vector4();

			// The host comes first because builder, bd, connect and everything read after them are
			// reached through it.
			host = args.Host;
			builder = host.Builder;
			bd = host.Builder.SC;
			connect = host.Connector;
			pex = connect.Pmd.GetCurrentStateEx();

			// GetCurrentState gives the model as it stands now, so a Lib built before other edits
			// in the editor will not see them.
			PMX = connect.Pmx.GetCurrentState();
			VMD = bd.Vmd();

			Form = connect.Form;
			PMDView = connect.View.PMDView;

			//Variable
			vertexs = PMX.Vertex;
			materials = PMX.Material;
			bones = PMX.Bone;
			morphs = PMX.Morph;
			nodes = PMX.Node;
			bodys = PMX.Body;
			joints = PMX.Joint;
		}
		//共通
		//PMX状態Update
		public void Update()
		{
			// Hands the edited PMX back first, then refreshes every form list, reloads the model
			// in the view and redraws; the view steps come after the model update so they show the
			// new state. Most editing methods leave this call to the caller; only the ChangeWeight
			// methods make it themselves.
			connect.Pmx.Update( PMX );
			connect.Form.UpdateList( UpdateObject.All );
			connect.View.PMDView.UpdateModel();
			connect.View.PMDView.UpdateView();
		}
		//Joint作成

		public IPXJoint CreateJoint( IPXBody BodyA, IPXBody BodyB )
		{
			// The joint is returned but not added to PMX.Joint, so the caller must add it. It sits
			// midway between the two body centres and is turned along the line from A to B.
			IPXJoint j = PEStaticBuilder.Pmx.Joint();
			j.Name = "JOINT_" + BodyA.Name + "_" + BodyB.Name;
			j.Position = Vector3.MiddlePoint( BodyA.Position, BodyB.Position );
			j.Rotation = Vector3.GetRotation( BodyA.Position, BodyB.Position );
			j.BodyA = BodyA;
			j.BodyB = BodyB;
			j.Kind = JointKind.G6DOF;
			return j;
		}
		//Joint作成
		//--BodyAからBodyBの相対位置をBodyBの関連ボーンと相対的にしたJointを作成する
		public IPXJoint CreateJointType2( IPXBody BodyA, IPXBody BodyB )
		{
			// The rotation is taken from BodyB's linked bone, so a body with no bone cannot be
			// used and the method stops with an exception.
			if ( BodyB.Bone == null )
			{
				throw new Exception( BodyB.Name + "の関連ボーンが存在しません。" );
			}
			IPXBone B = BodyB.Bone;
			V3 v3 = new V3();
			// Gives the bone's tail point: the ToBone position when the bone points at another
			// bone, otherwise position plus ToOffset; for a bone at (0,10,0) with ToOffset
			// (0,-1,0) this is (0,9,0).
			GetTargetBonePosition( B, out v3 );
			IPXJoint j = PEStaticBuilder.Pmx.Joint();
			j.Name = "JOINT_" + BodyA.Name + "_" + BodyB.Name;
			// Unlike CreateJoint, the joint sits on BodyB itself and faces along BodyB's bone from
			// head to tail, not along the line between the bodies. The result is also not added to
			// PMX.
			j.Position = BodyB.Position;
			j.Rotation = Vector3.GetRotation( B.Position, v3 );
			j.BodyA = BodyA;
			j.BodyB = BodyB;
			j.Kind = JointKind.G6DOF;
			return j;
		}

		//キネマボーンの親遺伝対策

		public void SetBodyRotation( IPXBody Body )
		{
			// Turns the body so it faces along its linked bone from head to tail, using the same
			// tail rule as CreateJointType2; the body's position is left as it is.
			if ( Body.Bone == null )
			{
				throw new Exception( Body.Name + "の関連ボーンが存在しません。" );
			}
			IPXBone B = Body.Bone;
			V3 v3 = new V3();
			GetTargetBonePosition( B, out v3 );
			Body.Rotation = Vector3.GetRotation( B.Position, v3 );
		}
		/// <summary>
		/// Sets the joint's rotation from BodyB's bone direction and leaves its position and bodies
		/// unchanged; both a BodyB and its bone are required.
		/// </summary>
		public void SetJointRotation( IPXJoint Joint )
		{
			if ( Joint.BodyB == null )
			{
				throw new Exception( Joint.Name + "の接続剛体Bが存在しません。" );
			}
			if ( Joint.BodyB.Bone == null )
			{
				throw new Exception( Joint.Name + "の接続剛体Bの関連ボーンが存在しません。" );
			}
			IPXBone B = Joint.BodyB.Bone;
			V3 v3 = new V3();
			GetTargetBonePosition( B, out v3 );
			Joint.Rotation = Vector3.GetRotation( B.Position, v3 );
		}
		/// <summary>
		/// Takes the angle from BodyA's bone through GetBoneAngle, where SetJointRotation and
		/// SetJointRotationB both use BodyB.
		/// </summary>
		public void SetJointRotationA( IPXJoint Joint )
		{
			if ( Joint.BodyA == null )
			{
				throw new Exception( Joint.Name + "の接続剛体Aが存在しません。" );
			}
			if ( Joint.BodyA.Bone == null )
			{
				throw new Exception( Joint.Name + "の接続剛体Aの関連ボーンが存在しません。" );
			}
			IPXBone B = Joint.BodyA.Bone;
			// The angle comes from the bone alone, so the joint's own position and its BodyB play
			// no part in it.
			Joint.Rotation = Vector3.GetBoneAngle( B );
		}
		/// <summary>
		/// Same checks as SetJointRotation, but the angle comes from BoneAngleToJointAngle on
		/// BodyB's bone instead of a head-to-tail direction.
		/// </summary>
		public void SetJointRotationB( IPXJoint Joint )
		{
			if ( Joint.BodyB == null )
			{
				throw new Exception( Joint.Name + "の接続剛体Bが存在しません。" );
			}
			if ( Joint.BodyB.Bone == null )
			{
				throw new Exception( Joint.Name + "の接続剛体Bの関連ボーンが存在しません。" );
			}
			IPXBone B = Joint.BodyB.Bone;
			Joint.Rotation = Vector3.BoneAngleToJointAngle( B );
		}
		/// <summary>
		/// Links neighbouring vertex bodies with one Sp6DOF joint per triangle edge. The bodies
		/// must already exist with English names "VERTEX_&lt;vertex index&gt;", which
		/// CreateBody4Bone gives them. A message box shows the face count before any work is done.
		/// </summary>
		public void CreateJoint4FaceList( List<IPXFace> FaceList )
		{
			MessageBox.Show( "面数：" + FaceList.Count.ToString() );
			int i;
			List<int> list;
			IPXJoint jo1;
			IPXJoint jo2;
			IPXJoint jo3;
			for ( i = 0; i < FaceList.Count; i++ )
			{
				list = new List<int>();
				list.Add( GetVertexIndex( FaceList[i].Vertex1 ) );
				list.Add( GetVertexIndex( FaceList[i].Vertex2 ) );
				list.Add( GetVertexIndex( FaceList[i].Vertex3 ) );
				// Sorting makes each edge's name independent of the face's winding: faces (12,5,9)
				// and (9,5,20) both give JOINT_5_9, so the shared edge is added only once by the
				// name checks below.
				list.Sort();

				jo1 = PEStaticBuilder.Pmx.Joint();
				jo2 = PEStaticBuilder.Pmx.Joint();
				jo3 = PEStaticBuilder.Pmx.Joint();

				// Bodies are found by English name; when one is missing the lookup returns -1, and
				// that index is then used on PMX.Body.
				jo1.BodyA = PMX.Body[GetBodyIndexE( "VERTEX_" + list[0] )];
				jo1.BodyB = PMX.Body[GetBodyIndexE( "VERTEX_" + list[1] )];
				jo2.BodyA = PMX.Body[GetBodyIndexE( "VERTEX_" + list[0] )];
				jo2.BodyB = PMX.Body[GetBodyIndexE( "VERTEX_" + list[2] )];
				jo3.BodyA = PMX.Body[GetBodyIndexE( "VERTEX_" + list[1] )];
				jo3.BodyB = PMX.Body[GetBodyIndexE( "VERTEX_" + list[2] )];

				jo1.Kind = JointKind.Sp6DOF;
				jo2.Kind = JointKind.Sp6DOF;
				jo3.Kind = JointKind.Sp6DOF;

				// The names use the sorted indices, for example JOINT_5_9, JOINT_5_12 and
				// JOINT_9_12 for a face (12,5,9).
				jo1.Name = "JOINT_" + list[0] + "_" + list[1];
				jo2.Name = "JOINT_" + list[0] + "_" + list[2];
				jo3.Name = "JOINT_" + list[1] + "_" + list[2];

				// Each joint sits at the midpoint of its edge; the rotation keeps the builder's
				// default.
				jo1.Position = (PMX.Vertex[list[0]].Position + PMX.Vertex[list[1]].Position) / 2;
				jo2.Position = (PMX.Vertex[list[0]].Position + PMX.Vertex[list[2]].Position) / 2;
				jo3.Position = (PMX.Vertex[list[1]].Position + PMX.Vertex[list[2]].Position) / 2;

				// Only joints whose name is not yet in PMX.Joint are added, so running this twice,
				// or on faces that share edges, adds no duplicates.
				if ( GetJointIndex( jo1.Name, 0 ) == -1 )
				{
					PMX.Joint.Add( jo1 );
				}
				if ( GetJointIndex( jo2.Name, 0 ) == -1 )
				{
					PMX.Joint.Add( jo2 );
				}
				if ( GetJointIndex( jo3.Name, 0 ) == -1 )
				{
					PMX.Joint.Add( jo3 );
				}
			}
		}
		/// <summary>
		/// Returns the index of the first joint whose Name matches exactly. The same search shape
		/// is used by all the Get...Index methods in this class.
		/// </summary>
		public int GetJointIndex( string JointName, int e = 0 )
		{
			for ( int j = 0; j < PMX.Joint.Count; j++ )
			{
				if ( PMX.Joint[j].Name == JointName )
				{
					return j;
				}
			}
			// Only e == 0 gives -1 on a miss; any other value, including the -1 some callers pass,
			// throws instead.
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( JointName + "Jointが存在しません。" );
			}
		}
		/// <summary>
		/// Same search as GetJointIndex, but over the English name NameE.
		/// </summary>
		public int GetJointIndexE( string JointNameE, int e = 0 )
		{
			for ( int j = 0; j < PMX.Joint.Count; j++ )
			{
				if ( PMX.Joint[j].NameE == JointNameE )
				{
					return j;
				}
			}
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( JointNameE + "Jointが存在しません。" );
			}
		}
		/// <summary>
		/// Turns a material into a skinned mesh: one bone per distinct vertex of the material,
		/// every vertex bound fully to its bone, then one physics body per new bone and one joint
		/// per face edge. Vertex bones are matched by English name "VERTEX_&lt;index&gt;", so a
		/// vertex that already has such a bone reuses it.
		/// </summary>
		public void MaterilaVertex2Mesh( IPXMaterial Material, IPXBone ParentBone )
		{
			List<IPXBone> list = new List<IPXBone>();
			List<IPXVertex> vs = GetMaterialVertexList( Material );
			List<IPXFace> fs = Material.Faces.ToList();
			for ( int i = 0; i < vs.Count; i++ )
			{
				string sName = Material.Name;
				IPXVertex v = vs[i];
				IPXBone bone = PEStaticBuilder.Pmx.Bone();
				IPXBoneMorphOffset bmo = PEStaticBuilder.Pmx.BoneMorphOffset();
				int vIndex = GetVertexIndex( v );
				// X > 0 gets the "左_" prefix and everything else, X == 0 included, gets "右_"; the
				// number i after the name keeps names apart within one run.
				if ( v.Position.X > 0 )
				{
					sName = "左_" + sName;
				}
				else
				{
					sName = "右_" + sName;
				}
				sName += "_" + i.ToString();
				string sNameE = "VERTEX_" + vIndex.ToString();
				// The Name check runs before the reuse check, so a second run on the same material
				// stops with an exception at its first vertex.
				if ( GetBoneIndex( sName ) >= 0 )
				{
					throw new Exception( "既に[" + sName + "]ボーンが存在します。" );
				}
				if ( GetBoneIndexE( sNameE ) == -1 )
				{
					bone.NameE = sNameE;
					bone.Name = sName;
					bone.Parent = ParentBone;
					bone.Position = v.Position;
					bone.IsLocalFrame = true;
					SetRT( bone );
					// The tail is the vertex normal divided by 20, e.g. normal (0,0,-1) gives
					// ToOffset (0,0,-0.05). It must be set before SetLocalAxis, which reads
					// ToOffset when the bone has no ToBone; SetLocalAxis4MMDEx then acts because
					// SetLocalAxis turned the local frame on.
					SetToOffset( bone, v.Normal / 20 );
					SetLocalAxis( bone );
					SetLocalAxis4MMDEx( bone );
					list.Add( bone );
				}
				else
				{
					// A vertex whose bone already exists reuses it; that bone is not put in list,
					// so it gets no new body here.
					bone = PMX.Bone[GetBoneIndexE( sNameE )];
				}
				// Each vertex becomes a single-bone binding: all weight on its vertex bone, the
				// other three slots cleared.
				v.Bone1 = bone;
				v.Bone2 = null;
				v.Bone3 = null;
				v.Bone4 = null;
				v.Weight1 = 1;
				v.Weight2 = 0;
				v.Weight3 = 0;
				v.Weight4 = 0;
			}

			// New bones are added only after the loop, so the name lookups above see the model as
			// it was before this call.
			for ( int i = 0; i < list.Count; i++ )
			{
				PMX.Bone.Add( list[i] );
			}
			// Bodies must be added before the joints, because CreateJoint4FaceList finds bodies by
			// the English names that CreateBody4Bone copies from the bones.
			CreateBody4Bone( list );
			CreateJoint4FaceList( fs );
		}
		/// <summary>
		/// Makes one small static sphere body for each bone and adds them to PMX.Body at the end;
		/// bodies whose Name already exists are skipped.
		/// </summary>
		public void CreateBody4Bone( List<IPXBone> BoneList )
		{
			List<IPXBody> bs = new List<IPXBody>();
			for ( int i = 0; i < BoneList.Count; i++ )
			{
				IPXBody b = PEStaticBuilder.Pmx.Body();
				b.Bone = BoneList[i];
				b.Position = BoneList[i].Position;
				b.Name = BoneList[i].Name + "_BODY";
				// The English name is copied from the bone, so vertex bones give bodies named
				// "VERTEX_<index>", the key CreateJoint4FaceList looks up.
				b.NameE = BoneList[i].NameE;
				b.BoxKind = BodyBoxKind.Sphere;
				b.BoxSize = new V3( 0.1f, 0.1f, 0.1f );
				b.Rotation = new V3( 0.0f, 0.0f, 0.0f );
				b.RotationDamping = 0.99999f;
				b.Restitution = 0.0f;
				b.PositionDamping = 0.99999f;
				// Static mode with mass 0.01, damping 0.99999 and no bounce; the 0.1 size and zero
				// rotation are fixed and do not depend on the bone.
				b.Mode = BodyMode.Static;
				b.Mass = 0.01f;
				b.Friction = 1.0f;
				b.Group = 1;
				// Checks only the Name; bodies that would share an English name are still added.
				if ( GetBodyIndex( b.Name, 0 ) == -1 )
				{
					bs.Add( b );
				}
			}
			for ( int i = 0; i < bs.Count; i++ )
			{
				PMX.Body.Add( bs[i] );
			}
		}
		/// <summary>
		/// Gives every bone in the list both rotation and move append from AppendBone at ratio 1.
		/// </summary>
		public void SetAppend4BoneList( List<IPXBone> BoneList, IPXBone AppendBone )
		{
			for ( int i = 0; i < BoneList.Count; i++ )
			{
				SetAppend( BoneList[i], AppendBone, 1 );
			}
		}
		/// <summary>
		/// Same per-vertex bone building as MaterilaVertex2Mesh, but instead of bodies and joints
		/// it makes a bone morph named "&lt;material&gt;_BONE" on panel 0 with one entry per vertex
		/// bone.
		/// </summary>
		public void MaterilaVertex2Bone( IPXMaterial Material, IPXBone ParentBone )
		{
			List<IPXBone> list = new List<IPXBone>();
			List<IPXVertex> vs = GetMaterialVertexList( Material );
			IPXMorph morph = PEStaticBuilder.Pmx.Morph();
			morph.Name = Material.Name + "_BONE";
			morph.Panel = 0;
			morph.Kind = MorphKind.Bone;
			// A morph with that name already present stops the method before anything is changed.
			if ( GetMorphIndex( morph.Name ) >= 0 )
			{
				throw new Exception( "既に[" + morph.Name + "]モーフが存在します。" );
			}
			// The morph is added before the vertex loop, so if a later bone-name check throws, the
			// morph stays in PMX with the entries made so far.
			PMX.Morph.Add( morph );
			for ( int i = 0; i < vs.Count; i++ )
			{
				string sName = Material.Name;
				IPXVertex v = vs[i];
				IPXBone bone = PEStaticBuilder.Pmx.Bone();
				IPXBoneMorphOffset bmo = PEStaticBuilder.Pmx.BoneMorphOffset();
				int vIndex = GetVertexIndex( v );
				if ( v.Position.X > 0 )
				{
					sName = "左_" + sName;
				}
				else
				{
					sName = "右_" + sName;
				}
				sName += "_" + i.ToString();
				string sNameE = "VERTEX_" + vIndex.ToString();
				if ( GetBoneIndex( sName ) >= 0 )
				{
					throw new Exception( "既に[" + sName + "]ボーンが存在します。" );
				}
				if ( GetBoneIndexE( sNameE ) == -1 )
				{
					bone.NameE = sNameE;
					bone.Name = sName;
					bone.Parent = ParentBone;
					bone.Position = v.Position;
					bone.IsLocalFrame = true;
					SetRT( bone );
					SetToOffset( bone, v.Normal / 20 );
					SetLocalAxis( bone );
					SetLocalAxis4MMDEx( bone );
					list.Add( bone );
				}
				else
				{
					bone = PMX.Bone[GetBoneIndexE( sNameE )];
				}
				v.Bone1 = bone;
				v.Bone2 = null;
				v.Bone3 = null;
				v.Bone4 = null;
				v.Weight1 = 1;
				v.Weight2 = 0;
				v.Weight3 = 0;
				v.Weight4 = 0;
				bmo.Bone = bone;
				// Each entry starts with zero translation, so the morph has no visible effect
				// until its values are edited.
				bmo.Translation = new V3( 0, 0, 0 );

				morph.Offsets.Add( bmo );
			}

			for ( int i = 0; i < list.Count; i++ )
			{
				PMX.Bone.Add( list[i] );
			}
		}
		/// <summary>
		/// Renames the mirror partner of each bone in the list that does not start with "右", when
		/// exactly one bone sits at the mirrored position; for "左腕" at (1,2,3), the single bone at
		/// (-1,2,3) becomes "右腕".
		/// </summary>
		public void ChangeMirrorBone( List<IPXBone> BoneList )
		{
			for ( int i = 0; i < BoneList.Count; i++ )
			{
				IPXBone b = BoneList[i];
				// Bones starting with "右" are skipped so each pair is handled from its other side.
				if ( !RightBone( b ) )
				{
					List<IPXBone> mBones = GetMirrorBone( b );
					// No match or more than one match leaves the names unchanged; a bone at X = 0
					// matches itself and keeps its own name.
					if ( mBones.Count == 1 )
					{
						// The target is found again by name, so with duplicate names the first
						// bone of that name is the one renamed.
						PMX.Bone[GetBoneIndex( mBones[0].Name )].Name = GenerateMirrorBoneName( b );
					}
				}
			}
		}
		/// <summary>
		/// Converts a vertex morph into a bone morph: each vertex in the morph gets its own bone,
		/// is bound fully to it, and the new morph moves that bone by the vertex's offset. The new
		/// morph is named "&lt;morph&gt;_BONE" and keeps the source's panel.
		/// </summary>
		public void VertexMorph2BoneMorph( IPXMorph Morph, IPXBone ParentBone )
		{
			List<IPXBone> list = new List<IPXBone>();
			IPXMorph morph = PEStaticBuilder.Pmx.Morph();
			morph.Name = Morph.Name + "_BONE";
			morph.Panel = Morph.Panel;
			morph.Kind = MorphKind.Bone;
			if ( GetMorphIndex( morph.Name ) >= 0 )
			{
				throw new Exception( "既に[" + morph.Name + "]モーフが存在します。" );
			}
			PMX.Morph.Add( morph );
			string bName = Morph.Name;
			for ( int i = 0; i < Morph.Offsets.Count; i++ )
			{
				// Every entry is cast as a vertex offset, so a morph of another kind fails here.
				IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
				IPXBone bone = PEStaticBuilder.Pmx.Bone();
				IPXBoneMorphOffset bmo = PEStaticBuilder.Pmx.BoneMorphOffset();
				int vIndex = GetVertexIndex( vmo.Vertex );
				string sName = bName;
				sName += "_" + i.ToString();
				string sNameE = "VERTEX_" + vIndex.ToString();
				// Bone names are "<morph>_<i>" without a side prefix; an existing name stops the
				// method with an exception, and the "_BONE" morph has already been added.
				if ( GetBoneIndex( sName ) >= 0 )
				{
					throw new Exception( "既に[" + sName + "]ボーンが存在します。" );
				}
				// Bones are shared by English name "VERTEX_<index>", so a vertex already handled
				// by a material conversion reuses that bone.
				if ( GetBoneIndexE( sNameE ) == -1 )
				{
					bone.NameE = sNameE;
					bone.Name = sName;
					bone.Parent = ParentBone;
					bone.Position = vmo.Vertex.Position;
					bone.IsLocalFrame = true;
					SetRT( bone );
					SetToOffset( bone, vmo.Vertex.Normal / 20 );
					SetLocalAxis( bone );
					SetLocalAxis4MMDEx( bone );
					list.Add( bone );
				}
				else
				{
					bone = PMX.Bone[GetBoneIndexE( sNameE )];
				}
				vmo.Vertex.Bone1 = bone;
				vmo.Vertex.Bone2 = null;
				vmo.Vertex.Bone3 = null;
				vmo.Vertex.Bone4 = null;
				vmo.Vertex.Weight1 = 1;
				vmo.Vertex.Weight2 = 0;
				vmo.Vertex.Weight3 = 0;
				vmo.Vertex.Weight4 = 0;
				bmo.Bone = bone;
				// The translation copies the vertex offset, so at weight 1 the bone moves by the
				// same amount the vertex would have moved.
				bmo.Translation = new V3( vmo.Offset.X, vmo.Offset.Y, vmo.Offset.Z );

				morph.Offsets.Add( bmo );
			}

			for ( int i = 0; i < list.Count; i++ )
			{
				PMX.Bone.Add( list[i] );
			}
		}
		/// <summary>
		/// Finds a vertex by reference, not by position; returns -1 for a vertex not in the model
		/// unless e is nonzero.
		/// </summary>
		public int GetVertexIndex( IPXVertex Vertex, int e = 0 )
		{
			for ( int i = 0; i < PMX.Vertex.Count; i++ )
			{
				// The loop bound comes from PMX.Vertex while the comparison reads the cached
				// vertexs list.
				if ( vertexs[i] == Vertex )
				{
					return i;
				}
			}
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( "頂点が存在しません。" );
			}
		}
		/// <summary>
		/// Keeps the input order; a vertex not found in the model adds -1.
		/// </summary>
		public List<int> GetVertexIndexList( List<IPXVertex> VertexList )
		{
			List<int> list = new List<int>();
			for ( int i = 0; i < VertexList.Count; i++ )
			{
				list.Add( GetVertexIndex( VertexList[i] ) );
			}

			return list;
		}


		//右左Mirror関連

		public bool RightBone( IPXBone Bone )
		{
			// True only when "右" is the first character of the name; "右" anywhere else does not
			// count.
			if ( Bone.Name.IndexOf( "右" ) == 0 )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Swaps a leading "右" for "左" or a leading "左" for "右", e.g. "右目" becomes "左目"; a name
		/// with neither prefix comes back unchanged.
		/// </summary>
		public string GenerateMirrorBoneName( IPXBone Bone )
		{
			int f2match = Bone.Name.IndexOf( "右" );
			string rename = Bone.Name;
			if ( f2match == 0 )
			{
				rename = "左" + rename.Substring( 1 );
				return rename;
			}
			f2match = Bone.Name.IndexOf( "左" );
			if ( f2match == 0 )
			{
				rename = "右" + rename.Substring( 1 );
				return rename;
			}


			return rename;

		}
		//ミラー座標のボーンを検索
		public List<IPXBone> GetMirrorBone( IPXBone Bone )
		{
			List<IPXBone> lb = new List<IPXBone>();
			// The mirror point flips X only; the match below uses exact float equality, so a bone
			// off by any rounding is not found.
			V3 v = new V3( -Bone.Position.X, Bone.Position.Y, Bone.Position.Z );
			for ( int i = 0; i < PMX.Bone.Count; i++ )
			{
				V3 pos = PMX.Bone[i].Position;
				// Every bone at that exact point is returned, the given bone included when it sits
				// at X = 0.
				if ( v.X == pos.X && v.Y == pos.Y && v.Z == pos.Z )
				{
					lb.Add( PMX.Bone[i] );
				}
			}
			return lb;
		}
		//ミラー座標の頂点を検索
		public List<int> GetMirrorVertex( IPXVertex Vertex )
		{
			// Same exact-position mirror search as GetMirrorBone, but over vertices and returning
			// their indices.
			List<int> lb = new List<int>();
			V3 v = new V3( -Vertex.Position.X, Vertex.Position.Y, Vertex.Position.Z );
			for ( int i = 0; i < PMX.Vertex.Count; i++ )
			{
				V3 pos = PMX.Vertex[i].Position;
				if ( v.X == pos.X && v.Y == pos.Y && v.Z == pos.Z )
				{
					lb.Add( i );
				}
			}
			return lb;
		}


		/// <summary>
		/// Searches bodies by English name; the miss message says bone though the search is over
		/// bodies.
		/// </summary>
		public int GetBodyIndexE( string BodyNameE, int e = 0 )
		{
			for ( int i = 0; i < PMX.Body.Count; i++ )
			{
				if ( PMX.Body[i].NameE == BodyNameE )
				{
					return i;
				}
			}
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( BodyNameE + "ボーンが存在しません。" );
			}
		}
		/// <summary>
		/// Searches bodies by Name; CreateBody4Bone uses this to skip bodies that already exist.
		/// </summary>
		public int GetBodyIndex( string BodyName, int e = 0 )
		{
			for ( int i = 0; i < PMX.Body.Count; i++ )
			{
				if ( PMX.Body[i].Name == BodyName )
				{
					return i;
				}
			}
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( BodyName + "剛体が存在しません。" );
			}
		}
		/// <summary>
		/// Searches bones by English name; the vertex-bone methods use it to find
		/// "VERTEX_&lt;index&gt;" bones.
		/// </summary>
		public int GetBoneIndexE( string BoneNameE, int e = 0 )
		{
			for ( int i = 0; i < PMX.Bone.Count; i++ )
			{
				if ( PMX.Bone[i].NameE == BoneNameE )
				{
					return i;
				}
			}
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( BoneNameE + "ボーンが存在しません。" );
			}
		}
		/// <summary>
		/// Returns the first offset in the morph for this vertex, or null when the morph does not
		/// move it; a morph of another kind throws.
		/// </summary>
		public IPXVertexMorphOffset GetVertexMorphOffset( IPXMorph Morph, IPXVertex Vertex )
		{
			if ( Morph.Kind == MorphKind.Vertex )
			{
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					if ( Vertex == vmo.Vertex )
					{
						return vmo;
					}
				}
				return null;
			}
			throw new Exception( "頂点モーフではありません。" );
		}
		/// <summary>
		/// Largest offset length in a vertex morph; an empty morph gives 0, which callers then
		/// divide by.
		/// </summary>
		public float GetMaxOffsetLength( IPXMorph Morph )
		{
			float ret = 0;
			if ( Morph.Kind == MorphKind.Vertex )
			{
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					float le = GetOffsetLength( vmo );
					if ( le > ret )
					{
						ret = le;
					}
				}
				return ret;

			}
			throw new Exception( "頂点モーフではありません。" );
		}
		/// <summary>
		/// Euclidean length of the offset; (0.03,0.04,0) gives 0.05.
		/// </summary>
		public float GetOffsetLength( IPXVertexMorphOffset MorphOffset )
		{
			V3 v3 = new V3( MorphOffset.Offset.X, MorphOffset.Offset.Y, MorphOffset.Offset.Z );
			return v3.Length();

		}
		//中間材質のボーン化
		public void Create4VectorLengthMouthBone( int[] MaterialIndecies )
		{
			// Rigs four mouth bones from the "あ" and "い" vertex morphs, using only vertices of the
			// given materials: "上唇" and "下唇" take weight from the up and down moves of "あ", and
			// the corner bones take weight from "い" by offset length. It runs when at least one of
			// "右口角" or "左口角" is missing and throws when both exist.
			string bName1 = "頭";
			string bName2 = "首";
			string mName1 = "あ";
			string mName2 = "い";
			string BoneName1 = "上唇";
			string BoneName2 = "下唇";
			string BoneName3 = "右口角";
			string BoneName4 = "左口角";
			string BoneName5 = "顔";
			string BoneName6 = "右目";
			string BoneName7 = "左目";
			string BoneName8 = "右眉";
			string BoneName9 = "左眉";
			// All four bones are created whenever either corner bone is missing.
			if ( GetBoneIndex( BoneName3 ) == -1 || GetBoneIndex( BoneName4 ) == -1 )
			{
				// Passing -1 makes a missing "あ" or "い" throw, since any nonzero e throws.
				IPXMorph mor1 = PMX.Morph[GetMorphIndex( mName1, -1 )];
				IPXMorph mor2 = PMX.Morph[GetMorphIndex( mName2, -1 )];
				List<IPXVertex> vs = new List<IPXVertex>();
				// Gathers the vertices of every listed material; only vertices in this set are
				// rigged below.
				for ( int i = 0; i < MaterialIndecies.Length; i++ )
				{
					IPXMaterial m = PMX.Material[MaterialIndecies[i]];
					List<IPXVertex> _vs = GetMaterialVertexList( m );
					for ( int j = 0; j < _vs.Count; j++ )
					{
						vs.Add( _vs[j] );
					}
				}
				vs.Distinct();
				// "右目" and "左目" must exist or the method throws at this point.
				IPXBone eb1 = PMX.Bone[GetBoneIndex( BoneName6, 1 )];
				IPXBone eb2 = PMX.Bone[GetBoneIndex( BoneName7, 1 )];
				List<IPXVertex> wbvs1 = GetWeightBoneVertexList( eb1 );
				List<IPXVertex> wbvs2 = GetWeightBoneVertexList( eb2 );
				List<IPXVertex> mvs1 = new List<IPXVertex>();
				List<IPXVertex> mvs2 = new List<IPXVertex>();
				if ( GetBoneIndex( BoneName8 ) > 0 )
				{
					mvs1 = GetWeightBoneVertexList( PMX.Bone[GetBoneIndex( BoneName8 )] );
				}
				if ( GetBoneIndex( BoneName9 ) > 0 )
				{
					mvs2 = GetWeightBoneVertexList( PMX.Bone[GetBoneIndex( BoneName9 )] );
				}

				List<IPXVertex> vs2 = new List<IPXVertex>();
				// Clones with their offsets cleared serve as sorting buckets for the source
				// morphs' offsets; they are never added to PMX.
				IPXMorph mor3 = ( IPXMorph )mor1.Clone();
				IPXMorph mor4 = ( IPXMorph )mor1.Clone();
				mor3.Offsets.Clear();
				mor4.Offsets.Clear();
				IPXMorph mor5 = ( IPXMorph )mor2.Clone();
				IPXMorph mor6 = ( IPXMorph )mor2.Clone();
				mor5.Offsets.Clear();
				mor6.Offsets.Clear();
				// "頭" becomes the parent and first weight bone, "首" the second weight bone; both
				// must exist.
				IPXBone sb = PMX.Bone[GetBoneIndex( bName1, -1 )];
				IPXBone sb2 = PMX.Bone[GetBoneIndex( bName2, -1 )];
				IPXBone nb1 = (IPXBone)builder.CreateBone();
				IPXBone nb2 = (IPXBone)builder.CreateBone();
				IPXBone nb3 = (IPXBone)builder.CreateBone();
				IPXBone nb4 = (IPXBone)builder.CreateBone();
				nb1.Name = BoneName1;
				nb2.Name = BoneName2;
				nb3.Name = BoneName3;
				nb4.Name = BoneName4;
				nb1.Parent = sb;
				nb2.Parent = sb;
				nb3.Parent = sb;
				nb4.Parent = sb;
				SetRT( nb1 );
				SetRT( nb2 );
				SetRT( nb3 );
				SetRT( nb4 );
				// Each insert goes directly after "頭", pushing the previous ones down, so the
				// final order is "頭", "左口角", "右口角", "下唇", "上唇".
				LowerInsertBone( nb1, sb );
				LowerInsertBone( nb2, sb );
				LowerInsertBone( nb3, sb );
				LowerInsertBone( nb4, sb );
				// Starts as the first offset's vertex of "あ" and becomes the material vertex that
				// rises most; the four bones are placed around it.
				IPXVertex v9 = null;
				float f1 = 0;
				if ( mor1.Kind == MorphKind.Vertex )
				{
					for ( int i = 0; i < mor1.Offsets.Count; i++ )
					{
						IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor1.Offsets[i];
						if ( i == 0 )
						{
							v9 = vm.Vertex;
						}
						// Offsets of vertices outside the chosen materials are ignored.
						if ( CheckVertexList( vs, vm.Vertex ) )
						{
							vs2.Add( vm.Vertex );
							// Moves above 0.01 in Y go to the upper-lip bucket and moves below
							// -0.01 to the lower-lip bucket; anything between is dropped.
							if ( vm.Offset.Y > 0 )
							{
								if ( vm.Offset.Y > 0.01 )
								{
									if ( vm.Offset.Y > f1 )
									{
										f1 = vm.Offset.Y;
										v9 = vm.Vertex;
									}
									mor3.Offsets.Add( vm );
								}
							}
							else if ( vm.Offset.Y < -0.01 )
							{
								mor4.Offsets.Add( vm );
							}
						}
					}

				}
				// "い" is split by the vertex's side, X > 0 to the left corner bucket and the rest
				// to the right, keeping only offsets longer than 0.008.
				if ( mor2.Kind == MorphKind.Vertex )
				{
					for ( int i = 0; i < mor2.Offsets.Count; i++ )
					{
						IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor2.Offsets[i];
						if ( CheckVertexList( vs, vm.Vertex ) )
						{
							vs2.Add( vm.Vertex );
							if ( vm.Vertex.Position.X > 0 )
							{
								if ( GetOffsetLength( vm ) > 0.008f )
								{
									mor6.Offsets.Add( vm );
								}
							}
							else
							{
								if ( GetOffsetLength( vm ) > 0.008f )
								{
									mor5.Offsets.Add( vm );
								}
							}
						}
					}
				}


				vs2.Distinct();

				// The lips sit 0.2 above and below the highest-rising vertex at X = 0, and the
				// corners 0.3 to each side at its height; if "あ" has no offsets the vertex is null
				// and this line throws.
				nb1.Position = new V3( 0, v9.Position.Y + 0.2f, v9.Position.Z );
				nb2.Position = new V3( 0, v9.Position.Y - 0.2f, v9.Position.Z );
				nb3.Position = new V3( -0.3f, v9.Position.Y, v9.Position.Z );
				nb4.Position = new V3( 0.3f, v9.Position.Y, v9.Position.Z );

				GetMorphVertexList( mor3 );
				GetMorphVertexList( mor4 );
				// Longest "い" offset on each side, the scale for the corner weights.
				float f5 = GetMaxOffsetLength( mor5 );
				float f6 = GetMaxOffsetLength( mor6 );
				// Largest upward and largest downward Y offset; f4 is negative, so dividing the
				// negative lower offsets by it gives a positive ratio.
				float f3 = GetMaxYMorpfOffset( mor3 );
				float f4 = GetMinYMorpfOffset( mor4 );

				// A vertex keeps "頭" in slot 1 and "首" in slot 2 with weight 0; the lip bone goes
				// in slot 3 and the corner bone in slot 4, each at most 0.5.
				for ( int i = 0; i < vs2.Count; i++ )
				{
					IPXVertexMorphOffset vm3 = GetVertexMorphOffset( mor3, vs2[i] );
					IPXVertexMorphOffset vm4 = GetVertexMorphOffset( mor4, vs2[i] );
					IPXVertexMorphOffset vm5 = GetVertexMorphOffset( mor5, vs2[i] );
					IPXVertexMorphOffset vm6 = GetVertexMorphOffset( mor6, vs2[i] );
					if ( vm3 != null )
					{
						vs2[i].Bone3 = nb1;
						// Half the offset's share of the largest one: Y 0.02 with f3 0.04 gives
						// 0.25. The upper bucket wins when a vertex is in both.
						vs2[i].Weight3 = ( vm3.Offset.Y / f3 ) / 2;
					}
					else if ( vm4 != null )
					{
						vs2[i].Bone3 = nb2;
						vs2[i].Weight3 = ( vm4.Offset.Y / f4 ) / 2;
					}
					else
					{
						vs2[i].Bone3 = null;
						vs2[i].Weight3 = 0;
					}
					if ( vm5 != null )
					{
						vs2[i].Bone4 = nb3;
						// Inverted scale: the longest offset gets 0 and short ones approach 0.5;
						// with f5 0.1 and length 0.02 this gives (0.1-0.02)/0.1/2 = 0.4.
						vs2[i].Weight4 = ( f5 - GetOffsetLength( vm5 ) ) / f5 / 2;
					}
					else if ( vm6 != null )
					{
						vs2[i].Bone4 = nb4;
						vs2[i].Weight4 = ( f6 - GetOffsetLength( vm6 ) ) / f6 / 2;
					}
					else
					{
						vs2[i].Bone4 = null;
						vs2[i].Weight4 = 0;
					}
					vs2[i].Bone1 = sb;
					// Slot 1 takes what is left, e.g. 1 - 0.25 - 0.4 = 0.35; both shares are at
					// most 0.5, so this never goes below 0.
					vs2[i].Weight1 = 1 - vs2[i].Weight3 - vs2[i].Weight4;
					vs2[i].Bone2 = sb2;
					vs2[i].Weight2 = 0;
				}
				// The "顔" frame is made if missing, and the four new bones are added to it.
				AddBoneFrame( BoneName5 );
				AddBoneFrameItem( BoneName5, nb1.Name );
				AddBoneFrameItem( BoneName5, nb2.Name );
				AddBoneFrameItem( BoneName5, nb3.Name );
				AddBoneFrameItem( BoneName5, nb4.Name );

			}
			else
			{
				throw new Exception( "既にボーンが存在します。" );
			}

		}
		public void Create4LengthMouthBone( int[] MaterialIndecies )
		{
			// Same rig as Create4VectorLengthMouthBone, but the corner bones are weighted by the X
			// movement of "い" instead of its offset length.
			string bName1 = "頭";
			string bName2 = "首";
			string mName1 = "あ";
			string mName2 = "い";
			string BoneName1 = "上唇";
			string BoneName2 = "下唇";
			string BoneName3 = "右口角";
			string BoneName4 = "左口角";
			string BoneName5 = "顔";
			string BoneName6 = "右目";
			string BoneName7 = "左目";
			string BoneName8 = "右眉";
			string BoneName9 = "左眉";
			if ( GetBoneIndex( BoneName3 ) == -1 || GetBoneIndex( BoneName4 ) == -1 )
			{
				IPXMorph mor1 = PMX.Morph[GetMorphIndex( mName1, -1 )];
				IPXMorph mor2 = PMX.Morph[GetMorphIndex( mName2, -1 )];
				List<IPXVertex> vs = new List<IPXVertex>();
				for ( int i = 0; i < MaterialIndecies.Length; i++ )
				{
					IPXMaterial m = PMX.Material[MaterialIndecies[i]];
					List<IPXVertex> _vs = GetMaterialVertexList( m );
					for ( int j = 0; j < _vs.Count; j++ )
					{
						vs.Add( _vs[j] );
					}
				}
				vs.Distinct();
				IPXBone eb1 = PMX.Bone[GetBoneIndex( BoneName6, 1 )];
				IPXBone eb2 = PMX.Bone[GetBoneIndex( BoneName7, 1 )];
				List<IPXVertex> wbvs1 = GetWeightBoneVertexList( eb1 );
				List<IPXVertex> wbvs2 = GetWeightBoneVertexList( eb2 );
				List<IPXVertex> mvs1 = new List<IPXVertex>();
				List<IPXVertex> mvs2 = new List<IPXVertex>();
				if ( GetBoneIndex( BoneName8 ) > 0 )
				{
					mvs1 = GetWeightBoneVertexList( PMX.Bone[GetBoneIndex( BoneName8 )] );
				}
				if ( GetBoneIndex( BoneName9 ) > 0 )
				{
					mvs2 = GetWeightBoneVertexList( PMX.Bone[GetBoneIndex( BoneName9 )] );
				}

				List<IPXVertex> vs2 = new List<IPXVertex>();
				IPXMorph mor3 = ( IPXMorph )mor1.Clone();
				IPXMorph mor4 = ( IPXMorph )mor1.Clone();
				mor3.Offsets.Clear();
				mor4.Offsets.Clear();
				IPXMorph mor5 = ( IPXMorph )mor2.Clone();
				IPXMorph mor6 = ( IPXMorph )mor2.Clone();
				mor5.Offsets.Clear();
				mor6.Offsets.Clear();
				IPXBone sb = PMX.Bone[GetBoneIndex( bName1, -1 )];
				IPXBone sb2 = PMX.Bone[GetBoneIndex( bName2, -1 )];
				IPXBone nb1 = (IPXBone)builder.CreateBone();
				IPXBone nb2 = (IPXBone)builder.CreateBone();
				IPXBone nb3 = (IPXBone)builder.CreateBone();
				IPXBone nb4 = (IPXBone)builder.CreateBone();
				nb1.Name = BoneName1;
				nb2.Name = BoneName2;
				nb3.Name = BoneName3;
				nb4.Name = BoneName4;
				nb1.Parent = sb;
				nb2.Parent = sb;
				nb3.Parent = sb;
				nb4.Parent = sb;
				SetRT( nb1 );
				SetRT( nb2 );
				SetRT( nb3 );
				SetRT( nb4 );
				LowerInsertBone( nb1, sb );
				LowerInsertBone( nb2, sb );
				LowerInsertBone( nb3, sb );
				LowerInsertBone( nb4, sb );
				IPXVertex v9 = null;
				float f1 = 0;
				if ( mor1.Kind == MorphKind.Vertex )
				{
					for ( int i = 0; i < mor1.Offsets.Count; i++ )
					{
						IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor1.Offsets[i];
						if ( i == 0 )
						{
							v9 = vm.Vertex;
						}
						if ( CheckVertexList( vs, vm.Vertex ) )
						{
							vs2.Add( vm.Vertex );
							if ( vm.Offset.Y > 0 )
							{
								if ( vm.Offset.Y > 0.01 )
								{
									if ( vm.Offset.Y > f1 )
									{
										f1 = vm.Offset.Y;
										v9 = vm.Vertex;
									}
									mor3.Offsets.Add( vm );
								}
							}
							else if ( vm.Offset.Y < -0.01 )
							{
								mor4.Offsets.Add( vm );
							}
						}
					}

				}
				if ( mor2.Kind == MorphKind.Vertex )
				{
					for ( int i = 0; i < mor2.Offsets.Count; i++ )
					{
						IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor2.Offsets[i];
						if ( CheckVertexList( vs, vm.Vertex ) )
						{
							vs2.Add( vm.Vertex );
							// "い" is split by the sign of its X offset, not the vertex side: above
							// 0.01 to the left corner bucket, below -0.01 to the right, small
							// moves dropped.
							if ( vm.Offset.X > 0 )
							{
								if ( vm.Offset.X > 0.01 )
								{

									mor6.Offsets.Add( vm );
								}
							}
							else
							{
								if ( vm.Offset.X < -0.01 )
								{

									mor5.Offsets.Add( vm );
								}
							}
						}
					}
				}
				vs2.Distinct();

				nb1.Position = new V3( 0, v9.Position.Y + 0.2f, v9.Position.Z );
				nb2.Position = new V3( 0, v9.Position.Y - 0.2f, v9.Position.Z );
				nb3.Position = new V3( -0.3f, v9.Position.Y, v9.Position.Z );
				nb4.Position = new V3( 0.3f, v9.Position.Y, v9.Position.Z );

				GetMorphVertexList( mor3 );
				GetMorphVertexList( mor4 );
				// f5 is the most negative X move and f6 the most positive, so dividing each side's
				// offsets by its own extreme gives a positive ratio.
				float f5 = GetMinXMorpfOffset( mor5 );
				float f6 = GetMaxXMorpfOffset( mor6 );
				float f3 = GetMaxYMorpfOffset( mor3 );
				float f4 = GetMinYMorpfOffset( mor4 );

				for ( int i = 0; i < vs2.Count; i++ )
				{
					IPXVertexMorphOffset vm3 = GetVertexMorphOffset( mor3, vs2[i] );
					IPXVertexMorphOffset vm4 = GetVertexMorphOffset( mor4, vs2[i] );
					IPXVertexMorphOffset vm5 = GetVertexMorphOffset( mor5, vs2[i] );
					IPXVertexMorphOffset vm6 = GetVertexMorphOffset( mor6, vs2[i] );
					if ( vm3 != null )
					{
						vs2[i].Bone3 = nb1;
						vs2[i].Weight3 = ( vm3.Offset.Y / f3 ) / 2;
					}
					else if ( vm4 != null )
					{
						vs2[i].Bone3 = nb2;
						vs2[i].Weight3 = ( vm4.Offset.Y / f4 ) / 2;
					}
					else
					{
						vs2[i].Bone3 = null;
						vs2[i].Weight3 = 0;
					}
					if ( vm5 != null )
					{
						vs2[i].Bone4 = nb3;
						// Half the X ratio: X -0.03 with f5 -0.06 gives 0.25, so the vertex that
						// moves furthest gets 0.5.
						vs2[i].Weight4 = ( vm5.Offset.X / f5 ) / 2;
					}
					else if ( vm6 != null )
					{
						vs2[i].Bone4 = nb4;
						vs2[i].Weight4 = ( vm6.Offset.X / f6 ) / 2;
					}
					else
					{
						vs2[i].Bone4 = null;
						vs2[i].Weight4 = 0;
					}
					vs2[i].Bone1 = sb;
					vs2[i].Weight1 = 1 - vs2[i].Weight3 - vs2[i].Weight4;
					vs2[i].Bone2 = sb2;
					vs2[i].Weight2 = 0;
				}
				AddBoneFrame( BoneName5 );
				AddBoneFrameItem( BoneName5, nb1.Name );
				AddBoneFrameItem( BoneName5, nb2.Name );
				AddBoneFrameItem( BoneName5, nb3.Name );
				AddBoneFrameItem( BoneName5, nb4.Name );

			}
			else
			{
				throw new Exception( "既にボーンが存在します。" );
			}
		}
		/// <summary>
		/// Lists vertices that name this bone in any of their four slots, whatever the weight.
		/// </summary>
		public List<IPXVertex> GetWeightBoneVertexList( IPXBone Bone )
		{
			List<IPXVertex> lv = new List<IPXVertex>();
			for ( int i = 0; i < vertexs.Count; i++ )
			{
				// Each matching slot adds the vertex again, so a vertex with the bone in two slots
				// appears twice.
				if ( vertexs[i].Bone1 == Bone )
				{
					lv.Add( vertexs[i] );
				}
				if ( vertexs[i].Bone2 == Bone )
				{
					lv.Add( vertexs[i] );
				}
				if ( vertexs[i].Bone3 == Bone )
				{
					lv.Add( vertexs[i] );
				}
				if ( vertexs[i].Bone4 == Bone )
				{
					lv.Add( vertexs[i] );
				}
			}
			return lv;
		}
		//PanelType1の中間表情から独立した上下まぶたボーンを作成
		//上方向のまぶたを作成
		public void CreateEyeLidUBone()
		{
			// Splits the "まばたき" morph into per-side upper-lid morphs and builds an upper eyelid
			// bone for each side, skinning the lid vertices between that bone and "頭" by how far
			// each vertex moves. Vertices skinned to an eye or brow bone are left out. "頭", "右目"
			// and "左目" must exist.
			string bName1 = "頭";
			string bName2 = "右目";
			string bName3 = "左目";
			string bName4 = "右眉";
			string bName5 = "左眉";
			string mName1 = "まばたき";
			string BoneName1 = "右まぶた";
			string BoneName2 = "左まぶた";
			string BoneName3 = BoneName1 + "上";
			string BoneName4 = BoneName1 + "下";
			string BoneName5 = BoneName2 + "上";
			string BoneName6 = BoneName2 + "下";
			// Only the right upper-lid bone name is tested; when it exists nothing happens and no
			// exception is raised.
			if ( GetBoneIndex( BoneName3 ) == -1 && GetBoneIndex( BoneName3 ) == -1 )
			{
				int mIndex = GetMorphIndex( mName1 );
				if ( mIndex >= 0 )
				{
					// e = 1 makes a missing "頭" or eye bone throw.
					IPXBone sb = PMX.Bone[GetBoneIndex( bName1, 1 )];
					IPXBone eb1 = PMX.Bone[GetBoneIndex( bName2, 1 )];
					IPXBone eb2 = PMX.Bone[GetBoneIndex( bName3, 1 )];
					List<IPXVertex> wbvs1 = GetWeightBoneVertexList( eb1 );
					List<IPXVertex> wbvs2 = GetWeightBoneVertexList( eb2 );
					List<IPXVertex> mvs1 = new List<IPXVertex>();
					List<IPXVertex> mvs2 = new List<IPXVertex>();
					// Brow bones are optional; "> 0" treats a brow bone at index 0 as missing.
					if ( GetBoneIndex( bName4 ) > 0 )
					{
						mvs1 = GetWeightBoneVertexList( PMX.Bone[GetBoneIndex( bName4 )] );
					}
					if ( GetBoneIndex( bName5 ) > 0 )
					{
						mvs2 = GetWeightBoneVertexList( PMX.Bone[GetBoneIndex( bName5 )] );
					}

					IPXMorph mor1 = PMX.Morph[mIndex];
					// Four clones named after the lid bones act as sorting buckets; only the two
					// upper ones are later added to PMX.
					IPXMorph mor2 = ( IPXMorph )mor1.Clone();
					IPXMorph mor3 = ( IPXMorph )mor1.Clone();
					IPXMorph mor4 = ( IPXMorph )mor1.Clone();
					IPXMorph mor5 = ( IPXMorph )mor1.Clone();

					IPXBone nb1 = (IPXBone)builder.CreateBone();
					IPXBone nb2 = (IPXBone)builder.CreateBone();
					IPXBone nb3 = (IPXBone)builder.CreateBone();
					IPXBone nb4 = (IPXBone)builder.CreateBone();
					mor2.Name = BoneName3;
					mor2.Offsets.Clear();
					mor3.Name = BoneName4;
					mor3.Offsets.Clear();
					mor4.Name = BoneName5;
					mor4.Offsets.Clear();
					mor5.Name = BoneName6;
					mor5.Offsets.Clear();
					if ( mor1.Kind == MorphKind.Vertex )
					{
						for ( int i = 0; i < mor1.Offsets.Count; i++ )
						{
							IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor1.Offsets[i];
							// X > 0 is the "左" side and is checked against the left eye and brow
							// vertices; X <= 0 is the "右" side.
							if ( vm.Vertex.Position.X > 0 )
							{
								// Vertices skinned to the eye or brow bone of that side are
								// excluded, so the eyeball and brow do not follow the lid.
								if ( !CheckVertexList( wbvs2, vm.Vertex ) && !CheckVertexList( mvs2, vm.Vertex ) )
								{
									// Downward moves below -0.01 go to the upper-lid bucket and
									// upward moves above 0.01 to the lower-lid one; small moves
									// are dropped.
									if ( vm.Offset.Y > 0 )
									{
										if ( vm.Offset.Y > 0.01 )
										{
											mor5.Offsets.Add( vm );
										}
									}
									else if ( vm.Offset.Y < -0.01 )
									{
										mor4.Offsets.Add( vm );
									}
								}
							}
							else
							{
								if ( !CheckVertexList( wbvs1, vm.Vertex ) && !CheckVertexList( mvs1, vm.Vertex ) )
								{
									if ( vm.Offset.Y > 0 )
									{
										if ( vm.Offset.Y > 0.01 )
										{
											mor3.Offsets.Add( vm );
										}
									}
									else if ( vm.Offset.Y < -0.01 )
									{
										mor2.Offsets.Add( vm );
									}
								}
							}
						}
						// The right upper-lid morph is inserted directly after "まばたき" only if it
						// has vertices; otherwise the method throws before any bone is made.
						if ( GetMorphVertexList( mor2 ).Count > 0 )
						{
							LowerInsertMorph( mor2, mor1 );
						}
						else
						{
							throw new Exception( "右まぶた上が作成できませんでした。" );
						}
						// Inserted at the same spot, the left morph ends up between "まばたき" and the
						// right one; if this throws, the right morph is already in PMX.
						if ( GetMorphVertexList( mor4 ).Count > 0 )
						{
							LowerInsertMorph( mor4, mor1 );
						}
						else
						{
							throw new Exception( "左まぶた上が作成できませんでした。" );
						}

						// The most negative Y move; dividing downward moves by it gives ratios
						// from 0 to 1.
						float f3 = GetMinYMorpfOffset( mor2 );

						for ( int i = 0; i < mor2.Offsets.Count; i++ )
						{
							IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor2.Offsets[i];
							if ( vm.Offset.Y != 0 )
							{
								vm.Vertex.Bone1 = nb1;
								// The lid bone gets the vertex's share of the largest drop and "頭"
								// the rest: Y -0.02 with f3 -0.08 gives 0.25 and 0.75. Slots 3 and
								// 4 are left as they were.
								vm.Vertex.Weight1 = vm.Offset.Y / f3;
								vm.Vertex.Bone2 = sb;
								vm.Vertex.Weight2 = 1 - ( vm.Offset.Y / f3 );
							}
						}
						// Weights can be set before the bone is named and inserted because
						// vertices hold the bone object itself.
						nb1.Name = BoneName3;
						nb1.Parent = sb;
						SetSeen( nb1 );
						SetRT( nb1 );
						SetNullToBone( nb1 );
						// The bone sits at the highest vertex of the lid morph.
						nb1.Position = GetMaxYVertex( GetMorphVertexList( mor2 ) ).Position;
						// Both lid bones are inserted right after "頭", so the left one ends up
						// before the right.
						LowerInsertBone( nb1, sb );

						float f5 = GetMinYMorpfOffset( mor4 );

						for ( int i = 0; i < mor4.Offsets.Count; i++ )
						{
							IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor4.Offsets[i];
							if ( vm.Offset.Y != 0 )
							{
								vm.Vertex.Bone1 = nb3;
								vm.Vertex.Weight1 = vm.Offset.Y / f5;
								vm.Vertex.Bone2 = sb;
								vm.Vertex.Weight2 = 1 - ( vm.Offset.Y / f5 );
							}
						}
						nb3.Name = BoneName5;
						nb3.Parent = sb;
						SetSeen( nb3 );
						SetRT( nb3 );
						SetNullToBone( nb3 );
						nb3.Position = GetMaxYVertex( GetMorphVertexList( mor4 ) ).Position;
						LowerInsertBone( nb3, sb );
					}
					else
					{
						throw new Exception( "この処理は頂点モーフ用です。" );
					}
				}
				else
				{
					throw new Exception( mName1 + "モーフが存在しません。" );
				}
			}
		}
		//下方向のまぶたを作成
		public void CreateEyeLidDBone()
		{
			// Builds lower eyelid bones the same way as CreateEyeLidUBone, using the upward moves
			// of "笑い", or of "まばたき" when "笑い" is missing, and placing each bone under its side's
			// upper-lid bone in the list.
			string bName1 = "頭";
			string bName2 = "右目";
			string bName3 = "左目";
			string bName4 = "右眉";
			string bName5 = "左眉";
			string mName1 = "笑い";
			string BoneName1 = "右まぶた";
			string BoneName2 = "左まぶた";
			string BoneName3 = BoneName1 + "上";
			string BoneName4 = BoneName1 + "下";
			string BoneName5 = BoneName2 + "上";
			string BoneName6 = BoneName2 + "下";
			// Only the right lower-lid bone name is tested; when it exists nothing happens.
			if ( GetBoneIndex( BoneName4 ) == -1 && GetBoneIndex( BoneName4 ) == -1 )
			{
				// Falls back to "まばたき" when "笑い" is missing; if neither exists the method throws.
				if ( GetMorphIndex( mName1 ) == -1 )
				{
					mName1 = "まばたき";
				}
				int mIndex = GetMorphIndex( mName1 );
				if ( mIndex >= 0 )
				{
					IPXBone sb = PMX.Bone[GetBoneIndex( bName1, 1 )];
					IPXBone eb1 = PMX.Bone[GetBoneIndex( bName2, 1 )];
					IPXBone eb2 = PMX.Bone[GetBoneIndex( bName3, 1 )];
					List<IPXVertex> wbvs1 = GetWeightBoneVertexList( eb1 );
					List<IPXVertex> wbvs2 = GetWeightBoneVertexList( eb2 );
					List<IPXVertex> mvs1 = new List<IPXVertex>();
					List<IPXVertex> mvs2 = new List<IPXVertex>();
					if ( GetBoneIndex( bName4 ) > 0 )
					{
						mvs1 = GetWeightBoneVertexList( PMX.Bone[GetBoneIndex( bName4 )] );
					}
					if ( GetBoneIndex( bName5 ) > 0 )
					{
						mvs2 = GetWeightBoneVertexList( PMX.Bone[GetBoneIndex( bName5 )] );
					}

					IPXMorph mor1 = PMX.Morph[mIndex];
					IPXMorph mor2 = ( IPXMorph )mor1.Clone();
					IPXMorph mor3 = ( IPXMorph )mor1.Clone();
					IPXMorph mor4 = ( IPXMorph )mor1.Clone();
					IPXMorph mor5 = ( IPXMorph )mor1.Clone();

					IPXBone nb1 = (IPXBone)builder.CreateBone();
					IPXBone nb2 = (IPXBone)builder.CreateBone();
					IPXBone nb3 = (IPXBone)builder.CreateBone();
					IPXBone nb4 = (IPXBone)builder.CreateBone();
					mor2.Name = BoneName3;
					mor2.Offsets.Clear();
					mor3.Name = BoneName4;
					mor3.Offsets.Clear();
					mor4.Name = BoneName5;
					mor4.Offsets.Clear();
					mor5.Name = BoneName6;
					mor5.Offsets.Clear();
					if ( mor1.Kind == MorphKind.Vertex )
					{
						for ( int i = 0; i < mor1.Offsets.Count; i++ )
						{
							IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor1.Offsets[i];
							if ( vm.Vertex.Position.X > 0 )
							{
								if ( !CheckVertexList( wbvs2, vm.Vertex ) && !CheckVertexList( mvs2, vm.Vertex ) )
								{
									if ( vm.Offset.Y > 0 )
									{
										if ( vm.Offset.Y > 0.01 )
										{
											mor5.Offsets.Add( vm );
										}
									}
									else if ( vm.Offset.Y < -0.01 )
									{
										mor4.Offsets.Add( vm );
									}
								}
							}
							else
							{
								if ( !CheckVertexList( wbvs1, vm.Vertex ) && !CheckVertexList( mvs1, vm.Vertex ) )
								{
									if ( vm.Offset.Y > 0 )
									{
										if ( vm.Offset.Y > 0.01 )
										{
											mor3.Offsets.Add( vm );
										}
									}
									else if ( vm.Offset.Y < -0.01 )
									{
										mor2.Offsets.Add( vm );
									}
								}
							}
						}
						// The two lower-lid morphs are inserted after the source without an empty
						// check, right then left, so the left one ends up first.
						LowerInsertMorph( mor3, mor1 );
						LowerInsertMorph( mor5, mor1 );

						// The largest upward Y move; upward moves divided by it give ratios from 0
						// to 1.
						float f3 = GetMaxYMorpfOffset( mor3 );

						for ( int i = 0; i < mor3.Offsets.Count; i++ )
						{
							IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor3.Offsets[i];
							if ( vm.Offset.Y != 0 )
							{
								vm.Vertex.Bone1 = nb1;
								// Same split as the upper lids: Y 0.01 with f3 0.04 gives 0.25 to
								// the lid bone and 0.75 to "頭".
								vm.Vertex.Weight1 = vm.Offset.Y / f3;
								vm.Vertex.Bone2 = sb;
								vm.Vertex.Weight2 = ( 1 - ( vm.Offset.Y / f3 ) );
							}
						}
						// The bone is made only when the morph has vertices; with none, the loop
						// above did nothing.
						if ( GetMorphVertexList( mor3 ).Count > 0 )
						{
							nb1.Name = BoneName4;
							nb1.Parent = sb;
							SetSeen( nb1 );
							SetRT( nb1 );
							SetNullToBone( nb1 );
							// The lower lid bone sits at the lowest vertex of its morph.
							nb1.Position = GetMinYVertex( GetMorphVertexList( mor3 ) ).Position;
							// Placed right after the right upper-lid bone, which must exist (e =
							// 1), so CreateEyeLidUBone has to run first.
							LowerInsertBone( nb1, PMX.Bone[GetBoneIndex( BoneName3, 1 )] );
						}
						float f5 = GetMaxYMorpfOffset( mor5 );
						for ( int i = 0; i < mor5.Offsets.Count; i++ )
						{
							IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor5.Offsets[i];
							if ( vm.Offset.Y != 0 )
							{
								vm.Vertex.Bone1 = nb3;
								vm.Vertex.Weight1 = vm.Offset.Y / f5;
								vm.Vertex.Bone2 = sb;
								vm.Vertex.Weight2 = ( 1 - ( vm.Offset.Y / f5 ) );
							}
						}
						if ( GetMorphVertexList( mor5 ).Count > 0 )
						{
							nb3.Name = BoneName6;
							nb3.Parent = sb;
							SetSeen( nb3 );
							SetRT( nb3 );
							SetNullToBone( nb3 );
							nb3.Position = GetMinYVertex( GetMorphVertexList( mor5 ) ).Position;
							LowerInsertBone( nb3, PMX.Bone[GetBoneIndex( BoneName5, 1 )] );
						}
					}
					else
					{
						throw new Exception( "この処理は頂点モーフ用です。" );
					}
				}
				else
				{
					throw new Exception( mName1 + "モーフが存在しません。" );
				}
			}
		}
		/// <summary>
		/// Splits the "上" morph by side and makes a brow bone for each side, binding every moved
		/// vertex fully to its side's bone in slot 1. The clone morphs are only buckets and are not
		/// added to PMX.
		/// </summary>
		public void CreateEyeBrowBone()
		{
			string bName1 = "頭";
			string mName1 = "上";
			string BoneName1 = "右眉";
			string BoneName2 = "左眉";
			// Throws when "上" is missing; "頭" must exist too.
			int mIndex = GetMorphIndex( mName1 );
			if ( mIndex >= 0 )
			{
				IPXBone sb = PMX.Bone[GetBoneIndex( bName1, 1 )];

				IPXMorph mor1 = PMX.Morph[mIndex];
				IPXMorph mor2 = ( IPXMorph )mor1.Clone();
				IPXMorph mor3 = ( IPXMorph )mor1.Clone();
				IPXBone nb1 = (IPXBone)builder.CreateBone();
				IPXBone nb2 = (IPXBone)builder.CreateBone();
				mor2.Name = BoneName1;
				mor2.Offsets.Clear();
				mor3.Name = BoneName2;
				mor3.Offsets.Clear();
				if ( mor1.Kind == MorphKind.Vertex )
				{

					for ( int i = 0; i < mor1.Offsets.Count; i++ )
					{
						IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor1.Offsets[i];
						// X > 0 goes to "左眉" and everything else, X == 0 included, to "右眉".
						if ( vm.Vertex.Position.X > 0 )
						{
							mor3.Offsets.Add( vm );
						}
						else
						{
							mor2.Offsets.Add( vm );
						}
					}

					List<IPXVertex> vs1 = GetMorphVertexList( mor2 );
					for ( int i = 0; i < vs1.Count; i++ )
					{
						// Only slot 1 is set to this bone at weight 1; slots 2 to 4 and their
						// weights stay as they were.
						vs1[i].Bone1 = nb1;
						vs1[i].Weight1 = 1;
					}
					List<IPXVertex> vs2 = GetMorphVertexList( mor3 );
					for ( int i = 0; i < vs2.Count; i++ )
					{
						vs2[i].Bone1 = nb2;
						vs2[i].Weight1 = 1;
					}
					nb1.Name = BoneName1;
					nb1.Parent = sb;
					SetSeen( nb1 );
					SetRT( nb1 );
					SetNullToBone( nb1 );
					// The right brow bone sits at the right-side vertex with the largest X, i.e.
					// the one nearest the centre; an empty side throws in GetMaxXVertex.
					nb1.Position = GetMaxXVertex( vs1 ).Position;

					nb2.Name = BoneName2;
					nb2.Parent = sb;
					SetSeen( nb2 );
					SetRT( nb2 );
					SetNullToBone( nb2 );
					// Mirror of the right bone: the left vertex with the smallest X, again the one
					// nearest the centre.
					nb2.Position = GetMinXVertex( vs2 ).Position;


					// Both go right after "頭", so the left bone ends up before the right.
					LowerInsertBone( nb1, sb );
					LowerInsertBone( nb2, sb );
				}
				else
				{
					throw new Exception( "この処理は頂点モーフ用です。" );
				}
			}
			else
			{
				throw new Exception( mName1 + "モーフが存在しません。" );
			}
		}
		/// <summary>
		/// Largest Z offset of a vertex morph, starting from 0, so a morph whose Z moves are all
		/// negative gives 0; non-vertex morphs throw. The other Max and Min methods here follow the
		/// same rule on their axis.
		/// </summary>
		public float GetMaxZMorpfOffset( IPXMorph Morph )
		{
			if ( Morph.Kind == MorphKind.Vertex )
			{
				float f = 0;
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					if ( vmo.Offset.Z > f )
					{
						f = vmo.Offset.Z;
					}
				}
				return f;
			}
			throw new Exception( "この処理は頂点モーフ用です。" );
		}
		public float GetMinZMorpfOffset( IPXMorph Morph )
		{
			if ( Morph.Kind == MorphKind.Vertex )
			{
				float f = 0;
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					if ( vmo.Offset.Z < f )
					{
						f = vmo.Offset.Z;
					}
				}
				return f;
			}
			throw new Exception( "この処理は頂点モーフ用です。" );
		}
		/// <summary>
		/// With Y offsets -0.03, 0.02 and 0.05 this returns 0.05; with only negative offsets it
		/// returns 0.
		/// </summary>
		public float GetMaxYMorpfOffset( IPXMorph Morph )
		{
			if ( Morph.Kind == MorphKind.Vertex )
			{
				float f = 0;
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					if ( vmo.Offset.Y > f )
					{
						f = vmo.Offset.Y;
					}
				}
				return f;
			}
			throw new Exception( "この処理は頂点モーフ用です。" );
		}
		/// <summary>
		/// Starts at 0, so only negative Y moves can lower it; offsets -0.03, 0.02 and 0.05 give
		/// -0.03.
		/// </summary>
		public float GetMinYMorpfOffset( IPXMorph Morph )
		{
			if ( Morph.Kind == MorphKind.Vertex )
			{
				float f = 0;
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					if ( vmo.Offset.Y < f )
					{
						f = vmo.Offset.Y;
					}
				}
				return f;
			}
			throw new Exception( "この処理は頂点モーフ用です。" );
		}
		public float GetMaxXMorpfOffset( IPXMorph Morph )
		{
			if ( Morph.Kind == MorphKind.Vertex )
			{
				float f = 0;
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					if ( vmo.Offset.X > f )
					{
						f = vmo.Offset.X;
					}
				}
				return f;
			}
			throw new Exception( "この処理は頂点モーフ用です。" );
		}
		public float GetMinXMorpfOffset( IPXMorph Morph )
		{
			if ( Morph.Kind == MorphKind.Vertex )
			{
				float f = 0;
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					if ( vmo.Offset.X < f )
					{
						f = vmo.Offset.X;
					}
				}
				return f;
			}
			throw new Exception( "この処理は頂点モーフ用です。" );
		}
		/// <summary>
		/// Returns the vertex with the largest Z; ties keep the earliest, and an empty list throws
		/// at index 0.
		/// </summary>
		public IPXVertex GetMaxZVertex( List<IPXVertex> VertexList )
		{
			int ret = 0;
			// Seeding with the first vertex lets the result be any value, unlike the offset
			// helpers that start from 0.
			float max = VertexList[0].Position.Z;
			for ( int i = 0; i < VertexList.Count; i++ )
			{
				if ( VertexList[i].Position.Z > max )
				{
					ret = i;
					max = VertexList[i].Position.Z;
				}
			}
			return VertexList[ret];
		}
		public IPXVertex GetMinZVertex( List<IPXVertex> VertexList )
		{
			int ret = 0;
			float min = VertexList[0].Position.Z;
			for ( int i = 0; i < VertexList.Count; i++ )
			{
				if ( VertexList[i].Position.Z < min )
				{
					ret = i;
					min = VertexList[i].Position.Z;
				}
			}
			return VertexList[ret];
		}
		/// <summary>
		/// Used for lid bone placement: the highest vertex of a morph.
		/// </summary>
		public IPXVertex GetMaxYVertex( List<IPXVertex> VertexList )
		{
			int ret = 0;
			float max = VertexList[0].Position.Y;
			for ( int i = 0; i < VertexList.Count; i++ )
			{
				if ( VertexList[i].Position.Y > max )
				{
					ret = i;
					max = VertexList[i].Position.Y;
				}
			}
			return VertexList[ret];
		}
		public IPXVertex GetMinYVertex( List<IPXVertex> VertexList )
		{
			int ret = 0;
			float min = VertexList[0].Position.Y;
			for ( int i = 0; i < VertexList.Count; i++ )
			{
				if ( VertexList[i].Position.Y < min )
				{
					ret = i;
					min = VertexList[i].Position.Y;
				}
			}
			return VertexList[ret];
		}
		public IPXVertex GetMaxXVertex( List<IPXVertex> VertexList )
		{
			int ret = 0;
			float max = VertexList[0].Position.X;
			for ( int i = 0; i < VertexList.Count; i++ )
			{
				if ( VertexList[i].Position.X > max )
				{
					ret = i;
					max = VertexList[i].Position.X;
				}
			}
			return VertexList[ret];
		}
		public IPXVertex GetMinXVertex( List<IPXVertex> VertexList )
		{
			int ret = 0;
			float min = VertexList[0].Position.X;
			for ( int i = 0; i < VertexList.Count; i++ )
			{
				if ( VertexList[i].Position.X < min )
				{
					ret = i;
					min = VertexList[i].Position.X;
				}
			}
			return VertexList[ret];
		}
		public void CreateEyeBrowIK()
		{
			// Adds a brow IK rig: a "眉IK" bone under "視線IK" drives an invisible lever "両眉+"
			// through its tip "両眉先+", and two hidden parents "右眉+" and "左眉+" copy 0.3 of the
			// lever's rotation and carry the existing brow bones. "頭", "視線IK", both eye bones and
			// both brow bones must exist.
			string bName1 = "頭";
			string bName2 = "視線IK";
			string bName3 = "眉IK";
			string BoneName1 = "右眉";
			string BoneName2 = "左眉";
			string BoneName3 = "右目";
			string BoneName4 = "左目";
			string mName1 = BoneName1 + "+";
			string mName2 = BoneName2 + "+";
			string mName3 = "両眉+";
			string mName4 = "両眉先+";
			string bName4 = "顔";
			IPXBone ib1 = PMX.Bone[GetBoneIndex( bName1, 1 )];
			IPXBone eb1 = PMX.Bone[GetBoneIndex( bName2, 1 )];
			// The new bones are clones of existing ones, so they start with the source's settings,
			// IK data included, and are then overridden.
			IPXBone eb2 = ( IPXBone )eb1.Clone();
			IPXBone mb1 = PMX.Bone[GetBoneIndex( BoneName3, 1 )];
			IPXBone mb2 = PMX.Bone[GetBoneIndex( BoneName4, 1 )];
			IPXBone eb3 = PMX.Bone[GetBoneIndex( BoneName1, 1 )];
			IPXBone eb4 = PMX.Bone[GetBoneIndex( BoneName2, 1 )];
			IPXBone eb5 = ( IPXBone )mb1.Clone();
			IPXBone eb6 = ( IPXBone )mb2.Clone();
			IPXBone eb7 = ( IPXBone )mb1.Clone();
			IPXBone eb8 = ( IPXBone )mb1.Clone();
			eb2.Name = bName3;
			eb5.Name = mName1;
			eb6.Name = mName2;
			eb7.Name = mName3;
			eb8.Name = mName4;

			// "両眉+" hangs from "頭" with "両眉先+" below it, and the IK bone hangs from "視線IK".
			eb2.Parent = eb1;
			eb7.Parent = ib1;
			eb8.Parent = eb7;
			eb5.Parent = ib1;
			eb6.Parent = ib1;
			// The brow bones are reparented under the new helpers, which is how the helper
			// rotation reaches them.
			eb3.Parent = eb5;
			eb4.Parent = eb6;
			// All helpers take the right brow's level.
			int i7 = eb3.Level;
			eb7.Level = i7;
			eb8.Level = i7;
			eb5.Level = i7;
			eb6.Level = i7;

			// The lever points at its tip bone; the brow helpers point 1 unit in -Z.
			SetNullToBone( eb2 );
			SetToBone( eb7, eb8 );
			SetNullToBone( eb8 );
			SetToOffset( eb5, new V3( 0, 0, -1 ) );
			SetToOffset( eb6, new V3( 0, 0, -1 ) );
			// The lever sits at X = 0, 1 unit in +Z from the right brow, and its tip at the brow's
			// height and depth; the brow helpers sit 1 unit in +Z from their brows.
			eb7.Position = new V3( 0, eb3.Position.Y, eb3.Position.Z + 1 );
			eb8.Position = new V3( 0, eb3.Position.Y, eb3.Position.Z );
			eb5.Position = new V3( eb3.Position.X, eb3.Position.Y, eb3.Position.Z + 1 );
			eb6.Position = new V3( eb4.Position.X, eb4.Position.Y, eb4.Position.Z + 1 );

			SetNullAppend( eb2 );
			SetNullAppend( eb7 );
			SetNullAppend( eb8 );
			// Each brow helper copies 0.3 of the lever's rotation and none of its translation.
			SetAppendRotation( eb5, eb7, 0.3f );
			SetAppendRotation( eb6, eb7, 0.3f );
			// Links copied from "視線IK" are cleared so the new IK has only the lever link added
			// below.
			eb2.IK.Links.Clear();
			// Angle 1 and 20 loops, with "両眉先+" as the target the IK bone pulls.
			AddIK( eb2, eb8, 1, 20 );
			// The lever may only turn between -10 and 10 degrees about X; AddIKLinkLimit turns the
			// degrees into radians.
			AddIKLinkLimit( eb2, eb7, new V3( 10, 0, 0 ), new V3( -10, 0, 0 ) );
			// Helpers are hidden and locked; only the IK bone is shown and can be grabbed.
			SetUnseen( eb7 );
			SetUnseen( eb8 );
			SetUnseen( eb5 );
			SetUnseen( eb6 );

			SetSeen( eb2 );
			// The IK bone is placed directly after "視線IK".
			LowerInsertBone( eb2, eb1 );
			IPXBone iD1;
			// Picks whichever brow bone comes first in the list, so the helpers land before both
			// brows.
			if ( GetBoneIndex( BoneName1, 1 ) > GetBoneIndex( BoneName2, 1 ) )
			{
				iD1 = eb4;
			}
			else
			{
				iD1 = eb3;
			}
			// Each is inserted just before that brow, giving the order "両眉+", "両眉先+", "右眉+",
			// "左眉+", brow.
			UpperInsertBone( eb7, iD1 );
			UpperInsertBone( eb8, iD1 );
			UpperInsertBone( eb5, iD1 );
			UpperInsertBone( eb6, iD1 );

			// Adds "眉IK" to the "顔" frame; a missing frame only shows a message.
			AddBoneFrameItem( bName4, bName3 );

		}
		public void CreateEyeLidIK()
		{
			// Same lever rig as CreateEyeBrowIK, built for the upper eyelid bones under a "まぶたIK"
			// bone, with lower-lid helpers added when the lower lid bones exist; "右まぶた上" and
			// "左まぶた上" must exist.
			string bName1 = "頭";
			string bName2 = "視線IK";
			string bName3 = "まぶたIK";
			string BoneName1 = "右まぶた上";
			string BoneName2 = "左まぶた上";
			string BoneName3 = "右まぶた下";
			string BoneName4 = "左まぶた下";
			string BoneName5 = "右目";
			string BoneName6 = "左目";
			string mName1 = BoneName1 + "+";
			string mName2 = BoneName2 + "+";
			string mName3 = BoneName3 + "+";
			string mName4 = BoneName4 + "+";
			string mName5 = "両まぶた+";
			string mName6 = "両まぶた先+";
			string bName4 = "体(上)";
			IPXBone ib1 = PMX.Bone[GetBoneIndex( bName1, 1 )];
			IPXBone eb1 = PMX.Bone[GetBoneIndex( bName2, 1 )];
			IPXBone eb2 = ( IPXBone )eb1.Clone();
			IPXBone mb1 = PMX.Bone[GetBoneIndex( BoneName5, 1 )];
			IPXBone mb2 = PMX.Bone[GetBoneIndex( BoneName6, 1 )];
			IPXBone eb3 = PMX.Bone[GetBoneIndex( BoneName1, 1 )];
			IPXBone eb4 = PMX.Bone[GetBoneIndex( BoneName2, 1 )];
			IPXBone eb5 = ( IPXBone )mb1.Clone();
			IPXBone eb6 = ( IPXBone )mb2.Clone();
			IPXBone eb7 = ( IPXBone )mb1.Clone();
			IPXBone eb8 = ( IPXBone )mb1.Clone();
			eb2.Name = bName3;
			eb5.Name = mName1;
			eb6.Name = mName2;
			eb7.Name = mName5;
			eb8.Name = mName6;

			eb2.Parent = eb1;
			eb7.Parent = ib1;
			eb8.Parent = eb7;
			eb5.Parent = ib1;
			eb6.Parent = ib1;
			eb3.Parent = eb5;
			eb4.Parent = eb6;
			int i7 = eb3.Level;
			eb7.Level = i7;
			eb8.Level = i7;
			eb5.Level = i7;
			eb6.Level = i7;

			SetNullToBone( eb2 );
			SetToBone( eb7, eb8 );
			SetNullToBone( eb8 );
			SetToOffset( eb5, new V3( 0, 0, -1 ) );
			SetToOffset( eb6, new V3( 0, 0, -1 ) );
			// Unlike the brow rig, the lever sits at X = 0, Z = 0 at the right eye's height, with
			// its tip 0.5 below in Z.
			eb7.Position = new V3( 0, mb1.Position.Y, 0 );
			eb8.Position = new V3( 0, mb1.Position.Y, -0.5f );

			SetNullAppend( eb2 );
			SetNullAppend( eb7 );
			SetNullAppend( eb8 );
			SetAppendRotation( eb5, eb7, 0.3f );
			SetAppendRotation( eb6, eb7, 0.3f );
			eb2.IK.Links.Clear();
			AddIK( eb2, eb8, 1, 20 );
			AddIKLinkLimit( eb2, eb7, new V3( 10, 0, 0 ), new V3( -10, 0, 0 ) );
			SetUnseen( eb7 );
			SetUnseen( eb8 );
			SetUnseen( eb5 );
			SetUnseen( eb6 );

			SetSeen( eb2 );
			LowerInsertBone( eb2, eb1 );
			IPXBone iD1;
			if ( GetBoneIndex( BoneName1, 1 ) > GetBoneIndex( BoneName2, 1 ) )
			{
				iD1 = eb4;
			}
			else
			{
				iD1 = eb3;
			}
			UpperInsertBone( eb7, iD1 );
			UpperInsertBone( eb8, iD1 );
			UpperInsertBone( eb5, iD1 );
			UpperInsertBone( eb6, iD1 );
			// Lower-lid helpers are made only when both lower-lid bones exist at index above 0.
			if ( GetBoneIndex( BoneName3 ) > 0 &&
				GetBoneIndex( BoneName4 ) > 0 )
			{
				IPXBone eb9 = PMX.Bone[GetBoneIndex( BoneName3 )];
				IPXBone eb10 = PMX.Bone[GetBoneIndex( BoneName4 )];
				IPXBone eb11 = ( IPXBone )mb1.Clone();
				IPXBone eb12 = ( IPXBone )mb2.Clone();
				eb11.Name = mName3;
				eb12.Name = mName4;
				eb11.Parent = ib1;
				eb12.Parent = ib1;
				eb9.Parent = eb11;
				eb10.Parent = eb12;
				eb11.Level = i7;
				eb12.Level = i7;
				SetToOffset( eb11, new V3( 0, 0, -1 ) );
				SetToOffset( eb12, new V3( 0, 0, -1 ) );
				// Lower lids copy 0.2 of the lever's rotation, less than the 0.3 of the upper
				// lids.
				SetAppendRotation( eb11, eb7, 0.2f );
				SetAppendRotation( eb12, eb7, 0.2f );
				SetUnseen( eb11 );
				SetUnseen( eb12 );
				UpperInsertBone( eb11, iD1 );
				UpperInsertBone( eb12, iD1 );
			}
			// The IK bone is listed in the "体(上)" frame rather than "顔".
			AddBoneFrameItem( bName4, bName3 );
		}
		//舌IK
		public void CreateTongueIK()
		{
			// Builds a tongue IK rig over the chain "舌0" to "舌先". A hidden copy of the chain
			// ("舌1+" to "舌先+") is solved by the "舌IK" bone, and each real tongue bone copies its
			// twin's rotation, while "舌2R" and "舌3R" add the twist of a "舌連" bone under "舌先". All
			// five tongue bones must exist.
			string BoneName1 = "舌親";
			string BoneName2 = "舌位置";
			string BoneName3 = "舌0";
			string BoneName4 = "舌1";
			string BoneName5 = "舌2";
			string BoneName6 = "舌3";
			string BoneName7 = "舌先";
			string mName1 = BoneName4 + "+";
			string mName2 = BoneName5 + "+";
			string mName3 = BoneName6 + "+";
			string mName4 = BoneName7 + "+";
			string mName5 = "舌IK";
			string mName6 = mName5 + "親";
			string mName7 = BoneName5 + "R";
			string mName8 = BoneName6 + "R";
			string mName9 = "舌連";
			string bName1 = "顔";

			IPXBone eb1 = PMX.Bone[GetBoneIndex( BoneName3, 1 )];
			IPXBone eb2 = PMX.Bone[GetBoneIndex( BoneName4, 1 )];
			IPXBone eb3 = PMX.Bone[GetBoneIndex( BoneName5, 1 )];
			IPXBone eb4 = PMX.Bone[GetBoneIndex( BoneName6, 1 )];
			IPXBone eb5 = PMX.Bone[GetBoneIndex( BoneName7, 1 )];
			IPXBone eb6 = ( IPXBone )eb2.Clone();
			IPXBone eb7 = ( IPXBone )eb3.Clone();
			IPXBone eb8 = ( IPXBone )eb4.Clone();
			IPXBone eb9 = ( IPXBone )eb5.Clone();
			// "舌IK" starts as a clone of "舌先" and is moved below and behind it.
			IPXBone ea = ( IPXBone )eb5.Clone();
			IPXBone eb10 = ( IPXBone )eb3.Clone();
			IPXBone eb11 = ( IPXBone )eb4.Clone();
			IPXBone eb12 = ( IPXBone )eb5.Clone();
			IPXBone ep1 = ( IPXBone )eb1.Clone();
			IPXBone ep2 = ( IPXBone )eb1.Clone();
			IPXBone ep3 = ( IPXBone )eb1.Clone();

			// The IK bone sits 0.3 lower and 0.3 further back in Z than the tip.
			ea.Position = new V3( eb5.Position.X, eb5.Position.Y - 0.3f, eb5.Position.Z - 0.3f );

			eb6.Name = mName1;
			eb7.Name = mName2;
			eb8.Name = mName3;
			eb9.Name = mName4;
			ea.Name = mName5;
			eb10.Name = mName7;
			eb11.Name = mName8;
			eb12.Name = mName9;
			ep1.Name = BoneName2;
			ep2.Name = BoneName1;
			ep3.Name = mName6;

			// "舌親" takes over "舌0"'s old parent and becomes its parent; "舌位置" hangs under "舌0" and
			// carries both chains.
			ep2.Parent = eb1.Parent;
			eb1.Parent = ep2;
			ep1.Parent = eb1;
			eb6.Parent = ep1;
			eb7.Parent = eb6;
			eb8.Parent = eb7;
			eb9.Parent = eb8;
			ep3.Parent = eb1;
			ea.Parent = ep3;

			// The R bones are put between the real links: 舌1, 舌2R, 舌2, 舌3R, 舌3, so their extra
			// rotation reaches every bone after them.
			eb2.Parent = ep1;
			eb10.Parent = eb2;
			eb3.Parent = eb10;
			eb11.Parent = eb3;
			eb4.Parent = eb11;
			eb12.Parent = eb5;

			// The new root, IK and position bones can move and turn; the chain bones turn only.
			SetRT( ep2 );
			SetRT( ep3 );
			SetRT( ea );
			SetRT( eb1 );
			SetRT( ep1 );
			SetRotation( eb2 );
			SetRotation( eb3 );
			SetRotation( eb4 );
			SetRotation( eb6 );
			SetRotation( eb7 );
			SetRotation( eb8 );
			SetRotation( eb10 );
			SetRotation( eb11 );
			SetRotation( eb12 );
			// Angle 2 and 20 loops, with the hidden tip "舌先+" as the target.
			AddIK( ea, eb9, 2, 20 );
			// Links run from tip to root; the tip link turns -30 to 50 degrees about X and ±3
			// about Z, the middle one -15 to 30 about X, and the root one ±5 about X and Y.
			AddIKLinkLimit( ea, eb8, new V3( 50, 0, 3 ), new V3( -30, 0, -3 ) );
			AddIKLinkLimit( ea, eb7, new V3( 30, 3, 3 ), new V3( -15, -3, -3 ) );
			AddIKLinkLimit( ea, eb6, new V3( 5, 5, 0 ), new V3( -5, -5, 0 ) );
			// "舌2R" copies 1.5 times and "舌3R" 1.0 times the rotation of "舌連", so turning "舌連"
			// curls the tongue more near its root.
			SetAppendRotation( eb10, eb12, 1.5f );
			SetAppendRotation( eb11, eb12, 1.0f );
			// Each real tongue bone copies its hidden twin at ratio 1, so the IK solution shows on
			// the visible tongue.
			SetAppendRotation( eb2, eb6, 1.0f );
			SetAppendRotation( eb3, eb7, 1.0f );
			SetAppendRotation( eb4, eb8, 1.0f );
			SetUnseen( eb6 );
			SetUnseen( eb7 );
			SetUnseen( eb8 );
			SetUnseen( eb9 );
			SetUnseen( eb10 );
			SetUnseen( eb11 );
			SetSeen( ea );
			ea.IsLocalFrame = false;
			SetSeen( eb12 );
			eb12.IsLocalFrame = false;
			SetSeen( ep1 );
			ep1.IsLocalFrame = false;
			// "舌親" goes before "舌0", the R bones before 舌2 and 舌3, "舌連" after "舌先" and "舌位置" after
			// "舌0".
			UpperInsertBone( ep2, eb1 );
			UpperInsertBone( eb10, eb3 );
			UpperInsertBone( eb11, eb4 );
			LowerInsertBone( eb12, eb5 );
			LowerInsertBone( ep1, eb1 );
			// Each goes just before "舌1", giving 舌IK親, 舌IK, 舌1+, 舌2+, 舌3+, 舌先+ in that order ahead
			// of "舌1".
			UpperInsertBone( ep3, eb2 );
			UpperInsertBone( ea, eb2 );
			UpperInsertBone( eb6, eb2 );
			UpperInsertBone( eb7, eb2 );
			UpperInsertBone( eb8, eb2 );
			UpperInsertBone( eb9, eb2 );
			// The five control bones are added to the "顔" frame, which must already exist or a
			// message appears per bone.
			AddBoneFrameItem( bName1, BoneName1 );
			AddBoneFrameItem( bName1, BoneName2 );
			AddBoneFrameItem( bName1, mName5 );
			AddBoneFrameItem( bName1, mName6 );
			AddBoneFrameItem( bName1, mName9 );

		}

		//Vertexを複数持つMorphから指定したVertex以外の独立したMorphを作成
		public List<IPXMorph> SeparateMorph( IPXMorph BaseMorph, List<IPXVertex> Vertexs )
		{
			// Splits a vertex morph in two: "<name>A" with the offsets of vertices not in the list
			// and "<name>B" with those in it; neither is added to PMX, and a non-vertex morph
			// gives null.
			if ( BaseMorph.IsVertex )
			{
				List<IPXMorph> ms = new List<IPXMorph>();
				IPXMorph m1 = ( IPXMorph )BaseMorph.Clone();
				IPXMorph m2 = ( IPXMorph )BaseMorph.Clone();
				m1.Name += "A";
				m1.NameE += "A";
				m1.Offsets.Clear();
				m2.Name += "B";
				m2.NameE += "B";
				m2.Offsets.Clear();
				for ( int i = 0; i < BaseMorph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )BaseMorph.Offsets[i];
					// Vertices are matched by reference, not by position.
					if ( CheckVertexList( Vertexs, vm.Vertex ) )
					{
						m2.Offsets.Add( vm );
					}
					else
					{
						m1.Offsets.Add( vm );
					}
				}

				ms.Add( m1 );
				ms.Add( m2 );
				return ms;
			}
			return null;
		}
		//指定したVertex（をOffsetに記録しているモーフを取得）
		public List<IPXMorph> GetVertexMorphList( List<IPXVertex> Vertexs )
		{
			// Returns every vertex morph that moves any of the given vertices, in model order.
			List<int> lis = new List<int>();
			List<IPXMorph> mors = new List<IPXMorph>();
			for ( int i = 0; i < PMX.Morph.Count; i++ )
			{
				if ( PMX.Morph[i].IsVertex )
				{
					for ( int j = 0; j < PMX.Morph[i].Offsets.Count; j++ )
					{
						IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )PMX.Morph[i].Offsets[j];
						for ( int k = 0; k < Vertexs.Count; k++ )
						{
							if ( vm.Vertex == Vertexs[k] )
							{
								lis.Add( i );
							}
						}
					}
				}
			}
			// A morph index is added once for each matching offset and vertex pair; Distinct keeps
			// the first of each, which preserves ascending order.
			lis = lis.Distinct().ToList();
			for ( int i = 0; i < lis.Count; i++ )
			{
				mors.Add( PMX.Morph[lis[i]] );
			}

			return mors;
		}
		//材質を含んでいる頂点リストを取得
		public List<IPXVertex> GetMaterialVertexList( IPXMaterial Material )
		{
			// Collects each vertex of the material's faces once, in first-seen order: faces
			// (a,b,c) and (b,c,d) give a, b, c, d.
			List<IPXVertex> lis = new List<IPXVertex>();
			for ( int i = 0; i < Material.Faces.Count; i++ )
			{
				if ( !CheckVertexList( lis, Material.Faces[i].Vertex1 ) )
				{
					lis.Add( Material.Faces[i].Vertex1 );
				}
				if ( !CheckVertexList( lis, Material.Faces[i].Vertex2 ) )
				{
					lis.Add( Material.Faces[i].Vertex2 );
				}
				if ( !CheckVertexList( lis, Material.Faces[i].Vertex3 ) )
				{
					lis.Add( Material.Faces[i].Vertex3 );
				}
			}
			return lis;
		}
		//頂点リストに該当の頂点があるかどうか
		public bool CheckVertexList( List<IPXVertex> VertexList, IPXVertex Vertex )
		{
			// Reference match only; two vertices at the same position are different here.
			for ( int i = 0; i < VertexList.Count; i++ )
			{
				if ( VertexList[i] == Vertex )
				{
					return true;
				}
			}
			return false;
		}
		//頂点座標が該当の頂点のと一致しているかどうか
		public bool CheckSamePositionVertex( IPXVertex BaseVertex, IPXVertex TargetVertex )
		{
			// True only when position, UV and normal all compare equal.
			if ( BaseVertex.Position == TargetVertex.Position &&
				BaseVertex.UV == TargetVertex.UV &&
				BaseVertex.Normal == TargetVertex.Normal )
			{
				return true;
			}
			return false;
		}
		//Boneの位置調整
		//--BoneとJointを一致させる場合のIK対策でジョイント角度調整
		public void ShiftBonePosition()
		{

			// Nudges each bone selected in the 3D view 0.0001 up in Y.
			V3 v1 = new V3( 0, 0.0001f, 0 );
			// The gate reads the list-form selection, while the bones moved are those selected in
			// the view.
			if ( Form.SelectedBoneIndex >= 0 )
			{
				int[] sbs = PMDView.GetSelectedBoneIndices();
				for ( int i = 0; i < sbs.Length; i++ )
				{
					PMX.Bone[sbs[i]].Position = PMX.Bone[sbs[i]].Position + v1;

				}
			}
			else
			{
				MessageBox.Show( "Boneが選択されていません。" );
			}
		}
		//IKの回転ONと移動ON
		public void SetRTIK()
		{
			// Turns on move and rotate for every IK bone and shows one message per bone changed.
			for ( int i = 0; i < bones.Count; i++ )
			{
				if ( bones[i].IsIK )
				{
					bones[i].IsTranslation = true;
					bones[i].IsRotation = true;
					MessageBox.Show( bones[i].Name + "を移動・回転可にしました。" );
				}
			}

		}

		//IK確認

		public void CheckIK()
		{
			// Collects three reports over IK bones, same position as their target, rotation off
			// and move off, and shows them in one message box.
			string s1 = "";
			string s2 = "";
			string s3 = "";
			List<IPXBone> lis = new List<IPXBone>();
			for ( int i = 0; i < bones.Count; i++ )
			{
				if ( bones[i].IsIK )
				{
					// Exact float equality of each coordinate, so IK bones that only nearly touch
					// their target are not reported.
					if ( bones[i].Position.X == bones[i].IK.Target.Position.X &&
						bones[i].Position.Y == bones[i].IK.Target.Position.Y &&
						bones[i].Position.Z == bones[i].IK.Target.Position.Z )
					{
						lis.Add( bones[i] );
						s1 += "同一ポジション IK:" + bones[i].Name + "/Target:" + bones[i].IK.Target.Name + System.Environment.NewLine;

					}
					if ( !bones[i].IsRotation )
					{
						s2 += "回転OFF " + bones[i].Name + System.Environment.NewLine;
					}
					if ( !bones[i].IsTranslation )
					{
						s3 += "移動OFF " + bones[i].Name + System.Environment.NewLine;
					}
				}
			}
			MessageBox.Show( s1 + s2 + s3 );
		}
		/// <summary>
		/// For "左" then "右", takes four foot IK bones out of the "ＩＫ" frame and builds a per-side
		/// "&lt;side&gt;足IK" frame holding the base, IK and reverse-foot R bones.
		/// </summary>
		public void AddReverseFootFrame()
		{
			// Several names below are built but not used in this method; only the ones passed to
			// the frame calls matter.
			string[] lrs = { "左", "右" };
			foreach ( string lr in lrs )
			{
				string bName1 = lr + "かかと";
				string bName2 = lr + "足裏";
				string bName3 = lr + "足ＩＫ";
				string bName4 = lr + "足ＩＫ先";
				string bName5 = lr + "つま先ＩＫ";
				string bName6 = lr + "つま先ＩＫ先";
				string bName7 = lr + "足先ＩＫ";
				string bName8 = bName1 + "ＩＫ";
				string bName9 = bName2 + "ＩＫ";
				string bName10 = bName2 + "2ＩＫ";
				string bName11 = bName3 + "R";
				string bName12 = bName7 + "R";
				string bName13 = bName8 + "R";
				string bName14 = bName5 + "R";
				string bName15 = bName9 + "R";
				string bName16 = bName10 + "R";
				string bName17 = bName3 + "元";
				string bName18 = bName5 + "元";
				string bName19 = bName7 + "元";
				string bName20 = lr + "足";
				string bName21 = lr + "ひざ";
				string bName22 = lr + "足首";
				string bName23 = lr + "足先";
				string bName24 = bName23 + "先";
				string bName25 = lr + "つま先";
				string bName26 = bName3 + "D";
				string bName27 = bName20 + "D";
				string bName28 = bName21 + "D";
				string bName29 = bName22 + "D";
				string bName30 = bName23 + "EX";
				// Missing frames are skipped without a message, but a missing bone shows one
				// through GetBoneFrameItemIndex.
				DelBoneFrameItem( "ＩＫ", bName17 );
				DelBoneFrameItem( "ＩＫ", bName18 );
				DelBoneFrameItem( "ＩＫ", bName3 );
				DelBoneFrameItem( "ＩＫ", bName5 );

				// The new frame name uses half-width "IK", unlike the full-width bone names;
				// existing frames are reused.
				string bName31 = lr + "足IK";
				AddBoneFrame( bName31 );
				AddBoneFrameItem( bName31, bName17 );
				AddBoneFrameItem( bName31, bName3 );
				AddBoneFrameItem( bName31, bName5 );
				AddBoneFrameItem( bName31, bName7 );
				AddBoneFrameItem( bName31, bName14 );
				AddBoneFrameItem( bName31, bName13 );
				AddBoneFrameItem( bName31, bName16 );
				AddBoneFrameItem( bName31, bName15 );
				AddBoneFrameItem( bName31, bName12 );

			}
		}
		//足ＩＫを足ＩＫ元に、足ＩＫRを足ＩＫに名前変更
		public void RenameFootIK()
		{
			// Renames "<side>足ＩＫ" to "<side>足ＩＫ元" and "<side>足ＩＫR" to "<side>足ＩＫ", for both sides.
			string[] lrs = { "左", "右" };
			foreach ( string lr in lrs )
			{
				string bName1 = lr + "かかと";
				string bName2 = lr + "足裏";
				string bName3 = lr + "足ＩＫ";
				string bName4 = lr + "足ＩＫ先";
				string bName5 = lr + "つま先ＩＫ";
				string bName6 = lr + "つま先ＩＫ先";
				string bName7 = lr + "足先ＩＫ";
				string bName8 = bName1 + "ＩＫ";
				string bName9 = bName2 + "ＩＫ";
				string bName10 = bName2 + "2ＩＫ";
				string bName11 = bName3 + "R";
				string bName12 = bName7 + "R";
				string bName13 = bName8 + "R";
				string bName14 = bName5 + "R";
				string bName15 = bName9 + "R";
				string bName16 = bName10 + "R";
				string bName17 = bName3 + "元";
				string bName18 = bName5 + "元";
				string bName19 = bName7 + "元";
				string bName20 = lr + "足";
				string bName21 = lr + "ひざ";
				string bName22 = lr + "足首";
				string bName23 = lr + "足先";
				string bName24 = bName23 + "先";
				string bName25 = lr + "つま先";
				string bName26 = bName3 + "D";
				string bName27 = bName20 + "D";
				string bName28 = bName21 + "D";
				string bName29 = bName22 + "D";
				string bName30 = bName23 + "EX";
				// Every bone here is looked up with e = 1, so any missing one throws, even those
				// not used in the renaming.
				IPXBone B20 = PMX.Bone[GetBoneIndex( bName20, 1 )];
				IPXBone B21 = PMX.Bone[GetBoneIndex( bName21, 1 )];
				IPXBone B22 = PMX.Bone[GetBoneIndex( bName22, 1 )];
				IPXBone B23 = PMX.Bone[GetBoneIndex( bName23, 1 )];
				IPXBone B25 = PMX.Bone[GetBoneIndex( bName25, 1 )];
				IPXBone B27 = PMX.Bone[GetBoneIndex( bName27, 1 )];
				IPXBone B28 = PMX.Bone[GetBoneIndex( bName28, 1 )];
				IPXBone B29 = PMX.Bone[GetBoneIndex( bName29, 1 )];
				IPXBone B30 = PMX.Bone[GetBoneIndex( bName30, 1 )];
				IPXBone B3 = PMX.Bone[GetBoneIndex( bName3, 1 )];
				IPXBone B7 = PMX.Bone[GetBoneIndex( bName7, 1 )];
				IPXBone B5 = PMX.Bone[GetBoneIndex( bName5, 1 )];
				IPXBone B11 = PMX.Bone[GetBoneIndex( bName3 + "R", 1 )];

				// Both bones were found before either rename, so the freed name can be reused by
				// the R bone at once.
				B3.Name = bName17;
				B11.Name = bName3;
			}
		}
		//IKを作り直す
		public void CreateReverseFootIK()
		{
			// Builds a reverse-foot control chain per side from clones of the ankle, toe and
			// foot-tip EX bones, and hangs the existing foot IK bones from it. All named leg, foot
			// and D bones must exist or the method throws.
			string[] lrs = { "左", "右" };
			foreach ( string lr in lrs )
			{
				string bName1 = lr + "かかと";
				string bName2 = lr + "足裏";
				string bName3 = lr + "足ＩＫ";
				string bName4 = lr + "足ＩＫ先";
				string bName5 = lr + "つま先ＩＫ";
				string bName6 = lr + "つま先ＩＫ先";
				string bName7 = lr + "足先ＩＫ";
				string bName8 = bName1 + "ＩＫ";
				string bName9 = bName2 + "ＩＫ";
				string bName10 = bName2 + "2ＩＫ";
				string bName11 = bName3 + "R";
				string bName12 = bName7 + "R";
				string bName13 = bName8 + "R";
				string bName14 = bName5 + "R";
				string bName15 = bName9 + "R";
				string bName16 = bName10 + "R";
				string bName17 = bName3 + "元";
				string bName18 = bName5 + "元";
				string bName19 = bName7 + "元";
				string bName20 = lr + "足";
				string bName21 = lr + "ひざ";
				string bName22 = lr + "足首";
				string bName23 = lr + "足先";
				string bName24 = bName23 + "先";
				string bName25 = lr + "つま先";
				string bName26 = bName3 + "D";
				string bName27 = bName20 + "D";
				string bName28 = bName21 + "D";
				string bName29 = bName22 + "D";
				string bName30 = bName23 + "EX";
				IPXBone B20 = PMX.Bone[GetBoneIndex( bName20, 1 )];
				IPXBone B21 = PMX.Bone[GetBoneIndex( bName21, 1 )];
				IPXBone B22 = PMX.Bone[GetBoneIndex( bName22, 1 )];
				IPXBone B23 = PMX.Bone[GetBoneIndex( bName23, 1 )];
				IPXBone B25 = PMX.Bone[GetBoneIndex( bName25, 1 )];
				IPXBone B27 = PMX.Bone[GetBoneIndex( bName27, 1 )];
				IPXBone B28 = PMX.Bone[GetBoneIndex( bName28, 1 )];
				IPXBone B29 = PMX.Bone[GetBoneIndex( bName29, 1 )];
				IPXBone B30 = PMX.Bone[GetBoneIndex( bName30, 1 )];
				IPXBone B3 = PMX.Bone[GetBoneIndex( bName3, 1 )];
				IPXBone B7 = PMX.Bone[GetBoneIndex( bName7, 1 )];
				IPXBone B5 = PMX.Bone[GetBoneIndex( bName5, 1 )];

				// Clones of "足首", "つま先", "足先" and "足先EX" give the new bones their base settings
				// before the overrides below.
				IPXBone B11 = ( IPXBone )B22.Clone();
				IPXBone B12 = ( IPXBone )B25.Clone();
				IPXBone B13 = ( IPXBone )B23.Clone();
				IPXBone B14 = ( IPXBone )B22.Clone();
				IPXBone B15 = ( IPXBone )B30.Clone();
				IPXBone B16 = ( IPXBone )B22.Clone();

				B11.Name = bName11;
				B12.Name = bName14;

				B14.Name = bName13;
				B16.Name = bName16;

				B15.Name = bName15;
				B13.Name = bName12;


				// "足ＩＫR" takes the foot IK position, "つま先ＩＫR" the toe IK position, and "足先ＩＫR" the
				// foot-tip IK position.
				B11.Position = B3.Position;
				B12.Position = B5.Position;
				// The heel and sole pivots sit at height 0.1: "かかとＩＫR" at the ankle's X and 0.6
				// beyond its Z, "足裏2ＩＫR" at Z 0.4, and "足裏ＩＫR" under "足先EX".
				B14.Position = new V3( B22.Position.X, 0.1f, B22.Position.Z + 0.6f );
				B16.Position = new V3( B22.Position.X, 0.1f, 0.4f );
				B15.Position = new V3( B30.Position.X, 0.1f, B30.Position.Z );
				B13.Position = B7.Position;


				// Chain from the foot IK's old parent: 足ＩＫR, つま先ＩＫR, 足裏2ＩＫR, かかとＩＫR, 足裏ＩＫR, 足先ＩＫR.
				B11.Parent = B3.Parent;
				B12.Parent = B11;
				B16.Parent = B12;
				B14.Parent = B16;
				B15.Parent = B14;
				B13.Parent = B15;

				// The foot IK hangs from the end of the chain, while the foot-tip and toe IK bones
				// hang from the heel pivot, so they pivot on the heel and not the sole.
				B3.Parent = B13;
				B7.Parent = B14;
				B5.Parent = B14;

				// All new bones share the foot IK's level.
				int iD1 = B3.Level;
				B11.Level = iD1;
				B12.Level = iD1;
				B14.Level = iD1;
				B16.Level = iD1;
				B15.Level = iD1;
				B13.Level = iD1;

				// Each new bone is a visible, movable and rotatable control with IK, local axes,
				// axis limit, append and after-physics off, and no display target.
				B11.Visible = true;//表示
				B11.IsTranslation = true;//移動
				B11.IsRotation = true;//回転
				B11.IsIK = false;//IK
				B11.IsLocalFrame = false;//ローカル
				B11.IsFixAxis = false;//軸制限
				B11.IsAppendTranslation = false;//付与(移動)
				B11.IsAppendRotation = false;//付与(回転)
				B11.IsAfterPhysics = false;//物理演算後
				SetNullToBone( B11 );

				B14.Visible = true;//表示
				B14.IsTranslation = true;//移動
				B14.IsRotation = true;//回転
				B14.IsIK = false;//IK
				B14.IsLocalFrame = false;//ローカル
				B14.IsFixAxis = false;//軸制限
				B14.IsAppendTranslation = false;//付与(移動)
				B14.IsAppendRotation = false;//付与(回転)
				B14.IsAfterPhysics = false;//物理演算後
				SetNullToBone( B14 );

				B16.Visible = true;//表示
				B16.IsTranslation = true;//移動
				B16.IsRotation = true;//回転
				B16.IsIK = false;//IK
				B16.IsLocalFrame = false;//ローカル
				B16.IsFixAxis = false;//軸制限
				B16.IsAppendTranslation = false;//付与(移動)
				B16.IsAppendRotation = false;//付与(回転)
				B16.IsAfterPhysics = false;//物理演算後
				SetNullToBone( B16 );

				B15.Visible = true;//表示
				B15.IsTranslation = true;//移動
				B15.IsRotation = true;//回転
				B15.IsIK = false;//IK
				B15.IsLocalFrame = false;//ローカル
				B15.IsFixAxis = false;//軸制限
				B15.IsAppendTranslation = false;//付与(移動)
				B15.IsAppendRotation = false;//付与(回転)
				B15.IsAfterPhysics = false;//物理演算後
				SetNullToBone( B15 );

				B12.Visible = true;//表示
				B12.IsTranslation = true;//移動
				B12.IsRotation = true;//回転
				B12.IsIK = false;//IK
				B12.IsLocalFrame = false;//ローカル
				B12.IsFixAxis = false;//軸制限
				B12.IsAppendTranslation = false;//付与(移動)
				B12.IsAppendRotation = false;//付与(回転)
				B12.IsAfterPhysics = false;//物理演算後
				SetNullToBone( B12 );

				B13.Visible = true;//表示
				B13.IsTranslation = true;//移動
				B13.IsRotation = true;//回転
				B13.IsIK = false;//IK
				B13.IsLocalFrame = false;//ローカル
				B13.IsFixAxis = false;//軸制限
				B13.IsAppendTranslation = false;//付与(移動)
				B13.IsAppendRotation = false;//付与(回転)
				B13.IsAfterPhysics = false;//物理演算後
				SetNullToBone( B13 );

				// Each goes just before "足ＩＫ" in call order, so the list follows the chain from
				// parent to child, ending in 足ＩＫ.
				UpperInsertBone( B11, B3 );//上部挿入
				UpperInsertBone( B12, B3 );//上部挿入
				UpperInsertBone( B16, B3 );//上部挿入
				UpperInsertBone( B14, B3 );//上部挿入
				UpperInsertBone( B15, B3 );//上部挿入
				UpperInsertBone( B13, B3 );//上部挿入
			}
		}
		/// <summary>
		/// Per side, moves "つま先" onto "足先EX", makes "足先EX" copy its rotation, and adds a two-bone
		/// IK: a new "&lt;side&gt;足先ＩＫ" under the toe IK pulls a new "&lt;side&gt;足先" target behind
		/// the toe.
		/// </summary>
		public void CreateFootIKPlusType4()
		{
			string[] lrs = { "左", "右" };
			foreach ( string lr in lrs )
			{
				string bName1 = lr + "足ＩＫ";
				string bName2 = lr + "足ＩＫ先";
				string bName3 = lr + "つま先ＩＫ";
				string bName4 = lr + "つま先ＩＫ先";
				string bName5 = lr + "足先ＩＫ";
				string bName8 = bName1 + "元";
				string bName10 = bName3 + "元";
				string bName14 = bName5 + "元";
				string bName20 = lr + "足";
				string bName21 = lr + "ひざ";
				string bName22 = lr + "足首";
				string bName23 = lr + "足先";
				string bName24 = bName23 + "先";
				string bName25 = lr + "つま先";
				string bName31 = lr + "かかと";
				string bName32 = bName31 + "ＩＫ";
				string bName33 = bName1 + "D";
				string bName35 = bName20 + "D";
				string bName36 = bName21 + "D";
				string bName37 = bName22 + "D";
				string bName38 = bName23 + "EX";

				// The named leg and D bones must exist (e = 1), whether used below or not.
				IPXBone B20 = PMX.Bone[GetBoneIndex( bName20, 1 )];
				IPXBone B21 = PMX.Bone[GetBoneIndex( bName21, 1 )];
				IPXBone B22 = PMX.Bone[GetBoneIndex( bName22, 1 )];
				IPXBone B25 = PMX.Bone[GetBoneIndex( bName25, 1 )];
				IPXBone B35 = PMX.Bone[GetBoneIndex( bName35, 1 )];
				IPXBone B36 = PMX.Bone[GetBoneIndex( bName36, 1 )];
				IPXBone B37 = PMX.Bone[GetBoneIndex( bName37, 1 )];
				IPXBone B38 = PMX.Bone[GetBoneIndex( bName38, 1 )];
				IPXBone B1 = PMX.Bone[GetBoneIndex( bName1, 1 )];
				IPXBone B3 = PMX.Bone[GetBoneIndex( bName3, 1 )];

				// The toe bone is moved to the EX bone's position and made visible.
				B25.Position = B38.Position;
				B25.Visible = true;
				// The target "<side>足先" is a clone of "足先EX" placed 1 unit back in Z, hanging from
				// "つま先" and rotate only.
				IPXBone B41 = ( IPXBone )B38.Clone();
				B41.Position = new V3( B41.Position.X, B41.Position.Y, B41.Position.Z - 1 );
				B41.Name = bName23;
				B41.Parent = B25;
				SetNullToBone( B41 );
				SetNullAppend( B41 );
				B41.Level = B22.Level;
				B41.Visible = true;
				B41.IsIK = false;
				B41.IsLocalFrame = false;
				B41.IsRotation = true;
				B41.IsTranslation = false;
				B41.IsAppendRotation = false;
				B41.IsAppendTranslation = false;
				B41.IsAfterPhysics = false;

				// "足先EX" now copies the toe's full rotation with no translation.
				SetAppendRotation( B38, B25, 1 );
				IPXBone B42 = ( IPXBone )B38.Clone();
				float f1 = 0;
				// The IK bone is pushed 0.1 to the outside of each foot, +X for "左" and -X for
				// "右".
				if ( lr == "左" )
				{
					f1 = 0.1f;
				}
				else
				{
					f1 = -0.1f;
				}
				B42.Position = new V3( B42.Position.X + f1, B42.Position.Y, B42.Position.Z - 1 );
				B42.Name = bName5;
				B42.Parent = B3;
				B42.Level = B3.Level;
				B42.Visible = true;
				B42.IsTranslation = true;
				B42.IsRotation = true;
				B42.IsFixAxis = false;
				B42.IsAfterPhysics = false;
				B42.IsAppendRotation = false;
				B42.IsAppendTranslation = false;
				SetNullToBone( B42 );
				SetNullAppend( B42 );
				// Angle 2 and only 3 loops, pulling the "足先" target.
				AddIK( B42, B41, 2, 3 );
				// The toe may turn 0 to 45 degrees about X only.
				AddIKLinkLimit( B42, B25, new V3( 45, 0, 0 ), new V3( 0, 0, 0 ) );
				// The IK bone lands after the toe IK bone, and the target after "つま先".
				LowerInsertBone( B42, B3 );
				LowerInsertBone( B41, B25 );
			}
		}
		//VMDのモーフ名変更
		public void ChangeVMDMorphName( string VMDfile, string FromName, string ToName )
		{
			// Loads the motion file and shows the morph names it contains, one per line.
			VMD.FromFile( VMDfile );
			VMD.GetBoneNames();
			string[] sa1 = VMD.GetMorphNames();
			string s1 = "";
			for ( int i = 0; i < sa1.Length; i++ )
			{
				s1 += sa1[i] + System.Environment.NewLine;
			}
			PEStaticBuilder.SC.VmdMorphKey();
			MessageBox.Show( s1 );
		}

		//Bone作成系 ---------------------------
		//フォームで選択しているBoneの表示先用Targetを作成する
		public void CreateTargetBoneFromForm()
		{
			// For each bone selected in the 3D view that does not point at a ToBone, builds a
			// hidden "<name>先" tail bone at its ToOffset point, points the bone at it and appends
			// it to the bone list.
			if ( PMDView.GetSelectedBoneIndices().Length > 0 )
			{
				int[] bIndex = PMDView.GetSelectedBoneIndices();
				for ( int i = 0; i < bIndex.Length; i++ )
				{
					IPXBone b = PMX.Bone[bIndex[i]];
					// IsToBone is false both for offset tails and for a ToBone with a nonzero
					// offset; both get a new tail.
					if ( !IsToBone( b ) )
					{
						// Bone at (0,10,0) with ToOffset (0,1,0) gives a tail at (0,11,0).
						IPXBone pb = CreateTargetBone( b.Name, b.Name + "先" );
						SetToBone( b, pb );
						// The tail goes to the end of the bone list; the message shown next has
						// the same wording in both branches.
						PMX.Bone.Add( pb );
						MessageBox.Show( pb.Name + "を作成し、" + b.Name + "の表示先を変更しました。" );
					}
					else
					{
						MessageBox.Show( b.Name + "は相対表示ではありません。" );
					}
				}
				return;
			}
			else
			{
				throw new Exception( "Boneが選択されていません。" );
			}
		}
		//フォームで選択しているBoneの表示先用Targetを削除する
		public void RemoveTargetBoneFromForm()
		{
			// For each selected bone that points at a ToBone whose name ends in "先", replaces the
			// pointer by the equal offset and removes the tail bone from the list.
			if ( PMDView.GetSelectedBoneIndices().Length > 0 )
			{
				int[] bIndex = PMDView.GetSelectedBoneIndices();
				for ( int i = 0; i < bIndex.Length; i++ )
				{
					IPXBone b = PMX.Bone[bIndex[i]];
					// A bone with an offset tail is left as it is, with a message.
					if ( IsToBone( b ) )
					{
						IPXBone tb = b.ToBone;
						// Tails without the "先" ending are kept so only tail-only bones are
						// removed.
						if ( tb.Name.EndsWith( "先" ) )
						{
							// Bone at (0,10,0) pointing at (0,11,0) gets ToOffset (0,1,0), so it
							// still looks the same.
							V3 v = tb.Position - b.Position;//差分を求めてB.ToOffsetをセットする
							SetToOffset( b, v );//ToBoneを消して相対にする
							PMX.Bone.Remove( tb );
							MessageBox.Show( tb.Name + "を削除し、" + b.Name + "の表示先を変更しました。" );
						}
						else
						{
							MessageBox.Show( tb.Name + "が「～先」でないため実行しません。" );
						}
					}
					else
					{
						MessageBox.Show( b.Name + "は相対表示です。" );
					}
				}
				return;
			}
			else
			{
				throw new Exception( "Boneが選択されていません。" );
			}
		}
		//Select
		//--BDEF4になっている頂点を選択する
		public void SelectBDEF4Vertex()
		{
			// Selects vertices that carry weight in slot 3 or 4, judged by weights rather than by
			// the deform type.
			List<int> list = new List<int>();
			//頂点数分ループ
			for ( int i = 0; i < vertexs.Count; i++ )
			{
				if ( vertexs[i].Weight3 != 0 || vertexs[i].Weight4 != 0 )
				{
					list.Add( i );
				}
			}
			//選択する
			PMDView.SetSelectedVertexIndices( list.ToArray() );
			PMDView.UpdateView();
		}
		//--SDEFになっている頂点を選択する
		public void SelectSDEFVertex()
		{
			// Selects every vertex flagged SDEF and redraws the view.
			List<int> list = new List<int>();
			//頂点数分ループ
			for ( int i = 0; i < vertexs.Count; i++ )
			{
				if ( vertexs[i].SDEF )
				{
					list.Add( i );
				}
			}
			//選択する
			PMDView.SetSelectedVertexIndices( list.ToArray() );
			PMDView.UpdateView();
		}
		/// <summary>
		/// Collects every bone index that carries nonzero weight on any vertex, without repeats,
		/// sorted ascending.
		/// </summary>
		public List<int> GetWeightBoneIndexList()
		{
			List<int> ls1 = new List<int>();
			List<IPXBone> lbs = new List<IPXBone>();
			for ( int i = 0; i < PMX.Vertex.Count; i++ )
			{
				List<int> ls2 = GetVertexWeightBoneList( PMX.Vertex[i] );
				for ( int j = 0; j < ls2.Count; j++ )
				{
					ls1.Add( ls2[j] );
				}
			}
			// Distinct then Sort: weights on bones 5, 2, 5, 7 give 2, 5, 7.
			List<int> ls4 = ls1.Distinct().ToList();
			ls4.Sort();
			return ls4;
		}
		//--ウエイトになっていない頂点を選択する
		public void SelectNoWeightVertex()
		{
			// Replaces the view's vertex selection with the list GetVertexNoWeightVertexList
			// returns.
			PMDView.SetSelectedVertexIndices( GetVertexNoWeightVertexList().ToArray() );
			PMDView.UpdateView();
		}
		public List<int> GetVertexNoWeightVertexList()
		{
			List<int> ls1 = new List<int>();
			for ( int i = 0; i < PMX.Vertex.Count; i++ )
			{
			}
			return ls1;
		}
		//頂点のウェイト一覧を取得
		public List<int> GetVertexWeightBoneList( IPXVertex Vertex )
		{
			// Adds a bone index for each slot with nonzero weight, in slot order; a zero-weight
			// slot is skipped even if a bone is set.
			List<int> iBone = new List<int>();
			if ( Vertex.Weight1 != 0 )
			{
				// Indices come from a name lookup, so with duplicate names the first bone of that
				// name is reported, and -1 when no bone matches.
				iBone.Add( GetBoneIndex( Vertex.Bone1.Name ) );
			}
			if ( Vertex.Weight2 != 0 )
			{
				iBone.Add( GetBoneIndex( Vertex.Bone2.Name ) );
			}
			if ( Vertex.Weight3 != 0 )
			{
				iBone.Add( GetBoneIndex( Vertex.Bone3.Name ) );
			}
			if ( Vertex.Weight4 != 0 )
			{
				iBone.Add( GetBoneIndex( Vertex.Bone4.Name ) );
			}
			return iBone;
		}

		//表示---



		//表示枠の並び替えによるセンター左右入れ替え
		public void OrderFrame( List<int> FrameOrderList )
		{
			// Rebuilds the expression frame in the given morph order; morph items are removed
			// first so none appears twice.
			ClearMorphFrame();
			for ( int i = 0; i < FrameOrderList.Count; i++ )
			{
				IPXNodeItem no = PEStaticBuilder.Pmx.MorphNodeItem( PMX.Morph[FrameOrderList[i]] );
				PMX.ExpressionNode.Items.Add( no );
			}
		}
		//表情フレームを一旦クリア
		public void ClearMorphFrame()
		{
			// Runs a removal for each morph name in the cached list, taking its entries out of the
			// expression frame.
			for ( int i = 0; i < morphs.Count; i++ )
			{
				DelMorphFrameItem( morphs[i].Name );
			}
		}
		//--パネル-----
		public List<int> OrderMorphFrame4Panel()
		{
			// Indices of panel 1 to 4 morphs, panel by panel, keeping model order inside each;
			// panel 0 is left out.
			List<int> lis = new List<int>();
			lis.Clear();
			List<IPXMorph> pmLis1 = GetPanelMorphList( 1 );
			List<IPXMorph> pmLis2 = GetPanelMorphList( 2 );
			List<IPXMorph> pmLis3 = GetPanelMorphList( 3 );
			List<IPXMorph> pmLis4 = GetPanelMorphList( 4 );

			for ( int i = 0; i < pmLis1.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis1[i].Name ) );
			}
			for ( int i = 0; i < pmLis2.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis2[i].Name ) );
			}
			for ( int i = 0; i < pmLis3.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis3[i].Name ) );
			}
			for ( int i = 0; i < pmLis4.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis4[i].Name ) );
			}

			return lis;
		}
		public void MoveTop4Morph()
		{
			if ( Form.SelectedExpressionIndex >= 0 )
			{
				List<int> ls = new List<int>();
				// Builds a full permutation with the selected morph first: five morphs with 3
				// selected give 3, 0, 1, 2, 4.
				ls.Add( Form.SelectedExpressionIndex );
				for ( int i = 0; i < PMX.Morph.Count; i++ )
				{
					if ( Form.SelectedExpressionIndex != i )
					{
						ls.Add( i );
					}
				}
				OrderMorh( ls );
			}
			else
			{
				MessageBox.Show( "モーフが選択されていません。" );
			}
		}
		/// <summary>
		/// Same permutation as MoveTop4Morph with the selected morph last: five morphs with 3
		/// selected give 0, 1, 2, 4, 3.
		/// </summary>
		public void MoveBottom4Morph()
		{
			if ( Form.SelectedExpressionIndex >= 0 )
			{
				List<int> ls = new List<int>();
				for ( int i = 0; i < PMX.Morph.Count; i++ )
				{
					if ( Form.SelectedExpressionIndex != i )
					{
						ls.Add( i );
					}
				}
				ls.Add( Form.SelectedExpressionIndex );
				OrderMorh( ls );
			}
			else
			{
				MessageBox.Show( "モーフが選択されていません。" );
			}
		}
		public List<int> GetExpressionMorphList()
		{
			List<int> ls = new List<int>();
			for ( int i = 0; i < PMX.ExpressionNode.Items.Count; i++ )
			{
				if ( PMX.ExpressionNode.Items[i].IsMorph )
				{
					// e = 1 makes a frame item for a morph not in the model throw.
					int mNo = GetMorphIndex( PMX.ExpressionNode.Items[i].MorphItem.Morph.Name, 1 );
					// A repeated index means two items resolved to the same first-matching name,
					// so the method stops.
					if ( ls.Contains( mNo ) )
					{
						throw new Exception( "同一名称のモーフが存在する可能性があります。" );
					}
					if ( mNo == -1 )
					{
						MessageBox.Show( PMX.ExpressionNode.Items[i].MorphItem.Morph.Name + "は存在しないモーフです。" );
					}
					else
					{
						ls.Add( mNo );
					}
				}
			}
			return ls;
		}
		//モーフの並び順変更
		public void OrderMorh( List<int> MorphOrderList )
		{
			// Only the count is checked; the list is taken as given.
			if ( MorphOrderList.Count == PMX.Morph.Count )
			{
				// The new order is read into a temporary list first, so writing back into
				// PMX.Morph cannot read an already overwritten slot.
				List<IPXMorph> mTemp = new List<IPXMorph>( PMX.Morph.Count );
				for ( int i = 0; i < MorphOrderList.Count; i++ )
				{
					mTemp.Add( PMX.Morph[MorphOrderList[i]] );
				}
				for ( int i = 0; i < mTemp.Count; i++ )
				{
					PMX.Morph[i] = mTemp[i];
				}
			}
			else
			{
				throw new Exception( "並び順リストが不正です。" );
			}

		}
		//表示枠の並び順変更
		public void OrderMorphFrame( List<int> MorphFrameOrderList )
		{
			// Clears the morph items from the expression frame and adds them back by name in the
			// given order.
			ClearMorphFrame();
			for ( int i = 0; i < MorphFrameOrderList.Count; i++ )
			{
				AddMorphFrameItem( PMX.Morph[MorphFrameOrderList[i]].Name );
			}
		}

		public List<int> OrderMorphFrame4PanelType2()
		{

			List<int> lis = new List<int>( PMX.ExpressionNode.Items.Count );
			return lis;
		}

		/// <summary>
		/// Like OrderMorphFrame4Panel but with panel 0 first, so the result covers every morph
		/// whose panel is 0 to 4.
		/// </summary>
		public List<int> OrderMorph4Panel()
		{
			List<int> lis = new List<int>();
			List<IPXMorph> mTemp = new List<IPXMorph>( PMX.Morph.Count );
			List<IPXMorph> pmLis0 = GetPanelMorphList( 0 );
			List<IPXMorph> pmLis1 = GetPanelMorphList( 1 );
			List<IPXMorph> pmLis2 = GetPanelMorphList( 2 );
			List<IPXMorph> pmLis3 = GetPanelMorphList( 3 );
			List<IPXMorph> pmLis4 = GetPanelMorphList( 4 );
			for ( int i = 0; i < pmLis0.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis0[i].Name ) );
			}
			for ( int i = 0; i < pmLis1.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis1[i].Name ) );
			}
			for ( int i = 0; i < pmLis2.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis2[i].Name ) );
			}
			for ( int i = 0; i < pmLis3.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis3[i].Name ) );
			}
			for ( int i = 0; i < pmLis4.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis4[i].Name ) );
			}
			return lis;
		}
		/// <summary>
		/// Same as OrderMorph4Panel, with each panel's morphs sorted by name when Sort is nonzero.
		/// </summary>
		public List<int> OrderMorph4PanelType2( int Sort = 0 )
		{
			List<int> lis = new List<int>();
			List<IPXMorph> mTemp = new List<IPXMorph>();
			List<IPXMorph> pmLis0 = GetPanelMorphList( 0, Sort );
			List<IPXMorph> pmLis1 = GetPanelMorphList( 1, Sort );
			List<IPXMorph> pmLis2 = GetPanelMorphList( 2, Sort );
			List<IPXMorph> pmLis3 = GetPanelMorphList( 3, Sort );
			List<IPXMorph> pmLis4 = GetPanelMorphList( 4, Sort );
			for ( int i = 0; i < pmLis0.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis0[i].Name ) );
			}
			for ( int i = 0; i < pmLis1.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis1[i].Name ) );
			}
			for ( int i = 0; i < pmLis2.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis2[i].Name ) );
			}
			for ( int i = 0; i < pmLis3.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis3[i].Name ) );
			}
			for ( int i = 0; i < pmLis4.Count; i++ )
			{
				lis.Add( GetMorphIndex( pmLis4[i].Name ) );
			}
			return lis;
		}
		//指定したパネルに属しているモーフを列挙する
		public List<IPXMorph> GetPanelMorphList( int PanelNo, int Sort = 0 )
		{
			// Returns the morphs on one panel, by default in model order.
			List<IPXMorph> lis = new List<IPXMorph>();
			List<string> names = new List<string>();
			for ( int i = 0; i < PMX.Morph.Count; i++ )
			{
				if ( PMX.Morph[i].Panel == PanelNo )
				{
					names.Add( PMX.Morph[i].Name );
				}
			}
			// Uses the default string comparer, so the order is the current culture's order of the
			// names.
			if ( Sort != 0 )
			{
				names.Sort();
			}
			for ( int i = 0; i < names.Count; i++ )
			{
				// Morphs are found again by name, so two morphs with the same name both map to the
				// first.
				lis.Add( PMX.Morph[GetMorphIndex( names[i], 0 )] );
			}
			return lis;
		}
		//--------------
		//キーとなる名前を含んでいるモーフ一覧
		public List<int> GetMorphList( string Name )
		{
			// Indices of every morph whose name contains the key anywhere, e.g. "目" matches
			// "右目閉じ".
			List<int> mis = new List<int>();
			for ( int i = 0; i < PMX.Morph.Count; i++ )
			{
				if ( PMX.Morph[i].Name.IndexOf( Name ) >= 0 )
				{
					mis.Add( i );
				}
			}
			return mis;
		}
		//フォームから
		//--選択している表情の半分のVertexを持つMorphを作成
		public void CreateHalfMorphFromForm()
		{
			// Splits the morph selected in the list into its right and left halves through
			// CreateHalfMorph.
			if ( Form.SelectedExpressionIndex >= 0 )
			{
				IPXMorph head = PMX.Morph[Form.SelectedExpressionIndex];
				CreateHalfMorph( head.Name );
			}
			else
			{
				MessageBox.Show( "モーフが選択されていません。" );
			}
		}
		//--ボーンリストで選択しているボーンを3Dビューで選択する
		public void SelectBoneFromForm()
		{
			// Copies the list selection into the 3D view so the bone is highlighted there; the
			// same pattern follows for bodies and joints.
			if ( Form.SelectedBoneIndex >= 0 )
			{
				int[] sbs = new int[] { Form.SelectedBoneIndex };
				PMDView.SetSelectedBoneIndices( sbs );
				PMDView.UpdateView();
			}
			else
			{
				MessageBox.Show( "Boneが選択されていません。" );
			}
		}
		//--剛体リストで選択している剛体を3Dビューで選択する
		public void SelectBodyFromForm()
		{
			if ( Form.SelectedBodyIndex >= 0 )
			{
				int[] sbs = new int[] { Form.SelectedBodyIndex };
				PMDView.SetSelectedBodyIndices( sbs );
				PMDView.UpdateView();
			}
			else
			{
				MessageBox.Show( "剛体が選択されていません。" );
			}
		}
		//--Jointリストで選択しているJointを3Dビューで選択する
		public void SelectJointFromForm()
		{
			if ( Form.SelectedJointIndex >= 0 )
			{
				int[] sbs = new int[] { Form.SelectedJointIndex };
				PMDView.SetSelectedJointIndices( sbs );
				PMDView.UpdateView();
			}
			else
			{
				MessageBox.Show( "Jointが選択されていません。" );
			}
		}
		public void CreateCloneMorphFromForm()
		{
			if ( Form.SelectedExpressionIndex >= 0 )
			{
				// Group morphs are refused because the clone wraps the source in a new group
				// morph.
				if ( PMX.Morph[Form.SelectedExpressionIndex].IsGroup )
				{
					MessageBox.Show( "選択したモーフはグループモーフです。" );
					return;
				}
				IPXMorph head = PMX.Morph[Form.SelectedExpressionIndex];
				AddCloneMorph( head.Name );
			}
			else
			{
				MessageBox.Show( "モーフが選択されていません。" );
			}
		}
		//選択した表情から強弱グループ表情を作成する
		public void CreateNegaPosiMorphFromForm()
		{
			if ( Form.SelectedExpressionIndex >= 0 )
			{
				if ( PMX.Morph[Form.SelectedExpressionIndex].IsGroup )
				{
					MessageBox.Show( "選択したモーフはグループモーフです。" );
					return;
				}
				IPXMorph head = PMX.Morph[Form.SelectedExpressionIndex];
				// Each call inserts at the source's current index, so the result is "X-", "X+",
				// "X": the first insert pushes X down, and the second goes in front of it.
				AddNegativeMorph( head.Name );
				AddPositiveMorph( head.Name );
			}
			else
			{
				MessageBox.Show( "モーフが選択されていません。" );
			}
		}
		/// <summary>
		/// Selects in the view every vertex the selected morph moves; a non-vertex morph throws.
		/// </summary>
		public void SelectVertexFromVertexMorph()
		{
			if ( Form.SelectedExpressionIndex >= 0 )
			{

				PMDView.SetSelectedVertexIndices( GetMorphVertexIndexList( PMX.Morph[Form.SelectedExpressionIndex] ).ToArray() );
				PMDView.UpdateView();
			}
			else
			{
				MessageBox.Show( "モーフが選択されていません。" );
			}
		}
		public void CloneBone()
		{
			if ( PMDView.GetSelectedBoneIndices().Length > 0 )
			{
				int[] bIndex = PMDView.GetSelectedBoneIndices();
				for ( int i = 0; i < bIndex.Length; i++ )
				{
					IPXBone b = PMX.Bone[bIndex[i]];
					IPXBone nb = ( IPXBone )b.Clone();
					nb.Name = b.Name + "+";
					nb.NameE = b.NameE + "+";
					// The copy gets "+" added to both names and goes to the end of the list;
					// references to the source are not changed. CloneBody and CloneJoint work the
					// same way.
					PMX.Bone.Add( nb );
				}
			}
			else
			{
				throw new Exception( "Boneが選択されていません。" );
			}
		}
		/// <summary>
		/// Copies each body selected in the view to the end of the body list with "+" on both
		/// names.
		/// </summary>
		public void CloneBody()
		{
			if ( PMDView.GetSelectedBodyIndices().Length > 0 )
			{
				int[] bIndex = PMDView.GetSelectedBodyIndices();
				for ( int i = 0; i < bIndex.Length; i++ )
				{
					IPXBody b = PMX.Body[bIndex[i]];
					IPXBody nb = ( IPXBody )b.Clone();
					nb.Name = b.Name + "+";
					nb.NameE = b.NameE + "+";
					PMX.Body.Add( nb );
				}
			}
			else
			{
				throw new Exception( "Jointが選択されていません。" );
			}
		}
		/// <summary>
		/// Copies each joint selected in the view to the end of the joint list with "+" on both
		/// names.
		/// </summary>
		public void CloneJoint()
		{
			if ( PMDView.GetSelectedJointIndices().Length > 0 )
			{
				int[] bIndex = PMDView.GetSelectedJointIndices();
				for ( int i = 0; i < bIndex.Length; i++ )
				{
					IPXJoint b = PMX.Joint[bIndex[i]];
					IPXJoint nb = ( IPXJoint )b.Clone();
					nb.Name = b.Name + "+";
					nb.NameE = b.NameE + "+";
					PMX.Joint.Add( nb );
				}
			}
			else
			{
				throw new Exception( "Jointが選択されていません。" );
			}
		}
		/// <summary>
		/// Adds, for each selected joint, a copy named with "-" that links the two bodies the other
		/// way round, with limits mirrored and springs cleared.
		/// </summary>
		public void AddReverseJoint()
		{
			if ( PMDView.GetSelectedJointIndices().Length > 0 )
			{
				int[] bIndex = PMDView.GetSelectedJointIndices();
				for ( int i = 0; i < bIndex.Length; i++ )
				{
					IPXJoint b = PMX.Joint[bIndex[i]];
					IPXJoint nb = ( IPXJoint )b.Clone();
					nb.Name = b.Name + "-";
					nb.NameE = b.NameE + "-";
					// Swapping A and B reverses the joint's direction, so the limits below are
					// mirrored to match.
					nb.BodyA = b.BodyB;
					nb.BodyB = b.BodyA;
					// New high is the negated old low and the reverse: angle low (-10,0,0) and
					// high (20,0,0) become low (-20,0,0) and high (10,0,0).
					nb.Limit_AngleHigh = -b.Limit_AngleLow;
					nb.Limit_AngleLow = -b.Limit_AngleHigh;
					nb.Limit_MoveHigh = -b.Limit_MoveLow;
					nb.Limit_MoveLow = -b.Limit_MoveHigh;
					// Both springs are zeroed, so the copy adds no spring force of its own.
					nb.SpringConst_Move = new V3( 0, 0, 0 );
					nb.SpringConst_Rotate = new V3( 0, 0, 0 );
					PMX.Joint.Add( nb );
				}
			}
			else
			{
				throw new Exception( "Jointが選択されていません。" );
			}
		}
		/// <summary>
		/// Like AddReverseJoint but only swaps the bodies; limits and springs are kept as cloned.
		/// </summary>
		public void AddReverseJoint2()
		{
			if ( PMDView.GetSelectedJointIndices().Length > 0 )
			{
				int[] bIndex = PMDView.GetSelectedJointIndices();
				for ( int i = 0; i < bIndex.Length; i++ )
				{
					IPXJoint b = PMX.Joint[bIndex[i]];
					IPXJoint nb = ( IPXJoint )b.Clone();
					nb.Name = b.Name + "-";
					nb.NameE = b.NameE + "-";
					nb.BodyA = b.BodyB;
					nb.BodyB = b.BodyA;
					PMX.Joint.Add( nb );
				}
			}
			else
			{
				throw new Exception( "Jointが選択されていません。" );
			}
		}
		//Bone系---------
		//Bone作成一連---
		//選択している頂点のウエイトをBDEF1に変更
		public void ChangeWeight4BDEF1( IPXBone WeightBone )
		{
			// The vertex selection is read from the PMD view connector.
			if ( PMDView.GetSelectedVertexIndices().Length > 0 )
			{
				// Every selected vertex gets all its weight on WeightBone, with the other slots
				// cleared.
				int[] iVs = PMDView.GetSelectedVertexIndices();
				for ( int i = 0; i < iVs.Length; i++ )
				{
					IPXVertex v = PMX.Vertex[iVs[i]];
					//BDEF1の設定
					//Bone1に紐づけるBoneを指定
					//Bone1の比重0-1
					v.Bone1 = WeightBone;
					v.Weight1 = 1;
					//BDEF2の設定
					//Bone2に紐づけるBoneを指定
					//Bone2の比重0-1
					v.Bone2 = null;
					v.Weight2 = 0;
					//BDEF4の設定
					//Bone3に紐づけるBoneを指定
					//Bone3の比重0-1
					v.Bone3 = null;
					v.Weight3 = 0;
					//Bone4に紐づけるBoneを指定
					//Bone4の比重0-1
					v.Bone4 = null;
					v.Weight4 = 0;
				}
				// Pushes the change to the editor once, after all vertices are set.
				Update();
				return;
			}
			else
			{
				throw new Exception( "頂点が選択されていません。" );
			}
		}
		//選択している頂点のウエイトをBDEF2に変更
		public void ChangeWeight4BDEF2( IPXBone WeightBone, float Weight, IPXBone WeightBone2, float Weight2 )
		{
			// Sets two bones and weights on each selected vertex and clears slots 3 and 4.
			if ( PMDView.GetSelectedVertexIndices().Length > 0 )
			{
				int[] iVs = PMDView.GetSelectedVertexIndices();
				for ( int i = 0; i < iVs.Length; i++ )
				{
					IPXVertex v = PMX.Vertex[iVs[i]];
					//BDEF1の設定
					//Bone1に紐づけるBoneを指定
					//Bone1の比重0-1
					v.Bone1 = WeightBone;
					// The two weights are written as given, without checking that they sum to 1.
					v.Weight1 = Weight;
					//BDEF2の設定
					//Bone2に紐づけるBoneを指定
					//Bone2の比重0-1
					v.Bone2 = WeightBone2;
					v.Weight2 = Weight2;
					//BDEF4の設定
					//Bone3に紐づけるBoneを指定
					//Bone3の比重0-1
					v.Bone3 = null;
					v.Weight3 = 0;
					//Bone4に紐づけるBoneを指定
					//Bone4の比重0-1
					v.Bone4 = null;
					v.Weight4 = 0;
				}
				Update();
				return;
			}
			else
			{
				throw new Exception( "頂点が選択されていません。" );
			}
		}
		//Morph関連-----
		//Vertexモーフが持っているVertexインデックスの取得
		public List<int> GetMorphVertexIndexList( IPXMorph Morph )
		{
			// Returns the model index of each vertex the morph moves, in offset order; non-vertex
			// morphs throw.
			List<int> lis = new List<int>();
			if ( Morph.IsVertex )
			{
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					// Each offset scans the whole vertex list, so the cost is offsets times
					// vertices; vertices not in the model add nothing.
					for ( int j = 0; j < PMX.Vertex.Count; j++ )
					{
						if ( vmo.Vertex == PMX.Vertex[j] )
						{
							lis.Add( j );
						}
					}
				}
				return lis;
			}
			else
			{
				throw new Exception( Morph.Name + "は頂点モーフではありません。" );
			}
		}
		//面リストの取得
		public List<IPXFace> GetFaceList()
		{
			// All faces of all materials, material by material.
			List<IPXFace> list = new List<IPXFace>();
			for ( int i = 0; i < PMX.Material.Count; i++ )
			{
				for ( int j = 0; j < PMX.Material[i].Faces.Count; j++ )
				{
					list.Add( PMX.Material[i].Faces[j] );
				}
			}
			return list;
		}
		//Vertexモーフが持っているVertexの取得
		public List<IPXVertex> GetMorphVertexList( IPXMorph Morph )
		{
			// Vertices in offset order; a vertex listed twice in the morph appears twice.
			List<IPXVertex> lis = new List<IPXVertex>();
			if ( Morph.IsVertex )
			{
				for ( int i = 0; i < Morph.Offsets.Count; i++ )
				{
					IPXVertexMorphOffset vmo = ( IPXVertexMorphOffset )Morph.Offsets[i];
					lis.Add( vmo.Vertex );
				}
				return lis;
			}
			else
			{
				throw new Exception( Morph.Name + "は頂点モーフではありません。" );
			}
		}
		//Index---
		public int GetMaterialIndex( string MaterialName, int e = 0 )
		{
			// First material whose Name matches; e as in GetJointIndex.
			for ( int i = 0; i < PMX.Material.Count; i++ )
			{
				if ( PMX.Material[i].Name == MaterialName )
				{
					return i;
				}
			}
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( MaterialName + "材質が存在しません。" );
			}
		}
		/// <summary>
		/// First bone whose Name matches; nearly every method here relies on this, so duplicate
		/// bone names always resolve to the earlier bone.
		/// </summary>
		public int GetBoneIndex( string BoneName, int e = 0 )
		{
			for ( int i = 0; i < PMX.Bone.Count; i++ )
			{
				if ( PMX.Bone[i].Name == BoneName )
				{
					return i;
				}
			}
			// Only e == 0 returns -1; callers pass 1 or -1 when a missing bone must stop the work.
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( BoneName + "ボーンが存在しません。" );
			}
		}
		/// <summary>
		/// First morph whose Name matches; e as in GetJointIndex.
		/// </summary>
		public int GetMorphIndex( string MorphName, int e = 0 )
		{
			for ( int i = 0; i < PMX.Morph.Count; i++ )
			{
				if ( PMX.Morph[i].Name == MorphName )
				{
					return i;
				}
			}
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( MorphName + "表情が存在しません。" );
			}
		}
		/// <summary>
		/// Searches the display frames by Name.
		/// </summary>
		public int GetFrameIndex( string Frame, int e = 0 )
		{
			for ( int i = 0; i < PMX.Node.Count; i++ )
			{
				if ( PMX.Node[i].Name == Frame )
				{
					return i;
				}
			}
			if ( e == 0 )
			{
				return -1;
			}
			else
			{
				throw new Exception( Frame + "表示枠が存在しません。" );
			}
		}
		/// <summary>
		/// Position of a bone within a frame's items, compared by bone name; -1 when the frame, the
		/// bone or the item is missing, with a message for the first two.
		/// </summary>
		public int GetBoneFrameItemIndex( string Frame, string BoneName )
		{
			int iD1 = GetFrameIndex( Frame );
			if ( iD1 >= 0 )
			{
				IPXNode n = PMX.Node[iD1];
				int iD2 = GetBoneIndex( BoneName );
				if ( iD2 >= 0 )
				{
					for ( int i = 0; i < n.Items.Count; i++ )
					{
						// Every item is read as a bone item, so this is meant for bone frames, not
						// the expression frame.
						if ( n.Items[i].BoneItem.Bone.Name == BoneName )
						{
							return i;
						}
					}
					return -1;
				}
				else
				{
					MessageBox.Show( BoneName + "が存在しません。" );
					return -1;
				}
			}
			else
			{
				MessageBox.Show( Frame + "が存在しません。" );
				return -1;
			}
		}
		//ボーン関連
		//ToBoneになっているかどうか
		public bool IsToBone( IPXBone Bone )
		{
			// True only when ToBone is set and ToOffset is zero, the state SetToBone leaves.
			if ( Bone.ToBone == null )
			{
				return false;
			}
			// A ToBone with a nonzero offset counts as an offset tail, so tail lookups then use
			// the offset.
			if ( Bone.ToOffset.X == 0 && Bone.ToOffset.Y == 0 && Bone.ToOffset.Z == 0 )
			{
				return true;
			}
			return false;
		}
		//ToBone相対表示をBoneに相対表示する
		public void SetToBone( IPXBone Bone, IPXBone ToBone )
		{
			// Zeroing the offset makes IsToBone report this bone as pointing at ToBone.
			Bone.ToBone = ToBone;
			Bone.ToOffset = new V3( 0, 0, 0 );
		}
		//対象ボーンからの絶対表示にする
		public void SetNullToBone( IPXBone Bone )
		{
			// Clears both, leaving the bone with a zero offset tail.
			Bone.ToBone = null;
			Bone.ToOffset = new V3( 0, 0, 0 );
		}
		//ToBone相対表示をToOffsetに相対表示する
		public void SetToOffset( IPXBone Bone, V3 Offset )
		{
			// Clears ToBone so the tail comes from the offset alone.
			Bone.ToBone = null;
			Bone.ToOffset = Offset;
		}
		//表示OFF/操作OFFにする
		public void SetUnseen( IPXBone Bone )
		{
			Bone.Visible = false;//表示OFF
			Bone.Controllable = false;//操作不可
		}
		//表示ON/操作ONにする
		public void SetSeen( IPXBone Bone )
		{
			Bone.Visible = true;//表示ON
			Bone.Controllable = true;//操作可能
		}
		//移動ON/回転ONにする
		public void SetTranslation( IPXBone Bone )
		{
			Bone.IsTranslation = true;
			Bone.IsRotation = true;
		}
		//移動OFF/回転ONにする
		public void SetRotation( IPXBone Bone )
		{
			// Turn only; SetTranslation and SetRT both turn move and rotation on.
			Bone.IsTranslation = false;
			Bone.IsRotation = true;
		}
		//移動ON/回転ONにする
		public void SetRT( IPXBone Bone )
		{
			Bone.IsTranslation = true;
			Bone.IsRotation = true;
		}
		//名前で親子付与
		public void AddAppendByName( string BoneName, string appendBoneName, float ratio, int AppendType )
		{
			// Missing bones are skipped without a message; AppendType 0 is rotation and move, 1
			// rotation only, 2 move only, and other values do nothing.
			int iD = GetBoneIndex( BoneName );
			if ( iD >= 0 )
			{
				IPXBone b = PMX.Bone[iD];
				int iD2 = GetBoneIndex( appendBoneName );
				if ( iD2 >= 0 )
				{
					IPXBone b2 = PMX.Bone[iD2];
					switch ( AppendType )
					{
						case 0:
							SetAppend( b, b2, ratio );
							break;
						case 1:
							SetAppendRotation( b, b2, ratio );
							break;
						case 2:
							SetAppendTranslation( b, b2, ratio );
							break;
						default:
							break;
					}
				}
			}
		}
		//親子付与
		public void SetAppend( IPXBone Bone, IPXBone AppendBone, float Ratio )
		{
			// Copies both rotation and movement of AppendBone scaled by Ratio; SetAppendRotation
			// and SetAppendTranslation copy only one.
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = true;//付与(回転)をON
			Bone.IsAppendTranslation = true;//付与(移動)をON
		}
		//親子解除
		public void SetNullAppend( IPXBone Bone )
		{
			Bone.AppendParent = null;
			Bone.AppendRatio = 0;
			Bone.IsAppendRotation = false;//付与(回転)をOFF
			Bone.IsAppendTranslation = false;//付与(移動)をOFF
		}
		//回転付与親子付
		public void SetAppendRotation( IPXBone Bone, IPXBone AppendBone, float Ratio )
		{
			// Rotation-only append, used for the helper bones of the IK rigs above.
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = true;//付与(回転)をON
			Bone.IsAppendTranslation = false;//付与(移動)をOFF
		}
		//移動付与親子付
		public void SetAppendTranslation( IPXBone Bone, IPXBone AppendBone, float Ratio )
		{
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = false;//付与(回転)をOFF
			Bone.IsAppendTranslation = true;//付与(移動)をON
		}

		//ターゲットボーンを作成する
		public IPXBone CreateTargetBone( string BoneName, string TargetBoneName )
		{
			// Makes a tail bone for the named bone: a clone placed at the bone's position plus its
			// ToOffset, parented to it, hidden but selectable, rotate only, same level. The result
			// is not added to the model.
			int iD1 = GetBoneIndex( BoneName, 1 );//ボーンを探す
			V3 v3;
			IPXBone b = PMX.Bone[iD1];
			IPXBone tb = ( IPXBone )b.Clone();
			V3 sv3 = b.Position;
			v3 = PMX.Bone[iD1].ToOffset;
			tb.Name = TargetBoneName;
			tb.Parent = b;
			// Position (0,10,0) with ToOffset (0,1,0) gives (0,11,0).
			tb.Position.X = sv3.X + v3.X;
			tb.Position.Y = sv3.Y + v3.Y;
			tb.Position.Z = sv3.Z + v3.Z;
			tb.ToBone = null;
			tb.ToOffset = new V3( 0, 0, 0 );
			// Hidden yet controllable, with IK, axis limit, local axes and append off.
			tb.Visible = false;
			tb.Controllable = true;
			tb.IsRotation = true;
			tb.IsTranslation = false;
			tb.Level = b.Level;
			tb.IsLocalFrame = false;
			tb.IsIK = false;
			tb.IsFixAxis = false;
			tb.IsAppendRotation = false;
			tb.IsAppendTranslation = false;
			tb.IsAfterPhysics = false;
			return tb;
		}
		//ターゲットボーンを削除する
		public void RemoveTargetBone( string BoneName )
		{

		}
		//ボーンのリネーム
		public void RenameBone( string BoneName, string ToName )
		{
			// Renames only when the old name exists and the new one is free, showing a message
			// otherwise.
			int iC1 = GetBoneIndex( BoneName, 0 );
			int iC2 = GetBoneIndex( ToName, 0 );
			if ( iC1 >= 0 )
			{
				if ( iC2 == -1 )
				{
					IPXBone b = PMX.Bone[iC1];
					b.Name = ToName;
				}
				else
				{
					MessageBox.Show( ToName + "と同一名称のボーンがあるので名前の変更は行いません。" );
				}
			}
			else
			{
				MessageBox.Show( BoneName + "が存在しません。" );
			}
		}
		/// <summary>
		/// Renames the given bone only when no bone already uses ToName.
		/// </summary>
		public void SetName( IPXBone Bone, string ToName )
		{
			int iC2 = GetBoneIndex( ToName, 0 );
			if ( iC2 == -1 )
			{
				Bone.Name = ToName;
			}
			else
			{
				MessageBox.Show( ToName + "と同一名称のボーンがあるので名前の変更は行いません。" );
			}
		}
		//対象ボーンのローカル軸をToBoneに向けながら並行な設定をします。
		public void SetLocalAxis( IPXBone Bone )
		{
			// Points the local X axis from the bone to its tail and takes world Z as the second
			// axis; from (0,0,0) to (3,4,0) the length is 5 and X becomes (0.6,0.8,0).
			if ( Bone.ToBone != null )//PointIt用
			{
				IPXBone tb = Bone.ToBone;
				float f1 = tb.Position.X - Bone.Position.X;
				float f2 = tb.Position.Y - Bone.Position.Y;
				float f3 = tb.Position.Z - Bone.Position.Z;
				// A tail at the bone's own position makes the length 0, and the float divisions
				// then give NaN components.
				float f4 = ( float )Math.Sqrt( f1 * f1 + f2 * f2 + f3 * f3 );
				V3 x = new V3( f1 / f4, f2 / f4, f3 / f4 );
				V3 z = Vector3.UnitZ;
				Bone.SetLocalAxis( x, z );
				Bone.IsLocalFrame = true;
			}
			else//ToOffset用
			{
				// The position terms cancel, so this is just the ToOffset, normalised below.
				float f1 = Bone.ToOffset.X + Bone.Position.X - Bone.Position.X;
				float f2 = Bone.ToOffset.Y + Bone.Position.Y - Bone.Position.Y;
				float f3 = Bone.ToOffset.Z + Bone.Position.Z - Bone.Position.Z;
				// Normal/20 offsets from the vertex-bone methods normalise back to the unit
				// normal.
				float f4 = ( float )Math.Sqrt( f1 * f1 + f2 * f2 + f3 * f3 );
				V3 x = new V3( f1 / f4, f2 / f4, f3 / f4 );
				V3 z = Vector3.UnitZ;
				Bone.SetLocalAxis( x, z );
				Bone.IsLocalFrame = true;
			}
		}
		//ボーンのローカル軸を実際のボーン位置ベースから取得する
		public void GetLocalAxis( IPXBone Bone, out V3 x, out V3 z )
		{
			// Same axis rule as SetLocalAxis, but returns the axes instead of setting them, and
			// takes the tail from GetTargetBonePosition.
			V3 p = new V3();
			if ( IsToBone( Bone ) )
			{
				p = Bone.ToBone.Position;
			}
			else
			{
				GetTargetBonePosition( Bone, out p );
			}
			float f1 = p.X - Bone.Position.X;
			float f2 = p.Y - Bone.Position.Y;
			float f3 = p.Z - Bone.Position.Z;
			float f4 = ( float )Math.Sqrt( f1 * f1 + f2 * f2 + f3 * f3 );
			x = new V3( f1 / f4, f2 / f4, f3 / f4 );
			z = Vector3.UnitZ;
		}
		//4.2用float.X関連MMDFloat3X用ね
		public void SetLocalAxis4MMDEx( IPXBone Bone )
		{
			// Negates the bone's local Z axis while keeping X; only bones with local axes on are
			// changed.
			if ( Bone.IsLocalFrame )
			{
				V3 x, y, z;
				Bone.GetLocalAxis( out x, out y, out z );
				Bone.SetLocalAxis( x, -z );//3Dビューでみるとおかしく見える（裏表が逆になっている？）
			}
		}
		//ボーンリストのToBone/ToOffsetから次のボーンの座標を取得する
		public void GetTargetBonePosition( IPXBone Bone, out V3 p )
		{
			// ToBone position when IsToBone holds, otherwise position plus ToOffset: (1,2,3) with
			// offset (0,-1,0) gives (1,1,3).
			V3 bp = Bone.Position;
			if ( IsToBone( Bone ) )
			{
				p = Bone.ToBone.Position;
			}
			else
			{
				V3 to = Bone.ToOffset;
				p = new V3( bp.X + to.X, bp.Y + to.Y, bp.Z + to.Z );
			}
		}
		//軸固定
		public void ChangeFixAxis( string BoneName, string type )
		{
			// Looks up the bone by name and applies SetFixAxis; a missing bone only shows a
			// message.
			int iH1 = GetBoneIndex( BoneName, 0 );
			if ( iH1 >= 0 )
			{
				IPXBone b = PMX.Bone[iH1];
				SetFixAxis( b, type );
			}
			else
			{
				MessageBox.Show( BoneName + "が存在しません。" );
			}
		}
		public void SetFixAxis( IPXBone Bone, string type )
		{
			// The limit is turned on before the type is checked, so an unknown type leaves it on
			// with FixAxis unchanged.
			Bone.IsFixAxis = true;
			V3 x, y, z;
			switch ( type )
			{
				case "GX":
					Bone.FixAxis = Vector3.UnitX;
					break;
				case "GY":
					Bone.FixAxis = Vector3.UnitY;
					break;
				case "GZ":
					Bone.FixAxis = Vector3.UnitZ;
					break;
				case "LX":
					Bone.GetLocalAxis( out x, out y, out z );
					Bone.FixAxis = x;
					break;
				case "LY":
					Bone.GetLocalAxis( out x, out y, out z );
					Bone.FixAxis = y;
					break;
				case "LZ":
					Bone.GetLocalAxis( out x, out y, out z );
					Bone.FixAxis = z;
					break;
				default:
					break;
			}
		}
		//Morph
		//Morph作成系
		//表情の追加
		public void AddMorph( string MorphName,
							string MorphNameE,
							MorphKind kind,
							int panel,
							int position )
		{
			// Inserts a new empty morph at position only if no morph has that name; otherwise only
			// a message is shown.
			int iI1 = GetMorphIndex( MorphName, 0 );
			if ( iI1 == -1 )
			{
				IPXMorph m = PEStaticBuilder.Pmx.Morph();
				m.Name = MorphName;
				m.NameE = MorphNameE;
				m.Kind = kind;
				m.Panel = panel;
				PMX.Morph.Insert( position, m );
			}
			else
			{
				MessageBox.Show( MorphName + "が既に存在します。" );
			}
		}
		//Vertexモーフの半分のサイズモーフを作成する
		public void CreateHalfMorph( string MorphName )
		{
			// Splits a vertex morph into "<name>R" with X <= 0 offsets and "<name>L" with X > 0
			// offsets, puts both right after the source and adds both to the expression frame.
			int iI1 = GetMorphIndex( MorphName, 0 );
			if ( iI1 >= 0 )
			{
				IPXMorph mor = PMX.Morph[iI1];
				IPXMorph mor1 = ( IPXMorph )PMX.Morph[iI1].Clone();
				IPXMorph mor2 = ( IPXMorph )PMX.Morph[iI1].Clone();
				mor1.Name = MorphName + "R";
				mor1.Offsets.Clear();
				mor2.Name = MorphName + "L";
				mor2.Offsets.Clear();
				if ( mor.Kind == MorphKind.Vertex )
				{
					for ( int i = 0; i < mor.Offsets.Count; i++ )
					{
						IPXVertexMorphOffset vm = ( IPXVertexMorphOffset )mor.Offsets[i];
						// A vertex at exactly X = 0 goes to the R half.
						if ( vm.Vertex.Position.X > 0 )
						{
							mor2.Offsets.Add( vm );
						}
						else
						{
							mor1.Offsets.Add( vm );
						}
					}
					// Both inserts use the same index, so the order becomes source, L, R; the
					// frame gets R then L at its end.
					PMX.Morph.Insert( iI1 + 1, mor1 );
					PMX.Morph.Insert( iI1 + 1, mor2 );
					AddMorphFrameItem( mor1.Name );
					AddMorphFrameItem( mor2.Name );
					MessageBox.Show( mor1.Name + "/" + mor2.Name + "を作成しました。" );
				}
				else
				{
					MessageBox.Show( "この処理は頂点モーフ用です。" );
				}
			}
			else
			{
				MessageBox.Show( MorphName + "が存在しません。" );
			}
		}
		//指定したモーフの直前にクローンを作成する
		public void CloneMorph( string MorphName )
		{
			// Inserts a copy named "+<name>" just before the source, so the source moves down by
			// one.
			int iI1 = GetMorphIndex( MorphName, 0 );
			if ( iI1 >= 0 )
			{
				IPXMorph mor = ( IPXMorph )PMX.Morph[iI1].Clone();
				mor.Name = "+" + mor.Name;
				PMX.Morph.Insert( iI1, mor );
			}
			else
			{
				MessageBox.Show( MorphName + "が存在しません。" );
			}
		}
		//Bone作成系

		//Boneモーフを追加
		public void AddBoneMorph( string name,
							string nameE,
							int panel,
							int position )
		{
			// Adds an empty bone morph through AddMorph, with the same duplicate rule.
			AddMorph( name, nameE,
						MorphKind.Bone,
						panel,
						position );
		}
		//Boneモーフの要素を追加
		public void AddBoneMorphItem( string MorphName,
								string BoneName,
								 Q rotation,
								 V3 translation )
		{
			// Adds one bone entry to an existing bone morph; a missing morph or bone, or a morph
			// of another kind, only shows a message.
			int iI1 = GetMorphIndex( MorphName, 0 );
			if ( iI1 >= 0 )
			{
				int iI2 = GetBoneIndex( BoneName, 0 );
				if ( iI2 >= 0 )
				{
					IPXMorph morImpl = PMX.Morph[iI1];
					if ( morImpl.Kind == MorphKind.Bone )
					{
						IPXBoneMorphOffset bmoImpl = PEStaticBuilder.Pmx.BoneMorphOffset();
						bmoImpl.Bone = PMX.Bone[iI2];
						bmoImpl.Rotation = rotation;
						bmoImpl.Translation = translation;
						morImpl.Offsets.Add( bmoImpl );
					}
					else
					{
						MessageBox.Show( "モーフの種類が間違っています。" );
					}
				}
				else
				{
					MessageBox.Show( BoneName + "が存在しません。" );
				}
			}
			else
			{
				MessageBox.Show( MorphName + "が存在しません。" );
			}
		}
		//グループモーフを追加
		public void AddGroupMorph(
							string GroupMorphName,
							string GroupMorphNameE,
							int panel,
							int position )
		{
			AddMorph( GroupMorphName, GroupMorphNameE,
						MorphKind.Group,
						panel,
						position );
		}
		//グループモーフの要素を追加
		public bool AddGroupMorphItem( string GroupMorphName,
								  string MorphName,
								  float ratio )
		{
			// Adds one entry to an existing group morph and returns true; every failure shows a
			// message and returns false.
			int iI1 = GetMorphIndex( GroupMorphName, 0 );
			if ( iI1 >= 0 )
			{
				int iI2 = GetMorphIndex( MorphName, 0 );
				if ( iI2 >= 0 )
				{
					IPXMorph morImpl = PMX.Morph[iI1];
					if ( morImpl.Kind == MorphKind.Group )
					{
						IPXGroupMorphOffset gm = PEStaticBuilder.Pmx.GroupMorphOffset();
						gm.Morph = PMX.Morph[iI2];
						gm.Ratio = ratio;
						morImpl.Offsets.Add( gm );
						return true;
					}
					MessageBox.Show( "モーフの種類が間違っています。" );
				}
				else
				{
					MessageBox.Show( MorphName + "が存在しません。" );
				}
			}
			else
			{
				MessageBox.Show( GroupMorphName + "が存在しません。" );
			}
			return false;
		}
		//表示枠を追加
		public void AddMorphFrameItem( string MorphName )
		{
			// Appends the morph to the end of the expression frame, without checking whether it is
			// already there.
			int iI2 = GetMorphIndex( MorphName, 0 );
			if ( iI2 >= 0 )
			{
				IPXNodeItem _no = PEStaticBuilder.Pmx.MorphNodeItem( PMX.Morph[iI2] );
				PMX.ExpressionNode.Items.Add( _no );
			}
		}
		//表示枠の要素から除く
		public void DelMorphFrameItem( string MorphName )
		{
			// Takes the named morph's entries out of the expression frame.
			for ( int i = 0; i < PMX.ExpressionNode.Items.Count; i++ )
			{
				if ( PMX.ExpressionNode.Items[i].MorphItem.Morph.Name == MorphName )
				{
					PMX.ExpressionNode.Items.Remove( PMX.ExpressionNode.Items[i] );
				}
			}
		}
		//表示枠系----

		//表示枠を追加
		public void AddBoneFrame( string Frame )
		{
			// Adds an empty frame at the end only if no frame has that name.
			int iD1 = GetFrameIndex( Frame, 0 );
			if ( iD1 == -1 )
			{
				IPXNode node = PEStaticBuilder.Pmx.Node();
				node.Name = Frame;
				PMX.Node.Add( node );
			}
		}
		//表示枠を削除
		public void DelBoneFrame( string Frame )
		{
			// Removes the first frame with that name, if any.
			int iD1 = GetFrameIndex( Frame, 0 );
			if ( iD1 >= 0 )
			{
				IPXNode node = PMX.Node[iD1];
				PMX.Node.Remove( node );
			}
		}
		//表示枠を初期化
		public bool ClearBoneFrame( string Frame )
		{
			// Empties the frame's items and then removes the frame; returns whether it was found.
			int iD1 = GetFrameIndex( Frame, 0 );
			if ( iD1 >= 0 )
			{
				IPXNode node = PMX.Node[iD1];
				node.Items.Clear();
				PMX.Node.Remove( node );
				return true;
			}
			return false;
		}
		//表示枠にボーンを追加
		public void AddBoneFrameItem( string Frame, string BoneName )
		{
			// Appends the bone at the end of the frame; both frame and bone must exist or a
			// message appears.
			int iD1 = GetFrameIndex( Frame, 0 );
			if ( iD1 >= 0 )
			{
				int iD2 = GetBoneIndex( BoneName, 0 );
				if ( iD2 >= 0 )
				{
					IPXNode node = PMX.Node[iD1];
					IPXBoneNodeItem bone = PEStaticBuilder.Pmx.BoneNodeItem();
					bone.Bone = PMX.Bone[iD2];
					node.Items.Add( bone );
				}
				else
				{
					MessageBox.Show( BoneName + "が存在しません。" );
				}
			}
			else
			{
				MessageBox.Show( Frame + "が存在しません。" );
			}
		}

		//挿入
		//都合が良い位置に座標(IPXBoneは挿入位置を気にしなくて大丈夫だった)
		public void UpperInsertBone( IPXBone Bone, IPXBone TargetBone )
		{
			( ( IList<IPXBone> )( PMX.Bone ) ).Insert( ( ( IList<IPXBone> )( PMX.Bone ) ).IndexOf( TargetBone ), Bone );
		}
		//都合が良い位置に座標(IPXBoneは挿入位置を気にしなくて大丈夫だった)
		public void LowerInsertBone( IPXBone Bone, IPXBone TargetBone )
		{
			( ( IList<IPXBone> )( PMX.Bone ) ).Insert( ( ( IList<IPXBone> )( PMX.Bone ) ).IndexOf( TargetBone ) + 1, Bone );
		}
		//都合が良い位置に挿入
		public void UpperInsertMorph( IPXMorph MorphItem, IPXMorph TargetMorphItem )
		{
			// Inserts before the target: [A, T, C] becomes [A, M, T, C]; the bone insert helpers
			// above work the same way.
			PMX.Morph.Insert( PMX.Morph.IndexOf( TargetMorphItem ), MorphItem );
		}
		//都合が良い位置に挿入
		public void LowerInsertMorph( IPXMorph MorphItem, IPXMorph TargetMorphItem )
		{
			// Inserts after the target: [A, T, C] becomes [A, T, M, C].
			PMX.Morph.Insert( PMX.Morph.IndexOf( TargetMorphItem ) + 1, MorphItem );
		}
		//指定ボーンの直近上に指定ボーンを挿入
		public void UpperInsertBoneFrameItem( string Frame, IPXBone Bone, IPXBone TargetBone )
		{
			// Puts the bone just before the target bone in the frame; both bones must be in the
			// model.
			int iD1 = GetFrameIndex( Frame, 0 );
			if ( iD1 >= 0 )
			{
				if ( GetBoneIndex( Bone.Name, 0 ) >= 0 &&
					GetBoneIndex( TargetBone.Name, 0 ) >= 0 )
				{
					IPXNode node = PMX.Node[iD1];
					IPXBoneNodeItem bone = PEStaticBuilder.Pmx.BoneNodeItem();
					bone.Bone = Bone;
					// A target missing from the frame gives -1, which Math.Max turns into 0, so
					// the bone goes to the front.
					node.Items.Insert( Math.Max( GetBoneFrameItemIndex( Frame, TargetBone.Name ), 0 ), bone );
				}
			}
			else
			{
				MessageBox.Show( Frame + "が存在しません。" );
			}
		}
		//指定ボーンの直近下に指定ボーンを挿入
		public void LowerInsertBoneFrameItem( string Frame, IPXBone Bone, IPXBone TargetBone )
		{
			int iD1 = GetFrameIndex( Frame, 0 );
			if ( iD1 >= 0 )
			{
				if ( GetBoneIndex( Bone.Name, 0 ) >= 0 &&
					GetBoneIndex( TargetBone.Name, 0 ) >= 0 )
				{
					IPXNode node = PMX.Node[iD1];
					IPXBoneNodeItem bone = PEStaticBuilder.Pmx.BoneNodeItem();
					bone.Bone = Bone;
					// A missing target gives -1 + 1 = 0, so this also puts the bone at the front.
					node.Items.Insert( GetBoneFrameItemIndex( Frame, TargetBone.Name ) + 1, bone );
				}
			}
			else
			{
				MessageBox.Show( Frame + "が存在しません。" );
			}
		}
		//指定の表示枠から指定ボーンを削除
		public void DelBoneFrameItem( string Frame, string BoneName )
		{
			// Removes the bone's entry from the frame when both frame and entry are found.
			int iD1 = GetFrameIndex( Frame, 0 );
			if ( iD1 >= 0 )
			{
				int iD2 = GetBoneFrameItemIndex( Frame, BoneName );
				if ( iD2 >= 0 )
				{
					IPXNode node = PMX.Node[iD1];
					node.Items.Remove( PMX.Node[iD1].Items[iD2] );
				}
			}
		}

		//モーフ系---------

		//元のモーフからの複製　頂点モーフ・Boneモーフバージョン
		public void AddCloneMorph( string MorphName )
		{
			string NewName = "+" + MorphName;
			// Wraps the source in a group morph "+<name>" at ratio 1, inserted at the source's
			// index so it sits just before it.
			int idx = GetMorphIndex( MorphName );
			if ( idx >= 0 )
			{
				int panel = PMX.Morph[idx].Panel;
				//1
				AddGroupMorph( NewName, "", panel, idx );
				//2
				AddGroupMorphItem( NewName, MorphName, 1f );

			}
		}
		//元のモーフから+0.5倍グループモーフ作成
		public void AddPositiveMorph( string MorphName )
		{
			// Group morph "<name>+" driving the source at ratio 0.5, inserted just before it.
			string NewName = MorphName + "+";
			int idx = GetMorphIndex( MorphName );
			if ( idx >= 0 )
			{
				int panel = PMX.Morph[idx].Panel;
				//1
				AddGroupMorph( NewName, "", panel, idx );
				//2
				AddGroupMorphItem( NewName, MorphName, 0.5f );

			}
		}
		//元のモーフから-0.5倍グループモーフ作成
		public void AddNegativeMorph( string MorphName )
		{
			// Group morph "<name>-" driving the source at ratio -0.5, so it moves the vertices
			// half way the opposite way.
			string NewName = MorphName + "-";
			int idx = GetMorphIndex( MorphName );
			if ( idx >= 0 )
			{
				int panel = PMX.Morph[idx].Panel;
				//1
				AddGroupMorph( NewName, "", panel, idx );
				//2
				AddGroupMorphItem( NewName, MorphName, -0.5f );

			}
		}


		//IK系--
		//IKを付与する
		private void AddIK( IPXBone Bone, IPXBone TargetBone, float Angle = 1, int LoopCount = 20 )
		{
			// Turns the bone into an IK bone with the given angle, loop count and target; existing
			// links are kept.
			Bone.IsIK = true;
			Bone.IK.Angle = Angle;
			Bone.IK.LoopCount = LoopCount;
			Bone.IK.Target = TargetBone;
		}
		//IKの作用先ボーンを変更
		private void UpdateIKTarget( IPXBone Bone, IPXBone TargetBone )
		{
			// Changes only the target; links and settings stay.
			Bone.IK.Target = TargetBone;
		}
		//IKリンクを作成する
		private void AddIKLink( IPXBone Bone, IPXBone LinkBone )
		{
			// Appends an unlimited link, so links run in the order they are added.
			IPXIKLink lnk = PEStaticBuilder.Pmx.IKLink();
			lnk.Bone = LinkBone;
			Bone.IK.Links.Add( lnk );
		}
		//IKリンクを作成する　制限付き
		private void AddIKLinkLimit( IPXBone Bone, IPXBone LinkBone, V3 LimitHigh, V3 LimitLow )
		{
			IPXIKLink lnk = PEStaticBuilder.Pmx.IKLink();
			lnk.Bone = LinkBone;
			lnk.IsLimit = true;
			// Limits are given in degrees and stored in radians, e.g. 10 becomes about 0.1745.
			lnk.High = Vector3.Deg2Rad( LimitHigh );
			lnk.Low = Vector3.Deg2Rad( LimitLow );
			Bone.IK.Links.Add( lnk );
		}
	}
}
