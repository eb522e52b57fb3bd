// Stand-in for Office's CommandBar: one row of buttons in the explorer window.
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public class CommandBar
	{
		private CommandBarControls _controls;
		private Control _panel;

		internal CommandBar(Control panel)
		{
			_panel = panel;
			_controls = new CommandBarControls(panel);
		}

		public CommandBarControls Controls
		{
			get { return _controls; }
		}

		public bool Visible
		{
			set { _panel.Invoke((MethodInvoker)delegate { _panel.Visible = value; }); }
		}
	}
}
