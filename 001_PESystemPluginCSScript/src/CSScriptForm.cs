/*
 * Compiles and runs C# scripts typed into a WinForms editor inside a plugin host, and can write
 * them out as plugin DLLs. Each tab feeds GetCurrentCodeText: the full tab is used as typed, while
 * the simplified tab is expanded by GetMonoClassCode into a class template with optional header
 * and footer code. The using text and a fixed namespace wrap either one. BuildCode compiles that
 * text in memory and caches the last good source so a repeated run can skip the compiler,
 * ExecuteCode calls Run on the built class, and GeneratePlugin compiles the same text to a file.
 * SetHostArgs must be called before any of this, since state setup, references and execution all
 * read the host arguments it stores.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.Reflection;
using System.IO;
using System.Drawing;
using PEPlugin;
using Microsoft.CSharp;
using PXCPlugin;
using System.Text;

namespace PESystemPlugin.CSScript
{
    partial class CSScriptForm : Form
    {
        #region private members

        /// <summary>
        /// Host run arguments stored by SetHostArgs; InitialzeState, SetReferencedAssemblies,
        /// ExecuteCode and the DLL save dialog all read through it, so it is null until SetHostArgs
        /// has run.
        /// </summary>
        private IPERunArgs m_args;
        private CSharpCodeProvider m_cscp;
        /// <summary>
        /// Results of the latest real compile; BuildCode hands this back unchanged when it skips
        /// compiling because the source is the same.
        /// </summary>
        private CompilerResults m_result;

        /// <summary>
        /// Created on the first use of the assembly reference dialog and reused after that, so the
        /// GAC is only enumerated once.
        /// </summary>
        private GACEnumHelper m_gacHelper;
        /// <summary>
        /// Line count of UsingCode, kept up to date by its setter and added to the caret row so the
        /// status bar shows rows in the assembled source.
        /// </summary>
        private int m_usingLines = 0;

        private DllElementView m_helpView;
        private SampleView m_sampleView;
        private CSWordComplete m_wordComplete;

        /// <summary>
        /// Assembly names or paths passed to the compiler; reset from resources by InitialzeState,
        /// replaced by a loaded script or by the reference dialog, and null before InitialzeState
        /// first runs.
        /// </summary>
        public List<string> ReferenceAssemblyList;


        /// <summary>
        /// Together with CodeClassName this gives "PECSScriptPlugin.CSScriptClass", the type that
        /// ExecuteCode and GeneratePlugin create by name; the same full name is written literally
        /// inside CpluginRegisterCode, so the three must change together.
        /// </summary>
        private const string CommonNameSpace = "PECSScriptPlugin";
        private const string CodeClassName = "CSScriptClass";
        /// <summary>
        /// Name of the entry method looked up by reflection on the created script object.
        /// </summary>
        private const string CodeRunProcName = "Run";
        /// <summary>
        /// Source text and length of the last error-free build; a length of -1 marks an empty
        /// cache, so no real source can match it.
        /// </summary>
        private string m_compiledText = "";
        private int m_compiledLength = -1;

        /// <summary>
        /// Path of the script last opened or saved; empty means Save falls back to a file dialog.
        /// </summary>
        private string m_scriptSavePath = "";
        /// <summary>
        /// Path of the last generated DLL, used to prefill the next save dialog.
        /// </summary>
        private string m_dllGenaratePath = "";
        private string m_usingCode = "";
        /// <summary>
        /// Starting text for the simplified tab and the default header and footer code, loaded from
        /// resources; the _cp set below is the C-plugin counterpart.
        /// </summary>
        private readonly string DefaultCodeText_MonoClass = global::CSScript.Properties.Resources.CodeText_MonoClass;
        private readonly string DefaultCodeHeader = global::CSScript.Properties.Resources.CodeText_Header;
        private readonly string DefaultCodeFooter = global::CSScript.Properties.Resources.CodeText_Footer;

        /// <summary>
        /// Non-modal text windows whose ViewText is the live header and footer code that
        /// GetMonoClassCode splices in, and that scripts save and load.
        /// </summary>
        private TextShowForm m_showForm_Header;
        private TextShowForm m_showForm_Footer;

        private readonly string DefaultCodeText_MonoClass_cp = global::CSScript.Properties.Resources.CodeText_MonoClass_cp;
        private readonly string DefaultCodeHeader_cp = global::CSScript.Properties.Resources.CodeText_Header_cp;
        private readonly string DefaultCodeFooter_cp = global::CSScript.Properties.Resources.CodeText_Footer_cp;

        private TextShowForm m_showForm_Header_cp;
        private TextShowForm m_showForm_Footer_cp;

        

        /// <summary>
        /// Appended after the closing namespace brace when a C-plugin DLL is generated, so it
        /// compiles as a second namespace listing the script class by its full name.
        /// </summary>
        private const string CpluginRegisterCode = 
@"
namespace PXCPlugin
{
    public class Register : RegisterBase
    {
        public override string[] ClassNames
        {
            get
            {
                // 対象プラグインを namespace からフルネームで記述(複数指定可能)
                return new string[]{
                    ""PECSScriptPlugin.CSScriptClass""      
                };
            }
        }
    }
}
";

        /// <summary>
        /// Placed in the full tab by the checker New command; it defines CheckerClass rather than
        /// CSScriptClass.
        /// </summary>
        private const string CheckerCode =
@"
public class CheckerClass : IPECheckerPlugin
{
    public IEnumerable<PECheckResult> CheckPmx(PEPlugin.Pmx.IPXPmx pmx)
    {
        // 注意点: 
        //  簡易形式は使用できません.
        //  このプラグインコードは実行できません.
        //  プラグインDLLとして生成後、再起動して有効化してください.
        //
        // 参考: yield return を使用して検証結果を複数提示することも可能です.
        // yield return new PECheckResult() { Text = ""○"", Filter = 0 };
        // yield return new PECheckResult() { Text = ""△"", Filter = 1 };
        // yield return new PECheckResult() { Text = ""×"", Filter = 2 };

        
    }
}
";


        #region スクリプトテンプレート

        /// <summary>
        /// Builds the full-form plugin class with runCode spliced inside the try block of Run; the
        /// leading CRLF puts the class on the line after "namespace …{", and exceptions from
        /// runCode are shown in a message box rather than escaping Run.
        /// </summary>
        public string CreateDefaultCode(string runCode)
        {
            return "\r\n"
+
@"// using項目はメニューから一括管理

// Scriptプラグインクラス(クラス名変更不可)
public class CSScriptClass : PEPluginClass
{
    // コンストラクタ
    public CSScriptClass() : base()
    {
        // 起動オプション
        // boot時実行(true/false), プラグインメニューへの登録(true/false), メニュー登録名("""")
        m_option = new PEPluginOption(false, true, ""CSScript生成プラグイン"");
    }

    // エントリポイント
    public override void Run(IPERunArgs args)
    {
        base.Run(args);
        try {
            // ここへ処理を追加してください.
            " + runCode + @"

        }
        catch (Exception ex) {
            MessageBox.Show(ex.Message, ""エラー"", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
";
        }

        /// <summary>
        /// Same shape as CreateDefaultCode, but the class derives from PXCPluginClass and supplies
        /// its menu text through a property instead of a PEPluginOption.
        /// </summary>
        public string CreateDefaultCode_CPlugin(string runCode)
        {
            return "\r\n"
+
@"// using項目はメニューから一括管理

// Scriptプラグインクラス(クラス名変更不可)
public class CSScriptClass : PXCPluginClass
{
    // メニュー登録名
    public override string MenuText
    {
        get
        {
            return ""CSScript生成プラグイン"";
        }
    }

    // エントリポイント
    public override void Run(IPXCPluginRunArgs args)
    {
        base.Run(args);
        try {
            // ここへ処理を追加してください.
            " + runCode + @"

        }
        catch (Exception ex) {
            MessageBox.Show(ex.Message, ""エラー"", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
";
        }

        #endregion



        #region txtOutMessage用Win32

        /// <summary>
        /// Two overloads of the same Win32 call: one passes an int array (used for tab stops), the
        /// other passes plain ints and returns an int.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessage")]
        static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, Int32[] lParam);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessage")]
        static extern Int32 SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, Int32 lParam);

        private const int EM_LINEINDEX = 0xBB;
        private const int EM_LINEFROMCHAR = 0xC9; // 201
        private const int EM_SETTABSTOPS = 0xCB; // 203

        private const int EM_GETLINECOUNT = 0xBA; // 186


        /// <summary>
        /// EM_SETTABSTOPS takes dialog units, four of which span one average character width, so 4
        /// characters becomes a single stop of 16 units applied to every tab.
        /// </summary>
        public static void SetTabSize_TextBox(TextBox txt, int tabSize)
        {
            SendMessage(txt.Handle, EM_SETTABSTOPS, 1, new int[] { tabSize * 4, });
        }

        /// <summary>
        /// Asks the edit control for its line count, which counts lines as the control lays them
        /// out.
        /// </summary>
        public static int GetLines_TextBox(TextBox txt)
        {
            return (int)SendMessage(txt.Handle, EM_GETLINECOUNT, 0, 0);
        }

        /// <summary>
        /// EM_LINEFROMCHAR gives a zero-based line index, and the +1 makes it one-based; passing -1
        /// asks for the line that holds the caret.
        /// </summary>
        private int GetRowIndex(TextBox text, int pos)
        {
            return (int)SendMessage(text.Handle, EM_LINEFROMCHAR, pos, 0) + 1;
        }

        /// <summary>
        /// Column is one-based: with -1 EM_LINEINDEX returns the first character index of the caret
        /// line, then pos becomes the caret. For example, if that line starts at index 40 and the
        /// caret sits at 43, the column is 43 - 40 + 1 = 4.
        /// </summary>
        private int GetColumnIndex(TextBox text, int pos)
        {
            int lindex = (int)SendMessage(text.Handle, EM_LINEINDEX, pos, 0);
            
            if (pos < 0)
                pos = text.SelectionStart;

            return pos - lindex + 1;
        }

        #endregion


        #endregion


        /// <summary>
        /// When true, a user close only hides the form so the code and build cache survive until
        /// the next show.
        /// </summary>
        public bool CloseHide { get; set; }


        public enum EditCodeType
        {
            FullCode,
            MonoClass,
        }

        /// <summary>
        /// Tab 0 means full code; any other index, including -1 with no tab selected, counts as the
        /// simplified form.
        /// </summary>
        public EditCodeType EditCode
        {
            get 
            {
                var ct = EditCodeType.MonoClass;

                if(tabCodes.SelectedIndex==0)
                    ct =  EditCodeType.FullCode;

                return ct;
            }
        }

        /// <summary>
        /// Returns the text box on the selected tab, or null for an index other than 0 or 1;
        /// callers use it without a null check inside their own try blocks.
        /// </summary>
        public TextBox ActiveCodeText
        {
            get
            {
                TextBox txt = null;

                switch (tabCodes.SelectedIndex)
                {
                    case 0: txt = txtFullCode; break;
                    case 1: txt = txtCode; break;
                    default: break;
                }

                return txt;
            }
        }

        public string UsingCode
        {
            get
            {
                return m_usingCode;
            }
            // The line count is one plus the number of '\n' characters, so "using System;\r\nusing
            // System.IO;\r\n" gives 3 because the trailing newline opens an empty third line.
            set
            {
                m_usingCode = value;

                m_usingLines = 1;
                foreach(var c in m_usingCode)
                {
                    if (c == '\n')
                        m_usingLines++;
                }
            }
        }

        /// <summary>
        /// Builds the controls, compiler and helper windows only; host-dependent setup waits until
        /// SetHostArgs supplies the run arguments.
        /// </summary>
        public CSScriptForm()
        {
            InitializeComponent();

            CloseHide = true;

            SetTabSize_TextBox(txtFullCode, 4);
            SetTabSize_TextBox(txtCode, 4);

            txtOutMessage.ReadOnly = true;
            txtOutMessage.BackColor = SystemColors.Window;


            // Asks CodeDom for the v4.0 C# compiler, so scripts are built against .NET 4.0
            // reference assemblies.
            Dictionary<string, string> providerOptions = new Dictionary<string, string>
            {
                {"CompilerVersion", "v4.0"}
            };

            m_cscp = new CSharpCodeProvider(providerOptions);
                       
            // The simplified tab is the one shown at startup.
            tabCodes.SelectedIndex = 1;

            m_helpView = new DllElementView();
            m_helpView.Owner = this;
            m_helpView.Text = "プラグインデータ一覧";
            m_wordComplete = new CSWordComplete();

            m_helpView.CanUserClose = false;
            // Element and member pastes from the help view both go to the same handler, which
            // inserts the text into whichever tab is active.
            m_helpView.ElementPasted += Event_ElementPasted;
            m_helpView.MemberPasted += Event_ElementPasted;

            m_sampleView = new SampleView();
            m_sampleView.Owner = this;
            m_sampleView.Text = "サンプルスクリプト";
            m_sampleView.CanUserClose = false;

            // Samples are read from a SampleScript folder next to this assembly and are skipped if
            // that folder does not exist.
            string spath = Path.GetDirectoryName(GetType().Assembly.Location) + "\\SampleScript";
            if(Directory.Exists(spath))
                m_sampleView.SetSamplesFolder(spath);
            
            // A sample opened from the view is loaded like a script file, but the save path is not
            // set, so a later Save asks for a file name.
            m_sampleView.OpenScript += (sender, e) =>
            {
                LoadScript(e.Path);
            };
                                
            // Shared setup for the four header and footer windows: they show as plain editors
            // without OK or Cancel, and CloseHide is off on them.
            Action<TextShowForm, string, string> showFormset = (form, title, text) =>
            {
                form.Owner = this;
                form.Text = title;
                form.CloseHide = false;
                form.ViewText = text;
                form.EnableOK = false;
                form.EnableCancel = false;
                form.Size = new Size(700, 600);
            };


            // The four windows are created once here and keep their text for the life of the form;
            // InitialzeState does not reset them.
            m_showForm_Header = new TextShowForm();
            showFormset(m_showForm_Header, "簡易形式 - ヘッダコード", DefaultCodeHeader);


            m_showForm_Footer = new TextShowForm();
            showFormset(m_showForm_Footer, "簡易形式 - フッタコード", DefaultCodeFooter);

            
            m_showForm_Header_cp = new TextShowForm();
            showFormset(m_showForm_Header_cp, "簡易形式(Cプラグイン) - ヘッダコード", DefaultCodeHeader_cp);
            

            m_showForm_Footer_cp = new TextShowForm();
            showFormset(m_showForm_Footer_cp, "簡易形式(Cプラグイン) - フッタコード", DefaultCodeFooter_cp);

        }

        //ロード状態
        public void InitialzeState()
        {
            // Resets using lines and references from resources; this method reads m_args, so
            // SetHostArgs has to run first, and it leaves the header and footer text and the menu
            // checks as they are.
            UsingCode = global::CSScript.Properties.Resources.UsingCode;

            // One reference per line of the resource; empty lines are dropped.
            string[] aaa = global::CSScript.Properties.Resources.ReferenceAssembly.Split
                (new string[] { Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);

            ReferenceAssemblyList = new List<string>(aaa);


            txtFullCode.SelectionStart = txtFullCode.Text.Length;
            txtCode.SelectionStart = txtCode.Text.Length;


            // Loads the plugin assembly description from the host's path; its element names become
            // completion words below.
            m_helpView.Initialize(m_args.Host.Connector.System.PEPluginAssemblyPath);


            Dictionary<string, int> keyTable = new Dictionary<string, int>();
            List<string> words = new List<string>();


            // Adds each name once, using keyTable only as a seen-set, and skips constructor and
            // conversion-operator names, which cannot be typed as identifiers.
            Action<string> addWord = (s) =>
            {
                if (s == "#ctor") return;
                if (s == "op_Implicit") return;
                if (s == "op_Explicit") return;

                if (!keyTable.ContainsKey(s))
                {
                    words.Add(s);
                    keyTable.Add(s, 0);
                }
            };


            //ユーザ一覧
            for (int i = 0, icnt = m_helpView.ElementLoader.Explains.Length; i < icnt; i++)
            {
                addWord(m_helpView.ElementLoader.Explains[i].Name);
            }

            //文字補完
            string wrdFile = Path.GetDirectoryName(m_args.ModulePath) + "\\word.txt";            
            // The word file is looked up beside the host module path, then merged with the names
            // gathered from the help view.
            m_wordComplete.InitializeWord(wrdFile, words.ToArray());

            m_wordComplete.InitializeDropList();
          
            
            // After a reset no file is attached, so the next Save opens a dialog.
            m_scriptSavePath = "";          
        }

        /// <summary>
        /// Fills both tabs with empty templates; cplugin only chooses which pair of templates is
        /// used and does not set the C-plugin menu check.
        /// </summary>
        public void InitializeCode(bool cplugin)
        {
            string runCode = "";

            if (cplugin)
            {
                txtFullCode.Text = CreateDefaultCode_CPlugin(runCode);
                txtCode.Text = DefaultCodeText_MonoClass_cp;
            }
            else
            {
                txtFullCode.Text = CreateDefaultCode(runCode);
                txtCode.Text = DefaultCodeText_MonoClass;
            }
        }

        /// <summary>
        /// Only user closes are turned into a hide; closes for other reasons, such as shutdown,
        /// pass through unchanged.
        /// </summary>
        private void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CloseHide && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        /// <summary>
        /// Entry point from the host: stores the arguments first because InitialzeState reads them,
        /// then loads the normal, non C-plugin templates.
        /// </summary>
        public void SetHostArgs(IPERunArgs args)
        {
            m_args = args;
            InitialzeState();

            InitializeCode(false);
        }

        /// <summary>
        /// Turns the simplified tab into a complete class: the menu checks give the starting flags,
        /// comment markers in the text may change them, and the header, code and footer are joined,
        /// indented and wrapped in the matching template.
        /// </summary>
        private string GetMonoClassCode()
        {
            bool isAddHeader = MenuItem_AddHeader.Checked;
            bool isAddFooter = MenuItem_AddFooter.Checked;
            bool isCPluginMode = MenuItem_CPluginMode.Checked;

            // Markers are plain substring tests on the whole text, so they also count inside
            // strings. "+" markers switch a part on, then "-" markers switch it off. For example,
            // text containing "//+HF" and "//-F" ends with the header on and the footer off.
            if(MenuItem_HFAsComment.Checked)
            {
                if (txtCode.Text.Contains("//+H")) isAddHeader = true;
                if (txtCode.Text.Contains("//+F")) isAddFooter = true;

                // "//+HF" also contains "//+H", so the header is already on by this point; this
                // block is what turns the footer on.
                if(!isAddHeader || !isAddFooter)
                {
                    if(txtCode.Text.Contains("//+HF"))
                    {
                        isAddHeader = true;
                        isAddFooter = true;
                    }
                }

                if (txtCode.Text.Contains("//+CP")) isCPluginMode = true;


                // "-" markers are read last and win over "+" markers; "//-HF" also contains
                // "//-H", and the block below clears the footer as well.
                if (isAddHeader || isAddFooter)
                {
                    if (txtCode.Text.Contains("//-H")) isAddHeader = false;
                    if (txtCode.Text.Contains("//-F")) isAddFooter = false;
                    
                    if (txtCode.Text.Contains("//-HF"))
                    {
                        isAddHeader = false;
                        isAddFooter = false;
                    }
                }

                if (isCPluginMode)
                {
                    if (txtCode.Text.Contains("//-CP")) isCPluginMode = false;
                }
            }



            // Layout is a blank line, the optional header, the user's code and the optional
            // footer, each ending with a newline. The C-plugin flag picks which pair of header and
            // footer windows is read.
            string runCode = Environment.NewLine 
                + ((isAddHeader) ? (isCPluginMode ? m_showForm_Header_cp.ViewText : m_showForm_Header.ViewText) + Environment.NewLine : "")
                + txtCode.Text + Environment.NewLine
                + ((isAddFooter) ? (isCPluginMode ? m_showForm_Footer_cp.ViewText : m_showForm_Footer.ViewText) + Environment.NewLine : "");


            // Every line, including blank ones, gets three tabs so the spliced code lines up
            // inside the try block of the template.
            string[] lines = runCode.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            const string align = "\t\t\t";

            for (int i = 0; i < lines.Length; i++)
                lines[i] = align + lines[i];

            runCode = string.Join(Environment.NewLine, lines);



            string code = "";

            // The same flag that chose the header and footer also chooses the class template, so a
            // C-plugin header is never placed in a normal class.
            if (isCPluginMode)
                code = CreateDefaultCode_CPlugin(runCode);
            else
                code = CreateDefaultCode(runCode);

            return code;
        }

        
        /// <summary>
        /// Produces the exact source handed to the compiler for the selected tab; BuildCode's cache
        /// compares this string, so any change here also changes cache hits.
        /// </summary>
        public string GetCurrentCodeText()
        {
            string text = "";

            switch (EditCode)
            {
                case EditCodeType.FullCode:
                    // The using text ends at its own last line, so the namespace line starts right
                    // after it, and the first line of the full tab shares the line with "namespace
                    // …{".
                    text = UsingCode + Environment.NewLine
                         + "namespace " + CommonNameSpace + "{" + txtFullCode.Text + "}";
                    break;
                case EditCodeType.MonoClass:
                    text = UsingCode + Environment.NewLine
                         + "namespace " + CommonNameSpace + "{" + GetMonoClassCode() + "}";
                    break;
            }      

            return text;
        }

        /// <summary>
        /// Builds with the cache allowed, creates the script class by name and calls its Run
        /// method. Any exception, including one while loading the assembly or inside Run, ends in a
        /// single error message box.
        /// </summary>
        public void ExecuteCode()
        {

            try
            {
                // BuildCode always returns either a fresh result or the cached one, and it has
                // already written the build messages to the output box.
                CompilerResults results = BuildCode(true);

                if (results != null)
                {
                    Assembly ass = results.CompiledAssembly;

                    txtOutMessage.Text += (txtOutMessage.Text.Length > 0 ? Environment.NewLine : "")+"スクリプト実行開始......";

                    string resultMessage = "異常終了.";

                    // The type must be named exactly PECSScriptPlugin.CSScriptClass; if no such
                    // type exists this gives null and the output ends with the abnormal-end text.
                    object obj = ass.CreateInstance(CommonNameSpace + "." + CodeClassName);

                    if (obj != null)
                    {
                        MethodInfo mi = obj.GetType().GetMethod(CodeRunProcName);

                        if (mi != null)
                        {
                            // The argument depends on the plugin kind: normal plugins get the host
                            // arguments as they are, C plugins get a C-plugin argument object
                            // cloned from the host.
                            if(obj is IPEPlugin)
                                mi.Invoke(obj, new object[] { m_args });

                            else if(obj is IPXCPlugin)
                            {
                                mi.Invoke(obj, 
                                    new object[] { m_args.Host.Connector.System.GetCPluginRunArgsClone("") });
                            }

                            // This text is set whenever a Run method exists, whichever branch was
                            // taken above.
                            resultMessage = "終了.";
                        }

                    }

                    txtOutMessage.Text += resultMessage;
                }

            }
            catch (Exception)
            {
                MessageBox.Show("スクリプトの実行に失敗しました.", "エラー"
                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Compiles GetCurrentCodeText in memory, writes errors or success to the output box and
        /// updates the cache. With skip set, the compiler is bypassed and the previous result
        /// returned when the text equals the last error-free build.
        /// </summary>
        public CompilerResults BuildCode(bool skip = true)
        {
            string code = GetCurrentCodeText();

            txtOutMessage.Text = "";

            // The length check runs before the full string comparison as a quick early exit when
            // the text changed size.
            if(skip)
            {
                //再ビルド時間の短縮のため
                if (code.Length == m_compiledLength && code.Equals(m_compiledText))
                {
                    txtOutMessage.Text = "[ビルド処理はスキップされました]";                    
                    return m_result;
                }
            }


            // An in-memory DLL without debug information; GeneratePlugin sets up the same options
            // on its own before writing to disk.
            CompilerParameters cp = new CompilerParameters();
            cp.GenerateExecutable = false; //dll出力
            cp.GenerateInMemory = true; //InMemoryコンパイル
            cp.IncludeDebugInformation = false; //デバッグ情報含まず
            SetReferencedAssemblies(cp);

            CompilerResults res = m_cscp.CompileAssemblyFromSource(cp, code);
            // On errors the full compiler output is shown and the cache is cleared, so the next
            // run compiles again even if the text has not changed.
            if (res.Errors.HasErrors)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string s in res.Output)
                {
                    sb.AppendLine(s);
                }

                txtOutMessage.Text = sb.ToString();

                m_compiledText = "";
                m_compiledLength = -1;
            }
            else
            {
                // Only an error-free build fills the cache that lets later runs with unchanged
                // text skip the compiler.
                txtOutMessage.Text = "ビルド正常終了...";
                m_compiledText = code;
                m_compiledLength = code.Length;
            }

            txtOutMessage.Focus();
            txtOutMessage.ScrollToCaret();
            txtOutMessage.SelectionStart = txtOutMessage.Text.Length;

           
            m_result = res;
            return res;
        }

        /// <summary>
        /// References are the user list, the host's plugin assembly, and SlimDX from the host path
        /// or, if the host gives none, from a fixed GAC path when that file exists.
        /// </summary>
        private void SetReferencedAssemblies(CompilerParameters param)
        {
            param.ReferencedAssemblies.AddRange(ReferenceAssemblyList.ToArray());
            param.ReferencedAssemblies.Add(m_args.Host.Connector.System.PEPluginAssemblyPath);

            // An empty host SlimDX path means none was supplied, so the fallback below is tried.
            if (m_args.Host.Connector.System.SlimDXAssemblyPath != "")
            {
                param.ReferencedAssemblies.Add(m_args.Host.Connector.System.SlimDXAssemblyPath);
            }
            else
            {
                string slimdxPath = @"C:\Windows\Microsoft.NET\assembly\GAC_64\SlimDX\v4.0_4.0.13.43__b1b0c32fd1ffe4f9\SlimDX.dll";
                if (File.Exists(slimdxPath))
                {
                    string fname = Path.GetFileName(slimdxPath).ToLower();

                    // The fallback is added only when no reference already has the same file name,
                    // compared case-insensitively, so a SlimDX entry already in the user list is
                    // not added twice.
                    bool isHit = true;
                    for (int i = 0, icnt = param.ReferencedAssemblies.Count; i < icnt; i++)
                    {
                        if (Path.GetFileName(param.ReferencedAssemblies[i]).ToLower().Equals(fname))
                        {
                            isHit = false;
                            break;
                        }               
                    }
                    if (isHit) param.ReferencedAssemblies.Add(slimdxPath);
                }
            }
        }


        #region イベント
        /// <summary>
        /// Same action as the Run menu item and F5; ExecuteCode reports its own errors, so this
        /// outer catch only keeps the click handler from throwing.
        /// </summary>
        private void btnExec_Click(object sender, EventArgs e)
        {

            try
            {
                ExecuteCode();
            }
            catch (Exception)
            {
            }
          
        }

        private void MenuItem_Run_Click(object sender, EventArgs e)
        {
            try
            {
                ExecuteCode();
            }
            catch (Exception)
            {
            }          
        }

        /// <summary>
        /// Forces a real compile, ignoring the cache, so the full error list is shown again.
        /// </summary>
        private void MenuItem_BuildTest_Click(object sender, EventArgs e)
        {
            try
            {
                BuildCode(false);
            }
            catch (Exception)
            {
            }        
        }

        /// <summary>
        /// OK replaces the using text through the property setter, which also recounts its lines
        /// for the status bar.
        /// </summary>
        private void MenuItem_EditUsing_Click(object sender, EventArgs e)
        {
            try
            {
                using (TextShowForm form = new TextShowForm())
                {
                    form.ViewText = UsingCode;
                    form.Text = "using項目編集";

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        UsingCode = form.ViewText;
                    }

                }
            }
            catch (Exception)
            {
            }          
        }

        /// <summary>
        /// The dialog gets a copy of the list, so Cancel leaves the current references untouched.
        /// </summary>
        private void MenuItem_AddAssembly_Click(object sender, EventArgs e)
        {
            try
            {
                using (ReferenceForm form = new ReferenceForm())
                {
                    // EnumAssembly is set only when the helper is first created, so the GAC is
                    // enumerated on the first opening and the cached helper is passed in after
                    // that.
                    if(m_gacHelper==null)
                    {
                        m_gacHelper = new GACEnumHelper();
                        form.EnumAssembly = true;
                    }

                    form.GACHelper = m_gacHelper;
                    form.ReferenceAssemblyList = StringListClone(ReferenceAssemblyList);

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        ReferenceAssemblyList = StringListClone(form.ReferenceAssemblyList);
                    }

                }
            }
            catch (Exception)
            {
            }          

        }

        /// <summary>
        /// Copies the references so the dialog and the form never share one list.
        /// </summary>
        private List<string> StringListClone(List<string> src)
        {
            List<string> ret = new List<string>();

            for (int i = 0, icnt = src.Count; i < icnt; i++)
                ret.Add(src[i]);

            return ret;
        }

        /// <summary>
        /// Switching tabs changes the source that GetCurrentCodeText produces, so the build cache
        /// is cleared to make the next run compile.
        /// </summary>
        private void tabCodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_compiledText = "";
                m_compiledLength = -1;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Asks before resetting; Yes reloads resources and normal templates and turns C-plugin
        /// mode off.
        /// </summary>
        private void MenuItem_New_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("新規状態へ戻しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;


                InitialzeState();
                InitializeCode(false);

                MenuItem_CPluginMode.Checked = false;
            }
            catch(Exception)
            {
            }
        }

        private void MenuItem_New_CPlugin_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("新規状態(Cプラグイン記述)へ戻しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;


                InitialzeState();
                InitializeCode(true);
                MenuItem_CPluginMode.Checked = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resets state, puts the checker template in the full tab, empties the simplified tab and
        /// shows the full tab, since the checker class is written only in full form.
        /// </summary>
        private void MenuItem_New_Checker_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(
                    "状態検証用として初期化してもよろしいですか？(既存のコードは全て破棄されます)", 
                    "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                InitialzeState();

                txtFullCode.Text = CheckerCode;
                txtCode.Text = "";
                MenuItem_CPluginMode.Checked = false;

                tabCodes.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Restores a saved script into the editor and returns whether no exception occurred; it
        /// clears the save path, and callers set it again themselves after a successful load.
        /// </summary>
        public bool LoadScript(string path)
        {
            bool success = false;

            try
            {
                CSScriptData scriptData = CSScriptData.DeSerializeScriptData(path);
                m_scriptSavePath = "";

                if (scriptData != null)
                {
                    // Resetting first means values the file does not carry come from the defaults
                    // rather than from the previous script.
                    InitialzeState();
                    InitializeCode(false);


                    ReferenceAssemblyList = new List<string>(scriptData.ReferenceAssemblies);
                    UsingCode = scriptData.UsingText;
                    txtFullCode.Text = scriptData.FullCodeText;
                    txtCode.Text = scriptData.CodeText;

                    MenuItem_AddHeader.Checked = scriptData.EnableHeader;
                    MenuItem_AddFooter.Checked = scriptData.EnableFooter;

                    m_showForm_Header.ViewText = scriptData.CodeHeader;
                    m_showForm_Footer.ViewText = scriptData.CodeFooter;


                    // Only the "CS2" script type carries C-plugin mode and C-plugin header and
                    // footer text; for other types the mode is turned off and those windows keep
                    // their current text.
                    if(scriptData.ScriptType=="CS2")
                    {
                        MenuItem_CPluginMode.Checked = scriptData.EnableCPluginMode;
                        m_showForm_Header_cp.ViewText = scriptData.CodeHeader_CPugin;
                        m_showForm_Footer_cp.ViewText = scriptData.CodeFooter_CPugin;
                    }
                    else
                    {
                        MenuItem_CPluginMode.Checked = false;
                    }

                    // Only a stored page of 0 or 1 is applied; any other value leaves the selected
                    // tab as InitializeCode left it.
                    if(0<=scriptData.ActivePages && scriptData.ActivePages<=1)
                        tabCodes.SelectedIndex = scriptData.ActivePages;
                }

                success = true;
            }
            catch (Exception)
            {
            }

            return success;
        }

        /// <summary>
        /// The dialog starts at the current script path when there is one; a failed load is turned
        /// into an exception so that one message covers all failures.
        /// </summary>
        private void MenuItem_Open_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = CSScriptData.ExtFilter;

                    if (!string.IsNullOrEmpty(m_scriptSavePath))
                        ofd.FileName = m_scriptSavePath;

                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        if(!LoadScript(ofd.FileName))
                            throw new Exception();

                        m_scriptSavePath = ofd.FileName;
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("スクリプトの読み込みに失敗しました.", "エラー"
                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }      

        }

        /// <summary>
        /// Collects every piece of editor state into a CSScriptData and writes it. With update
        /// false or no path a save dialog is shown, and canceling it returns without writing or
        /// changing the save path. Write failures reach the caller.
        /// </summary>
        public void SaveScript(string path, bool update)
        {
            CSScriptData scriptData = new CSScriptData()
            {
                ReferenceAssemblies = ReferenceAssemblyList.ToArray(),

                UsingText = UsingCode,
                FullCodeText = txtFullCode.Text,
                CodeText = txtCode.Text,

                EnableHeader = MenuItem_AddHeader.Checked,
                EnableFooter = MenuItem_AddFooter.Checked,

                CodeHeader = m_showForm_Header.ViewText,
                CodeFooter = m_showForm_Footer.ViewText,

                EnableCPluginMode = MenuItem_CPluginMode.Checked,

                CodeHeader_CPugin = m_showForm_Header_cp.ViewText,
                CodeFooter_CPugin = m_showForm_Footer_cp.ViewText,

                ActivePages = tabCodes.SelectedIndex
            };

            // Recorded to match the v4.0 compiler chosen in the constructor.
            scriptData.CompilerVersion = 4.0f;

            if (string.IsNullOrEmpty(path))
                update = false;

            if (!update)
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = CSScriptData.ExtFilter;
                    sfd.AddExtension = true;

                    if (!string.IsNullOrEmpty(path))
                        sfd.FileName = path;

                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        path = sfd.FileName;
                    }
                    else
                        return;
                }
            }

            // On success the written path becomes the current script path, so a later Save
            // overwrites this file.
            CSScriptData.SerializeScriptData(path, scriptData);

            m_scriptSavePath = path;
        }

        private void MenuItem_SaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                SaveScript(m_scriptSavePath, false);     
            }
            catch (Exception)
            {
                MessageBox.Show("スクリプトの保存に失敗しました.", "エラー"
                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
              
        }

        /// <summary>
        /// Overwrites the current file without asking; with no path yet, SaveScript falls back to
        /// the dialog.
        /// </summary>
        private void MenuItem_Save_Click(object sender, EventArgs e)
        {
            try
            {
                SaveScript(m_scriptSavePath, true);
            }
            catch (Exception)
            {
                MessageBox.Show("スクリプトの保存に失敗しました.", "エラー"
                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Only file drops are accepted; other data shows the no-drop cursor.
        /// </summary>
        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Only the first dropped file is used; files with other extensions are ignored
                // without a message.
                string path = ((string[])e.Data.GetData(DataFormats.FileDrop, false))[0];
                string ext = Path.GetExtension(path).ToLower();

                if (ext == ".cx" || ext == ".xml" || ext == ".txt")
                {
                    if (LoadScript(path))
                    {
                        m_scriptSavePath = path;
                    }
                    else
                        MessageBox.Show("スクリプトの読み込みに失敗しました.", "エラー"
                        , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Compiles twice: first in memory to find out what kind of plugin the script class is,
        /// then to dllPath with the same text, extended with CpluginRegisterCode for a C plugin.
        /// Returns false if either compile fails.
        /// </summary>
        private bool GeneratePlugin(string dllPath)
        {
            bool success = true;

            string text = GetCurrentCodeText();


            CompilerParameters cp = new CompilerParameters();
            cp.GenerateExecutable = false;
            cp.GenerateInMemory = true;
            cp.IncludeDebugInformation = false;
            SetReferencedAssemblies(cp);

            CompilerResults res = m_cscp.CompileAssemblyFromSource(cp, text);
            if (res.Errors.HasErrors)
                return false;

            // If the class cannot be created or has no Run method, no register code is added and
            // the DLL is compiled from the plain text.
            object obj = res.CompiledAssembly.CreateInstance(CommonNameSpace + "." + CodeClassName);
            if (obj != null && obj.GetType().GetMethod(CodeRunProcName) != null)
            {
                if (obj is IPXCPlugin)
                    text = text + Environment.NewLine + CpluginRegisterCode;
            }


            // Only the output settings change, so the second compile uses the same references as
            // the first.
            cp.GenerateInMemory = false;
            cp.OutputAssembly = dllPath;

            res = m_cscp.CompileAssemblyFromSource(cp, text);
            if (res.Errors.HasErrors)
                success = false;

            return success;
        }

        /// <summary>
        /// Rebuilds without the cache so the output box shows up-to-date errors, warns when
        /// building from the simplified tab, then asks where to write the DLL.
        /// </summary>
        private void MenuItem_GeneratePlugin_Click(object sender, EventArgs e)
        {
            try
            {
                var res = BuildCode(false);
                if (res.Errors.HasErrors)
                {
                    MessageBox.Show("ビルドに失敗しました.出力を中止します.", "エラー"
                        , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // The simplified template always has the same menu name, so every DLL made from
                // this tab gets the same menu entry; the user can stop here.
                if (tabCodes.SelectedIndex == 1)
                {
                    if (MessageBox.Show(
                        "注意!!" + Environment.NewLine
                        + "現在の編集対象(簡易形式)によるプラグインDLLは" + Environment.NewLine
                        + "プラグインメニューへの登録名が全て同じになります." + Environment.NewLine
                        + "※簡易形式のコード内容は一般形式へ変換可能." + Environment.NewLine +
                        Environment.NewLine + "プラグイン生成を続けますか？"
                        , "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)


                        return;
                }


                using (SaveFileDialog sfd = new SaveFileDialog())
                {

                    // The first save starts in the host's default plugin folder, and later saves
                    // are prefilled with the last DLL path.
                    if (string.IsNullOrEmpty(m_dllGenaratePath))
                        sfd.InitialDirectory = m_args.Host.Connector.System.DefaultPluginFolderPath;
                    else
                        sfd.FileName = m_dllGenaratePath;

                    sfd.Filter = @"dllファイル (*.dll)|*.dll|すべてのファイル (*.*)|*.*";
                    sfd.AddExtension = true;


                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        // The DLL path is remembered only after success; a failure is thrown into
                        // the shared error message.
                        if (GeneratePlugin(sfd.FileName))
                        {
                            m_dllGenaratePath = sfd.FileName;

                            MessageBox.Show("プラグインDLLとして保存しました.再起動後に有効になります.", "結果", MessageBoxButtons.OK);
                        }
                        else throw new Exception("");
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("プラグインDLLの生成に失敗しました.", "エラー"
                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Shows the non-modal header window; edits in it take effect on the next build because
        /// GetMonoClassCode reads its text then.
        /// </summary>
        private void MenuItem_EditHeader_Click(object sender, EventArgs e)
        {
            try
            {
                m_showForm_Header.Visible = true;
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_EditFooter_Click(object sender, EventArgs e)
        {
            try
            {
                m_showForm_Footer.Visible = true;
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_EditHeader_CPlugin_Click(object sender, EventArgs e)
        {
            try
            {
                m_showForm_Header_cp.Visible = true;
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_EditFooter_CPlugin_Click(object sender, EventArgs e)
        {
            try
            {
                m_showForm_Footer_cp.Visible = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Overwrites the full tab with the expanded simplified code, without the using lines and
        /// namespace, which GetCurrentCodeText adds anyway, then shows the full tab.
        /// </summary>
        private void MenuItem_FeedbackCode_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("一般形式のコードは全て上書きされます.よろしいですか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;

                txtFullCode.Text = GetMonoClassCode();

                txtFullCode.SelectionStart = txtFullCode.Text.Length;
                tabCodes.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Puts one tab in front of every line touched by the selection, then selects those whole
        /// lines. A selection that ends exactly at the start of a line also indents that line.
        /// </summary>
        private void TabRight(TextBox text)
        {
            int st = text.SelectionStart;
            int len = text.SelectionLength;
            int end = st + len;

            // Rows come back one-based, so 1 is subtracted to index the Lines array.
            int line_st = GetRowIndex(text, st) - 1;
            int line_end = GetRowIndex(text, end) - 1;

            string[] lines = text.Lines;

            for (int i = line_st; i <= line_end; i++)
                lines[i] = "\t" + lines[i];

            // Setting Lines rebuilds the whole text, which loses the old selection, so it is
            // recomputed below from line starts.
            text.Lines = lines;

            text.SelectionStart = text.GetFirstCharIndexFromLine(line_st);
            // The start of the next line bounds the selection; on the last line this gives -1 and
            // the selection runs to the end of the text.
            int p = text.GetFirstCharIndexFromLine(line_end + 1);
            text.SelectionLength = (p >= 0) ? p - 1 - text.SelectionStart : text.TextLength - text.SelectionStart;
            
            text.ScrollToCaret();
        }

        /// <summary>
        /// Removes one level of indent from each selected line: a single leading tab, or up to four
        /// leading spaces, stopping at the first non-space. For example, six spaces before "x"
        /// leave two.
        /// </summary>
        private void TabLeft(TextBox text)
        {
            int st = text.SelectionStart;
            int len = text.SelectionLength;
            int end = st + len;

            int line_st = GetRowIndex(text, st) - 1;
            int line_end = GetRowIndex(text, end) - 1;

            string[] lines = text.Lines;

            const int spaceTab = 4;
            int offset = 0;

            // Empty lines and lines that do not start with a tab or a space are left as they are.
            for (int i = line_st; i <= line_end; i++)
            {
                string line = lines[i];

                if (line.Length > 0)
                {
                    if (line[0] == '\t')
                    {
                        line = line.Remove(0, 1);
                        offset++;
                    }
                    else if (line[0] == ' ')
                    {
                        for (int c = 0; c < spaceTab; c++)
                        {
                            line = line.Remove(0, 1);
                            offset++;

                            if (line.Length <= 0 || line[0] != ' ')
                                break;
                        }
                    }

                    lines[i] = line;
                }


            }

            text.Lines = lines;


            text.SelectionStart = text.GetFirstCharIndexFromLine(line_st);
            int p = text.GetFirstCharIndexFromLine(line_end + 1);
            text.SelectionLength = (p >= 0) ? p - 1 - text.SelectionStart : text.TextLength - text.SelectionStart;

            text.ScrollToCaret();
        }

        /// <summary>
        /// Works on the active tab; with no active text box the call throws and is ignored here.
        /// </summary>
        private void MenuItem_TabRight_Click(object sender, EventArgs e)
        {
            try
            {
                var activeText = ActiveCodeText;
                TabRight(activeText);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_TabLeft_Click(object sender, EventArgs e)
        {
            try
            {
                var activeText = ActiveCodeText;
                TabLeft(activeText);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the caret position as a row in the assembled source: the using line count is
        /// always added, and the simplified tab adds 20 more plus the header's line count when the
        /// header menu is checked.
        /// </summary>
        private void SetRowColumn(TextBox text)
        {
            int row = GetRowIndex(text, -1);
            int col = GetColumnIndex(text, -1);

            int offset = 0;
            if (EditCode == EditCodeType.MonoClass)
            {
                if (MenuItem_AddHeader.Checked)
                    offset += m_showForm_Header.ViewTextLines;

                offset += 20;
            }


            // For example, with 3 using lines and the caret on row 5: the full tab shows 8, and
            // the simplified tab with the header unchecked shows 5 + 3 + 20 = 28.
            row = row + m_usingLines + offset;
            lblRowColumn.Text = row.ToString() + " 行 / " + col.ToString() + " 文字";
        }


        /// <summary>
        /// Caret moves by mouse or key in either editor refresh the position label.
        /// </summary>
        private void txtFullCode_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                SetRowColumn(txtFullCode);
            }
            catch (Exception)
            {
            }
        }

        private void txtFullCode_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                SetRowColumn(txtFullCode);
            }
            catch (Exception)
            {
            }
        }

        private void txtCode_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                SetRowColumn(txtCode);
            }
            catch (Exception)
            {
            }
        }

        private void txtCode_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                SetRowColumn(txtCode);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles the plugin data list window; it was created with user close disabled, so this
        /// menu item is how it is hidden again.
        /// </summary>
        private void MenuItem_PluginHelp_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_helpView != null)
                    m_helpView.Visible = !m_helpView.Visible;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Inserts the pasted name at the caret of the active tab, replacing any selected text.
        /// </summary>
        void Event_ElementPasted(object sender, DllElementView.PasteEventArgs e)
        {
            try
            {
                ActiveCodeText.Paste(e.PasteText);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SampleCode_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_sampleView != null)
                    m_sampleView.Visible = !m_sampleView.Visible;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hiding the main form also hides the help, sample and normal header and footer windows,
        /// so none stay on screen alone.
        /// </summary>
        private void CSScriptForm_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this.Visible)
                {
                    m_helpView.Visible = false;
                    m_sampleView.Visible = false;
                    m_showForm_Header.Visible = false;
                    m_showForm_Footer.Visible = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs word completion on the active tab, using the words loaded by InitialzeState.
        /// </summary>
        private void MenuItem_TextComplete_Click(object sender, EventArgs e)
        {
            try
            {
                TextBox target = ActiveCodeText;
                m_wordComplete.CompleteText(target);
            }
            catch(Exception)
            {
            }
        }

        #endregion

        #region リソース管理

        /// <summary>
        /// Closes and drops the helper windows and the compiler before the designer components,
        /// whatever the value of disposing; each field is nulled after release so a second call
        /// skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_sampleView != null)
            {
                m_sampleView.Close();
                m_sampleView = null;
            }

            if(m_helpView!=null)
            {
                m_helpView.Close();
                m_helpView = null;
            }

            if (m_showForm_Header != null)
            {
                m_showForm_Header.Dispose();
                m_showForm_Header = null;
            }

            if (m_showForm_Footer != null)
            {
                m_showForm_Footer.Dispose();
                m_showForm_Footer = null;
            }
            
            if (m_cscp != null)
            {
                m_cscp.Dispose();
                m_cscp = null;
            }      

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion


    }
}
