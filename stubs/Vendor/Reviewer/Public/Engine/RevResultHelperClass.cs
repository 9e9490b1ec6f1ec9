// Stand-in for the reviewer library's result helper: records the origin (table, ObjectID, subtype) and shape of the
// resource feature, and the notes, in the result's properties.
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Reviewer.Public.Engine
{
    public class RevResultHelperClass : IRevResultHelper, RevResultHelper
    {
        public void AddFeatureResultProperties(IRevResult pResult, IGeometry pGeometry, IRevResource pResource)
        {
            IObject ipObject = pResource == null ? null : pResource.Resource as IObject;
            if (ipObject != null)
            {
                pResult.ResultProperties.SetProperty("ORIGINTABLE", ((IDataset)ipObject.Class).Name);
                pResult.ResultProperties.SetProperty("OBJECTID", ipObject.OID);
            }
            if (pGeometry != null)
                pResult.ResultProperties.SetProperty("SHAPE", pGeometry);
        }

        public void PutNotes(IRevResult pResult, string sNotes)
        {
            pResult.ResultProperties.SetProperty("NOTES", sNotes);
        }
    }
}
