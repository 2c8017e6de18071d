// Stand-in for the bar items of the DevComponents.DotNetBar toolkit: BaseItem, CheckBoxItem,
// ComboBoxItem, DockContainerItem and TabItem, with the collection that holds them. An item that
// appears on a toolbar Bar is shown through a real Windows Forms control it owns (a CheckBox for
// CheckBoxItem, a drop-down ComboBox for ComboBoxItem); the Bar places those controls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// The items of a Bar or the sub items of an item. The owner hears of every item added.
    /// </summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly Action<BaseItem> m_fnItemAdded;

        internal SubItemsCollection(Action<BaseItem> itemAdded)
        {
            m_fnItemAdded = itemAdded;
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem objItem in items)
                this.Add(objItem);
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            if (m_fnItemAdded != null)
                m_fnItemAdded(item);
        }
    }

    public class BaseItem : Component
    {
        private string m_strText = "";
        private bool m_bEnabled = true;
        private bool m_bVisible = true;
        private eItemAlignment m_eItemAlignment = eItemAlignment.Near;
        private readonly SubItemsCollection m_colSubItems = new SubItemsCollection(null);

        public event EventHandler Click;

        public string Name { get; set; }
        public bool CanCustomize { get; set; }
        public bool ShowSubItems { get; set; }
        public SubItemsCollection SubItems { get { return m_colSubItems; } }

        public string Text
        {
            get { return m_strText; }
            set
            {
                m_strText = value ?? "";
                UpdateHostControl();
            }
        }

        public bool Enabled
        {
            get { return m_bEnabled; }
            set
            {
                m_bEnabled = value;
                UpdateHostControl();
            }
        }

        public bool Visible
        {
            get { return m_bVisible; }
            set
            {
                m_bVisible = value;
                UpdateHostControl();
            }
        }

        public eItemAlignment ItemAlignment
        {
            get { return m_eItemAlignment; }
            set
            {
                m_eItemAlignment = value;
                UpdateHostControl();
            }
        }

        /// <summary>
        /// The control that shows this item on a toolbar, or null for items without one.
        /// </summary>
        internal virtual Control HostControl
        {
            get { return null; }
        }

        /// <summary>
        /// Copies the item's state onto its control and lets the owning Bar place it again.
        /// </summary>
        protected virtual void UpdateHostControl()
        {
            Control ctlHost = this.HostControl;
            if (ctlHost == null) return;
            ctlHost.Enabled = m_bEnabled;
            ctlHost.Visible = m_bVisible;
            if (ctlHost.Parent != null)
                ctlHost.Parent.PerformLayout();
        }

        protected void OnClick(EventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }
    }

    /// <summary>
    /// A check box on a toolbar. A user click toggles Checked and then raises Click with the
    /// item as sender; setting Checked from code raises nothing.
    /// </summary>
    public class CheckBoxItem : BaseItem
    {
        private readonly CheckBox m_chkBox = new CheckBox();

        public CheckBoxItem()
        {
            m_chkBox.AutoSize = true;
            m_chkBox.Click += new EventHandler(CheckBoxClick);
        }

        public bool Checked
        {
            get { return m_chkBox.Checked; }
            set { m_chkBox.Checked = value; }
        }

        public CheckState CheckState
        {
            get { return m_chkBox.CheckState; }
            set { m_chkBox.CheckState = value; }
        }

        public Color TextColor { get; set; }

        internal override Control HostControl
        {
            get { return m_chkBox; }
        }

        protected override void UpdateHostControl()
        {
            m_chkBox.Text = this.Text;
            base.UpdateHostControl();
        }

        private void CheckBoxClick(object sender, EventArgs e)
        {
            OnClick(e);
        }
    }

    /// <summary>
    /// A drop-down list on a toolbar. SelectedIndexChanged is raised with the item as sender.
    /// </summary>
    public class ComboBoxItem : BaseItem
    {
        private readonly ComboBox m_cboBox = new ComboBox();

        public event EventHandler SelectedIndexChanged;

        public ComboBoxItem()
        {
            m_cboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cboBox.SelectedIndexChanged += new EventHandler(ComboSelectedIndexChanged);
        }

        public int ComboWidth
        {
            get { return m_cboBox.Width; }
            set { m_cboBox.Width = value; }
        }

        public int DropDownHeight
        {
            get { return m_cboBox.DropDownHeight; }
            set { m_cboBox.DropDownHeight = value; }
        }

        public int ItemHeight
        {
            get { return m_cboBox.ItemHeight; }
            set { m_cboBox.ItemHeight = value; }
        }

        public ComboBox.ObjectCollection Items
        {
            get { return m_cboBox.Items; }
        }

        public int SelectedIndex
        {
            get { return m_cboBox.SelectedIndex; }
            set { m_cboBox.SelectedIndex = value; }
        }

        internal override Control HostControl
        {
            get { return m_cboBox; }
        }

        private void ComboSelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, e);
        }
    }

    /// <summary>
    /// The body of a dock bar: its Bar fills the body with Control.
    /// </summary>
    public class DockContainerItem : BaseItem
    {
        public Control Control { get; set; }
    }

    /// <summary>
    /// A tab of a TabControl; AttachedControl is the TabControlPanel shown for it.
    /// </summary>
    public class TabItem : BaseItem
    {
        public TabItem(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public Control AttachedControl { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
    }
}
