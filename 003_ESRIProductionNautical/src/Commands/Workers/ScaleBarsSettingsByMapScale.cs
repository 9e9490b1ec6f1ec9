/*
 * Pairs a map scale with the list of scale bar settings used at it.
 */
using System.Collections.Generic;




namespace ESRI.Production.Nautical.Commands.Workers
{
    public struct ScaleBarsSettingsByMapScale
    {
        public double MapScale { get; set; }
        public List<ScaleBarSettings> ScaleBarsSettings { get; set; }
    }
}
