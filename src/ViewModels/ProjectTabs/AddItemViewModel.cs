/*
 * Backs a project's Add Item tab: it lists the item templates available in the project's folder,
 * lets the user choose a template, language, output folder and name, and runs one new-item command
 * through the command runner. Initialize loads the templates once and selects the first, and the
 * SelectedProjectTemplateIndex setter then fills the languages and starts LoadTemplateOptions.
 * Three busy flags (loading item types, loading options, creating) feed the derived IsDoneLoading,
 * HasNoOptionsAvailable and IsLoadingItemTypesOrCreating properties, so each setter that changes a
 * flag also raises change notices for the properties that read it. CreateItem reads the state the
 * user has set and builds a NewCmd from it.
 */
using System.Collections.Generic;
using System.Linq;
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using System;
using System.Windows.Input;
using System.IO;
using TelleBex.Models.TemplateOptions;
using System.Windows.Documents;

namespace TelleBex.ViewModels.ProjectTabs
{
    /// <summary>
    /// Because this class implements IProjectTabItem, the inherited file and folder pickers for
    /// template options open in the project's folder and store paths relative to the project file.
    /// </summary>
    class AddItemViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        private DotnetProject _project;
        private List<DotnetTemplate> _projectTemplateItems;
        private List<DotnetLanguage> _templateLanguages;
        private List<DotnetTemplateOption> _templateOptions;
        /// <summary>
        /// Index into ProjectTemplateItems; the setter treats -1 as no selection.
        /// </summary>
        private int _selectedProjectTemplateIndex;
        private string _itemName;
        private string _directoryLocation;
        private int _selectedLanguageIndex;
        private DotnetLanguage _selectedLanguage;
        private bool _isDryRun;
        private bool _shouldOverwrite;
        private bool _isLoadingItemTypes;
        private bool _isLoadingOptions;
        private bool _isCreating;
        /// <summary>
        /// Raised for the whole of each load or create, alongside the narrower flag for that step.
        /// </summary>
        private bool _isRunningAction;

        public AddItemViewModel(DotnetProject project)
        {
            Project = project;
            // Starts the output folder at the project file's folder with a trailing separator,
            // e.g. a project at C:\src\App\App.csproj gives C:\src\App\; ShowLocationPicker can
            // replace it later.
            DirectoryLocation = Path.GetDirectoryName(project.FilePath) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// HasInitialized is set before the await, so a second call made while the templates are
        /// still loading does nothing.
        /// </summary>
        public async void Initialize()
        {
            if (!HasInitialized)
            {
                HasInitialized = true;

                IsLoadingItemTypes = true; 
                IsRunningAction = true;

                // Only item templates are loaded, not project templates, listed from the project's
                // folder so those that need a project (class, interface…) are among them.
                ProjectTemplateItems = await DotnetTemplate.GetAvailableTemplates(TemplateType.Item, true, Path.GetDirectoryName(Project.FilePath));

                IsLoadingItemTypes = false;
                IsRunningAction = false;

                // Setting index 0 goes through the setter, which loads that template's languages
                // and options; with no templates the setter is never run and nothing more is
                // loaded.
                if (ProjectTemplateItems.Any())
                {
                    SelectedProjectTemplateIndex = 0;
                }
            }
        }

        public List<DotnetTemplate> ProjectTemplateItems
        {
            get
            {
                return _projectTemplateItems;
            }
            set
            {
                _projectTemplateItems = value;
                NotifyPropertyChanged(nameof(ProjectTemplateItems));
            }
        }

        public int SelectedProjectTemplateIndex
        {
            get
            {
                return _selectedProjectTemplateIndex;
            }
            set
            {
                _selectedProjectTemplateIndex = value;
                NotifyPropertyChanged(nameof(SelectedProjectTemplateIndex));

                // -1 and a null list are skipped; any other value must be a valid index into
                // ProjectTemplateItems, because it is not range-checked here.
                if (value != -1 && ProjectTemplateItems != null)
                {
                    TemplateLanguages = ProjectTemplateItems[SelectedProjectTemplateIndex].Languages;

                    // SelectedLanguage is replaced only by a language marked IsDefault; when none
                    // is marked, the language selected earlier stays.
                    var defaultLanguage = TemplateLanguages.Where(x => x.IsDefault).FirstOrDefault();
                    if (defaultLanguage != null)
                    {
                        SelectedLanguage = defaultLanguage;
                    }

                    // Started without awaiting; LoadTemplateOptions discards its own result if the
                    // selection has moved on by the time it finishes.
                    LoadTemplateOptions();
                }
            }
        }

        public List<DotnetLanguage> TemplateLanguages
        {
            get
            {
                return _templateLanguages;
            }
            set
            {
                _templateLanguages = value;
                NotifyPropertyChanged(nameof(TemplateLanguages));
            }
        }

        public List<DotnetTemplateOption> TemplateOptions
        {
            get
            {
                return _templateOptions;
            }
            set
            {
                _templateOptions = value;
                NotifyPropertyChanged(nameof(TemplateOptions));
                // HasNoOptionsAvailable reads TemplateOptions, so it must be raised again here.
                NotifyPropertyChanged(nameof(HasNoOptionsAvailable));
            }
        }

        public int SelectedLanguageIndex
        {
            get
            {
                return _selectedLanguageIndex;
            }
            set
            {
                _selectedLanguageIndex = value;
                NotifyPropertyChanged(nameof(SelectedLanguageIndex));
            }
        }

        public DotnetLanguage SelectedLanguage
        {
            get
            {
                return _selectedLanguage;
            }
            set
            {
                _selectedLanguage = value;
                NotifyPropertyChanged(nameof(SelectedLanguage));
            }
        }

        public string DirectoryLocation
        {
            get
            {
                return _directoryLocation;
            }
            set
            {
                _directoryLocation = value;
                NotifyPropertyChanged(nameof(DirectoryLocation));
            }
        }

        public string ItemName
        {
            get
            {
                return _itemName;
            }
            set
            {
                _itemName = value;
                NotifyPropertyChanged(nameof(ItemName));
            }
        }

        public bool IsDryRun
        {
            get
            {
                return _isDryRun;
            }
            set
            {
                _isDryRun = value;
                NotifyPropertyChanged(nameof(IsDryRun));
            }
        }

        public bool ShouldOverwrite
        {
            get
            {
                return _shouldOverwrite;
            }
            set
            {
                _shouldOverwrite = value;
                NotifyPropertyChanged(nameof(ShouldOverwrite));
            }
        }

        public bool IsLoadingItemTypes
        {
            get
            {
                return _isLoadingItemTypes;
            }
            set
            {
                _isLoadingItemTypes = value;
                NotifyPropertyChanged(nameof(IsLoadingItemTypes));
                // Every derived property that reads this flag is raised again; a new derived
                // property must be added to the setter of each flag it reads.
                NotifyPropertyChanged(nameof(IsDoneLoading));
                NotifyPropertyChanged(nameof(HasNoOptionsAvailable));
                NotifyPropertyChanged(nameof(IsLoadingItemTypesOrCreating));
            }
        }

        public bool IsLoadingOptions
        {
            get
            {
                return _isLoadingOptions;
            }
            set
            {
                _isLoadingOptions = value;
                NotifyPropertyChanged(nameof(IsLoadingOptions));
                NotifyPropertyChanged(nameof(IsDoneLoading));
                NotifyPropertyChanged(nameof(HasNoOptionsAvailable));
            }
        }

        /// <summary>
        /// True only when no template-list load, options load or item creation is in progress.
        /// </summary>
        public bool IsDoneLoading
        {
            get
            {
                return !IsLoadingOptions && !IsLoadingItemTypes && !IsCreating;
            }
        }

        public bool IsCreating
        {
            get
            {
                return _isCreating;
            }
            set
            {
                _isCreating = value;
                NotifyPropertyChanged(nameof(IsCreating));
                NotifyPropertyChanged(nameof(IsDoneLoading));
                NotifyPropertyChanged(nameof(HasNoOptionsAvailable));
                NotifyPropertyChanged(nameof(IsLoadingItemTypesOrCreating));
            }
        }

        public bool IsLoadingItemTypesOrCreating
        {
            get
            {
                return _isCreating || IsLoadingItemTypes;
            }
        }

        /// <summary>
        /// True only once loading and creating are over and the options list exists but is empty; a
        /// null list, before the first load, gives false. During a load TemplateOptions is an empty
        /// list, but IsDoneLoading keeps this false.
        /// </summary>
        public bool HasNoOptionsAvailable
        {
            get
            {
                return IsDoneLoading && TemplateOptions != null && TemplateOptions.Count == 0;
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

        public string TabName => "Add Item";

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

        /// <summary>
        /// Each get returns a new RelayCommand that wraps the same handler.
        /// </summary>
        public ICommand ChooseOutputFolder
        {
            get
            {
                return new RelayCommand(ShowLocationPicker);
            }
        }

        public ICommand AddItem
        {
            get
            {
                return new RelayCommand(CreateItem);
            }
        }

        private async void LoadTemplateOptions()
        {
            IsLoadingOptions = true;
            IsRunningAction = true;

            // Clears the previous template's options at once, so they are not shown while the new
            // ones load.
            TemplateOptions = new List<DotnetTemplateOption>();

            // The template is captured before the await so that, once loading ends, it can be
            // compared with the selection current at that time.
            var selectedTemplate = ProjectTemplateItems[SelectedProjectTemplateIndex];
            await selectedTemplate.InitializeOptions();

            // A template chosen while these options loaded has its own load, which sets the
            // options and flags.
            if (SelectedProjectTemplateIndex != -1 && ProjectTemplateItems[SelectedProjectTemplateIndex] != selectedTemplate)
                return;

            TemplateOptions = selectedTemplate.Options;

            IsLoadingOptions = false;
            IsRunningAction = false;
        }

        private async void ShowLocationPicker()
        {
            var projectDirectory = Path.GetDirectoryName(Project.FilePath) + Path.DirectorySeparatorChar;
            var selectedFolder = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow, projectDirectory, false, Environment.SpecialFolder.Desktop);
            // A blank result, as from a cancelled picker, leaves DirectoryLocation unchanged.
            if (!string.IsNullOrWhiteSpace(selectedFolder))
            {
                DirectoryLocation = selectedFolder;
            }
        }

        private async void CreateItem()
        {
            // The checks run in order: the folder must exist, then the template index must be in
            // range; the null-conditional counts a missing template list as zero templates, so any
            // index fails.
            if (!Directory.Exists(DirectoryLocation))
            {
                await SharedAPIUtilities.ShowErrorMessage("Error!", "Directory location for project item doesn't exist", "OK");
            }
            else if (SelectedProjectTemplateIndex < 0 || SelectedProjectTemplateIndex >= (ProjectTemplateItems?.Count ?? 0))
            {
                await SharedAPIUtilities.ShowErrorMessage("Error!", "No item template is selected", "OK");
            }
            else
            {
                IsCreating = true;
                IsRunningAction = true;

                // The language is taken by SelectedLanguageIndex, not SelectedLanguage; an empty
                // list or an out-of-range index yields null and so an empty LanguageName, e.g. two
                // languages with index 2 give "".
                var language = TemplateLanguages.Count > 0 && SelectedLanguageIndex >= 0 && SelectedLanguageIndex < TemplateLanguages.Count ? TemplateLanguages[SelectedLanguageIndex] : null;

                // TemplateOptions is passed as the current list, so the values the user edited on
                // the option objects go into the command.
                var command = new NewCmd()
                {
                    StartDirectory = DirectoryLocation,
                    OutputName = ItemName,
                    TemplateName = ProjectTemplateItems[SelectedProjectTemplateIndex].ShortName,
                    LanguageName = language?.Name ?? "",
                    TemplateOptions = TemplateOptions,
                    IsDryRun = IsDryRun,
                    ShouldForce = ShouldOverwrite
                };
                // The command's output is not inspected here; the busy flags are cleared once it
                // returns.
                await CommandRunner.RunDotnetCommand(command);

                IsCreating = false;
                IsRunningAction = false;
            }          
        }
    }
}
