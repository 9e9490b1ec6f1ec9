// Stand-in for the host's RelationshipRule coclass interface (geodatabase): "new RelationshipRule()" creates a RelationshipRuleClass.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComImport, Guid("D8A0C2E4-7B5F-4E91-A3D6-1F8B0E2C4A67"), CoClass(typeof(RelationshipRuleClass))]
    public interface RelationshipRule : IRelationshipRule
    {
    }
}
