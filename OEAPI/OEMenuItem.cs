namespace OEAPI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of a menu item: its methods and its events, created as OEMenuItemClass.
    /// </summary>
    [ComImport, Guid("48C6865D-8430-4CAC-B804-4A63860B875C"), CoClass(typeof(OEMenuItemClass))]
    public interface OEMenuItem : IOEMenuItem, IOEMenuItemEvents_Event
    {
    }
}
