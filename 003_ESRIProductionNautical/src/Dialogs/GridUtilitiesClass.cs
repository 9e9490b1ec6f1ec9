/*
 * Adds a DataGridViewCell extension that returns the cell's value as a string, using an empty
 * string when the value is null.
 */
using System;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Dialogs
{
    public static class GridUtilitiesClass
    {
        public static string StringValue(this DataGridViewCell cell)
        {
            if (cell.Value == null)
                return "";
            else
                return Convert.ToString(cell.Value);
        }
    }
}
