using System;
using PEPlugin;
using System.Windows.Forms;
using UnvisibleMaterialMorph;

namespace MirrorCopyBody
{
    /// <summary>
    /// Plugin entry class: Run copies each body selected in the view, one at a time, and then
    /// refreshes the editor once.
    /// </summary>
    public class CSScriptClass : PEPluginClass
    {
        public CSScriptClass()
        {
            m_option = new PEPluginOption( false, true, "[BODY] 選択した剛体を鏡像位置にコピーする。");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib L = new Lib(args);

                //  選択中のインデックスを取得する
                int[] selIdxArray = L.PMDView.GetSelectedBodyIndices();
                // An empty selection is thrown as an exception so the catch block reports it in
                // the same dialog as any other failure.
                if (selIdxArray.Length == 0)
                {
                    throw new Exception("PMDViewで剛体を選択していません。");
                }

                //  選択中の剛体を取得する
                for( int i=0; i<selIdxArray.Length; i++)
                {
                    PEPlugin.Pmx.IPXBody body = L.PMX.Body[selIdxArray[i]];
                    L.MirrorCopyBody(body);
                }

                //  PMDEditorを更新する
                L.Update();

                return;
            }
            catch (Exception e)
            {
                // An exception thrown partway through the loop also lands here, which skips the
                // Update call.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
