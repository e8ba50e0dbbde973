namespace TIME.Winforms.au.net.toolkit.www {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void SubmitBugReportCompletedEventHandler(object sender, SubmitBugReportCompletedEventArgs e);
}
