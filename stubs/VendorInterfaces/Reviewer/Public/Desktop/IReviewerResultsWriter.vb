' Stand-in for the reviewer library's desktop writer of results to a session.
Imports System.Runtime.InteropServices

Namespace ESRI.Reviewer.Public.Desktop
    <ComImport, Guid("61F6377D-8151-4FC2-9E34-262A528BEE24"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IReviewerResultsWriter
        Sub Initialize(ByVal pApp As Global.ESRI.ArcGIS.Framework.AppRef)
        Function WriterReviewerResults(ByVal pSession As Global.ESRI.Reviewer.Public.Engine.IRevSession, ByVal pResults As Global.ESRI.Reviewer.Public.Engine.IRevResultEnum, ByVal b1 As Boolean, ByVal b2 As Boolean, ByVal b3 As Boolean, ByVal b4 As Boolean, ByVal eContext As Global.ESRI.Reviewer.Public.Engine.reviewerResultsContext) As Global.ESRI.Production.Engine.IPLTSProcessingErrorCollection
    End Interface
End Namespace
