// Stand-in for Google Play Games sign-in (no Google account here): sign-in always succeeds, answering on the next frame.
using System;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		static PlayGamesClientConfiguration config;
		internal bool signedIn;

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { config = configuration; }

		public static PlayGamesPlatform Activate() { return Instance; }

		public void Authenticate(Action<bool> callback)
		{
			Host.later.Add(() => {
				signedIn = true;
				callback(true);
			});
		}

		public void SignOut() { signedIn = false; }

		// null unless saved games were enabled in the configuration
		public ISavedGameClient SavedGame { get { return config.savedGames ? new SavedGameClient() : null; } }
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

	public struct PlayGamesClientConfiguration
	{
		internal bool savedGames;

		public class Builder
		{
			bool savedGames;
			public Builder EnableSavedGames() { savedGames = true; return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { savedGames = savedGames }; }
		}
	}
}
