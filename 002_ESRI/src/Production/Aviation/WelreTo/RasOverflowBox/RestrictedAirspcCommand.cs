/*
 * A COM-visible ArcMap command that, when clicked, opens a modal frmRAScmd dialog with the
 * command's own bitmap as its window icon. Its Enabled state combines the base class check with a
 * ComAeroEnableChecker whose conditions are set once in the constructor. Any exception while
 * opening the dialog goes to ExceptionHandler.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.ArcMapUI;

using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Engine;


namespace ESRI.Production.Aviation.WelreTo.RasOverflowBox
{
    /// <summary>
    /// The GUID is the COM class identity used when the command is registered.
    /// </summary>
    [Guid("40EA9C94-83CE-4C87-9D12-0530B36CAD0B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class RestrictedAirspcCommand : AeroBaseMxCommand
    {
        /// <summary>
        /// Set up in the constructor and consulted on every Enabled query.
        /// </summary>
        private ComAeroEnableChecker m_oEnableChecker;
        //
        // Constructor
        //
        public RestrictedAirspcCommand()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_RestrictedAirspace.png")
        {
            // Intialize m_category with the category name you want to appear in en-us locale.
            m_category = Constants.BELVEDORCategory;

            // Intialize localizable strings (ie: names and descriptions) which belong to this command.
            m_name = Properties.Resources.RAS;
            m_caption = Properties.Resources.RestrictedAirspace;
            m_toolTip = Properties.Resources.RestrictedAirspace;
            m_message = Properties.Resources.InsertRestrictedAirspace;
            m_oEnableChecker = new ComAeroEnableChecker();
            // The checker's conditions make the command unavailable while an edit session is open
            // or when the map is in data view.
            m_oEnableChecker.EnableIfAeroPDModelZalteLio = true;
            m_oEnableChecker.DisableIfEditSessionInProgress = true;
            m_oEnableChecker.DisableIfDataView = true;
        }

       
        public override bool Enabled
        {
            get
            {
                // The && short-circuits, so the checker's conditions are only evaluated when the
                // base class already reports the command as enabled.
                return base.Enabled && (m_oEnableChecker.CheckEnableConditions());
            }
        }

       
        /// <summary>
        /// Occurs when this command is invoked.
        /// </summary>
        public override void OnClick()
        {
            try
            {
                // show frmRAScmd and set Icon.
                frmRAScmd oRAST = new frmRAScmd();
                // Creates a native icon handle from the bitmap loaded by the base constructor.
                IntPtr pIcon = this.m_bitmap.GetHicon();
                oRAST.Icon = Icon.FromHandle(pIcon);
                // Blocks until the user closes the dialog.
                oRAST.ShowDialog();
            }
            catch (Exception ex)
            {
                // The namespace is passed as the source name for the report.
                ExceptionHandler.HandleException(base.GetType().Namespace, ex);
            }
          
    }
    }
}
