/*
 * Provides the property page that edits a custom scale-bar graphic table, plus the table format
 * that offers such tables for creation. The page claims a selection only when it holds a graphic
 * table with no standard pages and a scale-bar updater, and SetObjects keeps that table. On
 * activation the page gives the user control clones of the updater's settings and watches them, so
 * any edit marks the page dirty. On apply it rebuilds the table from the control's settings and
 * installs a new updater holding further clones. The format class registers itself under a
 * component category and hands table creation to GTEScaleBarManager.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Nautical.Properties;
using Microsoft.Win32;

#endregion

namespace ESRI.Production.Nautical.GTE
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F60E0177-04B4-48B3-B907-925E532D7871")]
    [ProgId("GTEScaleBarPropertyPage")]
    [ComVisible(true)]
    public class GTEScaleBarPropertyPage : BaseComPropertyPage
    {
        /// <summary>
        /// The table found by SetObjects. It is null when the selection had none, and then
        /// activation, deactivation and apply all return at once.
        /// </summary>
        private IGraphicTable m_ipGraphicTable;
        private System.ComponentModel.IContainer components;
        private GTEScaleBarUserControl GteScaleBarUserControl;

        public GTEScaleBarPropertyPage()
        {
            // m_strTitle is not declared here, so it comes from the base page; it gives the page
            // its caption.
            m_strTitle = Resources.GteScaleBarWizardCaption;

            this.InitializeComponent();
        }

        /// <summary>
        /// Returns the first object in the set that is a graphic table with no standard pages and a
        /// scale-bar updater. It returns null for a null or empty set, or when nothing qualifies.
        /// ContainsObject and SetObjects share this one test, so the page only holds a table whose
        /// updater OnActivating can cast safely.
        /// </summary>
        private IGraphicTable GetGraphicTable(ISet ipObjects)
        {
            // Null
            if (ipObjects == null || ipObjects.Count == 0)
            {
                return null;
            }

            // Reset for itteration
            ipObjects.Reset();

            // Get each object in the list.
            object objAny;
            // Next returns null once the set is exhausted, which ends the loop.
            while ((objAny = ipObjects.Next()) != null)
            {
                IGraphicTable ipGraphicTable = objAny as IGraphicTable;
                // IGraphicTable cast ok...
                if (ipGraphicTable != null)
                {
                    IGraphicTableCustom ipGraphicTableCustom = ipGraphicTable as IGraphicTableCustom;

                    // Not standard page and the table updater is the style we want.
                    if (ipGraphicTableCustom != null && ipGraphicTableCustom.StandardPages == gtePropertyPage.gteNone &&
                        ipGraphicTable.TableUpdater is IGTEScaleBarUpdater)
                    {
                        return ipGraphicTable;
                    }
                }
            }

            return null;
        }


        protected override bool ContainsObject(ISet ipObjects)
        {
            return GetGraphicTable(ipObjects) != null;
        }

        protected override void SetObjects(ISet ipObjects)
        {
            m_ipGraphicTable = GetGraphicTable(ipObjects);
        }

        /// <summary>
        /// Attached in OnActivating to both settings objects. Any property edit in the control
        /// marks the page dirty, so the host will later call ApplyChanges.
        /// </summary>
        private void PropertyChanged(object oSender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SetPageDirty(true);
        }

        /// <summary>
        /// Builds the table from the control's current settings, then gives the table a new updater
        /// holding clones. The updater therefore does not share the objects the control keeps
        /// editing.
        /// </summary>
        protected override void ApplyChanges()
        {
            if (m_ipGraphicTable == null)
            {
                return;
            }
            // The updater type conforms so apply the changes.
            GTEScaleBarSettings oGteScaleBarSettings = GteScaleBarUserControl.GteScaleBarSettings;
            GTEScaleBarStyleSettings oGteScaleBarStyleSettings = GteScaleBarUserControl.GteScaleBarStyleSettings;

            // Update the graphic table.
            GTEScaleBarWoker oGteScaleBarWoker = new GTEScaleBarWoker(oGteScaleBarSettings, oGteScaleBarStyleSettings);
            oGteScaleBarWoker.BuildGraphicTable(m_ipGraphicTable);

            // No longer a standard page
            ((IGraphicTableCustom)m_ipGraphicTable).StandardPages = gtePropertyPage.gteNone;

            // Set the update with a clone of the settings...
            m_ipGraphicTable.TableUpdater =
                new GTEScaleBarUpdater((GTEScaleBarSettings)oGteScaleBarSettings.Clone(),
                    (GTEScaleBarStyleSettings)oGteScaleBarStyleSettings.Clone());

            m_ipGraphicTable.Refresh();
        }

        protected override void OnActivating()
        {
            //no need to set up for now
            if (m_ipGraphicTable == null)
            {
                return;
            }
            // Get the updater
            IGTEScaleBarUpdater ipGteScaleBarUpdater = (IGTEScaleBarUpdater)m_ipGraphicTable.TableUpdater;
            // The control edits clones rather than the updater's own settings, so changes reach
            // the table only through ApplyChanges.
            GTEScaleBarSettings oGteScaleBarSettings = (GTEScaleBarSettings)ipGteScaleBarUpdater.GteScaleBarSettings.Clone();
            GTEScaleBarStyleSettings oGteScaleBarStyleSettings =
                (GTEScaleBarStyleSettings)ipGteScaleBarUpdater.GteScaleBarStyleSettings.Clone();
            double dReferenceScale = ((IMxDocument)ArcApplication.Application.Document).FocusMap.ReferenceScale;
            // Initialize the settings.
            GteScaleBarUserControl.SetEnabledColorControls(false);
            GteScaleBarUserControl.InitSettings(oGteScaleBarSettings, oGteScaleBarStyleSettings, dReferenceScale,
                GTEScaleBarUtility.GetScaleBarAlignmentDescriptionList());
            // The handlers are attached after InitSettings, so a property change raised while the
            // control is being filled is not counted as an edit.
            oGteScaleBarSettings.PropertyChanged += PropertyChanged;
            oGteScaleBarStyleSettings.PropertyChanged += PropertyChanged;
        }

        protected override void OnDeactivating()
        {
            //no need to set up for now
            if (m_ipGraphicTable == null)
            {
                return;
            }
            // Removes the handlers added in OnActivating, reaching the settings through the
            // objects the control exposes.
            GteScaleBarUserControl.GteScaleBarSettings.PropertyChanged -= PropertyChanged;
            GteScaleBarUserControl.GteScaleBarStyleSettings.PropertyChanged -= PropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.GteScaleBarUserControl = new GTEScaleBarUserControl();
            this.SuspendLayout();
            // 
            // GteScaleBarUserControl
            // 
            this.GteScaleBarUserControl.Location = new System.Drawing.Point(2, 5);
            // Filled: under Mono a user control scaled by its font keeps the size its parent gave it.
            this.GteScaleBarUserControl.Dock = DockStyle.Fill;
            this.GteScaleBarUserControl.Name = "GteScaleBarUserControl";
            this.GteScaleBarUserControl.Size = new System.Drawing.Size(397, 264);
            this.GteScaleBarUserControl.TabIndex = 2;
            // 
            // GTEScaleBarPropertyPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GteScaleBarUserControl);
            this.Name = "GTEScaleBarPropertyPage";
            this.Size = new System.Drawing.Size(400, 322);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Offers the scale-bar table as a graphic table format. It needs no data sources and has a
    /// dialog, and both creation paths delegate to GTEScaleBarManager.GenerateGraphicTable.
    /// </summary>
    [ComVisible(true)]
    [Guid("8CE071C5-198C-4AD9-AEBB-7EBF5DC29DA9")]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class GTEScaleBarsTableFormat : IGteTableFormat
    {
        /// <summary>
        /// Runs on COM registration. It strips the first 18 characters of the given key so the rest
        /// can be opened under Registry.ClassesRoot, then adds the category subkey beneath
        /// Implemented Categories. Nothing happens if that key cannot be opened.
        /// </summary>
        [ComRegisterFunction]
        [ComVisible(false)]
        private static void RegisterFunction(string sKey)
        {
            string strValue = sKey.Remove(0, 18) + "\\Implemented Categories";
            RegistryKey oKey = Registry.ClassesRoot.OpenSubKey(strValue, true);
            if (oKey != null)
            {
                oKey.CreateSubKey("{D44036CA-0F02-4716-8DA1-96E982B0F0A2}");
            }
        }

        [ComUnregisterFunction]
        [ComVisible(true)]
        private static void UnregisterFunction(string sKey)
        {
            // Builds the same key path as RegisterFunction, so the subkey removed here is the one
            // registration added.
            string strValue = sKey.Remove(0, 18) + "\\Implemented Categories";
            RegistryKey oKey = Registry.ClassesRoot.OpenSubKey(strValue, true);
            if (oKey != null)
            {
                oKey.DeleteSubKey("{D44036CA-0F02-4716-8DA1-96E982B0F0A2}");
            }
        }

        public IGraphicTable CreateTable()
        {
            return GTEScaleBarManager.GenerateGraphicTable(false);
        }

        public string Description
        {
            get { return Resources.GteScaleBarDescription; }
        }

        /// <summary>
        /// Used because HasDialog is true. Unlike CreateTable, it passes true to the manager, and
        /// it does not use the parent window handle.
        /// </summary>
        public IGraphicTable DoModalCreate(int parent)
        {
            return GTEScaleBarManager.GenerateGraphicTable(true);
        }

        public bool HasDialog
        {
            get { return true; }
        }

        public string Name
        {
            get { return Resources.GteScaleBarName; }
        }

        public int Picture
        {
            get
            {
                // Returns a GDI bitmap handle made from the resource bitmap, narrowed to a 32-bit
                // int.
                return (Resources.GteScaleBarFormatBitmap.GetHbitmap()).ToInt32();
            }
        }

        /// <summary>
        /// False matches the updater, whose UpdateDataDefinition adds no sources.
        /// </summary>
        public bool RequiresDataSources
        {
            get { return false; }
        }
    }
}
