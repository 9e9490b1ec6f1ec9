// Stand-in for the reviewer library's engine extension: the reviewer session in use, started and stopped.
using ESRI.Reviewer.Public.Engine;

namespace ESRI.Reviewer.Public.Desktop
{
    public class RevEngineExtensionClass : IRevEngineExtension
    {
        public IRevSession ReviewerSession { get; private set; }

        public void StartSession(IRevSession pSession)
        {
            ReviewerSession = pSession;
        }

        public void StopSession()
        {
            ReviewerSession = null;
        }
    }
}
