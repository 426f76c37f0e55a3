/*
 * Holds a PMD model as editable lists and converts it to and from two byte layouts: the fixed PMD
 * binary layout (ToBytes/FromBytes, used by ToFile/FromFile) and a PmxLib stream layout whose
 * index widths come from a leading PmxHeader (ToStreamEx/FromStreamEx, used by
 * ToFileEx/FromFileEx). In memory, morphs are kept in an editor form where every skin entry points
 * straight at a model vertex. The PMD layout instead needs a leading "base" skin, with the other
 * skins indexing into it. ToSkinList builds that form on write, and ToVertexSkinList undoes it on
 * read. Clone and the copy constructor deep-copy every list through FromPmd.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace PmxEditor
{
	/// <summary>
	/// PMD
	/// </summary>
	class MMD_Pmd : PmxLib.IBytesConvert, PmxLib.IPmxStreamIO, ICloneable
	{
		public PMD_Header Header = new PMD_Header();
		public List<PMD_Vertex> VertexList = new List<PMD_Vertex>();
		/// <summary>
		/// Vertex indices of the faces. The PMD byte layout stores each as a 16-bit value, and the
		/// stream layout stores each at the width given by ElementFormat.VertexSize.
		/// </summary>
		public List<int> FaceList = new List<int>();
		public List<PMD_Material> MaterialList = new List<PMD_Material>();
		public List<PMD_Bone> BoneList = new List<PMD_Bone>();
		public List<PMD_IK> IKList = new List<PMD_IK>();
		/// <summary>
		/// Editor-form morphs with no base skin; each SkinVertex.Index is a model vertex index, not
		/// a position in a base skin.
		/// </summary>
		public List<PMD_Skin> SkinList = new List<PMD_Skin>();
		public PMD_FrameWindow FrameWindow = new PMD_FrameWindow();

		//以下省略か存在する
		public bool EnglishFlag;
		/// <summary>
		/// The PMD layout always stores exactly this many toon names, and ByteCount and FromBytes
		/// both rely on the array having this length.
		/// </summary>
		public const int ToonCount = 10;
		/// <summary>
		/// Each slot is filled in the constructor and kept in place by Clear and FromPmd.
		/// FromStreamEx is the only code here that replaces the whole array, and it sizes the new
		/// one from the stream's count.
		/// </summary>
		public PMD_ToonName[] ToonNames = new PMD_ToonName[ToonCount];
		public List<PMD_Body> BodyList = new List<PMD_Body>(); //剛体
		public List<PMD_Joint> JointList = new List<PMD_Joint>(); //ジョイント

		public bool IsToonRejection = false;

		/// <summary>
		/// Unless PmxEditorLibClass.IsLocked() returns true, fills every toon slot and then gives
		/// it the default name for its index; the other constructors chain here first.
		/// </summary>
		public MMD_Pmd()
		{
			if ( PmxEditorLibClass.IsLocked() ) return;
			for ( int i = 0, iEnd = ToonNames.Length; i < iEnd; ++i ) ToonNames[i] = new PMD_ToonName( "" );
			this.InitializeToon();
		}
		/// <summary>
		/// Deep copy; FromPmd clears this fresh instance and then copies each element of pmd.
		/// </summary>
		public MMD_Pmd( MMD_Pmd pmd )
			: this()
		{
			FromPmd( pmd );
		}
		public MMD_Pmd( string path )
			: this()
		{
			FromFile( path );
		}
		public MMD_Pmd( byte[] buf )
			: this()
		{
			FromBytes( buf, 0 );
		}

		/// <summary>
		/// Empties every list but keeps the ToonNames slots, clearing each one in place. Toon names
		/// are therefore left blank rather than reset to their defaults; Initialize calls
		/// InitializeToon for that.
		/// </summary>
		public void Clear()
		{
			Header.Clear();
			VertexList.Clear();
			FaceList.Clear();
			MaterialList.Clear();
			BoneList.Clear();
			IKList.Clear();
			SkinList.Clear();
			FrameWindow.Clear();

			EnglishFlag = false;
			for ( int i = 0, iEnd = ToonNames.Length; i < iEnd; ++i ) ToonNames[i].Clear();
			BodyList.Clear();
			JointList.Clear();
		}
		/// <summary>
		/// クリアして新規に用意
		/// </summary>
		public void Initialize()
		{
			// Order matters: Clear first, then a one-bone skeleton, empty frame nodes and default
			// toon names.
			Clear();
			InitializeBone();
			InitializeFrameNode();
			InitializeToon();
		}
		/// <summary>
		/// ボーンリストを初期化する
		/// </summary>
		public void InitializeBone()
		{
			// The new model gets a single root bone (Parent -1) that can rotate and move.
			BoneList.Clear();
			PMD_Bone b1 = new PMD_Bone();
			b1.Name = "センター";
			b1.NameE = "center";
			b1.Parent = -1;
			b1.Kind = PMD_Bone.KindType.RotateMove;
			BoneList.Add( b1 );
		}
		/// <summary>
		/// フレームリストの初期化
		/// </summary>
		public void InitializeFrameNode()
		{
			// Only the frame nodes are emptied; expression entries of FrameWindow are kept, unlike
			// in InitializeSkin.
			FrameWindow.NodeList.Clear();
		}
		/// <summary>
		/// スキンを初期化する
		/// </summary>
		public void InitializeSkin()
		{
			// Morphs and the frame-window expression list are emptied together, so no expression
			// entry is left behind for a skin that is gone.
			SkinList.Clear();
			FrameWindow.ExpressionList.Clear();
		}

		/// <summary>
		/// Reads the whole file and parses it as PMD bytes. On any failure the user is asked
		/// whether to go on. Answering Yes swallows the exception and keeps whatever FromBytes had
		/// filled in before it failed; any other answer rethrows it.
		/// </summary>
		public void FromFile( string path )
		{
			try
			{
				byte[] bytes = System.IO.File.ReadAllBytes( path );
				FromBytes( bytes, 0 );
			}
			catch
			{
				if ( MessageBox.Show( "読み込み中にエラーが発生しました.無視して継続しますか？", "確認",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != System.Windows.Forms.DialogResult.Yes )
				{
					throw;
				}
			}
		}
		/// <summary>
		/// Writes the PMD byte layout; ToBytes builds the whole image in memory first.
		/// </summary>
		public void ToFile( string path )
		{
			System.IO.File.WriteAllBytes( path, ToBytes() );
		}
		/// <summary>
		/// Reads the PmxLib stream layout, not the PMD byte layout; it pairs with ToFileEx.
		/// </summary>
		public void FromFileEx( string path )
		{
			using ( FileStream s = new FileStream( path, FileMode.Open ) )
			{
				FromStreamEx( s );
			}
		}
		/// <summary>
		/// FileMode.Create truncates an existing file before ToStreamEx writes to it.
		/// </summary>
		public void ToFileEx( string path )
		{
			using ( FileStream s = new FileStream( path, FileMode.Create ) )
			{
				ToStreamEx( s );
			}
		}
		/// <summary>
		/// 要素数から確保する容量を求める(各要素は最低1バイト)
		/// </summary>
		private static int GetReadCapacity( Stream s, int count )
		{
			// For a seekable stream, caps a pre-allocation at the bytes still unread, since each
			// element takes at least one byte; for example, a count of 1,000,000 with 300 bytes
			// left gives 300, so a bad count cannot reserve a huge list. For a non-seekable stream
			// and a non-negative count, the result is 0 and the lists grow as elements are added.
			if ( !s.CanSeek ) return Math.Min( count, 0 );
			long remain = Math.Max( 0L, s.Length - s.Position );
			return ( int )Math.Min( ( long )count, remain );
		}

		/// <summary>
		/// Clear runs first, so the lists are refilled rather than appended to. Every element is
		/// built through its own copy constructor, so no element object is shared with pmd.
		/// </summary>
		public void FromPmd( MMD_Pmd pmd )
		{
			Clear();

			Header = new PMD_Header( pmd.Header );

			int iEnd = 0;
			iEnd = pmd.VertexList.Count;
			VertexList.Capacity = iEnd;
			for ( int i = 0; i < iEnd; ++i ) VertexList.Add( new PMD_Vertex( pmd.VertexList[i] ) );

			iEnd = pmd.FaceList.Count;
			FaceList.Capacity = iEnd;
			for ( int i = 0; i < iEnd; ++i ) FaceList.Add( pmd.FaceList[i] );

			iEnd = pmd.MaterialList.Count;
			MaterialList.Capacity = iEnd;
			for ( int i = 0; i < iEnd; ++i ) MaterialList.Add( new PMD_Material( pmd.MaterialList[i] ) );

			iEnd = pmd.BoneList.Count;
			BoneList.Capacity = iEnd;
			for ( int i = 0; i < iEnd; ++i ) BoneList.Add( new PMD_Bone( pmd.BoneList[i] ) );

			iEnd = pmd.IKList.Count;
			IKList.Capacity = iEnd;
			for ( int i = 0; i < iEnd; ++i ) IKList.Add( new PMD_IK( pmd.IKList[i] ) );

			iEnd = pmd.SkinList.Count;
			SkinList.Capacity = iEnd;
			for ( int i = 0; i < iEnd; ++i ) SkinList.Add( new PMD_Skin( pmd.SkinList[i] ) );

			FrameWindow = new PMD_FrameWindow( pmd.FrameWindow );

			EnglishFlag = pmd.EnglishFlag;
			iEnd = pmd.ToonNames.Length;
			// Copies names into the existing slots by pmd's array length; this instance needs at
			// least as many slots as pmd.
			for ( int i = 0; i < iEnd; ++i ) ToonNames[i].Name = pmd.ToonNames[i].Name;

			iEnd = pmd.BodyList.Count;
			BodyList.Capacity = iEnd;
			for ( int i = 0; i < iEnd; ++i ) BodyList.Add( new PMD_Body( pmd.BodyList[i] ) );
			iEnd = pmd.JointList.Count;
			JointList.Capacity = iEnd;
			for ( int i = 0; i < iEnd; ++i ) JointList.Add( new PMD_Joint( pmd.JointList[i] ) );
		}

		/// <summary>
		/// トゥーンのデフォルト名を格納する
		/// </summary>
		public void InitializeToon()
		{
			// GetDefaultToonName(i) supplies the name for slot i.
			for ( int i = 0; i < ToonNames.Length; ++i )
				ToonNames[i].Name = PMD_ToonName.GetDefaultToonName( i );
		}

		/// <summary>
		/// Maps a position in the base skin to the model vertex index stored at that position; for
		/// example, base entries [10, 25, 40] give {0→10, 1→25, 2→40}.
		/// </summary>
		private Dictionary<int, int> GetBaseSkinIndexTable( PMD_Skin baseSkin )
		{
			int nBaseSize = baseSkin.VertexList.Count;
			Dictionary<int, int> iTable = new Dictionary<int, int>( nBaseSize );
			for ( int i = 0; i < nBaseSize; ++i ) iTable.Add( i, baseSkin.VertexList[i].Index );
			return iTable;
		}
		/// <summary>
		/// Builds the PMD base skin from the editor morphs: each vertex index used by any morph is
		/// added once (the dictionary catches repeats), and each entry takes that vertex's current
		/// position. Every index must be valid in VertexList.
		/// </summary>
		private PMD_Skin CreateBaseSkin( List<PMD_Skin> skinList )
		{
			Dictionary<int, int> authorisedVert = new Dictionary<int, int>();
			List<int> baseIndexList = new List<int>();
			int maxSkinIndex = skinList.Count;
			for ( int i = 0; i < maxSkinIndex; ++i )
			{
				PMD_Skin skin = skinList[i];
				for ( int j = 0, jEnd = skin.VertexList.Count; j < jEnd; ++j )
				{
					int index = skin.VertexList[j].Index;
					if ( !authorisedVert.ContainsKey( index ) )
					{
						authorisedVert.Add( index, 0 );
						baseIndexList.Add( index );
					}
				}
			}
			// Sorting makes the base skin list vertices in ascending order, whatever order the
			// morphs name them in.
			baseIndexList.Sort();
			PMD_Skin baseSkin = new PMD_Skin();
			baseSkin.Category = 0;
			baseSkin.Name = "base";
			maxSkinIndex = baseIndexList.Count;
			baseSkin.VertexList.Capacity = maxSkinIndex;
			for ( int i = 0; i < maxSkinIndex; ++i )
			{
				int index = baseIndexList[i];
				// The base skin stores absolute positions taken from the current vertices, not
				// offsets.
				PMD_Skin.SkinVertex item = new PMD_Skin.SkinVertex( index, VertexList[index].Position );
				baseSkin.VertexList.Add( item );
			}

			return baseSkin;
		}
		/// <summary>
		/// Turns PMD skins read from bytes into editor form, treating skinList[0] as the base skin
		/// and dropping it from the result.
		/// </summary>
		private List<PMD_Skin> ToVertexSkinList( List<PMD_Skin> skinList )
		{
			List<PMD_Skin> exSkinList = new List<PMD_Skin>();
			int maxSkinIndex = skinList.Count;
			// With no skins, or only the base skin, there are no morphs to keep, so the result is
			// empty.
			if ( maxSkinIndex <= 1 ) return exSkinList;

			Dictionary<int, int> iTable = GetBaseSkinIndexTable( skinList[0] );
			exSkinList.Capacity = maxSkinIndex - 1;
			for ( int i = 1; i < maxSkinIndex; ++i )
			{
				PMD_Skin skin = new PMD_Skin( skinList[i] );
				int maxVertexIndex = skin.VertexList.Count;
				skin.VertexList.Capacity = maxVertexIndex;
				for ( int j = 0; j < maxVertexIndex; ++j )
				{
					int index = skin.VertexList[j].Index;
					// An entry pointing past the end of the base skin is set to vertex 0.
					// Otherwise, using the base [10, 25, 40], an entry with index 1 becomes vertex
					// 25.
					if ( iTable.ContainsKey( index ) )
					{
						skin.VertexList[j].Index = iTable[index];
					}
					else
					{
						skin.VertexList[j].Index = 0;
					}
				}
				exSkinList.Add( skin );
			}
			return exSkinList;
		}
		/// <summary>
		/// PMDEditor 用拡張スキンリストから PMD 規格スキンに変換
		/// </summary>
		/// <param name="exList">PMDEditor 用スキンリスト, スキン0がベースであるか意識しなくて良い</param>
		/// <returns></returns>
		private List<PMD_Skin> ToSkinList( List<PMD_Skin> exList )
		{
			// Builds the PMD form: the base skin first, then a copy of each morph whose indices
			// are rewritten as positions in the base skin. The editor list itself is not changed.
			List<PMD_Skin> skinList = new List<PMD_Skin>( SkinList.Count + 1 );
			if ( exList.Count <= 0 ) return skinList;

			PMD_Skin baseSkin = CreateBaseSkin( exList );
			skinList.Add( baseSkin );
			int baseVertexCount = baseSkin.VertexList.Count;
			Dictionary<int, int> iTable = new Dictionary<int, int>( baseVertexCount );
			for ( int i = 0; i < baseVertexCount; ++i ) iTable.Add( baseSkin.VertexList[i].Index, i );

			// The loop count is taken from this.SkinList rather than from exList. In this file,
			// every call passes this.SkinList, so the two are the same.
			int maxSkinIndex = SkinList.Count;
			skinList.Capacity = maxSkinIndex;
			for ( int i = 0; i < maxSkinIndex; ++i )
			{
				PMD_Skin skin = new PMD_Skin( exList[i] );
				int maxVertexIndex = skin.VertexList.Count;
				skin.VertexList.Capacity = maxVertexIndex;
				for ( int j = 0; j < maxVertexIndex; ++j )
				{
					int index = skin.VertexList[j].Index;
					if ( iTable.ContainsKey( index ) )
					{
						// For example, if the morphs use vertices 40 and 10, the base skin is [10,
						// 40], and an entry for vertex 40 becomes 1.
						skin.VertexList[j].Index = iTable[index];
					}
					else
					{
						skin.VertexList[j].Index = 0;
					}
				}
				skinList.Add( skin );
			}

			return skinList;
		}

		/// <summary>
		/// 全 英名フィールドをクリア
		/// </summary>
		private void Clear_NameE()
		{
			// Called whenever the input has no English block, so English names from an earlier
			// load do not remain.
			Header.ModelNameE = "";
			Header.CommentE = "";
			int max = BoneList.Count;
			for ( int i = 0; i < max; ++i ) BoneList[i].NameE = "";
			max = SkinList.Count;
			for ( int i = 0; i < max; ++i ) SkinList[i].NameE = "";
			max = FrameWindow.NodeList.Count;
			for ( int i = 0; i < max; ++i ) FrameWindow.NodeList[i].NameE = "";
		}
		/// <summary>
		/// 全 英名フィールドのバイト数, EnglishFlag == false の場合事実と異なる値を返す
		/// </summary>
		/// <returns></returns>
		private int ByteCount_NameE { get { return 276 + ( 20 * BoneList.Count ) + ( 20 * Math.Max( 0, SkinList.Count ) ) + ( 50 * Math.Max( 0, FrameWindow.NodeList.Count ) ); } }
		/// <summary>
		/// 全 英名フィールドの出力
		/// </summary>
		private byte[] ToBytes_NameE()
		{
			// Widths per name: 20 bytes for the model, bone and skin names, 256 for the comment,
			// and 50 per frame node. This gives ByteCount_NameE's fixed 276 (20 + 256) plus its
			// per-item terms; for example, 2 bones, 3 skins and 1 node give 276 + 40 + 60 + 50 =
			// 426.
			const int bufSizeChar = 20;
			const int bufSizeComment = 256;
			const int bufSizeFrameName = 50;
			int length = 0;
			List<byte> output = new List<byte>();
			byte[] writeCharBuf = new byte[bufSizeChar];

			//モデル名
			PmxLib.BytesStringProc.SetString( writeCharBuf, Header.ModelNameE, 0, 253 );
			// SetString writes into the buffer and then the whole fixed-width buffer is appended,
			// so each name takes its full slot whatever its length.
			output.AddRange( writeCharBuf );
			//コメント
			byte[] writeCommentBuf = new byte[bufSizeComment];
			PmxLib.BytesStringProc.SetString( writeCommentBuf, Header.CommentE, 0, 253 );
			output.AddRange( writeCommentBuf );
			//ボーン名
			writeCharBuf = new byte[bufSizeChar];
			length = BoneList.Count;
			for ( int i = 0; i < length; ++i )
			{
				// The buffer is reused across bones; each name is written into it before the
				// buffer is appended.
				PmxLib.BytesStringProc.SetString( writeCharBuf, BoneList[i].NameE, 0, 253 );
				output.AddRange( writeCharBuf );
			}
			//スキン名
			writeCharBuf = new byte[bufSizeChar];
			length = SkinList.Count;
			for ( int i = 0; i < length; ++i )
			{
				// One name per editor morph; the base skin added by ToSkinList gets no English
				// name, which keeps this in step with FromBytes_NameE.
				PmxLib.BytesStringProc.SetString( writeCharBuf, SkinList[i].NameE, 0, 253 );
				output.AddRange( writeCharBuf );
			}
			//フレーム枠名
			byte[] writeFrameBuf = new byte[bufSizeFrameName];
			length = FrameWindow.NodeList.Count;
			for ( int i = 0; i < length; ++i )
			{
				PmxLib.BytesStringProc.SetString( writeFrameBuf, FrameWindow.NodeList[i].NameE, 0, 253 );
				output.AddRange( writeFrameBuf );
			}

			return output.ToArray();
		}
		/// <summary>
		/// 全 英名フィールドの入力
		/// </summary>
		public void FromBytes_NameE( byte[] bytes, int startIndex )
		{
			// Reads the block ToBytes_NameE writes, in the same order and widths. It uses the
			// current bone, skin and frame-node counts, so those lists must already be loaded.
			int iReadPos = startIndex;
			const int charSize = 20;
			int length = 0;

			//モデル名
			byte[] writeCharBuf = new byte[charSize];
			Array.Copy( bytes, iReadPos, writeCharBuf, 0, writeCharBuf.Length );
			Header.ModelNameE = PmxLib.BytesStringProc.GetString( writeCharBuf, 0 );
			iReadPos += writeCharBuf.Length;
			//コメント
			const int commentSize = 256;
			byte[] readCommentBuf = new byte[commentSize];
			Array.Copy( bytes, iReadPos, readCommentBuf, 0, readCommentBuf.Length );
			Header.CommentE = PmxLib.BytesStringProc.GetString( readCommentBuf, 0 );
			iReadPos += readCommentBuf.Length;
			//ボーン名
			writeCharBuf = new byte[charSize];
			// FromBytes calls this after SkinList has been turned into editor form, so the skin
			// count here excludes the base skin.
			length = BoneList.Count;
			for ( int i = 0; i < length; ++i )
			{
				Array.Copy( bytes, iReadPos, writeCharBuf, 0, writeCharBuf.Length );
				BoneList[i].NameE = PmxLib.BytesStringProc.GetString( writeCharBuf, 0 );
				iReadPos += writeCharBuf.Length;
			}
			//スキン名
			writeCharBuf = new byte[charSize];
			length = SkinList.Count;
			for ( int i = 0; i < length; ++i )
			{
				Array.Copy( bytes, iReadPos, writeCharBuf, 0, writeCharBuf.Length );
				SkinList[i].NameE = PmxLib.BytesStringProc.GetString( writeCharBuf, 0 );
				iReadPos += writeCharBuf.Length;
			}
			//枠名
			byte[] writeFrameBuf = new byte[50];
			length = FrameWindow.NodeList.Count;
			for ( int i = 0; i < length; ++i )
			{
				Array.Copy( bytes, iReadPos, writeFrameBuf, 0, writeFrameBuf.Length );
				FrameWindow.NodeList[i].NameE = PmxLib.BytesStringProc.GetString( writeFrameBuf, 0 );
				iReadPos += writeFrameBuf.Length;
			}
		}
		/// <summary>
		/// バイト列に変換したときの予想バイト数を返す
		/// </summary>
		public int ByteCount
		{
			// Adds up the same sections ToBytes writes, including the base skin that ToSkinList
			// creates, so the result should match ToBytes().Length.
			get
			{
				int buf;
				int BytesSize = 0;

				BytesSize += PMD_Header.UnitBytes;			//ヘッダ

				BytesSize += 4;								//頂点データ数バイト数
				buf = VertexList.Count;
				BytesSize += PMD_Vertex.UnitBytes * buf;	    //頂点数

				BytesSize += 4;									//面構成情報のバイト数
				buf = FaceList.Count;
				BytesSize += 2 * buf;							//面数

				BytesSize += 4;									//材質データ数バイト数
				buf = MaterialList.Count;
				BytesSize += PMD_Material.UnitBytes * buf;	    //材質データ

				BytesSize += 2;									//ボーンデータ数バイト数
				buf = BoneList.Count;
				BytesSize += PMD_Bone.UnitBytes * buf;		    //ボーンデータ

				BytesSize += 2;								//IKデータ数バイト数
				buf = IKList.Count;
				for ( int i = 0; i < buf; ++i )
				{
					// IK and skin entries vary in size, so their counts are summed entry by entry
					// instead of using a unit size.
					BytesSize += IKList[i].ByteCount;			//IKデータ
				}

				// This builds the full PMD skin list, base skin included, just to measure it.
				List<PMD_Skin> pmdSkinList = ToSkinList( this.SkinList );
				BytesSize += 2;								//表情データ数バイト数
				buf = pmdSkinList.Count;
				for ( int i = 0; i < buf; ++i )
				{
					BytesSize += pmdSkinList[i].ByteCount;		//表情データ
				}

				BytesSize += FrameWindow.ByteCount;			//表情枠初期化データ

				// One byte for the English-name flag, followed by the English block only when the
				// flag is set.
				BytesSize += 1;                    //以下省略か存在するか
				if ( EnglishFlag ) BytesSize += ByteCount_NameE;    //英名対応詰め合わせバイト数

				//トゥーン名
				buf = ToonNames.Length;
				BytesSize += PMD_ToonName.UnitBytes * buf;		        //トゥーン数

				BytesSize += 4; //剛体数のバイト数
				buf = BodyList.Count;
				BytesSize += PMD_Body.UnitBytes * buf; //剛体データ

				BytesSize += 4; //ジョイント数のバイト数
				buf = JointList.Count;
				BytesSize += PMD_Joint.UnitBytes * buf;//ジョイントデータ

				return BytesSize;
			}
		}
		/// <summary>
		/// PMD形式のバイト列に変換
		/// </summary>
		/// <returns></returns>
		public byte[] ToBytes()
		{
			// Writes the PMD sections in a fixed order. Counts are 32-bit for vertices, faces,
			// materials, bodies and joints, and 16-bit for bones, IK and skins. FromBytes reads
			// them back in the same order.
			int vLength = 0;

			List<byte> bufBytes = new List<byte>( PMD_Vertex.UnitBytes * VertexList.Count + sizeof( UInt32 ) * FaceList.Count );

			bufBytes.AddRange( Header.ToBytes() );        //ヘッダ

			vLength = VertexList.Count;
			bufBytes.AddRange( BitConverter.GetBytes( ( UInt32 )vLength ) );    //頂点数が入る場所
			for ( int i = 0; i < vLength; ++i )
				bufBytes.AddRange( VertexList[i].ToBytes() ); //頂点

			vLength = FaceList.Count;
			bufBytes.AddRange( BitConverter.GetBytes( ( UInt32 )vLength ) );    //面構成情報数
			for ( int i = 0; i < vLength; ++i )
				bufBytes.AddRange( BitConverter.GetBytes( ( UInt16 )FaceList[i] ) );  //面構成情報

			vLength = MaterialList.Count;
			bufBytes.AddRange( BitConverter.GetBytes( ( UInt32 )vLength ) );    //材質数
			for ( int i = 0; i < vLength; ++i )
				bufBytes.AddRange( MaterialList[i].ToBytes() );    //材質データ

			vLength = BoneList.Count;
			bufBytes.AddRange( BitConverter.GetBytes( ( UInt16 )vLength ) );    //ボーン数
			for ( int i = 0; i < vLength; ++i )
				bufBytes.AddRange( BoneList[i].ToBytes() );            //ボーンデータ

			vLength = IKList.Count;
			bufBytes.AddRange( BitConverter.GetBytes( ( UInt16 )vLength ) );    //IK数
			for ( int i = 0; i < vLength; ++i )
				bufBytes.AddRange( IKList[i].ToBytes() );              //IKデータ

			// The skins are written in PMD form: the generated base skin, then each morph remapped
			// to base-skin positions.
			List<PMD_Skin> pmdSkinList = ToSkinList( this.SkinList );
			vLength = pmdSkinList.Count;
			bufBytes.AddRange( BitConverter.GetBytes( ( UInt16 )vLength ) );    //表情数
			for ( int i = 0; i < vLength; ++i )
				bufBytes.AddRange( pmdSkinList[i].ToBytes() );                    //表情詰め合わせ

			bufBytes.AddRange( FrameWindow.ToBytes() );

			// The flag byte is always written; the English block follows it only when the flag is
			// 1.
			if ( EnglishFlag )
			{
				bufBytes.Add( 1 );
				bufBytes.AddRange( ToBytes_NameE() ); //英名対応詰め合わせ
			}
			else
			{
				bufBytes.Add( 0 );
			}

			// All toon slots are written, so the file holds ToonNames.Length entries (ToonCount
			// unless FromStreamEx replaced the array).
			vLength = ToonNames.Length;
			for ( int i = 0; i < vLength; ++i )
				bufBytes.AddRange( ToonNames[i].ToBytes() );            //トゥーン名

			vLength = BodyList.Count;
			bufBytes.AddRange( BitConverter.GetBytes( ( UInt32 )vLength ) ); //剛体数
			for ( int i = 0; i < vLength; ++i )
			{ //ボーン名でのボーン指定をサポートするため保存時はボーン名のみ正規化しておく
				// This changes the BodyList entries themselves, not just the bytes written.
				BodyList[i].NormalizePositionFromBone( BoneList );
				bufBytes.AddRange( BodyList[i].ToBytes() ); //剛体データ
			}

			vLength = JointList.Count;
			bufBytes.AddRange( BitConverter.GetBytes( ( UInt32 )vLength ) ); //ジョイント数
			for ( int i = 0; i < vLength; ++i )
				bufBytes.AddRange( JointList[i].ToBytes() ); //ジョイントデータ

			return bufBytes.ToArray();
		}
		public void FromBytes( byte[] bytes, int startIndex )
		{
			// Parses PMD bytes from startIndex, moving iReadPos forward by each element's
			// ByteCount. Later sections are optional: the data may end after the frame window or
			// after the toon names, and the missing parts are reset.
			int iReadPos = startIndex;

			int vLength = 0;

			Header.FromBytes( bytes, iReadPos );
			iReadPos += Header.ByteCount;
			// The header is checked before anything else is read, so bytes that are not PMD leave
			// the other lists as they were.
			if ( !Header.IsEnableHeader() )
			{
				throw new Exception( "PMDファイルではありません" );
			}

			vLength = ( int )BitConverter.ToUInt32( bytes, iReadPos );
			iReadPos += sizeof( UInt32 );
			VertexList.Clear();
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Vertex v = new PMD_Vertex();
				v.FromBytes( bytes, iReadPos );
				iReadPos += v.ByteCount; VertexList.Add( v );
			}

			vLength = ( int )BitConverter.ToUInt32( bytes, iReadPos );
			iReadPos += sizeof( UInt32 );
			FaceList.Clear();
			for ( int i = 0; i < vLength; ++i )
			{
				UInt16 buf = BitConverter.ToUInt16( bytes, iReadPos );
				iReadPos += sizeof( UInt16 );
				FaceList.Add( buf );
			}

			vLength = ( int )BitConverter.ToUInt32( bytes, iReadPos );
			iReadPos += sizeof( UInt32 );
			MaterialList.Clear();
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Material m = new PMD_Material();
				m.FromBytes( bytes, iReadPos );
				iReadPos += m.ByteCount;
				MaterialList.Add( m );
			}

			vLength = BitConverter.ToUInt16( bytes, iReadPos );
			iReadPos += sizeof( UInt16 );
			BoneList.Clear();
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Bone bone = new PMD_Bone();
				bone.FromBytes( bytes, iReadPos );
				iReadPos += bone.ByteCount;
				BoneList.Add( bone );
			}

			vLength = BitConverter.ToUInt16( bytes, iReadPos );
			iReadPos += sizeof( UInt16 );
			IKList.Clear();
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_IK ik = new PMD_IK();
				ik.FromBytes( bytes, iReadPos );
				iReadPos += ik.ByteCount;
				IKList.Add( ik );
			}

			// Skins are read into a temporary list in PMD form; the first one is the base skin.
			vLength = BitConverter.ToUInt16( bytes, iReadPos );
			iReadPos += sizeof( UInt16 );
			List<PMD_Skin> skinList = new List<PMD_Skin>();
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Skin pmdSkin = new PMD_Skin();
				pmdSkin.FromBytes( bytes, iReadPos );
				iReadPos += pmdSkin.ByteCount;
				skinList.Add( pmdSkin );
			}
			// SkinList must be in editor form before FromBytes_NameE runs, because that read
			// depends on the number of editor morphs.
			this.SkinList = ToVertexSkinList( skinList ); //PMD標準スキンを PMDEditor拡張スキンに変換

			FrameWindow.FromBytes( bytes, iReadPos );
			iReadPos += FrameWindow.ByteCount;

			//以下省略存在確認
			if ( bytes.Length <= iReadPos ) { Clear_NameE(); EnglishFlag = false; InitializeToon(); BodyList.Clear(); JointList.Clear(); return; } //（互換性のためファイル終端まで読み込まずにもすむ）
			// If the data ends right after the frame window, the line above resets English names,
			// toon names and physics and returns. Otherwise this byte is the English flag: 0 means
			// no English block.
			if ( bytes[iReadPos] == 0 )
			{
				Clear_NameE();
				EnglishFlag = false;
				iReadPos++;

			}
			else
			{
				// 英名あり
				EnglishFlag = true;
				iReadPos++;

				// The block length depends on the bone, skin and node counts just loaded, so
				// ByteCount_NameE gives the right amount to skip.
				FromBytes_NameE( bytes, iReadPos );
				iReadPos += ByteCount_NameE;
			}

			// The toon block is assumed to be present whenever the data goes past the English
			// section.
			vLength = ToonNames.Length;
			for ( int i = 0; i < vLength; ++i )
			{
				ToonNames[i].FromBytes( bytes, iReadPos );
				iReadPos += ToonNames[i].ByteCount;
			}

			BodyList.Clear();
			JointList.Clear();

			// Data ending after the toon names is accepted; the model is then left with no bodies
			// and no joints.
			if ( bytes.Length <= iReadPos ) { return; } //（互換性のためファイル終端まで読み込まずにもすむ）

			vLength = ( int )BitConverter.ToUInt32( bytes, iReadPos ); //剛体数
			iReadPos += sizeof( UInt32 );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Body body = new PMD_Body();
				body.FromBytes( bytes, iReadPos );
				iReadPos += body.ByteCount;
				// Each body is adjusted against the loaded bones, so BoneList must be read before
				// the bodies.
				body.NormalizePosition( BoneList );
				BodyList.Add( body );
			}
			vLength = ( int )BitConverter.ToUInt32( bytes, iReadPos ); //ジョイント数
			iReadPos += sizeof( UInt32 );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Joint joint = new PMD_Joint();
				joint.FromBytes( bytes, iReadPos );
				iReadPos += joint.ByteCount;
				JointList.Add( joint );
			}
		}

		/// <summary>
		/// PmxLibからのストリーム読み込み
		/// </summary>
		public void FromStreamEx( Stream s, PmxLib.PmxElementFormat f = null )
		{
			// Reads what ToStreamEx writes. A version-1 PmxHeader comes first, and its
			// ElementFormat sets the index widths for every element that follows. The parameter f
			// is not used.
			PmxLib.PmxHeader header0 = new PmxLib.PmxHeader( 1 );
			header0.FromStreamEx( s, null );

			Header.FromStreamEx( s, header0.ElementFormat );
			// English flag: any byte above 0 counts as true. A byte of -1, meaning the stream has
			// ended, gives false.
			EnglishFlag = s.ReadByte() > 0;

			int vLength = 0;
			vLength = PmxLib.PmxStreamHelper.ReadElement_Int32( s, 4, true );
			VertexList.Clear();
			VertexList.Capacity = GetReadCapacity( s, vLength );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Vertex v = new PMD_Vertex();
				v.FromStreamEx( s, header0.ElementFormat );
				VertexList.Add( v );
			}

			vLength = PmxLib.PmxStreamHelper.ReadElement_Int32( s, 4, true );
			FaceList.Clear();
			FaceList.Capacity = GetReadCapacity( s, vLength );
			for ( int i = 0; i < vLength; ++i )
			{
				// Face indices are read unsigned at the vertex index width written in the header.
				int buf = PmxLib.PmxStreamHelper.ReadElement_Int32( s, header0.ElementFormat.VertexSize, false );
				FaceList.Add( buf );
			}

			vLength = PmxLib.PmxStreamHelper.ReadElement_Int32( s, 4, true );
			MaterialList.Clear();
			MaterialList.Capacity = GetReadCapacity( s, vLength );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Material m = new PMD_Material();
				m.FromStreamEx( s, header0.ElementFormat );
				MaterialList.Add( m );
			}

			vLength = PmxLib.PmxStreamHelper.ReadElement_Int32( s, 4, true );
			BoneList.Clear();
			BoneList.Capacity = GetReadCapacity( s, vLength );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Bone bone = new PMD_Bone();
				bone.FromStreamEx( s, header0.ElementFormat );
				BoneList.Add( bone );
			}

			vLength = PmxLib.PmxStreamHelper.ReadElement_Int32( s, 4, true );
			IKList.Clear();
			IKList.Capacity = GetReadCapacity( s, vLength );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_IK ik = new PMD_IK();
				ik.FromStreamEx( s, header0.ElementFormat );
				IKList.Add( ik );
			}

			vLength = PmxLib.PmxStreamHelper.ReadElement_Int32( s, 4, true );
			SkinList.Clear();
			SkinList.Capacity = GetReadCapacity( s, vLength );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Skin pmdSkin = new PMD_Skin();
				pmdSkin.FromStreamEx( s, header0.ElementFormat );
				SkinList.Add( pmdSkin );
			}
			FrameWindow.FromStreamEx( s, header0.ElementFormat );

			vLength = PmxLib.PmxStreamHelper.ReadElement_Int32( s, 4, true );
			// Toon names are stored with a presence byte each: 0 means the slot uses its default
			// name, so only changed names are in the stream.
			List<PMD_ToonName> toonList = new List<PMD_ToonName>( GetReadCapacity( s, vLength ) );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_ToonName toon = new PMD_ToonName();
				if ( s.ReadByte() > 0 )
				{
					toon.FromStreamEx( s, header0.ElementFormat );
				}
				else
				{
					toon.Name = PMD_ToonName.GetDefaultToonName( i );
				}
				toonList.Add( toon );
			}
			// The array is replaced, so its length follows the stream count rather than ToonCount.
			ToonNames = toonList.ToArray();

			vLength = PmxLib.PmxStreamHelper.ReadElement_Int32( s, 4, true );
			BodyList.Clear();
			BodyList.Capacity = GetReadCapacity( s, vLength );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Body b = new PMD_Body();
				b.FromStreamEx( s, header0.ElementFormat );
				BodyList.Add( b );
			}

			vLength = PmxLib.PmxStreamHelper.ReadElement_Int32( s, 4, true );
			JointList.Clear();
			JointList.Capacity = GetReadCapacity( s, vLength );
			for ( int i = 0; i < vLength; ++i )
			{
				PMD_Joint j = new PMD_Joint();
				j.FromStreamEx( s, header0.ElementFormat );
				JointList.Add( j );
			}
		}
		public PmxLib.PmxHeader CreatePmxHeader()
		{
			// 必要なIndexのバイト数
			PmxLib.PmxElementFormat format0 = new PmxLib.PmxElementFormat( 1 );
			// Chooses the smallest index widths that fit the current counts. Vertex, morph and
			// body widths are unsigned and depend on the list sizes.
			format0.VertexSize = PmxLib.PmxElementFormat.GetUnsignedBufSize( VertexList.Count );
			int maxVal = int.MinValue;
			// The bone width must fit both the bone count and the largest IKNum magnitude, and is
			// stored signed. It starts from int.MinValue so that an empty bone list still leaves a
			// value for the Max with the count.
			for ( int i = 0; i < BoneList.Count; ++i ) maxVal = Math.Max( maxVal, Math.Abs( BoneList[i].IKNum ) );
			maxVal = Math.Max( maxVal, BoneList.Count );
			format0.BoneSize = PmxLib.PmxElementFormat.GetSignedBufSize( maxVal );
			// The bone index width is never less than 2 bytes.
			if ( format0.BoneSize < 2 ) format0.BoneSize = 2;
			format0.MorphSize = PmxLib.PmxElementFormat.GetUnsignedBufSize( SkinList.Count );
			format0.MaterialSize = PmxLib.PmxElementFormat.GetUnsignedBufSize( FrameWindow.NodeList.Count );
			format0.BodySize = PmxLib.PmxElementFormat.GetUnsignedBufSize( BodyList.Count );

			PmxLib.PmxHeader header = new PmxLib.PmxHeader();
			header.FromElementFormat( format0 );
			return header;
		}
		/// <summary>
		/// PmxLibへのストリーム書き込み
		/// </summary>
		public void ToStreamEx( Stream s, PmxLib.PmxElementFormat f = null )
		{
			// 書き込み
			PmxLib.PmxHeader h = CreatePmxHeader();
			// The header built from the current counts is written first, and its ElementFormat is
			// used for every later element, matching FromStreamEx. The parameter f is not used.
			h.ToStreamEx( s, null );

			Header.ToStreamEx( s, h.ElementFormat );
			s.WriteByte( EnglishFlag ? ( byte )1 : ( byte )0 );

			PmxLib.PmxStreamHelper.WriteElement_Int32( s, VertexList.Count, 4, true );
			for ( int i = 0; i < VertexList.Count; ++i ) VertexList[i].ToStreamEx( s, h.ElementFormat );
			PmxLib.PmxStreamHelper.WriteElement_Int32( s, FaceList.Count, 4, true );
			for ( int i = 0; i < FaceList.Count; ++i ) PmxLib.PmxStreamHelper.WriteElement_Int32( s, FaceList[i], h.ElementFormat.VertexSize, false );
			PmxLib.PmxStreamHelper.WriteElement_Int32( s, MaterialList.Count, 4, true );
			for ( int i = 0; i < MaterialList.Count; ++i ) MaterialList[i].ToStreamEx( s, h.ElementFormat );
			PmxLib.PmxStreamHelper.WriteElement_Int32( s, BoneList.Count, 4, true );
			for ( int i = 0; i < BoneList.Count; ++i ) BoneList[i].ToStreamEx( s, h.ElementFormat );
			PmxLib.PmxStreamHelper.WriteElement_Int32( s, IKList.Count, 4, true );
			for ( int i = 0; i < IKList.Count; ++i ) IKList[i].ToStreamEx( s, h.ElementFormat );
			PmxLib.PmxStreamHelper.WriteElement_Int32( s, SkinList.Count, 4, true );
			for ( int i = 0; i < SkinList.Count; ++i ) SkinList[i].ToStreamEx( s, h.ElementFormat );
			FrameWindow.ToStreamEx( s, h.ElementFormat );
			PmxLib.PmxStreamHelper.WriteElement_Int32( s, ToonNames.Length, 4, true );
			for ( int i = 0; i < ToonNames.Length; ++i )
			{
				// Writes 1 and the name only when the name differs from the default for its slot.
				// Equals is case-sensitive, so a name that differs only by letter case is still
				// written.
				bool b = !ToonNames[i].Name.Equals( PMD_ToonName.GetDefaultToonName( i ) );
				s.WriteByte( b ? ( byte )1 : ( byte )0 );
				if ( b ) ToonNames[i].ToStreamEx( s, h.ElementFormat );
			}
			PmxLib.PmxStreamHelper.WriteElement_Int32( s, BodyList.Count, 4, true );
			for ( int i = 0; i < BodyList.Count; ++i ) BodyList[i].ToStreamEx( s, h.ElementFormat );
			PmxLib.PmxStreamHelper.WriteElement_Int32( s, JointList.Count, 4, true );
			for ( int i = 0; i < JointList.Count; ++i ) JointList[i].ToStreamEx( s, h.ElementFormat );
		}

		object ICloneable.Clone()
		{
			// Both Clone forms return a deep copy through the copy constructor and FromPmd.
			return new MMD_Pmd( this );
		}
		public MMD_Pmd Clone()
		{
			return new MMD_Pmd( this );
		}
	}
}
