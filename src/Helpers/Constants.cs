/*
 * Holds the program's settings as static fields: one API token for each operating system, server
 * and website endpoints, the tool list and NuGet index locations, and the Windows update feed,
 * installer arguments and a DSA public key in XML form. Everything is static and set once, when
 * the class is first used, so two environment variables can redirect the endpoints without a
 * rebuild.
 */
namespace TelleBex.Helpers
{
    class Constants
    {
        /// <summary>
        /// The constructor does nothing, and every member is static, so an instance carries no
        /// state.
        /// </summary>
        public Constants()
        {

        }

        public static string WindowsAuthToken = "YOUR_WINDOWS_API_TOKEN";
        public static string macOSAuthToken = "YOUR_MACOS_API_TOKEN";
        public static string LinuxAuthToken = "YOUR_LINUX_API_TOKEN";
        /// <summary>
        /// TELLEBEX_API_URL and TELLEBEX_TOOL_LIST_URL, when set, point the program at another
        /// server.
        /// </summary>
        public static string BaseAPIUrl = System.Environment.GetEnvironmentVariable("TELLEBEX_API_URL") ?? "https://vendor.example/api/v1";
        public static string BaseWebsiteUrl = "https://vendor.example/";
        /// <summary>
        /// Static initializers run in declaration order, so these endpoints take whatever
        /// BaseAPIUrl holds at that moment. BaseAPIUrl must stay declared above them. Assigning
        /// BaseAPIUrl later does not change these strings.
        /// </summary>
        public static string PostFeedbackURL = BaseAPIUrl + "/submitted-feedbacks";
        public static string CrashURL = BaseAPIUrl + "/crash-reports";
        public static string LicenseCheckURL = BaseAPIUrl + "/licensings/check-license";
        public static string TemporaryLicenseURL = BaseAPIUrl + "/licensings/temporary-license";
        /// <summary>
        /// The environment variable is read only once, when the class is initialized, so changing
        /// it while the program runs has no effect.
        /// </summary>
        public static string BrowsableToolListURL = System.Environment.GetEnvironmentVariable("TELLEBEX_TOOL_LIST_URL") ?? "https://tools-host.example/tmp/test-tools.json";
        /// <summary>
        /// NuGet.org's V3 service index, which the NuGet searches start from; NuGet.Protocol also
        /// reads a folder path here as a feed.
        /// </summary>
        public static string NuGetOrgAPIIndex = "https://api.nuget.org/v3/index.json";
        public static string SuggestToolTemplateURL = "https://github.com/example-org/example-app/";
        public static string WindowsUpdatesURL = "https://vendor.example/download/windows/appcast.xml";
        public static string WindowsInstallerArguments = "/SILENT /SP- /NOCANCEL /SUPPRESSMSGBOXES";
        public static string WindowsDSAPublicKey = "<DSAKeyValue><P>iH2hcr/W/CjMd1pQo3RXncx4EaGhXARlsOfLYzpU7JZQ7FKKNrh4yvwU8OSqz7nNK8IMEVXh/JDYVIQbxQKgjJ/mfJyVmTVk8QETig8/A3DmbPghqzOuWyUCpPnbodCSIKkF2JMgpU3NsALZpu0LiaFRMWZzHEb0FPZyCIcL8rE=</P><Q>m5nU1c4/VPBPFI50dgZx3CUmKcU=</Q><G>G/Sl85GRjeXkkGPfsRzx1t0onm8Fj7XexCbdkOwtoNhoKo8rdAMpxjqc6GM+0isiPBsgFWAy+MHwnWMz/xMBzaRHmVbLZ8iD+Hhj9m9x6fc25GUW9Lf0x2Vxsgyl3E1awSvhTubYXAtErBRWUWV8JPbXEZ+x89FY+csqa0q2K5w=</G><Y>DJ9P/X8nZ1oQi353CM3XOhtDXWMBZBIXzpzY1sSs+DsEafPdSAQ91Uhh36LdLBaV7rTBTWoOVqeF/BwxxmNkfXpDTZHlayD/GEUIRrPLrWCQ8VnH9qt7SDshdS3pVDqobZV6S7UekozXaGnTIEcWj1a2G2WjdBWqVXj8rWuwR1o=</Y><Seed>ewNGp4c9VpOVXMTO0Bfs6htxke8=</Seed><PgenCounter>ArE=</PgenCounter></DSAKeyValue>";
    }
}
