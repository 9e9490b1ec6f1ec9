' Stand-in for the host's IArchivableObject interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("77385AF8-4DAD-4A49-AED3-D6D51318E586"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IArchivableObject
        ''' <summary>
        ''' There is no DisableArchiving or IsArchiving here, unlike the library's interface.
        ''' </summary>
        Sub EnableArchiving(ArchiveName As IDatasetName, ArchiveFields As IFields, MaintainExisting As Boolean)
    End Interface
End Namespace
