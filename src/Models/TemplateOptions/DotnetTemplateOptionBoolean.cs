/*
 * Template option that is either on or off. When on, it writes its first flag, or in msbuild form
 * passes "true" to the shared msbuild formatter. When off, or when it has no flags, it writes
 * nothing.
 */
using Dahomey.Json.Attributes;
using TelleBex.Enums;
using System.Text.Json.Serialization;

namespace TelleBex.Models.TemplateOptions
{
    [JsonDiscriminator(JsonDiscriminators.DotnetTemplateOptionBoolean)]
    class DotnetTemplateOptionBoolean: DotnetTemplateOption
    {
        private bool _value;
        [JsonIgnore]
        public bool Value
        {
            get { return _value; }
            set { _value = value; NotifyPropertyChanged("Value"); }
        }

        public DotnetTemplateOptionBoolean() : base() { }
        public DotnetTemplateOptionBoolean(string name) : base(name) { }

        public override string GetCLIOutput(bool useMSBuildFormat = false)
        {
            if (Flags.Count > 0 && Value)
            {
                if (useMSBuildFormat)
                    return GetMSBuildOutput(Value.ToString().ToLower());
                // This uses Flags[0], while the text and dropdown options use the last flag; flags
                // -x and --ex give " -x".
                return $" {Flags[0]}";
            }

            return "";
        }
    }
}
