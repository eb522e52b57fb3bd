// Stand-in for Outlook's PostItem: a post with an HTML body, filed by Post.
namespace Microsoft.Office.Interop.Outlook
{
	public class PostItem : StoreItem
	{
		internal PostItem(string directory) : base(directory)
		{
		}

		public string HTMLBody;

		public void Post()
		{
			Write("Post", "", HTMLBody);
		}
	}
}
