// Stand-in for the vendor's product library instance database: the stored, zipped file geodatabase of an instance.
namespace ESRI.Production.Engine
{
    public class CKBDatabaseClass : ICKBDatabase
    {
        public CKBDatabaseClass(ICKBFile ipDatabase)
        {
            Database = ipDatabase;
        }

        public ICKBFile Database { get; private set; }

        public ckbConnectionType DatabaseType { get { return ckbConnectionType.ckbFileGeodatabase; } }
    }
}
