/*
 * Provides a dialog that rewrites the Japanese (Name) or English (NameE) names of one kind of
 * element in a PmxS model: materials, bones, morphs, display nodes, bodies, joints or soft bodies.
 * The radio-button handlers store the chosen target, mode and language in fields and call
 * SetCurrentState, which enables the matching controls and refreshes the help label. The generator
 * buttons and menu items fill the multi-line txtList with current names, dictionary translations,
 * or the names of linked bones and bodies. The user edits that text, and btnRepair turns it into
 * one new name per element through GetReplacedNames and writes the names with NameRepair. SetPMX
 * must be called first, because every generator and btnRepair read m_pmx and edit it in place; the
 * PmxS that SetPMX builds from the model is what the Initialize menu item restores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using SlimDX;
using SlimDX.Direct3D9;
using Bitmap = System.Drawing.Bitmap;
using Device = SlimDX.Direct3D9.Device;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;

using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// Modal name-editing dialog. Nothing here saves the model; changes are made directly on the
    /// PmxS object handed to SetPMX.
    /// </summary>
    internal class NameSettingForm : Form
    {
        /// <summary>
        /// Becomes true after btnRepair finishes without an exception, and is reset to false by
        /// SetPMX and by the Initialize menu item. The owner can read it to tell whether m_pmx was
        /// changed.
        /// </summary>
        public bool UpdateFlag { get { return m_updateFlag; } }

        /// <summary>
        /// Picks which element list of the model is enumerated and renamed; each value maps to one
        /// list (MaterialList, BoneList, and so on).
        /// </summary>
        public enum RepairObject
        {
            Material,
            Bone,
            Morph,
            Node,
            Body,
            Joint,
            SoftBody,
        }
        /// <summary>
        /// Replace matches each element's current name against an "old, new" table. Set assigns
        /// line i of the text to element i.
        /// </summary>
        public enum RepairType
        {
            Replace,
            Set
        }
        /// <summary>
        /// JJ matches on the Japanese name and writes the Japanese name, JE matches on the Japanese
        /// name and writes the English name, and EE matches and writes the English name (see the
        /// mapping in btnRepair_Click).
        /// </summary>
        public enum ReplaceType
        {
            JJ,
            JE,
            EE,
        }
        /// <summary>
        /// Selects which name field is read or written: JP is Name, EN is NameE.
        /// </summary>
        public enum SetType
        {
            JP,
            EN
        }

        /// <summary>
        /// Current selections, written only by the CheckedChanged handlers and read by
        /// SetCurrentState, the generators and btnRepair.
        /// </summary>
        RepairObject m_repairObjcet;
        RepairType m_repairType;
        ReplaceType m_replaceType;
        SetType m_setType;

        /// <summary>
        /// While true, every CheckedChanged handler returns at once without changing the selection
        /// fields or the controls.
        /// </summary>
        bool m_eventSkip;

        /// <summary>
        /// m_pmx is the live model that is edited in place. m_initPmx is built from it in SetPMX
        /// and is loaded back by the Initialize menu item.
        /// </summary>
        PmxS m_pmx;
        PmxS m_initPmx;

        bool m_updateFlag;




        /// <summary>
        /// Checking the default radio buttons fires their CheckedChanged handlers, so the fields
        /// and control states are set before the form is shown. This works with m_pmx still null
        /// because those handlers only touch UI state.
        /// </summary>
        public NameSettingForm()
        {
            this.InitializeComponent();

            rdObjcet_Bone.Checked = true;
            rdType_Replace.Checked = true;
            rdReplace_JJ.Checked = true;
            rdSet_JP.Checked = true;
        }

        /// <summary>
        /// Must run before any generator or repair action, since those read m_pmx. A failure in
        /// them would otherwise be swallowed by their empty catch blocks or reported as a failed
        /// conversion.
        /// </summary>
        public void SetPMX(PmxS pmx)
        {
            m_pmx = pmx;
            m_initPmx = new PmxS(pmx);
            m_updateFlag = false;
        }


        /// <summary>
        /// Disables every optional control first, then re-enables only what the current selection
        /// uses, so no control stays enabled from an earlier mode. The dictionary panel is enabled
        /// only for JE replace or EN set, the two modes that write English names.
        /// </summary>
        void SetCurrentState()
        {
            pnlEnTable.Enabled = false;
            grpReplace.Enabled = false;
            grpSet.Enabled = false;

            MenuItem_GetBodyName_Bone.Enabled = false;
            MenuItem_GetJointName_BodyA.Enabled = false;
            MenuItem_GetJointName_BodyB.Enabled = false;
            // The linked-name menu items apply only to their own list: bodies reference a bone,
            // and joints reference bodies A and B.
            if (m_repairObjcet == RepairObject.Body) MenuItem_GetBodyName_Bone.Enabled = true;
            else if (m_repairObjcet == RepairObject.Joint)
            {
                MenuItem_GetJointName_BodyA.Enabled = true;
                MenuItem_GetJointName_BodyB.Enabled = true;
            }
                

            switch (m_repairType)
            {
                case RepairType.Replace:
                    grpReplace.Enabled = true;
                    if (m_replaceType == ReplaceType.JE)
                    {
                        pnlEnTable.Enabled = true;
                    }
                    break;
                case RepairType.Set:
                    grpSet.Enabled = true;
                    if (m_setType == SetType.EN)
                    {
                        pnlEnTable.Enabled = true;
                    }
                    break;
            }
            // Runs last so the help text always matches the fields just updated.
            SetExplainText();
        }

        /// <summary>
        /// Builds the help label from two parts: the target's display name, then a description of
        /// the line format that txtList should hold for the current mode.
        /// </summary>
        void SetExplainText()
        {
            StringBuilder sb = new StringBuilder();

            string obj = "";
            switch (m_repairObjcet)
            {
                case RepairObject.Material: obj = "材質"; break;
                case RepairObject.Bone: obj = "ボーン"; break;
                case RepairObject.Morph: obj = "モーフ"; break;
                case RepairObject.Node: obj = "表示枠"; break;
                case RepairObject.Body: obj = "剛体"; break;
                case RepairObject.Joint: obj = "Joint"; break;
                case RepairObject.SoftBody: obj = "SoftBody"; break;
            }
            sb.AppendLine("○説明 | 修正対象 : " + obj);


            string type_text = "";
            switch (m_repairType)
            {
                case RepairType.Replace:
                    // JE gets its own wording because its table pairs a Japanese name with an
                    // English one; JJ and EE share the generic before/after wording.
                    if (m_replaceType == ReplaceType.JE)
                    {
                        type_text = "■対応する英名を変更します..." + Environment.NewLine
                                  + "[和名0], [英名0]   ※空文字の場合は対象外" + Environment.NewLine
                                  + "[和名1], [英名1]" + Environment.NewLine + "...";
                    }
                    else
                    {
                        type_text = "■指定の形式で置換します...(同名の場合、先行指定が優先)" + Environment.NewLine
                                  + "[修正前0], [修正後0]   ※空文字の場合は対象外" + Environment.NewLine
                                  + "[修正前1], [修正後1]" + Environment.NewLine + "...";
                    }
                    break;
                case RepairType.Set:
                    type_text = "■一括で変更します..." + Environment.NewLine
                              + "[対象0]   ※空文字の場合は対象外" + Environment.NewLine
                              + "[対象1]" + Environment.NewLine + "...";
                    break;
            }
            sb.AppendLine("");
            sb.AppendLine(type_text);
            
            lblExplain.Text = sb.ToString();
        }







        #region Event - CheckedChanged
        /// <summary>
        /// Each handler records its radio button's value and refreshes the UI. The handlers do not
        /// test the sender's Checked state, and any exception is swallowed so that a radio click
        /// never shows an error.
        /// </summary>
        private void rdObjcet_Material_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairObjcet = RepairObject.Material;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdObjcet_Bone_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairObjcet = RepairObject.Bone;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdObjcet_Skin_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairObjcet = RepairObject.Morph;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdObjcet_Node_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairObjcet = RepairObject.Node;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdObjcet_Body_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairObjcet = RepairObject.Body;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdObjcet_Joint_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairObjcet = RepairObject.Joint;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdObjcet_SoftBody_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairObjcet = RepairObject.SoftBody;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }






        /// <summary>
        /// Switching mode between Replace and Set changes which option group is enabled and what
        /// line format the text box is expected to hold.
        /// </summary>
        private void rdType_Replace_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairType = RepairType.Replace;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdType_Set_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_repairType = RepairType.Set;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The replace-direction handlers change only m_replaceType. The direction takes effect
        /// when the list is generated or applied.
        /// </summary>
        private void rdReplace_JJ_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_replaceType = ReplaceType.JJ;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdReplace_JE_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_replaceType = ReplaceType.JE;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdReplace_EE_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_replaceType = ReplaceType.EE;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// The set-language handlers choose whether Set mode writes the Japanese or the English
        /// name field.
        /// </summary>
        private void rdSet_JP_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_setType = SetType.JP;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }

        private void rdSet_EN_CheckedChanged(object sender, EventArgs e)
        {
            if (m_eventSkip) return;
            try
            {
                m_setType = SetType.EN;
                SetCurrentState();
            }
            catch (Exception)
            {
            }
        }
        #endregion


        /// <summary>
        /// Fills txtList with a starting point for editing, built from the model's current names in
        /// element order.
        /// </summary>
        private void btnEnumName_Click(object sender, EventArgs e)
        {
            try
            {
                // Both default to JP. In Set mode only jpLang is taken from m_setType; enLang
                // keeps its default, because Set output uses only the first list.
                SetType jpLang = SetType.JP;
                SetType enLang = SetType.JP;

                switch (m_repairType)
                {
                    case RepairType.Replace:
                        switch (m_replaceType)
                        {
                            case ReplaceType.JJ:
                                jpLang = SetType.JP;
                                enLang = SetType.JP;
                                break;
                            case ReplaceType.JE:
                                jpLang = SetType.JP;
                                enLang = SetType.EN;
                                break;
                            case ReplaceType.EE:
                                jpLang = SetType.EN;
                                enLang = SetType.EN;
                                break;
                        }
                        break;
                    case RepairType.Set:
                        jpLang = m_setType;
                        break;
                }

                // Both lists come from the same element list, so they have equal length and index
                // i is the same element in each.
                string[] tmpJpNames = EnumObjectNames(m_repairObjcet, jpLang);
                string[] tmpEnNames = EnumObjectNames(m_repairObjcet, enLang);

                StringBuilder sb = new StringBuilder();
                int length = tmpJpNames.Length;
                // Replace output is one quoted pair per line, for example "A", "a" for a bone
                // whose Name is A and NameE is a in JE mode. In JJ and EE both columns start
                // identical, so applying the text unedited leaves names unchanged.
                if (m_repairType == RepairType.Replace)
                {
                    for (int i = 0; i < length; i++) sb.AppendLine("\"" + tmpJpNames[i] + "\", \"" + tmpEnNames[i] + "\"");
                }
                else
                {
                    // Set output is one bare name per line; line i corresponds to element i when
                    // the text is applied.
                    for (int i = 0; i < length; i++) sb.AppendLine(tmpJpNames[i]);
                }
                txtList.Text = sb.ToString();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns the chosen name field of every element in the target list, in list order. The
        /// index alignment is what Set mode and NameRepair rely on. A lang other than JP or EN
        /// yields an empty array.
        /// </summary>
        string[] EnumObjectNames(RepairObject obj, SetType lang)
        {
            List<string> li = new List<string>();
            int length = 0;

            if (lang == SetType.JP)
            {
                switch (obj)
                {
                    case RepairObject.Material:
                        length = m_pmx.MaterialList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.MaterialList[i].Name);
                        break;
                    case RepairObject.Bone:
                        length = m_pmx.BoneList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.BoneList[i].Name);
                        break;
                    case RepairObject.Morph:
                        length = m_pmx.MorphList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.MorphList[i].Name);
                        break;
                    case RepairObject.Node:
                        length = m_pmx.NodeList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.NodeList[i].Name);
                        break;
                    case RepairObject.Body:
                        length = m_pmx.BodyList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.BodyList[i].Name);
                        break;
                    case RepairObject.Joint:
                        length = m_pmx.JointList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.JointList[i].Name);
                        break;
                    case RepairObject.SoftBody:
                        length = m_pmx.SoftBodyList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.SoftBodyList[i].Name);
                        break;
                }
            }
            else if (lang == SetType.EN)
            {
                switch (obj)
                {
                    case RepairObject.Material:
                        length = m_pmx.MaterialList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.MaterialList[i].NameE);
                        break;
                    case RepairObject.Bone:
                        length = m_pmx.BoneList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.BoneList[i].NameE);
                        break;
                    case RepairObject.Morph:
                        length = m_pmx.MorphList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.MorphList[i].NameE);
                        break;
                    case RepairObject.Node:
                        length = m_pmx.NodeList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.NodeList[i].NameE);
                        break;
                    case RepairObject.Body:
                        length = m_pmx.BodyList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.BodyList[i].NameE);
                        break;
                    case RepairObject.Joint:
                        length = m_pmx.JointList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.JointList[i].NameE);
                        break;
                    case RepairObject.SoftBody:
                        length = m_pmx.SoftBodyList.Count;
                        for (int i = 0; i < length; i++) li.Add(m_pmx.SoftBodyList[i].NameE);
                        break;
                }
            }

            return li.ToArray();
        }
        /// <summary>
        /// Produces English names from the Japanese ones through a comma-separated dictionary file
        /// and places them in txtList for review. Nothing is written to the model until btnRepair
        /// is used.
        /// </summary>
        private void btnCreateFromEnTable_Click(object sender, EventArgs e)
        {
            try
            {
                // When the default-conversion box is checked, the fixed dictionary path is used
                // after a Yes/No confirmation. Otherwise a file dialog opens at that path, and
                // cancelling it ends the action.
                string path = CommonPath.EnTableFilePath;

                if (!chkNormalConvert.Checked)
                {
                    using (OpenFileDialog ofd = new OpenFileDialog())
                    {
                        ofd.FileName        = path;
                        ofd.AddExtension    = true;
                        ofd.Filter          = "txtファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*";

	                    if (ofd.ShowDialog(this) == DialogResult.OK)
	                    {
                            path = ofd.FileName;
	                    }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    string msg = "和名から自動的に英名を設定します. よろしいですか？";
                    if (MessageBox.Show(msg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                }

                // Null means the chosen file does not exist. The user is warned, and txtList is
                // left untouched.
                Dictionary<string, string> dict = GetEnConvertTable(path);
                if (dict == null)
                {
                    MessageBox.Show("変換辞書の取得に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Decides what an element gets when its Japanese name has no dictionary entry: a
                // copy of the Japanese name, or an empty string that NameRepair later skips.
                bool isCopyNone = chkNameCopy.Checked;
                string[] arrayJpNames = EnumObjectNames(m_repairObjcet, SetType.JP);
                int length = arrayJpNames.Length;

                string[] arrayEnNames = new string[length];
                for (int i = 0; i < length; i++)
                {
                    string jp = arrayJpNames[i];
                    string en = "";
                    
                    // Lookup is by exact key. For example, with table {X: x} and Japanese names
                    // [X, Y], the result is [x, Y] when copying is on and [x, ""] when it is off.
                    if (dict.ContainsKey(jp)) en = dict[jp];
                    else if (isCopyNone) en = jp;

                    arrayEnNames[i] = en;
                }

                StringBuilder sb = new StringBuilder();
                // Replace mode writes unquoted "jp, en" pairs, which suit the JE direction. Set
                // mode writes only the English names, which suit the EN set target.
                if (m_repairType == RepairType.Replace)
                {
                    for (int i = 0; i < length; i++) sb.AppendLine(arrayJpNames[i] + ", " + arrayEnNames[i]);
                }
                else if (m_repairType == RepairType.Set)
                {
                    for (int i = 0; i < length; i++) sb.AppendLine(arrayEnNames[i]);
                }

                txtList.Text = sb.ToString();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reads the dictionary file as Shift_JIS text into a Japanese-to-English map. Returns null
        /// only when the file is missing; read or decode errors propagate to the caller's catch.
        /// </summary>
        Dictionary<string, string> GetEnConvertTable(string path)
        {
            if (!File.Exists(path)) return null;

            Dictionary<string, string> dict = new Dictionary<string, string>();
            string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("shift_jis"));
            for (int i = 0, length = lines.Length; i < length; i++)
            {
                string line = lines[i];
                // A line starting with ';' is a comment and is skipped.
                if (line.Length > 0 && line[0] == ';') continue;
                string[] values = line.Split(',');
                // Only lines with exactly one comma are used. "X , x" gives X mapped to x, while
                // "A,B,C" and blank lines are ignored.
                if (values.Length != 2) continue;

                string jp = values[0].Trim();
                string en = values[1].Trim();
                // On duplicate keys the first entry wins; later lines with the same Japanese name
                // are dropped.
                if (!dict.ContainsKey(jp)) dict.Add(jp, en);
            }
            return dict;
        }



        /// <summary>
        /// Applies the current text to the model after confirmation. oldLang chooses which name
        /// field is matched against the table; newLang chooses which field is overwritten.
        /// </summary>
        private void btnRepair_Click(object sender, EventArgs e)
        {
            try
            {
                string msg = "現在の設定で修正します. よろしいですか？";
                if (MessageBox.Show(msg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;


                SetType oldLang = SetType.JP;
                SetType newLang = SetType.JP;
                switch (m_repairType)
                {
                    case RepairType.Replace:
                        switch (m_replaceType)
                        {
                            case ReplaceType.JJ:
                                oldLang = SetType.JP;
                                newLang = SetType.JP;
                                break;
                            case ReplaceType.JE:
                                oldLang = SetType.JP;
                                newLang = SetType.EN;
                                break;
                            case ReplaceType.EE:
                                oldLang = SetType.EN;
                                newLang = SetType.EN;
                                break;
                        }
                        break;
                    // Set mode reads and writes the same field; oldLang does not matter here
                    // because GetReplacedNames copies the lines without matching.
                    case RepairType.Set:
                        switch (m_setType)
                        {
                            case SetType.JP:
                                oldLang = SetType.JP;
                                newLang = SetType.JP;
                                break;
                            case SetType.EN:
                                oldLang = SetType.EN;
                                newLang = SetType.EN;
                                break;
                        }
                        break;
                }

                // Produces one entry per element (Replace) or one per text line (Set). An empty
                // entry means "leave this element's name as it is".
                string[] names = GetReplacedNames(m_pmx, m_repairObjcet, m_repairType, oldLang, txtList.Lines);
                NameRepair(m_pmx, m_repairObjcet, newLang, names);

                // Set only when both steps completed. Any exception skips this line and shows the
                // failure message instead, although names already written before the exception
                // stay changed.
                m_updateFlag = true;
                MessageBox.Show("修正しました.", "結果", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
                MessageBox.Show("変換に失敗しました.", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// In Replace mode, builds a before-to-after map from the lines and returns, for every
        /// element of the target list, its mapped name or "" when its current name (in lang) has no
        /// entry. In Set mode, returns the lines unchanged.
        /// </summary>
        string[] GetReplacedNames(PmxS pmx, RepairObject obj, RepairType type, SetType lang, string[] lines)
        {
            List<string> li = new List<string>();
            int length = 0;

            if (type == RepairType.Replace)
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                length = lines.Length;
                for (int i = 0; i < length; i++)
                {
                    // Lines are split with PmxTextConvert.SplitCSV, the same splitter used for
                    // pairs of the form "A", "B" written by btnEnumName. Empty lines and lines
                    // that do not give exactly two fields are ignored.
                    if (String.IsNullOrEmpty(lines[i])) continue;
                    string[] values = PmxTextConvert.SplitCSV(lines[i]);
                    if (values.Length != 2) continue;

                    string key = values[0].Trim();
                    string value = values[1].Trim();

                    // Pairs with an empty side are dropped, and the first pair for a key wins.
                    // With the lines A, B and A, C and bone names [A, Z], the result is [B, ""],
                    // so bone 0 becomes B and bone 1 is untouched.
                    if (key != "" && value != "" && !dict.ContainsKey(key)) dict.Add(key, value);
                }

                // The returned array always has the length of the target list, so its indices line
                // up with the elements NameRepair will write.
                switch (obj)
                {
                    case RepairObject.Material:
                        length = pmx.MaterialList.Count;
                        for (int i = 0; i < length; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP) name = pmx.MaterialList[i].Name;
                            else if (lang == SetType.EN) name = pmx.MaterialList[i].NameE;

                            // Lookup uses the element's exact current name. An element whose name
                            // equals no key gets "", which NameRepair skips.
                            if (dict.ContainsKey(name)) li.Add(dict[name]);
                            else li.Add("");
                        }
                        break;
                    case RepairObject.Bone:
                        length = pmx.BoneList.Count;
                        for (int i = 0; i < length; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP) name = pmx.BoneList[i].Name;
                            else if (lang == SetType.EN) name = pmx.BoneList[i].NameE;

                            if (dict.ContainsKey(name)) li.Add(dict[name]);
                            else li.Add("");
                        }
                        break;
                    case RepairObject.Morph:
                        length = pmx.MorphList.Count;
                        for (int i = 0; i < length; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP) name = pmx.MorphList[i].Name;
                            else if (lang == SetType.EN) name = pmx.MorphList[i].NameE;

                            if (dict.ContainsKey(name)) li.Add(dict[name]);
                            else li.Add("");
                        }
                        break;
                    case RepairObject.Node:
                        length = pmx.NodeList.Count;
                        for (int i = 0; i < length; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP) name = pmx.NodeList[i].Name;
                            else if (lang == SetType.EN) name = pmx.NodeList[i].NameE;

                            if (dict.ContainsKey(name)) li.Add(dict[name]);
                            else li.Add("");
                        }
                        break;
                    case RepairObject.Body:
                        length = pmx.BodyList.Count;
                        for (int i = 0; i < length; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP) name = pmx.BodyList[i].Name;
                            else if (lang == SetType.EN) name = pmx.BodyList[i].NameE;

                            if (dict.ContainsKey(name)) li.Add(dict[name]);
                            else li.Add("");
                        }
                        break;
                    case RepairObject.Joint:
                        length = pmx.JointList.Count;
                        for (int i = 0; i < length; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP) name = pmx.JointList[i].Name;
                            else if (lang == SetType.EN) name = pmx.JointList[i].NameE;

                            if (dict.ContainsKey(name)) li.Add(dict[name]);
                            else li.Add("");
                        }
                        break;
                    case RepairObject.SoftBody:
                        length = pmx.SoftBodyList.Count;
                        for (int i = 0; i < length; i++)
                        {
                            string name = "";
                            if (lang == SetType.JP) name = pmx.SoftBodyList[i].Name;
                            else if (lang == SetType.EN) name = pmx.SoftBodyList[i].NameE;

                            if (dict.ContainsKey(name)) li.Add(dict[name]);
                            else li.Add("");
                        }
                        break;
                }
            }
            else if (type == RepairType.Set)
            {
                // Set mode keeps every text line, including blank ones, so line i still maps to
                // element i and a blank line leaves that element untouched.
                li.AddRange(lines);
            }

            return li.ToArray();
        }

        /// <summary>
        /// Writes names[i] into the chosen name field of element i. The loop bound is the smaller
        /// of the two counts: with names ["x", "", "y"] and two bones, bone 0 becomes x, bone 1 is
        /// kept, and "y" is ignored.
        /// </summary>
        void NameRepair(PmxS pmx, RepairObject obj, SetType lang, string[] names)
        {
            int length = names.Length;

            switch (obj)
            {
                case RepairObject.Material:
                    // Clamping to the list size means surplus text lines are ignored, and missing
                    // lines leave the remaining elements unchanged.
                    length = Math.Min(length, pmx.MaterialList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            // An empty entry never overwrites a name, so it serves as "no change"
                            // in both Replace and Set modes.
                            if (names[i] == "") continue;
                            pmx.MaterialList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.MaterialList[i].NameE = names[i];
                        }
                    }
                    break;
                case RepairObject.Bone:
                    length = Math.Min(length, pmx.BoneList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.BoneList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.BoneList[i].NameE = names[i];
                        }
                    }
                    break;
                case RepairObject.Morph:
                    length = Math.Min(length, pmx.MorphList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.MorphList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.MorphList[i].NameE = names[i];
                        }
                    }
                    break;
                case RepairObject.Node:
                    length = Math.Min(length, pmx.NodeList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            // Display nodes flagged SystemNode are never renamed, even when a name
                            // is supplied for their index.
                            if (names[i] == "" || pmx.NodeList[i].SystemNode) continue;
                            pmx.NodeList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "" || pmx.NodeList[i].SystemNode) continue;
                            pmx.NodeList[i].NameE = names[i];
                        }
                    }
                    break;
                case RepairObject.Body:
                    length = Math.Min(length, pmx.BodyList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.BodyList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.BodyList[i].NameE = names[i];
                        }
                    }
                    break;
                case RepairObject.Joint:
                    length = Math.Min(length, pmx.JointList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.JointList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.JointList[i].NameE = names[i];
                        }
                    }
                    break;
                case RepairObject.SoftBody:
                    length = Math.Min(length, pmx.SoftBodyList.Count);
                    if (lang == SetType.JP)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.SoftBodyList[i].Name = names[i];
                        }
                    }
                    else if (lang == SetType.EN)
                    {
                        for (int i = 0; i < length; i++)
                        {
                            if (names[i] == "") continue;
                            pmx.SoftBodyList[i].NameE = names[i];
                        }
                    }
                    break;
            }
        }






        #region Event - MenuItem
        /// <summary>
        /// After confirmation, loads the state saved by SetPMX back into m_pmx, clears the text box
        /// and resets UpdateFlag, discarding every repair made in this session.
        /// </summary>
        private void MenuItem_Initialize_Click(object sender, EventArgs e)
        {
            try
            {
                string msg = "全て初期状態へ戻してもよろしいですか？";
                if (MessageBox.Show(msg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                m_pmx.FromPmxS(m_initPmx);
                txtList.Text = "";
                m_updateFlag = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lists, for each body, the name of the bone it references by index. A negative index
        /// gives an empty name, which NameRepair treats as no change. Replace mode writes "body,
        /// bone" pairs; Set mode writes the bone name alone, so line i still targets body i.
        /// </summary>
        private void MenuItem_GetBodyName_Bone_Click(object sender, EventArgs e)
        {
            try
            {
                string[] bodyNames = EnumObjectNames(RepairObject.Body, SetType.JP);
                // Reads the radio button directly; this matches m_repairType whenever the handlers
                // have run.
                bool isReplace = rdType_Replace.Checked;

                StringBuilder sb = new StringBuilder();
                for (int i = 0, length = bodyNames.Length; i < length; i++)
                {
                    // Each row has its own try, so a body whose bone index is out of range is left
                    // out of the text and the rest of the list is still built.
                    try
                    {
                        PmxBody body = m_pmx.BodyList[i];
                        string boneName = "";
                        if (body.Bone >= 0) boneName = m_pmx.BoneList[body.Bone].Name;
                        if (isReplace) sb.AppendLine(bodyNames[i] + ", " + boneName);
                        else sb.AppendLine(boneName);
                    }
                    catch { }
                }
                txtList.Text = sb.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the body menu item, but takes the name of the body referenced by each joint's
        /// BodyA index.
        /// </summary>
        private void MenuItem_GetJointName_BodyA_Click(object sender, EventArgs e)
        {
            try
            {
                string[] jointNames = EnumObjectNames(RepairObject.Joint, SetType.JP);
                bool isReplace = rdType_Replace.Checked;

                StringBuilder sb = new StringBuilder();
                for (int i = 0, length = jointNames.Length; i < length; i++)
                {
                    try
                    {
                        PmxJoint joint = m_pmx.JointList[i];
                        string bodyName = "";
                        // A negative BodyA gives an empty name; an out-of-range index makes the
                        // row's lookup throw, and that row is left out.
                        if (joint.BodyA >= 0) bodyName = m_pmx.BodyList[joint.BodyA].Name;
                        if (isReplace) sb.AppendLine(jointNames[i] + ", " + bodyName);
                        else sb.AppendLine(bodyName);
                    }
                    catch { }
                }
                txtList.Text = sb.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same as the BodyA item, but uses each joint's BodyB index.
        /// </summary>
        private void MenuItem_GetJointName_BodyB_Click(object sender, EventArgs e)
        {
            try
            {
                string[] jointNames = EnumObjectNames(RepairObject.Joint, SetType.JP);
                bool isReplace = rdType_Replace.Checked;

                StringBuilder sb = new StringBuilder();
                for (int i = 0, length = jointNames.Length; i < length; i++)
                {
                    try
                    {
                        PmxJoint joint = m_pmx.JointList[i];
                        string bodyName = "";
                        // A negative BodyB gives an empty name, so in Set mode that joint keeps
                        // its current name.
                        if (joint.BodyB >= 0) bodyName = m_pmx.BodyList[joint.BodyB].Name;
                        if (isReplace) sb.AppendLine(jointNames[i] + ", " + bodyName);
                        else sb.AppendLine(bodyName);
                    }
                    catch { }
                }
                txtList.Text = sb.ToString();
            }
            catch (Exception)
            {
            }
        }
        #endregion



        private void button1_Click(object sender, EventArgs e)
        {

        }





        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true を指定します。false の場合、アンマネージド リソースだけが破棄されます。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on explicit disposal, when it
            // exists, before the base form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnRepair = new System.Windows.Forms.Button();
            this.btnEnumName = new System.Windows.Forms.Button();
            this.txtList = new System.Windows.Forms.TextBox();
            this.rdType_Set = new System.Windows.Forms.RadioButton();
            this.rdType_Replace = new System.Windows.Forms.RadioButton();
            this.lblExplain = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdObjcet_Joint = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Body = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Node = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Skin = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Material = new System.Windows.Forms.RadioButton();
            this.rdObjcet_Bone = new System.Windows.Forms.RadioButton();
            this.grpType = new System.Windows.Forms.GroupBox();
            this.grpReplace = new System.Windows.Forms.GroupBox();
            this.rdReplace_EE = new System.Windows.Forms.RadioButton();
            this.rdReplace_JE = new System.Windows.Forms.RadioButton();
            this.rdReplace_JJ = new System.Windows.Forms.RadioButton();
            this.grpSet = new System.Windows.Forms.GroupBox();
            this.rdSet_EN = new System.Windows.Forms.RadioButton();
            this.rdSet_JP = new System.Windows.Forms.RadioButton();
            this.btnCreateFromEnTable = new System.Windows.Forms.Button();
            this.chkNameCopy = new System.Windows.Forms.CheckBox();
            this.chkNormalConvert = new System.Windows.Forms.CheckBox();
            this.pnlEnTable = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Initialize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_GetBodyName_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_GetJointName_BodyA = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_GetJointName_BodyB = new System.Windows.Forms.ToolStripMenuItem();
            this.rdObjcet_SoftBody = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.grpType.SuspendLayout();
            this.grpReplace.SuspendLayout();
            this.grpSet.SuspendLayout();
            this.pnlEnTable.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRepair
            // 
            this.btnRepair.Location = new System.Drawing.Point(288, 457);
            this.btnRepair.Name = "btnRepair";
            this.btnRepair.Size = new System.Drawing.Size(75, 23);
            this.btnRepair.TabIndex = 9;
            this.btnRepair.Text = "修正";
            this.btnRepair.UseVisualStyleBackColor = true;
            this.btnRepair.Click += new System.EventHandler(this.btnRepair_Click);
            // 
            // btnEnumName
            // 
            this.btnEnumName.Location = new System.Drawing.Point(288, 135);
            this.btnEnumName.Name = "btnEnumName";
            this.btnEnumName.Size = new System.Drawing.Size(75, 23);
            this.btnEnumName.TabIndex = 7;
            this.btnEnumName.Text = "名称列挙";
            this.btnEnumName.UseVisualStyleBackColor = true;
            this.btnEnumName.Click += new System.EventHandler(this.btnEnumName_Click);
            // 
            // txtList
            // 
            this.txtList.AcceptsReturn = true;
            this.txtList.Location = new System.Drawing.Point(7, 264);
            this.txtList.MaxLength = 0;
            this.txtList.Multiline = true;
            this.txtList.Name = "txtList";
            this.txtList.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtList.Size = new System.Drawing.Size(356, 178);
            this.txtList.TabIndex = 6;
            this.txtList.WordWrap = false;
            // 
            // rdType_Set
            // 
            this.rdType_Set.AutoSize = true;
            this.rdType_Set.Location = new System.Drawing.Point(16, 44);
            this.rdType_Set.Name = "rdType_Set";
            this.rdType_Set.Size = new System.Drawing.Size(71, 16);
            this.rdType_Set.TabIndex = 1;
            this.rdType_Set.TabStop = true;
            this.rdType_Set.Text = "順次設定";
            this.rdType_Set.UseVisualStyleBackColor = true;
            this.rdType_Set.CheckedChanged += new System.EventHandler(this.rdType_Set_CheckedChanged);
            // 
            // rdType_Replace
            // 
            this.rdType_Replace.AutoSize = true;
            this.rdType_Replace.Location = new System.Drawing.Point(16, 21);
            this.rdType_Replace.Name = "rdType_Replace";
            this.rdType_Replace.Size = new System.Drawing.Size(47, 16);
            this.rdType_Replace.TabIndex = 0;
            this.rdType_Replace.TabStop = true;
            this.rdType_Replace.Text = "置換";
            this.rdType_Replace.UseVisualStyleBackColor = true;
            this.rdType_Replace.CheckedChanged += new System.EventHandler(this.rdType_Replace_CheckedChanged);
            // 
            // lblExplain
            // 
            this.lblExplain.Location = new System.Drawing.Point(13, 36);
            this.lblExplain.Name = "lblExplain";
            this.lblExplain.Size = new System.Drawing.Size(350, 72);
            this.lblExplain.TabIndex = 1;
            this.lblExplain.Text = "説明";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdObjcet_Joint);
            this.groupBox1.Controls.Add(this.rdObjcet_SoftBody);
            this.groupBox1.Controls.Add(this.rdObjcet_Body);
            this.groupBox1.Controls.Add(this.rdObjcet_Node);
            this.groupBox1.Controls.Add(this.rdObjcet_Skin);
            this.groupBox1.Controls.Add(this.rdObjcet_Material);
            this.groupBox1.Controls.Add(this.rdObjcet_Bone);
            this.groupBox1.Location = new System.Drawing.Point(7, 117);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(261, 64);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "対象";
            // 
            // rdObjcet_Joint
            // 
            this.rdObjcet_Joint.AutoSize = true;
            this.rdObjcet_Joint.Location = new System.Drawing.Point(69, 43);
            this.rdObjcet_Joint.Name = "rdObjcet_Joint";
            this.rdObjcet_Joint.Size = new System.Drawing.Size(49, 16);
            this.rdObjcet_Joint.TabIndex = 5;
            this.rdObjcet_Joint.TabStop = true;
            this.rdObjcet_Joint.Text = "Joint";
            this.rdObjcet_Joint.UseVisualStyleBackColor = true;
            this.rdObjcet_Joint.CheckedChanged += new System.EventHandler(this.rdObjcet_Joint_CheckedChanged);
            // 
            // rdObjcet_Body
            // 
            this.rdObjcet_Body.AutoSize = true;
            this.rdObjcet_Body.Location = new System.Drawing.Point(16, 43);
            this.rdObjcet_Body.Name = "rdObjcet_Body";
            this.rdObjcet_Body.Size = new System.Drawing.Size(47, 16);
            this.rdObjcet_Body.TabIndex = 4;
            this.rdObjcet_Body.TabStop = true;
            this.rdObjcet_Body.Text = "剛体";
            this.rdObjcet_Body.UseVisualStyleBackColor = true;
            this.rdObjcet_Body.CheckedChanged += new System.EventHandler(this.rdObjcet_Body_CheckedChanged);
            // 
            // rdObjcet_Node
            // 
            this.rdObjcet_Node.AutoSize = true;
            this.rdObjcet_Node.Location = new System.Drawing.Point(183, 20);
            this.rdObjcet_Node.Name = "rdObjcet_Node";
            this.rdObjcet_Node.Size = new System.Drawing.Size(59, 16);
            this.rdObjcet_Node.TabIndex = 3;
            this.rdObjcet_Node.TabStop = true;
            this.rdObjcet_Node.Text = "表示枠";
            this.rdObjcet_Node.UseVisualStyleBackColor = true;
            this.rdObjcet_Node.CheckedChanged += new System.EventHandler(this.rdObjcet_Node_CheckedChanged);
            // 
            // rdObjcet_Skin
            // 
            this.rdObjcet_Skin.AutoSize = true;
            this.rdObjcet_Skin.Location = new System.Drawing.Point(127, 20);
            this.rdObjcet_Skin.Name = "rdObjcet_Skin";
            this.rdObjcet_Skin.Size = new System.Drawing.Size(50, 16);
            this.rdObjcet_Skin.TabIndex = 2;
            this.rdObjcet_Skin.TabStop = true;
            this.rdObjcet_Skin.Text = "モーフ";
            this.rdObjcet_Skin.UseVisualStyleBackColor = true;
            this.rdObjcet_Skin.CheckedChanged += new System.EventHandler(this.rdObjcet_Skin_CheckedChanged);
            // 
            // rdObjcet_Material
            // 
            this.rdObjcet_Material.AutoSize = true;
            this.rdObjcet_Material.Location = new System.Drawing.Point(16, 20);
            this.rdObjcet_Material.Name = "rdObjcet_Material";
            this.rdObjcet_Material.Size = new System.Drawing.Size(47, 16);
            this.rdObjcet_Material.TabIndex = 0;
            this.rdObjcet_Material.TabStop = true;
            this.rdObjcet_Material.Text = "材質";
            this.rdObjcet_Material.UseVisualStyleBackColor = true;
            this.rdObjcet_Material.CheckedChanged += new System.EventHandler(this.rdObjcet_Material_CheckedChanged);
            // 
            // rdObjcet_Bone
            // 
            this.rdObjcet_Bone.AutoSize = true;
            this.rdObjcet_Bone.Location = new System.Drawing.Point(69, 20);
            this.rdObjcet_Bone.Name = "rdObjcet_Bone";
            this.rdObjcet_Bone.Size = new System.Drawing.Size(52, 16);
            this.rdObjcet_Bone.TabIndex = 1;
            this.rdObjcet_Bone.TabStop = true;
            this.rdObjcet_Bone.Text = "ボーン";
            this.rdObjcet_Bone.UseVisualStyleBackColor = true;
            this.rdObjcet_Bone.CheckedChanged += new System.EventHandler(this.rdObjcet_Bone_CheckedChanged);
            // 
            // grpType
            // 
            this.grpType.Controls.Add(this.rdType_Set);
            this.grpType.Controls.Add(this.rdType_Replace);
            this.grpType.Location = new System.Drawing.Point(7, 187);
            this.grpType.Name = "grpType";
            this.grpType.Size = new System.Drawing.Size(94, 71);
            this.grpType.TabIndex = 3;
            this.grpType.TabStop = false;
            this.grpType.Text = "変更方法";
            // 
            // grpReplace
            // 
            this.grpReplace.Controls.Add(this.rdReplace_EE);
            this.grpReplace.Controls.Add(this.rdReplace_JE);
            this.grpReplace.Controls.Add(this.rdReplace_JJ);
            this.grpReplace.Location = new System.Drawing.Point(107, 187);
            this.grpReplace.Name = "grpReplace";
            this.grpReplace.Size = new System.Drawing.Size(150, 71);
            this.grpReplace.TabIndex = 4;
            this.grpReplace.TabStop = false;
            this.grpReplace.Text = "置換対象";
            // 
            // rdReplace_EE
            // 
            this.rdReplace_EE.AutoSize = true;
            this.rdReplace_EE.Location = new System.Drawing.Point(11, 51);
            this.rdReplace_EE.Name = "rdReplace_EE";
            this.rdReplace_EE.Size = new System.Drawing.Size(129, 16);
            this.rdReplace_EE.TabIndex = 2;
            this.rdReplace_EE.TabStop = true;
            this.rdReplace_EE.Text = "英名(EN)→英名(EN)";
            this.rdReplace_EE.UseVisualStyleBackColor = true;
            this.rdReplace_EE.CheckedChanged += new System.EventHandler(this.rdReplace_EE_CheckedChanged);
            // 
            // rdReplace_JE
            // 
            this.rdReplace_JE.AutoSize = true;
            this.rdReplace_JE.Location = new System.Drawing.Point(11, 34);
            this.rdReplace_JE.Name = "rdReplace_JE";
            this.rdReplace_JE.Size = new System.Drawing.Size(128, 16);
            this.rdReplace_JE.TabIndex = 1;
            this.rdReplace_JE.TabStop = true;
            this.rdReplace_JE.Text = "和名(JP)→英名(EN)";
            this.rdReplace_JE.UseVisualStyleBackColor = true;
            this.rdReplace_JE.CheckedChanged += new System.EventHandler(this.rdReplace_JE_CheckedChanged);
            // 
            // rdReplace_JJ
            // 
            this.rdReplace_JJ.AutoSize = true;
            this.rdReplace_JJ.Location = new System.Drawing.Point(11, 15);
            this.rdReplace_JJ.Name = "rdReplace_JJ";
            this.rdReplace_JJ.Size = new System.Drawing.Size(127, 16);
            this.rdReplace_JJ.TabIndex = 0;
            this.rdReplace_JJ.TabStop = true;
            this.rdReplace_JJ.Text = "和名(JP)→和名(JP)";
            this.rdReplace_JJ.UseVisualStyleBackColor = true;
            this.rdReplace_JJ.CheckedChanged += new System.EventHandler(this.rdReplace_JJ_CheckedChanged);
            // 
            // grpSet
            // 
            this.grpSet.Controls.Add(this.rdSet_EN);
            this.grpSet.Controls.Add(this.rdSet_JP);
            this.grpSet.Location = new System.Drawing.Point(263, 187);
            this.grpSet.Name = "grpSet";
            this.grpSet.Size = new System.Drawing.Size(100, 71);
            this.grpSet.TabIndex = 5;
            this.grpSet.TabStop = false;
            this.grpSet.Text = "順次対象";
            // 
            // rdSet_EN
            // 
            this.rdSet_EN.AutoSize = true;
            this.rdSet_EN.Location = new System.Drawing.Point(9, 44);
            this.rdSet_EN.Name = "rdSet_EN";
            this.rdSet_EN.Size = new System.Drawing.Size(70, 16);
            this.rdSet_EN.TabIndex = 1;
            this.rdSet_EN.TabStop = true;
            this.rdSet_EN.Text = "英名(EN)";
            this.rdSet_EN.UseVisualStyleBackColor = true;
            this.rdSet_EN.CheckedChanged += new System.EventHandler(this.rdSet_EN_CheckedChanged);
            // 
            // rdSet_JP
            // 
            this.rdSet_JP.AutoSize = true;
            this.rdSet_JP.Location = new System.Drawing.Point(9, 21);
            this.rdSet_JP.Name = "rdSet_JP";
            this.rdSet_JP.Size = new System.Drawing.Size(69, 16);
            this.rdSet_JP.TabIndex = 0;
            this.rdSet_JP.TabStop = true;
            this.rdSet_JP.Text = "和名(JP)";
            this.rdSet_JP.UseVisualStyleBackColor = true;
            this.rdSet_JP.CheckedChanged += new System.EventHandler(this.rdSet_JP_CheckedChanged);
            // 
            // btnCreateFromEnTable
            // 
            this.btnCreateFromEnTable.Location = new System.Drawing.Point(7, 2);
            this.btnCreateFromEnTable.Name = "btnCreateFromEnTable";
            this.btnCreateFromEnTable.Size = new System.Drawing.Size(106, 23);
            this.btnCreateFromEnTable.TabIndex = 0;
            this.btnCreateFromEnTable.Text = "辞書から英名作成";
            this.btnCreateFromEnTable.UseVisualStyleBackColor = true;
            this.btnCreateFromEnTable.Click += new System.EventHandler(this.btnCreateFromEnTable_Click);
            // 
            // chkNameCopy
            // 
            this.chkNameCopy.AutoSize = true;
            this.chkNameCopy.Checked = true;
            this.chkNameCopy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNameCopy.Location = new System.Drawing.Point(7, 29);
            this.chkNameCopy.Name = "chkNameCopy";
            this.chkNameCopy.Size = new System.Drawing.Size(159, 16);
            this.chkNameCopy.TabIndex = 1;
            this.chkNameCopy.Text = "辞書にない場合は和名複製";
            this.chkNameCopy.UseVisualStyleBackColor = true;
            // 
            // chkNormalConvert
            // 
            this.chkNormalConvert.AutoSize = true;
            this.chkNormalConvert.Checked = true;
            this.chkNormalConvert.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNormalConvert.Location = new System.Drawing.Point(7, 47);
            this.chkNormalConvert.Name = "chkNormalConvert";
            this.chkNormalConvert.Size = new System.Drawing.Size(105, 16);
            this.chkNormalConvert.TabIndex = 2;
            this.chkNormalConvert.Text = "標準変換を使用";
            this.chkNormalConvert.UseVisualStyleBackColor = true;
            // 
            // pnlEnTable
            // 
            this.pnlEnTable.Controls.Add(this.chkNormalConvert);
            this.pnlEnTable.Controls.Add(this.chkNameCopy);
            this.pnlEnTable.Controls.Add(this.btnCreateFromEnTable);
            this.pnlEnTable.Location = new System.Drawing.Point(8, 446);
            this.pnlEnTable.Name = "pnlEnTable";
            this.pnlEnTable.Size = new System.Drawing.Size(185, 69);
            this.pnlEnTable.TabIndex = 8;
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Location = new System.Drawing.Point(285, 546);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 12;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Edit});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(372, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Initialize,
            this.toolStripMenuItem1,
            this.MenuItem_GetBodyName_Bone,
            this.MenuItem_GetJointName_BodyA,
            this.MenuItem_GetJointName_BodyB});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "編集(&E)";
            // 
            // MenuItem_Initialize
            // 
            this.MenuItem_Initialize.Name = "MenuItem_Initialize";
            this.MenuItem_Initialize.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_Initialize.Text = "初期状態へ戻す(&I)";
            this.MenuItem_Initialize.Click += new System.EventHandler(this.MenuItem_Initialize_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(236, 6);
            // 
            // MenuItem_GetBodyName_Bone
            // 
            this.MenuItem_GetBodyName_Bone.Name = "MenuItem_GetBodyName_Bone";
            this.MenuItem_GetBodyName_Bone.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_GetBodyName_Bone.Text = "剛体 - 関連ボーンから取得(&R)";
            this.MenuItem_GetBodyName_Bone.Click += new System.EventHandler(this.MenuItem_GetBodyName_Bone_Click);
            // 
            // MenuItem_GetJointName_BodyA
            // 
            this.MenuItem_GetJointName_BodyA.Name = "MenuItem_GetJointName_BodyA";
            this.MenuItem_GetJointName_BodyA.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_GetJointName_BodyA.Text = "Joint - 剛体Aから取得(&A)";
            this.MenuItem_GetJointName_BodyA.Click += new System.EventHandler(this.MenuItem_GetJointName_BodyA_Click);
            // 
            // MenuItem_GetJointName_BodyB
            // 
            this.MenuItem_GetJointName_BodyB.Name = "MenuItem_GetJointName_BodyB";
            this.MenuItem_GetJointName_BodyB.Size = new System.Drawing.Size(239, 22);
            this.MenuItem_GetJointName_BodyB.Text = "Joint - 剛体Bから取得(&B)";
            this.MenuItem_GetJointName_BodyB.Click += new System.EventHandler(this.MenuItem_GetJointName_BodyB_Click);
            // 
            // rdObjcet_SoftBody
            // 
            this.rdObjcet_SoftBody.AutoSize = true;
            this.rdObjcet_SoftBody.Location = new System.Drawing.Point(127, 43);
            this.rdObjcet_SoftBody.Name = "rdObjcet_SoftBody";
            this.rdObjcet_SoftBody.Size = new System.Drawing.Size(70, 16);
            this.rdObjcet_SoftBody.TabIndex = 6;
            this.rdObjcet_SoftBody.TabStop = true;
            this.rdObjcet_SoftBody.Text = "SoftBody";
            this.rdObjcet_SoftBody.UseVisualStyleBackColor = true;
            this.rdObjcet_SoftBody.CheckedChanged += new System.EventHandler(this.rdObjcet_SoftBody_CheckedChanged);
            // 
            // NameSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 521);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pnlEnTable);
            this.Controls.Add(this.grpSet);
            this.Controls.Add(this.grpReplace);
            this.Controls.Add(this.grpType);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnRepair);
            this.Controls.Add(this.btnEnumName);
            this.Controls.Add(this.txtList);
            this.Controls.Add(this.lblExplain);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameRepairForm";
            this.ShowInTaskbar = false;
            this.Text = "名称修正";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpType.ResumeLayout(false);
            this.grpType.PerformLayout();
            this.grpReplace.ResumeLayout(false);
            this.grpReplace.PerformLayout();
            this.grpSet.ResumeLayout(false);
            this.grpSet.PerformLayout();
            this.pnlEnTable.ResumeLayout(false);
            this.pnlEnTable.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        /// <summary>
        /// Designer container holding non-control components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnRepair;
        private System.Windows.Forms.Button btnEnumName;
        /// <summary>
        /// Shared editable text: every generator replaces its contents, and btnRepair reads its
        /// Lines as either pair lines (Replace) or one name per line (Set).
        /// </summary>
        private System.Windows.Forms.TextBox txtList;
        private System.Windows.Forms.RadioButton rdType_Set;
        private System.Windows.Forms.RadioButton rdType_Replace;
        /// <summary>
        /// Shows the text built by SetExplainText for the current target and mode.
        /// </summary>
        private System.Windows.Forms.Label lblExplain;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdObjcet_Node;
        private System.Windows.Forms.RadioButton rdObjcet_Skin;
        private System.Windows.Forms.RadioButton rdObjcet_Bone;
        private System.Windows.Forms.GroupBox grpType;
        private System.Windows.Forms.GroupBox grpReplace;
        private System.Windows.Forms.RadioButton rdReplace_JE;
        private System.Windows.Forms.RadioButton rdReplace_JJ;
        private System.Windows.Forms.RadioButton rdReplace_EE;
        private System.Windows.Forms.GroupBox grpSet;
        private System.Windows.Forms.RadioButton rdSet_EN;
        private System.Windows.Forms.RadioButton rdSet_JP;
        private System.Windows.Forms.Button btnCreateFromEnTable;
        /// <summary>
        /// When checked (the designer default), a Japanese name missing from the dictionary is
        /// copied as the English name instead of left empty.
        /// </summary>
        private System.Windows.Forms.CheckBox chkNameCopy;
        /// <summary>
        /// When checked (the designer default), the fixed dictionary path is used after
        /// confirmation; when unchecked, a file dialog chooses the dictionary.
        /// </summary>
        private System.Windows.Forms.CheckBox chkNormalConvert;
        /// <summary>
        /// Holds the dictionary controls; SetCurrentState enables it only for JE replace or EN set.
        /// </summary>
        private System.Windows.Forms.Panel pnlEnTable;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ExtMenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Initialize;
        private System.Windows.Forms.RadioButton rdObjcet_Body;
        private System.Windows.Forms.RadioButton rdObjcet_Joint;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        /// <summary>
        /// Enabled only while Body is the target; the two joint items are enabled only while Joint
        /// is the target.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem MenuItem_GetBodyName_Bone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_GetJointName_BodyA;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_GetJointName_BodyB;
        #endregion

        private System.Windows.Forms.RadioButton rdObjcet_Material;
        private System.Windows.Forms.RadioButton rdObjcet_SoftBody;
    }
}
