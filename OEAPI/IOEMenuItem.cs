/*
 * Declares the COM dual interface for one menu item: reading its ID, creating or destroying it
 * under a parent menu given by an int index, inserting it ahead of a named entry, adding sub-items
 * and separators, and setting enabled, check and visible state. Every member is a
 * runtime-implemented COM call, so flags travel as int rather than bool and strings as BSTR.
 */
namespace OEAPI
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interface of a menu item; slots in the order OEMenuItemClass declares them.
    /// </summary>
    [ComImport, Guid("48C6865D-8430-4CAC-B804-4A63860B875C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOEMenuItem
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Create([In] int parentMenuIndex, [In, MarshalAs(UnmanagedType.BStr)] string name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Destroy();
        /// <summary>
        /// The before string and subString int go in only; nothing comes back from this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CreateBefore([In] int parentMenuIndex, [In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEMenuItem CreateSubItem([In, MarshalAs(UnmanagedType.BStr)] string name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetEnabled([In] int enabled);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEMenuItem CreateSeparator();
        /// <summary>
        /// SetCheck and SetChecked occupy two separate slots; both must stay in this order, because
        /// dropping either shifts IsChecked and SetVisible onto the wrong slots.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetCheck([In] int check);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetChecked([In] int @checked);
        /// <summary>
        /// The checked state comes back as an int, not a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int IsChecked();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetVisible([In] int visible);
    }
}
