using System;
using System.Collections.Generic;

namespace TelleBex.Models;

/// <summary>
/// Represents the available Configurations and Platforms for a Sln file.
/// </summary>
internal class SolutionConfigPlatforms
{
    public List<string> Configs { get; set; }

    public List<string> Platforms { get; set; }

    public string DefaultConfig { get; set; }

    public string DefaultPlatform { get; set; }

    public SolutionConfigPlatforms()
    {
        Configs = new List<string>();
        Platforms = new List<string>();
        DefaultConfig = string.Empty;
        DefaultPlatform = string.Empty;
    }

    /// <summary>
    /// Adds a Config to the list if it does not already contain it.
    /// </summary>
    /// <param name="config">The config to add.</param>
    public void AddConfig(string config)
    {
        // Contains uses ordinal, case-sensitive string equality, so "Debug" and "debug" would both
        // be kept.
        if (Configs.Contains(config) == false)
            Configs.Add(config);
    }

    /// <summary>
    /// Adds a Platform to the list if it does not already contain it.
    /// </summary>
    /// <param name="platform">The platform to add.</param>
    public void AddPlatform(string platform)
    {
        if (Platforms.Contains(platform) == false)
            Platforms.Add(platform);
    }

    /// <summary>
    /// Internally sorts both the Configs and Platforms lists.
    /// </summary>
    public void SortData()
    {
        // Sorts with the default string comparer under the current culture. DefaultConfig and
        // DefaultPlatform are left unchanged.
        Configs.Sort();
        Platforms.Sort();
    }
}
