/*
 * Keeps NNTP accounts in a hashtable keyed by account ID and persists them as an XML file under
 * NntpDataFilesPath through SerializeHelper. GetInstance lazily loads one shared instance on first
 * call and falls back to an empty manager if loading returns null. NntpDataFilesPath must be set
 * before that first call, because the file name is built from it. Changes made with AddAccount or
 * RemoveAccount reach disk only when Store is called.
 */
using System.IO;

using System.Collections;
using System.Xml;
using GalriNo.Helpers ;

namespace GalriNo.InputTypes.Nntp
{
	public class NntpAccountManager : IXmlSerialize
	{
		public static string NntpDataFilesPath;
		public static string NntpAccountsFileName
		{
			get { return Path.Combine( NntpDataFilesPath, "NntpAccounts.xml"); }
		}
		private Hashtable _nntpAccounts;

		private NntpAccountManager()
		{
			_nntpAccounts = new Hashtable();
		}

		public void Store()
		{
			SerializeHelper.Store( NntpAccountsFileName, this );
		}

		#region IXmlSerialize Members

		/// <summary>
		/// Replaces every account with those read from /nntp/nntpAccount; two entries with the same
		/// ID make Hashtable.Add throw.
		/// </summary>
		public void FromXml(XmlDocument doc)
		{
			_nntpAccounts = new Hashtable();
			XmlNodeList list = doc.SelectNodes( "/nntp/nntpAccount");
			foreach( XmlNode n in list )
			{
				NntpAccount nntpAccount = NntpAccount.FromXml( n );
				_nntpAccounts.Add( nntpAccount.AccountID, nntpAccount );
			}
		}

		public XmlDocument ToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlNode n = XmlHelper.CreateRootElement(doc, "nntp");
			doc.AppendChild(n);
			foreach( NntpAccount nntpAccount in _nntpAccounts.Values )
			{
				n.AppendChild( nntpAccount.ToXml(doc) );
			}
			return doc;
		}
		/// <summary>
		/// Returns null rather than throwing for an unknown ID.
		/// </summary>
		public NntpAccount GetAccountByID(string nntpAccountID)
		{
			if( _nntpAccounts.ContainsKey( nntpAccountID) )
			{
				return (NntpAccount)_nntpAccounts[ nntpAccountID ];
			}
			return null;
		}
		/// <summary>
		/// Returns the hashtable's own value collection, so later adds or removes show through it.
		/// </summary>
		public ICollection GetAllAccounts()
		{
			return _nntpAccounts.Values;
		}

		/// <summary>
		/// Adding an account whose ID is already present throws ArgumentException.
		/// </summary>
		public void AddAccount( NntpAccount nntpAccount )
		{
			_nntpAccounts.Add( nntpAccount.AccountID, nntpAccount );
		}
		public void RemoveAccount( NntpAccount nntpAccount )
		{
			_nntpAccounts.Remove( nntpAccount.AccountID );
		}
		#endregion
		private static NntpAccountManager _instance = null;
		/// <summary>
		/// Later calls return the same object without rereading the file.
		/// </summary>
		public static NntpAccountManager GetInstance()
		{
			if( _instance == null )
			{
				_instance = (NntpAccountManager)SerializeHelper.Load( NntpAccountsFileName, new NntpAccountManager() );
				if( _instance == null )
					_instance = new NntpAccountManager();
			}
			return _instance;
		}
	}
}
