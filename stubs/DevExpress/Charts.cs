// Stand-in for DevExpress.Xpf.Charts: the 2D line chart of the lock transmission dialog (diagram,
// axes with constant lines, legend, line series and their points).
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    public class ChartElement : FrameworkContentElement
    {
    }

    public class SeriesPoint : ChartElement
    {
        public object Argument { get; set; }
        public double Value { get; set; }
    }

    public class Series : ChartElement
    {
        public ObservableCollection<SeriesPoint> Points { get; set; } = new ObservableCollection<SeriesPoint>();
    }

    public class LineSeries2D : Series
    {
    }

    public class ConstantLineTitle : ChartElement
    {
        public object Content { get; set; }
    }

    public class ConstantLine : ChartElement
    {
        public object Value { get; set; }
        public ConstantLineTitle Title { get; set; }
    }

    public class Axis2D : ChartElement
    {
    }

    public class AxisX2D : Axis2D
    {
    }

    public class AxisY2D : Axis2D
    {
        public ObservableCollection<ConstantLine> ConstantLinesInFront { get; } = new ObservableCollection<ConstantLine>();
    }

    public class Diagram : ChartElement
    {
    }

    [ContentProperty("Series")]
    public class XYDiagram2D : Diagram
    {
        public AxisX2D AxisX { get; set; }
        public AxisY2D AxisY { get; set; }
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
    }

    public class Legend : ChartElement
    {
        public bool Visible { get; set; } = true;

        public bool GetVisible()
        {
            return Visible;
        }

        public void SetVisible(bool visible)
        {
            Visible = visible;
        }
    }

    public class ChartControl : Control
    {
        public Diagram Diagram { get; set; }
        public Legend Legend { get; set; }

        /// <summary>
        /// Empty in this stub; DevExpress's ChartControl reloads and redraws its data here.
        /// </summary>
        public void UpdateData()
        {
        }
    }
}
