// Stand-in for Office's CommandBarControls: adds buttons to a command bar's row.
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public class CommandBarControls
	{
		private Control _panel;

		internal CommandBarControls(Control panel)
		{
			_panel = panel;
		}

		/// <summary>
		/// Unlike Office, every argument is ignored: this always appends a button.
		/// </summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarButton control = null;
			_panel.Invoke((MethodInvoker)delegate
			{
				Button button = new Button();
				button.AutoSize = true;
				_panel.Controls.Add(button);
				control = new CommandBarButton(button);
			});
			return control;
		}
	}
}
