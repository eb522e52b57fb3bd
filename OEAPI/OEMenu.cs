namespace OEAPI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of a menu: its methods and its events, created as OEMenuClass.
    /// </summary>
    [ComImport, Guid("E278069C-34AA-4355-BAD4-0E3C9D3149AB"), CoClass(typeof(OEMenuClass))]
    public interface OEMenu : IOEMenu, IOEMenuEvents_Event
    {
    }
}
