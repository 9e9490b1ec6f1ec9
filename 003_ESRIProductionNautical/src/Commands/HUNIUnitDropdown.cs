/*
 * A toolbar dropdown for picking the HUNI unit. OnCreate collects units by converting the codes 1,
 * 2, 3 and so on until the unknown unit appears, drops two-part units and hands the list to a
 * UnitsDropdownControl. The Enabled getter keeps that control's enabled state in step with the
 * base command.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.SystemUI;
using static ESRI.Production.Nautical.StaticUtilities;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
	/// <summary>
	/// Summary description for HUNIUnitDropdown.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("75459F87-A77A-4ff4-BE1E-AAB558BC68B5")]
	[ProgId("ESRI.Production.Nautical.Commands.HUNIUnitDropdown")]
	[ComVisible(true)]
	public sealed class HUNIUnitDropdown : PLTSBaseCommand, IToolControl
	{
		private UnitsDropdownControl m_ipUserControl;
		private bool m_bEnabled;
		
		#region Constructor
		public HUNIUnitDropdown() : base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
		{			
			m_name = "NauticalS57_HUNI";//localizable text 
			m_caption = Resources.PLTSUnitSelectionHUNICaption;//localizable text
			m_toolTip = Resources.PLTSUnitSelectionHUNITooltip;//localizable text
			m_message = Resources.PLTSUnitSelectionHUNIToolMessage;//localizable text 
			m_category = Resources.ESRINauticalS57Category;//localizable text 
			m_helpFile = "csPLTSNauticalSolution.hlp";
			m_helpID = 99950019;

			// The control is created in the constructor so that hWnd has a handle to return.
			m_ipUserControl = new UnitsDropdownControl();
			m_bEnabled = true;
		}

		#endregion
		
		#region Overriden Class Methods
		public override void OnCreate(object hook)
		{
			base.OnCreate(hook);
			pltsNauticalUnits curHUNIUnit;
			int i=1;
			ArrayList ar = new ArrayList();
			// Because the test comes after the add, the unknown unit that ends the loop is also
			// added unless IsTwoPartUnit excludes it.
			do
			{
				curHUNIUnit = StringToEnum.HuniStringToNauticalUnits(i.ToString());
				if (!UnitConversionRounding.IsTwoPartUnit(curHUNIUnit))
					ar.Add(curHUNIUnit);
				i++;
			} while (curHUNIUnit != pltsNauticalUnits.pltsNU_unknown);
			m_ipUserControl.Initialize(Resources.PLTSUnitSelectionHUNICaption, Resources.PLTSUnitSelectionHUNIProperty, ar, this.Application);
		}

		public override bool Enabled
		{
			get
			{
				bool bEnabled = base.Enabled;
				// The control is told only when the state changes, but it is refreshed on every
				// poll.
				if (bEnabled != m_bEnabled)
				{
					m_bEnabled = bEnabled;
					m_ipUserControl.SetEnabled(m_bEnabled);
				}
				m_ipUserControl.Refresh();
				return m_bEnabled;
			}			
		}

		public override void OnClick()
		{
		}
	
		#endregion

		#region Implementation of IToolControl
		public bool OnDrop(esriCmdBarType barType)
		{
			// Only toolbars accept this control; menus and other bar types refuse it.
			if (barType == esriCmdBarType.esriCmdBarTypeToolbar)
				return true;
			else
				return false;
		}
		public void OnFocus(ICompletionNotify complete)
		{
			// Focus hand-off is not supported; this always throws.
			throw new Exception(Resources.ErrorMethodNotImpl);
		}
		public int hWnd
		{
			get
			{
				// The host embeds the control through this window handle.
				return m_ipUserControl.Handle.ToInt32();
			}
		}
		#endregion


	}
}
