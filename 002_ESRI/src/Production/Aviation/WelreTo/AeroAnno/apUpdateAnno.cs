/*
 * Updates feature-linked annotation one product sheet at a time, as a COM-registered aero process.
 * The host calls Init to supply the sheet list and cancel tracker, and Validate picks the
 * annotation classes unless EnumFeatureClass was already set; both must happen before Execute.
 * Execute opens one edit session on the production database workspace and loops over the sheets.
 * For each sheet it selects rows of every chosen class whose MAPID equals the sheet path, then
 * hands them to the annotation utilities. It saves after each sheet, so a cancel or error loses
 * only the sheet in progress.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using System;
using System.Linq;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.DataSourcesGDB;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Editor;

namespace ESRI.Production.Aviation.WelreTo.AeroAnno
{
  [Guid("3392DAAB-A724-4C32-93C1-C060DD7E5FE5")]
  [ClassInterface(ClassInterfaceType.None)]
  [System.Runtime.InteropServices.ComVisible(true)]
  [ProgId("apUpdateAnno_NET.apUpdateAnno")]
  public class apUpdateAnno : IAeroProcess, IFeatureClassProcessor
  {
    #region class variables 

      /// <summary>
      /// Chosen annotation classes, set through EnumFeatureClass or by Validate's dialog; Execute
      /// walks this same enumeration once per sheet.
      /// </summary>
      private IEnumFeatureClass m_pEnumFCs;
      /// <summary>
      /// Supplied by Init; Execute polls Continue() after every class and every sheet and hides its
      /// progressor before returning.
      /// </summary>
      private ITrackCancel m_pTrackCancel;
      private IComAnnotationUtilities m_pAnnoUtilities;
      private ITraceDebugger m_pLogFile;
      /// <summary>
      /// Set only by Validate's Yes/No prompt, so it stays false when the classes were supplied
      /// through EnumFeatureClass and the prompt is skipped.
      /// </summary>
      private bool m_pDeleteFeatures;
      /// <summary>
      /// Null until Init runs; calling Execute first throws on Count, which the catch reports
      /// before Execute returns Fail.
      /// </summary>
      private IPCatInstanceList m_pPCatInstanceList;

    #endregion class variables

    #region COM Registration Function(s)
    [System.Runtime.InteropServices.ComRegisterFunctionAttribute()]
    private static void Reg(string regKey)
    {
      ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.
        IAeroProcessComponenetCategory.Register(regKey);
    }

    [System.Runtime.InteropServices.ComUnregisterFunctionAttribute()]
    private static void Unreg(string regKey)
    {
      ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes.
        IAeroProcessComponenetCategory.UnRegister(regKey);
    } 
    #endregion COM Registration Functions

    #region Constructor
    public apUpdateAnno()
    {
      // One utilities object serves every class and sheet for the life of this process object.
      m_pAnnoUtilities = new ComAnnotationUtilitiesClass();

      //logging  
      m_pLogFile = Utilities.InitDebugger(
        WelreTo.Properties.Resources.UpdateAnnoUserLogFileName, false); 
    } 
    #endregion Constructor

    #region IAeroProcess Members

    #region Properties
    public IEnumFeatureClass EnumFeatureClass
    {
      set
      {
        this.m_pEnumFCs = value;
      }
    }

    public string Description
    {
      get 
      {
        return WelreTo.Properties.Resources.UpdateAnnoDesc; 
      }
    }

    public string Name
    {
      get 
      {
        return WelreTo.Properties.Resources.UpdateAnno; 
      } 
    } 
    #endregion Properties

    #region methods
    public aeroProcessExecuteResult Execute()
    {
      ESRI.Production.Aeronautical.Engine.
        EditSessionHelper editSessionHelper = null;
      try
      {
        // An empty sheet list ends the run as CancelAll before any edit session is opened.
        if (this.m_pPCatInstanceList.Count == 0)
        {
          return aeroProcessExecuteResult.aeroProcessExecuteCancelAll;
        }
        bool cancel = false;
        IWorkspaceEdit pWSE = null;
        if (AeroReferenceUtilities.ProductionDatabase != null)
        {
          pWSE = AeroReferenceUtilities.ProductionDatabase.Workspace
            as IWorkspaceEdit;
        }
        editSessionHelper = new EditSessionHelper(pWSE);
        editSessionHelper.StartEditing(false);

        string sPCatID = string.Empty;
        string sNextFilterPCatID = string.Empty;
        string sPageNumbersString = string.Empty;
        string sFriendlyName = string.Empty;

        IQueryFilter pQF = new QueryFilterClass();
        pQF.SubFields = "*";

        IActiveView pActiveView =
          DotNetArcApplicationProperties.FocusMap as IActiveView;

        int I = 0;
        if (this.m_pPCatInstanceList.Count > 0)
        {
          sPCatID = this.m_pPCatInstanceList.Item(I).PCatID.Path;
        }
        else
        {
          sPCatID = string.Empty;
        }
        // A sheet whose PCatID path is itself empty also stops the loop here, so later sheets are
        // not processed.
        while (sPCatID != string.Empty && !cancel)
        {
          // Single quotes are doubled for the SQL literal; a path O'Hare becomes MAPID =
          // 'O''Hare'.
          pQF.WhereClause = string.Format("{0} = '{1}'",
            "MAPID", sPCatID.Replace("'", "''"));

          // The inner loop consumes the enumeration; without Reset every sheet after the first
          // would find no classes.
          m_pEnumFCs.Reset();

          IFeatureClass pFC = m_pEnumFCs.Next();
          IToolResultStatistic pResult = null;

          while (pFC != null && !cancel)
          {
            // A fresh statistics object per class, so counts are not carried from one class to the
            // next.
            pResult = new ToolResultStatisticClass();
            //check if any selected features exist      
            ISelectionSet pSS = pFC.Select(pQF,
              esriSelectionType.esriSelectionTypeIDSet,
              esriSelectionOption.esriSelectionOptionNormal, null);
            ISelectionSet2 pSS2 = pSS as ISelectionSet2;

            m_pLogFile.PrintDebug("Updating " + pFC.AliasName +
              " anno in " + sPCatID +
              "(" + DateTime.Now.ToString() + ")");
            m_pLogFile.AddIndent();

            // pSS is replaced by the set the utilities return, and that set is what the deletion
            // step receives.
            pSS = m_pAnnoUtilities.UpdateAnnotation(pSS2,
            m_pTrackCancel, pActiveView.ScreenDisplay,
            this.m_pPCatInstanceList.Item(I), 0.0, pResult);

            // Deletion runs only if the user answered Yes in Validate and the utilities returned a
            // set.
            if (pSS != null && m_pDeleteFeatures)
            {
              m_pAnnoUtilities.DeleteSelectionSet(pSS);
            }
            m_pLogFile.RemoveIndent();

            pFC = m_pEnumFCs.Next();
            // Cancel is checked after each class, so a cancel stops partway through the current
            // sheet.
            if (!m_pTrackCancel.Continue())
              cancel = true;
          }
          // Closing and reopening the session after each finished sheet commits it, so the cancel
          // branch's StopEditing(false) touches only the sheet in progress.
          if (!cancel)
          {
            editSessionHelper.StopEditing(true);
            editSessionHelper.StartEditing(false);
          }

          // Moving past the last sheet sets the empty-path sentinel, which ends the outer loop.
          I++;
          if (I < this.m_pPCatInstanceList.Count)
          {
            sPCatID = this.m_pPCatInstanceList.Item(I).PCatID.Path;
          }
          else
          {
            sPCatID = string.Empty;
          }
          if (!m_pTrackCancel.Continue())
            cancel = true;
        }
        // The progressor is hidden on both the completed and the canceled path, but not after an
        // exception.
        m_pTrackCancel.Progressor.Hide();
        if (!cancel)
        {
          editSessionHelper.StopEditing(true);
          return aeroProcessExecuteResult.aeroProcessExecuteCompleted;
        }
        else
        {
          editSessionHelper.StopEditing(false);
          MessageBox.Show(WelreTo.Properties.Resources.ProcessingCanceled);
          return aeroProcessExecuteResult.aeroProcessExecuteCanceled;
        }
      }
      catch (System.Runtime.InteropServices.COMException ce)
      {
        // Both catches only report the exception, then fall through to close the session and
        // return Fail.
        ExceptionHandler.HandleException(this.GetType().Namespace, ce);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }
      // Reached only after an exception; unsaved edits of the current sheet are discarded.
      if (editSessionHelper != null)
      {
        // A failure while closing the session is reported too, so Fail is still returned.
        try
        {
          editSessionHelper.StopEditing(false);
        }
        catch (Exception stopEx)
        {
          ExceptionHandler.HandleException(this.GetType().Namespace, stopEx);
        }
      }
      return aeroProcessExecuteResult.aeroProcessExecuteFail;
    }

    /// <summary>
    /// Only stores the sheet list and tracker that Execute depends on; lHWD is not kept.
    /// </summary>
    public void Init(IPCatInstanceList  pPCatInstanceList, int lHWD, ITrackCancel pTrackCancel)
    {
      try
      {
        m_pTrackCancel = pTrackCancel;
        this.m_pPCatInstanceList = pPCatInstanceList;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }
    }

    public aeroProcessValidateResult Validate()
    {
      try
      {
        // The dialog appears only when no classes were supplied; otherwise Validate returns
        // Completed without asking about deletion.
        if (m_pEnumFCs == null)
        {
          IFeatureClassSelector pFCSelector = new frmSelectFeatureClasses();
          pFCSelector.FeatureType = esriFeatureType.esriFTAnnotation;
          if (AeroReferenceUtilities.ProductionDatabase != null)
          {
            pFCSelector.Workspace = AeroReferenceUtilities.ProductionDatabase.Workspace;
          }
          // The selector is limited to annotation feature classes that are feature-linked, in the
          // production workspace when one exists.
          pFCSelector.OnlyFeatureLinkedAnno = true;
          (pFCSelector as Form).Text = WelreTo.Properties.Resources.UpdateAnnoCaption;

          //icon
          System.Drawing.Bitmap bm = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream("ESRI.Production.Aviation.WelreTo.Images.AeronauticalUpdateAnno16.png"));
          IntPtr icoHandle = bm.GetHicon();
          (pFCSelector as Form).Icon = System.Drawing.Icon.FromHandle(icoHandle);

          (pFCSelector as Form).ShowDialog();
          // If the user picked no class, the first Next() is null and validation fails; Execute
          // resets the enumeration again before using it.
          this.m_pEnumFCs = pFCSelector.EnumFeatureClass;
          this.m_pEnumFCs.Reset();
          IFeatureClass pFC = this.m_pEnumFCs.Next();
          if (pFC == null)
          {
            return aeroProcessValidateResult.aeroProcessValidateFail;
          }
          if (MessageBox.Show(WelreTo.Properties.Resources.UpdateAnnoDelFeatMsg,
            WelreTo.Properties.Resources.UpdateAnno_MsgTitle,
            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          {
            m_pDeleteFeatures = true;
          }
          else
          {
            m_pDeleteFeatures = false;
          }
        }
        return aeroProcessValidateResult.aeroProcessValidateCompleted;
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }
      // Reached only after an exception inside the try block.
      return aeroProcessValidateResult.aeroProcessValidateFail;
    } 
    #endregion methods
    #endregion IAeroProcess Members
  }
}
