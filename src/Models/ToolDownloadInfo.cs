using TelleBex.Helpers;

namespace TelleBex.Models;

/// <summary>
/// Model for the dotnet tools download info file.
/// </summary>
internal class ToolDownloadInfo : ChangeNotifier
{
    private string _packageID;
    /// <summary>
    /// Package ID for the tool.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("package-id")]
    public string PackageID
    {
        get => _packageID;
        set
        {
            _packageID = value;
            NotifyPropertyChanged(nameof(PackageID));
        }
    }

    private string _name;
    /// <summary>
    /// A human-readable name (spaces are OK).
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            NotifyPropertyChanged(nameof(Name));
        }
    }

    private string _command;
    /// <summary>
    /// The actual terminal command for the tool. Must be a single word.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("command")]
    public string Command
    {
        get => _command;
        set
        {
            _command = value;
            NotifyPropertyChanged(nameof(Command));
        }
    }

    private string _description;
    /// <summary>
    /// Human-readable description of what the tool does.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("description")]
    public string Description
    {
        get => _description;
        set
        {
            _description = value;
            NotifyPropertyChanged(nameof(Description));
        }
    }

    private string _url;
    /// <summary>
    /// Link to the GitHub/source code/docs.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("url")]
    public string URL
    {
        get => _url;
        set
        {
            _url = value;
            NotifyPropertyChanged(nameof(URL));
        }
    }

    private string _author;
    /// <summary>
    /// Tool author or owner.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("author")]
    public string Author
    {
        get => _author;
        set
        {
            _author = value;
            NotifyPropertyChanged(nameof(Author));
        }
    }

    /// <summary>
    /// Not mapped to a JSON name; this state is set by the application after loading, not read from
    /// the info file.
    /// </summary>
    private bool _isInstalled;
    /// <summary>
    /// Is the tool installed in the current project?
    /// </summary>
    public bool IsInstalled
    {
        get => _isInstalled;
        set
        {
            _isInstalled = value;
            NotifyPropertyChanged(nameof(IsInstalled));
            // InstallUninstallLabel is computed from IsInstalled, so its binding is refreshed
            // here; without this the button text would stay stale after an install or uninstall.
            NotifyPropertyChanged(nameof(InstallUninstallLabel));
        }
    }

    public string InstallUninstallLabel
    {
        get
        {
            // Read-only and derived, so it carries no JSON name and needs no backing field.
            return IsInstalled ? "Uninstall" : "Install";
        }
    }

    /// <summary>
    /// Every string starts empty rather than null, so bindings and comparisons work before the JSON
    /// fields are filled in.
    /// </summary>
    public ToolDownloadInfo()
    {
        PackageID = string.Empty;
        Name = string.Empty;
        Command = string.Empty;
        Description = string.Empty;
        URL = string.Empty;
        Author = string.Empty;
        IsInstalled = false;
    }
}
