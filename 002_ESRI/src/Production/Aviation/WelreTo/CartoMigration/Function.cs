using System;
using System.Runtime.InteropServices;
using System.Linq;
using System.Collections.Generic;

using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.CartoMigration
{
    /// <summary>
    /// Summary description for Function.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7CBFE290-6D1E-4FF2-8730-F01D9CCE1B78")]
    [ComVisible(true)]
    public class Function
    {
        /// <summary>
        /// This function retrieves the Table Name from any PGDB or FGDB. It returns the complete
        /// name for PGDB since it is limited to 160 characters.
        /// </summary>
        /// <param name="pWksp"></param>
        /// <param name="sFullname"></param>
        /// <returns></returns>
        public static string GetTblName(IWorkspace pWksp, string sFullname)
        {
            // Local database workspaces (personal and file geodatabases) and any other non-remote
            // type return the name unchanged. Only remote database workspaces are split, and only
            // the table part is kept. On an exception the handler is called and an empty string is
            // returned, so callers must treat an empty result as failure.
            try
            {
                //declarin variables
                string pDatabaseName = string.Empty;
                string pOwner = string.Empty;
                string pTableName = string.Empty;
               
                switch (pWksp.Type)
                {
                    // if it is Personal Geodatabase then return the complete name of the table
                    case esriWorkspaceType.esriLocalDatabaseWorkspace :
                        return sFullname;
                    // if it is SDE then parse the name to get the exact table name
                    case esriWorkspaceType.esriRemoteDatabaseWorkspace:
                        ISQLSyntax pSQLSyntax = (ISQLSyntax)pWksp;
                        // ParseTableName splits a qualified name into database, owner and table.
                        // For example, "OWNER.ATSROUTES" yields "ATSROUTES"; the database and
                        // owner parts are discarded.
                        pSQLSyntax.ParseTableName(sFullname, out pDatabaseName, out pOwner, out pTableName);
                        break;
                    default:
                        return sFullname;
                }
                
                return pTableName;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Function).Namespace, ex);
            }
            return string.Empty;
        }
        /// <summary>
        /// This function check whether the table is multi feature table or not
        /// </summary>
        /// <param name="pFC">Object of IFeatureClass</param>
        /// <returns>A boolean value TRUE if it is multi feature FC otherwise False</returns>
        public static bool IsMultiFeatureFC(IFeatureClass pFC)
        {
            // True only for a non-annotation class that is the destination of at least five
            // relationship classes and whose name starts with "MULTI" in any letter case. Four
            // relationships, or a name like "SingleRoute", gives false. Errors are reported and
            // also give false.
            try
            {
                // if the featuretype is not Annotation
                if (pFC.FeatureType != esriFeatureType.esriFTAnnotation)
                {
                    // get the name of the table
                    string sFeatureClassName =
                        GeodatabaseUtilities.Table_GetName((ITable)pFC);
                    // counter variable for the number of relationship class attached to the FC
                    int count = 0;
                    // get the list of relationship class of the current FC
                    IEnumRelationshipClass pRelClass = pFC.RelationshipClasses[esriRelRole.esriRelRoleDestination];
                    // get the next relationship class
                    IRelationshipClass pRelClassTemp = pRelClass.Next();
                    // start looping till the last relationnship class of current FC
                    while (pRelClassTemp != null)
                    {
                        // increment the counter
                        count++;
                        // get the next relationship class
                        pRelClassTemp = pRelClass.Next();
                    }
                    
                    // check whether the current FC has atleast 5 relclass and
                    // has prefix match with "Multi"
                    if (count >= 5 && sFeatureClassName.Substring(0, 5).ToUpper() == "MULTI")
                    {
                        // returning true if all the conditions are met
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed check is reported and then treated the same as "not a multi feature
                // class".
                ExceptionHandler.HandleException(typeof(Function).Namespace, ex);
            }
            return false;
        }
        /// <summary>
        /// This function check whether the table is multi feature table or not
        /// </summary>
        /// <param name="sFeatClassName">Feature class Name along with full path</param>
        /// <returns></returns>
        public static bool IsMultiFeatureFCByName(string sFeatClassName)
        {
            // This is a name-only test with no relationship count. The name must be longer than
            // six characters, so "MULTI" and "Multi1" give false while "Multi_X" gives true.
            try
            {
                if (sFeatClassName.Length > 6 && sFeatClassName.Substring(0, 5).ToUpper() == "MULTI")
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A null name throws here, is reported, and the method returns false.
                ExceptionHandler.HandleException(typeof(Function).Namespace, ex);
            }
            return false;
        }
        /// <summary>
        /// This function removes the entry from the dictionary if the length of the list is zero.
        /// Will return -1 if the function failed, 0 if not entrues are removed from the dictinary
        /// and >0 of some entries are removed;
        /// </summary>
        /// <param name="dict">The dictionary</param>
        /// <returns></returns>
        public static int RemoveEmptyCollections(Dictionary<string, List<IFeature>> dict)
        {
            // The keys are copied to a list first, because removing from a Dictionary while
            // enumerating its Keys throws. Null lists and empty lists are both removed. For
            // example, {a:[f], b:[], c:null} leaves only a and returns 2.
            try
            {
                // counter variable
                int count = 0;
                // holding temporary value of the list
                List<IFeature> pListFeature = null;
                // getting all the keys from the dictionary
                List<string> keys = dict.Keys.ToList();
                // start looping on each key value
                foreach (string key in keys)
                {
                    // getting the list of features
                    pListFeature = dict[key];
                    // check whether the list contains zero feature
                    if (pListFeature == null || pListFeature.Count == 0)
                    {
                        // increment the counter
                        count++;
                        // remove the corresponding key value pair from the dictionary
                        dict.Remove(key);
                    }
                }
                // Returns 0 when nothing was removed. Returns -1 only through the catch, for
                // example when dict is null.
                return count;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(Function).Namespace, ex);
            }
            // returnning -1 if failed
            return -1;
        }
    }
}
