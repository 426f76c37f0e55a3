/*
 * Collects the name of every morph in the PMX model open in the editor and writes those names, one
 * per line in Shift_JIS, to morphsort.txt in the model's folder. The file is written only if it
 * does not already exist. Run fills the host and editor handles, then calls Initialize,
 * CreateOrderList and ExportFile in that order, and shows any exception from them in a warning
 * dialog. ImportFile, GetOrderList, OrderMorph and Update are not called from Run; together they
 * form the reverse path: read names, map them to indices, reorder the morphs and refresh the
 * editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;

using INT = System.Int32;
using FLOAT = System.Single;

namespace SortMorphToTxt
{
    public class CSScriptClass : PEPlugin.PEPluginClass
    {

        // グローバル変数。
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public IPEXPmd pex;
        public IPXPmx PMX;
        public IPEPmd PMD;
        public PEPlugin.Form.IPEFormConnector Form;
        public IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;

        private string FilePath;
        private string DirectoryName;
        private string ModelFileName;
        private string ImportFileName;
        private string ExportFileName;

        /// <summary>
        /// Morph names in display order, filled by CreateOrderList or replaced by ImportFile;
        /// Initialize must create it before either is used.
        /// </summary>
        private List<string> OrderList;

        // コンストラクタ。
        public CSScriptClass()
            : base()
        {
            // プラグインオプション情報
            m_option = new PEPluginOption(
                false,                          // ビューの更新要求が必要になる場合は true
                true,                          // プロジェクトが変更される場合は true
                "[MORPH] モーフを並べ替えるテキストファイルを作成する。");      // 最初のメニュー以下に表示される文字列(nullで非表示)
        }

        // 実行。
        public override void Run(IPERunArgs args)
        {

            try
            {

                host = args.Host;
                builder = host.Builder;	// Pmdに対して色々できる SDK
                bd = host.Builder.SC;	// 行列計算系SDK
                connect = host.Connector;	// ツールアシスト系SDK
                pex = connect.Pmd.GetCurrentStateEx();	// 編集中のモデルデータ（表示モデルデータ）
                PMD = connect.Pmd.GetCurrentState();
                PMX = connect.Pmx.GetCurrentState();	// 編集中のモデルデータ（表示モデルデータ）
                Form = connect.Form;	// Pmdエディタのフォーム
                PMDView = connect.View.PMDView;	// pmdエディタのビュー（OpenGL）

                // Order matters: Initialize creates OrderList and the file paths that
                // CreateOrderList and ExportFile rely on.
                Initialize();

                CreateOrderList();

                ExportFile();



            }
            catch (Exception e)
            {
                // Any failure, including an existing output file, ends the run with just this
                // dialog, and nothing is written.
                System.Windows.Forms.MessageBox.Show(e.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }


        }






        // このプラグインの初期設定を行う。
        public void Initialize()
        {

            OrderList = new List<string>();

            FilePath = PMX.FilePath;
            DirectoryName = Path.GetDirectoryName(FilePath);
            ModelFileName = Path.GetFileName(FilePath);

            // Import and export use the same path, so a file written here is the one ImportFile
            // would read back.
            ImportFileName = DirectoryName + @"\morphsort.txt";
            ExportFileName = DirectoryName + @"\morphsort.txt";

        }




        // リストを取得する。
        public List<INT> GetMorphList()
        {

            List<INT> MorphList = new List<INT>();

            for (INT i = 0; i < PMX.Morph.Count; i++)
            {
                MorphList.Add(i);
            }

            return MorphList;

        }



        // 表示順を変更する。
        public void OrderMorph(List<INT> MorphOrderList)
        {

            // リストの個数が来したの登録数と一致する場合
            if (MorphOrderList.Count == PMX.Morph.Count)
            {

                List<IPXMorph> MorphList = new List<IPXMorph>(PMX.Morph.Count);

                // 変更後の表示順どおりに新リストに登録。
                for (INT i = 0; i < MorphOrderList.Count; i++)
                {
                    // Position i takes the morph whose old index is MorphOrderList[i]; with morphs
                    // A,B,C and order [2,0,1] the new list is C,A,B.
                    MorphList.Add(PMX.Morph[MorphOrderList[i]]);
                }

                // この新リストの値で旧リストを上書き。
                for (INT i = 0; i < MorphList.Count; i++)
                {
                    // The reordered morphs are staged in a separate list first, so overwriting
                    // PMX.Morph in place never reads a slot that was already replaced.
                    PMX.Morph[i] = MorphList[i];
                }

            }
            else
            {
                // Thrown when the count differs, for example after GetOrderList has dropped names
                // that have no matching morph.
                throw new Exception("並び順リストが不正です。");
            }
        }



        // 並び順リストを取得する。
        public List<INT> GetOrderList(List<string> List)
        {

            List<INT> OutputList = new List<int>();

            for (INT j = 0; j < List.Count; j++)
            {

                INT id = GetMorphIndex(List[j]);

                // Names with no matching morph return -1 and are skipped, so the result can be
                // shorter than the morph count.
                if (id >= 0)
                {
                    OutputList.Add(id);
                }

            }

            return OutputList;

        }





        // 並び順リストを作成する。
        public void CreateOrderList()
        {

            for (INT i = 0; i < PMX.Morph.Count; i++)
            {

                OrderList.Add(PMX.Morph[i].Name);

            }


        }



        // テキストファイルに出力する。
        public void ExportFile()
        {

            if (!File.Exists(ExportFileName))
            {

                // Distinct keeps the first occurrence of each name in its original order; for
                // names A,B,A it writes A,B, so the file can have fewer lines than there are
                // morphs.
                List<string> OutputList = OrderList.Distinct().ToList();


                Encoding enc = Encoding.GetEncoding("Shift_JIS");

                // Append mode is set, but the existence check above means the file is always newly
                // created here.
                StreamWriter sw = new StreamWriter(ExportFileName, true, enc);

                for (INT i = 0; i < OutputList.Count; i++)
                {

                    sw.WriteLine(OutputList[i]);

                }

                sw.Close();


                System.Windows.Forms.MessageBox.Show("モーフ並べ替え用に" + System.Environment.NewLine + ExportFileName + "を出力しました。");


            }
            else
            {
                throw new Exception(ExportFileName + "が既に存在します。");
            }



        }


        // テキストファイルから読み込む。
        public void ImportFile()
        {

            if (File.Exists(ImportFileName))
            {

                List<string> InputList = new List<string>();

                Encoding enc = Encoding.GetEncoding("Shift_JIS");

                StreamReader sr = new StreamReader(ImportFileName, enc);

                while (sr.Peek() >= 0)
                {
                    InputList.Add(sr.ReadLine());
                }

                sr.Close();



                // Duplicate lines are collapsed in the same way as on export, keeping first
                // occurrences.
                OrderList = InputList.Distinct().ToList();

            }
            else
            {
                throw new Exception(ImportFileName + "が見つかりません。");
            }

        }




        // モデルの状態を更新する。
        public void Update()
        {

            // モデルデータの変更を検知させるため、モデルデータを更新します。
            connect.Pmx.Update(PMX);

            // PMD エディタのリストビューを更新します。
            connect.Form.UpdateList(UpdateObject.All);

            // ビュー上に表示されているモデルの状態を更新します。
            connect.View.PMDView.UpdateModel();

            // ビューを再描画します。
            connect.View.PMDView.UpdateView();

        }






        /// <summary>
        /// Returns the index of the first morph with this exact name, so duplicate names always
        /// resolve to the lowest index. When e is 0, a missing name gives -1; when e is any other
        /// value, it throws.
        /// </summary>
        public INT GetMorphIndex(string MorphName, INT e = 0)
        {

            for (INT i = 0; i < PMX.Morph.Count; i++)
            {

                if (PMX.Morph[i].Name == MorphName)
                {
                    return i;
                }

            }


            if (e == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(MorphName + "モーフが存在しません。");
            }
            

        }




















    }
}
