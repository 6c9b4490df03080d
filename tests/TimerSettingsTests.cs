/*
 * Checks ADDTimerSettings without any window. The tests cover a round trip through writeFile and
 * readFile, the FailedSetting that readFile's TimerSettingsReadException carries for each kind of
 * bad file, and how the message and duration setters bound their values. Each test builds its own
 * settings object and temporary file, so the tests don't depend on one another.
 */
using System;
using System.IO;
using ADDTimer;
using Xunit;

namespace ADDTimer.Tests
{
	public class TimerSettingsTests
	{
		/// <summary>
		/// Path.GetTempFileName creates an empty file, which the body then overwrites, so the
		/// returned path always exists.
		/// </summary>
		static string tempFile(string body)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, body);
			return path;
		}

		/// <summary>The file that frmConfig writes is the one that frmMain reads.</summary>
		[Fact]
		public void writtenFileReadsBack()
		{
			ADDTimerSettings written = new ADDTimerSettings();
			written.settingsFile = tempFile("");
			written.message = "Tea is ready";
			written.duration = 120;
			written.autostart = true;
			written.speechEnabled = true;
			written.writeFile();

			ADDTimerSettings read = new ADDTimerSettings();
			read.settingsFile = written.settingsFile;
			read.readFile();
			Assert.Equal("Tea is ready", read.message);
			Assert.Equal(120, read.duration);
			Assert.True(read.autostart);
			Assert.True(read.speechEnabled);
		}

		/// <summary>frmMain picks its error box and default by the FailedSetting of each failure.</summary>
		[Fact]
		public void readFailuresNameTheirSetting()
		{
			string good = "<ADDtimerSettings><message>m</message><duration>5</duration><autostart>true</autostart><speak>false</speak></ADDtimerSettings>";
			// Two missing files are tried: one absent from the temp folder, and one inside a
			// folder that doesn't exist. Both must fail as ReadOpen.
			Assert.Equal("ReadOpen", failedSetting(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".atf")));
			Assert.Equal("ReadOpen", failedSetting(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "tea.atf")));
			// Each bad case changes one value of an otherwise good file, so only that setting can
			// be the one named.
			Assert.Equal("ReadDuration", failedSetting(tempFile(good.Replace(">5<", ">five<"))));
			Assert.Equal("ReadAutostart", failedSetting(tempFile(good.Replace(">true<", ">yes<"))));
			Assert.Equal("ReadSpeak", failedSetting(tempFile(good.Replace(">false<", ">no<"))));
		}

		static string failedSetting(string file)
		{
			ADDTimerSettings settings = new ADDTimerSettings();
			settings.settingsFile = file;
			return Assert.Throws<TimerSettingsReadException>(() => settings.readFile()).FailedSetting;
		}

		/// <summary>The rules that the Create a Timer File form relies on when it fills the settings.</summary>
		[Fact]
		public void settersKeepMessageAndDurationInRange()
		{
			ADDTimerSettings settings = new ADDTimerSettings();
			settings.message = "";
			Assert.Equal("Times up.", settings.message);
			settings.message = new string('x', 300);
			Assert.Equal(256, settings.message.Length);
			// The setters are expected to turn -120 into 120 and to cap 90000 at 86400.
			settings.duration = -120;
			Assert.Equal(120, settings.duration);
			settings.duration = 90000;
			Assert.Equal(86400, settings.duration);
		}
	}
}
