using System;
using System.Windows.Forms;

namespace PmxLib
{
    /// <summary>
    /// Makes a form hide instead of close when the user closes it, so it can be shown again with
    /// its state. Closing by code, by Windows shutdown or by the owner still closes it, and so
    /// does any close while Enable is false.
    /// </summary>
    public class FormCloseHide
    {
        protected Form m_form;

        /// <summary>
        /// Hiding is on while true (the default). Set false before the application closes its
        /// forms for good.
        /// </summary>
        public bool Enable { get; set; }

        public FormCloseHide(Form form)
        {
            this.m_form = form;
            this.Enable = true;
            form.FormClosing += this.Event_FormClosing;
        }

        protected virtual void Event_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.Enable && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                (sender as Form).Visible = false;
            }
        }
    }
}
