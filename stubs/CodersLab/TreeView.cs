// Stand-in for CodersLab.Windows.Controls.TreeView, a multi-select tree view. The program only
// sets its selection colour and mode and otherwise uses it as the stock Windows Forms TreeView,
// so both settings are kept and not acted on.
using System.Drawing;

namespace CodersLab.Windows.Controls
{
    public enum TreeViewSelectionMode
    {
        SingleSelect,
        MultiSelectSameLevel
    }

    public class TreeView : System.Windows.Forms.TreeView
    {
        public Color SelectionBackColor { get; set; }
        public TreeViewSelectionMode SelectionMode { get; set; }
    }
}
