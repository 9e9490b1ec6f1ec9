// Stand-in for the reviewer library's administration of the reviewer tables: the table display properties are
// an empty property set (nothing is drawn).
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Reviewer.Public.Desktop
{
    public class RevAdminTableManagerClass : IRevAdminTableManager
    {
        public IPropertySet GetTableGUIProperties(IWorkspace pWorkspace, int lTablePropertiesID)
        {
            return new PropertySetClass();
        }
    }
}
