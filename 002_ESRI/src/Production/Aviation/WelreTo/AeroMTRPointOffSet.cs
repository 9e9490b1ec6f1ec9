/*
 * Reclassifies MTR point features as on-route or off-route wherever several points sit at the same
 * location, one production catalog instance at a time. Init stores the instance list, production
 * database, product library and cancel tracker, and Validate must run next: it opens the MTRPoints
 * feature class and builds the field-name-to-index dictionary that Execute and MTRPointRow depend
 * on. Execute reads each instance's points into MTRPointRow snapshots, groups rows whose
 * geometries are not disjoint, sorts each group with MTRPointRowComaparer, and marks the first row
 * Onroute and the rest Offroute. Only changed classifications are written back, all inside one
 * edit session that is saved on success and discarded on cancel or error.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using Microsoft.Win32;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Aeronautical.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.DataAccess;
using ESRI.ArcGIS.Geometry;
using System.Linq;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
namespace ESRI.Production.Aviation.WelreTo
{
      /// <summary>
      /// The fixed GUID and COM visibility let the host create this process through COM; the
      /// registration functions below place the class in the aero process component category.
      /// </summary>
      [ClassInterface(ClassInterfaceType.None), Guid("C8D551D8-2446-4A16-9A14-0B5AB8AD2490"), ComVisible(true)]
      public class AeroMTRPointOffSet:IAeroProcess
      {
            #region COM Registration Function(s)
            /// <summary>
            /// Called during COM registration with the class's registry key, which is passed on to
            /// the category helper.
            /// </summary>
            [ComRegisterFunction()]
            static void Reg(string regKey)
            {
                  IAeroProcessComponenetCategory.Register(regKey);
            }

            /// <summary>
            /// Mirror of Reg; removes the class from the aero process component category when it is
            /// unregistered.
            /// </summary>
            [ComUnregisterFunction()]
            static void Unreg(string regKey)
            {
                  IAeroProcessComponenetCategory.UnRegister(regKey);
            }

            #endregion

            private string m_pAeroProcessName = String.Empty;
            private string m_pAeroProcessDescription = String.Empty;
            /// <summary>
            /// Set by Init; Execute polls Continue after every feature and after every instance,
            /// and resets it in its finally block.
            /// </summary>
            private ITrackCancel m_pTrackCancel;
            //Feature class
            private IFeatureClass m_pMTRPointFC;

            //Field index
            private int m_lNumIdentIndx;
            /// <summary>
            /// Field indexes are filled by Validate, which fails if any of these is -1. Execute
            /// uses m_lClassIndx directly; the others reach MTRPointRow only through the
            /// dictionary.
            /// </summary>
            private int m_lStrIdentIndx;
            private int m_lKeyIndx;
            private int m_lClassIndx;
            private int m_lTypeIndx;
            private int m_lSubtypeIndx;
            private int m_lPointIDIndx;

            private IArcApplicationProperties m_pArcApplicationProperties;
            private IProductionDatabase m_pProductionDatabase;
            private IProductLibrary m_pProductLibrary;
            private IPCatEnvironment m_pPCatEnvironment;
            private ComAeroMLHelper m_pAeroMLHelper;
            /// <summary>
            /// Set by Init. Each instance's PCatID.Path is the MAPID value used to select that
            /// instance's points.
            /// </summary>
            private IPCatInstanceList m_ipPCatInstanceList;
            /// <summary>
            /// Taken from the cancel tracker in Init. Execute resets its range three times per
            /// instance, once each for the read, process and update phases.
            /// </summary>
            private IStepProgressor m_pStepProg;
            /// <summary>
            /// Built by Validate and passed to every MTRPointRow constructor, which looks up seven
            /// of its keys. It also holds LastUpdate, possibly as -1.
            /// </summary>
            private Dictionary<string, int> m_ipMTRPointFieldIndexDictionary;
            /// <summary>
            /// Runs after a successful Validate. For each instance it reads points, assigns
            /// classifications by location group and stores only the changes. It returns Cancled
            /// for an empty list or a user cancel, Failure on any exception, and Success otherwise.
            /// </summary>
            public aeroProcessExecuteResult Execute()
            {
                  // An empty instance list ends here, before any edit session is started.
                  if (m_ipPCatInstanceList.Count == 0)
                              return aeroProcessExecuteResult.aeroProcessExecuteResultCancled;
                  IFeatureCursor iPointCursor = null;
                  IQueryFilter ipQFilter = null;
                  ISpatialFilter ipSFilter = null;
                  IFeature ipCurrentFeature = null;
                  IPCatInstance ipCurrentPcat = null;
                  // Created inside the try; the catch checks it for null to tell whether an edit
                  // session may have been started.
                  EditSessionHelper m_EditSessionHelper = null;
                  try
                  {
                        bool bIsCanceled = false;
                        string sMapID = String.Empty;
                        Dictionary<string,int> dicFeatureClass = new Dictionary<string,int>();
                        int lPointFeatureCount = 0;
                        int lPcatIndex = 0;
                        int lRecordCounter = 0;

                        // A single edit session spans every instance, so the save or discard at
                        // the end applies to all of them together.
                        m_EditSessionHelper = new EditSessionHelper(m_pProductionDatabase.Workspace as IWorkspaceEdit);
                        m_EditSessionHelper.StartEditing(false);
                        // The loop stops early once a cancel is seen. Any edits already made to
                        // earlier instances are then discarded with the rest.
                        while (lPcatIndex < m_ipPCatInstanceList.Count && !bIsCanceled)
                        {
                              ipCurrentPcat = m_ipPCatInstanceList.Item(lPcatIndex);
                              sMapID = ipCurrentPcat.PCatID.Path;
                              ipQFilter = new QueryFilterClass();
                              // Selects the instance's points by MAPID; single quotes in the path
                              // are doubled, so a path a'b becomes MAPID='a''b'. A null path
                              // matches an empty MAPID.
                              ipQFilter.WhereClause = String.Format("{0}='{1}'", "MAPID", (sMapID ?? String.Empty).Replace("'", "''"));
                              // Recycling cursor, so MTRPointRow reads every value and takes
                              // ShapeCopy at once rather than holding the feature.
                              iPointCursor = m_pMTRPointFC.Search(ipQFilter, true);
                              // The count only sizes the progressor. It uses the same filter as
                              // the cursor.
                              lPointFeatureCount = m_pMTRPointFC.FeatureCount(ipQFilter);
                              ipCurrentFeature = iPointCursor.NextFeature();
                              List<MTRPointRow> lstMTRPointRows = new List<MTRPointRow>();

                              #region set up point feature progressor
                              m_pStepProg.Message = "Getting MTR Point Features for " + ipCurrentPcat.Name;
                              m_pStepProg.Position = 0;
                              m_pStepProg.MinRange = 0;
                              // With no matching features the range is set to 0..1 so the
                              // progressor never gets an empty range.
                              if (lPointFeatureCount <= 0)
                              {
                                    m_pStepProg.MaxRange = 1;
                              }
                              else
                              {
                                    m_pStepProg.MaxRange = lPointFeatureCount;
                              }
                              m_pStepProg.StepValue = 1;
                              m_pStepProg.Show();
                              #endregion
                              // Read phase: every matching feature becomes an MTRPointRow before
                              // any grouping starts, because each group is drawn from the whole
                              // list.
                              while (!(ipCurrentFeature == null || bIsCanceled))
                              {
                                    lRecordCounter++;
                                    m_pStepProg.Step();
                                    lstMTRPointRows.Add(new MTRPointRow(ipCurrentFeature, m_ipMTRPointFieldIndexDictionary));
                                    ipCurrentFeature = iPointCursor.NextFeature();
                                    // Once cancelled, reading stops. The process phase still runs
                                    // on the partial list, but the update loop below exits at once
                                    // and the edits are discarded.
                                    if (!m_pTrackCancel.Continue())
                                          bIsCanceled = true;
                              }
                              // The read cursor is released before an update cursor is opened on
                              // the same filter.
                              if (iPointCursor != null)
                              {
                                    Marshal.ReleaseComObject(iPointCursor);
                                    iPointCursor = null;
                              }
                              #region set up point feature progressor
                              m_pStepProg.Message = "Processing MTR Point Features for " + ipCurrentPcat.Name;
                              m_pStepProg.Position = 0;
                              m_pStepProg.MinRange = 0;
                              if (lPointFeatureCount <= 0)
                              {
                                    m_pStepProg.MaxRange = 1;
                              }
                              else
                              {
                                    m_pStepProg.MaxRange = lPointFeatureCount;
                              }
                              m_pStepProg.StepValue = 1;
                              #endregion
                              // Process phase: each group of coincident points is sorted, and the
                              // first row in the sorted order becomes Onroute.
                              MTRPointRowComaparer mtrComparer = new MTRPointRowComaparer();
                              // OIDs of rows already placed in a group. The rows are cast to
                              // IPoint, and for points "not disjoint" means the same location, so
                              // the groups do not overlap and each row is classified once.
                              List<Int32> lstAlreadySet = new List<Int32>();
                              foreach(MTRPointRow aMTRRow in lstMTRPointRows)
                              {
                                    m_pStepProg.Step();
                                    // Rows without geometry never start a group and never join
                                    // one, so their NewClassification stays equal to their stored
                                    // Classification.
                                    if (lstAlreadySet.Contains(aMTRRow.OID) == false && aMTRRow.FeatureGeometry != null)
                                    {
                                          IRelationalOperator ipRelOp = aMTRRow.FeatureGeometry as IRelationalOperator;
                                          // The group always contains the seed row itself, since a
                                          // geometry is not disjoint from itself.
                                          List<MTRPointRow> lstPRS = (from oRow in lstMTRPointRows where oRow.FeatureGeometry != null && !ipRelOp.Disjoint(oRow.FeatureGeometry) select oRow).ToList();
                                          lstPRS.Sort(mtrComparer);
                                          int id = 0;
                                          foreach (MTRPointRow oRow in lstPRS)
                                          {
                                                // A group of one is Onroute. In a sorted group of
                                                // three, id runs 0, 1, 2, giving Onroute, Offroute,
                                                // Offroute.
                                                oRow.NewClassification = (lstPRS.Count > 1 ? (id > 0 ? aeroMTRPointPosition.aeroMTRPointPositionOffroute : aeroMTRPointPosition.aeroMTRPointPositionOnroute) : aeroMTRPointPosition.aeroMTRPointPositionOnroute);
                                                id++;
                                                lstAlreadySet.Add(oRow.OID);
                                          }
                                    }
                              }
                              // Keeps only rows whose classification changed, keyed by OID. For
                              // example, a point stored as Offroute that now sorts first in its
                              // group becomes an entry mapped to Onroute. OIDs are unique within
                              // the feature class, so ToDictionary sees no duplicate keys.
                              Dictionary<int, aeroMTRPointPosition> dicClassUpdateDictionaryy = (from oRow in lstMTRPointRows where !oRow.NewClassification.Equals(oRow.Classification) select oRow).ToDictionary(oRow => oRow.OID, oRow => oRow.NewClassification);

                              #region set up point feature progressor
                              m_pStepProg.Message = "Updating MTR Point Features for " + ipCurrentPcat.Name;
                              m_pStepProg.Position = 0;
                              m_pStepProg.MinRange = 0;
                              if (lPointFeatureCount <= 0)
                              {
                                    m_pStepProg.MaxRange = 1;
                              }
                              else
                              {
                                    m_pStepProg.MaxRange = lPointFeatureCount;
                              }
                              m_pStepProg.StepValue = 1;
                              #endregion
                              // An update cursor is opened only when there is at least one change
                              // to write.
                              if (dicClassUpdateDictionaryy.Count > 0)
                              {
                                    #region update
                                    // Non-recycling update cursor over the same MAPID filter; each
                                    // changed feature is written with Store.
                                    iPointCursor = m_pMTRPointFC.Update(ipQFilter, false);
                                    ipCurrentFeature = iPointCursor.NextFeature();
                                    while (!(ipCurrentFeature == null || bIsCanceled))
                                    {
                                          lRecordCounter++;
                                          m_pStepProg.Step();
                                          // Features that are not in the dictionary are passed
                                          // over without being stored.
                                          if (dicClassUpdateDictionaryy.ContainsKey(ipCurrentFeature.OID))
                                          {
                                                // Writes the enum value into the Classification
                                                // field found by Validate.
                                                ipCurrentFeature.set_Value(m_lClassIndx, dicClassUpdateDictionaryy[ipCurrentFeature.OID]);
                                                // LastUpdate is written only when Validate found it.
                                                // That lookup stores the index even when it is -1.
                                                if (m_ipMTRPointFieldIndexDictionary["LastUpdate"] >= 0)
                                                      ipCurrentFeature.set_Value(m_ipMTRPointFieldIndexDictionary["LastUpdate"], DateTime.Now);
                                                ipCurrentFeature.Store();
                                          }
                                          // Each feature object is released before the cursor
                                          // moves on, because a non-recycling cursor hands out a
                                          // new object for every feature.
                                          if (ipCurrentFeature != null)
                                          {
                                                Marshal.ReleaseComObject(ipCurrentFeature);
                                                ipCurrentFeature = null;
                                          }
                                          ipCurrentFeature = iPointCursor.NextFeature();
                                          if (!m_pTrackCancel.Continue())
                                                bIsCanceled = true;
                                    }
                                    if (iPointCursor != null)
                                    {
                                          Marshal.ReleaseComObject(iPointCursor);
                                          iPointCursor = null;
                                    }
                                    #endregion
                              }
                              // Cancel is also checked between instances, so a cancel with no
                              // features left still stops the next instance.
                              lPcatIndex++;
                              if (!m_pTrackCancel.Continue())
                              {
                                    bIsCanceled = true;
                              }
                        }
                        // Normally already released inside the loop; this covers a cursor still
                        // held when the loop ends.
                        if (iPointCursor != null)
                        {
                              Marshal.ReleaseComObject(iPointCursor);
                              iPointCursor = null;
                        }
                        //used to indicate if the process was cancelled or not
                        if (bIsCanceled)
                        {
                              // Cancel discards every edit made in this run, including edits for
                              // instances that finished.
                              m_EditSessionHelper.StopEditing(false);
                              return aeroProcessExecuteResult.aeroProcessExecuteResultCancled;
                        }
                        else
                        {
                              // Saves the edits for all instances at once.
                              m_EditSessionHelper.StopEditing(true);
                              return aeroProcessExecuteResult.aeroProcessExecuteResultSuccess;
                        }
                  }
                  catch (Exception ex)
                  {
                        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                        // The workspace is queried only if the helper was created, since only then
                        // can an edit session be open; any open session is ended without saving.
                        IWorkspaceEdit ipWorkspaceEdit = (m_EditSessionHelper != null) ? m_pProductionDatabase.Workspace as IWorkspaceEdit : null;
                        if (ipWorkspaceEdit != null && ipWorkspaceEdit.IsBeingEdited())
                        {
                              m_EditSessionHelper.StopEditing(false);
                        }
                        return aeroProcessExecuteResult.aeroProcessExecuteResultFailure;
                  }
                  finally
                  {
                        if (iPointCursor != null)
                        {
                              Marshal.ReleaseComObject(iPointCursor);
                              iPointCursor = null;
                        }
                        // Runs on every exit path, including the early returns, so the progressor
                        // is hidden and the tracker reset whatever the result.
                        m_pStepProg.Hide();
                        m_pTrackCancel.Reset();
                  }
            }
            /// <summary>
            /// Stores the instance list and cancel tracker and looks up the production database.
            /// The product library and PCat environment are looked up only when that database is
            /// found. Exceptions are reported and not rethrown.
            /// </summary>
            public void Init(IPCatInstanceList pPCatInstanceList, int lHWnd, ESRI.ArcGIS.esriSystem.ITrackCancel pTrackCancel)
            {
                  try
                  {
                        this.m_ipPCatInstanceList = pPCatInstanceList;
                        this.m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase as IProductionDatabase;
                        if (m_pProductionDatabase != null)
                        {
                              IProductEnvironment product = m_pProductionDatabase;
                              m_pProductLibrary = AeroReferenceUtilities.ProductLibrary as IProductLibrary;
                              m_pPCatEnvironment = product.FindComponentByName(AeroReferenceUtilities.PCatEnvironment.Name) as IPCatEnvironment;
                        }
                        m_pTrackCancel = pTrackCancel;
                        // Null when the tracker's progressor is not a step progressor, because of
                        // the "as" cast.
                        m_pStepProg = pTrackCancel.Progressor as IStepProgressor;
                  }
                  catch (Exception ex)
                  {
                        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                  }
            }
            /// <summary>
            /// Must succeed before Execute. It checks the workspaces and instance list, opens
            /// MTRPoints and requires seven fields; the first missing one shows a warning and
            /// returns Failure. LastUpdate is optional.
            /// </summary>
            public aeroProcessValidateResult Validate()
            {
                  try
                  {
                              // Fails when either workspace is missing. Later code opens the
                              // feature class from the production workspace.
                              if (m_pProductionDatabase.Workspace == null || m_pProductLibrary.Workspace == null)
                              {
                                    MessageBox.Show(Resources.ProcessCancle, Resources.MTRPPointOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              if (m_ipPCatInstanceList == null)
                              {
                                    MessageBox.Show("Could not set PCat Instance List!", "Waypoint Notes", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              // Rebuilt on every call, so running Validate again does not hit
                              // duplicate keys on Add.
                              m_ipMTRPointFieldIndexDictionary = new Dictionary<string, int>();
                              #region MTRPoints
                              // Opened through AeroReferenceUtilities, the same source Init used
                              // for m_pProductionDatabase.
                              m_pMTRPointFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "MTRPoints");
                              if (m_pMTRPointFC == null)
                              {
                                    MessageBox.Show(Resources.MTRFCNotExist, Resources.MTRPPointOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              // FindField returns -1 when the field is absent; each required field
                              // follows the same check-then-record pattern.
                              m_lNumIdentIndx = m_pMTRPointFC.Fields.FindField("num_identifier");
                              if (m_lNumIdentIndx == -1)
                              {
                                    MessageBox.Show(Resources.MTRFCNumIdentifire, Resources.MTRPPointOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              else
                              {
                                    m_ipMTRPointFieldIndexDictionary.Add("num_identifier", m_lNumIdentIndx);
                              }

                              m_lStrIdentIndx = m_pMTRPointFC.Fields.FindField("str_identifier");
                              if (m_lStrIdentIndx == -1)
                              {
                                    MessageBox.Show(Resources.MTRFCStrIdentifire, Resources.MTRPPointOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              else
                              {
                                    m_ipMTRPointFieldIndexDictionary.Add("str_identifier", m_lStrIdentIndx);
                              }
                              m_lKeyIndx = m_pMTRPointFC.Fields.FindField("client_key");
                              if (m_lKeyIndx == -1)
                              {
                                    MessageBox.Show(Resources.MTRFCClientKey,Resources.MTRPPointOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              else
                              {
                                    m_ipMTRPointFieldIndexDictionary.Add("client_key", m_lKeyIndx);
                              }
                              m_lClassIndx = m_pMTRPointFC.Fields.FindField("Classification");
                              if (m_lClassIndx == -1)
                              {
                                    MessageBox.Show(Resources.MTRFCClassifi, Resources.MTRPPointOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              else
                              {
                                    m_ipMTRPointFieldIndexDictionary.Add("Classification", m_lClassIndx);
                              }
                              m_lTypeIndx = m_pMTRPointFC.Fields.FindField("Route_type");
                              if (m_lTypeIndx == -1)
                              {
                                    MessageBox.Show(Resources.MTRFCRoute, Resources.MTRPPointOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              else
                              {
                                    m_ipMTRPointFieldIndexDictionary.Add("Route_type", m_lTypeIndx);
                              }
                              m_lSubtypeIndx = m_pMTRPointFC.Fields.FindField("fc_subtype");
                              if (m_lSubtypeIndx == -1)
                              {
                                    MessageBox.Show(Resources.MTRFCSubType, Resources.MTRPPointOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              else
                              {
                                    m_ipMTRPointFieldIndexDictionary.Add("fc_subtype", m_lSubtypeIndx);
                              }
                              m_lPointIDIndx = m_pMTRPointFC.Fields.FindField("Point_ID");
                              if (m_lPointIDIndx == -1)
                              {
                                    MessageBox.Show(Resources.MTRFCPoint, Resources.MTRPPointOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return aeroProcessValidateResult.aeroProcessValidateFailure;
                              }
                              else
                              {
                                    m_ipMTRPointFieldIndexDictionary.Add("Point_ID", m_lPointIDIndx);
                              }
                              // Stored without a check; a value of -1 makes Execute skip writing
                              // the timestamp.
                              int lLastDateUpdateIndex = m_pMTRPointFC.Fields.FindField("LastUpdate");
                              m_ipMTRPointFieldIndexDictionary.Add("LastUpdate", lLastDateUpdateIndex);
                        #endregion
                        return aeroProcessValidateResult.aeroProcessValidateSuccessfull;
                  }
                  catch (Exception ex)
                  {
                        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                              // An exception reports failure, so Execute does not run with fields
                              // that were never set up.
                              return aeroProcessValidateResult.aeroProcessValidateFailure;
                  }
            }

            /// <summary>
            /// Display name comes from the project resources.
            /// </summary>
            public string Name
            {
                  get { return Resources.MTRPOffField; }
            }

            /// <summary>
            /// Description also comes from the project resources.
            /// </summary>
            public string Description
            {
                  get { return Resources.MTRPostLoad; }
            }
      }
      /// <summary>
      /// Snapshot of one MTR point feature's attributes and coordinates. It is made so the data
      /// stays usable after the recycling cursor moves on. Execute sorts with MTRPointRowComaparer,
      /// so the CompareTo below is not used by that sort.
      /// </summary>
      public class MTRPointRow : IComparable<MTRPointRow>
      {
            public Int32 OID { get; private set; }
            public IGeometry FeatureGeometry { get; private set; }
            public Int32 Num_Identifier { get; private set; }
            public String str_Identifier { get; private set; }
            public String Client_Key { get; private set; }
            public aeroMTRPointPosition Classification { get; private set; }
            public String Route_Type { get; private set; }
            public Int32 FC_Subtype { get; private set; }
            public String Point_ID { get; private set; }
            public Int32 RouteTypeNumber { get; private set; }
            public bool IsStartPoint { get; private set; }
            public String Ident { get; private set; }
            public double X { get; private set; }
            public double Y { get; private set; }
            /// <summary>
            /// The only writable property. It starts equal to Classification and is overwritten by
            /// Execute's grouping; a difference between the two marks a row for update.
            /// </summary>
            public aeroMTRPointPosition NewClassification { get; set; }

            /// <summary>
            /// Reads each field through SummaryTableUtilities.GetValue using the indexes found by
            /// Validate. If any step throws, the error is reported and properties not yet assigned
            /// keep their type defaults (0, null, false).
            /// </summary>
            public MTRPointRow(IFeature ipFeature, Dictionary<string, int> oDicMTRFields)
            {
                  try
                  {
                        this.OID = ipFeature.OID;
                        // ShapeCopy gives a geometry that does not depend on the cursor's recycled
                        // feature.
                        this.FeatureGeometry = ipFeature.ShapeCopy;
                        this.Num_Identifier = SummaryTableUtilities.GetValue<Int32>(ipFeature, oDicMTRFields["num_identifier"], null);
                        this.str_Identifier = SummaryTableUtilities.GetValue<String>(ipFeature, oDicMTRFields["str_identifier"], "");
                        this.Client_Key = SummaryTableUtilities.GetValue<String>(ipFeature, oDicMTRFields["client_key"], null);
                        this.Classification = SummaryTableUtilities.GetValue<aeroMTRPointPosition>(ipFeature, oDicMTRFields["Classification"], -1);
                        this.Route_Type = SummaryTableUtilities.GetValue<String>(ipFeature, oDicMTRFields["Route_type"], null);
                        this.FC_Subtype = SummaryTableUtilities.GetValue<Int32>(ipFeature, oDicMTRFields["fc_subtype"], null);
                        this.Point_ID = SummaryTableUtilities.GetValue<String>(ipFeature, oDicMTRFields["Point_ID"], null);
                        // Subtype 3 marks a start point. IsStartPoint is the first split in both
                        // orderings.
                        this.IsStartPoint = this.FC_Subtype == 3 ? true : false;
                        this.RouteTypeNumber = GetRouteTypeNumber(this.Route_Type);
                        // The cast requires a point geometry; without geometry both coordinates
                        // are set to -9999.0.
                        this.Y = (this.FeatureGeometry != null) ? ((IPoint)this.FeatureGeometry).Y : -9999.0d;
                        this.X = (this.FeatureGeometry != null) ? ((IPoint)this.FeatureGeometry).X : -9999.0d;
                        this.NewClassification = this.Classification;
                  }
                  catch (Exception ex)
                  {
                        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                  }
            }
            /// <summary>
            /// Maps route type case-insensitively through ToUpper: "ir" gives 0, "VR" 1, "sr" 2,
            /// and anything else -1. A null route type throws in ToUpper, is reported, and also
            /// yields -1.
            /// </summary>
            private int GetRouteTypeNumber(String sRouteType)
            {
                  try
                  {
                        switch (sRouteType.ToUpper())
                        {
                              case "IR":
                                    return 0;
                              case "VR":
                                    return 1;
                              case "SR":
                                    return 2;
                              default:
                                    return -1;
                        }
                  }
                  catch (Exception ex)
                  {
                        ExceptionHandler.HandleException(typeof(Utilities).Namespace, ex);
                        return -1;
                  }
            }

            /// <summary>
            /// Orders rows for IComparable. Mixed start/non-start pairs put the non-start row
            /// first; otherwise the lower RouteTypeNumber comes first. Then Point_ID and subtype
            /// are checked, then Num_Identifier with higher first, then str_Identifier. Anything
            /// not decided returns 1.
            /// </summary>
            public int CompareTo(MTRPointRow other)
            {
                  // Both rows are start points or neither is; the route type and identifier rules
                  // apply only here.
                  if (this.IsStartPoint && other.IsStartPoint || !this.IsStartPoint && !other.IsStartPoint)
                  {
                        if (this.RouteTypeNumber > other.RouteTypeNumber) // VR vs IR
                        {
                              return 1;
                        }
                        if (this.RouteTypeNumber < other.RouteTypeNumber) // IR vs VR
                        {
                              return -1;
                        }
                        // With equal Point_ID, the result is -1 only when this row's subtype is
                        // above 3 and the other's is below 4; every other case falls through to
                        // return 1.
                        if (this.Point_ID == other.Point_ID)
                        {
                              if (this.FC_Subtype > 3 && other.FC_Subtype < 4) // start/end vs turning point
                              {
                                    return -1;
                              }
                        }
                        else
                        {
                              // In this ordering a higher Num_Identifier comes before a lower one.
                              if (this.Num_Identifier > other.Num_Identifier)
                              {
                                    return -1;
                              }
                              // With equal numbers and a non-empty str_Identifier here, an empty
                              // one on the other side sorts after this row. Otherwise the strings
                              // are compared with the default culture-sensitive String.Compare.
                              if ((this.Num_Identifier == other.Num_Identifier) && this.str_Identifier != "")
                              {
                                    if(other.str_Identifier == "")
                                    {
                                          return -1;
                                    }
                                    return String.Compare(this.str_Identifier,other.str_Identifier);// a (OnRoute) vs o (WayPoint)
                              }
                              
                        }
                  }
                  else
                  {
                        // Mixed pair: the row that is not a start point sorts first.
                        if(!this.IsStartPoint)
                        {
                              return -1;
                        }
                        return 1;
                  }
                  return 1;
            }
      }
      /// <summary>
      /// The ordering Execute uses to pick which coincident point stays on-route; the first row
      /// after sorting becomes Onroute.
      /// </summary>
      public class MTRPointRowComaparer : IComparer<MTRPointRow>
      {
            /// <summary>
            /// Order: same OID is equal; a non-start point precedes a start point; then lower
            /// RouteTypeNumber first; for the same Point_ID, subtype below 4 precedes above 3; then
            /// lower Num_Identifier first. Example: an IR point numbered 5 and a VR point numbered
            /// 2 at one spot give 0 &lt; 1, so the IR point is Onroute.
            /// </summary>
            public int Compare(MTRPointRow Current, MTRPointRow other)
            {
                  // If either row is null the pair is treated as equal.
                  if(Current != null && other != null)
                  {
                        // Same OID means the same feature, which keeps a row equal to itself when
                        // the sort compares it.
                        if(Current.OID == other.OID)
                        {
                              return 0;
                        }
                        // Route type and identifier rules apply only when both rows are start
                        // points or neither is.
                        if (Current.IsStartPoint && other.IsStartPoint || !Current.IsStartPoint && !other.IsStartPoint)
                        {
                              if (Current.RouteTypeNumber > other.RouteTypeNumber) // VR vs IR
                              {
                                    return 1;
                              }
                              if (Current.RouteTypeNumber < other.RouteTypeNumber) // IR vs VR
                              {
                                    return -1;
                              }
                              // Same Point_ID: the row whose subtype is above 3 sorts after one
                              // whose subtype is below 4; the next check is the mirror case.
                              if (Current.Point_ID == other.Point_ID && Current.FC_Subtype > 3 && other.FC_Subtype < 4) // start/end vs turning point
                              {
                                          return 1;
                              }
                              if (Current.Point_ID == other.Point_ID && Current.FC_Subtype < 4 && other.FC_Subtype > 3)
                              {
                                          return -1;
                              }
                              // The higher Num_Identifier sorts later; the lower case falls
                              // through to the final -1.
                              if (Current.Num_Identifier > other.Num_Identifier)
                              {
                                          return 1;
                              }
                              if (Current.Num_Identifier == other.Num_Identifier)
                              {
                                    // Equal numbers: a row with an empty str_Identifier comes
                                    // before one with a value, and two values are compared with
                                    // the default culture-sensitive String.Compare.
                                    if (Current.str_Identifier != "")
                                    {
                                          if (other.str_Identifier == "")
                                          {
                                                return 1;
                                          }
                                          return String.Compare(Current.str_Identifier, other.str_Identifier);// a (OnRoute) vs o (WayPoint)
                                    }
                                    else if (other.str_Identifier != "")
                                    {
                                          return -1;
                                    }
                                    else if ((Current.Classification == aeroMTRPointPosition.aeroMTRPointPositionOnroute) != (other.Classification == aeroMTRPointPosition.aeroMTRPointPositionOnroute))
                                    {
                                          return (Current.Classification == aeroMTRPointPosition.aeroMTRPointPositionOnroute) ? -1 : 1;
                                    }
                                    // Last tie-break is ascending OID, so otherwise identical rows
                                    // still get a fixed order.
                                    return Current.OID.CompareTo(other.OID);
                              }
                        }
                        else
                        {
                              // Mixed pair: the row that is not a start point sorts first and so
                              // becomes the Onroute candidate.
                              if (!Current.IsStartPoint)
                              {
                                    return -1;
                              }
                              return 1;
                        }
                        // Reached when Current has the lower Num_Identifier, which puts it first.
                        return - 1;
                  }
                  else
                  {
                        return 0;
                  }
            }
      }
}
