using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// The element catalog of the aeronautical production database: which chart elements show
    /// which feature values (for change detection).
    /// </summary>
    [ComVisible(true)]
    [Guid("BC99A374-E545-4B15-A751-132D126B7F99")]
    public interface IElementCatalogManager
    {
        void AddEntry(string strProductid, string strGFID, string strFieldName, string strTableName, string strElementName, aeroCDElementType eElementType);

        /// <summary>Saves the entries added.</summary>
        void Store();
    }
}
