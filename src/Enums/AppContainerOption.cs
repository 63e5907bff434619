/*
 * Three container choices, numbered 0 to 2; None is the default.
 */
namespace TelleBex.Enums
{
    internal enum AppContainerOption
    {
        None = 0,
        Zip,
        DMG,
    }
}
