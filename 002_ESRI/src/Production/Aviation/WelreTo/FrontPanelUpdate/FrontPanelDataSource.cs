/*
 * Reads and writes front-panel values (effective-from and effective-to dates, ECN date, NSN and
 * distribution type) in the FrontPanelInformation geodatabase table, where rows are keyed by
 * product, series and mapsheet. Before doing its work, every public getter and setter makes sure
 * the table holds the product's rows. The first request for a product in this instance runs
 * PopulateTable, which inserts a row for each catalog product of that class not yet stored and
 * then records the product in m_checkedStates. Queries are built by ConstructWhereClause and run
 * through search or update cursors. Writes run inside a workspace edit session that is saved when
 * it stops, and cursors are released with Marshal.FinalReleaseComObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.ArcGIS.Geodatabase;
using System.Collections;
using ESRI.Production.Aeronautical.Engine;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    public class FrontPanelDataSource
    {
      private IWorkspace m_workspace;
        private ITable m_table;
        /// <summary>
        /// The constructor matches this name case-insensitively against the unqualified name of
        /// each table, so database and owner qualifiers on the stored name do not matter.
        /// </summary>
        private const string m_tableName = "FrontPanelInformation";
        private const string m_solutionName = "Aeronautical";
        private const string m_productField = "Product";

        private const string m_seriesField = "Series";
        private const string m_effectiveFromField = "Effective_From";
        private const string m_effectiveToField = "Effective_To";
        private const string m_ecnEffectiveField = "ECN_Effective";
        private const string m_mapsheetField = "Mapsheet";
        private const string m_nsnField = "NSN";

        /// <summary>
        /// These are cached in the constructor, where FieldIndex throws if Product, Series or
        /// Mapsheet is missing; GetNSNList reads m_mapidIndex for each row.
        /// </summary>
        private int m_productIndex;
        private int m_chartSeriesIndex;
        private int m_mapidIndex;

        /// <summary>
        /// Holds the product names that PopulateTable has already handled in this instance; each
        /// public accessor checks it so the catalog-to-table sync is not repeated on every call.
        /// </summary>
        private StringCache m_checkedStates = null;

        /// <summary>
        /// Accepts a geodatabase we're currently connected to and initializes the table wrapper.
        /// </summary>
        /// <param name="workspace"></param>
        public FrontPanelDataSource(IWorkspace workspace)
        {
            m_workspace = workspace;

              // The name check runs before the enumeration below, and both failures raise the same
              // message with the workspace path.
              if (!((IWorkspace2)m_workspace).get_NameExists(esriDatasetType.esriDTTable, m_tableName))
              {
                  throw new Exception("Table " + m_tableName + " does not exist in " + workspace.PathName + ".");
              }

              // The enumeration finds the actual dataset object: the name part returned by
              // ParseFullTableName is compared case-insensitively with m_tableName, and the first
              // match wins.
              IEnumDataset enumDatasets = m_workspace.get_Datasets(esriDatasetType.esriDTTable);
              IDataset pDataset = enumDatasets.Next();
              while (pDataset != null)
              {
                  string database = "";
                  string owner = "";
                  string oName = "";
                  WorkspaceUtilities.ParseFullTableName(pDataset, out database, out owner, out oName);
                  if (oName.ToUpper() == m_tableName.ToUpper())
                  {
                      m_table = pDataset as ITable;
                      break;
                  }

                  pDataset = enumDatasets.Next();
              }
              // This is reached when NameExists succeeded but no enumerated table's unqualified
              // name matched.
              if (m_table == null)
              {
                  throw new Exception("Table " + m_tableName + " does not exist in " + workspace.PathName + ".");
              }

            m_productIndex = FieldIndex(m_table.Fields, m_productField);
            m_chartSeriesIndex = FieldIndex(m_table.Fields, m_seriesField);
            m_mapidIndex = FieldIndex(m_table.Fields, m_mapsheetField);

            // It starts empty, so the first accessor call for each product triggers PopulateTable.
            m_checkedStates = new StringCache();
        }

        /// <summary>
        /// Get index of FIELDNAME in fields
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        int FieldIndex(IFields fields, string fieldName)
        {
            //Instead of returning -1 if the field is not found, we'll throw an exception as
            //  trying to  save the changes will anyway run into a problem
            int i = -1;
            // The work sits in finally blocks, so the check in the inner finally always runs; if
            // FindField itself throws, the exception raised by that check replaces the original
            // one.
            try
            {
            }
            finally
            {
                try
                {
                    // A null field set or an empty name skips FindField and leaves i at -1, so
                    // those inputs throw as well.
                    if (fields != null && "" != fieldName)
                    {
                        i = fields.FindField(fieldName);
                    }
                }
                finally
                {
                    if (i < 0)
                    {
                        throw new Exception("Missing [" + fieldName + "] field from table!");
                    }
                }
            }

            return i;
        }

      /// <summary>
      /// The ECN date uses the same GetEffective and SetEffective paths as the effective-from and
      /// effective-to dates; only the column differs.
      /// </summary>
      public EffectiveDate GetECNDate(string product, string series)
      {
        return GetEffective(product, series, m_ecnEffectiveField);
      }

      public void SetECNDate(string product, string chartSeries, EffectiveDate date)
      {
        SetEffective(product, chartSeries, m_ecnEffectiveField, date);
      }

        /// <summary>
        /// Returns the date when the chart expires
        /// </summary>
        /// <param name="product"></param>
        /// <param name="series"></param>
        /// <returns></returns>
        public EffectiveDate GetEffectiveToDate(string product, string series)
        {
            return GetEffective(product, series, m_effectiveToField);
        }

        /// <summary>
        /// Sets the date when the chart expires.  
        /// </summary>
        /// <param name="product"></param>
        /// <param name="series"></param>
        /// <param name="date"></param>
        public void SetEffectiveToDate(string product, string chartSeries, EffectiveDate date)
        {
            SetEffective(product, chartSeries, m_effectiveToField, date);
        }

        /// <summary>
        /// Returns the date when the chart comes into effect.
        /// </summary>
        /// <param name="product"></param>
        /// <param name="series"></param>
        /// <returns></returns>
        public EffectiveDate GetEffectiveFromDate(string product, string series)
        {
            return GetEffective(product, series, m_effectiveFromField);
        }

        /// <summary>
        /// Sets the date when the chart comes into effect.
        /// </summary>
        /// <param name="product"></param>
        /// <param name="series"></param>
        /// <param name="date"></param>
        public void SetEffectiveFromDate(string product, string chartSeries, EffectiveDate date)
        {
            SetEffective(product, chartSeries, m_effectiveFromField, date);
        }
        /// <summary>
        /// Returns the NSN of passed in product and mapid
        /// </summary>
        /// <param name="product"></param>
        /// <param name="chart"></param>
        /// <returns></returns>
        public NSNumber GetNSN(string product, string chart)
        {
            if (!m_checkedStates.Contains(product))
            {
                PopulateTable(product);
            }

            // These indexes are looked up on each call, so a table without NSN or DistributionType
            // fails only when an NSN method is used.
            int nsnIndex = FieldIndex(m_table.Fields, m_nsnField);
            int distributionIndex = FieldIndex(m_table.Fields, "DistributionType");
            // Series is passed empty, so it adds no condition; the row is found by product and
            // mapsheet alone, and only the first match is read.
            ICursor cSearch = GetSearchCursor(product, "", chart, null);

            IRow row = cSearch.NextRow();
            // A missing row or a null NSN gives null; a null DistributionType becomes an empty
            // string through the default passed to GetValue.
            if (row != null && row.get_Value(nsnIndex).GetType() != typeof(System.DBNull))
            {
                string Distribution = SummaryTableUtilities.GetValue<string>(row, distributionIndex, "");
                NSNumber nsn = new NSNumber(chart, (string)row.get_Value(nsnIndex), Distribution);
                Marshal.FinalReleaseComObject(cSearch);
                return nsn;
            }

            Marshal.FinalReleaseComObject(cSearch);
            return null;
        }
        /// <summary>
        /// Sets the NSN for Passed in NSN object. Will not update dist type
        /// </summary>
        /// <param name="product"></param>
        /// <param name="chart"></param>
        /// <param name="nsn"></param>
        public void SetNSN(string product, string chart, NSNumber nsn)
        {
            if (!m_checkedStates.Contains(product))
            {
                PopulateTable(product);
            }

            int index = FieldIndex(m_table.Fields, m_nsnField);
            IWorkspaceEdit edit = (IWorkspaceEdit)m_workspace;
            // StartEditing(false) opens a session without undo and redo, and StopEditing(true)
            // below saves the edits.
            edit.StartEditing(false);
            edit.StartEditOperation();

            ICursor cUpdate = GetUpdateCursor(product, "", chart, null);

            // Only the first row matching product and mapsheet is updated; when none matches,
            // nothing is written but the session is still opened and saved.
            IRow row = cUpdate.NextRow();
            if (row != null)
            {
                //Update row value
                row.set_Value(index, nsn.NSN);
                cUpdate.UpdateRow(row);
            }
            edit.StopEditOperation();
            edit.StopEditing(true);

            Marshal.FinalReleaseComObject(cUpdate);
        }
        /// <summary>
        /// Accepts list of passed in Mapids and returns ArrayList of NSNumber objects
        /// </summary>
        /// <param name="charts"></param>
        /// <returns></returns>
        public ArrayList GetNSNList(string product, ArrayList charts)
        {
            if (!m_checkedStates.Contains(product))
            {
                PopulateTable(product);
            }           
            int nsnIndex = FieldIndex(m_table.Fields, m_nsnField);
            int distributionIndex = FieldIndex(m_table.Fields, "DistributionType");
            ArrayList nsnList = new ArrayList();
            // If charts is null or empty, ConstructWhereClause leaves out the Mapsheet IN
            // condition, so every row of the product is returned.
            ICursor cSearch = GetSearchCursor(product, "", "", charts);

            IRow row = cSearch.NextRow();
            while (row != null)
            {
                //Get NS number (Electronic chart number)
                string nsp = "";
                // A null NSN becomes an empty string, so every matching row still yields an
                // NSNumber.
                if (row.get_Value(nsnIndex).GetType() != typeof(System.DBNull))
                {
                    nsp = (string)row.get_Value(nsnIndex);
                }

                //Get DistributionType
                string Distribution = SummaryTableUtilities.GetValue<string>(row, distributionIndex, "");

                //Get Mapid and create new NSNUmber object
                string chart = (string)row.get_Value(m_mapidIndex);
                NSNumber nsn = new NSNumber(chart, nsp, Distribution);
                nsnList.Add(nsn);

                row = cSearch.NextRow();
            }
            //Sort the nsnlist by chart ascending
            nsnList.Sort(new NSNCompare());

            Marshal.FinalReleaseComObject(cSearch);
            return nsnList;
        }

        /// <summary>
        /// Sets the NSN value for all the passed in NSNumber objects
        /// </summary>
        /// <param name="nsnList"></param>
        public void BatchSetNSN(string product, ArrayList nsnList)
        {
            if (!m_checkedStates.Contains(product))
            {
                PopulateTable(product);
            }
            int index = FieldIndex(m_table.Fields, m_nsnField);
            ICursor cUpdate = null;
            
            IWorkspaceEdit edit = (IWorkspaceEdit)m_workspace;
            // One edit operation covers the whole list, so all the updates are saved together when
            // editing stops.
            edit.StartEditing(false);
            edit.StartEditOperation();
            //Loop through list and set values
            foreach (NSNumber nsn in nsnList)
            {
                // A new update cursor is opened for each entry and released after use; an entry
                // whose chart has no row for the product is skipped without error.
                cUpdate = GetUpdateCursor(product, "", nsn.Chart, null);

                IRow row = cUpdate.NextRow();
                if (row != null)
                {
                    //Update row value
                    row.set_Value(index, nsn.NSN);
                    cUpdate.UpdateRow(row);
                }
                Marshal.FinalReleaseComObject(cUpdate);
            }
            edit.StopEditOperation();
            edit.StopEditing(true);
        }

        private ICursor GetSearchCursor(string product, string series, string mapid, ArrayList mapidList)
        {
            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = ConstructWhereClause(product, series, mapid, mapidList);
            // This is a recycling cursor (true): the next NextRow call reuses the row object, so
            // values must be read before advancing.
            ICursor cursor = m_table.Search(filter, true);
            return cursor;
        }

        private ICursor GetUpdateCursor(string product, string series, string mapid, ArrayList mapidList)
        {
            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = ConstructWhereClause(product, series, mapid, mapidList);
            // This is a non-recycling cursor, so each row it returns can be changed and passed to
            // UpdateRow.
            return m_table.Update(filter, false);
        }

        static string EscapeSqlValue(string value)
        {
            // Doubling single quotes keeps a value inside its SQL string literal; AB'C becomes
            // AB''C.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Joins conditions for the non-empty arguments with AND, in the order Product, Series,
        /// Mapsheet, then Mapsheet IN; an empty string adds no condition for its column. Product
        /// "P" with list ["X","Y"] gives "Product = 'P' AND  Mapsheet IN ('X', 'Y')", and with
        /// every argument empty the result is an empty string.
        /// </summary>
        string ConstructWhereClause(string product, string series, string mapid, ArrayList mapidList)
        {
            string clause = "";

            if (product != "")
                clause += "Product = '" + EscapeSqlValue(product) + "'";

            if (series != "")
                clause += (clause != "" ? " AND " : "") + "Series = '" + EscapeSqlValue(series) + "'";

            if (mapid != "")
                clause += (clause != "" ? " AND " : "") + "Mapsheet = '" + EscapeSqlValue(mapid) + "'";

            if (mapidList != null && mapidList.Count > 0)
            {

              if (!string.IsNullOrWhiteSpace(clause))
                clause += " AND ";

              string mapidClause = " Mapsheet IN (";
                foreach (string mid in mapidList)
                {
                    mapidClause += "'" + EscapeSqlValue(mid) + "', ";
                }

                // TrimEnd removes the trailing comma and space left by the loop, so "'X', 'Y', "
                // becomes "'X', 'Y'" before the parenthesis is closed.
                mapidClause = mapidClause.TrimEnd(", ".ToCharArray()) + ")";

                clause += mapidClause;
            }
            System.Console.WriteLine(clause);
            return clause;
        }

        EffectiveDate GetEffective(string product, string series, string fieldName)
        {
            if (!m_checkedStates.Contains(product))
            {
                PopulateTable(product);
            }
            int index = FieldIndex(m_table.Fields, fieldName);
            // Only the first row for the product and series is read; an empty series matches rows
            // of any series.
            ICursor cSearch = GetSearchCursor(product, series, "", null);
            IRow row = cSearch.NextRow();
            Marshal.FinalReleaseComObject(cSearch);
            // Returns null when no row matches or the column is null; otherwise the stored value
            // is cast to DateTime and wrapped without an NSN.
            if (row != null && row.get_Value(index).GetType() != typeof(System.DBNull))
            {
                object oDate = row.get_Value(index);
                Type newType = oDate.GetType();

                System.Console.WriteLine("Obj type is: " + newType.ToString());
                return new EffectiveDate((DateTime)row.get_Value(index));
            }

            return null;
        }

        void SetEffective(string product, string chartSeries, string fieldName, EffectiveDate date)
        {
            if (!m_checkedStates.Contains(product))
            {
                PopulateTable(product);
            }
            int index = FieldIndex(m_table.Fields, fieldName);
            IWorkspaceEdit edit = (IWorkspaceEdit)m_workspace;
            edit.StartEditing(false);
            edit.StartEditOperation();

            // Unlike the NSN setters, this updates every row for the product and series, not just
            // the first.
            ICursor cUpdate = GetUpdateCursor(product, chartSeries, "", null);
            IRow row = cUpdate.NextRow();
            while (row != null)
            {
                // A null date clears the column to DBNull; for example, SetEffectiveFromDate("P",
                // "S", null) empties Effective_From on every row with product P and series S.
                if (date == null)
                {
                    row.set_Value(index, DBNull.Value);
                }
                else
                {
                    row.set_Value(index, date.GetDate());
                }

                cUpdate.UpdateRow(row);
                row = cUpdate.NextRow();
            }

            edit.StopEditOperation();

            edit.StopEditing(true);

            Marshal.FinalReleaseComObject(cUpdate);
        }

       
        /// <summary>
        /// Adds the product instances of the catalog that are not yet stored in the table.
        /// </summary>
        /// <param name="className"></param>
        void PopulateTable(string className)
        {
            // Each caller runs PopulateTable before opening its own edit session, so the two
            // sessions do not overlap.
            IWorkspaceEdit edit = (IWorkspaceEdit)m_workspace;
            edit.StartEditing(false);
            edit.StartEditOperation();

            //Open a cursor
            ICursor cInsert  = m_table.Insert(true);
            //create a rowbuffer based on the cursor
            IRowBuffer buffer = m_table.CreateRowBuffer();

            // The indexes come from the buffer's fields, and FieldIndex throws if any of the three
            // is missing.
            int pIndex = FieldIndex(buffer.Fields, m_productField);
            int sIndex = FieldIndex(buffer.Fields, m_seriesField);
            int mIndex = FieldIndex(buffer.Fields, m_mapsheetField);

            // Only catalog products whose mapsheet name is not already stored for this product are
            // inserted.
            ArrayList products = IntersectPCatandStored(className);

            foreach (IPCatProduct prod in products)
            {
                // One buffer is reused: each pass overwrites the three values before InsertRow
                // writes them as a new row.
                buffer.set_Value(pIndex, prod.PCatID.ClassName);
                buffer.set_Value(sIndex, prod.PCatID.SeriesName);
                buffer.set_Value(mIndex, prod.Name);
                //insert row
                cInsert.InsertRow(buffer);
            }
            // The insert cursor was opened with buffering (Insert(true)), so Flush writes the
            // pending rows before the edit operation ends.
            cInsert.Flush();
            edit.StopEditOperation();
            edit.StopEditing(true);

            // The product is marked only after the save, so if anything above throws, it stays
            // unmarked and the next accessor call runs PopulateTable again.
            m_checkedStates.Add(className);
            Marshal.FinalReleaseComObject(cInsert);
        }

        /// <summary>
        /// Get all the products matching this className
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        ArrayList GetAllProducts(string product)
        {
            // Returns an empty list when the catalog environment is missing or no solution has a
            // class by that name.
            ArrayList products = new ArrayList();
            
            IPCatEnvironment productionInfo = null;
            productionInfo = AeroReferenceUtilities.PCatEnvironment;
            if (productionInfo != null)
            {
                IPCatClass productClass = null;

                IPCatSolutionCollection solutionInfos = productionInfo.Solutions;

                  
                if (solutionInfos != null)
                {
                    IPCatSolution solutionInfo = null;
                    // Solutions are searched in index order, and the first one with a class named
                    // product is used.
                    for (int i = 0; i < solutionInfos.Count; i++)
                    {
                        solutionInfo = solutionInfos.Item(i);
                        if (solutionInfo != null)
                        {
                          productClass = solutionInfo.GetClassByName(product);
                        if (productClass != null)
                        {
                          break;
                        }
                        }
                        
                    }
                }
                string s = "Productinfo is null: ";
                
                s += productClass == null;
                Console.WriteLine(s);
                if (productClass != null)
                {
                    Console.WriteLine ("ProductInfo is null: " + (productClass == null).ToString());
                    // Every descendant of the class at product level is added to the result.
                    IPCatProductCollection mapsheetInfos = productionInfo.GetDescendants(pcatEntryLevel.pcatEntryLevelProduct, productClass) as IPCatProductCollection;

                    Console.WriteLine ("MapsheetInfoCollection is null: " + (mapsheetInfos == null).ToString());
                    for (int i = 0; i < mapsheetInfos.Count; i++)
                    {
                        products.Add(mapsheetInfos.Item(i));
                    }
                }
            }

            Console.WriteLine ("ArrayList count: " + products.Count.ToString());
            return products;
        }

        /// <summary>
        /// Gets the mapsheet names of all products that have been added to the
        /// table for the given product.
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        ArrayList GetAllStoredProducts(string product)
        {
            ArrayList products = new ArrayList();
            
            // Collects the Mapsheet values for the product across all series as raw column
            // objects; duplicates are kept.
            ICursor cSearch = GetSearchCursor(product, "", "", null);
            int mapidIndex = FieldIndex(m_table.Fields, m_mapsheetField);

            IRow row = cSearch.NextRow();
            while (row != null)
            {
                products.Add(row.get_Value(mapidIndex));
                row = cSearch.NextRow();
            }

            Marshal.FinalReleaseComObject(cSearch);
            return products;
        }


        ArrayList IntersectPCatandStored(string product)
        {
            // For each catalog product, IndexOf does a linear search of the stored mapsheet
            // values, so a product counts as stored if any row of that product, in any series,
            // carries its name.
            ArrayList added = GetAllStoredProducts(product);
            ArrayList pcat = GetAllProducts(product);
            ArrayList missing = new ArrayList();

            foreach (IPCatProduct p in pcat)
            {
                if (added.IndexOf(p.Name) < 0)
                {
                    missing.Add(p);
                }
            }
            return missing;
        }
    }

    /// <summary>
    /// Orders NSNumber objects by Chart; GetNSNList uses it to sort its result.
    /// </summary>
    class NSNCompare : IComparer
    {

        #region IComparer Members

        public int Compare(object x, object y)
        {
              NSNumber nsn1 = (NSNumber)x;
              NSNumber nsn2 = (NSNumber)y;
              // string.Compare is culture-sensitive and ranks a null Chart before any string; the
              // casts throw InvalidCastException for items that are not NSNumber.
              return string.Compare(nsn1.Chart,nsn2.Chart);
        }

        #endregion
    }
}
