/*
 * PEPlugin entry point whose Run builds a Lib from the run arguments, passes OrderMorph4Panel's
 * result to OrderMorh, then calls Update; any exception ends up in a warning dialog.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PEPlugin.View;
using UnvisibleMaterialMorph;
    
namespace OrderMorph
{    
    public class CSScriptClass : PEPluginClass
    {       
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(false, true, @"[MORPH] モーフをパネル順に並び替え");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib L= new Lib(args);

                L.OrderMorh(L.OrderMorph4Panel());
                // Called after OrderMorh, so Update sees the reordered state.
                L.Update();
            
            }
            catch (Exception e)
            {
                // Run returns normally after the dialog rather than rethrowing.
                MessageBox.Show(e.Message,"エラー",MessageBoxButtons.OK,MessageBoxIcon.Warning);
            }        
        }            
    }
}
