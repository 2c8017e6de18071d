// Stand-in for CodersLab.Windows.Controls.TreeView, a multi-select tree view. The program only
// sets its selection colour and mode and otherwise uses it as the stock Windows Forms TreeView,
// so both settings are kept and not acted on. Mono's tree view draws nothing of a node that is
// owner-drawn with DrawDefault, so this draws the node's expand box and check box, and it honours
// the check-box state image that the program sets through User32 (stubs/User32): a node without
// a check box is neither drawn with one nor ticked.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CodersLab.Windows.Controls
{
    public enum TreeViewSelectionMode
    {
        SingleSelect,
        MultiSelectSameLevel
    }

    public class TreeView : System.Windows.Forms.TreeView
    {
        private const int TVIF_STATE = 0x8;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TVM_GETITEM = 0x113E;
        // Mono places the check box in a column of this width left of the node's text, and the
        // expand box in the indent before it.
        private const int column = 19;

        [StructLayout(LayoutKind.Sequential)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
        }

        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam, ref TVITEM lParam);

        public Color SelectionBackColor { get; set; }
        public TreeViewSelectionMode SelectionMode { get; set; }

        private bool HasCheckBox(TreeNode node)
        {
            TVITEM item = new TVITEM();
            item.mask = TVIF_STATE;
            item.hItem = node.Handle;
            item.stateMask = TVIS_STATEIMAGEMASK;
            item.state = 1 << 12;
            SendMessage(Handle, TVM_GETITEM, IntPtr.Zero, ref item);
            return (item.state & TVIS_STATEIMAGEMASK) != 0;
        }

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            if (e.Node != null && !HasCheckBox(e.Node))
                e.Cancel = true;
            else
                base.OnBeforeCheck(e);
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            base.OnDrawNode(e);
            if (!e.DrawDefault || DrawMode != TreeViewDrawMode.OwnerDrawAll)
                return;
            Rectangle text = e.Node.Bounds;
            int left = text.Left, middle = text.Top + text.Height / 2;
            if (CheckBoxes)
            {
                left -= column;
                if (HasCheckBox(e.Node))
                    ControlPaint.DrawCheckBox(e.Graphics, left + 3, middle - 6, 13, 13, e.Node.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
            }
            if (ShowPlusMinus && e.Node.Nodes.Count > 0)
            {
                Rectangle box = new Rectangle(left - Indent + 5, middle - 4, 8, 8);
                e.Graphics.FillRectangle(SystemBrushes.Window, box);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
                e.Graphics.DrawLine(SystemPens.ControlText, box.Left + 2, middle, box.Right - 2, middle);
                if (!e.Node.IsExpanded)
                    e.Graphics.DrawLine(SystemPens.ControlText, box.Left + 4, middle - 2, box.Left + 4, middle + 2);
            }
        }
    }
}
