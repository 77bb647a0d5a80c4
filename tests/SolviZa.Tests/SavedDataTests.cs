/*
 * Round-trips CPlayerSettings through its file in the harness home's Documents folder: each new
 * instance loads what the last Save wrote. Covers guest mode, the typed lists, a shorter save over
 * a longer file, and a file in another format.
 */
using System;
using System.IO;
using System.Linq;
using SolviZa.LemonCore;
using Xunit;

namespace SolviZa.Tests
{
	public class SavedDataTests
	{
		[Fact]
		public void PlayerSettingsComeBackAndGuestChangesAreNotSaved()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				CPlayerSettings settings = new CPlayerSettings();
				Assert.Equal(1, settings.GameCount);
				settings.GameCount = 3;
				settings.MusicEnabled = false;
				settings.GetGameData(TGameType.Attention).HighScore = 1234;
				settings.Save();

				// In guest mode GameCount reads 1 again, and its changes reach no file: the loaded
				// count stays 3 and no guest file exists.
				settings.Guest = true;
				Assert.Equal(1, settings.GameCount);
				settings.GameCount = 5;
				settings.Save();

				CPlayerSettings loaded = new CPlayerSettings();
				Assert.Equal(3, loaded.GameCount);
				Assert.False(loaded.MusicEnabled);
				Assert.Equal(1234, loaded.GetGameData(TGameType.Attention).HighScore);
				Assert.True(File.Exists(Path.Combine(harness.Home, "Documents", "Settings.bin")));
				Assert.False(File.Exists(Path.Combine(harness.Home, "Documents", "GuestSettings.bin")));
			}
		}

		[Fact]
		public void TypedListsRoundTrip()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				DateTime date = new DateTime(2026, 12, 1, 10, 30, 0, DateTimeKind.Local);
				CPlayerSettings settings = new CPlayerSettings();
				settings.AttentionData.Add(new CAttentionData(date, 321.5f));
				settings.SessionData.AddData(new CSingleSessionData(TEegProtocolId.CalmAwareness, date, new[] { 4.5, 6.25 }));
				settings.AssessmentData.AddAssessment(new CProtocolAssessmentData(TEegProtocolId.CalmAwareness, date,
					new[] { new CFilterAssessmentData(1.5, 5.5, 1.25, 5.0), new CFilterAssessmentData(0.5, 3.5, 0.25, 3.25) }));
				settings.Save();

				CPlayerSettings loaded = new CPlayerSettings();
				CAttentionData attention = loaded.AttentionData.Single();
				Assert.Equal(date, attention.Date);
				Assert.Equal(321.5f, attention.AverageReactionMs);
				CSingleSessionData session = loaded.SessionData.GetSessionData(TEegProtocolId.CalmAwareness).Single();
				Assert.Equal(new[] { 4.5, 6.25 }, session.FilterTrainingMeans);
				CProtocolAssessmentData assessment = loaded.AssessmentData.GetAverageData(TEegProtocolId.CalmAwareness);
				// Averaging a single assessment gives back its own values.
				Assert.Equal(new[] { 5.5, 3.5 }, assessment.FilterData.Select(f => f.TrainingMean));
				Assert.Equal(new[] { 0.25 }, assessment.FilterData.Skip(1).Select(f => f.SnippedStdDev));

				// A shorter save leaves none of the longer one behind it.
				FileInfo file = new FileInfo(Path.Combine(harness.Home, "Documents", "Settings.bin"));
				// The smaller length shows that Save truncates rather than only overwriting bytes.
				long longer = file.Length;
				loaded.AttentionData.Clear();
				loaded.Save();
				file.Refresh();
				Assert.True(file.Length < longer);
			}
		}

		[Fact]
		public void FileOfAnotherFormatIsRefused()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				// A random 16-byte Guid fills the file, and the constructor refuses it with a
				// plain Exception; Assert.Throws matches that exact type.
				File.WriteAllBytes(Path.Combine(harness.Home, "Documents", "Settings.bin"), Guid.NewGuid().ToByteArray());
				Exception error = Assert.Throws<Exception>(() => new CPlayerSettings());
				Assert.Equal("Invalid file format!", error.Message);
			}
		}
	}
}
