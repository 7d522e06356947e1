using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoginTests
	{
		[Fact]
		public void GuestLoginKeepsTheAccountTheServerGave()
		{
			GameHarness.Begin();
			GameInformation.UserUniqueID = null;
			GameInformation.UserIDRandNumber = 0;

			GameHarness.Login();

			Assert.False(string.IsNullOrEmpty(GameInformation.UserUniqueID));
			Assert.True(GameInformation.UserIDRandNumber > 0);
			Assert.False(string.IsNullOrEmpty(encode.CEncryption.EncryptionKey));
		}

		// The title's Google button: the signed-in player's account is a Google one (the in-app purchases' check reads it).
		[Fact]
		public void GoogleLoginMakesAGoogleAccount()
		{
			AccountFlow.Title();
			GameInformation.UserUniqueID = null;
			AccountLogin.Instance.Google_Login();
			Assert.True(EngineHost.RunUntil(() => AccountFlow.Account != null, 600), "no login");
			Assert.Equal("Gmail", (string)AccountFlow.Account["acctype"]);
		}
	}
}
