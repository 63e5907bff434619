/*
 * Reads the installed template packs by running the template command in its uninstall mode and
 * parsing the text listing into packs, each with its name, package id, version, author, templates
 * and uninstall command. Parsing is one pass over trimmed, non-empty lines driven by flags:
 * nothing is read until the installed-items header, then a name line opens a pack, labelled lines
 * fill its fields, lines after "Templates:" become templates, and the line after "Uninstall
 * Command:" closes the pack. Packs, their templates and each template's languages come back sorted
 * by name.
 */
using TelleBex.Helpers.Extensions;
using TelleBex.Helpers;
using TelleBex.Models.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelleBex.Models
{
    class DotnetTemplatePack
    {
        #region Properties
        public string Name { get; set; }
        public string NugetPackageID { get; set; }
        public string Author { get; set; }
        public string Version { get; set; }

        public List<DotnetTemplate> Templates { get; set; }

        public string UninstallCommand { get; set; }
        #endregion


        #region Constructor
        /// <summary>
        /// Default constructor. Sets all strings to empty. Used in filling the list of templates in the GUI.
        /// </summary>
        public DotnetTemplatePack()
        {
            Name = "";
            NugetPackageID = "";
            Author = "";
            Version = "";
            // Templates starts as an empty list because the parser adds templates to it directly
            // without creating one.
            Templates = new List<DotnetTemplate>();
            UninstallCommand = "";
        }
        #endregion

        #region Public Methods
        public static async Task<List<DotnetTemplatePack>> LoadInstalledTemplatePacks()
        {
            List<DotnetTemplatePack> templatePacks = new List<DotnetTemplatePack>();
            TemplateCmd cmd = new TemplateCmd
            {
                IsUninstall = true
            };
            CommandResult commandResult = await CommandRunner.RunDotnetCommand(cmd);

            // On a nonzero exit code nothing is parsed and an empty list is returned.
            if (commandResult.Code == 0)
            {
                string[] lines = commandResult.Output.Split(System.Environment.NewLine);
                bool didFindStartingPoint = false;
                // The pack being filled; every labelled and template line goes to it until the
                // next name line replaces it.
                DotnetTemplatePack? currentPack = null;
                // These three flags cycle once per pack: read the name, read templates after
                // "Templates:", read one command line after "Uninstall Command:", then back to the
                // name.
                bool shouldReadPackageName = true;
                bool shouldReadUninstallCommand = false;
                bool shouldReadTemplates = false;
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        if (!didFindStartingPoint)
                        {
                            if (line.StartsWith("Currently installed items:"))
                            {
                                didFindStartingPoint = true;
                            }
                        }
                        else
                        {
                            // The first non-empty line after the header, and the first after each
                            // uninstall command, starts a new pack and is taken as its name; the
                            // "(No Items)" line of an empty listing is not a pack.
                            if (shouldReadPackageName && line != "(No Items)")
                            {
                                currentPack = new DotnetTemplatePack();
                                currentPack.Name = line;
                                templatePacks.Add(currentPack);
                                shouldReadPackageName = false;
                            }

                            if (line.StartsWith("NuGetPackageId:"))
                            {
                                // Splitting on the label leaves only the value, so
                                // "NuGetPackageId: Some.Pack" gives the single part "Some.Pack";
                                // any other count leaves the field at its empty default.
                                var lineInfo = Utilities.SplitStringAndRemoveEmptyElements(line, "NuGetPackageId: ");
                                if (lineInfo.Count == 1)
                                {
                                    currentPack.NugetPackageID = lineInfo[0].Trim();
                                }
                            }
                            else if (line.StartsWith("Version:"))
                            {
                                var lineInfo = Utilities.SplitStringAndRemoveEmptyElements(line, "Version: ");
                                if (lineInfo.Count == 1)
                                {
                                    currentPack.Version = lineInfo[0].Trim();
                                }
                            }
                            else if (line.StartsWith("Author:"))
                            {
                                var lineInfo = Utilities.SplitStringAndRemoveEmptyElements(line, "Author: ");
                                if (lineInfo.Count == 1)
                                {
                                    currentPack.Author = lineInfo[0].Trim();
                                }
                            }
                            // This test runs before the "Templates:" check below, so that header
                            // is not read as a template; the uninstall label is excluded because
                            // it arrives while template reading is still on.
                            if (shouldReadTemplates && !line.StartsWith("Uninstall Command:"))
                            {
                                // A row ending in a language is split at its last space: "Console
                                // App (console) C#" gives name "Console App (console)" and
                                // language "C#". Other rows keep the whole line as the name and
                                // get no language.
                                bool hasLanguage = line.EndsWith("C#") || line.EndsWith("F#") || line.EndsWith("VB");
                                string name = line;
                                string language = "";
                                if (hasLanguage)
                                {
                                    int index = line.LastIndexOf(" ");
                                    name = line.Substring(0, index).Trim();
                                    language = line.Substring(index).Trim();
                                }
                                // check if the template has already been added to the templatePack.Templates list
                                DotnetTemplate packTemplate = currentPack.Templates.Where(x => x.Name == name).FirstOrDefault();
                                // A later row with the same name adds only its language, and only
                                // once, so one template collects every language listed for it.
                                if (packTemplate == null)
                                {
                                    DotnetTemplate template = new DotnetTemplate
                                    {
                                        Name = name
                                    };
                                    if (!string.IsNullOrWhiteSpace(language))
                                    {
                                        template.Languages.Add(new DotnetLanguage { Name = language });
                                    }
                                    currentPack.Templates.Add(template);
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(language))
                                    {
                                        bool alreadyHasLanguage = packTemplate.Languages.Where(x => x.Name == language).FirstOrDefault() != null;
                                        if (!alreadyHasLanguage)
                                        {
                                            packTemplate.Languages.Add(new DotnetLanguage { Name = language });
                                        }
                                    }
                                }
                            }
                            if (line.StartsWith("Templates:"))
                            {
                                shouldReadTemplates = true;
                            }
                            // Checked before the label test below, so the "Uninstall Command:"
                            // line only sets the flag and the following non-empty line is stored
                            // as the command.
                            if (shouldReadUninstallCommand)
                            {
                                currentPack.UninstallCommand = line;
                                // The pack is complete here, so its templates and their languages
                                // are sorted once before the next pack begins.
                                currentPack.Templates = currentPack.Templates.OrderBy(x => x.Name).ToList();
                                foreach (var template in currentPack.Templates)
                                {
                                    template.Languages = template.Languages.OrderBy(x => x.Name).ToList();
                                }
                                // The next non-empty line opens a new pack; the command line
                                // itself had already passed the name check, so it is not taken as
                                // a name.
                                shouldReadPackageName = true;
                                shouldReadUninstallCommand = false;
                            }
                            if (line.StartsWith("Uninstall Command:"))
                            {
                                shouldReadUninstallCommand = true;
                                shouldReadTemplates = false;
                            }
                        }
                    }
                }
            }

            // Packs are returned sorted by name, not in listing order.
            return templatePacks.OrderBy(x => x.Name).ToList();
        }
        #endregion
    }
}
