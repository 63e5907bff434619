/*
 * Runtime choices numbered explicitly from 1, so zero matches no member; Other and None use
 * separate high values.
 */
namespace TelleBex.Enums
{
    internal enum RuntimeOptions
    {
        WinX86 = 1,
        WinX64 = 2,
        LinuxX64 = 3,
        OsxX64 = 4,
        WinArm64 = 5,
        LinuxArm64 = 6,
        LinuxMuslX64 = 7,
        OsxArm64 = 8,
        Other = 1291,
        None = 9001
    }
}
