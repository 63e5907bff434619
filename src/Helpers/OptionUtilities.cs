/*
 * Builds the definitions of standard dotnet command options, each as a checkbox, dropdown, text
 * box or file picker, and restores a value the user saved earlier. Every factory takes the list of
 * saved options, picks the first entry whose StandardOptionType equals its own, and copies that
 * entry's value into a newly built option. When the list is null, empty or holds no match, the
 * option's default is used instead. Each result also carries its command-line flags, an MSBuild
 * property name and, for checkboxes, a CLIOption mode. The factories share no state, so they can
 * be called in any order and any number of times.
 */
namespace TelleBex.Helpers;

using System.Collections.Generic;
using System.Linq;
using TelleBex.Enums;
using TelleBex.Models;
using TelleBex.Models.TemplateOptions;

/// <summary>
/// Holds only static factories, each tied to a different StandardDotnetOptions value, so the
/// saved-list lookup for one option never picks up another option's entry.
/// </summary>
internal class OptionUtilities
{
    /// <summary>
    /// Returns the Force checkbox, off by default. A saved entry of type Force is expected to be a
    /// DotnetTemplateOptionCheckbox, because its Value is read through an as-cast followed by the
    /// null-forgiving operator; the checkbox factories below all read saved values the same way.
    /// </summary>
    public static DotnetTemplateOption Force(List<DotnetTemplateOption> savedOptions)
    {
        // The null-conditional operator turns a null savedOptions into a null result instead of
        // throwing, and an empty list gives null through FirstOrDefault. If two saved entries
        // share the Force type, only the earlier one counts: a list holding Force=true and then
        // Force=false restores true.
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.Force).FirstOrDefault();
        // MSBuildPropertyName is the empty string here, as in most flag-only checkboxes in this
        // class, while Interactive and NoLogo set a dash-prefixed name.
        return new DotnetTemplateOptionCheckbox("Force Resolve Dependencies")
        {
            StandardOptionType = StandardDotnetOptions.Force,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--force"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Forces all dependencies to be resolved even if the last restore was successful. Specifying this flag is the same as deleting the project.assets.json file."
        };
    }

    /// <summary>
    /// Builds the Interactive checkbox, unchecked unless the first saved Interactive entry was
    /// checked.
    /// </summary>
    public static DotnetTemplateOption Interactive(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.Interactive).FirstOrDefault();
        // Along with NoLogo, this is one of only two options here that pair a dash-prefixed
        // MSBuildPropertyName with MSBuildPropertyUsesNoParams = true, marking the MSBuild name as
        // taking no parameter value.
        return new DotnetTemplateOptionCheckbox("Interactive")
        {
            StandardOptionType = StandardDotnetOptions.Interactive,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--interactive"
            },
            MSBuildPropertyName = "-interactive",
            MSBuildPropertyUsesNoParams = true,
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Allows the command to stop and wait for user input or action. For example, to complete authentication."
        };
    }

    /// <summary>
    /// Builds the checkbox for --no-dependencies, restoring the Value of the first saved
    /// NoDependencies entry or false when there is none.
    /// </summary>
    public static DotnetTemplateOption NoDependencies(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NoDependencies).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("No Dependencies")
        {
            StandardOptionType = StandardDotnetOptions.NoDependencies,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--no-dependencies"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Ignores project-to-project (P2P) references and only builds the specified root project."
        };
    }

    /// <summary>
    /// The label "Unsafe for Incremental Build" does not match the flag text. Restoring therefore
    /// depends only on StandardOptionType, so renaming the label leaves saved values intact.
    /// </summary>
    public static DotnetTemplateOption NoIncremental(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NoIncremental).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Unsafe for Incremental Build")
        {
            StandardOptionType = StandardDotnetOptions.NoIncremental,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--no-incremental"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Marks the build as unsafe for incremental build. This flag turns off incremental compilation and forces a clean rebuild of the project's dependency graph."
        };
    }

    /// <summary>
    /// Builds the No Restore checkbox. NoBuild's description mentions this flag, but the two
    /// options are built from separate saved entries and neither factory changes the other's value.
    /// </summary>
    public static DotnetTemplateOption NoRestore(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NoRestore).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("No Restore")
        {
            StandardOptionType = StandardDotnetOptions.NoRestore,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--no-restore"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Don't execute an implicit restore during build."
        };
    }

    /// <summary>
    /// Builds the No Logo checkbox, paired with the parameterless -nologo MSBuild name.
    /// </summary>
    public static DotnetTemplateOption NoLogo(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NoLogo).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("No Logo")
        {
            StandardOptionType = StandardDotnetOptions.NoLogo,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--nologo"
            },
            MSBuildPropertyName = "-nologo",
            MSBuildPropertyUsesNoParams = true,
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Don't display the startup banner or the copyright message."
        };
    }

    /// <summary>
    /// Builds the verbosity dropdown with four levels. The saved selection is restored only when
    /// its key matches one of those levels; otherwise Minimal is selected.
    /// </summary>
    public static DotnetTemplateOption Verbosity(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.Verbosity).FirstOrDefault();

        // Minimal is kept in its own variable because it serves three roles: it is a list entry,
        // the fallback selection and, through its key "m", the DefaultValue.
        DropdownItem defaultItem = new("m", "Minimal");
        // The list order is Quiet, Minimal, Normal, Detailed. The default sits second, not first,
        // so code that assumes the first item is the default would pick Quiet.
        List<DropdownItem> items = new()
        {
            new("q", "Quiet"),
            defaultItem,
            new("n", "Normal"),
            new("d", "Detailed")
        };

        // Starting from Minimal means that a missing saved entry, or one whose key is not in the
        // list, still ends with a valid selection.
        DropdownItem currentValue = defaultItem;
        if (currentOption != null)
        {
            // Compares each item's key with the key of the saved entry's SelectedValue. If the
            // saved entry is not a dropdown or has no selection, the right-hand side is null, no
            // item matches, and Minimal stays selected. For example, a saved "d" selects Detailed,
            // while a saved "diag" matches nothing and leaves Minimal.
            DropdownItem? foundItem = items.Where(x => x.Value == (currentOption as DotnetTemplateOptionDropdown)?.SelectedValue?.Value).FirstOrDefault();
            if (foundItem != null)
            {
                // The selection is taken from the local items list, not from the saved entry, so
                // SelectedValue refers to an item built in this call.
                currentValue = foundItem;
            }
        }

        // DefaultValue holds only the key "m", whereas SelectedValue holds a whole DropdownItem.
        // Flags lists both the short -v and the long --verbosity aliases.
        return new DotnetTemplateOptionDropdown("Verbosity")
        {
            StandardOptionType = StandardDotnetOptions.Verbosity,
            DefaultValue = defaultItem.Value,
            SelectedValue = currentValue,
            Flags = new()
            {
                "-v", "--verbosity"
            },
            MSBuildPropertyName = "-verbosity",
            IsOptional = true,
            Items = new(items),
            Description = "Sets the MSBuild verbosity level."
        };
    }

    /// <summary>
    /// Builds a free-text option for --version-suffix. The empty string serves as default,
    /// watermark and fallback, so an unset suffix and a saved empty suffix end up the same.
    /// </summary>
    public static DotnetTemplateOption VersionSuffix(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.VersionSuffix).FirstOrDefault();
        return new DotnetTemplateOptionText("Version Suffix")
        {
            StandardOptionType = StandardDotnetOptions.VersionSuffix,
            DefaultValue = "",
            Watermark = "",
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionText)!.Value : "",
            Flags = new()
            {
                "--version-suffix"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            Description = "Sets the value of the $(VersionSuffix) property to use when building the project. This only works if the $(Version) property isn't set. Then, $(Version) is set to the $(VersionPrefix) combined with the $(VersionSuffix), separated by a dash."
        };
    }

    /// <summary>
    /// Builds a multi-file picker. Unlike the single-value options, it restores a Values collection
    /// and sets no DefaultValue; with no saved entry, Values becomes a new empty collection.
    /// </summary>
    public static DotnetTemplateOption Manifest(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.Manifest).FirstOrDefault();
        // A saved Manifest entry is expected to be a DotnetTemplateOptionMultipleFiles, since its
        // Values are read through an as-cast with the null-forgiving operator. AllowedExtensions
        // pairs xml and three project-file extensions, each with a display label.
        return new DotnetTemplateOptionMultipleFiles("Manifest File")
        {
            StandardOptionType = StandardDotnetOptions.Manifest,
            Watermark = "",
            Values = currentOption != null ? (currentOption as DotnetTemplateOptionMultipleFiles)!.Values : new(),
            Flags = new()
            {
                "--manifest"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            Description = "Specifies one or more relative paths to target manifest files to use for trimming the set of packages published with the app.",
            AllowedExtensions = new()
            {
                new("xml", "XML files"),
                new("csproj", "C# project files"),
                new("fsproj", "F# project files"),
                new("vbproj", "VB project files")
            }
        };
    }

    /// <summary>
    /// Builds the No Build checkbox. In the description's flag name the hyphens are non-breaking
    /// hyphen characters, so that text differs from the ASCII --no-restore that NoRestore puts in
    /// Flags.
    /// </summary>
    public static DotnetTemplateOption NoBuild(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NoBuild).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("No Build")
        {
            StandardOptionType = StandardDotnetOptions.NoBuild,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--no-build"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Don't build the project before publishing. This implicitly sets the No Restore flag (‑‑no‑restore)."
        };
    }

    /// <summary>
    /// The defaultValue parameter sets both DefaultValue and the fallback Value. For example,
    /// SelfContained(null, true) gives a checked box, while a saved entry holding false still
    /// overrides it and gives false.
    /// </summary>
    public static DotnetTemplateOption SelfContained(List<DotnetTemplateOption> savedOptions, bool defaultValue = false)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.SelfContained).FirstOrDefault();
        // This is the only checkbox here that uses PrintFlagAndOption. Every other checkbox uses
        // PrintOnlyFlagIfTrue or PrintHardcodedTextIfTrue.
        return new DotnetTemplateOptionCheckbox("Self Contained")
        {
            StandardOptionType = StandardDotnetOptions.SelfContained,
            DefaultValue = defaultValue,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : defaultValue,
            Flags = new()
            {
                "--self-contained"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintFlagAndOption,
            Description = "Publishes the .NET Core runtime with your application so the runtime doesn't need to be installed on the target machine. Mutually exclusive with the 'Not Self Contained' option, as this property is automatically true if your property has a runtime specified."
        };
    }


    /// <summary>
    /// Builds the Not Self Contained checkbox. Its saved state is looked up under NotSelfContained,
    /// separately from SelfContained, so each of the two checkboxes restores on its own.
    /// </summary>
    public static DotnetTemplateOption NotSelfContained(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NotSelfContained).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Not Self Contained")
        {
            StandardOptionType = StandardDotnetOptions.NotSelfContained,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--no-self-contained"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Publish your application as a framework dependent application without the .NET Core runtime. A supported .NET Core runtime must be installed to run your application. Mutually exclusive with the 'Self Contained' option"
        };
    }

    /// <summary>
    /// Builds an MSBuild-property checkbox. Flags, MSBuildPropertyName and HardcodedOutputText all
    /// name PublishSingleFile, and the CLIOption mode selects the fixed text
    /// /p:PublishSingleFile=true.
    /// </summary>
    public static DotnetTemplateOption PublishSingleFile(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.PublishSingleFile).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Output Single File")
        {
            StandardOptionType = StandardDotnetOptions.PublishSingleFile,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "/p:PublishSingleFile"
            },
            MSBuildPropertyName = "PublishSingleFile",
            IsOptional = true,
            HardcodedOutputText = "/p:PublishSingleFile=true",
            CLIOption = OptionCheckboxCLIOptions.PrintHardcodedTextIfTrue,
            Description = "Publish your application as a single executable file."
        };
    }

    /// <summary>
    /// Follows the same pattern as PublishSingleFile, with PublishTrimmed used in the flag, the
    /// property name and the fixed output text.
    /// </summary>
    public static DotnetTemplateOption PublishTrimmed(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.PublishTrimmed).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Trim Output")
        {
            StandardOptionType = StandardDotnetOptions.PublishTrimmed,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "/p:PublishTrimmed"
            },
            MSBuildPropertyName = "PublishTrimmed",
            IsOptional = true,
            HardcodedOutputText = "/p:PublishTrimmed=true",
            CLIOption = OptionCheckboxCLIOptions.PrintHardcodedTextIfTrue,
            Description = "Trim unused libraries from the output."
        };
    }

    /// <summary>
    /// Same pattern again. Flags, MSBuildPropertyName and HardcodedOutputText are set separately,
    /// so a change to one of these three options has to keep all three naming the same property.
    /// </summary>
    public static DotnetTemplateOption PublishReadyToRun(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.PublishReadyToRun).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Enable ReadyToRun (R2R)")
        {
            StandardOptionType = StandardDotnetOptions.PublishReadyToRun,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "/p:PublishReadyToRun"
            },
            MSBuildPropertyName = "PublishReadyToRun",
            IsOptional = true,
            HardcodedOutputText = "/p:PublishReadyToRun=true",
            CLIOption = OptionCheckboxCLIOptions.PrintHardcodedTextIfTrue,
            Description = "R2R binaries improve startup performance by reducing the amount of work the just-in-time (JIT) compiler needs to do as your application loads."
        };
    }

    /// <summary>
    /// Builds a single-file picker for --configfile, limited to .config files. A saved entry is
    /// expected to be a DotnetTemplateOptionSingleFile, and the empty string is both default and
    /// fallback.
    /// </summary>
    public static DotnetTemplateOption NugetConfigFile(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NugetConfigFile).FirstOrDefault();
        return new DotnetTemplateOptionSingleFile("NuGet Config for Restore")
        {
            StandardOptionType = StandardDotnetOptions.NugetConfigFile,
            DefaultValue = "",
            Watermark = "",
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionSingleFile)!.Value : "",
            Flags = new()
            {
                "--configfile"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            Description = "Relative path to nuget.config from project",
            AllowedExtensions = new()
            {
                new("config", "Nuget Config Files")
            }
        };
    }

    /// <summary>
    /// Builds a flag-only restore checkbox for --disable-parallel, unchecked unless the first saved
    /// DisableParallel entry was checked.
    /// </summary>
    public static DotnetTemplateOption DisableParallel(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.DisableParallel).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Disable Parallel Restore")
        {
            StandardOptionType = StandardDotnetOptions.DisableParallel,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--disable-parallel"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Disables restoring multiple projects in parallel."
        };
    }

    /// <summary>
    /// Builds the checkbox for --ignore-failed-sources, restored from the first saved
    /// IgnoreFailedSources entry or false.
    /// </summary>
    public static DotnetTemplateOption IgnoreFailedSources(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.IgnoreFailedSources).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Ignore Failed Sources on Restore")
        {
            StandardOptionType = StandardDotnetOptions.IgnoreFailedSources,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--ignore-failed-sources"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Only warn about failed sources if there are packages meeting the version requirement."
        };
    }

    /// <summary>
    /// Builds the checkbox for --no-cache, restored from the first saved NoCache entry or false.
    /// </summary>
    public static DotnetTemplateOption NoCache(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NoCache).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Disable Restore Caching")
        {
            StandardOptionType = StandardDotnetOptions.NoCache,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--no-cache"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Specifies not caching packages and HTTP requests."
        };
    }

    /// <summary>
    /// Builds a text option that may be given more than once. AllowsMultipleTimes is set and
    /// SeparatorString is "||", the separator the description asks users to type, so "feedA||feedB"
    /// holds two sources. Flags lists both the -s and the --source aliases.
    /// </summary>
    public static DotnetTemplateOption NugetPackageSource(List<DotnetTemplateOption> savedOptions)
    {
        // The lookup key is StandardDotnetOptions.NugetSource, not a value named after this
        // method, so only saved entries carrying NugetSource are restored here.
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NugetSource).FirstOrDefault();
        return new DotnetTemplateOptionText("NuGet Package Source for Restore")
        {
            StandardOptionType = StandardDotnetOptions.NugetSource,
            DefaultValue = "",
            Watermark = "",
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionText)!.Value : "",
            Flags = new()
            {
                "-s", "--source"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            AllowsMultipleTimes = true,
            SeparatorString = "||",
            Description = "Specifies a NuGet package source to use during the restore operation. This setting overrides all of the sources specified in the nuget.config files. Multiple sources can be provided by specifying this option multiple times. Separate each package source with two pipe characters (||)."
        };
    }

    /// <summary>
    /// Builds a free-text option for --launch-profile with an empty default. It is restored
    /// independently of NoLaunchProfile, so both can come back set.
    /// </summary>
    public static DotnetTemplateOption LaunchProfile(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.LaunchProfile).FirstOrDefault();
        return new DotnetTemplateOptionText("Launch Profile")
        {
            StandardOptionType = StandardDotnetOptions.LaunchProfile,
            DefaultValue = "",
            Watermark = "",
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionText)!.Value : "",
            Flags = new()
            {
                "--launch-profile"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            Description = "The name of the launch profile (if any) to use when launching the application. Launch profiles are defined in the launchSettings.json file and are typically called Development, Staging, and Production."
        };
    }

    /// <summary>
    /// Builds the checkbox for --no-launch-profile, restored from the first saved NoLaunchProfile
    /// entry or false.
    /// </summary>
    public static DotnetTemplateOption NoLaunchProfile(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.NoLaunchProfile).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("No Launch Profile")
        {
            StandardOptionType = StandardDotnetOptions.NoLaunchProfile,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--no-launch-profile"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Doesn't try to use launchSettings.json to configure the application."
        };
    }

    /// <summary>
    /// Builds the checkbox for --force-evaluate, restored from the first saved ForceEvaluate entry
    /// or false.
    /// </summary>
    public static DotnetTemplateOption ForceEvaluate(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.ForceEvaluate).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Force Evaluate")
        {
            StandardOptionType = StandardDotnetOptions.ForceEvaluate,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--force-evaluate"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Forces restore to reevaluate all dependencies even if a lock file already exists."
        };
    }

    /// <summary>
    /// Builds a single-file picker for --lock-file-path, limited to .json files. The doubled
    /// backslash in the description is a C# escape, so the text shows a single backslash.
    /// </summary>
    public static DotnetTemplateOption LockFilePath(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.LockFilePath).FirstOrDefault();
        return new DotnetTemplateOptionSingleFile("Lock File Path")
        {
            StandardOptionType = StandardDotnetOptions.LockFilePath,
            DefaultValue = "",
            Watermark = "",
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionSingleFile)!.Value : "",
            Flags = new()
            {
                "--lock-file-path"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            Description = "Output location where project lock file is written. By default, this is PROJECT_ROOT\\packages.lock.json.",
            AllowedExtensions = new()
            {
                new("json", "Project Lock Files")
            }
        };
    }

    /// <summary>
    /// Builds the checkbox for --locked-mode, restored from the first saved LockedMode entry or
    /// false.
    /// </summary>
    public static DotnetTemplateOption LockedMode(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.LockedMode).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Locked Mode")
        {
            StandardOptionType = StandardDotnetOptions.LockedMode,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--locked-mode"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Don't allow updating project lock file."
        };
    }

    /// <summary>
    /// Builds the checkbox for --use-lockfile. Note that this flag has no hyphen inside "lockfile",
    /// unlike --lock-file-path above.
    /// </summary>
    public static DotnetTemplateOption UseLockFile(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.UseLockFile).FirstOrDefault();
        return new DotnetTemplateOptionCheckbox("Use Lock File")
        {
            StandardOptionType = StandardDotnetOptions.UseLockFile,
            DefaultValue = false,
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionCheckbox)!.Value : false,
            Flags = new()
            {
                "--use-lockfile"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            CLIOption = OptionCheckboxCLIOptions.PrintOnlyFlagIfTrue,
            Description = "Enables project lock file to be generated and used with restore."
        };
    }

    /// <summary>
    /// Builds a folder picker by reusing DotnetTemplateOptionSingleFile with IsFolderSelection =
    /// true. Unlike the other single-file options, it sets no Watermark and no AllowedExtensions.
    /// It restores the saved path string or falls back to empty.
    /// </summary>
    public static DotnetTemplateOption PackagesDirectory(List<DotnetTemplateOption> savedOptions)
    {
        DotnetTemplateOption? currentOption = savedOptions?.Where(x => x.StandardOptionType == StandardDotnetOptions.PackagesDirectory).FirstOrDefault();
        return new DotnetTemplateOptionSingleFile("Restored Packages Directory")
        {
            StandardOptionType = StandardDotnetOptions.PackagesDirectory,
            DefaultValue = "",
            Value = currentOption != null ? (currentOption as DotnetTemplateOptionSingleFile)!.Value : "",
            Flags = new()
            {
                "--packages"
            },
            MSBuildPropertyName = "",
            IsOptional = true,
            IsFolderSelection = true,
            Description = "Specifies the directory for restored packages."
        };
    }
}
