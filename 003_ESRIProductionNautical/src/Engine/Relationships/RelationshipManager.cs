using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The coclass interface of RelationshipManagerClass: creating it creates the class.
    /// </summary>
    [ComImport, Guid("9B65906E-1182-4421-A8C2-E66C1003FF0F"), CoClass(typeof(RelationshipManagerClass))]
    public interface RelationshipManager : IRelationshipManager
    {
    }
}
