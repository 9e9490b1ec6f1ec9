/*
 * Declares a COM-visible record of how one navaid subtype appears in an ancillary information box.
 */
using System.Runtime.InteropServices;
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using System.Text;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// The order of the navaid components of an ancillary information box.
    /// </summary>
    [ComVisible(true)]
    [Guid("C17E2767-CF06-4FDD-9D56-103E0CBE4397")]
    public interface IAeroAncillaryNavaidComponentOrder
    {
        /// <summary>
        /// A subtype is named both by its code and by its name.
        /// </summary>
        int SubTypeCode { get; set; }
        string SubTypeName { get; set; }
        string DisplayName { get; set; }
        bool ShowChannel { get; set; }
        bool NamePrefix { get; set; }
        int Order { get; set; }
        /// <summary>
        /// The label is built from an ident, a frequency as a double, a channel string and an
        /// integer voice code.
        /// </summary>
        string GetLabel(string sIdent, double dFrequency, string sChannel, int iVoice_Code);
    }
}

