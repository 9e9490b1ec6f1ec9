/*
 * Wraps the new instance wizard form in a COM-visible controller, so callers can show it modally
 * and read the entry properties it works on. The controller holds one entry properties object,
 * either newly created or supplied by a caller. It hands that same object to the wizard on every
 * DoModal call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Wizards.NIW.Properties;
using ESRI.Production.Nautical.Engine.Common;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Dialogs;

namespace ESRI.Production.Nautical.Wizards.NIW
{
  [ComVisible(true)]
  [ProgId("ESRI.Production.Nautical.Wizards.NIW.NewInstanceWizardController"), Guid("D2A49EC9-ECEA-4D63-8D84-411820E1F87C"), ClassInterface(ClassInterfaceType.None)]
  public class NewInstanceWizardController : INewInstanceWizardController
  {
    #region Member Variables
    private INauticalEntryProperties m_ipNauticalEntryProps = null;
    private bool m_bUsedInsideNPW = false;
    #endregion

    #region Constructors
    /// <summary>
    /// Standalone use: starts with a fresh entry properties object and leaves m_bUsedInsideNPW
    /// false.
    /// </summary>
    public NewInstanceWizardController()
    {
      m_ipNauticalEntryProps = new NauticalEntryPropertiesClass();
    }

    /// <summary>
    /// Shares the given entry properties instead of creating new ones, and sets m_bUsedInsideNPW to
    /// true.
    /// </summary>
    public NewInstanceWizardController(INauticalEntryProperties ipNauticalEntryProps)
    {
      m_ipNauticalEntryProps = ipNauticalEntryProps;
      m_bUsedInsideNPW = true;
    }
    #endregion

    #region INewInstanceWizardController Members
    public INauticalEntryProperties NauticalEntryProperties
    {
      get { return m_ipNauticalEntryProps; }
    }

    /// <summary>
    /// Shows the new instance wizard for the instance's metadata on the entry properties (the
    /// caller sets the kind of wizard); true when it was finished.
    /// </summary>
    public bool DoModal(AppRef ipApp, int hWnd, INauticalMetadata ipInstanceMetadata)
    {
      using (NewInstanceWizard oWizard = new NewInstanceWizard())
      {
        // If initialisation fails, the wizard is never shown and the call returns false, the same
        // result as a cancel.
        if (!oWizard.Initialize(ipApp, hWnd, ipInstanceMetadata, m_ipNauticalEntryProps))
          return false;
        ((IDialog)oWizard).DoModal(hWnd);
        // WasCanceled is read before the using block disposes the wizard; true means the dialog
        // was not cancelled.
        return !((IDialog)oWizard).WasCanceled;
      }
    }
    #endregion
  }
}
