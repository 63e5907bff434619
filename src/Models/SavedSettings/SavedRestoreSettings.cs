using TelleBex.Interfaces;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;

namespace TelleBex.Models.SavedSettings;

/// <summary>
/// Dotnet restore options preserved for the application's session.
/// </summary>
internal class SavedRestoreSettings : IUuidHolder
{
    public List<DotnetTemplateOption> RestoreOptions { get; set; }

    public Guid UUID { get; set; }

    /// <summary>
    /// RestoreOptions stays null until it is assigned or deserialized.
    /// </summary>
    public SavedRestoreSettings()
    {
        UUID = Guid.NewGuid();
    }
}
