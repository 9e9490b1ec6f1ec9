/*
 * Wraps a SelectViewCmdClass instance so it can be placed on nautical command bars through the
 * PLTS command base. Each overridden ICommand member forwards to the wrapped command. The
 * IToolControl members forward to the same object cast to IToolControl, so the wrapper shows the
 * inner command's appearance, state and window.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Common;

namespace ESRI.Production.Nautical.Tools {
  [Guid( "0FE98C70-DF3E-4563-8430-0D70C90558FD" )]
  [ClassInterface( ClassInterfaceType.None )]
  [ProgId( "ESRI.Production.Nautical.Commands.NauticalSelectViewCommand" )]
  public sealed class NauticalSelectViewCommand : PLTSBaseMxCommand, IToolControl {
    public NauticalSelectViewCommand() {
      // Field initializers run before the constructor body, so m_ipSelectViewCommand already
      // exists here. If that object did not implement IToolControl, this cast would throw and the
      // wrapper could not be built.
      m_ipToolControl = (IToolControl)m_ipSelectViewCommand;
    }

    private IToolControl m_ipToolControl;
    /// <summary>
    /// The wrapper creates and owns this inner command, and every member of the wrapper delegates
    /// to it.
    /// </summary>
    private ESRI.ArcGIS.SystemUI.ICommand m_ipSelectViewCommand = new SelectViewCmdClass();

    #region IToolControl Members

    public override int Bitmap {
      get { return m_ipSelectViewCommand.Bitmap; }
    }

    public override string Caption {
      get { return m_ipSelectViewCommand.Caption; }
    }

    public override string Category {
      get { return m_ipSelectViewCommand.Category; }
    }

    public override bool Checked {
      get { return m_ipSelectViewCommand.Checked; }
    }

    public override bool Enabled {
      get { return m_ipSelectViewCommand.Enabled; }
    }

    public override int HelpContextID {
      get { return m_ipSelectViewCommand.HelpContextID; }
    }

    public override string HelpFile {
      get { return m_ipSelectViewCommand.HelpFile; }
    }

    public override string Message {
      get { return m_ipSelectViewCommand.Message; }
    }

    public override string Name {
      get { return m_ipSelectViewCommand.Name; }
    }

    public override void OnClick() {
      m_ipSelectViewCommand.OnClick();
    }

    public override void OnCreate( object hook ) {
      // The hook goes straight to the wrapped command. The base class's OnCreate is not called, so
      // its own hook handling is bypassed.
      m_ipSelectViewCommand.OnCreate( hook );
    }

    public override string Tooltip {
      get { return m_ipSelectViewCommand.Tooltip; }
    }
    public bool OnDrop( ESRI.ArcGIS.SystemUI.esriCmdBarType barType ) {
      // Forwards the drop check for the given command-bar type to the wrapped control, so the
      // wrapper accepts the same bars it does.
      return m_ipToolControl.OnDrop( barType );
    }

    public void OnFocus( ESRI.ArcGIS.SystemUI.ICompletionNotify complete ) {
      m_ipToolControl.OnFocus( complete );
    }

    public int hWnd {
      // Returns the inner control's window handle, so the host shows the wrapped control's window.
      get { return m_ipToolControl.hWnd; }
    }

    #endregion
  }
}
