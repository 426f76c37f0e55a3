/*
 * Reads the model open in the editor host and writes its settings as a text file of named blocks
 * (Global, Material, SkinType, BoneType, IKList, SkinDisp, BoneDisp, ToonTexList) next to the
 * model file. Run resets a set of nested holder classes, fills each one from the PMX accessor or
 * the extended PMD accessor, asks each to render its block as text, and writes the joined result
 * once under a fixed header. Most holder setters filter incoming values through checker
 * extensions, so a rejected value leaves the field as it was (toonidx instead falls back to -1).
 * Optional dictionary.txt and boneattr.txt from the model folder are spliced in as they are, and
 * an existing output file stops the run with a message instead of being overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;

using SDX = PEPlugin.SDX;

namespace ExportPMXChunk
{
    /// <summary>
    /// Plugin entry class. The accessor fields below are filled at the start of every Run, and the
    /// section holders after them are recreated by Initialize, so one instance can be run
    /// repeatedly without data from an earlier run piling up in the lists.
    /// </summary>
    public class CSScriptClass : PEPluginClass
    {
        // カレントのホスト情報
        public IPEPluginHost host;
        // スクリプトクラスビルダー
        public IPEBuilder builder;
        // ショートビルダー（コマンド名によるプラグイン他SCの呼び出し）
        public IPEShortBuilder bd;
        // スクリプトクラスコネクタ（本体版で作った独自共通クラス）
        public IPEConnector connect;
        // PMD,PMX拡張構造体クラスアクセサ（本体版で作った独自PMD,PMX構造体のブリッジみたいなもの。全部というわけではない）
        public IPEXPmd pex;
        // PMXアクセサ
        public IPXPmx PMX;
        // PMDアクセサ
        public IPEPmd PMD;
        // フォームクラスアクセサ
        public IPEFormConnector Form;
        // PMXビュークラスアクセサ
        public IPXPmxViewConnector PMXView;
        // PMDビュークラスアクセサ
        public IPEPMDViewConnector PMDView;

        /// <summary>
        /// Section holders. Each is null until Initialize runs, so calling Import first would throw
        /// on the first Import or Add call against a null field.
        /// </summary>
        public Global GlobalInfo;
        /// <summary>
        /// One MaterialChunk per PMX material, added in the model's material order; that order is
        /// also the order of the Material blocks in the output.
        /// </summary>
        public List<MaterialChunk> MaterialInfoList;
        public SkinType SkinTypeInfo;
        public SkinDisp SkinDispInfo;
        public IKList IKListInfo;
        public BoneType BoneTypeInfo;
        /// <summary>
        /// One BoneDisp per PMX display frame node, in node order; each renders as its own BoneDisp
        /// block named after the frame.
        /// </summary>
        public List<BoneDisp> BoneDispInfoList;
        public ToonTexList ToonTexInfoList;

        public CSScriptClass()
        {
            // プラグインオプションの初期値
            // 1:float(プラグイン実行時に数値要求が入る場合は真にする)
            // 2:PMX対応か
            // 3:プラグイン説明文
            m_option = new PEPluginOption(false,true,"[PMX] ExportPMX用Chunk文字列ファイルの出力");
        }

        /// <summary>
        /// The steps run in a fixed order: accessors first, then Initialize, Import, CreateChunk,
        /// and last ExportFile. Import needs PMX and pex to be set, and ExportFile needs the full
        /// chunk text, so that order matters.
        /// </summary>
        public override void Run(IPERunArgs args)
        {
            // Any exception from the steps ends up here, including the FormatExceptions thrown by
            // the section Import methods and the "file already exists" exception from ExportFile.
            // Only its message is shown, in a warning box.
            try
            {
                //****** プラグイン実装ここから ******
                // ツール→PMDエディタ スクリプトプラグインの実装場所  

                //----------------------------------------
                // ショートカットの設定
                //----------------------------------------
                // ホスト取得
                host = args.Host;
                // スクリプトクラスビルダーをホストから取得しアクセサに入れる
                builder = host.Builder;
                // ショートビルダーをホストから取得しアクセサに入れる
                bd = host.Builder.SC;
                // スクリプトクラスコネクタをホストから取得しアクセサに入れる
                connect = host.Connector;

                // PMD,PMX拡張構造体クラスアクセサを取得しアクセサに入れる。この中にPMD,PMXア構造体も入っている。
                pex = connect.Pmd.GetCurrentStateEx();
                // PMDはUnDo実装のためこういう持ち方になった。「GetCurrentState」でPMDアクセサが取得できる。
                PMD = connect.Pmd.GetCurrentState();

                // PMXは「GetCurrentState」でPMXアクセサが取得できる。
                PMX = connect.Pmx.GetCurrentState();

                // フォーム用
                Form = connect.Form;
                // PMD用ビュー
                PMDView = connect.View.PMDView;

                ///----------------------------------------
                /// 実装
                ///----------------------------------------
                Initialize();

                // Fills every holder. Global, SkinType, SkinDisp, ToonTex, material and
                // display-frame data come from the PMX accessor, while IK and bone type data come
                // from the extended PMD accessor pex.
                Import();

                // CreateChunk builds the whole text in memory before ExportFile opens anything. So
                // a failure while building leaves no output file behind, and ExportFile writes
                // everything in one pass.
                string str1 = ExportFile(CreateChunk());

                // The success message joins the written path, a fixed notice and the help text
                // describing the optional include files.
                MessageBox.Show(str1 + Environment.NewLine + "としてExportPMX用設定ファイルを出力しました。" +
                    Environment.NewLine + help());

                //****** プラグイン実装ここまで ******
            }
            catch (Exception ex)
            {
                // エラーメッセージ吐いて終了
                MessageBox.Show(
                    ex.Message,
                    "エラー",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            };
        }

        /// <summary>
        /// Returns a fixed multi-line notice, framed by dashed lines. It tells the user that
        /// dictionary.txt and boneattr.txt placed in the model's folder are copied into the output.
        /// It reads no state and can be called at any time.
        /// </summary>
        public string help()
        {
            string str = "";

            str += "---------------------------------------------------------" + Environment.NewLine;             
            str += "モデルと同じフォルダに"+ Environment.NewLine;
            str += "Dictionaryチャンクの内容：dictionary.txt" + Environment.NewLine;
            str += "BoneAttrチャンクの内容：boneattr.txt" + Environment.NewLine;
            str += "を入れていると出力ファイルにIncludeします。"+ Environment.NewLine;
            str += "---------------------------------------------------------" + Environment.NewLine;             
            return str;
        }

        /// <summary>
        /// Replaces every holder with a fresh empty instance. It is called at the start of each Run
        /// so that the lists filled by Import start empty; without it, a second run on the same
        /// instance would find them null or would add to old entries.
        /// </summary>
        public void Initialize()
        {
            GlobalInfo = new Global();
            SkinTypeInfo = new SkinType();
            SkinDispInfo = new SkinDisp();
            MaterialInfoList = new List<MaterialChunk>();
            IKListInfo = new IKList();
            BoneTypeInfo = new BoneType();
            BoneDispInfoList = new List<BoneDisp>();
            ToonTexInfoList = new ToonTexList();
        }

        //---------------------------
        // Import
        //---------------------------
        public string ImportDictionaryFile()
        {
            // Looks for dictionary.txt in the folder of the model's file path and returns its
            // whole text. CreateChunk uses the length of the result to decide whether the Global
            // block reports a dictionary.
            string modelpath = PMX.FilePath;
            string folder = Path.GetDirectoryName(modelpath);
            // The path is joined by hand with a backslash, so the file must sit directly in the
            // model's folder under exactly this name.
            string filename = folder + @"\" + @"dictionary.txt";
            if (File.Exists(filename))
            {
                // The file is read as Shift_JIS, the same encoding ExportFile writes with, so the
                // text is copied into the output unchanged in encoding.
                System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");

                StreamReader sr = new StreamReader(filename, enc);

                // The whole file is read as one string; its content is not parsed or checked here.
                string dfile = sr.ReadToEnd();
                sr.Close();

                return dfile;
            }
            // A missing file gives an empty string. CreateChunk treats that the same as an empty
            // file: the dictionary flag stays 0 and nothing is inserted.
            return "";
        }
        /// <summary>
        /// Same lookup as ImportDictionaryFile but for boneattr.txt. CreateChunk appends its text
        /// unchanged as the very last part of the output, after the ToonTexList block.
        /// </summary>
        public string ImportBoneAttrFile()
        {
            string modelpath = PMX.FilePath;
            string folder = Path.GetDirectoryName(modelpath);
            string filename = folder + @"\" + @"boneattr.txt";
            if (File.Exists(filename))
            {
                System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");

                StreamReader sr = new StreamReader(filename, enc);

                string dfile = sr.ReadToEnd();
                sr.Close();

                return dfile;
            }
            return "";
        }

        //---------------------------
        // Export
        //---------------------------
        public string ExportFile(string Chunk)
        {
            // モデル PathInfo
            string modelpath = PMX.FilePath;

            // Path
            string exfile = Path.GetFileName(modelpath) + ".default.txt";
            // The output name is the model's full file name plus ".default.txt", in the model's
            // own folder. For example, model.pmx gives model.pmx.default.txt beside it.
            string folder = Path.GetDirectoryName(modelpath);
            string fullpath = folder + "\\" + exfile;

            // header
            string header = "ExportPMD format 1.0" + Environment.NewLine;

            // check if this file exist
            if (!File.Exists(fullpath))
            {
                // Shift_JIS keeps Japanese bone, morph and material names readable, and it matches
                // the encoding used to read the two include files.
                System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");

                // The append flag is true, but this branch runs only when the file does not exist,
                // so the writer always starts a new file here.
                StreamWriter sw = new StreamWriter(fullpath, true, enc);

                // The header string already ends with a newline and WriteLine adds another, so the
                // format line is followed by one empty line before the chunk text.
                sw.WriteLine(header);
                // Write, not WriteLine, is used: the chunk text ends with whatever boneattr.txt
                // ends with, which may have no final newline.
                sw.Write(Chunk);

                sw.Close();

                return fullpath;
            }
            else
            { 
                // An existing output file is never overwritten or appended to. The exception
                // reaches Run's catch, which shows this message with the full path, and the user
                // must move or delete the file before running again.
                throw new Exception("既に出力用ファイル（"+fullpath+"）が存在しています。");
            }
        }

        //---------------------------
        // Import
        //---------------------------

        public void Import()
        {
            // Global Info
            GlobalInfo.Import(PMX);

            // Skin Type Info
            SkinTypeInfo.Import(PMX);

            // Skin Disp Info
            SkinDispInfo.Import(PMX);

            // Toon Tex Info
            ToonTexInfoList.Import(PMX);

            // Material Info
            for (int i = 0; i < PMX.Material.Count; i++ )
            {
                // A new MaterialChunk per material. Its Import wraps any failure in a
                // FormatException, which stops the whole Import and so the whole run.
                MaterialChunk Info = new MaterialChunk();
                Info.Import(PMX.Material[i]);

                MaterialInfoList.Add(Info);
            }

            // IK
            IKListInfo.Import(pex);

            // Bone Type
            BoneTypeInfo.Import(pex);

            // Bone Disp Info
            for (int i = 0; i < PMX.Node.Count; i++ )
            {
                // A new BoneDisp per display frame node. Nodes with no bone items still produce a
                // block with only the enable line.
                BoneDisp Info = new BoneDisp();
                Info.Import(PMX.Node[i]);

                BoneDispInfoList.Add(Info);
            }
        }

        //-----------------------
        // Create
        //-----------------------
        public string CreateChunk()
        {
            string str = "";

            // 外部辞書の有無チェック
            string dicChunk = ImportDictionaryFile();
            // dicInt is a 0/1 flag. It becomes 1 only when dictionary.txt exists and is not empty,
            // and CreateGlobalChunk copies it into the Global block.
            int dicInt = 0;
            if (dicChunk.Length > 0)
            {
                dicInt = 1;
            }

            // GlobalInfo
            str += CreateGlobalChunk(dicInt);

            // Blank-line separators go between blocks. The Material blocks each carry their own
            // trailing newline from CreateMaterialChunk, so no separator is added between them and
            // SkinType.
            str += Environment.NewLine;

            // The dictionary text is inserted right after Global, before any Material block. When
            // the file is absent this adds nothing, leaving two blank lines in a row.
            str += dicChunk;
            
            str += Environment.NewLine;

            // Block order in the output: Global, dictionary text, Materials, SkinType, BoneType,
            // IKList, SkinDisp, BoneDisps, ToonTexList, then the boneattr.txt text.
            str += CreateMaterialChunk();

            str += CreateSkinTypeChunk();

            str += Environment.NewLine;

            str += CreateBoneTypeChunk();

            str += Environment.NewLine;

            str += CreateIKLinkChunk();

            str += Environment.NewLine;

            str += CreateSkinDispChunk();

            str += Environment.NewLine;

            str += CreateBoneDispChunk();

            str += Environment.NewLine;

            str += CreateToonTexChunk();

            str += Environment.NewLine;

            // Appended last and with no trailing separator, so the output ends exactly where
            // boneattr.txt ends, or right after the ToonTexList block's newline when that file is
            // absent.
            str += ImportBoneAttrFile();

            return str;
        }

        /// <summary>
        /// A nonzero argument raises GlobalInfo.dictionary to 1 before rendering. A zero argument
        /// leaves the stored value unchanged rather than forcing it to 0.
        /// </summary>
        public string CreateGlobalChunk(int dictionary=0)
        {
            if (dictionary != 0)
            {
                GlobalInfo.dictionary = 1;
            }
            return GlobalInfo.CreateChunk();
        }

        /// <summary>
        /// Concatenates every material's block in list order and adds one extra newline after each.
        /// For two materials this gives block, blank line, block, blank line.
        /// </summary>
        public string CreateMaterialChunk()
        {
            string str = "";
            for (int i = 0; i < MaterialInfoList.Count; i++)
            {
                str += MaterialInfoList[i].CreateChunk();
                str += Environment.NewLine;
            }
            return str;
        }

        /// <summary>
        /// Thin pass-through; the SkinType holder must already have been filled by Import, or an
        /// empty SkinType block is produced.
        /// </summary>
        public string CreateSkinTypeChunk()
        {
            return SkinTypeInfo.CreateChunk();
        }

        public string CreateSkinDispChunk()
        {
            return SkinDispInfo.CreateChunk();
        }

        /// <summary>
        /// Uses the default type 0, so the model's own toon names appear only as '#'-prefixed
        /// lines, followed by the ten fixed toon entries.
        /// </summary>
        public string CreateToonTexChunk()
        {
            return ToonTexInfoList.CreateChunk();
        }

        public string CreateIKLinkChunk()
        {
            return IKListInfo.CreateChunk();
        }

        public string CreateBoneTypeChunk()
        {
            return BoneTypeInfo.CreateChunk();
        }

        /// <summary>
        /// Same pattern as CreateMaterialChunk: one BoneDisp block per display frame, each followed
        /// by an extra newline. An empty list gives an empty string.
        /// </summary>
        public string CreateBoneDispChunk()
        {
            string str = "";

            for (int i = 0; i < BoneDispInfoList.Count; i++)
            {
                str += BoneDispInfoList[i].CreateChunk();
                str += Environment.NewLine;
            }

            return str;
        }

        
        //------------------------
        // Standard Info Class
        //------------------------
        // Global
        public class Global
        {
            /// <summary>
            /// Comment banner placed before the Global block. It stays empty unless Import succeeds
            /// far enough to reach CreateHeader.
            /// </summary>
            private string header = "";

            private string _name = "";
            private string _name_en = "";
            private string _comment = "";
            private string _comment_en = "";
            /// <summary>
            /// Default scale written as "mul". Import never sets it, so the output always carries
            /// this initial 0.1 unless other code assigns the property.
            /// </summary>
            private float _mul = 0.1F;
            private int _addbone = 0;
            /// <summary>
            /// lr and objmerge default to 1 while the other flags default to 0; Import sets none of
            /// them.
            /// </summary>
            private int _lr = 1;
            private int _dictionary = 0;
            private int _vcolor = 0;
            private int _shell = 0;
            private string _app = "";
            private int _objmerge = 1;

            /// <summary>
            /// Copies names and comments from the model info and then builds the header banner. Any
            /// exception, including a null name or comment, is rethrown as a FormatException
            /// carrying the original message plus a Japanese note.
            /// </summary>
            public void Import(IPXPmx PMX)
            {
                try
                {
                    name = PMX.ModelInfo.ModelName;
                    
                    name_en = PMX.ModelInfo.ModelNameE;

                    // Left(127) is applied before the comment setter. The setter's
                    // CheckString(128) test then decides whether the value is kept, and it also
                    // flattens line breaks to '|'.
                    comment = PMX.ModelInfo.Comment.Left(127);
                    
                    comment_en = PMX.ModelInfo.CommentE.Left(127);

                    // The banner is built last, so a failure in the name or comment steps leaves
                    // header empty as well.
                    CreateHeader(PMX);
                }
                catch (Exception e)
                {
                    throw new FormatException(e.Message + " モデル情報をインポートできません。");
                }

            }

            /// <summary>
            /// The banner uses the raw model comment rather than the flattened one. Multi-line
            /// comments therefore keep their line structure, each line prefixed with '#'.
            /// </summary>
            private void CreateHeader(IPXPmx PMX)
            {
                header = Environment.NewLine;
                header += @"#-----------------------------------------------------------------------------------" + Environment.NewLine;
                header += @"# MODEL NAME : " + PMX.ModelInfo.ModelName + Environment.NewLine;
                string str = PMX.ModelInfo.Comment;
                // StringReader.ReadLine splits on CR, LF or CRLF. A comment "a\r\nb" becomes the
                // lines "#a" and "#b" here, while the Global comment field holds "a|b".
                System.IO.StringReader reader = new System.IO.StringReader(str);
                header += @"#-----------------------------------------------------------------------------------" + Environment.NewLine;
                header += @"# COMMENT : " + Environment.NewLine;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    header += @"#" + line + Environment.NewLine;
                }
                header += @"#-----------------------------------------------------------------------------------" + Environment.NewLine;
                // The count lines take their values straight from the PMX collections at import
                // time; later edits to the model are not reflected until the next run.
                header += "# Vertex Count   	: " + PMX.Vertex.Count.ToString() + Environment.NewLine;
                header += "# Material Count 	: " + PMX.Material.Count.ToString() + Environment.NewLine;
                header += "# Bone Count     	: " + PMX.Bone.Count.ToString() + Environment.NewLine;
                header += "# Morph Count    	: " + PMX.Morph.Count.ToString() + Environment.NewLine;
                header += "# Body Count     	: " + PMX.Body.Count.ToString() + Environment.NewLine;
                header += "# Joint Count    	: " + PMX.Joint.Count.ToString() + Environment.NewLine;
                header += @"#-----------------------------------------------------------------------------------" + Environment.NewLine;

                header += Environment.NewLine;
            }

            /// <summary>
            /// Emits the banner, then a "Global {" block with one tab-indented key and value per
            /// line, and a closing brace. String values go through EscapeString; numbers and flags
            /// are written through string concatenation.
            /// </summary>
            public string CreateChunk()
            {
                string str = header;
                str += "Global {" + Environment.NewLine;
                str += "\t" + "name " + name.EscapeString() + Environment.NewLine;
                str += "\t" + "name_en " + name_en.EscapeString() + Environment.NewLine;
                str += "\t" + "comment " + comment.EscapeString() + Environment.NewLine;
                str += "\t" + "comment_en " + comment_en.EscapeString() + Environment.NewLine;
                // Concatenating a float formats it with the current culture, so the default 0.1
                // prints as 0.1 where the decimal separator is a period.
                str += "\t" + "mul " + mul + Environment.NewLine;
                str += "\t" + "addbone " + addbone + Environment.NewLine;
                str += "\t" + "lr " + lr + Environment.NewLine;
                // Reflects CreateGlobalChunk's flag: 1 only when a non-empty dictionary.txt was
                // found in the model folder.
                str += "\t" + "dictionary " + dictionary + Environment.NewLine;
                str += "\t" + "vcolor " + vcolor + Environment.NewLine;
                str += "\t" + "shell " + shell + Environment.NewLine;
                str += "\t" + "app " + app.EscapeString() + Environment.NewLine;
                str += "\t" + "objmerge " + objmerge + Environment.NewLine;
                str += "}" + Environment.NewLine;

                return str;
            }

            /// <summary>
            /// The setter stores the value only when CheckString(64) accepts it. Otherwise the
            /// previous value, initially an empty string, is kept silently and no error is raised.
            /// </summary>
            public string name
            {
                get { return _name; }
                set
                {
                    if (value.CheckString(64))
                    {
                        _name = value;
                    }
                }
            }

            public string name_en
            {
                get { return _name_en; }
                set
                {
                    if (value.CheckString(64))
                    {
                        _name_en = value;
                    }
                }
            }

            public string comment
            {
                get { return _comment; }
                set
                {
                    if (value.CheckString(128))
                    {
                        // Only Environment.NewLine sequences are replaced. A lone LF or CR inside
                        // the comment passes through unchanged.
                        _comment = value.Replace(Environment.NewLine, "|");
                    }
                }
            }

            public string comment_en
            {
                get { return _comment_en; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _comment_en = value.Replace(Environment.NewLine, "|");
                    }
                }
            }

            /// <summary>
            /// No check is applied, so any float, including negative or zero, is stored and
            /// written.
            /// </summary>
            public float mul
            {
                get { return _mul; }
                set
                {
                    _mul = value;
                }
            }

            /// <summary>
            /// The int flag setters all share one rule: the value is stored only when CheckBool
            /// accepts it, and otherwise the old flag stays.
            /// </summary>
            public int addbone
            {
                get { return _addbone; }
                set
                {
                    if (value.CheckBool())
                    {
                        _addbone = value;
                    }
                }
            }

            public int lr
            {
                get { return _lr; }
                set
                {
                    if (value.CheckBool())
                    {
                        _lr = value;
                    }
                }
            }

            /// <summary>
            /// Set only by CreateGlobalChunk in the shown flow, and only ever to 1.
            /// </summary>
            public int dictionary
            {
                get { return _dictionary; }
                set
                {
                    if (value.CheckBool())
                    {
                        _dictionary = value;
                    }
                }
            }

            public int shell
            {
                get { return _shell; }
                set
                {
                    if (value.CheckBool())
                    {
                        _shell = value;
                    }
                }
            }

            /// <summary>
            /// Import never fills app, so it is written as the escaped form of its empty default.
            /// </summary>
            public string app
            {
                get { return _app; }
                set
                {
                    if (value.CheckString(255))
                    {
                        _app = value;
                    }
                }
            }

            public int vcolor
            {
                get { return _vcolor; }
                set
                {
                    if (value.CheckBool())
                    {
                        _vcolor = value;
                    }
                }
            }

            public int objmerge
            {
                get { return _objmerge; }
                set
                {
                    if (value.CheckBool())
                    {
                        _objmerge = value;
                    }
                }
            }
        }

        // Material
        public class MaterialChunk
        {
            /// <summary>
            /// Material defaults. enable starts at 1 and shadow at 1; the rest start at 0 or empty
            /// and are overwritten by Import, except enable, thickness and normalize.
            /// </summary>
            private string _name = "";
            private int _enable = 1;
            private int _toonidx = 0;
            private int _edge = 0;
            private string _tex = "";
            private SDX.V3 _col = new V3(0.0F, 0.0F, 0.0F) ;
            private float _alpha = 0.0F;
            private float _shin = 0.0F;
            private SDX.V3 _spc = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _amb = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _thickness = new V3(0.0F, 0.0F, 0.0F);
            private int _normalize = 0;
            private string _spheretex = "";
            private string _toontex = "";
            private int _spheretype = 0;
            private int _rev = 0;
            private int _shadow = 1;
            private int _shadowmap = 0;
            private int _selfshadow = 0;
            private SDX.V4 _edgecol = new V4(0.0F, 0.0F, 0.0F, 0.0F);
            private float _edgesize = 0;
            private string _memo = "";

            /// <summary>
            /// Maps one PMX material onto the chunk fields through the property setters, so each
            /// string passes its length check. Any exception is rethrown as a FormatException
            /// naming the material step, and that stops the run.
            /// </summary>
            public void Import(IPXMaterial Material)
            {
                try
                {
                    name = Material.Name;
                    // The toon index goes through the toonidx setter. A value that CheckToonIndex
                    // rejects becomes -1, which later suppresses the toonidx line in the output.
                    toonidx = IPXMaterialExtensions.ToonIndex(Material);
                    // Boolean material switches become 0/1 integers through Bool2Int so that they
                    // can pass the CheckBool setters and be written as numbers.
                    edge = Material.Edge.Bool2Int();
                    tex = Material.Tex;
                    // The diffuse color is split: RGB goes into col, and A is stored separately as
                    // alpha.
                    col = new SDX.V3((float)Material.Diffuse.R, (float)Material.Diffuse.G, (float)Material.Diffuse.B);
                    alpha = (float)Material.Diffuse.A;
                    shin = (float)Material.Power;
                    spc = Material.Specular;
                    amb = Material.Ambient;
                    // thickness is reset to zero on every import; it is not written by
                    // CreateChunk.
                    thickness = new SDX.V3(0.0F, 0.0F, 0.0F); ;
                    edgesize = (float)Material.EdgeSize;
                    spheretex = Material.Sphere;
                    toontex = Material.Toon;
                    // The sphere mode is converted to its integer value and stored without a range
                    // check.
                    spheretype = System.Convert.ToInt32(Material.SphereMode);
                    rev = Material.BothDraw.Bool2Int();
                    shadow = Material.Shadow.Bool2Int();
                    shadowmap = Material.SelfShadowMap.Bool2Int();
                    selfshadow = Material.SelfShadow.Bool2Int();
                    edgecol =  Material.EdgeColor;
                    memo = Material.Memo;
                }
                catch (Exception e)
                {
                    throw new FormatException(e.Message + " 材質情報をインポートできません。");
                }
            }

            /// <summary>
            /// Builds one "Material &lt;name&gt; {" block with tab-indented key and value lines.
            /// Strings are escaped, vectors are written through V3toString with a space separator,
            /// and edgecol is written through V4toString.
            /// </summary>
            public string CreateChunk()
            {
                string str = @"Material " + name.EscapeString()+ " {"+ Environment.NewLine;
                str += @"	enable " + enable  + Environment.NewLine;
                // The toonidx line appears only when the stored index is zero or more. A material
                // whose toon index was rejected on import (stored as -1) has no toonidx line at
                // all.
                if (_toonidx>=0) {
                    str += @"	toonidx " + toonidx  + Environment.NewLine;
                }
                str += @"	edge " + edge  + Environment.NewLine;
                str += @"	tex " + tex.EscapeString()  + Environment.NewLine;
                str += @"	col " + col.V3toString(" ")  + Environment.NewLine;
                str += @"	alpha " + alpha  + Environment.NewLine;
                str += @"	shin " + shin  + Environment.NewLine;
                str += @"	spc " + spc.V3toString(" ")  + Environment.NewLine;
                str += @"	amb " + amb.V3toString(" ")  + Environment.NewLine;
                str += @"	spheretex " + spheretex.EscapeString()  + Environment.NewLine;
                str += @"	toontex " + toontex.EscapeString()  + Environment.NewLine;
                str += @"	spheretype " + spheretype  + Environment.NewLine;
                str += @"	rev " + rev  + Environment.NewLine;
                str += @"	shadow " + shadow  + Environment.NewLine;
                str += @"	shadowmap " + shadowmap  + Environment.NewLine;
                str += @"	selfshadow " + selfshadow  + Environment.NewLine;
                str += @"	edgecol " + edgecol.V4toString()  + Environment.NewLine;
                str += @"	edgesize " + edgesize  + Environment.NewLine;
                str += @"	memo " + memo.EscapeString()  + Environment.NewLine;
                str += @"}" + Environment.NewLine;

                return str;
            }

            /// <summary>
            /// Material names have the same 64-character check as model names; a rejected name
            /// leaves the empty default, which is then escaped into the block header.
            /// </summary>
            public string name
            {
                get { return _name; }
                set
                {
                    if (value.CheckString(64))
                    {
                        _name = value;
                    }
                }
            }

            public int enable
            {
                get { return _enable; }
                set
                {
                    if (value.CheckBool())
                    {
                        _enable = value;
                    }
                }
            }
            /// <summary>
            /// Unlike the other setters, a rejected value is not ignored: it is replaced by -1, and
            /// that -1 is what CreateChunk tests against.
            /// </summary>
            public int toonidx
            {
                get { return _toonidx; }
                set
                {
                    if (value.CheckToonIndex())
                    {
                        _toonidx = value;
                    }else{
                        _toonidx = -1;
                    }
                }
            }

            public int edge
            {
                get { return _edge; }
                set
                {
                    if (value.CheckBool())
                    {
                        _edge = value;
                    }
                }
            }

            public string tex
            {
                get { return _tex; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _tex = value;
                    }
                }
            }

            /// <summary>
            /// The vector and float properties below store any value without checks.
            /// </summary>
            public SDX.V3 col
            {
                get { return _col; }
                set
                {
                    _col = value;
                }
            }

            public float alpha
            {
                get { return _alpha; }
                set
                {
                    _alpha = value;
                }
            }

            public float shin
            {
                get { return _shin; }
                set
                {
                    _shin = value;
                }
            }

            public SDX.V3 spc
            {
                get { return _spc; }
                set
                {
                    _spc = value;
                }
            }

            public SDX.V3 amb
            {
                get { return _amb; }
                set
                {
                    _amb = value;
                }
            }

            public SDX.V3 thickness
            {
                get { return _thickness; }
                set
                {
                    _thickness = value;
                }
            }

            /// <summary>
            /// Guarded like the other flags, but neither Import nor CreateChunk touches normalize,
            /// so it keeps its default of 0.
            /// </summary>
            public int normalize
            {
                get { return _normalize; }
                set
                {
                    if (value.CheckBool())
                    {
                        _normalize = value;
                    }
                }
            }

            public string spheretex
            {
                get { return _spheretex; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _spheretex = value;
                    }
                }
            }

            public string toontex
            {
                get { return _toontex; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _toontex = value;
                    }
                }
            }

            public int spheretype
            {
                get { return _spheretype; }
                set
                {
                    _spheretype = value;
                }
            }

            public int rev
            {
                get { return _rev; }
                set
                {
                    if (value.CheckBool())
                    {
                        _rev = value;
                    }
                }
            }

            public int shadow
            {
                get { return _shadow; }
                set
                {
                    if (value.CheckBool())
                    {
                        _shadow = value;
                    }
                }
            }

            public int shadowmap
            {
                get { return _shadowmap; }
                set
                {
                    if (value.CheckBool())
                    {
                        _shadowmap = value;
                    }
                }
            }

            public int selfshadow
            {
                get { return _selfshadow; }
                set
                {
                    if (value.CheckBool())
                    {
                        _selfshadow = value;
                    }
                }
            }

            public SDX.V4 edgecol
            {
                get { return _edgecol; }
                set
                {
                    _edgecol = value;
                }
            }

            public float edgesize
            {
                get { return _edgesize; }
                set
                {
                    _edgesize = value;
                }
            }

            /// <summary>
            /// Memo allows up to 255 by its check, matching app in Global; a rejected memo stays
            /// the empty default.
            /// </summary>
            public string memo
            {
                get { return _memo; }
                set
                {
                    if (value.CheckString(255))
                    {
                        _memo = value;
                    }
                }
            }
        }
        
        // Dictionary
        public class Dictionary
        {
            /// <summary>
            /// Name and value pairs rendered by CreateCunk as a "Dictionary {" block. Both sides
            /// are escaped, unlike SkinType, where only the name is.
            /// </summary>
            private List<Attr> _dic = new List<Attr>();

            public string CreateCunk()
            {
                string str = @"Dictionary {" + Environment.NewLine;
                for (int i = 0; i < dic.Count; i++)
                {
                    str += @"	" + dic[i].Name.EscapeString() + @" "+ dic[i].Value.EscapeString() + Environment.NewLine;
                }
                str += @"}" + Environment.NewLine;

                return str;
            }
            public List<Attr> dic
            {
                get { return _dic; }
                set
                {
                    _dic = value;
                }
            }
        }

        // SkinType
        public class SkinType
        {
            /// <summary>
            /// Holds one Attr per morph, with the morph name and its panel value as text.
            /// </summary>
            private List<Attr> _skintype = new List<Attr>();


            /// <summary>
            /// Builds a fresh list from every morph in model order and swaps it in at the end. A
            /// failure part-way throws before the swap, leaving the previous list in place.
            /// </summary>
            public void Import(IPXPmx PMX)
            {
                try
                {
                    List<Attr> skinDisp = new List<Attr>();
                    for (int i = 0; i < PMX.Morph.Count; i++)
                    {
                        Attr attr = new Attr();
                        attr.Name = PMX.Morph[i].Name;
                        // The panel is written with ToString, so the output shows the panel's text
                        // form and not a number chosen here.
                        attr.Value = PMX.Morph[i].Panel.ToString();
                        skinDisp.Add(attr);
                    }


                    skintype = skinDisp;
                }
                catch (Exception e)
                {
                    throw new FormatException(e.Message + "表情情報をインポートできません。");
                }

            }

            public string CreateChunk()
            {
                string str = @"SkinType {" + Environment.NewLine;
                for (int i = 0; i < skintype.Count; i++)
                {
                    // Only the name is escaped; the panel text is written unchanged after a single
                    // space.
                    str += @"	" + skintype[i].Name.EscapeString() + @" " + skintype[i].Value + Environment.NewLine;
                }
                str += @"}" + Environment.NewLine;

                return str;
            }

            public List<Attr> skintype
            {
                get { return _skintype; }
                set
                {
                    _skintype = value;
                }
            }
        }

        // BoneType
        public class BoneType
        {
            /// <summary>
            /// One BoneTypeAttr per bone of the extended PMD accessor, in that accessor's bone
            /// order.
            /// </summary>
            private List<BoneTypeAttr> _BoneList = new List<BoneTypeAttr>();

            /// <summary>
            /// Appends to the existing list rather than replacing it; Initialize's fresh instance
            /// is what keeps the list from repeating entries across runs.
            /// </summary>
            public void Import(IPEXPmd PMD)
            {
                // PMDからインポート
                for (int i = 0; i < PMD.Bone.Count; i++)
                {
                    BoneTypeAttr Attr = new BoneTypeAttr();
                    // BoneTypeAttr.Import shows its own message box on failure instead of
                    // throwing, so the partly filled entry is still added here and later written.
                    Attr.Import(PMD.Bone[i]);
                    BoneList.Add(Attr);
                }
            }

            /// <summary>
            /// Writes one line per bone: tab, then the escaped bone name, parent name, target name,
            /// a fourth column, and the bone kind. Missing parents or targets appear as escaped
            /// empty strings.
            /// </summary>
            public string CreateChunk()
            {
                string str = @"BoneType {" + Environment.NewLine;
                for (int i = 0; i < BoneList.Count; i++)
                {
                    str += "\t";
                    str += BoneList[i].bonename.EscapeString();
                    str += " " + BoneList[i].parentbonename.EscapeString();
                    str += " " + BoneList[i].tobonename.EscapeString();
                    // For kinds 5 and 9 the fourth column holds the rotation ratio instead of the
                    // IK parent name.
                    if (BoneList[i].bonekind == 5 || BoneList[i].bonekind==9)
                    {
                        // The percent sign is joined before escaping. A ratio of 30 yields the
                        // token "%30", which is then passed through EscapeString as a whole.
                        str += " " + ("%" + BoneList[i].rotationratio).EscapeString();
                    }else{
                        str += " " + BoneList[i].ikbonename.EscapeString();
                    }
                    str += " " + BoneList[i].bonekind;
                    
                    str += Environment.NewLine;
                }
                str += @"}" + Environment.NewLine;

                return str;
            }

            public List<BoneTypeAttr> BoneList
            {
                get { return _BoneList; }
                set
                {
                    _BoneList = value;
                }
            }
        }

        // IKList
        public class IKList
        {
            /// <summary>
            /// The list is created in the constructor, so Import can add entries without a null
            /// check.
            /// </summary>
            private List<IKAttr> _IKAttrList;

            public IKList()
            {
                _IKAttrList = new List<IKAttr>();
            }

            /// <summary>
            /// Adds one IKAttr per IK entry of the extended PMD accessor, in that accessor's order.
            /// </summary>
            public void Import(IPEXPmd PMD)
            {
                // PMDからインポート
                for (int i = 0; i < PMD.IK.Count; i++)
                {
                    IKAttr Attr = new IKAttr();
                    Attr.Import(PMD.IK[i]);
                    IKAttrList.Add(Attr);
                }
            }

            /// <summary>
            /// Each line holds the escaped IK bone name, the escaped target name, the link names
            /// inside "list(...)", the loop count and the angle limit.
            /// </summary>
            public string CreateChunk()
            {
                string str = @"IKList {" + Environment.NewLine;
                for (int i = 0; i < IKAttrList.Count; i++)
                {
                    // Each IK line starts with a tab followed by a space, unlike the other blocks,
                    // which start with the tab alone.
                    str += "\t " + IKAttrList[i].bonename.EscapeString();
                    str += " " + IKAttrList[i].tobonename.EscapeString();
                    str += " list(";
                    // Link names are joined by single spaces with none before the first. Links A
                    // and B give "list(A B)" with each name escaped; no links give "list()".
                    for (int j = 0; j < IKAttrList[i].IKLinkList.Count; j++)
                    {
                        if (j == 0)
                        {
                            str += "";
                        }
                        else
                        {
                            str += " ";
                        }
                        str += IKAttrList[i].IKLinkList[j].bonename.EscapeString();
                    }
                    str += ")";
                    // Both numbers use ToString, so the angle float is formatted with the current
                    // culture.
                    str += " " + IKAttrList[i].loopcount.ToString();
                    str += " " + IKAttrList[i].angle.ToString();
                    str += Environment.NewLine;
                }
                str += @"}" + Environment.NewLine;

                return str;
            }

            public List<IKAttr> IKAttrList
            {
                get { return _IKAttrList; }
                set
                {
                    _IKAttrList = value;
                }
            }
        }

        // SkinDisp
        public class SkinDisp
        {
            /// <summary>
            /// Holds morphs shown in the expression frame, plus an enable flag that defaults to 1
            /// and is written first in the block.
            /// </summary>
            private List<Attr> _skindisp = new List<Attr>();
            private int _enable = 1;
            /// <summary>
            /// Walks the expression frame's items in order. The list is replaced only after the
            /// loop finishes, so a failure leaves the previous list and throws a FormatException.
            /// </summary>
            public void Import(IPXPmx PMX)
            {
                try
                {
                    List<Attr> skinDisp = new List<Attr>();

                    for (int i = 0; i < PMX.ExpressionNode.Items.Count; i++)
                    {
                        Attr attr = new Attr();
                        // Only morph items are kept; any other kind of frame item is skipped, and
                        // its unused Attr is dropped.
                        if (PMX.ExpressionNode.Items[i].IsMorph)
                        {
                            attr.Name = PMX.ExpressionNode.Items[i].MorphItem.Morph.Name;
                            // Every listed morph gets the value "1"; nothing here sets any other
                            // value.
                            attr.Value = "1";
                            skinDisp.Add(attr);
                        }

                    }

                    skindisp = skinDisp;
                }
                catch (Exception e)
                {
                    throw new FormatException(e.Message + " 表情枠情報をインポートできません。");
                }

            }

            public string CreateChunk()
            {
                string str = @"SkinDisp {" + Environment.NewLine;

                // enable is written before the morph lines, so the block always has at least this
                // line even when the frame holds no morphs.
                str += "	enable " + _enable + Environment.NewLine;

                for (int i = 0; i < _skindisp.Count; i++)
                {
                    str += @"	" + skindisp[i].Name.EscapeString() + @" " + skindisp[i].Value + Environment.NewLine;
                }
                str += @"}" + Environment.NewLine;

                return str;
            }
            public int enable
            {
                get { return _enable; }
                set
                {
                    if (value.CheckBool())
                    {
                        _enable = value;
                    }
                }
            }
            public List<Attr> skindisp
            {
                get { return _skindisp; }
                set
                {
                    _skindisp = value;
                }
            }
        }

        // BoneDisp
        public class BoneDisp
        {
            /// <summary>
            /// One display frame: its name, an enable flag defaulting to 1, and the names of the
            /// bones it lists.
            /// </summary>
            private int _enable = 1;

            private string _boneframe = "";

            private List<Attr> _bonedisp = new List<Attr>();

            /// <summary>
            /// Collects the node's bone items in order and takes the node's name as the frame name.
            /// The name goes through the 64-character check, so a rejected name leaves an empty
            /// frame name.
            /// </summary>
            public void Import(IPXNode Node)
            {
                try
                {
                    List<Attr> boneDisp = new List<Attr>();

                    for (int i = 0; i < Node.Items.Count; i++)
                    {
                        Attr attr = new Attr();
                        // Non-bone items, such as morph entries in a frame, are skipped.
                        if (Node.Items[i].IsBone)
                        {
                            attr.Name = Node.Items[i].BoneItem.Bone.Name;
                            attr.Value = "1";
                            boneDisp.Add(attr);
                        }
                    }

                    // The name and the list are assigned only after the loop, so an exception
                    // while reading items leaves this BoneDisp with its defaults.
                    boneframe = Node.Name;
                    bonedisp = boneDisp;
                }
                catch (Exception e)
                {
                    throw new FormatException(e.Message + "ボーン表示枠枠情報をインポートできません。");
                }

            }

            public string CreateChunk()
            {
                // The frame name follows the keyword, giving a header of the form BoneDisp
                // <escaped name> {, with the enable line and one line per bone inside.
                string str = @"BoneDisp " + _boneframe.EscapeString()+ " {" + Environment.NewLine;

                str += "	enable " + _enable + Environment.NewLine;
                
                for (int i = 0; i < _bonedisp.Count; i++)
                {
                    str += @"	" + bonedisp[i].Name.EscapeString() + @" " + bonedisp[i].Value + Environment.NewLine;
                }
                str += @"}" + Environment.NewLine;

                return str;
            }

            public string boneframe
            {
                get { return _boneframe; }
                set
                {
                    if (value.CheckString(64))
                    {
                        _boneframe = value;
                    }
                }
            }

            public int enable
            {
                get { return _enable; }
                set
                {
                    if (value.CheckBool())
                    {
                        _enable = value;

                    }
                }
            }

            public List<Attr> bonedisp
            {
                get { return _bonedisp; }
                set
                {
                    _bonedisp = value;
                }
            }
        }

        // ToonTexList
        public class ToonTexList
        {
            /// <summary>
            /// Holds the toon file names taken from the model's materials and an enable flag that
            /// defaults to 1.
            /// </summary>
            private int _enable = 1;
            private List<Attr> _toontexure = new List<Attr>();

            /// <summary>
            /// Gathers each material's non-empty Toon string, collapses repeats, and wraps each
            /// remaining name in an Attr with value "1". Any failure is rethrown as a
            /// FormatException.
            /// </summary>
            public void Import(IPXPmx PMX)
            {
                try
                {
                    List<Attr> toontexure = new List<Attr>();

                    List<string> toonlist = new List<string>();

                    for (int i = 0; i < PMX.Material.Count; i++)
                    {
                        // なんらかのToonではあるとき
                        if (PMX.Material[i].Toon.Length > 0)
                        {
                            // Materials with an empty Toon string are skipped. For toons "a.bmp",
                            // "", "b.bmp", "a.bmp", the list here holds a.bmp, b.bmp and a.bmp.
                            toonlist.Add(PMX.Material[i].Toon);
                        }
                    }

                    // Repeated names collapse to one, so the example above leaves a.bmp and b.bmp.
                    List<string> sortedtoon = toonlist.Distinct().ToList();

                    for (int i = 0; i < sortedtoon.Count; i++)
                    {
                        Attr attr = new Attr();
                        attr.Name = sortedtoon[i];
                        attr.Value = "1";
                        toontexure.Add(attr);

                    }

                    // Names were already made unique at the string step, so this list holds one
                    // Attr per distinct toon name.
                    this.toontexure = toontexure.Distinct().ToList();
                }
                catch (Exception e)
                {
                    throw new FormatException(e.Message + " ToonTexture情報をインポートできません。");
                }

            }

            /// <summary>
            /// With type 0, the model's toon names are written as lines prefixed with '#', followed
            /// by the ten fixed entries. Any other type writes only the ten fixed entries.
            /// </summary>
            public string CreateChunk(int type=0)
            {
                string str = @"ToonTexList {" + Environment.NewLine;

                str += "	enable " + enable  + Environment.NewLine;
                // Type=0はそれ以外 Type=1はまるごとPMD要素
                if (type == 0)
                {
                    for (int i = 0; i < toontexure.Count; i++)
                    {
                        // The '#' prefix makes these lines comments in the output, so they show
                        // the toons the model uses without adding entries to the list.
                        str += @"#	" + toontexure[i].Name.EscapeString() + @" " + toontexure[i].Value + Environment.NewLine;
                    }
                    str += PMDChunk();
                }else{
                
                    str += PMDChunk();
                }
                str += @"}" + Environment.NewLine;

                return str;
            }
            /// <summary>
            /// Returns ten fixed lines, toon01.bmp through toon10.bmp, each quoted, tab-indented
            /// and set to 1, regardless of the model.
            /// </summary>
            public string PMDChunk()
            {
                string str = @"	""toon01.bmp"" 1" + Environment.NewLine;
                str += @"	""toon02.bmp"" 1" + Environment.NewLine;
                str += @"	""toon03.bmp"" 1" + Environment.NewLine;
                str += @"	""toon04.bmp"" 1" + Environment.NewLine;
                str += @"	""toon05.bmp"" 1" + Environment.NewLine;
                str += @"	""toon06.bmp"" 1" + Environment.NewLine;
                str += @"	""toon07.bmp"" 1" + Environment.NewLine;
                str += @"	""toon08.bmp"" 1" + Environment.NewLine;
                str += @"	""toon09.bmp"" 1" + Environment.NewLine;
                str += @"	""toon10.bmp"" 1" + Environment.NewLine;

                return str;
            }

            public int enable
            {
                get { return _enable; }
                set
                {
                    if (value.CheckBool())
                    {
                        _enable = value;
                    }
                }
            }

            public List<Attr> toontexure
            {
                get { return _toontexure; }
                set
                {
                    _toontexure = value;
                }
            }
        }

        // BoneAttr
        public class BoneAttr
        {
            /// <summary>
            /// Name and value pairs rendered as a "BoneAttr {" block with both sides escaped. The
            /// enable flag starts at 0, and the block does not include it.
            /// </summary>
            private int _enable;
            private List<Attr> _boneattrlist = new List<Attr>();

            public string CreateCunk()
            {
                string str = @"BoneAttr {" + Environment.NewLine;
                for (int i = 0; i < boneattrlist.Count; i++)
                {
                    str += @"	" + boneattrlist[i].Name.EscapeString() + @" " + boneattrlist[i].Value.EscapeString() + Environment.NewLine;
                }
                str += @"}" + Environment.NewLine;

                return str;
            }

            public int enable
            {
                get { return _enable; }
                set
                {
                    if (value.CheckBool())
                    {
                        _enable = value;
                    }
                }
            }

            public List<Attr> boneattrlist
            {
                get { return _boneattrlist; }
                set
                {
                    _boneattrlist = value;
                }
            }
        }

        //------------------------
        // Support Class
        //------------------------
        // Attr
        public class Attr
        {
            /// <summary>
            /// A generic name and value pair used by several holders. Name has a 64-character check
            /// and stays null if the check rejects it; Value is stored without a check.
            /// </summary>
            private string _Name;
            private string _Value;

            public string Name
            {
                get { return _Name; }
                set
                {
                    if (value.CheckString(64))
                    {
                        _Name = value;
                    }
                }
            }
            public string Value
            {
                get { return _Value; }
                set
                {
                    // Callers decide how Value is written: SkinType, SkinDisp and BoneDisp write
                    // it raw, while Dictionary and BoneAttr escape it.
                    _Value = value;
                }
            }
        }
        // IKLink
        public class IKLink
        {
            /// <summary>
            /// A single IK link entry. The bone name is stored only when CheckString(128) accepts
            /// it; otherwise it stays null.
            /// </summary>
            private string _bonename;
            public string bonename
            {
                get { return _bonename; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _bonename = value;
                    }
                }
            }
        }

        // IKAttr
        public class IKAttr
        {
            /// <summary>
            /// One IK setting: the IK bone name, the target bone name, the ordered link bones, the
            /// loop count and the per-step angle limit.
            /// </summary>
            private string _bonename;
            private string _tobonename;
            private List<IKLink> _IKLinkList;
            private int _loopcount;
            private float _angle;

            /// <summary>
            /// Reads one IK entry of the extended PMD accessor. There is no try/catch here, so any
            /// exception propagates through IKList.Import and Run's Import call to Run's catch.
            /// </summary>
            public void Import(IPEXIK IKBone)
            {
                bonename = IKBone.IK.Name;
                tobonename = IKBone.Target.Name;

                loopcount = IKBone.LoopCount;
                // The per-step limit is stored as a float without conversion or range check and is
                // written later through ToString.
                angle = IKBone.LimitOnce;

                // Links are appended in the accessor's order, which is the order they appear in
                // inside "list(...)".
                for (int i = 0; i < IKBone.Links.Count; i++)
                {
                    IKLink Attr = new IKLink();
                    Attr.bonename = IKBone.Links[i].Name;
                    IKLinkList.Add(Attr);
                }
            }

            /// <summary>
            /// Creates the link list up front so that Import can add to it directly.
            /// </summary>
            public IKAttr()
            {
                _IKLinkList = new List<IKLink>();
            }

            public string bonename
            {
                get { return _bonename; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _bonename = value;
                    }
                }
            }

            public string tobonename
            {
                get { return _tobonename; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _tobonename = value;
                    }
                }
            }

            public List<IKLink> IKLinkList
            {
                get { return _IKLinkList; }
                set
                {
                    _IKLinkList = value;
                }
            }

            public int loopcount
            {
                get { return _loopcount; }
                set
                {
                    _loopcount = value;
                }
            }

            public float angle
            {
                get { return _angle; }
                set
                {
                    _angle = value;
                }
            }
        }

        // BoneType
        public class BoneTypeAttr
        {
            /// <summary>
            /// One bone's row for the BoneType block. Names are limited by CheckString(128), while
            /// the kind and the rotation ratio are stored as plain ints.
            /// </summary>
            private string _bonename;
            private string _parentbonename;
            private string _tobonename;
            private string _ikbonename;
            private int _bonekind;
            private int _rotationratio;
            /// <summary>
            /// Missing parent, target or IK parent bones are stored as empty strings rather than
            /// null, so the row always has all of its name columns.
            /// </summary>
            public void Import(IPEXBone Bone)
            {
                try
                {
                    bonename = Bone.Name;
                    // Each reference is tested for null before its Name is read; without these
                    // checks a root bone or a bone with no target would throw here.
                    if (Bone.Parent != null)
                    {
                        parentbonename = Bone.Parent.Name;
                    }
                    else
                    {
                        parentbonename = "";
                    }

                    if (Bone.To != null)
                    {
                        tobonename = Bone.To.Name;
                    }
                    else
                    {
                        tobonename = "";
                    }

                    if (Bone.IKParent != null)
                    {
                        ikbonename = Bone.IKParent.Name;
                    }
                    else
                    {
                        ikbonename = "";
                    }
                    rotationratio = Bone.RotationRatio;
                    // Kind is converted with ToInt; CreateChunk compares this integer against 5
                    // and 9 to choose the fourth column.
                    bonekind = Bone.Kind.ToInt();
                }
                catch
                {
                    // Failures show a message box and return normally, so the caller keeps going
                    // and the entry keeps whatever fields were set before the failure.
                    System.Windows.Forms.MessageBox.Show("BoneTypeのImportに失敗しました。");
                }
            }

            public string bonename
            {
                get { return _bonename; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _bonename = value;
                    }
                }
            }

            public string parentbonename
            {
                get { return _parentbonename; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _parentbonename = value;
                    }
                }
            }

            public string tobonename
            {
                get { return _tobonename; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _tobonename = value;
                    }
                }
            }

            public string ikbonename
            {
                get { return _ikbonename; }
                set
                {
                    if (value.CheckString(128))
                    {
                        _ikbonename = value;
                    }
                }
            }

            public int rotationratio
            {
                get { return _rotationratio; }
                set
                {
                    _rotationratio = value;
                }
            }

            public int bonekind
            {
                get { return _bonekind; }
                set
                {
                    _bonekind = value;
                }
            }
        }

        // Joint
        public class JointAttr
        {
            /// <summary>
            /// Joint settings: the name, the kind, and eight vectors for angle limits, move limits,
            /// spring constants, position and rotation.
            /// </summary>
            private string _name = "";
            private int _kind = 0;
            private SDX.V3 _limit_anglelow = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _limit_anglehigh = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _springconst_rotate = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _limit_movelow = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _limit_movehigh = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _springconst_move = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _position = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _rotation = new V3(0.0F, 0.0F, 0.0F);

            /// <summary>
            /// Copies every joint field through the setters; only the name has a check. There is no
            /// try/catch, so errors propagate to the caller.
            /// </summary>
            public void Import(IPXJoint Joint)
            {
                name = Joint.Name;
                kind = Joint.Kind.ToInt();
                limit_anglelow = Joint.Limit_AngleLow;
                limit_anglehigh = Joint.Limit_AngleHigh;
                springconst_rotate = Joint.SpringConst_Rotate;
                limit_movelow = Joint.Limit_MoveLow;
                limit_movehigh = Joint.Limit_MoveHigh;
                springconst_move = Joint.SpringConst_Move;
                position = Joint.Position;
                rotation = Joint.Rotation;
            }

            /// <summary>
            /// Packs the joint into an Attr named after the joint, with a value of the form
            /// "J(kind,...);". The eight vectors follow in the order they appear here, each written
            /// through V3toString with a comma separator.
            /// </summary>
            public Attr ToAttr()
            {
                string name = this.name;
                string str2 = "J(";
                str2 = str2 + kind.ToString() + ",";
                str2 = str2 + limit_anglelow.V3toString(",") + ",";
                str2 = str2 + limit_anglehigh.V3toString(",") + ",";
                str2 = str2 + springconst_rotate.V3toString(",") + ",";
                str2 = str2 + limit_movelow.V3toString(",") + ",";
                str2 = str2 + limit_movehigh.V3toString(",") + ",";
                str2 = str2 + springconst_move.V3toString(",") + ",";
                str2 = str2 + position.V3toString(",") + ",";
                str2 = str2 + rotation.V3toString(",");
                // The value ends with ");", so the text is closed with both a parenthesis and a
                // semicolon.
                str2 = str2 + ");";
                return new Attr { 
                    Name = name, 
                    Value = str2 
                };
            }


            // Attribute
            public string name
            {
                get { return _name; }
                set
                {
                    if (value.CheckString(64))
                    {
                        _name = value;
                    }
                }
            }

            public int kind
            {
                get { return _kind; }
                set
                {
                    _kind = value;
                }
            }

            public SDX.V3 limit_anglelow
            {
                get { return _limit_anglelow; }
                set
                {
                    _limit_anglelow = value;
                }
            }

            public SDX.V3 limit_anglehigh
            {
                get { return _limit_anglehigh; }
                set
                {
                    _limit_anglehigh = value;
                }
            }

            public SDX.V3 springconst_rotate
            {
                get { return _springconst_rotate; }
                set
                {
                    _springconst_rotate = value;
                }
            }

            public SDX.V3 limit_movelow
            {
                get { return _limit_movelow; }
                set
                {
                    _limit_movelow = value;
                }
            }
            public SDX.V3 limit_movehigh
            {
                get { return _limit_movehigh; }
                set
                {
                    _limit_movehigh = value;
                }
            }

            public SDX.V3 springconst_move
            {
                get { return _springconst_move; }
                set
                {
                    _springconst_move = value;
                }
            }

            public SDX.V3 position
            {
                get { return _position; }
                set
                {
                    _position = value;
                }
            }

            public SDX.V3 rotation
            {
                get { return _rotation; }
                set
                {
                    _rotation = value;
                }
            }
        }

        // Body
        public class BodyAttr
        {
            /// <summary>
            /// Rigid body settings. Body mass starts at 1 and both damping values at 0.5; _bone
            /// records whether the body had a bone reference at import.
            /// </summary>
            private bool _bone = true;
            
            private string _name = "";


            private int _mode = 0;
            private int _boxkind = 0;
            private float _wide = 0.0F;
            private float _height = 0.0F;
            private float _depth = 0.0F;

            private float _mass = 1.0F;
            private float _positiondamping = 0.50F;
            private float _rotationdamping = 0.50F;
            private float _restitution = 0.0F;
            private float _friction = 0.5F;
            private int _group = 1;

            private SDX.V3 _position = new V3(0.0F, 0.0F, 0.0F);
            private SDX.V3 _rotation = new V3(0.0F, 0.0F, 0.0F);

            private JointAttr _joint = new JointAttr();

            /// <summary>
            /// Copies the body's fields and its box size, split into wide, height and depth. No
            /// exception handling is done here.
            /// </summary>
            public void Import(IPXBody Body)
            {
                name = Body.Name;
                mode = Body.Mode.ToInt();
                boxkind = Body.BoxKind.ToInt();
                wide = Body.BoxSize.X;
                height = Body.BoxSize.Y;
                depth = Body.BoxSize.Z;
                mass = Body.Mass;
                positiondamping = Body.PositionDamping;
                rotationdamping = Body.RotationDamping;
                restitution = Body.Restitution;
                friction = Body.Friction;
                group = Body.Group;
                position = Body.Position;
                rotation = Body.Rotation;
                // Only the presence of a bone is recorded, not which bone. Neither ToAttr format
                // writes this flag.
                if (Body.Bone == null)
                {
                    _bone = false;
                }
                else
                {
                    _bone = true;
                }
            }
            /// <summary>
            /// Type 0 gives the rigid form "R(...)"; any other value gives the "G(...)" form. Both
            /// return an Attr named after the body.
            /// </summary>
            public Attr ToAttr(int type = 0)
            {
                if (type == 0)
                {
                    #region Rigid
                    // rigid
                    string name = this.name;
                    string str2 = "R(";
                    str2 += mode.ToString();
                    str2 += ",";
                    str2 += boxkind.ToString();
                    str2 += ",";
                    str2 += wide.ToString();
                    str2 += ",";
                    str2 += height.ToString();
                    str2 += ",";
                    str2 += depth.ToString();
                    str2 += ",";
                    str2 += mass.ToString();
                    str2 += ",";
                    str2 += positiondamping.ToString();
                    str2 += ",";
                    str2 += rotationdamping.ToString();
                    str2 += ",";
                    str2 += restitution.ToString();
                    str2 += ",";
                    str2 += friction.ToString();
                    str2 += ",";
                    str2 += group.ToString();
                    str2 += ",";
                    // Nothing is written between these two commas, so the rigid value has an empty
                    // field between group and the position X value.
                    str2 += "";
                    str2 += ",";
                    // Position and rotation components are written one by one through float
                    // ToString, so they follow the current culture's number format.
                    str2 += position.X.ToString();
                    str2 += ",";
                    str2 += position.Y.ToString();
                    str2 += ",";
                    str2 += position.Z.ToString();
                    str2 += ",";
                    str2 += rotation.X.ToString();
                    str2 += ",";
                    str2 += rotation.Y.ToString();
                    str2 += ",";
                    str2 += rotation.Z.ToString();
                    str2 += ");";

                    return new Attr
                    {
                        Name = name,
                        Value = str2
                    };
                    #endregion
                }

                // groupjoint
                string str3 = this.name;
                // The G form writes the box kind, size, position and rotation, and puts the group
                // last; mode, mass, damping, restitution and friction are left out.
                string str4 = "G(";
                str4 += boxkind.ToString();
                str4 += ",";
                str4 += wide.ToString();
                str4 += ",";
                str4 += height.ToString();
                str4 += ",";
                str4 += depth.ToString();
                str4 += ",";
                str4 += position.X.ToString();
                str4 += ",";
                str4 += position.Y.ToString();
                str4 += ",";
                str4 += position.Z.ToString();
                str4 += ",";
                str4 += rotation.X.ToString();
                str4 += ",";
                str4 += rotation.Y.ToString();
                str4 += ",";
                str4 += rotation.Z.ToString();
                str4 += ",";
                str4 += group.ToString();
                // A comma follows the group and precedes the closing ");", so the G value ends
                // with an empty field.
                str4 += ",";
                str4 += ");";
                return new Attr
                {
                    Name = str3,
                    Value = str4
                };
            }
            // Attribute
            public string name
            {
                get { return _name; }
                set
                {
                    if (value.CheckString(64))
                    {
                        _name = value;
                    }
                }
            }

            /// <summary>
            /// The remaining body properties store any value without checks.
            /// </summary>
            public int mode
            {
                get { return _mode; }
                set
                {
                    _mode = value;
                }
            }

            public int boxkind
            {
                get { return _boxkind; }
                set
                {
                    _boxkind = value;
                }
            }

            public float wide
            {
                get { return _wide; }
                set
                {
                    _wide = value;
                }
            }

            public float height
            {
                get { return _height; }
                set
                {
                    _height = value;
                }
            }

            public float depth
            {
                get { return _depth; }
                set
                {
                    _depth = value;
                }
            }

            public float mass
            {
                get { return _mass; }
                set
                {
                    _mass = value;
                }
            }

            public float positiondamping
            {
                get { return _positiondamping; }
                set
                {
                    _positiondamping = value;
                }
            }

            public float rotationdamping
            {
                get { return _rotationdamping; }
                set
                {
                    _rotationdamping = value;
                }
            }

            public float restitution
            {
                get { return _restitution; }
                set
                {
                    _restitution = value;
                }
            }

            public float friction
            {
                get { return _friction; }
                set
                {
                    _friction = value;
                }
            }

            public int group
            {
                get { return _group; }
                set
                {
                    _group = value;
                }
            }

            public SDX.V3 position
            {
                get { return _position; }
                set
                {
                    _position = value;
                }
            }

            public SDX.V3 rotation
            {
                get { return _rotation; }
                set
                {
                    _rotation = value;
                }
            }
        }
    }
}
