using System.Collections.Generic;

namespace TelleBex.Models
{
    /// <summary>
    /// Used to tell the UI what has been selected.
    /// </summary>
    class SelectFilesResult
    {
        /// <summary>
        /// Whether or not anything was selected in the UI.
        /// </summary>
        public bool DidSelectFiles { get; set; }
        /// <summary>
        /// The files that were selected in the UI.
        /// </summary>
        public List<string> SelectedFiles { get; set; }

        public SelectFilesResult(bool didSelectFiles, List<string> selectedFiles)
        {
            DidSelectFiles = didSelectFiles;
            SelectedFiles = selectedFiles;
        }
    }
}
