// Stand-in for the host's catalog browse filters (catalog): what they share. A filter says which catalog
// objects a browse dialog shows (folders and geodatabases always, to browse through) and which can be chosen.
using System.IO;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
    public abstract class GxFilterBase : IGxObjectFilter
    {
        public abstract string Name { get; }
        public abstract string Description { get; }

        /// <summary>True for what the filter lets the user choose.</summary>
        protected abstract bool Chooses(IGxObject o);

        public virtual bool CanDisplayObject(IGxObject o)
        {
            return o is IGxFolder || o is IGxDatabase || Chooses(o) || (o is IGxDataset && ((IGxDataset)o).Type == esriDatasetType.esriDTFeatureDataset);
        }

        public virtual bool CanChooseObject(IGxObject o, ref esriDoubleClickResult result)
        {
            return o != null && Chooses(o);
        }

        public virtual bool CanSaveObject(IGxObject Location, string newObjectName, ref bool objectAlreadyExists)
        {
            objectAlreadyExists = Location != null && (File.Exists(Path.Combine(Location.FullName, newObjectName ?? "")) || Directory.Exists(Path.Combine(Location.FullName, newObjectName ?? "")));
            return Location is IGxFolder;
        }
    }
}
