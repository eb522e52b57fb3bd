/*
 * Names transaction codes: message codes are 0x1xx and folder codes are 0x2xx, and 260 is 0x104.
 */
namespace OEAPI
{
    public enum tagOE_DATABASE_TRANSACTION
    {
        OE_TR_DELETE_FOLDER = 0x204,
        OE_TR_DELETE_MESSAGE = 260,
        OE_TR_INSERT_FOLDER = 0x201,
        OE_TR_INSERT_MESSAGE = 0x101
    }
}
