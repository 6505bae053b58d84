// Stand-in for Revit's API (Autodesk.Revit.DB): units and their conversion from Revit's internal
// units (feet, square feet, cubic feet, radians).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum UnitType
    {
        UT_Number,
        UT_Length,
        UT_Area,
        UT_Volume,
        UT_Angle
    }

    public enum DisplayUnitType
    {
        DUT_DECIMAL_FEET,
        DUT_METERS,
        DUT_CENTIMETERS,
        DUT_MILLIMETERS,
        DUT_METERS_CENTIMETERS,
        DUT_SQUARE_METERS,
        DUT_CUBIC_METERS,
        DUT_DECIMAL_DEGREES
    }

    public enum DisplayUnit
    {
        IMPERIAL,
        METRIC
    }

    public enum DecimalSymbol
    {
        Dot,
        Comma
    }

    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits)
        {
            DisplayUnits = displayUnits;
        }

        public DisplayUnitType DisplayUnits { get; set; }
    }

    public class FormatValueOptions
    {
        internal FormatOptions formatOptions;

        public void SetFormatOptions(FormatOptions formatOptions)
        {
            this.formatOptions = formatOptions;
        }
    }

    /// <summary>
    /// A project's units: the length unit from the model file.
    /// </summary>
    public class Units
    {
        private readonly Dictionary<UnitType, FormatOptions> formats = new Dictionary<UnitType, FormatOptions>();

        internal Units(DisplayUnitType lengthUnits)
        {
            formats[UnitType.UT_Length] = new FormatOptions(lengthUnits);
        }

        public DecimalSymbol DecimalSymbol { get; set; }

        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            // Only the length format is stored, so any other unit type throws KeyNotFoundException
            // here, whereas Revit returns format options for every unit type.
            return formats[unitType];
        }
    }

    public static class UnitUtils
    {
        private static readonly Dictionary<DisplayUnitType, double> perInternalUnit = new Dictionary<DisplayUnitType, double>
        {
            { DisplayUnitType.DUT_DECIMAL_FEET, 1 },
            { DisplayUnitType.DUT_METERS, 0.3048 },
            { DisplayUnitType.DUT_CENTIMETERS, 30.48 },
            { DisplayUnitType.DUT_MILLIMETERS, 304.8 },
            { DisplayUnitType.DUT_METERS_CENTIMETERS, 0.3048 },
            { DisplayUnitType.DUT_SQUARE_METERS, 0.3048 * 0.3048 },
            { DisplayUnitType.DUT_CUBIC_METERS, 0.3048 * 0.3048 * 0.3048 },
            { DisplayUnitType.DUT_DECIMAL_DEGREES, 180 / Math.PI }
        };

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value * perInternalUnit[displayUnit];
        }
    }

    public class FamilyParameter
    {
        public Definition Definition { get; internal set; }
    }

    /// <summary>
    /// A family type's values for its family parameters, in internal units.
    /// </summary>
    public class FamilyType
    {
        internal readonly Dictionary<FamilyParameter, double> values = new Dictionary<FamilyParameter, double>();

        public string AsValueString(FamilyParameter familyParameter)
        {
            // Returns the raw internal-unit number as invariant text with no unit sign, whereas
            // Revit formats the value in the document's display units.
            return values[familyParameter].ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
