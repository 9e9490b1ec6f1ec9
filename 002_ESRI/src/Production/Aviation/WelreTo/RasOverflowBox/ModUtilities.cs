/*
 * Static helpers for ArcMap find map frames and maps in a document, check that a feature class has
 * a fixed set of fields, and copy table rows to and from comma-separated text files. Every method
 * catches any exception, passes it to ExceptionHandler.HandleException with the class's namespace,
 * and returns a failure value (null, false or -1) instead of throwing. Export writes each row as
 * one comma-joined line. Import matches each line to a row by its ras_number and MapID columns,
 * then updates that row or creates a new one. The class has no fields, so calls share no state,
 * and the two file methods show their own modal dialogs.
 */
namespace ESRI.Production.Aviation.WelreTo.RasOverflowBox
{
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.Display;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Aeronautical.Engine;
    using ESRI.Production.Aeronautical.Engine.Utilities;
    using ESRI.Production.Aviation.WelreTo.Properties;
    using ESRI.Production.Engine;
    using stdole;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    /// <summary>
    /// The fixed Guid gives the class a stable COM class identity, and ClassInterfaceType.None
    /// stops a class interface from being generated for it.
    /// </summary>
    [Guid("4BF0C1EB-9202-4ABF-9DAA-CB3D30E16978"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class ModUtilities
    {
        /// <summary>
        /// Reset restarts the layout container's enumeration before FindFrame looks up the frame
        /// that shows pMap. If the lookup or the cast to IElement throws, the handler reports it
        /// and null is returned.
        /// </summary>
        public static IElement GetMapFrame(IMxDocument pMxDoc, IMap pMap)
        {
            try
            {
                IGraphicsContainer pageLayout = (IGraphicsContainer) pMxDoc.PageLayout;
                pageLayout.Reset();
                return (IElement) pageLayout.FindFrame(pMap);
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(typeof(ModUtilities).Namespace, exception);
                return null;
            }
        }

        /// <summary>
        /// The font is set on the symbol passed in. Errors are reported rather than thrown, so the
        /// caller cannot tell whether the font was applied.
        /// </summary>
        public static void ApplyFont(ref ITextSymbol pTextSymbol, IFontDisp pFont)
        {
            try
            {
                pTextSymbol.Font = pFont;
                return;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(typeof(ModUtilities).Namespace, exception);
                return;
            }
        }

        /// <summary>
        /// A null document returns null without calling the handler. If the Maps lookup throws, for
        /// example for an index the collection rejects, the handler runs and null is returned.
        /// </summary>
        public static IMap GetMapAtIndex(IMxDocument pMxDocument, int lIndex)
        {
            try
            {
                if (pMxDocument == null)
                {
                    return null;
                }
                return pMxDocument.Maps[lIndex];
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(typeof(ModUtilities).Namespace, exception);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when all seven fields exist with these types: ident, weather,
        /// upper_alt, com_name, eff_times and MapID as strings, and Abbrit as an integer. The first
        /// missing field or wrong type returns false at once, and a null class also returns false.
        /// </summary>
        public static bool IsSpecialAirspace(IFeatureClass pFeatureClass)
        {
            try
            {
                if (pFeatureClass == null)
                {
                    return false;
                }
                IField field = null;
                int num = pFeatureClass.Fields.FindField("ident");
                if (num == -1)
                {
                    return false;
                }
                field = pFeatureClass.Fields.get_Field(num);
                if (field.Type != esriFieldType.esriFieldTypeString)
                {
                    return false;
                }
                num = pFeatureClass.Fields.FindField("weather");
                if (num == -1)
                {
                    return false;
                }
                field = pFeatureClass.Fields.get_Field(num);
                if (field.Type != esriFieldType.esriFieldTypeString)
                {
                    return false;
                }
                num = pFeatureClass.Fields.FindField("upper_alt");
                if (num == -1)
                {
                    return false;
                }
                field = pFeatureClass.Fields.get_Field(num);
                if (field.Type != esriFieldType.esriFieldTypeString)
                {
                    return false;
                }
                num = pFeatureClass.Fields.FindField("com_name");
                if (num == -1)
                {
                    return false;
                }
                field = pFeatureClass.Fields.get_Field(num);
                if (field.Type != esriFieldType.esriFieldTypeString)
                {
                    return false;
                }
                num = pFeatureClass.Fields.FindField("eff_times");
                if (num == -1)
                {
                    return false;
                }
                field = pFeatureClass.Fields.get_Field(num);
                if (field.Type != esriFieldType.esriFieldTypeString)
                {
                    return false;
                }
                num = pFeatureClass.FindField("Abbrit");
                if (num == -1)
                {
                    return false;
                }
                field = pFeatureClass.Fields.get_Field(num);
                // esriFieldTypeInteger is the long integer type, so an Abbrit stored as a short
                // integer (esriFieldTypeSmallInteger) fails this check.
                if (field.Type != esriFieldType.esriFieldTypeInteger)
                {
                    return false;
                }
                num = pFeatureClass.FindField("MapID");
                if (num == -1)
                {
                    return false;
                }
                field = pFeatureClass.Fields.get_Field(num);
                // The MapID type check is the last test, so its result is the method's result.
                return (field.Type == esriFieldType.esriFieldTypeString);
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(typeof(ModUtilities).Namespace, exception);
                return false;
            }
        }

        /// <summary>
        /// The name is taken from the product library's workspace through IDataset.FullName. If
        /// that name object is not an IWorkspaceName, the as-cast gives null without calling the
        /// handler.
        /// </summary>
        public static IWorkspaceName GetWorkspaceName(string PathName)
        {
            try
            {
                IDataset workspace = (IDataset) AeroReferenceUtilities.ProductLibrary.Workspace;
                return (workspace.FullName as IWorkspaceName);
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(typeof(ModUtilities).Namespace, exception);
                return null;
            }
        }

        /// <summary>
        /// Returns false for a null table (after a message), for a cancelled dialog, or after an
        /// exception. Otherwise it returns true, even for a table with no rows, which leaves an
        /// empty file.
        /// </summary>
        public static bool ExportRASFile(ITable pTable)
        {
            try
            {
                IFields fields = null;
                if (pTable == null)
                {
                    MessageBox.Show(Resources.NoValidTableToExport, Resources.ExportError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                // FilterIndex is 1-based, so 2 preselects "All Files". DefaultExt adds ".txt" when
                // the user types a name without an extension.
                SaveFileDialog dialog = new SaveFileDialog {
                    Title = Resources.ExportFile,
                    InitialDirectory = Application.StartupPath,
                    Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*",
                    DefaultExt = "txt",
                    FilterIndex = 2
                };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    // Creates the file or empties an existing one, so no lines from an earlier
                    // export remain once the rows are appended.
                    File.WriteAllText(fileName, string.Empty);
                    StringBuilder builder = new StringBuilder();
                    fields = pTable.Fields;
                    // A null filter returns every row. Non-recycling mode gives a separate row
                    // object each time, so each row can be released on its own.
                    ICursor cursor = pTable.Search(null, false);
                    for (IRow row = cursor.NextRow(); row != null; row = cursor.NextRow())
                    {
                        // Values are joined in field order with no quoting. A row holding 7, "A"
                        // and a null gives "7,A,", because Convert.ToString turns DBNull into an
                        // empty string.
                        for (int i2 = 0; i2 <= (fields.FieldCount - 1); i2++)
                        {
                            if (i2 == 0)
                            {
                                builder.Append(Convert.ToString(row.get_Value(i2)));
                            }
                            else
                            {
                                builder.Append("," + Convert.ToString(row.get_Value(i2)));
                            }
                        }
                        builder.Append(Environment.NewLine);
                        // Each line is appended to the chosen file, which is emptied before the
                        // first row is written.
                        File.AppendAllText(fileName, builder.ToString());
                        // Clearing the builder makes each append hold exactly one row's line.
                        builder.Clear();
                        if (row != null)
                        {
                            Marshal.ReleaseComObject(row);
                            row = null;
                        }
                    }
                    if (cursor != null)
                    {
                        // Releasing repeatedly until the count reaches zero frees the cursor's COM
                        // object completely instead of dropping a single reference.
                        while (Marshal.ReleaseComObject(cursor) > 0)
                        {
                        }
                        cursor = null;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(typeof(ModUtilities).Namespace, exception);
                return false;
            }
        }

        /// <summary>
        /// Returns false for a null table, a cancelled dialog, a missing ras_number or MapID field,
        /// or any exception. Lines stored before an exception stay in the table.
        /// </summary>
        public static bool ImportRASFile(ITable pTable)
        {
            StreamReader sr = null;
            try
            {
                if (pTable == null)
                {
                    MessageBox.Show(Resources.ProcessAtsCalDistance);
                    return false;
                }
                OpenFileDialog dialog = new OpenFileDialog {
                    InitialDirectory = Application.StartupPath,
                    Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*",
                    Title = Resources.ImportFile
                };
                string path = string.Empty;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    path = dialog.FileName;
                }
                else
                {
                    return false;
                }
                IFields fields = pTable.Fields;
                // The field positions of ras_number and MapID in the table are used as column
                // positions in each text line. The file must therefore list its columns in the
                // table's field order, which is the order ExportRASFile writes.
                int index = fields.FindField("ras_number");
                if (index == -1)
                {
                    MessageBox.Show(Resources.FieldNotFound, Resources.ImportError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                int num2 = fields.FindField("MapID");
                if (num2 == -1)
                {
                    MessageBox.Show(Resources.FieldNotFound, Resources.ImportError, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                int fieldCount = fields.FieldCount;
                sr = File.OpenText(path);
                int num4 = 0;
                IQueryFilter filter = null;
                ICursor cursor = null;
                IRow source = null;
                while (!sr.EndOfStream)
                {
                    string str2 = sr.ReadLine();
                    // The split is on commas only, so "5,X,AB" gives three columns. A line with
                    // too few columns for either key index throws, and the handler then ends the
                    // import.
                    string[] strArray = str2.Split(",".ToCharArray());
                    num4++;
                    // Single quotes are doubled so a value stays inside its SQL literal: O'Hare
                    // becomes 'O''Hare'. Both keys are compared as text.
                    filter = new QueryFilterClass {
                        WhereClause = string.Concat(new object[] { "ras_number= '", strArray[index].Replace("'", "''"), "' AND MapID = '", strArray[num2].Replace("'", "''"), "'" })
                    };
                    // The previous line's cursor is released before the next Search replaces it.
                    if (cursor != null)
                    {
                        Marshal.ReleaseComObject(cursor);
                    }
                    cursor = pTable.Search(filter, false);
                    source = cursor.NextRow();
                    if (source == null)
                    {
                        // With no match, a new row is created and each editable field i gets
                        // column i. Non-editable fields, such as the object ID, are skipped but
                        // still use up their column position.
                        source = pTable.CreateRow();
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            if (source.Fields.get_Field(i).Editable)
                            {
                                source.set_Value(i, strArray[i]);
                                // Store runs after each field assignment, not once per row.
                                source.Store();
                            }
                        }
                        if (source != null)
                        {
                            Marshal.ReleaseComObject(source);
                            source = null;
                        }
                        source = cursor.NextRow();
                    }
                    else
                    {
                        // With a match, only the first matching row is updated, using the same
                        // column-to-field mapping as a new row.
                        for (int j = 0; j < strArray.Length; j++)
                        {
                            if (source.Fields.get_Field(j).Editable)
                            {
                                source.set_Value(j, strArray[j]);
                                source.Store();
                            }
                        }
                        if (source != null)
                        {
                            Marshal.ReleaseComObject(source);
                            source = null;
                        }
                        source = cursor.NextRow();
                    }
                }
                // Only the cursor from the last line is released here; each earlier cursor is
                // released before the next Search.
                if (cursor != null)
                {
                    Marshal.ReleaseComObject(cursor);
                    cursor = null;
                }
                // Releases any row still held from the last cursor.
                if (source != null)
                {
                    Marshal.ReleaseComObject(source);
                    source = null;
                }
                return true;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(typeof(ModUtilities).Namespace, exception);
                return false;
            }
            finally
            {
                // The reader is opened only after the dialog and field checks, so early returns
                // leave it null. Any stream that was opened is closed here on every path.
                if (sr != null)
                {
                    sr.Dispose();
                }
            }
        }

        /// <summary>
        /// Compares each map to pMap by reference and returns its position. For example, a match in
        /// the third map gives 2. A null argument, no match or an exception gives -1.
        /// </summary>
        public static int GetMapIndex(IMxDocument pMxDoc, IMap pMap)
        {
            try
            {
                if (pMap == null)
                {
                    return -1;
                }
                if (pMxDoc == null)
                {
                    return -1;
                }
                for (int i = 0; i <= (pMxDoc.Maps.Count - 1); i++)
                {
                    if (pMxDoc.Maps[i] == pMap)
                    {
                        return i;
                    }
                }
                return -1;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(typeof(ModUtilities).Namespace, exception);
                return -1;
            }
        }
    }
}
