/*
 * Describes one on/off input with a name, description, flag text, a numbered input slot and its
 * current and default state. Every setter raises a change notification so a bound checkbox stays
 * in step. Of its own properties, every one but DefaultValue is written when serialized with
 * System.Text.Json.
 */
using TelleBex.Helpers;
using System.Text.Json.Serialization;

namespace TelleBex.Models {
    internal class CheckboxInput : ChangeNotifier {
        #region Constructor
        public CheckboxInput() {
            Name = "";
            Description = "";
            DefaultValue = false;
            Value = false;
            InputEnumNumber = 0;
        }

        /// <summary>
        /// Takes only the name and starts every other property empty, false or zero, setting Flag
        /// to an empty string as well.
        /// </summary>
        public CheckboxInput(string name) {
            Name = name;
            Description = "";
            DefaultValue = false;
            Value = false;
            Flag = "";
            InputEnumNumber = 0;
        }

        #endregion
        #region Properties
        string _name;

        public string Name {
            get { return _name; }
            set {
                _name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }

        string _description;

        public string Description {
            get { return _description; }
            set {
                _description = value;
                NotifyPropertyChanged(nameof(Description));
            }
        }

        string _flag;

        public string Flag {
            get { return _flag; }
            set {
                _flag = value;
                NotifyPropertyChanged(nameof(Flag));
            }
        }
        

        /// <summary>
        /// Both constructors start this at zero. It is not marked JsonIgnore, so the number
        /// survives a save and load along with the input.
        /// </summary>
        int _inputEnumNumber;
        /// <summary>
        /// The enum number, if any. Represents which input this checkbox represents.
        /// </summary>
        public int InputEnumNumber {
            get { return _inputEnumNumber; }
            set {
                _inputEnumNumber = value;
                NotifyPropertyChanged(nameof(InputEnumNumber));
            }
        }
        bool _defaultValue;
        /// <summary>
        /// The default value of this input field, used for the JSON exporting before falling back to the stored value.
        /// </summary>
        [JsonIgnore]
        public bool DefaultValue {
            get { return _defaultValue; }
            set {
                _defaultValue = value;
                NotifyPropertyChanged(nameof(DefaultValue));
            }
        }

        bool _value;

        /// <summary>
        /// Value starts false in both constructors and is set independently of DefaultValue;
        /// nothing here copies one into the other.
        /// </summary>
        public bool Value {
            get { return _value; }
            set {
                _value = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }
        #endregion
    }
}
