using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using FirefoxUtils;
using MellaTor.IdVaultCore.Browser;
using Microsoft.Win32;
using Xunit;

public class FirefoxBrowserTests
{
	const string AppPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\firefox.exe";

	static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "idvault-" + Guid.NewGuid().ToString("N"));
	}

	[Fact]
	public void InstallChecksFollowTheAppPathsKeyAndTheThreeFiles()
	{
		string folder = NewFolder();
		// Deleting with throwOnMissing false tolerates a missing key. The test starts and ends
		// with no App Paths entry for firefox.exe in the machine-wide hive.
		Registry.LocalMachine.DeleteSubKeyTree(AppPathsKey, false);
		try
		{
			Assert.False(FireFoxBrowser.IsFirefoxBrowserInstalled);
			Assert.Null(FireFoxBrowser.FirefoxWorkingFolder);
			Assert.False(FireFoxBrowser.IsIdVaultFirefoxSupportInstalled);

			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AppPathsKey))
				key.SetValue("Path", folder);
			Assert.True(FireFoxBrowser.IsFirefoxBrowserInstalled);
			Assert.Equal(folder, FireFoxBrowser.FirefoxWorkingFolder);
			// The paths are the working folder joined with a backslash, in this order.
			Assert.Equal(new[] { folder + @"\CommonDotNET.dll", folder + @"\IdVaultCore.dll", folder + @"\components\IdVault.XPCOM.dll" },
				FireFoxBrowser.InstallationFiles);

			Directory.CreateDirectory(Path.Combine(folder, "components"));
			File.WriteAllText(Path.Combine(folder, "CommonDotNET.dll"), "");
			File.WriteAllText(Path.Combine(folder, "IdVaultCore.dll"), "");
			// Two of the three files are not enough; support counts as installed only once all
			// three exist.
			Assert.False(FireFoxBrowser.IsIdVaultFirefoxSupportInstalled);
			File.WriteAllText(Path.Combine(folder, "components", "IdVault.XPCOM.dll"), "");
			Assert.True(FireFoxBrowser.IsIdVaultFirefoxSupportInstalled);
		}
		finally
		{
			Registry.LocalMachine.DeleteSubKeyTree(AppPathsKey, false);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void ProfileFilesAreFoundBelowEachUsersMozillaFolder()
	{
		// Major version 6 and later use the /Users layout with AppData/Roaming; earlier versions
		// use Documents and Settings with Application Data.
		bool users = Environment.OSVersion.Version.Major >= 6;
		string root = users ? "/Users" : "/Documents and Settings";
		string mozilla = users ? "AppData/Roaming/Mozilla" : "Application Data/Mozilla";
		string user = "idvault-" + Guid.NewGuid().ToString("N");
		bool rootExisted = Directory.Exists(root);
		string profile = Path.Combine(root, user, mozilla, "Firefox/Profiles/p1");
		Directory.CreateDirectory(profile);
		try
		{
			File.WriteAllText(Path.Combine(profile, "signons.sqlite"), "");
			// This copy sits directly in the Mozilla folder rather than under Profiles, so it must
			// not be found; only the p1 copy should be.
			File.WriteAllText(Path.Combine(root, user, mozilla, "signons.sqlite"), "");
			// Filtering on the generated user name keeps real profiles on the machine out of the
			// count.
			List<string> found = FireFoxBrowser.GetFirefoxFileLocations("signons.sqlite").FindAll(file => file.Contains(user));
			Assert.Single(found);
			// Backslashes are turned into slashes so the check holds with either separator.
			Assert.EndsWith("Profiles/p1/signons.sqlite", found[0].Replace('\\', '/'));
			Assert.Empty(FireFoxBrowser.GetFirefoxFileLocations("absent-" + user));
		}
		finally
		{
			// Only the test user's folder is removed when the root was already there; otherwise
			// the whole root the test created goes.
			Directory.Delete(rootExisted ? Path.Combine(root, user) : root, true);
		}
	}

	[Fact]
	public void RunningFirefoxIsSeenAndShutDownPastOneThatExitsMeanwhile()
	{
		string folder = NewFolder();
		Directory.CreateDirectory(folder);
		// The copy of sleep gives a process named firefox.
		File.Copy("/bin/sleep", Path.Combine(folder, "firefox"));
		Assert.False(FireFoxBrowser.IsFireFoxRunning);
		// Started in pid order; the middle one exits while the first is being closed.
		Process first = Process.Start(Path.Combine(folder, "firefox"), "600");
		Process exiting = Process.Start(Path.Combine(folder, "firefox"), "0.3");
		Process last = Process.Start(Path.Combine(folder, "firefox"), "600");
		try
		{
			Assert.True(FireFoxBrowser.IsFireFoxRunning);
			// Shutdown has to carry on past the process that has already exited, so both
			// 600-second sleepers must end within 5 seconds.
			new FirefoxUtilManager().ShutDownFireFox();
			Assert.True(first.WaitForExit(5000));
			Assert.True(last.WaitForExit(5000));
			Assert.False(FireFoxBrowser.IsFireFoxRunning);
		}
		finally
		{
			// A failed assert would otherwise leave 600-second sleepers running.
			foreach (Process firefox in new[] { first, exiting, last })
				if (!firefox.HasExited)
					firefox.Kill();
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void CloseAsksGeckoToAttemptAQuitAndForceCloseToForceOne()
	{
		FireFoxBrowser browser = new FireFoxBrowser();
		// QuitModes is shared and may already hold modes from other tests, so only the two entries
		// added here are compared.
		int before = XPCOM.AppStartup.QuitModes.Count;
		browser.Close();
		browser.ForceClose();
		Assert.Equal(new[] { (uint)nsIAppStartup.nsIAppStartupFlags.eAttemptQuit, (uint)nsIAppStartup.nsIAppStartupFlags.eForceQuit },
			XPCOM.AppStartup.QuitModes.GetRange(before, 2));
	}

	[Fact]
	public void DocumentCompleteRaisesTheNavigationEventsInOrder()
	{
		FireFoxBrowser browser = new FireFoxBrowser();
		List<object> events = new List<object>();
		browser.NavigationCompleted += (sender, e) => { Assert.Same(browser, sender); events.Add(e); };
		browser.DocumentCompleted += (sender, e) => events.Add(e);
		browser.PostDocumentCompletedPollingDone += (sender, e) => events.Add(e);

		Assert.False(browser.IsNavigationCompleted());
		browser.MediatorNavigationStart();
		Assert.False(browser.IsNavigationCompleted());
		Assert.Empty(events);

		browser.MediatorDocumentComplete();
		Assert.True(browser.IsNavigationCompleted());
		Assert.Equal(3, events.Count);
		// Expected order is NavigationCompleted, then DocumentCompleted, then
		// PostDocumentCompletedPollingDone with the same args object as the first.
		PostDocumentCompletedPollingEventArgs navigationCompleted = (PostDocumentCompletedPollingEventArgs)events[0];
		Assert.Equal(PostDocumentCompletedPollingEventArgs.NavigationSuccess.Succeeded, navigationCompleted.Success);
		DocumentCompletedEventArgs documentCompleted = (DocumentCompletedEventArgs)events[1];
		Assert.Equal(DocumentCompletedEventArgs.DocumentCompletedSuccess.Succeeded, documentCompleted.Success);
		Assert.Null(documentCompleted.Url);
		Assert.True(documentCompleted.TopLevel);
		Assert.Same(navigationCompleted, events[2]);
		// A new navigation start clears the completed state.
		browser.MediatorNavigationStart();
		Assert.False(browser.IsNavigationCompleted());
	}
}
