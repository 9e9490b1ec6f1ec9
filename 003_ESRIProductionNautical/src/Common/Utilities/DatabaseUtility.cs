/*
 * Extension helpers over ArcObjects geodatabase interfaces that read and write rows, look up and
 * check fields, walk dataset names, create feature classes, manage versioning and translate
 * subtype codes. Rows and dataset names come out as lazy sequences, so cursors and sub-enumerators
 * are only handed to DotNETUtility.Release when enumeration ends or the enumerator is disposed.
 * SetValue relies on CheckFieldValue and GetDefaultValue to coerce a value into what the target
 * field accepts. DatasetExists and DeleteTable both qualify names through GetFullDatasetName, so
 * remote database workspaces are matched on their database.user.name form.
 */
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical.Common.Utilities
{
    /// <summary>
    /// Class that provides functions to handle operations in a database.
    /// </summary>
    public static class DatabaseUtility
    {
        /// <summary>
        /// Find and return all the rows in the specified map.
        /// </summary>
        /// <param name="table">The specified table.</param>
        /// <param name="queryFilter">The query filter.</param>
        /// <returns>The row collection.</returns>
        public static IEnumerable<IRow>
            FindRows(this ITable table, IQueryFilter queryFilter = null)
        {
            // Recycling is false, so each yielded row is a separate object that stays valid after
            // the cursor moves on. A null filter, the default, selects every row.
            return table.Search(queryFilter, false).GetRows();
        }

        /// <summary>
        /// Get all the rows in the specified cursor.
        /// </summary>
        /// <param name="cursor">The specified cursor.</param>
        /// <returns>The row collection.</returns>
        public static IEnumerable<IRow> GetRows(this ICursor cursor)
        {
            // The iterator is lazy: nothing is read until enumeration starts.
            try
            {
                IRow row = cursor.NextRow();

                while (row != null)
                {
                    yield return row;
                    row = cursor.NextRow();
                }
            }
            finally
            {
                // This finally runs when the loop reaches the end or when the enumerator is
                // disposed, which foreach does on break, so an early exit still releases the
                // cursor.
                DotNETUtility.Release(cursor);
            }
        }

        public static bool IsExistField(this ITable table, string name)
        {
            return (table.FindField(name) >= 0);
        }

        public static bool FieldIsTypeOf(this ITable table, string name, esriFieldType fieldType)
        {
            IField field = table.GetField(name);
            // Returns false both when the field is missing and when it has a different type.
            return (field != null) && (field.Type == fieldType);
        }

        public static IField CreateField(string name, esriFieldType type)
        {
            // The field is only named and typed; length, nullability and defaults are left as
            // FieldClass sets them, and nothing is added to any table.
            return new FieldClass
            {
                Name = name,
                Type = type
            };
        }

        public static IEnumerable<IField> GetFields(this IFields fields)
        {
            // Yields fields in index order, the same order FindField indexes use.
            for (int i = 0; i < fields.FieldCount; ++i)
            {
                yield return fields.Field[i];
            }
        }

        public static IField GetField(this ITable table, string fieldName)
        {
            if (IsExistField(table, fieldName))
            {
                int intIndex = table.FindField(fieldName);
                if (intIndex != -1)
                {
                    return table.Fields.Field[intIndex];
                }
            }

            return null;
        }

        /// <summary>
        /// Checks by formatting the value with ToString and parsing it as the field's type in the
        /// current culture, e.g. "40000" fails for SmallInteger because it exceeds short.MaxValue.
        /// A null value throws on ToString; SetValue avoids that by turning null into DBNull, whose
        /// text is empty and so fails every numeric and date parse.
        /// </summary>
        public static bool CheckFieldValue(object value, esriFieldType fieldType)
        {
            switch (fieldType)
            {
                case esriFieldType.esriFieldTypeSmallInteger:
                    short smallInteger;
                    return short.TryParse(value.ToString(), out smallInteger);

                case esriFieldType.esriFieldTypeInteger:
                    int intInteger;
                    return int.TryParse(value.ToString(), out intInteger);

                case esriFieldType.esriFieldTypeSingle:
                    float singleNumber;
                    return float.TryParse(value.ToString(), out singleNumber);

                case esriFieldType.esriFieldTypeDouble:
                    double doubleNumber;
                    return double.TryParse(value.ToString(), out doubleNumber);

                // Any value can be stored as a string, so no parse is attempted.
                case esriFieldType.esriFieldTypeString:
                    return true;

                case esriFieldType.esriFieldTypeDate:
                    System.DateTime date;
                    return System.DateTime.TryParse(value.ToString(), out date);

                // Any type not listed (for example GUID, OID, blob or geometry) is reported as
                // invalid, which makes SetValue replace the value with GetDefaultValue's null.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Fallback used by SetValue when a value fails CheckFieldValue. Numeric types all get the
        /// int 0, strings get an empty string, and dates get the current local time, so the stored
        /// date depends on when the write happens.
        /// </summary>
        public static object GetDefaultValue(esriFieldType fieldType)
        {
            switch (fieldType)
            {
                case esriFieldType.esriFieldTypeInteger:
                case esriFieldType.esriFieldTypeDouble:
                case esriFieldType.esriFieldTypeSingle:
                case esriFieldType.esriFieldTypeSmallInteger:
                    return 0;

                case esriFieldType.esriFieldTypeString:
                    return "";

                case esriFieldType.esriFieldTypeDate:
                    return System.DateTime.Now;

                default:
                    return null;
            }
        }

        public static object GetValue(this IRow row, int fieldIndex)
        {
            // -1 is what FindField returns for a missing field, so a caller can pass that result
            // straight in and get null.
            if (fieldIndex == -1)
            {
                return null;
            }

            object value = row.Value[fieldIndex];
            // DBNull is mapped to null so callers only test for one kind of empty value.
            if (System.Convert.IsDBNull(value))
            {
                return null;
            }

            return value;
        }

        public static void SetValue(this IRow row, int fieldIndex, object value)
        {
            // Writes to a missing field are silently ignored, mirroring GetValue.
            if (fieldIndex == -1)
            {
                return;
            }

            if (value == null)
            {
                // Normalising to DBNull lets the following checks treat null and DBNull the same
                // way.
                value = System.Convert.DBNull;
            }

            IField field = row.Fields.Field[fieldIndex];
            if (System.Convert.IsDBNull(value) && !field.IsNullable)
            {
                // A non-nullable field cannot take DBNull, so its own default value is tried
                // instead; if that default is itself DBNull or unparsable, the type check below
                // replaces it again.
                value = field.DefaultValue;
            }

            // A DBNull that reaches this point in a nullable field skips the type check, so it is
            // stored as null.
            if (!(System.Convert.IsDBNull(value) && field.IsNullable) && !CheckFieldValue(value, field.Type))
            {
                // Example: writing "abc" to an Integer field fails int.TryParse and stores 0;
                // writing "12" passes and the string is stored as given.
                value = GetDefaultValue(field.Type);
            }

            row.Value[fieldIndex] = value;
        }

        public static IEnumerable<IDatasetName> GetDatasetNames(this IEnumDatasetName enumDatasetName,
                                                                bool recursively)
        {
            // Reset makes the walk start from the first name even if the enumerator was partly
            // read earlier.
            enumDatasetName.Reset();

            IDatasetName datasetName;
            while ((datasetName = enumDatasetName.Next()) != null)
            {
                // Each parent is yielded before its subset names, giving a depth-first,
                // parent-first order.
                yield return datasetName;

                if (recursively)
                {
                    IEnumDatasetName enumSubDatasetName = datasetName.SubsetNames;
                    if (enumSubDatasetName != null)
                    {
                        try
                        {
                            // Recursing with true means nested subsets at any depth are included.
                            var subsetNames = enumSubDatasetName.GetDatasetNames(true);
                            foreach (var subsetName in subsetNames)
                            {
                                yield return subsetName;
                            }
                        }
                        finally
                        {
                            // The sub-enumerator is released after its names have been yielded, or
                            // when the outer enumeration is disposed partway through.
                            DotNETUtility.Release(enumSubDatasetName);
                        }
                    }
                }
            }
        }

        public static IEnumerable<IDatasetName> GetDatasetNames(this IWorkspace workspace,
                                                                bool recursively)
        {
            // esriDTAny asks for names of every dataset type, not only feature classes.
            var enumDatasetName = workspace.get_DatasetNames(esriDatasetType.esriDTAny);
            return enumDatasetName.GetDatasetNames(recursively);
        }

        /// <summary>
        /// 确认要素类在指定的workspace中是否存在
        /// </summary>
        /// <param name="ipWorkspace">目标workspace接口实例</param>
        /// <param name="strFeatureClassName">要素类名称</param>
        /// <returns>判定结果(存在/不存在)</returns>
        public static bool DatasetExists(this IWorkspace ipWorkspace, string strFeatureClassName)
        {
            // For a remote database workspace the name becomes database.user.name, e.g.
            // DB.USER.Buoys; other workspaces keep the name unchanged.
            string strFullFeatureClassName = ipWorkspace.GetFullDatasetName(strFeatureClassName);
            if (ipWorkspace is IWorkspace2)
            {
                // Only feature class and table names are checked in this branch, so other dataset
                // types with the same name do not count.
                esriDatasetType[] datasetTypes = { esriDatasetType.esriDTFeatureClass, esriDatasetType.esriDTTable };
                foreach (esriDatasetType dt in datasetTypes)
                {
                    // 使用IWorkspace2接口的方法判定要素类是否存在
                    if (((IWorkspace2)ipWorkspace).get_NameExists(dt, strFullFeatureClassName))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // 使用自定义递归方法判定要素类是否存在
                // 遍历workspace中的所有要素类
                if (ipWorkspace.GetDatasetNames(true).Any(x => string.Compare(x.Name, strFullFeatureClassName, true) == 0))
                {
                    // Without IWorkspace2 every dataset name, including nested ones, is scanned
                    // and compared case-insensitively.
                    return true;
                }
            }

            return false;
        }

        public static ITable OpenTable(this IWorkspace workspace, string name)
        {
            // Throws InvalidCastException if the workspace does not implement IFeatureWorkspace.
            return ((IFeatureWorkspace)workspace).OpenTable(name);
        }

        public static void DeleteTable(this IWorkspace workspace, string name)
        {
            // The qualified name is recomputed for each candidate and compared case-sensitively,
            // unlike DatasetExists. If no name matches, nothing is deleted and no error is raised.
            var datasetName = workspace.GetDatasetNames(true).FirstOrDefault(d => d.Name.Equals(workspace.GetFullDatasetName(name)));
            if (datasetName != null)
                ((IFeatureWorkspaceManage)workspace).DeleteByName(datasetName);
        }

        public static string GetFullDatasetName(this IWorkspace workspace, string name)
        {
            if (!(workspace is IRemoteDatabaseWorkspace))
            {
                return name;
            }
            // Both parts come from IDatabaseConnectionInfo, so a remote workspace that does not
            // implement it would fail here with a null reference.
            return name = string.Concat((workspace as IDatabaseConnectionInfo).ConnectedDatabase,
                                        ".",
                                        (workspace as IDatabaseConnectionInfo).ConnectedUser,
                                        ".",
                                        name);
        }

        public static IFeatureClass CreateFeatureClass(this IWorkspace destinationWorkspace,
                                                       string tableName,
                                                       esriGeometryType geometryType,
                                                       IEnumerable<IField> fields,
                                                       ESRI.ArcGIS.Geometry.ISpatialReference spatialReference)
        {
            // The description's required fields supply the object ID and geometry fields the new
            // class needs.
            IObjectClassDescription objectClassDesc = new FeatureClassDescription();
            IFields requiredFields = objectClassDesc.RequiredFields;

            // The geometry field's definition is edited in place, so the geometry type and spatial
            // reference set here are carried into requiredFields.
            IField field = requiredFields.GetFields().First(f => f.Type == esriFieldType.esriFieldTypeGeometry);
            IGeometryDefEdit geometryDef = (IGeometryDefEdit) field.GeometryDef;
            geometryDef.GeometryType = geometryType;
            geometryDef.SpatialReference = spatialReference;

            // Caller fields are appended after the required ones; passing null creates a class
            // with only the required fields.
            if (fields != null)
            {
                foreach (IField fieldItem in fields)
                {
                    ((IFieldsEdit) requiredFields).AddField(fieldItem);
                }
            }

            // The geometry field's name becomes the shape field name, and an empty configuration
            // keyword is passed.
            return ((IFeatureWorkspace) destinationWorkspace).CreateFeatureClass(tableName, requiredFields,
                                                                                 objectClassDesc.InstanceCLSID,
                                                                                 objectClassDesc.ClassExtensionCLSID,
                                                                                 esriFeatureType.esriFTSimple, field.Name,
                                                                                 "");
        }

        public static IFeatureClass CreateFeatureClassWithinDataset(this IFeatureDataset featureDataset,
                                                                    string featureClassName,
                                                                    esriGeometryType geometryType,
                                                                    IEnumerable<IField> fields,
                                                                    ESRI.ArcGIS.Geometry.ISpatialReference
                                                                        spatialReference)
        {
            //定义要素类
            IObjectClassDescription objectClassDesc = new FeatureClassDescription();
            // Builds the field set the same way as CreateFeatureClass; only the container differs,
            // since the class is created inside the feature dataset and takes its place in that
            // dataset.
            IFields requiredFields = objectClassDesc.RequiredFields;


            //设置要素类字段
            IField field =
                requiredFields.GetFields().First(field1 => field1.Type == esriFieldType.esriFieldTypeGeometry);
            IGeometryDefEdit geometryDef = (IGeometryDefEdit) field.GeometryDef;
            geometryDef.GeometryType = geometryType;
            geometryDef.SpatialReference = spatialReference;

            if (fields != null)
            {
                foreach (IField fieldItem in fields)
                {
                    ((IFieldsEdit) requiredFields).AddField(fieldItem);
                }
            }


            return featureDataset.CreateFeatureClass(featureClassName, requiredFields, objectClassDesc.InstanceCLSID,
                                                     objectClassDesc.ClassExtensionCLSID, esriFeatureType.esriFTSimple,
                                                     field.Name, "");
        }

        public static string GetSqlFieldPrefix(this ISQLSyntax sqlSyntax)
        {
            // The delimited-identifier characters are used to quote field names in SQL text for
            // this data source.
            return sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierPrefix);
        }

        public static string GetSqlFieldSuffix(this ISQLSyntax sqlSyntax)
        {
            return sqlSyntax.GetSpecialCharacter(esriSQLSpecialCharacters.esriSQL_DelimitedIdentifierSuffix);
        }

        public static bool IsVersionedSupported(this ITable table)
        {
            // A pure type test; it does not tell whether the table is actually registered as
            // versioned.
            return table is IVersionedObject3;
        }

        public static bool IsVersioned(this IVersionedObject3 versionObject)
        {
            // Registration alone is not enough; the privilege check below must also pass.
            if (!versionObject.IsRegisteredAsVersioned)
            {
                return false;
            }

            var privilege = (ISQLPrivilege)((IDataset)versionObject).FullName;
            if (privilege == null)
            {
                return false;
            }

            // The mask 15 sets the four lowest bits, and the test needs every one of them granted,
            // e.g. privileges 7 gives 7 & 15 = 7, not 15, so the result is false.
            int privileges = 15;
            if ((privilege.SQLPrivileges & privileges) != privileges)
            {
                return false;
            }

            return true;
        }

        public static void SetAsVersioned(this IVersionedObject3 versionedObject,
                                          string userName)
        {
            // Already registered with the full privilege mask, so there is nothing to change.
            if (versionedObject.IsVersioned())
            {
                return;
            }

            try
            {
                bool registered, movingEditsToBranch;
                versionedObject.GetVersionRegistrationInfo(out registered, out movingEditsToBranch);
                // An unregistered object is registered with false passed; one registered with
                // movingEditsToBranch set is unregistered and registered again with false so that
                // setting is changed.
                if (!registered)
                {
                    versionedObject.RegisterAsVersioned3(false);
                }
                else if (movingEditsToBranch)
                {
                    versionedObject.UnRegisterAsVersioned3(false);
                    versionedObject.RegisterAsVersioned3(false);
                }

                var privilege = (ISQLPrivilege)((IDataset)versionedObject).FullName;
                if (privilege != null)
                {
                    int privileges = 15;
                    // Grants the same mask of 15 that IsVersioned checks for, so a successful call
                    // makes IsVersioned true for an object that ends up registered.
                    privilege.Grant(userName, privileges, false);
                }
            }
            catch
            {
                throw;
            }
        }

        public static IEnumerable<KeyValuePair<int, string>> GetSubtypeValuesPairs(this ISubtypes ipSubtypes)
        {
            var subtypes = ipSubtypes.Subtypes;
            string subtypeName;
            int subtypeCode;

            // Next returns null after the last subtype, which ends the loop; the code comes back
            // through the out parameter.
            while ((subtypeName = subtypes.Next(out subtypeCode)) != null)
            {
                yield return new KeyValuePair<int, string>(subtypeCode, subtypeName);
            }
        }

        public static ISubtypes GetSubtypes(this IFeatureClass featureClass, string strSubtypeFieldName = null)
        {
            var ipSubtypes = featureClass as ISubtypes;

            if (ipSubtypes == null)
                return null;

            // When a field name is given it must equal the class's subtype field exactly
            // (case-sensitive), otherwise the class is treated as having no usable subtypes.
            if (!string.IsNullOrEmpty(strSubtypeFieldName) && !ipSubtypes.SubtypeFieldName.Equals(strSubtypeFieldName))
                return null;

            return ipSubtypes;
        }

        public static int GetSubtypeCodedValue(this IFeatureClass featureClass, string strSubtypeCodedName,
                                               string strSubtypeFieldName = null)
        {
            // -1 is the result when there are no subtypes, no name matches, or more than one
            // matches.
            int subtypeCodedValue = -1;

            var ipSubtypes = featureClass.GetSubtypes(strSubtypeFieldName);
            if (ipSubtypes == null)
                return subtypeCodedValue;

            try
            {
                // Single throws on zero or several matches; the empty catch turns both cases into
                // -1. Matching on the name is case-sensitive.
                subtypeCodedValue = ipSubtypes.GetSubtypeValuesPairs().
                    Single(p => p.Value.Equals(strSubtypeCodedName)).Key;
            }
            catch
            {
            }

            return subtypeCodedValue;
        }

        public static string GetSubtypeCodedName(this IFeatureClass featureClass, int strSubtypeCodedValue,
                                                 string strSubtypeFieldName = null)
        {
            // An empty string is returned on no subtypes, no match or duplicate codes.
            string subtypeCodedName = string.Empty;

            var ipSubtypes = featureClass.GetSubtypes(strSubtypeFieldName);
            if (ipSubtypes == null)
                return subtypeCodedName;

            try
            {
                // Same lookup as GetSubtypeCodedValue in reverse, matching on the code instead of
                // the name.
                subtypeCodedName = ipSubtypes.GetSubtypeValuesPairs().
                    Single(p => p.Key == strSubtypeCodedValue).Value;
            }
            catch
            {
            }

            return subtypeCodedName;
        }
    }
}
