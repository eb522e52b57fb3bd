namespace OEAPI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event side of a menu's IOEMenuEvents source interface.
    /// </summary>
    [ComVisible(false)]
    public interface IOEMenuEvents_Event
    {
    }
}
