// Stand-in for the Office command bar enumerations; only the values the add-in uses.
namespace Microsoft.Office.Core
{
	public enum MsoControlType
	{
		msoControlButton = 1
	}

	public enum MsoBarPosition
	{
		msoBarTop = 1
	}
}
