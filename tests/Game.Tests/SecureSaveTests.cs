/*
 * Checks that SecurePlayerPrefs stores values encrypted in PlayerPrefs under the same key unless
 * told otherwise, and which defaults it returns for missing keys.
 */
using Secure;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SecureSaveTests
	{
		[Fact]
		public void EncryptedValuesRoundTripAndMissingKeysGiveTheDefaults()
		{
			PlayerPrefs.DeleteAll();
			SecurePlayerPrefs.SetInt("cash", 1500);
			SecurePlayerPrefs.SetFloat("volume", 0.75f);
			SecurePlayerPrefs.SetString("name", "Ryu Ken");
			SecurePlayerPrefs.SetBool("noads", true);

			// The stored string is not the plain number, but SecurityManager.Decrypt recovers
			// "1500"; a default of 7 is ignored because the key exists.
			string stored = PlayerPrefs.GetString("cash");
			Assert.NotEqual("1500", stored);
			SecurityManager.Decrypt(stored, out string plain);
			Assert.Equal("1500", plain);
			Assert.Equal(1500, SecurePlayerPrefs.GetInt("cash"));
			Assert.Equal(1500, SecurePlayerPrefs.GetInt("cash", 7));
			Assert.Equal(0.75f, SecurePlayerPrefs.GetFloat("volume"));
			Assert.Equal("Ryu Ken", SecurePlayerPrefs.GetString("name"));
			Assert.True(SecurePlayerPrefs.GetBool("noads"));

			// Missing keys give int.MinValue, float.MinValue, an empty string or false unless a
			// default is passed.
			Assert.Equal(int.MinValue, SecurePlayerPrefs.GetInt("missing"));
			Assert.Equal(7, SecurePlayerPrefs.GetInt("missing", 7));
			Assert.Equal(float.MinValue, SecurePlayerPrefs.GetFloat("missing"));
			Assert.Equal(2.5f, SecurePlayerPrefs.GetFloat("missing", 2.5f));
			Assert.Equal(string.Empty, SecurePlayerPrefs.GetString("missing"));
			Assert.Equal("none", SecurePlayerPrefs.GetString("missing", "none"));
			Assert.False(SecurePlayerPrefs.GetBool("missing"));
			Assert.True(SecurePlayerPrefs.GetBool("missing", true, true));
		}

		[Fact]
		public void UnencryptedValuesArePlainPreferences()
		{
			PlayerPrefs.DeleteAll();
			// With false as the last argument, the value is written as a plain int that
			// PlayerPrefs.GetInt reads directly.
			SecurePlayerPrefs.SetInt("level", 4, false);
			Assert.Equal(4, PlayerPrefs.GetInt("level"));
			Assert.Equal(4, SecurePlayerPrefs.GetInt("level", 1, false));
		}
	}
}
