/*
 * Plugin entry point that builds one MainForm on the first Run, passes it that run's host
 * arguments, and then toggles its visibility on each later Run until Dispose closes it.
 */
namespace ChangeSelectedVertexWeight
{
	using System;
	using System.Windows.Forms;

	public class CSScriptClass : PEPlugin.PEPluginClass
	{
		/// <summary>
		/// MainForm
		/// </summary>
		private MainForm m_form;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CSScriptClass()
			:
			base()
		{
			m_option = new PEPlugin.PEPluginOption(false, true, "[VERTEX] 選択した頂点のウェイトボーンを置き換える。");
		}

		/// <summary>
		/// 実行します。
		/// </summary>
		/// <param name="args"></param>
		public override void Run(PEPlugin.IPERunArgs args)
		{
			try
			{
				if (m_form == null)
				{
					m_form = new MainForm();
					m_form.SetHostArgs(args);
					m_form.Visible = true;
				}
				else
				{
					// Later runs reuse the same form, so they show or hide it instead of opening
					// another window.
					m_form.Visible = (!m_form.Visible);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		#region IDispose の実装
		/// <summary>
		/// 破棄します。
		/// </summary>
		public override void Dispose()
		{
			if (m_form != null)
			{
				m_form.Close();
				// Clearing the field lets a later Run build a new form.
				m_form = null;
			}
		}
		#endregion
	}
}
