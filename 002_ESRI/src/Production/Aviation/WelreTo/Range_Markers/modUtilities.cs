/*
 * Range-marker helpers: one strips any dotted prefix from a dataset name, and the other replaces a
 * polyline reference with a clone of a segment collection. Both catch exceptions and report them
 * through ExceptionHandler.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.Range_Markers
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("CB780253-E747-443D-9650-517C1CAD857A")]
    public class modUtilities
    {
        public const short GWL_HWNDPARENT = -8;


        public static string RemoveOwnerFromDatasetName(string DatasetName)
        {
            try
            {
                // Splitting on '.' keeps only the last part when one is present, so
                // "OWNER.Table" yields "Table" and "A.B.C" yields "C"; a name with no dot comes
                // back unchanged.
                string[] DatasetNameStrings = DatasetName.Split(".".ToCharArray());

                if (DatasetNameStrings.Length > 1)
                    return DatasetNameStrings[DatasetNameStrings.Length - 1];
                else
                    return DatasetNameStrings[0];
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex);
            }
            // Reached only after an exception, for example when DatasetName is null, so callers
            // get an empty string instead of an error.
            return string.Empty;
        }

        /// <summary>
        /// IClone.Clone makes a new copy, so later edits to pRing do not affect pSegColl. The copy
        /// must be castable to IPolyline3; if the cast or clone fails, pRing keeps its prior value.
        /// </summary>
        public static void SetInnerOuterRings(ISegmentCollection pSegColl, ref IPolyline3 pRing)
        {
            try
            {
                IClone clone;
                IClone pTempClone = (IClone)pSegColl;
                clone = pTempClone.Clone();
                pRing = (IPolyline3)clone;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex);
            }
        }
    }
}
