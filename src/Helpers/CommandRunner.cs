using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using TelleBex.Enums;
using TelleBex.Interfaces;
using TelleBex.Models.Commands;

namespace TelleBex.Helpers
{
    /// <summary>
    /// Runs commands, shows the command line and each output line on the CommandDisplayer as they
    /// arrive, and returns the exit code with the output and error text.
    /// </summary>
    internal class CommandRunner
    {
        public static ICommandDisplayer CommandDisplayer { get; set; }

        /// <summary>
        /// The password that a command run as admin outside Windows hands to sudo.
        /// </summary>
        public static Func<SecureString> GetSecureInput { get; set; }

        public static Task<CommandResult> RunDotnetCommand(Command command)
        {
            return RunOtherCommand(command, "dotnet");
        }

        /// <summary>
        /// The program may be quoted, as a path with spaces is. A command that doesn't run silently
        /// gets its own console window, and its output stays there.
        /// </summary>
        public static async Task<CommandResult> RunOtherCommand(Command command, string program)
        {
            program = program.Trim().Trim('"');
            // BuildCommand may set StartDirectory, so it runs first.
            string arguments = command.BuildCommand();
            CommandDisplayer?.ShowCommandOutput($"{program} {command.BuildCommandForDisplay()}", ConsoleOutputType.CommandToExecute);

            bool elevate = command.RunAsAdmin && !RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
            ProcessStartInfo startInfo = new()
            {
                FileName = elevate ? "sudo" : program,
                Arguments = elevate ? $"-S -p \"\" \"{program}\" {arguments}" : arguments,
                WorkingDirectory = string.IsNullOrWhiteSpace(command.StartDirectory) ? "" : command.StartDirectory,
                UseShellExecute = false,
                CreateNoWindow = command.RunSilently,
                RedirectStandardOutput = command.RunSilently,
                RedirectStandardError = command.RunSilently,
                RedirectStandardInput = elevate,
            };

            List<string> output = new();
            List<string> errors = new();
            using Process process = new() { StartInfo = startInfo };
            process.OutputDataReceived += (s, e) => ReceiveLine(e.Data, output, ConsoleOutputType.NormalOutput);
            process.ErrorDataReceived += (s, e) => ReceiveLine(e.Data, errors, ConsoleOutputType.Error);
            try
            {
                process.Start();
            }
            catch (Exception exception)
            {
                ReceiveLine(exception.Message, errors, ConsoleOutputType.Error);
                return new CommandResult { Code = -1, Output = "", Errors = exception.Message, RanSilently = command.RunSilently };
            }

            if (command.RunSilently)
            {
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }
            if (elevate)
            {
                SecureString password = GetSecureInput?.Invoke();
                await process.StandardInput.WriteLineAsync(new System.Net.NetworkCredential("", password).Password);
                process.StandardInput.Close();
            }
            await process.WaitForExitAsync();
            // Makes sure the last output lines have been received.
            process.WaitForExit();

            return new CommandResult
            {
                Code = process.ExitCode,
                Output = string.Join(Environment.NewLine, output),
                Errors = string.Join(Environment.NewLine, errors),
                RanSilently = command.RunSilently,
            };
        }

        private static void ReceiveLine(string line, List<string> lines, ConsoleOutputType outputType)
        {
            if (line == null)
            {
                return;
            }
            lock (lines)
            {
                lines.Add(line);
            }
            CommandDisplayer?.ShowCommandOutput(line, outputType);
        }
    }
}
