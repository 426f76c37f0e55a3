/*
 * Reorders the joints of the model open in the PMX editor to follow a list of joint names read
 * from a Shift_JIS text file the user picks. Run caches host connectors and the current PMX state,
 * then calls Initialize, ImportFile, GetOrderList and OrderJoint in that order, because each step
 * reads the fields or list the step before it filled. Joints not named in the file keep their
 * relative order after the listed ones. Update then pushes the edited model back to the editor.
 * Any exception is shown to the user as a warning dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using PEPlugin.Form;

using System.Windows.Forms;
using System.IO;

namespace SortJointFromTxt
{
    public class CSScriptClass : PEPluginClass
    {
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
        /// Joint names from the text file, without duplicates, in file order; Initialize resets it
        /// and ImportFile fills it.
        /// </summary>
        List<string> OrderList;

        public CSScriptClass()
        {
            m_option = new PEPluginOption(
                false,
                true,
                "[Joint] Jointをテキストファイルの順に並べ替えする。"
                );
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
                
                // Initialize must run first: it sets ImportFileName, which ImportFile reads.
                Initialize();
                ImportFile();
                List<int> OrderListIndex = GetOrderList(OrderList);
                // This is the same list object as OrderListIndex, not a copy, so the appends below
                // extend the index list itself.
                List<int> TotalOrderList = OrderListIndex;
                // With joints A,B,C,D and file lines C,A,C,X, the indices are 2,0 (the repeated C
                // was dropped and X skipped); this loop appends 1 and 3, giving 2,0,1,3, which is
                // the order C,A,B,D.
                for (int i = 0; i < PMX.Joint.Count; i++)
                {
                    if (!OrderListIndex.Contains(i))
                    {
                        TotalOrderList.Add(i);
                    }
                }
                // The permutation is applied only if it has exactly one entry per joint.
                if (TotalOrderList.Count == PMX.Joint.Count)
                {
                    OrderJoint(TotalOrderList);
                    Update();
                    MessageBox.Show(ImportFileName+"からJointの並び替えを行いました。");
                }
                else
                {
                    throw new Exception("並び替えリストの個数が不一致です。");
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public void Initialize()
        {
            OrderList = new List<string>();
            FilePath = PMX.FilePath;
            DirectoryName = Path.GetDirectoryName(FilePath);
            ModelFileName = Path.GetFileName(FilePath);
            // The import and export defaults are the same file name, jointsort.txt, in the model's
            // folder.
            ImportFileName = DirectoryName + @"\jointsort.txt";
            ExportFileName = DirectoryName + @"\jointsort.txt";
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.FileName = ImportFileName;
            dialog.InitialDirectory = DirectoryName;
            dialog.Filter = "テキストファイル(*.txt)|*.txt";
            dialog.Title = "並べ替え順を定義したファイルを選択してください。";
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            // Cancelling the dialog throws, so Run stops before any joint is changed.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                ImportFileName = dialog.FileName;
            }
            else
            {
                throw new Exception("並べ替え用ファイルを選択してください。");
            }
        }

        /// <summary>
        /// Returns the indices 0 to Count-1 in their current order.
        /// </summary>
        public List<int> GetJointList()
        {
            List<int> JointList = new List<int>();
            for (int i = 0; i < PMX.Joint.Count; i++)
            {
                JointList.Add(i);
            }
            return JointList;
        }

        /// <summary>
        /// OrderList must hold one index per joint. New position i receives the joint that was at
        /// OrderList[i].
        /// </summary>
        public void OrderJoint(List<int> OrderList)
        {
            if (OrderList.Count == PMX.Joint.Count)
            {
                // References are collected before any write. Assigning in place would overwrite
                // slots that later entries still need to read.
                List<IPXJoint> InpJoint = new List<IPXJoint>(PMX.Joint.Count);
                for(int i = 0; i < OrderList.Count; i++)
                {
                    InpJoint.Add(PMX.Joint[OrderList[i]]);
                }
                for (int i = 0; i < InpJoint.Count; i++)
	            {
                    PMX.Joint[i] = InpJoint[i];
	            }
            }
            else
            {
                throw new Exception("並び順リストが不正です。");
            }
        }

        /// <summary>
        /// Maps names to current joint indices. Names with no matching joint are skipped silently,
        /// because GetJointIndex is called with err 0 and returns -1 for them.
        /// </summary>
        public List<int> GetOrderList(List<string> List)
        {
            List<int> OrderList = new List<int>();
            for (int i = 0; i < List.Count; i++)
            {
                int JointIndex = GetJointIndex(List[i]);
                if (JointIndex >= 0)
                {
                    OrderList.Add(JointIndex);
                }
            }
            return OrderList;
        }

        /// <summary>
        /// Appends every joint name in model order. The list is not cleared first.
        /// </summary>
        public void CreateOrderList()
        {
            for (int i = 0; i < PMX.Joint.Count; i++)
            {       
                OrderList.Add(PMX.Joint[i].Name);
            }
        }

        /// <summary>
        /// Writes the distinct names one per line in Shift_JIS. It refuses to overwrite an existing
        /// file, so the append flag only matters for a file created at that moment.
        /// </summary>
        public void ExportFile()
        {
            if (!File.Exists(ExportFileName))
            {
                List<string> ExportJointList = OrderList.Distinct().ToList();
                Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");
                StreamWriter writer = new StreamWriter(ExportFileName, true, sjisEnc);
                for (int i = 0; i < ExportJointList.Count; i++)
                {
                    writer.WriteLine(ExportJointList[i]);
                }
                writer.Close();
            }
            else
            {
                throw new Exception(ExportFileName + "が既に存在します。");
            }
        }

        public void ImportFile()
        {
            if (File.Exists(ImportFileName))
            {
                List<string> ImportJointList = new List<string>();
                Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");
                StreamReader reader = new StreamReader(ImportFileName, sjisEnc);
                // Reads until Peek reports end of stream, so a trailing empty line is still read
                // as an empty name.
                while (reader.Peek() >= 0)
                {
                    ImportJointList.Add(reader.ReadLine());
                }
                reader.Close();
                // Distinct keeps the first occurrence of each name, so a repeated line has no
                // effect on the order.
                OrderList = ImportJointList.Distinct().ToList();
            }
            else
            {
                throw new Exception(ImportFileName + "が見つかりません。");
            }
        }

        /// <summary>
        /// Commits the edited PMX to the editor first, then refreshes the editor's lists and the
        /// model view so they show the new joint order.
        /// </summary>
        public void Update()
        {
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }

        /// <summary>
        /// Returns the first joint with this exact name. If two joints share a name, later ones are
        /// never found here.
        /// </summary>
        public int GetJointIndex(string Name, int err = 0)
        {
            for (int i = 0; i < PMX.Joint.Count; i++)
            {
                if (PMX.Joint[i].Name == Name)
                {
                    return i;
                }
            }
            // If the name is missing, err 0 returns -1 and any other value throws.
            if (err == 0)
            {
                return -1;
            }
            else
            {
                throw new Exception(Name + " Jointが存在しません。");
            }
        }
    }
    
}
