/*
 * Binds a COM object, found by the class GUID, to a .NET type whose methods have no managed body,
 * so the runtime forwards each call to the COM object. Strings go out as BSTRs. Returned objects
 * come back as COM interface pointers wrapped as OEMenuItem, so items and separators are obtained
 * from these create calls.
 */
namespace OEAPI
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The source-interface string is a null-separated list closed by a double null, so here it
    /// names exactly one event interface.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("OEAPI.IOEMenuEvents\0\0"), ClassInterface(ClassInterfaceType.None), Guid("12BAF069-264C-464B-9D58-C83B3781DD4C")]
    public class OEMenuClass : IOEMenu, OEMenu, IOEMenuEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetIndex();
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern OEMenuItem CreateItem([In, MarshalAs(UnmanagedType.BStr)] string name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern OEMenuItem CreateItemBefore([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern OEMenuItem CreateSeparator();
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern OEMenuItem CreateSeparatorBefore([In, MarshalAs(UnmanagedType.BStr)] string before, [In] int subString);
    }
}
