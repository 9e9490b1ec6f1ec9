namespace ESRI.Production.Aviation.WelreTo.Forms
{
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Aeronautical.Desktop.Aeronautical;
    using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
    using System.Collections.Generic;

    /// <summary>
    /// Class to store information for a row in the ProcessInfo table
    /// </summary>
    public class ProcessInfoRow
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        public string ClassName { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the class_ ID.
        /// </summary>
        public string Class_ID { get; private set; }

        /// <summary>
        /// Gets or sets the products.
        /// </summary>
        public List<string> Products { get; set; }

        /// <summary>
        /// Gets or sets the original products.
        /// </summary>
        public List<string> OriginalProducts { get; set; }

        /// <summary>
        /// Gets whether this process has been modified since it was loaded from the database
        /// </summary>
        public bool Modified { get; private set; }

        /// <summary>
        /// Gets or sets whether this is a valid workflow
        /// A process is considered "Invalid" when it exists in the database and uses a COM class that cannot be instantiated
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessInfoRow" /> class.
        /// </summary>
        /// <param name="ipRow">The ip row.</param>
        /// <param name="oDicProcessInfoFields">The o dic process info fields.</param>
        public ProcessInfoRow(IRow ipRow, Dictionary<string, int> oDicProcessInfoFields)
        {
            // ID comes from the geodatabase object ID, not from a field, so it identifies the row
            // this instance was read from.
            ID = ipRow.OID;
            // Each field is looked up by name in the index dictionary; a missing key throws
            // KeyNotFoundException, so the dictionary must hold Name, ClassName, Description and
            // PROC_CLSID.
            Name = SummaryTableUtilities.GetValue<string>(ipRow, oDicProcessInfoFields["Name"]);
            string strClassName = SummaryTableUtilities.GetValue<string>(ipRow, oDicProcessInfoFields["ClassName"]);
            // The stored class name is shortened for display, so ClassName can differ from the
            // value in the table.
            ClassName = TruncateClassName(strClassName);
            Description = SummaryTableUtilities.GetValue<string>(ipRow, oDicProcessInfoFields["Description"]);
            // Products is not set by this constructor and stays null until a caller assigns it.
            Class_ID = SummaryTableUtilities.GetValue<string>(ipRow, oDicProcessInfoFields["PROC_CLSID"]);
        }

        /// <summary>
        /// Truncate off the first portion of the class name of the TOC command
        /// this keeps the TOC from getting too wide. This form the right side and truncates from the 
        /// left side.
        /// </summary>
        /// <param name="strClassName"></param>
        /// <returns></returns>
        private string TruncateClassName(string strClassName)
        {
            // Names of 50 characters or fewer are returned unchanged.
            string strTruncatedClassName = strClassName;
            // Each pass drops the leading dotted segment, so the result may end up well under 50
            // characters; for example, a 60-character name whose first segment is "ESRI." loses 5
            // characters per pass.
            while (strTruncatedClassName.Length > 50)
            {
                //If the class name is still too long...
                int iIndex = strTruncatedClassName.IndexOf(@".");
                // With no dot left there is nothing to cut, so a long undotted name is kept whole
                // rather than looping forever.
                if (iIndex < 0)
                {
                    break;
                }
                //Take off everything before and including the first "."
                //the length of the result will be one shorter than before
                strTruncatedClassName = strTruncatedClassName.Substring(iIndex + 1);
            }

            // A null input throws on Length; callers must pass a non-null class name.
            return strTruncatedClassName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessInfoRow" /> class used to create new rows
        /// </summary>
        /// <param name="iOID">The i OID.</param>
        /// <param name="strName">Name of the string.</param>
        /// <param name="strClassName">Name of the string class.</param>
        /// <param name="strDescription">The string description.</param>
        /// <param name="strClassID">The string class ID.</param>
        public ProcessInfoRow(int iOID, string strName, string strClassName, string strDescription, string strClassID)
        {
            ID = iOID;
            Name = strName;
            // Both constructors truncate, so ClassName always holds the display form.
            ClassName = TruncateClassName(strClassName);
            Description = strDescription;
            Class_ID = strClassID;
            // New rows start with an empty product list, unlike rows read from the table.
            Products = new List<string>();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Updates the name.
        /// </summary>
        /// <param name="strName">The name of the process.</param>
        public void SetName(string strName)
        {
            // Modified is only raised on a real change, so setting the same value leaves a loaded
            // row unmodified; a null argument throws.
            if (!strName.Equals(Name))
            {
                Name = strName;
                Modified = true;
            }
        }
        
        /// <summary>
        /// Updates the class name.
        /// </summary>
        /// <param name="strClassName">the class name of the process.</param>
        public void SetClassName(string strClassName)
        {
            // Truncating before comparing means a full name that shortens to the current display
            // name counts as no change.
            strClassName = TruncateClassName(strClassName);

            if (!strClassName.Equals(ClassName))
            {
                ClassName = strClassName;
                Modified = true;
            }
        }

        /// <summary>
        /// Updates the description.
        /// </summary>
        /// <param name="strDescription">The description of the process.</param>
        public void SetDescription(string strDescription)
        {
            // Equals is called on the argument, so a null description throws even if Description
            // is also null.
            if (!strDescription.Equals(Description))
            {
                Description = strDescription;
                Modified = true;
            }
        }

        /// <summary>
        /// Updates the class_ ID.
        /// </summary>
        /// <param name="strClass_ID">the COM class ID of the process.</param>
        public void SetClass_ID(string strClass_ID)
        {
            // Modified is never cleared here; once set it stays true for the life of the instance.
            if (!strClass_ID.Equals(Class_ID))
            {
                Class_ID = strClass_ID;
                Modified = true;
            }
        }
    }
}
