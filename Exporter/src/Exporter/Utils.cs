using Autodesk.Revit.DB;

namespace Exporter
{
    public static class Utils
    {
        /// <summary>
        /// The project information's "Guid" parameter, or null when the project has none.
        /// </summary>
        public static string GetProjectGuid(Document doc)
        {
            Parameter guid = doc.ProjectInformation.LookupParameter("Guid");
            return guid == null ? null : guid.AsString();
        }

        /// <summary>
        /// The project's length unit: "feet", "centimeters", "meters", "millimeters", or the display
        /// unit's own name for any other.
        /// </summary>
        public static string GetUnitsToStr(Document doc)
        {
            DisplayUnitType length = doc.GetUnits().GetFormatOptions(UnitType.UT_Length).DisplayUnits;
            switch (length)
            {
                case DisplayUnitType.DUT_DECIMAL_FEET:
                    return "feet";
                case DisplayUnitType.DUT_CENTIMETERS:
                    return "centimeters";
                case DisplayUnitType.DUT_METERS:
                    return "meters";
                case DisplayUnitType.DUT_MILLIMETERS:
                    return "millimeters";
                default:
                    return length.ToString();
            }
        }
    }
}
