/*
 * Callback signature taking one string message and returning nothing.
 */
namespace GalriNo.InputTypes.Nntp
{
    public delegate void OnRequestDelegate(string msg);
}
