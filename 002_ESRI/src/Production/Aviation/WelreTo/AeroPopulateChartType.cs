/*
 * Writes the chart type of each selected map into the ChartType field of the ATSRoutes and
 * Airports rows that carry that map's MAPID. Init stores the map list, the database references and
 * the cancel tracker, Validate checks them, and Execute calls PopulateChartType. For each map,
 * that method opens an edit session and derives the chart type through PCatUtilities.GetChartType.
 * It updates the ATSRoutes rows and then the Airports rows, stamps LastUpdate on each changed row,
 * and closes the session before moving to the next map.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.DataAccess;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.PCat;


namespace ESRI.Production.Aviation.WelreTo
{
	/// <summary>
	/// Summary description for AeroPopulateChartType.
	/// </summary>
	/// 

	
	[ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
	[Guid("18F09668-5ED5-4CEF-BEEE-1EF2CD4E6687")]
	public class AeroPopulateChartType:IAeroProcess
	{

        #region Private Member Variables
        
        /// <summary>
        /// Set from the production database in Init and passed to PopulateChartType, which opens
        /// its tables through AeroReferenceUtilities instead.
        /// </summary>
        private IWorkspace m_pAeroWorkspace;        
        private ITrackCancel m_pTrackCancel;
        private IProductionDatabase m_pProductionDatabase;
        private IProductLibrary m_pProductLibrary;
        private IPCatEnvironment m_pPCatEnvironment;
        private IPCatInstanceList m_ipPCatInstanceList;        
        private IStepProgressor m_pStepProg;

        #endregion

        #region Private Member Methods

        /// <summary>
        /// Each map gets its own edit session, so once a map's session is stopped with true, its
        /// edits stay even if a later map is cancelled. Exceptions are logged here and rethrown to
        /// Execute.
        /// </summary>
        private void PopulateChartType(IWorkspace pAeroWorkspace)
        {
            try
            {
                string pCatId = string.Empty;
                int currentPcat = 0, currentTrackCancel = 0;
                IPCatInstance pCatInst;
                IWorkspaceEdit pAeroWorkspaceEdit = ((AeroReferenceUtilities.ProductionDatabase.Workspace) as IWorkspaceEdit);
                // As named, pAirportFC is opened on ATSRoutes and pAeroFC on Airports.
                ITable pAirportFC, pAeroFC;
                string pChartType = string.Empty;
                

                int pChartTypeIdx;

                IRow pAirportRow = null;
                IRow pRow = null;

                bool result = false, resultFC = false;



                ICursor pCursor = null, pCursorAirport = null;
                int pFieldIndex = -1;
                

                // For all Charts loop

                while (currentPcat < m_ipPCatInstanceList.Count)
                {

                    pCatInst = m_ipPCatInstanceList.Item(currentPcat);
                   
                    pCatId = pCatInst.PCatID.Path;

                    EditSessionHelper pAirportEditSessionHelper = new EditSessionHelper(pAeroWorkspaceEdit);
                    pAirportEditSessionHelper.StartEditing(true);
                    pAeroFC = (ITable)GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "Airports");
                    
                    pAirportFC = (ITable)GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes");
                    pChartType = PCatUtilities.GetChartType(pCatInst);

                    pChartTypeIdx = pAirportFC.Fields.FindField("ChartType");

                    //ATSRoutes
                    IQueryFilter pQueryFilter1 = new QueryFilterClass();
                    
                    pQueryFilter1.SubFields = "*";
                    // Quotes in the map ID are doubled so that IDs containing an apostrophe still
                    // match. The same filter is reused for both tables.
                    pQueryFilter1.WhereClause = "MAPID ='" + (pCatId ?? string.Empty).Replace("'", "''") + "'";
                    resultFC = true;




                    result = true;
                    // result is set true just above, so the ATSRoutes block runs whenever the
                    // filter matches at least one row. Each RowCount call queries the table again.
                    if (result == true && pAirportFC.RowCount(pQueryFilter1) > 0)
                    {
                        pCursor = pAirportFC.Search(pQueryFilter1, false);
                        pRow = pCursor.NextRow();                       
                        m_pStepProg.Message = "ATSRoutes ChartType (" + pAirportFC.RowCount(pQueryFilter1).ToString() + ") - " + pCatId;
                        m_pStepProg.MinRange = 0;
                        m_pStepProg.Position = 0;
                        if (pAirportFC.RowCount(pQueryFilter1) <= 0)
                        {
                            m_pStepProg.MaxRange = 1;
                        }
                        else
                        {
                            m_pStepProg.MaxRange = pAirportFC.RowCount(pQueryFilter1);
                        }
                        m_pStepProg.StepValue = 1;                                    
                        m_pStepProg.Show();
                        currentTrackCancel = 0;

                        if (pRow != null)
                        {
                            // The LastUpdate index is read from the first row and reused for every
                            // row of the same table.
                            pFieldIndex = pRow.Fields.FindField("LastUpdate");
                        }
                        

                        // The loop also ends on cancel, in which case pRow still holds the
                        // unprocessed row.
                        while (pRow != null && m_pTrackCancel.Continue())
                        {

                            if (pRow != null)
                            {
                                // A DBNull ChartType becomes an empty string, so it is rewritten
                                // unless the map's chart type is also empty. A row already holding
                                // the same text, such as A against A, is skipped.
                                if (pRow.get_Value(pChartTypeIdx) == null || pRow.get_Value(pChartTypeIdx).ToString() != pChartType)
                                {
                                    pRow.set_Value(pFieldIndex, DateTime.Now);
                                    
                                    pRow.set_Value(pChartTypeIdx, pChartType);

                                    pRow.Store();
                                }
                            }


                            // Each row is released before the next is fetched, so COM references
                            // do not pile up over the cursor.
                            Marshal.ReleaseComObject(pRow);
                            pRow = pCursor.NextRow();
                            m_pStepProg.Step();
                            currentTrackCancel++;
                        }

                        m_pStepProg.Hide();
                    }

                    
                    
                    //Airports
                    if (resultFC == true && pAeroFC.RowCount(pQueryFilter1) > 0)
                    {
                        pCursorAirport = pAeroFC.Search(pQueryFilter1, false);
                        pAirportRow = pCursorAirport.NextRow();
                        // Field positions differ between tables, so ChartType, and LastUpdate
                        // below, are looked up again on Airports.
                        pChartTypeIdx = pAeroFC.Fields.FindField("ChartType");
                        m_pStepProg.Message = "Airports ChartType (" + pAeroFC.RowCount(pQueryFilter1).ToString() + ") - " + pCatId;
                        m_pStepProg.MinRange = 0;
                        m_pStepProg.Position = 0;
                        if (pAeroFC.RowCount(pQueryFilter1) <= 0)
                        {
                            m_pStepProg.MaxRange = 1;
                        }
                        else
                        {
                            m_pStepProg.MaxRange = pAeroFC.RowCount(pQueryFilter1);
                        }
                        m_pStepProg.StepValue = 1;
                        m_pStepProg.Show();
                        currentTrackCancel = 0;

                        if (pAirportRow != null)
                        {
                            pFieldIndex = pAirportRow.Fields.FindField("LastUpdate");
                        }



                        while (pAirportRow != null && m_pTrackCancel.Continue())
                        {

                            if (pAirportRow != null)
                            {
                                if (pAirportRow.get_Value(pChartTypeIdx) == null || pAirportRow.get_Value(pChartTypeIdx).ToString() != pChartType)
                                {
                                    pAirportRow.set_Value(pFieldIndex, DateTime.Now);
                                    

                                    pAirportRow.set_Value(pChartTypeIdx, pChartType);

                                    pAirportRow.Store();
                                }
                            }

                            Marshal.ReleaseComObject(pAirportRow);
                            pAirportRow = pCursorAirport.NextRow();
                            m_pStepProg.Step();
                            currentTrackCancel++;
                        }
                        m_pStepProg.Hide();

                    }
                    

                                        
                    
                    //If not cancel close edit session
                    if (m_pTrackCancel.Continue())
                    {
                        pAeroWorkspaceEdit.StopEditOperation();
                        pAirportEditSessionHelper.StopEditing(true);
                    }
                    else
                    {
                        pAeroWorkspaceEdit.AbortEditOperation();
                        pAirportEditSessionHelper.StopEditing(false);
                        System.Windows.Forms.MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessingCanceled);
                        
                        
                    }

                    currentPcat++;
                    
                }
                
                // ReleaseComObject returns the remaining reference count, so each do-while repeats
                // the release until it reaches zero. These cover the last row and cursor of each
                // kind left by the final map.
                if (pRow != null && Marshal.ReleaseComObject(pRow) > 0)
                {
                    do
                    {
                    } while (Marshal.ReleaseComObject(pRow) > 0);
                    pRow = null;
                } if (pAirportRow != null && Marshal.ReleaseComObject(pAirportRow) > 0)
                {
                    do
                    {
                    } while (Marshal.ReleaseComObject(pAirportRow) > 0);
                    pAirportRow = null;    
                }

                
                if (pCursor != null && Marshal.ReleaseComObject(pCursor) > 0)
                {
                    do
                    {
                    } while (Marshal.ReleaseComObject(pCursor) > 0);
                    pCursor = null;
                }
                if (pCursorAirport != null && Marshal.ReleaseComObject(pCursorAirport) > 0)
                {
                    do
                    {
                    } while (Marshal.ReleaseComObject(pCursorAirport) > 0);
                    pCursorAirport = null;
                }

                
                                
            }
            
            catch (Exception exc)
            {
                // Handle errors
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);
                throw;
            }
            
       }

        #endregion
        #region Public properties hooking the AeroProcess

        public string Description
        {
            get
            {
                return ESRI.Production.Aviation.WelreTo.Properties.Resources.PopulateChartTypeField;
            }
        }

        /// <summary>
        /// The empty-list return is inside the try block, so the finally block resets the tracker
        /// on that path too.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            try
            {
                if (m_ipPCatInstanceList.Count == 0)
                {
                    return aeroProcessExecuteResult.eAeroCancel;
                }
                // Errors inside PopulateChartType are logged there and passed on, so a failure is
                // reported as unsuccessful.
                PopulateChartType(m_pAeroWorkspace);


                return aeroProcessExecuteResult.eAeroSuccess;
            }
            catch (Exception exc)
            {
                //Handle errors
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);

                return aeroProcessExecuteResult.eAeroUnSuccessful;
            }
            finally
            {
                m_pTrackCancel.Reset();
            }
        }


        /// <summary>
        /// Stores the map list and the tracker. The library and PCat environment are set only when
        /// a production database exists, and errors are logged without being rethrown.
        /// </summary>
        public void Init(IPCatInstanceList pPCatInstanceList, int lHWnd, ESRI.ArcGIS.esriSystem.ITrackCancel pTrackCancel)
        {
            // Store info into members
            try
            {
                
                m_ipPCatInstanceList = pPCatInstanceList;

                // Get Database and Library refrences
                
                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;
                
                if (m_pProductionDatabase != null)
                {
                    m_pProductLibrary = AeroReferenceUtilities.ProductLibrary;
                    m_pPCatEnvironment = AeroReferenceUtilities.PCatEnvironment;
                }

                m_pAeroWorkspace = m_pProductionDatabase.Workspace;
                m_pTrackCancel = pTrackCancel;
                this.m_pStepProg = pTrackCancel.Progressor as IStepProgressor;

            }

            
            catch (Exception exc)
            {
                //Handle errors
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);
            }
        }

        public string Name
        {
            get
            {
                return ESRI.Production.Aviation.WelreTo.Properties.Resources.PopulateChartType;
            }
        }

        /// <summary>
        /// Checks the workspaces, the map list and the PCat environment in that order; it does not
        /// check for a ChartType field.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                // Check input connection
                if ((m_pProductionDatabase.Workspace == null) || (m_pProductLibrary.Workspace == null))
                {
                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.MapIdMissing);
                    return aeroProcessValidateResult.eAeroValidatedFailed;
                }
                
                if (m_ipPCatInstanceList == null)
                {

                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.NotSetPCatInstanceList, ESRI.Production.Aviation.WelreTo.Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.eAeroValidatedFailed;
                }

                if (m_pPCatEnvironment == null)
                {
                    MessageBox.Show(ESRI.Production.Aviation.WelreTo.Properties.Resources.NoValidPCat, ESRI.Production.Aviation.WelreTo.Properties.Resources.WaypointNotes, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.eAeroValidatedFailed;
                }

                return aeroProcessValidateResult.eAeroValidated;
	
 
            }
            catch (Exception exc)
            {
                //Handle errors
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, exc);
                // An exception during validation reports failure.
                return aeroProcessValidateResult.eAeroValidatedFailed;
            }
        }

        #endregion

        #region COM Registration Function(s)

		/// <summary>
		/// Adds the class to the aero process component category on COM registration; Unreg removes
		/// it.
		/// </summary>
		[ComRegisterFunctionAttribute()]
		static void Reg(string regKey) 
		{ 
			IAeroProcessComponenetCategory.Register(regKey); 
		}

		[ComUnregisterFunctionAttribute()] 
		static void Unreg(string regKey) 
		{ 
			IAeroProcessComponenetCategory.UnRegister(regKey); 
		}
		
		#endregion


	}
}
