/*
 * Eight workload command kinds, numbered 0 to 7 in declaration order.
 */
namespace TelleBex.Enums
{
    internal enum WorkloadCmdType
    {
        Install,
        Repair,
        Uninstall,
        Update,
        UpdateManifests,
        Restore,
        Info,
        History,
    }
}
