// Stands in for the WinGrapth charting library: the same chart types under the names the program uses,
// joined to the ZedGraph package (5.2.1), which does the drawing.
using System.Drawing;
using ZedGraph;

namespace WinGrapth
{
    /// <summary>Symbol shapes, in ZedGraph's order (None = 12).</summary>
    public enum SymbolType
    {
        Square, Diamond, Triangle, Circle, XCross, Plus, Star, TriangleDown, HDash, VDash, UserDefined, Default, None
    }

    public class Fill : ZedGraph.Fill
    {
        public Fill(Color color1, Color color2, float angle) : base(color1, color2, angle) { }
    }

    public class PointPairList : ZedGraph.PointPairList
    {
    }

    public class LineItem : ZedGraph.LineItem
    {
        public LineItem(string label, IPointList points, Color color, SymbolType symbolType)
            : base(label, points, color, (ZedGraph.SymbolType)symbolType) { }
    }

    public class GraphPane : ZedGraph.GraphPane
    {
        public LineItem AddCurve(string label, IPointList points, Color color, SymbolType symbolType)
        {
            LineItem curve = new LineItem(label, points, color, symbolType);
            CurveList.Add(curve);
            return curve;
        }
    }

    public class WinGraphControl : ZedGraphControl
    {
        public WinGraphControl()
        {
            GraphPane = new GraphPane();
        }

        /// <summary>
        /// The chart's pane. A new pane is sized to the control at once, since ZedGraph leaves a
        /// replaced pane at its default size until the next resize.
        /// </summary>
        public new GraphPane GraphPane
        {
            get { return base.GraphPane as GraphPane; }
            set
            {
                base.GraphPane = value;
                if (value != null)
                    value.Rect = ClientRectangle;
            }
        }
    }
}
