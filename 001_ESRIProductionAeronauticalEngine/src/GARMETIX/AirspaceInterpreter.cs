/*
 * Acts as a COM-registered geometry interpreter that passes most calls on to another interpreter,
 * the one named "DefaultFBGeometryInterpreter" in the environment's FBGeometryInterpreters list.
 * That adapter is looked up on first use and then cached. The interpreter, magnetic declination
 * and scratch workspace members all go through that lookup. The class itself only handles the
 * per-feature serialization of geometry into a properties blob field. It raises its own events
 * when the environment is assigned and after a batch write, so a caller must set Environment
 * before any delegating member is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.AnalysisTools;
using ESRI.ArcGIS.DataSourcesRaster;

namespace ESRI.Production.Aeronautical.Engine.GARMETIX
{
    [Guid("757D4BBC-A4FF-4228-9324-88BA0B151B0F")]
    [ProgId("Engine.AirspaceInterpreter")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AirspaceInterpreter : IFBGeometryInterpreter, IFBMagneticDeclinationHelper, IFBScratchWorkspaceUtility
    {
        /// <summary>
        /// Set only through the Environment setter. GetDefaultInterpreter reads it to find the
        /// adapter, and returns null while it is unset.
        /// </summary>
        private IFBEnvironment m_fbEnvironment;
        /// <summary>
        /// Filled lazily by GetDefaultInterpreter and reused on every later call. Assigning a new
        /// Environment does not clear it, so the first adapter found stays in use.
        /// </summary>
        private IFBGeometryInterpreter m_AISAdapter;
        
        /// <summary>
        /// Handlers receive the geometry collection as it stands after WriteFBGeometries has run
        /// the adapter's write.
        /// </summary>
        public delegate void AeroAirspaceFeatureCreationEventHandler(AeroAirspaceCreationEventArgs e);

        /// <summary>
        /// Raised once per WriteFBGeometries call, after the adapter returns, whether that write
        /// reported success or not.
        /// </summary>
        public event AeroAirspaceFeatureCreationEventHandler OnAeroAirspaceFeatureCreated;

        /// <summary>
        /// Handlers receive the same environment object that was just stored in m_fbEnvironment.
        /// </summary>
        public delegate void AeroAirspaceEnvironmentSetEventHandler(AeroAirspaceEnvironmentSetEventArgs e);

        public event AeroAirspaceEnvironmentSetEventHandler OnAeroAirspaceEnvSet;

        public AirspaceInterpreter()
        {
        }
        #region COM Registration Function(s)
        [ComRegisterFunction()]
        [ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            ArcGISCategoryRegistration(registerType);
        }

        [ComUnregisterFunction()]
        [ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            // Required for ArcGIS Component Category Registrar support
            ArcGISCategoryUnregistration(registerType);
        }

        #region ArcGIS Component Category Registrar generated code
        /// <summary>
        /// Required method for ArcGIS Component Category registration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private static void ArcGISCategoryRegistration(Type registerType)
        {
            // The tripled braces emit literal braces around the GUID, so the key reads
            // HKEY_CLASSES_ROOT\CLSID\{757D4BBC-A4FF-4228-9324-88BA0B151B0F}, matching the Guid
            // attribute on the class.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            FBInterpreterComponentCategory.Register(regKey);
        }

        /// <summary>
        /// Required method for ArcGIS Component Category unregistration -
        /// Do not modify the contents of this method with the code editor.
        /// </summary>
        private static void ArcGISCategoryUnregistration(Type registerType)
        {
            // Builds the same key string as registration, so unregistration removes the category
            // entry under the identical CLSID path.
            string regKey = string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID);
            FBInterpreterComponentCategory.UnRegister(regKey);
        }
        #endregion
        #endregion

        #region "IFBGeometryInterpreter Interface"

        public int CurrentSubType
        {
            get
            {
                // Both accessors go through the adapter, so this property throws if no environment
                // has been set yet.
                IFBGeometryInterpreter interpreter = GetDefaultInterpreter();
                return interpreter.CurrentSubType;
            }
            set
            {
                IFBGeometryInterpreter interpreter = GetDefaultInterpreter();
                interpreter.CurrentSubType = value;
            }
        }

        public IFeatureClass CurrentTarget
        {
            get
            {
                IFBGeometryInterpreter interpreter = GetDefaultInterpreter();
                return interpreter.CurrentTarget;
            }
            set
            {
                IFBGeometryInterpreter interpreter = GetDefaultInterpreter();
                interpreter.CurrentTarget = value;
            }
        }

        /// <summary>
        /// Deletion is left entirely to the adapter, including the count returned through
        /// intNumberDeletes.
        /// </summary>
        public bool DeleteFBGeometries(IFBGeometryCollection ipFBGeometryCollection, out int intNumberDeletes)
        {
            IFBGeometryInterpreter interpreter = GetDefaultInterpreter();
            return interpreter.DeleteFBGeometries(ipFBGeometryCollection, out intNumberDeletes);
        }

        public string DisplayName
        {
            get
            {
                return "GARMETIX Airspace Editing Interpreter";
            }
        }

        /// <summary>
        /// Write-only property. The value is stored before the event fires, so handlers that call
        /// back into this object already see the new environment.
        /// </summary>
        public IFBEnvironment Environment
        {
            set
            {
                m_fbEnvironment = value;
                //For calls like IFBService.SetEnvironment() the Event will be triggered and the environment set
                //here.
                AeroAirspaceEnvironmentSetEventArgs evt = new AeroAirspaceEnvironmentSetEventArgs(value);
                // The event object is built even when nobody subscribes; only the invocation is
                // skipped.
                if (OnAeroAirspaceEnvSet != null)
                {
                    OnAeroAirspaceEnvSet(evt);
                }
            }
        }

        /// <summary>
        /// Locates the FBProperties field
        /// </summary>
        /// <param name="ipFeature"></param>
        /// <returns>Index of the FBProperties field or -1 if not found</returns>
        public int GetFBPropertiesIndex(ESRI.ArcGIS.Geodatabase.IFeature ipFeature)
        {
            //In cases from utility to authoritative reads the FBProperties field is used
            //In cases from authoritative to utility reads the old system has the Properties field.
            int lngFBFieldIndex = ipFeature.Fields.FindField("FBProperties");
            // FindField returns -1 when the name is absent, so the legacy field name is tried
            // next. If neither field exists, -1 goes back to the caller.
            if (lngFBFieldIndex < 0)
                lngFBFieldIndex = ipFeature.Fields.FindField("Properties");
            return lngFBFieldIndex;
        }

        /// <summary>
        /// Unlike GetFBPropertiesIndex, this check is answered by the adapter, so its field rules
        /// may differ from the local lookup.
        /// </summary>
        public bool HasFBProperties(ESRI.ArcGIS.Geodatabase.IFeatureClass ipFeatureClass)
        {
            IFBGeometryInterpreter interpreter = GetDefaultInterpreter();
            return interpreter.HasFBProperties(ipFeatureClass);
        }

        public string Name
        {
            get
            {
                return "AirspaceInterpreter";
            }
        }

        /// <summary>
        /// Leaves ipFBGeometry exactly as passed in when the feature has no properties field or the
        /// field is null. Callers therefore need their own default for that case.
        /// </summary>
        public void PerformUnitRead(ESRI.ArcGIS.Geodatabase.IFeature ipFeature, ref IFBGeometry ipFBGeometry)
        {
            //Read from Authoritative, we will rehydrate the Feature,
            int lngFBFieldIndex = GetFBPropertiesIndex(ipFeature);
            if (lngFBFieldIndex == -1)
                return;

            object obj = ipFeature.get_Value(lngFBFieldIndex);
            // Null database values arrive as DBNull, which is compared here by reference.
            if (obj != Convert.DBNull)
            {
                IMemoryBlobStream memStream = obj as IMemoryBlobStream;
                // A fresh FBGeometry is filled from the blob through its persistence interface, so
                // the stored bytes must have been written by PerformUnitWrite or a compatible
                // Save.
                IPersistStream persistStream = new FBGeometry() as IPersistStream;
                persistStream.Load((IStream)memStream);

                ipFBGeometry = persistStream as IFBGeometry;

                // when we read the Familiar geometry we need to clone it, so that if we set the shape property
                // which must take a reference, we need to take a clone so that we are not caching something that
                // would be edited by the user.
                IClone c = ipFBGeometry as IClone;
                // The cached geometry is discarded in favour of a clone. Setting Shape below then
                // touches only the copy handed back to the caller.
                ipFBGeometry = c.Clone() as IFBGeometry;
                // Shape comes from the feature's own geometry rather than from the blob. ShapeCopy
                // gives the FBGeometry an independent shape that edits cannot push back into the
                // feature.
                ipFBGeometry.Shape = ipFeature.ShapeCopy;
            }
        }

        /// <summary>
        /// Mirrors PerformUnitRead: the geometry is persisted into a memory blob and stored in the
        /// same properties field. The feature is left unchanged when no such field exists.
        /// </summary>
        public void PerformUnitWrite(IFBGeometry fbGeometry, ref ESRI.ArcGIS.Geodatabase.IFeature feature)
        {
            //Write to Authoritative
            int lngFBFieldIndex = GetFBPropertiesIndex(feature);
            if (lngFBFieldIndex == -1)
                return;

            IPersistStream persistStream = fbGeometry as IPersistStream;
            IMemoryBlobStream memStream = new MemoryBlobStreamClass();
            // The second argument is clearDirty; passing 0 leaves the geometry's dirty state as it
            // was.
            persistStream.Save((IStream)memStream, 0 /*FALSE*/);

            // The value is only set on the feature here. Storing or committing the feature is left
            // to the caller.
            feature.set_Value(lngFBFieldIndex, memStream);
        }

        public IFBGeometryCollection ReadFBGeometries(ISet ipSetofFeatures)
        {
            IFBGeometryInterpreter interpreter = GetDefaultInterpreter();
            return interpreter.ReadFBGeometries(ipSetofFeatures);
        }

        public ISpatialReference TargetSpatialReference
        {
            get
            {
                IFBGeometryInterpreter interpreter = GetDefaultInterpreter();
                return interpreter.TargetSpatialReference;
            }
        }

        /// <summary>
        /// The adapter may replace the collection through the ref parameter. The event below is
        /// built after the call, so listeners see the replaced collection.
        /// </summary>
        public bool WriteFBGeometries(ref IFBGeometryCollection ipFBGeometryCollection, bool blnUpdate, out int intNumberUpdates, out int intNumberAdds)
        {
            IFBGeometryInterpreter interpreter = GetDefaultInterpreter();
            bool result = interpreter.WriteFBGeometries(ref ipFBGeometryCollection, blnUpdate, out intNumberUpdates, out intNumberAdds);

            //Let AeroAirspace Classes know that geometry objects have been written in this function.
            AeroAirspaceCreationEventArgs evt = new AeroAirspaceCreationEventArgs(ipFBGeometryCollection);
            if (OnAeroAirspaceFeatureCreated != null)
            {
                OnAeroAirspaceFeatureCreated(evt);
            }
            // The adapter's result is returned unchanged; the event has no effect on it.
            return result;
        }

        #endregion
        /// <summary>
        /// Resolves the adapter once. It returns null if no environment has been set, and every
        /// caller then fails when it dereferences the result.
        /// </summary>
        private IFBGeometryInterpreter GetDefaultInterpreter()
        {
            if (m_AISAdapter == null)
            {
                /*Rules change in this interpreter. This is really just a facade for the AisAdapter
                The code was modified to perform static casts and not if statements*/
                if (m_fbEnvironment != null)
                {
                    string strAIXMInterpreterName = "DefaultFBGeometryInterpreter";
                    // Walks the environment's interpreter list in order and stops at the first
                    // element whose Name matches.
                    for (int l = 0; l < m_fbEnvironment.FBGeometryInterpreters.Count; l++)
                    {
                        // Each element is assigned to the cache field before it is tested, so the
                        // field holds whichever element the loop last reached.
                        m_AISAdapter = m_fbEnvironment.FBGeometryInterpreters.get_Element(l) as IFBGeometryInterpreter;
                        if (m_AISAdapter.Name == strAIXMInterpreterName)
                        {
                            break;
                        }
                    }

                }
            }
            return m_AISAdapter;
        }
        #region MagVar

        public void GetMagneticDeclination(ref IFBParameterList ipParameterList)
        {
            // The adapter is cast to the declination helper interface, so it must implement that
            // interface as well; otherwise the cast yields null.
            IFBMagneticDeclinationHelper helper = GetDefaultInterpreter() as IFBMagneticDeclinationHelper;
            helper.GetMagneticDeclination(ref ipParameterList);
        }
        #endregion
        #region IFBScratchWorkspaceUtility Members

        /// <summary>
        /// Every scratch workspace member below casts the adapter with "as". An adapter lacking
        /// IFBScratchWorkspaceUtility therefore produces a NullReferenceException rather than an
        /// InvalidCastException.
        /// </summary>
        public pltsFBFeatureDatasetState IsWorkspaceEditable()
        {
            IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
            return utility.IsWorkspaceEditable();
        }

        public bool IsScratchWorkspace(IWorkspace ipWorkspace)
        {
            IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
            return utility.IsScratchWorkspace(ipWorkspace);
        }

        public void GetDatasetInfo(ESRI.ArcGIS.Geodatabase.IFeatureDataset ipFeatureDataset, out IPropertySet ipNames)
        {
            IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
            utility.GetDatasetInfo(ipFeatureDataset, out ipNames);
        }

        public void AddScratchPoint(IFBPointProperties ipPointProperties, string strName)
        {
            IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
            utility.AddScratchPoint(ipPointProperties, strName);
        }

        public void Clear()
        {
            IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
            utility.Clear();
        }

        public void Reset()
        {
            IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
            utility.Reset();
        }

        /// <summary>
        /// The Temp members that follow read separate properties from the Workspace, Polygons,
        /// Polylines, Points and Topology group. Each is forwarded to the adapter's property of the
        /// same name.
        /// </summary>
        public ESRI.ArcGIS.Geodatabase.IWorkspace Workspace
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.Workspace;
            }
        }

        public IFeatureClass Polygons
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.Polygons;
            }
        }

        public IFeatureClass Polylines
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.Polylines;
            }
        }

        public IFeatureClass Points
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.Points;
            }
        }

        public ESRI.ArcGIS.Geodatabase.ITopology Topology
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.Topology;
            }
        }

        public IWorkspace TempWorkspace
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.TempWorkspace;
            }
        }

        public IFeatureClass TempPolygons
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.TempPolygons;
            }
        }

        public IFeatureClass TempPolylines
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.TempPolylines;
            }
        }

        public IFeatureClass TempPoints
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.TempPoints;
            }
        }

        public ITopology TempTopology
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.TempTopology;
            }
        }

        public ESRI.ArcGIS.Geometry.ISpatialReference SpatialReference
        {
            get
            {
                IFBScratchWorkspaceUtility utility = GetDefaultInterpreter() as IFBScratchWorkspaceUtility;
                return utility.SpatialReference;
            }
        }

        #endregion
    }
    /// <summary>
    /// Marked ComVisible(false), so the class is not exposed to COM. It simply carries the
    /// collection reference given to its constructor.
    /// </summary>
    [ComVisible(false)]
    public class AeroAirspaceCreationEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the same collection reference passed in, with no copy. Handlers changing it change
        /// the collection the writer returned.
        /// </summary>
        private IFBGeometryCollection m_ipFBGeometries;

        public AeroAirspaceCreationEventArgs(IFBGeometryCollection ipFBGeometries)
        {
            m_ipFBGeometries = ipFBGeometries;
        }

        public IFBGeometryCollection FBGeometries
        {
            get
            {
                return m_ipFBGeometries;
            }
        }
    }
    /// <summary>
    /// Not exposed to COM. It carries the environment reference handed to the Environment setter.
    /// </summary>
    [ComVisible(false)]
    public class AeroAirspaceEnvironmentSetEventArgs : EventArgs
    {
        private IFBEnvironment m_ipEnvironment;

        public AeroAirspaceEnvironmentSetEventArgs(IFBEnvironment ipEnvironment)
        {
            m_ipEnvironment = ipEnvironment;
        }

        public IFBEnvironment Environment
        {
            get
            {
                return m_ipEnvironment;
            }
        }
    }
   
}
