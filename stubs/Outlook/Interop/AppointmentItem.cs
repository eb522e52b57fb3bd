// Stand-in for Outlook's AppointmentItem: an appointment, filed by Save.
using System;
using System.Globalization;

namespace Microsoft.Office.Interop.Outlook
{
	public class AppointmentItem : StoreItem
	{
		internal AppointmentItem(string directory) : base(directory)
		{
		}

		public string Body;
		public DateTime Start;
		public DateTime End;
		public bool AllDayEvent;
		public string Location;
		public bool ReminderSet;
		public int ReminderMinutesBeforeStart;

		/// <summary>
		/// Unlike Outlook, Save here only passes a text summary to Write.
		/// </summary>
		public void Save()
		{
			string header = string.Format(CultureInfo.InvariantCulture, "Start: {0:s}\nEnd: {1:s}\nAllDayEvent: {2}\nLocation: {3}\nReminder: {4}\n", Start, End, AllDayEvent, Location, ReminderSet ? ReminderMinutesBeforeStart + " minutes" : "none");
			Write("Appointment", header, Body);
		}
	}
}
