// Part of the Outlook stand-in: an item kept as a text file in its folder's directory, named
// after a new number and its subject; its header lines ("Name: value"), a blank line, then its
// body. Its attachments are files beside it, named with the same number.
using System;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
	public abstract class StoreItem
	{
		private string _directory;
		private string _number;
		private Attachments _attachments;

		internal StoreItem(string directory)
		{
			_directory = directory;
			_number = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6);
			_attachments = new Attachments(Path.Combine(directory, _number));
		}

		public string Subject;

		public Attachments Attachments
		{
			get { return _attachments; }
		}

		protected void Write(string kind, string header, string body)
		{
			string name = Subject ?? "";
			foreach (char c in Path.GetInvalidFileNameChars())
			{
				name = name.Replace(c, '_');
			}
			if (name.Length > 60)
			{
				name = name.Substring(0, 60);
			}
			File.WriteAllText(Path.Combine(_directory, _number + " " + name + ".item"), "Kind: " + kind + "\nSubject: " + Subject + "\n" + header + "\n" + body, Encoding.UTF8);
		}
	}
}
