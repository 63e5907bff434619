/*
 * Backs the home screen by exposing license flags read live from the static LicenseManager and
 * commands that push the projects, templates or tools view model through the shared
 * ViewModelChanger.
 */
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using ModernWpf.Controls;
using System.ComponentModel;
using System.Windows.Input;
using LicenseManager = TelleBex.Helpers.LicenseManager;

namespace TelleBex.ViewModels
{
    class HomeViewModel : BaseViewModel
    {
        public HomeViewModel(IChangeViewModel viewModelChanger) : base(viewModelChanger)
        {
            LicenseManager.StaticPropertyChanged += LicenseManager_StaticPropertyChanged;
        }

        /// <summary>
        /// The event's property name is ignored, so any static LicenseManager change re-raises
        /// notifications for both flags and their bindings re-read the current values.
        /// </summary>
        private void LicenseManager_StaticPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(IsLicensedSoftware));
            NotifyPropertyChanged(nameof(HasLicenseFile));
        }

        public bool IsLicensedSoftware => LicenseManager.IsLicensed;
        public bool HasLicenseFile => LicenseManager.HasLicenseFile;

        /// <summary>
        /// Constant; nothing in this class ever sets it true.
        /// </summary>
        public bool IsLinux => false;

        /// <summary>
        /// Each read of these properties builds a new RelayCommand instance.
        /// </summary>
        public ICommand OpenProjectsView => new RelayCommand(PushProjectsView);
        public ICommand OpenTemplatesView => new RelayCommand(PushTemplatesView);
        public ICommand OpenToolsView => new RelayCommand(PushToolsView);

        private void PushProjectsView()
        {
            // The new view model receives the same changer so it can navigate further.
            PushViewModel(new ProjectHomeViewModel(ViewModelChanger));
        }
        private void PushTemplatesView()
        {
            PushViewModel(new ManageTemplatesViewModel(ViewModelChanger));
        }
        private void PushToolsView()
        {
            PushViewModel(new ManageToolsViewModel(ViewModelChanger));
        }
    }
}
