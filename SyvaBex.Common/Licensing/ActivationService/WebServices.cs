namespace SyvaBex.Common.Licensing.ActivationService {
  using System;
  using System.Web.Services;
  using System.Diagnostics;
  using System.Web.Services.Protocols;
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Web.Services.WebServiceBindingAttribute(Name="SyvaBexActivationSoap", Namespace="http://tempuri.org/")]
  public partial class SyvaBexActivation : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    private System.Threading.SendOrPostCallback ActivateLicenseOperationCompleted;
    
    private bool useDefaultCredentialsSetExplicitly;

    public SyvaBexActivation() {
      this.Url = global::SyvaBex.Common.Properties.Settings.Default.SyvaBex_Common_Licenses_ActivationService_SyvaBexActivation;
      if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
        this.UseDefaultCredentials = true;
        this.useDefaultCredentialsSetExplicitly = false;
      }
      else {
        this.useDefaultCredentialsSetExplicitly = true;
      }
    }
    
    public new string Url {
      get {
        return base.Url;
      }
      set {
        if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
              && (this.useDefaultCredentialsSetExplicitly == false)) 
              && (this.IsLocalFileSystemWebService(value) == false))) {
          base.UseDefaultCredentials = false;
        }
        base.Url = value;
      }
    }
    
    public new bool UseDefaultCredentials {
      get {
        return base.UseDefaultCredentials;
      }
      set {
        base.UseDefaultCredentials = value;
        this.useDefaultCredentialsSetExplicitly = true;
      }
    }
    
    public event ActivateLicenseCompletedEventHandler ActivateLicenseCompleted;
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ActivateLicense", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string ActivateLicense(string licenseKey, int uniqueID, string hardwareID) {
      object[] results = this.Invoke("ActivateLicense", new object[] {
                  licenseKey,
                  uniqueID,
                  hardwareID});
      return ((string)(results[0]));
    }
    
    public void ActivateLicenseAsync(string licenseKey, int uniqueID, string hardwareID) {
      this.ActivateLicenseAsync(licenseKey, uniqueID, hardwareID, null);
    }
    
    public void ActivateLicenseAsync(string licenseKey, int uniqueID, string hardwareID, object userState) {
      if ((this.ActivateLicenseOperationCompleted == null)) {
        this.ActivateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseOperationCompleted);
      }
      this.InvokeAsync("ActivateLicense", new object[] {
                  licenseKey,
                  uniqueID,
                  hardwareID}, this.ActivateLicenseOperationCompleted, userState);
    }
    
    private void OnActivateLicenseOperationCompleted(object arg) {
      if ((this.ActivateLicenseCompleted != null)) {
        System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
        this.ActivateLicenseCompleted(this, new ActivateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
      }
    }
    
    public new void CancelAsync(object userState) {
      base.CancelAsync(userState);
    }
    
    private bool IsLocalFileSystemWebService(string url) {
      if (((url == null) 
                || (url == string.Empty))) {
        return false;
      }
      System.Uri wsUri = new System.Uri(url);
      if (((wsUri.Port >= 1024) 
                && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
        return true;
      }
      return false;
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public partial class ActivateLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal ActivateLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
      this.results = results;
    }
    
    public string Result {
      get {
        this.RaiseExceptionIfNecessary();
        return ((string)(this.results[0]));
      }
    }
  }
}
