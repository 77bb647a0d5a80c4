using System;

namespace SolviZa.LemonCore
{
	/// <summary>
	/// Stores user data specific to each game.
	/// </summary>
	class CGameData : CFileData
	{
		enum TVersion
		{
			Ver_1000 = 1000,
			Latest = Ver_1000,
		}

		public bool AutoAdjustDifficulty = true;
		public int DifficultyIndex = 2;

		private int _GameType;
		/// <summary>
		/// Indicates the game type that this CGameData keeps track of.
		/// </summary>
		public TGameType GameType { get { return (TGameType)_GameType; } }

		public int HighScore;
		public int TotalScore;

		/// <summary>
		/// The name array lists the fields the base class persists; renaming one of those fields
		/// without updating its string here breaks saving and loading.
		/// </summary>
		public CGameData()
			: base((int)TVersion.Latest, new string[] { "_GameType", "HighScore", "TotalScore", "AutoAdjustDifficulty", "DifficultyIndex" })
		{
		}

		public CGameData(TGameType gameType_)
			: this()
		{
			//"this" calls the default constructor.
			_GameType = (int)gameType_;
		}

		public override void Create()
		{
			base.Create();
			HighScore = 0;
			TotalScore = 0;
			AutoAdjustDifficulty = true;
			// The Neruo game starts at difficulty index 2 and every other game starts at 0, unlike
			// the field initializer, which uses 2 for all.
			DifficultyIndex = GameType == TGameType.Neruo ? 2 : 0;
		}

		public override bool AnyMemberBaptized()
		{
			return Baptized;
		}

		/// <summary>
		/// Only one file version exists, so any older version reaching here is unexpected and
		/// aborts the load.
		/// </summary>
		protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
		{
			throw new Exception("Unexpected Settings version " + dirtyVersion);
		}
	}
}
