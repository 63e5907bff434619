/*
 * Holds every choice for packing a build into a macOS app: bundle metadata for the Info.plist,
 * extra files, code signing, notarization, entitlements, container type and folder-move
 * extensions. It only stores values; other code reads them.
 */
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

    public List<AdditionalMacAppFile> FilesToCopyIntoAppBundle { get; set; }

    public bool CodeSignSoftware { get; set; }

    public string CodeSigningIdentity { get; set; }

    public bool NotarizeSoftware { get; set; }

    public string NotarizeUsername { get; set; }

    public string NotarizePassword { get; set; }

    public string NotarizeAscProvider { get; set; }

    public List<CheckboxInput> EntitlementOptions { get; set; }

    /// <summary>
    /// An index into a list held elsewhere, starting at 0.
    /// </summary>
    public int SelectedAppContainerTypeIndex { get; set; }

    public string CustomDMGOutputOption { get; set; }

    public string NotarizationKeychainProfileName { get; set; }

    public bool NotarizationUseNotaryTool { get; set; }

    public string ExtensionsToMoveIntoFrameworksFolder { get; set; }

    public string ExtensionsToMoveIntoResourcesFolder { get; set; }

    public Guid UUID { get; set; }

    /// <summary>
    /// Only UUID and high-resolution support get set here; strings and lists stay null, and
    /// booleans and the index start at false and zero.
    /// </summary>
    public SavedMacOSPackingSettings()
    {
        UUID = Guid.NewGuid();
        IsHighResolutionCapable = true;
    }
}
