using UnityEngine;

namespace Core
{
	/// <summary>
	/// Start-up shared by the menu and the track scene, run once per run whichever scene comes
	/// first, and the play counters kept in PlayerPrefs.
	/// </summary>
	public static class Global
	{
		const string sessionCountKey = "SessionCount";
		const string gameCountKey = "GameCount";
		const string gameBalanceKey = "GameBalance";

		static bool initialized;
		static bool lateInitialized;

		public static int SessionCount { get { return PlayerPrefs.GetInt(sessionCountKey, 0); } }
		public static int GameCount { get { return PlayerPrefs.GetInt(gameCountKey, 0); } }
		/// <summary>
		/// Games won minus games lost.
		/// </summary>
		public static int GameBalance { get { return PlayerPrefs.GetInt(gameBalanceKey, 0); } }

		/// <summary>
		/// Called from Awake: the saved data and the managers the scene's objects use from Start on.
		/// </summary>
		public static void Init()
		{
			if (initialized)
				return;
			initialized = true;

			// The player's data comes first: the content managers read the player's level.
			PlayerData.Load();
			Options.Load();
			DataManager.Init();
			AppStateEventDispatcher.Create();
			Notifications.Init();
			RatingManager.Init();
		}

		/// <summary>
		/// Called from Start, once the scene is up: counts the session.
		/// </summary>
		public static void LateInit()
		{
			if (lateInitialized)
				return;
			lateInitialized = true;

			PlayerPrefs.SetInt(sessionCountKey, SessionCount + 1);
		}

		public static void AddGameCount()
		{
			PlayerPrefs.SetInt(gameCountKey, GameCount + 1);
			// The rating prompt waits for a played game.
			RatingManager.hasPlayedAGame = true;
		}

		public static void AddGameBalance()
		{
			PlayerPrefs.SetInt(gameBalanceKey, GameBalance + 1);
		}

		public static void RemoveGameBalance()
		{
			PlayerPrefs.SetInt(gameBalanceKey, GameBalance - 1);
		}
	}
}
