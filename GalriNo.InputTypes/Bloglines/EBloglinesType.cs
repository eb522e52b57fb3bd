/*
 * Classifies an item as an RSS feed, a folder, or unknown.
 */
namespace GalriNo.InputTypes.Bloglines
{
    public enum EBloglinesType
    {
        Rss,
        Folder,
        Unknown
    }
}
