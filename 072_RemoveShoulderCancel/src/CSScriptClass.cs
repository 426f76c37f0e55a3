/*
 * Runs as a PEPlugin host plugin: when chosen from its menu entry, it takes the current PMX model,
 * removes the shoulder cancel bones on both sides, and writes the model back to the editor. Run
 * stores the host, the connector and a PMX snapshot in fields. The helpers then find bones, morphs
 * and node frames by name in that shared PMX object, so Run must assign PMX before any helper is
 * called. Around that path sits a set of helpers that check and repair bone order, tip bones,
 * local axes, append and cancel structures, morphs, node frames and IK, and they report progress
 * by appending lines to the shared message string. Edits stay in the snapshot until
 * connect.Pmx.Update hands it back, and then the list and the 3D view are refreshed.
 */
using System;
using System.Collections.Generic;

using PEPlugin;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;

using System.Windows.Forms;

using SlimDX;

namespace RemoveShoulderCancel
{
    /// <summary>
    /// The plugin class keeps its per-run state in instance fields. The constructor only sets
    /// m_option, asking for PMX and not PMD, and all model work waits for Run. Because message is
    /// not reset at the start of Run, report text from an earlier run on the same instance is still
    /// there when a later run appends to it.
    /// </summary>
    public class CSScriptClass : PEPluginClass
    {

        // コンストラクタ
        public CSScriptClass()
            : base()
        {
            // 引数なしのコンストラクタでは基本的な初期化のみ行ってください
            // フォームの初期化などは Run の中に書いてください

            // PEPluginOption( bool isNeedPmd, bool isNeedPmx, string RequestText = null )
            // 必要な変数を初期化します
            // 
            //
            // isNeedPmd
            //      PMD、PMDE、X を扱う場合 true
            //      未使用の場合はfalse推奨
            //      使用する場合は true にすると、起動時にメニューに項目を追加します
            //      ※WAV は関連付けられないので、IPEPlugin.ExecWav でフックされる形になります
            // 
            // isNeedPmx
            //      PMX を扱う場合 true
            //      未使用の場合はfalse推奨
            //      使用する場合は true にすると、起動時にメニューに項目を追加します
            //
            // RequestText
            //      プラグインがメニューに登録される時の文字列を指示
            m_option = new PEPluginOption(false, true, "肩キャンセル削除");
        }

        /// <summary>
        /// These handles are filled from args.Host when Run starts and stay null before that.
        /// connect is used twice: once to read the model state, and again after the edits to write
        /// it back and refresh the views.
        /// </summary>
        private IPEPluginHost host;
        private IPEBuilder builder;
        private IPEShortBuilder bd;
        private IPEConnector connect;
        /// <summary>
        /// Extended PMD-side state, read from the connector in Run next to the PMX snapshot. The
        /// bone edits in this class go through PMX rather than this object.
        /// </summary>
        private IPEXPmd pex;
        /// <summary>
        /// The working model snapshot from GetCurrentState. Helpers read and change this object in
        /// place, and the editor sees those changes only after Run passes it to connect.Pmx.Update.
        /// </summary>
        private IPXPmx PMX;

        /// <summary>
        /// Run sets these to the snapshot's collections. The helper methods below index
        /// this.PMX.Bone, this.PMX.Morph and this.PMX.Node directly instead of these fields.
        /// </summary>
        private IList<IPXVertex> vertexs;
        private IList<IPXMaterial> materials;
        private IList<IPXBone> bones;
        private IList<IPXMorph> morphs;
        private IList<IPXNode> nodes;
        private IList<IPXBody> bodys;
        private IList<IPXJoint> joints;

        /// <summary>
        /// CreateMultiBone4R appends this suffix to the name of the original bone. The
        /// CreateCancelBone4 methods append the same suffix when they look up their source bone, so
        /// a shoulder split by CreateMultiBone4R is found again as Type[i] + "肩" + basicname.
        /// </summary>
        private string basicname = "W";
        /// <summary>
        /// Report text built up by the check and create helpers, one event per line, each followed
        /// by Environment.NewLine. Where a helper sets it to null, later += calls still work,
        /// because C# string concatenation treats null as an empty string.
        /// </summary>
        private string message = "";
        private string Log = "";
        /// <summary>
        /// Side prefixes for the paired bone names. Loops over this array handle index 0 before
        /// index 1, so the first side is finished before the second starts. This order decides what
        /// has already been changed when a method throws partway through.
        /// </summary>
        private string[] Type = {"左","右"};
        
        // 実行時の動作を記述します
        public override void Run(IPERunArgs args)
        {
            // Reading the state, editing, writing back and refreshing all sit in one try block. If
            // a helper throws, connect.Pmx.Update is skipped and the editor keeps its previous
            // model, even if the snapshot was already partly edited.
            try
            {
                // The connector is kept in a field because it is needed again after the edits,
                // both for Update and for the list and view refresh calls at the end.
                this.host = args.Host;
                this.builder = this.host.Builder;
                this.bd = this.host.Builder.SC;
                this.connect = this.host.Connector;

                this.pex = connect.Pmd.GetCurrentStateEx();
                // GetCurrentState returns the model as an object that this plugin edits in place.
                // Nothing reaches the editor until the Update call further down.
                this.PMX = connect.Pmx.GetCurrentState();

                // The collection references are taken after PMX is assigned. If this order were
                // reversed, they would be read from a null object.
                this.vertexs = this.PMX.Vertex;
                this.materials = this.PMX.Material;
                this.bones = this.PMX.Bone;
                this.morphs = this.PMX.Morph;
                this.nodes = this.PMX.Node;
                this.bodys = this.PMX.Body;
                this.joints = this.PMX.Joint;
                
                // Run performs only this model edit. For both sides it reattaches the arm to the
                // shoulder and the shoulder to the upper body bone, then removes the shoulder P
                // and C bones. It throws as soon as a side lacks one of the required bones.
                RemoveCancelBone4Shoulder();
                
                
                // The confirmation box is shown before the snapshot is written back. It is reached
                // only if RemoveCancelBone4Shoulder returned without throwing, so the box appears
                // only for a run that will be committed.
                MessageBox.Show("肩キャンセルを削除しました。");
                
                // Update first writes the edited snapshot into the editor. UpdateList and the two
                // PMDView calls then refresh the bone lists and the 3D view so they show the new
                // bone list and hierarchy.
                connect.Pmx.Update(this.PMX);
                connect.Form.UpdateList(UpdateObject.All);
                connect.View.PMDView.UpdateModel();
                connect.View.PMDView.UpdateView();
            }
            catch (System.Exception ex)
            {
                // Exceptions from the helpers, such as the ones thrown for missing cancel bones or
                // an ambiguous upper body name, are shown here as a warning box with the exception
                // text. Nothing from the failed run is written back.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        //--------------------------
        // とりあえず処理作成用
        //--------------------------
        private void CreateDummyBone(string bonename, string dummybonename)
        {
            // Clones the named bone, makes the clone a child of the original and copies the
            // original's tip target. The clone is inserted directly after the original, so the
            // child follows its parent in the list, and every later bone moves up one index.
            int index = GetBoneIndex(bonename);
            if (index >= 0)
            {
                IPXBone bone = this.PMX.Bone[index];
                IPXBone dummy = (IPXBone)bone.Clone() ;
                dummy.Name = dummybonename;
                dummy.Parent = bone;
                dummy.ToBone = bone.ToBone;

                this.PMX.Bone.Insert(index+1, dummy);
            }
            else
            {
                // A missing source bone is reported with a box, and the model stays unchanged.
                MessageBox.Show(bonename + "は存在しません。");
            }
        }
        
        /// <summary>
        /// For each side, reports whether the arm chain bones appear in the bone list with parents
        /// before children. GetBoneIndex returns -1 for a missing bone, so a missing bone counts as
        /// lowest. For example, with the shoulder absent (-1) and the arm at index 20, the first
        /// comparison passes, while an absent arm would fail it. Only message is changed; the model
        /// itself is not touched.
        /// </summary>
        private void CheckArmBoneIndex()
        {
            for(int i=0; i<Type.Length;i++)
            {
                string shoulder = Type[i] + "肩";
                string arm = Type[i] + "腕";
                string armtwist = Type[i] + "腕捩";
                string elbow = Type[i] + "ひじ";
                string elbowtwist = Type[i] + "手捩";
                string wrist = Type[i] + "手首";
                
                // The longer chain, which includes both twist bones, is checked only when both
                // twist bones exist. If either one is missing, the shorter chain in the else-if
                // branch is checked instead.
                if(GetBoneIndex(armtwist) >= 0 && GetBoneIndex(elbowtwist) >= 0)
                {
                    // Each nested test compares two neighbouring bones. The first pair found out
                    // of order writes its report line, and the pairs after it are not checked for
                    // this side.
                    if(GetBoneIndex(shoulder) < GetBoneIndex(arm))
                    {
                        if(GetBoneIndex(arm) < GetBoneIndex(armtwist))
                        {
                            if(GetBoneIndex(armtwist) < GetBoneIndex(elbow))
                            {
                                if(GetBoneIndex(elbow) < GetBoneIndex(elbowtwist))
                                {
                                    if(GetBoneIndex(elbowtwist) < GetBoneIndex(wrist))
                                    {
                                        message += shoulder + "/" + arm + "/" + armtwist + "/" + elbow + "/" + elbowtwist + "/" + wrist + "のIndex値は問題ありません。";
                                        message += Environment.NewLine;
                                    }
                                    else
                                    {
                                        message += elbowtwist + "より" + wrist + "のIndex値が小さいです。";
                                        message += Environment.NewLine;
                                    }
                                }
                                else
                                {
                                    message += elbow + "より" + elbowtwist + "のIndex値が小さいです。";
                                    message += Environment.NewLine;
                                }
                            }
                            else
                            {
                                message += armtwist + "より" + elbow + "のIndex値が小さいです。";
                                message += Environment.NewLine;
                            }
                        }
                        else
                        {
                            message += arm + "より" + armtwist + "のIndex値が小さいです。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += shoulder + "より" + arm + "のIndex値が小さいです。";
                        message += Environment.NewLine;
                    } 
                }
                else if(GetBoneIndex(shoulder) < GetBoneIndex(arm))
                {
                    if(GetBoneIndex(arm) < GetBoneIndex(elbow))
                    {
                        if(GetBoneIndex(elbow) < GetBoneIndex(wrist))
                        {
                           message += shoulder + "/" + arm + "/" + elbow + "/" + wrist + "のIndex値は問題ありません。";
                           message += Environment.NewLine; 
                        }
                        else
                        {
                            message += elbow + "より" + wrist + "のIndex値が小さいです。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += arm + "より" + elbow + "のIndex値が小さいです。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    message += shoulder + "より" + arm + "のIndex値が小さいです。";
                    message += Environment.NewLine;
                } 
            }
        }
        
        /// <summary>
        /// The same ordering check for the trunk. The upper body, then the optional 上半身2, then neck
        /// and head must come in that order, and both shoulders must follow the last upper body
        /// bone. Like the other index checks, it only writes to message.
        /// </summary>
        private void CheckUpperBodyBoneIndex()
        {
            string mae = "上半身";
            string usiro = "上半身2";
            string neck = "首";
            string head = "頭";
            string LS = "左肩";
            string RS = "右肩";
            
            // When 上半身2 exists, the shoulders are compared against it. Otherwise they are compared
            // against 上半身. In both cases one combined line covers both shoulders, so the report
            // does not say which shoulder failed.
            if(GetBoneIndex(usiro) >= 0 )
            {
                if(GetBoneIndex(mae) < GetBoneIndex(usiro))
                {
                    if(GetBoneIndex(usiro) < GetBoneIndex(neck))
                    {
                        if(GetBoneIndex(neck) < GetBoneIndex(head))
                        {
                            if(GetBoneIndex(usiro) < GetBoneIndex(LS) && GetBoneIndex(usiro) < GetBoneIndex(RS))
                            {
                                message += mae + "/" + usiro + "/" + neck + "/" + head + "/" + LS + "/" + RS + "のIndex値は問題ありません。";
                                message += Environment.NewLine;
                            }
                            else
                            {
                                message += usiro + "より" + LS + "/" + RS + "のIndex値が小さいです。";
                                message += Environment.NewLine;
                            }  
                        }
                        else
                        {
                            message += neck + "より" + head + "のIndex値が小さいです。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += usiro + "より" + neck + "のIndex値が小さいです。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    message += mae + "より" + usiro + "のIndex値が小さいです。";
                    message += Environment.NewLine;
                }
            }
            else
            {
                 if(GetBoneIndex(mae) < GetBoneIndex(neck))
                {
                    if(GetBoneIndex(neck) < GetBoneIndex(head))
                    {
                        if(GetBoneIndex(mae) < GetBoneIndex(LS) && GetBoneIndex(mae) < GetBoneIndex(RS))
                        {
                            message += mae + "/" + neck + "/" + head + "/" + LS + "/" + RS + "のIndex値は問題ありません。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            message += mae + "より" + LS + "/" + RS + "のIndex値が小さいです。";
                            message += Environment.NewLine;
                        }  
                    }
                    else
                    {
                        message += neck + "より" + head + "のIndex値が小さいです。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    message += mae + "より" + neck + "のIndex値が小さいです。";
                    message += Environment.NewLine;
                }
            }
        }
        
        /// <summary>
        /// Checks that 下半身 comes before both legs in the list. A failure of either leg produces the
        /// same single line that names both legs. Because of the -1 convention, a missing leg makes
        /// the test fail, and a missing 下半身 makes it pass.
        /// </summary>
        private void CheckLowerBodyBoneIndex()
        {
            string body = "下半身";
            string rleg = "右足";
            string lleg = "左足";
            
            if(GetBoneIndex(body) < GetBoneIndex(rleg) && GetBoneIndex(body) < GetBoneIndex(lleg))
            {
                message += body + "/" + lleg + "/" + rleg + "のIndex値には問題ありません。";
                message += Environment.NewLine;
            }
            else
            {
                message += body + "より" + lleg + "/" + rleg + "のIndex値が小さいです。";
                message += Environment.NewLine;
            }
        }
        
        /// <summary>
        /// For each side, checks that leg, knee, ankle and toe appear in that order. It stops at
        /// the first reversed pair and reports that pair.
        /// </summary>
        private void CheckFootBoneIndex()
        {
            for(int i = 0; i<Type.Length; i++)
            {
                string leg = Type[i] + "足";
                string knee = Type[i] + "ひざ";
                string ankle = Type[i] + "足首";
                string tiptoe = Type[i] + "つま先";
                
                if(GetBoneIndex(leg) < GetBoneIndex(knee))
                {
                    if(GetBoneIndex(knee) < GetBoneIndex(ankle))
                    {
                        if(GetBoneIndex(ankle) < GetBoneIndex(tiptoe))
                        {
                            message += leg + "/" + knee + "/" + ankle + "/" +tiptoe + "のIndex値に問題はありません。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            message += ankle + "より" + tiptoe + "のIndex値が小さいです。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += knee + "より" + ankle + "のIndex値が小さいです。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    message += leg + "より" + knee + "のIndex値が小さいです。";
                    message += Environment.NewLine;
                }
            }
        }
        
        /// <summary>
        /// For each side, points the leg's tip at the knee and turns off its local axis flag,
        /// unless both are already in that state. 下半身 must exist for anything to change, though the
        /// code only tests that it is present.
        /// </summary>
        private void CheckLegBone()
        {
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
                string legName = type + "足";
                string kneeName = type + "ひざ";
                string bodyName = "下半身";
                
                int legIndex = GetBoneIndex(legName);
                int kneeIndex = GetBoneIndex(kneeName);
                
                if(legIndex >= 0 && kneeIndex >= 0)
                {
                    int bodyIndex = GetBoneIndex(bodyName);
                    if(bodyIndex >= 0)
                    {
                        IPXBone leg = PMX.Bone[legIndex];
                        IPXBone body = PMX.Bone[bodyIndex];
                        IPXBone knee = PMX.Bone[kneeIndex];
                        
           
                        // This is a reference comparison. The leg counts as correct only if ToBone
                        // is the knee object itself and IsLocalFrame is off. A tip given as an
                        // offset fails this test and is replaced.
                        if(leg.ToBone == knee && leg.IsLocalFrame == false)
                        {
                            message += legName + "の状態は正常です。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            // SetToBone also zeroes ToOffset, so after this step the tip is
                            // defined by the knee bone alone.
                            SetToBone(leg,knee);
                            leg.IsLocalFrame = false;
                            
                            message += legName + "のLocal軸と親子関係を強制設定しました。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += legName + "/" + bodyName + "が存在しません。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    // A missing leg or knee is reported with a modal box instead of a message
                    // line. Processing of the other side continues once the box is closed.
                    MessageBox.Show(legName + "に必要なボーンが存在しません。");
                }
            }
        }
        
        /// <summary>
        /// The knee version of CheckLegBone: the tip is forced onto the ankle and the local axis
        /// flag is cleared. The leg bone must exist as a precondition.
        /// </summary>
        private void CheckKneeBone()
        {
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
                string kneeName = type + "ひざ";
                string ankleName = type + "足首";
                string legName = type + "足";
                
                int kneeIndex = GetBoneIndex(kneeName);
                int ankleIndex = GetBoneIndex(ankleName);
                
                if(kneeIndex >= 0 && ankleIndex >= 0)
                {
                    int legIndex = GetBoneIndex(legName);
                    if(legIndex >= 0)
                    {
                        IPXBone knee = PMX.Bone[kneeIndex];
                        IPXBone leg = PMX.Bone[legIndex];
                        IPXBone ankle = PMX.Bone[ankleIndex];
                        
           
                        if(knee.ToBone == ankle && knee.IsLocalFrame == false)
                        {
                            message += kneeName + "の状態は正常です。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            SetToBone(knee,ankle);
                            knee.IsLocalFrame = false;
                            
                            message += kneeName + "のLocal軸と親子関係を強制設定しました。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += kneeName + "/" + legName + "が存在しません。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    MessageBox.Show(kneeName + "ボーンに必要なボーンが存在しません。");
                }
            }
        }
        
        /// <summary>
        /// The ankle version: the tip is forced onto the toe bone, and the knee must exist.
        /// CheckTiptoeBone runs first and may rename the ankle's current tip bone to the toe name.
        /// That is why the toe index is looked up only after that call.
        /// </summary>
        private void CheckAnkleBone()
        {
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
                string ankleName = type + "足首";
                string tiptoeName = type + "つま先";
                string kneeName = type + "ひざ";
                
                int ankleIndex = GetBoneIndex(ankleName);
                
                // Because && short-circuits, CheckTiptoeBone is not called for a side whose ankle
                // is missing. Its possible rename therefore happens only when an ankle exists.
                if(ankleIndex >= 0 && CheckTiptoeBone(i))
                {
                    int tiptoeIndex = GetBoneIndex(tiptoeName);
                    if(tiptoeIndex >= 0)
                    {
                        int kneeIndex = GetBoneIndex(kneeName);
                        if(kneeIndex >= 0)
                        {
                            IPXBone ankle = PMX.Bone[ankleIndex];
                            IPXBone knee = PMX.Bone[kneeIndex];
                            IPXBone tiptoe = PMX.Bone[tiptoeIndex];
                            
               
                            if(ankle.ToBone == tiptoe && ankle.IsLocalFrame == false)
                            {
                                message += ankleName + "の状態は正常です。";
                                message += Environment.NewLine;
                            }
                            else
                            {
                                SetToBone(ankle,tiptoe);
                                ankle.IsLocalFrame = false;
                                
                                message += ankleName + "のLocal軸と親子関係を強制設定しました。";
                                message += Environment.NewLine;
                            }
                        }
                        else
                        {
                            message += ankleName + "/" + kneeName + "が存在しません。";
                            message += Environment.NewLine;
                        } 
                    }
                    else
                    {
                        message += ankleName + "/" + tiptoeName + "が存在しません。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    MessageBox.Show(ankleName + "ボーンに必要なボーンが存在しません。");
                }
            }
        }
        
        /// <summary>
        /// Makes sure a toe bone exists under the expected name for side index type. If it already
        /// exists, the method returns true without changes. If not, and the ankle's tip is a bone
        /// with zero offset, that bone is renamed to the toe name and true is returned. A missing
        /// ankle, or a tip given as an offset, returns false and changes nothing.
        /// </summary>
        private bool CheckTiptoeBone(int type)
        {
            // type indexes the two-entry Type array, so 0 and 1 are the valid values. Any other
            // value makes this array access throw.
            string pos = Type[type];
            string tiptoeName = pos + "つま先";
            string ankleName = pos + "足首";
            
            int tiptoeIndex = GetBoneIndex(tiptoeName);
            
            if(tiptoeIndex == -1)
            {
                int ankleIndex = GetBoneIndex(ankleName);
                if(ankleIndex >= 0)
                {
                    IPXBone ankle = PMX.Bone[ankleIndex];
                    if(IsToBone(ankle))
                    {
                        string bonename = ankle.ToBone.Name;
                        RenameBone(bonename,tiptoeName);
                        message += bonename + "を" + tiptoeName + "に変更しました。";
                        message += Environment.NewLine;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// The shoulder version: the tip is forced onto the arm. ExUpper2Body runs first so that a
        /// full-width 上半身２ is renamed before GetUpperBodyBone picks the upper body bone by name.
        /// </summary>
        private void CheckShoulderBone()
        {
            ExUpper2Body();
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
                string shoulderName = type + "肩";
                string armName = type + "腕";
                string bodyName = "";
                
                // GetUpperBodyBone throws when 上半身2 and 上半身２ both exist, or when no upper body
                // name is found. That exception leaves this method before either side is touched.
                IPXBone body = GetUpperBodyBone();
                bodyName = body.Name;
                
                int shoulderIndex = GetBoneIndex(shoulderName);
                int armIndex = GetBoneIndex(armName);
                
                if(shoulderIndex >= 0 && armIndex >= 0)
                {   
                    int bodyIndex = GetBoneIndex(bodyName);
                    
                    if(bodyIndex >= 0)
                    {
                        IPXBone shoulder = PMX.Bone[shoulderIndex];
                        IPXBone usiro = PMX.Bone[bodyIndex];
                        IPXBone arm = PMX.Bone[armIndex];
                        
           
                        if(shoulder.ToBone == arm && shoulder.IsLocalFrame == false)
                        {
                            message += shoulderName + "の状態は正常です。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            SetToBone(shoulder,arm);
                            shoulder.IsLocalFrame = false;
                            
                            message += shoulderName + "のLocal軸と親子関係を強制設定しました。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += shoulderName + "/" + bodyName + "が存在しません。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    MessageBox.Show(shoulderName + "ボーンに必要なボーンが存在しません。");
                }
            }
            
        }
        
        /// <summary>
        /// For each side, points the arm's tip at its target and rebuilds its local axes, without
        /// first checking whether they are already correct. The elbow pass runs first. If a bone
        /// named arm + "先" also exists, the second pass points the tip at that bone instead, so
        /// with both present the arm ends up aimed at 腕先.
        /// </summary>
        private void CheckArmBone()
        {
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
                string armName = type + "腕";
                string elbowName = type + "ひじ";
                string shoulderName = type + "肩";
                
                int armIndex = GetBoneIndex(armName);
                int elbowIndex = GetBoneIndex(elbowName);

                if(armIndex >= 0 && elbowIndex >= 0)
                {
                    int shoulderIndex = GetBoneIndex(shoulderName);
                    if(shoulderIndex >= 0)
                    {
                        IPXBone arm = PMX.Bone[armIndex];
                        IPXBone shoulder = PMX.Bone[shoulderIndex];
                        IPXBone elbow = PMX.Bone[elbowIndex];
     
                        SetToBone(arm,elbow);
                        
                        // SetLocalAxis must run before SetLocalAxis4MMDEx. It sets IsLocalFrame,
                        // and the second call does nothing unless that flag is on.
                        SetLocalAxis(armName);
                        SetLocalAxis4MMDEx(armName);
                        message += armName + "の親子関係を強制設定しました。";
                        message += Environment.NewLine;
                    }
                    else
                    {
                        message += armName + "/" + shoulderName + "が存在しません。";
                        message += Environment.NewLine;
                    } 
                }
                // The second pass runs whether or not the first one did. A model with arm and 腕先
                // but no elbow still gets its arm tip and axes set here.
                if(armIndex >= 0)
                {
                    if(GetBoneIndex(armName + "先") >= 0)
                    {
                        int shoulderIndex = GetBoneIndex(shoulderName);
                        if(shoulderIndex >= 0)
                        {
                            IPXBone arm = PMX.Bone[armIndex];
                            IPXBone shoulder = PMX.Bone[shoulderIndex];
                            IPXBone elbow = PMX.Bone[GetBoneIndex(armName + "先")];
         
                            SetToBone(arm,elbow);
                            
                            SetLocalAxis(armName);
                            SetLocalAxis4MMDEx(armName);
                            message += armName + "の親子関係を強制設定しました。";
                            message += Environment.NewLine;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Points the arm twist bone's tip at the elbow and rebuilds its axes, but only when the
        /// hierarchy matches by name: the twist's parent must be named like the arm, and the
        /// elbow's parent must be the twist. A mismatch is reported with both names, and nothing is
        /// changed.
        /// </summary>
        private void CheckArmTwistBone()
        {
            for(int i=0; i<Type.Length;i++)
            {
                string type = Type[i];
                string armTwistName = type + "腕捩";
                string elbowName = type + "ひじ";
                string armName = type + "腕";
                
                int armTwistIndex = GetBoneIndex(armTwistName);
                int elbowIndex = GetBoneIndex(elbowName);
                
                if(armTwistIndex >= 0)
                {
                    IPXBone armTwist = PMX.Bone[armTwistIndex];
                    
                    if(elbowIndex >= 0)
                    {
                        IPXBone elbow = PMX.Bone[elbowIndex];
                        int armIndex = GetBoneIndex(armName);
                        
                        if(armIndex >= 0)
                        {
                            IPXBone arm = PMX.Bone[armIndex];
                            
                            // Parent is read without a null test. A twist bone that has no parent
                            // raises a NullReferenceException, which ends the method for both
                            // sides.
                            if(armTwist.Parent.Name == armName)
                            {
                                if(elbow.Parent.Name == armTwistName)
                                {
                                    SetToBone(armTwist, elbow);
                                    
                                    SetLocalAxis(armTwistName);
                                    SetLocalAxis4MMDEx(armTwistName);
                                
                                    message += armTwistName + "の親子関係とLocal軸を強制設定しました。";
                                    message += Environment.NewLine;
                                }
                                else
                                {
                                    message += armTwistName +"/子ボーン名：" +elbow.Parent.Name + "と定義子ボーン名："+ armTwistName + "が一致しません。";
                                    message += Environment.NewLine; 
                                }
                            }
                            else
                            {
                                message += armTwistName + "/親ボーン名：" + armTwist.Parent.Name + "と定義親ボーン名：" + armName + "が一致しません。";
                                message += Environment.NewLine;
                            }
                        }
                        else
                        {
                            message += armTwistName + "/" + armName + "は存在しないようです。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += armTwistName + "/" + elbowName + "は存在しないようです。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    message += armTwistName + "は存在しないようです。";
                    message += Environment.NewLine;
                }
            }
        }     
        
        /// <summary>
        /// For each side, points the elbow's tip at the wrist and rebuilds its local axes, with no
        /// check for an already-correct state. The arm must exist. A missing elbow or wrist opens a
        /// box for that side.
        /// </summary>
        private void CheckElbowBone()
        {
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
                string elbowName = type + "ひじ";
                string wristName = type + "手首";
                string armName = type + "腕";
                
                int elbowIndex = GetBoneIndex(elbowName);
                int wristIndex = GetBoneIndex(wristName);
                
                if(elbowIndex >= 0 && wristIndex >= 0)
                {
                    int armIndex = GetBoneIndex(armName);
                    if(armIndex >= 0)
                    {
                        IPXBone elbow = PMX.Bone[elbowIndex];
                        IPXBone arm = PMX.Bone[armIndex];
                        IPXBone wrist = PMX.Bone[wristIndex];
                        
           
                        SetToBone(elbow,wrist);
                        
                        SetLocalAxis(elbowName);
                        SetLocalAxis4MMDEx(elbowName);

                        message += elbowName + "のLocal軸と親子関係を強制設定しました。";
                        message += Environment.NewLine;
                    }
                    else
                    {
                        message += elbowName + "/" + armName + "が存在しません。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    MessageBox.Show(elbowName + "に必要なボーンが存在しません。");
                }
            }
        }
        
        /// <summary>
        /// The elbow twist version of CheckArmTwistBone. The twist's parent must be the elbow and
        /// the wrist's parent must be the twist before the tip is set to the wrist and the axes are
        /// rebuilt.
        /// </summary>
        private void CheckElbowTwistBone()
        {
            for(int i=0; i<Type.Length;i++)
            {
                string type = Type[i];
                string elbowTwistName = type + "手捩";
                string wristName = type + "手首";
                string elbowName = type + "ひじ";
                
                int elbowTwistIndex = GetBoneIndex(elbowTwistName);
                int wristIndex = GetBoneIndex(wristName);
                
                if(elbowTwistIndex >= 0)
                {
                    IPXBone elbowTwist = PMX.Bone[elbowTwistIndex];
                    if(wristIndex >= 0)
                    {
                        IPXBone wrist = PMX.Bone[wristIndex];
                        int elbowIndex = GetBoneIndex(elbowName);
                        
                        if(elbowIndex >= 0)
                        {
                            IPXBone elbow = PMX.Bone[elbowIndex];
                            
                            if(elbowTwist.Parent.Name == elbowName)
                            {
                                if(wrist.Parent.Name == elbowTwistName)
                                {
                                    SetToBone(elbowTwist, wrist);
                                    
                                    SetLocalAxis(elbowTwistName);
                                    SetLocalAxis4MMDEx(elbowTwistName);
                                
                                    message += elbowTwistName + "の親子関係とLocal軸を強制設定しました。";
                                    message += Environment.NewLine;
                                }
                                else
                                {
                                    message += elbowTwistName +"/子ボーン名：" +wrist.Parent.Name + "と定義子ボーン名："+ elbowTwistName + "が一致しません。";
                                    message += Environment.NewLine;
                                }
                            }
                            else
                            {
                                message += elbowTwistName + "/親ボーン名：" + elbowTwist.Parent.Name + "と定義親ボーン名：" + elbowName + "が一致しません。";
                                message += Environment.NewLine;
                            }
                        }
                        else
                        {
                            message += elbowTwistName + "/" + elbowName + "は存在しないようです。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += elbowTwistName + "/" + wristName + "は存在しないようです。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    message += elbowTwistName + "は存在しないようです。";
                    message += Environment.NewLine;
                }
            }
        }     
        
        /// <summary>
        /// For each side, gives the wrist a tip bone named 手先 and rebuilds its axes. There are
        /// three cases: an existing 手先 is reused; otherwise the wrist's current bone tip is renamed
        /// to 手先; otherwise a new 手先 is built from the wrist's position plus its ToOffset and
        /// appended.
        /// </summary>
        private void CheckWristBone()
        {
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
                string wristName = type + "手首";
                string tiptoeName = type + "手先";
                string elbowName = type + "ひじ";
                
                int wristIndex = GetBoneIndex(wristName);
                int tiptoeIndex = GetBoneIndex(tiptoeName);
                
                if(wristIndex >= 0)
                {
                        IPXBone wrist = PMX.Bone[wristIndex];
                        // No bone has the expected tip name. IsToBone decides whether an existing
                        // bone tip can be adopted by renaming, or whether a new bone has to be
                        // made from the offset.
                        if(tiptoeIndex == -1)
                        {
                            if(IsToBone(wrist))
                            {
                                IPXBone tiptoe = wrist.ToBone;
                                string bonename = tiptoe.Name;
                                RenameBone(bonename,tiptoeName);
                                message += bonename + "を" + tiptoeName + "に変更しました。";
                                message += Environment.NewLine;
                                
                                int elbowIndex = GetBoneIndex(elbowName);
                                if(elbowIndex >= 0)
                                {
                                    SetToBone(wrist,tiptoe);
                                    
                                    SetLocalAxis(wristName);
                                    SetLocalAxis4MMDEx(wristName);
                                
                                    message += wristName + "のLocal軸と親子関係を強制設定しました。";
                                    message += Environment.NewLine;
                                }
                                else
                                {
                                    message += wristName + "/" + elbowName +"が存在しません。";
                                    message += Environment.NewLine;
                                }
                            }
                            else
                            {
                                // CreateTargetBone returns a bone that is not yet in the list. It
                                // is added only after the elbow check passes, and Add appends it
                                // to the end of the bone list rather than next to the wrist.
                                IPXBone wristTiptoe = CreateTargetBone(wristName,tiptoeName);
                                wrist.ToBone = wristTiptoe;
                                wrist.ToOffset = new V3(0,0,0);
                                
                                
                                int elbowIndex = GetBoneIndex(elbowName);
                                if(elbowIndex >= 0)
                                {
                                    IPXBone elbow = PMX.Bone[elbowIndex];
                                    SetToBone(wrist,wristTiptoe);
                                    
                                    SetLocalAxis(wristName);
                                    SetLocalAxis4MMDEx(wristName);
                                
                                    message += wristName + "のLocal軸と親子関係を強制設定しました。";
                                    message += Environment.NewLine;
                                    PMX.Bone.Add(wristTiptoe);
                                    message += tiptoeName + "を作成しました。";
                                    message += Environment.NewLine;
                                }
                                else
                                {
                                    message += wristName + "/" + elbowName +"が存在しません。";
                                    message += Environment.NewLine;
                                }
                            }
                        }
                        else
                        {
                            // The tip bone already exists. The wrist is pointed at it and its axes
                            // are rebuilt, with no check for an already-correct state.
                            int elbowIndex = GetBoneIndex(elbowName);
                            if(elbowIndex >= 0)
                            {
                                IPXBone elbow = PMX.Bone[elbowIndex];
                                IPXBone tiptoe = PMX.Bone[tiptoeIndex];
                                SetToBone(wrist,tiptoe);
                                
                                SetLocalAxis(wristName);
                                SetLocalAxis4MMDEx(wristName);
                                
                                message += wristName + "のLocal軸と親子関係を強制設定しました。";
                                message += Environment.NewLine;
                            }
                            else
                            {
                                message += wristName + "/" + elbowName +"が存在しません。";
                                message += Environment.NewLine;
                            }
                        }
                }
                else
                {
                    MessageBox.Show(wristName +"が存在しません。");
                }
            }
        }     
        
        /// <summary>
        /// For each side, walks a table of rows and gives each finger segment a tip bone and
        /// rebuilt local axes, using the same three-way logic as CheckWristBone. Which table is
        /// used depends on whether a 親指０ bone exists: if it does, the thumb chain starts at 親指０ (15
        /// rows); if not, 親指１ hangs from the wrist (14 rows).
        /// </summary>
        private void CheckFingerBone()
        {
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
           
                // The rows hold name suffixes that are combined with the side prefix. Column 0 is
                // the bone, column 1 is the tip it should point at, and column 2 is the parent
                // that must exist before the bone is changed. The index finger's tip is written
                // 人差指先 while its joints use 人指.
                string[,] parentCorrect = {
                        {"親指０","親指１","手首"},
                        {"親指１","親指２","親指０"},
                        {"親指２","親指先","親指１"},
                        {"人指１","人指２","手首"},
                        {"人指２","人指３","人指１"},
                        {"人指３","人差指先","人指２"},
                        {"中指１","中指２","手首"},
                        {"中指２","中指３","中指１"},
                        {"中指３","中指先","中指２"},
                        {"薬指１","薬指２","手首"},
                        {"薬指２","薬指３","薬指１"},
                        {"薬指３","薬指先","薬指２"},
                        {"小指１","小指２","手首"},
                        {"小指２","小指３","小指１"},
                        {"小指３","小指先","小指２"},
                      
            };
                string[,] parentNone ={
                        {"親指１","親指２","手首"},
                        {"親指２","親指先","親指１"},
                        
                        {"人指１","人指２","手首"},
                        {"人指２","人指３","人指１"},
                        {"人指３","人差指先","人指２"},
                        
                        {"中指１","中指２","手首"},
                        {"中指２","中指３","中指１"},
                        {"中指３","中指先","中指２"},
                        
                        {"薬指１","薬指２","手首"},
                        {"薬指２","薬指３","薬指１"},
                        {"薬指３","薬指先","薬指２"},
                        
                        {"小指１","小指２","手首"},
                        {"小指２","小指３","小指１"},
                        {"小指３","小指先","小指２"},
                      
            };
                
                string[,] Name;
                
                if(GetBoneIndex(type + "親指０") >= 0)
                {
                    Name = parentCorrect;
                    message += type + "親指０が存在します。";
                    message += Environment.NewLine;
                }
                else
                {
                    Name = parentNone;
                    message += type + "親指０が存在しません。";
                    message += Environment.NewLine;
                }
                
                // GetLength(0) is the row count, 15 or 14 depending on the table chosen above.
                for(int j = 0; j< Name.GetLength(0); j++)
                {
                    string boneName = type + Name[j,0];
                    string targetBoneName = type + Name[j,1];
                    int boneIndex = GetBoneIndex(boneName);
                    int targetIndex = GetBoneIndex(targetBoneName);
                    
                    if(boneIndex >= 0)
                    {
                        IPXBone bone = PMX.Bone[boneIndex];
                        string parentName = type + Name[j,2];
                        // No bone has the tip name. Either the bone's current zero-offset bone tip
                        // is renamed, or a new tip is built at Position + ToOffset. The new tip is
                        // added only once the parent check passes.
                        if(targetIndex == -1)
                        {
                            if(IsToBone(bone))
                            {
                                IPXBone tiptoe = bone.ToBone;
                                string bonename = tiptoe.Name;
                                RenameBone(bonename,targetBoneName);
                                
                                message += bonename + "を" + targetBoneName + "に変更しました。";
                                message += Environment.NewLine;
                                    
                                int parentIndex = GetBoneIndex(parentName);
                                if(parentIndex >= 0)
                                {
                                    
                                    SetToBone(bone,tiptoe);
                                    
                                    SetLocalAxis(boneName);
                                    SetLocalAxis4MMDEx(boneName);
                                }
                                else
                                {
                                    message += boneName + "/" + parentName +"が存在しません。";
                                    message += Environment.NewLine;
                                }
                            }
                            else
                            {
                                IPXBone target = CreateTargetBone(boneName, targetBoneName);
                                
                                int parentIndex = GetBoneIndex(parentName);
                                if(parentIndex >= 0)
                                {
                                    SetToBone(bone,target);
                                    
                                    SetLocalAxis(boneName);
                                    SetLocalAxis4MMDEx(boneName);
                                    
                                    PMX.Bone.Add(target);
                                    message += targetBoneName + "を作成しました。";
                                    message += Environment.NewLine; 
                                }
                                else
                                {
                                    message += boneName + "/" + parentName +"が存在しません。";
                                    message += Environment.NewLine;
                                }
                            }
                        }
                        else
                        {
                            int parentIndex = GetBoneIndex(parentName);
                            if(parentIndex >= 0)
                            {
                                IPXBone target = PMX.Bone[targetIndex];
                                SetToBone(bone,target);
                                    
                                SetLocalAxis(boneName);
                                SetLocalAxis4MMDEx(boneName);
                            }
                            else
                            {
                                message += boneName + "/" + parentName +"が存在しません。";
                                message += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        // A missing finger bone opens a box for that row. A side without finger
                        // bones can therefore open up to 15 boxes, so a model without fingers can
                        // produce 30 boxes in one call.
                        MessageBox.Show(boneName + "ボーンに必要なボーンが存在しません。");
                    }
                }
            }   
        }
        
        /// <summary>
        /// Gives 下半身 a tip bone named 下半身先. There are three cases: an existing 下半身先 is reused;
        /// otherwise the current bone tip is renamed; otherwise a new bone at Position + ToOffset
        /// is appended. The local axis flag is cleared in each case that makes a change.
        /// </summary>
        private void CheckLowerBodyBone()
        {
            string bodyName = "下半身";
            string bodyTargetName = "下半身先";
            
            int bodyIndex = GetBoneIndex(bodyName);
            int bodyTargetIndex = GetBoneIndex(bodyTargetName);
            
            if(bodyIndex >= 0)
            {
                IPXBone body = PMX.Bone[bodyIndex];
                
                if(bodyTargetIndex == -1)
                {
                    if(IsToBone(body))
                    {
                        IPXBone bodytarget = body.ToBone;
                        string bonename = bodytarget.Name;
                        RenameBone(bonename,bodyTargetName);
                        
                        SetToBone(body,bodytarget);
                        body.IsLocalFrame = false;
                        
                        message += bonename + "を" + bodyTargetName + "に変更しました。";
                        message += Environment.NewLine;
                    }
                    else
                    {
                        IPXBone newBody = CreateTargetBone(bodyName, bodyTargetName);
                        SetToBone(body,newBody);
                        body.IsLocalFrame = false;
                        
                        message += bodyName +"の親子関係を強制設定しました。";
                        message += Environment.NewLine;
                        
                        PMX.Bone.Add(newBody);
                        message += bodyTargetName + "を作成しました。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    IPXBone bodytarget = PMX.Bone[bodyTargetIndex];
                    
                    
                    if(body.ToBone == bodytarget && body.IsLocalFrame == false)
                    {
                        message += bodyName + "の状態は正常です。";
                        message += Environment.NewLine;
                    }
                    else
                    {
                        SetToBone(body,bodytarget);
                        body.IsLocalFrame = false;
                        
                        message +=  bodyName + "の親子関係を強制設定しました。";
                        message += Environment.NewLine;
                    }
                }
            }
            else
            {
                MessageBox.Show(bodyName + "ボーンに必要なボーンが存在しません。");
            }
        }
        
        /// <summary>
        /// Gives 上半身 a tip, after ExUpper2Body has normalised the 上半身2 names. The target is 上半身先 by
        /// default, and the same reuse, rename or create scheme as the lower body applies. The
        /// difference is that the new tip is cloned from the neck instead of being built by
        /// CreateTargetBone.
        /// </summary>
        private void CheckUpperBodyBone()
        {
            ExUpper2Body();
            
            string usiro = "上半身";
            string usiroTargetName = "上半身先";
            
            IPXBone body = GetUpperBodyBone();
            
            // When GetUpperBodyBone resolves to 上半身2, that bone becomes the tip target instead of
            // 上半身先. For example, in a model that has 上半身2, the tip of 上半身 is set to 上半身2, and the
            // existing-target branch below is taken.
            if(body.Name != usiro)
            {
                usiroTargetName = body.Name;
            }
            
            int usiroIndex = GetBoneIndex(usiro);
            int usiroTargetIndex = GetBoneIndex(usiroTargetName);
            
            if(usiroIndex >= 0)
            {
                IPXBone bodyUpper = PMX.Bone[usiroIndex];
                
                if(usiroTargetIndex == -1)
                {
                    if(IsToBone(bodyUpper))
                    {
                        string bonename = bodyUpper.ToBone.Name;
                        // If the current tip is the neck, the neck is not renamed. Instead a new
                        // tip bone is cloned from it, and that clone keeps the neck's position.
                        // The neck itself is then reparented to 上半身.
                        if(bonename == "首")
                        {
                            IPXBone neck = PMX.Bone[GetBoneIndex("首")];
                            IPXBone newbody = (IPXBone)neck.Clone();
                            neck.Parent = bodyUpper;
                            
                            newbody.Name = usiroTargetName;
                            newbody.Parent = bodyUpper;
                            // The settings for the new tip match those in CreateTargetBone: no tip
                            // of its own, zero offset, hidden, rotatable but not movable, and no
                            // IK, fixed axis, append or after-physics flags.
                            newbody.ToBone = null;
                            newbody.ToOffset = new V3(0,0,0);
                            newbody.Visible = false;
                            newbody.Controllable = true;
                            newbody.IsRotation = true;
                            newbody.IsTranslation = false;
                            newbody.Level = 0;
                            newbody.IsLocalFrame = false;
                            newbody.IsIK = false;
                            newbody.IsFixAxis = false;
                            newbody.IsAppendRotation = false;
                            newbody.IsAppendTranslation = false;
                            newbody.IsAfterPhysics = false;
                            
                            SetToBone(bodyUpper,newbody);
                            bodyUpper.IsLocalFrame = false;
                            
                            message += usiro + "の親子関係を強制設定しました。";
                            message += Environment.NewLine;
                            
                            PMX.Bone.Add(newbody);
                            message += usiroTargetName +"を作成しました。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            IPXBone bodytarget = bodyUpper.ToBone;
                            string tname = bodytarget.Name;
                            RenameBone(tname,usiroTargetName);
                            
                            SetToBone(bodyUpper,bodytarget);
                            bodyUpper.IsLocalFrame = false;
                            
                            PMX.Bone.Add(bodytarget);
                            message += tname + "を" + usiroTargetName + "に変更しました。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        
                        // When there is no bone tip, a clone of the neck becomes the new tip. This
                        // path therefore needs 首 to exist, because the result of GetBoneIndex is
                        // used as an index without a range test.
                        IPXBone neck = PMX.Bone[GetBoneIndex("首")];
                        IPXBone newbody = (IPXBone)neck.Clone();
                        neck.Parent = bodyUpper;
                        
                        newbody.Name = usiroTargetName;
                        newbody.Parent = bodyUpper;
                        newbody.ToBone = null;
                        newbody.ToOffset = new V3(0,0,0);
                        newbody.Visible = false;
                        newbody.Controllable = true;
                        newbody.IsRotation = true;
                        newbody.IsTranslation = false;
                        newbody.Level = 0;
                        newbody.IsLocalFrame = false;
                        newbody.IsIK = false;
                        newbody.IsFixAxis = false;
                        newbody.IsAppendRotation = false;
                        newbody.IsAppendTranslation = false;
                        newbody.IsAfterPhysics = false;
                        
                        // This direct assignment is followed by SetToBone, which sets the same
                        // bone and also zeroes the offset.
                        bodyUpper.ToBone = newbody;
                        SetToBone(bodyUpper,newbody);
                        bodyUpper.IsLocalFrame = false;
                        
                        message += usiro + "の親子関係を強制設定しました。";
                        message += Environment.NewLine;
                        
                        PMX.Bone.Add(newbody);
                        message += usiroTargetName +"を作成しました。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    IPXBone bodytarget = PMX.Bone[usiroTargetIndex];
                    
                    // The same already-correct test as in the leg and knee checks: the right tip
                    // object and the local axis flag off.
                    if(bodyUpper.ToBone == bodytarget && bodyUpper.IsLocalFrame == false)
                    {
                        message += usiro + "の状態は正常です。";
                        message += Environment.NewLine;
                    }
                    else
                    {
                        SetToBone(bodyUpper,bodytarget);
                        bodyUpper.IsLocalFrame = false;
                
                        message += usiro + "の親子関係を強制設定しました。";
                        message += Environment.NewLine;    
                    }
                }
            }
            else
            {
                MessageBox.Show(usiro +"ボーンに必要なボーンが存在しません。");
            }
        }
        
        /// <summary>
        /// The same scheme for 上半身2 with the tip 上半身2先. ExUpper2Body runs first, and when 上半身2
        /// exists without 上半身2先 it adds that tip, so the lookup right after it finds one.
        /// </summary>
        private void CheckUpper2BodyBone()
        {
            ExUpper2Body();
            
            string usiro = "上半身2";
            string usiroTargetName = "上半身2先";
            string body = "上半身";
            
            int usiroIndex = GetBoneIndex(usiro);
            int usiroTargetIndex = GetBoneIndex(usiroTargetName);
            
            if(usiroIndex >= 0)
            {
                IPXBone bodyUpper = PMX.Bone[usiroIndex];
            
                if(usiroTargetIndex == -1)
                {
                    if(IsToBone(bodyUpper))
                    {
                        string bonename = bodyUpper.ToBone.Name;
                        if(bonename == "首")
                        {
                            IPXBone neck = PMX.Bone[GetBoneIndex(bonename)];
                            IPXBone newbody = (IPXBone)neck.Clone();
                            neck.Parent = bodyUpper;
                            
                            newbody.Name = usiroTargetName;
                            newbody.Parent = bodyUpper;
                            newbody.ToBone = null;
                            newbody.ToOffset = new V3(0,0,0);
                            newbody.Visible = false;
                            newbody.Controllable = true;
                            newbody.IsRotation = true;
                            newbody.IsTranslation = false;
                            newbody.Level = 0;
                            newbody.IsLocalFrame = false;
                            newbody.IsIK = false;
                            newbody.IsFixAxis = false;
                            newbody.IsAppendRotation = false;
                            newbody.IsAppendTranslation = false;
                            newbody.IsAfterPhysics = false;
                            
                            SetToBone(bodyUpper,newbody);
                            bodyUpper.IsLocalFrame = false;
                            
                            message += usiro + "の親子関係を強制設定しました。";
                            message += Environment.NewLine;
                            
                            PMX.Bone.Add(newbody);
                            message += usiroTargetName + "を作成しました。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            IPXBone bodytarget = bodyUpper.ToBone;
                            RenameBone(bonename,usiroTargetName);
                            
                            SetToBone(bodyUpper,bodytarget);
                            bodyUpper.IsLocalFrame = false;
                            
                            message += usiro + "の親子関係を強制設定しました。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        // With no bone tip and a neck that is not involved, the new tip comes from
                        // CreateTargetBone at 上半身2's position plus its ToOffset.
                        IPXBone newbody = CreateTargetBone(usiro,usiroTargetName);
                        SetToBone(bodyUpper,newbody);
                        bodyUpper.IsLocalFrame = false;
                        
                        message += usiro + "の親子関係を強制設定しました。";
                        message += Environment.NewLine;
                        
                        PMX.Bone.Add(newbody);
                        message += usiroTargetName + "を作成しました。";
                        message += Environment.NewLine;
                    }
                }
                else
                {
                    // The already-correct branch also requires 上半身 to exist; otherwise it only
                    // reports.
                    int bodyIndex = GetBoneIndex(body);
                    if(bodyIndex >= 0)
                    {
                        IPXBone bodytarget = PMX.Bone[usiroTargetIndex];
                        
                        if(bodyUpper.ToBone == bodytarget && bodyUpper.IsLocalFrame == false)
                        {
                            message += usiro + "の状態は正常です。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            SetToBone(bodyUpper,bodytarget);
                            bodyUpper.IsLocalFrame = false;
                            
                            message += usiro + "の親子関係を強制設定しました。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += usiro + "/" + body +"が存在しません。";
                        message += Environment.NewLine;
                    }
                }
            }
            else
            {
                MessageBox.Show(usiro + "が存在しません。");
            }
        }
        
        /// <summary>
        /// Points the neck's tip at the head and clears its local axis flag, unless both already
        /// hold. The parent bone is taken as 上半身2 when present, otherwise 上半身, and the code only
        /// tests that it exists.
        /// </summary>
        private void CheckNeckBone()
        {
            ExUpper2Body(); //上半身2
            
            string neck = "首";
            string head = "頭";
            
            int neckIndex = GetBoneIndex(neck);
            int headIndex = GetBoneIndex(head);
            
            if(neckIndex >= 0)
            {
                if(headIndex == -1)
                {
                    // A missing head is reported with a box, and the neck is left as it was.
                    MessageBox.Show(head + "が存在しません。");
                }
                else
                {
                    string usiro = "上半身2";
                    if(GetBoneIndex(usiro) == -1)
                    {
                        usiro = "上半身";
                    }
                    
                    int usiroIndex = GetBoneIndex(usiro);
                    
                    if(usiroIndex >= 0)
                    {
                        IPXBone neckbone = PMX.Bone[neckIndex];
                        IPXBone headbone = PMX.Bone[headIndex];
                        
                        if(neckbone.ToBone == headbone && neckbone.IsLocalFrame == false)
                        {
                            message += neck + "の状態は正常です。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            SetToBone(neckbone,headbone);
                            neckbone.IsLocalFrame = false;
                            
                            message += neck + "の親子関係を強制設定しました。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += neck + "/" + usiro +"が存在しません。";
                        message += Environment.NewLine;
                    }
                }
            }
            else
            {
                MessageBox.Show(neck + "ボーンに必要なボーンが存在しません。");
            }
        }
        
        /// <summary>
        /// Gives 頭 a tip bone named 頭先 using the reuse, rename or create scheme. The neck must
        /// exist in the reuse and create branches. The rename branch does not test for the neck.
        /// </summary>
        private void CheckHeadBone()
        {
            
            string head = "頭";
            string headTargetName = "頭先";
            string neck = "首";
            
            int headIndex = GetBoneIndex(head);
            
            if(headIndex >= 0)
            {
                IPXBone headbone = PMX.Bone[headIndex];
                int headTargetIndex = GetBoneIndex(headTargetName);
                
                if(headTargetIndex == -1)
                {
                    if(IsToBone(headbone))
                    {
                        IPXBone headtarget = headbone.ToBone;
                        
                        string bonename = headtarget.Name;
                        RenameBone(bonename,headTargetName);
                        
                        SetToBone(headbone,headtarget);
                        headbone.IsLocalFrame = false;
                        
                        message += bonename + "を" + headTargetName + "に変更しました。";
                        message += Environment.NewLine;
                    }
                    else
                    {
                        IPXBone newbody = CreateTargetBone(head,headTargetName);
                        int neckIndex = GetBoneIndex(neck);
                        if(neckIndex >= 0)
                        {
                            SetToBone(headbone,newbody);
                            headbone.IsLocalFrame = false;
                            
                            message += head +"の親子関係を強制設定しました。";
                            message += Environment.NewLine;
                            
                            PMX.Bone.Add(newbody);
                            message += headTargetName + "を作成しました。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            message += head + "/" + neck + "が存在しません。";
                            message += Environment.NewLine;
                        }
                    }
                }
                else
                {
                    IPXBone headtarget = PMX.Bone[headTargetIndex];
                    int neckIndex = GetBoneIndex(neck);
                    if(neckIndex >= 0)
                    {
                        if(headbone.ToBone == headtarget && headbone.IsLocalFrame == false)
                        {
                            message += head + "の状態は正常です。";
                            message += Environment.NewLine;
                        }
                        else
                        {
                            SetToBone(headbone,headtarget);
                            headbone.IsLocalFrame = false;
                            
                            message += head +"の親子関係を強制設定しました。";
                            message += Environment.NewLine;
                        }
                    }
                    else
                    {
                        message += head + "/" + neck + "が存在しません。";
                        message += Environment.NewLine;
                    }
                }
            }
            else
            {
                MessageBox.Show(head + "ボーンに必要なボーンが存在しません。");
            }
        }
        /// <summary>
        /// Normalises the full-width name 上半身２ and its tip to the half-width names used elsewhere,
        /// then makes sure 上半身2先 exists. A rename is skipped with a box if the half-width name is
        /// already taken. The new tip is a hidden clone of 首, parented to 上半身2, and the neck is
        /// reparented to 上半身2 as well, so 首 must exist for this step.
        /// </summary>
        private void ExUpper2Body()
        {
            string Upper2O = "上半身２";
            string Upper2 = "上半身2";
            string Upper2OTargetName = Upper2O + "先";
            string Upper2TargetName = Upper2 + "先";
            
            if(GetBoneIndex(Upper2O) >= 0)
            {
                RenameBone(Upper2O,Upper2);
                message += Upper2O + "を" + Upper2 +"に名称変更しました。";
                message += Environment.NewLine;   
            }
            
            if(GetBoneIndex(Upper2OTargetName) >= 0)
            {
                RenameBone(Upper2OTargetName,Upper2TargetName);
                
                message += Upper2OTargetName + "を" + Upper2TargetName + "に名称変更しました。";
                message += Environment.NewLine;
                
            }
            
            // Runs after the renames, so a model that had only the full-width names gets its tip
            // checked under the new half-width names.
            if(GetBoneIndex(Upper2) >= 0 && GetBoneIndex(Upper2TargetName) == -1)
            {
                IPXBone bodyUpper = PMX.Bone[GetBoneIndex(Upper2)];
                IPXBone neck = PMX.Bone[GetBoneIndex("首")];
                IPXBone newbody = (IPXBone)neck.Clone();
                neck.Parent = bodyUpper;
                
                newbody.Name = Upper2TargetName;
                newbody.Parent = bodyUpper;
                newbody.ToBone = null;
                newbody.ToOffset = new V3(0,0,0);
                newbody.Visible = false;
                newbody.Controllable = true;
                newbody.IsRotation = true;
                newbody.IsTranslation = false;
                newbody.Level = 0;
                newbody.IsLocalFrame = false;
                newbody.IsIK = false;
                newbody.IsFixAxis = false;
                newbody.IsAppendRotation = false;
                newbody.IsAppendTranslation = false;
                newbody.IsAfterPhysics = false;
                
                // The tip is set without resetting ToOffset, so an offset already on 上半身2 stays as
                // it is, and IsToBone returns true only if that offset is zero.
                bodyUpper.ToBone = newbody;
                PMX.Bone.Add(newbody);
                message += Upper2TargetName + "を追加しました。"; 
                message += Environment.NewLine;
            }
        }
        //--------------------------
        // 基本的な操作
        //--------------------------

        // インデックスの取得


        // 各データのIndex値を取得する関数
        private int GetBoneIndex(string bonename)
        {
            // A linear scan by exact name. When names repeat, the first match wins, and -1 means
            // the bone is absent. Callers look indexes up again after an Insert, because inserting
            // shifts the indexes of later bones.
            for(int i = 0; i < PMX.Bone.Count; i++)
            {
                if(PMX.Bone[i].Name == bonename) return i;
            }
            return -1;
        }

        /// <summary>
        /// The same first-match linear lookup over morphs, returning -1 when the name is not found.
        /// </summary>
        private int GetMorphIndex(string morphname)
        {
            for (int i = 0; i < PMX.Morph.Count; i++)
            {
                if (PMX.Morph[i].Name == morphname) return i;
            }
            return -1;
        }

        /// <summary>
        /// The same first-match linear lookup over display frames (nodes).
        /// </summary>
        private int GetFrameIndex(string frame)
        {
            for(int i = 0; i < PMX.Node.Count; i++)
            {
                if (PMX.Node[i].Name == frame) return i;
            }
            return -1;
        }


        // ボーン
        private bool IsToBone(IPXBone Bone)
        {
            // Returns true only for a tip given as a bone with a zero offset. A null ToBone, or a
            // bone combined with a nonzero offset, returns false. Several checks use false as the
            // signal to build a new tip bone from the offset.
            if(Bone.ToBone == null)
            {
                return false;
            }
            else
            {
                if(Bone.ToOffset.X == 0 && Bone.ToOffset.Y == 0 && Bone.ToOffset.Z == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Pairs the bone tip with a zero offset, so IsToBone returns true for this bone
        /// afterwards.
        /// </summary>
        private void SetToBone(IPXBone Bone, IPXBone ToBone)
        {
            Bone.ToBone = ToBone;
            Bone.ToOffset = new V3(0, 0, 0);
        }

        /// <summary>
        /// Clears the tip entirely: no target bone and a zero offset.
        /// </summary>
        private void SetNullToBone(IPXBone Bone)
        {
            Bone.ToBone = null;
            Bone.ToOffset = new V3(0, 0, 0);
        }

        /// <summary>
        /// Switches the tip to offset form by clearing ToBone. After this, IsToBone returns false
        /// even when the offset is zero.
        /// </summary>
        private void SetToOffset(IPXBone Bone, V3 Offset)
        {
            Bone.ToBone = null;
            Bone.ToOffset = Offset;
        }

        /// <summary>
        /// Hides a bone by name. Visible and Controllable are switched off together through
        /// SetUnseen, and a missing name only opens a box.
        /// </summary>
        private void ChangeUnseen(string bonename)
        {
            int index = GetBoneIndex(bonename);
            if(index >= 0)
            {
                IPXBone bone = this.PMX.Bone[index];
                SetUnseen(bone);
            }
            else
            {
                MessageBox.Show(bonename + "が存在しません。");
            }

        }

        /// <summary>
        /// The opposite of ChangeUnseen: turns Visible and Controllable back on.
        /// </summary>
        private void ChangeSeen(string bonename)
        {
            int index = GetBoneIndex(bonename);
            if (index >= 0)
            {
                IPXBone bone = this.PMX.Bone[index];
                SetSeen(bone);
            }
            else
            {
                MessageBox.Show(bonename + "が存在しません。");
            }

        }

        private void SetUnseen(IPXBone Bone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
        }

        private void SetSeen(IPXBone Bone)
        {
            Bone.Visible = true;
            Bone.Controllable = true;
        }

        // 付与
        private void AddAppendByName(string bonename, string appendbonename, float ratio, int AppendType)
        {
            // Adds an append (inherited motion) by bone names. AppendType 0 gives rotation and
            // translation, 1 gives rotation only, and 2 gives translation only. Other values, or a
            // missing bone, change nothing and report nothing.
            int index = GetBoneIndex(bonename);
            if (index >= 0)
            {
                IPXBone bone = this.PMX.Bone[index];

                int appendindex = GetBoneIndex(appendbonename);
                if (appendindex >= 0)
                {
                    IPXBone appendBone = this.PMX.Bone[appendindex];
                    switch (AppendType)
                    {
                        case 0:
                            SetAppend(bone, appendBone, ratio);
                            break;
                        case 1:
                            SetAppendRotation(bone, appendBone, ratio);
                            break;
                        case 2:
                            SetAppendTranslation(bone, appendBone, ratio);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the append source and ratio and turns on both rotation and translation. UnSetAppend
        /// below undoes this by clearing the source, setting the ratio to 0 and clearing both
        /// flags.
        /// </summary>
        private void SetAppend(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }

        private void UnSetAppend(IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = false;
        }

        /// <summary>
        /// Append variants that inherit only rotation or only translation. The other flag is turned
        /// off explicitly so that an earlier SetAppend does not leave it on.
        /// </summary>
        private void SetAppendRotation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }

        private void SetAppendTranslation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
        }

        /// <summary>
        /// Builds an unlinked tip bone for BoneName at Position + ToOffset, cloned from the source
        /// so the remaining settings carry over. For example, a bone at (1,2,0) with ToOffset
        /// (0,-1,0) gives a tip at (1,1,0). The caller has to add the result to the bone list.
        /// </summary>
        private IPXBone CreateTargetBone(string BoneName, string TargetBoneName)
        {
            V3 naname;
            V3 position;

            // The index is used without a range test, so BoneName must exist.
            int index = GetBoneIndex(BoneName);
            IPXBone Bone = this.PMX.Bone[index];
            IPXBone targetBone = (IPXBone)Bone.Clone();
            position = Bone.Position;
            naname = this.PMX.Bone[index].ToOffset;

            targetBone.Name = TargetBoneName;
            targetBone.Parent = Bone;
            // When the source's tip is a bone with zero offset, naname is zero and the new bone
            // sits at the source's own position. The callers here reach this method only when
            // IsToBone was false.
            targetBone.Position.X = position.X + naname.X;
            targetBone.Position.Y = position.Y + naname.Y;
            targetBone.Position.Z = position.Z + naname.Z;
            targetBone.ToBone = null;
            targetBone.ToOffset = new V3(0, 0, 0);
            targetBone.Visible = false;
            targetBone.Controllable = true;
            targetBone.IsRotation = true;
            targetBone.IsTranslation = false;
            targetBone.Level = 0;
            targetBone.IsLocalFrame = false;
            targetBone.IsIK = false;
            targetBone.IsFixAxis = false;
            targetBone.IsAppendRotation = false;
            targetBone.IsAppendTranslation = false;
            targetBone.IsAfterPhysics = false;

            return targetBone;
        }

        /// <summary>
        /// Renames only when the source exists and the new name is free. Otherwise it shows a box
        /// and returns false, which prevents two bones from sharing a name that GetBoneIndex would
        /// then resolve to the first one.
        /// </summary>
        private bool RenameBone(string bonename, string toname)
        {
            int index = GetBoneIndex(bonename);
            int index2 = GetBoneIndex(toname);
            if(index >= 0)
            {
                if(index2==-1)
                {
                    IPXBone bone = this.PMX.Bone[index];
                    bone.Name = toname;
                    return true;
                }
                else
                {
                    MessageBox.Show(toname+"と同一名称のボーンがあるので名前の変更は行いません。");
                }
            }
            else
            {
                MessageBox.Show(bonename+"が存在しません。");
            }
            return false;
        }
        
        

        /// <summary>
        /// Sets a local frame whose X axis is the unit vector from the bone towards its tip, with
        /// (0,0,1) as the second vector, and turns IsLocalFrame on. For example, a bone at (0,10,0)
        /// with its tip at (3,14,0) gives d = (3,4,0), L = 5 and X = (0.6,0.8,0). It returns false
        /// only when the name is missing.
        /// </summary>
        private bool SetLocalAxis(string bonename)
        {
            int index = GetBoneIndex(bonename);
            if (index >= 0)
            {
                IPXBone bone = this.PMX.Bone[index];
                // The branch depends only on whether ToBone is set; ToOffset is ignored in that
                // case. Without a tip bone, the offset vector itself is the direction. A zero
                // offset, or a tip at the same position as the bone, makes L zero, and the
                // division gives non-finite components.
                if (bone.ToBone != null)
                {
                    IPXBone tbone = bone.ToBone;
                    float x, y, z, L;
                    x = tbone.Position.X - bone.Position.X;
                    y = tbone.Position.Y - bone.Position.Y ;
                    z = tbone.Position.Z - bone.Position.Z ;
                    L = (float)Math.Sqrt(x * x + y * y + z * z);
                    V3 v1 = new V3(x / L, y / L, z / L);
                    V3 v2 = new V3(0, 0, 1);

                    bone.SetLocalAxis(v1, v2);
                    bone.IsLocalFrame = true;

                    return true;
                }
                else
                {

                    float x, y, z, L;
                    x = bone.ToOffset.X;
                    y = bone.ToOffset.Y;
                    z = bone.ToOffset.Z;
                    L = (float)Math.Sqrt(x * x + y * y + z * z);
                    V3 v1 = new V3(x / L, y / L, z / L);
                    V3 v2 = new V3(0, 0, 1);

                    bone.SetLocalAxis(v1, v2);
                    bone.IsLocalFrame = true;

                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Computes the same axis pair as SetLocalAxis without writing it. IsToBone chooses the tip
        /// bone's position, and otherwise GetTargetBonePosition adds the offset to the bone's
        /// position.
        /// </summary>
        private void GetLocalAxis(IPXBone Bone, out V3 x, out V3 z)
        {
            V3 p;
            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
            }
            else
            {
                GetTargetBonePosition(Bone, out p);
            }
            float dx = p.X - Bone.Position.X;
            float dy = p.Y - Bone.Position.Y;
            float dz = p.Z - Bone.Position.Z;
            float length = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            x = new V3(dx / length, dy / length, dz / length);
            z = new V3(0, 0, 1);
        }

        /// <summary>
        /// Reads back the stored axes and passes the negated z as the second vector, which reverses
        /// the Z direction of the frame. For example, a stored z of (0,0,1) becomes (0,0,-1). It
        /// does nothing unless IsLocalFrame is already on, so it is called after SetLocalAxis.
        /// </summary>
        private bool SetLocalAxis4MMDEx(string bonename)
        {
            int index = GetBoneIndex(bonename);
            if (index >= 0)
            {
                IPXBone bone = this.PMX.Bone[index];
                if (bone.IsLocalFrame == true)
                {
                    V3 x, y, z;
                    bone.GetLocalAxis(out x, out y, out z);

                    bone.SetLocalAxis(x, -z);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Resolves where a bone's tip points: the tip bone's position when IsToBone holds,
        /// otherwise the bone's position plus ToOffset.
        /// </summary>
        private void GetTargetBonePosition(IPXBone Bone, out V3 p)
        {
            V3 pos = Bone.Position;
            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
                return;
            }
            else
            {
                V3 targets = Bone.ToOffset;
                p = new V3(pos.X + targets.X, pos.Y + targets.Y, pos.Z + targets.Z);
            }
        }
        
        /// <summary>
        /// Compares the computed axes of two bones with ==, so even a small floating-point
        /// difference in the directions makes the result false.
        /// </summary>
        private bool CheckBoneLocalAxis(IPXBone Bone, IPXBone Bone2)
        {
            V3 x;
            V3 z;
            GetLocalAxis(Bone, out x, out z);
            V3 x2;
            V3 z2;
            GetLocalAxis(Bone2, out x2, out z2);

            if (x == x2 && z == z2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fixes a bone's rotation axis by name. A missing bone shows a box.
        /// </summary>
        private void ChangeFixAxis(string bonename, string type)
        {
            int index = GetBoneIndex(bonename);
            if (index >= 0)
            {
                IPXBone bone = this.PMX.Bone[index];

                SetFixAxis(bone, type);
            }
            else
            {
                MessageBox.Show(bonename + "が存在しません。");
            }
        }

        /// <summary>
        /// "GX", "GY" and "GZ" give the world unit axes, and "LX", "LY" and "LZ" copy the matching
        /// stored local axis. IsFixAxis is turned on before the switch, so an unlisted code leaves
        /// the flag on with FixAxis unchanged.
        /// </summary>
        private void SetFixAxis(IPXBone Bone, string type)
        {
            Bone.IsFixAxis = true;

            V3 x;
            V3 y;
            V3 z;

            switch (type)
            {
                case "GX":
                    Bone.FixAxis = new V3(1, 0, 0);
                    break;
                case "GY":
                    Bone.FixAxis = new V3(0, 1, 0);
                    break;
                case "GZ":
                    Bone.FixAxis = new V3(0, 0, 1);
                    break;
                case "LX":
                    Bone.GetLocalAxis(out x, out y, out z);
                    Bone.FixAxis = x;
                    break;
                case "LY":
                    Bone.GetLocalAxis(out x, out y, out z);
                    Bone.FixAxis = y;
                    break;
                case "LZ":
                    Bone.GetLocalAxis(out x, out y, out z);
                    Bone.FixAxis = z;
                    break;
            }
        }

        // モーフ
        private bool AddMorph(string morphname,string morphnameE, MorphKind kind, int panel, int position)
        {
            // Creates an empty morph of the given kind and panel and inserts it at position, which
            // shifts later morphs. A name that already exists is rejected with a box and returns
            // false.
            int index = GetMorphIndex(morphname);
            if (index == -1)
            {
                IPXMorph morph = PEStaticBuilder.Pmx.Morph();
                morph.Name = morphname;
                morph.NameE = morphnameE;
                morph.Kind = kind;
                morph.Panel = panel;
                this.PMX.Morph.Insert(position, morph);
                return true; 
            }
            else
            {
                MessageBox.Show(morphname + "が既に存在します。");
                return false;
            }
            
        }

        /// <summary>
        /// Splits a vertex morph into two new morphs by the sign of each vertex's X. An offset with
        /// X &gt; 0 goes to the "L" morph, and X &lt;= 0, including vertices exactly at X = 0, goes
        /// to the "R" morph. The clones keep the kind and panel, and their offset lists are cleared
        /// first and then refilled.
        /// </summary>
        private void CreateHalfMorph(string morphname)
        {
            int index = GetMorphIndex(morphname);
            if (index >= 0)
            {
                IPXMorph morph = PMX.Morph[index];
                IPXMorph Rmorph = (IPXMorph)this.PMX.Morph[index].Clone();
                IPXMorph Lmorph = (IPXMorph)this.PMX.Morph[index].Clone();
                Rmorph.Name = morphname + "R";
                Rmorph.Offsets.Clear();
                Lmorph.Name = morphname + "L";
                Lmorph.Offsets.Clear();
                if (morph.Kind == MorphKind.Vertex)
                {
                    for (int j = 0; j < morph.Offsets.Count; j++)
                    {
                        IPXVertexMorphOffset off = (IPXVertexMorphOffset)morph.Offsets[j];
                        if (off.Vertex.Position.X > 0)
                        {
                            Lmorph.Offsets.Add(off);
                        }
                        else
                        {
                            Rmorph.Offsets.Add(off);
                        }
                    }
                    // Both inserts use index + 1, and the second one pushes the first one down.
                    // The final order is original, L, R. Both are then added to the expression
                    // node.
                    this.PMX.Morph.Insert(index + 1, Rmorph);
                    this.PMX.Morph.Insert(index + 1, Lmorph);
                    AddMorphFrameItem(Rmorph.Name);
                    AddMorphFrameItem(Lmorph.Name);
                }
                else
                {
                    MessageBox.Show("この処理は頂点モーフ用です。");
                }
            }
            else
            {
                MessageBox.Show(morphname + "が存在しません。");
            }
        }

        /// <summary>
        /// Inserts a clone named "+" followed by the original name at the original's index, so the
        /// copy comes just before the source and the source moves down one slot.
        /// </summary>
        private bool CloneMorph(string morphname)
        {
            int index = GetMorphIndex(morphname);
            if (index >= 0)
            {
                IPXMorph newmorph = (IPXMorph)this.PMX.Morph[index].Clone();
                newmorph.Name = "+" + newmorph.Name;
                this.PMX.Morph.Insert(index, newmorph);
                return true;
            }
            else
            {
                MessageBox.Show(morphname + "が存在しません。");
                return false;
            }
        }

        /// <summary>
        /// A thin wrapper over AddMorph with the kind set to Bone.
        /// </summary>
        private bool AddBoneMorph(string name, string nameE, int panel, int position)
        {
            return AddMorph(name, nameE, MorphKind.Bone, panel, position);
        }

        /// <summary>
        /// Appends one bone offset (rotation and translation) to an existing bone morph. It shows a
        /// box and returns false if the morph or bone is missing, or if the morph is not of kind
        /// Bone.
        /// </summary>
        private bool AddBoneMorphItem(string morphname, string bonename, Q rotation, V3 translation)
        {
            int index = GetMorphIndex(morphname);
            if (index >= 0)
            {
                int boneindex = GetBoneIndex(bonename);
                if (boneindex >= 0)
                {
                    IPXMorph morph = PMX.Morph[index];
                    if (morph.Kind == MorphKind.Bone)
                    {
                        IPXBoneMorphOffset boneoff = PEStaticBuilder.Pmx.BoneMorphOffset();
                        boneoff.Bone = PMX.Bone[boneindex];
                        boneoff.Rotation = rotation;
                        boneoff.Translation = translation;
                        morph.Offsets.Add(boneoff);
                        return true;
                    }
                    else
                    {
                        MessageBox.Show("モーフの種類が間違っています。");
                    }
                }
                else
                {
                    MessageBox.Show(bonename + "が存在しません。");
                }
            }
            else
            {
                MessageBox.Show( morphname + "が存在しません。");
            }
            return false;
        }

        /// <summary>
        /// A thin wrapper over AddMorph with the kind set to Group.
        /// </summary>
        private bool AddGroupMorph(string groupmorphname,string groupmorphnameE, int panel, int position)
        {
            return AddMorph(groupmorphname, groupmorphnameE, MorphKind.Group, panel, position);
        }

        /// <summary>
        /// Appends a reference to morphname with the given ratio to a group morph. The group must
        /// exist and be of kind Group, and the referenced morph must exist.
        /// </summary>
        private bool AddGroupMorphItem(string groupmorphname, string morphname, float ratio)
        {
            int index = GetMorphIndex(groupmorphname);
            if (index >= 0)
            {
                int morphindex = GetMorphIndex(morphname);
                if (morphindex >= 0)
                {
                    IPXMorph morph = PMX.Morph[index];
                    if (morph.Kind == MorphKind.Group)
                    {
                        IPXGroupMorphOffset group = PEStaticBuilder.Pmx.GroupMorphOffset();
                        group.Morph = PMX.Morph[morphindex];
                        group.Ratio = ratio;
                        morph.Offsets.Add(group);
                        return true;
                    }
                    else
                    {
                        MessageBox.Show("モーフの種類が間違っています。");
                    }
                }
                else
                {
                    MessageBox.Show(morphname + "が存在しません。");
                }
            }
            else
            {
                MessageBox.Show( groupmorphname + "が存在しません。");
            }
            return false;
        }

        /// <summary>
        /// Adds a morph entry to the model's expression node and returns false if the morph name is
        /// not found. Nothing prevents the same morph from being listed twice.
        /// </summary>
        private bool AddMorphFrameItem(string morphname)
        {
            int index = GetMorphIndex(morphname);
            if (index >= 0)
            {
                IPXNodeItem item = PEStaticBuilder.Pmx.MorphNodeItem(PMX.Morph[index]);
                this.PMX.ExpressionNode.Items.Add(item);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Removes expression node entries whose morph name matches. RemoveMorphFrameItem below has
        /// an identical body.
        /// </summary>
        private void DelMorphFrameItem(string morphname)
        {
            for (int i = 0; i < this.PMX.ExpressionNode.Items.Count; i++)
            {
                if (this.PMX.ExpressionNode.Items[i].MorphItem.Morph.Name == morphname)
                {
                    this.PMX.ExpressionNode.Items.Remove(this.PMX.ExpressionNode.Items[i]);
                }
            }
        }

        private void RemoveMorphFrameItem(string morphname)
        {
            for (int i = 0; i < this.PMX.ExpressionNode.Items.Count; i++)
            {
                if (this.PMX.ExpressionNode.Items[i].MorphItem.Morph.Name == morphname)
                {
                    this.PMX.ExpressionNode.Items.Remove(this.PMX.ExpressionNode.Items[i]);
                }
            }
        }

        // ノードフレーム
        private void AddBoneFrame(string frame)
        {
            // Adds an empty display frame with this name unless one already exists; an existing
            // one is left untouched.
            int index = GetFrameIndex(frame);
            if(index==-1)
            {
                IPXNode node = PEStaticBuilder.Pmx.Node();
                node.Name = frame;
                this.PMX.Node.Add(node);
            }
        }
        
        /// <summary>
        /// Removes the first display frame with this name and reports whether one was found.
        /// </summary>
        private bool DelBoneFrame(string frame)
        {
            int index = GetFrameIndex(frame);
            if(index >=0)
            {
                IPXNode node = this.PMX.Node[index];
                this.PMX.Node.Remove(node);
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Empties the frame's items and then removes the frame from the model, returning false
        /// when the name is absent.
        /// </summary>
        private bool ClearBoneFrame(string frame)
        {
            int index = GetFrameIndex(frame);
            if(index >= 0)
            {
                IPXNode node = this.PMX.Node[index];
                node.Items.Clear();
                this.PMX.Node.Remove(node);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Adds a bone entry to a display frame. Nothing happens if either the frame or the bone is
        /// missing.
        /// </summary>
        private void AddBoneFrameItem(string frame, string bonename)
        {
            int index = GetFrameIndex(frame);
            if(index >= 0)
            {
                int boneindex = GetBoneIndex(bonename);
                if (boneindex >= 0)
                {
                    IPXNode node = this.PMX.Node[index];
                    IPXBoneNodeItem boneitem = PEStaticBuilder.Pmx.BoneNodeItem();
                    boneitem.Bone = PMX.Bone[boneindex];
                    node.Items.Add(boneitem);
                }
            }
        }

        private void DelBoneFrameItem(string frame, string bonename)
        {
            int index = GetFrameIndex(frame);
            if(index >= 0)
            {
                int boneindex = GetMorphIndex(bonename);
                if(boneindex >= 0)
                {
                    IPXNode node = this.PMX.Node[index];
                    node.Items.Remove(this.PMX.Node[index].Items[boneindex]);
                }
            }
        }

        /// <summary>
        /// Scans every display frame for bone entries with this name and removes them. It does
        /// nothing when the bone itself is not in the model.
        /// </summary>
        private void RemoveBoneFrameItem(string itemname)
        {
            int boneindex = GetBoneIndex(itemname);
            if (boneindex >= 0)
            {
                for(int i = 0; i < this.PMX.Node.Count; i++)
                {
                    IPXNode node = PMX.Node[i];
                    for(int j = 0; j < node.Items.Count; j++)
                    {
                        if(node.Items[j].BoneItem.Bone.Name == itemname)
                        {
                            node.Items.Remove(node.Items[j]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates a group morph named morphname + "+" with the source's panel. It is inserted at
        /// the source's index, so it lands just before the source, and it drives the source at
        /// ratio 0.5.
        /// </summary>
        private void AddPositiveMorph(string morphname)
        {
            string groupmorph = morphname + "+";
            int index = GetMorphIndex(morphname);
            if (index >= 0)
            {
                int panel = this.PMX.Morph[index].Panel;
                AddGroupMorph(groupmorph, "", panel, index);   
                AddGroupMorphItem(groupmorph, morphname, 0.5f);
                
            }
        }

        // なめらかモーフ
        private void AddNegativeMorph(string morphname)
        {
            // The negative version: a group morph named morphname + "-" drives the source at -0.5,
            // inserted in the same way.
            string groupmorph = morphname + "-";
            int index = GetMorphIndex(morphname);
            if (index >= 0)
            {
                int panel = this.PMX.Morph[index].Panel;
              
                AddGroupMorph(groupmorph, "", panel, index);
                AddGroupMorphItem(groupmorph, morphname, -0.5f);
            }
        }
        
        // 親差し替え
        private void ChangeParentBone(string bonename, string newparentbonename)
        {
            // Moves every child of bonename under newparentbonename. The new parent is skipped
            // even if it is currently a child of bonename, so it is not made its own parent. Bones
            // without a parent are skipped by the null test.
            int bonecounter = GetBoneIndex(bonename);
            if(bonecounter >= 0)
            {
                int newparentcounter = GetBoneIndex(newparentbonename);
                if(newparentcounter >= 0)
                {
                    IPXBone newparent = PMX.Bone[newparentcounter];
                    for (int i = 0; i < PMX.Bone.Count; i++)
                    {
                        if (PMX.Bone[i].Parent != null)
                        {
                            if(PMX.Bone[i].Parent.Name == bonename && PMX.Bone[i].Name != newparentbonename)
                            {
                                PMX.Bone[i].Parent = newparent;

                            }
                        }
                    }
                }
            }
        }
        
        // 多重
        private void CreateExtraBone(string bonename, string extrabonename)
        {
            // Inserts an extra link between a bone and its children. The clone goes right after
            // the original, the original's tip becomes the clone, and ChangeParentBone moves the
            // original's children under the clone. The clone is made before the tip changes, so it
            // keeps the original tip. A bone whose tip is not a zero-offset bone is left alone.
            int index = GetBoneIndex(bonename);
            if (index >= 0)
            {
                IPXBone bone = PMX.Bone[index];
                if (IsToBone(bone))
                {
                    IPXBone newbone = (IPXBone)bone.Clone();
                    IPXBone tobone = bone.ToBone;
                    bone.ToBone = newbone;
                    newbone.Name = extrabonename;
                    newbone.Parent = bone;
                    this.PMX.Bone.Insert(index + 1, newbone);
                    ChangeParentBone(bonename, extrabonename);
                }
            }
        }

        // 多段化
        private void CreateMultiBone4R(string bonename)
        {
            // Splits a bone into a five-bone chain. A new bone takes the plain name, then come A,
            // B and C, and the original, renamed to name + basicname, ends the chain. The clones
            // all share the original's tip. Inserting at the same index in reverse order gives the
            // list order plain, A, B, C, original; for example, a bone at index 10 ends up at
            // index 14.
            int index = GetBoneIndex(bonename);
            if (index >= 0)
            {
                IPXBone bone = PMX.Bone[index];
                IPXBone bone2 = (IPXBone)bone.Clone();
                IPXBone bone3 = (IPXBone)bone.Clone();
                IPXBone bone4 = (IPXBone)bone.Clone();
                IPXBone bone5 = (IPXBone)bone.Clone();
                bone2.Name = bonename + "Clone";
                bone3.Name = bonename + "A";
                bone4.Name = bonename + "B";
                bone5.Name = bonename + "C";
                bone.Parent = bone5;
                bone5.Parent = bone4;
                bone4.Parent = bone3;
                bone3.Parent = bone2;
                bone5.ToBone = bone.ToBone;
                bone4.ToBone = bone.ToBone;
                bone3.ToBone = bone.ToBone;
                bone2.ToBone = bone.ToBone;
                bone.Name = bonename + basicname;
                bone2.Name = bonename;

                this.PMX.Bone.Insert(index, bone5);
                this.PMX.Bone.Insert(index, bone4);
                this.PMX.Bone.Insert(index, bone3);
                this.PMX.Bone.Insert(index, bone2);

                message += bonename + "を多段化しました。";
                message += Environment.NewLine;
                
            }
        }

        // キャンセルボーン
        private void CreateCancelBone4Upper2body()
        {
            // Builds the cancel structure for 上半身2, or 上半身 when 上半身2 is missing. A P bone cloned
            // from the upper body becomes the new parent of the upper body. Cancel bones for the
            // neck and both shoulders take the P bone's rotation at ratio -1, so a rotation
            // applied through P is taken back for those children.
            String upper2body = "上半身2";
            
            if(GetBoneIndex("上半身2") == -1) upper2body = "上半身";
            
            string neck = "首";
            string leftShoulder = "左肩";
            string rightShoulder = "右肩";

            // The source bone is the renamed original left by CreateMultiBone4R (name +
            // basicname), not the plain name.
            int upper2Index = GetBoneIndex(upper2body + this.basicname);
            int neckIndex = GetBoneIndex(neck);
            int leftShoulderIndex = GetBoneIndex(leftShoulder);
            int rightShoulderIndex = GetBoneIndex(rightShoulder);

            if (upper2Index >= 0 && neckIndex >= 0 && leftShoulderIndex >= 0 && rightShoulderIndex >= 0)
            {
                IPXBone upper2Bone = this.PMX.Bone[upper2Index];
                string upper2ToBoneName = upper2Bone.ToBone.Name;

                string upper2PName = upper2body + "P";
                string upper2CancelName = upper2body + "Cancel" + neck;
                string upper2CancelLName = upper2body + "CancelLSh";
                string upper2CancelRName = upper2body + "CancelRSh";


                //検索用アイテム
                int findIndexP = GetBoneIndex(upper2PName);
                int findIndexCancel = GetBoneIndex(upper2CancelName);
                int findIndexCancelLSh = GetBoneIndex(upper2CancelLName);
                int findIndexCanCelRSh = GetBoneIndex(upper2CancelRName);
                

                // If any one of the four target names already exists, the method throws instead of
                // building a partial structure.
                if (findIndexP == -1 && findIndexCancel == -1 && findIndexCancelLSh == -1 && findIndexCanCelRSh == -1)
                {

                    IPXBone neckBone = this.PMX.Bone[neckIndex];
                    IPXBone LShoulderBone = this.PMX.Bone[leftShoulderIndex];
                    IPXBone RShoulderBone = this.PMX.Bone[rightShoulderIndex];
                    IPXBone upper2ToBone = PMX.Bone[GetBoneIndex(upper2ToBoneName)];

                    IPXBone newUpper2Bone = (IPXBone)upper2Bone.Clone();
                    IPXBone newNeckBone = (IPXBone)neckBone.Clone();
                    IPXBone newLShoulderBone = (IPXBone)LShoulderBone.Clone();
                    IPXBone newRShoulderBone = (IPXBone)RShoulderBone.Clone();

                    newUpper2Bone.Name = upper2PName;
                    newUpper2Bone.ToBone = neckBone;

                    newNeckBone.Name = upper2CancelName;
                    newNeckBone.ToBone = neckBone;
                    // IsAppendRotation with AppendRatio -1 and AppendParent set to the P bone
                    // makes this bone inherit the negated rotation of P. The same pattern repeats
                    // for both shoulder cancel bones, and they are hidden.
                    newNeckBone.IsAppendRotation = true;
                    newNeckBone.AppendRatio = -1f;
                    newNeckBone.AppendParent = newUpper2Bone;
                    newNeckBone.Visible = false;

                    newLShoulderBone.Name = upper2CancelLName;
                    newLShoulderBone.ToBone = LShoulderBone;
                    newLShoulderBone.IsAppendRotation = true;
                    newLShoulderBone.AppendRatio = -1f;
                    newLShoulderBone.AppendParent = newUpper2Bone;
                    newLShoulderBone.Visible = false;

                    newRShoulderBone.Name = upper2CancelRName;
                    newRShoulderBone.ToBone = RShoulderBone;
                    newRShoulderBone.IsAppendRotation = true;
                    newRShoulderBone.AppendRatio = -1f;
                    newRShoulderBone.AppendParent = newUpper2Bone;
                    newRShoulderBone.Visible = false;

                    // The original neck, shoulders and upper body are reattached under their new
                    // bones, and the upper body keeps its earlier tip bone.
                    neckBone.Parent = newNeckBone;
                    LShoulderBone.Parent = newLShoulderBone;
                    RShoulderBone.Parent = newRShoulderBone;
                    upper2Bone.Parent = newUpper2Bone;
                    upper2Bone.ToBone = upper2ToBone;


                    // Each insert looks up the target's index again, because the previous inserts
                    // have shifted the list. Inserting at that index puts each new bone directly
                    // before the bone it becomes the parent of.
                    this.PMX.Bone.Insert(GetBoneIndex(upper2body + this.basicname), newUpper2Bone);
                    this.PMX.Bone.Insert(GetBoneIndex(neck), newNeckBone);
                    this.PMX.Bone.Insert(GetBoneIndex(leftShoulder), newLShoulderBone);
                    this.PMX.Bone.Insert(GetBoneIndex(rightShoulder), newRShoulderBone);

                    this.message += upper2body + "にキャンセルボーンを追加しました。";
                    message += Environment.NewLine;
                }
                else
                {
                    throw new Exception("既にキャンセルボーンが存在します。");
                }
            }
            else
            {
                throw new Exception("上半身キャンセルボーンを作成するのに必要なボーンが存在しません。");
            }
        }
        /// <summary>
        /// Builds the cancel pair for 上半身: a P bone over the original, and a cancel bone over 上半身2
        /// that inherits P's rotation at -1. It returns silently when 上半身2 is missing, and it
        /// throws when either target name exists or the source bones are missing.
        /// </summary>
        private void CreateCancelBone4Upperbody()
        {
            if(GetBoneIndex("上半身2") < 0) return ;
            string upper = "上半身";
            string upper2 = "上半身2";
            string upperPName = upper + "P";
            string upperCancelName = upper + "Cancel";

            int upperIndex = GetBoneIndex(upper + this.basicname);
            int upper2Index = GetBoneIndex(upper2);

            if (GetBoneIndex(upperPName) == -1 && GetBoneIndex(upperCancelName) == -1)
            {
                if (upperIndex >= 0 && upper2Index >= 0)
                {
                    IPXBone upperBone = this.PMX.Bone[upperIndex];
                    IPXBone upper2Bone = this.PMX.Bone[upper2Index];

                    IPXBone newUpperBone = (IPXBone)this.PMX.Bone[upperIndex].Clone();
                    IPXBone newUpper2Bone = (IPXBone)this.PMX.Bone[upper2Index].Clone();

                    newUpperBone.Name = upperPName;
                    newUpperBone.ToBone = upperBone;

                    newUpper2Bone.Name = upperCancelName;
                    newUpper2Bone.ToBone = upper2Bone;
                    newUpper2Bone.IsAppendRotation = true;
                    newUpper2Bone.AppendRatio = -1f;
                    newUpper2Bone.AppendParent = newUpperBone;
                    newUpper2Bone.Visible = false;

                    upper2Bone.Parent = newUpper2Bone;
                    upperBone.Parent = newUpperBone;
                    // The original's tip now points at the cancel bone that sits between it and
                    // 上半身2.
                    upperBone.ToBone = newUpper2Bone;

                    this.PMX.Bone.Insert(GetBoneIndex(upper + this.basicname), newUpperBone);
                    this.PMX.Bone.Insert(GetBoneIndex(upper2), newUpper2Bone);

                    this.message += upper + "にキャンセルボーンを追加しました。";
                    message += Environment.NewLine;
                }
                else
                {
                    throw new Exception("上半身キャンセルボーンを作成するために必要なボーンが存在しません。");
                }
            }
            else
            {
                throw new Exception("既に上半身キャンセルボーンが存在します。");
            }
        }

        /// <summary>
        /// Builds the same P and cancel pair for the neck and head: the head's new parent inherits
        /// the neck P bone's rotation at -1. The source is neck + basicname, and it throws on an
        /// existing pair or on missing bones.
        /// </summary>
        private void CreateCancelBone4Neck()
        {
            string neck = "首";
            string head = "頭";
            string neckPName = neck + "P";
            string neckCancelName = neck + "Cancel";

            int neckIndex = GetBoneIndex(neck + this.basicname);
            int headIndex = GetBoneIndex(head);

            if (GetBoneIndex(neckPName)==-1 && GetBoneIndex(neckCancelName)==-1)
            {
                if (neckIndex >= 0 && headIndex >= 0)
                {
                    IPXBone neckBone = this.PMX.Bone[neckIndex];
                    IPXBone headBone = this.PMX.Bone[headIndex];

                    IPXBone newNeckBone = (IPXBone)neckBone.Clone();
                    IPXBone newHeadBone = (IPXBone)headBone.Clone();

                    newNeckBone.Name = neckPName;
                    newNeckBone.ToBone = neckBone;

                    newHeadBone.Name = neckCancelName;
                    newHeadBone.ToBone = headBone;
                    newHeadBone.IsAppendRotation = true;
                    newHeadBone.AppendRatio = -1f;
                    newHeadBone.AppendParent = newNeckBone;
                    newHeadBone.Visible = false;

                    headBone.Parent = newHeadBone;
                    neckBone.Parent = newNeckBone;
                    neckBone.ToBone = newHeadBone;

                    this.PMX.Bone.Insert(GetBoneIndex(neck + this.basicname), newNeckBone);
                    this.PMX.Bone.Insert(GetBoneIndex(head), newHeadBone);

                    this.message += neck + "にキャンセルボーンを追加しました。";
                    message += Environment.NewLine;
                }
                else
                {
                    throw new Exception("首キャンセルボーンを作成するのに必要なボーンが存在しません。");
                }
            }
            else
            {
                throw new Exception("既に首キャンセルボーンが存在します。");
            }
        }

        /// <summary>
        /// Builds the pair for 下半身, with one cancel bone per leg at -1, both driven by 下半身P. 下半身先
        /// must already exist, and only the P name is checked for duplicates, not the two cancel
        /// names.
        /// </summary>
        private void CreateCancelBone4LowerBody()
        {
            string body = "下半身";
            string bodyTarget = body + "先";
            string lleg = "左足";
            string rleg = "右足";
            string bodyPName = body + "P";
            string bodyCancelNameL = body + "CancelLF";
            string bodyCancelNameR = body + "CancelRF";


            int bodyIndex = GetBoneIndex(body + this.basicname);
            int llegIndex = GetBoneIndex(lleg);
            int rlegIndex = GetBoneIndex(rleg);

            int bodyTIndex = GetBoneIndex(bodyTarget);

            if (GetBoneIndex(bodyPName) == -1)
            {
                if (bodyIndex >= 0 && llegIndex >= 0 && rlegIndex >= 0 && bodyTIndex >= 0)
                {
                    IPXBone bodyBone = this.PMX.Bone[bodyIndex];
                    IPXBone bodyTBone = this.PMX.Bone[bodyTIndex];
                    IPXBone llegBone = this.PMX.Bone[llegIndex];
                    IPXBone rlegBone = this.PMX.Bone[rlegIndex];

                    IPXBone newbodyBone = (IPXBone)bodyBone.Clone();


                    IPXBone newllegBone = (IPXBone)llegBone.Clone();
                    IPXBone newrlegBone = (IPXBone)rlegBone.Clone();

                    newbodyBone.Name = bodyPName;
                    newbodyBone.ToBone = bodyTBone;

                    newllegBone.Name = bodyCancelNameL;
                    newllegBone.ToBone = llegBone;
                    newllegBone.IsAppendRotation = true;
                    newllegBone.AppendRatio = -1f;
                    newllegBone.AppendParent = newbodyBone;
                    newllegBone.Visible = false;

                    newrlegBone.Name = bodyCancelNameR;
                    newrlegBone.ToBone = rlegBone;
                    newrlegBone.IsAppendRotation = true;
                    newrlegBone.AppendRatio = -1f;
                    newrlegBone.AppendParent = newbodyBone;
                    newrlegBone.Visible = false;

                    llegBone.Parent = newllegBone;
                    rlegBone.Parent = newrlegBone;
                    bodyBone.Parent = newbodyBone;
                    bodyBone.ToBone = bodyTBone;

                    this.PMX.Bone.Insert(GetBoneIndex(body + this.basicname), newbodyBone);
                    this.PMX.Bone.Insert(GetBoneIndex(lleg), newllegBone);
                    this.PMX.Bone.Insert(GetBoneIndex(rleg), newrlegBone);

                    this.message += body + "にキャンセルボーンを追加しました。";
                    message += Environment.NewLine;
                }
                else
                {
                    throw new Exception("下半身キャンセルボーンを作成するのに必要なボーンが存在しません。");
                }
            }
            else
            {
                throw new Exception("既に下半身キャンセルボーンが存在します。");
            }
        }

        /// <summary>
        /// For each side, builds a shoulder P bone and a cancel bone above the arm. AddCancel hides
        /// the cancel bone, makes it uncontrollable and gives it both rotation and translation at
        /// -1 from the P bone. Unlike the other cancel builders, a missing or duplicate case shows
        /// the report and continues with the next side instead of throwing.
        /// </summary>
        private void CreateCancelBone4Shoulder()
        {
            for(int i=0; i<Type.Length;i++)
            {
                string type = Type[i];
                string shoulder = type + "肩";
                string arm = type + "腕";
                string shoulderPName = shoulder + "P";
                string shoulderCancelName = shoulder + "Cancel";

                int shoulderIndex = GetBoneIndex(shoulder + this.basicname);
                int armIndex = GetBoneIndex(arm);

                if(shoulderIndex >= 0 && armIndex >=0  && GetBoneIndex(shoulderPName) == -1 && GetBoneIndex(shoulderCancelName) == -1)
                {
                    IPXBone shoulderBone = this.PMX.Bone[shoulderIndex];
                    IPXBone armBone = this.PMX.Bone[armIndex];

                    IPXBone newShoulderBone = (IPXBone)shoulderBone.Clone();
                    IPXBone newArmBone = (IPXBone)armBone.Clone();

                    newShoulderBone.Name = shoulderPName;
                    newShoulderBone.ToBone = shoulderBone;

                    newArmBone.Name = shoulderCancelName;
                    newArmBone.ToBone = armBone;

                    AddCancel(newArmBone, newShoulderBone);
                    armBone.Parent = newArmBone;
                    shoulderBone.Parent = newShoulderBone;
                    // The shoulder's tip is moved to the cancel bone that now sits between
                    // shoulder and arm.
                    shoulderBone.ToBone = newArmBone;

                    // The arm's cancel bone is inserted first and the shoulder's P bone second,
                    // with each index looked up again after the previous insert.
                    this.PMX.Bone.Insert(GetBoneIndex(arm), newArmBone);
                    this.PMX.Bone.Insert(GetBoneIndex(shoulder + this.basicname), newShoulderBone);

                    this.message += shoulder + "にキャンセルボーンを追加しました。";
                    message += Environment.NewLine;
                }
                else
                {
                    message += "すでに肩Pが存在するか必要なボーンが存在しないので肩キャンセルに関する処理は行いません。";
                    message += Environment.NewLine;
                    message += "正常に動作しない可能性があるため確認してください。";
                    message += Environment.NewLine;
                    MessageBox.Show(message);
                    // message is shown and then set to null. Later appends still work, because
                    // concatenating with null behaves like concatenating with an empty string.
                    message = null;
                }
            }
        }
        
        /// <summary>
        /// For each side, removes the shoulder P bone and the cancel bone named shoulder + "C", and
        /// restores a direct hierarchy: arm under shoulder, shoulder under the upper body bone, and
        /// the shoulder's tip on the arm. If a side lacks any of the four bones it throws, and
        /// because the left side is processed first, its changes stay only in the snapshot, which
        /// Run does not write back.
        /// </summary>
        private void RemoveCancelBone4Shoulder()
        {
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
                string shoulder = type + "肩";
                string arm = type + "腕";
                string shoulderPName = shoulder + "P";
                string shoulderCancelName = shoulder + "C";

                int shoulderIndex = GetBoneIndex(shoulder);
                int armIndex = GetBoneIndex(arm);

                if(shoulderIndex >= 0 && armIndex >=0  && GetBoneIndex(shoulderPName) >= 0  && GetBoneIndex(shoulderCancelName) >= 0)
                {
                    // The new parent is whichever upper body bone GetUpperBodyBone resolves (上半身2,
                    // 上半身２ or 上半身), and that call throws when both 上半身2 variants exist.
                    IPXBone Body = GetUpperBodyBone();
                    IPXBone shoulderBone = this.PMX.Bone[GetBoneIndex(shoulder)];
                    IPXBone armBone = this.PMX.Bone[GetBoneIndex(arm)];
                    IPXBone shoulderP = this.PMX.Bone[GetBoneIndex(shoulderPName)];
                    IPXBone cancelBone = this.PMX.Bone[GetBoneIndex(shoulderCancelName)];
                    
                    // The links are rewired before removal, so the arm and shoulder take their
                    // parent and tip from bones that stay in the list once P and C are gone.
                    armBone.Parent = shoulderBone;
                    shoulderBone.Parent = Body;
                    shoulderBone.ToBone = armBone;
                    
                    // Remove works by object reference, so the earlier index lookups do not have
                    // to be repeated after the first removal shifts the list.
                    this.PMX.Bone.Remove(shoulderP);
                    this.PMX.Bone.Remove(cancelBone);
                    
                }
                else
                {
                    throw new Exception("肩キャンセルボーンは存在しません。");
                }
            }
        }

        /// <summary>
        /// For each side, builds an arm P bone and an elbow-side cancel bone at -1. With a twist
        /// bone, the cancel sits under the twist and the twist's tip moves to it. Without one, the
        /// cancel sits directly under the arm. The duplicate test throws only when both the P and
        /// the cancel names exist.
        /// </summary>
        private void CreateCancelBone4Arm()
        {
            for(int i =0; i<Type.Length; i++)
            {
                
                string type = Type[i];
                string arm = type + "腕";
                string armTwist = arm + "捩";
                string elbow = type + "ひじ";
                
                string armPName = arm + "P";
                string armCancelName = arm + "Cancel";
                
                int armIndex = GetBoneIndex(arm + this.basicname);
                int armTwistIndex = GetBoneIndex(armTwist);
                int elbowIndex = GetBoneIndex(elbow);
                
                if(GetBoneIndex(armPName) >= 0 && GetBoneIndex(armCancelName) >= 0)
                {
                    throw new Exception("既に腕キャンセルボーンが存在します。");
                }
                else
                {
                    if(armIndex >= 0 && armTwistIndex >=0 && elbowIndex >= 0 )
                {
                    IPXBone armBone = this.PMX.Bone[armIndex];
                    IPXBone armTwistBone = this.PMX.Bone[armTwistIndex];
                    IPXBone elbowBone = this.PMX.Bone[elbowIndex];
                    
                    IPXBone newArmBone = (IPXBone)armBone.Clone();
                    IPXBone newElbowBone = (IPXBone)elbowBone.Clone();
                    
                    newArmBone.Name = armPName;
                    newArmBone.ToBone = armBone;
                    
                    newElbowBone.Name = armCancelName;
                    newElbowBone.Parent = armTwistBone;
                    newElbowBone.ToBone = elbowBone;
                    newElbowBone.IsAppendRotation = true;
                    newElbowBone.AppendRatio = -1f;
                    newElbowBone.AppendParent = newArmBone;
                    newElbowBone.Visible = false;
                    
                    armTwistBone.Parent = armBone;
                    armTwistBone.ToBone = newElbowBone;
                    
                    elbowBone.Parent = newElbowBone;
                    
                    armBone.Parent = newArmBone;
                    armBone.ToBone = newElbowBone;
                    
                    this.PMX.Bone.Insert(GetBoneIndex(elbow), newElbowBone);
                    this.PMX.Bone.Insert(GetBoneIndex(arm + this.basicname), newArmBone);

                    this.message += arm + "にキャンセルボーンを追加しました。";
                    message += Environment.NewLine;
                }
                else if(armIndex >= 0 && armTwistIndex == -1 && elbowIndex >= 0)
                {
                    IPXBone armBone = this.PMX.Bone[armIndex];
                    IPXBone elbowBone = this.PMX.Bone[elbowIndex];
                    
                    IPXBone newArmBone = (IPXBone)armBone.Clone();
                    IPXBone newElbowBone = (IPXBone)elbowBone.Clone();
                    
                    newArmBone.Name = armPName;
                    newArmBone.ToBone = armBone;
                    
                    newElbowBone.Name = armCancelName;
                    newElbowBone.Parent = armBone;
                    newElbowBone.ToBone = elbowBone;
                    newElbowBone.IsAppendRotation = true;
                    newElbowBone.AppendRatio = -1f;
                    newElbowBone.AppendParent = newArmBone;
                    newElbowBone.Visible = false;
                    
                    elbowBone.Parent = newElbowBone;
                    
                    armBone.Parent = newArmBone;
                    armBone.ToBone = newElbowBone;
                    
                    this.PMX.Bone.Insert(GetBoneIndex(elbow), newElbowBone);
                    this.PMX.Bone.Insert(GetBoneIndex(arm + this.basicname), newArmBone);

                    this.message += arm + "にキャンセルボーンを追加しました。";
                    message += Environment.NewLine;
                }
                else
                {
                    throw new Exception("腕キャンセルボーンを作成するために必要なボーンが存在しません。");
                }
                }
            }
        }

        /// <summary>
        /// The elbow version of CreateCancelBone4Arm, with the twist bone 手捩 and the wrist. Here
        /// the duplicate test fires when either name exists, because both lookups must return -1
        /// before anything is built.
        /// </summary>
        private void CreateCancelBone4Elbow()
        {
            for(int i=0; i<Type.Length; i++)
            {
                string type = Type[i];
                string elbow = type + "ひじ";
                string elbowTwist = type + "手捩";
                string wrist = type + "手首";
                
                
                string elbowPName = elbow + "P";
                string elbowCancelName = elbow + "Cancel";
                
                int elbowIndex = GetBoneIndex(elbow + this.basicname);
                int elbowTwistIndex = GetBoneIndex(elbowTwist);
                int wristIndex = GetBoneIndex(wrist);
                
                if(GetBoneIndex(elbowPName) == -1 && GetBoneIndex(elbowCancelName) == -1)
                {
                    if(elbowIndex >= 0 && elbowTwistIndex >=0 && wristIndex >= 0 )
                    {
                        IPXBone elbowBone = this.PMX.Bone[elbowIndex];
                        IPXBone elbowTwistBone = this.PMX.Bone[elbowTwistIndex];
                        IPXBone wristBone = this.PMX.Bone[wristIndex];
                        
                        IPXBone newElbowBone = (IPXBone)elbowBone.Clone();
                        IPXBone newWristBone = (IPXBone)wristBone.Clone();
                        
                        newElbowBone.Name = elbowPName;
                        newElbowBone.ToBone = elbowBone;
                        
                        newWristBone.Name = elbowCancelName;
                        newWristBone.Parent = elbowTwistBone;
                        newWristBone.ToBone = wristBone;
                        newWristBone.IsAppendRotation = true;
                        newWristBone.AppendRatio = -1f;
                        newWristBone.AppendParent = newElbowBone;
                        newWristBone.Visible = false;
                        
                        // With a twist present, the twist is placed under the elbow and its tip
                        // moves to the new wrist-side cancel bone. That puts the cancel between
                        // the twist and the wrist.
                        elbowTwistBone.Parent = elbowBone;
                        elbowTwistBone.ToBone = newWristBone;
                        
                        wristBone.Parent = newWristBone;
                        
                        elbowBone.Parent = newElbowBone;
                        elbowBone.ToBone = newWristBone;
                        
                        this.PMX.Bone.Insert(GetBoneIndex(wrist), newWristBone);
                        this.PMX.Bone.Insert(GetBoneIndex(elbow + this.basicname), newElbowBone);
                        
                        this.message += elbow + "にキャンセルボーンを追加しました。";
                        message += Environment.NewLine;
                    }
                    else if(elbowIndex >= 0 && elbowTwistIndex == -1 && wristIndex >= 0)
                    {
                        IPXBone elbowBone = this.PMX.Bone[elbowIndex];
                        IPXBone wristBone = this.PMX.Bone[wristIndex];
                        
                        IPXBone newElbowBone = (IPXBone)elbowBone.Clone();
                        IPXBone newWristBone = (IPXBone)wristBone.Clone();
                        
                        newElbowBone.Name = elbowPName;
                        newElbowBone.ToBone = elbowBone;
                        
                        newWristBone.Name = elbowCancelName;
                        newWristBone.Parent = elbowBone;
                        newWristBone.ToBone = wristBone;
                        newWristBone.IsAppendRotation = true;
                        newWristBone.AppendRatio = -1f;
                        newWristBone.AppendParent = newElbowBone;
                        newWristBone.Visible = false;
                        
                        wristBone.Parent = newWristBone;
                        
                        elbowBone.Parent = newElbowBone;
                        elbowBone.ToBone = newWristBone;
                        
                        this.PMX.Bone.Insert(GetBoneIndex(wrist), newWristBone);
                        this.PMX.Bone.Insert(GetBoneIndex(elbow + this.basicname), newElbowBone);

                        this.message += elbow + "にキャンセルボーンを追加しました。";
                        message += Environment.NewLine;
                        
                    }
                    else
                    {
                        throw new Exception("ひじキャンセルボーンを作成するために必要なボーンが存在しません。");
                    }
                }
                else
                {
                    throw new Exception("既にひじキャンセルボーンが存在します。");
                }
            }
        }


        // ダミーボーン
        private IPXBone CreateTranslationBone(IPXBone Bone)
        {
            // Builds a new, unlinked, movable and rotatable bone named "Dummy" at the source's
            // position. It copies the source's level, tip bone and parent, and it is not added to
            // the model. CreateRotationBone below is the same except that translation is off.
            IPXBone newBone = PEStaticBuilder.Pmx.Bone();

            newBone.Name = "Dummy";
            newBone.NameE = "Dummy";
            newBone.Position = Bone.Position;
            newBone.IsTranslation = true;
            newBone.IsRotation = true;
            newBone.IsIK = false;
            newBone.IsFixAxis = false;
            newBone.IsExternal = false;
            newBone.IsAppendTranslation = false;
            newBone.IsAppendRotation = false;
            newBone.IsAfterPhysics = false;
            newBone.Level = Bone.Level;
            newBone.ToBone = Bone.ToBone;
            newBone.ToOffset = newBone.ToOffset;
            newBone.Visible = true;
            newBone.Parent = Bone.Parent;
            newBone.Controllable = true;

            return newBone;
        }

        private IPXBone CreateRotationBone(IPXBone Bone)
        {
            IPXBone newBone = PEStaticBuilder.Pmx.Bone();

            newBone.Name = "Dummy";
            newBone.NameE = "Dummy";
            newBone.Position = Bone.Position;
            newBone.IsTranslation = false;
            newBone.IsRotation = true;
            newBone.IsIK = false;
            newBone.IsFixAxis = false;
            newBone.IsExternal = false;
            newBone.IsAppendTranslation = false;
            newBone.IsAppendRotation = false;
            newBone.IsAfterPhysics = false;
            newBone.Level = Bone.Level;
            newBone.ToBone = Bone.ToBone;
            newBone.ToOffset = newBone.ToOffset;
            newBone.Visible = true;
            newBone.Parent = Bone.Parent;
            newBone.Controllable = true;

            return newBone;
        }

        // 上半身に統合する
        private IPXBone GetUpperBodyBone()
        {
            // Picks the upper body bone. Only 上半身２ present gives 上半身２, and only 上半身2 present gives
            // 上半身2. Both present throws, and with neither, 上半身 is used if it exists; otherwise it
            // throws.
            string upper2body = "上半身2";
            string upper2body2 = "上半身２";
            string upper = "上半身";
            string upperBodyName = null;

            if(GetBoneIndex(upper2body) == -1 && GetBoneIndex(upper2body2) >= 0)
            {
                upperBodyName = upper2body2;
            }
            else if(GetBoneIndex(upper2body) >= 0 && GetBoneIndex(upper2body2) == -1)
            {
                upperBodyName = upper2body;
            }
            else
            {
                if(GetBoneIndex(upper2body) >= 0 && GetBoneIndex(upper2body2) >= 0)
                {
                    throw new Exception("上半身２/上半身2ボーンが両方存在します。");
                }
                else if(GetBoneIndex(upper) >= 0)
                {
                    upperBodyName = upper;
                }
                else
                {
                    throw new Exception("上半身ボーンが存在しません。");
                }
            }
            
            IPXBone Body = this.PMX.Bone[GetBoneIndex(upperBodyName)];
            return Body;
        }

        // 付与、キャンセルボーンの作成
        private void AddAppend(IPXBone Bone, IPXBone AppendBone, float ratio = 1)
        {
            // Append of both rotation and translation, with the ratio defaulting to 1 for full
            // inheritance.
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }

        /// <summary>
        /// Full-ratio append of rotation only. AddTAppend below is the translation-only
        /// counterpart.
        /// </summary>
        private void AddRAppend(IPXBone Bone, IPXBone AppendBone)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = 1;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }

        private void AddTAppend(IPXBone Bone, IPXBone AppendBone)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = 1;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
        }

        /// <summary>
        /// Turns a bone into a hidden, uncontrollable cancel bone that inherits AppendBone's
        /// rotation and translation at -1, so a motion applied through AppendBone is taken back for
        /// this bone's children.
        /// </summary>
        private void AddCancel(IPXBone Bone, IPXBone AppendBone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
            Bone.AppendRatio = -1f;
            Bone.AppendParent = AppendBone;
        }

        /// <summary>
        /// The same hidden cancel setup, but the flags are set to inherit translation only at -1,
        /// with rotation off.
        /// </summary>
        private void AddRCancel(IPXBone Bone, IPXBone AppendBone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
            Bone.AppendRatio = -1f;
            Bone.AppendParent = AppendBone;
        }

        /// <summary>
        /// The same hidden cancel setup with rotation only at -1 and translation off.
        /// </summary>
        private void AddTCancel(IPXBone Bone, IPXBone AppendBone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
            Bone.AppendRatio = -1f;
            Bone.AppendParent = AppendBone;
        }

        // IK
        private void AddIK(IPXBone Bone, IPXBone TargetBone, float Angle = 1, int LoopCount = 20)
        {
            // Marks the bone as IK with the given target. The angle limit defaults to 1 and the
            // loop count to 20. Links are added separately with AddIKLink or AddIKLinkLimit.
            Bone.IsIK = true;
            Bone.IK.Angle = Angle;
            Bone.IK.LoopCount = LoopCount;
            Bone.IK.Target = TargetBone;
        }

        private void AddIKLink(IPXBone Bone, IPXBone LinkBone)
        {
            IPXIKLink IKLink = PEStaticBuilder.Pmx.IKLink();
            IKLink.Bone = LinkBone;
            Bone.IK.Links.Add(IKLink);
        }

        /// <summary>
        /// Adds an IK link with angle limits. The limits are given in degrees, converted with
        /// Q.DegToRad through the SlimDX Vector3 type, and stored back as V3.
        /// </summary>
        private void AddIKLinkLimit(IPXBone Bone, IPXBone LinkBone, V3 LimitHigh, V3 LimitLow)
        {
            IPXIKLink IKLink = PEStaticBuilder.Pmx.IKLink();
            IKLink.Bone = LinkBone;
            IKLink.IsLimit = true;
            IKLink.High = (V3)Q.DegToRad((Vector3)LimitHigh);
            IKLink.Low = (V3)Q.DegToRad((Vector3)LimitLow);
            Bone.IK.Links.Add(IKLink);
        }


        //--------------------
        // PMX専用
        //--------------------

        // 英名の設定
        private void ChangeNameE(string bonename, string bonenamee)
        {
            // Sets a bone's English name by its name. A missing bone shows a box and nothing is
            // changed.
            int index = GetBoneIndex(bonename);
            if (index >= 0)
            {
                IPXBone bone = this.PMX.Bone[index];
                SetNameE(bone, bonenamee);
            }
            else
            {
                MessageBox.Show(bonename + "が存在しません。");
            }
        }

        private void SetNameE(IPXBone Bone, string bonenamee)
        {
            Bone.NameE = bonenamee;
        }

        // すべての親を追加する

        // 親Nullのボーンをすべてを取得
        private IList<IPXBone> GetNullParentBones()
        {
            // Collects the bones whose Parent is null, in list order, into a new list.
            IList<IPXBone> bones = new List<IPXBone>();

            for (int i = 0; i < this.PMX.Bone.Count; i++)
            {
                if (this.PMX.Bone[i].Parent == null)
                {
                    bones.Add(this.PMX.Bone[i]);
                }
            }
            return bones;
        }

        private IList<IPXBone> GetChildAllParentBones()
        {
            // Collects the direct children of 全ての親. When that bone is absent, the method returns
            // null instead of an empty list.
            int i = GetBoneIndex("全ての親");
            if (i >= 0)
            {
                IPXBone allp = this.PMX.Bone[i];
                IList<IPXBone> bones = new List<IPXBone>();
                for (int j = 0; j < this.PMX.Bone.Count; j++)
                {
                    if (this.PMX.Bone[j].Parent == allp)
                    {
                        bones.Add(this.PMX.Bone[j]);
                    }
                }
                return bones;
            }
            else
            {
                return null;
            }
        }

        private void CreateAllParentBone()
        {
            // Creates 全ての親 at the origin, with the English name shown and its tip on センター, and
            // inserts it at index 0, which shifts every other index by one. Bones whose Parent is
            // null are then reparented to it. センター must exist, because its index is used without a
            // range test.
            string allPName = "全ての親";
            string allPNameE = "master";
            string CenterName = "センター";
            IPXBone allp = PEStaticBuilder.Pmx.Bone();
            IPXBone center = this.PMX.Bone[GetBoneIndex(CenterName)];
            allp.Name = allPName;
            allp.NameE = allPNameE;
            allp.Parent = null;
            allp.IsTranslation = true;
            allp.IsRotation = true;
            allp.Visible = true;
            allp.Controllable = true;
            allp.IsIK = false;
            allp.IsAppendTranslation = false;
            allp.IsAppendRotation = false;
            allp.IsAfterPhysics = false;
            allp.IsExternal = false;
            allp.IsFixAxis = false;
            allp.IsLocalFrame = false;
            allp.Position = new V3(0, 0, 0);
            allp.ToBone = center;
            allp.ToOffset = new V3(0, 0, 0);

            this.PMX.Bone.Insert(0, allp);

            IList<IPXBone> nulls = GetNullParentBones();
            for (int i = 0; i < nulls.Count; i++)
            {
                nulls[i].Parent = allp;
            }
        }

        private void RemoveAllParentBone()
        {
            string allPName = "全ての親";

            // Detaches the direct children of 全ての親 (their Parent becomes null) and then removes
            // the bone itself. 全ての親 must exist, because its index and the child list are used
            // without a test.
            IPXBone allp = this.PMX.Bone[GetBoneIndex(allPName)];
            IList<IPXBone> childs = GetChildAllParentBones();
            for (int i = 0; i < childs.Count; i++)
            {
                childs[i].Parent = null;
            }
            this.PMX.Bone.Remove(allp);
        }
    }
}
