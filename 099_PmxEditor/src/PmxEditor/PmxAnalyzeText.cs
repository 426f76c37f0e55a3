/*
 * Builds a plain-text validation report for a PMX model from the results already held in a
 * PmxAnalyzeData. The report has one section per element kind: system, model info, vertices,
 * faces, materials, bones, morphs, display frames, bodies, joints and soft bodies. Each section
 * collects its check lines into a scratch buffer through a local lineAdd helper. The section is
 * copied into the result only when at least one line passed the MsgFilter, and the buffer and line
 * counter are then reset before the next section. KeyTag holds the section header strings and maps
 * them to a TagType enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// Stateless: every call builds its own buffers, so calls do not share state.
    /// </summary>
    internal static class PmxAnalyzeText
    {
        /// <summary>
        /// Chooses which kinds of check lines InfoText writes; a check whose kind is switched off
        /// produces no line at all.
        /// </summary>
        public class MsgFilter
        {
            /// <summary>
            /// When true, checks that pass are written with "○ OK".
            /// </summary>
            public bool F0;
            /// <summary>
            /// When true, failed checks graded as notices are written; these all start with "△".
            /// </summary>
            public bool F1;
            /// <summary>
            /// When true, failed checks graded as errors are written; these all start with "×
            /// Bad!".
            /// </summary>
            public bool F2;
        }

        /// <summary>
        /// Runs a new PmxAnalyzeData over the model on every call, so the analysis is repeated each
        /// time; pass an existing PmxAnalyzeData to the other overload to reuse one.
        /// </summary>
        public static string InfoText(PmxS pmx, MsgFilter f)
        {
            return InfoText(new PmxAnalyzeData(pmx), f);
        }

        //解析用エラーメッセージ
        public static string InfoText(PmxAnalyzeData data, MsgFilter f)
        {
            // sb holds the finished report, while sbl holds only the section being built.
            StringBuilder sb = new StringBuilder();
            StringBuilder sbl = new StringBuilder();
            // wt counts the lines lineAdd wrote into the current section; the section-emit test
            // reads it.
            int wt = 0;
            // The model the analysis was run on; here it is read only for header values, model
            // name and bone count.
            PmxS pmx = data.AnalyzePmx;

            // Formats index lists for failure messages, e.g. {3,7} becomes "(3,7)".
            Func<int[], string> ToMsg = (ix) => { return "(" + string.Join(",", ix) + ")"; };
            // Parameters in order: line prefix, pass flag, pass filter, pass text, fail filter,
            // fail text. Each caller supplies its own fail filter (F1 or F2), and that choice
            // grades the check as a notice or an error.
            Action<string, bool, bool, string, bool, string> lineAdd = (msg_root, t, f0, msg0, f1, msg1) =>
            {
                string msg = null;
                // A passing check can only produce the OK text and a failing one only the failure
                // text; if the matching filter is off, nothing is written.
                if (t && (f0))
                {
                    msg = msg0;
                }
                else if (!t && (f1))
                {
                    msg = msg1;
                }
                if (msg != null)
                {
                    sbl.AppendLine(msg_root + msg);
                    // Counted only when a line is actually written, so a header with no lines
                    // under it is not counted.
                    wt++;
                }
            };
            // The additional-UV count comes from the header's element format; whether it is valid
            // is decided by data.BadUVACount.
            string UVAC = "追加UV数 : " + pmx.Header.ElementFormat.UVACount.ToString();
            sbl.AppendLine("■システム");
            // A bad UV count is graded as an error (F2).
            lineAdd(UVAC + " | ... ", !data.BadUVACount, f.F0, "○ OK", f.F2, "× Bad! 追加UV数が正しくありません.");

            // The header is already in sbl, but it reaches sb only when some line was written, so
            // fully filtered sections vanish. AppendLine after sbl's own trailing newline leaves a
            // blank line between sections.
            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            // Both resets are needed before the next section: without Clear, this section's text
            // would be repeated; without resetting wt, an empty next section would still be
            // emitted.
            sbl.Clear();
            wt = 0;

            sbl.AppendLine("■モデル情報");
            // An empty model name is only a notice (F1), not an error.
            lineAdd("モデル名 : " + pmx.ModelInfo.ModelName + " | ... ", !data.ModelNameEmpty, f.F0, "○ OK", f.F1, "△ モデル名が空になっています.");
            // The prefix shows a fixed placeholder rather than the comment text itself.
            lineAdd("コメント : (*******) | ... ", !data.CommentEmpty, f.F0, "○ OK", f.F1, "△ コメントが空になっています.");

            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;

            sbl.AppendLine("■頂点");
            // Vertex checks pass when their count is zero or below. The count is shown in the
            // prefix either way, e.g. "不正法線数 : 0 | ... ○ OK".
            lineAdd("不正法線数 : " + data.InvalidNormalCount + " | ... ", (data.InvalidNormalCount <= 0), f.F0, "○ OK", f.F2, "× Bad! 不正法線の修正を行ってください.");
            lineAdd("不正ウェイト数 : " + data.InvalidWeightCount.ToString() + " | ... ", (data.InvalidWeightCount <= 0), f.F0, "○ OK", f.F2, "× Bad! ウェイトの正規化を行ってください.");
            lineAdd("未設定SDEF値 : " + data.SDEFEmptyCount.ToString() + " | ... ", (data.SDEFEmptyCount <= 0), f.F0, "○ OK", f.F2, "× Bad! SDEF関連の修正が必要です.");
            lineAdd("SDEF頂点不正ボーン参照数 : " + data.SDEFBadBoneRefferCount.ToString() + " | ... ", (data.SDEFBadBoneRefferCount <= 0), f.F0, "○ OK", f.F2, "× Bad! SDEF関連の修正(またはBDEF2化)が必要です.");
            // Vertices not used by any face are the only vertex check graded as a notice; the
            // others are errors.
            lineAdd("単独(面非参照)頂点数 : " + data.NonRefFaceVertexCount.ToString() + " | ... ", (data.NonRefFaceVertexCount <= 0), f.F0, "○ OK", f.F1, "△ 単独(面非参照)頂点の修正が可能です.");

            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;


            sbl.AppendLine("■面");
            // Face checks pass only when their count is zero or below.
            lineAdd("不正参照頂点数 : " + data.BadRefFaceCount.ToString() + " | ... ", (data.BadRefFaceCount <= 0), f.F0, "○ OK", f.F2, "× Bad! 面の頂点参照を修正してください.");
            // The shown number is the count divided by 3 with integer division, e.g. 9 shows as 3,
            // while the pass test uses the undivided count.
            lineAdd("不正面数 : " + (data.BadFaceCount / 3).ToString() + " | ... ", (data.BadFaceCount <= 0), f.F0, "○ OK", f.F2, "× Bad! 不正面の修正を行ってください.");
            // Duplicate faces are only a notice, unlike bad faces.
            lineAdd("重複面数 : " + (data.DupliFaceCount / 3).ToString() + " | ... ", (data.DupliFaceCount <= 0), f.F0, "○ OK", f.F1, "△ 重複面の修正が可能です.");

            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;


            sbl.AppendLine("■材質");
            // Every material check passes only on an empty index array. The fail text, including
            // ToMsg's list, is built on each call even when the check passes and the text is
            // discarded.
            lineAdd("材質名未設定 : " + data.NameEmptyMaterials.Length + " | ... ", (data.NameEmptyMaterials.Length == 0), f.F0, "○ OK", f.F1, "△ 以下の材質は名称が未設定になっています." + System.Environment.NewLine + ToMsg(data.NameEmptyMaterials));
            // Duplicate material names are an error, but empty names (above) and materials with no
            // faces (below) are notices.
            lineAdd("材質名重複数 : " + data.NameDupliMaterials.Length + " | ... ", (data.NameDupliMaterials.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の材質は名称が重複しています." + System.Environment.NewLine + ToMsg(data.NameDupliMaterials));
            lineAdd("面を含まない材質 : " + data.NonFaceMaterials.Length + " | ... ", (data.NonFaceMaterials.Length == 0), f.F0, "○ OK", f.F1, "△ 以下の材質には面が含まれません." + System.Environment.NewLine + ToMsg(data.NonFaceMaterials));
            lineAdd("テクスチャ無効材質 : " + data.NonExistTexMaterials.Length + " | ... ", (data.NonExistTexMaterials.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の材質のテクスチャファイルが存在しません." + System.Environment.NewLine + ToMsg(data.NonExistTexMaterials));
            lineAdd("スフィアテクスチャ無効材質 : " + data.NonExistSphereTexMaterials.Length + " | ... ", (data.NonExistSphereTexMaterials.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の材質のスフィアテクスチャファイルが存在しません." + System.Environment.NewLine + ToMsg(data.NonExistSphereTexMaterials));
            lineAdd("スフィア設定無効材質 : " + data.NoneSphereModeMaterials.Length + " | ... ", (data.NoneSphereModeMaterials.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の材質はスフィア設定が無効になっています." + System.Environment.NewLine + ToMsg(data.NoneSphereModeMaterials));
            lineAdd("Toonテクスチャ無効材質 : " + data.NonExistToonTexMaterials.Length + " | ... ", (data.NonExistToonTexMaterials.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の材質のToonテクスチャファイルが存在しません." + System.Environment.NewLine + ToMsg(data.NonExistToonTexMaterials));
            // The shown sum is divided by 3 like the face counts; pass or fail comes only from the
            // InvalidMaterialSumFace flag.
            lineAdd("材質の面総数 : " + (data.MaterialSumFaceCount / 3) + " | ... ", !data.InvalidMaterialSumFace, f.F0, "○ OK", f.F2, "× Bad! 材質の面総数と面数が合致しません.");

            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;


            sbl.AppendLine("■ボーン");
            // The bone count is read straight from pmx.BoneList; having no bones at all is an
            // error.
            lineAdd("ボーン数 : " + pmx.BoneList.Count + " | ... ", !data.ZeroBone, f.F0, "○ OK", f.F2, "× Bad! ボーンがありません(稼動不能になります).");
            lineAdd("ボーン名未設定 : " + data.NameEmptyBones.Length + " | ... ", (data.NameEmptyBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンは名称が未設定になっています." + System.Environment.NewLine + ToMsg(data.NameEmptyBones));
            lineAdd("ボーン名重複数 : " + data.NameDupliBones.Length + " | ... ", (data.NameDupliBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンは名称が重複しています." + System.Environment.NewLine + ToMsg(data.NameDupliBones));
            lineAdd("循環参照 : " + data.IllegalRefferBones.Length + " | ... ", (data.IllegalRefferBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンはボーン構造が循環参照になっています." + System.Environment.NewLine + ToMsg(data.IllegalRefferBones));
            lineAdd("系列順序確認 : " + data.IllegalOrderBones.Length + " | ... ", (data.IllegalOrderBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンは親の変形順序が子より後になります(ボーン順と変形順序を確認してください)." + System.Environment.NewLine + ToMsg(data.IllegalOrderBones));
            lineAdd("親参照不正 : " + data.NullParentBones.Length + " | ... ", (data.NullParentBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンは親ボーン設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullParentBones));
            lineAdd("付与系列順序確認 : " + data.IllegalOrderAppendBones.Length + " | ... ", (data.IllegalOrderAppendBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンは付与親の変形順序が子より後になります(ボーン順と変形順序を確認してください)." + System.Environment.NewLine + ToMsg(data.IllegalOrderAppendBones));
            lineAdd("付与親参照不正 : " + data.NullParentAppendBones.Length + " | ... ", (data.NullParentAppendBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンは付与親ボーン設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullParentAppendBones));
            lineAdd("表示先参照不正 : " + data.NullToBones.Length + " | ... ", (data.NullToBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンは表示先ボーン設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullToBones));
            lineAdd("付与親参照不正 : " + data.NullAppendParentBones.Length + " | ... ", (data.NullAppendParentBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンは付与親ボーン設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullAppendParentBones));
            lineAdd("IKTarget参照不正 : " + data.NullIKTargetBones.Length + " | ... ", (data.NullIKTargetBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンはIKTargetボーン設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullIKTargetBones));
            lineAdd("IKLink参照不正 : " + data.NullIKLinkBones.Length + " | ... ", (data.NullIKLinkBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンに含まれるIKLinkボーン設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullIKLinkBones));
            // Of all the bone checks, only a bone missing from every display frame is a notice;
            // each of the others is an error.
            lineAdd("未登録ボーン : " + data.UnregisterNodeBones.Length + " | ... ", (data.UnregisterNodeBones.Length == 0), f.F0, "○ OK", f.F1, "△ 以下のボーンは表示枠に登録されていません." + System.Environment.NewLine + ToMsg(data.UnregisterNodeBones));
            lineAdd("重複登録ボーン : " + data.DupliRegisterNodeBones.Length + " | ... ", (data.DupliRegisterNodeBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のボーンは表示枠に重複登録されています." + System.Environment.NewLine + ToMsg(data.DupliRegisterNodeBones));

            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;


            sbl.AppendLine("■モーフ");
            // Morph checks follow the bone pattern: a morph not registered in a display frame is a
            // notice, and all the rest are errors.
            lineAdd("モーフ名未設定 : " + data.NameEmptyMorphs.Length + " | ... ", (data.NameEmptyMorphs.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のモーフは名称が未設定になっています." + System.Environment.NewLine + ToMsg(data.NameEmptyMorphs));
            lineAdd("モーフ名重複数 : " + data.NameDupliMorphs.Length + " | ... ", (data.NameDupliMorphs.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のモーフは名称が重複しています." + System.Environment.NewLine + ToMsg(data.NameDupliMorphs));
            lineAdd("モーフオフセット参照不正 : " + data.IllegalRefferMorphs.Length + " | ... ", (data.IllegalRefferMorphs.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のモーフに含まれるオフセット要素が正しくありません." + System.Environment.NewLine + ToMsg(data.IllegalRefferMorphs));
            lineAdd("未登録モーフ : " + data.UnregisterNodeMorphs.Length + " | ... ", (data.UnregisterNodeMorphs.Length == 0), f.F0, "○ OK", f.F1, "△ 以下のモーフは表示枠に登録されていません." + System.Environment.NewLine + ToMsg(data.UnregisterNodeMorphs));
            lineAdd("重複登録モーフ : " + data.DupliRegisterNodeMorphs.Length + " | ... ", (data.DupliRegisterNodeMorphs.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のモーフは表示枠に重複登録されています." + System.Environment.NewLine + ToMsg(data.DupliRegisterNodeMorphs));

            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;


            sbl.AppendLine("■表示枠");
            // Every display-frame check here is graded as an error; none uses F1.
            lineAdd("枠名未設定 : " + data.NameEmptyNodes.Length + " | ... ", (data.NameEmptyNodes.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の表示枠は名称が未設定になっています." + System.Environment.NewLine + ToMsg(data.NameEmptyNodes));
            lineAdd("枠名重複数 : " + data.NameDupliNodes.Length + " | ... ", (data.NameDupliNodes.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の表示枠は名称が重複しています." + System.Environment.NewLine + ToMsg(data.NameDupliNodes));
            lineAdd("登録ボーン参照不正 : " + data.NullRefferNodeBones.Length + " | ... ", (data.NullRefferNodeBones.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の表示枠に含まれるボーンが正しくありません." + System.Environment.NewLine + ToMsg(data.NullRefferNodeBones));
            lineAdd("登録モーフ参照不正 : " + data.NullRefferNodeMorphs.Length + " | ... ", (data.NullRefferNodeMorphs.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の表示枠に含まれるモーフが正しくありません." + System.Environment.NewLine + ToMsg(data.NullRefferNodeMorphs));
            // Pass or fail is decided by the single flag ContainBoneExpNode.
            lineAdd("表情枠登録 : ... ", !data.ContainBoneExpNode, f.F0, "○ OK", f.F2, "× Bad! 表情枠にボーンが登録されています.");
            lineAdd("システム枠状況 : ... ", !data.ContainBoneExpNode, f.F0, "○ OK", f.F2, "× Bad! Root／表情枠設定が正しくありません.");

            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;


            sbl.AppendLine("■剛体");
            // For bodies, joints and soft bodies, an empty name is a notice while duplicate names
            // and broken references are errors.
            lineAdd("剛体名未設定 : " + data.NameEmptyBodys.Length + " | ... ", (data.NameEmptyBodys.Length == 0), f.F0, "○ OK", f.F1, "△ 以下の剛体は名称が未設定になっています." + System.Environment.NewLine + ToMsg(data.NameEmptyBodys));
            lineAdd("剛体名重複数 : " + data.NameDupliBodys.Length + " | ... ", (data.NameDupliBodys.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の剛体は名称が重複しています." + System.Environment.NewLine + ToMsg(data.NameDupliBodys));
            lineAdd("ボーン参照不正 : " + data.NullRefferBoneBodys.Length + " | ... ", (data.NullRefferBoneBodys.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下の剛体はボーン設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullRefferBoneBodys));
            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;


            sbl.AppendLine("■Joint");
            // Same grading as bodies: an unnamed joint is a notice, and duplicate names or bad
            // body A/B references are errors.
            lineAdd("Joint名未設定 : " + data.NameEmptyJoints.Length + " | ... ", (data.NameEmptyJoints.Length == 0), f.F0, "○ OK", f.F1, "△ 以下のJointは名称が未設定になっています." + System.Environment.NewLine + ToMsg(data.NameEmptyJoints));
            lineAdd("Joint名重複数 : " + data.NameDupliJoints.Length + " | ... ", (data.NameDupliJoints.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のJointは名称が重複しています." + System.Environment.NewLine + ToMsg(data.NameDupliJoints));
            lineAdd("剛体A参照不正 : " + data.NullRefferBodyAJoints.Length + " | ... ", (data.NullRefferBodyAJoints.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のJointは剛体A設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullRefferBodyAJoints));
            lineAdd("剛体B参照不正 : " + data.NullRefferBodyBJoints.Length + " | ... ", (data.NullRefferBodyBJoints.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のJointは剛体B設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullRefferBodyBJoints));
            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;


            sbl.AppendLine("■SoftBody");
            // Soft bodies add vertex checks: pin vertices repeated in anchor bodies, and
            // referenced vertices outside the target material's range.
            lineAdd("SoftBody名未設定 : " + data.NameEmptySoftBodys.Length + " | ... ", (data.NameEmptySoftBodys.Length == 0), f.F0, "○ OK", f.F1, "△ 以下のSoftBodyは名称が未設定になっています." + System.Environment.NewLine + ToMsg(data.NameEmptySoftBodys));
            lineAdd("SoftBody名重複数 : " + data.NameDupliSoftBodys.Length + " | ... ", (data.NameDupliSoftBodys.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のSoftBodyは名称が重複しています." + System.Environment.NewLine + ToMsg(data.NameDupliSoftBodys));
            lineAdd("材質参照不正 : " + data.NullRefferMaterialSoftBodys.Length + " | ... ", (data.NullRefferMaterialSoftBodys.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のSoftBodyは材質設定が正しくありません." + System.Environment.NewLine + ToMsg(data.NullRefferMaterialSoftBodys));
            lineAdd("剛体参照不正 : " + data.NullRefferBodySoftBodys.Length + " | ... ", (data.NullRefferBodySoftBodys.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のSoftBodyに含まれる剛体参照が正しくありません." + System.Environment.NewLine + ToMsg(data.NullRefferBodySoftBodys));
            lineAdd("頂点参照不正 : " + data.NullRefferVertexSoftBodys.Length + " | ... ", (data.NullRefferVertexSoftBodys.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のSoftBodyに含まれる頂点参照が正しくありません." + System.Environment.NewLine + ToMsg(data.NullRefferVertexSoftBodys));
            lineAdd("不正多重頂点参照不正 : " + data.DupliRefferVertexSoftBodys.Length + " | ... ", (data.DupliRefferVertexSoftBodys.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のSoftBodyではアンカー剛体とPin頂点に同一頂点が重複登録されています." + System.Environment.NewLine + ToMsg(data.DupliRefferVertexSoftBodys));
            lineAdd("対象材質外頂点参照不正 : " + data.BadFaceMaterialRefferSoftBodys.Length + " | ... ", (data.BadFaceMaterialRefferSoftBodys.Length == 0), f.F0, "○ OK", f.F2, "× Bad! 以下のSoftBodyではアンカー剛体／Pin頂点に含まれる頂点参照が対象材質範囲にありません." + System.Environment.NewLine + ToMsg(data.BadFaceMaterialRefferSoftBodys));

            // The last section uses the same emit-and-reset sequence, so a maintainer adding a
            // section after it must keep this pattern.
            if (wt > 0)
            {
                sb.AppendLine(sbl.ToString());
            }
            sbl.Clear();
            wt = 0;

            // Returns an empty string when no line passed the filter, e.g. when all three flags
            // are false, or only F2 is set and nothing fails.
            return sb.ToString();
        }


        /// <summary>
        /// The first eleven constants are the same literals InfoText writes as section headers, so
        /// a header line read back from the report can be matched against them. User has no section
        /// in InfoText.
        /// </summary>
        public static class KeyTag
        {
            public const string System = "■システム";
            public const string ModelInfo = "■モデル情報";
            public const string Vertex = "■頂点";
            public const string Face = "■面";
            public const string Material = "■材質";
            public const string Bone = "■ボーン";
            public const string Morph = "■モーフ";
            public const string Node = "■表示枠";
            public const string Body = "■剛体";
            public const string Joint = "■Joint";
            public const string SoftBody = "■SoftBody";
            public const string User = "■追加検証";

            /// <summary>
            /// One member per header constant, plus UnKnown for text that matches none of them.
            /// </summary>
            public enum TagType
            {
                System,
                ModelInfo,
                Vertex,
                Face,
                Material,
                Bone,
                Morph,
                Node,
                Body,
                Joint,
                SoftBody,
                User,
                /// <summary>
                /// UnKnown has no header string and no entry in CreateTagTable.
                /// </summary>
                UnKnown,

                /// <summary>
                /// These lowercase names are aliases with the same numeric values as the members
                /// they name, so Enum.Parse on "mat" gives TagType.Material.
                /// </summary>
                mat = Material,
                bone = Bone,
                morph = Morph,
                node = Node,
                body = Body,
                joint = Joint,
                softbody = SoftBody,
            }
            /// <summary>
            /// Returns a new dictionary on each call, so callers may change their copy without
            /// affecting others. Indexing it with an unlisted string throws KeyNotFoundException;
            /// TryGetValue avoids that, and callers can fall back to UnKnown.
            /// </summary>
            public static Dictionary<string, TagType> CreateTagTable()
            {
                return new Dictionary<string, TagType>()
                {
                    { System, TagType.System}, 
                    { ModelInfo, TagType.ModelInfo}, 
                    { Vertex, TagType.Vertex}, 
                    { Face, TagType.Face}, 
                    { Material, TagType.Material}, 
                    { Bone, TagType.Bone}, 
                    { Morph, TagType.Morph}, 
                    { Node, TagType.Node}, 
                    { Body, TagType.Body}, 
                    { Joint, TagType.Joint}, 
                    { SoftBody, TagType.SoftBody}, 
                    { User, TagType.User}, 
                };
            }

        }
    }
}
