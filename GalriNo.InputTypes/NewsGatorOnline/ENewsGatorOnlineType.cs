/*
 * Classifies an item as an RSS feed, a folder, or unknown.
 */
namespace GalriNo.InputTypes.NewsGatorOnline
{
    public enum ENewsGatorOnlineType
    {
        Rss,
        Folder,
        Unknown
    }
}
