namespace PmxEditor {
	/// <summary>
	/// データフォルダなどのパスを定義する
	/// </summary>
	internal static class CommonPath {
		/// <summary>
		/// データフォルダのパスを固定する
		/// </summary>
		public static bool EnableFixDataFolder = false;
		
		/// <summary>exeの置いてあるフォルダを返す。</summary>
		public static string RootFolder { get; set; }
		/// <summary>固定データフォルダ</summary>
		public static string FixDataFolder { get; set; }

		/// <summary>データフォルダのパス設定ファイルへのパス</summary>
		public static string DataFolderSetting { get { return RootFolder + @"\_data.path"; } }

		/// <summary>データフォルダのパス。</summary>
		public static string DataFolder {
			// When EnableFixDataFolder is set, every data path below is built from FixDataFolder,
			// so it must be assigned before any of them is read.
			get {
				if (EnableFixDataFolder) {
					return FixDataFolder;
				} else {
					// RootFolder is concatenated with a backslash, so it is expected without a
					// trailing separator; a null RootFolder yields just the suffix.
					return RootFolder + @"\_data";
				}
			}
		}

		/// <summary>プラグインフォルダのパスを返す</summary>
		public static string PluginFolder { get { return RootFolder + @"\_plugin"; } }

		/// <summary>
		/// アプリケーション設定ファイル上書き設定ファイルへのパス
		/// </summary>
		public static string ExtPluginFolderSetting { get { return PluginFolder + @"\user.path"; } }

		/// <summary>ライブラリフォルダ</summary>
		public static string LibFolder { get { return RootFolder + @"\Lib"; } }

		/// <summary>
		/// Toon設定ファイルへのパスを返す。
		/// </summary>
		public static string ToonPath { get { return DataFolder + @"\_toon.txt"; } }
		
		/// <summary>
		/// テクスチャ編集設定ファイルのパスを返す。
		/// </summary>
		public static string TexEditPath { get { return DataFolder + @"\TexEdit.txt"; } }

		//----------
		/// <summary>
		/// SlimDXが置かれているフォルダのパス
		/// </summary>
		public static string SlimDXAssemblyFolder { get; set; }
		/// <summary>
		/// SlimDXのパス
		/// </summary>
		public static string SlimDXAssemblyPath { get { return SlimDXAssemblyFolder + @"\SlimDX.dll"; } }

		//---------- pmx editor用

		/// <summary>
		/// GUIで見つけやすい表情ファイルを置くフォルダのパス
		/// </summary>
		public static string ViewSettingFolder { get { return DataFolder + @"\表示設定"; } }
		
		/// <summary>
		/// 作品名を英語に変換するテーブル
		/// </summary>
		public static string EnTableFilePath { get { return DataFolder + @"\和英変換.txt"; } }
		
		/// <summary>
		/// Jointの説明ファイルへのパス
		/// </summary>
		public static string JointExplainPath { get { return DataFolder + @"\Joint説明.txt"; } }

		/// <summary>
		/// IK制限値ファイルへのパス
		/// </summary>
		public static string IKLimitPath { get { return DataFolder + @"\IK制限角.txt"; } }

		/// <summary>
		/// VMDリストパス
		/// </summary>
		public static string VmdListPath { get { return DataFolder + @"\VMDリスト.txt"; } }
		
		/// <summary>
		/// スライダ変形設定格納フォルダ
		/// </summary>
		public static string PoseSliderFolder { get { return DataFolder + @"\スライダ変形"; } }

		/// <summary>
		/// リスト項目に色を設定するファイルを格納するフォルダ
		/// </summary>
		public static string ListItemColorRoot { get { return DataFolder + @"\リスト表示用"; } }
		/// <summary>
		/// 描画順リストのためのファイル
		/// </summary>
		public static string ListItemColorPath_Bone { get { return ListItemColorRoot + @"\ボーン種類.txt"; } }
		/// <summary>
		/// モーフパネル用ファイル
		/// </summary>
		public static string ListItemColorPath_MorphPanel { get { return ListItemColorRoot + @"\モーフパネル.txt"; } }
		/// <summary>
		/// モーフ用ファイル
		/// </summary>
		public static string ListItemColorPath_MorphKind { get { return ListItemColorRoot + @"\モーフ種類.txt"; } }
		/// <summary>
		/// 剛体タイプの色設定ファイル
		/// </summary>
		public static string ListItemColorPath_BodyMode { get { return ListItemColorRoot + @"\剛体タイプ.txt"; } }
		/// <summary>
		/// ジョイント種類の色設定ファイル
		/// </summary>
		public static string ListItemColorPath_JointKind { get { return ListItemColorRoot + @"\Joint種類.txt"; } }
		/// <summary>
		/// 剛体グループの色設定ファイル
		/// </summary>
		public static string ListItemColorPath_BodyGroup { get { return ListItemColorRoot + @"\剛体グループ.txt"; } }

		/// <summary>
		/// アンカー（3D)の色設定ファイル
		/// </summary>
		public static string ItemColorPath_Anchor { get { return ListItemColorRoot + @"\アンカー.txt"; } }

		/// <summary>
		/// 剛体・ジョイントのデフォルト模様ファイルの格納フォルダ
		/// </summary>
		public static string TemplateFolder { get { return DataFolder + @"\テンプレート"; } }

		/// <summary>
		/// SoftBodyのデフォルト模様を記憶したファイル
		/// </summary>
		public static string TemplatePath_SoftBody { get { return TemplateFolder + @"\SoftBody.txt"; } }


		/// <summary>
		/// MeshMacro のプリセット設定ファイルへのパス
		/// </summary>
		public static string GuidePresetPath { get { return DataFolder + @"\ガイドプリセット.xml"; } }

		//---------- 画像

		/// <summary>
		/// 画像類の格納フォルダ
		/// </summary>
		public static string ImageFolder { get { return DataFolder + @"\img"; } }

		/// <summary>
		/// UVへの投影画像番号テーブル
		/// </summary>
		public static string UVTexTextPath { get { return DataFolder + @"\uvTex.txt"; } }

		/// <summary>
		/// ライトを視覚化するパスを返す
		/// </summary>
		public static string LightImagePath { get { return ImageFolder + @"\light.png"; } }
		/// <summary>
		/// ライトに関する情報テキストファイルへのパス
		/// </summary>
		public static string LightTextPath { get { return ImageFolder + @"\light.txt"; } }

		/// <summary>
		/// カメラの原点の画像
		/// </summary>
		public static string CameraOriginImagePath { get { return ImageFolder + @"\cc.png"; } }

		/// <summary>
		/// カメラの原点画像に関する情報
		/// </summary>
		public static string CameraOriginTextPath { get { return ImageFolder + @"\cc.txt"; } }

		/// <summary>
		/// 視覚シフトフレームの表示用pmxデータ。
		/// </summary>
		public static string VFrameAxisPmxPath { get { return ImageFolder + @"\vax.pmx"; } }

		//----------

		/// <summary>ボーンの色のデフォルト。</summary>
		public static string BoneColorDefaultPath { get { return TemplateFolder + @"\BoneColor.txt"; } }

		//----------

		/// <summary>
		/// ショートカットキー設定用ファイル
		/// </summary>
		public static string ShortcutKeyTextPath { get { return DataFolder + @"\scKey.txt"; } }


	}
}
