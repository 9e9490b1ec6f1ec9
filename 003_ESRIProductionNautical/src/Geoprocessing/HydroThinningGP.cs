/*
 * Exposes a geoprocessing tool that thins point or multipoint features by depth band and writes
 * what remains to a new feature class. ParameterInfo defines five parameters: input feature class,
 * output feature class, scale, a two-column depth and distance table, and a sort order. Validate
 * and Execute look these parameters up by name, so the names in all three places must stay in
 * step. Execute re-runs Validate, reads the scale and bands into the shared band arrays, and opens
 * the input. It then creates the output with the Data Management CreateFeatureClass tool using the
 * input as template, adds an OrigID field and hands both classes to HydroPointThinner.
 * HydroThinningGPFactory creates instances by the name that FullName returns.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Geoprocessing
{
    /// <summary>
    /// Summary description for HydroThinningGP.cs.
    /// </summary>
    [Guid("ae4c5639-9611-485c-94c7-71240f846448")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.PointThinnner")]
    [ComVisible(true)]
    public class HydroThinningGP : IGPFunction
    {
        /// <summary>
        /// Base code for validation errors; Validate subtracts offsets from 0 to 7 so each check
        /// reports its own code, e.g. the point-type check reports -1003.
        /// </summary>
        private const int ErrorConstant = -1000;
        /// <summary>
        /// Must equal the string HydroThinningGPFactory.GetFunction compares against, or the
        /// factory cannot create this tool from the name FullName builds.
        /// </summary>
        private string m_sFunctionName = "HydroThinning";
        private string m_sFunctionDisplayName = Resources.HydroPointThinningName;
        private string m_sFunctionCategory = Resources.ESRINauticalToolsCategory;
        private string m_sFunctionDescription = Resources.HydroPointThinningDescription;
        /// <summary>
        /// Assigned in Validate and again in Execute; Execute also uses it as the fallback
        /// workspace and the source of the output's spatial reference.
        /// </summary>
        private IFeatureClass m_ipInFeatureClass = null;
        /// <summary>
        /// Set when the created output is reopened, then replaced by the class AddField returns.
        /// </summary>
        private IFeatureClass m_ipOutFeatureClass = null;
        private IFeatureCursor m_ipInFeatureCursor = null;
        /// <summary>
        /// Parallel arrays indexed by band-table row: m_dBandMin[i] comes from column 0 and
        /// m_dBandRadius[i] from column 1 of the same row, so both are always sized and filled
        /// together.
        /// </summary>
        private double[] m_dBandMin;
        private double[] m_dBandRadius;
        /// <summary>
        /// Map scale from the scale parameter; it converts each band's table distance into the
        /// radius passed to the thinner.
        /// </summary>
        private double m_iScale;
        /// <summary>
        /// True only when the sort parameter text is exactly "Descending"; passed to the thinner
        /// unchanged.
        /// </summary>
        private bool m_bDeepBiased = false;

        #region Constructor

        public HydroThinningGP()
        {
        }
       
        #endregion

        #region IGPFunction Members

        /// <summary>
        /// Runs the framework's own checks against a freshly built ParameterInfo, then, only when
        /// bUpdateValues is true, adds tool-specific checks on the input dataset and the depth-band
        /// table. Errors are written to message index 0 for the input and 3 for the band table,
        /// matching the positions of inFeatureClass and depthBand in ParameterInfo. A later
        /// ReplaceError on the same index overwrites an earlier one, so only the last failing input
        /// check is shown.
        /// </summary>
        public IGPMessages Validate(IArray ipParamvalues, bool bUpdateValues, IGPEnvironmentManager ipEnvMgr)
        {
            IGPUtilities ipUtil = new GPUtilitiesClass();
            IGPMessages ipMessages = ipUtil.InternalValidate(ParameterInfo, ipParamvalues, bUpdateValues, true, ipEnvMgr);

            if (bUpdateValues)
            {
                IGPParameter ipInFCParam = HydroThinningGPUtils.GetParameterByName(ipParamvalues, "inFeatureClass");
                IGPValue ipInFCValue = HydroThinningGPUtils.GetParameterValueByName(ipParamvalues, "inFeatureClass");
                // The checks run when the input was changed or already holds a value.
                if (ipInFCParam.Altered || (!ipInFCValue.IsEmpty()))
                {
                    IGeoDataset ipGeoDataset = ipUtil.OpenDataset(ipInFCValue) as IGeoDataset;
                    m_ipInFeatureClass = ipGeoDataset as IFeatureClass;
                    if (ipGeoDataset != null)
                    {
                        if (ipGeoDataset.SpatialReference == null)
                        {
                            // ReplaceError swaps the existing message at index 0 for this error
                            // instead of adding another.
                            ipMessages.ReplaceError(0, ErrorConstant, ipInFCParam.DisplayName + "Input dataset must has spatial reference");
                        }
                        if (ipGeoDataset.SpatialReference is IUnknownCoordinateSystem)
                        {
                            ipMessages.ReplaceError(0, ErrorConstant - 1, "Input dataset must be a defined spatial reference");
                        }
                        IFeatureClass pFClass = ipGeoDataset as IFeatureClass;
                        if (pFClass == null)
                        {
                            ipMessages.ReplaceError(0, ErrorConstant - 2, "Input dataset must be a feature class.");
                        }
                        // Only point and multipoint classes pass, the two geometry types Execute
                        // can set for the output.
                        if (pFClass.ShapeType != esriGeometryType.esriGeometryMultipoint &&
                            pFClass.ShapeType != esriGeometryType.esriGeometryPoint)
                        {
                            ipMessages.ReplaceError(0, ErrorConstant - 3, "Input dataset must be a point or multipoint feature class.");
                        }
                    }
                }

                IGPParameter ipBandTableParam = HydroThinningGPUtils.GetParameterByName(ipParamvalues, "depthBand");
                IGPValue ipBandTableValue = HydroThinningGPUtils.GetParameterValueByName(ipParamvalues, "depthBand");

                // Runs when the band table was changed or holds rows.
                if (ipBandTableParam.Altered || (!ipBandTableValue.IsEmpty()))
                {
                    IGPValueTable theTable = ipBandTableValue as IGPValueTable;
                    // Sized to the row count here but filled only in Execute.
                    m_dBandMin = new double[theTable.RecordCount];
                    m_dBandRadius = new double[theTable.RecordCount];
                    // The loop stops at the first row with an empty depth or radius, so at most
                    // one band error is reported.
                    for (int i = 0; i < theTable.RecordCount; i++)
                    {
                        if (theTable.GetValue(i, 0).IsEmpty())
                        {
                            ipMessages.ReplaceError(3, ErrorConstant - 6, "Depth value is invalid");
                            break;
                        }

                        if (theTable.GetValue(i, 1).IsEmpty())
                        {
                            ipMessages.ReplaceError(3, ErrorConstant - 7, "Radius value is invalid");
                            break;
                        }
                    }
                }
            }
            return ipMessages;
        }

        public void Execute(IArray ipParamvalues, ITrackCancel ipTrackcancel, IGPEnvironmentManager inEnvMgr, IGPMessages ipMessage)
        {
            try
            {
                ipMessage.AddMessage(Resources.Validating);
                // Passing false skips the custom input and band checks, leaving only
                // InternalValidate's. A warning stops the run just like an error, and the
                // validation messages are copied into the tool's output.
                IGPMessages validateMessages = Validate(ipParamvalues, false, inEnvMgr);
                if (validateMessages.MaxSeverity == esriGPMessageSeverity.esriGPMessageSeverityError ||
                    validateMessages.MaxSeverity == esriGPMessageSeverity.esriGPMessageSeverityWarning)
                {
                    ipMessage.AddMessages(validateMessages);
                    return;
                }
                ipMessage.AddMessage(Resources.Executing);
                IGPUtilities pGPUtil = new GPUtilitiesClass();

                IGPParameter scalesParam = HydroThinningGPUtils.GetParameterByName(ipParamvalues, "scale");
                IGPValue scaleValue = HydroThinningGPUtils.GetParameterValueByName(ipParamvalues, "scale");
                m_iScale = System.Convert.ToDouble(scaleValue.GetAsText());

                IGPParameter sortOrderParam = HydroThinningGPUtils.GetParameterByName(ipParamvalues, "sort");
                IGPValue sortOrderValue = HydroThinningGPUtils.GetParameterValueByName(ipParamvalues, "sort");
                string pSortOrder = sortOrderValue.GetAsText();
                // Exact, case-sensitive match against the value ParameterInfo sets as default; any
                // other choice leaves m_bDeepBiased false.
                if (pSortOrder.CompareTo("Descending") == 0)
                {
                    m_bDeepBiased = true;
                }
                else
                {
                    m_bDeepBiased = false;
                }

                IGPParameter depthBandTableParam = HydroThinningGPUtils.GetParameterByName(ipParamvalues, "depthBand");
                IGPValueTable theTable = HydroThinningGPUtils.GetParameterValueByName(ipParamvalues, "depthBand") as IGPValueTable;

                // Reallocated from the parameter so the arrays always match the current table,
                // whatever Validate left in them.
                m_dBandMin = new double[theTable.RecordCount];
                m_dBandRadius = new double[theTable.RecordCount];
                for (int i = 0; i < theTable.RecordCount; i++)
                {
                    IGPValue theCell = theTable.GetValue(i, 0);
                    m_dBandMin[i] = System.Convert.ToDouble(theCell.GetAsText());

                    theCell = theTable.GetValue(i, 1);
                    // The distance is multiplied by the map scale and divided by 1000: a row
                    // distance of 2 at scale 50000 gives a radius of 2 * 50000 / 1000 = 100.
                    m_dBandRadius[i] = System.Convert.ToDouble(theCell.GetAsText()) * m_iScale / 1000;
                }

                // At least one band must have a non-zero radius
                if (!m_dBandRadius.Any(r => r != 0))
                {
                    // An empty band table also fails here, since Any returns false when there are
                    // no elements.
                    ipMessage.AddError(3, Resources.ThinnigToolRadiusNotMoreThanZero);
                    return;
                }

                IGPParameter inTableParam = HydroThinningGPUtils.GetParameterByName(ipParamvalues, "inFeatureClass");
                IGPValue inTableValue = HydroThinningGPUtils.GetParameterValueByName(ipParamvalues, "inFeatureClass");
                // The input is opened only when the value is a DEFeatureClass; otherwise
                // m_ipInFeatureClass keeps what Validate stored.
                if (inTableValue is DEFeatureClass)
                {
                    try
                    {
                        IGeoDataset ipInGeoDataset = pGPUtil.OpenDataset(inTableValue) as IGeoDataset;
                        m_ipInFeatureClass = ipInGeoDataset as IFeatureClass;
                        if ( m_ipInFeatureClass == null)
                        {
                            ipMessage.AddError( 2, Resources.ErrorCouldntOpenInputDataset );
                            return;
                        }
                        // Create a feature cursor of the input dataset for processing in the main algorithm
                        m_ipInFeatureCursor = m_ipInFeatureClass.Search(null, false);

                        // Get feature count so we can be more specific in our error/progress messages later
                        int iCount = m_ipInFeatureClass.FeatureCount(null);
                        // FeatureCount with a null filter counts every feature in the class.
                        ipMessage.AddMessage("  " + iCount.ToString() + " " + Resources.UniqueFeaturesFound);
                    }
                    catch (Exception theException)
                    {
                        ipMessage.AddError(2, Resources.ErrorCouldntOpenInputDataset + " " + theException.Message);
                        return;
                    }
                }

                IGPParameter outTableParam = HydroThinningGPUtils.GetParameterByName(ipParamvalues, "outFeatureClass");
                IGPValue outTableValue = HydroThinningGPUtils.GetParameterValueByName(ipParamvalues, "outFeatureClass");

                // The dispatch object runs the system CreateFeatureClass tool, which needs the
                // Data Management toolbox added first.
                GpDispatchClass theGPDispatch = new GpDispatchClass();
                string psPath = ArcDesktopUtility.GetSystemToolBoxPath();
                theGPDispatch.AddToolbox(System.IO.Path.Combine(psPath, "Data Management Tools.tbx"));

                ipMessage.AddMessage(Resources.FeatureClassCreating);
                IPropertySet createParmas = new PropertySetClass();

                string sGeneratePath = outTableValue.GetAsText();
                // Splits the output text at its last backslash into workspace and name, e.g.
                // folder\out.gdb\Thinned gives folder\out.gdb and Thinned. With no backslash
                // iPosition is -1, the workspace falls back to the input's, and Substring(0) keeps
                // the whole text as the name.
                int iPosition = sGeneratePath.LastIndexOf("\\");
                string sPath, sName;
                if (iPosition == -1)
                {
                    sPath = ((IDataset)m_ipInFeatureClass).Workspace.PathName;
                }
                else
                {
                    sPath = sGeneratePath.Substring(0, iPosition);
                }

                sName = sGeneratePath.Substring(iPosition + 1);

                IGeoDataset geoDataset = m_ipInFeatureClass as IGeoDataset;
                createParmas.SetProperty("out_path", sPath);
                createParmas.SetProperty("out_name", sName);
                // With the input as template the output gets the input's fields; Z and M follow
                // the template, and the spatial reference is copied from the opened input.
                createParmas.SetProperty("template", inTableValue.GetAsText());
                createParmas.SetProperty("has_Z", "SAME_AS_TEMPLATE");
                createParmas.SetProperty("has_M", "SAME_AS_TEMPLATE");
                createParmas.SetProperty("spatial_reference", geoDataset.SpatialReference);
                // Validate allows only point and multipoint, so any class that is not point is
                // created as multipoint.
                if (m_ipInFeatureClass.ShapeType == esriGeometryType.esriGeometryPoint)
                {
                    createParmas.SetProperty("geometry_type", "POINT");
                }
                else
                {
                    createParmas.SetProperty("geometry_type", "MULTIPOINT");
                }

                theGPDispatch.Execute("CreateFeatureClass", createParmas, null);

                ipMessage.AddMessage(Resources.OrigIDFieldAdding);
                if (outTableValue is DEFeatureClass)
                {
                    try
                    {
                        // Points the output value at the combined path so that OpenDataset finds
                        // the class CreateFeatureClass just made, including in the
                        // fallback-workspace case.
                        outTableValue.SetAsText(sPath + "\\" + sName);

                        IGeoDataset ipOutGeoDataset = pGPUtil.OpenDataset(outTableValue) as IGeoDataset;
                        m_ipOutFeatureClass = ipOutGeoDataset as IFeatureClass;
                        if (m_ipOutFeatureClass == null)
                        {
                            ipMessage.AddError(2, Resources.ErrorCouldntOpenOutputDataset);
                            return;
                        }
                    }
                    catch (Exception theException)
                    {
                        ipMessage.AddError(2, Resources.ErrorCouldntOpenOutputDataset + " " + theException.Message);
                        return;
                    }
                }

                // AddField returns the class to use from here on, so the field is reassigned.
                m_ipOutFeatureClass = HydroThinningGPUtils.AddField(m_ipOutFeatureClass, "OrigID", esriFieldType.esriFieldTypeInteger);

                ipMessage.AddMessage(Resources.StartThinning);
                IHydroPointThinner thinner = new HydroPointThinner(ipTrackcancel);
                // Both feature classes, the scale, the bias flag and both band arrays are passed
                // by reference; the output already exists with its OrigID field when thinning
                // starts.
                thinner.Thinning(ref m_ipInFeatureClass, ref m_ipOutFeatureClass, m_iScale, m_bDeepBiased, ref m_dBandMin, ref
                    m_dBandRadius);
            }
            catch (Exception e)
            {
                // Any exception from the steps above ends the run here, with its stack trace and
                // message reported as errors with code -1050.
                ipMessage.AddError(-1050, Resources.StackTrace + e.StackTrace);      
                ipMessage.AddError(-1050, "  " + Resources.ErrorMessage + e.Message);
            }
        }

        /// <summary>
        /// No custom renderer is supplied for any parameter.
        /// </summary>
        public object GetRenderer(IGPParameter pParam)
        {
            return null;
        }

        /// <summary>
        /// Builds a new parameter array on every read. The order fixes the indices Validate uses (0
        /// for inFeatureClass, 3 for depthBand), and each Name string must match the lookups in
        /// Validate and Execute.
        /// </summary>
        public IArray ParameterInfo
        {
            get
            {
                //Create an array to hold the parameters
                IArray ipParams = new ESRI.ArcGIS.esriSystem.ArrayClass();

                IGPParameterEdit3 inFeatureClass = new GPParameterClass() as IGPParameterEdit3;
                inFeatureClass.Name = "inFeatureClass";
                inFeatureClass.DisplayName = Resources.InputFeatureClass;
                inFeatureClass.DataType = new DEFeatureClassType() as IGPDataType;
                inFeatureClass.Value = new DEFeatureClass() as IGPValue;
                inFeatureClass.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
                inFeatureClass.Enabled = true;
                inFeatureClass.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
                ipParams.Add(inFeatureClass);

                IGPParameterEdit3 outFeatureClass = new GPParameterClass() as IGPParameterEdit3;
                outFeatureClass.Name = "outFeatureClass";
                outFeatureClass.DisplayName = Resources.OutputFeatureClass;
                outFeatureClass.DataType = new DEFeatureClassType() as IGPDataType;
                outFeatureClass.Value = new DEFeatureClass() as IGPValue;
                outFeatureClass.Direction = esriGPParameterDirection.esriGPParameterDirectionOutput;
                outFeatureClass.Enabled = true;
                outFeatureClass.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
                ipParams.Add(outFeatureClass);

                IGPParameterEdit3 scales = new GPParameterClass() as IGPParameterEdit3;
                scales.Name = "scale";
                scales.DisplayName = Resources.OutputScale;
                scales.DataType = new GPDoubleType();
                scales.Value = new GPDouble();
                scales.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
                scales.Enabled = true;
                scales.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
                ipParams.Add(scales);

                // The depth-band table has two double columns: Execute reads column 0 as a band's
                // minimum depth and column 1 as its distance before scaling.
                IGPValueTableType pGPValueTableTypeDef = new GPValueTableTypeClass() as IGPValueTableType;
                IGPValueTable pGPValueTableDef = new GPValueTableClass() as IGPValueTable;
                ESRI.ArcGIS.Geodatabase.IGPDataType pDataType = new GPDoubleType();

                pGPValueTableTypeDef.AddDataType(pDataType, Resources.DepthZ, 100, null);

                ESRI.ArcGIS.Geodatabase.IGPDataType ipStrDataType = new GPDoubleType();
                pGPValueTableTypeDef.AddDataType(pDataType, Resources.DistanceMM, 100, null);
                pGPValueTableDef.AddDataType(pDataType);
                pGPValueTableDef.AddDataType(ipStrDataType);

                IGPParameterEdit3 depthBandTable = new GPParameterClass() as IGPParameterEdit3;
                depthBandTable.Name = "depthBand";
                depthBandTable.DisplayName = Resources.DepthBand;
                depthBandTable.DataType = pGPValueTableTypeDef as IGPDataType;
                depthBandTable.Value = pGPValueTableDef as IGPValue;
                depthBandTable.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
                depthBandTable.Enabled = true;
                depthBandTable.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
                ipParams.Add(depthBandTable);

                IGPParameterEdit3 sortOrder = new GPParameterClass() as IGPParameterEdit3;
                sortOrder.Name = "sort";
                sortOrder.DisplayName = Resources.SortOrder;
                sortOrder.DataType = new GPStringTypeClass();
                sortOrder.Direction = esriGPParameterDirection.esriGPParameterDirectionInput;
                sortOrder.Enabled = true;
                sortOrder.ParameterType = esriGPParameterType.esriGPParameterTypeRequired;
                // The coded-value domain is built from the SortOrder enum, so the offered choices
                // follow its members.
                IGPCodedValueDomain pCV = new ESRI.ArcGIS.Geoprocessing.GPCodedValueDomainClass();
                IGPString oString1 = new GPStringClass();
                // Descending is the default, which Execute turns into m_bDeepBiased true.
                oString1.Value = SortOrder.Descending.ToString();
                sortOrder.Value = oString1 as IGPValue;
                
                int iEnumCount;
                string[] names = Enum.GetNames(typeof(SortOrder));
                Array values = Enum.GetValues(typeof(SortOrder));

                for (iEnumCount = 0; iEnumCount < names.Length; iEnumCount++)
                {
                    IGPString oString2 = new GPStringClass();
                    // Convert.ToString on a boxed enum yields its name, so each code's value and
                    // label are the same text, which is what Execute compares against
                    // "Descending".
                    oString2.Value = System.Convert.ToString(values.GetValue(iEnumCount)); 
                    pCV.AddCode(oString2 as IGPValue, names[iEnumCount]);
                }
                
                sortOrder.Domain = pCV as IGPDomain;
                ipParams.Add(sortOrder);
                
                return ipParams;
            }
        }

        /// <summary>
        /// Get the name of the current GP Command
        /// </summary>
        public string DisplayName
        {
            get
            {
                return m_sFunctionDisplayName;
            }
        }

        /// <summary>
        /// Get the filename of a help xml file that will be displayed in the GP Tool dialog
        /// </summary>
        public string MetadataFile
        {
            get
            {
                return "Help.xml";
            }
        }

        /// <summary>
        /// Returns the Full Name of the current GP Command (for Creation)
        /// </summary>
        public IName FullName
        {
            get
            {
                // Name must match what HydroThinningGPFactory.GetFunction accepts; the factory set
                // here is what lets this name create a tool instance.
                IGPName ipGPFuncName = new GPFunctionNameClass();
                ipGPFuncName.Category = m_sFunctionCategory;
                ipGPFuncName.Description = m_sFunctionDescription;
                ipGPFuncName.Name = m_sFunctionName;
                ipGPFuncName.DisplayName = m_sFunctionDisplayName;
                ipGPFuncName.Factory = new HydroThinningGPFactory();
                return ipGPFuncName as IName; 
            }
        }

        /// <summary>
        /// Check to make sure if this function is licensed
        /// </summary>
        public bool IsLicensed()
        {
            ESRI.ArcGIS.esriSystem.IAoInitialize iAO = new ESRI.ArcGIS.esriSystem.AoInitializeClass();
            // Only the Advanced product code is checked; any status other than unavailable or not
            // licensed counts as licensed.
            esriLicenseStatus eStatus = iAO.IsProductCodeAvailable(esriLicenseProductCode.esriLicenseProductCodeAdvanced);
            if ((eStatus == esriLicenseStatus.esriLicenseUnavailable)|| (eStatus == esriLicenseStatus.esriLicenseNotLicensed))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Class Id of the dialog that the function will use
        /// </summary>
        public ESRI.ArcGIS.esriSystem.UID DialogCLSID
        {
            get
            {
                return null;
            }
        }

        public string Name
        {
            get
            {
                return m_sFunctionName;
            }
        }

        public int HelpContext
        {
            get
            {
                return 0;
            }
        }

        public string HelpFile
        {
            get
            {
                return null;
            }
        }
        #endregion
    }
}
