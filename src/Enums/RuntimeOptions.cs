namespace TelleBex.Enums
{
    /// <summary>
    /// Other and None have explicit values distinct from the listed runtimes.
    /// </summary>
    internal enum RuntimeOptions
    {
        WinX86 = 1,
        WinX64 = 2,
        LinuxX64 = 3,
        MacOSX64 = 4,
        Other = 1291,
        None = 9001
    }
}
