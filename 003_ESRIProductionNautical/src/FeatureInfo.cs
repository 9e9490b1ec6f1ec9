/*
 * Holds the identity of one feature: its id string, its feature class name and an integer OID. The
 * id and class name can be changed after construction, but the OID is set only by the constructor.
 */
namespace ESRI.Production.Nautical
{
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), Guid("24E24D82-8E49-4447-BDB1-FDAF4D17B44D"), ComVisible(true)]
    public class FeatureInfo : IFeatureInfo
    {
        private string m_sFeatureId;
        private string m_sFeatureClassName;

        public FeatureInfo(string sFeatureId, string sFeatureClassName, int intOID)
        {
            this.m_sFeatureId = sFeatureId;
            this.m_sFeatureClassName = sFeatureClassName;
            this.OID = intOID;
        }

        public string FeatureId
        {
            get
            {
                return this.m_sFeatureId;
            }
            set
            {
                this.m_sFeatureId = value;
            }
        }

        public string FeatureClassName
        {
            get
            {
                return this.m_sFeatureClassName;
            }
            set
            {
                this.m_sFeatureClassName = value;
            }
        }

        public int OID { get; private set; }
    }
}
