/*
 * Holds a set flag and a lead time in seconds, which are off and zero by default, and reports that
 * lead time rounded up to whole minutes.
 */
namespace GalriNo.InputInterface
{
	public class Remainder
	{
		#region LocalVariables

		private bool _isSet;
		private int _secondsBeforeStart;

		#endregion //LocalVariables

		#region Remainder

		public Remainder()
		{
			_isSet = false;
			_secondsBeforeStart = 0;
		}

		#endregion //Remainder

		#region Properties

		public bool IsSet
		{
			get
			{
				return _isSet;
			}
			set
			{
				_isSet = value;
			}
		}

		public int SecondsBeforeStart
		{
			get
			{
				return _secondsBeforeStart;
			}
			set
			{
				_secondsBeforeStart = value;
			}
		}

		public int MinutesBeforeStart
		{
			get
			{
				// Adding 59 before integer division rounds up: 0 gives 0, 1 to 60 give 1, and 61
				// gives 2.
				return (_secondsBeforeStart + 59) / 60;
			}
		}

		#endregion //Properties
	}
}
