/*
 * Holds a read-only snapshot of one bearing annotation row: its ShowIt flag, linked feature ID,
 * map ID and object ID, plus the name of the annotation class the caller read it from. All values
 * are set once in the constructor, and the property setters are private.
 */
using System.Collections.Generic;

using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;

namespace ESRI.Production.Aviation.WelreTo
{
    public class BearingAnnoRow
    {
        private aeroShowIt m_showIt;
        public aeroShowIt Show_It
        {
            get
            {
                return m_showIt;
            }
            private set
            {
                m_showIt = value;
            }
        }

        private string m_strMapId;
        public string MapId
        {
            get
            {
                return m_strMapId;
            }
            private set
            {
                m_strMapId = value;
            }
        }

        private int m_iOID;
        public int OID
        {
            get
            {
                return m_iOID;
            }
            private set
            {
                m_iOID = value;
            }
        }

        private int m_iFeatureID;
        public int FeatureID
        {
            get
            {
                return m_iFeatureID;
            }
            private set
            {
                m_iFeatureID = value;
            }
        }

        private string m_strAnnotationClassName;
        public string AnnotationClassName
        {
            get
            {
                return m_strAnnotationClassName;
            }
            private set
            {
                m_strAnnotationClassName = value;
            }
        }

        /// <summary>
        /// Field indexes come from oDicFields by name, so it must contain ShowIt, FeatureID and
        /// MapID; unlike ATSAnnoHiderRow there is no validity test, so every row yields an object.
        /// </summary>
        public BearingAnnoRow(IRow ipRow, Dictionary<string, int> oDicFields, string strFeatureClassName)
        {
            Show_It = (aeroShowIt)SummaryTableUtilities.GetValue<int>(ipRow, oDicFields["ShowIt"], -1);
            FeatureID = SummaryTableUtilities.GetValue<int>(ipRow, oDicFields["FeatureID"]);
            MapId = SummaryTableUtilities.GetValue<string>(ipRow, oDicFields["MapID"]);
            OID = ipRow.OID;
            AnnotationClassName = strFeatureClassName;
        }
    }
}
