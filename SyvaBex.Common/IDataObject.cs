/*
 * Contract for objects that carry a property dictionary and an integer ID and can be read from and
 * written to XML.
 */
using System.Xml;

namespace SyvaBex.Common
{
    public interface IDataObject
    {
        void ReadFromXml(XmlElement e);
        void WriteToXml(XmlWriter writer,bool writeElement);
        string ToXml();
        void FromXml(string xml);

        PropertyDictionary Properties { get; }
        int ObjectID { get; }
    }
}
