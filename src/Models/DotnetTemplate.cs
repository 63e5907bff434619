using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models.Commands;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelleBex.Models
{
    /// <summary>
    /// A template listed by "dotnet new", built either from the template list table or from a
    /// pack's uninstall listing; options load lazily from the template's help output.
    /// </summary>
    class DotnetTemplate
    {
        #region Properties
        public string Name { get; set; }
        public string ShortName { get; set; }
        public List<DotnetLanguage> Languages { get; set; }
        public List<string> Tags { get; set; }
        public List<DotnetTemplateOption> Options { get; set; }
        #endregion


        #region Constructor
        public DotnetTemplate()
        {
            Options = new List<DotnetTemplateOption>();
            Languages = new List<DotnetLanguage>();
        }
        #endregion


        #region Helper Properties
        /// <summary>
        /// An empty options list counts as not loaded, so a template whose help yields no options
        /// runs the help command again on every request.
        /// </summary>
        public bool HasLoadedOptions { get { return Options != null && Options.Count > 0; } }
        public string NameWithLanguages
        {
            get
            {
                if (Languages == null || Languages.Count == 0)
                {
                    return Name;
                }
                string languages = string.Join(", ", Languages.Select(x => x.Name).ToList());
                return $"{Name} | Languages: {languages}";
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// Only fills Options when none are loaded yet; calling it again after a successful load
        /// does no work.
        /// </summary>
        public async Task InitializeOptions()
        {
            if (!HasLoadedOptions)
            {
                Options = await LoadOptionsForTemplate(this);
            }
        }
        #endregion


        #region Static Methods
        /// <summary>
        /// Gets all available templates for this new project dialog.
        /// Item templates constrained to a project (class, interface…) are only listed when
        /// startDirectory is inside one.
        /// </summary>
        public static async Task<List<DotnetTemplate>> GetAvailableTemplates(TemplateType templateType = TemplateType.All, bool shouldRemoveSln = false, string startDirectory = null)
        {
            List<DotnetTemplate> templates = new List<DotnetTemplate>();
            NewCmd cmd = new NewCmd
            {
                ShouldListTemplates = true,
                TemplateListType = templateType,
                ShouldPrintHelp = false,
                StartDirectory = startDirectory
            };
            CommandResult commandResult = await CommandRunner.RunDotnetCommand(cmd);

            if (commandResult.Code == 0)
            {
                // Splits on Environment.NewLine only, so output with bare "\n" line endings would
                // arrive as a single line and yield no templates.
                string[] lines = commandResult.Output.Split(Environment.NewLine);
                bool shouldStartReadingItems = false;
                bool didReadHeader = false;
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    if (!shouldStartReadingItems)
                    {
                        if (line.StartsWith("Template"))
                        {
                            didReadHeader = true;
                        }
                        // The dashed rule only starts the rows after a line beginning "Template"
                        // ("Template Name" on SDK 10) has been seen, so earlier rules are ignored.
                        if (line.StartsWith("---------") && didReadHeader)
                        {
                            shouldStartReadingItems = true;
                        }
                    }
                    else if (!line.StartsWith("   "))
                    {
                        // Columns are separated by runs of two or more spaces, so single spaces
                        // inside a name survive: "Console Application  console  [C#],F#
                        // Common/Console" gives four sections. Of several short names
                        // ("sln,solution") the first is kept, as commands take one.
                        List<string> sections = line.Split(new[] { "  " }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(x => !String.IsNullOrWhiteSpace(x)).ToList();
                        // Four sections means name, short name, languages and tags; three means
                        // the languages column is empty and the last section is tags. Any other
                        // count is dropped.
                        if (sections.Count == 4)
                        {
                            List<DotnetLanguage> languages = new List<DotnetLanguage>();
                            string[] languageSections = sections[2].Trim().Split(',');
                            foreach (var languageSection in languageSections)
                            {
                                // The bracketed language is the default one, e.g. "[C#]" gives
                                // Name "C#" with IsDefault true.
                                bool isDefault = languageSection.Contains("[");
                                string name = languageSection.Trim().Replace("[", "").Replace("]", "");
                                DotnetLanguage language = new DotnetLanguage
                                {
                                    Name = name,
                                    IsDefault = isDefault
                                };
                                languages.Add(language);
                            }
                            languages = languages.OrderBy(x => x.Name).ToList();
                            templates.Add(new DotnetTemplate
                            {
                                Name = sections[0].Trim(),
                                ShortName = sections[1].Trim().Split(',')[0],
                                Languages = languages,
                                Tags = new List<string>(sections[3].Trim().Split('/'))
                            });
                        }
                        else if (sections.Count == 3)
                        {
                            templates.Add(new DotnetTemplate
                            {
                                Name = sections[0].Trim(),
                                ShortName = sections[1].Trim().Split(',')[0],
                                Languages = new List<DotnetLanguage>(),
                                Tags = new List<string>(sections[2].Trim().Split('/'))
                            });
                        }
                    }
                }
            }
            // Drops the template with short name "sln" when the caller asks for it.
            if (shouldRemoveSln)
            {
                templates = templates.Where(x => x.ShortName != "sln").ToList();
            }

            return templates.OrderBy(x => x.Name).ToList();
        }


        /// <summary>
        /// Splits "value  description" on the double space; anything that does not split into
        /// exactly two parts, such as a choice with no description, uses the whole line for both
        /// value and description.
        /// </summary>
        private static DropdownItem ParseDropdownItemLine(string line)
        {
            List<string> parts = Utilities.SplitStringAndRemoveEmptyElements(line, "  ");
            if (parts.Count == 2)
            {
                return new DropdownItem(parts[0], parts[1]);
            }
            return new DropdownItem(line, line);
        }

        /// <summary>
        /// Runs the template's help and reads the option list after the "Template options:" header,
        /// up to the next blank line. Returns the already loaded options without running anything
        /// when some exist.
        /// </summary>
        public static async Task<List<DotnetTemplateOption>> LoadOptionsForTemplate(DotnetTemplate template)
        {
            if (template.HasLoadedOptions)
            {
                return template.Options;
            }

            List<DotnetTemplateOption> options = new List<DotnetTemplateOption>();

            NewCmd cmd = new NewCmd
            {
                TemplateName = template.ShortName,
                ShouldPrintHelp = true
            };
            CommandResult commandResult = await CommandRunner.RunDotnetCommand(cmd);

            if (commandResult.Code == 0)
            {
                string[] lines = commandResult.Output.Split(Environment.NewLine);
                bool shouldReadOptions = false;
                bool didReadAuthor = false;
                DotnetTemplateOption? currentOption = null;
                bool shouldParseDescription = false;
                int optionIndent = 0;
                List<string> currentFlags = new List<string> { };
                string currentDescription = "";
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        // The footnote explaining the default marker and the note that a choice
                        // takes several values are skipped so they are not taken as dropdown text.
                        if (line.StartsWith("* Indicates the value used") || line.StartsWith("Multiple values are allowed")) { continue; }
                        if (!shouldReadOptions)
                        {
                            if (line.StartsWith("Author:"))
                            {
                                didReadAuthor = true;
                            }
                            else
                            {
                                // "Template options:" only starts the option section once the
                                // "Author:" line has been seen.
                                if (didReadAuthor && line.StartsWith("Template options:"))
                                {
                                    shouldReadOptions = true;
                                }
                            }
                        }
                        else
                        {
                            // Parsing alternates: a flag line indented by two spaces and beginning
                            // "-" sets flags and description, the description runs on to the
                            // "Type:" line, which creates the option.
                            if (!shouldParseDescription)
                            {
                                if (lines[i].StartsWith("  -"))
                                {
                                    // Flags and description are split on double spaces; with any
                                    // count other than two, the option is created with no flags
                                    // and an empty description.
                                    List<string> @params = Utilities.SplitStringAndRemoveEmptyElements(line, "  ");
                                    if (@params.Count == 2)
                                    {
                                        // "-f, --framework <choice>" gives "-f" and "--framework".
                                        currentFlags = @params[0].Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Where(x => x.StartsWith("-")).ToList();
                                        // Double hyphens in the description are replaced with
                                        // non-breaking hyphens so the text is not wrapped in the
                                        // middle of a flag.
                                        currentDescription = @params[1].Trim().Replace("--", "‑‑");
                                    }
                                    else
                                    {
                                        currentFlags = new List<string> { };
                                        currentDescription = "";
                                    }
                                    shouldParseDescription = true;
                                }
                                else if (line.StartsWith("Default:"))
                                {
                                    // "Default:" lines apply to the option created last; the
                                    // checkbox default is true unless the first part of
                                    // "true/false" contains "false" in any case.
                                    if (currentOption is DotnetTemplateOptionText)
                                    {
                                        string defaultValue = line.Split("Default:")[1].Trim();
                                        (currentOption as DotnetTemplateOptionText).DefaultValue = defaultValue;
                                        (currentOption as DotnetTemplateOptionText).Watermark = defaultValue;
                                    }
                                    else if (currentOption is DotnetTemplateOptionCheckbox)
                                    {
                                        // default:  true/false
                                        string[] defaultParts = line.Replace("Default:", "").Trim().Split("/");
                                        if (defaultParts.Length >= 1)
                                        {
                                            bool isCheckedByDefault = !defaultParts[0].Contains("false", StringComparison.OrdinalIgnoreCase);
                                            (currentOption as DotnetTemplateOptionCheckbox).DefaultValue = isCheckedByDefault;
                                            (currentOption as DotnetTemplateOptionCheckbox).Value = isCheckedByDefault;
                                        }
                                    }
                                    else if (currentOption is DotnetTemplateOptionDropdown)
                                    {
                                        (currentOption as DotnetTemplateOptionDropdown).DefaultValue = line.Split("Default:")[1].Trim();
                                    }
                                }
                                else
                                {
                                    // Any other line after an option belongs to a dropdown, as one
                                    // more choice when indented past "Type:", else as the wrapped
                                    // end of the last choice's description. After a text option it
                                    // is the wrapped end of the default.
                                    if (currentOption != null && currentOption is DotnetTemplateOptionDropdown)
                                    {
                                        if (lines[i].IndexOf(line) > optionIndent)
                                            (currentOption as DotnetTemplateOptionDropdown).Items.Add(ParseDropdownItemLine(line));
                                        else if ((currentOption as DotnetTemplateOptionDropdown).Items.Count > 0)
                                            (currentOption as DotnetTemplateOptionDropdown).Items.Last().Description += " " + line;
                                    }
                                    else if (currentOption is DotnetTemplateOptionText)
                                    {
                                        (currentOption as DotnetTemplateOptionText).DefaultValue += line;
                                        (currentOption as DotnetTemplateOptionText).Watermark += line;
                                    }
                                }
                            }
                            else if (!line.StartsWith("Type:"))
                            {
                                // Wrapped description; a wrapped "<value>" of the flag column is
                                // dropped.
                                currentDescription += " " + string.Join(" ", Utilities.SplitStringAndRemoveEmptyElements(line, "  ").Where(x => !x.StartsWith("<"))).Replace("--", "‑‑");
                            }
                            else // generate an option
                            {
                                // Choice and bool types get their own controls; any other type
                                // (text, string, integer…) becomes a text box.
                                optionIndent = lines[i].IndexOf(line);
                                if (!line.EndsWith(" choice") && !line.EndsWith(" bool"))
                                {
                                    currentOption = new DotnetTemplateOptionText
                                    {
                                        Flags = currentFlags,
                                        Description = currentDescription,
                                        IsOptional = line.Contains("Optional")
                                    };
                                }
                                else if (line.EndsWith(" bool"))
                                {
                                    currentOption = new DotnetTemplateOptionCheckbox
                                    {
                                        Flags = currentFlags,
                                        Description = currentDescription,
                                        IsOptional = line.Contains("Optional")
                                    };
                                }
                                else
                                {
                                    currentOption = new DotnetTemplateOptionDropdown
                                    {
                                        Flags = currentFlags,
                                        Description = currentDescription
                                    };
                                }
                                options.Add(currentOption);
                                shouldParseDescription = false;
                            }
                        }
                    }
                    else if (shouldReadOptions)
                    {
                        break;
                    }
                }
            }

            // Dropdown items are sorted once every option line has been read.
            foreach (DotnetTemplateOption option in options)
            {
                if (option is DotnetTemplateOptionDropdown)
                {
                    (option as DotnetTemplateOptionDropdown).SortItems();
                }
            }

            return options.OrderBy(x => x.Name).ToList();
        }
        #endregion
    }
}
