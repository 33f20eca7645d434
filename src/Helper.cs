/*
 * Turns XML text into an object of type T with XmlSerializer; if the XML does not fit T,
 * Deserialize throws.
 */
using System.IO;
using System.Xml.Serialization;

public static class Helper
{
	public static T ObjectFromXmlText<T>(string xml)
	{
		var serializer = new XmlSerializer(typeof(T));
		using (var reader = new StringReader(xml))
		{
			return (T)serializer.Deserialize(reader);
		}
	}
}
