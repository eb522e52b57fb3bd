/*
 * Window kinds as bit values 1, 2, 4, 8 and 0x10.
 */
namespace OEAPI
{
    public enum tagWNDSTYLE
    {
        /// <summary>
        /// 0x17 is 0x10 + 4 + 2 + 1, which excludes 8.
        /// </summary>
        OE_ALL_MSG_WND = 0x17,
        OE_CURRENT_MSG_WND = 4,
        OE_EMPTY_MSG_WND = 8,
        OE_MSG_DETAIL_WND = 1,
        OE_MSG_INVALID = 0,
        OE_MSG_SEND_WND = 2,
        OE_OTHER_WND = 0x10
    }
}
