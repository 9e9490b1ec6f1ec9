/*
 * Exposes the new product wizard through a COM-visible controller. The controller owns one entry
 * properties object, created in the constructor, and passes it to the wizard each time DoModal
 * shows it modally.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Wizards.NPW.Properties;
using ESRI.Production.Nautical.Engine.Common;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Dialogs;

namespace ESRI.Production.Nautical.Wizards.NPW
{
  [ComVisible(true)]
  [ProgId("ESRI.Production.Nautical.Wizards.NPW.NewProductWizardController"), Guid("EA4F0F78-6162-4D94-8899-781F10B38463"), ClassInterface(ClassInterfaceType.None)]
  public class NewProductWizardController : INewProductWizardController
  {
    #region Member Variables
    /// <summary>
    /// Created once per controller and returned as is by NauticalEntryProperties, so repeated
    /// DoModal calls share one object.
    /// </summary>
    private INauticalEntryProperties m_ipNauticalEntryProps = null;
    #endregion

    #region Constructor
    public NewProductWizardController()
    {
      m_ipNauticalEntryProps = new NauticalEntryPropertiesClass();
    }
    #endregion 

    #region INewProductWizardController Members
    public INauticalEntryProperties NauticalEntryProperties
    {
      get { return m_ipNauticalEntryProps; }
    }

    /// <summary>
    /// Shows the new product wizard on the entry properties; true when it was finished.
    /// </summary>
    public bool DoModal(AppRef ipApp, int hWnd)
    {
      using (NewProductWizard oWizard = new NewProductWizard())
      {
        // A failed initialisation returns false without showing the wizard, so callers cannot tell
        // it from a cancel.
        if (!oWizard.Initialize(ipApp, hWnd, m_ipNauticalEntryProps))
          return false;
        ((IDialog)oWizard).DoModal(hWnd);
        // Read before the using block disposes the wizard; true only when the dialog was not
        // cancelled.
        return !((IDialog)oWizard).WasCanceled;
      }
    }
    #endregion
  }
}
