/*
 * A session-kept bag of build choices: template options, extra MSBuild text, whether to go through
 * dotnet msbuild, and a UUID of its own.
 */
using TelleBex.Interfaces;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;

namespace TelleBex.Models.SavedSettings;

/// <summary>
/// Dotnet build options preserved for the application's session.
/// </summary>
internal class SavedBuildSettings : IUuidHolder
{
    /// <summary>
    /// The constructor doesn't set this, so it stays null until assigned.
    /// </summary>
    public List<DotnetTemplateOption> BuildOptions { get; set; }

    public string MSBuildOptions { get; set; }

    public Guid UUID { get; set; }

    public bool UseDotnetMSBuild { get; set; }

    public SavedBuildSettings()
    {
        // A fresh Guid each time; deserialized values overwrite it.
        UUID = Guid.NewGuid();
        MSBuildOptions = string.Empty;
        UseDotnetMSBuild = false;
    }
}
