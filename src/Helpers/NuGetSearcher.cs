/*
 * Queries the nuget.org V3 feed in two ways and returns the hits as NuGetPackageInfo lists inside
 * OperationResultWithData. SearchForPackage uses the NuGet client's PackageSearchResource.
 * SearchForToolOrTemplate reads the service index itself, picks a search endpoint new enough to
 * filter by package type, and calls it over HTTP with Newtonsoft deserialization. LoadVersions
 * builds on SearchForPackage to list the versions of one exact package ID. Nothing is shared
 * between calls: each call builds its own repository and client.
 */
using TelleBex.Models;
using Newtonsoft.Json;
using NuGet.Common;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;
using NuGet.Versioning;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TelleBex.Helpers
{
    class NuGetSearcher
    {
        /// <summary>
        /// Selects the packageType query value in SearchForToolOrTemplate: Tools sends DotnetTool
        /// and Templates sends template.
        /// </summary>
        public enum NuGetSearchType
        {
            Tools,
            Templates,
        }

        public async static Task<OperationResultWithData<List<NuGetPackageInfo>>> SearchForPackage(string searchTerms, bool includePrerelease = true)
        {
            var sourceRepo = Repository.Factory.GetCoreV3(Constants.NuGetOrgAPIIndex);
            var searchResource = await sourceRepo.GetResourceAsync<PackageSearchResource>();

            var searchFilter = new SearchFilter(includePrerelease);
            var cancellationToken = CancellationToken.None;
            var searchLogger = NullLogger.Instance;
            // Only the first 30 hits come back (skip 0, take 30). The result is always marked
            // successful; exceptions from the NuGet calls are not caught here.
            var searchResult = await searchResource.SearchAsync(searchTerms, searchFilter, 0, 30, searchLogger, cancellationToken);

            List<NuGetPackageInfo> finalResults = new List<NuGetPackageInfo>();
            foreach (var res in searchResult)
            {
                finalResults.Add(new NuGetPackageInfo(res));
            }
            return new OperationResultWithData<List<NuGetPackageInfo>>(true, finalResults);
        }

        public async static Task<OperationResultWithData<List<NuGetPackageInfo>>> SearchForToolOrTemplate(string searchTerms, bool includePrerelease = true, NuGetSearchType searchType = NuGetSearchType.Tools)
        {
            var sourceRepo = Repository.Factory.GetCoreV3(Constants.NuGetOrgAPIIndex);
            var searchResource = await sourceRepo.GetResourceAsync<ServiceIndexResourceV3>();

            string searchAuthenticatedAPIIndex = "";

            foreach (var entry in searchResource.Entries)
            {
                // Types look like SearchQueryService/3.5.0, and the text after the last slash is
                // parsed as a version. For example, 3.5.0 passes on Major 3 and Minor 5, and
                // 3.0.0-rc fails. Major 4 or higher needs its own test because 4.0 would fail the
                // Minor check. The first entry that passes wins.
                if (entry.Type.Contains("SearchQueryService/"))
                {
                    var apiVersion = new NuGetVersion(entry.Type.Split('/').Last());
                    if (apiVersion.Major >= 4 || (apiVersion.Major >= 3 && apiVersion.Minor >= 5))
                    {
                        searchAuthenticatedAPIIndex = entry.Uri.ToString();
                        break; // We don't need to query the other entries as we just need one of them.
                    }
                }
            }

            List<NuGetPackageInfo> finalResults = new List<NuGetPackageInfo>();

            // An empty string means no entry qualified, so no request is sent and a failed result
            // with an empty list is returned.
            if (searchAuthenticatedAPIIndex != "")
            {
                using var webClient = new HttpClient();

                string packageType = searchType == NuGetSearchType.Tools ? "DotnetTool" : "template";

                // prerelease is sent as lower-case true or false. A null searchTerms becomes an
                // empty q.
                var jString = await webClient.GetStringAsync($"{searchAuthenticatedAPIIndex}?packageType={packageType}&sortby=relevance&take=100&prerelease={includePrerelease.ToString().ToLowerInvariant()}&q={Uri.EscapeDataString(searchTerms ?? "")}");

                var newtonsoftConvertersSerializer = Newtonsoft.Json.JsonSerializer.Create(JsonExtensions.ObjectSerializationSettings);

                // The converter is given the same 100 that the request passes as take.
                newtonsoftConvertersSerializer.Converters.Add(new V3SearchResultsConverter(100));

                using (var stream = Utilities.GenerateStreamFromString(jString))
                using (var streamReader = new System.IO.StreamReader(stream))
                using (JsonTextReader jsonReader = new JsonTextReader(streamReader))
                {
                    // Deserialization is synchronous, so it runs on a thread-pool thread. It is
                    // awaited inside the using blocks so the reader chain stays open until it
                    // finishes.
                    var task = Task.Run<NuGetV3SearchResults>(
                        () => newtonsoftConvertersSerializer.Deserialize<NuGetV3SearchResults>(jsonReader));

                    foreach (var res in (await task).Data)
                    {
                        finalResults.Add(new NuGetPackageInfo(res));
                    }

                    return new OperationResultWithData<List<NuGetPackageInfo>>(true, finalResults);
                }
            }

            return new OperationResultWithData<List<NuGetPackageInfo>>(false, finalResults);
        }

        public async static Task<OperationResultWithData<List<NuGetVersion>>> LoadVersions(string packageID, bool includePrerelease = false)
        {
            // The ID is searched as free text, and the first hit whose Id equals packageID under
            // case-sensitive string equality supplies the versions.
            var searchOperation = await SearchForPackage(packageID, includePrerelease);
            if (searchOperation.DidSucceed)
            {
                List<NuGetPackageInfo> packageSearchResults = searchOperation.Data;
                foreach (var res in packageSearchResults)
                {
                    if (res.Metadata.Identity.Id == packageID)
                    {
                        var versionResult = await res.Metadata.GetVersionsAsync();
                        List<NuGetVersion> finalList = new List<NuGetVersion>();
                        foreach (var version in versionResult)
                        {
                            finalList.Add(version.Version);
                        }

                        return new OperationResultWithData<List<NuGetVersion>>(true, finalList);
                    }
                }
            }
            // Reached when the search fails or no hit matches. It still reports success, with an
            // empty list.
            return new OperationResultWithData<List<NuGetVersion>>(true, new List<NuGetVersion>());
        }
    }
}
