/*
 * Holds event argument classes for view mouse events and selection changes. Each class has an
 * internal FromData that unpacks an untyped object array, or a byte, into a typed instance. The
 * mouse classes form a chain in which ViewMouse is extended by UIModelMouse, which is extended by
 * UIModelMouseDrag, and each level adds fields. Each FromData checks the array length first and
 * returns null on a mismatch.
 */
using System;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using System.Windows.Forms;




namespace PXCPlugin.Event {
	/// <summary>
	/// 追加デリゲート用EventArgs関係
	/// </summary>
	public static class PXEventArgs {
		public class ViewMouse : MouseEventArgs {
			public ViewMouse(MouseButtons button, int clicks, int x, int y, int delta, V3 vp)
				: base(button, clicks, x, y, delta) {
				this.VPoint = vp;
			}

			/// <summary>
			/// カーソルの先にある3D空間の現在の座標
			/// </summary>
			public V3 VPoint { get; private set; }

			internal static ViewMouse FromData(object d) {
				// The casts throw if d is not an object array or a slot holds another type. Slot 5
				// carries the 3D point as bytes, read from offset 0.
				object[] o = (object[])d;
				if(o.Length != 6) return null;
				return new ViewMouse((MouseButtons)o[0], (int)o[1], (int)o[2], (int)o[3], (int)o[4], new V3(PmxLib.BitConverterAp.ToVector3((byte[])o[5], 0)));
			}
		}

		public class UIModelMouse : ViewMouse {
			internal uint Key { get; set; }
			public UIModelMouse(MouseButtons button, int clicks, int x, int y, int delta, global::PEPlugin.SDX.V3 vp)
				: base(button, clicks, x, y, delta, vp) {
			}

			internal static new UIModelMouse FromData(object d) {
				object[] o = (object[])d;
				// This layout is two slots longer than ViewMouse's. Slot 1 holds Key and the base
				// fields move to slots 2 through 7, so slot 0 is not read.
				if(o.Length != 8) return null;
				return new UIModelMouse((MouseButtons)o[2], (int)o[3], (int)o[4], (int)o[5], (int)o[6], new V3(PmxLib.BitConverterAp.ToVector3((byte[])o[7], 0))) {
					Key = (uint)o[1]
				};
			}
		}

		public class UIModelMouseDrag : UIModelMouse {
			public UIModelMouseDrag(MouseButtons button, int clicks, int x, int y, int delta, V3 vp, int st_x, int st_y, V3 vdrag)
				: base(button, clicks, x, y, delta, vp) {
				this.StX = st_x;
				this.StY = st_y;
				this.VDrag = vdrag;
			}


			/// <summary>
			/// ドラッグ開始地点のX座標
			/// </summary>
			public int StX { get; private set; }
			/// <summary>
			/// ドラッグ開始地点のY座標
			/// </summary>
			public int StY { get; private set; }
			public V3 VDrag { get; private set; }

			internal static new UIModelMouseDrag FromData(object d) {
				object[] o = (object[])d;
				// Extends the UIModelMouse layout with slots 8 and 9 for the drag start and slot
				// 10 for the drag vector bytes, 11 slots in all.
				if(o.Length != 11) return null;
				return new UIModelMouseDrag((MouseButtons)o[2], (int)o[3], (int)o[4], (int)o[5], (int)o[6], new V3(PmxLib.BitConverterAp.ToVector3((byte[])o[7], 0)), (int)o[8], (int)o[9], new V3(PmxLib.BitConverterAp.ToVector3((byte[])o[10], 0))) {
					Key = (uint)o[1]
				};
			}
		}

		public class ViewObjectSelected : EventArgs {
			public bool Vertex { get; private set; }
			public bool Face { get; private set; }
			public bool Bone { get; private set; }
			public bool Body { get; private set; }
			public bool Joint { get; private set; }
			public ViewObjectSelected(bool vx, bool fc, bool bn, bool bd, bool jt) {
				Vertex = vx;
				Face = fc;
				Bone = bn;
				Body = bd;
				Joint = jt;
			}

			internal static ViewObjectSelected FromData(object d) {
				// Only exact values match, so at most one flag is set. For example, 4 sets only
				// Bone, while 3 or 0 leaves all five false.
				byte c = (byte)d;
				return new ViewObjectSelected(c == 1, c == 2, c == 4, c == 8, c == 16);
			}
		}
	}
}
