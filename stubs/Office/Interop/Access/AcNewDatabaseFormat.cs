// Stand-in for Office Access interop's new database formats.
namespace Microsoft.Office.Interop.Access
{
    public enum AcNewDatabaseFormat
    {
        acNewDatabaseFormatAccess2002 = 10
    }
}
