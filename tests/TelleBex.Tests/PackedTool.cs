namespace TelleBex.Tests;

/// <summary>
/// A tiny tool that prints its arguments and working folder, packed once, offline, under the id
/// of a tool the vendor's list offers and with a version nuget.org doesn't have. Its folders' names
/// hold spaces.
/// </summary>
public sealed class PackedTool
{
    public const string PackageId = "dotnet-outdated-tool";
    public const string Version = "1.2.3";
    public const string Command = "echo-args";

    public PackedTool()
    {
        string project = TestEnvironment.NewFolder("echo tool");
        PackageFolder = TestEnvironment.NewFolder("packed tool");
        ConfigFile = Path.Combine(project, "nuget.config");
        File.WriteAllText(ConfigFile, "<configuration><packageSources><clear /></packageSources></configuration>");
        File.WriteAllText(Path.Combine(project, "EchoTool.csproj"), $"<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework><PackAsTool>true</PackAsTool><ToolCommandName>{Command}</ToolCommandName><PackageId>{PackageId}</PackageId><Version>{Version}</Version></PropertyGroup></Project>");
        File.WriteAllText(Path.Combine(project, "Program.cs"), "System.Console.WriteLine(\"args:\" + string.Join(\"|\", args));\nSystem.Console.WriteLine(\"in:\" + System.Environment.CurrentDirectory);\n");
        Dotnet.Run(project, $"pack -o \"{PackageFolder}\"").GetAwaiter().GetResult();
    }

    public string PackageFolder { get; }

    /// <summary>
    /// Clears the package sources, so installs look only in the packed folder.
    /// </summary>
    public string ConfigFile { get; }
}
