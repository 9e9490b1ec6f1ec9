using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// A labelled list of the annotation feature classes linked to a source feature class, from
    /// which one is picked.
    /// </summary>
    public class SelectAnnotationClassControl : UserControl
    {
        private Label m_label;
        private ComboBox m_comboBox;

        /// <summary>
        /// Raised after another annotation class was picked.
        /// </summary>
        public event EventHandler<EventArgs> AfterSelectedIndexChanged;

        public SelectAnnotationClassControl()
        {
            m_label = new Label();
            m_comboBox = new ComboBox();
            m_label.Dock = DockStyle.Top;
            m_label.AutoSize = true;
            m_comboBox.Dock = DockStyle.Top;
            m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_comboBox.SelectedIndexChanged += (sender, e) =>
            {
                // Also raised when Initialize sets the selection, not only when the user picks.
                if (AfterSelectedIndexChanged != null)
                    AfterSelectedIndexChanged(this, EventArgs.Empty);
            };
            // Both controls dock to the top, and the one added last docks first, so the label sits
            // above the list.
            Controls.Add(m_comboBox);
            Controls.Add(m_label);
            Height = 45;
        }

        /// <summary>
        /// The name shown above the list (what kind of annotation is picked).
        /// </summary>
        public string SelectFeatureClassName
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }

        /// <summary>
        /// The annotation class picked, or null.
        /// </summary>
        public IFeatureClass SelectedFeatureClass
        {
            get
            {
                ObjectComboBoxItem item = m_comboBox.SelectedItem as ObjectComboBoxItem;
                return (item == null) ? null : item.CustomObject as IFeatureClass;
            }
        }

        /// <summary>
        /// Lists the annotation classes of the workspace that are linked to the source feature class
        /// (all annotation classes of the workspace when none is linked to it), picks the one named
        /// <paramref name="sDefaultAnnoClassName"/>, and returns the list.
        /// </summary>
        public List<IFeatureClass> Initialize(IWorkspace ipWorkspace, string sSourceClassName, string sDefaultAnnoClassName)
        {
            List<IFeatureClass> annoClasses = new List<IFeatureClass>();
            List<IFeatureClass> allAnnoClasses = new List<IFeatureClass>();
            IFeatureWorkspace ipFeatureWorkspace = ipWorkspace as IFeatureWorkspace;
            // Anything other than a feature workspace gives an empty list and leaves the combo box
            // as it was.
            if (ipFeatureWorkspace == null)
                return annoClasses;

            IFeatureClass ipSourceClass = null;
            // If the source class cannot be opened, ipSourceClass stays null, no class counts as
            // linked, and every annotation class is offered.
            try
            {
                ipSourceClass = ipFeatureWorkspace.OpenFeatureClass(sSourceClassName);
            }
            catch (Exception)
            {
            }

            CollectAnnotationClasses(ipWorkspace.get_Datasets(esriDatasetType.esriDTAny), allAnnoClasses);
            foreach (IFeatureClass ipAnnoClass in allAnnoClasses)
            {
                if (ipSourceClass != null && IsLinkedTo(ipAnnoClass, ipSourceClass))
                    annoClasses.Add(ipAnnoClass);
            }
            // If none is linked, or the source class is missing, all annotation classes of the
            // workspace are offered.
            if (annoClasses.Count == 0)
                annoClasses.AddRange(allAnnoClasses);

            Initialize(annoClasses, sDefaultAnnoClassName);
            return annoClasses;
        }

        /// <summary>
        /// Lists the given annotation classes and picks the one named <paramref name="sDefaultAnnoClassName"/>.
        /// </summary>
        public void Initialize(List<IFeatureClass> annoClasses, string sDefaultAnnoClassName)
        {
            m_comboBox.Items.Clear();
            // If no name matches, SelectedIndex is set to -1, nothing is picked, and
            // SelectedFeatureClass returns null.
            int iDefault = -1;
            foreach (IFeatureClass ipAnnoClass in annoClasses)
            {
                string sName = ((IDataset)ipAnnoClass).Name;
                int iIndex = m_comboBox.Items.Add(new ObjectComboBoxItem(sName, ipAnnoClass));
                // The first match wins. For example, "db.owner.Anno" matches the default "anno",
                // because only the part after the last dot is compared, ignoring case.
                if (iDefault < 0 && EndsWithName(sName, sDefaultAnnoClassName))
                    iDefault = iIndex;
            }
            m_comboBox.SelectedIndex = iDefault;
        }

        private static bool EndsWithName(string sQualifiedName, string sName)
        {
            // A null or empty default matches no class.
            if (string.IsNullOrEmpty(sName))
                return false;
            int iDot = sQualifiedName.LastIndexOf('.');
            string sShortName = (iDot < 0) ? sQualifiedName : sQualifiedName.Substring(iDot + 1);
            return string.Equals(sShortName, sName, StringComparison.OrdinalIgnoreCase);
        }

        private static void CollectAnnotationClasses(IEnumDataset ipEnumDataset, List<IFeatureClass> annoClasses)
        {
            if (ipEnumDataset == null)
                return;
            ipEnumDataset.Reset();
            IDataset ipDataset = ipEnumDataset.Next();
            while (ipDataset != null)
            {
                IFeatureClass ipFeatureClass = ipDataset as IFeatureClass;
                if (ipFeatureClass != null && ipFeatureClass.FeatureType == esriFeatureType.esriFTAnnotation)
                    annoClasses.Add(ipFeatureClass);
                else if (ipDataset.Type == esriDatasetType.esriDTFeatureDataset)
                    CollectAnnotationClasses(ipDataset.Subsets, annoClasses);
                ipDataset = ipEnumDataset.Next();
            }
        }

        private static bool IsLinkedTo(IFeatureClass ipAnnoClass, IFeatureClass ipSourceClass)
        {
            IEnumRelationshipClass ipEnumRelClass = ipSourceClass.get_RelationshipClasses(esriRelRole.esriRelRoleAny);
            if (ipEnumRelClass == null)
                return false;
            ipEnumRelClass.Reset();
            IRelationshipClass ipRelClass = ipEnumRelClass.Next();
            while (ipRelClass != null)
            {
                // A relationship in either role counts as a link. The classes are compared as
                // object references.
                if (ipRelClass.DestinationClass == (IObjectClass)ipAnnoClass || ipRelClass.OriginClass == (IObjectClass)ipAnnoClass)
                    return true;
                ipRelClass = ipEnumRelClass.Next();
            }
            return false;
        }
    }
}
