/*
 * Bundles a selection set with the SUA type and flight level it belongs to, so the three travel
 * together; all are set once in the constructor and are read-only afterwards.
 */
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    internal class SUAType
    {
        public ISelectionSet Selection { get; private set; }
        public aeroSUAType Type { get; private set; }
        public aeroSUAFlightLevel Level { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ipSelection"></param>
        /// <param name="eType"></param>
        /// <param name="eLevel"></param>
        public SUAType(ISelectionSet ipSelection, aeroSUAType eType, aeroSUAFlightLevel eLevel)
        {
            this.Selection = ipSelection;
            this.Type = eType;
            this.Level = eLevel;
        }
    }
}
