namespace TelleBex.Enums;

/// <summary>
///     Dialog result of a view.
/// </summary>
public enum DialogResult
{
    /// <summary>
    /// Three outcomes; closing without choosing is NoAction, not SecondaryAction.
    /// </summary>
    PrimaryAction, // Like OK, Yes, Create, Save
    SecondaryAction, // Like Cancel, No
    NoAction // Like close button
}
