/*
 * Provides an ArcMap selection tool that selects features only in layers whose feature class is
 * listed in a lookup table. Before activating it, a caller sets DBS_FC_VVT to that table and
 * PreviousTool to the tool to return to. On a left click, it reads the table's FEATURECLASS and
 * NOTESTABLE columns into a map keyed by lowercase feature class name. It then takes a dragged
 * box, or the clicked point when no real box is drawn, and selects intersecting features in the
 * matching selectable layers. Once the click reaches its try block, the tool hands control back to
 * PreviousTool and releases the COM cursor and row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Common;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Nautical.Utilities;

namespace ESRI.Production.Nautical.Tools {
  [Guid( "3aa403d1-6227-4e85-837d-0bfa2d2cbcef" )]
  [ClassInterface( ClassInterfaceType.None )]
  [ComVisible( true )]
  public sealed class NotesEditorSelectionTool : BaseTool {
    /// <summary>
    /// OnCreate sets this from the hook. It stays null if the hook is not an IApplication, and
    /// OnMouseDown uses it to reach the focus map and to reset the current tool.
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

    public NotesEditorSelectionTool() {
      m_category = "";  //localizable text
      m_caption = "";  //localizable text
      m_message = "";  //localizable text
      m_toolTip = "";  //localizable text
      m_name = "";
      m_bitmap = Resources.GetNotesImg;
      m_cursor = System.Windows.Forms.Cursors.Cross;
    }

    /// <summary>
    /// Each row maps a feature class name to a notes table name. When this is null, OnMouseDown
    /// returns before the try block, so the tool stays current.
    /// </summary>
    public ITable DBS_FC_VVT { get; set; }

    /// <summary>
    /// OnMouseDown assigns this as the current tool in its finally block, whether the selection
    /// succeeded or threw. It may be null.
    /// </summary>
    public ICommandItem PreviousTool { get; set; }

    public override void OnCreate( object hook ) {
      m_application = hook as IApplication;
      // The tool is enabled only when hosted by ArcMap.
      m_enabled = hook is IMxApplication;
    }

    public override void OnClick() {
    }

    public override void OnMouseDown( int Button, int Shift, int X, int Y ) {
      // Clicks other than the left button return before the try block, so the tool is not switched
      // back.
      if ( Button != 1 )
        return;
      if ( null == DBS_FC_VVT )
        return;

      ICursor cursor = null;
      IRow row = null;
      try {
        var basicMap = ( (IMxDocument)m_application.Document ).FocusMap;
        var activeView = (IActiveView)basicMap;

        // The tracked envelope is used only when it is non-null, non-empty and has both width and
        // height. A plain click gives zero width or height, for example, and then the pixel (X, Y)
        // is converted to a map point, so features under the cursor are selected.
        var envelope = ( new RubberEnvelopeClass() ).TrackNew( activeView.ScreenDisplay, null ) as IEnvelope;
        var geometry = !( null == envelope || envelope.IsEmpty || ( 0 == envelope.Width ) || ( 0 == envelope.Height ) )
          ? (IGeometry)envelope
          : activeView.ScreenDisplay.DisplayTransformation.ToMapPoint( X, Y );

        var fcRatRelations = new Dictionary<string, string>();
        // The empty query filter reads every row. Passing true makes a recycling cursor, which can
        // reuse the same row object on each NextRow, so each row's values are read before
        // advancing.
        cursor = DBS_FC_VVT.Search( new QueryFilterClass(), true );
        row = null != cursor ? cursor.NextRow() : null;
        while ( null != row ) {
          // Convert.ToString returns an empty string for a DBNull field value, so rows with no
          // feature class name are skipped by the check below.
          string featureClassName = Convert.ToString( row.Value[row.Fields.FindField( m_sDBS_FC_VVT_FCFieldName )] );
          string ratTableName = Convert.ToString( row.Value[row.Fields.FindField( m_sDBS_FC_VVT_NotesTableFieldName )] );
          if ( string.IsNullOrEmpty( featureClassName ) == false ) {
            // Keys are lowercased so that matching against layer table names ignores case. If
            // "Depths" and "DEPTHS" both appear, they share the key "depths" and the later row's
            // value wins.
            fcRatRelations[featureClassName.ToLower()] = ratTableName;
          }
          row = cursor.NextRow();
        }

        // This query is lazy: it is evaluated once, inside the foreach below. It keeps only
        // selectable layers whose lowercased table name appears among the map keys.
        var featureLayers =
          CartoUtility.GetLayers<IFeatureLayer>( basicMap )
                       .Where( x => x.Selectable )
                       .Where( x => fcRatRelations.Keys.Contains( DesktopUtilities.GetTableName( (ITable)x.FeatureClass ).ToLower() ) );

        // The modifier is read from the live keyboard state, not from the Shift argument. Holding
        // Ctrl adds to the existing selection, and otherwise the selection is replaced.
        var selectionResult = ( System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control ) == System.Windows.Forms.Keys.Control
          ? esriSelectionResultEnum.esriSelectionResultAdd
          : esriSelectionResultEnum.esriSelectionResultNew;
        // Every matching layer is queried with the same geometry and intersects relation. The
        // false argument selects all matching features rather than just one.
        foreach ( var layer in featureLayers ) {
          ( (IFeatureSelection)layer ).SelectFeatures( new SpatialFilterClass() {
            Geometry = geometry,
            GeometryField = layer.FeatureClass.ShapeFieldName,
            SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects
          }, selectionResult, false );
        }
        // The geo-selection phase is redrawn first. SelectionChanged is then raised so that
        // listeners to map selection events update.
        activeView.PartialRefresh( esriViewDrawPhase.esriViewGeoSelection, null, activeView.Extent );
        ( (ISelectionEvents)basicMap ).SelectionChanged();
        return;
      }
      catch ( Exception ex ) {
        ExceptionsUtilities.HandleException(ex);
        return;
      }
      finally {
        // This runs after success and after a handled exception alike. The row is non-null here
        // only if the loop was left early by an exception, because a completed loop ends with row
        // set to null.
        m_application.CurrentTool = PreviousTool;
        if ( null != row )
          Marshal.ReleaseComObject( row );
        if ( null != cursor )
          Marshal.ReleaseComObject( cursor );
      }
    }

    const string m_sDBS_FC_VVT_FCFieldName = "FEATURECLASS";
    const string m_sDBS_FC_VVT_NotesTableFieldName = "NOTESTABLE";

    /// <summary>
    /// ParseTableName splits a qualified name into database, owner and table parts, and only the
    /// table part is returned. For example, "db.owner.Soundings" yields "Soundings". The workspace
    /// must implement ISQLSyntax, or the cast throws.
    /// </summary>
    public static string GetTableName( IWorkspace esriWorkspace, string fullName ) {
      string unused, unused2, tableName;
      ( (ISQLSyntax)esriWorkspace ).ParseTableName( fullName, out unused, out unused2, out tableName );
      return tableName;
    }

    public override void OnMouseMove( int Button, int Shift, int X, int Y ) {
    }

    public override void OnMouseUp( int Button, int Shift, int X, int Y ) {
    }
  }
}
