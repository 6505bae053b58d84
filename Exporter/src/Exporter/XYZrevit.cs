using Autodesk.Revit.DB;

namespace Exporter
{
    /// <summary>
    /// 坐标数据类XYZrevit
    /// </summary>
    public class XYZrevit
    {
        /// <summary>
        /// X
        /// </summary>
        public double X;
        /// <summary>
        /// Y
        /// </summary>
        public double Y;
        /// <summary>
        /// Z
        /// </summary>
        public double Z;

        /// <summary>
        /// 转化为坐标类型
        /// </summary>
        internal XYZrevit(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>
        /// 转化为坐标类型
        /// </summary>
        internal XYZrevit(XYZ point)
        {
            // Copies the three components, so no reference to the XYZ is kept; values stay in
            // Revit internal units with no conversion.
            this.X = point.X;
            this.Y = point.Y;
            this.Z = point.Z;
        }
    }
}
