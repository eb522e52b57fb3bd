/*
 * Flattens the outline elements under an OPML document's body into a list of BloglinesOpml items,
 * each linked to its parent so folder paths can be rebuilt. ParseDoc finds the body and starts
 * ParseRecurse, which calls ParseNode on each outline child and then recurses into it, so
 * descendants follow their parent in the list. Outlines without a title are skipped along with
 * their subtree. A top-level "Subscriptions" outline is dropped, but its children are still parsed
 * as top-level items. A missing type marks a folder, "rss" marks a feed, and any other type
 * throws.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Xml;
using GalriNo.Helpers;

namespace GalriNo.InputTypes.Bloglines
{
	#region BloglinesOpml

	public class BloglinesOpml
	{
		private string _title;
		private bool   _notifyOnNew;
		private int    _unreadMessages;
		private string _bloglinesID;
		private EBloglinesType _bloglinesType;
		private BloglinesOpml _parent;
		public string Title
		{
			get { return _title; }
		}
		public bool NotifyOnNew
		{
			get { return _notifyOnNew; }
		}
		public int UnreadMessages
		{
			get { return _unreadMessages; }
		}
		public string BloglinesID
		{
			get { return _bloglinesID; }
		}
		public EBloglinesType BloglinesType
		{
			get { return _bloglinesType; }
		}
		public BloglinesOpml Parent
		{
			get { return _parent; }
		}
		private BloglinesOpml()
		{
			_bloglinesType = EBloglinesType.Unknown;
			_notifyOnNew = false;
			_unreadMessages = 0;
		}
		/// <summary>
		/// Joins ancestor titles from the root down, so a "Tech" folder inside "News" with
		/// separator "/" gives "News/Tech".
		/// </summary>
		public string GetFolder( string folderSeperator )
		{
			if( Parent==null )
				return Title;
			else
				return Parent.GetFolder( folderSeperator ) + folderSeperator + Title;
		}
		/// <summary>
		/// A null document or one without a body element yields an empty list rather than null.
		/// </summary>
		public static ArrayList ParseDoc(XmlDocument doc)
		{
			if( doc == null )
				return new ArrayList();

			XmlNode bodyNode = XmlHelper.SelectSingleNode( doc.DocumentElement, "body" );
			if( bodyNode == null)
				return new ArrayList();

			return ParseRecurse( bodyNode, null );
		}
		/// <summary>
		/// Returns null when the outline has no title attribute, which ParseRecurse treats as a
		/// signal to skip this node and all its children.
		/// </summary>
		private static BloglinesOpml ParseNode( XmlNode node, BloglinesOpml parent )
		{
			BloglinesOpml bOpml = new BloglinesOpml();

			XmlAttribute attr = XmlHelper.GetNamedAttribute( node, "title" );
			if( attr == null )
			{
				_log.Debug("NULL BloglinesOpml node: " + node.OuterXml );
				return null;
			}
			bOpml._parent = parent;
			bOpml._title  = attr.Value;

			attr = XmlHelper.GetNamedAttribute( node, "type" );
			if( attr==null )
			{
				bOpml._bloglinesType = EBloglinesType.Folder;
			}
			else if( attr.Value == "rss" )
			{
				// If BloglinesIgnore, BloglinesUnread or BloglinesSubId is absent, or the unread
				// count is not an integer, the exception is logged with the node's XML and
				// rethrown.
				try
				{
					bOpml._bloglinesType = EBloglinesType.Rss;

					attr = XmlHelper.GetNamedAttribute( node, "BloglinesIgnore" );
					// Only the exact value "0" turns notification on; any other value leaves it
					// off.
					if( attr.Value == "0" )
						bOpml._notifyOnNew = true;
					else
						bOpml._notifyOnNew = false;

					attr = XmlHelper.GetNamedAttribute( node, "BloglinesUnread" );
					bOpml._unreadMessages = int.Parse( attr.Value );

					attr = XmlHelper.GetNamedAttribute( node, "BloglinesSubId" );
					bOpml._bloglinesID = attr.Value;
				}
				catch(Exception ex)
				{
					_log.Debug("Exception while parsing Bloglines OPML node: " + node.OuterXml );
					throw ex;
				}
			}
			else
			{
				_log.Debug("Unknown BloglinesOpml node type: " + attr.Value + " in OPML node: " + node.OuterXml);
				throw new Exception("Unhandle bloglines 'type' attribute: " + attr.Value );
			}
			return bOpml;
		}

		private static ArrayList ParseRecurse( XmlNode node, BloglinesOpml parent )
		{
			ArrayList nodes = new ArrayList();
			XmlNode[] outNodes = XmlHelper.SelectNodes( node, "outline");
			if( outNodes == null )
				return nodes;

			foreach( XmlNode childNode in outNodes )
			{
				BloglinesOpml bOpml = ParseNode( childNode, parent );
				if( bOpml != null )
				{
					// The "Subscriptions" check applies only at the top level, so a nested folder
					// with that title is kept.
					if( parent == null && bOpml.Title == "Subscriptions" )
						bOpml = null;
					else
						nodes.Add( bOpml );
					// Passing a null bOpml here makes the children of a dropped "Subscriptions"
					// wrapper become parentless top-level items.
					ArrayList childNodes = ParseRecurse( childNode, bOpml );					
					nodes.AddRange( childNodes );
				}
			}
			return nodes;
		}
		private static GalriNo.Helpers.ILog _log = new GalriNo.Helpers.ILog("GalriNo.InputTypes.Bloglines.BloglinesOpml");
	}

	#endregion
}
