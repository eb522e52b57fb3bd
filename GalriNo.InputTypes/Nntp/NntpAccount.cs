/*
 * Wraps one account ID and converts it to and from an nntpAccount element whose accountID child
 * holds the ID, the same child that FromXml reads back.
 */
using System.Xml;
using GalriNo.Helpers;

namespace GalriNo.InputTypes.Nntp
{
	/// <summary>
	/// One newsgroup account, known to NntpAccountManager by its AccountID.
	/// </summary>
	public class NntpAccount
	{
		private string _accountID;

		public NntpAccount(string accountID)
		{
			_accountID = accountID;
		}

		public string AccountID
		{
			get { return _accountID; }
		}

		public static NntpAccount FromXml(XmlNode node)
		{
			return new NntpAccount(XmlHelper.GetChildString(node, "accountID"));
		}

		public XmlNode ToXml(XmlDocument doc)
		{
			XmlNode node = doc.CreateElement("nntpAccount");
			node.AppendChild(XmlHelper.CreateXmlElement(doc, "accountID", _accountID));
			return node;
		}
	}
}
