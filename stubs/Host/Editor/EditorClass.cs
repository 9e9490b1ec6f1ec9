// Stand-in for the host's Editor extension (editor): the edit session of the application on one workspace,
// passed through to the workspace's own edit session (IWorkspaceEdit) of the geodatabase store; edit
// operations, the current layer and task, the edit events; the selection edited is the focus map's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Editor
{
    /// <summary>
    /// EditState, EditWorkspace and every operation call depend on m_workspace. StartEditing sets
    /// it once the workspace's own edit session has started, and StopEditing clears it. Edit()
    /// throws while it is null, so operation calls work only between those two calls.
    /// </summary>
    [Guid("F8842F20-BB23-11D0-802B-0000F8037368"), ProgId("esriEditor.Editor")]
    public class EditorClass : IEditor, IEditEvents_Event, Editor, IEditLayers, IEditTaskSearch, ISnapEnvironment, IExtension
    {
        private IApplication m_app;
        private IWorkspace m_workspace;
        private IFeatureLayer m_currentLayer;

        public event IEditEvents_OnStartEditingEventHandler OnStartEditing;
        public event IEditEvents_OnStopEditingEventHandler OnStopEditing;
        public event IEditEvents_OnSelectionChangedEventHandler OnSelectionChanged;
        public event IEditEvents_OnDeleteFeatureEventHandler OnDeleteFeature;
        public event IEditEvents_OnUndoEventHandler OnUndo;
        public event IEditEvents_OnRedoEventHandler OnRedo;

        // IExtension
        public string Name { get { return "ESRI Object Editor"; } }
        public void Startup(ref object initializationData) { m_app = initializationData as IApplication; }
        public void Shutdown() { }

        public IApplication Parent { get { return m_app; } }
        public IMap Map { get { IMxDocument d = m_app == null ? null : m_app.Document as IMxDocument; return d == null ? null : d.FocusMap; } }
        public IScreenDisplay Display { get { IMxDocument d = m_app == null ? null : m_app.Document as IMxDocument; return d == null ? null : d.ActiveView.ScreenDisplay; } }

        /// <summary>
        /// This never reports esriStateEditingUnfocused, which ArcMap gives while editing a
        /// workspace that is not in the focus map.
        /// </summary>
        public esriEditState EditState { get { return m_workspace == null ? esriEditState.esriStateNotEditing : esriEditState.esriStateEditing; } }
        public IWorkspace EditWorkspace { get { return m_workspace; } }
        public IEditTask CurrentTask { get; set; }
        public double SnapTolerance { get; set; } = 10;

        public void StartEditing(IWorkspace Workspace)
        {
            if (m_workspace != null) throw new COMException("An edit session is already started.");
            ((IWorkspaceEdit)Workspace).StartEditing(true);
            m_workspace = Workspace;
            if (OnStartEditing != null) OnStartEditing();
        }

        public void StopEditing(bool saveChanges)
        {
            if (m_workspace == null) return;
            ((IWorkspaceEdit)m_workspace).StopEditing(saveChanges);
            m_workspace = null;
            if (OnStopEditing != null) OnStopEditing(saveChanges);
        }


        public void StartOperation() { Edit().StartEditOperation(); }
        /// <summary>
        /// menuText is ignored here. In ArcMap it names the operation on the Undo and Redo menus.
        /// </summary>
        public void StopOperation(string menuText) { Edit().StopEditOperation(); }
        public void AbortOperation() { Edit().AbortEditOperation(); }
        public void UndoOperation() { Edit().UndoEditOperation(); if (OnUndo != null) OnUndo(); }

        private IWorkspaceEdit Edit()
        {
            if (m_workspace == null) throw new COMException("No edit session is started.");
            return (IWorkspaceEdit)m_workspace;
        }

        // The features edited are the selected features of the editable layers of the focus map.
        private IEnumerable<IFeature> Selected()
        {
            IMap map = Map;
            if (map == null) yield break;
            IEnumLayer layers = map.get_Layers(null, true);
            layers.Reset();
            for (ILayer l = layers.Next(); l != null; l = layers.Next())
            {
                IFeatureLayer fl = l as IFeatureLayer;
                IFeatureSelection sel = l as IFeatureSelection;
                if (fl == null || sel == null || !IsEditable(fl) || sel.SelectionSet == null) continue;
                IEnumIDs ids = sel.SelectionSet.IDs;
                ids.Reset();
                for (int id = ids.Next(); id >= 0; id = ids.Next()) yield return fl.FeatureClass.GetFeature(id);
            }
        }

        public IEnumFeature EditSelection { get { return new EnumFeatureClass(Selected()); } }
        public int SelectionCount { get { return Selected().Count(); } }

        public void RaiseSelectionChanged() { if (OnSelectionChanged != null) OnSelectionChanged(); }

        // IEditLayers
        public IFeatureLayer CurrentLayer { get { return m_currentLayer; } }
        public int CurrentSubtype { get; private set; }
        public void SetCurrentLayer(IFeatureLayer Layer, int Subtype) { m_currentLayer = Layer; CurrentSubtype = Subtype; }
        public bool IsEditable(IFeatureLayer Layer)
        {
            return m_workspace != null && Layer != null && Layer.FeatureClass != null && ReferenceEquals(((IDataset)Layer.FeatureClass).Workspace, m_workspace);
        }

        // IEditTaskSearch: the host's edit tasks are not there, so none is found.
        public IEditTask get_TaskByUniqueName(string Name) { return null; }
    }
}
