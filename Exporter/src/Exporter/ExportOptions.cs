/*
 * Holds export settings as plain properties: two flags and the integer ExportLOD.
 */
using Autodesk.Revit.DB;

namespace Exporter
{
    public class ExportOptions
    {
        public bool ExportLines { get; set; }

        public bool UseRenderAppearance { get; set; }

        public int ExportLOD { get; set; }
    }
}
