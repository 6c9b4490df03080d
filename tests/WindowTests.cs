/*
 * Runs the real program as a separate mono process and drives it from outside. startTimer launches
 * it, waitForWindow polls xdotool for a window title, and clicks and typed keys act for a user.
 * Each test ends its process in a finally block, so a failed wait leaves no window open for the
 * next test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ADDTimer;
using Xunit;

namespace ADDTimer.Tests
{
	/// <summary>
	/// Starts ADDTimer.exe under mono on the test run's display and drives it with xdotool. The
	/// tests of this class run one at a time.
	/// </summary>
	public class WindowTests
	{
		/// <summary>The exe that the test project's build copies beside the tests, which xunit
		/// runs from a shadow copy.</summary>
		static string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ADDTimer.exe");

		static Process startTimer(string arguments)
		{
			// The exe path is quoted in case it holds spaces. The arguments are appended as given,
			// so callers quote file paths themselves.
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exePath + "\" " + arguments);
			info.UseShellExecute = false;
			return Process.Start(info);
		}

		static string xdotool(string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo("xdotool", arguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			using (Process xdo = Process.Start(info))
			{
				// The output is read to the end before WaitForExit so that a full pipe can't stall
				// xdotool.
				string output = xdo.StandardOutput.ReadToEnd();
				xdo.WaitForExit();
				return output.Trim();
			}
		}

		/// <summary>Waits up to 30 seconds for a visible window of exactly this name.</summary>
		static string waitForWindow(string name)
		{
			// 150 tries at 200 ms each make the 30 seconds.
			for (int tries = 0; tries < 150; tries++)
			{
				// The ^ and $ anchors keep titles that merely contain the name from matching.
				// Search prints one window id per line, and the first one is used.
				string found = xdotool("search --onlyvisible --name \"^" + name + "$\"");
				if (found.Length > 0)
				{
					return found.Split('\n')[0];
				}
				Thread.Sleep(200);
			}
			throw new TimeoutException("No window named " + name);
		}

		static void click(string window, int x, int y)
		{
			xdotool("mousemove --window " + window + " " + x + " " + y + " click 1");
			Thread.Sleep(300);
		}

		[Fact]
		public void timerCountsDownToTheMessageBox()
		{
			string atf = Path.GetTempFileName();
			File.WriteAllText(atf, "<ADDtimerSettings><message>Kettle</message><duration>1</duration><autostart>true</autostart><speak>false</speak></ADDtimerSettings>");
			using (Process timer = startTimer("\"" + atf + "\""))
			{
				try
				{
					// The window titled with the message comes first. With a one-second duration,
					// a window titled exactly Timer is then expected to appear.
					waitForWindow("Timer: Kettle");
					waitForWindow("Timer");
				}
				finally
				{
					timer.Kill();
				}
			}
		}

		[Fact]
		public void missingFileShowsItsErrorBox()
		{
			using (Process timer = startTimer("\"" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".atf") + "\""))
			{
				try
				{
					waitForWindow("Error Opening ATF File");
				}
				finally
				{
					timer.Kill();
				}
			}
		}

		[Fact]
		public void configFormReportsAFailedSave()
		{
			using (Process config = startTimer(""))
			{
				try
				{
					string form = waitForWindow("Create a Timer File.*");
					// The pause lets the form settle before the clicks, which use fixed
					// coordinates.
					Thread.Sleep(1000);
					click(form, 54, 142); // Save
					waitForWindow("Save As");
					// The typed path lies inside a folder that doesn't exist, so the write is
					// expected to fail.
					xdotool("type \"" + Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "tea") + "\"");
					xdotool("key Return");
					waitForWindow("Error Writing ATF File");
				}
				finally
				{
					config.Kill();
				}
			}
		}

		[Fact]
		public void configFormSavesTimerFileAndShortcut()
		{
			string folder = Path.Combine(Path.GetTempPath(), "timer files " + Guid.NewGuid());
			Directory.CreateDirectory(folder);
			using (Process config = startTimer(""))
			{
				try
				{
					string form = waitForWindow("Create a Timer File.*");
					Thread.Sleep(1000);
					click(form, 178, 35);
					xdotool("type \"Tea is ready\"");
					click(form, 68, 89);
					// ctrl+a selects the old duration so that 2 replaces it. With Minutes chosen,
					// this is expected to be saved as 120 seconds.
					xdotool("key ctrl+a type 2");
					click(form, 312, 97); // Minutes
					click(form, 111, 118); // Speak the Message
					click(form, 54, 142); // Save
					waitForWindow("Save As");
					xdotool("type \"" + Path.Combine(folder, "tea") + "\"");
					xdotool("key Return");
					waitForWindow("Save a shortcut");
					// Return accepts the shortcut prompt, which opens a second Save As. The same
					// base name is typed there and is expected to become tea.lnk.
					xdotool("key Return");
					Thread.Sleep(1500);
					waitForWindow("Save As");
					xdotool("key ctrl+a type \"" + Path.Combine(folder, "tea") + "\"");
					xdotool("key Return");
					Assert.True(config.WaitForExit(30000));
				}
				finally
				{
					if (!config.HasExited)
					{
						config.Kill();
					}
				}
			}
			ADDTimerSettings saved = new ADDTimerSettings();
			saved.settingsFile = Path.Combine(folder, "tea.atf");
			saved.readFile();
			Assert.Equal("Tea is ready", saved.message);
			Assert.Equal(120, saved.duration);
			Assert.True(saved.autostart);
			Assert.True(saved.speechEnabled);
			string[] shortcut = File.ReadAllLines(Path.Combine(folder, "tea.lnk"));
			Assert.Contains("TargetPath=" + exePath, shortcut);
			Assert.Contains("Arguments=\"" + saved.settingsFile + "\"", shortcut);
		}
	}
}
