/*
 * Writes the current model's rigid body names, one per line and without repeats, to a Shift_JIS
 * file named bodysort.txt in the model's folder. Run first stores the host connectors and model
 * states, then calls Initialize, CreateOrderList and ExportFile in that order. That order matters
 * because Initialize creates OrderList and the file paths the other two use. Any exception is
 * shown in a message box. ImportFile, GetOrderList and OrderBody read such a file back, turn the
 * names into body indices and reorder the model's bodies.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;

namespace SortBodyToTxt
{

	public class CSScriptClass : PEPlugin.PEPluginClass
	{
		//宣言
		public IPEPluginHost host;
		public IPEBuilder builder;
		public PEPlugin.IPEShortBuilder bd;
		public IPEConnector connect;
		public PEPlugin.Pmd.IPEXPmd pex;
		public PEPlugin.Pmx.IPXPmx PMX;
		public PEPlugin.Pmd.IPEPmd PMD;
		public PEPlugin.Form.IPEFormConnector Form;
		public PEPlugin.View.IPXPmxViewConnector PMXView;
		public PEPlugin.View.IPEPMDViewConnector PMDView;
		private string FilePath;
		private string DirectoryName;
		private string ModelFileName;
		private string ImportFileName;
		private string ExportFileName;
		private List<string> OrderList;

		public CSScriptClass()
		{
			m_option = new PEPluginOption(false, true, "[BODY] 剛体を並べ替えるテキストファイルを作成する。");
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="args">ホストから渡される引数。渡されたデータやファイルパスはここに格納されています。</param>
		public override void Run(IPERunArgs args)
		{
			try
			{
				this.host = args.Host;
				this.builder = this.host.Builder;
				this.bd = this.host.Builder.SC;
				this.connect = this.host.Connector;
				this.pex = connect.Pmd.GetCurrentStateEx();
				this.PMD = connect.Pmd.GetCurrentState();
				this.PMX = connect.Pmx.GetCurrentState();
				this.Form = connect.Form;
				this.PMDView = connect.View.PMDView;
				//Initialize
				Initialize();
				//作成
				CreateOrderList();
				//出力
				ExportFile();

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}//Run

		public void Initialize()
		{
			OrderList = new List<string>();
			FilePath = PMX.FilePath;
			DirectoryName = Path.GetDirectoryName(FilePath);
			ModelFileName = Path.GetFileName(FilePath);
			// Import and export use the same path, so a file written by ExportFile is the one
			// ImportFile reads.
			ImportFileName = DirectoryName + @"\" + "bodysort.txt";
			ExportFileName = DirectoryName + @"\" + "bodysort.txt";
		}//Initialize

		public List<int> GetBodyList()
		{
			List<int> BodyList = new List<int>();
			for (int k = 0; k < PMX.Body.Count; k++)
			{
				BodyList.Add(k);
			}
			return (BodyList);
		}//GetBodyList

		public void OrderBody(List<int> OrderList)
		{
			// Names that GetOrderList could not find are dropped, so any missing body makes the
			// counts differ; for example, 5 bodies and 4 resolved names throws.
			if (OrderList.Count == PMX.Body.Count)
			{
				// The bodies are copied out first because reordering in place would overwrite
				// entries still to be read. With the order [2,0,1], Body[0] would become old body
				// 2 and then Body[1] would copy that same body instead of old body 0.
				List<IPXBody> newBodyList = new List<IPXBody>(PMX.Body.Count);
				//順番の番号にある剛体番号を元に並び替えた新リストを作成
				for (int k = 0; k < OrderList.Count; k++)
				{
					newBodyList.Add(PMX.Body[OrderList[k]]);
				}
				//元データに入れなおす
				for (int k = 0; k < newBodyList.Count; k++)
				{
					PMX.Body[k] = newBodyList[k];
				}
			}
			else
			{
				throw new Exception("並び順リストが不正です。");
			}

		}//OrderBody

		public List<int> GetOrderList(List<string> List)
		{
			List<int> OrderNumberList = new List<int>();
			for (int i = 0; i < List.Count; i++)
			{
				// With e = 0, an unknown name returns -1 and is skipped instead of throwing.
				int NewNumber = GetBodyIndex(List[i], 0);
				if (0 <= NewNumber)
				{
					OrderNumberList.Add(NewNumber);
				}
			}
			return (OrderNumberList);
		}//GetOrderList


		public void CreateOrderList()
		{
			for (int i = 0; i < PMX.Body.Count; i++)
			{
				OrderList.Add(PMX.Body[i].Name);
			}
		}//CreateOrderList

		public void ExportFile()
		{
			// An existing file is never overwritten; the exception carries the message Run
			// displays.
			if (System.IO.File.Exists(ExportFileName) == false)
			{
				// Distinct keeps each name's first position, so bodies sharing a name are written
				// once.
				List<string> DistOrderList = OrderList.Distinct().ToList();
				Encoding enc = Encoding.GetEncoding("Shift_JIS");
				System.IO.StreamWriter sw = new System.IO.StreamWriter(ExportFileName, true, enc);
				for (int i = 0; i < DistOrderList.Count; i++)
				{
					sw.WriteLine(DistOrderList[i]);
				}
				sw.Close();
				MessageBox.Show("剛体並べ替え用ファイル" + Environment.NewLine + ExportFileName + "を出力しました。");
			}
			else
			{
				throw new Exception(ExportFileName + "が既に存在します。");
			}
		}//ExportFile

		public void ImportFile()
		{
			if (System.IO.File.Exists(ImportFileName))
			{
				List<string> ImportList = new List<string>();
				Encoding enc = Encoding.GetEncoding("Shift_JIS");
				System.IO.StreamReader sr = new System.IO.StreamReader(ImportFileName, enc);
				while (sr.Peek() >= 0)
				{
					ImportList.Add(sr.ReadLine());
				}
				sr.Close();
				OrderList = ImportList.Distinct().ToList();
			}
			else
			{
				throw new Exception(ImportFileName + "が見つかりません。");
			}
		}//ImportFile

		public void Update()
		{
			connect.Pmx.Update(PMX);
			connect.Form.UpdateList(UpdateObject.All);
			connect.View.PMDView.UpdateModel();
			connect.View.PMDView.UpdateView();
		}//Update

		/// <summary>
		/// The lowest index wins, so with duplicate names the later bodies can never be found by
		/// name.
		/// </summary>
		public int GetBodyIndex(string Name, int e = 0)
		{
			for (int i = 0; i < PMX.Body.Count; i++)
			{
				if (PMX.Body[i].Name == Name)
				{
					return (i);
				}
			}
			if (e == 0)
			{
				return (-1);
			}
			else
			{
				throw new Exception(Name + " 剛体が存在しません。");
			}
		}//GetBodyIndex

	}//CSScriptClass
}//namespace
