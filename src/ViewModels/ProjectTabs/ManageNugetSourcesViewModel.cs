/*
 * Backs a project's NuGet Sources tab: it loads the configured sources once, shows them in an
 * observable list and lets the user enable, disable, remove, add or update them through dotnet
 * commands. Toggle, remove and update first run their command without a config file and, if that
 * fails, run it again against nuget.config in the project's folder. Add shows a dialog and, unless
 * the source is meant to be global, first creates that project nuget.config from a built-in
 * template when the file is missing. The bound list and each NuGetSource change only after a
 * command reports success.
 */
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.Commands.NuGetCommands;
using TelleBex.ViewModels.Dialogs;
using TelleBex.Views.Dialogs;
using ModernWpf.Controls;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;

namespace TelleBex.ViewModels.ProjectTabs
{
    class ManageNugetSourcesViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        private DotnetProject _project;
        private bool _isLoadingNuGetSources;
        private bool _isRunningAction;
        private ObservableCollection<NuGetSource> _nugetSources;
        /// <summary>
        /// Starter config written when a project nuget.config is needed; the verbatim string begins
        /// with a line break, which Trim removes before writing so the XML declaration comes first
        /// in the file.
        /// </summary>
        private string _nugetTemplate = @"
<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <packageSources>
    <add key=""nuget.org"" value=""https://api.nuget.org/v3/index.json"" protocolVersion=""3"" />
  </packageSources>
</configuration>";


        public ManageNugetSourcesViewModel(DotnetProject project)
        {
            Project = project;
            // Created once here; Initialize adds to this same collection and does not replace it.
            NuGetSources = new ObservableCollection<NuGetSource>();
        }

        public bool IsLoadingNuGetSources
        {
            get
            {
                return _isLoadingNuGetSources;
            }
            set
            {
                _isLoadingNuGetSources = value;
                NotifyPropertyChanged(nameof(IsLoadingNuGetSources));
            }
        }

        public ObservableCollection<NuGetSource> NuGetSources
        {
            get
            {
                return _nugetSources;
            }
            set
            {
                _nugetSources = value;
                NotifyPropertyChanged(nameof(NuGetSources));
            }
        }

        public ICommand EnableDisableSource
        {
            get
            {
                return new RelayCommand<NuGetSource>((o) => { ToggleSourceEnabled(o); });
            }
        }

        public ICommand RemoveSource
        {
            get
            {
                return new RelayCommand<NuGetSource>((o) => { RemoveNuGetSource(o); });
            }
        }

        public ICommand AddSource
        {
            get
            {
                return new RelayCommand(AddNuGetSource);
            }
        }

        public ICommand UpdateSource
        {
            get
            {
                return new RelayCommand<NuGetSource>((o) => { UpdateNuGetSource(o); });
            }
        }

        public bool HasInitialized { get; set; }

        public bool IsRunningAction
        {
            get
            {
                return _isRunningAction;
            }
            set
            {
                _isRunningAction = value;
                NotifyPropertyChanged(nameof(IsRunningAction));
            }
        }

        /// <summary>
        /// HasInitialized is set before the await, so repeated calls load the sources only once.
        /// </summary>
        public async void Initialize()
        {
            if (!HasInitialized)
            {
                HasInitialized = true;

                IsRunningAction = true;
                IsLoadingNuGetSources = true;

                var sources = await NuGetSource.LoadNugetSources(Path.GetDirectoryName(Project.FilePath), "");
                // Items are added one by one to the existing collection, so the view bound to it
                // sees each new entry.
                foreach (var source in sources)
                {
                    NuGetSources.Add(source);
                }

                IsLoadingNuGetSources = false;
                IsRunningAction = false;
            }
        }

        public string TabName => "NuGet Sources";

        public DotnetProject Project
        {
            get
            {
                return _project;
            }
            set
            {
                _project = value;
                NotifyPropertyChanged(nameof(Project));
            }
        }

        public void Cleanup()
        {
            
        }

        private async void ToggleSourceEnabled(NuGetSource source)
        {
            IsRunningAction = true;

            // Requests the opposite of the shown state; the local IsEnabled flips only after a
            // command succeeds, so a failed run leaves the list unchanged.
            var command = new EnableDisableSourceCmd() { SourceName = source.Name, ShouldEnable = !source.IsEnabled };
            var output = await CommandRunner.RunDotnetCommand(command);
            if (output.DidSucceed)
            {
                source.IsEnabled = !source.IsEnabled;
            }
            else
            {
                // Retries against the project's nuget.config; if this also fails, the source keeps
                // its shown state and no error is shown here.
                command.ConfigFilePath = GetNugetConfigPath();
                output = await CommandRunner.RunDotnetCommand(command);
                if (output.DidSucceed)
                {
                    source.IsEnabled = !source.IsEnabled;
                }
            }

            IsRunningAction = false;
        }

        private async void RemoveNuGetSource(NuGetSource source)
        {
            // Declining leaves both the list and the busy flag untouched.
            var doIt = await SharedAPIUtilities.CheckWithUser("Warning!", $"Are you sure you want to remove this NuGet source? ({source.Name})", "OK", "Cancel");
            if (doIt)
            {
                IsRunningAction = true;

                var command = new RemoveSourceCmd() { SourceName = source.Name };
                var output = await CommandRunner.RunDotnetCommand(command);
                if (output.DidSucceed)
                {
                    NuGetSources.Remove(source);
                }
                else
                {
                    // Same fallback as for toggling; if both runs fail, the source stays in the
                    // list.
                    command.ConfigFilePath = GetNugetConfigPath();
                    output = await CommandRunner.RunDotnetCommand(command);
                    if (output.DidSucceed)
                    {
                        NuGetSources.Remove(source);
                    }
                }

                IsRunningAction = false;
            }
        }

        private string GetNugetConfigPath()
        {
            // E.g. a project at C:\src\App\App.csproj gives C:\src\App\nuget.config.
            return Path.Combine(Path.GetDirectoryName(Project.FilePath), "nuget.config");
        }

        private async void AddNuGetSource()
        {
            var viewModel = new AddUpdateNuGetSourceDialogViewModel(true);
            var view = new AddUpdateNuGetSourceDialog(viewModel);

            var userEntry = await SharedAPIUtilities.ShowDialog(view);
            // Only the confirmed dialog (its primary button, PrimaryAction) is the success case;
            // cancelling or closing it changes nothing.
            if (userEntry == Enums.DialogResult.PrimaryAction)
            {
                var configFilePath = "";
                // A global source gets an empty config path; a project source targets the
                // project's nuget.config, which is created first if it is missing.
                if (!viewModel.AddAsGlobalSource)
                {
                    configFilePath = GetNugetConfigPath();
                    if (!File.Exists(configFilePath))
                    {
                        try
                        {
                            // CreateDirectory does nothing when the folder already exists; any
                            // failure while creating or writing shows the message and returns
                            // before the command runs.
                            Directory.CreateDirectory(Path.GetDirectoryName(configFilePath));
                            File.WriteAllText(configFilePath, _nugetTemplate.Trim());
                        }
                        catch (Exception ex)
                        {
                            await SharedAPIUtilities.ShowErrorMessage("Error!", $"Unable to make nuget.config file. {ex.Message}", "OK");
                            return;
                        }
                    }
                }
                
                // All dialog values, credentials and auth flags included, go into one command;
                // unlike toggle and remove, a failed add is not run a second time.
                var command = new AddUpdateSourceCmd() 
                { 
                    IsAdding = true, 
                    Name = viewModel.Name, 
                    Source = viewModel.Source, 
                    Username = viewModel.Username, 
                    Password = viewModel.Password, 
                    StorePasswordInPlainText = viewModel.StorePasswordInPlainText, 
                    IsBasicAuthValid = viewModel.IsBasicAuthValid,
                    IsNegotiateAuthValid = viewModel.IsNegotiateAuthValid,
                    IsKerberosAuthValid = viewModel.IsKerberosAuthValid,
                    IsNtlmAuthValid = viewModel.IsNtlmAuthValid,
                    IsDigestAuthValid = viewModel.IsDigestAuthValid,
                    ConfigFilePath = configFilePath
                };
                var output = await CommandRunner.RunDotnetCommand(command);
                if (output.DidSucceed)
                {
                    // The new entry is numbered after the current count, e.g. three sources give
                    // Number 4, and is shown as enabled.
                    var source = new NuGetSource() { Name = viewModel.Name, Source = viewModel.Source, IsEnabled = true, Number = NuGetSources.Count + 1 };
                    NuGetSources.Add(source);
                }
            }
        }

        private async void UpdateNuGetSource(NuGetSource source)
        {
            // The dialog opens filled in with the source's current name and source value.
            var viewModel = new AddUpdateNuGetSourceDialogViewModel(false) { Name = source.Name, Source = source.Source };
            var view = new AddUpdateNuGetSourceDialog(viewModel);

            var userEntry = await SharedAPIUtilities.ShowDialog(view);
            if (userEntry == Enums.DialogResult.PrimaryAction)
            {
                // ConfigFilePath is not set on this first run, so the command runs without a
                // config file, as the first attempts of toggle and remove do.
                var command = new AddUpdateSourceCmd()
                {
                    IsAdding = false,
                    Name = viewModel.Name,
                    Source = viewModel.Source,
                    Username = viewModel.Username,
                    Password = viewModel.Password,
                    StorePasswordInPlainText = viewModel.StorePasswordInPlainText,
                    IsBasicAuthValid = viewModel.IsBasicAuthValid,
                    IsNegotiateAuthValid = viewModel.IsNegotiateAuthValid,
                    IsKerberosAuthValid = viewModel.IsKerberosAuthValid,
                    IsNtlmAuthValid = viewModel.IsNtlmAuthValid,
                    IsDigestAuthValid = viewModel.IsDigestAuthValid
                };
                var output = await CommandRunner.RunDotnetCommand(command);
                if (output.DidSucceed)
                {
                    source.Name = viewModel.Name;
                    // The update leaves the source's enabled state as it was.
                    source.Source = viewModel.Source;
                }
                else
                {
                    // Same fallback as for toggle and remove; if both runs fail, the list entry
                    // keeps its old name and source.
                    command.ConfigFilePath = GetNugetConfigPath();
                    output = await CommandRunner.RunDotnetCommand(command);
                    if (output.DidSucceed)
                    {
                        source.Name = viewModel.Name;
                        source.Source = viewModel.Source;
                    }
                }
            }
        }
    }
}
