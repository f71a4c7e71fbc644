/*
 * Wraps Unity PlayerPrefs so every key is first hashed with the local MD5 helper, and entries are
 * stored under the hashed name. Set, get and exists checks therefore find the same entry only when
 * given the same key string.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

namespace ELVABEX.Tools {
	/// <summary>
	/// Stores tokens in the player prefs under hashed keys.
	/// </summary>
	public static class SecurePlayerPrefs {

	  public const string LoginTokenKey = "login_token";


	  public static void SetToken(string key, string token) {
	    var md5key = MD5.Create(key);
	    PlayerPrefs.SetString(md5key, token);
	  }


	  public static string GetToken(string key) {
	    var md5key = MD5.Create(key);
	    // When no entry exists, this returns null rather than an empty string.
	    return PlayerPrefs.GetString(md5key, null);
	  }


	  public static bool HasKey(string key) {
	    var md5key = MD5.Create(key);
	    return PlayerPrefs.HasKey(md5key);
	  }
	}
}
