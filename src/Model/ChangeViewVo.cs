/*
 * Request to switch to a view: the view Type and its ViewParams, plus an optional club id and a
 * from-search flag. All properties are fixed once construction ends.
 */
using System;

namespace ELVABEX.MVCS.Model
{
    public class ChangeViewVo
    {
        public ChangeViewVo(Type viewType, View.ViewParams viewParams, string clubId = null, bool calledFromSearch = false)
        {
            ViewType = viewType;
            ViewParams = viewParams;
            CalledFromSearch = calledFromSearch;
            ClubId = clubId;
        }

        public bool CalledFromSearch { get; private set; }

        public string ClubId { get; private set; }

        public View.ViewParams ViewParams { get; private set; }

        public Type ViewType { get; private set; }
    }
}
