/*
 * Defines two plain data holders for newsgroup work: Newsgroup keeps a group name with two integer
 * bounds and sorts by name alone, and ArticleHeader carries the values read from an article's
 * header.
 */
using System;

namespace GalriNo.InputTypes.Nntp
{
	public class Newsgroup: IComparable
	{
		protected string group;
		protected  int low;
		protected  int high;

		public string Group
		{
			get{return this.group;}
			set{this.group=value;}
		}

		public  int Low
		{
			get{return this.low;}
			set{this.low=value;}
		}

		public  int High
		{
			get{return this.high;}
			set{this.high=value;}
		}

		public Newsgroup()
		{
		}

		public Newsgroup(string group, int low, int high)
		{
			this.group = group;
			this.low = low;
			this.high = high;
		}

		/// <summary>
		/// Orders only by Group with the default string comparison, ignoring Low and High; obj must
		/// be a Newsgroup or the cast throws, and a null Group on this instance throws as well.
		/// </summary>
		public int CompareTo(object obj)
		{
			return Group.CompareTo(((Newsgroup) obj).Group);
		}
	}

	public class ArticleHeader
	{
		private string[] referenceIds;
		private string subject;
		private DateTime date;
		private string from;
		private String sender;
		private string postingHost;
		private int lineCount;

		public string[] ReferenceIds
		{
			get{return referenceIds;}
			set{referenceIds=value;}
		}

		public String Subject
		{
			get{return subject;}
			set{subject=value;}
		}

		public DateTime Date
		{
			get{return date;}
			set{date=value;}
		}

		public String From
		{
			get{return from;}
			set{from=value;}
		}

		public String Sender
		{
			get{return sender;}
			set{sender=value;}
		}

		public String PostingHost
		{
			get{return postingHost;}
			set{postingHost=value;}
		}

		public int LineCount
		{
			get{return lineCount;}
			set{lineCount=value;}
		}

		public ArticleHeader()
		{
		}
	}
}
