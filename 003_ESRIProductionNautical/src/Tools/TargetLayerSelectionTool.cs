/*
 * Provides an ArcMap selection tool that selects features in one preset layer and then hands
 * control back. A caller sets TargetLayer and PreviousTool before activating it. A left click
 * either takes a dragged rubber-band box, or the clicked point when the box has no area, and
 * selects the layer's features that intersect it. The selection replaces the current one, or adds
 * to it while Ctrl is held. The tool then refreshes the selection drawing, raises the map's
 * selection-changed event, and makes PreviousTool current again.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Nautical.Utilities;

namespace ESRI.Production.Nautical.Tools {
  [Guid( "7adb7046-def1-47c6-8001-a92ad0851e45" )]
  [ClassInterface( ClassInterfaceType.None )]
  [ProgId( "ESRI.Production.Nautical.Tools.TargetLayerSelectionTool" )]
  [ComVisible( true )]
  public sealed class TargetLayerSelectionTool : BaseTool {
    /// <summary>
    /// OnCreate sets this from the hook. OnMouseDown uses it to reach the focus map and to restore
    /// PreviousTool.
    /// </summary>
    private IApplication m_application;

    [ComRegisterFunction]
    [ComVisible( false )]
    private static void RegisterFunction( Type registerType ) {
      ArcGISCategoryRegistration(registerType);
    }

    [ComUnregisterFunction]
    [ComVisible( false )]
    private static void UnregisterFunction( Type registerType ) {
      ArcGISCategoryUnregistration(registerType);
    }

    private static void ArcGISCategoryRegistration( Type registerType ) {
      MxCommands.Register( string.Format( @"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID ) );
    }
    private static void ArcGISCategoryUnregistration( Type registerType ) {
      MxCommands.Unregister( string.Format( @"HKEY_CLASSES_ROOT\CLSID\{{{0}}}", registerType.GUID ) );
    }

    public TargetLayerSelectionTool() {
      m_category = "";  //localizable text
      m_caption = "";  //localizable text
      m_message = "";  //localizable text
      m_toolTip = "";  //localizable text
      m_name = "";
      m_bitmap = Resources.SelectFeature2;
      m_cursor = System.Windows.Forms.Cursors.Cross;
    }

    /// <summary>
    /// This is the only layer searched. When it is null, clicks are ignored and the tool stays
    /// current.
    /// </summary>
    public IFeatureLayer TargetLayer { get; set; }
    /// <summary>
    /// This is restored as the current tool after each left click that reaches the try block, even
    /// one that throws. It may be null.
    /// </summary>
    public ICommandItem PreviousTool { get; set; }

    public override void OnCreate( object hook ) {
      m_application = hook as IApplication;
      // The tool is enabled only when the hook is an ArcMap application.
      m_enabled = hook is IMxApplication;
    }

    public override void OnClick() {
    }

    public override void OnMouseDown( int Button, int Shift, int X, int Y ) {
      // Clicks other than the left button return before the try block, so the tool is not switched
      // back.
      if ( Button != 1 )
        return;
      if ( null == TargetLayer )
        return;

      try {
        var basicMap = ( (IMxDocument)m_application.Document ).FocusMap;
        var activeView = (IActiveView)basicMap;
        // The tracked box counts only if it is non-null, non-empty and has non-zero width and
        // height. Otherwise the click pixel (X, Y) becomes a map point. For example, a click
        // without dragging gives a zero-size envelope and selects features at that point.
        var envelope = ( new RubberEnvelopeClass() ).TrackNew( activeView.ScreenDisplay, null ) as IEnvelope;
        var geometry = !( null == envelope || envelope.IsEmpty || ( 0 == envelope.Width ) || ( 0 == envelope.Height ) )
          ? (IGeometry)envelope
          : activeView.ScreenDisplay.DisplayTransformation.ToMapPoint( X, Y );

        // Ctrl is read from the live keyboard state rather than from the Shift argument. With Ctrl
        // held, features are added to the selection, and otherwise they replace it.
        var selectionResult = ( System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control ) == System.Windows.Forms.Keys.Control
          ? esriSelectionResultEnum.esriSelectionResultAdd
          : esriSelectionResultEnum.esriSelectionResultNew;

        ( (IFeatureSelection)TargetLayer ).SelectFeatures( new SpatialFilterClass() {
          Geometry = geometry,
          GeometryField = TargetLayer.FeatureClass.ShapeFieldName,
          SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects
        }, selectionResult, false );

        // Only the geo-selection phase of the current extent is redrawn. The event raised next
        // notifies listeners that the map's selection changed.
        activeView.PartialRefresh( esriViewDrawPhase.esriViewGeoSelection, null, activeView.Extent );
        ( (ISelectionEvents)basicMap ).SelectionChanged();
      }
      catch ( Exception ex ) {
        ExceptionsUtilities.HandleException( ex );
      }
      finally {
        // The previous tool is restored in finally, so the switch happens after an exception as
        // well as after success.
        m_application.CurrentTool = PreviousTool;
      }
    }

    public override void OnMouseMove( int Button, int Shift, int X, int Y ) {
    }

    public override void OnMouseUp( int Button, int Shift, int X, int Y ) {
    }
  }
}
