/*
 * Keeps the publish template options and any extra MSBuild text for the session, under a UUID of
 * its own.
 */
using TelleBex.Interfaces;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;

namespace TelleBex.Models.SavedSettings;

/// <summary>
/// Dotnet publish options preserved for the application's session.
/// </summary>
internal class SavedPublishSettings : IUuidHolder
{
    public List<DotnetTemplateOption> PublishOptions { get; set; }

    public string MSBuildOptions { get; set; }

    public Guid UUID { get; set; }

    public SavedPublishSettings()
    {
        UUID = Guid.NewGuid();
        // Starts empty rather than null, so callers can append to it directly.
        MSBuildOptions = string.Empty;
    }
}
