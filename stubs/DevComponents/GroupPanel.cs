// Stand-in for DevComponents.DotNetBar.Controls.GroupPanel: a GroupBox that shows its Text as
// the caption. Like the original, the caption takes its own band at the top and the child
// controls' designer positions count from below that band; an empty Text gives the band back.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class GroupPanel : GroupBox
    {
        private readonly ElementStyle m_objStyle = new ElementStyle();
        // Caption height already added to the children's Top; -1 until the control is created.
        private int m_iAppliedOffset = -1;

        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ElementStyle Style { get { return m_objStyle; } }

        private int CaptionHeight
        {
            get { return string.IsNullOrEmpty(this.Text) ? 0 : this.Font.Height + 2; }
        }

        /// <summary>
        /// Moves every child by the change of the caption height since the last call.
        /// </summary>
        private void ApplyCaptionOffset()
        {
            if (m_iAppliedOffset < 0) return;
            int iDelta = this.CaptionHeight - m_iAppliedOffset;
            if (iDelta == 0) return;
            m_iAppliedOffset += iDelta;
            this.SuspendLayout();
            foreach (Control ctlChild in this.Controls)
                ctlChild.Top += iDelta;
            this.ResumeLayout();
        }

        protected override void OnCreateControl()
        {
            if (m_iAppliedOffset < 0)
            {
                m_iAppliedOffset = 0;
                ApplyCaptionOffset();
            }
            base.OnCreateControl();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (m_iAppliedOffset > 0)
                e.Control.Top += m_iAppliedOffset;
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            ApplyCaptionOffset();
            this.Invalidate();
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            ApplyCaptionOffset();
        }
    }
}
