// Stand-in for DevComponents.DotNetBar.MessageBoxEx: a modal message box that returns the
// button the user pressed.
using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public static class MessageBoxEx
    {
        /// <summary>
        /// When set, Show calls this with (text, caption, buttons) instead of showing a box and
        /// returns its answer. Meant for tests, which have no one to press a button.
        /// </summary>
        public static Func<string, string, MessageBoxButtons, DialogResult> TestAnswer;

        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (TestAnswer != null)
                return TestAnswer(text, caption, buttons);
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
