using System;
using System.Collections.Generic;
using System.Globalization;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables
{
    /// <summary>
    /// Reads typed values from rows and finds the indices of named fields.
    /// </summary>
    public static class SummaryTableUtilities
    {
        /// <summary>
        /// Returns the value of the field at <paramref name="iFieldIndex"/> as <typeparamref name="T"/>;
        /// a null value, or a missing field (index below zero), gives <paramref name="oDefaultValue"/>
        /// (or the type's default when that is null), converted to <typeparamref name="T"/>.
        /// </summary>
        public static T GetValue<T>(IRow ipRow, int iFieldIndex, object oDefaultValue = null)
        {
            object oValue = (ipRow == null || iFieldIndex < 0) ? null : ipRow.get_Value(iFieldIndex);
            if (oValue == null || oValue is DBNull)
            {
                if (oDefaultValue == null)
                {
                    return default(T);
                }
                // The default is converted like a value: callers give 0 for a double.
                oValue = oDefaultValue;
            }
            if (oValue is T)
            {
                return (T)oValue;
            }
            Type targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (targetType.IsEnum)
            {
                return (T)Enum.ToObject(targetType, Convert.ToInt32(oValue, CultureInfo.InvariantCulture));
            }
            return (T)Convert.ChangeType(oValue, targetType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the index of each named field, keyed by the name as given. A field that is not
        /// found throws when <paramref name="bThrowIfMissing"/> is set, and is otherwise kept with
        /// index -1.
        /// </summary>
        public static Dictionary<string, int> GetFieldIndices(IFields ipFields, IEnumerable<string> fieldNames, bool bThrowIfMissing)
        {
            Dictionary<string, int> indices = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (string sFieldName in fieldNames)
            {
                int iIndex = ipFields.FindField(sFieldName);
                if (iIndex < 0 && bThrowIfMissing)
                {
                    throw new ArgumentException(sFieldName);
                }
                indices[sFieldName] = iIndex;
            }
            return indices;
        }
    }
}
