/*
 * Sets the project's compilation scale on selected rows of the edit workspace and on rows linked
 * to them, marking each as conflated. OnClick keeps the non-empty selection sets of edit-workspace
 * tables and reads the scale from the project properties. Then, in one edit operation, it updates
 * the selected rows, the PLTS_FREL rows whose SRC_UID or DEST_UID is a selected NOID, and the
 * PLTS_Collections rows those FREL rows name as source. Where ORIGINAL_COMP_SCALE exists and is
 * null, it first receives the old scale. FieldVal pairs a value with a domain description for
 * display and sorting.
 */
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Commands
{
    [ComVisible(true)]
    [Guid("E551887C-DE84-4E44-8B5C-4C00642A17FB")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.ConflateSelectedFeaturesCommand")]
    public class ConflateSelectedFeaturesCommand : PLTSBaseMxCommand
    {
        /// <summary>
        /// Set in OnCreate and null until then.
        /// </summary>
        private EditorWrapper m_EditorWrapper = null;

        #region Constructor
        public ConflateSelectedFeaturesCommand()
            : base(string.Empty, Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_name = "Nautical_ConflateSelectedFeatures";
            m_caption = Resources.ConflateSelectedFeaturesCommandCaption;
            m_toolTip = Resources.ConflateSelectedFeaturesCommandTooltip;
            m_message = Resources.ConflateSelectedFeaturesCommandMessage;
            m_category = Resources.NauticalComponentCategory;
            m_helpFile = "csPLTSNauticalSolution.hlp";
            m_bitmap = Resources.ConflateSelectedFeaturesIcon;
        }
        #endregion

        public override void OnClick()
        {
            // Keeps only tables whose workspace is the same object as the edit workspace and whose
            // selection set supports ISelectionSet2 with at least one row. ToArray fixes the list
            // before any edit starts.
            ISelectionSet[] selSets = (from ITableSelection ts in ((IMxDocument)Application.Document).FocusMap.GetItems().OfType<ITableSelection>()
                                       where ((IDataset)ts).Workspace == m_EditorWrapper.EditWorkspace &&
                                            ts.SelectionSet is ISelectionSet2
                                       let ss = ts.SelectionSet as ISelectionSet2
                                       where ss.Count > 0
                                       select ss).ToArray();

            // Both early returns happen before StartEditOperation, so they leave no edit operation
            // open.
            if (selSets.Length == 0)
            {
                MessageBox.Show(Resources.NoSelectedFeaturesToConflate, Resources.ConflateSelectedFeaturesCommandCaption);
                return;
            }

            double compScale = 0.0;
            IPropertyManager pm = new PropertyManagerClass();
            // A missing property stops the command rather than writing the default 0 into rows.
            if (pm.DoesPropertyExist(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE))
            {
                compScale = pm.GetDoubleProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_COMP_SCALE_VALUE);
            }
            else
            {
                MessageBox.Show(Resources.CompilationScaleNotSet, Resources.ConflateSelectedFeaturesCommandCaption);
                return;
            }

            // Every row change below belongs to this single edit operation. Failure paths break it
            // first, and the finally block stops it if it is still started.
            m_EditorWrapper.StartEditOperation();

            IProgress progress = new ProgressBarDialog(Application)
            {
                Caption = Resources.ConflateSelectedFeaturesCommandCaption,
                Description = Resources.ConflateSelectedFeaturesProgressMessage,
                IsCancelEnabled = false
            };

            // Set only at the end of the try, so the completion message is skipped whenever an
            // exception was handled.
            bool success = false;
            progress.Start(selSets.Length);
            try
            {
                // get the cells names which are selected
                var cellNames = new HashSet<string>();

                ITable freTable = null;
                ITable collectionTable = null;

                // get the fre table
                string dsName = m_EditorWrapper.EditWorkspace.get_DatasetNames(esriDatasetType.esriDTFeatureClass)?.Next()?.Name;

                // The first feature class name in the edit workspace supplies the database and
                // schema, and the two support tables are looked up under those same qualifiers.
                if (!string.IsNullOrEmpty(dsName) && m_EditorWrapper.EditWorkspace is ISQLSyntax sqls)
                {
                    sqls.ParseTableName(dsName, out string dbName, out string schema, out string _);
                    string freTableName = sqls.QualifyTableName(dbName, schema, "PLTS_FREL");
                    string collectionTabName = sqls.QualifyTableName(dbName, schema, "PLTS_Collections");
                    // A failed open is swallowed here and shows up as a null table in the checks
                    // below; if opening the FREL table fails, the collections table is never
                    // tried.
                    try
                    {
                        freTable = m_EditorWrapper.EditWorkspace.OpenTable(freTableName);
                        collectionTable = m_EditorWrapper.EditWorkspace.OpenTable(collectionTabName);
                    }
                    catch { }
                }

                // A missing support table ends the command before any row is touched. The
                // operation is broken, and the finally block still runs.
                if (freTable == null)
                {
                    MessageBox.Show(Resources.FailedToFindFRELTable, Resources.ConflateSelectedFeatures, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_EditorWrapper.BreakEditOperation();
                    return;
                }

                if (collectionTable == null)
                {
                    MessageBox.Show(Resources.FailedToFindCollectionTable, Resources.ConflateSelectedFeatures, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_EditorWrapper.BreakEditOperation();
                    return;
                }

                // These indexes and subFields are reused for each table in turn. FindField returns
                // -1 for a missing field, which the checks below rely on.
                int originalCompFieldIdx = -1;
                int compFieldIdx = -1;
                int conflateFieldIdx = -1;
                int noidFieldIdx = -1;
                string subFields = "";


                foreach (ISelectionSet2 ss in selSets)
                {
                    if (progress.Aborted)
                    {
                        m_EditorWrapper.BreakEditOperation();
                        break;
                    }

                    ITable table = ss.Target;
                    originalCompFieldIdx = table.FindField("ORIGINAL_COMP_SCALE");
                    compFieldIdx = table.FindField("PLTS_COMP_SCALE");
                    conflateFieldIdx = table.FindField("IS_CONFLATE");
                    noidFieldIdx = table.FindField("NOID");

                    // Tables without PLTS_COMP_SCALE or IS_CONFLATE are skipped entirely, so their
                    // NOID values are not collected either. ORIGINAL_COMP_SCALE is requested only
                    // when the table has it.
                    if (compFieldIdx >= 0 && conflateFieldIdx >= 0)
                    {
                        // form sub fields query
                        subFields = "PLTS_COMP_SCALE, IS_CONFLATE, NOID";
                        if (originalCompFieldIdx >= 0)
                            subFields += ", ORIGINAL_COMP_SCALE";

                        // start COM releaser to manage the cursor..
                        using (ComReleaser comReleaser = new ComReleaser())
                        {
                            ISelectionSet2 ss1 = ss;
                            // Recycling is false, so each row from the cursor is its own object.
                            // The ComReleaser releases the cursor when the using block ends, even
                            // on an exception.
                            ss1.Update(new QueryFilterClass() { SubFields = subFields }, false, out ICursor cursor);

                            comReleaser.ManageLifetime(cursor);

                            foreach (IRow row in cursor.GetRows()){
                                // update the original comp scale in case it is NULL
                                if (originalCompFieldIdx >= 0 && row.GetValue(originalCompFieldIdx) == null)
                                {
                                    // The copy is taken before the scale is overwritten at the
                                    // next step; reversing the two would store the new scale in
                                    // both fields.
                                    object originalCompScale = row.GetValue(compFieldIdx);
                                    row.SetValue(originalCompFieldIdx, originalCompScale);
                                }

                                // update the compilation scale and conflate field
                                row.SetValue(compFieldIdx, compScale);
                                row.SetValue(conflateFieldIdx, 1);
                                // UpdateRow writes the changed row back through the update cursor.
                                // The row's NOID is then added to cellNames, which drives the FREL
                                // pass.
                                cursor.UpdateRow(row);


                                // store the cell name
                                if (noidFieldIdx >= 0)
                                    cellNames.Add((string)row.GetValue(noidFieldIdx));
                            }   
                            
                        }
                    }
                }

                // Holds the SRC_UID values of matched FREL rows whose SRC_FC names
                // PLTS_COLLECTIONS in any letter case; they select the collection rows updated in
                // the last pass.
                var ignoreFIDs = new HashSet<string>();
                originalCompFieldIdx = freTable.FindField("ORIGINAL_COMP_SCALE");
                int destUIDFieldIdx = freTable.FindField("DEST_UID");
                int srcUIDFieldIdx = freTable.FindField("SRC_UID");
                int srcFCFieldIdx = freTable.FindField("SRC_FC");
                compFieldIdx = freTable.FindField("PLTS_COMP_SCALE");
                conflateFieldIdx = freTable.FindField("IS_CONFLATE");
                subFields = "SRC_UID, DEST_UID, SRC_FC, PLTS_COMP_SCALE, IS_CONFLATE";
                if (originalCompFieldIdx >= 0)
                    subFields += ", ORIGINAL_COMP_SCALE";
                // FREL is read in full with no where clause and filtered in code against
                // cellNames. For example, with selected NOID A, a FREL row with SRC_UID C1,
                // DEST_UID A and SRC_FC plts_collections is updated and C1 is recorded, so the
                // collection row with NOID C1 is updated later.
                IQueryFilter qf = new QueryFilterClass() { SubFields = subFields };
                using (ComReleaser comReleaser = new ComReleaser())
                {
                    ICursor cursor = freTable.Update(qf, false);
                    comReleaser.ManageLifetime(cursor);

                    foreach (IRow row in cursor.GetRows())
                    {
                        string srcUID = (string)row.GetValue(srcUIDFieldIdx);
                        string destUID = (string)row.GetValue(destUIDFieldIdx);
                        // A row matches when either end of the relationship is a selected NOID.
                        if (cellNames.Contains(srcUID) || cellNames.Contains(destUID))
                        {
                            // update the original comp scale in case it is NULL
                            if (originalCompFieldIdx >= 0 && row.GetValue(originalCompFieldIdx) == null)
                            {
                                object originalCompScale = row.GetValue(compFieldIdx);
                                row.SetValue(originalCompFieldIdx, originalCompScale);
                            }

                            // update the compilation scale and conflate field
                            row.SetValue(compFieldIdx, compScale);
                            row.SetValue(conflateFieldIdx, 1);
                            cursor.UpdateRow(row);


                            if (((string)row.GetValue(srcFCFieldIdx)).ToUpper() == "PLTS_COLLECTIONS")
                                ignoreFIDs.Add(srcUID);
                        }
                    }
                }


                // The collections table is scanned only when at least one FREL row pointed to a
                // collection.
                if (ignoreFIDs.Count > 0)
                {   
                    originalCompFieldIdx = collectionTable.FindField("ORIGINAL_COMP_SCALE");
                    compFieldIdx = collectionTable.FindField("PLTS_COMP_SCALE");
                    conflateFieldIdx = collectionTable.FindField("IS_CONFLATE");
                    noidFieldIdx = collectionTable.FindField("NOID");
                    subFields = "NOID, PLTS_COMP_SCALE, IS_CONFLATE";
                    if (originalCompFieldIdx >= 0)
                        subFields += ", ORIGINAL_COMP_SCALE";

                    qf = new QueryFilterClass() { SubFields = subFields };
                    using (ComReleaser comReleaser = new ComReleaser())
                    {
                        var cursor = collectionTable.Update(qf, false);
                        comReleaser.ManageLifetime(cursor);

                        foreach (IRow row in cursor.GetRows())
                        {
                            string noid = (string)row.GetValue(noidFieldIdx);
                            // Collection rows are matched by NOID against the recorded SRC_UID
                            // values and are updated the same way as the other rows.
                            if (ignoreFIDs.Contains(noid))
                            {
                                // update the original comp scale in case it is NULL
                                if (originalCompFieldIdx >= 0 && row.GetValue(originalCompFieldIdx) == null)
                                {
                                    object originalCompScale = row.GetValue(compFieldIdx);
                                    row.SetValue(originalCompFieldIdx, originalCompScale);
                                }

                                // update the compilation scale and conflate field
                                row.SetValue(compFieldIdx, compScale);
                                row.SetValue(conflateFieldIdx, 1);
                                cursor.UpdateRow(row);
                            }
                        }
                    }
                }

                success = true;
            }
            catch (Exception exc)
            {
                // Any failure in the three passes is reported through the shared handler and the
                // edit operation is broken, so success stays false.
                ExceptionHandler.HandleException(this.ToString(), exc);

                m_EditorWrapper.BreakEditOperation();
            }
            finally
            {
                // Stops the operation under the ConflateSelectedFeatures name, but only if it is
                // still started after the try or catch.
                if (m_EditorWrapper.IsEditOperationStarted)
                    m_EditorWrapper.StopEditOperation(Resources.ConflateSelectedFeatures);

                // The progress dialog closes on every path out of the try, including the early
                // returns for missing tables.
                progress.Stop();

                if(success)
                    MessageBox.Show(Resources.ProcessComplete, Resources.ConflateSelectedFeatures);
            }

        }

        public override void OnCreate(object hook)
        {
            base.OnCreate(hook);

            // The wrapper comes from GetInstance for this application. OnClick and Enabled both
            // read it, so they assume OnCreate ran first.
            m_EditorWrapper = EditorWrapper.GetInstance(Application);
        }

        /// <summary>
        /// The command is available only when the base allows it and an edit session is running;
        /// OnClick relies on that for EditWorkspace.
        /// </summary>
        public override bool Enabled
        {
            get { return base.Enabled && m_EditorWrapper.IsEditSessionStarted; }
        }
    }

    /// <summary>
    /// Holds a field value with an optional domain description; m_FieldType starts as string for
    /// both constructors.
    /// </summary>
    [ComVisible(false)]
    class FieldVal : IComparable
    {
        internal string m_Value;
        internal string m_DomainValue;
        internal esriFieldType m_FieldType = esriFieldType.esriFieldTypeString;

        internal FieldVal(string value)
        {
            this.m_Value = value;
            this.m_DomainValue = "";
        }

        internal FieldVal(string value, string domainValue)
        {
            this.m_Value = value;
            this.m_DomainValue = domainValue;
        }

        #region Overrides

        /// <summary>
        /// With a description, both parts are trimmed and joined: value " 3 " and description
        /// "Buoy" give "3 - Buoy". Without one, the value is returned untrimmed.
        /// </summary>
        public override string ToString()
        {
            if (this.m_DomainValue.Length > 0)
            {
                return string.Format("{0} - {1}", this.m_Value.Trim(), this.m_DomainValue.Trim());
            }
            else
            {
                return this.m_Value;
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders by m_Value using a culture-sensitive string comparison and ignores the
        /// description. An argument that is not a FieldVal makes the cast throw.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            return this.m_Value.CompareTo(((FieldVal)obj).m_Value);
        }

        #endregion
    }
}
