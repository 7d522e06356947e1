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
	}
}
