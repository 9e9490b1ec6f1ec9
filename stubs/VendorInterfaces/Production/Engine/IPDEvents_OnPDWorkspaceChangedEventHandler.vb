' Stand-in for the vendor framework's IPDEvents_OnPDWorkspaceChangedEventHandler delegate (the production database changed).
Namespace ESRI.Production.Engine
    Public Delegate Sub IPDEvents_OnPDWorkspaceChangedEventHandler()
End Namespace
