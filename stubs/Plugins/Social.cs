// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): there is no game service
// on this machine, so the local user is never signed in (Authenticate answers false), ShowAchievementsUI shows nothing and ReportProgress fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	class OfflineLocalUser : ILocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}

		public string userName
		{
			get { return ""; }
		}

		public void Authenticate(Action<bool> callback)
		{
			callback(false);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		// The active platform's user: Unity's own until PlayGamesPlatform.Activate puts Google Play Games' in its place.
		internal static ILocalUser user = new OfflineLocalUser();

		public static ILocalUser localUser
		{
			get { return user; }
		}

		public static void ShowAchievementsUI()
		{
		}

		// Progress reaches no game service: the callback hears that it failed.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback(false);
		}
	}
}
