// Stand-in for Outlook's Items: the item files of a folder's directory.
namespace Microsoft.Office.Interop.Outlook
{
	public class Items
	{
		private MAPIFolder _folder;

		internal Items(MAPIFolder folder)
		{
			_folder = folder;
		}

		/// <summary>
		/// A new post or appointment, written to the folder when it is posted or saved.
		/// </summary>
		public object Add(object Type)
		{
			if ((OlItemType)Type == OlItemType.olAppointmentItem)
			{
				return new AppointmentItem(_folder.Directory);
			}
			return new PostItem(_folder.Directory);
		}
	}
}
