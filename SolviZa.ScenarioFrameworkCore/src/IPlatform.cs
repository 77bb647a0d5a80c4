namespace SolviZa.ScenarioFrameworkCore
{
	/*
	 * IPlatform:
	 * Defines the base contract and shared library of functions for any platform that would use
	 * ScenarioFramework
	 */
	public interface IPlatform
	{
		void OpenWebBrowser(string url);
		/// <summary>
		/// Returns the dialog object so callers can watch its state for the user's answer.
		/// </summary>
		CDialogBase ShowSimpleDialog(string title, string message, TDialogStyle style);
		/// <summary>
		/// Wav files are loaded as plain sounds, mp3 files as music with looping and pause
		/// controls.
		/// </summary>
		ISound CreateWavSound(CAssetManager assetManager, CWavInfo wavInfo);
		IMusic CreateMp3Sound(CAssetManager assetManager, CAssetInfo mp3Info);
		CResumeManager GetResumeManager();
		string GetPlatformFileLocation(string path);
		bool KeepScreenOn { get; set; }
		string GetVersionString();
	}
}
