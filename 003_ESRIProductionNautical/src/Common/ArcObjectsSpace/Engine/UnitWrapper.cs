/*
 * Describes a measurement unit with display names, an esriUnits value and a numeric value, and
 * supplies the list of linear units to choose from. Equality depends only on Unit and Value. A
 * wrapper built elsewhere can therefore be matched back to the instance held in a list through
 * GetExactUnitWrapper.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine
{
    public sealed class UnitWrapper
    {
        public String FullName
        {
            get; private set;
        }

        public String ShortName
        {
            get; private set;
        }

        public esriUnits Unit
        {
            get; private set;
        }

        public Double Value
        {
            get; private set;
        }

        /// <summary>
        /// The shorter constructors default ShortName to an empty string and Value to 1.
        /// </summary>
        public UnitWrapper(String fullName, esriUnits unit)
            : this(fullName, "", unit, 1)
        {
        }

        public UnitWrapper(String fullName, String shortName, esriUnits unit)
            : this(fullName, shortName, unit, 1)
        {
        }

        public UnitWrapper(String fullName, esriUnits unit, Double value)
            : this(fullName, "", unit, value)
        {
        }

        public UnitWrapper(String fullName, String shortName, esriUnits unit, Double value)
        {
            Value = value;
            FullName = fullName;
            ShortName = shortName;
            Unit = unit;
        }

        public override Boolean Equals(Object obj)
        {
            if (!(obj is UnitWrapper))
            {
                return false;
            }

            UnitWrapper unitWrapper = (UnitWrapper)obj;
            // Names are ignored, so two wrappers with the same unit and value are equal even when
            // their captions differ.
            return unitWrapper.Unit == Unit && unitWrapper.Value == Value;
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

        public override String ToString()
        {
            return FullName;
        }

        /// <summary>
        /// Builds a new list of ten units on each call, all with value 1 and empty short names,
        /// with captions taken from the resource strings.
        /// </summary>
        public static IEnumerable<UnitWrapper> GetLineUnit()
        {
            return new List<UnitWrapper>
            {
                new UnitWrapper(Properties.Resources.MillimetersUnitCaption, esriUnits.esriMillimeters),
                new UnitWrapper(Properties.Resources.CentimetersUnitCaption, esriUnits.esriCentimeters),
                new UnitWrapper(Properties.Resources.MetersUnitCaption, esriUnits.esriMeters),
                new UnitWrapper(Properties.Resources.KilometersUnitCaption, esriUnits.esriKilometers),
                new UnitWrapper(Properties.Resources.FeetUnitCaption, esriUnits.esriFeet),
                new UnitWrapper(Properties.Resources.InchesUnitCaption, esriUnits.esriInches),
                new UnitWrapper(Properties.Resources.YardsUnitCaption, esriUnits.esriYards),
                new UnitWrapper(Properties.Resources.NauticalMilesUnitCaption, esriUnits.esriNauticalMiles),
                new UnitWrapper(Properties.Resources.MilesUnitCaption, esriUnits.esriMiles),
                new UnitWrapper(Properties.Resources.PointsUnitCaption, esriUnits.esriPoints)
            };
        }

        /// <summary>
        /// Returns the first entry with the same Unit and Value, which is the list's own instance,
        /// or null when none matches. For example, a new meters wrapper with value 1 checked
        /// against GetLineUnit() returns that list's meters entry, while one with value 2 returns
        /// null.
        /// </summary>
        public static UnitWrapper GetExactUnitWrapper(IEnumerable<UnitWrapper> unitWrappers, UnitWrapper unitWrapper)
        {
            foreach (var wrapper in unitWrappers)
            {
                if (wrapper.Unit == unitWrapper.Unit && wrapper.Value == unitWrapper.Value)
                {
                    return wrapper;
                }
            }

            return null;
        }
    }
}
