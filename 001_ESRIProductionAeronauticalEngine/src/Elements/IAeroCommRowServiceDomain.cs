/*
 * Declares the COM-visible contract for one service domain of a communication row. The domain has
 * a name, a value, display flags, free text and an order, and gives the text it shows for a given
 * service name.
 */
using System.Runtime.InteropServices;
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// The service domain values of a communication row.
    /// </summary>
    [ComVisible(true)]
    [Guid("F450FD97-0A4A-43C7-AF80-AB4980696B96")]
    public interface IAeroCommRowServiceDomain
    {
        string Name { get; set; }
        string Value { get; set; }
        bool UsesName { get; set; }
        bool NamePrefix { get; set; }
        string FreeText { get; set; }
        int Order { get; set; }
        string GetDisplayText(string sServiceName);
    }
}

