using System;
using PEPlugin;
using System.Windows.Forms;

namespace MorphCalc
{
	/// <summary>
	/// MMDプラグインクラスクラス
	/// </summary>
	public class CSScriptClass : PEPlugin.PEPluginClass
	{
		/// <summary>
		/// フォーム
		/// </summary>
		MainForm m_form = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CSScriptClass()
		    : base()
		{
			// プロパティに値をセットします
		    m_option = new PEPluginOption(false, true, "[MORPH] 頂点モーフのいろいろ操作");
		}

		/// <summary>
		/// プラグインの名前プロパティ
		/// </summary>
		public override string Name
		{
			get { return "[MORPH] 頂点モーフのいろいろ操作"; }
		}

		/// <summary>
		/// プラグインのバージョンプロパティ
		/// </summary>
		public override string Version
		{
			get { return "1.0.0"; }
		}

		/// <summary>
		/// プラグインの説明プロパティ
		/// </summary>
		public override string Description
		{
			get { return "頂点モーフのいろいろ操作"; }
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="args"></param>
		public override void Run(PEPlugin.IPERunArgs args)
		{
			try
			{
				// Only the first run creates the form and hands it the host arguments. Later runs
				// toggle visibility and keep the first run's arguments.
				if ((m_form == null))
				{
					m_form = new MainForm();
					m_form.SetHostArgs(args);
					m_form.Visible = true;
				}
				else
				{
					m_form.Visible = !m_form.Visible;
				}
			}
			catch (Exception e)
			{
				// Errors from creating or toggling the form are shown as a warning instead of
				// propagating to the host.
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// プラグイン終了時に呼ばれるメソッド
		/// </summary>
		public override void Dispose()
		{
			if (m_form != null)
			{
				// Clearing the reference after closing makes a later run build a new form instead
				// of touching the closed one.
				m_form.Close();
				m_form = null;
			}
		}
	}
}
