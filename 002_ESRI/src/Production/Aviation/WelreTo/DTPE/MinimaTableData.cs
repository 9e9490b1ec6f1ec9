/*
 * Loads minima approach rows from a cursor into an ordered list, drops repeated rows, and exposes
 * the rest through a Reset/NextRow cursor. The constructor also collects each source row's GFID
 * for RegisterWithElementCatalog and reads the table title from an optional notes row. Copter is
 * set when any row is a copter row, and assigning it pushes the value to every row. OrderRows and
 * ValidateOrder match rows by approach text, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;


using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
   public class MinimaTableData
   {
      /// <summary>
      /// Rows in display order; replaced by the de-duplicated list once the cursor has been read.
      /// </summary>
      private List<MinimaTableRow> m_oMinimaRows;
      /// <summary>
      /// Index of the row NextRow returns next.
      /// </summary>
      private int m_iIndex;
      /// <summary>
      /// GFIDs of every row read from the cursor, gathered before de-duplication, so the list can
      /// include GFIDs of rows that RemoveDuplicates dropped.
      /// </summary>
      private List<string> m_oElementCatalogRowGuids;

      private bool m_bCopter;

      public string TitleText
      {
         get;
         private set;
      }

      public MinimaTableData(ICursor ipCursor, IRow ipNotesRow)
      {
         m_oMinimaRows = new List<MinimaTableRow>();
         m_oElementCatalogRowGuids = new List<string>();
         try
         {
            // Reads the cursor to its end, keeping every row here and recording each row's GFID.
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
               MinimaTableRow oRow = new MinimaTableRow(ipRow);

               if (oRow.Copter)
               {
                  m_bCopter = true;
               }

               m_oMinimaRows.Add(oRow);

               AddElementCatalogGuid(ipRow);
            }

            // De-duplication runs once, after all rows are in, so the first of any equal rows
            // survives in read order.
            m_oMinimaRows = RemoveDuplicates();

            // Without a notes row, or with a null title, TitleText is the empty string. A notes
            // row lacking Title_txt raises a schema error that goes to the handler.
            if (ipNotesRow != null)
            {
               int iTitleIndex = ipNotesRow.Fields.FindField("Title_txt");

               if (iTitleIndex < 0)
               {
                  throw new InvalidMinimaSchemaException(DTPEResources.MTMissingField + "Title_txt");
               }

               object ipTitle = ipNotesRow.get_Value(iTitleIndex);

               if (ipTitle == System.DBNull.Value)
               {
                  TitleText = "";
               }
               else
               {
                  TitleText = (string)ipTitle;
               }
            }
            else
            {
               TitleText = "";
            }
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
      }


      /// <summary>
      /// Keeps the first occurrence of each row, comparing it with IsEqual over categories A to E
      /// against every row kept so far, so the cost grows with the square of the row count.
      /// Example: rows P, Q, P2, where P2 equals P, give P, Q.
      /// </summary>
      private List<MinimaTableRow> RemoveDuplicates() 
      {
         try
         {
            List<MinimaTableRow> otempList = new List<MinimaTableRow>();

            char[] chCats = new char[5] {'A', 'B', 'C', 'D', 'E'};

            foreach (MinimaTableRow oTestRow in m_oMinimaRows)
            {
               bool bIsUnique = true;

               foreach (MinimaTableRow oPreviousRow in otempList)
               {
                  if (oTestRow.IsEqual(oPreviousRow, chCats))
                  {
                     bIsUnique = false;

                     break;
                  }
               }

               if (bIsUnique)
               {
                  otempList.Add(oTestRow);
               }
            }

            return otempList;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return null;
      }


      /// <summary>
      /// Setting it also overwrites the Copter flag on every current row.
      /// </summary>
      public bool Copter
      {
         get { return m_bCopter; }
         set
         {
            try
            {
               m_bCopter = value;

               foreach (MinimaTableRow oRow in m_oMinimaRows)
               {
                  oRow.Copter = value;
               }
            }
            catch (Exception ex)
            {
               ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
         }
      }


      /// <summary>
      /// Must be called before a fresh pass with NextRow, which does not wrap round.
      /// </summary>
      public void Reset()
      {
         m_iIndex = 0;
      }


      /// <summary>
      /// Returns rows in list order, and null once past the end.
      /// </summary>
      public MinimaTableRow NextRow() 
      {
         try
         {
            if (m_iIndex >= m_oMinimaRows.Count)
            {
               return null;
            }

            return m_oMinimaRows[m_iIndex++];
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return null;
      }


      /// <summary>
      /// Puts rows into the given order by swapping: for position i it finds the first row at or
      /// after i whose approach text matches oOrder[i] and swaps it into i. Example: rows X, Y, Z
      /// with order Z, X, Y become Z, Y, X after i = 0, then Z, X, Y after i = 1. An entry with no
      /// match leaves that position as it is.
      /// </summary>
      public void OrderRows(string[] oOrder)
      {
         try
         {
            for (int i = 0; i < oOrder.Length && i < m_oMinimaRows.Count; i++)
            {
               MinimaTableRow oCurrent = m_oMinimaRows[i];

               int j = m_oMinimaRows.FindIndex(i, x => x.ApproachText.ToUpper() == oOrder[i].ToUpper());

               // arguable what to do if there's no match. Here we've got it in the order we got it.

               if (j >= i && j < m_oMinimaRows.Count) // count is good here, since rows are already defined
               {
                  m_oMinimaRows[i] = m_oMinimaRows[j];

                  m_oMinimaRows[j] = oCurrent;
               }
            }
         
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
      }


      /// <summary>
      /// True only when oOrder has as many entries as there are rows and each entry matches some
      /// row's approach text, ignoring case.
      /// </summary>
      public bool ValidateOrder(string[] oOrder)
      {
         try
         {
            if (oOrder.Length != m_oMinimaRows.Count)
            {
               return false;
            }

            foreach (string s in oOrder)
            {
               bool bFound = false;

               foreach (MinimaTableRow oRow in m_oMinimaRows)
               {
                  if (oRow.ApproachText.ToUpper() == s.ToUpper())
                  {
                     bFound = true;

                     break;
                  }
               }

               if (!bFound)
               {
                  return false; // never got a match
               }
            }

            // if we're here, every string matched, thus the return is true

            return true;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return false;
      }



      /// <summary>
      /// Adds six catalog entries under sMapid for every collected GFID, one for the approach field
      /// and one for each category field, then saves the production database. Does nothing if no
      /// production database is available or the aeronautical environment is not found.
      /// </summary>
      public void RegisterWithElementCatalog(string sMapid) 
      {
         try
         {
            if (AeroReferenceUtilities.ProductionDatabase == null)
            {
               return;
            }

            IAeronauticalPDEnvironment ipEnvironment = AeroReferenceUtilities.ProductionDatabase.FindComponentByName(ProductionMappingConstants.AeronauticalPDEnvironmentName) as IAeronauticalPDEnvironment;

            if (ipEnvironment != null)
            {
               IElementCatalogManager ipEL = ipEnvironment.ElementCatalogManager;

               foreach (string sGuid in m_oElementCatalogRowGuids)
               {
                  ipEL.AddEntry(sMapid, sGuid, "approach_txt", "minimaapproach", DTPEResources.MTElementName, aeroCDElementType.aeroCDElementTypeUnknown);
                  ipEL.AddEntry(sMapid, sGuid, "categorya_lbl", "minimaapproach", DTPEResources.MTElementName, aeroCDElementType.aeroCDElementTypeUnknown);
                  ipEL.AddEntry(sMapid, sGuid, "categoryb_lbl", "minimaapproach", DTPEResources.MTElementName, aeroCDElementType.aeroCDElementTypeUnknown);
                  ipEL.AddEntry(sMapid, sGuid, "categoryc_lbl", "minimaapproach", DTPEResources.MTElementName, aeroCDElementType.aeroCDElementTypeUnknown);
                  ipEL.AddEntry(sMapid, sGuid, "categoryd_lbl", "minimaapproach", DTPEResources.MTElementName, aeroCDElementType.aeroCDElementTypeUnknown);
                  ipEL.AddEntry(sMapid, sGuid, "categorye_lbl", "minimaapproach", DTPEResources.MTElementName, aeroCDElementType.aeroCDElementTypeUnknown);
               }

               AeroReferenceUtilities.ProductionDatabase.Save(null, null);
            }

         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
        
      }


      /// <summary>
      /// Records the row's GFID. A missing field, or an empty or non-string value, raises an error
      /// that is caught here, so the row stays in the table but gets no catalog entry.
      /// </summary>
      private void AddElementCatalogGuid(IRow ipRow) 
      {
         try
         {

            int iGFIDIndex = ipRow.Fields.FindField("GFID");

            if (iGFIDIndex < 0)
            {
               throw new InvalidMinimaSchemaException(DTPEResources.MTMissingGFIDField);
            }

            object ipGFIDObject = ipRow.get_Value(iGFIDIndex);

            string sObjectName = ipGFIDObject as  string;

            if (string.IsNullOrEmpty(sObjectName))
            {
               throw new InvalidMinimaFieldException(DTPEResources.MTMissingGFID);
            }

            m_oElementCatalogRowGuids.Add(sObjectName);

         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
        
      }


      
   }
}
