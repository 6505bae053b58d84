/*
 * Plain data classes that describe grid geometry per building level for export. A GridLevelOutput
 * carries a level name and elevation plus a MultiGridOutput and a GridOutput. Each GridOutput
 * splits its curves into line, arc and ellipse lists. Every curve carries a label name, a
 * LabelSide and its endpoints. MultiGrid is a separate GridResult subclass that holds child grids.
 */
using log4net;
using System.Collections.Generic;

namespace Exporter
{
    public class GridLevelOutput
    {
        public string LevelName { get; set; }
        public double LeveElevation { get; set; }
        public MultiGridOutput MultiGridOutput { get; set; }
        public GridOutput GridOutput { get; set; }
    }
    public class MultiGridOutput
    {
        /// <summary>
        /// Each entry groups several curves under one label, with the member curves in its own
        /// GridOutput.
        /// </summary>
        public List<MultiGridS> MultiGridS { get; set; }
    }
    public class MultiGridS
    {
        public string LabelName { get; set; }
        public LabelSide LabelSide { get; set; }
        public GridOutput GridOutput { get; set; }
    }
    /// <summary>
    /// None of the lists has an initializer, so any of them stays null until a producer assigns it.
    /// </summary>
    public class GridOutput
    {
        public List<GridLineOutput> Line { get; set; }
        public List<GridArcOutput> Arc { get; set; }
        public List<GridEllipseOutput> Ellipse { get; set; }
    }
    public class GridLineOutput
    {
        public string LabelName { get; set; }
        public LabelSide LabelSide { get; set; }
        public XY StartPoint { get; set; }
        public XY EndPoint { get; set; }
    }
    public class GridArcOutput
    {
        public string LabelName { get; set; }
        public LabelSide LabelSide { get; set; }
        /// <summary>
        /// An arc is stored both as center, radius and angles and as explicit endpoints, and this
        /// class does not derive one form from the other.
        /// </summary>
        public double Radius { get; set; }
        public XY CenterPoint { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public XY StartPoint { get; set; }
        public XY EndPoint { get; set; }
    }
    public class GridEllipseOutput
    {
        public string LabelName { get; set; }
        public LabelSide LabelSide { get; set; }
        /// <summary>
        /// Separate X and Y radii let the same shape hold unequal axes.
        /// </summary>
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public XY CenterPoint { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public XY StartPoint { get; set; }
        public XY EndPoint { get; set; }
    }
    class MultiGrid : GridResult
    {
        /// <summary>
        /// Passes every argument unchanged to GridResult and leaves Grids null.
        /// </summary>
        public MultiGrid(string labelName, gridType type, LabelSide labelSide, bool isCyclic)
            : base(labelName, type, labelSide, isCyclic)
        {
        }

        public List<GridResult> Grids { get; set; }
    }
}
