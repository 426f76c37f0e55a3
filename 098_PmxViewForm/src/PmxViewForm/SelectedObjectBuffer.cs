/*
 * Holds a snapshot of selected indices for six object kinds (vertex, face, bone, body, joint,
 * anchor vertex) taken from a PMXDraw. Buffers can be merged or subtracted, and can be applied
 * back to a view with SelectObject. Arrays start empty and are never null after construction. The
 * SetX methods replace one array and record in SelectedChangedObject whether it differed. The
 * static helpers read the view's current selection directly, without building a buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PmxLib;
using PmxEditor;

namespace PmxViewForm
{
	/// <summary>
	/// 選択したオブジェクトの参照用バッファ
	/// </summary>
	class SelectedObjectBuffer : ICloneable
	{
		/// <summary>
		/// 選択されてるオブジェクトを取得します.
		/// </summary>
		/// <param name="pmxDraw"></param>
		/// <returns></returns>
		public static SelectedObjectBuffer CreateSelected( PMXDraw pmxDraw )
		{
			return SelectedObjectBuffer.CreateSelected( pmxDraw, true );
		}

		/// <summary>
		/// 選択されてるオブジェクトを取得します.
		/// </summary>
		/// <param name="pmxDraw"></param>
		/// <returns></returns>
		public static SelectedObjectBuffer CreateSelected( PMXDraw pmxDraw, bool active )
		{
			// A kind that is skipped below keeps the empty array from Clear.
			var ret = new SelectedObjectBuffer();

			//アクティブでないか、対象オブジェクト選択可能ならば登録
			if( pmxDraw.EnableSelect_Vertex || !active )
				ret.Vertex	= pmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Vertex, true );

			// With active true, a kind is read only when its selection is enabled in the view;
			// with active false, all six kinds are read regardless.
			if( pmxDraw.EnableSelect_Face || !active )
				ret.Face	= pmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Face, true );

			if( pmxDraw.EnableSelect_Bone || !active )
				ret.Bone	= pmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Bone, true );

			if( pmxDraw.EnableSelect_Body || !active )
				ret.Body	= pmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Body, true );

			if( pmxDraw.EnableSelect_Joint || !active )
				ret.Joint	= pmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.Joint, true );

			if( pmxDraw.EnableSelect_Anchor || !active )
				ret.Anchor	= pmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.AnchorVertex, true );

			return ret;
		}

		/// <summary>
		/// 頂点配列を並び替える
		/// </summary>
		/// <param name="arr"></param>
		/// <returns></returns>
		int[] SortArray( int[] arr )
		{
			// Returns a new ascending array without changing the caller's array; an empty input
			// yields an empty array.
			var work = new List<int>( arr );
			if( arr.Length != 0 )
				work.Sort();	//若干なソートにしておく
			return work.ToArray();
		}

		/// <summary>
		/// 頂点配列を並び替えて取得
		/// </summary>
		/// <param name="arr"></param>
		/// <returns></returns>
		public void Sort()
		{
			this.Vertex	= this.SortArray( Vertex );
			this.Face	= this.SortArray( Face );
			this.Bone	= this.SortArray( Bone );
			this.Body	= this.SortArray( Body );
			this.Joint	= this.SortArray( Joint );
			this.Anchor	= this.SortArray( Anchor );
		}

		public void Union( SelectedObjectBuffer buf )
		{
			// Enumerable.Union also drops duplicates, and the Sort after it restores ascending
			// order. For example, {3,1} merged with {1,5} gives {3,1,5}, which becomes {1,3,5}.
			// SelectedChangedObject is not changed.
			this.Vertex	= this.Vertex.Union( buf.Vertex ).ToArray();
			this.Face	= this.Face.Union( buf.Face ).ToArray();
			this.Bone	= this.Bone.Union( buf.Bone ).ToArray();
			this.Body	= this.Body.Union( buf.Body ).ToArray();
			this.Joint	= this.Joint.Union( buf.Joint ).ToArray();
			this.Anchor	= this.Anchor.Union( buf.Anchor ).ToArray();

			this.Sort();
		}

		public void Except( SelectedObjectBuffer buf )
		{
			// Set difference per kind: {1,3,5} minus {3} gives {1,5}. Duplicates are also removed.
			this.Vertex	= this.Vertex.Except( buf.Vertex ).ToArray();
			this.Face	= this.Face.Except( buf.Face ).ToArray();
			this.Bone	= this.Bone.Except( buf.Bone ).ToArray();
			this.Body	= this.Body.Except( buf.Body ).ToArray();
			this.Joint	= this.Joint.Except( buf.Joint ).ToArray();
			this.Anchor	= this.Anchor.Except( buf.Anchor ).ToArray();

			this.Sort();
		}

		public void SetVertex( int[] vx )
		{
			if( vx == null ) {
				// Null means no new data: the Vertex change flag is cleared and the stored array
				// is left as it is.
				this.SelectedChangedObject &= ~PMXDraw.SelectObjectType.Vertex;
				return;
			}

			vx = this.SortArray( vx );

			bool enable = false;
			// The input is compared position by position with the stored array, so equal sets only
			// match if the stored array is also sorted. For example, stored {2,4} and input {4,2}
			// sort to equal arrays, so no flag is set, while input {2} differs in length and sets
			// the flag.
			if( vx.Length == this.Vertex.Length ) {
				for( int i = 0; i < vx.Length; ++i ) {
					if( vx[ i ] != this.Vertex[ i ] ) {
						enable = true;
						break;
					}
				}
			} else {
				enable = true;
			}
			// The flag is only ever set here, never cleared, so it builds up until a null input or
			// Clear.
			if( enable ) {
				this.SelectedChangedObject |= PMXDraw.SelectObjectType.Vertex;
			}
			this.Vertex = vx;
		}

		public void SetFace( int[] fx )
		{
			// Same rules as SetVertex, applied to faces.
			if( fx == null ) {
				this.SelectedChangedObject &= ~PMXDraw.SelectObjectType.Face;
				return;
			}

			fx = this.SortArray( fx );

			bool enable = false;
			if( fx.Length == this.Face.Length ) {
				for( int i = 0; i < fx.Length; ++i ) {
					if( fx[ i ] != this.Face[ i ] ) {
						enable = true;
						break;
					}
				}
			} else {
				enable = true;
			}
			if( enable ) {
				this.SelectedChangedObject |= PMXDraw.SelectObjectType.Face;
			}
			this.Face = fx;
		}

		public void SetBone( int[] bx )
		{
			// Same rules as SetVertex, applied to bones.
			if( bx == null ) {
				this.SelectedChangedObject &= ~PMXDraw.SelectObjectType.Bone;
				return;
			}

			bx = this.SortArray( bx );

			bool enable = false;
			if( bx.Length == this.Bone.Length ) {
				for( int i = 0; i < bx.Length; ++i ) {
					if( bx[ i ] != this.Bone[ i ] ) {
						enable = true;
						break;
					}
				}
			} else {
				enable = true;
			}
			if( enable ) {
				this.SelectedChangedObject |= PMXDraw.SelectObjectType.Bone;
			}
			this.Bone = bx;
		}

		public void SetBody( int[] bdx )
		{
			// Same rules as SetVertex, applied to bodies.
			if( bdx == null ) {
				this.SelectedChangedObject &= ~PMXDraw.SelectObjectType.Body;
				return;
			}

			bdx = this.SortArray( bdx );

			bool enable = false;
			if( bdx.Length == this.Body.Length ) {
				for( int i = 0; i < bdx.Length; ++i ) {
					if( bdx[ i ] != this.Body[ i ] ) {
						enable = true;
						break;
					}
				}
			} else {
				enable = true;
			}
			if( enable ) {
				this.SelectedChangedObject |= PMXDraw.SelectObjectType.Body;
			}
			this.Body = bdx;
		}

		public void SetJoint( int[] jx )
		{
			// Same rules as SetVertex, applied to joints.
			if( jx == null ) {
				this.SelectedChangedObject &= ~PMXDraw.SelectObjectType.Joint;
				return;
			}

			jx = this.SortArray( jx );

			bool enable = false;
			if( jx.Length == this.Joint.Length ) {
				for( int i = 0; i < jx.Length; ++i ) {
					if( jx[ i ] != this.Joint[ i ] ) {
						enable = true;
						break;
					}
				}
			} else {
				enable = true;
			}
			if( enable ) {
				this.SelectedChangedObject |= PMXDraw.SelectObjectType.Joint;
			}
			this.Joint = jx;
		}

		public void SetAnchor( int[] ax )
		{
			// Same rules as SetVertex, applied to anchor vertices, using the AnchorVertex flag.
			if( ax == null ) {
				this.SelectedChangedObject &= ~PMXDraw.SelectObjectType.AnchorVertex;
				return;
			}

			ax = this.SortArray( ax );

			bool enable = false;
			if( ax.Length == this.Anchor.Length ) {
				for( int i = 0; i < ax.Length; ++i ) {
					if( ax[ i ] != this.Anchor[ i ] ) {
						enable = true;
						break;
					}
				}
			} else {
				enable = true;
			}
			if( enable ) {
				this.SelectedChangedObject |= PMXDraw.SelectObjectType.AnchorVertex;
			}
			this.Anchor = ax;
		}

		/// <summary>
		/// 登録した選択状態へ設定する
		/// </summary>
		/// <param name="pmxDraw"></param>
		public void SelectObject( PMXDraw pmxDraw )
		{
			// All six kinds are written, so an empty array sets that kind's selection in the view
			// from this buffer too.
			pmxDraw.SetSelectedIndices( PMXDraw.SelectObjectType.Vertex, this.Vertex, true );
			pmxDraw.SetSelectedIndices( PMXDraw.SelectObjectType.Face, this.Face, true );
			pmxDraw.SetSelectedIndices( PMXDraw.SelectObjectType.Bone, this.Bone, true );
			pmxDraw.SetSelectedIndices( PMXDraw.SelectObjectType.Body, this.Body, true );
			pmxDraw.SetSelectedIndices( PMXDraw.SelectObjectType.Joint, this.Joint, true );
			pmxDraw.SetSelectedIndices( PMXDraw.SelectObjectType.AnchorVertex, this.Anchor, true );
		}

		/// <summary>
		/// ビューで選択されているかどうか
		/// </summary>
		/// <param name="pmxDraw"></param>
		/// <returns></returns>
		public static bool IsSelectedEmpty( PMXDraw pmxDraw )
		{
			// Returns false as soon as any of the vertex, bone, body, joint or anchor-vertex
			// counts is above zero, whether or not that kind's selection is enabled.
			if( pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Vertex ) > 0 ||
				pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Bone ) > 0 ||
				pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Body ) > 0 ||
				pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Joint ) > 0 ||
				pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.AnchorVertex ) > 0 )
				return false;
			return true;
		}

		/// <summary>
		/// ビューで選択されているかどうか
		/// </summary>
		/// <param name="pmxDraw"></param>
		/// <returns></returns>
		public static bool IsSelectedEmptyForEdit( PMXDraw pmxDraw )
		{
			// アンカー頂点が最優先（骨を選択するのが面倒なので）
			bool aex = false;
			// The anchor check runs only when a skeleton exists, anchor selection is enabled and
			// at least one anchor vertex is selected.
			if( pmxDraw.Pmx.Skeleton != null && pmxDraw.EnableSelect_Anchor &&
				pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.AnchorVertex ) > 0 ) {
				int[] anc = pmxDraw.GetSelectedIndices( PMXDraw.SelectObjectType.AnchorVertex, true );
				foreach( var vx in anc ) {
					int ax, ix;
					// Splits the anchor-vertex index into an anchor index and a second index; only
					// the anchor index is used here.
					PmxEditor.WeightAnchorManager.FromAnchorVertexIndex( vx, out ax, out ix );

					var a = pmxDraw.Pmx.Skeleton.AnchorManager.AnchorList.SafeGet( ax );
					// One usable anchor is enough to end the loop: the lookup must return an
					// anchor that is enabled and not marked EditFix.
					if( a != null && a.Enable && a.EditFix == false ) {
						aex = true;
						break;
					}
				}
			}

			// Unlike IsSelectedEmpty, a kind counts here only if its selection is currently
			// enabled in the view.
			bool ret = (
				( pmxDraw.EnableSelect_Vertex && pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Vertex ) > 0 ) ||
				( pmxDraw.EnableSelect_Bone && pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Bone ) > 0 ) ||
				( pmxDraw.EnableSelect_Body && pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Body ) > 0 ) ||
				( pmxDraw.EnableSelect_Joint && pmxDraw.GetSelectedCount( PMXDraw.SelectObjectType.Joint ) > 0 )
			);

			if( ret || aex ) return false;
			return true;
		}

		/// <summary>
		/// SelectedChangedObject is not copied; it keeps its initializer value None.
		/// </summary>
		public SelectedObjectBuffer( SelectedObjectBuffer buf )
		{
			this.Vertex	= CP.CloneArray_ValueType<int>( buf.Vertex );
			this.Face	= CP.CloneArray_ValueType<int>( buf.Face );
			this.Bone	= CP.CloneArray_ValueType<int>( buf.Bone );
			this.Body	= CP.CloneArray_ValueType<int>( buf.Body );
			this.Joint	= CP.CloneArray_ValueType<int>( buf.Joint );
			this.Anchor	= CP.CloneArray_ValueType<int>( buf.Anchor );
		}

		public SelectedObjectBuffer()
		{
			// Clear makes every array empty and resets the change flags, so later Union, Except,
			// SetX and IsEmpty calls never meet a null array.
			this.Clear();
		}

		/// <summary>
		/// 操作を覚えておきます
		/// </summary>
		public PMXDraw.SelectObjectType SelectedChangedObject = PMXDraw.SelectObjectType.None;

		public int[] Vertex { get; private set; }
		public int[] Face { get; private set; }
		public int[] Bone { get; private set; }
		public int[] Body { get; private set; }
		public int[] Joint { get; private set; }
		public int[] Anchor { get; private set; }

		public void Clear()
		{
			this.Vertex = new int[0];
			this.Face	= new int[0];
			this.Bone	= new int[0];
			this.Body	= new int[0];
			this.Joint	= new int[0];
			this.Anchor	= new int[0];

			this.SelectedChangedObject = PMXDraw.SelectObjectType.None;
		}

		public bool IsEmpty
		{
			get{
				// True only when all six arrays are empty.
				if( this.Vertex.Length != 0 ) return false;
				if( this.Face.Length != 0 ) return false;
				if( this.Bone.Length != 0 ) return false;
				if( this.Body.Length != 0 ) return false;
				if( this.Joint.Length != 0 ) return false;
				if( this.Anchor.Length != 0 ) return false;
				return true;
			}
		}

		#region ICloneable メンバ
		object ICloneable.Clone()
		{
			// Both Clone methods go through the copy constructor, so a clone starts with no change
			// flags.
			return new SelectedObjectBuffer( this );
		}
		public SelectedObjectBuffer Clone()
		{
			return new SelectedObjectBuffer( this );
		}
		#endregion
	}




}
