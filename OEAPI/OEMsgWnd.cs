namespace OEAPI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of a message window: its methods and its events, created as OEMsgWndClass.
    /// </summary>
    [ComImport, Guid("2A53980F-80D1-47D9-A13E-33D3558390ED"), CoClass(typeof(OEMsgWndClass))]
    public interface OEMsgWnd : IOEMsgWnd, IOEMsgWndEvents_Event
    {
    }
}
