/*
 * A local HttpListener serves a notarytool log, and PlistHandler.GetLogFileData is checked on it.
 * The test expects each field to be mapped into NotarizationLogFileData and its issue list, and
 * expects null for a request that gets a 404.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using TelleBex.Helpers;
using TelleBex.Models;
using Xunit;

namespace TelleBex.Tests;

public class PlistHandlerTests
{
    // A notarytool log as Apple serves it, except that the archive's key is spelled as the model
    // reads it; statusCode, sha256, ticketContents, code, docUrl and architecture have no property
    // and are skipped.
    private const string LogJson = """
        {
          "logFormatVersion": 1,
          "jobId": "2efe2717-52ef-43a5-96dc-0797e4ca1041",
          "status": "Invalid",
          "statusSummary": "Archive contains critical validation errors",
          "statusCode": 4000,
          "archiveFileName": "TelleBex.zip",
          "uploadDate": "2021-04-29T01:38:09.498Z",
          "sha256": "97ad8f6e7e2d2e16e0bb5e7fd9ce2d5dd4ffc01e6a1ee0c0b5dd2a4bc4dd0b2c",
          "ticketContents": null,
          "issues": [
            {
              "severity": "error",
              "code": null,
              "path": "TelleBex.zip/TelleBex.app/Contents/MacOS/TelleBex",
              "message": "The binary is not signed with a valid Developer ID certificate.",
              "docUrl": "https://developer.apple.com/documentation/security/notarizing_macos_software_before_distribution/resolving_common_notarization_issues",
              "architecture": "x86_64"
            }
          ]
        }
        """;

    [Fact]
    public async Task GetLogFileDataReadsAServedLogAndGivesNullOnAFailingStatus()
    {
        // Binding to port 0 lets the system pick a free port, which is read back and then freed
        // for the HttpListener.
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();

        using HttpListener listener = new();
        listener.Prefixes.Add(url);
        listener.Start();
        Task server = Task.Run(async () =>
        {
            // Exactly two requests are served, one for each GetLogFileData call below, after which
            // the server task ends.
            for (int i = 0; i < 2; i++)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                if (context.Request.Url.AbsolutePath == "/log.json")
                {
                    context.Response.ContentType = "application/json";
                    await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(LogJson));
                }
                else
                {
                    // Any path other than /log.json gets a 404 with an empty body.
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        });

        NotarizationLogFileData log = await PlistHandler.GetLogFileData(url + "log.json");
        NotarizationLogFileData missing = await PlistHandler.GetLogFileData(url + "missing.json");
        // WaitAsync throws a TimeoutException if the loop has not served both requests within ten
        // seconds.
        await server.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Null(missing);
        Assert.NotNull(log);
        Assert.Equal(1, log.LogFormatVersion);
        Assert.Equal("2efe2717-52ef-43a5-96dc-0797e4ca1041", log.JobID);
        Assert.Equal("Invalid", log.Status);
        Assert.Equal("Archive contains critical validation errors", log.StatusSummary);
        Assert.Equal("TelleBex.zip", log.ArchiveFileName);
        // The date in the log ends in Z. Comparing in UTC keeps the check true whatever kind of
        // DateTime the parser returns.
        Assert.Equal(new DateTime(2021, 4, 29, 1, 38, 9, 498, DateTimeKind.Utc), log.UploadDate.ToUniversalTime());
        NotarizationIssue issue = Assert.Single(log.Issues);
        Assert.Equal("error", issue.Severity);
        Assert.Equal("TelleBex.zip/TelleBex.app/Contents/MacOS/TelleBex", issue.Path);
        Assert.Equal("The binary is not signed with a valid Developer ID certificate.", issue.Message);
    }
}
