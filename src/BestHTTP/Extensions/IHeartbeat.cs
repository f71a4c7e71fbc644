/*
 * Single-method contract that hands each implementer a TimeSpan named dif on every heartbeat
 * update.
 */
using System;

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
