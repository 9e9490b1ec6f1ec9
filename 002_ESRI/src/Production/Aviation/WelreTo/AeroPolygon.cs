/*
 * Holds a center point, a from point, a to point, a shape string and a radius as settable
 * properties, with no behavior of its own. Any meaning of these values comes from the code that
 * fills and reads them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;


using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;




namespace ESRI.Production.Aviation.WelreTo
{
	/// <summary>
	/// Summary description for AeroPolygon.
	/// </summary>
    /// 
     [Guid("834B9E57-872D-4CD9-8424-55F29D80B759")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AeroPolygon
    {


        public IPoint CntrPoint { get; set; }


        public IPoint FromPoint { get; set; }

        public IPoint ToPoint { get; set; }
        

        public string Shape { get; set; }


        public double Radius { get; set; }
        
    }
}
