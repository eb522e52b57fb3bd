using System;
using System.IO;
using Xunit;

// Window and static settings (Feed.FeedCachePath) are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalriNo.Tests
{
	/// <summary>
	/// Fresh scratch folders for tests.
	/// </summary>
	public static class TestPaths
	{
		public static string NewDirectory()
		{
			string dir = Path.Combine(Path.GetTempPath(), "GalriNoTests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
