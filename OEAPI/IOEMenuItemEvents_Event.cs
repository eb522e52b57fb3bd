namespace OEAPI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event side of a menu item's IOEMenuItemEvents source interface.
    /// </summary>
    [ComVisible(false)]
    public interface IOEMenuItemEvents_Event
    {
    }
}
