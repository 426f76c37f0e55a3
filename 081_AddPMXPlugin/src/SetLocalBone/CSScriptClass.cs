/*
 * Plugin entry point that shows a bone local-axis and axis-limit form inside the host editor.
 */
using System;
using PEPlugin;
using PEPlugin.View;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using System.Windows.Forms;
using SlimDX;
using SD = System.Diagnostics;
using AddPMXPlugin;

namespace SetLocalBone{
	public class CSScriptClass : PEPlugin.PEPluginClass{
		private MainForm m_form;

		/*変数はここで宣言せず、FormクラスやClassフォルダ内のクラスで宣言する*/

		public CSScriptClass()
			: base()
		{
			this.m_option= new PEPluginOption(false, true, "[BONE] ボーンのLocal軸/軸制限の設定");
		}
		/// <summary>
		/// The first run creates and shows the form; later runs toggle its visibility and hand it
		/// the new run arguments.
		/// </summary>
		public override void Run(IPERunArgs args)
		{
			try{
				this.CheckVersion(args);
				if(m_form == null){
					m_form = new MainForm();
					m_form.SetHostArgs(args);
					m_form.Visible = true;
				}else{
					m_form.Visible = !(m_form.Visible);
					m_form.SetHostArgs(args);
				}
			}catch(Exception e){
				// Any failure, including a host mismatch, is shown as a warning box instead of
				// propagating to the host.
				MessageBox.Show(e.Message, "エラー",
				MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		public override void Dispose()
		{
			if(m_form != null)
			{
				m_form.Close();
				m_form = null;
			}
		}
		/// <summary>
		/// Version 0 requires the PMX editor host and 1 the PMD editor host; any other value
		/// throws.
		/// </summary>
		private void CheckVersion(IPERunArgs args,int version=0){
			switch(version){
				case 0:
					if(args.Host.Name!="PmxEditor_PluginHost"){
						throw new Exception("PMXE専用です。");
					}
					break;
				case 1:
					if(args.Host.Name!="PMDEditor_PluginHost"){
						throw new Exception("PMDE専用です。");
					}
					break;
				default:
					throw new Exception("Versionの判別が不能です。");
			}
		}
	}
}
