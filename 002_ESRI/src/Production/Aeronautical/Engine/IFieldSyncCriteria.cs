/*
 * Declares paired include and exclude operations over two field-name lists. Each list is exposed
 * as an IFieldCollection, and add, remove, index-of and get-by-index are mirrored for both sides.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Synchronization criteria for included and excluded field names.
    /// </summary>
    [ComVisible(true)]
    [Guid("D6F8DAB0-61E1-44A3-8A9F-F04A1D9FC4C9")]
    public interface IFieldSyncCriteria
    {
        IFieldCollection IncludedFieldNames { get; }
        IFieldCollection ExcludedFieldNames { get; }
        bool AddIncludedFieldName(string field);
        bool AddExcludedFieldName(string field);
        bool RemoveIncludedFieldName(string field);
        bool RemoveExcludedFieldName(string field);
        /// <summary>
        /// Returns the int position that the get-by-index methods take.
        /// </summary>
        int IndexOfIncludedFieldName(string field);
        int IndexOfExcludedFieldName(string field);
        string GetIncludedFieldName(int index);
        string GetExcludedFieldName(int index);
    }
}
