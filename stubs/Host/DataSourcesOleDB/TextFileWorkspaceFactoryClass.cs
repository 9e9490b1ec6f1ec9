// Stand-in for the host's text file workspace factory (OLE DB data sources): a folder of delimited text files
// (.txt, .tab, .csv, .asc) opened as a workspace of tables, read-only as the host's are. Each file is a table
// named as the file ("notices.tab"); its first line names the fields (all text), the others are the rows;
// the delimiter is a tab when the first line has one, a comma otherwise. The tables are read into an in-memory
// GdbStore when the folder is opened.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.DataSourcesOleDB
{
    [Guid("D6B2C4A9-3E51-4F07-8A2C-71B9E5D40C18"), ComVisible(true)]
    public class TextFileWorkspaceFactoryClass : GdbWorkspaceFactory
    {
        private static readonly string[] s_extensions = { ".txt", ".tab", ".csv", ".asc" };

        protected override string Kind { get { return "InMemory"; } }
        protected override string Description { get { return "Text File"; } }
        public override esriWorkspaceType WorkspaceType { get { return esriWorkspaceType.esriFileSystemWorkspace; } }

        public override IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            if (!Directory.Exists(fileName)) throw new COMException("The folder does not exist: " + fileName, unchecked((int)0x80040228));
            GdbStore store = new GdbStore(null, Kind);
            GdbWorkspace ws = store.GetWorkspace(null);
            foreach (string file in Directory.GetFiles(fileName).Where(f => s_extensions.Contains(Path.GetExtension(f).ToLowerInvariant())))
                ReadTable(store, ws, file);
            return ws;
        }

        private static void ReadTable(GdbStore store, GdbWorkspace ws, string file)
        {
            string[] lines = File.ReadAllLines(file);
            if (lines.Length == 0) return;
            char delimiter = lines[0].Contains('\t') ? '\t' : ',';
            string[] names = lines[0].Split(delimiter).Select(n => n.Trim().Trim('"')).ToArray();

            IFieldsEdit fields = new FieldsClass();
            IFieldEdit oid = new FieldClass();
            oid.Name_2 = "OID";
            oid.Type_2 = esriFieldType.esriFieldTypeOID;
            fields.AddField(oid);
            foreach (string name in names)
            {
                IFieldEdit field = new FieldClass();
                field.Name_2 = name;
                field.Type_2 = esriFieldType.esriFieldTypeString;
                field.Length_2 = 255;
                fields.AddField(field);
            }
            string tableName = Path.GetFileName(file).Replace('.', '_');
            ITable table = ws.CreateTable(tableName, (IFields)fields, null, null, "");
            store.Classes[Path.GetFileName(file)] = store.FindClass(tableName);

            foreach (string line in lines.Skip(1))
            {
                if (line.Trim().Length == 0) continue;
                string[] values = line.Split(delimiter);
                IRow row = table.CreateRow();
                for (int i = 0; i < names.Length && i < values.Length; i++)
                    row.set_Value(i + 1, values[i].Trim('"'));
                row.Store();
            }
        }
    }
}
