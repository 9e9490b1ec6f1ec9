/*
 * Hosts a scale-entry user control on an ArcMap toolbar as a tool control. OnCreate builds the
 * CompilationScaleControl once and binds it to the application and to the project property names
 * it edits. The Enabled poll passes enabled-state changes to the control and refreshes it. The
 * IToolControl members give the framework the control's window handle and forward focus
 * notifications to it. Enabled, OnFocus and hWnd use the control without a null check, so they
 * depend on OnCreate having run first.
 */
using System.Windows.Forms;
using ESRI.ArcGIS;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using System.Runtime.InteropServices;
using System;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Desktop;
using ESRI.ArcGIS.ADF.CATIDs;

namespace ESRI.Production.Nautical.Commands
{
  [Guid("cf61c38d-0133-4205-b786-93d62487f225")]
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("ESRI.Production.Nautical.Commands.CompilationScaleCommand")]
  [ComVisible(true)]
  public class CompilationScaleCommand : PLTSBaseMxCommand, IToolControl
  {
    private CompilationScaleControl m_userControl;
    /// <summary>
    /// Last enabled state sent to the control; it starts true, so nothing is sent until
    /// base.Enabled first reports false.
    /// </summary>
    private bool m_bEnabled = true;

    public CompilationScaleCommand()
      : base(" ", Constants.HC_NAUTICAL_EXTENSION_NAME)
    {
      m_category = "";
      m_caption = Properties.Resources.NauticalCompilationScaleCommandCaption;
      m_message = Properties.Resources.NauticalCompilationScaleCommandMessage;
      m_toolTip = Properties.Resources.NauticalCompilationScaleToolTip;
      m_name = "Nautical_CompilationScale";

      m_helpFile = "";
      m_helpID = -1;

      m_bitmap = Properties.Resources.CompilationScaleBMP;
    }

    public override void OnCreate(object hook)
    {
      base.OnCreate(hook);

      if (m_userControl == null)
      {
        m_userControl = new CompilationScaleControl();
        m_userControl.Initialize(hook as IApplication, Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE);
      }
    }

    public override bool Enabled
    {
      get
      {
        bool bEnabled = base.Enabled;
        // SetEnabled is called only when the state changes, while Refresh below runs on every
        // poll.
        if (bEnabled != m_bEnabled)
        {
          m_bEnabled = bEnabled;
          m_userControl.SetEnabled(m_bEnabled);
        }

        m_userControl.Refresh();

        return (m_bEnabled);
      }
    }

    public override void OnClick()
    {
    }

    #region "IToolControl Implementation"

    bool IToolControl.OnDrop(esriCmdBarType barType)
    {
      if (barType == esriCmdBarType.esriCmdBarTypeToolbar)
        return true;
      return false;
    }

    void IToolControl.OnFocus(ICompletionNotify complete)
    {
      m_userControl.SetCompletionNotify(complete);
    }

    int IToolControl.hWnd
    {
      get
      {
        return m_userControl.Handle.ToInt32();
      }
    }

    #endregion
  }
}
