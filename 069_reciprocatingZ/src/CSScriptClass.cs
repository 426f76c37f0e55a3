/*
 * Adds a three-bone chain to the model for the one bone selected in the view. Run gathers the
 * host's connectors into the fields, builds the chain with AddReciprocatingBone(2), then sends the
 * edited PMX back through Update. The three bones are clones of the selected bone chained A to B
 * to C. B is moved one unit along Z, and each bone follows the selected bone's rotation through an
 * append. Any exception during Run is shown in a warning dialog instead.
 */
using System;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.SDX;


namespace reciprocatingZ
{

    /// <summary>
    /// メインクラス
    /// </summary>

    public class CSScriptClass : PEPlugin.PEPluginClass
    {
        /// <summary>
        /// Set in Run before anything else; the helpers below read PMX and PMDView from here, so
        /// they only work once Run has filled them.
        /// </summary>
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        public IPEConnector connect;
        public PEPlugin.Pmd.IPEXPmd pex;
        public PEPlugin.Pmx.IPXPmx PMX;
        public PEPlugin.Pmd.IPEPmd PMD;
        public PEPlugin.Form.IPEFormConnector Form;
        public PEPlugin.View.IPXPmxViewConnector PMXView;
        public PEPlugin.View.IPEPMDViewConnector PMDView;

        public CSScriptClass()
        {
            m_option = new PEPlugin.PEPluginOption(
                false, /* 複数回実行が可能であれば true。ダメなら false。 */
                true,  /* ファイルを変更するなら true   。しないなら false  。 */
                "[BONE] 直線往復ボーンZ"
                );
        }

        /// <summary>プラグインの名前</summary>
        public override string Name
        {
            get { return "[BONE] 直線往復ボーンZ"; }
        }

        /// <summary>プラグインのバージョン</summary>
        public override string Version
        {
            get { return "1.0.0"; }
        }

        /// <summary>プラグインの説明</summary>
        public override string Description
        {
            get { return "直線往復ボーンZ"; }
        }

        /// <summary>
        /// 実行時に呼ばれます
        /// </summary>
        /// <param name="args">実行時引数</param>
        public override void Run(IPERunArgs args)
        {
            // If any step throws, the message is shown as a warning and Run returns before Update,
            // so edits made on PMX so far are not sent back to the editor.
            try
            {
                this.host = args.Host;
                this.builder = host.Builder;
                this.bd = host.Builder.SC;
                this.connect = host.Connector;
                this.pex = connect.Pmd.GetCurrentStateEx();
                this.PMD = connect.Pmd.GetCurrentState();
                this.PMX = connect.Pmx.GetCurrentState();
                this.Form = connect.Form;
                this.PMDView = connect.View.PMDView;
                // Argument 2 selects the Z-axis case, which moves the middle bone along +Z.
                AddReciprocatingBone(2);
                this.Update();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "エラー",
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
          
        }

        /// <summary>
        /// 全体アップデート
        /// </summary>
        private void Update()
        {
            // Sends the edited PMX to the editor first, then refreshes the bone list and the view
            // so they show the new bones.
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(PEPlugin.Pmd.UpdateObject.Bone);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }

        /// <summary>
        /// Scans bones in order and returns the first exact name match. When nothing matches, e of
        /// 0 gives -1 and any other e throws with the bone name in the message.
        /// </summary>
        private int GetBoneIndex(String BoneName, int e=0)
        {
            // ボーン名を探してインデックス返す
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
                throw new System.Exception(BoneName + "ボーンが存在しません。");
            }
        }

        // TargetBoneの列番号の上にBoneを挿入
        private void UpperInsertBone(PEPlugin.Pmx.IPXBone Bone, IPXBone TargetBone)
        {
            // Inserting at the target's own index shifts the target down one, so Bone ends up
            // directly before it.
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone), Bone);
            return;
        }

        // TargetBoneの列番号の下にBoneを挿入
        private void LowerInsertBone(PEPlugin.Pmx.IPXBone Bone, IPXBone TargetBone)
        {
            // Index plus one places Bone directly after the target.
            PMX.Bone.Insert(PMX.Bone.IndexOf(TargetBone) + 1, Bone);
            return;
        }

        /// <summary>
        /// ボーンの付与親をなしにする
        /// </summary>
        public void SetNullAppend(PEPlugin.Pmx.IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0.0f;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = false;
        }

        /// <summary>
        /// ボーンの付与親をセット
        /// </summary>
        public void SetAppendRotation(PEPlugin.Pmx.IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            // Only rotation is appended; translation append is turned off.
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }

        public void SetNullToBone(IPXBone Bone)
        {
            // Clears the display target and zeroes its offset.
            Bone.ToBone = null;
            Bone.ToOffset = new PEPlugin.SDX.V3(0.0f, 0.0f, 0.0f);
        }

        private void AddReciprocatingBone(int type=0)
        {
            int[] SelectIndex = PMDView.GetSelectedBoneIndices();
            // Needs exactly one selected bone; with none or several, a message is shown and the
            // model is left unchanged.
            if (SelectIndex.Length == 1)
            {
                // ボーン複製
                PEPlugin.Pmx.IPXBone Bone = PMX.Bone[SelectIndex[0]];
                PEPlugin.Pmx.IPXBone RefA = (PEPlugin.Pmx.IPXBone)Bone.Clone();
                PEPlugin.Pmx.IPXBone RefB = (PEPlugin.Pmx.IPXBone)Bone.Clone();
                PEPlugin.Pmx.IPXBone RefC = (PEPlugin.Pmx.IPXBone)Bone.Clone();

                // ボーン名を変更
                RefA.Name = RefA.Name + "_A";
                RefB.Name = RefB.Name + "_B";
                RefC.Name = RefC.Name + "_C";

                // ボーンの親子関係を変更
                RefB.Parent = RefA;
                RefC.Parent = RefB;

                // ボーンの移動
                switch (type) {
                    case 0:     // X軸方向に往復
                        RefB.Position = RefB.Position + new V3(1.0f, 0.0f, 0.0f);
                        break;

                    case 1:     // Y軸方向に往復
                        RefB.Position = RefB.Position + new V3(0.0f, 1.0f, 0.0f);
                        break;

                    case 2:     // Z軸方向に往復
                        RefB.Position = RefB.Position + new V3(0.0f, 0.0f, 1.0f);
                        break;
                }

                // ボーンの表示先を"なし"で統一
                SetNullToBone(RefA);
                SetNullToBone(RefB);
                SetNullToBone(RefC);
              
                // ボーンの付与親を変更
                SetAppendRotation(RefA, Bone, 1.0f);
                SetAppendRotation(RefB, Bone, -2.0f);
                SetAppendRotation(RefC, Bone, 1.0f);

                // ボーン登録
                LowerInsertBone(RefC, Bone);
                LowerInsertBone(RefB, Bone);
                LowerInsertBone(RefA, Bone);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("選択するボーンは一つだけです。");
            }

        }
    }
}
