/*
 * Runs a modeless ArcMap dialog that nudges one point feature, picked by object ID from a list,
 * up, down, left or right by a typed distance, and saves each move to the feature's workspace. The
 * host must set the target layer and the map document through the write-only properties before the
 * list is used, because feature lookup, projection, flashing and the distance conversion all read
 * them. Picking an ID fetches the feature, flashes it and enables the arrow buttons with the
 * running totals set to zero. Each arrow click converts the typed value to map units, moves the
 * feature along a line vector inside an edit session, stores it and redraws the map. The totals in
 * the labels and the shared Utilities values hold the typed numbers, not the converted map
 * distances, and helper methods read offset text from a field and write offset rows in their own
 * session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using esriArcGisEditor = ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Editor;
using esriArcGisSystem = ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using System.Timers;
using ESRI.Production.Engine;
 
namespace ESRI.Production.Aviation.WelreTo.Point_Offset_Renderer
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("8699C3AE-181F-436F-BD1F-5481ABBC3BE2")]
    public partial class frmEditor : BaseDialog
    {

        /// <summary>
        /// Created in the MxDocument setter and used here only to flash the selected feature.
        /// </summary>
        private IPLTSUtils m_PLTSUtils;
        private Dictionary<string, string> m_pOIDDic;
        /// <summary>
        /// Every GetFeature call reads this layer's feature class; if it was never set, the lookup
        /// throws, the exception is reported, and the feature is treated as not found.
        /// </summary>
        private IFeatureLayer m_pTargetLayer;
        /// <summary>
        /// Supplies the focus map whose spatial reference, scale and active view each move uses;
        /// the arrow handlers cast its spatial reference to a projected coordinate system.
        /// </summary>
        private IMxDocument m_pMxDoc;
        private string m_sOffsetField;
        private IApplication m_pApp;
        /// <summary>
        /// Running totals of the typed offsets since the last selection, kept in the units the user
        /// typed, not in map units; EnableTools and DisableTools set both back to zero.
        /// </summary>
        private double m_YOffset;
        private double m_XOffset;
        /// <summary>
        /// Created lazily by Frame().
        /// </summary>
        private IModelessFrame m_Frame;

        public frmEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the modeless frame around this form on the first call and returns that same
        /// frame on every later call, so the form is never wrapped twice.
        /// </summary>
        public IModelessFrame Frame()
        {
            if (m_Frame == null)
            {
                m_Frame = new ModelessFrameClass();
                m_Frame.Create(this);
            }
            return m_Frame;
        }

        #region Properties

        public Dictionary<string, string> OIDs
        {
            set { m_pOIDDic = value; }
        }

        public IFeatureLayer TargetLayer
        {
            set { m_pTargetLayer = value; }
        }

        public IMxDocument MxDocument
        {
            set
            {
                // Setting the document also creates the utility object used for flashing, so this
                // setter must run before any list selection is handled.
                m_pMxDoc = value;
                m_PLTSUtils = new PLTSUtilsClass();
            }
        }

        public string OffsetField
        {
            set { m_sOffsetField = value; }
        }
        public IApplication Application
        {
            set { m_pApp = value; }
        }

        #endregion

        /// <summary>
        /// Moves the feature down. Unlike the other three arrows, it opens the workspace edit
        /// session and an edit operation directly instead of through EditSessionHelper, and its
        /// catch only reports the exception.
        /// </summary>
        private void cmdDown_Click(object sender, EventArgs e)
        {
            
            try
            {
                // An empty list text means no OID is selected, so there is nothing to move.
                if ((lstOIDs.Text == "")) return;
                float flOffset = 0;
                if (!(float.TryParse(txtOffset.Text, out flOffset)))
                {
                    MessageBox.Show(Properties.Resources.OffsetValueMustNumeric,
                                Properties.Resources.InvalidEntry,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The cast throws if the map's spatial reference is not projected; the catch
                // reports it before any editing starts.
                IProjectedCoordinateSystem pPCS = (IProjectedCoordinateSystem)m_pMxDoc.FocusMap.SpatialReference;

                // The list text must be an integer OID; otherwise Convert.ToInt32 throws and the
                // catch reports it.
                IFeature pFeature = GetFeature(Convert.ToInt32(lstOIDs.Text));
                if ((pFeature == null))
                {
                    MessageBox.Show(Properties.Resources.SelectedFeatureNotFound,
Properties.Resources.ProgramError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Disables the arrows and zeroes the totals, so the user has to pick another
                    // ID before moving again.
                    DisableTools();
                    return;
                }
                pFeature.Shape.Project((m_pMxDoc.FocusMap.SpatialReference));
                
                this.Cursor = Cursors.WaitCursor;

                IPoint pPoint;
                esriArcGisSystem.UID pUID = new esriArcGisSystem.UIDClass();
                IWorkspaceEdit pWorkspaceEdit;
                IFeatureEdit pFeatureEdit;
                ILine pLine;
                esriArcGisSystem.ISet pSet;
                IPoint pPointOffset;
                double dblX;
                double dblY;
                IFeatureClass pFeatureClass = (IFeatureClass)pFeature.Table;
                IDataset pDataset = (IDataset)pFeatureClass;
                IWorkspace pWorkspace = pDataset.Workspace;


                pWorkspaceEdit = (IWorkspaceEdit)pWorkspace;
                // StartEditing(false) opens the session without undo/redo; the move is then
                // wrapped in one edit operation.
                pWorkspaceEdit.StartEditing(false);
                pWorkspaceEdit.StartEditOperation();
                
                // MoveSet works on a set of features, so the set holds just this one; Reset
                // rewinds it so the first Next returns it.
                pSet = new esriArcGisSystem.SetClass();
                pSet.Add(pFeature);
                pSet.Reset();

                // The shape copy is the start point of the move vector.
                pPointOffset = (IPoint)pFeature.ShapeCopy;
                pPointOffset.QueryCoords(out dblX, out dblY);

                pPoint = new PointClass();
                
                double dx = 0;
                // Converts the typed value to a map distance: round to three decimals, divide by
                // 100, convert meters to map units, multiply by the map scale. Example: 0.5 typed,
                // MetersPerUnit 1, scale 25000 gives 0.5 / 100 / 1 * 25000 = 125 map units.
                double dy = Math.Round(Convert.ToDouble(txtOffset.Text), 3) / 100 / pPCS.CoordinateUnit.MetersPerUnit * m_pMxDoc.FocusMap.MapScale;
                // Subtracting dy places the target point below the start point.
                pPoint.PutCoords(pPointOffset.X + dx, pPointOffset.Y - dy);
                pPoint.SpatialReference = pFeature.ShapeCopy.SpatialReference;
                
                // Create a new vector to move the points
                pLine = new LineClass();
                // The line from the current location to the target is the displacement vector that
                // MoveSet applies.
                pLine.PutCoords(pPointOffset, pPoint);
                pLine.SpatialReference = m_pMxDoc.FocusMap.SpatialReference;

                pFeatureEdit = (IFeatureEdit)pSet.Next();
                // Stores the typed value, not the converted distance, in the shared Utilities
                // field; the Y total drops by the same typed amount, so two clicks with 2 typed
                // show -4.
                Utilities.g_offsetY = Convert.ToDouble(txtOffset.Text);
                m_YOffset -= Utilities.g_offsetY;
                m_XOffset += dx;
                
                // The set holds a single feature, so the body runs once; the labels are updated
                // just before the move.
                while (pFeatureEdit != null)
                {
                    lblXOffset.Text = Convert.ToString(m_XOffset);
                    lblYOffset.Text = Convert.ToString(m_YOffset);

                    // MoveSet shifts every feature in the set by the line's vector, and Store
                    // saves pFeature, the same object that was placed in the set.
                    pFeatureEdit.MoveSet(pSet, pLine);
                    pFeature.Store();

                    
                    if ((pFeatureEdit != null))
                    {
                        // Releases the COM wrapper for this feature edit reference before fetching
                        // the next one.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureEdit);
                    }
                    pFeatureEdit = (IFeatureEdit)pSet.Next();
                }
                if ((pFeatureEdit != null))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureEdit);
                }

                // The edit operation is closed before the session stops with true, which saves the
                // move.
                pWorkspaceEdit.StopEditOperation();
                pWorkspaceEdit.StopEditing(true);

                // Refresh the display
                IActiveView pActiveView = (IActiveView)m_pMxDoc.FocusMap;
                this.Cursor = Cursors.Default;
                // Redrawing only the geography phase is enough to show the moved point.
                pActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Moves the feature left, following the same steps as the down handler but with the
        /// session managed by EditSessionHelper, so a failure can end it with StopEditing(false).
        /// </summary>
        private void cmdLeft_Click(object sender, EventArgs e)
        {
            // Declared outside the try so the catch can see whether a session was opened.
            EditSessionHelper pEditHelper = null;
            try
            {
                
                if ((lstOIDs.Text == "")) return;
                float flOffset = 0;
                if (!(float.TryParse(txtOffset.Text, out flOffset)))
                {
                    MessageBox.Show(Properties.Resources.OffsetValueMustNumeric,
                                    Properties.Resources.InvalidEntry,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                IProjectedCoordinateSystem pPCS = (IProjectedCoordinateSystem)m_pMxDoc.FocusMap.SpatialReference;

                IFeature pFeature = GetFeature(Convert.ToInt32(lstOIDs.Text));
                if ((pFeature == null))
                {
                    MessageBox.Show(Properties.Resources.SelectedFeatureNotFound,
Properties.Resources.ProgramError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DisableTools();
                    return;
                }
                pFeature.Shape.Project((m_pMxDoc.FocusMap.SpatialReference));
                
                this.Cursor = Cursors.WaitCursor;
               
                IPoint pPoint;
                esriArcGisSystem.UID pUID = new esriArcGisSystem.UIDClass();
                IFeatureClass pFeatureClass = (IFeatureClass)pFeature.Table;
                IDataset pDataset = (IDataset)pFeatureClass;
                IWorkspace pWorkspace = pDataset.Workspace;


                IWorkspaceEdit pWorkEdit = (IWorkspaceEdit)pWorkspace;
                // The helper wraps the workspace edit, and all later starting and stopping of the
                // session goes through it.
                pEditHelper = new EditSessionHelper(pWorkEdit);

                pEditHelper.StartEditing(false);

                esriArcGisSystem.ISet pSet = new esriArcGisSystem.SetClass();
                pSet.Add(pFeature);
                pSet.Reset();

                IPoint pPointOffset = (IPoint)pFeature.ShapeCopy;
                double dblX;
                double dblY;
                pPointOffset.QueryCoords(out dblX, out dblY);

                pPoint = new PointClass();

                // Same conversion, applied to X. Example: 2 typed, MetersPerUnit 0.3048, scale
                // 10000 gives 2 / 100 / 0.3048 * 10000 ≈ 656.17 map units.
                double dx = Math.Round(Convert.ToDouble(txtOffset.Text), 3) / 100 / pPCS.CoordinateUnit.MetersPerUnit * m_pMxDoc.FocusMap.MapScale;
                double dy = 0;
                // Subtracting dx places the target point to the left of the start point.
                pPoint.PutCoords(pPointOffset.X - dx, pPointOffset.Y + dy);
                pPoint.SpatialReference = pFeature.ShapeCopy.SpatialReference;

                // Create a new vector to move the points
                ILine pLine = new LineClass();
                pLine.PutCoords(pPointOffset, pPoint);
                pLine.SpatialReference = m_pMxDoc.FocusMap.SpatialReference;

                IFeatureEdit pFeatureEdit = (IFeatureEdit)pSet.Next();
                // Stores the typed X value in the shared field and lowers the X total by it; the Y
                // total is unchanged because dy is zero.
                Utilities.g_offsetX = Convert.ToDouble(txtOffset.Text);
                m_XOffset -= Utilities.g_offsetX;
                m_YOffset += dy;

                while (pFeatureEdit != null)
                {
                    lblXOffset.Text = Convert.ToString(m_XOffset);
                    lblYOffset.Text = Convert.ToString(m_YOffset);

                    pFeatureEdit.MoveSet(pSet, pLine);
                    pFeature.Store();


                    if ((pFeatureEdit != null))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureEdit);
                    }
                    pFeatureEdit = (IFeatureEdit)pSet.Next();
                }
                if ((pFeatureEdit != null))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureEdit);
                    pFeatureEdit = null;
                }

                pEditHelper.StopEditing(true);




                // Cleared after a successful save, so if the redraw throws, the catch does not
                // stop this session a second time.
                pEditHelper = null;
                // Refresh the display
                IActiveView pActiveView = (IActiveView)m_pMxDoc.FocusMap;
                pActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, null);
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                // The helper is non-null only while its session is open, so the failed move is
                // ended with false before the exception is reported.
                if (pEditHelper != null)
                    pEditHelper.StopEditing(false);
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Moves the feature right: the left handler's steps with dx added; here the target point
        /// takes the map's spatial reference, not the spatial reference of the feature's shape
        /// copy.
        /// </summary>
        private void cmdRight_Click(object sender, EventArgs e)
        {
            EditSessionHelper pEditHelper = null;
            try
            {
                if ((lstOIDs.Text == "")) return;
                float flOffset = 0;
                if (!(float.TryParse(txtOffset.Text, out flOffset)))
                {
                    MessageBox.Show(Properties.Resources.OffsetValueMustNumeric,
                                Properties.Resources.InvalidEntry,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                IProjectedCoordinateSystem pPCS = (IProjectedCoordinateSystem)m_pMxDoc.FocusMap.SpatialReference;

                IFeature pFeature = GetFeature(Convert.ToInt32(lstOIDs.Text));
                if ((pFeature == null))
                {
                    MessageBox.Show(Properties.Resources.SelectedFeatureNotFound,
Properties.Resources.ProgramError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DisableTools();
                    return;
                }
                pFeature.Shape.Project((m_pMxDoc.FocusMap.SpatialReference));
                
                this.Cursor = Cursors.WaitCursor;

                IPoint pPoint;
                esriArcGisSystem.UID pUID = new esriArcGisSystem.UIDClass();
                IFeatureClass pFeatureClass = (IFeatureClass)pFeature.Table;
                IDataset pDataset = (IDataset)pFeatureClass;
                IWorkspace pWorkspace = pDataset.Workspace;


                IWorkspaceEdit pWorkEdit = (IWorkspaceEdit)pWorkspace;
                pEditHelper = new EditSessionHelper(pWorkEdit);

                pEditHelper.StartEditing(false);

                esriArcGisSystem.ISet pSet = new esriArcGisSystem.SetClass();
                pSet.Add(pFeature);
                pSet.Reset();

                IPoint pPointOffset = (IPoint)pFeature.ShapeCopy;
                double dblX;
                double dblY;
                pPointOffset.QueryCoords(out dblX, out dblY);

                pPoint = new PointClass();

                // Same page-to-map conversion as the other arrows, using the typed value for X.
                double dx = Math.Round(Convert.ToDouble(txtOffset.Text), 3) / 100 / pPCS.CoordinateUnit.MetersPerUnit * m_pMxDoc.FocusMap.MapScale;
                double dy = 0;
                pPoint.PutCoords(pPointOffset.X + dx, pPointOffset.Y + dy);
                pPoint.SpatialReference = m_pMxDoc.FocusMap.SpatialReference;

                // Create a new vector to move the points
                ILine pLine = new LineClass();
                pLine.PutCoords(pPointOffset, pPoint);
                pLine.SpatialReference = m_pMxDoc.FocusMap.SpatialReference;

                IFeatureEdit pFeatureEdit = (IFeatureEdit)pSet.Next();
                Utilities.g_offsetX = Convert.ToDouble(txtOffset.Text);
                // The X total rises by the typed value, so a left click of 2 followed by a right
                // click of 2 shows 0 again.
                m_XOffset += Utilities.g_offsetX;
                m_YOffset += dy;
                
                while (pFeatureEdit != null)
                {
                    lblXOffset.Text = Convert.ToString(m_XOffset);
                    lblYOffset.Text = Convert.ToString(m_YOffset);

                    pFeatureEdit.MoveSet(pSet, pLine);
                    pFeature.Store();


                    if ((pFeatureEdit != null))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureEdit);
                    }
                    pFeatureEdit = (IFeatureEdit)pSet.Next();
                }
                if ((pFeatureEdit != null))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureEdit);
                    pFeatureEdit = null;
                }

                pEditHelper.StopEditing(true);
                

                pEditHelper = null;
                // Refresh the display
                IActiveView pActiveView = (IActiveView)m_pMxDoc.FocusMap;
                pActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, null);
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                if (pEditHelper != null)
                    pEditHelper.StopEditing(false);
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Moves the feature up: the right handler's steps with the distance applied to Y instead
        /// of X.
        /// </summary>
        private void cmdUp_Click(object sender, EventArgs e)
        {
            EditSessionHelper pEditHelper = null;
            try
            {
                if ((lstOIDs.Text == "")) return;
                float flOffset = 0;
                if (!(float.TryParse(txtOffset.Text, out flOffset)))
                {
                    MessageBox.Show(Properties.Resources.OffsetValueMustNumeric,
                                Properties.Resources.InvalidEntry,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                IProjectedCoordinateSystem pPCS = (IProjectedCoordinateSystem)m_pMxDoc.FocusMap.SpatialReference;

                IFeature pFeature = GetFeature(Convert.ToInt32(lstOIDs.Text));
                if ((pFeature == null))
                {
                    MessageBox.Show(Properties.Resources.SelectedFeatureNotFound,
Properties.Resources.ProgramError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DisableTools();
                    return;
                }
                pFeature.Shape.Project((m_pMxDoc.FocusMap.SpatialReference));
                
                this.Cursor = Cursors.WaitCursor;

                IPoint pPoint;
                esriArcGisSystem.UID pUID = new esriArcGisSystem.UIDClass();
                IFeatureClass pFeatureClass = (IFeatureClass)pFeature.Table;
                IDataset pDataset = (IDataset)pFeatureClass;
                IWorkspace pWorkspace = pDataset.Workspace;


                IWorkspaceEdit pWorkEdit = (IWorkspaceEdit)pWorkspace;
                pEditHelper = new EditSessionHelper(pWorkEdit);

                pEditHelper.StartEditing(false);

                esriArcGisSystem.ISet pSet = new esriArcGisSystem.SetClass();
                pSet.Add(pFeature);
                pSet.Reset();

                IPoint pPointOffset = (IPoint)pFeature.ShapeCopy;
                double dblX;
                double dblY;
                pPointOffset.QueryCoords(out dblX, out dblY);

                pPoint = new PointClass();

                double dx = 0;
                // Converted Y distance; adding it below places the target point above the start
                // point.
                double dy = Math.Round(Convert.ToDouble(txtOffset.Text), 3) / 100 / pPCS.CoordinateUnit.MetersPerUnit * m_pMxDoc.FocusMap.MapScale;
                pPoint.PutCoords(pPointOffset.X + dx, pPointOffset.Y + dy);
                pPoint.SpatialReference = pFeature.ShapeCopy.SpatialReference;

                // Create a new vector to move the points
                ILine pLine = new LineClass();
                pLine.PutCoords(pPointOffset, pPoint);
                pLine.SpatialReference = m_pMxDoc.FocusMap.SpatialReference;

                IFeatureEdit pFeatureEdit = (IFeatureEdit)pSet.Next();
                Utilities.g_offsetY = Convert.ToDouble(txtOffset.Text);
                // The Y total rises by the typed value, the opposite of the down handler.
                m_YOffset += Utilities.g_offsetY;
                m_XOffset += dx;
                
                while (pFeatureEdit != null)
                {
                    lblXOffset.Text = Convert.ToString(m_XOffset);
                    lblYOffset.Text = Convert.ToString(m_YOffset);

                    pFeatureEdit.MoveSet(pSet, pLine);
                    pFeature.Store();


                    if ((pFeatureEdit != null))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureEdit);
                    }
                    pFeatureEdit = (IFeatureEdit)pSet.Next();
                }
                if ((pFeatureEdit != null))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureEdit);
                    pFeatureEdit = null;
                }

                pEditHelper.StopEditing(true);
                

                pEditHelper = null;
                // Refresh the display
                IActiveView pActiveView = (IActiveView)m_pMxDoc.FocusMap;
                pActiveView.PartialRefresh(esriViewDrawPhase.esriViewGeography, null, null);
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                if (pEditHelper != null)
                    pEditHelper.StopEditing(false);
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Looks up a feature by object ID in the target layer's feature class. Any exception is
        /// reported and turned into null, so every caller handles a failed lookup and a missing
        /// feature the same way: a message box and DisableTools.
        /// </summary>
        private IFeature GetFeature(int OID)
        {
            try
            {

                IFeature pFeature = m_pTargetLayer.FeatureClass.GetFeature(OID);
                if (pFeature != null)
                    return pFeature;
                else
                    return null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return null;
            }

        }
        
        /// <summary>
        /// Puts the dialog into its no-selection state: labels show 0, the offset box and arrows
        /// are disabled, and both totals are zeroed.
        /// </summary>
        private void DisableTools()
        {
            try
            {
                lblXOffset.Text = "0";
                lblYOffset.Text = "0";

                txtOffset.Enabled = false;
                lblXOffset.Enabled = false;
                lblYOffset.Enabled = false;

                cmdLeft.Enabled = false;
                cmdRight.Enabled = false;
                cmdUp.Enabled = false;
                cmdDown.Enabled = false;

                // Zeroing here keeps the totals in step with the labels, which were just set to
                // "0".
                m_YOffset = 0;
                m_XOffset = 0;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Enables the offset box and arrows and resets the labels and totals to zero, so each new
        /// selection starts counting from 0.
        /// </summary>
        private void EnableTools()
        {
            try
            {
                lblXOffset.Text = "0";
                lblYOffset.Text = "0";

                txtOffset.Enabled = true;
                lblXOffset.Enabled = true;
                lblYOffset.Enabled = true;

                cmdLeft.Enabled = true;
                cmdRight.Enabled = true;
                cmdUp.Enabled = true;
                cmdDown.Enabled = true;

                m_YOffset = 0;
                m_XOffset = 0;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

       
        /// <summary>
        /// Returns the X part of an offset stored in column lngIndex. The field text and a comma go
        /// to Utilities.Before, and the result is kept only if it is non-empty and parses as a
        /// float; a null value or unparsable text yields "0".
        /// </summary>
        private string GetXOffset(IRow pFeature, int lngIndex)
        {
            try
            {
                string strOffset;

                if (!Utilities.GetValueIsNull(pFeature.get_Value(lngIndex)))
                {
                    strOffset = Utilities.Before(pFeature.get_Value(lngIndex).ToString(), ",");
                    //did they enter a valid value
                    float flOffset = 0;
                    if (strOffset == "" || !(float.TryParse(strOffset, out flOffset)))
                    {
                        strOffset = Convert.ToString(0);
                    }

                }
                else
                {
                    strOffset = Convert.ToString(0);
                }
                return strOffset;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                // An exception yields an empty string rather than "0", so a caller can tell a
                // failure from a zero offset.
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the Y part of the stored offset using Utilities.After with a comma, with the
        /// same rules: null, empty or unparsable text gives "0", and an exception gives an empty
        /// string.
        /// </summary>
        private string GetYOffset(IRow pFeature, int lngIndex)
        {
            try
            {
                string strOffset = string.Empty;

                if (!Utilities.GetValueIsNull(pFeature.get_Value(lngIndex)))
                {
                    strOffset = Utilities.After(pFeature.get_Value(lngIndex).ToString(), ",");
                    //did they enter a valid value
                    float result;
                    if (strOffset == "" || !(float.TryParse(strOffset, out result)))
                    {
                        strOffset = Convert.ToString(0);
                    }

                }
                else
                {
                    strOffset = Convert.ToString(0);
                }
                return strOffset;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// Writes the offset string to column lOffsetIndex and, if the table has them, the
        /// FeatureID and MAPID columns, then stores the row and saves the helper's session.
        /// </summary>
        private void UpdateRow(IRow pRow, int lOffsetIndex, string strOffset, int lFeatureID, string sMAPID)
        {
            EditSessionHelper pEditor = null;

            try
            {
                IDataset pDataset = (IDataset)pRow.Table;
                IWorkspaceEdit pWorkspaceEdit = (IWorkspaceEdit)pDataset.Workspace;

                 // Editing is started on the workspace directly, and then again through the
                 // helper.
                 pWorkspaceEdit.StartEditing(false);
                 pEditor = new EditSessionHelper(pWorkspaceEdit);
                pEditor.StartEditing(false);
                
                pRow.set_Value(lOffsetIndex, strOffset);

                // FindField returns -1 when the column does not exist, so FeatureID and MAPID are
                // written only on tables that have them.
                int lIndex = pRow.Fields.FindField("FeatureID");
                if (lIndex != -1)
                {
                    pRow.set_Value(lIndex, lFeatureID);
                }

                lIndex = pRow.Fields.FindField("MAPID");
                if (lIndex != -1)
                {
                    pRow.set_Value(lIndex, sMAPID);
                }

                pRow.Store();
                pEditor.StopEditing(true);
            }
            catch (Exception ex)
            {
                // On failure the exception is reported and also shown in a message box, and the
                // helper's session is still ended with StopEditing(true).
                ExceptionHandler.HandleException(GetType().Namespace, ex);
                MessageBox.Show(ex.Message, Properties.Resources.UpdateOffset, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (pEditor != null)
                    pEditor.StopEditing(true);
            }
        }

        /// <summary>
        /// Runs when a different OID is picked: fetches the feature, enables the arrows with the
        /// totals reset, and flashes the feature in the map so the user can see which point will
        /// move.
        /// </summary>
        private void lstOIDs_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Changes that happen while the form is hidden are ignored, so no lookup, message
                // box or flash occurs then.
                if (!Visible) return;
                // The list text must be an integer OID; a non-numeric entry throws here and the
                // catch reports it.
                IFeature pFeature = GetFeature(Convert.ToInt32(lstOIDs.Text));
                if ((pFeature == null))
                {
                    MessageBox.Show(Properties.Resources.SelectedFeatureNotFound,
                Properties.Resources.ProgramError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DisableTools();
                    return;
                }
                pFeature.Shape.Project((m_pMxDoc.FocusMap.SpatialReference));

                // Calling EnableTools on every selection means totals never carry over from one
                // feature to the next.
                EnableTools();
                IActiveView pActiveView = (IActiveView)m_pMxDoc.FocusMap;
                // Requires the MxDocument setter to have run first, since that setter creates
                // m_PLTSUtils.
                m_PLTSUtils.ActiveView_FlashGeometry(pActiveView, pFeature.Shape, null);

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
    }
}
