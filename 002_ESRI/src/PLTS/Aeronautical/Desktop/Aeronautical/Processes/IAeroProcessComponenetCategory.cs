/*
 * Creates and removes the component category that marks classes as IAeroProcess implementations,
 * and adds classes to it or removes them. COM registration of this class creates or deletes the
 * category itself through Reg and Unreg. Implementing classes call Register and UnRegister from
 * their own registration functions, passing their registry key. Every call goes through
 * CategoryManager with the fixed category GUID.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.Production.Engine;

namespace ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes
{
    [Guid("e0142913-4917-4b2d-8217-72fd9eda2bd3")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class IAeroProcessComponenetCategory
    {
        #region Members
        /// <summary>
        /// Category id shared by every call below; m_strName is the display name used when the
        /// category is created.
        /// </summary>
        protected static Guid m_guidCATID = new Guid("02816DD9-8E5B-4D7D-9AA9-6AF840235A46");
        protected static String m_strName = "IAeroProcess Component Category";
        #endregion
        #region  IComponent Registration

        /// <summary>
        /// Errors while creating the category are reported through ExceptionHandler and not
        /// rethrown, so Reg itself does not throw.
        /// </summary>
        [ComRegisterFunction()]
        static void Reg(String regKey)
        {
            try
            {
                AddCategory();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("IAeroProcessComponenetCategory", ex);
            }
        }

        [ComUnregisterFunction()]
        static void Unreg(String regKey)
        {
            try
            {
                RemoveCategory();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("IAeroProcessComponenetCategory", ex);
            }
        }
        #endregion

        #region Constructor
        public IAeroProcessComponenetCategory()
        {
        }
        public static Guid GetCatID()
        {
            return m_guidCATID;
        }
        #endregion

        #region Public Routines
        public static void Register(String regKey)
        {
            // Reads the 36 characters just before the key's final character as the CLSID, so a key
            // ending {eb2418ef-e182-4ba2-a4c6-e72db2c9a6b2} gives that GUID without braces; a key
            // shorter than 37 characters makes Substring throw.
            CategoryManager.AddClassToComponentCategory(new Guid(regKey.Substring(regKey.Length - 37, 36)), m_guidCATID);
        }


        public static void UnRegister(String regKey)
        {
            CategoryManager.RemoveClassFromComponentCategory(new Guid(regKey.Substring(regKey.Length - 37, 36)), m_guidCATID);
        }
        #endregion

        #region Private Routines
        static public void AddCategory()
        {
            CategoryManager.AddComponentCategory(m_guidCATID, m_strName);
        }

        static public void RemoveCategory()
        {
            CategoryManager.RemoveComponentCategory(m_guidCATID);
        }
        #endregion
    }
}
