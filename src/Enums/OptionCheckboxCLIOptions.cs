/*
 * Five print modes for a checkbox option, split by true or false; PrintFlagAndOption is the zero
 * default.
 */
namespace TelleBex.Enums
{
    internal enum OptionCheckboxCLIOptions
    {
        PrintFlagAndOption,
        PrintOnlyFlagIfTrue,
        PrintOnlyFlagIfFalse,
        PrintHardcodedTextIfTrue,
        PrintHardcodedTextIfFalse
    }
}
