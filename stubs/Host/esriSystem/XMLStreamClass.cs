// Stand-in for the host's XMLStream coclass (system library): XML text held in memory, loaded from and saved to
// strings and files.
using System.IO;

namespace ESRI.ArcGIS.esriSystem
{
    public class XMLStreamClass : IStream
    {
        public string Text { get; set; } = "";

        public void LoadFromString(string s) { Text = s ?? ""; }
        public string SaveToString() { return Text; }
        public void LoadFromFile(string fileName) { Text = File.ReadAllText(fileName); }
        public void SaveToFile(string fileName) { File.WriteAllText(fileName, Text); }
    }
}
