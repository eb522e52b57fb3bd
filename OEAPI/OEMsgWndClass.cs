/*
 * Exposes a COM object, bound by the class GUID, whose calls read and write To, Cc, Subject and
 * body text as BSTR strings, start or cancel sending, and hand out further COM objects for
 * toolbars, menus and menu items looked up by int index or id. Each method has no managed body,
 * and the runtime marshals the arguments and forwards the call. GetWndStyle returns a tagWNDSTYLE,
 * the same enum that CreateInMsgWnd on the toolbar wrapper takes.
 */
namespace OEAPI
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ComSourceInterfaces("OEAPI.IOEMsgWndEvents\0\0"), Guid("12BAF05C-264C-464B-9D58-C83B3781DD4C"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class OEMsgWndClass : IOEMsgWnd, OEMsgWnd, IOEMsgWndEvents_Event
    {
        /// <summary>
        /// A return marked BStr is converted from a COM BSTR into a managed string, and the
        /// marshaler then releases the native BSTR.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetTo();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetTo([In, MarshalAs(UnmanagedType.BStr)] string address);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetCc();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetCc([In, MarshalAs(UnmanagedType.BStr)] string address);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CancelSend();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetSubject();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSubject([In, MarshalAs(UnmanagedType.BStr)] string subject);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetBody();
        /// <summary>
        /// GetBodyLength returns only an int, so reading it marshals no string across the boundary,
        /// unlike GetBody.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetBodyLength();
        /// <summary>
        /// body goes by reference but is marked In, so the marshaler sends it as a BSTR without
        /// copying any change back into the caller's string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetBody([In, MarshalAs(UnmanagedType.BStr)] ref string body);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetBodyHTML([In, MarshalAs(UnmanagedType.BStr)] ref string body);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern tagWNDSTYLE GetWndStyle();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SendMail();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SendKey([In] int keyCode, [In] int controlCode, [In] int setForeground);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetID();
        /// <summary>
        /// GetToolbarByIndex takes a position and GetToolbar takes an id, and both return the
        /// toolbar as a COM interface pointer wrapped as OEToolbar.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern OEToolbar GetToolbarByIndex([In] int toolbarIdx);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern OEToolbar GetToolbar([In] int toolbarId);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern OEMenu GetMenu([In] int menuIdx);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern OEMenuItem GetMenuItem([In] int itemId);
    }
}
