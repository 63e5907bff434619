namespace TelleBex.Models
{
    /// <summary>
    /// A language a template is offered in, as "dotnet new" names it (C#, F#, VB).
    /// </summary>
    class DotnetLanguage
    {
        public string Name { get; set; }
        public bool IsDefault { get; set; }

        /// <summary>
        /// The project file extension for the language, e.g. "csproj" or, with the dot, ".csproj";
        /// empty for a language without one.
        /// </summary>
        public string GetProjectExtension(bool includeDot)
        {
            string extension = Name switch
            {
                "C#" => "csproj",
                "F#" => "fsproj",
                "VB" => "vbproj",
                _ => "",
            };
            return includeDot && extension != "" ? "." + extension : extension;
        }
    }
}
