using System;

namespace SolviZa.LemonCore
{
	/// <summary>
	/// Provides access to useful information and functionality regarding games.
	/// </summary>
	static class GameType
	{
		/// <summary>
		/// To display for a given game type.
		/// </summary>
		/// <param name="gameType">See above.</param>
		/// <returns>See above.</returns>
		public static string GetDisplayName(TGameType gameType)
		{
			switch (gameType)
			{
				case TGameType.Attention: return "Attention Game";
				case TGameType.Neruo: return "Open Awareness";
				// Every TGameType value needs a case here, or asking for its name throws.
				default: throw new Exception("Unexpected game type: " + gameType.ToString());
			}
		}

		/// <summary>
		/// Count counts enum values, so it assumes each value is a distinct game.
		/// </summary>
		public static int Count
		{
			get
			{
				return Enum.GetValues(typeof(TGameType)).Length;
			}
		}
	}
}
