' Stand-in for the host's IGraphicsContainerSelect interface (Carto).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Carto
    <ComImport, Guid("EE02210A-6D25-49AB-A157-0C99A115D744"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicsContainerSelect
        Sub SelectElement(Element As IElement)
        Sub SelectElements(Elements As IEnumElement)
        Sub SelectAllElements()
        Sub UnselectElement(Element As IElement)
        Sub UnselectElements(Elements As IEnumElement)
        Sub UnselectAllElements()
        ReadOnly Property ElementSelectionCount As Integer
        ReadOnly Property SelectedElements As IEnumElement
        ReadOnly Property SelectedElement(Index As Integer) As IElement
        Function ElementSelected(Element As IElement) As Boolean
        ReadOnly Property DominantElement As IElement
    End Interface
End Namespace
