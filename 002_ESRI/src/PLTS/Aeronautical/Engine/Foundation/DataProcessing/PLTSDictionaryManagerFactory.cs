using System;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;

namespace ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing
{
    /// <summary>
    /// A factory to return an Instance of a PLTSDictionary Manager.
    /// </summary>
    [ComVisible(true), Guid("cae0166b-7d6d-42b8-9f40-543bff3ec5b5")]
    public class PLTSDictionaryManagerFactory : IPLTSDictionaryManagerFactory
    {
        /// <summary>
        /// The singleton instance it is optional that the client call Initialize to load a workspace to read the names
        /// and entries.  A client can also simply add dictionaries directly and never call Initialize.
        /// </summary>  
        static PLTSDictionaryManager m_pltsDictionaryManager = null;

        /// <summary>
        /// Runs once per AppDomain, so every factory hands out the same manager instance.
        /// </summary>
        static PLTSDictionaryManagerFactory()
        {
            m_pltsDictionaryManager = new PLTSDictionaryManager();
        } // PLTSDictionaryManagerFactory

        /// <summary>
        /// Loads nothing. Callers may add dictionaries directly or call Initialize later.
        /// </summary>
        public PLTSDictionaryManagerFactory()
        {

        }

        /// <summary>
        /// Constructor method for this class. It accepts a workspace and loads the Dictionary_Names and 
        /// Dictionary_Entries.
        /// </summary>
        /// <param name="workspace">A workspace that points to the Dictionary_Names and Dictionarty_Entries.</param>
        public PLTSDictionaryManagerFactory(IWorkspace workspace)
        {
            try
            {
                // Loads only if this workspace path is not already marked loaded. Repeated
                // factories for one workspace do not reread the tables.
                Initialize(workspace);
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManagerFactory", ex);
            } // catch
            finally
            {
            } // finally
        } // PLTSDictionaryManagerFactory

        /// <summary>
        /// Loads the workspace if not already loaded to the PLTSDictionaryManager.  This method creates
        /// the dictionaries initially read to and from the database.
        /// </summary>
        /// <param name="workspace">The workspace to load.</param>
        private static void LoadWorkspace(IWorkspace workspace)
        {
            try
            {
                // The isLoaded check keeps a second load from replacing in-memory dictionaries
                // with the table contents.
                if ((m_pltsDictionaryManager != null) && (workspace != null) && (!m_pltsDictionaryManager.isLoaded(workspace)))
                {
                    m_pltsDictionaryManager.Load(workspace);
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManagerFactory", ex);
            } // catch
            finally
            {
            } // finally
        } // LoadWorkspace

        /// <summary>
        /// Return a PLTSDictionaryManager.
        /// </summary>
        /// <returns>An instance to the PLTSDictionaryManager.</returns>
        public IPLTSDictionaryManager PLTSDictionaryManager
        {
            get
            {
                return m_pltsDictionaryManager;
            } // get
        } // PLTSDictionaryManager

        /// <summary>
        /// Initialize the underlying PLTSDictionaryManager with the dictionaries contained in the passed 
        /// in workspace if not loaded yet.  Called internally in the constructor, this method is also available
        /// to callers of this factory.
        /// </summary>
        /// <param name="workspace">The workspace to load from.</param>
        public void Initialize(IWorkspace workspace)
        {
            try
            {
                if (workspace != null)
                {
                    // Load constants and such from a database.
                    LoadWorkspace(workspace);
                } // if
            } // try
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("PLTSDictionaryManagerFactory", ex);
            } // catch
            finally
            {
            } // finally
        } // Initialize
    } // PLTSDictionaryManagerFactory
} // namespace
