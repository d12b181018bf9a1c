/*
 * Serializes a value to a single-line XML string without an XML declaration; the namespace list
 * holding only an empty name keeps xsi and xsd declarations off the root.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SmartX.Common.Helpers
{
    public static class XmlHelper
    {
        public static string SerializeToXmlString<TValue>(TValue value, XmlSerializer serializer = null)
        {
            var ns = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
            // Without a serializer, one is built from the runtime type, so a null value fails
            // here.
            serializer = serializer ?? new XmlSerializer(value.GetType());
            var settings = new XmlWriterSettings()
            {
                Indent = false,
                OmitXmlDeclaration = true,
                NewLineHandling = NewLineHandling.None
            };
            using(var writer = new StringWriter())
            using (var xmlWriter = XmlWriter.Create(writer, settings))
            {
                serializer.Serialize(xmlWriter, value, ns);
                return writer.ToString();
            }
        }
    }
}
