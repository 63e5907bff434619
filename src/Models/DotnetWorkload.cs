/*
 * Holds one bindable workload entry and two static parsers for the `workload search` and `workload
 * list` output. Both parsers read the text only when the command exits with code 0; any other code
 * yields an empty list. Rows are read only after a recognised header line has been seen and a
 * dashed separator line follows it. Each row is split into columns on runs of two or more spaces.
 * Lines indented by three spaces are skipped, because they continue the previous description. The
 * results are sorted by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models.Commands;

namespace TelleBex.Models
{
    internal class DotnetWorkload : ChangeNotifier
    {
        public DotnetWorkload()
        {
            WorkloadID = "";
            Description = "";
        }

        private string _workloadID;
        public string WorkloadID
        {
            get => _workloadID;
            set
            {
                _workloadID = value;
                NotifyPropertyChanged("WorkloadID");
            }
        }

        private string _description;
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }

        private bool _isInstalled;
        public bool IsInstalled
        {
            get => _isInstalled;
            set
            {
                _isInstalled = value;
                NotifyPropertyChanged("IsInstalled");
                // IsNotInstalled is computed from IsInstalled, so bindings to it must be told to
                // refresh here.
                NotifyPropertyChanged("IsNotInstalled");
            }
        }

        public bool IsNotInstalled => !IsInstalled;

        public static async Task<List<DotnetWorkload>> SearchWorkloads(string searchQuery = "")
        {
            List<DotnetWorkload> workloads = new List<DotnetWorkload>();
            // A null query stays null after the `?.` and interpolates as nothing, so the command
            // receives an empty quoted argument `""`.
            string escapedQuery = searchQuery?.Replace("\"", "\\\"");
            CommandResult commandResult = await CommandRunner.RunDotnetCommand(new CustomCmd{ Arguments = $@"workload search ""{escapedQuery}""" });

            if (commandResult.Code == 0)
            {
                string[] resultLines = commandResult.Output.Split(Environment.NewLine);
                // Start is used to avoid triggering on the dotnet output explaining commands that say something similar
                bool foundHeader = false;
                bool started = false;

                for (int i = 0; i < resultLines.Length; i++)
                {
                    string line = resultLines[i];

                    // Find the start
                    if (!started)
                    {
                        // Only sets the flag; the table begins at a later separator line, not at
                        // the header itself.
                        if (line.StartsWith("Workload ID") || line.StartsWith("Workloads"))
                        {
                            foundHeader = true;
                        }

                        // A dashed line seen before any header is ignored, which keeps help text
                        // above the table from starting the parse.
                        if (line.StartsWith("---------") && foundHeader)
                        {
                            started = true;
                        }
                    }
                    else
                    {
                        if (line.StartsWith("   "))      // 3 space indent signify a continuation of the description for the prev. line
                        {
                            continue;
                        }

                        // Splitting on two spaces keeps single-spaced words together. For example,
                        // "maui   .NET MAUI SDK" gives "maui" and " .NET MAUI SDK", and trimming
                        // turns the second into ".NET MAUI SDK".
                        List<string> parts = line.Split(new [] { "  " }, StringSplitOptions.RemoveEmptyEntries)
                                                .Select(s => s.Trim())
                                                .Where(x => !string.IsNullOrWhiteSpace(x))
                                                .ToList();

                        // Lines with one column or none, such as blank lines, are dropped. Only
                        // the first two columns are used.
                        if (parts.Count >= 2)
                        {
                            workloads.Add(new DotnetWorkload{ WorkloadID = parts[0].Trim(), Description = parts[1]. Trim() });
                        }
                    }
                }
            }

            return workloads.OrderBy(x => x.WorkloadID).ToList();
        }
        
        public static async Task<List<DotnetWorkload>> GetInstalledWorkloads()
        {
            List<DotnetWorkload> workloads = new List<DotnetWorkload>();
            CommandResult commandResult = await CommandRunner.RunDotnetCommand(new CustomCmd { Arguments = "workload list" });

            if (commandResult.Code == 0)
            {
                string[] resultLines = commandResult.Output.Split(Environment.NewLine);
                // Start is used to avoid triggering on the dotnet output explaining commands that say something similar
                bool foundHeader = false;
                bool started = false;

                for (int i = 0; i < resultLines.Length; i++)
                {
                    string line = resultLines[i];

                    // Find the start
                    if (!started)
                    {
                        // The "Workload" prefix also covers "Workload ID" and similar header
                        // wordings.
                        if (line.StartsWith("Installed Workload") || line.StartsWith("Workload"))
                        {
                            foundHeader = true;
                        }

                        if (line.StartsWith("---------") && foundHeader)
                        {
                            started = true;
                        }
                    }
                    else
                    {
                        if (line.StartsWith("   "))      // 3 space indent signify a continuation of the description for the prev. line
                        {
                            continue;
                        }

                        List<string> parts = line.Split(new [] { "  " }, StringSplitOptions.RemoveEmptyEntries)
                                                .Select(s => s.Trim())
                                                .Where(x => !string.IsNullOrWhiteSpace(x))
                                                .ToList();

                        // Rows hold the ID, manifest version and installation source; one-column
                        // lines are notes. The ID is kept, with an empty Description.
                        if (parts.Count > 1)
                        {
                            workloads.Add(new DotnetWorkload { WorkloadID = parts[0].Trim(), Description = "" });
                        }
                    }
                }
            }

            // The output is sorted so its order does not depend on the order the CLI printed.
            return workloads.OrderBy(x => x.WorkloadID).ToList();
        }
    }
}
