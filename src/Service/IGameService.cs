/*
 * Server operations for login, reading elements, data and translations, and processing or setting
 * data. Every method returns void and hands its result to an Action<EntitiesResponseVo> callback.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Service
{
    public interface IGameService
    {
        //login and token management
        void Login(string alias, string password, bool keepLoggedIn, bool deliverTranslations, Action<EntitiesResponseVo> callback);
        /// <summary>
        /// Logs in with a previously issued token instead of alias and password.
        /// </summary>
        void Login(string token, bool deliverTranslations, Action<EntitiesResponseVo> callback);

        void GetData(string context, Dictionary<string, object> dictParams, Action<EntitiesResponseVo> callback);
        void GetElement(string type, UInt32 id, string ccode, Action<EntitiesResponseVo> callback);
        /// <summary>
        /// Paging and ordering are optional; zero limits and null order fields are the defaults.
        /// </summary>
        void GetElements(string type, string ccode, Dictionary<string, object> dictParams, Action<EntitiesResponseVo> callback, UInt32 limitFrom = 0, UInt32 limitOffset = 0, string orderBy = null, string orderDir = null);
        void GetInfo(string context, string action, Action<EntitiesResponseVo> callback);
        void GetTranslation(string lang, Action<EntitiesResponseVo> callback);
        void ProcessData(string context, string action, Dictionary<string, object> dictParams, Action<EntitiesResponseVo> callback);
        void SetElement(string type, UInt32 id, string action, Dictionary<string, object> dictParams, Action<EntitiesResponseVo> callback);
    }
}
