using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace SyvaBex.Common.eu.europa.ec
{
    [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.5420")]
    public delegate void checkVatApproxCompletedEventHandler(object sender, checkVatApproxCompletedEventArgs e);
}
