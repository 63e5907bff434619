/*
 * Holds one piece of text requested from the user, with its label, description, default and
 * watermark, and raises a change notification for each property set. DefaultValue and Watermark
 * are left out of JSON, so only Name, Description and Value are persisted.
 */
using TelleBex.Helpers;

namespace TelleBex.Models;

/// <summary>
/// Used to retrieve text from the user and store it in an observable object for PropertyChange notification.
/// </summary>
internal class TextInputInfo : ChangeNotifier
{
    private string _name;
    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            NotifyPropertyChanged(nameof(Name));
        }
    }

    private string _description;
    public string Description
    {
        get => _description;
        set
        {
            _description = value;
            NotifyPropertyChanged(nameof(Description));
        }
    }

    private string _defaultValue;
    [System.Text.Json.Serialization.JsonIgnore]
    public string DefaultValue
    {
        get => _defaultValue;
        set
        {
            _defaultValue = value;
            NotifyPropertyChanged(nameof(DefaultValue));
        }
    }

    private string _value;
    public string Value
    {
        get => _value;
        set
        {
            _value = value;
            NotifyPropertyChanged(nameof(Value));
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

    /// <summary>
    /// Sets values through the properties, so each assignment raises its notification, and every
    /// string starts empty instead of null.
    /// </summary>
    public TextInputInfo()
    {
        Name = string.Empty;
        Description = string.Empty;
        DefaultValue = string.Empty;
        Value = string.Empty;
        Watermark = string.Empty;
    }

    public TextInputInfo(string name)
    {
        // The name is stored as given; a null argument stays null.
        Name = name;
        Description = string.Empty;
        DefaultValue = string.Empty;
        Value = string.Empty;
        Watermark = string.Empty;
    }
}
