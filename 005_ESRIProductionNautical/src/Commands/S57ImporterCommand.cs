/*
 * Adds a COM command to the catalog's import menu for feature datasets that loads one or more S-57
 * cells into the selected feature dataset. OnClick first runs a chain of checks: the selection,
 * privileges, topology, product library tables, agency and FIDS properties, product configuration,
 * an empty product table, versioned support tables and delete permission. A failed check stops the
 * command, most of them after showing their own message. It then shows the import dialog. For each
 * chosen cell it loads or reuses the parsed file, creates a child of the default version, reopens
 * the workspace and feature dataset on that version, and writes the cell inside an edit session.
 * The cell's compilation scale is stored in a property during the write and restored from
 * m_dCompScale afterwards, and a trace log records each cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Common;
using ESRI.Production.Nautical.Dialogs;

namespace ESRI.Production.Nautical.Commands
{
	/// <summary>
	/// The GUID and ProgId are the class's COM identity; the registration functions below put the
	/// command on the feature dataset import menu.
	/// </summary>
	[Guid("1c691e96-31cd-4952-a895-a679d92f921c")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("ESRI.Production.Nautical.Commands.S57ImporterCommand")]
	public sealed class S57ImporterCommand : ESRI.Production.Desktop.PLTSBaseCommand
	{
        #region Private Data Members
        
        /// <summary>
        /// Loaded from the workspace in each OnClick, read by IsTableVersioned through its
        /// IProductWorkspace interface, and released and set to null in OnClick's finally block, so
        /// IsTableVersioned only works after GetProductConfiguration succeeds.
        /// </summary>
        private IProductConfiguration m_ipProductCfg;
        /// <summary>
        /// Used by HasPrivileges and HasVersionedTopology; stays null if member initialization in
        /// the constructor threw before it was created.
        /// </summary>
        private IPLTSUtils m_ipPLTSUtils;
        private IS57Utils m_ipS57Utils;
        /// <summary>
        /// Filled only when UCRR is available and the product library holds the UCE tables;
        /// otherwise it stays null and is passed to the import dialog as null. It is never cleared,
        /// so a later click keeps values read by an earlier one.
        /// </summary>
        private ESRI.Production.Engine.IUnitConversionsCollection m_pUnitConversionColl;
        /// <summary>
        /// Loaded together with the unit conversions and checked together with them in
        /// VerifyUnitConversionAndRoundingRules.
        /// </summary>
        private ESRI.Production.Engine.IRoundingRulesCollection m_pRoundingRulesColl;
        /// <summary>
        /// Set to null in the constructor and passed unchanged to WriteS57ToDatabase for every
        /// cell.
        /// </summary>
        private ESRI.Production.Engine.IFieldToConversionMappingCollection m_ipFieldToConversionMappingCollection;
        /// <summary>
        /// Taken from the production framework extension; used to open the UCE tables, and
        /// re-initialized and saved when the user picks a library in the browser.
        /// </summary>
        private IProductLibrary m_ipProductLibrary;

        //store older comp scale so can be reset upon exit
        //also impacts runtime behavior
        //S52 Vector tables
        private double m_dCompScale;

        #endregion

		#region COM Registration Function(s)
		/// <summary>
		/// Called during COM registration with the class's registry key so the category helper can
		/// list the command under the import menu.
		/// </summary>
		[ComRegisterFunction()]
		static void Reg(string regKey)
		{
            //HKCU, Software\ESRI\Desktop9.3\ArcCatalog\Add Data\GxFeatureDatasetImportMenuCommands
			GxFeatureDatasetImportMenuCommands.Register(regKey);
		}
		[ComUnregisterFunction()]
		static void Unreg(string regKey)
		{
			// Removes the entry added by Reg.
			GxFeatureDatasetImportMenuCommands.Unregister(regKey);
		}

		#endregion

		/// <summary>
		/// Passes an empty string and the nautical extension name to the base command; the caption,
		/// message, tooltip and category come from localizable resources.
		/// </summary>
		public S57ImporterCommand(): base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
		{
            m_category = ESRI.Production.Nautical.Properties.Resources.ESRINauticalS57Category; //localizable
            m_caption = ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandCaption;
            m_message = ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandMessage; //localizable text 
            m_toolTip = ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandToolTip; //localizable text
            m_name = "NauticalS57_S57ImporterCommand";   
            m_helpFile = "csPLTSNauticalSolution.hlp";
            m_helpID = 99950033;

            // Initialize the member data.  
            try
            {
                // The production framework extension is looked up by name. If it isn't loaded, the
                // cast yields null and reading ProductLibrary throws; the empty catch then leaves
                // the product library and utility members null.
                IArcApplicationProperties ipArcAppProps = new ArcApplicationPropertiesClass();

                IExtensionManager ipExtMgr = ipArcAppProps.ExtensionManager;

                IFrameworkExtension ipFwkExtMgr = ipExtMgr.FindExtension (Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME)
                                        as IFrameworkExtension;

                m_ipProductLibrary = ipFwkExtMgr.ProductLibrary;

                m_ipPLTSUtils = new PLTSUtilsClass();
                m_ipS57Utils = new S57UtilsClass();
                m_ipFieldToConversionMappingCollection = null;
            }
            catch (Exception )
            {
            }
            // The bitmap is loaded in its own try block, so a missing resource is reported without
            // undoing the member initialization above.
            try
            {
                m_bitmap = ESRI.Production.Nautical.Properties.Resources.S57ImporterCommand;
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException ("PLTS Nautical S57 Importer Command", ex);	
            }
		}

		#region Overridden Class Methods

        /// <summary>
        /// Occurs when this command is created
        /// </summary>
        /// <param name="hook">Instance of the application</param>
        public override void OnCreate (object hook)
        {
            //call to the base class method that initializes PLTSBase and Command objects.
            base.OnCreate (hook);
        }


        /// <summary>
        /// Occurs when this command is clicked
        /// </summary>
        public override void OnClick()
        {
            //button click callback function

            //sets up progress dialog 
            ESRI.ArcGIS.Framework.IProgressDialog2 ipProgressDialog = null;
            //logfile
            ESRI.Production.Engine.ITraceDebugger ipTraceDebugger = null;
            // Stays null until a cell reaches the edit stage; the outer catch aborts editing only
            // when it is set.
            ESRI.ArcGIS.Geodatabase.IWorkspaceEdit ipWorkspaceEdit = null;
            // Held outside the loop so the finally block can release an importer left behind by a
            // failed pass.
            IS57Importer ipS57Importer = null;
            
            // Cleared before the checks so a failure before GetProductConfiguration leaves nothing
            // for the finally block to release.
            m_ipProductCfg = null;

            // Both are filled by GetConnectedWorkspace and may be swapped by SelectVersion for
            // objects of the import version; the finally block releases whichever are held at the
            // end.
            IFeatureDataset ipFeatureDataset = null;
            IWorkspace ipWorkspace = null;

            // Wraps the application's window handle so every message box below is owned by the
            // application window.
            System.Windows.Forms.NativeWindow ipAppWindow = System.Windows.Forms.NativeWindow.FromHandle(new IntPtr(this.Application.hWnd));
            
            try
            {
                // Check to see if connected to a workspace is spatial.
                if (!GetConnectedWorkspace (ref ipWorkspace, ref ipFeatureDataset))
                    return;

                //is UCRR's installed?
                INauticalEngineUtils ipNautUtils = new NauticalEngineUtilsClass();
                // When UCRR is available, the product library must hold the three UCE tables. If
                // it does not, the library browser is shown, and the command ends even when the
                // user picks a library, so the import needs another click.
                bool bIntUnits = ipNautUtils.IsUCRRAvailable (ipWorkspace);
                if (bIntUnits)
                {
                    //is workspace a ckb
                    if (!VerifyValidCKBWorkspace())
                    {
                        // Bring up ProductLibraryBrowser.
                        IProductLibraryBrowser ipProductLibraryBrowser = new ProductLibraryBrowserClass();
                        // Lets the browser offer to upgrade the chosen library.
                        ipProductLibraryBrowser.UpgradeModeSupported = true;
                        ipProductLibraryBrowser.DoModal(this.Application.hWnd);
                        if (ipProductLibraryBrowser.WasCancelled == false && ipProductLibraryBrowser.Workspace != null)
                        {
                            ipWorkspace = ipProductLibraryBrowser.Workspace;
                            string sLibraryOwner = ipProductLibraryBrowser.OwnerName;
                            // The chosen owner and workspace become the product library and are
                            // saved before the command returns.
                            m_ipProductLibrary.Initialize(sLibraryOwner, ipWorkspace);
                            m_ipProductLibrary.Save (null, null);
                        }
                        return;
                    }
                    else
                    {
                        // The rules are read here so that both the later check and the import
                        // dialog can use them.
                        InitializeUnitConversionAndRoundingRules();
                        
                    }
                }
                
                // The agency and FIDS properties must exist; if either is missing the user is
                // asked for them, and cancelling ends the command.
                if (!VerifyAgencyFIDSSettings())
                {
                    return;
                }

                NauticalUtils ipNauticalUtils = new NauticalUtils();
                ipNauticalUtils.CheckSetRegisteredAsVersioned(ipWorkspace, ipFeatureDataset);
                // GetProductConfiguration shows its own message and returns null on failure.
                m_ipProductCfg = GetProductConfiguration (ipWorkspace);

                if (m_ipProductCfg == null)                
                {
                    // Error is set in GetProductConfiguration
                    return;
                }

                // When the configuration does not allow several products, the dataset's
                // PLTS_PRODUCT table must be empty and the workspace must have no version besides
                // the default; otherwise an error is shown and the command stops.
                if (!PLTSProductTableIsEmpty (ipFeatureDataset, m_ipProductCfg.ImportMultipleProducts))
                {
                    return;
                }

                // The rules are only required when UCRR is available. If either list is missing or
                // empty, the user is told to configure them and the properties dialog is opened.
                if (bIntUnits && !VerifyUnitConversionAndRoundingRules())
                {
       
                    MessageBox.Show(ipAppWindow, ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorConfigurePLTSProperties, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    IDesktopUtils ipDesktopUtils = new DesktopUtilsClass();
                    ipDesktopUtils.OpenPLTSProperties(this.Application as ESRI.ArcGIS.Framework.AppRef);
                    return;
                }

                // The SREL, collections and FREL support tables and the S-57 product table must
                // each be registered as versioned, because the import edits a child version. A
                // table that is not registered stops the command with a message naming it.
                string sTable = m_ipProductCfg.GetSupportTable (Constants.SUPPORT_TABLE_SREL);
                if (!IsTableVersioned(sTable))
                {
                    string sMessagePart1 = ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorTableNotRegistered;
                    string sMessage = string.Format(sMessagePart1, sTable);
                    MessageBox.Show(ipAppWindow, sMessage, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                sTable = m_ipProductCfg.GetSupportTable(Constants.SUPPORT_TABLE_COLLECTIONS);
                if (!IsTableVersioned(sTable))
                {
                    string sMessagePart1 = ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorTableNotRegistered;
                    string sMessage = string.Format(sMessagePart1, sTable);
                    MessageBox.Show(ipAppWindow, sMessage, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                sTable = m_ipProductCfg.GetSupportTable(Constants.SUPPORT_TABLE_FREL);
                if (!IsTableVersioned(sTable))
                {
                    string sMessagePart1 = ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorTableNotRegistered;
                    string sMessage = string.Format(sMessagePart1, sTable);
                    MessageBox.Show(ipAppWindow, sMessage, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                IS57ProductTableManager ipS57ProdTblMgr = new S57ProductTableManagerClass();
                sTable = ipS57ProdTblMgr.ProductTableName;
                if (!IsTableVersioned (sTable))
                {
                    string sMessagePart1 = ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorTableNotRegistered;
                    string sMessage = string.Format(sMessagePart1, sTable);
                    MessageBox.Show(ipAppWindow, sMessage, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The selected object's parent is taken as the catalog database, and CanDelete on
                // it serves as the permission check.
                IGxApplication ipGx = this.Application as IGxApplication;
                IGxDatabase ipGxDb = ipGx.SelectedObject.Parent as IGxDatabase;

                IGxObjectEdit ipGxObjEdit = ipGxDb as IGxObjectEdit;
                if (!ipGxObjEdit.CanDelete())
                {
                    MessageBox.Show (ipAppWindow, ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorPermissions, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Neither clicks nor key presses cancel the tracker, and the progress dialog below
                // also disables cancel; the tracker's progressor is the status bar.
                ITrackCancel ipTrackCancel = new ESRI.ArcGIS.Display.CancelTrackerClass();
                ipTrackCancel.CancelOnClick = false;
                ipTrackCancel.CancelOnKeyPress = false;
                ipTrackCancel.CheckTime = 100; //small enough to get the progress question to show yet let the GUI do other work
                ipTrackCancel.Progressor = this.Application.StatusBar.ProgressBar; 

                IS57ImportUI ipS57ImportUI = new ESRI.Production.Nautical.Dialogs.S57ImportUI(this.Application);
                // The import dialog gets the workspace path, the product configuration and the
                // rule lists, which are null when UCRR is not available. The tracker is passed by
                // reference.
                ipS57ImportUI.Initialize (ipWorkspace.PathName, m_ipProductCfg, m_pUnitConversionColl, m_pRoundingRulesColl, ref ipTrackCancel);

                IDialog ipDialog = ipS57ImportUI as ESRI.Production.Nautical.Dialogs.S57ImportUI;
                ipDialog.DoModal (this.Application.hWnd);
                
                // If the user closes the dialog without importing, it is disposed and the command
                // ends; the finally block still refreshes and releases.
                if (ipS57ImportUI.ProceedToImport == false)
                {
                    ((IDisposable)ipS57ImportUI).Dispose();
                    return;
                }

                IProgressDialogFactory ipProgDialogFact = new ProgressDialogFactoryClass();
                // The progress dialog is built on the same tracker used by the importer, owned by
                // the application window.
                IStepProgressor ipStepProg = ipProgDialogFact.Create (ipTrackCancel, base.Application.hWnd);
                
                ipProgressDialog = ipStepProg as ESRI.ArcGIS.Framework.IProgressDialog2;
                
                ipProgressDialog.Title = ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName;
                ipProgressDialog.Animation = ESRI.ArcGIS.Framework.esriProgressAnimationTypes.esriProgressSpiral;
                ipProgressDialog.CancelEnabled = false;
                ipProgressDialog.ShowDialog();

                //logfile
                string sCell = ipS57ImportUI.GetInputS57Cells[0];
                // The log file is named after the first cell, or after the configuration's product
                // when several cells were chosen; for example, two cells give a log named after
                // the product.
                if (ipS57ImportUI.GetInputS57Cells.Length > 1)
                {
                    sCell = m_ipProductCfg.Product;
                }
                DateTime Start = System.DateTime.Now;
                string sLogFile = ipS57ImportUI.LogFilename;
                ipTraceDebugger = ipS57ImportUI.TraceDebugger;
                
                // The dialog may already hold a trace debugger and log file name; only when it
                // does not is a new one created, which replaces sLogFile.
                if (ipTraceDebugger == null)
                {
                    ipTraceDebugger = SetupTraceDebugger (sCell, Start, out sLogFile);
                }

                // These flags choose the closing message: an unhandled failure takes precedence
                // over warnings logged by the importer.
                bool bUnhandledException = false;
                bool bWarnings = false;

                // Each pass imports one cell; Start is reset at the end of a pass so each reported
                // time covers one cell.
                for (int i = 0; i < ipS57ImportUI.GetInputS57Cells.Length; i++)
                {
                    string sCellName = ipS57ImportUI.GetInputS57Cells[i];

                    // Writes the report heading for this cell before anything else is logged for
                    // it.
                    UpdateLog(ipTraceDebugger, sCellName);
                    //get short name
                    int iPos = sCellName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
                    // Shows the eight characters after the last directory separator. For example,
                    // a path ending in a separator followed by US5MA22M.000 shows US5MA22M; a file
                    // name shorter than eight characters makes Substring throw into the outer
                    // catch.
                    ipProgressDialog.Description = ESRI.Production.Nautical.Properties.Resources.S57ImporterImportingCell + sCellName.Substring (iPos, 8);
                    ipTraceDebugger.AddIndent();
                    object vTraceDebugger = ipTraceDebugger;

                    // A fresh importer is made for every cell and given the application window for
                    // any windows it opens.
                    ipS57Importer = new S57ImporterClass();
                    ipS57Importer.hWnd = this.Application.hWnd;

                    try
                    {
                        // A null entry means the dialog did not parse this cell, so it is loaded
                        // from disk. An already parsed cell gets its ERs added when IncludeERs is
                        // set, and is otherwise handed over as is.
                        if (ipS57ImportUI.S57Files[i] == null)
                        {
                            ipS57Importer.LoadS57File(sCellName, ipS57ImportUI.IncludeERs, vTraceDebugger, ipTrackCancel);
                        }
                        else if (ipS57ImportUI.IncludeERs == true)
                        {
                            ipS57Importer.AddERsToS57File(sCellName, ipS57ImportUI.S57Files[i], vTraceDebugger, ipTrackCancel);
                        }
                        else
                        {
                            ipS57Importer.S57File = ipS57ImportUI.S57Files[i];
                        }
                    }
                    catch (Exception)
                    {
                        // A failure while loading stops the loop; the closing message then reports
                        // an error and offers the log.
                        bUnhandledException = true;
                        break;
                    }

                    // Check to see if cell name is the same as the DSNM.
                    if (ipS57Importer.S57File.DSID.DSNM != sCellName.Substring(iPos))
                    {
                        // DSNM is compared with the full file name including its extension, so a
                        // file US5MA22M.000 matches DSNM US5MA22M.000. On a mismatch the user
                        // chooses; No hides the progress dialog and ends the command.
                        System.Windows.Forms.DialogResult responceDSNM = MessageBox.Show(ipAppWindow, ESRI.Production.Nautical.Properties.Resources.S57ImportErrorFilenameNotSameAsDSNM, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                        if (responceDSNM == DialogResult.No)
                        {
                            ipProgressDialog.HideDialog();
                            return;
                        }
                    }

                    // The version name is the DSNM without its extension, so US5MA22M.000 gives
                    // US5MA22M. A DSNM without a dot makes Remove throw into the outer catch.
                    string sVersionName = ipS57Importer.S57File.DSID.DSNM;
                    sVersionName = sVersionName.Remove (sVersionName.LastIndexOf ('.'));
                    IVersion ipversion = null;

                    // On success SelectVersion has replaced the workspace and feature dataset with
                    // those of the new import version; on failure the command ends.
                    if (!SelectVersion(sVersionName, ref ipWorkspace, 
                        ref ipFeatureDataset, ref ipversion))
                    {
                        ipProgressDialog.HideDialog();
                        return;
                    }

                    // Only set when a version was created; a workspace that is not versioned
                    // leaves it null.
                    if (ipversion != null)
                    {
                        ipversion.Description = sVersionName;
                    }

                    // Taken after SelectVersion, so the edits go to the import version.
                    ipWorkspaceEdit = ipWorkspace as IWorkspaceEdit;

                    try
                    {
                        // Get Comp Scale and store in registry
                        SetCompScale (Convert.ToDouble(ipS57Importer.S57File.DSPM.CSCL));

                        // Edits run in one edit session with undo/redo and one edit operation per
                        // cell.
                        ipWorkspaceEdit.StartEditing(true);
                        ipWorkspaceEdit.StartEditOperation();

                        // The warnings flag accumulates across cells, so one cell with logged
                        // errors or warnings is enough to trigger the warning prompt.
                        ipS57Importer.WriteS57ToDatabase(ipFeatureDataset, m_ipFieldToConversionMappingCollection, vTraceDebugger, ipTrackCancel);
                        bWarnings |= ipS57Importer.LoggedErrorsOrWarnings;

                        // Release the s57Importer.
                        IS57File ipS57File = null;
                        // ReleaseComObject returns the remaining reference count, so the loop runs
                        // until the parsed file's wrapper is fully released; the importer is then
                        // released and set to null so later cleanup skips it.
                        if(ipS57Importer != null)
                        {
                            ipS57File = ipS57Importer.S57File;
                            if(ipS57File != null)
                                do { } while (Marshal.ReleaseComObject(ipS57File) > 0);
                            Marshal.ReleaseComObject(ipS57Importer);
                            ipS57Importer = null;
                        }
                
                        // The edit operation is stopped and the session ends with its edits saved.
                        ipWorkspaceEdit.StopEditOperation();
                        ipWorkspaceEdit.StopEditing(true);

                        //reset Comp Scale in registry
                        ResetCompScale ();
                    }
                    catch(Exception ex)
                    {
                        // The compilation scale is restored first, so the stored property is reset
                        // even though the rest of the handler may end the command.
                        ResetCompScale ();

                        // Release the s57Importer.
                        IS57File ipS57File = null;
                        if(ipS57Importer != null)
                        {
                            ipS57File = ipS57Importer.S57File;
                            if(ipS57File != null)
                                do { } while (Marshal.ReleaseComObject(ipS57File) > 0);
                            Marshal.ReleaseComObject(ipS57Importer);
                            ipS57Importer = null;
                        }

                        // The failure is reported before editing is aborted, and
                        // StopEditing(false) discards the cell's edits.
                        ESRI.Production.Engine.ExceptionHandler.HandleException ("PLTS Nautical S57ImportsCommand", ex);

                        ipWorkspaceEdit.AbortEditOperation();
                        ipWorkspaceEdit.StopEditing(false);
                        
                        // Nautical exceptions are handled internally and end the command. Any
                        // other failure sets the flag and the loop moves on to the next cell.
                        if (StaticUtilities.IsNauticalException(ex))
                        {
                            StaticUtilities.HandleNauticalException(ex, Application, Properties.Resources.S57ImporterCommandName);
                            ipProgressDialog.HideDialog();
                            return; // handle this kind of exception internally and exit the importer command
                        }
                        else
                        {
                            bUnhandledException = true;
                        }
                        
                        // Release UI interface object.
                        ((IDisposable)ipS57ImportUI).Dispose();
                    }

                    // Only the hours, minutes and seconds parts are printed; for example 1 h 2 min
                    // 5 s gives "Total import time: 1 Hrs 2 Mins 5 Secs".
                    TimeSpan dt = System.DateTime.Now.Subtract(Start);
                    ipTraceDebugger.RemoveIndent();
                    ipTraceDebugger.PrintDebug("Total import time: " + dt.Hours.ToString() + " Hrs " + dt.Minutes.ToString() + " Mins " + dt.Seconds.ToString() + " Secs");
                    if (ipversion != null)
                    {
                        // Records which version holds this cell's edits.
                        ipTraceDebugger.PrintDebug("Import Version: " + ipversion.VersionName);
                    }
                    ipTraceDebugger.PrintDebug (" ");
                    ipTraceDebugger.PrintDebug (" ");
                    // Restarts the timer for the next cell.
                    Start = System.DateTime.Now;

                    // Release the s57Importer.
                    if (ipS57Importer != null)
                    {
                        // The importer is still set here only when a failure skipped the release
                        // above.
                        IS57File ipS57File = ipS57Importer.S57File;
                        if (ipS57File != null)
                        {
                            do { } while (Marshal.ReleaseComObject(ipS57File) > 0);
                        }
                    }

                    // Release UI interface object.
                    ((IDisposable)ipS57ImportUI).Dispose();
                }

                // Reached after every cell has been processed or the loop was left after a load
                // failure.
                ipProgressDialog.HideDialog();

                DialogResult responce;

                // An error icon is used when a failure occurred, a warning icon when only warnings
                // were logged, and a plain prompt otherwise; each asks whether to open the log.
                if (bUnhandledException == true)
                {
                    responce = MessageBox.Show(ipAppWindow, Properties.Resources.S57ImporterErrorAskLogFile, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                }
                else if (bWarnings == true)
                {
                    responce = MessageBox.Show(ipAppWindow, Properties.Resources.S57ImporterWarningAskLogFile, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                }
                else
                {
                    responce = MessageBox.Show(ipAppWindow, ESRI.Production.Nautical.Properties.Resources.S57ImporterAskLogfile, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.YesNo);
                }

                if( responce == DialogResult.Yes)
                {
                    // The log is opened only when the user answers Yes.
                    ShowLogFileNotepad (sLogFile);
                }
            }
            catch(Exception ex)
            {
                // The exception goes to the trace log only when one was created; the progress
                // dialog is also hidden only in that case.
                if (ipTraceDebugger != null)
                {
                    ipTraceDebugger.PrintDebug("Exception Thrown: ");
                    ipTraceDebugger.PrintDebug(ex.Message + " " + ex.StackTrace.ToString());
                    ipProgressDialog.HideDialog();
                }
                // Set once a cell reached the edit stage, so an edit session that may still be
                // open is aborted and its edits discarded.
                if (ipWorkspaceEdit != null)
                {
                    ipWorkspaceEdit.AbortEditOperation();
                    ipWorkspaceEdit.StopEditing(false);
                }
                ESRI.Production.Engine.ExceptionHandler.HandleException ("PLTS Nautical S57ImportsCommand", ex);
            }
            finally
            {
                // Runs on every exit, including early returns: the selected catalog object is
                // refreshed so imported data shows, then the COM objects still held are released.
                IGxApplication ipGx = this.Application as IGxApplication;
                ipGx.SelectedObject.Refresh();

                if (ipS57Importer != null)
                {
                    IS57File ipS57File = ipS57Importer.S57File;
                    if (ipS57File != null)
                    {
                        do { } while (Marshal.ReleaseComObject(ipS57File) > 0);
                    }
                    Marshal.ReleaseComObject(ipS57Importer);
                }
                if (m_ipProductCfg != null)
                {
                    Marshal.ReleaseComObject(m_ipProductCfg);
                }
                if (ipFeatureDataset != null)
                {
                    Marshal.ReleaseComObject(ipFeatureDataset);
                }
                if (ipWorkspace != null)
                {
                    // By now this may be the import version's workspace rather than the one
                    // selected in the catalog.
                    Marshal.ReleaseComObject(ipWorkspace);
                }

                // Cleared so the member holds no configuration between clicks.
                m_ipProductCfg = null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only dataset names that support SQL privileges are checked; others pass. A missing
        /// INSERT privilege shows an error and returns false.
        /// </summary>
        private bool HasPrivileges(IDataset ipDataset)
        {
            ISQLPrivilege ipSQLPriv = ipDataset.FullName as ISQLPrivilege;
            if (ipSQLPriv != null)
            {
                bool bCanInsert = m_ipPLTSUtils.DatasetName_CheckPrivileges (ipDataset.FullName, Convert.ToInt32(esriSQLPrivilege.esriInsertPrivilege));
                if (bCanInsert == false)
                {
                    System.Windows.Forms.NativeWindow ipAppWindow = System.Windows.Forms.NativeWindow.FromHandle(new IntPtr(this.Application.hWnd));
                    MessageBox.Show(ipAppWindow, ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorNoUserPrivileges, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Opens the table through the product configuration's workspace. A table that does not
        /// expose versioning passes, and only a table that does but is not registered as versioned
        /// returns false; a failing open throws to the caller.
        /// </summary>
        private bool IsTableVersioned(string sTable)
        {
            IProductWorkspace ipProdWrkSpaceSupport = m_ipProductCfg as IProductWorkspace;
            ITable ipTable = ipProdWrkSpaceSupport.OpenTable(sTable);

            IVersionedObject ipVersionedTable = ipTable as IVersionedObject;
            if (ipVersionedTable != null)
            {
                if (!ipVersionedTable.IsRegisteredAsVersioned)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows an error and returns false when the utility reports no versioned topology for the
        /// dataset.
        /// </summary>
        private bool HasVersionedTopology(IDataset ipDataset)
        {
            bool bHasTopology = m_ipPLTSUtils.Dataset_HasVersionedTopology(ipDataset);
            if (bHasTopology == false)
            {
                System.Windows.Forms.NativeWindow ipAppWindow = System.Windows.Forms.NativeWindow.FromHandle(new IntPtr(this.Application.hWnd));
                MessageBox.Show(ipAppWindow, ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorNotVersioned, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// When several products are allowed, nothing is checked and the result is true.
        /// </summary>
        private bool PLTSProductTableIsEmpty(IFeatureDataset ipFeatureDataset, bool bMultiple)
        {
            string sFeatureDataset = ipFeatureDataset.Name;

            if (bMultiple == false)
            {
                // Fails if the product table has any row or the workspace has more than one
                // version.
                if (!IsPLTSProductEmpty(ipFeatureDataset) || HasVersions(ipFeatureDataset.Workspace))
                {
                    System.Windows.Forms.NativeWindow ipAppWindow = System.Windows.Forms.NativeWindow.FromHandle(new IntPtr(this.Application.hWnd));
                    MessageBox.Show(ipAppWindow, ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorExportsNotEmpty, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Counts versions only up to the second one. For example, a workspace with only the
        /// default version gives false, and the default plus one child gives true; a workspace that
        /// is not versioned gives false.
        /// </summary>
        private bool HasVersions(IWorkspace ipWorkspace)
        {
            IVersionedWorkspace ipVersionedWorkspace = ipWorkspace as IVersionedWorkspace;
            if (ipVersionedWorkspace != null)
            {
                // get version names for all versions
                ESRI.ArcGIS.Geodatabase.IEnumVersionInfo ipEnumVersionInfo = ipVersionedWorkspace.Versions;

                ESRI.ArcGIS.Geodatabase.IVersionInfo ipVersionInfo = ipEnumVersionInfo.Next();
        
                int iCount = 0;
                while (ipVersionInfo != null)
                {
                    iCount++;

                    if (iCount > 1)
                    {
                        return true;
                    }
                    ipVersionInfo = ipEnumVersionInfo.Next();
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null after showing a message both when no product is found and when loading
        /// throws; the manager is released in the finally block on every path.
        /// </summary>
        private IProductConfiguration GetProductConfiguration(IWorkspace ipWorkspace)
        {
            IProductConfigurationManager ipPCMgr = new ProductConfigurationManagerClass();

            IProductConfiguration ipPC = null;
            System.Windows.Forms.NativeWindow ipAppWindow = System.Windows.Forms.NativeWindow.FromHandle(new IntPtr(this.Application.hWnd));
            try
            {
                ipPC = ipPCMgr.LoadProductFromWorkspace(ipWorkspace);
                if (ipPC == null)
                {
                    MessageBox.Show(ipAppWindow, ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorNoProductTable, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ipAppWindow, ESRI.Production.Nautical.Properties.Resources.S57ImporterErrorInProductConfig, ESRI.Production.Nautical.Properties.Resources.S57ImporterCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            finally
            {
                Marshal.ReleaseComObject(ipPCMgr);
            }
            return ipPC;
        }

        /// <summary>
        /// Returns false without a message when the selection is not a dataset or not a feature
        /// dataset; the later checks show their own messages. The workspace is assigned before
        /// those checks, so the caller's finally block releases it even when a check fails.
        /// </summary>
        private bool GetConnectedWorkspace(ref IWorkspace ipWorkspace, ref IFeatureDataset ipFeatureDataset)
        {
            IGxApplication ipApp = this.Application as IGxApplication;
            IGxDataset ipGxDs = ipApp.SelectedObject as IGxDataset;

            if (ipGxDs == null)
                return false;

            IDataset ipDs = ipGxDs.Dataset;
            ipFeatureDataset = ipDs as IFeatureDataset;
            if (ipFeatureDataset == null)
                return false;

            ipWorkspace = ipDs.Workspace;

            // Have INSERT privilege on the dataset?
            if (!HasPrivileges(ipDs))
            {
                return false;
            }

            // Is this feature dataset versioned with times-slice?
            if (!HasVersionedTopology(ipDs))
            {
                return false;
            }

            // Does this feature dataset have the correct BLOBSIZE?
            if (!HasCorrectBlobsize(ipWorkspace))
            {
                string sMessage = Properties.Resources.S57ImporterErrorBLOBSIZE;
                NativeWindow ipAppWindow = System.Windows.Forms.NativeWindow.FromHandle(new IntPtr(this.Application.hWnd));
                MessageBox.Show(ipAppWindow, sMessage, Properties.Resources.S57ImporterCommandCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        private bool HasCorrectBlobsize(IWorkspace ipWorkspace)
        {
            // Get connection from feature dataset.
            IDatabaseConnectionInfo2 ipDatabaseConnectionInfo2 = ipWorkspace as IDatabaseConnectionInfo2;
            // Workspaces without database connection information pass.
            if (ipDatabaseConnectionInfo2 == null)
            {
                return true;
            }

            esriConnectionDBMS emDBMS = ipDatabaseConnectionInfo2.ConnectionDBMS;
            return true;
        }

        /// <summary>
        /// Builds the log name from the cell's base name, an underscore, the date as yyyyMMdd, a T,
        /// and the hour, minute and second written without padding. For example, a cell
        /// US5MA22M.000 at 14:35:27 gives US5MA22M_yyyyMMddT143527.
        /// </summary>
        private ITraceDebugger SetupTraceDebugger(string sFullCellPath, DateTime Start, out string sLogFile) 
        {
            string sLogFileName;
            sLogFileName = System.IO.Path.GetFileNameWithoutExtension(sFullCellPath);
            sLogFileName = sLogFileName + "_" + Start.ToString ("yyyyMMdd") + "T";
            sLogFileName = sLogFileName + Start.Hour.ToString() + Start.Minute.ToString() + Start.Second.ToString();
   
            sLogFile =  ESRI.Production.Engine.SystemUtilities.XMLFile_GetLogFileName(Constants.HC_NAUTICAL_EXTENSION_NAME, "S57Importer", sLogFileName);
            // The helper returns an XML log path; its extension is changed to .log before the
            // debugger writes to it.
            sLogFile = sLogFile.Replace (".xml", ".log");                        
            ITraceDebugger ipTraceDebugger = new ESRI.Production.Engine.TraceDebuggerClass();
            ipTraceDebugger.SetDebugFile(sLogFile);
            ipTraceDebugger.TurnOn();
            return ipTraceDebugger;
        }


        /// <summary>
        /// Strips the directory and extension from the cell path for the heading; a file name
        /// without a dot makes Remove throw.
        /// </summary>
        private void UpdateLog(ESRI.Production.Engine.ITraceDebugger ipTraceDebugger, string sCell)
        {
            int iPos = sCell.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
            sCell = sCell.Substring (iPos);
            int iPos1 = sCell.LastIndexOf('.');
            sCell = sCell.Remove(iPos1);            
            ipTraceDebugger.PrintDebug("----------------------------------");
            ipTraceDebugger.PrintDebug("Import report for cell " + sCell);
            ipTraceDebugger.PrintDebug("----------------------------------");
        }

        /// <summary>
        /// A workspace that is not versioned is left unchanged and true is returned with no import
        /// version. Otherwise a child of the default version is created, the old workspace and
        /// feature dataset are released, and both are reopened by name in the new version.
        /// </summary>
        private bool SelectVersion(string sCellName, ref IWorkspace ipWorkspace, ref IFeatureDataset ipFeatureDataset, ref IVersion ipImportVersion)
        {
            IVersion ipCurrentVersion = ipWorkspace as IVersion;
            if (ipCurrentVersion != null)
            {
                IVersionedWorkspace ipVersionedWS = ipCurrentVersion as IVersionedWorkspace;

                //Current version must be createable
                ipCurrentVersion = ipVersionedWS.DefaultVersion;
                if (ipCurrentVersion == null)
                {
                    return false;
                }

                string sImportVersion = "";
                bool bWasCreated = false;
                ipImportVersion = CreateImportVersion(sCellName, ipCurrentVersion, out sImportVersion, out bWasCreated);

                // Released before the null check, so the caller's workspace reference is gone even
                // when creating the version failed.
                Marshal.ReleaseComObject(ipCurrentVersion);
                ipCurrentVersion = null;
                Marshal.ReleaseComObject(ipWorkspace);
                ipWorkspace = null;

                // Check to see the version was created.
                if (ipImportVersion == null)
                {
                    NativeWindow ipAppWindow = System.Windows.Forms.NativeWindow.FromHandle(new IntPtr(this.Application.hWnd));
                    MessageBox.Show(ipAppWindow, Properties.Resources.S57ImporterErrorNotValidVersion, Properties.Resources.S57ImporterCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }                

                // The dataset name is read before its object is released, so the dataset can be
                // reopened under the same name in the new version.
                string sFC = ipFeatureDataset.Name;
                // Release any of the database objects and grab the new ones that are associated with the new version.
                Marshal.ReleaseComObject(ipFeatureDataset);
                ipFeatureDataset = null;
                ipWorkspace = ipImportVersion as IWorkspace;
                IFeatureWorkspace ipFeatureWorkspace = ipWorkspace as IFeatureWorkspace;
                ipFeatureDataset = ipFeatureWorkspace.OpenFeatureDataset(sFC);
                // The caller then holds a null feature dataset and a workspace of the new version.
                if (ipFeatureDataset == null)
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Reports whether the PLTS_PRODUCT table in the dataset's owner has any row. Only OBJECTID
        /// is read, and only the first row is fetched. Any failure is rethrown as a general
        /// exception, which reaches OnClick's outer catch.
        /// </summary>
        private bool IsPLTSProductEmpty(IFeatureDataset ipFeatureDataset)
        {
            bool bResult = false;

            // Setup the query based on the name.
            ICursor ipCursor = null;
            IQueryDef ipQueryDef = null;
            IFeatureWorkspace ipFeatureWorkspace = null;
            ISQLSyntax ipSQLSyntax = null;
            try
            {
                string strDatasetName = "";
                string strOwnerName = "";
                string strInstanceName = "";
                ipSQLSyntax = ipFeatureDataset.Workspace as ISQLSyntax;
                // The dataset's qualified name is split so the product table can be qualified with
                // the same owner and database.
                ipSQLSyntax.ParseTableName(ipFeatureDataset.Name, out strOwnerName, out strDatasetName, out strInstanceName);

                string strTableName = ipSQLSyntax.QualifyTableName(strOwnerName, strDatasetName, "PLTS_PRODUCT");
                // An empty qualified name falls back to the bare table name.
                if (strTableName == "")
                {
                    strTableName = "PLTS_PRODUCT";
                }

                ipFeatureWorkspace = ipFeatureDataset.Workspace as IFeatureWorkspace;
                ipQueryDef = ipFeatureWorkspace.CreateQueryDef();
                ipQueryDef.Tables = strTableName;
                ipQueryDef.SubFields = "OBJECTID";

                ipCursor = ipQueryDef.Evaluate();
                IRow ipRow = ipCursor.NextRow();
                if (ipRow == null)
                {
                    bResult = true;
                }
                else
                {
                    Marshal.ReleaseComObject (ipRow);
                }
            }
            catch(Exception)
            {
                throw new Exception ("Could not determine if cell should be imported");
            }
            finally
            {
                if (ipCursor != null)
                {
                    Marshal.ReleaseComObject(ipCursor);
                }
                if (ipQueryDef != null)
                {
                    Marshal.ReleaseComObject(ipQueryDef);
                }
                if (ipFeatureWorkspace != null)
                {
                    Marshal.ReleaseComObject(ipFeatureWorkspace);
                }
                if (ipSQLSyntax != null)
                {
                    Marshal.ReleaseComObject(ipSQLSyntax);
                }
            }

            return bResult;
        }

        private bool VerifyValidCKBWorkspace()
        {
            try
            {
                // Only the ability to open the conversions, mappings and rounding rules tables is
                // tested; the returned tables are not used, and any failure shows a message and
                // returns false.
                ITable  pTbl= m_ipProductLibrary.OpenTable(Constants.HC_TABLE_UCE_CONVERSIONS);
                pTbl = m_ipProductLibrary.OpenTable(Constants.HC_TABLE_UCE_MAPPINGS);
                pTbl = m_ipProductLibrary.OpenTable(Constants.HC_TABLE_UCE_ROUNDING_RULES);
            }
            catch (Exception)
            {
                System.Windows.Forms.NativeWindow ipAppWindow = System.Windows.Forms.NativeWindow.FromHandle(new IntPtr(this.Application.hWnd));
                MessageBox.Show(ipAppWindow, Properties.Resources.S57ImporterErrorNoCKBWorkspace, Properties.Resources.S57ImporterCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// creates a version that is a child of default 
        /// return null if it cannot create the version 
        /// </summary>
        private IVersion CreateImportVersion(string sCellName, IVersion ipCurrentVersion, out string sImportVersion, out bool bWasCreated)
        {
            IVersion ipImportVersion = null;
            bWasCreated = false;
            sImportVersion = "";

            // Only the default version gets a child; for any other version null is returned, and
            // the caller reports that no valid version was created.
            string sCurrentName = ipCurrentVersion.VersionName;

            IVersionedWorkspace ipVersionedWS = ipCurrentVersion as IVersionedWorkspace;
            IVersion ipDefaultVersion = ipVersionedWS.DefaultVersion;

            string sDefaultName = ipDefaultVersion.VersionName;
            if (sCurrentName == sDefaultName)
            {
                string sNewVersion = "IMP_";
                string sImpVersion = "";
                // Candidate names are built until one is not found. A lookup that throws leaves
                // ipImportVersion null and ends the loop. A name taken within the same second
                // repeats until the clock moves on.
                do
                {
                    ipImportVersion = null;
                    try 
                    {
                        DateTime Now = DateTime.Now;
                        string sDate = Now.ToString ("yyyyMMdd") + "T";
                        sDate += Now.Hour.ToString() + Now.Minute.ToString() + Now.Second.ToString();

                        string sWSUserName = Environment.UserName;
                        StringBuilder sb = new StringBuilder(sWSUserName);
                        sb.Replace(".", "_");
                        
                        // For example, cell US5MA22M, user name a.b and 14:35:27 give
                        // IMP_US5MA22M_a_b_yyyyMMddT143527; dots in the user name become
                        // underscores.
                        sImpVersion = sNewVersion + sCellName + "_" + sb.ToString() + "_" + sDate;
                        ipImportVersion = ipVersionedWS.FindVersion (sImpVersion);
                    }
                    catch (Exception)
                    {
                    }

                } while (ipImportVersion != null);

                // The free name becomes a child version of the default version.
                ipImportVersion = ipCurrentVersion.CreateVersion (sImpVersion);
            }
            else
            {
                return null;
            }

            sImportVersion = ipImportVersion.VersionName;
            bWasCreated = true;
            return ipImportVersion;
        }

        /// <summary>
        /// Starts Notepad with the path as its argument; a failure to start is reported through the
        /// exception handler.
        /// </summary>
        private void ShowLogFileNotepad (string strFileName)
        {
            try
            {
                System.Diagnostics.Process ipProc = new System.Diagnostics.Process();
                ipProc.EnableRaisingEvents = false;
                ipProc.StartInfo.FileName = "notepad.exe";
                ipProc.StartInfo.Arguments = strFileName;
                ipProc.Start();
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException ("PLTS Nautical S57ImportsCommand", ex);	
            }
        }

        /// <summary>
        /// The existing property value is saved in m_dCompScale only when the property exists;
        /// otherwise the value from an earlier call, or zero, is kept. The cell's scale is then
        /// written, so a CSCL of 22000 sets the property to 22000 until ResetCompScale writes the
        /// saved value back.
        /// </summary>
        private void SetCompScale (double dCompScale)
        {
            IPropertyManager ipPropMgr = new PropertyManagerClass();
     
            //Get current Comp Scale and save
            if (ipPropMgr.DoesPropertyExist (Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE))
            {
                m_dCompScale = ipPropMgr.GetDoubleProperty (Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE);                    
            }

            //set Comp Scale
            ipPropMgr.SetDoubleProperty (Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE, dCompScale);
        }
        
        /// <summary>
        /// Writes back whatever SetCompScale last saved.
        /// </summary>
        private void ResetCompScale ()
        {
            IPropertyManager ipPropMgr = new PropertyManagerClass();
            ipPropMgr.SetDoubleProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE, m_dCompScale);
        }

        /// <summary>
        /// Reads the unit conversion and rounding rules of the product library (its PLTS_UCE
        /// tables), which the import dialog offers for the converted fields.
        /// </summary>
        private void InitializeUnitConversionAndRoundingRules()
        {
            m_pUnitConversionColl = new UnitConversionsCollectionClass(m_ipProductLibrary.OpenTable(Constants.HC_TABLE_UCE_CONVERSIONS));
            m_pRoundingRulesColl = new RoundingRulesCollectionClass(m_ipProductLibrary.OpenTable(Constants.HC_TABLE_UCE_ROUNDING_RULES));
        }

        /// <summary>
        /// True when the product library defines unit conversions and rounding rules to import with.
        /// </summary>
        private bool VerifyUnitConversionAndRoundingRules()
        {
            // Both lists must exist and be non-empty; when UCRR is not available they are never
            // loaded, but OnClick only calls this when UCRR is available.
            return m_pUnitConversionColl != null && m_pUnitConversionColl.Count > 0
                && m_pRoundingRulesColl != null && m_pRoundingRulesColl.Count > 0;
        }

        /// <summary>
        /// Both properties must exist. If either is missing, the profile dialog asks for both; any
        /// result other than OK returns false, and OK stores the agency and FIDS values entered.
        /// </summary>
        private bool VerifyAgencyFIDSSettings ()
        {
            IPropertyManager pPropertyMgr = new PropertyManagerClass ();
            bool bAllPropertiesExist = true;
            if (!pPropertyMgr.DoesPropertyExist (Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_AGENCY))
                bAllPropertiesExist = false;
            if (!pPropertyMgr.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_FIDS))
                bAllPropertiesExist = false;

            if (!bAllPropertiesExist)
            {
                ProfilePropertiesDialog pProfilePropertiesDialog = new ProfilePropertiesDialog();
                WindowShower.ShowDialog(pProfilePropertiesDialog, Application);
                if (pProfilePropertiesDialog.DialogResult != DialogResult.OK)
                    return false;

                pPropertyMgr.SetStringProperty (Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_AGENCY, pProfilePropertiesDialog.Agency);
                pPropertyMgr.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_FIDS, pProfilePropertiesDialog.FIDS);
            }

            return true;
        }

        #endregion
	}
}
