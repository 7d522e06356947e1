// Stand-in for the Google Play Games plugin: sign-in reaches no Google account; Authenticate signs in this machine's one local player.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		PlayGamesClientConfiguration()
		{
		}

		public class Builder
		{
			public Builder RequestEmail()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesLocalUser : ILocalUser
	{
		internal PlayGamesLocalUser()
		{
		}

		public string userName { get { return "Player"; } }
		public string id { get { return "local-player"; } }
		public string Email { get { return "player@localhost"; } }
		public void Authenticate(Action<bool> callback)
		{
			callback(true);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform s_Instance;

		readonly PlayGamesLocalUser m_LocalUser = new PlayGamesLocalUser();

		PlayGamesPlatform()
		{
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_Instance == null)
					s_Instance = new PlayGamesPlatform();
				return s_Instance;
			}
		}

		public ILocalUser localUser { get { return m_LocalUser; } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			// The configuration is ignored in this stub; the plugin applies it when signing in.
			s_Instance = new PlayGamesPlatform();
		}

		// Makes this the platform behind UnityEngine.Social.
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		/// <summary>
		/// Does nothing in this stub; the plugin signs the player out.
		/// </summary>
		public void SignOut()
		{
		}
	}
}
