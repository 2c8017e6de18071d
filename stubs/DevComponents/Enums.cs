// Stand-in for the enumerations of the DevComponents.DotNetBar toolkit (namespaces
// DevComponents.DotNetBar and DevComponents.DotNetBar.Rendering). Only the values the program
// refers to are declared, plus a default value where a control needs one to tell "not set".
using System;

namespace DevComponents.DotNetBar
{
    public enum eColorSchemePart
    {
        None,
        BarBackground,
        BarBackground2,
        BarDockedBorder,
        ItemHotBorder,
        ItemHotText,
        ItemPressedBorder,
        ItemPressedText,
        ItemText,
        PanelBackground,
        PanelBackground2,
        PanelBorder,
        PanelText
    }

    public enum eDotNetBarStyle
    {
        Office2003,
        Office2007,
        VS2005
    }

    public enum eStyleBorderType
    {
        None,
        Solid
    }

    public enum eStyleTextAlignment
    {
        Near,
        Center
    }

    public enum eBorderType
    {
        None,
        SingleLine,
        Raised
    }

    [Flags]
    public enum eBorderSide
    {
        None = 0,
        Left = 1,
        Right = 2,
        Bottom = 4
    }

    public enum eShortcut
    {
        None,
        F1,
        CtrlA,
        CtrlC,
        CtrlV,
        CtrlX,
        CtrlY,
        CtrlZ,
        Del,
        Ins
    }

    public enum eItemAlignment
    {
        Near,
        Far
    }

    public enum eCornerType
    {
        Square,
        Rounded
    }

    public enum eLayoutType
    {
        Toolbar,
        DockContainer
    }

    public enum eOrientation
    {
        Horizontal,
        Vertical
    }

    public enum eGrabHandleStyle
    {
        None,
        Caption
    }

    public enum eTabStripStyle
    {
        Office2007Document
    }

    public enum eTabStripAlignment
    {
        Top
    }

    public enum eTabLayoutType
    {
        FixedWithNavigationBox
    }

    public enum eProgressItemType
    {
        Standard,
        Marquee
    }

    public enum eDockSide
    {
        None,
        Top
    }
}

namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2007ColorScheme
    {
        Blue,
        Black
    }
}
