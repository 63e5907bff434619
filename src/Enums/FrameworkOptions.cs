/*
 * Target framework choices numbered explicitly from 1, so a default zero value matches no member;
 * Other and None use separate high values.
 */
namespace TelleBex.Enums
{
    internal enum FrameworkOptions
    {
        NetCoreApp2dot0 = 1,
        NetCoreApp2dot1 = 2,
        NetCoreApp3dot0 = 3,
        NetCoreApp3dot1 = 4,
        NetStandard2dot0 = 5,
        NetStandard2dot1 = 6,
        Net50 = 7,
        Net60 = 8,
        Net70 = 9,
        Net80 = 10,
        Net90 = 11,
        Other = 9000,
        None = 9001
    }
}
