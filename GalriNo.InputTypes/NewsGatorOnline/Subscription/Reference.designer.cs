namespace GalriNo.InputTypes.NewsGatorOnline.Subscription
{
  using System.CodeDom.Compiler;
  using System.Web.Services;
  using System.ComponentModel;
  using System.Web.Services.Protocols;
  using System.Xml.Serialization;

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void GetSubscriptionListCompletedEventHandler(object sender, GetSubscriptionListCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void GetSubscriptionCountsCompletedEventHandler(object sender, GetSubscriptionCountsCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void AddSubscriptionCompletedEventHandler(object sender, AddSubscriptionCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void DeleteSubscriptionsCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void MoveSubscriptionCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void MergeSubscriptionsCompletedEventHandler(object sender, MergeSubscriptionsCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void ReplaceSubscriptionsCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void RenameSubscriptionCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

  [GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
  public delegate void GetUpdatesCompletedEventHandler(object sender, GetUpdatesCompletedEventArgs e);
}
