// Stand-in for Office's CommandBarControl: a control of a command bar, here a window button.
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public class CommandBarControl
	{
		protected Button _button;

		internal CommandBarControl(Button button)
		{
			_button = button;
		}

		public string Caption
		{
			set { _button.Invoke((MethodInvoker)delegate { _button.Text = value; }); }
		}
	}
}
