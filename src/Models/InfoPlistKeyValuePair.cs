using TelleBex.Enums;
using TelleBex.Helpers;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TelleBex.Models
{
    /// <summary>
    /// Key/value pair for Info.plist entries.
    /// </summary>
    class InfoPlistKeyValuePair : ChangeNotifier
    {
        /// <summary>
        /// Available types for the dropdown in the UI.<br></br>
        /// Types are Boolean, Integer, and String.
        /// </summary>
        private List<string> _availableTypes;
        /// <summary>
        /// The backing field starts as the first enum value until the constructor sets
        /// SelectedTypeIndex.
        /// </summary>
        private InfoPlistKeyValueType _type;
        private string _key;
        private string _value;
        private int _selectedTypeIndex;

        /// <summary>
        /// Used to cache a value incase the user switches the type back and forth.
        /// </summary>
        private string? _cachedBoolValue;
        /// <summary>
        /// Used to cache a value incase the user switches the type back and forth.
        /// </summary>
        private string? _cachedIntegerValue;
        /// <summary>
        /// Used to cache a value incase the user switches the type back and forth.
        /// </summary>
        private string? _cachedStringValue;

        /// <summary>
        /// Basic Info.plist key <see cref="string"/>/value <see cref="string"/> pair.
        /// </summary>
        public InfoPlistKeyValuePair()
        {
            // The caches start empty so the first switch to each type uses its default: "true",
            // "0" or "".
            _cachedBoolValue = null;
            _cachedIntegerValue = null;
            _cachedStringValue = null;
            Key = "";
            // Starts as a Boolean "true", matching SelectedTypeIndex 0.
            Value = "true";
            AvailableTypes = new List<string> { "Boolean", "Integer", "String" };
            SelectedTypeIndex = 0;
        }

        #region Properties
        public InfoPlistKeyValueType Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Saves the value under the outgoing type before switching, so switching back
                // brings it back.
                if (_type == InfoPlistKeyValueType.Boolean)
                {
                    _cachedBoolValue = Value;
                }
                else if (_type == InfoPlistKeyValueType.Integer)
                {
                    _cachedIntegerValue = Value;
                }
                else
                {
                    _cachedStringValue = Value;
                }

                _type = value;
                if (value == InfoPlistKeyValueType.Boolean)
                {
                    if (_cachedBoolValue == null)
                    {
                        Value = _cachedBoolValue = "true";
                    }
                    else
                    {
                        Value = _cachedBoolValue;
                    }
                }
                else if (value == InfoPlistKeyValueType.Integer)
                {
                    if (_cachedIntegerValue == null)
                    {
                        Value = _cachedIntegerValue = "0";
                    }
                    else
                    {
                        Value = _cachedIntegerValue;
                    }
                }
                else
                {
                    if (_cachedStringValue == null)
                    {
                        Value = _cachedStringValue = "";
                    }
                    else
                    {
                        Value = _cachedStringValue;
                    }
                }
                // The enum value and the dropdown index are the same number; the setter writes the
                // field directly to avoid calling SelectedTypeIndex again.
                _selectedTypeIndex = (int)value;
                NotifyPropertyChanged("Type");
                NotifyPropertyChanged("IsBoolean");
                NotifyPropertyChanged("IsTextOrInteger");
                // IsChecked depends on Value, which changes with the type, so its change is raised
                // as well.
                NotifyPropertyChanged("IsChecked");
                NotifyPropertyChanged("SelectedTypeIndex");
            }
        }

        /// <summary>
        /// The Info.plist key.
        /// </summary>
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
                NotifyPropertyChanged("Key");
            }
        }

        /// <summary>
        /// The Info.plist value.
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                NotifyPropertyChanged("Value");
            }
        }

        /// <summary>
        /// A list of types available. (Boolean, Integer, String).
        /// </summary>
        [JsonIgnore]
        public List<string> AvailableTypes
        {
            get
            {
                return _availableTypes;
            }
            set
            {
                _availableTypes = value;
                NotifyPropertyChanged("AvailableTypes");
            }
        }

        /// <summary>
        /// The selected index of the dropdown that shows the types available.
        /// </summary>
        [JsonIgnore]
        public int SelectedTypeIndex
        {
            get
            {
                return _selectedTypeIndex;
            }
            set
            {
                _selectedTypeIndex = value;
                // Goes through Type so the cache swap and value change happen when the user picks
                // a type.
                Type = (InfoPlistKeyValueType)value;
                NotifyPropertyChanged("SelectedTypeIndex");
            }
        }
        #endregion

        #region Helper Properties
        /// <summary>
        /// Helper property to show if this type is a plist text or integer type.
        /// </summary>
        [JsonIgnore]
        public bool IsTextOrInteger
        {
            get
            {
                return Type != InfoPlistKeyValueType.Boolean;
            }
        }

        /// <summary>
        /// Helper property to show if this type is a plist bool type.
        /// </summary>
        [JsonIgnore]
        public bool IsBoolean
        {
            get
            {
                return Type == InfoPlistKeyValueType.Boolean;
            }
        }

        /// <summary>
        /// Helper property to show if this type is a checked type.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked
        {
            get
            {
                // Only the exact lowercase "true" counts as checked.
                return Value == "true";
            }
            set
            {
                Value = value ? "true" : "false";
                NotifyPropertyChanged("IsChecked");
            }
        }
        #endregion
    }
}
