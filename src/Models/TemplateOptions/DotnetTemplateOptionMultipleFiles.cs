/*
 * Models a dotnet option that takes several file paths, listed in an observable collection so a
 * bound view tracks additions and removals. GetCLIOutput repeats the option's last flag once for
 * each non-blank path, and RemoveFileChoice lets the view drop one path at a time through
 * RemoveSelection.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace TelleBex.Models.TemplateOptions;

/// <summary>
/// Represents an option to Dotnet that requires multiple files.
/// </summary>
[Dahomey.Json.Attributes.JsonDiscriminator(JsonDiscriminators.DotnetTemplateOptionMultipleFiles)]
internal class DotnetTemplateOptionMultipleFiles : DotnetTemplateOption
{
    public DotnetTemplateOptionMultipleFiles()
    {
        // Both constructors start with an empty list, never null.
        Values = new ObservableCollection<string>();
        Watermark = string.Empty;
    }

    public DotnetTemplateOptionMultipleFiles(string name)
        : base(name)
    {
        Values = new ObservableCollection<string>();
        Watermark = string.Empty;
    }

    private ObservableCollection<string> _values;
    public ObservableCollection<string> Values
    {
        get => _values;
        set
        {
            // Replacing the whole collection raises a notification for Values, while adding or
            // removing items inside it is reported by the collection itself.
            _values = value;
            NotifyPropertyChanged(nameof(Values));
        }
    }

    private string _watermark;
    [System.Text.Json.Serialization.JsonIgnore]
    public string Watermark
    {
        get => _watermark;
        set
        {
            _watermark = value;
            NotifyPropertyChanged(nameof(Watermark));
        }
    }

    private List<FileExtensionWithName> _allowedExtensions;
    /// <summary>
    /// When blank, no file extension filtering happens and any file can be used.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public List<FileExtensionWithName> AllowedExtensions
    {
        get => _allowedExtensions;
        set
        {
            _allowedExtensions = value;
            NotifyPropertyChanged(nameof(AllowedExtensions));
        }
    }

    /// <summary>
    /// useMSBuildFormat is ignored, so the output is always in plain dotnet form.
    /// </summary>
    public override string GetCLIOutput(bool useMSBuildFormat = false)
    {
        // With no flag, no list, or an empty list, the result is empty.
        if ((this.Flags.Count > 0) && (this.Values != null) && (this.Values.Count > 0))
        {
            StringBuilder builder = new StringBuilder();

            foreach (var item in this.Values)
            {
                // Blank entries are skipped and don't leave an empty quoted argument.
                if (string.IsNullOrWhiteSpace(item) == false)
                {
                    string trimmedFile = item.Trim();

                    // With Flags ["-r", "--reference"] and Values [" a.dll", "b.dll"], the result
                    // is " --reference \"a.dll\" --reference \"b.dll\"".
                    builder.Append($" {this.Flags.Last()} \"{trimmedFile}\"");
                }
            }

            return builder.ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// ICommand for when a user wants to remove a file option.
    /// </summary>
    public ICommand RemoveFileChoice
    {
        get
        {
            // Each read of the property creates a new command that passes its string parameter to
            // RemoveSelection.
            return new RelayCommand<string>(
                    (o) => { RemoveSelection(o); }
                );
        }
    }

    /// <summary>
    /// Removes the file at the specified path from the list.
    /// </summary>
    /// <param name="filePath"></param>
    private void RemoveSelection(string filePath)
    {
        // Removes the first entry equal to the path; if none matches, nothing changes.
        Values.Remove(filePath);
    }
}
