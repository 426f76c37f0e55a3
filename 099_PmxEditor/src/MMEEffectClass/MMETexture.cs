/*
 * Wraps Direct3D 9 effect parameters of several MME kinds, each bound to one parameter through an
 * effect handle and classified by its semantic string. Each subclass lazily builds a static lookup
 * from its Semantics enum names to their integer values. Its FromHandle first lets MMEParameter
 * read the handle, then maps the upper-cased semantic onto SemanticType. Some subclasses override
 * LoadAnnotations to read extra settings from the parameter's annotations, such as a sync flag, a
 * control object name and item, or texture size, format and mip levels, and release the annotation
 * handles afterwards. Typed getters and setters check the parameter's class and column count first
 * and throw MMEParameterException on a mismatch. MMETexture and MMEGenerateTexture track a held
 * texture and whether it is disposed with the parameter; the latter can also create textures from
 * a file or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using SlimDX;
using SlimDX.Direct3D9;

namespace MMEEffectClass
{
	/// <summary>
	/// Common part of the texture parameters: the texture bound to the parameter and whether it
	/// is owned (released on Dispose) or only lent by someone else, such as a material.
	/// </summary>
	internal class MMETexture : MMEParameter
	{
		/// <summary>
		/// The texture this parameter holds; null until one is created or assigned.
		/// </summary>
		public BaseTexture Texture { get; set; }

		/// <summary>
		/// True when the texture belongs to this parameter and is disposed with it.
		/// </summary>
		public bool ReleaseAtDispose { get; set; }

		/// <summary>
		/// Starts with no texture and a lent one; MMEGenerateTexture sets ReleaseAtDispose to true
		/// in its own constructor.
		/// </summary>
		public MMETexture(Effect ef)
			: base(ef)
		{
			this.Texture = null;
			this.ReleaseAtDispose = false;
		}

		/// <summary>
		/// Binds tex to the parameter in the effect; Texture is left as it is, since tex belongs
		/// to the caller.
		/// </summary>
		public void SetTexture(BaseTexture tex)
		{
			// The effect keeps tex bound under this parameter's handle, but Texture is not
			// updated, so ReleaseTexture and Dispose never touch tex.
			this.Effect.SetTexture(this.Handle, tex);
		}

		/// <summary>
		/// Disposes the held texture and forgets it.
		/// </summary>
		public void ReleaseTexture()
		{
			// Disposes whatever Texture holds regardless of ReleaseAtDispose; Dispose is the path
			// that checks ownership first.
			if (this.Texture != null)
			{
				this.Texture.Dispose();
				// Clearing the reference turns a second call into a no-op instead of a second
				// Dispose.
				this.Texture = null;
			}
		}

		/// <summary>
		/// An owned texture is disposed; a lent one is only forgotten.
		/// </summary>
		public override void Dispose()
		{
			// When the texture is not owned, the object stays alive for its owner and only the
			// reference is dropped below.
			if (this.ReleaseAtDispose)
			{
				this.ReleaseTexture();
			}
			this.Texture = null;
			// The base Dispose runs last, after the texture has been dealt with.
			base.Dispose();
		}
	}

	/// <summary>
	/// MMEのTexture系パラメータを格納するためのクラス
	/// 共通処理以外の独自処理を実装した拡張版
	/// </summary>
	class MMEMaterialTexture : MMETexture
	{
		/// <summary>
		/// Shared by all instances of this class; null until the first read of SemanticTable.
		/// </summary>
		static Dictionary<string, int> m_semanticTable;
		public static Dictionary<string, int> SemanticTable
		{
			get
			{
				// Built once on first access from every Semantics name, each paired with the int
				// value the lambda parses back, and reused afterwards.
				if (m_semanticTable == null)
				{
					m_semanticTable = MMEParameter.CreateSemanticTable(Enum.GetNames(typeof(Semantics)),
						(name) => { return (int)Enum.Parse(typeof(Semantics), name); }
						);
				}
				return m_semanticTable;
			}
		}

		/// <summary>
		/// Semantics(意味)の種類を判定する列挙型
		/// </summary>
		public enum Semantics
		{
			/// <summary>
			/// Declaration order gives the values 0 to 3 stored in the semantic table, e.g.
			/// MATERIALSPHEREMAP is 1.
			/// </summary>
			MATERIALTEXTURE,
			MATERIALSPHEREMAP,
			MATERIALTOONTEXTURE,
			MATERIALTOONMAP,
		}

		/// <summary>
		/// 判定したSemanticsのタイプ
		/// </summary>
		public Semantics SemanticType { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ef"></param>
		public MMEMaterialTexture(Effect ef)
			: base(ef)
		{

		}

		/// <summary>
		/// コンストラクタ(リソースからも生成する)
		/// </summary>
		/// <param name="ef"></param>
		/// <param name="h"></param>
		public MMEMaterialTexture(Effect ef, EffectHandle h)
			: this(ef)
		{
			// The result of FromHandle is not kept, so this constructor gives no sign of whether
			// the handle was accepted.
			this.FromHandle(h);
		}

		/// <summary>
		/// SemanticsからSemanticTypeを判定し
		/// MMEParameter.FromHandleと同等の処理を行う
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		public override bool FromHandle(EffectHandle h)
		{
			// A handle the base class rejects stops here and leaves SemanticType untouched.
			if (!base.FromHandle(h))
			{
				return false;
			}
			Semantics stp;
			// Upper-casing lets a semantic written as "MaterialToonTexture" match
			// MATERIALTOONTEXTURE. A semantic that names no member keeps the previous
			// SemanticType, which is the first member on a new object, and the method still
			// returns true.
			if (Enum.TryParse(Semantic.ToUpper(), out stp))
			{
				this.SemanticType = stp;
			}
			// true only means the base accepted the handle, not that the semantic was recognised.
			return true;
		}
	}

	/// <summary>
	/// 材質モーフのパラメータを格納するためのクラス
	/// </summary>
	class MMEMaterialMorph : MMEParameter
	{
		/// <summary>
		/// Separate from the other classes' tables, since each static field belongs to its own
		/// class.
		/// </summary>
		static Dictionary<string, int> m_semanticTable;
		public static Dictionary<string, int> SemanticTable
		{
			get
			{
				if (m_semanticTable == null)
				{
					// Maps the four morph texture names to 0 to 3 on first read.
					m_semanticTable = MMEParameter.CreateSemanticTable(Enum.GetNames(typeof(Semantics)),
						(name) => { return (int)Enum.Parse(typeof(Semantics), name); }
						);
				}
				return m_semanticTable;
			}
		}

		/// <summary>
		/// Semantics(意味)の種類を判定する列挙型
		/// </summary>
		public enum Semantics
		{
			ADDINGTEXTURE,
			MULTIPLYINGTEXTURE,
			ADDINGSPHERETEXTURE,
			MULTIPLYINGSPHERETEXTURE,
		}

		/// <summary>
		/// 判定したSemanticsのタイプ
		/// </summary>
		public Semantics SemanticType { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ef"></param>
		public MMEMaterialMorph(Effect ef)
			: base(ef)
		{

		}

		/// <summary>
		/// コンストラクタ(リソースからも生成する)
		/// </summary>
		/// <param name="ef"></param>
		/// <param name="h"></param>
		public MMEMaterialMorph(Effect ef, EffectHandle h)
			: this(ef)
		{
			// As in the other classes, the success flag from FromHandle is discarded.
			this.FromHandle(h);
		}

		/// <summary>
		/// SemanticsからSemanticTypeを判定し
		/// MMEParameter.FromHandleと同等の処理を行う
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		public override bool FromHandle(EffectHandle h)
		{
			if (!base.FromHandle(h))
			{
				return false;
			}
			Semantics stp;
			// An unmatched semantic leaves SemanticType at ADDINGTEXTURE on a fresh object.
			if (Enum.TryParse(Semantic.ToUpper(), out stp))
			{
				this.SemanticType = stp;
			}
			return true;
		}
	}

	/// <summary>
	/// エッジの大きさのパラメータを格納するためのクラス
	/// </summary>
	class MMEEdgeSize : MMEParameter
	{
		/// <summary>
		/// Semantics(意味)の種類を判定する列挙型
		/// </summary>
		public enum Semantics
		{
			/// <summary>
			/// This is the only member, so SemanticType is MATERIALEDGESIZE whether or not the
			/// semantic parsed.
			/// </summary>
			MATERIALEDGESIZE,
		}

		static Dictionary<string, int> m_semanticTable;
		public static Dictionary<string, int> SemanticTable
		{
			get
			{
				if (m_semanticTable == null)
				{
					// With one enum name the table holds a single entry, "MATERIALEDGESIZE" mapped
					// to 0.
					m_semanticTable = MMEParameter.CreateSemanticTable(Enum.GetNames(typeof(Semantics)),
						(name) => { return (int)Enum.Parse(typeof(Semantics), name); }
						);
				}
				return m_semanticTable;
			}
		}

		/// <summary>
		/// 判定したSemanticsのタイプ
		/// </summary>
		public Semantics SemanticType { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ef"></param>
		public MMEEdgeSize(Effect ef)
			: base(ef)
		{

		}

		/// <summary>
		/// コンストラクタ(リソースからも生成する)
		/// </summary>
		/// <param name="ef"></param>
		/// <param name="h"></param>
		public MMEEdgeSize(Effect ef, EffectHandle h)
			: this(ef)
		{
			this.FromHandle(h);
		}

		/// <summary>
		/// SemanticsからSemanticTypeを判定し
		/// MMEParameter.FromHandleと同等の処理を行う
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		public override bool FromHandle(EffectHandle h)
		{
			if (!base.FromHandle(h))
			{
				return false;
			}
			Semantics stp;
			if (Enum.TryParse(Semantic.ToUpper(), out stp))
			{
				this.SemanticType = stp;
			}
			return true;
		}
	}

	/// <summary>
	/// 画面情報を処理するクラス
	/// </summary>
	class MMEScreenParameter : MMEParameter
	{
		static Dictionary<string, int> m_semanticTable;
		public static Dictionary<string, int> SemanticTable
		{
			get
			{
				if (m_semanticTable == null)
				{
					m_semanticTable = MMEParameter.CreateSemanticTable(Enum.GetNames(typeof(Semantics)),
						(name) => { return (int)Enum.Parse(typeof(Semantics), name); }
						);
				}
				return m_semanticTable;
			}
		}

		/// <summary>
		/// Semantics(意味)の種類を判定する列挙型
		/// </summary>
		public enum Semantics
		{
			/// <summary>
			/// A single member, so the table holds one entry with value 0.
			/// </summary>
			VIEWPORTPIXELSIZE,
		}

		/// <summary>
		/// 判定したSemanticsのタイプ
		/// </summary>
		public Semantics SemanticType { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ef"></param>
		public MMEScreenParameter(Effect ef)
			: base(ef)
		{

		}

		/// <summary>
		/// コンストラクタ(リソースからも生成する)
		/// </summary>
		/// <param name="ef"></param>
		/// <param name="h"></param>
		public MMEScreenParameter(Effect ef, EffectHandle h)
			: this(ef)
		{
			this.FromHandle(h);
		}

		/// <summary>
		/// SemanticsからSemanticTypeを判定し
		/// MMEParameter.FromHandleと同等の処理を行う
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		public override bool FromHandle(EffectHandle h)
		{
			if (!base.FromHandle(h))
			{
				return false;
			}
			Semantics stp;
			if (Enum.TryParse(Semantic.ToUpper(), out stp))
			{
				this.SemanticType = stp;
			}
			return true;
		}

		/// <summary>
		/// 画像の縦横の大きさを設定する
		/// (これを行ってもビューポートのサイズは変更されない)
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public void SetSize(Vector2 v)
		{
			// Only a two-component vector parameter accepts the size; a scalar or a float4 throws
			// before any value is written.
			if ((this.Class != ParameterClass.Vector))
			{
				throw new MMEParameterException("NotVector Err");
			}
			if (this.Desc.Columns != 2)
			{
				throw new MMEParameterException("VectorLength Err");
			}
			this.SetValue(v);
		}

		/// <summary>
		/// 画像の縦横の大きさを取得する
		/// </summary>
		/// <returns></returns>
		public Vector2 GetSize()
		{
			if ((this.Class != ParameterClass.Vector))
			{
				throw new MMEParameterException("NotVector Err");
			}
			Vector2 v;
			// Any column count other than 2, such as a float3, throws instead of returning a
			// partial value.
			if (this.Desc.Columns == 2)
			{
				v = this.GetValue<Vector2>();
			}
			else
			{
				throw new MMEParameterException("VectorLength Err");
			}
			return v;
		}
	}

	/// <summary>
	/// 時間についての情報を処理するクラス
	/// </summary>
	class MMETimeParameter : MMEParameter
	{
		static Dictionary<string, int> m_semanticTable;
		public static Dictionary<string, int> SemanticTable
		{
			get
			{
				if (m_semanticTable == null)
				{
					m_semanticTable = MMEParameter.CreateSemanticTable(Enum.GetNames(typeof(Semantics)),
						(name) => { return (int)Enum.Parse(typeof(Semantics), name); }
						);
				}
				return m_semanticTable;
			}
		}

		/// <summary>
		/// Semantics(意味)の種類を判定する列挙型
		/// </summary>
		public enum Semantics
		{
			/// <summary>
			/// TIME is 0 and ELAPSEDTIME is 1 in the semantic table.
			/// </summary>
			TIME,
			ELAPSEDTIME,
		}

		/// <summary>
		/// 判定したSemanticsのタイプ
		/// </summary>
		public Semantics SemanticType { get; set; }

		/// <summary>
		/// 時間の同期情報がエフェクトファイルにあるかどうか
		/// </summary>
		public bool IsSync { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ef"></param>
		public MMETimeParameter(Effect ef)
			: base(ef)
		{
			// Starts false; LoadAnnotations resets it and sets it only from a SyncInEditMode
			// annotation.
			this.IsSync = false;
		}

		/// <summary>
		/// コンストラクタ(リソースからも生成する)
		/// </summary>
		/// <param name="ef"></param>
		/// <param name="h"></param>
		public MMETimeParameter(Effect ef, EffectHandle h)
			: this(ef)
		{
			this.FromHandle(h);
		}

		/// <summary>
		/// SemanticsからSemanticTypeを判定し
		/// MMEParameter.FromHandleと同等の処理を行う
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		public override bool FromHandle(EffectHandle h)
		{
			if (!base.FromHandle(h))
			{
				return false;
			}
			Semantics stp;
			if (Enum.TryParse(Semantic.ToUpper(), out stp))
			{
				this.SemanticType = stp;
			}
			return true;
		}

		/// <summary>
		/// Annotationsから独自項目を読み取る
		/// </summary>
		public override void LoadAnnotations()
		{
			// The base reads its own annotations first; this pass fetches the annotation list
			// again for the items specific to this class.
			base.LoadAnnotations();

			MMEAnnotationLoader.AnnotationInfo[] ans =
				MMEAnnotationLoader.LoadAnnotations(this.Effect, this.Handle, MMEAnnotationLoader.LoadObject.Para);
			// Reset before scanning, so reloading a parameter whose SyncInEditMode annotation is
			// gone brings the flag back to false.
			this.IsSync = false;

			// Keys are lower-cased because they are compared against each annotation's NameL.
			System.Collections.Generic.Dictionary<string, int> tbl = new Dictionary<string, int>();

			//項目空白は同期しない
			tbl.Add("SyncInEditMode".ToLower(), 0);

			foreach (MMEAnnotationLoader.AnnotationInfo anno in ans)
			{
				// Annotations whose names are not in the table are skipped without error.
				if (tbl.ContainsKey(anno.NameL))
				{
					EffectHandle h = anno.Handle;
					switch (tbl[anno.NameL])
					{
						case 0: //SyncInEditMode
							// Reads the annotation as a bool; if the name appears more than once,
							// the last one wins.
							this.IsSync = this.Effect.GetValue<bool>(h);
							continue;
						default:
							continue;
					}
				}
			}
			// Handles are released only after the loop, because each anno.Handle is read inside
			// it.
			MMEAnnotationLoader.ReleaseAnnotationHandles(ans);
		}

		/// <summary>
		/// エフェクトファイルの時間情報を設定する
		/// </summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public void SetTime(float t)
		{
			// Time goes only to scalar parameters; any vector, even a float2, throws.
			if (this.Class != ParameterClass.Scalar)
			{
				throw new MMEParameterException("NotScalar Err");
			}
			this.SetValue(t);
		}

		/// <summary>
		/// エフェクトファイルの時間情報を得る
		/// </summary>
		/// <returns></returns>
		public float GetTime()
		{
			if (this.Class != ParameterClass.Scalar)
			{
				throw new MMEParameterException("NotScalar Err");
			}
			// Read back from the effect rather than cached, so it reflects whatever value the
			// parameter last received.
			float t = this.GetValue<float>();
			return t;
		}
	}

	/// <summary>
	/// マウスの操作情報を処理するクラス
	/// </summary>
	class MMEMouseParameter : MMEParameter
	{
		static Dictionary<string, int> m_semanticTable;
		public static Dictionary<string, int> SemanticTable
		{
			get
			{
				if (m_semanticTable == null)
				{
					m_semanticTable = MMEParameter.CreateSemanticTable(Enum.GetNames(typeof(Semantics)),
						(name) => { return (int)Enum.Parse(typeof(Semantics), name); }
						);
				}
				return m_semanticTable;
			}
		}

		/// <summary>
		/// Semantics(意味)の種類を判定する列挙型
		/// </summary>
		public enum Semantics
		{
			/// <summary>
			/// MOUSEPOSITION is 0 and the three button semantics are 1 to 3.
			/// </summary>
			MOUSEPOSITION,
			LEFTMOUSEDOWN,
			MIDDLEMOUSEDOWN,
			RIGHTMOUSEDOWN,
		}

		/// <summary>
		/// 判定したSemanticsのタイプ
		/// </summary>
		public Semantics SemanticType { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ef"></param>
		public MMEMouseParameter(Effect ef)
			: base(ef)
		{

		}

		/// <summary>
		/// コンストラクタ(リソースからも生成する)
		/// </summary>
		/// <param name="ef"></param>
		/// <param name="h"></param>
		public MMEMouseParameter(Effect ef, EffectHandle h)
			: this(ef)
		{
			this.FromHandle(h);
		}

		/// <summary>
		/// SemanticsからSemanticTypeを判定し
		/// MMEParameter.FromHandleと同等の処理を行う
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		public override bool FromHandle(EffectHandle h)
		{
			if (!base.FromHandle(h))
			{
				return false;
			}
			Semantics stp;
			if (Enum.TryParse(Semantic.ToUpper(), out stp))
			{
				this.SemanticType = stp;
			}
			return true;
		}

		/// <summary>
		/// マウスカーソルの現在地を設定する
		/// (ビューポートがスクリーン全体だった時のスクリーン座標)
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public void SetPosition(Vector2 v)
		{
			// The position needs a float2, while the button state below needs a float4, so one
			// parameter can serve only one of the two.
			if ((this.Class != ParameterClass.Vector))
			{
				throw new MMEParameterException("NotVector Err");
			}
			if (this.Desc.Columns != 2)
			{
				throw new MMEParameterException("VectorLength Err");
			}
			this.SetValue(v);
		}

		/// <summary>
		/// マウスカーソルの現在地を取得する
		/// (ビューポートがスクリーン全体だった時のスクリーン座標)
		/// </summary>
		/// <returns></returns>
		public Vector2 GetPosition()
		{
			if ((this.Class != ParameterClass.Vector))
			{
				throw new MMEParameterException("NotVector Err");
			}
			Vector2 v;
			if (this.Desc.Columns == 2)
			{
				v = this.GetValue<Vector2>();
			}
			else
			{
				throw new MMEParameterException("VectorLength Err");
			}
			return v;
		}

		/// <summary>
		/// マウスボタンの状態を格納するための構造体
		/// </summary>
		public struct MouseState
		{
			/// <summary>
			/// 最後にボタンが押された場所
			/// (ビューポートがスクリーン全体だった時のスクリーン座標)
			/// </summary>
			public Vector2 LastDownPosition;

			/// <summary>
			/// ボタンが押されてるかどうか
			/// </summary>
			public bool IsDown;

			/// <summary>
			/// 以前に押されてから経過した時間
			/// </summary>
			public float Time;

			/// <summary>
			/// Vector4に変換する
			/// </summary>
			/// <returns></returns>
			public Vector4 ToVector4()
			{
				// Packs the state into four floats: X and Y hold the last press position, Z holds
				// 1 or 0 for pressed, and W holds the time. For example, a press at (120, 45) held
				// for 0.5 gives (120, 45, 1, 0.5).
				Vector4 v = Vector4.Zero;
				v.X = this.LastDownPosition.X;
				v.Y = this.LastDownPosition.Y;
				v.Z = this.IsDown ? 1.0f : 0;
				v.W = this.Time;
				return v;
			}

			/// <summary>
			/// Vector4から値を変更する
			/// </summary>
			/// <param name="v"></param>
			public void FromVector4(Vector4 v)
			{
				this.LastDownPosition.X = v.X;
				this.LastDownPosition.Y = v.Y;
				// Any nonzero Z counts as pressed, so 0.5 and -1 both read back as true; only
				// exactly 0 gives false.
				this.IsDown = (v.Z == 0 ? false : true);
				this.Time = v.W;
			}

			/// <summary>
			/// ゼロ
			/// </summary>
			public static MouseState Zero { get; private set; }

			/// <summary>
			/// スタティック・コンストラクタ
			/// </summary>
			static MouseState()
			{
				// Zero is the default struct: position (0, 0), not pressed, time 0.
				Zero = new MouseState();
			}
		}

		/// <summary>
		/// マウスボタンの状態を設定する
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		public void SetMouseState(MouseState v)
		{
			if ((this.Class != ParameterClass.Vector))
			{
				throw new MMEParameterException("NotVector Err");
			}
			// Exactly four columns are required, matching the four floats ToVector4 produces.
			if (this.Desc.Columns != 4)
			{
				throw new MMEParameterException("VectorLength Err");
			}
			this.SetValue(v.ToVector4());
		}

		/// <summary>
		/// マウスボタンの状態を取得する
		/// </summary>
		/// <returns></returns>
		public MouseState GetMouseState()
		{
			if ((this.Class != ParameterClass.Vector))
			{
				throw new MMEParameterException("NotVector Err");
			}
			MouseState m = new MouseState();
			if (this.Desc.Columns == 4)
			{
				// The float4 read from the effect is unpacked into the struct by FromVector4.
				m.FromVector4(this.GetValue<Vector4>());
			}
			else
			{
				throw new MMEParameterException("VectorLength Err");
			}
			return m;
		}
	}

	/// <summary>
	/// コントロールオブジェクトのパーツの情報を処理するクラス
	/// </summary>
	class MMECtrlObject : MMEParameter
	{
		/// <summary>
		/// Filled from the "name" annotation; FromHandle classifies it as self, accessory or model.
		/// </summary>
		public string ObjectName { get; set; }

		public enum CtrlObjectType
		{
			Other,
			Model,
			Accessary,
			SelfObject, 
		}
		public CtrlObjectType CtrlObject { get; set; }

		/// <summary>
		/// Filled from the "item" annotation; FromHandle turns it into CtrlItem.
		/// </summary>
		public string Item { get; set; }

		public enum CtrlItemType
		{
			Other,
			BonePos_V3,
			BonePos_V4,
			/// <summary>
			/// BonePos_V3 is 1 and BonePos_V4 is 2, so BoneMatrix is 3. The members after it
			/// continue from there, Morph at 4 through Tr at 14, so no two members share a value.
			/// </summary>
			BoneMatrix = BonePos_V4 | BonePos_V3,
			Morph,
			X,
			Y,
			Z,
			XYZ,
			Rx,
			Ry,
			Rz,
			Rxyz,
			Si,
			Tr,
		}
		public CtrlItemType CtrlItem { get; set; }

		static Dictionary<string, int> m_semanticTable;
		public static Dictionary<string, int> SemanticTable
		{
			get
			{
				if (m_semanticTable == null)
				{
					// One entry, CONTROLOBJECT mapped to 0.
					m_semanticTable = MMEParameter.CreateSemanticTable(Enum.GetNames(typeof(Semantics)),
						(name) => { return (int)Enum.Parse(typeof(Semantics), name); }
						);
				}
				return m_semanticTable;
			}
		}

		/// <summary>
		/// Semantics(意味)の種類を判定する列挙型
		/// </summary>
		public enum Semantics
		{
			CONTROLOBJECT,
		}

		/// <summary>
		/// 判定したSemanticsのタイプ
		/// </summary>
		public Semantics SemanticType { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ef"></param>
		public MMECtrlObject(Effect ef)
			: base(ef)
		{
			// Empty strings rather than null, so the string checks and comparisons in FromHandle
			// work before any annotation is read.
			this.ObjectName = "";
			this.CtrlObject = CtrlObjectType.Other;
			this.Item = "";
			this.CtrlItem = CtrlItemType.Other;
		}

		/// <summary>
		/// コンストラクタ(リソースからも生成する)
		/// </summary>
		/// <param name="ef"></param>
		/// <param name="h"></param>
		public MMECtrlObject(Effect ef, EffectHandle h)
			: this(ef)
		{
			this.FromHandle(h);
		}

		/// <summary>
		/// SemanticsからSemanticTypeを判定し
		/// MMEParameter.FromHandleと同等の処理を行う
		/// </summary>
		/// <param name="h"></param>
		/// <returns></returns>
		public override bool FromHandle(EffectHandle h)
		{
			if (!base.FromHandle(h))
			{
				return false;
			}
			// Both kinds are reset first, so a handle that fails to classify never keeps the
			// result of an earlier call.
			this.CtrlObject = CtrlObjectType.Other;
			if (!string.IsNullOrEmpty(this.ObjectName))
			{
				// The literal "(self)" is compared exactly, and before any extension test, so it
				// is never treated as a file name.
				if (this.ObjectName == "(self)")
				{
					this.CtrlObject = CtrlObjectType.SelfObject;
				}
				else
				{
					// The extension is lower-cased, so "Stage.X" counts as an accessory and
					// "Model.PMX" as a model; any other extension, or none, stays Other.
					string ex = Path.GetExtension(this.ObjectName).ToLower();
					if (!string.IsNullOrEmpty(ex))
					{
						if (ex == ".x")
						{
							this.CtrlObject = CtrlObjectType.Accessary;
						}
						else if (ex == ".pmd" || ex == ".pmx")
						{
							this.CtrlObject = CtrlObjectType.Model;
						}
					}
				}
			}
			this.CtrlItem = CtrlItemType.Other;

			//x,y,z,xyz,rx,ry,rz,rxyzは設定する
			//その他の項目は特になしで列挙から判断する
			if (this.CtrlObject == CtrlObjectType.Other)
			{
				// An unrecognised object returns false here, before SemanticType is set.
				return false;
			}
			// ok decides whether Item is read below as a bone or morph name; models always take
			// that path.
			bool ok = true;
			if (this.CtrlObject != CtrlObjectType.Model)
			{
				// For accessories and self, Item is first matched case-sensitively against X, Y,
				// Z, XYZ, Rx, Ry, Rz, Rxyz, Si and Tr. A match with the wrong parameter shape
				// leaves CtrlItem at Other, e.g. "XYZ" on a float.
				ok = false;
				if (this.Item == CtrlItemType.X.ToString())
				{
					if (this.Class == ParameterClass.Scalar)
					{
						this.CtrlItem = CtrlItemType.X;
					}
				}
				else if (this.Item == CtrlItemType.Y.ToString())
				{
					if (this.Class == ParameterClass.Scalar)
					{
						this.CtrlItem = CtrlItemType.Y;
					}
				}
				else if (this.Item == CtrlItemType.Z.ToString())
				{
					if (this.Class == ParameterClass.Scalar)
					{
						this.CtrlItem = CtrlItemType.Z;
					}
				}
				else if (this.Item == CtrlItemType.XYZ.ToString())
				{
					// XYZ needs a vector of exactly three columns; a float4 does not qualify.
					if (
						this.Class == ParameterClass.Vector &&
						this.Desc.Columns == 3)
					{
						this.CtrlItem = CtrlItemType.XYZ;
					}
				}
				else if (this.Item == CtrlItemType.Rx.ToString())
				{
					if (this.Class == ParameterClass.Scalar)
					{
						this.CtrlItem = CtrlItemType.Rx;
					}
				}
				else if (this.Item == CtrlItemType.Ry.ToString())
				{
					if (this.Class == ParameterClass.Scalar)
					{
						this.CtrlItem = CtrlItemType.Ry;
					}
				}
				else if (this.Item == CtrlItemType.Rz.ToString())
				{
					if (this.Class == ParameterClass.Scalar)
					{
						this.CtrlItem = CtrlItemType.Rz;
					}
				}
				else if (this.Item == CtrlItemType.Rxyz.ToString())
				{
					if (
						this.Class == ParameterClass.Vector &&
						this.Desc.Columns == 3)
					{
						this.CtrlItem = CtrlItemType.Rxyz;
					}
				}
				else if (this.Item == CtrlItemType.Si.ToString())
				{
					if (this.Class == ParameterClass.Scalar)
					{
						this.CtrlItem = CtrlItemType.Si;
					}
				}
				else if (this.Item == CtrlItemType.Tr.ToString())
				{
					if (this.Class == ParameterClass.Scalar)
					{
						this.CtrlItem = CtrlItemType.Tr;
					}
				}
				else
				{
					// Item names none of the fixed fields, so it falls through to the bone or
					// morph handling below, just as for a model.
					ok = true;
				}
			}
			if (ok)
			{
				// An empty Item leaves CtrlItem at Other.
				if (!string.IsNullOrEmpty(this.Item))
				{
					// Any named scalar is taken as a morph, e.g. Item "smile" on a float gives
					// Morph.
					if (this.Class == ParameterClass.Scalar)
					{
						//モーフ
						this.CtrlItem = CtrlItemType.Morph;
					}
					else
					{
						if (
							this.Class == ParameterClass.Vector &&
							this.Desc.Columns == 3)
						{
							// The vector width picks the bone form: a float3 gives BonePos_V3 and
							// a float4 gives BonePos_V4; other widths stay Other.
							this.CtrlItem = CtrlItemType.BonePos_V3;
						}
						else if (
							this.Class == ParameterClass.Vector &&
							this.Desc.Columns == 4)
						{
							this.CtrlItem = CtrlItemType.BonePos_V4;
						}
						// Checked separately from the vector tests, so a matrix in either row or
						// column layout becomes BoneMatrix.
						if (
							this.Class == ParameterClass.MatrixRows ||
							this.Class == ParameterClass.MatrixColumns)
						{
							this.CtrlItem = CtrlItemType.BoneMatrix;
						}
					}
				}
			}
			Semantics stp;
			if (Enum.TryParse(Semantic.ToUpper(), out stp))
			{
				this.SemanticType = stp;
			}
			// Reaching here returns true even when CtrlItem stayed Other, so true alone does not
			// mean an item was recognised.
			return true;
		}

		/// <summary>
		/// Annotationsから独自項目を読み取る
		/// </summary>
		public override void LoadAnnotations()
		{
			base.LoadAnnotations();

			MMEAnnotationLoader.AnnotationInfo[] ans =
				MMEAnnotationLoader.LoadAnnotations(this.Effect, this.Handle, MMEAnnotationLoader.LoadObject.Para);
			// Reset so that a reload without these annotations gives empty strings rather than
			// earlier values.
			this.ObjectName = "";
			this.Item = "";

			System.Collections.Generic.Dictionary<string, int> tbl = new Dictionary<string, int>();

			tbl.Add("name".ToLower(), 0);
			tbl.Add("item".ToLower(), 1);

			foreach (MMEAnnotationLoader.AnnotationInfo anno in ans)
			{
				if (tbl.ContainsKey(anno.NameL))
				{
					EffectHandle h = anno.Handle;
					switch (tbl[anno.NameL])
					{
						case 0: //name
							// Trimmed, so " (self) " still matches the exact self check in
							// FromHandle.
							this.ObjectName = this.Effect.GetString(h).Trim();
							continue;
						case 1: //item
							this.Item = this.Effect.GetString(h).Trim();
							continue;
						default:
							continue;
					}
				}
			}
			MMEAnnotationLoader.ReleaseAnnotationHandles(ans);
		}
	}

	/// <summary>
	/// MMEのTexture系パラメータを格納するためのクラス
	/// 画像を生成する能力があるテクスチャ
	/// </summary>
	internal class MMEGenerateTexture : MMETexture
	{
		/// <summary>
		/// 画像のサイズのタイプ
		/// </summary>
		public enum TextureType
		{
			Tex2D, Tex3D, TexCube,
		}

		/// <summary>
		/// 画像のサイズのタイプ
		/// </summary>
		public TextureType ResourceType { get; set; }

		/// <summary>
		/// 使用する画像の名前
		/// </summary>
		public string ResourceName { get; set; }

		/// <summary>
		/// テクスチャの横幅
		/// </summary>
		public int Width { get; set; }

		/// <summary>
		/// テクスチャの縦幅
		/// </summary>
		public int Height { get; set; }

		/// <summary>
		/// 画像の深度
		/// </summary>
		public int Depth { get; set; }

		/// <summary>
		/// ビューポートのサイズに対する割合を適用するかどうか
		/// 画像指定があったらfalse
		/// </summary>
		public bool EnableViewportRatio { get; set; }

		/// <summary>
		/// ビューポートのサイズに対する割合
		/// （0.0f ~ 1.0f)
		/// </summary>
		public Vector2 ViewportRatio;

		/// <summary>
		/// テクスチャの作成形式
		/// </summary>
		public Format TextureFormat { get; set; }

		/// <summary>
		/// 画像のフォーマットの既定値
		/// </summary>
		protected Format DefaultTextureFormat;

		/// <summary>
		/// ミップマップレベル
		/// 省略された時は1が指定されたとみなす
		/// </summary>
		public int Miplevels { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="ef"></param>
		public MMEGenerateTexture(Effect ef)
			: base(ef)
		{
			// These defaults hold for an object never given annotations; LoadAnnotations replaces
			// most of them and sets Width and Height to 0.
			ResourceType = TextureType.Tex2D;
			ResourceName = "";
			Width = 64;
			Height = 64;
			Depth = 1;
			EnableViewportRatio = true;
			ViewportRatio = new Vector2(1.0f, 1.0f);
			TextureFormat = Format.A8R8G8B8;
			Miplevels = 1;
			// Textures this class creates are owned, so Dispose disposes them.
			ReleaseAtDispose = true;

			// Kept separately so LoadAnnotations can restore the format when no Format annotation
			// parses.
			DefaultTextureFormat = Format.A8R8G8B8;
		}

		/// <summary>
		/// コンストラクタ(リソースからも生成する)
		/// </summary>
		/// <param name="ef"></param>
		/// <param name="h"></param>
		public MMEGenerateTexture(Effect ef, EffectHandle h)
			: this(ef)
		{
			this.FromHandle(h);
		}

		/// <summary>
		/// 座標が入っているアノテーションの数値を読み取る
		/// </summary>
		public override void LoadAnnotations()
		{
			base.LoadAnnotations();

			MMEAnnotationLoader.AnnotationInfo[] ans = MMEAnnotationLoader.LoadAnnotations(this.Effect, this.Handle, MMEAnnotationLoader.LoadObject.Para);
			// Each field read from annotations is reset first, so values from an earlier load do
			// not carry over. EnableViewportRatio is not reset here and keeps its prior value
			// unless a size or ratio annotation sets it.
			this.ResourceType = TextureType.Tex2D;
			this.ResourceName = "";
			this.Width = 0;
			this.Height = 0;
			this.Depth = 1;
			this.ViewportRatio = new Vector2(1, 1);
			this.TextureFormat = DefaultTextureFormat;
			this.Miplevels = 1;

			Dictionary<string, int> tbl = new Dictionary<string, int>();
			// Keys are lower-case to match NameL. Miplevels and Levels both set Miplevels, and if
			// both appear, whichever comes later in the annotation list wins.
			tbl.Add("ResourceType".ToLower(), 0);
			tbl.Add("ResourceName".ToLower(), 1);
			tbl.Add("Width".ToLower(), 2);
			tbl.Add("Height".ToLower(), 3);
			tbl.Add("Depth".ToLower(), 4);
			tbl.Add("Dimensions".ToLower(), 5);
			tbl.Add("ViewportRatio".ToLower(), 6);
			tbl.Add("Format".ToLower(), 7);
			tbl.Add("Miplevels".ToLower(), 8);
			tbl.Add("Levels".ToLower(), 9);

			// Records whether a ResourceType annotation was handled, so the type inferred from the
			// declaration afterwards does not override it.
			bool hasTypeAnno = false;

			foreach (MMEAnnotationLoader.AnnotationInfo anno in ans)
			{
				if (tbl.ContainsKey(anno.NameL))
				{
					EffectHandle h = anno.Handle;
					switch (tbl[anno.NameL])
					{
						case 0://ResourceType
							// The ResourceType annotation is honoured only on an untyped texture
							// parameter; for texture2D, texture3D and the like it is skipped and
							// the declared type decides below.
							if (this.Desc.Type != ParameterType.Texture)
							{
								continue;
							}
							string t = this.Effect.GetString(h).Trim();
							if (t != null && t.Length > 0)
							{
								// The values are exact and case-sensitive; any other string such
								// as "2d" keeps Tex2D from the reset but still counts as a type
								// annotation.
								if (t == "2D")
								{
									this.ResourceType = TextureType.Tex2D;
								}
								else if (t == "3D")
								{
									this.ResourceType = TextureType.Tex3D;
								}
								else if (t == "CUBE")
								{
									this.ResourceType = TextureType.TexCube;
								}
							}
							hasTypeAnno = true;
							continue;
						case 1:
							this.ResourceName = this.Effect.GetString(h).Trim();
							continue;
						case 2:
							this.Width = this.Effect.GetValue<int>(h);
							// An explicit size turns off the viewport ratio and a later
							// ViewportRatio annotation turns it back on, so annotation order
							// decides which one wins.
							this.EnableViewportRatio = false;
							continue;
						case 3:
							this.Height = this.Effect.GetValue<int>(h);
							this.EnableViewportRatio = false;
							continue;
						case 4:
							this.Depth = this.Effect.GetValue<int>(h);
							this.EnableViewportRatio = false;
							continue;
						case 5:
							// A 3D texture reads three ints for width, height and depth, any other
							// kind reads two. For example, Dimensions {256, 128} gives Width 256
							// and Height 128 and keeps Depth at 1.
							if (this.Desc.Type == ParameterType.Texture3D)
							{
								int[] v = this.Effect.GetValue<int>(h, 3);
								// A null read leaves the size fields and the ratio flag as they
								// were.
								if (v == null)
								{
									continue;
								}
								this.Width = v[0];
								this.Height = v[1];
								this.Depth = v[2];

								this.EnableViewportRatio = false;
							}
							else
							{
								int[] v = this.Effect.GetValue<int>(h, 2);
								if (v == null)
								{
									continue;
								}
								this.Width = v[0];
								this.Height = v[1];

								this.EnableViewportRatio = false;
							}
							continue;
						case 6:
							// Stored as given; nothing here clamps it to the 0 to 1 range.
							this.ViewportRatio = this.Effect.GetValue<Vector2>(h);
							this.EnableViewportRatio = true;
							continue;
						case 7:
							string fmts = this.Effect.GetString(h).Trim();
							Format fmt;
							// An empty or unknown format name keeps the default format.
							if (fmts == null || fmts.Length == 0 || !this.StrToFormat(fmts, out fmt))
							{
								continue;
							}
							this.TextureFormat = fmt;
							continue;
						case 8:
							this.Miplevels = this.Effect.GetValue<int>(h);
							continue;
						case 9:
							this.Miplevels = this.Effect.GetValue<int>(h);
							continue;
					}
				}
			}

			MMEAnnotationLoader.ReleaseAnnotationHandles(ans);

			// Without a type annotation, the declared parameter type picks the resource type;
			// Texture1D matches no assignment and keeps Tex2D.
			if (!hasTypeAnno)
			{
				switch (this.Desc.Type)
				{
					case ParameterType.Texture1D:
						break;
					case ParameterType.Texture:
					case ParameterType.Texture2D:
						this.ResourceType = TextureType.Tex2D;
						break;
					case ParameterType.Texture3D:
						this.ResourceType = TextureType.Tex3D;
						break;
					case ParameterType.TextureCube:
						this.ResourceType = TextureType.TexCube;
						break;
				}
			}
		}

		/// <summary>
		/// 文字列をFormatに変換する
		/// </summary>
		/// <param name="str"></param>
		/// <param name="format"></param>
		/// <returns></returns>
		private bool StrToFormat(string str, out Format format)
		{
			str = str.ToUpper();

			// D3DFMT_ is tested first because it also contains FMT_; testing FMT_ first would turn
			// "D3DFMT_A8R8G8B8" into "D3DA8R8G8B8".
			if (str.Contains("D3DFMT_"))
			{
				str = str.Replace("D3DFMT_", "");
			}
			else if (str.Contains("FMT_"))
			{
				str = str.Replace("FMT_", "");
			}

			// Enum.TryParse is case-sensitive here, so the upper-cased name must match a Format
			// member spelled in capitals, e.g. "fmt_a8r8g8b8" becomes "A8R8G8B8".
			return Enum.TryParse(str, out format);
		}

		/// <summary>
		/// ResourceNameから画像を読み込んで、
		/// Textureプロパティに設定する
		/// </summary>
		/// <param name="root">ファイルをどこから探すか。ディレクトリ</param>
		/// <returns>作成に成功したかどうか</returns>
		public virtual bool CreateTexture(Device d, string root)
		{
			// With no name there is nothing to load, and the held texture is kept.
			if (string.IsNullOrEmpty(this.ResourceName))
			{
				return false;
			}
			// Joined with a backslash, so ResourceName is relative to root; for example, root "fx"
			// and "img\tone.png" give "fx\img\tone.png".
			string file = root + "\\" + this.ResourceName;
			if (!File.Exists(file))
			{
				return false;
			}
			// The previous texture is disposed whether or not it is owned, and before loading, so
			// if the load fails Texture is left null.
			this.ReleaseTexture();
			this.Texture = CreateTextureFromFile(d, file, this.ResourceType, this.Miplevels, Usage.None, this.TextureFormat);
			if (this.Texture == null)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 画像ファイルから指定した形式のBaseTextureを作成する
		/// </summary>
		/// <param name="d"></param>
		/// <param name="path">画像ファイルの完全パス</param>
		/// <param name="t">作成形式</param>
		/// <param name="mip"></param>
		/// <param name="use"></param>
		/// <param name="fmt"></param>
		/// <returns></returns>
		public static BaseTexture CreateTextureFromFile(Device d, string path, TextureType t, int mip, Usage use, Format fmt, int width = 0, int height = 0, int depth = 0)
		{
			BaseTexture tex = null;
			if (t == TextureType.Tex2D)
			{
				// Width and height default to 0 and are passed straight through; Pool.Managed lets
				// Direct3D keep the texture across device resets.
				tex = SlimDX.Direct3D9.Texture.FromFile(d, path, width, height, mip, use, fmt, Pool.Managed, Filter.Default, Filter.Default, 0);
			}
			// This chain is separate from the Tex2D test; a 2D request matches neither branch here
			// and keeps its texture.
			if (t == TextureType.Tex3D)
			{
				tex = VolumeTexture.FromFile(d, path, width, height, depth, mip, use, fmt, Pool.Managed, Filter.Default, Filter.Default, 0);
			}
			else if (t == TextureType.TexCube)
			{
				// A cube texture takes only width, as its edge length; height and depth go unused.
				tex = CubeTexture.FromFile(d, path, width, mip, use, fmt, Pool.Managed, Filter.Default, Filter.Default, 0);
			}
			return tex;
		}

		/// <summary>
		/// 指定した形式のBaseTextureを作成する
		/// </summary>
		/// <param name="d"></param>
		/// <param name="t"></param>
		/// <param name="mip"></param>
		/// <param name="use"></param>
		/// <param name="fmt"></param>
		/// <returns></returns>
		public static BaseTexture CreateTexture(Device d, TextureType t, int mip, Usage use, Format fmt, Pool pool = Pool.Managed, int width = 0, int height = 0, int depth = 0)
		{
			BaseTexture tex = null;
			if (t == TextureType.Tex2D)
			{
				// Unlike the file loader, this lets the caller choose the pool, with Managed as
				// the default.
				tex = new SlimDX.Direct3D9.Texture(d, width, height, mip, use, fmt, pool);
			}
			if (t == TextureType.Tex3D)
			{
				tex = new VolumeTexture(d, width, height, depth, mip, use, fmt, pool);
			}
			else if (t == TextureType.TexCube)
			{
				tex = new CubeTexture(d, width, mip, use, fmt, pool);
			}
			// null comes back only for a TextureType value outside the three members.
			return tex;
		}
	}
}
