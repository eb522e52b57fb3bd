/*
 * Holds an event's start and end times and an all-day flag. DateTime.MaxValue marks a time that
 * has not been set, which IsStartTimeSet and IsEndTimeSet test, and Duration gives the length in
 * whole minutes.
 */
using System;

namespace GalriNo.InputInterface
{
	public class SingleEventDateTime
	{
		#region LocalVariables

		private DateTime _startTime;
		private DateTime _endTime;
		private bool _allDayEvent;

		#endregion //LocalVariables

		#region SingleEventDateTime

		public SingleEventDateTime()
		{
			// MaxValue acts as the "not set" marker, so callers must not store MaxValue as a real
			// time.
			_startTime = DateTime.MaxValue;
			_endTime = DateTime.MaxValue;
		}

		#endregion //SingleEventDateTime

		#region Properties

		public bool IsStartTimeSet
		{
			get
			{
				return _startTime != DateTime.MaxValue;
			}
		}

		public bool IsEndTimeSet
		{
			get
			{
				return _endTime != DateTime.MaxValue;
			}
		}

		public int Duration
		{
			get
			{
				// End minus start, in minutes; with unset values both are MaxValue and it gives 0.
				TimeSpan span = new TimeSpan(EndTime.Ticks - StartTime.Ticks);
				// The cast truncates fractions: 90 minutes 30 seconds gives 90.
				return (int)span.TotalMinutes;
			}
		}

		public DateTime StartTime
		{
			get
			{
				return _startTime;
			}
			set
			{
				_startTime = value;
			}
		}

		public DateTime EndTime
		{
			get
			{
				return _endTime;
			}
			set
			{
				_endTime = value;
			}
		}

		public bool AllDayEvent
		{
			get
			{
				return _allDayEvent;
			}
			set
			{
				_allDayEvent = value;
			}
		}
		#endregion //Properties
	}
}
