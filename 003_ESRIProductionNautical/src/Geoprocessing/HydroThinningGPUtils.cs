using System;
using System.Linq;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesFile;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CartoUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.DataSourcesOleDB;
using ESRI.ArcGIS.GeoDatabaseDistributed;
using System.IO;

namespace ESRI.Production.Nautical.Geoprocessing
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class HydroThinningGPUtils
    {
        public HydroThinningGPUtils()
        { }

        /// <summary>
        /// Takes the array of IGPParameter and returns the IGPValue of the named parameter.
        /// </summary>
        /// <param name="paramvalues">IArray of IGPParameter</param>
        /// <param name="name">Name of parameter to return value for</param>
        /// <returns>IGPValue for the named parameter</returns>        
        public static IGPValue GetParameterValueByName(IArray paramvalues, string name)
        {
            IGPUtilities3 gpUtils = new GPUtilitiesClass();
            for (int i = 0; i < paramvalues.Count; i++)
            {
                // An element that is not an IGPParameter3 gives null here and fails on the Name
                // access.
                IGPParameter3 param = paramvalues.get_Element(i) as IGPParameter3;
                // Matching ignores case, and the first match in array order wins when names
                // repeat.
                if (param.Name.ToUpper() == name.ToUpper())
                    return gpUtils.UnpackGPValue(param);
            }

            // Null means no parameter has this name.
            return null;
        }

        /// <summary>
        /// Takes the array of IGPParameter and returns the named IGPParameter
        /// </summary>
        /// <param name="paramvalues">IArray of IGPParameter</param>
        /// <param name="name">Name of parameter to return</param>
        /// <returns>Named IGPParameter</returns>
        public static IGPParameter GetParameterByName(IArray paramvalues, string name)
        {
            for (int i = 0; i < paramvalues.Count; i++)
            {
                // An element that is not an IGPParameter gives null and fails on the next line.
                IGPParameter param = paramvalues.get_Element(i) as IGPParameter;
                if (param.Name.ToUpper() == name.ToUpper())
                    return param;
            }

            return null;
        }

        /// <summary>
        /// Creates a custom IGPParameter variable.
        /// </summary>
        /// <param name="name">Variable name</param>
        /// <param name="displayName">Display name</param>
        /// <param name="paramDirection">Input/Output</param>
        /// <param name="paramType">Type (esriGPParameterType value)</param>
        /// <param name="gpDataType">Object of IGPDataType)</param>
        /// <param name="enabled">Whether the parameter is enabled</param>
        public static IGPParameter CreateParameter(string name, string displayName,
                                                    esriGPParameterDirection paramDirection,
                                                    esriGPParameterType paramType,
                                                    IGPDataType gpDataType,
                                                    bool enabled)
        {
            IGPParameterEdit3 aParameter = new GPParameterClass();

            aParameter.Name = name;
            aParameter.DisplayName = displayName;
            aParameter.DataType = gpDataType;
            // The parameter starts with an empty value made by its own data type so that it always
            // holds a value of the matching type.
            aParameter.Value = gpDataType.CreateValue("");
            aParameter.ParameterType = paramType;
            aParameter.Direction = paramDirection;
            aParameter.Enabled = enabled;

            return aParameter as IGPParameter;
        }

        /// <summary>
        /// Returns the IGPEnvironment of the named environment outputted by the GP.
        /// </summary>
        /// <param name="environmentManager">IGPEnvironmentManager</param>
        /// <param name="name">Environment name</param>
        /// <returns>IGPEnvironment of the named environment</returns>
        public static IGPEnvironment GetEnvironment(IGPEnvironmentManager environmentManager, string name)
        {
            IGPUtilities3 gpUtils = new GPUtilitiesClass();

            // check local environments first
            IGPEnvironment env = null;
            // GetLocalEnvironments is asked for twice; the lookup is skipped when the local set is
            // empty.
            if (environmentManager.GetLocalEnvironments().Count > 0)
            {
                env = gpUtils.GetEnvironment(environmentManager.GetLocalEnvironments(), name);
            }

            // if no local environment found, check external environments
            if (env == null)
                env = gpUtils.GetEnvironment(environmentManager.GetEnvironments(), name);

            // Null when the name is found in neither the local nor the general environments.
            return env;
        }

        /// <summary>
        /// Helper method to add a new field to FeatureClass
        /// </summary>
        /// <param name="pFeatureClass">Target FeatureClass to add field to</param>
        /// <param name="fieldName">new Field name</param>
        /// <param name="fieldType">new Field type</param>
        /// <returns>Updated FeatureClass with new field</returns>
        public static IFeatureClass AddField(IFeatureClass pFeatureClass, string fieldName, 
                                              esriFieldType fieldType)
        {
            try
            {
                int fieldIndex =
                    pFeatureClass.FindField(fieldName);
                IField deleteField;
                // An existing field with the same name is deleted first, so its data is lost and
                // the new field replaces it.
                if (fieldIndex != -1)
                {
                    deleteField = pFeatureClass.Fields.get_Field(fieldIndex);
                    pFeatureClass.DeleteField(deleteField);
                }
               
                IField pNewField = new FieldClass();
                (pNewField as IFieldEdit).Name_2 = fieldName;
                (pNewField as IFieldEdit).Type_2 = fieldType;
                (pNewField as IFieldEdit).DefaultValue_2 = -1;             
                pFeatureClass.AddField(pNewField);
                
                return pFeatureClass;
            }
            catch (Exception exc)
            {
                // Rethrowing with throw exc resets the stack trace to this method.
                throw exc;
            }
        }

        /// <summary>
        /// Helper method to copy schema and data from a source FeatureClass to 
        /// a target FeatureWorkspace.  The FeatureClass is saved to the target
        /// FeatureWorkspace in the outFeatureStr variable.
        /// </summary>
        /// <param name="pSourceFC">Source FeatureClass</param>
        /// <param name="pTargetFWS">Target FeatureWorkspace</param>
        /// <param name="outFeatureStr">Name for created FeatureClass</param>
        /// <param name="pQueryFilter">Used to select from source FeatureClass</param> 
        /// <param name="bSchemaOnly">Create only schema</param>
        /// <returns>New FeatureClass in target FeatureWorkspace</returns>
        /// <remarks>Optionally copies schema and all data from SourceFC to a destination
        /// workspace, pTargetFWS, using the query filter to select which features
        /// to copy.
        /// </remarks>
        public static IFeatureClass CopyFeatureClass(IFeatureClass pSourceFC, IFeatureWorkspace pTargetFWS, string outFeatureStr,
                                                     IQueryFilter pQueryFilter, bool bSchemaOnly)
        {
            // Any missing input gives null rather than an exception, so callers must check the
            // result.
            if (pSourceFC == null) 
                return null;

            if (pTargetFWS == null)
                return null;

            // An empty name returns null without creating anything; a null name is not caught
            // here.
            if (outFeatureStr == "")
                return null;

            IDataset pSourceDataset = pSourceFC as IDataset;

            string outFeatureClassName;

            IWorkspaceFactory pSourceWorkspaceFactory;

            // Get all items of source FeatureClass
            outFeatureClassName = outFeatureStr;

            // The fields are cloned so that creating the new class does not work on the source's
            // own field collection.
            IFields cloneFlds = (pSourceFC.Fields as IClone).Clone() as IFields;
            UID clsid = pSourceFC.CLSID;
            UID extclsid = pSourceFC.EXTCLSID;
            esriFeatureType featureType = pSourceFC.FeatureType;
            string shapeFldName = pSourceFC.ShapeFieldName;

            pSourceWorkspaceFactory = pSourceDataset.Workspace.WorkspaceFactory;

            //OK, now we can create the feature class by copying the stuff
            IFeatureClass theNewFC =
                pTargetFWS.CreateFeatureClass(outFeatureClassName, cloneFlds, clsid, extclsid, featureType, shapeFldName, string.Empty);

            // Insert features from the source into the new FC
            if (!bSchemaOnly)
            {
                // The recycling cursor returns the same feature object on each NextFeature, so
                // values are copied into the buffer before advancing.
                IFeatureCursor pFCursor = pSourceFC.Search(pQueryFilter, true);

                // Slots for the shape field are never assigned and stay 0, so the copy loop must
                // skip the shape field by name rather than rely on this array.
                int[] iSourceFieldsIndex = new int[theNewFC.Fields.FieldCount];

                IFields pSourceFields = pSourceFC.Fields;
                IFields pTargetFields = theNewFC.Fields;

                //  Get a mapping of matching fields from the source to the target.  Cannot assume
                //  that the fields are the same since the source vs target can have coded domain 
                //  differences
                for (int i = 0; i < pTargetFields.FieldCount; i++)
                {
                    IField pTargetField = pTargetFields.get_Field(i);
                    if (pTargetField.Name != theNewFC.ShapeFieldName)
                    {
                        // Matching is by field name, not by position, so a target field the source
                        // lacks gets -1 and is left at its buffer value.
                        if (pSourceFields.FindField(pTargetField.Name) > -1)
                        {
                            iSourceFieldsIndex[i] = pSourceFields.FindField(pTargetField.Name);
                        }
                        else
                        {
                            iSourceFieldsIndex[i] = -1;
                        }
                    }
                }

                bool bIsLargeGeodatabase = false;
                ISchemaLock pSchemaLock = null;
                IFeatureClassLoad pFCLoad = null;
                string wsFactory = pSourceWorkspaceFactory.get_WorkspaceDescription(false);
                // The description string is taken from the source workspace factory, not the
                // target, so load-only mode depends on where the data comes from, and it is used
                // only when the new class supports it.
                if ((wsFactory.CompareTo("Spatial Database Connection") == 0 || wsFactory.CompareTo("File Geodatabase") == 0) && theNewFC is IFeatureClassLoad)
                {
                    bIsLargeGeodatabase = true;
                }

                //create a feature cursor
                IFeatureCursor insertCursor = theNewFC.Insert(true);
                // A single buffer is reused for every insert, so fields not overwritten for a
                // feature keep the values written for the previous one.
                IFeatureBuffer featureBufferNew = theNewFC.CreateFeatureBuffer();

                if (bIsLargeGeodatabase)
                {
                    pSchemaLock = theNewFC as ISchemaLock;
                    // An exclusive schema lock is required before LoadOnlyMode can be switched on;
                    // the two steps must stay in this order.
                    pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);
                    pFCLoad = theNewFC as IFeatureClassLoad;
                    pFCLoad.LoadOnlyMode = true;
                }

                //loop through each feature and insert it into the new dataset
                IFeature fromFeature = pFCursor.NextFeature();
                while (fromFeature != null)
                {
                    for (int i = 0; i < featureBufferNew.Fields.FieldCount; i++)
                    {
                        IField pField = featureBufferNew.Fields.get_Field(i);
                        // Only non-shape, editable target fields with a source match are copied;
                        // the shape is assigned separately below, and the mapping array is indexed
                        // by target position.
                        if (pField.Name.CompareTo(theNewFC.ShapeFieldName) != 0 && pField.Editable && iSourceFieldsIndex[i] > -1)
                        {
                            object o = fromFeature.get_Value(iSourceFieldsIndex[i]);
                            featureBufferNew.set_Value(i, o);
                        }
                    }

                    //populate feature buffer shapefield
                    featureBufferNew.Shape = fromFeature.Shape;
                    insertCursor.InsertFeature(featureBufferNew);

                    //get next feature, then loop
                    fromFeature = pFCursor.NextFeature();
                }


                // Flush writes any inserts still buffered by the insert cursor before the cursors
                // are released.
                insertCursor.Flush();

                // Releasing the cursors frees the COM objects at once instead of waiting for
                // garbage collection to do it.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pFCursor);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(insertCursor);

                if (bIsLargeGeodatabase)
                {
                    // Load-only mode is turned off before the lock is set back to shared, the
                    // reverse of the order used to enter it.
                    pFCLoad.LoadOnlyMode = false;     // Finished with load, so reenable the spatial index.
                    pSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                }
            }
            return theNewFC;
        }

    }
}
