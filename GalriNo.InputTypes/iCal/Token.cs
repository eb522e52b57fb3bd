using System.Collections;
using System.Text;

namespace GalriNo.InputTypes.iCal
{
    /// <summary>
    /// One unfolded iCalendar content line: NAME;PARAM=value;...:value
    /// </summary>
    public class Token
    {
        private string _name;
        private Hashtable _attributes;
        private string _value;

        private Token(string name, Hashtable attributes, string value)
        {
            _name = name;
            _attributes = attributes;
            _value = value;
        }

        /// <summary>
        /// Property name in upper case, such as DTSTART.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Parameters by upper-case name; quoted values lose their quotes.
        /// </summary>
        public Hashtable Attributes
        {
            get { return _attributes; }
        }

        /// <summary>
        /// The raw value, after the first colon outside quotes.
        /// </summary>
        public string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// The value with the text escapes \\, \; and \, undone; \n is left for the caller.
        /// </summary>
        public string Text
        {
            get
            {
                StringBuilder text = new StringBuilder();
                for (int i = 0; i < _value.Length; i++)
                {
                    char c = _value[i];
                    if (c == '\\' && i + 1 < _value.Length && "\\;,".IndexOf(_value[i + 1]) >= 0)
                    {
                        c = _value[++i];
                    }
                    text.Append(c);
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// Returns null for a line that is no content line (no name or no colon).
        /// </summary>
        public static Token Parse(string line)
        {
            if (line == null)
                return null;

            int colon = -1;
            bool quoted = false;
            for (int i = 0; i < line.Length && colon < 0; i++)
            {
                if (line[i] == '"')
                    quoted = !quoted;
                else if (line[i] == ':' && !quoted)
                    colon = i;
            }
            if (colon < 0)
                return null;

            string[] parts = line.Substring(0, colon).Split(';');
            string name = parts[0].Trim().ToUpper();
            if (name == "")
                return null;

            Hashtable attributes = new Hashtable();
            for (int i = 1; i < parts.Length; i++)
            {
                int equals = parts[i].IndexOf('=');
                if (equals > 0)
                    attributes[parts[i].Substring(0, equals).Trim().ToUpper()] = parts[i].Substring(equals + 1).Trim('"');
            }
            return new Token(name, attributes, line.Substring(colon + 1));
        }
    }
}
