/*
 * Reorders the bones of the current PMX model to follow a list of bone names read from a text
 * file. Run fetches the host objects. Initialize asks the user for the file, and ImportFile reads
 * its distinct lines into OrderList. GetOrderList then turns those names into bone indices, and
 * bones the file does not name are appended in their current order. OrderBone rewrites the bone
 * list, and Update hands the model back to the editor. Any exception along the way ends the run
 * and is shown as a warning message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.Vme;
using PEPlugin.Form;
using PEPlugin.View;

namespace SortBoneFromTxt
{
    public class CSScriptClass : PEPluginClass
    {
        /// <summary>
        /// Host handles are filled at the start of each Run, and the other methods read PMX and
        /// connect from them.
        /// </summary>
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public IPEXPmd pex;
        public IPXPmx PMX;
        public IPEPmd PMD;
        public IPEFormConnector Form;
        public IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;

        string FilePath;
        string DirectoryName;
        string ModelFileName;
        string ImportFileName;
        string ExportFileName;

        /// <summary>
        /// Holds the bone names in file order, with duplicate lines removed by ImportFile.
        /// </summary>
        List<string> OrderList;

        public CSScriptClass()
        {
            //このメソッド内のみ、プラグイン生成時に1回呼ばれます
            //実行タイプ、プラグインメニューへの登録文字列の設定を行います
            m_option = new PEPluginOption(false, true, "[BONE] ボーンをテキストファイルの順に並べ替えする。");
        }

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

                // Initialize has to come before ImportFile because it sets the path that
                // ImportFile reads. A cancelled dialog throws here, before the model is touched.
                Initialize();

                ImportFile();

                List<int> ids = GetOrderList(OrderList);
                // ol is the same list object as ids, so the loop appends to ids itself. Example:
                // with bones A,B,C,D and file lines C, A, X, ids is [2,0] because X is skipped.
                // Indices 1 and 3 are then appended, giving [2,0,1,3].
                List<int> ol = ids;
                for(int i=0; i<PMX.Bone.Count; i++)
                {
                    if (!ids.Contains(i))
                    {
                        ol.Add(i);
                    }
                }

                // A list whose length differs from the bone count is not applied; the exception
                // goes to the catch below.
                if(ol.Count == PMX.Bone.Count)
                {
                    OrderBone(ol);
                    Update();
                    System.Windows.Forms.MessageBox.Show(ImportFileName+"からボーンの並び替えを行いました。");
                }
                else
                {
                    throw new Exception("並び替えリストの個数が不一致です。");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        public void Initialize()
        {
            OrderList = new List<string>();
            FilePath = (string)PMX.FilePath;
            DirectoryName = System.IO.Path.GetDirectoryName(FilePath);
            ModelFileName = System.IO.Path.GetFileName(FilePath);
            // Import and export both default to bonesort.txt in the model's folder, and the dialog
            // opens there.
            ImportFileName = DirectoryName + @"\bonesort.txt";
            ExportFileName = DirectoryName + @"\bonesort.txt";

            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.FileName = ImportFileName;
            //オープンするファイルの存在するフォルダを指定する
            ofd.InitialDirectory = DirectoryName;

            //[ファイルの種類]ボックスの選択肢を指定
            ofd.Filter = "テキストファイル(*.txt)|*.txt";
            //タイトルを設定する
            ofd.Title = "並べ替え順を定義したファイルを選択してください。";
            //ファイルが実際に存在するかを確認してから閉じる
            ofd.CheckFileExists = true;
            //存在しないパスが指定されたとき警告を表示する
            ofd.CheckPathExists = true;
            if(ofd.ShowDialog()== System.Windows.Forms.DialogResult.OK)
            {
                ImportFileName = ofd.FileName;
            }
            else
            {
                throw new Exception("並べ替え用ファイルを選択してください。");
            }
        }

        public List<int> GetBoneList()
        {
            List<int> ids = new List<int>();
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                ids.Add(i);
            }
            return ids;
        }

        /// <summary>
        /// BoneOrderList[i] is the old index of the bone that ends up at position i. Bone
        /// references are all copied out first and only then written back, because writing in place
        /// would overwrite bones still to be read.
        /// </summary>
        public void OrderBone(List<int> BoneOrderList)
        {
            if (BoneOrderList.Count == PMX.Bone.Count)
            {
                List<IPXBone> boneList = new List<IPXBone>(PMX.Bone.Count);
                for (int i = 0; i < BoneOrderList.Count; i++)
                {
                    boneList.Add(PMX.Bone[BoneOrderList[i]]);
                }
                for (int i = 0; i < boneList.Count; i++)
                {
                    PMX.Bone[i] = boneList[i];
                }
            }
            else
            {
                throw new Exception("並び順リストが不正です。");

            }
        }

        /// <summary>
        /// Names with no matching bone are dropped, since GetBoneIndex returns -1 with its default
        /// e.
        /// </summary>
        public List<int> GetOrderList(List<string> List)
        {
            List<int> ids = new List<int>();
            for(int i=0; i<List.Count; i++)
            {
                int id = GetBoneIndex(List[i]);
                if(id >= 0)
                {
                    ids.Add(id);
                }

            }
            return ids;
        }

        public void CreateOrderList()
        {
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                OrderList.Add(PMX.Bone[i].Name);

            }
        }

        public void ExportFile()
        {
            // Writes only when the file is absent, so append mode always starts a new file.
            if (!System.IO.File.Exists(ExportFileName))
            {
                List<string> lines = OrderList.Distinct().ToList();

                System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
                System.IO.StreamWriter sw = new System.IO.StreamWriter(ExportFileName, true, sjisEnc);
                for (int i=0; i<lines.Count; i++)
                {
                    sw.WriteLine(lines[i]);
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
                List<string> lines = new List<string>();

                System.Text.Encoding sjisEnc = System.Text.Encoding.GetEncoding("Shift_JIS");
                System.IO.StreamReader sr = new System.IO.StreamReader(ImportFileName, sjisEnc);
                // Reads lines until Peek reports end of stream. Distinct keeps the first
                // occurrence of each repeated line. Blank lines remain and are dropped later
                // unless a bone has an empty name.
                while (sr.Peek() >= 0)
                {
                    lines.Add(sr.ReadLine());
                }
                sr.Close();
                OrderList = lines.Distinct().ToList();
            }
            else
            {
                throw new Exception(ImportFileName + "が見つかりません。");
            }
        }

        public void Update()
        {
            // The edited model is pushed to the host first; the bone list and view are then
            // refreshed to show the new order.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(PEPlugin.Pmd.UpdateObject.Bone);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }

        /// <summary>
        /// Linear search returning the first bone whose name matches exactly. With e at 0 a missing
        /// name gives -1, and any other e makes it throw instead.
        /// </summary>
        public int GetBoneIndex(string BoneName, int e = 0)
        {
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Name == BoneName)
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
                throw new Exception(BoneName + "ボーンが存在しません。");
            }
        }

    }
}
