/*
 * Sets each navaid's on-route flag, compass rose status and usage code from the waypoints of the
 * selected maps, and deletes RNav navaids that no waypoint refers to. Init must run first, because
 * Validate and Execute read the fields it sets. For each map, Execute reads the Waypoints with
 * that MAPID into a key table. It then walks the NAVAIDS with the same MAPID and updates each one
 * against that table. All maps share one edit session, which is stopped with true only if no
 * cancel occurred.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase; 
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Aeronautical.Engine.DataAccess;
using System.Collections.Generic;






namespace ESRI.Production.Aviation.WelreTo
{
	/// <summary>
	/// Summary description for AeroNavCalcRouteStatus.
	/// </summary>
	[Guid("FD9E53D8-8713-465B-90DF-7DDAF24C5ACE")]
	[ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]

	public class AeroNavCalcRouteStatus:IAeroProcess
	{





        #region Private Member Variables

        
		/// <summary>
		/// Polled after every feature and again between maps. Its progressor, when it is an
		/// IStepProgressor, becomes m_pStepProg, and the finally block of Execute resets it.
		/// </summary>
		private ESRI.ArcGIS.esriSystem.ITrackCancel m_pTrackCancel;
		private ESRI.Production.Engine.IProductionDatabase m_pProductionDatabase;
		private ESRI.Production.Engine.IProductLibrary m_pProductLibrary;
		private ESRI.Production.Engine.IPCatEnvironment m_pPCatEnvironment;

		private ESRI.Production.Aeronautical.Engine.DataAccess.ComAeroMLHelper m_pAeroMLHelper;

		// Stores the list of PCats we'll be processing
		private	ESRI.Production.Aeronautical.Engine.IPCatInstanceList m_ipPCatInstanceList;
        private IStepProgressor m_pStepProg;
        // Aero Process Inherited properties
        private string m_pAeroProcessName = string.Empty;
        private string m_pAeroProcessDescription = string.Empty;

        #endregion

        #region Public method

        /// <summary>
        /// Returns eAeroCancel for an empty map list, eAeroSuccess when every map finished,
        /// eAeroAbort after a cancel and eAeroUnSuccessful after an exception. The last two close
        /// the edit session with StopEditing(false).
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            // Return if PCat list is empty
            if(m_ipPCatInstanceList.Count == 0)
            {
                return aeroProcessExecuteResult.eAeroCancel;
            }



            IPCatInstance pCatInstanceInProcess = null;
            IQueryFilter pQueryFilter=null;
            IFeatureCursor pFeatureCursor=null, navFeatureCursor=null;
            IFeature pWptFeature=null,pNavFeature=null;
            // Maps a navaid key, taken from a waypoint's NavFlagKey or secondary_nav_key, to that
            // waypoint's usage_code. It is cleared for each map, so only waypoints of the current
            // map count.
            Dictionary<string, string> atsArrayWPT= new Dictionary<string,string>();

            IQueryFilter2 pQueryFilterCompset=null;
            
            IFeatureClass pComplexFClass=null;
            IFeatureWorkspace pFeatureWorkspace =null;
            EditSessionHelper pNavEditSessionHelper = null;

            IFeatureClass pWptFc = null;

            bool bCancelled = false;
            int nUpdatedCount = 0;
           


            try
            {

                pFeatureWorkspace = (IFeatureWorkspace)m_pProductionDatabase.Workspace;
                // Opened through AeroReferenceUtilities.ProductionDatabase, the same database
                // reference that Init stored in m_pProductionDatabase.
                pComplexFClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "NAVAIDS");
                pWptFc = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Waypoints");
                int nCxIndex = pWptFc.Fields.FindField("nav_coflag");
                int wptCxidx = pWptFc.Fields.FindField("NavFlagKey");
                int nSecCxidx = pWptFc.Fields.FindField("secondary_nav_key");

                // Field indexes are looked up once per run: wpt_nav_flg holds the on/off route
                // flag, rose_status the compass rose status, and client_key the key matched
                // against the waypoint table.
                int ncoIDx = pComplexFClass.Fields.FindField("wpt_nav_flg");
                int ncoIndex = pComplexFClass.Fields.FindField("rose_status");
                int ncoCxidx = pComplexFClass.Fields.FindField("client_key");
                int navUsageCodeIdx = pWptFc.Fields.FindField("usage_code");

                int ipLastUpdate = pComplexFClass.Fields.FindField("LastUpdate");

                // One edit session spans every map, so the edits of all maps are kept or dropped
                // together at the end.
                pNavEditSessionHelper = (new EditSessionHelper(pFeatureWorkspace as IWorkspaceEdit));
                pNavEditSessionHelper.StartEditing(false);

               
                atsArrayWPT = new Dictionary<string,string>();

                int pCatIndex = 0;                                  
                
                
                
                // Process through each PCat (map) instance
                while (pCatIndex < m_ipPCatInstanceList.Count && !bCancelled)
                {
                    atsArrayWPT.Clear();            
                    
                    // Get the PCat instance
                    pCatInstanceInProcess =  m_ipPCatInstanceList.Item(pCatIndex);

                    // Get the Map ID for selected PCat
                    string mapID = pCatInstanceInProcess.PCatID.Path;

                    // Query filter for MAPID
                    pQueryFilter = new QueryFilterClass();
                    // Fetches only MAPID and the columns the key table needs.
                    pQueryFilter.SubFields = "mapid,nav_coflag,navflagkey,secondary_nav_key,usage_code";
                    // Single quotes are doubled, so a map ID such as AB'C becomes MAPID='AB''C'. A
                    // null ID matches MAPID=''.
                    pQueryFilter.WhereClause = string.Format("{0}='{1}'", "MAPID", (mapID ?? string.Empty).Replace("'", "''"));

                    // Free pFeatureCursor, so new query filter can be applied
                    if ( pFeatureCursor != null)
                    {
                        // Releases the previous map's cursor before the new search; the reason is
                        // given in the finally block.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject( pFeatureCursor );
                        pFeatureCursor = null;
                    }
                    
                    pFeatureCursor = pWptFc.Search(pQueryFilter, false); // apply query filter
                    
                    // Free pWptFeature, so new feature can be extracted
                    if ( pWptFeature != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject( pWptFeature );
                        pWptFeature = null;
                    }
                    
                    pWptFeature = pFeatureCursor.NextFeature();
                    // Process through Waypoint features
                    while(pWptFeature != null && !bCancelled)
                    {
                        string atsRouteType = pWptFeature.get_Value(navUsageCodeIdx).ToString();
                       
                        if (pWptFeature.get_Value(wptCxidx).ToString() != "" || !(Utilities.GetValueIsNull(pWptFeature.get_Value(wptCxidx))))
                        {
                            // When two waypoints share a key, the first one read keeps its usage
                            // code. For example, N1 with usage_code H followed by N1 with L leaves
                            // N1 mapped to H.
                            if (!atsArrayWPT.ContainsKey(pWptFeature.get_Value(wptCxidx).ToString()))
                            {
                                atsArrayWPT.Add(pWptFeature.get_Value(wptCxidx).ToString(), atsRouteType);
                            }
                        }

                        // The secondary key is added the same way, so one waypoint can register
                        // two navaids.
                        if (pWptFeature.get_Value(nSecCxidx).ToString() != "" || !(Utilities.GetValueIsNull(pWptFeature.get_Value(nSecCxidx))))
                        {
                            if (!atsArrayWPT.ContainsKey(pWptFeature.get_Value(nSecCxidx).ToString()))
                            {
                                atsArrayWPT.Add(pWptFeature.get_Value(nSecCxidx).ToString(), atsRouteType);
                            }
                            
                        }

                        // free the feature object
                        if ( pWptFeature != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject( pWptFeature );
                            pWptFeature = null;
                        }

                        pWptFeature = pFeatureCursor.NextFeature();
                        // Cancel is polled after each waypoint. The flag also ends the navaid loop
                        // and the map loop.
                        if (!(m_pTrackCancel.Continue())) 
                        {
                            bCancelled = true; 
                        }
                    }
                    // Setting it to null will force a disconnect
                    pWptFeature = null;

                    // Done with the iteration - now get ready to process Navaids
                    pQueryFilterCompset = (IQueryFilter2)new QueryFilterClass();
                    // All fields are fetched because the update reads or writes wpt_nav_flg,
                    // rose_status, usage_code, RNav and LastUpdate.
                    pQueryFilterCompset.SubFields = "*";
                    pQueryFilterCompset.WhereClause = string.Format("{0}='{1}'", "MAPID", (mapID ?? string.Empty).Replace("'", "''"));

                    // Set to Step progressor
                    m_pStepProg.Message = ESRI.Production.Aviation.WelreTo.Properties.Resources.NavOnOff + mapID; 
                    m_pStepProg.Position = 0;
                    m_pStepProg.MinRange = 0;
                    // MaxRange is kept at least 1, so a map with no navaids still gets a valid
                    // progress range. The count query runs a second time when it is positive.
                    if (pComplexFClass.FeatureCount((IQueryFilter)pQueryFilterCompset) <= 0)
                    {
                        m_pStepProg.MaxRange = 1;
                    }
                    else
                    {
                        m_pStepProg.MaxRange = pComplexFClass.FeatureCount((IQueryFilter)pQueryFilterCompset);
                    }

                    m_pStepProg.StepValue = 1;
                    m_pStepProg.Show();

                    if (navFeatureCursor != null) 
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject( navFeatureCursor );
                        navFeatureCursor = null;
                    }
                    navFeatureCursor = pComplexFClass.Search((IQueryFilter)pQueryFilterCompset,false); 
                    
                    if (pNavFeature != null) 
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject( pNavFeature );
                        pNavFeature = null;
                    }
                    pNavFeature = navFeatureCursor.NextFeature();

                    while(pNavFeature != null && !bCancelled)
                    {
                        // The bar steps before each navaid is handled, so it reaches MaxRange
                        // after the last one.
                        m_pStepProg.Step();
                        // Boolean to flag the feature if we need to commit update
                        bool bshouldUpdate = false;
                        // usage_code is looked up for each feature and may be -1; the RNav branch
                        // checks for that before writing.
                        int usage_code = pNavFeature.Fields.FindField("usage_code");
                        // Query if feature is Route Waypoint and process accordingly
                        if (atsArrayWPT.ContainsKey(pNavFeature.get_Value(ncoCxidx).ToString()))
                        {
                            // The null test comes first, as Convert.ToInt32 throws on a DBNull value.
                            if (Utilities.GetValueIsNull(pNavFeature.get_Value(ncoIDx)) ||
                                System.Convert.ToInt32(pNavFeature.get_Value(ncoIDx)) != System.Convert.ToInt32(aeroNavaidOnATSRoute.OnRoute))
                            {
                                if (Utilities.GetValueIsNull(pNavFeature.get_Value(ncoIndex)))
                                {
                                    pNavFeature.set_Value( ncoIndex,
                                        (int)aeroNavCompRoseStatus.FullRose);
                                }

                                pNavFeature.set_Value(ncoIDx,
                                        (int)aeroNavaidOnATSRoute.OnRoute);

                                bshouldUpdate = true;

                            }

                            if (Utilities.GetValueIsNull(pNavFeature.get_Value(ncoIndex)))
                            {
                                pNavFeature.set_Value( ncoIndex,
                                    (int)aeroNavCompRoseStatus.FullRose);

                                bshouldUpdate = true;

                            }

                            if (pNavFeature.get_Value(pNavFeature.Fields.FindField("RNav")).ToString() == "1")
                            {
                                string navUsageCodeVal = atsArrayWPT[pNavFeature.get_Value(ncoCxidx).ToString()];

                                // For example, with N1 mapped to H, a navaid N1 whose usage_code
                                // is L or null gets H and is stored, while one already holding H
                                // is left alone.
                                if ((usage_code != -1)
                                    && (pNavFeature.get_Value(usage_code).ToString() != navUsageCodeVal
                                    || Utilities.GetValueIsNull(pNavFeature.get_Value(usage_code))))
                                {
                                    pNavFeature.set_Value(usage_code, navUsageCodeVal);
                                    bshouldUpdate = true;
                                }
                            }
                        }
                        else if (pNavFeature.get_Value(pNavFeature.Fields.FindField("RNav")).ToString() == "1")
                        {
                            // An RNav navaid with no referencing waypoint on this map is deleted
                            // rather than flagged off route. The deletion does not add to
                            // nUpdatedCount.
                            pNavFeature.Delete();
                        }
                        else
                        {
                            // Other unreferenced navaids are set to OffRoute. A non-null rose
                            // status other than None is reset to None, while a null rose status
                            // stays null.
                            if (Utilities.GetValueIsNull(pNavFeature.get_Value(ncoIDx)) ||
                                System.Convert.ToInt32(pNavFeature.get_Value(ncoIDx)) != System.Convert.ToInt32(aeroNavaidOnATSRoute.OffRoute))
                            {
                                pNavFeature.set_Value(ncoIDx,
                                        (int)aeroNavaidOnATSRoute.OffRoute);

                                bshouldUpdate = true;

                            }

                            if (!Utilities.GetValueIsNull(pNavFeature.get_Value(ncoIndex)) &&
                                System.Convert.ToInt32(pNavFeature.get_Value(ncoIndex)) !=
                                System.Convert.ToInt32(aeroNavCompRoseStatus.None))
                            {
                                pNavFeature.set_Value(ncoIndex,
                                        (int)aeroNavCompRoseStatus.None);

                                bshouldUpdate = true;
                            }
                        }

                        // Store runs only when a field actually changed, so unchanged navaids keep
                        // their LastUpdate value.
                        if (bshouldUpdate == true)
                        {
                            // increment counter
                            nUpdatedCount++;
                            pNavFeature.set_Value(ipLastUpdate, DateTime.Now);
                            pNavFeature.Store();
                        }

                        // free the feature object

                        if (pNavFeature != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pNavFeature);
                            pNavFeature = null;
                        }

                        pNavFeature = navFeatureCursor.NextFeature();
                        if (!(m_pTrackCancel.Continue()))
                        {
                            bCancelled = true;
                        }
                    }

                // Per-map cleanup: the cursors are released before the next map searches again.
                pQueryFilterCompset = null;

                if (navFeatureCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(navFeatureCursor);
                    navFeatureCursor = null;
                }


                if (pFeatureCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureCursor);
                    pFeatureCursor = null;
                }

                if (pWptFeature != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pWptFeature);
                    pWptFeature = null;
                }


                
                pQueryFilter = null;

                

               

                // Increment PCatIndex
                pCatIndex++;

                // Cancel is checked again between maps, so a cancel raised after the last feature
                // check still stops before the next map starts.
                if (!(m_pTrackCancel.Continue()))
                {
                    bCancelled = true;
                }
                }
                if (!bCancelled)
                {
                    // Commits the edits of every map at once. A cancel at any map reaches the else
                    // branch instead, which stops editing with false for all maps.
                    pNavEditSessionHelper.StopEditing(true);

                    return aeroProcessExecuteResult.eAeroSuccess;
                }
                else
                {
                    pNavEditSessionHelper.StopEditing(false);

                    System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessCancle);
                    return aeroProcessExecuteResult.eAeroAbort;

                }
                

            }

            catch(Exception exc)
            {
                // The edits of the failed run are discarded and its edit session closed.
                if (pNavEditSessionHelper != null)
                    pNavEditSessionHelper.StopEditing(false);
                // Handle error accordingly
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);
                return aeroProcessExecuteResult.eAeroUnSuccessful;

            }
            finally
            {
                // Free the cursor - if ESRI doesn't see that we're still referencing the
                // cursor, it will automatically call SDE_Disconnect when we try to get a new
                // cursor for the next chart. SDE_Disconnect will make the Ctl-C check in the
                // SDE buffers, leading to errant Cancel messages
                if ( pFeatureCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject( pFeatureCursor );
                    pFeatureCursor = null;
                }

                if ( navFeatureCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject( navFeatureCursor );
                    navFeatureCursor = null;
                }
                // Runs on every exit from the try block, so the next process starts with a hidden
                // bar and a cleared cancel state.
                this.m_pStepProg.Hide();
                this.m_pTrackCancel.Reset();

                
            }
        }


        /// <summary>
        /// Stores the map list and the cancel tracker, and copies the product library and PCat
        /// environment only when a production database is available. Failures are logged and not
        /// rethrown, so these fields may stay null.
        /// </summary>
        public void Init(ESRI.Production.Aeronautical.Engine.IPCatInstanceList pPCatInstanceList, int lHWnd, ESRI.ArcGIS.esriSystem.ITrackCancel pTrackCancel)
        {
            // Store info into Process private members
            try
            {  
                // Get input PCatInstanceList
                m_ipPCatInstanceList = pPCatInstanceList;

                // Get Database and Library Reference workspace               
                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
                if (m_pProductionDatabase != null)
                {
                    ESRI.Production.Engine.IProductEnvironment pEnv = (ESRI.Production.Engine.IProductEnvironment)m_pProductionDatabase;
                    m_pProductLibrary = (IProductLibrary)AeroReferenceUtilities.ProductLibrary;
                    m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment ;
                }

                m_pTrackCancel = pTrackCancel;

                // m_pStepProg is null when the tracker's progressor is not an IStepProgressor.
                this.m_pStepProg = pTrackCancel.Progressor as IStepProgressor; 
            }

            catch(Exception exc)
            {
                // Handle error accordingly
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);

            }
        }

        /// <summary>
        /// Checks run in this order: both workspaces, the map list, the PCat environment, and
        /// finally the navaid fields through NavUtilities.CheckNavRouteStat. The first failed check
        /// shows a warning and returns eAeroValidatedFailed.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                // Check input connection not NULL
                if ( (m_pProductionDatabase.Workspace == null) || (m_pProductLibrary.Workspace == null) )
                {
                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.WSNotValid , ESRI.Production.Aviation.WelreTo.Properties.Resources.NavOnOffStatus , MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.eAeroValidatedFailed;
                }

                if (m_ipPCatInstanceList == null)
                {
                    System.Windows.Forms.MessageBox.Show("Could not set PCat Instance List!", "Waypoint Notes" ,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.eAeroValidatedFailed;
                }

                if (m_pPCatEnvironment == null)
                {
                    System.Windows.Forms.MessageBox.Show("No valid PCat", "Waypoint Notes" ,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.eAeroValidatedFailed;
                }

                NavUtilities oNavUtilities = new NavUtilities();
                if (!oNavUtilities.CheckNavRouteStat())
                {
                    System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.NAVFCField,ESRI.Production.Aviation.WelreTo.Properties.Resources.NavOnOffStatus ,MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.eAeroValidatedFailed;

                }

                else
                {
                    return aeroProcessValidateResult.eAeroValidated;
                }

            }
            catch (Exception exc)
            {
                // Handle any exception accordingly
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);
                return aeroProcessValidateResult.eAeroValidated;
            }
        }

        

        
    
        #endregion
        #region Public properties hooking the AeroProcess

        /// <summary>
        /// Name and Description come from the project resources.
        /// </summary>
        public string Name
        {
            get
            {
                return ESRI.Production.Aviation.WelreTo.Properties.Resources.NavaidOnOffStatus;
            }
        }

        public string Description
        {
            get
            {
                return ESRI.Production.Aviation.WelreTo.Properties.Resources.NavCalRout;
            }
            
        }
        

        #endregion

        #region COM Registration Function(s)

        /// <summary>
        /// Adds the class to the aero process component category when the assembly is registered
        /// for COM; Unreg removes it on unregistration.
        /// </summary>
        [ComRegisterFunction()]
        static void Reg(string regKey)
        {
            IAeroProcessComponenetCategory.Register(regKey);
        }

        [ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            IAeroProcessComponenetCategory.UnRegister(regKey);
        }

        #endregion


       
	}
}
