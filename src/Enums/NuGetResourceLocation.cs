/*
 * Resource locations, with All first as the zero default value.
 */
namespace TelleBex.Enums
{
    internal enum NuGetResourceLocation
    {
        All,
        GlobalPackages,
        HttpCache,
        Temp,
        PluginsCache
    }
}
