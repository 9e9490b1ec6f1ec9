// Stand-in for the host's StandaloneTable coclass (carto): a table shown in a map.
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

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("79A113EF-14B8-495B-B2F5-8FACA9EE9463")]
    public class StandaloneTableClass : IStandaloneTable, ITableDefinition
    {
        public string DefinitionExpression { get; set; } = "";


        private string m_name;
        public ITable Table { get; set; }
        public string Name { get { return m_name ?? (Table == null ? "" : ((IDataset)Table).Name); } set { m_name = value; } }
    }
}
