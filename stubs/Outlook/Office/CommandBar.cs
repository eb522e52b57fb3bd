// Stand-in for Office's CommandBar: one row of buttons in the explorer window.
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public class CommandBar
	{
		private string _name;
		private CommandBarControls _controls;
		private Control _panel;

		internal CommandBar(string name, Control panel)
		{
			_name = name;
			_panel = panel;
			_controls = new CommandBarControls(panel);
		}

		public string Name
		{
			get { return _name; }
		}

		public CommandBarControls Controls
		{
			get { return _controls; }
		}

		public bool Visible
		{
			get { return _panel.Visible; }
			set { _panel.Invoke((MethodInvoker)delegate { _panel.Visible = value; }); }
		}
	}
}
