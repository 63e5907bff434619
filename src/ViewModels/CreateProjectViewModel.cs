/*
 * Backs the tab that creates a .NET project, either on its own or added to a parent solution.
 * Initialize loads the project templates once. Choosing a template index fills the language list,
 * picks the template's default language and starts loading its options. CreateNewProject checks
 * the name and folder and runs a NewCmd through CommandRunner. On a real, non-dry success it
 * builds the project file path, adds that path to the parent solution if there is one, and reports
 * the new DotnetProject to the creation handler. IsCreating, IsLoadingProjectTypes and
 * IsLoadingOptions feed the derived loading flags.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TelleBex.ViewModels;
internal class CreateProjectViewModel : BaseViewModel, IProjectTabItem
{
	public CreateProjectViewModel(IChangeViewModel viewModelChanger, ICreatedNewProject createdProjectHandler, DotnetProject parentSolution = null) : base(viewModelChanger)
	{
		this.ProjectName = "";
		this.DirectoryLocation = "";
		// ProjectTemplates is still null here, so the setter's template branch is skipped.
		this.SelectedProjectTemplateIndex = 0;
		ParentSolution = parentSolution;
		if (this.ParentSolution is not null)
		{
			// The folder defaults to the solution's directory with a trailing separator, e.g.
			// C:\src\App.sln gives C:\src\.
			this.DirectoryLocation = System.IO.Path.GetDirectoryName(this.ParentSolution.FilePath) + System.IO.Path.DirectorySeparatorChar;
		}
		this._createdProjectHandler = createdProjectHandler;
		this.ShouldOverwrite = false;
		this.IsDryRun = false;
		this.IsCreating = false;
		this.IsLoadingProjectTypes = false;
		this.IsLoadingOptions = false;
	}

	private ICreatedNewProject _createdProjectHandler;

	public async void Initialize()
	{
		// Only the first call loads templates; later calls do nothing.
		if (!this.HasInitialized)
		{
			this.HasInitialized = true;
			this.IsLoadingProjectTypes = true;
			this.IsRunningAction = true;
			this.ProjectTemplates = await DotnetTemplate.GetAvailableTemplates(TemplateType.Project, true);
			this.IsLoadingProjectTypes = false;
			this.IsRunningAction = false;
			// Setting the index after the list arrives runs the setter branch that fills languages
			// and starts loading options.
			this.SelectedProjectTemplateIndex = 0;
		}
	}

	private DotnetProject _parentSolution;
	public DotnetProject ParentSolution
	{
		get { return _parentSolution; }
		set { _parentSolution = value; NotifyPropertyChanged(nameof(ParentSolution)); NotifyPropertyChanged(nameof(HasSolution)); NotifyPropertyChanged(nameof(SolutionName)); }
	}

	private List<DotnetTemplate> _projectTemplates;
	public List<DotnetTemplate> ProjectTemplates
	{
		get { return _projectTemplates; }
		set { _projectTemplates = value; NotifyPropertyChanged(nameof(ProjectTemplates)); }
	}

	private int _selectedProjectTemplateIndex;
	public int SelectedProjectTemplateIndex
	{
		get { return _selectedProjectTemplateIndex; }
		set
		{
			_selectedProjectTemplateIndex = value;
			NotifyPropertyChanged(nameof(SelectedProjectTemplateIndex));
			// An index of -1 or a missing list skips the refresh. An empty list gives no
			// languages, so no default is chosen and LoadTemplateOptions sets empty options.
			if (value != -1 && this.ProjectTemplates is not null)
			{
				if (this.ProjectTemplates.Count > 0)
				{
					this.TemplateLanguages = this.ProjectTemplates[this.SelectedProjectTemplateIndex].Languages;
				}
				else
				{
					this.TemplateLanguages = new();
				}
				// If no language is marked default, SelectedLanguage keeps its previous value.
				var defaultLang = this.TemplateLanguages.Where(x => x.IsDefault).FirstOrDefault();
				if (defaultLang is not null)
				{
					this.SelectedLanguage = defaultLang;
				}
				// LoadTemplateOptions is async void, so the setter returns before the options have
				// loaded.
				LoadTemplateOptions();
			}
		}
	}

	private List<DotnetLanguage> _templateLanguages;
	public List<DotnetLanguage> TemplateLanguages
	{
		get { return _templateLanguages; }
		set { _templateLanguages = value; NotifyPropertyChanged(nameof(TemplateLanguages)); }
	}

	private List<DotnetTemplateOption> _templateOptions;
	public List<DotnetTemplateOption> TemplateOptions
	{
		get { return _templateOptions; }
		set { _templateOptions = value; NotifyPropertyChanged(nameof(TemplateOptions)); NotifyPropertyChanged(nameof(HasNoOptionsAvailable)); }
	}

	private int _selectedLanguageIndex;
	public int SelectedLanguageIndex
	{
		get { return _selectedLanguageIndex; }
		set { _selectedLanguageIndex = value; NotifyPropertyChanged(nameof(SelectedLanguageIndex)); }
	}

	private DotnetLanguage _selectedLanguage;
	public DotnetLanguage SelectedLanguage
	{
		get { return _selectedLanguage; }
		set { _selectedLanguage = value; NotifyPropertyChanged(nameof(SelectedLanguage)); }
	}

	private string _directoryLocation;
	public string DirectoryLocation
	{
		get { return _directoryLocation; }
		set { _directoryLocation = value; NotifyPropertyChanged(nameof(DirectoryLocation)); }
	}

	private string _projectName;
	public string ProjectName
	{
		get { return _projectName; }
		set { _projectName = value; NotifyPropertyChanged(nameof(ProjectName)); }
	}

	private bool _isDryRun;
	public bool IsDryRun
	{
		get { return _isDryRun; }
		set { _isDryRun = value; NotifyPropertyChanged(nameof(IsDryRun)); }
	}

	private bool _shouldOverwrite;
	public bool ShouldOverwrite
	{
		get { return _shouldOverwrite; }
		set { _shouldOverwrite = value; NotifyPropertyChanged(nameof(ShouldOverwrite)); }
	}

	private bool _isLoadingProjectTypes;
	public bool IsLoadingProjectTypes
	{
		get { return _isLoadingProjectTypes; }
		set { _isLoadingProjectTypes = value; NotifyPropertyChanged(nameof(IsLoadingProjectTypes)); NotifyPropertyChanged(nameof(IsDoneLoading)); NotifyPropertyChanged(nameof(HasNoOptionsAvailable)); NotifyPropertyChanged(nameof(IsLoadingProjectTypesOrCreating)); }
	}

	private bool _isLoadingOptions;
	public bool IsLoadingOptions
	{
		get { return _isLoadingOptions; }
		set { _isLoadingOptions = value; NotifyPropertyChanged(nameof(IsLoadingOptions)); NotifyPropertyChanged(nameof(IsDoneLoading)); NotifyPropertyChanged(nameof(HasNoOptionsAvailable)); }
	}
	/// <summary>
	/// True only when no template, option or creation work is running.
	/// </summary>
	public bool IsDoneLoading => !IsLoadingOptions && !IsLoadingProjectTypes && !IsCreating;

	private bool _isCreating;
	public bool IsCreating
	{
		get { return _isCreating; }
		set { _isCreating = value; NotifyPropertyChanged(nameof(IsCreating)); NotifyPropertyChanged(nameof(IsDoneLoading)); NotifyPropertyChanged(nameof(HasNoOptionsAvailable)); NotifyPropertyChanged(nameof(IsLoadingProjectTypesOrCreating)); }
	}

	public bool IsLoadingProjectTypesOrCreating => this._isCreating || IsLoadingProjectTypes;
	public bool HasSolution => this.ParentSolution is not null;
	public string SolutionName => this.ParentSolution?.Name;

	/// <summary>
	/// True only after loading ends with a loaded but empty option list; null options don't count
	/// as empty.
	/// </summary>
	public bool HasNoOptionsAvailable => IsDoneLoading && TemplateOptions is not null && TemplateOptions.Count == 0;

	public ICommand ChooseOutputFolder
	{
		get => new RelayCommand(ShowLocationPicker);
	}

	public ICommand CreateProject
	{
		get => new RelayCommand(CreateNewProject);
	}

	public bool HasInitialized { get; set; }

	private bool _isRunningAction;
	public bool IsRunningAction { get => _isRunningAction; set { _isRunningAction = value; NotifyPropertyChanged(nameof(IsRunningAction)); } }

	public string TabName
	{
		get
		{
			// Without a parent, or with a parent that isn't a solution, the tab reads "New
			// Project".
			if (this.ParentSolution is null || !this.ParentSolution.IsSolution)
			{
				return "New Project";
			}
			return "Add Project";
		}
	}

	/// <summary>
	/// This tab has no project yet, so Project is always null.
	/// </summary>
	public DotnetProject Project => null;

	public void Cleanup()
	{

	}
	private async void LoadTemplateOptions()
	{
		this.IsLoadingOptions = true;
		this.IsRunningAction = true;
		// Options are cleared first, so the previous template's options aren't shown while the new
		// ones load.
		this.TemplateOptions = new();
		if (this.ProjectTemplates.Count > 0)
		{
			var selectedTemplate = this.ProjectTemplates[this.SelectedProjectTemplateIndex];
			await selectedTemplate.InitializeOptions();
			// Options is read only after InitializeOptions has completed.
			this.TemplateOptions = selectedTemplate.Options;
		}
		else
		{
			this.TemplateOptions = new();
		}
		this.IsLoadingOptions = false;
		this.IsRunningAction = false;
	}

	public async void ShowLocationPicker()
	{
		// With a parent solution the picker starts in the solution's folder; the third argument is
		// true only when there is no parent.
		var folderPath = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow, this.ParentSolution is null ? "" : System.IO.Path.GetDirectoryName(this.ParentSolution.FilePath) + System.IO.Path.DirectorySeparatorChar, 
			this.ParentSolution is null, Environment.SpecialFolder.Personal);
		// A blank result leaves DirectoryLocation unchanged.
		if (!string.IsNullOrWhiteSpace(folderPath))
		{
			this.DirectoryLocation = folderPath;
		}
	}
	public async void CreateNewProject()
	{
		// The trimmed name is written back, so the view shows the name actually used.
		this.ProjectName = this.ProjectName.Trim();
		if (string.IsNullOrWhiteSpace(this.ProjectName))
		{
			await SharedAPIUtilities.ShowErrorMessage("Error!", "Project name cannot be blank", "OK");
		}
		else if (!Directory.Exists(this.DirectoryLocation))
		{
			await SharedAPIUtilities.ShowErrorMessage("Error!", "Directory location for project doesn't exist", "OK");
		}
		else
		{
			this.IsCreating = true;
			this.IsRunningAction = true;
			// With the index -1 or past the list's end, falls back to the template's default language,
			// which also gives the project file's extension; with none, the tool gets an empty
			// language name.
			DotnetLanguage lang = this.TemplateLanguages.Count > 0 && this.SelectedLanguageIndex >= 0 && this.SelectedLanguageIndex < this.TemplateLanguages.Count ? this.TemplateLanguages[this.SelectedLanguageIndex] : this.TemplateLanguages.FirstOrDefault(x => x.IsDefault);
			var result = await CommandRunner.RunDotnetCommand(new NewCmd()
			{
				StartDirectory = this.DirectoryLocation,
				OutputName = this.ProjectName,
				TemplateName = this.ProjectTemplates[this.SelectedProjectTemplateIndex].ShortName,
				LanguageName = lang?.Name ?? "",
				TemplateOptions = this.TemplateOptions,
				IsDryRun = this.IsDryRun,
				ShouldForce = this.ShouldOverwrite
			});
			// After a dry run or a failed command, no path is built, nothing is added to a
			// solution and the handler is not called.
			if (result.DidSucceed && !this.IsDryRun)
			{
				string projectPath = this.DirectoryLocation.EndsWith(Path.DirectorySeparatorChar.ToString()) ? this.DirectoryLocation : DirectoryLocation + Path.DirectorySeparatorChar;
				// The project sits in a folder named after itself, e.g. folder C:\src and name Api
				// give C:\src\Api\Api plus the language's extension; with no language, nothing is
				// appended.
				projectPath += this.ProjectName + Path.DirectorySeparatorChar + this.ProjectName + lang?.GetProjectExtension(true);
				if (this.ParentSolution is not null)
				{
					// The new project is added to the parent solution before the handler hears of
					// it.
					await CommandRunner.RunDotnetCommand(new SlnCmd()
					{
						FilePath = this.ParentSolution.FilePath,
						CommandType = SlnCommandType.Add,
						ProjectPaths = new() { projectPath }
					});
				}
				var project = new DotnetProject(projectPath)
				{
					IsSubproject = this.ParentSolution is not null,
					Parent = this.ParentSolution
				};
				// The handler gets the project, this tab and the parent solution, which is null
				// for a standalone project.
				this._createdProjectHandler?.CreatedNewProject(project, this, this.ParentSolution);
			}
			// Reset on every path that reaches creation, including failures and dry runs.
			this.IsCreating = false;
			this.IsRunningAction = false;
		}
	}
}
