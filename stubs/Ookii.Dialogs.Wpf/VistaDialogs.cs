// Stand-in for Ookii.Dialogs.Wpf's file and folder dialogs (package not served here), written from
// TelleBex's callers; each hands on to WPF's own Microsoft.Win32 dialog.
using System;
using System.Windows;
using Microsoft.Win32;

namespace Ookii.Dialogs.Wpf
{
    public abstract class VistaFileDialog
    {
        private readonly FileDialog _dialog;

        protected VistaFileDialog(FileDialog dialog)
        {
            _dialog = dialog;
        }

        public bool AddExtension { get => _dialog.AddExtension; set => _dialog.AddExtension = value; }
        public string Filter { get => _dialog.Filter; set => _dialog.Filter = value; }
        public string Title { get => _dialog.Title; set => _dialog.Title = value; }
        public string FileName { get => _dialog.FileName; set => _dialog.FileName = value; }
        public string[] FileNames => _dialog.FileNames;

        public bool? ShowDialog(Window owner) => owner == null ? _dialog.ShowDialog() : _dialog.ShowDialog(owner);
    }

    public class VistaOpenFileDialog : VistaFileDialog
    {
        private readonly OpenFileDialog _openDialog;

        public VistaOpenFileDialog() : this(new OpenFileDialog())
        {
        }

        private VistaOpenFileDialog(OpenFileDialog dialog) : base(dialog)
        {
            _openDialog = dialog;
        }

        public bool Multiselect { get => _openDialog.Multiselect; set => _openDialog.Multiselect = value; }
    }

    public class VistaSaveFileDialog : VistaFileDialog
    {
        public VistaSaveFileDialog() : base(new SaveFileDialog())
        {
        }
    }

    public class VistaFolderBrowserDialog
    {
        private readonly OpenFolderDialog _dialog = new();

        /// <summary>
        /// WPF's folder dialog always lets the user make a folder.
        /// </summary>
        public bool ShowNewFolderButton { get; set; } = true;
        public bool UseDescriptionForTitle { get; set; }
        public string Description { get; set; } = "";
        public Environment.SpecialFolder RootFolder { get; set; } = Environment.SpecialFolder.Desktop;
        public string SelectedPath { get; set; } = "";

        public bool? ShowDialog(Window owner)
        {
            if (UseDescriptionForTitle)
            {
                _dialog.Title = Description;
            }
            _dialog.RootDirectory = Environment.GetFolderPath(RootFolder);
            _dialog.FolderName = SelectedPath;
            bool? result = owner == null ? _dialog.ShowDialog() : _dialog.ShowDialog(owner);
            if (result == true)
            {
                SelectedPath = _dialog.FolderName;
            }
            return result;
        }
    }
}
