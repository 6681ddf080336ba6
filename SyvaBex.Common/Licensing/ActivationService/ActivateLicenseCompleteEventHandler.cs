using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace SyvaBex.Common.Licensing.ActivationService
{
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ActivateLicenseCompletedEventHandler(object sender, ActivateLicenseCompletedEventArgs e);
}
