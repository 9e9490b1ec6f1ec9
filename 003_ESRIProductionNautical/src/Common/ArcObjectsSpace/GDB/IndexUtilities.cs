using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.GDB
{
    /// <summary>
    /// Finds the positions of an object class's fields.
    /// </summary>
    public class IndexUtilities
    {
        private readonly IObjectClass m_ipObjectClass;

        public IndexUtilities(IObjectClass ipObjectClass)
        {
            m_ipObjectClass = ipObjectClass;
        }

        /// <summary>The field's index, or -1 when the class has no such field.</summary>
        public int GetIndexForField(string sFieldName)
        {
            return m_ipObjectClass.FindField(sFieldName);
        }
    }
}
