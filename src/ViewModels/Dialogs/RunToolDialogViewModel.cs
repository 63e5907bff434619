using TelleBex.Helpers;
using TelleBex.Models;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace TelleBex.ViewModels.Dialogs
{
    /// <summary>
    /// Dialog state for running a tool: which tool, its arguments and the folder it runs in.
    /// </summary>
    internal class RunToolDialogViewModel : ChangeNotifier
    {
        private int _selectedToolIndex;
        private string _arguments;
        private string _runInDirectory;

        public RunToolDialogViewModel(List<DotnetTool> tools)
        {
            Tools = tools;
            // The first tool is chosen when there is one; -1 means none.
            SelectedToolIndex = tools.Count > 0 ? 0 : -1;
            Arguments = "";
            RunInDirectory = "";
        }

        public List<DotnetTool> Tools { get; }

        public int SelectedToolIndex
        {
            get { return _selectedToolIndex; }
            set
            {
                _selectedToolIndex = value;
                NotifyPropertyChanged(nameof(SelectedToolIndex));
            }
        }

        public string Arguments
        {
            get { return _arguments; }
            set
            {
                _arguments = value;
                NotifyPropertyChanged(nameof(Arguments));
            }
        }

        public string RunInDirectory
        {
            get { return _runInDirectory; }
            set
            {
                _runInDirectory = value;
                NotifyPropertyChanged(nameof(RunInDirectory));
            }
        }

        public ICommand ChooseRunInDirectory
        {
            get { return new RelayCommand(ChooseRunInDirectoryFolder); }
        }

        private async void ChooseRunInDirectoryFolder()
        {
            string foundPath = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow, "", false, Environment.SpecialFolder.Desktop);

            // Cancelling the picker returns nothing and keeps the current folder.
            if (!string.IsNullOrWhiteSpace(foundPath))
            {
                RunInDirectory = foundPath;
            }
        }
    }
}
