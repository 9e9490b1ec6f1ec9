' Stand-in for the host's esriTopologyParent structure (geodatabase): a feature a topology element belongs to.
Namespace ESRI.ArcGIS.Geodatabase
    Public Structure esriTopologyParent
        Public m_pFC As IFeatureClass
        Public m_FID As Integer
    End Structure
End Namespace
