/*
 * Provides a toolbar control that hosts a UnitsDropdownControl for choosing nautical units.
 * OnCreate fills the control with the single-part units, and the toolbar embeds it through hWnd.
 * Enabled forwards only changes in the base state to the control.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;


using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Carto;

using ESRI.Production.Desktop;
using ESRI.Production.Geodatabase;


namespace ESRI.Production.Nautical.Commands
{
  [Guid("6949C069-F614-469e-96E0-021B0D2C747E")]
  [ClassInterface(ClassInterfaceType.None)]
  [ProgId("ESRI.Production.Nautical.Commands.PUNIUnitDropdown")]
  [ComVisible(true)]	
	public sealed class PUNIUnitDropdown : PLTSBaseCommand, IToolControl
	{
        /// <summary>
        /// Created in the constructor and filled with units in OnCreate.
        /// </summary>
        private UnitsDropdownControl m_ipUserControl;
        /// <summary>
        /// The last enabled state pushed to the control; it starts as true.
        /// </summary>
        private bool m_bEnabled;

        public PUNIUnitDropdown() : base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
		{
            //Tool Properties 
            m_name = "NauticalS57_PUNI";

            m_caption = Nautical.Properties.Resources.PLTSUnitSelectionPUNICaption;
            m_toolTip = Nautical.Properties.Resources.PLTSUnitSelectionPUNITooltip;
            m_message = Nautical.Properties.Resources.PLTSUnitSelectionPUNIToolMessage;
            m_category = Nautical.Properties.Resources.ESRINauticalS57Category;
            m_helpFile = "csPLTSNauticalSolution.hlp";
            m_helpID = 99950020;

            // Create all the required controls.
            m_ipUserControl = new UnitsDropdownControl();

			m_bEnabled = true;	
		}

    public override void OnCreate(object hook)
    {
      base.OnCreate(hook);

      // Ids 1, 2, 3 and so on are converted in turn, and the loop stops after the first id that
      // maps to pltsUnknown_Unit. A gap in the ids therefore ends the scan early. For example, if
      // ids 1 to 5 map to units and 6 does not, ids 1 to 6 are converted. Two-part units are left
      // out of the list.
      int id = 1;
            pltsNauticalUnits units;
            System.Collections.ArrayList list = new System.Collections.ArrayList();

            do
            {
                units = StaticUtilities.StringToEnum.PuniStringToNauticalUnits(id.ToString());
                
                if (!StaticUtilities.UnitConversionRounding.IsTwoPartUnit(units))
                    list.Add(units);

                id++;
            } while (units != pltsNauticalUnits.pltsUnknown_Unit);

            m_ipUserControl.Initialize(Nautical.Properties.Resources.PLTSUnitSelectionPUNICaption, ESRI.Production.Nautical.Properties.Resources.PLTSUnitSelectionPUNIProperty, list, this.Application);
    }
    
    #region "PLTS_BaseCommand Virtual Methods"
        public override bool Enabled
		{
			get 
            {
              // We are only interested in updating the state of the control when the state of the map/command changes.
              bool bEnabledIn = base.Enabled;

              // SetEnabled is called only when the base state changes, while Refresh runs on every
              // poll.
              if (bEnabledIn != m_bEnabled)
              {
                m_bEnabled = bEnabledIn;
                m_ipUserControl.SetEnabled(m_bEnabled);
              }
              
              m_ipUserControl.Refresh();
              return m_bEnabled;

            }
            

		}

      public override void OnClick()
        {
            //Do nothing - OnClick message is not passed to this command as it is a ToolControl command
        }

        #endregion

    #region "IToolControl Methods"
        /// <summary>
        /// Allows the control to be placed on toolbars only, not on menus or other bar types.
        /// </summary>
        public bool OnDrop(ESRI.ArcGIS.SystemUI.esriCmdBarType barType)
		{
		  if (barType == esriCmdBarType.esriCmdBarTypeToolbar)
			return true;
		  return false;
		}
		public void OnFocus(ESRI.ArcGIS.SystemUI.ICompletionNotify complete)
		{
          throw new Exception(Nautical.Properties.Resources.ErrorMethodNotImpl);
		}

		public int hWnd
		{
		  get
		  {
			// The control's window handle, narrowed to a 32-bit int, is what the framework embeds
			// in the toolbar.
			return m_ipUserControl.Handle.ToInt32();
		  }
		}
    #endregion
  }
}
