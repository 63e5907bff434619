/*
 * Template option that takes free text, optionally repeated. A non-blank value that differs from
 * the default is written after the last flag, in double quotes. When AllowsMultipleTimes is on and
 * a separator is set, the value is split and each piece gets its own flag. Of the properties here
 * only Value is serialized; the others carry JsonIgnore.
 */
using Dahomey.Json.Attributes;
using TelleBex.Enums;
using TelleBex.Helpers.Extensions;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;

namespace TelleBex.Models.TemplateOptions
{
    [JsonDiscriminator(JsonDiscriminators.DotnetTemplateOptionText)]
    class DotnetTemplateOptionText: DotnetTemplateOption
    {
        private string _defaultValue;
        private string _value;
        private string _watermark;
        private bool _allowsMultipleTimes;
        private string _separatorString;

        [JsonIgnore]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; NotifyPropertyChanged("DefaultValue"); }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; NotifyPropertyChanged("Value"); }
        }

        [JsonIgnore]
        public string Watermark
        {
            get { return _watermark; }
            set { _watermark = value; NotifyPropertyChanged("Watermark"); }
        }

        [JsonIgnore]
        public bool AllowsMultipleTimes
        {
            get { return _allowsMultipleTimes; }
            set { _allowsMultipleTimes = value; NotifyPropertyChanged("AllowsMultipleTimes"); }
        }

        [JsonIgnore]
        public string SeparatorString
        {
            get { return _separatorString; }
            set { _separatorString = value; NotifyPropertyChanged("SeparatorString"); }
        }

        public DotnetTemplateOptionText() : base()
        {
            DefaultValue = "";
            Value = "";
            Watermark = "";
        }

        public DotnetTemplateOptionText(string name) : base(name)
        {
            DefaultValue = "";
            Value = "";
            Watermark = "";
        }

        public override string GetCLIOutput(bool useMSBuildFormat = false)
        {
            // A value equal to the default, or a blank one, writes nothing. The comparison is
            // exact and case-sensitive.
            if (Flags.Count > 0 && Value != DefaultValue && !string.IsNullOrWhiteSpace(Value))
            {
                if (AllowsMultipleTimes && !string.IsNullOrWhiteSpace(SeparatorString))
                {
                    // For example, Value "a;b" with separator ";" and last flag --ex gives --ex
                    // "a" --ex "b".
                    string[] args = Value.Split(SeparatorString);
                    StringBuilder sb = new StringBuilder();
                    foreach (string arg in args)
                    {
                        sb.Append($" {Flags.Last()} \"{arg}\"");
                    }
                    return sb.ToString();
                } else
                {
                    // A single value can go through the shared msbuild formatter instead of the
                    // flag form.
                    if (useMSBuildFormat)
                        return GetMSBuildOutput(Value);

                    // For example, Value "My App" with last flag --name gives --name "My App"; the
                    // quotes keep the space inside one argument.
                    return $" {Flags.Last()} \"{Value}\"";
                }
            }

            return "";
        }
    }
}
