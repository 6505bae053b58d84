/*
 * Turns Revit parameter values into display values in meters, square meters, cubic meters or
 * decimal degrees, each paired with a unit sign. Family parameters are converted to numbers, while
 * project parameters and family-type values are formatted as text by Revit's AsValueString. Two
 * private lookups map a unit type to a display unit, and a third maps that display unit to its
 * sign. Any unsupported unit type is reported through BimGis.Say and then handled as length in
 * meters.
 */
using System.IO.Compression;

using Autodesk.Revit.DB;

using Exporter;

namespace GL
{
    public class Utility
    {
        public static Units units;

        /// <summary>
        /// Only length, area, volume and angle parameters are converted, for example 10 internal
        /// feet of length give 3.048 and "m". Any other type yields a display value of 1 and an
        /// empty sign, not the input value.
        /// </summary>
        internal static void GetFamilyParameterUnitTypeInfo(FamilyParameter familyParam,
            double value, out double lastDispValue, out string lastUnitSign)
        {
            ParameterType paramType = familyParam.Definition.ParameterType;
            if (ParameterType.Length == paramType ||
                ParameterType.Area == paramType ||
                ParameterType.Volume == paramType ||
                ParameterType.Angle == paramType)
            {
                var unitType = GetStandardDisplayUnitType(familyParam.Definition.UnitType);
                lastDispValue = UnitUtils.ConvertFromInternalUnits(value, unitType);
                lastUnitSign = GetDisplayUnitTypeSign(unitType);
                return;
            }
            lastDispValue = 1;
            lastUnitSign = "";
        }

        /// <summary>
        /// The value comes back as text from AsValueString, forced into the standard display unit,
        /// so the object out value is a string, not a number. The sign is taken from the same
        /// display unit, so it matches the text.
        /// </summary>
        internal static void GetParameterUnitTypeInfo(Parameter param,
            out object lastDispValue, out string lastUnitSign)
        {
            var valueType = param.Definition.UnitType;
            var dispUnitType = GetStandardDisplayUnitType(valueType);
            var fmtOpt = new FormatOptions(dispUnitType);
            FormatValueOptions opts = new FormatValueOptions();
            opts.SetFormatOptions(fmtOpt);
            lastDispValue = param.AsValueString(opts);
            lastUnitSign = GetDisplayUnitTypeSign(dispUnitType);
        }

        /// <summary>
        /// No format options are passed here, unlike the Parameter overload. The sign still comes
        /// from the standard display unit table.
        /// </summary>
        internal static void GetParameterUnitTypeInfo(FamilyType familyType, FamilyParameter fp,
            out object lastDispValue, out string lastUnitSign)
        {
            lastDispValue = familyType.AsValueString(fp);
            var valueType = fp.Definition.UnitType;
            var dispUnitType = GetStandardDisplayUnitType1(valueType);
            lastUnitSign = GetDisplayUnitTypeSign(dispUnitType);
        }

        /// <summary>
        /// Maps a unit type to the display unit used for conversion and formatting. Types other
        /// than angle, length, area and volume are reported and fall back to meters.
        /// </summary>
        static DisplayUnitType GetStandardDisplayUnitType(
          UnitType a)
        {
            switch (a)
            {
                case UnitType.UT_Angle:
                    {
                        return DisplayUnitType.DUT_DECIMAL_DEGREES;
                    }

                case UnitType.UT_Length:
                    {
                        return DisplayUnitType.DUT_METERS_CENTIMETERS;
                    }

                case UnitType.UT_Area:
                    {
                        return DisplayUnitType.DUT_SQUARE_METERS;
                    }

                case UnitType.UT_Volume:
                    {
                        return DisplayUnitType.DUT_CUBIC_METERS;
                    }

                default:
                    {
                        BimGis.Say($"Parameter type {a.ToString()} not supported.");
                        return DisplayUnitType.DUT_METERS_CENTIMETERS;
                    }
            }
        }

        /// <summary>
        /// Same mapping and fallback as GetStandardDisplayUnitType; it is used by the family-type
        /// overload.
        /// </summary>
        static DisplayUnitType GetStandardDisplayUnitType1(
          UnitType a)
        {
            switch (a)
            {
                case UnitType.UT_Angle:
                    {
                        return DisplayUnitType.DUT_DECIMAL_DEGREES;
                    }

                case UnitType.UT_Length:
                    {
                        return DisplayUnitType.DUT_METERS_CENTIMETERS;
                    }

                case UnitType.UT_Area:
                    {
                        return DisplayUnitType.DUT_SQUARE_METERS;
                    }

                case UnitType.UT_Volume:
                    {
                        return DisplayUnitType.DUT_CUBIC_METERS;
                    }

                default:
                    {
                        BimGis.Say($"Parameter type {a.ToString()} not supported.");
                        return DisplayUnitType.DUT_METERS_CENTIMETERS;
                    }
            }
        }

        /// <summary>
        /// Gives the symbol for the four display units the lookups can return. Any other display
        /// unit gives an empty string.
        /// </summary>
        static string GetDisplayUnitTypeSign(
          DisplayUnitType a)
        {
            switch (a)
            {
                case DisplayUnitType.DUT_DECIMAL_DEGREES:
                    {
                        return "°";
                    }

                case DisplayUnitType.DUT_METERS_CENTIMETERS:
                    {
                        return "m";
                    }

                case DisplayUnitType.DUT_SQUARE_METERS:
                    {
                        return "m²";
                    }

                case DisplayUnitType.DUT_CUBIC_METERS:
                    {
                        return "m³";
                    }

                default:
                    {
                        return "";
                    }
            }
        }
    }

}
