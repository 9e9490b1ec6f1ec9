using ESRI.ArcGIS.esriSystem;
using System.IO;

namespace ESRI.Production.Nautical.Common.Utilities
{
    /// <summary>
    /// Provides utility methods for the XML serialization of ArcObjects.
    /// </summary>
    public static class ArcXmlUtility
    {
        /// <summary>
        /// Serializes the object into the given file.
        /// </summary>
        public static void Serialize(IXMLSerialize xmlSerialize, string filePath)
        {
            // A null object or empty path writes nothing and raises no error.
            if (xmlSerialize == null || string.IsNullOrEmpty(filePath))
                return;

            // The target folder is created first so that SaveToFile does not fail on a path that
            // does not exist yet.
            string directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            XMLStreamClass stream = new XMLStreamClass();
            XMLWriterClass writer = new XMLWriterClass();
            // The writer must be bound to the stream before WriteObject, or the output has nowhere
            // to go.
            writer.WriteTo((IStream)stream);
            new XMLSerializerClass().WriteObject(writer, null, null, null, null, xmlSerialize);
            stream.SaveToFile(filePath);
        }

        /// <summary>
        /// Serializes the object into an xml string.
        /// </summary>
        public static string Serialize(IXMLSerialize xmlSerialize)
        {
            // A null object yields an empty string, not null.
            if (xmlSerialize == null)
                return "";

            XMLStreamClass stream = new XMLStreamClass();
            XMLWriterClass writer = new XMLWriterClass();
            writer.WriteTo((IStream)stream);
            new XMLSerializerClass().WriteObject(writer, null, null, null, null, xmlSerialize);
            return stream.SaveToString();
        }

        /// <summary>
        /// Deserializes an object from the xml string.
        /// </summary>
        public static object Deserialize(string xmlData)
        {
            // Empty or null input returns null without touching the serializer.
            if (string.IsNullOrEmpty(xmlData))
                return null;

            XMLStreamClass stream = new XMLStreamClass();
            stream.LoadFromString(xmlData);
            XMLReaderClass reader = new XMLReaderClass();
            reader.ReadFrom((IStream)stream);
            // The caller must cast the result to the type it expects.
            return new XMLSerializerClass().ReadObject(reader, null, null);
        }

        /// <summary>
        /// Serializes the property set into an xml string.
        /// </summary>
        public static string SerializePropertySet(this IPropertySet propset)
        {
            return new XMLSerializerClass().SaveToString(propset, null, null);
        }

        /// <summary>
        /// Deserializes a property set from the xml string.
        /// </summary>
        public static IPropertySet DeserializePropertySet(this string xml)
        {
            return (IPropertySet)new XMLSerializerClass().LoadFromString(xml, null, null);
        }
    }
}
