// Stand-in for the host's GPStringType (geodatabase): the data type of string parameters.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("6A8C0E2B-4D7F-4B9B-9D2F-8C0E2B4D6FB7")]
    public class GPStringTypeClass : IGPDataType
    {
        public string Name { get { return "GPStringType"; } }
        public string DisplayName { get { return "String"; } }

        public IGPValue CreateValue(string text)
        {
            GPStringClass v = new GPStringClass();
            v.SetAsText(text);
            return v;
        }
    }
}
