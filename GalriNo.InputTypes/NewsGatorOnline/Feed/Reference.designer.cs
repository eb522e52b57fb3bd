namespace GalriNo.InputTypes.NewsGatorOnline.Feed
{
  using System.CodeDom.Compiler;
  using System.Web.Services;
  using System.ComponentModel;
  using System.Web.Services.Protocols;
  using System.Xml.Serialization;

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void GetNewsCompletedEventHandler(object sender, GetNewsCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void MarkReadCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void GetFeedInfoSummaryFromXmlUrlCompletedEventHandler(object sender, GetFeedInfoSummaryFromXmlUrlCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void MarkFeedsReadCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}
