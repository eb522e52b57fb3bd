// Stand-in for Outlook's Attachments: copies each attached file beside its item.
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
	public class Attachments
	{
		private string _prefix;

		internal Attachments(string prefix)
		{
			_prefix = prefix;
		}

		public void Add(object Source, object Type, object Position, object DisplayName)
		{
			File.Copy((string)Source, _prefix + " - " + Path.GetFileName((string)DisplayName), true);
		}
	}
}
