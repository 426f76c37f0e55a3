using System;
using SlimDX;
using PEPlugin.Pmd;

namespace PEPlugin {
	namespace SDX {
		/// <summary>
		/// Mutable wrapper around a SlimDX Vector3, in the style of V2; it converts to and from
		/// Vector3 implicitly, so it can be handed to SlimDX math directly. R, G and B name the
		/// same components as X, Y and Z for colour values.
		/// </summary>
		public sealed class V3 : IPEVector3, ICloneable {
			SlimDX.Vector3 m_v;

			/// <summary>
			/// Shared by Rand, so consecutive calls give different vectors.
			/// </summary>
			static readonly Random s_rand = new Random();


			/// <summary>
			/// デフォルトコンストラクタ (0,0,0)
			/// </summary>
			public V3() { }
			public V3(float x, float y, float z) {
				m_v.X = x;
				m_v.Y = y;
				m_v.Z = z;
			}
			public V3(V3 v) {
				m_v = v.m_v;
			}
			/// <summary>
			/// Copies the components, so later changes to the source interface object do not
			/// reach this instance.
			/// </summary>
			public V3(IPEVector3 v) {
				m_v.X = v.X;
				m_v.Y = v.Y;
				m_v.Z = v.Z;
			}
			public V3(SlimDX.Vector3 v) {
				m_v = v;
			}
			/// <summary>
			/// Red, Green, Blue become X, Y, Z.
			/// </summary>
			public V3(Color3 c) {
				m_v.X = c.Red;
				m_v.Y = c.Green;
				m_v.Z = c.Blue;
			}

			public SlimDX.Vector3 ToVector3() {
				return m_v;
			}
			/// <summary>
			/// Converting a null V3 throws a NullReferenceException.
			/// </summary>
			public static implicit operator SlimDX.Vector3(V3 v) {
				return v.ToVector3();
			}
			public static implicit operator V3(SlimDX.Vector3 vec) {
				return new V3(vec);
			}
			/// <summary>
			/// As a colour V3 converts to and from Color3 implicitly (R,G,B = X,Y,Z).
			/// </summary>
			public static implicit operator Color3(V3 v) {
				return new Color3(v.X, v.Y, v.Z);
			}
			public static implicit operator V3(Color3 c) {
				return new V3(c);
			}

			/// <summary>
			/// W を 1 とした V4 を返す
			/// </summary>
			public V4 ToV4() {
				return new V4(m_v.X, m_v.Y, m_v.Z, 1f);
			}

			/// <summary>
			/// インスタンスの加算。
			/// </summary>
			public static V3 operator +(V3 v1, V3 v2) {
				return new V3(v1.m_v + v2.m_v);
			}
			/// <summary>
			/// インスタンスの減算。
			/// </summary>
			public static V3 operator -(V3 v1, V3 v2) {
				return new V3(v1.m_v - v2.m_v);
			}
			/// <summary>
			/// スカラー積。
			/// </summary>
			public static V3 operator *(float f, V3 v) {
				return new V3(f * v.m_v);
			}
			/// <summary>
			/// スカラー積。
			/// </summary>
			public static V3 operator *(V3 v, float f) {
				return new V3(v.m_v * f);
			}
			/// <summary>
			/// 要素ごとの乗算。
			/// </summary>
			public static V3 operator *(V3 v1, V3 v2) {
				// Component-wise product, as for V2: (1,2,3)*(4,5,6) gives (4,10,18).
				return new V3(v1.X * v2.X, v1.Y * v2.Y, v1.Z * v2.Z);
			}
			/// <summary>
			/// インスタンスを実数で割る。
			/// </summary>
			public static V3 operator /(V3 v, float f) {
				// Dividing by 0 gives infinities or NaN in the components, no exception.
				return new V3(v.m_v / f);
			}
			/// <summary>
			/// インスタンスの符号を反転させちゃうの。
			/// </summary>
			public static V3 operator -(V3 v1) {
				return new V3(-v1.m_v);
			}

			/// <summary>
			/// 要素ごとの乗算 (Vector3)
			/// </summary>
			public static Vector3 Mul(Vector3 v1, Vector3 v2) {
				return new Vector3(v1.X * v2.X, v1.Y * v2.Y, v1.Z * v2.Z);
			}
			/// <summary>
			/// 要素ごとの乗算 (Vector3)
			/// </summary>
			public static void Mul(ref Vector3 v1, ref Vector3 v2, out Vector3 result) {
				result = new Vector3(v1.X * v2.X, v1.Y * v2.Y, v1.Z * v2.Z);
			}

			/// <summary>
			/// A zero-length vector has no direction to keep, so the result of normalizing it
			/// depends on SlimDX.
			/// </summary>
			public void Normalize() {
				m_v.Normalize();
			}
			public float Length() {
				return m_v.Length();
			}
			public float LengthSq() {
				return m_v.LengthSquared();
			}

			/// <summary>
			/// 要素ごとに最大値を持つベクトルを返す
			/// </summary>
			public static V3 Max(V3 v1, V3 v2) {
				return new V3(System.Math.Max(v1.X, v2.X), System.Math.Max(v1.Y, v2.Y), System.Math.Max(v1.Z, v2.Z));
			}
			/// <summary>
			/// 要素ごとに最小値を持つベクトルを返す
			/// </summary>
			public static V3 Min(V3 v1, V3 v2) {
				return new V3(System.Math.Min(v1.X, v2.X), System.Math.Min(v1.Y, v2.Y), System.Math.Min(v1.Z, v2.Z));
			}
			/// <summary>
			/// 軸方向の単位ベクトル。this の値には依らない。
			/// </summary>
			public V3 UnitX {
				get { return new V3(1f, 0f, 0f); }
			}
			public V3 UnitY {
				get { return new V3(0f, 1f, 0f); }
			}
			public V3 UnitZ {
				get { return new V3(0f, 0f, 1f); }
			}
			/// <summary>
			/// 全要素が float.MaxValue。Min で縮めていく範囲計算の初期値。
			/// </summary>
			public static V3 MaxValue {
				get { return new V3(float.MaxValue, float.MaxValue, float.MaxValue); }
			}
			/// <summary>
			/// 全要素が float.MinValue。Max で広げていく範囲計算の初期値。
			/// </summary>
			public static V3 MinValue {
				get { return new V3(float.MinValue, float.MinValue, float.MinValue); }
			}

			/// <summary>
			/// 各要素を min 以上 max 未満の乱数にしたベクトル
			/// </summary>
			public static V3 Rand(float min, float max) {
				float d = max - min;
				lock (s_rand) {
					return new V3(min + d * (float)s_rand.NextDouble(),
						min + d * (float)s_rand.NextDouble(),
						min + d * (float)s_rand.NextDouble());
				}
			}


			#region パブリックプロパティ
			public float X { get { return m_v.X; } set { m_v.X = value; } }
			public float Y { get { return m_v.Y; } set { m_v.Y = value; } }
			public float Z { get { return m_v.Z; } set { m_v.Z = value; } }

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
			#endregion


			/// <summary>
			/// インスタンスのクローンを作成します。
			/// </summary>
			object ICloneable.Clone() {
				return new V3(this);
			}
			public V3 Clone() {
				return new V3(this);
			}
		}
	}
}
