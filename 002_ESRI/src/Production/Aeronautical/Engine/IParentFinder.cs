using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Finds the parent (master) row of a child (chart) row.
    /// </summary>
    [ComVisible(true)]
    [Guid("FEC847C1-3EDF-4998-8FB8-0C258DDD1FFD")]
    public interface IParentFinder
    {
        void SetChildren(ISelectionSet selectionSet, ITrackCancel trackCancel);
        pltsParentFinderResult GetParent(IRow childRow, out IRow parentRow);
        void ClearChildren();
    }
}
