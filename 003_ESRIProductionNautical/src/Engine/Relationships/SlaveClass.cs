/*
 * Carries one related feature with its identifier and the names used to show it, as a read-only
 * COM object: the constructor sets every value, and the private setters keep them from changing
 * afterward.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A slave feature found by the relationship manager, with the names it is shown by.
    /// </summary>
    [ComVisible(true), Guid("9B45873F-999F-4A7A-9D04-F94C94F9A781"), ClassInterface(ClassInterfaceType.None)]
    public class SlaveClass : ISlave
    {
        /// <summary>
        /// Arguments are stored as given, with no check for null or empty values.
        /// </summary>
        public SlaveClass(string sNOID, IFeature ipFeature, string sFeatureClassName, string sDisplayName, string sSecondaryName)
        {
            NOID = sNOID;
            Feature = ipFeature;
            FeatureClassName = sFeatureClassName;
            DisplayName = sDisplayName;
            SecondaryName = sSecondaryName;
        }

        public string NOID { get; private set; }

        public IFeature Feature { get; private set; }

        public string FeatureClassName { get; private set; }

        public string DisplayName { get; private set; }

        public string SecondaryName { get; private set; }
    }
}
