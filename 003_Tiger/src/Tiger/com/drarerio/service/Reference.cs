namespace Tiger.com.drarerio.service {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void CreateLicenceCompletedEventHandler(object sender, CreateLicenceCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void GetBetaSoftwareCompletedEventHandler(object sender, GetBetaSoftwareCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void GetLatestSoftwareCompletedEventHandler(object sender, GetLatestSoftwareCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void GetLatestTigerFirmwareCompletedEventHandler(object sender, GetLatestTigerFirmwareCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void GetLatestTigerPCCompletedEventHandler(object sender, GetLatestTigerPCCompletedEventArgs e);
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void GetLicenceCompletedEventHandler(object sender, GetLicenceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void HelloWorldCompletedEventHandler(object sender, HelloWorldCompletedEventArgs e);
}
