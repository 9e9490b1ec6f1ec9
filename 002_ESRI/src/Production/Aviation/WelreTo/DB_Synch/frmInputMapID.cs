/*
 * Builds a small modal dialog in code and fills its combo box with the distinct, non-empty MAPID
 * values of the named feature class. The caller reads cboMapID for the choice and g_bOK for
 * whether OK was pressed. The feature class name is also the window title.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aviation.WelreTo.DB_Synch
{
    /// <summary>
    /// Asks for the MapID to compare, offering the MapIDs found in a feature class of the
    /// aeronautical workspace. g_bOK tells whether it was closed with OK.
    /// </summary>
    public class frmInputMapID : Form
    {
        public ComboBox cboMapID;
        /// <summary>
        /// Defaults to false, so closing the window without a button leaves it false.
        /// </summary>
        public bool g_bOK;

        public frmInputMapID(IWorkspace ipWorkspace, string sFeatureClassName)
        {
            Label label = new Label();
            cboMapID = new ComboBox();
            Button okButton = new Button();
            Button cancelButton = new Button();
            label.Text = "MapID:";
            label.SetBounds(12, 15, 60, 20);
            cboMapID.SetBounds(75, 12, 230, 20);
            okButton.Text = "OK";
            okButton.SetBounds(149, 45, 75, 23);
            okButton.Click += (sender, e) => { g_bOK = true; DialogResult = DialogResult.OK; Close(); };
            cancelButton.Text = "Cancel";
            cancelButton.SetBounds(230, 45, 75, 23);
            cancelButton.Click += (sender, e) => { g_bOK = false; DialogResult = DialogResult.Cancel; Close(); };
            Controls.AddRange(new Control[] { label, cboMapID, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(318, 80);
            Text = sFeatureClassName;

            // The lookup runs in the constructor. Opening the class and scanning every feature
            // happen before the dialog shows, and any exception they raise escapes from the
            // constructor.
            foreach (string sMapId in GetMapIDs(ipWorkspace, sFeatureClassName))
                cboMapID.Items.Add(sMapId);
        }

        /// <summary>The distinct MapIDs of the feature class, sorted.</summary>
        private static List<string> GetMapIDs(IWorkspace ipWorkspace, string sFeatureClassName)
        {
            // The comparer ignores case in sorting, and for values differing only in case, such as
            // "ab1" and "AB1", it keeps only the first one seen.
            SortedSet<string> mapIds = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
            IFeatureClass ipFeatureClass = ((IFeatureWorkspace)ipWorkspace).OpenFeatureClass(sFeatureClassName);
            // FindField returns -1 when there is no MAPID field; the combo box then stays empty.
            int iMapId = ipFeatureClass.FindField("MAPID");
            if (iMapId >= 0)
            {
                // A null filter searches every feature, and non-recycling gives a separate feature
                // object per row.
                IFeatureCursor ipCursor = ipFeatureClass.Search(null, false);
                for (IFeature ipFeature = ipCursor.NextFeature(); ipFeature != null; ipFeature = ipCursor.NextFeature())
                {
                    object oValue = ipFeature.get_Value(iMapId);
                    // Skips null, DBNull and empty text, so blank MapIDs never appear.
                    if (oValue != null && !(oValue is DBNull) && oValue.ToString().Length > 0)
                        mapIds.Add(oValue.ToString());
                }
            }
            return new List<string>(mapIds);
        }
    }
}
