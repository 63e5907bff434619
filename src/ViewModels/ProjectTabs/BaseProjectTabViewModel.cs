/*
 * Gives project tab view models shared commands that fill file-type template options: picking one
 * file or folder, picking several files, and clearing a single choice. Each command receives the
 * option object from the view and writes the chosen path into it. When the concrete view model
 * also implements IProjectTabItem, dialogs open in the project's folder and paths are stored
 * relative to the project file. Otherwise dialogs get an empty start path and the selected paths
 * are stored as returned.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.TemplateOptions;

namespace TelleBex.ViewModels.ProjectTabs
{
    class BaseProjectTabViewModel : ChangeNotifier
    {
        /// <summary>
        /// Each get builds a new command typed to the option class, so the bound command parameter
        /// must be that kind of option.
        /// </summary>
        public ICommand PickFile
        {
            get
            {
                return new RelayCommand<DotnetTemplateOptionSingleFile>((o) => { ChooseFile(o); });
            }
        }

        public ICommand PickMultipleFiles
        {
            get
            {
                return new RelayCommand<DotnetTemplateOptionMultipleFiles>((o) => { ChooseMultipleFiles(o); });
            }
        }

        public ICommand RemoveFileChoice
        {
            get
            {
                return new RelayCommand<DotnetTemplateOptionSingleFile>((o) => { RemoveFileFromSingleFileOption(o); });
            }
        }

        private async void ChooseFile(DotnetTemplateOptionSingleFile option)
        {
            // Stays empty when the view model has no project, so the dialog gets an empty start
            // path.
            string directoryToOpen = "";
            if (this is IProjectTabItem item)
            {
                directoryToOpen = Path.GetDirectoryName(item.Project.FilePath) + Path.DirectorySeparatorChar;
            }

            // Folder options use the folder picker; all other options use a file picker limited to
            // the option's AllowedExtensions.
            if (option.IsFolderSelection)
            {
                var selectedFolder = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow, directoryToOpen, false, Environment.SpecialFolder.Desktop);
                if (!string.IsNullOrWhiteSpace(selectedFolder))
                {
                    if (this is IProjectTabItem item1)
                    {
                        var projectPath = item1.Project.FilePath;
                        // The value goes through Utilities.MakeRelativePath with the project file
                        // path as base.
                        option.Value = Utilities.MakeRelativePath(projectPath, selectedFolder);
                    }
                    else
                    {
                        option.Value = selectedFolder;
                    }
                    
                }
            }
            else
            {
                var result = await FileUtilities.SelectFileWithTypes(SharedAPIUtilities.AppWindow, option.AllowedExtensions, directoryToOpen, false, "", false);
                // Only the first selected file is kept; a cancelled or empty selection leaves
                // Value as it was.
                if (result != null && result.DidSelectFiles && result.SelectedFiles.Count > 0)
                {
                    if (this is IProjectTabItem item1)
                    {
                        var projectPath = item1.Project.FilePath;
                        option.Value = Utilities.MakeRelativePath(projectPath, result.SelectedFiles[0]);
                    }
                    else
                    {
                        option.Value = result.SelectedFiles[0];
                    }
                }
            }
        }

        private void RemoveFileFromSingleFileOption(DotnetTemplateOptionSingleFile option)
        {
            option.Value = "";
        }

        private async void ChooseMultipleFiles(DotnetTemplateOptionMultipleFiles option)
        {
            string directoryToOpen = "";
            if (this is IProjectTabItem item)
            {
                directoryToOpen = Path.GetDirectoryName(item.Project.FilePath) + Path.DirectorySeparatorChar;
            }

            var result = await FileUtilities.SelectFileWithTypes(SharedAPIUtilities.AppWindow, option.AllowedExtensions, directoryToOpen, true, "", false);
            if (result != null && result.DidSelectFiles && result.SelectedFiles.Count > 0)
            {
                // Files are appended to the existing Values, and a file already present, compared
                // as the stored string, is not added again, so picking the same file twice keeps
                // one entry.
                foreach (var file in result.SelectedFiles)
                {
                    if (this is IProjectTabItem item1)
                    {
                        var relativeFile = Utilities.MakeRelativePath(item1.Project.FilePath, file);
                        if (!option.Values.Contains(relativeFile))
                        {
                            option.Values.Add(relativeFile);
                        }
                    }
                    else
                    {
                        if (!option.Values.Contains(file))
                        {
                            option.Values.Add(file);
                        }
                    }
                }
            }
        }
    }
}
