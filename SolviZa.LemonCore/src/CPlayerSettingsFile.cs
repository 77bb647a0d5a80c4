/*
 * Stores the player's settings and per-game records in a file, loaded as soon as the object is
 * constructed. When no file can be read, Create sets defaults: audio on at full volume, difficulty
 * index 8, the Attention game type, and one CGameData for each TGameType value. GetGameData finds
 * a record by its game type, and the volume getters return 0 for any channel that is switched off.
 */
using System;
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore
{
	internal class CPlayerSettingsFile : CFileBase
	{
		private static readonly Guid FileId = new Guid("8DE4965F-E18F-4831-8CFA-3302C0C2BBF9");
		public static readonly string MainFileName = "Settings.bin";

		private enum TVersion
		{
			Ver_1000 = 1000,

			Latest = Ver_1000
		}

		public int GameCount = 1;
		public bool MusicEnabled = true;
		public float MusicVolumePercent = 1f;
		public bool SoundEffectsEnabled = true;
		public float SoundEffectVolumePercent = 1f;
		public bool AgreedToEula;
		public int AiDifficultyIndex;
		/// <summary>
		/// The game type is stored as an int behind the enum property. That backing field is the
		/// name passed to the base.
		/// </summary>
		private int _SelectedGameType;
		public TGameType SelectedGameType
		{
			get { return (TGameType)_SelectedGameType; }
			set { _SelectedGameType = (int)value; }
		}

		public readonly CAssessmentData AssessmentData = new CAssessmentData();
		public readonly CPlayerSessionData SessionData = new CPlayerSessionData();
		public readonly List<CAttentionData> AttentionData = new List<CAttentionData>();
		private readonly List<CGameData> GameData = new List<CGameData>();

		/// <summary>
		/// Every name in the list is a field of this class, including the private _SelectedGameType
		/// and GameData.
		/// </summary>
		public CPlayerSettingsFile(string fileName)
			: base(fileName, FileId, (int)TVersion.Latest,
				//	Latest members
				"GameCount",
				"MusicEnabled",
				"MusicVolumePercent",
				"SoundEffectsEnabled",
				"SoundEffectVolumePercent",
				"AiDifficultyIndex",
				"_SelectedGameType",
				"AssessmentData",
				"SessionData",
				"AttentionData",
				"GameData",
				"AgreedToEula"
			)
		{
			Load();
		}

		public override void Create()
		{
			base.Create();

			GameCount = 1;
			MusicEnabled = true;
			MusicVolumePercent = 1f;
			SoundEffectsEnabled = true;
			SoundEffectVolumePercent = 1f;
			AgreedToEula = false;
			// This default differs from the field initializer, which leaves AiDifficultyIndex at
			// 0.
			AiDifficultyIndex = 8;
			SelectedGameType = TGameType.Attention;

			AssessmentData.Create();
			SessionData.Create();

			// One record is created per enum value, so GetGameData can find every TGameType after
			// Create.
			foreach (TGameType type in Enum.GetValues(typeof(TGameType)))
			{
				CGameData data = new CGameData(type);
				data.Create();
				GameData.Add(data);
			}
		}

		public override bool AnyMemberBaptized()
		{
			foreach (CAttentionData ad in AttentionData)
			{
				if (ad.AnyMemberBaptized())
				{
					return true;
				}
			}

			return Baptized || AssessmentData.AnyMemberBaptized() || SessionData.AnyMemberBaptized();
		}

		/// <summary>
		/// Latest equals Ver_1000, so any version that asks for this step is treated as an error.
		/// </summary>
		protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
		{
			throw new Exception("Unexpected Settings version " + dirtyVersion);
		}

		public float GetEffectiveMusicVolume()
		{
			if (!MusicEnabled)
			{
				return 0f;
			}

			return MusicVolumePercent;
		}

		public float GetEffectiveSoundEffectVolume()
		{
			if (!SoundEffectsEnabled)
			{
				return 0f;
			}

			return SoundEffectVolumePercent;
		}

		/// <summary>
		/// This is a linear search by game type. It throws when no record matches instead of
		/// returning null.
		/// </summary>
		public CGameData GetGameData(TGameType gameType)
		{
			foreach (CGameData m in GameData)
			{
				if (m.GameType == gameType)
				{
					return m;
				}
			}

			throw new Exception("No data found with game type: " + gameType.ToString());
		}
	}
}
