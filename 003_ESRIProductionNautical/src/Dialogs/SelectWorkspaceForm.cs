/*
 * Gathers the distinct geodatabase workspaces behind the focus map's feature layers and lets the
 * user pick one from a list. Callers set Application, then call GetWorkspacesFromFeatureLayers,
 * which rebuilds two dictionaries that share the same upper-cased name keys (one maps to a type
 * label, one to the workspace). Callers then read AppStatus to decide whether to show the form.
 * The Load handler lists the type dictionary and preselects its first row, OK records the chosen
 * row's name, and SelectedWorkspace maps that name back to the workspace. With exactly one
 * workspace the name is preset, so no form is needed.
 */
namespace ESRI.Production.Nautical.Dialogs
{
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Carto;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Nautical;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [Guid("FB6EC37A-E4DC-40bf-B6F4-1656CAFF01D9")]
    public class SelectWorkspaceForm : Form
    {
        private IDictionary<string, string> m_dicWorkspaceType; //key:workspace name; value:workspace type
        private IDictionary<string, IWorkspace> m_dicWorkspace; //key:workspace name; value:workspace
        private IApplication m_app;
        /// <summary>
        /// True only when more than one workspace was found; zero and one both leave it false.
        /// </summary>
        private bool m_bShowApp;
        /// <summary>
        /// Holds one of the upper-cased dictionary keys, or "" after OK with nothing selected; it
        /// is set by Load, by OK and by the single-workspace case.
        /// </summary>
        private string m_strSelectedWS;
        /// <summary>
        /// Count of distinct names from the last GetWorkspacesFromFeatureLayers call; it lets
        /// callers tell zero workspaces from one, which AppStatus does not.
        /// </summary>
        private int m_iNumberOfWorkspaces;
        private IContainer components=null;
        private Button btnCancel;
        private Button btnOK;
        private Label label1;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;

        /// <summary>
        /// default constructor
        /// </summary>
        public SelectWorkspaceForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Application
        /// </summary>
        public IApplication Application
        {
            get
            {
                return m_app;
            }
            set
            {
                m_app = value;
            }
        }

        /// <summary>
        /// If there's only one workspace, AppStatus is false, there's no need to show application; otherwise, AppStatus return true, need to show application for workspace selection.
        /// </summary>
        public bool AppStatus
        {
            get
            {
                return m_bShowApp;
            }
        }

        /// <summary>
        /// Selected workspace name
        /// </summary>
        public string SelectedWorkspaceName
        {
            get
            {
                return m_strSelectedWS;
            }
            set
            {
                m_strSelectedWS = value;
            }
        }

        /// <summary>
        /// Selected workspace
        /// </summary>
        public IWorkspace SelectedWorkspace
        {
            get
            {
                // Returns null for an empty name or for a name not in the dictionary; both
                // dictionaries use the same keys, so any name taken from the list resolves.
                if ((m_strSelectedWS != "") && m_dicWorkspace.Keys.Contains(m_strSelectedWS))
                {
                    return m_dicWorkspace[m_strSelectedWS];
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Number of workspaces
        /// </summary>
        public int NumberOfWorkspaces
        {
            get
            {
                return m_iNumberOfWorkspaces;
            }
        }

        /// <summary>
        /// Form load event:fill workspace listing w.r.t. layers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectWorkspaceForm_Load(object sender, EventArgs e)
        {
            // Reads m_dicWorkspaceType, so GetWorkspacesFromFeatureLayers must have run before the
            // form loads; each row shows the name and its type label.
            foreach (string key in m_dicWorkspaceType.Keys)
            {
                ListViewItem lvItem = new ListViewItem(new string[] { key, m_dicWorkspaceType[key] });
                this.listView1.Items.Add(lvItem);
            }//end foreach

            //set default selected workspace to the first one
            if (this.listView1.Items.Count > 0)
            {
                // Preselecting the first row lets OK succeed even if the user clicks nothing; with
                // an empty list no row is selected and the name keeps its prior value.
                m_strSelectedWS = this.listView1.Items[0].SubItems[0].Text;
                this.listView1.Items[0].Selected = true;
            }
        }//end method Form_OnLoad

        /// <summary>
        /// get input workspace collection from input layer collection, and get unique workspaces.
        /// </summary>
        /// <returns></returns>
        public bool GetWorkspacesFromFeatureLayers()
        {
            // Both dictionaries are replaced on every call, so results from an earlier map state
            // are dropped; with no application the method returns false and leaves the count and
            // AppStatus as they were.
            m_dicWorkspaceType = new Dictionary<string, string>();
            m_dicWorkspace = new Dictionary<string, IWorkspace>();

            if (m_app == null)
                return false;

            IMxDocument mxdoc = m_app.Document as IMxDocument;
            string returnDatasetName = "";
            string returnDatasetOwner = "";
            string returnServiceName = "";

            string sWorkspaceName;
            string version;
            IPropertySet propertySet;
            IVersionedObject versionedObject;
            IDataset dataset;

            IFeatureLayer featureLayer = null;
            ILayer layer = null;

            // A null UID with recursion on enumerates every layer, including those nested in group
            // layers.
            IEnumLayer enumLayer = mxdoc.FocusMap.get_Layers(null, true);

            enumLayer.Reset();
            layer = enumLayer.Next();

            // Next returns null after the last layer, which ends the loop.
            while (layer is ILayer)
            {
                featureLayer = layer as IFeatureLayer;
                if (featureLayer is IFeatureLayer)
                {
                    // Skips layers without a feature class, annotation feature classes, and any
                    // layer whose name contains "_Notes" (case-sensitive).
                    if ((featureLayer as IFeatureLayer).FeatureClass != null && (featureLayer as IFeatureLayer).FeatureClass.FeatureType != esriFeatureType.esriFTAnnotation && layer.Name.IndexOf("_Notes") == -1)
                    {
                        IFeatureLayer pFealyr = featureLayer as IFeatureLayer;

                        dataset = (pFealyr.FeatureClass as IDataset);

                        (dataset.Workspace as ISQLSyntax).ParseTableName(dataset.Name, out returnDatasetName, out returnDatasetOwner, out returnServiceName);

                        // Versioned remote datasets are keyed per version, so two versions on one
                        // server appear as separate entries; unversioned ones are keyed by path,
                        // like local ones.
                        if (dataset.Workspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                        {
                            propertySet = dataset.Workspace.ConnectionProperties;
                            versionedObject = dataset as IVersionedObject;
                            if ((versionedObject != null) && versionedObject.IsRegisteredAsVersioned) //Verioning
                            {
                                version = versionedObject.Version.VersionName;
                                object Names = null;
                                object Values = null;
                                // Names and values come back as parallel arrays; only the names
                                // are used here, and each match is read again by name.
                                propertySet.GetAllProperties(out Names, out Values);

                                string sqlServerInstanceName = string.Empty;
                                string[] Name = (string[])Names;

                                // If several entries are named exactly SERVER, the last one wins.
                                for (int i = 0; i < propertySet.Count; i++)
                                {
                                    if (Name[i] == "SERVER")
                                    {
                                        sqlServerInstanceName = propertySet.GetProperty(Name[i]).ToString();
                                    }
                                }

                                if (string.IsNullOrEmpty(sqlServerInstanceName))
                                {
                                    // Falls back to the workspace path when no SERVER property was
                                    // found or its value is empty.
                                    sqlServerInstanceName = dataset.Workspace.PathName;
                                }

                                // Example: version DBO.EDITS on server host1 gives the key
                                // DBO.EDITS - HOST1 after upper-casing.
                                sWorkspaceName = version + " - " + sqlServerInstanceName;

                                // Each dictionary is checked separately, and the first layer seen
                                // for a key decides its type label and workspace object.
                                if (!m_dicWorkspaceType.Keys.Contains(sWorkspaceName.ToUpper()))
                                    m_dicWorkspaceType.Add(sWorkspaceName.ToUpper(), WorkspaceTypeString(dataset.Workspace.Type));

                                if (!m_dicWorkspace.Keys.Contains(sWorkspaceName.ToUpper()))
                                    m_dicWorkspace.Add(sWorkspaceName.ToUpper(), dataset.Workspace);
                            }
                            else//not versioned
                            {
                                // Keying by upper-cased path merges layers from the same database
                                // into one entry, whatever the letter case of the path.
                                if (!m_dicWorkspaceType.Keys.Contains(dataset.Workspace.PathName.ToUpper()))
                                {
                                    m_dicWorkspaceType.Add(dataset.Workspace.PathName.ToUpper(), WorkspaceTypeString(dataset.Workspace.Type));
                                    m_dicWorkspace.Add(dataset.Workspace.PathName.ToUpper(), dataset.Workspace);
                                }//end if key not exists
                            }//end if not versioned
                        }//end if database workspace
                        else if (dataset.Workspace.Type == esriWorkspaceType.esriLocalDatabaseWorkspace)
                        {
                            // Local database workspaces get the same path-based keying; workspace
                            // types other than local and remote database are ignored entirely.
                            if (!m_dicWorkspaceType.Keys.Contains(dataset.Workspace.PathName.ToUpper()))
                            {
                                m_dicWorkspaceType.Add(dataset.Workspace.PathName.ToUpper(), WorkspaceTypeString(dataset.Workspace.Type));
                                m_dicWorkspace.Add(dataset.Workspace.PathName.ToUpper(), dataset.Workspace);
                            }//end if key not exists 
                        }//end if personal geodtabase

                    }//end if
                }//end if
                layer = enumLayer.Next();
            }//end while

            m_iNumberOfWorkspaces = m_dicWorkspaceType.Count;
            if (m_iNumberOfWorkspaces == 1)
            {
                m_bShowApp = false;
                // With a single workspace its key becomes the selection, so callers can use
                // SelectedWorkspace without showing the form.
                m_strSelectedWS = m_dicWorkspaceType.Keys.First();
            }
            else if (m_iNumberOfWorkspaces > 1)
            {
                m_bShowApp = true;
            }
            else
            {
                m_bShowApp = false;
            }

            // Returns true whenever an application was set, even if no workspace was found;
            // NumberOfWorkspaces tells that case apart.
            return true;
        }

        /// <summary>
        /// Maps the two handled workspace types to display labels; any local database workspace is
        /// labeled Personal Geodatabase, and other types give an empty string.
        /// </summary>
        private string WorkspaceTypeString(esriWorkspaceType wsType)
        {
            string wsString = "";

            if (wsType == esriWorkspaceType.esriLocalDatabaseWorkspace)
            {
                wsString = "Personal Geodatabase";
            }
            else if (wsType == esriWorkspaceType.esriRemoteDatabaseWorkspace)
            {
                wsString = "Spatial Database Connection";
            }
            return wsString;
        }

        /// <summary>
        /// OK button event: get selected workspace name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //required field sanity check
            if (listView1.SelectedItems.Count <= 0)
            {
                // The OK button's DialogResult is OK, so the form still closes after this message;
                // the cleared name makes SelectedWorkspace return null.
                MessageBox.Show(Properties.Resources.SelWS);
                m_strSelectedWS = "";
                return;
            }

            // Text is the first column, which is the dictionary key; MultiSelect is off, so at
            // most one row is selected.
            m_strSelectedWS = listView1.SelectedItems[0].Text;
        }//end method btnOK_Click

        /// <summary>
        /// Form dispose method.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize Form Components.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(SelectWorkspaceForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // SelectWorkspaceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox=false;
            this.MinimizeBox=false;
            this.Name = "SelectWorkspaceForm";
            this.ShowIcon=false;
            this.ShowInTaskbar=false;
            this.Load += new System.EventHandler(this.SelectWorkspaceForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
