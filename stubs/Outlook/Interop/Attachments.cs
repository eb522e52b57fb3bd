// Stand-in for Outlook's Attachments: copies each attached file beside its item.
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
	public class Attachments
	{
		private string _prefix;
		private int _count;

		internal Attachments(string prefix)
		{
			_prefix = prefix;
		}

		public int Count
		{
			get { return _count; }
		}

		public Attachment Add(object Source, object Type, object Position, object DisplayName)
		{
			string fileName = _prefix + " - " + Path.GetFileName((string)DisplayName);
			File.Copy((string)Source, fileName, true);
			_count++;
			return new Attachment(Path.GetFileName(fileName));
		}
	}
}
