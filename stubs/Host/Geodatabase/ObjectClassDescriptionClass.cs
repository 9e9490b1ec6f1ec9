// Stand-in for the host's ObjectClassDescription coclass (geodatabase): the fields a new table needs (OBJECTID).
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("9F1B3D5E-7A2C-4E08-82D4-1B3D5E7A9C62")]
    public class ObjectClassDescriptionClass : IObjectClassDescription
    {
        public virtual IFields RequiredFields
        {
            get
            {
                FieldsClass f = new FieldsClass();
                f.AddField(FieldClass.Make("OBJECTID", esriFieldType.esriFieldTypeOID, 4));
                return f;
            }
        }

        public UID InstanceCLSID { get { return null; } }
        public UID ClassExtensionCLSID { get { return null; } }
    }
}
