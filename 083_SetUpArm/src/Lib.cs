/*
 * Name-based editing helpers for a PEPlugin PMX model, plus an arm set-up pass that rebuilds bone
 * links and local axes. The constructor reads the host, the connector and the current PMX state
 * from the plugin run args. Many members then find bones, morphs and display frames by exact name
 * through GetBoneIndex, GetMorphIndex and GetFrameIndex, which return -1 or throw depending on
 * their flag, and change PMX in place. AdjustmentArm walks the left side, then the right, through
 * arm, arm twist, elbow, elbow twist, wrist and finger checks, appending each outcome to the
 * shared Log string. Update hands PMX back through the connector and refreshes the editor's list
 * and view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using PEPlugin;
using PEPlugin.SDX;               // SDX (SlimDX) 系
using System.Windows.Forms;       // MessageBox 用
using PEPlugin.Pmx;               //  IPXBone     用
using Encoding = System.Text.Encoding;

namespace SetUpArm
{
    /// <summary>
    /// 外部ライブラリ
    /// </summary>
    public class Lib
    {

        #region 各要素セットアップ定義

        /// <summary>
        /// Run-time host handed in through the constructor's args. The constructor reads builder
        /// and connect from it, so it is the root of the editor calls made through connect.
        /// </summary>
        public IPEPluginHost host;
        public IPEBuilder builder;
        public IPEShortBuilder bd;
        /// <summary>
        /// The constructor reads the model states through it, and Update uses it to write PMX back
        /// and refresh the form list and the view.
        /// </summary>
        public IPEConnector connect;

        public PEPlugin.Pmd.IPEXPmd pex;
        /// <summary>
        /// The model state that the name lookups, the bone, morph and frame edits, and Update all
        /// act on. It is assigned once in the constructor, so a Lib instance stays bound to the
        /// state captured when it was built.
        /// </summary>
        public PEPlugin.Pmx.IPXPmx PMX;

        private PEPlugin.SDX.V4 Vector4;        // 頂点マニュピュレータ４
        /// <summary>
        /// Only its UnitZ is read. SetLocalAxis passes it as the second axis, and GetLocalAxis
        /// returns it as z.
        /// </summary>
        private PEPlugin.SDX.V3 Vector3;        // 頂点マニュピュレータ３
        private PEPlugin.SDX.V2 Vector2;        // 頂点マニュピュレータ２

        // PMX 要素定義
        private IList<IPXVertex> vertexs;
        private IList<IPXMaterial> materials;
        private IList<IPXBone> bones;
        private IList<IPXMorph> morphs;
        private IList<IPXNode> nodes;
        private IList<IPXBody> bodys;
        private IList<IPXJoint> joints;

        // 処理Log格納
        public string Log = "";

        #endregion

        #region 定義
        /// <summary>
        /// Side prefixes put in front of bare part names by the per-side check methods, so each of
        /// their loops runs twice, left side first. For example, the first prefix plus the arm part
        /// name gives the same string as LeftArm.
        /// </summary>
        string[] Type = { "左", "右" };

        /// <summary>
        /// Display-frame names. StandardBoneFrame lists them in display order, and
        /// AdjustmentStandardBoneFrameItem pairs six of them with the Standard*Node bone lists.
        /// </summary>
        public string StandardUpperBodyNodeName = "体(上)";
        public string StandardLowerBodyNodeName = "体(下)";
        public string StandardHairNodeName = "髪";
        public string StandardFingerNodeName = "指";
        public string StandardArmNodeName = "腕";
        public string StandardFootNodeName = "足";
        public string StandardIKNodeName = "ＩＫ";
        public string StandardEtcNodeName = "その他";

        public string CenterNode = "センター";

        public string UpperBodyNode = "体";
        public string UpperBodyPNode = "体P";
        public string UpperBodyIKNode = "体IK";
        public string UpperBodyLinkNode = "体連";

        public string LowerBodyNode = "体";

        public string RightArmNode = "右腕";
        public string LeftArmNode = "左腕";
        public string RightArmPNode = "右腕P";
        public string LeftArmPNode = "左腕P";
        public string RightArmIKNode = "右腕IK";
        public string LeftArmIKNode = "左腕IK";
        public string RightArmLinkNode = "右腕連";
        public string LeftArmLinkNode = "左腕連";

        public string RightFootNode = "右足";
        public string LeftFootNode = "左足";
        public string RightFootPNode = "右足P";
        public string LeftFootPNode = "左足P";
        public string RightFootIKNode = "右足IK";
        public string LeftFootIKNode = "左足IK";
        public string RightFootLinkNode = "右足連";
        public string LeftFootLinkNode = "左足連";

        public string RightFingerNode = "右指";
        public string LeftFingerNode = "左指";
        public string RightFingerIKNode = "右指IK";
        public string LeftFingerIKNode = "左指IK";
        public string RightFingerLinkNode = "右指連";
        public string LeftFingerLinkNode = "左指連";

        public string WArmNode = "両腕";
        public string WFootNode = "両足";

        /// <summary>
        /// AllParent is the root bone that GetChildAllParentBones looks up. Many of the body, arm,
        /// leg and finger names that follow are the entries the Standard*Node methods return, so
        /// editing one of these strings changes which bone AdjustmentNode moves.
        /// </summary>
        public string AllParent = "全ての親";
        public string Center = "センター";
        public string Groove = "グルーブ";
        public string LowerBody = "下半身";
        public string Waist = "腰";
        public string WaistCancelR = "腰キャンセル右";
        public string WaistCancelL = "腰キャンセル左";
        public string UpperBody = "上半身";
        public string Upper2Body = "上半身2";
        public string Neck = "首";
        public string Head = "頭";
        public string HeadPosition = "頭先";
        public string Eyes = "両目";
        public string REye = "右目";
        public string LEye = "左目";
        public string Shoulder = "肩";
        public string Arm = "腕";
        public string ArmTwist = "腕捩";
        public string Elbow = "ひじ";
        public string ElbowTwist = "手捩";
        public string Wrist = "手首";
        public string WristPoint = "手先";

        public string RightShoulder = "右肩";
        public string RightArm = "右腕";
        public string RightArmTwist = "右腕捩";
        public string RightElbow = "右ひじ";
        public string RightElbowTwist = "右手捩";
        public string RightWrist = "右手首";
        public string RightWristPoint = "右手先";

        public string LeftShoulder = "左肩";
        public string LeftArm = "左腕";
        public string LeftArmTwist = "左腕捩";
        public string LeftElbow = "左ひじ";
        public string LeftElbowTwist = "左手捩";
        public string LeftWrist = "左手首";
        public string LeftWristPoint = "左手先";

        public string RightLeg = "右足";
        public string RightKnee = "右ひざ";
        public string RightAnkle = "右足首";
        public string RightToe = "右つま先";

        public string RightFootIK = "右足ＩＫ";
        public string RightFootIKPoint = "右足ＩＫ先";
        public string RightToeIK = "右つま先ＩＫ";
        public string RightToeIKPoint = "右つま先ＩＫ先";

        public string LeftLeg = "左足";
        public string LeftKnee = "左ひざ";
        public string LeftAnkle = "左足首";
        public string LeftToe = "左つま先";

        public string LeftFootIK = "左足ＩＫ";
        public string LeftFootIKPoint = "左足ＩＫ先";
        public string LeftToeIK = "左つま先ＩＫ";
        public string LeftToeIKPoint = "左つま先ＩＫ先";

        /// <summary>
        /// Per-side finger names: the thumb uses indices 0 to 2 and the other fingers 1 to 3. They
        /// match the strings CheckFingerBone builds from a side prefix plus a part name.
        /// </summary>
        public string LeftThumb0 = "左親指０";
        public string LeftThumb1 = "左親指１";
        public string LeftThumb2 = "左親指２";
        public string LeftForeFinger1 = "左人指１";
        public string LeftForeFinger2 = "左人指２";
        public string LeftForeFinger3 = "左人指３";
        public string LeftMiddleFinger1 = "左中指１";
        public string LeftMiddleFinger2 = "左中指２";
        public string LeftMiddleFinger3 = "左中指３";
        public string LeftRingFinger1 = "左薬指１";
        public string LeftRingFinger2 = "左薬指２";
        public string LeftRingFinger3 = "左薬指３";
        public string LeftLittleFinger1 = "左小指１";
        public string LeftLittleFinger2 = "左小指２";
        public string LeftLittleFinger3 = "左小指３";

        public string RightThumb0 = "右親指０";
        public string RightThumb1 = "右親指１";
        public string RightThumb2 = "右親指２";
        public string RightForeFinger1 = "右人指１";
        public string RightForeFinger2 = "右人指２";
        public string RightForeFinger3 = "右人指３";
        public string RightMiddleFinger1 = "右中指１";
        public string RightMiddleFinger2 = "右中指２";
        public string RightMiddleFinger3 = "右中指３";
        public string RightRingFinger1 = "右薬指１";
        public string RightRingFinger2 = "右薬指２";
        public string RightRingFinger3 = "右薬指３";
        public string RightLittleFinger1 = "右小指１";
        public string RightLittleFinger2 = "右小指２";
        public string RightLittleFinger3 = "右小指３";

        public string HeadP = "頭P";
        public string NeckP = "首P";
        public string Upper2BodyP = "上半身2P";
        public string UpperBodyP = "上半身P";
        public string RightShoulderP = "右肩P";
        public string RightArmP = "右腕P";
        public string RightElbowP = "右ひじP";
        public string RightWristP = "右手首P";
        public string LeftShoulderP = "左肩P";
        public string LeftArmP = "左腕P";
        public string LeftElbowP = "左ひじP";
        public string LeftWristP = "左手首P";

        public string HeadPositionPlus = "頭先+";
        public string HeadPlus = "頭+";
        public string NeckPlus = "首+";
        public string Upper2BodyPlus = "上半身2+";
        public string UpperBodyPlus = "上半身+";
        public string RightShoulderPlus = "右肩+";
        public string RightArmPlus = "右腕+";
        public string RightElbowPlus = "右ひじ+";
        public string RightWristPlus = "右手首+";
        public string RightWristPointPlus = "右手先+";
        public string LeftShoulderPlus = "左肩+";
        public string LeftArmPlus = "左腕+";
        public string LeftElbowPlus = "左ひじ+";
        public string LeftWristPlus = "左手首+";
        public string LeftWristPointPlus = "左手先+";

        public string BodyTrunkIK = "体幹IK";
        public string HeadIK = "頭IK";
        public string NeckIK = "首IK";
        public string Upper2BodyIK = "上半身2IK";
        public string UpperBodyIK = "上半身IK";
        public string RightShoulderIK = "右肩IK";
        public string RightArmIK = "右腕IK";
        public string RightElbowIK = "右ひじIK";
        public string RightWristIK = "右手IK";
        public string RightWristPointIK = "右手先IK";
        public string LeftShoulderIK = "左肩IK";
        public string LeftArmIK = "左腕IK";
        public string LeftElbowIK = "左ひじIK";
        public string LeftWristIK = "左手IK";
        public string LeftWristPointIK = "左手先IK";

        /// <summary>
        /// Each hair array holds eleven names whose array index equals the numeral in the name,
        /// from 0 to 10.
        /// </summary>
        public string[] FrontHair = new string[]
		{
			"前髪０", // 0 
			"前髪１", // 1
			"前髪２", // 2
			"前髪３", // 3
			"前髪４", // 4
			"前髪５", // 5
			"前髪６", // 6
			"前髪７", // 7
			"前髪８", // 8
			"前髪９", // 9
			"前髪１０" // 10
		};

        public string[] LeftSideHair = new string[]
        {
            "左横髪０", // 0 
            "左横髪１", // 1
            "左横髪２", // 2
            "左横髪３", // 3
            "左横髪４", // 4
            "左横髪５", // 5
            "左横髪６", // 6
            "左横髪７", // 7
            "左横髪８", // 8
            "左横髪９", // 9
            "左横髪１０" // 10
        };

        public string[] RightSideHair = new string[]
        {
            "右横髪０", // 0 
            "右横髪１", // 1
            "右横髪２", // 2
            "右横髪３", // 3
            "右横髪４", // 4
            "右横髪５", // 5
            "右横髪６", // 6
            "右横髪７", // 7
            "右横髪８", // 8
            "右横髪９", // 9
            "右横髪１０" // 10
        };

        public string[] LeftBackHair = new string[]
        {
            "左後髪０", // 0 
            "左後髪１", // 1
            "左後髪２", // 2
            "左後髪３", // 3
            "左後髪４", // 4
            "左後髪５", // 5
            "左後髪６", // 6
            "左後髪７", // 7
            "左後髪８", // 8
            "左後髪９", // 9
            "左後髪１０" // 10
        };

        public string[] RightBackHair = new string[]
        {
            "右後髪０", // 0 
            "右後髪１", // 1
            "右後髪２", // 2
            "右後髪３", // 3
            "右後髪４", // 4
            "右後髪５", // 5
            "右後髪６", // 6
            "右後髪７", // 7
            "右後髪８", // 8
            "右後髪９", // 9
            "右後髪１０" // 10
        };

        public string[] BackHair = new string[]
		{
		    "後髪０", // 0 
            "後髪１", // 1
            "後髪２", // 2
            "後髪３", // 3
            "後髪４", // 4
            "後髪５", // 5
            "後髪６", // 6
            "後髪７", // 7
            "後髪８", // 8
            "後髪９", // 9
            "後髪１０" // 10
		};

        /// <summary>
        /// Twenty-six single-letter suffixes. CreateMultiLayer and CreateMultiBone append
        /// TmpName[layer] to build copy names, so layer 0 gets "a" and layer 1 gets "b". A Layer
        /// value above 26 throws before any bone is cloned.
        /// </summary>
        private string[] TmpName = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };

        #endregion

        #region アップデート

        /// <summary>
        /// Pushes PMX back to the editor, then refreshes the form list for all object kinds, then
        /// the model, then the view. Call it after a batch of edits made through this class.
        /// </summary>
        public void Update()
        {
            connect.Pmx.Update(PMX);
            connect.Form.UpdateList(PEPlugin.Pmd.UpdateObject.All);
            connect.View.PMDView.UpdateModel();
            connect.View.PMDView.UpdateView();
        }

        #endregion

        #region 標準フレーム/ボーン/モーフの設定

        /// <summary>
        /// Each Standard*Node method builds a new array on every call, so a caller may change the
        /// result without touching the name fields. The entry order is the order in which
        /// AdjustmentNode re-adds the bones to the frame.
        /// </summary>
        public string[] StandardUpperBodyNode()
        {
            string[] a = new string[]
            {
                Upper2Body,
                UpperBody,
                Neck,
                Head,
                LEye,
                REye,
                Eyes,
            };

            return a;
        }

        /// <summary>
        /// The lower-body frame gets a single entry, so AdjustmentNode only moves LowerBody to the
        /// end of that frame.
        /// </summary>
        public string[] StandardLowerBodyNode()
        {
            string[] a = new string[]
            {
                LowerBody,
            };

            return a;
        }

        public string[] StandardHairNode()
        {
            string[] a = new string[]
            {
                "",
            };

            return a;
        }

        /// <summary>
        /// Left arm chain first, then right. AdjustmentNode appends them in this order, from
        /// shoulder down to wrist per side.
        /// </summary>
        public string[] StandardArmNode()
        {
            string[] a = new string[]
            {
                LeftShoulder,
                LeftArm,
                LeftArmTwist,
                LeftElbow,
                LeftElbowTwist,
                LeftWrist,
                RightShoulder,
                RightArm,
                RightArmTwist,
                RightElbow,
                RightElbowTwist,
                RightWrist,
            };

            return a;
        }

        /// <summary>
        /// Leg, knee and ankle per side, left first. The toe bones are not listed, so any toe
        /// entries in the foot frame keep their positions ahead of these.
        /// </summary>
        public string[] StandardFootNode()
        {
            string[] a = new string[]
            {
                LeftLeg,
                LeftKnee,
                LeftAnkle,
                RightLeg,
                RightKnee,
                RightAnkle,
            };

            return a;
        }

        /// <summary>
        /// Thirty names, fifteen per side, thumb through little finger. A model without Thumb0
        /// still has it listed, so AdjustmentNode shows a message box for it on each side.
        /// </summary>
        public string[] StandardFingerNode()
        {
            string[] a = new string[]
            {
                LeftThumb0,
                LeftThumb1,
                LeftThumb2,
                LeftForeFinger1,
                LeftForeFinger2,
                LeftForeFinger3,
                LeftMiddleFinger1,
                LeftMiddleFinger2,
                LeftMiddleFinger3,
                LeftRingFinger1,
                LeftRingFinger2,
                LeftRingFinger3,
                LeftLittleFinger1,
                LeftLittleFinger2,
                LeftLittleFinger3,

                RightThumb0,
                RightThumb1,
                RightThumb2,
                RightForeFinger1,
                RightForeFinger2,
                RightForeFinger3,
                RightMiddleFinger1,
                RightMiddleFinger2,
                RightMiddleFinger3,
                RightRingFinger1,
                RightRingFinger2,
                RightRingFinger3,
                RightLittleFinger1,
                RightLittleFinger2,
                RightLittleFinger3,
            };

            return a;
        }

        /// <summary>
        /// Only the foot and toe IK bones are listed. AdjustmentNode moves just these four inside
        /// the IK frame and leaves any other items ahead of them.
        /// </summary>
        public string[] StandardIKNode()
        {
            string[] a = new string[]
            {
                LeftFootIK,
                LeftToeIK,
                RightFootIK,
                RightToeIK,
            };

            return a;
        }

        /// <summary>
        /// The order matters because AdjustmentBoneFrame inserts missing frames at the top while
        /// walking this list backwards. Frames it creates therefore appear at the top in this
        /// order.
        /// </summary>
        public string[] StandardBoneFrame()
        {
            string[] a = new string[]
            {
                StandardIKNodeName,
                StandardUpperBodyNodeName,
                StandardHairNodeName,
                StandardArmNodeName,
                StandardFingerNodeName,
                StandardLowerBodyNodeName,
                StandardFootNodeName,
                StandardEtcNodeName,
            };

            return a;
        }

        /// <summary>
        /// Expression-frame order used by AdjustmentStandardMorphItem. Names missing from PMX.Morph
        /// are skipped there, so the list can name more morphs than a model has.
        /// </summary>
        public string[] StandardMorph()
        {
            string[] a = new string[]
            {
                "--------",
                "あ",
                "い",
                "う",
                "え",
                "お",
                "▲",
                "∧",
                "ω",
                "ω□",
                "はんっ！",
                "えー",
                "にやり",
                "まばたき",
                "笑い",
                "ウィンク",
                "ウィンク２",
                "ウィンク右",
                "ｳｨﾝｸ２右",
                "はぅ",
                "なごみ",
                "びっくり",
                "じと目",
                "なぬ！",
                "真面目",
                "困る",
                "にこり",
                "怒り",
                "上",
                "下",
                "瞳小",
                "ぺろっ",
            };

            return a;
        }



        /// <summary>
        /// Moves the standard morphs to the front of the expression frame in StandardMorph order.
        /// The first pass removes their existing frame entries. The second pass walks the reversed
        /// list and inserts each found morph at index 0. For example, the list [A, B, C] is
        /// reversed to [C, B, A]; inserting C, then B, then A at the front leaves A, B, C ahead of
        /// all other entries.
        /// </summary>
        public void AdjustmentStandardMorphItem()
        {
            // Std表情リスト
            List<String> ndList = new List<String>(StandardMorph());

            // 逆に削除する。
            ndList.Reverse();
            // Only morphs that exist in the model are cleared from the frame. DelMorphFrameItem
            // does nothing when a morph has no entry.
            for(int i = 0; i < ndList.Count; i++)
            {
                int ndIndex = GetMorphIndex(ndList[i]);

                if (ndIndex >= 0)
                {
                    DelMorphFrameItem(ndList[i]);
                }
            }

            // 正順に追加する。
            for (int i = 0; i < ndList.Count; i++)
            {
                // Uses the same reversed list as the delete pass, so that inserting at 0 restores
                // the forward order.
                int ndIndex = GetMorphIndex(ndList[i]);

                if (ndIndex >= 0)
                {
                    // A fresh node item is built for the morph, and the entry removed above is not
                    // reused.
                    var item = PEPlugin.PEStaticBuilder.Pmx.MorphNodeItem(PMX.Morph[ndIndex]);
                    
                    /*
                     *  追加
                    */
                    //  Std表情へ追加する位置
                    PMX.ExpressionNode.Items.Insert(0,item);
                }
            }
        }

        /// <summary>
        /// Makes sure every standard frame exists, creating missing ones at the top in
        /// StandardBoneFrame order. Run it before AdjustmentStandardBoneFrameItem, because
        /// AdjustmentNode does nothing for a frame that is absent.
        /// </summary>
        public void AdjustmentStandardBoneFrame()
        {
            AdjustmentBoneFrame(StandardBoneFrame());
        }

        /// <summary>
        /// Reorders six frames; the hair frame and the other-items frame are not touched. A bone
        /// that is listed but missing from the model raises two message boxes through
        /// AdjustmentNode: one from the delete pass and one from the add pass.
        /// </summary>
        public void AdjustmentStandardBoneFrameItem()
        {
            AdjustmentNode(StandardUpperBodyNodeName, StandardUpperBodyNode());
            AdjustmentNode(StandardLowerBodyNodeName, StandardLowerBodyNode());
            AdjustmentNode(StandardIKNodeName, StandardIKNode());
            AdjustmentNode(StandardFootNodeName, StandardFootNode());
            AdjustmentNode(StandardArmNodeName, StandardArmNode());
            AdjustmentNode(StandardFingerNodeName, StandardFingerNode());
        }

        /// <summary>
        /// Moves the listed bones to the end of the named frame in list order. The first pass
        /// removes one existing entry per name, and the second appends a fresh entry per name. For
        /// example, frame [X, B, A] with list [A, B] becomes [X, A, B]. Only the first matching
        /// entry is removed per name, so a bone listed twice in the frame keeps one extra entry.
        /// </summary>
        public void AdjustmentNode(string BoneFrame, string[] BoneFrameItem)
        {
            if (GetFrameIndex(BoneFrame) >= 0)
            {
                for (int i = 0; i < BoneFrameItem.Length; i++)
                {
                    DelBoneFrameItem(BoneFrame, BoneFrameItem[i]);
                }

                for (int i = 0; i < BoneFrameItem.Length; i++)
                {
                    AddBoneFrameItem(BoneFrame, BoneFrameItem[i]);
                }
            }
        }

        /// <summary>
        /// Inserts each missing frame at index 0 while walking the list backwards. For example,
        /// with list [I, U, H] and existing frames [U, E], H is inserted first, giving [H, U, E],
        /// then I, giving [I, H, U, E]. Frames that already exist keep their current position.
        /// </summary>
        public void AdjustmentBoneFrame(string[] BoneFrame)
        {
            List<String> list = new List<String>(BoneFrame);

            // 逆に追加する。
            list.Reverse();
            for (int i = 0; i < list.Count; i++)
            {
                int index = GetFrameIndex(list[i]);
                if (index == -1)
                {
                    var b = PEPlugin.PEStaticBuilder.Pmx.Node();
                    b.Name = list[i];
                    PMX.Node.Insert(0, b);
                }
            }
        }

        #endregion

        #region 各ボーン設置

        /// <summary>
        /// Runs the per-side joint checks from the upper arm down to the fingers. Each check
        /// rewrites ToBone links and local axes on the bones it finds and records its outcome in
        /// Log or in a message box. The shoulder itself is not changed; CheckArmBone only requires
        /// it to exist.
        /// </summary>
        public void AdjustmentArm()
        {
            CheckArmBone();
            CheckArmTwistBone();
            CheckElbowBone();
            CheckElbowTwistBone();
            CheckWristBone();
            CheckFingerBone();
        }

        //　肩設定
        private void CheckShoulderBone()
        {
            for (int i = 0; i < Type.Length; i++)
            {
                var wType = Type[i];
                var wShoulderName = wType + "肩";
                var wArmName = wType + "腕";
                var wUpperBodyName = "";
                
                IPXBone wUpperBote = GetUpperBodyBone();
                wUpperBodyName = wUpperBote.Name;

                var wShoulderIndex = GetBoneIndex(wShoulderName);
                var wArmIndex = GetBoneIndex(wArmName);

                if (wShoulderIndex >= 0 && wArmIndex >= 0)
                {
                    var wUpperBodyIndex = GetBoneIndex(wUpperBodyName);

                    if (wUpperBodyIndex >= 0)
                    {
                        IPXBone wShoulder = PMX.Bone[wShoulderIndex];
                        IPXBone wUpperBody = PMX.Bone[wUpperBodyIndex];
                        IPXBone wArm = PMX.Bone[wArmIndex];

                        if (wShoulder.ToBone == wArm && wShoulder.IsLocalFrame == false)
                        {
                            Log += wShoulderName + "の状態は正常です。";
                            Log += Environment.NewLine;
                        }
                        else
                        {
                            SetToBone(wShoulder, wArm);
                            wShoulder.IsLocalFrame = false;
                            Log += wShoulderName + "のLocal軸と親子関係を強制設定しました。";
                            Log += Environment.NewLine;
                        }
                    }
                    else
                    {
                        Log = Log + wShoulderName + "/" + wUpperBodyName + "が存在しません。";
                        Log += Environment.NewLine;
                    }
                }
                else
                {
                    MessageBox.Show(wShoulderName + "ボーンに必要なボーンが存在しません。");
                }
            }
        }

        // 腕設定
        private void CheckArmBone()
        {
            // For each side, when both arm and elbow exist, points the arm's ToBone at the elbow
            // and rebuilds its local axis from that direction. The shoulder is only checked for
            // existence. A missing arm or elbow skips that side without adding a Log line.
            for (int i = 0; i < Type.Length; i++)
            {
                var wType = Type[i];
                var wArmName = wType + "腕"; 
                var wElbowName = wType + "ひじ";
                var wShoulderName = wType + "肩";

                var wArmIndex = GetBoneIndex(wArmName);
                var wElbowIndex = GetBoneIndex(wElbowName);

                if (wArmIndex >= 0 && wElbowIndex >= 0)
                {
                    var wShoulderIndex = GetBoneIndex(wShoulderName);

                    if (wShoulderIndex >= 0)
                    {
                        IPXBone wArm = PMX.Bone[wArmIndex];
                        IPXBone wShoulder = PMX.Bone[wShoulderIndex];
                        IPXBone wElbow = PMX.Bone[wElbowIndex];  

                        // The link must be set first, because SetLocalAxis computes the X axis
                        // from the arm toward whatever ToBone holds at that moment.
                        SetToBone(wArm, wElbow);
                        SetLocalAxis(wArm);
                        // Must follow SetLocalAxis: it acts only when IsLocalFrame is true, which
                        // SetLocalAxis has just set. It then stores the axes again with Z negated.
                        SetLocalAxis4MMDEx(wArm);
                        Log += wArmName + "の親子関係を強制設定しました。";
                        Log += Environment.NewLine;
                    }
                    else
                    {
                        Log = Log + wArmName + "/" + wShoulderName + "が存在しません。";
                        Log += Environment.NewLine;
                    }
                }
            }
        }

        // 腕捩設定
        private void CheckArmTwistBone()
        {
            // Links a side's arm twist bone to its elbow only when, by Parent names, the hierarchy
            // is already arm, then twist, then elbow. Each failed check adds one Log line naming
            // what was missing or mismatched and changes nothing. The Parent.Name reads assume
            // that both the twist bone and the elbow have a parent.
            for (int i = 0; i < Type.Length; i++)
            {
                var wType = Type[i];
                var wArmZName = wType + "腕捩";
                var wElbowName = wType + "ひじ";
                var wArmName = wType + "腕";

                var wArmZIndex = GetBoneIndex(wArmZName);
                var wElbowIndex = GetBoneIndex(wElbowName);

                if (wArmZIndex >= 0)
                {
                    var wArmZ = PMX.Bone[wArmZIndex];

                    if (wElbowIndex >= 0)
                    {
                        var wElbow = PMX.Bone[wElbowIndex];
                        var wArmIndex = GetBoneIndex(wArmName);
                        
                        if (wArmIndex >= 0)
                        {
                            var wArm = PMX.Bone[wArmIndex];

                            // Both parent checks must pass before anything is written. For
                            // example, a twist bone parented straight to the shoulder logs the
                            // parent mismatch and keeps its ToBone and axes.
                            if (wArmZ.Parent.Name == wArmName)
                            {
                                if (wElbow.Parent.Name == wArmZName)
                                {
                                    SetToBone(wArmZ, wElbow);
                                    SetLocalAxis(wArmZ);
                                    SetLocalAxis4MMDEx(wArmZ);
                                    Log += wArmZName + "の親子関係とLocal軸を強制設定しました。";
                                    Log += Environment.NewLine;
                                }
                                else
                                {
                                    Log = Log + wArmZName + "/子ボーン名：" + wElbow.Parent.Name + "と定義子ボーン名：" + wArmZName + "が一致しません。";
                                    Log += Environment.NewLine;
                                }
                            }
                            else
                            {
                                Log = Log + wArmZName + "/親ボーン名：" + wArmZ.Parent.Name + "と定義親ボーン名：" + wArmName + "が一致しません。";
                                Log += Environment.NewLine;
                            }
                        }
                        else
                        {
                            Log = Log + wArmZName + "/" + wArmName + "は存在しないようです。";
                            Log += Environment.NewLine;

                        }
                    }
                    else
                    {
                        Log = Log + wArmZName + "/" + wElbowName + "は存在しないようです。";
                        Log += Environment.NewLine;
                    }
                }
                else
                {
                    Log = Log + wArmZName + "は存在しないようです。";
                    Log += Environment.NewLine;
                }

            }
        }


        // ひじ設定
        private void CheckElbowBone()
        {
            // Same pattern as CheckArmBone one joint lower: the elbow is linked to the wrist and
            // gets a new local axis, and the arm only has to exist. Unlike CheckArmBone, a missing
            // elbow or wrist raises a message box instead of being skipped silently.
            for (int i = 0; i < Type.Length; i++)
            {
                var wType = Type[i];
                var wElbowName = wType + "ひじ";
                var wWristName = wType + "手首";
                var wArmName = wType + "腕";

                var wElbowIndex = GetBoneIndex(wElbowName);
                var wWristIndex = GetBoneIndex(wWristName);

                if (wElbowIndex >= 0 && wWristIndex >= 0)
                {
                    var wArmIndex = GetBoneIndex(wArmName);

                    if (wArmIndex >= 0)
                    {
                        IPXBone wElbow = PMX.Bone[wElbowIndex];
                        IPXBone wArm = PMX.Bone[wArmIndex];
                        IPXBone wWrist = PMX.Bone[wWristIndex];

                        SetToBone(wElbow, wWrist);
                        SetLocalAxis(wElbow);
                        SetLocalAxis4MMDEx(wElbow);
                        Log += wElbowName + "のLocal軸と親子関係を強制設定しました。";
                        Log += Environment.NewLine;
                    }
                    else
                    {
                        Log = Log+ wElbowName + "/" + wArmName + "が存在しません。";
                        Log += Environment.NewLine;
                    }
                }
                else
                {
                    MessageBox.Show(wElbowName + "に必要なボーンが存在しません。");
                }
            }
        }

        // ひじ捩設定
        private void CheckElbowTwistBone()
        {
            // Mirrors CheckArmTwistBone for the forearm. The twist bone is linked to the wrist
            // only when its parent is named as the elbow and the wrist's parent is named as the
            // twist bone. Any other state adds a Log line and leaves the bones as they are.
            for (int i = 0; i < Type.Length; i++)
            {
                var wType = Type[i];
                var wElbowZName = wType + "手捩";
                var wWristName = wType + "手首";
                var wElbowName = wType + "ひじ";

                var wElbowZIndex = GetBoneIndex(wElbowZName);
                var wWristIndex = GetBoneIndex(wWristName);

                if (wElbowZIndex >= 0)
                {
                    var wElbowZ = PMX.Bone[wElbowZIndex];

                    if (wWristIndex >= 0)
                    {
                        var wWrist = PMX.Bone[wWristIndex];
                        var wElbowIndex = GetBoneIndex(wElbowName);
                        
                        if (wElbowIndex >= 0)
                        {
                            var wElbow = PMX.Bone[wElbowIndex];

                            if (wElbowZ.Parent.Name == wElbowName)
                            {
                                if (wWrist.Parent.Name == wElbowZName)
                                {
                                    SetToBone(wElbowZ, wWrist);
                                    SetLocalAxis(wElbowZ);
                                    SetLocalAxis4MMDEx(wElbowZ);
                                    Log += wElbowZName + "の親子関係とLocal軸を強制設定しました。";
                                    Log += Environment.NewLine;
                                }
                                else
                                {
                                    Log = Log + wElbowZName + "/子ボーン名：" + wWrist.Parent.Name + "と定義子ボーン名：" + wElbowZName + "が一致しません。";
                                    Log += Environment.NewLine;
                                }
                            }
                            else
                            {
                                Log = Log + wElbowZName + "/親ボーン名：" + wElbowZ.Parent.Name + "と定義親ボーン名：" + wElbowName + "が一致しません。";
                                Log += Environment.NewLine;
                            }
                        }
                        else
                        {
                            Log = Log + wElbowZName + "/" + wElbowName + "は存在しないようです。";
                            Log += Environment.NewLine;

                        }
                    }
                    else
                    {
                        Log = Log + wElbowZName + "/" + wWristName + "は存在しないようです。";
                        Log += Environment.NewLine;
                    }
                }
                else
                {
                    Log = Log + wElbowZName + "は存在しないようです。";
                    Log += Environment.NewLine;
                }
            }
        }

        // 手首設定
        private void CheckWristBone()
        {
            // Gives each wrist a tip bone named with the side prefix and aims the wrist's axis at
            // it. There are three cases. If the tip name exists, the wrist is linked to it. If the
            // tip is missing but the wrist already points at a bone with a zero offset, that bone
            // is renamed. Otherwise a new tip is built at the wrist position plus ToOffset. The
            // elbow is only checked for existence, and a missing wrist shows a message box.
            for (int i = 0; i < Type.Length; i++)
            {
                var wType = Type[i];
                var wWristName = wType + "手首";
                var wWristPointName = wType + "手先";
                var wElbowName = wType + "ひじ"; 

                var wWristIndex = GetBoneIndex(wWristName);
                var wWristPointIndex = GetBoneIndex(wWristPointName);

                if (wWristIndex >= 0)
                {

                    var wWrist = PMX.Bone[wWristIndex];
                    

                    if (wWristPointIndex == -1)
                    {
                        if (IsToBone(wWrist))
                        {
                            var wWristPoint = wWrist.ToBone;
                            string wTPointName = wWristPoint.Name;

                            // The rename cannot clash, because the tip name was just looked up and
                            // not found. wWristPoint still refers to the same bone object, so the
                            // link below uses it under its new name.
                            RenameBone(wTPointName,wWristPointName);
                            Log = Log + wTPointName + "を" + wWristPointName + "に変更しました。";
                            Log += Environment.NewLine;

                            var wElbowIndex = GetBoneIndex(wElbowName);
                            
                            if (wElbowIndex >= 0)
                            {
                                SetToBone(wWrist, wWristPoint);
                                SetLocalAxis(wWrist);
                                SetLocalAxis4MMDEx(wWrist);
                                Log += wWristName + "のLocal軸と親子関係を強制設定しました。";
                                Log += Environment.NewLine;
                            }
                            else
                            {
                                Log = Log + wWristName + "/" + wElbowName + "が存在しません。";
                                Log += Environment.NewLine;
                            }
                        }
                        else
                        {
                            // CreateTargetBone cannot throw here because the wrist was found
                            // above. The new bone is not in PMX.Bone until the Add below, which
                            // runs only when the elbow exists.
                            var wWristPoint = CreateTargetBone(wWristName, wWristPointName);
                            wWrist.ToBone = wWristPoint;
                            wWrist.ToOffset = new V3(0, 0, 0);
                            var wElbowIndex = GetBoneIndex(wElbowName);
                            
                            if (wElbowIndex >= 0)
                            {
                                var wElbow = PMX.Bone[wElbowIndex];
                                SetToBone(wWrist, wWristPoint);
                                SetLocalAxis(wWrist);
                                SetLocalAxis4MMDEx(wWrist);
                                Log += wWristName + "のLocal軸と親子関係を強制設定しました。";
                                Log += Environment.NewLine;

                                // Appended at the end of the bone list, so the tip comes after its
                                // parent wrist in index order.
                                PMX.Bone.Add(wWristPoint);
                                Log = Log + wWristPointName + "を作成しました。";
                                Log += Environment.NewLine;
                            }
                            else
                            {
                                Log = Log + wWristName + "/" + wElbowName + "が存在しません。";
                                Log += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        var wElbowIndex = GetBoneIndex(wElbowName);
                        
                        if (wElbowIndex >= 0)
                        {
                            var wElbow = PMX.Bone[wElbowIndex];
                            var wWristPoint = PMX.Bone[wWristPointIndex];

                            SetToBone(wWrist, wWristPoint);
                            SetLocalAxis(wWrist);
                            SetLocalAxis4MMDEx(wWrist);
                            Log += wWristName + "のLocal軸と親子関係を強制設定しました。";
                            Log += Environment.NewLine;
                        }
                        else
                        {
                            Log = Log + wWristName + "/" + wElbowName + "が存在しません。";
                            Log += Environment.NewLine;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(wWristName + "が存在しません。");
                }
            }
        }

        /// <summary>
        /// Applies the wrist pattern to every finger joint, using a table whose rows hold a joint,
        /// a target and a required parent as side-less part names. For example, on the left side
        /// the first index-finger row links LeftForeFinger1 to LeftForeFinger2 and requires
        /// LeftWrist to exist. The parent column is only an existence check; the joint's actual
        /// Parent is not changed. Each finger's last row names a tip bone, which is renamed from
        /// the joint's current ToBone or created.
        /// </summary>
        private void CheckFingerBone()
        {
            for (int i = 0; i < Type.Length; i++)
            {
                var wType = Type[i];
                string[,] wSetting;

                // Table used when the side has a Thumb0 bone: fifteen rows, three per finger, with
                // Thumb0 requiring the wrist as its parent.
                string[,] wbSetting = new string[,]
                {
                    {
                        "親指０",
                        "親指１",
                        "手首"
                    },
                    {
                        "親指１",
                        "親指２",
                        "親指０"
                    },
                    {
                        "親指２",
                        "親指先",
                        "親指１"
                    },
                    {
                        "人指１",
                        "人指２",
                        "手首"
                    },
                    {
                        "人指２",
                        "人指３",
                        "人指１"
                    },
                    {
                        "人指３",
                        "人差指先",
                        "人指２"
                    },
                    {
                        "中指１",
                        "中指２",
                        "手首"
                    },
                    {
                        "中指２",
                        "中指３",
                        "中指１"
                    },
                    {
                        "中指３",
                        "中指先",
                        "中指２"
                    },
                    {
                        "薬指１",
                        "薬指２",
                        "手首"
                    },
                    {
                        "薬指２",
                        "薬指３",
                        "薬指１"
                    },
                    {
                        "薬指３",
                        "薬指先",
                        "薬指２"
                    },
                    {
                        "小指１",
                        "小指２",
                        "手首"
                    },
                    {
                        "小指２",
                        "小指３",
                        "小指１"
                    },
                    {
                        "小指３",
                        "小指先",
                        "小指２"
                    },
                };

                // Table for models without Thumb0: fourteen rows, and Thumb1 takes the wrist as
                // its required parent instead.
                string[,] waSetting = new string[,]
                {
                    {
                        "親指１",
                        "親指２",
                        "手首"
                    },
                    {
                        "親指２",
                        "親指先",
                        "親指１"
                    },
                    {
                        "人指１",
                        "人指２",
                        "手首"
                    },
                    {
                        "人指２",
                        "人指３",
                        "人指１"
                    },
                    {
                        "人指３",
                        "人差指先",
                        "人指２"
                    },
                    {
                        "中指１",
                        "中指２",
                        "手首"
                    },
                    {
                        "中指２",
                        "中指３",
                        "中指１"
                    },
                    {
                        "中指３",
                        "中指先",
                        "中指２"
                    },
                    {
                        "薬指１",
                        "薬指２",
                        "手首"
                    },
                    {
                        "薬指２",
                        "薬指３",
                        "薬指１"
                    },
                    {
                        "薬指３",
                        "薬指先",
                        "薬指２"
                    },
                    {
                        "小指１",
                        "小指２",
                        "手首"
                    },
                    {
                        "小指２",
                        "小指３",
                        "小指１"
                    },
                    {
                        "小指３",
                        "小指先",
                        "小指２"
                    },
                };

                // Whether the side's Thumb0 exists selects the table, and either way one Log line
                // records the result.
                var wI = GetBoneIndex(wType + "親指０");

                if (wI >= 0)
                {
                    wSetting = wbSetting;
                    Log = Log + wType + "親指０が存在します。";
                    Log += Environment.NewLine;
                }
                else
                {
                    wSetting = waSetting;
                    Log = Log + wType + "親指０が存在しません。";
                    Log += Environment.NewLine;
                }

                // GetLength(0) is the row count, 15 or 14. Columns are read as [j, 0] for the
                // joint, [j, 1] for the target and [j, 2] for the parent.
                for (int j = 0; j < wSetting.GetLength(0); j++)
                {
                    var wBoneName = wType + wSetting[j,0];
                    var wTargetBoneName = wType + wSetting[j,1];

                    var wBoneIndex = GetBoneIndex(wBoneName);
                    var wTargetBoneIndex = GetBoneIndex(wTargetBoneName);

                    if (wBoneIndex >= 0)
                    {
                        var wBone = PMX.Bone[wBoneIndex];
                        var wParentBoneName = wType + wSetting[j, 2];
                        // Target missing: the same two sub-cases as CheckWristBone. The joint's
                        // current ToBone is renamed when its offset is zero; otherwise a new
                        // target bone is built.
                        if (wTargetBoneIndex == -1)
                        {
                            if (IsToBone(wBone))
                            {
                                var wWristPoint = wBone.ToBone;
                                string wTPointName = wWristPoint.Name;

                                // The new name is known to be free, since the target lookup above
                                // returned -1, so this rename goes through.
                                RenameBone(wTPointName, wTargetBoneName);
                                Log = Log + wTPointName + "を" + wTargetBoneName + "に変更しました。";
                                Log += Environment.NewLine;

                                var wParentBoneIndex = GetBoneIndex(wParentBoneName);

                                if (wParentBoneIndex >= 0)
                                {
                                    SetToBone(wBone, wWristPoint);
                                    SetLocalAxis(wBone);
                                    SetLocalAxis4MMDEx(wBone);
                                }
                                else
                                {
                                    Log = Log + wBoneName + "/" + wParentBoneName + "が存在しません。";
                                    Log += Environment.NewLine;
                                }
                            }
                            else
                            {
                                var wTargetBone = CreateTargetBone(wBoneName, wTargetBoneName);
                                var wParentBoneIndex = GetBoneIndex(wParentBoneName);

                                if (wParentBoneIndex >= 0)
                                {
                                    SetToBone(wBone, wTargetBone);
                                    SetLocalAxis(wBone);
                                    SetLocalAxis4MMDEx(wBone);

                                    // The created target is added only when the parent check
                                    // passes; otherwise it is dropped without being added to the
                                    // model.
                                    PMX.Bone.Add(wTargetBone);
                                    Log = Log + wTargetBoneName + "を作成しました。";
                                    Log += Environment.NewLine;
                                }
                                else
                                {
                                    Log = Log + wBoneName + "/" + wParentBoneName + "が存在しません。";
                                    Log += Environment.NewLine;
                                }
                            }
                        }
                        else
                        {
                            // Target exists: the joint is linked and re-axed, with no Log line on
                            // success.
                            var wParentBoneIndex = GetBoneIndex(wParentBoneName);
                            if (wParentBoneIndex >= 0)
                            {
                                var wParentBone = PMX.Bone[wParentBoneIndex];
                                var wWristPoint = PMX.Bone[wTargetBoneIndex];

                                SetToBone(wBone, wWristPoint);
                                SetLocalAxis(wBone);
                                SetLocalAxis4MMDEx(wBone);

                            }
                            else
                            {
                                Log = Log + wBoneName + "/" + wParentBoneName + "が存在しません。";
                                Log += Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        // One message box per table row whose joint is missing. For example, a
                        // model without a ring finger raises three per side.
                        MessageBox.Show(wBoneName + "ボーンに必要なボーンが存在しません。");
                    }
                }
            }
        }

        #endregion

        #region ボーン/モーフ/フレームのインデックスを返す

        /// <summary>
        /// Linear scan by exact Name; with duplicate names the first index wins. The optional flag
        /// sets the not-found behavior: 0 returns -1, and any other value throws with the bone
        /// name. Callers such as CreateTargetBone pass 1 so they never index PMX.Bone with -1.
        /// </summary>
        public int GetBoneIndex(string BoneName, int e = 0)
        {
            for (int ndBone = 0; ndBone < PMX.Bone.Count; ndBone++)
            {
                if (PMX.Bone[ndBone].Name == BoneName)
                {
                    return ndBone;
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

        /// <summary>
        /// Same scan and not-found flag as GetBoneIndex, over PMX.Morph.
        /// </summary>
        public int GetMorphIndex(string MorphName,int e=0)
        {
            for (int ndMorph = 0; ndMorph < PMX.Morph.Count; ndMorph++)
            {
                if (PMX.Morph[ndMorph].Name == MorphName)
                {
                    return ndMorph;
                }
            }

            if(e == 0)
            {
                return -1;
            }
            else
            {
                throw new System.Exception(MorphName  + "表情が存在しません。");
            }
        }
        /// <summary>
        /// Same scan over PMX.Node. AdjustmentBoneFrame and AdjustmentNode rely on the -1 result to
        /// detect missing frames.
        /// </summary>
        public int GetFrameIndex(string Frame,int e = 0)
        {
            for (int ndBoneFrame = 0; ndBoneFrame < PMX.Node.Count; ndBoneFrame++)
            {
                if (PMX.Node[ndBoneFrame].Name == Frame)
                {
                    return ndBoneFrame;
                }
            }

            if(e == 0)
            {
                return -1;
            }
            else
            {
                throw new System.Exception(Frame + "表示枠が存在しません。");
            }
        }
        /// <summary>
        /// Returns the position of the first item in the frame whose bone has the given name, or
        /// -1. A missing frame or bone shows a message box before returning -1. A bone that exists
        /// but is not in the frame returns -1 silently, and DelBoneFrameItem and the insert helpers
        /// depend on that difference. Every item is read through BoneItem, so the frame is expected
        /// to hold bone items only.
        /// </summary>
        public int GetBoneFrameItemIndex(string Frame, string BoneName)
        {
            var wF = GetFrameIndex(Frame,0);
            
            if (wF >= 0)
            {
                var frame = PMX.Node[wF];
                var wB = GetBoneIndex(BoneName,0);
                    
                if (wB >=0 )
                {
                    for (int i = 0; i < frame.Items.Count; i++)
                    {
                        if (frame.Items[i].BoneItem.Bone.Name == BoneName)
                        {
                            return i;
                        }
                    }
                    return -1;
                }
                else
                {
                    MessageBox.Show(BoneName + "が存在しません。");
                    return -1;
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
                return -1;
            }
        }
        #endregion

        #region ボーン　セット

        /// <summary>
        /// True only when ToBone is set and ToOffset is exactly (0, 0, 0). For example, a bone with
        /// ToBone set and offset (0, 1, 0) returns false, so the wrist and finger checks treat it
        /// as having no usable target.
        /// </summary>
        public bool IsToBone(IPXBone Bone)
        {
            if (Bone.ToBone == null)
            {
                return false;
            }

            if (Bone.ToOffset.X == 0 && Bone.ToOffset.Y == 0 && Bone.ToOffset.Z == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Zeroing the offset keeps IsToBone true for the bone after linking.
        /// </summary>
        public void SetToBone(IPXBone Bone,IPXBone ToBone)
        {
            Bone.ToBone = ToBone;
            Bone.ToOffset = new V3(0, 0, 0);
        }

        /// <summary>
        /// Clears both link forms, leaving neither a target bone nor an offset. CreateMultiLayer
        /// applies it to the head-tip copy.
        /// </summary>
        public void SetNullToBone(IPXBone Bone)
        {
            Bone.ToBone = null;
            Bone.ToOffset = new V3(0, 0, 0);
        }
        
        /// <summary>
        /// Switches the bone to offset form by clearing ToBone, so the offset is what
        /// GetTargetBonePosition reads.
        /// </summary>
        public void SetToOffset(IPXBone Bone, V3 Offset)
        {
            Bone.ToBone = null;
            Bone.ToOffset = Offset;
        }
        /// <summary>
        /// Hides the bone and makes it uncontrollable at the same time. CreateMultiBone applies
        /// this to every copy it inserts.
        /// </summary>
        public void SetUnseen(IPXBone Bone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
        }

        public void SetSeen(IPXBone Bone)
        {
            Bone.Visible = true;
            Bone.Controllable = true;
        }

        /// <summary>
        /// Enables translation and also turns rotation on, so the bone can do both.
        /// </summary>
        public void SetTranslation(IPXBone Bone)
        {
            Bone.IsTranslation = true;
            Bone.IsRotation = true;
        }

        /// <summary>
        /// Rotation only, with translation switched off.
        /// </summary>
        public void SetRotation(IPXBone Bone)
        {
            Bone.IsTranslation = false;
            Bone.IsRotation = true;
        }

        /// <summary>
        /// Looks both bones up by name and returns silently if either is missing. AppendType
        /// selects the mode: 0 appends rotation and translation, 1 rotation only, and 2 translation
        /// only. Any other value changes nothing after the lookups.
        /// </summary>
        public void AddAppendByName(string BoneName,string appendBoneName,float ratio, int AppendType)
        {
            // 付与させるボーンが見つからなければ終了
            var i = GetBoneIndex(BoneName);
            if (i < 0)
            {
                return;
            }
            // 付与させるボーン 
            var wBone = PMX.Bone[i];

            // 付与親ボーンが見つからなければ終了
            var j = GetBoneIndex(appendBoneName);
            if (j < 0)
            {
                return;
            }
            // 付与親ボーン 
            var wIKBone = PMX.Bone[j];

            switch (AppendType)
            {
                case 0:
                    SetAppend(wBone, wIKBone, ratio);
                    break;
                case 1:
                    SetAppendRotation(wBone, wIKBone, ratio);
                    break;
                case 2:
                    SetAppendTranslation(wBone, wIKBone, ratio);
                    break;
            }
        }

        /// <summary>
        /// Sets the append parent and ratio with both the rotation and translation flags on. These
        /// are the same writes AddAppend makes.
        /// </summary>
        public void SetAppend(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }
        /// <summary>
        /// Removes any append: no parent, ratio 0 and both flags off.
        /// </summary>
        public void SetNullAppend(IPXBone Bone)
        {
            Bone.AppendParent = null;
            Bone.AppendRatio = 0;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = false;
        }

        /// <summary>
        /// Append parent and ratio with only the rotation flag on.
        /// </summary>
        public void SetAppendRotation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }

        /// <summary>
        /// Append parent and ratio with only the translation flag on.
        /// </summary>
        public void SetAppendTranslation(IPXBone Bone, IPXBone AppendBone, float Ratio)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = Ratio;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
        }
        #endregion

        #region ボーン　操作

        /// <summary>
        /// Builds a tip bone from a clone of the named bone and throws if that name is missing. The
        /// result is not added to PMX.Bone, so the caller inserts it, as the wrist and finger
        /// checks do only after their parent check passes.
        /// </summary>
        public PEPlugin.Pmx.IPXBone CreateTargetBone(string BoneName,string TargetBoneName)
        {
            var i = GetBoneIndex( BoneName,1);

            PEPlugin.SDX.V3 wPos,wOffset;

            var wBone = PMX.Bone[i];
            var wTargetBone = (IPXBone)((ICloneable)wBone).Clone();
            wPos = wBone.Position;
            wOffset = PMX.Bone[i].ToOffset;

            ((IPXBone)wTargetBone).Name = TargetBoneName;
            // Parented to the source bone, so the tip follows it.
            wTargetBone.Parent = wBone;
            // The position is the source position plus its ToOffset. For example, source (1, 2, 0)
            // with offset (0, -1, 0) gives (1, 1, 0). A bone linked by ToBone has a zero offset,
            // so its tip lands on the source position.
            wTargetBone.Position.X = wPos.X + wOffset.X;
            wTargetBone.Position.Y = wPos.Y + wOffset.Y;
            wTargetBone.Position.Z = wPos.Z + wOffset.Z;
            wTargetBone.ToBone = null;
            wTargetBone.ToOffset = new V3(0, 0, 0);
            // Hidden but controllable and rotation only. The local frame, IK, fixed axis, append
            // and after-physics flags are cleared so none of them carry over from the clone.
            wTargetBone.Visible = false;
            wTargetBone.Controllable = true;
            wTargetBone.IsRotation = true;
            wTargetBone.IsTranslation = false;
            wTargetBone.Level = wBone.Level;
            wTargetBone.IsLocalFrame = false;
            wTargetBone.IsIK = false;
            wTargetBone.IsFixAxis = false;
            wTargetBone.IsAppendRotation = false;
            wTargetBone.IsAppendTranslation = false;
            wTargetBone.IsAfterPhysics = false;

            return wTargetBone;
        }

        public void RemoveTargetBone(string BoneName)
        {
        }

        /// <summary>
        /// Renames the bone found by BoneName unless ToName is already taken. Renaming a bone to
        /// its own current name counts as a clash and shows a message box. A missing BoneName also
        /// shows a message box.
        /// </summary>
        public void RenameBone(string BoneName, string ToName)
        {
            int i = GetBoneIndex(BoneName,0);
            int j = GetBoneIndex(ToName, 0);

            if (i >= 0)
            {
                if(j == -1)
                {
                    IPXBone wBone = PMX.Bone[i];
                    wBone.Name = ToName;
                }
                else
                {
                    MessageBox.Show(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
                }
            }
            else
            {
                MessageBox.Show(BoneName + "が存在しません。");
            }
        }

        /// <summary>
        /// Renames a bone object directly. The clash check is by Name across PMX.Bone, and a clash
        /// shows a message box and keeps the old name.
        /// </summary>
        public void SetName(IPXBone Bone, string ToName)
        {
            int i = GetBoneIndex(ToName);

            if (i == -1)
            {
                Bone.Name = ToName;
            }
            else
            {
                MessageBox.Show(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
            }
        }

        /// <summary>
        /// Sets the local X axis to the unit direction from the bone toward its tail, passes
        /// Vector3.UnitZ as the second axis, and turns IsLocalFrame on. The tail is the ToBone
        /// position when ToBone is set, even if an offset is also stored; otherwise it is the
        /// ToOffset vector.
        /// </summary>
        public void SetLocalAxis(IPXBone Bone)
        {

            if (Bone.ToBone != null)
            {
                var wToBone = Bone.ToBone; 
                var wx = wToBone.Position.X - Bone.Position.X;
                var wy = wToBone.Position.Y - Bone.Position.Y;
                var wz = wToBone.Position.Z - Bone.Position.Z;
                var wr = (float)Math.Sqrt(wx * wx + wy * wy + wz * wz);
                // For example, a bone at (0, 0, 0) with ToBone at (3, 4, 0) gives length 5 and X =
                // (0.6, 0.8, 0). The target must not sit on the bone's own position, since wr is
                // the divisor.
                var wXvec = new PEPlugin.SDX.V3(wx / wr, wy / wr, wz / wr);
                var wZvec = this.Vector3.UnitZ;

                Bone.SetLocalAxis(wXvec, wZvec);
                Bone.IsLocalFrame = true;
            }
            else
            {
                // ToOffset is already relative to Position, as in GetTargetBonePosition.
                var wx = Bone.ToOffset.X;
                var wy = Bone.ToOffset.Y;
                var wz = Bone.ToOffset.Z;
                // Precondition: ToOffset must be non-zero, because its length is the divisor.
                var wr = (float)Math.Sqrt(wx * wx + wy * wy + wz * wz);
                var wXvec = new PEPlugin.SDX.V3(wx / wr, wy / wr, wz / wr);
                var wZvec = this.Vector3.UnitZ;

                Bone.SetLocalAxis(wXvec, wZvec);
                Bone.IsLocalFrame = true;
            }
        }
        /// <summary>
        /// Computes the same axes SetLocalAxis would, but returns them instead of writing the bone.
        /// ToBone's position is used only when IsToBone holds. Otherwise GetTargetBonePosition is
        /// used, so a bone with both a ToBone and a non-zero offset is measured to Position plus
        /// ToOffset here.
        /// </summary>
        public void GetLocalAxis(IPXBone Bone, out PEPlugin.SDX.V3 x, out PEPlugin.SDX.V3 z)
        {
            PEPlugin.SDX.V3 wP;

            if (IsToBone(Bone))
            {
                wP = Bone.ToBone.Position;
            }
            else
            {
                GetTargetBonePosition(Bone,out wP );
            }

            var wx = wP.X - Bone.Position.X;
            var wy = wP.Y - Bone.Position.Y;
            var wz = wP.Z - Bone.Position.Z;
            var wr = (float)Math.Sqrt(wx * wx + wy * wy + wz * wz);

            x = new PEPlugin.SDX.V3(wx / wr, wy / wr, wz / wr);
            z = this.Vector3.UnitZ;
        }

        /// <summary>
        /// When the bone has a local frame, reads its axes back and stores them again with Z
        /// negated. Each caller shown runs it once, directly after SetLocalAxis on the same bone. A
        /// bone without a local frame is left as it is.
        /// </summary>
        public void SetLocalAxis4MMDEx(IPXBone Bone)
        {
            PEPlugin.SDX.V3 x = new PEPlugin.SDX.V3(1, 0, 0), y = new PEPlugin.SDX.V3(0, 1, 0), z = new PEPlugin.SDX.V3(0, 0, 1);

            if(Bone.IsLocalFrame == true)
            {
                Bone.GetLocalAxis(out x, out y, out z);
                Bone.SetLocalAxis(x, -z);
            }
            
        }

        /// <summary>
        /// Gives the absolute tail point: the ToBone position when IsToBone holds, otherwise
        /// Position plus ToOffset. For example, Position (0, 10, 0) with offset (2, 0, 0) gives (2,
        /// 10, 0).
        /// </summary>
        public void GetTargetBonePosition(IPXBone Bone, out PEPlugin.SDX.V3 p)
        {
            var bPos = Bone.Position;

            if (IsToBone(Bone))
            {
                p = Bone.ToBone.Position;
            }
            else
            {
                var wToOffset = Bone.ToOffset;
                p = new V3(bPos.X + wToOffset.X, bPos.Y + wToOffset.Y, bPos.Z + wToOffset.Z);
            }
        }

        /// <summary>
        /// Name-based wrapper for SetFixAxis; a missing bone shows a message box.
        /// </summary>
        public void ChangeFixAxis(string BoneName, string type)
        {
            var i = GetBoneIndex(BoneName);

            if (i >= 0)
            {
                // 子のボーン 
                var wBone = PMX.Bone[i];

                SetFixAxis(wBone, type);
            }
            else
            {
                MessageBox.Show(BoneName + "が存在しません。");
            }
        }


        /// <summary>
        /// Type codes: GX, GY and GZ set the world X, Y or Z unit vector. LX, LY and LZ copy the
        /// matching local axis the bone currently has, so they reflect whatever SetLocalAxis last
        /// stored.
        /// </summary>
        public void SetFixAxis(IPXBone Bone, string type)
        {
            PEPlugin.SDX.V3 x = default(PEPlugin.SDX.V3), y = default(PEPlugin.SDX.V3), z = default(PEPlugin.SDX.V3);
            PEPlugin.SDX.V3 xx = new V3(1, 0, 0), yy = new V3(0, 1, 0), zz = new V3(0, 0, 1);

            // Set before the switch, so an unknown type still turns the fixed axis on and keeps
            // the FixAxis the bone already had.
            Bone.IsFixAxis = true;

            switch (type)
            {
                case "GX":
                        Bone.FixAxis = xx;
                    break;
                case "GY":
                    Bone.FixAxis = yy;
                    break;
                case "GZ":
                    Bone.FixAxis = zz;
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
        #endregion

        #region モーフ　操作

        /// <summary>
        /// Creates an empty morph of the given kind and panel and inserts it at position, shifting
        /// later morphs down. An existing name shows a message box and nothing is added.
        /// AddPositiveMorph passes the source's index, so its new morph lands just before the
        /// source.
        /// </summary>
        public void AddMorph(string MorphName, string MorphNameE, PEPlugin.Pmx.MorphKind kind, int panel, int position)
        {
            int i = GetMorphIndex(MorphName);
            if (i == -1)
            {
                var wMorph = PEPlugin.PEStaticBuilder.Pmx.Morph();
                ((PEPlugin.Pmx.IPXMorph)wMorph).Name = MorphName;
                ((PEPlugin.Pmx.IPXMorph)wMorph).NameE = MorphNameE;
                ((PEPlugin.Pmx.IPXMorph)wMorph).Kind = kind;
                ((PEPlugin.Pmx.IPXMorph)wMorph).Panel = panel;
                PMX.Morph.Insert(position, wMorph);
            }
            else
            {
                MessageBox.Show(MorphName + "が既に存在します。");
            }
        }

        /// <summary>
        /// Splits a vertex morph into two new morphs, named with R and L appended, by the sign of
        /// each offset vertex's X position. The source stays unchanged, and both halves are
        /// inserted right after it and appended to the expression frame. For example, offsets on
        /// vertices at X = 1.2, -0.5 and 0 put the first in L and the other two in R.
        /// </summary>
        public void CreateHalfMorph(string MorphName)
        {
            int i = GetMorphIndex(MorphName);
            if (i >= 0)
            {
                var wMorphP = PMX.Morph[i];
                var wMorphRU = (IPXMorph)(PMX.Morph[i]).Clone();
                var wMorphLU = (IPXMorph)(PMX.Morph[i]).Clone();
                ((IPXMorph)wMorphRU).Name = MorphName + "R";
                ((IPXMorph)wMorphRU).Offsets.Clear();
                ((IPXMorph)wMorphLU).Name = MorphName + "L";
                ((IPXMorph)wMorphLU).Offsets.Clear();

                // Only vertex morphs are split. For other kinds the two copies made above are
                // never inserted, and a message box is shown.
                if (wMorphP.Kind == PEPlugin.Pmx.MorphKind.Vertex)
                {
                    for (int j = 0; j < wMorphP.Offsets.Count; j++)
                    {
                        var wVertexMorphOffset = (IPXVertexMorphOffset)wMorphP.Offsets[j];

                        // Vertices with X exactly 0 go to the R copy, so a centre-line vertex ends
                        // up in one half only.
                        if (wVertexMorphOffset.Vertex.Position.X > 0)
                        {
                            wMorphLU.Offsets.Add((IPXMorphOffset)wVertexMorphOffset);
                        }
                        else
                        {
                            wMorphRU.Offsets.Add((IPXMorphOffset)wVertexMorphOffset);
                        }
                    }
                    // Both inserts use i + 1, so after the second one the order is the original,
                    // then the L copy, then the R copy.
                    PMX.Morph.Insert(i + 1, wMorphRU);
                    PMX.Morph.Insert(i + 1, wMorphLU);
                    // Frame entries are appended at the end of the expression frame, R first and
                    // then L.
                    AddMorphFrameItem(((IPXMorph)wMorphRU).Name);
                    AddMorphFrameItem(((IPXMorph)wMorphLU).Name);
                }
                else
                {
                    MessageBox.Show("この処理は頂点モーフ用です。");
                }
            }
            else
            {
                MessageBox.Show(MorphName + "が存在しません。");
            }
        }

        /// <summary>
        /// Inserts a copy named with a leading + at the source's index. The copy sits just before
        /// the source, which moves down one place. No frame entry is added for the copy.
        /// </summary>
        public void CloneMorph(string MorphName)
        {
            int i = GetMorphIndex(MorphName);
            if (i >= 0)
            {
                var wMorph = (IPXMorph)(PMX.Morph[i]).Clone();
                wMorph.Name = "+" + wMorph.Name;
                PMX.Morph.Insert(i, wMorph);
            }
            else
            {
                MessageBox.Show(MorphName + "が存在しません。");
            }
        }

        #endregion

        #region ボーンモーフ

        /// <summary>
        /// Creates an empty bone morph through AddMorph; fill it with AddBoneMorphItem.
        /// </summary>
        public void AddBoneMorph(string name, string nameE, int panel, int position)
        {
            AddMorph(name, nameE, PEPlugin.Pmx.MorphKind.Bone, panel, position);
        }

        /// <summary>
        /// Appends one bone offset with the given rotation and translation to a morph of the bone
        /// kind. A missing morph or bone, or a morph of another kind, shows a message box instead.
        /// Calling it twice for one bone adds two offsets.
        /// </summary>
        public void AddBoneMorphItem(string MorphName, string BoneName, PEPlugin.SDX.Q rotation, PEPlugin.SDX.V3 translation)
        {
            int i = GetMorphIndex(MorphName);
            if (i >= 0)
            {
                int j = GetBoneIndex(BoneName);
                if(j>=0)
                {
                    var wMorph = PMX.Morph[i];
                    if(wMorph.Kind == PEPlugin.Pmx.MorphKind.Bone)
                    {
                        var wBMO = PEPlugin.PEStaticBuilder.Pmx.BoneMorphOffset();
                        wBMO.Bone = PMX.Bone[j];
                        wBMO.Rotation = rotation;
                        wBMO.Translation = translation;
                        wMorph.Offsets.Add(wBMO);
                    }
                    else
                    {
                        MessageBox.Show("モーフの種類が間違っています。");
                    }
                }
                else
                {
                    MessageBox.Show(BoneName + "が存在しません。");
                }
            }
            else
            {
                MessageBox.Show(MorphName + "が存在しません。");
            }
        }

        #endregion

        #region グループモーフ

        /// <summary>
        /// Creates an empty group morph through AddMorph; fill it with AddGroupMorphItem.
        /// </summary>
        public void AddGroupMorph(string GroupMorphName, string GroupMorphNameE, int panel, int position)
        {
            AddMorph(GroupMorphName, GroupMorphNameE, PEPlugin.Pmx.MorphKind.Group, panel, position);
        }

        /// <summary>
        /// Appends a member morph with a ratio to a group morph and returns true only when the item
        /// was added. A missing name or a non-group target shows a message box and returns false.
        /// </summary>
        public bool AddGroupMorphItem(string GroupMorphName, string MorphName, float ratio)
        {
            int i = GetMorphIndex(GroupMorphName);
            if (i >= 0)
            {
                int j = GetMorphIndex(MorphName);
                if(j >= 0)
                {
                    var wMorph = PMX.Morph[i];
                    if(wMorph.Kind == PEPlugin.Pmx.MorphKind.Group)
                    {
                        var wGMO = PEPlugin.PEStaticBuilder.Pmx.GroupMorphOffset();
                        wGMO.Morph = PMX.Morph[j];
                        wGMO.Ratio = ratio;
                        wMorph.Offsets.Add(wGMO);
                        return true;
                    }
                    else
                    {
                        MessageBox.Show("モーフの種類が間違っています。");
                    }
                }
                else
                {
                    MessageBox.Show(MorphName + "が存在しません。");
                }
            }
            else
            {
                MessageBox.Show(GroupMorphName + "が存在しません。");
            }
            return false;
        }

        #endregion

        #region Node/顔
        /// <summary>
        /// Appends an expression-frame entry without checking for an existing one, so calling it
        /// twice lists the morph twice. An unknown name is ignored silently.
        /// </summary>
        public void AddMorphFrameItem(string MorphName)
        {
            var i = GetMorphIndex(MorphName);

            if (i >= 0)
            {
                var wMorph = PMX.Morph[i];
                var wNodeItem = PEPlugin.PEStaticBuilder.Pmx.MorphNodeItem(wMorph);
                PMX.ExpressionNode.Items.Add(wNodeItem);
            }
        }
        /// <summary>
        /// Removes entries whose morph has the given name. Every item in the expression frame is
        /// read through MorphItem, so the frame must hold morph items only.
        /// </summary>
        public void DelMorphFrameItem(string MorphName)
        {
                for (int i = 0; i < PMX.ExpressionNode.Items.Count; i++)
                {
                    if (PMX.ExpressionNode.Items[i].MorphItem.Morph.Name == MorphName)
                    {
                        PMX.ExpressionNode.Items.Remove(PMX.ExpressionNode.Items[i]);
                    }
                }
        }
        #endregion

        #region Node/Frame

        /// <summary>
        /// Appends the frame at the end when the name is new. AdjustmentBoneFrame puts new frames
        /// at the top instead.
        /// </summary>
        public void AddBoneFrame(string Frame)
        {
            var i = GetFrameIndex(Frame);

            if(i == -1)
            {
                var wBoneNode = PEPlugin.PEStaticBuilder.Pmx.Node();
                wBoneNode.Name = Frame;
                PMX.Node.Add(wBoneNode);
            }
        }

        /// <summary>
        /// Removes the first frame with that name and reports nothing when it is missing.
        /// </summary>
        public void DelBoneFrame(string Frame)
        {
            var i = GetFrameIndex(Frame);
            if(i >= 0)
            {
                var wBoneNode = PMX.Node[i];
                PMX.Node.Remove(wBoneNode);
            }
        }

        /// <summary>
        /// フレーム内の要素を削除し、フレームも削除する
        /// </summary>
        /// <param name="Frame">フレーム</param>
        /// <returns></returns>
        public bool ClearBoneFrame(string Frame)
        {
            // Returns true when a frame was found, emptied and removed, and false when the name is
            // unknown.
            var i = GetFrameIndex(Frame);

            if (i >= 0)
            {
                var wBoneNode = PMX.Node[i];
                wBoneNode.Items.Clear();
                PMX.Node.Remove(wBoneNode);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appends a bone entry to the end of the frame without a duplicate check. A missing frame
        /// or bone shows a message box.
        /// </summary>
        public void AddBoneFrameItem(string Frame, string BoneName)
        {
            var i = GetFrameIndex(Frame);

            if (i >= 0)
            {
                var j = GetBoneIndex( BoneName);
                if (j >= 0)
                {
                    var wBoneNode = PMX.Node[i];
                    var wBoneNodeItem = PEPlugin.PEStaticBuilder.Pmx.BoneNodeItem();
                    wBoneNodeItem.Bone = PMX.Bone[j];
                    wBoneNode.Items.Add(wBoneNodeItem);
                }
                else
                {
                    MessageBox.Show(BoneName + "が存在しません。");
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }

        /// <summary>
        /// ボーンを指定したボーンの前に挿入する
        /// </summary>
        /// <param name="Bone">挿入するボーン</param>
        /// <param name="TargetBone">対象ボーン</param>
        public void UpperInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            // TargetBone must be in PMX.Bone. The new bone takes its index, and the target moves
            // down one.
            var index = PMX.Bone.IndexOf(TargetBone);
            PMX.Bone.Insert(index, Bone);
        }

        /// <summary>
        /// ボーンを指定したボーンの一つ下に挿入する
        /// </summary>
        /// <param name="Bone">挿入するボーン</param>
        /// <param name="TargetBone">対象ボーン</param>
        public void LowerInsertBone(IPXBone Bone, IPXBone TargetBone)
        {
            // Inserts at the target's index plus one, directly after it.
            var index = PMX.Bone.IndexOf(TargetBone) + 1;
            PMX.Bone.Insert(index, Bone);
        }
        /// <summary>
        /// モーフを指定したモーフの前に挿入する
        /// </summary>
        /// <param name="MorphItem">挿入するモーフ</param>
        /// <param name="TargetMorphItem">対象モーフ</param>
        public void UpperInsertMorph(IPXMorph MorphItem, IPXMorph TargetMorphItem)
        {
            // TargetMorphItem must be in PMX.Morph. The new morph takes its index, and the target
            // moves down one.
            var index = PMX.Morph.IndexOf(TargetMorphItem);
            PMX.Morph.Insert(index, MorphItem);
        }

        /// <summary>
        /// モーフを指定したモーフの一つ下に挿入する
        /// </summary>
        /// <param name="MorphItem">挿入するモーフ</param>
        /// <param name="TargetMorphItem">対象モーフ</param>
        public void LowerInsertMorph(IPXMorph MorphItem, IPXMorph TargetMorphItem)
        {
            // Inserts at the target morph's index plus one, directly after it.
            var index = PMX.Morph.IndexOf(TargetMorphItem) + 1;
            PMX.Morph.Insert(index, MorphItem);
        }
        /// <summary>
        /// ボーンフレームを指定したボーンの前に挿入する
        /// </summary>
        /// <param name="Frame">対象フレーム</param>
        /// <param name="Bone">挿入するボーン</param>
        /// <param name="TargetBone">対象ボーン</param>
        public void UpperInsertBoneFrameItem(string Frame, IPXBone Bone, IPXBone TargetBone)
        {
            // Adds a frame entry for Bone just before TargetBone's entry. If either bone is
            // missing by name, nothing is added and nothing is reported.
            var i = GetFrameIndex(Frame);

            if (i >= 0)
            {
                var j = GetBoneIndex(Bone.Name);
                var k = GetBoneIndex(TargetBone.Name);
                if (j >= 0 && k >= 0)
                {
                    var wBoneNode = PMX.Node[i];
                    var wBoneNodeItem = PEPlugin.PEStaticBuilder.Pmx.BoneNodeItem();
                    wBoneNodeItem.Bone = Bone;
                    // When the target bone is not in the frame, GetBoneFrameItemIndex returns -1
                    // and the item goes to the front.
                    wBoneNode.Items.Insert(Math.Max(GetBoneFrameItemIndex(Frame, TargetBone.Name), 0), wBoneNodeItem);
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }

        /// <summary>
        /// ボーンフレームを指定したボーンの一つ下に挿入する
        /// </summary>
        /// <param name="Frame">対象フレーム</param>
        /// <param name="Bone">挿入するボーン</param>
        /// <param name="TargetBone">対象ボーン</param>
        public void LowerInsertBoneFrameItem(string Frame, IPXBone Bone, IPXBone TargetBone)
        {
            var i = GetFrameIndex(Frame);

            if (i >= 0)
            {
                var j = GetBoneIndex(Bone.Name);
                var k = GetBoneIndex(TargetBone.Name);
                if (j >= 0 && k >= 0)
                {
                    var wBoneNode = PMX.Node[i];
                    var wBoneNodeItem = PEPlugin.PEStaticBuilder.Pmx.BoneNodeItem();
                    wBoneNodeItem.Bone = Bone;
                    // When TargetBone has no entry in the frame, the index is -1 + 1 = 0, so the
                    // new entry goes to the front.
                    wBoneNode.Items.Insert(GetBoneFrameItemIndex(Frame, TargetBone.Name) + 1, wBoneNodeItem);
                }
            }
            else
            {
                MessageBox.Show(Frame + "が存在しません。");
            }
        }

        /// <summary>
        /// Removes only the first entry for that bone. A bone missing from the model triggers the
        /// message box in GetBoneFrameItemIndex.
        /// </summary>
        public void DelBoneFrameItem(string Frame,string BoneName)
        {
            var i = GetFrameIndex(Frame);

            if(i >= 0)
            {
                var j = GetBoneFrameItemIndex(Frame, BoneName);
                if (j >= 0)
                {
                    var wBoneNode = PMX.Node[i];
                    wBoneNode.Items.Remove(PMX.Node[i].Items[j]);
                }
            }
        }

        #endregion

        #region 複合開始
        /// <summary>
        /// Creates a group morph named with + appended that drives the source morph at ratio 0.5.
        /// It uses the same panel and is inserted at the source's index, so it sits just above the
        /// source. A missing source does nothing. An existing + morph triggers AddMorph's message
        /// box, and the 0.5 item is then added to that morph if it is a group.
        /// </summary>
        public void AddPositiveMorph(string MorphName)
        {
            var Name = MorphName + "+";
            var index = GetMorphIndex(MorphName);

            if(index >= 0)
            {
                var Panel = PMX.Morph[index].Panel;
                AddGroupMorph(Name, "", Panel, index);
                AddGroupMorphItem(Name, MorphName, 0.5f);
            }
        }
        /// <summary>
        /// Same as AddPositiveMorph with - appended and ratio -0.5.
        /// </summary>
        public void AddNegativeMorph(string MorphName)
        {
            var Name = MorphName + "-";
            var index = GetMorphIndex(MorphName);

            if (index >= 0)
            {
                var Panel = PMX.Morph[index].Panel;
                AddGroupMorph(Name, "", Panel, index);
                AddGroupMorphItem(Name, MorphName, -0.5f);
            }
        }
        #endregion

        /// <summary>
        /// ボーンスケルトンの調整
        /// </summary>
        #region ボーンスケルトンの調整
        public void ChangeParentBone(string BoneName,string newparentBoneName)
        {
            // ボーンが見つからなければ終了
            var BoneIndex = GetBoneIndex(BoneName);
            // Moves every bone whose parent is named BoneName onto newparentBoneName. BoneName's
            // own Parent is left unchanged. A missing name on either side returns without changes.
            if (BoneIndex < 0)
            {
                return;
            }

            var newparentBoneIndex = GetBoneIndex(newparentBoneName);
            // ボーンが見つからなければ終了
            if (newparentBoneIndex < 0)
            {
                return;
            }

            // 新しい親ボーン
            var newparentBone = PMX.Bone[newparentBoneIndex];

            // 前の親ボーンの子供のボーンの親を新しい親ボーンにする。
            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Parent != null)
                {
                    if (PMX.Bone[i].Parent.Name == BoneName)
                    {
                        // Skipping the new parent keeps it from being parented to itself when it
                        // is one of BoneName's own children.
                        if (PMX.Bone[i].Name != newparentBoneName)
                        {
                            PMX.Bone[i].Parent = newparentBone;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a new bone that is not in the list, named Dummy, copying position, level, parent
        /// and link from the given bone, with translation and rotation on and the special flags
        /// off. The caller must rename and insert it, since every call gives the same name.
        /// </summary>
        public PEPlugin.Pmx.IPXBone CreateTranslationBone(PEPlugin.Pmx.IPXBone Bone)
        {
            PEPlugin.Pmx.IPXBone item = PEPlugin.PEStaticBuilder.Pmx.Bone();

            item.Name = "Dummy";
            item.NameE = "Dummy";
            item.Position = Bone.Position;
            item.IsTranslation = true;
            item.IsRotation = true;
            item.IsIK = false;
            item.IsFixAxis = false;
            item.IsExternal = false;
            item.IsAppendTranslation = false;
            item.IsAppendRotation = false;
            item.IsAfterPhysics = false;
            item.Level = Bone.Level;
            item.ToBone = Bone.ToBone;
            item.ToOffset = Bone.ToOffset;
            item.Visible = true;
            item.Parent = Bone.Parent;
            item.Controllable = true;
            return item;
        }



        /// <summary>
        /// Same as CreateTranslationBone but rotation only.
        /// </summary>
        public PEPlugin.Pmx.IPXBone CreateRotationBone(PEPlugin.Pmx.IPXBone Bone)
        {
            PEPlugin.Pmx.IPXBone item = PEPlugin.PEStaticBuilder.Pmx.Bone();
            item.Name = "Dummy";
            item.NameE = "Dummy";
            item.Position = Bone.Position;
            item.IsTranslation = false;
            item.IsRotation = true;
            item.IsIK = false;
            item.IsFixAxis = false;
            item.IsExternal = false;
            item.IsAppendTranslation = false;
            item.IsAppendRotation = false;
            item.IsAfterPhysics = false;
            item.Level = Bone.Level;
            item.ToBone = Bone.ToBone;
            item.ToOffset = Bone.ToOffset;
            item.Visible = true;
            item.Parent = Bone.Parent;
            item.Controllable = true;
            return item;
        }



        /// <summary>
        /// 上半身ボーンを返す
        /// </summary>
        /// <returns></returns>
        public PEPlugin.Pmx.IPXBone GetUpperBodyBone()
        {
            // Picks the trunk bone by name. Upper2 in either digit width is used when exactly one
            // form exists; otherwise plain UpperBody is used. A model with both Upper2 forms
            // throws, as does one with none of the three names.
            string wUpperBodyName1 = "上半身2";             // ボーン名1
            string wUpperBodyName2 = "上半身２";            // ボーン名2
            string wUpperBodyName3 = "上半身";              // ボーン名3
            string wUpperBodyName = null;                   // 上半身名
            
            // ボーン存在チェック
            if (GetBoneIndex(wUpperBodyName1) == -1 && GetBoneIndex(wUpperBodyName2) >= 0)
            {
                wUpperBodyName = wUpperBodyName2;
            }
            else if ( GetBoneIndex(wUpperBodyName1) >= 0 && GetBoneIndex(wUpperBodyName2) == -1)
            {
                wUpperBodyName = wUpperBodyName1;
            }
            else if(GetBoneIndex(wUpperBodyName1) >= 0 && GetBoneIndex(wUpperBodyName2) >= 0)
            {
                // Both digit forms present is an error here rather than a case of choosing one.
                throw new System.Exception("上半身２/上半身2ボーンが両方存在します。");
            }
            else if (GetBoneIndex(wUpperBodyName3) >= 0)
            {
                wUpperBodyName = wUpperBodyName3;
            }
            else
            {
                throw new System.Exception("上半身ボーンが存在しません。");
            }

            // Looks the chosen name up again to return the bone object itself.
            PEPlugin.Pmx.IPXBone wUpperBote = PMX.Bone[GetBoneIndex(wUpperBodyName)];

            return wUpperBote;
        }

        #endregion

        /// <summary>
        /// Appends both rotation and translation from AppendBone, at ratio 1 unless another ratio
        /// is given.
        /// </summary>
        public void AddAppend(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone AppendBone, float ratio = 1.0f)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = ratio;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
        }
        /// <summary>
        /// Rotation append at ratio 1.
        /// </summary>
        public void AddRAppend(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone AppendBone)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = 1.0f;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
        }
        /// <summary>
        /// Translation append at ratio 1.
        /// </summary>
        public void AddTAppend(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone AppendBone)
        {
            Bone.AppendParent = AppendBone;
            Bone.AppendRatio = 1.0f;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
        }

        
        /// <summary>
        /// Hides the bone, makes it uncontrollable, and appends from AppendBone at ratio -1 with
        /// both the rotation and translation flags on.
        /// </summary>
        public void AddCancel(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone AppendBone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = true;
            Bone.AppendRatio = -1.0f;
            Bone.AppendParent = AppendBone;
        }


        /// <summary>
        /// The same hidden -1 append as AddCancel, but with only the translation flag on.
        /// </summary>
        public void AddRCancel(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone AppendBone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
            Bone.IsAppendRotation = false;
            Bone.IsAppendTranslation = true;
            Bone.AppendRatio = -1.0f;
            Bone.AppendParent = AppendBone;
        }


        /// <summary>
        /// The same hidden -1 append as AddCancel, but with only the rotation flag on.
        /// </summary>
        public void AddTCancel(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone AppendBone)
        {
            Bone.Visible = false;
            Bone.Controllable = false;
            Bone.IsAppendRotation = true;
            Bone.IsAppendTranslation = false;
            Bone.AppendRatio = -1.0f;
            Bone.AppendParent = AppendBone;
        }


        /// <summary>
        /// Makes the bone an IK bone aimed at TargetBone, with the given angle and loop count
        /// (defaults 1 and 20). Links are not touched, so add them afterwards with AddIKLink or
        /// AddIKLinkLimit.
        /// </summary>
        public void AddIK(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone TargetBone, float Angle = 1f, int LoopCount = 20)
        {
            Bone.IsIK = true;
            Bone.IK.Angle = Angle;
            Bone.IK.LoopCount = LoopCount;
            Bone.IK.Target = TargetBone;
        }

        /// <summary>
        /// Changes only the IK target; the IK flag, angle, loop count and links stay as they are.
        /// </summary>
        public void UpdateIKTarget(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone TargetBone)
        {
            Bone.IK.Target = TargetBone;
        }


        /// <summary>
        /// Appends an unlimited link, so links are kept in call order.
        /// </summary>
        public void AddIKLink(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone LinkBone)
        {
            PEPlugin.Pmx.IPXIKLink wLink = PEPlugin.PEStaticBuilder.Pmx.IKLink();

            wLink.Bone = LinkBone;
            Bone.IK.Links.Add(wLink);
        }

        /// <summary>
        /// Appends a limited link. Both bounds are passed through Q.DegToRad before being stored.
        /// </summary>
        public void AddIKLinkLimit(PEPlugin.Pmx.IPXBone Bone, PEPlugin.Pmx.IPXBone LinkBone, V3 LimitHigh, V3 LimitLow)
        {
            PEPlugin.Pmx.IPXIKLink wLink = PEPlugin.PEStaticBuilder.Pmx.IKLink();

            wLink.Bone = LinkBone;
            wLink.IsLimit = true;
            wLink.High = Q.DegToRad(LimitHigh);
            wLink.Low = Q.DegToRad(LimitLow);
            Bone.IK.Links.Add(wLink);
        }


        /// <summary>
        /// Sets the English name and returns true. The clash check searches bone Name, not NameE,
        /// so a value already used as another bone's NameE is still accepted.
        /// </summary>
        public bool SetNameE(PEPlugin.Pmx.IPXBone Bone, string ToName)
        {
            int i = GetBoneIndex(ToName);

            if (i == -1)
            {
                Bone.NameE = ToName;
                return true;
            }
            else
            {
                MessageBox.Show(ToName + "と同一名称のボーンがあるので名前の変更は行いません。");
                return false;
            }
        }

        /// <summary>
        /// Collects the bones that have no Parent, in list order; an empty model gives an empty
        /// list.
        /// </summary>
        public IList<IPXBone> GetNullParentBones()
        {
            IList<IPXBone> wBones = new List<IPXBone>();

            for (int i = 0; i < PMX.Bone.Count; i++)
            {
                if (PMX.Bone[i].Parent == null)
                {
                    wBones.Add(PMX.Bone[i]);
                }
            }

            return wBones;
        }

        /// <summary>
        /// Returns the direct children of AllParent, matched by reference, or null when AllParent
        /// is missing. Callers must therefore handle null separately from an empty list.
        /// </summary>
        public IList<IPXBone> GetChildAllParentBones()
        {

            var j = GetBoneIndex(AllParent);
            if (j >= 0)
            {
                var wAllParntBone = PMX.Bone[j];

                IList<IPXBone> wChildBones = new List<IPXBone>();

                for (int i = 0; i < PMX.Bone.Count; i++)
                {
                    if (PMX.Bone[i].Parent == wAllParntBone)
                    {
                        wChildBones.Add(PMX.Bone[i]);
                    }
                }

                return wChildBones;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds Layer extra copies of the trunk, head and arm chains, then gives each original
        /// bone Layer hidden copies between it and its parent. The local names shadow the fields of
        /// the same name. Which branch runs depends on whether GetUpperBodyBone returns the plain
        /// UpperBody bone or an Upper2 bone.
        /// </summary>
        public void CreateMultiLayer(int Layer = 6)
        { 
        var RightWristPoint = "右手先";
        var RightWrist = "右手首";
        var RightElbow = "右ひじ";
        var RightArm = "右腕";
        var RightShoulder = "右肩";
        var LeftWristPoint = "左手先";
        var LeftWrist = "左手首";
        var LeftElbow = "左ひじ";
        var LeftArm = "左腕";
        var LeftShoulder = "左肩";
        var Neck = "首";
        var Head = "頭";
        var HeadPoint = "頭先";
        var LowerBody = "下半身";
        var UpperBody = "上半身";
        var Upper2Body = "上半身2";
        var Center = "センター";
        var CeterPoint = Center + "先";
        var ParentBoneName = "全ての親";

        


        // Stays null when AllParent is missing, and the Center copies then get no parent.
        PEPlugin.Pmx.IPXBone wAllParntBone = null;
        
            if (GetBoneIndex(ParentBoneName) >= 0)
            {
                wAllParntBone = PMX.Bone[GetBoneIndex(ParentBoneName, 1)];
            }

            // Checked before any bone is cloned, so a Layer value that is too large leaves the
            // model unchanged.
            if (Layer > TmpName.Length)
            {
                throw new System.Exception("階層が大きすぎます。");
            }

            // GetUpperBodyBone throws when no trunk bone exists or when both Upper2 forms do. It
            // returns the plain UpperBody bone only when neither Upper2 form exists, which selects
            // the first branch.
            PEPlugin.Pmx.IPXBone wUpperBote = GetUpperBodyBone();
            string[] BoneTmpName;

            // ボーン置換
            if (wUpperBote.Name == UpperBody)
            {
                // Names that CreateMultiBone later splits. With no Upper2 bone, UpperBody carries
                // the neck and both shoulders.
                BoneTmpName = new string[]
                {
                    RightWrist,
                    RightElbow,
                    RightArm,
                    RightShoulder,
                    LeftWrist,
                    LeftElbow,
                    LeftArm,
                    LeftShoulder,
                    Neck,
                    Head,
                    UpperBody,
                    LowerBody,
                    Center,
                };

                for (int a = 0; a < Layer; a++)            // 階層の反復
                {
                    // Flag 1 makes a missing bone throw. The same original names are looked up on
                    // every layer, so a missing one throws on layer 0, before anything is
                    // inserted.
                    var wRightWristPoint = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightWristPoint, 1)])).Clone();
                    var wRightWrist = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightWrist, 1)])).Clone();
                    var wRightElbow = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightElbow, 1)])).Clone();
                    var wRightArm = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightArm, 1)])).Clone();
                    var wRightShoulder = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightShoulder, 1)])).Clone();
                    var wLeftWristPoint = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftWristPoint, 1)])).Clone();
                    var wLeftWrist = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftWrist, 1)])).Clone();
                    var wLeftElbow = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftElbow, 1)])).Clone();
                    var wLeftArm = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftArm, 1)])).Clone();
                    var wLeftShoulder = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftShoulder, 1)])).Clone();
                    var wHeadPoint = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(HeadPoint, 1)])).Clone();
                    var wHead = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(Head, 1)])).Clone();
                    var wNeck = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(Neck, 1)])).Clone();
                    var wUpperBody = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(UpperBody, 1)])).Clone();
                    var wLowerBody = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LowerBody, 1)])).Clone();
                    var wCeter = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(Center, 1)])).Clone();

                    // For example, layer 0 renames the Center copy to Center + "a+" and layer 1 to
                    // Center + "b+". The trailing + keeps these names apart from the copies that
                    // CreateMultiBone later makes with a bare letter.
                    wCeter.Name = wCeter.Name + TmpName[a] + "+";
                    wCeter.Parent = wAllParntBone;

                    wUpperBody.Name = wUpperBody.Name + TmpName[a] + "+";
                    wUpperBody.Parent = wCeter;
                    // Each trunk copy is linked to the next copy up the chain, so the whole layer
                    // forms its own chain from Center down to the head tip.
                    SetToBone(wUpperBody, wNeck);

                    wNeck.Name = wNeck.Name + TmpName[a] + "+";
                    wNeck.Parent = wUpperBody;
                    SetToBone(wNeck, wHead);

                    wHead.Name = wHead.Name + TmpName[a] + "+";
                    wHead.Parent = wNeck;
                    SetToBone(wHead, wHeadPoint);

                    wHeadPoint.Name = wHeadPoint.Name + TmpName[a] + "+";
                    wHeadPoint.Parent = wHead;
                    SetNullToBone(wHeadPoint);

                    wLeftShoulder.Name = wLeftShoulder.Name + TmpName[a] + "+";
                    wLeftShoulder.Parent = wUpperBody;

                    wLeftArm.Name = wLeftArm.Name + TmpName[a] + "+";
                    wLeftArm.Parent = wLeftShoulder;

                    wLeftElbow.Name = wLeftElbow.Name + TmpName[a] + "+";
                    wLeftElbow.Parent = wLeftArm;

                    wLeftWrist.Name = wLeftWrist.Name + TmpName[a] + "+";
                    wLeftWrist.Parent = wLeftElbow;

                    wLeftWristPoint.Name = wLeftWristPoint.Name + TmpName[a] + "+";
                    wLeftWristPoint.Parent = wLeftWrist;

                    wRightShoulder.Name = wRightShoulder.Name + TmpName[a] + "+";
                    wRightShoulder.Parent = wUpperBody;

                    wRightArm.Name = wRightArm.Name + TmpName[a] + "+";
                    wRightArm.Parent = wRightShoulder;

                    wRightElbow.Name = wRightElbow.Name + TmpName[a] + "+";
                    wRightElbow.Parent = wRightArm;

                    wRightWrist.Name = wRightWrist.Name + TmpName[a] + "+";
                    wRightWrist.Parent = wRightElbow;

                    wRightWristPoint.Name = wRightWristPoint.Name + TmpName[a] + "+";
                    wRightWristPoint.Parent = wRightWrist;

                    wLowerBody.Parent = wCeter;
                    wLowerBody.Name = wLowerBody.Name + TmpName[a] + "+";


                    // Inserting each copy at index 0 in this sequence orders the block as Center,
                    // LowerBody, UpperBody, Neck, Head, HeadPoint, the left arm chain and then the
                    // right arm chain, so each parent precedes its children. Each later layer's
                    // block goes above the earlier one.
                    int BoneListTopIndex = 0 ;

                    PMX.Bone.Insert(BoneListTopIndex, wRightWristPoint);
                    PMX.Bone.Insert(BoneListTopIndex, wRightWrist);
                    PMX.Bone.Insert(BoneListTopIndex, wRightElbow);
                    PMX.Bone.Insert(BoneListTopIndex, wRightArm);
                    PMX.Bone.Insert(BoneListTopIndex, wRightShoulder);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftWristPoint);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftWrist);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftElbow);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftArm);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftShoulder);
                    PMX.Bone.Insert(BoneListTopIndex, wHeadPoint);
                    PMX.Bone.Insert(BoneListTopIndex, wHead);
                    PMX.Bone.Insert(BoneListTopIndex, wNeck);
                    PMX.Bone.Insert(BoneListTopIndex, wUpperBody);
                    PMX.Bone.Insert(BoneListTopIndex, wLowerBody);
                    PMX.Bone.Insert(BoneListTopIndex, wCeter);
                }

                // Runs on the original bones, whose names are unchanged, adding Layer hidden
                // copies between each one and its parent.
                for (int c = 0; c < BoneTmpName.Length; c++)
                {
                    CreateMultiBone(BoneTmpName[c], Layer);
                }
            }
            else
            {

                // Upper2 branch: the same chains, with Upper2Body between UpperBody and the neck
                // and shoulders.
                BoneTmpName = new string[]
                {
                    RightWrist,
                    RightElbow,
                    RightArm,
                    RightShoulder,
                    LeftWrist,
                    LeftElbow,
                    LeftArm,
                    LeftShoulder,
                    Neck,
                    Head,
                    Upper2Body,
                    UpperBody,
                    LowerBody,
                    Center,
                };

                for (int a = 0; a < Layer; a++)            // 階層の反復
                {

                    var wRightWristPoint = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightWristPoint, 0)])).Clone();
                    var wRightWrist = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightWrist, 0)])).Clone();
                    var wRightElbow = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightElbow, 0)])).Clone();
                    var wRightArm = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightArm, 0)])).Clone();
                    var wRightShoulder = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(RightShoulder, 0)])).Clone();
                    var wLeftWristPoint = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftWristPoint, 0)])).Clone();
                    var wLeftWrist = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftWrist, 0)])).Clone();
                    var wLeftElbow = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftElbow, 0)])).Clone();
                    var wLeftArm = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftArm, 0)])).Clone();
                    var wLeftShoulder = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LeftShoulder, 0)])).Clone();
                    var wHeadPoint = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(HeadPoint, 0)])).Clone();
                    var wHead = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(Head, 0)])).Clone();
                    var wNeck = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(Neck, 0)])).Clone();
                    var wUpper2Body = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(Upper2Body, 0)])).Clone();
                    var wUpperBody = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(UpperBody, 0)])).Clone();
                    var wLowerBody = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(LowerBody, 0)])).Clone();
                    var wCeter = (IPXBone)((IPXBone)(PMX.Bone[GetBoneIndex(Center, 0)])).Clone();

                    wCeter.Name = wCeter.Name + TmpName[a] + "+";
                    wCeter.Parent = wAllParntBone;

                    wUpperBody.Name = wUpperBody.Name + TmpName[a] + "+";
                    wUpperBody.Parent = wCeter;
                    // UpperBody now points at Upper2Body, which carries the neck and both
                    // shoulders in this branch.
                    SetToBone(wUpperBody, wUpper2Body);

                    wUpper2Body.Name = wUpper2Body.Name + TmpName[a] + "+";
                    wUpper2Body.Parent = wUpperBody;
                    SetToBone(wUpper2Body, wNeck);

                    wNeck.Name = wNeck.Name + TmpName[a] + "+";
                    wNeck.Parent = wUpper2Body;
                    SetToBone(wNeck, wHead);

                    wHead.Name = wHead.Name + TmpName[a] + "+";
                    wHead.Parent = wNeck;
                    SetToBone(wHead, wHeadPoint);

                    wHeadPoint.Name = wHeadPoint.Name + TmpName[a] + "+";
                    wHeadPoint.Parent = wHead;
                    SetNullToBone(wHeadPoint);

                    wLeftShoulder.Name = wLeftShoulder.Name + TmpName[a] + "+";
                    wLeftShoulder.Parent = wUpper2Body;
                    // In this branch each shoulder and arm copy is also linked by ToBone to the
                    // next copy down its chain.
                    SetToBone(wLeftShoulder, wLeftArm);

                    wLeftArm.Name = wLeftArm.Name + TmpName[a] + "+";
                    wLeftArm.Parent = wLeftShoulder;
                    SetToBone(wLeftArm, wLeftElbow);

                    wLeftElbow.Name = wLeftElbow.Name + TmpName[a] + "+";
                    wLeftElbow.Parent = wLeftArm;
                    SetToBone(wLeftElbow, wLeftWrist);

                    wLeftWrist.Name = wLeftWrist.Name + TmpName[a] + "+";
                    wLeftWrist.Parent = wLeftElbow;
                    SetToBone(wLeftWrist, wLeftWristPoint);

                    wLeftWristPoint.Name = wLeftWristPoint.Name + TmpName[a] + "+";
                    wLeftWristPoint.Parent = wLeftWrist;

                    wRightShoulder.Name = wRightShoulder.Name + TmpName[a] + "+";
                    wRightShoulder.Parent = wUpper2Body;
                    SetToBone(wRightShoulder, wRightArm);

                    wRightArm.Name = wRightArm.Name + TmpName[a] + "+";
                    wRightArm.Parent = wRightShoulder;
                    SetToBone(wRightArm, wRightElbow);

                    wRightElbow.Name = wRightElbow.Name + TmpName[a] + "+";
                    wRightElbow.Parent = wRightArm;
                    SetToBone(wRightElbow, wRightWrist);

                    wRightWrist.Name = wRightWrist.Name + TmpName[a] + "+";
                    wRightWrist.Parent = wRightElbow;
                    SetToBone(wRightWrist, wRightWristPoint);

                    wRightWristPoint.Name = wRightWristPoint.Name + TmpName[a] + "+";
                    wRightWristPoint.Parent = wRightWrist;

                    wLowerBody.Parent = wCeter;
                    wLowerBody.Name = wLowerBody.Name + TmpName[a] + "+";

                    // Same front insertion as in the first branch, with the Upper2Body copy placed
                    // between UpperBody and Neck.
                    int BoneListTopIndex = 0;

                    PMX.Bone.Insert(BoneListTopIndex, wRightWristPoint);
                    PMX.Bone.Insert(BoneListTopIndex, wRightWrist);
                    PMX.Bone.Insert(BoneListTopIndex, wRightElbow);
                    PMX.Bone.Insert(BoneListTopIndex, wRightArm);
                    PMX.Bone.Insert(BoneListTopIndex, wRightShoulder);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftWristPoint);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftWrist);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftElbow);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftArm);
                    PMX.Bone.Insert(BoneListTopIndex, wLeftShoulder);
                    PMX.Bone.Insert(BoneListTopIndex, wHeadPoint);
                    PMX.Bone.Insert(BoneListTopIndex, wHead);
                    PMX.Bone.Insert(BoneListTopIndex, wNeck);
                    PMX.Bone.Insert(BoneListTopIndex, wUpper2Body);
                    PMX.Bone.Insert(BoneListTopIndex, wUpperBody);
                    PMX.Bone.Insert(BoneListTopIndex, wLowerBody);
                    PMX.Bone.Insert(BoneListTopIndex, wCeter);
                }

                for (int c = 0; c < BoneTmpName.Length; c++)
                {
                    CreateMultiBone(BoneTmpName[c], Layer);
                }
            }
        }
        /// <summary>
        /// Inserts Layer hidden copies of a bone between it and its parent. For bone B with parent
        /// P, j = 0 makes Ba with parent P, links Ba to B, re-parents B to Ba and points P's ToBone
        /// at Ba. j = 1 then makes Bb under Ba the same way. The result is the chain P, Ba, Bb,
        /// ..., B. Copy names add a bare letter, and each copy has its append cleared.
        /// </summary>
        public void CreateMultiBone(string BoneName,int Layer = 6)
        {
            if (Layer > TmpName.Length)
            {
                throw new System.Exception("階層が大きすぎます。");
            }

            // Flag 1 makes a missing name throw.
            var i = GetBoneIndex(BoneName, 1);

            if( i >= 0 )
            {
                var wBone = PMX.Bone[i];

                for (int j = 0; j < Layer; j++)
                {
                    PEPlugin.Pmx.IPXBone wNewBone = (IPXBone)((IPXBone)wBone).Clone();
                    PEPlugin.Pmx.IPXBone wTempParent = wBone.Parent;
                    wNewBone.Name = wBone.Name + TmpName[j];
                    wNewBone.NameE = wBone.NameE + TmpName[j];
                    wNewBone.Parent = wBone.Parent;
                    SetToBone(wNewBone, wBone);
                    SetNullAppend(wNewBone);
                    SetUnseen(wNewBone);
                    // wBone.Parent is now the copy just made, so the next iteration's copy hangs
                    // below it and the chain grows toward the original.
                    wBone.Parent = wNewBone;

                    // The parent captured before re-parenting now points its ToBone at the new
                    // copy. This requires the bone to have a parent, and it replaces whatever
                    // ToBone that parent had.
                    wTempParent.ToBone = wNewBone;

                    // The original is looked up by its unchanged name, so each copy goes directly
                    // before it. After all layers the list reads copy a, copy b, ..., original.
                    PMX.Bone.Insert(GetBoneIndex(wBone.Name, 1), wNewBone);
                }
            }
            else
            {
                throw new System.Exception(BoneName + "が存在しません。");
            }
        }

        private void CheckBone(string BoneName, string ChildBoneName)
        {
            var i = GetBoneIndex(BoneName);
            var j = GetBoneIndex(ChildBoneName);

            if (i >= 0)
            {
                IPXBone wBone = PMX.Bone[i];

                if (j == -1)
                {
                    if (IsToBone(wBone))
                    {
                        var wChildBone = wBone.ToBone;
                        string wChildBoneName = wChildBone.Name;

                        RenameBone(wChildBoneName, ChildBoneName);
                        SetToBone(wBone, wChildBone);
                        wBone.IsLocalFrame = false;

                        Log = Log + wChildBoneName + "を" + ChildBoneName + "に変更しました。";
                        Log += Environment.NewLine;
                    }
                    else
                    {
                        var wChildBone = CreateTargetBone(BoneName, ChildBoneName);

                        SetToBone(wBone, wChildBone);
                        wBone.IsLocalFrame = false;

                        PMX.Bone.Add(wChildBone);
                        Log = Log + BoneName + "の親子関係を強制設定しました。";
                        Log += Environment.NewLine;
                        Log = Log + ChildBoneName + "を作成しました。";
                        Log += Environment.NewLine;
                    }
                }
                else
                {
                    var wChildBone = PMX.Bone[j];

                    if (wBone.ToBone == wChildBone && wBone.IsLocalFrame == false)
                    {
                        Log = Log + BoneName + "の状態は正常です。";
                        Log += Environment.NewLine;
                    }
                    else
                    {
                        SetToBone(wBone, wChildBone);
                        wBone.IsLocalFrame = false;
                        Log = Log + BoneName + "の親子関係を強制設定しました。";
                        Log += Environment.NewLine;
                    }
                }
            }
            else
            {
                MessageBox.Show(BoneName + "ボーンに必要なボーンが存在しません。");
            }
        }
        #region コンストラクタ

        /// <summary>
        /// Builds the helper from the plugin run args. The SDX helper vectors are created first;
        /// then the host, builder and connector are taken from args, and the current PMD and PMX
        /// states are read.
        /// </summary>
        public Lib(PEPlugin.IPERunArgs args)
        {
            #region 変数初期化

            Vector2 = new PEPlugin.SDX.V2();       // 頂点マニュピュレータ２
            Vector3 = new PEPlugin.SDX.V3();       // 頂点マニュピュレータ３
            Vector4 = new PEPlugin.SDX.V4();       // 頂点マニュピュレータ４

            #endregion

            #region PMX設定

            host = args.Host;
            builder = host.Builder;
            bd = host.Builder.SC;
            connect = host.Connector;

            pex = connect.Pmd.GetCurrentStateEx();
            // Every name lookup and edit in this class uses the state read here, and Update writes
            // it back.
            PMX = connect.Pmx.GetCurrentState();

            vertexs = PMX.Vertex;
            materials = PMX.Material;
            bones = PMX.Bone;
            morphs = PMX.Morph;
            nodes = PMX.Node;
            bodys = PMX.Body;
            joints = PMX.Joint;

            #endregion
        }

        #endregion
    }
}
