// Stand-in for the vendor framework's row extension: a typed field value, or the default when the value is null.
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public static class RowExtensions
    {
        public static T GetValue<T>(this IRow ipRow, int iIndex, T oDefault)
        {
            object oValue = iIndex < 0 ? null : ipRow.get_Value(iIndex);
            if (oValue == null || oValue is DBNull)
                return oDefault;
            if (oValue is T)
                return (T)oValue;
            return (T)Convert.ChangeType(oValue, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>A typed field value (the type's default when the value is null).</summary>
        public static T GetValue<T>(this IRow ipRow, int iIndex)
        {
            return GetValue(ipRow, iIndex, default(T));
        }

        /// <summary>A typed field value, or the default (which may be null) when the value is null.</summary>
        public static T GetValue<T>(this IRow ipRow, int iIndex, object oDefault)
        {
            object oValue = iIndex < 0 ? null : ipRow.get_Value(iIndex);
            if (oValue == null || oValue is DBNull)
                return oDefault == null ? default(T) : (T)oDefault;
            return GetValue(ipRow, iIndex, default(T));
        }
    }
}
