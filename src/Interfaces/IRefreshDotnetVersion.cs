/*
 * A contract with a single method, RefreshDotnetVersion, that takes no arguments and returns
 * nothing.
 */
namespace TelleBex.Interfaces
{
    internal interface IRefreshDotnetVersion
    {
        void RefreshDotnetVersion();
    }
}
