/*
 * Wraps a COM object reached through the class GUID, with every call forwarded by the runtime. A
 * toolbar is placed with Create, which takes an int id, or CreateInMsgWnd, which takes a
 * tagWNDSTYLE and an id, and it is removed with Destroy. Buttons come back from CreateButton and
 * CreateSeparator as OEButton interfaces. GetNextButtonID takes no argument, so whatever it
 * advances from is kept inside the COM object rather than passed by the caller.
 */
namespace OEAPI
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid lets new OEToolbarClass() create the COM object, and
    /// ClassInterfaceType.None means it exposes only the interfaces it lists.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("12BAF045-264C-464B-9D58-C83B3781DD4C"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("OEAPI.IOEToolbarEvents\0\0")]
    public class OEToolbarClass : IOEToolbar, OEToolbar, IOEToolbarEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetShown([In] int show);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern OEButton CreateButton([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string bmpNormal, [In, MarshalAs(UnmanagedType.BStr)] string bmpMouseOver);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern OEButton CreateSeparator();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Create([In] int oeapiId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CreateInMsgWnd([In] tagWNDSTYLE wndStyle, [In] int oeapiId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Destroy();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetLargeButtons([In] int largeBtns);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetFirstButtonID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetNextButtonID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern OEButton GetButton([In] int buttonId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern OEButton GetButtonByIndex([In] int index);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern int GetHandle();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetMaxTextRows([In] int rows);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void EnableTooltips([In] int bEnable);
    }
}
