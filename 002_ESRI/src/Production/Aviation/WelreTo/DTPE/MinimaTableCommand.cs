/*
 * Builds or rebuilds a minima table graphic on the ArcMap page layout. OnCreate keeps the
 * application and its document, and Enabled allows the command only while the page layout is the
 * active view. OnClick gathers table data from the document's maps and finds any element named
 * "Minima Table", offering to reuse its stored properties. It then shows the properties form,
 * finds the PLANVIEW and SKETCH map frames, and creates the new element while the layout is zoomed
 * to 100 percent. The old table is deleted only after the new one exists, and ZoomLayout and
 * RestoreZoom share the saved zoom through a field, so they must run as a pair.
 */
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Framework;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    /// <summary>
    /// The Guid and ProgId identify this class to COM, and the register functions below add it to
    /// the ArcMap command category through MxCommands.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("EB7D5466-82E4-4626-88BF-C86667615632"), ComVisibleAttribute(true)]
    [ProgId("DTPE.MinimaTableCommand")]
    public class MinimaTableCommand : BaseCommand
    {
        private IApplication m_ipApp;
        /// <summary>
        /// Stays null when the hook is not an application or its document is not an IMxDocument,
        /// which keeps Enabled false and makes OnClick return at once.
        /// </summary>
        private IMxDocument m_ipMxDoc;

        //saves the zoom of the page layout when zooming into it
        private double m_dSavedZoom;
        /// <summary>
        /// Percent the layout is forced to while the table element is built.
        /// </summary>
        private const int m_c_iZoom = 100;

        public MinimaTableCommand()
        {
            try
            {
                base.m_category = DTPEResources.MTCategory;
                base.m_caption = DTPEResources.MTCaption;
                base.m_message = DTPEResources.MTCaption;
                base.m_toolTip = DTPEResources.MTCaption;
                base.m_name = DTPEResources.MTName;

                // The icon comes from an embedded manifest resource; if it cannot be loaded, the
                // exception is reported by the catch below and construction continues.
                m_bitmap = new System.Drawing.Bitmap(this.GetType().Assembly.GetManifestResourceStream(StringConstants.IconPath));

                // Zero means no zoom has been saved, which RestoreZoom treats as nothing to
                // restore.
                m_dSavedZoom = 0;
            }
            catch(Exception e)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

        #region COM REggistration

        /// <summary>
        /// Required method for ArcGIS Component Category registration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        [ComRegisterFunction(), ComVisible(false)]
        private static void RegisterFunction(string sRegKey)
        {
            MxCommands.Register(sRegKey);
        }

        /// <summary>
        /// Required method for ArcGIS Component Category unregistration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        [ComUnregisterFunction(), ComVisible(false)]
        private static void UnregisterFunction(string sRegKey)
        {
            MxCommands.Unregister(sRegKey);
        }

        #endregion

        public override void OnCreate(object oHook)
        {
            try
            {
                // Any other hook type leaves both fields null, so the command stays disabled.
                m_ipApp = oHook as IApplication;
                if (m_ipApp == null)
                    return;

                //Disable if it is not ArcMap
                m_ipMxDoc = m_ipApp.Document as IMxDocument;

            }
            catch (Exception e)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

        public override bool Enabled
        {
            get
            {
                try
                {
                    if (m_ipMxDoc == null)
                        return false;

                    // Compares the active view with the page layout's view interface, so the
                    // command is off in data view.
                    bool bEnabled = m_ipMxDoc.ActiveView == (m_ipMxDoc.PageLayout as IActiveView);
                    return bEnabled;
                }
                catch (Exception e)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, e);
                }

                return false;
            }
        }

        public override void OnClick()
        {
            IMapDocument ipMapDoc = m_ipApp.Document as IMapDocument;
            // Without an ArcMap document there is nothing to draw on, so the click does nothing.
            if (m_ipMxDoc == null)
                return;

            try
            {
                //get the data
                MinimaTableData sData = MinimaTableDataFactory.GetData(m_ipMxDoc.Maps);

                IPCatEnvironment ipEnv = AeroReferenceUtilities.PCatEnvironment;
                
                //get PL path
                string sPLPath = "";
                // Any failure reading the focus map's parent product path aborts with a message,
                // before the layout is changed.
                try
                {
                    IPCatInstance ipPCatInstance = ipEnv.FocusMapPCatInstance;
                    sPLPath = ipPCatInstance.ParentProduct.PCatID.Path;
                }
                catch(Exception)
                {
                    MessageBox.Show(DTPEResources.MTMissingPL, DTPEResources.MTErrorTitle);
                    return;
                }

                IScreenDisplay ipScreenDisplay = m_ipMxDoc.ActiveView.ScreenDisplay;
                IDisplay ipDisplay = ipScreenDisplay;

                IGraphicsContainer ipGraphicsContainer = m_ipMxDoc.PageLayout as IGraphicsContainer;

                IPropertySet ipExistingPS = null;

                //check if there is an existing minima table
                IElement ipExistingElem = FindExistingElement(ipGraphicsContainer);
                // Answering Yes seeds the dialog with the old table's custom property set;
                // answering No cancels the whole command.
                if (ipExistingElem != null)
                {
                    DialogResult dlgRes = MessageBox.Show(DTPEResources.MTExistingTablePrompt, DTPEResources.MTExistingTitle, MessageBoxButtons.YesNo);
                    if (dlgRes == DialogResult.Yes)
                    {
                        IElementProperties ipElemProp = ipExistingElem as IElementProperties;
                        ipExistingPS = ipElemProp.CustomProperty as IPropertySet;
                    }
                    else
                        return;
                }

                //create a dlg
                MinimaTableProperties sInitProps = null;
                // If the old element's CustomProperty is not an IPropertySet, ipExistingPS stays
                // null and the defaults below are used.
                if (ipExistingPS != null)
                {
                    sInitProps = new MinimaTableProperties(ipExistingPS);
                }
                else
                {
                    sInitProps = new MinimaTableProperties(null, null, "", false);
                }

                MinimaTableForm frmTableProp = new MinimaTableForm(sData, sInitProps);
                DialogResult dRes = frmTableProp.ShowDialog();
                // Cancelling the form leaves the layout untouched.
                if (dRes != DialogResult.OK)
                    return;

                // The override flag is inverted into the data: a checked override sets Copter to
                // false, otherwise Copter is true.
                if (frmTableProp.MinimaProperties.CopterOverride == true)
                {
                    sData.Copter = false;
                }
                else
                {
                    sData.Copter = true;
                }

                //get all the elements in the mappings
                ipGraphicsContainer.Reset();
                IElement ipElem = ipGraphicsContainer.Next();

                IMapFrame ipPlan = null;
                IMapFrame ipSketch = null;
                // Frame names are compared case-insensitively; if several frames share a name, the
                // last one found wins.
                while (ipElem != null)
                {
                    if (ipElem is IMapFrame)
                    {
                        IElementProperties ipElementProperty = ipElem as IElementProperties;
                        //get mappings for LOS and approach minima extents
                        if (ipElementProperty.Name.ToUpper() == "PLANVIEW".ToUpper())
                        {
                            ipPlan = ipElem as IMapFrame;
                        }
                        if (ipElementProperty.Name.ToUpper() == "SKETCH".ToUpper())
                        {
                            ipSketch = ipElem as IMapFrame;
                        }
                    }

                    ipElem = ipGraphicsContainer.Next();
                }

                // Only the plan view frame is required; ipSketch may still be null and is passed
                // on as such.
                if (ipPlan == null)
                {
                    MessageBox.Show(DTPEResources.MTNoPlanView, DTPEResources.MTErrorTitle);
                    return;
                }

                //zoom in to the view will help wih font size
                ZoomLayout(m_ipMxDoc.PageLayout);

                //create the element
                MinimaTableElementCreator sCreator = new MinimaTableElementCreator(ipGraphicsContainer, ipDisplay);

                bool bNorthIsTooSmall = false;

                // The element is built while the layout sits at 100 percent, between ZoomLayout
                // and the RestoreZoom call below.
                IElement ipMinimaElement =
                    sCreator.CreateElement(ipPlan, ipSketch, sData, frmTableProp.MinimaProperties, out bNorthIsTooSmall);

                RestoreZoom(m_ipMxDoc.PageLayout);

                // Because deletion happens only after this check, a failed creation leaves any
                // previous table in place.
                if (ipMinimaElement == null)
                {
                    MessageBox.Show(DTPEResources.MTCouldNotCreate, DTPEResources.MTErrorTitle);
                    return;
                }

                //get rid of the old minima element
                DeleteExistingElements(ipGraphicsContainer);
                // The old tables are removed first so only one element named "Minima Table"
                // remains; the new one is added with a z-order of 0.
                ipGraphicsContainer.AddElement(ipMinimaElement, 0);

                m_ipMxDoc.ActiveView.Refresh();

                // The path is empty only if no product path was read, so registration is skipped
                // in that case.
                if (!string.IsNullOrEmpty(sPLPath))
                {
                    sData.RegisterWithElementCatalog(sPLPath);
                }
            }
            catch(Exception e)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

        /// <summary>
        /// looks for an exisitng minima table. Uses 'Minima Table' as name of minima element
        /// </summary>
        /// <param name="ipContainer">container to search elements from</param>
        /// <returns>found element, null otherwise</returns>
        private IElement FindExistingElement(IGraphicsContainer ipContainer)
        {
            // Returns the first element whose name matches "Minima Table" case-insensitively; when
            // Next runs out it returns null, so the loop ends with null.
            try
            {
                ipContainer.Reset();
                IElement ipFoundElem = ipContainer.Next();
                while (ipFoundElem != null)
                {
                    IElementProperties ipElemProps = ipFoundElem as IElementProperties;
                    if (ipElemProps.Name.ToUpper() == "Minima Table".ToUpper())
                    {
                        break;
                    }
                    ipFoundElem = ipContainer.Next();
                }

                return ipFoundElem;
            }
            catch(Exception e)
            {
                // Any exception during the scan is reported and yields null, which OnClick treats
                // as no existing table.
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
            return null;
        }

        /// <summary>
        /// deletes existing elements in the container that are named 'Minima Table'.
        /// </summary>
        /// <param name="ipContainer">container to search from</param>
        private void DeleteExistingElements(IGraphicsContainer ipContainer)
        {
            try
            {
                // Matches are collected first and deleted afterwards, so the container is not
                // changed while Next is walking it.
                List<IElement> deleteList = new List<IElement>();

                ipContainer.Reset();
                for (IElement ipElem = ipContainer.Next(); ipElem != null; ipElem = ipContainer.Next())
                {
                    IElementProperties ipElementProps = ipElem as IElementProperties;
                    // Elements without IElementProperties are skipped, and every name match is
                    // deleted, not just the first.
                    if(ipElementProps != null && ipElementProps.Name.ToUpper() == "Minima Table".ToUpper())
                    {
                         deleteList.Add(ipElem);
                    }
                }

                foreach(IElement ipDelElem in deleteList)
                {
                    ipContainer.DeleteElement(ipDelElem);
                }

                // Leaves the container's cursor at the start for the next caller.
                ipContainer.Reset();
            }
            catch(Exception e)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

        /// <summary>
        /// saves the current zoom value and then sets the zoom to 100 percent.
        /// </summary>
        /// <param name="ipPageLayout">page layout to zoom into</param>
        private void ZoomLayout(IPageLayout ipPageLayout)
        {
            try
            {
                // Stores the current zoom before forcing 100 percent, so RestoreZoom can return to
                // it; if this throws, the field keeps its earlier value.
                m_dSavedZoom = ipPageLayout.ZoomPercent;
                ipPageLayout.ZoomToPercent(m_c_iZoom);
            }
            catch (Exception e)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

        /// <summary>
        /// Restores the saved zoom value, if one was saved
        /// </summary>
        /// <param name="ipPageLayout">page layout</param>
        private void RestoreZoom(IPageLayout ipPageLayout)
        {
            try
            {
                // Zero means ZoomLayout never stored a value, so the layout is left as it is.
                if (m_dSavedZoom != 0)
                {
                    // The saved percent is truncated to an integer, so a saved 87.6 comes back as
                    // 87.
                    ipPageLayout.ZoomToPercent((int)m_dSavedZoom);
                }
            }
            catch(Exception e)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, e);
            }
        }

    }
}
