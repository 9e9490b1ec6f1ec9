/*
 * Holds one category value of a minima row, plus a visibility flag and a span count that
 * MergeWithCell updates when neighbouring cells with equal labels are combined into one wider
 * cell.
 */
using System;

using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
   public class MinimaTableCell
   {

      public MinimaTableCell(char chCategory, string sValue)
      {
         Category = chCategory;

         Visible = true;

         MergeCount = 1;

         Label = sValue;
      }


      public string Label
      {
         get;
         private set;
      }


      public char Category
      {
         get;
         private set;
      }


      public bool Visible
      {
         get;
         set;
      }


      public int MergeCount
      {
         get;
         private set;
      }


      /// <summary>
      /// Absorbs oCell when its label is identical (case-sensitive): this cell spans one more
      /// column, and oCell is hidden so the row builder skips it. For different labels it returns
      /// false and changes nothing.
      /// </summary>
      public bool MergeWithCell(MinimaTableCell oCell)
      {
         try
         {
            if (this.Label != oCell.Label)
            {
               return false;
            }

            MergeCount ++;

            oCell.Visible = false;

            return true;
         }
         catch (Exception ex)
         {
            ExceptionHandler.HandleException(this.GetType().Namespace, ex);
         }
         return false;
      }


      
   }
}
