// Stand-in for the host ADF's Converter (local connection): turns .NET drawing types into the OLE types the host's
// symbols take.
using stdole;

namespace ESRI.ArcGIS.ADF.Connection.Local
{
    public static class Converter
    {
        public static IFontDisp ToStdFont(System.Drawing.Font font)
        {
            return new StdFontClass
            {
                Name = font.Name,
                Size = (decimal)font.SizeInPoints,
                Bold = font.Bold,
                Italic = font.Italic,
                Underline = font.Underline
            };
        }
    }
}
