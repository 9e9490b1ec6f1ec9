// Stand-in for the host's DEFeatureClassType (geodatabase): the data type of feature class parameters.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("2C4E6A8D-0F3B-4D57-B9EB-4E6A8D0F2B73")]
    public class DEFeatureClassType : IGPDataType
    {
        public string Name { get { return "DEFeatureClassType"; } }
        public string DisplayName { get { return "Feature Class"; } }

        public IGPValue CreateValue(string text)
        {
            DEFeatureClass v = new DEFeatureClass();
            v.SetAsText(text);
            return v;
        }
    }
}
