using UnityEngine;

#pragma warning disable 1591

namespace Secure
{
	/// <summary>
	/// PlayerPrefs wrapper that stores values as encrypted strings by default. Reads must use the
	/// same isEncrypted setting as the write, because encrypted values are kept as strings, not as
	/// ints or floats.
	/// </summary>
	public static class SecurePlayerPrefs
	{
		/// <summary>
		/// Sets /gets the boolean value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <param name="shouldEncrypt">If set to <c>true</c> enables data encryption .</param>
		public static void SetBool (string key, bool value, bool shouldEncrypt = true) {
			// Stored as 1 or 0, so GetBool treats any value other than 1 as false.
			SetInt (key, value ? 1 : 0, shouldEncrypt);
		}
		public static bool GetBool (string key,bool isEncrypted=true) {
			// A missing key gives int.MinValue, which reads as false.
			return GetInt(key,isEncrypted) == 1;
		}
		public static bool GetBool (string key, bool defaultValue, bool isEncrypted=true) {
			return GetInt(key, defaultValue ? 1 : 0, isEncrypted) == 1;
		}

		#region ICALLBACKHANDLER
		/// <summary>
		/// Sets the integer value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <param name="shouldEncrypt">If set to <c>true</c> enables data encryption .</param>
		public static void SetInt (string key, int value, bool shouldEncrypt = true)
		{
			if (shouldEncrypt) {
				// Encrypted ints are stored through SetString, so PlayerPrefs.GetInt on the same
				// key will not return them.
				PlayerPrefs.SetString (key, SecurityManager.Encrypt (value));
			} else {
                PlayerPrefs.SetInt (key, value);
			}
		}
        
		/// <summary>
		/// /Gets a integer saved in the preferences file.
		/// </summary>
		/// <returns>The integer.</returns>
		/// <param name="key">The key contained in the key-value pair.</param>
		/// <param name="value">Value.</param>
		/// <param name="isEncrypted">If set to <c>true</c> is encrypted.</param>
		public static int GetInt (string key,bool isEncrypted=true) {

			// A missing key returns int.MinValue instead of 0, so callers can tell "absent" from a
			// stored zero.
			if(PlayerPrefs.HasKey(key))
			{ 
				if (isEncrypted) 
				{
					int value;
					// The Decrypt result is ignored, so the returned value is whatever Decrypt
					// leaves in the out parameter.
					SecurityManager.Decrypt<int> (PlayerPrefs.GetString (key),out value);
					return value;
				} 
				else 
				{
					return PlayerPrefs.GetInt (key);
				}
			}
			else
            {
				return int.MinValue;
			}
		}

		/// <summary>
		/// Gets the int.
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <param name="isEncrypted">If set to <c>true</c> is encrypted.</param>
		public static int GetInt (string key, int defaultValue, bool isEncrypted=true) {
			// The default is kept only when the key is absent. Once the key exists, the Decrypt
			// output replaces it.
			int value = defaultValue;
			if(PlayerPrefs.HasKey(key))
			{
				if (isEncrypted)
				{
					SecurityManager.Decrypt<int> (PlayerPrefs.GetString (key),out value);
				} 
				else 
				{
					// The default is passed again, although HasKey already holds here.
					value = PlayerPrefs.GetInt (key, defaultValue);
				}
			}
			return value;
		}


		/// <summary>
		/// Sets the float value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <param name="shouldEncrypt">If set to <c>true</c> enables data encryption .</param>
		public static void SetFloat (string key, float value, bool shouldEncrypt = true)
		{
			if (shouldEncrypt) {
				PlayerPrefs.SetString (key, SecurityManager.Encrypt (value));
			} else {
				PlayerPrefs.SetFloat (key, value);
			}
		}
        
		/// <summary>
		/// /Gets a float saved in the preferences file.
		/// </summary>
		/// <returns>The float.</returns>
		/// <param name="key">The key contained in the key-value pair.</param>
		/// <param name="value">Value.</param>
		/// <param name="isEncrypted">If set to <c>true</c> is encrypted.</param>
		public static float GetFloat (string key,bool isEncrypted=true) {

			if(PlayerPrefs.HasKey(key))
			{ 
				if (isEncrypted) 
				{
					float value;
					SecurityManager.Decrypt<float> (PlayerPrefs.GetString (key),out value);
					return value;
				} 
				else 
				{
					return PlayerPrefs.GetFloat (key);
				}
			}
			else
			{
				// A missing key returns float.MinValue, the most negative float, not zero.
				return float.MinValue;
			}
		}

		/// <summary>
		/// Gets the float.
		/// </summary>
		/// <returns>The float.</returns>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <param name="isEncrypted">If set to <c>true</c> is encrypted.</param>
		public static float GetFloat (string key, float defaultValue, bool isEncrypted=true) {
			float value = defaultValue;
			if(PlayerPrefs.HasKey(key))
			{
				if (isEncrypted)
				{
					// As with ints, an existing key means the Decrypt output overwrites the
					// default.
					SecurityManager.Decrypt<float> (PlayerPrefs.GetString (key),out value);
				} 
				else 
				{
					value = PlayerPrefs.GetFloat (key, defaultValue);
				}
			}
			return value;
		}


		/// <summary>
		/// Sets the string value.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <param name="shouldEncrypt">If set to <c>true</c> enables data encryption .</param>
		public static void SetString (string key, string value, bool shouldEncrypt = true)
		{
			if (shouldEncrypt) {
				PlayerPrefs.SetString (key, SecurityManager.Encrypt(value));
			} else {
				PlayerPrefs.SetString (key, value);
			}
		}
        
		/// <summary>
		/// Gets the string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <param name="isEncrypted">If set to <c>true</c> is encrypted.</param>
		public static string GetString (string key,bool isEncrypted=true) {

			if(PlayerPrefs.HasKey(key))
			{ 
				if (isEncrypted) 
				{
					string value;
					SecurityManager.Decrypt (PlayerPrefs.GetString (key),out value);
					return value;
				} 
				else 
				{
					return PlayerPrefs.GetString (key);
				}
			}
			else
			{
				// A missing key and a stored empty string both return string.Empty.
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		/// <param name="isEncrypted">If set to <c>true</c> is encrypted.</param>
		public static string GetString (string key, string defaultValue, bool isEncrypted=true) {
			string value = defaultValue;
			if (PlayerPrefs.HasKey (key)) {
				if (isEncrypted) {
					// The out parameter replaces the default whenever the key exists.
					SecurityManager.Decrypt (PlayerPrefs.GetString (key),out value);
				} 
				else 
				{
					value = PlayerPrefs.GetString (key, defaultValue);
				}
			}
			return value;
		}

		/// <summary>
		/// Deletes all elements edited with PlayerPrefs.
		/// </summary>
		public static void DeleteAll () {
			// Clears every PlayerPrefs key, including ones not written through this class, such as
			// noads.
			PlayerPrefs.DeleteAll ();
		}

		/// <summary>
		/// Removes a key and its corresponding value from the preferences.
		/// </summary>
		/// <param name="key">The key to be removed.</param>
		public static void DeleteKey (string key) {
			PlayerPrefs.DeleteKey (key);
		}

		/// <summary>
		/// Returns true if key exists in the preferences.
		/// </summary>
		/// <returns><c>true</c>, if the key exists, <c>false</c> otherwise.</returns>
		/// <param name="key">The key to check in preferences.</param>
		public static bool HasKey (string key) {
			return PlayerPrefs.HasKey (key);
		}

		/// <summary>
		/// Writes all modified preferences to disk.
		/// </summary>
		public static void Save () {
			PlayerPrefs.Save ();
		}
		#endregion
			
	}

}

#pragma warning restore 1591
