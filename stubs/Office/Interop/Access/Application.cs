// Stand-in for Office Access interop's Application coclass interface.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Access
{
    /// <summary>
    /// Only five members of the real Access Application interface are declared in this stub.
    /// </summary>
    [ComImport, Guid("979364E2-6C54-4443-9FA9-15BCE4C19B6E"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        DoCmd DoCmd { get; }
        void NewCurrentDatabase(string filepath, AcNewDatabaseFormat FileFormat);
        void OpenCurrentDatabase(string filepath);
        void CloseCurrentDatabase();
        void Quit(AcQuitOption Option);
    }
}
