/*
 * Lists the installed dotnet tools, global ones plus those in each saved tool folder, and runs the
 * selected one with the typed arguments in the folder of the project's file. Initialize fills
 * AvailableTools once, sorted by package ID, and selects the first entry. The RunTool command then
 * reads AvailableTools, SelectedToolIndex and Arguments, the properties the view binds to.
 * IsRunningAction is true while the list loads and while a tool runs.
 */
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace TelleBex.ViewModels.ProjectTabs
{
    /// <summary>
    /// Run Tool tab: runs an installed dotnet tool, global or from one of the saved tool folders,
    /// with the given arguments in the project's folder.
    /// </summary>
    internal class RunToolViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        private DotnetProject _project;

        public RunToolViewModel(DotnetProject project)
        {
            Project = project;
            // -1 means no selection; RunSelectedTool returns without running while the index is
            // outside the list.
            SelectedToolIndex = -1;
            Arguments = "";
        }

        public DotnetProject Project
        {
            get => _project;
            set
            {
                _project = value;
                NotifyPropertyChanged(nameof(Project));
            }
        }

        private List<DotnetTool> _availableTools;
        public List<DotnetTool> AvailableTools
        {
            get => _availableTools;
            set
            {
                _availableTools = value;
                NotifyPropertyChanged(nameof(AvailableTools));
            }
        }

        private int _selectedToolIndex;
        public int SelectedToolIndex
        {
            get => _selectedToolIndex;
            set
            {
                _selectedToolIndex = value;
                NotifyPropertyChanged(nameof(SelectedToolIndex));
            }
        }

        private string _arguments;
        public string Arguments
        {
            get => _arguments;
            set
            {
                _arguments = value;
                NotifyPropertyChanged(nameof(Arguments));
            }
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand.
        /// </summary>
        public ICommand RunTool => new RelayCommand(RunSelectedTool);

        public bool HasInitialized { get; set; }

        private bool _isRunningAction;
        public bool IsRunningAction
        {
            get => _isRunningAction;
            set
            {
                _isRunningAction = value;
                NotifyPropertyChanged(nameof(IsRunningAction));
            }
        }

        public string TabName => "Run Tool";

        /// <summary>
        /// Loads the global tools, then those in each saved tool folder, as the tools screen does.
        /// </summary>
        public async void Initialize()
        {
            // HasInitialized is set before the first await, so a second call made while the first
            // is still loading does nothing.
            if (!HasInitialized)
            {
                HasInitialized = true;
                IsRunningAction = true;

                List<DotnetTool> tools = new List<DotnetTool>();
                tools.AddRange(await DotnetTool.LoadTools(true, ""));
                // ToolLocations may be null, in which case only the global tools are listed.
                foreach (string location in Properties.Settings.Default.ToolLocations?.Cast<string>() ?? Enumerable.Empty<string>())
                {
                    tools.AddRange(await DotnetTool.LoadTools(false, location));
                }
                // Sorting mixes global and folder tools, so SelectedToolIndex indexes this sorted
                // list, not the load order.
                AvailableTools = tools.OrderBy(x => x.PackageID).ToList();
                // An empty list keeps the index at -1, which RunSelectedTool treats as nothing to
                // run.
                SelectedToolIndex = AvailableTools.Count > 0 ? 0 : -1;

                IsRunningAction = false;
            }
        }

        public void Cleanup()
        {
        }

        /// <summary>
        /// A tool from a folder runs from its full path, quoted; a global tool runs by its command
        /// name.
        /// </summary>
        private async void RunSelectedTool()
        {
            // Covers a run before Initialize has filled the list, no selection (-1), and an index
            // past the end.
            if (AvailableTools == null || SelectedToolIndex < 0 || SelectedToolIndex >= AvailableTools.Count)
            {
                return;
            }

            IsRunningAction = true;

            DotnetTool tool = AvailableTools[SelectedToolIndex];
            // A folder tool with InstallationLocation C:\my tools and Command dotnet-x gives
            // "C:\my tools\dotnet-x" on Windows, quoted so the space survives; a global tool gives
            // just dotnet-x.
            string commandToRun = !tool.IsGlobal ?
                ("\"" + tool.InstallationLocation + Path.DirectorySeparatorChar + tool.Command + "\"") : tool.Command;
            await CommandRunner.RunOtherCommand(new CustomCmd()
            {
                Arguments = Arguments,
                StartDirectory = Path.GetDirectoryName(Project.FilePath)
            }, commandToRun);

            // Reached only after RunOtherCommand's task completes, so the busy flag covers the
            // whole run.
            IsRunningAction = false;
        }
    }
}
