/*
 * Holds five independent opt-in flags for push notification categories, all set by one constructor
 * call. The fields are public, so a single flag can be changed later without building a new
 * object.
 */
namespace ELVABEX.MVCS.Model
{
    public class PushNotificationFilterVo
    {
        public bool RegisterForChallenge;
        public bool RegisterForClub;
        public bool RegisterForLiveticker;
        public bool RegisterForMatchSchedule;
        public bool RegisterForPlayer;

        public PushNotificationFilterVo(bool registerForChallenge, bool registerForClub, bool registerForLiveticker, bool registerForMatchSchedule, bool registerForPlayer)
        {
            RegisterForChallenge = registerForChallenge;
            RegisterForClub = registerForClub;
            RegisterForLiveticker = registerForLiveticker;
            RegisterForMatchSchedule = registerForMatchSchedule;
            RegisterForPlayer = registerForPlayer;
        }
    }
}
