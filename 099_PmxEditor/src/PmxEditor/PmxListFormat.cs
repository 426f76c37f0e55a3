/*
 * Builds the one-line text labels that list views show for PMX model items: vertices, faces,
 * morphs and their offsets, display nodes and elements, rigid bodies, joints, IK links and soft
 * bodies. Each method is a stateless static formatter. It puts the caller's list position first,
 * then the item's fields. Cross-references such as bone, body, material or morph indices are
 * turned into names from lists the caller passes in, but only when CP.InRange or CP.SafeGet lets
 * the lookup through. MorphOffset dispatches to a per-kind formatter based on the morph's kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PmxLib;

namespace PmxEditor
{
	static class PmxListFormat
	{
		public static string Vertex( PmxVertex v, int index )
		{
			// A null vertex still yields a row, showing the zero position. The 0.## format keeps
			// at most two decimals and drops trailing zeros, so position (1.5, 0, -2.25) at index
			// 4 prints as "4 : (1.5, 0, -2.25)".
			SlimDX.Vector3 pos = SlimDX.Vector3.Zero;
			if( v != null )
				pos = v.Position;
			return string.Format( "{0} : ({1:0.##}, {2:0.##}, {3:0.##})", index, pos.X, pos.Y, pos.Z );
		}

		public static string Face( int vx0, int vx1, int vx2, int index )
		{
			// The three vertex indices arrive already resolved by the caller, so no lookup happens
			// here.
			return string.Format( "{0} : ({1}, {2}, {3})", index, vx0, vx1, vx2 );
		}

		public static string NXName( INXName n, int index )
		{
			string str = "";
			if( n != null )
				str = n.NXName;
			return string.Format( "{0} : {1}", index, str );
		}

		public static string MorphSign( PmxMorph m )
		{
			// Morph and MorphOffset_Group also use this tag, so group entries show what kind of
			// morph they point at. A null morph, or a kind not in the switch, gives an empty tag.
			string str = "";
			if( m != null ) {
				switch( m.Kind ) {
				case PmxMorph.OffsetKind.Group:			str = "G"; break;
				case PmxMorph.OffsetKind.Vertex:		str = "V"; break;
				case PmxMorph.OffsetKind.Bone:			str = "B"; break;
				case PmxMorph.OffsetKind.Impulse:		str = "I"; break;
				case PmxMorph.OffsetKind.Material:		str = "M"; break;
				case PmxMorph.OffsetKind.UV:			str = "UV"; break;
				case PmxMorph.OffsetKind.UV1:			str = "U1"; break;
				case PmxMorph.OffsetKind.UV2:			str = "U2"; break;
				case PmxMorph.OffsetKind.UV3:			str = "U3"; break;
				case PmxMorph.OffsetKind.UV4:			str = "U4"; break;
				case PmxMorph.OffsetKind.DelimiterGroup:	str = "T"; break;
				}
			}
			return str;
		}

		public static string Morph( PmxMorph m, int index )
		{
			string str = "";
			if( m != null )
				str = m.NXName;
			// For example, a vertex morph whose NXName is smile, at index 7, gives "7 : V |
			// smile".
			return string.Format( "{0} : {1} | {2}", index, MorphSign( m ), str );
		}

		public static string MorphOffset( PmxMorph m, PmxS pmx, int index )
		{
			string str = "";
			// index selects both the entry in m.OffsetList and the number shown, so it must be a
			// valid offset position, and m must not be null. Group and DelimiterGroup share one
			// formatter, UV uses the two-component form, and UV1 to UV4 use the four-component
			// form. Any kind not listed returns an empty string.
			switch( m.Kind ) {
			case PmxMorph.OffsetKind.Vertex:		str = MorphOffset_Vertex( m.OffsetList[index], index ); break;
			case PmxMorph.OffsetKind.Bone:			str = MorphOffset_Bone( m.OffsetList[index], pmx.BoneList, index ); break;
			case PmxMorph.OffsetKind.Impulse:		str = MorphOffset_Impulse( m.OffsetList[index], pmx.BodyList, index ); break;
			case PmxMorph.OffsetKind.Material:		str = MorphOffset_Material( m.OffsetList[index], pmx.MaterialList, index ); break;
			case PmxMorph.OffsetKind.Group:		str = MorphOffset_Group( m.OffsetList[index], pmx.MorphList, index ); break;
			case PmxMorph.OffsetKind.DelimiterGroup:		str = MorphOffset_Group( m.OffsetList[index], pmx.MorphList, index ); break;
			case PmxMorph.OffsetKind.UV:			str = MorphOffset_UV( m.OffsetList[index], index ); break;
			case PmxMorph.OffsetKind.UV1:			str = MorphOffset_UVA( m.OffsetList[index], index ); break;
			case PmxMorph.OffsetKind.UV2:			str = MorphOffset_UVA( m.OffsetList[index], index ); break;
			case PmxMorph.OffsetKind.UV3:			str = MorphOffset_UVA( m.OffsetList[index], index ); break;
			case PmxMorph.OffsetKind.UV4:			str = MorphOffset_UVA( m.OffsetList[index], index ); break;
			}
			return str;
		}

		public static string MorphOffset_Vertex( PmxBaseMorph m, int index )
		{
			System.Diagnostics.Debug.Assert( m != null );
			PmxVertexMorph vm = m as PmxVertexMorph;
			// Each per-kind formatter falls back to bare index text when the offset is not of the
			// expected subclass, so a mismatched offset still gets a row.
			if( vm == null )
				return index.ToString();
			else
				return string.Format( "{0} : {1} ({2}, {3}, {4})", index, vm.Index, vm.Offset.X, vm.Offset.Y, vm.Offset.Z );
		}

		public static string MorphOffset_Bone( PmxBaseMorph m, List<PmxBone> boneList, int index )
		{
			System.Diagnostics.Debug.Assert( m != null );
			PmxBoneMorph bm = m as PmxBoneMorph;
			if( bm == null )
				return index.ToString();

			string bName = "";
			// A bone index that fails the range check still prints its number, but with an empty
			// name.
			if( CP.InRange( boneList, bm.Index ) )
				bName = boneList[bm.Index].Name;

			return string.Format( "{0} : {1} | {2}", index, bm.Index, bName );
		}

		public static string MorphOffset_Impulse( PmxBaseMorph m, List<PmxBody> bodyList, int index )
		{
			System.Diagnostics.Debug.Assert( m != null );
			PmxImpulseMorph im = m as PmxImpulseMorph;
			if( im == null )
				return index.ToString();

			string bName = "";
			if( CP.InRange( bodyList, im.Index ) )
				bName = bodyList[im.Index].Name;
			
			string local = "";
			// Local impulses get an [L] marker placed before the body name.
			if( im.Local )
				local = "[L] ";

			return string.Format( "{0} : {1} | {2}{3}", index, im.Index, local, bName );
		}

		public static string MorphOffset_Material( PmxBaseMorph m, List<PmxMaterial> materialList, int index )
		{
			System.Diagnostics.Debug.Assert( m != null );
			PmxMaterialMorph mm = m as PmxMaterialMorph;
			if( mm == null )
				return index.ToString();

			string op = "";
			// Op values other than Mul and Add leave the operator part empty.
			switch( mm.Op )
			{
			case PmxMaterialMorph.OpType.Mul:		op = "[乗]"; break;
			case PmxMaterialMorph.OpType.Add:		op = "[加]"; break;
			}

			string mName = "";
			// Index -1 is handled before the range check and gets a fixed label in place of a
			// material name.
			if( mm.Index == -1 )
				mName = "#全材質";
			else if( CP.InRange( materialList, mm.Index ) )
				mName = materialList[mm.Index].Name;

			return string.Format( "{0} : {1} | {2} {3}", index, mm.Index, op, mName );
		}

		public static string MorphOffset_Group( PmxBaseMorph m, List<PmxMorph> morphList, int index )
		{
			System.Diagnostics.Debug.Assert( m != null );
			PmxGroupMorph gm = m as PmxGroupMorph;
			if( gm == null )
				return index.ToString();

			// Unlike the other formatters, an out-of-range target morph yields an empty string
			// rather than the index. When the target is found, the group ratio is appended in
			// brackets after the target's kind tag and name.
			if( CP.InRange( morphList, gm.Index ) ) {
				var mo = morphList[gm.Index];
				return string.Format( "{0} : {1} | {2} | {3} [ {4} ]", index, gm.Index, MorphSign( mo ), mo.NXName, gm.Ratio );
			}
			return "";
		}

		public static string MorphOffset_UV( PmxBaseMorph m, int index )
		{
			System.Diagnostics.Debug.Assert( m != null );
			PmxUVMorph um = m as PmxUVMorph;
			if( um == null )
				return index.ToString();

			return string.Format( "{0} : {1} ({2}, {3})", index, um.Index, um.Offset.X, um.Offset.Y );
		}

		public static string MorphOffset_UVA( PmxBaseMorph m, int index )
		{
			System.Diagnostics.Debug.Assert( m != null );
			PmxUVMorph um = m as PmxUVMorph;
			if( um == null )
				return index.ToString();

			return string.Format( "{0} : {1} ({2}, {3}, {4}, {5})", index, um.Index, um.Offset.X, um.Offset.Y, um.Offset.Z, um.Offset.W );
		}

		public static string Node( PmxNode n, int index )
		{
			string str = "";
			if( n != null ) {
				str = n.Name;
				// System nodes are wrapped in square brackets so they stand apart from ordinary
				// nodes.
				if( n.SystemNode )
					str = "[" + str + "]";
			}
			return string.Format( "{0} : {1}", index, str );
		}

		public static string NodeElement( PmxNode.NodeElement el, List<PmxBone> boneList, List<PmxMorph> morphList, int index )
		{
			string str = "";
			int id = -1;
			string tchr = "";
			if( el != null )
			{
				switch( el.ElementType ) {
				case PmxNode.ElementType.Bone:
					if( CP.InRange( boneList, el.Index ) ) {
						str = boneList[el.Index].Name;
						tchr = "B";
					}
					break;
				case PmxNode.ElementType.Morph:
					if( CP.InRange( morphList, el.Index ) ) {
						str = morphList[el.Index].Name;
						tchr = "M";
					}
					break;
				}
				// The raw index is shown even when the lookup failed, and in that case the B or M
				// prefix is missing. For example, a bone element with index 5 at position 2 prints
				// as "2 : B5 | name".
				id = el.Index;
			}
			return string.Format( "{0} : {1}{2} | {3}", index, tchr, id, str );
		}


		public static string Body( PmxBody b, List<PmxBone> bodyList, int index )
		{
			string bn = "";
			// The parameter named bodyList holds bones. b must not be null.
			PmxBone bone = CP.SafeGet( bodyList, b.Bone );
			if( bone != null )
				bn = bone.Name;
			// Group is stored zero-based and shown one-based, so Group 0 prints as G1.
			return string.Format( "{0} : G{1} | {2}  - [ {3} ]", index, (b.Group + 1), b.Name, bn );
		}

		public static string Joint( PmxJoint j, List<PmxBody> bodyList, int index )
		{
			string bodyAName = "";
			// Each endpoint is resolved separately, so one missing body leaves only that side of
			// the arrow empty.
			if( CP.InRange( bodyList, j.BodyA ) )
				bodyAName = bodyList[j.BodyA].Name;
			string bodyBName = "";
			if( CP.InRange( bodyList, j.BodyB ) )
				bodyBName = bodyList[j.BodyB].Name;

			return string.Format( "{0} : {1} | {2} -> {3}", index, j.Name, bodyAName, bodyBName );
		}

		public static string IKLink( PmxIK.IKLink link, List<PmxBone> boneList, int index )
		{
			string bone = null;
			if( CP.InRange( boneList, link.Bone ) ) {
				bone = boneList[link.Bone].Name;
			}
			// When the bone is out of range or has an empty name, the link's list position is
			// shown instead, as in "3 : 12 | 3".
			if( string.IsNullOrEmpty( bone ) )
				bone = index.ToString();
			
			return string.Format( "{0} : {1} | {2}", index, link.Bone, bone );
		}


		public static string SoftBody( PmxSoftBody sbody, List<PmxMaterial> materialList, int index )
		{
			string mName = "";
			if( CP.InRange( materialList, sbody.Material ) )
				mName = materialList[sbody.Material].Name;

			return string.Format( "{0} : {1} | {2}", index, sbody.Name, mName );
		}

		public static string SoftBody_AnchorBody( PmxSoftBody.BodyAnchor ac, List<PmxBody> bodyList, int index )
		{
			string bName = null;
			if( CP.InRange( bodyList, ac.Body ) )
				bName = bodyList[ac.Body].Name;
			// A missing or unnamed anchor body prints as a dash. Near anchors get an [N] marker,
			// and the anchor's vertex comes last.
			if( string.IsNullOrEmpty( bName ) )
				bName = "-";
			return string.Format( "{0} : {1}{2} - {3}", index, ( ac.IsNear ) ? "[N] " : "", bName, ac.Vertex.ToString() );
		}
	}
}
