/*
 * Declares the COM dual interface of a toolbar. Managed code creates the toolbar either plainly or
 * inside a message window of a given style, shows it or destroys it, adds buttons and separators,
 * and reads buttons by ID or by position. It also walks the button IDs with a first/next pair and
 * sets the button size, the number of text rows and tooltips. Every member is a
 * runtime-implemented COM call; flags go as int, bitmap paths and names as BSTR.
 */
namespace OEAPI
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interface of a toolbar; slots in the order OEToolbarClass declares them.
    /// </summary>
    [ComImport, Guid("4AF334AC-A4F3-4789-A6DA-7B3A6D3D4BCE"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOEToolbar
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetShown([In] int show);
        /// <summary>
        /// The two bitmap arguments go across as BSTR strings, one for the normal image and one for
        /// mouse-over.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEButton CreateButton([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string bmpNormal, [In, MarshalAs(UnmanagedType.BStr)] string bmpMouseOver);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEButton CreateSeparator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Create([In] int oeapiId);
        /// <summary>
        /// wndStyle has the tagWNDSTYLE type returned by IOEMsgWnd.GetWndStyle, so a message
        /// window's style can be passed straight in.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CreateInMsgWnd([In] tagWNDSTYLE wndStyle, [In] int oeapiId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Destroy();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetLargeButtons([In] int largeBtns);
        /// <summary>
        /// GetNextButtonID takes no argument, so the walk's position is kept on the COM side
        /// between calls; GetFirstButtonID has to start each walk.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetFirstButtonID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetNextButtonID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEButton GetButton([In] int buttonId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OEButton GetButtonByIndex([In] int index);
        /// <summary>
        /// The handle comes back as a 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int GetHandle();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetMaxTextRows([In] int rows);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void EnableTooltips([In] int bEnable);
    }
}
