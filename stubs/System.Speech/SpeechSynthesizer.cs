// Stand-in for System.Speech's SpeechSynthesizer, which Mono lacks: Speak hands the text to
// Debian's espeak-ng.
using System.Diagnostics;

namespace System.Speech.Synthesis
{
	/// <summary>Speaks text through espeak-ng.</summary>
	public class SpeechSynthesizer
	{
		/// <summary>Returns when espeak-ng has finished speaking, as the real Speak does.</summary>
		public void Speak(string textToSpeak)
		{
			ProcessStartInfo info = new ProcessStartInfo("espeak-ng");
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			using (Process voice = Process.Start(info))
			{
				voice.StandardInput.Write(textToSpeak);
				voice.StandardInput.Close();
				voice.WaitForExit();
			}
		}
	}
}
