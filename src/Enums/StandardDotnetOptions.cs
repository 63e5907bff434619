/*
 * Option kinds numbered implicitly from zero in declaration order, with None pinned at its own
 * separate value.
 */
namespace TelleBex.Enums
{
    internal enum StandardDotnetOptions
    {
        Force,
        Interactive,
        NoDependencies,
        NoIncremental,
        NoRestore,
        NoLogo,
        Verbosity,
        VersionSuffix,
        Manifest,
        NoBuild,
        SelfContained,
        NotSelfContained,
        PublishSingleFile,
        PublishTrimmed,
        PublishReadyToRun,
        NugetConfigFile,
        DisableParallel,
        IgnoreFailedSources,
        NoCache,
        PackagesDirectory,
        NugetSource,
        LaunchProfile,
        NoLaunchProfile,
        ForceEvaluate,
        LockFilePath,
        LockedMode,
        UseLockFile,
        /// <summary>
        /// Zero belongs to Force, so a field left at its default reads as Force rather than None.
        /// </summary>
        None = 9999
    }
}
