// Stand-in for Office's CommandBars: the command bars of an explorer window, shown as rows of
// buttons at its top.
namespace Microsoft.Office.Core
{
	public class CommandBars
	{
		private Microsoft.Office.Interop.Outlook.Explorer _explorer;

		internal CommandBars(Microsoft.Office.Interop.Outlook.Explorer explorer)
		{
			_explorer = explorer;
		}

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			CommandBar bar = null;
			_explorer.OnUIThread(delegate { bar = new CommandBar(_explorer.AddBarPanel()); });
			return bar;
		}
	}
}
