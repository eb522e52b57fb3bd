namespace OEAPI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event side of a message window's IOEMsgWndEvents source interface.
    /// </summary>
    [ComVisible(false)]
    public interface IOEMsgWndEvents_Event
    {
    }
}
