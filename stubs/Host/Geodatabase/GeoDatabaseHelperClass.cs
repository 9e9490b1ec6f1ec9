// Stand-in for the host's GeoDatabaseHelper coclass (geodatabase): adds OID arrays to and removes them
// from selection sets.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("5D7F9B1C-3E4A-4C86-A0D2-7F9B1C3E5A40")]
    public class GeoDatabaseHelperClass : GeoDatabaseHelper, IGeoDatabaseBridge2
    {
        public void AddList(ISelectionSet SelectionSet, ref int[] OIDList)
        {
            if (OIDList == null) return;
            foreach (int id in OIDList) SelectionSet.Add(id);
        }

        public void RemoveList(ISelectionSet SelectionSet, ref int[] OIDList)
        {
            if (OIDList == null || OIDList.Length == 0) return;
            SelectionSet.RemoveList(OIDList.Length, ref OIDList[0]);
        }
    }
}
