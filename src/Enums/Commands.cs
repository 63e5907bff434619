/*
 * Internal set of command kinds, numbered implicitly from zero in declaration order, so reordering
 * members changes their values.
 */
namespace TelleBex.Enums
{
    internal enum Commands
    {
        New,
        Restore,
        Build,
        Publish,
        Run,
        Test,
        VSTest,
        Pack,
        Migrate,
        Clean,
        Sln,
        Help,
        Store
    }
}
