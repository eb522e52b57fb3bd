namespace OEAPI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event side of a toolbar's IOEToolbarEvents source interface.
    /// </summary>
    [ComVisible(false)]
    public interface IOEToolbarEvents_Event
    {
    }
}
