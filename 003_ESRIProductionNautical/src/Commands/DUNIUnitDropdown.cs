/*
 * Toolbar drop-down for choosing the DUNI units value, built on a shared units drop-down control.
 * OnCreate fills the control's list by converting the strings "1", "2" and so on into units until
 * the conversion yields zero. It then passes that list, with the caption, the property name and
 * the application, to the control. Enabled keeps the control's enabled state in step with the base
 * command.
 */
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.SystemUI;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Desktop;

namespace ESRI.Production.Nautical.Commands
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("81991E14-F7E6-42d4-9914-AEA7E4028621")]
    [ProgId("ESRI.Production.Nautical.Commands.DUNIUnitDropdown")]
    [ComVisible(true)]
    public sealed class DUNIUnitDropdown : PLTSBaseCommand, IToolControl
    {
        private UnitsDropdownControl m_ipUserControl;
        private bool m_bEnabled;

        public DUNIUnitDropdown()
            : base("", Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_name = "NauticalS57_DUNI";
            m_caption = Properties.Resources.PLTSUnitSelectionDUNICaption;
            m_toolTip = Properties.Resources.PLTSUnitSelectionDUNITooltip;
            m_message = Properties.Resources.PLTSUnitSelectionDUNIToolMessage;
            m_category = Properties.Resources.ESRINauticalS57Category;
            m_helpFile = "csPLTSNauticalSolution.hlp";
            m_helpID = 99950016;
            
            // Created in the constructor, so Enabled and hWnd can use the control even before
            // OnCreate runs.
            m_ipUserControl = new UnitsDropdownControl();
            m_bEnabled = true;
        }

        public override void OnCreate(object hook)
        {
            base.OnCreate(hook);
            pltsNauticalUnits e = 0;
            Int32 i = 1;
            ArrayList arrayList = new ArrayList();
            // The do-while adds each result before testing it, so the terminating zero is also in
            // the list: if "1" and "2" map to units and "3" maps to zero, the list holds three
            // entries and the last one is zero.
            do
            {
                e = StaticUtilities.StringToEnum.DuniStringToNauticalUnits(i.ToString());
                arrayList.Add(e);
                i++;
            }
            while (e != 0);
            m_ipUserControl.Initialize(Resources.PLTSUnitSelectionDUNICaption, Resources.PLTSUnitSelectionDUNIProperty, arrayList, Application);
        }

        public override bool Enabled
        {
            get
            {
                bool enabled = base.Enabled;
                if (enabled != m_bEnabled)
                {
                    m_bEnabled = enabled;
                    m_ipUserControl.SetEnabled(m_bEnabled);
                }
                m_ipUserControl.Refresh();
                return m_bEnabled;
            }
        }

        public override void OnClick()
        {
        }

        #region IToolControl Members

        public bool OnDrop(esriCmdBarType barType)
        {
            if (barType == esriCmdBarType.esriCmdBarTypeToolbar)
                return true;
            else
                return false;
        }

        public void OnFocus(ESRI.ArcGIS.SystemUI.ICompletionNotify complete)
        {
            // Raises an exception carrying the resource message instead of accepting the
            // completion notifier.
            throw new Exception(ESRI.Production.Nautical.Properties.Resources.ErrorMethodNotImpl);
        }

        public int hWnd
        {
            get { return m_ipUserControl.Handle.ToInt32(); }
        }

        #endregion
    }
}
