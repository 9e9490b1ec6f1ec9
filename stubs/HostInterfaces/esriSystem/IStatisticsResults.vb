' Stand-in for the host's IStatisticsResults interface (system): the results of a statistics run.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("319B61DE-D08D-43D1-A0E8-0F9148070C19"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStatisticsResults
        ReadOnly Property Minimum As Double
        ReadOnly Property Maximum As Double
    End Interface
End Namespace
