/*
 * Thirteen entitlement choices, numbered 0 to 12 in declaration order, plus None.
 */
namespace TelleBex.Enums
{
    public enum MacOSEntitlementOptions
    {
        AllowExecutionOfJITCode,
        AllowUnsignedExecutableMemory,
        AllowDYLDEnvironmentVariables,
        DisableLibraryValidation,
        DisableExecutableMemoryProtection,
        DebuggingToolCanAttachToOtherProcessesPorts,
        AudioInputAllowed,
        CameraAllowed,
        LocationServicesAllowed,
        AddressBookAllowed,
        CalendarsAllowed,
        PhotosLibraryAccessAllowed,
        AppleEventsAllowed,
        /// <summary>
        /// None is 9999, so default(MacOSEntitlementOptions) is AllowExecutionOfJITCode, not None.
        /// </summary>
        None = 9999,
    }
}
