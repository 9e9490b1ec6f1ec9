/*
 * Declares COM-visible product library helpers: reading info and geometry info for a set of map
 * IDs into property sets, and migrating the info from one workspace to another.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Reads and migrates product library information.
    /// </summary>
    [ComVisible(true)]
    [Guid("F9CBB259-5054-49B9-BEA8-27A8135742F8")]
    public interface IProductLibraryInfoUtility
    {
        /// <summary>
        /// The two populate methods differ in input: this one takes a workspace path string and an
        /// IBSTRArray of IDs, the other a workspace and an IStringArray.
        /// </summary>
        IPropertySet PopulateProductLibraryInfo(string strProductLibraryWorkspace, IBSTRArray ipMapIDs);
        string MigrateProductLibraryInfo(IWorkspace ipProductLibraryWorkspace, IWorkspace ipDestinationWorkspace);
        IPropertySet PopulateProductLibraryGeometryInfo(IWorkspace ipProductLibraryWorkspace, IStringArray ipMapIDs);
    }
}

