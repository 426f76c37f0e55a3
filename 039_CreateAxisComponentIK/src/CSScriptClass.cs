/*
 * Adds a three-axis IK rig to the bone selected in the host's form, and provides helper methods
 * for bones, IK links, display frames and append settings in the current PMX model. Run fills the
 * public fields from the host's connector, builds three groups of three bones, inserts them after
 * the selected bone, then calls Update to push the model back and refresh the views. Most helpers
 * read PMX, builder or connect, so they only work after Run has set those fields. Lookups are by
 * name and return the first match, either returning -1 or throwing, depending on their e argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;

namespace CreateAxisComponentIK
{
	public class CSScriptClass : PEPlugin.PEPluginClass
	{
		/// <summary>
		/// Host handles filled at the start of each Run; every helper that touches the model goes
		/// through PMX, builder or connect.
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

		public CSScriptClass()
			: base()
		{
			m_option = new PEPluginOption( false, true, "[BONE] XYZ軸成分分解IKの作成" );
		}

		public override void Run( IPERunArgs args )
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

				// A negative SelectedBoneIndex means no bone is chosen, so only a message is shown
				// and the model is left unchanged.
				if ( Form.SelectedBoneIndex >= 0 ) {
					IPXBone Bone = PMX.Bone[Form.SelectedBoneIndex];
					// Each group's single IK link is limited to the range between min and max on
					// one component only, while the other two components of both limits stay 0.
					float min = Q.DegToRad( -179 );
					float max = Q.DegToRad( 179 );
					float length = 1.0f;
					int lp = 3;
					float ang = 3.0f;

					// Group layout, repeated for y and z: the IK bone is a translatable child of
					// Bone, offset by length; the upper bone sits at Bone's position under Bone's
					// parent; the target is the upper bone's child at the same offset as the IK
					// bone. The IK chases the target with the upper bone as its only link.
					IPXBone XBone = (IPXBone)builder.SC.Bone();
					IPXBone XUpperBone = (IPXBone)builder.SC.Bone();
					IPXBone XUpperToBone = (IPXBone)builder.SC.Bone();

					XBone.Name = Bone.Name + "xIK";
					XBone.Position = Bone.Position + new V3( 0, 0, length );
					XBone.Parent = Bone;
					XBone.IsRotation = true;
					XBone.IsTranslation = true;
					XBone.Level = Bone.Level;

					XUpperBone.Name = Bone.Name + "x+";
					XUpperBone.Position = Bone.Position;
					XUpperBone.Parent = Bone.Parent;
					XUpperBone.IsTranslation = false;
					XUpperBone.IsRotation = true;
					XUpperBone.Level = Bone.Level;
					XUpperBone.ToBone = XUpperToBone;

					XUpperToBone.Name = Bone.Name + "xTgt";
					XUpperToBone.Position = Bone.Position + new V3( 0, 0, length );
					XUpperToBone.Parent = XUpperBone;
					XUpperToBone.IsRotation = true;
					XUpperToBone.IsTranslation = false;
					XUpperToBone.Level = Bone.Level;
					XUpperToBone.Visible = false;
					XUpperToBone.Controllable = false;

					AddIK( XBone, XUpperToBone, ang, lp );
					AddIKLinkLimit( XBone, XUpperBone, new V3( max, 0, 0 ), new V3( min, 0, 0 ) );

					// The y group is offset along X and limited on the Y component; the z group
					// below is offset along Y and limited on Z; the x group above is offset along
					// Z and limited on X.
					IPXBone YBone = (IPXBone)builder.SC.Bone();
					IPXBone YUpperBone = (IPXBone)builder.SC.Bone();
					IPXBone YUpperToBone = (IPXBone)builder.SC.Bone();

					YBone.Name = Bone.Name + "yIK";
					YBone.Position = Bone.Position + new V3( length, 0, 0 );
					YBone.Parent = Bone;
					YBone.IsRotation = true;
					YBone.IsTranslation = true;
					YBone.Level = Bone.Level;

					YUpperBone.Name = Bone.Name + "y+";
					YUpperBone.Position = Bone.Position;
					YUpperBone.Parent = Bone.Parent;
					YUpperBone.IsTranslation = false;
					YUpperBone.IsRotation = true;
					YUpperBone.Level = Bone.Level;
					YUpperBone.ToBone = YUpperToBone;

					YUpperToBone.Name = Bone.Name + "yTgt";
					YUpperToBone.Position = Bone.Position + new V3( length, 0, 0 );
					YUpperToBone.Parent = YUpperBone;
					YUpperToBone.IsRotation = true;
					YUpperToBone.IsTranslation = false;
					YUpperToBone.Level = Bone.Level;
					YUpperToBone.Visible = false;
					YUpperToBone.Controllable = false;

					AddIK( YBone, YUpperToBone, ang, lp );
					AddIKLinkLimit( YBone, YUpperBone, new V3( 0, max, 0 ), new V3( 0, min, 0 ) );

					IPXBone ZBone = (IPXBone)builder.SC.Bone();
					IPXBone ZUpperBone = (IPXBone)builder.SC.Bone();
					IPXBone ZUpperToBone = (IPXBone)builder.SC.Bone();

					ZBone.Name = Bone.Name + "zIK";
					ZBone.Position = Bone.Position + new V3( 0, length, 0 );
					ZBone.Parent = Bone;
					ZBone.IsRotation = true;
					ZBone.IsTranslation = true;
					ZBone.Level = Bone.Level;

					ZUpperBone.Name = Bone.Name + "z+";
					ZUpperBone.Position = Bone.Position;
					ZUpperBone.Parent = Bone.Parent;
					ZUpperBone.IsTranslation = false;
					ZUpperBone.IsRotation = true;
					ZUpperBone.Level = Bone.Level;
					ZUpperBone.ToBone = ZUpperToBone;

					ZUpperToBone.Name = Bone.Name + "zTgt";
					ZUpperToBone.Position = Bone.Position + new V3( 0, length, 0 );
					ZUpperToBone.Parent = ZUpperBone;
					ZUpperToBone.IsRotation = true;
					ZUpperToBone.IsTranslation = false;
					ZUpperToBone.Level = Bone.Level;
					ZUpperToBone.Visible = false;
					ZUpperToBone.Controllable = false;

					AddIK( ZBone, ZUpperToBone, ang, lp );
					AddIKLinkLimit( ZBone, ZUpperBone, new V3( 0, 0, max ), new V3( 0, 0, min ) );

					// Each insert goes right after Bone, whose index never moves, so later inserts
					// end up closer to it. The final order after Bone is: z+, zTgt, zIK, y+, yTgt,
					// yIK, x+, xTgt, xIK.
					LowerInsertBone( XBone, Bone );

					LowerInsertBone( XUpperToBone, Bone );
					LowerInsertBone( XUpperBone, Bone );
					LowerInsertBone( YBone, Bone );

					LowerInsertBone( YUpperToBone, Bone );
					LowerInsertBone( YUpperBone, Bone );
					LowerInsertBone( ZBone, Bone );

					LowerInsertBone( ZUpperToBone, Bone );
					LowerInsertBone( ZUpperBone, Bone );

					// Update is needed only on success; if an exception is thrown earlier, the
					// catch shows its message, and any changes already made to PMX are not pushed.
					Update();
					MessageBox.Show( Bone.Name + "のX/Y/Z軸成分IKを作成しました。" );
				}
				else {
					MessageBox.Show( "フォームのリストからボーンを選択して下さい。" );
				}
			}
			catch ( Exception ex ) {
				MessageBox.Show( ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}

		/// <summary>
		/// Returns a new bone named after Bone with a suffix, placed at Bone's tail. It uses
		/// ToBone's position when IsToBone is true, and Position plus ToOffset otherwise. The bone
		/// is not inserted into PMX.
		/// </summary>
		public IPXBone GetTargetBone( IPXBone Bone )
		{
			if ( IsToBone( Bone ) ) {
				IPXBone TargetBone = (IPXBone)builder.SC.Bone();
				TargetBone.Name = Bone.Name + "先";
				TargetBone.Position = Bone.ToBone.Position;
				return TargetBone;
			}
			else {
				IPXBone TargetBone = (IPXBone)builder.SC.Bone();
				TargetBone.Name = Bone.Name + "先";
				TargetBone.Position = Bone.Position + Bone.ToOffset;
				return TargetBone;
			}
		}

		/// <summary>
		/// Passes the edited PMX to connect.Pmx.Update, then refreshes the form list and the model
		/// view; call it once after all edits.
		/// </summary>
		public void Update()
		{
			connect.Pmx.Update( PMX );
			connect.Form.UpdateList( PEPlugin.Pmd.UpdateObject.All );
			connect.View.PMDView.UpdateModel();
			connect.View.PMDView.UpdateView();
		}

		/// <summary>
		/// Linear search by exact name. With e == 0 a missing name gives -1; any other e throws.
		/// </summary>
		public int GetBoneIndex( string BoneName, int e = 0 )
		{
			for ( int i = 0; i < PMX.Bone.Count; i++ ) {
				if ( PMX.Bone[i].Name == BoneName ) {
					return i;
				}
			}
			if ( e == 0 ) { return -1; }
			throw new Exception( BoneName + "ボーンが存在しません。" );
		}

		public void UpperInsertBone( IPXBone Bone, IPXBone TargetBone )
		{
			PMX.Bone.Insert( PMX.Bone.IndexOf( TargetBone ), Bone );
		}

		/// <summary>
		/// Inserting at IndexOf + 1 places Bone directly after TargetBone; UpperInsertBone above
		/// uses IndexOf to place it directly before.
		/// </summary>
		public void LowerInsertBone( IPXBone Bone, IPXBone TargetBone )
		{
			PMX.Bone.Insert( PMX.Bone.IndexOf( TargetBone ) + 1, Bone );
		}

		/// <summary>
		/// Renames only when BoneName exists and ToName is free; renaming a bone to its own name
		/// throws, because ToName is then found.
		/// </summary>
		public void RenameBone( string BoneName, string ToName )
		{
			int BIndex = GetBoneIndex( BoneName, 0 );
			int ToIndex = GetBoneIndex( ToName, 0 );

			if ( BIndex >= 0 ) {
				if ( ToIndex == -1 ) {
					IPXBone Bone = PMX.Bone[BIndex];
					Bone.Name = ToName;
				}
				else {
					throw new Exception( ToName + "と同一名称のボーンがあるので名前の変更は行いません。" );
				}
			}
			else {
				throw new Exception( BoneName + "が存在しません。" );
			}
		}

		/// <summary>
		/// Sets the local X axis to the unit vector from the bone to its tail, with (0,0,1) as the
		/// Z argument. For example, a bone at (0,0,0) with a tail at (0,3,4) gets X = (0,0.6,0.8).
		/// The tail is ToBone when set, and ToOffset otherwise.
		/// </summary>
		public void SetLocalAxis( IPXBone Bone )
		{
			if ( Bone.ToBone != null ) {
				IPXBone TargetBone = Bone.ToBone;

				float x = TargetBone.Position.X - Bone.Position.X;
				float y = TargetBone.Position.Y - Bone.Position.Y;
				float z = TargetBone.Position.Z - Bone.Position.Z;
				float pLength = (float)Math.Sqrt( x * x + y * y + z * z );

				V3 X = new V3( x / pLength, y / pLength, z / pLength );
				V3 Z = new V3( 0, 0, 1 );

				Bone.SetLocalAxis( X, Z );
				Bone.IsLocalFrame = true;
			}
			else {
				float x = Bone.ToOffset.X + Bone.Position.X - Bone.Position.X;
				float y = Bone.ToOffset.Y + Bone.Position.Y - Bone.Position.Y;
				float z = Bone.ToOffset.Z + Bone.Position.Z - Bone.Position.Z;
				float pLength = (float)Math.Sqrt( x * x + y * y + z * z );

				V3 X = new V3( x / pLength, y / pLength, z / pLength );
				V3 Z = new V3( 0, 0, 1 );
				Bone.SetLocalAxis( X, Z );
				Bone.IsLocalFrame = true;
			}
		}

		/// <summary>
		/// Unmatched type strings still set IsFixAxis but leave FixAxis unchanged. The L cases copy
		/// one axis from the bone's current local frame.
		/// </summary>
		public void SetFixAxis( IPXBone Bone, string type = "GX" )
		{
			Bone.IsFixAxis = true;
			switch ( type ) {
			case "GX":
				Bone.FixAxis = new V3( 1, 0, 0 );
				break;

			case "GY":
				Bone.FixAxis = new V3( 0, 1, 0 );
				break;

			case "GZ":
				Bone.FixAxis = new V3( 0, 0, 1 );
				break;

			case "LX":
				V3 LAX;
				V3 LAY;
				V3 LAZ;

				Bone.GetLocalAxis( out LAX, out LAY, out LAZ );
				Bone.FixAxis = LAX;
				break;

			case "LY":
				V3 LBX;
				V3 LBY;
				V3 LBZ;

				Bone.GetLocalAxis( out LBX, out LBY, out LBZ );
				Bone.FixAxis = LBY;
				break;

			case "LZ":
				V3 LCX;
				V3 LCY;
				V3 LCZ;

				Bone.GetLocalAxis( out LCX, out LCY, out LCZ );
				Bone.FixAxis = LCZ;
				break;
			}
		}

		/// <summary>
		/// Computes the same axes as SetLocalAxis without changing the bone. The tail is chosen
		/// through IsToBone, so a bone with both ToBone and a nonzero ToOffset uses the offset.
		/// </summary>
		public void GetLocalAxis( IPXBone Bone, out V3 x, out V3 z )
		{
			V3 TargetBone;

			if ( IsToBone( Bone ) ) {
				TargetBone = Bone.ToBone.Position;
			}
			else {
				GetTargetBonePosition( Bone, out TargetBone );
			}

			float xx = TargetBone.X - Bone.Position.X;
			float xy = TargetBone.Y - Bone.Position.Y;
			float xz = TargetBone.Z - Bone.Position.Z;
			float pLength = (float)Math.Sqrt( xx * xx + xy * xy + xz * xz );

			x = new V3( xx / pLength, xy / pLength, xz / pLength );
			z = new V3( 0, 0, 1 );  // 表示系のZ軸方向を回す場合はReverse(-)する。
		}

		/// <summary>
		/// Bones without IsLocalFrame are skipped; others keep X and get their Z argument negated.
		/// </summary>
		public void SetLocalAxis4MMDEx( IPXBone Bone )
		{
			if ( Bone.IsLocalFrame ) {
				V3 x, y, z;

				Bone.GetLocalAxis( out x, out y, out z );

				Bone.SetLocalAxis( x, -z );
			}
		}

		public void GetTargetBonePosition( IPXBone Bone, out V3 p )
		{
			V3 Position = Bone.Position;

			if ( IsToBone( Bone ) ) {
				p = Bone.ToBone.Position;
			}
			else {
				V3 ToOffset = Bone.ToOffset;

				p = new V3( Position.X + ToOffset.X, Position.Y + ToOffset.Y, Position.Z + ToOffset.Z );
			}
		}

		/// <summary>
		/// True only when ToBone is set and ToOffset is exactly zero on all three components.
		/// </summary>
		public bool IsToBone( IPXBone Bone )
		{
			if ( Bone.ToBone == null ) {
				return false;
			}
			else {
				if ( Bone.ToOffset.X == 0 && Bone.ToOffset.Y == 0 && Bone.ToOffset.Z == 0 ) {
					return true;
				}
				else {
					return false;
				}
			}
		}

		/// <summary>
		/// These three setters keep ToBone and ToOffset from both being in use at once, so IsToBone
		/// stays consistent.
		/// </summary>
		public void SetToBone( IPXBone Bone, IPXBone ToBone )
		{
			Bone.ToBone = ToBone;
			Bone.ToOffset = new V3( 0, 0, 0 );
		}

		public void SetNullToBone( IPXBone Bone )
		{
			Bone.ToBone = null;
			Bone.ToOffset = new V3( 0, 0, 0 );
		}

		public void SetToOffset( IPXBone Bone, V3 Offset )
		{
			Bone.ToBone = null;
			Bone.ToOffset = Offset;
		}

		/// <summary>
		/// The clone gets "+" appended to both its names and is not added to PMX.
		/// </summary>
		public IPXBone CloneBone( IPXBone BaseBone )
		{
			IPXBone Bone = (IPXBone)((ICloneable)BaseBone).Clone();
			Bone.Name = BaseBone.Name + "+";
			Bone.NameE = BaseBone.NameE + "+";
			return Bone;
		}

		/// <summary>
		/// Sets only the flag, angle, loop count and target; links are added separately. Run passes
		/// 3.0 and 3.
		/// </summary>
		public void AddIK( IPXBone Bone, IPXBone TargetBone, float Angle = 1f, int LoopCount = 20 )
		{
			Bone.IsIK = true;
			Bone.IK.Angle = Angle;
			Bone.IK.LoopCount = LoopCount;
			Bone.IK.Target = TargetBone;
		}

		public void AddIKLink( IPXBone Bone, IPXBone LinkBone )
		{
			IPXIKLink IKLink = PEPlugin.PEStaticBuilder.Pmx.IKLink();
			IKLink.Bone = LinkBone;
			Bone.IK.Links.Add( IKLink );
		}

		/// <summary>
		/// Appends one limited link each call; no duplicate check, so repeated calls add more
		/// links.
		/// </summary>
		public void AddIKLinkLimit( IPXBone Bone, IPXBone LinkBone, V3 LimitHigh, V3 LimitLow )
		{
			IPXIKLink IKLink = PEPlugin.PEStaticBuilder.Pmx.IKLink();
			IKLink.Bone = LinkBone;
			IKLink.IsLimit = true;
			IKLink.High = LimitHigh;
			IKLink.Low = LimitLow;
			Bone.IK.Links.Add( IKLink );
		}

		/// <summary>
		/// Throws if a frame with this name already exists; otherwise appends a new empty frame to
		/// the end of PMX.Node.
		/// </summary>
		public void AddBoneFrame( string Frame )
		{
			int Index = GetFrameIndex( Frame, 0 );
			if ( Index == -1 ) {
				IPXNode Node = PEPlugin.PEStaticBuilder.Pmx.Node();
				Node.Name = Frame;
				PMX.Node.Add( Node );
			}
			else {
				throw new Exception( Frame + "は既に存在します。" );
			}
		}

		public void DelBoneFrame( string Frame )
		{
			int Index = GetFrameIndex( Frame, 1 );
			IPXNode Node = PMX.Node[Index];
			PMX.Node.Remove( Node );
		}

		/// <summary>
		/// Empties the frame's items before removing the frame itself, and throws if the name is
		/// missing.
		/// </summary>
		public void ClearBoneFrame( string Frame )
		{
			int Index = GetFrameIndex( Frame, 1 );
			IPXNode Node = PMX.Node[Index];
			Node.Items.Clear();
			PMX.Node.Remove( Node );
		}

		/// <summary>
		/// Both names must resolve, or it throws. The bone is appended even if the frame already
		/// holds it.
		/// </summary>
		public void AddBoneFrameItem( string Frame, string BoneName )
		{
			int FIndex = GetFrameIndex( Frame, 0 );
			if ( FIndex >= 0 ) {
				int BIndex = GetBoneIndex( BoneName, 0 );
				if ( BIndex >= 0 ) {
					IPXNode Node = PMX.Node[FIndex];
					IPXBoneNodeItem Item = PEPlugin.PEStaticBuilder.Pmx.BoneNodeItem();
					Item.Bone = PMX.Bone[BIndex];
					Node.Items.Add( Item );
				}
				else {
					throw new Exception( BoneName + "が存在しません。" );
				}
			}
			else {
				throw new Exception( Frame + "が存在しません。" );
			}
		}

		public int GetFrameIndex( string Frame, int e = 0 )
		{
			for ( int i = 0; i < PMX.Node.Count; i++ ) {
				if ( PMX.Node[i].Name == Frame ) {
					return i;
				}
			}
			if ( e == 0 ) { return -1; }
			throw new Exception( Frame + "表示枠が存在しません。" );
		}

		/// <summary>
		/// A missing bone and a bone absent from the frame take the same path: -1 when e == 0,
		/// otherwise a throw naming the bone.
		/// </summary>
		public int GetBoneFrameItemIndex( string Frame, string BoneName, int e = 0 )
		{
			int FIndex = GetFrameIndex( Frame, 0 );
			if ( FIndex >= 0 ) {
				IPXNode Node = PMX.Node[FIndex];
				int BIndex = GetBoneIndex( BoneName, 0 );
				if ( BIndex >= 0 ) {
					for ( int i = 0; i < Node.Items.Count; i++ ) {
						if ( Node.Items[i].BoneItem.Bone.Name == BoneName ) {
							return i;
						}
					}
				}
				if ( e == 0 ) { return -1; }
				throw new Exception( BoneName + "が存在しません。" );
			}
			else {
				if ( e == 0 ) { return -1; }
				throw new Exception( Frame + "が存在しません。" );
			}
		}

		/// <summary>
		/// Links both rotation and translation to AppendBone at Ratio; the next three methods set
		/// neither, or only one, of the two flags.
		/// </summary>
		public void SetAppend( IPXBone Bone, IPXBone AppendBone, float Ratio )
		{
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = true;
			Bone.IsAppendTranslation = true;
		}

		public void SetNullAppend( IPXBone Bone )
		{
			Bone.AppendParent = null;
			Bone.AppendRatio = 0;
			Bone.IsAppendRotation = false;
			Bone.IsAppendTranslation = false;
		}

		public void SetAppendRotation( IPXBone Bone, IPXBone AppendBone, float Ratio )
		{
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = true; ;
			Bone.IsAppendTranslation = false;
		}

		public void SetAppendTranslation( IPXBone Bone, IPXBone AppendBone, float Ratio )
		{
			Bone.AppendParent = AppendBone;
			Bone.AppendRatio = Ratio;
			Bone.IsAppendRotation = false;
			Bone.IsAppendTranslation = true;
		}
	}
}
