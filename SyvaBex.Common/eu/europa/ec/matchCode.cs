using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace SyvaBex.Common.eu.europa.ec
{
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types")]
    [GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    public enum matchCode
    {
        [XmlEnumAttribute("1")]
        Item1,

        [XmlEnumAttribute("2")]
        Item2,
    }
}
