/*
 * Lists the dotnet workloads available to install, marks which ones are already installed, and
 * runs install, uninstall, update, repair and manifest-update commands through CommandRunner. Each
 * action sets IsRunningAction and an ActionText message while it runs, so the view can show busy
 * text. Install and uninstall adjust the affected workload's IsInstalled flag on success. The
 * update, repair and manifest commands leave the list as it was. Update, repair and uninstall
 * first ask for confirmation.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Properties;
using TelleBex.Views.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelleBex.ViewModels {
    internal class ManageWorkloadsViewModel : BaseViewModel, IActionRunner {

        public ManageWorkloadsViewModel(IChangeViewModel viewModelChanger) : base(viewModelChanger) {
            IsRunningAction = false;
            // Initialize is async void, so the constructor returns before loading finishes; the
            // view first sees the busy state with AvailableWorkloads still null.
            Initialize();
        }
        private async void Initialize() {
            await ReloadWorkloads();
        }
        private async Task ReloadWorkloads() {
            ActionText = "Loading workloads...";
            IsRunningAction = true;
            var installedWorkloads = await DotnetWorkload.GetInstalledWorkloads();
            // An empty search term asks for every available workload; installed state comes from
            // the separate installed list.
            var allAvailable = await DotnetWorkload.SearchWorkloads("");
            AvailableWorkloads = new ObservableCollection<DotnetWorkload>(allAvailable);
            foreach (var available in AvailableWorkloads) {
                // Marks a workload installed when any installed entry shares its WorkloadID. For
                // example, installed [android] against available [android, wasm-tools] marks
                // android true and wasm-tools false.
                available.IsInstalled = installedWorkloads.FirstOrDefault(x => x.WorkloadID == available.WorkloadID) != null;
            }
            IsRunningAction = false;
        }

        #region Properties
        ObservableCollection<DotnetWorkload> _availableWorkloads;
        public ObservableCollection<DotnetWorkload> AvailableWorkloads {
            get { return _availableWorkloads; }
            private set {
                _availableWorkloads = value;
                NotifyPropertyChanged(nameof(AvailableWorkloads));
            }
        }
        bool _isRunningAction;
        public bool IsRunningAction {
            get { return _isRunningAction; }
            set {
                _isRunningAction = value;
                NotifyPropertyChanged(nameof(IsRunningAction));
                NotifyPropertyChanged(nameof(IsRunningActionAndHasText));
            }
        }

        string _actionText;
        public string ActionText {
            get { return _actionText; }
            set {
                _actionText = value;
                NotifyPropertyChanged(nameof(ActionText));
                NotifyPropertyChanged(nameof(IsRunningActionAndHasText));
            }
        }
        /// <summary>
        /// ActionText is never cleared, so this becomes false through IsRunningAction once an
        /// action ends.
        /// </summary>
        public bool IsRunningActionAndHasText => IsRunningAction && !string.IsNullOrWhiteSpace(ActionText);
        #endregion

        #region Commands
        public ICommand GoBackToMainMenu => new RelayCommand(PopViewModel);
        /// <summary>
        /// RefreshData rebuilds the whole collection, so IsInstalled values set by install or
        /// uninstall are replaced by freshly queried state.
        /// </summary>
        public ICommand RefreshData => new RelayCommand(ReloadWorkloadData);
        public ICommand UpdateManifests => new RelayCommand(UpdateWorkloadManifests);
        public ICommand InstallWorkload => new RelayCommand<DotnetWorkload>(InstallDotnetWorkload);
        public ICommand UninstallWorkload => new RelayCommand<DotnetWorkload>(UninstallDotnetWorkload);
        public ICommand RepairAllWorkloads => new RelayCommand(RepairAllDotnetWorkloads);
        public ICommand UpdateAllWorkloads => new RelayCommand(UpdateAllDotnetWorkloads);

        private async void ReloadWorkloadData() {
            await ReloadWorkloads();
        }
        public async void InstallDotnetWorkload(DotnetWorkload workload) {
            // Install runs straight away, with no confirmation step.
            IsRunningAction = true;
            ActionText = "Installing workload: " + workload.WorkloadID + "...";
            var result = await CommandRunner.RunDotnetCommand(new WorkloadCmd {
                CmdType = WorkloadCmdType.Install,
                WorkloadID = workload.WorkloadID
            });
            // On failure IsInstalled keeps its old value and only the busy state is reset.
            if (result.DidSucceed) {
                workload.IsInstalled = true;
            }
            IsRunningAction = false;
        }
        public async void UpdateAllDotnetWorkloads() {
            var response = await SharedAPIUtilities.ShowDialog(new AreYouSureDialog("Warning!", "Are you sure you want to update all installed workloads?"));
            // Only the confirming button goes ahead. Any other result cancels with no change.
            if (response == DialogResult.PrimaryAction) {
                IsRunningAction = true;
                ActionText = "Updating all installed workloads...";
                // The result is not checked and workloads are not reloaded, so IsInstalled flags
                // stay as they were until RefreshData runs.
                await CommandRunner.RunDotnetCommand(new WorkloadCmd {
                    CmdType = WorkloadCmdType.Update,
                });
                IsRunningAction = false;
            }


        }
        public async void RepairAllDotnetWorkloads() {
            var response = await SharedAPIUtilities.ShowDialog(new AreYouSureDialog("Warning!", "Are you sure you want to reinstall/repair all installed workloads?"));
            // Any response other than the primary action leaves every workload untouched.
            if (response == DialogResult.PrimaryAction) { //yes, repair
                IsRunningAction = true;
                ActionText =  "Repairing all installed workloads...";
                await CommandRunner.RunDotnetCommand(new WorkloadCmd {
                    CmdType = WorkloadCmdType.Repair,
                });
                IsRunningAction = false;
            }

        }

        public async void UpdateWorkloadManifests() {
            IsRunningAction = true;
            ActionText = "Updating workload manifests...";
            // Like update and repair, this neither checks the result nor reloads the list.
            await CommandRunner.RunDotnetCommand(new WorkloadCmd {
                CmdType = WorkloadCmdType.UpdateManifests,
            });
            IsRunningAction = false;
        }

        public async void UninstallDotnetWorkload(DotnetWorkload workload) {
            // The confirmation names the workload's ID so the user sees which one will be removed.
            var response = await SharedAPIUtilities.ShowDialog(new AreYouSureDialog("Warning!", "Are you sure you want to delete the " + workload.WorkloadID + " workload?"));
            if (response == DialogResult.PrimaryAction) { //yes, remove workload
                IsRunningAction = true;
                ActionText = "Removing workload: " + workload.WorkloadID + "...";
                var result = await CommandRunner.RunDotnetCommand(new WorkloadCmd {
                    CmdType = WorkloadCmdType.Uninstall,
                    WorkloadID = workload.WorkloadID
                });
                // Only a successful uninstall clears IsInstalled, so the row keeps its installed
                // state if the command fails.
                if (result.DidSucceed) {
                    workload.IsInstalled = false;
                }
                IsRunningAction = false;
            }
        }
        #endregion
    }
}
