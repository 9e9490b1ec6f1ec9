/*
 * Compares a geodatabase schema exported as XML with a target ArcGIS workspace, reports the
 * differences, and adds to the target what it lacks. GetDatabaseObjectList parses the XML into
 * lists of feature datasets, feature classes and tables, relationship classes and domains. Compare
 * checks each item against the target and fills the shared missing and difference lists and their
 * report strings, which WriteComparisonReport writes to a text file. Update parses the XML again
 * but builds domains, datasets, classes, fields and relationship classes from the member lists
 * that Compare filled, so Compare must run first on the same instance. Each schema change raises
 * an exclusive schema lock held in m_ipSchemaLock and lowers it to shared afterwards.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.Xml;

namespace UpdateGeodatabaseSchema
{
    /// <summary>
    /// Holds one compare-and-update session: the target workspace, the XML schema path, and the
    /// missing and difference lists that link Compare to Update. The lists are created empty in the
    /// constructor and only grow during Compare. UpdateFeatureClassesAndTables clears and rebuilds
    /// two of them.
    /// </summary>
    public class UpdateGeodatabaseModel
    {
        #region Private Member Variables

        /// <summary>
        /// Target geodatabase. Methods cast it directly to IWorkspace2, IFeatureWorkspace,
        /// IWorkspaceDomains and IWorkspaceDomains2, so a workspace lacking any of these makes the
        /// matching step throw InvalidCastException.
        /// </summary>
        private IWorkspace m_ipTargetWorkspace;
        /// <summary>
        /// Path of the XML schema file; XmlReader.Create opens it in GetDatabaseObjectList during
        /// both Compare and Update.
        /// </summary>
        private string m_sInputSchema;
        /// <summary>
        /// Last object whose schema lock was changed. Domains, classes and relationship classes
        /// each overwrite it before going exclusive, and Update's finally block lowers whichever
        /// object it holds at the end back to shared.
        /// </summary>
        private ISchemaLock m_ipSchemaLock;

        private string m_sLogfilePath;

        /// <summary>
        /// Domains named in the XML that the target lacks. CompareFeatureClasses fills it and
        /// UpdateFeatureClassesAndTables creates each entry as a coded-value or range domain.
        /// </summary>
        private List<DatabaseDomain> m_ipMissingDomainList;
        /// <summary>
        /// Domains present in the target for which CompareDomain returned text. During update only
        /// the coded-value ones get new codes; range domains in this list are left unchanged.
        /// </summary>
        private List<DatabaseDomain> m_ipDifferenceDomainList;
        /// <summary>
        /// Feature classes and tables that the target lacks. Each is created from its
        /// listMissingFields plus an OBJECTID field, and a shape field for feature classes.
        /// </summary>
        private List<DatabaseFeatureClass> m_ipMissingFeatureClassList;
        /// <summary>
        /// Existing feature classes and tables whose field comparison returned text.
        /// UpdateFeatureClassesAndTables clears it and rebuilds it against the updated target
        /// before adding fields and subtypes.
        /// </summary>
        private List<DatabaseFeatureClass> m_ipDifferenceFeatureClassList;
        /// <summary>
        /// Feature datasets the target lacks. They are created before the missing classes so a
        /// class can be placed inside a new dataset.
        /// </summary>
        private List<DatabaseFeatureDataset> m_ipMissingFeatureDSList;
        private List<string> m_ipMissingFeatureDSStringList;
        /// <summary>
        /// Field and subtype difference text for the report, from both feature classes and
        /// attributed relationship classes. The update step clears it and refills it with feature
        /// class text only.
        /// </summary>
        private List<string> m_ipMissingFieldStringList;
        private List<string> m_ipMissingDomainStringList;
        /// <summary>
        /// Report lines for missing or differing feature classes, tables and relationship classes.
        /// They are written under the schema object heading together with the missing feature
        /// dataset lines.
        /// </summary>
        private List<string> m_ipMissingSchemaObjectStringList;
        private List<DatabaseRelationshipClass> m_ipMissingRelationshipClassList;
        private List<DatabaseRelationshipClass> m_ipDifferenceRelationshipClassList;
        /// <summary>
        /// Set true only when Compare finishes without an exception. It is cleared when Compare or
        /// Update fails and at the end of each update step; this class never reads it.
        /// </summary>
        private bool m_bCompareComplete;
        private Logger m_oLog;

        #endregion

        #region Public Properties

        public IWorkspace TargetWorkspace
        {
            get
            {
                return m_ipTargetWorkspace;
            }
            set
            {
                m_ipTargetWorkspace = value;
            }
        }

        public string InputSchema
        {
            get
            {
                return m_sInputSchema;
            }
            set
            {
                m_sInputSchema = value;
            }
        }

        public string LogfilePath
        {
            get
            {
                return m_sLogfilePath;
            }
            set
            {
                m_sLogfilePath = value;
            }
        }

        /// <summary>
        /// Like the other list properties, this getter returns the live member list and not a copy.
        /// Anything a caller adds or removes changes what Update will apply.
        /// </summary>
        public List<DatabaseDomain> MissingDomainList
        {
            get
            {
                return m_ipMissingDomainList;
            }
            set
            {
                m_ipMissingDomainList = value;
            }
        }

        public List<DatabaseDomain> DifferenceDomainList
        {
            get
            {
                return m_ipDifferenceDomainList;
            }
            set
            {
                m_ipDifferenceDomainList = value;
            }
        }

        public List<DatabaseFeatureClass> MissingFeatureClassList
        {
            get
            {
                return m_ipMissingFeatureClassList;
            }
            set
            {
                m_ipMissingFeatureClassList = value;
            }
        }

        public List<DatabaseFeatureClass> DifferenceFeatureClassList
        {
            get
            {
                return m_ipDifferenceFeatureClassList;
            }
            set
            {
                m_ipDifferenceFeatureClassList = value;
            }
        }

        public List<DatabaseFeatureDataset> MissingFeatureDSList
        {
            get
            {
                return m_ipMissingFeatureDSList;
            }
            set
            {
                m_ipMissingFeatureDSList = value;
            }
        }

        public List<string> MissingFeatureDSStringList
        {
            get
            {
                return m_ipMissingFeatureDSStringList;
            }
            set
            {
                m_ipMissingFeatureDSStringList = value;
            }
        }

        public List<string> MissingFieldStringList
        {
            get
            {
                return m_ipMissingFieldStringList;
            }
            set
            {
                m_ipMissingFieldStringList = value;
            }
        }

        public List<string> MissingDomainStringList
        {
            get
            {
                return m_ipMissingDomainStringList;
            }
            set
            {
                m_ipMissingDomainStringList = value;
            }
        }

        public List<string> MissingSchemaObjectStringList
        {
            get
            {
                return m_ipMissingSchemaObjectStringList;
            }
            set
            {
                m_ipMissingSchemaObjectStringList = value;
            }
        }

        public List<DatabaseRelationshipClass> MissingRelationshipClassList
        {
            get
            {
                return m_ipMissingRelationshipClassList;
            }
            set
            {
                m_ipMissingRelationshipClassList = value;
            }
        }

        public List<DatabaseRelationshipClass> DifferenceRelationshipClassList
        {
            get
            {
                return m_ipDifferenceRelationshipClassList;
            }
            set
            {
                m_ipDifferenceRelationshipClassList = value;
            }
        }

        public bool CompareComplete
        {
            get
            {
                return m_bCompareComplete;
            }
            set
            {
                m_bCompareComplete = value;
            }
        }

        public Logger Log
        {
            get
            {
                return m_oLog;
            }
            set
            {
                m_oLog = value;
            }
        }
        #endregion
        /// <summary>
        /// Every list starts empty rather than null, so Compare, the report and Update can call Add
        /// and Count without null checks, even when the XML yields nothing.
        /// </summary>
        public UpdateGeodatabaseModel()
        {
            m_ipMissingDomainList = new List<DatabaseDomain>();
            m_ipDifferenceDomainList = new List<DatabaseDomain>();
            m_ipMissingFeatureClassList = new List<DatabaseFeatureClass>();
            m_ipDifferenceFeatureClassList = new List<DatabaseFeatureClass>();
            m_ipMissingFeatureDSList = new List<DatabaseFeatureDataset>();
            m_ipMissingRelationshipClassList = new List<DatabaseRelationshipClass>();
            m_ipDifferenceRelationshipClassList = new List<DatabaseRelationshipClass>();

            m_ipMissingFeatureDSStringList = new List<string>();
            m_ipMissingSchemaObjectStringList = new List<string>();
            m_ipMissingFieldStringList = new List<string>();
            m_ipMissingDomainStringList = new List<string>();

            m_bCompareComplete = false;
            m_oLog = new Logger();
        }

        /// <summary>
        /// Parses the XML file and checks its objects against the target, filling the member lists.
        /// Nothing is cleared first, so calling it twice on one instance appends every finding a
        /// second time. CompareFeatureClasses and CompareRelationshipClasses catch their own
        /// exceptions, so an error inside them is shown but still lets this method set
        /// CompareComplete.
        /// </summary>
        public void Compare()
        {
            try
            {
                Log.LogMessage("Starting Compare()...");

                // These are assigned through the out parameters of GetDatabaseObjectList, which
                // always creates new lists, so the Count checks below never see null.
                List<DatabaseDomain> ipDomainList = null;
                List<DatabaseFeatureDataset> ipFeatureDSList = null;
                List<DatabaseFeatureClass> ipDatabaseFeatureClassList = new List<DatabaseFeatureClass>();
                List<DatabaseRelationshipClass> ipRelationshipClassList = null;

                // Compare core database objects...
                ipDatabaseFeatureClassList = GetDatabaseObjectList(m_sInputSchema, out ipDomainList, out ipFeatureDSList, out ipRelationshipClassList);

                // Compare the domains, feature classes, and tables...
                if (ipDatabaseFeatureClassList.Count > 0)
                {
                    // Feature dataset and domain checks live inside CompareFeatureClasses, so an
                    // XML file with no feature classes or tables also skips them, even if it
                    // defines datasets or domains.
                    CompareFeatureClasses(ipDatabaseFeatureClassList, ipDomainList, ipFeatureDSList);
                }

                // Compare the relationship classes
                if (ipRelationshipClassList.Count > 0)
                {
                    // Relationship classes are checked on their own, whether or not any feature
                    // classes were found.
                    CompareRelationshipClasses(ipRelationshipClassList);
                }

                m_bCompareComplete = true;
                Log.LogMessage("Finished Compare().");
            }
            catch (Exception E)
            {
                Log.LogException(E);
                // After logging, the user sees the message, the flag is cleared, and
                // Application.Exit asks the WinForms application to close.
                MessageBox.Show("An exception was thrown. Check the logfile for details." + Environment.NewLine + Environment.NewLine + E.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                CompareComplete = false;
                Application.Exit();
            }
        }

        /// <summary>
        /// Writes three sections (schema objects, fields and subtypes, domains) from the report
        /// string lists. File.Create replaces any existing file at the path. Each section prints
        /// "No detected differences." when its lists are empty. If the target workspace is unset,
        /// reading PathName throws; the error is logged and shown, and the file is left partly
        /// written.
        /// </summary>
        public void WriteComparisonReport(string reportFullPath)
        {
            try
            {
                Log.LogMessage("Starting WriteComparisonReport()...");

                using (StreamWriter writer = new StreamWriter(File.Create(reportFullPath)))
                {
                    writer.WriteLine(string.Format("Input Schema: {0}", m_sInputSchema));
                    writer.WriteLine(string.Format("Input Database: {0}{1}", m_ipTargetWorkspace.PathName, Environment.NewLine));
                    // The inner format wraps the dashes in newlines, so the heading text, a rule
                    // line and a blank line come out before the entries.
                    writer.WriteLine(string.Format("Schema Object Difference {0}", string.Format("{0}--------------------------------------{0}", Environment.NewLine)));

                    if (m_ipMissingFeatureDSStringList.Count > 0)
                    {
                        writer.WriteLine(string.Join(Environment.NewLine, m_ipMissingFeatureDSStringList.ToArray()));
                    }

                    if (m_ipMissingSchemaObjectStringList.Count > 0)
                    {
                        writer.WriteLine(string.Join(Environment.NewLine, m_ipMissingSchemaObjectStringList.ToArray()));
                    }

                    // The first section covers two lists, so its placeholder line appears only
                    // when both are empty.
                    if (m_ipMissingFeatureDSStringList.Count == 0 && m_ipMissingSchemaObjectStringList.Count == 0)
                    {
                        writer.WriteLine(string.Join(Environment.NewLine, new[] { "No detected differences." }));
                    }

                    // WriteLine of a newline string outputs two line breaks, which leaves a blank
                    // line between sections.
                    writer.WriteLine(Environment.NewLine);
                    writer.WriteLine(string.Format("Field and Subtype Difference {0}", string.Format("{0}--------------------------------------{0}", Environment.NewLine)));
                    if (m_ipMissingFieldStringList.Count > 0)
                    {
                        writer.WriteLine(string.Join(Environment.NewLine, m_ipMissingFieldStringList.ToArray()));
                    }
                    else
                    {
                        writer.WriteLine(string.Join(Environment.NewLine, new[] { "No detected differences." }));
                    }

                    writer.WriteLine(Environment.NewLine);
                    writer.WriteLine(string.Format("Domain Difference {0}", string.Format("{0}--------------------------------------{0}", Environment.NewLine)));
                    if (m_ipMissingDomainStringList.Count > 0)
                    {
                        writer.WriteLine(string.Join(Environment.NewLine, m_ipMissingDomainStringList.ToArray()));
                    }
                    else
                    {
                        writer.WriteLine(string.Join(Environment.NewLine, new[] { "No detected differences." }));
                    }

                    writer.WriteLine(string.Format("{0}{0}#####################################################################{0}{0}", Environment.NewLine));
                    // Close flushes the writer here; the using block then disposes the
                    // already-closed writer, which does nothing more.
                    writer.Close();

                    Log.LogMessage("Finished WriteComparisonReport().");
                }
            }
            catch (Exception E)
            {
                Log.LogException(E);
                MessageBox.Show("An exception was thrown. Check the logfile for details." + Environment.NewLine + Environment.NewLine + E.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Checks feature datasets by name only; feature classes and tables by existence and then
        /// field by field; domains by lookup and then content. Results go into the missing and
        /// difference lists and the report strings. Any exception stops the remaining checks in
        /// this method and is shown to the user, but it is not rethrown.
        /// </summary>
        private void CompareFeatureClasses(List<DatabaseFeatureClass> ipDatabaseFeatureClassList, List<DatabaseDomain> ipDomainList, List<DatabaseFeatureDataset> ipFeatureDSList)
        {
            try
            {
                #region Compare the feature datasets first

                IWorkspace2 ipWorkspace = (IWorkspace2)m_ipTargetWorkspace;

                foreach (DatabaseFeatureDataset ipFeatureDS in ipFeatureDSList)
                {
                    // NameExists takes the dataset type as well as the name, so a table with the
                    // dataset's name does not count as the feature dataset.
                    if (!ipWorkspace.NameExists[esriDatasetType.esriDTFeatureDataset, ipFeatureDS.Name])
                    {
                        m_ipMissingFeatureDSList.Add(ipFeatureDS);
                        m_ipMissingFeatureDSStringList.Add("Feature Dataset - Missing - " + ipFeatureDS.Name);
                    }
                }

                #endregion

                #region Compare the domains, feature classes, and tables...

                // Compare each feature class...
                foreach (DatabaseFeatureClass ipDatabaseFeatureClass in ipDatabaseFeatureClassList)
                {
                    // Next check whether the feature class exists in the target database...
                    bool bExists = false;
                    // IsFeatureClass decides which dataset type the name is looked up as. A
                    // feature class that exists in the target only as a table is therefore
                    // reported missing.
                    if (ipDatabaseFeatureClass.IsFeatureClass)
                    {
                        bExists = ipWorkspace.NameExists[esriDatasetType.esriDTFeatureClass, ipDatabaseFeatureClass.Name];
                    }
                    else
                    {
                        bExists = ipWorkspace.NameExists[esriDatasetType.esriDTTable, ipDatabaseFeatureClass.Name];
                    }

                    // Add to missing list if feature class is not found...
                    if (!bExists)
                    {
                        m_ipMissingFeatureClassList.Add(ipDatabaseFeatureClass);

                        string sObject = "Feature Class - Missing - ";
                        if (!ipDatabaseFeatureClass.IsFeatureClass)
                        {
                            sObject = "Table - Missing - ";
                        }
                        // The label depends on the kind of object. For example, a table named
                        // Parcels gives the line "Table - Missing - Parcels".
                        m_ipMissingSchemaObjectStringList.Add(sObject + ipDatabaseFeatureClass.Name);
                    }
                    else
                    {
                        DatabaseFeatureClass ipDBFeatureClassofTargetDB;
                        // The target object is opened according to enumDatasetType, not
                        // IsFeatureClass. An entry whose type is neither feature class nor table
                        // is skipped with no report line.
                        if (ipDatabaseFeatureClass.enumDatasetType == esriDatasetType.esriDTFeatureClass)
                        {
                            ipDBFeatureClassofTargetDB = new DatabaseFeatureClass(((IFeatureWorkspace)m_ipTargetWorkspace).OpenFeatureClass(ipDatabaseFeatureClass.Name));
                        }
                        else if (ipDatabaseFeatureClass.enumDatasetType == esriDatasetType.esriDTTable)
                        {
                            ipDBFeatureClassofTargetDB = new DatabaseFeatureClass(((IFeatureWorkspace)m_ipTargetWorkspace).OpenTable(ipDatabaseFeatureClass.Name));
                        }
                        else
                        {
                            continue;
                        }

                        // A non-empty result means the class differs. The same
                        // DatabaseFeatureClass object is kept in the difference list so Update can
                        // use it later.
                        string sFieldDifferences = ipDatabaseFeatureClass.CompareFeatureClass(ipDBFeatureClassofTargetDB);
                        if (!string.IsNullOrEmpty(sFieldDifferences))
                        {
                            m_ipMissingFieldStringList.Add(sFieldDifferences);
                            m_ipDifferenceFeatureClassList.Add(ipDatabaseFeatureClass);

                            string sObject = "Feature Class - Difference - ";
                            if (!ipDatabaseFeatureClass.IsFeatureClass)
                            {
                                sObject = "Table - Difference - ";
                            }
                            // A differing class appears twice in the report: its field text in the
                            // field section, and a "Difference" line in the schema object section.
                            m_ipMissingSchemaObjectStringList.Add(sObject + ipDatabaseFeatureClass.Name);
                        }
                    }
                }

                // Compare each domain...
                foreach (DatabaseDomain ipDomain in ipDomainList)
                {
                    IWorkspaceDomains2 ipWorkspaceDomains2 = (IWorkspaceDomains2)m_ipTargetWorkspace;
                    bool bExists = false;

                    // The target domain is looked up by exact name. A null result is treated as
                    // missing.
                    IDomain ipDomainClass = ipWorkspaceDomains2.DomainByName[ipDomain.DomainName];
                    if (ipDomainClass != null)
                    {
                        bExists = true;
                    }

                    if (!bExists)
                    {
                        m_ipMissingDomainList.Add(ipDomain);
                        m_ipMissingDomainStringList.Add("Domain - Missing - " + ipDomain.DomainName);
                    }
                    else
                    {
                        // The target domain is wrapped the same way as the XML one so
                        // CompareDomain can compare like with like. Its returned text goes into
                        // the domain section of the report.
                        DatabaseDomain ipDBDomainClassofTargetDB = new DatabaseDomain(ipDomainClass);
                        string sDomainDifferences = ipDomain.CompareDomain(ipDBDomainClassofTargetDB);
                        if (!string.IsNullOrEmpty(sDomainDifferences))
                        {
                            m_ipMissingDomainStringList.Add(sDomainDifferences);
                            m_ipDifferenceDomainList.Add(ipDomain);
                        }
                    }
                }

                #endregion
            }
            catch (Exception E)
            {
                Log.LogException(E);
                MessageBox.Show("An exception was thrown. Check the logfile for details." + Environment.NewLine + Environment.NewLine + E.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// For each relationship class in the XML, records it as missing if the target has no
        /// relationship class of that name. Otherwise it compares properties and, for attributed
        /// classes, fields. Property differences go to the schema object report lines and field
        /// differences to the field lines. Exceptions are logged and shown, not rethrown.
        /// </summary>
        public void CompareRelationshipClasses(List<DatabaseRelationshipClass> ipRelationshipClassList)
        {
            try
            {
                IWorkspace2 ipWorkspace = (IWorkspace2)m_ipTargetWorkspace;

                foreach (DatabaseRelationshipClass ipDatabaseRelationshipClass in ipRelationshipClassList)
                {
                    if (!ipWorkspace.NameExists[esriDatasetType.esriDTRelationshipClass, ipDatabaseRelationshipClass.Name])
                    {
                        m_ipMissingRelationshipClassList.Add(ipDatabaseRelationshipClass);
                        m_ipMissingSchemaObjectStringList.Add("Relationship Class - Missing - " + ipDatabaseRelationshipClass.Name);
                    }
                    else
                    {
                        // The target relationship class is wrapped in the same type as the XML
                        // entry so the two compare methods can read both sides alike.
                        DatabaseRelationshipClass ipDBRelClassofTargetDB = new DatabaseRelationshipClass(((IFeatureWorkspace)m_ipTargetWorkspace).OpenRelationshipClass(ipDatabaseRelationshipClass.Name));
                        string sMissingDifferenceString = ipDatabaseRelationshipClass.CompareRelationshipClass(ipDBRelClassofTargetDB);
                        if (!string.IsNullOrEmpty(sMissingDifferenceString))
                        {
                            m_ipMissingSchemaObjectStringList.Add(sMissingDifferenceString);
                            m_ipDifferenceRelationshipClassList.Add(ipDatabaseRelationshipClass);
                        }

                        // An attributed class that differs in both properties and fields is added
                        // to the difference list once, so its missing fields are added once.
                        if (ipDatabaseRelationshipClass.IsAttributed)
                        {
                            string sFieldDifferenceString = ipDatabaseRelationshipClass.CompareRelationshipClassFields(ipDBRelClassofTargetDB);
                            if (!string.IsNullOrEmpty(sFieldDifferenceString))
                            {
                                m_ipMissingFieldStringList.Add(sFieldDifferenceString);
                                if (!m_ipDifferenceRelationshipClassList.Contains(ipDatabaseRelationshipClass))
                                    m_ipDifferenceRelationshipClassList.Add(ipDatabaseRelationshipClass);
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                Log.LogException(E);
                MessageBox.Show("An exception was thrown. Check the logfile for details." + Environment.NewLine + Environment.NewLine + E.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Parses the XML again and applies the lists that Compare built: first domains, datasets,
        /// feature classes, tables, fields and subtypes, then relationship classes. This order
        /// matters because UpdateRelationshipClasses looks up origin and destination classes by
        /// name, so classes created in the first step can take part in new relationship classes.
        /// The parsed lists here only decide which steps run and supply classes for the field
        /// comparison done during update.
        /// </summary>
        public void Update()
        {
            try
            {
                Log.LogMessage("Starting Update()...");

                List<DatabaseDomain> ipDomainList = null;
                List<DatabaseFeatureDataset> ipFeatureDSList = null;
                List<DatabaseFeatureClass> ipDatabaseFeatureClassList = new List<DatabaseFeatureClass>();
                List<DatabaseRelationshipClass> ipRelationshipClassList = null;

                // Compare core database objects...
                ipDatabaseFeatureClassList = GetDatabaseObjectList(m_sInputSchema, out ipDomainList, out ipFeatureDSList, out ipRelationshipClassList);

                // An XML file without feature classes or tables skips the whole first step,
                // including domain and feature dataset creation.
                if (ipDatabaseFeatureClassList.Count > 0)
                {
                    UpdateFeatureClassesAndTables(ipDatabaseFeatureClassList);
                }

                if (ipRelationshipClassList.Count > 0)
                {
                    // The parsed relationship class list only acts as a gate here;
                    // UpdateRelationshipClasses works from the member lists filled by Compare.
                    UpdateRelationshipClasses();
                }

                Log.LogMessage("Finished Update().");
            }
            catch (System.Runtime.InteropServices.COMException E)
            {
                // Unlike the general handler below, this COM handler does not write to the log. It
                // only shows a message and closes the application.
                string sExceptionMessage = "";

                // This one error code gets the schema-lock message; every other COM error is shown
                // with its code, message and stack trace.
                if (E.ErrorCode == -2147220970)
                {
                    sExceptionMessage = "There are schema locks on the target database. Please release all schema locks on the Input Geodatabase before running the schema update tool.";
                }
                else
                {
                    sExceptionMessage = "A COM exception was thrown. " + Environment.NewLine + Environment.NewLine + "Error " + E.ErrorCode + ": " + E.Message + E.StackTrace;
                }

                MessageBox.Show(sExceptionMessage, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                CompareComplete = false;
                Application.Exit();
            }
            catch (Exception E)
            {
                Log.LogException(E);
                MessageBox.Show("An exception was thrown. Check the logfile for details." + Environment.NewLine + Environment.NewLine + E.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                CompareComplete = false;
                Application.Exit();
            }
            finally
            {
                // Runs on every path, including after the handlers above, because Application.Exit
                // only asks the application to close. It lowers whatever object last took a lock
                // to shared, so a failure in the middle of a schema change does not leave that
                // object locked exclusively. After a successful run the object is already shared
                // and is just set shared again.
                if (m_ipSchemaLock != null)
                {
                    m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                }
            }
        }
        /// <summary>
        /// Changes the target in a fixed order. It adds missing domains so later fields and
        /// subtypes can reference them, then codes for differing coded-value domains. It picks a
        /// spatial reference and creates missing datasets, then classes and tables, then compares
        /// fields again and adds missing fields and subtypes. There is no try block here, so any
        /// exception goes to Update's handlers and leaves earlier changes in place.
        /// </summary>
        private void UpdateFeatureClassesAndTables(List<DatabaseFeatureClass> ipDatabaseFeatureClassList)
        {
            Log.LogMessage("Starting UpdateFeatureClassesAndTables()...");

            #region Update the missing database domains...

            Log.LogMessage("Starting add missing domains...");
            
            foreach (DatabaseDomain ipDomain in m_ipMissingDomainList)
            {
                // Handle missing codedValue domains...
                if (ipDomain.IsCodedValueDomain)
                {
                    // The domain is built in memory, filled with codes, and added to the workspace
                    // only at the end. A conversion error on any code means none of that domain is
                    // added.
                    ICodedValueDomain ipCodedValueDomain = new CodedValueDomain();
                    IDomain ipDomainform = (IDomain)ipCodedValueDomain;
                    ipDomainform.Name = ipDomain.DomainName;
                    // The XML field type is mapped to an esriFieldType first, because each code's
                    // value is converted according to that type.
                    ipDomainform.FieldType = Utilities.ConvertFieldTypeValue(ipDomain.DomainFieldType);

                    // Source is the stored code and Destination its description. For example, on
                    // an integer domain, Source "3" with Destination "Closed" becomes AddCode(3,
                    // "Closed"). Text that does not parse as the field type makes Convert throw.
                    foreach (DataMapping ipMap in ipDomain.CodedValues)
                    {
                        //base it on the field type obtained from the source, before creation in the target GDB
                        if (ipDomainform.FieldType == esriFieldType.esriFieldTypeDouble)
                        {
                            ipCodedValueDomain.AddCode(Convert.ToDouble(ipMap.Source), ipMap.Destination);
                        }
                        else if (ipDomainform.FieldType == esriFieldType.esriFieldTypeInteger)
                        {
                            ipCodedValueDomain.AddCode(Convert.ToInt32(ipMap.Source), ipMap.Destination);
                        }
                        else if (ipDomainform.FieldType == esriFieldType.esriFieldTypeSmallInteger)
                        {
                            ipCodedValueDomain.AddCode(Convert.ToInt16(ipMap.Source), ipMap.Destination);
                        }
                        else
                        {
                            // Types not handled above, such as string, keep the code as its XML
                            // text.
                            ipCodedValueDomain.AddCode(ipMap.Source, ipMap.Destination);
                        }
                    }
                    ((IWorkspaceDomains)m_ipTargetWorkspace).AddDomain(ipDomainform);
                    Log.LogMessage("Added " + ipDomainform.Name + " coded value domain.");
                }
                // Handle missing range domains...
                else
                {
                    // Range domains store their bounds converted to the domain's field type. For
                    // example, a SmallInteger domain with MinValue "0" and MaxValue "100" gets
                    // short values 0 and 100, while a bound above 32767 makes Convert.ToInt16
                    // throw OverflowException.
                    IRangeDomain ipRangeDomain = new RangeDomain();
                    IDomain ipDomainform = (IDomain)ipRangeDomain;
                    ipDomainform.Name = ipDomain.DomainName;
                    ipDomainform.FieldType = Utilities.ConvertFieldTypeValue(ipDomain.DomainFieldType);
                    if (ipDomainform.FieldType == esriFieldType.esriFieldTypeDouble)
                    {
                        ipRangeDomain.MaxValue = Convert.ToDouble(ipDomain.MaxValue);
                        ipRangeDomain.MinValue = Convert.ToDouble(ipDomain.MinValue);
                    }
                    else if (ipDomainform.FieldType == esriFieldType.esriFieldTypeInteger)
                    {
                        ipRangeDomain.MaxValue = Convert.ToInt32(ipDomain.MaxValue);
                        ipRangeDomain.MinValue = Convert.ToInt32(ipDomain.MinValue);
                    }
                    else if (ipDomainform.FieldType == esriFieldType.esriFieldTypeSmallInteger)
                    {
                        ipRangeDomain.MaxValue = Convert.ToInt16(ipDomain.MaxValue);
                        ipRangeDomain.MinValue = Convert.ToInt16(ipDomain.MinValue);
                    }
                    else if (ipDomainform.FieldType == esriFieldType.esriFieldTypeDate)
                    {
                        ipRangeDomain.MaxValue = Convert.ToDateTime(ipDomain.MaxValue);
                        ipRangeDomain.MinValue = Convert.ToDateTime(ipDomain.MinValue);
                    }
                    else
                    {
                        // Any other field type keeps the bounds as the XML text.
                        ipRangeDomain.MaxValue = ipDomain.MaxValue;
                        ipRangeDomain.MinValue = ipDomain.MinValue;
                    }

                    ((IWorkspaceDomains)m_ipTargetWorkspace).AddDomain(ipDomainform);
                    Log.LogMessage("Added " + ipDomainform.Name + " range domain.");
                }
            }
            Log.LogMessage("Finished add missing domains.");

            #endregion

            #region Update the changed database domains...

            Log.LogMessage("Starting add missing coded values...");
            
            // Only coded-value domains are changed here, and only by adding codes. Existing codes,
            // their descriptions and range bounds are never altered.
            foreach (DatabaseDomain ipDomain in m_ipDifferenceDomainList)
            {
                if (ipDomain.IsCodedValueDomain)
                {
                    List<DataMapping> ipDBCodedValues = ipDomain.CodedValues;

                    IWorkspaceDomains2 ipWorkspaceDomains2 = (IWorkspaceDomains2)m_ipTargetWorkspace;
                    // The as cast yields null if the target has no such domain or it is not a
                    // coded-value domain; that entry is then skipped without a message.
                    ICodedValueDomain2 ipCVDomain = ipWorkspaceDomains2.get_DomainByName(ipDomain.DomainName) as ICodedValueDomain2;

                    Log.LogMessage("Starting add missing coded values for domain " + ipDomain.DomainName + "...");

                    if (ipCVDomain != null)
                    {
                        // The domain is locked exclusively while codes are added and AlterDomain
                        // runs, then lowered back to shared.
                        m_ipSchemaLock = (ISchemaLock)ipCVDomain;
                        m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);

                        // An XML code counts as present if any target code has the same
                        // description, ignoring case, or a value whose text equals Source exactly.
                        // For example, with target code 1 "Open", the XML entries 2 "open" and 1
                        // "Reopened" are both treated as present and not added.
                        foreach (DataMapping ipDBCodedValue in ipDBCodedValues)
                        {
                            bool bExists = false;
                            for (int iCode = 0; iCode < ipCVDomain.CodeCount; iCode++)
                            {
                                if (ipCVDomain.get_Name(iCode).ToLower() == ipDBCodedValue.Destination.ToLower())
                                {
                                    bExists = true;
                                }
                                if (ipCVDomain.get_Value(iCode).ToString() == ipDBCodedValue.Source)
                                {
                                    bExists = true;
                                }
                            }

                            if (!bExists)
                            {
                                Log.LogMessage("Adding coded value \"" + ipDBCodedValue.Source + "\" with description \"" + ipDBCodedValue.Destination + "\" to domain " + ipDomain.DomainName + ".");

                                IDomain ipDom = ipCVDomain as IDomain;
                                // The conversion follows the field type of the domain already in
                                // the target, not the type given in the XML.
                                if (ipDom.FieldType == esriFieldType.esriFieldTypeDouble)
                                {
                                    ipCVDomain.AddCode(Convert.ToDouble(ipDBCodedValue.Source), ipDBCodedValue.Destination);
                                }
                                else if (ipDom.FieldType == esriFieldType.esriFieldTypeInteger)
                                {
                                    ipCVDomain.AddCode(Convert.ToInt32(ipDBCodedValue.Source), ipDBCodedValue.Destination);
                                }
                                else if (ipDom.FieldType == esriFieldType.esriFieldTypeSmallInteger)
                                {
                                    ipCVDomain.AddCode(Convert.ToInt16(ipDBCodedValue.Source), ipDBCodedValue.Destination);
                                }
                                else
                                {
                                    ipCVDomain.AddCode(ipDBCodedValue.Source, ipDBCodedValue.Destination);
                                }
                            }
                        }

                        // Codes added to the in-memory domain only reach the geodatabase through
                        // AlterDomain, so this must run before the lock is lowered.
                        ipWorkspaceDomains2.AlterDomain(ipCVDomain as IDomain);
                        m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);

                        Log.LogMessage("Finished add missing coded values for domain " + ipDomain.DomainName + ".");
                    }
                }
            }
            Log.LogMessage("Finished add missing coded values.");

            #endregion

            #region Update the missing feature classes and tables...

            Log.LogMessage("Starting add datasets...");

            // Every dataset in the target is scanned. Each feature class, and each feature dataset
            // whose first subset is a feature class, overwrites ipSpRef, so the last match in
            // enumeration order wins. A feature dataset that is empty, or whose first subset is
            // not a feature class, contributes nothing.
            ISpatialReference ipSpRef = null;
            IEnumDataset ipEnumDataset = m_ipTargetWorkspace.get_Datasets(esriDatasetType.esriDTAny);
            IDataset ipDataset = null;
            while ((ipDataset = ipEnumDataset.Next()) != null)
            {
                if (ipDataset.Type == esriDatasetType.esriDTFeatureClass)
                {
                    ipSpRef = (ipDataset as IGeoDataset).SpatialReference;
                }
                else if (ipDataset.Type == esriDatasetType.esriDTFeatureDataset)
                {
                    IFeatureClass ipFirstFeatureClass = ipDataset.Subsets.Next() as IFeatureClass;
                    if (ipFirstFeatureClass != null)
                    {
                        ipSpRef = (ipFirstFeatureClass as IGeoDataset).SpatialReference;
                    }
                }
            }

            // If the target has no feature class to copy a spatial reference from, the method
            // stops here. The domain changes above stay in place, but datasets, classes, fields
            // and subtypes are not added and CompareComplete is left unchanged. Every dataset
            // created below shares this one spatial reference.
            if (ipSpRef == null)
            {
                MessageBox.Show("The spatial reference from input database is missing", "Update Geodatabase Schema", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                return;
            }

            // First create the missing feature datasets...
            foreach (DatabaseFeatureDataset ipFeatureDS in m_ipMissingFeatureDSList)
            {
                ((IFeatureWorkspace)m_ipTargetWorkspace).CreateFeatureDataset(ipFeatureDS.Name, ipSpRef);
                Log.LogMessage("Adding " + ipFeatureDS.Name + " dataset.");
            }
            Log.LogMessage("Finished add datasets.");

            Log.LogMessage("Starting add feature classes and tables...");

            // Then create the missing feature classes and tables...
            foreach (DatabaseFeatureClass ipDatabaseFeatureClass in m_ipMissingFeatureClassList)
            {
                // A new class gets the fields in its listMissingFields; CreateFeatureClass then
                // adds OBJECTID and, for feature classes, the shape field.
                IFields ipFields = new Fields();
                IFieldsEdit ipFieldsEdit = (IFieldsEdit)ipFields;

                // Add each missing field to the field collection...
                foreach (DatabaseField ipMissingField in ipDatabaseFeatureClass.listMissingFields)
                {
                    IFieldEdit2 ipFieldEdit = new FieldClass();
                    ipFieldEdit.Name = ipMissingField.Name;
                    ipFieldEdit.Length = ipMissingField.Length;
                    ipFieldEdit.Required = ipMissingField.Required;
                    ipFieldEdit.Precision = ipMissingField.Precision;
                    ipFieldEdit.Scale = ipMissingField.Scale;
                    ipFieldEdit.IsNullable = ipMissingField.IsNullable;
                    ipFieldEdit.AliasName = ipMissingField.AliasName;
                    ipFieldEdit.Type = Utilities.ConvertFieldTypeValue(ipMissingField.Type);

                    // Set the domain, if found...
                    if (!string.IsNullOrEmpty(ipMissingField.DomainName))
                    {
                        // Domains created earlier in this method can already be found here by
                        // name.
                        ipFieldEdit.Domain = ((IWorkspaceDomains2)m_ipTargetWorkspace).get_DomainByName(ipMissingField.DomainName);
                    }

                    // Add the field...
                    ipFieldsEdit.AddField(ipFieldEdit);
                }

                CreateFeatureClass(ipSpRef, ipDatabaseFeatureClass, ipFields);

                string sFCType = "Feature Class";
                if (!ipDatabaseFeatureClass.IsFeatureClass)
                {
                    sFCType = "Table";
                }

                // Only used for the log line; the class is placed in its feature dataset by
                // CreateFeatureClass.
                string sDSName = "";
                if (!string.IsNullOrEmpty(ipDatabaseFeatureClass.sFeatureDatasetName))
                {
                    sDSName = " in feature dataset " + ipDatabaseFeatureClass.sFeatureDatasetName;
                }

                Log.LogMessage("Added " + ipDatabaseFeatureClass.Name + " " + sFCType + sDSName + ".");
            }
            Log.LogMessage("Finished add feature classes and tables.");

            #endregion

            #region Update the missing database fields and subtypes...

            // Both lists are rebuilt against the target as it is now, so classes created a moment
            // ago are compared too and their subtypes applied below. After this, the field section
            // of the report only holds this update's feature class results.
            m_ipMissingFieldStringList.Clear(); // Clear the string list for the next member...
            m_ipDifferenceFeatureClassList.Clear(); // Clear the feature class list for the next member...

            // Collect all feature classes and tables with missing fields...
            IWorkspace2 ipWorkspace2 = (IWorkspace2)m_ipTargetWorkspace;
            // Repeats the existence check from CompareFeatureClasses with one addition. A table
            // entry also counts as existing when a relationship class with its name exists in the
            // target.
            foreach (DatabaseFeatureClass ipDatabaseFeatureClass in ipDatabaseFeatureClassList)
            {
                // Determine if the feature class exists in the target database...
                bool bExists = false;
                if (ipDatabaseFeatureClass.IsFeatureClass)
                {
                    bExists = ipWorkspace2.NameExists[esriDatasetType.esriDTFeatureClass, ipDatabaseFeatureClass.Name];
                }
                else
                {
                    bExists = ipWorkspace2.NameExists[esriDatasetType.esriDTTable, ipDatabaseFeatureClass.Name];
                    if (!bExists)
                    {
                        // Determine if the table exists as a relationship class...
                        bExists = ipWorkspace2.NameExists[esriDatasetType.esriDTRelationshipClass, ipDatabaseFeatureClass.Name];
                    }
                }

                // Check for missing fields for those that exist, only...
                if (bExists)
                {
                    DatabaseFeatureClass ipDBFeatureClassofTargetDB;
                    if (ipDatabaseFeatureClass.enumDatasetType == esriDatasetType.esriDTFeatureClass)
                    {
                        ipDBFeatureClassofTargetDB = new DatabaseFeatureClass(((IFeatureWorkspace)m_ipTargetWorkspace).OpenFeatureClass(ipDatabaseFeatureClass.Name));
                    }
                    else if (ipDatabaseFeatureClass.enumDatasetType == esriDatasetType.esriDTTable)
                    {
                        ipDBFeatureClassofTargetDB = new DatabaseFeatureClass(((IFeatureWorkspace)m_ipTargetWorkspace).OpenTable(ipDatabaseFeatureClass.Name));
                    }
                    else
                    {
                        // Entries that are neither feature classes nor tables by enumDatasetType
                        // get no field or subtype updates.
                        continue;
                    }

                    // Comparing again against the updated target gives the current field
                    // differences for this object. The loops below then read its listMissingFields
                    // and subtype data.
                    string sFieldDifferences = ipDatabaseFeatureClass.CompareFeatureClass(ipDBFeatureClassofTargetDB);
                    if (!string.IsNullOrEmpty(sFieldDifferences))
                    {
                        m_ipMissingFieldStringList.Add(sFieldDifferences);
                        m_ipDifferenceFeatureClassList.Add(ipDatabaseFeatureClass);
                    }
                }
            }

            Log.LogMessage("Starting add missing fields...");

            // Add the missing fields to each of the feature classes and tables...
            foreach (DatabaseFeatureClass ipDatabaseFeatureClass in m_ipDifferenceFeatureClassList)
            {
                // The class is opened as IObjectClass so AddField and the subtype interfaces work
                // the same way for feature classes and tables.
                IObjectClass ipObjectClass;
                if (ipDatabaseFeatureClass.IsFeatureClass)
                {
                    ipObjectClass = ((IFeatureWorkspace)m_ipTargetWorkspace).OpenFeatureClass(ipDatabaseFeatureClass.Name);
                }
                else
                {
                    ipObjectClass = ((IFeatureWorkspace)m_ipTargetWorkspace).OpenTable(ipDatabaseFeatureClass.Name) as IObjectClass;
                }

                // If the dataset is versioned, we need to remove the associated vew before changing schema...
                string sViewName = "";
                // A versioned view is dropped before fields are added, and only when there are
                // fields to add. The view name is kept without the text up to its first period.
                // For example, "owner.Parcels_evw" becomes "Parcels_evw", and a name with no
                // period stays whole because IndexOf returns -1 and Remove(0, 0) removes nothing.
                IVersionedView ipVersionedView = ipObjectClass as IVersionedView;
                if (ipVersionedView != null)
                {
                    if (ipVersionedView.HasVersionedView && ipDatabaseFeatureClass.listMissingFields.Count > 0)
                    {
                        sViewName = ipVersionedView.VersionedViewName;
                        int iPeriod = sViewName.IndexOf(".", 0, sViewName.Length);
                        sViewName = sViewName.Remove(0, iPeriod + 1);

                        ipVersionedView.DropVersionedView();
                    }
                }

                // Adding fields needs an exclusive lock on the class; it is lowered to shared once
                // all fields are added.
                m_ipSchemaLock = ipObjectClass as ISchemaLock;
                m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);

                // Add each missing field to the feature class or table...
                foreach (DatabaseField ipMissingField in ipDatabaseFeatureClass.listMissingFields)
                {
                    IFieldEdit2 ipFieldEdit = new FieldClass();
                    ipFieldEdit.Name = ipMissingField.Name;
                    ipFieldEdit.Length = ipMissingField.Length;
                    ipFieldEdit.Required = ipMissingField.Required;
                    ipFieldEdit.Precision = ipMissingField.Precision;
                    ipFieldEdit.Scale = ipMissingField.Scale;
                    ipFieldEdit.IsNullable = ipMissingField.IsNullable;
                    ipFieldEdit.AliasName = ipMissingField.AliasName;
                    ipFieldEdit.Type = Utilities.ConvertFieldTypeValue(ipMissingField.Type);

                    // Set the domain, if found...
                    if (!string.IsNullOrEmpty(ipMissingField.DomainName))
                    {
                        ipFieldEdit.Domain = ((IWorkspaceDomains2)m_ipTargetWorkspace).get_DomainByName(ipMissingField.DomainName);
                    }

                    // Add the field...
                    ipObjectClass.AddField(ipFieldEdit);
                    Log.LogMessage("Added " + ipMissingField.Name + " field to " + ipDatabaseFeatureClass.Name + ".");
                }

                m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);

                //if we removed a view previously, then add it back, if needed.
                if (ipVersionedView != null)
                {
                    // The view is created again only if one was dropped above, which is known from
                    // the saved name being non-empty, and it does not already exist.
                    if (!ipVersionedView.HasVersionedView && sViewName != "")
                    {
                        ipVersionedView.CreateVersionedView(sViewName);
                    }
                }
            }
            Log.LogMessage("Finished add missing fields.");

            Log.LogMessage("Starting add missing subtypes...");

            // Then add the missing subtypes...
            foreach (DatabaseFeatureClass ipDatabaseFeatureClass in m_ipDifferenceFeatureClassList)
            {
                IObjectClass ipObjectClass;
                if (ipDatabaseFeatureClass.IsFeatureClass)
                {
                    ipObjectClass = ((IFeatureWorkspace)m_ipTargetWorkspace).OpenFeatureClass(ipDatabaseFeatureClass.Name);
                }
                else
                {
                    ipObjectClass = ((IFeatureWorkspace)m_ipTargetWorkspace).OpenTable(ipDatabaseFeatureClass.Name) as IObjectClass;
                }
                CopyCreateSubtypes(ipDatabaseFeatureClass, ipObjectClass);
            }
            Log.LogMessage("Finished add missing subtypes.");

            #endregion

            Log.LogMessage("Finished UpdateFeatureClassesAndTables().");


            //go make this false so that you can do the other update on the next run.
            CompareComplete = false;
        }
        /// <summary>
        /// Does nothing if the XML class has no Subtypes or MissingSubtypes. If the target class
        /// has no subtype field, the XML field name is set before subtypes are added. If the names
        /// match, subtypes are added. If the names differ, only a warning is logged. The names are
        /// compared case-sensitively, so "SUBTYPE" and "Subtype" count as different. The class is
        /// locked exclusively for the work and lowered to shared at the end.
        /// </summary>
        private void CopyCreateSubtypes(DatabaseFeatureClass oDatabaseFeatureClass, IObjectClass ipObjectClass)
        {
            if (oDatabaseFeatureClass.Subtypes == null || oDatabaseFeatureClass.MissingSubtypes == null)
            {
                return;
            }
            m_ipSchemaLock = ipObjectClass as ISchemaLock;
            m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);

            if (string.IsNullOrEmpty(((ISubtypes)ipObjectClass).SubtypeFieldName))
            {
                ((ISubtypes)ipObjectClass).SubtypeFieldName = oDatabaseFeatureClass.SubTypeFieldName;
                AddSubtypes(oDatabaseFeatureClass, ipObjectClass);
            }
            else if (((ISubtypes)ipObjectClass).SubtypeFieldName != oDatabaseFeatureClass.SubTypeFieldName)
            {
                Log.LogWarning("Cannont change the subtype field name.");
            }
            else
            {
                AddSubtypes(oDatabaseFeatureClass, ipObjectClass);
            }

            // Decrement the schema lock count...
            m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
        }
        /// <summary>
        /// Adds each XML subtype whose code the target class does not already have, together with
        /// its per-field domains and default values. Subtypes already in the target are left as
        /// they are. After the loop the class's default subtype code is always set from the XML,
        /// whether or not anything was added. Subtype codes must parse as Int32.
        /// </summary>
        private void AddSubtypes(DatabaseFeatureClass oDatabaseFeatureClass, IObjectClass ipObjectClass)
        {
            ISubtypes ipSubTypes = (ISubtypes)ipObjectClass;

            foreach (DatabaseSubtype oDBSubType in oDatabaseFeatureClass.Subtypes.CodedValues)
            {
                try
                {
                    // Determine if the subtype already exists...
                    ipSubTypes.get_SubtypeName(Convert.ToInt32(oDBSubType.SubtypeCode));
                }
                catch (Exception)
                {
                    // If it does not exist, exception is thrown. Add the subtype...
                    ((ISubtypes)ipObjectClass).AddSubtype(Convert.ToInt32(oDBSubType.SubtypeCode), oDBSubType.SubtypeName);

                    // determine if default values exist
                    foreach (DatabaseSubtypeFieldInfo oDatabaseSubtypeFieldInfo in oDBSubType.SubtypeFieldInfo)
                    {
                        IDomain ipDomain = null;
                        // A field domain is set only when a domain name is given and the target
                        // has a domain of that name.
                        if (oDatabaseSubtypeFieldInfo.DomainName != "" && oDatabaseSubtypeFieldInfo.DomainName !=null)
                        {
                            ipDomain = ((IWorkspaceDomains2)m_ipTargetWorkspace).get_DomainByName(oDatabaseSubtypeFieldInfo.DomainName);
                        }
                        if (ipDomain != null)
                        {
                            try
                            {
                                ((ISubtypes)ipObjectClass).set_Domain(Convert.ToInt32(oDBSubType.SubtypeCode), oDatabaseSubtypeFieldInfo.FieldName, ipDomain);
                            }
                            catch (Exception)
                            { 
                                // error adding the domain; there are only certain combinations of domains to fields
                            }
                        }
                        // Default values are converted to the target field's actual type. For
                        // example, "7" on a SmallInteger field is set as short 7. Field types not
                        // listed here, such as GUID, get no default even if the XML gives one.
                        if (oDatabaseSubtypeFieldInfo.DefaultValue != "" && oDatabaseSubtypeFieldInfo.DefaultValue != null)
                        {
                            int iFieldPosititon = ipObjectClass.FindField(oDatabaseSubtypeFieldInfo.FieldName);

                            esriFieldType fldType = ipObjectClass.Fields.get_Field(iFieldPosititon).Type;
                            if (fldType == esriFieldType.esriFieldTypeDouble)
                            {
                                ((ISubtypes)ipObjectClass).set_DefaultValue(Convert.ToInt32(oDBSubType.SubtypeCode), oDatabaseSubtypeFieldInfo.FieldName, Convert.ToDouble(oDatabaseSubtypeFieldInfo.DefaultValue));
                            }
                            else if (fldType == esriFieldType.esriFieldTypeInteger)
                            {
                                ((ISubtypes)ipObjectClass).set_DefaultValue(Convert.ToInt32(oDBSubType.SubtypeCode), oDatabaseSubtypeFieldInfo.FieldName, Convert.ToInt32(oDatabaseSubtypeFieldInfo.DefaultValue));
                            }
                            else if( fldType == esriFieldType.esriFieldTypeSmallInteger)
                            {
                                ((ISubtypes)ipObjectClass).set_DefaultValue(Convert.ToInt32(oDBSubType.SubtypeCode), oDatabaseSubtypeFieldInfo.FieldName, Convert.ToInt16(oDatabaseSubtypeFieldInfo.DefaultValue));
                            }
                            else if(fldType == esriFieldType.esriFieldTypeDate)
                            {
                                ((ISubtypes)ipObjectClass).set_DefaultValue(Convert.ToInt32(oDBSubType.SubtypeCode), oDatabaseSubtypeFieldInfo.FieldName, Convert.ToDateTime(oDatabaseSubtypeFieldInfo.DefaultValue));
                            }
                            else if(fldType == esriFieldType.esriFieldTypeString)
                            {
                                ((ISubtypes)ipObjectClass).set_DefaultValue(Convert.ToInt32(oDBSubType.SubtypeCode), oDatabaseSubtypeFieldInfo.FieldName, Convert.ToString(oDatabaseSubtypeFieldInfo.DefaultValue));
                            }
                        }
                    }

                    Log.LogMessage("Added " + oDBSubType.SubtypeName + " subtype to " + oDatabaseFeatureClass.Name + ".");
                }
            }

            ((ISubtypes)ipObjectClass).DefaultSubtypeCode = Convert.ToInt32(oDatabaseFeatureClass.DefaultSubtypeCode);
        }

        /// <summary>
        /// For each missing relationship class, finds the origin and destination classes in the
        /// target and builds an attribute field collection if the XML lists fields. It creates the
        /// class in its feature dataset or at workspace level, then adds its rules. Afterwards,
        /// missing fields are added to differing relationship classes. CompareComplete is cleared
        /// at the end, as in the feature class step.
        /// </summary>
        private void UpdateRelationshipClasses()
        {
            Log.LogMessage("Starting UpdateRelationshipClasses()...");
            Log.LogMessage("Starting add missing relationship classes...");

            foreach (DatabaseRelationshipClass ipMissingRelationshipClass in m_ipMissingRelationshipClassList)
            {
                IFeatureWorkspace ipFeatureWorkspace = m_ipTargetWorkspace as IFeatureWorkspace;

                // Get the origin class...
                IObjectClass ipOriginClass = null;
                IWorkspace2 ipWorkspace2 = (IWorkspace2)m_ipTargetWorkspace;
                // Origin and destination are looked up by name, as a feature class first and then
                // as a table. If neither exists, the variable stays null and is passed to the
                // create call as null.
                if (ipWorkspace2.NameExists[esriDatasetType.esriDTFeatureClass, ipMissingRelationshipClass.OriginClass])
                {
                    ipOriginClass = ipFeatureWorkspace.OpenFeatureClass(ipMissingRelationshipClass.OriginClass);
                }
                else if (ipWorkspace2.NameExists[esriDatasetType.esriDTTable, ipMissingRelationshipClass.OriginClass])
                {
                    ipOriginClass = ipFeatureWorkspace.OpenTable(ipMissingRelationshipClass.OriginClass) as IObjectClass;
                }

                // Get the destination class...
                IObjectClass ipDestinationClass = null;
                if (ipWorkspace2.NameExists[esriDatasetType.esriDTFeatureClass, ipMissingRelationshipClass.DestinationClass])
                {
                    ipDestinationClass = ipFeatureWorkspace.OpenFeatureClass(ipMissingRelationshipClass.DestinationClass);
                }
                else if (ipWorkspace2.NameExists[esriDatasetType.esriDTTable, ipMissingRelationshipClass.DestinationClass])
                {
                    ipDestinationClass = ipFeatureWorkspace.OpenTable(ipMissingRelationshipClass.DestinationClass) as IObjectClass;
                }

                // Attempt to create the relationship class.
                IRelationshipClass ipRelationshipClass = null;

                // Build the field collection...
                IFields ipFields = null;
                // Fields are built only when the XML lists some. Otherwise null is passed, as for
                // a relationship class without attributes.
                if (ipMissingRelationshipClass.Fields.Count > 0)
                {
                    ipFields = new Fields();
                    IFieldsEdit ipFieldsEdit = ipFields as IFieldsEdit;

                    foreach (DatabaseField ipMissingField in ipMissingRelationshipClass.Fields)
                    {
                        IFieldEdit2 ipFieldEdit = new FieldClass();
                        ipFieldEdit.Name = ipMissingField.Name;
                        ipFieldEdit.Length = ipMissingField.Length;
                        ipFieldEdit.Required = ipMissingField.Required;
                        ipFieldEdit.Precision = ipMissingField.Precision;
                        ipFieldEdit.Scale = ipMissingField.Scale;
                        ipFieldEdit.IsNullable = ipMissingField.IsNullable;
                        ipFieldEdit.AliasName = ipMissingField.AliasName;
                        ipFieldEdit.Type = Utilities.ConvertFieldTypeValue(ipMissingField.Type);

                        // Set the domain, if found...
                        if (!string.IsNullOrEmpty(ipMissingField.DomainName))
                        {
                            ipFieldEdit.Domain = ((IWorkspaceDomains2)m_ipTargetWorkspace).get_DomainByName(ipMissingField.DomainName);
                        }

                        // Add the field...
                        ipFieldsEdit.AddField(ipFieldEdit);
                    }
                }

                try
                {
                    // Check if destination class is in a dataset...
                    if (!string.IsNullOrEmpty(ipMissingRelationshipClass.FeatureDatasetName))
                    {
                        // Get the relationship class container...
                        IRelationshipClassContainer ipFDRelationshipClassContainer = ipFeatureWorkspace.OpenFeatureDataset(ipMissingRelationshipClass.FeatureDatasetName) as IRelationshipClassContainer;
                        // The class is created through the feature dataset's relationship class
                        // container when the XML names a dataset, and through the workspace
                        // otherwise. The key field names come from the XML.
                        ipRelationshipClass = ipFDRelationshipClassContainer.CreateRelationshipClass(ipMissingRelationshipClass.Name,
                                                                                                        ipOriginClass,
                                                                                                        ipDestinationClass,
                                                                                                        ipMissingRelationshipClass.ForwardLabel,
                                                                                                        ipMissingRelationshipClass.BackwardLabel,
                                                                                                        ipMissingRelationshipClass.Cardinality,
                                                                                                        ipMissingRelationshipClass.Notification,
                                                                                                        ipMissingRelationshipClass.IsComposite,
                                                                                                        ipMissingRelationshipClass.IsAttributed,
                                                                                                        ipFields,
                                                                                                        ipMissingRelationshipClass.OriginPrimaryKey,
                                                                                                        ipMissingRelationshipClass.DestinationPrimaryKey,
                                                                                                        ipMissingRelationshipClass.OriginForeignKey,
                                                                                                        ipMissingRelationshipClass.DestinationForeignKey);

                        Log.LogMessage("Added relationship class " + ipMissingRelationshipClass.Name + " to feature dataset " + ipMissingRelationshipClass.FeatureDatasetName + ".");
                    }
                    else
                    {
                        ipRelationshipClass = ipFeatureWorkspace.CreateRelationshipClass( ipMissingRelationshipClass.Name,
                                                                                                        ipOriginClass,
                                                                                                        ipDestinationClass,
                                                                                                        ipMissingRelationshipClass.ForwardLabel,
                                                                                                        ipMissingRelationshipClass.BackwardLabel,
                                                                                                        ipMissingRelationshipClass.Cardinality,
                                                                                                        ipMissingRelationshipClass.Notification,
                                                                                                        ipMissingRelationshipClass.IsComposite,
                                                                                                        ipMissingRelationshipClass.IsAttributed,
                                                                                                        ipFields,
                                                                                                        ipMissingRelationshipClass.OriginPrimaryKey,
                                                                                                        ipMissingRelationshipClass.DestinationPrimaryKey,
                                                                                                        ipMissingRelationshipClass.OriginForeignKey,
                                                                                                        ipMissingRelationshipClass.DestinationForeignKey);
                        Log.LogMessage("Added relationship class " + ipMissingRelationshipClass.Name + " to workspace.");
                    }
                }
                catch (System.Runtime.InteropServices.COMException E)
                {
                    //Skip this relationshipclass if it's incompatible 
                    if(E.ErrorCode == -2147211179)
                    {
                        Log.LogWarning("Creating the " + ipMissingRelationshipClass.Name + " relationship class threw a COM exception because it is incompatible with an existing relationship class.");
                        MessageBox.Show("Creating the " + ipMissingRelationshipClass.Name + " relationship class threw a COM exception because it is incompatible with an existing relationship class. Click OK to continue.","Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        continue;
                    }
                    throw;
                }

                // Add the relationship rules, if any...
                foreach (DatabaseRelationshipRule ipRule in ipMissingRelationshipClass.RelationshipRules)
                {
                    IRelationshipRule ipRelationshipRule = new RelationshipRuleClass();
                    // The rule's classes are the target's origin and destination classes (class IDs
                    // differ between geodatabases). Subtype codes and cardinalities are taken from
                    // the XML and converted to int; each must parse as a whole number, or Convert
                    // throws.
                    ipRelationshipRule.OriginClassID = ipOriginClass.ObjectClassID;
                    ipRelationshipRule.OriginSubtypeCode = Convert.ToInt32(ipRule.OriginSubtypeCode);
                    ipRelationshipRule.OriginMinimumCardinality = Convert.ToInt32(ipRule.OriginMinimumCardinality);
                    ipRelationshipRule.OriginMaximumCardinality = Convert.ToInt32(ipRule.OriginMaximumCardinality);
                    ipRelationshipRule.DestinationClassID = ipDestinationClass.ObjectClassID;
                    ipRelationshipRule.DestinationSubtypeCode = Convert.ToInt32(ipRule.DestinationSubtypeCode);
                    ipRelationshipRule.DestinationMinimumCardinality = Convert.ToInt32(ipRule.DestinationMinimumCardinality);
                    ipRelationshipRule.DestinationMaximumCardinality = Convert.ToInt32(ipRule.DestinationMaximumCardinality);
                    ipRelationshipRule.Helpstring = ipRule.HelpString;
                    // The rule keeps its ID, which the compare matches rules by.
                    ipRelationshipRule.ID = Convert.ToInt32(ipRule.RuleID);

                    ipRelationshipClass.AddRelationshipRule(ipRelationshipRule);
                }
            }

            Log.LogMessage("Finished add missing relationship classes.");
            Log.LogMessage("Starting add missing fields to relationship classes...");

            // Add the missing fields, if any...
            foreach (DatabaseRelationshipClass ipDifferenceRelationshipClass in m_ipDifferenceRelationshipClassList)
            {
                // Only entries with listMissingFields are changed. Other property differences
                // recorded for a relationship class are reported but not applied.
                if (ipDifferenceRelationshipClass.listMissingFields.Count > 0)
                {
                    // The relationship class is treated as an object class so fields can be added
                    // to it the same way as to a table. It is locked exclusively while they are
                    // added.
                    IObjectClass ipObjectClass = ((IFeatureWorkspace)m_ipTargetWorkspace).OpenRelationshipClass(ipDifferenceRelationshipClass.Name) as IObjectClass;
                    m_ipSchemaLock = ipObjectClass as ISchemaLock;
                    m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);

                    foreach (DatabaseField ipMissingField in ipDifferenceRelationshipClass.listMissingFields)
                    {
                        IFieldEdit2 ipFieldEdit = new FieldClass();
                        ipFieldEdit.Name = ipMissingField.Name;
                        ipFieldEdit.Length = ipMissingField.Length;
                        ipFieldEdit.Required = ipMissingField.Required;
                        ipFieldEdit.Precision = ipMissingField.Precision;
                        ipFieldEdit.Scale = ipMissingField.Scale;
                        ipFieldEdit.IsNullable = ipMissingField.IsNullable;
                        ipFieldEdit.AliasName = ipMissingField.AliasName;
                        ipFieldEdit.Type = Utilities.ConvertFieldTypeValue(ipMissingField.Type);

                        // Set the domain, if found...
                        if (!string.IsNullOrEmpty(ipMissingField.DomainName))
                        {
                            ipFieldEdit.Domain = ((IWorkspaceDomains2)m_ipTargetWorkspace).get_DomainByName(ipMissingField.DomainName);
                        }

                        // Add the field...
                        ipObjectClass.AddField(ipFieldEdit);
                        Log.LogMessage("Added " + ipMissingField.Name + " field to " + ipDifferenceRelationshipClass.Name + ".");
                    }

                    m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                }
            }
            Log.LogMessage("Finished add missing fields to relationship classes.");

            Log.LogMessage("Finished UpdateRelationshipClasses().");

            //go make this false so that you can do the other update on the next run.
            CompareComplete = false;
        }
        /// <summary>
        /// Reads the XML schema file and splits its definitions into four lists: feature classes
        /// and tables (the return value), domains, feature datasets and relationship classes (out
        /// parameters, always new lists). Element names are matched on local name, ignoring
        /// namespace and case. Only WorkspaceDefinition elements directly under the root element
        /// are searched, and within them only DatasetDefinitions and Domains.
        /// </summary>
        private static List<DatabaseFeatureClass> GetDatabaseObjectList(string sFileName, out List<DatabaseDomain> ipDomainList, out List<DatabaseFeatureDataset> ipFeatureDSList, out List<DatabaseRelationshipClass> ipRelationshipClassList)
        {
            ipDomainList = new List<DatabaseDomain>();
            ipFeatureDSList = new List<DatabaseFeatureDataset>();
            ipRelationshipClassList = new List<DatabaseRelationshipClass>();
            List<DatabaseFeatureClass> ipDatabaseFeatureClassList = new List<DatabaseFeatureClass>();

            // Set the XML reader settings...
            XmlReaderSettings oSettings = new XmlReaderSettings();
            // Comments and whitespace nodes are skipped so the reader lands on element nodes.
            oSettings.IgnoreComments = true;
            oSettings.IgnoreWhitespace = true;

            // Create the XML reader...
            using (XmlReader oReader = XmlReader.Create(sFileName, oSettings))
            {
                oReader.ReadOuterXml();
                // MoveToContent skips the XML declaration and other leading nodes to reach the
                // root element, which the loop below reads as one string.
                oReader.MoveToContent();

                // ReadOuterXml moves the reader past the whole element it returns. With a single
                // root element the loop runs once and then stops at EOF.
                while (!oReader.EOF && oReader.NodeType != XmlNodeType.EndElement)
                {
                    // Load the outer XML as a string, since the XmlReader class does not
                    // have a "SelectNodes" method available (don't really want to use a
                    // formal XmlDocument for this...
                    XElement xDocument = XElement.Parse(oReader.ReadOuterXml());
                    IEnumerable<XElement> ipExportSchemaElementList = xDocument.Elements();

                    foreach (XElement ipExportSchemaElement in ipExportSchemaElementList)
                    {
                        //Find the Workspace Definition node...
                        if (ipExportSchemaElement.Name.LocalName.ToLower() == "WorkspaceDefinition".ToLower())
                        {
                            // Loop through the Workspace Definition, and get each element being compared...
                            foreach (XElement ipNode in ipExportSchemaElement.Elements())
                            {
                                if (ipNode.Name.LocalName.ToLower() == "DatasetDefinitions".ToLower())
                                {
                                    // Loop through each of the database object definitions (DatasetType)...
                                    foreach (XElement ipDatasetDefinitionElement in ipNode.Elements())
                                    {
                                        // Dataset types are compared case-insensitively. Types
                                        // other than feature dataset, feature class, table and
                                        // relationship class are ignored.
                                        string sXMLDatasetType = Utilities.GetElementValue(ipDatasetDefinitionElement, "DatasetType");
                                        // Stays empty for items defined at the top level, which
                                        // marks them as outside any feature dataset.
                                        string sDatasetName = "";
                                        if (sXMLDatasetType.ToUpper() == "esriDTFeatureDataset".ToUpper())
                                        {
                                            ipFeatureDSList.Add(new DatabaseFeatureDataset(ipDatasetDefinitionElement));
                                            // Get the dataset name...
                                            XElement ipDSNameElement = ipDatasetDefinitionElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "Name".ToLower());
                                            sDatasetName = ipDSNameElement != null ? ipDSNameElement.Value : "";

                                            // Descendants searches every depth of the feature
                                            // dataset definition. From it, only feature classes
                                            // and relationship classes are collected, each tagged
                                            // with this dataset's name.
                                            var ipDERelCollection = from o in ipDatasetDefinitionElement.Descendants()
                                                                    where o.Name.LocalName.ToLower() == "DataElement".ToLower()
                                                                    select o;

                                            foreach (XElement ipDataElement in ipDERelCollection)
                                            {
                                                // Get the database object type...
                                                string sXMLDSType = Utilities.GetElementValue(ipDataElement, "DatasetType");
                                                if (sXMLDSType.ToUpper() == "esriDTFeatureClass".ToUpper())
                                                {
                                                    ipDatabaseFeatureClassList.Add(new DatabaseFeatureClass(ipDataElement, sDatasetName));

                                                }
                                                else if (sXMLDSType.ToUpper() == "esriDTRelationshipClass".ToUpper())
                                                {
                                                    ipRelationshipClassList.Add(new DatabaseRelationshipClass(ipDataElement, sDatasetName));
                                                }
                                            }
                                        }
                                        else if (sXMLDatasetType.ToUpper() == "esriDTFeatureClass".ToUpper() || sXMLDatasetType.ToUpper() == "esriDTTable".ToUpper())
                                        {
                                            ipDatabaseFeatureClassList.Add(new DatabaseFeatureClass(ipDatasetDefinitionElement, sDatasetName));
                                        }
                                        else if (sXMLDatasetType.ToUpper() == "esriDTRelationshipClass".ToUpper())
                                        {
                                            ipRelationshipClassList.Add(new DatabaseRelationshipClass(ipDatasetDefinitionElement, sDatasetName));
                                        }
                                    }
                                }
                                else if (ipNode.Name.LocalName.ToLower() == "Domains".ToLower())
                                {
                                    // Every Domain element returned for the Domains node becomes a
                                    // DatabaseDomain, whether it is coded-value or range.
                                    List<XElement> ipDomainsList = Utilities.GetAttributeElements(ipNode, "Domain").ToList();

                                    foreach (XElement ipDomainElement in ipDomainsList)
                                    {
                                        ipDomainList.Add(new DatabaseDomain(ipDomainElement));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ipDatabaseFeatureClassList;
        }

        /// <summary>
        /// Creates one feature class or table in the target from the given fields plus an added
        /// OBJECTID field. Feature classes also get a shape field built from the shared spatial
        /// reference and are placed in their named feature dataset, or at workspace level
        /// otherwise. The new class is then registered as an object class on OBJECTID under an
        /// exclusive lock. Dataset types other than feature class and table return without creating
        /// anything.
        /// </summary>
        private void CreateFeatureClass(ISpatialReference ipSpRef, DatabaseFeatureClass oDatabaseFeatureClass, IFields ipFields)
        {
            IObjectClass ipObjectClass = null;
            IFeatureWorkspace ipFeatureWorkspace = (IFeatureWorkspace)m_ipTargetWorkspace;

            IFieldsEdit ipFieldsEdit = ipFields as IFieldsEdit;
            // A null ipFields, or one that is not an IFieldsEdit, gets a new empty collection, so
            // only OBJECTID and any shape field are created.
            if (ipFieldsEdit == null)
            {
                ipFieldsEdit = new FieldsClass();
            }

            #region Add the OBJECTID field to the field collection...

            // OBJECTID is added to every new feature class or table; the registration below refers
            // to this field name.
            IFieldEdit ipFieldEdit = new FieldClass();
            ipFieldEdit.Name = "OBJECTID";
            ipFieldEdit.AliasName = "OBJECTID";
            ipFieldEdit.Type = esriFieldType.esriFieldTypeOID;
            ipFieldEdit.Required = true;
            ipFieldEdit.IsNullable = false;

            ipFieldsEdit.AddField(ipFieldEdit);

            #endregion

            #region Create the feature class or table...

            // The direct cast above throws if the workspace lacks IFeatureWorkspace, so this check
            // only fails when the target workspace itself is null.
            if (ipFeatureWorkspace != null)
            {
                if (oDatabaseFeatureClass.enumDatasetType == esriDatasetType.esriDTFeatureClass)
                {
                    // ConstructFromHorizon runs on the shared ipSpRef object passed in, so every
                    // feature class created in the same run uses that same object.
                    ISpatialReferenceResolution ipSpRefRes = (ISpatialReferenceResolution)ipSpRef;
                    ipSpRefRes.ConstructFromHorizon();

                    IGeometryDefEdit pGeoDefEdit = new GeometryDefClass();
                    pGeoDefEdit.SpatialReference = ipSpRef;
                    // The geometry type comes from the XML definition; the spatial reference comes
                    // from the existing target data, not from the XML.
                    pGeoDefEdit.GeometryType = oDatabaseFeatureClass.enumGeometryType;

                    IFieldEdit ipShapeField = new FieldClass();
                    ipShapeField.Type = esriFieldType.esriFieldTypeGeometry;
                    ipShapeField.GeometryDef = (IGeometryDef)pGeoDefEdit;
                    // The shape field's name and alias are both set from the XML shape field name,
                    // which is also passed to the create call.
                    ipShapeField.AliasName = oDatabaseFeatureClass.sShapeFieldName;
                    ipShapeField.Editable = true;
                    ipShapeField.IsNullable = true;
                    ipShapeField.Name = oDatabaseFeatureClass.sShapeFieldName;
                    ipFieldsEdit.AddField(ipShapeField);


                    if (!string.IsNullOrEmpty(oDatabaseFeatureClass.sFeatureDatasetName))
                    {
                        // A class that belongs to a dataset is created through that dataset, which
                        // must already exist. Missing datasets are created earlier in
                        // UpdateFeatureClassesAndTables.
                        ipObjectClass = ipFeatureWorkspace.OpenFeatureDataset(oDatabaseFeatureClass.sFeatureDatasetName).CreateFeatureClass(oDatabaseFeatureClass.Name,
                                                                                                                                    (IFields)ipFieldsEdit,
                                                                                                                                    oDatabaseFeatureClass.uidCLSID,
                                                                                                                                    oDatabaseFeatureClass.uidEXTCLSID,
                                                                                                                                    oDatabaseFeatureClass.enumFeatureType,
                                                                                                                                    oDatabaseFeatureClass.sShapeFieldName,
                                                                                                                                    oDatabaseFeatureClass.sConfigKeyWord);
                    }
                    else
                    {
                        ipObjectClass = ipFeatureWorkspace.CreateFeatureClass(oDatabaseFeatureClass.Name,
                                                                                (IFields)ipFieldsEdit,
                                                                                oDatabaseFeatureClass.uidCLSID,
                                                                                oDatabaseFeatureClass.uidEXTCLSID,
                                                                                oDatabaseFeatureClass.enumFeatureType,
                                                                                oDatabaseFeatureClass.sShapeFieldName,
                                                                                oDatabaseFeatureClass.sConfigKeyWord);
                    }
                }
                else if (oDatabaseFeatureClass.enumDatasetType == esriDatasetType.esriDTTable)
                {
                    // Tables get no shape field and no feature type; only the fields, class IDs
                    // and config keyword are passed.
                    ipObjectClass = ipFeatureWorkspace.CreateTable(oDatabaseFeatureClass.Name,
                                                                    (IFields)ipFieldsEdit,
                                                                    oDatabaseFeatureClass.uidCLSID,
                                                                    oDatabaseFeatureClass.uidEXTCLSID,
                                                                    oDatabaseFeatureClass.sConfigKeyWord) as IObjectClass;
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }

            //RESET the OBJECTID field number that is incorrectly returned when a IClassSchemaEdit is created
            m_ipSchemaLock = ipObjectClass as ISchemaLock;
            // Registration needs an exclusive lock. The lock stays in m_ipSchemaLock and is
            // lowered to shared right after.
            m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);

            IClassSchemaEdit ipClassEdit = (IClassSchemaEdit)m_ipSchemaLock;
            ipClassEdit.RegisterAsObjectClass("OBJECTID", oDatabaseFeatureClass.sConfigKeyWord);

            m_ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);


            #endregion
        }

    }
}
