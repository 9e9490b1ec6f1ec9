// Stand-in for the vendor product catalog's PCat identifier: the names of an entry and its parents, and its path (the MAPID of a chart).
namespace ESRI.Production.Engine
{
    public class PCatIDClass : IPCatID
    {
        public PCatIDClass(string sPath, string sClassName, string sSeriesName, string sProductName, string sInstanceName)
        {
            Path = sPath;
            ClassName = sClassName;
            SeriesName = sSeriesName;
            ProductName = sProductName;
            InstanceName = sInstanceName;
        }

        public string Path { get; private set; }
        public string ClassName { get; private set; }
        public string SeriesName { get; private set; }
        public string ProductName { get; private set; }
        public string InstanceName { get; private set; }

        /// <summary>Whether the other ID names the same entry (the same path).</summary>
        public bool Compare(IPCatID other)
        {
            return other != null && string.Equals(Path, other.Path, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The level of the entry, from the names its ID holds.</summary>
        public pcatEntryLevel EntryLevel
        {
            get
            {
                if (!string.IsNullOrEmpty(InstanceName)) return pcatEntryLevel.pcatEntryLevelInstance;
                if (!string.IsNullOrEmpty(ProductName)) return pcatEntryLevel.pcatEntryLevelProduct;
                if (!string.IsNullOrEmpty(SeriesName)) return pcatEntryLevel.pcatEntryLevelSeries;
                if (!string.IsNullOrEmpty(ClassName)) return pcatEntryLevel.pcatEntryLevelClass;
                return pcatEntryLevel.pcatEntryLevelSolution;
            }
        }
    }
}
