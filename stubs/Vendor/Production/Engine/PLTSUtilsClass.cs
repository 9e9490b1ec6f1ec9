// Stand-in for the vendor framework's PLTSUtils coclass: helpers over rows, tables, workspaces, maps and geometries,
// handed on to the host's geodatabase, carto and geometry stand-ins.
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class PLTSUtilsClass : IPLTSUtils
    {
        private static object FindValue(IRow ipRow, string sFieldName, bool bRaiseError)
        {
            int iField = ipRow.Fields.FindField(sFieldName);
            if (iField < 0)
            {
                if (bRaiseError)
                    throw new ArgumentException("Field " + sFieldName + " not found.");
                return null;
            }
            object value = ipRow.get_Value(iField);
            return value is DBNull ? null : value;
        }

        public string Row_FindValueBSTR(IRow ipRow, string sFieldName, bool bRaiseError)
        {
            object value = FindValue(ipRow, sFieldName, bRaiseError);
            return value == null ? "" : Convert.ToString(value);
        }

        public double Row_FindValueDOUBLE(IRow ipRow, string sFieldName, bool bRaiseError)
        {
            object value = FindValue(ipRow, sFieldName, bRaiseError);
            return value == null ? 0 : Convert.ToDouble(value);
        }

        public int Row_FindValueLONG(IRow ipRow, string sFieldName, bool bRaiseError)
        {
            object value = FindValue(ipRow, sFieldName, bRaiseError);
            return value == null ? 0 : Convert.ToInt32(value);
        }

        public short Row_FindValueSHORT(IRow ipRow, string sFieldName, bool bRaiseError)
        {
            object value = FindValue(ipRow, sFieldName, bRaiseError);
            return value == null ? (short)0 : Convert.ToInt16(value);
        }

        public object Row_FindValueVARIANT(IRow ipRow, string sFieldName)
        {
            int iField = ipRow.Fields.FindField(sFieldName);
            return iField < 0 ? null : ipRow.get_Value(iField);
        }

        private static void ParseName(ITable ipTable, out string sDatabase, out string sOwner, out string sName)
        {
            IDataset ipDataset = (IDataset)ipTable;
            ISQLSyntax ipSyntax = ipDataset.Workspace as ISQLSyntax;
            if (ipSyntax != null)
            {
                ipSyntax.ParseTableName(ipDataset.Name, out sDatabase, out sOwner, out sName);
                return;
            }
            string[] parts = ipDataset.Name.Split('.');
            sName = parts[parts.Length - 1];
            sOwner = parts.Length > 1 ? parts[parts.Length - 2] : "";
            sDatabase = parts.Length > 2 ? parts[parts.Length - 3] : "";
        }

        public string Table_GetDatabase(ITable ipTable) { string d, o, n; ParseName(ipTable, out d, out o, out n); return d; }
        public string Table_GetOwner(ITable ipTable) { string d, o, n; ParseName(ipTable, out d, out o, out n); return o; }
        public string Table_GetName(ITable ipTable) { string d, o, n; ParseName(ipTable, out d, out o, out n); return n; }

        /// <summary>The named table of the same workspace (and owner) as the given one.</summary>
        public ITable Table_GetTableFromTable(ITable ipTable, string sTableName)
        {
            string d, o, n;
            ParseName(ipTable, out d, out o, out n);
            IWorkspace ipWorkspace = ((IDataset)ipTable).Workspace;
            ISQLSyntax ipSyntax = ipWorkspace as ISQLSyntax;
            string sQualified = ipSyntax != null ? ipSyntax.QualifyTableName(d, o, sTableName) : sTableName;
            return ((IFeatureWorkspace)ipWorkspace).OpenTable(sQualified);
        }

        /// <summary>Tables of the store can be edited unless their workspace is read-only (none is).</summary>
        public bool Table_IsEditable(ITable ipTable)
        {
            return ipTable != null;
        }

        public bool Workspace_DatasetExists(IWorkspace ipWorkspace, string sName)
        {
            IWorkspace2 ipWorkspace2 = (IWorkspace2)ipWorkspace;
            foreach (esriDatasetType eType in new[] { esriDatasetType.esriDTTable, esriDatasetType.esriDTFeatureClass, esriDatasetType.esriDTFeatureDataset, esriDatasetType.esriDTRelationshipClass })
                if (ipWorkspace2.get_NameExists(eType, sName))
                    return true;
            return false;
        }

        public string Workspace_FindQualifiedDatasetName(IWorkspace ipWorkspace, esriDatasetType eType, string sName)
        {
            IEnumDatasetName ipNames = ipWorkspace.get_DatasetNames(eType);
            IDatasetName ipName;
            while ((ipName = ipNames.Next()) != null)
            {
                string[] parts = ipName.Name.Split('.');
                if (string.Equals(parts[parts.Length - 1], sName, StringComparison.OrdinalIgnoreCase))
                    return ipName.Name;
            }
            return "";
        }

        /// <summary>The database's current time (the store's is the machine's clock).</summary>
        public string Workspace_GetTime(IWorkspace ipWorkspace)
        {
            return DateTime.Now.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        public bool Workspace_IsWorkspaceEqual(IWorkspace ipWorkspace1, IWorkspace ipWorkspace2)
        {
            if (ipWorkspace1 == null || ipWorkspace2 == null)
                return ipWorkspace1 == ipWorkspace2;
            return ipWorkspace1 == ipWorkspace2 || string.Equals(ipWorkspace1.PathName, ipWorkspace2.PathName, StringComparison.OrdinalIgnoreCase);
        }

        public ITable Workspace_OpenTable(IWorkspace ipWorkspace, string sName)
        {
            return ((IFeatureWorkspace)ipWorkspace).OpenTable(sName);
        }

        public IFeatureClass Workspace_OpenFeatureClass(IWorkspace ipWorkspace, string sName)
        {
            return ((IFeatureWorkspace)ipWorkspace).OpenFeatureClass(sName);
        }

        public bool Workspace_TableExists(IFeatureWorkspace ipFeatureWorkspace, string sName)
        {
            IWorkspace2 ipWorkspace2 = (IWorkspace2)ipFeatureWorkspace;
            return ipWorkspace2.get_NameExists(esriDatasetType.esriDTTable, sName) || ipWorkspace2.get_NameExists(esriDatasetType.esriDTFeatureClass, sName);
        }

        /// <summary>The store grants every privilege.</summary>
        public bool DatasetName_CheckPrivileges(string sDatasetName, int lPrivilege)
        {
            return true;
        }

        /// <summary>A feature dataset holding a topology whose classes are registered as versioned (the store
        /// registers a dataset's classes, not the dataset).</summary>
        public bool Dataset_HasVersionedTopology(IDataset ipDataset)
        {
            GdbFeatureDataset ipFeatureDataset = ipDataset as GdbFeatureDataset;
            if (ipFeatureDataset == null || ipFeatureDataset.Def.Topologies.Count == 0)
                return false;
            IEnumDataset ipSubsets = ipDataset.Subsets;
            for (IDataset ipSubset = ipSubsets.Next(); ipSubset != null; ipSubset = ipSubsets.Next())
            {
                IVersionedObject ipVersioned = ipSubset as IVersionedObject;
                if (ipVersioned != null && !ipVersioned.IsRegisteredAsVersioned)
                    return false;
            }
            return true;
        }

        public bool FeatureClass_IsZAware(IFeatureClass ipFeatureClass)
        {
            int iShape = ipFeatureClass.Fields.FindField(ipFeatureClass.ShapeFieldName);
            return iShape >= 0 && ipFeatureClass.Fields.get_Field(iShape).GeometryDef.HasZ;
        }

        public void Geometry_MakeZAware(IGeometry ipGeometry, bool bZAware)
        {
            IZAware ipZAware = ipGeometry as IZAware;
            if (ipZAware != null)
                ipZAware.ZAware = bZAware;
        }

        public string GetDirectoryPath(productionDirectoryPath eDirectory)
        {
            return ResourceUtilities.GetDirectoryPath(eDirectory);
        }

        public ILayer Map_GetLayerFromName(IMap ipMap, string sLayerName, bool bSearchGroups)
        {
            for (int i = 0; i < ipMap.LayerCount; i++)
            {
                ILayer ipLayer = FindLayer(ipMap.get_Layer(i), sLayerName, bSearchGroups);
                if (ipLayer != null)
                    return ipLayer;
            }
            return null;
        }

        private static ILayer FindLayer(ILayer ipLayer, string sLayerName, bool bSearchGroups)
        {
            if (string.Equals(ipLayer.Name, sLayerName, StringComparison.OrdinalIgnoreCase))
                return ipLayer;
            ICompositeLayer ipComposite = ipLayer as ICompositeLayer;
            if (bSearchGroups && ipComposite != null)
                for (int i = 0; i < ipComposite.Count; i++)
                {
                    ILayer ipFound = FindLayer(ipComposite.get_Layer(i), sLayerName, true);
                    if (ipFound != null)
                        return ipFound;
                }
            return null;
        }

        /// <summary>A length of paper in meters, in the page's units.</summary>
        public double MetersToPage(double dMeters, IPage ipPage)
        {
            return SystemUtilities.Units_ConvertUnits(dMeters, ESRI.ArcGIS.esriSystem.esriUnits.esriMeters, ipPage.Units);
        }

        public double DegreesToRadians(double dDegrees) { return MathUtilities.DegreesToRadians(dDegrees); }
        public string DatasetName_GetUnqualifiedName(IDatasetName ipDatasetName) { return GeodatabaseUtilities.DatasetName_GetUnqualifiedName(ipDatasetName); }
        public IRgbColor Color_BuildRGB(int iRed, int iGreen, int iBlue) { return DisplayUtilities.Color_BuildRGB(iRed, iGreen, iBlue); }
        public ICmykColor Color_BuildCMYK(int iCyan, int iMagenta, int iYellow, int iBlack) { return DisplayUtilities.Color_BuildCMYK(iCyan, iMagenta, iYellow, iBlack); }
        public ILineSymbol Symbol_BuildLineSymbol(double dWidth, esriSimpleLineStyle eStyle, int iRed, int iGreen, int iBlue) { return DisplayUtilities.Symbol_BuildLineSymbol(dWidth, eStyle, iRed, iGreen, iBlue); }
        public IFillSymbol Symbol_BuildFillSymbol(ILineSymbol ipOutline, esriSimpleFillStyle eStyle, int iRed, int iGreen, int iBlue) { return DisplayUtilities.Symbol_BuildFillSymbol(ipOutline, eStyle, iRed, iGreen, iBlue); }
        public ISimpleMarkerSymbol Symbol_BuildMarkerSymbol(double dSize, esriSimpleMarkerStyle eStyle, int iRed, int iGreen, int iBlue) { return DisplayUtilities.Symbol_BuildMarkerSymbol(dSize, eStyle, iRed, iGreen, iBlue); }
        public IPolygon Polygon_BuildPolygon(double dX, double dY, double dWidth, double dHeight) { return GeometryUtilities.Polygon_BuildPolygon(dX, dY, dWidth, dHeight); }
        public IPolygon Envelope_GetPolygon(IEnvelope ipEnvelope) { return GeometryUtilities.Envelope_GetPolygon(ipEnvelope); }
        public ITextElement Element_BuildTextElement(IPoint ipPoint, ITextSymbol ipTextSymbol, string sText, double dAngle) { return CartoUtilities.Element_BuildTextElement(ipPoint, ipTextSymbol, sText, dAngle); }
        public IFillShapeElement Element_BuildPolygonElement(IPolygon ipPolygon, IFillSymbol ipFillSymbol) { return CartoUtilities.Element_BuildPolygonElement(ipPolygon, ipFillSymbol); }
        public IEnvelope Element_GetTextElementEnvelope(ITextElement ipTextElement, IDisplay ipDisplay) { return MapUtilities.GetTextBounds(ipTextElement, ipDisplay); }
        public IFeatureLayer Map_GetFeatureLayer(IMap ipMap, string sLayerName, esriGeometryType eGeometryType, bool bSelectableOnly) { return CartoUtilities.Map_GetFeatureLayer(ipMap, sLayerName, eGeometryType, bSelectableOnly); }
        public IFeatureLayer Map_GetFeatureLayerFromFeatureClassName(IMap ipMap, string sClassName, esriGeometryType eGeometryType, bool bSelectableOnly) { return CartoUtilities.Map_GetFeatureLayerFromFeatureClassName(ipMap, sClassName, eGeometryType, bSelectableOnly); }

        /// <summary>The frame of the map among the container's elements.</summary>
        public IMapFrame GraphicsContainer_FindMapFrame(IGraphicsContainer ipGraphicsContainer, IMap ipMap)
        {
            ipGraphicsContainer.Reset();
            IElement ipElement;
            while ((ipElement = ipGraphicsContainer.Next()) != null)
            {
                IMapFrame ipMapFrame = ipElement as IMapFrame;
                if (ipMapFrame != null && ipMapFrame.Map == ipMap)
                    return ipMapFrame;
            }
            return null;
        }

        /// <summary>Nothing is drawn, so nothing flashes.</summary>
        public void ActiveView_FlashGeometry(IActiveView ipActiveView, IGeometry ipGeometry, ISymbol ipSymbol)
        {
        }

        /// <summary>The store grants every privilege.</summary>
        public bool DatasetName_CheckPrivileges(ESRI.ArcGIS.esriSystem.IName ipName, int lPrivilege)
        {
            return true;
        }

        /// <summary>The stand-in databases carry no data model versions, so there is none to make active.</summary>
        public void ProductionDatabase_SetActiveModelVersion(IProductionDatabase ipDatabase, IProductLibrary ipProductLibrary, ICKBModelVersion ipModelVersion)
        {
        }
    }
}

