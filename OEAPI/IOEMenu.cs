/*
 * Declares the COM dual interface through which managed code asks a menu for its index and adds
 * items or separators, either at the end or ahead of an existing entry named by a string. No
 * member has a managed body: the runtime routes each call through COM, passing strings as BSTR and
 * wrapping returned interface pointers as OEMenuItem.
 */
namespace OEAPI
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interface of a menu; slots in the order OEMenuClass declares them.
    /// </summary>
    [ComImport, Guid("E278069C-34AA-4355-BAD4-0E3C9D3149AB"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOEMenu
    {
        /// <summary>
        /// For a ComImport interface, the order of declaration fixes each member's slot, so
        /// inserting, removing or reordering a member sends every later call to the wrong slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetIndex();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEMenuItem CreateItem([In, MarshalAs(UnmanagedType.BStr)] string name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEMenuItem CreateItemBefore([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEMenuItem CreateSeparator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEMenuItem CreateSeparatorBefore([In, MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);
    }
}
