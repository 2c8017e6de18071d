// Stand-in for the style objects of the DevComponents.DotNetBar toolkit: ItemStyle (PanelEx.Style),
// ColorEx, ElementStyle (GroupPanel.Style, LabelX.BackgroundStyle, TextBoxX.Border) and the
// tab colour scheme. They only hold the values the designer code writes; nothing is drawn from
// them. The owning controls expose them as get-only live instances, because the designer code
// writes through them (x.Style.BackColor1.ColorSchemePart = ...).
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public class ColorEx
    {
        public Color Color { get; set; }
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    public class ItemStyle
    {
        private readonly ColorEx m_clrBack1 = new ColorEx();
        private readonly ColorEx m_clrBack2 = new ColorEx();
        private readonly ColorEx m_clrBorder = new ColorEx();
        private readonly ColorEx m_clrFore = new ColorEx();

        public StringAlignment Alignment { get; set; }
        public ColorEx BackColor1 { get { return m_clrBack1; } }
        public ColorEx BackColor2 { get { return m_clrBack2; } }
        public ColorEx BorderColor { get { return m_clrBorder; } }
        public ColorEx ForeColor { get { return m_clrFore; } }
        public eBorderType Border { get; set; }
        public eBorderSide BorderSide { get; set; }
        public int GradientAngle { get; set; }
    }

    public class ElementStyle
    {
        public string Class { get; set; }
        public bool WordWrap { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public int BorderTopWidth { get; set; }
        public int CornerDiameter { get; set; }
        public eCornerType CornerType { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
    }

    public class TabColorScheme
    {
        public Color TabBackground { get; set; }
        public Color TabBackground2 { get; set; }
        public Color TabItemBackground { get; set; }
        public Color TabItemBackground2 { get; set; }
        public Color TabItemBorder { get; set; }
        public Color TabItemBorderDark { get; set; }
        public Color TabItemBorderLight { get; set; }
        public Color TabItemHotBackground { get; set; }
        public Color TabItemHotBackground2 { get; set; }
        public Color TabItemHotBorder { get; set; }
        public Color TabItemHotBorderLight { get; set; }
        public Color TabItemHotText { get; set; }
        public Color TabItemSelectedBackground { get; set; }
        public Color TabItemSelectedBackground2 { get; set; }
        public Color TabItemSelectedBorder { get; set; }
        public Color TabItemSelectedText { get; set; }
        public Color TabItemText { get; set; }
        public Color TabPanelBackground { get; set; }
        public Color TabPanelBackground2 { get; set; }
    }
}
