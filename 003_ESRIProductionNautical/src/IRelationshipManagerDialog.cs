/*
 * Declares a COM interface, reached only through IUnknown, whose one member is a parameterless
 * Initialize call.
 */
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The relationship manager window.
    /// </summary>
    [Guid("4CC20577-F628-43F9-AF1E-EC877C4E6814")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRelationshipManagerDialog
    {
        void Initialize();
    }
}
