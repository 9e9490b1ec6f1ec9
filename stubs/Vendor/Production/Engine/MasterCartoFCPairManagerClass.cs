// Stand-in for the vendor framework's master/cartographic feature class pair manager: each feature class X of the
// production database whose cartographic copy X_C exists forms a pair; a pair is found by either class.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class MasterCartoFCPairManagerClass : IMasterCartoFCPairManager, IMasterCartoFCPairDictionary
    {
        private readonly List<IMasterCartoFCPair> m_pairs = new List<IMasterCartoFCPair>();

        public void Initialize(IWorkspace ipWorkspace, bool blnRefresh)
        {
            m_pairs.Clear();
            IEnumDatasetName ipNames = ipWorkspace.get_DatasetNames(esriDatasetType.esriDTAny);
            List<string> names = new List<string>();
            for (IDatasetName ipName = ipNames.Next(); ipName != null; ipName = ipNames.Next())
            {
                if (ipName.Type == esriDatasetType.esriDTFeatureDataset)
                {
                    IEnumDatasetName ipSubsets = ipName.SubsetNames;
                    for (IDatasetName ipSubset = ipSubsets.Next(); ipSubset != null; ipSubset = ipSubsets.Next())
                        names.Add(ipSubset.Name);
                }
                else if (ipName.Type == esriDatasetType.esriDTFeatureClass)
                {
                    names.Add(ipName.Name);
                }
            }
            foreach (string sName in names)
            {
                string sCarto = names.Find(n => string.Equals(n, sName + "_C", StringComparison.OrdinalIgnoreCase));
                if (sCarto != null)
                {
                    IFeatureWorkspace ipFeatureWorkspace = (IFeatureWorkspace)ipWorkspace;
                    m_pairs.Add(new Pair(ipFeatureWorkspace.OpenFeatureClass(sName), ipFeatureWorkspace.OpenFeatureClass(sCarto)));
                }
            }
        }

        public IMasterCartoFCPairDictionary GetMasterCartoFCPairDictionary()
        {
            return this;
        }

        public IMasterCartoFCPair GetByFC(IFeatureClass ipFeatureClass)
        {
            string sName = ((IDataset)ipFeatureClass).Name;
            return m_pairs.Find(p => string.Equals(((IDataset)p.MasterFeatureClass).Name, sName, StringComparison.OrdinalIgnoreCase)
                                  || string.Equals(((IDataset)p.CartoFeatureClass).Name, sName, StringComparison.OrdinalIgnoreCase));
        }

        private class Pair : IMasterCartoFCPair
        {
            public Pair(IFeatureClass ipMaster, IFeatureClass ipCarto)
            {
                MasterFeatureClass = ipMaster;
                CartoFeatureClass = ipCarto;
            }

            public IFeatureClass MasterFeatureClass { get; private set; }
            public IFeatureClass CartoFeatureClass { get; private set; }
        }
    }
}
