using System;
using SlimDX;
using PEPlugin.Pmd;

namespace PEPlugin {
	namespace SDX {
		/// <summary>
		/// Mutable wrapper around a SlimDX Vector2; the parameterless constructor leaves both
		/// components at zero because the struct field is default-initialised.
		/// </summary>
		public sealed class V2 : IPEVector2, ICloneable {
			/// <summary>
			/// オリジナルのV2クラスかな〜
			/// </summary>
			SlimDX.Vector2 m_v;


			/// <summary>
			/// デフォルトコンストラクタ
			/// </summary>
			public V2() { }
			/// <summary>
			/// 同上
			/// </summary>
			/// <param name="x">第一引数</param>
			/// <param name="y">第二引数</param>
			public V2(float x, float y) {
				m_v.X = x;
				m_v.Y = y;
			}
			/// <summary>
			/// 同上
			/// </summary>
			/// <param name="v">もとのインスタンスかな〜</param>
			public V2(V2 v) {
				m_v.X = v.X;
				m_v.Y = v.Y;
			}
			/// <summary>
			/// Copies the components, so later changes to the source interface object do not reach
			/// this instance.
			/// </summary>
			public V2(IPEVector2 v) {
				m_v.X = v.X;
				m_v.Y = v.Y;
			}
			public V2(SlimDX.Vector2 v) {
				m_v = v;
			}

			public SlimDX.Vector2 ToVector2() {
				return this.m_v;
			}
			/// <summary>
			/// Converting a null V2 throws a NullReferenceException, since ToVector2 is called on
			/// it.
			/// </summary>
			public static implicit operator SlimDX.Vector2(V2 v) {
				return v.ToVector2();
			}
			public static implicit operator V2(SlimDX.Vector2 vec) {
				return new V2(vec);
			}

			/// <summary>
			/// インスタンスの加算。
			/// </summary>
			/// <param name="v1">左辺値</param>
			/// <param name="v2">右辺値</param>
			/// <returns>演算結果</returns>
			public static V2 operator +(V2 v1, V2 v2) {
				return new V2(v1.m_v + v2.m_v);
			}
			/// <summary>
			/// インスタンスの減算。
			/// </summary>
			/// <param name="v1">左辺値</param>
			/// <param name="v2">右辺値</param>
			/// <returns>演算結果</returns>
			public static V2 operator -(V2 v1, V2 v2) {
				return new V2(v1.m_v - v2.m_v);
			}
			/// <summary>
			/// スカラー積。
			/// </summary>
			/// <param name="f">左辺値(スカラー)</param>
			/// <param name="v">右辺値(インスタンス)</param>
			/// <returns>演算結果</returns>
			public static V2 operator *(float f, V2 v) {
				return new V2(f * v.m_v);
			}
			/// <summary>
			/// スカラー積。
			/// </summary>
			/// <param name="v">左辺値(インスタンス)</param>
			/// <param name="f">右辺値(スカラー)</param>
			/// <returns>演算結果</returns>
			public static V2 operator *(V2 v, float f) {
				return new V2(v.m_v * f);
			}
			/// <summary>
			/// 要素ごとの乗算。
			/// </summary>
			/// <param name="v1">左辺値</param>
			/// <param name="v2">右辺値</param>
			/// <returns>演算結果</returns>
			public static V2 operator *(V2 v1, V2 v2) {
				// Component-wise product, not a dot product: (2,3)*(4,5) gives (8,15).
				return new V2(v1.X * v2.X, v1.Y * v2.Y);
			}
			/// <summary>
			/// インスタンスを実数で割る。
			/// <para>オーバーフロー例外が発生する可能性があります。</para>
			/// </summary>
			/// <param name="v">インスタンス</param>
			/// <param name="f">実数</param>
			/// <returns>演算結果</returns>
			public static V2 operator /(V2 v, float f) {
				// Float division does not throw on zero; dividing by 0 gives infinities or NaN in
				// the components.
				return new V2(v.m_v / f);
			}
			/// <summary>
			/// インスタンスの符号を反転させちゃうの。
			/// </summary>
			/// <param name="v1">インスタンス</param>
			/// <returns>演算結果</returns>
			public static V2 operator -(V2 v1) {
				return new V2(-v1.m_v);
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
			/// <summary>
			/// Squared length skips the square root, which is enough for comparing distances: (3,4)
			/// gives 25 rather than 5.
			/// </summary>
			public float LengthSq() {
				return m_v.LengthSquared();
			}

			/// <summary>
			/// 要素ごとに最大値を持つベクトルを返す
			/// </summary>
			/// <param name="v1">V2型引数1</param>
			/// <param name="v2">V2型引数2</param>
			/// <returns>最大値を持つベクトル</returns>
			public static V2 Max(V2 v1, V2 v2) {
				return new V2(System.Math.Max(v1.X, v2.X), System.Math.Max(v1.Y, v2.Y));
			}
			/// <summary>
			/// 要素ごとに最小値を持つベクトルを返す
			/// </summary>
			/// <param name="v1">V2型引数1</param>
			/// <param name="v2">V2型引数2</param>
			/// <returns>最小値を持つベクトル</returns>
			public static V2 Min(V2 v1, V2 v2) {
				return new V2(System.Math.Min(v1.X, v2.X), System.Math.Min(v1.Y, v2.Y));
			}


			#region パブリックプロパティ
			/// <summary>
			/// X座標
			/// </summary>
			public float X {
				get {
					return m_v.X;
				}
				set {
					m_v.X = value;
				}
			}
			/// <summary>
			/// Y座標
			/// </summary>
			public float Y {
				get {
					return m_v.Y;
				}
				set {
					m_v.Y = value;
				}
			}

			/// <summary>
			/// U座標
			/// </summary>
			public float U { get { return m_v.X; } set { m_v.X = value; } }
			/// <summary>
			/// V座標
			/// </summary>
			public float V { get { return m_v.Y; } set { m_v.Y = value; } }
			#endregion


			/// <summary>
			/// インスタンスのクローンを作成します。
			/// </summary>
			/// <returns></returns>
			object ICloneable.Clone() {
				return new V2(this);
			}
			public V2 Clone() {
				return new V2(this);
			}
		}

		/// <summary>
		/// Mutable wrapper around a SlimDX row-major Matrix where translation sits in M41..M43; new
		/// instances start as identity.
		/// </summary>
		public sealed class M : IPEMatrix, ICloneable {
			/// <summary>
			/// オリジナルのMクラスのメンバ変数
			/// </summary>
			SlimDX.Matrix m_m;


			/// <summary>
			/// オリジナルのMクラスのコンストラクタ
			/// <para>直接値を入れていないので、重いかもしれない。</para>
			/// </summary>
			public M() {
				m_m = Matrix.Identity;
			}
			/// <summary>
			/// 同上
			/// </summary>
			/// <param name="m">行列</param>
			public M(Matrix m) {
				m_m = m;
			}
			/// <summary>
			/// 同上
			/// </summary>
			/// <param name="m">行列の参照</param>
			public M(ref Matrix m) {
				m_m = m;
			}
			/// <summary>
			/// 同上
			/// </summary>
			/// <param name="m">SubMである</param>
			public M(M m) {
				m_m = m.m_m;
			}
			/// <summary>
			/// The argument must actually be an M; any other IPEMatrix implementation makes the
			/// cast throw InvalidCastException.
			/// </summary>
			public M(IPEMatrix m)
				: this((M)m) {
			}

			public Matrix ToMatrix() {
				return this.m_m;
			}
			public static implicit operator Matrix(M m) {
				return m.ToMatrix();
			}
			public static implicit operator M(Matrix matrix) {
				return new M(matrix);
			}

			/// <summary>
			/// <para>任意の原点ボーンのまわりを回転する行列を算出致す。</para>
			/// </summary>
			/// <param name="origin">原点の座標</param>
			/// <param name="axis">軸</param>
			/// <param name="angle">角度</param>
			/// <param name="m">行列</param>
			public static void RotM(Vector3 origin, Vector3 axis, float angle, out Matrix m) {
				RotM(origin, Matrix.RotationAxis(axis, angle), out m);
			}
			/// <summary>
			/// <para>任意の原点ボーンのまわりを回転する行列を算出致す。</para>
			/// </summary>
			/// <param name="origin">原点の座標</param>
			/// <param name="axis">軸</param>
			/// <param name="angle">角度</param>
			/// <returns>行列</returns>
			public static Matrix RotM(Vector3 origin, Vector3 axis, float angle) {
				return RotM(origin, Matrix.RotationAxis(axis, angle));
			}
			/// <summary>
			/// <para>任意の原点ボーンのまわりを回転する行列を算出致す。</para>
			/// </summary>
			/// <param name="origin">原点の座標</param>
			/// <param name="rm">回転行列</param>
			/// <param name="m">行列</param>
			public static void RotM(Vector3 origin, Matrix rm, out Matrix m) {
				// Row-vector order: points are first shifted so the origin sits at zero, then
				// rotated, then shifted back. Reversing the factors would rotate about the world
				// origin instead.
				m = Matrix.Translation(-origin) * rm * Matrix.Translation(origin);
			}
			/// <summary>
			/// <para>任意の原点ボーンのまわりを回転する行列を算出致す。</para>
			/// </summary>
			/// <param name="origin">原点の座標</param>
			/// <param name="rm">回転行列</param>
			/// <returns>行列</returns>
			public static Matrix RotM(Vector3 origin, Matrix rm) {
				return Matrix.Translation(-origin) * rm * Matrix.Translation(origin);
			}

			/// <summary>
			/// 平行移動を継承
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public static Vector3 SubTrans(ref Matrix m) {
				// Reads only the translation row; rotation and scale do not affect it.
				return new Vector3(m.M41, m.M42, m.M43);
			}
			/// <summary>
			/// 平行移動を継承
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public static Vector3 SubTrans(Matrix m) {
				return SubTrans(ref m);
			}
			/// <summary>
			/// 平行移動を継承
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public Vector3 SubTrans() {
				return SubTrans(ref m_m);
			}
			/// <summary>
			/// 拡大縮小を継承
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public static Vector3 SubScale(ref Matrix m) {
				// Each scale factor is the length of one basis row, so a uniform scale of 2 gives
				// (2,2,2). A mirrored axis still yields a positive length, so the sign of a
				// reflection is lost.
				Vector3 sx = new Vector3(m.M11, m.M12, m.M13);
				Vector3 sy = new Vector3(m.M21, m.M22, m.M23);
				Vector3 sz = new Vector3(m.M31, m.M32, m.M33);
				return new Vector3(sx.Length(), sy.Length(), sz.Length());
			}
			/// <summary>
			/// 拡大縮小を継承
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public static Vector3 SubScale(Matrix m) {
				return SubScale(ref m);
			}
			/// <summary>
			/// 拡大縮小を継承
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public Vector3 SubScale() {
				return SubScale(ref m_m);
			}
			/// <summary>
			/// 回転を継承(拡縮付きで)
			/// </summary>
			/// <param name="m"></param>
			/// <param name="rm"></param>
			public static void SubRotateS(ref Matrix m, out Matrix rm) {
				// Keeps the upper 3x3 with its scale and resets translation and the fourth column
				// to identity.
				rm = Matrix.Identity;
				rm.M11 = m.M11;
				rm.M12 = m.M12;
				rm.M13 = m.M13;
				rm.M21 = m.M21;
				rm.M22 = m.M22;
				rm.M23 = m.M23;
				rm.M31 = m.M31;
				rm.M32 = m.M32;
				rm.M33 = m.M33;
			}
			/// <summary>
			/// 回転を継承(拡縮付きで)
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public static Matrix SubRotateS(ref Matrix m) {
				Matrix rm = Matrix.Identity;
				SubRotateS(ref m, out rm);
				return rm;
			}
			/// <summary>
			/// 回転を継承(拡縮付きで)
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public static Matrix SubRotateS(Matrix m) {
				return SubRotateS(ref m);
			}
			/// <summary>
			/// 回転を継承(拡縮付きで)
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public Matrix SubRotateS() {
				Matrix ret;
				SubRotateS(ref m_m, out ret);
				return ret;
			}
			/// <summary>
			/// 回転を継承(拡縮抜きで)
			/// </summary>
			/// <param name="m"></param>
			/// <param name="rm"></param>
			public static void SubRotate(ref Matrix m, out Matrix rm) {
				SubRotateS(ref m, out rm);
				Vector3 scale = SubScale(ref m);
				// A zero-length axis gives a factor of 0 instead of dividing by zero, so that row
				// of the result stays all zero.
				float sx = scale.X != 0 ? 1f / scale.X : 0;
				float sy = scale.Y != 0 ? 1f / scale.Y : 0;
				float sz = scale.Z != 0 ? 1f / scale.Z : 0;
				rm.M11 *= sx;
				rm.M12 *= sx;
				rm.M13 *= sx;
				rm.M21 *= sy;
				rm.M22 *= sy;
				rm.M23 *= sy;
				rm.M31 *= sz;
				rm.M32 *= sz;
				rm.M33 *= sz;
			}
			/// <summary>
			/// 回転を継承(拡縮抜きで)
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public static Matrix SubRotate(ref Matrix m) {
				Matrix rm = Matrix.Identity;
				SubRotate(ref m, out rm);
				return rm;
			}
			/// <summary>
			/// 回転を継承(拡縮抜きで)
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public static Matrix SubRotate(Matrix m) {
				return SubRotate(ref m);
			}
			/// <summary>
			/// 回転を継承(拡縮抜きで)
			/// </summary>
			/// <param name="m"></param>
			/// <returns></returns>
			public Matrix SubRotate() {
				Matrix ret;
				SubRotate(ref m_m, out ret);
				return ret;
			}
			/// <summary>
			/// 回転、拡大縮小、平行移動を分解
			/// </summary>
			/// <param name="m"></param>
			/// <param name="scale"></param>
			/// <param name="rot"></param>
			/// <param name="trans"></param>
			public static void SubSRT(ref Matrix m, out Vector3 scale, out Quaternion rot, out Vector3 trans) {
				// The quaternion is built from the scale-free rotation matrix; converting a matrix
				// that still holds scale would give a wrong rotation.
				Matrix rm;
				SubSRT(ref m, out scale, out rm, out trans);
				Quaternion.RotationMatrix(ref rm, out rot);
			}
			/// <summary>
			/// 回転、拡大縮小、平行移動を分解
			/// </summary>
			/// <param name="scale"></param>
			/// <param name="rot"></param>
			/// <param name="trans"></param>
			public void SubSRT(out Vector3 scale, out Quaternion rot, out Vector3 trans) {
				SubSRT(ref m_m, out scale, out rot, out trans);
			}
			/// <summary>
			/// 回転、拡大縮小、平行移動を分解
			/// </summary>
			/// <param name="m"></param>
			/// <param name="scale"></param>
			/// <param name="rm"></param>
			/// <param name="trans"></param>
			public static void SubSRT(ref Matrix m, out Vector3 scale, out Matrix rm, out Vector3 trans) {
				// Same scale extraction as SubScale; rows are then divided by their lengths, and a
				// zero row stays zero rather than becoming NaN.
				Vector3 sx = new Vector3(m.M11, m.M12, m.M13);
				Vector3 sy = new Vector3(m.M21, m.M22, m.M23);
				Vector3 sz = new Vector3(m.M31, m.M32, m.M33);
				scale = new Vector3(sx.Length(), sy.Length(), sz.Length());
				float sdivx = scale.X != 0 ? 1f / scale.X : 0;
				float sdivy = scale.Y != 0 ? 1f / scale.Y : 0;
				float sdivz = scale.Z != 0 ? 1f / scale.Z : 0;
				rm = m;
				rm.M11 *= sdivx;
				rm.M12 *= sdivx;
				rm.M13 *= sdivx;
				rm.M21 *= sdivy;
				rm.M22 *= sdivy;
				rm.M23 *= sdivy;
				rm.M31 *= sdivz;
				rm.M32 *= sdivz;
				rm.M33 *= sdivz;
				// Translation is cleared here so the rotation matrix carries none, while trans
				// keeps the original M41..M43.
				rm.M41 = 0;
				rm.M42 = 0;
				rm.M43 = 0;

				trans = new Vector3(m.M41, m.M42, m.M43);
			}
			/// <summary>
			/// 回転、拡大縮小、平行移動を分解
			/// </summary>
			/// <param name="scale"></param>
			/// <param name="rm"></param>
			/// <param name="trans"></param>
			public void SubSRT(out Vector3 scale, out Matrix rm, out Vector3 trans) {
				SubSRT(ref m_m, out scale, out rm, out trans);
			}
			/// <summary>
			/// 平行移動をセット
			/// </summary>
			/// <param name="m"></param>
			/// <param name="trans"></param>
			public static void SetTrans(ref Matrix m, Vector3 trans) {
				m.M41 = trans.X;
				m.M42 = trans.Y;
				m.M43 = trans.Z;
			}
			/// <summary>
			/// 平行移動を加算
			/// </summary>
			/// <param name="m"></param>
			/// <param name="trans"></param>
			public static void AddTrans(ref Matrix m, Vector3 trans) {
				m.M41 += trans.X;
				m.M42 += trans.Y;
				m.M43 += trans.Z;
			}
			/// <summary>
			/// 平行移動をスカラー倍
			/// </summary>
			/// <param name="m"></param>
			/// <param name="trans"></param>
			public static void MulTrans(ref Matrix m, Vector3 trans) {
				// Multiplies each translation component by the matching component of the vector,
				// so (1,2,3) times (2,0,1) gives (2,0,3).
				m.M41 *= trans.X;
				m.M42 *= trans.Y;
				m.M43 *= trans.Z;
			}
			/// <summary>
			/// 回転、拡大、縮小をセット
			/// </summary>
			/// <param name="m"></param>
			/// <param name="rs"></param>
			public static void SetRotateS(ref Matrix m, ref Matrix rs) {
				// Overwrites only the upper 3x3; translation and the fourth column of m are left
				// as they were.
				m.M11 = rs.M11;
				m.M12 = rs.M12;
				m.M13 = rs.M13;
				m.M21 = rs.M21;
				m.M22 = rs.M22;
				m.M23 = rs.M23;
				m.M31 = rs.M31;
				m.M32 = rs.M32;
				m.M33 = rs.M33;
			}


			/// <summary>
			/// インスタンスの加算。
			/// </summary>
			/// <param name="m1">左辺値</param>
			/// <param name="m2">右辺値</param>
			/// <returns>演算結果</returns>
			public static M operator +(M m1, M m2) {
				return new M(m1.m_m + m2.m_m);
			}
			/// <summary>
			/// インスタンスの減算。
			/// </summary>
			/// <param name="m1">左辺値</param>
			/// <param name="m2">右辺値</param>
			/// <returns>演算結果</returns>
			public static M operator -(M m1, M m2) {
				return new M(m1.m_m - m2.m_m);
			}
			/// <summary>
			/// スカラー積。
			/// </summary>
			/// <param name="f">左辺値(スカラー)</param>
			/// <param name="m">右辺値(インスタンス)</param>
			/// <returns>演算結果</returns>
			public static M operator *(float f, M m) {
				return new M(f * m.m_m);
			}
			/// <summary>
			/// スカラー積。
			/// </summary>
			/// <param name="m">左辺値(インスタンス)</param>
			/// <param name="f">右辺値(スカラー)</param>
			/// <returns>演算結果</returns>
			public static M operator *(M m, float f) {
				return new M(m.m_m * f);
			}
			/// <summary>
			/// インスタンスを実数で割る。
			/// <para>オーバーフロー例外が発生する可能性があります。</para>
			/// </summary>
			/// <param name="m">インスタンス</param>
			/// <param name="f">実数</param>
			/// <returns>演算結果</returns>
			public static M operator /(M m, float f) {
				return new M(m.m_m / f);
			}
			/// <summary>
			/// インスタンスの符号を反転させちゃうの。
			/// </summary>
			/// <param name="m1">インスタンス1</param>
			/// <returns>演算結果</returns>
			public static M operator -(M m1) {
				return new M(-m1.m_m);
			}

			public void Invert() {
				m_m.Invert();
			}
			public M GetInvert() {
				// The cast creates a new M, so inverting it leaves this instance unchanged.
				M ret = (M)m_m;
				ret.Invert();
				return ret;
			}

			public void SetIdentity() {
				m_m = Matrix.Identity;
			}

			#region パブリックプロパティ
			public float M11 { get { return m_m.M11; } set { m_m.M11 = value; } }
			public float M12 { get { return m_m.M12; } set { m_m.M12 = value; } }
			public float M13 { get { return m_m.M13; } set { m_m.M13 = value; } }
			public float M14 { get { return m_m.M14; } set { m_m.M14 = value; } }
			public float M21 { get { return m_m.M21; } set { m_m.M21 = value; } }
			public float M22 { get { return m_m.M22; } set { m_m.M22 = value; } }
			public float M23 { get { return m_m.M23; } set { m_m.M23 = value; } }
			public float M24 { get { return m_m.M24; } set { m_m.M24 = value; } }
			public float M31 { get { return m_m.M31; } set { m_m.M31 = value; } }
			public float M32 { get { return m_m.M32; } set { m_m.M32 = value; } }
			public float M33 { get { return m_m.M33; } set { m_m.M33 = value; } }
			public float M34 { get { return m_m.M34; } set { m_m.M34 = value; } }
			public float M41 { get { return m_m.M41; } set { m_m.M41 = value; } }
			public float M42 { get { return m_m.M42; } set { m_m.M42 = value; } }
			public float M43 { get { return m_m.M43; } set { m_m.M43 = value; } }
			public float M44 { get { return m_m.M44; } set { m_m.M44 = value; } } 
			#endregion

			/// <summary>
			/// Unlike SetIdentity, this sets all sixteen elements to zero, including M44.
			/// </summary>
			public void SetZero(){
				this.m_m = new Matrix();
			}

			public void Multiply(IPEMatrix m) {
				Matrix m1 = (Matrix)this;
				// Wrapping in new M casts the argument to M, so a non-M IPEMatrix throws.
				Matrix m2 = (Matrix)(new M(m));
				Matrix ret;
				// Product is this * m, so in row-vector order m is applied after this matrix.
				Matrix.Multiply(ref m1, ref m2, out ret);
				this.m_m = ret;
			}
			public IPEMatrix Multiply(IPEMatrix ml, IPEMatrix mr) {
				Matrix m1 = (Matrix)(new M(ml));
				Matrix m2 = (Matrix)(new M(mr));
				return new M(m1 * m2);
			}

			/// <summary>
			/// インスタンスのクローンを作成します。
			/// </summary>
			/// <returns></returns>
			object ICloneable.Clone() {
				return new M(this);
			}
			public M Clone() {
				return new M(this);
			}
		}

		/// <summary>
		/// Mutable wrapper around a SlimDX Quaternion; the parameterless constructor gives the
		/// identity rotation.
		/// </summary>
		public sealed class Q : IPEQuaternion, ICloneable {
			/// <summary>
			/// オリジナルのQクラスのメンバ変数
			/// </summary>
			SlimDX.Quaternion m_q;


			/// <summary>
			/// オリジナルのQクラスのコンストラクタ
			/// <para>直接値を入れていないので、重いかもしれない。</para>
			/// </summary>
			public Q() {
				m_q = Quaternion.Identity;
			}
			public Q(float x, float y, float z, float w) {
				this.m_q.X = x;
				this.m_q.Y = y;
				this.m_q.Z = z;
				this.m_q.W = w;
			}
			public Q(Q q) {
				this.m_q = q.m_q;
			}
			public Q(float degX, float degY, float degZ) {
				this.FromDeg(degX, degY, degZ);
			}
			public Q(Vector3 deg) {
				this.FromDeg(deg);
			}
			public Q(Vector4 v) {
				this.FromV4((V4)v);
			}
			/// <summary>
			/// The argument must be a Q; any other IPEQuaternion implementation makes the cast
			/// throw.
			/// </summary>
			public Q(IPEQuaternion q)
				: this((Q)q) {
			}
			public Q(Quaternion q) {
				this.m_q = q;
			}

			public Quaternion ToQuaternion() {
				return this.m_q;
			}
			public Q(Matrix m) {
				this.FromMatrix(ref m);
			}
			public Q(ref Matrix m) {
				this.FromMatrix(ref m);
			}
			public Q(M m) {
				this.FromM(m);
			}
			public static implicit operator Quaternion(Q q) {
				return q.ToQuaternion();
			}
			public static implicit operator Q(Quaternion qua) {
				return new Q(qua);
			}


			public static float DegToRad(float deg) {
				return deg * 3.1415927f / 180;
			}
			public static float D2R(float deg) {
				return DegToRad(deg);
			}
			public static float RadToDeg(float rad) {
				return rad * 180 / 3.1415927f;
			}
			public static float R2D(float rad) {
				return RadToDeg(rad);
			}
			public static Vector3 DegToRad(Vector3 deg) {
				return deg * 3.1415927f / 180;
			}
			public static Vector3 D2R(Vector3 deg) {
				return DegToRad(deg);
			}
			public static Vector3 RadToDeg(Vector3 rad) {
				return rad * 180 / 3.1415927f;
			}
			public static Vector3 R2D(Vector3 rad) {
				return RadToDeg(rad);
			}

			/// <summary>
			/// Reads Euler angles back from a rotation matrix. When M32 is exactly ±1 (pitch ±90°),
			/// Y and Z cannot be separated, so Y is left at 0 and Z absorbs the whole turn. The
			/// exact equality test means values only near ±1 take the general branch.
			/// </summary>
			static Vector3 MatrixToEuler_ZXY(ref Matrix m) {
				Vector3 ret = Vector3.Zero;
				if (m.M32 == 1) {
					ret.X = 1.5707964f;
					ret.Z = (float)System.Math.Atan2((double)m.M21, (double)m.M11);
				} else if (m.M32 == -1) {
					ret.X = -1.5707964f;
					ret.Z = (float)System.Math.Atan2((double)m.M21, (double)m.M11);
				} else {
					ret.X = -(float)System.Math.Asin((double)m.M32);
					ret.Y = -(float)System.Math.Atan2((double)-m.M31, (double)m.M33);
					ret.Z = -(float)System.Math.Atan2((double)-m.M12, (double)m.M22);
				}
				return ret;
			}


			/// <summary>
			/// (原型)Temporaryから代入
			/// </summary>
			/// <param name="v"></param>
			public void FromV4(V4 v) {
				this.m_q.X = v.X;
				this.m_q.Y = v.Y;
				this.m_q.Z = v.Z;
				this.m_q.W = v.W;
			}
			public V4 ToV4() {
				return new V4(this.m_q.X, this.m_q.Y, this.m_q.Z, this.m_q.W);
			}
			public void FromDeg(float degX, float degY, float degZ) {
				FromRad(DegToRad(degX), DegToRad(degY), DegToRad(degZ));
			}
			public void FromDeg(Vector3 deg) {
				FromDeg(deg.X, deg.Y, deg.Z);
			}
			public void FromDeg(V3 deg) {
				FromDeg(deg.X, deg.Y, deg.Z);
			}
			public V3 ToDeg() {
				V3 deg = ToRad();
				return new V3(RadToDeg(deg.X), RadToDeg(deg.Y), RadToDeg(deg.Z));
			}
			public void FromRad(float radX, float radY, float radZ) {
				// Angle X is passed as pitch and Y as yaw, so callers give angles in X,Y,Z order
				// while SlimDX receives yaw, pitch, roll.
				m_q = Quaternion.RotationYawPitchRoll(radY, radX, radZ);
			}
			public void FromRad(Vector3 rad) {
				FromRad(rad.X, rad.Y, rad.Z);
			}
			public void FromRad(V3 rad) {
				FromRad(rad.X, rad.Y, rad.Z);
			}
			/// <summary>
			/// Round-trips through a matrix and the ZXY decomposition, so angles can come back in a
			/// different but equivalent form from those given to FromRad.
			/// </summary>
			public V3 ToRad() {
				Matrix rm = Matrix.RotationQuaternion(m_q);
				return (V3)MatrixToEuler_ZXY(ref rm);
			}
			public void FromMatrix(ref Matrix m) {
				m_q = Quaternion.RotationMatrix(m);
			}
			public void FromM(M m) {
				Matrix mat = m.ToMatrix();
				FromMatrix(ref mat);
			}
			public Matrix ToMatrix() {
				return Matrix.RotationQuaternion(m_q);
			}
			public M ToM() {
				return new M(ToMatrix());
			}

			/// <summary>
			/// 任意の子ボーン位置(IK先)を上下左右する向きをクォータニオンに記録させます。
			/// <para>任意の親ボーン位置を軸に子を回転させます。</para>
			/// <para>FromMonoDirection(gizmo.Position, current.Position);</para>
			/// </summary>
			/// <param name="dst">目的の子ボーン位置。ボーンIKの場合はギズモの位置。</param>
			/// <param name="src">現在の子ボーン位置</param>
			public void FromMonoDirection(Vector3 dst, Vector3 src) {
				// Both arguments are value copies, so normalizing them leaves the caller's vectors
				// unchanged.
				src.Normalize();
				dst.Normalize();
				Vector3 axis = Vector3.Cross(src, dst);
				// Parallel or anti-parallel directions give a near-zero cross product, and those
				// cases return identity, including the 180° case.
				if (axis.LengthSquared() < 0.0000000001f) {
					m_q = Quaternion.Identity;
					return;
				}
				float cos_omega = Vector3.Dot(src, dst);
				// Rounding can push the dot product slightly outside [-1,1], where Acos returns
				// NaN; clamping keeps omega finite.
				cos_omega = cos_omega < -1 ? -1 : cos_omega;
				cos_omega = cos_omega > 1 ? 1 : cos_omega;
				float omega = (float)System.Math.Acos(cos_omega);
				if (omega < 0.00001f) {
					m_q = Quaternion.Identity;
					return;
				}
				m_q = Quaternion.RotationAxis(axis, omega);
			}
			/// <summary>
			/// 元の前方・上方ベクトルから目的の前方・上方ベクトルへ向ける回転をクォータニオンに記録させます。
			/// </summary>
			/// <param name="dstFront"></param>
			/// <param name="dstUp"></param>
			/// <param name="srcFront"></param>
			/// <param name="srcUp"></param>
			public void FromDirection(Vector3 dstFront, Vector3 dstUp, Vector3 srcFront, Vector3 srcUp) {

				srcFront.Normalize();
				dstFront.Normalize();
				srcUp.Normalize();
				dstUp.Normalize();

				// When the fronts are parallel or opposite, the cross product vanishes, so the part
				// of the source up perpendicular to the source front is used as the axis instead.
				Vector3 axis = Vector3.Cross(srcFront, dstFront);
				if (axis.LengthSquared() < 0.0000000001f) {
					axis = srcUp - Vector3.Dot(srcUp, srcFront) * srcFront;
				}
				float cosf = Vector3.Dot(srcFront, dstFront);
				cosf = cosf < -1 ? -1 : cosf;
				cosf = cosf > 1 ? 1 : cosf;
				float omega = (float)System.Math.Acos(cosf);

				Quaternion q = Quaternion.RotationAxis(axis, omega);
				// zureta upbeクォータニオンを前ベクトルの倒した分ずらします
				Quaternion N = Quaternion.Conjugate(q);

				Quaternion P = new Quaternion(srcUp, 0);

				// Applies the front rotation to the source up vector by sandwiching it as a pure
				// quaternion.
				Quaternion Q = N * P * q;

				Vector3 upBen = new Vector3(Q.X, Q.Y, Q.Z);
				upBen.Normalize();

				// いざ正しいクォータニオン力(りょく)
				Vector3 axisFront = Vector3.Cross(dstUp, dstFront);
				axisFront.Normalize();

				dstUp = Vector3.Cross(dstFront, axisFront);
				dstUp.Normalize();

				Vector3 mA = Vector3.Cross(upBen, dstFront);
				mA.Normalize();

				// Projects the rotated up onto the plane perpendicular to dstFront, so the second
				// rotation only twists around the front axis.
				upBen = Vector3.Cross(dstFront, mA);
				upBen.Normalize();

				cosf = Vector3.Dot(upBen, dstUp);
				cosf = cosf < -1 ? -1 : cosf;
				cosf = cosf > 1 ? 1 : cosf;
				omega = (float)System.Math.Acos(cosf);

				// No twist is needed, so the front rotation alone is kept.
				if (omega < 0.00001f) {
					m_q = q;
					return;
				}

				// The twist rotation is multiplied after the front rotation q.
				m_q = q * Quaternion.RotationAxis(Vector3.Cross(upBen, dstUp), omega);
			}
			/// <summary>
			/// <para>前方(-Z)・上方(Y)を基準に、目的の向きへの回転をクォータニオンに記録させます。</para>
			/// </summary>
			/// <param name="dstFront"></param>
			/// <param name="dstUp"></param>
			public void FromDirection(Vector3 dstFront, Vector3 dstUp) {
				// Default reference orientation: front is -Z and up is +Y.
				FromDirection(dstFront, dstUp, -Vector3.UnitZ, Vector3.UnitY);
			}
			/// <summary>
			/// <para>前方(-Z)・上方(Y)を基準に、目的の向きへの回転をクォータニオンに記録させます。</para>
			/// </summary>
			/// <param name="dstFront"></param>
			public void FromDirection(Vector3 dstFront) {
				FromDirection(dstFront, Vector3.UnitY, -Vector3.UnitZ, Vector3.UnitY);
			}
			/// <summary>
			/// 任意の子ベクトル(dstFront)を上下左右する向きをクォータニオン力(りょく)に記録させます。
			/// <para>FromDirection(destinationFront, destinationUp, sourceFront, sourceUp)と同様。</para>
			/// </summary>
			/// <param name="dstFront"></param>
			/// <param name="dstUp"></param>
			/// <param name="srcFront"></param>
			/// <param name="srcUp"></param>
			/// <returns></returns>
			public static Q Dir(Vector3 dstFront, Vector3 dstUp, Vector3 srcFront, Vector3 srcUp) {
				Q result = new Q();
				result.FromDirection(dstFront, dstUp, srcFront, srcUp);
				return result;
			}
			/// <summary>
			/// 任意の子ベクトル(dstFront)を上下左右する向きをクォータニオン力(りょく)に記録させます。
			/// <para>FromDirection(destinationFront, destinationUp, ・・・)と同様。</para>
			/// </summary>
			/// <param name="dstFront"></param>
			/// <param name="dstUp"></param>
			/// <returns></returns>
			public static Q Dir(Vector3 dstFront, Vector3 dstUp) {
				return Dir(dstFront, dstUp, -Vector3.UnitZ, Vector3.UnitY);
			}
			/// <summary>
			/// 任意の子ベクトル(dstFront)を上下左右する向きをクォータニオン力(りょく)に記録させます。
			/// <para>FromDirection(destinationFront, ・・・)と同様。</para>
			/// </summary>
			/// <param name="dstFront"></param>
			/// <returns></returns>
			public static Q Dir(Vector3 dstFront) {
				return Dir(dstFront, Vector3.UnitY, -Vector3.UnitZ, Vector3.UnitY);
			}


			public static Q operator +(Q q1, Q q2) {
				return new Q(q1.m_q + q2.m_q);
			}
			public static Q operator -(Q q1, Q q2) {
				return new Q(q1.m_q - q2.m_q);
			}
			public static Q operator *(float f, Q m) {
				return new Q(f * m.m_q);
			}
			public static Q operator *(Q m, float f) {
				return new Q(m.m_q * f);
			}
			/// <summary>
			/// Quaternion product in SlimDX order; swapping the operands changes which rotation is
			/// applied first.
			/// </summary>
			public static Q operator *(Q q1, Q q2) {
				return new Q(q1.m_q * q2.m_q);
			}
			public static Q operator /(Q m, float f) {
				return new Q(m.m_q / f);
			}
			public static Q operator -(Q q1) {
				return new Q(-q1.m_q);
			}
			
			public void Invert() {
				m_q.Invert();
			}
			public Q GetInvert() {
				Q ret = (Q)m_q;
				ret.Invert();
				return ret;
			}

			public void SetIdentity() {
				m_q = Quaternion.Identity;
			}

			#region パブリックプロパティ
			public float X { get { return m_q.X; } set { m_q.X = value; } }
			public float Y { get { return m_q.Y; } set { m_q.Y = value; } }
			public float Z { get { return m_q.Z; } set { m_q.Z = value; } }
			public float W { get { return m_q.W; } set { m_q.W = value; } } 
			#endregion

			/// <summary>
			/// インスタンスのクローンを作成します。
			/// </summary>
			/// <returns></returns>
			object ICloneable.Clone() {
				return new Q(this);
			}
			public Q Clone() {
				return new Q(this);
			}
		}
	}
}
