/*
 * Reads iCalendar text as lines, joins folded continuation lines, and turns each line into a Token
 * kept in one ordered list. GetItems walks that list for VEVENT blocks and hands each block's
 * index range to BuildCalendarItem, which fills a CalendarItem and routes nested VALARM blocks to
 * BuildRemainderItem. Token indexes act as line numbers for every block search. The calendar name
 * is looked up once and cached, and it is the default title and author of every event. Errors such
 * as repeating events or missing times are raised as exceptions that end the whole GetItems call.
 */
using System;
using System.Collections;
using System.IO;
using GalriNo.InputInterface;
using GalriNo.Helpers;
namespace GalriNo.InputTypes.iCal
{
	/// <summary>
	/// Parse iCalendar files, and return as list of CalenderItems
	/// </summary>
	public class ICalParser
	{
     	/// <summary>
     	/// Used only to warn about unknown unit letters in duration strings.
     	/// </summary>
     	private static ILog _log = LogManager.GetLogger("GalriNo.InputTypes.iCal.ICalParser");

        /// <summary>
        /// Parsed tokens in stream order; block searches pass indexes into this list.
        /// </summary>
        ArrayList _tokens;
        /// <summary>
        /// Cache for GetTitle: null means not looked up yet, "" means looked up and no calendar
        /// name was found.
        /// </summary>
        string _title;

        /// <summary>
        /// Besides loading, requires at least one token and a first token named BEGIN whose trimmed
        /// value is exactly VCALENDAR (case-sensitive), otherwise ArgumentException.
        /// </summary>
        public ICalParser(byte[] data)
        {
            _title = null;
            MemoryStream ms = new MemoryStream(data);
            LoadStream(ms);
            ms.Close();
            if (_tokens.Count == 0)
                throw new System.ArgumentException("Failed to load iCalendar: nothing to parse or data does not contain a single valid iCal token");

            Token t = (Token)_tokens[0];
            if (t.Name != "BEGIN" || t.Value.Trim() != "VCALENDAR")
                throw new System.ArgumentException("Invalid iCalendar: first line does not start with 'BEGIN:VCALENDAR'");
        }

        /// <summary>
        /// Unlike the byte constructor this does no validation, and the stream is not closed here,
        /// so the caller still owns it.
        /// </summary>
        public ICalParser(System.IO.Stream s)
        {
            LoadStream(s);
        }

        /// <summary>
        /// Replaces any earlier token list; lines for which Token.Parse returns null are dropped
        /// silently.
        /// </summary>
        void LoadStream(System.IO.Stream s)
        {
            _tokens = new ArrayList();
            ArrayList lines = ReadStream(s);
            for (int i = 0; i < lines.Count; i++)
            {
                Token t = Token.Parse((string)lines[i]);
                if (t != null)
                    _tokens.Add(t);
            }
        }

        /// <summary>
        /// Scans for the first X-WR-CALNAME token; the result, found or not, is cached so later
        /// calls skip the scan.
        /// </summary>
        public string GetTitle()
        {
            if (_title != null)
                return _title;

            for (int i = 0; i < _tokens.Count; i++)
            {
                Token t = (Token)_tokens[i];
                if (t.Name == "X-WR-CALNAME")
                {
                    _title = t.Value;
                    return t.Value;
                }
            }

            _title = "";
            return "";
        }

        /// <summary>
        /// A BEGIN:VEVENT remembers its index and the next END:VEVENT closes the block; a second
        /// BEGIN before an END moves the start, so only the inner range is built, and an END with
        /// no open start is ignored.
        /// </summary>
        public ArrayList GetItems()
        {
            ArrayList items = new ArrayList();

            int vStartLine = -1;
            for (int i = 0; i < _tokens.Count; i++)
            {
                Token t = (Token)_tokens[i];
                if (t.Name == "BEGIN" && t.Value.ToUpper() == "VEVENT")
                {
                    vStartLine = i;
                }
                if (t.Name == "END" && t.Value.ToUpper() == "VEVENT" && vStartLine >= 0)
                {
                    CalendarItem item = this.BuildCalendarItem(vStartLine, i);
                    if (item != null)
                        items.Add(item);
                    vStartLine = -1;
                }
            }

            return items;
        }

        /// <summary>
        /// Searches strictly between startLine and maxSearchLine (exclusive) and returns the first
        /// matching END, without tracking nested blocks of the same name; -1 for a null name or no
        /// match.
        /// </summary>
        int SearchForBlockEnd(int startLine, string blockName, int maxSearchLine)
        {
            if (blockName == null)
                return -1;
            blockName = blockName.ToUpper();
            for (int i = startLine + 1; i < maxSearchLine; i++)
            {
                Token t = (Token)_tokens[i];
                if (t.Name == "END" && t.Value.ToUpper() == blockName)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Only TRIGGER lines matter; with several triggers the last one wins.
        /// </summary>
        void BuildRemainderItem(Remainder remainder, int startLine, int endLine)
        {
            for (int i = startLine + 1; i < endLine; i++)
            {
                Token t = (Token)_tokens[i];
                switch (t.Name)
                {
                    case "TRIGGER":
                        if (t.Attributes.Contains("VALUE"))
                        {
                            string valueType = (string)t.Attributes["VALUE"];
                            if (valueType == "DATE-TIME")
                                throw new System.NotImplementedException("Remainder type: " + valueType);
                        }
                        remainder.IsSet = true;
                        // The sign is dropped, so "-PT15M" and "PT15M" both give 900 seconds
                        // before start.
                        remainder.SecondsBeforeStart = System.Math.Abs(GetDurationSeconds(t.Value));
                        break;
                }
            }
        }

        /// <summary>
        /// Builds one event from the tokens strictly between startLine and endLine; duration stays
        /// -1 until a DURATION token is seen, meaning none was given.
        /// </summary>
        CalendarItem BuildCalendarItem(int startLine, int endLine)
        {
            CalendarItem item = new CalendarItem();
            item.Title = GetTitle();
            item.Author = GetTitle();
            int duration = -1;
            for (int i = startLine + 1; i < endLine; i++)
            {
                Token t = (Token)_tokens[i];

                switch (t.Name)
                {
                    case "DURATION":
                        duration = GetDurationSeconds(t.Value);
                        break;
                    case "DTSTART":
                        item.SingleEventDateTime.StartTime = DateHelper.Parse(t.Value);
                        // A date with no time part, such as 20040816, or one ending in T marks the
                        // event as all day.
                        if (t.Value.IndexOf("T") == -1 || t.Value.EndsWith("T"))
                        {
                            item.SingleEventDateTime.AllDayEvent = true;
                        }
                        break;
                    case "DTEND":
                        item.SingleEventDateTime.EndTime = DateHelper.Parse(t.Value);
                        break;
                    //RRULE:FREQ=DAILY;UNTIL=20040816
                    case "RRULE":
                        // Any RRULE throws, and since GetItems does not catch it, the whole
                        // calendar fails to load.
                        throw new System.NotImplementedException("Repeating event not implemented");
                    case "BEGIN":
                        switch (t.Value.ToUpper())
                        {
                            case "VALARM":
                                {
                                    // The end is searched only inside this event; jumping i to the
                                    // alarm's END keeps alarm lines such as its own DESCRIPTION
                                    // from overwriting the event's.
                                    int valarmLastLine = SearchForBlockEnd(i, "VALARM", endLine);
                                    if (valarmLastLine > -1)
                                    {
                                        BuildRemainderItem(item.Remainder, i, valarmLastLine);
                                        i = valarmLastLine;
                                    }
                                }
                                break;
                        }
                        break;
                    case "DTSTAMP":
                        item.PublicationDate = DateHelper.Parse(t.Value);
                        break;
                    case "SUMMARY":
                        item.Title = t.Text;
                        break;
                    case "DESCRIPTION":
                        item.Description = t.Text;
                        // Turns the two-character escape backslash-n into an HTML line break.
                        item.Description = item.Description.Replace("\\n", "<BR />");
                        break;
                    case "ORGANIZER":
                        item.Author = t.Value;
                        // With a CN attribute a leading "MAILTO:" (any case) is removed and the
                        // author becomes "CN <rest>", e.g. CN=Team with mailto:team gives "Team
                        // <team>".
                        if (t.Attributes.Contains("CN"))
                        {
                            string email = t.Value;
                            if (email.ToUpper().StartsWith("MAILTO:"))
                                email = email.Substring("MAILTO:".Length);
                            item.Author = t.Attributes["CN"] + " <" + email + ">";
                        }
                        break;
                    case "UID":
                        item.Guid = t.Value;
                        break;
                    case "LOCATION":
                        item.Location = t.Text;
                        break;
                }
            }

            if (!item.IsRecurringEvent)
            {
                // A start time is always required; an end can come from DTEND or from DTSTART plus
                // DURATION.
                if (!item.SingleEventDateTime.IsStartTimeSet)
                    throw new System.ArgumentException("No start time set for event: " + item.Title);

                if (!item.SingleEventDateTime.IsEndTimeSet)
                {
                    if (duration < 0)
                        throw new System.ArgumentException("No end time or duration set for event " + item.Title);
                    if (item.SingleEventDateTime.AllDayEvent)
                    {
                        // Rounds up to whole days: 3600 gives (3600+86399)/86400 = 1, so 86400;
                        // exactly 86400 stays 86400; 0 stays 0.
                        duration = ((duration + 86399) / 86400) * 86400;
                    }
                    item.SingleEventDateTime.EndTime = item.SingleEventDateTime.StartTime.AddSeconds(duration);
                }
                else // entend start and end times to encompass the whole day
                    if (item.SingleEventDateTime.StartTime == item.SingleEventDateTime.EndTime && item.SingleEventDateTime.AllDayEvent)
                {
                    // DTSTART and DTEND both 20040816 give an end of 20040817, so the event spans
                    // that day.
                    item.SingleEventDateTime.EndTime = item.SingleEventDateTime.EndTime.AddDays(1);
                }
            }
            return item;
        }

        /// <summary>
        /// Calculates a duration in second with an minimum resolution of 1 second from a string specified in 
        /// a ICal DURATION token.
        /// </summary>
        /// <remarks>
        /// Duration format can be:
        /// P2W               2 weeks, 0 days
        /// P1W2DT1H20M1S     1 week, 2 days, 1 hour, 20 mins and 1 sec
        /// PT45S             45 secs
        /// </remarks>
        static int GetDurationSeconds(string strDuration)
        {
            int sign = 1;
            int seconds = 0;
            string origSpec = strDuration;
            // Null gives -1, which BuildCalendarItem reads as no duration.
            if (strDuration == null)
                return -1;
            strDuration = strDuration.Trim().ToUpper();
            if (strDuration.StartsWith("+"))
            {
                sign = 1;
                strDuration = strDuration.Substring(1);
            }
            else if (strDuration.StartsWith("-"))
            {
                sign = -1;
                strDuration = strDuration.Substring(1);
            }
            if (!strDuration.StartsWith("P"))
                throw new System.ArgumentException("Duration format not valid: " + strDuration);
            strDuration = strDuration.Substring(1);
            // Removing T lets the loop treat date and time units alike, so M always means minutes.
            strDuration = strDuration.Replace("T", "");
            int start = -1;
            // Example: P1W2DT1H20M1S becomes "1W2D1H20M1S" and sums 604800+172800+3600+1200+1 =
            // 782401. A digit run starts a number and the next letter closes it; a letter with no
            // digits before it is skipped.
            for (int i = 0; i < strDuration.Length; i++)
            {
                if (Char.IsDigit(strDuration[i]) && start == -1)
                    start = i;
                if (Char.IsLetter(strDuration[i]) && start >= 0)
                {
                    int val = int.Parse(strDuration.Substring(start, i - start));
                    switch (strDuration[i])
                    {
                        case 'W': //week
                            seconds += val * 60 * 60 * 24 * 7;
                            break;
                        case 'D': //day
                            seconds += val * 60 * 60 * 24;
                            break;
                        case 'H': //hour
                            seconds += val * 60 * 60;
                            break;
                        case 'M': //minute
                            seconds += val * 60;
                            break;
                        case 'S': //second
                            seconds += val;
                            break;
                        default:
                            // Unknown unit letters are logged and their number is discarded, not
                            // added.
                            string msg = string.Format("Unrecognized charater: {0} in ICal DURATION string: {1}", strDuration[i], origSpec);
                            _log.Warn(msg);
                            break;
                    }
                    start = -1;
                }
            }
            return seconds * sign;
        }

    	/// <summary>
    	/// Unfolds iCalendar lines: a line starting with one space or tab loses that one character
    	/// and is appended to the previous line, so "DESCRIPTION:ab" then " cd" becomes
    	/// "DESCRIPTION:abcd".
    	/// </summary>
    	ArrayList ReadStream(System.IO.Stream s)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(s);
            ArrayList lines = new ArrayList();
            string line = sr.ReadLine();

            while (line != null)
            {
                // The first line is never treated as a continuation, even if it starts with white
                // space.
                if (lines.Count > 0)
                {
                    if (line.StartsWith(" ") || line.StartsWith("\t"))
                    {
                        line = line.Substring(1); // trim leading white space.
                        string lastLine = (string)lines[lines.Count - 1];
                        lastLine += line;
                        lines[lines.Count - 1] = lastLine; // append to the last line
                        line = sr.ReadLine();
                        continue;
                    }
                }
                lines.Add(line);
                line = sr.ReadLine();
            }
            return lines;
        }
    }
}
