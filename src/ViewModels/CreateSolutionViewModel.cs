/*
 * Backs the tab that creates a solution file in a chosen folder. CreateNewSolution trims and
 * checks the name and folder, then runs a NewCmd with the "sln" template. On a real success it
 * works out which solution file was written and passes a new DotnetProject for it, with no parent,
 * to the creation handler. IsCreating and IsRunningAction stay raised while the command runs.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace TelleBex.ViewModels;
internal class CreateSolutionViewModel : BaseViewModel, IProjectTabItem
{
	public CreateSolutionViewModel(IChangeViewModel viewModelChanger, ICreatedNewProject createdProjectHandler) : base(viewModelChanger)
	{
		this.SolutionName = "";
		this.DirectoryLocation = "";
		this._createdProjectHandler = createdProjectHandler;
	}

	private string _solutionName;
	public string SolutionName
	{
		get { return _solutionName; }
		set { _solutionName = value; NotifyPropertyChanged(nameof(SolutionName)); }
	}

	private string _directoryLocation;
	public string DirectoryLocation
	{
		get { return _directoryLocation; }
		set { _directoryLocation = value; NotifyPropertyChanged(nameof(DirectoryLocation)); NotifyPropertyChanged(nameof(HasDirectoryLocation)); }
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

	private bool _isCreating;
	public bool IsCreating
	{
		get { return _isCreating; }
		set { _isCreating = value; NotifyPropertyChanged(nameof(IsCreating)); }
	}

	/// <summary>
	/// A null or empty location counts as none; whitespace still counts as a location.
	/// </summary>
	public bool HasDirectoryLocation => this._directoryLocation is not null && this._directoryLocation.Length > 0;

	public ICommand ChooseOutputFolder
	{
		get => new RelayCommand(ShowLocationPicker);
	}

	public ICommand CreateSolution
	{
		get => new RelayCommand(CreateNewSolution);
	}

	public bool HasInitialized { get; set; }

	private bool _isRunningAction;
	private ICreatedNewProject _createdProjectHandler;

	public bool IsRunningAction { get => _isRunningAction; set { _isRunningAction = value; NotifyPropertyChanged(nameof(IsRunningAction)); } }

	public void Initialize()
	{

	}

	public string TabName => "New Solution";

	public DotnetProject Project => null;

	public void Cleanup()
	{

	}

	public async void ShowLocationPicker()
	{
		// The picker starts from the desktop special folder with no initial path.
		var folderPath = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow, "", false, Environment.SpecialFolder.Desktop);
		if (!string.IsNullOrWhiteSpace(folderPath))
		{
			this.DirectoryLocation = folderPath;
		}
	}
	public async void CreateNewSolution()
	{
		// The trimmed name is stored back before it is checked.
		this.SolutionName = this.SolutionName.Trim();
		// A blank name and a missing folder both show the same folder error.
		if (string.IsNullOrWhiteSpace(this.SolutionName) || !Directory.Exists(this.DirectoryLocation))
		{
			await SharedAPIUtilities.ShowErrorMessage("Error!", "Directory location for solution doesn't exist", "OK");
		}
		else
		{
			this.IsCreating = true;
			this.IsRunningAction = true;
			var result = await CommandRunner.RunDotnetCommand(new NewCmd()
			{
				StartDirectory = this.DirectoryLocation,
				OutputName = this.SolutionName,
				TemplateName = "sln",
				ShouldForce = this.ShouldOverwrite,
				IsDryRun = this.IsDryRun,
				ShouldListTemplates = false,
			});
			// After a dry run or a failed command, the handler is not called.
			if (result.DidSucceed && !this.IsDryRun)
			{
				string projectPath = this.DirectoryLocation.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? this.DirectoryLocation : DirectoryLocation + System.IO.Path.DirectorySeparatorChar;
				// E.g. folder C:\src and name Shop give C:\src\Shop.sln.
				projectPath = projectPath + this.SolutionName + ".sln";
				// Newer SDKs write a .slnx instead: the newer of the two is the one just written.
				if (File.Exists(projectPath + "x") && File.GetLastWriteTimeUtc(projectPath + "x") >= File.GetLastWriteTimeUtc(projectPath))
				{
					// If only the .slnx exists, GetLastWriteTimeUtc returns a fixed earliest time
					// for the missing .sln, so the .slnx still wins.
					projectPath += "x";
				}
				// A new solution is reported with no parent solution.
				this._createdProjectHandler?.CreatedNewProject(new DotnetProject(projectPath), this, null);
			}
			// Reset whether or not the command succeeded.
			this.IsCreating = false;
			this.IsRunningAction = false;
		}
	}
}
