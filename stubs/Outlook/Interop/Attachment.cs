// Stand-in for Outlook's Attachment: the attached file beside its item.
namespace Microsoft.Office.Interop.Outlook
{
	public class Attachment
	{
		private string _fileName;

		internal Attachment(string fileName)
		{
			_fileName = fileName;
		}

		public string FileName
		{
			get { return _fileName; }
		}
	}
}
