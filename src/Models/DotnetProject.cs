/*
 * Keeps a project's path and, for a solution, a list of child projects that LoadSubprojects fills
 * by running "dotnet sln list" through CommandRunner. Profiles are read lazily by LoadProfiles and
 * written by SaveProfiles to a per-project file located by Utilities. Collections are changed in
 * place and sorted with Move, so views bound to them keep the same instances.
 * GetConfigurationsInSolution reads configurations and platforms straight from a .sln or .slnx
 * file without running a command.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models.Commands;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace TelleBex.Models;

/// <summary>
/// A project or solution file the user works with, with its profiles and, for a solution, its
/// projects. FilePath, IsSubproject, Subprojects and UUID are saved in the project list; the
/// profiles are saved in their own file.
/// </summary>
internal class DotnetProject : ChangeNotifier, IUuidHolder
{
    private string _filePath;
    private Guid _uuid;
    private bool _isSubproject;
    private ObservableCollection<DotnetProject> _subprojects;
    /// <summary>
    /// Set on the first LoadProfiles call, so later calls keep the in-memory list, including
    /// unsaved edits.
    /// </summary>
    private bool _hasLoadedProfiles;

    public DotnetProject()
    {
        // A new project gets a fresh UUID; when the project list is deserialized, the saved UUID
        // replaces it through the setter.
        UUID = Guid.NewGuid();
        Subprojects = new ObservableCollection<DotnetProject>();
        Profiles = new ObservableCollection<ProjectProfile>();
    }

    public DotnetProject(string filePath) : this()
    {
        FilePath = filePath;
    }

    public string FilePath
    {
        get => _filePath;
        set
        {
            _filePath = value;
            // Name and DoesNotExistOnDisk depend on FilePath, so they are raised with it.
            NotifyPropertyChanged(nameof(FilePath));
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(DoesNotExistOnDisk));
        }
    }

    public Guid UUID
    {
        get => _uuid;
        set
        {
            _uuid = value;
            NotifyPropertyChanged(nameof(UUID));
        }
    }

    public bool IsSubproject
    {
        get => _isSubproject;
        set
        {
            _isSubproject = value;
            NotifyPropertyChanged(nameof(IsSubproject));
        }
    }

    public ObservableCollection<DotnetProject> Subprojects
    {
        get => _subprojects;
        set
        {
            _subprojects = value;
            // Only replacing the collection raises HasSubprojects here; adding to it doesn't, so
            // LoadSubprojects raises it itself.
            NotifyPropertyChanged(nameof(Subprojects));
            NotifyPropertyChanged(nameof(HasSubprojects));
        }
    }

    /// <summary>
    /// The solution holding this project; not saved, the project list restores it when it loads.
    /// </summary>
    [JsonIgnore]
    public DotnetProject Parent { get; set; }

    [JsonIgnore]
    public ObservableCollection<ProjectProfile> Profiles { get; }

    [JsonIgnore]
    public string Name => Path.GetFileNameWithoutExtension(FilePath);

    /// <summary>
    /// A .sln, or the .slnx that newer SDKs write.
    /// </summary>
    [JsonIgnore]
    public bool IsSolution
    {
        get
        {
            string extension = Path.GetExtension(FilePath ?? "").ToLowerInvariant();
            return extension == ".sln" || extension == ".slnx";
        }
    }

    [JsonIgnore]
    public bool HasSubprojects => Subprojects != null && Subprojects.Count > 0;

    /// <summary>
    /// Checks the disk on every read, but is only re-raised when FilePath changes.
    /// </summary>
    [JsonIgnore]
    public bool DoesNotExistOnDisk => !File.Exists(FilePath);

    /// <summary>
    /// Reads the saved profiles the first time it runs; later the list in memory is the one kept.
    /// </summary>
    public async Task LoadProfiles()
    {
        if (_hasLoadedProfiles)
        {
            return;
        }
        // The flag is set before the read, so a call made while a read is running, or after one
        // threw, returns at once.
        _hasLoadedProfiles = true;
        string path = Utilities.GetProfileSaveLocation(this);
        if (File.Exists(path))
        {
            using FileStream fs = File.OpenRead(path);
            var profiles = await JsonSerializer.DeserializeAsync<ObservableCollection<ProjectProfile>>(fs);
            // Profiles has no setter, so the loaded items go into the existing collection; a file
            // holding JSON null leaves it empty.
            Profiles.Clear();
            foreach (ProjectProfile profile in profiles ?? new ObservableCollection<ProjectProfile>())
            {
                Profiles.Add(profile);
            }
        }
    }

    public async Task SaveProfiles()
    {
        using FileStream fs = File.Create(Utilities.GetProfileSaveLocation(this));
        // File.Create truncates the file, so an empty list is saved as [].
        await JsonSerializer.SerializeAsync(fs, Profiles);
    }

    public void SortProfiles()
    {
        SortByName(Profiles, x => x.Name);
    }

    public void SortSubprojects()
    {
        SortByName(Subprojects, x => x.Name);
    }

    /// <summary>
    /// Lists the solution's projects with "dotnet sln list"; their paths are relative to the
    /// solution's folder.
    /// </summary>
    public async Task LoadSubprojects()
    {
        if (!IsSolution)
        {
            return;
        }
        CommandResult result = await CommandRunner.RunDotnetCommand(new SlnCmd()
        {
            FilePath = FilePath,
            CommandType = SlnCommandType.List,
        });
        // On failure the current Subprojects are kept.
        if (!result.DidSucceed)
        {
            return;
        }
        string solutionFolder = Path.GetDirectoryName(Path.GetFullPath(FilePath));
        bool isReadingProjects = false;
        Subprojects.Clear();
        // Lines before the dashed separator, such as the heading, are skipped.
        foreach (string line in result.Output.Split(Environment.NewLine).Select(x => x.Trim()))
        {
            if (line.StartsWith("---"))
            {
                isReadingProjects = true;
            }
            else if (isReadingProjects && line != "")
            {
                // A .sln stores paths with backslashes, so both separators become the local one.
                // With the solution at /repo/All.sln, the line src\App\App.csproj gives
                // /repo/src/App/App.csproj.
                string projectPath = line.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
                Subprojects.Add(new DotnetProject(Path.GetFullPath(Path.Combine(solutionFolder, projectPath)))
                {
                    IsSubproject = true,
                    Parent = this,
                });
            }
        }
        SortSubprojects();
        NotifyPropertyChanged(nameof(HasSubprojects));
    }

    /// <summary>
    /// The configurations and platforms a solution file declares. A .slnx that declares none has
    /// Debug and Release on Any CPU.
    /// </summary>
    public static SolutionConfigPlatforms GetConfigurationsInSolution(DotnetProject solution)
    {
        SolutionConfigPlatforms result = new SolutionConfigPlatforms();
        // A missing file gives an empty result; only a .slnx gets the Debug, Release and Any CPU
        // defaults.
        if (solution?.FilePath == null || !File.Exists(solution.FilePath))
        {
            return result;
        }
        if (Path.GetExtension(solution.FilePath).ToLowerInvariant() == ".slnx")
        {
            // Reads the Name attributes of BuildType and Platform elements under a Configurations
            // element below the root; with no such element, the defaults apply.
            XElement configurations = XDocument.Load(solution.FilePath).Root?.Element("Configurations");
            foreach (XElement buildType in configurations?.Elements("BuildType") ?? Enumerable.Empty<XElement>())
            {
                result.AddConfig((string)buildType.Attribute("Name"));
            }
            foreach (XElement platform in configurations?.Elements("Platform") ?? Enumerable.Empty<XElement>())
            {
                result.AddPlatform((string)platform.Attribute("Name"));
            }
            if (result.Configs.Count == 0)
            {
                result.AddConfig("Debug");
                result.AddConfig("Release");
            }
            if (result.Platforms.Count == 0)
            {
                result.AddPlatform("Any CPU");
            }
        }
        else
        {
            bool isInSection = false;
            foreach (string line in File.ReadAllLines(solution.FilePath).Select(x => x.Trim()))
            {
                // Only the SolutionConfigurationPlatforms section is read, and reading stops at
                // its EndGlobalSection so later sections don't add entries.
                if (line.StartsWith("GlobalSection(SolutionConfigurationPlatforms)"))
                {
                    isInSection = true;
                }
                else if (isInSection && line.StartsWith("EndGlobalSection"))
                {
                    break;
                }
                else if (isInSection && line.Contains('|'))
                {
                    // "Debug|Any CPU = Debug|Any CPU"
                    string[] configAndPlatform = line.Split('=')[0].Trim().Split('|');
                    // Each line passes its pair to AddConfig and AddPlatform, so a configuration
                    // listed with two platforms is passed twice.
                    result.AddConfig(configAndPlatform[0].Trim());
                    result.AddPlatform(configAndPlatform[1].Trim());
                }
            }
        }
        result.SortData();
        return result;
    }

    private static void SortByName<T>(ObservableCollection<T> items, Func<T, string> name)
    {
        // Items are moved into place rather than the collection replaced, so bound views keep
        // their collection. For [C, A, B] sorted to [A, B, C]: A moves from 1 to 0, giving [A, C,
        // B]; then B moves from 2 to 1, giving [A, B, C]; and C is already in place.
        var sorted = items.OrderBy(name).ToList();
        for (int i = 0; i < sorted.Count; i++)
        {
            int oldIndex = items.IndexOf(sorted[i]);
            if (oldIndex != i)
            {
                items.Move(oldIndex, i);
            }
        }
    }
}
