/*
 * Checks that the feed cache keeps recently seen entries across a save and a load, and that the
 * feed table's columns take their names from resources.
 */
using System;
using System.Data;
using System.IO;
using GalriNo.InputInterface;
using Xunit;

namespace GalriNo.Tests
{
	public class InputInterfaceTests
	{
		[Fact]
		public void FeedCacheSurvivesSaveAndLoad()
		{
			string dir = TestPaths.NewDirectory();
			string file = Path.Combine(dir, "cache.xml");
			FeedCache cache = new FeedCache();
			cache.Add("item-1");
			cache.Add("seen-10-days-ago");
			cache.Add("seen-40-days-ago");
			((FeedCacheItem)cache.m_items[1]).m_dLastBuildTime = DateTime.Now.AddDays(-10);
			((FeedCacheItem)cache.m_items[2]).m_dLastBuildTime = DateTime.Now.AddDays(-40);
			// The second and third entries are aged to 10 and 40 days by index, which relies on
			// Add keeping insertion order. Save is also given a backup file name.
			cache.Save(dir, file, file + ".bak");

			// Entries unseen for more than 30 days are dropped when the cache is saved.
			FeedCache loaded = FeedCache.Load(file);
			Assert.True(loaded.Exists("item-1"));
			Assert.True(loaded.Exists("seen-10-days-ago"));
			Assert.False(loaded.Exists("seen-40-days-ago"));
		}

		[Fact]
		public void DataTableSkeletonTakesColumnNamesFromResources()
		{
			DataTable table = Feed.BuildDataTableSkeleton();
			string[] names = new string[table.Columns.Count];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = table.Columns[i].ColumnName;
			}
			Assert.Equal(new[] { "ID", "Enabled", "Last Refresh", "Title", "Link", "Folder", "Refresh Interval" }, names);
			// ColumnName_Enabled must match the name the skeleton gave its column.
			Assert.Equal("Enabled", Feed.ColumnName_Enabled);
		}
	}
}
