using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Version;

using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop.ObjectModels;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Dialogs;

namespace ESRI.Production.Nautical.Tools
{
  [Guid("D8115E66-D0B0-488B-A9B7-5FC21CA722A2")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public sealed class MoveAnnotationTool : BaseTool
  {
    #region Constants

    private const String c_strEditAnnotationToolGUID = "{3B883F4A-D150-4BD6-900B-FD43C8ABF5C4}";

    #endregion

    #region Instance variables

    private IApplication m_ipApplication;
    private ITool m_ipEditAnnotationTool;
    private EditorWrapper m_ipEditorWrapper;

    private MoveAnnotationWorker m_oMoveAnnotationWorker;
    private MoveAnnotationPropertiesDialog m_oMoveAnnotationPropertiesDialog;

    private Boolean m_bWasMoved;
    private Boolean m_bFirstClick;
        
    #endregion

    #region ArcGIS registration methods

    [ComRegisterFunction, ComVisible(true)]
    static void RegisterFunction(Type registerType)
    {
        ArcGISCategoryRegistration(registerType);
    }

    [ComUnregisterFunction, ComVisible(true)]
    static void UnregisterFunction(Type registerType)
    {
        ArcGISCategoryUnregistration(registerType);
    }


    #region ArcGIS9 Component Category Registrar generated code

    private static void ArcGISCategoryRegistration(Type registerType)
    {
      String strRegKey = String.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
      MxCommands.Register(strRegKey);

    }

    private static void ArcGISCategoryUnregistration(Type registerType)
    {
      String strRegKey = String.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
      MxCommands.Unregister(strRegKey);
    }

    #endregion
    #endregion


    /// <summary>
    /// Constructs a new instance
    /// </summary>
    public MoveAnnotationTool()
    {
        // The first click only swaps in the edit-annotation tool and back, so that its instance is
        // captured for delegation; the properties dialog opens from the second click on.
        m_bFirstClick = true;
        m_category = Properties.Resources.NauticalCartographyComponentCategory;
        m_caption = Properties.Resources.MoveAnnotationToolCaption;
        m_message = Properties.Resources.MoveAnnotationToolMessage;
        m_toolTip = Properties.Resources.MoveAnnotationToolTooltip;
        m_name = "NauticalCartography_DisplaceDepthAnnotation";
        m_bitmap = Properties.Resources.MoveAnnotationToolBitmap;

        m_bWasMoved = false;
    }

    /// <summary>
    /// Occurs when this command is created
    /// </summary>
    /// <param name="hook">Instance of the application</param>
    public override void OnCreate(object hook)
    {
        //Get the Application
        m_ipApplication = hook as IApplication;

        //Get the EditorWrapper
        m_ipEditorWrapper = EditorWrapper.GetInstance(m_ipApplication);

        //Create a MoveAnnotationWorker instance
        m_oMoveAnnotationWorker = new MoveAnnotationWorker((IMxDocument)m_ipApplication.Document, m_ipEditorWrapper);
    }

    /// <summary>
    /// Occurs when this tool is triggered
    /// </summary>
    public override void OnClick()
    {
        //Before using this tool, check whether there's any annotation layer in map or not
        if (CartoUtility.GetLayers<IAnnotationLayer>(((IMxDocument)m_ipApplication.Document).FocusMap).FirstOrDefault() == null)
        {
            MessageBox.Show(Properties.Resources.MoveAnnotationErrorNoAnnoLayers);
            m_ipApplication.CurrentTool = null;
            return;
        }

        //Check if this is the first click
        if (m_bFirstClick)
        {
            m_bFirstClick = false;

            //Active AnnotationEditTool
            try
            {
                // Fetching the built-in edit-annotation tool by its class id lets this tool
                // forward all mouse events to it, so the drag behaves exactly like a standard
                // annotation move.
                ICommandItem oEditAnnoToolCommandItem = ArcDesktopUtility.GetCommand(m_ipApplication, c_strEditAnnotationToolGUID);
                m_ipEditAnnotationTool = oEditAnnoToolCommandItem.Command as ESRI.ArcGIS.SystemUI.ITool;
                m_ipApplication.CurrentTool = oEditAnnoToolCommandItem;
            }
            catch (Exception)
            {
                // If the edit-annotation tool cannot be obtained, the flag is reset so the next
                // click tries again instead of showing the dialog with no tool to forward to.
                m_bFirstClick = true;
                MessageBox.Show(Properties.Resources.MoveAnnotationErrorNoAnnoEditTool);
            }

            //Active MoveAnnotationTool
            m_ipApplication.CurrentTool = ArcDesktopUtility.GetCommand(m_ipApplication, this.GetType().GUID.ToString("B"));
            // The dialog is not shown on this click; the user must click the tool once more to get
            // it.
            return;
        }

        //Show properties dialog
        m_oMoveAnnotationPropertiesDialog = new MoveAnnotationPropertiesDialog(new MoveAnnotationProperties() { IsLeaderLineNeeded = true, IsSymbologyNeeded = true, IsBracketsNeeded = true });
        // Closing the dialog clears the current tool, so the dialog and the tool stay active
        // together.
        m_oMoveAnnotationPropertiesDialog.FormClosed += new FormClosedEventHandler(OnDialogClosed);
        m_oMoveAnnotationPropertiesDialog.Show(NativeWindow.FromHandle(new IntPtr(m_ipApplication.hWnd)));
    }

    /// <summary>
    /// Occurs when a mouse button is pressed
    /// </summary>
    /// <param name="Button">Identifies which button on the mouse is pressed and of what state (0: left button, 1: right button, 2: middle button, 3 : left and right buttons are pressed)</param>
    /// <param name="Shift">Identifies the state of the SHIFT, CTRL, and ALT keys and of what state (0: no SHIFT, CTRL, or ALT pressed, 1: SHIFT pressed, 2: CTRL pressed, 3: CTRL and SHIFT pressed, 4: ALT pressed, 5: ALT and SHIFT pressed, 6: ALT and CTRL pressed, 7: SHIFT and CTRL and ALT pressed)</param>
    /// <param name="X">x-coordinate in device units</param>
    /// <param name="Y">y-coordinate in device units</param>
    public override void OnMouseDown(int Button, int Shift, int X, int Y)
    {
        // Cleared on every press so that a plain click without dragging never triggers the
        // post-move processing.
        m_bWasMoved = false;

        // All mouse handling is forwarded to the edit-annotation tool captured on the first click,
        // so these handlers assume that capture succeeded.
        m_ipEditAnnotationTool.OnMouseDown(Button, Shift, X, Y);
    }

    /// <summary>
    /// A mouse button is pressed
    /// </summary>
    /// <param name="Button">Identifies which button on the mouse is pressed and of what state (0: left button, 1: right button, 2: middle button, 3 : left and right buttons are pressed)</param>
    /// <param name="Shift">Identifies the state of the SHIFT, CTRL, and ALT keys and of what state (0: no SHIFT, CTRL, or ALT pressed, 1: SHIFT pressed, 2: CTRL pressed, 3: CTRL and SHIFT pressed, 4: ALT pressed, 5: ALT and SHIFT pressed, 6: ALT and CTRL pressed, 7: SHIFT and CTRL and ALT pressed)</param>
    /// <param name="X">x-coordinate in device units</param>
    /// <param name="Y">y-coordinate in device units</param>
    public override void OnMouseMove(int Button, int Shift, int X, int Y)
    {
        m_bWasMoved = true;

        m_ipEditAnnotationTool.OnMouseMove(Button, Shift, X, Y);
    }

    /// <summary>
    /// A mouse button is released
    /// </summary>
    /// <param name="Button">Identifies which button on the mouse is pressed and of what state (0: left button, 1: right button, 2: middle button, 3 : left and right buttons are pressed)</param>
    /// <param name="Shift">Identifies the state of the SHIFT, CTRL, and ALT keys and of what state (0: no SHIFT, CTRL, or ALT pressed, 1: SHIFT pressed, 2: CTRL pressed, 3: CTRL and SHIFT pressed, 4: ALT pressed, 5: ALT and SHIFT pressed, 6: ALT and CTRL pressed, 7: SHIFT and CTRL and ALT pressed)</param>
    /// <param name="X">x-coordinate in device units</param>
    /// <param name="Y">y-coordinate in device units</param>
    public override void OnMouseUp(int Button, int Shift, int X, int Y)
    {
        // The outlines are taken before forwarding the mouse-up, while the labels are still at
        // their old places, so the refresh later also covers the areas they left.
        IPointCollection ipSelectedAnnoRegion = new ESRI.ArcGIS.Geometry.Polygon();
        foreach (var ipAnnoFeature in m_ipEditorWrapper.GetSelectedFeatures().OfType<IAnnotationFeature>())
        {
            IPointCollection ipPolygon = m_oMoveAnnotationWorker.GetAnnotationBoundary(ipAnnoFeature.Annotation) as IPointCollection;
            if (ipPolygon != null)
            {
                ipSelectedAnnoRegion.AddPointCollection(ipPolygon);
            }
        }

        m_ipEditAnnotationTool.OnMouseUp(Button, Shift, X, Y);

        // Only a drag is followed by bracket, leader line and symbology changes; a click is left
        // entirely to the edit-annotation tool.
        if (!m_bWasMoved) return;

        m_bWasMoved = false;

        // The mouse-up position is turned from device units into map units in the focus map's
        // spatial reference, which the hit test expects.
        IPoint ipPoint = ((IActiveView)((IMxDocument)m_ipApplication.Document).FocusMap).ScreenDisplay.DisplayTransformation.ToMapPoint(X, Y);
        ipPoint.SpatialReference = ((IMxDocument)m_ipApplication.Document).FocusMap.SpatialReference;
        // The labels are only processed when the button is released over the selection, so a drag
        // that ends elsewhere changes nothing.
        if (m_oMoveAnnotationPropertiesDialog != null && IsMouseOverSelectedAnnotation(ipPoint))
        {
            m_oMoveAnnotationWorker.Execute(m_oMoveAnnotationPropertiesDialog.MoveAnnotationProperties, ipSelectedAnnoRegion);
        }
    }

    /// <summary>
    /// Occurs when this tool is de-activated 
    /// </summary>
    /// <returns>True if the deactivation should succeed, otherwise false if this command will remain active.</returns>
    public override bool Deactivate()
    {
        if (m_oMoveAnnotationPropertiesDialog != null)
        {
            // The handler is detached before closing, so that closing from here does not clear the
            // current tool while it is being deactivated.
            m_oMoveAnnotationPropertiesDialog.FormClosed -= new FormClosedEventHandler(OnDialogClosed);
            m_oMoveAnnotationPropertiesDialog.Close();
            m_oMoveAnnotationPropertiesDialog = null;
        }
        return true;
    }

    #region Properties

    /// <summary>
    /// Gets the property that determines whether this tool can show its dialog and/or have code occur when it is clicked.
    /// </summary>
    public override bool Enabled
    {
        get
        {
            // The tool is only available during an edit session, because the worker writes to the
            // annotation and linked features.
            return m_ipEditorWrapper.IsEditSessionStarted;
        }
    }

    #endregion

    #region Private methods

    private void OnDialogClosed(Object sender, FormClosedEventArgs e)
    {
        m_ipApplication.CurrentTool = null;
    }

    /// <summary>
    /// Check whether mouse clicked over selected annotation
    /// </summary>
    /// <param name="ipPoint">Mouse clicked point</param>
    /// <returns>True: mouse clicked over selected annotation; False; mouse clicked out of selected annotation.</returns>
    public Boolean IsMouseOverSelectedAnnotation(IPoint ipPoint)
    {
        // A fresh cache built from the editor's current selection, with a tolerance of 10, decides
        // whether the point touches a selected feature.
        IEditSelectionCache ipEditSelectionCache = new EditSelectionCache();
        ipEditSelectionCache.Initialize(m_ipEditorWrapper.Editor, 10);
        return ipEditSelectionCache.HitTest(ipPoint);
    }
    #endregion
  }
}
