// Stand-in for DevComponents.DotNetBar.Controls.ComboBoxEx and DevComponents.Editors.ComboItem.
// ComboBoxEx is a ComboBox that paints its own items (the program always sets
// DrawMode = OwnerDrawFixed): the item's display text, and the item's image from Images when a
// ComboItem has an ImageIndex. Bound to a DataViewManager with "table.column" members (the
// login form binds DataSet.DefaultViewManager with "tbllogin.UserName"), it binds to that table's
// view itself, which Mono's ComboBox does not do.
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.Editors;

namespace DevComponents.DotNetBar.Controls
{
    public class ComboBoxEx : ComboBox
    {
        // Table named by the last "table.column" member, and a guard against re-entry while the
        // binding is rewritten.
        private string m_strDataTable = "";
        private bool m_bRebinding = false;

        public eDotNetBarStyle Style { get; set; }

        /// <summary>
        /// Images for ComboItem.ImageIndex.
        /// </summary>
        public ImageList Images { get; set; }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            BindTableView();
            base.OnDataSourceChanged(e);
        }

        protected override void OnDisplayMemberChanged(EventArgs e)
        {
            BindTableView();
            base.OnDisplayMemberChanged(e);
        }

        protected override void OnValueMemberChanged(EventArgs e)
        {
            BindTableView();
            base.OnValueMemberChanged(e);
        }

        /// <summary>
        /// Turns DataSource = DataViewManager with DisplayMember "table.column" into
        /// DataSource = the table's DataView with DisplayMember "column" (ValueMember likewise).
        /// </summary>
        private void BindTableView()
        {
            if (m_bRebinding) return;
            m_bRebinding = true;
            try
            {
                string strTable = TableOfMember(this.DisplayMember) ?? TableOfMember(this.ValueMember);
                if (strTable != null)
                    m_strDataTable = strTable;
                if (m_strDataTable == "") return;
                DataViewManager objViewManager = this.DataSource as DataViewManager;
                if (objViewManager != null && objViewManager.DataSet != null && objViewManager.DataSet.Tables.Contains(m_strDataTable))
                    this.DataSource = objViewManager.CreateDataView(objViewManager.DataSet.Tables[m_strDataTable]);
                if (this.DataSource is DataView)
                {
                    if (TableOfMember(this.DisplayMember) == m_strDataTable)
                        this.DisplayMember = this.DisplayMember.Substring(m_strDataTable.Length + 1);
                    if (TableOfMember(this.ValueMember) == m_strDataTable)
                        this.ValueMember = this.ValueMember.Substring(m_strDataTable.Length + 1);
                }
            }
            finally
            {
                m_bRebinding = false;
            }
        }

        private static string TableOfMember(string member)
        {
            int iDot = member == null ? -1 : member.LastIndexOf('.');
            return iDot > 0 ? member.Substring(0, iDot) : null;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < this.Items.Count)
            {
                object objItem = this.Items[e.Index];
                Rectangle rcText = e.Bounds;
                ComboItem objComboItem = objItem as ComboItem;
                if (objComboItem != null && this.Images != null && objComboItem.ImageIndex >= 0 && objComboItem.ImageIndex < this.Images.Images.Count)
                {
                    Image imgItem = this.Images.Images[objComboItem.ImageIndex];
                    int iSide = Math.Min(e.Bounds.Height - 2, this.Images.ImageSize.Height);
                    e.Graphics.DrawImage(imgItem, new Rectangle(e.Bounds.X + 1, e.Bounds.Y + (e.Bounds.Height - iSide) / 2, iSide, iSide));
                    rcText.X += iSide + 3;
                    rcText.Width -= iSide + 3;
                }
                TextRenderer.DrawText(e.Graphics, this.GetItemText(objItem), e.Font, rcText, e.ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}

namespace DevComponents.Editors
{
    /// <summary>
    /// An entry of a combo box: a text and an optional image index.
    /// </summary>
    public class ComboItem : Component
    {
        private string m_strText = "";
        private int m_iImageIndex = -1;

        public string Text
        {
            get { return m_strText; }
            set { m_strText = value ?? ""; }
        }

        public int ImageIndex
        {
            get { return m_iImageIndex; }
            set { m_iImageIndex = value; }
        }

        public override string ToString()
        {
            return m_strText;
        }
    }
}
