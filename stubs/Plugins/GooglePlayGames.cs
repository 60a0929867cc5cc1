// Stand-in for the Google Play Games plugin (GooglePlayGames): a platform without a network, whose user is never
// signed in; activating it makes it the platform behind UnityEngine.Social.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;
		readonly ILocalUser localUser = new OfflineLocalUser();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (instance == null) instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.user = Instance.localUser;
			return Instance;
		}

		public void SignOut()
		{
			// never signed in: there is nothing to sign out of
		}
	}
}
