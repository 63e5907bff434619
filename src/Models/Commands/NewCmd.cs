/*
 * Assembles the arguments for dotnet new from a template name, switches and template options. The
 * command works in one of two modes. With ShouldListTemplates set, it appends --list and an
 * optional type filter and skips the template options. Otherwise each option appends its own flag
 * text.
 */
using TelleBex.Enums;
using TelleBex.Models.TemplateOptions;
using System.Collections.Generic;
using System.Text;

namespace TelleBex.Models.Commands
{
    class NewCmd: Command
    {
        public bool IsDryRun { get; set; }
        public bool ShouldForce { get; set; }
        public bool ShouldPrintHelp { get; set; }
        public bool ShouldListTemplates { get; set; }
        public TemplateType? TemplateListType { get; set; }
        public string OutputName { get; set; }
        public string TemplateName { get; set; }
        public string LanguageName { get; set; }
        public List<DotnetTemplateOption> TemplateOptions { get; set; }

        public NewCmd()
        {
            IsDryRun = false;
            ShouldForce = false;
            ShouldPrintHelp = false;
            ShouldListTemplates = false;
            LanguageName = "C#";
            OutputName = "";
            TemplateListType = null;
            TemplateName = "";
            LanguageName = "";
        }

        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder("new");
            // The template name comes first and is quoted, so "console" gives new "console".
            if (!string.IsNullOrWhiteSpace(TemplateName))
                sb.Append(" \"" + TemplateName + "\"");

            if (ShouldPrintHelp)
                sb.Append(" --help");

            if (IsDryRun)
                sb.Append(" --dry-run");

            if (ShouldForce)
                sb.Append(" --force");

            // Only a non-blank language adds --language, so an empty LanguageName leaves the
            // option out.
            if (!string.IsNullOrWhiteSpace(LanguageName))
                sb.Append(" --language \"" + LanguageName + "\"");

            if (!string.IsNullOrWhiteSpace(OutputName))
                sb.Append(" --name \"" + OutputName + "\"");
            


            if (ShouldListTemplates)
            {
                sb.Append(" --list");
                // A null filter or TemplateType.All writes no --type, so the list is not filtered
                // by type.
                if (TemplateListType != null && TemplateListType != TemplateType.All)
                {
                    string listArg = "";
                    switch(TemplateListType)
                    {
                        case TemplateType.Item:
                            listArg = "item";
                            break;
                        case TemplateType.Project:
                            listArg = "project";
                            break;
                        case TemplateType.Other:
                            listArg = "other";
                            break;
                    }

                    // For TemplateType.Project this gives, for example, new --list --type project.
                    sb.Append($" --type {listArg}");
                }
            }
            else
            {
                if (TemplateOptions != null)
                {
                    // Options are not written in list mode. Each one returns its own leading space
                    // or nothing, and false keeps them in dotnet CLI form rather than msbuild
                    // form.
                    foreach (DotnetTemplateOption opt in TemplateOptions)
                        sb.Append(opt.GetCLIOutput(false));
                }
            }

            return sb.ToString();
        }
    }
}
