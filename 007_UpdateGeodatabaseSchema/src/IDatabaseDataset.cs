/*
 * Declares a contract for objects exposing a settable geodatabase dataset type.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;



namespace UpdateGeodatabaseSchema
{
    public interface IDatabaseDataset
    {
        ESRI.ArcGIS.Geodatabase.esriDatasetType DatasetType { get; set; }
    }

}
