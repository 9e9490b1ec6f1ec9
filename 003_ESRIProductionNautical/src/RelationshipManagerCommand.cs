/*
 * A COM-registered desktop command that shows the relationship manager dockable window. OnCreate
 * looks the window up once by its fixed ID and hides it. OnClick initializes the dialog held in
 * the window's UserData and shows the window if it is hidden. Checked mirrors the window's
 * visibility, and Dispose releases that dialog through IDisposable.
 */
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Properties;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
	[ComVisible(true)]
	[ProgId("ESRI.Production.Nautical.Commands.RelationshipManagerCommand")]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("671D54E7-FF4C-4d7b-968B-5CB064B9C597")]
	public sealed class RelationshipManagerCommand : PLTSBaseMxCommand, IDisposable
	{
		#region class members
		private IDockableWindow m_pDockWin;
		private const int c_intHelpId = 99950028;
		#endregion

		#region constructor
		/// <summary>
		/// Fills the base command's name, caption, tooltip, category, help and bitmap fields. Any
		/// failure while reading resources goes to ExceptionHandler instead of escaping the
		/// constructor.
		/// </summary>
		public RelationshipManagerCommand() : base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
		{
			try
			{
				m_name = "Nautical_RelationshipManager";//localizable text
				m_message = Resources.RelationshipManagerCommandMessage;//localizable text 
				m_caption = Resources.RelationshipManagerCommandCaption;//localizable text
				m_toolTip = Resources.RelationshipManagerCommandTooltip;
				m_category = Resources.NauticalComponentCategory; //localizable text 
				m_helpID = c_intHelpId;//localizable number 
				m_helpFile = Resources.HelpFileName;
				m_bitmap = Resources.RelationshipManager;
			}
			catch (Exception excep)
			{
				ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName, excep);
			}
		}
		#endregion

		#region MxCommand overrides
		public override bool Checked
		{
			// The short-circuit keeps IsVisible from being called before OnCreate has found the
			// window.
			get { return (m_pDockWin != null) && m_pDockWin.IsVisible(); }
		}

		public override void OnCreate(object hook)
		{
			base.OnCreate(hook);
			// The lookup runs only once per command instance, and later OnCreate calls keep the
			// existing window.
			if (m_pDockWin == null)
			{
				IDockableWindowManager pDockWinMgr = Application as IDockableWindowManager;
				UID pDockableWindowID = new UIDClass();
				pDockableWindowID.Value = "{558B9B59-F192-4f17-89AC-1DD84D2C1E66}";
				m_pDockWin = pDockWinMgr.GetDockableWindow(pDockableWindowID);
				m_pDockWin.Show(false);
			}
		}

		public override void OnClick()
		{
			try
			{
				if (m_pDockWin != null)
				{
					IRelationshipManagerDialog pRMDialog = m_pDockWin.UserData as IRelationshipManagerDialog;
					// Clicking while the window is visible does nothing, so the command opens the
					// window but never closes it. The dialog is re-initialized only when it is
					// shown again.
					if (pRMDialog != null && m_pDockWin.IsVisible() == false)
					{
						pRMDialog.Initialize();
						m_pDockWin.Show(true);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(Resources.RelationshipManagerProjectName, ex);
			}
		}

		public void Dispose()
		{
			if (m_pDockWin != null)
			{
				IRelationshipManagerDialog pRelnMgr = m_pDockWin.UserData as IRelationshipManagerDialog;
				if (pRelnMgr != null)
				{
					(pRelnMgr as IDisposable).Dispose();
					pRelnMgr = null;
				}
			}
		}
		#endregion
	}
}
