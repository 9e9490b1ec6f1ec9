// Stand-in for the host's configuration keyword objects (geodatabase): a store has the one "DEFAULTS".
namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbConfigurationKeyword : IConfigurationKeyword
    {
        public GdbConfigurationKeyword(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
    }
}
