/*
 * Inserts scale bars into the page layout of the current ArcMap document, using settings keyed by
 * map scale. A click first checks that the focus map's scale can be read. It then creates the
 * worker and deserializes the settings list on first use, reusing both on later clicks, and passes
 * them with the page layout to the worker. The command is enabled only while the layout view is
 * active.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ArcMapUI;
using System.Windows.Forms;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Commands.Workers;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Commands
{
    [Guid("A7274265-C444-49C9-8B65-C9E9010C6508")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.ScaleBarCommand")]
    [ComVisible(true)]
    public sealed class ScaleBarCommand : PLTSBaseMxCommand
    {
        private ScaleBarWorker m_scaleBarWorker = null;
        private List<ScaleBarsSettingsByMapScale> m_scaleBarsSettingsByMapScaleSet = null;

        public ScaleBarCommand() : 
            base(string.Empty, ESRI.Production.Nautical.Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_name = "NauticalCartography_InsertScaleBar";
            m_caption = Resources.ScaleBarCommandCaption;
            m_message = Resources.ScaleBarCommandMessage;
            m_toolTip = Resources.ScaleBarCommandToolTip;
            m_category = Resources.NauticalCartographyComponentCategory;
            m_bitmap = Resources.InsertingScaleBarsBitmap;
            m_helpFile = Resources.HelpFileName;
        }

        public override void OnClick()
        {
            try
            {
                // The value is read only to test that a scale exists; if reading it throws, the
                // user is told the map scale isn't set and nothing is inserted.
                double scale = ((IMxDocument)Application.Document).FocusMap.MapScale;
            }
            catch
            {
                MessageBox.Show(Resources.ErrorMapScaleIsNotSetMessage, Resources.ErrorMapScaleIsNotSetCaption);
                return;
            }

            if (m_scaleBarWorker == null)
            {
                m_scaleBarWorker = new ScaleBarWorker();
            }

            // The settings are deserialized on the first click and kept in this field for every
            // later click.
            if (m_scaleBarsSettingsByMapScaleSet == null)
            {
                m_scaleBarsSettingsByMapScaleSet = GetScaleBarsSettingsByMapScaleSet();
            }

            m_scaleBarWorker.Run(m_scaleBarsSettingsByMapScaleSet, ((IMxDocument)Application.Document).PageLayout);
        }
        /// <summary>
        /// Gets the scale bar settings from the XML resource.
        /// </summary>
        /// <returns></returns>
        private List<ScaleBarsSettingsByMapScale> GetScaleBarsSettingsByMapScaleSet()
        {
            // The resource string holds XML that the serializer maps onto a list of settings by
            // map scale; malformed XML makes Deserialize throw, and this method doesn't catch it.
            System.IO.StringReader oStringReader = new System.IO.StringReader(Resources.ScaleBarsSettings);
            System.Xml.Serialization.XmlSerializer oSerializer = new System.Xml.Serialization.XmlSerializer(typeof(List<ScaleBarsSettingsByMapScale>));
            List<ScaleBarsSettingsByMapScale> oScaleBarsSettingsByMapScaleSet = (List<ScaleBarsSettingsByMapScale>)oSerializer.Deserialize(oStringReader);
            oStringReader.Close();

            return oScaleBarsSettingsByMapScaleSet;
        }
        #region Overriden Class Methods

        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }

                // True only when the active view is a page layout, the object the worker is given
                // in OnClick.
                return ((IMxDocument)Application.Document).ActiveView is ESRI.ArcGIS.Carto.IPageLayout;
            }
        }
        #endregion
    }
}
