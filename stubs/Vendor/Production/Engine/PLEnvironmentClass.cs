// Stand-in for the vendor's product library environment component: the library's stored files and its current user.
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class PLEnvironmentClass : IPLEnvironment, IProductComponent
    {
        private readonly CKBFileManagerClass m_oFileManager;

        public PLEnvironmentClass(IWorkspace ipWorkspace)
        {
            m_oFileManager = new CKBFileManagerClass(new CKBFileStore(ipWorkspace));
        }

        public ICKBFileManager CKBFileManager { get { return m_oFileManager; } }

        public ICKBUser CurrentUser { get { return new CKBUserClass(Environment.UserName); } }
    }
}
