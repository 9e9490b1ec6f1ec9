/*
 * Flags NAVAIDS features that lie near a chart note of a fixed note type, as a step run by a host
 * through IAeroProcess. The host calls Init to hand over the selected catalog instances and a
 * cancel tracker, then Validate to confirm that the NAVAIDS and ChartNotes feature classes and
 * their fields exist, then Execute. Execute turns the catalog paths into a MAPID filter and first
 * resets the collocatedfss flag to 0 on matching NAVAIDS. It then buffers each qualifying chart
 * note and sets the flag to 1 on each NAVAIDS feature with the same MAPID that intersects a
 * buffer. On cancellation Execute aborts the current edit operation, and if it started the edit
 * session itself, it ends that session without saving.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.DataAccess;
using ESRI.Production.Engine;

namespace ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes
{
    /// <summary>
    /// The fixed Guid is the CLSID that appears in the registry key passed to Reg and Unreg, which
    /// hand it on to the component category helper; ProgId names the class for COM creation.
    /// </summary>
    [Guid("eb2418ef-e182-4ba2-a4c6-e72db2c9a6b2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Processes.FSSProximityProcessor")]
    [ComVisible(true)]
    public class FSSProximityProcessor : IAeroProcess
    {
        #region Members
        /// <summary>
        /// Set by Init. Validate fails when it is null, and Execute uses it to drive the
        /// progressor, calling Reset before each pass and Continue after each record.
        /// </summary>
        ITrackCancel m_trackCancel = null;
        /// <summary>
        /// Catalog instances chosen by the host; each instance's PCatID.Path becomes one quoted
        /// MAPID value in Execute's filter. Execute reads its Count before any try block, so Init
        /// must run first.
        /// </summary>
        IPCatInstanceList m_ipPCatInstanceList = null;
	
        /// <summary>
        /// NAVAIDS flag field that Execute sets to 0 in the reset pass and to 1 for features near a
        /// note; both ValidateAeroFeatureClasses and FieldIndex require it to exist.
        /// </summary>
        const string mc_fssField = "collocatedfss";
        /// <summary>
        /// ChartNotes field compared with mc_fssNoteType to choose which notes are buffered, giving
        /// for example "... AND NOTE_TYPE = 10".
        /// </summary>
        const string mc_noteTypeField = "NOTE_TYPE";
        const int mc_fssNoteType = 10; 	// chart note type value: to be deleted

        /// <summary>
        /// Distance passed to ITopologicalOperator.Buffer for every selected note, in the units of
        /// that note geometry's spatial reference.
        /// </summary>
        private double bufferDistance = 0.001666;
        /// <summary>
        /// Prefix for progress messages and validation errors: the resource name followed by " - ",
        /// built once when the instance is created.
        /// </summary>
        private string mc_messageHeader = Production.Aviation.WelreTo.Properties.Resources.FSSProximityName + " - ";

        const string FSS_CAPTION = "FSS Postload";
        const string moduleFileName = "FSSProximityProcessing.cs";
        #endregion

        #region  IComponent Registration

        /// <summary>
        /// Called during COM registration with a key that ends in this class's CLSID; the category
        /// helper extracts that id and lists the class in the IAeroProcess component category.
        /// </summary>
        [ComRegisterFunction()]
        static void Reg(string regKey)
        {
            IAeroProcessComponenetCategory.Register(regKey);
        }

        /// <summary>
        /// Reverses Reg by removing this class from the same component category when the assembly
        /// is unregistered.
        /// </summary>
        [ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            IAeroProcessComponenetCategory.UnRegister(regKey);
        }
        #endregion

        #region Constructor
        public FSSProximityProcessor()
        {
        }
        #endregion

        #region Public Routines
        /// <summary>
        /// Returns apvrSUCCEEDED only when Init supplied a cancel tracker and the feature class
        /// check passes. Any thrown error is reported through ExceptionHandler and turned into
        /// apvrFAILURE instead of being propagated, including the one ValidateAeroFeatureClasses
        /// throws in place of returning false.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            aeroProcessValidateResult validateResult = aeroProcessValidateResult.apvrSUCCEEDED;

            try
            {
                // A missing tracker counts as a validation failure, since every pass of Execute
                // calls into it.
                if (m_trackCancel == null)
                {
                    throw new Exception(mc_messageHeader + "Could not set Track Cancel!");
                }

                // Validate the feature classes
                if (ValidateAeroFeatureClasses() == false)
                {
                    throw new Exception(mc_messageHeader + "Aero Feature Classes are not valid!");
                }
            }
            catch (Exception ex)
            {
                validateResult = aeroProcessValidateResult.apvrFAILURE;
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return validateResult;
        }

        /// <summary>
        /// Runs four passes in order: reset the flags, buffer the notes, collect the ids of nearby
        /// NAVAIDS, then set the flags. Each pass runs only if nothing was cancelled so far.
        /// Returns apxrNO_ACTION_REQUIRED for an empty catalog list, apxrFAILED on an exception,
        /// and apxrCANCELED after a cancellation, which the finally block applies even over a
        /// failure.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
			// set 0 if no field catalog items are selected
			if( 0 == m_ipPCatInstanceList.Count)
			{
                // no field catalog items selected so return no execution
                return aeroProcessExecuteResult.apxrNO_ACTION_REQUIRED;
			}

			// bCanceled holds true while the run may continue and becomes false once the tracker
			// reports a cancellation; every loop and pass tests it for true.
			bool bCanceled = true;		// indicates if user has canceled the process
            // True only when Execute opened the edit session itself, because only then does it end
            // the session at the finish.
            bool isStartedEditing = false;

            // Reused later to build the OBJECTID IN list from the spatial searches.
            string field;               // field name to index
            string mapIDs = "";         // mapid list
            object missing = Type.Missing;

            int index = 0;              // index for looping
            IStepProgressor pStepProgressor = null;
            aeroProcessExecuteResult executeResult = aeroProcessExecuteResult.apxrSUCCEEDED;

            try
            {
                // set nav table and workspace
                IFeatureClass navTable = GeodatabaseUtilities.Workspace_OpenFeatureClass(Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");
                // Both classes come from the production database workspace; only NAVAIDS is
                // edited, and its workspace provides the edit session below.
                IFeatureClass notesTable = GeodatabaseUtilities.Workspace_OpenFeatureClass(Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase.Workspace, "ChartNotes");

                IDataset dataset = (IDataset)navTable;
                IWorkspaceEdit wsEdit = (IWorkspaceEdit)dataset.Workspace;

                // Joins an edit session the host already has open instead of starting another;
                // StartEditing(false) opens one without undo/redo.
                if (true == wsEdit.IsBeingEdited())
                {
                    isStartedEditing = false;
                }
                else
                {
                    wsEdit.StartEditing(false);
                    isStartedEditing = true;
                }

                int count = m_ipPCatInstanceList.Count;
                // loop thru all the catalogs instance list and see if we have any FSS ones
                for (index = 0; index < count; index++)
                {
                    IPCatInstance cat = (ESRI.Production.Engine.IPCatInstance)m_ipPCatInstanceList.Item(index);
                    field = cat.PCatID.Path;

                    // Each non-empty path is quoted with embedded single quotes doubled for SQL,
                    // so paths A1 and O'K give 'A1','O''K'; empty paths are skipped.
                    if (0 < field.Length)
                    {
                        if (0 < mapIDs.Length)
                        {
                            mapIDs += ",";
                        }
                        mapIDs += "'" + field.Replace("'", "''") + "'";
                    }
                }

                if (0 < mapIDs.Length)
                {
                    // With the example above this gives MAPID IN ('A1','O''K'). If every path was
                    // empty the string stays empty and all passes are skipped, although the edit
                    // session is still ended.
                    mapIDs = "MAPID IN (" + mapIDs + ")";
                }

                // only continue if we have field catalog items selected
                if (0 < mapIDs.Length)
                {
                    // get the field index first
                    int collocatedFSSFieldIndex = FieldIndex(navTable.Fields, mc_fssField);

                    // preprocess the NAVAID records first, we will set the collocatedfss flag to 0 for now and in a later pass we will set it
                    IQueryFilter queryFilter = new QueryFilterClass();
                    queryFilter.SubFields = "*";
                    // Selects NAVAIDS in the chosen maps whose flag is not already 0, nulls
                    // included, e.g. MAPID IN ('A1') AND (collocatedfss <> 0 OR collocatedfss is
                    // null), so every flag in those maps is 0 before the later pass sets matches
                    // to 1.
                    queryFilter.WhereClause = mapIDs + " AND (" + mc_fssField + " <> 0 OR " + mc_fssField + " is null)";
                    // A non-recycling cursor is used because each returned feature is edited and
                    // stored; FeatureCount runs the same filter again only to size the progressor.
                    IFeatureCursor cursor = navTable.Search(queryFilter, false);
                    int totalCount = navTable.FeatureCount(queryFilter);
                    IFeature feature = cursor.NextFeature();

                    // now go through the query results and update them
                    if (feature != null)
                    {
                        // Groups every store of the reset pass into one edit operation, so a
                        // cancellation can roll back the whole pass with AbortEditOperation.
                        wsEdit.StartEditOperation();
                        if (m_trackCancel.Progressor != null)
                        {
                            // Progress display is optional: only a step progressor is configured,
                            // with one step per record and its range taken from FeatureCount.
                            pStepProgressor = m_trackCancel.Progressor as IStepProgressor;
                            if (pStepProgressor != null)
                            {
                                pStepProgressor.MinRange = 0;
                                pStepProgressor.MaxRange = totalCount;
                                pStepProgressor.Position = 0;
                                pStepProgressor.StepValue = 1;
                                pStepProgressor.Message = mc_messageHeader + Production.Aviation.WelreTo.Properties.Resources.ResetFSSField;
                                pStepProgressor.Show();
                            }
                        }
                        // Clears the tracker before the loop so that Continue reflects only this
                        // pass.
                        m_trackCancel.Reset();

                        // Continue is checked after each store. When it returns false, the tracker
                        // is also told to Cancel and the loop stops after the current record.
                        while (feature != null && bCanceled == true)
                        {
                            feature.set_Value(collocatedFSSFieldIndex, 0);
                            feature.Store();
                            feature = cursor.NextFeature();

                            // update the progressor
                            if (m_trackCancel.Continue() == false)
                            {
                                bCanceled = false;
                                m_trackCancel.Cancel();
                            }
                        }

                        // final edit operation
                        if (bCanceled == false)
                        {
                            wsEdit.AbortEditOperation();
                        }
                        else
                        {
                            wsEdit.StopEditOperation();
                        }
                    }
                    // Released whether or not the search found features and an edit operation was
                    // started.
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(cursor);


                    if (bCanceled == true)
                    {
                        // now do the postprocessing again steps and total count for progress
                        queryFilter = new QueryFilterClass();
                        queryFilter.SubFields = "*";
                        // Selects the notes in the chosen maps that have the fixed note type, e.g.
                        // MAPID IN ('A1') AND NOTE_TYPE = 10; a recycling cursor suffices because
                        // notes are only read.
                        queryFilter.WhereClause = mapIDs + " AND " + mc_noteTypeField + " = " + mc_fssNoteType;
                        IFeatureCursor notesCursor = notesTable.Search(queryFilter, true);
                        IFeature notesFeature = notesCursor.NextFeature();
                        totalCount = notesTable.FeatureCount(queryFilter);

                        // postprocessing
                        if (notesFeature != null)
                        {
                            if (m_trackCancel.Progressor != null)
                            {
                                // Same progressor set up again for the notes pass, sized to the
                                // number of qualifying notes.
                                pStepProgressor = m_trackCancel.Progressor as IStepProgressor;
                                if( pStepProgressor != null) 
                                {
                                    pStepProgressor.MinRange = 0;
                                    pStepProgressor.MaxRange = totalCount;
                                    pStepProgressor.Position = 0;
                                    pStepProgressor.StepValue = 1;
                                    pStepProgressor.Message = mc_messageHeader + Production.Aviation.WelreTo.Properties.Resources.BufferChartNotes;
                                    pStepProgressor.Show();
                                }
                            }
                            m_trackCancel.Reset();

                            #region Build Buffer Array
                            index = 0;
                            ITopologicalOperator topoOp;
                            IGeometry geomBuffer;
                            ArrayList geomList = new ArrayList(); // store the geoms and do the buffer on them (polygons)
                            ArrayList mapidList = new ArrayList();

                            // get mapID from CDR using each notesFeature returned from notes workspace
                            int notesMapIDIndex = FieldIndex(notesTable.Fields, "MAPID");
                            // Buffers each note's shape and stores the polygon and that note's
                            // MAPID at the same index in the two lists, so the later search can
                            // pair them. A MAPID value that is not a string is stored as null.
                            while (notesFeature != null && bCanceled == true)
                            {
                                // buffer according to the corresponding NAVAID and save the geometries
                                topoOp = (ITopologicalOperator)notesFeature.Shape;
                                geomBuffer = topoOp.Buffer(bufferDistance);
                                // Gives the buffer the note's spatial reference, so the spatial
                                // filter below compares it against NAVAIDS in that reference.
                                geomBuffer.SpatialReference = notesFeature.Shape.SpatialReference;
                                mapidList.Add(notesFeature.get_Value(notesMapIDIndex) as string);
                                geomList.Add(geomBuffer);

                                // update the progressor
                                notesFeature = notesCursor.NextFeature();
                                if (m_trackCancel.Continue() == false)
                                {
                                    bCanceled = false;
                                    m_trackCancel.Cancel();
                                }
                            }
                            #endregion

                            // Released before the cancellation test, so the notes cursor is freed
                            // whether or not the buffering loop finished.
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(notesCursor);

                            // query the features which have collocated NAVAIDS and mark it - update the flag as lets other postproc descrepenceis table check
                            if (bCanceled == true)
                            {
                                index = 0;
                                field = "";
                                if (bCanceled == true && 0 < geomList.Count)
                                {
                                    if (m_trackCancel.Progressor != null)
                                    {
                                        // Sized to the number of buffers, one step per spatial
                                        // search.
                                        pStepProgressor = m_trackCancel.Progressor as IStepProgressor;
                                        if (pStepProgressor != null)
                                        {
                                            pStepProgressor.MinRange = 0;
                                            pStepProgressor.MaxRange = geomList.Count;
                                            pStepProgressor.Position = 0;
                                            pStepProgressor.StepValue = 1;
                                            pStepProgressor.Message = mc_messageHeader + Production.Aviation.WelreTo.Properties.Resources.BuildFSSNavaidSet;
                                            pStepProgressor.Show();
                                        }
                                    }
                                    m_trackCancel.Reset();

                                    index = 0;
                                    field = "";
                                    // Runs one intersects search per buffer, limited to NAVAIDS
                                    // with that buffer's MAPID, so a NAVAIDS on another map at the
                                    // same spot is not matched. The index++ inside the where
                                    // clause moves to the next buffer.
                                    while (index < geomList.Count && bCanceled == true)
                                    {
                                        ISpatialFilter spf = new SpatialFilterClass();
                                        spf.Geometry = geomList[index] as IGeometry;
                                        spf.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                                        spf.GeometryField = navTable.ShapeFieldName;
                                        // A null MAPID becomes an empty string and single quotes
                                        // are doubled, so O'K gives MAPID = 'O''K'.
                                        spf.WhereClause = "MAPID = '" + ((mapidList[index++] as string) ?? "").Replace("'", "''") + "'";

                                        IFeatureCursor searchCursor = navTable.Search(spf, true);
                                        IFeature searchFeature = searchCursor.NextFeature();
                                        // get all OIDs so we can construct our query based on it, we call this close the spatial filter IDs set
                                        if (field.Length == 0 && searchFeature != null)
                                        {
                                            // The first matched feature opens the list and every
                                            // later match is appended after a comma, so OIDs 5, 9
                                            // and then 12 from any buffers give OBJECTID IN
                                            // (5,9,12). A NAVAIDS feature hit by two buffers is
                                            // listed twice, which the IN filter accepts.
                                            field = "OBJECTID IN (" + searchFeature.OID.ToString();
                                            searchFeature = searchCursor.NextFeature();
                                        }

                                        while (searchFeature != null)
                                        {
                                            field += "," + searchFeature.OID.ToString();
                                            searchFeature = searchCursor.NextFeature();
                                        }
                                        // update the progressor
                                        if (m_trackCancel.Continue() == false)
                                        {
                                            bCanceled = false;
                                            m_trackCancel.Cancel();
                                        }
                                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(searchCursor);
                                    }
                                }

                                // Skips flagging after a cancellation or when no buffer touched
                                // any NAVAIDS; the closing parenthesis completes the list started
                                // above.
                                if (bCanceled == true && 0 < field.Length)
                                {
                                    field += ")";
                                    // now query all the NAVAIDS based on the MAPIDs of interest and IDs from the spatial filter above
                                    queryFilter = new QueryFilterClass();
                                    queryFilter.SubFields = "*";
                                    // Only the OBJECTID list is needed, because each spatial
                                    // search that produced these ids already applied the MAPID
                                    // restriction.
                                    queryFilter.WhereClause = field;
                                    cursor = navTable.Search(queryFilter, false);
                                    totalCount = navTable.FeatureCount(queryFilter);
                                    feature = cursor.NextFeature();

                                    if (feature != null)
                                    {
                                        // A second edit operation, separate from the reset pass,
                                        // so cancelling here rolls back only the flag setting; the
                                        // stored reset pass is lost only if the whole session is
                                        // discarded.
                                        wsEdit.StartEditOperation();
                                        if (m_trackCancel.Progressor != null)
                                        {
                                            // Sized to the number of NAVAIDS to be flagged.
                                            pStepProgressor = m_trackCancel.Progressor as IStepProgressor;
                                            if (pStepProgressor != null)
                                            {
                                                pStepProgressor.MinRange = 0;
                                                pStepProgressor.MaxRange = totalCount;
                                                pStepProgressor.Position = 0;
                                                pStepProgressor.StepValue = 1;
                                                pStepProgressor.Message = mc_messageHeader + Production.Aviation.WelreTo.Properties.Resources.SetFSSField;
                                                pStepProgressor.Show();
                                            }
                                        }
                                        m_trackCancel.Reset();

                                        while (feature != null && bCanceled == true)
                                        {
                                            feature.set_Value(collocatedFSSFieldIndex, 1); // set flag to true since it does exist
                                            feature.Store();
                                            feature = cursor.NextFeature();

                                            // update the progressor
                                            if (m_trackCancel.Continue() == false)
                                            {
                                                bCanceled = false;
                                                m_trackCancel.Cancel();
                                            }
                                        }

                                        // final edit operation
                                        if (bCanceled == false)
                                        {
                                            wsEdit.AbortEditOperation();
                                        }
                                        else
                                        {
                                            wsEdit.StopEditOperation();
                                        }
                                    }
                                    // The cursor variable now holds the flagging search, so this
                                    // releases that cursor; the reset-pass cursor was released
                                    // earlier.
                                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(cursor);
                                }
                            }
                        }
                    }
                }
           
                // Stop editing
                if (isStartedEditing)
                {
                    // Saves with StopEditing(true) only when the run was not cancelled and Execute
                    // started the session itself; a session opened beforehand is left for its
                    // owner to end.
                    if (bCanceled == false)
                    {
                        wsEdit.StopEditing(false);
                    }
                    else
                    {
                        wsEdit.StopEditing(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the passes ends up here, including a missing field reported
                // by FieldIndex, and it goes to ExceptionHandler rather than to the caller.
                executeResult = aeroProcessExecuteResult.apxrFAILED;
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                // Hides the progressor if any pass showed it. A cancellation then replaces the
                // result with apxrCANCELED, even after a failure.
                if (pStepProgressor != null)
                {
                    pStepProgressor.Hide();
                }
                if (bCanceled == false)
                {
                    executeResult = aeroProcessExecuteResult.apxrCANCELED;
                }
            }
            return executeResult;
        }

        /// <summary>
        /// Must run before Validate and Execute, which both read the two fields set here; errors
        /// while storing them are only reported.
        /// </summary>
        public void Init(IPCatInstanceList pPCatInstanceList, int lHWnd, ITrackCancel pTrackCancel)
        {
            try
            {
                m_trackCancel = pTrackCancel;
                m_ipPCatInstanceList = pPCatInstanceList;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        #region Public Properties

        public string Description
        {
            get { return Production.Aviation.WelreTo.Properties.Resources.FSSProximityDescription; }
        }

        /// <summary>
        /// Display name from resources; the same string also starts every message through
        /// mc_messageHeader.
        /// </summary>
        public string Name
        {
            get { return Production.Aviation.WelreTo.Properties.Resources.FSSProximityName; }
        }
        #endregion

        #region Private Routines

        /// <summary>
        /// Checks that NAVAIDS has collocatedfss and MAPID fields and that ChartNotes has
        /// FC_SUBTYPE and MAPID fields, collecting a message for each gap. It never returns false:
        /// whenever any check fails, the finally block throws with the collected text. This
        /// includes the case where no production database is set, and then the message is empty.
        /// </summary>
        private bool ValidateAeroFeatureClasses()
        {
            string errorMessage = "";
            bool isValid = false;

            try
            {
                // Validate the production mosaic database and feature classes
                if (AeroReferenceUtilities.ProductionDatabase != null)
                {
                    isValid = true;
                    errorMessage = "";

                    string tableName = AeroMLHelper.GetTableName(AeroPDTableNames.NAVAIDS);

                    // Validate NAVAIDS FC
                    if (AeroMLHelper.DoesCDRTableExist(AeroPDTableNames.NAVAIDS) == false)
                    {
                        errorMessage = Production.Aeronautical.Engine.ErrorMessages.MissingFC(mc_messageHeader, tableName,
                            string.Format(" in the Production Database{0}", System.Environment.NewLine));
                        isValid = false;
                    }
                    else
                    {
                        IFeatureClass pFC = AeroMLHelper.GetAeroPDFeatureClass(AeroPDTableNames.NAVAIDS);

                        // Validate collocatedfss field
                        if (pFC.Fields.FindField(mc_fssField) == -1)
                        {
                            errorMessage += Production.Aeronautical.Engine.ErrorMessages.MissingFieldFromFC(mc_messageHeader,
                                mc_fssField, tableName, System.Environment.NewLine);
                            isValid = false;
                        }

                        // Validate MAPID field
                        if (pFC.Fields.FindField("MAPID") == -1)
                        {
                            errorMessage += Production.Aeronautical.Engine.ErrorMessages.MissingFieldFromFC(mc_messageHeader, "MAPID",
                                tableName, System.Environment.NewLine);
                            isValid = false;
                        }
                    }


                    tableName = AeroMLHelper.GetTableName(AeroPDTableNames.ChartNotes);

                    // Validate ChartNotes FC
                    if (AeroMLHelper.DoesCDRTableExist(AeroPDTableNames.ChartNotes) == false)
                    {
                        errorMessage = Production.Aeronautical.Engine.ErrorMessages.MissingFC(mc_messageHeader, tableName,
                             string.Format(Production.Aviation.WelreTo.Properties.Resources.InCDR, System.Environment.NewLine));
                        isValid = false;
                    }
                    else
                    {
                        IFeatureClass pFC = AeroMLHelper.GetAeroPDFeatureClass(AeroPDTableNames.ChartNotes);

                        // Validate FC_SUBTYPE field
                        if (pFC.Fields.FindField("FC_SUBTYPE") == -1)
                        {
                            errorMessage += Production.Aeronautical.Engine.ErrorMessages.MissingFieldFromFC(mc_messageHeader, "FC_SUBTYPE",
                                tableName, System.Environment.NewLine);
                            isValid = false;
                        }
                        // Validate MAPID field
                        if (pFC.Fields.FindField("MAPID") == -1)
                        {
                            errorMessage += Production.Aeronautical.Engine.ErrorMessages.MissingFieldFromFC(mc_messageHeader, "MAPID",
                                tableName, System.Environment.NewLine);
                            isValid = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                if (isValid == false)
                {
                    throw new Exception(errorMessage);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Returns the index of fieldName in fields. It throws when fields is null, the name is
        /// empty or the field is absent, and because the throw sits in finally, it also replaces
        /// any exception raised by FindField.
        /// </summary>
        private int FieldIndex(IFields fields, string fieldName)
        {
            int fieldIndex = -1;

            try
            {
                if (null != fields && "" != fieldName)
                {
                    fieldIndex = fields.FindField(fieldName);
                }
            }
            finally
            {
                if (fieldIndex < 0)
                {
                    throw new Exception("Missing [" + fieldName + "] field from table!");
                }
            }

            return fieldIndex;
        }
        #endregion
    }
}
