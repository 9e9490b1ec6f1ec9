using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// Asks for one or two annotation classes linked to a source feature class of the production
    /// database.
    /// </summary>
    public class SelectAnnotationClassesForm : Form
    {
        private SelectAnnotationClassControl m_control1;
        private SelectAnnotationClassControl m_control2;
        private Button m_okButton;
        private Button m_cancelButton;
        private bool m_bSecondClass;

        public SelectAnnotationClassesForm()
        {
            m_control1 = new SelectAnnotationClassControl();
            m_control2 = new SelectAnnotationClassControl();
            m_okButton = new Button();
            m_cancelButton = new Button();
            m_control1.Dock = DockStyle.Top;
            m_control2.Dock = DockStyle.Top;
            m_okButton.Text = "OK";
            m_okButton.DialogResult = DialogResult.OK;
            m_okButton.SetBounds(110, 110, 75, 23);
            m_cancelButton.Text = "Cancel";
            m_cancelButton.DialogResult = DialogResult.Cancel;
            m_cancelButton.SetBounds(195, 110, 75, 23);
            Controls.Add(m_okButton);
            Controls.Add(m_cancelButton);
            Controls.Add(m_control2);
            Controls.Add(m_control1);
            AcceptButton = m_okButton;
            CancelButton = m_cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(280, 145);
            Text = "Select Annotation Classes";
            WasCanceled = true;
        }

        /// <summary>
        /// True unless the dialog was closed with OK and every asked class picked.
        /// </summary>
        public bool WasCanceled { get; private set; }

        public IFeatureClass FeatureClass1 { get; private set; }

        public IFeatureClass FeatureClass2 { get; private set; }

        /// <summary>
        /// Lists the annotation classes linked to <paramref name="sSourceClassName"/>; a second list
        /// is shown when <paramref name="sName2"/> is given.
        /// </summary>
        public void Initialize(string sName1, string sDefaultAnno1, string sSourceClassName, string sName2, string sDefaultAnno2)
        {
            IWorkspace ipWorkspace = (AeroReferenceUtilities.ProductionDatabase == null) ? null : AeroReferenceUtilities.ProductionDatabase.Workspace;
            m_control1.SelectFeatureClassName = sName1;
            var annoClasses = m_control1.Initialize(ipWorkspace, sSourceClassName, sDefaultAnno1);
            // Visible reads false until the form is shown, so the second list is asked for by the name given.
            m_bSecondClass = !string.IsNullOrEmpty(sName2);
            m_control2.Visible = m_bSecondClass;
            if (m_bSecondClass)
            {
                m_control2.SelectFeatureClassName = sName2;
                m_control2.Initialize(annoClasses, sDefaultAnno2);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            FeatureClass1 = m_control1.SelectedFeatureClass;
            FeatureClass2 = m_bSecondClass ? m_control2.SelectedFeatureClass : null;
            WasCanceled = DialogResult != DialogResult.OK || FeatureClass1 == null || (m_bSecondClass && FeatureClass2 == null);
            base.OnFormClosing(e);
        }
    }
}
