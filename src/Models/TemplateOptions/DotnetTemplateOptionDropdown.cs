/*
 * Template option whose value is picked from a list of items. It writes its last flag and the
 * chosen item's value only when that value differs from the default. Setting DefaultValue selects
 * the matching item, so it has to be set after Items is filled. The constructors set it while
 * Items is still null, which leaves SelectedValue null.
 */
using Dahomey.Json.Attributes;
using TelleBex.Enums;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;

namespace TelleBex.Models.TemplateOptions
{
    [JsonDiscriminator(JsonDiscriminators.DotnetTemplateOptionDropdown)]
    class DotnetTemplateOptionDropdown : DotnetTemplateOption
    {
        private string _defaultValue;
        private ObservableCollection<DropdownItem> _items;
        private DropdownItem _selectedValue;
        [JsonIgnore]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                // Matching uses the exact Value. No match, or no items, sets SelectedValue to
                // null, which GetCLIOutput treats as nothing chosen.
                _defaultValue = value; SelectedValue = Items?.Where(x => x.Value == value)
                                                             .FirstOrDefault();
            }
        }

        [JsonIgnore]
        public ObservableCollection<DropdownItem> Items
        {
            get { return _items; }
            set { _items = value; NotifyPropertyChanged("Items"); }
        }

        public DropdownItem SelectedValue
        {
            get { return _selectedValue; }
            set { _selectedValue = value; NotifyPropertyChanged("SelectedValue"); }
        }

        public DotnetTemplateOptionDropdown() : base()
        {
            DefaultValue = "";
            Items = new ObservableCollection<DropdownItem>();
        }

        public DotnetTemplateOptionDropdown(string name): base(name)
        {
            DefaultValue = "";
            Items = new ObservableCollection<DropdownItem>();
        }

        public override string GetCLIOutput(bool useMSBuildFormat = false)
        {
            // An option is emitted only when a choice is made and differs from the default; a
            // choice with no default (e.g. globaljson's --roll-forward) starts with none.
            if (Flags.Count > 0 && SelectedValue != null && SelectedValue.Value != DefaultValue)
            {
                if (useMSBuildFormat)
                    return GetMSBuildOutput(SelectedValue.Value);
                // For example, flags -f and --framework, with net6.0 chosen and net5.0 as the
                // default, give " --framework net6.0".
                return $" {Flags.Last()} {SelectedValue.Value}";
            }

            return "";
        }

        public void SortItems()
        {
            // A new sorted collection replaces the old one and raises the Items change.
            // SelectedValue still refers to the same item object.
            Items = new ObservableCollection<DropdownItem>(Items.OrderBy(x => x.Description));
        }
    }
}
