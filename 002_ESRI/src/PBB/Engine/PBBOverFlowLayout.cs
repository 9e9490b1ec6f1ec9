using System.Linq;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;

namespace PBB.Engine
{
    /// <summary>
    /// Major sections of the PBB may have overflow text and therfore overflow text layouts.  This
    /// abstraction provides insight in the way the layouts differ from base PBB layouts.
    /// </summary>
    public abstract class PBBOverflowLayout : PBBLayout
    {
        public PBBOverflowLayout(PBBData data, PBBPersistedProperties properties, IDisplay display)
            : base(data, properties, display)
        {

        }

        /// <summary>
        /// Takes no height. An implementation may return null when there is no overflow to place.
        /// </summary>
        public abstract IElement GetPlanViewElement(double top, double left, double width);
    }
}
