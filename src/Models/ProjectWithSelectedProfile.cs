/*
 * Pairs one project with the profile currently chosen from its Profiles list, and raises a change
 * notification only when that choice is replaced.
 */
using TelleBex.Helpers;
using System.Linq;

namespace TelleBex.Models;

/// <summary>
/// Represents a DotNet project and an actively-selected profile option from that project.
/// </summary>
internal class ProjectWithSelectedProfile : ChangeNotifier
{
    public ProjectWithSelectedProfile(DotnetProject project)
    {
        _project = project;
        // Starts on the project's first profile, or null when it has none; a null project throws
        // here.
        _selectedProfile = _project.Profiles.FirstOrDefault();
    }

    private DotnetProject _project;
    /// <summary>
    /// Read-only, so changing project means building a new wrapper.
    /// </summary>
    public DotnetProject Project
    {
        get => _project;
    }

    private ProjectProfile _selectedProfile;
    public ProjectProfile SelectedProfile
    {
        get => _selectedProfile;
        set
        {
            _selectedProfile = value;
            NotifyPropertyChanged(nameof(SelectedProfile));
        }
    }
}
