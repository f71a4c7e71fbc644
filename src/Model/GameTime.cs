using System;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// The game clock, kept in step with the server: every server reply sets ServerSyncOffset to
    /// the server's time minus the device's UTC time. Bound as a singleton.
    /// </summary>
    public class GameTime
    {
        #region Properties

        /// <summary>
        /// Server time minus device UTC time; zero until the first server reply.
        /// </summary>
        public TimeSpan ServerSyncOffset { get; set; }

        #endregion

        #region Public

        /// <summary>
        /// The server's current time. With retrieveFromTimeStamp (the default) it is given in
        /// local time, like GameConversion.UnixTimestampToDateTime(stamp); otherwise in UTC, like
        /// UnixTimestampToDateTime(stamp, false).
        /// </summary>
        public DateTime GetTime(bool retrieveFromTimeStamp = true)
        {
            var serverUtc = DateTime.UtcNow.Add(ServerSyncOffset);
            return retrieveFromTimeStamp ? serverUtc.AddSeconds(GetUtcOffset()) : serverUtc;
        }

        /// <summary>
        /// Offset of the device's local time from UTC, in seconds.
        /// </summary>
        public static double GetUtcOffset()
        {
            return TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;
        }

        #endregion
    }
}
