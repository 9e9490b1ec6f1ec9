using ESRI.ArcGIS.ArcMapUI;

namespace ESRI.Production.Nautical
{
  public sealed partial class RelationshipManagerDockableWindow
  {
    /// <summary>
    /// Stops listening to the document's new/open events; the dialog listens to them from then on.
    /// </summary>
    private void UnwireUpDocumentEvents()
    {
      IDocumentEvents_Event docEvents = _mxDoc as IDocumentEvents_Event;
      if (docEvents != null)
      {
        docEvents.NewDocument -= OnDocumentChange;
        docEvents.OpenDocument -= OnDocumentChange;
      }
      _mxDoc = null;
    }
  }
}
