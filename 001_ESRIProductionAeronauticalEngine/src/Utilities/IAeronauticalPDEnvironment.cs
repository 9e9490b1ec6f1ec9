using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// The aeronautical component of a production database environment.
    /// </summary>
    [ComVisible(true)]
    [Guid("C505E4A1-BC30-4309-B489-9B427C5FCA46")]
    public interface IAeronauticalPDEnvironment
    {
        IElementCatalogManager ElementCatalogManager { get; }
    }
}
