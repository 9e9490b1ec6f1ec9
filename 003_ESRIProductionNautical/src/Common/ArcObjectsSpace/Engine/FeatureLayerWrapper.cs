/*
 * Wraps a feature layer so it can be listed and compared by name, and exposes the layer's table,
 * workspace, rows and row counts. Instances come only from CreateInstance, which returns null for
 * a null layer, and row lookups are handed to CartoUtility.FindRows.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical.Common.Utilities;

namespace ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine
{
    public class FeatureLayerWrapper
    {
        public IFeatureLayer FeatureLayer { get; set; }
        IMap _map;

        private FeatureLayerWrapper()
        {
        }

        public static FeatureLayerWrapper CreateInstance(IFeatureLayer featureLayer)
        {
            if (featureLayer == null) return null;
            
            var wrapper = new FeatureLayerWrapper {FeatureLayer = featureLayer};

            return wrapper;
        }


        public string Name
        {
            get { return FeatureLayer.Name; }
        }

        public object Item
        {
            get { return FeatureLayer; }
        }

        public ITable Table
        {
            // The layer's feature class serves both as the table and, cast to IDataset, as the
            // source of Workspace.
            get { return (ITable)FeatureLayer.FeatureClass; }
        }

        public IWorkspace Workspace
        {
            get { return ((IDataset)FeatureLayer.FeatureClass).Workspace; }
        }

        public IEnumerable<IRow> GetRows(IQueryFilter filter, bool useSelection = false)
        {
            return CartoUtility.FindRows(FeatureLayer, filter, useSelection);
        }
        
        public int RowCount
        {
            // A null filter counts every row in the table, not just the selected ones.
            get { return Table.RowCount(null); }
        }

        public int SelectedRowCount 
        {
            get { return ((IFeatureSelection)FeatureLayer).SelectionSet.Count; }
        }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            // Two wrappers are equal when their layer names match, even if they wrap different
            // layers.
            return obj is FeatureLayerWrapper && ToString() == obj.ToString();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
