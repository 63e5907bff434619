/*
 * A bindable template package entry read from JSON with kebab-case keys. Each string setter trims
 * its value and raises a change notification, and a null value stays null through the `?.`.
 * IsInstalled drives the button label. The constructor empties five of the strings; AuthorURL,
 * ProjectSite and ProjectSiteURL stay null until assigned.
 */
using System.Text.Json.Serialization;
using TelleBex.Helpers;

namespace TelleBex.Models
{
    internal class TemplateDownloadInfo : ChangeNotifier
    {
        [JsonPropertyName("package-id")]
        public string PackageID
        {
            get => _packageID;
            set
            {
                // Trimming in the setter covers both JSON input and code, so " My.Templates " is
                // stored as "My.Templates".
                _packageID = value?.Trim();
                NotifyPropertyChanged("PackageID");
            }
        }
        private string _packageID;

        [JsonPropertyName("name")]
        public string Name
        {
            get => _name;
            set
            {
                _name = value?.Trim();
                NotifyPropertyChanged("Name");
            }
        }
        private string _name;

        [JsonPropertyName("description")]
        public string Description
        {
            get => _description;
            set
            {
                _description = value?.Trim();
                NotifyPropertyChanged("Description");
            }
        }
        private string _description;

        [JsonPropertyName("package-link")]
        public string URL
        {
            get => _url;
            set
            {
                _url = value?.Trim();
                NotifyPropertyChanged("URL");
            }
        }
        private string _url;

        [JsonPropertyName("author")]
        public string Author
        {
            get => _author;
            set
            {
                _author = value?.Trim();
                NotifyPropertyChanged("Author");
            }
        }

        [JsonPropertyName("author-link")]
        public string AuthorURL
        {
            get => _authorURL;
            set
            {
                _authorURL = value?.Trim();
                NotifyPropertyChanged("AuthorURL");
            }
        }
        private string _authorURL;

        [JsonPropertyName("project-site")]
        public string ProjectSite
        {
            get => _projectSite;
            set
            {
                _projectSite = value?.Trim();
                NotifyPropertyChanged("ProjectSite");
            }
        }
        private string _projectSite;

        [JsonPropertyName("project-site-link")]
        public string ProjectSiteURL
        {
            get => _projectSiteURL;
            set
            {
                _projectSiteURL = value?.Trim();
                NotifyPropertyChanged("ProjectSiteURL");
            }
        }
        private string _projectSiteURL;

        /// <summary>
        /// Backing field for Author, declared apart from its property but used the same way as the
        /// others.
        /// </summary>
        private string _author;

        public bool IsInstalled
        {
            get => _isInstalled;
            set
            {
                _isInstalled = value;
                NotifyPropertyChanged("IsInstalled");
                // InstallUninstallLabel has no setter of its own, so its binding refreshes only
                // through this notification.
                NotifyPropertyChanged("InstallUninstallLabel");
            }
        }

        /// <summary>
        /// An installed package offers "Uninstall", and one that is not installed offers "Install".
        /// </summary>
        public string InstallUninstallLabel => IsInstalled ? "Uninstall" : "Install";
        
        private bool _isInstalled;

        /// <summary>
        /// Going through the setters fires notifications during construction, which is harmless
        /// before any binding attaches.
        /// </summary>
        public TemplateDownloadInfo()
        {
            PackageID = "";
            Name = "";
            Description = "";
            URL = "";
            Author = "";

            IsInstalled = false;
        }
    }
}
