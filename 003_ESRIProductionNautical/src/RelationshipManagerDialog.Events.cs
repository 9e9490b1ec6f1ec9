using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;

namespace ESRI.Production.Nautical
{
	public partial class RelationshipManagerDialog
	{
		/// <summary>
		/// Listens to the document (new, open), the editor (start, stop, delete, undo, redo), the
		/// nautical edit extension's relationship refresh, and the focus map and page layout.
		/// A second call does nothing while the listeners are attached.
		/// </summary>
		public void StartEventListeners()
		{
			if (m_bEventsSubscribed)
				return;

			IDocumentEvents_Event pDocEvents = m_pApp.Document as IDocumentEvents_Event;
			if (pDocEvents != null)
			{
				m_oNewDocumentEventHandler = new IDocumentEvents_NewDocumentEventHandler(m_pEventDoc_NewDocument);
				pDocEvents.NewDocument += m_oNewDocumentEventHandler;
				m_oOpenDocumentEventHandler = new IDocumentEvents_OpenDocumentEventHandler(m_pEventDoc_OpenDocument);
				pDocEvents.OpenDocument += m_oOpenDocumentEventHandler;
			}

			IEditEvents_Event pEditEvents = EditorWrapper.Editor as IEditEvents_Event;
			if (pEditEvents != null)
			{
				pEditEvents.OnStartEditing += RelationshipManagerDialog_OnStartEditing;
				pEditEvents.OnStopEditing += RelationshipManagerDialog_OnStopEditing;
				pEditEvents.OnDeleteFeature += RelationshipManagerDialog_OnDeleteFeature;
				pEditEvents.OnUndo += RelationshipManagerDialog_OnUndo;
				pEditEvents.OnRedo += RelationshipManagerDialog_OnRedo;
			}

			IRelationshipEvents_Event pRelationshipEvents = m_pNauticalEditExtension as IRelationshipEvents_Event;
			if (pRelationshipEvents != null)
			{
				m_oRelnRefreshEventHandler = new IRelationshipEvents_RefreshEventHandler(RelationshipEvents_Refresh);
				pRelationshipEvents.Refresh += m_oRelnRefreshEventHandler;
			}

			StartDocEventListeners();
			m_bEventsSubscribed = true;
		}

		/// <summary>
		/// Listens to the version changes of the focus map and to focus map changes of the page layout.
		/// </summary>
		private void StartDocEventListeners()
		{
			m_pMxDoc = m_pApp.Document as IMxDocument;
			if (m_pMxDoc == null)
				return;

			m_pMap = m_pMxDoc.FocusMap;
			m_pPageLayout = m_pMxDoc.PageLayout;

			IMapEvents_Event pMapEvents = m_pMap as IMapEvents_Event;
			if (pMapEvents != null)
			{
				m_oVersionChangedEventHandler = new IMapEvents_VersionChangedEventHandler(MapEvents_VersionChanged);
				pMapEvents.VersionChanged += m_oVersionChangedEventHandler;
			}

			IActiveViewEvents_Event pLayoutEvents = m_pPageLayout as IActiveViewEvents_Event;
			if (pLayoutEvents != null)
			{
				m_oFocusMapChangedEventHandler = new IActiveViewEvents_FocusMapChangedEventHandler(ActiveViewEvents_FocusMapChanged);
				pLayoutEvents.FocusMapChanged += m_oFocusMapChangedEventHandler;
			}
		}

		/// <summary>
		/// Another focus map: its version changes are listened to instead, and the tree shows its relationships.
		/// </summary>
		private void ActiveViewEvents_FocusMapChanged()
		{
			StopDocEventListeners();
			StartDocEventListeners();
			if (Visible)
			{
				m_pRelationshipTree.PopulateTree();
			}
		}

		private void StopEventListeners()
		{
			if (!m_bEventsSubscribed)
				return;

			IDocumentEvents_Event pDocEvents = m_pApp.Document as IDocumentEvents_Event;
			if (pDocEvents != null)
			{
				pDocEvents.NewDocument -= m_oNewDocumentEventHandler;
				pDocEvents.OpenDocument -= m_oOpenDocumentEventHandler;
			}

			IEditEvents_Event pEditEvents = EditorWrapper.Editor as IEditEvents_Event;
			if (pEditEvents != null)
			{
				pEditEvents.OnStartEditing -= RelationshipManagerDialog_OnStartEditing;
				pEditEvents.OnStopEditing -= RelationshipManagerDialog_OnStopEditing;
				pEditEvents.OnDeleteFeature -= RelationshipManagerDialog_OnDeleteFeature;
				pEditEvents.OnUndo -= RelationshipManagerDialog_OnUndo;
				pEditEvents.OnRedo -= RelationshipManagerDialog_OnRedo;
			}

			IRelationshipEvents_Event pRelationshipEvents = m_pNauticalEditExtension as IRelationshipEvents_Event;
			if (pRelationshipEvents != null && m_oRelnRefreshEventHandler != null)
			{
				pRelationshipEvents.Refresh -= m_oRelnRefreshEventHandler;
				m_oRelnRefreshEventHandler = null;
			}

			StopDocEventListeners();
			m_bEventsSubscribed = false;
		}
	}
}
