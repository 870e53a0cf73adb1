/*
 * Contract taking an XML document and a parent node, under which an implementer's XML conversion
 * works.
 */
using System.Xml;

namespace PRIREREN
{
    public interface ISerializationViaXML
    {
        void StaticXMLConvert (XmlDocument baseDocument, XmlNode upperNode);
    }
}
