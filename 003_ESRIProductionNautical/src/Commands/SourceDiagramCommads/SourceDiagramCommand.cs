/*
 * Creates a source diagram for a selected feature in the restrictive layer, from the source layer
 * features that were used to create it, when the user clicks the command in ArcMap. OnClick checks
 * its preconditions in order and stops with a message box at the first one that fails: the user
 * declines to proceed during an edit session, the restrictive layer is missing, it has no
 * selection, the source layer is missing, or that layer has no union field. Once they all pass, it
 * hands the layers, the field, the destination names and the page layout to SourceDiagramWorker.
 * If the worker reports table-of-contents changes, it switches to layout view and scales the
 * diagram's map frame from the focus map.
 */
namespace ESRI.Production.Nautical.Commands.SourceDiagramCommads
{
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.Production.Nautical.Properties;
    using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
    using System.Windows.Forms;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
    using ESRI.Production.Nautical.Common.ArcObjectsSpace.Layout;
    using ESRI.Production.Nautical.Common.Utilities;
    using Production.Desktop;
    using System.Runtime.InteropServices;
    using System.Linq;
    using System;

    /// <summary>
    /// A command that starts the worker which creates the source diagram from
    /// the source features used to create an selected restrictive feature.
    /// </summary>
    [Guid("E976A2DE-8441-40CA-B95A-A28237F8190A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("ESRI.Production.Nautical.Commands.SourceDiagramCommand")]
    public sealed class SourceDiagramCommand : PLTSBaseMxCommand
    {
        #region Constants
        /// <summary>
        /// Name passed to the worker for the layer it writes the diagram into.
        /// </summary>
        public const string DESTINATION_FEATURE_LAYER_NAME = "Ecrarea_SD";
        /// <summary>
        /// Field on the source layer that is passed to the worker; the command stops if the source
        /// table lacks it.
        /// </summary>
        public const string UNION_FIELD_NAME = "f_code";
        /// <summary>
        /// Map name used twice: the worker receives it, and after the worker runs it is used to
        /// find the matching map frame in the page layout.
        /// </summary>
        public const string DESTINATION_MAP_FRAME_NAME = "Source Diagram";
        public const string RESTRICTIVE_FEATURE_LAYER_NAME = "DQYAREA";
        public const string SOURCE_FEATURE_LAYER_NAME = "ECRAREA";
        /// <summary>
        /// Multiplier applied to the focus map's rounded scale and reference scale to give the
        /// source diagram frame's scales.
        /// </summary>
        public const int SOURCE_DIAGRAM_MAP_SCALE_FACTOR = 10;
        #endregion

        #region Constructors
        /// <summary>
        /// Create an instance of SourceDiagramCommand class initializing all of the
        /// parameters that will appear in the user interface for describing it.
        /// </summary>
        public SourceDiagramCommand() : base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            // Internal command name, kept apart from the localized caption, message and tooltip
            // below.
            m_name = "NauticalCartography_CreateEpodsSourceDiagram";
            m_caption = Resources.SourceDiagramToolCaption;
            m_message = Resources.SourceDiagramToolMessage;
            m_toolTip = Resources.SourceDiagramToolToolTip;
            m_category = Resources.NauticalCartographyComponentCategory;
            m_helpFile = Resources.HelpFileName;
            m_bitmap = Resources.CreateSourceDiagramBitmap;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Checks run in order, and each failure returns before any layer or layout is changed.
        /// </summary>
        public override void OnClick()
        {
            var mxDoc = (IMxDocument)Application.Document;
            var pageLayout = ((IMxDocument)Application.Document).PageLayout;
            var map = ((IMxDocument)Application.Document).ActiveView.FocusMap;

            // During an edit session the user is asked to confirm, and any answer other than Yes
            // cancels the command.
            if (EditorWrapper.GetInstance(Application).IsEditSessionStarted)
            {
                var dr = MessageBox.Show(Resources.SourceDiagramEditSessionStartedMessage,
                                Resources.SourceDiagramMessageCaption,
                                MessageBoxButtons.YesNo);

                if (dr != DialogResult.Yes) return;
            }

            // The restrictive layer is looked up by name in the focus map; a null wrapper means no
            // matching layer was found.
            var restrictiveFeatureLayerWrapper = FeatureLayerWrapper.CreateInstance(
                CartoUtility.FindFeatureLayerByName(map, RESTRICTIVE_FEATURE_LAYER_NAME, true));
            if (restrictiveFeatureLayerWrapper == null)
            {
                MessageBox.Show(Resources.SourceDiagramRestrictiveLayerIsMissing, Resources.SourceDiagramMessageCaption);
                return;
            }

            // A selected restrictive feature is required because the diagram is built for the
            // selection.
            if (restrictiveFeatureLayerWrapper.SelectedRowCount == 0)
            {
                MessageBox.Show(Resources.SourceDiagramRestictiveFeatureIsNotSelected, Resources.SourceDiagramMessageCaption);
                return;
            }

            var sourceFeatureLayerWrapper = FeatureLayerWrapper.CreateInstance(
                CartoUtility.FindFeatureLayerByName(map, SOURCE_FEATURE_LAYER_NAME, true));
            if (sourceFeatureLayerWrapper == null)
            {
                MessageBox.Show(Resources.SourceDiagramSourceLayerIsMissing, Resources.SourceDiagramMessageCaption);
                return;
            }

            // GetField returns null when the source table has no such field, so this check stops
            // the worker from starting without it.
            var unionField = sourceFeatureLayerWrapper.Table.GetField(UNION_FIELD_NAME);
            if(unionField == null)
            {
                MessageBox.Show(Resources.SourceDiagramSourceAttributeIsMissing, Resources.SourceDiagramMessageCaption);
                return;
            }

            // CreateInstance can return null, and in that case the command ends silently.
            var sourceDiagramWorker = SourceDiagramWorker.CreateInstance(
                restrictiveFeatureLayerWrapper,
                sourceFeatureLayerWrapper, 
                unionField,
                DESTINATION_FEATURE_LAYER_NAME, 
                DESTINATION_MAP_FRAME_NAME,
                pageLayout);
            if(sourceDiagramWorker != null)
            {
                sourceDiagramWorker.Execute();
                // The view is adjusted only when the worker reports that it changed the table of
                // contents.
                if(sourceDiagramWorker.TOCItemsWereChanged)
                {
                    ((IMxDocument)Application.Document).ActiveView = (IActiveView)((IMxDocument)Application.Document).PageLayout;
                    ((IMxDocument)Application.Document).UpdateContents();

                    // Looks among the page layout's elements for a map frame whose map name
                    // matches the destination frame name.
                    var mapFrame = (IMapFrame) mxDoc.PageLayout.GetElements().
                        Where(elm => elm is IMapFrame).FirstOrDefault(elm => ((IMapFrame)elm).Map.Name == DESTINATION_MAP_FRAME_NAME);
                    // Example: a focus map scale of 24,999.6 rounds to 25,000, giving a diagram
                    // scale of 250,000.
                    mapFrame.Map.MapScale = Math.Round(mxDoc.FocusMap.MapScale) * SOURCE_DIAGRAM_MAP_SCALE_FACTOR;
                    mapFrame.Map.ReferenceScale = Math.Round(mxDoc.FocusMap.ReferenceScale) * SOURCE_DIAGRAM_MAP_SCALE_FACTOR;
                }
            }
        }
        #endregion
    }
}
