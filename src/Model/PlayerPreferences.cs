/*
 * Keeps a few client settings in Unity's PlayerPrefs store and exposes them through
 * IPlayerPreferences. The class has no fields, so every getter and setter goes straight to
 * PlayerPrefs, and all instances see the same values.
 */
#region Using Directives

using strange.extensions.injector.api;
using UnityEngine;

#endregion

namespace ELVABEX.MVCS.Model
{
    #region Classes

    /// <summary>
    /// The Implements attribute binds this class as the IPlayerPreferences implementation, with one
    /// instance per injection context.
    /// </summary>
    [Implements(typeof(IPlayerPreferences), InjectionBindingScope.SINGLE_CONTEXT)]
    public class PlayerPreferences : IPlayerPreferences
    {
        #region Constructors

        public PlayerPreferences()
        {
        }

        #endregion

        #region IPlayerPreferences implementation

        /// <summary>
        /// PlayerPrefs.GetInt returns 0 for a missing key, so an unset flag reads false; any stored
        /// number other than 1 also reads false.
        /// </summary>
        public bool ClarificationAccepted { get { return PlayerPrefs.GetInt(ClarificationAcceptedKey) == 1; } set { PlayerPrefs.SetInt(ClarificationAcceptedKey, value ? 1 : 0); } }
        /// <summary>
        /// GetString without a default returns an empty string when the key was never set.
        /// </summary>
        public string LanguageCode { get { return PlayerPrefs.GetString(LanguageCodeKey); } set { PlayerPrefs.SetString(LanguageCodeKey, value); } }
        public string Username { get { return PlayerPrefs.GetString(UsernameKey); } set { PlayerPrefs.SetString(UsernameKey, value); } }
        /// <summary>
        /// Setters write to PlayerPrefs at once; Unity saves them to disk on PlayerPrefs.Save or on
        /// application quit.
        /// </summary>
        public int HintedUserEventDeletion { get { return PlayerPrefs.GetInt(HintedUserEventDeletionKey, 0); } set { PlayerPrefs.SetInt(HintedUserEventDeletionKey, value); } }
        public int ServerId { get { return PlayerPrefs.GetInt(ServerIdKey, 0); } set { PlayerPrefs.SetInt(ServerIdKey, value); } }

        #endregion

        #region Non-public methods

        #region Constants

        private const string ClarificationAcceptedKey = "clarification_accepted";

        private const string HintedUserEventDeletionKey = "hinted_user_event_deletion";

        private const string LanguageCodeKey = "lcode";

        private const string ServerIdKey = "serverId";

        private const string UsernameKey = "username";

        #endregion

        #endregion
    }

    #endregion
}
