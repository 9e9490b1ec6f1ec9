// Stand-in for the host's XMLSerializer coclass (system library): writes objects as XML and reads them back. Text,
// numbers, booleans and dates keep their type; property sets are written property by property; geometries in the
// geometry stand-in's text form (GeometryText); any other object that persists itself (IPersistStream) as its type
// name and its stream bytes.
using System;
using System.Globalization;
using System.Xml.Linq;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.esriSystem
{
    public class XMLSerializerClass
    {
        /// <summary>
        /// This stub ignores environment, flags, elementName and elementNamespace, and writes its
        /// own element names (Null, Geometry, PropertySet, Value, Object) as the whole stream text.
        /// The host's XMLSerializer writes the object under the given element name and namespace,
        /// in the host's own XML schema.
        /// </summary>
        public void WriteObject(XMLWriterClass writer, object environment, object flags, string elementName, string elementNamespace, object obj)
        {
            writer.Stream.Text = Write(obj).ToString(SaveOptions.DisableFormatting);
        }

        public object ReadObject(XMLReaderClass reader, object environment, object flags)
        {
            return Read(XElement.Parse(reader.Stream.Text));
        }

        public string SaveToString(object obj, object environment, object flags)
        {
            return Write(obj).ToString(SaveOptions.DisableFormatting);
        }

        public object LoadFromString(string xml, object environment, object flags)
        {
            return Read(XElement.Parse(xml));
        }

        private static XElement Write(object obj)
        {
            if (obj == null)
                return new XElement("Null");
            if (obj is IGeometry)
                return new XElement("Geometry", GeometryText.Write((IGeometry)obj));
            if (obj is IPropertySet)
            {
                object names, values;
                ((IPropertySet)obj).GetAllProperties(out names, out values);
                XElement set = new XElement("PropertySet");
                Array n = (Array)names, v = (Array)values;
                for (int i = 0; i < n.Length; i++)
                    set.Add(new XElement("Property", new XAttribute("Name", Convert.ToString(n.GetValue(i), CultureInfo.InvariantCulture)), Write(v.GetValue(i))));
                return set;
            }
            TypeCode code = Type.GetTypeCode(obj.GetType());
            if (code != TypeCode.Object)
            {
                string text = obj is DateTime ? ((DateTime)obj).ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(obj, CultureInfo.InvariantCulture);
                return new XElement("Value", new XAttribute("Type", code.ToString()), text);
            }
            if (obj is IPersistStream)
            {
                MemoryBlobStreamClass stream = new MemoryBlobStreamClass();
                new ObjectStreamClass { Stream = stream }.SaveObject(obj);
                return new XElement("Object", Convert.ToBase64String(stream.Stream.ToArray()));
            }
            throw new NotSupportedException("An object of type " + obj.GetType().FullName + " can't be written as XML.");
        }

        private static object Read(XElement e)
        {
            switch (e.Name.LocalName)
            {
                case "Null":
                    return null;
                case "Geometry":
                    return GeometryText.Read(e.Value);
                case "PropertySet":
                    IPropertySet set = new PropertySetClass();
                    foreach (XElement p in e.Elements("Property"))
                        set.SetProperty(p.Attribute("Name").Value, Read((XElement)p.FirstNode));
                    return set;
                case "Value":
                    TypeCode code = (TypeCode)Enum.Parse(typeof(TypeCode), e.Attribute("Type").Value);
                    return code == TypeCode.DateTime ? DateTime.Parse(e.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                        : Convert.ChangeType(e.Value, code, CultureInfo.InvariantCulture);
                default:
                    MemoryBlobStreamClass stream = new MemoryBlobStreamClass();
                    byte[] bytes = Convert.FromBase64String(e.Value);
                    stream.Stream.Write(bytes, 0, bytes.Length);
                    stream.Stream.Position = 0;
                    Guid iid = Guid.Empty;
                    return new ObjectStreamClass { Stream = stream }.LoadObject(ref iid, null);
            }
        }
    }
}
