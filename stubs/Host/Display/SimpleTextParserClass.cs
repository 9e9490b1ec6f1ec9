// Stand-in for the host's SimpleTextParser coclass (display): plain text has no formatting tags; Next hands the text to
// the text symbol.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Editor;
using stdole;

namespace ESRI.ArcGIS.Display
{
    [System.Runtime.InteropServices.Guid("97FD63CF-C3F7-4D01-AD4B-2F000A455013")]
    public class SimpleTextParserClass : ITextParser
    {

        public ITextSymbol TextSymbol { get; set; }
        public string Text { get; set; }
        public void HasTags(bool hasTags) { }
        public void Reset() { }
        public void Next() { if (TextSymbol != null) TextSymbol.Text = Text; }
    }
}
