/*
 * Data shapes for material information: a string-keyed material table and a JSON-mapped object
 * whose color lists are grouped by category.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Visual;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;
using log4net;

namespace Exporter
{
    public class MaterialDatabase
    {
        /// <summary>
        /// Tuple items are unnamed, so callers read the XYZ, float and two strings by position.
        /// </summary>
        public Dictionary<string, Tuple<XYZ, float, string, string>> materials;
    }

    public class MaterialJsonEntity
    {
        public MaterialColor[] Metal { get; set; }
        public MaterialColor[] Water { get; set; }
        public MaterialColor[] SolidGlass { get; set; }
        public MaterialColor[] WaterColor { get; set; }
    }

    public class MaterialColor
    {
        /// <summary>
        /// id is a double, like the r, g and b channels.
        /// </summary>
        public double id { get; set; }
        public double r { get; set; }
        public double g { get; set; }
        public double b { get; set; }
    }
}
