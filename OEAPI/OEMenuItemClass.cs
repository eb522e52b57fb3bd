/*
 * Wraps a COM object identified by the class GUID, and the runtime forwards every call to the
 * matching COM method. An instance can be placed with Create or CreateBefore, which take a parent
 * index as an int, and removed with Destroy. CreateSubItem and CreateSeparator return new item
 * objects marshaled back as COM interfaces. Int arguments and results cross the boundary unchanged
 * as 32-bit values.
 */
namespace OEAPI
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with a Guid lets new OEMenuItemClass() create the COM object from that class id,
    /// and the _Event interface it implements carries handlers for the single source interface
    /// named in the attribute.
    /// </summary>
    [ComImport, ComSourceInterfaces("OEAPI.IOEMenuItemEvents\0\0"), Guid("12BAF059-264C-464B-9D58-C83B3781DD4C"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class OEMenuItemClass : IOEMenuItem, OEMenuItem, IOEMenuItemEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Create([In] int parentMenuIndex, [In, MarshalAs(UnmanagedType.BStr)] string name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Destroy();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CreateBefore([In] int parentMenuIndex, [In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern OEMenuItem CreateSubItem([In, MarshalAs(UnmanagedType.BStr)] string name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetEnabled([In] int enabled);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern OEMenuItem CreateSeparator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetCheck([In] int check);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetChecked([In] int @checked);
        /// <summary>
        /// IsChecked returns the raw int from the COM call, so callers compare it themselves rather
        /// than receiving a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int IsChecked();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetVisible([In] int visible);
    }
}
