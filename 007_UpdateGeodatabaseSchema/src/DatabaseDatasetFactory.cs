/*
 * Base factory whose virtual method returns null unless a subclass overrides it.
 */
using System.Xml.Linq;

namespace UpdateGeodatabaseSchema
{
    public class DatabaseDatasetFactory
    {
        public virtual IDatabaseDataset CreateDatabaseDataset(XElement oDataset, string sFeatureDSName) { return null; }
    }
}
