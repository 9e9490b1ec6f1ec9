// Stand-in for the host's GPDoubleType (geodatabase): the data type of double parameters.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("4E6A8C0F-2B5D-4F79-9B0D-6A8C0F2B4D95")]
    public class GPDoubleType : IGPDataType
    {
        public string Name { get { return "GPDoubleType"; } }
        public string DisplayName { get { return "Double"; } }

        public IGPValue CreateValue(string text)
        {
            GPDouble v = new GPDouble();
            v.SetAsText(text);
            return v;
        }
    }
}
