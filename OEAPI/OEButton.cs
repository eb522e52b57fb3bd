namespace OEAPI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interface of a toolbar button, as the toolbar's methods return it.
    /// </summary>
    [ComImport, Guid("AD65FD2C-168D-4806-8731-70223185B707"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface OEButton
    {
    }
}
