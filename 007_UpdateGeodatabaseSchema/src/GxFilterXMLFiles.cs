/*
 * Restricts ArcGIS catalog browse and save dialogs to XML workspace documents by matching file
 * extensions. Display falls back to the basic-types filter, so the items it shows stay visible
 * alongside .xml files. Choosing and displaying compare the upper-cased extension, so the match
 * ignores case. Saving forces the proposed name to end in ".xml", checks whether that file already
 * exists, and permits the save only into a folder.
 */
using System;
using System.IO;
using ESRI.ArcGIS.Catalog;

namespace UpdateGeodatabaseSchema
{
    public class GxFilterXMLFiles : IGxObjectFilter
    {
        /// <summary>
        /// Built once in the constructor and consulted first by CanDisplayObject.
        /// </summary>
        private IGxObjectFilter m_ipBasicObjectFilter;

        public GxFilterXMLFiles()
        {
            m_ipBasicObjectFilter = new GxFilterBasicTypes();
        }

        public string Description
        {
            get { return "XML Workspaces"; }
        }

        public string Name
        {
            get { return "XML Filter"; }
        }

        /// <summary>
        /// Only an object whose full name ends in .xml, in any letter case, can be chosen; null
        /// yields false.
        /// </summary>
        public bool CanChooseObject(IGxObject pObject, ref esriDoubleClickResult result)
        {
            if (pObject != null) //check for null pointer
            {
                string ext = Path.GetExtension(pObject.FullName).ToUpper();

                if (ext == ".XML")
                {
                    return true;
                }
            }

            return false;

        }
        /// <summary>
        /// The basic-types filter is asked before the extension test, so its items show even
        /// without an .xml extension.
        /// </summary>
        public bool CanDisplayObject(IGxObject pObject)
        {
            if (m_ipBasicObjectFilter.CanDisplayObject(pObject)) //always return basic object
            {
                return true;
            }

            if (pObject != null) //check for null pointer
            {
                string ext = Path.GetExtension(pObject.FullName).ToUpper();

                if (ext == ".XML") //display extensions that match our file extension
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Null location or name returns false and reports no existing file.
        /// </summary>
        public bool CanSaveObject(IGxObject Location, string newObjectName, ref bool objectAlreadyExists)
        {
            if (Location == null || newObjectName == null)
            {
                objectAlreadyExists = false;
                return false;
            }


            string extension = Path.GetExtension(newObjectName);
            // Examples: "schema" becomes "schema.xml", and "schema.txt" becomes "schema.xml".
            if (String.IsNullOrEmpty(extension))
            {
                newObjectName = newObjectName + ".xml";
            }
            else if (extension != ".xml")
            {
                int ind = newObjectName.LastIndexOf(".", StringComparison.Ordinal);
                string need_replace = newObjectName.Substring(ind, newObjectName.Length - ind);
                newObjectName = newObjectName.Replace(need_replace, ".xml");
            }

            // The existence check uses the normalised name, not the one passed in.
            string new_fullname = Location.FullName + "\\" + newObjectName;

            objectAlreadyExists = File.Exists(new_fullname);

            // The result depends only on the location being a folder, whether or not the file
            // already exists.
            return (Location is IGxFolder);
        }

    }
}
