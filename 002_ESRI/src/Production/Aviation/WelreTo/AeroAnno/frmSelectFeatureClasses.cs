/*
 * Presents a checkable, sorted list of feature class names from a workspace and hands back the
 * checked ones as opened feature classes. Callers assign Workspace, FeatureType and optionally
 * OnlyFeatureLinkedAnno. Once a feature type has been set and a workspace is present, each of
 * these assignments rebuilds the list through AddFeatureClassesToList, which scans both standalone
 * classes and classes inside feature datasets. Select All and Clear All toggle every entry. After
 * the dialog closes, EnumFeatureClass opens each checked name in the workspace, unless the dialog
 * was canceled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geodatabase;

using ESRI.Production.Engine;

using ESRI.Production.Aeronautical.Engine;

namespace ESRI.Production.Aviation.WelreTo.AeroAnno
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8610C41D-6331-4F25-B4A7-32288A9904D0")]
    [ComVisible(true)]
    public partial class frmSelectFeatureClasses : BaseDialog, IFeatureClassSelector
    {
        // workspace
        private IWorkspace m_pWorkspace;

        // featuretype
        private esriFeatureType m_lFeatureType;

        /// <summary>
        /// True once FeatureType has been assigned. The list is not filled before then, so setting
        /// Workspace first only stores it.
        /// </summary>
        private bool m_bFeatureTypeSet;

        // Only Annotation that is Feature Linked
        private bool m_bOnlyFeatureLinkedAnno;

        /// <summary>
        /// Used only to test whether an annotation class has a source feature class, which decides
        /// what counts as feature-linked when OnlyFeatureLinkedAnno is on.
        /// </summary>
        private IComAnnotationUtilities m_pUtilities;

        public frmSelectFeatureClasses()
        {
            InitializeComponent();
            // Created here so the filter in AddFeatureClassesToList can use it whenever a property
            // setter triggers a rebuild.
            m_pUtilities = new ComAnnotationUtilitiesClass();
        }

        private void cmdSelectAll_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                // Checks every entry by index; with an empty list the loop does nothing.
                for (int i = 0; i < this.lstFeatureClasses.Items.Count; i++)
                {
                    this.lstFeatureClasses.SetItemChecked(i, true);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void cmdClearAll_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                // Unchecks every entry. Checks live only in the list box, so this clears the
                // selection that EnumFeatureClass will read.
                for (int i = 0; i < this.lstFeatureClasses.Items.Count; i++)
                {
                    this.lstFeatureClasses.SetItemChecked(i, false);
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void frmSelectFeatureClasses_Load(System.Object eventSender, System.EventArgs eventArgs)
        {
        }

        private void frmSelectFeatureClasses_FormClosed(System.Object eventSender, System.Windows.Forms.FormClosedEventArgs eventArgs)
        {
            try
            {
                // remove utilities object
                m_pUtilities = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void cmdOkay_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                // okay clicked
                m_blnWasCanceled = false;
                // Ends the dialog without disposing it, so the form and its checked items stay
                // readable through EnumFeatureClass afterwards.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        #region IFeatureClassSelector Members

        public IEnumFeatureClass EnumFeatureClass
        {
            get
            {
                try
                {
                    // Built up front so the canceled path and the normal path return the same kind
                    // of enumerator.
                    ISetupEnumFeatureClass pEnumFC = new EnumSelectedFCs();

                    // if cancel, return empty enum
                    if (m_blnWasCanceled == true)
                    {
                        // A cancel yields an empty enumerator, not null; null comes back only when
                        // an exception is handled below.
                        return pEnumFC as IEnumFeatureClass;
                    }

                    // loop through the feature classes adding the checked names to the enumerator
                    IFeatureWorkspace pWorkspace = m_pWorkspace as IFeatureWorkspace;
                    int intItem;
                    // Counts entries in the sorted list. Names, not positions, are passed to
                    // OpenFeatureClass, so the sort order does not change which classes are
                    // opened.
                    int lngFeatureClassCount = this.lstFeatureClasses.Items.Count;
                    for (intItem = 0; intItem < lngFeatureClassCount; intItem++)
                    {
                        if (this.lstFeatureClasses.GetItemChecked(intItem) == true)
                        {
                            // Opens each checked class by its displayed name in the current
                            // workspace. If any one name fails to open, control goes to the
                            // handler and the whole result becomes null.
                            pEnumFC.AddFeatureClass(pWorkspace.OpenFeatureClass(this.lstFeatureClasses.GetItemText(this.lstFeatureClasses.Items[intItem])));
                        }
                    }
                    return pEnumFC as IEnumFeatureClass;
                }

                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
                // Reached only after an exception has been handled, so callers must treat null as
                // failure rather than as an empty selection.
                return null;
            }
        }

        public IWorkspace Workspace
        {
            set
            {
                try
                {
                    // workspace
                    m_pWorkspace = value;

                    // Rebuilds the list only once FeatureType is known. Assigning a new workspace
                    // clears the list first, so any checks already made are discarded.
                    if ((m_bFeatureTypeSet) && (m_pWorkspace != null))
                    {
                        AddFeatureClassesToList();
                    }
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }

        public bool OnlyFeatureLinkedAnno
        {
            set
            {
                try
                {
                    // only List Feature Linked Annotation
                    m_bOnlyFeatureLinkedAnno = value;

                    // Changing this filter after the list exists rebuilds it and loses earlier
                    // checks. If it is set before the other two properties, the value is only
                    // stored.
                    if ((m_bFeatureTypeSet) && (m_pWorkspace != null))
                    {
                        AddFeatureClassesToList();
                    }
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }

        public esriFeatureType FeatureType
        {
            set
            {
                try
                {
                    // featuretype, i.e. feature or annotation
                    m_lFeatureType = value;
                    // Set before the test below, so whichever of FeatureType and Workspace arrives
                    // last is the one that fills the list.
                    m_bFeatureTypeSet = true;

                    if ((m_bFeatureTypeSet) && (m_pWorkspace != null))
                    {
                        AddFeatureClassesToList();
                    }
                }
                catch (Exception ex)
                {
                    ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
            }
        }
        #endregion

        private void AddFeatureClassesToList()
        {
            try
            {
                // Clear List Box upfront
                lstFeatureClasses.Items.Clear();

                // First pass: feature classes stored directly in the workspace, outside any
                // feature dataset.
                IEnumDataset pEnumDataset = m_pWorkspace.get_Datasets(esriDatasetType.esriDTFeatureClass);

                IFeatureClass pFeatureClass;
                IDataset pDataset;
                pEnumDataset.Reset();

                pFeatureClass = pEnumDataset.Next() as IFeatureClass;
                while (pFeatureClass != null)
                {
                    if (pFeatureClass.FeatureType == m_lFeatureType)
                    {
                        // Adds the class unless it is annotation with OnlyFeatureLinkedAnno on.
                        // For example, with type annotation and the flag true, both sides of the
                        // condition are false and the else branch decides.
                        if ((m_lFeatureType != esriFeatureType.esriFTAnnotation) || ((m_lFeatureType == esriFeatureType.esriFTAnnotation) && (m_bOnlyFeatureLinkedAnno == false)))
                        {
                            pDataset = pFeatureClass as IDataset;
                            lstFeatureClasses.Items.Add(pDataset.Name);
                        }
                        else if (m_pUtilities.GetSourceFeatureClass(pFeatureClass) != null)
                        {
                            // Reached only for annotation with the flag on; the class is listed
                            // only when the utilities report a source feature class for it.
                            pDataset = pFeatureClass as IDataset;
                            lstFeatureClasses.Items.Add(pDataset.Name);
                        }
                    }
                    pFeatureClass = pEnumDataset.Next() as IFeatureClass;
                }

                // Check through the contained feature classes
                pEnumDataset = m_pWorkspace.get_Datasets(esriDatasetType.esriDTFeatureDataset);
                // Second pass: feature datasets are enumerated, and each one's contained classes
                // go through the same type and feature-link filter as the first pass.
                IFeatureClassContainer pFDContainer;
                IEnumFeatureClass pEnumFC;
                pEnumDataset.Reset();
                pFDContainer = pEnumDataset.Next() as IFeatureClassContainer;
                while (pFDContainer != null)
                {
                    // Walks the classes held inside this feature dataset; the dataset itself is
                    // never added to the list.
                    pEnumFC = pFDContainer.Classes;
                    pEnumFC.Reset();
                    pFeatureClass = pEnumFC.Next();
                    while (pFeatureClass != null)
                    {
                        if (pFeatureClass.FeatureType == m_lFeatureType)
                        {
                            if ((m_lFeatureType != esriFeatureType.esriFTAnnotation) || ((m_lFeatureType == esriFeatureType.esriFTAnnotation) && (m_bOnlyFeatureLinkedAnno == false)))
                            {
                                pDataset = pFeatureClass as IDataset;
                                lstFeatureClasses.Items.Add(pDataset.Name);
                            }
                            else if (m_pUtilities.GetSourceFeatureClass(pFeatureClass) != null)
                            {
                                pDataset = pFeatureClass as IDataset;
                                lstFeatureClasses.Items.Add(pDataset.Name);
                            }
                        }
                        pFeatureClass = pEnumFC.Next();
                    }
                    pFDContainer = pEnumDataset.Next() as IFeatureClassContainer;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Marks the dialog canceled so EnumFeatureClass returns an empty enumerator. The
            // button's DialogResult closes the form, and because it is the form's CancelButton,
            // pressing Escape runs this handler too.
            m_blnWasCanceled = true;
        }
    }
}
