using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.AIXM;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Responsible for map feature containers to their write cursors and writing feature containers to a Geodatabase
    /// </summary>
    internal class AIXMGdbWriter
    {
        /// <summary>
        /// Routes feature containers to one table writer per table and writes them inside an edit
        /// session.
        /// </summary>
        private readonly IAIXMGeometryCreator _geometryCreator;
        private readonly Dictionary<string, AIXMTableWriter> _tableMap;
        private IWorkspaceEdit _workspaceEdit;
        private readonly bool _startedEditing;
        private readonly CursorType _cursorType;
        private readonly List<string> _includedTables;
        private IAeroQualifiedName _qualifiedName;
        private IWorkspaceFactory _ipWorkspaceFactory;

        #region Constructors
        /// <summary>
        /// Create an editor and start editing the input workspace (not intended to be shared entry editor)
        /// </summary>
        /// <param name="workspacePath">Path to the AIS Database</param>
        /// <param name="includedTables">lower cased includes table names</param>
        /// <param name="cursorType">Type of cursor to use</param>
        /// <param name="oImportVersion">The typeof AIXM the import file is</param>
        public AIXMGdbWriter(string workspacePath, List<string> includedTables, CursorType cursorType, AIXM_ImportVersion oImportVersion = AIXM_ImportVersion.AIXM45)
        {
            _cursorType = cursorType;
            _includedTables = includedTables;

            //Create the spatial reference
            ISpatialReferenceFactory spatialFactory = new SpatialReferenceEnvironmentClass();
            // Geometry is built in WGS 1984, with meters as the linear unit.
            ISpatialReference spatialRef = spatialFactory.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);

            ILinearUnit unit = spatialFactory.CreateUnit((int)esriSRUnitType.esriSRUnit_Meter) as ILinearUnit;

            if (oImportVersion == AIXM_ImportVersion.AIXM45)
            {
                _geometryCreator = new AIXMGeometryCreator(spatialRef, unit);
            }
            else
            {
                _geometryCreator = new AIXM51GeometryCreator(spatialRef, unit);
            }

            IWorkspace workspace = OpenWorkspace(workspacePath);

            _workspaceEdit = workspace as IWorkspaceEdit;
            _tableMap = new Dictionary<string, AIXMTableWriter>();

            //Start editing if we do not have transactions enabled
            //can not use StartEditing(true) here because transactions can be enabled at the sde level or
            //open as versioned which creates a session based transaction that can not be overriden here
            _startedEditing = !_workspaceEdit.IsBeingEdited();
            if (_startedEditing)
            {
                //Start editing and edit operation
                _workspaceEdit.StartEditing(false);
                _workspaceEdit.StartEditOperation();
            }

            //Create the qualified name
            _qualifiedName = new AeroQualifiedName(workspace, true);
        }
        #endregion

        /// <summary>
        /// Write a feature container to the back geodatabase
        /// </summary>
        /// <param name="feature">The feature to write</param>
        public void WriteFeature(AIXMFeatureContainer feature)
        {
            // An empty or null list lets every table through. Entries must be lower case, because
            // the table name is lower-cased before the lookup.
            if (_includedTables != null && _includedTables.Count > 0)
            {
                if (!_includedTables.Contains(feature.TableName.ToLower()))
                    return;
            }

            // A writer is created the first time a table appears; a missing table produces an
            // error on every feature aimed at it.
            if (!_tableMap.ContainsKey(feature.TableName))
            {
                if (_qualifiedName.DatasetExists(feature.TableName))
                {
                    _tableMap.Add(feature.TableName, new AIXMTableWriter(_qualifiedName, feature.TableName, _cursorType));
                }
                else
                {
                    feature.Errors.Add("Unable to find AIS table " + feature.TableName);
                    return;
                }
            }

            AIXMTableWriter oWriter = _tableMap[feature.TableName];

            //Set the geometry based on the incoming geometry sections
            //Only allow feature processing if the geometry is valid to stream
            if (SetGeometry(feature, oWriter.Table as IGeoDataset))
            {
                //Write the feature changes
                //These changes are being cached and will be committed with the flush calls
                _tableMap[feature.TableName].WriteFeature(feature);
            }

            //Cleanup
            if (feature.Geometry != null)
            {
                Marshal.ReleaseComObject(feature.Geometry);
                feature.Geometry = null;
            }
            if (feature.PrimaryProjection != null)
            {
                Marshal.ReleaseComObject(feature.PrimaryProjection);
                feature.PrimaryProjection = null;
            }
            if (feature.MercatorProjection != null)
            {
                Marshal.ReleaseComObject(feature.MercatorProjection);
                feature.MercatorProjection = null;
            }
            foreach (var point in feature.Points)
            {
                if (point.Geometry != null)
                {
                    Marshal.ReleaseComObject(point.Geometry);
                    point.Geometry = null;
                }
            }
        }

        private bool SetGeometry(AIXMFeatureContainer feature, IGeoDataset geoDataset)
        {
            feature.Geometry = _geometryCreator.CreateGeometry(feature, geoDataset == null ? null : geoDataset.Extent);

            // A null geometry is allowed, for tables without a shape, except for atsroute.
            if (feature.Geometry != null && feature.Geometry.IsEmpty)
            {
                feature.Errors.Add("Geometry creation failed, geometry is empty.");
            }
            //hard rule for an ATSRoute without geometry
            else if (feature.Geometry == null && feature.TableName.ToLower() == "atsroute")
            {
                feature.Errors.Add("Geometry creation failed, unable to find start or end point.");
            }

            return feature.Errors.Count() == 0;
        }

        /// <summary>
        /// Flush all write cursors
        /// </summary>
        public void FlushAll()
        {
            foreach (KeyValuePair<string, AIXMTableWriter> kv in _tableMap)
            {
                kv.Value.Flush();
            }
        }

        /// <summary>
        /// Shutdown all internal write cursors.
        /// If ecounters an exception while editing, trys to roll back all
        /// changes that have not been committed.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                // Pending inserts must be flushed before the cursors are released, or the buffered
                // rows are lost.
                FlushAll();
                foreach (var writer in _tableMap.Values)
                {
                    writer.Shutdown();
                }

                //if editing started in writer, stop editing
                if (_startedEditing)
                {
                    //If we have had a clean run way through stop edit operation, and call stop with true to commit to the db
                    if (Marshal.GetExceptionCode() == 0)
                    {
                        _workspaceEdit.StopEditOperation();
                        _workspaceEdit.StopEditing(true);
                    }
                    else
                    {
                        //If we encountered any errors, abort any edits
                        //this will still catch errors on delete not in a try catch
                        _workspaceEdit.AbortEditOperation();
                        _workspaceEdit.StopEditing(false);
                    }
                }
            }
            catch (Exception)
            {
                //rethrow
                if (_startedEditing)
                {
                    //If an exception is thrown, abort any changes that have not been committed.
                    _workspaceEdit.AbortEditOperation();
                    _workspaceEdit.StopEditing(false);
                }
                throw;
            }

            _qualifiedName = null;
            Marshal.ReleaseComObject(_workspaceEdit);
            _workspaceEdit = null;
            // The factory is fully released and a collection is forced so the workspace locks are
            // let go.
            Marshal.FinalReleaseComObject(_ipWorkspaceFactory);
            _ipWorkspaceFactory = null;
            GC.Collect();
        }

        private IWorkspace OpenWorkspace(string path)
        { 
            //Open the workspace at the given path
            if (path.ToLower().EndsWith("mdb"))
            {
                _ipWorkspaceFactory = new AccessWorkspaceFactoryClass();
            }
            else if (path.ToLower().EndsWith("gdb"))
            {
                _ipWorkspaceFactory = new FileGDBWorkspaceFactoryClass();
            }
            else
            {
                _ipWorkspaceFactory = new SdeWorkspaceFactoryClass();
            }
            return _ipWorkspaceFactory.OpenFromFile(path, 0);
            
        }

        private Dictionary<string, List<AIXMFeatureContainer>> GetTableFeaturesMap(List<AIXMFeatureContainer> features, List<string> includedTables)
        {
            Dictionary<string, List<AIXMFeatureContainer>> tableFeatures = new Dictionary<string, List<AIXMFeatureContainer>>();

            //Create the feature map with table names
            foreach (AIXMFeatureContainer feature in features)
            {
                //If there are no included tables add all of them
                if (includedTables.Contains(feature.TableName) || includedTables.Count == 0)
                {
                    if (!tableFeatures.ContainsKey(feature.TableName))
                    {
                        tableFeatures[feature.TableName] = new List<AIXMFeatureContainer>();
                    }
                    tableFeatures[feature.TableName].Add(feature);
                }
            }

            return tableFeatures;
        }
    }
}
