using System.Windows.Forms;

namespace GalriNo.InputInterface
{
	/// <summary>
	/// Summary description for FeedUpdateForm
	/// </summary>
	public class FeedUpdateForm : Form
	{
		/// <summary>
		/// The feed the dialog holds once it has been closed with OK.
		/// </summary>
		public virtual Feed Feed
		{
			get
			{
				return null;
			}
		}
	}
}
