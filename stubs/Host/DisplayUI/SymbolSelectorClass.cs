// Stand-in for the host's SymbolSelector coclass (DisplayUI): holds the symbols given; the selector dialog is not
// shown (no one is there to choose), so a selection ends as cancelled and the symbols stay as they were.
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
using ESRI.ArcGIS.DisplayUI;

namespace ESRI.ArcGIS.DisplayUI
{
    [System.Runtime.InteropServices.Guid("1117ABD5-D375-41DF-ACF2-8E8E1AACA1EB")]
    public class SymbolSelectorClass : ISymbolSelector
    {

        private readonly List<ISymbol> m_symbols = new List<ISymbol>();
        public void AddSymbol(ISymbol Symbol) { m_symbols.Add(Symbol); }
        public bool SelectSymbol(int hWnd) { return false; }
        public ISymbol GetSymbolAt(int Index) { return m_symbols[Index]; }
    }
}
