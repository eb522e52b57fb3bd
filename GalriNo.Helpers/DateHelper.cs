/*
 * Turns date strings from varied sources into a DateTime by first rewriting them toward a small
 * set of shapes, then trying a fixed list of exact formats under the en-US culture. Missing, blank
 * or unparseable input never throws; it yields the current UTC time instead.
 */
using System;
using System.Globalization;

namespace GalriNo.Helpers
{
	public class DateHelper
	{
		public static DateTime Parse(string dateStr)
		{
			if(dateStr == null)
			{
				return DateTime.Now.ToUniversalTime();
			}
			if(dateStr.Trim() == "")
			{
				return DateTime.Now.ToUniversalTime();
			}
			try
			{
				// Each replacement includes the leading space, so the offset attaches to the time
				// and fits the zzz formats: "10 Jun 2003 09:41:01 GMT" becomes "10 Jun 2003
				// 09:41:01+00:00".
				dateStr = dateStr.Replace(" GMT","+00:00");
				dateStr = dateStr.Replace(" ATL","-04:00");
				dateStr = dateStr.Replace(" EST","-05:00");
				dateStr = dateStr.Replace(" CST","-06:00");
				dateStr = dateStr.Replace(" MST","-07:00");
				dateStr = dateStr.Replace(" PST","-08:00");
				dateStr = dateStr.Replace(" ALA","-09:00");
				dateStr = dateStr.Replace(" HAW","-10:00");
				dateStr = dateStr.Replace(" EDT","-04:00");
				dateStr = dateStr.Replace(" CDT","-05:00");
				dateStr = dateStr.Replace(" MDT","-06:00");
				dateStr = dateStr.Replace(" PDT","-07:00");
				// An ISO form such as "2003-06-10T09:41:01+00:00" has its T at index 10 swapped
				// for a space, so it matches "yyyy-MM-dd HH:mm:sszzz".
				if( (dateStr.Length > 10) && (dateStr[10] == 'T'))
				{
					dateStr = dateStr.Substring(0,10) + " " + dateStr.Substring(11);
				}
				// A leading day name such as "Tue," is cut off, as none of the formats contain
				// one.
				if( (dateStr.Length > 3) && (dateStr[3] == ','))
				{
					dateStr = dateStr.Substring(4).Trim();
				}
				dateStr = dateStr.Replace("  "," ");
				string[] formats = {
											   "yyyy-MM-dd HH:mm",
											   "yyyy-MM-dd HH:mmz",
											   "yyyy-MM-dd HH:mmzz",
											   "yyyy-MM-dd HH:mmzzz",
											   "yyyy-MM-dd HH:mm:ss",
											   "yyyy-MM-dd HH:mm:ssz",
											   "yyyy-MM-dd HH:mm:sszz",
											   "yyyy-MM-dd HH:mm:sszzz",
											   "yyyy-MM-dd HH:mm:ss.fffzzz",
											   "dd MMM yyyy HH:mm:ss",
											   "dd MMM yyyy HH:mm:sszzz",
											   "dd MMM yyyy HH:mm:ss zzz",
											   "dd MMM yyyy H:mm:sszzz",
											   "d MMM yyyy H:mm:sszzz", 
											   "d MMM yyyy HH:mm:ss",
											   "d MMM yyyy HH:mm:sszzz",
											   "yyyy-MM-dd HH:mm:ss.0000000zzz",
											   "d MMM yyyy HH:mm:ss zzz",
											   "d MMM yyyy HH:mm zzz",
											   "dd MMM yy HH:mm zzz",
											   "d MMM yy HH:mm zzz",
											   "dd MMM yy HH:mm:ss",
											   "yyyy-MM-dd HH:mmZ",
											   "MMMM dd, yyyy",
											   "MMMM d, yyyy",
											   "M/dd/yyyy H:mm:ss tt", 
											   "MM/dd/yyyy H:mm:ss tt",
											   "M/dd/yyyy HH:mm:ss tt", 
											   "MM/dd/yyyy HH:mm:ss tt",
											   "M/d/yyyy H:mm:ss tt",
											   "MM/d/yyyy H:mm:ss tt",
											   "M/d/yyyy HH:mm:ss tt",
											   "MM/d/yyyy HH:mm:ss tt",
											   "MM/dd/yyyy", 
											   "M/dd/yyyy", 
											   "MM/d/yyyy", 
											   "M/d/yyyy",
											   "yyyyMMdd",
											   "yyyyMMddTHH",
											   "yyyyMMddTHHmm",
											   "yyyyMMddTHHmmss",
											   "yyyyMMddTHHmmssZ",
											   "u",
											   "r"
										   };
				IFormatProvider culture = new CultureInfo("en-US");
				// When the matched format carries an offset, ParseExact with DateTimeStyles.None
				// returns the value converted to local time.
				return DateTime.ParseExact(dateStr, formats, culture, DateTimeStyles.None);
			}
			catch
			{
				// Any parse failure is swallowed and reported as the current UTC time.
				return DateTime.Now.ToUniversalTime();
			}
		}
	}
}
