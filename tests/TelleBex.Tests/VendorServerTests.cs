/*
 * These tests check the license check, license-file verification, crash reporting and tool-list
 * errors against the local server started by VendorApiServer. The constructor points the three
 * URLs in Constants at that server before every test. The tests share the license save location
 * and the crash folder, so each one deletes or wipes them before or after it runs.
 */
using System.Text.Json;
using DotnetGUI.Shared.ViewModels.Dialogs;
using TelleBex.Helpers;
using TelleBex.Models;
using TelleBex.ViewModels;
using Xunit;

namespace TelleBex.Tests;

public class VendorServerTests : IClassFixture<VendorApiServer>
{
    private readonly VendorApiServer _server;

    public VendorServerTests(VendorApiServer server)
    {
        _server = server;
        // Other test classes also change these static URLs, so they are set again before every
        // test.
        Constants.LicenseCheckURL = server.ApiUrl + "/licensings/check-license";
        Constants.CrashURL = server.ApiUrl + "/crash-reports";
        Constants.BrowsableToolListURL = server.BaseUrl + "/tools.json";
    }

    [Fact]
    public async Task LicenseKeyIsRefusedAndNothingIsLicensed()
    {
        // The license file is removed first so that the final assert shows a refused key writes no
        // file.
        File.Delete(Utilities.LicenseSaveLocation);
        UnregisteredSoftwareDialogViewModel dialog = new() { LicenseKey = "ABCD-EFGH" };

        // The check runs asynchronously, and IsCheckingLicenseOnline clears when it ends.
        dialog.CheckRegistrationKey.Execute(null);
        await TestEnvironment.WaitUntil(() => !dialog.IsCheckingLicenseOnline);

        Assert.False(dialog.DidSuccessfullyLicenseSoftware);
        Assert.Contains("This license key is not valid.", dialog.ErrorMessage);
        Assert.False(LicenseManager.IsLicensed);
        Assert.False(File.Exists(Utilities.LicenseSaveLocation));
    }

    [Fact]
    public void LicenseFileWhoseSignatureDoesNotVerifyDoesNotLicense()
    {
        LicenseFile forged = new();
        forged.License.Key = "ABCD";
        forged.License.Type = LicenseFile.LifetimeLicenseType;
        // The signature is just a repeated character, so it cannot verify.
        forged.Signature = new string('a', 128);
        File.WriteAllText(Utilities.LicenseSaveLocation, JsonSerializer.Serialize(forged));
        try
        {
            LicenseManager.LoadLicense();

            // The file is found, but because the signature does not verify, nothing is licensed.
            Assert.True(LicenseManager.HasLicenseFile);
            Assert.False(LicenseManager.IsLicensed);
        }
        finally
        {
            File.Delete(Utilities.LicenseSaveLocation);
            // Reloading after the delete clears the static license state for the tests that
            // follow.
            LicenseManager.LoadLicense();
        }
    }

    [Fact]
    public async Task CrashReportIsSentWithTheUsersNotes()
    {
        CrashUtilities.WipeCrashesDirectory();
        DateTime checkedBefore = DateTime.Now.AddMinutes(-1);
        // The last check date is set a minute back so the final assert can see that sending moved
        // it forward.
        Properties.Settings.Default.LastCrashCheckDate = checkedBefore;
        CrashUtilities.WriteCrash(new InvalidOperationException("Something broke", new Exception("Inner cause")));
        CrashReporterViewModel viewModel = new() { UserInfo = "I was building a project" };
        List<(bool Submit, bool Close)> buttonStates = new();
        // The button states are recorded each time the close button's enabled state changes.
        viewModel.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(viewModel.IsCloseButtonEnabled)) buttonStates.Add((viewModel.AreSubmitButtonsEnabled, viewModel.IsCloseButtonEnabled)); };

        viewModel.SubmitCrashes.Execute(null);
        await TestEnvironment.WaitUntil(() => viewModel.DidFinishSendingCrashes);

        // Both buttons are disabled at some point while sending, and at the end only Close is
        // enabled.
        Assert.Contains((false, false), buttonStates);
        Assert.Equal((false, true), buttonStates.Last());

        Assert.False(viewModel.HasErrorMessage, viewModel.ErrorMessage);
        // The server saves each report it receives as a crash-report-* file, and the earlier wipe
        // leaves exactly one.
        string received = File.ReadAllText(Assert.Single(Directory.GetFiles(_server.ReceivedFolder, "crash-report-*")));
        Assert.Contains("I was building a project", received);
        Assert.Contains("Something broke", received);
        Assert.Contains("Inner cause", received);
        // Crashes that were sent are removed from the local folder.
        Assert.Empty(Directory.GetFiles(Utilities.CrashSaveLocation));
        Assert.True(Properties.Settings.Default.LastCrashCheckDate > checkedBefore);
    }

    [Fact]
    public async Task InvalidEmailSendsNothing()
    {
        CrashUtilities.WriteCrash(new Exception("Not sent"));
        CrashReporterViewModel viewModel = new() { UserEmail = "not an email" };

        viewModel.SubmitCrashes.Execute(null);
        await TestEnvironment.WaitUntil(() => viewModel.HasErrorMessage);

        Assert.Equal("Invalid email address", viewModel.ErrorMessage);
        Assert.False(viewModel.DidFinishSendingCrashes);
        // The crash stays unsent, and the wipe below leaves the folder empty for later tests.
        Assert.NotEmpty(Directory.GetFiles(Utilities.CrashSaveLocation));
        CrashUtilities.WipeCrashesDirectory();
    }

    [Fact]
    public async Task ToolListErrorGivesTheServersMessage()
    {
        Constants.BrowsableToolListURL = _server.BaseUrl + "/no-such-list.json";
        // The failed download returns its error in the result instead of throwing.
        OperationResultWithData<List<ToolDownloadInfo>> missing = await ToolTemplateListDownloader.GetToolList();

        Assert.False(missing.DidSucceed);
        // The error message passes on the server's own text.
        Assert.Contains("Nothing is served at GET /no-such-list.json", missing.ErrorMessage);
    }
}
