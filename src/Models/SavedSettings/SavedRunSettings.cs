/*
 * Keeps the run template options and the arguments passed to the launched application for the
 * session, under a UUID of its own.
 */
using TelleBex.Interfaces;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;

namespace TelleBex.Models.SavedSettings;

/// <summary>
/// Dotnet run options preserved for the application's session.
/// </summary>
internal class SavedRunSettings : IUuidHolder
{
    public List<DotnetTemplateOption> RunOptions { get; set; }

    public string ApplicationArguments { get; set; }

    public Guid UUID { get; set; }

    public SavedRunSettings()
    {
        UUID = Guid.NewGuid();
        // Starts empty, so an unset value adds no arguments.
        ApplicationArguments = string.Empty;
    }
}
