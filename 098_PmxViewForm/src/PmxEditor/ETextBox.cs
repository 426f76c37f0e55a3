/*
 * Right-aligned text box for numeric entry that starts at "0", selects its whole text on a left
 * click and raises KeyDown_Enter when Return is pressed.
 */
using System;
using System.Windows.Forms;

namespace PmxEditor
{
    class ETextBox :TextBox
    {
        /// <summary>
        /// Enterキーが押されたタイミングで発生するイベント
        /// </summary>
        public event EventHandler<KeyEventArgs> KeyDown_Enter;

        public const string MultiSelectText = "-";

        /// <summary>
        /// Parsed integer value, or -1 when Text is not an integer. "12" gives 12, while "-" and
        /// "abc" give -1, so a -1 typed by the user can't be told apart from a parse failure.
        /// </summary>
        public int TextCount
        {
            get
            {
                int count;
                if (!int.TryParse(Text, out count)) return -1;
                return count;
            }
        }
        public bool IsMultiText
        {
            get
            {
                return Text == MultiSelectText;
            }
        }

        public ETextBox()
        {
            TextAlign = HorizontalAlignment.Right;
            Text = "0";

            KeyDown += Event_KeyDown;
            MouseDown += Event_MouseDown;
        }

        private void Event_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left) SelectAll();
            }
            catch (Exception) { }
        }

        private void Event_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Forwards the original sender and key arguments; any exception a subscriber
                // throws is swallowed.
                if (e.KeyCode == Keys.Return) if (KeyDown_Enter != null) KeyDown_Enter(sender, e);
            }
            catch (Exception) { }
        }
    }
}
