using TelleBex.Interfaces;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;

namespace TelleBex.Models.SavedSettings;

/// <summary>
/// Dotnet clean options preserved for the application's session.
/// </summary>
internal class SavedCleanSettings : IUuidHolder
{
    public List<DotnetTemplateOption> CleanOptions { get; set; }

    public Guid UUID { get; set; }

    /// <summary>
    /// CleanOptions stays null until it is assigned or deserialized; only the UUID is set.
    /// </summary>
    public SavedCleanSettings()
    {
        UUID = Guid.NewGuid();
    }
}
