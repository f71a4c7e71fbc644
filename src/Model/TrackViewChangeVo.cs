/*
 * Holds a screen name and a view name, both set by the constructor and still writable afterwards.
 */
using System;
using UnityEngine;

namespace ELVABEX.MVCS.Model
{
    public class TrackViewChangeVo
    {
        public TrackViewChangeVo(string screenName, string viewName)
        {
            ScreenName = screenName;
            ViewName = viewName;
        }

        public String ScreenName { get; set; }
        public String ViewName { get; set; }
    }
}
