using System;
using SlimDX;
using PEPlugin.Pmd;

namespace PEPlugin {
	namespace SDX {
		/// <summary>
		/// Mutable wrapper around a SlimDX Vector4, in the style of V2; it converts to and from
		/// Vector4 implicitly. As a colour, R, G, B and A name X, Y, Z and W; a Color4 converts
		/// into it implicitly, and ToColor4 gives one back.
		/// </summary>
		public sealed class V4 : IPEVector4, ICloneable {
			SlimDX.Vector4 m_v;


			/// <summary>
			/// デフォルトコンストラクタ (0,0,0,0)
			/// </summary>
			public V4() { }
			public V4(float x, float y, float z, float w) {
				m_v.X = x;
				m_v.Y = y;
				m_v.Z = z;
				m_v.W = w;
			}
			public V4(V4 v) {
				m_v = v.m_v;
			}
			/// <summary>
			/// XYZ を v から、W を w から取る
			/// </summary>
			public V4(V3 v, float w) {
				m_v.X = v.X;
				m_v.Y = v.Y;
				m_v.Z = v.Z;
				m_v.W = w;
			}
			public V4(SlimDX.Vector4 v) {
				m_v = v;
			}
			/// <summary>
			/// Red, Green, Blue, Alpha become X, Y, Z, W.
			/// </summary>
			public V4(Color4 c) {
				m_v.X = c.Red;
				m_v.Y = c.Green;
				m_v.Z = c.Blue;
				m_v.W = c.Alpha;
			}

			public SlimDX.Vector4 ToVector4() {
				return m_v;
			}
			public static implicit operator SlimDX.Vector4(V4 v) {
				return v.ToVector4();
			}
			public static implicit operator V4(SlimDX.Vector4 vec) {
				return new V4(vec);
			}
			/// <summary>
			/// As a colour a V4 converts to and from Color4 implicitly (X,Y,Z,W = R,G,B,A).
			/// </summary>
			public static implicit operator V4(Color4 c) {
				return new V4(c);
			}
			public static implicit operator Color4(V4 v) {
				return v.ToColor4();
			}
			public Color4 ToColor4() {
				return new Color4(m_v.W, m_v.X, m_v.Y, m_v.Z);
			}
			/// <summary>
			/// A を捨てた Color3
			/// </summary>
			public Color3 ToColor3() {
				return new Color3(m_v.X, m_v.Y, m_v.Z);
			}

			/// <summary>
			/// W を捨てた V3 を返す
			/// </summary>
			public V3 ToV3() {
				return new V3(m_v.X, m_v.Y, m_v.Z);
			}

			/// <summary>
			/// インスタンスの加算。
			/// </summary>
			public static V4 operator +(V4 v1, V4 v2) {
				return new V4(v1.m_v + v2.m_v);
			}
			/// <summary>
			/// インスタンスの減算。
			/// </summary>
			public static V4 operator -(V4 v1, V4 v2) {
				return new V4(v1.m_v - v2.m_v);
			}
			/// <summary>
			/// スカラー積。
			/// </summary>
			public static V4 operator *(float f, V4 v) {
				return new V4(f * v.m_v);
			}
			/// <summary>
			/// スカラー積。
			/// </summary>
			public static V4 operator *(V4 v, float f) {
				return new V4(v.m_v * f);
			}
			/// <summary>
			/// 要素ごとの乗算。
			/// </summary>
			public static V4 operator *(V4 v1, V4 v2) {
				return new V4(v1.X * v2.X, v1.Y * v2.Y, v1.Z * v2.Z, v1.W * v2.W);
			}
			/// <summary>
			/// インスタンスを実数で割る。
			/// </summary>
			public static V4 operator /(V4 v, float f) {
				return new V4(v.m_v / f);
			}
			/// <summary>
			/// インスタンスの符号を反転させちゃうの。
			/// </summary>
			public static V4 operator -(V4 v1) {
				return new V4(-v1.m_v);
			}


			#region パブリックプロパティ
			public float X { get { return m_v.X; } set { m_v.X = value; } }
			public float Y { get { return m_v.Y; } set { m_v.Y = value; } }
			public float Z { get { return m_v.Z; } set { m_v.Z = value; } }
			public float W { get { return m_v.W; } set { m_v.W = value; } }

			/// <summary>
			/// 色としての R (= X)
			/// </summary>
			public float R { get { return m_v.X; } set { m_v.X = value; } }
			/// <summary>
			/// 色としての G (= Y)
			/// </summary>
			public float G { get { return m_v.Y; } set { m_v.Y = value; } }
			/// <summary>
			/// 色としての B (= Z)
			/// </summary>
			public float B { get { return m_v.Z; } set { m_v.Z = value; } }
			/// <summary>
			/// 色としての A (= W)
			/// </summary>
			public float A { get { return m_v.W; } set { m_v.W = value; } }
			#endregion


			/// <summary>
			/// インスタンスのクローンを作成します。
			/// </summary>
			object ICloneable.Clone() {
				return new V4(this);
			}
			public V4 Clone() {
				return new V4(this);
			}
		}
	}
}
