// Stand-in for the host's GPUtilities coclass (geoprocessing): opens the workspace (store file) or dataset at a
// catalog path, makes data elements of names, unpacks parameter values and checks parameters against their types.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("8E3D5B1F-4A6C-4F27-B9D0-3C5E7A1B9F62")]
    public class GPUtilitiesClass : IGPUtilities4
    {
        public object OpenFromString(string catalogPath)
        {
            return GdbCatalogPath.Open(catalogPath);
        }

        /// <summary>The dataset a data element value names; null when there is none.</summary>
        public object OpenDataset(IGPValue value)
        {
            if (value == null || value.IsEmpty()) return null;
            try
            {
                return GdbCatalogPath.Open(value.GetAsText());
            }
            catch (COMException)
            {
                return null;
            }
        }

        public IDataElement MakeDataElementFromNameObject(IName name)
        {
            IDataset dataset = name.Open() as IDataset;
            if (dataset == null) throw new COMException("The name does not name a dataset.", unchecked((int)0x80070057));
            DEFeatureClass element = dataset is IFeatureClass ? new DEFeatureClass() : new DETable();
            element.SetAsText(GdbCatalogPath.Of(dataset));
            return element;
        }

        public IGPValue UnpackGPValue(object Value)
        {
            IGPParameter p = Value as IGPParameter;
            return p != null ? p.Value : Value as IGPValue;
        }

        public IGPEnvironment GetEnvironment(IArray environments, string Name)
        {
            for (int i = 0; environments != null && i < environments.Count; i++)
            {
                IGPEnvironment e = environments.get_Element(i) as IGPEnvironment;
                if (e != null && string.Equals(e.Name, Name, StringComparison.OrdinalIgnoreCase)) return e;
            }
            return null;
        }

        /// <summary>One message a parameter: an error when a required input is empty (checkValues), or an input
        /// data element names nothing that opens; informative otherwise.</summary>
        public IGPMessages InternalValidate(IArray paramInfo, IArray paramValues, bool updateValues, bool checkValues, IGPEnvironmentManager envMgr)
        {
            GPMessagesClass messages = new GPMessagesClass();
            for (int i = 0; i < paramValues.Count; i++)
            {
                IGPParameter p = paramValues.get_Element(i) as IGPParameter;
                IGPValue v = UnpackGPValue(p);
                if (checkValues && p != null && p.ParameterType == esriGPParameterType.esriGPParameterTypeRequired && (v == null || v.IsEmpty()))
                    messages.AddError(735, (p.DisplayName ?? p.Name) + ": Value is required");
                else if (p != null && p.Direction == esriGPParameterDirection.esriGPParameterDirectionInput && v is DEFeatureClass && !v.IsEmpty() && OpenDataset(v) == null)
                    messages.AddError(732, (p.DisplayName ?? p.Name) + ": Dataset " + v.GetAsText() + " does not exist or is not supported");
                else
                    messages.AddMessage("");
            }
            return messages;
        }
    }
}
