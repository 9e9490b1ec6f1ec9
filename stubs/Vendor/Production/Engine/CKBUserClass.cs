// Stand-in for the vendor's product library user: the user running the application.
namespace ESRI.Production.Engine
{
    public class CKBUserClass : ICKBUser
    {
        public CKBUserClass(string sName)
        {
            Name = sName;
        }

        public string Name { get; private set; }
    }
}
