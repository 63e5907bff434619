#nullable enable
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelleBex.ViewModels
{
    /// <summary>
    /// View model for the templates screen: lists the installed template packs with their
    /// templates, and installs, updates and uninstalls packs through "dotnet new".
    /// </summary>
    class ManageTemplatesViewModel : BaseViewModel
    {
        public ManageTemplatesViewModel(Interfaces.IChangeViewModel viewModelChanger) : base(viewModelChanger)
        {
            IsRunningAction = false;
            ActionText = "";

            // Fire-and-forget: the constructor returns before the packs finish loading, so
            // InstalledTemplatePacks stays null until ReloadTemplatePacks assigns it.
            Initialize();
        }

        private async void Initialize()
        {
            await ReloadTemplatePacks();
        }

        private async Task ReloadTemplatePacks()
        {
            this.ActionText = "Loading templates...";
            this.IsRunningAction = true;

            var packs = await Models.DotnetTemplatePack.LoadInstalledTemplatePacks();
            // A new collection is assigned rather than filled in place, so the property-changed
            // notification rebinds the list in one step.
            this.InstalledTemplatePacks = new ObservableCollection<Models.DotnetTemplatePack>(packs);

            this.IsRunningAction = false;
        }

        private ObservableCollection<Models.DotnetTemplatePack> _installedTemplatePacks;
        public ObservableCollection<Models.DotnetTemplatePack> InstalledTemplatePacks
        {
            get { return _installedTemplatePacks; }
            private set
            {
                this._installedTemplatePacks = value;
                NotifyPropertyChanged("InstalledTemplatePacks");
            }
        }

        private bool _isRunningAction;
        public bool IsRunningAction
        {
            get { return this._isRunningAction; }
            set
            {
                this._isRunningAction = value;
                NotifyPropertyChanged("IsRunningAction");
            }
        }

        private string _actionText;
        public string ActionText
        {
            get { return _actionText; }
            set
            {
                _actionText = value;
                NotifyPropertyChanged("ActionText");
            }
        }

        /// <summary>
        /// Each command getter builds a new RelayCommand on every read.
        /// </summary>
        public ICommand GoBackToMainMenu
        {
            get { return new Helpers.RelayCommand(PopViewModel); }
        }

        public ICommand ReloadTemplates
        {
            get { return new Helpers.RelayCommand(Initialize); }
        }

        public ICommand InstallTemplate
        {
            get { return new Helpers.RelayCommand(ShowInstallTemplateDialog); }
        }

        public ICommand UpdateTemplate
        {
            get { return new Helpers.RelayCommand<Models.DotnetTemplatePack>(ShowUpdateTemplateDialog); }
        }

        public ICommand UninstallTemplate
        {
            get { return new Helpers.RelayCommand<Models.DotnetTemplatePack>(UninstallTemplatePack); }
        }

        private async void UninstallTemplatePack(Models.DotnetTemplatePack pack)
        {
            string msg = $"Are you sure you want to uninstall the template pack {pack.Name}?";
            if (await Helpers.SharedAPIUtilities.ShowDialog(new Views.Dialogs.AreYouSureDialog("Warning!", msg, "OK", "Cancel")) == Enums.DialogResult.PrimaryAction)
            {
                await RunUninstall(pack);
            }
        }

        /// <summary>
        /// Runs the pack's own uninstall command from the listing, and drops the pack from the
        /// list only after the CLI reports success.
        /// </summary>
        internal async Task RunUninstall(Models.DotnetTemplatePack pack)
        {
            this.ActionText = "Uninstalling template pack...";
            this.IsRunningAction = true;

            var response = await Helpers.CommandRunner.RunDotnetCommand(new Models.Commands.TemplateCmd()
            {
                IsUninstall = true,
                UninstallCommandOverride = pack.UninstallCommand
            });

            if (response.DidSucceed)
            {
                _ = InstalledTemplatePacks.Remove(pack);
            }

            this.IsRunningAction = false;
        }

        private async void ShowInstallTemplateDialog()
        {
            await ShowSearchForTemplateDialog(new Dialogs.SearchForTemplateDialogViewModel(false));
        }

        /// <summary>
        /// The dialog starts with the pack's name, which for a NuGet pack is its package ID.
        /// </summary>
        private async void ShowUpdateTemplateDialog(Models.DotnetTemplatePack pack)
        {
            await ShowSearchForTemplateDialog(new Dialogs.SearchForTemplateDialogViewModel(true)
            {
                PackageName = pack.Name
            });
        }

        private async Task ShowSearchForTemplateDialog(Dialogs.SearchForTemplateDialogViewModel viewModel)
        {
            if (await Helpers.SharedAPIUtilities.ShowDialog(new Views.Dialogs.SearchForTemplateDialog(viewModel)) == Enums.DialogResult.PrimaryAction)
            {
                await InstallFromDialog(viewModel);
            }
        }

        /// <summary>
        /// Installs what the dialog was closed with: the package name, version and source from the
        /// first tab, or a clone of the Git URL from the Git tab. Closing on the search tab
        /// installs nothing, since choosing a search result moves back to the first tab. The list
        /// is reloaded only after a successful install.
        /// </summary>
        internal async Task InstallFromDialog(Dialogs.SearchForTemplateDialogViewModel viewModel)
        {
            if (!viewModel.IsOnFirstTab && !viewModel.IsOnGitTab)
                return;

            this.ActionText = viewModel.IsUpdate ? "Updating template pack..." : "Installing template pack...";
            this.IsRunningAction = true;

            string packageName = viewModel.PackageName;
            bool canInstall = true;
            if (viewModel.IsOnGitTab)
            {
                this.ActionText = "Cloning and installing template pack...";
                viewModel.IsInstallingFromGit = true;
                // Each clone gets its own folder, so a repository cloned before does not stop git;
                // git names the clone inside it after the repository.
                string cloneFolder = Path.Combine(Helpers.Utilities.TemplatesSaveLocation, System.DateTime.Now.ToString("yyyyMMdd-HHmmss-fff"));
                Directory.CreateDirectory(cloneFolder);
                var cloneResponse = await Helpers.CommandRunner.RunOtherCommand(new Models.Commands.CustomCmd()
                {
                    Arguments = $"clone \"{viewModel.GitCloneURL}\"",
                    StartDirectory = cloneFolder
                }, "git");
                canInstall = cloneResponse.DidSucceed;
                if (canInstall)
                    packageName = Directory.GetDirectories(cloneFolder).First();
            }

            if (canInstall)
            {
                // The version and source belong to the first tab; a clone installs from its
                // folder.
                var response = await Helpers.CommandRunner.RunDotnetCommand(new Models.Commands.TemplateCmd()
                {
                    IsInstall = true,
                    FullPathOrNugetID = packageName,
                    PackageVersion = viewModel.IsOnFirstTab ? viewModel.Version : "",
                    InstallNugetSource = viewModel.IsOnFirstTab ? viewModel.NugetSource : ""
                });

                if (response.DidSucceed)
                {
                    // ReloadTemplatePacks clears IsRunningAction; it is cleared below for a
                    // failed install too.
                    await ReloadTemplatePacks();
                }
            }

            viewModel.IsInstallingFromGit = false;
            this.IsRunningAction = false;
        }
    }
}
