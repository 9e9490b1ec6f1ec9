/*
 * Marks selected features in the current edit workspace as verified. OnCreate gets the
 * EditorWrapper, and Enabled needs that wrapper's edit session to be started. On click, the
 * product configuration is loaded once from the edit workspace to resolve the verified, verifier
 * and verified-date field names. The map's table selections in that workspace are then passed to
 * VerifySelectedFeaturesWorker. The worker sets those three fields on each selected row that is
 * not yet verified, inside one edit operation, and reports the elapsed time.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Engine;
using ESRI.Production.Nautical.Common.Utilities;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using pltsSolution = ESRI.Production.Nautical.pltsSolution;

namespace ESRI.Production.Nautical.Commands
{
    [ComVisible(true)]
    [Guid("84C6026D-C89D-44E5-A454-8B245C130FCD")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ESRI.Production.Nautical.Commands.VerifySelectedFeaturesCommand")]
    public class VerifySelectedFeaturesCommand : PLTSBaseMxCommand
    {
        #region Properties
        /// <summary>
        /// Set in OnCreate, and read by Enabled before any click.
        /// </summary>
        public EditorWrapper EditorWrapper { get; private set; }
        #endregion

        #region Fields
        /// <summary>
        /// Loaded on the first click that has an editor and kept after that, together with the
        /// three field names resolved from it.
        /// </summary>
        private IProductConfiguration m_ipProductConfiguration;
        private string m_sVerifiedField;
        private string m_sVerifierField;
        private string m_sVerifiedDateField;
        #endregion

        #region Constructors

        public VerifySelectedFeaturesCommand()
            : base(string.Empty, Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_name = "Nautical_VerifySelectedFeatures";
            m_caption = Properties.Resources.VerifySelectedFeaturesCommandCaption;
            m_toolTip = Properties.Resources.VerifySelectedFeaturesCommandTooltip;
            m_message = Properties.Resources.VerifySelectedFeaturesCommandMessage;
            m_category = Resources.NauticalComponentCategory;
            m_helpFile = Resources.HelpFileName;
            m_bitmap = Resources.VerifySelectedFeaturesIcon;

            m_ipProductConfiguration = null;
        }

        #endregion

        #region Methods

        public override void OnClick()
        {
            var oEditorWrapper = EditorWrapper.GetInstance(Application);

            if (m_ipProductConfiguration == null && oEditorWrapper != null)
            {
                IProductConfigurationManager ipProductConfigurationManager = new ProductConfigurationManager();
                // The product is read from the workspace being edited at that moment, so a later
                // change of edit workspace keeps the first configuration.
                m_ipProductConfiguration = ipProductConfigurationManager.LoadProductFromWorkspace(oEditorWrapper.EditWorkspace);

                m_sVerifiedField = m_ipProductConfiguration.GetCommonField(Constants.COMMON_FIELD_VERIFIED);
                m_sVerifierField = m_ipProductConfiguration.GetCommonField(Constants.COMMON_FIELD_VERIFIER);
                m_sVerifiedDateField = m_ipProductConfiguration.GetCommonField(Constants.COMMON_FIELD_VERIFIED_DATE);
            }

            VerifySelectedFeaturesCommand.VerifySelectedFeaturesWorker worker = new VerifySelectedFeaturesCommand.VerifySelectedFeaturesWorker();

            // Only selections from tables in the edit workspace whose selection set supports
            // ISelectionSet2 are passed on.
            var oInputSelectionSets = ((IMxDocument)Application.Document).FocusMap.GetItems().OfType<ITableSelection>().
                Where(ts => ((IDataset)ts).Workspace == oEditorWrapper.EditWorkspace && ts.SelectionSet is ISelectionSet2).Select(ts => ts.SelectionSet as ISelectionSet2);

            worker.Execute(oInputSelectionSets, oEditorWrapper, m_sVerifiedField, m_sVerifierField, m_sVerifiedDateField, new ProgressBarDialog(Application));
        }

        public override void OnCreate(object hook)
        {
            base.OnCreate(hook);
            this.EditorWrapper = EditorWrapper.GetInstance(Application);
        }

        #endregion

        #region Properties
        public override bool Enabled
        {
            get
            {
                return base.Enabled && this.EditorWrapper.IsEditSessionStarted;
            }
        }
        #endregion

        [Guid("880B5461-45DC-4CFB-9EE9-8ECA5D6F28E7")]
        public class VerifySelectedFeaturesWorker
        {
            /// <summary>
            /// The verified field is 1 for verified rows, and only rows not equal to 1 are updated.
            /// </summary>
            public const int c_intVerifiedState = 1;
            public const int c_intNotVerifiedState = 0;

            /// <summary>
            /// Checks the product table, keeps usable selection sets, and then updates every
            /// unverified selected row in one edit operation; the finally block always stops the
            /// progress.
            /// </summary>
            public void Execute(IEnumerable<ISelectionSet2> oInputSelectionSets, EditorWrapper oEditorWrapper, string sVerifiedField, string sVerifierField,
                string sVerifiedDateField, IProgress oProgress)
            {
                if (oEditorWrapper == null)
                    throw new ArgumentNullException("oEditorWrapper");
                if (oProgress == null)
                    throw new ArgumentNullException("oProgress");

                var stopwatch = new ESRI.Production.Engine.Stopwatch();
                bool bCompletedWithoutExceptions = false;

                try
                {
                    stopwatch.Start();

                    var ipWorkspace = oEditorWrapper.EditWorkspace;

                    // A workspace without the product table shows a message in GetProductType and
                    // ends here.
                    var oProductType = GetProductType(ipWorkspace);
                    if (oProductType == null)
                        return;

                    // Only sets with at least one selected row whose table has all three
                    // verification fields are kept.
                    ISelectionSet[] oInputSelectionSetArray =
                        oInputSelectionSets.Where(ss => ss.Count > 0 && ss.Target.IsExistField(sVerifiedField) && ss.Target.IsExistField(sVerifierField) && ss.Target.IsExistField(sVerifiedDateField))
                        .ToArray();

                    ISQLSyntax ipSQLSyntax = ipWorkspace as ISQLSyntax;
                    // The field name is wrapped in the workspace's SQL prefix and suffix so that
                    // names needing quotes still parse.
                    string sVerifiedFieldNameForSQL = string.Format("{0}{1}{2}", ipSQLSyntax.GetSqlFieldPrefix(), sVerifiedField, ipSQLSyntax.GetSqlFieldSuffix());

                    IQueryFilter ipQueryFilter = new QueryFilterClass();
                    // With a field named "V" and empty prefix and suffix this gives "V<>1 or V IS
                    // NULL", so null values count as unverified.
                    ipQueryFilter.WhereClause = string.Format("{0}<>{1} or {0} IS NULL", sVerifiedFieldNameForSQL, c_intVerifiedState);

                    // When no kept set has a selected unverified row, a message is shown and no
                    // edit operation starts, so the completion message is not shown either.
                    if (oInputSelectionSetArray.FirstOrDefault(ss => ss.FindSelectedRows(ipQueryFilter).Count() > 0) == null)
                    {
                        MessageBox.Show(Resources.VerifySelectedFeaturesCommand_ErrorSelectedSetIsEmpty, Resources.VerifySelectedFeatures);
                        return;
                    }

                    oProgress.Caption = Resources.VerifySelectedFeatures;
                    oProgress.Description = Resources.VerifySelectedFeaturesProgressMessage;
                    oProgress.IsCancelEnabled = false;
                    oProgress.Start(oInputSelectionSetArray.Length);

                    string sUserName = Environment.UserName;
                    // The date is stored as text in the current culture's format, and every row in
                    // the run gets the same user and time.
                    string sCurrentDate = DateTime.Now.ToString();

                    // All sets are updated in a single edit operation, so the changes can be
                    // undone in one step.
                    oEditorWrapper.StartEditOperation();
                    {
                        foreach (ISelectionSet2 ipSelectionSet in oInputSelectionSetArray)
                        {
                            if (oProgress.Aborted)
                                break;

                            var ipTableWrite = ipSelectionSet.Target as ITableWrite2;

                            int iVerifiedFieldIndex = ipSelectionSet.Target.FindField(sVerifiedField);
                            int iVerifierFieldIndex = ipSelectionSet.Target.FindField(sVerifierField);
                            int iVerifiedDateFieldIndex = ipSelectionSet.Target.FindField(sVerifiedDateField);

                            // Sets whose table does not support ITableWrite2 are skipped without a
                            // message.
                            if (ipTableWrite != null)
                            {
                                ICursor ipCursor;
                                // The update cursor returns only the selected rows that match the
                                // unverified filter.
                                ipSelectionSet.Update(ipQueryFilter, false, out ipCursor);
                                foreach (IRow ipRow in ipCursor.GetRows())
                                {
                                    ipRow.SetValue(iVerifiedFieldIndex, c_intVerifiedState);
                                    ipRow.SetValue(iVerifierFieldIndex, sUserName);
                                    ipRow.SetValue(iVerifiedDateFieldIndex, sCurrentDate);

                                    ipTableWrite.WriteRow(ipRow);
                                }
                            }
                        }

                        bCompletedWithoutExceptions = true;
                    }
                    return;
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(ToString(), ex);
                    return;
                }
                finally
                {
                    // Reached after both success and exceptions, so an operation that was started
                    // is always stopped.
                    if (oEditorWrapper.IsEditOperationStarted)
                        oEditorWrapper.StopEditOperation(Resources.VerifySelectedFeatures);

                    oProgress.Stop();

                    // The time is printed with the "F" format, so 2.5 seconds shows as "2.50" in
                    // cultures that use a decimal point.
                    if (bCompletedWithoutExceptions == true)
                    {
                        MessageBox.Show(string.Format(Resources.VerifySelectedFeaturesCompletedProgressMessage,
                            stopwatch.ElapsedTimeInSeconds.ToString("F", System.Globalization.CultureInfo.CurrentCulture)), Resources.VerifySelectedFeatures);
                    }
                }
            }

            /// <summary>
            /// Returns null after showing a message when the product table is missing; otherwise it
            /// casts the table manager's product type to pltsSolution.
            /// </summary>
            private pltsSolution? GetProductType(IWorkspace ipWorkspace)
            {
                IS57ProductTableManager ipS57ProdTableMgr = new S57ProductTableManager();
                ipS57ProdTableMgr.Initialize(ipWorkspace);

                string sTablePane = Constants.HC_TABLE_PRODUCT;

                if (!ipS57ProdTableMgr.IsProductTablePresent())
                {
                    MessageBox.Show(string.Format(Resources.VerifySelectedFeaturesCommand_ErrorTableMissing, sTablePane), Resources.VerifySelectedFeatures);
                    return null;
                }
                return (pltsSolution)ipS57ProdTableMgr.GetNauticalProductType();
            }
        }
    }
}
