' Stand-in for the host's IZipArchive interface (system library).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("5EE84C32-500C-4150-8B4F-10585BFD593B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IZipArchive
        Sub CreateArchive(ArchiveName As String)
        Sub OpenArchive(ArchiveName As String)
        Sub AddFile(FileName As String)
        Sub Extract(OutputDir As String)
        Sub ExtractFile(FileName As String, OutputDir As String)
        Sub CloseArchive()
    End Interface
End Namespace
