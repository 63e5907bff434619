using System;
using System.Windows;
using TelleBex.Helpers;
using TelleBex.ViewModels;
using TelleBex.Views;

namespace TelleBex;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
	/// <summary>
	/// Sets up the save folder, crash logging and the licence; without dotnet, the install window
	/// comes first; crashes from earlier runs are offered to the crash reporter; then MainWindow
	/// opens on Home.
	/// </summary>
	protected override async void OnStartup(StartupEventArgs e)
	{
		base.OnStartup(e);
		ShutdownMode = ShutdownMode.OnExplicitShutdown;
		Utilities.SetupSaveLocation();
		DispatcherUnhandledException += (s, args) => CrashUtilities.WriteCrash(args.Exception);
		AppDomain.CurrentDomain.UnhandledException += (s, args) => CrashUtilities.WriteCrash(args.ExceptionObject as Exception);
		LicenseManager.LoadLicense();

		if (!await Utilities.DoesDotnetExist())
		{
			InstallDotnetCore installWindow = new();
			installWindow.ShowDialog();
			if (!installWindow.IsInstalledOnClose)
			{
				Shutdown();
				return;
			}
		}

		if (CrashUtilities.DoAnyCrashesExistAfterDateTime(TelleBex.Properties.Settings.Default.LastCrashCheckDate))
		{
			new CrashReporter { DataContext = new CrashReporterViewModel() }.ShowDialog();
		}

		MainWindow = new MainWindow();
		ShutdownMode = ShutdownMode.OnMainWindowClose;
		MainWindow.Show();
	}
}
