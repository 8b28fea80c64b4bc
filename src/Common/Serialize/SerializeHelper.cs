/*
 * Converts between an object of type T and XML text with XmlSerializer. The text one method writes
 * is what the other reads back for the same T.
 */
using System.IO;
using System.Xml.Serialization;

namespace MedicalManage.Common.Serialize
{
    public static class SerializeHelper
    {
        public static string ConvertObjectToXml<T>(T obj)
        {
            using (var writer = new StringWriter())
            {
                // StringWriter reports UTF-16, so the XML declaration says encoding utf-16.
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        public static T ConvertXmlToObject<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
