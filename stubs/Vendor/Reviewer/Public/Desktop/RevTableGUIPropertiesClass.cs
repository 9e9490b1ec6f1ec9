// Stand-in for the reviewer library's display properties of the reviewer table: held, nothing is drawn.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Reviewer.Public.Desktop
{
    public class RevTableGUIPropertiesClass : IRevTableGUIProperties
    {
        public string DefinitionQuery { get; set; }
        public IPropertySet TableGUIProperties { get; set; }
    }
}
