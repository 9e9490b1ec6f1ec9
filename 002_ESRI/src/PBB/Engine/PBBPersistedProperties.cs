/*
 * Holds four chart settings and converts them to and from an ArcGIS IPropertySet. GetProperties
 * writes all four keys, and the IPropertySet constructor reads them back, casting each to its
 * type. PBBMinimaRemarkLayout reads the two row index arrays to decide which remarks to leave out.
 */
using System;
using ESRI.ArcGIS.esriSystem;

namespace PBB.Engine
{
    /// <summary>
    /// This is the main class that will keep track of any manual modifications to the chart that need to be persisted in the class property.
    /// Currently this includes manually adjusted rows, the missed approach split, and vertical drawing adjustments to the chart.
    /// </summary>
    public class PBBPersistedProperties
    {
        private const String m_c_PlanViewRowIndicesKey = "PlanViewRowIndices";
        private const String m_c_HiddenRowIndicesKey = "HiddenRowIndices";
        private const String m_c_MissedApproachSplitKey = "MissedApproachSplit";
        private const String m_c_HeightOverrideKey = "HeightOverride";

        public PBBPersistedProperties()
        {
            // Defaults: no hidden or plan view rows, and -1 for the split and the height override.
            PlanViewRowIndices = null;
            HiddenRowIndices = null;
            MissedApproachSplit = -1;
            HeightOverride = -1;
        }

        public PBBPersistedProperties(IPropertySet properties)
        {
            // A null set returns before any assignment, so the properties keep their type
            // defaults: null arrays and 0 for both numbers.
            if (properties == null)
            {
                return;
            }


            object propertyValue = properties.GetProperty(m_c_HiddenRowIndicesKey);
            // A stored value must be an int array or the cast throws; null means no rows.
            HiddenRowIndices = propertyValue == null ? null : (int[])propertyValue;
            propertyValue = properties.GetProperty(m_c_PlanViewRowIndicesKey);
            PlanViewRowIndices = propertyValue == null ? null : (int[])propertyValue;

            propertyValue = properties.GetProperty(m_c_MissedApproachSplitKey);
            MissedApproachSplit = propertyValue == null ? -1 : (int)propertyValue;

            propertyValue = properties.GetProperty(m_c_HeightOverrideKey);
            // A null height override reads as 0, while a null split reads as -1.
            HeightOverride = propertyValue == null ? 0 : (double)propertyValue;
        }

        public IPropertySet GetProperties()
        {
            IPropertySet properties = new PropertySetClass();
            // Null arrays are written too, so every key is present in the returned set.
            properties.SetProperty(m_c_HiddenRowIndicesKey, HiddenRowIndices);
            properties.SetProperty(m_c_PlanViewRowIndicesKey, PlanViewRowIndices);
            properties.SetProperty(m_c_MissedApproachSplitKey, MissedApproachSplit);
            properties.SetProperty(m_c_HeightOverrideKey, HeightOverride);

            return properties;
        }

        public int[] HiddenRowIndices { get; set; }

        public int[] PlanViewRowIndices { get; set; }

        public int MissedApproachSplit { get; set; }

        public double HeightOverride { get; set; }
    }
}
