using System;
using System.IO;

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
