/*
 * Fixed numeric discriminators, each set explicitly, so their values stay the same if members are
 * reordered or added.
 */
namespace TelleBex.Enums
{
    internal enum JsonDiscriminators
    {
        DotnetTemplateOptionCheckbox = 100,
        DotnetTemplateOptionDropdown = 101,
        DotnetTemplateOptionText = 102,
        DotnetTemplateOptionSingleFile = 103,
        DotnetTemplateOptionMultipleFiles = 104,
        DotnetTemplateOptionBoolean = 105,
    }
}
