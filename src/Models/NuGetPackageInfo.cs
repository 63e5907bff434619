using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TelleBex.Helpers;
using NuGet.Protocol.Core.Types;

namespace TelleBex.Models
{
    /// <summary>
    /// Bindable wrapper around NuGet search metadata that adds lazily loaded versions and a
    /// selection.
    /// </summary>
    internal class NuGetPackageInfo : ChangeNotifier
    {
        public NuGetPackageInfo(IPackageSearchMetadata metadata)
        {
            Metadata = metadata;
            Versions = new List<VersionInfo>();
            HasVersions = false;
        }

        /// <summary>
        /// A null IconUrl counts as no image.
        /// </summary>
        public bool HasImage => !string.IsNullOrEmpty(Metadata.IconUrl?.ToString());

        // This is a map of the NuGet object that we can bind to  We should be able to call the functions
        private IPackageSearchMetadata _metadata;
        public IPackageSearchMetadata Metadata
        {
            get => _metadata;
            set
            {
                _metadata = value;
                NotifyPropertyChanged("Metadata");
            }
        }

        /// <summary>
        /// A null count gives a text message instead. "n0" adds group separators and no decimals,
        /// e.g. 1234567 becomes "Downloads: 1,234,567" in an English culture.
        /// </summary>
        public string NumberOfDownloads => Metadata.DownloadCount == null ? "No download count available" : $"Downloads: {Metadata.DownloadCount:n0}";

        private List<VersionInfo> _versions;
        /// <summary>
        /// The value must not be null, because HasVersions is recomputed from its Count on every
        /// set.
        /// </summary>
        public List<VersionInfo> Versions
        {
            get => _versions;
            set
            {
                _versions = value;
                NotifyPropertyChanged("Versions");
                HasVersions = value.Count > 0;
            }
        }

        private bool _hasVersions;
        public bool HasVersions
        {
            get => _hasVersions;
            set
            {
                _hasVersions = value;
                NotifyPropertyChanged("HasVersions");
            }
        }

        private bool _isLoadingVersions;
        /// <summary>
        /// IsDoneLoadingVersions is derived from this flag, so both notifications are raised.
        /// </summary>
        public bool IsLoadingVersions
        {
            get => _isLoadingVersions;
            set
            {
                _isLoadingVersions = value;
                NotifyPropertyChanged("IsLoadingVersions");
                NotifyPropertyChanged("IsDoneLoadingVersions");
            }
        }

        public bool IsDoneLoadingVersions => !_isLoadingVersions;
        
        // Used to know which version is selected for the package (used for what to install)
        private VersionInfo _selectedVersion;
        public VersionInfo SelectedVersion
        {
            get => _selectedVersion;
            set
            {
                _selectedVersion = value;
                NotifyPropertyChanged("SelectedVersion");
            }
        }

        public ICommand LoadVersions => new RelayCommand(LoadVersionsFromNuGet);

        /// <summary>
        /// Versions are sorted newest first and the newest is preselected. An empty or failed result
        /// leaves SelectedVersion null.
        /// </summary>
        public async void LoadVersionsFromNuGet()
        {
            IsLoadingVersions = true;
            
            try
            {
                IEnumerable<VersionInfo> versions = await Metadata.GetVersionsAsync();
                Versions = versions.OrderByDescending(x => x.Version).ToList();
                SelectedVersion = Versions.FirstOrDefault();
            }
            catch (Exception)
            {
                // A failed request, such as a network error, leaves the package without versions.
            }
            
            IsLoadingVersions = false;
        }
    }
}
