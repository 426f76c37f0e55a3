/*
 * Checks the fixed-axis ("axis limit") setting of each bone in the current PMX model and reports
 * the results in one message box. Run takes the model state from the plugin host. For every bone
 * with IsFixAxis set, it prints the stored axis and the expected axis, then a verdict. The
 * expected axis comes from GetLocalAxis: the unit vector from the bone's position toward its
 * display target. That target is either the ToBone position or Position plus ToOffset, chosen by
 * IsToBone. The helpers read the PMX field, so they depend on Run having filled it first.
 */
using System;
using System.Windows.Forms;
using System.Media;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.SDX;
using PEPlugin.Form;
using PEPlugin.View;

namespace CheckFixAxis
{
    public class CSScriptClass : PEPluginClass
    {
        /// <summary>
        /// These connector fields are filled at the start of each Run from args.Host and hold that
        /// run's model state for the helper methods.
        /// </summary>
        public IPEPluginHost host;
        public PEPlugin.IPEBuilder builder;
        public PEPlugin.IPEShortBuilder bd;
        public PEPlugin.IPEConnector connect;
        public IPEXPmd pex;
        public IPXPmx PMX;
        public IPEPmd PMD;
        public IPEFormConnector Form;
        public IPXPmxViewConnector PMXView;
        public IPEPMDViewConnector PMDView;

        public CSScriptClass(){
            // Registers the plugin option whose menu text describes the bone axis-limit value
            // check.
            m_option = new PEPluginOption(false, true, "[BONE] 軸制限の値をチェックする。");
        }

        public override void Run(IPERunArgs args)
        {
            try
            {
                host = args.Host;
                builder = host.Builder;
                bd = host.Builder.SC;
                connect = host.Connector;
                // Each connector is asked for its current state once here, before the scan, so the
                // loop reads a single fixed view of the model.
                pex = connect.Pmd.GetCurrentStateEx();
                PMD = connect.Pmd.GetCurrentState();
                PMX = connect.Pmx.GetCurrentState();
                Form = connect.Form;
                PMDView = connect.View.PMDView;

                // 軸制限が有効になっている軸の現在の値を表示しつつ、セットすべきかの警告を表示。
                // チェックを通っていないものは軸制限をセットするように促す
                string retstr = "このチェックツールは軸制限がONになっているボーンをチェックします。" + Environment.NewLine;
                retstr += "但し、該当ボーンの表示先のボーン・相対位置が設定されていないと" + Environment.NewLine;
                retstr += "チェックできません。捩りボーンであれば手動もしくは標準ボーンチェッカーで表示先を設定した後実行してください。" + Environment.NewLine;
                retstr += Environment.NewLine;

                // Scans bones in index order; the report text follows that order.
                for (int FixAxisEnableIndex = 0; FixAxisEnableIndex < PMX.Bone.Count; FixAxisEnableIndex++)
                {
                    if (PMX.Bone[FixAxisEnableIndex].IsFixAxis)
                    {
                        V3 FixAxis = PMX.Bone[FixAxisEnableIndex].FixAxis;
                        // The axis is normalized before printing so the "current value" line shows
                        // a unit vector, whatever length is stored.
                        FixAxis.Normalize();

                        retstr += Environment.NewLine;
                        retstr += PMX.Bone[FixAxisEnableIndex].Name + ":" + Environment.NewLine;
                        retstr += "現在の値:" + FixAxis.X + " / " + FixAxis.Y + " / " + FixAxis.Z + Environment.NewLine;
                        // A zero ToOffset means the display target can only come from ToBone; with
                        // no ToBone either, there is no direction to compare against.
                        if ((PMX.Bone[FixAxisEnableIndex].ToOffset.X == 0) && (PMX.Bone[FixAxisEnableIndex].ToOffset.Y == 0) && (PMX.Bone[FixAxisEnableIndex].ToOffset.Z == 0))
                        {
                            if (PMX.Bone[FixAxisEnableIndex].ToBone == null)
                            {
                                retstr += PMX.Bone[FixAxisEnableIndex].Name + "の軸の向きを判断できません。表示先ボーンを設定するか表示先を相対位置で設定して下さい。" + Environment.NewLine;
                                continue;
                            }
                            else
                            {
                                V3 localx;
                                V3 localz;
                                // Here IsToBone is true, so the expected axis points from this
                                // bone toward ToBone's position; localz is filled but not
                                // compared.
                                GetLocalAxis(PMX.Bone[FixAxisEnableIndex], out localx, out localz);
                                retstr += "計算の値:" + localx.X + " / " + localx.Y + " / " + localx.Z + Environment.NewLine;
                                // Each component must match within 1e-7. For example, computed
                                // (0.7071068, 0.7071068, 0) against stored (0.7071, 0.7071, 0)
                                // differs by about 6.8e-6 in X, so the bone is flagged.
                                if (Math.Abs(localx.X - PMX.Bone[FixAxisEnableIndex].FixAxis.X) > 0.0000001 ||
                                    Math.Abs(localx.Y - PMX.Bone[FixAxisEnableIndex].FixAxis.Y) > 0.0000001 ||
                                    Math.Abs(localx.Z - PMX.Bone[FixAxisEnableIndex].FixAxis.Z) > 0.0000001)
                                {
                                    retstr += PMX.Bone[FixAxisEnableIndex].Name + "の軸制限はチェックが必要です。" + Environment.NewLine;
                                    continue;
                                }
                                else
                                {
                                    retstr += PMX.Bone[FixAxisEnableIndex].Name + "の軸制限は正常です。" + Environment.NewLine;
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            // A nonzero ToOffset lands here even when ToBone is also set. IsToBone
                            // then returns false, so the offset decides the expected axis.
                            V3 localx;
                            V3 localz;
                            GetLocalAxis(PMX.Bone[FixAxisEnableIndex], out localx, out localz);
                            retstr += "計算の値:" + localx.X + " / " + localx.Y + " / " + localx.Z + Environment.NewLine;
                            if (Math.Abs(localx.X - PMX.Bone[FixAxisEnableIndex].FixAxis.X) > 0.0000001 ||
                                Math.Abs(localx.Y - PMX.Bone[FixAxisEnableIndex].FixAxis.Y) > 0.0000001 ||
                                Math.Abs(localx.Z - PMX.Bone[FixAxisEnableIndex].FixAxis.Z) > 0.0000001)
                            {
                                retstr += PMX.Bone[FixAxisEnableIndex].Name + "の軸制限はチェックが必要です。" + Environment.NewLine;
                                continue;
                            }
                            else
                            {
                                retstr += PMX.Bone[FixAxisEnableIndex].Name + "の軸制限は正常です。" + Environment.NewLine;
                                continue;
                            }
                        }
                    }
                }
                // All bones are reported together in one dialog; a model with no fixed-axis bones
                // shows only the header text.
                MessageBox.Show(retstr); 
            }
            catch (Exception e1)
            {
                // Any exception during the scan ends it, and only the exception message is shown
                // instead of the partial report.
                MessageBox.Show(e1.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        //////////////////////////////////
        // 以下、補助関数

        //
        // name のボーンインデックスを取得する
        // e が 0 なら見つからなかったら -1 を返す。
        //     0 以外なら throw する。
        // 複数あった場合、最初に見つかったインデックスを返す。
        //
        public int GetBoneIndex(String BoneName, int e = 0)
        {
            // A linear search, so its cost grows with bone count, and a later bone with the same
            // name is never returned.
            for (int bx = 0; bx < PMX.Bone.Count; bx++)
            {
                if (PMX.Bone[bx].Name == BoneName)
                {
                    return bx;
                }
            }
            if (e == 0)
            {
                return -1;
            }
            throw new Exception(BoneName + "ボーンが存在しません。");
        }

        //
        // 対象ボーンの位置を取得する。
        // 表示先がボーンの場合はそのボーン位置。
        // 表示先が相対の場合は同一ボーン位置に相対して移動先位置。
        //
        public void GetTargetBonePosition(PEPlugin.Pmx.IPXBone Bone, out V3 p)
        {
            V3 BonePosition = Bone.Position;
            // The same rule as IsToBone: ToBone wins only when ToOffset is exactly zero; otherwise
            // the offset is added to the bone's own position.
            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
            }
            else
            {
                V3 ToOffset = Bone.ToOffset;
                // For example, a bone at (1, 2, 0) with ToOffset (0, 3, 0) gives the target (1, 5,
                // 0).
                p = new V3(BonePosition.X + ToOffset.X, BonePosition.Y + ToOffset.Y, BonePosition.Z + ToOffset.Z);
            }
        }
        
        //
        // ローカル軸を取得する。
        // x : ローカルのX軸
        // z : ローカルのZ軸
        // ただしまだｚ軸は計算してない。(x軸にのみ着目)
        //
        public void GetLocalAxis(IPXBone Bone, out V3 x, out V3 z)
        {
            V3 TargetPosition;
            // If IsToBone is false, GetTargetBonePosition repeats the test and falls back to
            // Position plus ToOffset. A null ToBone with zero offset therefore yields the bone's
            // own position.
            if (IsToBone(Bone))
            {
                TargetPosition = Bone.ToBone.Position;
            }
            else
            {
                GetTargetBonePosition(Bone, out TargetPosition);
            }
            float vx = TargetPosition.X - Bone.Position.X;
            float vy = TargetPosition.Y - Bone.Position.Y;
            float vz = TargetPosition.Z - Bone.Position.Z;
            // The Euclidean length is used to scale the direction to unit length. For example, a
            // target offset of (0, 3, 4) gives length 5 and x = (0, 0.6, 0.8).
            float vn = (float)(Math.Sqrt(vx * vx + vy * vy + vz * vz));
            x = new V3(vx / vn, vy / vn, vz / vn);
            z = new V3(0, 0, 1);
        }

        //////////////////
        // ボーン判定周り

        //
        // Bone.ToBoneが指定されていてBone.ToOffsetが0だったらtrue
        //
        public bool IsToBone(PEPlugin.Pmx.IPXBone Bone)
        {
            if (Bone.ToBone == null)
            {
                return false;
            }
            // A nonzero offset overrides ToBone, so a bone with both set counts as
            // offset-targeted.
            if ((Bone.ToOffset.X == 0) && (Bone.ToOffset.Y == 0) && (Bone.ToOffset.Z == 0))
            {
                return true;
            }
            return false;
        }
        
        //
        // Bone.ToBoneもBone.ToOffsetも未指定ならtrue
        //
        public bool IsNullToBone(PEPlugin.Pmx.IPXBone Bone)
        {
            if (Bone.ToBone == null)
            {
                // Returns true only when neither a target bone nor any nonzero offset component is
                // present.
                if ((Bone.ToOffset.X == 0) && (Bone.ToOffset.Y == 0) && (Bone.ToOffset.Z == 0))
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }
}
