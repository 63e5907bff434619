/*
 * Builds the argument string for a `workload` command and says when it needs elevation. The flags
 * are checked first: GetWorkloadInfo takes priority over ShowHistory, and both take priority over
 * CmdType. Otherwise CmdType picks the subcommand. WorkloadID and ProjectPath are wrapped in
 * double quotes, with embedded quotes backslash-escaped. For example, Install with WorkloadID maui
 * yields `workload install "maui"`.
 */
using System.Runtime.InteropServices;
using System.Text;
using TelleBex.Enums;

namespace TelleBex.Models.Commands
{
    internal class WorkloadCmd : Command
    {
        public WorkloadCmdType CmdType { get; set; }
        public string WorkloadID { get; set; }
        public string ProjectPath { get; set; }

        public bool GetWorkloadInfo { get; set; }
        public bool ShowHistory { get; set; }

        public WorkloadCmd()
        {
            // Install is the default, so a new command with only WorkloadID set builds an install.
            CmdType = WorkloadCmdType.Install;
            WorkloadID = "";
            ProjectPath = "";

            GetWorkloadInfo = false;
            ShowHistory = false;
        }

        /// <summary>
        /// Elevation is requested only outside Windows, and only for install, repair, update,
        /// uninstall and history.
        /// </summary>
        public override bool RunAsAdmin => !RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && 
                                    (CmdType == Enums.WorkloadCmdType.Install || 
                                    CmdType == Enums.WorkloadCmdType.Repair || 
                                    CmdType == Enums.WorkloadCmdType.Update || 
                                    CmdType == Enums.WorkloadCmdType.UpdateManifests || 
                                     CmdType == Enums.WorkloadCmdType.Uninstall || 
                                     CmdType == Enums.WorkloadCmdType.History);

        public override string BuildCommand()
        {
            // Every subcommand and argument below is appended with a leading space onto this
            // prefix.
            StringBuilder builder = new StringBuilder("workload");

            //workload [--info] [subcommand] [-?|-h|--help] [-v|--verbosity <LEVEL>]
            if (GetWorkloadInfo)
            {
                // This branch skips the whole else block, so WorkloadID is not appended here.
                builder.Append(" --info");
            }
            else if (ShowHistory)
            {
                builder.Append(" history");
            }
            else
            {
                if (CmdType == Enums.WorkloadCmdType.Install)
                {
                    builder.Append(" install");

                }
                else if (CmdType == Enums.WorkloadCmdType.Repair)
                {
                    builder.Append(" repair");
                }
                else if (CmdType == Enums.WorkloadCmdType.Uninstall)
                {
                    builder.Append(" uninstall");
                }
                else if (CmdType == Enums.WorkloadCmdType.Update)
                {
                    builder.Append(" update");
                }
                else if (CmdType == Enums.WorkloadCmdType.UpdateManifests)
                {
                    // UpdateManifests reuses the update subcommand with an extra flag rather than
                    // a subcommand of its own.
                    builder.Append(" update --advertising-manifests-only");
                }
                else if (CmdType == Enums.WorkloadCmdType.Restore)
                {
                    builder.Append(" restore");

                    if (!string.IsNullOrWhiteSpace(ProjectPath))
                    {
                        // A path such as a "b" becomes "a \"b\"", so the quoted argument stays one
                        // token.
                        builder.Append($@" ""{ProjectPath.Replace("\"", "\\\"")}""");
                    }
                }

                // This check runs after whichever CmdType branch matched, so for Restore the ID
                // follows the project path.
                if (!string.IsNullOrWhiteSpace(WorkloadID))
                {
                    builder.Append($@" ""{WorkloadID.Replace("\"", "\\\"")}""");
                }
            }
            
            return builder.ToString();
        }
    }
}
