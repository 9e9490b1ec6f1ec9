/*
 * Wraps an open feature class together with cached column positions for a list of field names and
 * a flag telling whether its geometry carries Z values. It can be built from the feature class
 * itself, or from any table in the same workspace plus a feature class name. Both constructors end
 * in SetProperties, which fills all three properties together, so a built object never has only
 * some of them set.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    internal class SUAFeatureClass
    {
        public IFeatureClass FeatureClass { get; private set; }
        public Dictionary<string, int> Indices { get; private set; }
        public bool IsZAware { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ipSourceTable"></param>
        /// <param name="sFCName"></param>
        /// <param name="oFieldNames"></param>
        public SUAFeatureClass(ITable ipSourceTable, string sFCName, string[] oFieldNames)
        {
            // The source table serves only to reach its workspace; a table that is not an IDataset
            // leaves pDataSet null and the next line throws.
            IDataset pDataSet = ipSourceTable as IDataset;

            IFeatureWorkspace pFeatureWorkspace = pDataSet.Workspace as IFeatureWorkspace;

            SetProperties(WorkspaceUtilities.Workspace_OpenFeatureClass(pDataSet.Workspace, sFCName), oFieldNames);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ipSourceFC"></param>
        /// <param name="oFieldNames"></param>
        public SUAFeatureClass(IFeatureClass ipSourceFC, string[] oFieldNames)
        {
            SetProperties(ipSourceFC, oFieldNames);
        }

        /// <summary>
        /// Sets the properties.
        /// </summary>
        /// <param name="ipFC"></param>
        /// <param name="oFieldNames"></param>
        private void SetProperties(IFeatureClass ipFC, string[] oFieldNames)
        {
            this.FeatureClass = ipFC;
            // Indices are looked up once here so callers can read row values by name without
            // calling FindField for every row.
            this.Indices = WorkspaceUtilities.GetFieldIndices(FeatureClass.Fields, oFieldNames, true);
            this.IsZAware = GeodatabaseUtilities.FeatureClass_IsZAware(ipFC);
        }

        /// <summary>
        /// Returns the field indices.
        /// </summary>
        /// <param name="ipFC"></param>
        /// <param name="oFieldNames"></param>
        /// <returns></returns>
        private Dictionary<string, int> GetIndices(IFeatureClass ipFC, string[] oFieldNames)
        {
            Dictionary<string, int> oIndices = new Dictionary<string, int>();
            foreach (string sFieldName in oFieldNames)
            {
                // FindField gives -1 for a name the class lacks, and a name listed twice just
                // writes the same entry again.
                oIndices[sFieldName] = ipFC.FindField(sFieldName);
            }

            return oIndices;
        }
    }
}
