using System.Xml;

namespace GalriNo.InputTypes.Rss
{
	/// <summary>
	/// Parser for Atom 0.3, which names its entry dates issued, modified and created
	/// </summary>
	public class Atom03Parser : Atom1Parser
	{
		protected override string GetEntryDate(XmlNode entry)
		{
			string date = GetChildString(entry, "issued");
			if (date == null)
			{
				date = GetChildString(entry, "modified");
			}
			if (date == null)
			{
				date = GetChildString(entry, "created");
			}
			return date;
		}
	}
}
