/*
 * Declares an empty recurring-event type with only a default constructor.
 */
namespace GalriNo.InputInterface
{
	public class RecurringEventDateTime
	{
		public RecurringEventDateTime()
		{
		}
	}
}
