/*
 * Wraps the Ookii Vista open, save and folder dialogs used to pick project files, icon files,
 * folders and files of given types. Each public async method queues its synchronous private twin
 * on the application dispatcher with InvokeAsync and awaits the value, so callers off the UI
 * thread can still show a dialog. The ways of reporting a cancel differ: an empty list for project
 * files, "" for the icon, null for the folder, and a SelectFilesResult with false and an empty
 * list for typed files.
 */
using TelleBex.Models;
using Ookii.Dialogs.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace TelleBex.Helpers
{
    class FileUtilities
    {
        /// <summary>
        /// Unlike the other pickers, this one is public and synchronous, so it runs on whatever
        /// thread calls it. SelectProjectFilesAsync is the dispatcher-marshalled form.
        /// </summary>
        public static List<string> SelectProjectFiles(Window window, bool selectMultiple = false)
        {
            VistaOpenFileDialog dlg = new VistaOpenFileDialog();
            dlg.AddExtension = true;
            // The filter is a run of label|patterns pairs joined by bars, and the first pair is
            // the one selected at first.
            dlg.Filter = "Project Files|*.sln;*.slnx;*.csproj;*.fsproj;*.vbproj|Visual Studio Solutions|*.sln;*.slnx|C# Projects|*.csproj|F# Projects|*.fsproj|VB Projects|*.vbproj|All Files (*.*)|*.*";
            dlg.Title = "Choose File...";
            dlg.Multiselect = selectMultiple;

            // ShowDialog returns bool?, so comparing with true treats both false and null as a
            // cancel.
            if (dlg.ShowDialog(window) == true)
            {
                // FileNames still holds the single chosen path when Multiselect is off.
                return new List<string>(dlg.FileNames);
            }

            return new List<string>();
        }

        public static async Task<List<string>> SelectProjectFilesAsync(Window window, bool selectMultiple = false)
        {
            return await Application.Current.Dispatcher.InvokeAsync<List<string>>(() =>
            {
                return SelectProjectFiles(window, selectMultiple);
            });
        }

        private static string SelectIconFileNonAsync(Window window, string beginPath = "")
        {
            VistaOpenFileDialog dlg = new VistaOpenFileDialog();
            dlg.AddExtension = true;
            dlg.Filter = "macOS Icon Files|*.icns|All Files (*.*)|*.*";
            dlg.Title = "Choose File...";
            dlg.Multiselect = false;

            // A non-blank beginPath is placed in the file name box as the starting choice.
            if (!String.IsNullOrWhiteSpace(beginPath))
            {
                dlg.FileName = beginPath;
            }

            if (dlg.ShowDialog(window) == true)
            {
                return dlg.FileName;
            }

            return "";
        }

        public static async Task<string> SelectIconFile(Window window, string beginPath = "")
        {
            return await Application.Current.Dispatcher.InvokeAsync<string>(() =>
            {
                return SelectIconFileNonAsync(window, beginPath);
            });
        }

        private static string SelectFolderNonAsync(Window window, string beginPath = "", bool useSpecialRootFolder = false, Environment.SpecialFolder specialRootFolder = Environment.SpecialFolder.Desktop)
        {
            VistaFolderBrowserDialog dlg = new VistaFolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            dlg.UseDescriptionForTitle = true;
            dlg.Description = "Choose folder...";

            // The root folder changes only when the flag is set, so specialRootFolder, Desktop by
            // default, is ignored otherwise.
            if (useSpecialRootFolder)
            {
                dlg.RootFolder = specialRootFolder;
            }
            
            if (!String.IsNullOrWhiteSpace(beginPath))
            {
                dlg.SelectedPath = beginPath;
            }

            // A confirmed dialog with a blank path is treated as a cancel and returns null.
            if (dlg.ShowDialog(SharedAPIUtilities.AppWindow) == true && !String.IsNullOrWhiteSpace(dlg.SelectedPath))
            {
                return dlg.SelectedPath;
            }

            return null;
        }

        public static async Task<string> SelectFolder(Window window, string beginPath = "", bool useSpecialRootFolder = false, Environment.SpecialFolder specialRootFolder = Environment.SpecialFolder.Desktop)
        {
            return await Application.Current.Dispatcher.InvokeAsync<string>(() =>
            {
                return SelectFolderNonAsync(window, beginPath, useSpecialRootFolder, specialRootFolder);
            });
        }

        private static SelectFilesResult SelectFileWithTypesNonAsync(Window window, List<FileExtensionWithName> extensions, string beginPath = "", bool isMultiSelectEnabled = false, string title = "", bool isSavingFile = false)
        {
            VistaFileDialog unifiedDlg;

            // isSavingFile chooses between a save and an open dialog. Multiselect exists only on
            // the open dialog, which is why the cast below is done only in that case.
            if (!isSavingFile)
            {
                unifiedDlg = new VistaOpenFileDialog();
            }
            else
            {
                unifiedDlg = new VistaSaveFileDialog();
            }

            if (!isSavingFile)
            {
                (unifiedDlg as VistaOpenFileDialog).Multiselect = isMultiSelectEnabled;
            }

            unifiedDlg.AddExtension = true;
            unifiedDlg.Title = string.IsNullOrWhiteSpace(title) ? (isMultiSelectEnabled ? "Choose files..." : "Choose file...") : title;
            StringBuilder extensionsBuilder = new StringBuilder();

            // A null list leaves only the All Files entry in the filter.
            if (extensions == null)
            {
                extensions = new List<FileExtensionWithName>();
            }

            // Each entry becomes "Name|*.Extension", with a bar in front of every entry after the
            // first. For example, Images/png and Text/txt give "Images|*.png|Text|*.txt". A null
            // Name or Extension throws when it is trimmed.
            for (int i = 0; i < extensions.Count; i++)
            {
                string extensionWithName = string.Format("{1}|*.{0}", extensions[i].Extension.Trim(), extensions[i].Name.Trim());
                if (i > 0)
                {
                    extensionWithName = string.Format("|{0}", extensionWithName);
                }

                extensionsBuilder.Append(extensionWithName);
            }

            // The bar before "All Files" comes only after the extensions there are.
            string allFilesPart = string.Format("{0}All Files (*.*)|*.*", extensionsBuilder.Length > 0 ? extensionsBuilder.ToString().Trim() + "|" : "");
            unifiedDlg.Filter = allFilesPart;

            if (!String.IsNullOrWhiteSpace(beginPath))
            {
                unifiedDlg.FileName = beginPath;
            }

            if (unifiedDlg.ShowDialog(window) == true)
            {
                // A save dialog also reports its single chosen path through FileNames.
                return new SelectFilesResult(true, new List<string>(unifiedDlg.FileNames));
            }

            return new SelectFilesResult(false, new List<string>());
        }

        public static async Task<SelectFilesResult> SelectFileWithTypes(Window window, List<FileExtensionWithName> extensions, string beginPath = "", bool isMultiSelectEnabled = false, string title = "", bool isSavingFile = false)
        {
            return await Application.Current.Dispatcher.InvokeAsync<SelectFilesResult>(() =>
            {
                return SelectFileWithTypesNonAsync(window, extensions, beginPath, isMultiSelectEnabled, title, isSavingFile);
            });
        }

    }
}
