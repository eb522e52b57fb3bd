namespace OEAPI
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of a toolbar: its methods and its events, created as OEToolbarClass.
    /// </summary>
    [ComImport, Guid("4AF334AC-A4F3-4789-A6DA-7B3A6D3D4BCE"), CoClass(typeof(OEToolbarClass))]
    public interface OEToolbar : IOEToolbar, IOEToolbarEvents_Event
    {
    }
}
