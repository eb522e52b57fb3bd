/*
 * Declares the COM dual interface of a message window, through which managed code reads and writes
 * the To, Cc and Subject fields and the body, sets the body as plain text or HTML, cancels or
 * triggers sending, and sends keystrokes. It also reaches the window's toolbars, menus and menu
 * items, returning them as OEToolbar, OEMenu and OEMenuItem interface pointers. All members are
 * runtime-implemented COM calls with BSTR strings and int flags, and their declaration order must
 * match the slot order.
 */
namespace OEAPI
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interface of a message window; slots in the order OEMsgWndClass declares them.
    /// </summary>
    [ComImport, Guid("2A53980F-80D1-47D9-A13E-33D3558390ED"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOEMsgWnd
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTo();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetTo([In, MarshalAs(UnmanagedType.BStr)] string address);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCc();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetCc([In, MarshalAs(UnmanagedType.BStr)] string address);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CancelSend();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSubject();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetSubject([In, MarshalAs(UnmanagedType.BStr)] string subject);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetBody();
        /// <summary>
        /// The body's length comes back as its own call, separate from GetBody, which returns the
        /// whole text.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetBodyLength();
        /// <summary>
        /// The body is passed by reference but marked In only, so a caller must supply a variable,
        /// and any change the callee makes is not copied back into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetBody([In, MarshalAs(UnmanagedType.BStr)] ref string body);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetBodyHTML([In, MarshalAs(UnmanagedType.BStr)] ref string body);
        /// <summary>
        /// The tagWNDSTYLE returned here has the same type that IOEToolbar.CreateInMsgWnd accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        tagWNDSTYLE GetWndStyle();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SendMail();
        /// <summary>
        /// All three arguments are plain ints; setForeground is a flag carried as an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SendKey([In] int keyCode, [In] int controlCode, [In] int setForeground);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetID();
        /// <summary>
        /// Toolbars can be fetched by position here or, through the next slot, by an ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEToolbar GetToolbarByIndex([In] int toolbarIdx);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEToolbar GetToolbar([In] int toolbarId);
        /// <summary>
        /// Menus are fetched by an int index, and menu items below by an int ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEMenu GetMenu([In] int menuIdx);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEMenuItem GetMenuItem([In] int itemId);
    }
}
