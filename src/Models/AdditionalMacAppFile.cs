/*
 * Holds one extra file to be copied into a Mac app bundle: its path relative to the project, the
 * bundle folder and sub-path it lands in, and whether it is code-signed on copy. Each setter
 * raises a property-change notification so bound views refresh. The folder is kept twice: as the
 * MacAppFolder enum, which is serialized, and as an int index bound to a combobox. The AppFolder
 * and SelectedFolderIndex setters keep the two in step.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TelleBex.Models {
    internal class AdditionalMacAppFile : ChangeNotifier {
        #region Constructor
        public AdditionalMacAppFile() {
            RelativeFilePathToProject = "";
            SubPathInAppFile = "";
            CodeSignFileOnCopy = true;
            SelectedFolderIndex = 0;
            // SelectedFolderIndex casts the list position straight to MacAppFolder, so entry i
            // stands for enum value i and this order must follow the enum's numbering.
            AvailableFolders = new List<string> { "MacOS (Main Executable Folder)", "Resources", "Frameworks" };
        }
        #endregion

        #region Properties
        string _relativeFilePathToProject;
        public string RelativeFilePathToProject {
            get => _relativeFilePathToProject;
            set {
                _relativeFilePathToProject = value;
                NotifyPropertyChanged(nameof(RelativeFilePathToProject));
            }
        }
        MacAppFolder _appFolder;
        public MacAppFolder AppFolder {
            get => _appFolder;
            set {
                _appFolder = value;
                NotifyPropertyChanged(nameof(AppFolder));

                // Writes the backing field rather than the property so the two setters don't call
                // each other without end. This also lets a deserialized AppFolder restore the
                // index, since SelectedFolderIndex itself is ignored by JSON.
                _selectedFolderIndex = (int)value;
            }
        }
        string _subPathInAppFile;
        public string SubPathInAppFile {
            get => _subPathInAppFile;
            set {
                _subPathInAppFile = value;
                NotifyPropertyChanged(nameof(SubPathInAppFile));
            }
        }

        bool _codeSignFileOnCopy;
        public bool CodeSignFileOnCopy {
            get => _codeSignFileOnCopy;
            set {
                _codeSignFileOnCopy = value;
                NotifyPropertyChanged(nameof(CodeSignFileOnCopy));
            }
        }


        int _selectedFolderIndex;
        /// <summary>
        /// Index of the currently selected folder.
        /// Bound to combobox since I couldn't find a good way to bind the enum itself.
        /// </summary>
        [JsonIgnore]
        public int SelectedFolderIndex {
            get => _selectedFolderIndex;
            set {
                _selectedFolderIndex = value;
                AppFolder = (MacAppFolder)value;
                NotifyPropertyChanged(nameof(SelectedFolderIndex));
            }
        }

        List<string> _availableFolders;
        /// <summary>
        /// All of the folders that can be selected.
        /// </summary>
        [JsonIgnore]
        public List<string> AvailableFolders {
            get => _availableFolders;
            set {
                _availableFolders = value;
                NotifyPropertyChanged(nameof(AvailableFolders));
            }
        }
        #endregion
    }
}
