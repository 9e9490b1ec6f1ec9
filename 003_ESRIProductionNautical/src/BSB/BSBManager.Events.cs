using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;

namespace ESRI.Production.Nautical.BSB
{
    /// <summary>
    /// The event wiring of the BSB manager: the document's new/open events and the deletions on
    /// the page layout of the current document.
    /// </summary>
    internal partial class BSBManager
    {
        private IDocumentEvents_Event m_ipDocumentEvents;
        private IActiveViewEvents_Event m_ipActiveViewEvents;

        /// <summary>
        /// The cast result is kept so the same object can be unsubscribed later. A document that
        /// does not expose document events leaves the field null, and then no handler is attached.
        /// </summary>
        private void AttachToDocumentEvents()
        {
            m_ipDocumentEvents = Application.Document as IDocumentEvents_Event;
            if (m_ipDocumentEvents != null)
            {
                m_ipDocumentEvents.NewDocument += OnNewDocument;
                m_ipDocumentEvents.OpenDocument += OnOpenDocument;
            }
        }

        private void DetachFromDocumentEvents()
        {
            if (m_ipDocumentEvents != null)
            {
                m_ipDocumentEvents.NewDocument -= OnNewDocument;
                m_ipDocumentEvents.OpenDocument -= OnOpenDocument;
                // Clearing the field makes a second detach do nothing and lets attach be called
                // again.
                m_ipDocumentEvents = null;
            }
        }

        private void AttachToActiveViewEvents()
        {
            // Only deletions on the page layout are heard. The hard cast throws when the document
            // is not an IMxDocument, while the layout cast only yields null.
            m_ipActiveViewEvents = ((IMxDocument)Application.Document).PageLayout as IActiveViewEvents_Event;
            if (m_ipActiveViewEvents != null)
            {
                m_ipActiveViewEvents.ItemDeleted += OnItemDeleted;
            }
        }

        private void DetachFromActiveViewEvents()
        {
            if (m_ipActiveViewEvents != null)
            {
                m_ipActiveViewEvents.ItemDeleted -= OnItemDeleted;
                m_ipActiveViewEvents = null;
            }
        }
    }
}
