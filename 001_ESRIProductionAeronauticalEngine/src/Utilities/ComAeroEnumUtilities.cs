/*
 * Exposes unit-name lookups to COM by passing each call to AeroEnumUtilities, and can also return
 * the full unit text split into words in a BSTR array.
 */
using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("E2389674-DB6E-4B9D-9A77-0646330D293C")]
    public class ComAeroEnumUtilities : IAeroEnumUtilities
    {
        public ComAeroEnumUtilities()
        { 
        }
#region IAeroEnumUtilities Members

public string GetAbbreviationTextFromUnits(esriUnits eUnits)
{
    return AeroEnumUtilities.GetAbbreviationTextFromUnits(eUnits);
}

public string GetFullTextFromUnits(esriUnits eUnits)
{
    return AeroEnumUtilities.GetTextFromUnits(eUnits);
}

public IBSTRArray GetFullTextFromUnitsInArray(esriUnits eUnits)
{
    IBSTRArray pBSTRArray = new BSTRArrayClass();
    string strUnits = AeroEnumUtilities.GetTextFromUnits(eUnits);
    // Splits on single spaces: two words separated by one space give two entries, and two adjacent
    // spaces add an empty entry between them.
    string[] splitString = strUnits.Split(" ".ToCharArray());

    for (int i = 0; i < splitString.Length; i ++)
    {
        pBSTRArray.AddString(splitString.GetValue(i).ToString()); 
    }
    return pBSTRArray;
}
#endregion
    }
}
