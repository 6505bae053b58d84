/*
 * Plain data classes that describe Revit grid curves projected to two-dimensional points.
 * ExportGrid holds the inputs for an export (a Revit Document, a units value, an output path and a
 * location point). GridResult carries what every grid shares: label, curve kind, label side,
 * cyclic flag, level name and elevation. Each subclass adds the geometry for one curve kind.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Newtonsoft.Json;


namespace Exporter
{
    /// <summary>
    /// All members are public fields with no constructor, so the caller must assign every one
    /// before use.
    /// </summary>
    public class ExportGrid
    {
        public Document m_document;
        public double units;
        public string outPath;
        public List<double> locationPoint;
    }

    /// <summary>
    /// Points have only X and Y, so any Z coordinate of the source geometry is not stored in these
    /// results.
    /// </summary>
    public class XY
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class GridResult
    {
        /// <summary>
        /// Only the four shared identity values are set here; LevelName stays null and
        /// LeveElevation stays 0 until assigned afterwards.
        /// </summary>
        public GridResult(string labelName, gridType type, LabelSide labelSide, bool isCyclic)
        {
            LabelName = labelName;
            GridType = type;
            LabelSide = labelSide;
            IsCyclic = isCyclic;
        }

        public gridType GridType { get; set; }
        public string LabelName { get; set; }
        public LabelSide LabelSide { get; set; }
        public bool IsCyclic { get; set; }
        public string LevelName { get; set; }
        public double LeveElevation { get; set; }
    }

    public class GridLine : GridResult
    {
        public GridLine(string labelName, gridType type, LabelSide labelSide, bool isCyclic)
            : base(labelName, type, labelSide, isCyclic)
        {
        }

        public XY StartPoint { get; set; }
        public XY EndPoint { get; set; }
    }

    internal class GridArc : GridResult
    {
        public GridArc(string labelName, gridType type, LabelSide labelSide, bool isCyclic)
            : base(labelName, type, labelSide, isCyclic)
        {
        }

        public double Radius { get; set; }
        public XY CenterPoint { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public XY StartPoint { get; set; }
        public XY EndPoint { get; set; }
    }

    internal class GridEllipse : GridResult
    {
        public GridEllipse(string labelName, gridType type, LabelSide labelSide, bool isCyclic)
            : base(labelName, type, labelSide, isCyclic)
        {
        }

        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public XY CenterPoint { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }
        public XY StartPoint { get; set; }
        public XY EndPoint { get; set; }
    }

    internal class GridHermiteSpline : GridResult
    {
        public GridHermiteSpline(string labelName, gridType type, LabelSide labelSide, bool isCyclic)
            : base(labelName, type, labelSide, isCyclic)
        {
        }

        public List<XY> ControlPoints { get; set; }
        /// <summary>
        /// DoubleArray is the Revit API collection type, so this property holds a Revit object
        /// rather than a plain .NET list.
        /// </summary>
        public DoubleArray Parameters { get; set; }
        public List<XY> Tangents { get; set; }
        public bool IsPeriodic { get; set; }
    }

    internal class GridNurbSpline : GridResult
    {
        public GridNurbSpline(string labelName, gridType type, LabelSide labelSide, bool isCyclic)
            : base(labelName, type, labelSide, isCyclic)
        {
        }

        public List<XY> ControlPoints { get; set; }
        public int Degree { get; set; }
        /// <summary>
        /// Knots and Weights use Revit's DoubleArray, the same as the Hermite parameters above.
        /// </summary>
        public DoubleArray Knots { get; set; }
        public DoubleArray Weights { get; set; }
        public bool IsRational { get; set; }
        public bool IsClosed { get; set; }
    }

    internal class GridCylindricalHelix : GridResult
    {
        public GridCylindricalHelix(string labelName, gridType type, LabelSide labelSide, bool isCyclic)
            : base(labelName, type, labelSide, isCyclic)
        {
        }

        /// <summary>
        /// The helix is stored only as a list of tessellated points, not as radius or pitch values.
        /// </summary>
        public List<XY> Tessellate { get; set; }
        public bool IsRightHand { get; set; }
    }

    /// <summary>
    /// Nothing ties a gridType value to the subclass built with it, because every constructor
    /// accepts any value. Callers must pass the kind that matches the object they create.
    /// </summary>
    public enum gridType
    {
        Line,
        Arc,
        Ellipse,
        HermiteSpline,
        NurbSpline,
        CylindricalHelix,
        MultiGrid
    }

    public enum LabelSide
    {
        Start,
        End
    }
}
