/*
 * Finds the minima approach table and the notes layer in the map named PLANVIEW, checks that both
 * exist and carry definition queries, and builds a MinimaTableData from the rows those queries
 * select. GetData does the lookup and validation. GetMinimaApproachRows opens a cursor over the
 * approach table, and GetNotesRow returns the first matching title note. Any failure is passed to
 * the exception handler, and GetData then returns null.
 */
using System;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.DTPE 
{
   public class MinimaTableDataFactory 
   {
      /// <summary>
      /// Interface id handed to get_Layers to choose which layers are enumerated.
      /// </summary>
      private const string m_c_sGeoFeatureLayerGuid = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";

      /// <summary>
      /// Map, table and layer names are compared without regard to case. If several maps are named
      /// PLANVIEW, matches found in a later one replace those from earlier ones.
      /// </summary>
      public static MinimaTableData GetData(IMaps ipMaps) 
      {
         try
         {
            ITable ipMinAppTable = null;

            string sMinAppTableDefQuery = "";

            ITable ipNotesTable = null;

            string sNotesTableDefQuery = "";

            for (int i = 0; i < ipMaps.Count; i++)
            {
               IMap ipMap = ipMaps[i];

               if (ipMap.Name.ToUpper() == "PLANVIEW")
               {
                  IStandaloneTableCollection ipTableCollection = ipMap as IStandaloneTableCollection;

                  for (int j = 0; j < ipTableCollection.StandaloneTableCount; j++)
                  {
                     IStandaloneTable ipSTable = ipTableCollection.get_StandaloneTable(j);

                     IDataset ipDS = ipSTable.Table as IDataset;

                     IDatasetName ipDSName = ipDS.FullName as IDatasetName;
                     
                     string sUnqualName = GeodatabaseUtilities.DatasetName_GetUnqualifiedName(ipDSName);

                     if (sUnqualName.ToUpper() == "minimaapproach".ToUpper())
                     {
                        ipMinAppTable = ipSTable.Table;

                        ITableDefinition ipDef = ipSTable as ITableDefinition;

                        sMinAppTableDefQuery = ipDef.DefinitionExpression;

                        // Only the first matching standalone table in this map is used.
                        break;
                     }

                  }

                  UID ipIID = new UIDClass();
                  ipIID.Value = m_c_sGeoFeatureLayerGuid;

                  // Enumerates matching layers recursively, so layers inside group layers are
                  // searched too.
                  IEnumLayer ipEnumLayer = ipMap.get_Layers(ipIID, true);

                  ILayer ipLayer = ipEnumLayer.Next();

                  while (ipLayer != null)
                  {
                     IFeatureLayer ipFL = ipLayer as IFeatureLayer;

                     if (ipFL != null)
                     {
                        IDataset ipDS = ipFL.FeatureClass as IDataset;
                        // Layers whose feature class is not a dataset are skipped.
                        if (ipDS == null)
                        {
                           ipLayer = ipEnumLayer.Next();
                           continue;
                        }

                        IDatasetName ipDSName = ipDS.FullName as IDatasetName;

                        string sUnqualName = GeodatabaseUtilities.DatasetName_GetUnqualifiedName(ipDSName);

                        if (sUnqualName.ToUpper() == "notes".ToUpper())
                        {
                           // The notes data is the feature layer's feature class read as a table,
                           // paired with that layer's definition query.
                           ipNotesTable = ipFL.FeatureClass as ITable;

                           ITableDefinition ipDef = ipFL as ITableDefinition;

                           sNotesTableDefQuery = ipDef.DefinitionExpression;
                           break;
                        }

                     }

                     ipLayer = ipEnumLayer.Next();

                  }

               }

            }

            // Both sources and both definition queries are required; a missing one raises an error
            // naming the table, which the catch hands to the handler.
            if (ipMinAppTable == null)
            {
               throw new InvalidMinimaMapDocumentException(DTPEResources.MTMissingTable + "minimaapproach");
            }

            if (string.IsNullOrEmpty(sMinAppTableDefQuery))
            {
               throw new InvalidMinimaMapDocumentException(DTPEResources.MTMissingDefQuery + "minimaapproach");
            }

            if (ipNotesTable == null)
            {
               throw new InvalidMinimaMapDocumentException(DTPEResources.MTMissingTable + "notes");
            }

            if (string.IsNullOrEmpty(sNotesTableDefQuery))
            {
               throw new InvalidMinimaMapDocumentException(DTPEResources.MTMissingDefQuery + "notes");
            }

            ICursor ipMinAppCursor = GetMinimaApproachRows(ipMinAppTable, sMinAppTableDefQuery);

            IRow ipNotesRow = GetNotesRow(ipNotesTable, sNotesTableDefQuery);

            return new MinimaTableData(ipMinAppCursor, ipNotesRow);
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(typeof(MinimaTableDataFactory).Namespace, ex);
         }
         return null;
      }


      /// <summary>
      /// ANDs the notes definition query with TYPE_CODE = 5 and a non-null title. The query is
      /// wrapped in parentheses so that an OR inside it cannot loosen the added conditions. Only
      /// the first row found is returned, or null when none match.
      /// </summary>
      private static IRow GetNotesRow(ITable ipNotesTable, string sNotesTableDefQuery)
      {
         try
         {
            IQueryFilter ipNotesQueryFilter = new QueryFilterClass();

            ipNotesQueryFilter.WhereClause = string.Format("({0}) AND TYPE_CODE = 5 AND TITLE_TXT IS NOT NULL", sNotesTableDefQuery);

            // A non-recycling cursor, so each fetched row is its own object and stays valid after
            // later fetches.
            ICursor ipNotesCursor = ipNotesTable.Search(ipNotesQueryFilter, false);

            if (ipNotesCursor == null)
            {
               throw new ArgumentException(DTPEResources.MTNoMatchingRecords);
            }

            return ipNotesCursor.NextRow();

         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(typeof(MinimaTableDataFactory).Namespace, ex);
         }
         return null;
      }


      /// <summary>
      /// Opens a non-recycling cursor over rows matching the approach table's definition query; the
      /// MinimaTableData constructor reads it to the end.
      /// </summary>
      private static ICursor GetMinimaApproachRows(ITable ipMinimaApproach, string sMinimaDefQuery)
      {
         try
         {
            IQueryFilter ipAppQueryFilter = new QueryFilterClass();

            ipAppQueryFilter.WhereClause = sMinimaDefQuery;

            ICursor ipAppCursor = ipMinimaApproach.Search(ipAppQueryFilter, false);

            if (ipAppCursor == null)
            {
               throw new ArgumentException(DTPEResources.MTNoMatchingRecords);
            }

            return ipAppCursor;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(typeof(MinimaTableDataFactory).Namespace, ex);
         }
         return null;
      }


   }
}
