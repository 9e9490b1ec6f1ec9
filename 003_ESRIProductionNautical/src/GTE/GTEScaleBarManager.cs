/*
 * Chooses scale bar settings for the focus map's reference scale, optionally lets the user review
 * them in a wizard, and builds a graphic table from them. The chosen settings and the style
 * settings go to the wizard, then to the worker that fills the table, and clones of both go to the
 * table's updater. Each early exit returns null.
 */
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
using ESRI.Production.Nautical.Properties;
using ESRI.Production.Desktop;

namespace ESRI.Production.Nautical.GTE
{
    /// <summary>
    /// Manages GTE Scale bar flow, decides what to show, to whom, when and how.
    /// </summary>
    class GTEScaleBarManager
    {
        /// <summary>
        /// Generates GTE graphic table based on applied template
        /// </summary>
        /// <param name="blnShowWizard"></param>
        /// <returns></returns>
        public static IGraphicTable GenerateGraphicTable(bool blnShowWizard)
        {
            double dReferenceScale;
            try
            {
                // Any exception while reading the scales shows an error message and returns null
                // before any settings are loaded.
                dReferenceScale = ((IMxDocument)ArcApplication.Application.Document).FocusMap.ReferenceScale;
                double dMapScale = ((IMxDocument)ArcApplication.Application.Document).FocusMap.MapScale;
            }
            catch
            {
                MessageBox.Show(Nautical.Properties.Resources.ErrorMapScaleIsNotSetMessage, Nautical.Properties.Resources.GteScaleBarName);
                return null;
            }
            var scaleBars = GTEScaleBarUtility.GetScaleBarSettingsSet();

            // order scale bar settings list by scale value
            scaleBars.Sort((x, y) => x.m_intScale.CompareTo(y.m_intScale));

            // The settings are sorted by ascending scale, so this takes the first one whose scale
            // exceeds the reference scale and falls back to the largest. For scales 10000, 50000
            // and 100000, a reference scale of 25000 picks 50000, and 200000 picks 100000.
            var scaleBarSettings = scaleBars.FirstOrDefault(settings => settings.m_intScale > dReferenceScale) ??
                                   scaleBars.LastOrDefault();
            
            // This is reached only with an empty settings set, which leaves nothing to build from.
            if (scaleBarSettings == null)
            {
                return null;
            }
            var scaleBarStyleSettings = GTEScaleBarUtility.GetGteScaleBarStyleSettings();

            if (blnShowWizard)
            {
                // A blank unit caption is filled with the upper-cased full name of the line unit
                // that matches the settings' units, before the wizard shows it.
                if (string.IsNullOrEmpty(scaleBarSettings.UnitCaption))
                {
                    scaleBarSettings.UnitCaption =
                        UnitWrapper.GetLineUnit().FirstOrDefault(uw => uw.Unit == scaleBarSettings.Units).FullName.ToUpper();
                }
                var scaleBarWizard = new GTEScaleBarsWizard(
                    scaleBarSettings,
                    scaleBarStyleSettings,
                    dReferenceScale,
                    GTEScaleBarUtility.GetScaleBarAlignmentDescriptionList());
                if (scaleBarWizard.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
            }
            GTEScaleBarWoker barWoker = new GTEScaleBarWoker(scaleBarSettings, scaleBarStyleSettings);
            IGraphicTable graphicTable = new GraphicTableClass();
            barWoker.BuildGraphicTable(graphicTable);
            ((IGraphicTableCustom)graphicTable).StandardPages = gtePropertyPage.gteNone;
            // The updater gets clones, not the objects the worker used to build the table.
            graphicTable.TableUpdater = new GTEScaleBarUpdater((GTEScaleBarSettings)scaleBarSettings.Clone(), (GTEScaleBarStyleSettings)scaleBarStyleSettings.Clone());
            return graphicTable;
        }
    }
}
