/*
 * Property page for the application object that hosts AviationBELVEDORPropertiesForm. It registers
 * itself through PLTSPropertyPages when the assembly is COM-registered and applies only while the
 * Aviation Charting extension is enabled.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
  [ClassInterface(ClassInterfaceType.None), ComVisible(true), Guid("521AC778-576E-4255-87F0-903B4EA50712")]
    
  public class BELVEDORPropertyPage : BasePropertyPage
  {
    #region COM Registration Function(s)
    /// <summary>
    /// Run during COM registration; any error is passed to ExceptionHandler rather than thrown.
    /// </summary>
    [ComRegisterFunction()]
    public static void Reg(string regKey)
    {
      try
      {
        PLTSPropertyPages.Register(regKey);
      }
      catch(Exception ex)
      {
        ExceptionHandler.HandleException(typeof(BELVEDORPropertyPage).Namespace, ex);
      }
    }

    [ComUnregisterFunction()]
    public static void UnReg(string regKey)
    {
      try
      {
        PLTSPropertyPages.UnRegister(regKey);
      }
      catch (Exception ex)
      {
        ExceptionHandler.HandleException(typeof(BELVEDORPropertyPage).Namespace, ex);
      }
    }
    #endregion

    /// <summary>
    /// The page targets the application object and uses the BELVEDOR properties form.
    /// </summary>
    public BELVEDORPropertyPage() : base()
    {
      m_clsType = typeof(IApplication);
      m_strTitle = Properties.Resources.AviationBELVEDORProperties;
      m_ipForm = new AviationBELVEDORPropertiesForm();
    }

    #region Overridden Class Methods.

    /// <summary>
    /// Looks only at the first object in the set after Reset. The page applies when that object is
    /// an IApplication with the Aviation Charting extension enabled, and returns false otherwise or
    /// on error.
    /// </summary>
    public override bool Applies(ESRI.ArcGIS.esriSystem.ISet objects)
    {
      bool Applies = false;

      try
      {
        objects.Reset();

        IApplication application = objects.Next() as IApplication;

        if (application != null)
          Applies = FrameworkUtilities.Extension_IsEnabled("Aviation Charting", application);
      }
      catch (System.Exception ex)
      {
        ExceptionHandler.HandleException(this.GetType().Namespace, ex);
      }

      return Applies;
    }

    #endregion
  }
}
