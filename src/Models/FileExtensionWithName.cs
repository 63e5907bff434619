namespace TelleBex.Models
{
    /// <summary>
    /// A file extension, without its dot, and the name a file dialog shows for it.
    /// </summary>
    internal class FileExtensionWithName
    {
        public string Extension { get; set; }
        public string Name { get; set; }

        public FileExtensionWithName(string extension, string name)
        {
            Extension = extension;
            Name = name;
        }
    }
}
