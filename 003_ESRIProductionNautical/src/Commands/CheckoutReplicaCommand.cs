/*
 * Checks out a polygon-filtered replica from a chosen version of a versioned geodatabase into an
 * existing file geodatabase. On click, the polygon features selected in the focus map are merged
 * into one extraction polygon. A dialog then supplies the target file geodatabase, version,
 * workspace, where clause and replica name. Two recursive helpers walk the source dataset names,
 * skipping an exclusion list and any feature class or table the target lacks. One helper builds
 * the name list for data extraction and the other builds the replica dataset descriptions. Rows
 * are extracted first; orphan relationships may then be removed by a toolbox tool, and the replica
 * is registered without copying data.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Output;
using SystemEsriArc = ESRI.ArcGIS;
using SysEsriArc1SysAltr = ESRI.ArcGIS.SystemUI;
using SysEsriArcSysUI = ESRI.ArcGIS.SystemUI;
using SysEsriArcFw = ESRI.ArcGIS.Framework;
using SysEsriArcGDB = ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.ArcMapUI;

using ArcGiSMapSys = ESRI.ArcGIS.Framework;
using SysEsriArcSystem = ESRI.ArcGIS.esriSystem;
using ESRI.Production.Desktop;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Commands
{
	/// <summary>
	/// COM registration with a fixed GUID and ProgId lets the host create the command by ProgId;
	/// ClassInterfaceType.None exposes only the interfaces the class implements.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), 
		System.Runtime.InteropServices.Guid("F9D62B3D-7A5C-4DA8-99C5-A5685B580EB3"),
		ProgId("ESRI.Production.Nautical.Commands.CheckoutReplicaCommand"),
		ComVisible(true)]
	public class CheckoutReplicaCommand : PLTSBaseMxCommand
	{
        /// <summary>
        /// member variables
        /// </summary>
        private ESRI.Production.Desktop.IPLTSDesktopUtils m_ipPltsDesktopUtils = null;
        /// <summary>
        /// Upper-case, unqualified table names that neither helper passes to extraction or
        /// replication. List.Contains matching is exact and case sensitive, so both helpers
        /// upper-case each name and drop its qualifiers before the lookup.
        /// </summary>
        private List<string> m_ListExcludedTables = new List<string> { "PLTS_PRODUCT", 
                                                                        "PLTS_VECTORISOLATEDNODES",
                                                                        "PLTS_VECTOR_EDGES",
                                                                        "PLTS_VECTOREDGES",
                                                                        "PLTS_VECTORCONNECTEDNODES",
                                                                        "PLTS_SREL",
                                                                        "PLTS_NAME",
                                                                        "PLTS_MASTER_SLAVES",
                                                                        "COMPRESS_LOG",
                                                                        "PD_COMPONENTS",
                                                                        "PD_DATAMODELVERSION",
                                                                        "PD_FEATUREMETADATA",
                                                                        "PD_MAINTAINEDINSTANCE",
                                                                        "PD_PROPERTIES",
                                                                        "PD_PROPERTYFOLDERS" };
        /// <summary>
        /// Tests whether a dataset of a given name already exists in the target workspace. Feature
        /// classes and tables the target lacks are skipped, so the target's schema must already
        /// hold every dataset to be checked out.
        /// </summary>
        private ESRI.Production.Engine.IPLTSUtils m_oPLTSUtils = new ESRI.Production.Engine.PLTSUtilsClass();
		/// <summary>
		/// The base receives an empty string and the nautical extension name; the fields set below
		/// give the caption, message, tooltip, category and bitmap from resources.
		/// </summary>
		public CheckoutReplicaCommand() : base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
		{
			m_category = ESRI.Production.Nautical.Properties.Resources.NauticalComponentCategory;
			m_caption = ESRI.Production.Nautical.Properties.Resources.CheckoutReplicaCaption;
			m_message = ESRI.Production.Nautical.Properties.Resources.CheckoutReplicaMessage;  // localizable text 
			m_toolTip = ESRI.Production.Nautical.Properties.Resources.CheckoutReplicaCaption;  // localizable text 
			m_name = "Nautical_CheckoutNauticalReplica";   //unique id, non-localizable (e.g. "MyCategory_MyCommand")
			m_helpFile = "csPLTSNauticalSolution.hlp";

            m_bitmap = ESRI.Production.Nautical.Properties.Resources.CheckoutReplica;

            m_ipPltsDesktopUtils = new PLTSDesktopUtilsClass();
        }

        #region Overridden Class Methods

        /// <summary>
        /// Occurs when this command is created
        /// </summary>
        /// <param name="hook">Instance of the application</param>
        public override void OnCreate(object hook)
        {
            // The base call runs first so that Application is available to OnClick and Enabled.
            base.OnCreate(hook);
            ESRI.ArcGIS.Framework.IApplication oApp = this.Application;
        }

        /// <summary>
        /// Occurs when this command is clicked
        /// </summary>
        public override void OnClick()
        {
            // Clearing the current tool deactivates any active map tool before the modal dialogs
            // open.
            Application.CurrentTool = null;
            IMxDocument document = Application.Document as IMxDocument;
            // The focus map's feature selection spans all of its layers and is read here as a
            // feature enumerator.
            ESRI.ArcGIS.Geodatabase.IEnumFeature enumFeature = document.FocusMap.FeatureSelection as ESRI.ArcGIS.Geodatabase.IEnumFeature;
            // A geometry bag gathers the selected polygons so that ConstructUnion can merge them
            // in one call.
            ESRI.ArcGIS.Geometry.IGeometry shape = new ESRI.ArcGIS.Geometry.GeometryBagClass();
            ESRI.ArcGIS.Geometry.IGeometryCollection shapeCollection = (ESRI.ArcGIS.Geometry.IGeometryCollection)shape;

            enumFeature.Reset();
            ESRI.ArcGIS.Geodatabase.IFeature oFeature = enumFeature.Next();
            // Stays true until the first polygon is found. That polygon's spatial reference is
            // then given to the bag, so the union is built in it.
            bool bShapeCollectionEmpty = true;
            while (oFeature != null)
            {
                // Selected features of other shape types are ignored. For example, a selection of
                // one point and two polygons yields a bag of two polygons.
                if (oFeature.Shape is ESRI.ArcGIS.Geometry.IPolygon)
                {
                    if (bShapeCollectionEmpty)
                    {
                        bShapeCollectionEmpty = false;
                        shape.SpatialReference = oFeature.Shape.SpatialReference;
                    }
                    // Passing Type.Missing for both position arguments appends the geometry at the
                    // end of the bag.
                    object before = System.Type.Missing;
                    object after = System.Type.Missing;
                    shapeCollection.AddGeometry(oFeature.Shape, ref before, ref after);
                }
                oFeature = enumFeature.Next();
            }
            // With no selected polygon, the command stops here, before any dialog opens.
            if (bShapeCollectionEmpty)
            {
                System.Windows.Forms.MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.ErrSelectExtractionPolygon, ESRI.Production.Nautical.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            // The union dissolves overlapping polygons into one. Disjoint polygons become parts of
            // a single multipart polygon that serves as the spatial filter for every later step.
            ESRI.ArcGIS.Geometry.PolygonClass oPolygonClass = new ESRI.ArcGIS.Geometry.PolygonClass();
            ((ESRI.ArcGIS.Geometry.ITopologicalOperator)oPolygonClass).ConstructUnion(shape as ESRI.ArcGIS.Geometry.IEnumGeometry);

            ESRI.ArcGIS.Geometry.IPolygon extractionPolygon = oPolygonClass as ESRI.ArcGIS.Geometry.IPolygon;

            Dialogs.CheckoutReplicaInputsDialog oCheckoutReplicaInputsDialog = new Dialogs.CheckoutReplicaInputsDialog();
            oCheckoutReplicaInputsDialog.App = this.Application;
            oCheckoutReplicaInputsDialog.Opacity = 0d;
            IntPtr mainWindowPtr;
            System.Windows.Forms.IWin32Window win;
            // Wrapping the application's main window handle makes that window the owner of the
            // modal inputs dialog.
            mainWindowPtr = new IntPtr(Application.hWnd);
            win = new Common.Utilities.WindowWrapper(mainWindowPtr);
            if (oCheckoutReplicaInputsDialog.ShowDialog(win) == System.Windows.Forms.DialogResult.OK)
            {
                string strTargetFGDB = oCheckoutReplicaInputsDialog.TargetFGDB;
                ESRI.ArcGIS.Geodatabase.IVersionInfo versionInfo = oCheckoutReplicaInputsDialog.SelectedVersion;
                ESRI.ArcGIS.Geodatabase.IWorkspace oSDEWorkspace = oCheckoutReplicaInputsDialog.SDEWorkspace;
                // A version can only be looked up through a versioned workspace, so a
                // non-versioned workspace ends the command with an error.
                ESRI.ArcGIS.Geodatabase.IVersionedWorkspace oVersionedWorkspace = oSDEWorkspace as ESRI.ArcGIS.Geodatabase.IVersionedWorkspace;
                if (oVersionedWorkspace == null)
                {
                    System.Windows.Forms.MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.SDEWorkspaceNotVersioned, ESRI.Production.Nautical.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                // The version found by name is itself a workspace. It replaces oSDEWorkspace, so
                // dataset enumeration, the source GeoDataServer and replica registration all read
                // that version.
                ESRI.ArcGIS.Geodatabase.IVersion version = oVersionedWorkspace.FindVersion(versionInfo.VersionName);
                oSDEWorkspace = version as ESRI.ArcGIS.Geodatabase.IWorkspace;
                if (version == null || oSDEWorkspace == null)
                {
                    System.Windows.Forms.MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.ErrVersion, ESRI.Production.Nautical.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
                // The progress dialog's cancel button is disabled. Each Continue check between
                // stages returns through the finally block, which hides the dialog.
                ESRI.ArcGIS.esriSystem.ITrackCancel oTrackCancel = new ESRI.ArcGIS.Display.CancelTrackerClass();
                ESRI.ArcGIS.esriSystem.IStepProgressor oStepProg = new ESRI.ArcGIS.Framework.ProgressDialogFactoryClass().Create(oTrackCancel, Application.hWnd);
                // The position advances by one after each stage: opening the target, configuring,
                // optional relationship cleanup, before registration and after registration.
                oStepProg.MaxRange = 4;
                ESRI.ArcGIS.Framework.IProgressDialog2 oProgDlg = oStepProg as ESRI.ArcGIS.Framework.IProgressDialog2;
                oProgDlg.CancelEnabled = false;
                oProgDlg.Title = ESRI.Production.Nautical.Properties.Resources.CreatingCheckoutReplica;
                oProgDlg.Description = ESRI.Production.Nautical.Properties.Resources.CreatingCheckoutReplica;
                oProgDlg.ShowDialog();
                try
                {
                    oStepProg.Message = ESRI.Production.Nautical.Properties.Resources.OpeningFGDBWorkspace;
                    // OpenFromFile opens an existing file geodatabase; the path comes unchanged
                    // from the dialog.
                    ESRI.ArcGIS.Geodatabase.IWorkspace oTargetWksp = new ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass().OpenFromFile(strTargetFGDB, Application.hWnd);
                    if (!oTrackCancel.Continue()) return;
                    oStepProg.Position = oStepProg.Position + 1;

                    oStepProg.Message = ESRI.Production.Nautical.Properties.Resources.ConfiguringReplica;
                    // Two GeoDataServers wrap the source version and the target workspace. They
                    // are used only by CreateReplica at the end.
                    ESRI.ArcGIS.GeoDatabaseDistributed.IGeoDataServerInit gdsInit1 = new ESRI.ArcGIS.GeoDatabaseDistributed.GeoDataServerClass();
                    gdsInit1.InitWithWorkspace(oSDEWorkspace);
                    ESRI.ArcGIS.GeoDatabaseDistributed.IGeoDataServerInit gdsInit2 = new ESRI.ArcGIS.GeoDatabaseDistributed.GeoDataServerClass();
                    gdsInit2.InitWithWorkspace(oTargetWksp);
                    string strWhereClause = oCheckoutReplicaInputsDialog.WhereClause;

                    ESRI.ArcGIS.GeoDatabaseDistributed.IGeoDataServer gds1 = gdsInit1 as ESRI.ArcGIS.GeoDatabaseDistributed.IGeoDataServer;
                    ESRI.ArcGIS.GeoDatabaseDistributed.IGeoDataServer gds2 = gdsInit2 as ESRI.ArcGIS.GeoDatabaseDistributed.IGeoDataServer;

                    // Replica description for registration. Its datasets intersect the extraction
                    // polygon, use the simple model, and SingleGeneration marks it as a one-way
                    // checkout.
                    ESRI.ArcGIS.Geodatabase.IGPReplicaDescription oReplicaDescription = new ESRI.ArcGIS.Geodatabase.GPReplicaDescriptionClass();
                    oReplicaDescription.QueryGeometry = extractionPolygon;
                    oReplicaDescription.SpatialRelation = ESRI.ArcGIS.Geodatabase.esriSpatialRelEnum.esriSpatialRelIntersects;
                    oReplicaDescription.ModelType = ESRI.ArcGIS.Geodatabase.esriReplicaModelType.esriModelTypeSimple;
                    oReplicaDescription.SingleGeneration = true;
                    ESRI.ArcGIS.Geodatabase.IGPReplicaDatasets oReplicaDSs = new ESRI.ArcGIS.Geodatabase.GPReplicaDatasetsClass();
                    ESRI.ArcGIS.Geodatabase.IEnumDatasetName oEnumDatasetName = oSDEWorkspace.get_DatasetNames(ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTAny);
                    // Both helpers consume the enumerator through Next, so it is reset before each
                    // walk; without the second Reset the names walk would find nothing.
                    oEnumDatasetName.Reset();
                    AddDatasetsToReplica(oEnumDatasetName, oReplicaDSs, oSDEWorkspace, oTargetWksp, strWhereClause);
                    oReplicaDescription.ReplicaDatasets = oReplicaDSs;

                    ESRI.ArcGIS.Geodatabase.IGPReplicaOptions oReplicaOptions = new ESRI.ArcGIS.Geodatabase.GPReplicaOptionsClass();
                    // RegisterReplicaOnly makes CreateReplica record the replica without copying
                    // rows; the rows reach the target through the earlier Extract call.
                    oReplicaOptions.AccessType = ESRI.ArcGIS.Geodatabase.esriReplicaAccessType.esriReplicaAccessNone;
                    oReplicaOptions.RegisterReplicaOnly = true;

                    ESRI.ArcGIS.esriSystem.IEnumNameEdit oEnumNameEdit = new ESRI.ArcGIS.Geodatabase.NamesEnumeratorClass();
                    oEnumDatasetName.Reset();
                    AddDatasetsToNamesEnum(oEnumDatasetName, oEnumNameEdit, oTargetWksp);

                    ESRI.ArcGIS.GeoDatabaseDistributed.IDataExtraction de = new ESRI.ArcGIS.GeoDatabaseDistributed.DataExtractionClass();
                    ESRI.ArcGIS.Geodatabase.IReplicaDescription rd = new ESRI.ArcGIS.Geodatabase.ReplicaDescriptionClass();
                    ESRI.ArcGIS.Geodatabase.IWorkspaceName oTargetWSName = (oTargetWksp as ESRI.ArcGIS.Geodatabase.IDataset).FullName as ESRI.ArcGIS.Geodatabase.IWorkspaceName;
                    // The extraction description is built from the filtered name list and points
                    // at the target workspace's full name.
                    rd.Init(oEnumNameEdit as ESRI.ArcGIS.esriSystem.IEnumName, oTargetWSName, true, ESRI.ArcGIS.Geodatabase.esriDataExtractionType.esriDataExtraction);
                    rd.ReplicaModelType = ESRI.ArcGIS.Geodatabase.esriReplicaModelType.esriModelTypeSimple;
                    ESRI.ArcGIS.Geodatabase.IReplicaFilterDescriptionEdit filterDescription = rd as ESRI.ArcGIS.Geodatabase.IReplicaFilterDescriptionEdit;
                    filterDescription.Geometry = (ESRI.ArcGIS.Geometry.IGeometry)extractionPolygon;
                    filterDescription.SpatialRelation = ESRI.ArcGIS.Geodatabase.esriSpatialRelEnum.esriSpatialRelIntersects;
                    // Each table in the extraction description receives the dialog's where clause
                    // as a definition query. Feature classes are also filtered by the extraction
                    // polygon. Other tables are filtered by the definition query alone, which
                    // matches the settings AddDatasetsToReplica gives the replica datasets.
                    for (int nField = 0; nField < rd.TableNameCount; nField++)
                    {
                        ESRI.ArcGIS.Geodatabase.IDatasetName oDSName = rd.get_TableName(nField) as ESRI.ArcGIS.Geodatabase.IDatasetName;
                        string strTableName = oDSName.Name;
                        filterDescription.set_TableUsesDefQuery(nField, true);
                        filterDescription.set_TableDefQuery(nField, strWhereClause);

                        if (oDSName.Type == ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTFeatureClass)
                        {
                            filterDescription.set_TableUsesQueryGeometry(nField, true);
                        }
                        else
                        {
                            filterDescription.set_TableUsesQueryGeometry(nField, false);
                            filterDescription.set_RowsType(nField, ESRI.ArcGIS.Geodatabase.esriRowsType.esriRowsTypeFilter);
                        }
                    }
                    // Reaching this check finishes the configuration stage; data extraction
                    // follows.
                    if (!oTrackCancel.Continue()) return;
                    oStepProg.Position = oStepProg.Position + 1;

                    oStepProg.Message = ESRI.Production.Nautical.Properties.Resources.ExtractingData;
                    try
                    {
                        // The true argument reuses the schema already in the target. Any failure here ends the
                        // command with the message only. Rows already written to the target are
                        // left in place.
                        de.Extract(rd, true);
                    }
                    catch (Exception oEx2)
                    {
                        MessageBox.Show(oEx2.Message, ESRI.Production.Nautical.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK);
                        return;
                    }

                    // Relationship cleanup runs only when the dialog's option is set; otherwise
                    // registration follows extraction directly.
                    if (oCheckoutReplicaInputsDialog.FilterRelationships)
                    {
                        if (!oTrackCancel.Continue()) return;
                        oStepProg.Position = oStepProg.Position + 1;
                        oStepProg.Message = ESRI.Production.Nautical.Properties.Resources.RemoveOrphanFREL;

                        ESRI.ArcGIS.Geoprocessor.Geoprocessor gp = new ESRI.ArcGIS.Geoprocessor.Geoprocessor();

                        // The caller's AddOutputsToMap setting is saved and turned off so the
                        // tool's output is not added to the map. It is restored only when the tool
                        // succeeds.
                        bool addOutputsToMap = gp.AddOutputsToMap;
                        gp.AddOutputsToMap = false;

                        // The toolbox is looked for under the product install directory. If it is
                        // missing, the command stops with the extracted rows already in the target
                        // and no replica registered.
                        string tbPath = System.IO.Path.Combine(Production.Engine.ResourceUtilities.GetDirectoryPath(Production.Engine.productionDirectoryPath.esriProductionProductInstallDir), @"ArcToolbox\Toolboxes\Nautical Tools.tbx");

                        if (!System.IO.File.Exists(tbPath))
                        {
                            MessageBox.Show("Failed to locate Nautical Tools.tbx!", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return;
                        }

                        gp.AddToolbox(tbPath);

                        ESRI.ArcGIS.esriSystem.IVariantArray gpParms = new ESRI.ArcGIS.esriSystem.VarArrayClass();
                        // The tool receives the target workspace and the
                        // REMOVE_ORPHAN_RELATIONSHIPS keyword. The name suffix after the
                        // underscore is the toolbox alias used by the geoprocessor.
                        gpParms.Add((object)oTargetWksp);
                        gpParms.Add("REMOVE_ORPHAN_RELATIONSHIPS");
                        ESRI.ArcGIS.Geoprocessing.IGeoProcessorResult result = null;
                        try
                        {
                            // Failures from Execute are shown in full, stack trace included,
                            // through ToString.
                            result = (ESRI.ArcGIS.Geoprocessing.IGeoProcessorResult)gp.Execute("RepairNauticalData_nautical", gpParms, oTrackCancel);
                        }
                        catch (System.Runtime.InteropServices.COMException comExcep)
                        {
                            MessageBox.Show(comExcep.ToString(), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return;
                        }
                        catch (System.Exception excep)
                        {
                            MessageBox.Show(excep.ToString(), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return;
                        }

                        // A tool result other than succeeded stops the command before the replica
                        // is registered.
                        if (result.Status != ESRI.ArcGIS.esriSystem.esriJobStatus.esriJobSucceeded)
                        {
                            MessageBox.Show("Encountered an error removing orphan relationships!", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return;
                        }
                        
                        gp.AddOutputsToMap = addOutputsToMap;
                    }

                    ESRI.ArcGIS.GeoDatabaseDistributed.IReplicationAgent ra = new ESRI.ArcGIS.GeoDatabaseDistributed.ReplicationAgentClass();

                    if (!oTrackCancel.Continue()) return;
                    oStepProg.Position = oStepProg.Position + 1;
                    oStepProg.Message = ESRI.Production.Nautical.Properties.Resources.RegisteringReplica;
                    try
                    {
                        // Registration uses the version name from the dialog, both GeoDataServers,
                        // the replica name, and the description and options built above.
                        ra.CreateReplica(versionInfo.VersionName, gds1, gds2, oCheckoutReplicaInputsDialog.ReplicaName, oReplicaDescription, oReplicaOptions);
                    }
                    catch (Exception oEx)
                    {
                        MessageBox.Show(oEx.Message, ESRI.Production.Nautical.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK);
                        return;
                    }

                    if (!oTrackCancel.Continue()) return;
                    oStepProg.Position = oStepProg.Position + 1;
                    oStepProg.Message = ESRI.Production.Nautical.Properties.Resources.FinishedReplicaCreation;

                    // The target topology step runs only when OpenTopology returns a topology
                    // named Nautical_Topology. An exception from that call reaches the outer
                    // catch.
                    ESRI.ArcGIS.Geodatabase.ITopologyWorkspace topoWs = oTargetWksp as ESRI.ArcGIS.Geodatabase.ITopologyWorkspace;

                    if (topoWs.OpenTopology("Nautical_Topology") != null)
                    {
                        ESRI.ArcGIS.Geodatabase.IWorkspaceEdit oTargetWsEdit = oTargetWksp as ESRI.ArcGIS.Geodatabase.IWorkspaceEdit;

                        // Editing starts without undo/redo. The feature write below sits in one
                        // edit operation, and StopEditing(true) saves the edits.
                        oTargetWsEdit.StartEditing(false);
                        oTargetWsEdit.StartEditOperation();

                        // The first table dataset in the target is used only to learn its database
                        // and owner qualifiers, so MetadataA can be named the same way.
                        ESRI.ArcGIS.Geodatabase.ITable oTable = oTargetWksp.get_Datasets(ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTTable).Next() as ESRI.ArcGIS.Geodatabase.ITable;
                        if (oTable == null)
                        {
                            MessageBox.Show("Failed to find a table in the target workspace!");
                            return;
                        }

                        ESRI.ArcGIS.Geodatabase.ISQLSyntax pSQLSyntax = oTargetWksp as ESRI.ArcGIS.Geodatabase.ISQLSyntax;
                        String tname = (oTable as ESRI.ArcGIS.Geodatabase.IDataset).Name;
                        String owner;
                        String dbname;
                        String tablename;

                        pSQLSyntax.ParseTableName(tname, out dbname, out owner, out tablename);

                        ESRI.ArcGIS.Geodatabase.IFeatureWorkspace featWs1 = oTargetWksp as ESRI.ArcGIS.Geodatabase.IFeatureWorkspace;

                        // QualifyTableName builds the MetadataA name from the database and owner
                        // parsed from the sampled table.
                        String name = pSQLSyntax.QualifyTableName(dbname, owner, "MetadataA");

                        ESRI.ArcGIS.Geodatabase.IFeatureClass fClass = featWs1.OpenFeatureClass(name);
                        if (fClass == null)
                        {
                            MessageBox.Show("Failed to open MetadataA in the target workspace!");
                            return;
                        }

                        // A MetadataA feature is created with the extraction polygon, stored and
                        // then deleted inside the same edit operation, so no row remains in
                        // MetadataA once edits are saved.
                        ESRI.ArcGIS.Geodatabase.IFeature aFeature = fClass.CreateFeature();
                        aFeature.Shape = extractionPolygon as ESRI.ArcGIS.Geometry.IGeometry;
                        aFeature.Store();
                        aFeature.Delete();

                        oTargetWsEdit.StopEditOperation();
                        oTargetWsEdit.StopEditing(true);
                    }


                    // The progress dialog is hidden before the completion message so it does not
                    // sit over the message box.
                    oProgDlg.HideDialog();
                    MessageBox.Show(ESRI.Production.Nautical.Properties.Resources.FinishedReplicaCreation, ESRI.Production.Nautical.Properties.Resources.ProcessComplete, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                catch (Exception oEx3)
                {
                    // Catches errors not handled by the inner blocks, such as a failure to open
                    // the target or configure the descriptions, and shows only the message.
                    MessageBox.Show(oEx3.Message, ESRI.Production.Nautical.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }
                finally
                {
                    // Runs on every exit from the try block, including the early returns after a
                    // cancel check or an error, so the progress dialog is hidden on all paths.
                    oProgDlg.HideDialog();
                }
            }
        }
        #endregion

        #region Overridden Properties

        /// <summary>
        /// Gets a value indicating whether this item is enabled
        /// </summary>
        public override bool Enabled
        {
            // Any exception while checking is reported as disabled rather than thrown to the host.
            get
            {
                try
                {
                    if (!(base.Enabled))
                        return false;

                    // A null utility object or a disabled nautical extension both disable the
                    // command.
                    if (m_ipPltsDesktopUtils == null || (!(m_ipPltsDesktopUtils.Extension_IsEnabled(Constants.HC_NAUTICAL_EXTENSION_NAME, (SysEsriArcFw::AppRef)this.Application))))
                        return false;
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }
        #endregion


        /// <summary>
        /// Fills the extraction name list recursively. A feature dataset is never added itself; its
        /// SubsetNames are walked instead. Each other name is upper-cased and cut after its last
        /// dot, so DB.OWNER.PLTS_PRODUCT becomes PLTS_PRODUCT and is excluded. Only feature classes
        /// and tables that exist in the target are added.
        /// </summary>
        private void AddDatasetsToNamesEnum(SysEsriArcGDB.IEnumDatasetName oEnumDSName, SysEsriArcSystem.IEnumNameEdit oEnumNameEdit, SysEsriArcGDB.IWorkspace oTargetWksp)
        {
            SysEsriArcGDB.IDatasetName myDS = oEnumDSName.Next();
            while (myDS != null)
            {
                if (myDS.Type == SysEsriArcGDB.esriDatasetType.esriDTFeatureDataset)
                {
                    AddDatasetsToNamesEnum(myDS.SubsetNames, oEnumNameEdit, oTargetWksp);
                }
                else
                {
                    string strDsName1 = myDS.Name;
                    strDsName1 = strDsName1.ToUpper();
                    if (strDsName1.Contains("."))
                    {
                        strDsName1 = strDsName1.Substring(strDsName1.LastIndexOf('.') + 1);
                    }

                    if (m_ListExcludedTables.Contains(strDsName1))
                    {
                        // The loop fetches the next name only at its bottom, so each skip branch
                        // must advance the enumerator itself; without this the loop would revisit
                        // the same name endlessly.
                        myDS = oEnumDSName.Next();
                        continue;
                    }

                    // Dataset types other than feature class and table, such as relationship
                    // classes, are left out of the extraction list.
                    if (myDS.Type != SysEsriArcGDB.esriDatasetType.esriDTFeatureClass && myDS.Type != ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTTable)
                    {
                        myDS = oEnumDSName.Next();
                        continue;
                    }

                    // The existence check uses the stripped, upper-cased name, so the target is
                    // matched without database or owner qualifiers.
                    if (!m_oPLTSUtils.Workspace_DatasetExists(oTargetWksp, strDsName1))
                    {
                        myDS = oEnumDSName.Next();
                        continue;
                    }

                    oEnumNameEdit.Add(myDS as SysEsriArcSystem.IName);
                }

                myDS = oEnumDSName.Next();
            }
        }

        /// <summary>
        /// Fills the replica dataset list recursively from the source names. A GPReplicaDataset
        /// entry is kept under the full upper-cased name, and exclusion and target checks use the
        /// unqualified part. Feature datasets bypass the target existence check; their members go
        /// through the same checks in the recursive call.
        /// </summary>
        private void AddDatasetsToReplica(SysEsriArcGDB.IEnumDatasetName oEnumDSName,
                                           SysEsriArcGDB.IGPReplicaDatasets oGPReplicaDatasets,
                                            SysEsriArcGDB.IWorkspace oSDEWorkspace,
                                            SysEsriArcGDB.IWorkspace oTargetWorkspace, string sWhereClause)
        {
            SysEsriArcGDB.ISQLSyntax pSQLSyntax = oSDEWorkspace as SysEsriArcGDB.ISQLSyntax;
            SysEsriArcGDB.IDatasetName myDS = null;
            // Advancing inside the loop condition means each continue moves to the next name
            // without extra code.
            while ((myDS = oEnumDSName.Next()) != null)
            {
                String tname = myDS.Name;
                ESRI.ArcGIS.Geodatabase.esriDatasetType dtType = myDS.Type;

                String owner;
                String dbname;
                String tablename;

                // Only the last out value, the bare table name, is read after parsing; it drives
                // the exclusion and existence checks.
                pSQLSyntax.ParseTableName(tname, out owner, out dbname, out tablename);

                tablename = tablename.ToUpper();

                string strDsName = tname.ToUpper();

                if (m_ListExcludedTables.Contains(tablename))
                {
                    continue;
                }

                if ((myDS.Type == SysEsriArcGDB.esriDatasetType.esriDTFeatureClass || myDS.Type == ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTTable)
                    && !m_oPLTSUtils.Workspace_DatasetExists(oTargetWorkspace, tablename))
                {
                    continue;
                }

                SysEsriArcGDB.IGPReplicaDataset oGPReplicaDataset = new SysEsriArcGDB.GPReplicaDatasetClass();
                oGPReplicaDataset.Name = strDsName;
                oGPReplicaDataset.IsPrivate = false;

                // A feature dataset entry gets only its name and privacy flag. Its members are
                // added by the recursion before the entry itself is added below.
                if (myDS is SysEsriArcGDB.IFeatureDatasetName)
                {
                    SysEsriArcGDB.IEnumDatasetName oEnumFC = myDS.SubsetNames;
                    AddDatasetsToReplica(oEnumFC, oGPReplicaDatasets, oSDEWorkspace, oTargetWorkspace, sWhereClause);
                }
                else
                {
                    // For feature classes and tables, the spatial filter applies only to feature
                    // classes. Every row is also filtered by the where clause, matching the
                    // per-table filters set on the extraction description.
                    oGPReplicaDataset.DatasetType = myDS.Type;

                    if (myDS.Type == SysEsriArcGDB.esriDatasetType.esriDTFeatureClass)
                    {
                        oGPReplicaDataset.UseGeometry = true;
                    }
                    else
                    {
                        oGPReplicaDataset.UseGeometry = false;
                    }
                    oGPReplicaDataset.RowsType = SysEsriArcGDB.esriRowsType.esriRowsTypeFilter;

                    oGPReplicaDataset.DefQuery = sWhereClause;

                }
                oGPReplicaDatasets.Add(oGPReplicaDataset);
           }
        }
    }
}
