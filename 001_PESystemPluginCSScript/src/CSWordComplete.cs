/*
 * Offers word completion in a TextBox. The identifier fragment before the caret is matched against
 * a newline-separated word list. One match is completed in place, and several matches are shown in
 * a drop-down list placed inside the text box. InitializeWord builds the list. InitializeDropList
 * must run before CompleteText shows the drop-down, because it creates m_wordDrop. Choosing an
 * entry pastes only the part of the word after the typed fragment.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Security.Permissions;

using CSScript.Properties;

namespace PESystemPlugin.CSScript
{
    class CSWordComplete
    {
        private ComboBox m_wordDrop;

        public TextBox ActiveTextCtrl { get; private set; }

        public bool WordDropVisible
        {
            get
            {
                return m_wordDrop.Visible;
            }
            set
            {
                if (m_wordDrop.Visible == value)
                    return;

                if (value)
                {
                    m_wordDrop.Visible = false;
                    // The combo box becomes a child of the text box and sits at the character
                    // before the caret, so it appears over the word being typed.
                    ActiveTextCtrl.Controls.Add(m_wordDrop);

                    m_wordDrop.Location = ActiveTextCtrl.GetPositionFromCharIndex(ActiveTextCtrl.SelectionStart - 1);

                    m_wordDrop.Visible = true;
                    m_wordDrop.Focus();
                    // Pending messages are processed after showing and focusing the combo box,
                    // before its list is opened.
                    Application.DoEvents();
                    m_wordDrop.DroppedDown = true;
                }
                else
                {
                    m_wordDrop.DroppedDown = false;
                    m_wordDrop.Visible = false;
                    ActiveTextCtrl.Controls.Remove(m_wordDrop);
                }
            }
        }

        private string m_wordText = "";
        private string m_defaultWordText = "";

        private string m_replaceText = "";

        public CSWordComplete()
        {
        }

        public void InitializeWord(string extWordPath, string[] pluginWord)
        {
            StringBuilder sb = new StringBuilder();
            // Plugin words come first, then the external file's non-empty lines that don't start
            // with ';', read as Shift_JIS. All of these follow the built-in keyword resources.
            Array.ForEach(pluginWord, s => sb.AppendLine(s));

            if (File.Exists(extWordPath))
                foreach (string line in File.ReadAllLines(extWordPath, Encoding.GetEncoding("shift_jis")))
                {
                    string text = line.Trim();
                    if (string.IsNullOrEmpty(text) == false && text[0] != ';')
                        sb.AppendLine(text);
                }

            m_defaultWordText = Resources.Keyword_CS + Resources.Keyword_Useful + sb.ToString();
            m_wordText = m_defaultWordText;
        }

        public void InitializeDropList()
        {
            m_wordDrop = new ComboBox();
            m_wordDrop.Items.Clear();
            m_wordDrop.Width = 240;
            m_wordDrop.Height = 20;
            m_wordDrop.DropDownStyle = ComboBoxStyle.DropDownList;
            m_wordDrop.Visible = false;

            // On close, a selected entry is completed against the fragment saved in m_replaceText,
            // then the list is hidden and focus goes back to the text box.
            m_wordDrop.DropDownClosed += (sender, e) =>
                {
                    int index = m_wordDrop.SelectedIndex;
                    if (index >= 0)
                        ReplaceWordText(ActiveTextCtrl, m_wordDrop.Items[index].ToString(), m_replaceText);

                    WordDropVisible = false;
                    ActiveTextCtrl.Focus();
                };
        }

        public void CompleteText(TextBox txtCtrl)
        {
            int line = txtCtrl.GetLineFromCharIndex(txtCtrl.SelectionStart);
            int firstIndex = txtCtrl.GetFirstCharIndexFromLine(line);
            // Only the text from the start of the caret's line up to the caret is examined.
            string textLine = txtCtrl.Text.Substring(firstIndex, txtCtrl.SelectionStart - firstIndex);

            Regex regex = new Regex(@"[a-zA-Z0-9_]+$");
            string text = regex.Match(textLine).Value;
            if (text.Length <= 0)
                return;

            // The fragment holds only letters, digits and underscores, so it goes into the pattern
            // unescaped. Multiline makes ^ match each word-list line, so "Con" matches lines such
            // as "Console" and "Convert".
            Regex regex2 = new Regex(@"^" + text + ".*$", RegexOptions.Multiline);
            MatchCollection matches = regex2.Matches(m_wordText);
            List<string> list = new List<string>();
            foreach (Match item in matches)
            {
                if (item.Success)
                    list.Add(item.Value.Trim());
            }

            if (list.Count <= 0)
                return;
            else if(list.Count == 1)
            {
                ReplaceWordText(txtCtrl, list[0], text);
                return;
            }

            m_replaceText = text;

            m_wordDrop.Items.Clear();
            list.ForEach(s => m_wordDrop.Items.Add(s));

            ActiveTextCtrl = txtCtrl;
            WordDropVisible = true;
        }

        private void ReplaceWordText(TextBox txtCtrl, string word, string text)
        {
            // Example: word "Console" and text "Con" give index 3, so "sole" is pasted at the
            // caret.
            int index = word.IndexOf(text) + text.Length;
            string wt = word.Substring(index, word.Length - index);
            if (wt.Length > 0)
                txtCtrl.Paste(wt);
        }
    }
}
