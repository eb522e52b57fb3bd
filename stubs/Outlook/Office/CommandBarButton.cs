// Stand-in for Office's CommandBarButton: raises Click when its window button is clicked.
using System;
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	public class CommandBarButton : CommandBarControl
	{
		internal CommandBarButton(Button button) : base(button)
		{
			button.Click += delegate(object sender, EventArgs e)
			{
				bool cancelDefault = false;
				if (Click != null)
				{
					Click(this, ref cancelDefault);
				}
			};
		}

		public event _CommandBarButtonEvents_ClickEventHandler Click;
	}
}
