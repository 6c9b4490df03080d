// Stand-in for the Windows Script Host's shortcut objects, which are COM and so missing under
// Mono: a shortcut is saved as plain text lines Name=value.
using System.IO;

namespace IWshRuntimeLibrary
{
	/// <summary>A shortcut held in memory until Save writes it.</summary>
	public interface IWshShortcut
	{
		string TargetPath { get; set; }
		string Arguments { get; set; }
		string IconLocation { get; set; }
		string Description { get; set; }
		void Save();
	}

	public class WshShellClass
	{
		public IWshShortcut CreateShortcut(string PathLink)
		{
			return new WshShortcut(PathLink);
		}

		class WshShortcut : IWshShortcut
		{
			string mPath;

			public WshShortcut(string path)
			{
				mPath = path;
			}

			public string TargetPath { get; set; }
			public string Arguments { get; set; }
			public string IconLocation { get; set; }
			public string Description { get; set; }

			public void Save()
			{
				File.WriteAllLines(mPath, new string[] {
					"TargetPath=" + TargetPath,
					"Arguments=" + Arguments,
					"IconLocation=" + IconLocation,
					"Description=" + Description });
			}
		}
	}
}
