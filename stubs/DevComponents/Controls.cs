// Stand-in for the plain controls of the DevComponents.DotNetBar toolkit: Office2007Form,
// PanelEx, PanelDockContainer, LabelX, ButtonX, TextBoxX and DataGridViewX. Each is the matching
// Windows Forms control plus the styling properties the designer code sets; the styling is kept
// but not drawn.
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    public class Office2007Form : Form
    {
        private static bool exitClosing;

        public eOffice2007ColorScheme Office2007ColorTable { get; set; }

        /// <summary>
        /// Mono measures the designer's Arial 8.25 as 6x13 instead of 6x14 and shrinks every form
        /// by font scaling (a form without control box far more); with Liberation Sans, which has
        /// Arial's metrics, the designed sizes fit as they are, so font scaling stays off.
        /// </summary>
        public new AutoScaleMode AutoScaleMode
        {
            get { return base.AutoScaleMode; }
            set { }
        }

        /// <summary>
        /// Mono shrinks the client area of a form without control box when it creates the
        /// window; the designed client size is kept.
        /// </summary>
        protected override void CreateHandle()
        {
            Size client = ClientSize;
            base.CreateHandle();
            ClientSize = client;
        }

        /// <summary>
        /// A FormClosing handler that calls Application.Exit (as LoginForm's does) is raised again
        /// by that call under Mono, without end; .NET ignores the nested call, and so does this.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (exitClosing)
                return;
            exitClosing = e.CloseReason == CloseReason.ApplicationExitCall;
            try
            {
                base.OnFormClosing(e);
            }
            finally
            {
                exitClosing = false;
            }
        }
    }

    public class PanelEx : Panel
    {
        private readonly ItemStyle m_objStyle = new ItemStyle();
        private readonly ItemStyle m_objStyleMouseDown = new ItemStyle();
        private readonly ItemStyle m_objStyleMouseOver = new ItemStyle();

        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get { return m_objStyle; } }
        public ItemStyle StyleMouseDown { get { return m_objStyleMouseDown; } }
        public ItemStyle StyleMouseOver { get { return m_objStyleMouseOver; } }
    }

    public class PanelDockContainer : PanelEx
    {
    }

    /// <summary>
    /// A Label whose text is vertically centred unless TextLineAlignment says otherwise.
    /// </summary>
    public class LabelX : Label
    {
        private readonly ElementStyle m_objBackgroundStyle = new ElementStyle();
        private StringAlignment m_eTextLineAlignment = StringAlignment.Center;

        public LabelX()
        {
            this.TextAlign = ContentAlignment.MiddleLeft;
        }

        public ElementStyle BackgroundStyle { get { return m_objBackgroundStyle; } }

        public bool WordWrap { get; set; }

        public StringAlignment TextLineAlignment
        {
            get { return m_eTextLineAlignment; }
            set
            {
                m_eTextLineAlignment = value;
                if (value == StringAlignment.Near)
                    this.TextAlign = ContentAlignment.TopLeft;
                else if (value == StringAlignment.Far)
                    this.TextAlign = ContentAlignment.BottomLeft;
                else
                    this.TextAlign = ContentAlignment.MiddleLeft;
            }
        }
    }

    public class ButtonX : Button
    {
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
        private readonly ElementStyle m_objBorder = new ElementStyle();

        public ElementStyle Border { get { return m_objBorder; } }
    }

    public class DataGridViewX : DataGridView
    {
    }
}
