/*
 * Builds a text file listing the model's joint names, one per line, so their order can be edited
 * by hand. Run caches the host connectors and the current PMX model. Initialize must run first to
 * create OrderList and set the paths. CreateOrderList then fills OrderList with the joints in
 * model order, and ExportFile writes it to jointsort.txt beside the model. The other methods work
 * in reverse: ImportFile reloads names into OrderList, GetOrderList turns them into joint indices,
 * OrderJoint rearranges PMX.Joint to match, and Update pushes the changed model back to the
 * editor.
 */
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;
using PEPlugin.SDX;
using PEPlugin.View;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Text;

namespace SortJointToTxt
{
	public class CSScriptClass : PEPlugin.PEPluginClass
	{
		public CSScriptClass() : base()
		{
			//プラグインオプション初期化
			m_option= new PEPluginOption(false, true, "[Joint] Jointを並べ替えるテキストファイルを作成する。");
		}

		public IPEPluginHost host = null;
		public IPEBuilder builder = null;
		public IPEShortBuilder bd = null;
		public IPEConnector connect = null;
		public IPEXPmd pex = null;
		public IPXPmx PMX= null;
		public IPEPmd PMD= null;
		public IPEFormConnector Form = null;
		public IPXPmxViewConnector PMXView = null;
		public IPEPMDViewConnector PMDView = null;

		string FilePath;
		string DirectoryName;
		string ModelFileName;
		string ImportFileName;
		string ExportFileName;
		List<string> OrderList;

		//実行
		//Exceptionを投げた場合はスクリプトの実行が終了されます。
        public override void Run(IPERunArgs args)
        {
            // Any exception, including the existing-file case in ExportFile, ends the run and
            // shows its message in a warning box.
            try
            {
                //メインの処理
                host = args.Host;
                builder = host.Builder;
                bd = host.Builder.SC;
                connect = host.Connector;
                pex = connect.Pmd.GetCurrentStateEx();
                PMD = connect.Pmd.GetCurrentState();
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                PMDView = connect.View.PMDView;
				
				Initialize ();

				CreateOrderList ();

				ExportFile ();


            }
            catch (Exception e)
            {
                //Exception発生時の処理
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

		public void Initialize ()
		{
			
			OrderList = new List<string> ();

			FilePath = PMX.FilePath;
			DirectoryName = Path.GetDirectoryName (FilePath);
			ModelFileName = Path.GetFileName (FilePath);

			// Import and export share one path, so an exported file can be edited and then read
			// back.
			ImportFileName = DirectoryName + "\\jointsort.txt";
			ExportFileName = DirectoryName + "\\jointsort.txt";

		}

		public List<int> GetJointList ()
		{
			List<int> JointList = new List<int> ();

			for (int i = 0; i < PMX.Joint.Count; i++) {
				JointList.Add (i);
			}

			return JointList;
		}

		public void OrderJoint (List<int> OrderList)
		{
			// Only the count is checked against the joint total; with 3 joints, the order [2,0,1]
			// puts old joint 2 first.
			if (OrderList.Count == PMX.Joint.Count) {

				// Joints go to a buffer first so that overwriting PMX.Joint never reads a slot
				// already replaced.
				List<IPXJoint> JointList_Buf = new List<IPXJoint> (PMX.Joint.Count);

				for (int i = 0; i < OrderList.Count; i++) {
					JointList_Buf.Add (PMX.Joint [OrderList [i]]);
				}

				for (int i = 0; i < JointList_Buf.Count; i++) {
					PMX.Joint [i] = JointList_Buf [i];
				}

			} else {
				throw new Exception ("並び順リストが不正です。");
			}
		}

		public List<int> GetOrderList (List<string> List)
		{
			List<int> OrderList = new List<int> ();

			for (int i = 0; i < List.Count; i++) {
				int index = GetJointIndex (List [i]);
				// Names with no matching joint give -1 and are dropped, so the result can be
				// shorter than the input.
				if (index >= 0) {
					OrderList.Add (index);
				}
			}

			return OrderList;
		}

		public void CreateOrderList ()
		{
			for (int i = 0; i < PMX.Joint.Count; i++) {
				OrderList.Add (PMX.Joint [i].Name);
			}
		}

		public void ExportFile ()
		{
			if (!File.Exists (ExportFileName)) {

				// Distinct keeps the first occurrence of each name in model order, so joints
				// sharing a name produce one line.
				List<string> OutputList = OrderList.Distinct ().ToList ();

				Encoding encord = Encoding.GetEncoding ("Shift_JIS");
				// Append mode makes no difference here, because the file was just checked not to
				// exist.
				StreamWriter stream = new StreamWriter (ExportFileName, true, encord);

				for (int i = 0; i < OutputList.Count; i++) {
					stream.WriteLine (OutputList [i]);
				}

				stream.Close ();

				MessageBox.Show ("Joint並べ替え用ファイル" + Environment.NewLine + ExportFileName + "を出力しました。");
			} else {
				throw new Exception (ExportFileName + "が既に存在します。");
			}

		}

		public void ImportFile ()
		{
			if (File.Exists (ImportFileName)) {

				List<string> InputList = new List<string> ();

				Encoding encord = Encoding.GetEncoding ("Shift_JIS");
				StreamReader stream = new StreamReader (ImportFileName, encord);

				// Peek returns -1 at end of stream, which ends the loop after the last line.
				while (stream.Peek () >= 0) {
					InputList.Add (stream.ReadLine ());
				}

				stream.Close ();

				// Repeated lines in the file are reduced to their first occurrence, keeping file
				// order.
				OrderList = InputList.Distinct ().ToList ();

			} else {
				throw new Exception (ImportFileName + "が見つかりません。");
			}

		}

		public void Update ()
		{
			connect.Pmx.Update (PMX);
			connect.Form.UpdateList (UpdateObject.All);
			connect.View.PMDView.UpdateModel ();
			connect.View.PMDView.UpdateView ();
		}

		public int GetJointIndex (string JointName, int e = 0)
		{
			for (int i = 0; i < PMX.Joint.Count; i++) {
				// The first joint with the name wins, so later joints with the same name are never
				// returned.
				if (PMX.Joint [i].Name == JointName) {
					return i;
				}
			}
			// e selects what happens on failure: 0 returns -1, and any other value throws.
			if (e == 0) {
				return -1;
			} else {
				throw new Exception (JointName + " Jointが存在しません。");
			}
		}
		


    }

}
