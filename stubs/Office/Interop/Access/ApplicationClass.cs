// Stand-in for Office Access interop's application: it can be created, but every call fails, as no Access engine
// is available on this machine.
namespace Microsoft.Office.Interop.Access
{
    public class ApplicationClass : Application
    {
        public DoCmd DoCmd { get { return new DoCmd(); } }

        public void NewCurrentDatabase(string filepath, AcNewDatabaseFormat FileFormat)
        {
            throw AccessNotAvailable.Error("NewCurrentDatabase");
        }

        public void OpenCurrentDatabase(string filepath)
        {
            throw AccessNotAvailable.Error("OpenCurrentDatabase");
        }

        public void CloseCurrentDatabase()
        {
            throw AccessNotAvailable.Error("CloseCurrentDatabase");
        }

        public void Quit(AcQuitOption Option)
        {
        }
    }
}
