using TelleBex.Interfaces;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;

namespace TelleBex.Models.SavedSettings;

/// <summary>
/// Settings in regards to packing into a macOS app.
/// </summary>
internal class SavedMacOSPackingSettings :IUuidHolder
{
    public string OutputName { get; set; }

    public string OutputFolder { get; set; }

    public string ExecutableName { get; set; }

    public string BundleName { get; set; }

    public string BundleDisplayName { get; set; }

    public string BundleIconPath { get; set; }

    public string BundleIdentifier { get; set; }

    public string BundleVersion { get; set; }

    // Standard user-facing item.
    public string BundleShortVersionString { get; set; }

    public bool IsHighResolutionCapable { get; set; }

    public List<InfoPlistKeyValuePair> OtherBundleValues { get; set; }

    public Guid UUID { get; set; }

    /// <summary>
    /// High-resolution capability defaults to true. All strings and OtherBundleValues stay null
    /// until they are set.
    /// </summary>
    public SavedMacOSPackingSettings()
    {
        UUID = Guid.NewGuid();
        IsHighResolutionCapable = true;
    }
}
