/*
 * Replaces client-key references in OrgAuth association rows with the GFID of the matching OrgAuth
 * record. The constructor reads the whole OrgAuth table once into a CLIENTKEY_ID-to-GFID lookup,
 * and ProcessFeature then consults that lookup for every exported OrgAuth feature.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class AIXM51ExportOrgauthAssocLogic : IAIXMExportLogic
    {
        private const string _c_overrideKey = "orgauthoverridekey";
        private const string _c_parentKey = "orgauthassoc.parent_id";
        private const string _c_childKey = "orgauthassoc.child_id";
        private Dictionary<string, string> _orgauthData;

        public AIXM51ExportOrgauthAssocLogic(IFeatureWorkspace workspace)
        {
            _orgauthData = new Dictionary<string, string>();
            IAeroQualifiedName qName = new Utilities.AeroQualifiedName(workspace as IWorkspace);
            ITable orgauthTable = qName.GetTable("OrgAuth");
            // A recycling cursor over all rows is enough because each row's values are copied out
            // as strings before the next row is fetched.
            ICursor cursor = orgauthTable.Search(null, true);

            int gfid_index = cursor.FindField("GFID");
            int client_index = cursor.FindField("CLIENTKEY_ID");
            IRow row = cursor.NextRow();
            while (row != null)
            {
                // The row's GFID is stored as the value and its CLIENTKEY_ID as the key; rows
                // without a CLIENTKEY_ID have nothing to match and are left out.
                string gfid = row.Value[gfid_index].ToString();
                string clientKey = row.Value[client_index].ToString();
                if (!string.IsNullOrEmpty(clientKey))
                    _orgauthData.Add(clientKey, gfid);
                row = cursor.NextRow();
            }
            Marshal.ReleaseComObject(cursor);
            Marshal.ReleaseComObject(orgauthTable);
        }

        public AIXMExportFeature ProcessFeature(AIXMExportFeature feature, IRow row, AIXMExportFeatureSupplement supplement)
        {
            // Only OrgAuth features are touched, with the name compared case-insensitively, and
            // the rows come from the feature's own SupplementalData rather than from the
            // supplement argument.
            if (feature.TableName.ToLower() == "OrgAuth".ToLower())
            {
                foreach (var dict in feature.SupplementalData.Data)
                {
                    if (dict.ContainsKey(_c_parentKey) && _orgauthData.ContainsKey(dict[_c_parentKey]))
                    {
                        dict[_c_overrideKey] = _orgauthData[dict[_c_parentKey]];
                    }
                    // The child check runs second, so when both parent_id and child_id match, the
                    // child's GFID is what stays under the override key; a row with neither match
                    // gets no override key.
                    if (dict.ContainsKey(_c_childKey) && _orgauthData.ContainsKey(dict[_c_childKey]))
                    {
                        dict[_c_overrideKey] = _orgauthData[dict[_c_childKey]];
                    }
                }
            }
            return feature;
        }
    }
}
