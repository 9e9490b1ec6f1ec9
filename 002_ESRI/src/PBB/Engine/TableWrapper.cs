/*
 * Wraps a geodatabase table with its name and an optional definition expression, and gives the
 * readers row lists, first-row lookup, master-row lookup by Master_ID, and field indexes that
 * throw instead of returning -1. Queries run through a non-recycling cursor and are fully read
 * into a list. An empty query string returns no rows at all, so Query and QueryFirst without
 * arguments work only on wrappers built with a definition expression.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aviation.WelreTo.DTPE;

namespace PBB.Engine
{
	public class TableWrapper
	{
		public ITable Table { get; private set; }
		public string DefQuery { get; private set; }
		public string Name { get; private set; }

		/// <summary>
		/// A null table throws InvalidPBBMapDocumentException naming the missing table.
		/// </summary>
		public TableWrapper(string sName, ITable ipTable)
		{
			if (ipTable == null)
				throw new InvalidPBBMapDocumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, DTPEResources.DataFactoryMissingTable, sName));

			Name = sName;
			Table = ipTable;
		}

		/// <summary>
		/// Used where reads rely on the definition expression; null or empty throws.
		/// </summary>
		public TableWrapper(string sName, ITable ipTable, string sDefQuery)
			: this(sName, ipTable)
		{
			if (string.IsNullOrEmpty(sDefQuery))
				throw new InvalidPBBMapDocumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture, DTPEResources.DataFactoryMissingDefQuery, sName));

			DefQuery = sDefQuery;
		}

		/// <summary>
		/// Doubles single quotes so the value can sit inside a quoted where-clause literal; for
		/// example, O'B becomes O''B.
		/// </summary>
		internal static string EscapeQueryValue(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Reads Master_ID from the given row and returns the first row of this table whose GFID
		/// equals it. A missing field, a missing match or a DBNull value, which fails the string
		/// cast, all throw.
		/// </summary>
		public IRow GetMasterRow(IRow row)
		{
			int iMasterID = row.Fields.FindField("Master_ID");
			if (iMasterID < 0)
			{
				throw new InvalidPBBSchemaException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
					DTPEResources.DataMissingField,"Master_ID"));
			}
			string masterID = (string)row.get_Value(iMasterID);
			string query = "GFID = '" + EscapeQueryValue(masterID) + "'";
			List<IRow> mRows = Query(query);
			if (mRows.Count == 0)
			{
				throw new System.ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
					DTPEResources.DataFactoryNoMatchingRecords, Name));
			}
			return mRows[0];
		}

		public List<IRow> Query(string sQuery)
		{
			List<IRow> rows = new List<IRow>();
			// Returns an empty list rather than all rows when the query is null or empty.
			if (!string.IsNullOrEmpty(sQuery))
			{
				ICursor cursor = RunDefQuery(Table, sQuery, Name);
				IRow row = cursor.NextRow();
				while (row != null)
				{
					rows.Add(row);
					row = cursor.NextRow();
				}
			}
			return rows;
		}

		public List<IRow> Query()
		{
			return Query(DefQuery);
		}

		public IRow QueryFirst(string sQuery)
		{
			List<IRow> rows = Query(sQuery);
			if (rows.Count == 0)
			{
				throw new System.ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
					DTPEResources.DataFactoryNoMatchingRecords, Name));
			}

			return rows[0];
		}

		public IRow QueryFirst()
		{
			return QueryFirst(DefQuery);
		}

		public int FindField(string fieldName)
		{
			int iIndex = Table.Fields.FindField(fieldName);
			if (iIndex < 0)
			{
				throw new InvalidPBBSchemaException(String.Format(System.Globalization.CultureInfo.CurrentCulture,DTPEResources.DataMissingField, fieldName));
			}

			return iIndex;
		}

		private ICursor RunDefQuery(ITable table, string sQuery, string errorPrefix)
		{
			IQueryFilter qF = new QueryFilterClass();
			qF.WhereClause = sQuery;

			// A non-recycling cursor gives a separate row object on each NextRow call, which lets
			// Query keep every row in its list.
			ICursor cursor = table.Search(qF, false);
			if (cursor == null)
			{
				throw new System.ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,
					DTPEResources.DataFactoryNoMatchingRecords, errorPrefix));
			}

			return cursor;
		}

	}
}
