/*
 * An ArcMap tool, registered as a COM command, that divides a selected channel polygon after the
 * user picks its corners. OnClick creates a new settings dialog and a new operation, checks that
 * the map holds one selected single-ring polygon, and asks the operation to create the channel
 * feature. If any check fails, it shows a message and releases the tool. While the tool stays
 * active, primary clicks place corner points on the operation. A double-click or F2 runs Execute
 * inside one editor operation. Escape, deactivation or an edit-selection change clear the labels,
 * hide the dialog and release the tool, so every handler relies on OnClick having created the
 * shared operation and dialog first.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;


namespace ESRI.Production.Nautical.Commands
{
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [Guid("C97EF017-08A2-4d9d-BEC2-84939B55F2D2")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class DivideChannelTool : BaseMxTool, IDisposable
    {
        [ComRegisterFunction()]
        [ComVisible(true)]
        private static void RegisterFunction(Type registerType)
        {
            // Adds the class to the ArcMap commands component category so ArcMap can list it as a
            // command.
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction()]
        [ComVisible(true)]
        private static void UnregisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            ArcGISCategoryUnregistration(registerType);
        }

        private static void ArcGISCategoryRegistration(Type registerType)
        {
            // The tripled braces print literal braces around the GUID, e.g.
            // HKEY_CLASSES_ROOT\CLSID\{C97EF017-08A2-4d9d-BEC2-84939B55F2D2}, the key form the
            // category registrar expects.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            ESRI.ArcGIS.ADF.CATIDs.MxCommands.Register(regKey);
        }

        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            // Builds the same key as registration so the category entry removed is the one that
            // was added.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            ESRI.ArcGIS.ADF.CATIDs.MxCommands.Unregister(regKey);
        }

        #region overriden class methods

        public DivideChannelTool()
        {
            // Any failure while setting up captions or resources is reported through
            // ExceptionHandler and not rethrown, so construction still completes.
            try
            {
                AddLicensedExtension(Constants.HC_NAUTICAL_EXTENSION_NAME);


                m_category = Resources.NauticalComponentCategory; //localizable text
                m_caption = Resources.DivideChannelToolCaption;  //localizable text 
                m_message = Resources.DivideChannelToolMessage;  //localizable text
                m_toolTip = Resources.DivideChannelToolToolTip ;  //localizable text
                m_name = "Nautical_DivideChannel";   //unique id, non-localizable (e.g. "MyCategory_ArcMapTool")

                m_helpFile = "csPLTSNauticalSolution.hlp";
                m_helpID = 99950048;

                m_bitmap = Resources.DivideChannelTool;

                // Starts undisposed so the first Dispose call does its cleanup.
                this.m_bDisposed = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
            }
        }

        #region Overriden Class Methods
        /// <summary>
        /// Keeps the application, its window and its editor, and listens to the editor's selection
        /// changes (see OnSelectionChanged).
        /// </summary>
        public override void OnCreate(object hook)
        {
            base.OnCreate(hook);
            // If the hook is not an ArcMap application, the method returns here and the window,
            // editor and event fields stay null.
            m_ipApp = hook as IApplication;
            if (m_ipApp == null)
                return;

            // Wraps the main application window so message boxes shown by this tool are owned by
            // it.
            m_ipAppNWin = NativeWindow.FromHandle(new IntPtr(m_ipApp.hWnd));
            m_ipEditor = DesktopUtilities.Application_GetEditor(m_ipApp);
            m_ipEditEvents_Event = m_ipEditor as IEditEvents_Event;
            if (null != m_ipEditEvents_Event)
            {
                // The delegate is kept in a field so the same instance can be removed from the
                // event in Dispose.
                m_ipOnSelectionChangedEventHandler = new IEditEvents_OnSelectionChangedEventHandler(OnSelectionChanged);
                m_ipEditEvents_Event.OnSelectionChanged += m_ipOnSelectionChangedEventHandler;
            }
        }

        /// <summary>
        /// This method is called when the tool is selected.  
        /// We check that a single channel polygon is selected and
        /// create the channel feature from it.
        /// </summary>
        public override void OnClick()
        {
            try
            {
                // Each click builds a new dialog and operation, so state from an earlier run is
                // not carried over.
                m_ipSettingsDialog = new DivideChannelSettingsDialog();
                m_ipOperation = new DivideChannelOperation();

                // The cast gives null when the active view is not a map, for example in page
                // layout view.
                IMap ipMap = ((m_ipApp.Document as IMxDocument).ActiveView as IMap);
                m_ipOperation.Initalize(ipMap);

                //Check that is one polygon in the channel layer
                if (m_ipOperation.Map.SelectionCount == 1)
                {
                    // Only the first selected feature is read; the selection count check above
                    // guarantees there is exactly one.
                    IEnumFeature ipFeatures = m_ipOperation.Map.FeatureSelection as IEnumFeature;
                    if (null != ipFeatures)
                    {
                        IFeature ipFeature = ipFeatures.Next();
                        if (null != ipFeature)
                        {
                            IGeometry ipBaseGeom;
                            ipBaseGeom = ipFeature.Shape;

                            IPolygon ipPolygon;
                            ipPolygon = ipBaseGeom as ESRI.ArcGIS.Geometry.IPolygon;
                            if (null != ipPolygon)
                            {
                                IGeometryCollection ipGeometryColl;
                                ipGeometryColl = ipPolygon as IGeometryCollection;

                                // A polygon with an island or a second part has a GeometryCount of
                                // 2 or more and is rejected with the one-ring message.
                                if (null != ipGeometryColl)
                                {
                                    // Check that the polygon is simple
                                    if (1 == ipGeometryColl.GeometryCount)
                                    {
                                        string strResult;
                                        // An empty string means success; any other text is shown
                                        // to the user as the reason.
                                        strResult = m_ipOperation.CreateChannelFeature();
                                        if ("" != strResult)
                                        {
                                            MessageBox.Show(m_ipAppNWin, strResult, Resources.DivideChannelToolName, MessageBoxButtons.OK);
                                        }
                                        // Returns without clearing CurrentTool, so the tool stays
                                        // active and later clicks place corner points.
                                        return;
                                    }
                                    else
                                    {
                                        MessageBox.Show(m_ipAppNWin, Resources.DivideChannelToolERROR_ChannelMustHaveOneRing, Resources.DivideChannelToolName, MessageBoxButtons.OK);
                                    }
                                }
                            }
                            else
                            {
                                // Reached when the selected feature's shape is not a polygon.
                                MessageBox.Show(m_ipAppNWin, Resources.DivideChannelToolERROR_MustSelectSinglePolygon, Resources.DivideChannelToolName, MessageBoxButtons.OK);
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show(m_ipAppNWin, Resources.DivideChannelToolERROR_MustSelectSinglePolygon, Resources.DivideChannelToolName, MessageBoxButtons.OK);
                }

                // Every failed check reaches this line and releases the tool. A null enumerator or
                // feature also reaches it, but without a message.
                m_ipApp.CurrentTool = null; //This can trigger a CurrentToolChanged event
            }
            catch (Exception ex)
            {
                // The tool is released on an exception as well, so it is not left half set up.
                m_ipApp.CurrentTool = null; //This can trigger a CurrentToolChanged event
                ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
            }
        }


        public override void OnMouseDown(int Button, int Shift, int X, int Y)
        {
        }

        public override void OnMouseUp(int Button, int Shift, int X, int Y)
        {
           
            IPoint ipClickPoint;
            // Converts the screen pixel position of the click into map coordinates for the corner
            // search.
            ipClickPoint = (m_ipApp.Document as IMxDocument).ActiveView.ScreenDisplay.DisplayTransformation.ToMapPoint(X, Y);


            try
            {
                if (Button == 1 /* primary */ )
                {
                    // Shift is a modifier mask: 0 means no modifier key and 1 means Shift alone;
                    // other combinations are ignored.
                    if (Shift == 0)
                    {
                        // Add corner point
                        if (4 > m_ipOperation.NumPointsPlaced)
                        {
                            // Below four placed points, a plain click adds a corner. The dialog's
                            // SearchPixels value is passed as the search distance.
                            m_ipOperation.PlaceCornerPoint(ipClickPoint, false,  m_ipSettingsDialog.SearchPixels);
                        }
                        else if (DialogResult.Yes == MessageBox.Show(m_ipAppNWin, Resources.DivideChannelToolERROR_AlreadySelected4Corners, Resources.DivideChannelToolName, MessageBoxButtons.YesNo))
                        {
                            // With four corners already placed, answering Yes runs the division
                            // exactly as a double-click would.
                            OnDblClick();
                        }
                    }
                    else if (Shift == 1)
                    {
                        // A Shift-click calls PlaceCornerPoint with true, and without checking the
                        // four-point count.
                        m_ipOperation.PlaceCornerPoint(ipClickPoint, true, m_ipSettingsDialog.SearchPixels);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
            }            
        }

        public override void OnDblClick()
        {
            int iNumPoints;
            // The count is read before the try block, so an exception here is not caught by the
            // handler below.
            iNumPoints = m_ipOperation.NumPointsPlaced;
            try
            {
                // Only exactly four points run the division; with more than four, neither branch
                // runs and nothing happens.
                if (4 > iNumPoints)
                {
                    MessageBox.Show(m_ipAppNWin, Resources.DivideChannelToolERROR_MustSelect4Corners, Resources.DivideChannelToolName, MessageBoxButtons.OK);
                }
                else if (4 == iNumPoints)
                {
                    // Groups every edit made by Execute into one undoable editor operation.
                    m_ipEditor.StartOperation();
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    String szResult;
                    szResult = m_ipOperation.Execute(m_ipSettingsDialog.NumDivisions, m_ipSettingsDialog.Resolution, m_ipSettingsDialog.DivideMethod);
                    // A non-empty result is an error text. The operation is stopped and then
                    // undone, which rolls back any partial edits.
                    if ("" != szResult)
                    {
                        MessageBox.Show(m_ipAppNWin, szResult, Resources.DivideChannelToolName, MessageBoxButtons.OK);
                        m_ipEditor.StopOperation("");
                        m_ipEditor.UndoOperation();
                    }
                    else
                    {
                        // On success the operation is stopped under the tool's name, which becomes
                        // the undo entry.
                        m_ipEditor.StopOperation(Resources.DivideChannelToolName);
                    }
                    System.Windows.Forms.Cursor.Current = Cursors.Default;

                    // Cleanup after execution: labels are cleared, the dialog is hidden and the
                    // tool is released whether or not Execute succeeded.
                    m_ipOperation.ClearLabels();
                    m_ipSettingsDialog.Hide();
                    m_ipApp.CurrentTool = null; //This can trigger a CurrentToolChanged event
                }
            }
            catch (Exception ex)
            {
                // Discards any edits started before the exception, then runs the same cleanup as a
                // normal finish.
                m_ipEditor.AbortOperation();
                System.Windows.Forms.Cursor.Current = Cursors.Default;

                m_ipOperation.ClearLabels();
                m_ipSettingsDialog.Hide();
                m_ipApp.CurrentTool = null; //This can trigger a CurrentToolChanged event
                ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
            }
        }

        public override void OnKeyDown(int keyCode, int Shift)
        {
            try
            {
                // Only keys pressed without modifiers are handled.
                if (0 == Shift) 
                {
                    switch (keyCode)
                    {
                        // Escape cancels the whole division and releases the tool without editing.
                        case ((int)System.Windows.Forms.Keys.Escape):
                           
                            m_ipOperation.ClearLabels();
                            m_ipSettingsDialog.Hide();
                            m_ipApp.CurrentTool = null; //This can trigger a CurrentToolChanged event

                            break;
                        // The D key reopens the settings dialog; its values are read when clicking
                        // and when Execute runs.
                        case ((int)System.Windows.Forms.Keys.D):
                            m_ipSettingsDialog.Show();

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
            }
        }

        public override void OnKeyUp(int keyCode, int Shift)
        {
            // F2 runs the same path as a double-click, whatever modifiers are held.
            if ((int)System.Windows.Forms.Keys.F2 == keyCode)
            {
                this.OnDblClick();
            }
        }

        #endregion

        public override bool Deactivate()
        {
            // Clears labels and hides the dialog before another tool takes over, so nothing is
            // left on the map.
            m_ipOperation.ClearLabels();
            m_ipSettingsDialog.Hide();

            return base.Deactivate();
        }
        #endregion


        #region Public Members

        // This tool should not be enabled when there is no map
        //  or we are not in edit mode!
        public override bool Enabled
        {
            get
            {
                try
                {
                    // The base check comes first; the tool is then enabled only inside an edit
                    // session, since Execute needs the editor operation.
                    if(!base.Enabled)
                        return false;

                    if(!DesktopUtilities.Application_InEditSession(m_ipApp))
                        return false;
                }
                catch(Exception ex)
                {
                    // An exception while checking disables the tool instead of propagating.
                    ExceptionHandler.HandleException(Resources.DivideChannelToolStr, ex);
                    return false;
                }

                return true;
            }
        }

        public override int Bitmap
        {
            get
            {
                // GetHbitmap creates a new GDI bitmap handle on each call, returned here as an
                // int.
                return m_bitmap.GetHbitmap().ToInt32();
            }
        }

        #endregion

        #region Private Members

        private IApplication m_ipApp;
        private System.Windows.Forms.NativeWindow m_ipAppNWin;
        /// <summary>
        /// Shared by all mouse and key handlers; created in OnClick.
        /// </summary>
        private IDivideChannelOperation m_ipOperation;
        private IDivideChannelSettingsDialog m_ipSettingsDialog;
        private IEditor m_ipEditor;
        private IEditEvents_Event m_ipEditEvents_Event;
        private IEditEvents_OnSelectionChangedEventHandler m_ipOnSelectionChangedEventHandler;
        #endregion

        #region IDisposable Support
        public void Dispose()
        {
            this.Dispose(true);
        }

        protected void Dispose(bool bDisposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!m_bDisposed)
            {
                if (bDisposing)
                {
                    // The dialog is disposed and nulled so it is not disposed twice.
                    if (null != m_ipSettingsDialog)
                    {
                            ((System.IDisposable)m_ipSettingsDialog).Dispose();
                            m_ipSettingsDialog = null;
                    }


                    if (null != m_ipOnSelectionChangedEventHandler)
                    {
                        // Unsubscribes the handler added in OnCreate so the editor no longer calls
                        // into this tool.
                        m_ipEditEvents_Event.OnSelectionChanged -= m_ipOnSelectionChangedEventHandler;
                    }
                }
                this.m_bDisposed = true;
            }
        }
        #endregion


        #region Private Members
        /// <summary>
        /// This method is called when the edit selection changes.
        ///  If this tool is active, its labels are cleared,
        ///  the settings dialog is hidden and the tool is released.
        /// </summary>
        private void OnSelectionChanged()
        {
            // Nothing happens when no tool is active.
            if (null != m_ipApp.CurrentTool)
            {
                // Acts only when the active tool's Name equals the DivideChannelToolName resource.
                if (m_ipApp.CurrentTool.Name == Resources.DivideChannelToolName)
                {
                    m_ipOperation.ClearLabels();
                    m_ipSettingsDialog.Hide();
                    m_ipApp.CurrentTool = null; //This can trigger a CurrentToolChanged event
                }
            }
        }

        #endregion
        private bool m_bDisposed;
    }
}
