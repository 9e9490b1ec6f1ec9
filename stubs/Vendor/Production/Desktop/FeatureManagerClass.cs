// Stand-in for the vendor framework's feature manager window: the rows it was handed to list.
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Desktop
{
    public class FeatureManagerClass : IFeatureManager
    {
        /// <summary>The rows the feature manager lists.</summary>
        public List<IRow> Rows { get; } = new List<IRow>();

        public void AddSelectedRows(ICursor ipCursor)
        {
            if (ipCursor == null)
                return;
            IRow ipRow;
            while ((ipRow = ipCursor.NextRow()) != null)
                Rows.Add(ipRow);
        }
    }
}
