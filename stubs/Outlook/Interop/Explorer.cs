// Stand-in for Outlook's Explorer: a window that shows the command bars' buttons and a Work
// Offline check box. Calls from other threads reach the window on its own thread.
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	public class Explorer
	{
		private Form _window;
		private CommandBars _commandBars;
		private bool _shown;

		public Explorer(Application application)
		{
			_window = new Form();
			_window.Text = "Outlook";
			_window.ClientSize = new System.Drawing.Size(640, 400);
			_window.Shown += delegate { _shown = true; };
			_window.FormClosed += delegate { _shown = false; };
			CheckBox workOffline = new CheckBox();
			workOffline.Text = "Work Offline";
			workOffline.Dock = DockStyle.Bottom;
			workOffline.CheckedChanged += delegate { application.Session.Offline = workOffline.Checked; };
			_window.Controls.Add(workOffline);
			_commandBars = new CommandBars(this);
			application.SetExplorer(this);
		}

		public CommandBars CommandBars
		{
			get { return _commandBars; }
		}

		internal bool Shown
		{
			get { return _shown; }
		}

		/// <summary>
		/// Shows the window and returns when it is closed.
		/// </summary>
		public void Display()
		{
			System.Windows.Forms.Application.Run(_window);
		}

		internal void OnUIThread(MethodInvoker call)
		{
			_window.Invoke(call);
		}

		internal Control AddBarPanel()
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Top;
			panel.AutoSize = true;
			_window.Controls.Add(panel);
			return panel;
		}
	}
}
