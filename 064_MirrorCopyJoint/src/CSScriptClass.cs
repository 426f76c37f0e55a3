/*
 * Runs as a PMX editor plugin. Each joint selected in the PMD view is looked up in the model held
 * by Lib and handed to Lib's MirrorCopyJoint, then Update is called once for the whole batch. Any
 * failure, including an empty selection, ends in a warning dialog.
 */
using System;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using UnvisibleMaterialMorph;



namespace MirrorCopyJoint
{
    public class CSScriptClass : PEPluginClass
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CSScriptClass()
            : base()
        {
            m_option = new PEPluginOption(
                false,  /* ローカル編集を行うならばtrue */
                true,  /* ドキュメント編集を行うならばtrue */
                "[JOINT] 選択したJOINTを鏡像位置にコピーする。"
            );
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="args">引数</param>
        public override void Run(IPERunArgs args)
        {
            try
            {
                Lib lib = new Lib(args);
                int[] viewJointIndices = lib.PMDView.GetSelectedJointIndices();
                if ( viewJointIndices.Length == 0 ){
                    //選択が空の場合は終了
                    throw new Exception("PMDViewでJointを選択していません。");
                }

                for (int i = 0; i < viewJointIndices.Length; i++)
                {
                    // Each selected index is used as a position in lib.PMX.Joint, and the joint
                    // read there is passed on.
                    IPXJoint Joint = lib.PMX.Joint[viewJointIndices[i]];
                    lib.MirrorCopyJoint(Joint);
                }
                lib.Update();
            }
            catch (Exception e)
            {
                // Only the exception message is shown, and the run ends here without rethrowing.
                MessageBox.Show(e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
