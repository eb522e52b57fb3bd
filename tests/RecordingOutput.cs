/*
 * Acts as the output for dialog tests. It records every item it gets and always accepts it, uses a
 * backslash as the folder separator, and calls every folder valid.
 */
using System.Collections.Generic;
using GalriNo.InputInterface;

namespace GalriNo.Tests
{
	/// <summary>
	/// An output that keeps the items it is handed.
	/// </summary>
	public class RecordingOutput : OutputInterface
	{
		public readonly List<FeedItem> Items = new List<FeedItem>();
		public string DefaultFolder = "Feeds";
		public bool Offline;

		public string FolderSeperator
		{
			get { return "\\"; }
		}

		public bool ProcessNewItem(FeedItem item)
		{
			// The lock keeps Items whole when items arrive from more than one thread.
			lock (Items)
			{
				Items.Add(item);
			}
			return true;
		}

		public void SetDefaultFolder(string defaultFolder)
		{
			DefaultFolder = defaultFolder;
		}

		public string GetDefaultFolder()
		{
			return DefaultFolder;
		}

		public bool IsValidFolderForMessages(string folder)
		{
			return true;
		}

		public string PickFolder()
		{
			return null;
		}

		public bool IsOffline()
		{
			return Offline;
		}

		public void Dispose()
		{
		}
	}
}
