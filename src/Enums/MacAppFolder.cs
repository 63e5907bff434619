/*
 * Four folder choices numbered 0 to 3; MacOS is the default.
 */
namespace TelleBex.Enums
{
    public enum MacAppFolder
    {
        MacOS,
        Resources,
        Frameworks,
        Plugins
    }
}
