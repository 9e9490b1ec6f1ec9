/*
 * Collects X, Y corner pairs in a grid, checks each value against the chosen format (decimal
 * degrees or DMS) and builds a polygon from them. Show validates the grid and has DQYUtilities
 * draw the outline as a temporary element. Apply needs an editor in an edit session and a polygon
 * current layer. It builds the polygon in the focus map's spatial reference, then either stores it
 * as a new feature inside one edit operation or passes it to DQYUtilities.CutPolys. The temporary
 * outline is removed after a successful apply, on Clear, and for both area types when the form
 * closes. Application must be set before Show, Apply or Clear is used, because Document
 * dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Utilities;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// Takes the corners of a data quality (DQY) area typed as X, Y pairs (decimal degrees or
    /// "deg min sec H"), shows its outline on the map, and either creates the area as a new feature
    /// of the editor's current (polygon) layer or cuts it out of that layer's polygons.
    /// </summary>
    [ComVisible(false)]
    public class CreateDQYDialog : Form
    {
        private IApplication m_ipApp;
        private IEditor m_ipEditor;

        private RadioButton m_optCreate;
        private RadioButton m_optCutout;
        private RadioButton m_optDD;
        private RadioButton m_optDMS;
        private DataGridView m_gridXYs;
        private Button m_btnShow;
        private Button m_btnApply;
        private Button m_btnClear;
        private Button m_btnClose;

        public CreateDQYDialog()
        {
            InitializeComponent();
        }

        public IApplication Application
        {
            get { return m_ipApp; }
            set { m_ipApp = value; }
        }

        public IEditor Editor
        {
            get { return m_ipEditor; }
            set { m_ipEditor = value; }
        }

        private IMxDocument Document
        {
            get { return m_ipApp.Document as IMxDocument; }
        }

        /// <summary>
        /// Picks which kind of temporary element is drawn and removed; anything other than Cutout
        /// counts as Create.
        /// </summary>
        private DQYUtilities.DQYType DQYType
        {
            get { return m_optCutout.Checked ? DQYUtilities.DQYType.dqyCutout : DQYUtilities.DQYType.dqyCreate; }
        }

        /// <summary>
        /// The typed values, X then Y of each corner in grid order; null (with a message) when a
        /// value is not in the chosen format.
        /// </summary>
        private IList<string> GetXYs()
        {
            List<string> lstXYs = new List<string>();
            foreach (DataGridViewRow oRow in m_gridXYs.Rows)
            {
                // The grid's blank entry row is skipped, so it never adds empty values.
                if (oRow.IsNewRow)
                {
                    continue;
                }
                for (int i = 0; i < 2; i++)
                {
                    // Convert.ToString gives an empty string for an empty (null) cell, so Trim
                    // does not throw and the empty value goes on to the format check.
                    string sValue = Convert.ToString(oRow.Cells[i].Value).Trim();
                    // Each value is checked against the format option selected at the time of the
                    // call. The first bad value ends the read, so the result holds two values for
                    // every filled row or is null.
                    bool bValid = m_optDMS.Checked ? DQYUtilities.IsDMS(sValue) : DQYUtilities.IsDD(sValue);
                    if (!bValid)
                    {
                        MessageBox.Show(this, sValue + "\r\n" + (m_optDMS.Checked ? Properties.Resources.IsNotDMS : Properties.Resources.IsNotDD),
                            Properties.Resources.DQYMsgCaption);
                        // Returning null rather than a partial list lets callers tell a format
                        // error, which has already been reported, from an empty grid.
                        return null;
                    }
                    lstXYs.Add(sValue);
                }
            }
            return lstXYs;
        }

        /// <summary>
        /// The polygon the corners close, in the map's spatial reference.
        /// </summary>
        private IPolygon MakePolygon(IList<string> lstXYs)
        {
            object missing = Type.Missing;
            IPointCollection ipPoints = new PolygonClass();
            // Values are taken in X, Y pairs, and the test i + 1 < Count leaves out any unpaired
            // last value. For example, 8 values give 4 points from indexes (0,1), (2,3), (4,5) and
            // (6,7).
            for (int i = 0; i + 1 < lstXYs.Count; i += 2)
            {
                string sError;
                IPoint ipPoint = new PointClass();
                if (m_optDMS.Checked)
                {
                    // The conversion error text is not looked at here; GetXYs has already checked
                    // every value against the DMS format.
                    ipPoint.PutCoords(DQYUtilities.ConvertDmsToDD(lstXYs[i], out sError), DQYUtilities.ConvertDmsToDD(lstXYs[i + 1], out sError));
                }
                else
                {
                    // double.Parse reads the text with the current culture's number format.
                    ipPoint.PutCoords(double.Parse(lstXYs[i]), double.Parse(lstXYs[i + 1]));
                }
                ipPoints.AddPoint(ipPoint, ref missing, ref missing);
            }
            IPolygon ipPolygon = (IPolygon)ipPoints;
            // Close adds the segment back to the first corner, so the user does not repeat the
            // first point at the end.
            ipPolygon.Close();
            // The spatial reference is assigned, not projected, so the typed coordinates are taken
            // as already being in the focus map's coordinate system. Simplify then makes the ring
            // topologically correct before it is stored or used to cut.
            ipPolygon.SpatialReference = Document.FocusMap.SpatialReference;
            ((ITopologicalOperator)ipPolygon).Simplify();
            return ipPolygon;
        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            IList<string> lstXYs = GetXYs();
            // GetXYs has already shown the format error.
            if (lstXYs == null)
            {
                return;
            }
            // The earlier outline of this type is removed first, so only one stays on the map.
            DQYUtilities.RemoveDQYElement(Document, DQYType);
            // The outline is drawn from the text values and the DMS flag, not from MakePolygon.
            DQYUtilities.ShowLines(lstXYs, DQYType, Document, m_optDMS.Checked, m_optCutout.Checked);
        }

        /// <summary>
        /// Creates the area in the editor's current layer, or cuts it out of that layer's
        /// polygons, as one edit operation.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Without an editor in an edit session the click does nothing and shows no message.
            if (m_ipEditor == null || m_ipEditor.EditState != esriEditState.esriStateEditing)
            {
                return;
            }
            IFeatureLayer ipLayer = ((IEditLayers)m_ipEditor).CurrentLayer;
            if (ipLayer == null || ipLayer.FeatureClass == null)
            {
                MessageBox.Show(this, Properties.Resources.LayerIsMissing, Properties.Resources.DQYMsgCaption);
                return;
            }
            if (ipLayer.FeatureClass.ShapeType != esriGeometryType.esriGeometryPolygon)
            {
                MessageBox.Show(this, Properties.Resources.LayerIsNotPolygon, Properties.Resources.DQYMsgCaption);
                return;
            }
            IList<string> lstXYs = GetXYs();
            if (lstXYs == null)
            {
                return;
            }
            // 8 values are 4 corners, each with an X and a Y. With fewer, a different message is
            // shown for create and for cutout.
            if (lstXYs.Count < 8)
            {
                MessageBox.Show(this, m_optCutout.Checked ? Properties.Resources.Min4pointsNeeded2 : Properties.Resources.Min4pointsNeeded, Properties.Resources.DQYMsgCaption);
                return;
            }
            IPolygon ipPolygon = MakePolygon(lstXYs);

            if (m_optCutout.Checked)
            {
                // No edit operation is started here for a cutout; CutPolys is given the editor
                // instead.
                DQYUtilities.CutPolys(ipLayer, (IGeometry4)ipPolygon, m_ipEditor);
            }
            else
            {
                // Creating the feature, setting its shape and storing it happen inside one
                // operation, so a single undo removes the whole new feature.
                DQYUtilities.SetEditTask(m_ipEditor, Properties.Resources.NewFeatureTask);
                m_ipEditor.StartOperation();
                try
                {
                    IFeature ipFeature = ipLayer.FeatureClass.CreateFeature();
                    ipFeature.Shape = ipPolygon;
                    ipFeature.Store();
                    m_ipEditor.StopOperation(Properties.Resources.DQYStopOperMenuText);
                }
                catch (Exception ex)
                {
                    // On failure the operation is aborted, which rolls back the partial feature.
                    // The method returns before the outline is removed, so the user can correct
                    // the corners and try again.
                    m_ipEditor.AbortOperation();
                    MessageBox.Show(this, ex.Message, Properties.Resources.DQYMsgCaption);
                    return;
                }
            }
            // Reached after either branch; it drops the temporary outline and refreshes the view
            // so the edit shows.
            DQYUtilities.RemoveDQYElement(Document, DQYType);
            Document.ActiveView.Refresh();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            m_gridXYs.Rows.Clear();
            DQYUtilities.RemoveDQYElement(Document, DQYType);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void CreateDQYDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Both kinds are removed because the type option may have changed since the outline
            // was drawn. The null check keeps a form that is closed before Application was set
            // from touching Document.
            if (m_ipApp != null)
            {
                DQYUtilities.RemoveDQYElement(Document, DQYUtilities.DQYType.dqyCreate);
                DQYUtilities.RemoveDQYElement(Document, DQYUtilities.DQYType.dqyCutout);
            }
        }

        private void InitializeComponent()
        {
            GroupBox grpType = new GroupBox();
            GroupBox grpFormat = new GroupBox();
            m_optCreate = new RadioButton();
            m_optCutout = new RadioButton();
            m_optDD = new RadioButton();
            m_optDMS = new RadioButton();
            m_gridXYs = new DataGridView();
            m_btnShow = new Button();
            m_btnApply = new Button();
            m_btnClear = new Button();
            m_btnClose = new Button();
            SuspendLayout();

            grpType.SetBounds(12, 8, 170, 68);
            grpType.Text = Properties.Resources.CreateDQYCmdName;
            m_optCreate.SetBounds(10, 18, 150, 20);
            m_optCreate.Text = "Create area";
            m_optCreate.Checked = true;
            m_optCutout.SetBounds(10, 40, 150, 20);
            m_optCutout.Text = "Cutout";
            grpType.Controls.AddRange(new Control[] { m_optCreate, m_optCutout });

            grpFormat.SetBounds(190, 8, 200, 68);
            grpFormat.Text = "Coordinates";
            m_optDD.SetBounds(10, 18, 180, 20);
            m_optDD.Text = "Decimal degrees";
            m_optDD.Checked = true;
            m_optDMS.SetBounds(10, 40, 180, 20);
            m_optDMS.Text = "Degrees minutes seconds";
            grpFormat.Controls.AddRange(new Control[] { m_optDD, m_optDMS });

            m_gridXYs.SetBounds(12, 84, 378, 200);
            m_gridXYs.Columns.Add("X", "X (longitude)");
            m_gridXYs.Columns.Add("Y", "Y (latitude)");
            m_gridXYs.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            m_btnShow.SetBounds(12, 292, 86, 24);
            m_btnShow.Text = "Show";
            m_btnShow.Click += new EventHandler(btnShow_Click);
            m_btnApply.SetBounds(106, 292, 86, 24);
            m_btnApply.Text = "Apply";
            m_btnApply.Click += new EventHandler(btnApply_Click);
            m_btnClear.SetBounds(200, 292, 86, 24);
            m_btnClear.Text = "Clear";
            m_btnClear.Click += new EventHandler(btnClear_Click);
            m_btnClose.SetBounds(304, 292, 86, 24);
            m_btnClose.Text = "Close";
            m_btnClose.Click += new EventHandler(btnClose_Click);

            CancelButton = m_btnClose;
            ClientSize = new System.Drawing.Size(402, 326);
            Controls.AddRange(new Control[] { grpType, grpFormat, m_gridXYs, m_btnShow, m_btnApply, m_btnClear, m_btnClose });
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            Text = Properties.Resources.CreateDQYCmdName;
            FormClosed += new FormClosedEventHandler(CreateDQYDialog_FormClosed);
            ResumeLayout(false);
        }
    }
}
