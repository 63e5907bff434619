/*
 * Contract for an object that can close its view on request.
 */
namespace TelleBex.Interfaces;

internal interface IViewCloser
{
    void CloseView();
}
