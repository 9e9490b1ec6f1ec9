/*
 * A COM-visible wizard dialog that prepares and runs the export of a production product. A caller
 * first calls Initialize, which runs a chain of checks. Each check shows a message box and returns
 * false on failure. The checks cover the internal settings workspace, the zip file checkout for
 * non-chart products, the product and instance database checkout for charts, the state of the
 * export properties, the product type, the creation state, the active MXD and layout view for ENC
 * products, the published flag, and any edit session in progress. Only after every check passes
 * are the pages created and added. After that, IDialog.DoModal or DoModeless shows the wizard. The
 * pages and the shared IExportWizardProperties are exposed through properties, and the dialog
 * state is reported through IDialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Desktop;
using ESRI.Production.Engine;


namespace ESRI.Production.Nautical.Dialogs
{
  [
    Guid("458985DA-21DB-45b8-8273-DE34FD4E4906"),
    ClassInterface(ClassInterfaceType.None),
    ProgId("ESRI.Production.Nautical.Dialogs.ExportWizard")
  ]
  [ComVisible(true)]
  public class ExportWizard : ESRI.Production.Nautical.Controls.BannerWizardSheet, IDialog, IExportWizard, System.IDisposable
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Created on the first Initialize call and reused on later calls. The private check methods
    /// use it through IExportWizardPropertiesInternal.
    /// </summary>
    private ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardProperties m_ipExportWizardProperties;
    /// <summary>
    /// Created only for ENC products, so it stays null for every other product type.
    /// </summary>
    private ExportFormatPage m_pExportFormatPage;
    private ExportInformationPage m_pExportInformationPage;
    private ExportMetadataPage m_pExportMetadataPage;
    private ExportSummaryPage m_pExportSummaryPage;
    /// <summary>
    /// Starts as true and is reported through IDialog.WasCanceled.
    /// </summary>
    private bool _blnWasCanceled = true;

    internal ExportFormatPage ExportFormatPage
    {
      get { return m_pExportFormatPage; }
    }

    internal ExportInformationPage ExportInformationPage
    {
      get { return m_pExportInformationPage; }
    }

    internal ExportMetadataPage ExportMetadataPage
    {
      get { return m_pExportMetadataPage; }
    }

    internal ExportSummaryPage ExportSummaryPage
    {
      get { return m_pExportSummaryPage; }
    }

    public ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardProperties ExportWizardProperties
    {
      get { return m_ipExportWizardProperties; }
    }

    /// <summary>
    /// Makes the form a fixed tool window that does not show in the taskbar. No pages exist until
    /// Initialize runs.
    /// </summary>
    public ExportWizard()
      : base()
    {
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      ShowInTaskbar = false;

    }

    // It is strongly recommended that this destructor not be removed because it is an effective safety measure in the event
    // that users forget to call Dispose() on this object, which could result in unwanted memory leaks.
    ~ExportWizard()
    {
      Dispose(false);
    }

    #region IDialog Members

    bool IDialog.WasCanceled
    {
      get { return _blnWasCanceled; }
    }

    /// <summary>
    /// A zero handle shows the dialog with no owner. Any other value is wrapped as a NativeWindow
    /// and used as the owner of the modal dialog.
    /// </summary>
    void IDialog.DoModal(int hWndParent)
    {
      if (hWndParent == 0)
      {
        base.ShowDialog();
        return;
      }

      NativeWindow window = NativeWindow.FromHandle((IntPtr)hWndParent);
      base.ShowDialog(window);
    }

    void IDialog.DoModeless()
    {
      base.Show();
    }

    string IDialog.DialogText
    {
      get { return this.Text; }
      set { this.Text = value; }
    }

    #endregion
    
    #region Private methods

    /// <summary>
    /// Returns true only when the product's MXD is checked out and, unless bIgnoreInstanceDBCheck
    /// is set, each related instance has a checked-out database. The first failure stops the loop.
    /// Along the way it collects the name and workspace of each instance it can open. That list is
    /// stored in InstanceWorkspaces on every call, so after a failure it may be partial or empty.
    /// </summary>
    private bool IsProductCheckedOut(IPCatProduct ipPCatProduct, bool bIgnoreInstanceDBCheck = false)
    {
      ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal pEWPropertiesInt = m_ipExportWizardProperties as ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal;
      List<KeyValuePair<string, IWorkspace>> pInstanceWorkspaces = new List<KeyValuePair<string, IWorkspace>>();

      // check that product is checked-out..
      bool bRetVal = true;
      CKBFileHandler.pltsCKBFileStatus yStatus = CKBFileHandler.GetStatus(ipPCatProduct.MXD);
      if (yStatus != CKBFileHandler.pltsCKBFileStatus.esriProductionFileStatusCheckedOut)
        bRetVal = false;
      // .. and its instance(s) databases are checked out (if any are defined)
      if (bRetVal && !bIgnoreInstanceDBCheck)
      {
        IPCatInstanceCollection pInstances = ipPCatProduct.RelatedInstances;
        for (int i = 0; i < pInstances.Count; i++)
        {
          IPCatInstance pInstance = pInstances.Item(i);
          ICKBDatabase pDB = pInstance.Database;
          // An instance with no database gets a warning and fails the whole check.
          if (pDB == null)
          {
            MessageBox.Show(string.Format(Properties.Resources.InstanceMissingDatabase, pInstance.Name),
                            Properties.Resources.InstanceMissingDatabaseCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            bRetVal = false;
            break;
          }
          yStatus = CKBFileHandler.GetStatus(pDB.Database);
          if (yStatus != CKBFileHandler.pltsCKBFileStatus.esriProductionFileStatusCheckedOut)
          {
            bRetVal = false;
            break;
          }

          // A null result, for example for a database that is not a file geodatabase, is skipped
          // and not stored.
          IWorkspace pInstanceWS = GetInstanceWorkspace(pInstance);
          // can be null in case of an XML
          if (pInstanceWS != null)
          {
            KeyValuePair<string, IWorkspace> instanceInfo =
              new KeyValuePair<string, IWorkspace>(pInstance.Name, pInstanceWS);
            pInstanceWorkspaces.Add(instanceInfo);
          }
        }
      }

      pEWPropertiesInt.InstanceWorkspaces = pInstanceWorkspaces;
      return bRetVal;
    }

    /// <summary>
    /// Looks for a file relationship to a CKB file named "&lt;Alias&gt;.zip", so an alias of "P1"
    /// looks for "P1.zip". It returns true only when that relationship exists and the file is not
    /// checked in. The three ref values are filled only in that case. FoundZipFileRelationship
    /// records whether the relationship was found.
    /// </summary>
    private bool IsZipFileCheckedOut(IPCatProduct ipPCatProduct, ref string strZipFileName, ref string strUserName,
                                     ref string strCheckedOutLocation)
    {
      ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal pEWPropertiesInt = 
        m_ipExportWizardProperties as ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal;

      IProductLibrary pProductLibrary = pEWPropertiesInt.ProductLibrary;
      IPLEnvironment pPLEnvironment = ((IProductEnvironment)pProductLibrary).FindComponentByName("PLEnvironment") as IPLEnvironment;
      ICKBFileManager pCKBFileManager = pPLEnvironment.CKBFileManager;
      IPCatEnvironment pPCatEnv = ((IProductEnvironment)pProductLibrary).FindComponentByName("PCatEnvironment") as IPCatEnvironment;
      IPCatEntryFileRelationshipManager pPCatEntryFileRelationshipMgr = pPCatEnv.PCatEntryFileRelationshipManager;
      IPCatEntryFileRelationshipCollection pPCatEntryFileRelationshipCol = 
        pPCatEntryFileRelationshipMgr.GetRelationshipsByEntry(ipPCatProduct);
      string strProductZipFileName = ipPCatProduct.Alias + ".zip";
      IPCatEntryFileRelationship pPCatEntryFileRelationship = null;
      ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal pEWPropertiesIntL =
        m_ipExportWizardProperties as ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal;
      pEWPropertiesIntL.FoundZipFileRelationship = false;
      for (int i = 0; i < pPCatEntryFileRelationshipCol.Count; i++)
      {
        pPCatEntryFileRelationship = pPCatEntryFileRelationshipCol.Item(i);
        if (pPCatEntryFileRelationship.CKBFile.Name == strProductZipFileName)
        {
          // found correct zip CKBFile relationship
          pEWPropertiesIntL.FoundZipFileRelationship = true;
          break;
        }
      }
      // With no relationship, a new one is created and saved, and the method returns false, so the
      // export goes on as not checked out.
      if (!pEWPropertiesIntL.FoundZipFileRelationship)
      {
        // no relationship found between product and zip file - create a new dummy relationship
        string strScrachWSDir = ((IPropertyManager)new ESRI.Production.Engine.PropertyManagerClass()).GetStringProperty(
                                                                      Constants.PM_PROJECT_NAUTICAL_PROPERTIES, 
                                                                      Constants.PM_PROPERTY_SCRATCH_WORKSPACE_DIRECTORY);
        // Adds a trailing backslash so the file name can be joined to the scratch directory.
        if (!strScrachWSDir.EndsWith("\\"))
          strScrachWSDir += "\\";
        string strZipTempFile = strScrachWSDir + strProductZipFileName;
        // A one-byte file sits at this path while the CKB file and relationship are created and
        // the library is saved. It is deleted afterwards.
        using (FileStream fs = File.Create(strZipTempFile))
          fs.WriteByte(1);

        ICKBFile pCKBFile = pCKBFileManager.CreateCKBFile(strProductZipFileName, "", "zip", strScrachWSDir, 
                                                          "", null);
        pPCatEntryFileRelationship = 
          pPCatEntryFileRelationshipMgr.CreateEntryFileRelationship(ipPCatProduct, pCKBFile);

        pEWPropertiesInt.ProductLibrary.Save(null, null);

        File.Delete(strZipTempFile);

        return false;
      }

      // A checked-in zip counts as not checked out.
      if (pPCatEntryFileRelationship.CKBFile.Status == ckbFileStatus.ckbCheckedIn)
        return false;

      strZipFileName = strProductZipFileName;
      strUserName = pPCatEntryFileRelationship.CKBFile.Editor;
      // The workstation and checkout location are joined with a space for the message shown by
      // Initialize.
      strCheckedOutLocation = pPCatEntryFileRelationship.CKBFile.Workstation + " " +
                              pPCatEntryFileRelationship.CKBFile.CheckoutLocation;

      return true;
    }

    /// <summary>
    /// Opens only file geodatabases. The database file name is upper-cased and ".ZIP" becomes
    /// ".GDB", then the result is appended to the checkout location. For example, "Chart.zip" at
    /// "C:\Work" opens "C:\Work\CHART.GDB". Other database types return null. Any exception shows
    /// an error message and also returns null.
    /// </summary>
    private IWorkspace GetInstanceWorkspace(IPCatInstance ipPCatInstance)
    {
      try
      {
        ICKBDatabase pDB = ipPCatInstance.Database;
        if (pDB != null)
        {
          if (pDB.DatabaseType == ckbConnectionType.ckbFileGeodatabase)
          {
            ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass pFileGDBWorkspaceFactory =
              new ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass();
            string fileName = pDB.Database.Name;
            fileName = fileName.ToUpper();
            fileName = fileName.Replace(".ZIP", ".GDB");
            string path = pDB.Database.CheckoutLocation;
            if (!path.EndsWith("\\"))
              path += "\\";
            path += fileName;
            return (pFileGDBWorkspaceFactory as IWorkspaceFactory).OpenFromFile(path, 0);
          }
        }
        else
        {
          return null;
        }
      }
      catch
      {
        MessageBox.Show(Properties.Resources.CannotConnectInstanceDatabase,
                                        ipPCatInstance.Alias, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return null;
    }
    #endregion

    #region IExportWizard Members

    /// <summary>
    /// Must succeed before the wizard is shown, because this is where the pages are added. Each
    /// failed check shows its own message box and returns false, and a later check runs only when
    /// every earlier one passed.
    /// </summary>
    public bool Initialize(AppRef ipApp, int hWnd, ICKBFileCollection ipCKBFileCollection, IPCatProduct ipPCatProduct)
    {
      #region Check if nautical internal settings DB filename is set

      INauticalEngineUtils pNauticalEngineUtils = new NauticalEngineUtilsClass();

      // Check the type of this execution first
      pltsSolution slnType = pNauticalEngineUtils.GetSolutionTypeFromPCatEntry(ipPCatProduct);
      // bIsChart decides which checkout check runs. Non-chart products check the zip file, and
      // chart products check the product and its instance databases.
      bool bIsChart = pNauticalEngineUtils.IsChartType(slnType);

      // Check internal settings are set
      if (pNauticalEngineUtils.GetCDRWorkspace(ipPCatProduct) == null)
      {
        MessageBox.Show(Properties.Resources.NISNotSetExportWizard, Properties.Resources.ExportWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      #endregion

      if (m_ipExportWizardProperties == null)
        m_ipExportWizardProperties = new ESRI.Production.Nautical.Wizards.ExportWizard.ExportWizardProperties();

      // check zip status
      string strZipFileName = "", strUserName = "", strCheckedOutLocation = "";
      if (!bIsChart && IsZipFileCheckedOut(ipPCatProduct, ref strZipFileName, ref strUserName, ref strCheckedOutLocation))
      {
        MessageBox.Show(string.Format(Properties.Resources.ZipFileCheckedOut, strZipFileName, strUserName, strCheckedOutLocation),
          Properties.Resources.ExportWizard,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      // check product & instances DB checkout status
      if (bIsChart && !IsProductCheckedOut(ipPCatProduct))
      {
        MessageBox.Show(Properties.Resources.CheckoutProductToExport, Properties.Resources.ProductNotCheckedOut, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      // check if everything is ok for the product type and its metadata--

      ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal ExportWizardPropertiesInt = m_ipExportWizardProperties as ESRI.Production.Nautical.Wizards.ExportWizard.IExportWizardPropertiesInternal;
      // The properties object loads the product, files and window state here. The checks below
      // read ProductType, PreviousProductMetadata and PCatProduct from it.
      if (!ExportWizardPropertiesInt.Initialize(hWnd, ipPCatProduct, ipCKBFileCollection, ipApp))
        return false;

      // bail out if no product
      if (ExportWizardPropertiesInt.ProductType == pltsNauticalProductSubtype.esriProductNauticalUnknown)
      {
        MessageBox.Show(Properties.Resources.UnknownProductType, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      // Check that product is not in the Cancelled state
      IProductCommonMetadata productMetadata = ExportWizardPropertiesInt.PreviousProductMetadata as IProductCommonMetadata;
      // The creation state decides two things: a cancelled product is refused, and new or copied
      // products skip the published check.
      pltsNauticalCreationType creationState = (pltsNauticalCreationType)productMetadata.CreationType.Value;
      if (creationState == pltsNauticalCreationType.esriNauticalCreationCancelled)
      {
        MessageBox.Show(Properties.Resources.ErrorCantExportCancelledProduct, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      bool bShowPublishedWarning = true;
      if ((creationState == pltsNauticalCreationType.esriNauticalCreationNew)
        || (creationState == pltsNauticalCreationType.esriNauticalCreationCopy))
      {
        // If the product is new, then we allow the user to export before the product
        // is published. Publishing a new product always bumps the edition number.
        bShowPublishedWarning = false;
      }

      // 1. Check that the mxd being used is the one associated with this product (for ENC products only)
      if (ExportWizardPropertiesInt.ProductType == pltsNauticalProductSubtype.esriProductNauticalENC)
      {
        // For ENC products, the product open in the Production Framework extension must have the
        // same ID as the exported product. A null current ID also fails.
        IProductionAppProperties pAppProps = ((ipApp as IApplication).FindExtensionByName(
          "Production Framework") as IFrameworkExtension).ApplicationProperties;

        if ((pAppProps.CurrentProductID == null) ||
          (!ExportWizardPropertiesInt.PCatProduct.ID.Compare(pAppProps.CurrentProductID)))
        {
          MessageBox.Show(Properties.Resources.ActiveMXDNotAssociatedWithProduct, "",
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }

        // 2. Check that the view being exported is a layout view
        IMxDocument pMxDoc = (ipApp as IApplication).Document as IMxDocument;
        // The export is refused unless the active view is the page layout.
        if (pMxDoc.ActiveView != pMxDoc.PageLayout)
        {
          MessageBox.Show(Properties.Resources.NotInLayoutView, "",
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
      }
      
      // Check if the product has been published

      if (bShowPublishedWarning && Convert.ToInt32(productMetadata.Published.Value) == Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE)
      {
        MessageBox.Show(Properties.Resources.PublishOrRejectExportFirst, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }

      // Check if we have an edit session in progress. If so, then we will bail out;
      UID uid = new ESRI.ArcGIS.esriSystem.UIDClass();
      uid.Value = "esriEditor.Editor";
      ESRI.ArcGIS.Editor.IEditor pEditor = (ipApp as IApplication).FindExtensionByCLSID(uid) as ESRI.ArcGIS.Editor.IEditor;
      if ((pEditor != null) && (pEditor.EditState == ESRI.ArcGIS.Editor.esriEditState.esriStateEditing))
      {
        MessageBox.Show(Properties.Resources.ExportWizard_EditSessionInProgress, "Export Wizard", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }

      #region Now create the wizard pages

      (this as IDialog).DialogText = ExportWizardPropertiesInt.WizardTitle;

      // Every page is created before any page is added.
      m_pExportInformationPage = new ExportInformationPage();

      // Only ENC products have an export format page.
      if (ExportWizardPropertiesInt.ProductType == pltsNauticalProductSubtype.esriProductNauticalENC)
        m_pExportFormatPage = new ExportFormatPage();

      m_pExportMetadataPage = new ExportMetadataPage();

      m_pExportSummaryPage = new ExportSummaryPage();

      // Pages are added in this order: information, then format (ENC only), then metadata, then
      // summary.
      AddPage(m_pExportInformationPage);

      if (ExportWizardPropertiesInt.ProductType == pltsNauticalProductSubtype.esriProductNauticalENC)
        AddPage(m_pExportFormatPage);

      AddPage(m_pExportMetadataPage);

      AddPage(m_pExportSummaryPage);

      #endregion
      return true;
    }

    #endregion

    #region IDisposable Members
    void System.IDisposable.Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// With disposing true, each page that exists is disposed and its field set to null.
    /// Finalization is suppressed before the base class is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      if (disposing)
      {
        if (m_pExportFormatPage != null)
        {
          m_pExportFormatPage.Dispose();
          m_pExportFormatPage = null;
        }

        if (m_pExportInformationPage != null)
        {
          m_pExportInformationPage.Dispose();
          m_pExportInformationPage = null;
        }

        if (m_pExportMetadataPage != null)
        {
          m_pExportMetadataPage.Dispose();
          m_pExportMetadataPage = null;
        }

        if (m_pExportSummaryPage != null)
        {
          m_pExportSummaryPage.Dispose();
          m_pExportSummaryPage = null;
        }
        GC.SuppressFinalize(this);
      }

      base.Dispose(disposing);
    }
    #endregion

    #region WinForms Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportWizard));
      this.SuspendLayout();
      // 
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.HelpButton = false;
      this.Name = "ExportWizard";
      this.ResumeLayout(false);

    }

    #endregion
  }
}
