// Stand-in for Outlook's item and attachment enumerations; only the values the add-in uses.
namespace Microsoft.Office.Interop.Outlook
{
	public enum OlItemType
	{
		olAppointmentItem = 1,
		olPostItem = 6
	}

	public enum OlAttachmentType
	{
		olByValue = 1
	}
}
