/*
 * Reorders the materials of the model open in the PMX editor to follow a list of material names
 * read from a Shift_JIS text file. Run gathers the host connectors and the editable PMX state,
 * lets the user pick the text file, reads its distinct lines, and turns each name into a current
 * material index. Any material not named is appended after the listed ones in its existing order.
 * The full permutation is then applied to PMX.Material and pushed back to the editor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using System.Windows.Forms;

namespace SortMaterialFromTxt
{
    /// <summary>
    /// スクリプトプラグインのメインクラス
    /// </summary>
    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        // Host
        public IPEPluginHost host;

        // Builder
        public IPEBuilder builder;

        // ShotBuilder
        public IPEShortBuilder bd;

        // Connecter
        public IPEConnector connect;

        //PEExtend用のアドレスを格納する変数
        public IPEXPmd pex;
        /// <summary>
        /// Editable copy of the current model; every sort step reads and changes this object, and
        /// nothing reaches the editor until Update sends it back.
        /// </summary>
        public IPXPmx PMX;
        public IPEPmd PMD;
        public IPEFormConnector Form;
        public PEPlugin.View.IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;

        /// <summary>
        /// コンストラクタ<br />
        /// プラグインオプションをここで設定する。
        /// </summary>
        public CSScriptClass()
        {
            m_option = new PEPluginOption(false, true, "[MATERIAL] 材質をテキストファイルの順に並べ替えする。");
        }

        /// <summary>
        /// 実行時に呼ばれる関数<br />
        /// スクリプトプラグインのメインとなるコードを記述する。
        /// </summary>
        /// <param name="args">プラグインが起動した状況に応じた引数</param>
        public override void Run(IPERunArgs args)
        {
            try
            {
                host = args.Host;
                builder = host.Builder;
                bd = host.Builder.SC;
                connect = host.Connector;
                pex = connect.Pmd.GetCurrentStateEx();

                PMD = connect.Pmd.GetCurrentState();
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                PMDView = connect.View.PMDView;

                // Initialize must come first because it creates the OrderList field and sets
                // ImportFileName, which ImportFile reads; cancelling the dialog throws and jumps
                // to the catch before anything is changed.
                Initialize();
                ImportFile();
                // The local OrderList hides the field of the same name: the field holds the file's
                // names, and the local holds their material indices.
                List<int> OrderList = GetOrderList(this.OrderList);
                // This points at the same list object rather than copying it, so the indices added
                // below extend OrderList itself. For example, with materials A,B,C,D and file
                // lines C,X,A, the list is [2,0] (X matches nothing), then grows to [2,0,1,3].
                List<int> TempOrderList = OrderList;
                for (int i = 0; i < PMX.Material.Count; i++)
                {
                    if (!OrderList.Contains(i))
                    {
                        TempOrderList.Add(i);
                    }
                }
                // The count check guards against a list that is not a full permutation before any
                // material is moved.
                if (TempOrderList.Count==PMX.Material.Count)
                {
                    OrderMaterial(TempOrderList);
                    Update();
                    MessageBox.Show(ImportFileName+"から材質の並び替えを行いました。");
                }
                else
                {
                    throw new Exception("並び替えリストの個数が不一致です。");
                }
            }
            catch (Exception r)
            {
                // Errors thrown before OrderMaterial leave the model as it was, since the changes
                // are only sent back in Update.
                MessageBox.Show(r.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        string FilePath;
        string DirectoryName;
        string ModelFileName;

        string ImportFileName;
        string ExportFileName;
        /// <summary>
        /// Distinct lines of the selected text file, in file order, each expected to be a material
        /// name.
        /// </summary>
        List<string> OrderList; //テキスト内容
        public void Initialize()
        {
            OrderList = new List<string>();
            FilePath = PMX.FilePath;
            DirectoryName = System.IO.Path.GetDirectoryName(FilePath);
            ModelFileName = System.IO.Path.GetFileName(FilePath);
            // Default suggestion for the dialog; the user may choose any other .txt file.
            ImportFileName = DirectoryName +"\\materialsort.txt";
            ExportFileName = DirectoryName + "\\materialsort.txt";

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.FileName = ImportFileName;
            ofd.InitialDirectory = DirectoryName;//最初に表示を始めるディレクトリ
            ofd.Filter = "テキストファイル(*.txt)|*.txt";//ファイル指定のフィルタ（「{使われる名前}|{ファイル指定のフィルタ}」を縦棒で続ける）
            ofd.Title = "並べ替え順を定義したファイルを選択してください。";//上のテキストボックスの上に出るメッセージ
            ofd.CheckFileExists = true;//もし存在しないファイルが指定された場合は警告を出す
            ofd.CheckPathExists = true;//もし存在しないディレクトリが指定された場合も警告を出す
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                ImportFileName = ofd.FileName;
            }
            else
            {
                throw new Exception("並べ替え用ファイルを選択してください。");
            }
        }
        public List<int> GetMaterialList()
        {
            List<int> MaterialList = new List<int>();
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                MaterialList.Add(i);
            }
            return MaterialList;
        }
        public void OrderMaterial(List<int> MaterialOrderList)
        {
            // MaterialOrderList[i] is the old index of the material that should end up at position
            // i.
            if (MaterialOrderList.Count == PMX.Material.Count)
            {
                // The materials are first collected into a separate list because writing into
                // PMX.Material in place would overwrite entries still to be read. For example,
                // with order [2,0,1], setting slot 0 to old material 2 first would lose old
                // material 0 before slot 1 could take it.
                List<PEPlugin.Pmx.IPXMaterial> TempMaterialList = new List<PEPlugin.Pmx.IPXMaterial>(PMX.Material.Count);
                for (int i = 0; i < MaterialOrderList.Count; i++)
                {
                    TempMaterialList.Add(PMX.Material[MaterialOrderList[i]]);
                }
                for (int i = 0; i < TempMaterialList.Count; i++)
                {
                    PMX.Material[i] = TempMaterialList[i];
                }
            }
            else
            {
                throw new Exception("並び順リストが不正です。");
            }
        }
        public List<int> GetOrderList(List<string> List)
        {
            List<int> Orders = new List<int>();
            for (int i = 0; i < List.Count; i++)
            {
                // With the default e=0, an unknown name gives -1 and is skipped instead of
                // throwing, so stray or empty lines in the file are ignored.
                int c = GetMaterialIndex(List[i]);
                if (c >= 0)
                {
                    Orders.Add(c);
                }
            }
            return Orders;
        }
        public void CreateOrderList()//OrderListを作る
        {
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                // Collects every material name in current order, which ExportFile can then write
                // out as a starting file.
                OrderList.Add(PMX.Material[i].Name);
            }
        }
        public void ExportFile()
        {
            // An existing file is never overwritten; it raises an error instead.
            if (!System.IO.File.Exists(ExportFileName))
            {
                List<string> List = OrderList.Distinct().ToList();
                System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
                System.IO.StreamWriter sw =
                    new System.IO.StreamWriter(ExportFileName, true, enc);
                for (int i = 0; i < List.Count; i++)
                {
                    sw.WriteLine(List[i]);
                }
                sw.Close();
            }
            else
            {
                throw new Exception(ExportFileName + "が既に存在します。");
            }
        }
        public void ImportFile()
        {
            if (System.IO.File.Exists(ImportFileName))
            {
                List<string> List = new List<string>();
                System.Text.Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
                System.IO.StreamReader sr = new System.IO.StreamReader(ImportFileName, enc);
                // Peek returns -1 at end of stream, so every line, including empty ones, is read.
                while (sr.Peek() >= 0)
                {
                    // 1行の読み込みを行う
                    List.Add(sr.ReadLine());
                }
                sr.Close();
                // Duplicate lines are removed, so a name cannot claim two positions in the order.
                OrderList = List.Distinct().ToList();
            }
            else
            {
                throw new Exception(ImportFileName + "が見つかりません。");
            }
        }
        public void Update()
        {
            // The edited PMX goes back to the host first; then the list form and the view are
            // refreshed so they show the new order.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }
        public int GetMaterialIndex(string MaterialName, int e=0)
        {
            for (int i = 0; i < PMX.Material.Count; i++)
            {
                // Names are compared exactly and the first match wins. If two materials share a
                // name, only the first can be placed by the file, and the other is appended later
                // with the unlisted ones.
                if (PMX.Material[i].Name == MaterialName)
                {
                    return i;
                }
            }
            // A nonzero e turns a missing name into an exception instead of -1.
            if (e == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(MaterialName + "材質が存在しません。");
            }
        }
    }
}
