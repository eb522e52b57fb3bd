using System.Windows.Forms;

namespace GalriNo.InputInterface
{
	/// <summary>
	/// Summary description for FeedUpdateForm
	/// </summary>
	public class FeedUpdateForm : Form
	{
	}
}
