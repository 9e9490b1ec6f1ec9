/*
 * Gives shared, lazily created access to seven nautical engine and desktop utility objects, and
 * uses two of them to recognise and report COM errors raised by nautical code. Each property
 * creates its object on the first read and returns that same instance on every later read, so all
 * callers share one object per utility. The error helpers work only on COMException.
 * IsNauticalException and HandleNauticalException pass its HRESULT ErrorCode to the NauticalError
 * utility. The handler also calls the Desktop utility when the error needs the properties dialog.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Solution.Dex.Desktop;
using ESRI.Production.Solution.Dex.Engine;
using ESRI.Production.Solution.Dex.Engine.Reviewer;
using ESRI.Production.Solution.Desktop;
using ESRI.Production.Nautical.Desktop;
using ESRI.Production.Nautical.Engine.Common;
using ESRI.Reviewer.BaseObjects;
using ESRI.Reviewer.CheckUI;
using ESRI.Reviewer.Common;
using ESRI.Reviewer.CommonUI;
using ESRI.Reviewer.Desktop;
using ESRI.Reviewer.Framework;
using ESRI.Reviewer.MQUI;
using ESRI.Reviewer.WQUI;

namespace ESRI.Production.Nautical
{
  public static class StaticUtilities
  {
    #region Member Variables
    /// <summary>
    /// Backing fields for the properties below; each stays null until its property is first read.
    /// </summary>
    private static IUnitConversionRoundingUtils m_ipUnitConversionRoundingUtils = null;
    private static IS57Utils m_ipS57Utils = null;
    private static IEnumToStringConverter m_ipEnumToStringConverter = null;
    private static IStringToEnumConverter m_ipStringToEnumConverter = null;
    private static INauticalEngineUtils m_ipNauticalEngineUtils = null;
    private static INauticalErrorUtils m_ipNauticalErrorUtils = null;
    private static IDesktopUtils m_ipNauticalDesktopUtils = null;
    #endregion

    #region Public Properties
    public static INauticalEngineUtils Engine
    {
      get
      {
        // Created once; later reads skip construction and return the cached instance.
        if (m_ipNauticalEngineUtils == null)
          m_ipNauticalEngineUtils = new NauticalEngineUtilsClass();

        return m_ipNauticalEngineUtils;
      }
    }

    public static IUnitConversionRoundingUtils UnitConversionRounding
    {
      get
      {
        if (m_ipUnitConversionRoundingUtils == null)
          m_ipUnitConversionRoundingUtils = new UnitConversionRoundingUtilsClass();

        return m_ipUnitConversionRoundingUtils;
      }
    }

    public static IS57Utils S57
    {
      get
      {
        if (m_ipS57Utils == null)
          m_ipS57Utils = new S57UtilsClass();

        return m_ipS57Utils;
      }
    }

    public static IEnumToStringConverter EnumToString
    {
      get
      {
        if (m_ipEnumToStringConverter == null)
          m_ipEnumToStringConverter = new EnumToStringConverterClass();

        return m_ipEnumToStringConverter;
      }
    }

    public static IStringToEnumConverter StringToEnum
    {
      get
      {
        if (m_ipStringToEnumConverter == null)
          m_ipStringToEnumConverter = new StringToEnumConverterClass();

        return m_ipStringToEnumConverter;
      }
    }

    public static INauticalErrorUtils NauticalError
    {
      get
      {
        if (m_ipNauticalErrorUtils == null)
          m_ipNauticalErrorUtils = new NauticalErrorUtilsClass();

        return m_ipNauticalErrorUtils;
      }
    }

    public static IDesktopUtils Desktop
    {
      get
      {
        if (m_ipNauticalDesktopUtils == null)
          m_ipNauticalDesktopUtils = new DesktopUtilsClass();

        return m_ipNauticalDesktopUtils;
      }
    }
    #endregion

    #region Public Functions
    public static bool IsNauticalException(Exception ex)
    {
      // A null or non-COM exception gives null here, so it is reported as not nautical; only the
      // COM ErrorCode is checked.
      COMException ex1 = ex as COMException;

      if (ex1 == null)
        return false;

      return NauticalError.IsNauticalError(ex1.ErrorCode);
    }

    public static void HandleNauticalException(Exception ex, IApplication ipApp, string sTitle)
    {
      COMException ex1 = ex as COMException;
      // Exceptions that are not COMException are ignored here: nothing is shown and nothing is
      // rethrown.
      if (ex1 != null)
      {
        // The message box is parented to the application's main window taken from ipApp.hWnd. Its
        // text is looked up from the error code, and sTitle is the caption.
        MessageBox.Show(NativeWindow.FromHandle(new System.IntPtr(ipApp.hWnd)), NauticalError.GetNauticalErrorMessage(ex1.ErrorCode), sTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

        // Only after the user closes the message, errors flagged as needing properties open the
        // properties dialog through the Desktop utility, which takes the application as AppRef.
        if (NauticalError.ErrorRequiresProperties(ex1.ErrorCode) == true)
        {
          AppRef pAppRef = ipApp as AppRef;
          Desktop.OpenPLTSProperties(pAppRef);
        }
      }
    }
    #endregion
  }
}
